using SolidWorks.Interop.sldworks;
using Xunit;
using Zenledex.Core;

namespace Wrapper.Tests
{
    /// <summary>
    /// The wrapper keeps the first host it is given, so all tests of the collection share one stand-in host.
    /// </summary>
    public class TestHost
    {
        public static readonly SldWorksClass App = new SldWorksClass();

        public TestHost() => Solidworks.Setup(App);
    }

    [CollectionDefinition("host")]
    public class HostCollection : ICollectionFixture<TestHost> { }
}
