using Zenledex.BoMLibrary.DataAccess;
using Zenledex.BoMLibrary.Entities;
using Zenledex.BoMLibrary.ExcelExport;
using Zenledex.BoMLibrary.Templates;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Zenledex.BoMLibrary
{
    /// <summary>
    /// Handler class for exporting bill of materials ("BoM") to Excel
    /// </summary>
    public static class BoMHandler
    {
        /// <summary>
        /// Exports a hierarchy of <see cref="IBoMEntity">BoM Entities</see> to Excel.
        /// The template used for the export has to be specified in an XML file ("BomTemplate")
        /// as well as in an Excel file ("ExcelTemplate")
        /// </summary>
        /// <param name="bomTemplatePath">Path to XML file that serves as a definition for the Excel template</param>
        /// <param name="excelTemplatePath">(Optional) Path to Excel file that provides the neccessary macros and files</param>
        /// <param name="exportPath">Path for the exported Excel file</param>
        /// <param name="bomEntity">Root entity from which the hierarchy of <see cref="IBoMEntity">BoM Entities</see> is gathered</param>
        public static void ExportBOM(string bomTemplatePath, string excelTemplatePath, string exportPath, IBoMRootEntity bomEntity)
        {
            if (bomTemplatePath == null)
            {
                throw new ArgumentNullException(nameof(bomTemplatePath));
            }
            if (exportPath == null)
            {
                throw new ArgumentNullException(nameof(exportPath));
            }
            if (bomEntity == null)
            {
                throw new ArgumentNullException(nameof(bomEntity));
            }
            //check for xlsx extension
            if (!string.IsNullOrEmpty(excelTemplatePath) && !Path.GetExtension(excelTemplatePath).Equals(".xlsx", StringComparison.OrdinalIgnoreCase) && !Path.GetExtension(excelTemplatePath).Equals(".xlsm", StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("Incompatible file extension: " + Path.GetExtension(excelTemplatePath), nameof(excelTemplatePath));
            }
            if (!Path.GetExtension(exportPath).Equals(".xlsx", StringComparison.OrdinalIgnoreCase) && !Path.GetExtension(exportPath).Equals(".xlsm", StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("Incompatible file extension: " + Path.GetExtension(exportPath), nameof(exportPath));
            }
            //parse xml template
            TemplateParser tp = new TemplateParser();
            // All templates are parsed up front, so a malformed template throws before the
            // workbook is touched or the Excel template is copied.
            List<TemplateDocument> templateList = tp.ParseTemplate(bomTemplatePath);
            //copy excel template if given
            if (File.Exists(excelTemplatePath))
            {
                // The copy overwrites any existing file at exportPath; the exporter then writes
                // into this copy rather than into the template.
                File.Copy(excelTemplatePath, exportPath, true);
                // A read-only flag on the template is carried over by File.Copy and would make the
                // copy unwritable for the exporter.
                FileInfo fInfo = new FileInfo(exportPath);
                //if the excel template is read-only, change that
                fInfo.IsReadOnly = false;
            }
            //do export
            Exporter ex = new Exporter(exportPath, !File.Exists(excelTemplatePath), templateList);
            ex.Export(bomEntity);
        }

        /// <summary>
        /// (Optional) Method that writes MetaData to each BoMEntity that is contained in the given root entity.
        /// The bomTemplatePath can be supplied for specification of a custom key set.
        /// Only the keys contained in the template will be written.
        /// In order to receive standard MetaData (see <see cref="AccessKeyBuilder"/>) for all entities, use <see cref="WriteStandardMetaData"/>
        /// </summary>
        /// <param name="rootEntity">Root entity with all its nested children</param>
        /// <param name="keyPrefix">Prefix for the keys of the MetaData</param>
        /// <param name="bomTemplatePath">Path to bill of materials template definition file ("BoM_template.xml")</param>
        public static void WriteMetaData(IBoMRootEntity rootEntity, string keyPrefix, string bomTemplatePath)
        {
            if(bomTemplatePath == null)
            {
                throw new ArgumentNullException(nameof(bomTemplatePath));
            }
            //flatten hierarchy and exclude duplicate forward-referenced entities by grouping by PosNumber
            IEnumerable<IGrouping<uint, IBoMEntity>> entities = GetAllContainedEntities(rootEntity, null).GroupBy(entity => entity.PosNumber);
            //parse template document
            List<TemplateDocument> templateDocuments = new TemplateParser().ParseTemplate(bomTemplatePath);
            //write metadata for each entity group in first given template
            foreach (IGrouping<uint, IBoMEntity> group in entities)
            {
                // Only the first template document is used for metadata; any further documents in
                // the file are ignored here, and an empty list makes First throw.
                WriteMetaData(group, keyPrefix, templateDocuments.First());
            }
        }

        /// <summary>
        /// Method that writes standard MetaData (see <see cref="AccessKeyBuilder"/>) to each BoMEntity that is contained in the given root entity.
        /// Each MetaData entry will be prefixed with the given keyPrefix.
        /// </summary>
        /// <param name="rootEntity">Root entity with all its nested children</param>
        /// <param name="keyPrefix">Prefix for the keys of the MetaData</param>
        public static void WriteStandardMetaData(IBoMRootEntity rootEntity, string keyPrefix)
        {
            // GetAllContainedEntities also resets every Parent pointer, which the ancestor keys
            // written below rely on.
            IEnumerable<IGrouping<uint, IBoMEntity>> allEntityGroups = GetAllContainedEntities(rootEntity, null).GroupBy(entity => entity.PosNumber);
            foreach (IGrouping<uint, IBoMEntity> entityGroup in allEntityGroups)
            {
                WriteMetaData(entityGroup, keyPrefix);
            }
        }

        #region Helpers

        /// <summary>
        /// Recursively flattens the tree depth-first, parent before children, and sets each
        /// entity's Parent on the way, overwriting whatever was set before. A shared child ends up
        /// with the parent from the last traversal that reached it.
        /// </summary>
        private static List<IBoMEntity> GetAllContainedEntities(IBoMEntity bomEntity, IStructuralBoMEntity parent)
        {
            bomEntity.Parent = parent;
            List<IBoMEntity> allEntities = new List<IBoMEntity>()
            {
                bomEntity
            };
            if (bomEntity is IStructuralBoMEntity structuralEntity)
            {
                allEntities.AddRange(structuralEntity.GetChildren()
                    .SelectMany(child =>
                    {
                        return GetAllContainedEntities(child, structuralEntity);
                    }));
            }
            return allEntities;
        }

        private static void WriteMetaData(IGrouping<uint, IBoMEntity> entityGroup, string keyPrefix, TemplateDocument template = null)
        {
            if(template == null)
            {
                // Values are computed once per group from all its members, and pairs with null or
                // empty values are dropped so no empty metadata is written.
                List<(string, string)> allPublicKeysData = AccessKeyBuilder.GetAllPublicKeys()
                    .Select(key =>
                    {
                        string prefixedKey = keyPrefix + key.DisplayName;
                        string value = ExportRow.AccessData(entityGroup, key);
                        return (prefixedKey, value);
                    })
                    .Where(pair => !string.IsNullOrEmpty(pair.value))
                    .ToList();
                List<(string, string)> allStructuralKeysData = AccessKeyBuilder.GetAllStructuralKeys()
                    .Select(key =>
                    {
                        string prefixedKey = keyPrefix + key.DisplayName;
                        string value = ExportRow.AccessData(entityGroup, key);
                        return (prefixedKey, value);
                    })
                    .Where(pair => !string.IsNullOrEmpty(pair.value))
                    .ToList();
                //write all standard keys to all entities
                foreach (IBoMEntity entity in entityGroup)
                {
                    // Ancestor data is computed per entity, not per group, because occurrences
                    // sharing a PosNumber can sit under different parents.
                    foreach ((string dataKey, string data) in allPublicKeysData.Concat(allStructuralKeysData).Concat(getAncestorData(entity)))
                    {
                        entity.WriteDataToEntity(dataKey, data);
                    }
                }
            }
            else
            {
                //write only keys contained in template
                List<(string DataKey, string Data)> templateData = template.Data
                    .Select(key =>
                    {
                        string prefixedKey = keyPrefix + key.DisplayName;
                        // Template keys are evaluated with the template's trade weight multiplier,
                        // unlike the standard keys above.
                        return (prefixedKey, ExportRow.AccessData(entityGroup, key, template.Options.tradeWeightMultiplier));
                    })
                    .Where(pair => !string.IsNullOrEmpty(pair.Item2))
                    .ToList();
                //write requested keys to each entity of the group
                foreach (IBoMEntity entity in entityGroup)
                {
                    foreach ((string DataKey, string Data) pair in templateData.Concat(getAncestorData(entity)))
                    {
                        entity.WriteDataToEntity(pair.DataKey, pair.Data);
                    }
                }
            }
            // local get ancestor function
            List<(string, string)> getAncestorData(IBoMEntity entity)
            {
                List<(string, string)> ancestorData = new List<(string, string)>(); 
                // Keys are numbered from the nearest parent outward: parent is Ancestor1PosNr,
                // grandparent Ancestor2PosNr, up to the root, which has no Parent.
                int ancestorCounter = 1; //We start Counting here from 1 because 0 is the daughter and if it contains references it is equivalent to the Ancestor0 that does not exist.
                for (IBoMEntity ancestorEntity = entity.Parent; ancestorEntity != null; ancestorEntity = ancestorEntity.Parent)
                {
                    string ancestorPosNumberKey = keyPrefix + string.Format("Ancestor{0}PosNr", ancestorCounter++);
                    ancestorData.Add((ancestorPosNumberKey, ancestorEntity.PosNumber.ToString(CultureInfo.InvariantCulture)));
                }
                return ancestorData;
            }
        }
        #endregion
    }
}
