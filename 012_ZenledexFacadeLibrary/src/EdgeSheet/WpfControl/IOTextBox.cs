using System.Windows.Controls;

namespace Zenledex.FacadeLibrary.EdgeSheet.WpfControl
{
    /// <summary>
    /// Text box for one input or output value of the edge sheet dimensions.
    /// </summary>
    public class IOTextBox : TextBox
    {
    }
}
