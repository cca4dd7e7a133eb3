/*
 * Wraps an assembly component holding a straight beam and keeps its model in step with a
 * construction line, a profile identifier and offsets, all stored in a BeamAttribute. Creating or
 * changing a beam writes profile dimensions into the Profil sketch, the length into SystemAchse
 * and the start and end extensions into ProfilAchse. It also places the component with the frame
 * from BeamOffsets, copies user properties, and then persists the attribute with WriteXmlTree. The
 * loading constructor only reads an existing attribute. Update reapplies placement and length
 * after the construction line changes, and failures to set sketch dimensions raise
 * LoggedException.
 */
using Zenledex.Core;
using Zenledex.Core.Common.Steel;
using Zenledex.Core.ErrorHandling;
using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper;
using Zenledex.Core.Wrapper.Entities;
using Zenledex.Part.Connections;
using Zenledex.Part.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using static Zenledex.Core.Solidworks;

namespace Zenledex.Part.Beams.Allarel
{
    public class BeamPart : BasePart, IUpdateable
    {
        /// <summary>
        /// Set only by the loading constructor when reportMissingTemplate is true; it is true when
        /// the identifier's base dimensions are empty.
        /// </summary>
        public readonly bool TemplateMissing;

        private BeamAttribute BeamAttribute { get; }

        /// <summary>
        /// These properties read through BeamAttribute, so they reflect SetIdentifier, SetOffsets
        /// and ChangeConstructionLine at once.
        /// </summary>
        public IConstructionLine ConstructionLine => BeamAttribute.ConstructionLine;
        public bool ConstructionLineLoadingFailed => BeamAttribute.ConstructionLineLoadingFailed;
        public bool OrientationFailed => BeamAttribute.OrientationFailed;
        public BeamIdentifier Identifier => BeamAttribute.Identifier;
        public BeamOffsets Offsets => BeamAttribute.Offsets;

        public BeamPart(IConstructionLine line, BeamIdentifier identifier, BeamOffsets offsets, string assemblyUid)
            : base(identifier.GetProfileTemplatePath(), CreateUniqueName(identifier.GetSizeAsValidName()), "KlBeam", assemblyUid, null)
        {
            // The attribute must exist before the steps below, since each later call reads the
            // line, identifier or offsets through it. WriteXmlTree comes last so the stored state
            // matches what was applied.
            this.BeamAttribute = new BeamAttribute(this.Component, line, identifier, offsets);
            SetBeamLength();
            SetDimensionValues();
            SetStartEndLengthOffset();
            SetComponentTransform();
            SetUserProperties();
            this.BeamAttribute.WriteXmlTree();
        }

        public BeamPart(Component component, bool ignoreMissingConstructionLine = false, bool reportMissingTemplate = false) : base(component)
        {
            // Only reads the stored state; nothing in the model is changed here.
            this.BeamAttribute = new BeamAttribute(this.Component, ignoreMissingConstructionLine);

            if (reportMissingTemplate)
            {
                this.TemplateMissing = this.Identifier.BaseDimensions.Dimensions.Count == 0;
            }
        }

        /// <summary> Creates a duplicate of this beam part. </summary>
        public BeamPart CopyBeam()
        {
            var uniqueName = CreateUniqueName(this.Identifier.GetSizeAsValidName());
            // The copy gets a fresh unique name and is loaded through the reading constructor with
            // its defaults, so its TemplateMissing stays false.
            return new BeamPart(CopyComponent(uniqueName));
        }

        public void ChangeSize(string size)
        {
            // An exact, case-sensitive match returns early. Any other string rewrites dimensions,
            // placement, name and properties, while length and end extensions are left as they
            // were.
            if (size.Equals(Identifier.Size, StringComparison.Ordinal)) { return; }

            var newIdent = new BeamIdentifier(Identifier.Region, Identifier.Type, Identifier.Series, size);

            BeamAttribute.SetIdentifier(newIdent);

            SetDimensionValues();
            SetComponentTransform();
            Component.Name = CreateUniqueName(newIdent.GetSizeAsValidName());
            SetUserProperties();
            BeamAttribute.WriteXmlTree();
        }

