/*
 * Runs an interactive hatch command as a five-step state machine driven by CommandCounter. Left
 * clicks and mouse moves first build a polygon as a chain of fixed edges in tmpLineList, with
 * tmpLine as the rubber-band edge. A double click closes the polygon, and two further clicks set
 * the hatch pattern line. The final click turns the edge start points and the pattern line into
 * one BaseHatching record and stores it with an undo entry. Right clicks step back one stage, or
 * end the command at stage 0. BaseEndCommand hides every temporary line.
 */
using Briveto.Madori.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using Briveto.Lib.XmlProfile;
using Briveto.Madori.Common;
using Briveto.Lib.Geo2D;

namespace Briveto.Madori.Framework.Command
{
    /// <summary>
    /// コマンド　エリアハッチング
    /// 
    /// CommandCounter
    /// 0     : エリアの始点を指示してください。
    /// 1     : エリアの次の点を指示してください。
    /// 2     : エリアの次の点を指示してください。(ダブルクリックで確定)
    /// 3     : パターンの始点を指示してください。
    /// 4     : パターンの終点を指示してください。
    /// 
    /// </summary>
    public class BaseCommandAreaHatching : BaseCommand
    {
        //一時的線要素
        public BaseLine tmpLine = null;
        //配置した線のリスト
        public List<BaseLine> tmpLineList = new List<BaseLine>();

        /// <summary>
        /// Sets the command mode first, then refuses to start if the palette still holds the "no
        /// pattern" value.
        /// </summary>
        public BaseCommandAreaHatching(Briveto.Madori.Framework.MainPage page)
            : base(page, "BaseCommandAreaHatching")
        {
            CommandMode = Madori.Common.CommandType.E_AREA_HATHING;

            // パターンを選択してください
            if (PaletteManager.RoomPalette_HatchPattern == (int)Madori.Define.FRORINGKIND.FRORINGKIND_NONE)
            {
                // The warning dialog is modal and owned by the main page, so construction waits
                // until the user closes it.
                Dialog.CalsarixMessageDialog dlg = new Dialog.CalsarixMessageDialog("ハッチングパターンを選択してください。",
                                MessageBoxButton.OK, MessageBoxImage.Warning, "ＯＫ");
                dlg.Owner = BaseCommand.mainPage;
                dlg.ShowDialog();

                // Status is set to false, the same value the stage-0 right click uses to leave the
                // command, and the temporary lines are cleared. The status message below is still
                // written afterwards.
                Status = false;
                BaseEndCommand();
            }

            SetStatusMessage(CommandCounter);
        }

        /// <summary>
        /// Reads the snap setting for this command from the CommandSnap section of the config and
        /// applies it through ChangeSnap.
        /// </summary>
        protected override void SetSnapMode()
        {
            //スナップを設定します
            int snap = (int)XmlInstance.XmlConfig.GetDatumDecimal("CommandSnap", "AreaHatchingSnap");

            ChangeSnap(snap);
        }

        /// <summary>
        /// Runs the base cleanup first, then hides the preview edge and every placed edge, and
        /// empties the list so nothing carries over to a later run.
        /// </summary>
        public override void BaseEndCommand()
        {
            base.BaseEndCommand();

            if (tmpLine != null)
            {
                tmpLine.UnDisp();
            }
            for (int i = 0; i < tmpLineList.Count; i++)
            {
                tmpLineList[i].UnDisp();
            }
            tmpLineList.Clear();
            // Resets the room palette's command number so no room command stays selected after
            // exit.
            PaletteManager.RoomPalette.CmdNo = (int)PaletteManager.CmdRoom.NONE;
        }

