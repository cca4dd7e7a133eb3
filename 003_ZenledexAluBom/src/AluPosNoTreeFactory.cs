using System;
using System.IO;
using Zenledex.Core;
using Zenledex.PosNo;
using Zenledex.Alu;

namespace Zenledex.AluBom
{
  /// <summary>
  /// Object that creates instances of <see cref="AluPosNoTree" />.
  /// </summary>
  public class AluPosNoTreeFactory : IPosNoTreeFactory
  {
    private readonly ICadInstance cadInstance;
    private readonly IAluEqDetection classification;
    private readonly IBeamDb beamDatabase;
    private readonly string iconFolder;
    private readonly Settings settings;
    /// <summary>
    /// Starts as the enum's zero value and changes only through CycleMode.
    /// </summary>
    private PosNoTreeMode mode;

    //IPosNoTreeFactory

    /// <summary>
    /// Indicates whether to only show conflicts when generating a <see cref="PosTypeTree" />.
    /// </summary>
    public bool ConflictsOnly { get; set; }

    /// <summary>
    /// Creates a new instance of <see cref="AluPosNoTreeFactory" />.
    /// </summary>
    /// <param name="cadInstance">A CAD Software instance.</param>
    /// <param name="classification">The class that identifies components.</param>
    /// <param name="beamDatabase">The beam database.</param>
    /// <param name="iconFolder">The origin of the icons.</param>
    /// <param name="settings">The settings.</param>
    public AluPosNoTreeFactory( ICadInstance cadInstance, IAluEqDetection classification, IBeamDb beamDatabase, string iconFolder, Settings settings )
    {
      this.cadInstance = cadInstance ?? throw new ArgumentNullException( nameof( cadInstance ) );
      this.classification = classification ?? throw new ArgumentNullException( nameof( classification ) );
      this.beamDatabase = beamDatabase ?? throw new ArgumentNullException( nameof( beamDatabase ) );
      this.iconFolder = iconFolder ?? throw new ArgumentNullException( nameof( iconFolder ) );
      if ( iconFolder.IndexOfAny( Path.GetInvalidPathChars() ) != -1 )
      {
        throw new ArgumentException( "The icon folder path contains invalid characters.", nameof( iconFolder ) );
      }

      this.settings = settings ?? throw new ArgumentNullException( nameof( settings ) );
    }

    /// <summary>
    /// Cycles the mode, i.e., the tree type.
    /// </summary>
    public void CycleMode()
    {
      int modeInt = (int) mode;
      // Wraps to the first mode after the last; e.g. with two modes, 1 becomes (1+1)%2 = 0. This
      // assumes the enum values run from 0 without gaps.
      modeInt = (modeInt + 1) % Enum.GetNames( typeof( PosNoTreeMode ) ).Length;
      mode = (PosNoTreeMode) modeInt;
    }

    /// <summary>
    /// Creates the position number tree.
    /// </summary>
    public IPosNoTree GetTree()
    {
      switch ( mode )
      {
      case PosNoTreeMode.Numbers:
        // Each call builds a new tree that takes the offsets from the current settings, so changed
        // settings take effect on the next call.
        return new AluPosNoTree( cadInstance, classification, beamDatabase, iconFolder )
        {
          ConflictsOnly = ConflictsOnly,
          BeamPosNoOffset = settings.BeamPosNoOffset,
          PartPosNoOffset = settings.PartPosNoOffset
        };
      case PosNoTreeMode.TypesFirst:
        return new PosTypeTree( cadInstance, classification, beamDatabase, iconFolder )
        {
          ConflictsOnly = ConflictsOnly,
          BeamPosNoOffset = settings.BeamPosNoOffset,
          PartPosNoOffset = settings.PartPosNoOffset
        };
      default:
        // Any mode value without a case above ends here.
        throw new Exception( "Invalid enum value." );
      }
    }
  }
}
