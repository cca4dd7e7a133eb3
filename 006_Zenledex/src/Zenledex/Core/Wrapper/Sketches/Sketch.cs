/*
 * Wraps a SolidWorks sketch and converts its segments, points, contours and relations into wrapper
 * types. It also reads and writes the dimensions attached to a fixed set of relation types, and
 * computes transforms between sketch, model and assembly coordinates. Dimension access goes from
 * GetPermittedRelations to GetSwDimensions, which both GetDimensions and SetDimensions use. Arrays
 * that SolidWorks returns as null are treated as empty. AddRelation and SetPointsCoincident both
 * add relations through the sketch's relation manager, and SetPointsCoincident also requires this
 * sketch to be the active one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenledex.Core.ErrorHandling;
using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper.Base;
using Zenledex.Core.Wrapper.Entities;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

using sw               = SolidWorks.Interop.sldworks.Sketch;
using Feature          = Zenledex.Core.Wrapper.Entities.Feature;
using Face             = Zenledex.Core.Wrapper.Entities.Face;
using SwSketchRelation = SolidWorks.Interop.sldworks.SketchRelation;
using SwFeature        = SolidWorks.Interop.sldworks.Feature;
using SwEntity         = SolidWorks.Interop.sldworks.Entity;
using LoggedEx         = Zenledex.Core.ErrorHandling.LoggedException;

namespace Zenledex.Core.Wrapper.Sketches
{
    using Dimension        = SolidWorks.Interop.sldworks.Dimension;
    using DisplayDimension = SolidWorks.Interop.sldworks.DisplayDimension;
    public sealed class Sketch : IWrapper, IHasConverter<Sketch>
    {
        /// <summary>
        /// The setter casts to the SolidWorks sketch type, so any other object throws
        /// InvalidCastException.
        /// </summary>
        object IWrapper.Data
        {
            get => SwSketch;
            set => SwSketch = (sw) value;
        }

        public sw SwSketch { get; private set; }

        public bool Is3D => SwSketch.Is3D();

        public bool AutomaticSolve
        {
            get => SwSketch.GetAutomaticSolve();
            set => SwSketch.SetAutomaticSolve(value);
        }

        /// <summary>
        /// Converts the SolidWorks math transform on every read; nothing is cached.
        /// </summary>
        public Matrix ModelToSketchTransform => MathInterop.ToMatrix(SwSketch.ModelToSketchTransform);

        /// <summary>
        /// Inverts model-to-sketch to get sketch-to-model. If the sketch belongs to a component, it
        /// then multiplies by the component transform to reach assembly coordinates. A sketch
        /// outside any component gets the inverse alone.
        /// </summary>
        public Matrix SketchToGlobalTransform
        {
            get
            {
                if (!Matrix.Invert(ModelToSketchTransform, out Matrix modelToSketchInverse))
                {
                    throw new InvalidOperationException("Sketch transform cannot be inverted");
                }

                var component = ToFeature().GetComponentOfEntity();
                return component != null ?
                       modelToSketchInverse.Multiply(component.Transform) :
                       modelToSketchInverse;
            }
        }

        /// <summary>
        /// Inverts the component transform and combines it with model-to-sketch. It reads the
        /// component's transform directly, so the sketch must belong to a component.
        /// </summary>
        public Matrix GlobalToSketchTransform
        {
            get
            {
                if (!Matrix.Invert(ToFeature().GetComponentOfEntity().Transform, out Matrix componentToGlobal))
                {
                    throw new InvalidOperationException("Model transform cannot be inverted");
                }

                return componentToGlobal.Multiply(ModelToSketchTransform);
            }
        }

        /// <summary>
        /// A null sketch converts to a null feature instead of throwing.
        /// </summary>
        public static explicit operator Feature(Sketch sketch)
        {
            return sketch?.ToFeature();
        }

        IConverter<Sketch> IHasConverter<Sketch>.GetConverter() => Converter;


        /// <summary>
        /// A null result from SolidWorks becomes an empty array, and each element is converted
        /// through the SketchSegment converter.
        /// </summary>
        public SketchSegment[] GetSketchSegments()
        {
            return ((object[])(SwSketch.GetSketchSegments() ?? Array.Empty<object>())).Select(s => SketchSegment.Converter.Convert(s)).ToArray();
        }

        /// <summary>
        /// As with segments, a null point array becomes empty and each element is converted to a
        /// SketchPoint.
        /// </summary>
        public SketchPoint[] GetSketchPoints()
        {
            return ((object[])
                       (SwSketch.GetSketchPoints2() ??
                        Array.Empty<SketchPoint>())).Select(o => SwConverter.Convert<
                                                                 SketchPoint>(o)).ToArray();
        }

        /// <summary>
        /// Wraps the single pair in a dictionary, so the rules and the return value are those of
        /// SetDimensions.
        /// </summary>
        public bool SetDimension(string name, double value)
        {
            return SetDimensions(new Dictionary<string, double>
            {
                [name] = value
            });
        }

        public void SetDimensionStrict(string name, double value)
        {
            SetDimensionsStrict(new Dictionary<string, double>
            {
                [name] = value
            });
        }

        /// <summary>
        /// Names not found among the sketch's dimensions are skipped and do not count as failures.
        /// Only values that differ from the current one beyond tolerance are written. The result is
        /// false if any write returns a nonzero code. Example: {"D1":10,"X":5} with D1 already 10
        /// writes nothing and returns true.
        /// </summary>
        public bool SetDimensions(IReadOnlyDictionary<string, double> values)
        {
            if (values == null)
            {
                throw new ArgumentNullException(nameof(values));
            }

            Dictionary<string, Dimension> relevantFeatureDimensions = GetSwDimensions();
            bool                          success                   = true;
            foreach (string name in values.Keys)
            {
                if (!relevantFeatureDimensions.ContainsKey(name))
                {
                    continue;
                }

                Dimension dim = relevantFeatureDimensions[name];

                // Compares against the first element of the returned value array, so dimensions
                // that are already equal are not written again.
                if (!CoreMath.EqualsRoughly(((double[])dim.GetSystemValue3(2, null))[0], values[name]))
                {
                    int retVal = dim.SetSystemValue3(values[name], 2, null);
                    success &= retVal == 0;
                }
            }

            return success;
        }

        /// <summary>
        /// Throws whenever SetDimensions reports a failed write. Unknown names still do not cause a
        /// throw.
        /// </summary>
        public void SetDimensionsStrict(IReadOnlyDictionary<string, double> values)
        {
            if (!SetDimensions(values))
            {
                throw new LoggedEx("Not all dimensions were set successful!");
            }
        }

        /// <summary>
        /// GetPermittedRelations keeps only relations whose GetRelationType value is in this set.
        /// Only their dimensions can be read or set by name.
        /// </summary>
        public static readonly HashSet<int> PermittedRelations = new HashSet<int>
        {
            2,
            1,
            3,
            15,
            47,
            76
        };

        /// <summary>
        /// Reads all relations, treats a null array as empty and filters by PermittedRelations.
        /// </summary>
        private IEnumerable<SwSketchRelation> GetPermittedRelations()
        {
            SketchRelationManager relationManager = SwSketch.RelationManager;
            return
                ((object[])relationManager.GetRelations((int)swSketchRelationFilterType_e.swAll) ?? Array.Empty<object>()).Cast<SwSketchRelation>().Where(
                                                                                                                                 relation =>
                                                                                                                                     PermittedRelations.Contains(
                                                                                                                                      relation.GetRelationType()));
        }

        /// <summary>
        /// Follows each relation to its display dimension and then to its dimension, dropping
        /// relations without one. Distinct by name keeps the first dimension seen, so ToDictionary
        /// does not throw when several relations share a dimension.
        /// </summary>
        private Dictionary<string, Dimension> GetSwDimensions()
        {
            return
                GetPermittedRelations()
                 .Select(rel => (DisplayDimension)rel.GetDisplayDimension())
                 .Select(disp => disp?.GetDimension2(0) as Dimension)
                 .Where(dim => dim != null)
                 .Distinct(new SwDimensionComparer())
                 .ToDictionary(dim => dim.Name,
                               dim => dim);
        }

        /// <summary>
        /// Returns the first element of each dimension's system value array, keyed by dimension
        /// name.
        /// </summary>
        public Dictionary<string, double> GetDimensions()
        {
            var config = 1;
            return GetSwDimensions()
                  .ToDictionary(e => e.Key,
                                e => ((double[])e.Value.GetSystemValue3(config, null))[0]);
        }

        public Feature ToFeature()
        {
            return Feature.Converter.Convert(SwSketch);
        }

        /// <summary>
        /// Only returns a valid object if the sketch is on a ref plane!
        /// </summary>
        public RefPlane GetReferencedPlane()
        {
            // refType is filled in by GetReferenceEntity. For a plane reference, the entity is
            // treated as a feature and its specific feature is converted to RefPlane.
            int      refType   = 0;
            SwEntity refEntity = SwSketch.GetReferenceEntity(ref refType);

            if (refType != (int)swSelectType_e.swSelPLANES)
            {
                return null;
            }

            var feature = (SwFeature)refEntity;
            return SwConverter.Convert<RefPlane>(feature.GetSpecificFeature2());
        }

        /// <summary>
        /// Only returns a valid object if the sketch is on a model face!
        /// </summary>
        public Face GetReferencedFace()
        {
            // Returns null unless the reference type is a face. In that case the entity is cast to
            // Face2 and wrapped.
            int      refType   = 0;
            SwEntity refEntity = SwSketch.GetReferenceEntity(ref refType);

            if (refType != (int)swSelectType_e.swSelFACES)
            {
                return null;
            }

            return SwConverter.Convert<Face>((Face2)refEntity);
        }

        /// <summary>
        /// Same lookup as GetReferencedFace, but throws instead of returning null.
        /// </summary>
        public Face GetReferencedFaceStrict()
        {
            return GetReferencedFace() ??
                   throw new InvalidOperationException("Sketch was not created on a face");
        }

        internal static IConverter<Sketch> Converter { get; } = new WrapperConverter<sw, Sketch>();

        /// <summary>
        /// Filters segments by type before the strict conversion, so the strict conversion only
        /// receives arcs.
        /// </summary>
        public SketchArc[] GetSketchArcs()
        {
            return GetSketchSegments().Where(segment => segment.GetSegmentType() ==
                                                        SegmentType.Arc)
                                      .Select(segment => segment.ToSketchArcStrict())
                                      .ToArray();
        }

        /// <summary>
        /// Returns a list rather than an array; a null contour array gives an empty list.
        /// </summary>
        public List<SketchContour> GetSketchContours()
        {
            return ((object[])
                       (SwSketch.GetSketchContours() ??
                        Array.Empty<object>())).Select(p => SketchContour.Converter.Convert(p)).ToList();
        }

        /// <summary>
        /// Treats dimensions as equal by Name alone, and hashes the name so that hashing agrees
        /// with that equality.
        /// </summary>
        private class SwDimensionComparer : IEqualityComparer<Dimension>
        {
            public bool Equals(Dimension x, Dimension y)
            {
                return x.Name == y.Name;
            }

            public int GetHashCode(Dimension obj)
            {
                return obj.Name.GetHashCode();
            }
        }

        public SketchRelation[] GetRelations()
        {
            return GetRelations(swSketchRelationFilterType_e.swAll);
        }

        /// <summary>
        /// Rejects undefined filter values before calling SolidWorks. Each relation is wrapped
        /// together with a reference back to this sketch.
        /// </summary>
        public SketchRelation[] GetRelations(swSketchRelationFilterType_e filter)
        {
            if (!Enum.IsDefined(typeof(swSketchRelationFilterType_e), filter))
            {
                throw new ArgumentOutOfRangeException(nameof(filter));
            }

            return ((object[])SwSketch.RelationManager.GetRelations((int)filter) ?? Array.Empty<object>()).Select(o => new SketchRelation((SwSketchRelation)o, this)).ToArray();
        }

        /// <summary>
        /// Throws a SolidworksException when the relation manager reports that the deletion failed.
        /// </summary>
        public void DeleteRelation(SketchRelation relation)
        {
            if (relation == null)
            {
                throw new ArgumentNullException(nameof(relation));
            }

            if (!SwSketch.RelationManager.DeleteRelation(relation.SwSketchRelation))
            {
                throw new SolidworksException("Failed to delete the sketch relation.");
            }
        }

        /// <summary>
        /// The external references preference is turned off for the call and then set back to the
        /// value it returned. A null result from SolidWorks becomes a SolidworksException, which
        /// CoincidentPoints.CreateRelation catches.
        /// </summary>
        internal SketchRelation AddRelation(swConstraintType_e type, object[] entities)
        {
            if (!Enum.IsDefined(typeof(swConstraintType_e), type))
            {
                throw new ArgumentOutOfRangeException(nameof(type));
            }

            if (entities == null)
            {
                throw new ArgumentNullException(nameof(entities));
            }

            bool wasEnabled = UserPreferences.DisableExternalReferences(false);
            SwSketchRelation retVal = SwSketch.RelationManager.AddRelation(entities, (int)type);
            UserPreferences.DisableExternalReferences(wasEnabled);
            if (retVal == null)
            {
                throw new SolidworksException("Failed to create the relation.");
            }

            return new SketchRelation(retVal, this);
        }

        /// <summary>
        /// Passes the twelve components straight to SolidWorks and returns its success flag
        /// unchanged.
        /// </summary>
        public bool SetWorkingPlaneOrientation(Point origin, Vector xAxis, Vector yAxis, Vector normal)
        {
            return SwSketch.SetWorkingPlaneOrientation(origin.X, origin.Y, origin.Z,
                                                       xAxis.X, xAxis.Y, xAxis.Z,
                                                       yAxis.X, yAxis.Y, yAxis.Z,
                                                       normal.X, normal.Y, normal.Z);
        }

        /// <summary>
        /// Requires this sketch to be the active one, compared by selection name. Unlike
        /// AddRelation, it adds the relation without changing the external references preference
        /// and does not wrap the result.
        /// </summary>
        public void SetPointsCoincident(SketchPoint point1, SketchPoint point2)
        {
            if (point1 == null)
            {
                throw new ArgumentNullException(nameof(point1));
            }

            if (point2 == null)
            {
                throw new ArgumentNullException(nameof(point2));
            }

            string name = ToFeature().GetNameForSelection(out string _);

            string activeName = Solidworks.ActiveDoc.GetSketchManager().ActiveSketch.ToFeature().GetNameForSelection(out _);

            if (!name.Equals(activeName, StringComparison.Ordinal))
            {
                throw new InvalidOperationException("The sketch is not active.");
            }

            var points = new[] {point1.swSketchPoint, point2.swSketchPoint};
            if (SwSketch.RelationManager.AddRelation(points, (int)swConstraintType_e.swConstraintType_COINCIDENT) == null)
            {
                throw new SolidworksException("Failed to create coincident relation between two sketch points.");
            }
        }
    }
}
