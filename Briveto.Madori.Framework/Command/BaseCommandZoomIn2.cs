/*
 * Zoom-in command driven by a dragged rectangle. The first left click records the start corner and
 * adds a rubber-band BaseRect, which BaseMouseMove redraws in normalised form as the mouse moves.
 * A second click at a different point calls AddElement. It computes a new scale from the
 * rectangle's longer side relative to the drawing area and passes it with the rectangle's centre
 * to newSetScale, then redraws and ends. A right click goes back one step, or stops the command at
 * step 0.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Briveto.Madori.Common;
using Briveto.Madori.DB;


namespace Briveto.Madori.Framework.Command
{
    /// <summary>
    /// 拡大
    /// </summary>
    public class BaseCommandZoomIn2 : BaseCommand
    {
        /// <summary>四角形要素</summary>
        public BaseRect tmpRect = new BaseRect();
        /// <summary>
        /// Holds the clicked corners. The list is trimmed at each first click, so index 0 is the
        /// first corner and index 1 the second when AddElement reads them.
        /// </summary>
        private List<Point> lstMouseDownPoint = new List<Point>();


        public BaseCommandZoomIn2(MainPage page)
            : base(page, "BaseCommandZoomIn2")
        {
            CommandMode = CommandType.ID_ADD_MAG_IN;
            SetStatusMessage(CommandCounter);
        }

        public override void BaseEndCommand()
        {
            base.BaseEndCommand();
            if (this.tmpRect != null)
            {
                this.tmpRect.UnDisp();
            }
            PaletteManager.MainPaletteCmdNo = 0;
        }

        public override void BaseMouseMove(object sender, MouseEventArgs e)
        {
            Point currentPoint = e.GetPosition(mainPageDB.Ink);

            if (CommandCounter != 0)
            {
                double tx1 = this.MouseDownPos.X;
                double ty1 = this.MouseDownPos.Y;
                double tx2 = currentPoint.X;
                double ty2 = currentPoint.Y;

                // Swapping keeps D1 at the smaller coordinates: a press at (200,50) with the mouse
                // at (100,150) gives D1 (100,50) and D2 (200,150).
                if (tx1 > tx2)
                {
                    tx1 = currentPoint.X;
                    tx2 = this.MouseDownPos.X;
                }

                if (ty1 > ty2)
                {
                    ty1 = currentPoint.Y;
                    ty2 = this.MouseDownPos.Y;
                }

                this.tmpRect.UnDisp();
                this.tmpRect.D1 = new SnapPoint(tx1, ty1);
                this.tmpRect.D2 = new SnapPoint(tx2, ty2);
                this.tmpRect.DragDisp();
            }
        }

        /// <summary>
        /// ステータスバーへのメッセージを返します。
        /// </summary>
        /// <param name="cnt"></param>
        /// <returns></returns>
        public override void SetStatusMessage(int cnt)
        {
            string strMsg = "";
            switch (cnt)
            {
                case 0:
                    strMsg = "拡大：拡大範囲の1点目を指示してください(右クリックで操作終了)";
                    break;
                case 1:
                    strMsg = "拡大：拡大範囲の2点目を指示してください(右クリックで操作終了)";
                    break;
                default:
                    strMsg = "拡大：???" + cnt.ToString();
                    break;
            }
            if (cnt != 0) strMsg += "(右クリックでやり直し)";
            mainPage.SetStatusBarMessage(strMsg);
            SetScrollbarStatus(cnt == 0);
        }

        /// <summary>
        /// マウス右ボタン押された時の処理(拡大)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void BaseMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // At step 0 a right click stops the command. Otherwise it returns to the first-point
            // step and hides the rectangle. Any stale points are dropped at the next first click.
            if (CommandCounter == 0)
            {
                this.Status = false;
                return;
            }
            CommandCounter--;
            this.tmpRect.UnDisp();
            SetStatusMessage(CommandCounter);
        }

        public override void BaseMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Point setPoint = e.GetPosition(mainPageDB.Ink);
            lstMouseDownPoint.Add(new Point(setPoint.X, setPoint.Y));
            if (CommandCounter == 0)
            {
                // Keeps only the point just added and drops leftovers from an earlier attempt;
                // with three entries, the first two are removed.
                lstMouseDownPoint.RemoveRange(0, lstMouseDownPoint.Count - 1);

                //2.0対応(スナップ位置にする)
                this.MouseDownPos = setPoint;

                CommandCounter++;
                SetStatusMessage(CommandCounter);
                DispPoint dp1 = new SnapPoint(setPoint.X, setPoint.Y);
                this.tmpRect = new BaseRect(dp1, dp1);

                mainPageDB.AddElement(this.tmpRect);
            }
            else
            {
                // A second click on the first point is discarded, and the command waits for
                // another point.
                if (SamePointCheck(this.MouseDownPos, setPoint, false, false))
                {
                    lstMouseDownPoint.RemoveAt(lstMouseDownPoint.Count - 1);
                    return;
                }
                //マウスが移動していない
                this.tmpRect.UnDisp();

                AddElement(setPoint);

                //縮尺を変更するとき描写領域のサイズが変わるので比率が
                //合わなくなることがあるので、引数には取らない

                CommandCounter = 0;
                // The counter and rectangle are reset after AddElement has already ended the
                // command.
                this.tmpRect = null;
            }
        }

        /// <summary>
        /// Viewの要素を生成し、Modelのリストに追加します。
        /// </summary>
        /// <param name="pos"></param>
        public override void AddElement(Point pos)
        {
            BaseGeo geo = new BaseGeo();
            // The drawing area size is converted to unit lengths so it can be compared with the
            // rectangle's sides.
            double width = Coord.ConvToUnitLength(mainPage.elemInkPresenter.ActualWidth);
            double height = Coord.ConvToUnitLength(mainPage.elemInkPresenter.ActualHeight);
            //２点からなる矩形のXYの長さ

            //テンポラリで構わない
            double len1 = geo.GetLineLen(new BasePoint(lstMouseDownPoint[0].X, lstMouseDownPoint[0].Y),
                            new BasePoint(lstMouseDownPoint[0].X, lstMouseDownPoint[1].Y));
            // len1 is the rectangle's vertical side and len2 its horizontal side.
            double len2 = geo.GetLineLen(new BasePoint(lstMouseDownPoint[0].X, lstMouseDownPoint[0].Y),
                            new BasePoint(lstMouseDownPoint[1].X, lstMouseDownPoint[0].Y));

            double diagonalLength1 = Coord.ConvToUnitLength(len1);
            double diagonalLength2 = Coord.ConvToUnitLength(len2);

            double setScale = 0;

            // The longer side decides the fit; when the two sides are equal, height is used. For
            // example, a 1000-wide area and a rectangle 250 wide by 100 tall give tmpScale 4.00
            // after rounding to two decimals, so setScale is Coord.scale / 4.
            if (diagonalLength1 < diagonalLength2)
            {
                //横は画面に収まる
                double tmpScale = Math.Round(width / diagonalLength2, 2, MidpointRounding.AwayFromZero);
                setScale = (Coord.scale) / tmpScale;
            }
            else
            {
                //縦は画面に収まる
                double tmpScale = Math.Round(height / diagonalLength1, 2, MidpointRounding.AwayFromZero);
                setScale = (Coord.scale) / tmpScale;
            }
            //ここから、描写位置

            //画面の中心
            BasePoint screenCenterPos = new BasePoint(0, 0);
            BasePoint rectCenterPos = new BasePoint(0, 0);


            //左上
            Point origin = mainPage.elemInkPresenter.PointToScreen(new Point(0, 0));


            BaseLine line1 = new BaseLine(origin.X, origin.Y,
                        mainPage.elemInkPresenter.ActualWidth, mainPage.elemInkPresenter.ActualHeight);
            BaseLine line2 = new BaseLine(mainPage.elemInkPresenter.ActualWidth, origin.Y, origin.X,
                        mainPage.elemInkPresenter.ActualHeight);
            geo.GetCrossLine(line1, line2, ref screenCenterPos);

            // The rectangle's centre is found as the crossing of its diagonals: corners (100,50)
            // and (300,150) give (200,100). That point is passed to newSetScale as the zoom
            // centre.
            BaseLine line3 = new BaseLine(lstMouseDownPoint[0].X, lstMouseDownPoint[0].Y,
                            lstMouseDownPoint[1].X, lstMouseDownPoint[1].Y);
            BaseLine line4 = new BaseLine(lstMouseDownPoint[1].X, lstMouseDownPoint[0].Y,
                            lstMouseDownPoint[0].X, lstMouseDownPoint[1].Y);
            geo.GetCrossLine(line4, line3, ref rectCenterPos);

            double gapPointX1 = lstMouseDownPoint[0].X;
            double gapPointX2 = lstMouseDownPoint[1].X;
            double gapPointY1 = lstMouseDownPoint[0].Y;
            double gapPointY2 = lstMouseDownPoint[1].Y;

            double gapScreenX = screenCenterPos.X;
            double gapScreenY = screenCenterPos.Y;
            double gapRectX = rectCenterPos.X;
            double gapRectY = rectCenterPos.Y;

            mainPage.newSetScale(setScale, new BasePoint(rectCenterPos.X, rectCenterPos.Y));


            // The view is redrawn at the new scale before the command ends.
            mainPage.ReDispCommand(true, false, true);
            BaseEndCommand();
        }
    }
}
