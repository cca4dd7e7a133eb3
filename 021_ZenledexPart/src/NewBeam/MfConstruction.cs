/*
 * Creates, repositions and deletes beam parts in the active Solidworks document. Each create path
 * resolves a template and BeamDimensions from an IBeamSource and creates a part. It then writes
 * the "Profil" dimensions and user properties and gets a BeamPosition, either given directly or
 * derived from a construction line by CalculatePosition. ApplyOffset rotates and shifts that
 * position; the part transform, the "SystemAchse" length and the "ProfilAchse" length offsets are
 * set before a BeamAttribute is written. The batch overloads load the template and dimensions once
 * and rebuild once after the loop. SetPosition reruns ApplyOffset on an existing beam, and Delete
 * removes beams plus WCA components they leave empty.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Zenledex.Core;
using Zenledex.Core.Common.Steel;
using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper;
using Zenledex.Part.BamfPart;
using Zenledex.Part.Geometry;
using Zenledex.Part.NewBeam.Dimensions;
using Zenledex.Part.WCAs;
using Zenledex.Types.Beams;
using CoordinateSystem = Zenledex.Core.Numerics.CoordinateSystem;
using Kl = Zenledex.Core.Numerics;

namespace Zenledex.Part.NewBeam
{
    public static class MfConstruction
    {
        #region Delete

        /// <summary>
        /// Deletes in two passes: first all beam components, then their WCA containers. The WCA
        /// list is built before anything is deleted and deduplicated by WcaComponent name, keeping
        /// the first. A container shared by several beams is therefore handled once.
        /// </summary>
        public static void Delete(IEnumerable<Beam> beams)
        {
            var components = beams.Select(b => b.Component).ToList();

            var wcas = components
                .Select(c => c.GetWCA())
                .Where(a => a != null)
                .GroupBy(a => a.WcaComponent.Name)
                .Select(g => g.First())
                .ToList();

            var doc = Solidworks.ActiveDoc;
            // Exit operating selected features
            doc.ClearSelection();

            // Select components to be deleted
            foreach (var comp in components)
            {
                SelectionManager.SelectById(comp.GetSelectByIDString(), "COMPONENT", true, 0);
            }

            // Delete selected components of whole assembly
            doc.DeleteSelection(true, true);

            // Exit operating selected features
            doc.ClearSelection();

            // Select components to be deleted
            foreach (var wca in wcas)
            {
                var wcaComp = wca.WcaComponent;
                // Checked only after the beams are gone, so a WCA is selected only if this
                // deletion left it with no children; containers still holding other components
                // stay.
                if (!wcaComp.GetChildren().Any())
                {
                    SelectionManager.SelectById(wcaComp.GetSelectByIDString(), "COMPONENT", true, 0);
                }
            }

            // Delete selected components of whole assembly
            doc.DeleteSelection(true, true);
        }

        #endregion


        #region SetPosition

        /// <summary>
        /// Repositions an existing beam at a caller-supplied position. Dimensions for the parallel
        /// offset are reloaded through the beam's stored BeamId. A null offset means a default
        /// BeamOffset, while position and beamSource are required.
        /// </summary>
        public static void SetPosition(Beam beam, BeamOffset offset, BeamPosition position, IBeamSource beamSource)
        {
            if (beam == null)
                throw new ArgumentNullException(nameof(beam));

            if (offset == null)
                offset = new BeamOffset();

            if (position == null)
                throw new ArgumentNullException(nameof(position));

            if (beamSource == null)
                throw new ArgumentNullException(nameof(beamSource));

            var dims = BeamDimensions.LoadDimensions(beam.Info.Id, beamSource);
            var transformed = ApplyOffset(position, dims, offset);
            beam.SetTransform(transformed.Coordinates.ToMatrix());
            // The "SystemAchse" dimension "D" carries the beam length, which ApplyOffset passes
            // through unchanged from the given position.
            beam.SetSketchDimension("SystemAchse", "D", transformed.Length);
            // Once placed explicitly, the beam is detached from its construction line: the stored
            // line is cleared and the attribute is rewritten to the component. Nothing is written
            // when no line was stored.
            if (beam.Attribute.TryGetConstructionLine(out var line) && line != null)
            {
                beam.Attribute.SetConstructionLine(null);
                beam.Attribute.WriteAttribute(beam.Component);
            }
        }

        #endregion

        #region LengthOffset

        /// <summary>
        /// Builds six sketch values for one beam end, prefixed "OE" for the end and "OS" for the
        /// start. A positive value goes into the ...1 entries and a negative one into the ...0
        /// entries, and every entry is kept at least 0.01. For example, 5 gives 0.01 and 5.01, -3
        /// gives 3.01 and 0.01, and 0 gives 0.01 for both. The X and Y variants repeat the same
        /// pair.
        /// </summary>
        private static Dictionary<string, double> GetLengthOffset(bool end, double value)
        {
            var lenStr = end ? "OE" : "OS";
            var start = value >= 0 ? 0.01 : Math.Abs(value) + 0.01;
            var end2 = value >= 0
                ? (value + 0.01)
                : 0.01;

            return new Dictionary<string, double>
            {
                { $"{lenStr}0", start },
                { $"{lenStr}1", end2 },
                { $"{lenStr}X0", start },
                { $"{lenStr}X1", end2 },
                { $"{lenStr}Y0", start },
                { $"{lenStr}Y1", end2 }
            };
        }

        /// <summary>
        /// Merges start and end entries into the twelve values written to the "ProfilAchse" sketch;
        /// the OS and OE prefixes never overlap, so ToDictionary cannot meet a duplicate key.
        /// </summary>
        private static Dictionary<string, double> GetCombinedLengthOffset(double start, double end)
        {
            // Start (OS) offset handling
            var startDict = GetLengthOffset(false, start);

            // End (OE) offset handling
            var endDict = GetLengthOffset(true, end);

            // Merge both dictionaries into one
            return startDict.Concat(endDict).ToDictionary(e => e.Key, e => e.Value);
        }

        #endregion


        #region CreateBeam

        /// <summary>
        /// Creates one beam along a construction line in two positioning stages. CalculatePosition
        /// applies the ConstructionOffset (flip and end shifts) to the line, then ApplyOffset
        /// applies the BeamOffset (up plane, rotation, parallel offset). A null assemblyOffset
        /// becomes a default ConstructionOffset, and the line is stored in the attribute.
        /// </summary>
        public static Beam CreateBeam(BeamParameters construction, ConstructionOffset assemblyOffset,
            IConstructionLine line)
        {
            if (construction == null)
                throw new ArgumentNullException(nameof(construction));

            if (line == null)
                throw new ArgumentNullException(nameof(line));

            if (assemblyOffset == null)
                assemblyOffset = new ConstructionOffset();

            var offset = construction.Offset ?? new BeamOffset();

            var name = CreateName(construction.BeamId);

            var part = BamfPart.Part.Create(new PartParameters(GetTemplatePath(construction.BeamId, construction.BeamSource),
                    name, "KlBeam") { AssemblyUid = construction.AssemblyUid, VirtualComponent = construction.Virtual });

            var dims = BeamDimensions.LoadDimensions(construction.BeamId, construction.BeamSource);

            // Every dimension from the source is pushed into the "Profil" sketch, not only the
            // keys the BeamDimensions subclass reads.
            part.SetSketchDimensions("Profil", dims.Dimensions);
            part.AddUserProperties(dims.UserProperties);

            // Assembly frame built from the configured axes with its origin at zero; it is both
            // the reference for CalculatePosition and the coordinate system stored in the
            // attribute.
            var assemblyCoords = new CoordinateSystem(PartSettings.Coordinates.Item1, PartSettings.Coordinates.Item2, PartSettings.Coordinates.Item3, Kl.Point.Zero);
            var position = CalculatePosition(line, assemblyCoords, assemblyOffset);
            var transformed = ApplyOffset(position, dims, offset);
            part.SetTransform(transformed.Coordinates.ToMatrix());
            part.SetSketchDimension("SystemAchse", "D", transformed.Length);

            var lengthOffsetDimensions = GetCombinedLengthOffset(offset.StartLengthOffset, offset.EndLengthOffset);

            part.SetSketchDimensions("ProfilAchse", lengthOffsetDimensions);

            var attr = new BeamAttribute(construction.BeamId, assemblyCoords)
                { BeamOffset = offset, ConstructionOffset = assemblyOffset };
            attr.SetConstructionLine(line);
            attr.WriteAttribute(part.Component);

            Solidworks.ActiveDoc.EditRebuild();

            return new Beam(part.Component);
        }

        /// <summary>
        /// Creates one beam per given position. The template path, dimensions, length offsets and a
        /// single BeamAttribute are prepared once and reused. No construction line or
        /// ConstructionOffset is stored. An empty sequence still rebuilds and returns an empty
        /// list.
        /// </summary>
        public static List<Beam> CreateBeams(BeamParameters construction,
            IEnumerable<BeamPosition> positions)
        {
            if (construction == null)
                throw new ArgumentNullException(nameof(construction));

            if (positions == null)
                throw new ArgumentNullException(nameof(positions));

            var offset = construction.Offset ?? new BeamOffset();

            var assemblyCoords = new CoordinateSystem(PartSettings.Coordinates.Item1, PartSettings.Coordinates.Item2, PartSettings.Coordinates.Item3, Kl.Point.Zero);

            var templatePath = GetTemplatePath(construction.BeamId, construction.BeamSource);
            var dims = BeamDimensions.LoadDimensions(construction.BeamId, construction.BeamSource);
            // Written unchanged to every part, since it holds no per-beam data in this overload.
            var attr = new BeamAttribute(construction.BeamId, assemblyCoords) { BeamOffset = offset };

            var lengthOffsetDimensions = GetCombinedLengthOffset(offset.StartLengthOffset, offset.EndLengthOffset);

            var results = new List<Beam>();
            foreach (var position in positions)
            {
                // Each part gets its own tick-based suffix from CreateName.
                var name = CreateName(construction.BeamId);

                var part = BamfPart.Part.Create(new PartParameters(templatePath,
                        name, "KlBeam")
                    { AssemblyUid = construction.AssemblyUid, VirtualComponent = construction.Virtual });

                part.SetSketchDimensions("Profil", dims.Dimensions);
                part.AddUserProperties(dims.UserProperties);

                var transformed = ApplyOffset(position, dims, offset);
                part.SetTransform(transformed.Coordinates.ToMatrix());
                part.SetSketchDimension("SystemAchse", "D", transformed.Length);
             

                part.SetSketchDimensions("ProfilAchse", lengthOffsetDimensions);

                attr.WriteAttribute(part.Component);

                results.Add(new Beam(part.Component));
            }

            // Rebuilds once for the whole batch rather than per part.
            Solidworks.ActiveDoc.EditRebuild();

            return results;
        }

        /// <summary>
        /// The template depends only on region, type and series, so different sizes within one
        /// series share a template path.
        /// </summary>
        private static string GetTemplatePath(BeamId beamId, IBeamSource beamSource)
        {
            return beamSource.GetTemplatePath(beamId.Region, beamId.Type, beamId.Series);
        }

        private static string CreateName(BeamId beamId)
        {
            // Replaces '/' with '-' and '^' with a space in the size, then appends the current UTC
            // tick count; for example, size "80/8" gives "80-8 " followed by the ticks.
            return $"{beamId.Size.Replace('/', '-').Replace('^', ' ')} {DateTime.UtcNow.Ticks}";
        }

        /// <summary>
        /// Creates one beam at an already computed position, so no ConstructionOffset or line is
        /// involved. Unlike the other create methods, this one also passes construction.Owner to
        /// the new part.
        /// </summary>
        public static Beam CreateBeam(BeamParameters construction, BeamPosition position)
        {
            if (construction == null)
                throw new ArgumentNullException(nameof(construction));

            if (position == null)
                throw new ArgumentNullException(nameof(position));

            // A missing BeamOffset falls back to a default one, so ApplyOffset and
            // GetCombinedLengthOffset always receive an instance.
            var offset = construction.Offset ?? new BeamOffset();

            var assemblyCoords = new CoordinateSystem(PartSettings.Coordinates.Item1, PartSettings.Coordinates.Item2, PartSettings.Coordinates.Item3, Kl.Point.Zero);

            var name = CreateName(construction.BeamId);

            var part = BamfPart.Part.Create(new PartParameters(GetTemplatePath(construction.BeamId, construction.BeamSource),
                    name, "KlBeam")
                { AssemblyUid = construction.AssemblyUid, VirtualComponent = construction.Virtual, Owner = construction.Owner });

            var dims = BeamDimensions.LoadDimensions(construction.BeamId, construction.BeamSource);

            part.SetSketchDimensions("Profil", dims.Dimensions);
            part.AddUserProperties(dims.UserProperties);

            var transformed = ApplyOffset(position, dims, offset);
            part.SetTransform(transformed.Coordinates.ToMatrix());
            part.SetSketchDimension("SystemAchse", "D", transformed.Length);

           
            var lengthOffsetDimensions = GetCombinedLengthOffset(offset.StartLengthOffset, offset.EndLengthOffset);
            
            part.SetSketchDimensions("ProfilAchse", lengthOffsetDimensions);


            // No construction line is recorded, because the position was given directly.
            var attr = new BeamAttribute(construction.BeamId, assemblyCoords) { BeamOffset = offset };
            attr.WriteAttribute(part.Component);

            Solidworks.ActiveDoc.EditRebuild();

            return new Beam(part.Component);
        }

        /// <summary>
        /// Line-based batch version of CreateBeam: one beam per construction line, all sharing the
        /// same BeamOffset and ConstructionOffset. An empty list returns at once, without creating
        /// parts or rebuilding.
        /// </summary>
        public static List<Beam> CreateBeams(BeamParameters construction,
            ConstructionOffset assemblyOffset,
            IList<IConstructionLine> lines)
        {
            if (construction == null)
                throw new ArgumentNullException(nameof(construction));

            if (assemblyOffset == null)
                assemblyOffset = new ConstructionOffset();

            if (lines == null)
                throw new ArgumentNullException(nameof(lines));

            if (lines.Count == 0)
                return new List<Beam>();

            var offset = construction.Offset ?? new BeamOffset();

            var assemblyCoords = new CoordinateSystem(PartSettings.Coordinates.Item1, PartSettings.Coordinates.Item2, PartSettings.Coordinates.Item3, Kl.Point.Zero);

            var templatePath = GetTemplatePath(construction.BeamId, construction.BeamSource);
            var dims = BeamDimensions.LoadDimensions(construction.BeamId, construction.BeamSource);
            // Shared attribute carrying both offsets; only its construction line changes between
            // iterations.
            var attr = new BeamAttribute(construction.BeamId, assemblyCoords) { BeamOffset = offset, ConstructionOffset = assemblyOffset };

            var lengthOffsetDimensions = GetCombinedLengthOffset(offset.StartLengthOffset, offset.EndLengthOffset);

            var results = new List<Beam>();
            foreach (var line in lines)
            {
                var name = CreateName(construction.BeamId);

                var part = BamfPart.Part.Create(new PartParameters(templatePath,
                        name, "KlBeam")
                    { AssemblyUid = construction.AssemblyUid, VirtualComponent = construction.Virtual });

                part.SetSketchDimensions("Profil", dims.Dimensions);
                part.AddUserProperties(dims.UserProperties);

                var position = CalculatePosition(line, assemblyCoords, assemblyOffset);
                var transformed = ApplyOffset(position, dims, offset);
                part.SetTransform(transformed.Coordinates.ToMatrix());
                part.SetSketchDimension("SystemAchse", "D", transformed.Length);
                part.SetSketchDimensions("ProfilAchse", lengthOffsetDimensions);

                // Set on the shared attribute just before each write, so each write uses the
                // current iteration's line.
                attr.SetConstructionLine(line);
                attr.WriteAttribute(part.Component);

                results.Add(new Beam(part.Component));
            }

            Solidworks.ActiveDoc.EditRebuild();

            return results;
        }

        #endregion

        #region CalculateBeamPosition

        /// <summary>
        /// Turns a construction line into a beam frame whose local z runs along the line and whose
        /// local y leans toward the assembly Y axis. The frame is built once to interpret the
        /// per-end ConstructionOffset shifts. It is then rebuilt from the shifted endpoints,
        /// because unequal start and end shifts change both direction and length.
        /// </summary>
        public static BeamPosition CalculatePosition(IConstructionLine line, CoordinateSystem assemblyCoords, ConstructionOffset offset)
        {
            if (line == null)
                throw new ArgumentNullException(nameof(line));

            if (offset == null)
                throw new ArgumentNullException(nameof(offset));

            // 1. Get oriented start and end points
            Kl.Point start, end;
            if (offset.Flip == false)
            {
                start = line.Start;
                end = line.End;
            }
            else
            {
                start = line.End;
                end = line.Start;
            }

            // 2. Compute local coordinate system from the corrected direction
            Vector x, y;
            // x = Y × z is perpendicular to both, and y = z × x completes a right-handed frame
            // whose y leans toward assembly Y. For example, a line along (1,0,0) with Y = (0,1,0)
            // gives x = (0,0,-1) and y = (0,1,0).
            var z = end.Subtract(start).Normalize();
            y = assemblyCoords.YAxis;
            x = y.Cross(z);
            // When the line is nearly parallel to assembly Y, the cross product almost vanishes,
            // so the assembly X axis is used rather than normalizing a near-zero vector.
            x = x.Length() > 0.000001 ? x.Normalize() : assemblyCoords.XAxis;
            y = z.Cross(x);

            var beamCoords = new Matrix(x, y, z, start);

            // 3. Apply local translation in this beam's coordinate space
            var startVec = new Vector(offset.StartOffsetX, offset.StartOffsetY, 0);
            // End shifts are expressed in the beam's local x/y axes and mapped through beamCoords
            // into assembly space before being added to each endpoint.
            var endVec = new Vector(offset.EndOffsetX, offset.EndOffsetY, 0);

            start = start.Add(startVec.Transform(beamCoords));
            end = end.Add(endVec.Transform(beamCoords));

            // 4. Recalculate the final direction and axes from adjusted points
            var diff = end.Subtract(start);
            // Measured after the end shifts, so this is the final length that callers write to the
            // "SystemAchse" dimension.
            var length = diff.Length();
            z = diff.Normalize();
            y = assemblyCoords.YAxis;
            x = y.Cross(z);
            x = x.Length() > 0.000001 ? x.Normalize() : assemblyCoords.XAxis;
            y = z.Cross(x);

            // 5. Return the final coordinate system and beam geometry
            return new BeamPosition(new CoordinateSystem(x, y, z, start), length);
        }

        #endregion


        #region Offset

        /// <summary>
        /// Adjusts a beam position within its cross-section plane. The frame is rotated about its z
        /// axis by the up-plane correction plus offset.Rotation. The start point then moves by
        /// fractions of the profile's Width and Height along the rotated x and y. The length is
        /// returned unchanged.
        /// </summary>
        public static BeamPosition ApplyOffset(BeamPosition position, BeamDimensions dimensions, BeamOffset offset)
        {
            if (position == null)
                throw new ArgumentNullException(nameof(position));

            if (offset == null)
                throw new ArgumentNullException(nameof(offset));

            if (dimensions == null)
                throw new ArgumentNullException(nameof(dimensions));

            double upRotation = 0;

            // Check if any rotation is needed because of required up plane
            if (offset.UpPlane != null)
            {
                // Projecting the up plane's normal onto the plane perpendicular to the beam gives
                // the direction local y should face; the angle between y and that projection is
                // the turn needed.
                var ePlane = new Plane(position.Start, position.Z);
                var ePlaneVect = ePlane.ProjectVectorOntoPlane(offset.UpPlane.Value.Normal);

                upRotation = Vector.AngleBetween(position.Y, ePlaneVect);

                var testVect = position.X;
                // The sign depends on which side of local y the target lies: a target on the +x
                // side negates the angle, so the rotation about z turns y toward it.
                if (testVect.Dot(ePlaneVect) > 0)
                {
                    upRotation *= -1;
                }
            }


            // Calculate whole rotation around beam normal
            var rotationMatrix = Matrix.CreateFromAxisAngle(position.Z, upRotation + offset.Rotation);

            // Consider rotation in coordinate system
            var trafos = new CoordinateSystem(
                position.X.Transform(rotationMatrix),
                position.Y.Transform(rotationMatrix),
                position.Z.Transform(rotationMatrix),
                position.Start);



            // Move by parallel offset
            double dX, dY;
            // Each case picks fractions of Width and Height along the rotated local x and y; for
            // example, TopLeft with Width 100 and Height 200 gives dX = 50 and dY = -100. Any
            // unlisted value falls to the default and moves nothing.
            switch (offset.ParallelOffset)
            {
                case ParallelOffset.Bottom:
                    (dX, dY) = (0, 0.5);
                    break;
                case ParallelOffset.Top:
                    (dX, dY) = (0, -0.5);
                    break;
                case ParallelOffset.BottomLeft:
                    (dX, dY) = (0.5, 0.5);
                    break;
                case ParallelOffset.Left:
                    (dX, dY) = (0.5, 0);
                    break;
                case ParallelOffset.TopLeft:
                    (dX, dY) = (0.5, -0.5);
                    break;
                case ParallelOffset.BottomRight:
                    (dX, dY) = (-0.5, 0.5);
                    break;
                case ParallelOffset.Right:
                    (dX, dY) = (-0.5, 0);
                    break;
                case ParallelOffset.TopRight:
                    (dX, dY) = (-0.5, -0.5);
                    break;
                default:
                    (dX, dY) = (0, 0);
                    break;
            }

            // Width and Height come from the BeamDimensions subclass, so the keys differ per
            // profile type, and a missing required key throws here.
            dX *= dimensions.Width;
            dY *= dimensions.Height;

            var posOffset = new Vector(dX, dY, 0);

            // The offset is mapped through the rotated frame, so the parallel offset follows the
            // combined up-plane and explicit rotation.
            var newStart = position.Start.Add(posOffset.Transform(trafos.ToMatrix()));

            return new BeamPosition(new CoordinateSystem(trafos.XAxis, trafos.YAxis, trafos.ZAxis, newStart), position.Length);
        }

        #endregion
    }
}
