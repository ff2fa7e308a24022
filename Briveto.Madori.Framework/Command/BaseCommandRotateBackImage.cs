/*
 * Rotates the loaded underlay image with three clicks: the rotation centre, a point to rotate, and
 * the place that point should move to. Each click is snapped and stored in psArry at the index
 * CommandCounter, and the first two points are marked with small crosses kept in two groups. On
 * the third click the crosses are removed, RotateAngleCalculation turns the three points into a
 * signed angle, undo is recorded and the first element of data kind 401 is rotated about the
 * centre. A right click steps back one point and removes its cross, and it sets Status to false
 * when there is no point left.
 */
using System;
using System.Collections.Generic;
using System.Windows;

using Briveto.Madori.DB;
using Briveto.Madori.Framework.Dialog;

namespace Briveto.Madori.Framework.Command
{
    /// <summary>
    /// 下絵回転を行うためのコマンド
    /// </summary>
    public class BaseCommandRotateBackImage : BaseCommand
    {
        public BaseGroup elemRotationCenterGroup = new BaseGroup();//回転中心を表示するグループ
        public BaseGroup elemRotationStartGroup = new BaseGroup();//回転をさせる点を表示するグループ
        /// <summary>
        /// This is the half-extent of each cross in both X and Y, converted by
        /// Coord.ConvToUnitLength.
        /// </summary>
        public double crossLength = Coord.ConvToUnitLength(7);//クロスの大きさ7mm
        /// <summary>
        /// Indexed by CommandCounter: index 0 is the centre, 1 the point to rotate and 2 the
        /// target.
        /// </summary>
        private BasePoint[] psArry = new BasePoint[3];//ポイント

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="page"></param>
        public BaseCommandRotateBackImage(MainPage page)
            : base(page, "BaseCommandBackImage")
        {
            //下絵が読み込まれているか判定を行う
            int cnt = mainPage.MainDB.GetElemToDataKind(401, false, false, false).Count;
            // If no element of data kind 401 is found, Status is set to false and the constructor
            // returns before the show mode is changed or any status message is set.
            if (cnt <= 0)
            {
                //下絵が無い場合、エラーを表示し終了する。
                CalsarixMessageDialog dialog = new CalsarixMessageDialog("下絵が読み込まれていません。", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning, "ＯＫ");
                dialog.Owner = mainPage;
                dialog.ShowDialog();
                Status = false;
                return;
            }
            Common.CommonValue.m_bBackImageShowMode = false;
            SetStatusMessage(CommandCounter);
            
        }

       
        /// <summary>
        /// 終了処理
        /// </summary>
        public override void BaseEndCommand()
        {
            base.BaseEndCommand();
            // After the base end processing, the underlay palette's CmdNo is reset to 0.
            Common.PaletteManager.BackImagePalette.CmdNo = 0;
        }

        /// <summary>
        /// ステータスメッセージをセットする
        /// </summary>
        /// <param name="cnt"></param>
        public override void SetStatusMessage(int cnt)
        {
            string strMessage = "";
            switch (cnt)
            {
                case 0:
                    strMessage = "下絵回転：1点目の回転中心を指示してください(右クリックで操作終了)";
                    break;
                case 1:
                    strMessage = "下絵回転：2点目の回転する点を指示してください";
                    break;
                case 2:
                    strMessage = "下絵回転：3点目の回転先の点を指示してください";
                    break;
                default:
                    strMessage = "下絵回転：???" + cnt;
                    break;
            }
            if (cnt != 0) strMessage += "(右クリックでやり直し)";
            mainPage.SetStatusBarMessage(strMessage);
            SetScrollbarStatus((cnt == 0) ? true : false);
        }
        /// <summary>
        /// マウスの左ボタンが押されたときのイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void BaseMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            //座標を得る
            Point pos = e.GetPosition(mainPageDB.Ink);
            Point newPos = new Point(-1, -1);
            newPos = pos;
            //座標を画面スナップに合わせる
            Coord.FitSnap(ref newPos);
            //スナップさせたポイントを保存
            psArry[CommandCounter] = new BasePoint(newPos.X, newPos.Y);
            BaseLine line1 = new BaseLine(new DispPoint(psArry[CommandCounter].X, psArry[CommandCounter].Y), new DispPoint(psArry[CommandCounter].X, psArry[CommandCounter].Y)); //クロスを構成する線１
            BaseLine line2 = new BaseLine(new DispPoint(psArry[CommandCounter].X, psArry[CommandCounter].Y), new DispPoint(psArry[CommandCounter].X, psArry[CommandCounter].Y));//クロスを構成する線２
            // The cross is two diagonals through the point: line1 runs from (x+c, y+c) to (x-c,
            // y-c) and line2 from (x-c, y+c) to (x+c, y-c), where c is crossLength.
            line1.X1 += crossLength;
            line1.Y1 += crossLength;
            line1.X2 -= crossLength;
            line1.Y2 -= crossLength;
            line2.X1 -= crossLength;
            line2.Y1 += crossLength;
            line2.X2 += crossLength;
            line2.Y2 -= crossLength;
            line1.LineType = 0;
            line2.LineType = 0;
            line1.LineColor = 255;
            line2.LineColor = 255;

