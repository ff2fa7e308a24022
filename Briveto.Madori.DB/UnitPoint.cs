/*
 * Holds a point in unit coordinates, UX and UY, and fills the inherited X and Y with display
 * coordinates from Coord.ConvToDisplayX and ConvToDisplayY; BaseRect creates these to place its
 * WPF shapes. The conversion runs only in the constructors, so assigning UX or UY later leaves X
 * and Y as they were, and the default constructor converts the unit origin.
 */
using System.Windows;
using System.Windows.Controls;
using Briveto.Lib.XmlProfile;
using Briveto.Madori.Common;

namespace Briveto.Madori.DB
{
    /// <summary>
    /// #1002 単位座標
    /// </summary>
    public class UnitPoint : BasePoint
    {
        public double UX;
        public double UY;

        public UnitPoint()
        {
            // データ種別
            ElemID = BaseDef.FIG_POINT_U;
            DataKind = 1002;
            ElemName = "POINT(U)";
            DispName = "";
            UX = 0;
            UY = 0;
            X = Coord.ConvToDisplayX(UX);  // 表示座標設定
            Y = Coord.ConvToDisplayY(UY);
        }

        /// <summary>
        /// コンストラクト
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public UnitPoint(double x, double y)
        {
            ElemID = BaseDef.FIG_POINT_U;
            DataKind = 1002;
            ElemName = "POINT(U)";
            DispName = "";
            UX = x;
            UY = y;
            X = Coord.ConvToDisplayX(UX);     // 表示座標設定
            Y = Coord.ConvToDisplayY(UY);
        }
    }
}
