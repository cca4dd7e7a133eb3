/*
 * Test doubles for a beam and its signature texts. FakeBeam holds values that a test sets, and its
 * getter methods return them. FakeSignature holds a text placement that Transform moves with a
 * matrix.
 */
using System.Collections.Generic;
using Zenledex.Core.Common.Geometry;
using Zenledex.Core.Numerics;
using Zenledex.NumericalControl.DSTV.BeamHandling;
using Zenledex.NumericalControl.DSTV.Document;

namespace NumericalControl.Tests
{
    /// <summary>A beam as a CAD model gives it to the NC writer: body in NC coordinates, profile data, part data.</summary>
    internal class FakeBeam : INcBeam
    {
        /// <summary>
        /// Identity frame: the X, Y and Z unit axes at the origin. It has no setter, so every
        /// FakeBeam uses it.
        /// </summary>
        public CoordinateSystem NcCoordinates { get; } = new CoordinateSystem(Vector.UnitX, Vector.UnitY, Vector.UnitZ, Point.Zero);
        public IBody BeamBody { get; set; }
        public string ProfileSize { get; set; }
        public NcBeamType TypeAbbreviation { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public double Length { get; set; }
        public double FlangeThickness { get; set; }
        public double WebThickness { get; set; }
        public double Radius { get; set; }
        public (double startMiterWeb, double startMiterFlange) StartMiterAngles { get; set; }
        public (double endMiterWeb, double endMiterFlange) EndMiterAngles { get; set; }
        public double WeightPerMeter { get; set; }
        public double CoatingArea { get; set; }
        /// <summary>
        /// PartInfo, PartData and Signatures start as empty instances, so a test that sets only
        /// geometry still gets non-null values from the getters.
        /// </summary>
        public string[] PartInfo { get; set; } = new string[0];
        public PartData PartData { get; set; } = new PartData();
        public List<ISignatureElement> Signatures { get; set; } = new List<ISignatureElement>();

        /// <summary>
        /// GetPartData and GetSignatures return the stored instances themselves, so changes a
        /// caller makes to them also show in the properties.
        /// </summary>
        public PartData GetPartData() => PartData;
        public List<ISignatureElement> GetSignatures() => Signatures;
        /// <summary>
        /// GetMarkings builds a new empty list on each call, so the beam never has markings.
        /// </summary>
        public List<IMarkingElement> GetMarkings() => new List<IMarkingElement>();
    }

    internal class FakeSignature : ISignatureElement
    {
        public string Text { get; set; }
        public Vector Orientation { get; set; } = Vector.UnitX;
        public Point Position { get; set; }
        public Vector Normal { get; set; } = Vector.UnitZ;
        public double TextHeight { get; set; }

        /// <summary>
        /// Moves the placement with the matrix. Position is transformed as a point, while
        /// Orientation and Normal are transformed as vectors, which the numerics tests show ignore
        /// translation. Text and TextHeight stay unchanged.
        /// </summary>
        public void Transform(Matrix matrix)
        {
            Position = Position.Transform(matrix);
            Orientation = Orientation.Transform(matrix);
            Normal = Normal.Transform(matrix);
        }
    }
}
