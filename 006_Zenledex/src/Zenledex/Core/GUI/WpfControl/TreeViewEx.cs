/*
 * A TreeView whose SelectedItemEx dependency property, two-way by default, mirrors the selected
 * item, because TreeView.SelectedItem itself is read-only and cannot be bound.
 */
using System.Windows;
using System.Windows.Controls;

namespace Zenledex.Core.GUI.WpfControl
{
    public class TreeViewEx : TreeView
    {
        public static readonly DependencyProperty SelectedItemExProperty =
            DependencyProperty.Register("SelectedItemEx", typeof(object), typeof(TreeViewEx),
                new FrameworkPropertyMetadata(null)
                { BindsTwoWayByDefault = true });

        public object SelectedItemEx
        {
            get { return GetValue(SelectedItemExProperty); }
            set { SetValue(SelectedItemExProperty, value); }
        }

        protected override void OnSelectedItemChanged(RoutedPropertyChangedEventArgs<object> e)
        {
            base.OnSelectedItemChanged(e);
            // Copying goes only from tree to property, so setting SelectedItemEx does not change
            // the tree's selection.
            SelectedItemEx = e.NewValue;
        }
    }
}
