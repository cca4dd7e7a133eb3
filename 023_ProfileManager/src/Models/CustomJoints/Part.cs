/*
 * Part given by a file path and a transformation matrix, stored with that matrix's nullable
 * TransformationID.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace ProfileManager.Models.CustomJoints
{
    [Table("CustomJoints_Part")]
    public class Part
    {
        public int? ID { get; set; }
        public string FilePath { get; set; }

        public Matrix Transformation { get; set; }
        public int? TransformationID { get; set; }
    }
}
