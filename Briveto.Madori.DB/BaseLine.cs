/*
 * Models one straight line element of the floor plan: its two end points, its text forms for files
 * and trace logs, the WPF shapes it draws, and its editing operations (move, vertex and side
 * drags, mirror, rotate, scale, hit tests). Plain kinds are drawn as a single Line. Wall kinds are
 * drawn as a four-corner Polygon from MakeWallShape, which WallEndShape reshapes so that corners
 * meet a neighbouring wall of the same kind at a shared end point. Disp, DispEdge and DragDisp
 * first set WallWidth and widthLine (and WallFillWidth in the last two) from LineWidth and the
 * display scale, and MakeWallShape and WallEndShape read these fields and WallMode, so those entry
 * points must run first. WallEndShape also fills ConnectList, which DispConnectLine reads
 * afterwards to draw a seam across each joint. Each drawn shape is named from ElemName and ElemNo
 * plus an optional suffix, and UnDisp and UnDispEdge find and remove shapes by those names.
 */
using Briveto.Lib.XmlProfile;
using Briveto.Madori.Common;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Briveto.Madori.DB {

    /// <summary>
    /// 線分クラス
    /// </summary>
    public class BaseLine : BaseElement {

        #region フィールド/プロパティ

        /// <summary>始点X座標</summary>
        public double X1;
        /// <summary>始点Y座標</summary>
        public double Y1;
        /// <summary>終点X座標</summary>
        public double X2;
        /// <summary>終点Y座標</summary>
        public double Y2;
        /// <summary>壁塗と白地用壁幅</summary>
        int WallFillWidth;
        /// <summary>塗の壁表示モード（true:塗　false:外周線）</summary>
        public bool WallMode;

        /// <summary>始点座標プロパティ</summary>
        public DispPoint D1 {
            // The start point can only be written through this property. The setter copies X and Y
            // into X1 and Y1, and every other member reads the point back from those two fields,
            // not from D1.
            set {
                this.X1 = value.X;
                this.Y1 = value.Y;
            }
        }

        /// <summary>終点座標プロパティ</summary>
        public DispPoint D2 {
            // Write-only, like D1: the end point is stored in X2 and Y2, which the drawing,
            // saving, moving and hit-testing methods of this class read directly.
            set {
                this.X2 = value.X;
                this.Y2 = value.Y;
            }
        }

        /// <summary>壁表示用接続情報</summary>
        List<BasePoint> ConnectList = new List<BasePoint>();
        #endregion

        #region コンストラクタ

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public BaseLine() {
            // Kind 1 is the plain-line default, and Disp sends kinds that match none of its wall
            // cases to DispLine. Only this constructor sets DisplayName; the constructors that
            // take coordinates do not set it.
            this.ElemID = BaseDef.FIG_LINE;
            this.DataKind = 1;
            this.ElemName = "LINE";
            this.DispName = "";
            this.DisplayName = "線分";
        }

        /// <summary>
        /// 始点X座標、始点Y座標、終点X座標、終点Y座標指定
        /// </summary>
        /// <param name="sx">始点X座標</param>
        /// <param name="sy">始点Y座標</param>
        /// <param name="ex">終点X座標</param>
        /// <param name="ey">終点Y座標</param>
        public BaseLine(double sx, double sy, double ex, double ey)
            : this(new DispPoint(sx, sy), new DispPoint(ex, ey)) {
        }

        /// <summary>
        /// 始点、終点指定
        /// </summary>
        /// <param name="D1">始点座標</param>
        /// <param name="D2">終点座標</param>
        public BaseLine(DispPoint D1, DispPoint D2) {
            // Sets the same identity fields as the default constructor with DataKind 1, but takes
            // the coordinates from the two points. The four-double constructor above reaches here
            // by wrapping its arguments in two DispPoint values.
            this.ElemID = BaseDef.FIG_LINE;
            this.DataKind = 1;
            this.ElemName = "LINE";
            this.DispName = "";
            this.X1 = D1.X;
            this.Y1 = D1.Y;
            this.X2 = D2.X;
            this.Y2 = D2.Y;
        }

        /// <summary>
        /// 始点、終点、属性指定
        /// </summary>
        /// <param name="D1">始点座標</param>
        /// <param name="D2">終点座標</param>
        public BaseLine(DispPoint D1, DispPoint D2, int dataKind) {
            // Used when the caller already knows the element kind. dataKind decides which branch
            // Disp, DispEdge and DragDisp take and, for wall kinds, whether LineWidth is read as a
            // packed pair or as a whole width.
            this.ElemID = BaseDef.FIG_LINE;
            this.DataKind = dataKind;
            this.ElemName = "LINE";
            this.DispName = "";
            this.X1 = D1.X;
            this.Y1 = D1.Y;
            this.X2 = D2.X;
            this.Y2 = D2.Y;
        }

        #endregion

        #region メソッド

        /// <summary>
        /// 要素複写
        /// </summary>
        /// <returns>複写要素</returns>
        public override BaseElement CreateCopy() {
            // base.CreateCopy builds the new object, and the cast requires it to be a BaseLine at
            // run time or an InvalidCastException is thrown. The four coordinates are then copied
            // as values, so a later move of either line leaves the other unchanged. ConnectList
            // and the width fields are not copied here.
            BaseLine elem = (BaseLine)base.CreateCopy();
            elem.X1 = this.X1;
            elem.Y1 = this.Y1;
            elem.X2 = this.X2;
            elem.Y2 = this.Y2;
            return elem;
        }

        /// <summary>
        /// 要素複製
        /// </summary>
        /// <param name="srcElem">元要素</param>
        /// <param name="baseData">基本情報複製要求（true:する（初期値）　false:しない）</param>
        public override void SetData(BaseElement srcElem, bool baseData = true) {

            // Base data is copied first and the coordinates after it, so srcElem must be a
            // BaseLine. Any other element makes the cast below throw after base.SetData has
            // already changed this element.
            base.SetData(srcElem, baseData);

            BaseLine BaseLine = (BaseLine)srcElem;
            this.X1 = BaseLine.X1;
            this.Y1 = BaseLine.Y1;
            this.X2 = BaseLine.X2;
            this.Y2 = BaseLine.Y2;
        }

        /// <summary>
        /// 変換文字列
        /// </summary>
        /// <returns>文字列</returns>
        public override string GetAttrToString() {
            // Appends this class's block after the base attributes, one value per line, for a
            // readable dump of the element. The numbers use the default double formatting, so
            // fractions are kept, unlike the F0 file format.
            string str = "";
            str += base.GetAttrToString();
            str += "\n" + "=====線クラス=====";
            str += "\n" + "開始X = " + this.X1;
            str += "\n" + "開始Y = " + this.Y1;
            str += "\n" + "終了X = " + this.X2;
            str += "\n" + "終了Y = " + this.Y2;
            return str;
        }

        /// <summary>
        /// ファイル保存
        /// </summary>
        /// <param name="writer">書き込み先</param>
        /// <returns>保存結果（成功:true、失敗:false）</returns>
        public override bool SaveDetail(StreamWriter writer) {
            // Coordinates are written with F0, so fractions are rounded to whole units. Example:
            // 12.6 is saved as 13.
            if (new FileSave().IsCommentWrite())
                writer.WriteLine(@"#   線:始点X,始点Y,終点X,終点Y");

            // Writes one data line per element: four comma-separated values in the order
            // X1,Y1,X2,Y2, which is the order Load parses back by index 0 to 3. The method returns
            // true without checking the write, so a write error reaches the caller only as an
            // exception thrown by StreamWriter.
            writer.WriteLine("{0:F0},{1:F0},{2:F0},{3:F0}", this.X1, this.Y1, this.X2, this.Y2);
            return true;
        }

        /// <summary>
        /// ファイル読込
        /// 属性:線
        /// </summary>
        /// <param name="reader">読み込みデータ</param>
        /// <returns>
        /// true:成功
        /// false:失敗
        /// </returns>
        public override bool Load(ref StreamReader reader) {
            // laststr holds the current line, count the number of data lines seen, and result the
            // return value. result starts true, and only LoadAttribute or an exception changes it.
            string laststr = "";
            int count = 0;
            bool result = true;

            try {

                // Only the first line that is not a comment is read. Lines starting with '#' or
                // '\0' are skipped. An empty line throws in Substring, and the catch returns
                // false. A missing or short field also throws and gives false.
                do {
                    laststr = reader.ReadLine();
                    // At the end of the stream ReadLine gives null. The loop then ends with the
                    // coordinates unchanged, and LoadAttribute still runs on the exhausted reader.
                    if (laststr == null) {
                        break;
                    } else {
                        string first = laststr.Substring(0, 1);
                        if ((first.CompareTo("\0") == 0) || (first.CompareTo("#") == 0)) {
                            continue;
                        } else {
                            count++;
                            string[] buf = laststr.Split(',');
                            if (count == 1) {
                                this.X1 = Double.Parse(buf[0]);
                                this.Y1 = Double.Parse(buf[1]);
                                this.X2 = Double.Parse(buf[2]);
                                this.Y2 = Double.Parse(buf[3]);
                            }

                            // The loop stops after the first data line, which leaves the reader
                            // just before the attribute lines that LoadAttribute reads next.
                            if (count == 1) {
                                break;
                            } else {
                                continue;
                            }
                        }
                    }
                } while (true);

                // Attributes follow the coordinate line. They are read before the check below,
                // because LineColor and DataKind decide whether a zero-length line is flagged.
                result = LoadAttribute(ref reader);
                BaseGeo BaseGeo = new BaseGeo();

                // A line shorter than 0.1 is marked abnormal, except when LineColor is 16711680 or
                // DataKind is 500. DataCorrection widens those lines.
                if ((BaseGeo.GetSamPoint(new BasePoint(this.X1, this.Y1), new BasePoint(this.X2, this.Y2), 0.1)) == 0) {
                    // 始点と終点が同じだとエラー
                    Log4net.DebugFormat("{0}:データ異常 X1:[{1}]/Y1:[{2}]-X2:[{3}]/Y2:[{4}]",
                        MethodBase.GetCurrentMethod().Name, this.X1, this.Y1, this.X2, this.Y2);
                    // The two exemptions are joined with AND on their negations, so either one
                    // alone keeps the flag unset. This method only sets DataAbnormal to true and
                    // never clears it. Example: a zero-length line with DataKind EL_PARTITION_WALL
                    // is not flagged, and the same line of kind 1 with another colour is.
                    if ((this.LineColor != 16711680) && (this.DataKind != BaseDef.EL_PARTITION_WALL)) {
                        this.DataAbnormal = true;
                    }
                }

            } catch (Exception ) {
                // Any exception gives false, including one from Substring or Double.Parse.
                // Coordinates parsed before the failure keep their new values, and the attributes
                // are not read at all in that case.
                result = false;
            }

            // Without an exception this is LoadAttribute's result. The zero-length check above
            // never changes it and only sets the abnormal flag.
            return result;
        }

        /// <summary>
        /// ログトレース向け文字列出力
        /// </summary>
        /// <returns></returns>
        public override string SaveLogTraceData() {
            // Produces the base trace text, then /ELEM: and the four coordinates. The doubles use
            // the default format, so fractions survive here, unlike in SaveDetail, and
            // LoadLogTraceData reads them back.
            return String.Format("{0}/ELEM:{1},{2},{3},{4}", base.SaveLogTraceData(), X1, Y1, X2, Y2);
        }

        /// <summary>
        /// ログトレース向け文字列読み込み
        /// </summary>
        /// <param name="aryList"></param>
        public override void LoadLogTraceData(string[] aryList) {
            // aryList must already hold only the four coordinate strings in the order X1,Y1,X2,Y2,
            // because this method does no splitting. Too few entries or a bad number throws to the
            // caller, and the fields assigned before the failure keep their new values.
            X1 = Double.Parse(aryList[0]);
            Y1 = Double.Parse(aryList[1]);
            X2 = Double.Parse(aryList[2]);
            Y2 = Double.Parse(aryList[3]);
        }

        /// <summary>
        /// 要素の表示
        /// </summary>
        public override void Disp() {
           
            // A hidden layer returns before WallWidth and widthLine are set and before any shape
            // is added, so DispName keeps its previous value.
            if (!LayerShow) {           // レイヤーがOFFならば処理しない。
                return;
            }

            // Each wall case first sets WallWidth (wall width in pixels) and widthLine (core line
            // width in pixels), because DispWall and MakeWallShape read these fields. Disp sets
            // neither WallMode nor WallFillWidth. MakeWallShape therefore uses the mode from the
            // last DispEdge call and the fill width from the last DispEdge or DragDisp call.
            switch (this.DataKind) {
            case 25:
                // Kind 25 uses the whole LineWidth as the wall width. A white wall is drawn as its
                // two side lines plus a centre line instead of a filled polygon.
                WallWidth = (int)Math.Round(LineWidth * Coord.GetScale(0.0));
                // The colour test is an exact match, so only a LineColor that converts to pure
                // white takes the three-line path. The side lines are named with the suffixes
                // WALL1 and WALL2, which UnDisp removes. No joint seams are drawn for this kind.
                if (new ColorConvert().Colorref2Color(LineColor) == Colors.White) {
                    DispWall2(1);
                    DispWall2(2);
                    DispLine();
                } else {
                    // widthLine 1 is set because DispWall strokes kinds other than EL_WALL and
                    // EL_SWALL with widthLine. The field keeps this value for later calls that
                    // read it.
                    widthLine = 1;
                    DispWall();
                }
                break;

            case 21:
            case 520: {
                // For kinds 21/520, LineWidth packs two values. The low 16 bits hold the wall
                // width in units and are scaled to pixels. The high 16 bits hold the core line
                // width in pixels. Example: 0x00030096 gives a wall of 150×scale and a core of 3.
                WallWidth = (int)Math.Round((LineWidth & 0x0000ffff) * Coord.GetScale(0.0));
                widthLine = (LineWidth >> 16) & 0x0000ffff;
                if (widthLine == 0) widthLine = 1;  // 壁芯線が未設定ならば、最低幅「１」は書く
                // DispWall runs MakeWallShape and WallEndShape, and WallEndShape refills
                // ConnectList. The seam calls must come after DispWall so that they use the joints
                // found in this pass. When WallEndShape runs and joins no neighbour, ConnectList
                // ends empty and both seam calls return at once.
                DispWall();
                DispConnectLine(1);
                DispConnectLine(2);
                break;
            }

            case 22: {
                // Kind 22 treats all of LineWidth as the wall width in units. Example: LineWidth
                // 120 at a GetScale of 0.5 gives WallWidth 60 pixels, and the core line is fixed
                // at 1 pixel.
                WallWidth = (int)Math.Round(LineWidth * Coord.GetScale(0.0));
                widthLine = 1;                      // 壁芯線は幅「１」で書く
                DispWall();
                DispConnectLine(1);
                DispConnectLine(2);
                break;
            }
            default:
                // Any other kind, including 1 from the default constructors, is drawn as a single
                // Line by DispLine.
                DispLine();
                break;
            }
        }

        /// <summary>
        /// 線の表示
        /// </summary>
        public override void DispEdge(bool mode) {
            // WallMode is stored in the field and keeps its value after this call. Later Disp,
            // HitTest, IsSidePoint and GetRimPoint calls therefore build the wall shape in the
            // same mode: true is the fill pass and false is the outline pass.
            WallMode = mode;

            switch (DataKind) {
            case 21:
            case 500:
            case 510:
            case 530: {
                // Example: LineWidth 0x000100C8 at a GetScale of 0.5 gives WallWidth
                // round(200×0.5) = 100 and widthLine 1. WallFillWidth is then 99, so both the fill
                // and the joint seams are drawn.
                WallWidth = (int)Math.Round((LineWidth & 0x0000ffff) * Coord.GetScale(0.0));
                widthLine = (LineWidth >> 16) & 0x0000ffff;
                if (widthLine == 0) widthLine = 1; // 壁芯線が未設定ならば、最低幅「１」は書く
                // The fill is drawn only where the wall is wider than its core line. The outline
                // pass (mode false) is always drawn.
                WallFillWidth = WallWidth - widthLine;
                if (WallFillWidth > 0 || (!this.WallMode)) {
                    DispWallEdge();
                }

                // Joint seams are drawn only when the fill is more than one pixel wide. They sit
                // on the polygon joints from WallEndShape.
                if (WallFillWidth > 1) {
                    // The seams use the ConnectList built by the WallEndShape run inside
                    // DispWallEdge just above. Where DispWallEdge returned before reaching
                    // WallEndShape, the list still holds its previous contents.
                    DispConnectLine(1);
                    DispConnectLine(2);
                }
                break;
            }
            default:
                // Non-wall kinds get the same single Line as in Disp. mode changes only WallMode,
                // which the line path does not read.
                DispLine();
                break;
            }
        }

        /// <summary>
        /// 線の表示
        /// </summary>
        private void DispLine() {

            // Any failure inside is caught and clears DispName, the name WallEndShape compares to
            // recognise this element. The early returns below leave DispName as it was.
            try {

                // ピクセル変換後の座標値をチェック
                if ((Coord.CheckDrawing(this.X1, this.Y1, this.X2, this.Y2)) == false) {
                    return;
                }

                if (Double.IsNaN(X1) || Double.IsNaN(Y1) || Double.IsNaN(X2) || Double.IsNaN(Y2)) {
                    // 座標値がNaN（非数値）
                    return;
                }

                Briveto.Madori.Common.ColorConvert ColorConvert = new Briveto.Madori.Common.ColorConvert();

                //基準画素に合わせてもとめた座標
                UnitPoint UnitPointS = new UnitPoint(X1, Y1);
                UnitPoint UnitPointE = new UnitPoint(X2, Y2);

                // The WPF Line takes the converted display positions. X1 to Y2 of this element
                // stay in units and are not changed.
                Line elem = new Line() {
                    X1 = UnitPointS.X,
                    Y1 = UnitPointS.Y,
                    X2 = UnitPointE.X,
                    Y2 = UnitPointE.Y,
                };

                // For EL_WALL the stroke is only black or white, whatever other value LineColor
                // holds. Every other kind uses LineColor converted by ColorConvert, and grayscale
                // mode below overrides both.
                if (DataKind == BaseDef.EL_WALL) {
                    if (new ColorConvert().Colorref2Color(LineColor) == Colors.White) {
                        elem.Stroke = new SolidColorBrush(Colors.White);
                    }
                    else {
                        elem.Stroke = new SolidColorBrush(Colors.Black);
                    }
                }
                else {
                    elem.Stroke = new SolidColorBrush(ColorConvert.Colorref2Color(LineColor));
                }


                // グレースケール表示の為に無条件でblackに
                if (PaletteManager.MainPalette_Grayscale == (int)XmlProfPalette.GrayscaleValue.ON) {
                    elem.Stroke = new SolidColorBrush(Colors.Black);
                }

                if (DataKind == BaseDef.EL_WALL) {
                    // EL_WALL lines are stroked at WallWidth pixels, as set by the last Disp,
                    // DispEdge or DragDisp. A white wall is made one pixel thinner. Example:
                    // WallWidth 6 gives 5 when white and 6 when black.
                    elem.StrokeThickness = WallWidth;
                    if (new ColorConvert().Colorref2Color(LineColor) == Colors.White) elem.StrokeThickness -= 1;
                }
                else {
                    int lineWidth = LineWidth;
                    // A width of 0 or less is drawn as 1 so that the line stays visible.
                    if (lineWidth < 1) lineWidth = 1;                   // IJが0を指示することがある。
                    elem.StrokeThickness = lineWidth;
                }

                if (DataKind != BaseDef.EL_WALL) {
                    if (LineType != 0) {                                // 線種が０は実線なので、設定しない。
                        // LinePattern.MakeLinePattern turns the LineType number into the dash
                        // array. EL_WALL lines stay solid whatever LineType holds.
                        DoubleCollection LinePatternData = LinePattern.MakeLinePattern(LineType);
                        elem.StrokeDashArray = LinePatternData;
                    }
                }

                // The shape name is ElemName followed by ElemNo, for example LINE12 for element
                // 12. UnDisp looks the shape up by this key, and WallEndShape compares DispName
                // against other elements' names.
                elem.Name = this.ElemName + this.ElemNo;
                this.DispName = elem.Name;

                // With IsHitTestVisible false, WPF mouse hit testing passes through the shape to
                // what lies beneath. For picking, this class offers HitTest, IsVertex and
                // IsSidePoint instead.
                elem.IsHitTestVisible = false;
                GetInkP().Children.Add(elem);

            } catch (Exception ) {
                this.DispName = "";
            }
        }

        /// <summary>
        /// Attached only by DragDispLine in area edit mode. It shows a fixed text in a message box.
        /// </summary>
        private void Elem_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            MessageBox.Show("Elem_MouseLeftButtonUp");
        }

        /// <summary>
        /// The counterpart for mouse-down, attached together with the handler above.
        /// </summary>
        private void Elem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            MessageBox.Show("Elem_MouseLeftButtonDown");
        }

        /// <summary>
        /// 線の表示（壁線用／外周線）
        /// </summary>
        private void DispWall() {
            
            // Builds the filled wall polygon for Disp. Failures are caught and clear DispName,
            // while the CheckDrawing and NaN returns add nothing and leave DispName unchanged.
            try {
                // ピクセル変換後の座標値をチェック
                if ((Coord.CheckDrawing(this.X1, this.Y1, this.X2, this.Y2)) == false) {
                    return;
                }
                if (Double.IsNaN(X1) || Double.IsNaN(Y1) || Double.IsNaN(X2) || Double.IsNaN(Y2)) {
                    // 座標値がNaN（非数値）
                    return;
                }

                List<BasePoint> pPos = new List<BasePoint>();       // 線幅考慮前座標値
                List<BasePoint> pWallPos = new List<BasePoint>();   // 線幅考慮済み座標値

                // MakeWallShape fails only when the ends coincide within 0.0001. pPos is then
                // empty, this loop copies nothing, and an empty Polygon is still added below. On
                // success, WallEndShape either joins neighbours or copies the four plain corners
                // into pWallPos.
                if (MakeWallShape(ref pPos)) {
                    WallEndShape(pPos, ref pWallPos);
                }
                else {
                    for (int i = 0; i < pPos.Count; i++) {
                        pWallPos.Add(new BasePoint(pPos[i].X, pPos[i].Y));
                    }
                }

                List<UnitPoint> arraypoint = new List<UnitPoint>();
                for (int p = 0; p < pWallPos.Count; p++) {
                    // Each corner is converted from units to a display position. Their order,
                    // going round from one end to the other, is what keeps the polygon from
                    // crossing itself.
                    arraypoint.Add(new UnitPoint(pWallPos[p].X, pWallPos[p].Y));
                }

                //長さ分がPolygonで線幅を考慮
                Polygon elem = new Polygon();
                for (int r = 0; r < arraypoint.Count; r++) {
                    elem.Points.Add(new System.Windows.Point(arraypoint[r].X, arraypoint[r].Y));
                }

                Briveto.Madori.Common.ColorConvert ColorConvert = new Briveto.Madori.Common.ColorConvert();

                int plasterColor = 0;
                int tWallLineColor = 0;
                //線の色
                if (DataKind == BaseDef.EL_WALL) {
                    // EL_WALL takes both its stroke and its fill colour from the
                    // WALL/WallThickTypeWall config entry, and EL_SWALL takes its stroke from
                    // WALL/TWallLineColor. An absent entry gives 0, and other kinds use LineColor.
                    plasterColor = (int)XmlInstance.XmlConfig.GetDatumDecimal("WALL", "WallThickTypeWall", 0);
                    elem.Stroke = new SolidColorBrush(ColorConvert.Colorref2Color(plasterColor));
                }
                else if (DataKind == BaseDef.EL_SWALL) {
                    tWallLineColor = (int)XmlInstance.XmlConfig.GetDatumDecimal("WALL", "TWallLineColor", 0);
                    elem.Stroke = new SolidColorBrush(ColorConvert.Colorref2Color(tWallLineColor));
                }
                else {
                    elem.Stroke = new SolidColorBrush(ColorConvert.Colorref2Color(LineColor));
                }

                // グレースケール表示
                if (PaletteManager.MainPalette_Grayscale == (int)XmlProfPalette.GrayscaleValue.ON) {
                    elem.Stroke = new SolidColorBrush(Colors.Black);
                }

                //線幅
                if ((DataKind == BaseDef.EL_WALL) || (DataKind == BaseDef.EL_SWALL)) {
                    // EL_WALL and EL_SWALL get a 1-pixel outline. Other kinds use widthLine, the
                    // core line width their caller set, so their outline is as thick as the core
                    // line.
                    elem.StrokeThickness = 1;
                }
                else {
                    elem.StrokeThickness = widthLine;
                }

                //線種
                if (DataKind == BaseDef.EL_SWALL) {
                    // EL_SWALL is dashed with LineTypeNo.Dashed1 whatever LineType holds. EL_KWALL
                    // and EL_HANGAR_PIPE follow LineType, and all other kinds stay solid.
                    DoubleCollection LinePatternData = LinePattern.MakeLinePattern(LineTypeNo.Dashed1);
                    elem.StrokeDashArray = LinePatternData;
                }
                else if ((DataKind == BaseDef.EL_KWALL) || (DataKind == BaseDef.EL_HANGAR_PIPE)) {
                    if (LineType != 0) {                                // 線種が０は実線なので、設定しない。
                        DoubleCollection LinePatternData = LinePattern.MakeLinePattern(LineType);
                        elem.StrokeDashArray = LinePatternData;
                    }
                }

                // The join style is read from FIGURE/StrokeLineJoin on each call. Any value other
                // than Bevel or Round, including an absent entry, gives Miter.
                string strLineJoin = XmlInstance.XmlConfig.GetDatumString("FIGURE", "StrokeLineJoin", "Miter");
                if (strLineJoin == "Bevel") {
                    elem.StrokeLineJoin = PenLineJoin.Bevel;
                }
                else if (strLineJoin == "Round") {
                    elem.StrokeLineJoin = PenLineJoin.Round;
                }
                else {
                    elem.StrokeLineJoin = PenLineJoin.Miter;
                }

                //塗の色
                if (DataKind == BaseDef.EL_WALL) {
                    // Only EL_WALL and EL_KWALL get a fill here. Other kinds keep the Polygon's
                    // null Fill and show only the outline, unless grayscale mode sets white below.
                    elem.Fill = new SolidColorBrush(ColorConvert.Colorref2Color(plasterColor));
                }
                else if (DataKind == BaseDef.EL_KWALL) {
                    // Kind 21 is filled white so that the outline mode shows the wall's inside as
                    // blank.
                    elem.Fill = new SolidColorBrush(Colors.White);  // 壁外周線モードの場合塗がかけないので
                }

                // グレースケール表示
                if (PaletteManager.MainPalette_Grayscale == (int)XmlProfPalette.GrayscaleValue.ON) {
                    elem.Fill = new SolidColorBrush(Colors.White);
                }

                elem.Name = this.ElemName + this.ElemNo;
                this.DispName = elem.Name;

                elem.IsHitTestVisible = false;
                // The polygon goes to the panel that GetInkP returns, where UnDisp later finds it
                // by its bare name.
                GetInkP().Children.Add(elem);
            } catch (Exception ) {
                this.DispName = "";
            }
        }

        /// <summary>
        /// 線の表示（壁線用／塗または外周線）
        /// </summary>
        private void DispWallEdge() {

            // Draws one pass of a wall for DispEdge: WallMode true gives the fill polygon and
            // false the outline polygon. Each pass is named with its own suffix, so both can be on
            // the panel at once.
            try {
                // ピクセル変換後の座標値をチェック
                if ((Coord.CheckDrawing(this.X1, this.Y1, this.X2, this.Y2)) == false) {
                    return;
                }
                if (Double.IsNaN(X1) || Double.IsNaN(Y1) || Double.IsNaN(X2) || Double.IsNaN(Y2)) {
                    // 座標値がNaN（非数値）
                    return;
                }

                List<BasePoint> pPos = new List<BasePoint>();       // 線幅考慮前座標値
                List<BasePoint> pWallPos = new List<BasePoint>();   // 線幅考慮済み座標値

                // Corners are built as in DispWall. In fill mode MakeWallShape narrows the
                // rectangle to WallFillWidth and pulls the ends in, and WallEndShape uses the same
                // width for its joints so that the fill pieces meet.
                if (MakeWallShape(ref pPos)) {
                    WallEndShape(pPos, ref pWallPos);
                } else {
                    for (int i = 0; i < pPos.Count; i++) {
                        pWallPos.Add(new BasePoint(pPos[i].X, pPos[i].Y));
                    }
                }

                List<UnitPoint> arraypoint = new List<UnitPoint>();
                for (int p = 0; p < pWallPos.Count; p++) {
                    arraypoint.Add(new UnitPoint(pWallPos[p].X, pWallPos[p].Y));
                }

                Polygon elem = new Polygon();
                for (int r = 0; r < arraypoint.Count; r++) {
                    elem.Points.Add(new System.Windows.Point(arraypoint[r].X, arraypoint[r].Y));
                }

                //線の色
                elem.Stroke = new SolidColorBrush(Colors.Black);
                if ((DataKind == BaseDef.EL_KWALL) || (DataKind == BaseDef.EL_HANGAR_PIPE)) {
                    // Only EL_KWALL and EL_HANGAR_PIPE use LineColor for the outline, and every
                    // other kind keeps black. Grayscale mode does not change the stroke in this
                    // method.
                    elem.Stroke = new SolidColorBrush(new ColorConvert().Colorref2Color(LineColor));
                }

                // This stays 0, so a kind-25 fill is drawn with the colour that ColorConvert gives
                // for 0.
                int plasterColor = 0;

                //線幅（塗表示では外周線を書かない）
                if ((DataKind == BaseDef.EL_WALL) || (DataKind == BaseDef.EL_SWALL) || (DataKind == BaseDef.EL_PARTITION_WALL) || (DataKind == BaseDef.EL_STRUCTURAL_WALL) || (DataKind == BaseDef.EL_WHITE_WALL)) {
                    // In the fill pass the thickness is 0 for every kind, so only the fill shows.
                    // In the outline pass, the wall kinds listed get 1 pixel and the rest get
                    // widthLine. Example: EL_KWALL with widthLine 3 gives a 3-pixel outline when
                    // WallMode is false.
                    elem.StrokeThickness = WallMode ? 0 : 1;
                } else if (WallMode) {
                    elem.StrokeThickness = 0;
                } else {
                    elem.StrokeThickness = widthLine;
                }

                //線種
                if (DataKind == BaseDef.EL_SWALL) {
                    DoubleCollection LinePatternData = LinePattern.MakeLinePattern(LineTypeNo.Dashed1);
                    elem.StrokeDashArray = LinePatternData;
                } else if ((DataKind == BaseDef.EL_KWALL) || (DataKind == BaseDef.EL_HANGAR_PIPE)) {
                    if (LineType != 0) {                                // 線種が０は実線なので、設定しない。
                        DoubleCollection LinePatternData = LinePattern.MakeLinePattern(LineType);
                        elem.StrokeDashArray = LinePatternData;
                    }
                }

                string strLineJoin = XmlInstance.XmlConfig.GetDatumString("FIGURE", "StrokeLineJoin", "Miter");
                if (strLineJoin == "Bevel") {
                    elem.StrokeLineJoin = PenLineJoin.Bevel;
                } else if (strLineJoin == "Round") {
                    elem.StrokeLineJoin = PenLineJoin.Round;
                } else {
                    elem.StrokeLineJoin = PenLineJoin.Miter;
                }

                // The fill colour is chosen by literal kind number: 21 and 530 white, 510 from
                // WALL/WallLineColorStructuralWall, 500 from LineColor when it is white and
                // otherwise from the partition colour in PaletteManager. A kind with no case keeps
                // a null Fill unless grayscale mode sets one below.
                if (WallMode) {
                    //塗の色
                    switch (DataKind) {
                    case 25:
                        elem.Fill = new SolidColorBrush(new ColorConvert().Colorref2Color(plasterColor));
                        break;
                    case 21:
                    case 530:
                        elem.Fill = new SolidColorBrush(Colors.White);
                        break;
                    case 22:
                        elem.Fill = null;
                        break;
                    case 510: {
                        int tWallLineColor_StructuralWall = (int)XmlInstance.XmlConfig.GetDatumDecimal("WALL", "WallLineColorStructuralWall", 0);
                        elem.Fill = new SolidColorBrush(new ColorConvert().Colorref2Color(tWallLineColor_StructuralWall));
                        break;
                    }
                    case 500:
                        if (new ColorConvert().Colorref2Color(LineColor) == Colors.White) {
                            elem.Fill = new SolidColorBrush(new ColorConvert().Colorref2Color(LineColor));
                        } else {
                            int tPartLineColor_PartitionWall = PaletteManager.WallLineColor_PartitionWall;
                            elem.Fill = new SolidColorBrush(new ColorConvert().Colorref2Color(tPartLineColor_PartitionWall));
                        }
                        break;
                    }

                    // グレースケール表示
                    if (PaletteManager.MainPalette_Grayscale == (int)XmlProfPalette.GrayscaleValue.ON) {
                        // In grayscale mode, kinds that pass IsWallElement3 follow LineColor:
                        // white stays white and anything else becomes black. Other kinds decide by
                        // the raw LineWidth. Example: 0x00010064 is 65636, above 65536, so white;
                        // 100 gives black.
                        if (IsWallElement3()) {
                            if (new ColorConvert().Colorref2Color(LineColor) == Colors.White) {
                                elem.Fill = new SolidColorBrush(Colors.White);
                            } else {
                                elem.Fill = new SolidColorBrush(Colors.Black);
                            }
                        } else if (LineWidth > 65536) {
                            elem.Fill = new SolidColorBrush(Colors.White);
                        } else {
                            elem.Fill = new SolidColorBrush(Colors.Black);
                        }
                    }
                } else if (LineType == 0) {
                    elem.Fill = new SolidColorBrush(Colors.Black);
                } else {
                    elem.Fill = null;
                }

                // With Nonzero, an area that the outline goes round twice in the same direction is
                // still filled, where EvenOdd would leave it open.
                elem.FillRule = FillRule.Nonzero;
                if (WallMode) {
                    elem.Name = this.ElemName + this.ElemNo + "Fill";
                } else {
                    elem.Name = this.ElemName + this.ElemNo + "Outline";
                }
                // DispName carries no suffix because UnDisp appends Fill and Outline itself, and
                // WallEndShape compares this bare name to skip the element.
                this.DispName = this.ElemName + this.ElemNo;

                GetInkP().Children.Add(elem);
            } catch (Exception ) {
                this.DispName = "";
            }
        }

        /// <summary>
        /// 線の表示（壁線用／外周線）
        /// （特定の壁を２回書くはめになったとき）
        /// </summary>
        private void DispWall2(int count) {

            // Draws one 1-pixel black side line of a wall. count 1 is the side that MakeWallShape2
            // offsets by the negative sine, and any other value is the opposite side.
            try {
                // ピクセル変換後の座標値をチェック
                if ((Coord.CheckDrawing(this.X1, this.Y1, this.X2, this.Y2)) == false) {
                    return;
                }
                if (Double.IsNaN(X1) || Double.IsNaN(Y1) || Double.IsNaN(X2) || Double.IsNaN(Y2)) {
                    // 座標値がNaN（非数値）
                    return;
                }
                
                List<BasePoint> lstPos = new List<BasePoint>();     // 座標値

                //リスト返す
                MakeWallShape2(ref lstPos, count);


                UnitPoint UnitPointS = new UnitPoint(lstPos[0].X, lstPos[0].Y);
                UnitPoint UnitPointE = new UnitPoint(lstPos[1].X, lstPos[1].Y);

                Line elem = new Line() {
                    X1 = UnitPointS.X,
                    Y1 = UnitPointS.Y,
                    X2 = UnitPointE.X,
                    Y2 = UnitPointE.Y
                };

                elem.Stroke = new SolidColorBrush(Colors.Black);

                // グレースケール表示
                if (PaletteManager.MainPalette_Grayscale == (int)XmlProfPalette.GrayscaleValue.ON) {
                    elem.Stroke = new SolidColorBrush(Colors.Black);
                }

                elem.StrokeThickness = 1;
                // The names end in WALL1 or WALL2, matching the suffixes UnDisp removes.
                elem.Name = this.ElemName + this.ElemNo + "WALL" + count;
                this.DispName = elem.Name;

                elem.IsHitTestVisible = false;
                GetInkP().Children.Add(elem);
            } catch (Exception ) {
                this.DispName = "";
            }
        }

        /// <summary>
        /// 線の表示（壁線用／壁芯の接続線）
        /// </summary>
        private void DispConnectLine(int count) {

            // Draws the seam across joint count (1 or 2) from the corner pair WallEndShape stored
            // in ConnectList. It reads only that list and widthLine, so it has to follow a draw
            // that ran WallEndShape.
            try {
                if (ConnectList.Count == 0) {
                    return;
                }

                double x1, y1, x2, y2;
                // ConnectListの間にある、先に書いた線分と書く線分の線幅の半分の位置
                if ((count == 1) && (ConnectList.Count >= 2)) {
                    x1 = ConnectList[0].X;
                    y1 = ConnectList[0].Y;
                    x2 = ConnectList[1].X;
                    y2 = ConnectList[1].Y;
                } else if ((count == 2) && (ConnectList.Count == 4)) {
                    x1 = ConnectList[2].X;
                    y1 = ConnectList[2].Y;
                    x2 = ConnectList[3].X;
                    y2 = ConnectList[3].Y;
                } else {
                    return ;
                }

                // ピクセル変換後の座標値をチェック
                if ((Coord.CheckDrawing(x1, y1, x2, y2)) == false) {
                    return;
                }

                if (Double.IsNaN(x1) || Double.IsNaN(y1) || Double.IsNaN(x2) || Double.IsNaN(y2)) {
                    // 座標値がNaN（非数値）
                    return;
                }

                UnitPoint UnitPointS = new UnitPoint(x1, y1);
                UnitPoint UnitPointE = new UnitPoint(x2, y2);

                BaseGeo BaseGeo = new BaseGeo();
                // The angle is taken from the display points, so the pull-in below is in pixels.
                // Example: with widthLine 2, a seam running in the +X direction has its start
                // moved by +1 and its end by −1, and its stroke is 3 pixels.
                double SrcAngle = BaseGeo.GetLineAngle(UnitPointS, UnitPointE);
                // Each end is pulled in by half the core line width so that the seam does not
                // cover the outline at the joint corners. The stroke is 1.5 times the core width
                // so that it fully covers the outline drawn along the joint.
                UnitPointS.X = UnitPointS.X + (widthLine / 2.0) * Math.Cos(SrcAngle);
                UnitPointE.X = UnitPointE.X - (widthLine / 2.0) * Math.Cos(SrcAngle);
                UnitPointS.Y = UnitPointS.Y + (widthLine / 2.0) * Math.Sin(SrcAngle);
                UnitPointE.Y = UnitPointE.Y - (widthLine / 2.0) * Math.Sin(SrcAngle);


                Line elem = new Line() {
                    X1 = UnitPointS.X,
                    Y1 = UnitPointS.Y,
                    X2 = UnitPointE.X,
                    Y2 = UnitPointE.Y
                };

                // The seam colour comes from the same palette value and config entry that
                // DispWallEdge uses to fill the partition and structural walls. All other kinds
                // get white.
                if (DataKind == BaseDef.EL_PARTITION_WALL) {
                    int tPartLineColor_PartitionWall = PaletteManager.WallLineColor_PartitionWall;
                    elem.Stroke = new SolidColorBrush(new Briveto.Madori.Common.ColorConvert().Colorref2Color(tPartLineColor_PartitionWall));
                } else if (DataKind == BaseDef.EL_STRUCTURAL_WALL) {
                    int tWallLineColor_StructuralWall = (int)XmlInstance.XmlConfig.GetDatumDecimal("WALL", "WallLineColorStructuralWall", 0);
                    elem.Stroke = new SolidColorBrush(new Briveto.Madori.Common.ColorConvert().Colorref2Color(tWallLineColor_StructuralWall));
                } else if (DataKind == BaseDef.EL_WHITE_WALL) {
                    elem.Stroke = new SolidColorBrush(Colors.White);
                } else {
                    elem.Stroke = new SolidColorBrush(Colors.White);
                }

                // グレースケール表示
                if (PaletteManager.MainPalette_Grayscale == (int)XmlProfPalette.GrayscaleValue.ON) {
                    // Here a core width field above 65536 (high 16 bits above 1) makes the seam
                    // white in grayscale.
                    if (LineWidth > 65536) {
                        elem.Stroke = new SolidColorBrush(Colors.White);
                    } else {
                        elem.Stroke = new SolidColorBrush(Colors.Black);
                    }
                }

                elem.StrokeThickness = 1;
                elem.StrokeThickness = widthLine * 1.5;
                // The names end in CONNECT1 or CONNECT2 for UnDisp. DispName is left as set by the
                // wall shape drawn just before.
                elem.Name = this.ElemName + this.ElemNo + "CONNECT" + count;
                elem.IsHitTestVisible = false;
                GetInkP().Children.Add(elem);
            } catch (Exception ) {
                this.DispName = "";
            }
        }

        /// <summary>
        /// 線のエコー
        /// </summary>
        public override void Echo() {
            // Handles mark only the two end points, including for walls.
            DispVertexHndle(new BasePoint(X1, Y1));	// 始点の表示
            DispVertexHndle(new BasePoint(X2, Y2));	// 終点の表示
        }

        /// <summary>
        /// 線のドラッグ表示
        /// </summary>
        public override void DragDisp() {

            // While dragging, the wall outline is recomputed from the same packed width so that
            // the preview has the final shape. Only the stroke colour, type and width come from
            // the drag settings.
            switch (DataKind) {
            // ドラッグの時は図面は表示しない。マウスが元の座標から移動しない時は、図面を表示してしまうと、
            // 図面がずれて見えるから
            case 21:
            case 500:
            case 510:
            case 520:
            case 530: {
                // The packed width is decoded as in DispEdge, and WallFillWidth is refreshed.
                // WallMode keeps its value from the last DispEdge call, so during the drag
                // MakeWallShape can still build the narrower fill-size shape.
                WallWidth = (int)Math.Round((LineWidth & 0x0000ffff) * Coord.GetScale(0.0));
                widthLine = (LineWidth >> 16) & 0x0000ffff;
                if (widthLine == 0) widthLine = 1;  // 壁芯線が未設定ならば、最低幅「１」は書く
                WallFillWidth = WallWidth - widthLine;
                DragDispWall();
                break;
            }

            case 22:
            case 25: {
                // Kinds 22 and 25 use the whole LineWidth, as in Disp. The three-line form that
                // Disp uses for a white kind-25 wall is not used while dragging.
                WallWidth = (int)Math.Round(LineWidth * Coord.GetScale(0.0));
                widthLine = 1;                      // 壁芯線は幅「１」で書く
                DragDispWall();
                break;
            }

            default:
                // Any other kind is dragged as a single Line in the drag style.
                DragDispLine();
                break;
            }
        }

        /// <summary>
        /// 線のドラッグ表示
        /// </summary>
        private void DragDispLine() {
            
            try {

                // ピクセル変換後の座標値をチェック
                if ((Coord.CheckDrawing(this.X1, this.Y1, this.X2, this.Y2)) == false) {
                    return;
                }

                if (Double.IsNaN(X1) || Double.IsNaN(Y1) || Double.IsNaN(X2) || Double.IsNaN(Y2)) {
                    // 座標値がNaN（非数値）
                    return;
                }
                // The drag look comes from the config, not from the element. The colour is
                // Maintenance/DragLineColor, replaced by TRACE/TraceDragLineColor in trace mode,
                // and the line type is Maintenance/DragLineType with default 2. LineColor,
                // LineType and LineWidth are ignored here.
                int tLineColor, tLineType;                          // コンフィグカスタム情報

                tLineColor = (int)XmlInstance.XmlConfig.GetDatumDecimal("Maintenance", "DragLineColor", 0);
                if (PaletteManager.TraceModePalette_TraceMode == true) {
                    tLineColor = (int)XmlInstance.XmlConfig.GetDatumDecimal("TRACE", "TraceDragLineColor", 0);
                }
                tLineType = (int)XmlInstance.XmlConfig.GetDatumDecimal("Maintenance", "DragLineType", 2);

                //基準画素に合わせてもとめた座標
                UnitPoint UnitPointS = new UnitPoint(X1, Y1);
                UnitPoint UnitPointE = new UnitPoint(X2, Y2);

                Line elem = new Line() {
                    X1 = UnitPointS.X,
                    Y1 = UnitPointS.Y,
                    X2 = UnitPointE.X,
                    Y2 = UnitPointE.Y
                };

                ColorConvert ColorConvert = new ColorConvert();
                elem.Stroke = new SolidColorBrush(ColorConvert.Colorref2Color(tLineColor));
                // The key is spelled DragLineWidht in the config, and the spelling must match as
                // written. Its default is 1 pixel.
                elem.StrokeThickness = (double)XmlInstance.XmlConfig.GetDatumDecimal("Maintenance", "DragLineWidht", 1);
                DoubleCollection LinePatternData = LinePattern.MakeLinePattern(tLineType);
                elem.StrokeDashArray = LinePatternData;
                // The drag shape uses the same bare name as the normal line, so UnDisp removes
                // either one.
                elem.Name = this.ElemName + this.ElemNo;
                this.DispName = elem.Name;

                // 移動挙動対応
                if (baseDB.DBType == (int)ElemDB.WorkMode.AREA_EDIT) {
                    // A transparent fill is needed for the mouse to hit anything but the stroke.
                    // IsHitTestVisible is set to false below, however, so these handlers receive
                    // no clicks.
                    elem.Fill = new SolidColorBrush(Colors.Transparent);        // 塗りなしにしないと、線の部分しか当たり判定が出ない。
                    elem.MouseLeftButtonDown += Elem_MouseLeftButtonDown;
                    elem.MouseLeftButtonUp += Elem_MouseLeftButtonUp;
                }

                elem.IsHitTestVisible = false;
                GetInkP().Children.Add(elem);
            } catch (Exception ) {
                this.DispName = "";
            }
        }

        /// <summary>
        /// 線のドラッグ表示（壁線用）
        /// </summary>
        private void DragDispWall() {

            // Draws the same polygon as DispWall, including the neighbour joints from
            // WallEndShape, but in the drag style and without a fill.
            try {
                // ピクセル変換後の座標値をチェック
              if ((Coord.CheckDrawing(this.X1, this.Y1, this.X2, this.Y2)) == false) {
                    return;
                }
                if (Double.IsNaN(X1) || Double.IsNaN(Y1) || Double.IsNaN(X2) || Double.IsNaN(Y2)) {
                    // 座標値がNaN（非数値）
                    return;
                }

                List<BasePoint> pPos = new List<BasePoint>();       // 線幅考慮前座標値
                List<BasePoint> pWallPos = new List<BasePoint>();   // 線幅考慮済み座標値

                if (MakeWallShape(ref pPos)) {
                    WallEndShape(pPos, ref pWallPos);
                } else {
                    for (int i = 0; i < pPos.Count; i++) {
                        pWallPos.Add(new BasePoint(pPos[i].X, pPos[i].Y));
                    }
                }

                List<UnitPoint> arrayUnit = new List<UnitPoint>();
                for (int t = 0; t < pWallPos.Count; t++) {
                    arrayUnit.Add(new UnitPoint(pWallPos[t].X, pWallPos[t].Y));
                }

                Polygon elem = new Polygon();
                for (int p = 0; p < arrayUnit.Count; p++) {
                    elem.Points.Add(new System.Windows.Point(arrayUnit[p].X, arrayUnit[p].Y));
                }

                Briveto.Madori.Common.ColorConvert ColorConvert = new Briveto.Madori.Common.ColorConvert();
                int tLineColor, tLineType;                      // コンフィグカスタム情報

                tLineColor = (int)XmlInstance.XmlConfig.GetDatumDecimal("Maintenance", "DragLineColor", 0);
                if (Briveto.Madori.Common.PaletteManager.TraceModePalette_TraceMode == true) {
                    tLineColor = (int)XmlInstance.XmlConfig.GetDatumDecimal("TRACE", "TraceDragLineColor", 0);
                }
                elem.Stroke = new SolidColorBrush(ColorConvert.Colorref2Color(tLineColor));
                elem.StrokeThickness = (double)XmlInstance.XmlConfig.GetDatumDecimal("Maintenance", "DragLineWidht", 1);
                tLineType = (int)XmlInstance.XmlConfig.GetDatumDecimal("Maintenance", "DragLineType", 2);
                DoubleCollection LinePatternData = LinePattern.MakeLinePattern(tLineType);
                elem.StrokeDashArray = LinePatternData;
                elem.Name = ElemName + ElemNo;
                this.DispName = elem.Name;
                elem.IsHitTestVisible = false;
                GetInkP().Children.Add(elem);
            } catch (Exception ) {
                this.DispName = "";
            }
        }

        /// <summary>
        /// 線の移動（表示上の移動量指定）
        /// </summary>
        /// <param name="vectX">X方向移動量</param>
        /// <param name="vectY">Y方向移動量</param>
        public override void Move(double vectX, double vectY) {
            // The display Y runs opposite to the unit Y, so the Y offset is subtracted.
            X1 += Coord.ConvToUnitLength(vectX);
            // Example: if ConvToUnitLength turns 10 pixels into 20 units, a move of (10,10) adds
            // 20 to both X values and subtracts 20 from both Y values.
            Y1 -= Coord.ConvToUnitLength(vectY);
            X2 += Coord.ConvToUnitLength(vectX);
            Y2 -= Coord.ConvToUnitLength(vectY);
        }

        /// <summary>
        /// 線の移動（移動元・移動先指定）
        /// </summary>
        /// <param name="from">移動元座標</param>
        /// <param name="to">移動先座標</param>
        public override void Move(DispPoint from, SnapPoint to) {
            // The drag start is snapped the same way as the target, so that the snap does not
            // creep with every move.
            double fromX = Coord.ConvSnap(from.X);
            double fromY = Coord.ConvSnap(from.Y);
            // Unlike Move(vectX, vectY), the offset is used as it is, with no unit conversion and
            // no sign change on Y. Example: if the start snaps to (100,50) and to is (120,50),
            // both ends move by (20,0).
            double vectX = to.X - fromX;
            double vectY = to.Y - fromY;
            X1 += vectX;
            Y1 += vectY;
            X2 += vectX;
            Y2 += vectY;
        }

        /// <summary>
        /// 頂点種別の取得
        /// </summary>
        /// <param name="pos1">判定する座標</param>
        /// <param name="pos2">移動先座標</param>
        /// <param name="vectX">X方向移動量</param>
        /// <param name="vectY">Y方向移動量</param>
        /// <returns>頂点種別</returns>
        public override int GetVertexType(DispPoint pos1, SnapPoint pos2, ref double vectX, ref double vectY) {
            double x1 = X1;
            double y1 = Y1;
            double x2 = X2;
            double y2 = Y2;
            // This normalises the box so that x1≤x2 and y1≤y2. Corner codes 2–5 from
            // Coord.GetVertexType follow the rectPos order. The offset is measured from that
            // normalised corner.
            Coord.CorrectRectangle(ref x1, ref y1, ref x2, ref y2);

            List<BasePoint> rectPos = new List<BasePoint>() {
                new BasePoint(x1, y1),
                new BasePoint(x1, y2),
                new BasePoint(x2, y2),
                new BasePoint(x2, y1)
            };
            int vertexType = Coord.GetVertexType(rectPos, pos1);

            // Only codes 2 to 5 set the offsets, and any other code leaves vectX and vectY as the
            // caller passed them. Example: the line (50,80)-(10,20) gives x1=10, y1=20, x2=50,
            // y2=80. Code 4, the corner (50,80), with pos2 at (60,90) then gives (10,10).
            switch (vertexType) {
            case 2:
                vectX = pos2.X - x1;
                vectY = pos2.Y - y1;
                break;
            case 3:
                vectX = pos2.X - x1;
                vectY = pos2.Y - y2;
                break;
            case 4:
                vectX = pos2.X - x2;
                vectY = pos2.Y - y2;
                break;
            case 5:
                vectX = pos2.X - x2;
                vectY = pos2.Y - y1;
                break;
            }
            return vertexType;
        }

        /// <summary>
        /// 頂点の移動
        /// </summary>
        /// <param name="pos1">移動元座標</param>
        /// <param name="pos2">移動先座標</param>
        public override void MoveVertex(DispPoint pos1, SnapPoint pos2) {
            List<BasePoint> vertexList = new List<BasePoint>() {
                new BasePoint(X1, Y1),
                new BasePoint(X2, Y2)
            };

            // Index 0 is the start point and 1 is the end point. A position on neither leaves the
            // line unchanged.
            switch (Coord.GetVertexType(vertexList, pos1)) {
            case 0:
                // Adding pos2 minus the old value sets the end exactly to pos2. Example: a start
                // at (10,10) dragged to (15,12) becomes (15,12), and the end point stays where it
                // was.
                X1 += pos2.X - X1;
                Y1 += pos2.Y - Y1;
                break;
            case 1:
                X2 += pos2.X - X2;
                Y2 += pos2.Y - Y2;
                break;
            }
        }

        /// <summary>
        /// 頂点の移動（移動量指定）
        /// </summary>
        /// <param name="vectX">X方向移動量</param>
        /// <param name="vectY">Y方向移動量</param>
        /// <param name="posNum">頂点番号</param>
        public override void MoveVertex(double vectX, double vectY, int posNum) {
            // The line's own bounding box is the reference box, so a call on one element behaves
            // like a group of one.
            BasePoints rectArea = GetRectArea();
            MoveVertexGroup(vectX, vectY, posNum, rectArea.point1.X, rectArea.point1.Y, rectArea.point2.X, rectArea.point2.Y);
        }

        /// <summary>
        /// グループ化対応（頂点の移動）
        /// </summary>
        public override void MoveVertexGroup(double vectX, double vectY, int posNum, double x1, double y1, double x2, double y2) {
            bool changeX = false;
            bool changeY = false;
            // CalcDeformationVolumeX and CalcDeformationVolumeY get the reference range x1..x2 or
            // y1..y2 and return the new value for each end. A group passes its own box, so every
            // member is deformed against the same box.
            X1 = Coord.CalcDeformationVolumeX(vectX, posNum, x1, x2, X1, ref changeX);
            X2 = Coord.CalcDeformationVolumeX(vectX, posNum, x1, x2, X2, ref changeX);
            Y1 = Coord.CalcDeformationVolumeY(vectY, posNum, y1, y2, Y1, ref changeY);
            Y2 = Coord.CalcDeformationVolumeY(vectY, posNum, y1, y2, Y2, ref changeY);
        }

        /// <summary>
        /// 側辺種別の取得
        /// </summary>
        public override int GetSideType(DispPoint pos1, SnapPoint pos2, ref double vectX, ref double vectY) {
            // Lines use the base class's side detection unchanged.
            return base.GetSideType(pos1, pos2, ref vectX, ref vectY);
        }

        /// <summary>
        /// 側辺の移動（線分は処理なし）
        /// </summary>
        public override void MoveSide(DispPoint pos1, SnapPoint pos2) {
        }

        /// <summary>
        /// 側辺の移動（移動量指定）
        /// </summary>
        /// <param name="vectX">X方向移動量</param>
        /// <param name="vectY">Y方向移動量</param>
        /// <param name="posNum">側辺番号</param>
        public override void MoveSide(double vectX, double vectY, int posNum) {
            // Takes the same reference-box route as MoveVertex and passes the side number on to
            // MoveSideGroup.
            BasePoints rectArea = GetRectArea();
            MoveSideGroup(vectX, vectY, posNum, rectArea.point1.X, rectArea.point1.Y, rectArea.point2.X, rectArea.point2.Y);
        }

        /// <summary>
        /// グループ化対応（側辺の移動）
        /// </summary>
        public override void MoveSideGroup(double vectX, double vectY, int posNum, double x1, double y1, double x2, double y2) {
            bool changeX = false;
            bool changeY = false;
            // The body matches MoveVertexGroup. Only posNum, here a side number, means something
            // different to CalcDeformationVolumeX and CalcDeformationVolumeY.
            X1 = Coord.CalcDeformationVolumeX(vectX, posNum, x1, x2, X1, ref changeX);
            X2 = Coord.CalcDeformationVolumeX(vectX, posNum, x1, x2, X2, ref changeX);
            Y1 = Coord.CalcDeformationVolumeY(vectY, posNum, y1, y2, Y1, ref changeY);
            Y2 = Coord.CalcDeformationVolumeY(vectY, posNum, y1, y2, Y2, ref changeY);
        }

        /// <summary>
        /// 要素表示解除
        /// </summary>
        /// <param name="unDispName">表示解除する要素キー</param>
        public override void UnDisp(string unDispName) {
            // The shapes drawn depend on kind and mode, so every name suffix used by the Disp
            // methods is tried: none, WALL1/2, CONNECT1/2, Outline and Fill. An empty name removes
            // nothing.
            string ElemName = "";

            //外枠は内部データのみなので、表示上は処理なしを表現
            //線は必ず１本なので、線の表示解除方法は、長さは不問。
            //壁は塗と線の２本表示なのでそのまま２個表示解除
            //床は塗一本に外周線二本
            //ビューポートは外周線二本

            //基本１
            if (!unDispName.Equals("")) {
                // FindLogicalNode searches the panel's logical tree by name. The as-cast gives
                // null when the name belongs to a Polygon, which the next block then removes.
                Line line = LogicalTreeHelper.FindLogicalNode(GetInkP(), unDispName.ToString()) as Line;
                if (line != null) {
                    GetInkP().Children.Remove(line);
                }
            }

            //壁１
            if (!unDispName.Equals("")) {
                // DispWall and DragDispWall name their polygons with the bare name too, so the
                // bare name is tried both as a Line and as a Polygon.
                Polygon wall = LogicalTreeHelper.FindLogicalNode(GetInkP(), unDispName.ToString()) as Polygon;
                if (wall != null) {
                    GetInkP().Children.Remove(wall);
                }
            }

            //大梁１側
            ElemName = unDispName + "WALL1";
            if (!unDispName.Equals("")) {
                // Side lines from DispWall2.
                Line wall1 = LogicalTreeHelper.FindLogicalNode(GetInkP(), ElemName.ToString()) as Line;
                if (wall1 != null) {
                    GetInkP().Children.Remove(wall1);
                }
            }
            //大梁２側
            ElemName = unDispName + "WALL2";
            if (!unDispName.Equals("")) {
                Line wall2 = LogicalTreeHelper.FindLogicalNode(GetInkP(), ElemName.ToString()) as Line;
                if (wall2 != null) {
                    GetInkP().Children.Remove(wall2);
                }
            }

            //大梁１側連結１
            ElemName = unDispName + "CONNECT1";
            if (!unDispName.Equals("")) {
                // Joint seams from DispConnectLine.
                Line connect1 = LogicalTreeHelper.FindLogicalNode(GetInkP(), ElemName.ToString()) as Line;
                if (connect1 != null) {
                    GetInkP().Children.Remove(connect1);
                }
            }
            //大梁１側連結２
            ElemName = unDispName + "CONNECT2";
            if (!unDispName.Equals("")) {
                Line connect2 = LogicalTreeHelper.FindLogicalNode(GetInkP(), ElemName.ToString()) as Line;
                if (connect2 != null) {
                    GetInkP().Children.Remove(connect2);
                }
            }

            //床
            ElemName = unDispName + "Outline";
            if (!unDispName.Equals("")) {
                // Outline and fill polygons from DispWallEdge. A wall drawn by DispEdge in both
                // modes has one of each.
                Polygon line = LogicalTreeHelper.FindLogicalNode(GetInkP(), ElemName.ToString()) as Polygon;
                if (line != null) {
                    GetInkP().Children.Remove(line);
                }
            }
            ElemName = unDispName + "Fill";
            if (!unDispName.Equals("")) {
                Polygon line = LogicalTreeHelper.FindLogicalNode(GetInkP(), ElemName.ToString()) as Polygon;
                if (line != null) {
                    GetInkP().Children.Remove(line);
                }
            }

        }

        /// <summary>
        /// 線の表示解除（壁線用）
        /// </summary>
        /// <param name="unDispName">表示解除する要素キー</param>
        public override void UnDispEdge(string unDispName, bool mode) {
            // mode selects the suffix DispWallEdge used: true removes the Fill polygon and false
            // the Outline polygon, and the other pass stays on the panel.
            string ElemName = "";
            if (mode) {
                ElemName = unDispName + "Fill";
            } else {
                ElemName = unDispName + "Outline";
            }
            if (!unDispName.Equals("")) {
                Polygon wall = LogicalTreeHelper.FindLogicalNode(GetInkP(), ElemName.ToString()) as Polygon;
                if (wall != null) {
                    GetInkP().Children.Remove(wall);
                }
            }
        }

        /// <summary>
        /// 線の矩形領域授与
        /// </summary>
        /// <returns>
        /// 矩形領域
        /// </returns>
        public override BasePoints GetRectArea() {
            // The bounds start from the int range, so both end points always replace them.
            double x_min = int.MaxValue;
            double y_min = int.MaxValue;
            double x_max = int.MinValue;
            double y_max = int.MinValue;

            List<BasePoint> pos = new List<BasePoint>();
            pos.Add(new BasePoint(this.X1, this.Y1));
            pos.Add(new BasePoint(this.X2, this.Y2));

            for (int i = 0; i < 2; i++) {
                if (pos[i].X < x_min) x_min = pos[i].X;
                if (pos[i].Y < y_min) y_min = pos[i].Y;
                if (pos[i].X > x_max) x_max = pos[i].X;
                if (pos[i].Y > y_max) y_max = pos[i].Y;
            }
            // Example: (50,80)-(10,20) gives (10,20) and (50,80). A line with equal X values gives
            // a box of zero width.
            return new BasePoints(new BasePoint(x_min, y_min), new BasePoint(x_max, y_max));
        }

        /// <summary>
        /// 頂点判定
        /// 指定された座標が線分の頂点上かどうか判定する
        /// </summary>
        /// <param name="pos">判定する座標</param>
        /// <returns>true：頂点上　false：頂点上でない</returns>
        public override bool IsVertex(DispPoint pos) {
            BaseGeo BaseGeo = new BaseGeo();
            List<BasePoint> vertexList = new List<BasePoint>();

            vertexList.Add(new BasePoint(this.X1, this.Y1));	// 始点
            vertexList.Add(new BasePoint(this.X2, this.Y2));	// 終点

            for (int i = 0; i < 2; i++) {
                // Each end is compared with the tolerance Coord.DIST, the start first, and the
                // method returns true on the first match.
                if ((BaseGeo.GetSamPoint(pos, vertexList[i], (double)Coord.DIST)) == 0) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 側辺判定
        /// 指定された座標が線分の側辺上かどうか判定する
        /// </summary>
        /// <param name="pos">判定する座標</param>
        /// <returns>true：側辺上　false：側辺上でない</returns>
        public override bool IsSidePoint(DispPoint pos) {
            // A wall is hit anywhere inside or on its rectangle (CheakAreaInOut 1 or 2) with a
            // 0.01 tolerance. Other lines are hit only on the line itself.
            BaseGeo BaseGeo = new BaseGeo();
            if (IsWallElement2()) {
                List<BasePoint> pPos = new List<BasePoint>();
                // The hit area is the plain rectangle from MakeWallShape with the current WallMode
                // and WallWidth, not the joined shape from WallEndShape. In fill mode it is also
                // narrower and shorter at both ends.
                MakeWallShape(ref pPos);
                int hit = BaseGeo.CheakAreaInOut(pPos, pos, 0.01);
                if (hit == 1 || hit == 2) {                // 境界線上又は境界線内
                    return true;
                }
            } else {
                // A return value of 0 from GetLineLR, with the last argument true, counts as a hit
                // on the segment.
                if ((BaseGeo.GetLineLR(new BasePoint(this.X1, this.Y1), new BasePoint(this.X2, this.Y2), pos, true)) == 0) {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 線の線分内外判定
        /// </summary>
        /// <param name="area">線分エリア</param>
        /// <returns>
        /// true	線分：内部
        /// false	線分：内部以外
        /// </returns>
        public override bool TrapTest(BaseArea area) {
            BaseGeo BaseGeo = new BaseGeo();
            BasePoint posFrom = new BasePoint(this.X1, this.Y1);
            BasePoint posTo = new BasePoint(this.X2, this.Y2);
            // A result of -1 from CheakAreaInOut excludes the line. Otherwise both end points must
            // be inside or on the area (not 0) for the line to count as enclosed.
            int outside1 = BaseGeo.CheakAreaInOut(area.PosList, posFrom, 0.0000001);
            int outside2 = BaseGeo.CheakAreaInOut(area.PosList, posTo, 0.0000001);

            //閉領域外(-1)は除外
            if (outside1 == -1 || outside2 == -1) {
                // Example: a line with one end outside the area (−1) is not selected, even if its
                // other end is inside.
                return false;
            }

            //両端点とも判定結果が0以外なら選択可能
            if (outside1 != 0 && outside2 != 0) {
                return true;
            } else {
                return false;
            }
        }

        /// <summary>
        /// 線の鏡像
        /// </summary>
        /// <param name="mode">
        /// 二値演算パラメータ
        /// </param>
        /// <param name="vect">
        /// 鏡像線分
        /// </param>
        public override void Mirror(int mode, double vect) {
            // Mode 0 mirrors across a horizontal axis at vect (Y only). Any other mode mirrors
            // across a vertical axis (X only).
            if (mode == 0) {
                Y1 = Coord.MirrorCalc(vect, Y1);
                Y2 = Coord.MirrorCalc(vect, Y2);
            }
            else {
                X1 = Coord.MirrorCalc(vect, X1);
                X2 = Coord.MirrorCalc(vect, X2);
            }
            MirrorSub(mode);
        }

        /// <summary>
        /// 線の回転
        /// </summary>
        /// <param name="pt">
        /// 回転中心点
        /// </param>
        /// <param name="ang">
        /// 回転角度
        /// </param>
        public override void Rotate(DispPoint pt, double ang) {
            BaseGeo BaseGeo = new BaseGeo();
            BasePoint ptTest = new BasePoint();

            // One BasePoint is reused for both ends. Each end's result is copied out before the
            // point is loaded with the next end.
            ptTest.X = X1;
            ptTest.Y = Y1;
            BaseGeo.GetRotePoint(ref ptTest, pt, ang);
            X1 = ptTest.X;
            Y1 = ptTest.Y;

            ptTest.X = X2;
            ptTest.Y = Y2;
            BaseGeo.GetRotePoint(ref ptTest, pt, ang);
            X2 = ptTest.X;
            Y2 = ptTest.Y;
        }

        /// <summary>
        /// BasePoint型の値で初期化
        /// </summary>
        /// <param name="pt1">始点座標</param>
        /// <param name="pt2">終点座標</param>
        public void SetPoint(BasePoint pt1, BasePoint pt2) {
            // Converts to DispPoint and delegates, so both overloads share one assignment path.
            SetPoint(new DispPoint(pt1.X, pt1.Y), new DispPoint(pt2.X, pt2.Y));
        }

        /// <summary>
        /// DispPoint型の値で初期化
        /// </summary>
        /// <param name="pt1">始点座標
        ///   <list type="bullet">
        ///     <item>.X 第１要素Ｘ座標</item>
        ///     <item>.Y 第１要素Ｙ座標</item>
        ///   </list>
        /// </param>
        /// <param name="pt2">終点座標
        ///   <list type="bullet">
        ///     <item>.X 第２要素Ｘ座標</item>
        ///     <item>.Y 第２要素Ｙ座標</item>
        ///   </list>
        /// </param>
        public void SetPoint(DispPoint pt1, DispPoint pt2) {
            this.X1 = pt1.X;
            this.Y1 = pt1.Y;
            this.X2 = pt2.X;
            this.Y2 = pt2.Y;
        }
        /// <summary>
        /// グループ化対応（要素の拡大縮小操作）
        /// </summary>
        /// <param name="dwScale">拡大率</param>
        /// <param name="pBasePnt">基準座標</param>
        public override void ScalingElem(double dwScale, BasePoint pBasePnt) {
            //拡大比が０
            if (dwScale == 0) return;

            //新座標＝基準座標ｘ＋（座標ｘ－基準座標ｘ）ｘ拡大率

            X1 = pBasePnt.X + (X1 - pBasePnt.X) * dwScale;
            // Each end moves away from the base point by the factor. Example: base (0,0) and scale
            // 2 turn (10,5)-(20,5) into (20,10)-(40,10), and a negative factor moves the points to
            // the opposite side of the base point.
            Y1 = pBasePnt.Y + (Y1 - pBasePnt.Y) * dwScale;
            X2 = pBasePnt.X + (X2 - pBasePnt.X) * dwScale;
            Y2 = pBasePnt.Y + (Y2 - pBasePnt.Y) * dwScale;
        }

        /// <summary>
        /// 速屈用
        /// ヒットテスト
        ///  指定座標が対象要素の中にあるかを判定する
        /// </summary>
        /// <param name="pos">
        /// 座標
        ///   <list type="bullet">
        ///     <item>.X 第１要素Ｘ座標</item>
        ///     <item>.Y 第１要素Ｙ座標</item>
        ///   </list>
        /// </param>
        /// <returns>
        /// true:指定座標が要素の中にある
        /// </returns>
        override public bool HitTest(DispPoint pos) {
            // Runs the same test as IsSidePoint: wall kinds are tested against the rectangle from
            // MakeWallShape and other kinds against the segment itself. result stays false when
            // neither hits.
            bool result = false;
            BaseGeo BaseGeo = new BaseGeo();

            if (IsWallElement2()) {
                List<BasePoint> pPos = new List<BasePoint>();
                MakeWallShape(ref pPos);
                int hit = BaseGeo.CheakAreaInOut(pPos, pos, 0.01);
                if (hit == 1 || hit == 2) {                // 境界線上又は境界線内
                    return true;
                }
            } else {
                if ((BaseGeo.GetLineLR(new BasePoint(this.X1, this.Y1), new BasePoint(this.X2, this.Y2), pos, true)) == 0) {
                    return true;
                }
            }
            return result;
        }

        /// <summary>
        /// 速屈用
        /// ヒットテスト
        ///  指定座標から指定距離内に対象要素があるかを判定する
        /// </summary>
        /// <param name="pos">
        /// 座標
        ///   <list type="bullet">
        ///     <item>.X 第１要素Ｘ座標</item>
        ///     <item>.Y 第１要素Ｙ座標</item>
        ///   </list>
        /// </param>
        /// <param name="dist">距離</param>
        /// <returns>
        ///   true:あたり
        ///   false:はずれ
        /// </returns>
        override public bool HitTest(DispPoint pos, double dist) {
            bool result = false;
            BaseGeo BaseGeo = new BaseGeo();

            if (IsWallElement2()) {
                BasePoint pos1 = new BasePoint(0, 0);
                double hanni = 0;
                // For walls, the distance is measured to the nearest point on the finite centre
                // line. The foot of the perpendicular is replaced by the start or end point when
                // it lies beyond that end. When no perpendicular is found, the result is false.
                if (BaseGeo.GetVerticalLine(new BasePoint(this.X1, this.Y1), new BasePoint(this.X2, this.Y2), pos, ref pos1, ref hanni) == 0) {
                    // TStatus says where the foot of the perpendicular lies compared with the
                    // finite segment: 2 and 4 on the start side beyond the start, 3 beyond the
                    // end. In those cases the nearest point is that end point. Wall thickness
                    // plays no part, because the distance runs to the centre line.
                    int TStatus = BaseGeo.GetLineLR2(new BasePoint(this.X1, this.Y1), new BasePoint(this.X2, this.Y2), pos1);
                    // 上記側辺の内外判定は、線分を直線とみなすので、線分が有限の長さだということを考慮する
                    if (TStatus == 2) {           // 対象要素の始点側の延長線の右側にあった場合
                        pos1.X = this.X1;
                        pos1.Y = this.Y1;
                    }
                    if (TStatus == 3) {           // 対象要素の終点側の延長線の右側にあった場合
                        pos1.X = this.X2;
                        pos1.Y = this.Y2;
                    }
                    if (TStatus == 4) { 	        // 対象要素の始点側の延長線の左側にあった場合
                        pos1.X = this.X1;
                        pos1.Y = this.Y1;
                    }

                    // 対象要素の側辺上にある指定座標から、対象要素の側辺上の指定座標に最も近い部分までの距離を取得
                    if (BaseGeo.GetLineLen(pos, pos1) <= dist) {
                        return true;
                    }
                }
            } else if (DataKind == BaseDef.EL_SWALL) {
                // EL_SWALL is tested against its rectangle and does not use dist.
                List<BasePoint> pPos = new List<BasePoint>();
                MakeWallShape(ref pPos);
                int hit = BaseGeo.CheakAreaInOut(pPos, pos, 0.01);
                if (hit == 1 || hit == 2) {                // 境界線上又は境界線内
                    return true;
                }
            } else {
                if ((BaseGeo.GetLineLR(new BasePoint(this.X1, this.Y1), new BasePoint(this.X2, this.Y2), pos, true)) == 0) {
                    return true;
                }
            }
            return result;
        }

        /// <summary>
        /// 壁線の外周線を求める
        /// </summary>
        /// <param name="lstPos1">１側の外周線リスト</param>
        /// <param name="lstPos2">２側の外周線リスト</param>
        public void GetRimPoint(ref List<BasePoint> lstPos1, ref List<BasePoint> lstPos2) {
            // Both side lines are built from the current WallMode, WallWidth or WallFillWidth and
            // widthLine, so they match the last draw. Coinciding ends give two empty lists.
            MakeWallShape2(ref lstPos1, 1);
            MakeWallShape2(ref lstPos2, 2);
        }

        //自分の座標
        public bool MakeWallShape(ref List<BasePoint> lstPos) {
            BaseGeo BaseGeo = new BaseGeo();

            BasePoint pPos1 = new BasePoint(this.X1, this.Y1);
            BasePoint pPos2 = new BasePoint(this.X2, this.Y2);
            //始点と終点が同じ
            if ((BaseGeo.GetSamPoint(pPos1, pPos2, 0.0001)) == 0) {
                // (X1,Y1) = (X2,Y2)
                Log4net.DebugFormat("{0}:CHK X1:[{1:F4}]/Y1:[{2:F4}]-X2:[{3:F4}]/Y2:[{4:F4}]",
                    MethodBase.GetCurrentMethod().Name, this.X1, this.Y1, this.X2, this.Y2);
                // Returning false leaves lstPos unchanged, so the callers draw an empty polygon or
                // hit-test against an empty area.
                return false;
            }

            //角度
            double dAngle = BaseGeo.GetLineAngle(pPos1, pPos2);

            // dAngle is in radians, as Math.Cos and Math.Sin take. (−sin, cos) is the unit normal
            // to the left of the start-to-end direction, and (sin, −cos) the one to the right.
            double dWidth;
            // In fill mode the half width comes from WallFillWidth (wall width minus core line
            // width). Otherwise the full WallWidth is used. Both values are in pixels and are
            // converted to units here, so Disp/DispEdge/DragDisp must have set them first.
            if (WallMode) {
                dWidth = Coord.ConvToUnitLength(WallFillWidth) / 2;
            } else {
                dWidth = Coord.ConvToUnitLength(WallWidth) / 2;
            }

            double x = 0;
            double y = 0;

            // In fill mode the rectangle is also shortened at both ends by twice the core line
            // width, so the fill stops short of the joint seams.
            if (WallMode) {
                // Example: widthLine 2 at a GetScale of 1 pulls each end in by 4 units along the
                // line.
                double baiten = (widthLine * 2) / Coord.GetScale(0.0);
                double mX1 = X1 + Math.Cos(dAngle) * baiten;
                double mY1 = Y1 + Math.Sin(dAngle) * baiten;
                double mX2 = X2 - Math.Cos(dAngle) * baiten;
                double mY2 = Y2 - Math.Sin(dAngle) * baiten;

                // The corner order is start-left, start-right, end-right, end-left. WallEndShape
                // relies on this order: indexes 0 and 3 form the left edge, and 1 and 2 the right
                // edge.
                x = mX1 - Math.Sin(dAngle) * dWidth;
                y = mY1 + Math.Cos(dAngle) * dWidth;
                lstPos.Add(new BasePoint(x, y));

                x = mX1 + Math.Sin(dAngle) * dWidth;
                y = mY1 - Math.Cos(dAngle) * dWidth;
                lstPos.Add(new BasePoint(x, y));

                x = mX2 + Math.Sin(dAngle) * dWidth;
                y = mY2 - Math.Cos(dAngle) * dWidth;
                lstPos.Add(new BasePoint(x, y));

                x = mX2 - Math.Sin(dAngle) * dWidth;
                y = mY2 + Math.Cos(dAngle) * dWidth;
                lstPos.Add(new BasePoint(x, y));
            } else {
                // Example: (0,0)-(100,0) with a half width of 5 and angle 0 gives (0,5), (0,−5),
                // (100,−5), (100,5).
                x = X1 - Math.Sin(dAngle) * dWidth;
                y = Y1 + Math.Cos(dAngle) * dWidth;
                lstPos.Add(new BasePoint(x, y));

                x = X1 + Math.Sin(dAngle) * dWidth;
                y = Y1 - Math.Cos(dAngle) * dWidth;
                lstPos.Add(new BasePoint(x, y));

                x = X2 + Math.Sin(dAngle) * dWidth;
                y = Y2 - Math.Cos(dAngle) * dWidth;
                lstPos.Add(new BasePoint(x, y));

                x = X2 - Math.Sin(dAngle) * dWidth;
                y = Y2 + Math.Cos(dAngle) * dWidth;
                lstPos.Add(new BasePoint(x, y));
            }

            return true;
        }

        //自分の座標　塗外周線無し
        private void MakeWallShape2(ref List<BasePoint> lstPos, int count) {
            // Gives two points forming one long side of the wall rectangle, for DispWall2 and
            // GetRimPoint. Coinciding ends leave the list empty.
            BaseGeo BaseGeo = new BaseGeo();

            BasePoint pPos1 = new BasePoint(this.X1, this.Y1);
            BasePoint pPos2 = new BasePoint(this.X2, this.Y2);
            //始点と終点が同じ
            if ((BaseGeo.GetSamPoint(pPos1, pPos2, 0.0001)) == 0) {
                return;
            }

            //角度

            double dAngle = BaseGeo.GetLineAngle(pPos1, pPos2);

            double dWidth;
            if (WallMode) {
                dWidth = Coord.ConvToUnitLength(WallFillWidth) / 2;
            } else {
                dWidth = Coord.ConvToUnitLength(WallWidth) / 2;
            }

            double x = 0;
            double y = 0;

            if (WallMode) {
                // In fill mode the start is shifted by widthLine×2 along (−sin, −cos) and the end
                // along (sin, cos), with widthLine used as it is and no division by the scale as
                // in MakeWallShape. Example: at angle 0 the X values stay, Y1 drops by twice
                // widthLine and Y2 rises by the same amount.
                double mX1 = X1 - Math.Sin(dAngle) * widthLine * 2;
                double mY1 = Y1 - Math.Cos(dAngle) * widthLine * 2;
                double mX2 = X2 + Math.Sin(dAngle) * widthLine * 2;
                double mY2 = Y2 + Math.Cos(dAngle) * widthLine * 2;

                // count 1 gives the left side (negative sine offset on X), and any other value
                // gives the right side.
                if (count == 1) {
                    x = mX1 - Math.Sin(dAngle) * dWidth;
                    y = mY1 + Math.Cos(dAngle) * dWidth;
                    lstPos.Add(new BasePoint(x, y));
                    x = mX2 - Math.Sin(dAngle) * dWidth;
                    y = mY2 + Math.Cos(dAngle) * dWidth;
                    lstPos.Add(new BasePoint(x, y));
                } else {
                    x = mX1 + Math.Sin(dAngle) * dWidth;
                    y = mY1 - Math.Cos(dAngle) * dWidth;
                    lstPos.Add(new BasePoint(x, y));

                    x = mX2 + Math.Sin(dAngle) * dWidth;
                    y = mY2 - Math.Cos(dAngle) * dWidth;
                    lstPos.Add(new BasePoint(x, y));
                }
            } else {
                if (count == 1) {
                    x = X1 - Math.Sin(dAngle) * dWidth;
                    y = Y1 + Math.Cos(dAngle) * dWidth;
                    lstPos.Add(new BasePoint(x, y));

                    x = X2 - Math.Sin(dAngle) * dWidth;
                    y = Y2 + Math.Cos(dAngle) * dWidth;
                    lstPos.Add(new BasePoint(x, y));
                } else {
                    x = X1 + Math.Sin(dAngle) * dWidth;
                    y = Y1 - Math.Cos(dAngle) * dWidth;
                    lstPos.Add(new BasePoint(x, y));

                    x = X2 + Math.Sin(dAngle) * dWidth;
                    y = Y2 - Math.Cos(dAngle) * dWidth;
                    lstPos.Add(new BasePoint(x, y));
                }
            }

            return;
        }

        /// <summary>
        /// マウスポインタが線の外側に吸着しているかチェックする
        /// </summary>
        /// <param name="pos">マウスポインタの座標</param>
        /// <returns>接触種類</returns>
        public override MouseRoundType Round(DispPoint pos) {
            // A vertex hit wins over a side hit: a point near an end returns vertex even when it
            // also lies on the line.
            if (IsVertex(pos)) {
                return MouseRoundType.vertex;
            }

            if (IsSidePoint(pos)) {
                return MouseRoundType.side;
            }

            return MouseRoundType.no_contact;
        }

        //自分に合うデータを取得する
        public void WallEndShape(List<BasePoint> WallEndList, ref List<BasePoint> lstPos) {
            // Replaces this wall's four plain corners (WallEndList from MakeWallShape) with
            // corners that meet neighbouring walls of the same kind at shared end points. For each
            // neighbour accepted, the intersections of its offset edges with this wall's edges
            // become the new corners at that end, up to two joints, one per end. lstPos receives
            // the polygon and ConnectList the corner pairs for DispConnectLine. An empty
            // WallEndList returns before ConnectList is cleared, so both lists keep their old
            // contents.
            if (WallEndList.Count == 0) {
                return;
            }

            BaseGeo BaseGeo = new BaseGeo();

            double dAngle;
            List<BasePoint> tmpAry = new List<BasePoint>();
            List<BasePoint> joinAry = new List<BasePoint>();
            List<BasePoint> lineAry1 = new List<BasePoint>();
            List<BasePoint> lineAry2 = new List<BasePoint>();

            BasePoint mPolyPos = new BasePoint();
            BasePoint mPolyPos2 = new BasePoint();

            double width = 0;
            double x = 0, y = 0;
            double x1 = 0, y1 = 0, x2 = 0, y2 = 0;
            double gX1 = 0, gY1 = 0, gX2 = 0, gY2 = 0;
            double x3 = 0, y3 = 0, x4 = 0, y4 = 0;
            double mX1 = 0, mY1 = 0, mX2 = 0, mY2 = 0;

            // tFlag records how the ends meet: 1 end to end, 2 start to start, 3 this start to the
            // neighbour's end, 4 this end to the neighbour's start. tFlag2 keeps the first joint's
            // code so that the second joint can be checked against it.
            int tFlag = 0, tFlag2 = 0;

            //ループのフラグ
            int count = 0;
            // count is the number of joints accepted so far. flg is set when a neighbour shares
            // both ends with this wall, and the loop then revisits that neighbour so that its
            // second shared end is joined too.
            bool flg = false;

            //接続情報クリア
            ConnectList.Clear();

            ElemDB elemDB = new ElemDB();
            // Candidate neighbours come from ElemDB.GetThisElemToElemList applied to
            // baseDB.AllElem. The list can include this element itself, which the DispName test
            // below skips.
            List<BaseElement> elemList = elemDB.GetThisElemToElemList(baseDB.AllElem, true, false, false, false);

            // Each failed check continues to the next neighbour with flg reset, so one unusable
            // neighbour does not stop the search.
            for (int i = 0; i < elemList.Count; i++) {
                // When this element is the only one in the list, there is nothing to join.
                if (elemList.Count == 1) {
                    break;
                }

                // DispName is compared to skip this element itself. The element therefore has to
                // be drawn once (DispName set) before the comparison can exclude it.
                if (elemList[i].DispName != this.DispName) {
                    //種別
                    if (elemList[i].ElemID == BaseDef.FIG_LINE || elemList[i].ElemID == BaseDef.FIG_LINES) {
                        //線の属性による
                        if (elemList[i].IsWallElement2()) {
                            //比較する線の属性
                            //壁・間仕切・構造壁・大梁・外周線・間仕切り線
                            //壁は大梁とも処理あり
                            //間仕切は標準書きはしない。
                            //外周線は塗がないのでつなげない
                            //間仕切は大梁とも処理あり

                            /*＝＝＝線分の場合＝＝＝*/

                            //種類
                            if (this.DataKind != elemList[i].DataKind) {
                                // Only walls of the same DataKind are joined. A white wall (on
                                // either side) is never joined.
                                flg = false;
                                continue;
                            } else {
                                //黒塗と白地
                                if ((new ColorConvert().Colorref2Color(LineColor) == Colors.White) ||
                                    (new ColorConvert().Colorref2Color(elemList[i].LineColor) == Colors.White)) {
                                    flg = false;
                                    continue;
                                }
                            }

                            tmpAry.Clear();

                            //自分のデータを取得・比較対象データを取得
                            if (elemList[i].ElemID == BaseDef.FIG_LINE) {
                                // For a BaseLine neighbour, its two end points serve both as the
                                // joint candidates and as the direction of its offset edges.
                                BasePoint MyPos1 = new BasePoint(this.X1, this.Y1);
                                BasePoint MyPos2 = new BasePoint(this.X2, this.Y2);
                                BasePoint ElePos1 = new BasePoint(((BaseLine)elemList[i]).X1, ((BaseLine)elemList[i]).Y1);
                                BasePoint ElePos2 = new BasePoint(((BaseLine)elemList[i]).X2, ((BaseLine)elemList[i]).Y2);

                                //それぞれの角度が限界角度以下か
                                if (CheckShapeLimitAngle(MyPos1, MyPos2, ElePos1, ElePos2) == false) {
                                    // CheckShapeLimitAngle rejects a neighbour whose direction is
                                    // within 10 degrees of this wall's. Example: this wall at 0°
                                    // and a neighbour at 5° are skipped, while one at 90° goes on
                                    // to the joint tests.
                                    flg = false;
                                    continue;
                                }

                                mX1 = ((BaseLine)elemList[i]).X1;
                                mY1 = ((BaseLine)elemList[i]).Y1;
                                mX2 = ((BaseLine)elemList[i]).X2;
                                mY2 = ((BaseLine)elemList[i]).Y2;
                                // Kinds 21 and 520 keep the wall width in the low 16 bits of
                                // LineWidth. In fill mode this wall's own core line width is taken
                                // off so that both fills line up. Example: LineWidth 0x00020064 at
                                // scale 1 gives 100 − 2 = 98.
                                if (elemList[i].DataKind == BaseDef.EL_KWALL || elemList[i].DataKind == BaseDef.EL_HANGAR_PIPE) {
                                    width = Math.Round((((BaseLine)elemList[i]).LineWidth & 0x0000ffff) * Coord.GetScale(0.0));
                                    if (WallMode) {         // 塗り表示ならば、壁幅から自分の壁芯線幅を引く
                                        width = width - widthLine;
                                    }
                                } else {
                                    // Other kinds use the whole LineWidth. In both cases width is
                                    // in pixels, and MakeWallLine converts it back into units.
                                    width = Math.Round(((BaseLine)elemList[i]).LineWidth * Coord.GetScale(0.0));
                                }
                            }
                            else if (elemList[i].ElemID == BaseDef.FIG_LINES) {
                                // A polyline needs at least two points to give a direction at
                                // either end.
                                if (((BaseLines)elemList[i]).PosList.Count <= 1) {
                                    flg = false;
                                    continue;
                                }
 
                                BasePoint MyPos1 = new BasePoint(this.X1, this.Y1);
                                BasePoint MyPos2 = new BasePoint(this.X2, this.Y2);
                                // ElePos1→ElePos2 is the polyline's first segment, and
                                // ElePos3→ElePos4 its last segment traced backwards from the end.
                                BasePoint ElePos1 = ((BaseLines)elemList[i]).PosList[0];
                                BasePoint ElePos2 = ((BaseLines)elemList[i]).PosList[1];
                                BasePoint ElePos3 = ((BaseLines)elemList[i]).PosList[((BaseLines)elemList[i]).PosList.Count - 1];
                                BasePoint ElePos4 = ((BaseLines)elemList[i]).PosList[((BaseLines)elemList[i]).PosList.Count - 2];


                                //それぞれの角度が限界角度以下か
                                if ((CheckShapeLimitAngle(MyPos1, MyPos2, ElePos1, ElePos2) == false) &&
                                    (CheckShapeLimitAngle(MyPos1, MyPos2, ElePos3, ElePos4) == false)) {
                                    // The polyline is kept if either end segment passes the angle
                                    // test. A joint at a failing end can still be rejected later
                                    // by CheckAngle.
                                    flg = false;
                                    continue;
                                }

                                // mX/mY are the polyline's first and last points. gX/gY are their
                                // inner neighbours, so the end segments are (m1→g1) and (g2→m2).
                                mX1 = ((BaseLines)elemList[i]).PosList[0].X;
                                mY1 = ((BaseLines)elemList[i]).PosList[0].Y;
                                mX2 = ((BaseLines)elemList[i]).PosList[((BaseLines)elemList[i]).PosList.Count - 1].X;
                                mY2 = ((BaseLines)elemList[i]).PosList[((BaseLines)elemList[i]).PosList.Count - 1].Y;
                                gX1 = ((BaseLines)elemList[i]).PosList[1].X;
                                gY1 = ((BaseLines)elemList[i]).PosList[1].Y;
                                gX2 = ((BaseLines)elemList[i]).PosList[((BaseLines)elemList[i]).PosList.Count - 2].X;
                                gY2 = ((BaseLines)elemList[i]).PosList[((BaseLines)elemList[i]).PosList.Count - 2].Y;

                                if (elemList[i].DataKind == BaseDef.EL_KWALL || elemList[i].DataKind == BaseDef.EL_HANGAR_PIPE) {
                                    width = Math.Round((((BaseLines)elemList[i]).LineWidth & 0x0000ffff) * Coord.GetScale(0.0));
                                    if (WallMode) {         // 塗り表示ならば、壁幅から自分の壁芯線幅を引く
                                        width = width - widthLine;
                                    }
                                } else {
                                    width = Math.Round(((BaseLines)elemList[i]).LineWidth * Coord.GetScale(0.0));
                                }
                            }

                            //比較する座標セット
                            lineAry1.Clear();
                            // lineAry1 holds this wall's ends, and lineAry2 the neighbour's outer
                            // ends (for a polyline, its first and last points). They are compared
                            // with the tolerance Coord.DIST.
                            lineAry1.Add(new BasePoint(this.X1, this.Y1));
                            lineAry1.Add(new BasePoint(this.X2, this.Y2));

                            lineAry2.Clear();
                            lineAry2.Add(new BasePoint(mX1, mY1));
                            lineAry2.Add(new BasePoint(mX2, mY2));

                            //比較する始点
                            if ((BaseGeo.GetSamPoint(lineAry1[1], lineAry2[1], Coord.DIST)) == 0 && flg == false) {
                                // The tests run in the order end–end, start–start, start–end,
                                // end–start, and the first match sets tFlag. Example: this wall
                                // (0,0)-(100,0) and a neighbour (100,0)-(100,100) match only this
                                // end to its start, so tFlag is 4.
                                tFlag = 1;

                                //両方の始点と終点なら、因習ありではない。
                                if ((BaseGeo.GetSamPoint(lineAry1[0], lineAry2[0], Coord.DIST)) == 0) {
                                    // Both ends also shared in the same order means the neighbour
                                    // lies on this wall in the same direction. flg makes the loop
                                    // revisit it, and on that pass this test is skipped so the
                                    // start–start case applies.
                                    flg = true;
                                }
                            } else if ((BaseGeo.GetSamPoint(lineAry1[0], lineAry2[0], Coord.DIST)) == 0) {
                                // On the revisit of a neighbour that shares both ends, flg is
                                // cleared here so that the loop moves on after this joint.
                                tFlag = 2;

                                if (flg == true) {
                                    flg = false;
                                }
                            } else if ((BaseGeo.GetSamPoint(lineAry1[0], lineAry2[1], Coord.DIST)) == 0 && flg == false) {
                                tFlag = 3;

                                //両方の始点と終点なら、因習ありではない。
                                if ((BaseGeo.GetSamPoint(lineAry1[1], lineAry2[0], Coord.DIST)) == 0) {
                                    // The neighbour shares both ends in reverse order. flg makes
                                    // the loop revisit it for the end–start joint.
                                    flg = true;
                                }
                            } else if ((BaseGeo.GetSamPoint(lineAry1[1], lineAry2[0], Coord.DIST)) == 0) {
                                tFlag = 4;

                                if (flg == true) {
                                    flg = false;
                                }
                            } else {
                                // No shared end, so the neighbour is skipped.
                                flg = false;
                                continue;
                            }

                            //共有点座標がおなじだったらスキップ
                            if ((BaseGeo.GetSamPoint(lineAry1[0], lineAry2[0], Coord.DIST)) == 0 ||
                                (BaseGeo.GetSamPoint(lineAry1[1], lineAry2[1], Coord.DIST)) == 0) {
                                if (elemList[i].ElemID == BaseDef.FIG_LINES) {
                                    if ((BaseGeo.GetSamPoint(lineAry1[0], lineAry2[0], Coord.DIST)) == 0 &&
                                         flg == false) {
                                        // For a polyline, the segment that actually touches is
                                        // used: the first segment (m1→g1) when start meets start,
                                        // otherwise the last (g2→m2).
                                        if ((MakeWallLine(mX1, mY1, gX1, gY1, width, 2, ref x1, ref y1, ref x2, ref y2) == false)) {
                                            flg = false;
                                            continue;
                                        }

                                        // tmpAry holds two lines for GetCrossLine: the neighbour's
                                        // offset edge as points 0 and 1, and this wall's edge as
                                        // points 2 and 3.
                                        tmpAry.Add(new BasePoint(x1, y1));
                                        tmpAry.Add(new BasePoint(x2, y2));
                                        tmpAry.Add(WallEndList[0]);
                                        tmpAry.Add(WallEndList[3]);

                                        // Each corner intersection must pass three checks before
                                        // it is used: the lines are not within 2 degrees of
                                        // parallel, both edges are at least half a shaku long, and
                                        // an intersection exists. Otherwise the neighbour is
                                        // skipped entirely.
                                        if (CheckAngle(tmpAry) == false) {
                                            flg = false;
                                            continue;
                                        }

                                        if (CheckLength(tmpAry) == false) {
                                            flg = false;
                                            continue;
                                        }

                                        // GetCrossLine returns −1 when the two lines give no
                                        // intersection, and otherwise writes it into mPolyPos.
                                        // mPolyPos comes from the side-2 edge, and mPolyPos2 from
                                        // the side-1 edge below.
                                        if ((BaseGeo.GetCrossLine(tmpAry, ref mPolyPos)) == -1) {
                                            flg = false;
                                            continue;
                                        }

                                        // This guard rejects an intersection point that has run
                                        // off to an extreme value when the lines are almost
                                        // parallel.
                                        if ((Math.Abs(mPolyPos.X) > 5e153 || Math.Abs(mPolyPos.Y) > 5e153)) {
                                            flg = false;
                                            continue;
                                        }

                                        tmpAry.Clear();

                                        // For the second corner, the neighbour's other offset edge
                                        // (side 1) is intersected with this wall's opposite edge.
                                        if ((MakeWallLine(mX1, mY1, gX1, gY1, width, 1, ref x3, ref y3, ref x4, ref y4) == false)) {
                                            flg = false;
                                            continue;
                                        }

                                        tmpAry.Add(new BasePoint(x3, y3));
                                        tmpAry.Add(new BasePoint(x4, y4));
                                        tmpAry.Add(WallEndList[1]);
                                        tmpAry.Add(WallEndList[2]);

                                        if (CheckAngle(tmpAry) == false) {
                                            flg = false;
                                            continue;
                                        }

                                        if (CheckLength(tmpAry) == false) {
                                            flg = false;
                                            continue;
                                        }

                                        if ((BaseGeo.GetCrossLine(tmpAry, ref mPolyPos2)) == -1) {
                                            flg = false;
                                            continue;
                                        }

                                        if ((Math.Abs(mPolyPos2.X) > 5e153 || Math.Abs(mPolyPos2.Y) > 5e153)) {
                                            flg = false;
                                            continue;
                                        }
                                    } else {
                                        // Otherwise the joint is at the polyline's last point, so
                                        // its last segment gX2→mX2 gives the direction.
                                        if ((MakeWallLine(gX2, gY2, mX2, mY2, width, 2, ref x1, ref y1, ref x2, ref y2)) == false) {
                                            flg = false;
                                            continue;
                                        }

                                        tmpAry.Add(new BasePoint(x1, y1));
                                        tmpAry.Add(new BasePoint(x2, y2));
                                        tmpAry.Add(WallEndList[0]);
                                        tmpAry.Add(WallEndList[3]);

                                        if (CheckAngle(tmpAry) == false) {
                                            flg = false;
                                            continue;
                                        }

                                        if (CheckLength(tmpAry) == false) {
                                            flg = false;
                                            continue;
                                        }

                                        if ((BaseGeo.GetCrossLine(tmpAry, ref mPolyPos)) == -1) {
                                            flg = false;
                                            continue;
                                        }

                                        if ((Math.Abs(mPolyPos.X) > 5e153 || Math.Abs(mPolyPos.Y) > 5e153)) {
                                            flg = false;
                                            continue;
                                        }

                                        tmpAry.Clear();

                                        if ((MakeWallLine(gX2, gY2, mX2, mY2, width, 1, ref x3, ref y3, ref x4, ref y4)) == false) {
                                            flg = false;
                                            continue;
                                        }

                                        tmpAry.Add(new BasePoint(x3, y3));
                                        tmpAry.Add(new BasePoint(x4, y4));
                                        tmpAry.Add(WallEndList[1]);
                                        tmpAry.Add(WallEndList[2]);

                                        if (CheckAngle(tmpAry) == false) {
                                            flg = false;
                                            continue;
                                        }

                                        if (CheckLength(tmpAry) == false) {
                                            flg = false;
                                            continue;
                                        }

                                        if ((BaseGeo.GetCrossLine(tmpAry, ref mPolyPos2)) == -1) {
                                            flg = false;
                                            continue;
                                        }

                                        if ((Math.Abs(mPolyPos2.X) > 5e153 || Math.Abs(mPolyPos2.Y) > 5e153)) {
                                            flg = false;
                                            continue;
                                        }
                                    }
                                }
                                else {
                                    // A neighbour that is a single line is offset over its whole
                                    // length.
                                    if ((MakeWallLine(mX1, mY1, mX2, mY2, width, 2, ref x1, ref y1, ref x2, ref y2)) == false) {
                                        flg = false;
                                        continue;
                                    }

                                    tmpAry.Add(new BasePoint(x1, y1));
                                    tmpAry.Add(new BasePoint(x2, y2));
                                    tmpAry.Add(WallEndList[0]);
                                    tmpAry.Add(WallEndList[3]);

                                    if (CheckAngle(tmpAry) == false) {
                                        flg = false;
                                        continue;
                                    }

                                    if (CheckLength(tmpAry) == false) {
                                        flg = false;
                                        continue;
                                    }

                                    if ((BaseGeo.GetCrossLine(tmpAry, ref mPolyPos)) == -1) {
                                        flg = false;
                                        continue;
                                    }

                                    if ((Math.Abs(mPolyPos.X) > 5e153 || Math.Abs(mPolyPos.Y) > 5e153)) {
                                        flg = false;
                                        continue;
                                    }

                                    tmpAry.Clear();

                                    if ((MakeWallLine(mX1, mY1, mX2, mY2, width, 1, ref x3, ref y3, ref x4, ref y4)) == false) {
                                        flg = false;
                                        continue;
                                    }

                                    tmpAry.Add(new BasePoint(x3, y3));
                                    tmpAry.Add(new BasePoint(x4, y4));
                                    tmpAry.Add(WallEndList[1]);
                                    tmpAry.Add(WallEndList[2]);

                                    if (CheckAngle(tmpAry) == false) {
                                        flg = false;
                                        continue;
                                    }

                                    if (CheckLength(tmpAry) == false) {
                                        flg = false;
                                        continue;
                                    }

                                    if ((BaseGeo.GetCrossLine(tmpAry, ref mPolyPos2)) == -1) {
                                        flg = false;
                                        continue;
                                    }

                                    if ((Math.Abs(mPolyPos2.X) > 5e153 || Math.Abs(mPolyPos2.Y) > 5e153)) {
                                        flg = false;
                                        continue;
                                    }
                                }
                            } else {
                                if (elemList[i].ElemID == BaseDef.FIG_LINES) {
                                    if ((BaseGeo.GetSamPoint(lineAry1[1], lineAry2[0], Coord.DIST)) == 0
                                        && flg == false) {
                                        // When this wall's end meets the polyline's first point,
                                        // its first segment is used. Otherwise the joint is at its
                                        // last point, and its last segment is used.
                                        if ((MakeWallLine(mX1, mY1, gX1, gY1, width, 2, ref x1, ref y1, ref x2, ref y2)) == false) {
                                            flg = false;
                                            continue;
                                        }

                                        tmpAry.Add(new BasePoint(x1, y1));
                                        tmpAry.Add(new BasePoint(x2, y2));
                                        tmpAry.Add(WallEndList[1]);
                                        tmpAry.Add(WallEndList[2]);

                                        if (CheckAngle(tmpAry) == false) {
                                            flg = false;
                                            continue;
                                        }

                                        if (CheckLength(tmpAry) == false) {
                                            flg = false;
                                            continue;
                                        }

                                        if ((BaseGeo.GetCrossLine(tmpAry, ref mPolyPos)) == -1) {
                                            flg = false;
                                            continue;
                                        }

                                        if ((Math.Abs(mPolyPos.X) > 5e153 || Math.Abs(mPolyPos.Y) > 5e153)) {
                                            flg = false;
                                            continue;
                                        }

                                        tmpAry.Clear();

                                        if ((MakeWallLine(mX1, mY1, gX1, gY1, width, 1, ref x3, ref y3, ref x4, ref y4)) == false) {
                                            flg = false;
                                            continue;
                                        }

                                        tmpAry.Add(new BasePoint(x3, y3));
                                        tmpAry.Add(new BasePoint(x4, y4));
                                        tmpAry.Add(WallEndList[0]);
                                        tmpAry.Add(WallEndList[3]);

                                        if (CheckAngle(tmpAry) == false) {
                                            flg = false;
                                            continue;
                                        }

                                        if (CheckLength(tmpAry) == false) {
                                            flg = false;
                                            continue;
                                        }

                                        if ((BaseGeo.GetCrossLine(tmpAry, ref mPolyPos2)) == -1) {
                                            flg = false;
                                            continue;
                                        }

                                        if ((Math.Abs(mPolyPos2.X) > 5e153 || Math.Abs(mPolyPos2.Y) > 5e153)) {
                                            flg = false;
                                            continue;
                                        }
                                    } else {

                                        if ((MakeWallLine(gX2, gY2, mX2, mY2, width, 2, ref x1, ref y1, ref x2, ref y2)) == false) {
                                            flg = false;
                                            continue;
                                        }

                                        tmpAry.Add(new BasePoint(x1, y1));
                                        tmpAry.Add(new BasePoint(x2, y2));
                                        tmpAry.Add(WallEndList[1]);
                                        tmpAry.Add(WallEndList[2]);

                                        if (CheckAngle(tmpAry) == false) {
                                            flg = false;
                                            continue;
                                        }

                                        if (CheckLength(tmpAry) == false) {
                                            flg = false;
                                            continue;
                                        }

                                        if ((BaseGeo.GetCrossLine(tmpAry, ref mPolyPos)) == -1) {
                                            flg = false;
                                            continue;
                                        }

                                        if ((Math.Abs(mPolyPos.X) > 5e153 || Math.Abs(mPolyPos.Y) > 5e153)) {
                                            flg = false;
                                            continue;
                                        }

                                        tmpAry.Clear();

                                        if ((MakeWallLine(gX2, gY2, mX2, mY2, width, 1, ref x3, ref y3, ref x4, ref y4)) == false) {
                                            flg = false;
                                            continue;
                                        }

                                        tmpAry.Add(new BasePoint(x3, y3));
                                        tmpAry.Add(new BasePoint(x4, y4));
                                        tmpAry.Add(WallEndList[0]);
                                        tmpAry.Add(WallEndList[3]);

                                        if (CheckAngle(tmpAry) == false) {
                                            flg = false;
                                            continue;
                                        }

                                        if (CheckLength(tmpAry) == false) {
                                            flg = false;
                                            continue;
                                        }

                                        if ((BaseGeo.GetCrossLine(tmpAry, ref mPolyPos2)) == -1) {
                                            flg = false;
                                            continue;
                                        }

                                        if ((Math.Abs(mPolyPos2.X) > 5e153 || Math.Abs(mPolyPos2.Y) > 5e153)) {
                                            flg = false;
                                            continue;
                                        }
                                    }
                                } else {

                                    if ((MakeWallLine(mX1, mY1, mX2, mY2, width, 2, ref x1, ref y1, ref x2, ref y2)) == false) {
                                        flg = false;
                                        continue;
                                    }

                                    tmpAry.Add(new BasePoint(x1, y1));
                                    tmpAry.Add(new BasePoint(x2, y2));
                                    tmpAry.Add(WallEndList[1]);
                                    tmpAry.Add(WallEndList[2]);

                                    if (CheckAngle(tmpAry) == false) {
                                        flg = false;
                                        continue;
                                    }

                                    if (CheckLength(tmpAry) == false) {
                                        flg = false;
                                        continue;
                                    }

                                    if ((BaseGeo.GetCrossLine(tmpAry, ref mPolyPos)) == -1) {
                                        flg = false;
                                        continue;
                                    }

                                    if ((Math.Abs(mPolyPos.X) > 5e153 || Math.Abs(mPolyPos.Y) > 5e153)) {
                                        flg = false;
                                        continue;
                                    }

                                    tmpAry.Clear();

                                    if ((MakeWallLine(mX1, mY1, mX2, mY2, width, 1, ref x3, ref y3, ref x4, ref y4)) == false) {
                                        // This branch handles the first neighbour joined at a
                                        // start point, or the neighbour sharing this line's start.
                                        // The outer offset line is taken first and then paired
                                        // with corners 1 and 2 of this wall (the end-side
                                        // corners). The inner line is paired with corners 0 and 3.
                                        // This is the mirror of the branch above.
                                        flg = false;
                                        continue;
                                    }

                                    tmpAry.Add(new BasePoint(x3, y3));
                                    tmpAry.Add(new BasePoint(x4, y4));
                                    tmpAry.Add(WallEndList[0]);
                                    tmpAry.Add(WallEndList[3]);

                                    if (CheckAngle(tmpAry) == false) {
                                        flg = false;
                                        continue;
                                    }

                                    if (CheckLength(tmpAry) == false) {
                                        flg = false;
                                        continue;
                                    }

                                    if ((BaseGeo.GetCrossLine(tmpAry, ref mPolyPos2)) == -1) {
                                        flg = false;
                                        continue;
                                    }

                                    if ((Math.Abs(mPolyPos2.X) > 5e153 || Math.Abs(mPolyPos2.Y) > 5e153)) {
                                        flg = false;
                                        continue;
                                    }
                                }
                            }

                            // The new corner points use the same offset geometry as MakeWallShape,
                            // so the unjoined end of the polygon matches the plain outline.
                            dAngle = BaseGeo.GetLineAngle(((BasePoint)lineAry1[0]), ((BasePoint)lineAry1[1]));
                            double dWidth;
                            if (WallMode) {
                                dWidth = Coord.ConvToUnitLength(WallFillWidth) / 2;
                            } else {
                                dWidth = Coord.ConvToUnitLength(WallWidth) / 2;
                            }

                            // For the first joint, the two corners at the far end of this wall are
                            // kept, chosen by tFlag. The two intersection points are then
                            // appended: mPolyPos2 first and mPolyPos last, so that the polygon
                            // closes without crossing.
                            if (count == 0) {
                                if (WallMode) {
                                    // In fill mode the ends are pulled inwards along the line by
                                    // twice the core width, converted to units. Example: widthLine
                                    // 1 at scale 2 pulls each end in by 1 unit.
                                    double baiten = (widthLine * 2) / Coord.GetScale(0.0);
                                    double wX1 = X1 + Math.Cos(dAngle) * baiten;
                                    double wY1 = Y1 + Math.Sin(dAngle) * baiten;
                                    double wX2 = X2 - Math.Cos(dAngle) * baiten;
                                    double wY2 = Y2 - Math.Sin(dAngle) * baiten;

                                    // tFlag 1 and 4 put the joint at this wall's end, so the start
                                    // corners are kept, while 2 and 3 put it at the start, so the
                                    // end corners are kept. The order is chosen so that the four
                                    // points go round once mPolyPos2 and mPolyPos are appended.
                                    // Example for tFlag 1: start-left and start-right are followed
                                    // by the joint's right corner and then its left corner.
                                    if (tFlag == 1) {
                                        x = wX1 - Math.Sin(dAngle) * dWidth;
                                        y = wY1 + Math.Cos(dAngle) * dWidth;
                                        lstPos.Add(new BasePoint(x, y));

                                        x = wX1 + Math.Sin(dAngle) * dWidth;
                                        y = wY1 - Math.Cos(dAngle) * dWidth;
                                        lstPos.Add(new BasePoint(x, y));
                                    } else if (tFlag == 2) {
                                        x = wX2 - Math.Sin(dAngle) * dWidth;
                                        y = wY2 + Math.Cos(dAngle) * dWidth;
                                        lstPos.Add(new BasePoint(x, y));

                                        x = wX2 + Math.Sin(dAngle) * dWidth;
                                        y = wY2 - Math.Cos(dAngle) * dWidth;
                                        lstPos.Add(new BasePoint(x, y));
                                    } else if (tFlag == 3) {
                                        x = wX2 + Math.Sin(dAngle) * dWidth;
                                        y = wY2 - Math.Cos(dAngle) * dWidth;
                                        lstPos.Add(new BasePoint(x, y));

                                        x = wX2 - Math.Sin(dAngle) * dWidth;
                                        y = wY2 + Math.Cos(dAngle) * dWidth;
                                        lstPos.Add(new BasePoint(x, y));
                                    } else if (tFlag == 4) {
                                        x = wX1 + Math.Sin(dAngle) * dWidth;
                                        y = wY1 - Math.Cos(dAngle) * dWidth;
                                        lstPos.Add(new BasePoint(x, y));

                                        x = wX1 - Math.Sin(dAngle) * dWidth;
                                        y = wY1 + Math.Cos(dAngle) * dWidth;
                                        lstPos.Add(new BasePoint(x, y));
                                    }

                                    lstPos.Add(new BasePoint(mPolyPos2.X, mPolyPos2.Y));
                                    lstPos.Add(new BasePoint(mPolyPos.X, mPolyPos.Y));

                                    // ConnectList gets this joint's corner pair, mPolyPos first,
                                    // and DispConnectLine draws it as joint 1.
                                    ConnectList.Add(new BasePoint(mPolyPos.X, mPolyPos.Y));
                                    ConnectList.Add(new BasePoint(mPolyPos2.X, mPolyPos2.Y));

                                    // The first joint's code is kept for the compatibility check
                                    // at the second joint.
                                    tFlag2 = tFlag;
                                } else {
                                    // Outline mode keeps the full-length corners at X1,Y1 or
                                    // X2,Y2, with the same choice and order as the fill branch
                                    // above.
                                    if (tFlag == 1) {
                                        x = X1 - Math.Sin(dAngle) * dWidth;
                                        y = Y1 + Math.Cos(dAngle) * dWidth;
                                        lstPos.Add(new BasePoint(x, y));

                                        x = X1 + Math.Sin(dAngle) * dWidth;
                                        y = Y1 - Math.Cos(dAngle) * dWidth;
                                        lstPos.Add(new BasePoint(x, y));
                                    } else if (tFlag == 2) {
                                        x = X2 - Math.Sin(dAngle) * dWidth;
                                        y = Y2 + Math.Cos(dAngle) * dWidth;
                                        lstPos.Add(new BasePoint(x, y));

                                        x = X2 + Math.Sin(dAngle) * dWidth;
                                        y = Y2 - Math.Cos(dAngle) * dWidth;
                                        lstPos.Add(new BasePoint(x, y));
                                    } else if (tFlag == 3) {
                                        x = X2 + Math.Sin(dAngle) * dWidth;
                                        y = Y2 - Math.Cos(dAngle) * dWidth;
                                        lstPos.Add(new BasePoint(x, y));

                                        x = X2 - Math.Sin(dAngle) * dWidth;
                                        y = Y2 + Math.Cos(dAngle) * dWidth;
                                        lstPos.Add(new BasePoint(x, y));
                                    } else if (tFlag == 4) {
                                        x = X1 + Math.Sin(dAngle) * dWidth;
                                        y = Y1 - Math.Cos(dAngle) * dWidth;
                                        lstPos.Add(new BasePoint(x, y));

                                        x = X1 - Math.Sin(dAngle) * dWidth;
                                        y = Y1 + Math.Cos(dAngle) * dWidth;
                                        lstPos.Add(new BasePoint(x, y));
                                    }

                                    lstPos.Add(new BasePoint(mPolyPos2.X, mPolyPos2.Y));
                                    lstPos.Add(new BasePoint(mPolyPos.X, mPolyPos.Y));

                                    ConnectList.Add(new BasePoint(mPolyPos.X, mPolyPos.Y));
                                    ConnectList.Add(new BasePoint(mPolyPos2.X, mPolyPos2.Y));

                                    tFlag2 = tFlag;
                                }
                            } else if (count == 1) {
                                // For the second joint, the combination of the earlier and the
                                // current tFlag must place the two joints at opposite ends. A
                                // joint at the same end as the first is skipped. Otherwise
                                // lstPos[2] and [3] (the first joint's intersections) and the new
                                // pair are ordered so that the four points go round the polygon.
                                switch (tFlag2) {
                                    case 1:
                                        if (tFlag == 1) {
                                            flg = false;
                                            continue;
                                        } else if (tFlag == 2) {
                                            // Example: a first joint with tFlag 1 (at the end) and
                                            // a second with tFlag 2 (at the start) give end-right
                                            // and end-left from lstPos[2] and lstPos[3], then
                                            // start-left (mPolyPos) and start-right (mPolyPos2).
                                            // These four points go round the polygon.
                                            joinAry.Add(new BasePoint(lstPos[2].X, lstPos[2].Y));
                                            joinAry.Add(new BasePoint(lstPos[3].X, lstPos[3].Y));
                                            joinAry.Add(new BasePoint(mPolyPos.X, mPolyPos.Y));
                                            joinAry.Add(new BasePoint(mPolyPos2.X, mPolyPos2.Y));
                                        } else if (tFlag == 3) {
                                            joinAry.Add(new BasePoint(lstPos[2].X, lstPos[2].Y));
                                            joinAry.Add(new BasePoint(lstPos[3].X, lstPos[3].Y));
                                            joinAry.Add(new BasePoint(mPolyPos2.X, mPolyPos2.Y));
                                            joinAry.Add(new BasePoint(mPolyPos.X, mPolyPos.Y));
                                        } else if (tFlag == 4) {
                                            flg = false;
                                            continue;
                                        }
                                        break;
                                    case 2:
                                        if (tFlag == 1) {
                                            joinAry.Add(new BasePoint(lstPos[3].X, lstPos[3].Y));
                                            joinAry.Add(new BasePoint(lstPos[2].X, lstPos[2].Y));
                                            joinAry.Add(new BasePoint(mPolyPos2.X, mPolyPos2.Y));
                                            joinAry.Add(new BasePoint(mPolyPos.X, mPolyPos.Y));
                                        } else if (tFlag == 2) {
                                            flg = false;
                                            continue;
                                        } else if (tFlag == 3) {
                                            flg = false;
                                            continue;
                                        } else if (tFlag == 4) {
                                            joinAry.Add(new BasePoint(lstPos[3].X, lstPos[3].Y));
                                            joinAry.Add(new BasePoint(lstPos[2].X, lstPos[2].Y));
                                            joinAry.Add(new BasePoint(mPolyPos.X, mPolyPos.Y));
                                            joinAry.Add(new BasePoint(mPolyPos2.X, mPolyPos2.Y));
                                        }
                                        break;
                                    case 3:
                                        if (tFlag == 1) {
                                            joinAry.Add(new BasePoint(lstPos[2].X, lstPos[2].Y));
                                            joinAry.Add(new BasePoint(lstPos[3].X, lstPos[3].Y));
                                            joinAry.Add(new BasePoint(mPolyPos2.X, mPolyPos2.Y));
                                            joinAry.Add(new BasePoint(mPolyPos.X, mPolyPos.Y));
                                        } else if (tFlag == 2) {
                                            flg = false;
                                            continue;
                                        } else if (tFlag == 3) {
                                            flg = false;
                                            continue;
                                        } else if (tFlag == 4) {
                                            joinAry.Add(new BasePoint(lstPos[2].X, lstPos[2].Y));
                                            joinAry.Add(new BasePoint(lstPos[3].X, lstPos[3].Y));
                                            joinAry.Add(new BasePoint(mPolyPos.X, mPolyPos.Y));
                                            joinAry.Add(new BasePoint(mPolyPos2.X, mPolyPos2.Y));
                                        }
                                        break;
                                    case 4:
                                        if (tFlag == 1) {
                                            flg = false;
                                            continue;
                                        } else if (tFlag == 2) {
                                            joinAry.Add(new BasePoint(lstPos[3].X, lstPos[3].Y));
                                            joinAry.Add(new BasePoint(lstPos[2].X, lstPos[2].Y));
                                            joinAry.Add(new BasePoint(mPolyPos.X, mPolyPos.Y));
                                            joinAry.Add(new BasePoint(mPolyPos2.X, mPolyPos2.Y));
                                        } else if (tFlag == 3) {
                                            joinAry.Add(new BasePoint(lstPos[3].X, lstPos[3].Y));
                                            joinAry.Add(new BasePoint(lstPos[2].X, lstPos[2].Y));
                                            joinAry.Add(new BasePoint(mPolyPos2.X, mPolyPos2.Y));
                                            joinAry.Add(new BasePoint(mPolyPos.X, mPolyPos.Y));
                                        } else if (tFlag == 4) {
                                            flg = false;
                                            continue;
                                        }
                                        break;
                                }

                                // 最後に合ったときに代入する
                                lstPos.Clear();

                                // The four joined corners replace the first joint's list, so the
                                // far-end corners kept at the first joint give way to the second
                                // joint's corners.
                                for (int p = 0; p < joinAry.Count; p++) {
                                    lstPos.Add(new BasePoint(joinAry[p].X, joinAry[p].Y));
                                }

                                // The second pair goes to indexes 2 and 3 of ConnectList, which
                                // DispConnectLine(2) draws.
                                ConnectList.Add(new BasePoint(mPolyPos.X, mPolyPos.Y));
                                ConnectList.Add(new BasePoint(mPolyPos2.X, mPolyPos2.Y));

                                // At most two joints are used. This break leaves the neighbour
                                // loop.
                                break;
                            }

                            count++;
                            // This repeats the same neighbour so that its other coincident end is
                            // also joined.
                            if (flg == true) {
                                i--;
                            }
                        }
                    }
                }
            }

            //何もなかった場合は規定の情報
            if (count == 0) {
                // With no joint, the result is a copy of the plain rectangle. With one joint,
                // lstPos already holds that joint's four corners and is kept as it is.
                lstPos.Clear();

                for (int i = 0; i < WallEndList.Count; i++) {
                    lstPos.Add(new BasePoint(WallEndList[i].X, WallEndList[i].Y));
                }
            }
        }

        /// <summary>
        /// 線の根本から、指定比率分だけオフセットした線分を計算する
        /// </summary>
        /// <param name="dX1">元線分の開始Ｘ座標</param>
        /// <param name="dY1">元線分の開始Ｙ座標</param>
        /// <param name="dX2">元線分の終点Ｘ座標</param>
        /// <param name="dY2">元線分の終点Ｙ座標</param>
        /// <param name="dWallWidth">元線分の線幅</param>
        /// <param name="side">オフセット方向（１：左　２：右）</param>
        /// <param name="xPos1">オフセット後の開始Ｘ座標</param>
        /// <param name="yPos1">オフセット後の開始Ｙ座標</param>
        /// <param name="xPos2">オフセット後の終点Ｘ座標</param>
        /// <param name="yPos2">オフセット後の終点Ｙ座標</param>
        /// <returns>成功失敗</returns>
        private bool MakeWallLine(double dX1, double dY1, double dX2, double dY2, double dWallWidth, int side,
                            ref double xPos1, ref double yPos1, ref double xPos2, ref double yPos2) {

            BaseGeo BaseGeo = new BaseGeo();

            BasePoint pPos1 = new BasePoint(dX1, dY1);
            BasePoint pPos2 = new BasePoint(dX2, dY2);

            //線の始点と終点が同じはありえる。

            if ((BaseGeo.GetSamPoint(pPos1, pPos2, 0.0001)) == 0) {
                // A zero-length segment gives no direction, so false makes WallEndShape skip the
                // neighbour.
                return false;
            }

            //角度

            double dAngle = BaseGeo.GetLineAngle(pPos1, pPos2);
            // dWallWidth is in pixels, like WallWidth, and is converted to units and halved.
            double dWidth = Coord.ConvToUnitLength(dWallWidth) / 2;

            //こちらも上記と同じ感じ
            if (side == 1) {
                // Side 1 shifts to the left of the direction, like corner 0 of MakeWallShape, and
                // any other side value shifts to the right. Example: (0,0)-(100,0) with a half
                // width of 5 gives (0,5)-(100,5) for side 1 and (0,−5)-(100,−5) for side 2.
                xPos1 = dX1 - Math.Sin(dAngle) * dWidth;
                yPos1 = dY1 + Math.Cos(dAngle) * dWidth;
                xPos2 = dX2 - Math.Sin(dAngle) * dWidth;
                yPos2 = dY2 + Math.Cos(dAngle) * dWidth;
            }
            else {
                xPos1 = dX1 + Math.Sin(dAngle) * dWidth;
                yPos1 = dY1 - Math.Cos(dAngle) * dWidth;
                xPos2 = dX2 + Math.Sin(dAngle) * dWidth;
                yPos2 = dY2 - Math.Cos(dAngle) * dWidth;
            }

            return true;
        }

        /// <summary>
        /// 補正した後の線の長さが
        /// 半尺以上か調べます
        /// </summary>
        /// <param name="pPos"></param>
        /// <returns></returns>
        private bool CheckLength(List<BasePoint> pPos) {
            BaseGeo BaseGeo = new BaseGeo();

            // Both tmpAry lines, the neighbour's offset edge and this wall's edge, must be at
            // least Coord.halfShakuUnit long. A shorter one makes WallEndShape skip the neighbour.
            int iCheckLen = Coord.halfShakuUnit;

            //２点間距離
            if (BaseGeo.GetLineLen(pPos[0], pPos[1]) < iCheckLen) {
                return false;
            }
            if (BaseGeo.GetLineLen(pPos[2], pPos[3]) < iCheckLen) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 補正時に角度の不具合が発生しないか、調べます。
        /// </summary>
        private bool CheckShapeLimitAngle(BasePoint pPos1, BasePoint pPos2, BasePoint pPos3, BasePoint pPos4) {
            BaseGeo BaseGeo = new BaseGeo();

            double lineAngle1 = BaseGeo.GetLineAngle(pPos1, pPos2);
            double lineAngle2 = BaseGeo.GetLineAngle(pPos3, pPos4);
            double diffAngle1 = Math.Abs(lineAngle1 - lineAngle2);
            // The difference between the raw direction angles is taken, so opposite directions
            // (180°) pass. Example: 0° and 8° give 8, which is rejected; 0° and 355° give 355,
            // above 350, which is also rejected; 0° and 90° pass.
            double diffAngle2 = BaseGeo.GetRadianToDegree(diffAngle1);

            //線分間隔が狭い限界角度
            double iCheckAngle = 10.0;

            //角度差が限界角度以下
            if (diffAngle2 <= iCheckAngle || diffAngle2 >= 360.0 - iCheckAngle) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 補正した後の線分がT型になってないか確認する。
        /// </summary>
        private bool CheckAngle(List<BasePoint> pPos) {
            BaseGeo BaseGeo = new BaseGeo();

            //1 <-> 2
            //始点側Ａ
            BasePoint startPos1A = new BasePoint(pPos[0].X, pPos[0].Y);

            //終点側Ａ
            BasePoint endPos1B = new BasePoint(pPos[1].X, pPos[1].Y);

            //角度Ａ
            double dAngle1 = BaseGeo.GetLineAngle(startPos1A, endPos1B);

            //3 <-> 4
            //始点側Ｂ
            BasePoint startPos2A = new BasePoint(pPos[2].X, pPos[2].Y);

            //終点側Ｂ
            BasePoint endPos2B = new BasePoint(pPos[3].X, pPos[3].Y);

            //角度Ｂ
            double dAngle2 = BaseGeo.GetLineAngle(startPos2A, endPos2B);

            //Ａ－Ｂ
            double dAngle3 = Math.Abs(dAngle1 - dAngle2);

            //3.14159265359はPI
            if (dAngle3 < 0.03490658503988889 || Math.Abs(dAngle3 - 3.14159265359) < 0.03490658503988889) {
                // Differences near π are rejected as well, because the two lines are then parallel
                // but point opposite ways. Example: a 1° difference (0.0175 rad) fails, and 45°
                // passes.
                return false;
            }

            return true;
        }
        /// <summary>
        /// 小数点補正指定
        /// </summary>
        ///<param name="angle">壁芯線角度</param>
        public override void DataCorrection(double angle) {

            // 対象は、一般床だけです。
            if (LineColor == 16711680 && DataKind == BaseDef.EL_PARTITION_WALL) {
                // Only lines that have both this colour and EL_PARTITION_WALL are corrected; Load
                // exempts either value from the abnormal flag. The parent group lookup only feeds
                // the debug log.
                BaseElement ElemParent = (BaseElement)((ElemDB)baseDB).GetParentElem(this);
                if (ElemParent != null) {
                    BaseGroup GroupElem = ElemParent as BaseGroup;
                    if (GroupElem != null) {
                        Log4net.DebugFormat("{0}:親要素:[{1}]",MethodBase.GetCurrentMethod().Name, GroupElem.GroupName);
                    }
                }

                // 小数点四捨五入
                X1 = (int)Math.Round(X1, MidpointRounding.AwayFromZero); 
                // Rounding is half away from zero: 10.5 becomes 11, −10.5 becomes −11 and 10.4
                // becomes 10. The int cast then stores a whole number back into the double field.
                Y1 = (int)Math.Round(Y1, MidpointRounding.AwayFromZero); 
                X2 = (int)Math.Round(X2, MidpointRounding.AwayFromZero); 
                Y2 = (int)Math.Round(Y2, MidpointRounding.AwayFromZero); 

                BaseGeo BaseGeo = new BaseGeo();
                BasePoint pPos1 = new BasePoint(X1, Y1);
                BasePoint pPos2 = new BasePoint(X2, Y2);

                Log4net.DebugFormat("{0}:補正前 X1:[{1}]/Y1:[{2}]-X2:[{3}]/Y2:[{4}]",
                    MethodBase.GetCurrentMethod().Name, this.X1, this.Y1, this.X2, this.Y2);

                // A line that rounding has collapsed to a point is stretched by 1 unit on each
                // side along the given angle. Example: (10,5)-(10,5) at angle 0 becomes
                // (9,5)-(11,5). Angles other than 0/90/180/270/360 leave it collapsed.
                if ((BaseGeo.GetSamPoint(pPos1, pPos2, 0.0001)) == 0) {
                    // 始点と終点が同じ
                    int iAngle;

                    // 小数点を四捨五入
                    iAngle = (int)Math.Round(angle, MidpointRounding.AwayFromZero);
                    var BaseMath = new BaseMath();
                    // The rounded angle is normalised by BaseMath.MfNormDeg before it is matched.
                    // Example: 89.6 rounds to 90; if MfNormDeg returns 90, the Y case widens
                    // (10,5)-(10,5) to (10,4)-(10,6).
                    int iAngle2 = (int)BaseMath.MfNormDeg(iAngle);
                    Log4net.DebugFormat("{0}:角度補正 ORG:[{1}]→変換:[{2}]→補正:[{3}]",
                        MethodBase.GetCurrentMethod().Name, angle, iAngle, iAngle2);
                    switch (iAngle2) {
                    case 0:
                    case 180:
                    case 360:
                        // X座標は同じ
                        // 線の始点をX座標の－１、終点をX座標の＋１
                        X1 = X1 - 1;
                        X2 = X2 + 1;
                        Log4net.DebugFormat("{0}:X補正後 X1:[{1}]/Y1:[{2}]-X2:[{3}]/Y2:[{4}]",
                            MethodBase.GetCurrentMethod().Name, this.X1, this.Y1, this.X2, this.Y2);
                        break;
                    case 90:
                    case 270:
                        // Y座標は同じ
                        // 線の始点をY座標の－１、終点をY座標の＋１
                        Y1 = Y1 - 1;
                        Y2 = Y2 + 1;
                        Log4net.DebugFormat("{0}:Y補正後 X1:[{1}]/Y1:[{2}]-X2:[{3}]/Y2:[{4}]",
                            MethodBase.GetCurrentMethod().Name, this.X1, this.Y1, this.X2, this.Y2);
                        break;
                    default:
                        Log4net.DebugFormat("{0}:未補正1 X1:[{1}]/Y1:[{2}]-X2:[{3}]/Y2:[{4}]",
                            MethodBase.GetCurrentMethod().Name, this.X1, this.Y1, this.X2, this.Y2);
                        break;
                    }
                }
            }
        }

        #endregion
    }
}
