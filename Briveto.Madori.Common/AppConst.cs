namespace Briveto.Madori.Common
{
    /// <summary>
    /// Codes used by the text element.
    /// </summary>
    public static class AppConst
    {
        /// <summary>
        /// 配置縦横（CommonDef.StringYoko / StringTate）
        /// </summary>
        public enum DRAW_TYPE
        {
            HORIZON = CommonDef.StringYoko,
            VERTICAL = CommonDef.StringTate,
        }

        /// <summary>
        /// グレースケール表示（PaletteManager.MainPalette_Grayscale の値）
        /// </summary>
        public enum GRAYSCALE
        {
            MONO = CommonDef.GrayscaleOn,
        }

        /// <summary>
        /// Results of BaseGeo.CheakAreaInOut as the code returns them: 0 outside, 1 inside,
        /// 2 on the boundary.
        /// </summary>
        public enum GEO_MODE
        {
            OUT = 0,
            IN = 1,
            ON = 2,
        }

        /// <summary>
        /// Corner codes of a rectangle (x1,y1) (x1,y2) (x2,y2) (x2,y1), the vertex codes of the
        /// other elements (2 左下, 3 左上, 4 右上, 5 右下).
        /// </summary>
        public enum POSITION_KIND
        {
            LOWER_L = 2,
            UPPER_L = 3,
            UPPER_R = 4,
            RWR = 5,
        }

        /// <summary>
        /// Side codes of Coord.GetSideType (10 x1, 11 x2, 12 y2, 13 y1). BaseString.GetSideType
        /// moves x1 for TOP, x2 for BOTTOM, y2 for RIGHT and y1 for LEFT, so each name takes the
        /// code of the side its case moves.
        /// </summary>
        public enum SIDE_KIND
        {
            TOP = 10,
            BOTTOM = 11,
            RIGHT = 12,
            LEFT = 13,
        }

        /// <summary>
        /// 反転軸（0:X軸ミラー 1:Y軸ミラー）
        /// </summary>
        public enum MIRROW_KIND
        {
            X_AXIS = 0,
            Y_AXIS = 1,
        }

        /// <summary>
        /// 文字種別 (BaseString.KindInfo): the leading digits are the fixed phrase's number (see
        /// FixdFontManager), the tens digit is 1 for free text and 0 for a fixed phrase, and the
        /// last digit is 1 when the text is one whose font is converted. So the last two digits
        /// are at least KIND_INFO_FREE for free text.
        /// </summary>
        public const int KIND_INFO_FREE = 10;
        public const int KIND_INFO_CONVERTER_ON = 1;
        public const int KIND_INFO_CONVERTER_OFF = 0;
    }
}
