/*
 * Models a bolt assembly as read from and written to a CONNMGR XML element: screws, washers and
 * nuts keyed by integer id, an optional gap with its own id, an optional thread, and an ordered
 * list of (id, offset) pairs. The reading constructor fills these from the element, and ToXml or
 * ToAttributeXml write them back out. Every length passes through the same unit rule: with
 * systemUnits false, values read are divided by 1000 (millimetres to metres), and values written
 * are multiplied by 1000. With systemUnits true, values pass through unchanged. DeepCopy clones
 * each part so a copy can be edited without touching the source.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

using VelriVan.Connection;
using VelriVan.Enums;

using DriveWorksProps = VelriVan.Properties.Resources;

namespace VelriVan.Data
{
    /// <summary>
    /// Represents step 1 xml (document or connection) or step 2 xml (configuration)
    /// </summary>
    public class BoltDocument
    {
        #region Private Backing Fields

        private DiameterKey diameterKey;
        private DocumentType documentType;
        /// <summary>
        /// Only GetAdminDocument sets this; when true, ToXmlList appends an ADMINMODE element after
        /// the connection lists.
        /// </summary>
        private bool adminMode = false;

        /// <summary>
        /// Stores all objects from type <see cref="BoltComponent"/> that are referenced by this document.  
        /// Uses sequential iterator as unique identifier.
        /// </summary>
        public Dictionary<int, BoltComponent> Members;

        /// <summary>
        /// Gets the custom hole in this document
        /// </summary>
        public Gap Gap;

        /// <summary>
        /// Gets the identifier of the custom hole
        /// </summary>
        public int GapId;

        /// <summary>
        /// Gets a custom generated thread
        /// </summary>
        public Thread Thread;


        /// <summary>
        /// Member ids paired with their offsets, in the sequence written to CONNECTION/OFFSETS; an
        /// offset read with systemUnits false is held in metres, so OFF 25 becomes 0.025.
        /// </summary>
        public List<(int, double)> Order;

        #endregion Private Backing Fields

        #region Public Attributes

        public DiameterKey DiameterKey
        {
            get
            {
                return diameterKey;
            }
            set
            {
                // Enum.IsDefined rejects integers cast to the enum that name no member; the XML
                // constructor writes the backing field directly and skips this check.
                if (Enum.IsDefined(typeof(DiameterKey), value))
                {
                    diameterKey = value;
                }
                else
                {
                    throw new ArgumentOutOfRangeException(nameof(value));
                }
            }
        }

        public DocumentType DocumentType
        {
            get
            {
                return documentType;
            }
            set
            {
                if (Enum.IsDefined(typeof(DocumentType), value))
                {
                    documentType = value;
                }
                else
                {
                    throw new ArgumentOutOfRangeException(nameof(value));
                }
            }
        }

        #endregion Public Attributes

        #region Constructors

        /// <summary>
        /// Leaves both enums at their default value and the collections empty; DeepCopy and
        /// GetAdminDocument build on this.
        /// </summary>
        public BoltDocument()
        {
            Members = new Dictionary<int, BoltComponent>();
            Order = new List<(int Id, double Offset)>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BoltDocument"/> class, imperial unit system.
        /// </summary>
        /// <param name="element">The bolt document element from xml step 1 file (document or connection).
        /// The root nodes of these xml data must be a &lt;CONNMGR&gt; element.</param>
        /// <exception cref="ArgumentNullException"></exception>
        public BoltDocument(XElement element) : this(element, true) { }

        /// <summary>
        /// systemUnits true keeps numbers as read; false treats them as millimetres and stores
        /// metres.
        /// </summary>
        internal BoltDocument(XElement element, bool systemUnits)
        {
            if (element == null)
            {
                throw new ArgumentNullException(nameof(element));
            }

            Members = new Dictionary<int, BoltComponent>();
            Order = new List<(int, double)>();

            CultureInfo ic = CultureInfo.InvariantCulture;
            // Parsing ignores case; a missing element yields a null value, TryParse fails and the
            // field falls back to the enum's default value.
            Enum.TryParse(element.Element("MODE")?.Value, true, out documentType);
            Enum.TryParse(element.Element("HOLEDIAKEY")?.Value, true, out diameterKey);

            // In a connection each component supplies its own id through the out parameter;
            // Members[id] assignment lets a later element with the same id replace an earlier one,
            // so nuts win over washers and washers over screws.
            if (documentType == DocumentType.Connection)
            {
                foreach (var element2 in element.Elements("SCREW"))
                {
                    var bolt = new Screw(element2, systemUnits, out int id);
                    Members[id] = bolt;
                }

                foreach (var element2 in element.Elements("WASHER"))
                {
                    var washer = new Washer(element2, systemUnits, out int id);
                    Members[id] = washer;
                }

                foreach (var element2 in element.Elements("NUT"))
                {
                    var nut = new Nut(element2, systemUnits, out int id);
                    Members[id] = nut;
                }

                var gapElement = element.Element("GAP");
                if (gapElement != null)
                {
                    Gap = new Gap(gapElement, systemUnits, out int id);
                    GapId = id;
                }

                var order = element.Element("CONNECTION");
                if (order != null)
                {
                    // int.Parse throws FormatException on a non-integer id; OFFSETS must exist
                    // whenever CONNECTION does, or the next line throws NullReferenceException.
                    var ids = order.Elements().Select(e => int.Parse(e.Value, NumberStyles.Integer, ic)).ToArray();
                    var offsets = element.Element("OFFSETS").Elements().Select(e => double.Parse(e.Value, NumberStyles.Float, ic)).ToArray();

                    // Ids and offsets are paired by index, so OFFSETS needs at least as many
                    // entries as CONNECTION or offsets[i] throws IndexOutOfRangeException.
                    for (var i = 0; i != ids.Length; i++)
                    {
                        // With systemUnits false an offset of 12.5 mm is stored as 0.0125 m;
                        // ToXmlList reverses this.
                        var adjustedOffset = systemUnits ? offsets[i] : offsets[i] / 1000;
                        Order.Add((ids[i], adjustedOffset));
                    }
                }
            }
            else  // document or configuration
            {
                // Single-component documents always use id 1 with offset 0, matching the OBJID 1
                // and OFF 0 that ToXml writes for them.
                Order.Add((1, 0));
                XElement bolt = null;

                // Any other document type leaves Members empty, with only the fixed Order entry.
                switch (documentType)
                {
                    case DocumentType.Nut:
                        bolt = element.Element("NUT");
                        // The element's own id is discarded; the component is always stored under
                        // key 1.
                        if (bolt != null) Members[1] = new Nut(bolt, systemUnits, out int _);
                        break;

                    case DocumentType.Screw:
                        bolt = element.Element("SCREW");
                        if (bolt != null) Members[1] = new Screw(bolt, systemUnits, out int _);
                        break;

                    case DocumentType.Washer:
                        bolt = element.Element("WASHER");
                        if (bolt != null) Members[1] = new Washer(bolt, systemUnits, out int _);
                        break;
                }
            }

            // Thread if available (document or configuration)
            var threadElement = element.Element("THREAD");
            // A thread is read for every document type, connection included.
            if (threadElement != null)
            {
                Thread = new Thread(threadElement, systemUnits);
            }
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Creates a xml element to be used as attribute for configuration step 2 xml
        /// </summary>
        /// <returns></returns>
        public XElement ToAttributeXml()
        {
            // Both checks run before serializing, so an admin document (empty Members) or a
            // single-component document throws here.
            if (!Members.Any())
            {
                throw new InvalidOperationException("This bolt document is empty.");
            }

            if (documentType != DocumentType.Connection)
            {
                throw new InvalidOperationException("This bolt document is not a connection.");
            }

            // ToXmlList(true) writes stored values unchanged, without the metres-to-millimetres
            // scaling that ToXml applies.
            return new XElement("CONNMGR", new object[]
            {
                XmlUtils.NewElement("HOLEDIAKEY", diameterKey.ToString().ToUpper(), true),
                ToXmlList(true)
            });
        }

        #endregion Public Methods

        #region Internal Methods

        /// <summary>
        /// Defaults to millimetre output, so UNIT is written as MM.
        /// </summary>
        internal XElement ToXml(BoltService service, out string returnPath)
        {
            return ToXml(service, false, out returnPath);
        }

        /// <summary>
        /// Creates an xml element to be used for step 1 xml
        /// </summary>
        /// <param name="service"></param>
        /// <param name="imperialUnits"></param>
        /// <param name="returnPath"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="InvalidOperationException"></exception>
        internal XElement ToXml(BoltService service, bool imperialUnits, out string returnPath)
        {
            if (service == null)
            {
                throw new ArgumentNullException(nameof(service));
            }

            // The connection id is needed to build the per-connection return file name below.
            if (!service.ConnectionId.HasValue)
            {
                throw new InvalidOperationException("The service is not connected yet.");
            }

            // Embedding the connection id gives each connection its own file in the temp folder;
            // the full path is handed back through returnPath.
            string fileName = "schrbdlg-ret-" + service.ConnectionId + ".xml";
            returnPath = Path.Combine(Path.GetTempPath(), fileName);
            // German selects the German data file; every other language selects the English one.
            string locale = service.Language == Language.German ? service.Paths[DriveWorksProps.FileDataDe] : service.Paths[DriveWorksProps.FileDataEn];

            var rootElement = new XElement("CONNMGR", new object[]
            {
                XmlUtils.NewElement("UNIT", imperialUnits ? "INCH" : "MM", true),
                XmlUtils.NewElement("DBFILE", locale, false),
                XmlUtils.NewElement("ICONDIR", service.Paths[DriveWorksProps.DirIcons], false),
                XmlUtils.NewElement("LANGUAGE", service.Language.ToString().ToUpper(), true),
                XmlUtils.NewElement("LANGFILE", service.Paths[DriveWorksProps.FileStrings], false),
                XmlUtils.NewElement("RETURN", returnPath, false),
                XmlUtils.NewElement("HOLEDIAKEY", diameterKey.ToString().ToUpper(), true),
                XmlUtils.NewElement("MODE", documentType.ToString().ToUpper(), true)
            });

            // The imperialUnits flag only changes the UNIT text; member values go through
            // ToXmlList(false) and are scaled from metres to millimetres either way.
            if (documentType == DocumentType.Connection)
            {
                rootElement.Add(ToXmlList(false));
            }
            else  // document or configuration
            {
                // The thread is written before CONNECTION and OFFSETS for single-component
                // documents too.
                if (Thread != null)
                {
                    rootElement.Add(Thread.ToXml(false));    // save thread anyway
                }

                // Fixed single entry matching the key 1 and offset 0 set by the reading
                // constructor.
                rootElement.Add(XmlUtils.NewList("CONNECTION", false, new object[] { XmlUtils.NewElement("OBJID", 1) }));
                rootElement.Add(XmlUtils.NewList("OFFSETS", false, new object[] { XmlUtils.NewElement("OFF", 0d) }));

                BoltComponent bolt = null;

                switch (documentType)
                {
                    case DocumentType.Nut:
                        // GetType() equality picks only an exact Nut, not a subclass; the first
                        // match in dictionary order is used.
                        bolt = Members.Select(m => m.Value).FirstOrDefault(m => m.GetType() == typeof(Nut));
                        break;

                    case DocumentType.Screw:
                        bolt = Members.Select(m => m.Value).FirstOrDefault(m => m.GetType() == typeof(Screw));
                        break;

                    case DocumentType.Washer:
                        bolt = Members.Select(m => m.Value).FirstOrDefault(m => m.GetType() == typeof(Washer));
                        break;
                }

                if (bolt != null)
                {
                    // The component is always written with id 1, whatever key it holds in Members.
                    rootElement.Add(bolt.ToXml(1, false));
                }
            }

            return rootElement;
        }

        #endregion Internal Methods

        #region Private Methods

        /// <summary>
        /// Builds child elements in a fixed sequence: thread, every member with its key as id, gap,
        /// then CONNECTION and OFFSETS, then ADMINMODE when set.
        /// </summary>
        private List<XElement> ToXmlList(bool systemUnits)
        {
            var retVal = new List<XElement>();

            if (Thread != null)
            {
                retVal.Add(Thread.ToXml(systemUnits));
            }

            // Each member is written with its dictionary key as id, so ids read in the constructor
            // are reproduced.
            foreach (var member in Members)
            {
                retVal.Add(member.Value.ToXml(member.Key, systemUnits));
            }

            if (Gap != null)
            {
                retVal.Add(Gap.ToXml(GapId, systemUnits));
            }

            // NOTE: needs to be the last element!
            var order = XmlUtils.NewList("CONNECTION", false);
            var offsets = XmlUtils.NewList("OFFSETS", false);

            foreach (var (id, offset) in Order)
            {
                order.Add(XmlUtils.NewElement("OBJID", id));
                // Converts stored metres back to millimetres when systemUnits is false, e.g.
                // 0.0125 becomes 12.5.
                double value = systemUnits ? offset : offset * 1000;
                offsets.Add(XmlUtils.NewElement("OFF", value));
            }

            // CONNECTION and OFFSETS are added together or not at all; an empty Order omits both.
            if (order.HasElements)
            {
                retVal.Add(order);
                retVal.Add(offsets);
            }

            if (adminMode)
            {
                retVal.Add(XmlUtils.NewElement("ADMINMODE", true));
            }

            return retVal;
        }

        /// <summary>
        /// Members, gap and thread are cloned through their own DeepCopy methods; Order holds value
        /// tuples, so copying the list is enough to make it independent.
        /// </summary>
        public BoltDocument DeepCopy()
        {
            return new BoltDocument
            {
                diameterKey = diameterKey,
                documentType = documentType,
                Members = Members.ToDictionary(e => e.Key, e => e.Value.DeepCopy()),
                Gap = Gap?.DeepCopy(),
                GapId = GapId,
                Thread = Thread?.DeepCopy(),
                Order = new List<(int, double)>(Order)
            };
        }

        #endregion Private Methods

        #region Internal Methods

        /// <summary>
        /// Produces an empty document whose only setting is adminMode, so ToXmlList emits the
        /// ADMINMODE element.
        /// </summary>
        internal static BoltDocument GetAdminDocument()
        {
            return new BoltDocument()
            {
                adminMode = true
            };
        }

        #endregion Internal Methods
    }

    /// <summary>
    /// Represents a custom hole in a connection district.
    /// </summary>
    public class Gap
    {
        #region Public Attributes

        public double Length;
        /// <summary>
        /// Read from HOLEDIA; stays null when the gap element has none.
        /// </summary>
        public HoleDiameter HoleDiameter;

        #endregion Public Attributes

        #region Public Constructors

        public Gap() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="Gap"/> class.
        /// </summary>
        /// <param name="element">the &lt;GAP&gt; element.</param>
        /// <param name="systemUnits">Whether SW (mm) or DW (m) unit system is used</param>
        /// <param name="id">the identifier of the gap by document instance</param>
        /// <exception cref="ArgumentNullException"></exception>
        internal Gap(XElement element, bool systemUnits, out int id)
        {
            if (element == null)
            {
                throw new ArgumentNullException(nameof(element));
            }

            CultureInfo ic = CultureInfo.InvariantCulture;
            // A missing or unparsable LENGTH leaves Length at 0, and a missing ID gives id 0.
            double.TryParse(element.Element("LENGTH")?.Value, NumberStyles.Float, ic, out Length);
            int.TryParse(element.Element("ID")?.Value, NumberStyles.Integer, ic, out id);

            var diameterElement = element.Element("HOLEDIA");
            if (diameterElement != null)
            {
                // HoleDiameter throws ArgumentException if any of D1, D2 or D3 is missing or
                // unparsable.
                HoleDiameter = new HoleDiameter(diameterElement, systemUnits);
            }

            if (!systemUnits)
            {
                // Runs after parsing, so a LENGTH of 8 becomes 0.008.
                Length /= 1000; // mm to m
            }
        }

        #endregion Public Constructors

        #region Internal Methods

        internal XElement ToXml(int id, bool systemUnits)
        {
            var retVal = XmlUtils.NewList("GAP", true);

            // Zero counts as unset and is left out; 0.008 m is written as 8 when systemUnits is
            // false.
            if (Length != 0)
            {
                var adjustedValue = systemUnits ? Length : Length * 1000;
                retVal.Add(XmlUtils.NewElement("LENGTH", adjustedValue));
            }

            // Id 0 is also treated as unset and omitted.
            if (id != 0)
            {
                retVal.Add(XmlUtils.NewElement("ID", id));
            }

            if (HoleDiameter != null)
            {
                retVal.Add(HoleDiameter.ToXml(systemUnits));
            }

            // Returns null when no child was added; XElement and XContainer.Add ignore null
            // content, so the gap then adds nothing.
            return !retVal.HasElements ? null : retVal;
        }

        #endregion Internal Methods

        /// <summary>
        /// Only the gap's own fields are copied; its id lives on BoltDocument.GapId and is copied
        /// there.
        /// </summary>
        public Gap DeepCopy()
        {
            return new Gap
            {
                HoleDiameter = HoleDiameter?.DeepCopy(),
                Length = Length
            };
        }
    }

    /// <summary>
    /// Represents hole diameters in a bolt document.
    /// </summary>
    public class HoleDiameter
    {
        #region Public Attributes

        public double D1;
        public double D2;
        public double D3;

        #endregion Public Attributes

        #region Public Methods

        public HoleDiameter() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="HoleDiameter"/> class.
        /// </summary>
        /// <param name="element">the &lt;HOLEDIA&gt; element.</param>
        /// <param name="systemUnits">Whether SW (mm) or DW (m) unit system is used</param>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="ArgumentException"></exception>
        internal HoleDiameter(XElement element, bool systemUnits)
        {
            if (element == null)
            {
                throw new ArgumentNullException(nameof(element));
            }

            CultureInfo ic = CultureInfo.InvariantCulture;
            // Uses the non-short-circuit & so all three TryParse calls run, and each field is
            // assigned, before the combined result is checked.
            if (!(double.TryParse(element.Element("D1")?.Value, NumberStyles.Float, ic, out D1)
                & double.TryParse(element.Element("D2")?.Value, NumberStyles.Float, ic, out D2)
                & double.TryParse(element.Element("D3")?.Value, NumberStyles.Float, ic, out D3)))
            {
                throw new ArgumentException("At least one element is missing.", nameof(element));
            }

            // converting values to meters, if necessary
            if (!systemUnits)
            {
                // Each diameter is converted separately, e.g. D1 10.5 becomes 0.0105.
                D1 /= 1000;
                D2 /= 1000;
                D3 /= 1000;
            }
        }

        #endregion Public Methods

        #region Internal Methods

        internal XElement ToXml(bool systemUnits)
        {
            // A zero diameter counts as unset, so writing needs all three to be non-zero.
            if (D1 == 0 || D2 == 0 || D3 == 0)
            {
                throw new InvalidOperationException("At least one property was not set.");
            }

            // With systemUnits false, 0.0105 m is written as 10.5.
            double toMillimetersFactor = systemUnits ? 1 : 1000; // m to mm

            return XmlUtils.NewList("HOLEDIA", true, new object[]
            {
                XmlUtils.NewElement("D1", D1 * toMillimetersFactor),
                XmlUtils.NewElement("D2", D2 * toMillimetersFactor),
                XmlUtils.NewElement("D3", D3 * toMillimetersFactor)
            });
        }

        #endregion Internal Methods

        public HoleDiameter DeepCopy()
        {
            return new HoleDiameter
            {
                D1 = D1,
                D2 = D2,
                D3 = D3
            };
        }
    }
}
