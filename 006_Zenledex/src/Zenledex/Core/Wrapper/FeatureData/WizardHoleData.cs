/*
 * Wraps a SolidWorks WizardHoleFeatureData2 object so callers can read and change hole wizard
 * settings through typed members. Nearly every property forwards to the held object. Int codes are
 * cast to and from swconst enums, and faces, vertices, bodies and sketch points are turned into
 * this library's wrapper types through SwConverter. The held object is assigned through the
 * IWrapper.Data setter, and the static Converter lets generic conversion code produce this type
 * from the raw SolidWorks object. Three static helpers work apart from the held object and map a
 * diameter to a DIN hole size and its text label.
 */
using System.Collections.Generic;
using System.Linq;
using Zenledex.Core.Wrapper.Base;
using Zenledex.Core.Wrapper.Entities;
using Zenledex.Core.Wrapper.Sketches;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using Body2 = SolidWorks.Interop.sldworks.Body2;
using Face = Zenledex.Core.Wrapper.Entities.Face;
using Vertex = Zenledex.Core.Wrapper.Entities.Vertex;
using SketchPoint = Zenledex.Core.Wrapper.Sketches.SketchPoint;

namespace Zenledex.Core.Wrapper.FeatureData
{
  /// <summary>
  /// Holds no state beyond SwWizardHoleData, and every instance member except the IWrapper.Data
  /// getter reads through it. Calling any of those members before Data is assigned throws a
  /// NullReferenceException.
  /// </summary>
  public class WizardHoleData : IWrapper, IHasConverter<WizardHoleData>
  {
    /// <summary>
    /// Internal so that converters and other wrappers in this assembly can reach the raw SolidWorks
    /// object.
    /// </summary>
    internal WizardHoleFeatureData2 SwWizardHoleData;

    object IWrapper.Data
    {
      get => SwWizardHoleData;
      // A direct cast, so assigning an object of any other type throws InvalidCastException, while
      // null is stored as null.
      set => SwWizardHoleData = (WizardHoleFeatureData2) value;
    }

    IConverter<WizardHoleData>
      IHasConverter<WizardHoleData>.GetConverter() =>
      Converter;

    /// <summary>
    /// One converter instance is shared by all WizardHoleData objects and is handed out by the
    /// explicit GetConverter implementation above.
    /// </summary>
    internal static IConverter<WizardHoleData> Converter { get; } =
      new WrapperConverter<WizardHoleFeatureData2, WizardHoleData>();

    public bool AssemblyFeatureScope
    {
      get => SwWizardHoleData.AssemblyFeatureScope;
      set => SwWizardHoleData.AssemblyFeatureScope = value;
    }

    public bool AutoSelect
    {
      get => SwWizardHoleData.AutoSelect;
      set => SwWizardHoleData.AutoSelect = value;
    }

    public bool AutoSelectComponents
    {
      get => SwWizardHoleData.AutoSelectComponents;
      set => SwWizardHoleData.AutoSelectComponents = value;
    }

    public double CounterBoreDepth
    {
      get => SwWizardHoleData.CounterBoreDepth;
      set => SwWizardHoleData.CounterBoreDepth = value;
    }

    public double CounterBoreDiameter
    {
      get => SwWizardHoleData.CounterBoreDiameter;
      set => SwWizardHoleData.CounterBoreDiameter = value;
    }

    public double CounterDrillAngle
    {
      get => SwWizardHoleData.CounterDrillAngle;
      set => SwWizardHoleData.CounterDrillAngle = value;
    }

    public double CounterDrillDepth
    {
      get => SwWizardHoleData.CounterDrillDepth;
      set => SwWizardHoleData.CounterDrillDepth = value;
    }

    public double CounterDrillDiameter
    {
      get => SwWizardHoleData.CounterDrillDiameter;
      set => SwWizardHoleData.CounterDrillDiameter = value;
    }

    public double CounterSinkAngle
    {
      get => SwWizardHoleData.CounterSinkAngle;
      set => SwWizardHoleData.CounterSinkAngle = value;
    }

    public double CounterSinkDiameter
    {
      get => SwWizardHoleData.CounterSinkDiameter;
      set => SwWizardHoleData.CounterSinkDiameter = value;
    }

    public double Depth
    {
      get => SwWizardHoleData.Depth;
      set => SwWizardHoleData.Depth = value;
    }

    public double Diameter
    {
      get => SwWizardHoleData.Diameter;
      set => SwWizardHoleData.Diameter = value;
    }

    public double DrillAngle
    {
      get => SwWizardHoleData.DrillAngle;
      set => SwWizardHoleData.DrillAngle = value;
    }

