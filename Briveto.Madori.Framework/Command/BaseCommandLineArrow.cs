/*
 * Draws an arrow or double-arrow line with two clicks. The first click fixes the start and adds a
 * rubber-band line that follows the mouse. The second creates a BaseLineArrow with the palette's
 * line attributes. After each line the counter returns to 0, so lines can be drawn one after
 * another until a right click at step 0 ends the command. _arrowMode, given at construction,
 * chooses the prompt text and is copied to every arrow created.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;

using Briveto.Madori.DB;

using Briveto.Madori.Common;

namespace Briveto.Madori.Framework.Command
{
    /// <summary>
    /// 直線−矢印/両矢印作成
    /// </summary>
    public class BaseCommandLineArrow : BaseCommand
    {
        public BaseCommandLineArrow(MainPage page, int mode)
            : base(page, "BaseCommandLineArrow")
        {
            CommandMode = CommandType.COMMEND_TYPE2;
            _arrowMode = mode;

            SetStatusMessage(CommandCounter);
        }

        /// <summary>
        /// Besides the base cleanup, erases any rubber-band line still on screen and resets the
        /// main palette's command number.
        /// </summary>
        public override void BaseEndCommand()
        {
            base.BaseEndCommand();

            if (tmpLine != null)
            {
                tmpLine.UnDisp();
            }
            tmpLine = null;

            PaletteManager.MainPaletteCmdNo = 0;
        }
        public override void SetStatusMessage(int cnt)
        {
            string mes = "";

            // Mode 2 is shown as an arrow and mode 3 as a double arrow; any other value falls back
            // to CommandName in the prompt.
            switch (_arrowMode)
            {
                case 2:
                    mes = "矢印";
                    break;
                case 3:
                    mes = "両矢印";
                    break;
                default:
                    mes = this.CommandName;
                    break;
            }

            switch (cnt)
            {
                case 0:
                    mes += "：始点を指示してください(右クリックで操作終了)";
                    break;
                case 1:
                    mes += "：終点を指示してください";
                    break;
                default:
                    mes = mes + "：???" + cnt;
                    break;
            }

            if (cnt != 0)
            {
                mes += "(右クリックでやり直し)";
            }

            mainPage.SetStatusBarMessage(mes);
            // スクロールバークリック
            SetScrollbarStatus(cnt == 0);
        }

        public override void BaseMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Point pos = e.GetPosition(mainPageDB.Ink);

            switch (CommandCounter)
            {
                case 0:
                    //線分の始点
                    MouseDownPos = pos;
                    tmpLine = new BaseLine();
                    mainPageDB.AddElement(tmpLine);

                    ++CommandCounter;

                    break;
                case 1:
                    // A click on the start point itself is ignored, and the step stays at 1.
                    if (SamePointCheck(MouseDownPos, pos, false, false)) { return; }

                    AddElement(pos);

                    // The counter goes back to 0 instead of ending the command, so the next click
                    // starts a new line.
                    CommandCounter = 0;
                    tmpLine = null;
                    break;
            }

            SetStatusMessage(CommandCounter);
        }

        public override void BaseMouseMove(object sender, MouseEventArgs e)
        {
            Point pos = e.GetPosition(mainPageDB.Ink);

            switch (CommandCounter)
            {
                // Only while a start point is set, the rubber band is erased and redrawn from
                // MouseDownPos to the cursor on every move.
                case 1:
                    //線分
                    tmpLine.UnDisp();
                    tmpLine.SetPoint(new SnapPoint(MouseDownPos.X, MouseDownPos.Y), new SnapPoint(pos.X, pos.Y));
                    tmpLine.DragDisp();
                    break;
            }
        }

        public override void BaseMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            Point pos = e.GetPosition(mainPageDB.Ink);

            if (tmpLine != null)
            {
                //	メモリの前にある表示を消す
                tmpLine.UnDisp();
            }
            tmpLine = null;

            // The rubber band is always discarded first. Stepping back from 1 to 0 drops the start
            // point, and going below 0 ends the command.
            --CommandCounter;

            if (CommandCounter < 0)
            {
                Status = false;
                return;
            }
            else
            {
                SetStatusMessage(CommandCounter);

                switch (CommandCounter)
                {
                    case 1:
                        //	作成中の線要素表示
                        tmpLine = new BaseLine(
                            new SnapPoint(MouseDownPos.X, MouseDownPos.Y),
                            new SnapPoint(MouseDownPos.X, MouseDownPos.Y));

                        mainPageDB.AddElement(tmpLine);
                        break;
                }
            }
        }

        public override void AddElement(Point pos)
        {
            BaseLineArrow bl = new BaseLineArrow(
                            new SnapPoint(MouseDownPos.X, MouseDownPos.Y),
                            new SnapPoint(pos.X, pos.Y));

            // ツールバーの属性情報を取り出してElemDBに設定する
            bl.LineType = PaletteManager.LinePalette_LineType;
            // The colour and width, like the line type, are taken from the palette at the moment
            // the end point is clicked.
            bl.LineColor = PaletteManager.MainPalette_DefColor_Line;
            bl.LineWidth = PaletteManager.MainPalette_LineBold;
            bl.DataKind = BaseDef.EL_LINE;
            bl.arrowMode = _arrowMode; //通常の矢印・両矢印 JOB0011_053 0611300 【課題】矢印・両矢印 横で線が出来る不具合

            // 矢印の種類
            bl.arrowType = (int)MadoriData.LineArrowType.OpenVector;

            // The undo state is pushed before AddDB adds the arrow, and the view is redisplayed
            // afterwards.
            mainPage.AddUndoStack(mainPageDB, true);
            mainPageDB.AddDB(bl);
            mainPage.ReDispCommand(true, false, true);
        }

        BaseLine tmpLine;

        int _arrowMode;
    }
}
