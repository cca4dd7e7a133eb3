/*
 * Holds a working copy of the dimension reference chosen for each of the four views, read from
 * DimensionReferenceSettings.Instance when it is constructed. It also lists every
 * DimensionReference value for a selection control to bind to. Nothing is written back until
 * SaveToDatabase copies the four values into the shared settings and asks them to persist.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;

namespace DStVAssistant.Settings.ViewModels
{
    /// <summary>
    /// View model for the dimension reference of each view.
    /// </summary>
    public class DimensionReferenceSettingsViewModel : ISubMenuViewModel
    {
        public ObservableCollection<Zenledex.NumericalControl.DSTV.Document.DimensionReference> ReferenceContent { get; }
        public Zenledex.NumericalControl.DSTV.Document.DimensionReference FrontReference { get; set; }
        public Zenledex.NumericalControl.DSTV.Document.DimensionReference BackReference { get; set; }
        public Zenledex.NumericalControl.DSTV.Document.DimensionReference TopReference { get; set; }
        public Zenledex.NumericalControl.DSTV.Document.DimensionReference BottomReference { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public DimensionReferenceSettingsViewModel()
        {
            // A fixed list of all enum values in declaration order; it is built once here and has
            // no setter.
            ReferenceContent = new ObservableCollection<Zenledex.NumericalControl.DSTV.Document.DimensionReference>(Enum.GetValues(typeof(Zenledex.NumericalControl.DSTV.Document.DimensionReference)).Cast<Zenledex.NumericalControl.DSTV.Document.DimensionReference>());
            FrontReference = DimensionReferenceSettings.Instance.FrontViewDimensionReference;
            BackReference = DimensionReferenceSettings.Instance.BackViewDimensionReference;
            TopReference = DimensionReferenceSettings.Instance.TopViewDimensionReference;
            BottomReference = DimensionReferenceSettings.Instance.BottomViewDimensionReference;
        }

        /// <summary>
        /// Saves the menu's configurations to database.
        /// </summary>
        public void SaveToDatabase()
        {
            DimensionReferenceSettings.Instance.FrontViewDimensionReference = FrontReference;
            DimensionReferenceSettings.Instance.BackViewDimensionReference = BackReference;
            DimensionReferenceSettings.Instance.TopViewDimensionReference = TopReference;
            DimensionReferenceSettings.Instance.BottomViewDimensionReference = BottomReference;
            // Persisting comes after all four assignments, so the stored state reflects the whole
            // edit.
            DimensionReferenceSettings.Instance.SaveToDatabase();
        }
    }
}