    public swEndConditions_e EndCondition
    {
      // A plain enum cast with no range check, so an integer not named in swEndConditions_e comes
      // back as an unnamed enum value instead of failing.
      get => (swEndConditions_e) SwWizardHoleData.EndCondition;
      set => SwWizardHoleData.EndCondition = (int) value;
    }

    /// <summary>
    /// Wraps the Face property, which is a different source from EndConditionFace further down,
    /// which reads IFace.
    /// </summary>
    public Face Face => SwConverter.Convert<Face>(SwWizardHoleData.Face);

    public double FarCounterSinkAngle
    {
      get => SwWizardHoleData.FarCounterSinkAngle;
      set => SwWizardHoleData.FarCounterSinkAngle = value;
    }

    public double FarCounterSinkDiameter
    {
      get => SwWizardHoleData.FarCounterSinkDiameter;
      set => SwWizardHoleData.FarCounterSinkDiameter = value;
    }

    /// <summary>
    /// Read-only here. It maps FarSideCounterSink on the SolidWorks object to a shorter name.
    /// </summary>
    public bool FarCounterSink => SwWizardHoleData.FarSideCounterSink;

    public string FastenerSize => SwWizardHoleData.FastenerSize;

    public string FastenerType => SwWizardHoleData.FastenerType;

    /// <summary>
    /// No setter is offered. ChangeStandard and InitializeHole are the members here that take a
    /// fastener type.
    /// </summary>
    public swWzdHoleStandardFastenerTypes_e FastenerType2 =>
      (swWzdHoleStandardFastenerTypes_e) SwWizardHoleData.FastenerType2;

    public bool FeatureScope
    {
      get => SwWizardHoleData.FeatureScope;
      set => SwWizardHoleData.FeatureScope = value;
    }

    public List<Body> FeatureScopeBodies
    {
      // Builds a new list on every read, so adding to or removing from the returned list does not
      // change the feature. Assign a whole list through the setter to write back.
      get => SwConverter.Convert<Body>(SwWizardHoleData.FeatureScopeBodies as object[]).ToList();
      // Unwraps each body to its SwBody and stores the array. A null list makes Select throw
      // ArgumentNullException before anything is assigned.
      set => SwWizardHoleData.FeatureScopeBodies =
        value.Select(body => body.SwBody).ToArray();
    }

    public double HeadClearance
    {
      get => SwWizardHoleData.HeadClearance;
      set => SwWizardHoleData.HeadClearance = value;
    }

    public swWzdHoleCounterSinkHeadClearanceTypes_e HeadClearanceType
    {
      get => (swWzdHoleCounterSinkHeadClearanceTypes_e) SwWizardHoleData.HeadClearanceType;
      set => SwWizardHoleData.HeadClearanceType = (int) value;
    }

    public double HoleDepth
    {
      get => SwWizardHoleData.HoleDepth;
      set => SwWizardHoleData.HoleDepth = value;
    }

    public double HoleDiameter
    {
      get => SwWizardHoleData.HoleDiameter;
      set => SwWizardHoleData.HoleDiameter = value;
    }

    public swWzdHoleScrewClearanceTypes_e HoleFit
    {
      get => (swWzdHoleScrewClearanceTypes_e) SwWizardHoleData.HoleFit;
      set => SwWizardHoleData.HoleFit = (int) value;
    }

    /// <summary>
    /// Reads IFace rather than Face, so this can differ from the Face property above.
    /// </summary>
    public Face EndConditionFace => SwConverter.Convert<Face>(SwWizardHoleData.IFace);

    public Vertex EndConditionVertex => SwConverter.Convert<Vertex>(SwWizardHoleData.IVertex);

    public double Length
    {
      get => SwWizardHoleData.Length;
      set => SwWizardHoleData.Length = value;
    }

    public double MajorDiameter
    {
      get => SwWizardHoleData.MajorDiameter;
      set => SwWizardHoleData.MajorDiameter = value;
    }

    public double MidCounterSinkAngle
    {
      get => SwWizardHoleData.MidCounterSinkAngle;
      set => SwWizardHoleData.MidCounterSinkAngle = value;
    }

    public double MidCounterSinkDiameter
    {
      get => SwWizardHoleData.MidCounterSinkDiameter;
      set => SwWizardHoleData.MidCounterSinkDiameter = value;
    }

    public double MinorDiameter
    {
      get => SwWizardHoleData.MinorDiameter;
      set => SwWizardHoleData.MinorDiameter = value;
    }

    public double NearCounterSinkAngle
    {
      get => SwWizardHoleData.NearCounterSinkAngle;
      set => SwWizardHoleData.NearCounterSinkAngle = value;
    }

    public double NearCounterSinkDiameter
    {
      get => SwWizardHoleData.NearCounterSinkDiameter;
      set => SwWizardHoleData.NearCounterSinkDiameter = value;
    }

    public bool NearCounterSink => SwWizardHoleData.NearSideCounterSink;

