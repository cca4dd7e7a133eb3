using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Globalization;

using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper;
using Zenledex.Core.Wrapper.Base;
using Zenledex.Core.Wrapper.Entities;
using Zenledex.Part.NewBeam;
using Zenledex.Types.Beams;

namespace Zenledex.Part.NewBeam {
    /// <summary>
    /// A modifier for a <see cref="Beam"/>'s <see cref="Profile"/> and <see cref="FabricationPart"/>.
    /// </summary>
    public class BeamOffset {
        private ParallelOffset parallelOffset;
        private Face upFace;

        /// <summary>
        /// How the construction plane orientation will be changed, similar to <see cref="ModelGeometryFeature.ParallelPlaneOffset"/> and <see cref="ConstructionPlane.CreateParallelPlane(double, ParallelOffset)"/>.
        /// </summary>
        public ParallelOffset ParallelOffset {
            get {
                return this.parallelOffset;
            }
            set {
                // Enum.IsDefined rejects undefined values such as casts from arbitrary integers,
                // so ToAttributeData always writes a name that Enum.Parse can read back.
                if(!Enum.IsDefined(typeof(ParallelOffset), value)) {
                    throw new ArgumentOutOfRangeException(nameof(value));
                }
                this.parallelOffset = value;
            }
        }
        /// <summary>
        /// Angle in which the <see cref="ParallelOffset"/> will be applied, measured in degrees.
        /// </summary>
        /// <remarks>
        /// If <see cref="UpFace"/> is <see langword="null"/>, this is measured chirally around the face normal.
        /// This means positive values will rotate *clockwise*, if you are looking at the origin from the normal vector.
        /// The angle affects <see cref="BeamPosition.Z"/>, with a rotation of 0 and <see cref="ParallelOffset.FrontDown"/>, the <see cref="BeamPosition.Y"/> vector is used.
        /// 
        /// If <see cref="UpFace"/> is <em>not</em> <see langword="null"/>, instead an axis relative to this one will be rotated parallel to the face.
        /// Since this rotation is applied **before** all flips, these will **not** affect the final result, i.e. you can not rotate the profile 180° from its cross-section position, but you can achieve that with the <see cref="ParallelOffset"/>.
        /// </remarks>
        public double Rotation { get; set; }
        /// <summary>
        /// Offset for the start of the beam along its construction line direction measured in millimeters.
        /// </summary>
        public double StartLengthOffset { get; set; }
        /// <summary>
        /// Offset for the end of the beam along its construction line direction measured in millimeters.
        /// </summary>
        public double EndLengthOffset { get; set; }
        /// <summary>
        /// Face used to calculate an additional orientation shift.
        /// </summary>
        /// <remarks>
        /// <see cref="Profile.YVector"/> (and thus <see cref="Profile.BackOffset"/>) are changed relative to this face before anything else happens, <see cref="Rotation"/> is ignored.
        /// The face will not be kept, the <see cref="IPersistObject.GetHandle">handles</see> are saved in the associated <see cref="ModelGeometry"/>.
        /// </remarks>
        public Face UpFace {
            get {
                return this.upFace;
            }
            set {
                if(value == null) {
                    this.upFace = null;
                    this.UpPlane = null;
                } else {
                    // A planar face is required because UpPlane is taken from it; a non-planar
                    // face throws before any field changes.
                    if(!value.GetSurface().IsPlane) {
                        throw new ArgumentException("The face is not planar.");
                    }
                    this.upFace = value;
                    if(!this.upFace.IsSafe) {
                        // The face is turned into a safe entity so it can be stored through
                        // PersistReference in ToAttributeData.
                        this.upFace.MakeSafeEntity();
                    }
                    // UpPlane is kept in step with upFace; both are set together or both cleared.
                    this.UpPlane = this.upFace.GetPlane();
                }
            }
        }
        /// <summary>
        /// The <see cref="Plane"/> of the <see cref="UpFace"/>, <c>null</c> if <see cref="UpFace"/> is null.
        /// </summary>
        public Plane? UpPlane { get; private set; }


        public Dictionary<string, string> ToAttributeData() {
            CultureInfo ci = CultureInfo.InvariantCulture;
            // The Reset values are written only; Parse never reads them. ResetStartOffset is
            // negated and ResetEndOffset is not, e.g. offsets 10 and 20 give -10 and 20.
            Dictionary<string, string> result = new Dictionary<string, string> {
                ["Parallel"] = this.parallelOffset.ToString(),
                ["StartLengthOffset"] = this.StartLengthOffset.ToString(ci),
                ["EndLengthOffset"] = this.EndLengthOffset.ToString(ci),
                ["Angle"] = this.Rotation.ToString(ci),
                ["ResetStartOffset"] = (-this.StartLengthOffset).ToString(ci),
                ["ResetEndOffset"] = this.EndLengthOffset.ToString(ci)
            };
            // The face is stored only as a hex PersistReference; without a face the key is left
            // out, and Parse then leaves UpFace null.
            if(this.upFace != null) {
                PersistReference faceRef = PersistReference.Create(this.upFace);
                result["OptionalFace"] = faceRef.ToHexString();
            }
            return result;
        }

        public static BeamOffset Parse(Dictionary<string, string> data) {
            if(data == null) {
                throw new ArgumentNullException(nameof(data));
            }
            BeamOffset result = new BeamOffset();
            CultureInfo ci = CultureInfo.InvariantCulture;
            NumberStyles ns = NumberStyles.Float;
            // A combined "StartOffset" vector takes precedence; only its Z, the length along the
            // line, is used, while ConstructionOffset reads X and Y from the same entry.
            if(data.TryGetValue("StartOffset", out string startOffsetData)) {
                Vector startOffset = Vector.Parse(startOffsetData);
                result.StartLengthOffset = startOffset.Z;
            } else {
                result.StartLengthOffset = double.Parse(data["StartLengthOffset"], ns, ci);
            }
            if(data.TryGetValue("EndOffset", out string endOffsetData)) {
                Vector endOffset = Vector.Parse(endOffsetData);
                result.EndLengthOffset = endOffset.Z;
            } else {
                result.EndLengthOffset = double.Parse(data["EndLengthOffset"], ns, ci);
            }
            if(data.TryGetValue("OptionalFace", out string faceRefData)) {
                PersistReference faceRef = PersistReference.FromHexString(faceRefData);
                // Assigning through UpFace reruns the planar check and recomputes UpPlane, so a
                // stored reference to a non-planar face throws here.
                result.UpFace = faceRef.GetObject<Face>();
            }
            // "Parallel" must hold an enum name or number; assigning through the property rejects
            // a number that is not defined in the enum.
            result.ParallelOffset = (ParallelOffset)Enum.Parse(typeof(ParallelOffset), data["Parallel"]);
            result.Rotation = double.Parse(data["Angle"], ns, ci);
            return result;
        }
    }
}
