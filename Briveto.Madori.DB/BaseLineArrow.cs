/*
 * Draws a straight segment with optional arrowheads at either end, as a BaseLine subtype, and
 * saves and loads it. arrowMode picks the ends that get a head. arrowType 0 draws two stroked
 * barbs per end, and any other value draws a triangle. Disp and DragDisp draw the segment first,
 * because that step sets RotateAngle, which every arrow method then reads. Each WPF shape is named
 * from ElemName and ElemNo plus a suffix, so UnDisp can find and remove it. Edits pass to
 * BaseLine, since arrows are rebuilt from X1..Y2 on every draw.
 */
using System.Windows.Shapes;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.IO;
using Briveto.Madori.Common;

namespace Briveto.Madori.DB
{
    /// <summary>
    /// 寸法線用 BaseElement クラス
    /// </summary>
    public class BaseLineArrow : BaseLine
    {
        /// <summary>
        /// 矢印長さ
        /// </summary>
        private readonly int lineArrowLength = 10;
        /// <summary>
        /// 矢印部角度
        /// </summary>
        private readonly double lineArrowAngle = 30;
        /// <summary>
        /// 矢印モード
        /// </summary>
        /// <remarks>
        ///   0=矢印なし
        ///   1=左端側の矢印のみ
        ///   2=右端側の矢印のみ
        ///   3=両端に矢印あり
        /// </remarks>
        private int _arrowMode = 3;

        /// <summary>
        /// 矢印モードプロパティ
        /// </summary>
        public int arrowMode { get => _arrowMode; set => _arrowMode = value; }

        /// <summary>
        /// 矢印タイプ-線または黒丸
        /// </summary>
        /// <remarks>
        ///   0=>線
        ///   1=>黒丸
        /// </remarks>
        private int _arrowType = 1;

        /// <summary>
        /// 矢印タイププロパティ
        /// </summary>
        public int arrowType { get => _arrowType; set => _arrowType = value; }

        /// <summary>
        /// コンストラクター
        /// </summary>
        public BaseLineArrow()
        {
            ElemID = BaseDef.FIG_LINEARROW;
            DataKind = BaseDef.EL_LINE;
            ElemName = "LINEARROW";
            DispName = "";
            // The field initializer's 3 is overridden here, so a new element shows no arrows until
            // arrowMode is set; arrowType 1 selects triangles, as would any non-zero value.
            arrowMode = (int)ArrowMode.None;
            arrowType = 1;
            DisplayName = "線分矢印";
        }

        /// <summary>
        /// コンストラクター
        /// </summary>
        public BaseLineArrow(DispPoint D1, DispPoint D2) : this()
        {
            // this() runs first, so the identifiers and arrow settings are set before the two
            // display points are copied into X1..Y2.
            X1 = D1.X;
            Y1 = D1.Y;
            X2 = D2.X;
            Y2 = D2.Y;
        }

        /// <summary>
        /// BaseElement抽象クラスCreateCopyプロパティの継承
        /// </summary>
        public override BaseElement CreateCopy()
        {
            // The cast needs base.CreateCopy to return a BaseLineArrow instance, otherwise it
            // throws InvalidCastException; both arrow settings are then copied onto the new object
            // explicitly.
            BaseLineArrow astNewObj = (BaseLineArrow)base.CreateCopy();
            astNewObj.arrowMode = this.arrowMode;
            astNewObj.arrowType = this.arrowType;
            return astNewObj;
        }

        /// <summary>
        /// BaseElement抽象クラスSetDataプロパティの継承
        /// </summary>
        public override void SetData(BaseElement srcElem, bool baseData = true)
        {
            base.SetData(srcElem, baseData);
            // srcElem must be a BaseLineArrow: for any other type the as-cast yields null and the
            // next line throws NullReferenceException.
            BaseLineArrow tmpData = srcElem as BaseLineArrow;
            this.arrowMode = tmpData.arrowMode;
        }

        /// <summary>
        /// 属性情報テキスト化
        /// </summary>
        public override string GetAttrToString()
        {
            // Base attributes come first; the fixed barb length 10 and angle 30 are listed with
            // the current mode and type, one per line.
            string rtnStr = ""
                + base.GetAttrToString()
                + "\n=====寸法線クラス====="
                + "\n矢印長さ = " + this.lineArrowLength.ToString()
                + "\n矢印角度 = " + this.lineArrowAngle.ToString()
                + "\n矢印モード =" + this.arrowMode
                + "\n矢印タイプ =" + this.arrowType
                ;
            return rtnStr;
        }

