/*
 * Draws a rectangular hatching area in four clicks and stores it as a BaseHatching. Stage 0 fixes
 * one corner and starts a preview rectangle. Stage 1 fixes the opposite corner after BaseMouseMove
 * has shaped the preview. Stage 2 starts a line that sets how the pattern is laid, and stage 3
 * ends that line, builds the element and ends the command. CommandCounter holds the stage, each
 * right click steps back one stage, and the command will not start while the room palette has no
 * hatch pattern selected.
 */
using System.Windows;
using System.Windows.Input;

using Briveto.Lib.XmlProfile;
using Briveto.Madori.Common;
using Briveto.Madori.DB;
using Briveto.Madori.Framework.Dialog;

namespace Briveto.Madori.Framework.Command
{
    public class BaseCommandRectHatching : BaseCommand
    {
        /// <summary>
        /// Pattern line preview, created in stage 2 and dragged in stage 3. AddElement copies its
        /// endpoints.
        /// </summary>
        private BaseLine tmpLine;
        /// <summary>
        /// Area preview. AddElement reads its corner coordinates, so it must already hold the
        /// second corner by then.
        /// </summary>
        private BaseRect tmpRect;
        /// <summary>
        /// First area corner, kept so a right click in stage 2 can restore MouseDownPos.
        /// </summary>
        private Point areaStartPos;

        public BaseCommandRectHatching(MainPage page)
            : base(page, "BaseCommandRectHatching")
        {
            CommandMode = CommandType.RECTHATCHING;

            // A pattern of 0 means none is selected. A warning dialog owned by the main page is
            // shown, Status is cleared, and the end routine runs at once.
            if (Briveto.Madori.Common.PaletteManager.RoomPalette_HatchPattern == 0) {

                CalsarixMessageDialog msgDialog = new CalsarixMessageDialog("ハッチングパターンを選択してください。",
                    MessageBoxButton.OK, MessageBoxImage.Exclamation, "ＯＫ");

                msgDialog.Owner = mainPage;
                msgDialog.ShowDialog();

                Status = false;
                BaseEndCommand();
            }
            SetStatusMessage(CommandCounter);
        }

        protected override void SetSnapMode()
        {
            // Snap follows the AreaHatchingSnap setting, with 0 as the fallback.
            int hatchSnap = (int)XmlInstance.XmlConfig.GetDatumDecimal("CommandSnap", "AreaHatchingSnap", 0);

            ChangeSnap(hatchSnap);
        }

        //コマンド終了処理
        public override void BaseEndCommand()
        {
            base.BaseEndCommand();

            //ダミーデータを消しとく
            if (tmpRect != null)
            {
                // Hides whichever previews exist; either one may still be null if the command ends
                // early.
                tmpRect.UnDisp();
            }

            if (tmpLine != null)
            {
                tmpLine.UnDisp();
            }

            PaletteManager.RoomPalette.CmdNo = 0;
        }

        public override void SetStatusMessage(int cnt)
        {
            string msg = "";

            // Stages 0 to 3 match the four clicks handled in BaseMouseLeftButtonDown.
            switch (cnt)
            {
                case 0:
                    msg = "ハッチ：エリアの始点を指示してください(右クリックで操作終了)";
                    break;
                case 1:
                    msg = "ハッチ：エリアの対角点を指示してください";
                    break;
                case 2:
                    msg = "ハッチ：パターンの始点を指示してください";
                    break;
                case 3:
                    msg = "ハッチ：パターンの終点を指示してください";
                    break;
                default:
                    msg = "ハッチ：???" + cnt;
                    break;
            }

            //右クリックでやり直し
            if (cnt != 0)
            {
                msg += "(右クリックでやり直し)";
            }
            mainPage.SetStatusBarMessage(msg);

            // Scrollbars are enabled only at stage 0.
            this.SetScrollbarStatus((cnt == 0 ? true : false));
        }

        public override void BaseMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Point mousePoint = e.GetPosition(mainPageDB.Ink);

