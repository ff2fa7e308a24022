/*
 * Rotates the selected elements by an angle typed in a dialog, around the center of their combined
 * bounding box. The public constructor schedules the dialog on the dispatcher. On OK, the dialog
 * handler pushes an undo step, rotates and redraws, then ends the command if it is still current.
 * GetRotateCenter is shared with the drag subclass, which enters through the protected constructor
 * and so never opens the dialog.
 */
using System;

using Briveto.Madori.Common;
using Briveto.Madori.DB;
using Briveto.Madori.Framework.Dialog;

namespace Briveto.Madori.Framework.Command
{
    /// <summary>
    /// 回転コマンドクラス（回転角ダイアログで指定した角度で、選択要素を外接矩形の中心を軸に回転する）
    /// </summary>
    public class BaseCommandRotateAngle : BaseCommand
    {
        /// <summary>
        /// 回転コマンドのコンストラクタ
        /// </summary>
        /// <param name="page"></param>
        public BaseCommandRotateAngle(MainPage page)
            : this(page, "BaseCommandRotateAngle")
        {
            this.CommandMode = CommandType.RotateAngle;
            SetStatusMessage(this.CommandCounter);
            // ダイアログは CurrentCommand を進める・終了するので、このコマンドが実行中になってから開く
            Dispatcher.BeginInvoke(new Action(ShowRotateAngleDialog));
        }

        /// <summary>
        /// Sets neither the command mode nor the dialog; subclasses set their own.
        /// </summary>
        protected BaseCommandRotateAngle(MainPage page, string cmdName)
            : base(page, cmdName)
        {
        }

        /// <summary>
        /// 選択要素を回転するので、コマンド開始時に選択を解除しない
        /// </summary>
        public override void ReDrawDispLay()
        {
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
                    message = "回転：回転角を入力してください";
                    break;

                case 1:
                    message = "回転：選択要素を回転します";
                    break;

                default:
                    message = "回転：???" + cnt;
                    break;
            }

            mainPage.SetStatusBarMessage(message);

            this.SetScrollbarStatus(cnt == 0 ? true : false);
        }

        /// <summary>
        /// 回転角ダイアログを開き、ＯＫなら選択要素を回転してコマンドを終了する
        /// </summary>
        private void ShowRotateAngleDialog()
        {
            // The selection is passed to the dialog, and the angle is read back from
            // DialogManager.RotateAngle.
            RotateAngleDialog dialog = new RotateAngleDialog(mainPage, mainPageDB.SelectElem) { Owner = mainPage };
            if (dialog.ShowDialog() == true)
            {
                // Undo is pushed only when the rotation is applied, so a cancel leaves no undo
                // step.
                mainPage.AddUndoStack(mainPageDB, true);
                mainPageDB.Rotate(GetRotateCenter(), DialogManager.RotateAngle);
                mainPage.ReDispCommand(true, false, true);
            }
            // キャンセルではダイアログが終了させている
            if (mainPage.CurrentCommand == this)
            {
                mainPage.EndCurrentCommand();
            }
        }

        /// <summary>
        /// 回転の中心（選択要素の外接矩形の中心、表示座標）。回転角ダイアログのプレビューと同じ点
        /// </summary>
        protected BasePoint GetRotateCenter()
        {
            // Starting min at MaxValue and max at MinValue lets the first element set the box.
            // With an empty selection the result is (0,0), because MinValue equals -MaxValue.
            double minX = double.MaxValue;
            double minY = double.MaxValue;
            double maxX = double.MinValue;
            double maxY = double.MinValue;

            foreach (BaseElement elem in mainPageDB.SelectElem)
            {
                double x1, y1, x2, y2;
                elem.GetRectArea(out x1, out y1, out x2, out y2, true);

                minX = Math.Min(minX, x1);
                minY = Math.Min(minY, y1);
                maxX = Math.Max(maxX, x2);
                maxY = Math.Max(maxY, y2);
            }

            // For boxes (0,0)-(10,10) and (20,5)-(40,30), the union is (0,0)-(40,30) and the
            // center is (20,15).
            return new BasePoint((minX + maxX) / 2, (minY + maxY) / 2);
        }
    }
}
