/*
 * Defines the common base of drawing elements: identity, line style, display level and the owning
 * database, plus default behaviour that element classes override. Saving writes a header line,
 * then the element's own lines through SaveDetail, then an attribute line. Loading mirrors this
 * after the header has been read, with Load defaulting to reading only the attribute line. The
 * hit-test, move and rotate overloads take BasePoint or raw doubles and funnel into the
 * DispPoint/SnapPoint virtuals, so a subclass overrides only those. Vertex and side dragging work
 * on the bounding rectangle from GetRectArea, which subclasses supply.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Xml;
using Briveto.Madori.Common;

namespace Briveto.Madori.DB
{
    /// <summary>
    /// 全図形要素の基底クラス
    /// Coordinates are held in plan units (Y up). Arguments of type BasePoint or double that are
    /// not DispPoint/SnapPoint are display coordinates, as ElemDB and the commands pass them.
    /// </summary>
    public class BaseElement
    {
        /// <summary>
        /// A single logger shared by every element class, since it is static and named after
        /// BaseElement.
        /// </summary>
        protected static readonly log4net.ILog Log4net = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>シンボル（部品）はグループ要素</summary>
        public const int SYMBOL = BaseDef.FIG_GROUP;

        /// <summary>作図コマンドが付けるデータ種別</summary>
        public enum ELEMENTTYPE
        {
            /// <summary>
            /// Each member carries the numeric value of its BaseDef constant, so casting DataKind
            /// to this enum needs no mapping.
            /// </summary>
            SPACE = BaseDef.EL_AREA,
            WALL = BaseDef.EL_KWALL,
            TRACK = BaseDef.EL_TRACK
        }

        #region フィールド/プロパティ

        /// <summary>要素ID（BaseDef.FIG_*）</summary>
        public int ElemID { get; set; }
        /// <summary>データ種別（BaseDef.EL_*）</summary>
        public int DataKind { get; set; }
        /// <summary>要素名</summary>
        public string ElemName { get; set; } = "ELEM";
        /// <summary>描画エレメント名</summary>
        public string DispName { get; set; } = "";
        /// <summary>表示用の名称</summary>
        public string DisplayName { get; set; } = "";
        /// <summary>要素番号（DBで採番）</summary>
        public int ElemNo { get; set; }
        /// <summary>格納先DB</summary>
        public BaseDB baseDB;
        /// <summary>回転角度（度）</summary>
        public double RotateAngle { get; set; }
        /// <summary>線種</summary>
        public int LineType { get; set; }
        /// <summary>線色（COLORREF）</summary>
        public int LineColor { get; set; }
        /// <summary>線幅（壁は下位16bit:壁幅、上位16bit:芯線幅）</summary>
        public int lineWidth;
        /// <summary>
        /// The public field and this property read and write the same storage. For walls, callers
        /// pack two 16-bit widths into the one int.
        /// </summary>
        public int LineWidth { get { return lineWidth; } set { lineWidth = value; } }
        /// <summary>芯線の表示幅</summary>
        public int widthLine;
        /// <summary>壁の表示幅</summary>
        public int WallWidth { get; set; }
        /// <summary>表示レベル</summary>
        public int DispLevel { get; set; }
        /// <summary>表示レベルの表示可否</summary>
        public bool LayerShow { get; set; } = true;
        /// <summary>読込データ異常</summary>
        public bool DataAbnormal { get; set; }
        /// <summary>
        /// These three modes are copied with the other common fields. Nothing else in this class
        /// reads them.
        /// </summary>
        public bool TransParentMode { get; set; }
        public bool GradationMode { get; set; }
        public bool GrayscaleMode { get; set; }
        /// <summary>読込ファイルのバージョン（例: MIZ02.02）</summary>
        public string VersionString { get; set; } = "";

        #endregion

        #region 複写・属性

        /// <summary>
        /// A fresh object of the runtime type with the common fields copied. It neither clones
        /// the object (subclasses refill their own lists) nor calls SetData.
        /// </summary>
        public virtual BaseElement CreateCopy()
        {
            // Activator needs a public parameterless constructor on every subclass. That
            // constructor's own settings are then overwritten by CopyBaseData.
            BaseElement copy = (BaseElement)Activator.CreateInstance(GetType());
            copy.CopyBaseData(this);
            return copy;
        }

        /// <summary>
        /// 指定要素のデータを複写する（baseData が false なら共通部は複写しない）
        /// </summary>
        public virtual void SetData(BaseElement srcElem, bool baseData = true)
        {
            if (baseData)
            {
                // With baseData false, the common fields, including ElemNo and baseDB, keep the
                // target's values. This lets a caller take only the element-specific data.
                CopyBaseData(srcElem);
            }
        }

        /// <summary>
        /// Shares the source's baseDB reference rather than copying the database, so a copy draws
        /// on the same canvas as its source.
        /// </summary>
        private void CopyBaseData(BaseElement src)
        {
            ElemID = src.ElemID;
            DataKind = src.DataKind;
            ElemName = src.ElemName;
            DispName = src.DispName;
            DisplayName = src.DisplayName;
            ElemNo = src.ElemNo;
            baseDB = src.baseDB;
            RotateAngle = src.RotateAngle;
            LineType = src.LineType;
            LineColor = src.LineColor;
            lineWidth = src.lineWidth;
            widthLine = src.widthLine;
            WallWidth = src.WallWidth;
            DispLevel = src.DispLevel;
            LayerShow = src.LayerShow;
            DataAbnormal = src.DataAbnormal;
            TransParentMode = src.TransParentMode;
            GradationMode = src.GradationMode;
            GrayscaleMode = src.GrayscaleMode;
            VersionString = src.VersionString;
        }

        /// <summary>
        /// 共通属性の文字列
        /// </summary>
        public virtual string GetAttrToString()
        {
            string str = "=====基本クラス=====";
            str += "\n要素ID = " + ElemID;
            str += "\n要素名 = " + ElemName;
            str += "\n要素NO = " + ElemNo;
            str += "\n表示名 = " + DispName;
            str += "\nデータ種別 = " + DataKind;
            str += "\n表示レベル = " + DispLevel;
            str += "\n線種 = " + LineType;
            str += "\n線色 = " + LineColor;
            str += "\n線幅 = " + LineWidth;
            str += "\n角度 = " + RotateAngle;
            return str;
        }

        #endregion

        #region ファイル

        /// <summary>
        /// Writes one element record: the header line "ElemID,LineType,LineColor,LineWidth" that
        /// ElemDB.LoadElement reads, the element's own lines (SaveDetail), then the attribute line
        /// that LoadAttribute reads.
        /// </summary>
        public bool Save(StreamWriter writer)
        {
            // Each comment check builds a new FileSave. Comment lines start with '#', which the
            // load routines skip.
            if (new FileSave().IsCommentWrite())
            {
                writer.WriteLine("#  要素:要素ID,線種,線色,線幅");
            }
            writer.WriteLine("{0},{1},{2},{3}", ElemID, LineType, LineColor, LineWidth);
            // A failed SaveDetail returns at once, leaving the record without its attribute line.
            if (SaveDetail(writer) == false)
            {
                return false;
            }
            // The attribute line follows the element record order of Struct.ElementStr: kind,
            // layer, work, display level. Elements keep no layer or work value, so both are 0.
            if (new FileSave().IsCommentWrite())
            {
                writer.WriteLine("#   属性:種別,レイヤー,ワーク,表示レベル");
            }
            writer.WriteLine("{0},{1},{2},{3}", DataKind, 0, 0, DispLevel);
            return true;
        }

        /// <summary>
        /// Reads the attribute line written by Save: DataKind from the first field and the display
        /// level from the fourth. Comment lines ('#', NUL) and empty lines are skipped.
        /// </summary>
        public bool LoadAttribute(ref StreamReader reader)
        {
            try
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (line.Length == 0 || line[0] == '#' || line[0] == '\0')
                    {
                        continue;
                    }
                    // Only the first non-comment line is used. Everything after it stays in the
                    // stream for the next record.
                    string[] buf = line.Split(',');
                    DataKind = int.Parse(buf[0]);
                    // A line with three fields or fewer sets DataKind and leaves DispLevel at its
                    // current value.
                    if (buf.Length > 3)
                    {
                        DispLevel = int.Parse(buf[3]);
                    }
                    return true;
                }
            }
            catch (Exception ex)
            {
                // A bad number lands here, and the method returns false. Reaching the end of the
                // stream without a data line also returns false.
                Log4net.ErrorFormat("{0}:データ異常 {1}", MethodBase.GetCurrentMethod().Name, ex.Message);
            }
            return false;
        }

        /// <summary>要素固有データの出力（固有データなし）</summary>
        public virtual bool SaveDetail(StreamWriter writer)
        {
            return true;
        }

        /// <summary>要素固有データの読込（固有データなし: 属性のみ）</summary>
        public virtual bool Load(ref StreamReader reader)
        {
            // Elements with no data of their own still consume the attribute line, which keeps the
            // reader aligned for the next record.
            return LoadAttribute(ref reader);
        }

        /// <summary>SVG出力（出力する図形なし）</summary>
        public virtual bool SaveSvgElement(XmlWriter writer)
        {
            return true;
        }

        /// <summary>
        /// 作業ログ向け共通部: "名前:要素ID,種別,線種,線色,線幅,表示レベル"
        /// </summary>
        public virtual string SaveLogTraceData()
        {
            // Example: a line element could give "LINE:1,0,0,0,1,0" for name, ID, kind, type,
            // colour, width and level.
            return string.Format("{0}:{1},{2},{3},{4},{5},{6}", ElemName, ElemID, DataKind, LineType, LineColor, LineWidth, DispLevel);
        }

        /// <summary>作業ログの要素部の読込（固有データなし）</summary>
        public virtual void LoadLogTraceData(string[] aryList)
        {
        }

        /// <summary>
        /// 読込ファイルのバージョン番号（"MIZ02.02" → 202、"MAV05.00" → 500）
        /// </summary>
        public int GetVersion()
        {
            int major, minor;
            // The first three characters are the file type and are dropped. Example: "MIZ02.02"
            // becomes "02.02", splits into 2 and 2, and gives 2*100+2 = 202.
            string[] ver = VersionString.Length > 3 ? VersionString.Substring(3).Split('.') : new string[0];
            if (ver.Length == 2 && int.TryParse(ver[0], out major) && int.TryParse(ver[1], out minor))
            {
                return major * 100 + minor;
            }
            // An empty string, a prefix with no number, a number without exactly one dot, or a
            // part that does not parse all give 0.
            return 0;
        }

        /// <summary>
        /// 読込ファイルの種類（"MIZ" で始まれば LATEST_KJ）
        /// </summary>
        public int GetVersionType()
        {
            // This matches only an uppercase "MIZ" at the start. Any other string, empty included,
            // counts as OLD.
            return (int)(VersionString.StartsWith("MIZ") ? DataVersionCode.LATEST_KJ : DataVersionCode.OLD);
        }

        #endregion

        #region 表示

        /// <summary>表示先のキャンバス</summary>
        public Canvas GetInkP()
        {
            // baseDB must be set first, otherwise this throws NullReferenceException. The drawing
            // methods here catch that and draw nothing.
            return baseDB.Ink;
        }

        public virtual void Disp()
        {
        }

        public virtual void DragDisp()
        {
        }

        /// <summary>選択表示（既定は外接矩形）</summary>
        public virtual void Echo()
        {
            // Elements that do not override GetRectArea return an empty BasePoints, so what this
            // draws depends on BasePoints' default.
            EchoRect();
        }

        public virtual void DispEdge(bool mode)
        {
        }

        /// <summary>表示を消す（描画エレメント名 DispName で）</summary>
        public void UnDisp()
        {
            UnDisp(DispName);
        }

        public virtual void UnDisp(string unDispName)
        {
        }

        public void UnDispEdge(bool mode)
        {
            UnDispEdge(DispName, mode);
        }

        public virtual void UnDispEdge(string unDispName, bool mode)
        {
        }

        /// <summary>
        /// 外接矩形を破線で表示する
        /// </summary>
        public void EchoRect()
        {
            try
            {
                BasePoints rect = GetRectArea();
                if (Coord.CheckDrawing(rect.point1, rect.point2) == false)
                {
                    return;
                }
                // Width and height use Abs, and the margin uses Min, so the rectangle lands
                // correctly whichever of the two corners UnitPoint maps to the top.
                UnitPoint p1 = new UnitPoint(rect.point1.X, rect.point2.Y);
                UnitPoint p2 = new UnitPoint(rect.point2.X, rect.point1.Y);
                Rectangle echo = new Rectangle();
                echo.Width = Math.Abs(p2.X - p1.X);
                echo.Height = Math.Abs(p2.Y - p1.Y);
                echo.Margin = new System.Windows.Thickness(Math.Min(p1.X, p2.X), Math.Min(p1.Y, p2.Y), 0, 0);
                echo.Stroke = new SolidColorBrush(Colors.Black);
                echo.StrokeThickness = 1;
                // The dotted stroke and the disabled hit test keep the echo from being picked by
                // later mouse tests.
                echo.StrokeDashArray = LinePattern.MakeLinePattern(LineTypeNo.Dot);
                echo.IsHitTestVisible = false;
                GetInkP().Children.Add(echo);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 頂点ハンドルの表示（pos は単位座標）
        /// </summary>
        public void DispVertexHndle(BasePoint pos)
        {
            try
            {
                if (Coord.CheckDrawing(pos, pos) == false)
                {
                    return;
                }
                UnitPoint p = new UnitPoint(pos.X, pos.Y);
                Rectangle handle = new Rectangle();
                handle.Width = handle.Height = 6;
                // Offsetting by half the 6-pixel size centres the handle on the point.
                handle.Margin = new System.Windows.Thickness(p.X - 3, p.Y - 3, 0, 0);
                handle.Stroke = new SolidColorBrush(Colors.Black);
                handle.Fill = new SolidColorBrush(Colors.White);
                handle.StrokeThickness = 1;
                handle.IsHitTestVisible = false;
                GetInkP().Children.Add(handle);
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region 判定

        public virtual BasePoints GetRectArea()
        {
            return new BasePoints();
        }

        /// <summary>
        /// 外接矩形（dispCoord=true なら表示座標）。x1≦x2, y1≦y2 に揃える
        /// </summary>
        public void GetRectArea(out double x1, out double y1, out double x2, out double y2, bool dispCoord = true)
        {
            BasePoints rect = GetRectArea();
            x1 = rect.point1.X;
            y1 = rect.point1.Y;
            x2 = rect.point2.X;
            y2 = rect.point2.Y;
            if (dispCoord)
            {
                x1 = Coord.ConvToDisplayX(x1);
                y1 = Coord.ConvToDisplayY(y1);
                x2 = Coord.ConvToDisplayX(x2);
                y2 = Coord.ConvToDisplayY(y2);
            }
            // Ordering happens after any conversion, so x1≤x2 and y1≤y2 hold in whichever
            // coordinate space is returned, even when conversion reverses Y.
            Coord.CorrectRectangle(ref x1, ref y1, ref x2, ref y2);
        }

        public virtual bool HitTest(DispPoint pos)
        {
            return false;
        }

        public virtual bool HitTest(DispPoint pos, double dist)
        {
            // The default ignores the distance, so elements without a tolerance-aware override
            // test at the exact point.
            return HitTest(pos);
        }

        public bool HitTest(BasePoint pos)
        {
            // A DispPoint passes through unchanged. Any other BasePoint has its X and Y wrapped as
            // display coordinates.
            return HitTest(ToDispPoint(pos));
        }

        public bool HitTest(double x, double y)
        {
            return HitTest(new DispPoint(x, y));
        }

        public bool HitTest(double x, double y, double dist)
        {
            return HitTest(new DispPoint(x, y), dist);
        }

        public virtual bool IsVertex(DispPoint pos)
        {
            return false;
        }

        public bool IsVertex(double x, double y)
        {
            return IsVertex(new DispPoint(x, y));
        }

        public virtual bool IsSidePoint(DispPoint pos)
        {
            return false;
        }

        public bool IsSidePoint(double x, double y)
        {
            return IsSidePoint(new DispPoint(x, y));
        }

        /// <summary>範囲選択の内外判定</summary>
        public virtual bool TrapTest(BaseArea area)
        {
            return false;
        }

        /// <summary>
        /// マウスの周辺状態（頂点・辺・なし）
        /// </summary>
        public virtual MouseRoundType Round(DispPoint pos)
        {
            // Vertices are checked first, so a point near both a vertex and a side reports vertex.
            if (IsVertex(pos))
            {
                return MouseRoundType.vertex;
            }
            if (IsSidePoint(pos))
            {
                return MouseRoundType.side;
            }
            return MouseRoundType.no_contact;
        }

        /// <summary>
        /// 外接矩形の頂点種別（2:左下 3:左上 4:右上 5:右下）と、その頂点から pos2 までの移動量
        /// </summary>
        public virtual int GetVertexType(DispPoint pos1, SnapPoint pos2, ref double vectX, ref double vectY)
        {
            BasePoints rect = GetRectArea();
            // The corners go in as (x1,y1), (x1,y2), (x2,y2), (x2,y1), so Coord.GetVertexType sees
            // them in that order.
            int type = Coord.GetVertexType(RectCorners(rect), pos1);
            switch (type)
            {
                // Each case subtracts the matched corner from pos2. Example: rect (0,0)-(10,5),
                // left-bottom hit, pos2 (2,1) gives a vector of (2,1). An unmatched type leaves
                // the vectors unchanged.
                case VertexType.LeftBottom:
                    vectX = pos2.X - rect.point1.X;
                    vectY = pos2.Y - rect.point1.Y;
                    break;
                case VertexType.LeftTop:
                    vectX = pos2.X - rect.point1.X;
                    vectY = pos2.Y - rect.point2.Y;
                    break;
                case VertexType.RightTop:
                    vectX = pos2.X - rect.point2.X;
                    vectY = pos2.Y - rect.point2.Y;
                    break;
                case VertexType.RightBottom:
                    vectX = pos2.X - rect.point2.X;
                    vectY = pos2.Y - rect.point1.Y;
                    break;
            }
            return type;
        }

        public int GetVertexType(BasePoint pos1, BasePoint pos2, ref double vectX, ref double vectY)
        {
            return GetVertexType(ToDispPoint(pos1), ToSnapPoint(pos2), ref vectX, ref vectY);
        }

        /// <summary>
        /// 外接矩形の辺種別（10:左 11:右 12:上 13:下）と、その辺から pos2 までの移動量
        /// </summary>
        public virtual int GetSideType(DispPoint pos1, SnapPoint pos2, ref double vectX, ref double vectY)
        {
            BasePoints rect = GetRectArea();
            int type = Coord.GetSideType(RectCorners(rect), pos1, pos2);
            switch (type)
            {
                // Left and right drags move only X, and top and bottom drags only Y, so the
                // vector's other component is always 0.
                case SideType.Left:
                    vectX = pos2.X - rect.point1.X;
                    vectY = 0;
                    break;
                case SideType.Right:
                    vectX = pos2.X - rect.point2.X;
                    vectY = 0;
                    break;
                case SideType.Top:
                    vectX = 0;
                    vectY = pos2.Y - rect.point2.Y;
                    break;
                case SideType.Bottom:
                    vectX = 0;
                    vectY = pos2.Y - rect.point1.Y;
                    break;
            }
            return type;
        }

        public int GetSideType(BasePoint pos1, BasePoint pos2, ref double vectX, ref double vectY)
        {
            return GetSideType(ToDispPoint(pos1), ToSnapPoint(pos2), ref vectX, ref vectY);
        }

        /// <summary>
        /// The first and third corners are point1 and point2. The other two are built by swapping
        /// their Y values.
        /// </summary>
        private static List<BasePoint> RectCorners(BasePoints rect)
        {
            return new List<BasePoint>()
            {
                new BasePoint(rect.point1.X, rect.point1.Y),
                new BasePoint(rect.point1.X, rect.point2.Y),
                new BasePoint(rect.point2.X, rect.point2.Y),
                new BasePoint(rect.point2.X, rect.point1.Y)
            };
        }

        /// <summary>壁要素（帯で表示・判定する線種別: 21,22,25,500,510,520,530）</summary>
        public bool IsWallElement1()
        {
            switch (DataKind)
            {
                case BaseDef.EL_KWALL:
                case BaseDef.EL_SWALL:
                case BaseDef.EL_WALL:
                case BaseDef.EL_PARTITION_WALL:
                case BaseDef.EL_STRUCTURAL_WALL:
                case BaseDef.EL_HANGAR_PIPE:
                case BaseDef.EL_WHITE_WALL:
                    return true;
            }
            return false;
        }

        /// <summary>壁形状で判定する線（IsWallElement1 と同じ種別）</summary>
        public bool IsWallElement2()
        {
            // Kept as its own test, but it currently accepts exactly the kinds IsWallElement1
            // does.
            return IsWallElement1();
        }

        /// <summary>線幅・線色をそのまま使う壁（25,500,510,530）</summary>
        public bool IsWallElement3()
        {
            switch (DataKind)
            {
                case BaseDef.EL_WALL:
                case BaseDef.EL_PARTITION_WALL:
                case BaseDef.EL_STRUCTURAL_WALL:
                case BaseDef.EL_WHITE_WALL:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// 間仕切・躯体・白抜きの壁（500,510,530）。withPole なら同系列の柱（501-503,511-513,531-533）も
        /// </summary>
        public bool IsWallElement4(bool withPole)
        {
            switch (DataKind)
            {
                case BaseDef.EL_PARTITION_WALL:
                case BaseDef.EL_STRUCTURAL_WALL:
                case BaseDef.EL_WHITE_WALL:
                    return true;
                case BaseDef.EL_PARTITION_POLE:
                case BaseDef.EL_PARTITION_AREA_POLE:
                case BaseDef.EL_PARTITION_CIRCLE_POLE:
                case BaseDef.EL_STRUCTURAL_POLE:
                case BaseDef.EL_STRUCTURAL_AREA_POLE:
                case BaseDef.EL_STRUCTURAL_CIRCLE_POLE:
                case BaseDef.EL_WHITE_POLE:
                case BaseDef.EL_WHITE_AREA_POLE:
                case BaseDef.EL_WHITE_CIRCLE_POLE:
                    // Pole kinds count only when withPole is set, while the three wall kinds count
                    // either way.
                    return withPole;
            }
            return false;
        }

        #endregion

        #region 変形

        public virtual void Move(double vectX, double vectY)
        {
        }

        public virtual void Move(DispPoint from, SnapPoint to)
        {
        }

        public void Move(BasePoint from, BasePoint to)
        {
            Move(ToDispPoint(from), ToSnapPoint(to));
        }

        /// <summary>外接矩形の頂点を pos1 から pos2 へ移動する</summary>
        public virtual void MoveVertex(DispPoint pos1, SnapPoint pos2)
        {
            double vectX = 0, vectY = 0;
            int type = GetVertexType(pos1, pos2, ref vectX, ref vectY);
            // A negative type means no vertex was hit, and nothing moves.
            if (type >= 0)
            {
                MoveVertex(vectX, vectY, type);
            }
        }

        public void MoveVertex(BasePoint pos1, BasePoint pos2)
        {
            MoveVertex(ToDispPoint(pos1), ToSnapPoint(pos2));
        }

        public virtual void MoveVertex(double vectX, double vectY, int posNum)
        {
            BasePoints rect = GetRectArea();
            // The base version passes the bounding rectangle to MoveVertexGroup, whose default
            // does nothing. Elements that can be resized override one of the two.
            MoveVertexGroup(vectX, vectY, posNum, rect.point1.X, rect.point1.Y, rect.point2.X, rect.point2.Y);
        }

        public virtual void MoveVertexGroup(double vectX, double vectY, int posNum, double x1, double y1, double x2, double y2)
        {
        }

        /// <summary>外接矩形の辺を pos1 から pos2 へ移動する</summary>
        public virtual void MoveSide(DispPoint pos1, SnapPoint pos2)
        {
            double vectX = 0, vectY = 0;
            int type = GetSideType(pos1, pos2, ref vectX, ref vectY);
            if (type >= 0)
            {
                // As with vertices, a negative side type leaves the element unchanged.
                MoveSide(vectX, vectY, type);
            }
        }

        public void MoveSide(BasePoint pos1, BasePoint pos2)
        {
            MoveSide(ToDispPoint(pos1), ToSnapPoint(pos2));
        }

        public virtual void MoveSide(double vectX, double vectY, int posNum)
        {
            BasePoints rect = GetRectArea();
            MoveSideGroup(vectX, vectY, posNum, rect.point1.X, rect.point1.Y, rect.point2.X, rect.point2.Y);
        }

        public virtual void MoveSideGroup(double vectX, double vectY, int posNum, double x1, double y1, double x2, double y2)
        {
        }

        public virtual void Mirror(int mode, double vect)
        {
        }

        /// <summary>鏡映後の補正（派生クラスで実装）</summary>
        public virtual void MirrorSub(int mode)
        {
        }

        public virtual void Rotate(DispPoint pt, double ang)
        {
        }

        public void Rotate(BasePoint pt, double ang)
        {
            Rotate(ToDispPoint(pt), ang);
        }

        public virtual void ScalingElem(double dwScale, BasePoint pBasePnt)
        {
        }

        public virtual void DataCorrection(double angle)
        {
        }

        /// <summary>指定位置で分解した要素（既定は自身の複写）</summary>
        public virtual List<BaseElement> Explode(BasePoint pos)
        {
            // The copy comes from CreateCopy, so only what each class's CreateCopy copies is
            // present. pos is not used by this default.
            return new List<BaseElement>() { CreateCopy() };
        }

        /// <summary>構成要素への分解（既定は分解しない）</summary>
        public virtual List<BaseElement> dissolve()
        {
            // An empty list signals that the element has no parts to dissolve into.
            return new List<BaseElement>();
        }

        #endregion

        /// <summary>表示座標の点（DispPoint ならそのまま）</summary>
        protected static DispPoint ToDispPoint(BasePoint pos)
        {
            // A null pos throws NullReferenceException when X is read.
            return (pos as DispPoint) ?? new DispPoint(pos.X, pos.Y);
        }

        /// <summary>スナップした表示座標の点（SnapPoint ならそのまま）</summary>
        protected static SnapPoint ToSnapPoint(BasePoint pos)
        {
            // SnapPoint is tested first, so a point that is already snapped is returned as is. A
            // DispPoint uses its DX/DY, and any other point uses X/Y.
            SnapPoint snap = pos as SnapPoint;
            if (snap != null)
            {
                return snap;
            }
            DispPoint disp = pos as DispPoint;
            return disp != null ? new SnapPoint(disp.DX, disp.DY) : new SnapPoint(pos.X, pos.Y);
        }
    }
}
