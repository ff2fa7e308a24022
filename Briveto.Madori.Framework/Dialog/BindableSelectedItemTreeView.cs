/*
 * A TreeView that copies its read-only SelectedItem into the registered BindableSelectedItem
 * dependency property so the selection can be data-bound. The constructor hooks
 * SelectedItemChanged to do the copy. The property has no change callback, so setting it from a
 * binding does not change which node is selected.
 */
using System.Windows;
using System.Windows.Controls;

namespace Briveto.Madori.Framework.Dialog
{
    public class BindableSelectedItemTreeView : TreeView
    {
        public static readonly DependencyProperty BindableSelectedItemProperty;
 
        static BindableSelectedItemTreeView()
        {
            BindableSelectedItemProperty = DependencyProperty.Register("BindableSelectedItem", typeof(object), typeof(BindableSelectedItemTreeView), new UIPropertyMetadata(null) );
        }
 
        public BindableSelectedItemTreeView() : base()
        {
            this.SelectedItemChanged += new RoutedPropertyChangedEventHandler<object>(OnSelectedItemChanged);
        }
 
        protected virtual void OnSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // A null selection is skipped, so clearing the selection leaves the last copied item
            // in BindableSelectedItem.
            if (this.SelectedItem == null)
                return;
            SetValue(BindableSelectedItemProperty, this.SelectedItem);
        }
 
        public object BindableSelectedItem
        {
            get { return GetValue(BindableSelectedItemProperty); }
            set { SetValue(BindableSelectedItemProperty, value); }
        }
    }
}
