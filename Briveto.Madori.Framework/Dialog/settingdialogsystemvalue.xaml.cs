/*
 * Lets the user pick one of four fixed system background values, through radio buttons or
 * clickable swatches, and two message colours through a colour picker. Values are read from
 * XmlInstance.XmlConfig when the window loads and written back through SaveXml. Loading maps the
 * stored SystemBackColor to a radio button, and saving maps the checked button back to that value
 * plus a derived foreground value and an image folder name. A change of background choice, or a
 * reset to defaults, sets dialogCloseMessageShow, so OK then offers to restart the application.
 * Unloading saves again and pushes the chosen message colour onto the page's status bar text.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Briveto.Madori.Common;
using System.Reflection;
using System.Windows.Media;
using System.ComponentModel;
using System.Windows.Controls.Primitives;
using Button = System.Windows.Controls.Button;


namespace Briveto.Madori.Framework.Dialog
{
    /// <summary>
    /// System Value変更ダイアログ
    /// </summary>
    public partial class SettingDialogSystemValue : Window
    {
        /// <summary>
        /// One logger for the class; every handler logs its own method name at debug level.
        /// </summary>
        private static readonly log4net.ILog Log4net = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Page given to the constructor; its status bar text gets the message colour, and it owns
        /// the restart prompt.
        /// </summary>
        private MainPage _page;
        /// <summary>
        /// Set to true by a radio click, a swatch click or a reset, and read only in btnYes_Click;
        /// nothing here sets it back to false, so it stays set for the life of the window.
        /// </summary>
        private bool dialogCloseMessageShow = false;

        /// <summary>
        /// コンストラクター
        /// </summary>
        /// <param name="page"></param>
        public SettingDialogSystemValue(MainPage page)
        {
            InitializeComponent();
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);

            this._page = page;
        }

        /// <summary>
        /// 画面のロードイベントハンドラーです
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);

            LoadXml();   //  XML読み込み表示                      
            // The debug group keeps its XAML visibility unless Maintenance/DebugMenu is exactly 1,
            // which SettingDialogVersion toggles through five image clicks.
            int Debug = (int)XmlInstance.XmlConfig.GetDatumDecimal("Maintenance", "DebugMenu", 0);
            if (Debug == 1)
            {
                this.groupBox2.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// 画面のアンロードイベントハンドラーです
        /// </summary>
        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);

            // Unloaded runs on every close, including Escape and the close button, so settings are
            // saved even without OK; after OK, SaveXml runs a second time here.
            SaveXml();

            int clrHandle = 0;
            // Buttons 1 and 2 are the ones SaveXml files under "white", so bdrColor1 goes to
            // MessageColorWhite; for 3 and 4 ("black"), bdrColor2 goes to MessageColorBlack. The
            // chosen value also becomes the status bar foreground.
            if (rdoSystemColor1.IsChecked == true || rdoSystemColor2.IsChecked == true)
            {
                // Brush2ColorRef works from the brush's string form, and Colorref2Color below
                // turns the result back into a WPF Color.
                clrHandle = new ColorConvert().Brush2ColorRef(bdrColor1.Background.ToString());
                XmlInstance.XmlConfig.SetDatumDecimal("System", "MessageColorWhite", clrHandle);
            }
            else
            {
                clrHandle = new ColorConvert().Brush2ColorRef(bdrColor2.Background.ToString());
                XmlInstance.XmlConfig.SetDatumDecimal("System", "MessageColorBlack", clrHandle);
            }
            //ステータスバーのフォアカラー変更
            _page.statusTextBlock.Foreground =
                new SolidColorBrush(new ColorConvert().Colorref2Color(clrHandle));
        }

        /// <summary>
        /// 標準に戻すボタンのクリックイベントハンドラです
        /// </summary>
        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);

            CalsarixMessageDialog dlg = new CalsarixMessageDialog(Title + "の設定内容を標準に戻しますか？", MessageBoxButton.OKCancel, MessageBoxImage.Question, "標準に戻す,戻さない");
            dlg.Owner = this;
            dlg.ShowDialog();

            // Any result other than Cancel only resets the controls to the default set; the values
            // are written later by OK or by unloading.
            if (dlg.GetDlgResult() != MessageBoxResult.Cancel)
            {
                LoadDefaultXml();
            }
            else
            {
                return; ;
            }
        }

        /// <summary>
        /// 閉じるボタンのクリックイベントハンドラです
        /// </summary>
        private void btnNo_Click(object sender, RoutedEventArgs e)
        {
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);
            this.Close();
        }

        /// <summary>
        /// OKボタンのクリックイベントハンドラです
        /// </summary>
        private void btnYes_Click(object sender, RoutedEventArgs e)
        {
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);

            this.DialogResult = true;
            // Saving before the restart prompt means the settings are written before Restart and
            // Exit can end the process.
            SaveXml();
            if (dialogCloseMessageShow)
            {   //Close通知はする場合だけ
                CalsarixMessageDialog dlg = new CalsarixMessageDialog("設定の変更はCalsarix再起動後に有効となります。\nすぐにCalsarixを再起動しますか？\n※表示中の間取り図がある場合は破棄されます。", MessageBoxButton.OKCancel, MessageBoxImage.Question, "作図画面に戻る,ＯＫ");
                dlg.Owner = _page;
                dlg.ShowDialog();
                // Restart runs only when the prompt reports DialogResult true and GetDlgResult
                // returns Cancel; any other answer just closes this window.
                if (dlg.DialogResult == true && dlg.GetDlgResult() == MessageBoxResult.Cancel)
                {   //再起動
                    System.ComponentModel.CancelEventArgs exitArgs = new CancelEventArgs();
                    exitArgs.Cancel = false;
                    if (!exitArgs.Cancel)
                    {
                        // Clears auto-backup files and closes App.mutex, then the Windows Forms
                        // Application.Restart call starts a new instance; Environment.Exit(0) ends
                        // this process, so the Close below is not reached on this path.
                        new AutoBackup().AutoBackupFileClern();
                        App.mutex.Close();
                        System.Windows.Forms.Application.Restart();
                        System.Environment.Exit(0);
                    }
                }
            }
            this.Close();
        }
        
        /// <summary>
        /// 既存保存値の読込
        /// </summary>
        /// <param name="userSetting">Calsarix個別Config読込時true(Default)、標準セット読込時にfalseを設定</param>
        private void LoadXml(bool userSetting = true)
        {
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);

            //  システム背景色※グラデーション及び細かい背景設定は今回は無し
            int backColor = (int)XmlInstance.XmlConfig.GetDatumDecimal("System", "SystemBackColor", 4210752);  //***暫定処置***
            // With userSetting false, the user value read above is discarded and replaced by the
            // one from XmlConfig.Default, falling back to 4210752 when that key is absent.
            if (!userSetting)
            {
                backColor = (int)XmlInstance.XmlConfig.Default.GetDatumDecimal("System", "SystemBackColor", 4210752);  //***暫定処置***
            }

            // These case values are the same ones SaveXml writes for each button, so a saved
            // choice reloads onto the same button; any other stored value checks rdoSystemColor1.
            switch (backColor)
            {
                case 2500134:
                    rdoSystemColor1.IsChecked = true;
                    break;
                case 4210752:
                    rdoSystemColor2.IsChecked = true;
                    break;
                case 13158086:
                    rdoSystemColor3.IsChecked = true;
                    break;
                case 15263462:
                    rdoSystemColor4.IsChecked = true;
                    break;
                default:
                    rdoSystemColor1.IsChecked = true;
                    break;
            }

            //OK/NOボタン選択
            int clrHandle = (int)XmlInstance.XmlConfig.GetDatumDecimal("System", "MessageColorWhite", 16777215);
            if (!userSetting)
            {
                clrHandle = (int)XmlInstance.XmlConfig.Default.GetDatumDecimal("System", "MessageColorWhite", 16777215);  //***暫定処置***
            }
            // Each message colour defaults to 16777215 when absent. It is shown as a swatch
            // background, and SaveXml and Unloaded read that background back.
            bdrColor1.Background = new SolidColorBrush(new ColorConvert().Colorref2Color(clrHandle));
            clrHandle = (int)XmlInstance.XmlConfig.GetDatumDecimal("System", "MessageColorBlack", 16777215);
            if (!userSetting)
            {
                clrHandle = (int)XmlInstance.XmlConfig.Default.GetDatumDecimal("System", "MessageColorBlack", 16777215);  //***暫定処置***
            }
            bdrColor2.Background = new SolidColorBrush(new ColorConvert().Colorref2Color(clrHandle));
        }

        /// <summary>
        /// 標準セット
        /// </summary>
        private void LoadDefaultXml()
        {
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);

            // A reset counts as a change, so OK will offer the restart prompt.
            dialogCloseMessageShow = true;
            LoadXml(false);
        }

        /// <summary>
        /// 設定値の保存
        /// </summary>
        public void SaveXml()
        {
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);

            // Later ifs override earlier ones. If no button is checked, colorHandle stays 0 and
            // folderName stays empty, which takes the else branch below and writes 2500134 as the
            // foreground.
            int colorHandle = 0;
            string folderName = "";
            if (rdoSystemColor1.IsChecked == true) { colorHandle = 2500134; folderName = "white"; }
            if (rdoSystemColor2.IsChecked == true) { colorHandle = 4210752; folderName = "white"; }
            if (rdoSystemColor3.IsChecked == true) { colorHandle = 13158086; folderName = "black"; }
            if (rdoSystemColor4.IsChecked == true) { colorHandle = 15263462; folderName = "black"; }
            XmlInstance.XmlConfig.SetDatumString("System", "SystemBackColorImageFolderName", folderName);
            // The same background value is stored for both the system back colour and the tab
            // header back colour.
            XmlInstance.XmlConfig.SetDatumDecimal("System", "SystemBackColor", colorHandle);
            XmlInstance.XmlConfig.SetDatumDecimal("System", "SystemTabHeaderBackColor", colorHandle);

            // Foreground follows the group. For example, rdoSystemColor3 gives back 13158086,
            // folder "black", and fore 2500134 for both foreground keys, while buttons 1 and 2 get
            // fore 15263462.
            if (folderName == "white")
            {
                XmlInstance.XmlConfig.SetDatumDecimal("System", "SystemForeColor", 15263462);
                XmlInstance.XmlConfig.SetDatumDecimal("System", "SystemTabHeaderForeColor", 15263462);
            }
            else
            {
                XmlInstance.XmlConfig.SetDatumDecimal("System", "SystemForeColor", 2500134);
                XmlInstance.XmlConfig.SetDatumDecimal("System", "SystemTabHeaderForeColor", 2500134);
            }

            //OK/NOボタン選択            

            int clrHandle = new ColorConvert().Brush2ColorRef(bdrColor1.Background.ToString());
            XmlInstance.XmlConfig.SetDatumDecimal("System", "MessageColorWhite", clrHandle);
            clrHandle = new ColorConvert().Brush2ColorRef(bdrColor2.Background.ToString());
            XmlInstance.XmlConfig.SetDatumDecimal("System", "MessageColorBlack", clrHandle);

            // Persists the values set above in one call at the end.
            XmlInstance.XmlConfig.SaveSettings();
        }

        /// <summary>
        /// カラー表示用変換
        /// </summary>
        /// <returns></returns>
        private Color MakeColor()
        {
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);

            // Returns the picked colour including its alpha; if the picker is cancelled,
            // Colors.Black is returned.
            System.Windows.Forms.ColorDialog dlg = new System.Windows.Forms.ColorDialog();
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                return (Color.FromArgb(dlg.Color.A, dlg.Color.R, dlg.Color.G, dlg.Color.B));
            }
            return (Colors.Black);
        }

        /// <summary>
        /// ウィンドウのキーダウンイベントハンドラです
        /// </summary>
        private void Window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);

            if (e.Key == Key.Escape)
            {
                // Closing here still raises Unloaded, which saves the current control state.
                this.Close();
            }
        }

        /// <summary>
        /// アプリケーションTabControl色変更
        /// </summary>
        /// <returns></returns>
        private void SetTabCtlBrush()
        {
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);

            // Brushes are read from Application.Current.Resources by key when this runs, so the
            // resources must already hold the new brushes.
            foreach (object o in _page.DockPanelLayoutRoot.Items)
            {
                C1.WPF.Docking.C1DockTabControl tc = o as C1.WPF.Docking.C1DockTabControl;
                tc.Background = Application.Current.Resources["SystemBackColor"] as Brush;
                tc.MouseOverBrush = Application.Current.Resources["SystemTabMouseOverColor"] as Brush;
                tc.PressedBrush = Application.Current.Resources["SystemTabPushdColor"] as Brush;
                tc.HeaderBackground = Application.Current.Resources["SystemTabHeaderBackColor"] as Brush;
                tc.HeaderForeground = Application.Current.Resources["SystemTabHeaderForeColor"] as Brush;
            }
        }
        
        /// <summary>
        /// システム配色ラジオボタンのクリックイベント
        /// </summary>
        private void rdoSystemColor_Click(object sender, RoutedEventArgs e)
        {
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);

            // Only flags the change; the radio button handles its own checked state.
            dialogCloseMessageShow = true;
        }

        /// <summary>
        /// システム配色カラーボタンのクリックイベント
        /// </summary>
        private void btnSystemColor_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);

            // Reacts only to the left button on a Border; its Name selects the matching radio
            // button, and unknown names select rdoSystemColor1.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                Border b = sender as Border;
                if (b != null)
                {
                    // Flagged even when the swatch of the already checked button is clicked again.
                    dialogCloseMessageShow = true;
                    switch (b.Name)
                    {
                        case "btnSystemColor1":
                            rdoSystemColor1.IsChecked = true;
                            break;
                        case "btnSystemColor2":
                            rdoSystemColor2.IsChecked = true;
                            break;
                        case "btnSystemColor3":
                            rdoSystemColor3.IsChecked = true;
                            break;
                        case "btnSystemColor4":
                            rdoSystemColor4.IsChecked = true;
                            break;
                        default:
                            rdoSystemColor1.IsChecked = true;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// The picker starts from btnColor1's background, and its result is written to bdrColor1,
        /// the swatch that SaveXml reads.
        /// </summary>
        private void btnColor1_Click(object sender, RoutedEventArgs e)
        {
            ColorDialog cd = new ColorDialog();
            bdrColor1.Background = new SolidColorBrush(cd.ShowColorDialog(btnColor1.Background));
        }

        /// <summary>
        /// Same as above for the second message colour: the picker starts from btnColor2, and the
        /// result goes to bdrColor2.
        /// </summary>
        private void btnColor2_Click(object sender, RoutedEventArgs e)
        {
            ColorDialog cd = new ColorDialog();
            bdrColor2.Background = new SolidColorBrush(cd.ShowColorDialog(btnColor2.Background));
        }

    }
}
