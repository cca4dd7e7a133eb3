/*
 * Shows a message above two labelled text boxes, each listing one item per line. A null label
 * collapses its heading instead of leaving it blank.
 */
using System.Collections.Generic;
using System.Text;
using System.Windows;

namespace Zenledex.AluFrame
{
	public partial class ListBoxDialogDouble : Window
	{
		public ListBoxDialogDouble(string message, string labelText1, IList<string> boxContent1, string labelText2, IList<string> boxContent2)
		{
			InitializeComponent();
			Title				= Strings.AluFrameAssistant;
			BaseMessageLabel.Text = message;
			OkButton.Content	= Strings.Ok;

			if (labelText1 != null) Label1.Text = labelText1;
			else Label1.Visibility = System.Windows.Visibility.Collapsed;
			if (labelText2 != null) Label2.Text = labelText2;
			else Label2.Visibility = System.Windows.Visibility.Collapsed;
			
			// Every item, including the last, is followed by '\n', so an empty list gives an empty
			// box. A null list throws when the foreach enumerates it.
			var sb = new StringBuilder();
			foreach (var item in boxContent1)
			{
				sb.Append(item);
				sb.Append('\n');
			}
			Box1.Text = sb.ToString();
			sb = new StringBuilder();
			foreach (var item in boxContent2)
			{
				sb.Append(item);
				sb.Append('\n');
			}
			Box2.Text = sb.ToString();
		}
	}
}
