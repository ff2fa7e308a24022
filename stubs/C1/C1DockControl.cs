// Stand-in for ComponentOne's C1.WPF.Docking.C1DockControl: the layout root that holds the
// C1DockTabControl panels (MainPage.DockPanelLayoutRoot), stacked one above another.
using System.Windows.Controls;

namespace C1.WPF.Docking
{
    public class C1DockControl : ItemsControl
    {
    }
}
