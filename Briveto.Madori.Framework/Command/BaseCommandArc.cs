/*
 * Runs a three-click arc input: the first left click fixes the start point, the second the end
 * point, and the third a point the arc passes through. Each of the first two points is marked with
 * a dashed diagonal cross. CommandCounter (0, 1, 2) is the shared state. BaseMouseMove writes the
 * pointer into psArry at that index and, at 2, recomputes the circle through the three points to
 * redraw the preview tmpArc. The third click stores either a copy of that arc or, in wall-core
 * mode, a polyline sampled along it. A right click steps back once, and below zero it sets Status
 * to false.
 */
using Briveto.Lib.XmlProfile;
using Briveto.Madori.Common;
using Briveto.Madori.DB;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Briveto.Madori.Framework.Command
{
    public class BaseCommandArc : BaseCommand
    {
        //--------------------
        // 円弧入力コマンド
        //--------------------
        //点を置くとそこに×を表示します。

        public BaseEllipse tmpArc;                //円弧の入力途中の描画オブジェクト
        /// <summary>
        /// Holds the two cross lines at the start point so they can be hidden together on a right
        /// click at step 1 or on commit; it is then replaced by an empty group so the next arc
        /// starts fresh.
        /// </summary>
        public BaseGroup elemSTGroup = new BaseGroup(); //×の表示オブジェクト
        public BaseGroup elemEDGroup = new BaseGroup(); //×の表示オブジェクト
        /// <summary>
        /// Half-extent of each cross arm in drawing units, converted from 7 mm.
        /// </summary>
        public double crossLength = Coord.ConvToUnitLength(7); //×の大きさ=７mm

        /// <summary>
        /// Indexed by CommandCounter: [0] start, [1] end, [2] pass-through point. Mouse moves
        /// overwrite the current slot so the preview follows the pointer until a click advances the
        /// counter.
        /// </summary>
        BasePoint[] psArry = new BasePoint[3];        //マウスでクリックされた座標の配列

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="page"></param>
        public BaseCommandArc(MainPage page) : base(page, "BaseCommandArc")
        {
            this.CommandMode = CommandType.ARC;
            // Shows the step-0 prompt, which also enables scrolling.
            this.SetStatusMessage(this.CommandCounter);
        }

        /// <summary>
        /// コマンドが終了したときに実行される。Clear関数。
        /// をイベント処理で結び付け動作中止のイベントに実行される。
        /// </summary>
        public override void BaseEndCommand()
        {
            base.BaseEndCommand();
            // The preview and both cross groups are hidden only once tmpArc exists, which first
            // happens on the second click.
            if (this.tmpArc != null)
            {
                this.tmpArc.UnDisp();
                this.elemSTGroup.UnDisp();
                this.elemEDGroup.UnDisp();

            }
            PaletteManager.LinePalette.CmdNo = 0;

        }

        /// <summary>
        /// ステータスバーに表示するメッセージ
        /// </summary>
        /// <param name="cnt"></param>
        public override void SetStatusMessage(int cnt)
        {
            string str = "";

            // cnt is the step now awaited: 0 waits for the start point, 1 for the end point, 2 for
            // the pass-through point, and any other value shows the raw number.
            switch (cnt)
            {
                case 0:
                    str = "円弧：１点目を指示してください(右クリックで操作終了)";
                    break;
                case 1:
                    str = "円弧：２点目を指示してください";
                    break;
                case 2:
                    str = "円弧：通過点を指示してください";
                    break;
                default:
                    str = "円弧：???" + cnt;
                    break;
            }
            // Every step after the first adds the hint that a right click redoes the step, which
            // BaseMouseRightButtonDown handles by stepping the counter back.
            if (cnt != 0)
            {
                str += "(右クリックでやり直し)";
            }
            BaseCommand.mainPage.SetStatusBarMessage(str);
            // Scrolling is enabled only while no point is pending (cnt 0).
            this.SetScrollbarStatus((cnt == 0) ? true : false);

        }


        /// <summary>
        /// マウスの左ボタンが押されたときに呼び出される
        /// </summary>
        public override void BaseMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            BaseGeo geo = new BaseGeo();
            BaseLines lines = new BaseLines();

            BasePoint point = new BasePoint();

            // Positions are taken relative to the Ink element, the same reference BaseMouseMove
            // uses.
            Point ptrPos = e.GetPosition(BaseCommand.mainPageDB.Ink);

            //--------------------------
            //クリックした位置を配列に保存
            psArry[CommandCounter] = new BasePoint(ptrPos.X, ptrPos.Y);

            // 今度は"＋"を作る
            BaseLine t1 = new BaseLine(new DispPoint(ptrPos.X, ptrPos.Y), new DispPoint(ptrPos.X, ptrPos.Y));
            BaseLine t2 = new BaseLine(new DispPoint(ptrPos.X, ptrPos.Y), new DispPoint(ptrPos.X, ptrPos.Y));
            // These offsets turn two zero-length lines into the diagonals of an X, with c =
            // crossLength: t1 runs from (x+c, y+c) to (x-c, y-c) and t2 from (x-c, y+c) to (x+c,
            // y-c). Both are built on every click but added to the drawing only at steps 0 and 1.
            t1.X1 += crossLength;
            t1.Y1 += crossLength;
            t1.X2 -= crossLength;
            t1.Y2 -= crossLength;
            t2.X1 -= crossLength;
            t2.Y1 += crossLength;
            t2.X2 += crossLength;
            t2.Y2 -= crossLength;
            // The cross arms and the preview arc use line type 2; the palette line type is applied
            // only at commit.
            t1.LineType = 2;
            t2.LineType = 2;

            //--------------------------

            //１点目------------------------------------
            if (CommandCounter == 0)
            {
                // Remembers the click so the next step can reject a click at the same spot.
                MouseDownPos = ptrPos;
                BaseCommand.mainPageDB.AddElement(t1);
                BaseCommand.mainPageDB.AddElement(t2);

                //表示オブジェクトを削除できるようグループ化
                this.elemSTGroup.primList.Add(t1);
                this.elemSTGroup.primList.Add(t2);
                this.elemSTGroup.DragDisp();

                this.CommandCounter++;
            }
            //２点目------------------------------
            else if (CommandCounter == 1)
            {
                //同じ座標であれば戻る
                if (this.SamePointCheck(MouseDownPos, ptrPos, false, false))
                    return;
                // Reached only when the second click differs from the first. A same-spot click
                // returns with the counter still at 1 and without refreshing the status message.
                MouseDownPos = ptrPos;

                BaseCommand.mainPageDB.AddElement(t1);
                BaseCommand.mainPageDB.AddElement(t2);

                //表示オブジェクトを削除できるようグループ化
                this.elemEDGroup.primList.Add(t1);
                this.elemEDGroup.primList.Add(t2);
                this.elemEDGroup.DragDisp();

                this.CommandCounter++;

                //arc処理色等等
                tmpArc = new BaseEllipse();
                tmpArc.LineType = 2;
                BaseCommand.mainPageDB.AddElement(tmpArc);

            }
            //通過点------------------------------
            else if (CommandCounter == 2)
            {
                //同じ座標であれば戻る
                if (this.SamePointCheck(MouseDownPos, ptrPos, false, false))
                    return;

                /**非表示**/
                this.tmpArc.UnDisp();
                /**非表示**/

                tmpArc.LineType = PaletteManager.LinePalette_LineType;

                // Mode 0 keeps the arc as one ellipse element styled from the main palette; any
                // other mode turns it into a wall-core polyline.
                if (PaletteManager.LinePalette_WLineMode == 0) // 通常
                {
                    tmpArc.LineWidth = PaletteManager.MainPalette_LineBold;
                    tmpArc.DataKind = 2;

                    tmpArc.LineColor = PaletteManager.MainPalette_DefColor_Line;
                    tmpArc.DispLevel = -1; //<--------置くことで下の墨線よりも上末にしてみる
                }
                else // 壁芯
                {
                    //壁芯線の角度による线段数相当　
                    int angDiv = (int)XmlInstance.GetXmlConfig().GetDatumDecimal("Maintenance", "WLineDevideAngle", new decimal(12));

                    //壁芯線の分割
                    for (int i = 0; i < 360; i++)
                    {
                        // Samples the arc every angDiv degrees from AngleStart. The first sample
                        // past AngleEnd is replaced by the exact end point and the loop stops,
                        // with at most 360 samples. For angDiv 12 and a 0 to 90 degree arc, this
                        // gives points at 0, 12, ..., 84 degrees plus 90, nine in all.
                        if (tmpArc.AngleStart + geo.GetDegreeToRadian(i * angDiv) > tmpArc.AngleEnd)
                        {
                            // Ellipse parametric form: x = RadiusX·cos(angle) + CenterX, y =
                            // RadiusY·sin(angle) + CenterY.
                            point.X = tmpArc.RadiusX * Math.Cos(tmpArc.AngleEnd) + tmpArc.CenterX;
                            point.Y = tmpArc.RadiusY * Math.Sin(tmpArc.AngleEnd) + tmpArc.CenterY;
                            lines.PosList.Add(new BasePoint(point.X, point.Y));
                            break;
                        }
                        else
                        {
                            point.X = tmpArc.RadiusX * Math.Cos(tmpArc.AngleStart + geo.GetDegreeToRadian(i * angDiv)) + tmpArc.CenterX;
                            point.Y = tmpArc.RadiusY * Math.Sin(tmpArc.AngleStart + geo.GetDegreeToRadian(i * angDiv)) + tmpArc.CenterY;
                            lines.PosList.Add(new BasePoint(point.X, point.Y));
                        }
                    }
                    
                    //壁芯分解線を壁芯線に変換する
                    lines.PosNum = lines.PosList.Count;//2012072 入力漏れ
                    lines.LineType = PaletteManager.LinePalette_LineType;
                    //configから壁心サイズを取得しなかえる
                    int wallThickType = (int)XmlInstance.XmlConfig.GetDatumDecimal("WALL", "WallThickTypePartitionWall");

                    // The palette line weight is multiplied by 65536 so it sits above the wall
                    // thickness looked up for the configured partition-wall type. For example,
                    // weight 2 and thickness 100 give 2·65536 + 100 = 131172.
                    lines.LineWidth = PaletteManager.MainPalette_LineBold * 256 * 256 + DialogManager.GetWallThickVal(wallThickType);

                    lines.DataKind = BaseDef.EL_KWALL;//壁心線

                    lines.LineColor = PaletteManager.MainPalette_DefColor_Line;
                    lines.DispLevel = -1; //<--------置くことで下の墨線よりも上末にしてみる
                }

                /**削除**/
                this.elemSTGroup.UnDisp();
                // The crosses are hidden and both groups replaced by empty ones, so the next arc
                // starts without the previous markers.
                this.elemEDGroup.UnDisp();
                this.elemSTGroup = new BaseGroup();
                this.elemEDGroup = new BaseGroup();
                /**削除**/

                //Undo処理-----
                BaseCommand.mainPage.AddUndoStack(BaseCommand.mainPageDB);

                //DBに追加
                if (PaletteManager.LinePalette_WLineMode == 0)
                {
                    // The undo snapshot is taken before the new element is added. In normal mode a
                    // copy of the preview is stored, so tmpArc stays a drawing-only object that
                    // BaseEndCommand can still hide.
                    BaseEllipse tmpArc1 = (BaseEllipse)this.tmpArc.CreateCopy();
                    BaseCommand.mainPageDB.AddDB(tmpArc1);
                    tmpArc1.Disp();
                }
                else
                {
                    // In wall-core mode only the sampled polyline is stored, and a full redisplay
                    // draws it.
                    BaseCommand.mainPageDB.AddDB(lines);

                    //再表示
                    BaseCommand.mainPage.ReDispCommand();
                }

                //終了処理
                this.CommandCounter = 0;
                // Resetting the counter to 0 readies the next arc while the command stays active;
                // Status is set true after a successful commit.
                this.Status = true;



            }

            this.SetStatusMessage(this.CommandCounter);
        }



        /// <summary>
        /// マウスが動いたときに呼び出される
        /// </summary>
        /// <param name="sender"></param>
        public override void BaseMouseMove(object sender, MouseEventArgs e)
        {
            // Runs on every move, so at step 2 psArry[2] always holds the live pass-through
            // candidate used for the circle below.
            Point posPoint = e.GetPosition(BaseCommand.mainPageDB.Ink);

            //------------------
            //クリック位置を保存
            //------------------
            psArry[CommandCounter] = new BasePoint(posPoint.X, posPoint.Y);

            //------------------
            //arcの描画処理を記入
            //------------------
            if (CommandCounter == 2)
            {

                BasePoint p = new BasePoint();

                double r = 0.0;
                int lr = 0;

                BaseGeo geo = new BaseGeo();

                //中心座標と半径の取得
                geo.Get3PCircle(psArry[2], psArry[0], psArry[1], ref p, ref r);


                //開始角度と終了角度を検索
                double an1 = geo.GetLineAngle(p, psArry[0]);
                // Radians from GetLineAngle are turned into degrees and mirrored as 360 minus the
                // value, then folded into 0..360 on the lines below; for example, 90 becomes 270.
                double a1 = 360 - geo.GetRadianToDegree(an1);
                double an2 = geo.GetLineAngle(p, psArry[1]);
                double a2 = 360 - geo.GetRadianToDegree(an2);
                if (a1 > 360) a1 -= 360; if (a1 < 0) a1 += 360;
                if (a2 > 360) a2 -= 360; if (a2 < 0) a2 += 360;

                //左回り、右回りを求める
                lr = geo.GetLineLR2(psArry[0], psArry[1], psArry[2]);
                double jL = geo.GetLineLR2(psArry[0], psArry[1], p);


                //開始角度と終了位置の設定
                if (lr == 1) //左回り
                {
                    // When GetLineLR2 returns 1, start and end angles are swapped. Afterwards an
                    // end angle below the start gains 360 so the sweep is positive: a1 300 and a2
                    // 30 become 300 to 390, a 90-degree arc.
                    double a3 = a1;
                    a1 = a2;
                    a2 = a3;
                }

                //OverChk
                if (a2 < a1)
                    a2 += 360;


                //オブジェクトにセット
                DispPoint p1 = new DispPoint(p.X, p.Y);
                tmpArc.CenterX = p1.X;
                tmpArc.CenterY = p1.Y;
                // Both radii take the same converted value, so the preview is circular; TYPE_PART
                // marks it as a partial ellipse bounded by the two angles.
                tmpArc.RadiusX = Coord.ConvToUnitLength(r);
                tmpArc.RadiusY = Coord.ConvToUnitLength(r);
                tmpArc.Type = EllipseType.TYPE_PART;
                tmpArc.AngleStart = geo.GetDegreeToRadian(a1);
                tmpArc.AngleEnd = geo.GetDegreeToRadian(a2);


                // The previous drawing is removed before the drag redraw so only one preview is
                // visible.
                tmpArc.UnDisp();
                tmpArc.DragDisp();

            }
        }

        /// <summary>
        /// マウスの右ボタンが押された時に呼び出される
        /// </summary>
        /// <param name="sender"></param>
        public override void BaseMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // At step 1 only the start cross exists; it is hidden and its group replaced.
            if (CommandCounter == 1)
            {
                ///**非表示**/
                this.elemSTGroup.UnDisp();
                this.elemSTGroup = new BaseGroup();
                ///**非表示**/
            }
            // At step 2 the preview arc and end cross are hidden, going back to waiting for the
            // end point.
            if (CommandCounter == 2)
            {
                ///**非表示**/
                this.tmpArc.UnDisp();
                this.elemEDGroup.UnDisp();
                this.elemEDGroup = new BaseGroup();
                ///**非表示**/
            }
            this.CommandCounter--;

            // Stepping back from step 0 sets Status to false and returns without a status message.
            if (CommandCounter < 0)
            {
                this.Status = false;
                return;
            }
            else
            {
                // Clears the slot just abandoned, so going back from step 2 clears psArry[2]; when
                // returning to step 0 nothing is cleared.
                if (this.CommandCounter != 0)
                {
                    psArry[CommandCounter + 1] = null;
                }
            }

            this.SetStatusMessage(this.CommandCounter);
        }

    }
}