            // Both lines are built on every click, but they are only added and shown for the first
            // two accepted points; the third click shows no cross.
            if (CommandCounter == 0)
            {
                //１回目
                mainPageDB.AddElement(line1);
                mainPageDB.AddElement(line2);
                elemRotationCenterGroup.primList.Add(line1);
                elemRotationCenterGroup.primList.Add(line2);
                elemRotationCenterGroup.Disp();
                //下絵を回転させるコマンドのカウントを増やす
                CommandCounter++;

            }
            else if (CommandCounter == 1)
            {
                //２回目
                //一回目に入力した座標が同じかどうか判定を行う。
                Point prevPoint = new Point(psArry[CommandCounter-1].X,psArry[CommandCounter-1].Y);
                Point currentPoint = new Point(psArry[CommandCounter].X,psArry[CommandCounter].Y);
                if (SamePointCheck(currentPoint, prevPoint, false, false))
                {
                    //座標が同じの場合、何も処理を行わない。
                    return;
                }
                mainPageDB.AddElement(line1);
                mainPageDB.AddElement(line2);
                elemRotationStartGroup.primList.Add(line1);
                elemRotationStartGroup.primList.Add(line2);
                elemRotationStartGroup.Disp();
                CommandCounter++;
            }
            else if (CommandCounter == 2)
            {
                //３回目
                //一回目と二回目に入力した座標が同じかどうか判定を行う。
                Point firstPoint = new Point(psArry[CommandCounter - 2].X, psArry[CommandCounter - 2].Y);
                Point secondPoint = new Point(psArry[CommandCounter - 1].X, psArry[CommandCounter - 1].Y);
                Point thirdPoint = new Point(psArry[CommandCounter].X, psArry[CommandCounter].Y);
                // The target must differ from both the centre and the point to rotate; if it does
                // not, the click is ignored and the command waits at step 2.
                if (SamePointCheck(thirdPoint, firstPoint, false, false) || SamePointCheck(thirdPoint, secondPoint, false, false))
                {
                    return;
                }
                //クロスを表示を非表示にする。
                elemRotationCenterGroup.UnDisp();
                elemRotationStartGroup.UnDisp();
                // New empty groups replace the hidden ones, so the next rotation starts with no
                // crosses.
                elemRotationCenterGroup = new BaseGroup();
                elemRotationStartGroup = new BaseGroup();
                //回転させる角度を計算を小数点2以下のところまで求める
                double angle = System.Math.Round((RotateAngleCalculation(psArry)), 2);
                //回転させる下絵の取得を行う。
                List<BaseElement> backImageList = mainPage.MainDB.GetElemToDataKind(401, false, false, false);
                if (backImageList.Count > 0)
                {
                    // Undo is recorded before the rotation, and only the first matching element is
                    // rotated, about the centre psArry[0].
                    mainPage.AddUndoStack(mainPageDB, true);
                    //下絵の回転を行う
                    backImageList[0].Rotate(psArry[0], angle);
                }
                //カレントポイントのカウントを０にする
                CommandCounter = 0;
                // Returning here skips SetStatusMessage, with CommandCounter back at 0 and Status
                // false.
                Status = false;
                return;
            }
            SetStatusMessage(CommandCounter);
        }


