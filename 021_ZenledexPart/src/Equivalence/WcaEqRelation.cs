/*
 * Decides whether two welded component assemblies are equal under the mode in
 * PartSettings.WcaEqAccuracy. Every mode accepts assemblies whose components share a path.
 * Otherwise the simple mode compares how many parts each assembly adds to each equivalence class,
 * and the position-based mode looks for one transform that lays every beam and plate of the first
 * assembly onto a distinct matching one of the second.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper;
using Zenledex.Part.WCAs;
using Zenledex.Types.Equivalence;

namespace Zenledex.Part.Equivalence
{
    public class WcaEqRelation : IEqRelation<WeldedComponentAssembly>
    {
        private static bool AreModelFilesEqual(WeldedComponentAssembly wca1, WeldedComponentAssembly wca2)
        {
            return string.Equals(wca1.WcaComponent.GetPathName(), wca2.WcaComponent.GetPathName(),
                StringComparison.OrdinalIgnoreCase);
        }

        private static List<List<Component>> GetComponents(WeldedComponentAssembly wca1, WeldedComponentAssembly wca2)
        {
            // Detection runs over both assemblies together, so matching parts of either one fall
            // into the same classes.
            var eq = new EqDetection(wca1.Components.Concat(wca2.Components).ToList(), false);

            return eq.GetBeams().Concat(eq.GetPlates()).Concat(eq.GetStandardParts()).Concat(eq.GetExternalComponents()).ToList();
        }

        private static bool AreContentsEqual(WeldedComponentAssembly wca1, WeldedComponentAssembly wca2)
        {
            foreach (List<Component> comps in GetComponents(wca1, wca2))
            {
                // Members are tallied by parent name. A class with three parts under each assembly
                // gives two keys with count 3 and passes, while 3 against 2, or a class found in
                // only one assembly, returns false.
                Dictionary<string, int> count = comps.GroupBy(c => c.GetParent().Name).ToDictionary(g => g.Key, g => g.Count());
                if (count.Keys.Count != 2 || count[wca1.WcaComponent.Name] != count[wca2.WcaComponent.Name]) return false;
            }
            return true;
        }

        public static bool ArePositionsEqual(WeldedComponentAssembly wca1, WeldedComponentAssembly wca2)
        {
            // Return true if both WCAs are empty.
            if (wca1.Components.Count() == 0 && wca2.Components.Count() == 0) return true;
            if (wca1.Components.Count() == 0 || wca2.Components.Count() == 0) return false;

            var eq = new AnnotatedEqDetection(wca1.Components.Concat(wca2.Components).ToList());
            var classes = eq.GetBeamClasses().Concat(eq.GetPlateClasses()).ToHashSet();

            var partsOfFirstWca = new Dictionary<int, List<(Component, Matrix)>>();
            var partsOfSecondWca = new Dictionary<int, List<(Component, Matrix)>>();
            var i = 0;

            // The component/transform pairs are sorted by the number of elements in the class
            // to match the most specific equivalence classes first.
            foreach (var eqClass in classes.OrderBy(eqClass => eqClass.Count))
            {
                partsOfFirstWca[i] = new List<(Component, Matrix)>(); partsOfSecondWca[i] = new List<(Component, Matrix)>();
                foreach (var (comp, trans) in eqClass)
                {
                    // A part whose parent name differs from the first assembly's, ignoring case,
                    // goes on the second side, so slot i of both dictionaries holds the two halves
                    // of the same class.
                    if (comp.GetParent().Name.Equals(wca1.WcaComponent.Name, StringComparison.OrdinalIgnoreCase)) partsOfFirstWca[i].Add((comp, trans));
                    else partsOfSecondWca[i].Add((comp, trans));
                }
                i++;
            }

            if (partsOfFirstWca.Count == 0 || partsOfSecondWca.Count == 0) return false;

            for (var id = 0; id < i; id++)
            {
                if (partsOfFirstWca[id].Count != partsOfSecondWca[id].Count) return false;
            }

            // The anchor comes from class 0, the smallest class, so the fewest candidate pairings
            // are tried. With one beam per side in that class, only the transforms that map that
            // beam onto its counterpart are tested.
            var firstComp = partsOfFirstWca[0].First().Item1;
            var secondComps = partsOfSecondWca[0].Select(pair => pair.Item1);

            foreach (var secondComp in secondComps)
            {
                // Each transform that overlays the anchor on a candidate is a guess for the whole
                // assembly, and it is accepted only if every class matches under it.
                var coincidenceTransforms = ComponentGeoEqRelation.GetAllEqualityTransforms(firstComp, secondComp);

                foreach (var coincidenceTransform in coincidenceTransforms)
                {
                    var match = true;
                    for (var id = 0; id < i; id++)
                    {
                        // Fresh lists are built for each attempt because the matching below
                        // removes entries from the second list.
                        var components1 = partsOfFirstWca[id].Select(pair => pair.Item1).ToList();
                        var components2 = partsOfSecondWca[id].Select(pair => pair.Item1).ToList();

                        if (!ClassesAreCoincident(components1, components2, coincidenceTransform))
                        {
                            match = false;
                            break;
                        }
                    }
                    if (match) return true;
                }
            }

            return false;
        }

        private static bool ClassesAreCoincident(
            List<Component> firstComponents, 
            List<Component> secondComponents, 
            Matrix coincidenceTransform)
        {
            foreach (var comp1 in firstComponents)
            {
                var firstBody = comp1.GetBody().Copy();
                // The first part's body is moved by its own transform multiplied by the candidate
                // transform, and the second part's body only by its own, so both are compared in
                // the same frame.
                firstBody.ApplyTransform(comp1.Transform.Multiply(coincidenceTransform));

                var match = false;
                Component correspondingComp = null;
                foreach (var comp2 in secondComponents)
                {
                    var secondBody = comp2.GetBody().Copy();
                    secondBody.ApplyTransform(comp2.Transform);

                    if (ComponentGeoEqRelation.AreCoincidentBodiesEqual(firstBody, secondBody))
                    {
                        match = true;
                        correspondingComp = comp2;
                        break;
                    }
                }

                if (!match) return false;
                else secondComponents.Remove(correspondingComp);
            }
            return true;
        }

        public bool AreElementsEqual(WeldedComponentAssembly element1, WeldedComponentAssembly element2)
        {
            if (element1 == null) throw new ArgumentNullException(nameof(element1));
            if (element2 == null) throw new ArgumentNullException(nameof(element2));

            // The mode is a shared setting read on each call. The default branch behaves like
            // Simple, and both fallbacks run only when the paths differ, because ||
            // short-circuits.
            switch (PartSettings.WcaEqAccuracy)
            {
                case WcaEqAccuracy.SameModelDoc:
                    return AreModelFilesEqual(element1, element2);

                case WcaEqAccuracy.Simple:
                    return AreModelFilesEqual(element1, element2) || AreContentsEqual(element1, element2);

                case WcaEqAccuracy.PositionBased:
                    return AreModelFilesEqual(element1, element2) || ArePositionsEqual(element1, element2);

                default:
                    return AreModelFilesEqual(element1, element2) || AreContentsEqual(element1, element2);
            }
        }
    }
}
