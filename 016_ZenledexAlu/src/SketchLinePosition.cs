using System;
using System.Xml.Linq;
using Zenledex.Core;
using Zenledex.Core.Enums;
using Zenledex.Core.ModelObjects;
using Zenledex.Core.Numerics;

namespace Zenledex.Alu
{
    /// <summary>
    /// A sketch line based position.
    /// </summary>
    public class SketchLinePosition : IPositionSource, IEquatable<SketchLinePosition>
    {
        /// <summary>
        /// The identifier of the persist ref XML element.
        /// </summary>
        private const string PersistRefKey = "PersistRef";

        /// <summary>
        /// The identifier of the assembly UID XML element.
        /// </summary>
        private const string AssemblyUidKey = "AssemblyUid";

        /// <summary>
        /// The identifier of the base coordinates XML element.
        /// </summary>
        private const string BaseCoordsKey = "BaseCoords";

        /// <summary>
        /// The type identifier of this instance.
        /// </summary>
        internal const string TypeKey = nameof(SketchLinePosition);

        /// <summary>
        /// Gets the assembly containing the sketch line.
        /// </summary>
        public AluAssembly Assembly { get; }

        /// <summary>
        /// Gets the sketch line which represents the beam path of the aluminum beam.
        /// </summary>
        public ISketchLine SketchLine { get; }

