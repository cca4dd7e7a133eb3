/*
 * Holds the filter and selection state for an edge-sheet list as bindable properties. Each setter
 * stores its value and then raises PropertyChanged, so bound views refresh. Setting
 * SelectedElement also pushes the element onto the shared dialog instance when one exists.
 */
using ProfileManager.Models.EdgeSheet;
using System.ComponentModel;

namespace ProfileManager.GUI.EdgeSheet
{
    public class EdgeSheetFilter : INotifyPropertyChanged
    {
        private bool isFavorite;
        private EdgeSheetType type;
        private bool isSearchByName;
        private string searchValue;
        private EdgeSheetElement selectedElement;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged with the given name. When no handler is attached, the
        /// null-conditional call does nothing.
        /// </summary>
        private void OnProppertyChanged(string PropertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(PropertyName));
        }

        public EdgeSheetElement SelectedElement
        {
            get => this.selectedElement;
            // The old and new values are not compared, so assigning the same element still
            // notifies and updates the dialog again.
            set
            {
                this.selectedElement = value;
                this.OnProppertyChanged(nameof(SelectedElement));
                // The dialog reference is static and is null until a dialog exists; in that case
                // the selection is kept only in this filter.
                if (ProfileManagerDialog.dialog != null)
                    ProfileManagerDialog.dialog.EdgeSheetElement = this.selectedElement;
            }
        }

        public EdgeSheetType Type
        {
            get => this.type;
            set
            {
                this.type = value;
                this.OnProppertyChanged(nameof(Type));
            }
        }

        public bool IsFavorite
        {
            get => this.isFavorite;
            set
            {
                this.isFavorite = value;
                this.OnProppertyChanged(nameof(IsFavorite));
            }
        }

        public bool IsSearchByName
        {
            get => this.isSearchByName;
            set
            {
                this.isSearchByName = value;
                this.OnProppertyChanged(nameof(IsSearchByName));
            }
        }

        public string SearchValue
        {
            get => this.searchValue;
            set
            {
                this.searchValue = value;
                this.OnProppertyChanged(nameof(SearchValue));
            }
        }
    }
}
