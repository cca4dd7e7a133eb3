using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

using SolidWorks.Interop.swconst;

using Zenledex.Core.Exceptions;
using Zenledex.Core.ModelObjects;
using Zenledex.Core.Numerics;
using Zenledex.Core.Params;
using Zenledex.Core.Sw.Internal;
using Point = Zenledex.Core.Numerics.Point;
using Surface = SolidWorks.Interop.sldworks.Surface;
using Face2 = SolidWorks.Interop.sldworks.Face2;
using Entity = SolidWorks.Interop.sldworks.Entity;
using SelectionMgr = SolidWorks.Interop.sldworks.SelectionMgr;
using SelectData = SolidWorks.Interop.sldworks.SelectData;
using Component2 = SolidWorks.Interop.sldworks.Component2;

namespace Zenledex.Core.Sw
{
    /// <summary>
    /// Represents a boundary of a body.
    /// </summary>
    /// <remarks>
    /// <para>This type is abstract and cannot be instantiated.</para>
    /// <para>Base class for <see cref="IPlanarFace"/>.</para>
    /// </remarks>
    /// <seealso cref="ILoop"/>
    public abstract class Face : ModelObject, IFace
    {
        internal Surface ApiSurface { get; }

        internal Face2 ApiFace { get; }



        /// <summary>
        /// Initializes a new instance of the <see cref="Face"/> class.
        /// </summary>
        /// <param name="apiFace">The API version of the face.</param>
        /// <param name="context">The context.</param>
        /// <param name="type">The type of this face.</param>
        /// <exception cref="ArgumentNullException"><paramref name="apiFace"/> is <see langword="null"/>.</exception>
        /// <exception cref="CadInteropException">An Interop error occurred.</exception>
        /// <exception cref="CadCallException">An external call failed.</exception>
        protected Face(Face2 apiFace, ModelDoc context, Enums.ObjectType type) : base(apiFace, context, type)
        {
            // The null check runs before base-class work here only in the sense of field
            // assignment; the base constructor has already received apiFace.
            ApiFace = apiFace ?? throw new ArgumentNullException(nameof(apiFace));
            try
            {
                // The surface is fetched once and reused by Evaluate for every sample point.
                ApiSurface = apiFace.GetSurface() ?? throw new CadCallException(Functions.GetFullMemberName(apiFace, nameof(apiFace.GetSurface)));
            }
            catch (ExternalException exception)
            {
                throw new CadInteropException(exception);
            }
        }


        /// <summary>
        /// Selects this entity.
        /// </summary>
        /// <param name="mark">
        ///   A valid selection mark flag which depends on the entity and the context.
        ///   For a 3D sketch only one of the two faces belonging to the same plane can
        ///   have a given mark.</param>
        /// <param name="append">
        ///   If <see langword="false"/>, all selected objects are first cleared.</param>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="mark"/> is not allowed.</exception>
        /// <exception cref="ModelContextException">This object does not belong to the current model.</exception>
        /// <exception cref="CadInteropException">An Interop error occurred.</exception>
        /// <exception cref="CadCallException">An external call failed.</exception>
        public override void Select(int mark, bool append)
        {
            // Validate the mark.
            if ((mark & (mark - 1)) != 0)
            {
                // A nonzero mark must have a single bit set: 4 passes, 6 fails because 6 & 5 is 4.
                // Zero passes the test as well.
                throw new ArgumentOutOfRangeException(nameof(mark));
            }

            // Verify that the context is valid.
            if (!Context.IsActive())
            {
                // Selection goes through the active model, so selecting while another document is
                // active would touch the wrong selection set.
                throw new ModelContextException(Context.GetTitle(), Context.Instance.GetActiveModel()?.GetTitle());
            }

            // Get the selection manager.
            SelectionMgr selectionMgr = Context.GetSelectionManager();
            try
            {
                Entity apiEntity = (Entity)ApiFace;
                // A safe entity is one that stays valid across rebuilds; the face is converted
                // when it is not already safe, before it is selected.
                Entity safeEntity = apiEntity.IsSafe ? apiEntity : apiEntity.GetSafeEntity() ?? throw new CadCallException(Functions.GetFullMemberName(apiEntity, nameof(apiEntity.GetSafeEntity)));

                SelectData selectData = selectionMgr.CreateSelectData() ?? throw new CadCallException(Functions.GetFullMemberName(selectionMgr, nameof(selectionMgr.CreateSelectData)));
                selectData.Mark = mark;

                // Select4 returns false instead of throwing when the selection fails, so the
                // result is checked explicitly.
                if (!safeEntity.Select4(append, selectData))
                {
                    throw new CadCallException(Functions.GetFullMemberName(safeEntity, nameof(safeEntity.Select4)));
                }
            }
            catch (ExternalException exception)
            {
                throw new CadInteropException(exception);
            }
        }

