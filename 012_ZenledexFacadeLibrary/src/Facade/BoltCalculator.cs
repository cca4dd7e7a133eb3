/*
 * Builds the bolting areas of a facade from a set of outline polygons. The constructor merges the
 * given polygons into one master polygon. It then splits that polygon by the four sketch offsets
 * into edge or centre areas. Finally it hands the area lists to an optional preview and refreshes
 * it. Both steps read the orientation's width, length and normal directions, so nothing is
 * computed unless the orientation reports itself complete; the lists then stay empty and the
 * preview still receives them.
 */
using Zenledex.FacadeLibrary.Facade.Interface;
using Zenledex.FacadeLibrary.Geometry;
using Zenledex.FacadeLibrary.Math;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.InteropServices.ComTypes;
using System.Windows.Controls;
using static Zenledex.FacadeLibrary.Math.Intersection;
using Zenledex.Core.Numerics;
using Point = Zenledex.Core.Numerics.Point;

namespace Zenledex.FacadeLibrary.Facade
{
    public class BoltCalculator
    {
        public SketchSettings OffsetSettings;

        public IFacadeOrientation Orientation;

        private IBoltingAreaPreview Preview;

        /// <summary>
        /// Holds the union of all base polygons, or the first base polygon alone. It stays null
        /// when there were no base polygons or the orientation was incomplete, and then
        /// CalculateAreas does nothing.
        /// </summary>
        private Polygon masterPolygon;

        private Dictionary<string, Polygon> basePolygons = new Dictionary<string, Polygon>();
        /// <summary>
        /// centerArea holds the whole master polygon only when all four offsets are zero, while
        /// edgeArea collects the strips cut off by non-zero offsets.
        /// </summary>
        private List<Polygon> centerArea = new List<Polygon>();
        private List<Polygon> edgeArea = new List<Polygon>();
        private List<Polygon> cornerArea = new List<Polygon>();

        public BoltCalculator(Dictionary<string, Polygon> basePolygons, IFacadeOrientation orientation, SketchSettings sketchSettings, IBoltingAreaPreview boltingAreaPreview = null)
        {
            // The dictionary is kept by reference, so BuildMasterPolygon's removal of its first
            // entry also shows in the caller's dictionary object.
            this.basePolygons = basePolygons;
            this.Orientation = orientation;
            OffsetSettings = sketchSettings;
            orientation.PropertyChanged += Orientation_PropertyChanged;
            OffsetSettings.PropertyChanged += OffsetSettings_PropertyChanged;
            Preview = boltingAreaPreview;
            // Order matters here: CalculateAreas reads masterPolygon, which only
            // BuildMasterPolygon sets.
            BuildMasterPolygon();
            CalculateAreas();
            // The preview is optional; with none supplied, the areas are computed but not shown.
            Preview?.SetPolygons(centerArea, cornerArea, edgeArea);
            Preview?.Update();
        }


        private void OffsetSettings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch(e.PropertyName)
            {
                case nameof(OffsetSettings.PositivWidthOffset):
                    break;
                case nameof(OffsetSettings.NegativWidthOffset):
                    break;
                case nameof(OffsetSettings.PositivLengthOffset):
                    break;
                case nameof(OffsetSettings.NegativLengthOffset):
                    break;

            }
        }

