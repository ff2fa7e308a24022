/*
 * Builds a free point from display coordinates: DX and DY keep the given values, and X and Y are
 * derived from them through Coord.ConvToUnitX and ConvToUnitY with the flag true. The conversion
 * runs only in the constructors, so later changes to DX or DY leave X and Y unchanged.
 */
using System.Windows;
using System.Windows.Controls;
using Briveto.Lib.XmlProfile;
using Briveto.Madori.Common;

namespace Briveto.Madori.DB
{
    /// <summary>
    /// #1001 自由座標
    /// </summary>
    public class SnapPoint : DispPoint
    {
        public SnapPoint() { 
            // データ種別
            ElemID = BaseDef.FIG_POINT_D;
            DataKind = 1001;
            ElemName = "POINT(D)";
            DispName = "";
            DX = 0;
            DY = 0;
            X = Coord.ConvToUnitX(DX, true);    // UNIT座標設定
            Y = Coord.ConvToUnitY(DY, true);
        }

        public SnapPoint(double x, double y)
        {
            // データ種別
            ElemID = BaseDef.FIG_POINT_D;
            DataKind = 1001;
            ElemName = "POINT(D)";
            DispName = "";
            DX = x;
            DY = y;
            X = Coord.ConvToUnitX(DX, true);    // UNIT座標設定
            Y = Coord.ConvToUnitY(DY, true);
        }
    }
}
