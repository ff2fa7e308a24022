/*
 * Edits the text of a string element in place. The constructor rejects unsuitable elements, lays a
 * sized and positioned TextBox over the ink presenter, and keeps the original text. A left click
 * writes the box's text back to the element after pushing an undo entry, and a right click ends
 * the command without writing. Ending the command removes the overlay box, which is found again by
 * its name.
 */
using Briveto.Madori.DB;
using Briveto.Madori.Common;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows;
using Briveto.Lib.XmlProfile;
using System.Windows.Input;

namespace Briveto.Madori.Framework.Command
{
    public class BaseCommandEditString : BaseCommand
    {
        private BaseString targetElem;
        private TextBox editBox;
        private string oldText;
        private readonly double FontSizeCorrectionValue = 1.33;  // フォントの高さのサイズ補正値

        public BaseCommandEditString(MainPage page, BaseElement elem) :
            base(page, "BaseCommandEditString")
        {
            CommandMode = CommandType.END_EDIT_STRING;

            // For any other kind of element, Status is cleared before editBox is created, so
            // editBox stays null.
            if (elem.ElemID != BaseDef.FIG_STRING) // 文字列要素以外が渡されたとき
            {
                Status = false;
                return;
            }
            targetElem = (BaseString)elem;

            // 表示比率(範囲外文字列では２倍)
            double ratio = 1.0;

            // 範囲外の文字列ならば、設定により編集可能にする
            if (targetElem.IsKindInfoFree() == false)
            {
                // Strings outside the free kind can be edited only when the palette setting
                // STRING/EditFixdString is nonzero; a value of 0 rejects them.
                int editFlag = (int)XmlInstance.XmlPalette.GetDatumDecimal("STRING", "EditFixdString", decimal.Zero);

                if (editFlag == 0)
                {
                    Status = false;
                    return;
                }
                // These strings get a box at twice their display size, so a display width of 10
                // becomes 20.
                ratio = 2.0;
            }

            // テキストボックスを作成する
            editBox = new TextBox();
            editBox.Height = Coord.ConvToDisplayLength(targetElem.Height) * ratio;
            editBox.Width = Coord.ConvToDisplayLength(targetElem.Width) * ratio;
            double x = Coord.ConvToDisplayX(targetElem.AnglePosX);
            // Margin sets the box's top-left corner, so subtracting the box height puts the
            // element's anchor at the box's bottom-left.
            double y = Coord.ConvToDisplayY(targetElem.AnglePosY) - editBox.Height;
            editBox.Margin = new Thickness(x, y, 0, 0);
            editBox.Text = targetElem.Str;
            // Kept so that a box left empty can fall back to the original text when the edit is
            // committed.
            oldText = targetElem.Str;
            editBox.FontFamily = new FontFamily(new FontManager().GetFontNameJPToEN(targetElem.FontName));
            // For example, font size 10 at a scale of 1 gives 13.3.
            editBox.FontSize = targetElem.FontSize * FontSizeCorrectionValue * Coord.GetScale(0);
            editBox.BorderThickness = new Thickness(3);
            editBox.TextWrapping = TextWrapping.Wrap;
            editBox.AcceptsReturn = true;
            editBox.SelectAll();
            // BaseEndCommand finds the box by this name to remove it.
            editBox.Name = "EditStringBOX";
            mainPage.elemInkPresenter.Children.Add(editBox);

            SetStatusMessage(CommandCounter);
        }

        #region 各コマンドがオーバーライドするメソッド

        /// <summary>
        /// コマンド処理の終了
        /// </summary>
        public override void BaseEndCommand()
        {
            // テキストボックスを削除する。
            TextBox findResult = LogicalTreeHelper.FindLogicalNode(mainPage.elemInkPresenter, "EditStringBOX") as TextBox;
            // The lookup can find no box, for example when the constructor rejected the element,
            // so a null result is skipped.
            if (findResult != null) mainPage.elemInkPresenter.Children.Remove(findResult);
            base.BaseEndCommand();
        }

        /// <summary>
        /// ステータスバーのメッセージを設定
        /// </summary>
        /// <param name="cnt">現在のコマンドカウント数</param>
        public override void SetStatusMessage(int cnt)
        {
            string msg = "";
            mainPage.SetStatusBarMessage(msg);
        }

        /// <summary>
        /// マウス右ボタン押下
        /// </summary>
        public override void BaseMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            Status = false;
        }

        /// <summary>
        /// マウス左ボタン押下
        /// </summary>
        public override void BaseMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Point pos = e.GetPosition((IInputElement)mainPageDB.Ink);
            // Committing an empty box keeps the old text instead of clearing the string.
            if (editBox.Text == "")
            {
                editBox.Text = oldText;
            }
            AddElement(pos);
            Status = false; // コマンド終了
        }

        /// <summary>
        /// 要素の追加
        /// </summary>
        /// <param name="pos">座標</param>
        public override void AddElement(Point pos)
        {
            // The undo snapshot is taken before Str changes, so undo restores the previous text.
            mainPage.AddUndoStack(mainPageDB, true);

            targetElem.Str = editBox.Text;
        }

        #endregion
    }
}
