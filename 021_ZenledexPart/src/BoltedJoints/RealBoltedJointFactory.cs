using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Zenledex.Database;
using Zenledex.Database.StdParts;
using Zenledex.Core.Numerics;
using Zenledex.Types.BoltedJoints;
using VelriVan;
using VelriVan.Data;
using Enums = VelriVan.Enums;

namespace Zenledex.Part.BoltedJoints
{
    /// <summary>
    /// Handles the creation of RealBoltedJoints.
    /// </summary>
    public class RealBoltedJointFactory
    {
        #region Private Fields

        private const string NewPresetGapPosKey = "BoltGapPosition";
        private const string NewPresetTypeKey = "Bolt{0}Type";
        private const string NewPresetLibIdKey = "Bolt{0}LibraryId";
        private const string NewPresetFlipKey = "BoltFlipped";
        private const string NewPresetDiameterKey = "BoltManualDiameter";

        //atributes for bolt placing
        private readonly BoltWrapper boltWrapper;
        private readonly IScrewSource screwSource;
        private readonly INutSource nutSource;
        private readonly IWasherSource washerSource;
        private double manualDiameter = BoltedJointSettings.DefaultHoleDiameter;
        private ICollection<(Point, Vector)> basePositions;
        private bool holesOnly;

        #endregion Private Fields

        #region Public Properties

        /// <summary>
        /// The BoltDocument that is managed inside the factory.
        /// </summary>
        public BoltDocument document { get; private set; }

        /// <summary>
        /// The base positions for the bolts.
        /// </summary>
        /// <exception cref="ArgumentNullException">value is null.</exception>
        public ICollection<(Point, Vector)> BasePositions
        {
            get
            {
                return basePositions;
            }

            set
            {
                // Null is rejected, so basePositions is never null.
                basePositions = value ?? throw new ArgumentNullException(nameof(value));
            }
        }

        /// <summary>
        /// Returns whether the GripList is not empty.
        /// Returns false when just a PositionList is loaded.
        /// </summary>
        public bool HasMembers
        {
            get
            {
                return document.Members.Count != 0;
            }
        }

        /// <summary>
        /// Flips the compiled positin list to the other direction.
        /// </summary>
        public bool Flip { get; set; }

        /// <summary>
        /// Returns whether a bolted joint can be compiled from the current data.
        /// </summary>
        /// <returns>true if HasMembers and at least one BasePosition is given</returns>
        public bool IsComplete
        {
            get
            {
                // The positions must be non-empty as well as the members.
                return HasMembers && basePositions.Count != 0;
            }
        }

