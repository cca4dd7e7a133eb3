/*
 * Root record of a custom connection, keyed by a Guid, grouping its parts, end-beam cuts,
 * cross-beam cuts, bolted joints, the end planes of both beams, a matching filter and a name.
 */
using Zenledex.Core.Numerics;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace ProfileManager.Models.CustomJoints
{
    [Table("CustomJoints_CustomConnectionData")]
    public class CustomConnectionData
    {
        /// <summary>
        /// Not nullable, so an unset Uid reads as Guid.Empty.
        /// </summary>
        public Guid Uid { get; set; }

        public ICollection<CustomConnectionPartData> Parts { get; set; }
        public ICollection<EndBeamCutData> EndBeamCuts { get; set; }
        public ICollection<CustomConnectionCutData> CrossBeamCuts { get; set; }
        public ICollection<CustomConnectionBoltedJointData> BoltedJoints { get; set; }

        public Point EndBeamEndRoot { get; set; }
        public Vector EndBeamEndNormal { get; set; }
        /// <summary>
        /// A plain double, unlike the point-and-vector pairs around it.
        /// </summary>
        public double CrossBeamEndDir { get; set; }
        public Point CrossBeamEndRoot { get; set; }
        public Vector CrossBeamEndNormal { get; set; }

        public CustomConnectionFilter CustomConnectionFilter { get; set; }

        public string Name { get; set; }
    }
}