        public void Change(BeamIdentifier identifier, BeamOffsets offsets, bool inSub)
        {
            // Only the size and the offsets other than FlipStartToEnd may change here; a different
            // region, type, series or flip throws.
            if (Identifier.Region != identifier.Region ||
                Identifier.Type != identifier.Type ||
                Identifier.Series != identifier.Series ||
                Offsets.FlipStartToEnd != offsets.FlipStartToEnd)
            {
                throw new InvalidOperationException();
            }

            // The old identifier is kept so the profile and name are rewritten only when the size
            // actually changed.
            var oldIdent = Identifier;

            BeamAttribute.SetIdentifier(identifier);
            BeamAttribute.SetOffsets(offsets);

            if (oldIdent.Size != identifier.Size)
            {
                SetDimensionValues();
                Component.Name = CreateUniqueName(Identifier.GetSizeAsValidName());
            }

            // End extensions are always rewritten because the new offsets may carry different Z
            // components.
            SetStartEndLengthOffset();

            // Inside an activated sub-assembly the same frame matrix is applied with the
            // sub-assembly call instead of SetComponentTransform.
            if (inSub)
            {
                Matrix mat = this.Offsets.GetBeamCoordinateSystem(this.ConstructionLine, this.Identifier.Dimensions).ToMatrix();
                this.Component.SetTransformationInActivatedSubAssembly(mat);
            }
            else
            {
                SetComponentTransform();
            }

            SetUserProperties();
            BeamAttribute.WriteXmlTree();
        }

        public void Update()
        {
            // Without a construction line there is nothing to place or measure, so the beam is
            // left as it is.
            if (ConstructionLine is not null)
            {
                SetComponentTransform();
                SetBeamLength();
            }
        }

        public void PreChangeConstructionLine(IConstructionLine line)
        {
            // Only swaps the stored line; placement and length are not recomputed until Update or
            // another change call.
            BeamAttribute.ChangeConstructionLine(line);
        }

        public void ChangeConstructionLine(IConstructionLine line)
        {
            // An equal line skips all work, including the change of the stored line.
            if (line.Equals(ConstructionLine)) { return; }

            BeamAttribute.ChangeConstructionLine(line);

            SetComponentTransform();
            SetBeamLength();
        }

        public void ChangeConstructionLineInSub(IConstructionLine line)
        {
            if (line.Equals(ConstructionLine)) { return; }
            BeamAttribute.ChangeConstructionLine(line);

            Matrix mat = this.Offsets.GetBeamCoordinateSystem(this.ConstructionLine, this.Identifier.Dimensions).ToMatrix();
            this.Component.SetTransformationInActivatedSubAssembly(mat);
            SetBeamLength();
        }

        private void SetComponentTransform()
        {
            // BeamTransformation computes the same matrix without applying it.
            var cordsys = Offsets.GetBeamCoordinateSystem(ConstructionLine, Identifier.Dimensions);
            var mat = cordsys.ToMatrix();
            Component.SetTransformInEditTarget(mat);
        }

        public Matrix BeamTransformation
        {
            get
            {
                var cordsys = Offsets.GetBeamCoordinateSystem(ConstructionLine, Identifier.Dimensions);
                return cordsys.ToMatrix();
            }
        }

        private void SetUserProperties()
        {
            var custMan = this.Component.GetModelDoc().GetCustomPropertyManager("");

            foreach (var userProp in Identifier.BaseDimensions.UserProperties)
            {
                custMan.AddStringProperty(userProp.Key, userProp.Value);
            }
        }

        private void SetBeamLength()
        {
            var (startPoint, endPoint) = Offsets.GetXYOffsetEndPoints(ConstructionLine);
            // The length is the distance between the side-shifted end points, so Z offsets play no
            // part. For example, a line of length 2 with start offset (0, 0.1) and end offset (0,
            // 0) gives √(4 + 0.01) ≈ 2.0025.
            var length = (endPoint - startPoint).Length();

            var lengthwasSet = SetSketchDimensions("SystemAchse", "D", length, false);

            if (!lengthwasSet) throw new LoggedException("Could not set the beam length");
        }

