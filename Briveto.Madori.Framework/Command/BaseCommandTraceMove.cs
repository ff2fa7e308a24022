/*
 * Two-click command that shifts the coordinate origin so a picked point on the background image
 * lands on a picked grid point. Each left click appends its position to lstMouseDownPoint and a
 * cross mark to lstCrossMarkElem, both at index CommandCounter. The counter and the two lists
 * therefore have to advance and retreat together. A right click removes the latest point and mark
 * and steps back. After a second, distinct click the marks are hidden, an undo state is pushed,
 * the offset between the two points is applied, and the view is redrawn before the command ends.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Briveto.Madori.Common;
using Briveto.Madori.DB;


namespace Briveto.Madori.Framework.Command
{
    /// <summary>
    /// 下絵左下オートスナップピント調整
    /// </summary>
    public class BaseCommandTraceMove : BaseCommand
    {
        /// <summary>X印の幅</summary>
        public double crossLength = Coord.ConvToUnitLength(7);

        /// <summary>
        /// Entry i in each list is the i-th click and its cross mark. Both lists are read by
        /// CommandCounter, so they must never drift out of step with the counter.
        /// </summary>
        private List<Point> lstMouseDownPoint = new List<Point>();
        private List<BaseGroup> lstCrossMarkElem = new List<BaseGroup>();

        public BaseCommandTraceMove(MainPage page)
            : base(page, "BaseCommandTraceMove")
        {
            SetStatusMessage(CommandCounter);
        }

        /// <summary>
        /// コマンドメッセージ
        /// Parameters:
        ///  cnt   二回呼び出される
        /// </summary>
        public override void SetStatusMessage(int cnt)
        {
            string strMsg = "";
            string strCommand = "グリッドの移動";
            switch (cnt)
            {
                case 0:
                    strMsg = "下絵をグリッドに合わせます：下絵上の1点を指示してください。(右クリックで操作終了)";
                    break;
                case 1:
                    strMsg = "下絵をグリッドに合わせます：下絵上の1点に対応するグリッド上の1点を指示してください。";
                    break;
                default:
                    strMsg = strCommand + "：???" + cnt.ToString();
                    break;
            }
            // Every step after the first gets the redo hint, and scrolling is enabled only at step
            // 0.
            if (cnt != 0) strMsg += "(右クリックでやり直し)";
            mainPage.SetStatusBarMessage(strMsg);
            SetScrollbarStatus(cnt == 0);
        }

        public override void BaseMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Point setPoint = e.GetPosition(mainPageDB.Ink);
            this.MouseDownPos = setPoint;

            // MarkPointDisp runs before the switch and appends at index CommandCounter. In case 1
            // the new click is therefore lstMouseDownPoint[1].
            MarkPointDisp(setPoint);


            switch (CommandCounter)
            {
                case 0:
                    CommandCounter++;
                    SetStatusMessage(CommandCounter);
                    break;
                case 1:
                    // A second click on the first point discards the point and mark just added and
                    // leaves the counter at 1, so the user picks again.
                    if (SamePointCheck(lstMouseDownPoint[CommandCounter], lstMouseDownPoint[CommandCounter - 1], false, false))
                    {
                        lstCrossMarkElem[CommandCounter].UnDisp();
                        lstCrossMarkElem.RemoveAt(CommandCounter);
                        lstMouseDownPoint.RemoveAt(CommandCounter);
                        return;
                    }
                    CommandCounter++;
                    SetStatusMessage(CommandCounter);
                    break;
            }

            //2点目の指示で終了
            if (CommandCounter == 2)
            {
                //X印を消す
                foreach (BaseGroup bg in lstCrossMarkElem)
                {
                    bg.UnDisp();
                }

                mainPage.AddUndoStack(mainPageDB);

                // The offset is the first point minus the second. For example, (120,80) then
                // (100,90) gives x = 20 and y = -10, so SetCoordParameter receives (-20, -10): X
                // is negated and Y is passed as is.
                double x = lstMouseDownPoint[0].X - lstMouseDownPoint[1].X;
                double y = lstMouseDownPoint[0].Y - lstMouseDownPoint[1].Y;
                Coord.ConvToUnitLength(x);
                Coord.ConvToUnitLength(y);
                Coord.ConvToDisplayLength(x);
                Coord.ConvToDisplayLength(y);
                mainPage.AddUndoStack(mainPageDB);
                mainPage.SetCoordParameter(x * -1, y, 0, 0);
                mainPage.ReDispCommand(true, false, true);
                BaseEndCommand();
            }
        }

        public override void BaseEndCommand()
        {
            Status = false;
            base.BaseEndCommand();

            //パレット処理
            PaletteManager.TraceModePalette.CmdNo = 0;
        }

        /// <summary>
        /// RightButtonDown時の処理
        /// </summary>
        public override void BaseMouseRightButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Decrementing first means that at step 0 the counter becomes -1 and the command stops
            // without touching the lists. Otherwise the entry at the new index, which is the
            // latest click, is removed together with its mark.
            CommandCounter--;
            if (CommandCounter < 0)
            {
                Status = false;
                return;
            }
            //X印を消す
            lstCrossMarkElem[CommandCounter].UnDisp();
            lstCrossMarkElem.RemoveAt(CommandCounter);
            lstMouseDownPoint.RemoveAt(CommandCounter);
            SetStatusMessage(CommandCounter);
        }

        protected override void SetSnapMode()
        {
            //下絵調整でもスナップ位置のセットする 回帰C# C141 2.02
            int tmpSnapMode = (int)XmlInstance.XmlConfig.GetDatumDecimal("CommandSnap", "BackImgResizeLockSnap");
            this.ChangeSnap(tmpSnapMode);
        }

        /// <summary>
        /// X印をつける用
        /// </summary>
        /// <param name="pos"></param>
        public override void MarkPointDisp(Point pos)
        {

            // Both lines start with zero length at the click. The crossLength shifts turn cross1
            // into (x+L,y+L)-(x-L,y-L) and cross2 into (x-L,y+L)-(x+L,y-L), which together form an
            // X.
            lstMouseDownPoint.Add(new Point(pos.X, pos.Y));
            BaseLine cross1 = new BaseLine(new DispPoint(lstMouseDownPoint[CommandCounter].X, lstMouseDownPoint[CommandCounter].Y),
                                                       new DispPoint(lstMouseDownPoint[CommandCounter].X, lstMouseDownPoint[CommandCounter].Y));
            BaseLine cross2 = new BaseLine(new DispPoint(lstMouseDownPoint[CommandCounter].X, lstMouseDownPoint[CommandCounter].Y),
                                                       new DispPoint(lstMouseDownPoint[CommandCounter].X, lstMouseDownPoint[CommandCounter].Y));




            cross1.X1 += this.crossLength;
            cross1.Y1 += this.crossLength;
            cross1.X2 -= this.crossLength;
            cross1.Y2 -= this.crossLength;
            cross1.LineType = 0;
            cross1.LineColor = 255;

            cross2.X1 -= this.crossLength;
            cross2.Y1 += this.crossLength;
            cross2.X2 += this.crossLength;
            cross2.Y2 -= this.crossLength;
            cross2.LineType = 0;
            cross2.LineColor = 255;

            mainPageDB.AddElement(cross1);
            mainPageDB.AddElement(cross2);

            BaseGroup  bg = new BaseGroup();
            bg.primList.Add(cross1);
            bg.primList.Add(cross2);


            // A copy of the group is stored and displayed. That stored copy is what later UnDisp
            // calls hide.
            lstCrossMarkElem.Add(bg.CreateCopy() as BaseGroup);
            lstCrossMarkElem[CommandCounter].Disp();
        }

    }
}
