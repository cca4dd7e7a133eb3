using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Zenledex.Core.Enums;
using Zenledex.Core.Exceptions;
using Zenledex.Core.ModelObjects;
using Zenledex.Core.Sw.Internal;

namespace Zenledex.Core.Sw
{
    /// <summary>
    /// Wraps an API vertex.
    /// </summary>
    public class Vertex : ModelObject, IVertex
    {
        internal SolidWorks.Interop.sldworks.Vertex ApiVertex { get; }

        internal Vertex(SolidWorks.Interop.sldworks.Vertex apiVertex, ModelDoc context) : base(apiVertex, context, ObjectType.Vertex)
        {
            ApiVertex = apiVertex ?? throw new ArgumentNullException(nameof(apiVertex));
        }

        private T[] Wrap<T>(object objects) where T : class
        {
            return ((object[])objects ?? Array.Empty<object>()).Select(o => new SwObject(o, Context) { ThrowUnsupported = false }.GetObject() as T).Where(o => o != null).ToArray();
        }

        public IEdge[] GetEdges()
        {
            try { return Wrap<IEdge>(ApiVertex.GetEdges()); }
            catch (ExternalException ex) { throw new CadInteropException(ex); }
        }

        public IFace[] GetFaces()
        {
            try { return Wrap<IFace>(ApiVertex.GetAdjacentFaces()); }
            catch (ExternalException ex) { throw new CadInteropException(ex); }
        }

        public override void Select(int mark, bool append)
        {
            if ((mark & (mark - 1)) != 0) throw new ArgumentOutOfRangeException(nameof(mark));
            var selectionMgr = Context.GetSelectionManager();
            try
            {
                var selectData = selectionMgr.CreateSelectData() ?? throw new CadCallException(selectionMgr.GetFullMemberName(nameof(selectionMgr.CreateSelectData)));
                selectData.Mark = mark;
                var entity = (SolidWorks.Interop.sldworks.Entity)ApiVertex;
                if (!entity.Select4(append, selectData)) throw new CadCallException(entity.GetFullMemberName(nameof(entity.Select4)));
            }
            catch (ExternalException ex) { throw new CadInteropException(ex); }
        }

        public IAttribute AddRefAttribute(string name)
        {
            if (name == null) throw new ArgumentNullException(nameof(name));
            if (Context.GetApiFeatureByName(name) != null)
                throw new ArgumentException($"An attribute or feature named {name} already exists.", nameof(name));
            if (Context.Instance.ApiXmlAttributeDef.CreateInstance5(Context.ApiModelDoc, ApiVertex, name, 1, (int)SolidWorks.Interop.swconst.swInConfigurationOpts_e.swAllConfiguration) == null)
                throw new CadCallException(nameof(Context.Instance.ApiXmlAttributeDef.CreateInstance5), $"Owner = {Context.GetTitle()}, Name = {name}");
            return Context.GetAttributeByName(name);
        }

        public IEnumerable<IAttribute> GetRefAttributes() => Functions.GetRefAttributes(this);

        public override IModelObject GetAssemblyObject(IComponent component)
        {
            if (component == null) throw new ArgumentNullException(nameof(component));
            var c = (Component)component;
            try
            {
                SolidWorks.Interop.sldworks.Vertex v2 = c.ApiComponent.GetCorrespondingEntity(ApiVertex);
                return v2 == null ? null : new Vertex(v2, c.Context);
            }
            catch (ExternalException ex) { throw new CadInteropException(ex); }
        }
    }
}
