/*
 * Converts SetupRuleType values to labels from ResMachineRulesView and back for the rules view.
 * Several kinds of input fall back to the X coordinate range type.
 */
using Zenledex.NcCosting.GUI.Resources;
using System;
using System.Windows.Data;

namespace Zenledex.NcCosting.GUI.ViewModels
{
    public class SetupRuleTypeToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            // Input that is not a SetupRuleType, null included, is shown as Error.
            if (!(value is Machines.SetupRuleType))
            {
                return "Error";
            }
            var e = (Machines.SetupRuleType)value;
            switch (e)
            {
                case Machines.SetupRuleType.XCoordinateRange:
                    return ResMachineRulesView.RuleTypeXCoordinateRange;
                case Machines.SetupRuleType.QCoordinateRange:
                    return ResMachineRulesView.RuleTypeQCoordinateRange;
                case Machines.SetupRuleType.ToolQuantity:
                    return ResMachineRulesView.RuleTypeToolQuantity;
            }
            // Any other SetupRuleType value is shown with the X coordinate range label.
            return ResMachineRulesView.RuleTypeXCoordinateRange;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The as cast gives null for a non-string value, so both null and non-strings map back
            // to XCoordinateRange.
            var e = value as string;
            if (e == null)
            {
                return Machines.SetupRuleType.XCoordinateRange;
            }
            // Labels are compared ignoring case.
            if (e.Equals(ResMachineRulesView.RuleTypeXCoordinateRange, StringComparison.OrdinalIgnoreCase))
            {
                return Machines.SetupRuleType.XCoordinateRange;
            }
            if (e.Equals(ResMachineRulesView.RuleTypeQCoordinateRange, StringComparison.OrdinalIgnoreCase))
            {
                return Machines.SetupRuleType.QCoordinateRange;
            }
            if (e.Equals(ResMachineRulesView.RuleTypeToolQuantity, StringComparison.OrdinalIgnoreCase))
            {
                return Machines.SetupRuleType.ToolQuantity;
            }

            // Only a string that matches none of the labels throws.
            throw new InvalidCastException("Could not cast " + e + " to setup rule type");
        }
    }
}
