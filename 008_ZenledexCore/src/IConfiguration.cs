using Zenledex.Core.Enums;
using Zenledex.Core.Params;

namespace Zenledex.Core {
    /// <summary>
    /// Represents a configuration which can be used to configure a model.
    /// </summary>
    public interface IConfiguration {
        /// <summary>
        /// Gets the configured alternate name.
        /// </summary>
        /// <returns>The alternate name which is set.</returns>
        string GetAlternateName();

        /// <summary>
        /// Sets the alternate name for the configuration.
        /// </summary>
        /// <param name="alternateName">The name to use.</param>
        void SetAlternateName(string alternateName);

        /// <summary>
        /// Sets whether the components, models etc. should be shown by their alternate name instead of their regular name.
        /// </summary>
        /// <param name="useAlternateNameInBom">True for using the alternate name in the BOM (and therfore everywhere else), false to use the actual name.</param>
        void UseAlternateNameInBom(bool useAlternateNameInBom);
    }
}
