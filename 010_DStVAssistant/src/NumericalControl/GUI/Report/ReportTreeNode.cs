/*
 * Defines the nodes of the DStV report tree: a root, nodes that group by beam type, and leaf nodes
 * for each kind of analyzed profile, plate or body. Each node carries a header, children and an
 * SVG icon stream read from embedded resources, with a default DStV icon that subclasses replace
 * in their constructors. SelectableEntity maps a node to what gets selected in the model: the
 * component for the AllaRel nodes, the body for identified, unidentified and user-provided nodes.
 * For root and collection nodes it is a SelectableCollection of the children's entities, so
 * selecting a branch reaches every leaf beneath it.
 */
using Zenledex.Core.Wrapper.Interfaces;
using Zenledex.NumericalControl.DSTV.BeamHandling;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using SolidWorksWrapper = Zenledex.Core.Wrapper;

namespace DStVAssistant.NumericalControl.GUI.Report
{
  internal abstract class ReportTreeNode
  {
    /// <summary>
    /// An observable collection lets a bound tree view update when children are added or removed.
    /// </summary>
    public ObservableCollection<ReportTreeNode> Children { get; set; } = new ObservableCollection<ReportTreeNode>();
    public string Header { get; set; }
    public Stream Image { get; set; }

    public ReportTreeNode(string header)
    {
      // Default icon; the resource lookup returns null when no resource has this name, which
      // leaves Image null.
      Image = ExecutingAssembly.GetManifestResourceStream("DStVAssistant.NumericalControl.GUI.Report.Resources.Icons.DStV.svg");
      Header = header;
    }

    public static Assembly ExecutingAssembly = System.Reflection.Assembly.GetExecutingAssembly();

    public void SetImageStream(string manifestResourceName)
    {
      Image = ExecutingAssembly.GetManifestResourceStream(manifestResourceName);
    }

    public abstract ISelectable SelectableEntity { get; }

    protected static Stream GetIconStream(NcBeamType beamType)
    {
      // The resource name comes from the enum value's name, so a value named N maps to
      // ...Icons.N.svg; a value with no matching SVG gives a null stream.
      var resourceName = $"DStVAssistant.NumericalControl.GUI.Report.Resources.Icons.{beamType.ToString()}.svg";
      return ExecutingAssembly.GetManifestResourceStream(resourceName);
    }

    /// <summary>
    /// True for the five profile leaf kinds; plate, root and collection nodes give false.
    /// </summary>
    internal static bool IsProfileNode(ReportTreeNode node)
    {
      return node is AllaRelProfileNode
        || node is AllaRelBentProfileNode
        || node is IdentifiedProfileNode
        || node is UserInfoProvidedNode
        || node is UnidentifiedProfileNode;
    }
  }

  internal class RootNode : ReportTreeNode
  {
    public override ISelectable SelectableEntity
    {
      get
      {
        // Built anew on every read from the current children, and nested collections recurse, so
        // the root covers every leaf.
        return new SelectableCollection(Children.Select(child => child.SelectableEntity));
      }
    }

    public RootNode(string header) : base(header) { }
  }

  internal class ProfileCollectionNode : ReportTreeNode
  {
    /// <summary>
    /// Records the beam type this group holds; the header shows the same enum name.
    /// </summary>
    internal NcBeamType CollectionBeamType;

    public ProfileCollectionNode(NcBeamType beamType) : base(beamType.ToString())
    {
      Image = GetIconStream(beamType);
      CollectionBeamType = beamType;
    }

    public override ISelectable SelectableEntity
    {
      get
      {
        return new SelectableCollection(Children.Select(child => child.SelectableEntity));
      }
    }
  }

  internal class AllaRelProfileNode : ReportTreeNode
  {
    internal NumericalControl.NcBeams.DStVNcBeam ncBeam;

    internal SolidWorksWrapper.Component owningComponent;

    public AllaRelProfileNode(SolidWorksWrapper.Component owningComponent, NumericalControl.NcBeams.DStVNcBeam ncBeam) :
      base(owningComponent.ShortName)
    {
      Image = GetIconStream(ncBeam.TypeAbbreviation);
      this.owningComponent = owningComponent;
      this.ncBeam = ncBeam;
    }

    /// <summary>
    /// Selecting this node selects the whole component, not a single body.
    /// </summary>
    public override ISelectable SelectableEntity => owningComponent;
  }

  internal class AllaRelBentProfileNode : ReportTreeNode
  {
    internal NumericalControl.NcBeams.BentNcBeam ncBeam;

    internal SolidWorksWrapper.Component owningComponent;

    public AllaRelBentProfileNode(SolidWorksWrapper.Component owningComponent, NumericalControl.NcBeams.BentNcBeam ncBeam) :
      base(owningComponent.ShortName)
    {
      Image = GetIconStream(ncBeam.TypeAbbreviation);
      this.owningComponent = owningComponent;
      this.ncBeam = ncBeam;
    }

