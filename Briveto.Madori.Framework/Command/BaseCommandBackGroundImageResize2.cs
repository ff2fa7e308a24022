/*
 * Resizes the background image and then shifts it so that it lines up with the grid, using six
 * clicks counted by CommandCounter. Clicks 0–1 mark two points on the image and clicks 2–3 mark
 * the matching grid points. When the counter reaches 4, one scale factor is applied to both axes.
 * Clicks 4–5 then give one image point and its grid point, and their difference moves the image.
 * Every click adds an entry to lstMouseDownPoint and lstCrossMarkElem through MarkPointDisp, so
 * both lists stay indexed by step and right clicks remove from their ends. stackDB holds a copy of
 * the drawing taken just before scaling, so that stepping back past the scale can restore it.
 */
using System;
using System.Collections.Generic;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;

using Briveto.Madori.DB;

using Briveto.Madori.Common;

namespace Briveto.Madori.Framework.Command
{
    /// <summary>
    /// 下絵の拡大縮小機能２
    /// </summary>
    public class BaseCommandBackGroundImageResize2 : BaseCommand
    {
        /// <summary>
        /// 下絵の拡大縮小コマンドを開始する
        /// </summary>
        /// <param name="page"></param>
        public BaseCommandBackGroundImageResize2(MainPage page)
            : base(page, "BaseCommandBackGroundImageResize2")
        {
            // The command needs a background image element to work on. Without one it shows a
            // warning, resets the palette's command number and sets Status to false.
            if (mainPage.MainDB.GetElemToDataKind(BaseDef.EL_BACKIMAGE, false, false, false).Count == 0)
            {
                new Dialog.CalsarixMessageDialog("下絵が読込まれていません。", MessageBoxButton.OK, MessageBoxImage.Exclamation, "ＯＫ") { Owner = mainPage }.ShowDialog();
                PaletteManager.BackImagePalette.CmdNo = 0;
                Status = false;
                return;
            }
            // 全体に表示する
            mainPage.FuncFit(false, false, true);
            SetStatusMessage(CommandCounter);
        }

