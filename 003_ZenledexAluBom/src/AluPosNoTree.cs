using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Zenledex.Core;
using Zenledex.Core.Enums;
using Zenledex.PosNo;
using Zenledex.Alu;

namespace Zenledex.AluBom
{
  /// <summary>
  /// Tree of position numbers.
  /// </summary>
  public class AluPosNoTree : IPosNoTree
  {
    private readonly ICadInstance cadInstance;
    private readonly IAluEqDetection classification;
    private readonly IBeamDb beamDatabase;
    private readonly string iconFolder;

    /// <summary>
    /// Position number offset for beams.
    /// </summary>
    public uint BeamPosNoOffset { get; set; }

    /// <summary>
    /// Position number offset for parts.
    /// </summary>
    public uint PartPosNoOffset { get; set; }

    /// <summary>
    /// Indicates whether to only show conflicts when generating a <see cref="PosTypeTree" />.
    /// </summary>
    public bool ConflictsOnly { get; set; }

    /// <summary>
    /// Creates a new instance of <see cref="AluPosNoTree" />.
    /// </summary>
    /// <param name="cadInstance">A CAD Software instance.</param>
    /// <param name="classification">The class that identifies components.</param>
    /// <param name="beamDatabase">The beam database.</param>
    /// <param name="iconFolder">The origin of the icons.</param>
    internal AluPosNoTree( ICadInstance cadInstance, IAluEqDetection classification, IBeamDb beamDatabase, string iconFolder )
    {
      this.cadInstance = cadInstance ?? throw new ArgumentNullException( nameof( cadInstance ) );
      this.classification = classification ?? throw new ArgumentNullException( nameof( classification ) );
      this.beamDatabase = beamDatabase ?? throw new ArgumentNullException( nameof( beamDatabase ) );
      this.iconFolder = iconFolder ?? throw new ArgumentNullException( nameof( iconFolder ) );
      // Rejects bad paths early, before any icon path is built from the folder.
      if ( iconFolder.IndexOfAny( Path.GetInvalidPathChars() ) != -1 )
      {
        throw new ArgumentException( "The icon folder path contains invalid characters.", nameof( iconFolder ) );
      }
    }

    /// <summary>
    /// Gets the tree.
    /// </summary>
    /// <param name="resetNumbers">Set to <c>true</c> to reset position numbers.</param>
    public IEnumerable<PosNoTreeNode> GetNodes( bool resetNumbers )
    {
      Core.IModel activeModel = cadInstance.GetActiveModel();
      if ( activeModel.GetModelType() != ModelType.Assembly )
      {
        // Numbering needs an assembly, so parts or drawings yield an empty tree instead of an
        // error.
        return Array.Empty<PosNoTreeNode>();
      }

      AluPosNumbers posNumbers = new AluPosNumbers( (IAssemblyModel)activeModel, classification, beamDatabase )
      {
        BeamPosNoOffset = BeamPosNoOffset,
        PartPosNoOffset = PartPosNoOffset
      };
      // Reset renumbers everything from scratch; Update keeps existing numbers and only fills gaps
      // and finds conflicts.
      if ( resetNumbers )
      {
        posNumbers.Reset();
      }
      else
      {
        posNumbers.Update();
      }

      Dictionary<uint,List<EntityNode>> nodes = new Dictionary<uint, List<EntityNode>>();

      //Beams:
      foreach ( KeyValuePair<uint,List<AluBeamPosNumber>> entry in posNumbers.Beams )
      {
        // A number is in conflict when more than one equivalence class uses it; with ConflictsOnly
        // the groups without a conflict are left out.
        bool conflictsAny = posNumbers.Conflicts.Contains( entry.Key );
        if ( !conflictsAny && ConflictsOnly )
        {
          continue;
        }

        // Beams and parts can share a number, so both loops add nodes to the same list instead of
        // replacing it.
        if ( !nodes.ContainsKey( entry.Key ) )
        {
          nodes[entry.Key] = new List<EntityNode>();
        }

        foreach ( AluBeamPosNumber beamWithPosNo in entry.Value )
        {
          EntityNode node = new EntityNode( new AluBeamTreeEntity( beamWithPosNo.Component, beamDatabase ), conflictsAny, iconFolder );
          nodes[entry.Key].Add( node );
        }
      }

      //Parts:
      foreach ( KeyValuePair<uint,List<AluPartPosNumber>> entry in posNumbers.Parts )
      {
        bool conflictsAny = posNumbers.Conflicts.Contains( entry.Key );
        if ( !conflictsAny && ConflictsOnly )
        {
          continue;
        }

        if ( !nodes.ContainsKey( entry.Key ) )
        {
          nodes[entry.Key] = new List<EntityNode>();
        }

        foreach ( AluPartPosNumber partWithPosNo in entry.Value )
        {
          EntityNode node = new EntityNode( new AluPartTreeEntity( partWithPosNo.Component ), conflictsAny, iconFolder );
          nodes[entry.Key].Add( node );
        }
      }

      // The query is lazy: nodes are only made when the result is enumerated, and enumerating
      // twice makes new node objects each time.
      return nodes.Select( p => new PosNoNode( p.Key, iconFolder, p.Value ) );
    }
  }
}
