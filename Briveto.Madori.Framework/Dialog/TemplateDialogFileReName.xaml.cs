/*
 * Renames either a library folder or a floor-plan entry, the entry being a base name whose .mzl
 * file and same-named companion files are renamed together. One constructor takes the folder and
 * the old name separately and the other splits a full path; both fill the fields that
 * Window_Loaded shows and btnYes_Click uses. btnYes_Click rejects names containing characters that
 * CommonFunction marks invalid and names that already exist, then renames, records the change
 * through _page.MakeMzrStackFile, and may start synchronization through _page. If a file rename
 * fails, the files already renamed are moved back.
 */
using Briveto.Madori.Common;
using System;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Input;

namespace Briveto.Madori.Framework.Dialog
{
    public partial class TemplateDialogFileReName : Window
    {
        #region field

        /// <summary>
        /// ロガー
        /// </summary>
        private static readonly log4net.ILog Log4net = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// MainPage
        /// </summary>
        private MainPage _page;

        /// <summary>
        /// パス
        /// </summary>
        private String _path = "";

        /// <summary>
        /// 旧ファイル名
        /// </summary>
        private String _oldName = "";

        /// <summary>
        /// ファイル名拡張子
        /// </summary>
        private String _fileExt = "";

        /// <summary>
        /// モード（DlgMode=trueフォルダ名変更。DlgMode=falseファイル名変更）
        /// </summary>
        private bool _DlgMode = true;
        #endregion

        /// <summary>
        /// 間取り名称変更
        /// </summary>
        /// <param name="page">MainPage</param>
        /// <param name="mode">変更モード(true:フォルダ変更,false:ファイル変更)</param>
        /// <param name="path">カレントパス</param>
        /// <param name="name">変更対象名称。拡張子なし</param>
        public TemplateDialogFileReName(MainPage page, Boolean mode, String path, String name)
        {
            Log4net.DebugFormat("{0} _fileName:{1}", MethodBase.GetCurrentMethod().Name, name);

            InitializeComponent();
            this._page = page;
            this._DlgMode = mode;
            /// フォルダパス
            this._path = path;
            /// 旧名称
            this._oldName = name;
        }

        /// <summary>
        /// Splits a full path into folder, base name and extension: lib\plan.MZL gives lib, plan
        /// and mzl, with the extension lowercased and its dot removed.
        /// </summary>
        public TemplateDialogFileReName(MainPage page, Boolean mode, String fullPath)
        {
            Log4net.DebugFormat("{0} _fileName:{1}", MethodBase.GetCurrentMethod().Name, fullPath);

            InitializeComponent();
            this._page = page;
            /// フォルダパス
            this._path = Path.GetDirectoryName(fullPath);
            /// 旧名称
            this._oldName = Path.GetFileNameWithoutExtension(fullPath);
            this._fileExt = Path.GetExtension(fullPath).ToLower().Replace(".", "");
            this._DlgMode = mode;
        }

        #region イベントメソッド

        /// <summary>
        /// ロード時処理
        /// </summary>
        /// <param name="sender">例外の発生したオブジェクト</param>
        /// <param name="e">イベントハンドラ</param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Log4net.DebugFormat("{0} _fileName:{1}", MethodBase.GetCurrentMethod().Name, this._oldName);

            if (this._DlgMode)
            {
                this.Title = "フォルダ名の変更";
                this.lbl1.Content = "現在のフォルダ名";
                this.lbl2.Content = "新しいフォルダ名";
            }
            else
            {
                this.Title = "間取り図面名の変更";
                this.lbl1.Content = "現在の間取り図面名";
                this.lbl2.Content = "新しい間取り図面名";
            }

            this.lblOldName.Text = this._oldName;
            // The new-name box starts out as the old name, so confirming without editing hits the
            // same-name check: in folder mode the old folder exists, and in file mode the old .mzl
            // exists.
            this.txtNewName.Text = this._oldName;

            this.txtNewName.Focus();
        }

