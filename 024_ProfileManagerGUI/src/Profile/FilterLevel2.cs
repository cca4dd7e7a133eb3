/*
 * Holds the settings of a profile filter: a width range, a height range, a name search string, and
 * two flags that choose search by size or by name. Each setter stores its value and raises
 * PropertyChanged with the property's name, even when the value has not changed. The numeric
 * setters go through the Clamp extension below, which keeps each minimum between 0 and its
 * maximum, and each maximum between its minimum and MaxValue.
 */
using System.ComponentModel;

namespace ProfileManager.GUI.Profile
{
    public class FilterLevel2 : INotifyPropertyChanged
    {
        /// <summary>
        /// Upper bound for both maximums; maxWidth and maxHeight start here, so a new filter spans
        /// 0 to 10000.
        /// </summary>
        private const double MaxValue = 10000;

        private double minHeight = 0;
        public double MaxWidth
        {
            get
            {
                return maxWidth;
            }
            set
            {
                // The lower bound is the current MinWidth, so the range cannot invert: with
                // MinWidth 200, setting 150 stores 200.
                maxWidth = value.Clamp(MinWidth, MaxValue);
                OnPropertyChanged("MaxWidth");
            }
        }

        private double maxHeight = (int)MaxValue;
        private double minWidth = 0;
        private double maxWidth = (int)MaxValue;
        private bool filterActive = false;
        private bool isSearchByName = false;
        private string searchString;

        public double MinWidth
        {
            
            get
            {
                return minWidth;
            }
            set 
            {
                // Capped by the current MaxWidth, so order matters when raising both: with
                // MaxWidth 300, setting MinWidth to 500 stores 300.
                minWidth = value.Clamp(0, MaxWidth);
                OnPropertyChanged("MinWidth");
            } 
        }

        public double MaxHeight 
        {
            get
            {
                return maxHeight;
            }
            set 
            {
                maxHeight = value.Clamp(MinHeight, MaxValue);
                OnPropertyChanged("MaxHeight"); 
            }
        }

        public double MinHeight
        {
            get 
            { 
                return minHeight; 
            } 
            set 
            { 
                minHeight = value.Clamp(0, MaxHeight);
                OnPropertyChanged("MinHeight");
            }
        }

        public bool IsSearchByWidthAndHeight 
        {
            get 
            { 
                return filterActive; 
            }
            set
            {
                filterActive = value;
                OnPropertyChanged("IsSearchByWidthAndHeight");
            }
        }

        public bool IsSearchByName 
        { 
            get
            {
                return isSearchByName;
            }
            set
            {
                isSearchByName = value;
                OnPropertyChanged("IsSearchByName");
            }
        }

        public string SearchString
        {
            get
            {
                return searchString;
            } 
            set
            {
                searchString = value;
                OnPropertyChanged("SearchString");
            }
        }

        // Declare the event 
        public event PropertyChangedEventHandler PropertyChanged;
        // Create the OnPropertyChanged method to raise the event 
        private void OnPropertyChanged(string PropertyName)
        {
            // Raise the PropertyChanged event, passing the name of the property whose value has changed.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(PropertyName));
        }
    }

    public static class DoubleExtension
    {
        /// <summary>
        /// Min is tested first, so when Min exceeds Max a low value yields Min; a NaN value fails
        /// both tests and is returned unchanged.
        /// </summary>
        public static double Clamp(this double Value, double Min, double Max)
        {
            if (Value < Min) return Min;
            else if (Value > Max) return Max;
            else return Value;
        }
    }
}