    public override ISelectable SelectableEntity => owningComponent;
  }

  internal class AllaRelPlateNode : ReportTreeNode
  {
    internal NumericalControl.NcBeams.DStVNcPlate ncPlate;

    internal SolidWorksWrapper.Component owningComponent;

    public AllaRelPlateNode(SolidWorksWrapper.Component owningComponent, NumericalControl.NcBeams.DStVNcPlate ncPlate) :
      base(owningComponent.ShortName)
    {
      Image = GetIconStream(ncPlate.TypeAbbreviation);
      this.owningComponent = owningComponent;
      this.ncPlate = ncPlate;
    }

    public override ISelectable SelectableEntity => owningComponent;
  }

  internal class IdentifiedProfileNode : ReportTreeNode
  {
    internal Zenledex.NumericalControl.ProfileDetection.IdentifiedNcBeam identifiedBeam;
    internal SolidWorksWrapper.Component owningComponent;

    internal SolidWorksWrapper.Body correspondingBody;

    public IdentifiedProfileNode(SolidWorksWrapper.Component owningComponent, SolidWorksWrapper.Body correspondingBody,
      Zenledex.NumericalControl.ProfileDetection.IdentifiedNcBeam identifiedBeam) : base(owningComponent.ShortName)
    {
      Image = GetIconStream(identifiedBeam.TypeAbbreviation);
      this.owningComponent = owningComponent;
      this.correspondingBody = correspondingBody;
      this.identifiedBeam = identifiedBeam;
    }

    /// <summary>
    /// Selects only the matched body inside the component.
    /// </summary>
    public override ISelectable SelectableEntity => correspondingBody;
  }

  internal class UnidentifiedProfileNode : ReportTreeNode
  {
    internal SolidWorksWrapper.Component owningComponent;

    internal SolidWorksWrapper.Body unidentifiedBody;
    /// <summary>
    /// The default of 1 is always overwritten by the constructor's quantity.
    /// </summary>
    internal uint quantity = 1;

    public UnidentifiedProfileNode(SolidWorksWrapper.Component owningComponent, SolidWorksWrapper.Body unidentifiedBody, uint quantity) :
      base(owningComponent.ShortName)
    {
      // Unidentified bodies have no beam type, so they use a fixed not-identified icon.
      Image = ExecutingAssembly.GetManifestResourceStream("DStVAssistant.NumericalControl.GUI.Report.Resources.Icons.Not-Identified.svg");
      this.owningComponent = owningComponent;
      this.unidentifiedBody = unidentifiedBody;
      this.quantity = quantity;
    }

    public override ISelectable SelectableEntity => unidentifiedBody;
  }

  internal class UserInfoProvidedNode : ReportTreeNode
  {
    internal SolidWorksWrapper.Component owningComponent;

    internal SolidWorksWrapper.Body correspondingBody;
    internal NumericalControl.NcBeams.UserProvidedNcBeam userProvidedBeam;

    public UserInfoProvidedNode(SolidWorksWrapper.Component owningComponent, SolidWorksWrapper.Body correspondingBody,
      NumericalControl.NcBeams.UserProvidedNcBeam userProvidedBeam) : base(owningComponent.ShortName)
    {
      Image = GetIconStream(userProvidedBeam.TypeAbbreviation);
      this.owningComponent = owningComponent;
      this.correspondingBody = correspondingBody;
      this.userProvidedBeam = userProvidedBeam;
    }

    public override ISelectable SelectableEntity => correspondingBody;
  }

  internal class SelectableCollection : IEnumerable<ISelectable>, ISelectable
  {
    public List<ISelectable> Collection;

    public SelectableCollection()
    {
      Collection = new List<ISelectable>();
    }

    public SelectableCollection(IEnumerable<ISelectable> selectables)
    {
      Collection = selectables.ToList();
    }

    public IEnumerator<ISelectable> GetEnumerator()
    {
      return Collection.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return Collection.GetEnumerator();
    }

    /// <summary>
    /// Clears the selection once unless appending, then selects each item in append mode so items
    /// do not clear each other. The &amp;&amp; stops calling Select after the first item that
    /// returns false, so later items stay unselected. An empty collection returns true.
    /// </summary>
    public bool Select(bool append, SolidWorksWrapper.SelectData selectData)
    {
      if (!append)
      {
        SolidWorksWrapper.SelectionManager.ClearSelection();
      }

      return Collection.Aggregate(true, (acc, next) => acc && next.Select(true, selectData));
    }

    /// <summary>
    /// Clears in the same way, but every item is attempted whatever happens to the others, and no
    /// result is returned.
    /// </summary>
    public void SelectStrict(bool append, SolidWorksWrapper.SelectData selectData)
    {
      if (!append)
      {
        SolidWorksWrapper.SelectionManager.ClearSelection();
      }

      foreach (var item in Collection)
      {
        item.SelectStrict(true, selectData);
      }
    }
  }
}
