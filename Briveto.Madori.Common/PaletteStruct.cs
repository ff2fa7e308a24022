using C1.WPF;
using C1.WPF.Docking;

namespace Briveto.Madori.Common
{
    /// <summary>
    /// One palette: the Palette.Config.xml section that lists its buttons, the position of the
    /// ticked button, and the tab that shows it.
    /// </summary>
    public struct PaletteStruct
    {
        /// <summary>
        /// XmlInstance.XmlPalette のセクション名
        /// </summary>
        public string SecName;
        /// <summary>
        /// 選択中のボタン位置
        /// </summary>
        public int CmdNo;
        /// <summary>
        /// パレットを表示するタブ
        /// </summary>
        public C1TabItem C1TabItem;
        /// <summary>
        /// タブの入るドッキングタブ
        /// </summary>
        public C1DockTabControl C1TabCtrl;
    }
}
