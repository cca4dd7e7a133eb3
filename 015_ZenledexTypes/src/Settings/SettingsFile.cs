using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Zenledex.Types.Settings
{
    /// <summary>
    /// Keeps settings in an XML file, one Setting element (Key, Value) per pair. A missing file loads as no settings.
    /// </summary>
    public class SettingsFile : ISettingsDatabase
    {
        private readonly FileInfo file;

        public SettingsFile(FileInfo file)
        {
            this.file = file ?? throw new ArgumentNullException(nameof(file));
        }

        public Dictionary<string, string> Load()
        {
            if (!File.Exists(file.FullName)) return new Dictionary<string, string>();
            return XElement.Load(file.FullName).Elements("Setting").ToDictionary(e => (string)e.Attribute("Key"), e => (string)e.Attribute("Value"));
        }

        public void Save(ISettings settings)
        {
            if (settings == null) throw new ArgumentNullException(nameof(settings));
            Directory.CreateDirectory(file.DirectoryName);
            new XElement("Settings", settings.ToStringDictionary().Select(p =>
                new XElement("Setting", new XAttribute("Key", p.Key), new XAttribute("Value", p.Value ?? string.Empty)))).Save(file.FullName);
        }
    }
}
