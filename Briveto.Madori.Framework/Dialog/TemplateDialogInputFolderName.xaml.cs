/*
 * Dialog that asks for a new folder name and creates that folder under the selected folder, or
 * under the system template root when no folder is selected. The constructor shows where the
 * folder will go. The Yes handler checks the name, creates the directory, records it as the last
 * library in the XML settings, calls the page's stack-file step and, when sharing is on, its
 * execution step. Callers read the entered text through GetName after the dialog closes.
 */
using Briveto.Lib.XmlProfile;
using Briveto.Madori.Common;
using System;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using log4net;


namespace Briveto.Madori.Framework.Dialog
{
    /// <summary>
    /// TemplateDialogInputFolderName.xaml の相互作用ロジック
    /// </summary>
    public partial class TemplateDialogInputFolderName : Window
    {
        #region ログ記録
        private static readonly ILog Log4net = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        #endregion ログ記録
        MainPage _page;

        /// <summary>
        /// Holds the text from the last Yes click; it is stored before validation, so it may be a
        /// name that was rejected.
        /// </summary>
        private string _InputName = "";
        private string _selectPath = "";

        public TemplateDialogInputFolderName(MainPage page, string selectPath)
        {
            Log4net.DebugFormat("{0}-selectPath:{1}", MethodBase.GetCurrentMethod().Name, selectPath);
            this.InitializeComponent();
            _page = page;
            _selectPath = selectPath;
            CalsarixSystemPath msp = new CalsarixSystemPath();
            string path = msp.GetSystemTemplate();
            // When this replacement leaves nothing, the selection is treated as the root, showing
            // "/" with the folder title; otherwise the remaining text is shown with the subfolder
            // title.
            string rePath = _page.RegexReplace(path, selectPath, "");
            if (rePath.Length == 0)
            {
                Title = "フォルダ追加";
                txtOldName.Text = "/";
            }
            else
            {
                Title = "サブフォルダ追加";
                txtOldName.Text = rePath;
            }
            txtNewName.Text = "";

        }

        void btnYes_Click(object sender, RoutedEventArgs e)
        {
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);

            _InputName = txtNewName.Text;

            CommonFunction cf = new CommonFunction();
            // Each character is checked on its own; the first invalid one shows a warning and
            // returns, which leaves the dialog open for correction.
            foreach (char c in txtNewName.Text.ToCharArray())
            {
                if (cf.IsInvalidLibraryFileNameChars(c.ToString()))
                {
                    CalsarixMessageDialog sdlg = new CalsarixMessageDialog("利用できない文字が含まれています。", MessageBoxButton.OK, MessageBoxImage.Warning, "ＯＫ");
                    sdlg.Owner = this;
                    sdlg.ShowDialog();
                    return;
                }
            }
            string path = "";
            if (_selectPath == "")
            {
                CalsarixSystemPath msp = new CalsarixSystemPath();
                path = msp.GetSystemTemplate();
                // Path.Combine with an empty name returns the parent itself, so an empty entry is
                // checked as the parent folder and, when that exists, is reported as a duplicate
                // below.
                path = Path.Combine(path, _InputName);
            }
            else
            {
                path = Path.Combine(_selectPath, _InputName);
            }
            if (Directory.Exists(path) == true)
            {
                CalsarixMessageDialog sdlg = new CalsarixMessageDialog("すでに同じ名前が存在しています", MessageBoxButton.OK, MessageBoxImage.Warning, "ＯＫ");
                sdlg.Owner = this;
                sdlg.ShowDialog();
                return;
            }
            try
            {
                Log4net.DebugFormat("{0}-CreateDirectory:{1}", MethodBase.GetCurrentMethod().Name, path);
                Directory.CreateDirectory(path);
                XmlInstance.XmlConfig.SetDatumString("TemplateDialog", "LastLibraryName", path);
                XmlInstance.XmlConfig.SaveSettings();
                _page.MakeMzrStackFile("M06", path);

                //設計資料共有対応
                int shareFlg = (int)XmlInstance.XmlConfig.GetDatumDecimal("Share", "RealSyanc", 1);
                // The Share/RealSyanc setting defaults to 1 when absent, so sharing runs unless it
                // is set to another value.
                if (shareFlg == 1)
                {
                    int ret;
                    _page.MzrExecStart("", out ret);
                }
            }
            catch (Exception ex)
            {
                CalsarixMessageDialog sdlg = new CalsarixMessageDialog(string.Format("フォルダ[{0}]が作成できませんでした。", path), MessageBoxButton.OK, MessageBoxImage.Error, "ＯＫ");
                sdlg.Owner = this;
                sdlg.ShowDialog();
                Log4net.FatalFormat("{0} - 作成失敗:[{1}]", MethodBase.GetCurrentMethod().Name, ex.ToString());
            }
            // Reached both after success and after a creation failure, so the caller sees
            // DialogResult true in both cases.
            DialogResult = true;
            Close();
        }

        public string GetName()
        {
            return _InputName;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            txtNewName.Focus();
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                Close();
            }
        }

        private void btnNo_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
