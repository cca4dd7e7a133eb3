using System;
using System.IO;

namespace VeltaRio
{
    /// <summary>
    /// Write permission of the files and folders the SSP installation writes to. Every result is one of
    /// 0 not writable, 1 writable, 2 not found, 3 not used (no path), the image indexes of the
    /// permission list.
    /// </summary>
    public class CheckFilePermissions
    {
        public CheckFilePermissions(string customDir, string ugCustomDir, string ugiiEnvFile, string programDataDir)
        {
            CustomDirWritePerm = CheckWritePerm(customDir);
            UgCustomDirWritePerm = CheckWritePerm(ugCustomDir);
            UgiiEnvWritePerm = CheckWritePerm(ugiiEnvFile);
            ProgramDataWritePerm = CheckWritePerm(string.IsNullOrEmpty(programDataDir)
                ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Zenledex")
                : programDataDir);
        }

        public int CustomDirWritePerm { get; }

        public int UgCustomDirWritePerm { get; }

        public int UgiiEnvWritePerm { get; }

        public int ProgramDataWritePerm { get; }

        /// <summary>
        /// Whether a file can be opened for writing, or a folder can take a new file.
        /// </summary>
        public static int CheckWritePerm(string path)
        {
            if (string.IsNullOrEmpty(path)) return 3;
            try
            {
                if (File.Exists(path))
                {
                    using (new FileStream(path, FileMode.Open, FileAccess.Write, FileShare.ReadWrite)) { }
                    return 1;
                }
                if (Directory.Exists(path))
                {
                    string probe = Path.Combine(path, Path.GetRandomFileName());
                    using (new FileStream(probe, FileMode.CreateNew, FileAccess.Write, FileShare.None, 1, FileOptions.DeleteOnClose)) { }
                    return 1;
                }
                return 2;
            }
            catch (UnauthorizedAccessException)
            {
                return 0;
            }
            catch (IOException)
            {
                return 0;
            }
        }

        /// <summary>
        /// A reuse library file is only writable for NX when its folder takes new files too (NX
        /// writes its backup beside it).
        /// </summary>
        public static int CheckWritePermReuse(string path)
        {
            int file = CheckWritePerm(path);
            if (file != 1) return file;
            return CheckWritePerm(Path.GetDirectoryName(Path.GetFullPath(path)));
        }
    }
}
