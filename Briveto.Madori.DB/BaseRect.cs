/*
 * Models an axis-aligned rectangle element stored as two opposite corners in unit coordinates, and
 * implements the base element operations for it: copying, drawing, rubber-band drawing, removal,
 * hit testing, moving, vertex and side editing, mirroring and rotation. The four corner fields are
 * the only state beyond the base class, and nothing requires them to be ordered, so drawing and
 * bounds normalize with min/max while edits write back to whichever raw field holds the affected
 * edge. Drawing converts the corners through UnitPoint into display coordinates and adds a named
 * WPF Rectangle to the ink panel, recording that name in DispName so UnDisp can later find and
 * remove it. MoveVertex and MoveSide first call GetVertexType or GetSideType, which pick the
 * grabbed corner or side and compute the delta that is then applied.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows;
using System.Windows.Shapes;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Input;
using Briveto.Lib.XmlProfile;
using Briveto.Madori.Common;

namespace Briveto.Madori.DB
{
    public class BaseRect : BaseElement
    {
        /// <summary>
        /// Unit coordinates of one corner; BasePoint and CornerPoint are diagonal opposites in
        /// either order, since drawing, bounds and side edits all allow BasePoint to be the larger
        /// one.
        /// </summary>
        public double BasePointX;
        public double BasePointY;
        public double CornerPointX;
        public double CornerPointY;

        /// <summary>
        /// Write-only shortcuts that copy a point's X and Y into the base or corner fields; nothing
        /// reads them back.
        /// </summary>
        public DispPoint D1 { set { BasePointX = value.X; BasePointY = value.Y; } }
        public DispPoint D2 { set { CornerPointX = value.X; CornerPointY = value.Y; } }

        /// <summary>
        /// Sets the element identity values; the corner fields stay at zero until assigned.
        /// </summary>
        public BaseRect() {
            ElemID = BaseDef.FIG_RECT;
            DataKind = 7;
            ElemName = "RECT";
            DispName = "";
            DisplayName = "矩形";
        }
        /// <summary>
        /// Same identity values as the default constructor, plus the two corners taken from D1 and
        /// D2 as given, without reordering.
        /// </summary>
        public BaseRect(DispPoint D1, DispPoint D2) {
            ElemID = BaseDef.FIG_RECT;
            DataKind = 7;
            ElemName = "RECT";
            DispName = "";
            BasePointX = D1.X;
            BasePointY = D1.Y;
            CornerPointX = D2.X;
            CornerPointY = D2.Y;
            DisplayName = "矩形";
        }

        /// <summary>
        /// Relies on base.CreateCopy returning a BaseRect instance, since the cast throws
        /// otherwise, then adds the four corner values the base does not know about.
        /// </summary>
        public override BaseElement CreateCopy()
        {
            BaseRect baserect = (BaseRect)base.CreateCopy();
            baserect.BasePointX = BasePointX;
            baserect.BasePointY = BasePointY;
            baserect.CornerPointX = CornerPointX;
            baserect.CornerPointY = CornerPointY;
            return baserect;
        }
        /// <summary>
        /// The cast throws InvalidCastException when srcElem is not a BaseRect; the corner values
        /// are copied whatever baseData says.
        /// </summary>
        public override void SetData(BaseElement srcElem, bool baseData = true)
        {
            base.SetData(srcElem, baseData);
            BaseRect src = (BaseRect)srcElem;
            BasePointX = src.BasePointX;
            BasePointY = src.BasePointY;
            CornerPointX = src.CornerPointX;
            CornerPointY = src.CornerPointY;
        }

        /// <summary>
        /// 属性項目をカンマ付き変数で返す
        /// </summary>
        /// <returns></returns>
        public override string GetAttrToString()
        {
            string str = "" + base.GetAttrToString();
            return str;
        }

        /// <summary>
        /// 詳細情報を保存する
        /// </summary>
        /// <param name="writer"></param>
        /// <returns></returns>
        public override bool SaveDetail(StreamWriter writer)
        {
            return false;
        }

        /// <summary>
        /// 詳細情報をロード
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        public override bool Load(ref StreamReader reader)
        {
            return false;
        }

        /// <summary>
        /// 画面に図形表示
        /// </summary>
        public override void Disp()
        {
            // Nothing is drawn for a hidden layer or when Coord.CheckDrawing rejects the box; on
            // any exception DispName is cleared, so an empty DispName means no shape was added.
            if (!LayerShow) { return; }
            try
            {
                if (!Coord.CheckDrawing(BasePointX, BasePointY, CornerPointX, CornerPointY)) { return; }

                // UnitPoint turns the unit corners into display coordinates, which is what the WPF
                // shape is sized and placed in.
                UnitPoint u1 = new UnitPoint(BasePointX, BasePointY);
                UnitPoint u2 = new UnitPoint(CornerPointX, CornerPointY);

                Rectangle rect = new Rectangle();
                RotateTransform rotTr = new RotateTransform();
                // Width and height use absolute differences, so the size is correct whichever
                // corner is which; the top-left margin likewise takes the smaller of each
                // coordinate.
                double length = Math.Abs(u2.Y - u1.Y);
                double width = Math.Abs(u2.X - u1.X);
                rect.Height = length;
                rect.Width = width;
                rect.Margin = new Thickness(Math.Min(u1.X, u2.X), Math.Min(u1.Y, u2.Y), 0, 0);

                // RenderTransformOrigin is left at its default of (0,0), so RotateAngle turns the
                // shape about its top-left display corner.
                rotTr.Angle = this.RotateAngle;
                rect.RenderTransform = rotTr;

                rect.Stroke = new SolidColorBrush(new ColorConvert().Colorref2Color(LineColor));
                // In grayscale palette mode the configured line colour is replaced with black.
                if (PaletteManager.MainPalette_Grayscale == 1)
                {
                    rect.Stroke = new SolidColorBrush(Colors.Black);
                }
                rect.StrokeThickness = LineWidth;
                // The name ElemName + ElemNo, for example "RECT12" for element 12, is kept in
                // DispName so UnDisp can look the shape up in the panel by that name.
                rect.Name = this.ElemName + this.ElemNo;
                DispName = rect.Name;
                // In DBType 2 the shape gets a transparent fill and left-button handlers that mark
                // those mouse events handled.
                if (baseDB.DBType == 2)  // 編集時
                {
                    rect.Fill = new SolidColorBrush(Colors.Transparent);
                    rect.MouseLeftButtonDown +=
                        new System.Windows.Input.MouseButtonEventHandler(Elem_MouseLeftButtonDown);
                    rect.MouseLeftButtonUp +=
                        new System.Windows.Input.MouseButtonEventHandler(Elem_MouseLeftButtonUp);
                }
                rect.IsHitTestVisible = false;
                GetInkP().Children.Add(rect);
            }
            catch
            {
                DispName = "";
            }
        }

        void Elem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Setting Handled stops the routed mouse event from bubbling on to parent elements.
            e.Handled = true;
        }

        void Elem_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// すまし印刷を行う
        /// </summary>
        public override void Echo()
        {
            // Delegates entirely to the base class's rectangle echo routine.
            base.EchoRect();
        }

        /// <summary>
        /// ずり図を表示 
        /// </summary>
        public override void DragDisp()
        {
            // Draws the same outline as Disp but as drag feedback: no layer check, no rotation and
            // no grayscale override, with colour, width and dash pattern read from the XML
            // configuration on each call.
            try
            {
                if (!Coord.CheckDrawing(BasePointX, BasePointY, CornerPointX, CornerPointY)) { return; }

                UnitPoint u1 = new UnitPoint(BasePointX, BasePointY);
                UnitPoint u2 = new UnitPoint(CornerPointX, CornerPointY);

                Rectangle rect = new Rectangle();
                double length = Math.Abs(u2.Y - u1.Y);
                double width = Math.Abs(u2.X - u1.X);
                rect.Height = length;
                rect.Width = width;
                rect.Margin = new Thickness(Math.Min(u1.X, u2.X), Math.Min(u1.Y, u2.Y), 0, 0);

                int dragLineColor = (int)XmlInstance.XmlConfig.GetDatumDecimal("Maintenance", "DragLineColor", 0);
                // In trace mode the colour from the TRACE section replaces the maintenance one;
                // width and line type always come from the maintenance section.
                if (PaletteManager.TraceModePalette_TraceMode)
                {
                    dragLineColor = (int)XmlInstance.XmlConfig.GetDatumDecimal("TRACE", "TraceDragLineColor", 0);
                }
                rect.Stroke = new SolidColorBrush(new ColorConvert().Colorref2Color(dragLineColor));
                rect.StrokeThickness = (double)XmlInstance.XmlConfig.GetDatumDecimal("Maintenance", "DragLineWidht", 1);
                DoubleCollection lineType = LinePattern.MakeLinePattern(
                    (int)XmlInstance.XmlConfig.GetDatumDecimal("Maintenance", "DragLineType", 2));
                rect.StrokeDashArray = lineType;
                rect.Name = this.ElemName + this.ElemNo;

                DispName = rect.Name;
                rect.IsHitTestVisible = false;

                GetInkP().Children.Add(rect);
            }
            catch
            {
                DispName = "";
            }
        }

        /// <summary>
        /// 要素を移動する
        /// </summary>
        /// <param name="vectX"></param>
        /// <param name="vectY"></param>
        public override void Move(double vectX, double vectY)
        {
            // The drag vector is converted to unit length and added to both corners, so the size
            // is kept; Y is subtracted, so a positive vectY lowers both Y values.
            BasePointX += Coord.ConvToUnitLength(vectX);
            BasePointY -= Coord.ConvToUnitLength(vectY);
            CornerPointX += Coord.ConvToUnitLength(vectX);
            CornerPointY -= Coord.ConvToUnitLength(vectY);
        }
        public override void Move(DispPoint from, SnapPoint to)
        {
            // Only the start point is snapped; the snapped start is compared with the target's X
            // and Y. Example: a start snapping to (100,50) and a target of (120,40) shift both
            // corners by (+20,-10).
            double fX = Coord.ConvSnap(from.X);
            double fY = Coord.ConvSnap(from.Y);
            double vectX = to.X - fX;
            double vectY = to.Y - fY;
            BasePointX += vectX;
            BasePointY += vectY;
            CornerPointX += vectX;
            CornerPointY += vectY;
        }

        /// <summary>
        /// 要素を消去する
        /// </summary>
        /// <param name="unDispName"></param>
        public override void UnDisp(string unDispName)
        {
            // An empty name means nothing was drawn, so there is nothing to remove; a matching
            // node that is not a Rectangle is left in place.
            if (!unDispName.Equals(""))
            {
                object item = LogicalTreeHelper.FindLogicalNode(GetInkP(), unDispName.ToString());
                Rectangle rect = item as Rectangle;
                if (rect != null)
                {
                    GetInkP().Children.Remove(rect as UIElement);
                }
            }
        }

        /// <summary>
        /// 四角の領域を求める(左下・右上)
        /// </summary>
        /// <returns></returns>
        public override BasePoints GetRectArea()
        {
            // Int32 limits serve as starting sentinels for min and max, so two corners yield the
            // per-axis min and max. Example: base (10,50) and corner (30,20) give (10,20) and
            // (30,50).
            double rectX1 = 2147483647;
            double rectY1 = 2147483647;
            double rectX2 = -2147483648;
            double rectY2 = -2147483648;
            if (BasePointX < rectX1) { rectX1 = BasePointX; }
            if (BasePointY < rectY1) { rectY1 = BasePointY; }
            if (BasePointX > rectX2) { rectX2 = BasePointX; }
            if (BasePointY > rectY2) { rectY2 = BasePointY; }
            if (CornerPointX < rectX1) { rectX1 = CornerPointX; }
            if (CornerPointY < rectY1) { rectY1 = CornerPointY; }
            if (CornerPointX > rectX2) { rectX2 = CornerPointX; }
            if (CornerPointY > rectY2) { rectY2 = CornerPointY; }
            return new BasePoints(new BasePoint(rectX1, rectY1), new BasePoint(rectX2, rectY2));
        }

        /// <summary>
        /// 要素の頂点が指定点にあるかどうか
        /// </summary>
        /// <param name="pos"></param>
        /// <returns></returns>
        public override bool IsVertex(DispPoint pos)
        {
            // Corners are tried in the order base, (corner X, base Y), corner, (base X, corner Y);
            // a GetSamPoint result of 0 within Coord.DIST counts as a hit and stops the search.
            List<BasePoint> points = new List<BasePoint>();
            points.Add(new BasePoint(this.BasePointX, this.BasePointY));
            points.Add(new BasePoint(this.CornerPointX, this.BasePointY));
            points.Add(new BasePoint(this.CornerPointX, this.CornerPointY));
            points.Add(new BasePoint(this.BasePointX, this.CornerPointY));
            BaseGeo geo = new BaseGeo();
            for (int loop = 0; loop < points.Count; loop++)
            {
                if (geo.GetSamPoint(pos, points[loop], Coord.DIST) == 0) { return true; }
            }
            return false;
        }

        /// <summary>
        /// 指定座標が「辺」の線上にいるか
        /// </summary>
        /// <param name="pos"></param>
        /// <returns></returns>
        public override bool IsSidePoint(DispPoint pos)
        {
            // Consecutive corners form the four sides, with the last pass pairing corner 3 back to
            // corner 0; a GetLineLR result of 0 counts as lying on that side.
            List<BasePoint> points = new List<BasePoint>();
            points.Add(new BasePoint(this.BasePointX, this.BasePointY));
            points.Add(new BasePoint(this.CornerPointX, this.BasePointY));
            points.Add(new BasePoint(this.CornerPointX, this.CornerPointY));
            points.Add(new BasePoint(this.BasePointX, this.CornerPointY));
            BaseGeo geo = new BaseGeo();
            for (int loop = 0; loop < 4; loop++)
            {
                if (loop < 3)
                {
                    if (geo.GetLineLR(points[loop], points[loop + 1], pos, true) == 0) { return true; }
                }
                else
                {
                    if (geo.GetLineLR(points[3], points[0], pos, true) == 0) { return true; }
                }
            }
            return false;
        }

        /// <summary>
        /// [線形移動]のとき、指定座標がどれに該当するか
        /// </summary>
        /// <param name="pos1"></param>
        /// <param name="pos2"></param>
        /// <param name="vectX"></param>
        /// <param name="vectY"></param>
        /// <returns></returns>
        public override int GetVertexType(DispPoint pos1, SnapPoint pos2, ref double vectX, ref double vectY)
        {
            // This list runs the other way round from IsVertex: base, (base X, corner Y), corner,
            // (corner X, base Y). Types 2 to 5 from Coord.GetVertexType map to these four entries,
            // and each case measures the delta from that entry to pos2.
            List<BasePoint> points = new List<BasePoint>();
            points.Add(new BasePoint(this.BasePointX, this.BasePointY));
            points.Add(new BasePoint(this.BasePointX, this.CornerPointY));
            points.Add(new BasePoint(this.CornerPointX, this.CornerPointY));
            points.Add(new BasePoint(this.CornerPointX, this.BasePointY));
            int type = Coord.GetVertexType(points, pos1);
            // Any other type leaves vectX and vectY untouched and is returned as is, so MoveVertex
            // then changes nothing.
            switch (type)
            {
                case 2:
                    vectX = pos2.X - this.BasePointX;
                    vectY = pos2.Y - this.BasePointY;
                    break;
                case 3:
                    vectX = pos2.X - this.BasePointX;
                    vectY = pos2.Y - this.CornerPointY;
                    break;
                case 4:
                    vectX = pos2.X - this.CornerPointX;
                    vectY = pos2.Y - this.CornerPointY;
                    break;
                case 5:
                    vectX = pos2.X - this.CornerPointX;
                    vectY = pos2.Y - this.BasePointY;
                    break;
            }
            return type;
        }

        /// <summary>
        /// 頂点を線形移動する
        /// </summary>
        /// <param name="pos1"></param>
        /// <param name="pos2"></param>
        public override void MoveVertex(DispPoint pos1, SnapPoint pos2)
        {
            double vectX = 0;
            double vectY = 0;
            // Each case moves the two raw fields that form the grabbed corner and keeps the
            // opposite corner fixed. Example: base (0,0) and corner (10,10); grabbing (0,10) as
            // type 3 and dropping at (2,12) gives a delta of (2,2), so BasePointX becomes 2 and
            // CornerPointY 12.
            switch (GetVertexType(pos1, pos2, ref vectX, ref vectY))
            {
                case 2:
                    this.BasePointX += vectX;
                    this.BasePointY += vectY;
                    break;
                case 3:
                    this.BasePointX += vectX;
                    this.CornerPointY += vectY;
                    break;
                case 4:
                    this.CornerPointX += vectX;
                    this.CornerPointY += vectY;
                    break;
                case 5:
                    this.CornerPointX += vectX;
                    this.BasePointY += vectY;
                    break;
            }
        }

        /// <summary>
        /// [線形移動]のとき、指定座標がどれに該当するか（辺）
        /// </summary>
        /// <param name="pos1"></param>
        /// <param name="pos2"></param>
        /// <param name="vectX"></param>
        /// <param name="vectY"></param>
        /// <returns></returns>
        public override int GetSideType(DispPoint pos1, SnapPoint pos2, ref double vectX, ref double vectY)
        {
            // Sides are found on the normalized min/max box and the delta is measured from that
            // box's edge; MoveSide applies it to whichever raw field holds that edge.
            BasePoints rect = GetRectArea();
            double minX = rect.point1.X;
            double minY = rect.point1.Y;
            double maxX = rect.point2.X;
            double maxY = rect.point2.Y;

            List<BasePoint> points = new List<BasePoint>();
            points.Add(new BasePoint(minX, minY));
            points.Add(new BasePoint(minX, maxY));
            points.Add(new BasePoint(maxX, maxY));
            points.Add(new BasePoint(maxX, minY));
            // Types 10 and 11 are the min-X and max-X sides and change only X; 12 and 13 are the
            // max-Y and min-Y sides and change only Y. Any other type leaves the deltas untouched.
            int type = Coord.GetSideType(points, (BasePoint)pos1, (BasePoint)pos2);
            switch (type)
            {
                case 10:
                    vectX = pos2.X - minX;
                    vectY = 0;
                    break;
                case 11:
                    vectX = pos2.X - maxX;
                    vectY = 0;
                    break;
                case 12:
                    vectX = 0;
                    vectY = pos2.Y - maxY;
                    break;
                case 13:
                    vectX = 0;
                    vectY = pos2.Y - minY;
                    break;
            }
            return type;
        }

        /// <summary>
        /// [線形移動]：辺を移動する
        /// </summary>
        /// <param name="pos1"></param>
        /// <param name="pos2"></param>
        public override void MoveSide(DispPoint pos1, SnapPoint pos2)
        {
            double vectX = 0;
            double vectY = 0;
            // The delta goes to whichever raw field holds that min or max right now; on equal
            // values type 10 takes BasePointX and type 11 CornerPointX. Example: base X 30 and
            // corner X 10; dropping the min-X side at 5 gives a delta of -5, so CornerPointX
            // becomes 5.
            switch (GetSideType(pos1, pos2, ref vectX, ref vectY))
            {
                case 10:
                    if (this.BasePointX <= this.CornerPointX) { this.BasePointX += vectX; } else { this.CornerPointX += vectX; }
                    break;
                case 11:
                    if (this.CornerPointX >= this.BasePointX) { this.CornerPointX += vectX; } else { this.BasePointX += vectX; }
                    break;
                case 12:
                    if (this.CornerPointY >= this.BasePointY) { this.CornerPointY += vectY; } else { this.BasePointY += vectY; }
                    break;
                case 13:
                    if (this.BasePointY <= this.CornerPointY) { this.BasePointY += vectY; } else { this.CornerPointY += vectY; }
                    break;
            }
        }

        /// <summary>
        /// オブジェクトを鏡映する
        /// </summary>
        /// <param name="mode"></param>
        /// <param name="vect"></param>
        public override void Mirror(int mode, double vect)
        {
            // Mode 0 reflects only the Y values about vect and any other mode only the X values;
            // MirrorSub then passes all four fields by reference to Coord.CorrectRectangle, which
            // may rewrite any of them.
            if (mode == 0)
            {
                this.BasePointY = Coord.MirrorCalc(vect, this.BasePointY);
                this.CornerPointY = Coord.MirrorCalc(vect, this.CornerPointY);
            }
            else
            {
                this.BasePointX = Coord.MirrorCalc(vect, this.BasePointX);
                this.CornerPointX = Coord.MirrorCalc(vect, this.CornerPointX);
            }
            MirrorSub(mode);
        }

        /// <summary>
        /// 鏡映後の矩形の始点・終点を計算
        /// </summary>
        /// <param name="mode"></param>
        public override void MirrorSub(int mode)
        {
            Coord.CorrectRectangle(ref this.BasePointX, ref this.BasePointY,
                ref this.CornerPointX, ref this.CornerPointY);
        }

        /// <summary>
        /// オブジェクトを回転する
        /// </summary>
        /// <param name="pt"></param>
        /// <param name="ang"></param>
        public override void Rotate(DispPoint pt, double ang)
        {
            // Corners are listed as in GetVertexType and each is rotated about pt by ang through
            // GetRotePoint. Only the rotated base (index 0) and corner (index 2) are stored, so
            // the rectangle stays axis-aligned between those two points.
            List<BasePoint> points = new List<BasePoint>();
            points.Add(new BasePoint(this.BasePointX, this.BasePointY));
            points.Add(new BasePoint(this.BasePointX, this.CornerPointY));
            points.Add(new BasePoint(this.CornerPointX, this.CornerPointY));
            points.Add(new BasePoint(this.CornerPointX, this.BasePointY));
            BaseGeo geo = new BaseGeo();
            BasePoint value = new BasePoint();
            for (int loop = 0; loop < points.Count; loop++)
            {
                value = points[loop];
                geo.GetRotePoint(ref value, pt, ang);
                points[loop] = value;
            }
            this.BasePointX = points[0].X;
            this.BasePointY = points[0].Y;
            this.CornerPointX = points[2].X;
            this.CornerPointY = points[2].Y;
        }
    }
}
