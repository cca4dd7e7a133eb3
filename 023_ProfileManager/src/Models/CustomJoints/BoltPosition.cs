/*
 * Stored bolt location and direction; Point and Vector resolve to this namespace's model classes,
 * which win over the imported Zenledex types.
 */
using Zenledex.Core.Numerics;
using System.ComponentModel.DataAnnotations.Schema;

namespace ProfileManager.Models.CustomJoints
{
    [Table("CustomJoints_BoltPosition")]
    public class BoltPosition
    {
        public int? ID { get; set; }
        public Point Point { get; set; }
        public Vector Direction { get; set; }
    }
}
