/*
 * BeamEnd names no end, the front or the back, with implicit values 0, 1 and 2; EndBeamCutData
 * stores a sketch face and its contours.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace ProfileManager.Models.CustomJoints
{
    public enum BeamEnd
    {
        None,
        Front,
        Back
    }

    [Table("CustomJoints_EndBeamCutData")]
    public class EndBeamCutData
    {
        public int? ID { get; set; }
        public Point SketchFaceRoot { get; set; }
        public Vector SketchFaceNormal { get; set; }

        public ICollection<AbstractContour> Contours { get; set; }
    }
}
