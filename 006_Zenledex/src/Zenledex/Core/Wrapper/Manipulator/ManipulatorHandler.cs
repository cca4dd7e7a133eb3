/*
 * Gives SolidWorks a COM-visible base for manipulator callbacks in which every
 * ISwManipulatorHandler2 method does nothing, so a subclass overrides only the events it handles.
 * Methods returning bool return false by default.
 */
using System.Runtime.InteropServices;
using SolidWorks.Interop.swpublished;

namespace Zenledex.Core.Wrapper.Manipulator
{
    [ComVisible(true)]
    public abstract class ManipulatorHandler : ISwManipulatorHandler2
    {
        #region Interface:ISwManipulatorHandler2

        public virtual void OnDirectionFlipped(object pManipulator)
        {
        }

        public virtual void OnHandleSelected(object pManipulator, int handleIndex)
        {
        }

        public virtual bool OnHandleLmbSelected(object pManipulator)
        {
            return false;
        }

        public virtual void OnUpdateDrag(object pManipulator, int handleIndex, object newPosMathPt)
        {
        }

        public virtual void OnEndDrag(object pManipulator, int handleIndex)
        {
        }

        public virtual void OnEndNoDrag(object pManipulator, int handleIndex)
        {
        }

        public virtual void OnHandleRmbSelected(object pManipulator, int handleIndex)
        {
        }

        public virtual bool OnDelete(object pManipulator)
        {
            return false;
        }

        /// <summary>
        /// Value is passed by ref, so an override can change the value SolidWorks receives; this
        /// default, like OnStringValueChanged, leaves it as SolidWorks passed it.
        /// </summary>
        public virtual bool OnDoubleValueChanged(object pManipulator, int Id, ref double Value)
        {
            return false;
        }

        public virtual bool OnStringValueChanged(object pManipulator, int Id, ref string Value)
        {
            return false;
        }

        public virtual void OnItemSetFocus(object pManipulator, int Id)
        {
        }

        #endregion
    }
}
