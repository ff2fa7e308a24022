/*
 * Rotates the current selection by dragging. A left press fixes the rotation center at the
 * selection's bounding-box center and pushes one undo step. Each mouse move then rotates the
 * drawing by the change in angle since the previous move, and the release redraws and finishes the
 * command. CommandCounter is the shared state: 0 waits for the press, 1 means a drag is in
 * progress, and both move and release ignore events at 0. Because it uses the protected base
 * constructor, no rotate-angle dialog is opened.
 */
using System.Windows;
using System.Windows.Input;

using Briveto.Madori.Common;
using Briveto.Madori.DB;

namespace Briveto.Madori.Framework.Command
{
    /// <summary>
    /// ドラッグ回転コマンドクラス（押した点から離した点までのドラッグで、選択要素を外接矩形の中心を軸に回転する）
    /// </summary>
    public class BaseCommandDragRotateAngle : BaseCommandRotateAngle
    {
        /// <summary>
        /// 回転の中心（表示座標）
        /// </summary>
        private BasePoint center;

        /// <summary>
        /// ドラッグで回転済みの角度
        /// </summary>
        private double dragAngle;

        /// <summary>
        /// ドラッグ回転コマンドのコンストラクタ
        /// </summary>
        /// <param name="page"></param>
        public BaseCommandDragRotateAngle(MainPage page)
            : base(page, "BaseCommandDragRotateAngle")
        {
            this.CommandMode = CommandType.DragRotateAngle;
            SetStatusMessage(this.CommandCounter);
        }

        /// <summary>
        /// ステータスメッセージの表示
        /// </summary>
        /// <param name="cnt">カウンタ</param>
        public override void SetStatusMessage(int cnt)
        {
            string message = "";

            switch (cnt)
            {
                case 0:
                    message = "回転：回転させる点からドラッグしてください(右クリックで操作終了)";
                    break;

                case 1:
                    message = "回転：回転先でボタンを離してください";
                    break;

                default:
                    message = "回転：???" + cnt;
                    break;
            }

            mainPage.SetStatusBarMessage(message);

            // Scrollbars are enabled only at counter 0, while no drag is in progress.
            this.SetScrollbarStatus(cnt == 0 ? true : false);
        }

        /// <summary>
        /// マウス左ボタンを押した時の処理（ドラッグ開始）
        /// </summary>
        public override void BaseMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.MouseDownPos = e.GetPosition(mainPageDB.Ink);
            // The center is taken once per press, so it stays fixed for the whole drag even though
            // the selection turns under it.
            this.center = GetRotateCenter();
            // Reset on each press so the first move applies its full angle instead of subtracting
            // a previous drag's total.
            this.dragAngle = 0;

            // 回転前の図面を元に戻す履歴に積む
            mainPage.AddUndoStack(mainPageDB, true);

            // Moving to counter 1 only after the undo push is what lets the move and release
            // handlers act.
            this.CommandCounter = 1;
            this.SetStatusMessage(this.CommandCounter);
        }

        /// <summary>
        /// マウス移動時実行（ドラッグ中は選択要素を回して表示する）
        /// </summary>
        public override void BaseMouseMove(object sender, MouseEventArgs e)
        {
            if (this.CommandCounter == 0)
            {
                return;
            }

            // Rotate changes the live drawing every time, so only the difference from the angle
            // already applied is passed. With a press at 30°, a move to 50° gives angle 20 and
            // rotates by 20; a later move to 45° gives angle 15 and rotates by -5.
            double angle = GetAngle(e.GetPosition(mainPageDB.Ink)) - GetAngle(this.MouseDownPos);
            mainPageDB.Rotate(this.center, angle - this.dragAngle);
            this.dragAngle = angle;
        }

        /// <summary>
        /// マウス左ボタンを離した時の処理（回転の確定）
        /// </summary>
        public override void BaseMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (this.CommandCounter == 0)
            {
                return;
            }

            mainPage.ReDispCommand(true, false, true);
            this.Status = false;
        }

        /// <summary>
        /// マウス右ボタンクリック時の処理
        /// </summary>
        public override void BaseMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.Status = false;
        }

        /// <summary>
        /// 回転の中心から pos への角度（度）。表示座標は Y が下向きなので、符号を反転して図面の向きにする
        /// </summary>
        private double GetAngle(Point pos)
        {
            BaseGeo baseGeo = new BaseGeo();
            return -baseGeo.GetRadianToDegree(baseGeo.GetLineAngle(new BasePoint(this.center.X, this.center.Y), new BasePoint(pos.X, pos.Y)));
        }
    }
}
