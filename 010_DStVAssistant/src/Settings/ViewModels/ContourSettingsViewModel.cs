/*
 * Holds a working copy of the contour orientation for each of the four views (front, back, top and
 * bottom), read from the shared ContourSettings instance when it is constructed. It also lists
 * every ContourOrientation value for a selection control to bind to. Edits change only this copy
 * until SaveToDatabase writes all four values back to ContourSettings.Instance and asks it to
 * persist them. The converter turns an orientation into its localized text from the contour
 * settings resources, and turns that text back into an orientation while ignoring letter case.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows.Data;

namespace DStVAssistant.Settings.ViewModels
{
    /// <summary>
    /// View model for the orientation of the contour.
    /// </summary>
    public class ContourSettingsViewModel : ISubMenuViewModel
    {
        /// <summary>
        /// Filled once in the constructor from Enum.GetValues, so it holds every declared
        /// orientation in declaration order; it has no setter.
        /// </summary>
        public ObservableCollection<ContourOrientation> OrientationContent { get; }
        public ContourOrientation FrontOrientation { get; set; }
        public ContourOrientation BackOrientation { get; set; }
        public ContourOrientation TopOrientation { get; set; }
        public ContourOrientation BottomOrientation { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public ContourSettingsViewModel()
        {
            OrientationContent = new ObservableCollection<ContourOrientation>(Enum.GetValues(typeof(ContourOrientation)).Cast<ContourOrientation>());
            // Copies the stored values, so that dropping this view model without saving leaves the
            // shared settings as they were.
            FrontOrientation = ContourSettings.Instance.FrontViewContourOrientation;
            BackOrientation = ContourSettings.Instance.BackViewContourOrientation;
            TopOrientation = ContourSettings.Instance.TopViewContourOrientation;
            BottomOrientation = ContourSettings.Instance.BottomViewContourOrientation;
        }

        /// <summary>
        /// Saves the menu's configurations to database.
        /// </summary>
        public void SaveToDatabase()
        {
            ContourSettings.Instance.FrontViewContourOrientation = FrontOrientation;
            ContourSettings.Instance.BackViewContourOrientation = BackOrientation;
            ContourSettings.Instance.TopViewContourOrientation = TopOrientation;
            ContourSettings.Instance.BottomViewContourOrientation = BottomOrientation;
            // Persisting comes after all four assignments, so the saved state includes every
            // edited view.
            ContourSettings.Instance.SaveToDatabase();
        }
    }

    /// <summary>
    /// Converter from string to Containerorientation and vice versa :-)
    /// </summary>
    public class ContourOrientationToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Any other input, including null, falls through to the literal text "Error".
            if (value is ContourOrientation containerOrientation)
            {
                switch (containerOrientation)
                {
                    case ContourOrientation.RightHanded:
                        return Resources.ResContourSettings.RightHandOrientation;
                    case ContourOrientation.LeftHanded:
                        return Resources.ResContourSettings.LeftHandOrientation;
                    // A value outside the two named members, such as an integer cast to the enum,
                    // is shown as right-handed.
                    default:
                        return Resources.ResContourSettings.RightHandOrientation;
                }
            }
            return "Error";
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A direct cast, so a non-string value throws InvalidCastException, and a null string
            // makes the following Equals call throw NullReferenceException.
            var item = (string)value;

            // The comparison is ordinal and ignores case, so text that differs from the resource
            // string only in letter case still matches.
            if (item.Equals(Resources.ResContourSettings.RightHandOrientation, StringComparison.OrdinalIgnoreCase))
            {
                return ContourOrientation.RightHanded;
            }
            if (item.Equals(Resources.ResContourSettings.LeftHandOrientation, StringComparison.OrdinalIgnoreCase))
            {
                return ContourOrientation.LeftHanded;
            }

            // Text that matches neither resource string cannot be mapped and raises an exception.
            throw new ArgumentException("Incompatible value");
        }
    }
}
