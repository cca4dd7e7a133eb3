/*
 * Assigns, clears and indexes position numbers for the components, standard parts, structures,
 * bolts and sub-assemblies of one assembly. Equivalence groups come from an EqDetection instance
 * built in the constructor. AssignNumbers first collects every number already in use into
 * AssignedNumbers. The Generate steps then give each unnumbered group the lowest free number at or
 * above its category offset, adding each new number to that set. UpdateNumberCollections then
 * rebuilds the number-keyed dictionaries that the conflict and lookup members read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenledex.Core.Wrapper;
using Zenledex.MetaData.PositionNumbers.Attributes;
using Zenledex.Part;
using Zenledex.Part.Attributes;
using Zenledex.Part.BoltedJoints;
using Zenledex.Part.Equivalence;
using Zenledex.Part.StdParts;
using Zenledex.Types.Equivalence;
using VelriVan.Data;
using static Zenledex.Part.StdParts.StandardPartUtility;

namespace Zenledex.MetaData.PositionNumbers
{
    public class Manager
    {
        /// <summary>
        /// Top-level assembly. Its AssemblyPosNrAttribute holds the numbers stored by name or title
        /// (standard parts, structures, bolts) and its own assembly number.
        /// </summary>
        private readonly AssemblyDoc assembly;

        /// <summary>
        /// Numbers already taken. This is null until AssignNumbers runs, and every Generate method
        /// reads and extends it, so those methods depend on that call having come first.
        /// </summary>
        public HashSet<uint> AssignedNumbers { get; private set; }

        /// <summary>
        /// Built by UpdateNumberCollections. Each inner list is the members of one equivalence
        /// class that carry the key number, so a key with two or more inner lists means two classes
        /// share a number.
        /// </summary>
        internal Dictionary<
            uint,
            List<List<Component>>
        > componentGroupsByNumber;
        internal Dictionary<
            uint,
            List<List<ConnectionAttribute>>
        > connectionGroupsByNumber;
        /// <summary>
        /// Rebuilt by GenerateBoltingNumbers. It holds one BoltComponent per distinct library id
        /// under that id's number.
        /// </summary>
        internal Dictionary<
            uint,
            List<BoltComponent>
        > boltingNumberGroups;
        internal Dictionary<
            uint,
            List<AssemblyDoc>
        > assemblyGroupsByNumber;

        /// <summary>
        /// Flattens every class list stored under a number into one list. It needs
        /// componentGroupsByNumber to have been filled by UpdateNumberCollections, because the
        /// field is null before that.
        /// </summary>
        public Dictionary<
            uint,
            List<Component>
        > GetComponentsByNumer() =>
            componentGroupsByNumber.ToDictionary(
                pair => pair.Key,
                pair => pair.Value.SelectMany(list => list).ToList());

        /// <summary>
        /// For each number, returns the first component across all its groups that satisfies
        /// choiceFunction. If none matches, FirstOrDefault stores null for that number.
        /// </summary>
        public Dictionary<
            uint,
            Component
        > GetRepresentants(
            Func<Component, bool> choiceFunction
        ) =>
            componentGroupsByNumber.ToDictionary(
                pair => pair.Key,
                pair =>
                    pair.Value
                        .SelectMany(list => list)
                        .FirstOrDefault(choiceFunction));

        public bool Conflict => ConflictingNumbers.Count > 0;

        /// <summary>
        /// A number conflicts when more than one equivalence group carries it. For example, two
        /// different plate classes both numbered 1005 leave two lists under key 1005. Component and
        /// connection numbers are checked separately and concatenated, and a null dictionary
        /// (before UpdateNumberCollections) contributes nothing.
        /// </summary>
        public List<uint> ConflictingNumbers =>
            (componentGroupsByNumber is null
                ? Enumerable.Empty<uint>()
                : componentGroupsByNumber
                    .Where(pair => pair.Value.Count > 1)
                    .Select(pair => pair.Key))
            .Concat((connectionGroupsByNumber is null
                ? Enumerable.Empty<uint>()
                : connectionGroupsByNumber
                    .Where(pair => pair.Value.Count > 1)
                    .Select(pair => pair.Key)))
            .ToList();

        private readonly EqDetection equalityDetection;

        public Manager(
            AssemblyDoc assembly,
            params StructureEqData[] structureData)
        {
            // A null assembly is rejected here because every other member dereferences the field.
            this.assembly = assembly
                ?? throw new ArgumentNullException(nameof(assembly));

            equalityDetection = new EqDetection(
                assembly,
                false,
                structureData);
        }

        /// <summary>
        /// The three dictionaries are replaced rather than cleared, so callers holding an old
        /// dictionary keep a stale snapshot.
        /// </summary>
        internal void UpdateNumberCollections()
        {
            componentGroupsByNumber =
                new Dictionary<uint, List<List<Component>>>();
            connectionGroupsByNumber =
                new Dictionary<uint, List<List<ConnectionAttribute>>>();
            assemblyGroupsByNumber =
                new Dictionary<uint, List<AssemblyDoc>>();

            // Within each equivalence class, members with number 0 are skipped and the rest are
            // split by number. A class whose members carry 1001 and 1002 therefore adds one list
            // under each key.
            foreach (var comps in equalityDetection.GetAllComponents())
                foreach (var group in comps
                    .Where(comp => AssignedNumber(comp) != 0)
                    .GroupBy(AssignedNumber))
                {
                    if (!componentGroupsByNumber.ContainsKey(group.Key))
                        componentGroupsByNumber[group.Key] =
                            new List<List<Component>>();

                    componentGroupsByNumber[group.Key].Add(group.ToList());
                }

            // Standard part classes go into the same dictionary as ordinary components, so a
            // standard part sharing a number with a part class is reported as a conflict.
            foreach (var classes in equalityDetection.GetStandardPartClasses())
                foreach (var group in classes
                    .Where(comp => AssignedNumber(comp) != 0)
                    .GroupBy(AssignedNumber))
                {
                    if (!componentGroupsByNumber.ContainsKey(group.Key))
                        componentGroupsByNumber[group.Key] =
                            new List<List<Component>>();

                    componentGroupsByNumber[group.Key].Add(group.ToList());
                }

            // Structures are numbered through their names in the top assembly's attribute and are
            // kept in the connection dictionary.
            foreach (var structures in equalityDetection.GetAllStructures())
                foreach (var group in structures
                    .Where(structure => AssignedNumber(structure) != 0)
                    .GroupBy(AssignedNumber))
                {
                    if (!connectionGroupsByNumber.ContainsKey(group.Key))
                        connectionGroupsByNumber[group.Key] =
                            new List<List<ConnectionAttribute>>();

                    connectionGroupsByNumber[group.Key].Add(group.ToList());
                }

            var number =
                new AssemblyPosNrAttribute(assembly).AssemblyPosNumber;

            // The top assembly is placed first with a fresh list. Sub-assemblies with the same
            // number are appended after it below.
            assemblyGroupsByNumber[number] = new List<AssemblyDoc>
            {
                assembly
            };

            foreach (var comp in assembly.GetComponents(false)
                .Where(comp => comp.IsAssembly))
            {
                var assemblyDoc = comp
                    .GetModelDoc()
                    .ToAssemblyDoc();

                var solidNumber =
                    new AssemblyPosNrAttribute(assemblyDoc).AssemblyPosNumber;

                if (!assemblyGroupsByNumber.ContainsKey(solidNumber))
                    assemblyGroupsByNumber[solidNumber] =
                        new List<AssemblyDoc>();

                assemblyGroupsByNumber[solidNumber].Add(assemblyDoc);
            }
        }

        /// <summary>
        /// Components have their own PosNrAttribute reset only when they have the feature with that
        /// name. The top assembly and each sub-assembly then have their stored numbers cleared
        /// through AssemblyPosNrAttribute.ClearAllNumbers.
        /// </summary>
        public void ClearAllNumbers()
        {
            foreach (var comp in assembly.GetComponents(false))
                if (!(comp.GetFeatureByName("KlBOM") is null))
                {
                    var attribute = new PosNrAttribute(comp);

                    attribute.PosNumber = 0;
                }

            var attr = new AssemblyPosNrAttribute(assembly);

            attr.ClearAllNumbers();

            foreach (var assem in assembly.GetComponents(false)
                .Where(comp => comp.IsAssembly)
                .Select(comp => comp.GetModelDoc().ToAssemblyDoc()))
            {
                var assemAttr = new AssemblyPosNrAttribute(assem);

                assemAttr.ClearAllNumbers();
            }
        }

        /// <summary>
        /// Order matters. Each Generate step adds its numbers to AssignedNumbers, so later steps
        /// skip them. UpdateNumberCollections runs last so the dictionaries reflect the newly
        /// written numbers.
        /// </summary>
        public void AssignNumbers()
        {
            {
                AssignedNumbers = GetAssignedNumbers();

                var representants = assembly.GetComponents(false)
                    .Where(comp => comp.IsAssembly)
                    .GroupBy(assemComp => assemComp.GetPathName())
                    .ToDictionary(
                        group => group.Key,
                        group => group.ToList());

                var assemAttr = new AssemblyPosNrAttribute(assembly);

                if (assemAttr.AssemblyPosNumber == 0)
                {
                    // Scans upward from the offset to the first unused number. For example, an
                    // offset of 1000 with 1000 and 1001 taken yields 1002.
                    uint i = PosNumberSettings.AssemblyPosNumberOffset;
                    for (; AssignedNumbers.Contains(i); i++) { }

                    assemAttr.AssemblyPosNumber = i;
                    AssignedNumbers.Add(i);
                }

                GeneratePartNumbers();

                GenerateStandardPartNumbers();

                GenerateAssemblyNumbers();

                GenerateStructureNumbers();

                GenerateBoltingNumbers();

                UpdateNumberCollections();
            }
        }

        /// <summary>
        /// Each category starts its search at its own offset from PosNumberSettings. Beams and both
        /// bent-beam kinds share the profile offset.
        /// </summary>
        private void GeneratePartNumbers()
        {
            HandleUnassigned(
                equalityDetection.GetWcas(),
                PosNumberSettings.AssemblyPosNumberOffset);

            HandleUnassigned(
                equalityDetection.GetBeams(),
                PosNumberSettings.ProfilePosNumberOffset);

            HandleUnassigned(
                equalityDetection.GetBentBeams(),
                PosNumberSettings.ProfilePosNumberOffset);

            HandleUnassigned(
                equalityDetection.GetNewBentBeams(),
                PosNumberSettings.ProfilePosNumberOffset);

            HandleUnassigned(
                equalityDetection.GetPlates(),
                PosNumberSettings.PlatePosNumberOffset);

            HandleUnassigned(
                equalityDetection.GetExternalComponents(),
                PosNumberSettings.MiscPosNumberOffset);

            HandleUnassigned(
                equalityDetection.GetFacadeParts(),
                PosNumberSettings.FacadePartOffset);
        }

        private void GenerateStandardPartNumbers()
        {
            // Classes are keyed by the representative's model title. Two classes with the same
            // title would make ToDictionary throw ArgumentException.
            var classes = equalityDetection
                .GetStandardPartClasses()
                .ToDictionary(
                    c => c.Representative.GetModelDoc().GetTitle(),
                    c => c.ToList()
                );

            var attr = new AssemblyPosNrAttribute(assembly);

            foreach (var id in classes.Keys)
            {
                // A title that already has a stored number keeps it, so running again does not
                // renumber existing standard parts.
                if (attr[id] != 0)
                    continue;

                uint i = PosNumberSettings.StandardPartOffset;
                for (; AssignedNumbers.Contains(i); i++) { }

                attr[id] = i;
                AssignedNumbers.Add(i);
            }
        }

        /// <summary>
        /// Numbers the top assembly and then each sub-assembly document whose stored assembly
        /// number is still 0. A document that appears as several components is seen again with a
        /// nonzero number, so it keeps the number it got the first time.
        /// </summary>
        private void GenerateAssemblyNumbers()
        {
            var attr = new AssemblyPosNrAttribute(assembly);

            if (attr.AssemblyPosNumber == 0)
            {
                uint i = PosNumberSettings.AssemblyPosNumberOffset;
                for (; AssignedNumbers.Contains(i); i++) { }

                attr.AssemblyPosNumber = i;
                AssignedNumbers.Add(i);
            }

            foreach (var assemAttr in assembly.GetComponents(false)
                .Where(comp => comp.IsAssembly)
                .Select(comp => comp.GetModelDoc().ToAssemblyDoc()))
            {
                var assemNrAttr = new AssemblyPosNrAttribute(assemAttr);

                if (assemNrAttr.AssemblyPosNumber == 0)
                {
                    uint i = PosNumberSettings.AssemblyPosNumberOffset;
                    for (; AssignedNumbers.Contains(i); i++) { }

                    assemNrAttr.AssemblyPosNumber = i;
                    AssignedNumbers.Add(i);
                }
            }
        }

        private void GenerateStructureNumbers()
        {
            var attr = new AssemblyPosNrAttribute(assembly);

            foreach (var classes in equalityDetection.GetStructureClasses().Values)
                foreach (var @class in classes)
                {
                    // Takes the highest number already stored for any structure in the class, so
                    // one numbered member decides the number for the whole class. For example,
                    // stored numbers 0, 0 and 3002 give 3002. This needs a non-empty class,
                    // because Aggregate without a seed throws on an empty sequence.
                    uint number = @class
                        .Select(c => attr[c.Name])
                        .Aggregate(Math.Max);

                    if (number == 0)
                    {
                        number = PosNumberSettings.StructurePartOffset;
                        for (; AssignedNumbers.Contains(number); number++) { }

                        AssignedNumbers.Add(number);
                    }

                    // Only unnumbered structures are written, so members that already hold a
                    // different number keep it.
                    foreach (var structure in @class.Where(s => attr[s.Name] == 0))
                        attr[structure.Name] = number;
                }
        }

        private void GenerateBoltingNumbers()
        {
            boltingNumberGroups =
                new Dictionary<uint, List<BoltComponent>>();

            var attr = new AssemblyPosNrAttribute(assembly);

            // Bolted joints are loaded from the top assembly and from every sub-assembly document.
            var collection = new List<AssemblyDoc> { assembly };

            collection.AddRange(assembly
                .GetComponents(false)
                .Where(comp => comp.IsAssembly)
                .Select(comp => comp.GetModelDoc().ToAssemblyDoc()));

            // Joint members are reduced to one entry per library id. BoltComparer keeps the first
            // occurrence, which also stops ToDictionary from hitting duplicate keys.
            var toCheck = collection
                .SelectMany(assem =>
                    RealBoltedJoint.LoadAllFromAssembly(assem,
                        PartSettings.InjectedBoltWrapper,
                        PartSettings.InjectedPartDatabase))
                .ToList()
                .SelectMany(joint => joint
                    .Factory
                    .document
                    .Members
                    .Select(mem => (mem.Value.LibrayId, mem.Value)))
                .Distinct(new BoltComparer())
                .ToDictionary(pair => pair.Item1, pair => pair.Item2);

            foreach (var id in toCheck.Keys)
            {
                // The search restarts from the screw offset for each id. It is only used when the
                // id has no stored number yet.
                uint nextNumber = PosNumberSettings.ScrewPosNumberOffset;

                if (attr[id] == 0)
                {
                    for (; AssignedNumbers.Contains(nextNumber); nextNumber++) { }

                    attr[id] = nextNumber;
                    AssignedNumbers.Add(nextNumber);
                }

                // An id that already had a number is still grouped under it, so
                // boltingNumberGroups covers both old and new bolt numbers.
                if (!boltingNumberGroups.ContainsKey(attr[id]))
                    boltingNumberGroups[attr[id]] =
                        new List<BoltComponent>();

                boltingNumberGroups[attr[id]].Add(toCheck[id]);
            }
        }

        /// <summary>
        /// Each inner list is one equivalence class. The class takes the highest number any member
        /// already has, or else the first free number at or above offset, and only members still at
        /// 0 are written. For example, members numbered 0, 0 and 1005 end with all three at 1005.
        /// Standard parts store the number under their model title in the assembly attribute, and
        /// other parts store it on their own PosNrAttribute.
        /// </summary>
        private void HandleUnassigned(
            List<List<Component>> componentCollection,
            uint offset)
        {
            var attr = new AssemblyPosNrAttribute(assembly);

            foreach (var components in componentCollection)
            {
                uint number = offset;

                // An empty class would make Aggregate throw InvalidOperationException, so every
                // inner list must hold at least one component.
                uint assignedNumber = components
                    .Select(AssignedNumber)
                    .Aggregate(Math.Max);

                if (assignedNumber == 0)
                {
                    for (; AssignedNumbers.Contains(number); number++) { }
                }
                else
                {
                    number = assignedNumber;
                }

                foreach (var comp in components.Where(comp => AssignedNumber(comp) == 0))
                    if (CheckIsStdPart(comp))
                    {                        
                        var id = comp.GetModelDoc().GetTitle();

                        attr[id] = number;
                    }
                    else
                    {
                        var attribute = new PosNrAttribute(comp);

                        attribute.PosNumber = number;
                    }

                // Adding a number that is already in the set does nothing, so reusing an existing
                // number leaves the set unchanged.
                AssignedNumbers.Add(number);
            }
        }

        /// <summary>
        /// Same lookup as the private AssignedNumber, but the assembly that holds the standard part
        /// numbers is passed in. Sub-assemblies return their own assembly number, ordinary parts
        /// return their PosNrAttribute, standard parts are looked up by model title, and bolting
        /// parts always give 0.
        /// </summary>
        public static uint GetAssignedNumberInAssembly(
            Component comp,
            AssemblyDoc assembly)
        {
            if (!comp.IsAssembly)
            {
                if (!CheckIsStdPart(comp))
                {
                    var attr = new PosNrAttribute(comp);
                    return attr.PosNumber;
                }
                else
                {
                    if (!CheckIsBoltingPart(comp))
                    {
                        var attr = new AssemblyPosNrAttribute(assembly);

                        return attr[comp
                            .GetModelDoc()
                            .GetTitle()];
                    }
                    else
                    {
                        return 0;
                    }
                }
            }
            else
            {
                var attr = new AssemblyPosNrAttribute(comp
                    .GetModelDoc()
                    .ToAssemblyDoc());

                return attr.AssemblyPosNumber;
            }
        }

        /// <summary>
        /// Bolting parts return 0 here, so UpdateNumberCollections leaves them out of the component
        /// dictionaries. They are handled through boltingNumberGroups instead.
        /// </summary>
        private uint AssignedNumber(Component comp)
        {
            if (!comp.IsAssembly)
            {
                if (!CheckIsStdPart(comp))
                {
                    var attr = new PosNrAttribute(comp);
                    return attr.PosNumber;
                }
                else
                {
                    if (!CheckIsBoltingPart(comp))
                    {
                        var attr = new AssemblyPosNrAttribute(assembly);

                        return attr[comp
                            .GetModelDoc()
                            .GetTitle()];
                    }
                    else
                    {
                        return 0;
                    }
                }
            }
            else
            {
                var attr = new AssemblyPosNrAttribute(comp
                    .GetModelDoc()
                    .ToAssemblyDoc());

                return attr.AssemblyPosNumber;
            }
        }

        /// <summary>
        /// Structures are looked up by name in the top assembly's attribute. This is the same key
        /// GenerateStructureNumbers writes to.
        /// </summary>
        private uint AssignedNumber(ConnectionAttribute attr)
        {
            var nrAttr = new AssemblyPosNrAttribute(assembly);

            return nrAttr[attr.Name];
        }

        /// <summary>
        /// Components are reduced to one per model path, and null or suppressed ones are dropped
        /// before reading their numbers. Numbers stored in the top assembly's attribute are then
        /// added. Unnumbered components contribute 0 to the set.
        /// </summary>
        private HashSet<uint> GetAssignedNumbers() => assembly
            .GetComponents(false)
            .Distinct(new PathComparer())
            .Where(comp => comp != null && !comp.IsSuppressed())
            .Select(AssignedNumber)
            .Concat(new AssemblyPosNrAttribute(assembly).AssignedNumbers)
            .ToHashSet();

        /// <summary>
        /// Two entries are equal when their library id strings match, whatever the BoltComponent.
        /// </summary>
        private class BoltComparer : IEqualityComparer<(string, BoltComponent)>
        {
            public bool Equals(
                (string, BoltComponent) x,
                (string, BoltComponent) y
            ) => x.Item1.Equals(y.Item1);

            public int GetHashCode((string, BoltComponent) obj)
                => obj.Item1.GetHashCode();
        }

        /// <summary>
        /// Treats components as equal when their model documents have the same path name, compared
        /// ordinal and case-insensitive.
        /// </summary>
        private class PathComparer : IEqualityComparer<Component>
        {
            public bool Equals(
                Component x,
                Component y
            ) => x
                .GetModelDoc()
                .GetPathName()
                .Equals(
                    y.GetModelDoc().GetPathName(),
                    StringComparison.OrdinalIgnoreCase);

            public int GetHashCode(Component obj) => obj
                .GetModelDoc()
                .GetPathName()
                .GetHashCode();
        }
    }
}
