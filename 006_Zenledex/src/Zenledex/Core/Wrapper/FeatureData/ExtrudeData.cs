/*
 * Wraps SolidWorks extrude feature data, exposing depth queries, the selection access pair and the
 * extrude's sketch contours or regions converted into wrapper types. Unlike the other feature-data
 * wrappers, its Data property is public and it builds a new converter on every GetConverter call.
 */
#region Usings

using System;
using Zenledex.Core.Wrapper.Base;
using Zenledex.Core.Wrapper.Entities;
using Zenledex.Core.Wrapper.Sketches;
using SwConst = SolidWorks.Interop.swconst;
using SwData = SolidWorks.Interop.sldworks;
using static Zenledex.Core.Wrapper.Extensions;

#endregion

namespace Zenledex.Core.Wrapper.FeatureData
{
    public class ExtrudeData : IWrapper, IHasConverter<ExtrudeData>
    {

        #region Fields

        private SwData.ExtrudeFeatureData2 SwExtrudeFeatureData;

        public object Data
        {
            get
            {
                return SwExtrudeFeatureData;
            }
            set
            {
                SwExtrudeFeatureData = (SwData.ExtrudeFeatureData2)value;
            }
        }

        #endregion


        #region Methods

        public IConverter<ExtrudeData> GetConverter()
        {
            return new WrapperConverter<SwData.ExtrudeFeatureData2, ExtrudeData>();
        }

        /// <summary>
        /// The flag picks which extrude direction's depth SolidWorks reports.
        /// </summary>
        public double GetDepth(bool forward)
        {
            return SwExtrudeFeatureData.GetDepth(forward);
        }

        public bool AccessSelections(ModelDoc ActiveDoc, Component FeatureParent)
        {
            // ActiveDoc is dereferenced without a null check, so it must not be null; a null
            // FeatureParent is passed through as null.
            return SwExtrudeFeatureData.AccessSelections(ActiveDoc.modelDoc, FeatureParent?.SwComponent);
        }

        public void ReleaseSelectionsAccess()
        {
            SwExtrudeFeatureData.ReleaseSelectionAccess();
        }

        public object[] GetContoursOrRegions()
        {
            // A missing or non-array Contours value becomes an empty array, so the method then
            // returns an empty result.
            object[] rawSketchContours = SwExtrudeFeatureData.Contours as object[] ?? new object[0];
            var regionsOrContours = new object[rawSketchContours.Length];

            for (int i = 0; i != rawSketchContours.Length; i++)
            {
                var contour = rawSketchContours[i] as SwData.SketchContour;
                // Each slot keeps its source position: [contour, region, other] becomes
                // [SketchContour, SketchRegion, null], since entries of neither type stay null.
                if (contour != null) { regionsOrContours[i] = contour.Convert<SketchContour>(); continue; }
                var region = rawSketchContours[i] as SwData.SketchRegion;
                if (region != null) { regionsOrContours[i] = region.Convert<SketchRegion>(); continue; }
            }

            return regionsOrContours;
        }

        #endregion
    }
}
