/*
 * Lets the user draw a closed polygon by clicking its vertices one at a time, then stores it
 * either as a filled or outlined area or as a closed wall polyline, depending on the line
 * palette's wall mode. Each left click fixes a segment into tmpLineList, and a rubber-band line
 * (tmpLine) follows the mouse from the last vertex. A double click validates the vertices through
 * PreAddElement and then stores them through AddElement. A right click steps back one vertex, or
 * ends the command when nothing is placed. CommandCounter is the state shared by every handler and
 * by SetStatusMessage.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Briveto.Madori.Common;
using Briveto.Madori.DB;

namespace Briveto.Madori.Framework.Command
{
    public class BaseCommandArea : BaseCommand
    {
        /// <summary>
        /// Rubber-band segment from the last fixed vertex to the pointer; it is added to the
        /// display DB but never to tmpLineList.
        /// </summary>
        public BaseLine tmpLine = null;

        /// <summary>
        /// Fixed segments, in click order; each segment starts at the previous segment's end, so
        /// the vertices are the first X1/Y1 followed by every X2/Y2.
        /// </summary>
        public List<BaseLine> tmpLineList = new List<BaseLine>();

        public BaseCommandArea(MainPage page, String cmdName) : base(page, cmdName)
        {
            CommandMode = CommandType.Revolve;
            tmpLine = null;
            tmpLineList.Clear();
            SetStatusMessage(CommandCounter);
        }

        public override void BaseEndCommand()
        {
            base.BaseEndCommand();

            // tmpLine can be null here, for example right after a double click confirms a shape.
            if (tmpLine != null)
            {
                tmpLine.UnDisp();
            }

            int cnt;
            for (cnt = 0; cnt < tmpLineList.Count; cnt++)
            {
                tmpLineList[cnt].UnDisp();
            }
            tmpLineList.Clear();

            // Resets the line palette's command number when the command ends.
            PaletteManager.LinePalette.CmdNo = 0;
        }

        /// <summary>
        /// Counter 0 prompts for the start point and 1 for the next point; 2 also mentions that a
        /// double click confirms. Any non-zero counter adds the right-click redo hint, and the
        /// scrollbars are enabled only at counter 0.
        /// </summary>
        public override void SetStatusMessage(int cnt)
        {
            string msg = "";
            switch (cnt)
            {
                case 0:
                    msg = "多角形：始点を指示してください(右クリックで操作終了)";
                    break;
                case 1:
                    msg = "多角形：次の点を指示してください";
                    break;
                case 2:
                    msg = "多角形：次の点を指示してください(ダブルクリックで確定)";
                    break;

                default:
                    msg = "多角形：???" + cnt;
                    break;
            }

            if (cnt != 0)
            {
                msg += "(右クリックでやり直し)";
            }

            mainPage.SetStatusBarMessage(msg);
            SetScrollbarStatus(cnt == 0 ? true : false);
        }

        public override void BaseMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Clicks are snapped and then turned into unit coordinates, so every stored vertex
            // goes through the same conversion.
            Point p = e.GetPosition(mainPageDB.Ink);
            BasePoint snap = new SnapPoint(p.X, p.Y);
            BasePoint unit = new UnitPoint(snap.X, snap.Y);
            Point pos = new Point(unit.X, unit.Y);

            // The first click only records the start vertex and creates a zero-length rubber band
            // at it.
            if (CommandCounter == 0)
            {
                MouseDownPos = pos;
                CommandCounter++;

                tmpLine = new BaseLine(new SnapPoint(MouseDownPos.X, MouseDownPos.Y), new SnapPoint(pos.X, pos.Y));
                mainPageDB.AddElement(tmpLine);
            }
            else
            {
                // A click on the previous vertex is ignored, so no zero-length segment is added.
                if (SamePointCheck(MouseDownPos, pos) == true)
                {
                    return;
                }

                tmpLine.UnDisp();
                tmpLine = null;

                {
                    // Fixes the segment from the previous vertex to this click.
                    BaseLine tmp = new BaseLine(new SnapPoint(MouseDownPos.X, MouseDownPos.Y), new SnapPoint(pos.X, pos.Y));
                    mainPageDB.AddElement(tmp);

                    tmpLineList.Add(tmp);
                }

                int rCnt;
                // Each stored segment is hidden and then drawn again, so the whole chain stays
                // visible after the new element is added.
                for (rCnt = 0; rCnt < tmpLineList.Count; rCnt++)
                {
                    tmpLineList[rCnt].UnDisp();
                    tmpLineList[rCnt].DragDisp();
                }

                MouseDownPos = pos;

                tmpLine = new BaseLine(new SnapPoint(MouseDownPos.X, MouseDownPos.Y), new SnapPoint(pos.X, pos.Y));
                mainPageDB.AddElement(tmpLine);

                // The counter is capped at 2. For clicks A, B, C it becomes 1 after A and 2 after
                // B, and stays 2 after C, while tmpLineList holds AB and BC.
                if (CommandCounter < 2)
                {
                    CommandCounter++;
                }
            }

            SetStatusMessage(CommandCounter);
        }

        /// <summary>
        /// Status becomes true after a shape is confirmed and false when a right click at counter 0
        /// ends the command.
        /// </summary>
        public virtual void SetRepeatFlag()
        {
            this.Status = true;
        }

        public override void BaseMouseLeftButtonDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // At least two segments (three vertices) are needed before a double click can confirm.
            if (tmpLineList.Count < 2)
            {
                return;

            }

            Point p = e.GetPosition(mainPageDB.Ink);
            // PreAddElement hides the segments as a side effect, so on failure they are drawn
            // again and the input is kept for further editing.
            if (PreAddElement(p) == false)
            {
                //多角形不正のため確定できません。
                mainPage.SetStatusBarMessage("形状が不正なため確定できません。");
                int del;
                for (del = 0; del < tmpLineList.Count; del++)
                {
                    tmpLineList[del].UnDisp();
                    tmpLineList[del].DragDisp();
                }
                return;
            }
            AddElement(p);

            // Resets the state for the next polygon; AddElement has already hidden the segments.
            CommandCounter = 0;

            tmpLine = null;
            tmpLineList.Clear();

            SetStatusMessage(CommandCounter);
            SetRepeatFlag();
        }

        /// <summary>
        /// Builds the vertex list the same way AddElement does and returns only what
        /// BaseArea.CorectArea says about it. For segments AB and BC the list is A, B, C and PosNum
        /// is 3. The temporary segments are hidden along the way.
        /// </summary>
        public override bool PreAddElement(Point pos)
        {
            BaseArea area = new BaseArea();
            int cnt;
            for (cnt = 0; cnt < tmpLineList.Count; cnt++)
            {
                tmpLineList[cnt].UnDisp();

                if (cnt == 0)
                {
                    area.PosList.Add(new BasePoint(tmpLineList[cnt].X1, tmpLineList[cnt].Y1));
                }
                area.PosList.Add(new BasePoint(tmpLineList[cnt].X2, tmpLineList[cnt].Y2));
            }
            area.PosNum = area.PosList.Count;

            return area.CorectArea();
        }

        public override void AddElement(Point pos)
        {
            // Wall mode 0 stores a BaseArea; any other mode stores a BaseLines wall.
            if (PaletteManager.LinePalette_WLineMode == 0)
            {
                BaseArea area = new BaseArea();
                int cnt;
                for (cnt = 0; cnt < tmpLineList.Count; cnt++)
                {
                    tmpLineList[cnt].UnDisp();

                    if (cnt == 0)
                    {
                        area.PosList.Add(new BasePoint(tmpLineList[cnt].X1, tmpLineList[cnt].Y1));
                    }
                    area.PosList.Add(new BasePoint(tmpLineList[cnt].X2, tmpLineList[cnt].Y2));
                }
                area.PosNum = area.PosList.Count;

                // Display level -1 is used for an outline; a filled area uses -2 instead.
                area.DispLevel = -1;
                if (PaletteManager.LinePalette_FillMode == 1)
                {
                    area.FillFlag = 1;
                    int[] rgb = new int[3];
                    int clr = PaletteManager.MainPalette_DefColor_Fill;

                    // The palette fill color is an int that Colorref2RGB splits into a
                    // three-element RGB array, which is the form BaseArea.FillColor takes.
                    rgb = new ColorConvert().Colorref2RGB(clr);
                    area.FillColor = rgb;
                    area.DispLevel = -2;
                }

                area.LineType = PaletteManager.LinePalette_LineType;
                area.LineColor = PaletteManager.MainPalette_DefColor_Line;
                area.LineWidth = PaletteManager.MainPalette_LineBold;

                area.DataKind = 5;

                // The undo snapshot is pushed before AddDB, so undo returns to the state without
                // this element.
                mainPage.AddUndoStack(mainPageDB, isMajor: true);

                mainPageDB.AddDB(area);

                mainPage.ReDispCommand(ResetUnDisp: true, zoomFit: false, isMajor: true);
            }
            else
            {
                BaseLines wall = new BaseLines();

                int cnt;
                for (cnt = 0; cnt < tmpLineList.Count; cnt++)
                {
                    tmpLineList[cnt].UnDisp();

                    if (cnt == 0)
                    {
                        wall.PosList.Add(new BasePoint(tmpLineList[cnt].X1, tmpLineList[cnt].Y1));
                    }
                    wall.PosList.Add(new BasePoint(tmpLineList[cnt].X2, tmpLineList[cnt].Y2));
                }

                //始終点が違っていれば終点座標を追加する
                Point startPos = new Point(wall.PosList[0].X, wall.PosList[0].Y);
                Point endPos = new Point(wall.PosList[wall.PosList.Count - 1].X, wall.PosList[wall.PosList.Count - 1].Y);
                // The wall is closed explicitly. Vertices A, B, C become A, B, C, A; if the last
                // vertex already matches the first, nothing is added.
                if (SamePointCheck(startPos, endPos) == false)
                {
                    wall.PosList.Add(new BasePoint(tmpLineList[0].X1, tmpLineList[0].Y1));
                }

                wall.PosNum = wall.PosList.Count;

                wall.LineType = PaletteManager.LinePalette_LineType;
                wall.LineColor = PaletteManager.MainPalette_DefColor_Line;

                // The wall thickness type comes from the XML config and defaults to 0.
                int wType = (int)XmlInstance.XmlConfig.GetDatumDecimal("WALL", "WallThickTypePartitionWall", 0);

                // Packs the line boldness above the low 16 bits and the wall thickness value into
                // the low bits. For example, bold 2 and thickness 120 give 2*65536+120 = 131192.
                wall.LineWidth = PaletteManager.MainPalette_LineBold * 256 * 256 + DialogManager.GetWallThickVal(wType);

                wall.DataKind = BaseDef.EL_KWALL;

                wall.DispLevel = -1;

                mainPage.AddUndoStack(mainPageDB, isMajor: true);

                mainPageDB.AddDB(wall);

                mainPage.ReDispCommand(ResetUnDisp: true, zoomFit: false, isMajor: true);
            }
        }

        public override void BaseMouseMove(object sender, MouseEventArgs e)
        {
            Point p = e.GetPosition(mainPageDB.Ink);

            // The rubber band only exists once a start vertex has been placed. It follows the raw
            // pointer position wrapped in a SnapPoint, without the UnitPoint step that clicks go
            // through.
            if (CommandCounter > 0)
            {
                tmpLine.UnDisp();
                tmpLine.SetPoint(new SnapPoint(MouseDownPos.X, MouseDownPos.Y), new SnapPoint(p.X, p.Y));
                tmpLine.DragDisp();
            }
        }

        public override void BaseMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            Point p = e.GetPosition(mainPageDB.Ink);
            if (tmpLine != null)
            {
                tmpLine.UnDisp();
            }

            int cnt;
            for (cnt = 0; cnt < tmpLineList.Count; cnt++)
            {
                tmpLineList[cnt].UnDisp();
            }

            // The counter is decremented before it is checked, so a right click at counter 0 drops
            // below zero and ends the command.
            CommandCounter--;

            if (CommandCounter < 0)
            {
                this.Status = false;
                return;
            }
            else
            {
                // Counter 1 became 0: only the start vertex was placed, so there are no segments
                // to remove.
                if (CommandCounter == 0)
                {
                    tmpLineList.Clear();
                }
                else
                {
                    // The start of the last segment becomes the current vertex again. With
                    // segments AB and BC, BC is removed and drawing resumes from B.
                    BasePoint lPos = new UnitPoint(tmpLineList[tmpLineList.Count - 1].X1, tmpLineList[tmpLineList.Count - 1].Y1);
                    tmpLineList.RemoveAt(tmpLineList.Count - 1);

                    double x, y;

                    int rCnt;
                    for (rCnt = 0; rCnt < tmpLineList.Count; rCnt++)
                    {
                        tmpLineList[rCnt].DragDisp();
                    }

                    // With no segments left the counter returns to 1, otherwise to 2, which
                    // matches the states that left clicks produce.
                    if (tmpLineList.Count == 0)
                    {
                        x = lPos.X;
                        y = lPos.Y;
                        CommandCounter = 1;
                    }
                    else
                    {
                        x = lPos.X;
                        y = lPos.Y;
                        CommandCounter = 2;
                    }

                    MouseDownPos = new Point(x, y);
                    tmpLine = null;

                    // A new zero-length rubber band starts at the restored vertex; the next mouse
                    // move stretches it.
                    tmpLine = new BaseLine(new SnapPoint(MouseDownPos.X, MouseDownPos.Y), new SnapPoint(x, y));
                    mainPageDB.AddElement(tmpLine);
                }
            }

            SetStatusMessage(CommandCounter);
        }

    }

}
