/*
 * Lets the user pick a destination folder from a directory tree and then moves or copies a list of
 * floor-plan entries there, each entry being a base name whose .mzl file and same-named companion
 * files travel together. The constructor stores the page, the mode flag (true copies, false
 * moves), the source folder and the names. Window_Loaded sets the wording, the tree selection
 * handler keeps _sSelectDir current, and btnYes_Click does the work. That click checks that a
 * folder was picked, refuses a move into the source folder, enforces a per-folder and an overall
 * .mzl limit, transfers each entry, records each success through _page.MakeMzrStackFile, and may
 * then start synchronization through _page.
 */
using Briveto.Madori.Common;
using Briveto.Madori.Framework.Dialog.Command.Template.ViewModel;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Input;

namespace Briveto.Madori.Framework.Dialog
{
    public partial class TemplateDialogFileMove2 : Window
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
        /// 選択されたフォルダパス
        /// </summary>
        private String _sSelectDir = "";

        /// <summary>
        /// 移動元のフォルダパス
        /// </summary>
        private String _path = "";

        /// <summary>
        /// 移動定義ファイル名リスト
        /// </summary>
        private List<string> _lstFileName = new List<string>();

        /// <summary>
        /// 移動・複写モード（DlgMode=true複写。DlgMode=false移動）
        /// </summary>
        private bool _DlgMode = true;
        #endregion

        /// <summary>
        /// The names in lstFileName carry no extension: btnYes_Click appends ".mzl" and asks
        /// CommonFunction for each name's companion files. The list is kept by reference, not
        /// copied.
        /// </summary>
        public TemplateDialogFileMove2(MainPage page, Boolean mode, String path, List<string> lstFileName)
        {
            Log4net.DebugFormat("{0}", (MethodBase.GetCurrentMethod().Name));

            InitializeComponent();
            this._page = page;
            this._DlgMode = mode;
            this._path = path;
            this._lstFileName = lstFileName;
        }

        #region イベントメソッド

        /// <summary>
        /// ロード時処理
        /// </summary>
        /// <param name="sender">例外の発生したオブジェクト</param>
        /// <param name="e">イベントハンドラ</param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Log4net.DebugFormat("{0}", (MethodBase.GetCurrentMethod().Name));

            ///サンプル間取りを非表示
            ExplorerViewModel evm = new ExplorerViewModel();
            // SetIsSampleShow(false, ...) is called with the system template folder on a local
            // ExplorerViewModel, before the tree is given its own new instance below.
            evm.SetIsSampleShow(false, new CalsarixSystemPath().GetSystemTemplate());

            /// ディレクトリ取得
            treeView2.DataContext = new ExplorerViewModel();

