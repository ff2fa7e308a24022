/*
 * Writes a stored template text at a clicked point. The template, its format, its direction and
 * its multi-line flag all come from the DragInfo singleton. Plain templates are written at once,
 * with split marks turned into line breaks. Templates that need a number open the NumInput dialog
 * instead, which later calls the static AddElement(). That static method reaches the active
 * command through the static current field and uses the MouseDownPos saved by the click. Each
 * click writes at most once and then ends the command.
 */
using System;
using System.Windows;
using System.Windows.Input;

using Briveto.Madori.Common;
using Briveto.Madori.DB;
using Briveto.Madori.Framework.Dialog;

namespace Briveto.Madori.Framework.Command
{
    /// <summary>
    /// 定型文書き込みコマンドクラス（DragInfo で受け取った定型文を、指示した位置に書く）。
    /// 数値入力の定型文は NumInput で数値を受け取り、NumInput が AddElement() で書く
    /// </summary>
    public class BaseCommandFixdFont : BaseCommand
    {
        /// <summary>
        /// AddElement() で書き込むコマンド（最後に開始した定型文書き込み）
        /// </summary>
        private static BaseCommandFixdFont current;

        /// <summary>
        /// 定型文書き込みコマンドのコンストラクタ
        /// </summary>
        /// <param name="page"></param>
        public BaseCommandFixdFont(MainPage page)
            : base(page, "BaseCommandFixdFont")
        {
            this.CommandMode = CommandType.FixdFontPaletteFixdFont;
            // The newest instance becomes the target of the static AddElement(). The field is not
            // cleared here, so it keeps pointing at the last command constructed.
            current = this;
            SetStatusMessage(this.CommandCounter);
        }

        /// <summary>
        /// ステータスメッセージの表示
        /// </summary>
        /// <param name="cnt">カウンタ</param>
        public override void SetStatusMessage(int cnt)
        {
            mainPage.SetStatusBarMessage("定型文：文字を書く位置を指示してください(右クリックで操作終了)");
            this.SetScrollbarStatus(true);
        }

        /// <summary>
        /// マウス左ボタンクリック時の処理（定型文を受け取っていなければ何もしない）
        /// </summary>
        public override void BaseMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragInfo dragInfo = DragInfo.GetInstance;
            // A click is ignored until a template string has been received.
            if (string.IsNullOrEmpty(dragInfo.DragString))
            {
                return;
            }

            // Saved before the dialog opens, because the static AddElement() reads this position
            // through current.
            this.MouseDownPos = e.GetPosition(mainPageDB.Ink);
            if (dragInfo.IsNumInput)
            {
                // Enter で NumInput が AddElement() を呼ぶ
                new NumInput() { Owner = mainPage }.ShowDialog();
            }
            else
            {
                this.AddElement(this.MouseDownPos);
            }
            // The command ends after either path, including when the number dialog is closed
            // without writing.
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
        /// 定型文を書く（分割位置 /# は改行にする）
        /// </summary>
        /// <param name="pos">文字の位置</param>
        public override void AddElement(Point pos)
        {
            // Every split mark becomes a newline, so a template with two marks becomes three
            // lines.
            AddString(pos, DragInfo.GetInstance.DragString.Replace(FixdFont.SPLIT_POS_MARK, Environment.NewLine));
        }

        /// <summary>
        /// NumInput で入力した数値（DragInfo.InputNum）を入れた定型文を、指示した位置に書く。
        /// 数値は分割位置 /# に、分割位置がなければ末尾に入れる。数値でなければ FormatException
        /// </summary>
        public static void AddElement()
        {
            // Parsing only validates the input; the parsed value is discarded, and the original
            // InputNum text is what gets inserted.
            DragInfo dragInfo = DragInfo.GetInstance;
            // 数値でなければ FormatException（NumInput がメッセージを出して入力を続けさせる）
            double.Parse(dragInfo.InputNum);

            string text = dragInfo.DragString;
            // Every split mark is replaced by the typed number. For example, input 90 turns a
            // template "W/#mm" into "W90mm". A template without a mark, such as "W", gets the
            // number appended and becomes "W90".
            text = text.Contains(FixdFont.SPLIT_POS_MARK) ? text.Replace(FixdFont.SPLIT_POS_MARK, dragInfo.InputNum) : text + dragInfo.InputNum;
            current.AddString(current.MouseDownPos, text);
        }

        /// <summary>
        /// 定型文の書式（DragInfo.FontTypeString）のフォントと、縦横・複数行の指定で文字要素を作り、図面に追加する
        /// </summary>
        private void AddString(Point pos, string text)
        {
            DragInfo dragInfo = DragInfo.GetInstance;
            // A null format is passed on as an empty string.
            this.GetFontInfo(dragInfo.FontTypeString ?? "");

            double width = 0;
            double height = 0;
            // Width and height come back through ref and depend on both the text and
            // DragInfo.DirectInfo.
            this.GetStringArea(text, dragInfo.DirectInfo, ref width, ref height);
            BaseString str = this.SetStringElement(pos, text, dragInfo.DirectInfo, width, height);
            str.MultiLine = dragInfo.MultiLineInfo;

            // The undo step is pushed immediately before the element is added, so undo removes
            // just this text.
            mainPage.AddUndoStack(mainPageDB, true);
            mainPageDB.AddDB(str);    //図面に図形を追加
            this.MakeLogTraceData(str);

            mainPage.ReDispCommand(true, false, true);
        }
    }
}
