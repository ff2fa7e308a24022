// Stand-in for ComponentOne's C1.WPF.C1TabItem: a tab page (Header, Content) that takes its header
// colours from the C1DockTabControl holding it.
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using C1.WPF.Docking;

namespace C1.WPF
{
    public class C1TabItem : TabItem
    {
        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            UpdateHeaderBrushes(ItemsControl.ItemsControlFromItemContainer(this) as C1DockTabControl);
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            UpdateHeaderBrushes(ItemsControl.ItemsControlFromItemContainer(this) as C1DockTabControl);
        }

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);
            UpdateHeaderBrushes(ItemsControl.ItemsControlFromItemContainer(this) as C1DockTabControl, true);
        }

        protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonUp(e);
            UpdateHeaderBrushes(ItemsControl.ItemsControlFromItemContainer(this) as C1DockTabControl);
        }

        /// <summary>Colours the header with the owner's pressed, mouse-over or header brush.</summary>
        internal void UpdateHeaderBrushes(C1DockTabControl owner, bool pressed = false)
        {
            if (owner == null)
            {
                return;
            }
            Brush background = pressed ? owner.PressedBrush : IsMouseOver ? owner.MouseOverBrush : null;
            SetOrClear(BackgroundProperty, background ?? owner.HeaderBackground);
            SetOrClear(ForegroundProperty, owner.HeaderForeground);
        }

        private void SetOrClear(System.Windows.DependencyProperty property, Brush brush)
        {
            if (brush == null)
            {
                ClearValue(property);
            }
            else
            {
                SetValue(property, brush);
            }
        }
    }
}
