/*
 * Wraps a native SolidWorks configuration manager behind IWrapper and one shared static converter,
 * exposing only the active configuration.
 */
using Zenledex.Core.Wrapper.Base;

namespace Zenledex.Core.Wrapper
{
    public sealed class ConfigurationManager : IWrapper, IHasConverter<ConfigurationManager>
    {
        internal static IConverter<ConfigurationManager> Converter { get; } = new WrapperConverter<SolidWorks.Interop.sldworks.ConfigurationManager, ConfigurationManager>();

        internal SolidWorks.Interop.sldworks.ConfigurationManager SwConfigurationManager;
        object IWrapper.Data { get => SwConfigurationManager; set => SwConfigurationManager = (SolidWorks.Interop.sldworks.ConfigurationManager)value; }

        IConverter<ConfigurationManager> IHasConverter<ConfigurationManager>.GetConverter()
        {
            return Converter;
        }

        /// <summary>
        /// Reads the native active configuration on every access and converts it to the
        /// Configuration wrapper through SwConverter, so nothing is cached here.
        /// </summary>
        public Configuration ActiveConfiguration => SwConverter.Convert<Configuration>(SwConfigurationManager.ActiveConfiguration);
    }
}
