/*
 * Supplies file URIs for embedded SVG icons by writing each resource string to a uniquely named
 * .svg file in the user's temp folder the first time its property is read. Every icon property
 * follows the same pattern. A private static field caches the Uri, and the getter logs and calls
 * CreateTempFile only while that field is null. Later reads return the cached Uri. Setters exist
 * on all icons except DefaultError and replace the cached Uri, and assigning null makes the next
 * read write a fresh temp file.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using ProfileManager.Helper;

namespace ProfileManager.GUI.Images.SVG
{
    public static class TempSvgImages
    {
        /// <summary>
        /// Cached Uri for the folder-open icon; it is null until FolderOpen is first read or until
        /// a caller assigns null.
        /// </summary>
        private static Uri folderOpen;
        public static Uri DefaultError
        {
            get
            {
                // The temp file is written only on first access, so icons that are never read cost
                // no disk write. If CreateTempFile throws, the field stays null and the next read
                // tries again.
                if (defaultError == null)
                {
                    _ = Log.Write("Create default error Icon.");
                    defaultError = CreateTempFile(Properties.Resources.SVG_Alert);
                }
                return defaultError;
            }
        }   

        public static Uri FolderOpen
        {
            get
            {
                if (folderOpen == null)
                {
                    _ = Log.Write("Create Folder open Icon.");
                    folderOpen = CreateTempFile(Properties.Resources.SVG_FolderOpen);
                }
                return folderOpen;
            }
            // Assigning a non-null Uri skips file creation entirely, and the getter returns
            // whatever was set.
            set => folderOpen = value;
        }

        private static Uri questionMark;
        public static Uri QuestionMark
        {
            get
            {
                if (questionMark == null)
                {
                    _ = Log.Write("Create questionmark Icon.");
                    questionMark = CreateTempFile(Properties.Resources.SVG_NoProfileSketch);
                }
                return questionMark;
            }
            set => questionMark = value;
        }

        private static Uri fileAccepted;
        public static Uri FileAccepted
        {
            get
            {
                if (fileAccepted == null)
                {
                    _ = Log.Write("Create file accept Icon.");
                    fileAccepted = CreateTempFile(Properties.Resources.SVG_FileCheck);
                }
                return fileAccepted;
            }
            set => fileAccepted = value;
        }

        private static Uri fileError;
        public static Uri FileError
        {
            get
            {
                if (fileError == null)
                {
                    _ = Log.Write("Create file error Icon.");
                    fileError = CreateTempFile(Properties.Resources.SVG_FileAlert);
                }
                return fileError;
            }
            set => fileError = value;
        }

        private static Uri fileWarning;
        public static Uri FileWarning
        {
            get
            {
                if (fileWarning == null)
                {
                    _ = Log.Write("Create file warning Icon.");
                    fileWarning = CreateTempFile(Properties.Resources.SVG_FileInfo);
                }
                return fileWarning;
            }
            set => fileWarning = value;
        }

        private static Uri defaultSuccess;
        public static Uri DefaultSuccess
        {
            get
            {
                if (defaultSuccess == null)
                {
                    _ = Log.Write("Create default success Icon.");
                    defaultSuccess = CreateTempFile(Properties.Resources.SVG_Success);
                }
                return defaultSuccess;
            }
            set => defaultSuccess = value;
        }

        private static Uri beamWidth;
        public static Uri BeamWidth
        {
            get
            {
                if (beamWidth == null)
                {
                    _ = Log.Write("Create beam width Icon.");
                    beamWidth = CreateTempFile(Properties.Resources.SVG_WidthProfileSymol);
                }
                return beamWidth;
            }
            set => beamWidth = value;
        }

        private static Uri beamHeight;
        public static Uri BeamHeight
        {
            get
            {
                if (beamHeight == null)
                {
                    _ = Log.Write("Create beam height Icon.");
                    beamHeight = CreateTempFile(Properties.Resources.SVG_HeightProfileSymbol);
                }
                return beamHeight;
            }
            set => beamHeight = value;
        }

        private static Uri presetDelete;
        public static Uri PresetDelete
        {
            get
            {
                if (presetDelete == null)
                {
                    _ = Log.Write("Create preset delete Icon");
                    presetDelete = CreateTempFile(Properties.Resources.SVG_Delete);
                }
                return presetDelete;
            }
            set => presetDelete = value;
        }

        private static Uri presetEdit;
        public static Uri PresetEdit
        {
            get
            {
                if (presetEdit == null)
                {
                    _ = Log.Write("Create preset delete Icon");
                    presetEdit = CreateTempFile(Properties.Resources.SVG_Edit);
                }
                return presetEdit;
            }
            set => presetEdit = value;
        }

        private static Uri presetImportExport;

        public static Uri PresetImportExport
        {
            get
            {
                if (presetImportExport == null)
                {
                    _ = Log.Write("Create preset delete Icon");
                    presetImportExport = CreateTempFile(Properties.Resources.SVG_ImportExport);
                }
                return presetImportExport;
            }
            set => presetImportExport = value;
        }

        /// <summary>
        /// Backing field for DefaultError, which has no setter, so once created its Uri stays fixed
        /// for the rest of the process.
        /// </summary>
        private static Uri defaultError;

        /// <summary>
        /// Creates a temporary file with an content extending .svg
        /// </summary>
        /// <param name="Content">the content of the file given as a string value</param>
        /// <returns>returns an Uri path of a temp file containing the image content extending .svg</returns>
        public static Uri CreateTempFile(String Content)
        {
            // Any failure is logged and then rethrown, so callers such as the icon getters see the
            // original exception and leave their cache field unset.
            try
            {
                _ = Log.Write("Try Creating Temp File.");

                // A new GUID on each call means two calls with the same content produce two
                // distinct files rather than overwriting one. For example, each icon getter that
                // runs yields its own file, named with 36 GUID characters followed by .svg.
                string tmpFile = Guid.NewGuid().ToString() + ".svg";
                // Path.GetTempPath returns the current user's temp directory, so the file lands
                // there regardless of the working directory.
                tmpFile = Path.Combine(Path.GetTempPath(), tmpFile);
                // WriteAllText creates the file, or overwrites an existing one, and writes the
                // content as UTF-8 without a byte order mark.
                File.WriteAllText(tmpFile, Content);
                _ = Log.Write("Temp SVG file created.");
                // Building the Uri from an absolute path gives a file-scheme URI.
                return new Uri(tmpFile);
            }
            catch (Exception ex)
            {
                _ = Log.Write("An unknown Error occured.", LogLevel.Error);
                _ = Log.Write("Error Message : " + ex.Message);
                _ = Log.Write("Stack Trace : " + ex.StackTrace);
                // A bare throw keeps the original stack trace intact, unlike throw ex.
                throw;
            }
        }
    }
}
