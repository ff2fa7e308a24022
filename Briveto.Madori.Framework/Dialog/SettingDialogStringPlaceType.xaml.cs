/*
 * A WPF dialog that reads six integer settings from the "STRINGPLACETYPE" section of
 * XmlInstance.XmlConfig, shows each one as a checked radio button, and writes the chosen values
 * back. When the window loads, LoadXml maps each stored number to one button in its group. The 標準
 * button reloads the same keys from XmlConfig.Default, but only after the user confirms, and it
 * changes only the controls. OK sets DialogResult, and SaveXml turns the checked buttons back into
 * numbers, sets all six keys and calls SaveSettings once. Closing through the back button, Escape
 * or Unloaded never calls SaveXml.
 */
using System.Windows;
using System.Windows.Input;
using Briveto.Lib.XmlProfile;
using Briveto.Madori.Common;

namespace Briveto.Madori.Framework.Dialog
{
    /// <summary>
    /// SettingDialogStringPlaceType.xaml の相互作用ロジック
    /// </summary>
    public partial class SettingDialogStringPlaceType : Window
    {
        private MainPage _page;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="page"></param>
        public SettingDialogStringPlaceType(MainPage page)
        {
            InitializeComponent();
            _page = page;
        }

        /// <summary>
        /// ウィンドウの表示処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs with userSetting true, so the controls show the user's stored values every time
            // the window loads.
            this.LoadXml();
        }

