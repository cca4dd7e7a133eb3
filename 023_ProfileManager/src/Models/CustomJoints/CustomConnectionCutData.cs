/*
 * Cut defined by a sketch face (root point and normal) plus contours, and a join row tying one cut
 * to one abstract contour by nullable IDs; Point and Vector resolve to this namespace's model
 * types.
 */
using Zenledex.Core.Numerics;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;

namespace ProfileManager.Models.CustomJoints
{
    [Table("CustomJoints_CustomConnectionCutData")]
    public class CustomConnectionCutData
    {
        public int? ID { get; set; }
        public Point SketchFaceRoot { get; set; }
        public Vector SketchFaceNormal { get; set; }

        public ICollection<AbstractContour> Contours { get; set; }
    }

    [Table("CustomJoints_CustomConnectionCutDataAbstractContour")]
    public class CustomConnectionCutDataAbstractContour
    {
        public int? CustomConnectionCutDataID { get; set; }
        public int? AbstractContourID { get; set; }

        /// <summary>
        /// Left out of JSON so the join row does not serialize its owning cut again.
        /// </summary>
        [JsonIgnore]
        public CustomConnectionCutData CustomConnectionCutData { get; set; }

        public AbstractContour AbstractContour { get; set; }
    }
}
