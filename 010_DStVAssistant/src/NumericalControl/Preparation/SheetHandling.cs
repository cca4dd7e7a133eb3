using Zenledex.Core.Wrapper;
using Zenledex.Core.Wrapper.Entities;
using System.Linq;

namespace DStVAssistant.NumericalControl.Preparation
{
    /// <summary>
    /// Klasse für das Handling von Blechteilen.
    /// </summary>
    public class SheetHandling
    {
        /// <summary>
        /// Entwickeln des Blechteil.
        /// Die Unterdrückung aller flat-pattern-Features (der Komponente) wird aufgehoben.
        /// </summary>
        /// <param name="component"></param>
        /// <returns>False falls kein flat-pattern-Feature unterdrückt war, true falls mindestens eines unterdrückt war.</returns>
        public static bool UnfoldSheetPart(Component component)
        {
            // GetFlatPatternFeatures is called once and the result is enumerated more than once
            // below, so it is assumed to be a materialized collection.
            var flatFeatures = component.GetFlatPatternFeatures();
            if (flatFeatures.Any() is false) return false;
            // The flag is computed before any suppression is changed; read after the loop it would
            // always be false.
            var hasFlatPatternsToUnsupress = flatFeatures.Aggregate(false, (acc, next) => acc || next.IsSuppressed());
            foreach (var flatFeature in flatFeatures)
            {
                flatFeature.SetSuppression(false);
            }
            
            // Callers can use this to decide whether FoldSheetPart is needed to restore the part
            // afterwards.
            return hasFlatPatternsToUnsupress;
        }

        /// <summary>
        /// Faltet das Rohteil zurück. Setzt also die unterdrückung der flat-pattern-Features wieder auf wahr.
        /// </summary>
        /// <param name="component"></param>
        public static void FoldSheetPart(Component component)
        {
            var flatFeatures = component.GetFlatPatternFeatures();
            foreach (var flatFeature in flatFeatures)
            {
                // Suppresses every flat-pattern feature, including ones that were unsuppressed
                // before unfolding.
                flatFeature.SetSuppression(true);
            }
        }
    }
}
