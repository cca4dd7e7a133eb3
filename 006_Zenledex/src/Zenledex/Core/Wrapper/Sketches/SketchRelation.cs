/*
 * Wraps a SolidWorks sketch relation and turns its raw COM results into wrapper types. Entity
 * arrays from the interop object are paired by index with the type codes from GetEntityTypes, and
 * ParseEntity picks the wrapper for each code. GetData reads the relation type. For a coincident
 * relation between two points it builds a CoincidentPoints value from the points' positions and
 * the selection names of their sketches; in every other case it returns null. The owning sketch
 * given to the internal constructor is used only to name the sketch in that result.
 */
using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper.Base;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using System;
using System.Linq;

namespace Zenledex.Core.Wrapper.Sketches
{
    public sealed class SketchRelation 
        : IWrapper, IHasConverter<SketchRelation>
    {

        /// <summary>
        /// Stays null when the parameterless constructor is used; GetCoincidentData then takes the
        /// sketch name from one of the points instead.
        /// </summary>
        private readonly Sketch sketch;

        public SolidWorks.Interop.sldworks.SketchRelation 
            SwSketchRelation { get; private set; }
        object? IWrapper.Data
        {
            get { return this.SwSketchRelation; }
            set { this.SwSketchRelation = (SolidWorks.Interop.sldworks.SketchRelation)value; }
        }

        /// <summary>
        /// One converter instance is shared by all relations, and the explicit interface method
        /// below returns it rather than allocating a new one.
        /// </summary>
        internal static IConverter<SketchRelation> 
            Converter { get; } = new WrapperConverter<SolidWorks.Interop.sldworks.SketchRelation, SketchRelation>();
        IConverter<SketchRelation> IHasConverter<SketchRelation>.GetConverter() => 
            SketchRelation.Converter;

        public bool 
            Suppressed
        {
            get => this.SwSketchRelation.Suppressed;
            set => this.SwSketchRelation.Suppressed = value;
        }
        public SketchRelation() { }
        /// <summary>
        /// Both arguments are required; a null for either throws ArgumentNullException.
        /// </summary>
        internal SketchRelation(SolidWorks.Interop.sldworks.SketchRelation swSketchRelation, Sketch sketch)
        {
            this.SwSketchRelation = swSketchRelation ?? throw new ArgumentNullException(nameof(swSketchRelation));
            this.sketch = sketch ?? throw new ArgumentNullException(nameof(sketch));
        }

        public swConstraintType_e GetRelationType() => 
            (swConstraintType_e)this.SwSketchRelation.GetRelationType();

        public DisplayDimension GetDisplayDimension() => 
            SwConverter.Convert<DisplayDimension>(this.SwSketchRelation.GetDisplayDimension());

        /// <summary>
        /// A null COM result becomes an empty array, so a relation without entities yields an empty
        /// result. Each entry's enum type is widened to its int code.
        /// </summary>
        public (object swEntity, int swEntityType)[] GetEntities()
        {
            object[] swEntities = (object[])this.SwSketchRelation.GetEntities() ?? Array.Empty<object>();
            return ParseEntities(swEntities).Select(e => ((object swEntity, int swEntityType))(e.swEntity, (int)e.swEntityType)).ToArray();

        }
        /// <summary>
        /// Same as GetEntities but reads the definition entities, while the types still come from
        /// GetEntityTypes, matched by position.
        /// </summary>
        public (object swEntity, int swEntityType)[] GetDefinitionEntities()
        {
            object[] swEntities = (object[])this.SwSketchRelation.GetDefinitionEntities2() ?? Array.Empty<object>();
            return ParseEntities(swEntities).Select(e => ((object swEntity, int swEntityType))(e.swEntity, (int)e.swEntityType)).ToArray();
        }
        /// <summary>
        /// Entity i is converted with type code i, so the result has one entry per entity, in the
        /// order of the interop array.
        /// </summary>
        private (object swEntity, swSketchRelationEntityTypes_e swEntityType)[] ParseEntities(object[] swEntities)
        {
            swSketchRelationEntityTypes_e[] swEntityTypes = this.GetEntityTypes();
            (object, swSketchRelationEntityTypes_e)[] entities = Enumerable.Range(0, swEntities.Length)
                .Select(i => (ParseEntity(swEntities[i], swEntityTypes[i]), swEntityTypes[i])).ToArray();
            return entities;
        }
        internal static string ExceptionNotSupported(swSketchRelationEntityTypes_e type) => $"The entity type {type.ToString()} is not supported.";
        /// <summary>
        /// Arcs, ellipses, lines, parabolas and points map to their wrapper types; any other type
        /// code throws NotImplementedException with the type named in the message.
        /// </summary>
        internal static object ParseEntity(object swEntity, swSketchRelationEntityTypes_e type) =>
            type switch {
                swSketchRelationEntityTypes_e.swSketchRelationEntityType_Arc =>
                    SwConverter.Convert<SketchArc>(swEntity),
                swSketchRelationEntityTypes_e.swSketchRelationEntityType_Ellipse =>
                    SwConverter.Convert<SketchEllipse>(swEntity),
                swSketchRelationEntityTypes_e.swSketchRelationEntityType_Line =>
                    SwConverter.Convert<SketchLine>(swEntity),
                swSketchRelationEntityTypes_e.swSketchRelationEntityType_Parabola =>
                    SwConverter.Convert<SketchParabola>(swEntity),
                swSketchRelationEntityTypes_e.swSketchRelationEntityType_Point =>
                    SwConverter.Convert<SketchPoint>(swEntity),
                _ =>
                    throw new NotImplementedException(ExceptionNotSupported(type)),
        };

        /// <summary>
        /// Returns null when any definition entity is null, or when the type list is not exactly
        /// two points; a point paired with a line, for example, fails the SequenceEqual check.
        /// </summary>
        private IRelation? GetCoincidentData()
        {
            SolidWorks.Interop.swconst.swSketchRelationEntityTypes_e[] types = this.GetEntityTypes();

            object[] swEntities = (object[])(this.SwSketchRelation.GetDefinitionEntities2() ?? Array.Empty<object>());
            bool isInvalid = swEntities.Any(e => e == null);
            if (isInvalid)
                return null;

            swSketchRelationEntityTypes_e[] expectedTypes = new[]
            {
                swSketchRelationEntityTypes_e.swSketchRelationEntityType_Point,
                swSketchRelationEntityTypes_e.swSketchRelationEntityType_Point,
            };
            bool sequenceEquals = types.SequenceEqual(expectedTypes);
            if (sequenceEquals)
            {
                SketchPoint p1 = SwConverter.Convert<SketchPoint>(swEntities[0]);
                SketchPoint p2 = SwConverter.Convert<SketchPoint>(swEntities[1]);
                Point p1Point = p1.Position, 
                    p2Point = p2.Position;
                // The selection names decide the roles. If p1's name lacks "@", p1 becomes the
                // first point of the result; otherwise p2 does. Without an owning sketch, the
                // sketch name comes from p1, unless p1's name contains "@", in which case it comes
                // from p2.
                string p1String = p1.GetSketch().ToFeature().GetNameForSelection(out _),
                    p2String = p2.GetSketch().ToFeature().GetNameForSelection(out _),
                    sketchSring = this.sketch?.ToFeature().GetNameForSelection(out _)
                        ?? (p1String.Contains("@") ? p2String : p1String);
                if (!p1String.Contains("@"))
                    return new CoincidentPoints(sketchSring, p1Point, p2String, p2Point);
                return new CoincidentPoints(sketchSring, p2Point, p1String, p1Point);
            }

            return null;
        }

        /// <summary>
        /// Only coincident relations are decoded; every other relation type returns null, as does a
        /// coincident relation that GetCoincidentData rejects.
        /// </summary>
        public IRelation? GetData()
        {
            IRelation? result = null;
            swConstraintType_e constraint = this.GetRelationType();
            if (constraint == swConstraintType_e.swConstraintType_COINCIDENT)
            {
                result = GetCoincidentData();
            }
            return result;
        }
        /// <summary>
        /// Each integer from the interop array is cast to the enum, and a null result gives an
        /// empty array.
        /// </summary>
        public swSketchRelationEntityTypes_e[] GetEntityTypes()
        {
            int[] swSketchRelationEntityTypes = (int[])(this.SwSketchRelation.GetEntitiesType() ?? Array.Empty<int>());
            return swSketchRelationEntityTypes.Select(i => (swSketchRelationEntityTypes_e)i).ToArray();
        }
    }
}