        /// <summary>
        /// マウスの右ボタンが押されたときのイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void BaseMouseRightButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // At step 1 only the centre cross is on screen; at step 2 only the newer start cross
            // is removed, and the centre cross stays.
            if (CommandCounter == 1)
            {
                elemRotationCenterGroup.UnDisp();
                elemRotationCenterGroup = new BaseGroup();
            }
            if (CommandCounter == 2)
            {
                elemRotationStartGroup.UnDisp();
                elemRotationStartGroup = new BaseGroup();
            }
            //カレントオブジェクトを戻す
            CommandCounter--;
            //カレントオブジェクトが０以下になったならば処理を終了
            if (CommandCounter < 0)
            {
                // A right click with no point given takes the counter from 0 to -1 and reaches
                // this line.
                Status = false;
                return;
            }
            //ポイントをヌルで上書きして初期化を行う。
            if (CommandCounter != 0) psArry[CommandCounter + 1] = null;
            SetStatusMessage(CommandCounter);
        }

        /// <summary>
        /// 回転させる角度の算出を行う
        /// </summary>
        /// <param name="psArry"></param>
        /// <returns></returns>
        public double RotateAngleCalculation(BasePoint[] psArry)
        {
            Point firstPoint = new Point(psArry[0].X,psArry[0].Y);
            Point secondPoint = new Point(psArry[1].X, psArry[1].Y);
            Point thirdPoint = new Point(psArry[2].X, psArry[2].Y);

            // Both vectors start at the centre: firstVector points to the point to rotate and
            // secondVector to the target.
            Point firstVector = new Point(secondPoint.X-firstPoint.X, secondPoint.Y-firstPoint.Y);
            Point secondVector = new Point(thirdPoint.X-firstPoint.X, thirdPoint.Y-firstPoint.Y);
            // This is the cosine of the angle between the vectors, the dot product divided by the
            // product of their lengths; the click handler has already rejected start and target
            // points that SamePointCheck matched to the centre.
            double angle = ((firstVector.X * secondVector.X) + (firstVector.Y * secondVector.Y)) / Math.Sqrt((Math.Pow(firstVector.X, 2) + Math.Pow(firstVector.Y, 2)) * (Math.Pow(secondVector.X, 2) + Math.Pow(secondVector.Y, 2)));
            // Clamping stops rounding error from pushing the value outside [-1, 1], where
            // Math.Acos would return NaN.
            angle = Math.Max(-1, Math.Min(1, angle));
            // Math.Acos gives an unsigned angle from 0 to π; the direction is added next from the
            // cross product.
            double retAnswer = new BaseGeo().GetRadianToDegree(Math.Acos(angle));
            // Judge is the z component of firstVector × secondVector; for centre (0,0), start
            // (10,0) and target (0,10) it is 10*10 - 0*0 = 100, so the angle is negated, while
            // collinear points give 0 and keep the unsigned value.
            double Judge = (secondPoint.X - firstPoint.X) * (thirdPoint.Y - firstPoint.Y) - (secondPoint.Y - firstPoint.Y) * (thirdPoint.X - firstPoint.X);
            if (Judge > 0) 
            {
                //下絵の回転方向を左回りに仕立てる処理を行う。
                retAnswer *= -1;
            }
            return retAnswer;
        }

        protected override void SetSnapMode()
        {
            // The snap mode is read from the CommandSnap / BackImgRotateSnap config entry, with 0
            // passed as the default argument.
            int nSnapInfo = (int)Common.XmlInstance.XmlConfig.GetDatumDecimal("CommandSnap", "BackImgRotateSnap", 0);
            ChangeSnap(nSnapInfo);
        }

    }
}
