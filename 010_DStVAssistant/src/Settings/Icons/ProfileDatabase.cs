/*
 * Reads the PNG images embedded as manifest resources and returns each one as a new byte array,
 * read again on every property access.
 */
using System.IO;
using System.Reflection;

namespace DStVAssistant.Settings.Icons
{
    /// <summary>
    /// The button images of the profile standard list, embedded beside this file.
    /// </summary>
    public static class ProfileDatabase
    {
        public static byte[] Activate => Read("Activate.png");
        public static byte[] Up => Read("Up.png");
        public static byte[] Down => Read("Down.png");

        private static byte[] Read(string name)
        {
            // The resource name is the namespace prefix plus the file name, e.g. Up reads
            // DStVAssistant.Settings.Icons.Up.png.
            using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("DStVAssistant.Settings.Icons." + name))
            using (var memory = new MemoryStream())
            {
                stream.CopyTo(memory);
                return memory.ToArray();
            }
        }
    }
}
