using System;
using System.Collections.Generic;
using System.Linq;
using Zenledex.Core;
using Zenledex.Core.ModelObjects;
using Zenledex.Core.Params;
using Zenledex.Types.Equivalence;
using Zenledex.Alu;

namespace Zenledex.AluBom
{
  /// <summary>
  /// This object holds all position numbers and offers methods to set them.
  /// </summary>
  public class AluPosNumbers
  {
    private readonly IAluEqDetection eqDetection;
    private readonly IBeamDb beamDatabase;
    private readonly IAssemblyModel assembly;
    private readonly Dictionary<uint,List<AluBeamPosNumber>> beams = new Dictionary<uint, List<AluBeamPosNumber>>();
    private readonly Dictionary<uint,List<AluPartPosNumber>> parts = new Dictionary<uint, List<AluPartPosNumber>>();
    private readonly Dictionary<uint,AluAssemblyPosNumber> assemblies = new Dictionary<uint,AluAssemblyPosNumber>();
    /// <summary>
    /// Numbers found on more than one equivalence class; filled only by Update, emptied by Reset.
    /// </summary>
    private readonly HashSet<uint> conflicts = new HashSet<uint>();

    /// <summary>
    /// Position number offset for beams.
    /// </summary>
    public uint BeamPosNoOffset { get; set; }

    /// <summary>
    /// Position number offset for parts.
    /// </summary>
    public uint PartPosNoOffset { get; set; }

    /// <summary>
    /// Gets the recorded beam position numbers.
    /// </summary>
    public IReadOnlyDictionary<uint,List<AluBeamPosNumber>> Beams
    {
      get
      {
        return beams;
      }
    }

    /// <summary>
    /// Gets the recorded part position numbers.
    /// </summary>
    public IReadOnlyDictionary<uint,List<AluPartPosNumber>> Parts
    {
      get
      {
        return parts;
      }
    }

    /// <summary>
    /// Gets the recorded assembly position numbers.
    /// </summary>
    public IReadOnlyDictionary<uint,AluAssemblyPosNumber> Assemblies
    {
      get
      {
        return assemblies;
      }
    }

    /// <summary>
    /// Gets beam or part position numbers that were used multiple times.
    /// </summary>
    public IReadOnlyCollection<uint> Conflicts
    {
      get
      {
        return conflicts;
      }
    }

    /// <summary>
    /// Creates a new instance of <see cref="AluPosNumbers" />.
    /// </summary>
    /// <param name="model">The assembly.</param>
    /// <param name="assemblyEqDetection">Sets the type detection class.</param>
    /// <param name="beamDb">Sets the beam database.</param>
    public AluPosNumbers( IAssemblyModel model, IAluEqDetection assemblyEqDetection, IBeamDb beamDb )
    {
      this.eqDetection = assemblyEqDetection ?? throw new ArgumentNullException( nameof( assemblyEqDetection ) );
      this.beamDatabase = beamDb ?? throw new ArgumentNullException( nameof( beamDb ) );
      this.assembly = model ?? throw new ArgumentNullException( nameof( model ) );
    }

    /// <summary>
    /// Resets all beam and part position numbers.
    /// </summary>
    public void Reset()
    {
      // 0 is kept for the assembly, so beams and parts start at 1 unless an offset is higher.
      uint posNo = 0;

      //Assemblies:
      assemblies.Clear();
      AluAssemblyPosNumber aluAssemblyWithPosNo = new AluAssemblyPosNumber( assembly );
      aluAssemblyWithPosNo.SetPosNumber( posNo );
      // Stores a new wrapper for the same assembly, not the instance that was written above.
      assemblies[posNo] = new AluAssemblyPosNumber( assembly );
      posNo++; //prepare for beams and parts

      //Beams:
      IEnumerable<IEqClass<AluBeam>> eqBeams = eqDetection.GetEqBeams( assembly, beamDatabase );
      beams.Clear();
      // Offsets only raise the start; e.g. offset 100 starts beams at 100, while offset 0 still
      // gives 1.
      posNo = Math.Max( BeamPosNoOffset, posNo );
      foreach ( IEqClass<AluBeam> beamClass in eqBeams )
      {
        // One number per equivalence class: every beam in the class gets the same number, written
        // into the model.
        beams[posNo] = new List<AluBeamPosNumber>();
        foreach ( AluBeam beam in beamClass )
        {
          AluBeamPosNumber beamWithPosNo = new AluBeamPosNumber( beam.Component, beamDatabase );
          beamWithPosNo.SetPosNumber( posNo );
          beams[posNo].Add( beamWithPosNo );
        }
        posNo++;
      }

      //Parts:
      IEnumerable<IEqClass<AluPart>> eqParts = eqDetection.GetEqParts( assembly );
      parts.Clear();
      // Parts go on after the last beam number unless the offset is higher; e.g. beams 1..5 and
      // offset 0 start parts at 6, offset 500 at 500.
      posNo = Math.Max( PartPosNoOffset, posNo );
      foreach ( IEqClass<AluPart> partClass in eqParts )
      {
        parts[posNo] = new List<AluPartPosNumber>();
        foreach ( AluPart part in partClass )
        {
          AluPartPosNumber partWithPosNo = new AluPartPosNumber( part.Component );
          partWithPosNo.SetPosNumber( posNo );
          parts[posNo].Add( partWithPosNo );
        }
        posNo++;
      }

      //Finish:
      conflicts.Clear();
    }

