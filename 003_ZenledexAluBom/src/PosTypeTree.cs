/*
 * Builds a three-level tree for the active assembly. The top level holds the type nodes "Beams"
 * and "Parts", the next level one node per position number, and the bottom level one node per
 * component. Each call creates a new AluPosNumbers from the assembly, classification and beam
 * database. It copies the current offsets, then either resets or updates the numbers before
 * reading Beams, Parts and Conflicts. A number found in Conflicts marks its entity nodes, and
 * ConflictsOnly drops every group without a conflict.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Zenledex.Alu;
using Zenledex.Core;
using Zenledex.Core.Enums;
using Zenledex.PosNo;

namespace Zenledex.AluBom
{
    public class PosTypeTree : IPosNoTree
    {
        private readonly ICadInstance cadInstance;
        private readonly IAluEqDetection classification;
        private readonly IBeamDb beamDatabase;
        private readonly string iconFolder;

        public bool ConflictsOnly { get; set; }
        public uint BeamPosNoOffset { get; set; }
        public uint PartPosNoOffset { get; set; }

        /// <summary>
        /// Every dependency must be non-null, and the icon folder must contain no invalid path
        /// characters, or construction throws.
        /// </summary>
        internal PosTypeTree(ICadInstance cadInstance, IAluEqDetection classification,
            IBeamDb beamDatabase, string iconFolder)
        {
            this.cadInstance = cadInstance ?? throw new ArgumentNullException(nameof(cadInstance));
            this.classification = classification ?? throw new ArgumentNullException(nameof(classification));
            this.beamDatabase = beamDatabase ?? throw new ArgumentNullException(nameof(beamDatabase));
            this.iconFolder = iconFolder ?? throw new ArgumentNullException(nameof(iconFolder));

            if (iconFolder.IndexOfAny(Path.GetInvalidPathChars()) != -1)
                throw new ArgumentException("The icon folder path contains invalid characters.", nameof(iconFolder));
        }

        public IEnumerable<PosNoTreeNode> GetNodes(bool resetNumbers)
        {
            var model = cadInstance.GetActiveModel();
            // Any model that is not an assembly gives an empty tree. The cast below depends on
            // this check.
            if (model.GetModelType() != ModelType.Assembly)
                return Array.Empty<PosNoTreeNode>();

            // The offsets are copied at call time, so later changes to the properties only affect
            // the next GetNodes call.
            var posNumberData = new AluPosNumbers((IAssemblyModel)model, classification, beamDatabase)
            {
                BeamPosNoOffset = BeamPosNoOffset,
                PartPosNoOffset = PartPosNoOffset
            };
            if (resetNumbers)
                posNumberData.Reset();
            else
                posNumberData.Update();

            var beamChildren = new List<PosNoNode>();
            foreach (var beamType in posNumberData.Beams)
            {
                // One Conflicts set is checked for both beam and part keys. With ConflictsOnly
                // true and Conflicts {3}, only groups numbered 3 survive.
                var hasConflict = posNumberData.Conflicts.Contains(beamType.Key);
                if (hasConflict || !ConflictsOnly)
                {
                    var entityChildren = new List<EntityNode>();
                    foreach (var beam in beamType.Value)
                    {
                        // Beam tree entities need the beam database, while part entities below are
                        // built from the component alone.
                        var entity = new AluBeamTreeEntity(beam.Component, beamDatabase);
                        var entityNode = new EntityNode(entity, hasConflict, iconFolder);
                        entityChildren.Add(entityNode);
                    }
                    var beamNode = new PosNoNode(beamType.Key, iconFolder, entityChildren);
                    beamChildren.Add(beamNode);
                }
            }
            var beamTypes = new TypeNode("Beams", iconFolder, beamChildren);

            var partChildren = new List<PosNoNode>();
            foreach (var partType in posNumberData.Parts)
            {
                var hasConflict = posNumberData.Conflicts.Contains(partType.Key);
                if (hasConflict || !ConflictsOnly)
                {
                    var entityChildren = new List<EntityNode>();
                    foreach (var part in partType.Value)
                    {
                        var entity = new AluPartTreeEntity(part.Component);
                        var entityNode = new EntityNode(entity, hasConflict, iconFolder);
                        entityChildren.Add(entityNode);
                    }
                    var partNode = new PosNoNode(partType.Key, iconFolder, entityChildren);
                    partChildren.Add(partNode);
                }
            }
            var partTypes = new TypeNode("Parts", iconFolder, partChildren);

            var types = new List<TypeNode>();
            // Empty type groups are left out. With ConflictsOnly true and no conflicts, the result
            // is an empty list.
            if (beamTypes.Children.Count != 0)
                types.Add(beamTypes);
            if (partTypes.Children.Count != 0)
                types.Add(partTypes);
            return types;
        }
    }
}
