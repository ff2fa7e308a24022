/*
 * Runs a two-click rectangle command. The first left click records the start point and registers a
 * preview BaseRect, and mouse moves redraw that preview between the start and the pointer. The
 * second left click validates the shape and stores either a room area or a wall polyline,
 * depending on the line palette mode. CommandCounter holds the step (0 waits for the start, 1
 * waits for the opposite corner), every handler branches on it, and tmpRect is the preview they
 * share. A right click steps back from 1 to 0, or at 0 clears Status to end the command.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Resources;
using Briveto.Lib;
using Briveto.Madori.Framework;
using Briveto.Madori.Common;
using Briveto.Madori.DB;

namespace Briveto.Madori.Framework.Command
{
    /// <summary>
    /// 四角形領域指示コマンド基底クラス
    /// </summary>
    public class BaseCommandRectArea : BaseCommand
    {
        /// <summary>
        /// Preview shown while the opposite corner is chosen. It starts as an empty BaseRect, is
        /// replaced on each first click and is set to null after an element is stored, which is why
        /// BaseEndCommand tests it for null.
        /// </summary>
        public BaseRect tmpRect = new BaseRect();

        public BaseCommandRectArea(MainPage page, string cmdName)
            : base(page, cmdName)
        {
            CommandMode = CommandType.コマンドタイプ四角形領域指示;
            this.SetStatusMessage(CommandCounter);
        }

        public override void BaseEndCommand()
        {
            base.BaseEndCommand();
            if (tmpRect != null)
            {
                tmpRect.UnDisp();
            }
            PaletteManager.LinePalette.CmdNo = 0;
        }

        /// <summary>
        /// Counts other than 0 and 1 fall to the default text with the count appended, and every
        /// nonzero count also gets the right-click redo hint.
        /// </summary>
        public override void SetStatusMessage(int cnt)
        {
            string msg = "";
            switch (cnt)
            {
                case 0:
                    msg = "四角形：始点を指示してください(右クリックで操作終了)";
                    break;
                case 1:
                    msg = "四角形：対角点を指示してください";
                    break;
                default:
                    msg = "四角形：???" + cnt;
                    break;
            }
            if (cnt != 0)
            {
                msg = msg + "(右クリックでやり直し)";
            }

            mainPage.SetStatusBarMessage(msg);

            //スクロールバーの状態切替（領域指示の時のみスクロールバー移動させない）
            this.SetScrollbarStatus((cnt == 0));
        }

        public override void BaseMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Point mousePos = e.GetPosition(mainPageDB.Ink);

            //開始点・終了点指示
            if (CommandCounter == 0)		//開始点指示を仮指示
            {
                // The raw pointer position is kept and snapping happens later when SnapPoint
                // objects are built from it, so PreAddElement and AddElement both snap the same
                // stored start.
                MouseDownPos = mousePos;
                CommandCounter += 1;

                // The preview starts degenerate, with both corners on the start point, until the
                // first mouse move stretches it.
                DispPoint tmpPoint = new SnapPoint(mousePos.X, mousePos.Y);
                tmpRect = new BaseRect(tmpPoint, tmpPoint);
                mainPageDB.AddElement(tmpRect);
            }
            else
            {
                // A second click on the start point is ignored: the counter stays at 1 and the
                // preview stays visible.
                if (SamePointCheck(MouseDownPos, mousePos, false, false) == true)
                {
                    return;
                }
                // The preview is hidden before validation; if the shape is rejected the counter
                // stays at 1 and the next mouse move draws the preview again.
                tmpRect.UnDisp();

                //形状チェック
                if (PreAddElement(mousePos) == false)
                {
                    mainPage.SetStatusBarMessage("形状が不正なため確定できません。");
                    return;
                }

                AddElement(mousePos);
                CommandCounter = 0;
                //ｺﾏﾝﾄﾞｶｳﾝﾀ==0時の処理ﾌﾗｸﾞを立てる
                tmpRect = null;
                SetRepeatFlag();
            }

            SetStatusMessage(CommandCounter);
        }
        /// <summary>
        /// Sets Status to true after each completed rectangle; it is virtual so subclasses can
        /// change what follows completion.
        /// </summary>
        public virtual void SetRepeatFlag()
        {
            //ｺﾏﾝﾄﾞｶｳﾝﾀ==0時の処理ﾌﾗｸﾞを立てる
            Status = true;
        }
        /// <summary>
        /// Builds a throwaway BaseArea from the snapped start and end, using the same GetAreaRect
        /// arguments as the area branch of AddElement, and returns CorectArea's verdict; nothing is
        /// added to the drawing.
        /// </summary>
        public override bool PreAddElement(Point pos)
        {
            DispPoint sp = new SnapPoint(MouseDownPos.X, MouseDownPos.Y);
            DispPoint ep = new SnapPoint(pos.X, pos.Y);
            BaseArea area = new BaseArea();
            BaseGeo baseGeo = new BaseGeo();
            area.PosList = baseGeo.GetAreaRect(new BasePoint(sp.X, sp.Y), new BasePoint(ep.X, ep.Y), false, true);
            return (area.CorectArea());
        }

        /// <summary>
        /// 決定した引数で位置指示
        /// </summary>
        /// <param name="pos">決定した位置座標</param>
        public override void AddElement(Point pos)
        {
            DispPoint sp = new SnapPoint(MouseDownPos.X, MouseDownPos.Y);
            DispPoint ep = new SnapPoint(pos.X, pos.Y);

            BaseGeo baseGeo = new BaseGeo();

            //作成要素の登録
            if (PaletteManager.LinePalette_WLineMode == (int)LINE_WLINE.TYOKURITU)
            {
                //直立なら矩形を作成
                BaseArea Area = new BaseArea();
                // This branch turns the corners into a BaseArea of kind SPACE; the wall branch
                // below passes true instead of false as GetAreaRect's third argument and stores a
                // BaseLines of kind WALL.
                Area.PosList = baseGeo.GetAreaRect(new BasePoint(sp.X, sp.Y), new BasePoint(ep.X, ep.Y), false, true);
                Area.PosNum = Area.PosList.Count;
                Area.LineType = PaletteManager.LinePalette_LineType;
                Area.DispLevel = -1;
                //塗りつぶしが選択されていたら塗りつぶし指定して領域を作る
                if (PaletteManager.LinePalette_FillMode == (int)BaseArea.AREAFILL.FILL)
                {
                    Area.FillFlag = (int)BaseArea.AREAFILL.FILL;	//塗りつぶし指定
                    int[] iColor = new int[3];
                    iColor = new ColorConvert().Colorref2RGB((int)PaletteManager.MainPalette_DefColor_Fill);
                    Area.FillColor = iColor;
                    Area.DispLevel = -2;	//塗りつぶした上に線を描くので順番を逆に
                }
                Area.LineType = PaletteManager.LinePalette_LineType;
                Area.LineColor = PaletteManager.MainPalette_DefColor_Line;
                Area.LineWidth = PaletteManager.MainPalette_LineBold;
                Area.DataKind = (int)DB.BaseElement.ELEMENTTYPE.SPACE;
                // The undo stack is pushed before AddDB, so the entry is recorded ahead of the new
                // element being stored.
                mainPage.AddUndoStack(mainPageDB, true);

                //作成領域を登録
                mainPageDB.AddDB(Area);

                mainPage.ReDispCommand(true, false, true); //変更点だけを描く場合
            }
            else
            {
                //理想線なら物理LINEを作成
                BaseLines lines = new BaseLines();
                lines.PosList = baseGeo.GetAreaRect(new BasePoint(sp.X, sp.Y), new BasePoint(ep.X, ep.Y), true, true);
                lines.PosNum = lines.PosList.Count;
                lines.LineType = PaletteManager.LinePalette_LineType;
                lines.PosNum = lines.PosList.Count;
                lines.LineType = PaletteManager.LinePalette_LineType;
                lines.LineColor = PaletteManager.MainPalette_DefColor_Line;
                int iWallKind = (int)(Common.XmlInstance.XmlConfig.GetDatumDecimal("WALL", "WallThickTypePartitionWall", 0));
                // The palette bold value is multiplied by 65536 and the wall thickness for the
                // configured kind is added to it; for example, bold 2 and thickness 120 give
                // 2*65536+120 = 131192.
                lines.LineWidth = PaletteManager.MainPalette_LineBold * 256 * 256 + DialogManager.GetWallThickVal(iWallKind);
                lines.DataKind = (int)DB.BaseElement.ELEMENTTYPE.WALL;
                lines.DispLevel = -1;
                mainPage.AddUndoStack(mainPageDB, true);

                //作成要素を登録
                mainPageDB.AddDB(lines);

                mainPage.ReDispCommand(true, false, true); //変更点だけを描く場合
            }
        }

        //--------------------------------------
        //
        //  右クリック 描画処理
        //
        //--------------------------------------
        public override void BaseMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (CommandCounter == 0)			//まだ位置指示する前
            {
                Status = false;					//終了処理へ
            }
            else																								//位置指示中
            {
                // Going back to step 0 only hides the preview; the next first click replaces
                // tmpRect with a new one.
                CommandCounter -= 1;
                tmpRect.UnDisp();
                SetStatusMessage(CommandCounter);
            }
        }


        //--------------------------------------
        //
        //  マウス移動 描画処理
        //
        //--------------------------------------
        public override void BaseMouseMove(object sender, MouseEventArgs e)
        {
            Point mousePos = e.GetPosition(mainPageDB.Ink);

            if (CommandCounter != 0)
            {
                //開始点・終了点指示
                double sx = MouseDownPos.X;
                double sy = MouseDownPos.Y;
                double ex = mousePos.X;
                double ey = mousePos.Y;
                // The corners are ordered so D1 holds the smaller X and Y and D2 the larger,
                // whichever way the pointer moved; for example, a start of (100,50) and a pointer
                // at (40,80) give D1 (40,50) and D2 (100,80).
                if (sx > ex)
                {
                    sx = mousePos.X;
                    ex = MouseDownPos.X;
                }
                if (sy > ey)
                {
                    sy = mousePos.Y;
                    ey = MouseDownPos.Y;
                }

                tmpRect.UnDisp();
                tmpRect.D1 = new SnapPoint(sx, sy);
                tmpRect.D2 = new SnapPoint(ex, ey);
                tmpRect.DragDisp();
            }
        }
    }
}
