/*
 * Adds a name and a reversible red highlight to a position-numbered beam. Highlight saves the
 * component's colour properties and paints the component red. RemoveHighlight puts the saved
 * colour back. The highlighted flag makes a repeated call to either method do nothing.
 */
using Zenledex.Alu;
using Zenledex.Core.ModelObjects;
using Zenledex.Core.Params;
using System.Drawing;


namespace Zenledex.AluBom {
  public class AluBeamTreeEntity : AluBeamPosNumber, IAluPosNoTreeEntity, IHasPosNumber {

    private ColorProperties originalColor;
    private bool highlighted;

    internal AluBeamTreeEntity(IComponent component, IBeamDb beamDatabase) : base(component, beamDatabase) { }

    public string GetName() {
      return Component.GetName();
    }

    public new void Highlight() {
      if (highlighted) {
        return;
      }
      originalColor = Component.GetColorProperties();
      // Edits originalColor's copy rather than the saved object, and uses the model's colour
      // properties when the component returned null.
      var color = originalColor?.GetCopy() ?? Component.GetModel().GetColorProperties();
      var red = Color.FromKnownColor(KnownColor.Red);
      color.Red = red.R;
      color.Green = red.G;
      color.Blue = red.B;
      Component.SetColorProperties(color);
      highlighted = true;
    }

    public new void RemoveHighlight() {
      if (!highlighted) {
        return;
      }
      Component.SetColorProperties(originalColor);
      originalColor = null;
      highlighted = false;
    }
  }
}