            switch (CommandCounter)
            {
                case 0:
                    //ハッチ：ハッチする領域の始点を指示してください
                    this.MouseDownPos = mousePoint;
                    this.areaStartPos = mousePoint;
                    SnapPoint mouseSnap = new SnapPoint(mousePoint.X, mousePoint.Y);
                    // Zero-size preview at the click point; BaseMouseMove grows it during stage 1.
                    BaseRect mouseRect = new BaseRect(mouseSnap, mouseSnap);
                    this.tmpRect = mouseRect;
                    mainPageDB.AddElement(this.tmpRect);
                    break;
                case 1:
                    // The second corner is only checked against the first one. The preview already
                    // holds it, so nothing else is stored, and a click on the first corner is
                    // ignored.
                    if (SamePointCheck(this.MouseDownPos, mousePoint, false, false))
                    {
                        return;
                    }

                    break;
                case 2:
                    //ハッチ：ハッチの始点を指示してください
                    this.MouseDownPos = mousePoint;
                    // Zero-length line at the pattern start. From here MouseDownPos holds this
                    // point instead of the area corner.
                    this.tmpLine = new BaseLine(new SnapPoint(this.MouseDownPos.X, this.MouseDownPos.Y), new SnapPoint(mousePoint.X, mousePoint.Y));
                    mainPageDB.AddElement(this.tmpLine);

                    break;
                case 3:
                    // The end point may not match the start. Both previews are hidden before the
                    // element is built.
                    if (SamePointCheck(this.MouseDownPos, mousePoint, false, false))
                    {
                        return;
                    }
                    //テンポラリの消去
                    this.tmpRect.UnDisp();
                    this.tmpLine.UnDisp();
                    //追加
                    this.AddElement(mousePoint);

                    //コマンド終了
                    Status = false;

                    break;
                default:
                    break;
            }

            // Every click that is not ignored moves the stage forward by one.
            this.CommandCounter++;

            this.SetStatusMessage(CommandCounter);

        }
        public override void BaseMouseMove(object sender, MouseEventArgs e)
        {
            Point mousePoint = e.GetPosition(mainPageDB.Ink);

            switch (CommandCounter)
            {
                case 1:
                    {
                        //プレビュー領域の作成（対角点によって座標が変わる）
                        double m_x1 = MouseDownPos.X;
                        double m_y1 = MouseDownPos.Y;
                        double m_x2 = mousePoint.X;
                        double m_y2 = mousePoint.Y;

                        // Corners are ordered so D1 holds the smaller and D2 the larger coordinate
                        // on each axis. For example, start (100,50) and pointer (40,80) give D1
                        // (40,50) and D2 (100,80).
                        if (m_x1 > m_x2)
                        {
                            m_x1 = mousePoint.X;
                            m_x2 = MouseDownPos.X;
                        }
                        if (m_y1 > m_y2)
                        {
                            m_y1 = mousePoint.Y;
                            m_y2 = MouseDownPos.Y;
                        }

                        this.tmpRect.UnDisp();
                        this.tmpRect.D1 = new SnapPoint(m_x1, m_y1);
                        this.tmpRect.D2 = new SnapPoint(m_x2, m_y2);
                        this.tmpRect.DragDisp();

                        break;
                    }
                case 3:
                    {
                        //線の移動
                        this.tmpLine.UnDisp();
                        // The line runs from the pattern start stored in stage 2 to the pointer.
                        this.tmpLine.SetPoint(new SnapPoint(this.MouseDownPos.X, this.MouseDownPos.Y),
                                          new SnapPoint(mousePoint.X, mousePoint.Y));
                        this.tmpLine.DragDisp();
                        break;
                    }
                default:
                    break;
            }
        }

