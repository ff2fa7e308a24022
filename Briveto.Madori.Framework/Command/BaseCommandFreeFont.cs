/*
 * Writes free text typed into a temporary TextBox. The first left click records the point and
 * places the box so its bottom-left corner is there; counter 1 then means text is being typed. A
 * second left click or Enter commits the text through AddElement, which adds a string element,
 * removes the box and ends the command. A right click removes the box and steps the counter back;
 * going below 0 ends the command. The box is always looked up and removed by its fixed Name, so
 * every path that ends or backs out uses the same removal.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using Briveto.Madori.Common;
using Briveto.Madori.DB;

namespace Briveto.Madori.Framework.Command
{
    /// <summary>
    /// フリー文字コマンドクラス（指示した位置に、入力した文字を文字設定のフォントで書く）
    /// </summary>
    public class BaseCommandFreeFont : BaseCommand
    {
        /// <summary>
        /// 文字入力ボックス
        /// </summary>
        private TextBox tmpBox;

        private readonly double FontSizeCorrectionValue = 1.33;  // フォントの高さのサイズ補正値

        /// <summary>
        /// フリー文字コマンドのコンストラクタ
        /// </summary>
        /// <param name="page"></param>
        public BaseCommandFreeFont(MainPage page)
            : base(page, "BaseCommandFreeFont")
        {
            this.CommandMode = CommandType.FreeFontPalette;
            // Font face and size are read from the string-setting dialog values when the command
            // starts; the size is truncated to an int.
            this.fontFace = DialogManager.StringSettingDialog_FontFamily;
            this.fontSize = (int)DialogManager.StringSettingDialog_FontSize;
            SetStatusMessage(this.CommandCounter);
        }

        /// <summary>
        /// Also removes any open input box, so it does not stay on the canvas after the command
        /// ends.
        /// </summary>
        public override void BaseEndCommand()
        {
            base.BaseEndCommand();
            RemoveTextBox();
        }

        /// <summary>
        /// ステータスメッセージの表示
        /// </summary>
        /// <param name="cnt">カウンタ</param>
        public override void SetStatusMessage(int cnt)
        {
            string msg = "";

            switch (cnt)
            {
                case 0:
                    msg = "フリー文字：文字を書く位置を指示してください(右クリックで操作終了)";
                    break;

                case 1:
                    msg = "フリー文字：文字を入力してください(Enterかクリックで確定)";
                    break;

                default:
                    msg = "フリー文字：???" + cnt;
                    break;
            }

            // Once a position is chosen, the right click backs up a step instead of ending, and
            // the message says so.
            if (cnt != 0)
            {
                msg += "(右クリックでやり直し)";
            }

            mainPage.SetStatusBarMessage(msg);
            this.SetScrollbarStatus(cnt == 0 ? true : false);
        }

        /// <summary>
        /// マウス左ボタンクリック時の処理
        /// </summary>
        public override void BaseMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Counter 0 places the box. Any later left click commits the text at the original
            // point, not at the new click.
            if (this.CommandCounter == 0)
            {
                this.MouseDownPos = e.GetPosition(mainPageDB.Ink);
                ShowTextBox();
                this.CommandCounter++;
                this.SetStatusMessage(this.CommandCounter);
            }
            else
            {
                this.AddElement(this.MouseDownPos);
            }
        }

        /// <summary>
        /// マウス右ボタンクリック時の処理
        /// </summary>
        public override void BaseMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // From counter 1 this drops the box and returns to position picking. From counter 0
            // the counter reaches -1 and the command ends.
            RemoveTextBox();
            this.CommandCounter--;
            if (this.CommandCounter < 0)
            {
                this.Status = false;
                return;
            }
            this.SetStatusMessage(this.CommandCounter);
        }

        /// <summary>
        /// 文字要素の追加（文字が空のときは入力を続けさせる）
        /// </summary>
        /// <param name="pos">文字の左下の位置</param>
        public override void AddElement(Point pos)
        {
            // Empty text is not committed; focus goes back to the box and the counter is
            // unchanged.
            if (this.tmpBox.Text == "")
            {
                this.tmpBox.Focus();
                return;
            }

            double width = 0;
            double height = 0;
            // 文字の設定(STRING/Orientation)：0 は横書き、それ以外は縦書き
            int direction = XmlInstance.XmlConfig.GetDatumDecimal("STRING", "Orientation", 0) == 0 ? CommonDef.StringYoko : CommonDef.StringTate;
            this.GetStringArea(this.tmpBox.Text, direction, ref width, ref height);
            BaseString str = this.SetStringElement(pos, this.tmpBox.Text, direction, width, height);
            // Marks the element as free text.
            str.KindInfo = AppConst.KIND_INFO_FREE;

            mainPage.AddUndoStack(mainPageDB, true);
            mainPageDB.AddDB(str);    //図面に図形を追加
            this.MakeLogTraceData(str);

            // The box is removed before the redraw, so it is not left over the new string.
            RemoveTextBox();
            mainPage.ReDispCommand(true, false, true);
            this.Status = false;
        }

        /// <summary>
        /// 指示した位置を左下にして文字入力ボックスを置く
        /// </summary>
        private void ShowTextBox()
        {
            double w = 0;
            double h = 0;
            // One full-width character is measured to size the box; MinWidth lets the box grow as
            // text is typed.
            this.GetStringArea("あ", CommonDef.StringYoko, ref w, ref h);

            this.tmpBox = new TextBox();
            // Box font size is fontSize × 1.33 × the current scale; for example 12 at scale 1
            // gives 15.96.
            this.tmpBox.FontSize = this.fontSize * this.FontSizeCorrectionValue * Coord.GetScale(0);
            this.tmpBox.FontFamily = new FontFamily(new FontManager().GetFontNameJPToEN(this.fontFace));
            this.tmpBox.MinWidth = w + 8;
            this.tmpBox.Height = h + 8;
            // The top margin is Y minus the box height, so the clicked point sits at the box's
            // bottom-left, matching the string position passed to AddElement.
            this.tmpBox.Margin = new Thickness(this.MouseDownPos.X, this.MouseDownPos.Y - this.tmpBox.Height, 0, 0);
            // RemoveTextBox はこの名前でボックスを探して消す
            this.tmpBox.Name = "FreeFontTextBOX";
            // Enter is caught in PreviewKeyDown, before the TextBox handles the key itself.
            this.tmpBox.PreviewKeyDown += new KeyEventHandler(TmpBox_PreviewKeyDown);

            mainPage.elemInkPresenter.Children.Add(this.tmpBox);
            this.tmpBox.Focus();
        }

        /// <summary>
        /// 文字入力中のキー操作（Enter で確定する）
        /// </summary>
        private void TmpBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                this.AddElement(this.MouseDownPos);
                // 作図画面の操作を通らないので、ここでコマンドを終了する
                if (this.Status == false)
                {
                    // If the text was empty, AddElement left Status set, so the command continues.
                    mainPage.EndCurrentCommand();
                }
            }
        }

        /// <summary>
        /// Finds the box by name, so it works even after tmpBox has been replaced or when no box
        /// was ever shown.
        /// </summary>
        private void RemoveTextBox()
        {
            TextBox box = LogicalTreeHelper.FindLogicalNode(mainPage.elemInkPresenter, "FreeFontTextBOX") as TextBox;
            if (box != null)
            {
                mainPage.elemInkPresenter.Children.Remove(box);
            }
        }
    }
}
