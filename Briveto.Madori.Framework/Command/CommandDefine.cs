namespace Briveto.Madori.Framework.Command
{
    /// <summary>
    /// パレット上のボタン位置（PaletteStruct.CmdNo / MainPaletteCmdNo に入れる値）。0 は PaletteManager.CmdRoom.NONE
    /// </summary>
    public enum CommandPositionIndex
    {
        ZoomIn = 1,
        ZoomOut,
        FillColorChange,
        Dimension,
        Land,
        WallRect,
        WallPara,
        WallEchi,
        SquareRect2,
        SquareRect,
        WallArea,
        WallPara2,
        WallEchi2,
        SquareArea2,
        SquareArea,
        WallLine,
        WallLines,
        WallArc,
        OverheadWall,
        WallCut,
        WallBond,
        Rect,
        Cylinder,
        Polygon,
        HatchRect,
        HatchPolygon,
    }

    /// <summary>
    /// 壁コマンドの壁モード（0:間仕切り壁 1:構造壁 2:白抜き壁）の既定値
    /// </summary>
    public enum ToolMode
    {
        Normal,
    }

    /// <summary>
    /// 円柱の壁モード（間仕切壁:0）
    /// </summary>
    public enum WallMode
    {
        CEILING,
    }

    /// <summary>
    /// Maintenance/WallModeOff の値（1:壁モードなし）
    /// </summary>
    public enum WallModeType
    {
        ON = 1,
    }

    /// <summary>
    /// 複合壁の DataKind（このバージョンでは作成されない。BaseDef のどのコードとも重ならない値）
    /// </summary>
    public enum DataKindType
    {
        WALL_SPLINE = 540,
        WALL_TRIPLE,
        WALL_TRIPLE_CURVE,
        WALL_TRIPLE_SPLINE,
        WALL_COMPLEX,
        WALL_COMPLEX_CURVE,
    }

    public static class Const
    {
        /// <summary>
        /// 出窓の枠部品の DataKind（BaseDef のどのコードとも重ならない値）
        /// </summary>
        public enum DataKind
        {
            RubArea = 405,
        }
    }

    public static class MadoriData
    {
        /// <summary>
        /// BaseLineArrow.arrowType（0:線の矢印）
        /// </summary>
        public enum LineArrowType
        {
            OpenVector,
        }
    }

    /// <summary>
    /// BaseGeo.GetCrossLine の戻り値（-1:交点なし）
    /// </summary>
    public enum GeoRet
    {
        NoHit = -1,
    }

    /// <summary>
    /// BaseGeo.GetSamPoint の戻り値（0:同じ点）
    /// </summary>
    public enum HtoVHitType
    {
        Hit,
    }

    /// <summary>
    /// LinePalette_WLineMode（0:直立＝エリアを作成）
    /// </summary>
    public enum LINE_WLINE
    {
        TYOKURITU,
    }

    /// <summary>
    /// STRINGPLACETYPE/SyuunouType（0:物入）
    /// </summary>
    public enum CSP_TYPE1
    {
        物入れ,
    }

    /// <summary>
    /// STRINGPLACETYPE/ClosetType（0:ＣＬ）
    /// </summary>
    public enum CSP_TYPE2
    {
        CL,
    }

    /// <summary>
    /// FixdString/DefaultLanguageIndex（0:日本語 1:英語）
    /// </summary>
    public enum LANGUAGE
    {
        JAPAN,
        ENGLISH,
    }

    /// <summary>
    /// COLORREF の黒
    /// </summary>
    public enum COLOR_CODE
    {
        COLOR_BLACK,
    }

    /// <summary>
    /// WALL/WallStrColor（1:壁の文字を壁と同じ色にする）
    /// </summary>
    public enum WALL_STRING_COLOR
    {
        BLACK = 1,
    }

    public static class BaseDefine
    {
        /// <summary>
        /// 通常の表示レベル（BaseCommandUpDownSymbol1 の階段記号と同じ 0）
        /// </summary>
        public const int DISPLEVEL_NORMAL = 0;
    }

    /// <summary>
    /// 床の表示レベル（表示レベル/床面1 の既定値）
    /// </summary>
    public enum DispLevelType
    {
        Floor = -12,
    }

    /// <summary>
    /// タイル要素の ElemID（BaseDef.FIG_* のどれとも重ならない値）
    /// </summary>
    public enum BaseElementID
    {
        ELEMID_TILE = 103,
    }

    /// <summary>
    /// 部品配置の向き（BaseCommandDat の datAspect：1 = 回転なし）
    /// </summary>
    public enum DatAspect
    {
        VerticalAspect = 1,
    }

    /// <summary>
    /// 定ピッチ部品のラバー表示モード（SymInfo.iRubDispMode。BaseCommandDat の 0～4, 30, 90, 91 と重ならない値）
    /// </summary>
    public enum DatRibbonMode
    {
        UpModal = 40,
        UpWall,
    }

    /// <summary>
    /// 定ピッチ部品で境界線を置き換える要素の DataKind（BaseDef のどのコードとも重ならない値）
    /// </summary>
    public enum Attribute
    {
        SetFlameLine = 406,
    }
}
