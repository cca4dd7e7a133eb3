/*
 * Preview fed from a FacadeContourManager, with show, update and clear calls.
 */
namespace Zenledex.FacadeLibrary.Facade.Interface
{
    public interface IFacadeManagerPreview
    {
        void Show();
        void Clear();
        void Update();
        void SetFacadeContourManager(FacadeContourManager facadeContourManager);
    }
}
