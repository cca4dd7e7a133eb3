// Stand-in for the SolidWorks API type library (SolidWorks.Interop.swpublished): the manipulator callbacks the host calls.
namespace SolidWorks.Interop.swpublished
{
    /// <summary>
    /// Implementers must define every member; the ref Value parameters let a handler rewrite the
    /// caller's value.
    /// </summary>
    public interface ISwManipulatorHandler2
    {
        void OnDirectionFlipped(object pManipulator);
        void OnHandleSelected(object pManipulator, int handleIndex);
        bool OnHandleLmbSelected(object pManipulator);
        void OnUpdateDrag(object pManipulator, int handleIndex, object newPosMathPt);
        void OnEndDrag(object pManipulator, int handleIndex);
        void OnEndNoDrag(object pManipulator, int handleIndex);
        void OnHandleRmbSelected(object pManipulator, int handleIndex);
        bool OnDelete(object pManipulator);
        bool OnDoubleValueChanged(object pManipulator, int Id, ref double Value);
        bool OnStringValueChanged(object pManipulator, int Id, ref string Value);
        void OnItemSetFocus(object pManipulator, int Id);
    }
}
