/*
 * Pairs a new export view model and a new import view model so that one view can host both.
 */
using Zenledex.Core.GUI;

namespace ProfileManager.GUI.Preset.ViewModels
{
    public class ExportImportViewModel : ViewModelBase
    {
        public ExportViewModel ExportViewModel { get; set; } = new ExportViewModel();
        public ImportViewModel ImportViewModel { get; set; } = new ImportViewModel();
    }
}