        /// <summary>
        /// Returns the four UV bounds as UMin, UMax, VMin, VMax; the public bound getters index
        /// into this layout.
        /// </summary>
        private double[] GetAllBounds()
        {
            try
            {
                double[] bounds = ApiFace.GetUVBounds() ?? throw new CadCallException(Functions.GetFullMemberName(ApiFace, nameof(ApiFace.GetUVBounds)));
                // Any length other than four is treated as a failed call so the fixed indexes used
                // by the callers stay in range.
                if (bounds.Length != 4)
                {
                    throw new CadCallException(Functions.GetFullMemberName(ApiFace, nameof(ApiFace.GetUVBounds)));
                }
                return bounds;
            }
            catch (ExternalException exception)
            {
                throw new CadInteropException(exception);
            }
        }

        /// <summary>
        /// Gets the component that contains this object.
        /// </summary>
        /// <returns>The component that contains this object, or <see langword="null"/> if the object is not part of an assembly document.</returns>
        /// <exception cref="CadInteropException">An Interop error occurred.</exception>
        public IComponent GetComponent()
        {
            try
            {
                Entity apiEntity = (Entity)ApiFace;
                Component2 apiComponent = (Component2)apiEntity.GetComponent();
                return apiComponent != null ? new Component(apiComponent, Context) : null;
            }
            catch (ExternalException exception)
            {
                throw new CadInteropException(exception);
            }
        }

        /// <summary>
        /// Returns an attribute and assigns ownership to the ModelObject.
        /// </summary>
        /// <param name="name">The name of the attribute.</param>
        /// <returns>The attribute object.</returns>
        /// <exception cref="ArgumentNullException"/>
        /// <exception cref="ArgumentException">There is another attribute or a feature with the same name.</exception>
        /// <exception cref="CadCallException">The API call failed.</exception>
        public IAttribute AddRefAttribute(string name)
        {
            if (name == null)
            {
                throw new ArgumentNullException(nameof(name));
            }
            // The name is checked against existing features before creation, since an attribute
            // instance shares the feature namespace.
            if (Context.GetApiFeatureByName(name) != null)
            {
                throw new ArgumentException($"An attribute or feature named {name} already exists.", nameof(name));
            }
            // The attribute is created in all configurations and attached to this face; the new
            // attribute is then looked up by name rather than taken from the returned instance.
            if (Context.Instance.ApiXmlAttributeDef.CreateInstance5(Context.ApiModelDoc, ApiFace, name, 1, (int)swInConfigurationOpts_e.swAllConfiguration) == null)
            {
                throw new CadCallException(nameof(Context.Instance.ApiXmlAttributeDef.CreateInstance5), $"Owner = {Context.GetTitle()}, Name = {name}");
            }
            return Context.GetAttributeByName(name);
        }

