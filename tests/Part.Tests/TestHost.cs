using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using SolidWorks.Interop.sldworks;
using Xunit;
using Zenledex.Core;
using Zenledex.Core.Wrapper;

namespace Part.Tests
{
    /// <summary>
    /// The wrapper keeps the first host it is given, so all tests share one stand-in host; each test builds its own
    /// assembly of stand-in components, whose attributes carry the XML the parts store.
    /// </summary>
    public class TestHost
    {
        public static readonly SldWorksClass App = new SldWorksClass();

        public TestHost()
        {
            Solidworks.Setup(App);
            XmlAttribute.SetupAttributeDefinition();
            Zenledex.Part.PartSettings.ShowProgressBarForEqualPartDetection = false;
        }

        /// <summary>
        /// A new assembly, made the active document.
        /// </summary>
        public static AssemblyDocClass Assembly()
        {
            var assembly = new AssemblyDocClass(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".SLDASM"));
            App.Documents.Add(assembly);
            int error = 0;
            App.ActivateDoc3(assembly.GetTitle(), false, 0, ref error);
            return assembly;
        }

        /// <summary>
        /// A component of the part file at the path (one document per path), with the attributes of the given names and XML.
        /// </summary>
        public static Component Add(AssemblyDocClass assembly, string file, params (string name, XElement xml)[] attributes)
        {
            var path = Path.Combine(Path.GetDirectoryName(assembly.PathName), file);
            var document = assembly.Components.Select(c => c.GetModelDoc2()).OfType<PartDocClass>().FirstOrDefault(d => d.PathName == path)
                ?? new PartDocClass(path);
            var component = new ComponentClass(document, Path.GetFileNameWithoutExtension(file) + "-" + (assembly.Components.Count + 1));
            assembly.Components.Add(component);
            var wrapped = SwConverter.ToComponent(component);
            foreach (var (name, xml) in attributes.Where(a => wrapped.GetFeatureByName(a.name) == null))
                XmlAttribute.CreateAttributeOnComponent(wrapped, name).XmlTree = xml;
            return wrapped;
        }
    }

    [CollectionDefinition("host")]
    public class HostCollection : ICollectionFixture<TestHost>, ICollectionFixture<BoltFixture> { }
}
