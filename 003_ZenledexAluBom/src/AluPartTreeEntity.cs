/*
 * Lets the position number tree mark a part in red and later restore its previous colors. A flag
 * makes repeated calls to either method do nothing.
 */
using System.Drawing;
using Zenledex.Core;
using Zenledex.Core.ModelObjects;
using Zenledex.Core.Params;
using Zenledex.Alu;

namespace Zenledex.AluBom
{
  /// <summary>
  /// Represents a part in the position number tree.
  /// </summary>
  public class AluPartTreeEntity : AluPartPosNumber, IAluPosNoTreeEntity
  {
    private ColorProperties originalColor;
    private bool highlighted;

    internal AluPartTreeEntity( IComponent component ) : base( component )
    {
      //empty
    }

    //IAluPosNoTreeEntity

    public string GetName()
    {
      return Component.GetName();
    }

    public void Highlight()
    {
      // Returning early keeps a second call from saving the red color as the original.
      if ( highlighted )
      {
        return;
      }

      originalColor = Component.GetColorProperties();
      // When the component has no colors of its own, the model's colors are used as the base. In
      // that case originalColor stays null, so RemoveHighlight sets null back.
      ColorProperties color = originalColor?.GetCopy() ?? Component.GetModel().GetColorProperties();
      Color newColor = Color.FromKnownColor( KnownColor.Red );
      color.Red = newColor.R;
      color.Green = newColor.G;
      color.Blue = newColor.B;
      Component.SetColorProperties( color );

      highlighted = true;
    }

    public void RemoveHighlight()
    {
      if ( !highlighted )
      {
        return;
      }

      Component.SetColorProperties( originalColor );
      originalColor = null;
      highlighted = false;
    }
  }
}
