/*
 * Reads and writes an assembly's own position number through the "KlAssemPosNr" attribute on its
 * model, wrapped in an AssemblyPosNumberAttribute that gets or sets the number.
 */
using Zenledex.Core.ModelObjects;
using Zenledex.Core.Params;
using Zenledex.Alu;

namespace Zenledex.AluBom
{
  /// <summary>
  /// Adds position-number-related functionality to an <see cref="AluAssembly" />.
  /// </summary>
  public class AluAssemblyPosNumber : AluAssembly, IHasPosNumber
  {
    /// <summary>
    /// Creates a new instance of <see cref="AluAssemblyPosNumber" />.
    /// </summary>
    /// <param name="assembly">The assembly.</param>
    public AluAssemblyPosNumber( Core.IAssemblyModel assembly ) : base( assembly )
    {
      //empty
    }

    //IHasPosNumber

    public uint? GetPosNumber()
    {
      Core.ModelObjects.IAttribute attribute = AssemblyModel.GetAttributeByName( "KlAssemPosNr" );
      // An assembly without the attribute counts as unnumbered and yields null rather than a
      // default number.
      if ( attribute is null )
      {
        return null;
      }
      AssemblyPosNumberAttribute pos = new AssemblyPosNumberAttribute( attribute );
      return pos.GetPosNumber();
    }

    public void SetPosNumber( uint posNumber )
    {
      Core.ModelObjects.IAttribute attribute = AssemblyModel.GetAttributeByName( "KlAssemPosNr" );
      // Writing creates the attribute on first use, so a later GetPosNumber finds it instead of
      // returning null.
      if ( attribute is null )
      {
        attribute = AssemblyModel.AddAttribute( "KlAssemPosNr" );
      }
      AssemblyPosNumberAttribute pos = new AssemblyPosNumberAttribute( attribute );
      pos.SetPosNumber( posNumber );
    }
  }
}
