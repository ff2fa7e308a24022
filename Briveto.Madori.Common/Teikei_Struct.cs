namespace Briveto.Madori.Common
{
    /// <summary>
    /// 定型文1件（FixdString の "strN" = "文字列,MagazineFlg,HVFlg,LineFlg"）
    /// </summary>
    public struct Teikei_Struct
    {
        public string ShowStr;
        public int MagazineFlg;
        public int HVFlg;
        public int LineFlg;
    }
}
