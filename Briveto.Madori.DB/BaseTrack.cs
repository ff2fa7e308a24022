/*
 * Draws and hit-tests a "track" element: four corner points in PosList describe a rectangle whose
 * two shorter sides are fully rounded. Disp and DragDisp branch on DataKind. The plain track goes
 * to the track drawer. EL_KWALL first unpacks LineWidth into a wall width and a stroke width. It
 * then has MakeWallShape/AddShape build two outlines offset to either side of the corners, and
 * draws each one. Every path turns four corners into one rotated WPF Rectangle on the panel from
 * GetInkP, and names it so UnDisp can find and remove it later. The drawing methods also write
 * RotateAngle, WallWidth and widthLine, which IsVertex, HitTest, IsSidePoint and TrackShapeInOut
 * read afterwards, so a hit test is only current after the element has been drawn with its present
 * geometry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Briveto.Madori.DB;
using System.Windows.Shapes;
using System.Windows.Media;
using System.Windows;
using Briveto.Madori.Common;
using Briveto.Lib.XmlProfile;

namespace Briveto.Madori.DB
{
    /// <summary>
    /// Element for a rounded rectangle given by four corners, with a double-outline wall variant
    /// when DataKind is EL_KWALL. Every drawing and hit-test method indexes PosList[0] to
    /// PosList[3], so PosList must hold at least four points before any of them runs.
    /// </summary>
    public class BaseTrack : BaseArea
    {
        /// <summary>
        /// 引数なしコンストラクタ
        /// </summary>
        public BaseTrack()
        {
            // 要素ID(Index)
            this.ElemID = BaseDef.FIG_TRACK;
            // 要素タイプ
            this.DataKind = BaseDef.EL_TRACK;
            // 要素名
            this.ElemName = "TRACK";
            // 描画エレメント名
            this.DispName = "";
            //要素和名
            this.DisplayName = "トラック";
        }

        /// <summary>
        /// 開始終了位置用コンストラクタ
        /// </summary>
        /// <param name="D1">描画位置１</param>
        /// <param name="D2">描画位置２</param>
        public BaseTrack(DispPoint D1, DispPoint D2)
        {
            // 要素ID(Index)
            this.ElemID = BaseDef.FIG_TRACK;
            // 要素タイプ
            this.DataKind = BaseDef.EL_TRACK;
            // 要素名
            this.ElemName = "TRACK";
            // 描画エレメント名
            this.DispName = "";
        }

        /// <summary>
        /// 複製
        /// </summary>
        /// <returns></returns>
        public override BaseElement CreateCopy()
        {
            // The cast succeeds only if the base copy's runtime type is BaseTrack; any other type
            // makes the cast throw InvalidCastException.
            return (BaseTrack)base.CreateCopy();
        }

        /// <summary>
        /// 要素をセットする
        /// </summary>
        /// <param name="srcElem">コピー元の要素</param>
        /// <param name="baseData">基底データのみコピーする場合true</param>
        public override void SetData(BaseElement srcElem, bool baseData = true)
        {
            base.SetData(srcElem, baseData);
        }

        /// <summary>
        /// 要素情報を返す
        /// </summary>
        /// <returns></returns>
        public override string GetAttrToString()
        {
            // Adds a section header line to whatever attribute text the base class builds.
            return base.GetAttrToString() + ("\n=====トラック形状クラス=====");
        }

        /// <summary>
        /// 要素を描画する
        /// </summary>
        public override void Disp()
        {
            //表示フラグ
            if (!this.LayerShow)
            {
                // A hidden layer draws nothing and leaves DispName unchanged, so an earlier shape
                // name stays in place for UnDisp.
                return;
            }

            // Every DataKind except EL_KWALL takes the single-outline track path; only EL_KWALL
            // goes through the wall unpacking below.
            switch (this.DataKind)
            {
                default:
                    DispTrack();
                    break;
                case BaseDef.EL_KWALL:
                    // The low 16 bits of LineWidth hold the wall thickness, scaled by the local
                    // coordinate scale and rounded. For example, LineWidth 0x00030014 gives a low
                    // part of 20, and with a scale of 0.5 WallWidth becomes 10.
                    this.WallWidth = (int)Math.Round((this.LineWidth & 0x0000FFFF) * Coord.GetScale(CoordID.CRD_LOCAL));
                    // The high 16 bits carry the outline stroke width that DispWall uses;
                    // 0x00030014 gives 3.
                    widthLine = (this.LineWidth >> 16) & 0x0000FFFF;
                    if(widthLine == 0)
                    {
                        // A zero stroke width is raised to 1 so the wall outlines never get a zero
                        // thickness.
                        widthLine = 1;
                    }
                    // Shape 1 is drawn before shape 2, so after both calls DispName holds shape
                    // 2's name, which is the plain ElemName + ElemNo without the "OUT" suffix.
                    DispWall(1);
                    DispWall(2);
                    break;
            }
        }

        /// <summary>
        /// トラック表示
        /// </summary>
        private void DispTrack()
        {
            // Geometry helper for converting the P0→P1 direction into a rotation angle.
            BaseGeo baseGeo = new BaseGeo();

            try
            {
                // Culling uses the element's own bounding area; when CheckDrawing rejects it, the
                // method returns before any shape is created.
                BasePoints rect = GetRectArea();

                //消えないように非表示する
                if (Coord.CheckDrawing(rect.point1, rect.point2) == false)
                {
                    // Leaving early here keeps DispName at its previous value, because neither the
                    // assignment below nor the catch block runs.
                    return;
                }

                // The four corners are taken in PosList order; the edges pt1→pt2 and pt1→pt4 give
                // the rectangle's two side lengths.
                UnitPoint pt1 = new UnitPoint(this.PosList[0].X, this.PosList[0].Y);
                UnitPoint pt2 = new UnitPoint(this.PosList[1].X, this.PosList[1].Y);
                UnitPoint pt3 = new UnitPoint(this.PosList[2].X, this.PosList[2].Y);
                UnitPoint pt4 = new UnitPoint(this.PosList[3].X, this.PosList[3].Y);
                System.Windows.Shapes.Rectangle rec = new System.Windows.Shapes.Rectangle();
                System.Windows.Media.RotateTransform rotateTransform = new System.Windows.Media.RotateTransform();
                double radius = 0;
                double hantei = 0;
                double width = 0;
                double height = 0;
                double temp;

                temp = Math.Abs(pt2.X - pt1.X);
                hantei = Math.Abs(pt2.Y - pt1.Y);
                // width is the Euclidean length of edge pt1→pt2; taking Math.Abs first does not
                // change the squares.
                width = Math.Sqrt(temp * temp + hantei * hantei);
                temp = Math.Abs(pt4.X - pt1.X);
                hantei = Math.Abs(pt4.Y - pt1.Y);
                // height is the length of the adjacent edge pt1→pt4.
                height = Math.Sqrt(temp * temp + hantei * hantei);

                // The corner radius is half the shorter side, so both short ends become full half
                // circles. For example, a width of 100 and a height of 40 give a radius of 20.
                if (width < height)
                {
                    radius = width / 2;
                }
                else
                {
                    radius = height / 2;
                }

                rec.Height = height;
                rec.Width = width;
                rec.RadiusX = radius;
                rec.RadiusY = radius;

                BasePoint basePtOn = new BasePoint(this.PosList[0].X, this.PosList[0].Y);
                BasePoint basePtTo = new BasePoint(this.PosList[1].X, this.PosList[1].Y);

                // RotateAngle becomes the direction of PosList[0]→PosList[1] in degrees. It is
                // stored on the element, and IsVertex and TrackShapeInOut later read this stored
                // value.
                this.RotateAngle = baseGeo.GetRadianToDegree(baseGeo.GetLineAngle(basePtOn, basePtTo));

                //左下側
                if (Math.Abs(pt1.X - pt2.X) < 0.0001
                    && ((pt1.Y < pt2.Y + 0.0001 && pt2.X < pt3.X + 0.0001)
                        || (pt2.Y < pt1.Y + 0.0001 && pt3.X < pt2.X + 0.0001)))
                {
                    // Margin positions the unrotated rectangle's top-left corner. A
                    // RotateTransform with its default centre and the default
                    // RenderTransformOrigin pivots on that same corner, so the anchor has to be
                    // the corner the rotation should turn about. Here the first edge is vertical
                    // within 0.0001, and pt4 is chosen as the anchor.
                    rec.Margin = new Thickness(pt4.X, pt4.Y, 0, 0);
                }
                //左上側
                else if (pt1.X < pt2.X + 0.0001)
                {
                    // When pt1 lies left of pt2 (within 0.0001), the anchor is whichever of pt1
                    // and pt4 has the smaller Y.
                    if (pt1.Y < pt4.Y + 0.0001)
                    {
                        rec.Margin = new Thickness(pt1.X, pt1.Y, 0, 0);
                    }
                    else
                    {
                        rec.Margin = new Thickness(pt4.X, pt4.Y, 0, 0);
                    }
                }
                //右上側
                else
                {
                    if (pt2.Y < pt3.Y + 0.0001)
                    {
                        // When pt1 lies right of pt2, the anchor is pt2 or pt3, whichever has the
                        // smaller Y. The 180° added below turns the rectangle so its width axis
                        // runs from the anchor back toward pt1.
                        rec.Margin = new Thickness(pt2.X, pt2.Y, 0, 0);
                    }
                    else
                    {
                        rec.Margin = new Thickness(pt3.X, pt3.Y, 0, 0);
                    }
                    RotateAngle = RotateAngle + 180;
                }

                // A single subtraction wraps the result of the +180 step. For example, 200 + 180 =
                // 380 becomes 20.
                if (RotateAngle >= 360)
                {
                    RotateAngle = RotateAngle - 360;
                }
                // A positive RotateTransform angle turns clockwise on screen in WPF, so the stored
                // angle is applied negated.
                rotateTransform.Angle = -RotateAngle;
                rec.RenderTransform = rotateTransform;

                // ペン色
                ColorConvert crr = new ColorConvert();
                SolidColorBrush liC = new SolidColorBrush(crr.Colorref2Color(this.LineColor));
                // In the grayscale palette the stroke is always black, whatever LineColor holds.
                if (PaletteManager.MainPalette_Grayscale == 1)
                {
                    liC = new SolidColorBrush(System.Windows.Media.Colors.Black);
                }
                rec.Stroke = liC;
                // ライン幅
                rec.StrokeThickness = this.LineWidth;
                // ライン種別
                if (this.LineType != 0)
                {
                    // A LineType of 0 leaves StrokeDashArray unset, which draws a solid outline;
                    // any other value is converted to a dash pattern.
                    DoubleCollection ldc = LinePattern.MakeLinePattern(this.LineType);
                    rec.StrokeDashArray = ldc;
                }

                // ブラシ色
                if (FillFlag == 1)
                {
                    // The interior is painted only when FillFlag is 1; otherwise the Rectangle has
                    // no Fill and only its outline shows. In grayscale the fill is forced to
                    // white.
                    SolidColorBrush brsh = new SolidColorBrush(crr.Colorref2Color(this.FillColor));
                    if (PaletteManager.MainPalette_Grayscale == 1)
                    {
                        brsh = new SolidColorBrush(System.Windows.Media.Colors.White);
                    }
                    rec.Fill = brsh;
                    
                    //透過設定
                    int trans = (int)XmlInstance.XmlConfig.GetDatumDecimal("GRID", "GridTransparent", 0);
                    // Transparency applies only when the GRID/GridTransparent setting is 0 (its
                    // default) and TransParentMode is on.
                    if (trans == 0 && TransParentMode == true)
                    {
                        
                        trans = (int)XmlInstance.XmlConfig.GetDatumDecimal("GRID", "GridTransparentValue", 50);
                        
                        // The percentage becomes an opacity fraction. The default 50 gives 0.5,
                        // and dividing by 100.0 keeps the division in floating point.
                        rec.Opacity = (double)(trans / 100.0);
                    }
                }

                // The name ElemName + ElemNo is both the WPF element name and the key UnDisp later
                // searches the panel's logical tree for.
                rec.Name = ElemName + ElemNo;
                this.DispName = rec.Name;

                // HitTest無効
                rec.IsHitTestVisible = false;

                // ストローク描画
                GetInkP().Children.Add(rec);
            }
            catch
            {
                // Any failure while building the shape, such as PosList holding fewer than four
                // points, clears DispName so a later UnDisp call with it does nothing.
                this.DispName = "";
            }
        }

        /// <summary>
        /// 壁描画
        /// </summary>
        /// <param name="shapeNo">内壁:1,外壁2</param>
        private void DispWall(int shapeNo)
        {
            // Draws one wall outline. shapeNo picks the side on which AddShape offsets the
            // corners, and it also picks the element name.
            BaseGeo baseGeo = new BaseGeo();

            try
            {
                // Culling tests the element's area from GetRectArea, not the offset outline, so a
                // wall whose outline reaches past that area can still be skipped or drawn based on
                // the centre figure.
                BasePoints rect = GetRectArea();

                //消えないように非表示する
                if (Coord.CheckDrawing(rect.point1, rect.point2) == false)
                {
                    return;
                }

                List<BasePoint> wallList = new List<BasePoint>();

                // wallList receives one offset corner per PosList point, in PosList order; the
                // code below reads its first four entries.
                MakeWallShape(ref wallList, shapeNo);

                UnitPoint pt1 = new UnitPoint(wallList[0].X, wallList[0].Y);
                UnitPoint pt2 = new UnitPoint(wallList[1].X, wallList[1].Y);
                UnitPoint pt3 = new UnitPoint(wallList[2].X, wallList[2].Y);
                UnitPoint pt4 = new UnitPoint(wallList[3].X, wallList[3].Y);
                System.Windows.Shapes.Rectangle rec = new System.Windows.Shapes.Rectangle();
                System.Windows.Media.RotateTransform rotateTransform = new System.Windows.Media.RotateTransform();
                double radius = 0;
                double hantei = 0;
                double width = 0;
                double height = 0;
                double temp;

                temp = Math.Abs(pt2.X - pt1.X);
                hantei = Math.Abs(pt2.Y - pt1.Y);
                width = Math.Sqrt(temp * temp + hantei * hantei);
                temp = Math.Abs(pt4.X - pt1.X);
                hantei = Math.Abs(pt4.Y - pt1.Y);
                height = Math.Sqrt(temp * temp + hantei * hantei);

                if (width < height)
                {
                    radius = width / 2;
                }
                else
                {
                    radius = height / 2;
                }

                rec.Height = height;
                rec.Width = width;
                rec.RadiusX = radius;
                rec.RadiusY = radius;

                // The angle still comes from PosList rather than wallList. AddShape moves each
                // edge sideways, parallel to itself, so an offset edge keeps the direction of the
                // original.
                BasePoint basePtOn = new BasePoint(this.PosList[0].X, this.PosList[0].Y);
                BasePoint basePtTo = new BasePoint(this.PosList[1].X, this.PosList[1].Y);

                this.RotateAngle = baseGeo.GetRadianToDegree(baseGeo.GetLineAngle(basePtOn, basePtTo));

                //左下側
                if (Math.Abs(pt1.X - pt2.X) < 0.0001
                    && ((pt1.Y < pt2.Y + 0.0001 && pt2.X < pt3.X + 0.0001)
                        || (pt2.Y < pt1.Y + 0.0001 && pt3.X < pt2.X + 0.0001)))
                {
                    rec.Margin = new Thickness(pt4.X, pt4.Y, 0, 0);
                }
                //左上側
                else if (pt1.X < pt2.X + 0.0001)
                {
                    if (pt1.Y < pt4.Y + 0.0001)
                    {
                        rec.Margin = new Thickness(pt1.X, pt1.Y, 0, 0);
                    }
                    else
                    {
                        rec.Margin = new Thickness(pt4.X, pt4.Y, 0, 0);
                    }
                }
                //右上側
                else
                {
                    if (pt2.Y < pt3.Y + 0.0001)
                    {
                        rec.Margin = new Thickness(pt2.X, pt2.Y, 0, 0);
                    }
                    else
                    {
                        rec.Margin = new Thickness(pt3.X, pt3.Y, 0, 0);
                    }
                    RotateAngle = RotateAngle + 180;
                }

                if (RotateAngle >= 360)
                {
                    RotateAngle = RotateAngle - 360;
                }
                rotateTransform.Angle = -RotateAngle;
                rec.RenderTransform = rotateTransform;

                // ペン色
                ColorConvert crr = new ColorConvert();
                SolidColorBrush liC = new SolidColorBrush(crr.Colorref2Color(this.LineColor));
                if (PaletteManager.MainPalette_Grayscale == 1)
                {
                    liC = new SolidColorBrush(System.Windows.Media.Colors.Black);
                }
                rec.Stroke = liC;
                // ライン幅
                rec.StrokeThickness = this.widthLine;
                // ライン種別
                if (this.LineType != 0)
                {
                    DoubleCollection ldc = LinePattern.MakeLinePattern(this.LineType);
                    rec.StrokeDashArray = ldc;
                }

                // Shape 1 gets an "OUT" suffix so both outlines can sit on the panel under
                // different names and each can be found by UnDisp.
                if (shapeNo == 1)
                {
                    rec.Name = ElemName + ElemNo + "OUT";
                }
                else
                {
                    rec.Name = ElemName + ElemNo;
                }
                // Only the most recently drawn outline's name is kept in DispName.
                this.DispName = rec.Name;

                // HitTest無効
                rec.IsHitTestVisible = false;

                // ストローク描画
                GetInkP().Children.Add(rec);
            }
            catch
            {
                this.DispName = "";
            }
        }

        /// <summary>
        /// ドラッグ時に要素が動きを追跡して描画する際使用する
        /// </summary>
        public override void DragDisp()
        {
            // Unlike Disp, this has no LayerShow check, so the drag preview is drawn even for a
            // hidden layer.
            switch (this.DataKind)
            {
                default:
                    DragDispTrack();
                    break;
                case BaseDef.EL_KWALL:
                    // Same LineWidth unpacking as in Disp: low 16 bits scaled into WallWidth, high
                    // 16 bits into widthLine with a minimum of 1.
                    this.WallWidth = (int)Math.Round((this.LineWidth & 0x0000FFFF) * Coord.GetScale(CoordID.CRD_LOCAL));
                    widthLine = (this.LineWidth >> 16) & 0x0000FFFF;
                    if (widthLine == 0)
                    {
                        widthLine = 1;
                    }
                    DragDispWall(1);
                    DragDispWall(2);
                    break;
            }
        }

        /// <summary>
        /// ドラッグ時トラック描画
        /// </summary>
        private void DragDispTrack()
        {
            // Same corner-to-Rectangle layout as DispTrack, but it uses the drag preview styling
            // from configuration instead of the element's own colour, width and fill.
            BaseGeo baseGeo = new BaseGeo();

            try
            {
                //消えないように非表示する
                if (Coord.CheckDrawing(this.PosList[0].X, this.PosList[0].Y, this.PosList[2].X, this.PosList[2].Y) == false)
                {
                    // Culling here uses the diagonal corners PosList[0] and PosList[2] directly,
                    // instead of GetRectArea.
                    return;
                }

                UnitPoint pt1 = new UnitPoint(this.PosList[0].X, this.PosList[0].Y);
                UnitPoint pt2 = new UnitPoint(this.PosList[1].X, this.PosList[1].Y);
                UnitPoint pt3 = new UnitPoint(this.PosList[2].X, this.PosList[2].Y);
                UnitPoint pt4 = new UnitPoint(this.PosList[3].X, this.PosList[3].Y);
                System.Windows.Shapes.Rectangle rec = new System.Windows.Shapes.Rectangle();
                System.Windows.Media.RotateTransform rotateTransform = new System.Windows.Media.RotateTransform();
                double radius = 0;
                double hantei = 0;
                double width = 0;
                double height = 0;
                double temp;

                temp = Math.Abs(pt2.X - pt1.X);
                hantei = Math.Abs(pt2.Y - pt1.Y);
                width = Math.Sqrt(temp * temp + hantei * hantei);
                temp = Math.Abs(pt4.X - pt1.X);
                hantei = Math.Abs(pt4.Y - pt1.Y);
                height = Math.Sqrt(temp * temp + hantei * hantei);

                if (width < height)
                {
                    radius = width / 2;
                }
                else
                {
                    radius = height / 2;
                }

                rec.Height = height;
                rec.Width = width;
                rec.RadiusX = radius;
                rec.RadiusY = radius;

                BasePoint basePtOn = new BasePoint(this.PosList[0].X, this.PosList[0].Y);
                BasePoint basePtTo = new BasePoint(this.PosList[1].X, this.PosList[1].Y);

                this.RotateAngle = baseGeo.GetRadianToDegree(baseGeo.GetLineAngle(basePtOn, basePtTo));

                //左下側
                if (Math.Abs(pt1.X - pt2.X) < 0.0001
                    && ((pt1.Y < pt2.Y + 0.0001 && pt2.X < pt3.X + 0.0001)
                        || (pt2.Y < pt1.Y + 0.0001 && pt3.X < pt2.X + 0.0001)))
                {
                    rec.Margin = new Thickness(pt4.X, pt4.Y, 0, 0);
                }
                //左上側
                else if (pt1.X < pt2.X + 0.0001)
                {
                    if (pt1.Y < pt4.Y + 0.0001)
                    {
                        rec.Margin = new Thickness(pt1.X, pt1.Y, 0, 0);
                    }
                    else
                    {
                        rec.Margin = new Thickness(pt4.X, pt4.Y, 0, 0);
                    }
                }
                //右上側
                else
                {
                    if (pt2.Y < pt3.Y + 0.0001)
                    {
                        rec.Margin = new Thickness(pt2.X, pt2.Y, 0, 0);
                    }
                    else
                    {
                        rec.Margin = new Thickness(pt3.X, pt3.Y, 0, 0);
                    }
                    RotateAngle = RotateAngle + 180;
                }

                if (RotateAngle >= 360)
                {
                    RotateAngle = RotateAngle - 360;
                }
                rotateTransform.Angle = -RotateAngle;
                rec.RenderTransform = rotateTransform;

                // ペン色
                ColorConvert crr = new ColorConvert();

                //マスクの線色
                int lnColor = (int)XmlInstance.XmlConfig.GetDatumDecimal("Maintenance", "DragLineColor", 0);
                // In trace mode the preview colour comes from the TRACE section and replaces the
                // Maintenance colour read just above; both default to 0.
                if (PaletteManager.TraceModePalette_TraceMode == true)
                {
                    lnColor = (int)XmlInstance.XmlConfig.GetDatumDecimal("TRACE", "TraceDragLineColor", 0);
                }
                // The preview has no Fill, so only a dashed outline follows the drag.
                rec.Stroke = new SolidColorBrush(crr.Colorref2Color(lnColor));

                //マスクの線の太さ
                rec.StrokeThickness = (double)XmlInstance.XmlConfig.GetDatumDecimal("Maintenance", "DragLineWidht", 1);

                // ライン種別(実線ではダメなので1密線、1疎線、2パターンファイルの値で選択)
                DoubleCollection ldc = LinePattern.MakeLinePattern((int)XmlInstance.XmlConfig.GetDatumDecimal("Maintenance", "DragLineType", 2));
                rec.StrokeDashArray = ldc;

                // Uses the same name as the normal display, so UnDisp with DispName also removes
                // the preview.
                rec.Name = ElemName + ElemNo;
                this.DispName = rec.Name;

                // HitTest無効
                rec.IsHitTestVisible = false;

                // カーソル用Inkに描画
                GetInkP().Children.Add(rec);
            }
            catch
            {
                this.DispName = "";
            }
        }

        /// <summary>
        /// Drag preview counterpart of DispWall: same wall outline geometry and naming, but with
        /// the configured drag colour, width and dash pattern.
        /// </summary>
        private void DragDispWall(int shapeNo)
        {
            BaseGeo baseGeo = new BaseGeo();

            try
            {
                //消えないように非表示する
                if (Coord.CheckDrawing(this.PosList[0].X, this.PosList[0].Y, this.PosList[2].X, this.PosList[2].Y) == false)
                {
                    return;
                }

                List<BasePoint> wallList = new List<BasePoint>();

                // Recomputes the offset corners from the current PosList, WallWidth and shapeNo,
                // so the preview follows the points as they move.
                MakeWallShape(ref wallList, shapeNo);

                UnitPoint pt1 = new UnitPoint(wallList[0].X, wallList[0].Y);
                UnitPoint pt2 = new UnitPoint(wallList[1].X, wallList[1].Y);
                UnitPoint pt3 = new UnitPoint(wallList[2].X, wallList[2].Y);
                UnitPoint pt4 = new UnitPoint(wallList[3].X, wallList[3].Y);
                System.Windows.Shapes.Rectangle rec = new System.Windows.Shapes.Rectangle();
                System.Windows.Media.RotateTransform rotateTransform = new System.Windows.Media.RotateTransform();
                double radius = 0;
                double hantei = 0;
                double width = 0;
                double height = 0;
                double temp;

                temp = Math.Abs(pt2.X - pt1.X);
                hantei = Math.Abs(pt2.Y - pt1.Y);
                width = Math.Sqrt(temp * temp + hantei * hantei);
                temp = Math.Abs(pt4.X - pt1.X);
                hantei = Math.Abs(pt4.Y - pt1.Y);
                height = Math.Sqrt(temp * temp + hantei * hantei);

                if (width < height)
                {
                    radius = width / 2;
                }
                else
                {
                    radius = height / 2;
                }

                rec.Height = height;
                rec.Width = width;
                rec.RadiusX = radius;
                rec.RadiusY = radius;

                BasePoint basePtOn = new BasePoint(this.PosList[0].X, this.PosList[0].Y);
                BasePoint basePtTo = new BasePoint(this.PosList[1].X, this.PosList[1].Y);

                this.RotateAngle = baseGeo.GetRadianToDegree(baseGeo.GetLineAngle(basePtOn, basePtTo));

                //左下側
                if (Math.Abs(pt1.X - pt2.X) < 0.0001
                    && ((pt1.Y < pt2.Y + 0.0001 && pt2.X < pt3.X + 0.0001)
                        || (pt2.Y < pt1.Y + 0.0001 && pt3.X < pt2.X + 0.0001)))
                {
                    rec.Margin = new Thickness(pt4.X, pt4.Y, 0, 0);
                }
                //左上側
                else if (pt1.X < pt2.X + 0.0001)
                {
                    if (pt1.Y < pt4.Y + 0.0001)
                    {
                        rec.Margin = new Thickness(pt1.X, pt1.Y, 0, 0);
                    }
                    else
                    {
                        rec.Margin = new Thickness(pt4.X, pt4.Y, 0, 0);
                    }
                }
                //右上側
                else
                {
                    if (pt2.Y < pt3.Y + 0.0001)
                    {
                        rec.Margin = new Thickness(pt2.X, pt2.Y, 0, 0);
                    }
                    else
                    {
                        rec.Margin = new Thickness(pt3.X, pt3.Y, 0, 0);
                    }
                    RotateAngle = RotateAngle + 180;
                }

                if (RotateAngle >= 360)
                {
                    RotateAngle = RotateAngle - 360;
                }
                rotateTransform.Angle = -RotateAngle;
                rec.RenderTransform = rotateTransform;

                // ペン色
                ColorConvert crr = new ColorConvert();

                //マスクの線色
                int lnColor = (int)XmlInstance.XmlConfig.GetDatumDecimal("Maintenance", "DragLineColor", 0);
                if (PaletteManager.TraceModePalette_TraceMode == true)
                {
                    lnColor = (int)XmlInstance.XmlConfig.GetDatumDecimal("TRACE", "TraceDragLineColor", 0);
                }
                // Stroke width comes from configuration and not from widthLine, so the wall
                // preview lines ignore the packed stroke width.
                rec.Stroke = new SolidColorBrush(crr.Colorref2Color(lnColor));

                //マスクの線の太さ
                rec.StrokeThickness = (double)XmlInstance.XmlConfig.GetDatumDecimal("Maintenance", "DragLineWidht", 1);

                // ライン種別(実線ではダメなので1密線、1疎線、2パターンファイルの値で選択)
                DoubleCollection ldc = LinePattern.MakeLinePattern((int)XmlInstance.XmlConfig.GetDatumDecimal("Maintenance", "DragLineType", 2));
                rec.StrokeDashArray = ldc;

                if (shapeNo == 1)
                {
                    rec.Name = ElemName + ElemNo + "OUT";
                }
                else
                {
                    rec.Name = ElemName + ElemNo;
                }
                this.DispName = rec.Name;

                // HitTest無効
                rec.IsHitTestVisible = false;

                // カーソル用Inkに描画
                GetInkP().Children.Add(rec);
            }
            catch
            {
                this.DispName = "";
            }
        }

        /// <summary>
        /// 枠付け要素をエコー表示
        /// </summary>
        public override void Echo()
        {
            // Echo is handed entirely to EchoRect; nothing specific to the track shape is added
            // here.
            EchoRect();
        }


        /// <summary>
        /// 要素を移動させる
        /// </summary>
        /// <param name="vectX">移動X</param>
        /// <param name="vectY">移動Y</param>
        public override void Move(double vectX, double vectY)
        {
            // Moving is left to the base class; the track recomputes its shape from PosList on the
            // next draw.
            base.Move(vectX, vectY);
        }

        /// <summary>
        /// 要素をある点から別の点へ移動する
        /// </summary>
        /// <param name="from">開始位置</param>
        /// <param name="to">移動先位置</param>
        public override void Move(DispPoint from, SnapPoint to)
        {
            base.Move(from, to);
        }

        /// <summary>
        /// 表示消し
        /// </summary>
        /// <param name="unDispName">描画エレメント名</param>
        public override void UnDisp(string unDispName)
        {
            // An empty name, which the catch blocks leave after a failed draw, makes this a no-op.
            if (!unDispName.Equals(""))
            {
                // FindLogicalNode searches the panel's logical tree by element Name. The "as" cast
                // yields null if nothing matches or the match is not a Rectangle.
                Rectangle delRect = LogicalTreeHelper.FindLogicalNode(this.GetInkP(), unDispName.ToString()) as Rectangle;
                if (delRect != null)
                {
                    // Only one named shape is removed per call; a wall draws two names, so each
                    // name has to be passed separately to remove both outlines.
                    this.GetInkP().Children.Remove(delRect);
                }
            }
        }

        /// <summary>
        /// 図心付近クリックでTRUE
        /// </summary>
        /// <param name="pos">識別位置</param>
        /// <returns></returns>
        public override bool HitTest(DispPoint pos)
        {
            BaseGeo baseGeo = new BaseGeo();

            // For a wall only the shape 1 outline is tested, so any point within or on that
            // outline counts, including points between the two outlines.
            if (this.DataKind == BaseDef.EL_KWALL)
            {
                List<BasePoint> tempList = new List<BasePoint>();
                MakeWallShape(ref tempList, 1);
                int inOut = TrackShapeInOut(tempList, pos);
                if (inOut == (int)PointEntity.INSIDE|| inOut == (int)PointEntity.ON_EDGE)
                {
                    return true;
                }
            }
            else
            {
                // A plain track is tested against its own four corners.
                int inOut = TrackShapeInOut(this.PosList, pos);
                if (inOut == (int)PointEntity.INSIDE || inOut == (int)PointEntity.ON_EDGE)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 中のみ頂点位置でTRUE
        /// </summary>
        /// <param name="pos">識別位置</param>
        /// <returns></returns>
        public override bool IsVertex(DispPoint pos)
        {
            BaseGeo vect = new BaseGeo();
            double inDist = 0;
            double temp = 0;
            double radius = 0;
            double dist = 0;
            // The offsets below use the stored RotateAngle from the last draw, converted back to
            // radians.
            double angle = vect.GetDegreeToRadian(this.RotateAngle);
            List<BasePoint> tmpList = new List<BasePoint>();

            temp = Math.Abs(this.PosList[0].X - this.PosList[1].X);
            inDist = Math.Abs(this.PosList[0].Y - this.PosList[1].Y);
            // dist is the length of edge P0→P1 and temp the length of edge P0→P3; the shorter one
            // sets the end radius, as in drawing.
            dist = Math.Sqrt((temp * temp) + (inDist * inDist));
            temp = Math.Abs(this.PosList[0].X - this.PosList[3].X);
            inDist = Math.Abs(this.PosList[0].Y - this.PosList[3].Y);
            temp = Math.Sqrt((temp * temp) + (inDist * inDist));

            // When P0→P1 is the shorter edge, the four candidates are the corners moved by the
            // radius perpendicular to the P0→P1 direction: P0 and P1 one way, P2 and P3 the
            // opposite way. For example, edges of 40 and 100 give a radius of 20.
            if (dist < temp)
            {
                radius = dist / 2;

                tmpList.Add(new BasePoint(this.PosList[0].X + radius * Math.Sin(angle), this.PosList[0].Y - radius * Math.Cos(angle)));
                tmpList.Add(new BasePoint(this.PosList[1].X + radius * Math.Sin(angle), this.PosList[1].Y - radius * Math.Cos(angle)));
                tmpList.Add(new BasePoint(this.PosList[2].X - radius * Math.Sin(angle), this.PosList[2].Y + radius * Math.Cos(angle)));
                tmpList.Add(new BasePoint(this.PosList[3].X - radius * Math.Sin(angle), this.PosList[3].Y + radius * Math.Cos(angle)));
            }
            else
            {
                radius = temp / 2;

                // When P0→P3 is the shorter edge, the corners are moved by the radius along the
                // P0→P1 direction instead: P1 and P2 back, P3 and P0 forward.
                tmpList.Add(new BasePoint(this.PosList[1].X - radius * Math.Cos(angle), this.PosList[1].Y - radius * Math.Sin(angle)));
                tmpList.Add(new BasePoint(this.PosList[2].X - radius * Math.Cos(angle), this.PosList[2].Y - radius * Math.Sin(angle)));
                tmpList.Add(new BasePoint(this.PosList[3].X + radius * Math.Cos(angle), this.PosList[3].Y + radius * Math.Sin(angle)));
                tmpList.Add(new BasePoint(this.PosList[0].X + radius * Math.Cos(angle), this.PosList[0].Y + radius * Math.Sin(angle)));
            }

            for (int i = 0; i < tmpList.Count; i++)
            {
                // A result of 0 from GetSamPoint with tolerance Coord.DIST counts as a hit on that
                // candidate; the first match returns true.
                if(vect.GetSamPoint(pos, tmpList[i], Coord.DIST) == 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 図心付近クリックでTRUE
        /// </summary>
        /// <param name="pos">識別位置</param>
        /// <returns></returns>
        public override bool IsSidePoint(DispPoint pos)
        {
            // For a wall the test builds both outlines and checks the point against each one.
            if (this.DataKind == BaseDef.EL_KWALL)
            {
                List<BasePoint> tempList = new List<BasePoint>();
                MakeWallShape(ref tempList, 1);
                int inOut1 = TrackShapeInOut(tempList, pos);
                // MakeWallShape appends to the list, so the list must be cleared before the second
                // outline is built; otherwise the test would read the first outline's corners
                // again.
                tempList.Clear();
                MakeWallShape(ref tempList, 2);
                int inOut2 = TrackShapeInOut(tempList, pos);
                // The result is true only for a point that is within or on shape 1 and at the same
                // time outside or on shape 2, which is the strip between the two outlines.
                if ((inOut1 == (int)PointEntity.INSIDE || inOut1 == (int)PointEntity.ON_EDGE)
                    && (inOut2 == (int)PointEntity.OUTSIDE || inOut2 == (int)PointEntity.ON_EDGE))
                {
                    return true;
                }
            }
            else
            {
                int inOut = TrackShapeInOut(this.PosList, pos);
                // For a plain track only a point on the outline counts; an interior point returns
                // false here, while HitTest accepts it.
                if (inOut == (int)PointEntity.ON_EDGE)
                {
                    return true;
                }
            }
            return false;
        }

        //壁の要素点の群作成
        private void MakeWallShape(ref List<BasePoint> lstPos, int shapeNo)
        {
            //要素数
            int size = this.PosList.Count;
            //最後の点を始めの３つ
            AddShape(ref lstPos, size - 1, 0, 1, shapeNo);
            //３つずつ追加していく
            for (int i = 0; i < size - 2; i++)
            {
                // With n points, the first call handles vertex 0 (neighbours n−1 and 1), this loop
                // handles vertices 1 to n−2, and the last call handles vertex n−1 (neighbours n−2
                // and 0). The output therefore lines up with PosList. For 4 points the triples are
                // (3,0,1), (0,1,2), (1,2,3) and (2,3,0).
                AddShape(ref lstPos, i, i + 1, i + 2, shapeNo);
            }
            //終わりの３つ
            AddShape(ref lstPos, size - 2, size - 1, 0, shapeNo);
        }

        //要素１、２、３つの点から壁の肩の種点を取得し先頭へ追加
        private void AddShape(ref List<BasePoint> lstPos, int iElem1, int iElem2, int iElem3, int shapeNo)
        {
            // Builds one offset corner at the middle vertex iElem2 and appends it to lstPos.
            BaseGeo vect = new BaseGeo();
            List<BasePoint> tmpList = new List<BasePoint>();
            BasePoint fromPt = new BasePoint();
            BasePoint toPt = new BasePoint();
            BasePoint temp = new BasePoint();
            double lineAngle = 0;
            // Each outline sits half the wall thickness from the centre line; WallWidth is
            // converted to unit length first.
            double width = Coord.ConvToUnitLength(this.WallWidth) / 2;
            double X = 0;
            double Y = 0;

            tmpList.Clear();

            // Shape 1 moves each edge by (−sin, +cos)·width, a quarter turn counterclockwise from
            // the edge direction; shape 2 below moves it by the opposite vector.
            if (shapeNo == 1)
            {
                fromPt = new BasePoint(this.PosList[iElem1].X, this.PosList[iElem1].Y);
                toPt = new BasePoint(this.PosList[iElem2].X, this.PosList[iElem2].Y);
                lineAngle = vect.GetLineAngle(fromPt, toPt);

                // Example: for the edge (0,0)→(100,0) with width 5, and GetLineAngle giving 0 for
                // a +X edge, shape 1 shifts both endpoints to Y = 5.
                X = this.PosList[iElem1].X - Math.Sin(lineAngle) * width;
                Y = this.PosList[iElem1].Y + Math.Cos(lineAngle) * width;
                tmpList.Add(new BasePoint(X, Y));
                X = this.PosList[iElem2].X - Math.Sin(lineAngle) * width;
                Y = this.PosList[iElem2].Y + Math.Cos(lineAngle) * width;
                tmpList.Add(new BasePoint(X, Y));

                fromPt = new BasePoint(this.PosList[iElem2].X, this.PosList[iElem2].Y);
                toPt = new BasePoint(this.PosList[iElem3].X, this.PosList[iElem3].Y);
                lineAngle = vect.GetLineAngle(fromPt, toPt);

                X = this.PosList[iElem2].X - Math.Sin(lineAngle) * width;
                Y = this.PosList[iElem2].Y + Math.Cos(lineAngle) * width;
                tmpList.Add(new BasePoint(X, Y));
                X = this.PosList[iElem3].X - Math.Sin(lineAngle) * width;
                Y = this.PosList[iElem3].Y + Math.Cos(lineAngle) * width;
                tmpList.Add(new BasePoint(X, Y));
            }
            else
            {
                // Same two edges as shape 1, shifted the same distance to the other side.
                fromPt = new BasePoint(this.PosList[iElem1].X, this.PosList[iElem1].Y);
                toPt = new BasePoint(this.PosList[iElem2].X, this.PosList[iElem2].Y);
                lineAngle = vect.GetLineAngle(fromPt, toPt);

                X = this.PosList[iElem1].X + Math.Sin(lineAngle) * width;
                Y = this.PosList[iElem1].Y - Math.Cos(lineAngle) * width;
                tmpList.Add(new BasePoint(X, Y));
                X = this.PosList[iElem2].X + Math.Sin(lineAngle) * width;
                Y = this.PosList[iElem2].Y - Math.Cos(lineAngle) * width;
                tmpList.Add(new BasePoint(X, Y));

                fromPt = new BasePoint(this.PosList[iElem2].X, this.PosList[iElem2].Y);
                toPt = new BasePoint(this.PosList[iElem3].X, this.PosList[iElem3].Y);
                lineAngle = vect.GetLineAngle(fromPt, toPt);

                X = this.PosList[iElem2].X + Math.Sin(lineAngle) * width;
                Y = this.PosList[iElem2].Y - Math.Cos(lineAngle) * width;
                tmpList.Add(new BasePoint(X, Y));
                X = this.PosList[iElem3].X + Math.Sin(lineAngle) * width;
                Y = this.PosList[iElem3].Y - Math.Cos(lineAngle) * width;
                tmpList.Add(new BasePoint(X, Y));
            }

            // GetCrossLine intersects the two offset lines given as four points, so the corner is
            // mitered. Continuing the example with a second edge (100,0)→(100,50) at π/2, that
            // edge moves to X = 95, and the corner becomes (95, 5).
            vect.GetCrossLine(tmpList, ref temp);
            // The new point is appended at the end of the list, which keeps MakeWallShape's output
            // in vertex order.
            lstPos.Add(new BasePoint(temp.X, temp.Y));
        }

        /// <summary>
        /// 該当座標が囲む4角形の中か外かを求める
        /// </summary>
        /// <param name="WallList">トラック形状点リスト</param>
        /// <param name="pos">対象座標</param>
        /// <returns>0:外 1:内 2:辺上</returns>
        private int TrackShapeInOut(List<BasePoint> WallList, DispPoint pos)
        {
            // Builds a polygon that traces the rounded outline through the four corners of
            // WallList and classifies pos against it. Per the summary, CheakAreaInOut returns 0
            // for outside, 1 for inside and 2 for on an edge.
            BaseGeo vect = new BaseGeo();
            int i = 0;
            double inDist = 0;
            double temp = 0;
            double radius = 0;
            double x1 = 0;
            double y1 = 0;
            double x2 = 0;
            double y2 = 0;
            double x3 = 0;
            double y3 = 0;
            double x4 = 0;
            double y4 = 0;
            // The stored RotateAngle from the last draw sets the direction of the straight sides
            // here.
            double rotateAngle = vect.GetDegreeToRadian(this.RotateAngle);
            double dist = 0;
            double angle = 0;
            double arcX = 0;
            double arcY = 0;
            List<BasePoint> tmpList = new List<BasePoint>();

            // As in IsVertex, dist is the length of W0→W1 and temp the length of W0→W3; half the
            // shorter one becomes the end radius.
            temp = Math.Abs(WallList[0].X - WallList[1].X);
            inDist = Math.Abs(WallList[0].Y - WallList[1].Y);
            dist = Math.Sqrt((temp * temp) + (inDist * inDist));
            temp = Math.Abs(WallList[0].X - WallList[3].X);
            inDist = Math.Abs(WallList[0].Y - WallList[3].Y);
            temp = Math.Sqrt((temp * temp) + (inDist * inDist));

            if (dist < temp)
            {
                radius = dist / 2;

                // The corners are relabelled, swapping 0↔1 and 2↔3 when the orientation test
                // fails, so that the offset formulas below always move the labelled corners
                // inward.
                if ((WallList[0].X <= WallList[1].X && WallList[0].Y >= WallList[3].Y)
                    || (WallList[0].X >= WallList[1].X && WallList[0].Y <= WallList[3].Y))
                {
                    x1 = WallList[0].X;
                    y1 = WallList[0].Y;
                    x2 = WallList[1].X;
                    y2 = WallList[1].Y;
                    x3 = WallList[2].X;
                    y3 = WallList[2].Y;
                    x4 = WallList[3].X;
                    y4 = WallList[3].Y;
                }
                else
                {
                    x1 = WallList[1].X;
                    y1 = WallList[1].Y;
                    x2 = WallList[0].X;
                    y2 = WallList[0].Y;
                    x3 = WallList[3].X;
                    y3 = WallList[3].Y;
                    x4 = WallList[2].X;
                    y4 = WallList[2].Y;
                }
            }
            else
            {
                // When W0→W3 is the shorter edge, the direction is turned back a quarter turn
                // (π/2) so the same formulas apply to the other pair of sides. The corners are
                // relabelled starting from W1 or W2.
                rotateAngle = rotateAngle - 1.570796326795;
                radius = temp / 2;

                if ((WallList[1].X <= WallList[2].X && WallList[1].Y >= WallList[0].Y)
                    || (WallList[1].X >= WallList[2].X && WallList[1].Y <= WallList[0].Y))
                {
                    x1 = WallList[1].X;
                    y1 = WallList[1].Y;
                    x2 = WallList[2].X;
                    y2 = WallList[2].Y;
                    x3 = WallList[3].X;
                    y3 = WallList[3].Y;
                    x4 = WallList[0].X;
                    y4 = WallList[0].Y;
                }
                else
                {
                    x1 = WallList[2].X;
                    y1 = WallList[2].Y;
                    x2 = WallList[1].X;
                    y2 = WallList[1].Y;
                    x3 = WallList[0].X;
                    y3 = WallList[0].Y;
                    x4 = WallList[3].X;
                    y4 = WallList[3].Y;
                }
            }

            // Arc centres: each corner moved by the radius along both the side direction and its
            // normal. For a true rectangle whose short side is exactly twice the radius, the two
            // centres at each end coincide.
            double x1r = x1 + radius * Math.Sin(rotateAngle) + radius * Math.Cos(rotateAngle);
            double y1r = y1 - radius * Math.Cos(rotateAngle) + radius * Math.Sin(rotateAngle);
            double x2r = x2 + radius * Math.Sin(rotateAngle) - radius * Math.Cos(rotateAngle);
            double y2r = y2 - radius * Math.Cos(rotateAngle) - radius * Math.Sin(rotateAngle);
            double x3r = x3 - radius * Math.Sin(rotateAngle) - radius * Math.Cos(rotateAngle);
            double y3r = y3 + radius * Math.Cos(rotateAngle) - radius * Math.Sin(rotateAngle);
            double x4r = x4 - radius * Math.Sin(rotateAngle) + radius * Math.Cos(rotateAngle);
            double y4r = y4 + radius * Math.Cos(rotateAngle) + radius * Math.Sin(rotateAngle);


            // These two points are where one straight side meets the rounded ends: corner 1 and
            // corner 4, each moved by the radius along the normal.
            tmpList.Add(new BasePoint((x1 + radius * Math.Sin(rotateAngle)), (y1 - radius * Math.Cos(rotateAngle))));
            tmpList.Add(new BasePoint((x4 - radius * Math.Sin(rotateAngle)), (y4 + radius * Math.Cos(rotateAngle))));

            // Angles of 1° to 89° around centre 4 start next to the previous point and trace the
            // first quarter of an end.
            for (i = 1; i < 90; i++)
            {
                angle = vect.GetDegreeToRadian(i) + rotateAngle;
                arcX = x4r - radius * Math.Cos(angle);
                arcY = y4r - radius * Math.Sin(angle);
                tmpList.Add(new BasePoint(arcX, arcY));
            }
            // i carries on from 90 to 179 around centre 3, finishing that half circle. The two
            // loops add 89 + 90 = 179 points.
            for (; i < 180; i++)
            {
                angle = vect.GetDegreeToRadian(i) + rotateAngle;
                arcX = x3r - radius * Math.Cos(angle);
                arcY = y3r - radius * Math.Sin(angle);
                tmpList.Add(new BasePoint(arcX, arcY));
            }

            // The opposite straight side, from corner 3 to corner 2, each moved inward by the
            // radius.
            tmpList.Add(new BasePoint((x3 - radius * Math.Sin(rotateAngle)), (y3 + radius * Math.Cos(rotateAngle))));
            tmpList.Add(new BasePoint((x2 + radius * Math.Sin(rotateAngle)), (y2 - radius * Math.Cos(rotateAngle))));

            // The second end is traced the same way, with plus signs, around centres 2 and 1. The
            // full polygon has 2 + 179 + 2 + 179 = 362 points.
            for (i = 1; i < 90; i++)
            {
                angle = vect.GetDegreeToRadian(i) + rotateAngle;
                arcX = x2r + radius * Math.Cos(angle);
                arcY = y2r + radius * Math.Sin(angle);
                tmpList.Add(new BasePoint(arcX, arcY));
            }
            for (; i < 180; i++)
            {
                angle = vect.GetDegreeToRadian(i) + rotateAngle;
                arcX = x1r + radius * Math.Cos(angle);
                arcY = y1r + radius * Math.Sin(angle);
                tmpList.Add(new BasePoint(arcX, arcY));
            }

            // A tolerance of 0.01 decides how close to the polygon boundary pos must be to count
            // as on an edge.
            return vect.CheakAreaInOut(tmpList, pos, 0.01);
        }
    }
}
