/*
 * A dialog that collects a part type: typing stores the text in PartType, OK is enabled only while
 * it is non-empty, and clicking OK closes the dialog with DialogResult true.
 */
using Zenledex.Core.Wrapper;
using System.Windows;
using System.Windows.Controls;

namespace Zenledex.Part.StdParts
{
	/// <summary>
	/// Interaktionslogik für StandardAttributeGui.xaml
	/// </summary>
	public partial class StandardAttributeGui : Window
	{
		public string PartType { get; private set; } = string.Empty;

		public StandardAttributeGui()
		{
			InitializeComponent();
		}

		private void TxtPartType_TextChanged(object sender, TextChangedEventArgs e)
		{
			if (sender is TextBox txtBox)
			{
				PartType = txtBox.Text;
			}

			// This checks the stored property, so when the sender is not a TextBox the last stored
			// text decides.
			BtnOk.IsEnabled = !string.IsNullOrEmpty(PartType);
		}

		private void BtnOk_Click(object sender, RoutedEventArgs e)
		{
			DialogResult = true;
			Close();
		}
	}
}