        /// <summary>
        /// The prompt depends on the step: 0–3 belong to the scale phase and 4–5 to the alignment
        /// phase. Any other count shows the title, "???" and the number. SetScrollbarStatus gets
        /// true only at step 0, before any point has been placed.
        /// </summary>
        public override void SetStatusMessage(int cnt)
        {
            string mes = "";
            string title = "下絵の拡大・縮小";

            switch (cnt)
            {
                case 0:
                    mes = "下絵のサイズを調整します：下絵上の1点目を指示してください。(右クリックで操作終了)";
                    break;
                case 1:
                    mes = "下絵のサイズを調整します：下絵上の2点目を指示してください。";
                    break;
                case 2:
                    mes = "下絵のサイズを調整します：下絵上の1点目に対応するグリッド上の1点目を指示してください。";
                    break;
                case 3:
                    mes = "下絵のサイズを調整します：下絵上の2点目に対応するグリッド上の2点目を指示してください。";
                    break;
                case 4:
                    mes = "下絵をグリッドに合わせます：下絵上の1点を指示してください。";
                    break;
                case 5:
                    mes = "下絵をグリッドに合わせます：下絵上の1点に対応するグリッド上の1点を指示してください。";
                    break;
                default:
                    mes = title + "：???" + cnt;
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

            MouseDownPos = pos;

            // MarkPointDisp adds the point and its cross mark at index CommandCounter before the
            // counter moves, so entry n of each list is the point from step n.
            MarkPointDisp(pos);

            switch (CommandCounter)
            {
                case 0:
                case 2:
                case 4:
                    //最初か、確認操作の始まり
                    ++CommandCounter;

                    SetStatusMessage(CommandCounter);
                    break;
                case 1:
                case 3:
                case 5:
                    //確認操作
                    if (SamePointCheck(lstMouseDownPoint[CommandCounter], lstMouseDownPoint[(int)(CommandCounter - 1)], false, false)) 
                    {
                        // A second point that SamePointCheck matches with the first of its pair is
                        // discarded. Its mark and point, just added at index CommandCounter, are
                        // removed and the counter stays put, so the same step is asked for again.
                        lstCrossMarkElem[CommandCounter].UnDisp();
                        lstCrossMarkElem.RemoveAt(CommandCounter);
                        lstMouseDownPoint.RemoveAt(CommandCounter);
                        return;
                    }

                    ++CommandCounter;
                    SetStatusMessage(CommandCounter);
                    break;
            }

            //2点入力したので、拡大縮小処理！
            if (CommandCounter == 4)
            {
                // 確認用点を消す
                foreach(BaseGroup it in lstCrossMarkElem)
                {
                    // Marks 0–3 are only hidden here, not removed from the list, so a right click
                    // back to step 3 can show them again.
                    it.UnDisp();
                }

                // Whichever axis has the larger span between the two image points decides the
                // factor. For example, image points (100,50) and (300,60) give refLength 200 and
                // h1 10, so X is used; grid points (0,0) and (400,0) give second 400, and magX =
                // magY = 400/200 = 2. One factor serves both axes, so the image keeps its
                // proportions. A zero grid span on the chosen axis leaves the factor at 1.
                double refLength = Math.Abs(lstMouseDownPoint[1].X - lstMouseDownPoint[0].X);

                double h1 = Math.Abs(lstMouseDownPoint[1].Y - lstMouseDownPoint[0].Y);
                double second = Math.Abs(lstMouseDownPoint[3].X - lstMouseDownPoint[2].X);

                double h2 = Math.Abs(lstMouseDownPoint[3].Y - lstMouseDownPoint[2].Y);
                double magX = 1;
                double magY = 1;

                if (refLength >= h1)
                {
                    if (second == 0)
                    {
                        magX = 1;
                        magY = 1;
                    }
                    else
                    {
                        magX = second / refLength;
                        magY = magX;
                    }
                }
                else
                {
                    if (h2 == 0)
                    {
                        magX = 1;
                        magY = 1;
                    }
                    else
                    {
                        magY = h2 / h1;
                        magX = magY;
                    }
                }

                //下絵を選択
                BaseBackgroundImage backImage = (BaseBackgroundImage)mainPage.MainDB.GetElemToDataKind(BaseDef.EL_BACKIMAGE, false, false, false)[0];

                double width = backImage.Width * magX;
                double height = backImage.Height * magY;

                // 図面の単位
                int unitSyaku = (int)XmlInstance.XmlConfig.GetDatumDecimal("MadoriData", "UnitSyaku", 360);

                // ini値での最大図面サイズ
                int maxShowSize = (int)XmlInstance.XmlConfig.GetDatumDecimal("BackgroundImage", "MaxShowSize", 100);
                int minShowSize = (int)XmlInstance.XmlConfig.GetDatumDecimal("BackgroundImage", "MinShowSize", (Decimal)1);

                // The limits are read as counts of UnitSyaku and multiplied out. With the defaults
                // 100, 1 and 360, each side must be at least 360 and less than 36000.
                maxShowSize = maxShowSize * unitSyaku;
                minShowSize = minShowSize * unitSyaku;

                if (width >= maxShowSize || height >= maxShowSize)
                {
                    new Dialog.CalsarixMessageDialog("サイズが最大値を超えました。", MessageBoxButton.OK, MessageBoxImage.Hand, "ＯＫ") { Owner = mainPage }.ShowDialog();

                    // If the size is outside the limits, the scale is not applied and the command
                    // ends, with the step counter and the mark list reset.
                    CommandCounter = 0;
                    Status = false;
                    lstCrossMarkElem.Clear();
                    PaletteManager.BackImagePalette.CmdNo = 0;
                    return;
                }

                if (width < minShowSize || height < minShowSize)
                {
                    new Dialog.CalsarixMessageDialog("サイズが最少値を超えました。", MessageBoxButton.OK, MessageBoxImage.Hand, "ＯＫ") { Owner = mainPage }.ShowDialog();
                    CommandCounter = 0;
                    Status = false;
                    lstCrossMarkElem.Clear();
                    PaletteManager.BackImagePalette.CmdNo = 0;
                    return;
                }
                // The drawing is copied before the image changes. BaseMouseRightButtonDown
                // restores this copy when the user steps back from 4 to 3.
                stackDB = (ElemDB)mainPageDB.CreateCopy();

                backImage.Width = width;
                backImage.Height = height;

                backImage.MakePosList();

                mainPage.FuncFit(false, false, true);
            }
            // 拡大縮小終わったら、相対移動する
            if (CommandCounter == 6)
            {
                // In the alignment phase, point 4 lies on the image and point 5 on the grid, so
                // the move is their screen difference.
                lstCrossMarkElem[4].UnDisp();
                lstCrossMarkElem[5].UnDisp();

              
                // 下絵を選択
                BaseBackgroundImage backImage = (BaseBackgroundImage)mainPage.MainDB.GetElemToDataKind(BaseDef.EL_BACKIMAGE, false, false, false)[0];

                // ヘルプをアップデートする前にコマンドを移動してないと  正確な値を取得できない為
                mainPage.AddUndoStack(mainPageDB, false);

                double X = lstMouseDownPoint[5].X - lstMouseDownPoint[4].X;
                double Y = lstMouseDownPoint[5].Y - lstMouseDownPoint[4].Y;
                // The same screen delta moves the image and, after Coord.ConvToUnitLength, updates
                // BaseX and BaseY. X is added but Y is subtracted, so BaseY runs the other way
                // from screen Y.
                backImage.Move(X, Y);
                backImage.BaseY -= Coord.ConvToUnitLength(Y);
                backImage.BaseX += Coord.ConvToUnitLength(X);
                
                mainPage.FuncFit(false, false, true);

                // Setting Status to false ends the command once the move is done, and LastMessage
                // carries a hint about adjusting the tilt.
                Status = false;
                string mes = "下絵の傾きを調整したい場合は「下絵ロック」を解除してから下絵を右クリックしてください。";
                LastMessage = mes;
            }
        }

        /// <summary>
        /// Each right click steps back one stage. Below 0 it ends the command; otherwise it removes
        /// the point and mark of the stage being redone.
        /// </summary>
        public override void BaseMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            CommandCounter--;

            if (CommandCounter < 0)
            {
                Status = false;
                return;
            }
            else
            {
                lstCrossMarkElem[CommandCounter].UnDisp();
                lstCrossMarkElem.RemoveAt(CommandCounter);
                lstMouseDownPoint.RemoveAt(CommandCounter);

                // The counter can reach 3 here only by coming down from 4, which means the scale
                // was already applied. So the drawing is replaced by the stackDB copy, each
                // element's baseDB is pointed at the restored database, and the hidden marks 0–2
                // are shown again.
                if (CommandCounter == 3)
                {
                    mainPage.MainDB.AllClear();
                    // 要素を作り直す
                    mainPage.MainDB = (ElemDB)stackDB.CreateCopy();
                    // mainPageDB is re-pointed so that later clicks and marks go to the restored
                    // copy instead of the cleared database.
                    mainPageDB = mainPage.MainDB;
                    List<BaseElement> list = mainPage.MainDB.GetThisElemToElemList(mainPageDB.AllElem, true, false, false, false);
                    for (int j = 0; j < list.Count; ++j)
                    {
                        list[j].baseDB = mainPageDB;
                    }

                    // 全体に表示する(やり直し)
                    mainPage.FuncFit(false, false, true);
                    foreach (BaseGroup it in lstCrossMarkElem) // JOB0132_014 描画をやり直す直前で入力した点（ｘマーク）が消えてたので追加
                    {
                        it.Disp();
                    }
                }
            }

            SetStatusMessage(CommandCounter);
        }

