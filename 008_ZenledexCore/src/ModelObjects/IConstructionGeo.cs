/*
 * Mixed into IAxis, IPlane, IPoint and ISketch to show or hide them.
 */
namespace Zenledex.Core.ModelObjects
{
    public interface IConstructionGeo
    {
        void Hide();
        void Show();
    }
}
