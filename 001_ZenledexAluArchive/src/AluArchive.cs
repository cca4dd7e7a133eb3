/*
 * Scans a directory tree for .xlsx beam tables and imports each one into two databases. Each table
 * file is read into entries. Each entry's template file is opened, and its channels, slots and
 * section are extracted. The template data goes into the beam database, and the section is stored
 * in the section database under the Guid that insert returns. Each table and template gets a
 * status record. The listed exception types are caught and turned into failure statuses, while any
 * other exception leaves PopulateDb.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Zenledex.Alu;
using Zenledex.AluArchive.Exceptions;
using Zenledex.AluArchive.Internal;
using Zenledex.Core;
using Zenledex.Core.Exceptions;
using Zenledex.Sections;
using Path = System.IO.Path;

namespace Zenledex.AluArchive
{
    public class AluArchive
    {
        private readonly DirectoryInfo directory;

        /// <summary>
        /// Stays null until PopulateDb finishes its whole scan.
        /// </summary>
        public IReadOnlyList<TableStatus> TableFiles { get; private set; }

        public IReadOnlyList<TemplateStatus> TemplateFiles { get; private set; }

        public AluArchive(DirectoryInfo directory)
        {
            this.directory = directory;
        }

        /// <summary>
        /// All three arguments are checked for null before any file is touched.
        /// </summary>
        public void PopulateDb(IBeamDb beamDb, IDatabase sectionDb, ICadInstance cadInstance)
        {
            if (beamDb == null)
            {
                throw new ArgumentNullException(nameof(beamDb));
            }

            if (sectionDb == null)
            {
                throw new ArgumentNullException(nameof(sectionDb));
            }

            if (cadInstance == null)
            {
                throw new ArgumentNullException(nameof(cadInstance));
            }

            var tableStatus = new List<TableStatus>();
            var templateStatus = new List<TemplateStatus>();

            var searchPattern = "*.xlsx";
            // AllDirectories includes every subfolder, so nested tables are imported too.
            foreach (var file in directory.GetFiles(searchPattern, SearchOption.AllDirectories))
            {
                TableStatus fileStatus = GetFile(file, out var entries);
                tableStatus.Add(fileStatus);

                // On failure GetFile sets entries to null, so only successful tables are expanded
                // into template imports.
                if (fileStatus.Success)
                {
                    foreach (var entry in entries)
                    {
                        TemplateStatus templateFileStatus = GetTemplate(entry);
                        templateStatus.Add(templateFileStatus);
                    }
                }
            }

            // Both lists are published only after the loop, so an unlisted exception thrown
            // mid-scan leaves the previous values in place.
            TableFiles = tableStatus;
            TemplateFiles = templateStatus;
            return;

            // Local function that captures cadInstance from PopulateDb; a failed read yields a
            // status with the exception message instead of throwing.
            TableStatus GetFile(FileInfo fileInfo, out HashSet<AluBeamTableEntry> tableEntries)
            {
                try
                {
                    BeamTable table = new BeamTable(fileInfo);
                    tableEntries = table.GetEntries(cadInstance);
                    return new TableStatus(fileInfo.FullName);
                }
                catch (Exception e) when (
                    e is FileFormatException
                        or UnauthorizedAccessException or IOException
                        or CorruptFileException or DuplicateFileEntryException
                        or System.Security.SecurityException)
                {
                    // The out parameter must be assigned on every path, so failure sets it to
                    // null.
                    tableEntries = null;
                    return new TableStatus(fileInfo.FullName, e.Message);
                }
            }

            TemplateStatus GetTemplate(AluBeamTableEntry entry)
            {
                try
                {
                    TemplateFile template = new TemplateFile(entry.TemplateFile, entry.Id);
                    var channels = template.GetChannels(cadInstance);
                    var slots = template.GetSlots(cadInstance);
                    var section = template.GetSection(cadInstance);

                    AluTemplateData templateData =
                        new AluTemplateData(entry.Id, entry.SectionSize, channels.ToList(), slots.ToList(), entry.Properties);

                    // The Guid returned here links the section row to its template, so the
                    // template insert must come before the section insert.
                    Guid id = beamDb.InsertTemplate(templateData, entry.TemplateFile);
                    sectionDb.InsertSection(id, section);
                    return new TemplateStatus(entry.TemplateFile.FullName, entry.Id);
                }
                catch (Exception e) when (
                    e is FileNotFoundException or FileFormatException or InvalidOperationException
                        or ModelFileException or System.Data.ConstraintException)
                {
                    // One bad template only marks its own status as failed; the remaining entries
                    // are still imported.
                    return new TemplateStatus(entry.TemplateFile.FullName, entry.Id, e.Message);
                }
            }
        }
    }
}
