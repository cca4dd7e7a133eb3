using SharpVectors.Converters;

namespace ProfileManager.GUI.UserControls.PopUp
{
    /// <summary>
    /// SVG view whose tooltip shows the same picture enlarged.
    /// </summary>
    public class SvgViewerWithToolTip : SvgViewbox
    {
        public SvgViewerWithToolTip()
        {
            var large = new SvgViewbox { Width = 300, Height = 300 };
            ToolTipOpening += (s, e) => large.Source = Source;
            ToolTip = large;
        }
    }
}
