/*
 * Wraps a SolidWorks manipulator so that its name, options, visibility and selectability read and
 * write straight through, and so that it can be selected, shown in a document or removed.
 * GetTriadManipulator narrows the generic specific-manipulator object to a TriadManipulator
 * wrapper, but only when the underlying manipulator is of that kind.
 */
using Zenledex.Core.ErrorHandling;
using Zenledex.Core.Wrapper.Base;
using Zenledex.Core.Wrapper.Entities;
using Zenledex.Core.Wrapper.Interfaces;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using System;

namespace Zenledex.Core.Wrapper.Manipulator
{
    public class Manipulator : IWrapper, IHasConverter<Manipulator>, ISelectable
    {
        private SolidWorks.Interop.sldworks.Manipulator swManipulator;

        object IWrapper.Data
        {
            get => swManipulator;
            set => swManipulator = (SolidWorks.Interop.sldworks.Manipulator)value;
        }

        internal static IConverter<Manipulator> Converter { get; } = new WrapperConverter<SolidWorks.Interop.sldworks.Manipulator, Manipulator>();

        IConverter<Manipulator> IHasConverter<Manipulator>.GetConverter() => Converter;

        #region SW Properties

        public String Name
        {
            get => swManipulator.Name;
            set => swManipulator.Name = value;
        }

        public swManipulatorOptions_e Options
        {
            // Cast from and to the raw Int32 without validation, so undefined codes pass through
            // unchanged.
            get => (swManipulatorOptions_e)swManipulator.Options;
            set => swManipulator.Options = (Int32)value;
        }

        public Boolean Selectable
        {
            get => swManipulator.Selectable;
            set => swManipulator.Selectable = value;
        }

        public Boolean Visible
        {
            get => swManipulator.Visible;
            set => swManipulator.Visible = value;
        }

        #endregion

        #region SW-Functions

        internal Object GetSpecificManipulator() 
            => swManipulator.GetSpecificManipulator();

        public TriadManipulator GetTriadManipulator()
        {
            Object spec = GetSpecificManipulator();
            // Any other kind of specific manipulator, or null, fails the type test and yields
            // null, so callers must check the result before using it.
            return spec is SolidWorks.Interop.sldworks.TriadManipulator ? TriadManipulator.Converter.Convert(spec) : null;
        }

        public void Remove()
        {
            swManipulator.Remove();
        }

        /// <summary>
        /// selData must not be null, since its selectData field is read directly; the bool returned
        /// is the SolidWorks selection result.
        /// </summary>
        public Boolean Select(Boolean append, SelectData selData)
            => swManipulator.Select(append, selData.selectData);

        public void SelectStrict(Boolean append, SelectData selectData)
        {
            // Turns a false result from Select into a SolidworksException, for callers that treat
            // a failed selection as an error.
            if (!Select(append, selectData))
                throw new SolidworksException("Could not select manipulator");
        }

        public void Show(ModelDoc modelDoc)
        {
            // modelDoc must not be null; its wrapped SolidWorks document is what gets passed on.
            swManipulator.Show(modelDoc.modelDoc);
        }

        #endregion
    }
}
