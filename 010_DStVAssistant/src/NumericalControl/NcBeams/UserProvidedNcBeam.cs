/*
 * Wraps a body whose NC data is supplied by the user, either already stored on the body as an
 * NCAttribute or passed in to build one. Coordinates, type and every dimension are read from that
 * attribute rather than measured from geometry. Part data such as material and position number is
 * filled from the owning part and active assembly at construction. Signatures, markings and custom
 * properties come from the owning component's features and document.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using DStVAssistant.NumericalControl.Markings;
using DStVAssistant.NumericalControl.Signatures;
using Zenledex.Core.Common.Geometry;
using Zenledex.Core.CompatibilityLayer.Geometry;
using Zenledex.Core.Numerics;
using static Zenledex.Core.Solidworks;
using Zenledex.Core.Wrapper;
using Zenledex.Core.Wrapper.Sketches;
using Zenledex.MetaData.PositionNumbers;
using Zenledex.NumericalControl.DSTV.BeamHandling;
using Zenledex.NumericalControl.DSTV.Document;
using Component = Zenledex.Core.Wrapper.Component;

namespace DStVAssistant.NumericalControl.NcBeams
{
    public class UserProvidedNcBeam : INcBeam, ICustomPropertyProvider
    {
        private readonly Body solidBody;
        private readonly Component owningComponent;
        private readonly NCAttribute ncAttribute;

        /// <summary>
        /// Reads dimensions already stored on the body and throws ArgumentException when the body
        /// carries no NC attribute.
        /// </summary>
        public UserProvidedNcBeam(Component owningComponent, Body solidBody, uint quantity)
        {
            this.owningComponent = owningComponent ?? throw new ArgumentNullException(nameof(owningComponent));
            this.solidBody = solidBody ?? throw new ArgumentNullException(nameof(solidBody));

            if (!NCAttribute.HasNCAttribute(solidBody))
            {
                throw new ArgumentException("No user data found on body", nameof(solidBody));
            }

            this.ncAttribute = new NCAttribute(owningComponent, solidBody);

            PartData = new PartData();
            PartData.DrawingNumber = "";
            // Material is taken from the part's "default" configuration, and drawing and order
            // numbers are left blank.
            PartData.Material = ((PartDoc)owningComponent.GetModelDoc()).GetMaterialName("default");
            PartData.OrderNumber = "";
            // The position number is the one assigned to this component within the active
            // assembly, formatted with the invariant culture so digits do not vary with locale.
            PartData.PositionNumber = Manager.GetAssignedNumberInAssembly(owningComponent, ActiveAssembly).ToString(CultureInfo.InvariantCulture);
            PartData.Quantity = quantity;
        }

        /// <summary>
        /// Builds the attribute from the given coordinate system, dimensions and beam type instead
        /// of requiring one on the body; part data is filled exactly as in the other constructor.
        /// </summary>
        public UserProvidedNcBeam(Component owningComponent, Body solidBody, CoordinateSystem coordinateSystem, NCAttribute.UserProvidedDimensions dimensions, NcBeamType beamType, uint quantity)
        {
            this.solidBody = solidBody ?? throw new ArgumentNullException(nameof(solidBody));
            this.owningComponent = owningComponent ?? throw new ArgumentNullException(nameof(owningComponent));
            this.ncAttribute = new NCAttribute(owningComponent, solidBody, coordinateSystem, dimensions, beamType);

            PartData = new PartData();
            PartData.DrawingNumber = "";
            PartData.Material = ((PartDoc)owningComponent.GetModelDoc()).GetMaterialName("default");
            PartData.OrderNumber = "";
            PartData.PositionNumber = Manager.GetAssignedNumberInAssembly(owningComponent, ActiveAssembly).ToString(CultureInfo.InvariantCulture);
            PartData.Quantity = quantity;
        }

        /// <summary>
        /// Public mutable field that GetPartData returns directly, so changes made through either
        /// are seen by the other.
        /// </summary>
        public PartData PartData;

        public CoordinateSystem NcCoordinates => ncAttribute.Coordinates;

        public IBody BeamBody => new CommonBody(solidBody);

        public string ProfileSize => ncAttribute.UserDimensions.ProfileSize;

        public NcBeamType TypeAbbreviation => ncAttribute.BeamType;

        public double Width => ncAttribute.UserDimensions.Width;

        public double Height => ncAttribute.UserDimensions.Height;

        public double Length => ncAttribute.UserDimensions.Length;

        public double FlangeThickness => ncAttribute.UserDimensions.FlangeThickness;

        public double WebThickness => ncAttribute.UserDimensions.WebThickness;

        public double Radius => ncAttribute.UserDimensions.Radius;

        public (double, double) StartMiterAngles => ncAttribute.UserDimensions.StartMiterAngles;

        public (double, double) EndMiterAngles => ncAttribute.UserDimensions.EndMiterAngles;

        public double WeightPerMeter => ncAttribute.UserDimensions.WeightPerMeter;

        /// <summary>
        /// Always zero for user-provided beams; no area is derived from the body.
        /// </summary>
        public double CoatingArea
        {
            get => 0;
        }

        /// <summary>
        /// Four null entries, unlike the plate's empty strings, so consumers must tolerate nulls.
        /// </summary>
        public string[] PartInfo { get; } = new string[4];

        public PartData GetPartData()
        {
            return PartData;
        }

        public string GetCustomProperty(string key)
        {
            return owningComponent.GetModelDoc().GetCustomPropertyManager("").GetStringPropertyOrEmpty(key);
        }
        
        public List<ISignatureElement> GetSignatures()
        {
            // Features of the owning component that are valid signature sketches are returned; the
            // wrapped body itself contributes none.
            return owningComponent.GetFeatures().Select(feat => feat.GetAsSpecificFeature<Sketch>())
                .Where(sketch => sketch != null && SignatureSketch.Validate(sketch, out _, out _))
                .Select(sketch => new SignatureSketch(sketch) as ISignatureElement).ToList();
        }

        public List<IMarkingElement> GetMarkings()
        {
            return owningComponent.GetFeatures().Select(feat => feat.GetAsSpecificFeature<Sketch>())
                .Where(sketch => sketch != null && MarkingSketch.Validate(sketch, out _, out _))
                .Select(sketch => new MarkingSketch(sketch) as IMarkingElement).ToList();
        }
    }
}
