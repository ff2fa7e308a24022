namespace Briveto.Lib.Geo2D
{
    /// <summary>return codes of Geo2DCircle</summary>
    public enum enm_RET
    {
        /// <summary>normal end</summary>
        SUCCESS = Geo2DBase.NORMAL_GEO2D,
        /// <summary>abnormal end</summary>
        ERR_FAIL = Geo2DBase.ERR_GEO2D,
        /// <summary>the line does not cut the circle</summary>
        NO_CROSS = Geo2DBase.NOT_CUT,
    }

    /// <summary>kind of Geo2DCircle</summary>
    public enum enm_CIRCLE_TYPE
    {
        /// <summary>circle</summary>
        CIRCLE_TYPE_CIRCLE = Geo2DBase.TYPE_CIRCLE,
        /// <summary>circular arc</summary>
        CIRCLE_TYPE_ARC = Geo2DBase.TYPE_CIRCLE_ARC,
        /// <summary>ellipse</summary>
        CIRCLE_TYPE_ELLIPSE = Geo2DBase.TYPE_ELLIPSE,
        /// <summary>elliptic arc</summary>
        CIRCLE_TYPE_ARC_ELLIPSE = Geo2DBase.TYPE_ELLIPSE_ARC,
    }

    /// <summary>relation of a circle to a point, a line or an area</summary>
    public enum enm_Geo2DRELATION
    {
        /// <summary>on the side of the area / on the curve</summary>
        AREA_ON_LINE = Geo2DBase.POINT_ON_AREA_SIDE,
        /// <summary>outside</summary>
        OBJECT_OUTSIDE = Geo2DBase.AWAY,
        /// <summary>on the same line, same direction</summary>
        LINE_SAME_VECTOR = Geo2DBase.ONSAMELINE_SAM_DIR,
        /// <summary>on the same line, opposite direction</summary>
        LINE_OPPOSITE_VECTOR = Geo2DBase.ONSAMELINE_OPP_DIR,
        /// <summary>the area is inside and crosses</summary>
        AREA_INSIDE_CROSS = 101,
        /// <summary>the area is outside and crosses at a vertex</summary>
        AREA_OUTSIDE_VTX_CROSS = 102,
        /// <summary>the area is outside and crosses at a side</summary>
        AREA_OUTSIDE_LINE_CROSS = 103,
        /// <summary>inside, no cross</summary>
        OBJECT_INSIDE_NO_CROSS = 104,
        /// <summary>inside, crossing</summary>
        OBJECT_INSIDE_CROSS = 105,
        /// <summary>on the line</summary>
        OBJECT_ON_LINE = 106,
        /// <summary>on the line, no cross</summary>
        OBJECT_ON_LINE_NO_CROSS = 107,
        /// <summary>outside, no cross</summary>
        OBJECT_OUTSIDE_NO_CROSS = 108,
        /// <summary>outside, crossing</summary>
        OBJECT_OUTSIDE_CROSS = 109,
    }
}
