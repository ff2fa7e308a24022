/*
 * A WPF dialog for "WALL" settings: a three-way thickness choice and a five-way line colour for
 * partition walls, plus two on/off flags. With _mode true it is the full settings dialog. With
 * _mode false it hides groupBox1 and stpButton, retitles itself, opens on the colour held in
 * PaletteManager rather than the store, and saves and closes as soon as a colour is picked once
 * loading has finished. SaveXml always copies the chosen colour into
 * PaletteManager.WallLineColor_PartitionWall and always writes the two flags. It writes thickness
 * and colour to the config only in full mode. Every save path then calls the page's
 * ChangeConcreteMarkColor.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Briveto.Lib.XmlProfile;
using Briveto.Madori.Common;

namespace Briveto.Madori.Framework.Dialog
{
    /// <summary>
    /// SettingDialogWall.xaml の相互作用ロジック
    /// </summary>
    public partial class SettingDialogWall : Window
    {
        private MainPage _page;
        /// <summary>
        /// True gives the full dialog. False gives the quick colour picker, which changes load,
        /// save and click behaviour throughout the class.
        /// </summary>
        private bool _mode = true;
        /// <summary>
        /// Stays false until Window_Loaded finishes. This keeps the quick-mode save-and-close paths
        /// from firing while LoadXml is checking buttons.
        /// </summary>
        private bool _load = false;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="page"></param>
        public SettingDialogWall(MainPage page, bool mode)
        {
            InitializeComponent();
            _page = page;
            _mode = mode;
        }

        /// <summary>
        /// ウィンドウの表示処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.LoadXml();
            if (!_mode)
            {
                this.groupBox1.Visibility = Visibility.Collapsed;
                this.stpButton.Visibility = Visibility.Collapsed;
                this.Title = "壁色変更";
            }
            // Set only after LoadXml, so any Checked events raised while the initial buttons were
            // being checked were ignored.
            _load = true;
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
            this.DialogResult = true;
            this.SaveXml();
            // Runs after SaveXml, so the page sees the PaletteManager value that was just
            // assigned.
            this._page.ChangeConcreteMarkColor();
        }

        /// <summary>
        /// 標準に戻すボタンが押された
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            CalsarixMessageDialog dlg = new CalsarixMessageDialog(this.Title + "の設定内容を標準に戻しますか？", MessageBoxButton.OKCancel, MessageBoxImage.Question, "標準に戻す,戻さない");
            dlg.Owner = this;
            dlg.ShowDialog();

            if (dlg.GetDlgResult() == MessageBoxResult.Cancel)
            {
                return;
            }

            // Only the controls change. In quick mode the colour group still shows the
            // PaletteManager value, because LoadXml overrides the colour whenever _mode is false.
            this.LoadDefaultXml();
        }

        /// <summary>
        /// ユーザー設定を読み込む
        /// </summary>
        private void LoadXml(bool userSetting = true)
        {
            //壁幅
            int wallThicknessDivPartitionPart = (int)XmlInstance.XmlConfig.GetDatumDecimal("WALL", "WallThickTypePartitionWall", 0);
            if (!userSetting)
            {
                wallThicknessDivPartitionPart = (int)XmlInstance.XmlConfig.Default.GetDatumDecimal("WALL", "WallThickTypePartitionWall", 0);
            }
            // 0, 1 and 2 select the three thickness buttons in order. Anything else, after the
            // (int) truncation, selects the first button.
            switch (wallThicknessDivPartitionPart)
            {
                case 0:
                    this.rdoWallWidthFutoP.IsChecked = true;
                    break;
                case 1:
                    this.rdoWallWidthTyubutoP.IsChecked = true;
                    break;
                case 2:
                    this.rdoWallWidthTyuuP.IsChecked = true;
                    break;
                default:
                    this.rdoWallWidthFutoP.IsChecked = true;
                    break;
            }

            //色
            int lineColorPartitionPart = (int)XmlInstance.XmlConfig.GetDatumDecimal("WALL", "WallLineColorPartitionWall", 0);
            if (!userSetting)
            {
                lineColorPartitionPart = (int)XmlInstance.XmlConfig.Default.GetDatumDecimal("WALL", "WallLineColorPartitionWall", 0);
            }
            // In quick mode both the user value and the default value are discarded, so the picker
            // opens on the colour currently held by PaletteManager.
            if (!_mode)
            {
                lineColorPartitionPart = PaletteManager.WallLineColor_PartitionWall;
            }
            // Values are matched exactly against the five constants, so a stored 10197915 checks
            // rdoColor3P. Any other value checks rdoColor1P, and a later save writes it back as 0.
            switch (lineColorPartitionPart)
            {
                case 0:
                    this.rdoColor1P.IsChecked = true;
                    break;
                case 5460819:
                    this.rdoColor2P.IsChecked = true;
                    break;
                case 10197915:
                    this.rdoColor3P.IsChecked = true;
                    break;
                case 12829635:
                    this.rdoColor4P.IsChecked = true;
                    break;
                case 14408667:
                    this.rdoColor5P.IsChecked = true;
                    break;
                default:
                    this.rdoColor1P.IsChecked = true;
                    break;
            }

            //壁以外の図形
            int EtcLineColor = (int)XmlInstance.XmlConfig.GetDatumDecimal("WALL", "WallEtcLineColor", 0);
            if (!userSetting)
            {
                EtcLineColor = (int)XmlInstance.XmlConfig.Default.GetDatumDecimal("WALL", "WallEtcLineColor", 0);
            }
            // Any nonzero value counts as on, but saving writes 1. A stored 5 therefore becomes 1
            // after the next OK.
            if (EtcLineColor == 0)
            {
                this.chkKabeigai.IsChecked = false;
            }
            else
            {
                this.chkKabeigai.IsChecked = true;
            }

            //建具と文字
            int StrColor = (int)XmlInstance.XmlConfig.GetDatumDecimal("WALL", "WallStrColor", 0);
            if (!userSetting)
            {
                StrColor = (int)XmlInstance.XmlConfig.Default.GetDatumDecimal("WALL", "WallStrColor", 0);
            }
            if (StrColor == 0)
            {
                this.chkMojisyoku.IsChecked = false;
            }
            else
            {
                this.chkMojisyoku.IsChecked = true;
            }
        }

        /// <summary>
        /// 標準設定を読み込む
        /// </summary>
        private void LoadDefaultXml()
        {
            this.LoadXml(false);
        }

        /// <summary>
        /// Configファイルを保存する
        /// </summary>
        public void SaveXml()
        {
            // In quick mode the thickness buttons are not read and the stored thickness is left
            // unchanged.
            if (_mode)
            {
                int iWallThicknessDivPartitionPart = 0;
                if (this.rdoWallWidthFutoP.IsChecked == true)
                {
                    iWallThicknessDivPartitionPart = 0;
                }
                if (this.rdoWallWidthTyubutoP.IsChecked == true)
                {
                    iWallThicknessDivPartitionPart = 1;
                }
                if (this.rdoWallWidthTyuuP.IsChecked == true)
                {
                    iWallThicknessDivPartitionPart = 2;
                }
                XmlInstance.XmlConfig.SetDatumDecimal("WALL", "WallThickTypePartitionWall", iWallThicknessDivPartitionPart, "");
            }
            
            // The last checked button wins, and if none is checked the value is 0. These constants
            // must equal the case labels in LoadXml for the selection to survive a reload.
            int wallLineColorPartitionPart = 0;
            if (this.rdoColor1P.IsChecked == true)
            {
                wallLineColorPartitionPart = 0;
            }
            if (this.rdoColor2P.IsChecked == true)
            {
                wallLineColorPartitionPart = 5460819;
            }
            if (this.rdoColor3P.IsChecked == true)
            {
                wallLineColorPartitionPart = 10197915;
            }
            if (this.rdoColor4P.IsChecked == true)
            {
                wallLineColorPartitionPart = 12829635;
            }
            if (this.rdoColor5P.IsChecked == true)
            {
                wallLineColorPartitionPart = 14408667;
            }
            // In quick mode the colour skips the config and lives only in PaletteManager.
            if (_mode)
            {
                XmlInstance.XmlConfig.SetDatumDecimal("WALL", "WallLineColorPartitionWall", wallLineColorPartitionPart, "");
            }
            PaletteManager.WallLineColor_PartitionWall = wallLineColorPartitionPart;

            // The two flags are written in both modes, using whatever the checkboxes hold.
            int EtcLineColor = 0;
            if (this.chkKabeigai.IsChecked == true)
            {
                EtcLineColor = 1;
            }
            else
            {
                EtcLineColor = 0;
            }
            XmlInstance.XmlConfig.SetDatumDecimal("WALL", "WallEtcLineColor", EtcLineColor, "");

            int StrColor = 0;
            if (this.chkMojisyoku.IsChecked == true)
            {
                StrColor = 1;
            }
            else
            {
                StrColor = 0;
            }
            XmlInstance.XmlConfig.SetDatumDecimal("WALL", "WallStrColor", StrColor, "");

            // Runs even in quick mode, where it saves the two flags.
            XmlInstance.XmlConfig.SaveSettings("");
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                this.Close();
            }
        }

        /// <summary>
        /// Maps the clicked Border's name to its radio button, and any unrecognised name selects
        /// the first colour. Clicks from other buttons or from sources that are not a Border are
        /// ignored.
        /// </summary>
        private void btnColor_MouseDown(object sender, MouseButtonEventArgs e)
        {
            //左クリック
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                Border border = sender as Border;
                if (border != null)
                {
                    string name = border.Name;
                    switch (name)
                    {
                        case "btnColor1P":
                            this.rdoColor1P.IsChecked = true;
                            break;
                        case "btnColor2P":
                            this.rdoColor2P.IsChecked = true;
                            break;
                        case "btnColor3P":
                            this.rdoColor3P.IsChecked = true;
                            break;
                        case "btnColor4P":
                            this.rdoColor4P.IsChecked = true;
                            break;
                        case "btnColor5P":
                            this.rdoColor5P.IsChecked = true;
                            break;
                        default:
                            this.rdoColor1P.IsChecked = true;
                            break;
                    }
                    // Setting IsChecked on a button that is already checked raises no Checked
                    // event. For a click on the current colour, this branch is therefore what
                    // saves, notifies the page and closes the quick picker.
                    if (!_mode)
                    {
                        if (_load)
                        {
                            this.SaveXml();
                            this._page.ChangeConcreteMarkColor();
                            this.Close();
                        } 
                    }
                }
            }
        }

        /// <summary>
        /// In quick mode, once loaded, checking a colour commits immediately: the value goes into
        /// PaletteManager, the page is notified, and the window closes without setting
        /// DialogResult.
        /// </summary>
        private void rdoColor_Checked(object sender, RoutedEventArgs e)
        {
            if (!_mode)
            {
                if (_load)
                {
                    this.SaveXml();
                    this._page.ChangeConcreteMarkColor();
                    this.Close();
                }
            }
        }
    }
}
