/*
 * Implements the two-click straight-line command. The first left click stores the start in
 * MouseDownPos and registers a zero-length preview line, mouse moves drag the preview's end point,
 * and the second left click commits a BaseLine through AddElement. CommandCounter is 0 while idle
 * and 1 while a start point is pending; a right click steps back or, at 0, clears Status.
 */
using System;
using System.Windows;
using System.Windows.Input;

using Briveto.Madori.Common;
using Briveto.Madori.DB;
using System.Reflection;

namespace Briveto.Madori.Framework.Command
{
    /// <summary>
    /// 直線コマンドクラス
    /// </summary>
    public class BaseCommandLine : BaseCommand
    {
        /// <summary>
        /// Logger named after the class whose static initializer creates it, BaseCommandLine.
        /// </summary>
        public static readonly log4net.ILog Log4net = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Preview line; after a commit it is undisplayed but still referenced here, and the next
        /// first click replaces it.
        /// </summary>
        public BaseLine tmpLine;

        /// <summary>
        /// 直線コマンドのコンストラクタ
        /// </summary>
        /// <param name="page"></param>
        public BaseCommandLine(MainPage page, String cmdName)
            : base(page, cmdName)
        {
            this.CommandMode = CommandType.直線矢印;
            SetStatusMessage(this.CommandCounter);
        }

        public override void BaseEndCommand()
        {
            // The base end logic runs first, then any preview is hidden and the line palette's
            // CmdNo is reset to 0.
            base.BaseEndCommand();

            if (this.tmpLine != null)
            {
                this.tmpLine.UnDisp();
            }

            PaletteManager.LinePalette.CmdNo = 0;
        }

        /// <summary>
        /// ステータスメッセージの表示
        /// </summary>
        /// <param name="cnt">カウンタ</param>
        public override void SetStatusMessage(int cnt)
        {
            string message = "";

            // Counter 0 asks for the start point and 1 for the end point; any other value shows
            // ??? and the number.
            switch (cnt)
            {
                case 0:
                    message = "直線：始点を指示してください(右クリックで操作終了)";
                    break;

                case 1:
                    message = "直線：終点を指示してください";
                    break;

                default:
                    message = "直線：???" + cnt;
                    break;
            }

            if (cnt != 0)
            {
                message += "(右クリックでやり直し)";
            }

            mainPage.SetStatusBarMessage(message);

            this.SetScrollbarStatus(cnt == 0 ? true : false);
        }

        /// <summary>
        /// マウス左ボタンクリック時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void BaseMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Point pos = e.GetPosition(mainPageDB.Ink);

            if (this.CommandCounter == 0)
            {
                this.MouseDownPos = pos;
                this.CommandCounter++;

                // Both ends of the preview start at the click position, because pos equals
                // MouseDownPos at this point.
                tmpLine = new BaseLine(new SnapPoint(this.MouseDownPos.X, this.MouseDownPos.Y), new SnapPoint(pos.X, pos.Y));

                mainPageDB.AddElement(this.tmpLine);
            }
            else
            {
                // When SamePointCheck matches the click to the start, the click is ignored and the
                // counter stays 1.
                if (this.SamePointCheck(this.MouseDownPos, pos, false, false) == true)
                {
                    return;
                }

                this.tmpLine.UnDisp();

                this.AddElement(pos);

                // A commit returns the command to state 0 and sets Status to true.
                this.CommandCounter = 0;
                this.Status = true;
            }

            this.SetStatusMessage(this.CommandCounter);
        }

        /// <summary>
        /// 図形の追加
        /// </summary>
        /// <param name="pos">現在位置</param>
        public override void AddElement(Point pos)
        {
            BaseLine tmp = new BaseLine(new SnapPoint(this.MouseDownPos.X, this.MouseDownPos.Y),
                                              new SnapPoint(pos.X, pos.Y));

            tmp.LineType = PaletteManager.LinePalette_LineType;              //線種
            tmp.LineColor = PaletteManager.MainPalette_DefColor_Line;              //線色

            // WLineMode 0 stores an ordinary line with DataKind 1 and the plain line weight.
            // Otherwise it stores an EL_KWALL line whose width is the weight times 65536 plus the
            // configured wall thickness value.
            if (PaletteManager.LinePalette_WLineMode == 0)
            {
                tmp.LineWidth = PaletteManager.MainPalette_LineBold;                                   //線幅
                tmp.DataKind = 1;
            }
            else
            {
                int intWallThickTypePartitionWall = (int)XmlInstance.XmlConfig.GetDatumDecimal("WALL", "WallThickTypePartitionWall", 0);
                tmp.LineWidth = PaletteManager.MainPalette_LineBold * 256 * 256 + DialogManager.GetWallThickVal(intWallThickTypePartitionWall);                                   //線幅
                tmp.DataKind = BaseDef.EL_KWALL;
            }

            tmp.DispLevel = -1;

            // The undo stack is pushed before AddDB, and the trace log is written after it.
            mainPage.AddUndoStack(mainPageDB, true);

            mainPageDB.AddDB(tmp);    ////図面に図形を追加
            this.MakeLogTraceData(tmp);

            mainPage.ReDispCommand(true, false, true);        //直線をひくときだけはこれを使うための処置
        }

        /// <summary>
        /// マウス移動時実行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void BaseMouseMove(object sender, MouseEventArgs e)
        {
            Point pos = e.GetPosition(mainPageDB.Ink);

            ////線を引いている時
            if (this.CommandCounter != 0)
            {
                this.tmpLine.UnDisp();
                // Only the end point follows the pointer; the start stays at MouseDownPos.
                this.tmpLine.SetPoint(new SnapPoint(this.MouseDownPos.X, this.MouseDownPos.Y), new SnapPoint(pos.X, pos.Y));

                this.tmpLine.DragDisp();
            }
        }

        /// <summary>
        /// マウス右ボタンクリック時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void BaseMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // At state 0 a right click clears Status. Otherwise it returns to state 0 and hides
            // the preview.
            if (this.CommandCounter == 0)
            {
                this.Status = false;
                return;
            }

            this.CommandCounter--;

            this.tmpLine.UnDisp();

            this.SetStatusMessage(this.CommandCounter);
        }
    }
}
