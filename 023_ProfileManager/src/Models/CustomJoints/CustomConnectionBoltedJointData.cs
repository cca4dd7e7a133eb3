/*
 * Stored bolted joint with an optional grip length, its bolt positions and a preset; GetPosition
 * turns the stored model points and vectors into Zenledex core pairs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace ProfileManager.Models.CustomJoints
{
    [Table("CustomJoints_CustomConnectionBoltedJointData")]
    public class CustomConnectionBoltedJointData
    {
        public int? ID { get; set; }
        public double? GripLength { get; set; }
        public ICollection<BoltPosition> BoltPositions { get; set; }
        public BoltedJointPresetData PresetData { get; set; }
        /// <summary>
        /// Builds a new list on each call, converting each bolt position through Converter in the
        /// collection's enumeration order.
        /// </summary>
        public List<(Zenledex.Core.Numerics.Point Point, Zenledex.Core.Numerics.Vector Direction)> GetPosition()
        {
            var points = new List<(Zenledex.Core.Numerics.Point, Zenledex.Core.Numerics.Vector)>();
            // A null collection gives an empty list instead of an exception.
            if (BoltPositions != null)
            {
                foreach (var boltPos in BoltPositions)
                {
                    points.Add((Converter.ToCorePoint(boltPos.Point), Converter.ToCoreVector(boltPos.Direction)));
                }
            }
            return points;
        }
    }
}
