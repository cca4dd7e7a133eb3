/*
 * Wraps a host attribute that stores an XML tree as a string parameter named XmlTree, and creates,
 * reads, compares and selects such attributes. SetupAttributeDefinition must run first, because
 * every Create method builds its instance from the shared static XmlAttributeDefinition. Each
 * Create method finds the target object inside the owning document's own context before attaching
 * the attribute to it: a feature by name, a face or edge by searching the part's bodies, or a body
 * by bounding box. The XmlTree property parses the stored string on every read and serializes the
 * element on every write, applying it to all configurations.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Zenledex.Core.ErrorHandling;
using Zenledex.Core.Wrapper.Base;
using Zenledex.Core.Wrapper.Interfaces;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

namespace Zenledex.Core.Wrapper
{
    public sealed class XmlAttribute : IWrapper, IHasConverter<XmlAttribute>, ISelectable
    {

        #region Constructors

        public XmlAttribute() { }

        public XmlAttribute(SolidWorks.Interop.sldworks.Attribute attribute)
        {
            SwAttribute = attribute ?? throw new ArgumentNullException(nameof(attribute));

            // The lookup result is discarded. It only checks that the attribute carries the
            // XmlTree parameter, so a wrapper never holds an attribute of another definition.
            _ = attribute.GetParameter("XmlTree") ?? throw new ArgumentException("Incorrect attribute definition", nameof(attribute));
        }

        #endregion

        #region Static creation Methods

        public static void SetupAttributeDefinition()
        {
            // Later calls return early, which keeps the definition from being defined and
            // registered twice.
            if (XmlAttributeDefinition != null)
            {
                return;
            }

            XmlAttributeDefinition = Solidworks.SwApp.DefineAttribute("SSPXmlAttribute");

            // The non-short-circuit & runs Register even when AddParameter fails. A false result
            // from either call throws.
            if (!(XmlAttributeDefinition.AddParameter("XmlTree", (int)swParamType_e.swParamTypeString, 0, 0) & XmlAttributeDefinition.Register()))
            {
                throw new LoggedException("Could not register attribute definition");
            }
        }

        public static XmlAttribute CreateAttributeInAssembly(AssemblyDoc assemblyDoc, string name, bool? visible = null)
        {
            ModelDoc doc = (ModelDoc)assemblyDoc;
            // Traced: visible true gives 0; visible false gives 1; null gives 1. The Create
            // methods below map the visibility option the same way.
            int visibleInt = visible.HasValue ? (visible.Value ? 0
                                                               : 1)
                                              : 1;

            SolidWorks.Interop.sldworks.Attribute attribute = XmlAttributeDefinition.CreateInstance5(doc.modelDoc, null, name, visibleInt, (int)swInConfigurationOpts_e.swAllConfiguration);
            return new XmlAttribute(attribute);
        }

        public static XmlAttribute CreateAttributeOnComponent(Component component, string name, bool? visible = null)
        {
            if (component == null) throw new ArgumentNullException(nameof(component));

            ModelDoc doc = component.GetModelDoc();

            // If the component yields no model document, the method returns null instead of
            // throwing, so callers must check for null.
            if (doc?.modelDoc == null)
            {
                return null;
            }

            int visibleInt = visible.HasValue ? (visible.Value ? 0
                                                               : 1)
                                              : 1;


            SolidWorks.Interop.sldworks.Attribute attribute = XmlAttributeDefinition.CreateInstance5(doc.modelDoc, null, name, visibleInt, (int)swInConfigurationOpts_e.swAllConfiguration);
            // A null instance is turned into an exception that names the component and the
            // attribute for diagnosis.
            if (attribute == null) throw new Exception(GenericErrorHandling.BuildExceptionMessage("Could not create attribute on component", new (string, object)[] { ("component", component.Name), ("name", name) }));

            return new XmlAttribute(attribute);
        }

        public static XmlAttribute CreateAttributeInModelDoc(ModelDoc modelDoc, string name, bool? visible = null)
        {
            int visibleInt = visible.HasValue ? (visible.Value ? 0
                                                               : 1)
                                              : 1;

            SolidWorks.Interop.sldworks.Attribute attribute = XmlAttributeDefinition.CreateInstance5(modelDoc.modelDoc, null, name, visibleInt, (int)swInConfigurationOpts_e.swAllConfiguration);
            return new XmlAttribute(attribute);
        }

        /// <summary>
        /// Any document that is not an assembly is cast to a part, so a document of another kind
        /// would fail on the cast.
        /// </summary>
        private static Entities.Feature GetFeatureFromDoc(ModelDoc modelDoc, string name)
        {
            if (modelDoc.IsAssemblyDoc)
            {
                return ((AssemblyDoc)modelDoc).GetFeatureByName(name);
            }

            return ((PartDoc)modelDoc).GetFeatureByName(name);
        }

        public static XmlAttribute CreateAttributeOnFeature(Entities.Feature feature, string name, bool? visible = null)
        {
            // The owner is the component of the feature; failing that, the active assembly's edit
            // target; failing both, the method throws.
            Component owner = feature.GetComponentOfEntity() ?? Solidworks.ActiveAssembly?.GetEditTargetComponent()
                                                             ?? throw new InvalidOperationException("Could not create attribute: Owning component is null");

            ModelDoc doc = owner.GetModelDoc();

            int visibleInt = visible.HasValue ? (visible.Value ? 0
                                                               : 1)
                                              : 1;

            // The feature is found again by name in the owner's own document, so the attribute
            // attaches to that document's feature object and not to the one passed in.
            Entities.Feature localFeature = GetFeatureFromDoc(doc, feature.Name);

            SolidWorks.Interop.sldworks.Attribute attribute = XmlAttributeDefinition.CreateInstance5(doc.modelDoc, localFeature.feature, name, visibleInt, (int)swInConfigurationOpts_e.swAllConfiguration);
            attribute.IncludeInLibraryFeature = true;
            return new XmlAttribute(attribute);
        }

        public static XmlAttribute CreateAttributeOnFace(Entities.Face face, string name, bool? visible = null)
        {
            // The owner's document is cast to a part, because the face is searched for among part
            // bodies.
            ModelDoc doc = face.GetComponentOfEntity()?.GetModelDoc() ?? throw new InvalidOperationException("Could not create attribute: Owning component is null");
            PartDoc partDoc = (PartDoc)doc;

            int visibleInt = visible.HasValue ? (visible.Value ? 0
                                                               : 1)
                                              : 1;


            // Searching the face in body context

            var bodies = partDoc.GetBodies(swBodyType_e.swAllBodies, true);

            Entities.Face localFace = null;
            // The bodies are tried in order and the first one that resolves the face wins. If none
            // resolves it, the exception below is thrown.
            foreach (Body body in bodies)
            {
                localFace = body.GetFace(face);
                if (localFace != null)
                {
                    break;
                }
            }

            if (localFace == null)
            {
                throw new LoggedException("Could not get face in body context");
            }


            SolidWorks.Interop.sldworks.Attribute attribute = XmlAttributeDefinition.CreateInstance5(doc.modelDoc, localFace.SwFace, name, visibleInt, (int)swInConfigurationOpts_e.swAllConfiguration);
            attribute.IncludeInLibraryFeature = true;
            return new XmlAttribute(attribute);
        }

        public static XmlAttribute CreateAttributeOnEdge(Entities.Edge edge, string name, bool? visible = null)
        {
            Component owner = edge.GetComponentOfEntity() ?? throw new InvalidOperationException("Could not create attribute: Owning component is null");
            ModelDoc doc = owner.GetModelDoc();
            PartDoc partDoc = (PartDoc)doc;

            int visibleInt = visible.HasValue ? (visible.Value ? 0
                                                               : 1)
                                              : 1;

            // Searching the edge in body context

            var bodies = partDoc.GetBodies(swBodyType_e.swAllBodies, true);

            Entities.Edge localEdge = null;

            (Numerics.Point point1, Numerics.Point point2) = edge.GetPoints();

            (point1, point2) = (point1.Transform(owner.Transform.Invert()), point2.Transform(owner.Transform.Invert()));

            foreach (Body body in bodies)
            {
                localEdge = body.GetEdge(new Numerics.Line(point1, point2));
                if (localEdge != null)
                {
                    break;
                }
            }

            if (localEdge == null)
            {
                throw new LoggedException("Could not find edge in body context");
            }

            SolidWorks.Interop.sldworks.Attribute attribute = XmlAttributeDefinition.CreateInstance5(doc.modelDoc, localEdge.edge, name, visibleInt, (int)swInConfigurationOpts_e.swAllConfiguration);
            return new XmlAttribute(attribute);
        }

        public static XmlAttribute CreateAttributeOnBody(Component owner, Body body, string name, bool? visible = null)
        {
            ModelDoc doc = owner.GetModelDoc();
            int visibleInt = visible.HasValue ? (visible.Value ? 0
                                                               : 1)
                                              : 1;

            PartDoc partDoc = (PartDoc)doc;

            (Numerics.Point min, Numerics.Point max) = body.GetBounds();

            Body localBody = null;

            // Searching the body in part context via bounding box

            var localBodies = partDoc.GetBodies(swBodyType_e.swAllBodies, true);

            foreach (Body localCurrentBody in localBodies)
            {
                (Numerics.Point localMin, Numerics.Point localMax) = localCurrentBody.GetBounds();

                // Both bounding-box corners must lie within 1e-6 of the given body's corners: a
                // corner 5e-7 away matches, one 2e-6 away does not. The first matching body is
                // used.
                if (localMin.DistanceTo(min) < 1e-6 && localMax.DistanceTo(max) < 1e-6)
                {
                    localBody = localCurrentBody;
                    break;
                }
            }

            if (localBody == null)
            {
                throw new LoggedException("Could not find body in part context");
            }

            SolidWorks.Interop.sldworks.Attribute attribute = XmlAttributeDefinition.CreateInstance5(doc.modelDoc, localBody.SwBody, name, visibleInt, (int)swInConfigurationOpts_e.swAllConfiguration);
            return new XmlAttribute(attribute);
        }

        #endregion

        #region Field / Property
        /// <summary>
        /// A shared converter that turns raw host attribute objects into XmlAttribute wrappers,
        /// used by the read methods below.
        /// </summary>
        internal static IConverter<XmlAttribute> Converter { get; } = new WrapperConverter<SolidWorks.Interop.sldworks.Attribute, XmlAttribute>();

        /// <summary>
        /// Shared by every instance and set once by SetupAttributeDefinition. It stays null until
        /// that call.
        /// </summary>
        internal static SolidWorks.Interop.sldworks.AttributeDef XmlAttributeDefinition;

        public const int AttributeVisible = 1;

        public SolidWorks.Interop.sldworks.Attribute SwAttribute { get; private set; }

        object IWrapper.Data
        {
            get => SwAttribute;
            set => SwAttribute = (SolidWorks.Interop.sldworks.Attribute)value;
        }

        IConverter<XmlAttribute> IHasConverter<XmlAttribute>.GetConverter()
        {
            return Converter;
        }

        public string Name => SwAttribute.GetName();

        public XElement XmlTree
        {
            get
            {
                // A null or empty stored string reads as a null tree. Any other string is parsed,
                // and XElement.Parse throws on text that is not well-formed XML.
                string xmlString = SwAttribute.GetParameter("XmlTree").GetStringValue();

                return string.IsNullOrEmpty(xmlString) ? null : XElement.Parse(xmlString);
            }

            set
            {
                // The element is stored as its ToString text for all configurations. A false
                // result from the host becomes an exception naming this attribute.
                if (!SwAttribute.GetParameter("XmlTree").SetStringValue2(value.ToString(), (int)swInConfigurationOpts_e.swAllConfiguration, null))
                {
                    throw new SolidworksException("Could not set XmlTree of Attribute " + Name);
                }
            }
        }

        #endregion

        #region Methods

        public class NameComparer : IEqualityComparer<XmlAttribute>
        {
            public bool Equals(XmlAttribute x, XmlAttribute y)
            {
                // Names compare ordinally, so names differing only in case are unequal.
                // GetHashCode uses the same ordinal string hash, which keeps it consistent with
                // Equals.
                return x.Name.Equals(y.Name, StringComparison.Ordinal);
            }

            public int GetHashCode(XmlAttribute obj)
            {
                return obj.Name.GetHashCode();
            }
        }

        public class ReferenceComparer : IEqualityComparer<XmlAttribute>
        {
            public bool Equals(XmlAttribute x, XmlAttribute y)
            {
                // A persistent reference is created for each attribute on every call, so equality
                // follows the host object's identity and not its name.
                return PersistReference.Create(x).Equals(PersistReference.Create(y));
            }

            public int GetHashCode(XmlAttribute obj)
            {
                return PersistReference.Create(obj).GetHashCode();
            }
        }

        /// <summary>
        /// The as cast turns any non-Attribute value into null before it reaches the typed
        /// overload.
        /// </summary>
        public static XmlAttribute Convert(object value) => Convert(value as SolidWorks.Interop.sldworks.Attribute);

        public static XmlAttribute Convert(SolidWorks.Interop.sldworks.Attribute attribute)
        {
            // Without the XmlTree parameter, the attribute is not an XmlAttribute
            if (attribute.GetParameter("XmlTree") == null)
            {
                throw new ArgumentException("Incorrect attribute definition", nameof(attribute));
            }

            return new XmlAttribute(attribute);
        }

        public T GetEntity<T>() where T : Entities.EntityBase, IHasConverter<T>, new()
        {
            // The new instance exists only to reach the type's converter through its interface
            // method. The wrapped host entity is the value that is actually converted.
            T entity = new T();
            object swEntity = SwAttribute.GetEntity2();

            return entity.GetConverter().Convert(swEntity);
        }

        public Body GetBody()
        {
            // Only a host Body2 entity converts to a Body. Any other entity, or none, gives null.
            switch (SwAttribute.GetEntity2())
            {
                case Body2 body:
                    return Body.Converter.Convert(body);
                default:
                    return null;
            }
        }

        public static XmlAttribute ReadAttributeFromComponent(Component component, string attributeName)
        {
            // The null-conditional chain passes null to the converter when the component is null
            // or has no feature with that name.
            return Converter.Convert(component?.GetFeatureByName(attributeName)?.GetSpecificFeature());
        }

        public static bool TryReadAttributeFromAssembly(AssemblyDoc assembly, string attributeName, out XmlAttribute attribute)
        {
            attribute = null;

            // False means only that no feature has this name. Once a feature is found, the method
            // returns true with whatever the converter produced.
            Entities.Feature feature = assembly.GetFeatureByName(attributeName);

            if (feature == null)
            {
                return false;
            }

            attribute = Converter.Convert(feature.GetSpecificFeature());
            return true;
        }

        public bool Delete()
        {
            return SwAttribute.Delete(true);
        }

        #endregion

        #region Select methods
        public bool Select(bool append, SelectData selectData)
        {
            SolidWorks.Interop.sldworks.Entity entity = SwAttribute.GetEntity2();

            // When the attribute is attached to an entity, the entity's component is used.
            // Otherwise the attribute's own component is used.
            Component component = entity != null
                                    ? Component.Converter.Convert(entity.GetComponent() as Component2)
                                    : Component.Converter.Convert(SwAttribute.GetComponent() as Component2);

            if (component != null)
            {
                // Selection goes through the component's feature that has the attribute's name, so
                // it depends on that feature existing in the component.
                return component.GetFeatureByName(Name).Select(append, selectData);
            }

            // With no component, there is no feature to select through, so selection fails.
            return false;
        }

        public void SelectStrict(bool append, SelectData selectData)
        {
            // Turns a false result from Select into an exception for callers that need the
            // selection to succeed.
            if (!Select(append, selectData))
            {
                throw new SolidworksException("Could not select the attribute");
            }
        }
        #endregion
    }
}
