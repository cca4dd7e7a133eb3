/*
 * Keeps a beam's position number in a component attribute named "KlBOM" and hands reading and
 * writing of the number to PartPosNumberAttribute.
 */
using Zenledex.Core.ModelObjects;
using Zenledex.Alu;
using Zenledex.AluBom;


namespace Zenledex.AluBom {
  public class AluBeamPosNumber : AluBeam, IHasPosNumber {
    public AluBeamPosNumber(IComponent component, IBeamDb beamDatabase) : base(component, beamDatabase) { }

    /// <summary>
    /// Returns null when the component has no KlBOM attribute, so an unnumbered beam stays
    /// unnumbered.
    /// </summary>
    public new uint? GetPosNumber() {
      var attr = Component.GetAttributeByName("KlBOM");
      if (attr == null) {
        return null;
      }
      PartPosNumberAttribute hasPosNumber = new PartPosNumberAttribute(attr);
      return hasPosNumber.GetPosNumber();
    }

    public new void SetPosNumber(uint posNumber) {
      var attr = Component.GetAttributeByName("KlBOM");
      if (attr == null) {
        // Adds the missing attribute through the component's model, so the write always has an
        // attribute.
        attr = Component.GetModel().AddAttribute("KlBOM");
      }
      PartPosNumberAttribute hasPosNumber = new PartPosNumberAttribute(attr);
      hasPosNumber.SetPosNumber(posNumber);
    }
  }
}
