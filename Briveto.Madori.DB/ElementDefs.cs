namespace Briveto.Madori.DB
{
    /// <summary>
    /// 矢印モード（BaseLineArrow.arrowMode）
    /// </summary>
    public enum ArrowMode
    {
        None = 0,
        DispFrontOnly = 1,
        DispRearOnly = 2,
        DispAlways = 3
    }

    /// <summary>
    /// 線の矢印の表示位置（0,1:始点側 2,3:終点側）
    /// </summary>
    public enum displayLinePoint
    {
        STARTARROW1 = 0,
        STARTARROW2 = 1,
        ENDARROW1 = 2,
        ENDARROW2 = 3
    }

    /// <summary>
    /// 点と領域の関係（BaseGeo.CheakAreaInOut の戻り値）
    /// </summary>
    public enum PointEntity
    {
        OUTSIDE = 0,
        INSIDE = 1,
        ON_EDGE = 2
    }

    /// <summary>
    /// 座標系。Coord.GetScale に渡すと表示座標の縮尺（丸めなし）
    /// </summary>
    public static class CoordID
    {
        public const int CRD_LOCAL = 0;
    }

    /// <summary>
    /// 読込ファイルの種類（BaseElement.GetVersionType）
    /// </summary>
    public enum DataVersionCode
    {
        OLD = 0,
        LATEST_KJ = 1
    }

    /// <summary>
    /// 線分の左右判定（BaseGeo.GetLineLR）の延長線上の戻り値
    /// </summary>
    public enum DefInfo
    {
        MODE_SIDEBAR1 = 2,
        MODE_SIDEBAR2 = 3
    }
}
