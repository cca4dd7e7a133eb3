/*
 * Reads and writes weld warp custom properties on a component's model document, using the
 * document-level custom property manager (empty configuration name). The factor is stored as
 * invariant-culture text. WriteAdditionalProperties combines it with a profile length to derive
 * the weld warp addition and the length before weld warp, and it does nothing when no factor is
 * stored.
 */
using DStVAssistant.WeldWarp;
using log4net;
using Zenledex.Core.Wrapper;
using System.Globalization;
namespace DStVAssistant.WeldWarp
{
	internal static class WeldWarpHandler
	{
		const string WeldWarpPropertyName = "klWeldWarp";
		const string TotalLengthPropertyName = "klLengthBeforeWeldWarp";
		const string WeldWarpAdditionPorpertyName = "klWeldWarpAddition";

		internal static double GetWeldWarpFactor(Zenledex.Core.Wrapper.Component component)
		{
			var properties = component.GetModelDoc().GetCustomPropertyManager("");
			if (properties.TryGetStringProperty(WeldWarpPropertyName, out string weldWarpFactor))
			{
				// Throws if the stored text is not an invariant-culture number; 0 is returned only
				// when the property is absent.
				return double.Parse(weldWarpFactor, CultureInfo.InvariantCulture);
			}
			else
			{
				return 0;
			}
		}

		internal static void SetWeldWarpFactor(Zenledex.Core.Wrapper.Component component, double weldWarpFactor)
		{
			var properties = component.GetModelDoc().GetCustomPropertyManager("");
			// Overwrites or creates the property with the factor as invariant-culture text, so
			// GetWeldWarpFactor can parse it back.
			properties.AddStringProperty(WeldWarpPropertyName,
				weldWarpFactor.ToString(CultureInfo.InvariantCulture));
		}

		internal static bool HasWeldWarpFactor(Zenledex.Core.Wrapper.Component component)
		{
			var properties = component.GetModelDoc().GetCustomPropertyManager("");
			return properties.TryGetStringProperty(WeldWarpPropertyName, out string _);
		}

		internal static void WriteAdditionalProperties(Zenledex.Core.Wrapper.Component component, double profileLength)
		{
			var modelDoc = component.GetModelDoc();
			var properties = modelDoc.GetCustomPropertyManager("");
			if (properties.TryGetStringProperty(WeldWarpPropertyName, out string weldWarpFactor))
			{
				double factor = double.Parse(weldWarpFactor, CultureInfo.InvariantCulture);
				// The factor counts per thousand of length: length 6000 with factor 2 gives an
				// addition of 6000*2/1000 = 12 and a length before weld warp of 6012.
				double weldWarpAddition = profileLength * factor / 1000;
				double lengthBeforeWeldWarp = profileLength + weldWarpAddition;
				properties.AddStringProperty(TotalLengthPropertyName, lengthBeforeWeldWarp.ToString(CultureInfo.InvariantCulture));
				properties.AddStringProperty(WeldWarpAdditionPorpertyName, weldWarpAddition.ToString(CultureInfo.InvariantCulture));
			}
		}
	}
}