    /// <summary>
    /// Updates all beam and part position numbers. This method does not re-assign numbers.
    /// </summary>
    public void Update()
    {
      // Holds every number claimed so far across the assembly, beams and parts, so reuse across
      // kinds is also a conflict.
      HashSet<uint> usedNumbers = new HashSet<uint>();
      conflicts.Clear();

      //Assemblies:
      uint posNo = 0;
      assemblies.Clear();
      // 0 is claimed for the assembly, so a beam or part already numbered 0 is reported as a
      // conflict.
      usedNumbers.Add( posNo );
      AluAssemblyPosNumber aluAssemblyWithPosNo = new AluAssemblyPosNumber( assembly );
      aluAssemblyWithPosNo.SetPosNumber( posNo );
      assemblies[posNo] = new AluAssemblyPosNumber( assembly );

      //Beams:
      IEnumerable<IEqClass<AluBeam>> eqBeams = eqDetection.GetEqBeams( assembly, beamDatabase );
      beams.Clear();
      foreach ( IEqClass<AluBeam> beamClass in eqBeams )
      {
        // Numbers already present in this class; one class with several numbers keeps them all,
        // grouped under each number.
        List<AluBeamPosNumber> unnumbered = new List<AluBeamPosNumber>();
        HashSet<uint> numbersConflictsAmong = new HashSet<uint>();
        foreach ( AluBeam beam in beamClass )
        {
          AluBeamPosNumber beamWithPosNo = new AluBeamPosNumber( beam.Component, beamDatabase );
          uint? beamPosNo = beamWithPosNo.GetPosNumber();
          if ( beamPosNo.HasValue ) //existing number
          {
            if ( !beams.ContainsKey( beamPosNo.Value ) )
            {
              beams[beamPosNo.Value] = new List<AluBeamPosNumber>();
            }
            beams[beamPosNo.Value].Add( beamWithPosNo );
            numbersConflictsAmong.Add( beamPosNo.Value );
          }
          else //missing number
          {
            unnumbered.Add( beamWithPosNo );
          }
        }
        foreach ( uint beamPosNo in numbersConflictsAmong )
        {
          // A number already claimed by an earlier class or by the assembly is a conflict; numbers
          // repeated within one class are not.
          if ( usedNumbers.Contains( beamPosNo ) )
          {
            //Known: Conflict!
            conflicts.Add( beamPosNo );
          }
          else
          {
            //New: Mark as used!
            usedNumbers.Add( beamPosNo );
          }
        }
        if ( unnumbered.Count != 0 )
        {
          uint number;
          if ( numbersConflictsAmong.Count == 0 )
          {
            //No existing number is known: Use the next highest number.
            number = Math.Max( usedNumbers.Max() + 1, BeamPosNoOffset );
          }
          else
          {
            //At least one known number: Use one of them.
            number = numbersConflictsAmong.First();
          }
          // Claiming the new number makes the next class that needs a fresh number go past it.
          usedNumbers.Add( number );
          //Add unnumbered parts:
          if ( !beams.ContainsKey( number ) )
          {
            beams[number] = new List<AluBeamPosNumber>();
          }
          foreach ( AluBeamPosNumber beamWithPosNo in unnumbered )
          {
            // Writes the number into the model, so the next Update finds these beams numbered.
            beamWithPosNo.SetPosNumber( number );
            beams[number].Add( beamWithPosNo );
          }
        }
      }

      //Parts:
      IEnumerable<IEqClass<AluPart>> eqParts = eqDetection.GetEqParts( assembly );
      parts.Clear();
      foreach ( IEqClass<AluPart> partClass in eqParts )
      {
        List<AluPartPosNumber> unnumbered = new List<AluPartPosNumber>();
        HashSet<uint> numbersConflictsAmong = new HashSet<uint>();
        foreach ( AluPart part in partClass )
        {
          AluPartPosNumber partWithPosNo = new AluPartPosNumber( part.Component );
          uint? partPosNo = partWithPosNo.GetPosNumber();
          if ( partPosNo.HasValue ) //existing number
          {
            if ( !parts.ContainsKey( partPosNo.Value ) )
            {
              parts[partPosNo.Value] = new List<AluPartPosNumber>();
            }
            parts[partPosNo.Value].Add( partWithPosNo );
            numbersConflictsAmong.Add( partPosNo.Value );
          }
          else //missing number
          {
            unnumbered.Add( partWithPosNo );
          }
        }
        foreach ( uint partPosNo in numbersConflictsAmong )
        {
          if ( usedNumbers.Contains( partPosNo ) )
          {
            //Known: Conflict!
            conflicts.Add( partPosNo );
          }
          else
          {
            //New: Mark as used!
            usedNumbers.Add( partPosNo );
          }
        }
        if ( unnumbered.Count != 0 )
        {
          uint number;
          if ( numbersConflictsAmong.Count == 0 )
          {
            //No existing number is known: Use the next highest number.
            number = Math.Max( usedNumbers.Max() + 1, PartPosNoOffset );
          }
          else
          {
            //At least one known number: Use one of them.
            number = numbersConflictsAmong.First();
          }
          usedNumbers.Add( number );
          //Add unnumbered parts:
          if ( !parts.ContainsKey( number ) )
          {
            parts[number] = new List<AluPartPosNumber>();
          }
          foreach ( AluPartPosNumber partWithPosNo in unnumbered )
          {
            // The number is stored under the part's title in its parent, so other parts with the
            // same title take this number as well.
            partWithPosNo.SetPosNumber( number );
            parts[number].Add( partWithPosNo );
          }
        }
      }
    }
  }
}