        /// <summary>
        /// Gets the base coordinate system which is rotated so that its Z axis coincides
        /// with the Z axis of the sketch line context + the cross-section profile orientation.
        /// </summary>
        /// <value>
        /// The base coordinate system.
        /// </value>
        public CoordinateSystem BaseCoords { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SketchLinePosition"/> class.
        /// </summary>
        /// <param name="sketchLine">The sketch line.</param>
        /// <param name="baseCoords">The base coords.</param>
        /// <exception cref="ArgumentNullException">The sketch line must not be null.</exception>
        /// <exception cref="ArgumentException">The base coordinates must be right-handed and the context
        /// of the sketch line cannot be the root assembly.</exception>
        public SketchLinePosition(ISketchLine sketchLine, CoordinateSystem baseCoords)
        {
            SketchLine = sketchLine ?? throw new ArgumentNullException(nameof(sketchLine));
            BaseCoords = baseCoords;
            // The sketch line's context must be an assembly, so lines in any other model type are
            // rejected.
            IModel model = sketchLine.GetContext();
            if (model.GetModelType() != ModelType.Assembly)
                throw new ArgumentException(InternalStrings.ObjectContextNotAssembly);
            Assembly = new AluAssembly((IAssemblyModel)model);

            // The axes count as right-handed when X × Y is unit length (within 1E-6) and its dot
            // product with Z is 1. For example, X=(1,0,0) and Y=(0,1,0) give (0,0,1); with
            // Z=(0,0,-1) the dot product is -1, so the axes are rejected.
            Vector cross = baseCoords.XAxis.Cross(baseCoords.YAxis);
            bool xcheck = Math.Abs(cross.Length() - 1) < 1E-6;
            bool zcheck = Math.Abs(cross.Dot(baseCoords.ZAxis) - 1) < 1E-6;
            if (!(xcheck && zcheck))
                throw new ArgumentException(InternalStrings.CoordsNotRightHanded);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SketchLinePosition"/> class.
        /// </summary>
        /// <param name="xml">XML representation.</param>
        /// <param name="currentAssembly">The current assembly.</param>
        /// <exception cref="ArgumentNullException">The xml element must not be null.</exception>
        /// <exception cref="ArgumentException">The XML does not represent a valid sketch line.</exception>
        /// <exception cref="AssemblyNotFoundException">The assembly stored in the XML does not exist.</exception>
        internal SketchLinePosition(XElement xml, AluAssembly currentAssembly)
        {
            if (xml == null)
                throw new ArgumentNullException(nameof(xml));
            if (currentAssembly == null)
                throw new ArgumentNullException(nameof(currentAssembly));

            // A missing element makes .Value throw NullReferenceException, and bad GUID or matrix
            // text throws FormatException. Both are rethrown as ArgumentException.
            // AssemblyNotFoundException is not caught and reaches the caller unchanged.
            try
            {
                string uidStr = xml.Element(AssemblyUidKey).Value;
                Guid assemblyUid = new Guid(uidStr);
                // The stored UID is resolved through the current assembly, and the sketch line is
                // then restored within that assembly's model.
                Assembly = currentAssembly.GetAssemblyByUid(assemblyUid);
                if (Assembly == null)
                    throw new AssemblyNotFoundException(assemblyUid);

                string persistRefStr = xml.Element(PersistRefKey).Value;
                SketchLine = (ISketchLine)Assembly.AssemblyModel.RestorePersistRef(persistRefStr);

                Matrix baseMatrix = Matrix.Parse(xml.Element(BaseCoordsKey).Value);
                BaseCoords = baseMatrix.GetCoordinateSystem();
            }
            catch (NullReferenceException ex)
            {
                throw new ArgumentException(InternalStrings.XmlNoSketchLine, ex);
            }
            catch (FormatException ex)
            {
                throw new ArgumentException(InternalStrings.XmlNoSketchLine, ex);
            }
            catch (ArgumentNullException ex)
            {
                throw new ArgumentException(InternalStrings.XmlNoSketchLine, ex);
            }
        }

        /// <summary>
        /// Gets the position based on this instance's configuration.
        /// </summary>
        /// <param name="targetAssembly">The target assembly.</param>
        /// <returns>A <see cref="Position" />.</returns>
        public Position GetPosition(AluAssembly targetAssembly = null)
        {
            // With no target assembly, the identity is kept, so the position stays in the
            // coordinates of the sketch line's own assembly.
            Matrix targetMatrix = Matrix.Identity;
            if (targetAssembly != null)
            {
                // This may assign a new UID to the assembly if it has none yet.
                Guid assemblyUid = Assembly.GetOrCreateUid();
                IComponent assemblyComp = targetAssembly.GetComponentByUid(assemblyUid);
                if (assemblyComp == null)
                    throw new AssemblyNotFoundException(assemblyUid);

                // The root component keeps the identity, because only subassemblies add their
                // transform.
                if (!assemblyComp.IsRoot())
                    targetMatrix = assemblyComp.GetTransform();
            }

            (Point startPoint, Point endPoint) = SketchLine.GetPoints();
            // The beam length is the straight distance between the line's end points, and the
            // beam's Z axis runs from start to end.
            Vector path = endPoint.Subtract(startPoint);
            double length = path.Length();
            Vector zAxis = path.Normalize();
            // X is base Y × Z. For example, base Y=(0,1,0) and Z=(1,0,0) give X=(0,0,-1), and then
            // Y=Z × X=(0,1,0), so the profile keeps its base Y. When Z is parallel to base Y the
            // cross product vanishes, so base X is used instead.
            Vector xAxis = BaseCoords.YAxis.Cross(zAxis);
            if (xAxis.Length() < 1E-6)
                xAxis = BaseCoords.XAxis;
            xAxis = xAxis.Normalize();
            Vector yAxis = zAxis.Cross(xAxis);

            Matrix matrix = new Matrix(xAxis, yAxis, zAxis, startPoint);
            // The local frame at the start point is multiplied by the component transform, which
            // places it in the target assembly's coordinates.
            return new Position(matrix.Multiply(targetMatrix).GetCoordinateSystem(), length);
        }

        /// <summary>
        /// Converts this instance to XML.
        /// </summary>
        /// <returns>An <see cref="XElement"/> that represents this instance.</returns>
        public XElement ToXml()
        {
            // Creating the UID here means the assembly can be found again by the XML constructor.
            Guid assemblyUid = Assembly.GetOrCreateUid();
            return new XElement("PositionSource",
                new XAttribute("Type", TypeKey),
                new XElement(PersistRefKey, SketchLine.GetPersistRef()),
                new XElement(AssemblyUidKey, assemblyUid.ToString()),
                new XElement(BaseCoordsKey, BaseCoords.ToMatrix().ToString()));
        }

        #region IEquatable<SketchLinePosition>

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <returns>
        /// true if the current object is equal to the parameter; otherwise, false.
        /// </returns>
        /// <param name="other">An object to compare with this object.</param>
        public bool Equals(SketchLinePosition other)
            => other != null && ((IEquatable<IModelObject>)SketchLine).Equals(other.SketchLine);

        #endregion

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <returns>
        /// true if the specified object  is equal to the current object; otherwise, false.
        /// </returns>
        /// <param name="obj">The object to compare with the current object. </param>
        public override bool Equals(object obj) => Equals(obj as SketchLinePosition);

        /// <summary>
        /// Serves as a hash function for a particular type. 
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object" />.
        /// </returns>
        public override int GetHashCode() => SketchLine.GetHashCode();
    }
}
