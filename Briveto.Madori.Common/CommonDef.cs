/*
 * Flag values for string, grid, syaku display, grayscale, grid draw order and wall lock settings;
 * most use 1 for on and 0 for off.
 */
namespace Briveto.Madori.Common
{
    public static class CommonDef
    {
        public const int StringTate = 1;
        public const int StringYoko = 0;

        //文字透過（透過なし）
        public const int StringTransPerentOff = 0;
        //文字透過（透過あり）
        public const int StringTransPerentOn = 1;

        //グリッド透過OFF
        public const int GridTransPerentOff = 1;
        /// <summary>
        /// Grid transparency runs the other way: Off is 1 and true, On is 0 and false, so the int
        /// and bool forms still match each other.
        /// </summary>
        public const bool bGridTransPerentOff = true;
        //グリッド透過ON
        public const int GridTransPerentOn = 0;
        public const bool bGridTransPerentOn = false;
        //尺表示ON
        public const int GridSyakuDIspOn = 1;
        public const int GridSyakuDIspOff = 0;
        //グリッド表示ON
        public const int GridDispOn = 1;
        public const int GridDispOff = 0;

        //グレースケールON
        public const int GrayscaleOn = 1;
        //グレースケールOFF
        public const int GrayscaleOff = 0;

        public const int GridDrawFirst = 0;
        public const int GridDrawLast = 1;

        //壁ロックON
        public const int WallLockOn = 1;
        //壁ロックOFF
        public const int WallLockOff = 0;
    }
}
