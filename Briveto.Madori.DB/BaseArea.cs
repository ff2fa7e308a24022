/*
 * Holds one closed polygon element (its vertices plus fill settings) and implements the shared
 * element operations for it: copying, text dumps, SVG, file and log-trace output, loading, WPF
 * drawing, hit tests and geometric edits. Load reads a header line and then one line per vertex,
 * drops consecutive near-duplicate vertices for plain BaseArea objects, and calls CorectArea,
 * which reverses the vertex order when Geo2DArea.CheckArea returns 1. Disp and DragDisp branch on
 * DataKind: kind 21 first unpacks LineWidth into WallWidth and widthLine, then draws two offset
 * outlines built by MakeWallShape and AddShape, while other kinds draw PosList itself. Every drawn
 * shape is named from ElemName and ElemNo plus a suffix (none, OUT, CIRCLE with an index, Fill,
 * Outline), and UnDisp and UnDispEdge find shapes only by those names, so the two sides must stay
 * in step. The move, deform, mirror, rotate and scale methods change the vertices in PosList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.IO;
using Briveto.Lib.Geo2D;
using System.Windows;
using System.Windows.Ink;
using System.Windows.Shapes;
using System.Windows.Media;
using Path = System.Windows.Shapes.Path;
using Briveto.Madori.Common;
using System.Xml;

using Briveto.Lib.XmlProfile;

namespace Briveto.Madori.DB
{
    /// <summary>
    /// 領域
    /// </summary>
    public class BaseArea : BaseElement
    {
        /// <summary>
        /// Radius passed straight to EllipseGeometry for the vertex handles that DispVertexCircle
        /// and DragDispVertexCircle draw, so it is in WPF units and does not follow the drawing
        /// scale.
        /// </summary>
        private const Int32 CircleRadius = 6;   //サークルの半径

        /// <summary>塗りつぶしフラグ（FillFlag）の値</summary>
        public enum AREAFILL
        {
            /// <summary>
            /// Only the plain fill value is named here; the code also compares FillFlag against 0
            /// and 2 as literals, and DispArea switches a nonzero flag to 2 when a gradient fill is
            /// used.
            /// </summary>
            FILL = 1
        }

        /// <summary>
        /// Half of this width, converted by Coord.ConvToUnitLength, is the wall offset AddShape
        /// uses while WallMode is true; in this class it is read there and copied by CreateCopy.
        /// </summary>
        private int WallFillWidth;
        /// <summary>
        /// Set by DispEdge. True selects the Fill shape name, a zero stroke in DispWallEdge and
        /// WallFillWidth in AddShape; false selects the Outline name, a 1.0 stroke and WallWidth.
        /// </summary>
        private bool WallMode;

        /// <summary>
        /// DispArea rewrites this value on every display, turning any nonzero flag into 1 or 2, so
        /// a value saved after drawing can differ from the value that was loaded.
        /// </summary>
        public int FillFlag { get; set; }       //塗りつぶしフラグ 0:なし 1:あり 2:グラデーション
        /// <summary>
        /// Index 0, 1 and 2 are written in that order as the SVG fill hex string, so index 0 is the
        /// red channel there; SaveDetail and SaveLogTraceData write zeros instead whenever FillFlag
        /// is 0.
        /// </summary>
        public int[] FillColor = new int[3];    //塗りつぶし色

        /// <summary>
        /// When true, DispArea sets a solid fill's opacity to FillPercentValue / 100 and skips the
        /// grid transparency settings; for example 40 gives opacity 0.4.
        /// </summary>
        public bool FilPercentMode { get; set; }        //フィルパーセントモード
        public double FillPercentValue { get; set; }    //フィルパーセント

        /// <summary>
        /// Vertex count from the file header; it can disagree with PosList.Count, so Load resets it
        /// to the list count after filtering, and CreateCopy and SetData take the count from the
        /// source list rather than from this property.
        /// </summary>
        public int PosNum { get; set; }    //頂点数
        /// <summary>
        /// Vertices in unit coordinates, in polygon order; the last vertex joins back to the first,
        /// as IsSidePoint's closing edge and MakeWallShape's wrap-around triples assume.
        /// </summary>
        public List<BasePoint> PosList = new List<BasePoint>();         //頂点リスト

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public BaseArea()
        {
            // Kind 5 is neither 21 nor 77, so a default area goes to the default branch in Disp
            // and DragDisp and draws just the polygon.
            ElemID = BaseDef.FIG_AREA;
            DataKind = 5;
            ElemName = "AREA";
            DispName = "";
            FilPercentMode = false;
            FillPercentValue = 0;
            PosList = new List<BasePoint>();
            DisplayName = "領域";
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public BaseArea(int dataKind) : this()
        {
            // Chaining to the parameterless constructor sets every default first, so only the kind
            // differs; the kind then selects the branch taken in Disp, DragDisp, DispEdge,
            // IsSidePoint and HitTest.
            DataKind = dataKind;
        }

        /// <summary>
        /// コピーの作成
        /// </summary>
        public override BaseElement CreateCopy()
        {
            // The base copy must be a BaseArea or a subclass or this cast throws; base members
            // come from there and the area members are filled in below.
            BaseArea area = (BaseArea)base.CreateCopy();
            area.FillFlag = FillFlag;
            // Cloning gives the copy its own color array, so changing one element's fill color
            // does not change the other's.
            area.FillColor = (int[])FillColor.Clone();
            area.PosNum = PosList.Count;
            area.FilPercentMode = FilPercentMode;
            area.FillPercentValue = FillPercentValue;
            // Clearing first means the copy ends with exactly PosList.Count vertices whatever list
            // the base copy left in it, and each vertex is copied through its own CreateCopy so
            // moving the copy's points leaves this element's points where they are.
            area.PosList.Clear();
            for (int i = 0; i < PosList.Count; i++)
            {
                area.PosList.Add((BasePoint)PosList[i].CreateCopy());
            }

            // These fields are private, so only this method can carry them over; SetData, by
            // contrast, leaves them unchanged on the target.
            area.WallFillWidth = WallFillWidth;
            area.WallMode = WallMode;

            return (BaseElement)area;
        }

        /// <summary>
        /// データのセット
        /// </summary>
        /// <param name="srcElem">データ複写元</param>
        public override void SetData(BaseElement srcElem, bool baseData = true)
        {
            //基底クラスメンバのデータセット
            base.SetData(srcElem, baseData);

            //ベースオブジェクト行頂点情報
            BaseArea src = (BaseArea)srcElem;
            // Unlike CreateCopy, SetData leaves FilPercentMode, FillPercentValue, WallFillWidth
            // and WallMode as they already were on this element.
            FillFlag = src.FillFlag;
            FillColor = (int[])src.FillColor.Clone();
            PosNum = src.PosList.Count;
            // The vertex list is synced in place: extra trailing vertices are removed, existing
            // BasePoint objects are overwritten through SetData, and only missing ones are
            // appended as copies. Example: 5 vertices here and 3 in src remove indexes 3 and 4 and
            // overwrite 0 to 2; 2 here and 4 in src overwrite 0 and 1 and append copies of 2 and
            // 3.
            if (PosList.Count > src.PosList.Count)
            {
                PosList.RemoveRange(src.PosList.Count, PosList.Count - src.PosList.Count);
            }
            for (Int32 i = 0; i < src.PosList.Count; i++)
            {
                if (i < PosList.Count)
                {
                    // The existing point object is overwritten rather than replaced, so anything
                    // holding a reference to it sees the new coordinates.
                    PosList[i].SetData(src.PosList[i],true);
                }
                else
                {
                    PosList.Add((BasePoint)src.PosList[i].CreateCopy());
                }
            }
        }

        /// <summary>
        /// データ文字列取得
        /// </summary>
        /// <returns>データ文字列</returns>
        public override string GetAttrToString()
        {
            // Appends to the base dump; PosNum is printed as stored while the vertex lines follow
            // PosList.Count, so the header count and the number of listed vertices can differ.
            string strData = "";
            strData += base.GetAttrToString();
            strData += "\n=====領域クラス=====";
            strData += "\n頂点数 = " + PosNum;
            for (int i = 0; i < PosList.Count; i++)
            {
                strData += "\n頂点[" + i + "].X = " + PosList[i].X;
                strData += "\n頂点[" + i + "].Y = " + PosList[i].Y;
            }
            strData += "\n塗りつぶしフラグ = " + FillFlag;
            strData += "\n塗りつぶし色[0] = " + FillColor[0];
            strData += "\n塗りつぶし色[1] = " + FillColor[1];
            strData += "\n塗りつぶし色[2] = " + FillColor[2];
            return strData;
        }
        /// <summary>
        /// 間取りファイルに格納するタグで書き込む（SVGドローイング出力）
        /// </summary>
        /// <param name="writer">管理ファイル用書き込みオブジェクト</param>
        /// <returns>true:成功、false:失敗</returns>
        public override bool SaveSvgElement(XmlWriter writer)
        {
            // Writes one SVG polygon element. Every Y is negated and coordinates are rounded to
            // whole numbers by the F0 format, so a vertex (100.4, 250) appears as "100,-250".
            // PosList[0] is read directly, so the list must hold at least one vertex or the
            // indexer throws.
            string points = "";
            writer.WriteStartElement("polygon");
            writer.WriteAttributeString("name", this.ElemName + this.ElemNo);        // id値をname値に設定
            writer.WriteAttributeString("class", this.ElemName);

            points = String.Format("{0:F0},{1:F0}", PosList[0].X, -PosList[0].Y);        // 【注意】マイナス値でYを座標変換しているので注意が必要です。 
            for (int ii = 0; ii < PosList.Count; ii++) {
                points += String.Format(" {0:F0},{1:F0}", PosList[ii].X, -PosList[ii].Y);   // 【注意】マイナス値でYを座標変換しているので注意が必要です。 
            }
            writer.WriteAttributeString("points", points);
            // FillFlag is written unchanged as the opacity; SVG clamps opacity to the 0 to 1
            // range, so 1 and a gradient flag of 2 both render fully opaque and 0 leaves the fill
            // invisible.
            writer.WriteAttributeString("fill-opacity", this.FillFlag.ToString());
            // Each channel is formatted as two lowercase hex digits; for example FillColor {255,
            // 128, 0} gives #ff8000.
            writer.WriteAttributeString("fill", "#" + FillColor[0].ToString("x2") + FillColor[1].ToString("x2") + FillColor[2].ToString("x2"));

            // LineColor is a COLORREF, so its channels are written in red, green, blue order.
            writer.WriteAttributeString("stroke", "#" + (LineColor & 0xFF).ToString("x2") + ((LineColor >> 8) & 0xFF).ToString("x2") + ((LineColor >> 16) & 0xFF).ToString("x2"));
            // In transparent mode the stroke is hidden and its width written as stored; otherwise
            // the width is multiplied by 12, so a LineWidth of 2 is written as 24.
            if (this.TransParentMode == true)
            {
                writer.WriteAttributeString("stroke-opacity", "0");
                writer.WriteAttributeString("stroke-width", (this.LineWidth).ToString());
            }
            else
            {
                writer.WriteAttributeString("stroke-opacity", "1");
                writer.WriteAttributeString("stroke-width", (LineWidth * 12).ToString());
            }
            // The id repeats the name value, for example AREA3 for element number 3 of a default
            // area.
            writer.WriteAttributeString("id", this.ElemName + this.ElemNo);

            writer.WriteEndElement();
            // The newline keeps each polygon element on a line of its own in the written document.
            writer.WriteWhitespace("\n");

            return true;
        }

        /// <summary>
        /// データの保存
        /// </summary>
        /// <param name="writer">保存ファイルのストリームライター</param>
        /// <returns>true:正常 false:異常</returns>
        public override bool SaveDetail(StreamWriter writer)
        {
            // The record is a header line count,flag,r,g,b followed by one X,Y line per vertex,
            // which is the layout Load reads back; the optional comment line starts with # so Load
            // skips it.
            if (new FileSave().IsCommentWrite() == true)
            {
                writer.WriteLine("#   領域:頂点数,塗りつぶし有無,塗りつぶし色  次の行以降に頂点座標");
            }

            // An unfilled area is saved with color 0,0,0 whatever FillColor holds, so after a
            // reload its previous fill color is gone.
            int[] FillColor_SaveBuf = new int[3] {0,0,0};
            if (this.FillFlag != 0) {
                Array.Copy(this.FillColor, FillColor_SaveBuf, 3);
            }
            // Example: a four-vertex area with FillFlag 1 and color {200, 200, 255} writes the
            // header 4,1,200,200,255.
            writer.WriteLine("{0},{1},{2},{3},{4}", PosList.Count, this.FillFlag, FillColor_SaveBuf[0], FillColor_SaveBuf[1], FillColor_SaveBuf[2]);

            for (int i = 0; i < PosList.Count; i++)
            {
                // F0 rounds coordinates to integers, so fractional positions do not survive a save
                // and reload; Y is written unnegated here, unlike the SVG output.
                writer.WriteLine("{0:F0},{1:F0}", PosList[i].X, PosList[i].Y);
            }
            return true;
        }
        /// <summary>
        /// 作業記録ログの保存
        /// </summary>
        /// <returns>保存データ</returns>
        public override string SaveLogTraceData()
        {
            string posbuf = "";

            // Same rule as SaveDetail: the color is logged as zeros when the area has no fill.
            int[] FillColor_SaveBuf = new int[3] { 0, 0, 0 };
            if (this.FillFlag != 0)
            {
                Array.Copy(this.FillColor, FillColor_SaveBuf, 3);
            }

            for (int i = 0; i < PosList.Count; i++) {
                posbuf += string.Format("{0:F0},{1:F0},", PosList[i].X, PosList[i].Y);
            }
            // Example: vertices (0,0), (10,0), (0,10) with FillFlag 0 produce the base text
            // followed by /ELEM:3,0,0,0,0,0,0,10,0,0,10, where the coordinate list keeps its
            // trailing comma.
            return string.Format("{0}/ELEM:{1},{2},{3},{4},{5},{6}", base.SaveLogTraceData(), PosList.Count, this.FillFlag, FillColor_SaveBuf[0], FillColor_SaveBuf[1], FillColor_SaveBuf[2], posbuf);
        }
        /// <summary>
        /// 作業記録ログの読み込み
        /// </summary>
        public override void LoadLogTraceData(string[] aryList)
        {
            // aryList must start at the count field: index 0 is the vertex count, 1 the fill flag,
            // 2 to 4 the color, and coordinate pairs begin at index 5, in the order
            // SaveLogTraceData writes them.
            var posnum = int.Parse(aryList[0]);
            this.FillFlag = int.Parse(aryList[1]);
            // The color is read only for filled entries, so an unfilled entry keeps this element's
            // current FillColor instead of the logged zeros.
            if (this.FillFlag != 0)
            {
                var colaryList = new int[] { int.Parse(aryList[2]), int.Parse(aryList[3]), int.Parse(aryList[4]) };
                Array.Copy(colaryList, this.FillColor, 3);
            }
            this.PosList.Clear();
            // Vertex k comes from indexes 5+2k and 6+2k; with posnum 3 the loop reads indexes 5 to
            // 10, and the empty field after the writer's final comma is never touched.
            for (int i = 5; i < 5 + (posnum * 2); i += 2)
            {
                var pos = new BasePoint(double.Parse(aryList[i]), double.Parse(aryList[i + 1]));
                this.PosList.Add(pos);
            }
            // Applies the same orientation rule Load uses; CorectArea's boolean result is not
            // checked here.
            CorectArea();
        }

        /// <summary>
        /// 領域のソート
        /// </summary>
        /// <returns>true:成功 false:失敗</returns>
        public bool CorectArea()
        {
            // Copies the vertices into a Geo2DArea; when CheckArea returns 1 the area is reversed
            // and PosList is rebuilt from GetVertexes, otherwise PosList is left alone. The
            // rebuilt list holds new BasePoint objects, so references to the former vertices no
            // longer follow the element.
            bool bRtn = false;
            try
            {
                List<Geo2DPoint> pntList = new List<Geo2DPoint>();
                foreach(BasePoint point in PosList)
                {
                    Geo2DPoint pnt = new Geo2DPoint(point.X, point.Y);
                    pntList.Add(pnt);
                }

                Geo2DArea area = new Geo2DArea(pntList);
                if (area.CheckArea() == 1)
                {
                    area.ReverseArea();
                    PosList.Clear();
                    foreach(Geo2DPoint pnt in area.GetVertexes())
                    {
                        BasePoint point = new BasePoint(pnt.GetX(), pnt.GetY());
                        PosList.Add(point);
                    }
                }
                // True means no exception was thrown, whether or not the order was reversed.
                bRtn = true;
            }
            catch (Exception ex)
            {
                // Any exception from the geometry code is logged under this method's name and the
                // method returns false.
                BaseElement.Log4net.ErrorFormat("{0}:データ異常 {1}", MethodBase.GetCurrentMethod().Name, ex.ToString());  //異常ログの出力
            }
            return bRtn;
        }
        /// <summary>
        /// データの読み込み
        /// </summary>
        /// <param name="reader">読み込みファイルのストリームリーダー</param>
        /// <returns>true:正常 false:異常</returns>
        public override bool Load(ref StreamReader reader)
        {
            string buff = "";
            int cnt = 0;
            bool rstb = true;

            try
            {
                while ((buff = reader.ReadLine()) != null)
                {
                    // Lines starting with a NUL character or # are skipped and do not advance the
                    // data line count.
                    string first = buff.Substring(0, 1);
                    if (first.CompareTo("\0") != 0 && first.CompareTo("#") != 0)
                    {
                        cnt++;
                        string[] str = buff.Split(',');
                        if (cnt == 1)
                        {
                            PosNum = int.Parse(str[0]);
                            FillFlag = int.Parse(str[1]);
                            FillColor[0] = int.Parse(str[2]);
                            FillColor[1] = int.Parse(str[3]);
                            FillColor[2] = int.Parse(str[4]);
                        }
                        // The vertex range is computed from the header's PosNum; with PosNum 0 the
                        // range is empty and the break test matches cnt 1, so the loop ends right
                        // after the header.
                        if (cnt >= 2 && cnt <= (2 + PosNum - 1))
                        {
                            BasePoint pos = new BasePoint(double.Parse(str[0]), double.Parse(str[1]));

                            //領域を追加・更新がある場合、連続して同じ座標がある場合、削除する
                            bool dataCheck = false;
                            // Filtering runs only when the runtime type is exactly BaseArea, so
                            // subclasses keep every vertex. A point that GetSamPoint reports as
                            // the same (result 0) as the previously kept vertex within 0.1 is
                            // dropped; only neighbours are compared, so a last vertex equal to the
                            // first is kept.
                            if (this.GetType() == typeof(BaseArea) && PosList.Count > 0)
                            {
                                if (new BaseGeo().GetSamPoint(PosList[PosList.Count - 1], pos, 0.1) == 0)
                                {
                                    dataCheck = true;
                                }
                            }
                            if (dataCheck == false)
                            {
                                PosList.Add(pos);
                            }

                        }
                        // The stop test uses the header count rather than PosList.Count, so
                        // dropped duplicates do not make the loop read into the attribute lines.
                        if (cnt == (2 + PosNum - 1))
                        {
                            break;
                        }
                    }
                }

                //属性情報の取得
                rstb = LoadAttribute(ref reader);

                //ベースオブジェクト行P座標数
                if (PosNum != PosList.Count)
                {
                    // Dropped duplicates leave the list shorter than the header said; PosNum is
                    // brought to the real count, for example a header of 5 with one duplicate
                    // gives 4.
                    PosNum = PosList.Count;
                }

                //データチェック
                if (PosNum < 3)
                {
                    // Fewer than three vertices cannot enclose an area, so the element is marked
                    // DataAbnormal, Load returns false, and CorectArea is skipped.
                    DataAbnormal = true;
                    rstb = false;
                    BaseElement.Log4net.ErrorFormat("{0}:データ異常 {1}", MethodBase.GetCurrentMethod().Name, "頂点が3点未満");
                }
                if (DataAbnormal == false)
                {
                    rstb = CorectArea();
                }

                // Runs even when the data was flagged abnormal, passing whatever vertices were
                // kept.
                Coord.GetMinMaxFromPointList(PosList);
            }
            catch (Exception ex)
            {
                BaseElement.Log4net.ErrorFormat("{0}:データ異常 {1}", MethodBase.GetCurrentMethod().Name, ex.ToString());  //異常ログの出力
                rstb = false;
            }
            return rstb;
        }

        /// <summary>
        /// 要素の表示
        /// </summary>
        public override void Disp()
        {
            //レイヤー非表示の場合
            if (LayerShow == false)
            {
                // A hidden layer draws nothing; shapes drawn earlier are not removed by this
                // method.
                return;
            }
            switch (DataKind)
            {
                // For walls LineWidth packs two values: the low 16 bits are the wall width, scaled
                // by Coord.GetScale(0) and rounded into WallWidth, and the high 16 bits are the
                // stroke width, raised to 1 when zero. Example: 0x00020064 gives a width of 100
                // times the scale and stroke 2; 0x00000064 gives stroke 1. Both must be set before
                // DispWall, which reads them.
                case 21:    //壁
                    //インク要素に壁表示用にShapeを追加する(内(0)・外(1)寸法線)
                    WallWidth = (int)Math.Round((LineWidth & 0xFFFF) * Coord.GetScale(0));

                    widthLine = (int)(LineWidth >> 16 & 0xFFFF);
                    if (widthLine == 0)
                    {
                        widthLine = 1;
                    }

                    // Shape 1 is the offset outline named with OUT, shape 2 the other side with
                    // the plain name; after both calls DispName holds the plain name, and UnDisp
                    // removes both.
                    DispWall(1);
                    DispWall(2);
                    break;
                // Areas of kind 77 also get a handle drawn at every vertex, named so UnDisp can
                // remove them.
                case 77:    //領域
                    DispArea();
                    DispVertexCircle(); //頂点移動用円弧表示
                    break;

                default:
                    DispArea();
                    break;
            }
        }

        /// <summary>
        /// 外部から壁の外側・内側のどちらかのみの表示・非表示問い合わせ関数
        /// </summary>
        /// <param name="mode">true:外側 false：内側</param>
        public override void DispEdge(bool mode)
        {
            // WallMode is stored before the kind check, so it changes even for kinds that draw
            // nothing here, and AddShape reads it on later wall drawing and hit tests too.
            WallMode = mode;
            switch (DataKind)
            {
                // Only these four kinds draw an edge shape; any other kind returns without adding
                // anything.
                case 501:
                case 502:
                case 511:
                case 512:
                    DispWallEdge();
                    break;
            }
        }

        /// <summary>
        /// 領域の表示
        /// </summary>
        private void DispArea()
        {
            try
            {
                //描画エリアチェック
                BasePoints PosRect = GetRectArea();
                // Drawing is skipped when the bounding box fails Coord.CheckDrawing; no shape is
                // added and DispName keeps its previous value.
                if (Coord.CheckDrawing(PosRect.point1, PosRect.point2) == false)
                {
                    return;
                }

                // Vertices are handed to WPF without further conversion in this method.
                List<UnitPoint> posArea = new List<UnitPoint>();
                for (int i = 0; i < PosList.Count; i++)
                {
                    posArea.Add(new UnitPoint(PosList[i].X, PosList[i].Y));
                }

                //Polygon要素を生成
                Polygon AddPolyline = new Polygon();

                for (int i = 0; i < posArea.Count; i++)
                {
                    AddPolyline.Points.Add(new System.Windows.Point(posArea[i].X, posArea[i].Y));
                }

                //parationwlの場合
                if (DataKind == BaseDef.EL_PARTITION_POLE)
                {
                    int color = PaletteManager.WallLineColor_PartitionWall;
                    AddPolyline.Stroke = new SolidColorBrush(new ColorConvert().Colorref2Color(color));

                    //間取りグレースケールモード
                    AddPolyline.Stroke = new SolidColorBrush(Colors.Black);
                }
                //structuralwlの場合
                else if (DataKind == BaseDef.EL_STRUCTURAL_POLE)
                {
                    int color = (int)XmlInstance.XmlConfig.GetDatumDecimal("WALL", "WallLineColorStructuralWall");
                    AddPolyline.Stroke = new SolidColorBrush(new ColorConvert().Colorref2Color(color));

                    //間取りグレースケールモード
                    AddPolyline.Stroke = new SolidColorBrush(Colors.Black);
                }
                else
                {
                    // Kinds other than the two pole kinds use the element's own LineColor,
                    // converted from its COLORREF value.
                    AddPolyline.Stroke = new SolidColorBrush(new ColorConvert().Colorref2Color(LineColor));
                }

                //間取りグレースケールモード
                if (PaletteManager.MainPalette_Grayscale == 1)
                {
                    // Grayscale mode replaces whichever stroke color was chosen above with black.
                    AddPolyline.Stroke = new SolidColorBrush(Colors.Black);
                }

                // Area kinds use LineWidth whole as the stroke thickness, unlike kind 21, where
                // Disp splits the packed value.
                AddPolyline.StrokeThickness = LineWidth;

                if (LineType != 0)
                {
                    DoubleCollection dashArray = LinePattern.MakeLinePattern(LineType);
                    AddPolyline.StrokeDashArray = dashArray;
                }

                //Colorref2Color関数を使用してColorrefからColor型に変形、グラデーションの変数を定義
                var btoA2 = PaletteManager.MainPalette_Gradation;//0:グラデーションしない 1:グラデーションする

                // FillFlag is rewritten here and persists in the element: a nonzero flag becomes 2
                // only when the palette gradation setting is 1 and GradationMode is true,
                // otherwise 1. A flag of 0 stays 0, and the polygon then gets no fill.
                if (FillFlag != 0)
                {
                    if (btoA2 == 1)
                    {
                        FillFlag = 2;
                    }
                    else
                    {
                        FillFlag = 1;
                    }
                    if (this.GradationMode == false)
                    {
                        FillFlag = 1;
                    }
                }
                //FillFlag変数によって、該当の図形のフィルの更新条件が1:フィルの色のみ 2：フィルとグラデーション
                if (FillFlag == 1)
                {
                    //parationwlの場合
                    if (DataKind == BaseDef.EL_PARTITION_POLE)
                    {
                        int color = PaletteManager.WallLineColor_PartitionWall;
                        AddPolyline.Fill = new SolidColorBrush(new ColorConvert().Colorref2Color(color));
                    }
                    //structuralwlの場合
                    else if (DataKind == BaseDef.EL_STRUCTURAL_POLE)
                    {
                        int color = (int)XmlInstance.XmlConfig.GetDatumDecimal("WALL", "WallLineColorStructuralWall");
                        AddPolyline.Fill = new SolidColorBrush(new ColorConvert().Colorref2Color(color));
                    }
                    else
                    {
                        // Ordinary areas are filled from their FillColor array.
                        AddPolyline.Fill = new SolidColorBrush(new ColorConvert().Colorref2Color(FillColor));
                    }

                    // Percent mode takes priority. Otherwise opacity is lowered only when
                    // GridTransparent is 0 and TransParentMode is set, using GridTransparentValue
                    // with 50 as its default, so 50 gives opacity 0.5; in every other case the
                    // polygon stays fully opaque.
                    if (this.FilPercentMode == true)
                    {
                        AddPolyline.Opacity = this.FillPercentValue / 100;  //フィルパーセントモード
                    }
                    else
                    {
                        int iValue = (int)XmlInstance.XmlConfig.GetDatumDecimal("GRID", "GridTransparent");
                        if (iValue == 0)
                        {
                            if (this.TransParentMode == true)
                            {                                
                                iValue = (int)XmlInstance.XmlConfig.GetDatumDecimal("GRID", "GridTransparentValue",50);
                                AddPolyline.Opacity = iValue / 100d;
                            }
                        }
                    }

                    //間取りグレースケールモード
                    if (PaletteManager.MainPalette_Grayscale == 1 && this.GrayscaleMode == true)
                    {
                        // White replaces the solid fill only when both the palette grayscale
                        // setting and this element's GrayscaleMode are on.
                        AddPolyline.Fill = new SolidColorBrush(Colors.White);
                    }
                }
                else if (FillFlag == 2)
                {
                    //LinearGradientBrushのインスタンスを生成
                    LinearGradientBrush myLinearGradientBrush = new LinearGradientBrush();
                    //グラデーションの開始・終了位置を指定
                    myLinearGradientBrush.StartPoint = new System.Windows.Point(0, 0);
                    // With the brush's default relative mapping, the gradient runs along the
                    // diagonal of the polygon's bounding box, white at the top-left corner and
                    // FillColor at the bottom-right.
                    myLinearGradientBrush.EndPoint = new System.Windows.Point(1, 1);
                    //開始色をWHITE・終了色を色形状パレットの色に指定
                    myLinearGradientBrush.GradientStops.Add(new GradientStop() { Color = new ColorConvert().Colorref2Color(255, 255, 255), Offset = 0.0 });
                    myLinearGradientBrush.GradientStops.Add(new GradientStop() { Color = new ColorConvert().Colorref2Color(FillColor), Offset = 1.0 });
                    AddPolyline.Fill = myLinearGradientBrush;

                    int iValue = (int)XmlInstance.XmlConfig.GetDatumDecimal("GRID", "GridTransparent");
                    if (iValue == 0)
                    {
                        if (this.TransParentMode == true)
                        {
                            iValue = (int)XmlInstance.XmlConfig.GetDatumDecimal("GRID", "GridTransparentValue",50);
                            AddPolyline.Opacity = iValue / 100d;
                        }
                    }
                    //間取りグレースケールモード
                    if (PaletteManager.MainPalette_Grayscale == 1)
                    {
                        // Unlike the solid branch, this ignores GrayscaleMode: every gradient fill
                        // turns white in grayscale mode.
                        AddPolyline.Fill = new SolidColorBrush(Colors.White);
                    }
                }
                //名前の登録
                AddPolyline.Name = ElemName + ElemNo;
                // DispName records the drawn shape's name for later removal; if any step throws,
                // the catch clears DispName to empty.
                DispName = AddPolyline.Name;

                //当たり判定オフ
                AddPolyline.IsHitTestVisible = false;

                //インク要素にShapeを追加する
                GetInkP().Children.Add(AddPolyline);
            }
            catch (Exception)
            {
                DispName = "";
            }
        }

        /// <summary>
        /// 壁の表示
        /// </summary>
        private void DispWall(int shapeNo)
        {
            try
            {
                //描画エリアチェック
                BasePoints PosRect = GetRectArea();
                if (Coord.CheckDrawing(PosRect.point1, PosRect.point2) == false)
                {
                    return;
                }

                //Centerから外形寸法線への座標リストを作成
                List<BasePoint> lstPos = new List<BasePoint>();
                // The outline is one corner point per vertex, offset by half the wall width to the
                // side chosen by shapeNo; zero-length edges can leave out corners.
                MakeWallShape(ref lstPos, shapeNo);

                List<UnitPoint> posArea = new List<UnitPoint>();
                for (int i = 0; i < lstPos.Count; i++)
                {
                    posArea.Add(new UnitPoint(lstPos[i].X, lstPos[i].Y));
                }

                //Polygon要素を生成
                Polygon AddPolyline = new Polygon();
                for (int i = 0; i < posArea.Count; i++)
                {
                    AddPolyline.Points.Add(new System.Windows.Point(posArea[i].X, posArea[i].Y));
                }
                AddPolyline.Stroke = new SolidColorBrush(new ColorConvert().Colorref2Color(LineColor));
                //間取りグレースケールモード
                if (PaletteManager.MainPalette_Grayscale == 1)
                {
                    AddPolyline.Stroke = new SolidColorBrush(Colors.Black);
                }
                // The stroke comes from the high half of LineWidth as unpacked in Disp or
                // DragDisp, not from LineWidth itself.
                AddPolyline.StrokeThickness = widthLine;

                if (LineType != 0)
                {
                    //線の形状を取得する
                    DoubleCollection dashArray = LinePattern.MakeLinePattern(LineType);
                    AddPolyline.StrokeDashArray = dashArray;
                }

                // The OUT suffix lets UnDisp tell the first outline apart from the second, which
                // carries the plain name.
                if (shapeNo == 1)
                {
                    AddPolyline.Name = ElemName + ElemNo + "OUT";
                }
                else
                {
                    AddPolyline.Name = ElemName + ElemNo;
                }
                DispName = AddPolyline.Name;

                //当たり判定オフ
                AddPolyline.IsHitTestVisible = false;

                //インク要素にShapeを追加する
                GetInkP().Children.Add(AddPolyline);
            }
            catch (Exception)
            {
                DispName = "";
            }
        }

        /// <summary>
        /// 壁の外形寸法の外部からの表示
        /// </summary>
        private void DispWallEdge()
        {
            try
            {
                //描画エリアチェック
                BasePoints PosRect = GetRectArea();
                if (Coord.CheckDrawing(PosRect.point1, PosRect.point2) == false)
                {
                    return;
                }

                List<UnitPoint> posArea = new List<UnitPoint>();
                for (int i = 0; i < PosList.Count; i++)
                {
                    posArea.Add(new UnitPoint(PosList[i].X, PosList[i].Y));
                }

                //Polygon要素を生成
                Polygon AddPolyline = new Polygon();
                for (int i = 0; i < posArea.Count; i++)
                {
                    AddPolyline.Points.Add(new System.Windows.Point(posArea[i].X, posArea[i].Y));
                }
                AddPolyline.Stroke = new SolidColorBrush(Colors.Black);
                AddPolyline.StrokeThickness = widthLine;
                // Fill mode draws no outline stroke so only the body shows; outline mode draws a
                // thin line of width 1.0.
                if (WallMode == true)
                {
                    AddPolyline.StrokeThickness = 0;
                }
                else
                {
                    AddPolyline.StrokeThickness = 1.0;
                }

                if (LineType != 0)
                {
                    //線の形状を取得する
                    DoubleCollection dashArray = LinePattern.MakeLinePattern(LineType);
                    AddPolyline.StrokeDashArray = dashArray;
                }

                //structuralwlの場合
                if (DataKind == BaseDef.EL_STRUCTURAL_POLE || DataKind == BaseDef.EL_STRUCTURAL_AREA_POLE)
                {
                    // Structural kinds take the fill color from configuration and partition kinds
                    // from the palette; any other kind in DispEdge's list gets no Fill, so only
                    // its outline is drawn.
                    int color = (int)XmlInstance.XmlConfig.GetDatumDecimal("WALL", "WallLineColorStructuralWall");
                    AddPolyline.Fill = new SolidColorBrush(new ColorConvert().Colorref2Color(color));
                }
                //parationwlの場合
                else if (DataKind == BaseDef.EL_PARTITION_POLE || DataKind == BaseDef.EL_PARTITION_AREA_POLE)
                {
                    int color = PaletteManager.WallLineColor_PartitionWall;
                    AddPolyline.Fill = new SolidColorBrush(new ColorConvert().Colorref2Color(color));
                }
                //間取りグレースケールモード
                if (PaletteManager.MainPalette_Grayscale == 1)
                {
                    // In grayscale mode wall bodies turn black, whereas area fills turn white.
                    AddPolyline.Fill = new SolidColorBrush(Colors.Black);
                }

                if (WallMode == true)
                {
                    // The suffix follows WallMode, and UnDispEdge builds the same suffix from its
                    // mode argument, so both calls must be made with the same flag to remove the
                    // shape.
                    AddPolyline.Name = ElemName + ElemNo + "Fill";
                }
                else
                {
                    AddPolyline.Name = ElemName + ElemNo + "Outline";
                }

                // DispName keeps the plain name without the Fill or Outline suffix.
                DispName = ElemName + ElemNo;

                //当たり判定オフ
                AddPolyline.IsHitTestVisible = false;

                //インク要素にShapeを追加する
                GetInkP().Children.Add(AddPolyline);
            }
            catch (Exception)
            {
                DispName = "";
            }
        }
        /// <summary>
        /// 領域頂点移動用円弧の表示
        /// </summary>
        private void DispVertexCircle()
        {
            try
            {
                //描画エリアチェック
                BasePoints PosRect = GetRectArea();
                if (Coord.CheckDrawing(PosRect.point1, PosRect.point2) == false)
                {
                    return;
                }

                List<UnitPoint> posArea = new List<UnitPoint>();
                for (int i = 0; i < PosList.Count; i++)
                {
                    posArea.Add(new UnitPoint(PosList[i].X, PosList[i].Y));
                }

                for (int i = 0; i < PosList.Count; i++)
                {
                    Path path = new Path();
                    EllipseGeometry ec = new EllipseGeometry();
                    // Each handle is an ellipse of radius CircleRadius centered on the geometry
                    // origin and moved by its Margin to the vertex coordinates; the CIRCLE plus
                    // index name is what UnDisp searches for.
                    ec.RadiusX = ec.RadiusY = CircleRadius;
                    path.Data = ec;
                    path.Name = ElemName + ElemNo + "CIRCLE" + i;	//識別子
                    path.StrokeThickness = 1;
                    path.Stroke = new SolidColorBrush(Colors.Black);
                    path.Fill = new SolidColorBrush(Colors.White);
                    //間取りグレースケールモード
                    if (PaletteManager.MainPalette_Grayscale == 1)
                    {
                        path.Stroke = new SolidColorBrush(Colors.Black);
                        path.Fill = new SolidColorBrush(Colors.White);
                    }
                    path.Margin = new System.Windows.Thickness(posArea[i].X, posArea[i].Y, 0, 0);

                    //当たり判定オフ
                    path.IsHitTestVisible = false;

                    //インク要素にShapeを追加する
                    GetInkP().Children.Add(path);
                }
            }
            catch (Exception)
            {
                DispName = "";
            }
        }

        /// <summary>
        /// ドラッグ中の要素の表示
        /// </summary>
        public override void DragDisp()
        {
            // Mirrors Disp's kind branches but always uses the drag styling from configuration;
            // unlike Disp, it draws even when LayerShow is false.
            switch (DataKind)
            {
                // Same unpacking of LineWidth as in Disp, needed before DragDispWall because
                // MakeWallShape reads WallWidth and the stroke reads widthLine.
                case 21:    //壁
                    //インク要素に壁表示用にShapeを追加する(内(0)・外(1)寸法線)
                    WallWidth = (int)Math.Round((LineWidth & 0xFFFF) * Coord.GetScale(0));

                    widthLine = (int)(LineWidth >> 16 & 0xFFFF);
                    if (widthLine == 0)
                    {
                        widthLine = 1;
                    }

                    DragDispWall(1);
                    DragDispWall(2);
                    break;
                case 77:    //領域
                    DragDispArea();
                    DragDispVertexCircle(); //頂点移動用円弧表示
                    break;
                default:
                    DragDispArea();
                    break;
            }
        }

        /// <summary>
        /// ドラッグ中の領域の表示
        /// </summary>
        private void DragDispArea()
        {
            //描画エリアチェック
            try
            {
                BasePoints PosRect = GetRectArea();
                if (Coord.CheckDrawing(PosRect.point1, PosRect.point2) == false)
                {
                    return;
                }

                List<UnitPoint> posArea = new List<UnitPoint>();
                for (int i = 0; i < PosList.Count; i++)
                {
                    posArea.Add(new UnitPoint(PosList[i].X, PosList[i].Y));
                }

                //Polygon要素を生成
                Polygon AddPolyline = new Polygon();
                for (int i = 0; i < posArea.Count; i++)
                {
                    AddPolyline.Points.Add(new System.Windows.Point(posArea[i].X, posArea[i].Y));
                }

                // The drag color comes from the Maintenance section and is replaced by the TRACE
                // color in trace mode; width defaults to 1 and line type to 2 when the entries are
                // missing.
                int iColor = (int)XmlInstance.XmlConfig.GetDatumDecimal("Maintenance", "DragLineColor");
               
                if (PaletteManager.TraceModePalette_TraceMode == true)
                {
                    iColor = (int)XmlInstance.XmlConfig.GetDatumDecimal("TRACE", "TraceDragLineColor");
                }
                
                AddPolyline.Stroke = new SolidColorBrush(new ColorConvert().Colorref2Color(iColor));

                AddPolyline.StrokeThickness = (double)XmlInstance.XmlConfig.GetDatumDecimal("Maintenance", "DragLineWidht", 1);

                //線の形状を取得する
                DoubleCollection dashArray = LinePattern.MakeLinePattern((int)XmlInstance.XmlConfig.GetDatumDecimal("Maintenance", "DragLineType", 2));

                AddPolyline.StrokeDashArray = dashArray;

                AddPolyline.Name = ElemName + ElemNo;
                // The drag shape uses the same name as the normal display, so UnDisp removes
                // either one.
                DispName = AddPolyline.Name;

                //当たり判定オフ
                AddPolyline.IsHitTestVisible = false;

                //インク要素にShapeを追加する
                GetInkP().Children.Add(AddPolyline);
            }
            catch(Exception)
            {
                DispName = "";
            }
        }

        /// <summary>
        /// ドラッグ中の壁の表示
        /// </summary>
        private void DragDispWall(int shapeNo)
        {
            //描画エリアチェック
            try
            {
                BasePoints PosRect = GetRectArea();
                if (Coord.CheckDrawing(PosRect.point1, PosRect.point2) == false)
                {
                    return;
                }

                //Centerから外形寸法線への座標リストを作成
                List<BasePoint> lstPos = new List<BasePoint>();
                MakeWallShape(ref lstPos, shapeNo);

                List<UnitPoint> posArea = new List<UnitPoint>();
                for (int i = 0; i < lstPos.Count; i++)
                {
                    posArea.Add(new UnitPoint(lstPos[i].X, lstPos[i].Y));
                }

                //Polygon要素を生成
                Polygon AddPolyline = new Polygon();
                for (int i = 0; i < posArea.Count; i++)
                {
                    AddPolyline.Points.Add(new System.Windows.Point(posArea[i].X, posArea[i].Y));
                }

                // Same drag styling as DragDispArea, while the shape naming matches DispWall.
                int iColor = (int)XmlInstance.XmlConfig.GetDatumDecimal("Maintenance", "DragLineColor");

                if (PaletteManager.TraceModePalette_TraceMode == true)
                {
                    iColor = (int)XmlInstance.XmlConfig.GetDatumDecimal("TRACE", "TraceDragLineColor");
                }

                AddPolyline.Stroke = new SolidColorBrush(new ColorConvert().Colorref2Color(iColor));

                AddPolyline.StrokeThickness = (double)XmlInstance.XmlConfig.GetDatumDecimal("Maintenance", "DragLineWidht", 1);

                //線の形状を取得する
                DoubleCollection dashArray = LinePattern.MakeLinePattern((int)XmlInstance.XmlConfig.GetDatumDecimal("Maintenance", "DragLineType", 2));

                AddPolyline.StrokeDashArray = dashArray;


                if (shapeNo == 1)
                {
                    AddPolyline.Name = ElemName + ElemNo + "OUT";
                }
                else
                {
                    AddPolyline.Name = ElemName + ElemNo;
                }
                DispName = AddPolyline.Name;

                //当たり判定オフ
                AddPolyline.IsHitTestVisible = false;

                //インク要素にShapeを追加する
                GetInkP().Children.Add(AddPolyline);
            }
            catch (Exception)
            {
                DispName = "";
            }
        }
        /// <summary>
        /// ドラッグ中の領域頂点移動用円弧の表示
        /// </summary>
        private void DragDispVertexCircle()
        {
            //描画エリアチェック
            try
            {
                BasePoints PosRect = GetRectArea();
                if (Coord.CheckDrawing(PosRect.point1, PosRect.point2) == false)
                {
                    return;
                }

                List<UnitPoint> posArea = new List<UnitPoint>();
                for (int i = 0; i < PosList.Count; i++)
                {
                    posArea.Add(new UnitPoint(PosList[i].X, PosList[i].Y));
                }

                int iColor = (int)XmlInstance.XmlConfig.GetDatumDecimal("Maintenance", "DragLineColor");
                if (PaletteManager.TraceModePalette_TraceMode == true)
                {
                    iColor = (int)XmlInstance.XmlConfig.GetDatumDecimal("TRACE", "TraceDragLineColor");
                }

                // The styling is read once before the loop, so every handle gets the same width,
                // color and dash type.
                double iWidht = (double)XmlInstance.XmlConfig.GetDatumDecimal("Maintenance", "DragLineWidht", 1);

                //線の形状を取得する
                int iType = (int)XmlInstance.XmlConfig.GetDatumDecimal("Maintenance", "DragLineType", 2);

                // Handles are named as in DispVertexCircle, so the same UnDisp call clears them.
                for (int i = 0; i < PosList.Count; i++)
                {
                    Path path = new Path();
                    EllipseGeometry ec = new EllipseGeometry();
                    ec.RadiusX = ec.RadiusY = CircleRadius;
                    path.Data = ec;
                    path.Name = ElemName + ElemNo + "CIRCLE" + i;	//識別子
                    path.StrokeThickness = iWidht;
                    path.Stroke = new SolidColorBrush(new ColorConvert().Colorref2Color(iColor));
                    path.Fill = new SolidColorBrush(Colors.White);
                    path.Margin = new System.Windows.Thickness(posArea[i].X, posArea[i].Y, 0, 0);

                    DoubleCollection dashArray = LinePattern.MakeLinePattern(iType);

                    path.StrokeDashArray = dashArray;

                    //当たり判定オフ
                    path.IsHitTestVisible = false;

                    //インク要素にShapeを追加する
                    GetInkP().Children.Add(path);
                }
            }
            catch (Exception)
            {
                DispName = "";
            }
        }
        /// <summary>
        /// 要素のエコーバック表示
        /// </summary>
        public override void Echo()
        {
            //矩形選択エリアを表示
            EchoRect();

        }

        /// <summary>
        /// 要素の移動
        /// </summary>
        /// <param name="vectX">移動量X</param>
        /// <param name="vectY">移動量Y</param>
        public override void Move(double vectX, double vectY)
        {
            // Each delta is converted by Coord.ConvToUnitLength; X is added and Y subtracted, so a
            // positive vectY lowers Y. Example: if both deltas convert to 10, vertex (100, 100)
            // becomes (110, 90).
            for (int i = 0; i < PosList.Count; i++)
            {
                PosList[i].X += Coord.ConvToUnitLength(vectX);
                PosList[i].Y -= Coord.ConvToUnitLength(vectY);
            }
        }

        /// <summary>
        /// 要素の移動
        /// </summary>
        /// <param name="from">吸着元座標</param>
        /// <param name="to">吸着先座標</param>
        public override void Move(DispPoint from, SnapPoint to)
        {
            //マウスピッチでスナップしたマウスダウン座標を求める
            double pointx1 = Coord.ConvSnap(from.X);
            // The offset is measured from the snapped mouse-down point to the snap target and
            // added to both axes directly, with no unit conversion or Y negation. Example: from
            // snapping to (50, 50) and a target of (80, 40) shift every vertex by (30, -10).
            double pointy1 = Coord.ConvSnap(from.Y);

            //吸着方法別に位置調整する
            double offsetX = to.X - pointx1;
            double offsetY = to.Y - pointy1;
            for (int i = 0; i < PosList.Count; i++)
            {
                PosList[i].X += offsetX;
                PosList[i].Y += offsetY;
            }
        }

        /// <summary>
        /// 要素の表示のクリア
        /// </summary>
        /// <param name="unDispName">非表示id,件6</param>
        public override void UnDisp(string unDispName)
        {
            string undispstr = "";
            // Removes, when found, the shape with the plain name, the OUT shape and one CIRCLE
            // handle per current vertex index; names that are not found are skipped. The handle
            // search uses the current PosList.Count, so handles beyond that index are not
            // searched.
            if (unDispName != "")
            {
                Polygon uePath = LogicalTreeHelper.FindLogicalNode(GetInkP(), unDispName.ToString()) as Polygon;
                if (uePath != null)
                {
                    GetInkP().Children.Remove(uePath);
                }
            }
            undispstr = unDispName + "OUT";
            if (undispstr != "")
            {
                Polygon uePath = LogicalTreeHelper.FindLogicalNode(GetInkP(), undispstr.ToString()) as Polygon;
                if (uePath != null)
                {
                    GetInkP().Children.Remove(uePath);
                }
            }

            for (int i = 0; i < PosList.Count; i++)
            {
                undispstr = unDispName + "CIRCLE" + i;
                if (undispstr != "")
                {
                    Path uePath = LogicalTreeHelper.FindLogicalNode(GetInkP(), undispstr.ToString()) as Path;
                    if (uePath != null)
                    {
                        GetInkP().Children.Remove(uePath);
                    }
                }
            }
        }

        /// <summary>
        /// 要素の表示のクリア(外部表示の壁のみ)
        /// </summary>
        /// <param name="unDispName">非表示id,件6</param>
        /// <param name="mode">true:内側 false:外側</param>
        public override void UnDispEdge(string unDispName, bool mode)
        {
            //壁の外形のみ削除する
            string undispstr = "";
            // True removes the Fill shape and false the Outline shape, matching the WallMode
            // DispEdge used; nothing is removed when unDispName is empty.
            if(mode == true)
            {
                undispstr = unDispName + "Fill";
            }
            else
            {
                undispstr = unDispName + "Outline";
            }


            if (unDispName != "")
            {
                Polygon uePath = LogicalTreeHelper.FindLogicalNode(GetInkP(), undispstr.ToString()) as Polygon;
                if (uePath != null)
                {
                    GetInkP().Children.Remove(uePath);
                }
            }
        }
        /// <summary>
        /// 外包図形レットの取得
        /// </summary>
        public override BasePoints GetRectArea()
        {
            // Starting from the int range limits lets the first vertex replace every bound; point1
            // is the minimum corner and point2 the maximum. Example: vertices (0,0), (40,10),
            // (20,30) give (0,0) and (40,30). With no vertices the sentinels are returned
            // unchanged, minimum above maximum.
            double minX = 2147483647;
            double minY = 2147483647;
            double maxX = -2147483648;
            double maxY = -2147483648;
            for (int i = 0; i < PosList.Count; i++)
            {
                if (PosList[i].X < minX) { minX = PosList[i].X; }
                if (PosList[i].Y < minY) { minY = PosList[i].Y; }
                if (PosList[i].X > maxX) { maxX = PosList[i].X; }
                if (PosList[i].Y > maxY) { maxY = PosList[i].Y; }
            }
            return new BasePoints(new BasePoint(minX, minY), new BasePoint(maxX, maxY));
        }

        /// <summary>
        /// 指定位置が頂点かどうか
        /// </summary>
        /// <param name="pos">指定座標</param>
        /// <returns>true:指定座標上に頂点がある、false:頂点がない</returns>
        public override bool IsVertex(DispPoint pos)
        {
            BaseGeo geo = new BaseGeo();

            //頂点を走査する
            for (int i = 0; i < PosList.Count; i++)
            {
                // A vertex matches when GetSamPoint returns 0 within Coord.DIST, and the first
                // match ends the scan.
                if (geo.GetSamPoint(pos, PosList[i], Coord.DIST) == 0)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 指定位置が辺上にあるか
        /// </summary>
        /// <param name="pos">指定座標</param>
        /// <returns>true:指定座標上に辺がある、false:辺がない</returns>
        public override bool IsSidePoint(DispPoint pos)
        {
            BaseGeo geo = new BaseGeo();

            //壁の場合
            if (this.DataKind == BaseDef.EL_KWALL)
            {
                //外側の線上にあるか調べる
                List<BasePoint> lstPos = new List<BasePoint>();
                // For this wall kind, both outlines are rebuilt from the current WallWidth or
                // WallFillWidth; a point counts as on the side when the outer test gives 1 or 2
                // and the inner test gives 0 or 2, both with tolerance 0.01.
                MakeWallShape(ref lstPos, 1);
                int kekka1 = geo.CheakAreaInOut(lstPos, pos, 0.01);

                //内側の線上にあるか調べる
                lstPos.Clear();
                MakeWallShape(ref lstPos, 2);
                int kekka2 = geo.CheakAreaInOut(lstPos, pos, 0.01);

                //それぞれの線上になかった or 一応リンク部分の修正
                if (((kekka1 == 1) || (kekka1 == 2)) &&
                    ((kekka2 == 0) || (kekka2 == 2)))
                {
                    return true;
                }
            }
            else
            {
                // Each edge from vertex i to i+1 is tested, and the last index pairs with vertex 0
                // so the closing side is included; a GetLineLR result of 0 counts as on the line.
                for (int i = 0; i < PosList.Count; i++)
                {
                    if (i < PosList.Count - 1)
                    {
                        //線上にあるか調べる
                        int kekka = geo.GetLineLR(PosList[i], PosList[i + 1], pos, true);
                        if (kekka == 0)
                        {
                            return true;
                        }
                    }
                    else
                    {
                        //線上にあるか調べる(始点と終点を結ぶ線も調べる)
                        int kekka = geo.GetLineLR(PosList[i], PosList[0], pos, true);
                        if (kekka == 0)
                        {
                            return true;
                        }
                    }
                }

                //領域の場合
                if (this.DataKind == 77)
                {
                    // Kind 77 also accepts a point within Coord.ConvToUnitLength(5) of any vertex,
                    // so clicks near the vertex handles count as side hits.
                    for (int i = 0; i < PosList.Count; i++)
                    {
                        double kyori = geo.GetLineLen(pos, PosList[i]);
                        if (kyori <= Coord.ConvToUnitLength(5))
                        {
                            return true;
                        }

                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 指定座標が領域の範囲内・中かどうか調べる
        /// </summary>
        /// <param name="pos"></param>
        /// <returns></returns>
        public override bool HitTest(DispPoint pos)
        {
            BaseGeo geo = new BaseGeo();

            //壁の場合
            if (this.DataKind == BaseDef.EL_KWALL)
            {
                //外側の線上にあるか調べる
                List<BasePoint> lstPos = new List<BasePoint>();
                // Walls are tested against their outer outline only, other kinds against PosList;
                // results 1 and 2 count as a hit, with tolerance 0.01.
                MakeWallShape(ref lstPos, 1);
                int kekka1 = geo.CheakAreaInOut(lstPos, pos, 0.01);
                if ((kekka1 == 1) ||
                    (kekka1 == 2))
                {
                    return true;
                }
            }
            else
            {
                int kekka = geo.CheakAreaInOut(PosList, pos, 0.01);
                if ((kekka == 1) ||
                    (kekka == 2))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 中かどうか調べる
        /// </summary>
        /// <param name="area"></param>
        /// <returns></returns>
        public override bool TrapTest(BaseArea area)
        {
            BaseGeo geo = new BaseGeo();
            // Returns true only if no vertex of this element gets -1 or 0 from CheakAreaInOut
            // against the other area's vertices; an element without vertices returns true.
            for (int i = 0; i < PosList.Count; i++)
            {
                //座標をポイント型にセットする
                BasePoint point = new BasePoint(PosList[i].X, PosList[i].Y);

                //線上にあるか調べる
                int kekka = geo.CheakAreaInOut(area.PosList, point, 0.0000001);
                if (kekka == -1 ||
                    kekka == 0)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 指定位置の頂点のタイプを返す
        /// </summary>
        /// <param name="pos1">編集対象座標</param>
        /// <param name="pos2">調整後座標</param>
        /// <param name="vectX">X移動量</param>
        /// <param name="vectY">Y移動量</param>
        /// <returns>0=頂点編集対象なし 1=任意頂点を移動</returns>
        /// <int val="0">０：頂点編集対象なし</int>
        /// <int val="1">  --- 廃止 ---</int>
        /// <int val="2">左下頂点</int>
        /// <int val="3">左上頂点</int>
        /// <int val="4">右上頂点</int>
        /// <int val="5">右下頂点</int>
        public override int GetVertexType(DispPoint pos1, SnapPoint pos2, ref double vectX, ref double vectY)
        {
            // Works on the bounding box, not the real vertices: its four corners go to
            // Coord.GetVertexType in the order left-bottom, left-top, right-top, right-bottom, and
            // the code returned picks which corner the vector is measured from. Example: box
            // (0,0)-(100,50), code 4 and pos2 (120,60) give vectX 20 and vectY 10. For any other
            // code vectX and vectY keep the caller's values.
            BasePoints PosRect = GetRectArea();

            //左下Ｘ・Ｙ座標
            double saveX1 = PosRect.point1.X;
            double saveY1 = PosRect.point1.Y;

            //右上Ｘ・Ｙ座標
            double saveX2 = PosRect.point2.X;
            double saveY2 = PosRect.point2.Y;

            //単純な矩形に対する頂点リスト（左下・左上・右上・右下）
            List<BasePoint> lstPoint = new List<BasePoint>
            {
                new BasePoint(saveX1, saveY1) , new BasePoint(saveX1, saveY2),
                new BasePoint(saveX2, saveY2) , new BasePoint(saveX2, saveY1)
            };

            int rect = Coord.GetVertexType(lstPoint, pos1);
            switch (rect)
            {
                case 2://左下
                    vectX = pos2.X - saveX1;
                    vectY = pos2.Y - saveY1;
                    break;
                case 3://左上頂点
                    vectX = pos2.X - saveX1;
                    vectY = pos2.Y - saveY2;
                    break;
                case 4://右上
                    vectX = pos2.X - saveX2;
                    vectY = pos2.Y - saveY2;
                    break;
                case 5://右下
                    vectX = pos2.X - saveX2;
                    vectY = pos2.Y - saveY1;
                    break;
            }

            return rect;
        }

        /// <summary>
        /// 頂点を移動する
        /// </summary>
        /// <param name="pos1">編集対象座標</param>
        /// <param name="pos2">調整後座標</param>
        /// <int val="0">０：頂点編集対象なし</int>
        /// <int val="1">  --- 廃止 ---</int>
        /// <int val="2">左下頂点</int>
        /// <int val="3">左上頂点</int>
        /// <int val="4">右上頂点</int>
        /// <int val="5">右下頂点</int>
        public override void MoveVertex(DispPoint pos1, SnapPoint pos2)
        {
            // Takes the box before the move and passes it to MoveVertexGroup together with the
            // corner code and vector from GetVertexType.
            BasePoints PosRect = GetRectArea();

            //初期値
            var x1 = PosRect.point1.X;
            var y1 = PosRect.point1.Y;
            var x2 = PosRect.point2.X;
            var y2 = PosRect.point2.Y;

            //頂点の取得と、移動量の計算
            double vectX = 0;
            double vectY = 0;
            int nRtn = GetVertexType(pos1, pos2, ref vectX, ref vectY);

            //頂点の移動
            MoveVertexGroup(vectX, vectY, nRtn,x1, y1, x2, y2);
        }

        /// <summary>
        /// 頂点を移動する
        /// </summary>
        /// <param name="vectX">移動量X</param>
        /// <param name="vectY">移動量Y</param>
        /// <param name="posNum">指定位置　左下：2 左上：3 右上：4 右下：5</param>
        public override void MoveVertex(double vectX, double vectY, int posNum)
        {
            // Used when the corner code and vector are already known, skipping the hit test; the
            // box still comes from this element's own vertices.
            BasePoints PosRect = GetRectArea();

            //初期値
            var x1 = PosRect.point1.X;
            var y1 = PosRect.point1.Y;
            var x2 = PosRect.point2.X;
            var y2 = PosRect.point2.Y;

            //頂点の移動
            MoveVertexGroup(vectX, vectY, posNum, x1, y1, x2, y2);
        }
        /// <summary>
        /// 頂点を移動する(グループ化専用)
        /// </summary>
        /// <param name="vectX">移動量X</param>
        /// <param name="vectY">移動量Y</param>
        /// <param name="posNum">指定位置　左下：2 左上：3 右上：4 右下：5</param>
        public override void MoveVertexGroup(double vectX, double vectY, int posNum, double x1, double y1, double x2, double y2)
        {
            //外包図形レット
            bool ientryflg = false;
            // The box is a parameter rather than recomputed here, and each vertex is mapped by
            // Coord.CalcDeformationVolumeX and Y from that box and the code; the two flags are
            // passed by ref and carried across all vertices of the loop.
            bool ieyetryflg = false;

            //頂点の移動
            for (int i = 0; i < PosList.Count; i++)
            {
                PosList[i].X = Coord.CalcDeformationVolumeX(vectX, posNum, x1, x2, PosList[i].X, ref ientryflg);
                PosList[i].Y = Coord.CalcDeformationVolumeY(vectY, posNum, y1, y2, PosList[i].Y, ref ieyetryflg);
            }
        }

        /// <summary>
        /// 指定位置の辺のタイプを返す
        /// </summary>
        /// <param name="pos1">編集対象座標</param>
        /// <param name="pos2">調整後座標</param>
        /// <param name="vectX">X移動量</param>
        /// <param name="vectY">Y移動量</param>
        /// <returns></returns>
        /// <int val="10">左辺編集</int>
        /// <int val="11">右辺編集</int>
        /// <int val="12">上辺編集</int>
        /// <int val="13">下辺編集</int>
        public override int GetSideType(DispPoint pos1, SnapPoint pos2, ref double vectX, ref double vectY)
        {
            BasePoints PosRect = GetRectArea();

            //左下Ｘ・Ｙ座標
            double saveX1 = PosRect.point1.X;
            double saveY1 = PosRect.point1.Y;

            //右上Ｘ・Ｙ座標
            double saveX2 = PosRect.point2.X;
            double saveY2 = PosRect.point2.Y;

            //単純な矩形に対する頂点リスト（左下・左上・右上・右下）
            List<BasePoint> lstPoint = new List<BasePoint>
            {
                new BasePoint(saveX1, saveY1) , new BasePoint(saveX1, saveY2),
                new BasePoint(saveX2, saveY2) , new BasePoint(saveX2, saveY1)
            };

            // Works like GetVertexType but for edges: codes 10 and 11 move only X, 12 and 13 only
            // Y. Example: box (0,0)-(100,50), code 11 and pos2.X 130 give vectX 30 and vectY 0;
            // codes outside 10 to 13 leave the vectors as passed.
            int rect = Coord.GetSideType(lstPoint, pos1, pos2);
            switch (rect)
            {
                case 10://左辺編集
                    vectX = pos2.X - saveX1;
                    vectY = 0;
                    break;
                case 11://右辺　
                    vectX = pos2.X - saveX2;
                    vectY = 0;
                    break;
                case 12://上辺　
                    vectX = 0;
                    vectY = pos2.Y - saveY2;
                    break;
                case 13://下辺　
                    vectX = 0;
                    vectY = pos2.Y - saveY1;
                    break;
            }

            return rect;
        }

        /// <summary>
        /// 辺を移動する
        /// </summary>
        /// <param name="pos1">編集対象座標</param>
        /// <param name="pos2">調整後座標</param>
        public override void MoveSide(DispPoint pos1, SnapPoint pos2)
        {
            // Takes the box before the move so MoveSideGroup deforms against the original bounds.
            BasePoints PosRect = GetRectArea();

            //初期値
            var x1 = PosRect.point1.X;
            var y1 = PosRect.point1.Y;
            var x2 = PosRect.point2.X;
            var y2 = PosRect.point2.Y;

            //頂点の取得と、移動量の計算
            double vectX = 0;
            double vectY = 0;
            int nRtn = GetSideType(pos1, pos2, ref vectX, ref vectY);

            //辺の移動
            MoveSideGroup(vectX, vectY, nRtn, x1, y1, x2, y2);
        }

        /// <summary>
        /// 辺を移動する
        /// </summary>
        /// <param name="vectX">移動量X</param>
        /// <param name="vectY">移動量Y</param>
        /// <param name="posNum">指定位置　左辺：10 右辺：11 上辺：12 下辺：13</param>
        public override void MoveSide(double vectX, double vectY, int posNum)
        {
            BasePoints PosRect = GetRectArea();

            //初期値
            var x1 = PosRect.point1.X;
            var y1 = PosRect.point1.Y;
            var x2 = PosRect.point2.X;
            var y2 = PosRect.point2.Y;

            //辺の移動
            MoveSideGroup(vectX, vectY, posNum, x1, y1, x2, y2);
        }
        /// <summary>
        /// 辺を移動する(グループ化専用)
        /// </summary>
        /// <param name="vectX">移動量X</param>
        /// <param name="vectY">移動量Y</param>
        /// <param name="posNum">指定位置　左辺：10 右辺：11 上辺：12 下辺：13</param>
        public override void MoveSideGroup(double vectX, double vectY, int posNum, double x1, double y1, double x2, double y2)
        {
            //外包図形レット
            bool ientryflg = false;
            // Same loop as MoveVertexGroup; the side code in posNum tells the Coord calculations
            // which edge moves.
            bool ieyetryflg = false;

            //頂点の移動
            for (int i = 0; i < PosList.Count; i++)
            {
                PosList[i].X = Coord.CalcDeformationVolumeX(vectX, posNum, x1, x2, PosList[i].X, ref ientryflg);
                PosList[i].Y = Coord.CalcDeformationVolumeY(vectY, posNum, y1, y2, PosList[i].Y, ref ieyetryflg);
            }
        }

        /// <summary>
        /// 要素の鏡像
        /// </summary>
        /// <param name="mode">0 X軸に対する鏡像,1 Y軸に対する鏡像</param>
        /// <param name="vect">移動量</param>
        public override void Mirror(int mode, double vect)
        {
            //頂点を鏡像する
            for (int i = 0; i < PosList.Count; i++)
            {
                // Mode 0 mirrors the Y values and any other mode mirrors X, each through
                // Coord.MirrorCalc with vect; MirrorSub runs once after every vertex is done.
                if (mode == 0)
                {
                    //Y座標
                    PosList[i].Y = Coord.MirrorCalc(vect, PosList[i].Y);
                }
                else
                {
                    //X座標
                    PosList[i].X = Coord.MirrorCalc(vect, PosList[i].X);
                }
            }

            MirrorSub(mode);
        }

        /// <summary>
        /// 要素の回転
        /// </summary>
        /// <param name="pt">回転中心</param>
        /// <param name="ang">回転角度（ラジアン）</param>
        public override void Rotate(DispPoint pt, double ang)
        {
            BaseGeo geo = new BaseGeo();
            BasePoint pos = new BasePoint();

            //頂点を回転する
            for (int i = 0; i < PosList.Count; i++)
            {
                // Each vertex is passed by ref to GetRotePoint and stored back, so the list holds
                // whatever point object the call leaves in pos.
                pos = PosList[i];

                geo.GetRotePoint(ref pos, pt, ang);

                PosList[i] = pos;
            }
        }

        /// <summary>
        /// 要素の拡大縮小
        /// </summary>
        /// <param name="dwScale">拡大縮小比率</param>
        /// <param name="pBasePnt">拡大縮小基準点</param>
        public override void ScalingElem(double dwScale, BasePoint pBasePnt)
        {
            // A zero factor is refused, leaving the shape as it was; negative factors are not
            // refused. Example: base (10,10), factor 2 and vertex (20,15) give (30,20).
            if(dwScale == 0)
            {
                return;
            }

            for (int i = 0; i < PosList.Count; i++)
            {
                PosList[i].X = pBasePnt.X + ((PosList[i].X - pBasePnt.X) * dwScale);
                PosList[i].Y = pBasePnt.Y + ((PosList[i].Y - pBasePnt.Y) * dwScale);
            }
        }

        //----------------------------------------
        // 壁の内側・外側判定座標作成
        //----------------------------------------
        /// <summary>
        /// 必要となる座標群の算出
        /// </summary>
        /// <param name="lstPos">座標群</param>
        /// <param name="shapeNo">1:外側 2:内側</param>
        private void MakeWallShape(ref List<BasePoint> lstPos, int shapeNo)
        {
            //閉曲線数
            int posCnt = PosList.Count;

            //接続リンクは前から順に辿って処理する
            AddShape(ref lstPos, posCnt - 1, 0, 1, shapeNo);

            // One corner is made per vertex in order: the first call handles vertex 0 with the
            // last vertex as predecessor, the loop handles vertices 1 to n-2, and the last call
            // handles n-1 wrapping to 0. Example: four vertices give the triples (3,0,1), (0,1,2),
            // (1,2,3), (2,3,0). The indexing expects at least three vertices, as Load enforces.
            for (int i = 0; i < posCnt - 2; i++)
            {
                AddShape(ref lstPos, i, i + 1, i + 2, shapeNo);
            }

            AddShape(ref lstPos, posCnt - 2, posCnt - 1, 0, shapeNo);
        }
        //----------------------------------------
        // 寸法線作成補助関数
        //----------------------------------------
        /// <summary>
        /// Shape座標群に一つ追加
        /// </summary>
        /// <param name="lstPos">作成済み登録済み座標</param>
        /// <param name="shapeNo">1:外側 2:内側</param>
        private void AddShape(ref List<BasePoint> lstPos, int iElem1, int iElem2, int iElem3, int shapeNo)
        {
            BaseGeo geo = new BaseGeo();

            List<BasePoint> sublstPos = new List<BasePoint>();
            BasePoint renpos1 = new BasePoint();
            BasePoint renpos2 = new BasePoint();
            BasePoint corpos = new BasePoint();

            double sita = 0;
            // pdx is half the wall width in unit length, taken from WallFillWidth in WallMode and
            // from WallWidth otherwise.
            double pdx = Coord.ConvToUnitLength(WallWidth) / 2;
            double pdy = 0;
            double pos = 0;

            //----------------------------------------
            // 指定直線からの寸法取得
            //----------------------------------------
            sublstPos.Clear();

            //壁編集中の場合、壁の幅を変更する
            if (this.WallMode == true)
            {
                pdx = Coord.ConvToUnitLength(this.WallFillWidth) / 2;
            }
            else
            {
                pdx = Coord.ConvToUnitLength(this.WallWidth) / 2;
            }

            //1つ目の寸法線
            if (shapeNo == 1)
            {
                // For each of the two edges meeting at iElem2, both end points are moved by (-sin
                // sita, cos sita) times pdx; shape 2 uses the opposite sign. Example: an edge with
                // sita 0 and pdx 5 is shifted by (0, 5) for shape 1 and (0, -5) for shape 2.
                renpos1 = new BasePoint(PosList[iElem1].X, PosList[iElem1].Y);
                renpos2 = new BasePoint(PosList[iElem2].X, PosList[iElem2].Y);

                // A zero-length edge within Coord.DIST returns early, so no corner is added for
                // this vertex and the outline has one point fewer.
                if ( geo.GetSamPoint(renpos1, renpos2, Coord.DIST) == 0 )
                {
                    return;
                }

                //直線の傾き角度（ラジアン）を求める
                sita = geo.GetLineAngle(renpos1, renpos2);
                
                pos = PosList[iElem1].X - Math.Sin(sita) * pdx;
                pdy = PosList[iElem1].Y + Math.Cos(sita) * pdx;
                sublstPos.Add(new BasePoint(pos, pdy)); //○要素の連結後

                pos = PosList[iElem2].X - Math.Sin(sita) * pdx;
                pdy = PosList[iElem2].Y + Math.Cos(sita) * pdx;
                sublstPos.Add(new BasePoint(pos, pdy)); //●壁要素

                renpos1 = new BasePoint(PosList[iElem2].X, PosList[iElem2].Y);
                renpos2 = new BasePoint(PosList[iElem3].X, PosList[iElem3].Y);

                if (geo.GetSamPoint(renpos1, renpos2, Coord.DIST) == 0)
                {
                    return;
                }

                //直線の傾き角度（ラジアン）を求める
                sita = geo.GetLineAngle(renpos1, renpos2);

                pos = PosList[iElem2].X - Math.Sin(sita) * pdx;
                pdy = PosList[iElem2].Y + Math.Cos(sita) * pdx;
                sublstPos.Add(new BasePoint(pos, pdy)); //●壁要素

                pos = PosList[iElem3].X - Math.Sin(sita) * pdx;
                pdy = PosList[iElem3].Y + Math.Cos(sita) * pdx;
                sublstPos.Add(new BasePoint(pos, pdy)); //○要素の連結前
            }
            //2つ目の寸法線
            else
            {
                renpos1 = new BasePoint(PosList[iElem1].X, PosList[iElem1].Y);
                renpos2 = new BasePoint(PosList[iElem2].X, PosList[iElem2].Y);

                if (geo.GetSamPoint(renpos1, renpos2, Coord.DIST) == 0)
                {
                    return;
                }

                //直線の傾き角度（ラジアン）を求める
                sita = geo.GetLineAngle(renpos1, renpos2);

                // Same construction as shape 1 with the offset negated, so the second outline lies
                // on the other side of the center line at the same distance.
                pos = PosList[iElem1].X + Math.Sin(sita) * pdx;
                pdy = PosList[iElem1].Y - Math.Cos(sita) * pdx;
                sublstPos.Add(new BasePoint(pos, pdy));

                pos = PosList[iElem2].X + Math.Sin(sita) * pdx;
                pdy = PosList[iElem2].Y - Math.Cos(sita) * pdx;
                sublstPos.Add(new BasePoint(pos, pdy));

                renpos1 = new BasePoint(PosList[iElem2].X, PosList[iElem2].Y);
                renpos2 = new BasePoint(PosList[iElem3].X, PosList[iElem3].Y);

                if (geo.GetSamPoint(renpos1, renpos2, Coord.DIST) == 0)
                {
                    return;
                }

                //直線の傾き角度（ラジアン）を求める
                sita = geo.GetLineAngle(renpos1, renpos2);

                pos = PosList[iElem2].X + Math.Sin(sita) * pdx;
                pdy = PosList[iElem2].Y - Math.Cos(sita) * pdx;
                sublstPos.Add(new BasePoint(pos, pdy));

                pos = PosList[iElem3].X + Math.Sin(sita) * pdx;
                pdy = PosList[iElem3].Y - Math.Cos(sita) * pdx;
                sublstPos.Add(new BasePoint(pos, pdy));
            }


            //----------------------------------------
            //求まった線分同士の交点を求める
            //　線分の延長した場合
            //----------------------------------------
            geo.GetCrossLine(sublstPos, ref corpos);

            // The two offset segments, points 0-1 and 2-3, are crossed as extended lines to give
            // the corner at iElem2. Example: vertex (10,0) between an edge along +X and one along
            // +Y with pdx 5 gives offset lines y = 5 and x = 5, so the corner is (5,5).
            lstPos.Add(new BasePoint(corpos.X, corpos.Y));

            return;
        }
    }
}