        /// <summary>
        /// 固有データのファイル保存
        /// </summary>
        public override bool SaveDetail(StreamWriter writer)
        {
            FileSave fs = new FileSave();
            // The header line is optional and is controlled by FileSave; the data line below
            // always has the six fields that Load reads back in the same order.
            if (fs.IsCommentWrite())
            {
                writer.WriteLine("#   線分矢印:X1,Y1,X2,Y2,矢印モード,矢印タイプ");
            }
            // F0 rounds each coordinate to a whole number: X1 = 12.6 is saved as "13" and reloads
            // as 13.0, so fractional endpoints do not survive a save and load.
            writer.WriteLine("{0:F0},{1:F0},{2:F0},{3:F0},{4},{5}",
                    X1, Y1, X2, Y2, arrowMode, arrowType);
            return true;
        }

        /// <summary>
        /// 固有データのファイル読み込み処理
        /// </summary>
        public override bool Load(ref StreamReader reader)
        {
            // The reader must be positioned at this element's detail line. Fields are assigned as
            // they parse, so a failure on arrowType leaves X1..arrowMode already overwritten.
            int linecnt = 0;
            bool rtn = true;
            try
            {
                //データ行
                FileReadLine frl = new FileReadLine();
                string sLine = "";
                // GetReadLineSub supplies the data lines; if it returns null at once, the
                // coordinates keep their current values and LoadAttribute still runs.
                while ((sLine = frl.GetReadLineSub(reader)) != null)
                {
                    linecnt++;
                    // Fewer than six comma-separated fields raise IndexOutOfRangeException, and a
                    // non-numeric field raises FormatException; the catch below turns both into a
                    // false result.
                    string[] sLineSp = sLine.Split(',');
                    //1行目
                    if (linecnt == 1)
                    {
                        X1 = double.Parse(sLineSp[0]);
                        Y1 = double.Parse(sLineSp[1]);
                        X2 = double.Parse(sLineSp[2]);
                        Y2 = double.Parse(sLineSp[3]);
                        arrowMode = int.Parse(sLineSp[4]);
                        arrowType = int.Parse(sLineSp[5]);
                    }
                    // The loop stops after the first line, so exactly one detail line is consumed
                    // before the attribute data.
                    if (linecnt == 1)
                    {
                        break;
                    }
                }
                // The result of LoadAttribute becomes the method's result unless a later step
                // throws.
                rtn = LoadAttribute(ref reader);
                BaseGeo baseGeo = new BaseGeo();
                // With tolerance 0.1, a 0 from GetSamPoint for the two endpoints sets
                // DataAbnormal; loading still succeeds, and the flag is left for other code to act
                // on.
                if (baseGeo.GetSamPoint(new BasePoint(X1, Y1), new BasePoint(X2, Y2), 0.1) == 0)
                {
                    DataAbnormal = true;
                }
            }
            catch
            {
                // Any exception from parsing or attribute loading is reported as a false return
                // instead of being thrown to the caller.
                rtn = false;
            }
            return rtn;
        }

        /// <summary>
        /// 画面表示処理
        /// </summary>
        public override void Disp()
        {
            // On a hidden layer, neither the segment nor the arrows are added to the canvas.
            if (LayerShow == false)
            {
                return;
            }
            // DispLine must run before DisArrow, because it computes RotateAngle, the angle that
            // every barb and triangle is measured from.
            DispLine();
            DisArrow();
        }

        /// <summary>
        /// /// 図面表示画面：線分表示
        /// </summary>
        private void DispLine()
        {
            try
            {
                // When CheckDrawing rejects the segment, nothing is drawn and RotateAngle is not
                // recomputed.
                if (Coord.CheckDrawing(X1, Y1, X2, Y2) == false)
                {
                    return;
                }
                // The segment is drawn at these UnitPoint positions, while the angle below is
                // computed from the stored X1..Y2 values.
                UnitPoint StartPoint = new UnitPoint(X1, Y1);
                UnitPoint EndPoint = new UnitPoint(X2, Y2);

                Line ln = new Line();
                ln.X1 = StartPoint.X;
                ln.Y1 = StartPoint.Y;
                ln.X2 = EndPoint.X;
                ln.Y2 = EndPoint.Y;
                BaseGeo baseGeo = new BaseGeo();
                // RotateAngle is stored on the element in degrees and is shared with the arrow
                // methods, which add ±30 for the start end and 180±30 for the end.
                RotateAngle = Coord.ConvToDegree(baseGeo.GetLineAngle(
                                                new BasePoint(X1, Y1),
                                                new BasePoint(X2, Y2)));
                ln.Stroke = new SolidColorBrush(new ColorConvert().Colorref2Color(LineColor));
                // A grayscale palette value of 1 forces the segment to black; the arrow shapes are
                // coloured from LineColor in their own methods.
                if (PaletteManager.MainPalette_Grayscale == 1)
                {
                    ln.Stroke = new SolidColorBrush(Colors.Black);
                }
                ln.StrokeThickness = LineWidth;
                // LineType 0 leaves a solid stroke; other values are turned into a dash array by
                // LinePattern.
                if (LineType != 0)
                {
                    DoubleCollection collection = LinePattern.MakeLinePattern(LineType);
                    ln.StrokeDashArray = collection;
                }
                // For ElemNo 5 the name is "LINEARROW5"; DispName keeps it so UnDisp can locate
                // this line, and the arrow shapes add suffixes to the same prefix.
                ln.Name = ElemName + ElemNo;
                DispName = ln.Name;
                // Hit testing is turned off on the shape itself; clicks on the element are judged
                // geometrically in HitTest and Round.
                ln.IsHitTestVisible = false;
                GetInkP().Children.Add(ln);
            }
            catch
            {
                // Any drawing failure clears DispName, so no name is kept for a shape that was not
                // added.
                DispName = "";
            }

        }