        protected override void SetSnapMode()
        {
            // The snap mode for this command comes from the BackImgResizeLockSnap setting, with 0
            // passed as its default.
            int decimalValue = (int)XmlInstance.XmlConfig.GetDatumDecimal("CommandSnap", "BackImgResizeLockSnap", 0);
            ChangeSnap(decimalValue);
        }

        /// <summary>
        /// This must run before CommandCounter moves. It appends the point and then builds the mark
        /// from entry CommandCounter, which is the new point only if the list held exactly
        /// CommandCounter entries beforehand.
        /// </summary>
        public override void MarkPointDisp(Point pos)
        {
            lstMouseDownPoint.Add(new Point(pos.X, pos.Y));

            BaseLine LineL1 = new BaseLine(
                        new DispPoint(lstMouseDownPoint[CommandCounter].X, lstMouseDownPoint[CommandCounter].Y),
                        new DispPoint(lstMouseDownPoint[CommandCounter].X, lstMouseDownPoint[CommandCounter].Y)
                    );

            BaseLine LineL2 = new BaseLine(
                        new DispPoint(lstMouseDownPoint[CommandCounter].X, lstMouseDownPoint[CommandCounter].Y),
                        new DispPoint(lstMouseDownPoint[CommandCounter].X, lstMouseDownPoint[CommandCounter].Y)
                    );

            // Both lines start as a single point and are stretched into an X, with c =
            // crossLength. L1 runs from (x+c, y+c) to (x-c, y-c) and L2 from (x-c, y+c) to (x+c,
            // y-c).
            LineL1.X1 += crossLength;
            LineL1.Y1 += crossLength;
            LineL1.X2 -= crossLength;
            LineL1.Y2 -= crossLength;

            LineL1.LineType = LineTypeNo.Solid;
            LineL1.LineColor = 255;
            
            LineL2.X1 -= crossLength;
            LineL2.Y1 += crossLength;
            LineL2.X2 += crossLength;
            LineL2.Y2 -= crossLength;
            LineL2.LineType = LineTypeNo.Solid;
            LineL2.LineColor = 255;
            
            
            // The lines are added to the drawing, and a copy of their group is stored. That stored
            // copy is the one shown here and hidden later.
            mainPageDB.AddElement(LineL1);
            mainPageDB.AddElement(LineL2);

            BaseGroup _tmpCrossElem = new BaseGroup();
            _tmpCrossElem.primList.Add(LineL1);
            _tmpCrossElem.primList.Add(LineL2);
            lstCrossMarkElem.Add((BaseGroup)_tmpCrossElem.CreateCopy());

            lstCrossMarkElem[CommandCounter].Disp();
        }

        /// <summary>
        /// Holds the copy of the drawing from before scaling. It is set when the counter reaches 4
        /// and read when stepping back to 3.
        /// </summary>
        ElemDB stackDB; //下絵拡大縮小ＵＮＤＯ用 
        /// <summary>
        /// Half the arm length of each cross mark, given by Coord.ConvToUnitLength(7).
        /// </summary>
        public double crossLength = Coord.ConvToUnitLength(7); //バッファ確認点

        /// <summary>
        /// Holds the clicked points and their cross marks, one entry per step, so index n belongs
        /// to step n.
        /// </summary>
        List<System.Windows.Point> lstMouseDownPoint = new List<System.Windows.Point>();
        List<BaseGroup> lstCrossMarkElem = new List<BaseGroup>();
    }
}
