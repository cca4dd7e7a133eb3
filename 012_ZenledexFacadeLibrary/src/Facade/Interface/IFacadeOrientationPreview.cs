/*
 * Preview of an IFacadeOrientation, given through SetFacadeOrientation, then shown, updated,
 * hidden or cleared.
 */
namespace Zenledex.FacadeLibrary.Facade.Interface
{
    public interface IFacadeOrientationPreview
    {
        void Hide();
        void Clear();
        void Update();
        void Show();
        void SetFacadeOrientation(IFacadeOrientation facadeOrientation);
    }
}