        /// <summary>
        /// 図面表示画面--線分矢印の表示
        /// </summary>
        private void DisArrow()
        {
            UnitPoint StartPoint = new UnitPoint(X1, Y1);
            UnitPoint EndPoint = new UnitPoint(X2, Y2);
            // arrowType 0 draws stroked barbs; every other value falls to the default branch and
            // draws triangles. An arrowMode outside the four listed cases draws nothing.
            switch (arrowType)
            {
                case 0:
                    //線
                    switch (arrowMode)
                    {
                        case (int)ArrowMode.None:
                            //矢印を表示しない
                            break;
                        // Indices 0 and 1 serve the start end and 2 and 3 the end; each index is
                        // also the ARROW0–ARROW3 suffix in the shape name that UnDisp removes.
                        case (int)ArrowMode.DispFrontOnly:
                            //始点側だけ表示
                            DispArrow(0, StartPoint, EndPoint);
                            DispArrow(1, StartPoint, EndPoint);
                            break;
                        case (int)ArrowMode.DispRearOnly:
                            //終点側だけ表示
                            DispArrow(2, StartPoint, EndPoint);
                            DispArrow(3, StartPoint, EndPoint);
                            break;
                        // Passing 0 through 3 draws both barbs at both ends, giving four Line
                        // shapes.
                        case (int)ArrowMode.DispAlways:
                            //両端表示
                            for (int i = 0; i < 4; i++)
                            {
                                DispArrow(i, StartPoint, EndPoint);
                            }
                            break;
                    }
                    break;
                default:
                    //黒丸
                    switch (arrowMode)
                    {
                        case (int)ArrowMode.None:
                            //矢印を表示しない
                            break;
                        // Mode 1 builds the triangle at the start point and mode 2 the one at the
                        // end point; these become the ARROWSOLID1 and ARROWSOLID2 names.
                        case (int)ArrowMode.DispFrontOnly:
                            //始点側だけ表示
                            DispArrowSolid(1, StartPoint, EndPoint);
                            break;
                        case (int)ArrowMode.DispRearOnly:
                            //終点側だけ表示
                            DispArrowSolid(2, StartPoint, EndPoint);
                            break;
                        case (int)ArrowMode.DispAlways:
                            //両端表示
                            DispArrowSolid(1, StartPoint, EndPoint);
                            DispArrowSolid(2, StartPoint, EndPoint);
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// 画面図面描画
        /// </summary>
        private void DispArrow(int mode, BasePoint D1, BasePoint D2)
        {
            try
            {
                Line ln = new Line();
                switch (mode)
                {
                    // Each barb starts at the endpoint and runs 10 units at RotateAngle+30; Y is
                    // subtracted because WPF's Y axis points down. With RotateAngle 0 and start
                    // (100,100), the barb ends at (108.66, 95).
                    case (int)displayLinePoint.STARTARROW1:
                        ln.X1 = D1.X;
                        ln.Y1 = D1.Y;
                        ln.X2 = D1.X +
                                System.Math.Cos(Coord.ConvToRadian(RotateAngle + lineArrowAngle)) * lineArrowLength;
                        ln.Y2 = D1.Y -
                                System.Math.Sin(Coord.ConvToRadian(RotateAngle + lineArrowAngle)) * lineArrowLength;
                        break;
                    // The second start barb mirrors the first at RotateAngle−30: with RotateAngle
                    // 0 and start (100,100) it ends at (108.66, 105).
                    case (int)displayLinePoint.STARTARROW2:
                        ln.X1 = D1.X;
                        ln.Y1 = D1.Y;
                        ln.X2 = D1.X +
                                System.Math.Cos(Coord.ConvToRadian(RotateAngle - lineArrowAngle)) * lineArrowLength;
                        ln.Y2 = D1.Y -
                                System.Math.Sin(Coord.ConvToRadian(RotateAngle - lineArrowAngle)) * lineArrowLength;
                        break;
                    // Adding 180 turns the end barbs back along the segment: with RotateAngle 0
                    // and end (200,100), 210° gives (191.34, 105) and 150° gives (191.34, 95).
                    case (int)displayLinePoint.ENDARROW1:
                        ln.X1 = D2.X;
                        ln.Y1 = D2.Y;
                        ln.X2 = D2.X +
                                System.Math.Cos(Coord.ConvToRadian(RotateAngle + 180 + lineArrowAngle)) * lineArrowLength;
                        ln.Y2 = D2.Y -
                                System.Math.Sin(Coord.ConvToRadian(RotateAngle + 180 + lineArrowAngle)) * lineArrowLength;
                        break;
                    case (int)displayLinePoint.ENDARROW2:
                        ln.X1 = D2.X;
                        ln.Y1 = D2.Y;
                        ln.X2 = D2.X +
                                System.Math.Cos(Coord.ConvToRadian(RotateAngle + 180 - lineArrowAngle)) * lineArrowLength;
                        ln.Y2 = D2.Y -
                                System.Math.Sin(Coord.ConvToRadian(RotateAngle + 180 - lineArrowAngle)) * lineArrowLength;
                        break;
                }
                // Barbs take the element's own colour, width and dash pattern, so they match the
                // segment's style.
                ln.Stroke = new SolidColorBrush(new ColorConvert().Colorref2Color(LineColor));
                ln.StrokeThickness = LineWidth;
                if (LineType != 0)
                {
                    DoubleCollection collection = LinePattern.MakeLinePattern(LineType);
                    ln.StrokeDashArray = collection;
                }
                // For ElemNo 5 and mode 2 the name is "LINEARROW5ARROW2", which UnDisp looks up by
                // that exact text.
                ln.Name = ElemName + ElemNo + "ARROW" + mode;
                ln.IsHitTestVisible = false;
                GetInkP().Children.Add(ln);
            }
            catch
            {
                // A failure clears DispName, the same as a failure of the segment drawing.
                DispName = "";
            }
        }

        /// <summary>
        /// 黒丸矢印を描く
        /// </summary>
        private void DispArrowSolid(int mode, BasePoint D1, BasePoint D2)
        {
            try
            {
                // The triangle's tip is the endpoint and its other two corners are the barb ends
                // from DispArrow: with start (100,100) and RotateAngle 0 they are (108.66,95) and
                // (108.66,105). A mode other than 1 or 2 adds an empty polygon.
                Polygon pg = new Polygon();
                switch (mode)
                {
                    case 1:
                        double startx11 = D1.X +
                                System.Math.Cos(Coord.ConvToRadian(RotateAngle + lineArrowAngle)) * lineArrowLength;
                        double starty11 = D1.Y -
                                System.Math.Sin(Coord.ConvToRadian(RotateAngle + lineArrowAngle)) * lineArrowLength;
                        double startx21 = D1.X +
                                System.Math.Cos(Coord.ConvToRadian(RotateAngle - lineArrowAngle)) * lineArrowLength;
                        double starty21 = D1.Y -
                                System.Math.Sin(Coord.ConvToRadian(RotateAngle - lineArrowAngle)) * lineArrowLength;

                        pg.Points.Add(new System.Windows.Point(D1.X, D1.Y));
                        pg.Points.Add(new System.Windows.Point(startx11, starty11));
                        pg.Points.Add(new System.Windows.Point(startx21, starty21));
                        break;
                    // The end triangle uses the 180±30 directions, so it points outward at the end
                    // point just as mode 1 does at the start.
                    case 2:
                        double endx11 = D2.X +
                                System.Math.Cos(Coord.ConvToRadian(RotateAngle + 180 + lineArrowAngle)) * lineArrowLength;
                        double endy11 = D2.Y -
                                System.Math.Sin(Coord.ConvToRadian(RotateAngle + 180 + lineArrowAngle)) * lineArrowLength;
                        double endx21 = D2.X +
                                System.Math.Cos(Coord.ConvToRadian(RotateAngle + 180 - lineArrowAngle)) * lineArrowLength;
                        double endy21 = D2.Y -
                                System.Math.Sin(Coord.ConvToRadian(RotateAngle + 180 - lineArrowAngle)) * lineArrowLength;
                        pg.Points.Add(new System.Windows.Point(D2.X, D2.Y));
                        pg.Points.Add(new System.Windows.Point(endx11, endy11));
                        pg.Points.Add(new System.Windows.Point(endx21, endy21));
                        break;
                }
                // Stroke and fill use the same colour, so the triangle is solid; no dash pattern
                // is applied to it.
                pg.Stroke = new SolidColorBrush(new ColorConvert().Colorref2Color(LineColor));
                pg.StrokeThickness = LineWidth;
                pg.Fill = new SolidColorBrush(new ColorConvert().Colorref2Color(LineColor));
                // The ARROWSOLID1 and ARROWSOLID2 suffixes must match the names that UnDisp
                // searches for.
                pg.Name = ElemName + ElemNo + "ARROWSOLID" + mode;
                pg.IsHitTestVisible = false;
                GetInkP().Children.Add(pg);
            }
            catch
            {
                DispName = "";
            }
        }

        /// <summary>
        /// ドラッグ時の画面図面描画
        /// </summary>
        public override void DragDisp()
        {
            // The drag preview has the same geometry as Disp but takes its style from
            // configuration and has no LayerShow check; the line is drawn first so that
            // RotateAngle is current for the arrows.
            DragDispLine();
            DragDisArrow();
        }

        /// <summary>
        /// /// 図面表示画面：線分表示
        /// </summary>
        private void DragDispLine()
        {
            try
            {
                // As in DispLine, a rejected segment is skipped and RotateAngle keeps its previous
                // value.
                if (Coord.CheckDrawing(X1, Y1, X2, Y2) == false)
                {
                    return;
                }
                UnitPoint StartPoint = new UnitPoint(X1, Y1);
                UnitPoint EndPoint = new UnitPoint(X2, Y2);

                Line ln = new Line();
                ln.X1 = StartPoint.X;
                ln.Y1 = StartPoint.Y;
                ln.X2 = EndPoint.X;
                ln.Y2 = EndPoint.Y;
                BaseGeo baseGeo = new BaseGeo();
                RotateAngle = Coord.ConvToDegree(baseGeo.GetLineAngle(
                                                new BasePoint(X1, Y1),
                                                new BasePoint(X2, Y2)));
                // The colour is read from the Maintenance/DragLineColor setting, default 0; in
                // trace mode the TRACE/TraceDragLineColor setting replaces it. The integer is
                // converted like LineColor.
                int displayColor = (int)XmlInstance.XmlConfig.
                    GetDatumDecimal("Maintenance", "DragLineColor", 0);
                if (PaletteManager.TraceModePalette_TraceMode)
                {
                    displayColor = (int)XmlInstance.XmlConfig.
                        GetDatumDecimal("TRACE", "TraceDragLineColor", 0);
                }
                ln.Stroke = new SolidColorBrush(new ColorConvert().Colorref2Color(displayColor));
                // The width key "DragLineWidht" is matched by exact text against the
                // configuration, with 1 as the default.
                ln.StrokeThickness = (double)XmlInstance.XmlConfig.
                    GetDatumDecimal("Maintenance", "DragLineWidht", 1);
                // Unlike Disp, the preview line always gets a dash array, built from the
                // DragLineType setting with default 2.
                DoubleCollection collection = LinePattern.MakeLinePattern((int)XmlInstance.XmlConfig.
                    GetDatumDecimal("Maintenance", "DragLineType", 2));
                ln.StrokeDashArray = collection;
                // The preview line gets the same name as a normally displayed line, so one UnDisp
                // call clears either one.
                ln.Name = ElemName + ElemNo;
                DispName = ln.Name;
                ln.IsHitTestVisible = false;
                GetInkP().Children.Add(ln);
            }
            catch
            {
                DispName = "";
            }

        }

        /// <summary>
        /// ドラッグ時の画面図面表示--線分矢印の表示
        /// </summary>
        private void DragDisArrow()
        {
            UnitPoint StartPoint = new UnitPoint(X1, Y1);
            UnitPoint EndPoint = new UnitPoint(X2, Y2);
            // The branching copies DisArrow, so preview shapes carry the same ARROW0–ARROW3 and
            // ARROWSOLID1–2 suffixes and UnDisp removes them the same way.
            switch (arrowType)
            {
                case 0:
                    //線
                    switch (arrowMode)
                    {
                        case (int)ArrowMode.None:
                            //矢印を表示しない
                            break;
                        case (int)ArrowMode.DispFrontOnly:
                            //始点側だけ表示
                            DragDispArrow(0, StartPoint, EndPoint);
                            DragDispArrow(1, StartPoint, EndPoint);
                            break;
                        case (int)ArrowMode.DispRearOnly:
                            //終点側だけ表示
                            DragDispArrow(2, StartPoint, EndPoint);
                            DragDispArrow(3, StartPoint, EndPoint);
                            break;
                        case (int)ArrowMode.DispAlways:
                            //両端表示
                            for (int i = 0; i < 4; i++)
                            {
                                DragDispArrow(i, StartPoint, EndPoint);
                            }
                            break;
                    }
                    break;
                default:
                    //黒丸
                    switch (arrowMode)
                    {
                        case (int)ArrowMode.None:
                            //矢印を表示しない
                            break;
                        case (int)ArrowMode.DispFrontOnly:
                            //始点側だけ表示
                            DragDispArrowSolid(1, StartPoint, EndPoint);
                            break;
                        case (int)ArrowMode.DispRearOnly:
                            //終点側だけ表示
                            DragDispArrowSolid(2, StartPoint, EndPoint);
                            break;
                        case (int)ArrowMode.DispAlways:
                            //両端表示
                            DragDispArrowSolid(1, StartPoint, EndPoint);
                            DragDispArrowSolid(2, StartPoint, EndPoint);
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// ドラグ時の画面図面描画
        /// </summary>
        private void DragDispArrow(int mode, BasePoint D1, BasePoint D2)
        {
            try
            {
                Line ln = new Line();
                switch (mode)
                {
                    case (int)displayLinePoint.STARTARROW1:
                        ln.X1 = D1.X;
                        ln.Y1 = D1.Y;
                        ln.X2 = D1.X +
                                System.Math.Cos(Coord.ConvToRadian(RotateAngle + lineArrowAngle)) * lineArrowLength;
                        ln.Y2 = D1.Y -
                                System.Math.Sin(Coord.ConvToRadian(RotateAngle + lineArrowAngle)) * lineArrowLength;
                        break;
                    case (int)displayLinePoint.STARTARROW2:
                        ln.X1 = D1.X;
                        ln.Y1 = D1.Y;
                        ln.X2 = D1.X +
                                System.Math.Cos(Coord.ConvToRadian(RotateAngle - lineArrowAngle)) * lineArrowLength;
                        ln.Y2 = D1.Y -
                                System.Math.Sin(Coord.ConvToRadian(RotateAngle - lineArrowAngle)) * lineArrowLength;
                        break;
                    case (int)displayLinePoint.ENDARROW1:
                        ln.X1 = D2.X;
                        ln.Y1 = D2.Y;
                        ln.X2 = D2.X +
                                System.Math.Cos(Coord.ConvToRadian(RotateAngle + 180 + lineArrowAngle)) * lineArrowLength;
                        ln.Y2 = D2.Y -
                                System.Math.Sin(Coord.ConvToRadian(RotateAngle + 180 + lineArrowAngle)) * lineArrowLength;
                        break;
                    case (int)displayLinePoint.ENDARROW2:
                        ln.X1 = D2.X;
                        ln.Y1 = D2.Y;
                        ln.X2 = D2.X +
                                System.Math.Cos(Coord.ConvToRadian(RotateAngle + 180 - lineArrowAngle)) * lineArrowLength;
                        ln.Y2 = D2.Y -
                                System.Math.Sin(Coord.ConvToRadian(RotateAngle + 180 - lineArrowAngle)) * lineArrowLength;
                        break;
                }
                // The drag style settings are read again for each barb, with the same keys and
                // defaults as DragDispLine.
                int displayColor = (int)XmlInstance.XmlConfig.
                    GetDatumDecimal("Maintenance", "DragLineColor", 0);
                if (PaletteManager.TraceModePalette_TraceMode)
                {
                    displayColor = (int)XmlInstance.XmlConfig.
                        GetDatumDecimal("TRACE", "TraceDragLineColor", 0);
                }
                ln.Stroke = new SolidColorBrush(new ColorConvert().Colorref2Color(displayColor));
                ln.StrokeThickness = (double)XmlInstance.XmlConfig.
                    GetDatumDecimal("Maintenance", "DragLineWidht", 1);
                DoubleCollection collection = LinePattern.MakeLinePattern((int)XmlInstance.XmlConfig.
                    GetDatumDecimal("Maintenance", "DragLineType", 2));
                ln.StrokeDashArray = collection;
                ln.Name = ElemName + ElemNo + "ARROW" + mode;
                ln.IsHitTestVisible = false;
                GetInkP().Children.Add(ln);
            }
            catch
            {
                DispName = "";
            }
        }

        /// <summary>
        /// ドラグ時の、黒丸矢印を描く
        /// </summary>
        private void DragDispArrowSolid(int mode, BasePoint D1, BasePoint D2)
        {
            try
            {
                // The triangle vertices are built exactly as in DispArrowSolid; only the styling
                // differs.
                Polygon pg = new Polygon();
                switch (mode)
                {
                    case 1:
                        double startx11 = D1.X +
                                System.Math.Cos(Coord.ConvToRadian(RotateAngle + lineArrowAngle)) * lineArrowLength;
                        double starty11 = D1.Y -
                                System.Math.Sin(Coord.ConvToRadian(RotateAngle + lineArrowAngle)) * lineArrowLength;
                        double startx21 = D1.X +
                                System.Math.Cos(Coord.ConvToRadian(RotateAngle - lineArrowAngle)) * lineArrowLength;
                        double starty21 = D1.Y -
                                System.Math.Sin(Coord.ConvToRadian(RotateAngle - lineArrowAngle)) * lineArrowLength;

                        pg.Points.Add(new System.Windows.Point(D1.X, D1.Y));
                        pg.Points.Add(new System.Windows.Point(startx11, starty11));
                        pg.Points.Add(new System.Windows.Point(startx21, starty21));
                        break;
                    case 2:
                        double endx11 = D2.X +
                                System.Math.Cos(Coord.ConvToRadian(RotateAngle + 180 + lineArrowAngle)) * lineArrowLength;
                        double endy11 = D2.Y -
                                System.Math.Sin(Coord.ConvToRadian(RotateAngle + 180 + lineArrowAngle)) * lineArrowLength;
                        double endx21 = D2.X +
                                System.Math.Cos(Coord.ConvToRadian(RotateAngle + 180 - lineArrowAngle)) * lineArrowLength;
                        double endy21 = D2.Y -
                                System.Math.Sin(Coord.ConvToRadian(RotateAngle + 180 - lineArrowAngle)) * lineArrowLength;
                        pg.Points.Add(new System.Windows.Point(D2.X, D2.Y));
                        pg.Points.Add(new System.Windows.Point(endx11, endy11));
                        pg.Points.Add(new System.Windows.Point(endx21, endy21));
                        break;
                }
                // The colour comes from the drag settings, with the trace-mode override, instead
                // of from LineColor.
                int displayColor = (int)XmlInstance.XmlConfig.
                    GetDatumDecimal("Maintenance", "DragLineColor", 0);
                if (PaletteManager.TraceModePalette_TraceMode)
                {
                    displayColor = (int)XmlInstance.XmlConfig.
                        GetDatumDecimal("TRACE", "TraceDragLineColor", 0);
                }
                pg.Stroke = new SolidColorBrush(new ColorConvert().Colorref2Color(displayColor));
                pg.StrokeThickness = (double)XmlInstance.XmlConfig.
                    GetDatumDecimal("Maintenance", "DragLineWidht", 1);
                DoubleCollection collection = LinePattern.MakeLinePattern((int)XmlInstance.XmlConfig.
                    GetDatumDecimal("Maintenance", "DragLineType", 2));
                // A dash array is set and no Fill is set, so the preview triangle shows only as a
                // dashed outline.
                pg.StrokeDashArray = collection;
                pg.Name = ElemName + ElemNo + "ARROWSOLID" + mode;
                pg.IsHitTestVisible = false;
                GetInkP().Children.Add(pg);
            }
            catch
            {
                DispName = "";
            }
        }

        /// <summary>
        /// 変形処理に対する反映処理
        /// </summary>
        public override void Echo()
        {
            // A handle is shown at each of the two endpoints, start first and then end.
            DispVertexHndle(new BasePoint(X1, Y1));
            DispVertexHndle(new BasePoint(X2, Y2));
        }

        /// <summary>
        /// 要素の面積考慮なしでの移動処理
        /// </summary>
        public override void Move(double vectX, double vectY)
        {
            // The work passes to BaseLine unchanged; the arrows need no update of their own,
            // because they are rebuilt from X1..Y2 on each Disp or DragDisp.
            base.Move(vectX, vectY);
        }

        /// <summary>
        /// 要素の面積考慮ありでの移動処理
        /// </summary>
        public override void Move(DispPoint from, SnapPoint to)
        {
            base.Move(from, to);
        }

        /// <summary>
        /// 画面図面削除
        /// </summary>
        public override void UnDisp(string unDispName)
        {
            // Every shape this class can create under the name is removed: the segment,
            // ARROW0–ARROW3 and ARROWSOLID1–2. Absent shapes are skipped by the null checks, so
            // any arrowMode or arrowType works. unDispName must not be null, since Equals is
            // called on it.
            string strTmp = "";
            strTmp = unDispName;
            // An empty name skips only this lookup; the suffixed lookups below still run, for
            // example for "ARROW0".
            if (!strTmp.Equals(""))
            {
                // FindLogicalNode returns the first element with this name in GetInkP()'s logical
                // tree; the as-cast discards a match of any other shape type.
                System.Windows.Shapes.Line WKLn = LogicalTreeHelper.FindLogicalNode(GetInkP(), strTmp.ToString()) as Line;
                if (WKLn != null)
                {
                    GetInkP().Children.Remove(WKLn);
                }
            }
            // The four barb names are removed one by one, whichever arrow mode drew them.
            strTmp = unDispName + "ARROW0";
            if (!strTmp.Equals(""))
            {
                System.Windows.Shapes.Line WKLn = LogicalTreeHelper.FindLogicalNode(GetInkP(), strTmp.ToString()) as Line;
                if (WKLn != null)
                {
                    GetInkP().Children.Remove(WKLn);
                }
            }
            strTmp = unDispName + "ARROW1";
            if (!strTmp.Equals(""))
            {
                System.Windows.Shapes.Line WKLn = LogicalTreeHelper.FindLogicalNode(GetInkP(), strTmp.ToString()) as Line;
                if (WKLn != null)
                {
                    GetInkP().Children.Remove(WKLn);
                }
            }
            strTmp = unDispName + "ARROW2";
            if (!strTmp.Equals(""))
            {
                System.Windows.Shapes.Line WKLn = LogicalTreeHelper.FindLogicalNode(GetInkP(), strTmp.ToString()) as Line;
                if (WKLn != null)
                {
                    GetInkP().Children.Remove(WKLn);
                }
            }
            strTmp = unDispName + "ARROW3";
            if (!strTmp.Equals(""))
            {
                System.Windows.Shapes.Line WKLn = LogicalTreeHelper.FindLogicalNode(GetInkP(), strTmp.ToString()) as Line;
                if (WKLn != null)
                {
                    GetInkP().Children.Remove(WKLn);
                }
            }
            // Triangles are Polygon shapes, so these two lookups cast to Polygon instead of Line.
            strTmp = unDispName + "ARROWSOLID1";
            if (!strTmp.Equals(""))
            {
                Polygon WKPg = LogicalTreeHelper.FindLogicalNode(GetInkP(), strTmp.ToString()) as Polygon;
                if (WKPg != null)
                {
                    GetInkP().Children.Remove(WKPg);
                }
            }
            strTmp = unDispName + "ARROWSOLID2";
            if (!strTmp.Equals(""))
            {
                Polygon WKPg = LogicalTreeHelper.FindLogicalNode(GetInkP(), strTmp.ToString()) as Polygon;
                if (WKPg != null)
                {
                    GetInkP().Children.Remove(WKPg);
                }
            }
            if (!strTmp.Equals(""))
            {
                System.Windows.Shapes.Rectangle wkRect =
                                LogicalTreeHelper.FindLogicalNode(GetInkP(), strTmp.ToString()) as System.Windows.Shapes.Rectangle;
                if (wkRect != null)
                {
                    GetInkP().Children.Remove(wkRect);
                }
            }
        }

        /// <summary>
        /// マウスイベント用 BaseElement抽象メソッド Round の継承
        /// マウスポインタの近辺の要素中ポイントならポイントフェイズを戻す
        /// </summary>
        /// <param name="pos">
        /// マウスポインタボジション</param>
        public override MouseRoundType Round(DispPoint pos)
        {
            // The vertex test runs first, so a point near an endpoint reports rtVertex even if it
            // is also near the segment; otherwise a side hit gives rtSerect3, and anything else
            // gives None.
            if (IsVertex(pos))
            {
                return MouseRoundType.rtVertex;
            }
            if (IsSidePoint(pos))
            {
                return MouseRoundType.rtSerect3;
            }
            return MouseRoundType.None;
        }

        /// <summary>
        /// クリック処理　線上判定
        /// </summary>
        public override bool HitTest(DispPoint pos)
        {
            BaseGeo baseGeo = new BaseGeo();
            // A 0 result from GetLineLR for the stored endpoints and the click position counts as
            // a hit, and any other result as a miss; arrowheads are not part of this test.
            if (baseGeo.GetLineLR(new BasePoint(X1, Y1), new BasePoint(X2, Y2), pos, true) == 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// ポイント変形・移動
        /// </summary>
        public override void MoveVertex(DispPoint pos1, SnapPoint pos2)
        {
            // Vertex moves change only X1..Y2 through BaseLine; arrow direction follows on the
            // next draw through RotateAngle.
            base.MoveVertex(pos1, pos2);
        }

        /// <summary>
        /// ポイント変形・移動
        /// </summary>
        public override void MoveVertex(double vectX, double vectY, int posNum)
        {
            base.MoveVertex(vectX, vectY, posNum);
        }

        /// <summary>
        /// ポインター要素グルーピング線上移動
        /// </summary>
        public override void MoveVertexGroup(double vectX, double vectY, int posNum, double x1, double y1, double x2, double y2)
        {
            // Group moves also pass straight to BaseLine, and arrowMode and arrowType are left as
            // they are.
            base.MoveVertexGroup(vectX, vectY, posNum, x1, y1, x2, y2);
        }

        /// <summary>
        /// 線要素頂点グルーピング移動
        /// </summary>
        public override void MoveSideGroup(double vectX, double vectY, int posNum, double x1, double y1, double x2, double y2)
        {
            base.MoveSideGroup(vectX, vectY, posNum, x1, y1, x2, y2);
        }

        /// <summary>
        /// 線要素の反転
        /// </summary>
        public override void Mirror(int mode, double vect)
        {
            // Mirroring passes to BaseLine; because the arrow directions come from the endpoints,
            // the heads follow the mirrored segment when it is next drawn.
            base.Mirror(mode, vect);
        }

        /// <summary>
        /// 回転
        /// </summary>
        public override void Rotate(DispPoint pt, double ang)
        {
            // Rotation passes to BaseLine as well; RotateAngle is recomputed from the rotated
            // endpoints on the next draw.
            base.Rotate(pt, ang);
        }
    }
}