    public double OffsetDistance
    {
      get => SwWizardHoleData.OffsetDistance;
      set => SwWizardHoleData.OffsetDistance = value;
    }

    public bool PropagateFeatureToParts
    {
      get => SwWizardHoleData.PropagateFeatureToParts;
      set => SwWizardHoleData.PropagateFeatureToParts = value;
    }

    public bool ReverseDirection
    {
      get => SwWizardHoleData.ReverseDirection;
      set => SwWizardHoleData.ReverseDirection = value;
    }

    public string Standard => SwWizardHoleData.Standard;

    /// <summary>
    /// Read-only. Use ChangeStandard or InitializeHole to change the standard.
    /// </summary>
    public swWzdHoleStandards_e Standard2
    {
      get => (swWzdHoleStandards_e) SwWizardHoleData.Standard2;
    }

    public double TapDrillDepth
    {
      get => SwWizardHoleData.TapDrillDepth;
      set => SwWizardHoleData.TapDrillDepth = value;
    }

    public double TapDrillDiameter
    {
      get => SwWizardHoleData.TapDrillDiameter;
      set => SwWizardHoleData.TapDrillDiameter = value;
    }

    public swWzdHoleHcoilTapTypes_e TapType
    {
      get => (swWzdHoleHcoilTapTypes_e) SwWizardHoleData.TapType;
      set => SwWizardHoleData.TapType = (int) value;
    }

    public double ThreadAngle
    {
      get => SwWizardHoleData.ThreadAngle;
      set => SwWizardHoleData.ThreadAngle = value;
    }

    public string ThreadClass
    {
      get => SwWizardHoleData.ThreadClass;
      set
      {
        // Only the exact strings "1B", "2B" and "3B" reach SolidWorks. Any other value, including
        // null, "2b" or "6H", is dropped silently without an exception, and the getter keeps
        // returning the previous class.
        switch (value)
        {
          case ("1B"):
          case ("2B"):
          case ("3B"):
            SwWizardHoleData.ThreadClass = value;
            break;
        }
      }
    }

    public double ThreadDepth
    {
      get => SwWizardHoleData.ThreadDepth;
      set => SwWizardHoleData.ThreadDepth = value;
    }

    public double ThreadDiameter
    {
      get => SwWizardHoleData.ThreadDiameter;
      set => SwWizardHoleData.ThreadDiameter = value;
    }

    public swWzdHoleThreadEndCondition_e ThreadEndCondition
    {
      get => (swWzdHoleThreadEndCondition_e) SwWizardHoleData.ThreadEndCondition;
      set => SwWizardHoleData.ThreadEndCondition = (int) value;
    }

    public double ThruHoleDepth
    {
      get => SwWizardHoleData.ThruHoleDepth;
      set => SwWizardHoleData.ThruHoleDepth = value;
    }

    public double ThruHoleDiameter
    {
      get => SwWizardHoleData.ThruHoleDiameter;
      set => SwWizardHoleData.ThruHoleDiameter = value;
    }

    public double ThruTapDrillDepth
    {
      get => SwWizardHoleData.ThruTapDrillDepth;
      set => SwWizardHoleData.ThruTapDrillDepth = value;
    }

    public double ThruTapDrillDiameter
    {
      get => SwWizardHoleData.ThruTapDrillDiameter;
      set => SwWizardHoleData.ThruTapDrillDiameter = value;
    }

    public swWzdHoleTypes_e Type
    {
      get => (swWzdHoleTypes_e) SwWizardHoleData.Type;
      set => SwWizardHoleData.Type = (int) value;
    }

    public Vertex Vertex => SwConverter.Convert<Vertex>(SwWizardHoleData.Vertex);

    /// <summary>
    /// Passes the raw document and component objects. A null component throws when SwComponent is
    /// read, before SolidWorks is called. Pair this call with ReleaseSelectionAccess.
    /// </summary>
    public bool AccessSelections(ModelDoc topDoc, Component component)
    {
      return SwWizardHoleData.AccessSelections(
        topDoc.modelDoc,
        component.SwComponent
      );
    }

    public bool ChangeStandard(swWzdHoleStandards_e standard, swWzdHoleStandardFastenerTypes_e fastenerType,
      string fastenerSize)
    {
      // The enums are cast to the int codes that the SolidWorks call expects. The bool result is
      // returned unchanged.
      return SwWizardHoleData.ChangeStandard((int) standard, (int) fastenerType, fastenerSize);
    }

    public object GetEndConditionReference(
      out swSelectionReferenceTypes_e referenceType)
    {
      // The returned object is the raw SolidWorks reference and is not wrapped. Only the out code
      // is converted to an enum.
      var o = SwWizardHoleData.GetEndConditionReference(out var referenceOut);
      referenceType = (swSelectionReferenceTypes_e) referenceOut;
      return o;
    }

