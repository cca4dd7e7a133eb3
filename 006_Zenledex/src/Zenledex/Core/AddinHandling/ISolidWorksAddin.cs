/*
 * Contract an add-in implements: read-only application names, host and helper objects that are
 * assigned from outside, hooks that start and stop licensing, and a stream holding the log4net
 * configuration.
 */
using System.IO;
using SolidWorks.Interop.sldworks;
using Zenledex.Core.Wrapper;

namespace Zenledex.Core.AddinHandling
{
    /// <summary>
    /// What an add-in hands to AddInUtility.ConnectAddin/DisconnectAddin; T is its callback class.
    /// </summary>
    public interface ISolidWorksAddin<T> where T : new()
    {
        ApplicationInformation ApplicationInformation { get; }

        Application Application { get; set; }

        SldWorks SwApp { get; set; }

        T CallbackInstance { get; set; }

        Messenger MessengerInstance { get; set; }

        void ReadRegistry(out string port, out string server);

        /// <summary>
        /// ReadRegistry yields port then server, while this takes server then port, so the two
        /// values swap places when passed on.
        /// </summary>
        void InitializeLicensing(string server, string port);

        void DisconnectLicensing();

        Stream GetLog4NetConfigFile();
    }
}
