/*
 * Stores a part's position number on the owning model rather than on the part itself. The owner is
 * the parent component's model, or the context when there is no parent. The number is kept as an
 * entry keyed by the part model's title inside that owner's "KlAssemPosNr" attribute.
 */
using Zenledex.Core.ModelObjects;
using Zenledex.Core.Params;
using Zenledex.Alu;

namespace Zenledex.AluBom
{
  /// <summary>
  /// Adds position-number-related functionality to an <see cref="AluPart" />.
  /// </summary>
  public class AluPartPosNumber : AluPart, IHasPosNumber
  {
    /// <summary>
    /// Creates a new instance of <see cref="AluPartPosNumber" />.
    /// </summary>
    /// <param name="component">The assembly component.</param>
    public AluPartPosNumber( IComponent component ) : base( component )
    {
      //empty
    }

    //IHasPosNumber

    public uint? GetPosNumber()
    {
      string title = Component.GetModel().GetTitle();
      // Parts whose models share a title under the same owner read the same entry and so get the
      // same number.
      Core.ModelObjects.IAttribute attribute = (Component.GetParent()?.GetModel() ?? Component.GetContext()).GetAttributeByName( "KlAssemPosNr" );
      if ( attribute is null )
      {
        return null;
      }
      AssemblyPosNumberAttribute pos = new AssemblyPosNumberAttribute( attribute );
      return pos.GetEntryPosNumber( title ) ;
    }

    public void SetPosNumber( uint posNumber )
    {
      string title = Component.GetModel().GetTitle();
      Core.IModel model = Component.GetParent()?.GetModel() ?? Component.GetContext();
      Core.ModelObjects.IAttribute attribute = model.GetAttributeByName( "KlAssemPosNr" );
      if ( attribute is null )
      {
        // The attribute is added to the owning model, so setting a number on one part writes into
        // that model's data.
        attribute = model.AddAttribute( "KlAssemPosNr" );
      }
      AssemblyPosNumberAttribute pos = new AssemblyPosNumberAttribute( attribute );
      pos.SetEntryPosNumber( title, posNumber );
    }
  }
}
