/*
 * Asks the user to confirm leaving, and returns the choice in resultValue: 0 for save and exit, 1
 * for exit without saving, 2 for return, and -1 when closed by Esc or the title bar. Window_Loaded
 * shows the save button only when the save flag is set, then widens the window to fit the message
 * and centres it in the work area. Each button stores its code and closes, and the caller reads
 * resultValue afterwards.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Briveto.Madori.Framework.Dialog
{
    /// <summary>
    /// ExitDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class ExitDialog : Window
    {
        /// <summary>
        /// Pageインスタンス
        /// </summary>
        private MainPage _page = null;

        /// <summary>
        /// 保存ボタンコントロール表示フラグ
        /// </summary>
        private bool _saveFlag = false;

        /// <summary>
        /// ダイアログの結果値
        /// </summary>
        public int resultValue;

        public ExitDialog(MainPage page, bool saveflag)
        {
            this.InitializeComponent();
            _page = page;
            _saveFlag = saveflag;
            // -1 is kept whenever the window closes without one of the three buttons, for example
            // through Esc.
            resultValue = -1;
        }

        // Window Loaded
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            #region メインメニューからのみ

            string strMsg = "";
            strMsg = "表示中の間取り図がある場合は破棄されます。よろしいですか？";
            // Unless the save flag is set, the save button stays hidden, so only 1 (OK) or
            // 2 (return) can be returned.
            this.BtnSaveExit.Visibility = _saveFlag ? Visibility.Visible : Visibility.Collapsed;
            this.BtnNoSaveExit.Visibility = Visibility.Visible;
            this.BtnReturn.Visibility = Visibility.Visible;
            if (!_saveFlag)
            {
                this.BtnNoSaveExit.Content = "ＯＫ";
            }
            #endregion
            lblMsg.Text = strMsg;

            //文字列の幅を求める
            Size CurrentTextSize = new Size();
            // Measures the message in the label's own font size and family, so the width matches
            // what the label will draw on a single line.
            CurrentTextSize = this.MeasureString(strMsg, lblMsg.FontSize, lblMsg.FontFamily.ToString());

            //こちらの結果のほうが、ダイアログにマージンを100あけなくてはいけない
            double iChohaba = CurrentTextSize.Width + 100;
            // The window only grows, never shrinks. For example, a 380-wide message needs 480; a
            // 400-wide window becomes 480, and a 600-wide one stays 600.
            if (this.Width < iChohaba)
            {
                this.Width = iChohaba;
            }

            //作業領域の真ん中に表示する
            this.Left = (System.Windows.SystemParameters.WorkArea.Width - this.Width) / 2;
            // Uses the width after any widening above, so the widened window is centred. For
            // example, a 1920-wide work area and a 480-wide window give Left 720.
            this.Top = (System.Windows.SystemParameters.WorkArea.Height - this.Height) / 2;
        }

        //文字列の表示されるサイズを求める
        private Size MeasureString(string text, double fontSize, string typeFace)
        {
            //FormattedText 文書での非UIオブジェクト描画のテキストのサイズや形式を指定
            FormattedText formattedText = new FormattedText(text,
                                                            CultureInfo.CurrentCulture,
                                                            FlowDirection.LeftToRight,
                                                            new Typeface(typeFace),
                                                            fontSize,
                                                            Brushes.White);

            // FormattedText lays the text out as one line with no wrap width; the brush does not
            // affect the size returned.
            return new Size(formattedText.Width, formattedText.Height);
        }

        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            //[ESC]キー
            if (e.Key == Key.Escape)
            {
                this.Close();
            }
        }

        //[保存して終了]ボタン
        private void BtnSaveExit_Click(object sender, RoutedEventArgs e)
        {
            // Each button only records its code and closes; acting on the code is left to the
            // caller.
            resultValue = 0;
            this.Close();
        }

        //[保存せずに終了]ボタン
        private void BtnNoSaveExit_Click(object sender, RoutedEventArgs e)
        {
            resultValue = 1;
            this.Close();
        }

        //[戻る]ボタン
        private void BtnReturn_Click(object sender, RoutedEventArgs e)
        {
            resultValue = 2;
            this.Close();
        }
    }
}
