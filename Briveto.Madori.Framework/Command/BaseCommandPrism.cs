/*
 * Lets the user draw a filled polygonal pillar as a chain of clicked segments and stores it as a
 * BaseArea. Each left click fixes a vertex and adds the finished segment to tmpLineList, while the
 * preview line tmpLine follows the pointer from MouseDownPos. A double-click checks the chain with
 * PreAddElement, then AddElement builds, classifies and stores the area. Right clicks step back
 * one vertex at a time, and at the first stage they end the command. CommandCounter holds the
 * stage: 0 before the start point, 1 after it, and 2 once a segment exists; SetStatusMessage shows
 * that stage in the status bar.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

using Briveto.Lib.XmlProfile;
using Briveto.Madori.Common;
using Briveto.Madori.DB;
using Briveto.Madori.Framework.Dialog;

namespace Briveto.Madori.Framework.Command
{
    public class BaseCommandPrism : BaseCommand
    {        
        /// <summary>
        /// Preview segment from the last fixed vertex to the pointer. It is null before the first
        /// click and again after a polygon is confirmed.
        /// </summary>
        public BaseLine tmpLine = null;

        /// <summary>
        /// Fixed segments in click order. Each one starts where the previous one ended, so the
        /// polygon's vertices are the first segment's start plus every segment's end.
        /// </summary>
        public List<BaseLine> tmpLineList = new List<BaseLine>();

        /// <summary>
        /// A value of 0 stores partition-wall pillars and any other value stores structural ones,
        /// unless the WallModeOff setting in AddElement overrides both.
        /// </summary>
        private int wallMode;

        public BaseCommandPrism(MainPage page, int mode)
            : base(page, "BaseCommandPrism")
        {
            CommandMode = CommandType.PRISM;
            this.wallMode = mode;
            this.tmpLine = null;
            this.tmpLineList.Clear();

            this.SetStatusMessage(this.CommandCounter);
        }

        public override void BaseEndCommand()
        {
            base.BaseEndCommand();

            //ダミーデータを消しとく
            if (this.tmpLine != null)
            {
                this.tmpLine.UnDisp();
            }

            // The fixed segments are hidden as well as the preview, and the list is emptied so a
            // later run starts with no vertices.
            for (int i = 0; i < this.tmpLineList.Count; i++)
            {
                this.tmpLineList[i].UnDisp();
            }

            this.tmpLineList.Clear();

            PaletteManager.RoomPalette.CmdNo = 0;
        }

        public override void SetStatusMessage(int cnt)
        {
            string msg = "";

            // Stage 2 means at least one segment exists, which is when a double-click may confirm.
            // Left clicks stop the counter at 2, so the default text only shows for a value
            // outside 0 to 2.
            switch (cnt)
            {
                case 0:
                    //柱(多角形)：始点を指示してください
                    msg = "柱(多角形)：始点を指示してください(右クリックで操作終了)";
                    break;
                case 1:
                    //柱(多角形)：次の点を指示してください
                    msg = "柱(多角形)：次の点を指示してください";
                    break;
                case 2:
                    //柱(多角形)：次の点を指示してください
                    msg = "柱(多角形)：次の点を指示してください(ダブルクリックで確定)";
                    break;
                default:
                    msg = "柱(多角形)：???" + cnt;
                    break;
            }

            // Every stage after the first adds the right-click hint.
            if (cnt != 0)
            {
                msg += "(右クリックでやり直し)";
            }

            mainPage.SetStatusBarMessage(msg);

            // Scrollbars are enabled only at stage 0, while no point is pending.
            this.SetScrollbarStatus((cnt == 0 ? true : false));
        }

        public override void BaseMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Point mousePoint = e.GetPosition(mainPageDB.Ink);

            switch (CommandCounter)
            {
                case 0:
                    //柱(多角形)：始点を指示してください
                    this.MouseDownPos = mousePoint;
                    // The preview starts as a zero-length line at the clicked point, and
                    // BaseMouseMove stretches it as the pointer moves.
                    this.tmpLine = new BaseLine(new SnapPoint(this.MouseDownPos.X, this.MouseDownPos.Y), new SnapPoint(mousePoint.X, mousePoint.Y));
                    mainPageDB.AddElement(this.tmpLine);

                    this.CommandCounter++;
                    break;
                default:
                    // A click on the previous vertex is ignored, so no zero-length segment enters
                    // the polygon; the stage and status text stay unchanged.
                    if (SamePointCheck(this.MouseDownPos, mousePoint, false, false))
                    {
                        return;
                    }

                    // The preview is replaced by a fixed segment with the same endpoints, and a
                    // new zero-length preview is started at the new vertex.
                    this.tmpLine.UnDisp();
                    this.tmpLine = null;

                    BaseLine baseLine = new BaseLine(new SnapPoint(this.MouseDownPos.X, this.MouseDownPos.Y), new SnapPoint(mousePoint.X, mousePoint.Y));
                    mainPageDB.AddElement(baseLine);

                    this.tmpLineList.Add(baseLine);

                    // Every fixed segment is redrawn in drag style so the whole chain stays
                    // visible.
                    for (int i = 0; i < this.tmpLineList.Count; i++)
                    {
                        this.tmpLineList[i].UnDisp();
                        this.tmpLineList[i].DragDisp();
                    }

                    this.MouseDownPos = mousePoint;
                    this.tmpLine = new BaseLine(new SnapPoint(this.MouseDownPos.X, this.MouseDownPos.Y), new SnapPoint(mousePoint.X, mousePoint.Y));
                    mainPageDB.AddElement(this.tmpLine);

                    //次の点を指示してください
                    if (this.CommandCounter < 2)
                    {
                        // The stage rises from 1 to 2 with the first segment and then stays there;
                        // for example, the fourth click still leaves it at 2.
                        this.CommandCounter++;
                    }

                    break;
            }

            SetStatusMessage(CommandCounter);

        }


        public override void BaseMouseLeftButtonDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // At least two segments, that is three vertices, are needed; with fewer the
            // double-click does nothing.
            if (this.tmpLineList.Count < 2)
            {
                return;
            }

            Point mousePoint = e.GetPosition(mainPageDB.Ink);
            // PreAddElement hides each segment while it collects vertices, so on failure the
            // segments are drawn again and the user can keep clicking or step back.
            if (!this.PreAddElement(mousePoint))
            {
                mainPage.SetStatusBarMessage("形状が不正なため確定できません。");
                for (int i = 0; i < this.tmpLineList.Count; i++)
                {
                    this.tmpLineList[i].UnDisp();
                    this.tmpLineList[i].DragDisp();
                }
                return;
            }

            // The area is built from the segment list only. After that the state is reset, and
            // setting Status to false ends the command.
            this.AddElement(mousePoint);

            this.CommandCounter = 0;
            this.tmpLine = null;
            this.tmpLineList.Clear();

            this.SetStatusMessage(this.CommandCounter);

            //コマンド終了
            Status = false;
        }

        public override bool PreAddElement(Point pos)
        {
            // Builds a temporary BaseArea from the segments and returns the result of its
            // CorectArea. For example, segments (0,0)-(100,0) and (100,0)-(100,80) give the
            // vertices (0,0), (100,0) and (100,80); no closing point back to (0,0) is added.
            BaseArea baseArea = new BaseArea();
            for (int i = 0; i < tmpLineList.Count; i++)
            {
                tmpLineList[i].UnDisp();

                if (i == 0)
                {
                    baseArea.PosList.Add(new BasePoint(tmpLineList[i].X1, tmpLineList[i].Y1));
                }
                baseArea.PosList.Add(new BasePoint(tmpLineList[i].X2, tmpLineList[i].Y2));
            }
            baseArea.PosNum = baseArea.PosList.Count;

            return baseArea.CorectArea();

        }

        public override void AddElement(Point pos)
        {
            // Vertices are collected the same way as in PreAddElement, so the stored area matches
            // the one that was checked.
            BaseArea baseArea = new BaseArea();
            for (int i = 0; i < tmpLineList.Count; i++)
            {
                tmpLineList[i].UnDisp();

                if (i == 0)
                {
                    baseArea.PosList.Add(new BasePoint(tmpLineList[i].X1, tmpLineList[i].Y1));
                }
                baseArea.PosList.Add(new BasePoint(tmpLineList[i].X2, tmpLineList[i].Y2));
            }
            baseArea.PosNum = baseArea.PosList.Count;

            //塗りつぶし属性（黒）
            int[] fillColor = new int[3];
            int colorref = 0x00000000;
            // A COLORREF of 0 is turned into the three-entry RGB array that the area uses for its
            // fill.
            fillColor = new ColorConvert().Colorref2RGB(colorref);
            baseArea.FillColor = fillColor;

            baseArea.LineType = 0;
            baseArea.DataKind = 32;
            baseArea.LineColor = 0;
            baseArea.LineWidth = 1;
            baseArea.DispLevel = 0;

            // 塗りつぶし属性 0：空白 1：カラー
            baseArea.FillFlag = 1;

            //壁：502 構造壁512
            if (wallMode == 0)
            {
                // Each branch sets DataKind and reads the matching display level from the config,
                // with 0 passed as the fallback.
                baseArea.DataKind = BaseDef.EL_PARTITION_AREA_POLE;
                int dispLv = (int)XmlInstance.XmlConfig.GetDatumDecimal("表示レベル", "間仕切り壁", 0);
                baseArea.DispLevel = dispLv;
            }
            else
            {
                baseArea.DataKind = BaseDef.EL_STRUCTURAL_AREA_POLE;
                int dispLv = (int)XmlInstance.XmlConfig.GetDatumDecimal("表示レベル", "構造壁", 0);
                baseArea.DispLevel = dispLv;
            }

            // When Maintenance/WallModeOff is 1, the area is stored as a plain wall with the wall
            // display level, replacing the choice made above whatever wallMode is.
            if ((int)XmlInstance.XmlConfig.GetDatumDecimal("Maintenance", "WallModeOff", 0) == 1)
            {
                baseArea.DataKind = BaseDef.EL_WALL;
                int dispLv = (int)XmlInstance.XmlConfig.GetDatumDecimal("表示レベル", "壁", 0);
                baseArea.DispLevel = dispLv;
            }

            //Undo用の領域を作成
            mainPage.AddUndoStack(mainPageDB, true);

            // The undo snapshot is taken before AddDB, and the view is redrawn after the area is
            // added.
            mainPageDB.AddDB(baseArea);

            //再描画
            mainPage.ReDispCommand(true, false, true);

        }


        public override void BaseMouseMove(object sender, MouseEventArgs e)
        {
            //現在の座標をマウスポインタの座標から取得する
            Point mousePoint = e.GetPosition(mainPageDB.Ink);

            // The preview follows the pointer only after the start point is placed. On each move
            // it is hidden, reshaped from MouseDownPos to the pointer, and drawn again.
            if (CommandCounter > 0)
            {
                this.tmpLine.UnDisp();
                this.tmpLine.SetPoint(new SnapPoint(this.MouseDownPos.X, this.MouseDownPos.Y),
                                          new SnapPoint(mousePoint.X, mousePoint.Y));
                this.tmpLine.DragDisp();
            }
        }

        public override void BaseMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            Point pos = e.GetPosition(mainPageDB.Ink);

            //last描画の点線消し
            if (this.tmpLine != null)
            {
                this.tmpLine.UnDisp();
            }

            //全部消しとく
            for (int i = 0; i < this.tmpLineList.Count; i++)
            {
                this.tmpLineList[i].UnDisp();
            }

            //操作
            this.CommandCounter--;

            // From stage 0 the decrement reaches -1 and the command ends. From stage 1 it returns
            // to 0 and drops all segments.
            if (this.CommandCounter < 0)
            {
                Status = false;
                return;
            }
            else if (this.CommandCounter == 0)
            {
                this.tmpLineList.Clear();
            }
            else
            {
                // At stage 2 the last segment is removed and its start becomes the new anchor. For
                // example, with segments A-B and B-C, removing B-C anchors at B and keeps stage 2;
                // removing the only segment A-B anchors at A and returns to stage 1.
                UnitPoint last = new UnitPoint(this.tmpLineList[this.tmpLineList.Count - 1].X1, this.tmpLineList[this.tmpLineList.Count - 1].Y1);
                this.tmpLineList.RemoveAt(this.tmpLineList.Count - 1);

                for (int i = 0; i < this.tmpLineList.Count; i++)
                {
                    this.tmpLineList[i].DragDisp();
                }

                double x;
                double y;
                if (this.tmpLineList.Count == 0)
                {
                    x = last.X;
                    y = last.Y;
                    this.CommandCounter = 1;
                }
                else
                {
                    x = last.X;
                    y = last.Y;
                    this.CommandCounter = 2;
                }

                this.MouseDownPos = new Point(x, y);
                this.tmpLine = null;
                // A new zero-length preview is created at the anchor; the old one was hidden
                // above.
                this.tmpLine = new BaseLine(new SnapPoint(this.MouseDownPos.X, this.MouseDownPos.Y), new SnapPoint(x, y));
                mainPageDB.AddElement(this.tmpLine);

            }

            this.SetStatusMessage(this.CommandCounter);

        }

        protected override void SetSnapMode()
        {
            // Uses the PillarSnap setting, which the rectangular pillar command also reads, with 0
            // as the fallback.
            int snap = (int)XmlInstance.XmlConfig.GetDatumDecimal("CommandSnap", "PillarSnap", 0);

            ChangeSnap(snap);
        }

    }

}
