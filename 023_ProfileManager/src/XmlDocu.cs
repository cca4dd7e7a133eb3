using System;
using System.Reflection;

namespace ProfileManager
{
    /// <summary>
    /// Locates the documentation file that sits next to the executing assembly and shares its name.
    /// </summary>
    public static class XmlDocu
    {
        /// <summary>
        /// Gets the file path to the XML documentation file expected next to the executing assembly.
        /// </summary>
        /// <value>
        /// A <see cref="String"/> containing the path to the XML documentation file.
        /// </value>
        public static string XmlPath { get => GenerateXmlPath(); }
        /// <summary>
        /// Computed again on every read, so a change in the base directory is picked up; the file
        /// is not checked for existence.
        /// </summary>
        private static string GenerateXmlPath()
        {
            // For an assembly named ProfileManager, this yields
            // "<BaseDirectory>\ProfileManager.xml".
            return System.IO.Path.Combine(
            System.AppContext.BaseDirectory,
            System.Reflection.Assembly.GetExecutingAssembly().GetName().Name + ".xml");
        }
    }
}
