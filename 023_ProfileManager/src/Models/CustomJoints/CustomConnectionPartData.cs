/*
 * Placement of a part file in a connection (file data plus a Transform matrix), and the file data
 * it points to: a path, a preview transform, an extrude length and contours, the beam's region,
 * type, series and size, and front and back cut planes. Matrix, Point and Vector here are this
 * namespace's model classes. Several placements can share one file data record.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;

namespace ProfileManager.Models.CustomJoints
{
    [Table("CustomJoints_CustomConnectionPartData")]
    public class CustomConnectionPartData
    {
        public int? ID { get; set; }

        public CustomConnectionPartFileData CustomConnectionPartFileData { get; set; }

        /// <summary>
        /// Placement of this part within the connection.
        /// </summary>
        public Matrix Transform { get; set; }

        /// <summary>
        /// Back-reference to the owning connection, kept out of JSON so serializing does not loop
        /// back to the parent.
        /// </summary>
        [JsonIgnore]
        public CustomConnectionData CustomConnectionData { get; set; }
    }

    [Table("CustomJoints_CustomConnectionPartFileData")]
    public class CustomConnectionPartFileData
    {
        /// <summary>
        /// Nullable, unlike the Guid key on CustomConnectionData.
        /// </summary>
        public Guid? Uid { get; set; }
        public string FilePath { get; set; }

        public Matrix PreviewTransform { get; set; }
        public double PreviewExtrudeLength { get; set; }
        public ICollection<AbstractContour> PreviewContours { get; set; }

        public string BeamPreviewRegion { get; set; }
        public string BeamPreviewType { get; set; }
        public string BeamPreviewSeries { get; set; }
        public string BeamPreviewSize { get; set; }

        public Point BeamPreviewFrontCutRoot { get; set; }
        public Vector BeamPreviewFrontCutNormal { get; set; }

        public Point BeamPreviewBackCutRoot { get; set; }
        public Vector BeamPreviewBackCutNormal { get; set; }

        /// <summary>
        /// Placements that use this file; ignored in JSON so a part file does not list the parts
        /// that contain it.
        /// </summary>
        [JsonIgnore]
        public ICollection<CustomConnectionPartData> CustomConnectionPartDatas { get; set; }
    }
}
