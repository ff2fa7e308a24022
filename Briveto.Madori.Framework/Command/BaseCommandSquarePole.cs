/*
 * Draws a rectangular pillar from two clicks and stores it as a filled four-point BaseArea. The
 * first left click anchors MouseDownPos and creates the preview tmpRect, and BaseMouseMove
 * stretches it. The second click passes the raw point to AddElement, which classifies the area by
 * wallMode and the WallModeOff setting and then adds it after an undo snapshot. CommandCounter is
 * 0 before the anchor and 1 after it; a right click returns to 0, or ends the command from 0.
 */
using System.Windows;
using System.Windows.Input;

using Briveto.Madori.Common;
using Briveto.Madori.DB;
using Briveto.Lib.XmlProfile;

namespace Briveto.Madori.Framework.Command
{
    public class BaseCommandSquarePole : BaseCommand
    {
        /// <summary>
        /// A value of 0 stores a partition pillar and any other value a structural one, unless
        /// WallModeOff overrides both.
        /// </summary>
        private int wallMode;

        /// <summary>
        /// Starts as an empty rectangle so BaseEndCommand can hide it before any click. It is null
        /// after the pillar is stored.
        /// </summary>
        public BaseRect tmpRect = new BaseRect();

        public BaseCommandSquarePole(MainPage page, int mode)
            : base(page, "BaseCommandSquarePole")
        {
            CommandMode = CommandType.SQUAREPOLE;
            this.wallMode = mode;
            SetStatusMessage(CommandCounter);
            
        }

        public override void BaseEndCommand()
        {
            base.BaseEndCommand();

            //ダミーデータを消しとく
            if (this.tmpRect != null)
            {
                this.tmpRect.UnDisp();
            }

            PaletteManager.RoomPalette.CmdNo = 0;
        }


        public override void SetStatusMessage(int cnt)
        {
            string msg = "";

            msg = "柱(矩形)";
            // Only stages 0 and 1 exist for this command.
            switch (cnt)
            {
                case 0:
                    msg += "：始点を指示してください(右クリックで操作終了)";
                    break;
                case 1:
                    msg += "：対角点を指示してください";
                    break;
                default:
                    msg += "：???" + cnt;
                    break;
            }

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

            if (CommandCounter == 0)
            {
                //始点取得
                this.MouseDownPos = mousePoint;
                //次
                this.CommandCounter++;
                //矩形のダミーを作成
                SnapPoint mouseSnap = new SnapPoint(mousePoint.X, mousePoint.Y);
                // Zero-size preview at the click point.
                this.tmpRect = new BaseRect(mouseSnap, mouseSnap);
                mainPageDB.AddElement(this.tmpRect);

            }
            else
            {
                // A second click on the anchor is ignored, so no zero-area pillar is stored.
                if (SamePointCheck(this.MouseDownPos, mousePoint, false, false))
                {
                    return;
                }

                this.tmpRect.UnDisp();

                //追加
                AddElement(mousePoint);

                // State is reset before Status is cleared, which ends the command.
                this.CommandCounter = 0;
                this.tmpRect = null;

                //コマンド終了
                Status = false;
            }
            SetStatusMessage(CommandCounter);

        }

        public override void AddElement(Point pos)
        {

            DispPoint p1 = new SnapPoint(MouseDownPos.X, MouseDownPos.Y);
            DispPoint p3 = new SnapPoint(pos.X, pos.Y);

            //面の生成
            BaseArea baseArea = new BaseArea();
            // Vertices come from the raw clicks, not the ordered preview, so their winding depends
            // on the drag direction. For example, anchor (0,0) and click (200,300) give (0,0),
            // (200,0), (200,300), (0,300).
            baseArea.PosList.Add(new BasePoint(p1.X, p1.Y));
            baseArea.PosList.Add(new BasePoint(p3.X, p1.Y));
            baseArea.PosList.Add(new BasePoint(p3.X, p3.Y));
            baseArea.PosList.Add(new BasePoint(p1.X, p3.Y));

            baseArea.LineType = PaletteManager.LinePalette_LineType;
            baseArea.PosNum = baseArea.PosList.Count;


            //塗りつぶし属性（黒）
            int[] fillColor = new int[3];
            int colorref = 0x00000000;
            // COLORREF 0 becomes the RGB array used for the fill.
            fillColor = new ColorConvert().Colorref2RGB(colorref);
            baseArea.FillColor = fillColor;

            baseArea.LineType = 0;
            baseArea.DataKind = 31;
            baseArea.LineColor = 0;
            baseArea.LineWidth = 1;
            baseArea.DispLevel = 0;

            // 塗りつぶし属性 0：空白 1：カラー
            baseArea.FillFlag = 1;

            //壁：501 構造壁511
            if (wallMode == 0)
            {
                // Kind and display level depend on wallMode, with 0 as the config fallback.
                baseArea.DataKind = BaseDef.EL_PARTITION_POLE;
                int dispLv = (int)XmlInstance.XmlConfig.GetDatumDecimal("表示レベル", "間仕切り壁", 0);
                baseArea.DispLevel = dispLv;
            }
            else
            {
                baseArea.DataKind = BaseDef.EL_STRUCTURAL_POLE;
                int dispLv = (int)XmlInstance.XmlConfig.GetDatumDecimal("表示レベル", "構造壁", 0);
                baseArea.DispLevel = dispLv;
            }

            // When WallModeOff is 1, the pillar is stored as a plain wall with the wall display
            // level, whatever wallMode is.
            if ((int)XmlInstance.XmlConfig.GetDatumDecimal("Maintenance", "WallModeOff", 0) == 1)
            {
                baseArea.DataKind = BaseDef.EL_WALL;
                int dispLv = (int)XmlInstance.XmlConfig.GetDatumDecimal("表示レベル", "壁", 0);
                baseArea.DispLevel = dispLv;
            }

            //Undo用の領域を作成
            mainPage.AddUndoStack(mainPageDB, true);

            // The undo snapshot is taken before AddDB, and the redraw then shows the result.
            mainPageDB.AddDB(baseArea);

            //再描画
            mainPage.ReDispCommand(true, false, true);
 
        }


        public override void BaseMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (this.CommandCounter == 0)
            {
                // At stage 0 the right click ends the command.
                Status = false;

                return;
            }
            else
            {
                //1つ前の状態に戻る
                this.CommandCounter--;

                //countが0の時は始点の位置決めに戻る
                this.SetStatusMessage(CommandCounter);
                
                // The stage falls back to 0 and the preview is hidden; the next left click creates
                // a new one.
                this.tmpRect.UnDisp();
            }
        }

        public override void BaseMouseMove(object sender, MouseEventArgs e)
        {
            //現在の座標をマウスポインタの座標から取得する
            Point mousePoint = e.GetPosition(mainPageDB.Ink);

            if (CommandCounter != 0)
            {
                //プレビュー領域の作成（対角点によって座標が変わる）
                double m_x1 = MouseDownPos.X;
                double m_y1 = MouseDownPos.Y;
                double m_x2 = mousePoint.X;
                double m_y2 = mousePoint.Y;

                // Preview corners are ordered to min and max on each axis. For example, anchor
                // (100,50) and pointer (40,80) give D1 (40,50) and D2 (100,80).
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
            }
        }

        protected override void SetSnapMode()
        {
            // Shares the PillarSnap setting with the polygonal pillar command, with 0 as the
            // fallback.
            int snap = (int)XmlInstance.XmlConfig.GetDatumDecimal("CommandSnap", "PillarSnap", 0);

            ChangeSnap(snap);
        }
    }
}
