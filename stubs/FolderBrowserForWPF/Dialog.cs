// Stand-in for FolderBrowserForWPF's Dialog, the folder picker 024_ProfileManagerGUI uses; the package is
// not served here. It asks through the Windows Forms folder browser.
using System.Windows.Forms;

namespace FolderBrowserForWPF
{
    public class Dialog
    {
        public string Title { get; set; }
        /// <summary>The folder the dialog starts at, and the one chosen afterwards.</summary>
        public string FileName { get; set; }

        public bool? ShowDialog()
        {
            using (var dialog = new FolderBrowserDialog { Description = Title, SelectedPath = FileName })
            {
                if (dialog.ShowDialog() != DialogResult.OK)
                    return false;
                FileName = dialog.SelectedPath;
                return true;
            }
        }
    }
}
