using Zenledex.Core.Numerics;
using Zenledex.FacadeLibrary.EdgeSheet.Interface;
using Zenledex.FacadeLibrary.Facade.Interface;
using System.Linq;
using System.Xml.Linq;

namespace Zenledex.FacadeLibrary.Facade
{
    /// <summary>
    /// Container for <see cref="ILoadHelper" />. Creates objects during load from save file.
    /// </summary>
    public static class InterfaceLoader
    {
        /// <summary>
		/// The <see cref="ILoadHelper" /> that provides all objects to load a setting file. Each facade has its own instance
        /// since different assemblies provide different specializations.
        /// </summary>
        public static ILoadHelper loadHelper = null;
        /// <summary>
        /// Loads an instance of <see cref="IFacadeContourSelection"/> from xml.
        /// </summary>
        /// <param name="element">The xml element to be read.</param>
        /// <returns>An instance of inherit from <see cref="IFacadeContourSelection"/></returns>
        public static IFacadeContourSelection LoadIFacadeContourSelection(XElement element) => loadHelper.LoadFacadeContourSelection(element);
        /// <summary>
        /// The name of the root element in the save xml of <see cref="IFacadeContourSelection"/>
        /// </summary>
        public static string FacadeContourSelectionRootName => loadHelper.FacadeContourSelectionRootName;
        /// <summary>
        /// Loads an instance of <see cref="IFacadeOrientation"/> from xml.
        /// </summary>
        /// <param name="element">The xml element to be read.</param>
        /// <returns>An instance of inherit from <see cref="IFacadeOrientation"/></returns>
        public static IFacadeOrientation LoadIFacadeOrientation(XElement element) => loadHelper.LoadFacadeOrientation(element);
        /// <summary>
        /// The name of the root element in the save xml of <see cref="IFacadeOrientation"/>
        /// </summary>
        public static string FacadeOrientationRootName => loadHelper.FacadeOrientationRootName;
        /// <summary>
        /// Loads an instance of <see cref="IJointLineManager"/> from xml.
        /// </summary>
        /// <param name="element">The xml element to be read.</param>
        /// <returns>An instance of inherit from <see cref="IJointLineManager"/></returns>
        public static IJointLineManager LoadIJointLineManager(XElement element, IFacadeOrientation facadeorientation, IFacadeContourSelection facadeContourSelection) => loadHelper.LoadJointLineManager(element, facadeorientation, facadeContourSelection);
        /// <summary>
        /// The name of the root element in the save xml of <see cref="IJointLineManager"/>
        /// </summary>
        public static string JointLineManagerRootname => loadHelper.JointLineManagerRootName;
        /// <summary>
        /// Creates an instance of <see cref="IFacadeBuilder"/>.
        /// </summary>
        /// <param name="facadeBuilderType">The type of builder to be provided.</param>
        /// <returns>An instance of inherit from <see cref="IFacadeBuilder"/></returns>
        public static IFacadeBuilder CreateFacadeBuilder(FacadeBuilderType facadeBuilderType) => loadHelper.CreateFacadeBuilder(facadeBuilderType);
        /// <summary>
        /// Creates an instance of <see cref="IFacadeCut"/> from two <see cref="IFacadeContourSelection"/> objects.
        /// </summary>
        /// <param name="first">The first selection.</param>
        /// <param name="second">The second selection where boundrays are intersecting.</param>
        /// <returns>An instance of inherit from <see cref="IFacadeCut"/></returns>
        public static IFacadeCut CreateContourCutFromTwoContours(IFacadeContourSelection first, IFacadeContourSelection second, Vector firstX, Vector firstY, Vector secondX, Vector secondY) => loadHelper.CreateContourCutFromTwoContours(first, second, firstX, firstY, secondX, secondY);
        /// <summary>
        /// Loads an instance of <see cref="IEdgeSheetOrientation"/> from xml.
        /// </summary>
        /// <param name="element">The xml element to be read.</param>
        /// <returns>An instance of inherit from <see cref="IEdgeSheetOrientation"/></returns>
        public static IEdgeSheetOrientation LoadEdgeSheetOrientation(XElement element) => loadHelper.LoadEdgeSheetOrientation(element);
        /// <summary>
        /// The name of the root element in the save xml of <see cref="IEdgeSheetOrientation"/>
        /// </summary>
        public static string EdgeSheetOrientationRootName => loadHelper.EdgeSheetOrientationRootName;
    }
}
