/*
 * Preview of a facade contour: set the contour, then show, update, hide or clear it.
 */
using Zenledex.FacadeLibrary.Geometry;

namespace Zenledex.FacadeLibrary.Facade.Interface
{
    public interface IFacadeContourSelectionPreview
    {
        void Show();
        void Update();
        void Clear();
        void Hide();
        void SetFacadeContour(FacadeContour facadeContour);
    }
}
