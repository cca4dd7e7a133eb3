/*
 * Rebuilds orientations, contour selections and joint line managers from XML, and creates facade
 * builders and contour cuts. Each loader has a matching root-name property, so callers can match
 * an XElement to its loader. Loading a joint line manager takes an already loaded facade
 * orientation and contour selection. A contour cut is formed from two selections, each with its
 * own X and Y vectors.
 */
using Zenledex.FacadeLibrary.EdgeSheet.Interface;
using Zenledex.Core.Numerics;
using System.Xml.Linq;

namespace Zenledex.FacadeLibrary.Facade.Interface
{
    public interface ILoadHelper
    {
        IFacadeOrientation LoadFacadeOrientation(XElement element);
        string FacadeOrientationRootName { get; }

        IFacadeContourSelection LoadFacadeContourSelection(XElement element);
        string FacadeContourSelectionRootName { get; }

        IEdgeSheetOrientation LoadEdgeSheetOrientation(XElement element);
        string EdgeSheetOrientationRootName { get; }

        IJointLineManager LoadJointLineManager(XElement element, IFacadeOrientation facade, IFacadeContourSelection facadeContourSelection);
        string JointLineManagerRootName { get; }

        IFacadeBuilder CreateFacadeBuilder(FacadeBuilderType facadeBuilderType);

        IFacadeCut CreateContourCutFromTwoContours(IFacadeContourSelection first, IFacadeContourSelection second,
            Vector firstX, Vector firstY, Vector secondX, Vector secondY);
    }
}