        /// <summary>
        /// Each stage 0 to 4 has its own prompt, and any other counter value shows "???" followed
        /// by the number. Every stage except 0 also gets the right-click undo hint.
        /// </summary>
        public override void SetStatusMessage(int cnt)
        {
            string msg = "";

            switch (cnt)
            {
                case 0:
                    msg = "ハッチ：エリアの始点を指示してください(右クリックで操作終了)";
                    break;
                case 1:
                    msg = "ハッチ：エリアの次の点を指示してください";
                    break;
                case 2:
                    msg = "ハッチ：エリアの次の点を指示してください(ダブルクリックで確定)";
                    break;
                case 3:
                    msg = "ハッチ：パターンの始点を指示してください";
                    break;
                case 4:
                    msg = "ハッチ：パターンの終点を指示してください";
                    break;
                default:
                    msg = "ハッチ：???" + cnt;
                    break;
            }
            if (cnt != 0)
            {
                msg += "(右クリックでやり直し)";
            }

            mainPage.SetStatusBarMessage(msg);

            // Scrollbar status is enabled only at stage 0, before any point has been picked.
            SetScrollbarStatus(cnt == 0 ? true : false);
        }

        /// <summary>
        /// Moves the command forward by one click. Every branch ends by refreshing the prompt for
        /// the new counter value.
        /// </summary>
        public override void BaseMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Point TargetPoint = e.GetPosition(mainPageDB.Ink);

            switch (CommandCounter)
            {
                // Stage 0 records the first vertex and starts a zero-length rubber-band line
                // there, which BaseMouseMove then stretches.
                case 0:
                    CommandCounter++;
                    MouseDownPos = TargetPoint;
                    tmpLine = new BaseLine(new SnapPoint(MouseDownPos.X, MouseDownPos.Y),
                                           new SnapPoint(TargetPoint.X, TargetPoint.Y));
                    mainPageDB.AddElement(tmpLine);
                    break;
                case 1:
                case 2:
                    // A click on the previous vertex is ignored, so zero-length edges never enter
                    // the polygon.
                    if (SamePointCheck(MouseDownPos, TargetPoint))
                    {
                        return;
                    }
                    // Only the first fixed edge moves the counter from 1 to 2. Later edges keep it
                    // at 2, where a double click can close the shape.
                    if (tmpLineList.Count == 0)
                    {
                        CommandCounter++;
                    }
                    tmpLine.UnDisp();
                    tmpLine = null;

                    // The fixed edge runs from the previous vertex to the click. Its start point
                    // (X1, Y1) later becomes one vertex of the hatch polygon.
                    BaseLine line = new BaseLine(new SnapPoint(MouseDownPos.X, MouseDownPos.Y),
                                                 new SnapPoint(TargetPoint.X, TargetPoint.Y));
                    mainPageDB.AddElement(line);
                    tmpLineList.Add(line);
                    // Every fixed edge is hidden and redrawn so the whole chain stays visible
                    // alongside the new preview.
                    for (int i = 0; i < tmpLineList.Count; i++)
                    {
                        tmpLineList[i].UnDisp();
                        tmpLineList[i].DragDisp();
                    }
                    // The click becomes the new previous vertex, and a fresh zero-length preview
                    // starts from it.
                    MouseDownPos = TargetPoint;

                    tmpLine = new BaseLine(new SnapPoint(MouseDownPos.X, MouseDownPos.Y),
                                            new SnapPoint(TargetPoint.X, TargetPoint.Y));
                    mainPageDB.AddElement(tmpLine);
                    break;
                // Stage 3 starts the pattern line at the click. Its direction and length are read
                // from tmpLine when the hatch is created.
                case 3:
                    //ハッチングパターンの始まり
                    CommandCounter++;
                    MouseDownPos = TargetPoint;
                    tmpLine = new BaseLine(new SnapPoint(MouseDownPos.X, MouseDownPos.Y),
                                           new SnapPoint(TargetPoint.X, TargetPoint.Y));
                    mainPageDB.AddElement(tmpLine);
                    break;
                case 4:
                    //ハッチングパターンの角度、ピッチを指定します
                    if (SamePointCheck(MouseDownPos, TargetPoint))
                    {
                        return;
                    }

                    for (int i = 0; i < tmpLineList.Count; i++)
                    {
                        tmpLineList[i].UnDisp();
                    }
                    tmpLine.UnDisp();

                    // AddElement reads the pattern end from tmpLine as last stretched by
                    // BaseMouseMove, not from the click position.
                    AddElement(TargetPoint);

                    // Setting Status to false after the hatch is stored ends the command, so each
                    // run makes one hatch.
                    Status = false;
                    break;
            }

            SetStatusMessage(CommandCounter);
        }

