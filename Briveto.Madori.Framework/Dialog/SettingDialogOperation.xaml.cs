/*
 * Code-behind for a WPF settings window: it loads stored mode values from the shared XML config
 * into radio buttons and check boxes, and writes them back when the user confirms. Window_Loaded
 * calls LoadXml first and then records the initial state of two dock options in m_PanelShowPos and
 * m_PanelPosSave, so SaveXml can later tell whether they changed. The Yes handler saves, may
 * switch the first line of the startup file to ON, and, if any change set dialogCloseMessageShow,
 * offers to restart the application. Restoring defaults reads the config's Default values through
 * the same LoadXml path and only flags the restart prompt; nothing is persisted until the user
 * confirms with Yes. Data initialisation is different: it writes a flag and saves it immediately.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Briveto.Lib.XmlProfile;
using Briveto.Madori.Common;

namespace Briveto.Madori.Framework.Dialog
{
    /// <summary>
    /// SettingDialogOperation.xaml の相互作用ロジック
    /// </summary>
    public partial class SettingDialogOperation : Window
    {
        /// <summary>
        /// Class-wide logger; every handler and helper logs its own method name at debug level on
        /// entry.
        /// </summary>
        private static readonly log4net.ILog Log4net =
            log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Main page that owns this dialog; it becomes the restart prompt's owner and is refreshed
        /// through SetButtonChecked_Rooms when the dialog closes via Yes.
        /// </summary>
        private MainPage _page;
        /// <summary>
        /// Set when a change is made that needs a restart (some radio clicks, restoring defaults, a
        /// detected change in SaveXml, the data-init request); btnYes_Click shows the restart
        /// prompt only when it is true.
        /// </summary>
        private bool dialogCloseMessageShow;
        /// <summary>
        /// Snapshot of the dock parts position taken when the window loads: 0 for rdoBuhinShowPos1
        /// and 1 otherwise, using the same encoding SaveXml writes, so the two values can be
        /// compared directly.
        /// </summary>
        private int m_PanelShowPos;
        /// <summary>
        /// Snapshot of the panel position save mode taken at load: 1 for rdoPanelPosSaveMode1 and 0
        /// otherwise, matching the DockPanelSavePositionMode value SaveXml writes.
        /// </summary>
        private int m_PanelPosSave;

        /// <summary>
        /// File name of the startup file, joined to the system root; its first line holds OFF or
        /// another value that drives chkLoginGuiShow.
        /// </summary>
        private string CALSARIXSTART_MODULE = "CalsarixStart.dat";
        /// <summary>
        /// The three paths come from the system path helper in LoadXml rather than from the user,
        /// and SaveXml copies them into the System section unchanged.
        /// </summary>
        private string _MzrPath = "";
        private string _TemplatePath = "";
        private string _ImageSavePath = "";

        /// <summary>
        /// 
        /// </summary>
        /// <param name="page"></param>
        public SettingDialogOperation(MainPage page)
        {
            this.InitializeComponent();
            Log4net.DebugFormat("{0}", System.Reflection.MethodBase.GetCurrentMethod().Name);

            // Insert code required on object creation below this point.
            _page = page;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Log4net.DebugFormat("{0}", System.Reflection.MethodBase.GetCurrentMethod().Name);
            // LoadXml must run before the radio snapshots further down, otherwise m_PanelShowPos
            // and m_PanelPosSave would record the XAML defaults instead of the stored settings.
            LoadXml();

            string sPath = System.IO.Path.Combine(new CalsarixSystemPath().GetSystemRoot(), CALSARIXSTART_MODULE);

            if (System.IO.File.Exists(sPath) == true)
            {
                // The whole file is read into a list so that only the first line needs checking;
                // the file must have at least one line, because list[0] is indexed directly.
                var objReader = new System.IO.StreamReader(sPath, System.Text.Encoding.Default);
                var line = string.Empty;
                var list = new List<string>();
                while (objReader.Peek() >= 0)
                {
                    line = objReader.ReadLine();
                    list.Add(line);
                }
                objReader.Close();

                // An exact first line of OFF leaves the box unchecked and editable; any other
                // first line checks it and locks it, so the user cannot turn it off from here.
                if (list[0] == "OFF")
                {
                    chkLoginGuiShow.IsChecked = false;
                }
                else
                {
                    chkLoginGuiShow.IsChecked = true;
                    chkLoginGuiShow.IsEnabled = false;
                }
            }
            // Debug
            groupBox5.Visibility = Visibility.Collapsed;    // DockRoomsShowMode
            // Every debug group starts hidden and is shown again only when Maintenance/DebugMenu
            // is 1; SetPanelPosSaveMode separately controls whether groupBox5 is enabled.
            groupBox6.Visibility = Visibility.Collapsed;    // Language
            groupBox7.Visibility = Visibility.Collapsed;    // DataInit使用不可
            groupBox8.Visibility = Visibility.Collapsed;    // SelectElem
            groupBox9.Visibility = Visibility.Collapsed;    // DockAction
            groupBox10.Visibility = Visibility.Collapsed;    // ZoomInOutmMode

            if (XmlInstance.XmlConfig.GetDatumDecimal("Maintenance", "DebugMenu", 0) == 1)
            {
                groupBox5.Visibility = Visibility.Visible;
                groupBox6.Visibility = Visibility.Visible;
                groupBox7.Visibility = Visibility.Visible;
                groupBox8.Visibility = Visibility.Visible;
                groupBox9.Visibility = Visibility.Visible;
                groupBox10.Visibility = Visibility.Visible;
            }

            // When App.license is false, the parts menu group is hidden and the help-on-start box
            // is greyed out, but SaveXml still writes their current values.
            if (App.license == false)
            {
                // 部品メニューチェック
                groupBox1.Visibility = Visibility.Collapsed;
                chkRunHelpShow.IsEnabled = false;
            }

            // Snapshot taken after LoadXml has set the radios: a stored DockBuhinShowPos of 0
            // gives 0, and any other stored value gives 1.
            if ((bool) rdoBuhinShowPos1.IsChecked == true)
            {
                m_PanelShowPos = 0;
            }
            else
            {
                m_PanelShowPos = 1;
            }

            if ((bool) rdoPanelPosSaveMode1.IsChecked == true)
            {
                m_PanelPosSave = 1;
                
            }
            else
            {
                m_PanelPosSave = 0;
            }
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            Log4net.DebugFormat("{0}", System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            Log4net.DebugFormat("{0}", System.Reflection.MethodBase.GetCurrentMethod().Name);

            // Any result other than Cancel replaces the current inputs with the defaults; the
            // defaults stay in the controls only and are saved only if the user later presses Yes.
            var win = new CalsarixMessageDialog(this.Title + "の設定内容を標準に戻しますか？"
                                                                      , MessageBoxButton.OKCancel
                                                                      , MessageBoxImage.Question
                                                                      , "標準に戻す,戻さない");
            win.Owner = this;
            win.ShowDialog();
            if (win.GetDlgResult() == MessageBoxResult.Cancel)
            {
                return;
            }

            // 入力内容破棄
            LoadDefaultXml();
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnNo_Click(object sender, RoutedEventArgs e)
        {
            Log4net.DebugFormat("{0}", System.Reflection.MethodBase.GetCurrentMethod().Name);

            // キャンセルは何もせず閉じる
            this.Close();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnYes_Click(object sender, RoutedEventArgs e)
        {
            // Changes are saved before the startup file and the restart prompt are handled, so a
            // restart launched below already sees the new configuration.
            Log4net.DebugFormat("{0}", System.Reflection.MethodBase.GetCurrentMethod().Name);

            // パスとモードを設定して閉じる
            this.DialogResult = true;

            this.SaveXml();

            // 起動時操作画面を表示
            if ((bool)chkLoginGuiShow.IsChecked && System.IO.File.Exists(System.IO.Path.Combine(new CalsarixSystemPath().GetSystemRoot(), CALSARIXSTART_MODULE)))
            {
                string sPath = System.IO.Path.Combine(new CalsarixSystemPath().GetSystemRoot(), CALSARIXSTART_MODULE);
                var objReader = new System.IO.StreamReader(sPath, System.Text.Encoding.Default);
                var list = new List<string>();
                while (objReader.Peek() >= 0)
                {
                    var line = objReader.ReadLine();
                    list.Add(line);
                }
                objReader.Close();

                list[0] = "ON";

                // The append flag is false, so the file is truncated and rewritten from the list
                // that was read above.
                var objWrite = new StreamWriter(sPath, false);

                foreach (string li in list)
                {
                    objWrite.WriteLine(li);
                }
                objWrite.Close();
            }

            // 再起動が必要な変更がある場合は確認
            if (dialogCloseMessageShow)
            {
                var win = new CalsarixMessageDialog(
                    "設定の変更はCalsarix再起動後に有効となります。\n" +
                    "すぐにCalsarixを再起動しますか？\n" +
                    "※表示中の間取り図がある場合は破棄されます。",
                    MessageBoxButton.OKCancel, MessageBoxImage.Question, "作図画面に戻る,ＯＫ");
                // Windowは明示しないとオーナーが自動でPopupになって後ろに回りこまれる
                win.Owner = _page;
                win.ShowDialog();
                // Restart happens only when the message dialog returns true and reports Cancel;
                // any other outcome falls through to refreshing the page and closing.
                if (win.DialogResult == true && win.GetDlgResult() == MessageBoxResult.Cancel)
                {
                    var e2 = new CancelEventArgs();
                    if (e2.Cancel == false)
                    {
                        // Auto-backup files are cleared and App.mutex is closed before
                        // Application.Restart starts a new process, then Environment.Exit(0) ends
                        // this one immediately, so the lines after this block do not run in that
                        // case.
                        var ab = new AutoBackup();
                        ab.AutoBackupFileClern();
                        App.mutex.Close();
                        System.Windows.Forms.Application.Restart();
                        Environment.Exit(0);
                    }
                }
            }
            // Reached whenever no restart took place; the main page's rooms button is updated
            // before this dialog closes.
            _page.SetButtonChecked_Rooms();
            this.Close();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="userSetting"></param>
        private void LoadXml(bool userSetting = true)
        {
            // With userSetting true every mode comes from the user config; with false it comes
            // from XmlConfig.Default. For most modes a value of 0 selects the first radio and any
            // other value selects the second; for example, a stored DockBuhinShowPos of 3 checks
            // rdoBuhinShowPos2.
            Log4net.DebugFormat("{0}", System.Reflection.MethodBase.GetCurrentMethod().Name);

            // パス
            _MzrPath = new CalsarixSystemPath().GetSystemSaveMzr();
            _TemplatePath = new CalsarixSystemPath().GetSystemTemplate();
            _ImageSavePath = new CalsarixSystemPath().GetSystemSaveImg();

            // モード
            var mode = 0;
            if (userSetting)
            {
                mode = (int)XmlInstance.XmlConfig.GetDatumDecimal("Maintenance", "DockBuhinShowPos", 0);
            }
            else
            {
                mode = (int)XmlInstance.XmlConfig.Default.GetDatumDecimal("Maintenance", "DockBuhinShowPos", 0);
            }
            if (mode == 0)
            {
                rdoBuhinShowPos1.IsChecked = true;
            }
            else
            {
                rdoBuhinShowPos2.IsChecked = true;
            }

            mode = 0;
            if (userSetting)
            {
                mode = (int)XmlInstance.XmlConfig.GetDatumDecimal("Maintenance", "DockRoomsShowMode", 0);
            }
            else
            {
                mode = (int)XmlInstance.XmlConfig.Default.GetDatumDecimal("Maintenance", "DockRoomsShowMode", 0);
            }
            if (mode == 0)
            {
                rdoRoomsShowMode1.IsChecked = true;
            }
            else
            {
                rdoRoomsShowMode2.IsChecked = true;
            }
            mode = 0;
            if (userSetting)
            {
                mode = (int)XmlInstance.XmlConfig.GetDatumDecimal("Maintenance", "DockPanelSavePositionMode", 0);
            }
            else
            {
                mode = (int)XmlInstance.XmlConfig.Default.GetDatumDecimal("Maintenance", "DockPanelSavePositionMode", 0);
            }
            // This mode uses the opposite encoding: 1 selects rdoPanelPosSaveMode1 and any other
            // value, including the default 0, selects rdoPanelPosSaveMode2.
            if (mode == 1)
            {
                rdoPanelPosSaveMode1.IsChecked = true;
            }
            else
            {
                rdoPanelPosSaveMode2.IsChecked = true;
            }
            // Called so that groupBox5's enabled state follows the radio that was just set,
            // because setting IsChecked in code here is not handled by rdoPanelPosSaveMode_Click.
            SetPanelPosSaveMode();

            // 言語
            var lang = 0;
            if (userSetting)
            {
                lang = (int)XmlInstance.XmlConfig.GetDatumDecimal("FixdString", "DefaultLanguageIndex", 0);
            }
            else
            {
                lang = (int)XmlInstance.XmlConfig.Default.GetDatumDecimal("FixdString", "DefaultLanguageIndex", 0);
            }
            if (lang == 0)
            {
                rdoLanguage1.IsChecked = true;
            }
            else
            {
                rdoLanguage2.IsChecked = true;
            }
            var elem = 0;
            if (userSetting)
            {
                elem = (int)XmlInstance.XmlConfig.GetDatumDecimal("Maintenance", "SelectElemMode", 0);
            }
            else
            {
                elem = (int)XmlInstance.XmlConfig.Default.GetDatumDecimal("Maintenance", "SelectElemMode", 0);
            }
            if (elem == 0)
            {
                rdoSelectElemMode1.IsChecked = true;
            }
            else
            {
                rdoSelectElemMode2.IsChecked = true;
            }
            var gradi = 0;
            if (userSetting)
            {
                gradi = (int)XmlInstance.XmlConfig.GetDatumDecimal("FrameWork", "GradientBrush", 0);
            }
            else
            {
                gradi = (int)XmlInstance.XmlConfig.Default.GetDatumDecimal("FrameWork", "GradientBrush",0);
            }
            if (gradi == 0)
            {
                rdoGradientBrushMode1.IsChecked = true;
            }
            else
            {
                rdoGradientBrushMode2.IsChecked = true;
            }
            // 起動時にヘルプを開かない？
            int helpshow = 0;
            if (userSetting)
            {
                helpshow = (int)XmlInstance.XmlConfig.GetDatumDecimal("System", "RunHelpShow", 0);
            }
            else
            {
                helpshow = (int)XmlInstance.XmlConfig.Default.GetDatumDecimal("System", "RunHelpShow", 0);
            }
            if (helpshow == 0) //チェックなし
            {
                chkRunHelpShow.IsChecked = false;
            }
            else //チェックあり
            {
                chkRunHelpShow.IsChecked = true;
            }
            // The user value is read first and replaced by the default only when userSetting is
            // false. Only 0, 1 and 2 check a radio; any other value leaves the zoom radios as they
            // were.
            int zoomInOut = (int)XmlInstance.XmlConfig.GetDatumDecimal("System", "ZoomInOutMode", 0);
            if (userSetting == false)
            {
                zoomInOut = (int)XmlInstance.XmlConfig.Default.GetDatumDecimal("System", "ZoomInOutMode", 0);
            }
            if (zoomInOut == 0)
            {
                rdoZoomInOutmMode1.IsChecked = true;
            }
            if (zoomInOut == 1)
            {
                rdoZoomInOutmMode2.IsChecked = true;
            }
            if (zoomInOut == 2)
            {
                rdoZoomInOutmMode3.IsChecked = true;
            }

        }

        /// <summary>
        /// 
        /// </summary>
        private void LoadDefaultXml()
        {
            Log4net.DebugFormat("{0}", System.Reflection.MethodBase.GetCurrentMethod().Name);

            // Only the controls are reset; the restart flag is raised because the default values
            // may differ from the ones currently in force.
            this.LoadXml(false);
            dialogCloseMessageShow = true;
        }
        /// <summary>
        /// 
        /// </summary>
        public void SaveXml()
        {
            // Writes every control back to XmlConfig and calls SaveSettings once at the end. Only
            // the dock parts position and the panel position save mode are compared with the
            // load-time snapshots to decide whether docking layout data has to be reset.
            Log4net.DebugFormat("{0}", System.Reflection.MethodBase.GetCurrentMethod().Name);

            // パス
            XmlInstance.XmlConfig.SetDatumString("System", "SaveMzrPath", _MzrPath, "");
            XmlInstance.XmlConfig.SetDatumString("System", "TemplatePath", _TemplatePath, "");
            XmlInstance.XmlConfig.SetDatumString("System", "SaveImgPath", _ImageSavePath, "");

            // 変更があったか？
            bool changed = false;

            // モード
            var mode = 0;
            if ((bool) rdoBuhinShowPos1.IsChecked)
            {
                mode = 0;
            }
            else
            {
                mode = 1;
            }
            XmlInstance.XmlConfig.SetDatumDecimal("Maintenance", "DockBuhinShowPos", mode, "");
            // The comparison is against the value at window load, not against the last default
            // restore, so restoring defaults and then choosing the original value again counts as
            // no change.
            if (m_PanelShowPos != mode)
            {
                changed = true;
            }
            mode = 0;
            if ((bool)rdoRoomsShowMode1.IsChecked)
            {
                mode = 0;
            }
            else
            {
                mode = 1;
            }
            XmlInstance.XmlConfig.SetDatumDecimal("Maintenance", "DockRoomsShowMode", mode, "");

            mode = 0;
            // The value starts at 0 and becomes 1 only for rdoPanelPosSaveMode1, mirroring how
            // LoadXml reads it.
            if ((bool)rdoPanelPosSaveMode1.IsChecked)
            {
                mode = 1;
            }
            XmlInstance.XmlConfig.SetDatumDecimal("Maintenance", "DockPanelSavePositionMode", mode, "");
            if (m_PanelPosSave != mode)
            {
                changed = true;
            }

            // 言語
            var lang = 0;
            if ((bool)rdoLanguage1.IsChecked)
            {
                lang = 0;
            }
            else
            {
                lang = 1;
            }
            XmlInstance.XmlConfig.SetDatumDecimal("FixdString", "DefaultLanguageIndex", lang, "");

            var elem = 0;
            if ((bool)rdoSelectElemMode1.IsChecked)
            {
                elem = 0;
            }
            else
            {
                elem = 1;
            }
            XmlInstance.XmlConfig.SetDatumDecimal("Maintenance", "SelectElemMode", elem, "");
            var gradi = 0;
            if ((bool)rdoGradientBrushMode1.IsChecked)
            {
                gradi = 0;
            }
            else
            {
                gradi = 1;
            }
            XmlInstance.XmlConfig.SetDatumDecimal("FrameWork", "GradientBrush", gradi, "");

            // The gradient choice is also pushed to PaletteManager straight away, in addition to
            // being stored.
            PaletteManager.MainPalette_Gradation = gradi;

            // 起動時にヘルプを開かない？
            int helpshow = 0;
            if (chkRunHelpShow.IsChecked == false)
            {
                helpshow = 0;
            }
            else
            {
                helpshow = 1;
            }
            XmlInstance.XmlConfig.SetDatumDecimal("System", "RunHelpShow", helpshow, "");
            // When a tracked dock option changed, the saved InitXY of each palette window is
            // cleared: five fixed section names plus every SubPalette SectionName entry. For
            // example, two sub-palettes give seven sections whose InitXY is set to an empty
            // string.
            if (changed)
            {
                dialogCloseMessageShow = true;

                // 配置情報をリセット
                var l = new List<string>();
                l.Add("部屋作成");
                l.Add("下絵表示");
                l.Add("定型文字");
                l.Add("部品メニュー");
                l.Add("トレース");

                var count = XmlInstance.XmlPalette.GetItemsCount("SubPalette", "SectionName");
                for (int i = 0; i < count; i++)
                {
                    var nam = XmlInstance.XmlPalette.GetItemString("SubPalette", "SectionName", i, "");
                    l.Add(nam);
                }
                for (var i = 0; i < l.Count(); i++)
                {
                    XmlInstance.XmlConfig.SetDatumString(l[i], "InitXY", "", "");
                }
            }
            // The radios are tested in order and the last checked one wins; if none is checked the
            // stored value is 0.
            var zoomInOut = 0;
            if ((bool)rdoZoomInOutmMode1.IsChecked)
            {
                zoomInOut = 0;
            }
            if ((bool)rdoZoomInOutmMode2.IsChecked)
            {
                zoomInOut = 1;
            }
            if ((bool)rdoZoomInOutmMode3.IsChecked)
            {
                zoomInOut = 2;
            }
            XmlInstance.XmlConfig.SetDatumDecimal("System", "ZoomInOutMode", zoomInOut, "");
            // Persists every value set above in a single save.
            XmlInstance.XmlConfig.SaveSettings();
        }

    

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        private Color MakeColor()
        {
            // Shows a Windows Forms colour dialog and converts its ARGB colour to a WPF Color; if
            // the user does not confirm with OK, Colors.Black is returned.
            Log4net.DebugFormat("{0}", System.Reflection.MethodBase.GetCurrentMethod().Name);

            System.Windows.Forms.ColorDialog dialog1 = new System.Windows.Forms.ColorDialog();

            if (dialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                return Color.FromArgb(dialog1.Color.A, dialog1.Color.R, dialog1.Color.G, dialog1.Color.B);
            }
            return Colors.Black;
        }

        #region キー操作

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // Escape closes the window the same way as btnNo_Click, without saving.
            Log4net.DebugFormat("{0}", System.Reflection.MethodBase.GetCurrentMethod().Name);

            // ESCキー押下時
            if (e.Key == Key.Escape)
            {
                this.Close();
            }
        }


        #endregion

        #region データ初期化

        /// <summary>
        /// データ初期化
        /// </summary>
        private void btnDataInit_Click(object sender, RoutedEventArgs e)
        {
            // Unlike restoring defaults, only an explicit OK continues; the flag is saved to the
            // config at once, so closing this dialog afterwards with No or Escape still leaves it
            // set.
            var win = new CalsarixMessageDialog("ユーザ設定情報を初期化しますか？\nお気に入りなど全ての設定をインストール時に戻します。\n「はい」を押した後に取りやめる事はできません。",
                MessageBoxButton.OKCancel, MessageBoxImage.Question, "はい,いいえ");
            win.Owner = this;
            win.ShowDialog();
            if (win.GetDlgResult() != MessageBoxResult.OK)
            {
                return;
            }

            // DataInitに初期化フラグを立てる
            XmlInstance.XmlConfig.SetDatumDecimal("Maintenance", "DataInit", 1, "");
            XmlInstance.XmlConfig.SaveSettings();
            // Raising the flag makes the restart prompt appear if the user then closes the dialog
            // with Yes.
            dialogCloseMessageShow = true;
        }
        #endregion

        #region 設定項目変更

        private void rdoSelectElemMode_Click(object sender, RoutedEventArgs e)
        {
             
        }

        private void rdoLanguage_Click(object sender, RoutedEventArgs e)
        {
          
        }

        private void rdoGradientBrushMode_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Any click marks the dialog as needing a restart, even if the same option ends up
        /// selected again; SaveXml's snapshot comparison is a separate check that only controls the
        /// layout reset.
        /// </summary>
        private void rdoBuhinShowPos_Click(object sender, RoutedEventArgs e)
        {
            dialogCloseMessageShow = true;
        }

        private void rdoRoomsShowMode_Click(object sender, RoutedEventArgs e)
        {
            dialogCloseMessageShow = true;
        }
        /// <summary>
        /// Besides raising the restart flag, this updates groupBox5 straight away so its enabled
        /// state matches the new choice.
        /// </summary>
        private void rdoPanelPosSaveMode_Click(object sender, RoutedEventArgs e)
        {
            dialogCloseMessageShow = true;
            SetPanelPosSaveMode();
        }
        #endregion
        /// <summary>
        /// 
        /// </summary>
        private void SetPanelPosSaveMode()
        {
            // When panel positions are saved (rdoPanelPosSaveMode1), groupBox5 is disabled;
            // otherwise it is enabled. This changes only IsEnabled, so it does not affect whether
            // the debug groups are visible.
            if ((bool)rdoPanelPosSaveMode1.IsChecked)
            {
                this.groupBox5.IsEnabled = false;
            }
            else
            {
                this.groupBox5.IsEnabled = true;
            }
        }

        private void rdoZoomInOutmMode_Click(object sender, RoutedEventArgs e)
        {
        }
    }
}
