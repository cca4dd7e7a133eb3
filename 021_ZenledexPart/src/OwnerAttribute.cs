using System;
using System.Linq;
using System.Xml.Linq;
using Zenledex.Core.Wrapper;

namespace Zenledex.Part
{
    /// <summary>
    /// <para>An attribute that describes which <see cref="IPlugin"/> owns a <see cref="Part.Part"/></para>
    /// <para>This attribute is serialized as an XML attribute feature on a component. This is the only class that
    /// uses these constants directly. <br/>Any change to this class will break backwards compatibility</para>
    /// </summary>
    public class OwnerAttribute
    {
        /// <summary>
        /// These names and keys are what is stored on components; renaming any of them makes
        /// existing attributes unreadable.
        /// </summary>
        public const string AttributeName = "KlOwner";
        public const string XmlNameKey = "Name";
        public const string XmlTypeKey = "Type";
        public const string XmlAssemblyUidKey = "AssemblyUid";
        public const string XmlOwnerKey = "Owner";
        public const string XmlVersionKey = "Version";

        /// <summary>
        /// Written into every attribute under the version key; reading does not check it.
        /// </summary>
        public const int AttributeVersion = 1;

        private Owner owner;
        
        /// <summary>
        /// The Owner of the <see cref="Part.Part"/>, this <see cref="OwnerAttribute"/> belongs to
        /// </summary>
        public Owner Owner
        {
            get => owner;
            set => owner = value ?? throw new ArgumentNullException(nameof(value));
        }

        public OwnerAttribute(Owner owner)
        {
            this.owner = owner ?? throw new ArgumentNullException(nameof(owner));
        }

        /// <summary>
        /// Constructs a <see cref="OwnerAttribute"/> from the given component.
        /// </summary>
        /// <param name="component">The component that has a <see cref="OwnerAttribute"/></param>
        /// <exception cref="ArgumentNullException">If <paramref name="component"/> is null.</exception>
        /// <exception cref="ArgumentException">If the given <paramref name="component"/> has no <see cref="OwnerAttribute"/></exception>
        public OwnerAttribute(Component component)
        {
            if (component == null) throw new ArgumentNullException(nameof(component));
            // Returns null when no feature has the attribute name or when that feature is not an
            // XML attribute; both cases are treated as "no owner".
            var attr = component.GetFeatureByName(AttributeName)?.GetAsSpecificFeature<Core.Wrapper.XmlAttribute>();
            if (attr == null) throw new ArgumentException("The component has no owner.");
            var tree = attr.XmlTree;

            // Each element must exist; Element returns null for a missing key, and reading its
            // Value then throws.
            var name = tree.Element(XmlNameKey).Value;
            var type = tree.Element(XmlTypeKey).Value;
            var assemblyUid = tree.Element(XmlAssemblyUidKey).Value;
            owner = new Owner(name, type, assemblyUid);
        }

        /// <summary>
        /// Writes this attribute as an <see cref="Core.Wrapper.XmlAttribute"/> to the component.
        /// If the given component already has the <see cref="Core.Wrapper.XmlAttribute"/> with the expected name
        /// ("KlOwner" <see cref="OwnerAttribute.AttributeName"/>) it will be overwritten.
        /// If the given component does not have this <see cref="Core.Wrapper.Entities.Feature"/>, it will be created.
        /// </summary>
        /// <param name="component">The component where the xml attribute will be written onto</param>
        /// <exception cref="ArgumentNullException">If <paramref name="component"/> is null</exception>
        public void WriteAttribute(Component component)
        {
            if (component == null) throw new ArgumentNullException(nameof(component));
            // Element order follows the constants; readers look up elements by name, so order is
            // not relied on.
            var xml =
                new XElement(XmlOwnerKey,
                    new XElement(XmlVersionKey, AttributeVersion),
                    new XElement(XmlNameKey, owner.Name),
                    new XElement(XmlTypeKey, owner.Type),
                    new XElement(XmlAssemblyUidKey, owner.AssemblyUid)
                    );

            var attr = component.GetFeatureByName(AttributeName)?.GetAsSpecificFeature<Core.Wrapper.XmlAttribute>();

            // Reuses an existing attribute so a component never ends up with two owner features
            // under the same name.
            if (attr == null) attr = Core.Wrapper.XmlAttribute.CreateAttributeOnComponent(component, AttributeName);
            attr.XmlTree = xml;
        }

        /// <summary>
        /// Returns whether this part is owned by an <see cref="IPlugin"/> or not
        /// </summary>
        /// <param name="component"></param>
        /// <returns></returns>
        public static bool HasOwner(Component component)
        {
            if (component == null) throw new ArgumentNullException(nameof(component));
            // Only checks for a feature with the attribute name, not that it parses; the component
            // constructor can still throw for a component this returns true for.
            return component.GetFeatureByName(AttributeName) != null;
        }
    }
}
