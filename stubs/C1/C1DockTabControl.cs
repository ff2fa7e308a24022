// Stand-in for ComponentOne's C1.WPF.Docking.C1DockTabControl: a tab control for a docked panel.
// DockMode.Hidden hides it, DockHeight sizes it, and the header brushes colour its C1TabItems.
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace C1.WPF.Docking
{
    public class C1DockTabControl : TabControl
    {
        public static readonly DependencyProperty DockModeProperty = DependencyProperty.Register(
            "DockMode", typeof(DockMode), typeof(C1DockTabControl),
            new PropertyMetadata(DockMode.Docked, (d, e) =>
                ((UIElement)d).Visibility = (DockMode)e.NewValue == DockMode.Hidden ? Visibility.Collapsed : Visibility.Visible));

        public static readonly DependencyProperty DockHeightProperty = DependencyProperty.Register(
            "DockHeight", typeof(double), typeof(C1DockTabControl),
            new PropertyMetadata(double.NaN, (d, e) => ((FrameworkElement)d).Height = (double)e.NewValue));

        public static readonly DependencyProperty MouseOverBrushProperty = RegisterBrush("MouseOverBrush");
        public static readonly DependencyProperty PressedBrushProperty = RegisterBrush("PressedBrush");
        public static readonly DependencyProperty HeaderBackgroundProperty = RegisterBrush("HeaderBackground");
        public static readonly DependencyProperty HeaderForegroundProperty = RegisterBrush("HeaderForeground");

        public DockMode DockMode
        {
            get { return (DockMode)GetValue(DockModeProperty); }
            set { SetValue(DockModeProperty, value); }
        }

        public double DockHeight
        {
            get { return (double)GetValue(DockHeightProperty); }
            set { SetValue(DockHeightProperty, value); }
        }

        public Brush MouseOverBrush
        {
            get { return (Brush)GetValue(MouseOverBrushProperty); }
            set { SetValue(MouseOverBrushProperty, value); }
        }

        public Brush PressedBrush
        {
            get { return (Brush)GetValue(PressedBrushProperty); }
            set { SetValue(PressedBrushProperty, value); }
        }

        public Brush HeaderBackground
        {
            get { return (Brush)GetValue(HeaderBackgroundProperty); }
            set { SetValue(HeaderBackgroundProperty, value); }
        }

        public Brush HeaderForeground
        {
            get { return (Brush)GetValue(HeaderForegroundProperty); }
            set { SetValue(HeaderForegroundProperty, value); }
        }

        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            UpdateHeaderBrushes();
        }

        private static DependencyProperty RegisterBrush(string name)
        {
            return DependencyProperty.Register(name, typeof(Brush), typeof(C1DockTabControl),
                new PropertyMetadata(null, (d, e) => ((C1DockTabControl)d).UpdateHeaderBrushes()));
        }

        private void UpdateHeaderBrushes()
        {
            foreach (object item in Items)
            {
                C1TabItem tabItem = item as C1TabItem;
                if (tabItem != null)
                {
                    tabItem.UpdateHeaderBrushes(this);
                }
            }
        }
    }
}
