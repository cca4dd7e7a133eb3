using System;
using System.Text;
using Zenledex.Core.Wrapper.Base;
using Zenledex.Core.Wrapper.Manipulator;

namespace Zenledex.Core.Wrapper
{
    /// <summary>
    /// Managt Modelansichten und Ansichtsorientierungen ({@link View} Objekte) Ihres Modells.
    /// </summary>
    public class ModelViewManager : IWrapper, IHasConverter<ModelViewManager>
    {
        private SolidWorks.Interop.sldworks.ModelViewManager swModelViewManager;
        object IWrapper.Data { get { return swModelViewManager; } set { swModelViewManager = (SolidWorks.Interop.sldworks.ModelViewManager)value; } }
        IConverter<ModelViewManager> IHasConverter<ModelViewManager>.GetConverter() { return Converter; }
        internal static IConverter<ModelViewManager> Converter { get; } = new WrapperConverter<SolidWorks.Interop.sldworks.ModelViewManager, ModelViewManager>();

        /// <summary>
        /// Erstellt oder ruft ein 3D-Manipulator-Objekt ({@link IManipulator (Manipulator)}) für diesen Modell-Ansichts-Manager ab
        ///  Object).
        ///  Ein {@link IManipulator (Manipulator)} Objekt können Sie zum Drehen und Verschieben von Objekten im @SolidWorks @3D-Ansichtsfenster.
        /// </summary>
        public TriadManipulator CreateTriadManipulator(ManipulatorHandler handler)
        {
            // The handler receives the drag events from the native triad manipulator created for
            // this view manager.
            var iManipulator = Manipulator.Manipulator.Converter.Convert(swModelViewManager.CreateManipulator((int)SolidWorks.Interop.swconst.swManipulatorType_e.swTriadManipulator, handler));
            // The generic manipulator only exposes the triad through GetSpecificManipulator, so
            // both wrappers are needed.
            var triadManipulator = TriadManipulator.Converter.Convert(iManipulator.GetSpecificManipulator());
            // The generic manipulator is attached to the triad wrapper so callers can reach both
            // through one object.
            triadManipulator.Manipulator = iManipulator;
            return triadManipulator;
        }
    }
}
