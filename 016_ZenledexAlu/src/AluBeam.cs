using System;
using System.Collections.Generic;
using System.Linq;

namespace Zenledex.Alu
{
    using Zenledex.Core;
    using Zenledex.Core.Numerics;
    using Core = Zenledex.Core.ModelObjects;

    /// <summary>
    /// Represents a beam made out of aluminum.
    /// </summary>
    public class AluBeam : IEquatable<AluBeam>
    {
        #region internal Constants

        /// <summary>
        /// Name of the sketch feature that carries the beam length. The length is stored under
        /// SystemLengthKey as one of that sketch's dimensions.
        /// </summary>
        internal const string SystemAxisKey = "SystemAxis";
        internal const string SystemLengthKey = "D";
        /// <summary>
        /// Used in two ways. In SetEnd it is the smallest value any end dimension can take, so none
        /// of them is ever zero. In GetEndParams it is the distance of the X and Y probe points
        /// from the axis.
        /// </summary>
        internal const double DefaultOffset = 0.01;

        internal const string BeamAxisKey = "BeamAxis";
        internal const string StartPointKey = "StartPoint";
        internal const string StartPointXKey = "StartPointX";
        internal const string StartPointYKey = "StartPointY";
        internal const string EndPointKey = "EndPoint";
        internal const string EndPointXKey = "EndPointX";
        internal const string EndPointYKey = "EndPointY";

        #endregion internal Constants

        private readonly AluBeamAttribute attribute;
        private readonly IBeamDb storage;