        /// <summary>
        /// Get point and normal coordinates based on a specified parameter value in object space.
        /// </summary>
        /// <param name="u">Parameter value.</param>
        /// <param name="v">Parameter value.</param>
        /// <returns>A point and a normalized vector.</returns>
        /// <exception cref="CadInteropException">An Interop error occurred.</exception>
        /// <exception cref="CadCallException">An external call failed.</exception>
        public (Point point, Vector direction) Evaluate(double u, double v)
        {
            try
            {
                // Zero derivative orders request only the point and normal, six values in all.
                double[] data = ApiSurface.Evaluate(u, v, 0, 0) ?? throw new CadCallException(Functions.GetFullMemberName(ApiSurface, nameof(ApiSurface.Evaluate)));
                // Values 0 to 2 are the point and 3 to 5 the normal; any other length is a failed
                // call.
                if (data.Length != 6)
                {
                    throw new CadCallException(Functions.GetFullMemberName(ApiSurface, nameof(ApiSurface.Evaluate)));
                }

                Point point = new Point(data[0], data[1], data[2]);
                Vector normal = new Vector(data[3], data[4], data[5]);
                return (point, normal);
            }
            catch (ExternalException exception)
            {
                throw new CadInteropException(exception);
            }
        }

        /// <summary>
        /// Get the edges of this object.
        /// </summary>
        /// <returns>An <see cref="Array"/> of <see cref="IEdge"/> objects.</returns>
        /// <exception cref="CadInteropException">An Interop error occurred.</exception>
        /// <exception cref="CadCallException">An external call failed.</exception>
        public IEdge[] GetEdges()
        {
            try
            {
                object[] edges = ApiFace.GetEdges() ?? throw new CadCallException(Functions.GetFullMemberName(ApiFace, nameof(ApiFace.GetEdges)));
                // Edges that SwObject cannot map are not thrown on here, but the Cast will still
                // fail if a result is not an IEdge.
                return edges.Select(e => new SwObject(e, Context) { ThrowUnsupported = false }).Select(o => o.GetObject()).Cast<IEdge>().ToArray();
            }
            catch (ExternalException exception)
            {
                throw new CadInteropException(exception);
            }
        }

        /// <summary>
        /// Gets the U parameter bounds of this face.
        /// </summary>
        /// <returns>An <see cref="ValueTuple"/> with the U parameter bounds.</returns>
        /// <exception cref="CadInteropException">An Interop error occurred.</exception>
        /// <exception cref="CadCallException">An external call failed.</exception>
        public (double uMin, double uMax) GetUBounds()
        {
            double[] bounds = GetAllBounds();
            return (bounds[0], bounds[1]);
        }

        /// <summary>
        /// Gets the V parameter bounds of this face.
        /// </summary>
        /// <returns>An <see cref="ValueTuple"/> with the V parameter bounds.</returns>
        /// <exception cref="CadInteropException">An Interop error occurred.</exception>
        /// <exception cref="CadCallException">An external call failed.</exception>
        public (double vMin, double vMax) GetVBounds()
        {
            double[] bounds = GetAllBounds();
            return (bounds[2], bounds[3]);
        }

        /// <summary>
        /// Gets the UV evaluation bounds of this face.
        /// </summary>
        /// <returns>The UV evaluation bounds of this face.</returns>
        public FaceEvalBounds GetBounds()
        {
            double[] bounds = GetAllBounds();
            return new FaceEvalBounds(bounds[0], bounds[1], bounds[2], bounds[3]);
        }

        /// <summary>
        /// Gets the evaluation of this object.
        /// </summary>
        /// <param name="resolution">Sets the resolution of the grid.</param>
        /// <returns>The evaluation of this object.</returns>
        /// <exception cref="ArgumentOutOfRangeException">Resolution is less than one.</exception>
        public FaceEval GetEval(int resolution = 4)
        {
            // A resolution of zero would divide the bounds by zero below.
            if (resolution < 1)
            {
                throw new ArgumentOutOfRangeException(nameof(resolution));
            }

            FaceEvalBounds bounds = GetBounds();
            double uStep = (bounds.UMax - bounds.UMin) / resolution;
            double vStep = (bounds.VMax - bounds.VMin) / resolution;
            List<FaceEvalParam> param = new List<FaceEvalParam>();

            // The loops run to resolution inclusive, so both bounds are sampled: resolution 4
            // gives 5 by 5, 25 points, and with U from 0 to 2 the step is 0.5.
            for (int i = 0; i <= resolution; i++)
            {
                for (int j = 0; j <= resolution; j++)
                {
                    double u = bounds.UMin + i * uStep;
                    double v = bounds.VMin + j * vStep;
                    (Point Point, Vector Normal) evaluation = Evaluate(u, v);
                    Point point = evaluation.Point;
                    Vector normal = evaluation.Normal;

                    FaceEvalParam faceParam = new FaceEvalParam(u, v, point, normal);
                    param.Add(faceParam);
                }
            }

            return new FaceEval(Type, bounds, param);
        }

