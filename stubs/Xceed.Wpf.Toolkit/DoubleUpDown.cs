// Stand-in for the Extended WPF Toolkit's DoubleUpDown: a text box for a number.
using System.Windows.Controls;

namespace Xceed.Wpf.Toolkit
{
    public class DoubleUpDown : TextBox
    {
    }
}
