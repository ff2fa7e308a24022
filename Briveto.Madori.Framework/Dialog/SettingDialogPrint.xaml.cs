/*
 * Edits print settings in the PRINT section of the shared XML settings: a color mode stored as 0,
 * 1 or 2, a background color, and a paper width and height. LoadXml fills the controls from the
 * user settings or from their defaults. SaveXml writes the values back and persists them; Yes runs
 * it before closing, while No and Escape close without saving. The reset button reloads defaults
 * into the controls only, so they are stored only if Yes follows. Sizes are shown at one tenth of
 * their stored value, and each size box clamps its input to limits read from the settings.
 */
using log4net;
using Briveto.Lib.XmlProfile;
using Briveto.Madori.Common;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Briveto.Madori.Framework.Dialog
{
    public partial class SettingDialogPrint : Window
    {
        private MainPage _page;

        #region コンストラクタ / デストラクタ

        /// ------------------------------------------------------------------
        /// <summary>
        ///      コンストラクタ</summary>
        /// <param name="page"> MainPage</param>
        /// ------------------------------------------------------------------
        public SettingDialogPrint(MainPage page)
        {
            InitializeComponent();

            _page = page;
        }

        #endregion

        #region イベント

        /// ------------------------------------------------------------------
        /// <summary>
        ///     Window_Loaded</summary>
        /// <param name="sender">Object</param>
        /// <param name="e">Ｅ</param>
        /// ------------------------------------------------------------------
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Controls are refilled from the user values each time the window loads.
            LoadXml();
        }

        /// ------------------------------------------------------------------
        /// <summary>
        ///     Window_Unloaded</summary>
        /// <param name="sender">Object</param>
        /// <param name="e">Ｅ</param>
        /// ------------------------------------------------------------------
        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            //  閉じる
            Close();
        }

        /// ------------------------------------------------------------------
        /// <summary>
        ///     ｷｬﾝｾﾙﾎﾞﾀﾝをﾏｳｽ ｸﾘｯｸ</summary>
        /// <param name="sender">Object</param>
        /// <param name="e">Ｅ</param>
        /// ------------------------------------------------------------------
        private void btnNo_Click(object sender, RoutedEventArgs e)
        {
            //  閉じる
            Close();
        }

        /// ------------------------------------------------------------------
        /// <summary>
        ///     OKﾎﾞﾀﾝをﾏｳｽ ｸﾘｯｸ</summary>
        /// <param name="sender">Object</param>
        /// <param name="e">Ｅ</param>
        /// ------------------------------------------------------------------
        private void btnYes_Click(object sender, RoutedEventArgs e)
        {
            //  設定情報を保存
            SaveXml();

            //  閉じる
            Close();
        }

        /// ------------------------------------------------------------------
        /// <summary>
        ///      設定情報を保存</summary>
        /// ------------------------------------------------------------------
        public void SaveXml()
        {
            //背景色
            int COLOR = 0;

            //背景色
            if (Color1.IsChecked == true)
            {
                // Later checks overwrite earlier ones; with no button checked the mode stays 0.
                COLOR = 0;
            }

            if (Color2.IsChecked == true)
            {
                COLOR = 1;
            }

            if (Color3.IsChecked == true)
            {
                COLOR = 2;
            }

            XmlInstance.XmlConfig.SetDatumDecimal("PRINT", "ImageColorMode", COLOR);

            /*背景色*/
            int BACKCOLOR = new ColorConvert().Brush2ColorRef(btnHaikei.Background.ToString());
            // The chosen color lives only in the button's brush; its text form is turned back into
            // the integer that LoadXml decodes with Colorref2Color.
            XmlInstance.XmlConfig.SetDatumDecimal("PRINT", "BackColor", BACKCOLOR);      /*背景色*/

            //用紙サイズ
            int W = 10;
            int H = 10;

            // The starting values above are always overwritten; the box's double values are
            // truncated toward zero.
            W = (int)nBoxImgSizeX.Value;
            H = (int)nBoxImgSizeY.Value;

            // Stored sizes are ten times the displayed ones, e.g. 21 in the box is saved as 210,
            // and LoadXml divides by ten.
            W *= 10;
            H *= 10;

            XmlInstance.XmlConfig.SetDatumDecimal("PRINT", "PaperWidth", W);
            XmlInstance.XmlConfig.SetDatumDecimal("PRINT", "PaperHeight", H);

            // Persists only after all four values have been set in memory.
            XmlInstance.XmlConfig.SaveSettings();
        }
        
        /// ------------------------------------------------------------------
        /// <summary>
        ///     色選択ﾎﾞﾀﾝをﾏｳｽ ｸﾘｯｸ</summary>
        /// <param name="sender">Object</param>
        /// <param name="e">Ｅ</param>
        /// ------------------------------------------------------------------
        private void btnSentaku_Click(object sender, RoutedEventArgs e)
        {
            ColorDialog excuDialog = new ColorDialog();
            // The current brush is passed in and the returned color replaces the background;
            // nothing is stored until Yes.
            btnHaikei.Background = new System.Windows.Media.SolidColorBrush(excuDialog.ShowColorDialog(btnHaikei.Background));
        }

        /// -----------------------------------------------------
        /// <summary>
        ///      cboFormat_SelectionChanged</summary>
        /// -----------------------------------------------------
        private void cboFormat_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected, and the item lookup below needs a
            // valid index.
            if (cboFormat.SelectedIndex < 0)
            {
                return;
            }

            // Compared after ToUpper, so "png" also enables the checkbox; any other format
            // disables it.
            if (cboFormat.Items[cboFormat.SelectedIndex].ToString().ToUpper() == "PNG")
            {
                chkToumei.IsEnabled = true;
            }
            else
            {
                chkToumei.IsEnabled = false;
            }

            // Any format change resets the size choice to the first option.
            chkSize1.IsChecked = true;
        }

        /// -----------------------------------------------------
        /// <summary>
        ///      LoadXml</summary>
        /// -----------------------------------------------------
        private void LoadXml(bool userSetting = true)
        {
            //表示形式
            Color1.IsChecked = true;

            int COLOR = (int)XmlInstance.XmlConfig.GetDatumDecimal("PRINT", "ImageColorMode", 0);

            // The user value is read first and then replaced when defaults are requested.
            if (userSetting == false)
            {
                COLOR = (int)XmlInstance.XmlConfig.Default.GetDatumDecimal("PRINT", "ImageColorMode", 0);
            }

            // A value other than 0, 1 or 2 matches no case, leaving Color1 checked from the line
            // above.
            switch (COLOR)
            {
                case 0:
                    Color1.IsChecked = true;
                    break;
                case 1:
                    Color2.IsChecked = true;
                    break;
                case 2:
                    Color3.IsChecked = true;
                    break;
            }

            int BACKCOLOR = 0;
            if (userSetting == true)
            {
                BACKCOLOR = (int)XmlInstance.XmlConfig.GetDatumDecimal("PRINT", "BackColor", 0x00ffff00);
            }
            else
            {
                BACKCOLOR = (int)XmlInstance.XmlConfig.Default.GetDatumDecimal("PRINT", "BackColor", 0x00ffff00);
            }
           

            // Turns the stored integer into a brush color; SaveXml reverses this from the brush
            // text.
            btnHaikei.Background = new System.Windows.Media.SolidColorBrush(new ColorConvert().Colorref2Color(BACKCOLOR));

            // These starting values are always replaced by one branch below.
            int W = 1000;
            int H = 1000;

            if (userSetting == true)
            {
                W = (int)XmlInstance.XmlConfig.GetDatumDecimal("PRINT", "PaperWidth", 100);
                H = (int)XmlInstance.XmlConfig.GetDatumDecimal("PRINT", "PaperHeight", 100);
            }
            else
            {
                W = (int)XmlInstance.XmlConfig.Default.GetDatumDecimal("PRINT", "PaperWidth", 100);
                H = (int)XmlInstance.XmlConfig.Default.GetDatumDecimal("PRINT", "PaperHeight", 100);
            }
            

            // Integer division drops the remainder, e.g. a stored 105 is shown as 10 and would be
            // saved back as 100.
            W /= 10;
            H /= 10;

            nBoxImgSizeX.Value = W;
            nBoxImgSizeY.Value = H;
        }

        /// -----------------------------------------------------
        /// <summary>
        ///      Ｗｉｎｄｏｗ＿ＫｅｙＤｏｗｎ</summary>
        /// -----------------------------------------------------
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                Close();
            }
        }

        /// -----------------------------------------------------
        /// <summary>
        ///      ｎＢｏｘＩｍｇＳｉｚｅＸ＿ＶａｌｕｅＣｈａｎｇｅｄ</summary>
        /// -----------------------------------------------------
        private void nBoxImgSizeX_ValueChanged(object sender, C1.WPF.PropertyChangedEventArgs<double> e)
        {
            // Limits are read from the settings on every change rather than cached.
            int min = (int)XmlInstance.XmlConfig.GetDatumDecimal("PRINT", "PrintSizeMin", 1);
            int max = (int)XmlInstance.XmlConfig.GetDatumDecimal("PRINT", "PrintSizeMax", 150);

            // A value outside the limits is replaced by the nearest limit, e.g. 200 becomes 150
            // when the maximum is 150.
            if (e.NewValue > max)
            {
                nBoxImgSizeX.Value = max;
            }

            if (e.NewValue < min)
            {
                nBoxImgSizeX.Value = min;
            }

            // Only a width change selects the second size option; the height handler does not.
            chkSize2.IsChecked = true;
        }

        /// -----------------------------------------------------
        /// <summary>
        ///      ｎＢｏｘＩｍｇＳｉｚｅＹ＿ＶａｌｕｅＣｈａｎｇｅｄ</summary>
        /// -----------------------------------------------------
        private void nBoxImgSizeY_ValueChanged(object sender, C1.WPF.PropertyChangedEventArgs<double> e)
        {
            // Same clamping as for the width box, reading the same two limits.
            int min = (int)XmlInstance.XmlConfig.GetDatumDecimal("PRINT", "PrintSizeMin", 1);
            int max = (int)XmlInstance.XmlConfig.GetDatumDecimal("PRINT", "PrintSizeMax", 150);

            if (e.NewValue > max)
            {
                nBoxImgSizeY.Value = max;
            }

            if (e.NewValue < min)
            {
                nBoxImgSizeY.Value = min;
            }
        }

        /// -----------------------------------------------------
        /// <summary>
        ///      ｂｔｎＢａｃｋ＿Ｃｌｉｃｋ</summary>
        /// -----------------------------------------------------
        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            // The question includes the window title; both button captions are passed as one
            // comma-separated string.
            var custmsg = new CalsarixMessageDialog(this.Title + "の設定内容を標準に戻しますか？", MessageBoxButton.OKCancel, MessageBoxImage.Question, "標準に戻す,戻さない");
            custmsg.Owner = this;
            custmsg.ShowDialog();

            // Only Cancel stops the reset; any other result goes on.
            if (custmsg.GetDlgResult() == MessageBoxResult.Cancel)
            {
                return;
            }

            // Loads defaults into the controls only; nothing is written until SaveXml runs from
            // Yes.
            LoadXml(false);
        }

        #endregion
    }
}
