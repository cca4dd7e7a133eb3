/*
 * Entity that the Table attribute maps to Bracing_Bracing, holding a bracing's assembly file,
 * name, description, SVG path, extra file names and its point data.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace ProfileManager.Models.Bracing
{
    [Table("Bracing_Bracing")]
    public class Bracing
    {
        public string AssemblyFile { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string SVGPath { get; set; }
        public List<string> AdditionalFiles { get; set; }
        /// <summary>
        /// Nullable, so a bracing can exist before it has been given an ID.
        /// </summary>
        public int? ID { get; set; }
        public List<PointData> PointDatas { get; set; }
    }
}