        public override void AddElement(Point pos)
        {
            //対角点
            DispPoint point1 = new SnapPoint(MouseDownPos.X, MouseDownPos.Y);
            DispPoint point2 = new SnapPoint(pos.X, pos.Y);

            //エリアの作成
            BaseHatching baseHatching = new BaseHatching();
            //対角点①
            var basePoint1 = tmpRect.BasePointX;
            // The rectangle's corners are taken from the preview rectangle's properties, not from
            // MouseDownPos or pos.
            var basePoint2 = tmpRect.BasePointY;
            //対角点②
            var cornerPoint1 = tmpRect.CornerPointX;
            var cornerPoint2 = tmpRect.CornerPointY;
            //ポイントの作成
            baseHatching.PosList.Add(new BasePoint(basePoint1, basePoint2));
            // Vertices go around the rectangle: base corner, then (corner X, base Y), opposite
            // corner, (base X, corner Y). For example, base (0,0) and corner (300,200) give (0,0),
            // (300,0), (300,200), (0,200).
            baseHatching.PosList.Add(new BasePoint(cornerPoint1, basePoint2));
            baseHatching.PosList.Add(new BasePoint(cornerPoint1, cornerPoint2));
            baseHatching.PosList.Add(new BasePoint(basePoint1, cornerPoint2));
            baseHatching.PosNum = baseHatching.PosList.Count;

            //ハッチの座標位置
            baseHatching.HachingX1 = tmpLine.X1;
            // The pattern line's endpoints are stored on the element.
            baseHatching.HachingY1 = tmpLine.Y1;

            baseHatching.HachingX2 = tmpLine.X2;
            baseHatching.HachingY2 = tmpLine.Y2;

            baseHatching.LineWidth = 1;
            baseHatching.LineType = 0;
            // The FLORING LineColor value read further down replaces this colour.
            baseHatching.LineColor = (int)XmlInstance.XmlConfig.GetDatumDecimal("カラー属性", "線デフォルト色", 0);

            //曲げエリア
            baseHatching.DataKind = 9;
            int dispLv = -12;
            baseHatching.DispLevel = dispLv;

            //操作モード
            baseHatching.Mode = 2;
            // Mode keeps 2 and adds the hatch pattern shifted left by 2 and masked with 28, which
            // keeps bits 2 to 4. For example, pattern 3 gives 12 and Mode 14, while pattern 8
            // gives 32, which the mask clears to 0, leaving Mode 2.
            baseHatching.Mode |= ((28 & (((int)PaletteManager.RoomPalette_HatchPattern) << 2)));

            // Pitch falls back to 200 when the FLORING entry is absent.
            int pitch = (int)XmlInstance.XmlConfig.GetDatumDecimal("FLORING", "PatternPitch", 200);
            baseHatching.Pitch = pitch;

            baseHatching.LineColor = (int)XmlInstance.XmlConfig.GetDatumDecimal("FLORING", "LineColor", (decimal)(12829635));
            //Undo用の領域を作成
            mainPage.AddUndoStack(mainPageDB, true);

            // The undo snapshot is taken first, then the element is added and the view redrawn.
            mainPageDB.AddDB(baseHatching);

            //再描画
            mainPage.ReDispCommand(true, false, true);
 
        }
        public override void BaseMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Each case undoes the work of the stage being left before the counter drops by one;
            // from stage 0 the command ends.
            switch (CommandCounter)
            {
                case 0:
                    Status = false;
                    break;
                case 1:
                    {
                        this.tmpRect.UnDisp();
                        // The rectangle can be dropped because stage 0 creates a new one.
                        this.tmpRect = null;

                        break;
                    }
                case 2:
                    {
                        this.tmpRect.UnDisp();
                        // The rectangle is hidden but kept. MouseDownPos is reset to the first
                        // corner so the stage 1 preview is anchored there again.
                        this.MouseDownPos = this.areaStartPos;
                        break;
                    }
                case 3:
                    {
                        // Only the pattern line is discarded; the area rectangle stays for the
                        // next try at stage 2.
                        this.tmpLine.UnDisp();
                        this.tmpLine = null;
                        break;
                    }
                default:

                    break;
            }

            this.CommandCounter--;

            this.SetStatusMessage(CommandCounter);

        }
    }
}
