/*
 * Creates, loads, updates and removes the screw, nut and washer components of one bolted joint in
 * an assembly, and keeps an XML attribute feature in step with them. A joint is either built from
 * a factory and placed with Create, or loaded from an existing attribute, which rebuilds the
 * factory and turns the stored hex persistent references back into components. The three component
 * dictionaries, keyed by part id, are shared state: InsertComponents and Update fill them,
 * CreateRefAttribute writes them out, and DeleteComponents removes whatever they hold. MakeReal,
 * MakeFake, Update and Delete need Exists to be true, while Create needs it false. When the
 * joint's assembly uid matches a component in the active document, MakeReal, MakeFake and Delete
 * open that component's document, work there, then close it and reactivate the document that was
 * active before.
 */
using Zenledex.Core;
using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper;
using Zenledex.Core.Wrapper.Base;
using Zenledex.Core.Wrapper.Entities;
using Zenledex.Database.StdParts;
using Zenledex.Part.StdParts;
using Zenledex.Types.BoltedJoints;
using SolidWorks.Interop.swconst;
using VelriVan;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Zenledex.Part.BoltedJoints
{
    /// <summary>
    /// Represents a real bolted joint of a specific type with exact dimensions.
    /// This is used to create the actual components in the assembly.
    /// </summary>
    public partial class RealBoltedJoint
    {
        /// <summary>
        /// Passed to every factory this joint builds, including the one rebuilt from a loaded
        /// attribute.
        /// </summary>
        private readonly BoltWrapper boltWrapper;
        private readonly StdPartDb database;

        /// <summary>
        /// Taken from the part settings for a new joint, or from the attribute's InsertMethod
        /// element when loading. Every builder and updater uses it, and DeleteComponents checks it
        /// to decide whether part files are removed from disk.
        /// </summary>
        private StandardPartMethod insertMethod;

        /// <summary>
        /// Holds the joint's persisted XML. Each change here replaces the whole XmlTree instead of
        /// editing it in place.
        /// </summary>
        public XmlAttribute attribute { get; private set; }
        /// <summary>
        /// Empty or unresolved uids fall back to the active document when loading.
        /// </summary>
        public string AssemblyUid { get; private set; }
        public RealBoltedJointFactory Factory { get; private set; }

        public string AttributeName { get; private set; }

        public bool Exists { get; private set; }
        /// <summary>
        /// True only when the joint exists and all three kinds have at least one entry; a joint
        /// with screws and nuts but no washers reports false.
        /// </summary>
        public bool HasComponents => Exists && screws.Count != 0 && nuts.Count != 0 && washers.Count != 0;
        /// <summary>
        /// Filled from the factory result when some parts could not be resolved; reset to empty
        /// once an insert succeeds.
        /// </summary>
        public ICollection<string> MissingComponents { get; private set; } = Array.Empty<string>();

        /// <summary>
        /// Initializes the real bolted joint by it's factory. This is also used to
        /// create the real joint.
        /// </summary>
        /// <param name="boltWrapper"></param>
        /// <param name="factory"></param>
        public RealBoltedJoint(BoltWrapper boltWrapper, StdPartDb database, RealBoltedJointFactory factory)
        {
            // This constructor leaves Exists false, so the next step is Create.
            Factory = factory ?? throw new ArgumentNullException(nameof(factory));
            this.boltWrapper = boltWrapper ?? throw new ArgumentNullException(nameof(boltWrapper));
            this.database = database ?? throw new ArgumentNullException(nameof(database));

            insertMethod = PartSettings.StandardPartMethod;
        }

        /// <summary>
        /// Initializes the real bolted joint by it's existing attribute.
        /// This is used to load a real bolted joint into memory.
        /// </summary>
        /// <param name="boltWrapper"></param>
        /// <param name="attributeName"></param>
        /// <param name="assemblyUid"></param>
        public RealBoltedJoint(BoltWrapper boltWrapper, StdPartDb database, string attributeName, string assemblyUid)
        {
            this.boltWrapper = boltWrapper ?? throw new ArgumentNullException(nameof(boltWrapper));
            this.database = database ?? throw new ArgumentNullException(nameof(database));

            AssemblyUid = assemblyUid;
            AttributeName = attributeName ?? throw new ArgumentNullException(nameof(attributeName));

            // If the uid is empty or matches no open assembly, the active document must be the
            // assembly, because the cast below throws otherwise.
            if (string.IsNullOrEmpty(assemblyUid) || !AssemblyDoc.TryGetByUid(assemblyUid, out var joinedAssemblyDoc))
            {
                joinedAssemblyDoc = (AssemblyDoc)Solidworks.ActiveDoc;
            }

            var feature = joinedAssemblyDoc.GetFeatureByName(attributeName);
            // The named feature must exist in that assembly; the null-checked attribute
            // constructor below covers the case where an attribute object is already at hand.
            attribute = feature.GetAsSpecificFeature<XmlAttribute>();

            LoadFromAttribute();
        }

        public RealBoltedJoint(BoltWrapper boltWrapper, StdPartDb database, XmlAttribute attribute, string assemblyUid)
        {
            this.attribute = attribute ?? throw new ArgumentNullException(nameof(attribute));
            this.boltWrapper = boltWrapper ?? throw new ArgumentNullException(nameof(boltWrapper));
            this.database = database ?? throw new ArgumentNullException(nameof(database));

            AttributeName = attribute.Name;
            AssemblyUid = assemblyUid;

            LoadFromAttribute();
        }

        private void LoadFromAttribute()
        {
            // A tree marked as version 1 goes through the version-2 transform before the factory
            // reads it and the reference lists below are read. A tree without a Version element
            // throws here.
            if (attribute.XmlTree.Element("Version").Value == "1")
            {
                BoltedJointData.TransformVersion2(attribute);
            }

            // The factory is always rebuilt from the stored data, replacing any factory set
            // earlier, so its state matches the attribute.
            Factory = new RealBoltedJointFactory(boltWrapper, database);
            Factory.LoadAttributeData(attribute.XmlTree, true);

            // References are resolved against the uid's assembly if found, or else the active
            // document, so the same attribute loads from either context.
            var modelDoc = AssemblyDoc.TryGetByUid(AssemblyUid, out var joinedAssemblyDoc) ? (ModelDoc)joinedAssemblyDoc : Solidworks.ActiveDoc;

            screws = new Dictionary<ScrewId, List<Component>>();
            foreach (var screwElem in attribute.XmlTree.Element("Screws").Elements("Screw"))
            {
                var id = new ScrewId(screwElem.Attribute("ScrewId").Value);
                // Each Screw element can hold several ScrewRef entries, one per placed instance; a
                // repeated ScrewId overwrites the earlier list.
                screws[id] = screwElem.Elements("ScrewRef").Select(e => PersistReference.FromHexString(e.Value).GetObject<Component>(modelDoc)).ToList();
            }

            nuts = new Dictionary<NutId, List<Component>>();
            foreach (var nutElem in attribute.XmlTree.Element("Nuts").Elements("Nut"))
            {
                var id = new NutId(nutElem.Attribute("NutId").Value);
                nuts[id] = nutElem.Elements("NutRef").Select(e => PersistReference.FromHexString(e.Value).GetObject<Component>(modelDoc)).ToList();
            }

            washers = new Dictionary<WasherId, List<Component>>();
            foreach (var washerElem in attribute.XmlTree.Element("Washers").Elements("Washer"))
            {
                var id = new WasherId(washerElem.Attribute("WasherId").Value);
                washers[id] = washerElem.Elements("WasherRef").Select(e => PersistReference.FromHexString(e.Value).GetObject<Component>(modelDoc)).ToList();
            }

            // If the element is missing, Enum.TryParse gets null and returns false, so the method
            // falls back to Reference.
            if (!Enum.TryParse(attribute.XmlTree.Element("InsertMethod")?.Value, out insertMethod)) // Old attributes default to Reference
            {
                insertMethod = StandardPartMethod.Reference;
            }

            // Set last so a loading failure above never leaves a joint flagged as existing.
            Exists = true;
        }

        public void MakeReal()
        {
            if (!Exists)
            {
                throw new InvalidOperationException("The bolted joint does not exist.");
            }

            // A joint that already holds components of any kind has its missing list cleared
            // before the new insert is attempted.
            if (screws.Count != 0 || nuts.Count != 0 || washers.Count != 0)
            {
                MissingComponents = Array.Empty<string>();
            }

            var previousTitle = Solidworks.ActiveDoc.GetTitle();
            string foreignTitle = null;
            XElement newAttribute = null;
            Component component = default;
            // When the uid belongs to a component of the active assembly, that component's
            // document is activated so inserts go into the right assembly.
            if (AssemblyDoc.TryGetUidComponent(AssemblyUid, out component))
            {
                foreignTitle = component.GetModelDoc().GetTitle();
                DocumentHandler.ActivateDoc(foreignTitle);
            }

            var data = Factory.GetBoltedJoint();

            // Components are inserted and the attribute is rewritten only when nothing is missing;
            // otherwise the missing list is kept and the attribute stays as it was.
            if (data.MissingComponents.Count == 0)
            {
                InsertComponents(data);

                // The new tree holds factory data, refs and the InsertMethod element, so reloading
                // keeps the method the components were inserted with.
                newAttribute = Factory.GetAttributeData();
                // CreateRefAttribute reads the dictionaries just filled by InsertComponents, so
                // this must follow the insert.
                newAttribute.Add(CreateRefAttribute());
                newAttribute.Add(new XElement("InsertMethod", insertMethod));

                MissingComponents = Array.Empty<string>();
            }
            else
            {
                MissingComponents = data.MissingComponents;
            }

            // Restoring the previous document before assigning the tree matches the order used by
            // MakeFake.
            if (foreignTitle != null)
            {
                DocumentHandler.CloseDoc(foreignTitle);
                DocumentHandler.ActivateDoc(previousTitle);
            }

            if (newAttribute != null)
            {
                attribute.XmlTree = newAttribute;
            }
        }

        public void MakeFake()
        {
            if (!Exists)
            {
                throw new InvalidOperationException("The bolted joint does not exist.");
            }

            // A joint with no components has nothing to delete, so the method returns without
            // touching documents or the attribute.
            if (screws.Count == 0 && nuts.Count == 0 && washers.Count == 0)
            {
                return;
            }

            var previousTitle = Solidworks.ActiveDoc.GetTitle();
            string foreignTitle = null;
            Component component = default;
            if (AssemblyDoc.TryGetUidComponent(AssemblyUid, out component))
            {
                foreignTitle = component.GetModelDoc().GetTitle();
                DocumentHandler.ActivateDoc(foreignTitle);
            }

            // Must run before the dictionaries are cleared below, because DeleteComponents selects
            // the components they hold.
            DeleteComponents();

            if (foreignTitle != null)
            {
                DocumentHandler.CloseDoc(foreignTitle);
                DocumentHandler.ActivateDoc(previousTitle);
            }

            screws.Clear();
            nuts.Clear();
            washers.Clear();

            // The copy constructor makes a deep copy. The three containers are emptied but kept,
            // so a later load finds the Screws, Nuts and Washers elements with no children, and
            // the other data is preserved.
            var attTree = new XElement(attribute.XmlTree);
            attTree.Element("Screws").RemoveAll();
            attTree.Element("Nuts").RemoveAll();
            attTree.Element("Washers").RemoveAll();
            attribute.XmlTree = attTree;
        }

        /// <summary>
        /// For each part id, the database gives the template path, and a builder places one
        /// instance at each position. The list it returns is stored under that id, overwriting any
        /// earlier list for the same id.
        /// </summary>
        private void InsertComponents(RealBoltedJointData data)
        {
            // Each id in the result gets its own builder, so a joint with two screw sizes builds
            // two sets of screw components.
            var screwSource = new ScrewSource(database);
            foreach (var screw in data.ScrewComponents)
            {
                var screwBuilder = new StandardPartBuilder(screwSource.GetTemplatePath(screw.Key))
                {
                    FeatureFolderName = "BoltedJointParts",
                    SuppressParts = BoltedJointSettings.SuppressBoltParts,
                    Positions = screw.Value,
                    Method = insertMethod,
                };

                screws[screw.Key] = screwBuilder.Build();
            }

            var nutSource = new NutSource(database);
            foreach (var nut in data.NutComponents)
            {
                var nutBuilder = new StandardPartBuilder(nutSource.GetTemplatePath(nut.Key))
                {
                    FeatureFolderName = "BoltedJointParts",
                    SuppressParts = BoltedJointSettings.SuppressBoltParts,
                    Positions = nut.Value,
                    Method = insertMethod,
                };

                nuts[nut.Key] = nutBuilder.Build();
            }

            var washerSource = new WasherSource(database);
            foreach (var washer in data.WasherComponents)
            {
                var washerBuilder = new StandardPartBuilder(washerSource.GetTemplatePath(washer.Key))
                {
                    FeatureFolderName = "BoltedJointParts",
                    SuppressParts = BoltedJointSettings.SuppressBoltParts,
                    Positions = washer.Value,
                    Method = insertMethod,
                };

                washers[washer.Key] = washerBuilder.Build();
            }
        }

        /// <summary>
        /// Loads the bolted joint data from this factory and creates the real
        /// bolted joint along with the attributes.
        /// </summary>
        public void Create()
        {
            if (Exists)
            {
                throw new InvalidOperationException("The bolted joint already exists.");
            }

            var data = Factory.GetBoltedJoint();

            // Fresh dictionaries are needed because a factory-built joint has never had them set,
            // and CreateRefAttribute below reads them.
            screws = [];
            nuts = [];
            washers = [];

            if (data.MissingComponents.Count == 0)
            {
                InsertComponents(data);
            }
            else
            {
                MissingComponents = data.MissingComponents;
            }

            var attTree = Factory.GetAttributeData();
            // Here InsertMethod comes before the reference lists, unlike MakeReal and Update;
            // loading looks elements up by name, so the order does not matter.
            attTree.Add(new XElement("InsertMethod", insertMethod));

            var attElem = CreateRefAttribute();
            attTree.Add(attElem);

            var doc = Solidworks.ActiveDoc;
            var assDoc = (AssemblyDoc)doc;
            // The uid of the active assembly is stored so later operations can find this assembly
            // again.
            AssemblyUid = assDoc.GetOrCreateUid();
            // A new GUID keeps attribute names unique, so several joints can live in one assembly
            // and be found by name.
            AttributeName = $"BoltedJoint_{Guid.NewGuid()}";
            attribute = XmlAttribute.CreateAttributeInAssembly(assDoc, AttributeName);
            attribute.XmlTree = attTree;

            var currentFeature = assDoc.GetFeatureByName(AttributeName);
            var boltedJointFolder = assDoc.GetFeatureByName("BoltedJoints");
            // The first joint creates the BoltedJoints folder around its own attribute feature;
            // later joints are moved into it. LoadAllFromAssembly only reads attributes found in
            // this folder.
            if (boltedJointFolder is null)
            {
                var featMan = doc.GetFeatureManager();
                doc.ClearSelection();
                boltedJointFolder = featMan.CreateFolder("BoltedJoints", [currentFeature]);
                boltedJointFolder.SetUIState(true);
            }
            else
            {
                doc.ReorderFeature(currentFeature, boltedJointFolder, swMoveLocation_e.swMoveToFolder);
            }
            doc.ClearSelection();

            Exists = true;
        }

        /// <summary>
        /// Gives three elements whose layout is the one LoadFromAttribute reads: one child per id,
        /// with an id attribute and one hex reference per component.
        /// </summary>
        private XElement[] CreateRefAttribute()
        {
            var screwsElem = new XElement("Screws");
            foreach (var screw in screws)
            {
                var screwElem = new XElement("Screw", new XAttribute("ScrewId", screw.Key.ToIdString()));
                foreach (var screwRef in screw.Value)
                {
                    // Each component is stored as a hex-encoded persistent reference, which
                    // LoadFromAttribute decodes with FromHexString against the model document.
                    var persistRef = PersistReference.Create(screwRef).ToHexString();
                    screwElem.Add(new XElement("ScrewRef", persistRef));
                }
                screwsElem.Add(screwElem);
            }

            var nutsElem = new XElement("Nuts");
            foreach (var nut in nuts)
            {
                var nutElem = new XElement("Nut", new XAttribute("NutId", nut.Key.ToIdString()));
                foreach (var nutRef in nut.Value)
                {
                    var persistRef = PersistReference.Create(nutRef).ToHexString();
                    nutElem.Add(new XElement("NutRef", persistRef));
                }
                nutsElem.Add(nutElem);
            }

            var washersElem = new XElement("Washers");
            foreach (var washer in washers)
            {
                var washerElem = new XElement("Washer", new XAttribute("WasherId", washer.Key.ToIdString()));
                foreach (var washerRef in washer.Value)
                {
                    var persistRef = PersistReference.Create(washerRef).ToHexString();
                    washerElem.Add(new XElement("WasherRef", persistRef));
                }
                washersElem.Add(washerElem);
            }

            return [screwsElem, nutsElem, washersElem];
        }

        /// <summary>
        /// Throws if the joint does not exist. Ids that are still needed keep their components and
        /// get new positions; new ids are built fresh; ids that are no longer needed are deleted.
        /// The attribute is then rewritten from the new state.
        /// </summary>
        public void Update()
        {
            if (!Exists)
            {
                throw new InvalidOperationException("The bolted joint does not exist.");
            }

            var data = Factory.GetBoltedJoint();

            var newScrews = new Dictionary<ScrewId, List<Component>>();
            var screwSource = new ScrewSource(database);
            foreach (var screw in data.ScrewComponents)
            {
                // An existing id goes to the updater, so its components are moved or resized
                // instead of being deleted and inserted again.
                if (screws.ContainsKey(screw.Key))
                {
                    var updateBuilder = new StandardPartUpdater(screws[screw.Key])
                    {
                        Positions = [.. screw.Value],
                        SuppressParts = BoltedJointSettings.SuppressBoltParts,
                        Method = insertMethod,
                    };

                    newScrews[screw.Key] = updateBuilder.Update();
                }
                else
                {
                    var screwBuilder = new StandardPartBuilder(screwSource.GetTemplatePath(screw.Key))
                    {
                        FeatureFolderName = "BoltedJointParts",
                        SuppressParts = BoltedJointSettings.SuppressBoltParts,
                        Positions = [.. screw.Value],
                        Method = insertMethod,
                    };

                    newScrews[screw.Key] = screwBuilder.Build();
                }
            }

            // Removing the kept ids leaves only stale ones in the field. For example, with old
            // screws A and B and new data with only A, B is left for DeleteComponents to remove.
            foreach (var key in newScrews.Keys)
            {
                screws.Remove(key);
            }

            var newNuts = new Dictionary<NutId, List<Component>>();
            var nutSource = new NutSource(database);
            foreach (var nut in data.NutComponents)
            {
                if (nuts.ContainsKey(nut.Key))
                {
                    var updateBuilder = new StandardPartUpdater(nuts[nut.Key])
                    {
                        Positions = [.. nut.Value],
                        SuppressParts = BoltedJointSettings.SuppressBoltParts,
                        Method = insertMethod,
                    };

                    newNuts[nut.Key] = updateBuilder.Update();
                }
                else
                {
                    var nutBuilder = new StandardPartBuilder(nutSource.GetTemplatePath(nut.Key))
                    {
                        FeatureFolderName = "BoltedJointParts",
                        SuppressParts = BoltedJointSettings.SuppressBoltParts,
                        Positions = [.. nut.Value],
                        Method = insertMethod,
                    };

                    newNuts[nut.Key] = nutBuilder.Build();
                }
            }

            foreach (var key in newNuts.Keys)
            {
                nuts.Remove(key);
            }

            var newWashers = new Dictionary<WasherId, List<Component>>();
            var washerSource = new WasherSource(database);

            foreach (var washer in data.WasherComponents)
            {
                if (washers.ContainsKey(washer.Key))
                {
                    var updateBuilder = new StandardPartUpdater(washers[washer.Key])
                    {
                        Positions = [.. washer.Value],
                        SuppressParts = BoltedJointSettings.SuppressBoltParts,
                        Method = insertMethod,
                    };

                    newWashers[washer.Key] = updateBuilder.Update();
                }
                else
                {
                    var washerBuilder = new StandardPartBuilder(washerSource.GetTemplatePath(washer.Key))
                    {
                        FeatureFolderName = "BoltedJointParts",
                        SuppressParts = BoltedJointSettings.SuppressBoltParts,
                        Positions = [.. washer.Value],
                        Method = insertMethod,
                    };

                    newWashers[washer.Key] = washerBuilder.Build();
                }
            }

            foreach (var key in newWashers.Keys)
            {
                washers.Remove(key);
            }

            // Must follow the three removal loops, or the components just updated would be deleted
            // too, and must come before the swap below, which would otherwise hide the stale
            // components.
            DeleteComponents();

            // The new dictionaries hold only the ids in the current factory data, so
            // CreateRefAttribute writes exactly those.
            screws = newScrews;
            nuts = newNuts;
            washers = newWashers;

            var attTree = Factory.GetAttributeData();
            attTree.Add(CreateRefAttribute());
            attTree.Add(new XElement("InsertMethod", insertMethod));
            attribute.XmlTree = attTree;
        }

        /// <summary>
        /// Selects all components in the three dictionaries, collecting their file paths on the
        /// way, and deletes them in one call. Null entries, such as references that could not be
        /// resolved, are skipped for both selection and paths.
        /// </summary>
        private void DeleteComponents()
        {
            var doc = Solidworks.ActiveDoc;
            doc.ClearSelection();

            var fileList = new List<string>();
            if (screws.Any() || nuts.Any() || washers.Any())
            {
                var screwFiles = new List<string>();
                foreach (var screw in screws)
                {
                    SelectComponents(screw.Value);
                    var files = screw.Value.Where(c => c != null).Select(c => c.GetPathName());
                    screwFiles.AddRange(files);
                }
                // Paths are made distinct within each kind, since several instances of one size
                // share a file.
                fileList.AddRange(screwFiles.Distinct());
                var nutFiles = new List<string>();
                foreach (var nut in nuts)
                {
                    SelectComponents(nut.Value);
                    var files = nut.Value.Where(c => c != null).Select(c => c.GetPathName());
                    nutFiles.AddRange(files);
                }
                fileList.AddRange(nutFiles.Distinct());
                var washerFiles = new List<string>();
                foreach (var washer in washers)
                {
                    SelectComponents(washer.Value);
                    var files = washer.Value.Where(c => c != null).Select(c => c.GetPathName());
                    washerFiles.AddRange(files);
                }
                fileList.AddRange(washerFiles.Distinct());

                doc.DeleteSelection();

                // In Reference mode the files are left on disk. For other methods the assembly is
                // rebuilt after the deletion, then each file is deleted.
                if (insertMethod != StandardPartMethod.Reference)
                {
                    doc.EditRebuild();

                    // standard parts may not be reused
                    foreach (var file in fileList)
                    {
                        File.Delete(file);
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the attribute and also delete the real bolted joint from
        /// the assembly.
        /// </summary>
        public void Delete()
        {
            if (!Exists)
            {
                throw new InvalidOperationException("This bolted joint does not exist.");
            }

            var doc = Solidworks.ActiveDoc;
            var previousTitle = doc.GetTitle();
            string foreignTitle = null;
            Component comp = default;
            if (AssemblyDoc.TryGetUidComponent(AssemblyUid, out comp))
            {
                foreignTitle = comp.GetModelDoc().GetTitle();
                // The reassigned doc makes the selection and deletion calls below act on the
                // joint's own assembly.
                doc = DocumentHandler.ActivateDoc(foreignTitle);
            }

            DeleteComponents();

            doc.ClearSelection();
            // The attribute is selected by name as an ATTRIBUTE entity. Without appending, it
            // replaces anything still selected.
            SelectionManager.SelectById(attribute.Name, "ATTRIBUTE", false, 0);
            doc.DeleteSelection();

            if (foreignTitle != null)
            {
                DocumentHandler.CloseDoc(foreignTitle);
                doc = DocumentHandler.ActivateDoc(previousTitle);
            }

            // Runs after the previous document is active again; the attribute reference is dropped
            // only after its feature has been deleted.
            NullPropertiesForDelete();
        }

        /// <summary>
        /// Appends to the current selection, so calls for several lists build one selection that a
        /// single DeleteSelection removes.
        /// </summary>
        private void SelectComponents(IEnumerable<Component> components)
        {
            foreach (var component in components)
            {
                if (component is not null)
                {
                    SelectionManager.SelectById(component.GetSelectByIDString(), "COMPONENT", true, 0);
                }
            }
        }

        /// <summary>
        /// Loads all the bolted joints in the assembly
        /// </summary>
        /// <param name="assemblyDoc"></param>
        /// <param name="boltWrapper"></param>
        /// <exception cref="ArgumentNullException"></exception>
        public static IEnumerable<RealBoltedJoint> LoadAllFromAssembly(AssemblyDoc assemblyDoc, BoltWrapper boltWrapper, StdPartDb database)
        {
            if (assemblyDoc is null)
            {
                throw new ArgumentNullException(nameof(assemblyDoc));
            }

            if (boltWrapper is null)
            {
                throw new ArgumentNullException(nameof(boltWrapper));
            }

            if (database is null)
            {
                throw new ArgumentNullException(nameof(database));
            }

            // May create a uid on the assembly, which each loaded joint stores so its later
            // operations can find this assembly.
            var assemblyUid = assemblyDoc.GetOrCreateUid();
            return assemblyDoc.GetFeatureByName("BoltedJoints")?
                .GetAsSpecificFeature<FeatureFolder>()?
                .GetFeatures()
                .Select(f => f.GetAsSpecificFeature<XmlAttribute>())
                .Select(a => new RealBoltedJoint(boltWrapper, database, a, assemblyUid))
                ?? Array.Empty<RealBoltedJoint>();
        }

        /// <summary>
        /// Tells callers which method placed the components, which also decides whether deleting
        /// removes part files.
        /// </summary>
        public StandardPartMethod GetInsertMethod()
        {
            return insertMethod;
        }

        /// <summary>
        /// Clears Exists so later calls throw instead of reaching deleted components. Factory and
        /// AttributeName are kept.
        /// </summary>
        public void NullPropertiesForDelete()
        {
            screws = null;
            washers = null;
            nuts = null;
            attribute = null;
            Exists = false;
            AssemblyUid = null;
        }
    }
}