        /// <summary>
        /// Gets all attributes with Parent that refers to the current ModelObject.
        /// </summary>
        public IEnumerable<IAttribute> GetRefAttributes()
        {
            return Functions.GetRefAttributes(this);
        }

        public double GetArea()
        {
            try
            {
                return ApiFace.GetArea();
            }
            catch (ExternalException exception)
            {
                throw new CadInteropException(exception);
            }
        }

        public IBody GetBody()
        {
            try
            {
                SolidWorks.Interop.sldworks.Body2 body = ApiFace.GetBody() ?? throw new CadCallException(Functions.GetFullMemberName(ApiFace, nameof(ApiFace.GetBody)));
                return new Body(body, Context);
            }
            catch (ExternalException exception)
            {
                throw new CadInteropException(exception);
            }
        }

        public IFeature GetFeature()
        {
            try
            {
                object feature = ApiFace.GetFeature() ?? throw new CadCallException(Functions.GetFullMemberName(ApiFace, nameof(ApiFace.GetFeature)));
                return (IFeature)new SwObject(feature, Context) { ThrowUnsupported = false }.GetObject();
            }
            catch (ExternalException exception)
            {
                throw new CadInteropException(exception);
            }
        }

        public ILoop[] GetLoops()
        {
            try
            {
                object[] loops = ApiFace.GetLoops() ?? throw new CadCallException(Functions.GetFullMemberName(ApiFace, nameof(ApiFace.GetLoops)));
                return loops.Select(l => (ILoop)new Loop((SolidWorks.Interop.sldworks.Loop2)l, Context)).ToArray();
            }
            catch (ExternalException exception)
            {
                throw new CadInteropException(exception);
            }
        }

        /// <summary>
        /// Reads a surface parameter array of at least <paramref name="count"/> values.
        /// </summary>
        protected double[] GetSurfaceParams(Func<object> read, int count, string name)
        {
            try
            {
                double[] data = (double[])read();
                if (data == null || data.Length < count)
                {
                    throw new CadCallException(Functions.GetFullMemberName(ApiSurface, name));
                }
                return data;
            }
            catch (ExternalException exception)
            {
                throw new CadInteropException(exception);
            }
        }

        /// <summary>
        /// Surface parameters are in the component's own space; non-root components map them into assembly space.
        /// </summary>
        protected Matrix GetComponentTransform()
        {
            IComponent component = GetComponent();
            return component != null && !component.IsRoot() ? component.GetTransform() : Matrix.Identity;
        }

        /// <summary>
        /// Gets the assembly object that corresponds to this part object.
        /// </summary>
        /// <param name="component">The component that the object belongs to.</param>
        /// <returns>A <see cref="IModelObject"/> or <see langword="null"/> if there was no object found.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="component"/> is null.</exception>
        public override IModelObject GetAssemblyObject(IComponent component)
        {
            if (component == null)
            {
                throw new ArgumentNullException(nameof(component));
            }
            Component c = (Component)component;
            try
            {
                Face2 face = (Face2)c.ApiComponent.GetCorrespondingEntity(ApiFace);
                if (face == null)
                {
                    return null;
                }
                // Unlike GetEdges, an unsupported corresponding object throws here rather than
                // being skipped.
                return (IModelObject)new SwObject(face, c.Context) { ThrowUnsupported = true }.GetObject();
            }
            catch (ExternalException exception)
            {
                throw new CadInteropException(exception);
            }
        }
    }
}
