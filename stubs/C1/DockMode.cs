// Stand-in for ComponentOne's C1.WPF.Docking.DockMode: how a dock tab control is shown.
namespace C1.WPF.Docking
{
    public enum DockMode
    {
        Docked,
        Hidden
    }
}