        /// <summary>
        /// Gets the component representing the physical beam.
        /// </summary>
        public Core.IComponent Component { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="AluBeam"/> class.
        /// </summary>
        /// <param name="component">Component representing the physical beam. Must not be <see langword="null"/>.</param>
        /// <param name="storage">An object that allows access to aluminum connection data. Must not be <see langword="null"/>.</param>
        public AluBeam(Core.IComponent component, IBeamDb storage)
        {
            Component = component ?? throw new ArgumentNullException(nameof(component));
            // The attribute wrapper is created before the storage null check. A null storage still
            // throws before the object can be used.
            attribute = new AluBeamAttribute(component);
            this.storage = storage ?? throw new ArgumentNullException(nameof(storage));

            // A root component cannot stand for a beam.
            if (component.IsRoot())
            {
                throw new ArgumentException(InternalStrings.AluBeamIsRoot);
            }
        }

        private void SetLength(double length)
        {
            // The length is written as the SystemLengthKey dimension of the SystemAxis sketch. A
            // component without that sketch throws.
            if (!(Component.GetFeatureByName(SystemAxisKey) is Core.ISketch systemAxis))
            {
                throw new MissingFeatureException(Component.GetName(), SystemAxisKey);
            }
            IDictionary<string, double> d = new Dictionary<string, double>
            {
                { SystemLengthKey, length }
            };
            systemAxis.SetDimensions(d);
        }

        /// <summary>
        /// Positions the beam in 3d space.
        /// </summary>
        /// <param name="positionSource">Object that determines where the beam lives. Must not be <see langword="null"/>.</param>
        /// <param name="parallelMovements">Set that moves the beam in a parallel direction to its <see cref="Channel.Curve"/>s. Must not be <see langword="null"/> and must not contain <see langword="null"/>S.</param>
        /// <param name="extraTransform">A <see cref="Matrix"/> that allows the beam to have its own local coordinate system.</param>
        internal void SetPositionOnly(IPositionSource positionSource, IList<IParallelMovement> parallelMovements, Matrix extraTransform)
        {
            _ = positionSource ?? throw new ArgumentNullException(nameof(positionSource));

            _ = parallelMovements ?? throw new ArgumentNullException(nameof(parallelMovements));
            if (parallelMovements.Any(m => m == null))
            {
                throw new ArgumentException(InternalStrings.CollectionElementNull);
            }

            // The parallel movements are applied to the position before it is turned into a
            // matrix, so they shift the beam without changing its length.
            Position beamPosition = positionSource.GetPosition(null).Move(parallelMovements);

            // extraTransform is multiplied after the position matrix. The length is set after the
            // transform, from the moved position.
            Matrix matrix = beamPosition.Coords.ToMatrix();
            matrix = matrix.Multiply(extraTransform);
            Component.SetTransform(matrix);
            SetLength(beamPosition.Length);
        }

        /// <summary>
        /// Positions the beam in 3D space and persists the <see cref="IParallelMovement"/>S.
        /// </summary>
        /// <param name="parallelMovements">The movements to be applied. Must not be <see langword="null"/> and must not contain <see langword="null"/>S.</param>
        public void SetParallelMovements(IList<IParallelMovement> parallelMovements)
        {
            _ = parallelMovements ?? throw new ArgumentNullException(nameof(parallelMovements));
            if (parallelMovements.Any(m => m == null))
            {
                throw new ArgumentException(InternalStrings.CollectionElementNull, nameof(parallelMovements));
            }

            AluAssembly assembly = new((IAssemblyModel)Component.GetContext());
            IPositionSource positionSource;
            {
                ModelContextInfo modelContext = assembly.Activate();
                ComponentContextInfo compXContext = null;
                try
                {
                    Core.IComponent parent = Component.GetParent();
                    compXContext = assembly.ActivateComponent(parent);
                    positionSource = GetPositionSource(assembly);
                    Matrix matrix = positionSource
                        .GetPosition(null)
                        .Move(parallelMovements)
                        .Coords
                        .ToMatrix();
                    if (parent != null)
                    {
                        // The matrix is computed in assembly space. Multiplying by the inverted
                        // parent transform expresses it relative to the parent component. With no
                        // parent, the assembly matrix is used as is.
                        matrix = matrix.Multiply(parent.GetTransform().Invert());
                    }
                    // The component is unfixed only while its transform is replaced, then fixed
                    // again so it keeps the new placement.
                    Component.Unfix();
                    Component.SetTransform(matrix);
                    Component.Fix();
                }
                finally
                {
                    // Contexts are closed in reverse order of opening: the component context
                    // first, if it was opened, then the model context. This runs even when
                    // positioning throws.
                    if (compXContext != null)
                    {
                        assembly.CloseComponent(compXContext);
                    }
                    assembly.Close(modelContext);
                }
            }
            // The movements are persisted only after the transform has been applied. If
            // positioning throws, the stored attribute is left unchanged.
            attribute.SetParallelMovements(parallelMovements);
            attribute.Write(Component);
        }

        /// <summary>
        /// Gets the required position of the beam in 3D space.
        /// </summary>
        /// <returns>A <see cref="Position"/> that describes the beam's axis in 3D space.</returns>
        public Position GetPosition()
        {
            AluAssembly assembly = new((IAssemblyModel)Component.GetContext());

            ModelContextInfo modelContext = assembly.Activate();
            try
            {
                Matrix transform = Component.GetTransform();
                CoordinateSystem coords = transform.GetCoordinateSystem();

                if (!(Component.GetFeatureByName(SystemAxisKey) is Core.ISketch systemAxis))
                {
                    throw new MissingFeatureException(Component.GetName(), SystemAxisKey);
                }

                // The length lives as the SystemLengthKey dimension of the SystemAxis sketch. If
                // that dimension is missing, this throws instead of returning a zero length.
                if (!systemAxis.GetDimensions().TryGetValue(SystemLengthKey, out double length))
                {
                    string featureName = $"{SystemAxisKey} - {SystemLengthKey}";
                    throw new MissingFeatureException(Component.GetName(), featureName);
                }

                return new Position(coords, length);
            }
            finally
            {
                // Closed even when a missing feature throws.
                assembly.Close(modelContext);
            }
        }

        /// <summary>
        /// Gets the channels of the beam, in the order specified by the template.
        /// </summary>
        /// <returns>A <see cref="List{Channel}"/> that contains the channels.</returns>
        /// <exception cref="AluBeamNotFoundException">Thrown when no data is found for <see cref="AluTemplateData.BeamId"/>.</exception>
        public List<Channel> GetChannels()
        {
            AluBeamId id = attribute.GetBeamId();
            // Every call reads the template again and builds new Channel objects. A missing
            // template throws instead of returning an empty list.
            AluTemplateData data = storage.GetTemplateData(id) ?? throw new AluBeamNotFoundException(id);

            return data.ChannelParams.Select(c => new Channel(this, c)).ToList();
        }

        /// <summary>
        /// Gets the slots of the beam in the order specified by the template.
        /// </summary>
        /// <returns>A <see cref="List{Slot}"/> that contains the slots.</returns>
        /// <exception cref="AluBeamNotFoundException">Thrown when no data is found for <see cref="AluTemplateData.BeamId"/>.</exception>
        public List<Slot> GetSlots()
        {
            AluBeamId id = attribute.GetBeamId();
            // Every call reads the template again and builds new Slot objects. A missing template
            // throws instead of returning an empty list.
            AluTemplateData data = storage.GetTemplateData(id) ?? throw new AluBeamNotFoundException(id);

            return data.SlotParams.Select(s => new Slot(this, s)).ToList();
        }

        /// <summary>
        /// Deletes the beam.
        /// </summary>
        public void Delete()
        {
            AluAssembly assembly = new((IAssemblyModel)Component.GetContext());

            ModelContextInfo modelContext = assembly.Activate();
            try
            {
                // The delete runs with the model context active, and the context is closed
                // afterwards even if it fails.
                Component.Delete();
            }
            finally
            {
                assembly.Close(modelContext);
            }
        }

        /// <summary>
        /// Gets the <see cref="AluTemplateData"/> of the beam.
        /// </summary>
        /// <returns>The <see cref="AluTemplateData"/>.</returns>
        /// <exception cref="AluBeamNotFoundException">Thrown when no data is found for <see cref="AluTemplateData.BeamId"/>.</exception>
        public AluTemplateData GetTemplate()
        {
            AluBeamId id = attribute.GetBeamId();
            return storage.GetTemplateData(id) ?? throw new AluBeamNotFoundException(id);
        }

        private (double centerParam, double xParam, double yParam) GetEndParams(Plane plane, BeamEnd beamEnd)
        {
            Position position = GetPosition();

            Vector normalToPlane = plane.Normal;
            // If the plane normal is almost at right angles to the beam axis, the plane runs along
            // the beam and the end lines below would not meet it. This check is what makes the
            // .Value calls on the intersections safe.
            if (Math.Abs(normalToPlane.Dot(position.Coords.ZAxis)) < 1e-6)
            {
                throw new ArgumentException(InternalStrings.PlanePerpendicularToBeam);
            }

            Point center = position.Coords.Origin;
            Point xPoint = center.Translate(position.Coords.XAxis, DefaultOffset);
            Point yPoint = center.Translate(position.Coords.YAxis, DefaultOffset);

            // From here the variable holds the beam's Z axis, not the plane normal.
            normalToPlane = position.Coords.ZAxis;
            Vector opposite = normalToPlane.Scale(-1);
            // The front lines start at the origin and point along -Z. The back lines start one
            // beam length along +Z and point along +Z. Both point away from the beam at their own
            // end.
            if (beamEnd == BeamEnd.Back)
            {
                opposite = opposite.Scale(-1);
                center = center.Translate(opposite, position.Length);
                xPoint = xPoint.Translate(opposite, position.Length);
                yPoint = yPoint.Translate(opposite, position.Length);
            }

            // Three parallel lines, one through the axis and two offset by DefaultOffset along X
            // and Y. Their three hit parameters record both the distance of the plane and its
            // tilt.
            Line centerLine = new(center, opposite);
            Line xLine = new(xPoint, opposite);
            Line yLine = new(yPoint, opposite);

            Point centerIntersection = Intersection.LinePlane(ref centerLine, ref plane).Value;
            Point xIntersection = Intersection.LinePlane(ref xLine, ref plane).Value;
            Point yIntersection = Intersection.LinePlane(ref yLine, ref plane).Value;
            double centerParam = centerLine.PointParam(centerIntersection).Value;
            double xParam = xLine.PointParam(xIntersection).Value;
            double yParam = yLine.PointParam(yIntersection).Value;

            return (centerParam, xParam, yParam);
        }

        private void SetEnd(BeamEnd beamEnd, double center, double x, double y)
        {
            // Each signed value is split into a pair of dimensions that are both at least
            // DefaultOffset, and the pair's difference equals the value. For center = -5, OS0 =
            // 5.01 and OS1 = 0.01. For center = 3, OS0 = 0.01 and OS1 = 3.01. In both cases OS1 -
            // OS0 == center.
            Dictionary<string, double> d = new()
            {
                { "OS0", center < 0 ? Math.Abs(center) + DefaultOffset : DefaultOffset },
                { "OS1", center < 0 ? DefaultOffset : center + DefaultOffset },
                { "OSX0", x < 0 ? Math.Abs(x) + DefaultOffset : DefaultOffset },
                { "OSX1", x < 0 ? DefaultOffset : x + DefaultOffset },
                { "OSY0", y < 0 ? Math.Abs(y) + DefaultOffset : DefaultOffset },
                { "OSY1", y < 0 ? DefaultOffset : y + DefaultOffset }
            };

            if (beamEnd == BeamEnd.Back)
            {
                // The back end uses the same names with 'S' replaced by 'E', for example OS0
                // becomes OE0 and OSX1 becomes OEX1. Each key holds only one 'S', so only that
                // letter changes.
                d = d
                    .ToDictionary(
                        e => e.Key.Replace('S', 'E'),
                        e => e.Value);
            }

            AluAssembly assembly = new((IAssemblyModel)Component.GetContext());
            ModelContextInfo modelContext = assembly.Activate();
            try
            {
                if (!(Component.GetFeatureByName(BeamAxisKey) is Core.ISketch beamAxis))
                {
                    throw new MissingFeatureException(Component.GetName(), BeamAxisKey);
                }
                beamAxis.SetDimensions(d);
                // Rebuilds while the model context is still active, so the new end dimensions show
                // up in the geometry before the context is closed.
                assembly.AssemblyModel.QuickRebuild();
            }
            finally
            {
                assembly.Close(modelContext);
            }
        }

        /// <summary>
        /// Gets the future front <see cref="Plane"/> of this beam.
        /// </summary>
        /// <returns>The <see cref="Plane"/> with known normal and origin point.</returns>
        public Plane GetFrontPlane()
        {
            if (!(Component.GetFeatureByName(StartPointKey) is Core.IPoint startPoint))
            {
                throw new MissingFeatureException(Component.GetName(), StartPointKey);
            }
            Point a = startPoint.GetPoint();

            if (!(Component.GetFeatureByName(StartPointXKey) is Core.IPoint startPointX))
            {
                throw new MissingFeatureException(Component.GetName(), StartPointXKey);
            }
            Point x = startPointX.GetPoint();

            if (!(Component.GetFeatureByName(StartPointYKey) is Core.IPoint startPointY))
            {
                throw new MissingFeatureException(Component.GetName(), StartPointYKey);
            }
            Point y = startPointY.GetPoint();

            Vector ax = x.Subtract(a);
            Vector ay = y.Subtract(a);

            // Normalized so the plane carries a unit normal. If the three points are collinear,
            // the cross product is zero.
            Vector normal = ax
                .Cross(ay)
                .Normalize();

            return new Plane(a, normal);
        }

        /// <summary>
        /// Gets the future back <see cref="Plane"/> of this beam.
        /// </summary>
        /// <returns>The <see cref="Plane"/> with known normal and origin point.</returns>
        public Plane GetBackPlane()
        {
            if (!(Component.GetFeatureByName(EndPointKey) is Core.IPoint endPoint))
            {
                throw new MissingFeatureException(Component.GetName(), EndPointKey);
            }
            Point a = endPoint.GetPoint();

            if (!(Component.GetFeatureByName(EndPointXKey) is Core.IPoint endPointX))
            {
                throw new MissingFeatureException(Component.GetName(), EndPointXKey);
            }
            Point x = endPointX.GetPoint();

            if (!(Component.GetFeatureByName(EndPointYKey) is Core.IPoint endPointY))
            {
                throw new MissingFeatureException(Component.GetName(), EndPointYKey);
            }
            Point y = endPointY.GetPoint();

            Vector ax = x.Subtract(a);
            Vector ay = y.Subtract(a);

            // The operands are reversed compared with GetFrontPlane (ay × ax instead of ax × ay).
            // For end faces built from the same local X/Y, the front and back normals therefore
            // point in opposite directions.
            Vector normal = ay
                .Cross(ax)
                .Normalize();

            return new Plane(a, normal);
        }

        /// <summary>
        /// Sets the front of this beam with an offset from a plane specified later.
        /// </summary>
        /// <param name="plane">The plane to which this beam's front is to be aligned. Must <see cref="Plane.Normal"/> must not be perpendicular to the beam's axis.</param>
        public void SetFront(Plane plane)
        {
            (double centerOffset, double xOffset, double yOffset) = GetEndParams(plane, BeamEnd.Front);

            // This overload does not write to the beam attribute.
            SetEnd(BeamEnd.Front, centerOffset, xOffset, yOffset);
        }

        /// <summary>
        /// Sets the front with an offset from each possible reference point.
        /// </summary>
        /// <param name="offset">Determines how far back into the beam the end plane is moved. If negative this means the opposite direction.</param>
        public void SetFront(double offset)
        {
            // The same value is used for the centre and both probe points, so the end stays square
            // to the axis. Only this overload records the offset in the beam attribute.
            SetEnd(BeamEnd.Front, offset, offset, offset);

            attribute.SetFrontOffset(offset);
            attribute.Write(Component);
        }

        /// <summary>
        /// Sets the back of this beam with an offset from a plane specified later.
        /// </summary>
        /// <param name="plane">The plane to which this beam's back is to be aligned. Must <see cref="Plane.Normal"/> must not be perpendicular to the beam's axis.</param>
        public void SetBack(Plane plane)
        {
            (double centerOffset, double xOffset, double yOffset) = GetEndParams(plane, BeamEnd.Back);

            // This overload does not write to the beam attribute.
            SetEnd(BeamEnd.Back, centerOffset, xOffset, yOffset);
        }

        /// <summary>
        /// Sets the back with an offset from each possible reference point.
        /// </summary>
        /// <param name="offset">Determines how far back into the beam the end plane is moved. If negative this means the opposite direction.</param>
        public void SetBack(double offset)
        {
            // The same value is used for the centre and both probe points, so the end stays square
            // to the axis. Only this overload records the offset in the beam attribute.
            SetEnd(BeamEnd.Back, offset, offset, offset);

            attribute.SetBackOffset(offset);
            attribute.Write(Component);
        }

        internal void UpdateOnly(AluAssembly model, Matrix extraTransform)
        {
            _ = model ?? throw new ArgumentNullException(nameof(model));

            // Reapplies the position source and parallel movements stored in the attribute,
            // without persisting anything again.
            IPositionSource positionSource = attribute.GetPositionSource(model);
            List<IParallelMovement> parallelMovements = attribute.GetParallelMovements(storage);

            SetPositionOnly(positionSource, parallelMovements, extraTransform);
        }

        /// <summary>
        /// Gets the <see cref="IPositionSource"/> that is set for this beam.
        /// </summary>
        /// <param name="assembly">Wrapper around the model. Must not be <see langword="null"/> and must contain this beam's component.</param>
        /// <returns>An object that inticates where the beam lives.</returns>
        public IPositionSource GetPositionSource(AluAssembly assembly)
        {
            return attribute.GetPositionSource(assembly);
        }

        /// <summary>
        /// Gets the <see cref="IParallelMovement"/>S that are set for this beam.
        /// </summary>
        /// <returns>The parallel movements to be applied.</returns>
        public List<IParallelMovement> GetParallelMovements()
        {
            return attribute.GetParallelMovements(storage);
        }

        /// <summary>
        /// Gets the <see cref="AluBeamAttribute.AssemblyUid"/> that is set for this beam.
        /// </summary>
        /// <returns>The ID.</returns>
        public Guid GetAssemblyUid()
        {
            return attribute.GetAssemblyUid();
        }

        /// <summary>
        /// Gets the <see cref="IPartModel.GetBounds"/> height value for this beam.
        /// </summary>
        /// <returns>The value.</returns>
        public double GetBoundedLength()
        {
            (Point min, Point max) = ((IPartModel)Component.GetModel()).GetBounds();
            // Only the Z extent of the part's bounds is used. The absolute value makes the result
            // independent of which corner is min.
            Vector d = max.Subtract(min);
            return Math.Abs(d.Z);
        }

        /// <summary>
        /// Gets the connections that are associated with this beam.
        /// </summary>
        /// <param name="assembly">Object that allows access to the model. Must not be <see langword="null"/>.</param>
        /// <param name="connectionDb">Object that allows access to the database. Must not be <see langword="null"/>.</param>
        /// <returns>The connections.</returns>
        public List<IConnection> GetConnections(AluAssembly assembly, IJointDb connectionDb)
        {
            AluConnectionFactory factory = new(assembly, storage, connectionDb);
            // This local variable hides the field. It reads connection references from the
            // component, not the beam attribute.
            ConnectionRefAttribute attribute = new(Component);
            return attribute
                .GetConnectionRefs()
                .Select(r => r.GetConnection(factory))
                .ToList();
        }

        internal bool GetEndUpdateMark(BeamEnd beamEnd)
        {
            // Besides undefined values, BeamEnd.Invalid is also rejected here.
            if (!Enum.IsDefined(typeof(BeamEnd), beamEnd) || beamEnd == BeamEnd.Invalid)
            {
                throw new ArgumentOutOfRangeException(nameof(beamEnd));
            }

            return attribute.GetEndUpdateMark(beamEnd);
        }

        /// <summary>
        /// Gets all the foot situations by going through the channels' :
        /// <see cref="Channel.StartPoint"/> if <paramref name="beamEnd"/> is <see cref="BeamEnd.Front"/>
        /// or
        /// <see cref="Channel.EndPoint"/> if <paramref name="beamEnd"/> is <see cref="BeamEnd.Back"/>.
        /// </summary>
        /// <param name="beamEnd">Select the end.</param>
        /// <returns>All the foot situations that appear on this beam's end.</returns>
        public IEnumerable<FootSituation> FootSituations(BeamEnd beamEnd)
        {
            if (!Enum.IsDefined(typeof(BeamEnd), beamEnd))
            {
                throw new ArgumentOutOfRangeException(nameof(beamEnd));
            }

            CoordinateSystem coords = Component.GetTransform().GetCoordinateSystem();
            Vector xAxis = coords.XAxis;
            Vector yAxis = coords.YAxis;
            Vector zAxis = coords.ZAxis;
            if (beamEnd == BeamEnd.Back)
            {
                // Reversing Z alone would give a left-handed frame. Recomputing X as Y × Z keeps
                // the frame right-handed: X ends up negated and Y is unchanged.
                zAxis = zAxis.Scale(-1);
                xAxis = yAxis.Cross(zAxis);
            }

            var list = new List<FootSituation>();
            foreach (Channel channel in GetChannels())
            {
                // Each foot frame shares the beam's axes and is placed at the channel's point on
                // the chosen end.
                Point origin = beamEnd == BeamEnd.Front ? channel.StartPoint : channel.EndPoint;
                var matrix = new Matrix(
                    xAxis,
                    yAxis,
                    zAxis,
                    origin);
                list.Add(new FootSituation(channel, beamEnd, matrix));
            }
            return list;
        }

        /// <summary>
        /// Gets all T intersections between this beam and <paramref name="crossBeam"/>.
        /// </summary>
        /// <param name="crossBeam">The other beam. Must not be <see langword="null"/>.</param>
        /// <returns>The T intersections.</returns>
        public IEnumerable<ITIntersection> TIntersectionsWith(AluBeam crossBeam)
        {
            _ = crossBeam ?? throw new ArgumentNullException(nameof(crossBeam));

            List<ITIntersection> intersections = new();

            // Checked in a fixed order: slot–slot, slot–channel, channel–slot, channel–channel.
            // Pairs that return null are left out, so the result is empty when nothing meets. The
            // cross beam's slots and channels are fetched again from storage for every outer item.
            foreach (Slot slot in GetSlots())
            {
                foreach (Slot crossSlot in crossBeam.GetSlots())
                {
                    ITIntersection intersection = slot.TIntersectionWith(crossSlot);
                    if (intersection != null)
                    {
                        intersections.Add(intersection);
                    }
                }
                foreach (Channel crossChannel in crossBeam.GetChannels())
                {
                    ITIntersection intersection = slot.TIntersectionWith(crossChannel);
                    if (intersection != null)
                    {
                        intersections.Add(intersection);
                    }
                }
            }
            foreach (Channel channel in GetChannels())
            {
                foreach (Slot crossSlot in crossBeam.GetSlots())
                {
                    ITIntersection intersection = channel.TIntersectionWith(crossSlot);
                    if (intersection != null)
                    {
                        intersections.Add(intersection);
                    }
                }
                foreach (Channel crossChannel in crossBeam.GetChannels())
                {
                    ITIntersection intersection = channel.TIntersectionWith(crossChannel);
                    if (intersection != null)
                    {
                        intersections.Add(intersection);
                    }
                }
            }

            return intersections;
        }

        #region Equals, GetHashCode, ToString

        /// <inheritdoc/>
        public bool Equals(AluBeam other)
        {
            // Two wrappers are equal when they wrap the same component, whatever their storage or
            // attribute state. GetHashCode uses the same component, so the two stay consistent.
            return other != null && Component.Equals(other.Component);
        }

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            return Equals(obj as AluBeam);
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            return Component.GetHashCode();
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            AluBeamId id;
            try
            {
                // ToString must not throw on a beam whose attribute cannot be read, so the ID is
                // printed empty instead.
                id = attribute.GetBeamId();
            }
            catch (InvalidAttributeException)
            {
                id = null;
            }

            return $"Aluminum Beam: Component {Component}, ID {id}";
        }

        #endregion Equals, GetHashCode, ToString
    }
}