        /// <summary>
        /// Whether the BoltedJoint should be created with manual holes or real components.
        /// </summary>
        public bool HolesOnly
        {
            get
            {
                return holesOnly;
            }

            set
            {
                holesOnly = value;
                // This captures the member hole diameter when leaving holes-only. With no members,
                // GetHoleDiameter returns the current manual value unchanged.
                if (!value)
                {
                    manualDiameter = GetHoleDiameter();
                }
            }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="RealBoltedJointFactory"/> class.
        /// </summary>
        /// <param name="boltWrapper">BoltWrapper for selection and bolt calculation.</param>
        /// <param name="database">The Database instance.</param>
        /// <exception cref="ArgumentNullException">database or boltWrapper is null.</exception>
        public RealBoltedJointFactory(BoltWrapper boltWrapper, StdPartDb database)
        {
            this.boltWrapper = boltWrapper ?? throw new ArgumentNullException(nameof(boltWrapper));
            if (database == null)
            {
                throw new ArgumentNullException(nameof(database));
            }

            this.screwSource = new ScrewSource(database);
            this.nutSource = new NutSource(database);
            this.washerSource = new WasherSource(database);
            this.document = new BoltDocument
            {
                DiameterKey = BoltedJointSettings.DiameterKey,
            };
            this.basePositions = new List<(Point, Vector)>();
        }

        /// <summary>
        /// Resets the factory's BoltDocument to default settings.
        /// Use this after the last bolted joint.
        /// </summary>
        public void ResetFactorySelection()
        {
            // Positions, Flip and holes-only state are not reset here.
            document = new BoltDocument()
            {
                DiameterKey = BoltedJointSettings.DiameterKey,
            };
        }

        /// <summary>
        /// Loads a standard set for a given standard thread and grip length.
        /// </summary>
        /// <param name="screwStandard">The (displayed) standard of the screw to use.</param>
        /// <param name="thread">The name of the thread profile to use.</param>
        /// <param name="gripLength">The grip length in positive meter.</param>
        public void LoadStandardSet(string screwStandard, string thread, double gripLength)
        {
            if (screwStandard == null)
            {
                throw new ArgumentNullException(nameof(screwStandard));
            }

            if (thread == null)
            {
                throw new ArgumentNullException(nameof(thread));
            }

            // The grip length must be at least 1e-06 m. Zero and negative values are rejected.
            if (gripLength < 1e-06)
            {
                throw new ArgumentOutOfRangeException(nameof(gripLength));
            }

            // The displayed standard is mapped to a KlId before loading.
            string klid = boltWrapper.FindScrewKlId(screwStandard);
            LoadStandardSetKlid(klid, thread, gripLength);
        }

        /// <summary>
        /// Loads a standard set for a given standard thread and grip length.
        /// </summary>
        /// <param name="klid">The KlId of a screw of the standard set to load.</param>
        /// <param name="thread">The name of the thread profile to use.</param>
        /// <param name="gripLength">The grip length in positive meter.</param>
        public void LoadStandardSetKlid(string klid, string thread, double gripLength)
        {
            if (klid == null)
            {
                throw new ArgumentNullException(nameof(klid));
            }

            if (thread == null)
            {
                throw new ArgumentNullException(nameof(thread));
            }

            if (gripLength < 1e-06)
            {
                throw new ArgumentOutOfRangeException(nameof(gripLength));
            }

            document = boltWrapper.GetStandardSet(klid, thread, gripLength, BoltedJointSettings.DiameterKey);
            // This refreshes the manual diameter from the new members so that switching to
            // holes-only starts from the part's hole size.
            manualDiameter = GetHoleDiameter();
        }

        /// <summary>
        /// Returns the grip length if a report calculation is possible.
        /// </summary>
        /// <returns>null if the grip length is 0 or no gap exists.</returns>
        public double? GetGripLength()
        {
            var length = document.Gap?.Length;

            // Only a near-zero length is treated as missing. No gap also gives null, through the
            // null propagation above.
            if (length.HasValue && length.Value < 1e-06)
            {
                return null;
            }

            return length;
        }

        /// <summary>
        /// Sets the grip length.
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException">gripLength is less than epsilon.</exception>
        public void SetGripLength(double gripLength)
        {
            if (gripLength < 1e-06)
            {
                throw new ArgumentOutOfRangeException(nameof(gripLength));
            }

            // Without members the wrapper cannot recompute, so only a gap is created or resized
            // locally. The gap becomes id 1 at stack position 0.
            if (!HasMembers)
            {
                // performat handling of only gap being selected
                if (document.Gap is null)
                {
                    document.Gap = new Gap();
                    document.GapId = 1;
                    document.Order.Add((1, 0d));
                }

                document.Gap.Length = gripLength;
                return;
            }

            // The wrapper returns a new document, which replaces the current one.
            document = boltWrapper.SetGripLength(document, gripLength);
        }

        /// <summary>
        /// Returns the current hole diameter in meter
        /// </summary>
        public double GetHoleDiameter()
        {
            if(HasMembers && !holesOnly)
            {
                // Only the first member's hole diameter is used.
                HoleDiameter holeDiameter = document.Members.First().Value.HoleDiameter;

                if(holeDiameter == null)
                {
                    return default;
                }

                // The diameter column is chosen by the global DiameterKey setting. Any other key,
                // or a null diameter, yields 0.
                switch (BoltedJointSettings.DiameterKey)
                {
                    case Enums.DiameterKey.Function:
                        return holeDiameter.D1;
                    case Enums.DiameterKey.Manu:
                        return holeDiameter.D2;
                    case Enums.DiameterKey.DIN:
                        return holeDiameter.D3;
                    default:
                        return default;
                }
            }
            else
            {
                return manualDiameter;
            }
        }

        /// <summary>
        /// Sets the hole diameter in meters
        /// </summary>
        /// <param name="value">The diameter value in meters.</param>
        /// <exception cref="InvalidOperationException"> Manual Holes Only is not set</exception>
        public void SetHoleDiameter(double value)
        {
            if (value < 1e-06)
            {
                throw new ArgumentOutOfRangeException(nameof(value));
            }

            // Manual diameters apply only in holes-only mode.
            if (!HolesOnly)
            {
                throw new InvalidOperationException("Manual holes only is not set.");
            }

            manualDiameter = value;
        }

        /// <summary>
        /// Loads the document and position list from an attribute XElement.
        /// </summary>
        /// <param name="xmlTree">The XML XElement containing the document data.</param>
        /// <param name="loadPositions">Whether the positions should also be laod.</param>
        /// <exception cref="ArgumentNullException">xmlTree is null.</exception>
        public void LoadAttributeData(XElement xmlTree, bool loadPositions)
        {
            if (xmlTree == null)
            {
                throw new ArgumentNullException(nameof(xmlTree));
            }

            // This assignment is replaced a few lines below. Only oldDoc, parsed from the same
            // element, feeds the rebuilt document.
            document = new BoltDocument(xmlTree.Element("CONNMGR"));

            //this reloads the document to have proper libraryids and so forth
            BoltDocument oldDoc = new BoltDocument(xmlTree.Element("CONNMGR"));
            // The rebuilt document keeps only the order, the gap and each member's LibrayId.
            // RestoreSet then recomputes everything else from the library.
            document = new BoltDocument()
            {
                DiameterKey = BoltedJointSettings.DiameterKey,
                Order = oldDoc.Order,
            };

            if (oldDoc.Gap != null)
            {
                document.Gap = new Gap() { Length = oldDoc.Gap.Length };
                document.GapId = oldDoc.GapId;
            }

            // The gap entry is skipped. Any member of an unknown type throws InvalidCastException.
            foreach (var item in oldDoc.Order)
            {
                int memberId = item.Item1;
                if (memberId != oldDoc.GapId)
                {
                    BoltComponent original = oldDoc.Members[memberId];
                    switch (original)
                    {
                        case Screw screw:
                            document.Members[memberId] = new Screw() { LibrayId = screw.LibrayId };
                            break;

                        case Washer washer:
                            document.Members[memberId] = new Washer() { LibrayId = washer.LibrayId };
                            break;

                        case Nut nut:
                            document.Members[memberId] = new Nut() { LibrayId = nut.LibrayId };
                            break;

                        default:
                            throw new InvalidCastException();
                    }
                }
            }

            document = boltWrapper.RestoreSet(document);

            // The Flipped, HolesOnly and ManualDiameter elements are required. A missing one
            // throws NullReferenceException, and bad text throws FormatException.
            Flip = bool.Parse(xmlTree.Element("Flipped").Value);
            holesOnly = bool.Parse(xmlTree.Element("HolesOnly").Value);
            // The diameter is parsed with invariant culture to match the culture-invariant write
            // in GetAttributeData.
            manualDiameter = double.Parse(xmlTree.Element("ManualDiameter").Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);

            if (loadPositions)
            {
                // Positions are replaced, not appended.
                basePositions.Clear();
                foreach (XElement xmlPosition in xmlTree.Element("Positions").Elements("Position"))
                {
                    var p = Point.Parse(xmlPosition.Attribute("P").Value);
                    var v = Vector.Parse(xmlPosition.Attribute("V").Value);
                    basePositions.Add((p, v));
                }
            }

            // After a restore with members this takes the diameter from the first member. In
            // holes-only mode it keeps the parsed manual value.
            manualDiameter = GetHoleDiameter();
        }

        /// <summary>
        /// Returns an XElement with all atribute entries.
        /// Call this after the Generation of the BoltedJointTree.
        /// </summary>
        public XElement GetAttributeData()
        {
            XElement positions = new XElement("Positions");
            foreach (var item in basePositions)
            {
                var p = item.Item1;
                var v = item.Item2;
                var position = new XElement(
                    "Position",
                    new XAttribute("P", p.ToString()),
                    new XAttribute("V", v.ToString())
                );

                positions.Add(position);
            }

            // The element names here must match the ones LoadAttributeData reads.
            return new XElement("BoltedJoint",
                    new XElement("Version", "2"),
                    new XElement("Flipped", Flip.ToString()),
                    new XElement("HolesOnly", holesOnly.ToString()),
                    new XElement("ManualDiameter", manualDiameter.ToString(System.Globalization.CultureInfo.InvariantCulture)),
                    document.ToAttributeXml(),
                    positions);
        }

        /// <summary>
        /// Calculates and returns the RealBoltedJointData that matches the current document.
        /// </summary>
        public RealBoltedJointData GetBoltedJoint()
        {
            #region Private Methods

            // This builds the frame of a catalogue part from its origin and direction. The inverse
            // maps the part's own coordinates onto a placement frame when multiplied. The global X
            // axis is the reference, and Y is the fallback when the direction is parallel to X.
            Matrix GetPartCoords(Point point, Vector dir)
            {
                // Use Z axis as normal direction vector
                var zAx = dir;

                // Get Y axis through crossing with X axis
                var yAx = zAx.Cross(Vector.UnitX);

                // Check if z direction is parallel to the global X axis by checking if yAxis is zero length
                // if True, the global Y axis is used as reference instad of the global X axis
                if (yAx.Length() < 1e-06)
                {
                    // Without this fallback, a direction parallel to global X would produce a zero
                    // Y axis and a singular matrix.
                    yAx = Vector.UnitY;
                }

                // The X axis is calculatde through crossing the Y axis with the Z direction axis
                var xAx = yAx.Cross(zAx);

                // Define part matrix with directions and origin
                var partMatrix = new Matrix(xAx, yAx, zAx, point);

                //Invert
                partMatrix = partMatrix.Invert();

                return partMatrix;
            }

            // The placement frame at a hole: Z follows the bolt direction, and the part reference
            // axes from PartSettings decide the rotation around it. The axes are not normalised.
            Matrix GetPositionCoords(Point point, Vector dir)
            {
                // zAx is screw direction vector
                var zAx = dir;

                // Cross product with the first reference axis of the part coordinates gives screw y vector
                var yAx = zAx.Cross(PartSettings.Coordinates.Item1);

                // Check if yAxis is a suitable normal direction vector; i.e. if zAxis is parallel to the first reference axis
                if (yAx.Length() < 1e-06)
                {
                    // Using the second reference axis as substitude
                    yAx = PartSettings.Coordinates.Item2;
                }

                // Cross product with screw direction vector gives solid x vector
                // No ortho normal form so far
                var xAx = yAx.Cross(zAx);

                // Creating base positions matrix
                var positionCoords = new Matrix(xAx, yAx, zAx, point);

                return positionCoords;
            }

            #endregion Private Methods

            // Holes-only joints place no parts, so every collection is returned empty rather than
            // null.
            if (holesOnly)
            {
                return new RealBoltedJointData
                {
                    MissingComponents = Array.Empty<string>(),
                    NominalNuts = new Dictionary<Nut, List<Matrix>>(),
                    NominalScrews = new Dictionary<Screw, List<Matrix>>(),
                    NominalWashers = new Dictionary<Washer, List<Matrix>>(),
                    NutComponents = new Dictionary<NutId, IEnumerable<Matrix>>(),
                    ScrewComponents = new Dictionary<ScrewId, IEnumerable<Matrix>>(),
                    WasherComponents = new Dictionary<WasherId, IEnumerable<Matrix>>(),
                };
            }

            var screws = new Dictionary<Screw, List<Matrix>>();
            var nuts = new Dictionary<Nut, List<Matrix>>();
            var washers = new Dictionary<Washer, List<Matrix>>();

            // Without a gap the grip length is 0, so flipping only reverses the direction and does
            // not shift the start point.
            var gripLength = document.Gap?.Length ?? 0;

            //calculate the positions and sort them to the right dictionary
            foreach (var basePosition in basePositions)
            {
                var point = basePosition.Item1;
                var vector = basePosition.Item2;
                // A flip moves the start to the opposite side of the grip and reverses the
                // direction. Example: a 0.02 grip along +Z from z=0 gives a start at z=0.02 that
                // points along -Z.
                if (Flip)
                {
                    point = point.Translate(basePosition.Item2, gripLength);
                    vector = basePosition.Item2.Scale(-1);
                }

                foreach (var member in document.Order)
                {
                    if (member.Item1 != document.GapId)
                    {
                        // Each member is offset along the direction by its stack position from
                        // document.Order.
                        var mat = GetPositionCoords(
                            point.Translate(vector, member.Item2), vector
                            );

                        var boltComponent = document.Members[member.Item1];

                        //sort to dictionaries
                        switch (boltComponent)
                        {
                            case Screw screw:
                                // Equal components share one list, so identical parts collect all
                                // of their placements together.
                                if (!screws.ContainsKey(screw))
                                {
                                    screws[screw] = new List<Matrix>();
                                }

                                screws[screw].Add(mat);
                                break;

                            case Nut nut:
                                if (!nuts.ContainsKey(nut))
                                {
                                    nuts[nut] = new List<Matrix>();
                                }

                                nuts[nut].Add(mat);
                                break;

                            case Washer washer:
                                if (!washers.ContainsKey(washer))
                                {
                                    washers[washer] = new List<Matrix>();
                                }

                                washers[washer].Add(mat);
                                break;
                        }
                    }
                }
            }

            var screwIds = new Dictionary<ScrewId, IEnumerable<Matrix>>();
            var nutIds = new Dictionary<NutId, IEnumerable<Matrix>>();
            var washerIds = new Dictionary<WasherId, IEnumerable<Matrix>>();

            var missingComponents = new List<string>();
            // Catalogue lookups always use the country code "DE".
            string country = "DE";
            var numeric = System.Globalization.CultureInfo.InvariantCulture;

            var screwStandards = screwSource.GetStandards(country);
            //create the id and collect the part coordinates for the screws
            foreach (var nominalScrewPositions in screws)
            {
                var screw = nominalScrewPositions.Key;
                // The screw length is converted from metres to millimetres and rounded to 6
                // decimals, which removes floating-point noise from the key text. Example: 0.035 m
                // becomes "35".
                var lengthMilliMeter = Math.Round(screw.Length * 1000.0, 6, MidpointRounding.AwayFromZero);
                var standard = screw.Standard;
                // A standard that is not in the catalogue list is looked up as an alternative
                // name. A null result becomes an empty string in the id.
                if (!screwStandards.Contains(standard))
                {
                    standard = screwSource.FindStandardByAlternative(standard);
                }

                var id = new ScrewId(Country: country,
                    Standard: standard ?? string.Empty,
                    Thread: document.Thread.Name,
                    LengthMilliMeter: lengthMilliMeter.ToString(numeric),
                    Material: screw.Material,
                    Surface: screw.Surface,
                    Head: screw.ScrewEnd.ToString().ToLowerInvariant());
                var dims = screwSource.GetDimensions(id);
                // A screw that is not found in the catalogue is reported by description and left
                // out of ScrewComponents. It stays in NominalScrews.
                if (dims == null)
                {
                    missingComponents.Add(screw.Description);
                    continue;
                }
                var coordinate = GetPartCoords(dims.Origin, dims.Direction);
                // This is a deferred LINQ query. The matrices are computed each time the result is
                // enumerated.
                screwIds[id] = nominalScrewPositions.Value.Select(p => coordinate.Multiply(p));
            }

            var nutStandards = nutSource.GetStandards(country);
            //create the id and collect the part coordinates for the nuts
            foreach (var nominalNutPosition in nuts)
            {
                var nut = nominalNutPosition.Key;
                var standard = nut.Standard;
                if (!nutStandards.Contains(standard))
                {
                    standard = nutSource.FindStandardByAlternative(standard);
                }

                var id = new NutId(Country: country,
                    Standard: standard ?? string.Empty,
                    Thread: document.Thread.Name,
                    Material: nut.Material,
                    Surface: nut.Surface);
                var dims = nutSource.GetDimensions(id);
                if (dims == null)
                {
                    missingComponents.Add(nut.Description);
                    continue;
                }
                var coordinate = GetPartCoords(dims.Origin, dims.Direction);
                nutIds[id] = nominalNutPosition.Value.Select(p => coordinate.Multiply(p));
            }

            var washerStandards = washerSource.GetStandards(country);
            //create the id and collect the part coordinates for the washers
            foreach (var nominalWasherPosition in washers)
            {
                var washer = nominalWasherPosition.Key;
                // The washer inner diameter is the thread diameter in millimetres, rounded the
                // same way as the screw length.
                var inner = Math.Round(document.Thread.Diameter * 1000.0, 6, MidpointRounding.AwayFromZero);
                var standard = washer.Standard;
                if (!washerStandards.Contains(standard))
                {
                    standard = washerSource.FindStandardByAlternative(standard);
                }

                var id = new WasherId(Country: country,
                    Standard: standard ?? string.Empty,
                    InnerDiameterMilliMeter: inner.ToString(numeric.NumberFormat),
                    Material: washer.Material,
                    Surface: washer.Surface);
                var dims = washerSource.GetDimensions(id);
                if (dims == null)
                {
                    missingComponents.Add(washer.Description);
                    continue;
                }
                var coordinate = GetPartCoords(dims.Origin, dims.Direction);
                washerIds[id] = nominalWasherPosition.Value.Select(p => coordinate.Multiply(p));
            }

            return new RealBoltedJointData()
            {
                MissingComponents = missingComponents,
                NominalNuts = nuts,
                NominalScrews = screws,
                NominalWashers = washers,
                NutComponents = nutIds,
                ScrewComponents = screwIds,
                WasherComponents = washerIds
            };
        }

        /// <summary>
        /// Returns a string that holds the userset infromation.
        /// </summary>
        /// <param name="imperial">Which measurement system should be used?</param>
        public string GetUserText(bool imperial)
        {
            StringBuilder stringBuilder = new StringBuilder();
            foreach (var item in document.Order)
            {
                int itemId = item.Item1;
                stringBuilder.Append("● ");
                if (itemId == document.GapId)
                {
                    // The grip length is shown in inches or millimetres. 39.3701 is inches per
                    // metre. Example: 0.04 m shows as "1.575 in" or "40 mm".
                    var factor = imperial ? 39.3701 : 1000.0;
                    // This assumes that when GapId matches an entry, Gap is set.
                    var gripLengthVis = document.Gap.Length * factor;
                    stringBuilder.Append(gripLengthVis.ToString(imperial ? "F3" : "F0"));
                    stringBuilder.Append(imperial ? " in" : " mm");
                }
                else
                {
                    stringBuilder.Append(document.Members[itemId].Description);
                }

                stringBuilder.Append("\r\n");
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Opens the CONNMGR dialog to configure the assembly setup.
        /// </summary>
        /// <param name="imperial">Shows the dialog in imperial units.</param>
        public void ShowDialog(bool imperial)
        {
            document = boltWrapper.ShowBoltDialog(document, imperial);
            // The dialog may change the members, so the hole diameter is re-read afterwards.
            manualDiameter = GetHoleDiameter();
        }

        /// <summary>
        /// Saves this instance to the database under the given type.
        /// </summary>
        /// <param name="name">The name of the type.</param>
        /// <param name="connectionType">The name of the connection type this preset belongs to.</param>
        /// <param name="database">The database connection the preset will be saved to.</param>
        /// <exception cref="ArgumentException">name contains illegal characters.</exception>
        /// <exception cref="ArgumentNullException">name, database or connectionType is null.</exception>
        public void SaveAsPreset(string name, string connectionType, NewConnection database)
        {
            #region Private Methods

            // Preset keys are numbered from 1 in stack order. The gap takes a number too and is
            // stored only as GapPos, so component numbers skip it.
            void SetUpPresetData(out Dictionary<string, string> textData, out Dictionary<string, double> realData)
            {
                textData = new Dictionary<string, string>();
                realData = new Dictionary<string, double>();
                int order = 1;

                foreach (var item in document.Order)
                {
                    int partId = item.Item1;
                    if (partId == document.GapId)
                    {
                        realData["GapPos"] = order;
                    }
                    else
                    {
                        var boltComponent = document.Members[partId];
                        textData[string.Format("{0}Type", order)] = boltComponent.GetType().ToString();
                        textData[string.Format("{0}LibraryId", order)] = boltComponent.LibrayId;
                    }

                    order++;
                }

                textData["Flipped"] = Flip.ToString();
            }

            #endregion Private Methods

            if (name == null)
            {
                throw new ArgumentNullException(nameof(name));
            }

            if (connectionType == null)
            {
                throw new ArgumentNullException(nameof(connectionType));
            }

            // The brackets are reserved because FullPresetName wraps the connection type in them.
            // The angle brackets are rejected as well.
            if (name.IndexOfAny(new char[] { '[', ']', '<', '>' }) != -1)
            {
                throw new ArgumentException("The preset name contains illegal characters.");
            }

            if (database == null)
            {
                throw new ArgumentNullException(nameof(database));
            }

            // The name is validated before the bracketed prefix is added, so the prefix brackets
            // stay unambiguous.
            string fullName = FullPresetName(name, connectionType);
            SetUpPresetData(out Dictionary<string, string> textPresetOutput, out Dictionary<string, double> realPresetOutput);
            Dictionary<string, string> props = new Dictionary<string, string>{{ "type", "BoltedJoint" } };
            database.InsertTableEntry("presets", props, fullName, textPresetOutput, realPresetOutput);
        }

        /// <summary>
        /// Sets up this instance based on the given type.
        /// </summary>
        /// <param name="name">The name of the type.</param>
        /// <param name="connectionType">The name of the connection type.</param>
        /// <param name="gripLength">The grip length in meters.</param>
        /// <param name="database">The database connection from which the type is loaded.</param>
        /// <exception cref="ArgumentNullException">name, database or connectionType is null.</exception>
        /// <exception cref="ArgumentOutOfRangeException">gripLength is less than epsilon.</exception>
        public void LoadPreset(string name, string connectionType, double gripLength, NewConnection database)
        {
            if (name == null)
            {
                throw new ArgumentNullException(nameof(name));
            }

            if (connectionType == null)
            {
                throw new ArgumentNullException(nameof(connectionType));
            }

            if (gripLength < 1e-06)
            {
                throw new ArgumentOutOfRangeException(nameof(gripLength));
            }

            if (database == null)
            {
                throw new ArgumentNullException(nameof(database));
            }

            string fullName = FullPresetName(name, connectionType);
            // Both entries are read under the same bracketed full name that SaveAsPreset wrote.
            var realData = database.GetRealEntry("presets", new Dictionary<string, string>(), fullName);
            var textData = database.GetTextEntry("presets", new Dictionary<string, string>(), fullName);

            //create the document and orderlist
            document = new BoltDocument()
            {
                DiameterKey = BoltedJointSettings.DiameterKey
            };
            var gapIndex = 0;

            // GapPos is stored as a double and rounded back to an index. A missing value leaves 0,
            // which means no gap.
            if (realData.TryGetValue("GapPos", out double gapPos))
            {
                gapIndex = (int)Math.Round(gapPos, MidpointRounding.AwayFromZero);
            }

            var runningIndex = 1;
            // Stack positions are spaced 0.01 apart, and the gap sits at 0. Items before the gap
            // start negative so the gap lands on 0. Example: gap at index 3 gives -0.02, -0.01,
            // then 0 for the gap, then 0.01, 0.02 after it.
            double lastPos = gapIndex > 1 ? (gapIndex - 1) * -0.01 : 0;
            // The loop reads consecutive indices from 1 and stops at the first index that has no
            // LibraryId entry and is not the gap. Numbering must therefore be contiguous, and any
            // entries after a hole in the numbering are ignored.
            while (textData.ContainsKey(string.Format("{0}LibraryId", runningIndex)) || runningIndex == gapIndex)
            {
                //setup the current bolt component
                if (runningIndex == gapIndex)
                {
                    // This resets the running position so the gap sits exactly at 0 whatever value
                    // was accumulated before it.
                    lastPos = 0;
                    // gap ist 0 im wert und 0.01 im index
                    document.Gap = new Gap() { Length = gripLength };
                    document.GapId = runningIndex;
                }
                else
                {
                    BoltComponent boltComponent = null;
                    // An unrecognised type string leaves boltComponent null, so the following
                    // assignment throws NullReferenceException.
                    switch (textData[string.Format("{0}Type", runningIndex)])
                    {
                        case "VelriVan.Data.Screw":
                            boltComponent = new Screw();
                            break;
                        case "VelriVan.Data.Nut":
                            boltComponent = new Nut();
                            break;
                        case "VelriVan.Data.Washer":
                            boltComponent = new Washer();
                            break;
                    }
                    boltComponent.LibrayId = textData[string.Format("{0}LibraryId", runningIndex)];
                    document.Members[runningIndex] = boltComponent;
                }

                // add the stack position entry
                document.Order.Add((runningIndex, lastPos));

                //prepare the next round
                runningIndex++;
                lastPos += 0.01;
            }

            // A preset with no members can only hold a gap, so it is treated as a holes-only joint
            // and keeps the current manual diameter.
            if (HasMembers)
            {
                // now the document is restored propperly
                document = boltWrapper.RestoreSet(document);

                holesOnly = false;
                manualDiameter = GetHoleDiameter();
            }
            else
            {
                holesOnly = true;
            }

            //get flip state
            if (textData.TryGetValue("Flipped", out string flipString))
            {
                Flip = bool.Parse(flipString);
            }
            else
            {
                Flip = false;
            }
        }

        #endregion Public Methods

        #region Private Methods

        private string FullPresetName(string name, string connectionType)
        {
            // Example: connection type "Steel" and name "M8" give "[Steel]M8".
            return "[" + connectionType + "]" + name;
        }

        public BoltedJointPresetData GetPresetData()
        {
            // This uses the same 1-based numbering, including the gap, as SetUpPresetData.
            var output = new BoltedJointPresetData()
            {
                ManualDiameter = manualDiameter,
                Flipped = Flip,
                Components = new Dictionary<int, (string, string)>()
            };
            int order = 1;

            foreach (var item in document.Order)
            {
                int partId = item.Item1;
                if (partId == document.GapId)
                {
                    output.GapPosition = order;
                }
                else
                {
                    var boltComponent = document.Members[partId];
                    output.Components[order] = (
                        boltComponent.GetType().ToString(), boltComponent.LibrayId);
                }
                order++;
            }
            return output;
        }

        public void LoadPresetData(BoltedJointPresetData presetData, double? gripLength = null)
        {
            if (gripLength == null)
            {
                gripLength = document.Gap?.Length;
                // When no grip length is passed, the current gap length is reused. If that is
                // missing or below 1e-06, the fallback is 0.04 m.
                if (gripLength == null || gripLength < 1e-06)
                {
                    gripLength = 0.04;
                }
            }

            document = new BoltDocument()
            {
                DiameterKey = BoltedJointSettings.DiameterKey
            };

            Flip = presetData.Flipped;

            // With no components the preset describes holes only. The stored diameter is applied
            // only when it is positive, and the document stays empty.
            if (presetData.Components.Count == 0)
            {
                if (presetData.ManualDiameter > 1e-06)
                {
                    manualDiameter = presetData.ManualDiameter;
                }
                holesOnly = true;
                return;
            }

            var runningIndex = 1;
            // This uses the same 0.01 spacing as LoadPreset, with the gap at position 0. A
            // GapPosition of 0 never matches runningIndex, so then no gap is created and stacking
            // starts at 0.
            double lastPos = presetData.GapPosition > 1 ? (presetData.GapPosition - 1) * -0.01 : 0;
            // The loop runs over consecutive component indices from 1. It passes through the gap
            // index even though the gap has no component entry.
            while (presetData.Components.TryGetValue(runningIndex, out (string type, string libraryId) compdata) || runningIndex == presetData.GapPosition)
            {
                //setup the current bolt component
                if (runningIndex == presetData.GapPosition)
                {
                    lastPos = 0;
                    document.Gap = new Gap() { Length = gripLength.Value };
                    document.GapId = runningIndex;
                }
                else
                {
                    // An unknown type name maps to null, so the LibrayId assignment below throws.
                    BoltComponent boltComponent = compdata.type switch
                    {
                        "VelriVan.Data.Screw" => new Screw(),
                        "VelriVan.Data.Nut" => new Nut(),
                        "VelriVan.Data.Washer" => new Washer(),
                        _ => null,
                    };
                    boltComponent.LibrayId = compdata.libraryId;
                    document.Members[runningIndex] = boltComponent;
                }

                // add the stack position entry
                document.Order.Add((runningIndex, lastPos));

                //prepare the next round
                runningIndex++;
                lastPos += 0.01;
            }
            // now the document is restored propperly
            holesOnly = false;
            document = boltWrapper.RestoreSet(document);
            manualDiameter = GetHoleDiameter();
        }

        public void AddToPreset(ProfileManager.Service.Access.Helper.PresetBuilder presetBuilder, string identifier = "")
        {
            var data = GetPresetData();
            presetBuilder.AddData(identifier + NewPresetDiameterKey, manualDiameter);
            presetBuilder.AddData(identifier + NewPresetFlipKey, Flip);

            // A GapPosition of 0 means the document had no gap, so no key is written and the
            // loader reads back 0.
            if (data.GapPosition != 0)
            {
                presetBuilder.AddData(identifier + NewPresetGapPosKey, data.GapPosition);
            }

            foreach (var item in data.Components)
            {
                var keystringIndex = item.Key.ToString(System.Globalization.CultureInfo.InvariantCulture);
                // The identifier prefix is concatenated before formatting, so the {0} placeholder
                // in the key template still takes the index.
                presetBuilder.AddData(string.Format(identifier + NewPresetTypeKey, keystringIndex), item.Value.Item1);
                presetBuilder.AddData(string.Format(identifier + NewPresetLibIdKey, keystringIndex), item.Value.Item2);
            }
        }

        public void LoadFromPreset(ProfileManager.Service.Access.Helper.PresetBuilder presetBuilder, string identifier = "")
        {
            var data = new BoltedJointPresetData
            {
                Components = new Dictionary<int, (string, string)>()
            };
            presetBuilder.TryGetDoubleValue(identifier + NewPresetDiameterKey, out data.ManualDiameter);
            presetBuilder.TryGetBoolValue(identifier + NewPresetFlipKey, out data.Flipped);
            if (presetBuilder.TryGetIntegerValue(identifier + NewPresetGapPosKey, out int temp))
            {
                data.GapPosition = temp;
            }

            var runIdx = 1;
            var keyString = runIdx.ToString(System.Globalization.CultureInfo.InvariantCulture);
            // The gap index has no LibraryId key, so it is matched explicitly to keep the loop
            // going past it.
            while (presetBuilder.TryGetStringValue(string.Format(identifier + NewPresetLibIdKey, keyString), out string libraryId) || runIdx == data.GapPosition)
            {
                if (runIdx != data.GapPosition)
                {
                    string type;
                    // If the type key is missing, type stays null, and LoadPresetData then fails
                    // on the unknown type.
                    presetBuilder.TryGetStringValue(string.Format(identifier + NewPresetTypeKey, keyString), out type);
                    data.Components[runIdx] = (type, libraryId);
                }
                runIdx++;
                keyString = runIdx.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            // No grip length is passed here, so LoadPresetData keeps the current gap length or
            // falls back to 0.04 m.
            LoadPresetData(data);
        }

        #endregion Private Methods
    }
}
