/*
 * Shows a rectangle with rounded corners: the constructor fills PosList from two points,
 * GetCornerPoints turns the four corners into a rounded outline, and Disp builds a WPF polygon
 * from it with the configured radius ratio.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Shapes;
using Briveto.Lib.XmlProfile;
using Briveto.Madori.Common;

namespace Briveto.Madori.DB
{
    /// <summary>
    /// 角丸四角（#73）。四隅を PosList に持ち、角を丸めて表示する。角の半径は短い辺に
    /// 設定「作図パラメータ/角丸半径」（既定 0.2）を掛けた長さ
    /// </summary>
    public class BaseCorner : BaseArea
    {
        /// <summary>
        /// DispName stays empty until Disp adds the shape, so an empty name marks it as not shown.
        /// </summary>
        public BaseCorner()
        {
            ElemID = BaseDef.FIG_CORNER;
            DataKind = BaseDef.EL_CORNER;
            ElemName = ElementName.NAME_CORNER;
            DispName = "";
            DisplayName = "角丸四角";
        }

        public BaseCorner(DispPoint D1, DispPoint D2) : this()
        {
            PosList = new BaseGeo().GetAreaRect(new BasePoint(D1.X, D1.Y), new BasePoint(D2.X, D2.Y), false, true);
            PosNum = PosList.Count;
        }

        /// <summary>
        /// 角を丸めた輪郭（各角 90 度を 8 分割した 9 点）。四隅でなければ頂点のまま
        /// </summary>
        public List<BasePoint> GetCornerPoints(double ratio)
        {
            if (PosList.Count != 4)
            {
                // A new list, so a caller that changes it leaves PosList as it is.
                return new List<BasePoint>(PosList);
            }
            BaseGeo geo = new BaseGeo();
            // One radius serves all corners and comes from the two sides meeting at corner 1: a 10
            // by 4 rectangle with ratio 0.2 gives min(10, 4) × 0.2 = 0.8.
            double radius = Math.Min(geo.GetLineLen(PosList[0], PosList[1]), geo.GetLineLen(PosList[1], PosList[2])) * ratio;
            List<BasePoint> points = new List<BasePoint>();
            for (int i = 0; i < 4; i++)
            {
                BasePoint v = PosList[i];
                BasePoint prev = PosList[(i + 3) % 4];
                BasePoint next = PosList[(i + 1) % 4];
                double len1 = geo.GetLineLen(v, prev);
                double len2 = geo.GetLineLen(v, next);
                // A zero-length edge has no direction to divide by, so that corner stays a single
                // sharp point and the outline has eight fewer points.
                if (len1 == 0 || len2 == 0)
                {
                    points.Add(new BasePoint(v.X, v.Y));
                    continue;
                }
                // d1 and d2 point from the corner along its two edges; the arc centre sits r along
                // both and the arc runs from the prev edge to the next edge.
                double d1x = (prev.X - v.X) / len1, d1y = (prev.Y - v.Y) / len1;
                double d2x = (next.X - v.X) / len2, d2y = (next.Y - v.Y) / len2;
                // Stepping r along both edges gives, at a right-angled corner, the centre of the
                // circle of radius r that touches both edges.
                double cx = v.X + (d1x + d2x) * radius;
                double cy = v.Y + (d1y + d2y) * radius;
                for (int j = 0; j <= 8; j++)
                {
                    // Steps of 11.25 degrees: j = 0 gives v + d1·r on the prev edge and j = 8
                    // gives v + d2·r on the next edge.
                    double rad = geo.GetDegreeToRadian(j * (90.0 / 8.0));
                    points.Add(new BasePoint(
                        cx - d2x * radius * Math.Cos(rad) - d1x * radius * Math.Sin(rad),
                        cy - d2y * radius * Math.Cos(rad) - d1y * radius * Math.Sin(rad)));
                }
            }
            return points;
        }

        /// <summary>角を丸めた輪郭を表示する（名前は領域と同じなので UnDisp で消える）</summary>
        public override void Disp()
        {
            if (LayerShow == false)
            {
                return;
            }
            try
            {
                BasePoints rect = GetRectArea();
                if (Coord.CheckDrawing(rect.point1, rect.point2) == false)
                {
                    return;
                }
                double ratio;
                // A setting that does not read as a number falls back to the same 0.2 as its
                // default.
                if (!double.TryParse(XmlInstance.XmlConfig.GetDatumString("作図パラメータ", "角丸半径", "0.2"), out ratio))
                {
                    ratio = 0.2;
                }
                Polygon polygon = new Polygon();
                foreach (BasePoint pos in GetCornerPoints(ratio))
                {
                    UnitPoint p = new UnitPoint(pos.X, pos.Y);
                    polygon.Points.Add(new System.Windows.Point(p.X, p.Y));
                }
                polygon.Stroke = new SolidColorBrush(new ColorConvert().Colorref2Color(LineColor));
                // A weight below 1 is drawn 1 wide, so the outline is never thinner than that.
                polygon.StrokeThickness = LineWidth < 1 ? 1 : LineWidth;
                if (LineType != 0)
                {
                    polygon.StrokeDashArray = LinePattern.MakeLinePattern(LineType);
                }
                if (FillFlag != 0)
                {
                    polygon.Fill = new SolidColorBrush(new ColorConvert().Colorref2Color(FillColor));
                }
                // Grayscale turns only the stroke black; the fill keeps its colour.
                if (PaletteManager.MainPalette_Grayscale == 1)
                {
                    polygon.Stroke = new SolidColorBrush(Colors.Black);
                }
                polygon.Name = ElemName + ElemNo;
                DispName = polygon.Name;
                polygon.IsHitTestVisible = false;
                GetInkP().Children.Add(polygon);
            }
            catch (Exception)
            {
                // On any failure the name is cleared, so the element does not count as shown.
                DispName = "";
            }
        }
    }
}
