/*
 * Lets the user draw an area as a chain of clicked points, with an optional text label, and stores
 * it as one group. Left clicks commit segments into tmpLineList while tmpLine rubber-bands from
 * the last point to the cursor. A double-click with at least two segments finishes the outline.
 * With no label text the area is built at once; otherwise tmpRect follows the mouse and the next
 * left click places the label. Right clicks step back one point at a time, and on the first step
 * they end the command through Status. AddElement turns the segments into a filled area, a
 * boundary polyline and the optional string, then pushes undo and adds the group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Briveto.Madori.Framework.Command
{
    /// <summary>
    /// エリアを作成する描画モードの基底
    /// </summary>
    public class BaseCommandLinesAddString : BaseCommand
    {
        /// <summary>
        /// Rubber-band segment from the last fixed point to the cursor; it is recreated after every
        /// committed point.
        /// </summary>
        public DB.BaseLine tmpLine = null;
        //Notes:Line型のリストの方が良い（円弧追加の時にいれるLineは円と位置を含めるため）
        public List<DB.BaseLine> tmpLineList = new List<DB.BaseLine>();

        /// <summary>
        /// True after a finishing double-click while the label rectangle is waiting to be placed.
        /// </summary>
        public bool doubleClickFlag;

        /// <summary>
        /// Preview of the label's extent; it exists only while a label is being placed.
        /// </summary>
        public DB.BaseRect tmpRect = null;

        protected string stringData = "";
        protected string colorName;
        protected string colorKey;
        /// <summary>
        /// Label size and orientation, computed at the double-click and reused by the mouse-move
        /// preview and by AddElement.
        /// </summary>
        protected double stringWidth;
        protected double stringHeight;
        protected int stringDirect;

        protected string elementName = "";
        public BaseCommandLinesAddString(
            MainPage page, string cmdName, 
            string fontName = "", 
            string colorName = "", 
            string colorKey = "",
            string stringData = "",
            string elementName = "") : 
            base(page, cmdName)
        {
            // The base constructor has already run here, so CommandCounter is 0 and the first
            // prompt is shown.
            CommandMode = Common.CommandType.COM_LIST;
            this.fontName = fontName;
            GetFontInfo(fontName);
            this.colorName = colorName;
            this.colorKey = colorKey;
            this.stringData = stringData;
            this.elementName = elementName;
            SetStatusMessage(CommandCounter);
        }

        /// <summary>
        /// After the base reset, removes every preview element from display and drops the
        /// references.
        /// </summary>
        public override void BaseEndCommand()
        {
            base.BaseEndCommand();
            if(tmpLine != null)
                tmpLine.UnDisp();
            tmpLine = null;
            if (tmpRect != null)
                tmpRect.UnDisp();
            tmpRect = null;
            for(int i = 0; i < tmpLineList.Count; i++)
                tmpLineList[i].UnDisp();
            tmpLineList.Clear();
        }

        /// <summary>
        /// Steps: 0 first point, 1 second point, 2 further points or double-click to finish, 3
        /// label position. Every step except 0 adds the right-click undo hint and locks scrolling.
        /// </summary>
        public override void SetStatusMessage(int cnt)
        {
            string msg = "";
            switch (cnt)
            {
                case 0:
                    msg = elementName+"：始点を指示してください(右クリックで操作終了)";
                    break;
                case 1:
                    msg = elementName+"：次の点を指示してください";
                    break;
                case 2:
                    msg = elementName+"：次の点を指示してください(ダブルクリックで確定)";
                    break;
                case 3:
                    msg = elementName+"：文字位置を指示してください";
                    break;
                default:
                    msg = elementName+"：???" + cnt;
                    break;
            }
            if (cnt != 0)
            {
                msg += "(右クリックでやり直し)";
            }
            mainPage.SetStatusBarMessage(msg);
            SetScrollbarStatus(cnt == 0 ? true : false);
        }

        #region  ----- イベント -----
        public override void BaseMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Point pos = e.GetPosition(mainPageDB.Ink);
            // A left click while the label is being placed is the final click: it builds
            // everything at the click position and resets to step 0.
            if(doubleClickFlag)
            {
                AddElement(pos);
                CommandCounter = 0;
                if (tmpLine != null)
                    tmpLine.UnDisp();
                tmpLine = null;
                if (tmpRect != null)
                    tmpRect.UnDisp();
                tmpRect = null;
                for (int i = 0; i < tmpLineList.Count; i++)
                    tmpLineList[i].UnDisp();
                tmpLineList.Clear();
                doubleClickFlag = false;
            }
            else
            {
                // The first click creates only a zero-length rubber band; no segment is committed
                // yet.
                if (CommandCounter == 0)
                {
                    MouseDownPos = pos;
                    tmpLine = new DB.BaseLine(new DB.SnapPoint(MouseDownPos.X, MouseDownPos.Y), new DB.SnapPoint(pos.X, pos.Y));
                    mainPageDB.AddElement(tmpLine);
                    CommandCounter++;
                }
                else
                {
                    // A click on the last fixed point is ignored, so zero-length segments are
                    // never committed.
                    if(SamePointCheck(MouseDownPos, pos, false))
                    {
                        return;
                    }
                    tmpLine.UnDisp();
                    tmpLine = null;
                    // Trace: clicks A, B, C give segments A-B and B-C; the counter goes 1, 2 and
                    // then stays at 2.
                    DB.BaseLine tmpNewLine = new DB.BaseLine(new DB.SnapPoint(MouseDownPos.X, MouseDownPos.Y), new DB.SnapPoint(pos.X, pos.Y));
                    mainPageDB.AddElement(tmpNewLine);
                    tmpLineList.Add(tmpNewLine);

                    //一度、全部を表示する（まだ、最後に確定させる線は確定していないが）
                    for (int i = 0; i < tmpLineList.Count; i++)
                    {
                        tmpLineList[i].UnDisp();
                        tmpLineList[i].DragDisp();
                    }

                    MouseDownPos = pos;
                    tmpLine = new DB.BaseLine(new DB.SnapPoint(MouseDownPos.X, MouseDownPos.Y), new DB.SnapPoint(pos.X, pos.Y));
                    mainPageDB.AddElement(tmpLine);
                    if (CommandCounter < 2)
                        CommandCounter++;
                }
            }
            SetStatusMessage(CommandCounter);
            Status = true;
        }

        /// <summary>
        /// Ignored while a label is being placed and when fewer than two segments exist, so an area
        /// always has at least three points.
        /// </summary>
        public override void BaseMouseLeftButtonDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if(doubleClickFlag)
                return;
            if (tmpLineList.Count < 2)
                return;

            Point pos = e.GetPosition(mainPageDB.Ink);
            MouseDownPos = pos;
            doubleClickFlag = true;

            // Moves from step 2 to step 3.
            CommandCounter++;
            if (stringData == "")
            {
                AddElement(pos);
                CommandCounter = 0;
                if (tmpLine != null)
                    tmpLine.UnDisp();
                tmpLine = null;
                if (tmpRect != null)
                    tmpRect.UnDisp();
                tmpRect = null;
                for (int i = 0; i < tmpLineList.Count; i++)
                    tmpLineList[i].UnDisp();
                tmpLineList.Clear();
                doubleClickFlag = false;
                SetStatusMessage(CommandCounter);
            }
            else
            {
                SetStatusMessage(CommandCounter);
                stringDirect = GetDirectInfo();
                GetStringArea(stringData, stringDirect, ref stringWidth, ref stringHeight);
                // Direction 0 puts the text above the point, 1 below; e.g. cursor (100,200), width
                // 40, height 20, direction 0 gives (100,180)-(140,200).
                if (stringDirect == 0)
                {
                    tmpRect = new DB.BaseRect(
                        new DB.DispPoint(MouseDownPos.X, MouseDownPos.Y - stringHeight),
                        new DB.DispPoint(MouseDownPos.X + stringWidth, MouseDownPos.Y));
                }
                else
                {
                    tmpRect = new DB.BaseRect(
                        new DB.DispPoint(MouseDownPos.X, MouseDownPos.Y),
                        new DB.DispPoint(MouseDownPos.X + stringWidth, MouseDownPos.Y + stringHeight));
                }
                mainPageDB.AddElement(tmpRect);
                tmpRect.DragDisp();
            }

        }

        public override void BaseMouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Point pos = e.GetPosition(mainPageDB.Ink);
            // While placing the label, the rectangle tracks the cursor with the same above/below
            // rule, and MouseDownPos follows it.
            if(doubleClickFlag)
            {
                if (stringDirect == 0)
                {
                    tmpRect.D1 = new DB.DispPoint(pos.X, pos.Y - stringHeight);
                    tmpRect.D2 = new DB.DispPoint(pos.X + stringWidth, pos.Y);
                }
                else
                {
                    tmpRect.D1 = new DB.DispPoint(pos.X, pos.Y);
                    tmpRect.D2 = new DB.DispPoint(pos.X + stringWidth, pos.Y + stringHeight);
                }
                tmpRect.UnDisp();
                tmpRect.DragDisp();
                MouseDownPos = pos;
                return;
            }

            // From the first click on, the rubber band is redrawn from the last fixed point to the
            // cursor.
            if (CommandCounter > 0)
            {
                tmpLine.UnDisp();
                tmpLine.SetPoint(new DB.SnapPoint(MouseDownPos.X, MouseDownPos.Y), new DB.SnapPoint(pos.X, pos.Y));
                tmpLine.DragDisp();
            }
        }

        public override void BaseMouseRightButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Point pos = e.GetPosition(mainPageDB.Ink);

            // Every preview is undisplayed first; the surviving segments are drawn again further
            // down.
            if (tmpLine != null)
                tmpLine.UnDisp();
            if (tmpRect != null)
                tmpRect.UnDisp();
            for(int i =0;i<tmpLineList.Count;i++)
                tmpLineList[i].UnDisp();

            CommandCounter--;
            // A right click at step 0 ends the command.
            if (CommandCounter < 0)
            {
                Status = false;
                return;
            }
            else
            {
                if (CommandCounter == 0)
                {
                    tmpLineList.Clear();
                }
                else
                {
                    // Stepping back from label placement leaves placing mode and also removes the
                    // last segment.
                    if (CommandCounter == 2)
                    {
                        doubleClickFlag = false;
                    }
                    // The removed segment's start becomes the new anchor; e.g. with A-B and B-C,
                    // removing B-C anchors at B.
                    DB.UnitPoint start = new DB.UnitPoint(tmpLineList[tmpLineList.Count - 1].X1, tmpLineList[tmpLineList.Count - 1].Y1);
                    tmpLineList.RemoveAt(tmpLineList.Count - 1);
                    for (int i = 0; i < tmpLineList.Count; i++)
                    {
                        tmpLineList[i].DragDisp();
                    }
                    double x;
                    double y;
                    // The counter is recomputed from the segments left: 1 when none remain,
                    // otherwise 2.
                    if (tmpLineList.Count == 0)
                    {
                        x = start.X;
                        y = start.Y;
                        CommandCounter = 1;
                    }
                    else
                    {
                        x = start.X;
                        y = start.Y;
                        CommandCounter = 2;
                    }
                    MouseDownPos = new Point(x, y);
                    tmpLine = null;
                    // The new rubber band starts with zero length at the anchor until the mouse
                    // moves.
                    tmpLine = new DB.BaseLine(new DB.SnapPoint(MouseDownPos.X, MouseDownPos.Y), new DB.SnapPoint(x, y));
                    mainPageDB.AddElement(tmpLine);
                }
            }
            SetStatusMessage(CommandCounter);
        }
        #endregion

        public override void AddElement(Point pos)
        {
            // The floor display level comes from config, with -9 as the fallback.
            int dispLv = (int)Common.XmlInstance.XmlConfig.GetDatumDecimal(
                "表示レベル",
                          "床面3", -9);

            DB.BaseArea Area = new DB.BaseArea();
            DB.BaseLines AreaLine = new DB.BaseLines();
            // The first segment's start plus every segment's end gives n+1 points for n segments;
            // e.g. A-B and B-C give A, B, C. The first point is not appended again at the end.
            for (int i = 0; i < tmpLineList.Count; i++)
            {
                tmpLineList[i].UnDisp();

                if (i == 0)
                {
                    Area.PosList.Add(new DB.BasePoint(tmpLineList[i].X1, tmpLineList[i].Y1));
                    AreaLine.PosList.Add(new DB.BasePoint(tmpLineList[i].X1, tmpLineList[i].Y1));
                }

                Area.PosList.Add(new DB.BasePoint(tmpLineList[i].X2, tmpLineList[i].Y2));
                AreaLine.PosList.Add(new DB.BasePoint(tmpLineList[i].X2, tmpLineList[i].Y2));
            }
            Area.PosNum = Area.PosList.Count;
            Area.FillFlag = 1;
            int[] color = new int[3];
            // A single config colour is used twice: converted to an RGB array for the fill and
            // kept raw as the area's line colour.
            int col = (int)Common.XmlInstance.XmlConfig.GetDatumDecimal(colorName, colorKey, 0);
            color = new Common.ColorConvert().Colorref2RGB(col);

            Area.FillColor = color;
            Area.LineColor = col;
            Area.LineType = Common.PaletteManager.LinePalette_LineType;
            Area.LineWidth = Common.PaletteManager.MainPalette_LineBold;
            Area.DataKind = 5;              // 床、屋根
            Area.DispLevel = dispLv;      // 表示レベル
            mainPageDB.AddElement(Area);


            AreaLine.PosNum = AreaLine.PosList.Count;
            AreaLine.LineType = Common.PaletteManager.LinePalette_LineType;       // 選択中の線種
            AreaLine.LineColor = Common.PaletteManager.MainPalette_DefColor_Line; // 標準の線色
            AreaLine.LineWidth = Common.PaletteManager.MainPalette_LineBold;      // 選択中の線幅
            AreaLine.DataKind = 6;                  // 床、屋根の境界線
            AreaLine.DispLevel = -1;              // 表示レベル
            mainPageDB.AddElement(AreaLine);

            DB.BaseGroup gr = new DB.BaseGroup();
            gr.primList.Add(Area);
            gr.primList.Add(AreaLine);

            // The label goes at the final click position with the size and direction found at the
            // double-click.
            if (stringData != "")
            {
                // 文字列を追加する
                DB.BaseString elem = SetStringElement(
                    new Point(pos.X, pos.Y),
                    stringData,
                    stringDirect,
                    stringWidth,
                    stringHeight
                    );
                mainPageDB.AddElement(elem);
                gr.primList.Add(elem);
            }

            gr.DataKind = 4;
            gr.GroupName = elementName+"(作図)";
            // The undo entry is pushed before the group is added to the DB.
            mainPage.AddUndoStack(mainPageDB, true);
            mainPageDB.AddDB(gr);
            mainPage.ReDispCommand(true, false, true);
        }

        /// <summary>
        /// 文字列挿入座標を変更する
        /// </summary>
        /// <returns>方向[0:正常, 1:回転]</returns>
        protected int GetDirectInfo()
        {
            // Derives the axis-aligned bounding box of all segment endpoints, e.g. A-B
            // (0,0)-(100,0) and B-C (100,0)-(100,300) give min (0,0) and max (100,300). It then
            // compares the box's horizontal and vertical extents with tolerance 0.01 and returns 1
            // only when CompareValue yields -1. It reads tmpLineList[0], so callers need at least
            // one segment; the double-click guard ensures two.
            int ret = 0;
            //長辺から方向を決める
            DB.BasePoint min = new DB.BasePoint(tmpLineList[0].X1, tmpLineList[0].Y1);
            DB.BasePoint max = new DB.BasePoint(tmpLineList[0].X2, tmpLineList[0].Y2);
            for (int i = 0; i < tmpLineList.Count; i++)
            {
                if (min.X > tmpLineList[i].X1)
                    min.X = tmpLineList[i].X1;
                if (min.X > tmpLineList[i].X2)
                    min.X = tmpLineList[i].X2;
                if (max.X < tmpLineList[i].X1)
                    max.X = tmpLineList[i].X1;
                if (max.X < tmpLineList[i].X2)
                    max.X = tmpLineList[i].X2;
                if (min.Y > tmpLineList[i].Y1)
                    min.Y = tmpLineList[i].Y1;
                if (min.Y > tmpLineList[i].Y2)
                    min.Y = tmpLineList[i].Y2;
                if (max.Y < tmpLineList[i].Y1)
                    max.Y = tmpLineList[i].Y1;
                if (max.Y < tmpLineList[i].Y2)
                    max.Y = tmpLineList[i].Y2;
            }
            DB.BaseGeo geo = new DB.BaseGeo();
            double w = geo.GetLineLen(new DB.BasePoint(min.X, min.Y), new DB.BasePoint(max.X, min.Y));
            double h = geo.GetLineLen(new DB.BasePoint(min.X, min.Y), new DB.BasePoint(min.X, max.Y));

            int compResult = DB.Coord.CompareValue(w,h, 0.01);
            if(compResult == -1)
            {
                ret = 1;
            }
            return ret;
        }
    }
}
