/*
 * Converts NcBeamType values to their short type codes and back for WPF bindings. Both directions
 * use the same code list, so each named type round-trips; any other enum value becomes "Custom",
 * and any unknown string becomes NcBeamType.Custom, which also makes Custom round-trip.
 */
using Zenledex.NumericalControl.DSTV.BeamHandling;
using System;
using System.Windows.Data;
using DStVAssistant.NumericalControl;

namespace DStVAssistant.ProfileDatabase.GUI.Converters
{
	public class BeamTypeToStringConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (value is NcBeamType type)
			{
				switch (type)
				{
					case NcBeamType.I:
						return "I";
					case NcBeamType.RO:
						return "RO";
					case NcBeamType.RU:
						return "RU";
					case NcBeamType.U:
						return "U";
					case NcBeamType.B:
						return "B";
					case NcBeamType.L:
						return "L";
					case NcBeamType.C:
						return "C";
					case NcBeamType.M:
						return "M";
					case NcBeamType.T:
						return "T";
					// Reached by NcBeamType.Custom and by any value without its own case;
					// ConvertBack turns "Custom" into NcBeamType.Custom through its default.
					default:
						return "Custom";
				}
			}

			// Null or a value that is not an NcBeamType, such as a boxed int, throws rather than
			// falling back.
			throw new ArgumentException($"Incompatible type: expected {typeof(NcBeamType)}", "value");
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (value is string str)
			{
				switch (str)
				{
					case "I":
						return NcBeamType.I;
					case "RO":
						return NcBeamType.RO;
					case "RU":
						return NcBeamType.RU;
					case "U":
						return NcBeamType.U;
					case "B":
						return NcBeamType.B;
					case "L":
						return NcBeamType.L;
					case "C":
						return NcBeamType.C;
					case "M":
						return NcBeamType.M;
					case "T":
						return NcBeamType.T;
					// Matching is exact and case-sensitive, so "i" or " I" yields Custom rather
					// than I.
					default:
						return NcBeamType.Custom;
				}
			}

			throw new ArgumentException($"Incompatible type: expected {typeof(string)}", "value");
		}
	}
}
