using Zenledex.Core.Wrapper.Base;
using System.Collections.Generic;
using System.Linq;

namespace Zenledex.Core.Wrapper
{
    /// <summary>
    /// Thin wrapper over a SolidWorks configuration; every member forwards to SwConfiguration, so
    /// each call fails if that field has not been set.
    /// </summary>
    public sealed class Configuration : IWrapper, IHasConverter<Configuration>
    {
        internal static IConverter<Configuration> Converter { get; } = new WrapperConverter<SolidWorks.Interop.sldworks.Configuration, Configuration>();

        internal SolidWorks.Interop.sldworks.Configuration SwConfiguration;

        /// <summary>
        /// Lets the shared converter attach the native object; a value of any other type throws an
        /// InvalidCastException.
        /// </summary>
        object IWrapper.Data { get => SwConfiguration; set => SwConfiguration = (SolidWorks.Interop.sldworks.Configuration)value; }

        IConverter<Configuration> IHasConverter<Configuration>.GetConverter()
        {
            return Converter;
        }

        public bool UseAlternateNameInBoM
        {
            get => SwConfiguration.UseAlternateNameInBOM;
            set => SwConfiguration.UseAlternateNameInBOM = value;
        }

        public string AlternateName
        {
            get => SwConfiguration.AlternateName;
            set => SwConfiguration.AlternateName = value;
        }

        /// <summary>
        /// Changes suppression states of parts to match the state specified in the named display state.
        /// </summary>
        public bool ApplyDisplayState(string displayStateName)
        {
            return SwConfiguration.ApplyDisplayState(displayStateName);
        }

        /// <summary>
        /// Creates a display state in this configuration with the specified name.
        /// </summary>
        public bool CreateDisplayState(string displayStateName)
        {
            return SwConfiguration.CreateDisplayState(displayStateName);
        }

        /// <summary>
        /// Deletes a display state in this configuration.
        /// </summary>
        /// <param name="displayStateName">Name of the display state to delete.</param>
        public bool DeleteDisplayState(string displayStateName)
        {
            return SwConfiguration.DeleteDisplayState(displayStateName);
        }

        /// <summary>
        /// Renames a display state in this configuration.
        /// </summary>
        /// <param name="oldName">The old name of the display state.</param>
        /// <param name="newName">The new name of the display state.</param>
        public bool RenameDisplayState(string oldName, string newName)
        {
            return SwConfiguration.RenameDisplayState(oldName, newName);
        }

        public HashSet<string> GetDisplayStateNames()
        {
            // The native call returns an object array of names; duplicate names collapse into one
            // entry in the set.
            return ((object[])SwConfiguration.GetDisplayStates()).Cast<string>().ToHashSet();
        }

        /// <summary>
        /// Gets visibility data from all components in a specified display state.
        /// </summary>
        /// <param name="displayStateName">Display state name. Empty string for "[Default]" and active display state.</param>
        /// <param name="onlyHidden">If true, only components that are visibility overridden in this display state are returned.</param>
        /// <param name="topLevelOnly">True to return the visibility state of top-level (first-level) subassemblies only</param>
        /// <returns>List with component objects from all part instances in the configuration and visibility state.</returns>
        public List<(Component, bool)> GetDisplayStateComponentVisibility(string displayStateName, bool onlyHidden, bool topLevelOnly)
        {
            var result = new List<(Component, bool)>();
            // Visibility codes and components come back as two parallel arrays, and entry i of one
            // describes entry i of the other.
            var swVisibilities = (int[])SwConfiguration.GetDisplayStateComponentVisibility(displayStateName, onlyHidden, topLevelOnly, out object visComps);
            if (swVisibilities == null || visComps == null)
                return result;
            // An empty or failed native result yields an empty list above.
            var components = (visComps as object[]).Select(obj => Component.Converter.Convert(obj)).ToArray();
            // The loop runs over the visibility array and assumes the component array is at least
            // as long.
            for (int i = 0; i < swVisibilities.Length; i++)
            {
                // Only the code 1 is treated as visible; every other code becomes false.
                result.Add((components[i], swVisibilities[i] == 1));
            }
            return result;
        }
    }
}
