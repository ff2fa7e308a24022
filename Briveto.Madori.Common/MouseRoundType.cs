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
        /// <summary>
        /// On a vertex or on a side, where the element does not tell which one.
        /// </summary>
        vertex,
        side,
        /// <summary>
        /// The names each element's Round uses for the values above.
        /// </summary>
        no_contact = Normal,
        None = Normal,
        MOUSE_NO_HIT = Normal,
        M_RND_MOVE = Area,
        rtVertex = vertex,
        rtSerect3 = side,
    }
}
