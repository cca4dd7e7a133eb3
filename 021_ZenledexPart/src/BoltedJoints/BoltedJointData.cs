/*
 * Holds the editable state of one bolted joint: a BoltDocument with its components, component
 * order and optional gap, a list of placement points with direction vectors, and the flip and
 * manual-hole flags. An instance starts empty, or is filled from stored XML, from an attribute in
 * an assembly, or from a named preset in the injected database. The boltWrapper does the component
 * work: restoring a preset, running the dialog, resizing to a grip length, loading standard sets.
 * WriteAttribute stores the state as version 1 XML in an attribute feature inside the BoltedJoints
 * folder, and LoadFromAttribute reads that XML back. SaveAsPreset writes indexed entries that the
 * preset constructor reads back.
 */
using Zenledex.Types.BoltedJoints;
using VelriVan;
using VelriVan.Data;
using VelriVan.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using SolidWorks.Interop.swconst;
using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper.Entities;

namespace Zenledex.Part.BoltedJoints
{
    public class BoltedJointData
    {
        /// <summary>
        /// Starts as an empty document using the diameter key from the global settings. The
        /// BoltDocument setter falls back to the same default when it is given null.
        /// </summary>
        private BoltDocument boltDocument = new BoltDocument()
        {
            DiameterKey = BoltedJointSettings.DiameterKey
        };
        private bool flipped = false;
        private bool manualHoles = false;
        private readonly BoltWrapper boltWrapper;
        /// <summary>
        /// Raised by the four property setters, by ShowDialog, by LoadStandardSet and by a
        /// successful ApplyGripLength. LoadFromAttribute raises it through Positions and Flipped,
        /// but then replaces boltDocument through the field, so no event follows that last step.
        /// </summary>
        public event EventHandler PreviewChange;
        public BoltDocument BoltDocument
        {
            get => boltDocument;
            set
            {
                // Null becomes a fresh default document, so later code can read Members, Order and
                // Gap without a null check on the document itself.
                boltDocument = value ?? new BoltDocument
                {
                    DiameterKey = BoltedJointSettings.DiameterKey
                };
                PreviewChange?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Each entry is a placement point P with a direction vector V. The setter turns null into
        /// an empty list, so IsComplete can call Any() safely.
        /// </summary>
        private IEnumerable<(Point P, Vector V)> positions = new List<(Point P, Vector V)>();
        public IEnumerable<(Point P, Vector V)> Positions
        {
            get => positions;
            set
            {
                positions = value ?? new List<(Point P, Vector V)>();
                PreviewChange?.Invoke(this, EventArgs.Empty);
            }
        }
        public bool Flipped
        {
            get => flipped;
            set
            {
                flipped = value;
                PreviewChange?.Invoke(this, EventArgs.Empty);
            }
        }
        public bool PunchHoles { get; set; } = true;
        public double ManualDiameter { get; set; } = BoltedJointSettings.DefaultHoleDiameter;
        /// <summary>
        /// -1 means no grip length has been entered. ShowDialog and ApplyGripLength act on it only
        /// when it is greater than zero.
        /// </summary>
        public double GripLengthInput { get; set; } = -1;
        /// <summary>
        /// Empty until a constructor loads an attribute or WriteAttribute creates one.
        /// WriteAttribute treats an empty name as "create a new attribute feature".
        /// </summary>
        public string AttributeName { get; private set; } = string.Empty;
        public string AssemblyUid { get; private set; } = string.Empty;
        public bool ManualHoles
        {
            get => manualHoles;
            set
            {
                manualHoles = value;
                PreviewChange?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// In manual-hole mode the joint counts as having no members, even when Members is filled.
        /// </summary>
        public bool HasMembers => !ManualHoles && boltDocument.Members.Count > 0;
        public bool IsComplete => HasMembers && positions.Any();
        public const string BoltFolderName = "BoltedJoints";

        public BoltedJointData(BoltWrapper boltWrapper)
        {
            this.boltWrapper = boltWrapper;
        }

        /// <summary>
        /// The name stays empty here, so a later WriteAttribute creates a new attribute instead of
        /// overwriting the one this XML came from.
        /// </summary>
        public BoltedJointData(BoltWrapper boltWrapper, XElement xmlTree)
            : this(boltWrapper)
        {
            LoadFromAttribute(xmlTree);
        }

        /// <summary>
        /// Without an assembly UID, the active document is cast to an assembly and its UID, created
        /// if absent, is recorded.
        /// </summary>
        public BoltedJointData(BoltWrapper boltWrapper, Core.Wrapper.XmlAttribute attribute,
            string assemblyUID = "") : this(boltWrapper)
        {
            AttributeName = attribute.Name;
            if (string.IsNullOrEmpty(assemblyUID))
            {
                var assembly = (Core.Wrapper.AssemblyDoc)Core.Solidworks.ActiveDoc;
                AssemblyUid = assembly.GetOrCreateUid();
            }
            else
            {
                AssemblyUid = assemblyUID;
            }
            LoadFromAttribute(attribute.XmlTree);
        }

        public BoltedJointData(BoltWrapper boltWrapper, string presetName, string connectionType, double gripLength)
            : this(boltWrapper)
        {
            if (presetName is null)
            {
                throw new ArgumentNullException(nameof(presetName));
            }

            if (connectionType is null)
            {
                throw new ArgumentNullException(nameof(connectionType));
            }

            // The lookup key puts the connection type in brackets in front of the name; for
            // example "M8" with type "Steel" gives "[Steel]M8".
            var fullPresetName = FullPresetName(presetName, connectionType);

            // A grip length of zero or less becomes 0.05. ToUserText multiplies lengths by 1000 to
            // show millimetres, so this is 50 mm.
            GripLengthInput = gripLength > 0 ? gripLength : 0.05;

            var db = PartSettings.InjectedDatabase;
            var realData = db.GetRealEntry("presets", new Dictionary<string, string>(), fullPresetName);
            var textData = db.GetTextEntry("presets", new Dictionary<string, string>(), fullPresetName);
            // No text entries means the preset has no components, and the joint keeps its empty
            // document with only the grip length set.
            if (!textData.Any())
            {
                return;
            }

            // GapPos is stored as a real number and is rounded back to an index. It stays 0 when
            // the preset has no gap.
            int gapInd = 0;
            if (realData.TryGetValue("GapPos", out var pos))
            {
                gapInd = (int)Math.Round(pos);
            }

            // Components before the gap get negative offsets so that the gap lands at 0. For
            // gapInd 3: index 1 gets -0.02, index 2 gets -0.01, the gap resets to 0, and index 4
            // gets 0.01.
            var basePos = gapInd > 1 ? (gapInd - 1) * -0.01 : 0;


            // The gap index has no LibraryId entry, so the `i == gapInd` test keeps the loop
            // running past it. The loop stops at the first index that is neither a component nor
            // the gap.
            for (int i = 1; textData.ContainsKey($"{i}LibraryId") || i == gapInd; i++)
            {
                if (i == gapInd)
                {
                    basePos = 0;
                    // A placeholder length; ApplyGripLength below replaces it with
                    // GripLengthInput.
                    boltDocument.Gap = new Gap()
                    {
                        Length = 0.01
                    };
                    boltDocument.GapId = i;
                }
                else
                {
                    BoltComponent comp = null;
                    // The type text is the full type name that CreatePresetData stored with
                    // GetType().ToString().
                    switch ((textData[$"{i}Type"]))
                    {
                        case "VelriVan.Data.Screw":
                            comp = new Screw();
                            break;
                        case "VelriVan.Data.Washer":
                            comp = new Washer();
                            break;
                        case "VelriVan.Data.Nut":
                            comp = new Nut();
                            break;
                    }
                    comp.LibrayId = textData[$"{i}LibraryId"];
                    // Members and Order share the same preset index as key.
                    boltDocument.Members[i] = comp;
                }
                boltDocument.Order.Add((i, basePos));
                basePos += 0.01;
            }

            // RestoreSet resolves the library ids. A result without members is dropped, and the
            // partly built document is kept.
            var newBoltDocument = boltWrapper.RestoreSet(boltDocument);
            if (newBoltDocument.Members.Any())
            {
                boltDocument = newBoltDocument;
            }

            // Keeps ManualDiameter equal to the current hole diameter, so switching to manual
            // holes starts from that value.
            ManualDiameter = GetDiameter();

            // Runs only when the preset has a gap. Since members exist, ApplyGripLength resizes
            // the set through SetGripLength.
            if (boltDocument.Gap != null)
            {
                ApplyGripLength();

            }
        }

        public BoltedJointData(BoltWrapper boltWrapper, string boltAttribute, string assemblyUid) : this(boltWrapper)
        {
            AttributeName = boltAttribute ?? throw new ArgumentNullException(nameof(boltAttribute));
            AssemblyUid = assemblyUid ?? string.Empty;

            // An empty UID, or one that matches no open assembly, falls back to the active
            // document.
            if (string.IsNullOrEmpty(AssemblyUid) || !Core.Wrapper.AssemblyDoc.TryGetByUid(AssemblyUid, out Core.Wrapper.AssemblyDoc assemblyDoc))
            {
                assemblyDoc = (Core.Wrapper.AssemblyDoc)Core.Solidworks.ActiveDoc;
            }

            var assembly = (Core.Wrapper.ModelDoc)assemblyDoc;

            var attribute = assemblyDoc
                .GetFeatureByName(boltAttribute)
                .GetAsSpecificFeature<Core.Wrapper.XmlAttribute>();
            LoadFromAttribute(attribute.XmlTree);
        }


        /// <summary>
        /// Expects a root named BoltedJoint with Version "1", a Positions list whose children carry
        /// P and V attributes, a Flipped flag and a CONNMGR element; this is the layout
        /// WriteAttribute produces.
        /// </summary>
        private void LoadFromAttribute(XElement xmlTree)
        {
            if (xmlTree is null)
            {
                throw new ArgumentNullException(nameof(xmlTree));
            }

            if (xmlTree.Name != "BoltedJoint")
            {
                throw new ArgumentException("The given XML tree is not a bolted joint attribute.");
            }

            if (xmlTree.Element("Version").Value != "1")
            {
                throw new ArgumentException("The attribute version does not match.");
            }

            var newPositions = new List<(Point P, Vector V)>();
            foreach (var xml in xmlTree.Element("Positions").Elements())
            {
                var p = Point.Parse(xml.Attribute("P").Value);
                var v = Vector.Parse(xml.Attribute("V").Value);
                newPositions.Add((p, v));
            }
            // Set through the properties so PreviewChange fires; the bolt document is replaced
            // last, through the field.
            Positions = newPositions;

            Flipped = bool.Parse(xmlTree.Element("Flipped").Value);

            boltDocument = new BoltDocument(xmlTree.Element("CONNMGR"));
        }

        private static string FullPresetName(string presetName, string connectionType)
        {
            return $"[{connectionType}]{presetName}";
        }

        /// <summary>
        /// Manual-hole mode, or a joint with no members, returns ManualDiameter. Otherwise the
        /// first member's hole diameter is picked by the settings key: Close gives D1, Medium gives
        /// D2, Loose gives D3.
        /// </summary>
        public double GetDiameter()
        {
            var param = boltDocument.Members.Values.FirstOrDefault();

            if (ManualHoles || param is null)
            {
                return ManualDiameter;
            }

            switch (BoltedJointSettings.DiameterKey)
            {
                case DiameterKey.ClearanceHolesISO2016Close:
                    return param.HoleDiameter.D1;

                case DiameterKey.ClearanceHolesISO2016Medium:
                    return param.HoleDiameter.D2;

                case DiameterKey.ClearanceHolesISO2016Loose:
                    return param.HoleDiameter.D3;

                default:
                    throw new Exception("DiameterKey has an invalid value. This should never happen.");
            }
        }

        public void ShowDialog(bool imperial)
        {
            if (boltWrapper is null)
            {
                throw new InvalidOperationException("No connection to bolt dialog.");
            }

            // A grip length that has been entered makes sure a gap exists before the dialog opens;
            // a new gap gets index 1 at offset 0 and the entered length.
            if (GripLengthInput > 0)
            {
                if (boltDocument.Gap is null)
                {
                    boltDocument.Gap = new Gap();
                    boltDocument.GapId = 1;
                    boltDocument.Order.Add((1, 0));
                }
                boltDocument.Gap.Length = GripLengthInput;
            }

            // A dialog result without members leaves the current document in place. The diameter
            // sync and the event happen in either case.
            var newBoltDocument = boltWrapper.ShowBoltDialog(boltDocument, imperial);
            if (newBoltDocument.Members.Any())
            {
                boltDocument = newBoltDocument;
            }

            ManualDiameter = GetDiameter();

            PreviewChange?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Builds one bullet line per Order entry, in Order sequence, each ending in CRLF. The gap
        /// is shown in whole millimetres: a length of 0.0236 becomes 23.6, which rounds to "24 mm".
        /// Every other entry shows its member's Description.
        /// </summary>
        public string ToUserText()
        {
            var sb = new StringBuilder();
            foreach (var order in boltDocument.Order)
            {
                var ind = order.Item1;
                sb.Append("● ");
                if (ind == boltDocument.GapId)
                {
                    var mm = Math.Round(boltDocument.Gap.Length * 1000);
                    sb.Append(mm.ToString());
                    sb.Append(" mm");
                }
                else
                {
                    sb.Append(boltDocument.Members[ind].Description);
                }
                sb.Append("\r\n");
            }
            return sb.ToString();
        }

        /// <summary>
        /// Returns false in manual-hole mode or when no grip length is set. With members, the set
        /// is resized by the wrapper, and a result without members is rejected with false. Without
        /// members, only a gap is created or updated (index 1, offset 0). Both successful paths
        /// raise PreviewChange.
        /// </summary>
        public bool ApplyGripLength()
        {
            if (boltWrapper is null)
            {
                throw new InvalidOperationException("No connection to bolt dialog.");
            }

            if (manualHoles)
            {
                return false;
            }

            if (GripLengthInput > 0)
            {
                if (boltDocument.Members.Any())
                {
                    var newBoltDocument = boltWrapper.SetGripLength(boltDocument, GripLengthInput);
                    if (newBoltDocument.Members.Any())
                    {
                        boltDocument = newBoltDocument;
                        PreviewChange?.Invoke(this, EventArgs.Empty);
                        return true;
                    }

                    return false;
                }
                else
                {
                    if (boltDocument.Gap is null)
                    {
                        boltDocument.Gap = new Gap();
                        boltDocument.GapId = 1;
                        boltDocument.Order.Add((1, 0));
                    }
                    boltDocument.Gap.Length = GripLengthInput;
                    PreviewChange?.Invoke(this, EventArgs.Empty);
                    return true;

                }
            }

            return false;
        }

        public void WriteAttribute()
        {
            // A joint in manual-hole mode, or one without members, cannot be stored.
            if (ManualHoles || !boltDocument.Members.Any())
            {
                throw new InvalidOperationException("Bolted joint is empty.");
            }

            var positionXML = new XElement("Positions");

            foreach (var (P, V) in Positions)
            {
                Point p = P;
                Vector v = V;
                var pos = new XElement("Position",
                    new XAttribute("P", p.ToString()),
                    new XAttribute("V", v.ToString()));
                positionXML.Add(pos);
            }

            // Version, Flipped, the document's XML and Positions are what LoadFromAttribute reads
            // back.
            var xml = new XElement("BoltedJoint",
                new XElement("Version", "1"),
                new XElement("Flipped", Flipped.ToString()),
                boltDocument.ToAttributeXml(),
                positionXML
                );

            var holder = Core.Solidworks.ActiveDoc;
            var assembly = (Core.Wrapper.AssemblyDoc)holder;

            // First save: the feature name gets a new GUID, the assembly UID is recorded, and the
            // new attribute feature is moved into the BoltedJoints folder. The folder is created
            // around the feature when it does not exist yet.
            if (string.IsNullOrEmpty(AttributeName))
            {
                AttributeName = $"BoltedJoint_{Guid.NewGuid()}";
                AssemblyUid = assembly.GetOrCreateUid();
                var attribute = Core.Wrapper.XmlAttribute.CreateAttributeInAssembly(assembly,
                    AttributeName);
                attribute.XmlTree = xml;

                var feature = assembly.GetFeatureByName(AttributeName);
                var folderFeature = assembly.GetFeatureByName(BoltFolderName);

                if (folderFeature is null)
                {
                    var bf = holder.GetFeatureManager();

                    folderFeature = bf.CreateFolder(BoltFolderName, new[] { feature });

                    folderFeature.SetUIState(true);
                }
                else
                {
                    holder.ReorderFeature(feature, folderFeature, swMoveLocation_e.swMoveToFolder);
                }
            }
            else
            {
                Core.Wrapper.Entities.Feature feature;

                // When AssemblyUid resolves to a component, the feature is looked up inside that
                // component; otherwise it is looked up in the active assembly. The existing XML is
                // then replaced.
                if (Core.Wrapper.AssemblyDoc
                    .TryGetUidComponent(AssemblyUid, out Core.Wrapper.Component component))
                {
                    feature = component.GetFeatureByName(AttributeName);
                }
                else
                {
                    feature = assembly.GetFeatureByName(AttributeName);
                }

                var attribute =
                feature.GetAsSpecificFeature<Core.Wrapper.XmlAttribute>();

                attribute.XmlTree = xml;
            }
        }

        public void SaveAsPreset(string name, string connectionType)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException(nameof(name));
            }

            if (string.IsNullOrEmpty(connectionType))
            {
                throw new ArgumentNullException(nameof(connectionType));
            }

            if (ManualHoles || !boltDocument.Members.Any())
            {
                throw new InvalidOperationException("This bolted joint is empty.");
            }

            // Brackets are rejected because FullPresetName uses them around the connection type;
            // angle brackets are rejected as well.
            if (name.IndexOfAny(new[] { '[', ']', '<', '>' }) != -1)
            {
                throw new ArgumentException("The preset name contains illegal characters.");
            }

            var fullPresetName = FullPresetName(name, connectionType);
            var (textData, realData) = CreatePresetData();

            var db = PartSettings.InjectedDatabase;
            db.InsertTableEntry("presets", new Dictionary<string, string>()
            {
                ["type"] = "BoltedJoint"
            }, fullPresetName, textData, realData);
        }

        /// <summary>
        /// Walks Order and renumbers the entries from 1 upward, whatever their stored indices are.
        /// For the order screw, washer, gap, nut this gives 1Type/1LibraryId, 2Type/2LibraryId,
        /// GapPos = 3, and 4Type/4LibraryId, which the preset constructor reads back.
        /// </summary>
        private (Dictionary<string, string> textData, Dictionary<string, double> realData) CreatePresetData()
        {
            if (ManualHoles || !boltDocument.Members.Any())
            {
                throw new InvalidOperationException("This bolted joint is empty.");
            }

            var textData = new Dictionary<string, string>();
            var realData = new Dictionary<string, double>();

            int ind = 1;
            foreach (var order in boltDocument.Order)
            {
                var id = order.Item1;
                if (id == boltDocument.GapId)
                {
                    realData["GapPos"] = ind;
                }
                else
                {
                    var comp = boltDocument.Members[id];
                    textData[$"{ind}Type"] = comp.GetType().ToString();
                    textData[$"{ind}LibraryId"] = comp.LibrayId;
                }
                ind++;
            }

            return (textData, realData);
        }

        public void LoadStandardSet(string klid, string thread)
        {
            if (boltWrapper is null)
            {
                throw new InvalidOperationException("No connection to bolt dialog.");
            }

            // Passes the current grip length and diameter key. As in ShowDialog, a result without
            // members leaves the document unchanged.
            var newBoltDocument = boltWrapper.GetStandardSet(klid, thread, GripLengthInput,
                BoltedJointSettings.DiameterKey);
            if (newBoltDocument.Members.Any())
            {
                boltDocument = newBoltDocument;
            }

            ManualDiameter = GetDiameter();
            PreviewChange?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Returns an empty sequence when the assembly has no BoltedJoints folder. Otherwise it
        /// returns one joint for each feature in the folder, all sharing the assembly UID. The
        /// Select is deferred, so the joints are parsed only when the result is enumerated.
        /// </summary>
        public static IEnumerable<BoltedJointData> ReadFromAssembly(Core.Wrapper.AssemblyDoc assembly, BoltWrapper boltWrapper)
        {
            var folder = assembly.GetFeatureByName(BoltFolderName);
            if (folder is null)
            {
                return Enumerable.Empty<BoltedJointData>();
            }

            var assemblyUid = assembly.GetOrCreateUid();
            var folderObj = folder.GetAsSpecificFeature<Core.Wrapper.FeatureFolder>();

            return folderObj.GetFeatures().Select(feat =>
                new BoltedJointData(
                    boltWrapper,
                    feat.GetAsSpecificFeature<Core.Wrapper.XmlAttribute>(),
                    assemblyUid
                ));
        }

        /// <summary>
        /// Rewrites a version 1 attribute into the version 2 layout. Flipped, CONNMGR and Positions
        /// are carried over, and HolesOnly is set to false. ManualDiameter is taken from the first
        /// member by the settings key and written in invariant culture; any other key leaves it 0.
        /// Empty Screws, Nuts and Washers lists are added.
        /// </summary>
        public static void TransformVersion2(Core.Wrapper.XmlAttribute attribute)
        {
            if (attribute is null)
            {
                throw new ArgumentNullException(nameof(attribute));
            }

            if (attribute.XmlTree.Element("Version").Value != "1")
            {
                throw new ArgumentException("Attribute Version Mismatch");
            }

            var bd = new BoltDocument(attribute.XmlTree.Element("CONNMGR"));

            double diameter = 0;
            var comp = bd.Members.First().Value;
            switch (BoltedJointSettings.DiameterKey)
            {
                case DiameterKey.ClearanceHolesISO2016Close:
                    diameter = comp.HoleDiameter.D1;
                    break;

                case DiameterKey.ClearanceHolesISO2016Medium:
                    diameter = comp.HoleDiameter.D2;
                    break;

                case DiameterKey.ClearanceHolesISO2016Loose:
                    diameter = comp.HoleDiameter.D3;
                    break;
            }

            var xml = new XElement("BoltedJoint",
                new XElement("Version", "2"),
                attribute.XmlTree.Element("Flipped"),
                attribute.XmlTree.Element("CONNMGR"),
                new XElement("HolesOnly", false.ToString()),
                new XElement("ManualDiameter", diameter.ToString(System.Globalization.CultureInfo.InvariantCulture)),
                attribute.XmlTree.Element("Positions"),
                new XElement("Screws"),
                new XElement("Nuts"),
                new XElement("Washers")
                );

            attribute.XmlTree = xml;
        }
    }
}
