using System;
using System.Linq;
using System.Collections.Generic;
using Zenledex.BoMLibrary;
using Zenledex.BoMLibrary.Entities;
using Zenledex.Core;
using Zenledex.Alu;

namespace Zenledex.AluBom
{
  /// <summary>
  /// Wraps one assembly's position numbers as a bill of materials: one root assembly entity whose
  /// flat child list holds every numbered beam and part.
  /// </summary>
  public class AluAssemblyBom
  {
    private readonly AluPosNumbers posNumbers;

    /// <summary>
    /// Creates a new instance of <see cref="AluAssemblyBom" />.
    /// </summary>
    /// <param name="posNumbers">Position numbers.</param>
    public AluAssemblyBom( AluPosNumbers posNumbers )
    {
      this.posNumbers = posNumbers ?? throw new ArgumentNullException( nameof( posNumbers ) );
    }

    /// <summary>
    /// Builds and returns the root entity for the BoM.
    /// </summary>
    public IBoMRootEntity GetRootEntity()
    {
      //Update position numbers:
      posNumbers.Update();

      //Collect beams and parts in list:
      List<IBoMEntity> childrenList = new List<IBoMEntity>();
      foreach ( KeyValuePair<uint,List<AluBeamPosNumber>> entry in posNumbers.Beams )
      {
        foreach ( AluBeamPosNumber beamWithPosNo in entry.Value )
        {
          // Each occurrence becomes its own child with a fresh Guid, so equal items share the
          // dictionary key as position number but never an ID.
          BeamEntity beamEntity = new BeamEntity( beamWithPosNo, entry.Key, Guid.NewGuid() );
          childrenList.Add( beamEntity );
        }
      }
      // Parts are appended after all beams, so the child list is ordered beams first, each group
      // in dictionary enumeration order.
      foreach ( KeyValuePair<uint,List<AluPartPosNumber>> entry in posNumbers.Parts )
      {
        foreach ( AluPartPosNumber partWithPosNo in entry.Value )
        {
          PartEntity partEntity = new PartEntity( partWithPosNo, entry.Key, Guid.NewGuid() );
          childrenList.Add( partEntity );
        }
      }

      //Create root element:
      KeyValuePair<uint,AluAssemblyPosNumber> rootTuple = posNumbers.Assemblies.First();
      // Update always stores the assembly under key 0 as the only entry, so First() picks it;
      // without Update it would throw on an empty dictionary.
      IBoMRootEntity bomRootEntity = new AluAssemblyEntity( rootTuple.Value.AssemblyModel, childrenList, rootTuple.Key, Guid.NewGuid() );
      return bomRootEntity;
    }

    /// <summary>
    /// Exports the Excel BoM.
    /// </summary>
    /// <param name="bomFile">The Excel BoM file.</param>
    /// <param name="xlTemplateFile">The Excel BoM template file.</param>
    /// <param name="outputFile">The output file path.</param>
    public void Export( string bomFile, string xlTemplateFile, string outputFile )
    {
      // Builds the root entity here, so every export renumbers unnumbered items and writes those
      // numbers into the model first.
      BoMHandler.ExportBOM( bomFile, xlTemplateFile, outputFile, GetRootEntity() );
    }

    /// <summary>
    /// For all beams: Sets configuration names to be the position numbers, so that they are also shown in the parts list.
    /// </summary>
    private void SetConfNames()
    {
      foreach ( KeyValuePair<uint,List<AluBeamPosNumber>> entry in posNumbers.Beams )
      {
        // Invariant culture keeps the name as plain digits whatever the user's locale, e.g. 1203
        // never becomes "1.203".
        string posNo = entry.Key.ToString( System.Globalization.CultureInfo.InvariantCulture );
        foreach ( AluBeamPosNumber beamWithPosNo in entry.Value )
        {
          IModel component = beamWithPosNo.Component.GetModel();
          // Every configuration of the beam's model gets the same name, so the parts list shows
          // the number whichever configuration is in use.
          foreach ( IConfiguration conf in component.GetConfigurations() )
          {
            conf.SetAlternateName( posNo );
            conf.UseAlternateNameInBom( true );
          }
        }
      }
    }

    /// <summary>
    /// Writes custom properties to components for all beams and parts.
    /// </summary>
    /// <param name="filepathTemplate">File for definitions of custom properties.</param>
    /// <param name="setConfigurationNames">Set to <c>true</c> to also set configuration names to the position numbers.</param>
    public void WriteCustomProperties( string filepathTemplate, bool setConfigurationNames )
    {
      // GetRootEntity runs Update before writing, so the written properties match the numbers
      // stored in the model.
      BoMHandler.WriteMetaData( GetRootEntity(), "kl", filepathTemplate );
      if ( setConfigurationNames )
      {
        // Runs after GetRootEntity has refreshed the beam groups, so the names use the current
        // numbers.
        SetConfNames();
      }
    }

    /// <summary>
    /// Writes custom properties to components for all beams and parts.
    /// Uses built-in standard properties.
    /// </summary>
    /// <param name="setConfigurationNames">Set to <c>true</c> to also set configuration names to the position numbers.</param>
    public void WriteDefaultCustomProperties( bool setConfigurationNames )
    {
      BoMHandler.WriteStandardMetaData( GetRootEntity(), "kl" );
      if ( setConfigurationNames )
      {
        SetConfNames();
      }
    }
  }
}
