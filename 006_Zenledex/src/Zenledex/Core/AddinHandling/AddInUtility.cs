using System;
using System.IO;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using System.Windows;
using System.Windows.Interop;
using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Layout;
using DEBUG = System.Diagnostics.Debug;

namespace Zenledex.Core.AddinHandling
{
    /// <summary>
    /// Utility class with event handling methods for SolidWorks addins.
    /// </summary>
    public static class AddInUtility
    {
        /// <summary>
        /// Sets up a boot logger to automatically log all errors occurring during early initialization.
        /// </summary>
        /// <param name="logDir">The directory path to where the log file will be saved.</param>
        public static void ActivateBootLogger(string logDir)
        {
            // Each entry records the timestamp, thread, level, logger and message.
            var layout = new PatternLayout("%date [%thread] %-5level %logger - %message%newline");
            layout.ActivateOptions();
            
            var fileAppender = new FileAppender
            {
                File = Path.Combine(logDir, "startup.log"),
                AppendToFile = true,
                Layout = layout
            };
            
            fileAppender.ActivateOptions();
            // Sends all log output to startup.log until the log4net config file reconfigures
            // logging at the end of connect.
            BasicConfigurator.Configure(fileAppender);
        }

        /// <summary>
        /// Connect event the Addin. 
        /// Initialize the addin, set up the logger and license handler instances.
        /// </summary>
        /// <param name="addin">The SolidWorks Addin instance.</param>
        /// <param name="thisSW">The currently running SolidWorks session.</param>
        /// <param name="Cookie">The addin cookie.</param>
        /// <returns>True when finished.</returns>
        public static bool ConnectAddin<T>(this ISolidWorksAddin<T> addin, object thisSW, int Cookie) where T : new()
        {
            //Init Addin
            addin.SwApp = (SldWorks)thisSW;

            //Init logger
            var logDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), addin.ApplicationInformation.CompanyAbbreviation, addin.ApplicationInformation.ApplicationName);
            // The runtime type of the add-in is passed on, not the generic interface type.
            Type type = addin.GetType();
            addin.Application = new Application(addin.ApplicationInformation.ApplicationName, type, addin.ApplicationInformation.SupportEMail, logDir, Cookie);
            addin.MessengerInstance = new Zenledex.Core.Wrapper.Messenger(addin.Application);
            // Runs after the Application object exists and before the SolidWorks setup, so
            // failures from that point on are logged.
            ActivateBootLogger(logDir);

            // Must run before the callback registration below, which goes through this same
            // Solidworks wrapper.
            Solidworks.Setup(thisSW);

            //Init PMPage (Property Manager Page) event handling
            addin.CallbackInstance = new T();
            // Callback info allows user to use property manager page
            if (!Solidworks.SetAddinCallbackInfo(addin.CallbackInstance, Cookie))
            {
                // Without callback info the property manager pages cannot call back, so connecting
                // stops here.
                throw new AddinInitializationException("Could not set callback info");
            }

            Zenledex.Core.Wrapper.XmlAttribute.SetupAttributeDefinition();

            // Licensing depends on values stored in the registry, so the registry is read first.
            addin.ReadRegistry(out var onlineLicenseConfiguration, out var offlineLicensePath);
            addin.InitializeLicensing(offlineLicensePath, onlineLicenseConfiguration);
            // Replaces the boot logger with the add-in's own logging configuration.
            using (var configStream = addin.GetLog4NetConfigFile())
            {
                XmlConfigurator.Configure(configStream);
            }

            return true;
        }

        public static bool DisconnectAddin<T>(this ISolidWorksAddin<T> addin) where T : new()
        {
            try
            {
                // Licensing is released before the application and the SolidWorks reference.
                addin.DisconnectLicensing();
                addin.Application.Release();
                addin.SwApp = null;
             
                // Two collect-and-finalize rounds, so objects released by finalizers in the first
                // round are collected in the second.
                GC.Collect();
                GC.WaitForPendingFinalizers();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            catch (Exception)
            {
                // Any failure during teardown is reported only as false; the exception is dropped.
                return false;
            }


            return true;
        }
    }
}
