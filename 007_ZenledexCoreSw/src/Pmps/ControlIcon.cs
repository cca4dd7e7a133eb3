using SolidWorks.Interop.swconst;

namespace Zenledex.Core.Sw.Pmps
{
    /// <summary>
    /// Standard picture label of a control; the values are the host's <see cref="swControlBitmapLabelType_e"/>.
    /// </summary>
    public enum ControlIcon
    {
        None = 0,
        Beam = (int)swControlBitmapLabelType_e.swBitmapLabel_SelectComponent,
        BEAM = Beam,
        BeamCuts = (int)swControlBitmapLabelType_e.swBitmapLabel_SelectComponent,
        SelectlineComponent = (int)swControlBitmapLabelType_e.swBitmapLabel_SelectComponent,
        SelectlineSketch = (int)swControlBitmapLabelType_e.swBitmapLabel_SelectProfile,
        Face = (int)swControlBitmapLabelType_e.swBitmapLabel_SelectFace,
        Cut = (int)swControlBitmapLabelType_e.swBitmapLabel_SelectFaceSurface,
        CUT_EXTRUDE = Cut
    }
}
