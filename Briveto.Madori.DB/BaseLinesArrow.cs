/*
 * Models a polyline element that can carry arrowheads at its start, its end or both, and handles
 * its file format, trace-log text and WPF drawing. Load and SaveDetail read and write a text
 * block: one header line of vertex count, arrow mode and arrow type, then one x,y line per vertex.
 * SaveLogTraceData and LoadLogTraceData use a compact comma-separated form that carries only the
 * vertices. Disp draws the polyline through DispLine and then the heads through DisArrow. DisArrow
 * sets the inherited RotateAngle from the first or last segment before calling DispArrow (open
 * two-line barbs) or DispArrowSolid (filled triangles); DragDisp does the same with drag styling.
 * Every shape is named from ElemName plus ElemNo with a fixed suffix, and UnDisp removes shapes by
 * those names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Shapes;
using Microsoft.Win32;
using Briveto.Madori.Common;

namespace Briveto.Madori.DB
{
    /// <summary>
    /// BaseLinesArrowクラス
    /// </summary>
    public class BaseLinesArrow : BaseLines
    {
        /// <summary>
        /// 矢印タイプ
        /// </summary>
        private int _arrowType;

        /// <summary>
        /// 矢印モード.
        /// </summary>
        public int arrowMode
        {
            // DisArrow and DragDisArrow act on 0 (no head), 1 (start side), 2 (end side) and 3
            // (both sides); any other value falls to the default cases and draws no head. The
            // backing field starts at 2.
            get { return _arrowMode; }
            set { _arrowMode = value; }
        }

        /// <summary>
        /// 矢印タイプ.
        /// </summary>
        public int arrowType
        {
            // 0 draws open heads made of two separate lines; every other value draws filled
            // triangles. The backing field starts at 0.
            get { return _arrowType; }
            set { _arrowType = value; }
        }

        /// <summary>
        /// 矢印長さ.
        /// </summary>
        private readonly int lineArrowLength = 10;

        /// <summary>
        /// 矢印角度.
        /// </summary>
        private readonly double lineArrowAngle = 30;

        /// <summary>
        /// 矢印モード
        /// </summary>
        private int _arrowMode = 2;

        /// <summary>
        /// クラスBaseLinesArrowのコンストラクタ
        /// </summary>
        public BaseLinesArrow()
        {
            // ElemName is also the prefix of every shape name this element puts on the panel, so
            // UnDisp can find the shapes only while ElemName and ElemNo keep the values they had
            // at draw time.
            ElemID = BaseDef.FIG_LINESARROW;
            DataKind = 6;
            ElemName = "LINESARROW";
            DispName = "";
            // The vertex list starts empty, so PosNum is 0 until Load or other code fills PosList.
            PosList.Clear();
            PosNum = PosList.Count;

            // 表示用の名称
            DisplayName = "連続線矢印";
        }

        /// <summary>
        /// BaseLinesArrowクラスのクローンを返す
        /// </summary>
        /// <returns></returns>
        public override BaseElement CreateCopy()
        {
            // BaseLinesArrowオブジェクトの作成
            BaseLinesArrow newElem = (BaseLinesArrow)base.CreateCopy();
            // The cast on the line above needs base.CreateCopy to return a BaseLinesArrow. The
            // arrow settings are then copied separately, on top of the values that call already
            // set.
            newElem.arrowMode = this.arrowMode;
            newElem.arrowType = this.arrowType;

            return newElem;
        }

        /// <summary>
        /// 指定された要素のデータをコピー
        /// </summary>
        /// <param name="srcElem"></param>
        /// <param name="baseData"></param>
        public override void SetData(BaseElement srcElem, bool baseData = true)
        {
            // 基底クラスの値を設定を行う
            base.SetData(srcElem, baseData);

            // データの作成
            BaseLinesArrow newElem = (BaseLinesArrow)srcElem;

            // 値を設定
            arrowMode = newElem.arrowMode;
            // srcElem must be a BaseLinesArrow. Otherwise the cast above throws
            // InvalidCastException, after base.SetData has already copied the base values.
            arrowType = newElem.arrowType;
        }

        /// <summary>
        /// 連続線矢印属性情報を出力
        /// </summary>
        /// <returns>なし</returns>
        public override string GetAttrToString()
        {
            string val = "";
            val += base.GetAttrToString();
            val += "\n=====連続線矢印クラス=====";
            // Length and angle are readonly fields that no constructor changes, so these two lines
            // always report 10 and 30.
            val += "\n矢印長さ = " + lineArrowLength.ToString();
            val += "\n矢印角度 = " + lineArrowAngle.ToString();
            val += "\n矢印モード =" + arrowMode;
            val += "\n矢印タイプ =" + arrowType;
            return val;
        }


        /// <summary>
        /// ファイルの保存(SfSave.cs)
        /// SFからの変換出力用？
        /// </summary>
        /// <param name="writer"></param>
        /// <returns></returns>
        public override bool SaveDetail(StreamWriter writer)
        {
            // ヘッダー出力(1行目) comment write
            if (new FileSave().IsCommentWrite() == true)
            {
                // This header is written only when FileSave reports that comment output is on.
                // Load skips it because it ignores any line starting with '#'.
                writer.WriteLine("#   連続線矢印:頂点数,矢印モード,矢印タイプ 次の行以降に頂点座標");
            }

            // 位置情報 線ボリュームカウント数,矢印モード,矢印タイプ 次の行以降に頂点座標
            writer.WriteLine("{0},{1},{2}", PosList.Count, arrowMode, arrowType);
            // X座標,Y座標
            for (int i = 0; i < PosList.Count; i++)
            {
                // X座標,Y座標
                writer.WriteLine("{0:F0},{1:F0}", PosList[i].X, PosList[i].Y);
            }

            // The header count is PosList.Count, and Load uses it to know how many of the
            // following lines are vertices. Coordinates are written with F0, so fractions are
            // rounded to whole numbers: (12.6, 3.2) is written as "13,3", and a save/load round
            // trip does not keep them.
            return true;
        }

        /// <summary>
        /// ローダー (SfLoad.cs)
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        public override bool Load(ref StreamReader reader)
        {
            string strData = "";
            int lcnt = 0;
            bool isSuccess = true;

            try
            {
                // The loop stops after the last vertex line, leaving the rest of the stream for
                // base.LoadAttribute.
                while ((strData = reader.ReadLine()) != null)
                {
                    // Only the first character is tested. An empty line makes Substring throw, and
                    // the catch then turns the whole load into a false result.
                    string top = strData.Substring(0, 1);
                    if (top.CompareTo("\0") == 0 || top.CompareTo("#") == 0) continue;
                    else
                    {
                        lcnt++;

                        // Fields are split on commas without trimming. A header with fewer than
                        // three fields, or a vertex line with fewer than two, throws
                        // IndexOutOfRangeException, and non-numeric text throws FormatException;
                        // both end in a false return.
                        string[] data = strData.Split(',');

                        // 線属性
                        if (lcnt == 1)
                        {
                            // ボリュームカウント数
                            PosNum = int.Parse(data[0]);

                            // 矢印モード
                            arrowMode = int.Parse(data[1]);
                            // 矢印タイプ
                            arrowType = int.Parse(data[2]);

                        }
                        // 線座標
                        if (lcnt >= 2 && lcnt <= (2 + PosNum - 1))
                        {
                            // 回収した座標データをリストに格納
                            BasePoint bpoint = new BasePoint(double.Parse(data[0]), double.Parse(data[1]));

                            // 近接している座標点は入れない（ハンディが近接している点がある）
                            bool samePointFlg = false; // 先ずは重複していない想定
                            // A new vertex is dropped when GetSamPoint, given tolerance 0.1,
                            // returns 0 against the last vertex kept. Only consecutive points are
                            // compared, so a repeat of an earlier vertex is still added.
                            BaseGeo baseGeo = new BaseGeo();
                            if (PosList.Count > 0 && baseGeo.GetSamPoint(PosList[PosList.Count - 1], bpoint, 0.1) == 0) samePointFlg = true;

                            if (samePointFlg == false)
                            {
                                PosList.Add(bpoint);
                            }
                        }
                        if (lcnt == (2 + PosNum - 1))
                        {
                            // 只今までの検討として読込終了とする（ここでは終点の座標位置は必須だが、近接しない可能性もあって延伸する機能まではやっていない）
                            break;
                        }

                    }
                }

                // 属性を読込む
                isSuccess = base.LoadAttribute(ref reader);

                // PosNum is brought in line with the points actually kept. A header count of 4
                // with one near-duplicate dropped leaves PosNum at 3.
                if (PosNum != PosList.Count) PosNum = PosList.Count;
                // Fewer than two kept points cannot form a segment. The element is only flagged
                // here; the return value still comes from LoadAttribute.
                if (PosNum < 2) DataAbnormal = true;

                // 最小値、最大値を回収しておく
                Coord.GetMinMaxFromPointList(PosList);
            }
            catch
            {
                // Any read or parse exception makes the load return false. PosNum, the arrow
                // values and any points already added keep the values they had when the exception
                // occurred.
                isSuccess = false;
            }
            return isSuccess;    // スキップ対象の場合でも読込は正常終了扱い→後で異常な要素として点検する
        }

        /// <summary>
        /// LogTraceの文字列を回収
        /// </summary>
        /// <returns></returns>
        public override string SaveLogTraceData()
        {
            string dataStr = "";
            for (int i = 0; i < PosList.Count; i++)
            {
                // Each point adds "x,y," rounded with F0, so the data string ends with a comma.
                dataStr += string.Format("{0:F0},{1:F0},", PosList[i].X, PosList[i].Y);
            }

            // For points (1.4, 2) and (5, 6.6) this returns the base text followed by
            // "/ELEM:2,1,2,5,7,". LoadLogTraceData reads the count and the x,y pairs back in this
            // order.
            return string.Format("{0}/ELEM:{1},{2}", base.SaveLogTraceData(), PosList.Count, dataStr);
        }

        /// <summary>
        /// LogTrace回収文字列を処理
        /// </summary>
        /// <param name="aryList"></param>
        public override void LoadLogTraceData(string[] aryList)
        {
            // aryList[0] is the point count, and the coordinates follow in x,y pairs; doubling the
            // count gives the number of values to read. Count 2 reads indices 1 to 4. If fewer
            // values are present, IndexOutOfRangeException is thrown after PosList has already
            // been cleared.
            int cnt = int.Parse(aryList[0]) * 2;
            // Only the vertices are restored; arrowMode, arrowType and PosNum keep their current
            // values.
            PosList.Clear();

            for (int i = 1; i < (1 + cnt); i += 2)
            {
                BasePoint basePoint = new BasePoint(double.Parse(aryList[i]), double.Parse(aryList[i + 1]));
                PosList.Add(basePoint);
            }
        }

        #region "表示"

        /// <summary>
        /// 表示（ScSection.cs)
        /// </summary>
        public override void Disp()
        {
            // レイヤー表示オフ に存在する場合は終了
            if (LayerShow == false)
            {
                // A hidden layer draws nothing. When the layer is shown, DisArrow still runs after
                // DispLine returns early because Coord.CheckDrawing rejected the element's bounds.
                return;
            }

            // 線を表示
            DispLine();
            // 矢印を表示
            DisArrow();
        }

        /// <summary>
        /// 矢印無しの線を表示　(dispObj.DispLine)
        /// </summary>
        private void DispLine()
        {
            try
            {
                // 表示範囲を取得
                BasePoints point = this.GetRectArea();

                // 表示変換座標（すでに描画変換した座標）を回収して表示可能かをチェックする
                bool dispEnableFlg = Coord.CheckDrawing(point.point1, point.point2);
                // Drawing is skipped when Coord.CheckDrawing rejects the bounding rectangle from
                // GetRectArea. DispName then keeps its previous value.
                if (dispEnableFlg == false)
                {
                    return;
                }

                // 表示用の座標を作成を（図形処理用で処理する為、図形座標⇒単位座標に変換）
                List<UnitPoint> DP = new List<UnitPoint>();

                // Each UnitPoint is given the vertex's X and Y, and the path is built from these
                // points.
                for (int i = 0; i < PosList.Count; i++)
                {
                    DP.Add(new UnitPoint(PosList[i].X, PosList[i].Y));
                }

                System.Windows.Shapes.Path path = new System.Windows.Shapes.Path();
                PathGeometry geo = new PathGeometry();
                PathFigure fig = new PathFigure();
                PathSegmentCollection segCol = new PathSegmentCollection();
                PolyLineSegment seg = new PolyLineSegment();
                PointCollection inputCol = new PointCollection();

                // The first vertex becomes the figure's start point and the rest form a single
                // PolyLineSegment. One vertex gives a figure with no drawn segment; an empty list
                // leaves StartPoint at its default of (0,0).
                for (int i = 0; i < DP.Count; i++)
                {
                    if (i == 0)
                    {
                        fig.StartPoint = new System.Windows.Point(DP[i].X, DP[i].Y);
                    }
                    else
                    {
                        inputCol.Add(new System.Windows.Point(DP[i].X, DP[i].Y));
                    }
                }

                seg.Points = inputCol;
                segCol.Add(seg);
                fig.Segments = segCol;
                geo.Figures.Add(fig);
                path.Data = geo;

                // 壁はデフォルトは黒
                if (DataKind == BaseDef.EL_WALL)
                {
                    // Walls are stroked black with WallWidth; LineColor and LineWidth are not used
                    // for them.
                    path.Stroke = new SolidColorBrush(Colors.Black);
                }
                else
                {
                    // LineColor goes through ColorConvert.Colorref2Color. The grayscale check that
                    // follows replaces either colour choice with black.
                    path.Stroke = new SolidColorBrush(new ColorConvert().Colorref2Color(LineColor));
                }

                // グレースケール
                if (PaletteManager.MainPalette_Grayscale == 1)
                    path.Stroke = new SolidColorBrush(Colors.Black);

                // 線及び壁の太さ
                if (DataKind == BaseDef.EL_WALL)
                {
                    path.StrokeThickness = WallWidth;
                }
                else
                {
                    path.StrokeThickness = LineWidth;
                }

                // 点線
                if (DataKind != BaseDef.EL_WALL && LineType != 0)
                {
                    // A dash pattern is applied only to non-wall lines with a nonzero LineType;
                    // LineType 0 keeps a solid stroke.
                    DoubleCollection Pattern = LinePattern.MakeLinePattern(LineType);
                    path.StrokeDashArray = Pattern;
                }

                // This name is stored in DispName and is also what UnDisp searches for to remove
                // the path. The arrow shapes use the same text as the start of their names.
                path.Name = ElemName + ElemNo;
                DispName = path.Name;
                // With IsHitTestVisible off, WPF hit testing skips this shape, so mouse input
                // reaches whatever lies beneath it.
                path.IsHitTestVisible = false;
                GetInkP().Children.Add(path);

            }
            catch
            {
                // On any exception DispName is cleared, so no drawn name is reported for this
                // element.
                DispName = "";
            }
        }

        /// <summary>
        ///  矢印表示
        /// </summary>
        private void DisArrow()
        {
            // 現在表示している線の最初と最後の座標を回収する
            UnitPoint p1 = new UnitPoint(PosList[0].X, PosList[0].Y);
            // p1 is the first vertex and p2 the last, and heads are drawn at these two points. The
            // angle code indexes PosList[Count-2], so this method needs at least two vertices.
            UnitPoint p2 = new UnitPoint(PosList[PosList.Count - 1].X, PosList[PosList.Count - 1].Y);
            // RotateAngle is inherited state that is read by DispArrow, DispArrowSolid and later
            // by DragDisArrow. It is first set, in degrees, to the angle of the last segment; the
            // cases below reset it for the side each one draws.
            BaseGeo geo = new BaseGeo();

            // 当初の表示回転角度
            this.RotateAngle = Coord.ConvToDegree(geo.GetLineAngle(
                new BasePoint(PosList[PosList.Count - 2].X, PosList[PosList.Count - 2].Y),
                new BasePoint(PosList[PosList.Count - 1].X, PosList[PosList.Count - 1].Y)
                ));


            // 矢印タイプ(0:線の矢印、それ以外:黒ベタ矢印)
            if (this.arrowType == 0)
            {
                // Open heads: each head is two separate lines, barbs 0 and 1 at the start point
                // and barbs 2 and 3 at the end point.
                switch (arrowMode)
                {
                    // Mode 0 draws no head.
                    case 0:
                         
                        break;
                    case 1:
                        // 角度を最初の線分の差分に置き換え
                        this.RotateAngle = Coord.ConvToDegree(geo.GetLineAngle(
                                new BasePoint(PosList[0].X, PosList[0].Y),
                                new BasePoint(PosList[1].X, PosList[1].Y))
                            );


                        // 始点側
                        DispArrow(0, p1, p2);
                        // Both start barbs use the first segment's angle. p2 is passed but is not
                        // used by barbs 0 and 1.
                        DispArrow(1, p1, p2);
                        break;
                    case 2:
                        // 角度を最後の線分の差分に置き換え
                        this.RotateAngle = Coord.ConvToDegree(geo.GetLineAngle(
                                new BasePoint(PosList[PosList.Count - 2].X, PosList[PosList.Count - 2].Y),
                                new BasePoint(PosList[PosList.Count - 1].X, PosList[PosList.Count - 1].Y))
                            );

                        // 終点側
                        DispArrow(2, p1, p2);
                        // Barbs 2 and 3 point back along the last segment because DispArrow adds
                        // 180 degrees for them.
                        DispArrow(3, p1, p2);
                        break;
                    case 3:
                        // The angle is reset inside the loop because barbs 0 and 1 need the first
                        // segment's angle and barbs 2 and 3 need the last one's. RotateAngle is
                        // left holding the last segment's angle afterwards.
                        for (int i = 0; i < 4; i++)
                        {
                            // 角度変更
                            if (i == 0 || i == 1)
                            {
                                // 始点側
                                this.RotateAngle = Coord.ConvToDegree(geo.GetLineAngle(
                                        new BasePoint(PosList[0].X,PosList[0].Y),
                                        new BasePoint(PosList[1].X,PosList[1].Y))  
                                    );
                            }
                            else
                            {
                                this.RotateAngle = Coord.ConvToDegree(geo.GetLineAngle(
                                        new BasePoint(PosList[PosList.Count - 2].X,PosList[PosList.Count - 2].Y),
                                        new BasePoint(PosList[PosList.Count - 1].X,PosList[PosList.Count - 1].Y))  
                                    );
                            }
                            DispArrow(i, p1, p2);
                        }
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // Filled heads: one triangle per side, with DispArrowSolid mode 1 at the start and
                // mode 2 at the end.
                switch (arrowMode)
                {
                    case 0:

                        break;
                    // Filled arrows use the first segment's angle for the start-side head and the
                    // last segment's angle, computed above, for the end-side head.
                    case 1:
                        // 始点側
                        this.RotateAngle = Coord.ConvToDegree(geo.GetLineAngle(
                                new BasePoint(PosList[0].X, PosList[0].Y),
                                new BasePoint(PosList[1].X, PosList[1].Y))
                            );
                        DispArrowSolid(1, p1, p2);
                        break;
                    case 2:
                        // 終点側
                        DispArrowSolid(2, p1, p2);
                        break;
                    case 3:
                        // 両側
                        this.RotateAngle = Coord.ConvToDegree(geo.GetLineAngle(
                                new BasePoint(PosList[0].X, PosList[0].Y),
                                new BasePoint(PosList[1].X, PosList[1].Y))
                            );
                        DispArrowSolid(1, p1, p2);
                        // The start triangle must be drawn before RotateAngle is switched to the
                        // last segment's angle, because DispArrowSolid reads the field when it is
                        // called.
                        this.RotateAngle = Coord.ConvToDegree(geo.GetLineAngle(
                                new BasePoint(PosList[PosList.Count - 2].X, PosList[PosList.Count - 2].Y),
                                new BasePoint(PosList[PosList.Count - 1].X, PosList[PosList.Count - 1].Y))
                            );
                        DispArrowSolid(2, p1, p2);
                        break;
                    default:
                        break;
                }
            }
        }



        /// <summary>
        /// 矢印を書く
        /// </summary>
        /// <param name="mode">どっち側？</param>
        /// <param name="D1"></param>
        /// <param name="D2"></param>
        private void DispArrow(int mode, BasePoint D1, BasePoint D2)
        {
            try
            {
                Line line = new Line();             // 矢印を書く為にラインを準備

                // どっち側の矢印を書くのか
                switch (mode)
                {
                    // Each barb runs from its anchor to anchor + 10 × (cos a, −sin a), where a =
                    // RotateAngle ± 30 degrees. The sine term is subtracted, so a positive angle
                    // moves the tip toward smaller Y.
                    case 0:
                        {
                            line.X1 = D1.X;
                            line.Y1 = D1.Y;
                            // For RotateAngle 0 and D1 at (100,100): a = 30, so the tip is (100 +
                            // 8.66, 100 − 5) = (108.66, 95).
                            line.X2 = D1.X + Math.Cos(Coord.ConvToRadian(this.RotateAngle + lineArrowAngle)) * lineArrowLength;
                            line.Y2 = D1.Y - Math.Sin(Coord.ConvToRadian(this.RotateAngle + lineArrowAngle)) * lineArrowLength;
                        }
                        break;
                    case 1:
                        {
                            line.X1 = D1.X;
                            line.Y1 = D1.Y;
                            // In the same example a = −30 gives (108.66, 105), which mirrors barb
                            // 0 across the segment direction.
                            line.X2 = D1.X + Math.Cos(Coord.ConvToRadian(this.RotateAngle - lineArrowAngle)) * lineArrowLength;
                            line.Y2 = D1.Y - Math.Sin(Coord.ConvToRadian(this.RotateAngle - lineArrowAngle)) * lineArrowLength;
                        }
                        break;
                    case 2:
                        {
                            line.X1 = D2.X;
                            line.Y1 = D2.Y;
                            // Adding 180 turns the barb back toward the previous vertex. For
                            // RotateAngle 0 and D2 at (200,100), a = 210 gives (191.34, 105).
                            line.X2 = D2.X + Math.Cos(Coord.ConvToRadian(this.RotateAngle + 180 + lineArrowAngle)) * lineArrowLength;
                            line.Y2 = D2.Y - Math.Sin(Coord.ConvToRadian(this.RotateAngle + 180 + lineArrowAngle)) * lineArrowLength;
                        }
                        break;
                    case 3:
                        {
                            line.X1 = D2.X;
                            line.Y1 = D2.Y;
                            // In the same example a = 150 gives (191.34, 95).
                            line.X2 = D2.X + Math.Cos(Coord.ConvToRadian(this.RotateAngle + 180 - lineArrowAngle)) * lineArrowLength;
                            line.Y2 = D2.Y - Math.Sin(Coord.ConvToRadian(this.RotateAngle + 180 - lineArrowAngle)) * lineArrowLength;
                        }
                        break;

                    // Any other mode leaves X1 to Y2 at their default of 0, and a zero-length line
                    // is still added.
                    default:
                        break;
                }

                // 線の太さ
                line.Stroke = new SolidColorBrush(new ColorConvert().Colorref2Color(LineColor));
                // Barbs use the element's LineColor, LineWidth and dash pattern; the wall and
                // grayscale choices made in DispLine are not applied here.
                line.StrokeThickness = LineWidth;

                // 線の種類
                if (LineType != 0)
                {
                    DoubleCollection Pattern = LinePattern.MakeLinePattern(LineType);
                    line.StrokeDashArray = Pattern;
                }

                // UnDisp searches for the name built here, the base name plus "ARROW" and the mode
                // number, to remove this barb.
                line.Name = ElemName + ElemNo + "ARROW" + mode;
                string tmpName = line.Name;
                line.IsHitTestVisible = false;

                GetInkP().Children.Add(line);


            }
            catch
            {
                // On failure DispName is cleared, the same as in DispLine.
                this.DispName = "";
            }
        }

        /// <summary>
        /// 黒ベタの矢印を表示
        /// </summary>
        /// <param name="mode"></param>
        /// <param name="D1"></param>
        /// <param name="D2"></param>
        private void DispArrowSolid(int mode, BasePoint D1, BasePoint D2)
        {
            try
            {
                Polygon Poly = new Polygon();

                // The triangle is the anchor plus the two barb tips that DispArrow computes for
                // the same side. Only modes 1 and 2 add points; any other mode leaves the polygon
                // with no points.
                switch (mode)
                {
                    case 1:
                        {
                            // 始点側
                            DoublePoints dpoint = new DoublePoints();
                            dpoint.pointX1 = D1.X + Math.Cos(Coord.ConvToRadian(RotateAngle + lineArrowAngle)) * lineArrowLength;
                            dpoint.pointY1 = D1.Y - Math.Sin(Coord.ConvToRadian(RotateAngle + lineArrowAngle)) * lineArrowLength;
                            dpoint.pointX2 = D1.X + Math.Cos(Coord.ConvToRadian(RotateAngle - lineArrowAngle)) * lineArrowLength;
                            dpoint.pointY2 = D1.Y - Math.Sin(Coord.ConvToRadian(RotateAngle - lineArrowAngle)) * lineArrowLength;

                            // 描画点を生成
                            Poly.Points.Add(new Point(D1.X, D1.Y));
                            Poly.Points.Add(new Point(dpoint.pointX1, dpoint.pointY1));
                            Poly.Points.Add(new Point(dpoint.pointX2, dpoint.pointY2));
                        }
                        break;
                    case 2:
                        {
                            // 終点側
                            DoublePoints dpoint = new DoublePoints();
                            // The end side uses RotateAngle + 180 ± 30. For RotateAngle 90 and D2
                            // at (0,0), a = 300 and a = 240 give tips at (5, 8.66) and (−5, 8.66).
                            dpoint.pointX1 = D2.X + Math.Cos(Coord.ConvToRadian(RotateAngle + 180 + lineArrowAngle)) * lineArrowLength;
                            dpoint.pointY1 = D2.Y - Math.Sin(Coord.ConvToRadian(RotateAngle + 180 + lineArrowAngle)) * lineArrowLength;
                            dpoint.pointX2 = D2.X + Math.Cos(Coord.ConvToRadian(RotateAngle + 180 - lineArrowAngle)) * lineArrowLength;
                            dpoint.pointY2 = D2.Y - Math.Sin(Coord.ConvToRadian(RotateAngle + 180 - lineArrowAngle)) * lineArrowLength;

                            // 描画点を生成
                            Poly.Points.Add(new Point(D2.X, D2.Y));
                            Poly.Points.Add(new Point(dpoint.pointX1, dpoint.pointY1));
                            Poly.Points.Add(new Point(dpoint.pointX2, dpoint.pointY2));
                        }
                        break;
                }

                Poly.Stroke = new SolidColorBrush(new ColorConvert().Colorref2Color(LineColor));
                Poly.StrokeThickness = LineWidth;
                // Fill and stroke both use LineColor, so the head appears solid.
                Poly.Fill = new SolidColorBrush(new ColorConvert().Colorref2Color(LineColor));

                // UnDisp looks for the suffix ARROWSOLID plus the mode, so only ARROWSOLID1 and
                // ARROWSOLID2 are found there.
                Poly.Name = ElemName + ElemNo + "ARROWSOLID" + mode;
                string tmpName = Poly.Name;
                Poly.IsHitTestVisible = false;

                GetInkP().Children.Add(Poly);
            }
            catch
            {
                this.DispName = "";
            }
        }



        /// <summary>
        /// ドラック時の表示
        /// (要素座標 ⇒　単位座標 ⇒　描画変換 ⇒　差分座標へ変換 )
        /// </summary>
        public override void DragDisp()
        {
            // This redraws with drag styling. Unlike Disp, it does not check LayerShow.
            this.DragDispLine();
            this.DragDisArrow();
        }

        /// <summary>
        /// 矢印無しの線を表示　(dispObj.DispLine)
        /// </summary>
        private void DragDispLine()
        {
            try
            {

                // 表示範囲を取得
                BasePoints point = this.GetRectArea();

                // 表示変換座標（すでに描画変換した座標）を回収して表示可能かをチェックする
                bool dispEnableFlg = Coord.CheckDrawing(point.point1, point.point2);
                // The same bounds check as DispLine: if Coord.CheckDrawing rejects the rectangle,
                // nothing is drawn.
                if (dispEnableFlg == false)
                {
                    return;
                }

                // 表示用の座標を作成を（図形処理用で処理する為、図形座標⇒単位座標に変換）
                List<UnitPoint> DP = new List<UnitPoint>();

                for (int i = 0; i < PosList.Count; i++)
                {
                    DP.Add(new UnitPoint(PosList[i].X, PosList[i].Y));
                }

                System.Windows.Shapes.Path path = new System.Windows.Shapes.Path();
                PathGeometry geo = new PathGeometry();
                PathFigure fig = new PathFigure();
                PathSegmentCollection segCol = new PathSegmentCollection();
                PolyLineSegment seg = new PolyLineSegment();
                PointCollection inputCol = new PointCollection();

                for (int i = 0; i < PosList.Count; i++)
                {
                    if (i == 0)
                    {
                        fig.StartPoint = new System.Windows.Point(DP[i].X, DP[i].Y);
                    }
                    else
                    {
                        inputCol.Add(new System.Windows.Point(DP[i].X, DP[i].Y));
                    }
                }

                seg.Points = inputCol;
                segCol.Add(seg);
                fig.Segments = segCol;
                geo.Figures.Add(fig);
                path.Data = geo;

                // The drag colour comes from the Maintenance/DragLineColor setting, with 0 passed
                // as the fallback. In trace mode it comes from TRACE/TraceDragLineColor instead.
                // These keys, including "DragLineWidht", must match the configuration entries
                // exactly.
                int dragColor = (int)XmlInstance.XmlConfig.GetDatumDecimal("Maintenance", "DragLineColor", Decimal.Zero);
                if (PaletteManager.TraceModePalette_TraceMode == true)
                {
                    dragColor = (int)XmlInstance.XmlConfig.GetDatumDecimal("TRACE", "TraceDragLineColor", Decimal.Zero);
                }

                path.Stroke = new SolidColorBrush(new ColorConvert().Colorref2Color(dragColor));
                // Width falls back to 1 and dash type to 2. The dash pattern is applied in every
                // case, unlike DispLine, which applies one only for a nonzero LineType.
                path.StrokeThickness = (double)XmlInstance.XmlConfig.GetDatumDecimal("Maintenance", "DragLineWidht", Decimal.One);
                // 線の種類
                DoubleCollection Pattern = LinePattern.MakeLinePattern((int)XmlInstance.XmlConfig.GetDatumDecimal("Maintenance", "DragLineType", 2));
                path.StrokeDashArray = Pattern;

                // This uses the same name as DispLine, so UnDisp removes whichever of the two is
                // on the panel.
                path.Name = this.ElemName + this.ElemNo;
                this.DispName = path.Name;
                path.IsHitTestVisible = false;
                GetInkP().Children.Add(path);

            }
            catch
            {
                this.DispName = "";
            }
        }



        /// <summary>
        /// ドラッグ中の矢印表示
        /// </summary>
        private void DragDisArrow()
        {
            // 現在表示している線の最後の線分の座標を回収する
            UnitPoint p1 = new UnitPoint(PosList[PosList.Count - 2].X, PosList[PosList.Count - 2].Y);
            // Both anchors come from the last segment: p1 is the second-to-last vertex and p2 the
            // last, so start-side heads are placed at p1 here. RotateAngle is not recalculated and
            // keeps whatever value DisArrow or other code last left in it.
            UnitPoint p2 = new UnitPoint(PosList[PosList.Count - 1].X, PosList[PosList.Count - 1].Y);

            // 矢印タイプ(0:線の矢印、それ以外:黒ベタ矢印)
            if (this.arrowType == 0)
            {
                switch (arrowMode)
                {
                    case 0:
                        break;
                    case 1:
                        // 始点側
                        DragDispArrow(0, p1, p2);
                        DragDispArrow(1, p1, p2);
                        break;
                    case 2:
                        // 終点側
                        DragDispArrow(2, p1, p2);
                        DragDispArrow(3, p1, p2);
                        break;
                    case 3:
                        // All four barbs use the same current RotateAngle.
                        for (int i = 0; i < 4; i++)
                        {
                            DragDispArrow(i, p1, p2);
                        }
                        break;
                    default:
                        break;
                }
            }
            else
            {
                switch (arrowMode)
                {
                    case 0:
                        break;
                    case 1:
                        // 始点側
                        DragDispArrowSolid(1, p1, p2);
                        break;
                    case 2:
                        // 終点側
                        DragDispArrowSolid(2, p1, p2);
                        break;
                    case 3:
                        // 両側
                        DragDispArrowSolid(1, p1, p2);
                        DragDispArrowSolid(2, p1, p2);
                        break;
                    default:
                        break;
                }
            }
        }


        /// <summary>
        /// 矢印を表示
        /// </summary>
        /// <param name="mode">どっち側？</param>
        /// <param name="D1"></param>
        /// <param name="D2"></param>
        private void DragDispArrow(int mode, BasePoint D1, BasePoint D2)
        {
            try
            {
                // 矢印を書く為にラインを準備
                Line line = new Line();

                // どっち側の矢印を書くのか
                switch (mode)
                {
                    case 0:
                        {
                            line.X1 = D1.X;
                            line.Y1 = D1.Y;
                            // The barb geometry is the same as in DispArrow, e.g. RotateAngle 0
                            // puts barb 0's tip 8.66 along X and 5 toward smaller Y from D1. Only
                            // colour, width and dash come from the drag settings.
                            line.X2 = D1.X + Math.Cos(Coord.ConvToRadian(this.RotateAngle + lineArrowAngle)) * lineArrowLength;
                            line.Y2 = D1.Y - Math.Sin(Coord.ConvToRadian(this.RotateAngle + lineArrowAngle)) * lineArrowLength;
                        }
                        break;
                    case 1:
                        {
                            line.X1 = D1.X;
                            line.Y1 = D1.Y;
                            line.X2 = D1.X + Math.Cos(Coord.ConvToRadian(this.RotateAngle - lineArrowAngle)) * lineArrowLength;
                            line.Y2 = D1.Y - Math.Sin(Coord.ConvToRadian(this.RotateAngle - lineArrowAngle)) * lineArrowLength;
                        }
                        break;
                    case 2:
                        {
                            line.X1 = D2.X;
                            line.Y1 = D2.Y;
                            line.X2 = D2.X + Math.Cos(Coord.ConvToRadian(this.RotateAngle + 180 + lineArrowAngle)) * lineArrowLength;
                            line.Y2 = D2.Y - Math.Sin(Coord.ConvToRadian(this.RotateAngle + 180 + lineArrowAngle)) * lineArrowLength;
                        }
                        break;
                    case 3:
                        {
                            line.X1 = D2.X;
                            line.Y1 = D2.Y;
                            line.X2 = D2.X + Math.Cos(Coord.ConvToRadian(this.RotateAngle + 180 - lineArrowAngle)) * lineArrowLength;
                            line.Y2 = D2.Y - Math.Sin(Coord.ConvToRadian(this.RotateAngle + 180 - lineArrowAngle)) * lineArrowLength;
                        }
                        break;

                    default:
                        break;
                }

                int dragColor = (int)XmlInstance.XmlConfig.GetDatumDecimal("Maintenance", "DragLineColor", Decimal.Zero);
                if (PaletteManager.TraceModePalette_TraceMode == true)
                {
                    dragColor = (int)XmlInstance.XmlConfig.GetDatumDecimal("TRACE", "TraceDragLineColor", Decimal.Zero);
                }

                // 線の太さ
                line.Stroke = new SolidColorBrush(new ColorConvert().Colorref2Color(dragColor));
                line.StrokeThickness = (double)XmlInstance.XmlConfig.GetDatumDecimal("Maintenance", "DragLineWidht", Decimal.One);

                // 線の種類
                DoubleCollection Pattern = LinePattern.MakeLinePattern((int)XmlInstance.XmlConfig.GetDatumDecimal("Maintenance", "DragLineType", 2));
                line.StrokeDashArray = Pattern;

                // These are the same names DispArrow produces, so UnDisp clears barbs from either
                // drawing path.
                line.Name = ElemName + ElemNo + "ARROW" + mode;
                string tmpName = line.Name;
                line.IsHitTestVisible = false;

                GetInkP().Children.Add(line);
            }
            catch
            {
                this.DispName = "";
            }
        }

        /// <summary>
        /// 矢印（黒ベタ）ドラッグ中の表示
        /// </summary>
        /// <param name="mode"></param>
        /// <param name="D1"></param>
        /// <param name="D2"></param>
        private void DragDispArrowSolid(int mode, BasePoint D1, BasePoint D2)
        {
            try
            {
                Polygon Poly = new Polygon();

                // 黒ベタ矢印の場合の表示
                switch (mode)
                {
                    case 1:
                        {
                            // 始点側
                            DoublePoints dpoint = new DoublePoints();
                            // The triangle geometry is the same as in DispArrowSolid; the start
                            // side uses RotateAngle ± 30 around D1.
                            dpoint.pointX1 = D1.X + Math.Cos(Coord.ConvToRadian(RotateAngle + lineArrowAngle)) * lineArrowLength;
                            dpoint.pointY1 = D1.Y - Math.Sin(Coord.ConvToRadian(RotateAngle + lineArrowAngle)) * lineArrowLength;
                            dpoint.pointX2 = D1.X + Math.Cos(Coord.ConvToRadian(RotateAngle - lineArrowAngle)) * lineArrowLength;
                            dpoint.pointY2 = D1.Y - Math.Sin(Coord.ConvToRadian(RotateAngle - lineArrowAngle)) * lineArrowLength;

                            // 描画点を生成
                            Poly.Points.Add(new Point(D1.X, D1.Y));
                            Poly.Points.Add(new Point(dpoint.pointX1, dpoint.pointY1));
                            Poly.Points.Add(new Point(dpoint.pointX2, dpoint.pointY2));
                        }
                        break;
                    case 2:
                        {
                            // 終点側
                            DoublePoints dpoint = new DoublePoints();
                            dpoint.pointX1 = D2.X + Math.Cos(Coord.ConvToRadian(RotateAngle + 180 + lineArrowAngle)) * lineArrowLength;
                            dpoint.pointY1 = D2.Y - Math.Sin(Coord.ConvToRadian(RotateAngle + 180 + lineArrowAngle)) * lineArrowLength;
                            dpoint.pointX2 = D2.X + Math.Cos(Coord.ConvToRadian(RotateAngle + 180 - lineArrowAngle)) * lineArrowLength;
                            dpoint.pointY2 = D2.Y - Math.Sin(Coord.ConvToRadian(RotateAngle + 180 - lineArrowAngle)) * lineArrowLength;

                            // 描画点を生成
                            Poly.Points.Add(new Point(D2.X, D2.Y));
                            Poly.Points.Add(new Point(dpoint.pointX1, dpoint.pointY1));
                            Poly.Points.Add(new Point(dpoint.pointX2, dpoint.pointY2));
                        }
                        break;
                }

                // Unlike DispArrowSolid, no Fill is set, so the drag triangle is drawn as an
                // outline only, using the drag colour and dash pattern.
                int dragColor = (int)XmlInstance.XmlConfig.GetDatumDecimal("Maintenance", "DragLineColor", Decimal.Zero);
                if (PaletteManager.TraceModePalette_TraceMode == true)
                {
                    dragColor = (int)XmlInstance.XmlConfig.GetDatumDecimal("TRACE", "TraceDragLineColor", Decimal.Zero);
                }

                // 線の太さ
                Poly.Stroke = new SolidColorBrush(new ColorConvert().Colorref2Color(dragColor));
                Poly.StrokeThickness = (double)XmlInstance.XmlConfig.GetDatumDecimal("Maintenance", "DragLineWidht", Decimal.One);

                // 線の種類
                DoubleCollection Pattern = LinePattern.MakeLinePattern((int)XmlInstance.XmlConfig.GetDatumDecimal("Maintenance", "DragLineType", 2));
                Poly.StrokeDashArray = Pattern;

                // This matches the DispArrowSolid names, so UnDisp removes it the same way.
                Poly.Name = ElemName + ElemNo + "ARROWSOLID" + mode;
                string tmpName = Poly.Name;
                Poly.IsHitTestVisible = false;

                GetInkP().Children.Add(Poly);
            }
            catch
            {
                this.DispName = "";
            }
        }




        /// <summary>
        /// 表示中の線と矢印を非表示(UndispObj)
        /// </summary>
        /// <param name="unDispName">削除する線のIDInk</param>
        public override void UnDisp(string unDispName)
        {
            string name = unDispName;
            // Path
            if (!name.Equals(""))
            {
                // FindLogicalNode returns the first element below the panel with this name. The
                // as-cast gives null when that element is of another type, so only a Path is
                // removed here.
                System.Windows.Shapes.Path IChild2 = LogicalTreeHelper.FindLogicalNode(GetInkP(), unDispName.ToString()) as System.Windows.Shapes.Path;
                if (IChild2 != null)
                {
                    GetInkP().Children.Remove(IChild2);
                }
            }
            // Polygon
            if (!name.Equals(""))
            {
                // The same name is then tried as a Polygon; a missing one is ignored.
                Polygon IChild2 = LogicalTreeHelper.FindLogicalNode(GetInkP(), unDispName.ToString()) as Polygon;
                if (IChild2 != null)
                {
                    GetInkP().Children.Remove(IChild2);
                }
            }
            // ArrowLine0
            name = unDispName + "ARROW0";
            if (!name.Equals(""))
            {
                // Each barb line is looked up by the name DispArrow or DragDispArrow gave it: the
                // base name plus "ARROW" and the mode number, 0 to 3.
                Line IChild2 = LogicalTreeHelper.FindLogicalNode(GetInkP(), name.ToString()) as Line;
                if (IChild2 != null)
                {
                    GetInkP().Children.Remove(IChild2);
                }
            }
            // ArrowLine1
            name = unDispName + "ARROW1";
            if (!name.Equals(""))
            {
                Line IChild2 = LogicalTreeHelper.FindLogicalNode(GetInkP(), name.ToString()) as Line;
                if (IChild2 != null)
                {
                    GetInkP().Children.Remove(IChild2);
                }
            }
            // ArrowLine2
            name = unDispName + "ARROW2";
            if (!name.Equals(""))
            {
                Line IChild2 = LogicalTreeHelper.FindLogicalNode(GetInkP(), name.ToString()) as Line;
                if (IChild2 != null)
                {
                    GetInkP().Children.Remove(IChild2);
                }
            }
            // ArrowLine3
            name = unDispName + "ARROW3";
            if (!name.Equals(""))
            {
                Line IChild2 = LogicalTreeHelper.FindLogicalNode(GetInkP(), name.ToString()) as Line;
                if (IChild2 != null)
                {
                    GetInkP().Children.Remove(IChild2);
                }
            }
            // ArrowSolid1
            name = unDispName + "ARROWSOLID1";
            if (!name.Equals(""))
            {
                // Filled heads are looked up under ARROWSOLID1 and ARROWSOLID2, the names given by
                // DispArrowSolid and DragDispArrowSolid.
                Polygon IChild2 = LogicalTreeHelper.FindLogicalNode(GetInkP(), name.ToString()) as Polygon;
                if (IChild2 != null)
                {
                    GetInkP().Children.Remove(IChild2);
                }
            }
            // ArrowSolid2
            name = unDispName + "ARROWSOLID2";
            if (!name.Equals(""))
            {
                Polygon IChild2 = LogicalTreeHelper.FindLogicalNode(GetInkP(), name.ToString()) as Polygon;
                if (IChild2 != null)
                {
                    GetInkP().Children.Remove(IChild2);
                }
            }
            // ArrowSolid2
            if (!name.Equals(""))
            {
                // name still holds the ARROWSOLID2 name, so this block looks for a Rectangle under
                // that name.
                Rectangle IChild2 = LogicalTreeHelper.FindLogicalNode(GetInkP(), name.ToString()) as Rectangle;
                if (IChild2 != null)
                {
                    GetInkP().Children.Remove(IChild2);
                }
            }

        }

        #endregion

    }
}
