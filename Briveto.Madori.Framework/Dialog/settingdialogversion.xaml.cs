/*
 * Shows version and build values from the main page, a licence ID and date from command-line
 * parameters, and the lines of an optional Version.txt beside the executable. Hyperlinks open
 * through the shell. Clicking the image five times toggles Maintenance/DebugMenu in
 * XmlInstance.XmlConfig and shows or hides the page's debug toolbar and status bar grid.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Diagnostics;

using Briveto.Madori.Common;
using Briveto.Lib.XmlProfile;
using System.Windows.Navigation;
using Button = System.Windows.Controls.Button;
using System.Collections.Generic;

namespace Briveto.Madori.Framework.Dialog
{
    /// <summary>
    /// SettingDialogVersion.xaml の相互作用ロジック
    /// </summary>
    public partial class SettingDialogVersion : Window
    {
        /// <summary>
        /// Supplies the version table and the debug controls toggled by the image clicks.
        /// </summary>
        private MainPage _page;
        /// <summary>
        /// Image click counter; it is reset to 0 only after the fifth click.
        /// </summary>
        private int iDebugCount;

        /// <summary>
        /// コンストラクター
        /// </summary>
        /// <param name="page"></param>
        public SettingDialogVersion(MainPage page)
        {
            InitializeComponent();
            this._page = page;
        }

        /// <summary>
        /// 画面のロードイベントハンドラーです
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Row 0 of the page's version table is used; its items 7 and 6 fill the Ver and Bld
            // lines.
            List<List<string>> ver = this._page.GetVersions2();
            lblVersion.Content = string.Format("Ver {0}", ver[0][7]);
            lblVersion.Content = string.Format("Ver {0}\nBld {1}", ver[0][7],ver[0][6]);
            //ライセンス表示処理追加
            lvlLicenseID.Content = App.license ? App.GetCmdLineParam("/I") : "体験版";
            // The licence ID appears only when App.license is true, otherwise the trial label is
            // shown; the date stays blank unless /D was given.
            lvlLicenseDate.Content = App.IsCmdLineParam("/D") ? App.GetCmdLineParam("/D") : "";

            ((Label)lblVersion).Content = ((Label)lblVersion).Content + Environment.NewLine;
            // Version.txt is looked up in the startup folder and read with the system default
            // encoding; each line is appended followed by a newline.
            string CodeTitle = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, "Version.txt");
            if (System.IO.File.Exists(CodeTitle))
            {
                System.IO.StreamReader cs = new System.IO.StreamReader(CodeTitle, System.Text.Encoding.Default);
                string strbuf1 = string.Empty;
                while (cs.Peek() >= 0)
                {
                    strbuf1 = cs.ReadLine();
                    strbuf1.IndexOf("M:");
                    ((Label)lblVersion).Content = ((Label)lblVersion).Content + strbuf1 + Environment.NewLine;

                }
                cs.Close();
                // Trims the final newline. For example, "Ver 1\nBld 2\r\n" plus line "A" becomes
                // "Ver 1\nBld 2\r\nA\r\n" and is cut to "...A". With an empty file, only the
                // newline added before reading is removed.
                int lbl = ((Label)lblVersion).Content.ToString().LastIndexOf(Environment.NewLine);
                ((Label)lblVersion).Content = ((Label)lblVersion).Content.ToString().Substring(0, lbl);
            }

        }

        /// <summary>
        /// 画面のアンロードイベントハンドラーです
        /// </summary>
        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// ウィンドウのキーダウンイベントハンドラです
        /// </summary>
        private void Window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                this.Close();
            }
        }

        private void btnYes_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            this.Close();
        }

        /// <summary>
        /// ハイパーリンクのイベントハンドラです
        /// </summary>
        private void LinkLabel_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // Opens the link's absolute URI with the shell's default handler; Handled stops the
            // event from going further.
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            e.Handled = true;
        }

        private void image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // デバッグ用
            iDebugCount = iDebugCount + 1;

            // Only the fifth click acts; earlier clicks just count.
            if (iDebugCount == 5)
            {
                int boolDebug = (int)XmlInstance.XmlConfig.GetDatumDecimal("Maintenance", "DebugMenu", 0);
                // A stored 0 becomes 1 and any other value becomes 0, so only 0 or 1 is written
                // back.
                boolDebug = ((boolDebug == 0) ? 1 : 0);
                if (boolDebug == 0)
                {
                    CalsarixMessageDialog dlg = new CalsarixMessageDialog("デバッグモード：ＯＦＦ", MessageBoxButton.OK, MessageBoxImage.Asterisk, "ＯＫ");
                    dlg.Owner = (Window)this;
                    dlg.ShowDialog();
                    _page.Tbar_Dev.Visibility = System.Windows.Visibility.Hidden;  // デバッグ用
                    _page.statusbarGrid.Visibility = System.Windows.Visibility.Hidden;  // デバッグ用
                }
                else
                {
                    CalsarixMessageDialog dlg = new CalsarixMessageDialog("デバッグモード：ＯＮ", MessageBoxButton.OK, MessageBoxImage.Asterisk, "ＯＫ");
                    dlg.Owner = (Window)this;
                    dlg.ShowDialog();
                    _page.Tbar_Dev.Visibility = System.Windows.Visibility.Visible;  // デバッグ用
                    _page.statusbarGrid.Visibility = System.Windows.Visibility.Visible;  // デバッグ用
                }
                ((XmlProfile)XmlInstance.XmlConfig).SetDatumDecimal("Maintenance", "DebugMenu", boolDebug);
                // Restarting the count means another five clicks are needed to toggle the flag
                // back.
                iDebugCount = 0;
            }
        }


    }
}
