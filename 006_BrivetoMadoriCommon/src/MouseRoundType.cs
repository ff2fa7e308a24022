namespace Briveto.Madori.Common
{
    /// <summary>
    /// マウスの周辺情報（カーソルの種類との関連）
    /// </summary>
    public enum MouseRoundType
    {
        /// <summary>
        /// Normal and Area are plain positions. The other values mark a vertex corner or an edge,
        /// to pick the matching resize cursor.
        /// </summary>
        Normal,
        VertexLeftTop,
        VertexLeftBottom,
        VertexRightTop,
        VertexRightBottom,
        LineLeft,
        LineTop,
        LineRight,
        LineBottom,
        Area,
    }
}
