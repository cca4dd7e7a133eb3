using Zenledex.Core.Wrapper;

namespace Zenledex.Part.WCAs
{
    /// <summary>
    /// Is a static class that creates the <see cref="Component"/> extensions of "IsInWCA" and "IsWCA"
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// Components are identified as welded component assemblies by a feature of this name.
        /// </summary>
        private const string WcaName = "KlWCA";

        /// <summary>
        /// Returns true if a <see cref="Component"/> is in a <see cref="WeldedComponentAssembly"/>
        /// </summary>
        /// <param name="component"></param>
        /// <returns></returns>
        public static bool IsInWCA(this Component component)
        {
            // A component with no parent is not in a WCA; only the direct parent is checked.
            return component.GetParent()?.GetFeatureByName(WcaName) != null;
        }

        /// <summary>
        /// Returns true if a <see cref="Component"/> is a <see cref="WeldedComponentAssembly"/>
        /// </summary>
        /// <param name="component"></param>
        /// <returns></returns>
        public static bool IsWca(this Component component)
        {
            // The null-conditional makes a null component return false instead of throwing.
            return component?.GetFeatureByName(WcaName) != null;
        }


        /// <summary>
        /// Returns the <see cref="WeldedComponentAssembly"/> that a <see cref="Component"/> is in
        /// or null if the component is not a weldment
        /// </summary>
        /// <param name="component"></param>
        /// <returns></returns>
        public static WeldedComponentAssembly GetWCA(this Component component)
        {
            // Wraps the direct parent in a new object on each call, so repeated calls give
            // distinct instances.
            return !component.IsInWCA() ? null : new WeldedComponentAssembly(component.GetParent());
        }
    }
}