        /// <summary>
        /// キーダウン時処理
        /// </summary>
        /// <param name="sender">例外の発生したオブジェクト</param>
        /// <param name="e">イベントハンドラ</param>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            Log4net.DebugFormat("{0} _fileName:{1}", MethodBase.GetCurrentMethod().Name, this._oldName);

            // Escape closes without setting DialogResult, so the caller's ShowDialog returns
            // false.
            if (e.Key == Key.Escape) this.Close();
        }

        /// <summary>
        /// キャンセル処理
        /// </summary>
        /// <param name="sender">例外の発生したオブジェクト</param>
        /// <param name="e">イベントハンドラ</param>
        private void btnNo_Click(object sender, RoutedEventArgs e)
        {
            Log4net.DebugFormat("{0} _fileName:{1}", MethodBase.GetCurrentMethod().Name, this._oldName);

            this.Close();
        }

        /// <summary>
        /// 変更処理
        /// </summary>
        /// <param name="sender">例外の発生したオブジェクト</param>
        /// <param name="e">イベントハンドラ</param>
        private void btnYes_Click(object sender, RoutedEventArgs e)
        {
            Log4net.DebugFormat("{0} _fileName:{1}", MethodBase.GetCurrentMethod().Name, this._oldName);

            ///変更後のファイル名にStringUnusableを含まないこと
            CommonFunction common = new CommonFunction();
            // Each character is tested on its own; an empty name has no characters and passes this
            // loop.
            foreach (char c in this.txtNewName.Text.ToCharArray())
            {
                if (common.IsInvalidLibraryFileNameChars(c.ToString()))
                {
                    CalsarixMessageDialog messageDialog = new CalsarixMessageDialog("利用できない文字が含まれています。", MessageBoxButton.OK, MessageBoxImage.Exclamation, "ＯＫ");
                    messageDialog.Owner = this;
                    messageDialog.ShowDialog();
                    return;
                }
            }

            ///任意フォルダ以下にフォルダ・ファイルが存在するなら、存在の確認
            if (this._DlgMode)
            {
                ///フォルダが同名でないこと
                string oldpath = Path.Combine(this._path, this._oldName);
                string newpath = Path.Combine(this._path, this.txtNewName.Text);
                // Only the new folder's existence is checked here. Whether the old folder exists
                // is left to Directory.Move, and any failure there lands in the catch.
                if (Directory.Exists(newpath))
                {
                    CalsarixMessageDialog messageDialog = new CalsarixMessageDialog("同じ名前が存在しています", MessageBoxButton.OK, MessageBoxImage.Exclamation, "ＯＫ");
                    messageDialog.Owner = this;
                    messageDialog.ShowDialog();
                    return;
                }

                Boolean isSucceed = true;
                try
                {
                    Log4net.DebugFormat("{0} Move 変更前:{1}", MethodBase.GetCurrentMethod().Name, oldpath);
                    Log4net.DebugFormat("{0} Move 変更後:{1}", MethodBase.GetCurrentMethod().Name, newpath);
                    Directory.Move(oldpath, newpath);
                }
                catch (Exception ex)
                {
                    isSucceed = false;
                    // A failed folder move is only logged at Fatal level: no message is shown, the
                    // status record and saved setting are skipped, and the dialog still closes
                    // with true below.
                    Log4net.FatalFormat("{0} フォルダ名変更失敗:{1}", MethodBase.GetCurrentMethod().Name, ex.ToString());
                }

                // On success the new folder path is stored as the TemplateDialog/LastLibraryName
                // setting and written out at once with SaveSettings.
                if (isSucceed)
                {
                    ///ステータスに登録 M10フォルダ名変更
                    _page.MakeMzrStackFile("M10", oldpath, newpath);
                    ///任意フォルダを記憶
                    XmlInstance.XmlConfig.SetDatumString("TemplateDialog", "LastLibraryName", newpath);
                    XmlInstance.XmlConfig.SaveSettings();
                }
            }
            else
            {
                ///ファイルが同名でないこと
                var srcfullpath = Path.Combine(this._path, this.txtNewName.Text) + ".mzl";
                // The .mzl file is checked for a name clash here; companion files are checked
                // after they are listed.
                if (File.Exists(srcfullpath))
                {
                    //同名がある場合
                    CalsarixMessageDialog messageDialog = new CalsarixMessageDialog("同じ名前が存在しています", MessageBoxButton.OK, MessageBoxImage.Exclamation, "ＯＫ");
                    messageDialog.Owner = this;
                    messageDialog.ShowDialog();
                    return;
                }


                // Companion files are listed after the .mzl check. Each one is checked for a clash
                // under the new name, in its own folder and with its own extension, before
                // anything moves, so a clash leaves every file untouched.
                String[] strExtendFiles = common.GetLibraryFiles(this._path, this._oldName);

                foreach (String checkpath in strExtendFiles)
                {
                    if (File.Exists(Path.Combine(Path.GetDirectoryName(checkpath), this.txtNewName.Text + Path.GetExtension(checkpath))))
                    {
                        CalsarixMessageDialog messageDialog = new CalsarixMessageDialog("同じ名前が存在しています", MessageBoxButton.OK, MessageBoxImage.Exclamation, "ＯＫ");
                        messageDialog.Owner = this;
                        messageDialog.ShowDialog();
                        return;
                    }
                }

                Boolean isSucceed = true;
                // movedCount counts the renamed files. Because files are renamed in array order,
                // they are always the first movedCount entries of strExtendFiles, and the rollback
                // depends on that.
                int movedCount = 0;
                foreach (String srcfilepath in strExtendFiles)
                {
                    string dir = Path.GetDirectoryName(srcfilepath);
                    string ext = Path.GetExtension(srcfilepath);
                    string name = this.txtNewName.Text + ext;
                    string path = Path.Combine(dir, name);

                    try
                    {
                        Log4net.DebugFormat("{0} 変更前:{1}", MethodBase.GetCurrentMethod().Name, srcfilepath);
                        Log4net.DebugFormat("{0} 変更後:{1}", MethodBase.GetCurrentMethod().Name, path);

                        File.Move(srcfilepath, path);
                        movedCount++;
                    }
                    catch (Exception ex)
                    {
                        isSucceed = false;
                        Log4net.FatalFormat("{0} ファイル名変更失敗:{1}", MethodBase.GetCurrentMethod().Name, ex.ToString());
                        // If the third of three files fails, movedCount is 2, so entries 0 and 1
                        // are moved back from the new name to their original paths. A failure here
                        // is logged and the remaining files are still tried.
                        for (int i = 0; i < movedCount; i++)
                        {
                            string movedpath = Path.Combine(Path.GetDirectoryName(strExtendFiles[i]), this.txtNewName.Text + Path.GetExtension(strExtendFiles[i]));
                            try
                            {
                                File.Move(movedpath, strExtendFiles[i]);
                            }
                            catch (Exception rex)
                            {
                                Log4net.FatalFormat("{0} ファイル名変更失敗:{1}", MethodBase.GetCurrentMethod().Name, rex.ToString());
                            }
                        }
                        // The loop stops at the first failure, so later files are not renamed, and
                        // isSucceed stays false so no status record is made.
                        break;
                    }
                }
                // The record uses the .mzl paths under the old and new names, though the companion
                // files were renamed too.
                if (isSucceed)
                {
                    ///ステータスに登録 M09ファイル名(拡張子を含まない)変更
                    String s = Path.Combine(this._path, this._oldName) + ".mzl";
                    String d = Path.Combine(this._path, this.txtNewName.Text) + ".mzl";
                    _page.MakeMzrStackFile("M09", s, d);
                }
            }

            // Sync starts when Share/RealSyanc is 1, the default when the setting is absent. Its
            // result and resID are not examined here, and the dialog then closes with true whether
            // or not the rename above went through.
            if ((int)XmlInstance.XmlConfig.GetDatumDecimal("Share", "RealSyanc", 1) == 1)
            {
                /// MZR連携
                Int32 resID;
                _page.MzrExecStart("", out resID);
            }

            this.DialogResult = true;
            this.Close();
        }
        #endregion
    }
}