            // Only the title and the confirm button's caption depend on the mode; the tree is the
            // same for copy and move.
            if (this._DlgMode)
            {
                this.Title = "コピー先を選択";
                this.btnYes.Content = "コピー";
            }
            else
            {
                this.Title = "移動先を選択";
                this.btnYes.Content = "移動";
            }
        }

        /// <summary>
        /// キーダウン時処理
        /// </summary>
        /// <param name="sender">例外の発生したオブジェクト</param>
        /// <param name="e">イベントハンドラ</param>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            Log4net.DebugFormat("{0}", (MethodBase.GetCurrentMethod().Name));

            // Closing without setting DialogResult makes the caller's ShowDialog return false, the
            // same as the cancel button.
            if (e.Key == Key.Escape) this.Close();
        }

        /// <summary>
        /// キャンセル処理
        /// </summary>
        /// <param name="sender">例外の発生したオブジェクト</param>
        /// <param name="e">イベントハンドラ</param>
        private void btnNo_Click(object sender, RoutedEventArgs e)
        {
            Log4net.DebugFormat("{0}", (MethodBase.GetCurrentMethod().Name));

            this.Close();
        }

        /// <summary>
        /// 移動処理
        /// </summary>
        /// <param name="sender">例外の発生したオブジェクト</param>
        /// <param name="e">イベントハンドラ</param>
        private void btnYes_Click(object sender, RoutedEventArgs e)
        {
            Log4net.DebugFormat("{0}", (MethodBase.GetCurrentMethod().Name));

            // _sSelectDir stays empty until the tree selection handler sees a drive or directory
            // node, so nothing is transferred until one is picked.
            if (this._sSelectDir.Length == 0)
            {
                string maessage = "";
                if (!this._DlgMode)
                    maessage = "移動先を指定してください";
                else
                    maessage = "コピー先を指定してください";
                CalsarixMessageDialog messageDialog = new CalsarixMessageDialog(maessage, MessageBoxButton.OK, MessageBoxImage.Exclamation, "ＯＫ");
                messageDialog.Owner = this;
                messageDialog.ShowDialog();
                return;
            }

            ///移動先と移動元が同一フォルダでないこと
            string oldPath = this._path;
            string newPath = this._sSelectDir;

            // Only a move into the source folder is refused; a copy into it goes ahead because the
            // copy branch below gives clashing names a numbered suffix. The two paths are compared
            // as exact strings.
            if (oldPath == newPath && !this._DlgMode)
            {
                CalsarixMessageDialog messageDialog = new CalsarixMessageDialog("同一フォルダは指定できません", MessageBoxButton.OK, MessageBoxImage.Exclamation, "ＯＫ");
                messageDialog.Owner = this;
                messageDialog.ShowDialog();
                return;
            }

            /// 移動先のファイル数が本来の上限値以下
            int maxfiles = (int)XmlInstance.XmlConfig.GetDatumDecimal("Share", "MaxFile", 100);
            String[] strFiles = System.IO.Directory.GetFiles(this._sSelectDir, "*.mzl");
            if (this._lstFileName.Count + strFiles.Count() > maxfiles)
            {
                CalsarixMessageDialog messageDialog = new CalsarixMessageDialog(string.Format("ひとつのライブラリ・フォルダに保存できる間取り図は{0}件です。\n件数を減らしてください。", maxfiles), MessageBoxButton.OK, MessageBoxImage.Exclamation, "ＯＫ");
                messageDialog.Owner = this;
                messageDialog.ShowDialog();
                return;
            }

            /// 全体のファイル数が上限値以下
            int cludmaxfiles = (this.Owner as TemplateDIalog)._CludSaveMaxNum;
            String[] mzlFiles = System.IO.Directory.GetFiles(new CalsarixSystemPath().GetSystemTemplate(), "*.mzl", SearchOption.AllDirectories);
            // The total counts .mzl files in every subfolder of the system template folder, plus
            // the selected ones, plus one. With a cap of 500 and 495 stored, 4 selected gives 500
            // and passes, while 5 gives 501 and is refused.
            if (this._lstFileName.Count + mzlFiles.Length + 1 > cludmaxfiles)
            {
                CalsarixMessageDialog messageDialog = new CalsarixMessageDialog(string.Format("全体で保存できる間取り図は{0}件です。\n件数を減らしてください。", cludmaxfiles), MessageBoxButton.OK, MessageBoxImage.Exclamation, "ＯＫ");
                messageDialog.Owner = this;
                messageDialog.ShowDialog();
                return;
            }

            var bOkOnlyFlg = true;
            // Each name is handled on its own: a skipped or failed name doesn't stop the loop, and
            // only names whose files all transferred get a status record.
            foreach (String TemplateName in this._lstFileName)
            {
                Log4net.DebugFormat("{0} 対象ファイル名:{1}", MethodBase.GetCurrentMethod().Name, TemplateName);

                var dstfilename = System.IO.Path.Combine(newPath, TemplateName) + ".mzl";

                if (!this._DlgMode)
                {
                    // In move mode, a destination path for which _page.IsChackOpenFile reports
                    // true is left alone, and the status bar names the skipped entry.
                    if (_page.IsChackOpenFile(dstfilename))
                    {
                        Log4net.DebugFormat("{0} 開いてるファイルは無視する:{1}", MethodBase.GetCurrentMethod().Name, dstfilename);
                        _page.SetStatusBarMessage(TemplateName + "は処理されていません");
                        continue;
                    }

                    /// 移動先に同名があれば「上書き保存」OK
                    if (File.Exists(dstfilename))
                    {
                        // bOkOnlyFlg is set true above and not changed in this loop, so every name
                        // clash asks separately. Any answer but OK skips that entry and leaves its
                        // source files in place.
                        if (bOkOnlyFlg)
                        {
                            var listDlg = new CalsarixMessageDialog(String.Format("移動先に同名のファイルが存在します。上書きしますか？\n\n{0}", dstfilename), MessageBoxButton.OKCancel, MessageBoxImage.Question, "はい,いいえ");
                            listDlg.Owner = this;
                            listDlg.ShowDialog();
                            if (listDlg.GetDlgResult() != MessageBoxResult.OK)
                            {
                                continue;
                            }
                        }
                    }
                    // From here dstfilename holds only a base name. In move mode the destination
                    // keeps the source name, and each companion file's path is built from its own
                    // name below.
                    dstfilename = TemplateName;
                }
                else
                {
                    // A copy never overwrites an existing .mzl; instead it searches for the first
                    // free numbered name.
                    if (File.Exists(dstfilename))
                    {
                        var rename = true;
                        var cnt = 1;
                        while (rename)
                        {
                            string noext = Path.GetFileNameWithoutExtension(dstfilename);
                            string ext = Path.GetExtension(dstfilename);
                            // noext is recomputed from the unchanged dstfilename on each pass, so
                            // only the counter grows. With plan.mzl and plan(1).mzl present, the
                            // tries are plan(1).mzl and then plan(2).mzl, and dstfilename becomes
                            // plan(2).
                            noext = noext + "(" + (cnt++) + ")";
                            var filename = noext + ext;
                            // Only the .mzl name is checked for being free; companion files copied
                            // under the chosen name replace any same-named files already there,
                            // through the delete below.
                            if (!File.Exists(Path.Combine(newPath, filename)))
                            {
                                dstfilename = noext;
                                rename = false;
                                Log4net.DebugFormat("{0} 新ファイル名生成:{1}", MethodBase.GetCurrentMethod().Name, dstfilename);
                            }
                        }
                    }
                    else
                        dstfilename = TemplateName;
                }

                /// 間取り本体以外のファイルを検索
                // Collects the plan file and its companion files that share the same base name,
                // for example plan.mzl and plan.png, so they all travel together.
                String[] strExtendFiles = new CommonFunction().GetLibraryFiles(oldPath, TemplateName);

                // bRslt records whether every file of this entry transferred. One failure keeps
                // the entry out of the status record, but the remaining files are still tried.
                var bRslt = true;
                foreach (String srcfilepath in strExtendFiles)
                {
                    //移動先にファイルがあるなら削除
                    Log4net.DebugFormat("{0} oldFilePath:{1}", MethodBase.GetCurrentMethod().Name, srcfilepath);

                    var noextName = System.IO.Path.GetFileNameWithoutExtension(srcfilepath) ;
                    var extName = System.IO.Path.GetExtension(srcfilepath) ;
                    var dstfilepath = "";
                    // A move uses each source file's own base name, while a copy uses the chosen
                    // base name, so plan.png copied as plan(2) lands as plan(2).png.
                    if (!this._DlgMode)
                        dstfilepath = System.IO.Path.Combine(newPath, noextName) + extName;
                    else
                        dstfilepath = System.IO.Path.Combine(newPath, dstfilename) + extName;
                    try
                    {
                        // An existing destination file is deleted first because File.Move throws
                        // when the target already exists; the copy also passes overwrite true.
                        if (File.Exists(dstfilepath))
                        {
                            Log4net.DebugFormat("{0} Delete:{1}", MethodBase.GetCurrentMethod().Name, dstfilepath);
                            File.Delete(dstfilepath);
                        }

                        Log4net.DebugFormat("{0} 移動・コピー元:{1}", MethodBase.GetCurrentMethod().Name, srcfilepath);
                        Log4net.DebugFormat("{0} 移動・コピー先:{1}", MethodBase.GetCurrentMethod().Name, dstfilepath);

                        if (!this._DlgMode)
                            File.Move(srcfilepath, dstfilepath);
                        else
                            File.Copy(srcfilepath, dstfilepath, true);
                    }
                    catch (Exception ex)
                    {
                        // The full exception text is shown to the user, in one dialog per failed
                        // file.
                        bRslt = false;
                        CalsarixMessageDialog messageDialog = new CalsarixMessageDialog(ex.ToString(), MessageBoxButton.OK, MessageBoxImage.Error, "ＯＫ");
                        messageDialog.Owner = this;
                        messageDialog.ShowDialog();
                    }
                }

                // The status record always uses the entry's .mzl paths. A move passes source and
                // destination, while a copy passes only the destination.
                if (bRslt)
                {
                    ///ステータスに登録 M09移動、M01登録
                    String s = System.IO.Path.Combine(oldPath, TemplateName) + ".mzl";
                    String d = System.IO.Path.Combine(newPath, dstfilename) + ".mzl";

                    Log4net.DebugFormat("{0} srcfilepath:{1}", MethodBase.GetCurrentMethod().Name, s);
                    Log4net.DebugFormat("{0} dstfilepath:{1}", MethodBase.GetCurrentMethod().Name, d);

                    if (!this._DlgMode)
                        _page.MakeMzrStackFile("M09", s, d);
                    else
                        _page.MakeMzrStackFile("M01", d, "");
                }
            }

            // Sync runs once, after all entries, when the Share/RealSyanc setting is 1, which is
            // also the default when the setting is absent.
            if ((int)XmlInstance.XmlConfig.GetDatumDecimal("Share", "RealSyanc", 1) == 1)
            {
                /// MZR連携
                Int32 resID;
                // On success the owner's p_Exited is called directly with null arguments; on
                // failure resID is put into the message shown.
                if (_page.MzrExecStart("", out resID))
                {
                    ///プロセス終了を検知してMZファイル情報書き出し、LOG出力
                    TemplateDIalog parent = this.Owner as TemplateDIalog;
                    if (parent != null)
                        parent.p_Exited(null, null);
                }
                else
                {
                    var listDlg = new CalsarixMessageDialog("同期処理に失敗しました。(code=" + resID + "]", MessageBoxButton.OK, MessageBoxImage.Exclamation, "ＯＫ");
                    listDlg.Owner = this;
                    listDlg.ShowDialog();
                }
            }

            // This is reached after the loop however many entries were skipped or failed, so the
            // caller's ShowDialog returns true once the checks above have passed.
            this.DialogResult = true;
            this.Close();
        }

        private void treeView2_SelectedDirectoryChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            Log4net.DebugFormat("{0}", (MethodBase.GetCurrentMethod().Name));

            // The node is matched by its runtime type name. Any other selected object leaves
            // selectPath empty, which clears _sSelectDir.
            object select = treeView2.SelectedItem;

            if (select == null)
                return;

            string selectPath = "";
            string selectName = "";
            if (select.GetType().Name == "DriveNodeViewModel")
            {
                DriveNodeViewModel nm = (treeView2.SelectedItem as DriveNodeViewModel);
                selectPath = nm.FullPath;
                selectName = nm.Name;
            }
            else if (select.GetType().Name == "DirectoryNodeViewModel")
            {
                DirectoryNodeViewModel dnm = (treeView2.SelectedItem as DirectoryNodeViewModel);
                selectPath = dnm.FullPath;
                selectName = dnm.Name;
            }

            this._sSelectDir = selectPath;
        }
        #endregion
    }
}