        private void Orientation_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var test = e.PropertyName;
        }

        private void BuildMasterPolygon()
        {
            // Only a complete orientation is used, since the direction values read below come from
            // it.
            if (basePolygons.Count > 0 && Orientation.IsComplete)
            {
                // The first entry becomes the subject polygon and is removed, so the remaining
                // entries are exactly the clip polygons; dictionary enumeration order decides
                // which entry counts as first.
                var PolygonA = basePolygons.First().Value;
                basePolygons.Remove(basePolygons.First().Key);
                List<Polygon> Polygons = basePolygons.Select(KV => KV.Value).ToList();

                if(Polygons.Count > 0)
                {
                    // Takes the union of PolygonA with all the others under the even-odd fill
                    // rule, and only the first returned polygon becomes the master. For example,
                    // two overlapping rectangles merge into one outline, but if the result holds
                    // two separate pieces the second is dropped.
                    List<Polygon> CutPolygons = PolygonA.CutWithOtherPolygon(Polygons, Orientation.WidthDirection.Value, Orientation.LengthDirection.Value, Orientation.NormalDirection.Value, ClipType.ctUnion,PolyFillType.pftEvenOdd);
                    if(CutPolygons.Count > 0)
                    {
                        masterPolygon = CutPolygons.First();
                    }
                    else
                    {
                        // An empty union result falls back to the unmerged first polygon.
                        masterPolygon = PolygonA;
                    }

                }
                else
                {
                    masterPolygon = PolygonA;
                }
            }
        }

        private void CalculateAreas()
        {
         
            if (masterPolygon != null)
            {
                // Any single non-zero offset sends the master polygon down the edge path; the
                // centre area is filled only when all four offsets are zero.
                if (OffsetSettings.NegativLengthOffset != 0 || OffsetSettings.PositivLengthOffset != 0 || OffsetSettings.PositivWidthOffset != 0 || OffsetSettings.NegativWidthOffset != 0)
                {
                    // Each outline is built with exactly one offset slot set, holding the sketch
                    // value with its sign flipped, and the other three slots zero; for example, a
                    // PositivWidthOffset of 20 is passed as -20 in the first slot.
                    var PositiveWidthCutPolygon = Polygon.CreateAsymmetricalOutline(masterPolygon, 
                        Orientation.LengthDirection.Value, Orientation.WidthDirection.Value, 
                        OffsetSettings.PositivWidthOffset * (-1), 0, 0, 0);

                    var NegativeWidthCutPolygon = Polygon.CreateAsymmetricalOutline(masterPolygon,
                        Orientation.LengthDirection.Value, Orientation.WidthDirection.Value,
                        0, OffsetSettings.NegativWidthOffset * (-1), 0, 0);

                    var PositiveLengthCutPolygon = Polygon.CreateAsymmetricalOutline(masterPolygon,
                        Orientation.LengthDirection.Value, Orientation.WidthDirection.Value,
                        0, 0, OffsetSettings.PositivLengthOffset * (-1), 0);

                    var NegativeLengthCutPolygon = Polygon.CreateAsymmetricalOutline(masterPolygon,
                        Orientation.LengthDirection.Value, Orientation.WidthDirection.Value,
                        0, 0, 0, OffsetSettings.NegativLengthOffset * (-1));


                    // A difference keeps the part of the master polygon outside each outline, so
                    // each rest is the strip the matching offset cuts off; an empty result adds
                    // nothing.
                    var PositiveWidthRest = masterPolygon.CutWithOtherPolygon(new List<Polygon> { PositiveWidthCutPolygon },
                        Orientation.WidthDirection.Value, Orientation.LengthDirection.Value, Orientation.NormalDirection.Value, ClipType.ctDifference, PolyFillType.pftEvenOdd);

                    var NegativeWidthRest = masterPolygon.CutWithOtherPolygon(new List<Polygon> { NegativeWidthCutPolygon },
                        Orientation.WidthDirection.Value, Orientation.LengthDirection.Value, Orientation.NormalDirection.Value, ClipType.ctDifference, PolyFillType.pftEvenOdd);

                    var NegativeLengthRest = masterPolygon.CutWithOtherPolygon(new List<Polygon> { PositiveLengthCutPolygon },
                        Orientation.WidthDirection.Value, Orientation.LengthDirection.Value, Orientation.NormalDirection.Value, ClipType.ctDifference, PolyFillType.pftEvenOdd);

                    var PositiveLengthRest = masterPolygon.CutWithOtherPolygon(new List<Polygon> { NegativeLengthCutPolygon },
                        Orientation.WidthDirection.Value, Orientation.LengthDirection.Value, Orientation.NormalDirection.Value, ClipType.ctDifference, PolyFillType.pftEvenOdd);

                    // All four rests go into the one edgeArea list, which is never cleared here,
                    // so it reflects a single calculation only because CalculateAreas runs once,
                    // from the constructor.
                    NegativeLengthRest.ForEach(P =>
                    {
                        edgeArea.Add(P);
                    });

                    PositiveLengthRest.ForEach(P =>
                    {
                        edgeArea.Add(P);
                    });

                    PositiveWidthRest.ForEach(P =>
                    {
                        edgeArea.Add(P);
                    });

                    NegativeWidthRest.ForEach(P =>
                    {
                        edgeArea.Add(P);
                    });
                }
                else
                {
                    // Clearing first keeps the master polygon from appearing twice in centerArea.
                    centerArea.Clear();
                    centerArea.Add(masterPolygon);
                }
            }
        }

    }
}
