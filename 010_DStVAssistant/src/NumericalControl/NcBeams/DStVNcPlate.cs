/*
 * Presents a sheet-metal plate as an NC beam of type B, so plates can be exported by the same DSTV
 * writer as profiles. Dimensions come from the plate's measurements, and anything a plate cannot
 * have, such as flanges, radius or miters, is reported as zero. Signatures, markings and custom
 * properties are read from the plate's component. Thread data is collected by resolving each
 * cosmetic thread's edge to a circle. The part data starts empty and is meant to be filled through
 * the internal setter before GetPartData is read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DStVAssistant.NumericalControl.Markings;
using DStVAssistant.NumericalControl.Signatures;
using Zenledex.Core.Common.Geometry;
using Zenledex.Core.CompatibilityLayer.Geometry;
using Zenledex.Core.Numerics;
using static Zenledex.Core.Solidworks;
using Zenledex.Core.Wrapper;
using Zenledex.Core.Wrapper.Entities;
using Zenledex.Core.Wrapper.FeatureData;
using Zenledex.Core.Wrapper.Sketches;
using Zenledex.NumericalControl.DSTV.BeamHandling;
using Zenledex.NumericalControl.DSTV.Document;
using Zenledex.Part;

namespace DStVAssistant.NumericalControl.NcBeams
{
    public class DStVNcPlate : INcBeam, ICustomPropertyProvider
    {
        private readonly Plate plate;
        private readonly bool usePartLevelBody;
        /// <summary>
        /// Starts as an empty PartData, so GetPartData never returns null unless the internal
        /// setter assigns null.
        /// </summary>
        internal PartData NcPartData { get; set; } = new PartData();

        public DStVNcPlate(Plate plate, bool usePartLevelBody)
        {
            this.plate = plate ?? throw new ArgumentNullException(nameof(plate));
            this.usePartLevelBody = usePartLevelBody;
        }

        /// <summary>
        /// Uses the world axes at the origin, so NC coordinates equal model coordinates; a new
        /// instance is built on every read.
        /// </summary>
        public CoordinateSystem NcCoordinates => new CoordinateSystem(Vector.UnitX, Vector.UnitY, Vector.UnitZ, new Point(0, 0, 0));

        public IBody BeamBody
        {
            get
            {
                // if there is a construction step in the part, the SubComponents' part level bodies will have been consumed.
                // we only want to use part level bodies for ncBeams that are the result of a construction step
                if (!usePartLevelBody)
                {
                    return new CommonBody(plate.Component.GetBody());
                }
                else
                {
                    // Takes only the first body in the part context and ignores any further ones.
                    return new CommonBody(plate.Component.GetBodiesInPartContext()[0]);
                }
            }
        }

        /// <summary>
        /// Thickness is converted from meters to whole millimeters, for example 0.012 gives 12 and
        /// the profile string "B 12".
        /// </summary>
        public string ProfileSize => $"B {Convert.ToInt32(Math.Round(plate.GetThickness() * 1000))}";

        public NcBeamType TypeAbbreviation => NcBeamType.B;

        /// <summary>
        /// The plate's length is reported as Width and its width as Length, with the thickness
        /// serving as both Height and WebThickness.
        /// </summary>
        public double Width => plate.GetLength();

        public double Height => plate.GetThickness();

        public double Length => plate.GetWidth();

        public double FlangeThickness => 0;

        public double WebThickness => plate.GetThickness();

        public double Radius => 0;

        public (double, double) StartMiterAngles => (0, 0);

        public (double, double) EndMiterAngles => (0, 0);

        /// <summary>
        /// Mass per meter as width times thickness times a density of 7850; a 0.2 m by 0.01 m plate
        /// gives 0.002 × 7850 = 15.7.
        /// </summary>
        public double WeightPerMeter => Width * Height * 7850; // assuming steel

        /// <summary>
        /// Counts a single face of the plate only, width times length, with no edges or back face.
        /// </summary>
        public double CoatingArea => Width * Length;

        /// <summary>
        /// Four empty strings, not nulls, so writers reading the part info lines get blank text.
        /// </summary>
        public string[] PartInfo => new[] { "", "", "", "" };

        public PartData GetPartData()
        {
            return NcPartData;
        }

        public string GetCustomProperty(string key)
        {
            // The empty configuration name addresses the document-wide custom properties of the
            // plate's model.
            return plate.Component.GetModelDoc().GetCustomPropertyManager("").GetStringPropertyOrEmpty(key);
        }

        public List<ISignatureElement> GetSignatures()
        {
            // Every sketch feature of the component that passes SignatureSketch validation becomes
            // a signature, and non-sketch features are filtered out as null.
            return plate.Component.GetFeatures().Select(feat => feat.GetAsSpecificFeature<Sketch>())
                .Where(sketch => sketch != null && SignatureSketch.Validate(sketch, out _, out _))
                .Select(sketch => new SignatureSketch(sketch) as ISignatureElement).ToList();
        }

        public List<IMarkingElement> GetMarkings()
        {
            return plate.Component.GetFeatures().Select(feat => feat.GetAsSpecificFeature<Sketch>())
                .Where(sketch => sketch != null && MarkingSketch.Validate(sketch, out _, out _))
                .Select(sketch => new MarkingSketch(sketch) as IMarkingElement).ToList();
        }

        /// <summary>
        /// Each cosmetic thread's edge is resolved as a circle, giving the center and radius, and
        /// the diameter is twice that radius. Threads whose selections cannot be accessed, or whose
        /// processing throws, come back as null and are dropped by the final filter.
        /// </summary>
        public List<ThreadData> GetThreadData()
        {
            return CosmeticThreadData.GetAllCosmeticThreads(plate.Component).Select(cosmeticThreadData =>
            {
                try
                {
                    if (cosmeticThreadData.AccessSelections(ActiveDoc, plate.Component))
                    {
                        var (position, normal, radius) = cosmeticThreadData.Edge.GetCurve().GetCircleParams();
                        var threadData = new ThreadData();
                        threadData.Center = position;
                        threadData.Diameter = radius * 2;
                        // The normal is read from the edge's arc rather than taken from the circle
                        // parameters.
                        threadData.Normal = cosmeticThreadData.Edge.GetArcNormal();
                        cosmeticThreadData.ReleaseSelectionAccess();

                        return threadData;
                    }

                    return null;
                }
                catch (Exception e)
                {
                    return null;
                }
            }).Where(data => data != null).ToList();
        }
    }
}
