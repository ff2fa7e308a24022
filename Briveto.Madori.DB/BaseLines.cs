/*
 * Keeps a polyline as a list of centre-line vertices and lets the drawing show it either as a
 * plain stroked line or as a wall band of given thickness. Load reads vertices as a count line
 * followed by one X,Y line per vertex, and LoadLogTraceData reads them from a split trace record.
 * SaveDetail and SaveLogTraceData write them back out. For wall kinds, Disp, DispEdge and DragDisp
 * first unpack LineWidth into WallWidth and widthLine. MakeWallShape then turns the vertices into
 * a closed outline, and WallEndShape reshapes its ends to meet matching walls, storing the joint
 * points in ConnectList for DispConnectLine. WallMode, set only by DispEdge, switches these
 * geometry steps between the outline pass and the narrower fill pass.
 */
namespace Briveto.Madori.DB
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Shapes;
    using Briveto.Lib.XmlProfile;
    using Briveto.Madori.Common;
    using Path = System.Windows.Shapes.Path;

    /// <summary>
    /// Multi-vertex line element. Every edit, hit test and drawing routine works on PosList
    /// directly, and GetRectArea recomputes the bounding box from it on each call rather than
    /// storing it.
    /// </summary>
    public class BaseLines : BaseElement
    {
        /// <summary>
        /// True while DispEdge draws the fill pass and false for the outline pass. It keeps the
        /// last value DispEdge gave it, so Disp, DragDisp and the hit tests that call MakeWallShape
        /// also see that value.
        /// </summary>
        private bool WallMode = false;

        /// <summary>
        /// Centre-line vertices in unit coordinates, in drawing order. Segment i runs from
        /// PosList[i] to PosList[i + 1], so n vertices make n - 1 segments and there is no closing
        /// segment from last back to first.
        /// </summary>
        public List<BasePoint> PosList = new List<BasePoint>();

        /// <summary>
        /// Joint points found when this wall's ends are merged with another wall, added in pairs:
        /// one pair per joined end, at most two pairs. WallEndShape clears it before each rebuild.
        /// DispConnectLine reads pair 1 from indices 0–1 and pair 2 from indices 2–3.
        /// </summary>
        private List<BasePoint> ConnectList = new List<BasePoint>();

        /// <summary>
        /// Vertex count as read from a saved file. Load drives its read loop with it and afterwards
        /// resets it to PosList.Count, because dropped duplicate vertices can make the two differ.
        /// </summary>
        public int PosNum
        {
            get;
            set;
        }

        /// <summary>
        /// Starts with no vertices and DataKind 6. No case label in Disp, DispEdge or DragDisp
        /// matches 6, so a new element takes their default branch, which draws it as a polyline,
        /// until its kind is changed.
        /// </summary>
        public BaseLines()
        {
            ElemID = BaseDef.FIG_LINES;
            DataKind = 6;
            ElemName = "LINES";
            DispName = "";

            PosList.Clear();
            PosNum = PosList.Count;
            DisplayName = "連続線";
        }

        /// <summary>
        /// Lets the base class make the copy, then rebuilds the copy's vertex list from each
        /// vertex's own CreateCopy result rather than adding this element's BasePoint objects
        /// themselves.
        /// </summary>
        public override BaseElement CreateCopy()
        {
            BaseLines tWork = (BaseLines)base.CreateCopy();
            tWork.PosNum = PosList.Count;
            // Clearing first leaves only the vertex copies added below in the new object's list.
            tWork.PosList.Clear();
            for (int i = 0; i < tWork.PosNum; i++)
            {
                tWork.PosList.Add((BasePoint)PosList[i].CreateCopy());
            }

            return tWork;
        }

        /// <summary>
        /// Copies base data, then copies each source vertex into the matching existing entry of
        /// PosList. Entries are updated in place and none are added, so this list must already hold
        /// at least as many vertices as the source.
        /// </summary>
        public override void SetData(BaseElement srcElem, bool baseData = true)
        {
            base.SetData(srcElem, baseData);
            BaseLines lines = (BaseLines)srcElem;
            PosNum = lines.PosList.Count;
            for (int i = 0; i < lines.PosList.Count; i++)
            {
                PosList[i].SetData(lines.PosList[i], true);
            }
        }

        /// <summary>
        /// Builds a multi-line text dump: the base attributes, a header, the stored count PosNum,
        /// then each vertex's X and Y taken from PosList.
        /// </summary>
        public override string GetAttrToString()
        {
            string ret = "";
            ret += base.GetAttrToString();
            ret += "\n=====連続線クラス=====";
            ret += "\n頂点数 = " + PosNum;
            for (int i = 0; i < PosList.Count; i++)
            {
                ret += "\n頂点[" + i + "].X = " + PosList[i].X;
                ret += "\n頂点[" + i + "].Y = " + PosList[i].Y;
            }

            return ret;
        }

        /// <summary>
        /// Writes the vertex count, then one line per vertex with X and Y formatted with no
        /// decimals, so fractional coordinates are rounded on save. Load reads the same layout
        /// back. The descriptive header line appears only when FileSave reports that comments are
        /// enabled, and Load skips it by its leading #.
        /// </summary>
        public override bool SaveDetail(StreamWriter writer)
        {
            FileSave fs = new FileSave();
            if (fs.IsCommentWrite())
            {
                writer.WriteLine("#   連続線:頂点数,塗りつぶし有無,塗りつぶし色 次の行以降に頂点座標");
            }

            // The count comes from PosList.Count rather than PosNum, so the number written always
            // equals the number of vertex lines that follow.
            writer.WriteLine("{0}", PosList.Count);
            for (int i = 0; i < PosList.Count; i++)
            {
                writer.WriteLine("{0:F0},{1:F0}", PosList[i].X, PosList[i].Y);
            }

            return true;
        }

        /// <summary>
        /// Reads the block written by SaveDetail. Lines whose first character is # or a NUL
        /// character are skipped, the first remaining line gives the vertex count, and the next
        /// count lines give X,Y pairs. Any exception makes the whole load return false, for example
        /// a non-numeric field or an empty line, where Substring(0, 1) throws. Otherwise the result
        /// of LoadAttribute is returned.
        /// </summary>
        public override bool Load(ref StreamReader reader)
        {
            string data = "";
            int cntLine = 0;
            bool bRet = true;
            try
            {
                while ((data = reader.ReadLine()) != null)
                {
                    // Only the first character decides whether the line is a comment or data; data
                    // lines are split on commas below.
                    string type_data = data.Substring(0, 1);
                    if (type_data.CompareTo("\0") != 0 && type_data.CompareTo("#") != 0)
                    {
                        cntLine++;
                        string[] str = data.Split(",".ToCharArray());

                        if (cntLine == 1)
                        {
                            PosNum = int.Parse(str[0]);
                        }

                        if (cntLine >= 2 && cntLine <= 2 + PosNum - 1)
                        {
                            BasePoint wPos = new BasePoint(double.Parse(str[0]), double.Parse(str[1]));
                            bool bSame = false;
                            BaseGeo geo = new BaseGeo();
                            // A vertex that GetSamPoint matches to the previously kept vertex with
                            // tolerance 0.1 is not added, so runs of repeated points read from the
                            // file collapse into one.
                            if (PosList.Count > 0 && geo.GetSamPoint(PosList[PosList.Count - 1], wPos, 0.1) == 0)
                            {
                                bSame = true;
                            }

                            if (bSame == false)
                            {
                                PosList.Add(wPos);
                            }
                        }

                        // Stopping here matters because LoadAttribute continues on the same reader
                        // and must start at the line right after the last vertex.
                        if (cntLine == 2 + PosNum - 1)
                        {
                            break;
                        }
                    }
                }

                bRet = this.LoadAttribute(ref reader);

                // PosNum now follows the vertices actually kept. For example, a count of 3 with
                // one dropped duplicate ends with PosNum 2.
                if (PosNum != PosList.Count)
                {
                    PosNum = PosList.Count;
                }

                // Fewer than two vertices cannot form a segment. The element is flagged with
                // DataAbnormal but still loaded, and the method can still return true.
                if (PosNum < 2)
                {
                    DataAbnormal = true; // 不正エレメント
                }

                // Coordinate extents are updated from the loaded vertices. This runs after
                // LoadAttribute, so it is reached even when LoadAttribute returns false, as long
                // as nothing throws.
                Coord.GetMinMaxFromPointList(PosList);
            }
            catch
            {
                return false;
            }

            return bRet;
        }

        /// <summary>
        /// Appends "/ELEM:" after the base text, followed by the vertex count and each vertex as
        /// X,Y rounded to whole numbers. Every pair is followed by a comma, so vertices (0,0) and
        /// (100,0) give "/ELEM:2,0,0,100,0,".
        /// </summary>
        public override string SaveLogTraceData()
        {
            string poslist = "";
            for (int i = 0; i < PosList.Count; i++)
            {
                poslist += string.Format("{0:F0},{1:F0},", PosList[i].X, PosList[i].Y);
            }

            return string.Format(
                                "{0}/ELEM:{1},{2}",
                                base.SaveLogTraceData(),
                                PosList.Count,
                                poslist);
        }

        /// <summary>
        /// Expects aryList[0] to hold the vertex count, with the coordinate pairs following from
        /// index 1. Example: a count of 2 sets pos_no to 4, so i takes 1 and 3 and reads X,Y from
        /// indices 1–2 and 3–4. The old vertices are cleared first, and PosNum is not changed here.
        /// </summary>
        public override void LoadLogTraceData(string[] aryList)
        {
            int pos_no = int.Parse(aryList[0]) * 2;

            PosList.Clear();
            for (int i = 1; i < 1 + pos_no; i += 2)
            {
                BasePoint pos = new BasePoint(double.Parse(aryList[i]),
                double.Parse(aryList[i + 1]));
                PosList.Add(pos);
            }
        }

        /// <summary>
        /// Chooses the drawing by DataKind and does nothing for a hidden layer. Wall kinds first
        /// set WallWidth (screen thickness of the band) and widthLine (outline stroke width) from
        /// LineWidth, because MakeWallShape, WallEndShape and DispConnectLine read these fields
        /// rather than parameters. Kinds not listed, including 23 and 24, go to DispLine.
        /// </summary>
        public override void Disp()
        {
            if (this.LayerShow == false)
            {
                return;
            }

            switch (DataKind)
            {
            case 25: // ヘーベルパネル
                // Kind 25 uses the whole LineWidth as the wall width and a fixed 1 for the outline
                // stroke, and draws no joint lines.
                this.WallWidth = (int)Math.Round(this.LineWidth * Coord.GetScale());
                this.widthLine = 1; // 芯外側の線幅(mm)
                this.DispWall();
                return;
            case 21: // 塗りつぶしあり
            case 22: // 塗りつぶしなし
            case 520:
                // The low 16 bits give the wall width, scaled to the screen and rounded; the high
                // 16 bits give the outline width. Example: LineWidth 0x00030064 at scale 0.5 gives
                // WallWidth round(100 × 0.5) = 50 and widthLine 3. A zero high part falls back to
                // 1.
                this.WallWidth = (int)Math.Round((this.LineWidth & 0xFFFF) * Coord.GetScale());
                this.widthLine = (this.LineWidth >> 16) & 0xFFFF; // 芯外側の線幅(mm)
                if (this.widthLine == 0)
                {
                    this.widthLine = 1;
                }
                // DispWall must run first. It calls WallEndShape, which refills ConnectList, and
                // the two joint lines drawn next read that list.
                this.DispWall();
                this.DispConnectLine(1);
                this.DispConnectLine(2);
                return;
            case 23:
            case 24:
            default:
                this.DispLine();
                return;
            }
        }

        /// <summary>
        /// Draws one of two passes for band-style walls, chosen by mode and kept in WallMode. False
        /// draws the full-width outline polygon; true draws a fill polygon narrowed by the outline
        /// width. Kinds 21, 500, 510, 520 and 530 take this route. Every other kind, 22 included,
        /// goes to DispLine.
        /// </summary>
        public override void DispEdge(bool mode)
        {
            WallMode = mode;
            switch (DataKind)
            {
            case 21: // 塗りつぶしあり
            case 500:
            case 510:
            case 520:
            case 530:
                this.WallWidth = (int)Math.Round((this.LineWidth & 0xFFFF) * Coord.GetScale());
                this.widthLine = (this.LineWidth >> 16) & 0xFFFF; // 芯外側の線幅(mm)
                if (this.widthLine == 0)
                {
                    this.widthLine = 1;
                }

                // In the fill pass the band is reduced by widthLine. Example: low 16 bits of 100
                // at scale 0.5 give 50, and with widthLine 3 the fill band is 47 wide.
                if (WallMode == true)
                {
                    this.WallWidth = (int)Math.Round((this.LineWidth & 0xFFFF) * Coord.GetScale()) - this.widthLine;
                }
                else
                {
                    this.WallWidth = (int)Math.Round((this.LineWidth & 0xFFFF) * Coord.GetScale());
                }

                // A fill band that shrinks to zero or below is not drawn, for example a width of 2
                // minus widthLine 3. The outline pass is drawn at any width.
                if (this.WallWidth > 0 || (WallMode == false))
                {
                    this.DispWallEdge();
                }

                // Joint lines are skipped for bands of width 1 or less. When they are drawn,
                // DispWallEdge has just refilled ConnectList through WallEndShape, so they use
                // this pass's joints.
                if (this.WallWidth > 1)
                {
                    this.DispConnectLine(1);
                    this.DispConnectLine(2);
                }
                break;

            default:
                this.DispLine();
                break;
            }
        }

        /// <summary>
        /// Draws the vertices as one open WPF Path. The first vertex becomes the figure's start
        /// point and all later vertices go into a single PolyLineSegment, so n vertices draw n - 1
        /// joined segments. Drawing is skipped when Coord.CheckDrawing rejects the bounding box.
        /// Any exception leaves DispName empty instead of propagating.
        /// </summary>
        private void DispLine()
        {
            try
            {
                BasePoints RectArea = this.GetRectArea();
                if (Coord.CheckDrawing(RectArea.point1, RectArea.point2) == false)
                {
                    return;
                }

                List<UnitPoint> rPosList = new List<UnitPoint>();
                for (int i = 0; i < PosList.Count; i++)
                {
                    rPosList.Add(new UnitPoint(PosList[i].X, PosList[i].Y));
                }

                Path myPath = new Path();
                PathGeometry myPathGeometry = new PathGeometry();
                PathFigure myPathFigure = new PathFigure();
                PathSegmentCollection myPathSegmentCollection = new PathSegmentCollection();
                PolyLineSegment myArcSegment = new PolyLineSegment();
                PointCollection myPointCollection = new PointCollection();

                // Vertex 0 only sets the start point; every later vertex is appended, and the
                // segment draws straight lines through them in list order.
                for (int i = 0; i < rPosList.Count; i++)
                {
                    if (i == 0)
                    {
                        myPathFigure.StartPoint = new Point(rPosList[i].X, rPosList[i].Y);
                    }
                    else
                    {
                        myPointCollection.Add(new Point(rPosList[i].X, rPosList[i].Y));
                    }
                }

                myArcSegment.Points = myPointCollection; // 始点以外の座標
                myPathSegmentCollection.Add(myArcSegment);
                myPathFigure.Segments = myPathSegmentCollection;
                myPathGeometry.Figures.Add(myPathFigure);
                myPath.Data = myPathGeometry;

                // For EL_WALL the stroke is black, its thickness is WallWidth as set by the
                // caller, and no dash pattern is applied. Other kinds use LineColor, LineWidth
                // and, when LineType is non-zero, the dash pattern from LinePattern.
                if (this.DataKind == BaseDef.EL_WALL) // ヘーベルパネル
                {
                    myPath.Stroke = new SolidColorBrush(System.Windows.Media.Colors.Black);
                }
                else
                {
                    myPath.Stroke = new SolidColorBrush(new ColorConvert().Colorref2Color((int)this.LineColor));
                }

                // Grayscale palette mode overrides the colour chosen above with black.
                if (PaletteManager.MainPalette_Grayscale == 1)
                {
                    myPath.Stroke = new SolidColorBrush(System.Windows.Media.Colors.Black);
                }

                if (this.DataKind == BaseDef.EL_WALL) // ヘーベルパネル
                {
                    myPath.StrokeThickness = (double)this.WallWidth;
                }
                else
                {
                    myPath.StrokeThickness = (double)this.LineWidth;
                }

                if (this.DataKind != BaseDef.EL_WALL) // ヘーベルパネル
                {
                    if (this.LineType != 0)
                    {
                        DoubleCollection myDoubleCollection = LinePattern.MakeLinePattern(this.LineType);
                        myPath.StrokeDashArray = myDoubleCollection;
                    }
                }

                // The shape is named ElemName + ElemNo, and that name is stored in DispName so
                // UnDisp can later find and remove this Path by name.
                myPath.Name = ElemName + ElemNo;
                this.DispName = myPath.Name;
                myPath.IsHitTestVisible = false;

                this.GetInkP().Children.Add(myPath);
            }
            catch
            {
                this.DispName = "";
            }
        }

        /// <summary>
        /// Draws the wall band as one filled Polygon. MakeWallShape gives the raw outline, and only
        /// when it succeeds does WallEndShape reshape the ends to meet neighbouring walls. On
        /// failure the raw points, possibly a single point, are drawn as they are.
        /// </summary>
        private void DispWall()
        {
            try
            {
                BasePoints RectArea = this.GetRectArea();
                if (Coord.CheckDrawing(RectArea.point1, RectArea.point2) == false)
                {
                    return;
                }

                List<BasePoint> wPosList = new List<BasePoint>();
                List<BasePoint> WallPostList = new List<BasePoint>();
                if (this.MakeWallShape(ref wPosList))
                {
                    this.WallEndShape(wPosList, ref WallPostList);
                }
                else
                {
                    for (int i = 0; i < wPosList.Count; i++)
                    {
                        WallPostList.Add(new BasePoint(wPosList[i].X, wPosList[i].Y));
                    }
                }

                List<UnitPoint> WallPost = new List<UnitPoint>();
                for (int i = 0; i < WallPostList.Count; i++)
                {
                    WallPost.Add(new UnitPoint(WallPostList[i].X, WallPostList[i].Y));
                }

                Polygon myPolygon = new Polygon();

                for (int i = 0; i < WallPost.Count; i++)
                {
                    myPolygon.Points.Add(new Point(WallPost[i].X, WallPost[i].Y));
                }

                // EL_WALL takes both its stroke colour and its fill colour from the
                // WALL/WallThickTypeWall setting, so the band is a solid block in that colour with
                // a 1-wide edge. Other kinds stroke in LineColor at widthLine.
                int StructureColor = 0;
                if (this.DataKind == BaseDef.EL_WALL) // ヘーベルパネル
                {
                    StructureColor = (int)XmlInstance.XmlConfig.GetDatumDecimal("WALL", "WallThickTypeWall", 0);
                    myPolygon.Stroke = new SolidColorBrush(new ColorConvert().Colorref2Color(StructureColor));
                }
                else
                {
                    myPolygon.Stroke = new SolidColorBrush(new ColorConvert().Colorref2Color((int)this.LineColor));
                }

                if (PaletteManager.MainPalette_Grayscale == 1)
                {
                    myPolygon.Stroke = new SolidColorBrush(System.Windows.Media.Colors.Black);
                }

                if (this.DataKind == BaseDef.EL_WALL) // ヘーベルパネル
                {
                    myPolygon.StrokeThickness = 1; // 芯外側の線幅(mm)
                }
                else
                {
                    myPolygon.StrokeThickness = this.widthLine;
                }

                // Dashes apply only to EL_KWALL, EL_SWALL and EL_HANGAR_PIPE, and only when
                // LineType is non-zero.
                if ((this.DataKind == BaseDef.EL_KWALL) || (this.DataKind == BaseDef.EL_SWALL) || (this.DataKind == BaseDef.EL_HANGAR_PIPE))
                {
                    if (this.LineType != 0)
                    {
                        DoubleCollection myDoubleCollection = LinePattern.MakeLinePattern(this.LineType);
                        myPolygon.StrokeDashArray = myDoubleCollection;
                    }
                }

                // The corner style comes from the FIGURE/StrokeLineJoin setting. Any value other
                // than Bevel or Round, including a missing value, gives Miter.
                string wStr = XmlInstance.XmlConfig.GetDatumString("FIGURE", "StrokeLineJoin", "Miter");
                if (wStr == "Bevel")
                {
                    myPolygon.StrokeLineJoin = PenLineJoin.Bevel;
                }
                else if (wStr == "Round")
                {
                    myPolygon.StrokeLineJoin = PenLineJoin.Round;
                }
                else
                {
                    myPolygon.StrokeLineJoin = PenLineJoin.Miter;
                }

                // EL_KWALL fills white and EL_SWALL gets no fill. Other kinds keep the Polygon's
                // default fill, and grayscale mode then forces white for every kind.
                if (this.DataKind == BaseDef.EL_WALL) // ヘーベルパネル
                {
                    myPolygon.Fill = new SolidColorBrush(new ColorConvert().Colorref2Color(StructureColor));
                }
                else if (this.DataKind == BaseDef.EL_KWALL) // 塗りつぶしあり
                {
                    myPolygon.Fill = new SolidColorBrush(System.Windows.Media.Colors.White);
                }
                else if (this.DataKind == BaseDef.EL_SWALL) // 塗りつぶしなし
                {
                    myPolygon.Fill = null;
                }

                if (PaletteManager.MainPalette_Grayscale == 1)
                {
                    myPolygon.Fill = new SolidColorBrush(System.Windows.Media.Colors.White);
                }

                // With Nonzero, parts of the outline that overlap themselves stay filled, rather
                // than being cut out as they would be with EvenOdd.
                myPolygon.FillRule = FillRule.Nonzero;
                myPolygon.Name = ElemName + ElemNo;
                this.DispName = myPolygon.Name;
                myPolygon.IsHitTestVisible = false;

                this.GetInkP().Children.Add(myPolygon);
            }
            catch
            {
                DispName = "";
            }
        }

        /// <summary>
        /// Draws one pass of a two-pass wall with the same outline steps as DispWall, while
        /// WallMode sets the style. The outline pass is stroked at widthLine and named with the
        /// Outline suffix. The fill pass has no stroke and is named with the Fill suffix. Both
        /// polygons can sit on the panel together, and UnDispEdge can remove either one.
        /// </summary>
        private void DispWallEdge()
        {
            try
            {
                BasePoints RectArea = this.GetRectArea();
                if (Coord.CheckDrawing(RectArea.point1, RectArea.point2) == false)
                {
                    return;
                }

                List<BasePoint> wPosList = new List<BasePoint>();
                List<BasePoint> WallPostList = new List<BasePoint>();
                if (this.MakeWallShape(ref wPosList))
                {
                    this.WallEndShape(wPosList, ref WallPostList);
                }
                else
                {
                    for (int i = 0; i < wPosList.Count; i++)
                    {
                        WallPostList.Add(new BasePoint(wPosList[i].X, wPosList[i].Y));
                    }
                }

                List<UnitPoint> WallPost = new List<UnitPoint>();
                for (int i = 0; i < WallPostList.Count; i++)
                {
                    WallPost.Add(new UnitPoint(WallPostList[i].X, WallPostList[i].Y));
                }

                Polygon myPolygon = new Polygon();

                for (int i = 0; i < WallPost.Count; i++)
                {
                    myPolygon.Points.Add(new Point(WallPost[i].X, WallPost[i].Y));
                }

                // 輪郭色
                myPolygon.Stroke = new SolidColorBrush(Colors.Black); // 外側は黒線
                // The outline is black by default; EL_KWALL and EL_HANGAR_PIPE use their own
                // LineColor instead.
                if ((this.DataKind == BaseDef.EL_KWALL) || (this.DataKind == BaseDef.EL_HANGAR_PIPE))
                {
                    myPolygon.Stroke = new SolidColorBrush(new ColorConvert().Colorref2Color((int)this.LineColor));
                }

                // StructureColor stays 0 in this method, so the EL_WALL fill below uses that value
                // rather than the configured colour DispWall reads.
                int StructureColor = 0;
                if (WallMode == true)
                {
                    myPolygon.StrokeThickness = 0; // 輪郭線幅=0
                }
                else
                {
                    myPolygon.StrokeThickness = widthLine; // 輪郭線幅
                }

                // EL_SWALL always gets dash pattern 2 whatever its LineType. EL_KWALL and
                // EL_HANGAR_PIPE use LineType when it is non-zero.
                if (this.DataKind == BaseDef.EL_SWALL)
                {
                    DoubleCollection myDoubleCollection = LinePattern.MakeLinePattern(2);
                    myPolygon.StrokeDashArray = myDoubleCollection;
                }
                else if ((this.DataKind == BaseDef.EL_KWALL) || (this.DataKind == BaseDef.EL_HANGAR_PIPE))
                {
                    if (this.LineType != 0)
                    {
                        DoubleCollection myDoubleCollection = LinePattern.MakeLinePattern(this.LineType);
                        myPolygon.StrokeDashArray = myDoubleCollection;
                    }
                }

                string wStr = XmlInstance.XmlConfig.GetDatumString("FIGURE", "StrokeLineJoin", "Miter");
                if (wStr == "Bevel")
                {
                    myPolygon.StrokeLineJoin = PenLineJoin.Bevel;
                }
                else if (wStr == "Round")
                {
                    myPolygon.StrokeLineJoin = PenLineJoin.Round;
                }
                else
                {
                    myPolygon.StrokeLineJoin = PenLineJoin.Miter;
                }

                // The fill colour in the fill pass depends on the kind. EL_KWALL and EL_WHITE_WALL
                // fill white and EL_SWALL gets no fill. Structural walls use the
                // WALL/WallLineColorStructuralWall setting and partition walls the palette's
                // partition colour.
                if (WallMode == true)
                {
                    if (this.DataKind == BaseDef.EL_WALL) // ヘーベルパネル
                    {
                        myPolygon.Fill = new SolidColorBrush(new ColorConvert().Colorref2Color(StructureColor));
                    }
                    else if (this.DataKind == BaseDef.EL_KWALL) // 塗りつぶしあり
                    {
                        myPolygon.Fill = new SolidColorBrush(System.Windows.Media.Colors.White);
                    }
                    else if (this.DataKind == BaseDef.EL_SWALL) // 塗りつぶしなし
                    {
                        myPolygon.Fill = null;
                    }
                    else if (this.DataKind == BaseDef.EL_STRUCTURAL_WALL)
                    {
                        int wColor = (int)XmlInstance.XmlConfig.GetDatumDecimal("WALL", "WallLineColorStructuralWall", 0);
                        myPolygon.Fill = new SolidColorBrush(new ColorConvert().Colorref2Color(wColor));
                    }
                    else if (this.DataKind == BaseDef.EL_PARTITION_WALL)
                    {
                        int wColor = PaletteManager.WallLineColor_PartitionWall;
                        myPolygon.Fill = new SolidColorBrush(new ColorConvert().Colorref2Color(wColor));
                    }
                    else if (this.DataKind == BaseDef.EL_WHITE_WALL)
                    {
                        myPolygon.Fill = new SolidColorBrush(System.Windows.Media.Colors.White);
                    }

                    // Grayscale mode replaces the fill with black or white. Elements for which
                    // IsWallElement3 holds go white only when LineColor is white. The rest go
                    // white when LineWidth exceeds 65536, that is, when the high 16 bits are
                    // non-zero and the value is not exactly 0x00010000. Example: 0x00010064 gives
                    // white and 0x00000064 gives black.
                    if (PaletteManager.MainPalette_Grayscale == 1)
                    {
                        if (this.IsWallElement3() == true)
                        {
                            if (new ColorConvert().Colorref2Color((int)this.LineColor) == System.Windows.Media.Colors.White)
                            {
                                myPolygon.Fill = new SolidColorBrush(System.Windows.Media.Colors.White);
                            }
                            else
                            {
                                myPolygon.Fill = new SolidColorBrush(System.Windows.Media.Colors.Black);
                            }
                        }
                        else
                        {
                            if (this.LineWidth > 65536)
                            {
                                myPolygon.Fill = new SolidColorBrush(System.Windows.Media.Colors.White);
                            }
                            else
                            {
                                myPolygon.Fill = new SolidColorBrush(System.Windows.Media.Colors.Black);
                            }
                        }

                    }
                }
                else
                {
                    // In the outline pass a solid line type fills the whole polygon black, while a
                    // dashed type leaves it hollow so only the dashed edge shows.
                    if (this.LineType == 0)
                    {
                        myPolygon.Fill = new SolidColorBrush(System.Windows.Media.Colors.Black);
                    }
                    else
                    {
                        myPolygon.Fill = null;
                    }
                }

                myPolygon.FillRule = FillRule.Nonzero; // 塗りつぶし
                if (WallMode == true)
                {
                    myPolygon.Name = ElemName + ElemNo + "Fill";
                }
                else
                {
                    myPolygon.Name = ElemName + ElemNo + "Outline";
                }

                // DispName gets the name without the Fill or Outline suffix, so UnDisp and
                // UnDispEdge can rebuild both suffixed names from it.
                this.DispName = ElemName + ElemNo;
                this.GetInkP().Children.Add(myPolygon);
            }
            catch
            {
                DispName = "";
            }
        }

        /// <summary>
        /// Draws the seam between two joined walls as a single Line between one joint pair in
        /// ConnectList. Count 1 uses points 0 and 1 and needs at least two points; count 2 uses
        /// points 2 and 3 and only when exactly four are stored. The polygon built by WallEndShape
        /// has an edge between the same two points, so this line is drawn over that edge.
        /// </summary>
        private void DispConnectLine(int count)
        {
            try
            {
                if (this.ConnectList.Count == 0)
                {
                    return;
                }

                double posx1, posy1, posx2, posy2;
                if ((count == 1) && (ConnectList.Count >= 2))
                {
                    posx1 = ConnectList[0].X;
                    posy1 = ConnectList[0].Y;
                    posx2 = ConnectList[1].X;
                    posy2 = ConnectList[1].Y;
                }
                else if ((count == 2) && (ConnectList.Count == 4))
                {
                    posx1 = ConnectList[2].X;
                    posy1 = ConnectList[2].Y;
                    posx2 = ConnectList[3].X;
                    posy2 = ConnectList[3].Y;
                }
                else
                {
                    return;
                }

                // A joint line outside the visible drawing area, or with any NaN coordinate, is
                // skipped without drawing.
                if (Coord.CheckDrawing(posx1, posy1, posx2, posy2) == false)
                {
                    return;
                }

                if ((double.IsNaN(posx1) == true) || (double.IsNaN(posy1) == true) ||
                    (double.IsNaN(posx2) == true) || (double.IsNaN(posy2) == true))
                {
                    return;
                }

                UnitPoint wPos = new UnitPoint(posx1, posy1);
                UnitPoint wPos2 = new UnitPoint(posx2, posy2);
                BaseGeo geo = new BaseGeo();
                // Both ends are pulled in by half the outline width along the line. Example:
                // points (0,0) and (10,0) with widthLine 2 and a line angle of 0 give a line from
                // (1,0) to (9,0).
                double ang = geo.GetLineAngle((BasePoint)wPos, (BasePoint)wPos2);
                wPos.X = wPos.X + (widthLine / 2.0) * Math.Cos(ang);
                wPos2.X = wPos2.X - (widthLine / 2.0) * Math.Cos(ang);
                wPos.Y = wPos.Y + (widthLine / 2.0) * Math.Sin(ang);
                wPos2.Y = wPos2.Y - (widthLine / 2.0) * Math.Sin(ang);

                Line wLine = new Line();
                wLine.X1 = wPos.X;
                wLine.Y1 = wPos.Y;
                wLine.X2 = wPos2.X;
                wLine.Y2 = wPos2.Y;

                // The stroke colour matches the kind's fill: partition and structural walls use
                // their fill colours and every other kind uses white. Grayscale mode uses the same
                // LineWidth > 65536 rule as DispWallEdge.
                if (this.DataKind == BaseDef.EL_PARTITION_WALL) // 間仕切壁
                {
                    int wColor = PaletteManager.WallLineColor_PartitionWall;
                    wLine.Stroke = new SolidColorBrush(new ColorConvert().Colorref2Color(wColor));
                }
                else if (this.DataKind == BaseDef.EL_STRUCTURAL_WALL) // 躯体壁
                {
                    int wColor = (int)XmlInstance.XmlConfig.GetDatumDecimal("WALL", "WallLineColorStructuralWall", 0);
                    wLine.Stroke = new SolidColorBrush(new ColorConvert().Colorref2Color(wColor));
                }
                else if (this.DataKind == BaseDef.EL_WHITE_WALL) // １プラン
                {
                    wLine.Stroke = new SolidColorBrush(System.Windows.Media.Colors.White);
                }
                else
                {
                    wLine.Stroke = new SolidColorBrush(System.Windows.Media.Colors.White);
                }

                if (PaletteManager.MainPalette_Grayscale == 1)
                {
                    if (this.LineWidth > 65536)
                    {
                        wLine.Stroke = new SolidColorBrush(System.Windows.Media.Colors.White);
                    }
                    else
                    {
                        wLine.Stroke = new SolidColorBrush(System.Windows.Media.Colors.Black);
                    }
                }

                wLine.StrokeThickness = 1;
                // The final thickness is 1.5 times the outline width, so it is wider than the
                // polygon edge that DispWallEdge strokes at widthLine along the same two points.
                wLine.StrokeThickness = widthLine * 1.5;
                // The line is named with CONNECT1 or CONNECT2 after the element name, matching the
                // names UnDisp removes.
                wLine.Name = ElemName + ElemNo + "CONNECT" + count;
                wLine.IsHitTestVisible = false;
                this.GetInkP().Children.Add(wLine);
            }
            catch
            {
                DispName = "";
            }
        }

        /// <summary>
        /// Preview while dragging. It unpacks LineWidth like Disp, but draws with the drag colour,
        /// width and dash from settings. Kinds 25, 500, 510 and 530 use the whole LineWidth with an
        /// outline width of 1, while 21, 22 and 520 unpack the high and low halves.
        /// </summary>
        public override void DragDisp()
        {
            switch (DataKind)
            {
            case 25: // ヘーベルパネル
            case 500:
            case 510:
            case 530:
                this.WallWidth = (int)Math.Round(this.LineWidth * Coord.GetScale());
                this.widthLine = 1; // 芯外側の線幅(mm)
                this.DragDispWall();
                return;
            case 21: // 塗りつぶしあり
            case 22: // 塗りつぶしなし
            case 520:
                this.WallWidth = (int)Math.Round((this.LineWidth & 0xFFFF) * Coord.GetScale());
                this.widthLine = (this.LineWidth >> 16) & 0xFFFF; // 芯外側の線幅(mm)
                if (this.widthLine == 0)
                {
                    this.widthLine = 1;
                }
                this.DragDispWall();
                return;
            case 23:
            case 24:
            default:
                this.DragDispLine();
                return;
            }
        }

        /// <summary>
        /// Uses the same open-path construction as DispLine, but takes its colour, width and dash
        /// from the Maintenance drag settings. The dash setting defaults to pattern 2, and the
        /// width setting to 1.
        /// </summary>
        private void DragDispLine()
        {
            try
            {
                BasePoints RectArea = this.GetRectArea();
                if (Coord.CheckDrawing(RectArea.point1, RectArea.point2) == false)
                {
                    return;
                }

                List<UnitPoint> rPosList = new List<UnitPoint>();
                for (int i = 0; i < PosList.Count; i++)
                {
                    rPosList.Add(new UnitPoint(PosList[i].X, PosList[i].Y));
                }

                Path myPath = new Path();
                PathGeometry myPathGeometry = new PathGeometry();
                PathFigure myPathFigure = new PathFigure();
                PathSegmentCollection myPathSegmentCollection = new PathSegmentCollection();
                PolyLineSegment myArcSegment = new PolyLineSegment();
                PointCollection myPointCollection = new PointCollection();

                for (int i = 0; i < PosList.Count; i++)
                {
                    if (i == 0)
                    {
                        myPathFigure.StartPoint = new Point(rPosList[i].X, rPosList[i].Y);
                    }
                    else
                    {
                        myPointCollection.Add(new Point(rPosList[i].X, rPosList[i].Y));
                    }
                }

                myArcSegment.Points = myPointCollection; // 始点以外の座標
                myPathSegmentCollection.Add(myArcSegment);
                myPathFigure.Segments = myPathSegmentCollection;
                myPathGeometry.Figures.Add(myPathFigure);
                myPath.Data = myPathGeometry;

                int DragColor = (int)XmlInstance.XmlConfig.GetDatumDecimal("Maintenance", "DragLineColor", 0);
                // Trace mode swaps in its own drag colour; the width and dash still come from the
                // Maintenance section.
                if (PaletteManager.TraceModePalette_TraceMode)
                {
                    DragColor = (int)XmlInstance.XmlConfig.GetDatumDecimal("TRACE", "TraceDragLineColor", 0);
                }

                myPath.Stroke = new SolidColorBrush(new ColorConvert().Colorref2Color(DragColor));
                myPath.StrokeThickness = (double)XmlInstance.XmlConfig.GetDatumDecimal("Maintenance", "DragLineWidht", 1);
                DoubleCollection myDoubleCollection = LinePattern.MakeLinePattern((int)XmlInstance.XmlConfig.GetDatumDecimal("Maintenance", "DragLineType", 2));
                myPath.StrokeDashArray = myDoubleCollection;
                myPath.Name = ElemName + ElemNo;
                this.DispName = myPath.Name;
                myPath.IsHitTestVisible = false;
                this.GetInkP().Children.Add(myPath);
            }
            catch
            {
                this.DispName = "";
            }
        }

        /// <summary>
        /// Builds the same joined outline as DispWall, including the WallEndShape step that
        /// rewrites ConnectList. It strokes the outline with the drag colour, width and dash
        /// settings and sets no fill.
        /// </summary>
        private void DragDispWall()
        {
            try
            {
                BasePoints RectArea = this.GetRectArea();
                if (Coord.CheckDrawing(RectArea.point1, RectArea.point2) == false)
                {
                    return;
                }

                List<BasePoint> wPosList = new List<BasePoint>();
                List<BasePoint> WallPostList = new List<BasePoint>();
                if (this.MakeWallShape(ref wPosList))
                {
                    this.WallEndShape(wPosList, ref WallPostList);
                }
                else
                {
                    for (int i = 0; i < wPosList.Count; i++)
                    {
                        WallPostList.Add(new BasePoint(wPosList[i].X, wPosList[i].Y));
                    }
                }

                List<UnitPoint> WallPost = new List<UnitPoint>();
                for (int i = 0; i < WallPostList.Count; i++)
                {
                    WallPost.Add(new UnitPoint(WallPostList[i].X, WallPostList[i].Y));
                }

                Polygon myPolygon = new Polygon();

                for (int i = 0; i < WallPost.Count; i++)
                {
                    myPolygon.Points.Add(new Point(WallPost[i].X, WallPost[i].Y));
                }

                int DragColor = (int)XmlInstance.XmlConfig.GetDatumDecimal("Maintenance", "DragLineColor", 0);
                if (PaletteManager.TraceModePalette_TraceMode)
                {
                    DragColor = (int)XmlInstance.XmlConfig.GetDatumDecimal("TRACE", "TraceDragLineColor", 0);
                }

                myPolygon.Stroke = new SolidColorBrush(new ColorConvert().Colorref2Color(DragColor));

                myPolygon.StrokeThickness = (double)XmlInstance.XmlConfig.GetDatumDecimal("Maintenance", "DragLineWidht", 1);
                DoubleCollection myDoubleCollection = LinePattern.MakeLinePattern((int)XmlInstance.XmlConfig.GetDatumDecimal("Maintenance", "DragLineType", 2));
                myPolygon.StrokeDashArray = myDoubleCollection;
                myPolygon.Name = ElemName + ElemNo;
                this.DispName = myPolygon.Name;
                myPolygon.IsHitTestVisible = false;
                this.GetInkP().Children.Add(myPolygon);
            }
            catch
            {
                DispName = "";
            }
        }

        public override void Echo()
        {
            base.EchoRect();
        }

        /// <summary>
        /// Shifts every vertex by a screen offset converted to unit length. X is added but Y is
        /// subtracted, so a positive vectY moves vertices towards smaller Y, unlike the snap-based
        /// overload below, which adds both.
        /// </summary>
        public override void Move(double vectX, double vectY)
        {
            for (int i = 0; i < PosList.Count; i++)
            {
                PosList[i].X = PosList[i].X + Coord.ConvToUnitLength(vectX);
                PosList[i].Y = PosList[i].Y - Coord.ConvToUnitLength(vectY);
            }
        }

        /// <summary>
        /// Moves every vertex by the difference between the snapped start point and the snap
        /// target, so the element keeps its offset to the grabbed point. Example: from snapping to
        /// (100,200) and to at (130,180) move every vertex by (30,-20).
        /// </summary>
        public override void Move(DispPoint from, SnapPoint to)
        {
            double x1 = Coord.ConvSnap(from.X), y1 = Coord.ConvSnap(from.Y);
            double vectorX = to.X - x1, vectorY = to.Y - y1;

            for (int i = 0; i < PosList.Count; i++)
            {
                PosList[i].X = PosList[i].X + vectorX;
                PosList[i].Y = PosList[i].Y + vectorY;
            }
        }

        /// <summary>
        /// Finds which corner of the bounding box pos1 grabs, with corners ordered (x1,y1),
        /// (x1,y2), (x2,y2), (x2,y1). Types 2 to 5 match these in order and set the vector to the
        /// snap target minus that corner. Any other type leaves vectX and vectY untouched. Example:
        /// box (0,0)-(100,50), type 4 and target (120,60) give a vector of (20,10).
        /// </summary>
        public override int GetVertexType(DispPoint pos1, SnapPoint pos2, ref double vectX, ref double vectY)
        {
            BasePoints rect = GetRectArea();
            double x1, y1, x2, y2;
            x1 = rect.point1.X;
            y1 = rect.point1.Y;
            x2 = rect.point2.X;
            y2 = rect.point2.Y;
            int type = Coord.GetVertexType(
                       new List<BasePoint>() {
                            new BasePoint(x1, y1), new BasePoint(x1, y2),
                            new BasePoint(x2, y2), new BasePoint(x2, y1)
                       },
                       pos1);
            switch (type)
            {
                case 2:
                    vectX = pos2.X - x1; vectY = pos2.Y - y1;
                    break;
                case 3:
                    vectX = pos2.X - x1; vectY = pos2.Y - y2;
                    break;
                case 4:
                    vectX = pos2.X - x2; vectY = pos2.Y - y2;
                    break;
                case 5:
                    vectX = pos2.X - x2; vectY = pos2.Y - y1;
                    break;
            }

            return type;
        }

        /// <summary>
        /// Takes the bounding box before any vertex moves and passes it to MoveVertexGroup, which
        /// computes each vertex's new position against that old box.
        /// </summary>
        public override void MoveVertex(DispPoint pos1, SnapPoint pos2)
        {
            BasePoints rect = GetRectArea();
            double x1, y1, x2, y2;
            double vectX, vectY;
            x1 = rect.point1.X;
            y1 = rect.point1.Y;
            x2 = rect.point2.X;
            y2 = rect.point2.Y;
            vectX = vectY = 0;
            int posNum = GetVertexType(pos1, pos2, ref vectX, ref vectY);
            MoveVertexGroup(vectX, vectY, posNum, x1, y1, x2, y2);
        }

        /// <summary>
        /// Same as the overload above, but for a vector and corner type already computed by the
        /// caller.
        /// </summary>
        public override void MoveVertex(double vectX, double vectY, int posNum)
        {
            BasePoints rect = GetRectArea();
            double x1, y1, x2, y2;
            x1 = rect.point1.X;
            y1 = rect.point1.Y;
            x2 = rect.point2.X;
            y2 = rect.point2.Y;
            MoveVertexGroup(vectX, vectY, posNum, x1, y1, x2, y2);
        }

        /// <summary>
        /// Moves each vertex through Coord.CalcDeformationVolumeX and Y, using the same type and
        /// box for every vertex. The box must be the one from before the move: PosList changes
        /// while the loop runs, so a fresh GetRectArea would give different bounds.
        /// </summary>
        public override void MoveVertexGroup(
            double vectX, double vectY, int posNum, double x1, double y1, double x2, double y2)
        {
            bool bRet1 = false, bRet2 = false;
            for (int i = 0; i < PosList.Count; i++)
            {
                double tmpx = PosList[i].X, tmpy = PosList[i].Y;

                tmpx = Coord.CalcDeformationVolumeX(
                        vectX, posNum, x1, x2, tmpx, ref bRet1);
                tmpy = Coord.CalcDeformationVolumeY(
                        vectY, posNum, y1, y2, tmpy, ref bRet2);
                PosList[i].X = tmpx;
                PosList[i].Y = tmpy;
            }
        }

        /// <summary>
        /// Works like GetVertexType but for box edges. Types 10 and 11 move only X, measured from
        /// x1 or x2; types 12 and 13 move only Y, measured from y2 or y1; the other axis is set to
        /// 0. Example: box (0,0)-(100,50), type 11 and target (140,30) give (40,0).
        /// </summary>
        public override int GetSideType(DispPoint pos1, SnapPoint pos2, ref double vectX, ref double vectY)
        {
            BasePoints rect = GetRectArea();
            double x1, y1, x2, y2;
            x1 = rect.point1.X;
            y1 = rect.point1.Y;
            x2 = rect.point2.X;
            y2 = rect.point2.Y;
            int type = Coord.GetSideType(
                       new List<BasePoint>() {
                            new BasePoint(x1, y1), new BasePoint(x1, y2),
                            new BasePoint(x2, y2), new BasePoint(x2, y1)
                       },
                       (BasePoint)pos1, (BasePoint)pos2);
            switch (type)
            {
                case 10:
                    vectX = pos2.X - x1; vectY = 0;
                    break;
                case 11:
                    vectX = pos2.X - x2; vectY = 0;
                    break;
                case 12:
                    vectX = 0; vectY = pos2.Y - y2;
                    break;
                case 13:
                    vectX = 0; vectY = pos2.Y - y1;
                    break;
            }

            return type;
        }

        /// <summary>
        /// Side version of MoveVertex: the box is taken before any change and passed, with the side
        /// type, to MoveSideGroup.
        /// </summary>
        public override void MoveSide(DispPoint pos1, SnapPoint pos2)
        {
            BasePoints rect = GetRectArea();
            double x1, y1, x2, y2;
            double vectX, vectY;
            x1 = rect.point1.X;
            y1 = rect.point1.Y;
            x2 = rect.point2.X;
            y2 = rect.point2.Y;
            vectX = vectY = 0;
            int posNum = GetSideType(pos1, pos2, ref vectX, ref vectY);
            MoveSideGroup(vectX, vectY, posNum, x1, y1, x2, y2);
        }

        public override void MoveSide(double vectX, double vectY, int posNum)
        {
            BasePoints rect = GetRectArea();
            double x1, y1, x2, y2;
            x1 = rect.point1.X;
            y1 = rect.point1.Y;
            x2 = rect.point2.X;
            y2 = rect.point2.Y;
            MoveSideGroup(vectX, vectY, posNum, x1, y1, x2, y2);
        }

        /// <summary>
        /// Applies the same per-vertex deformation as MoveVertexGroup. The side type passed in
        /// selects the edge, and GetSideType has already left one of the two vectors at 0.
        /// </summary>
        public override void MoveSideGroup(double vectX, double vectY, int posNum, double x1, double y1, double x2, double y2)
        {
            bool bRet1 = false, bRet2 = false;
            for (int i = 0; i < PosList.Count; i++)
            {
                double tmpx = PosList[i].X, tmpy = PosList[i].Y;

                tmpx = Coord.CalcDeformationVolumeX(
                        vectX, posNum, x1, x2, tmpx, ref bRet1);
                tmpy = Coord.CalcDeformationVolumeY(
                        vectY, posNum, y1, y2, tmpy, ref bRet2);
                PosList[i].X = tmpx;
                PosList[i].Y = tmpy;
            }
        }

        /// <summary>
        /// Removes every shape this element may have added under a name. That covers the Path (line
        /// style) or Polygon (wall style) named exactly unDispName, the two joint lines with
        /// CONNECT1 and CONNECT2 suffixes, and the Outline and Fill polygons. Names not found on
        /// the panel are ignored, and an empty name removes nothing.
        /// </summary>
        public override void UnDisp(string unDispName)
        {
            String wStr = "";

            if (unDispName.Equals("") == false)
            {
                // The as-casts stop a Path lookup from removing a Polygon of the same name and the
                // reverse, since the line and wall styles both use the bare name.
                Path wPath = LogicalTreeHelper.FindLogicalNode(this.GetInkP(), unDispName) as Path;
                if (wPath != null)
                {
                    this.GetInkP().Children.Remove(wPath);
                }
            }

            if (unDispName.Equals("") == false)
            {
                Polygon wPolygon = LogicalTreeHelper.FindLogicalNode(this.GetInkP(), unDispName) as Polygon;
                if (wPolygon != null)
                {
                    this.GetInkP().Children.Remove(wPolygon);
                }
            }

            // Joint lines carry the CONNECT1 and CONNECT2 suffixes; each is looked up and removed
            // when found.
            wStr = unDispName + "CONNECT1";
            if (unDispName.Equals("") == false)
            {
                Line wLine = LogicalTreeHelper.FindLogicalNode(this.GetInkP(), wStr) as Line;
                if (wLine != null)
                {
                    this.GetInkP().Children.Remove(wLine);
                }
            }

            wStr = unDispName + "CONNECT2";
            if (unDispName.Equals("") == false)
            {
                Line wLine = LogicalTreeHelper.FindLogicalNode(this.GetInkP(), wStr) as Line;
                if (wLine != null)
                {
                    this.GetInkP().Children.Remove(wLine);
                }
            }

            // The Outline and Fill polygons come from DispEdge's two passes.
            wStr = unDispName + "Outline";
            if (unDispName.Equals("") == false)
            {
                Polygon wPolygon = LogicalTreeHelper.FindLogicalNode(this.GetInkP(), wStr) as Polygon;
                if (wPolygon != null)
                {
                    this.GetInkP().Children.Remove(wPolygon);
                }
            }

            wStr = unDispName + "Fill";
            if (unDispName.Equals("") == false)
            {
                Polygon wPolygon = LogicalTreeHelper.FindLogicalNode(this.GetInkP(), wStr) as Polygon;
                if (wPolygon != null)
                {
                    this.GetInkP().Children.Remove(wPolygon);
                }
            }
        }

        /// <summary>
        /// Removes only one pass's polygon: the Fill polygon when mode is true and the Outline
        /// polygon otherwise, matching the names DispWallEdge gives. Joint lines are left for
        /// UnDisp.
        /// </summary>
        public override void UnDispEdge(string unDispName, bool mode)
        {
            String wStr = "";
            if (mode == true)
            {
                wStr = unDispName + "Fill";
            }
            else
            {
                wStr = unDispName + "Outline";
            }

            if (unDispName.Equals("") == false)
            {
                Polygon wPolygon = LogicalTreeHelper.FindLogicalNode(this.GetInkP(), wStr) as Polygon;
                if (wPolygon != null)
                {
                    this.GetInkP().Children.Remove(wPolygon);
                }
            }
        }

        /// <summary>
        /// Returns the minimum and maximum corners of the vertices. The seeds are the int range
        /// limits, so the first vertex always replaces them. With no vertices the seeds remain,
        /// giving a point1 greater than point2. Example: vertices (5,2) and (1,8) give (1,2) and
        /// (5,8).
        /// </summary>
        public override BasePoints GetRectArea()
        {
            double x1 = 2147483647, y1 = 2147483647, x2 = -2147483647 - 1, y2 = -2147483647 - 1;
            for (int i = 0; i < PosList.Count; i++)
            {
                if (PosList[i].X < x1)
                {
                    x1 = PosList[i].X;
                }

                if (PosList[i].Y < y1)
                {
                    y1 = PosList[i].Y;
                }

                if (PosList[i].X > x2)
                {
                    x2 = PosList[i].X;
                }

                if (PosList[i].Y > y2)
                {
                    y2 = PosList[i].Y;
                }
            }

            BasePoints ret = new BasePoints(new BasePoint(x1, y1),
                              new BasePoint(x2, y2));

            return ret;
        }

        /// <summary>
        /// True when GetSamPoint matches pos to any vertex with tolerance Coord.DIST; the first
        /// match ends the search.
        /// </summary>
        public override bool IsVertex(DispPoint pos)
        {
            BaseGeo geo = new BaseGeo();
            for (int i = 0; i < PosList.Count; i++)
            {
                if (geo.GetSamPoint((BasePoint)pos, PosList[i], Coord.DIST) == 0)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// For EL_KWALL, EL_WALL and EL_SWALL, tests pos against the raw band outline from
        /// MakeWallShape, without the end joins, using the WallWidth and WallMode left by the last
        /// draw. Results 1 and 2 from CheakAreaInOut count as a hit. Other kinds test each segment
        /// with GetLineLR.
        /// </summary>
        public override bool IsSidePoint(DispPoint pos)
        {
            BaseGeo geo = new BaseGeo();
            if ((this.DataKind == BaseDef.EL_KWALL) || (this.DataKind == BaseDef.EL_WALL) || (this.DataKind == BaseDef.EL_SWALL)) // ヘーベルパネル
            {
                List<BasePoint> wPosList = new List<BasePoint>();
                this.MakeWallShape(ref wPosList);
                int ret = geo.CheakAreaInOut(wPosList, pos, 0.01);
                if (ret == 1 || ret == 2)
                {
                    return true;
                }
            }
            else
            {
                // The loop runs to Count - 1 so each segment pairs PosList[i] with PosList[i + 1];
                // no closing segment is tested.
                for (int i = 0; i < PosList.Count - 1; i++)
                {
                    if (geo.GetLineLR(
                        new BasePoint(PosList[i].X, PosList[i].Y),
                        new BasePoint(PosList[i + 1].X, PosList[i + 1].Y),
                        (BasePoint)pos, true) == 0)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        // 削除対象の該当エレメント有無を判定(トラップ判定)
        public override bool TrapTest(BaseArea area)
        {
            // Returns false as soon as any vertex gets -1 or 0 from CheakAreaInOut against the
            // area's outline, so the element counts only when every vertex passes. An element with
            // no vertices passes.
            BaseGeo geo = new BaseGeo();
            for (int i = 0; i < PosList.Count; i++)
            {
                BasePoint pos = new BasePoint(PosList[i].X, PosList[i].Y);
                int ret = geo.CheakAreaInOut(area.PosList, pos, 0.0000001);
                if ((ret == -1) || (ret == 0))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Mode 0 mirrors every Y about vect, and any other mode mirrors every X. MirrorSub then
        /// runs for the same mode after the vertices have moved.
        /// </summary>
        public override void Mirror(int mode, double vect)
        {
            for (int i = 0; i < PosList.Count; i++)
            {
                if (mode == 0)
                {
                    PosList[i].Y = Coord.MirrorCalc(vect, PosList[i].Y);
                }
                else
                {
                    PosList[i].X = Coord.MirrorCalc(vect, PosList[i].X);
                }
            }

            this.MirrorSub(mode);
        }

        /// <summary>
        /// Rotates each vertex about pt by ang through GetRotePoint. The result is stored back into
        /// PosList because the call takes the point by ref and can hand back a different object.
        /// </summary>
        public override void Rotate(DispPoint pt, double ang)
        {
            BaseGeo wGeo = new BaseGeo();
            BasePoint wPos = new BasePoint();
            for (int i = 0; i < PosList.Count; i++)
            {
                wPos = PosList[i];
                wGeo.GetRotePoint(ref wPos, pt, ang);
                PosList[i] = wPos;
            }
        }

        /// <summary>
        /// Scales every vertex away from pBasePnt by dwScale. A zero factor is ignored because it
        /// would collapse all vertices onto the base point. Example: base (10,10), factor 2 and
        /// vertex (15,20) give (20,30); a negative factor also flips the shape through the base
        /// point.
        /// </summary>
        public override void ScalingElem(double dwScale, BasePoint pBasePnt)
        {
            if (dwScale == 0.0)
            {
                return;
            }

            for (int i = 0; i < PosList.Count; i++)
            {
                PosList[i].X = pBasePnt.X + (PosList[i].X - pBasePnt.X) * dwScale;
                PosList[i].Y = pBasePnt.Y + (PosList[i].Y - pBasePnt.Y) * dwScale;
            }
        }

        /// <summary>
        /// Wall kinds, as judged by IsWallElement1, are hit when pos falls in or on the raw band
        /// outline from MakeWallShape (results 1 or 2). Other kinds are hit when GetLineLR returns
        /// 0 for some segment.
        /// </summary>
        public override bool HitTest(DispPoint pos)
        {
            BaseGeo geo = new BaseGeo();
            if (this.IsWallElement1())
            {
                List<BasePoint> wPosList = new List<BasePoint>();
                this.MakeWallShape(ref wPosList);
                int ret = geo.CheakAreaInOut(wPosList, pos, 0.01);
                if (ret == 1 || ret == 2)
                {
                    return true;
                }
            }
            else
            {
                for (int i = 0; i < PosList.Count - 1; i++)
                {
                    if (geo.GetLineLR(
                        new BasePoint(PosList[i].X, PosList[i].Y),
                        new BasePoint(PosList[i + 1].X, PosList[i + 1].Y),
                        (BasePoint)pos, true) == 0)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Distance-based variant. For wall kinds, each segment gets the point GetVerticalLine
        /// gives for pos, and segments for which that call does not return 0 are passed over. When
        /// GetLineLR2 reports flag 2 or 3, that point is replaced by the segment's start or end
        /// vertex, and a hit needs it within dist of pos. Other kinds ignore dist.
        /// </summary>
        public override bool HitTest(DispPoint pos, double dist)
        {
            BaseGeo geo = new BaseGeo();
            if (this.IsWallElement1())
            {
                double dTemp = 0;
                for (int i = 0; i < PosList.Count - 1; i++)
                {
                    BasePoint pt = new BasePoint(0, 0);
                    if (geo.GetVerticalLine(new BasePoint(PosList[i].X, PosList[i].Y),
                                new BasePoint(PosList[i + 1].X, PosList[i + 1].Y),
                                (BasePoint)pos, ref pt, ref dTemp) == 0)
                    {
                        int flag = geo.GetLineLR2(new BasePoint(PosList[i].X, PosList[i].Y),
                                                new BasePoint(PosList[i + 1].X, PosList[i + 1].Y), pt);

                        if (flag == 2)
                        {
                            pt.X = PosList[i].X; pt.Y = PosList[i].Y;
                        }
                        else if (flag == 3)
                        {
                            pt.X = PosList[i + 1].X; pt.Y = PosList[i + 1].Y;
                        }

                        if (geo.GetLineLen(
                            (BasePoint)pos, pt) <= dist)
                        {
                            return true;
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < PosList.Count - 1; i++)
                {
                    if (geo.GetLineLR(
                        new BasePoint(PosList[i].X, PosList[i].Y),
                        new BasePoint(PosList[i + 1].X, PosList[i + 1].Y),
                        (BasePoint)pos, true) == 0)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Turns the centre line into a closed band outline with half-width po. Points run down one
        /// side from start to end, then back along the other side. With no near-reversals, n
        /// vertices give 2n points, and WallEndShape's Count / 2 indexing relies on that layout.
        /// One vertex, or a zero-length first segment, gives just the first vertex and false; a
        /// later zero-length segment returns false with a partial list.
        /// </summary>
        private bool MakeWallShape(ref List<BasePoint> lstPos)
        {
            BaseGeo geo = new BaseGeo();
            List<BasePoint> CrossPos = new List<BasePoint>();
            BasePoint wPos = new BasePoint();
            BasePoint wPos2 = new BasePoint();
            BasePoint wTmpPos = new BasePoint();
            double dAngle1 = 0;
            double dAngle2 = 0;
            // po is half the band width. Example: if ConvToUnitLength(WallWidth) gives 20, po is
            // 10 and the two sides lie 10 units either side of the centre line.
            double po = Coord.ConvToUnitLength(this.WallWidth) / 2;
            double xPos, yPos;

            if (PosList.Count == 1)
            {
                xPos = this.PosList[0].X;
                yPos = this.PosList[0].Y;
                lstPos.Add(new BasePoint(xPos, yPos));

                return false;
            }

            wPos = new BasePoint(PosList[0].X, PosList[0].Y);
            wPos2 = new BasePoint(PosList[1].X, PosList[1].Y);
            if (geo.GetSamPoint(wPos, wPos2, 0.0001) == 0)
            {
                xPos = this.PosList[0].X;
                yPos = this.PosList[0].Y;
                lstPos.Add(new BasePoint(xPos, yPos));

                return false;
            }

            // The first side uses the normal (-sin, cos). Example: vertices (0,0) and (100,0) with
            // angle 0 and po 10 give the start corner (0,10) here, later the end corners (100,10)
            // and (100,-10), and finally (0,-10).
            dAngle1 = geo.GetLineAngle(wPos, wPos2);

            // In the fill pass the start corner is first moved along the line by widthLine * 2 /
            // scale, so the fill band's end sits inside the outline band's end.
            if (WallMode == true)
            {
                double leng = this.widthLine * 2 / Coord.GetScale();
                double dPosX = this.PosList[0].X + Math.Cos(dAngle1) * leng;
                double dPosY = this.PosList[0].Y + Math.Sin(dAngle1) * leng;
                xPos = dPosX - Math.Sin(dAngle1) * po;
                yPos = dPosY + Math.Cos(dAngle1) * po;
            }
            else
            {
                xPos = this.PosList[0].X - Math.Sin(dAngle1) * po;
                yPos = this.PosList[0].Y + Math.Cos(dAngle1) * po;
            }

            lstPos.Add(new BasePoint(xPos, yPos));

            // Inner joints of the first side: for each vertex i + 1, the offset lines of the
            // segment before it and the segment after it are intersected.
            for (int i = 0; i < PosList.Count - 2; i++)
            {
                CrossPos.Clear();
                wPos = new BasePoint(PosList[i].X, PosList[i].Y);
                wPos2 = new BasePoint(PosList[i + 1].X, PosList[i + 1].Y);

                if (geo.GetSamPoint(wPos, wPos2, 0.0001) == 0)
                {
                    return false;
                }

                dAngle1 = geo.GetLineAngle(wPos, wPos2);

                xPos = PosList[i].X - Math.Sin(dAngle1) * po;
                yPos = PosList[i].Y + Math.Cos(dAngle1) * po;
                CrossPos.Add(new BasePoint(xPos, yPos));

                xPos = PosList[i + 1].X - Math.Sin(dAngle1) * po;
                yPos = PosList[i + 1].Y + Math.Cos(dAngle1) * po;
                CrossPos.Add(new BasePoint(xPos, yPos));

                wPos = new BasePoint(PosList[i + 1].X, PosList[i + 1].Y);
                wPos2 = new BasePoint(PosList[i + 2].X, PosList[i + 2].Y);

                if (geo.GetSamPoint(wPos, wPos2, 0.0001) == 0)
                {
                    return false;
                }

                dAngle2 = geo.GetLineAngle(wPos, wPos2);

                xPos = PosList[i + 1].X - Math.Sin(dAngle2) * po;
                yPos = PosList[i + 1].Y + Math.Cos(dAngle2) * po;
                CrossPos.Add(new BasePoint(xPos, yPos));

                xPos = PosList[i + 2].X - Math.Sin(dAngle2) * po;
                yPos = PosList[i + 2].Y + Math.Cos(dAngle2) * po;
                CrossPos.Add(new BasePoint(xPos, yPos));

                // When the two segments turn back on each other within 4 degrees, both offset
                // endpoints are kept instead of one crossing point. Example: angles 0 and 3.1 rad
                // differ from π by about 2.4 degrees, so two points are added.
                if (Math.Abs(Math.Abs(dAngle1 - dAngle2) - Math.PI) < (4 * (Math.PI / 180)))
                {
                    wTmpPos.X = CrossPos[1].X;
                    wTmpPos.Y = CrossPos[1].Y;
                    lstPos.Add(new BasePoint(wTmpPos.X, wTmpPos.Y));
                    wTmpPos.X = CrossPos[2].X;
                    wTmpPos.Y = CrossPos[2].Y;

                    lstPos.Add(new BasePoint(wTmpPos.X, wTmpPos.Y));
                }
                else
                {
                    // If GetCrossLine reports -1, the end of the first offset segment is used as
                    // the joint.
                    if (geo.GetCrossLine(CrossPos, ref wTmpPos) == -1)
                    {
                        wTmpPos.X = CrossPos[1].X;
                        wTmpPos.Y = CrossPos[1].Y;
                    }

                    lstPos.Add(new BasePoint(wTmpPos.X, wTmpPos.Y));
                }
            }

            // End corner of the first side, moved inwards in the same way in the fill pass.
            wPos = new BasePoint(PosList[PosList.Count - 2].X, PosList[PosList.Count - 2].Y);
            wPos2 = new BasePoint(PosList[PosList.Count - 1].X, PosList[PosList.Count - 1].Y);

            dAngle1 = geo.GetLineAngle(wPos, wPos2);
            if (geo.GetSamPoint(wPos, wPos2, 0.0001) == 0)
            {
                return false;
            }

            if (WallMode == true)
            {
                double leng = this.widthLine * 2 / Coord.GetScale();
                double dPosX = PosList[PosList.Count - 1].X - Math.Cos(dAngle1) * leng;
                double dPosY = PosList[PosList.Count - 1].Y - Math.Sin(dAngle1) * leng;
                xPos = dPosX - Math.Sin(dAngle1) * po;
                yPos = dPosY + Math.Cos(dAngle1) * po;
            }
            else
            {
                xPos = PosList[PosList.Count - 1].X - Math.Sin(dAngle1) * po;
                yPos = PosList[PosList.Count - 1].Y + Math.Cos(dAngle1) * po;
            }

            lstPos.Add(new BasePoint(xPos, yPos));

            // End corner of the second side, on the opposite normal (+sin, -cos), so the end cap
            // runs straight across the band.
            wPos = new BasePoint(PosList[PosList.Count - 2].X, PosList[PosList.Count - 2].Y);
            wPos2 = new BasePoint(PosList[PosList.Count - 1].X, PosList[PosList.Count - 1].Y);

            if (geo.GetSamPoint(wPos, wPos2, 0.0001) == 0)
            {
                return false;
            }

            dAngle1 = geo.GetLineAngle(wPos, wPos2);

            if (WallMode == true)
            {
                double leng = this.widthLine * 2 / Coord.GetScale();
                double dPosX = PosList[PosList.Count - 1].X - Math.Cos(dAngle1) * leng;
                double dPosY = PosList[PosList.Count - 1].Y - Math.Sin(dAngle1) * leng;
                xPos = dPosX + Math.Sin(dAngle1) * po;
                yPos = dPosY - Math.Cos(dAngle1) * po;
            }
            else
            {
                xPos = PosList[PosList.Count - 1].X + Math.Sin(dAngle1) * po;
                yPos = PosList[PosList.Count - 1].Y - Math.Cos(dAngle1) * po;
            }

            lstPos.Add(new BasePoint(xPos, yPos));

            // The second side is walked from the last inner vertex back to the first. Each angle
            // is still the forward direction of its segment, used with the opposite normal, so the
            // same crossing and reversal rules apply.
            for (int i = PosList.Count - 3; i >= 0; i--)
            {
                CrossPos.Clear();

                wPos = new BasePoint(PosList[i + 2].X, PosList[i + 2].Y);
                wPos2 = new BasePoint(PosList[i + 1].X, PosList[i + 1].Y);

                if (geo.GetSamPoint(wPos, wPos2, 0.0001) == 0)
                {
                    return false;
                }

                dAngle1 = geo.GetLineAngle(wPos2, wPos);

                xPos = PosList[i + 2].X + Math.Sin(dAngle1) * po;
                yPos = PosList[i + 2].Y - Math.Cos(dAngle1) * po;
                CrossPos.Add(new BasePoint(xPos, yPos));

                xPos = PosList[i + 1].X + Math.Sin(dAngle1) * po;
                yPos = PosList[i + 1].Y - Math.Cos(dAngle1) * po;
                CrossPos.Add(new BasePoint(xPos, yPos));

                wPos = new BasePoint(PosList[i + 1].X, PosList[i + 1].Y);
                wPos2 = new BasePoint(PosList[i].X, PosList[i].Y);

                if (geo.GetSamPoint(wPos, wPos2, 0.0001) == 0)
                {
                    return false;
                }

                dAngle2 = geo.GetLineAngle(wPos2, wPos);

                xPos = PosList[i + 1].X + Math.Sin(dAngle2) * po;
                yPos = PosList[i + 1].Y - Math.Cos(dAngle2) * po;
                CrossPos.Add(new BasePoint(xPos, yPos));

                xPos = PosList[i].X + Math.Sin(dAngle2) * po;
                yPos = PosList[i].Y - Math.Cos(dAngle2) * po;
                CrossPos.Add(new BasePoint(xPos, yPos));

                if (Math.Abs(Math.Abs(dAngle1 - dAngle2) - Math.PI) < (4 * (Math.PI / 180)))
                {
                    wTmpPos.X = CrossPos[1].X;
                    wTmpPos.Y = CrossPos[1].Y;
                    lstPos.Add(new BasePoint(wTmpPos.X, wTmpPos.Y));
                    wTmpPos.X = CrossPos[2].X;
                    wTmpPos.Y = CrossPos[2].Y;

                    lstPos.Add(new BasePoint(wTmpPos.X, wTmpPos.Y));
                }
                else
                {
                    if (geo.GetCrossLine(CrossPos, ref wTmpPos) == -1)
                    {
                        wTmpPos.X = CrossPos[1].X;
                        wTmpPos.Y = CrossPos[1].Y;
                    }

                    lstPos.Add(new BasePoint(wTmpPos.X, wTmpPos.Y));
                }
            }

            // The start corner of the second side is added last; the polygon's closing edge runs
            // from it back to the first point.
            wPos = new BasePoint(PosList[0].X, PosList[0].Y);
            wPos2 = new BasePoint(PosList[1].X, PosList[1].Y);

            if (geo.GetSamPoint(wPos, wPos2, 0.0001) == 0)
            {
                return false;
            }

            dAngle1 = geo.GetLineAngle(wPos, wPos2);

            if (WallMode == true)
            {
                double leng = this.widthLine * 2 / Coord.GetScale();
                double dPosX = this.PosList[0].X + Math.Cos(dAngle1) * leng;
                double dPosY = this.PosList[0].Y + Math.Sin(dAngle1) * leng;
                xPos = dPosX + Math.Sin(dAngle1) * po;
                yPos = dPosY - Math.Cos(dAngle1) * po;
            }
            else
            {
                xPos = this.PosList[0].X + Math.Sin(dAngle1) * po;
                yPos = this.PosList[0].Y - Math.Cos(dAngle1) * po;
            }

            lstPos.Add(new BasePoint(xPos, yPos));

            return true;
        }

        /// <summary>
        /// Reshapes the band outline where this wall's ends meet the ends of other wall elements of
        /// the same DataKind, writing the result to lstPos and the joint points to ConnectList. For
        /// each candidate, the other wall's offset edges are crossed with this outline's end edges,
        /// and the two crossings replace this wall's corners at that end. A second join, at the
        /// other end, ends the search.
        /// </summary>
        private void WallEndShape(List<BasePoint> WallEndList, ref List<BasePoint> lstPos)
        {
            BaseGeo geo = new BaseGeo();
            List<BasePoint> CrossPos1 = new List<BasePoint>();
            List<BasePoint> HoldPos = new List<BasePoint>();
            BasePoint wNewPos = new BasePoint();
            BasePoint wNewPos2 = new BasePoint();
            double dWallWidth = 0;
            double x1 = 0;
            double y1 = 0;
            double x2 = 0;
            double y2 = 0;
            double x3 = 0;
            double y3 = 0;
            double x4 = 0;
            double y4 = 0;
            double chx1 = 0;
            double chy1 = 0;
            double chx2 = 0;
            double chy2 = 0;
            // ConnectType: 1 means this end meets the other's end, 2 start meets start, 3 this
            // start meets the other's end, and 4 this end meets the other's start. holden counts
            // joins applied, nYusen marks a partner touching at both ends, and nLineCount keeps
            // the first join's type.
            int ConnectType = 0;
            int holden = 0;
            int nYusen = 0;
            int nLineCount = 0;
            bool IsReturn = false;

            if (WallEndList.Count == 0)
            {
                return;
            }

            // ConnectList is rebuilt on every call, so the joint lines follow the latest outline.
            ConnectList.Clear();
            ElemDB baseDB = new ElemDB();
            // The element list comes from ElemDB, and this element is recognised in it by
            // DispName. The drawing methods set DispName after this call returns, so the value
            // compared is whatever an earlier draw left there.
            List<BaseElement> PickElem = baseDB.GetThisElemToElemList(this.baseDB.AllElem, true, false, false, false);
            for (int i = 0; i < PickElem.Count; i++)
            {
                if ((PickElem[i].DispName == this.DispName) && (holden == 0))
                {
                    // CL＞CL判定
                    if (this.WallEndShapeLines(WallEndList, ref lstPos, ref IsReturn) == true)
                    {
                        if (IsReturn == true)
                        {
                            return;
                        }
                        else
                        {
                            lstPos.Clear();
                        }
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    // A one-element list has no partner to join to.
                    if (PickElem.Count == 1)
                    {
                        break;
                    }

                    if (PickElem[i].DispName == this.DispName)
                    {
                        continue;
                    }

                    // Only straight lines and polylines can be partners, and only wall elements
                    // with exactly this DataKind and with neither line colour white.
                    if ((PickElem[i].ElemID != BaseDef.FIG_LINE) && (PickElem[i].ElemID != BaseDef.FIG_LINES))
                    {
                        continue;
                    }

                    if (PickElem[i].IsWallElement1() == false)
                    {
                        continue;
                    }

                    if (this.DataKind != PickElem[i].DataKind)
                    {
                        nYusen = 0;
                        continue;
                    }

                    // 片方の壁線が白の場合(ｶｳﾝﾀｰ 標準１下 or ｶｳﾝﾀｰ 標準１下 ﾘﾋﾟｰﾄ)は繋げない
                    if ((new ColorConvert().Colorref2Color((int)this.LineColor) == System.Windows.Media.Colors.White)
                        || (new ColorConvert().Colorref2Color((int)PickElem[i].LineColor) == System.Windows.Media.Colors.White))
                    {
                        nYusen = 0;
                        continue;
                    }

                    HoldPos.Clear();

                    BasePoint pPos, pPos2, pPos3;
                    if (PickElem[i].ElemID == BaseDef.FIG_LINE)
                    {
                        if (PosList.Count > 1)
                        {
                            // 両方の折れ線の始点終点成す角度がほぼ0度になる場合は相互に影響されないようにする
                            pPos = PosList[0];
                            pPos2 = PosList[1];
                            pPos3 = PosList[PosList.Count - 1];
                            BasePoint pPos4_ = PosList[PosList.Count - 2];
                            BasePoint pPos1 = new BasePoint(((BaseLine)PickElem[i]).X1, ((BaseLine)PickElem[i]).Y1);
                            BasePoint pPos2Line = new BasePoint(((BaseLine)PickElem[i]).X2, ((BaseLine)PickElem[i]).Y2);
                            // The line partner is skipped when neither of this wall's end segments
                            // differs by more than 10 degrees from the line's direction; see
                            // CheckShapeLimitAngle.
                            if ((CheckShapeLimitAngle(pPos, pPos2, pPos1, pPos2Line) == false)
                                    && (CheckShapeLimitAngle(pPos3, pPos4_, pPos1, pPos2Line) == false))
                            {
                                nYusen = 0;
                                continue;
                            }
                        }

                        x1 = ((BaseLine)PickElem[i]).X1;
                        y1 = ((BaseLine)PickElem[i]).Y1;
                        x2 = ((BaseLine)PickElem[i]).X2;
                        y2 = ((BaseLine)PickElem[i]).Y2;
                        // A single line's inner points are its own other end (x3,y3 = x2,y2 and
                        // x4,y4 = x1,y1), so its one segment serves as both its first and its last
                        // segment.
                        x3 = x2;
                        y3 = y2;
                        x4 = x1;
                        y4 = y1;
                        // Lines of kinds 21 and 520 (not 22) pack the outline width into the high 16 bits of
                        // LineWidth, so those kinds mask it. Example: LineWidth 0x00020096 gives a wall
                        // width of 150 × scale. In fill mode the outline width is taken off so the
                        // joint matches the thinner fill band.
                        if ((PickElem[i].DataKind == BaseDef.EL_KWALL) || (PickElem[i].DataKind == BaseDef.EL_HANGAR_PIPE))
                        {
                            dWallWidth = Math.Round((((BaseLine)PickElem[i]).LineWidth & 0xFFFF) * Coord.GetScale());
                            if (this.WallMode == true)
                            {
                                dWallWidth = dWallWidth - this.widthLine;
                            }
                        }
                        else
                        {
                            dWallWidth = Math.Round(((BaseLine)PickElem[i]).LineWidth * Coord.GetScale());
                        }
                    }
                    else if (PickElem[i].ElemID == BaseDef.FIG_LINES) // ELEM_LINES
                    {
                        // 連続線が点になっていたら、クロスしないようにスキップ
                        if (((BaseLines)PickElem[i]).PosList.Count <= 1)
                        {
                            nYusen = 0;
                            continue;
                        }

                        if (PosList.Count > 1)
                        {
                            // 両方の折れ線の始点終点成す角度がほぼ0度になる場合は相互に影響されないようにする
                            pPos = PosList[0];
                            pPos2 = PosList[1];
                            pPos3 = PosList[PosList.Count - 1];
                            BasePoint pPos4_ = PosList[PosList.Count - 2];
                            BasePoint pPos1 = ((BaseLines)PickElem[i]).PosList[0];
                            BasePoint pPos2Line = ((BaseLines)PickElem[i]).PosList[1];
                            BasePoint pPos3Line = ((BaseLines)PickElem[i]).PosList[((BaseLines)PickElem[i]).PosList.Count - 1];
                            BasePoint pPos4Line = ((BaseLines)PickElem[i]).PosList[((BaseLines)PickElem[i]).PosList.Count - 2];
                            // The polyline partner is skipped when all four pairings of this
                            // wall's end segments with the partner's end segments are within 10
                            // degrees of each other.
                            if ((CheckShapeLimitAngle(pPos, pPos2, pPos1, pPos2Line) == false)
                                    && (CheckShapeLimitAngle(pPos, pPos2, pPos3Line, pPos4Line) == false)
                                    && (CheckShapeLimitAngle(pPos3, pPos4_, pPos1, pPos2Line) == false)
                                    && (CheckShapeLimitAngle(pPos3, pPos4_, pPos3Line, pPos4Line) == false))
                            {
                                nYusen = 0;
                                continue;
                            }
                        }

                        // x1,y1 and x2,y2 are the partner's start and end, x3,y3 its second point
                        // and x4,y4 its second-last point. Together they give its first segment
                        // (x1 to x3) and its last segment (x4 to x2).
                        x1 = ((BaseLines)PickElem[i]).PosList[0].X;
                        y1 = ((BaseLines)PickElem[i]).PosList[0].Y;
                        x2 = ((BaseLines)PickElem[i]).PosList[((BaseLines)PickElem[i]).PosList.Count - 1].X;
                        y2 = ((BaseLines)PickElem[i]).PosList[((BaseLines)PickElem[i]).PosList.Count - 1].Y;
                        x3 = ((BaseLines)PickElem[i]).PosList[1].X;
                        y3 = ((BaseLines)PickElem[i]).PosList[1].Y;
                        x4 = ((BaseLines)PickElem[i]).PosList[((BaseLines)PickElem[i]).PosList.Count - 2].X;
                        y4 = ((BaseLines)PickElem[i]).PosList[((BaseLines)PickElem[i]).PosList.Count - 2].Y;

                        // For polyline partners, EL_SWALL is also masked to the low 16 bits,
                        // unlike the single-line case above.
                        if ((PickElem[i].DataKind == BaseDef.EL_KWALL) || (PickElem[i].DataKind == BaseDef.EL_SWALL) || (PickElem[i].DataKind == BaseDef.EL_HANGAR_PIPE))
                        {
                            dWallWidth = Math.Round((((BaseLines)PickElem[i]).LineWidth & 0xFFFF) * Coord.GetScale());
                            if (this.WallMode == true)
                            {
                                dWallWidth = dWallWidth - this.widthLine;
                            }
                        }
                        else
                        {
                            dWallWidth = Math.Round(((BaseLines)PickElem[i]).LineWidth * Coord.GetScale());
                        }
                    }

                    // This wall's start (wNewPos) and end (wNewPos3) are compared with the
                    // partner's start (wPos1) and end (wPos2). wNewPos and wNewPos2 are later
                    // overwritten with the two crossing points.
                    wNewPos = new BasePoint(PosList[0].X, PosList[0].Y);
                    wNewPos2 = new BasePoint(PosList[1].X, PosList[1].Y);
                    BasePoint wNewPos3 = new BasePoint(PosList[PosList.Count - 1].X, PosList[PosList.Count - 1].Y);
                    BasePoint wNewPos4 = new BasePoint(PosList[PosList.Count - 2].X, PosList[PosList.Count - 2].Y);

                    BasePoint wPos1 = new BasePoint(x1, y1);
                    BasePoint wPos2 = new BasePoint(x2, y2);

                    // Types 1 and 3 are taken only while nYusen is 0. If the partner also touches
                    // at the other end, nYusen becomes 1, i later steps back and the same partner
                    // is seen again. On that pass types 1 and 3 are blocked, so it matches type 2
                    // or 4 and nYusen returns to 0. Two walls forming a closed ring are joined at
                    // both ends this way.
                    if ((geo.GetSamPoint(wNewPos3, wPos2, Coord.DIST) == 0) && (nYusen == 0))
                    {
                        ConnectType = 1;
                        if (geo.GetSamPoint(wNewPos, wPos1, Coord.DIST) == 0)
                        {
                            nYusen = 1;
                        }
                    }
                    else if (geo.GetSamPoint(wNewPos, wPos1, Coord.DIST) == 0)
                    {
                        ConnectType = 2;
                        if (nYusen == 1)
                        {
                            nYusen = 0;
                        }
                    }
                    else if ((geo.GetSamPoint(wNewPos, wPos2, Coord.DIST) == 0) && (nYusen == 0))
                    {
                        ConnectType = 3;
                        if (geo.GetSamPoint(wNewPos3, wPos1, Coord.DIST) == 0)
                        {
                            nYusen = 1;
                        }
                    }
                    else if (geo.GetSamPoint(wNewPos3, wPos1, Coord.DIST) == 0)
                    {
                        ConnectType = 4;
                        if (nYusen == 1)
                        {
                            nYusen = 0;
                        }
                    }
                    else
                    {
                        // No shared end: the partner is skipped and nYusen reset.
                        nYusen = 0;
                        continue;
                    }

                    // 線が端点同士が近かった場合
                    if ((geo.GetSamPoint(wNewPos, wPos1, Coord.DIST) == 0) || (geo.GetSamPoint(wNewPos3, wPos2, Coord.DIST) == 0))
                    {
                        // Start-to-start join: the partner's first segment is offset to side 2 and
                        // crossed with this outline's first edge (points 0 and 1), then offset to
                        // side 1 and crossed with its closing edge (the last two points).
                        if ((geo.GetSamPoint(wNewPos, wPos1, Coord.DIST) == 0) && (nYusen == 0))
                        {
                            if (this.MakeWallLine(x1, y1, x3, y3, dWallWidth, 2, ref chx1, ref chy1, ref chx2, ref chy2) == false)
                            {
                                nYusen = 0;
                                continue;
                            }

                            HoldPos.Add(new BasePoint(chx1, chy1));
                            HoldPos.Add(new BasePoint(chx2, chy2));
                            HoldPos.Add(WallEndList[0]);
                            HoldPos.Add(WallEndList[1]);
                            // Nearly parallel lines (CheckAngle) or an edge shorter than
                            // Coord.halfShakuUnit (CheckLength) skip the partner. So does a failed
                            // crossing or one beyond Coord.MAX_LENGTH, and each skip resets
                            // nYusen.
                            if (this.CheckAngle(HoldPos) == false)
                            {
                                nYusen = 0;
                                continue;
                            }

                            if (this.CheckLength(HoldPos) == false)
                            {
                                nYusen = 0;
                                continue;
                            }

                            if (geo.GetCrossLine(HoldPos, ref wNewPos) == -1)
                            {
                                nYusen = 0;
                                continue;
                            }

                            if (Math.Abs(wNewPos.X) > Coord.MAX_LENGTH || Math.Abs(wNewPos.Y) > Coord.MAX_LENGTH)
                            {
                                nYusen = 0;
                                continue;
                            }

                            // The same partner segment is then offset to the other side and
                            // crossed with this outline's closing edge.
                            HoldPos.Clear();
                            if (this.MakeWallLine(x1, y1, x3, y3, dWallWidth, 1, ref chx1, ref chy1, ref chx2, ref chy2) == false)
                            {
                                nYusen = 0;
                                continue;
                            }

                            HoldPos.Add(new BasePoint(chx1, chy1));
                            HoldPos.Add(new BasePoint(chx2, chy2));
                            HoldPos.Add(WallEndList[WallEndList.Count - 2]);
                            HoldPos.Add(WallEndList[WallEndList.Count - 1]);
                            if (this.CheckAngle(HoldPos) == false)
                            {
                                nYusen = 0;
                                continue;
                            }

                            if (this.CheckLength(HoldPos) == false)
                            {
                                nYusen = 0;
                                continue;
                            }

                            if (geo.GetCrossLine(HoldPos, ref wNewPos2) == -1)
                            {
                                nYusen = 0;
                                continue;
                            }

                            if (Math.Abs(wNewPos2.X) > Coord.MAX_LENGTH || Math.Abs(wNewPos2.Y) > Coord.MAX_LENGTH)
                            {
                                nYusen = 0;
                                continue;
                            }
                        }
                        else
                        {
                            // End-to-end join: the partner's last segment is crossed with the
                            // edges at this outline's end, points Count / 2 - 2 to Count / 2 - 1
                            // and points Count / 2 + 1 to Count / 2. Example: for a two-vertex
                            // wall with outline [SL, EL, ER, SR], these are SL to EL and SR to ER.
                            if (this.MakeWallLine(x4, y4, x2, y2, dWallWidth, 2, ref chx1, ref chy1, ref chx2, ref chy2) == false)
                            {
                                nYusen = 0;
                                continue;
                            }

                            HoldPos.Add(new BasePoint(chx1, chy1));
                            HoldPos.Add(new BasePoint(chx2, chy2));
                            HoldPos.Add(WallEndList[WallEndList.Count / 2 - 2]);
                            HoldPos.Add(WallEndList[WallEndList.Count / 2 - 1]);

                            if (this.CheckAngle(HoldPos) == false)
                            {
                                nYusen = 0;
                                continue;
                            }

                            if (this.CheckLength(HoldPos) == false)
                            {
                                nYusen = 0;
                                continue;
                            }

                            if (geo.GetCrossLine(HoldPos, ref wNewPos) == -1)
                            {
                                nYusen = 0;
                                continue;
                            }

                            if (Math.Abs(wNewPos.X) > Coord.MAX_LENGTH || Math.Abs(wNewPos.Y) > Coord.MAX_LENGTH)
                            {
                                nYusen = 0;
                                continue;
                            }

                            HoldPos.Clear();

                            if (this.MakeWallLine(x4, y4, x2, y2, dWallWidth, 1, ref chx1, ref chy1, ref chx2, ref chy2) == false)
                            {
                                nYusen = 0;
                                continue;
                            }

                            HoldPos.Add(new BasePoint(chx1, chy1));
                            HoldPos.Add(new BasePoint(chx2, chy2));
                            HoldPos.Add(WallEndList[WallEndList.Count / 2 + 1]);
                            HoldPos.Add(WallEndList[WallEndList.Count / 2]);

                            if (this.CheckAngle(HoldPos) == false)
                            {
                                nYusen = 0;
                                continue;
                            }

                            if (this.CheckLength(HoldPos) == false)
                            {
                                nYusen = 0;
                                continue;
                            }

                            if (geo.GetCrossLine(HoldPos, ref wNewPos2) == -1)
                            {
                                nYusen = 0;
                                continue;
                            }

                            if (Math.Abs(wNewPos2.X) > Coord.MAX_LENGTH || Math.Abs(wNewPos2.Y) > Coord.MAX_LENGTH)
                            {
                                nYusen = 0;
                                continue;
                            }
                        }
                    }
                    else if ((geo.GetSamPoint(wNewPos3, wPos1, Coord.DIST) == 0) && (nYusen == 0))
                    {
                        // This wall's end meets the partner's start (type 4). The partner's first
                        // segment is crossed with the second side's end edge on side 2 and with
                        // the first side's end edge on side 1.
                        if (this.MakeWallLine(x1, y1, x3, y3, dWallWidth, 2, ref chx1, ref chy1, ref chx2, ref chy2) == false)
                        {
                            nYusen = 0;
                            continue;
                        }

                        HoldPos.Add(new BasePoint(chx1, chy1));
                        HoldPos.Add(new BasePoint(chx2, chy2));
                        HoldPos.Add(WallEndList[WallEndList.Count / 2 + 1]);
                        HoldPos.Add(WallEndList[WallEndList.Count / 2]);
                        if (this.CheckAngle(HoldPos) == false)
                        {
                            nYusen = 0;
                            continue;
                        }

                        if (this.CheckLength(HoldPos) == false)
                        {
                            nYusen = 0;
                            continue;
                        }

                        if (geo.GetCrossLine(HoldPos, ref wNewPos) == -1)
                        {
                            nYusen = 0;
                            continue;
                        }

                        if (Math.Abs(wNewPos.X) > Coord.MAX_LENGTH || Math.Abs(wNewPos.Y) > Coord.MAX_LENGTH)
                        {
                            nYusen = 0;
                            continue;
                        }

                        HoldPos.Clear();
                        if (this.MakeWallLine(x1, y1, x3, y3, dWallWidth, 1, ref chx1, ref chy1, ref chx2, ref chy2) == false)
                        {
                            nYusen = 0;
                            continue;
                        }

                        HoldPos.Add(new BasePoint(chx1, chy1));
                        HoldPos.Add(new BasePoint(chx2, chy2));
                        HoldPos.Add(WallEndList[WallEndList.Count / 2 - 2]);
                        HoldPos.Add(WallEndList[WallEndList.Count / 2 - 1]);
                        if (this.CheckAngle(HoldPos) == false)
                        {
                            nYusen = 0;
                            continue;
                        }

                        if (this.CheckLength(HoldPos) == false)
                        {
                            nYusen = 0;
                            continue;
                        }

                        if (geo.GetCrossLine(HoldPos, ref wNewPos2) == -1)
                        {
                            nYusen = 0;
                            continue;
                        }

                        if (Math.Abs(wNewPos2.X) > Coord.MAX_LENGTH || Math.Abs(wNewPos2.Y) > Coord.MAX_LENGTH)
                        {
                            nYusen = 0;
                            continue;
                        }
                    }
                    else
                    {
                        // Remaining case, type 3, where this start meets the partner's end. The
                        // partner's last segment is crossed with the closing edge on side 2 and
                        // with the first edge on side 1.
                        if (this.MakeWallLine(x4, y4, x2, y2, dWallWidth, 2, ref chx1, ref chy1, ref chx2, ref chy2) == false)
                        {
                            nYusen = 0;
                            continue;
                        }

                        HoldPos.Add(new BasePoint(chx1, chy1));
                        HoldPos.Add(new BasePoint(chx2, chy2));
                        HoldPos.Add(WallEndList[WallEndList.Count - 2]);
                        HoldPos.Add(WallEndList[WallEndList.Count - 1]);
                        if (this.CheckAngle(HoldPos) == false)
                        {
                            nYusen = 0;
                            continue;
                        }

                        if (this.CheckLength(HoldPos) == false)
                        {
                            nYusen = 0;
                            continue;
                        }

                        if (geo.GetCrossLine(HoldPos, ref wNewPos) == -1)
                        {
                            nYusen = 0;
                            continue;
                        }

                        if (Math.Abs(wNewPos.X) > Coord.MAX_LENGTH || Math.Abs(wNewPos.Y) > Coord.MAX_LENGTH)
                        {
                            nYusen = 0;
                            continue;
                        }

                        HoldPos.Clear();

                        if (this.MakeWallLine(x4, y4, x2, y2, dWallWidth, 1, ref chx1, ref chy1, ref chx2, ref chy2) == false)
                        {
                            nYusen = 0;
                            continue;
                        }

                        HoldPos.Add(new BasePoint(chx1, chy1));
                        HoldPos.Add(new BasePoint(chx2, chy2));
                        HoldPos.Add(WallEndList[0]);
                        HoldPos.Add(WallEndList[1]);
                        if (this.CheckAngle(HoldPos) == false)
                        {
                            nYusen = 0;
                            continue;
                        }

                        if (this.CheckLength(HoldPos) == false)
                        {
                            nYusen = 0;
                            continue;
                        }

                        if (geo.GetCrossLine(HoldPos, ref wNewPos2) == -1)
                        {
                            nYusen = 0;
                            continue;
                        }

                        if (Math.Abs(wNewPos2.X) > Coord.MAX_LENGTH || Math.Abs(wNewPos2.Y) > Coord.MAX_LENGTH)
                        {
                            nYusen = 0;
                            continue;
                        }
                    }

                    if (holden == 0)
                    {
                        // Type 1 example with a two-vertex wall [SL, EL, ER, SR]: the loops keep
                        // SL and SR, and the crossings replace EL and ER to give [SL, wNewPos,
                        // wNewPos2, SR]. Type 2 replaces the first and last points. Type 3 puts
                        // both crossings in front of points 1 to Count - 2.
                        if (ConnectType == 1)
                        {
                            for (int m = 0; m <= (WallEndList.Count / 2) - 2; m++)
                            {
                                lstPos.Add(new BasePoint(WallEndList[m].X, WallEndList[m].Y));
                            }

                            lstPos.Add(new BasePoint(wNewPos.X, wNewPos.Y));
                            lstPos.Add(new BasePoint(wNewPos2.X, wNewPos2.Y));
                            for (int m = (WallEndList.Count / 2) + 1; m <= WallEndList.Count - 1; m++)
                            {
                                lstPos.Add(new BasePoint(WallEndList[m].X, WallEndList[m].Y));
                            }
                        }
                        else if (ConnectType == 2)
                        {
                            lstPos.Add(new BasePoint(wNewPos.X, wNewPos.Y));
                            for (int m = 1; m <= WallEndList.Count - 2; m++)
                            {
                                lstPos.Add(new BasePoint(WallEndList[m].X, WallEndList[m].Y));
                            }

                            lstPos.Add(new BasePoint(wNewPos2.X, wNewPos2.Y));
                        }
                        else if (ConnectType == 3)
                        {
                            lstPos.Add(new BasePoint(wNewPos.X, wNewPos.Y));
                            lstPos.Add(new BasePoint(wNewPos2.X, wNewPos2.Y));
                            for (int m = 1; m <= WallEndList.Count - 2; m++)
                            {
                                lstPos.Add(new BasePoint(WallEndList[m].X, WallEndList[m].Y));
                            }
                        }
                        else if (ConnectType == 4)
                        {
                            // Type 4 replaces the end corners like type 1 but in reverse order,
                            // because here wNewPos comes from the second side's edge and wNewPos2
                            // from the first side's.
                            for (int m = 0; m <= (WallEndList.Count / 2) - 2; m++)
                            {
                                lstPos.Add(new BasePoint(WallEndList[m].X, WallEndList[m].Y));
                            }

                            lstPos.Add(new BasePoint(wNewPos2.X, wNewPos2.Y));
                            lstPos.Add(new BasePoint(wNewPos.X, wNewPos.Y));
                            for (int m = (WallEndList.Count / 2) + 1; m <= WallEndList.Count - 1; m++)
                            {
                                lstPos.Add(new BasePoint(WallEndList[m].X, WallEndList[m].Y));
                            }
                        }

                        // 残りの線を繋いだ交点を保存
                        ConnectList.Add(new BasePoint(wNewPos.X, wNewPos.Y));
                        ConnectList.Add(new BasePoint(wNewPos2.X, wNewPos2.Y));

                        // nLineCount remembers which end was joined, so a second join is accepted
                        // only at the other end.
                        nLineCount = ConnectType;
                    }
                    else if (holden == 1)
                    {
                        // Second join. Combinations that would hit the end already joined are
                        // skipped: types 1 and 4 after an end join, types 2 and 3 after a start
                        // join. Indices follow lstPos as the first join left it. After type 3 the
                        // start corners sit at 0 and 1, so the end corners move to Count / 2 and
                        // Count / 2 + 1. Those branches therefore keep points up to Count / 2 - 1
                        // and resume at Count / 2 + 2.
                        if (nLineCount == 1)
                        {
                            if (ConnectType == 1)
                            {
                                nYusen = 0;
                                continue;
                            }
                            else if (ConnectType == 2)
                            {
                                CrossPos1.Add(new BasePoint(wNewPos.X, wNewPos.Y));
                                for (int m = 1; m <= lstPos.Count - 2; m++)
                                {
                                    CrossPos1.Add(new BasePoint(lstPos[m].X, lstPos[m].Y));
                                }

                                CrossPos1.Add(new BasePoint(wNewPos2.X, wNewPos2.Y));
                            }
                            else if (ConnectType == 3)
                            {
                                CrossPos1.Add(new BasePoint(wNewPos.X, wNewPos.Y));
                                CrossPos1.Add(new BasePoint(wNewPos2.X, wNewPos2.Y));
                                for (int m = 1; m <= lstPos.Count - 2; m++)
                                {
                                    CrossPos1.Add(new BasePoint(lstPos[m].X, lstPos[m].Y));
                                }
                            }
                            else if (ConnectType == 4)
                            {
                                nYusen = 0;
                                continue;
                            }
                        }
                        else if (nLineCount == 2)
                        {
                            if (ConnectType == 1)
                            {
                                for (int m = 0; m <= (lstPos.Count / 2) - 2; m++)
                                {
                                    CrossPos1.Add(new BasePoint(lstPos[m].X, lstPos[m].Y));
                                }

                                CrossPos1.Add(new BasePoint(wNewPos.X, wNewPos.Y));
                                CrossPos1.Add(new BasePoint(wNewPos2.X, wNewPos2.Y));
                                for (int m = (lstPos.Count / 2) + 1; m <= lstPos.Count - 1; m++)
                                {
                                    CrossPos1.Add(new BasePoint(lstPos[m].X, lstPos[m].Y));
                                }
                            }
                            else if (ConnectType == 2)
                            {
                                nYusen = 0;
                                continue;
                            }
                            else if (ConnectType == 3)
                            {
                                nYusen = 0;
                                continue;
                            }
                            else if (ConnectType == 4)
                            {
                                for (int m = 0; m <= (lstPos.Count / 2) - 2; m++)
                                {
                                    CrossPos1.Add(new BasePoint(lstPos[m].X, lstPos[m].Y));
                                }

                                CrossPos1.Add(new BasePoint(wNewPos2.X, wNewPos2.Y));
                                CrossPos1.Add(new BasePoint(wNewPos.X, wNewPos.Y));
                                for (int m = (lstPos.Count / 2) + 1; m <= lstPos.Count - 1; m++)
                                {
                                    CrossPos1.Add(new BasePoint(lstPos[m].X, lstPos[m].Y));
                                }
                            }
                        }
                        else if (nLineCount == 3)
                        {
                            if (ConnectType == 1)
                            {
                                for (int m = 0; m <= (lstPos.Count / 2) - 1; m++)
                                {
                                    CrossPos1.Add(new BasePoint(lstPos[m].X, lstPos[m].Y));
                                }

                                CrossPos1.Add(new BasePoint(wNewPos.X, wNewPos.Y));
                                CrossPos1.Add(new BasePoint(wNewPos2.X, wNewPos2.Y));
                                if (lstPos.Count >= 6)
                                {
                                    for (int m = (lstPos.Count / 2) + 2; m <= lstPos.Count - 1; m++)
                                    {
                                        CrossPos1.Add(new BasePoint(lstPos[m].X, lstPos[m].Y));
                                    }
                                }
                            }
                            else if (ConnectType == 2)
                            {
                                nYusen = 0;
                                continue;
                            }
                            else if (ConnectType == 3)
                            {
                                nYusen = 0;
                                continue;
                            }
                            else if (ConnectType == 4)
                            {
                                for (int m = 0; m <= (lstPos.Count / 2) - 1; m++)
                                {
                                    CrossPos1.Add(new BasePoint(lstPos[m].X, lstPos[m].Y));
                                }

                                CrossPos1.Add(new BasePoint(wNewPos2.X, wNewPos2.Y));
                                CrossPos1.Add(new BasePoint(wNewPos.X, wNewPos.Y));
                                if (lstPos.Count >= 6)
                                {
                                    for (int m = (lstPos.Count / 2) + 2; m <= lstPos.Count - 1; m++)
                                    {
                                        CrossPos1.Add(new BasePoint(lstPos[m].X, lstPos[m].Y));
                                    }
                                }
                            }
                        }
                        else if (nLineCount == 4)
                        {
                            if (ConnectType == 1)
                            {
                                nYusen = 0;
                                continue;
                            }
                            else if (ConnectType == 2)
                            {
                                CrossPos1.Add(new BasePoint(wNewPos.X, wNewPos.Y));
                                for (int m = 1; m <= lstPos.Count - 2; m++)
                                {
                                    CrossPos1.Add(new BasePoint(lstPos[m].X, lstPos[m].Y));
                                }

                                CrossPos1.Add(new BasePoint(wNewPos2.X, wNewPos2.Y));
                            }
                            else if (ConnectType == 3)
                            {
                                CrossPos1.Add(new BasePoint(wNewPos.X, wNewPos.Y));
                                CrossPos1.Add(new BasePoint(wNewPos2.X, wNewPos2.Y));
                                for (int m = 1; m <= lstPos.Count - 2; m++)
                                {
                                    CrossPos1.Add(new BasePoint(lstPos[m].X, lstPos[m].Y));
                                }
                            }
                            else if (ConnectType == 4)
                            {
                                nYusen = 0;
                                continue;
                            }
                        }

                        lstPos.Clear();
                        for (int m = 0; m < CrossPos1.Count; m++)
                        {
                            lstPos.Add(new BasePoint(CrossPos1[m].X, CrossPos1[m].Y));
                        }

                        // 残りの線を繋いだ交点を保存
                        ConnectList.Add(new BasePoint(wNewPos.X, wNewPos.Y));
                        ConnectList.Add(new BasePoint(wNewPos2.X, wNewPos2.Y));

                        // At most two joins are made; ConnectList now holds four points, which
                        // DispConnectLine(2) needs.
                        break;
                    }

                    // Stepping i back makes the next pass look at the same partner again for its
                    // other shared end.
                    holden++;
                    if (nYusen == 1)
                    {
                        i--;
                    }
                }
            }

            // Also covers a refused self-join followed by no partner, since lstPos was cleared in
            // that case.
            if (holden == 0)
            {
                lstPos.Clear();
                for (int m = 0; m < WallEndList.Count; m++)
                {
                    lstPos.Add(new BasePoint(WallEndList[m].X, WallEndList[m].Y));
                }
            }
        }

        /// <summary>
        /// Closes a polyline whose last vertex returns to its first, within twice Coord.DIST, by
        /// joining its last segment to the outline's start edges. The same two crossings replace
        /// both the start corners and the end corners. Connect reports whether a join was made. A
        /// false return means MakeWallLine failed, and in every refused case lstPos is a copy of
        /// WallEndList.
        /// </summary>
        private bool WallEndShapeLines(List<BasePoint> WallEndList, ref List<BasePoint> lstPos, ref bool Connect)
        {
            BaseGeo geo = new BaseGeo();
            List<BasePoint> CrossPos1 = new List<BasePoint>();
            List<BasePoint> HoldPos = new List<BasePoint>();
            BasePoint NewPos = new BasePoint();
            BasePoint NewPos2 = new BasePoint();
            double dWallWidth = 0;
            double x1 = 0;
            double y1 = 0;
            double x2 = 0;
            double y2 = 0;
            double x3 = 0;
            double y3 = 0;
            double x4 = 0;
            double y4 = 0;
            double chx1 = 0;
            double chy1 = 0;
            double chx2 = 0;
            double chy2 = 0;

            // Polylines of three or fewer vertices are never self-joined and keep their plain
            // outline.
            if (this.PosList.Count <= 3)
            {
                lstPos.Clear();
                for (int m = 0; m < WallEndList.Count; m++)
                {
                    lstPos.Add(new BasePoint(WallEndList[m].X, WallEndList[m].Y));
                }

                Connect = false;
                return true;
            }

            x1 = this.PosList[0].X;
            y1 = this.PosList[0].Y;
            x2 = this.PosList[this.PosList.Count - 1].X;
            y2 = this.PosList[this.PosList.Count - 1].Y;
            x3 = this.PosList[1].X;
            y3 = this.PosList[1].Y;
            x4 = this.PosList[this.PosList.Count - 2].X;
            y4 = this.PosList[this.PosList.Count - 2].Y;

            // The band width is unpacked the same way as for partner walls, so the last segment's
            // offset lines match this outline's own width.
            if ((this.DataKind == BaseDef.EL_KWALL) || (this.DataKind == BaseDef.EL_SWALL) || (this.DataKind == BaseDef.EL_HANGAR_PIPE))
            {
                dWallWidth = Math.Round((this.LineWidth & 0xFFFF) * Coord.GetScale());
                if (this.WallMode == true)
                {
                    dWallWidth = dWallWidth - this.widthLine;
                }
            }
            else
            {
                dWallWidth = Math.Round(this.LineWidth * Coord.GetScale());
            }

            BasePoint wPos1 = new BasePoint(this.PosList[0].X, this.PosList[0].Y);
            BasePoint wPos2 = new BasePoint(this.PosList[1].X, this.PosList[1].Y);
            BasePoint wNewPos3 = new BasePoint(this.PosList[this.PosList.Count - 1].X, this.PosList[this.PosList.Count - 1].Y);
            BasePoint wNewPos4 = new BasePoint(this.PosList[this.PosList.Count - 2].X, this.PosList[this.PosList.Count - 2].Y);

            BasePoint wPos3 = new BasePoint(x1, y1);
            BasePoint wPos4 = new BasePoint(x2, y2);
            // wPos4 is the last vertex, so this tests whether the end returns to the start.
            if (geo.GetSamPoint(wPos1, wPos4, (Coord.DIST * 2)) != 0)
            {
                lstPos.Clear();
                for (int m = 0; m < WallEndList.Count; m++)
                {
                    lstPos.Add(new BasePoint(WallEndList[m].X, WallEndList[m].Y));
                }

                Connect = false;
                return true;
            }

            // The last segment is offset to side 2 and crossed with the closing edge (the last two
            // outline points), then offset to side 1 and crossed with the first edge (points 0 and
            // 1). CheckLength is not applied here.
            if (this.MakeWallLine(x4, y4, x2, y2, dWallWidth, 2, ref chx1, ref chy1, ref chx2, ref chy2) == false)
            {
                lstPos.Clear();
                for (int m = 0; m < WallEndList.Count; m++)
                {
                    lstPos.Add(new BasePoint(WallEndList[m].X, WallEndList[m].Y));
                }

                Connect = false;
                return false;
            }

            HoldPos.Clear();
            HoldPos.Add(new BasePoint(chx1, chy1));
            HoldPos.Add(new BasePoint(chx2, chy2));
            HoldPos.Add(WallEndList[WallEndList.Count - 2]);
            HoldPos.Add(WallEndList[WallEndList.Count - 1]);
            if (this.CheckAngle(HoldPos) == false)
            {
                lstPos.Clear();
                for (int m = 0; m < WallEndList.Count; m++)
                {
                    lstPos.Add(new BasePoint(WallEndList[m].X, WallEndList[m].Y));
                }

                Connect = false;
                return true;
            }

            // A failed crossing, or one beyond Coord.MAX_LENGTH, refuses the self-join but still
            // returns true, so WallEndShape goes on to look for partners.
            if ((geo.GetCrossLine(HoldPos, ref NewPos) == -1) || (Math.Abs(NewPos.X) > Coord.MAX_LENGTH) || Math.Abs(NewPos.Y) > Coord.MAX_LENGTH)
            {
                lstPos.Clear();
                for (int m = 0; m < WallEndList.Count; m++)
                {
                    lstPos.Add(new BasePoint(WallEndList[m].X, WallEndList[m].Y));
                }

                Connect = false;
                return true;
            }

            HoldPos.Clear();
            if (this.MakeWallLine(x4, y4, x2, y2, dWallWidth, 1, ref chx1, ref chy1, ref chx2, ref chy2) == false)
            {
                lstPos.Clear();
                for (int m = 0; m < WallEndList.Count; m++)
                {
                    lstPos.Add(new BasePoint(WallEndList[m].X, WallEndList[m].Y));
                }

                Connect = false;
                return false;
            }

            HoldPos.Add(new BasePoint(chx1, chy1));
            HoldPos.Add(new BasePoint(chx2, chy2));
            HoldPos.Add(WallEndList[0]);
            HoldPos.Add(WallEndList[1]);
            if (this.CheckAngle(HoldPos) == false)
            {
                lstPos.Clear();
                for (int m = 0; m < WallEndList.Count; m++)
                {
                    lstPos.Add(new BasePoint(WallEndList[m].X, WallEndList[m].Y));
                }

                Connect = false;
                return true;
            }

            if ((geo.GetCrossLine(HoldPos, ref NewPos2) == -1) || (Math.Abs(NewPos2.X) > Coord.MAX_LENGTH) || Math.Abs(NewPos2.Y) > Coord.MAX_LENGTH)
            {
                lstPos.Clear();
                for (int m = 0; m < WallEndList.Count; m++)
                {
                    lstPos.Add(new BasePoint(WallEndList[m].X, WallEndList[m].Y));
                }

                Connect = false;
                return true;
            }

            // These appends start from the lstPos passed in, which the drawing methods create
            // empty. The crossings replace the start corners first, as in a type 3 join.
            lstPos.Add(new BasePoint(NewPos.X, NewPos.Y));
            lstPos.Add(new BasePoint(NewPos2.X, NewPos2.Y));
            for (int m = 1; m <= WallEndList.Count - 2; m++)
            {
                lstPos.Add(new BasePoint(WallEndList[m].X, WallEndList[m].Y));
            }

            // 連続線の始点と終点を絡めて交点を取得
            CrossPos1.Clear();
            // The end corners, now at Count / 2 and Count / 2 + 1, are then replaced by the same
            // crossings in reverse order. Example with four vertices, giving an 8-point outline:
            // positions 0–3 are kept, NewPos2 and NewPos are added, positions 4 and 5 are dropped,
            // and 6–7 are kept.
            for (int m = 0; m <= (lstPos.Count / 2) - 1; m++)
            {
                CrossPos1.Add(new BasePoint(lstPos[m].X, lstPos[m].Y));
            }

            CrossPos1.Add(new BasePoint(NewPos2.X, NewPos2.Y));
            CrossPos1.Add(new BasePoint(NewPos.X, NewPos.Y));
            for (int m = (lstPos.Count / 2) + 2; m <= lstPos.Count - 1; m++)
            {
                CrossPos1.Add(new BasePoint(lstPos[m].X, lstPos[m].Y));
            }

            lstPos.Clear();
            for (int m = 0; m < CrossPos1.Count; m++)
            {
                lstPos.Add(new BasePoint(CrossPos1[m].X, CrossPos1[m].Y));
            }

            // 残りの線を繋いだ交点を保存
            ConnectList.Add(new BasePoint(NewPos.X, NewPos.Y));
            ConnectList.Add(new BasePoint(NewPos2.X, NewPos2.Y));

            Connect = true;

            return true;
        }

        /// <summary>
        /// Returns one offset edge of the segment (dX1,dY1) to (dX2,dY2), at half of dWallWidth in
        /// unit length. Side 1 uses the normal (-sin, cos), the side MakeWallShape walks first; any
        /// other value gives the opposite side. In the fill pass both ends move inwards by
        /// widthLine / scale, half the distance MakeWallShape uses. Example: (0,0) to (100,0) with
        /// half-width 10 gives (0,10)–(100,10) for side 1. The call fails when the ends are within
        /// 0.0001.
        /// </summary>
        private bool MakeWallLine(double dX1, double dY1, double dX2, double dY2, double dWallWidth, int side, ref double xPos1, ref double yPos1, ref double xPos2, ref double yPos2)
        {
            BaseGeo geo = new BaseGeo();
            BasePoint wPos = new BasePoint(dX1, dY1);
            BasePoint wPos2 = new BasePoint(dX2, dY2);
            if (geo.GetSamPoint(wPos, wPos2, 0.0001) == 0)
            {
                return false;
            }

            double dAngle1 = geo.GetLineAngle(wPos, wPos2);
            double po = Coord.ConvToUnitLength(dWallWidth) / 2;
            double leng = widthLine / Coord.GetScale();

            double dStartX, dStartY, dEndX, dEndY;
            if (WallMode == true)
            {
                dStartX = dX1 + Math.Cos(dAngle1) * leng;
                dStartY = dY1 + Math.Sin(dAngle1) * leng;
                dEndX = dX2 - Math.Cos(dAngle1) * leng;
                dEndY = dY2 - Math.Sin(dAngle1) * leng;
            }
            else
            {
                dStartX = dX1;
                dStartY = dY1;
                dEndX = dX2;
                dEndY = dY2;
            }

            if (side == 1)
            {
                xPos1 = dStartX - Math.Sin(dAngle1) * po;
                yPos1 = dStartY + Math.Cos(dAngle1) * po;
                xPos2 = dEndX - Math.Sin(dAngle1) * po;
                yPos2 = dEndY + Math.Cos(dAngle1) * po;
            }
            else
            {
                xPos1 = dStartX + Math.Sin(dAngle1) * po;
                yPos1 = dStartY - Math.Cos(dAngle1) * po;
                xPos2 = dEndX + Math.Sin(dAngle1) * po;
                yPos2 = dEndY - Math.Cos(dAngle1) * po;
            }

            return true;
        }

        /// <summary>
        /// Both lines in pPos, points 0–1 and points 2–3, must be at least Coord.halfShakuUnit
        /// long; otherwise the caller skips the join.
        /// </summary>
        private bool CheckLength(List<BasePoint> pPos)
        {
            BaseGeo geo = new BaseGeo();
            int WriteLine = Coord.halfShakuUnit;
            if (geo.GetLineLen(pPos[0], pPos[1]) < WriteLine)
            {
                return false;
            }

            if (geo.GetLineLen(pPos[2], pPos[3]) < WriteLine)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// False when the two segment directions differ by 10 degrees or less, with the 350-degree
        /// bound catching wrap-around. Example: 5 or 355 degrees apart gives false, while 90 or 180
        /// gives true, so segments pointing in opposite directions still count as different.
        /// </summary>
        private bool CheckShapeLimitAngle(BasePoint pPos1, BasePoint pPos2, BasePoint pPos3, BasePoint pPos4)
        {
            BaseGeo wGeo = new BaseGeo();
            double dAngle1 = wGeo.GetLineAngle(pPos1, pPos2);
            double dAngle2 = wGeo.GetLineAngle(pPos3, pPos4);

            double dAngleDif = Math.Abs(dAngle1 - dAngle2);
            double dShita = wGeo.GetRadianToDegree(dAngleDif);

            double MaxLimitAngle = 10;
            if (dShita <= MaxLimitAngle || dShita >= (360 - MaxLimitAngle))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// False when the two lines are within 2 degrees of parallel (difference near 0) or of
        /// opposite (difference near π). The joins then skip the partner rather than ask
        /// GetCrossLine for a crossing.
        /// </summary>
        private bool CheckAngle(List<BasePoint> pPos)
        {
            BaseGeo geo = new BaseGeo();
            BasePoint wPos1 = new BasePoint(pPos[0].X, pPos[0].Y);
            BasePoint wPos2 = new BasePoint(pPos[1].X, pPos[1].Y);
            double dAngle1 = geo.GetLineAngle(wPos1, wPos2);
            BasePoint wPos3 = new BasePoint(pPos[2].X, pPos[2].Y);
            BasePoint wPos4 = new BasePoint(pPos[3].X, pPos[3].Y);
            double dAngle2 = geo.GetLineAngle(wPos3, wPos4);
            double dAngleSa = Math.Abs(dAngle1 - dAngle2);
            if (dAngleSa < (2 * (Math.PI / 180)) || Math.Abs(dAngleSa - Math.PI) < (2 * (Math.PI / 180)))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// True when any pair of consecutive segments turns back within 1 degree of a full
        /// reversal; fewer than three vertices give false.
        /// </summary>
        private bool CheckReturn()
        {
            BaseGeo geo = new BaseGeo();
            bool flag = false;
            if (this.PosList.Count < 3)
            {
                return false;
            }

            for (int i = 0; i <= this.PosList.Count - 3; i++)
            {
                BasePoint wPos1 = new BasePoint(this.PosList[i].X, this.PosList[i].Y);
                BasePoint wPos2 = new BasePoint(this.PosList[i + 1].X, this.PosList[i + 1].Y);
                double dAngle1 = geo.GetLineAngle(wPos1, wPos2);
                BasePoint wPos3 = new BasePoint(this.PosList[i + 1].X, this.PosList[i + 1].Y);
                BasePoint wPos4 = new BasePoint(this.PosList[i + 2].X, this.PosList[i + 2].Y);
                double dAngle2 = geo.GetLineAngle(wPos3, wPos4);

                if (Math.Abs(Math.Abs(dAngle1 - dAngle2) - Math.PI) < (1 * (Math.PI / 180)))
                {
                    flag = true;
                }
            }

            return flag;
        }

        /// <summary>
        /// Copies the vertices into pPos. After each inner vertex where the path turns back within
        /// 1 degree, it adds an extra point 0.1 units along the normal (sin, -cos) of the incoming
        /// segment. Example: incoming angle 0 at vertex (100,0) adds (100,-0.1). Lists of fewer
        /// than three vertices are copied unchanged.
        /// </summary>
        private void MakeReturn(ref List<BasePoint> pPos)
        {
            BaseGeo geo = new BaseGeo();
            if (this.PosList.Count < 3)
            {
                for (int i = 0; i < this.PosList.Count; i++)
                {
                    pPos.Add(new BasePoint(this.PosList[i].X, this.PosList[i].Y));
                }

                return;
            }

            pPos.Add(new BasePoint(this.PosList[0].X, this.PosList[0].Y));

            for (int i = 0; i <= this.PosList.Count - 3; i++)
            {
                BasePoint wPos1 = new BasePoint(this.PosList[i].X, this.PosList[i].Y);
                BasePoint wPos2 = new BasePoint(this.PosList[i + 1].X, this.PosList[i + 1].Y);
                double dAngle1 = geo.GetLineAngle(wPos1, wPos2);
                BasePoint wPos3 = new BasePoint(this.PosList[i + 1].X, this.PosList[i + 1].Y);
                BasePoint wPos4 = new BasePoint(this.PosList[i + 2].X, this.PosList[i + 2].Y);
                double dAngle2 = geo.GetLineAngle(wPos3, wPos4);
                double dAngleSa = Math.Abs(dAngle1 - dAngle2);

                pPos.Add(new BasePoint(this.PosList[i + 1].X, this.PosList[i + 1].Y));
                if (Math.Abs(dAngleSa - Math.PI) < (1 * (Math.PI / 180)))
                {
                    double newx = this.PosList[i + 1].X + 0.1 * Math.Sin(dAngle1);
                    double newY = this.PosList[i + 1].Y - 0.1 * Math.Cos(dAngle1);
                    pPos.Add(new BasePoint(newx, newY));
                }
            }

            pPos.Add(new BasePoint(this.PosList[this.PosList.Count - 1].X, this.PosList[this.PosList.Count - 1].Y));
        }

        /// <summary>
        /// Splits the polyline into one BaseLine per segment, carrying this element's style and
        /// kind and named DispName plus the segment index. Only the segment pos hits is returned;
        /// if several hit, the last one wins, and if none does, the first segment is returned.
        /// </summary>
        public override List<BaseElement> Explode(BasePoint pos)
        {
            List<BaseElement> wElemList = new List<BaseElement>();
            List<BaseElement> ret = new List<BaseElement>();
            int num = 0;
            for (int i = 0; i < this.PosList.Count - 1; i++)
            {
                BaseLine line = new BaseLine();
                // Because i stops at Count - 2, j is always i + 1 and the modulo never wraps.
                int j = (i + 1) % this.PosList.Count;
                line.X1 = this.PosList[i].X;
                line.Y1 = this.PosList[i].Y;
                line.X2 = this.PosList[j].X;
                line.Y2 = this.PosList[j].Y;
                line.LineColor = this.LineColor;
                line.LineType = this.LineType;
                line.WallWidth = this.WallWidth;
                line.widthLine = widthLine;
                line.lineWidth = lineWidth;
                line.DataKind = this.DataKind;
                line.DispName = this.DispName + i.ToString();
                if (line.HitTest(pos))
                {
                    num = i;
                }

                wElemList.Add(line);
            }

            ret.Add(wElemList[num]);

            return ret;
        }

        /// <summary>
        /// Returns every segment as its own BaseLine with the same kind, colour, line type, widths
        /// and display level. n vertices give n - 1 lines, and fewer than two vertices give an
        /// empty list. Unlike Explode, no DispName is set.
        /// </summary>
        public override List<BaseElement> dissolve()
        {
            List<BaseElement> wConnectList = new List<BaseElement>();
            for (int i = 0; i < PosList.Count - 1; i++)
            {
                BaseLine line = new BaseLine();
                line.X1 = PosList[i].X;
                line.Y1 = PosList[i].Y;
                line.X2 = PosList[i + 1].X;
                line.Y2 = PosList[i + 1].Y;
                line.LineType = this.LineType;
                line.DataKind = this.DataKind;
                line.LineColor = this.LineColor;
                line.LineWidth = lineWidth;
                line.WallWidth = WallWidth;
                line.DispLevel = this.DispLevel;
                wConnectList.Add(line);
            }

            return wConnectList;
        }
    }
}