        /// <summary>
        /// ウィンドウの終了処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 戻るボタンが押された
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnNo_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// OKボタンが押された
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnYes_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a window shown with ShowDialog, but this handler still
            // runs on, so SaveXml reads the controls afterwards and the values are saved before
            // the caller sees true.
            this.DialogResult = true;
            this.SaveXml();
        }

        /// <summary>
        /// 標準に戻すボタンが押された
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            // The last argument supplies the two button captions. A Cancel result aborts, and any
            // other result resets the controls.
            CalsarixMessageDialog dlg = new CalsarixMessageDialog(this.Title + "の設定内容を標準に戻しますか？", MessageBoxButton.OKCancel, MessageBoxImage.Question, "標準に戻す,戻さない");
            dlg.Owner = this;
            dlg.ShowDialog();

            // Only Cancel stops the reset; any other result returned by GetDlgResult goes on to
            // load the defaults.
            if (dlg.GetDlgResult() == MessageBoxResult.Cancel)
            {
                return;
            }

            // Only the radio buttons change here; nothing reaches the store unless OK later runs
            // SaveXml.
            this.LoadDefaultXml();
        }

        /// <summary>
        /// ユーザー設定を読み込む
        /// </summary>
        private void LoadXml(bool userSetting = true)
        {
            //玄関
            int genkanType = (int)XmlInstance.XmlConfig.GetDatumDecimal("STRINGPLACETYPE", "GenkanType", 0);
            // The user value is always read first and then replaced by the Default store's value
            // when userSetting is false. The (int) cast truncates the decimal, so a stored 1.9
            // becomes 1.
            if (!userSetting)
            {
                genkanType = (int)XmlInstance.XmlConfig.Default.GetDatumDecimal("STRINGPLACETYPE", "GenkanType", 0);
            }
            // Value n checks button n+1, so a stored 2 selects rdoGenkanType3. Any value outside 0
            // to 3, for example 7, falls to the first button, so saving with OK writes it back as
            // 0.
            switch (genkanType)
            {
                case 0:
                    this.rdoGenkanType1.IsChecked = true;
                    break;
                case 1:
                    this.rdoGenkanType2.IsChecked = true;
                    break;
                case 2:
                    this.rdoGenkanType3.IsChecked = true;
                    break;
                case 3:
                    this.rdoGenkanType4.IsChecked = true;
                    break;
                default:
                    this.rdoGenkanType1.IsChecked = true;
                    break;
            }

            //畳数
            int jousuuType = (int)XmlInstance.XmlConfig.GetDatumDecimal("STRINGPLACETYPE", "JousuuType", 0);
            if (!userSetting)
            {
                jousuuType = (int)XmlInstance.XmlConfig.Default.GetDatumDecimal("STRINGPLACETYPE", "JousuuType", 0);
            }
            // This group and the four that follow use the same two-button pattern. 0 or any
            // unknown value checks button 1, and 1 checks button 2.
            switch (jousuuType)
            {
                case 0:
                    this.rdoJousuuType1.IsChecked = true;
                    break;
                case 1:
                    this.rdoJousuuType2.IsChecked = true;
                    break;
                default:
                    this.rdoJousuuType1.IsChecked = true;
                    break;
            }

            //収納
            int syuunouType = (int)XmlInstance.XmlConfig.GetDatumDecimal("STRINGPLACETYPE", "SyuunouType", 0);
            if (!userSetting)
            {
                syuunouType = (int)XmlInstance.XmlConfig.Default.GetDatumDecimal("STRINGPLACETYPE", "SyuunouType", 0);
            }
            
            switch (syuunouType)
            {
                case 0:
                    this.rdoSyuunouType1.IsChecked = true;
                    break;
                case 1:
                    this.rdoSyuunouType2.IsChecked = true;
                    break;
                default:
                    this.rdoSyuunouType1.IsChecked = true;
                    break;
            }

            //クローゼット
            int closetType = (int)XmlInstance.XmlConfig.GetDatumDecimal("STRINGPLACETYPE", "ClosetType", 0);
            if (!userSetting)
            {
                closetType = (int)XmlInstance.XmlConfig.Default.GetDatumDecimal("STRINGPLACETYPE", "ClosetType", 0);
            }
            switch (closetType)
            {
                case 0:
                    this.rdoClosetType1.IsChecked = true;
                    break;
                case 1:
                    this.rdoClosetType2.IsChecked = true;
                    break;
                default:
                    this.rdoClosetType1.IsChecked = true;
                    break;
            }

            //室名
            int roomEngType = (int)XmlInstance.XmlConfig.GetDatumDecimal("STRINGPLACETYPE", "RoomEngType", 0);
            if (!userSetting)
            {
                roomEngType = (int)XmlInstance.XmlConfig.Default.GetDatumDecimal("STRINGPLACETYPE", "RoomEngType", 0);
            }
            switch (roomEngType)
            {
                case 0:
                    this.rdoRoomEngType1.IsChecked = true;
                    break;
                case 1:
                    this.rdoRoomEngType2.IsChecked = true;
                    break;
                default:
                    this.rdoRoomEngType1.IsChecked = true;
                    break;
            }

            //文字背景
            int fontBackType = (int)XmlInstance.XmlConfig.GetDatumDecimal("STRINGPLACETYPE", "FontBackType", 0);
            if (!userSetting)
            {
                fontBackType = (int)XmlInstance.XmlConfig.Default.GetDatumDecimal("STRINGPLACETYPE", "FontBackType", 0);
            }
            switch (fontBackType)
            {
                case 0:
                    this.rdoFontBackType1.IsChecked = true;
                    break;
                case 1:
                    this.rdoFontBackType2.IsChecked = true;
                    break;
                default:
                    this.rdoFontBackType1.IsChecked = true;
                    break;
            }
        }

        /// <summary>
        /// 標準設定を読み込む
        /// </summary>
        private void LoadDefaultXml()
        {
            // Shares all the mapping logic with the normal load. The only difference is which
            // store supplies each value.
            this.LoadXml(false);
        }

        /// <summary>
        /// Configファイルを保存する
        /// </summary>
        public void SaveXml()
        {
            // Each later check overwrites the earlier ones, so if several buttons reported checked
            // the last one would win. If none is checked, the value stays 0.
            int genkanType = 0;
            if (this.rdoGenkanType1.IsChecked == true)
            {
                genkanType = 0;
            }
            if (this.rdoGenkanType2.IsChecked == true)
            {
                genkanType = 1;
            }
            if (this.rdoGenkanType3.IsChecked == true)
            {
                genkanType = 2;
            }
            if (this.rdoGenkanType4.IsChecked == true)
            {
                genkanType = 3;
            }
            // The numbers written here must match the case labels in LoadXml, or the next load
            // falls back to the first button.
            XmlInstance.XmlConfig.SetDatumDecimal("STRINGPLACETYPE", "GenkanType", genkanType, "");

            int jousuuType = 0;
            if (this.rdoJousuuType1.IsChecked == true)
            {
                jousuuType = 0;
            }
            if (this.rdoJousuuType2.IsChecked == true)
            {
                jousuuType = 1;
            }
            XmlInstance.XmlConfig.SetDatumDecimal("STRINGPLACETYPE", "JousuuType", jousuuType, "");

            int syuunouType = 0;
            if (this.rdoSyuunouType1.IsChecked == true)
            {
                syuunouType = 0;
            }
            if (this.rdoSyuunouType2.IsChecked == true)
            {
                syuunouType = 1;
            }
            XmlInstance.XmlConfig.SetDatumDecimal("STRINGPLACETYPE", "SyuunouType", syuunouType, "");

            int closetType = 0;
            if (this.rdoClosetType1.IsChecked == true)
            {
                closetType = 0;
            }
            if (this.rdoClosetType2.IsChecked == true)
            {
                closetType = 1;
            }
            XmlInstance.XmlConfig.SetDatumDecimal("STRINGPLACETYPE", "ClosetType", closetType, "");

            int roomEngType = 0;
            if (this.rdoRoomEngType1.IsChecked == true)
            {
                roomEngType = 0;
            }
            if (this.rdoRoomEngType2.IsChecked == true)
            {
                roomEngType = 1;
            }
            XmlInstance.XmlConfig.SetDatumDecimal("STRINGPLACETYPE", "RoomEngType", roomEngType, "");

            int fontBackType = 0;
            if (this.rdoFontBackType1.IsChecked == true)
            {
                fontBackType = 0;
            }
            if (this.rdoFontBackType2.IsChecked == true)
            {
                fontBackType = 1;
            }
            XmlInstance.XmlConfig.SetDatumDecimal("STRINGPLACETYPE", "FontBackType", fontBackType, "");

            // Called once, after all six keys have been set.
            XmlInstance.XmlConfig.SaveSettings("");
        }

        /// <summary>
        /// Escape closes the window without saving, the same as the back button.
        /// </summary>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                this.Close();
            }
        }
    }
}
