/*
 * Code-behind for a drag-and-drop editor of naming tokens. Dropping a source token adds a new
 * target token, and dropping a target token onto another item moves it to that item's position.
 * The drag-over check reads the drag data under the key "View", and the drop reads it under
 * "Model". Plain-text and custom-property tokens ask for a value in a dialog first, and cancelling
 * that dialog adds nothing. All changes go to TokenTarget on the view model taken from
 * DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using DStVAssistant.Settings.ViewModels;
using DStVAssistant.Settings.Resources;

namespace DStVAssistant.Settings.Views
{
    /// <summary>
    /// Interaction logic for NamingTargetView.xaml
    /// </summary>
    public partial class NamingTargetView : UserControl
    {
        /// <summary>
        /// Read from DataContext on each use; it is null when DataContext is not a
        /// NamingTargetViewModel.
        /// </summary>
        private NamingTargetViewModel viewModel => DataContext as NamingTargetViewModel;

        public NamingTargetView()
        {
            // This style attaches the drop handler to every item container, so a drop on an item
            // reaches ListView_Drop with that item as sender.
            Style containerStyle = new Style(typeof(ListViewItem));
            containerStyle.Setters.Add(new EventSetter(ListViewItem.DropEvent, new DragEventHandler(TargetTokenView_Drop)));

            // The style is assigned only after InitializeComponent, because the
            // TargetTokenListView field is set while the markup loads.
            InitializeComponent();
            TargetTokenListView.ItemContainerStyle = containerStyle;
        }

        private void ListView_DragOver(object sender, DragEventArgs e)
        {
            // The effects change only when the drag carries a source token view; other drags keep
            // their default effects.
            if (e.Data.GetData("View") is SourceNameTokenView)
            {
                if (e.Data.GetData("View") is SourceNameTokenView)
                {
                    e.Effects = DragDropEffects.Copy;
                }
                else
                {
                    e.Effects = DragDropEffects.None;
                }
            }
        }

        /// <summary>
        /// This function is called to ensure that when dropping item onto another item, the containing list is informed, too.
        /// </summary>
        private void TargetTokenView_Drop(object sender, DragEventArgs e)
        {
            ListView_Drop(sender, e);
        }

        private void ListView_Drop(object sender, DragEventArgs e)
        {
            // A drop already handled further down, on an item, is skipped here, so one drop is
            // processed only once.
            if (! e.Handled)
            {
                if (sender is ListViewItem receivingLVI)
                {
                    e.Handled = true;

                    // The position of the item dropped on; it is -1 when that item's DataContext
                    // is not in TokenTarget, and then InsertToken appends.
                    int index = viewModel.TokenTarget.IndexOf(receivingLVI.DataContext as TargetNameTokenViewModel);
                    if (e.Data.GetData("Model") is SourceNameTokenViewModel sender1)
                    {
                        // Inserting at the item's index places the new token before the item that
                        // was dropped on.
                        InsertToken(sender1.TokenType, index);

                    }
                    else if (e.Data.GetData("Model") is TargetNameTokenViewModel sender2)
                    {
                        int indexSender = viewModel.TokenTarget.IndexOf(sender2);
                        // The dragged token takes the target's index. For example, moving index 0
                        // onto index 2 shifts the tokens at 1 and 2 up by one.
                        viewModel.TokenTarget.Move(indexSender, index);
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    // Drops on the list outside any item accept only source tokens, which are
                    // appended at the end; target tokens dropped there are left unhandled.
                    if (e.Data.GetData("Model") is SourceNameTokenViewModel sender1)
                    {
                        e.Handled = true;
                        InsertToken(sender1.TokenType);
                    }
                }
            }
        }

        /// <summary>
        /// An index below 0 appends the token; a null value makes token types that need a value ask
        /// for one.
        /// </summary>
        private void InsertToken(TokenType tokenType, int index = -1, string value = null)
        {
            if (value == null)
            {
                if (tokenType == TokenType.PlainText || tokenType == TokenType.CustomProperty)
                {
                    var dlg = new SimpleValueDialogView((tokenType == TokenType.PlainText) ? ResNamingSettings.plainTextDialogMessage : ResNamingSettings.customPropertyDialogMessage);
                    // ShowDialog returns a nullable bool, and only an explicit true counts as
                    // confirmed.
                    if (dlg.ShowDialog() == true)
                    {
                        value = dlg.Value;
                    }
                    else
                    {
                        return;
                    }
                }
            }

            if (index < 0)
            {
                viewModel.TokenTarget.Add(new TargetNameTokenViewModel(tokenType, value));
            }
            else
            {
                viewModel.TokenTarget.Insert(index, new TargetNameTokenViewModel(tokenType, value));
            }
        }
    }
}
