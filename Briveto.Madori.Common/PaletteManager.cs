namespace Briveto.Madori.Common
{
    /// <summary>
    /// What the palettes hold for the commands: the default colours, line weight and line type
    /// new elements take, the fill and wall-line modes, the display modes, and the palettes whose
    /// ticked button (CmdNo) the commands set. Values that a setting dialog also saves read the
    /// saved setting until something sets them for the session.
    /// </summary>
    public static class PaletteManager
    {
        /// <summary>
        /// 部屋パレットのボタン位置
        /// </summary>
        public enum CmdRoom
        {
            NONE = 0,
        }

        // パレット
        public static PaletteStruct LinePalette;
        public static PaletteStruct RoomPalette;
        public static PaletteStruct BackImagePalette;
        public static PaletteStruct TraceModePalette;

        /// <summary>
        /// メインパレットで選択中のボタン位置
        /// </summary>
        public static int MainPaletteCmdNo = 0;

        /// <summary>
        /// 線の既定色（COLORREF）: Config カラー属性/線デフォルト色
        /// </summary>
        public static int MainPalette_DefColor_Line
        {
            get { return defColorLine ?? (int)XmlInstance.XmlConfig.GetDatumDecimal("カラー属性", "線デフォルト色", 0); }
            set { defColorLine = value; }
        }
        private static int? defColorLine;

        /// <summary>
        /// 塗りつぶしの既定色（COLORREF）、白から始まる
        /// </summary>
        public static int MainPalette_DefColor_Fill = 0xFFFFFF;

        /// <summary>
        /// 文字の既定色（COLORREF）: Config STRING/Color, which the text settings dialog saves
        /// </summary>
        public static int MainPalette_DefColor_Font
        {
            get { return defColorFont ?? (int)XmlInstance.XmlConfig.GetDatumDecimal("STRING", "Color", 0); }
            set { defColorFont = value; }
        }
        private static int? defColorFont;

        /// <summary>
        /// 線の太さ（LineBoldNo）
        /// </summary>
        public static int MainPalette_LineBold = LineBoldNo.GokuHoso;

        /// <summary>
        /// グラデーション（0:しない 1:する）: Config FrameWork/GradientBrush, which the operation
        /// settings dialog saves
        /// </summary>
        public static int MainPalette_Gradation
        {
            get { return gradation ?? (int)XmlInstance.XmlConfig.GetDatumDecimal("FrameWork", "GradientBrush", 0); }
            set { gradation = value; }
        }
        private static int? gradation;

        /// <summary>
        /// グレースケール表示（CommonDef.GrayscaleOn / GrayscaleOff）
        /// </summary>
        public static int MainPalette_Grayscale = CommonDef.GrayscaleOff;

        /// <summary>
        /// 方位記号の角度と、それが指示されたかどうか
        /// </summary>
        public static double MainPalette_DirectionAngle = 0;
        public static bool MainPalette_DirectionSet = false;

        /// <summary>
        /// 線種（LineTypeNo）
        /// </summary>
        public static int LinePalette_LineType = LineTypeNo.Solid;

        /// <summary>
        /// 塗りつぶし（0:しない 1:する）
        /// </summary>
        public static int LinePalette_FillMode = 0;

        /// <summary>
        /// 壁線モード（0:通常の線 それ以外:壁）
        /// </summary>
        public static int LinePalette_WLineMode = 0;

        /// <summary>
        /// ハッチングのパターン番号（0:なし）
        /// </summary>
        public static int RoomPalette_HatchPattern = 0;

        /// <summary>
        /// トレースモード
        /// </summary>
        public static bool TraceModePalette_TraceMode = false;

        /// <summary>
        /// 間仕切り壁の線色（COLORREF）: Config WALL/WallLineColorPartitionWall, which the wall
        /// dialogs save; a drawing file's wall colour and the colour-only wall dialog set it
        /// </summary>
        public static int WallLineColor_PartitionWall
        {
            get { return wallLineColorPartitionWall ?? (int)XmlInstance.XmlConfig.GetDatumDecimal("WALL", "WallLineColorPartitionWall", 0); }
            set { wallLineColorPartitionWall = value; }
        }
        private static int? wallLineColorPartitionWall;
    }
}
