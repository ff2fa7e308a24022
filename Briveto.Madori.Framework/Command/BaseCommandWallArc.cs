/*
 * Builds an arc-shaped wall from three clicks: start point, end point, then a point the arc passes
 * through. Left clicks advance CommandCounter from 0 to 2 and leave an X-shaped marker at each of
 * the first two points. While the counter is 2, mouse moves refit a circle through the three
 * points and redraw a drag preview in tmpArc. The third click turns that preview into a wall
 * polyline in the drawing database. Right clicks step back one stage, and stepping back past the
 * first stage ends the command.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Briveto.Lib;
using Briveto.Madori.Common;
using Briveto.Madori.DB;

namespace Briveto.Madori.Framework.Command
{
    /// <summary>
    /// psArry, CommandCounter, tmpArc and the two marker groups form state shared by every mouse
    /// handler, so they must be changed together when stages are added or reordered.
    /// </summary>
    public class BaseCommandWallArc : BaseCommand
    {

        // 作成中の仮円弧
        public BaseEllipse tmpArc;
        // 円弧の作成用十字（開始点）
        public BaseGroup elemSTGroup = new BaseGroup();
        // 円弧の作成用十字（終了点）
        public BaseGroup elemEDGroup = new BaseGroup();
        // 壁の種類
        private int wallMode;
        // 十字を描く距離
        public double crossLength = Coord.ConvToUnitLength(7);

        // 仮円弧の点座標（マウスで指示した点3点）
        BasePoint[] psArry = new BasePoint[3];

        public BaseCommandWallArc(MainPage page, int mode) : base(page, "BaseCommandWallArc")
        {
            CommandMode = Common.CommandType.CommandWallArc;
            // Modes 0, 1 and 2 select partition, structural and white walls; any other value is
            // labelled and stored as a partition wall.
            wallMode = mode;

            SetStatusMessage(CommandCounter);
        }

        public override void BaseEndCommand()
        {
            base.BaseEndCommand();

            // Markers are removed only once the preview arc exists, which happens on the second
            // click.
            if (tmpArc != null)
            {
                tmpArc.UnDisp();
                elemSTGroup.UnDisp();
                elemEDGroup.UnDisp();
            }
            PaletteManager.RoomPalette.CmdNo = 0;
        }

        /// <summary>
        /// Builds the prompt from the wall-mode label plus the step text for cnt; a cnt outside 0
        /// to 2 shows "???" followed by the number.
        /// </summary>
        public override void SetStatusMessage(int cnt)
        {
            string status = "Ｒ壁";

            switch (wallMode) {
                case 0:
                    status += "(間仕切り壁)";
                    break;
                case 1:
                    status += "(構造壁)";
                    break;
                case 2:
                    status += "(白抜き壁)";
                    break;
                default:
                    status += "(間仕切り壁)";
                    break;
            }

            switch (cnt) {
                case 0:
                    status += "：１点目を指示してください(右クリックで操作終了)";
                    break;
                case 1:
                    status += "：２点目を指示してください";
                    break;
                case 2:
                    status += "：通過点を指示してください";
                    break;
                default:
                    status += "：???" + cnt;
                    break;
            }
            if (cnt != 0) {
                status += "(右クリックでやり直し)";
            }

            mainPage.SetStatusBarMessage(status);
            // Scrolling is allowed only before the first point is placed.
            SetScrollbarStatus((cnt == 0)? true : false);
        }

        public override void BaseMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            BaseGeo geo = new BaseGeo();
            BaseLines circle = new BaseLines();
            BasePoint pp = new BasePoint();

            Point p = e.GetPosition(mainPageDB.Ink);

            // Stored before the same-point checks below, so a rejected click still overwrites the
            // slot for the current stage.
            psArry[CommandCounter] = new BasePoint(p.X, p.Y);

            // 中心の十字を描く
            BaseLine tmpCrossTateLine = new BaseLine(new DispPoint(p.X, p.Y), new DispPoint(p.X, p.Y));
            BaseLine tmpCrossYokoLine = new BaseLine(new DispPoint(p.X, p.Y), new DispPoint(p.X, p.Y));

            // Both lines start at p and are pushed to opposite corners, giving an X rather than a
            // plus: with p=(100,100) and a length of 7, the lines run (107,107)-(93,93) and
            // (93,107)-(107,93).
            tmpCrossTateLine.X1 += crossLength;
            tmpCrossTateLine.Y1 += crossLength;
            tmpCrossTateLine.X2 -= crossLength;
            tmpCrossTateLine.Y2 -= crossLength;

            tmpCrossYokoLine.X1 -= crossLength;
            tmpCrossYokoLine.Y1 += crossLength;
            tmpCrossYokoLine.X2 += crossLength;
            tmpCrossYokoLine.Y2 -= crossLength;

            tmpCrossTateLine.LineType = LineTypeNo.Drag;
            tmpCrossYokoLine.LineType = LineTypeNo.Drag;

            if (CommandCounter == 0) {
                MouseDownPos = p;
                // 描画要素をリストにセット
                mainPageDB.AddElement(tmpCrossTateLine);
                mainPageDB.AddElement(tmpCrossYokoLine);
                elemSTGroup.primList.Add(tmpCrossTateLine);
                elemSTGroup.primList.Add(tmpCrossYokoLine);
                elemSTGroup.DragDisp();
                CommandCounter++;

            } else if (CommandCounter == 1) {

                // 同一点チェック
                if (SamePointCheck(MouseDownPos, p, false, false)){
                    return;
                }
                MouseDownPos = p;
                // 描画要素をリストにセット
                mainPageDB.AddElement(tmpCrossTateLine);
                mainPageDB.AddElement(tmpCrossYokoLine);
                elemEDGroup.primList.Add(tmpCrossTateLine);
                elemEDGroup.primList.Add(tmpCrossYokoLine);
                elemEDGroup.DragDisp();
                CommandCounter++;
                // 描画要素を作成
                tmpArc = new BaseEllipse();
                tmpArc.LineType = LineTypeNo.Drag;
                mainPageDB.AddElement(tmpArc);

            } else if (CommandCounter == 2) {

                // 同一点チェック
                if (SamePointCheck(MouseDownPos, p, false, false)){
                    return;
                }

                tmpArc.UnDisp();

                // 弧情報から点リストを取得 (いったん点列で取ってから、ポリライン（弧を含む)へ登録)
                double dig = 4;  // 4度刻み
                for(int rot = 0; rot < (360); rot++) {
                    if ((tmpArc.AngleStart+ geo.GetDegreeToRadian(rot * dig)) > tmpArc.AngleEnd) {
                        pp.X = (tmpArc.RadiusX * Math.Cos(tmpArc.AngleEnd)) + tmpArc.CenterX;
                        pp.Y = (tmpArc.RadiusY * Math.Sin(tmpArc.AngleEnd)) + tmpArc.CenterY;
                        circle.PosList.Add(new BasePoint(pp.X, pp.Y));
                        break;
                    }
                    pp.X = (tmpArc.RadiusX * Math.Cos(tmpArc.AngleStart + geo.GetDegreeToRadian(rot * dig))) + tmpArc.CenterX;
                    pp.Y = (tmpArc.RadiusY * Math.Sin(tmpArc.AngleStart + geo.GetDegreeToRadian(rot * dig))) + tmpArc.CenterY;
                    circle.PosList.Add(new BasePoint(pp.X, pp.Y));
                }
                circle.PosNum = circle.PosList.Count;
                circle.DataKind = BaseDef.EL_WALL;
                circle.LineType = LineTypeNo.Solid;
                // The thickness always comes from the partition-wall setting, whatever wallMode
                // is.
                int thickType = (int) XmlInstance.XmlConfig.GetDatumDecimal(
                                                "WALL", "WallThickTypePartitionWall", 0);
                circle.LineWidth = DialogManager.GetWallThickVal(thickType);

                // 作成する図形の表示レベルの設定をする
                circle.DispLevel = 0;
                int dispLevel = 0;
                switch (wallMode) {
                    case 0:
                    default:
                        circle.DataKind = BaseDef.EL_PARTITION_WALL;
                        dispLevel = (int)XmlInstance.XmlConfig.GetDatumDecimal("表示レベル", "間仕切り壁", 0);
                        circle.DispLevel = dispLevel;
                        break;
                    case 1:
                        circle.DataKind = BaseDef.EL_STRUCTURAL_WALL;
                        dispLevel = (int)XmlInstance.XmlConfig.GetDatumDecimal("表示レベル", "構造壁", 0);
                        circle.DispLevel = dispLevel;
                        break;
                    case 2:
                        circle.DataKind = BaseDef.EL_WHITE_WALL;
                        dispLevel = (int)XmlInstance.XmlConfig.GetDatumDecimal("表示レベル", "白抜き壁", 0);
                        circle.DispLevel = dispLevel;
                        break;
                }
                // 壁の作成モード
                if ((int)XmlInstance.XmlConfig.GetDatumDecimal("Maintenance", "WallModeOff", 0) == (int)WallModeType.ON) {
                    circle.DataKind = BaseDef.EL_WALL;
                    dispLevel = (int)XmlInstance.XmlConfig.GetDatumDecimal("表示レベル", "壁", 0);
                    circle.DispLevel = dispLevel;
                }

                elemSTGroup.UnDisp();
                elemEDGroup.UnDisp();

                // Fresh groups keep the finished arc's markers from being reused by the next arc.
                elemSTGroup = new BaseGroup();
                elemEDGroup = new BaseGroup();

                // The undo entry is pushed before the new wall is added to the database.
                mainPage.AddUndoStack(mainPageDB, true);
                mainPageDB.AddDB(circle);
                mainPage.ReDispCommand(true, false, true);

                // Returns to stage 0 so the next click starts another arc without leaving the
                // command.
                CommandCounter = 0;
                Status = true;
            }
            SetStatusMessage(CommandCounter);
        }

        public override void BaseMouseMove(object sender, MouseEventArgs e)
        {
            Point p = e.GetPosition(mainPageDB.Ink);
            // Keeps the slot for the current stage tracking the cursor, so at stage 2 the
            // pass-through point is live.
            psArry[CommandCounter] = new BasePoint(p.X, p.Y);

            if (CommandCounter == 2) {
                BasePoint center = new BasePoint();
                double radius = 0;
                BaseGeo geo = new BaseGeo();

                // 3点通る円中心座標を求める
                geo.Get3PCircle(psArry[2], psArry[0], psArry[1], ref center, ref radius);

                double lrstart = geo.GetLineAngle(center, psArry[0]);
                // The angle is mirrored (360 minus the degrees) and then wrapped into 0 to 360;
                // for example, a line angle of 90° gives 270°.
                double tmpStart = 360 - geo.GetRadianToDegree(lrstart);

                double lrend = geo.GetLineAngle(center, psArry[1]);
                double tmpEnd = 360 - geo.GetRadianToDegree(lrend);

                if (tmpStart > 360) {
                    tmpStart -= 360;
                }
                if (tmpStart < 0) {
                    tmpStart += 360;
                }

                if (tmpEnd > 360) {
                    tmpEnd -= 360;
                }
                if (tmpEnd < 0) {
                    tmpEnd += 360;
                }

                // GetLineLR で中心からの途中三点の判定
                int lrp1p2p3 = geo.GetLineLR2(psArry[0], psArry[1], psArry[2]);
                int lrp1p2c = geo.GetLineLR2(psArry[0], psArry[1], center);

                // When the pass-through point lies on side 1 of the start-to-end line, start and
                // end are swapped so the sweep covers the pass-through point.
                if (lrp1p2p3 == 1) {
                    // 右回り
                    double tmp = tmpStart;
                    tmpStart = tmpEnd;
                    tmpEnd = tmp;
                }

                // Makes the sweep increase from start to end: a start of 300° and an end of 30°
                // become 300° to 390°, a 90° arc. The sampling loop in BaseMouseLeftButtonDown
                // relies on this.
                if (tmpEnd < tmpStart) {
                    tmpEnd += 360;
                }

                DispPoint cp = new DispPoint(center.X, center.Y);
                tmpArc.CenterX = cp.X;
                tmpArc.CenterY = cp.Y;
                // The radius is converted with Coord.ConvToUnitLength, but the centre is assigned
                // unconverted.
                tmpArc.RadiusX = Coord.ConvToUnitLength(radius);
                tmpArc.RadiusY = Coord.ConvToUnitLength(radius);
                tmpArc.Type = EllipseType.CIRCULAR_ARC;
                tmpArc.AngleStart = geo.GetDegreeToRadian(tmpStart);
                tmpArc.AngleEnd = geo.GetDegreeToRadian(tmpEnd);

                tmpArc.UnDisp();
                tmpArc.DragDisp();
            }


        }

        /// <summary>
        /// Undoes one stage: at stage 1 it removes the start marker, and at stage 2 it removes the
        /// preview arc and end marker. MouseDownPos is not rolled back.
        /// </summary>
        public override void BaseMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (CommandCounter == 1) {
                elemSTGroup.UnDisp();
                elemSTGroup = new BaseGroup();
            }
            if (CommandCounter == 2) {
                tmpArc.UnDisp();
                elemEDGroup.UnDisp();
                elemEDGroup = new BaseGroup();
            }
            CommandCounter--;

            // Going below zero sets Status to false and returns before any prompt is shown.
            if (CommandCounter < 0) {
                Status = false;
                return;
            } else {
                if (CommandCounter != 0) {
                    // Going from stage 2 to 1 clears psArry[2]; going from 1 to 0 clears nothing.
                    psArry[CommandCounter + 1] = null;
                }
            }

            SetStatusMessage(CommandCounter);
        }


    }
}
