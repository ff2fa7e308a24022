namespace Briveto.Madori.Common
{
    /// <summary>
    /// Values the setting dialogs hand to the commands. Values that a dialog also saves read the
    /// saved setting until the dialog sets them for the session.
    /// </summary>
    public static class DialogManager
    {
        /// <summary>
        /// 壁厚（LineWidth、dotUnit 10 で 1 = 10mm）：太・中・細
        /// </summary>
        public const int WallWidthDialog_WallThickLarge = 15;
        public const int WallWidthDialog_WallThickMiddle = 12;
        public const int WallWidthDialog_WallThickSmall = 9;

        /// <summary>
        /// 回転角度ダイアログの角度（度）。キャンセルでは NaN
        /// </summary>
        public static double RotateAngle = double.NaN;

        /// <summary>
        /// 文字設定のフォント名: Config STRING/FontName
        /// </summary>
        public static string StringSettingDialog_FontFamily
        {
            get { return fontFamily ?? XmlInstance.XmlConfig.GetDatumString("STRING", "FontName", "メイリオ"); }
            set { fontFamily = value; }
        }
        private static string fontFamily;

        /// <summary>
        /// 文字設定のフォントサイズ: Config STRING/FontSize
        /// </summary>
        public static double StringSettingDialog_FontSize
        {
            get { return fontSize ?? double.Parse(XmlInstance.XmlConfig.GetDatumString("STRING", "FontSize", "10")); }
            set { fontSize = value; }
        }
        private static double? fontSize;

        /// <summary>
        /// 壁厚の種類 → 壁厚. The types are those of WALL/WallThickTypePartitionWall, which the
        /// wall settings dialog saves: 0 太線, 1 中太線, 2 中線. Any other value gives the middle
        /// thickness.
        /// </summary>
        public static int GetWallThickVal(int wallType)
        {
            switch (wallType)
            {
                case 0:
                    return WallWidthDialog_WallThickLarge;
                case 2:
                    return WallWidthDialog_WallThickSmall;
                default:
                    return WallWidthDialog_WallThickMiddle;
            }
        }
    }
}
