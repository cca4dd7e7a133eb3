// Stand-in for the SolidWorks API (SolidWorks.Interop.sldworks): an attribute instance in a stand-in document. It holds
// its parameters' values and the entity it was attached to.
using System.Collections.Generic;
using System.Linq;

namespace SolidWorks.Interop.sldworks
{
    public class AttributeClass : Attribute
    {
        private readonly string name;
        private readonly object entity;
        private readonly Dictionary<string, ParameterClass> parameters;

        internal AttributeClass(string name, object entity, IEnumerable<string> parameterNames)
        {
            this.name = name;
            this.entity = entity;
            parameters = parameterNames.ToDictionary(n => n, n => new ParameterClass());
        }

        internal FeatureClass Feature { get; set; }

        public string GetName() => name;
        public Parameter GetParameter(string p1) => parameters.TryGetValue(p1, out var parameter) ? parameter : null;
        public object GetEntity() => entity is Component2 ? null : entity;
        public dynamic GetEntity2() => GetEntity();
        public dynamic GetComponent() => entity as Component2;
        public bool GetEntityState(int p1) => false;
        public dynamic IncludeInLibraryFeature { set { } }

        public bool Delete(bool p1)
        {
            Feature?.Remove();
            return true;
        }
    }

    public class ParameterClass : Parameter
    {
        private string value;

        public dynamic GetStringValue() => value;

        /// <summary>
        /// The configuration option and names (p2, p3) are ignored here, so one value holds for all
        /// configurations, unlike SolidWorks, where they choose which configurations get the value.
        /// </summary>
        public bool SetStringValue2(string p1, int p2, object p3)
        {
            value = p1;
            return true;
        }
    }
}
