using ProfileManager.GUI.UserControls.Tooltip;
using System.Windows.Controls;

namespace ProfileManager.GUI.UserControls.PopUp
{
    /// <summary>
    /// Tooltip content listing the dimensions of an item under a header.
    /// </summary>
    public class Inspector : UserControl
    {
        public Inspector(IInspectable inspectable, string header)
        {
            Content = new StackPanel { Children = { new TextBlock { Text = header }, new Dimensions(inspectable, header) } };
        }
    }
}
