/*
 * Converts ProcessingStepType values to localized labels from ResToolView and back, so step types
 * can be shown and picked by name. Both directions use the same six resource strings.
 */
using Zenledex.NcCosting.GUI.Resources;
using Zenledex.NcCosting.Machines.ProcessingSteps;
using System;
using System.Windows.Data;

namespace Zenledex.NcCosting.GUI.ViewModels
{
    public class ProcessingStepToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A value that is not a ProcessingStepType, including null, is shown as Error.
            if(!(value is ProcessingStepType))
            {
                return "Error";
            }
            switch((ProcessingStepType)value)
            {
                case ProcessingStepType.Bore:
                    return ResToolView.ProcessingStepBore;
                case ProcessingStepType.ThreadBore:
                    return ResToolView.ProcessingStepThreadBore;
                case ProcessingStepType.Burn:
                    return ResToolView.ProcessingStepBurn;
                case ProcessingStepType.Mark:
                    return ResToolView.ProcessingStepMark;
                case ProcessingStepType.Mill:
                    return ResToolView.ProcessingStepMill;
                case ProcessingStepType.Saw:
                    return ResToolView.ProcessingStepSaw;
            }
            // A ProcessingStepType outside the six cases is shown with the Bore label, unlike
            // other input, which gets the Error text.
            return ResToolView.ProcessingStepBore;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A non-string value throws at this cast, and null throws at the first Equals call.
            var processingAsString = (string)value;
            // Labels are compared ignoring case and checked in this order. The first match wins,
            // which matters only if two resource strings are equal.
            if(processingAsString.Equals(ResToolView.ProcessingStepBore, StringComparison.OrdinalIgnoreCase))
            {
                return ProcessingStepType.Bore;
            }
            if (processingAsString.Equals(ResToolView.ProcessingStepThreadBore, StringComparison.OrdinalIgnoreCase))
            {
                return ProcessingStepType.ThreadBore;
            }
            if (processingAsString.Equals(ResToolView.ProcessingStepBurn, StringComparison.OrdinalIgnoreCase))
            {
                return ProcessingStepType.Burn;
            }
            if (processingAsString.Equals(ResToolView.ProcessingStepMark, StringComparison.OrdinalIgnoreCase))
            {
                return ProcessingStepType.Mark;
            }
            if (processingAsString.Equals(ResToolView.ProcessingStepMill, StringComparison.OrdinalIgnoreCase))
            {
                return ProcessingStepType.Mill;
            }
            if (processingAsString.Equals(ResToolView.ProcessingStepSaw, StringComparison.OrdinalIgnoreCase))
            {
                return ProcessingStepType.Saw;
            }
            // Unknown text throws instead of falling back to Bore as Convert does.
            throw new InvalidCastException("Could not cast " + processingAsString + " to processing step type");
        }
    }
}