    public int GetFeatureScopeBodiesCount()
    {
      return SwWizardHoleData.GetFeatureScopeBodiesCount();
    }

    public int GetSketchPointCount()
    {
      return SwWizardHoleData.GetSketchPointCount();
    }

    public List<SketchPoint> GetSketchPoints()
    {
      // Like FeatureScopeBodies, this builds a fresh list of wrappers on every call.
      return
        SwConverter.Convert<SketchPoint>(SwWizardHoleData.GetSketchPoints() as
          object[]).ToList();
    }

    public void InitializeHole(swWzdGeneralHoleTypes_e genericHoleType, swWzdHoleStandards_e standard,
      swWzdHoleStandardFastenerTypes_e fastenerType, string fastenerSize, swEndConditions_e endCondition)
    {
      // Arguments are cast to int and passed in the order the SolidWorks method takes them. Any
      // result is discarded.
      SwWizardHoleData.InitializeHole(
        (int) genericHoleType,
        (int) standard,
        (int) fastenerType,
        fastenerSize,
        (int) endCondition);
    }

    public void ReleaseSelectionAccess()
    {
      SwWizardHoleData.ReleaseSelectionAccess();
    }

    public void SetEndConditionReference(IWrapper referenceObject)
    {
      // Passes the raw object behind any wrapper, so a Face, Vertex or other IWrapper can be
      // given. A null wrapper throws when Data is read.
      SwWizardHoleData.SetEndConditionReference(referenceObject.Data);
    }

    /// <summary>
    /// Rounds down to the largest listed size that the diameter reaches. Each limit sits a
    /// millionth below the next size, so values that are only slightly short still count as that
    /// size. For example, 4.9999995 is not below 4.999999 and gives Diam5, while 4.9 gives Diam4.
    /// Zero and negative values give Diam1. NaN fails every comparison and falls through to Diam25,
    /// as does anything from 24.999999 up. The raw number is compared as given, with no unit
    /// conversion.
    /// </summary>
    public static DinHoleSizes GetApproxDinSize(double diameter)
    {
      if (diameter < 1.499999) return DinHoleSizes.Diam1;
      if (diameter < 1.999999) return DinHoleSizes.Diam1_5;
      if (diameter < 2.499999) return DinHoleSizes.Diam2;
      if (diameter < 2.999999) return DinHoleSizes.Diam2_5;
      if (diameter < 3.999999) return DinHoleSizes.Diam3;
      if (diameter < 4.999999) return DinHoleSizes.Diam4;
      if (diameter < 5.999999) return DinHoleSizes.Diam5;
      if (diameter < 7.999999) return DinHoleSizes.Diam6;
      if (diameter < 9.999999) return DinHoleSizes.Diam8;
      if (diameter < 11.999999) return DinHoleSizes.Diam10;
      if (diameter < 15.999999) return DinHoleSizes.Diam12;
      if (diameter < 19.999999) return DinHoleSizes.Diam16;
      if (diameter < 24.999999) return DinHoleSizes.Diam20;
      return DinHoleSizes.Diam25;
    }

    /// <summary>
    /// Produces a diameter sign and one decimal place for each listed size. Any other value, such
    /// as an int cast to DinHoleSizes, returns "Error".
    /// </summary>
    public static string ToSizeString(DinHoleSizes dinHoleSize)
    {
      switch (dinHoleSize)
      {
        case DinHoleSizes.Diam1:
          return "Ø1.0";
        case DinHoleSizes.Diam1_5:
          return "Ø1.5";
        case DinHoleSizes.Diam2:
          return "Ø2.0";
        case DinHoleSizes.Diam2_5:
          return "Ø2.5";
        case DinHoleSizes.Diam3:
          return "Ø3.0";
        case DinHoleSizes.Diam4:
          return "Ø4.0";
        case DinHoleSizes.Diam5:
          return "Ø5.0";
        case DinHoleSizes.Diam6:
          return "Ø6.0";
        case DinHoleSizes.Diam8:
          return "Ø8.0";
        case DinHoleSizes.Diam10:
          return "Ø10.0";
        case DinHoleSizes.Diam12:
          return "Ø12.0";
        case DinHoleSizes.Diam16:
          return "Ø16.0";
        case DinHoleSizes.Diam20:
          return "Ø20.0";
        case DinHoleSizes.Diam25:
          return "Ø25.0";
        default:
          return "Error";
      }
    }

    /// <summary>
    /// Chains the two helpers. For example, 7.5 is below 7.999999, so it becomes Diam6 and then
    /// "Ø6.0".
    /// </summary>
    public static string GetApproxSizeString(double diameter)
    {
      return ToSizeString(GetApproxDinSize(diameter));
    }
  }
}
