/*
 * A dialog where the user picks one of four direction marks, stored as the DIRECTION/Type value in
 * the shared XML configuration. On load it switches the four mark images to their black variant
 * and checks the radio button matching the stored value. Clicking an image checks its radio
 * button. Yes writes the checked option back and saves the settings. The restore button reloads
 * the radio state from the configuration's Default values but writes nothing until Yes is pressed.
 * No, Escape and unloading close the window without writing.
 */
using Briveto.Lib.XmlProfile;
using Briveto.Madori.Common;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Briveto.Madori.Framework.Dialog
{
    /// <summary>
    /// SettingDialogDirection.xaml の相互作用ロジック
    /// </summary>
    /// <remarks>
    /// 方位設定ダイアログ
    /// </remarks>
    public partial class SettingDialogDirection : Window
    {
        MainPage _page;

        public SettingDialogDirection(MainPage page)
        {
            this.InitializeComponent();

            this._page = page;
        }

        // ウィンドウ起動時
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The images are switched to their black variant before the stored selection is shown.
            this.PanelImageChange_Dialog("black");

            this.LoadXml();
        }

        // ウィンドウアンロード時
        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        // NOボタンイベント
        private void btnNo_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        // YESボタンイベント
        private void btnYes_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult to true closes a window opened with ShowDialog, but the rest of
            // this handler still runs, so SaveXml writes the choice.
            this.DialogResult = true;

            this.SaveXml();
        }

        // 標準に戻すボタンイベント
        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            // Only a Cancel result aborts; any other result from the confirmation dialog restores
            // the defaults.
            CalsarixMessageDialog msgDlg = new CalsarixMessageDialog(this.Title + "の設定内容を標準に戻しますか？",
                                                                   MessageBoxButton.OKCancel,
                                                                   MessageBoxImage.Question,
                                                                   "標準に戻す,戻さない");
            msgDlg.Owner = this;
            msgDlg.ShowDialog();
            if (msgDlg.GetDlgResult() == MessageBoxResult.Cancel)
            {
                return;
            }

            // Only the radio buttons change here; the configuration is written only if Yes is
            // pressed afterwards.
            this.LoadDefaultXml();
        }

        // Xml読込
        private void LoadXml(bool userSetting = true)
        {
            // The user value is read first and replaced by the Default profile's value when
            // userSetting is false; the cast truncates the decimal, so 3.0 becomes 3.
            int type = (int)Common.XmlInstance.XmlConfig.GetDatumDecimal("DIRECTION", "Type");
            if (!userSetting)
            {
                type = (int)Common.XmlInstance.XmlConfig.Default.GetDatumDecimal("DIRECTION", "Type");
            }

            // Any value that matches none of the three listed cases, including LeftUp or an
            // unknown number, falls to default and checks rdoDir1.
            switch (type)
            {
                case (int)FwConstantValueDefinition.DirectionTypes.LeftDown:
                    this.rdoDir2.IsChecked = true;
                    break;
                case (int)FwConstantValueDefinition.DirectionTypes.RightDown:
                    this.rdoDir3.IsChecked = true;
                    break;
                case (int)FwConstantValueDefinition.DirectionTypes.RightUp:
                    this.rdoDir4.IsChecked = true;
                    break;
                default:
                    this.rdoDir1.IsChecked = true;
                    break;
            }
        }

        // 規定Xml読込
        private void LoadDefaultXml()
        {
            this.LoadXml(false);
        }

        // Xml更新
        private void SaveXml()
        {
            // If no radio button is checked, LeftUp is saved. The checks are separate ifs, so if
            // several were checked the later one wins, with rdoDir4 taking priority.
            int type = (int)FwConstantValueDefinition.DirectionTypes.LeftUp;

            if (this.rdoDir1.IsChecked == true)
            {
                type = (int)FwConstantValueDefinition.DirectionTypes.LeftUp;
            }

            if (this.rdoDir2.IsChecked == true)
            {
                type = (int)FwConstantValueDefinition.DirectionTypes.LeftDown;
            }

            if (this.rdoDir3.IsChecked == true)
            {
                type = (int)FwConstantValueDefinition.DirectionTypes.RightDown;
            }

            if (this.rdoDir4.IsChecked == true)
            {
                type = (int)FwConstantValueDefinition.DirectionTypes.RightUp;
            }

            // Stored through the decimal setter, matching the decimal getter LoadXml uses.
            // SaveSettings then persists the whole configuration.
            Common.XmlInstance.XmlConfig.SetDatumDecimal("DIRECTION", "Type", type);
            Common.XmlInstance.XmlConfig.SaveSettings();
        }

        // キーダウンイベント
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // Escape closes without saving, the same as the No button, leaving DialogResult unset.
            if (e.Key == Key.Escape)
            {
                this.Close();
            }
        }

        // ツールバー画像MouseDownイベント
        private void imgDir_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Only a left-button press selects. The image's Name chooses the radio button, and any
            // name other than imgDir2 to imgDir4 selects rdoDir1.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                Image img = sender as Image;
                if (img != null)
                {
                    string targetImageName = img.Name;

                    // 方位マーク
                    switch (targetImageName)
                    {
                        case "imgDir2":
                            this.rdoDir2.IsChecked = true;
                            break;
                        case "imgDir3":
                            this.rdoDir3.IsChecked = true;
                            break;
                        case "imgDir4":
                            this.rdoDir4.IsChecked = true;
                            break;
                        case "imgDir1":
                        default:
                            this.rdoDir1.IsChecked = true;
                            break;
                    }

                }
            }
        }

        // 【ダイアログ】パネル画像の白黒切替
        public void PanelImageChange_Dialog(string imgBlackWhite)
        {
            // Each entry pairs one direction-mark image with a group name and an image file name.
            // Exec on a new PanelImageChangeInfo then applies imgBlackWhite to all four entries.
            List<PanelImageChangeInfo> chgPanelImageInfo = new List<PanelImageChangeInfo>();

            // パネル画像 切替データ
            chgPanelImageInfo.Add(new PanelImageChangeInfo(this.imgDir1, "ツールバー", "方位マーク1.png"));
            chgPanelImageInfo.Add(new PanelImageChangeInfo(this.imgDir2, "ツールバー", "方位マーク2.png"));
            chgPanelImageInfo.Add(new PanelImageChangeInfo(this.imgDir3, "ツールバー", "方位マーク3.png"));
            chgPanelImageInfo.Add(new PanelImageChangeInfo(this.imgDir4, "ツールバー", "方位マーク4.png"));

            PanelImageChangeInfo chgImg = new PanelImageChangeInfo();
            chgImg.Exec(imgBlackWhite, chgPanelImageInfo);
        }

    }
}