        /// <summary>
        /// Closes the polygon. This works only at stage 2 and only when at least two fixed edges
        /// exist, so the closed shape has at least three edges.
        /// </summary>
        public override void BaseMouseLeftButtonDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (CommandCounter != 2)
            {
                return; ;
            }
            if (tmpLineList.Count < 2)
            {
                return;
            }

            Point TargetPoint = e.GetPosition(mainPageDB.Ink);

            // Moves to stage 3 and drops the rubber-band preview, which stays null until the
            // pattern start is clicked.
            CommandCounter++;

            tmpLine.UnDisp();
            tmpLine = null;

            //始点に戻る
            UnitPoint upt = new UnitPoint(tmpLineList[0].X1, tmpLineList[0].Y1);
            DispPoint wpt = new DispPoint(upt.X, upt.Y);
            // The closing edge runs from the double-click position back to the start of the first
            // edge. For edges A→B and B→C, a double click at C gives C→A.
            BaseLine line = new BaseLine(new SnapPoint(TargetPoint.X, TargetPoint.Y),
                                         wpt);
            mainPageDB.AddElement(line);
            tmpLineList.Add(line);

            // Redraws the completed outline, closing edge included, while the pattern line is
            // picked.
            for (int i = 0; i < tmpLineList.Count; i++)
            {
                tmpLineList[i].UnDisp();
                tmpLineList[i].DragDisp();
            }
            SetStatusMessage(CommandCounter);
        }

        /// <summary>
        /// Only stages 1 and 2 (polygon edge) and stage 4 (pattern line) have a preview. At stages
        /// 0 and 3 tmpLine is not being stretched, and at stage 3 it is null.
        /// </summary>
        public override void BaseMouseMove(object sender, MouseEventArgs e)
        {
            Point TargetPoint = e.GetPosition(mainPageDB.Ink);

            switch (CommandCounter)
            {
                case 1:
                case 2:
                    tmpLine.UnDisp();
                    tmpLine.SetPoint(
                        new SnapPoint(MouseDownPos.X, MouseDownPos.Y),
                        new SnapPoint(TargetPoint.X, TargetPoint.Y));

                    tmpLine.DragDisp();
                    break;
                // Stretches the pattern line from its start point to the cursor. AddElement later
                // copies this last stretched position.
                case 4:
                    tmpLine.UnDisp();
                    tmpLine.SetPoint(
                        new SnapPoint(MouseDownPos.X, MouseDownPos.Y),
                        new SnapPoint(TargetPoint.X, TargetPoint.Y));

                    tmpLine.DragDisp();
                    break;
            }
        }

        /// <summary>
        /// Builds the hatch record. The polygon vertices are the start point of every edge in
        /// tmpLineList, in drawing order, closing edge included.
        /// </summary>
        public override void AddElement(Point pos)
        {
            SnapPoint spt1 = new SnapPoint(MouseDownPos.X, MouseDownPos.Y);
            SnapPoint spt2 = new SnapPoint(pos.X, pos.Y);

            BaseHatching ha = new BaseHatching();

            // For edges A→B, B→C and C→A this adds A, B and C, so PosNum becomes 3.
            for (int i = 0; i < tmpLineList.Count; i++)
            {
                tmpLineList[i].UnDisp();
                ha.PosList.Add(new BasePoint(tmpLineList[i].X1, tmpLineList[i].Y1));

            }
            ha.PosNum = ha.PosList.Count;
            
            // The pattern line endpoints are copied from tmpLine and stored on the hatch as its
            // pattern reference line.
            ha.HachingX1 = tmpLine.X1;
            ha.HachingY1 = tmpLine.Y1;
            ha.HachingX2 = tmpLine.X2;
            ha.HachingY2 = tmpLine.Y2;

            ha.LineWidth = 1;
            ha.LineType = 0;
            ha.LineColor = (int)XmlInstance.XmlConfig.GetDatumDecimal("カラー属性", "線デフォルト色");
            ha.DataKind = BaseDef.FIG_HATCH;

            int floor_level = (int)DispLevelType.Floor;
            ha.DispLevel = floor_level;

            ha.Mode = (int)Madori.Define.HATCHINGMODEKINDS.MODE_HATCH;
            // Shift binds tighter than &, so the pattern number is shifted left by 2 and masked
            // with 28, keeping bits 2 to 4. Pattern 3 gives 12, and pattern 9 gives 36 & 28 = 4.
            ha.Mode |= 28 & Common.PaletteManager.RoomPalette_HatchPattern << 2;

            // The pattern pitch comes from the FLORING section of the config, with 200 passed
            // alongside the key.
            int pitch = (int)XmlInstance.XmlConfig.GetDatumDecimal("FLORING", "PatternPitch", 200);
            ha.Pitch = pitch;
            // This second assignment replaces the line colour set a few lines above.
            ha.LineColor = (int)XmlInstance.XmlConfig.GetDatumDecimal("FLORING", "LineColor", 0x00C3C3C3);

            // The undo snapshot is pushed before AddDB, so undo restores the drawing as it was
            // without the new hatch.
            mainPage.AddUndoStack(mainPageDB, true);
            mainPageDB.AddDB(ha);
            mainPage.ReDispCommand(true, false, true);
        }

        /// <summary>
        /// Hides all temporary lines first, then steps back one stage. The branches redraw whatever
        /// should remain visible.
        /// </summary>
        public override void BaseMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            Point pos = e.GetPosition(mainPageDB.Ink);
            if (tmpLine != null)
            {
                tmpLine.UnDisp();
            }
            for (int i = 0; i < tmpLineList.Count; i++)
            {
                tmpLineList[i].UnDisp();
            }
            switch (CommandCounter)
            {
                case 0:
                    //コマンドを抜ける
                    Status = false;
                    break;
                // Stage 1 returns to stage 0, so the next click picks a new first vertex.
                case 1:
                    CommandCounter--;
                    SetStatusMessage(CommandCounter);
                    break;
                // Stages 2 and 3 remove the last fixed edge and restart the rubber band from that
                // edge's start point.
                case 2:
                case 3:
                    // At stage 3 the closing edge is removed first, so a right click there also
                    // removes the edge drawn before it. With A→B, B→C and C→A, only A→B remains
                    // and the rubber band restarts from B.
                    if (CommandCounter == 3)
                    {
                        tmpLineList.RemoveAt(tmpLineList.Count - 1);
                    }
                    // The removed edge's start point becomes the anchor for the restarted preview.
                    UnitPoint upt = new UnitPoint(tmpLineList[tmpLineList.Count - 1].X1, tmpLineList[tmpLineList.Count - 1].Y1);

                    tmpLineList.RemoveAt(tmpLineList.Count - 1);

                    for (int i = 0; i < tmpLineList.Count; i++)
                    {
                        tmpLineList[i].DragDisp();
                    }

                    double x, y;
                    if (tmpLineList.Count == 0)
                    {
                        UnitPoint pt2 = new UnitPoint(tmpLine.X1, tmpLine.Y1);
                        x = upt.X;
                        y = upt.Y;
                    }
                    else
                    {
                        x = upt.X;
                        y = upt.Y;
                    }

                    // The new preview is zero-length at the anchor until the mouse moves.
                    MouseDownPos = new Point(x, y);
                    tmpLine = null;
                    tmpLine = new BaseLine(new SnapPoint(MouseDownPos.X, MouseDownPos.Y), new SnapPoint(x, y));

                    mainPageDB.AddElement(tmpLine);
                    // If no edges remain, the counter drops to 1 (from A→B alone back to picking
                    // from A). Otherwise stage 3 falls back to 2, and stage 2 stays at 2.
                    if (tmpLineList.Count == 0)
                    {
                        CommandCounter--;
                    }
                    else
                    {
                        if (CommandCounter == 3)
                        {
                            CommandCounter--;
                        }
                    }
                    SetStatusMessage(CommandCounter);
                    break;
                // Stage 4 discards only the pattern line and returns to stage 3 with the closed
                // outline redrawn.
                case 4:
                    for (int i = 0; i < tmpLineList.Count; i++)
                    {
                        tmpLineList[i].UnDisp();
                        tmpLineList[i].DragDisp();
                    }
                    tmpLine.UnDisp();
                    tmpLine = null;

                    CommandCounter--;
                    SetStatusMessage(CommandCounter);
                    break;
            }
        }
    }
}