        private void SetDimensionValues()
        {
            var dimensions = Identifier.BaseDimensions.Dimensions;

            var dimensionWasSet = SetSketchDimensions("Profil", dimensions, false);
            if (!dimensionWasSet) throw new LoggedException("Could not set dimension values");

            // The model is rebuilt after the profile values are written and before the sheet-metal
            // and pattern features are adjusted.
            Component.GetModelDoc().ForceRebuildAll();

            // Sheet thickness goes to each sheet-metal feature of the component, and the bend
            // radius falls back to 0.0 when Biegeradius is absent.
            if (dimensions.ContainsKey("Blechdicke"))
            {
                foreach (var comp in Component.GetSheetMetalFeatures())
                {
                    comp.SetSheetThickness(dimensions["Blechdicke"], ActiveAssembly, Component,
                        dimensions.ContainsKey("Biegeradius") ? dimensions["Biegeradius"] : 0.0);
                }

            }

            // KWS profiles also drive a linear pattern. Both Breite and D1 must be present, or the
            // dictionary lookup throws, and D1 is multiplied by 1000 before it is set.
            if (Identifier.Type == BeamType.KWS)
            {
                SetFeatureDimension("Lineares Muster1", "D3", dimensions["Breite"], false);
                SetFeatureDimension("Lineares Muster1", "D1", dimensions["D1"] * 1000, false);
            }
        }

        private void SetStartEndLengthOffset()
        {
            /* Offsets
             * - OS0
             * - OSX0
             * - OSY0
             * - OS1
             * - OSX1
             * - OSY1
             * - OE0
             * - OEX0
             * - OEY0
             * - OE1
             * - OEX1
             * - OEY1
             */


            // OS = len from zero to str offs
            var OS = -Offsets.StartOffset.Z;
            // The start Z is negated, while the end Z is used as it is.
            var OE = Offsets.EndOffset.Z;

            // value for when os < 0, then OS0 = mm val
            var OS0 = OS >= 0 ? 0.01 : Math.Abs(OS) + 0.01;

            // Each pair splits a signed offset into two values of at least 0.01: a positive value
            // plus 0.01 goes to the …1 entry, and a negative one's magnitude plus 0.01 to the …0
            // entry. For example, StartOffset.Z = 0.05 gives OS = -0.05, OS0 = 0.06 and OS1 =
            // 0.01, and EndOffset.Z = 0.02 gives OE0 = 0.01 and OE1 = 0.03. Zero gives 0.01 for
            // both.
            var OS1 = OS >= 0 ? OS + 0.01 : 0.01;

            var OE0 = OE >= 0 ? 0.01 : Math.Abs(OE) + 0.01;

            var OE1 = OE >= 0 ? OE + 0.01 : 0.01;


            // The X and Y variants of each entry carry the same value as the base entry.
            var offsetPointDict = new Dictionary<string, double>()
            {
                // OS0;OSX0;OSY0
                { "OS0", OS0 },
                { "OSX0", OS0 },
                { "OSY0", OS0 },

                // OS1;OSX1;OSY1
                { "OS1", OS1 },
                { "OSX1", OS1 },
                { "OSY1", OS1 },

                // OE0;OEX0;OEY0
                { "OE0", OE0 },
                { "OEX0", OE0 },
                { "OEY0", OE0 },

                // OE1;OEX1;OEY1
                { "OE1", OE1 },
                { "OEX1", OE1 },
                { "OEY1", OE1 },
            };


            var wasSet = SetSketchDimensions("ProfilAchse", offsetPointDict, false);

            if (!wasSet) throw new LoggedException("Could not set startEndOffset values");
        }

        private static string CreateUniqueName(string name)
        {
            // A new GUID suffix makes every call return a different name, even for the same size.
            return $"{name}_{Guid.NewGuid()}";
        }
    }
}
