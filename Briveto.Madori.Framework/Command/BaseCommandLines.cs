/*
 * Implements the polyline command on top of BaseCommandArea. A double click turns the segments
 * held in tmpLineList into one BaseLines element through AddElement, then resets the command to
 * state 0. The element is an ordinary polyline, or in wall-line mode a wall line whose width
 * combines the line weight with the configured wall thickness value.
 */
using System;
using System.Windows;
using System.Windows.Input;

using Briveto.Madori.Common;
using Briveto.Madori.DB;

namespace Briveto.Madori.Framework.Command
{
    /// <summary>
    /// 連続直線コマンドクラス
    /// </summary>
    public class BaseCommandLines : BaseCommandArea
    {
        /// <summary>
        /// 連続直線コマンドのコンストラクタ
        /// </summary>
        /// <param name="page"></param>
        public BaseCommandLines(MainPage page,String cmdName)
            : base(page,cmdName)
        {
            this.CommandMode = CommandType.折れ線値;
        }

        public override void BaseEndCommand()
        {
            base.BaseEndCommand();
        }

        /// <summary>
        /// ステータスメッセージの表示
        /// </summary>
        /// <param name="cnt">カウンタ</param>
        public override void SetStatusMessage(int cnt)
        {
            string message = "";

            // Counts 1 and 2 share the next-point prompt; any higher count shows ??? and the
            // number.
            switch (cnt)
            {
                case 0:
                    message = "連続線：始点を指示してください(右クリックで操作終了)";
                    break;

                case 1:
                case 2:
                    message = "連続線：次の点を指示してください(ダブルクリックで確定)";
                    break;

                default:
                    message = "連続線：???" + cnt;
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
        /// マウス左ボタンダブルクリック時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void BaseMouseLeftButtonDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A double click with no collected segment does nothing and leaves the state
            // unchanged.
            if (this.tmpLineList.Count < 1)
            {
                return;
            }

            Point pos = e.GetPosition(mainPageDB.Ink);

            this.AddElement(pos);

            // After the commit the counter, preview and segment list are all reset, so the next
            // click starts a new polyline.
            this.CommandCounter = 0;
            this.tmpLine = null;
            this.tmpLineList.Clear();

            this.SetStatusMessage(this.CommandCounter);
        }

        /// <summary>
        /// 図形の追加
        /// </summary>
        /// <param name="pos">現在位置</param>
        public override void AddElement(Point pos)
        {
            BaseLines tmp = new BaseLines();

            // Each segment is undisplayed as it is read. The first segment supplies both its start
            // and its end, and every later one only its end, so n segments give n + 1 points; for
            // example, three segments give four.
            for (int i = 0; i < this.tmpLineList.Count; i++)
            {
                this.tmpLineList[i].UnDisp();

                if (i == 0)
                {
                    tmp.PosList.Add(new BasePoint(this.tmpLineList[i].X1, this.tmpLineList[i].Y1));
                }

                tmp.PosList.Add(new BasePoint(this.tmpLineList[i].X2, this.tmpLineList[i].Y2));
            }

            tmp.PosNum = tmp.PosList.Count;

            tmp.LineType = PaletteManager.LinePalette_LineType;              //線種
            tmp.LineColor = PaletteManager.MainPalette_DefColor_Line;              //線色

            // Mode 0 stores DataKind 6 with the plain weight. Otherwise it stores an EL_KWALL line
            // whose width is the weight times 65536 plus the configured wall thickness value.
            if (PaletteManager.LinePalette_WLineMode == 0)
            {
                tmp.LineWidth = PaletteManager.MainPalette_LineBold;                                   //線幅
                tmp.DataKind = 6;
            }
            else
            {
                int intWallThickTypePartitionWall = (int)XmlInstance.XmlConfig.GetDatumDecimal("WALL", "WallThickTypePartitionWall", 0);
                tmp.LineWidth = PaletteManager.MainPalette_LineBold * 256 * 256 + DialogManager.GetWallThickVal(intWallThickTypePartitionWall);                                   //線幅
                tmp.DataKind = BaseDef.EL_KWALL; 
            }
            tmp.DispLevel = -1;

            // As in the single-line command, the undo stack is pushed before AddDB and the trace
            // log is written after it.
            mainPage.AddUndoStack(mainPageDB, true);

            mainPageDB.AddDB(tmp);    ////図面に図形を追加
            this.MakeLogTraceData(tmp);
            mainPage.ReDispCommand(true, false, true);
        }
    }
}
