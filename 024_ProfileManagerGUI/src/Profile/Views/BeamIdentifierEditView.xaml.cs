/*
 * Code-behind for the BeamIdentifierEditView user control; its constructor only builds the
 * XAML-defined layout through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace ProfileManager.GUI.Profile.Views
{
    /// <summary>
    /// Interaktionslogik für BeamIdentifierEditView.xaml
    /// </summary>
    public partial class BeamIdentifierEditView : UserControl
    {
        public BeamIdentifierEditView()
        {
            InitializeComponent();
        }
    }
}
