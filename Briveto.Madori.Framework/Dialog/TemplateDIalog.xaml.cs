/*
 * Lets the user browse a tree of library folders under the system template path, or under the
 * sample path while chkSampleShow is checked, list the floor-plan files of the chosen folder, and
 * open, save, rename, move, copy, delete, convert or preview them. Selecting a tree node sets
 * _sSelectDir, stores it in the XML settings and rebuilds the file list. Most edits end with
 * ReMakeTreeView, which rebuilds the tree and reselects the folder stored in those settings. Saves
 * and deletions also call MakeMzrStackFile with an operation code and, when RealSyanc is 1,
 * MzrExecStart on the page; p_Exited then reads the result back into the count label. The caller
 * reads the outcome through DialogResult, GetSelectData and GetSelectDir.
 */
using log4net;
using System;
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Briveto.Madori.Common;
using Briveto.Madori.Framework;
using System.Diagnostics;
using System.Linq;
using System.IO.Compression;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;

namespace Briveto.Madori.Framework.Dialog
{
    /// <summary>
    /// TemplateDIalog.xaml の相互作用ロジック
    /// </summary>
    public partial class TemplateDIalog : Window
    {
        private static readonly ILog Log4net = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        //----------------------------------------------

        public int _CludSaveMaxNum = 65535;   //クラウドに存在するマイ間取り最大枚数

        /// <summary>
        /// Set by the constructor. True shows the open button and the sample checkbox; false shows
        /// the save button and the name box. It also decides the window title and whether listBox1
        /// double-clicks open a preview.
        /// </summary>
        private bool _bFileOpen = true;             //ファイルを開く保存
        /// <summary>
        /// Full path of the folder chosen in the tree, taken from the node's Tag. The list rebuild,
        /// save, folder create, delete, rename and info handlers all read it. It is empty until a
        /// folder is selected and again after btnNo_Click.
        /// </summary>
        private string _sSelectDir = "";            //選択フォルダ

        /// <summary>
        /// 検索機能のデータに使用
        /// </summary>
        public class t_Search
        {
            /// <summary>
            /// IsSearchMatch looks for this as a substring of the file name without extension; null
            /// or empty means no name filter.
            /// </summary>
            public string _zumenName;          //図面名
            /// <summary>
            /// Start of the creation-date range. The S and E pairs are parsed with
            /// DateTime.TryParse in IsDateInRange, and a value that does not parse leaves that side
            /// of the range open.
            /// </summary>
            public string _createDateS;   //作成日時
            public string _createDateE;   //作成日時
            /// <summary>
            /// IsSearchMatch compares this for exact equality with the file's creator; null or
            /// empty means no filter.
            /// </summary>
            public string _createUser;         //作成者
            public string _updateDateS;   //更新日時
            public string _updateDateE;   //更新日時
            public string _updateUser;         //更新者
        }

        /// <summary>
        /// Returns "" after a cancel through btnNo_Click.
        /// </summary>
        public string GetSelectDir()
        {
            return _sSelectDir;
        }
        /// <summary>
        /// The file picked by btnOpen_Click, or null after btnNo_Click. Selection changes overwrite
        /// it too, so after any other way of closing it holds the last selected item.
        /// </summary>
        public TemplateDialogModelFile GetSelectData()
        {
            return _tdm;
        }
        /// <summary>
        /// 0 turns off the cloud features: the count label, CyneNoM13, p_Exited and the refresh
        /// menu entry. Window_Loaded reads it from Share/Mode, with a default of 1.
        /// </summary>
        public int _SyncMode = 0;
        //================================================================
        public bool _fileShowLock = false;
        /// <summary>
        /// IsSearchMatch reads this filter on every list rebuild; setting it to null turns
        /// filtering off.
        /// </summary>
        public t_Search _Search = new t_Search();

        //================================================================

        #region　TreeView
        private TemplateDialogModelFile _tdm;
        /// <summary>
        /// Owner page, used for open-file checks, saving, the stack file and sync runs. Nothing
        /// here checks it for null, so the constructor must receive a page.
        /// </summary>
        MainPage _page; 
        /// <summary>
        /// bFileOpen defaults to open mode. The mode is only stored here; Window_Loaded applies it
        /// to the controls.
        /// </summary>
        public TemplateDIalog(MainPage page,bool bFileOpen = true)
        {
            InitializeComponent();
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);

            _page = page;
            _bFileOpen = bFileOpen;

        }
        public string treeView1_SelectedImagePath { get; set; }

      
        /// <summary>
        /// ReMakeTreeView clears this while Init rebuilds the tree and sets it again before the
        /// folder is reselected.
        /// </summary>
        public bool _load = false;
        /// <summary>
        /// Rebuilds the top level of the tree from the direct subfolders of the template root, or
        /// of the sample root when chkSampleShow is checked. Deeper levels load lazily in
        /// treeView1_folder_Expanded.
        /// </summary>
        private void MakeFolder()
        {
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);

            string s = new CalsarixSystemPath().GetSystemTemplate();
            if (chkSampleShow.IsChecked == true)
            { 
                s = new CalsarixSystemPath().GetSystemTemplateSample();
            }
            string[] sFolderList = Directory.GetDirectories(s);
            treeView1.Items.Clear();

            // フォルダツリービューにフォルダ一覧を追加していく
            foreach (String sFolder in sFolderList)
            {
                //フォルダ名
                String sFolderName = Path.GetFileName(sFolder);

                //最初に作成するフォルダ
                TreeViewItem tvi = new TreeViewItem();
                tvi.Header = sFolderName;
                // The Tag holds the full path. Selection, lazy loading and path matching all read
                // the path from here, never from the Header.
                tvi.Tag = sFolder;
                tvi.FontWeight = FontWeights.Normal;

                // 子フォルダの存在を作成するためダミーノードを追加
                tvi.Items.Add(treeView1_dummyNode);
                // The handler is attached before IsExpanded is set below. So a folder with no
                // subfolders runs it at once, loses its dummy node and shows no expander arrow.
                tvi.Expanded += treeView1_folder_Expanded;

                // ツリービューにひとつめのフォルダを追加
                treeView1.Items.Add(tvi);

                //子にフォルダがなければ、フォルダを開く
                if (Directory.GetDirectories(sFolder).Length == 0)
                { tvi.IsExpanded = true; }
            }
        }
        /// <summary>
        /// A null object used as a marker: a node that holds exactly one child equal to it has not
        /// been loaded yet.
        /// </summary>
        private object treeView1_dummyNode = null;
        /// <summary>
        /// Loads a node's child folders the first time it is expanded. Expanded is a bubbling
        /// routed event, so a child's expansion also reaches its ancestors' handlers. The
        /// one-dummy-child test turns those calls, and any later re-expansion, into no-ops.
        /// </summary>
        void treeView1_folder_Expanded(object sender, RoutedEventArgs e)
        {
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);

            TreeViewItem item = (TreeViewItem)sender;

            // アイテムにダミーノードがあり
            if (item.Items.Count == 1 && item.Items[0] == treeView1_dummyNode)
            {
                // ダミーノードを削除
                item.Items.Clear();

                // If a folder cannot be listed, the exception is dropped and the node keeps only
                // the children added before the failure, or none.
                try
                {
                    // フォルダをItemに追加
                    foreach (String dir in Directory.GetDirectories(item.Tag.ToString()))
                    {
                        // The folder name is the text after the last backslash; for example
                        // "...\ライブラリ01\Sub" gives "Sub".
                        String sDir = dir.Substring((dir.LastIndexOf("\\") + 1));

                        TreeViewItem subitem = new TreeViewItem();
                        subitem.Header = sDir;
                        subitem.Tag = dir;
                        subitem.FontWeight = FontWeights.Normal;
                        subitem.Items.Add(treeView1_dummyNode);
                        subitem.Expanded += treeView1_folder_Expanded;
                        // As at the top level, a subfolder with no children of its own is expanded
                        // right away so its dummy node is cleared.
                        item.Items.Add(subitem);

                        //サブフォルダ配下にフォルダがなければ、サブフォルダを開く
                        if (Directory.GetDirectories(dir).Length == 0)
                        { subitem.IsExpanded = true; }
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        #endregion

        /// <summary>
        /// Runs when a node is selected, including the selections that treeView1_SelectFolder makes
        /// during ReMakeTreeView. The path is stored under a separate key for sample mode and
        /// normal mode, so each mode reopens at its own last folder. The settings are written to
        /// disk at once.
        /// </summary>
        private void treeView1_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);

            var item = (TreeViewItem)((BindableSelectedItemTreeView)sender).SelectedItem;
            // The selection becomes null when MakeFolder clears the tree; that case is ignored.
            if (item == null) return;
            _sSelectDir = item.Tag.ToString();
            if (chkSampleShow.IsChecked == true)
            {
                XmlInstance.XmlConfig.SetDatumString("TemplateDialog", "LastSampleLibraryName", _sSelectDir);
            }
            else
            {
                XmlInstance.XmlConfig.SetDatumString("TemplateDialog", "LastLibraryName", _sSelectDir);
            }
            XmlInstance.XmlConfig.SaveSettings();

            Log4net.DebugFormat("{0} _sSelectDir:{1}", MethodBase.GetCurrentMethod().Name, _sSelectDir);
            ListView_ListReMake();
            Log4net.DebugFormat("{0} end", MethodBase.GetCurrentMethod().Name);
        }
        /// <summary>
        /// Asks TemplateDialogModel for the files of _sSelectDir, filtered by the quick-search
        /// text. Files that pass IsSearchMatch are added to whichever list GetViewCtrl returns. All
        /// four lists are cleared first, but only the active one is filled, which is why
        /// Viewmode_Checked calls this again.
        /// </summary>
        private void ListView_ListReMake()
        {
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);
            Log4net.DebugFormat("{0} TemplateDialogModel ST", MethodBase.GetCurrentMethod().Name);
            Log4net.DebugFormat("{0} TemplateDialogModel _sSelectDir:{1}", MethodBase.GetCurrentMethod().Name, _sSelectDir);
            Log4net.DebugFormat("{0} TemplateDialogModel App.license:{1}", MethodBase.GetCurrentMethod().Name, App.license);
            TemplateDialogModel TDM = new TemplateDialogModel(
                _sSelectDir,
                GetViewNoMode(), 
                txtViewSearch.Text,
                App.license
            );
            Log4net.DebugFormat("{0} TemplateDialogModel ED", MethodBase.GetCurrentMethod().Name);
            fileListDetail.Items.Clear();
            fileListBig.Items.Clear();
            fileListNormal.Items.Clear();
            fileListSmall.Items.Clear();

            // Both counters are reset. fileCount is updated for each file added, so it stays empty
            // when no file is added.
            fileCount.Content = fileCountSelect.Content = "";

            long cnt = 0;
            Log4net.DebugFormat("{0} debug1", MethodBase.GetCurrentMethod().Name);

            long fileStep = (long)XmlInstance.XmlConfig.GetDatumDecimal("Share", "FileStep", 10);
            if (TDM.Files != null)
            {
                // A wait cursor plus DoEvents makes the cursor change appear before the fill,
                // which runs on the UI thread.
                GuiLock(true, true);
                _fileShowLock = true;
                ListView ViewCtrl = GetViewCtrl();
                foreach (TemplateDialogModelFile file in TDM.Files)
                {
                    // While the search window's criteria are set, files that do not match them are
                    // left out.
                    if (!IsSearchMatch(file)) continue;
                    Log4net.DebugFormat("{0} file:{1}", MethodBase.GetCurrentMethod().Name , file.m_FilePath);
                    ViewCtrl.Items.Add(file);
                    // Counts only files that passed the filter; for example, 30 files with 4
                    // matching leaves "4 個の項目".
                    fileCount.Content = string.Format("{0} 個の項目", ++cnt);

                }
                _fileShowLock = false;
                GuiLock(false, false);

            }
            Log4net.DebugFormat("{0} end", MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Whether the file meets the search window's criteria (_Search): its name contains 図面名,
        /// its creator and updater equal 作成者 and 更新者, and its dates lie within the given
        /// ranges. An empty criterion, or no _Search at all, matches every file.
        /// </summary>
        private bool IsSearchMatch(TemplateDialogModelFile file)
        {
            // && binds tighter than ||, so this reads as "no _Search at all, or every criterion
            // holds". For example, _zumenName "洋室" matches a file whose name without extension
            // contains "洋室" anywhere.
            return _Search == null
                || (string.IsNullOrEmpty(_Search._zumenName) || file.m_FileNameNoExt.IndexOf(_Search._zumenName) >= 0)
                && (string.IsNullOrEmpty(_Search._createUser) || file.m_CreateUser == _Search._createUser)
                && (string.IsNullOrEmpty(_Search._updateUser) || file.m_UpdateUser == _Search._updateUser)
                && IsDateInRange(file.m_CreateDate, _Search._createDateS, _Search._createDateE)
                && IsDateInRange(file.m_UpdateDate, _Search._updateDateS, _Search._updateDateE);
        }

        /// <summary>
        /// Each bound counts only if it parses. When a bound parses, the file date must also parse
        /// and lie on the correct side of it, compared by calendar day only. A file stamped late on
        /// the end day still matches because times are dropped. An unparsable file date fails any
        /// bound that parses.
        /// </summary>
        private bool IsDateInRange(string date, string start, string end)
        {
            DateTime d, s, e;
            bool hasDate = DateTime.TryParse(date, out d);
            return (!DateTime.TryParse(start, out s) || hasDate && d.Date >= s.Date)
                && (!DateTime.TryParse(end, out e) || hasDate && d.Date <= e.Date);
        }

        /// <summary>
        /// Selects the node whose path equals path, ignoring case. It expands each top-level node
        /// whose path is contained in path and descends through treeView1_SelectFolderSub. An empty
        /// path selects the first top-level folder.
        /// </summary>
        private void treeView1_SelectFolder(string path)
        {
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);

            for (var i = 0; i < treeView1.Items.Count; i++)
            {
                // The items are TreeViewItem objects themselves, so ContainerFromItem returns the
                // same object.
                var item = (TreeViewItem)treeView1.ItemContainerGenerator.ContainerFromItem(treeView1.Items[i]);
                string s = item.Tag as string;
                // This check sits inside the loop, so it only fires when at least one top-level
                // folder exists; an empty tree gets no selection.
                if (path == "")	//スタートは必ず
                {
                    item.IsSelected = true;
                    return;
                }
                if (path.ToUpper().CompareTo(s.ToUpper()) == 0)
                {
                    item.IsSelected = true;
                    return;
                }
                // Ancestors are found by substring: "...\ライブラリ01\A" contains "...\ライブラリ01", so
                // that node is expanded and searched.
                if (path.ToUpper().Contains(s.ToUpper()) == true)
                {
                    // Expanding runs treeView1_folder_Expanded, which puts the real children in
                    // place before the count check and the recursion.
                    item.IsExpanded = true;
                    if (item.Items.Count < 1) continue;
                    treeView1_SelectFolderSub(item, path);

                }
            }
        }

        /// <summary>
        /// The same matching one level down, recursing through the children it expands. A match is
        /// also given keyboard focus.
        /// </summary>
        private void treeView1_SelectFolderSub(TreeViewItem items, string path)
        {
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);

            for (var i = 0; i < items.Items.Count; i++)
            {
                var item = (TreeViewItem)items.Items[i];
                var s = item.Tag as string;
                if (path.ToUpper().CompareTo(s.ToUpper()) == 0)
                {
                    item.IsSelected = true;
                    item.Focus();
                    return;
                }
                if (path.ToUpper().Contains(s.ToUpper()) == true)
                {
                    item.IsExpanded = true;
                    if (item.Items.Count < 1) continue;
                    treeView1_SelectFolderSub(item, path);

                }
            }
        }
        /// <summary>
        /// Opens the folder-name dialog with _sSelectDir as the parent.
        /// TreeViewMenu_CreateDir1_Click points that at the template root first so a top-level
        /// folder is created.
        /// </summary>
        private void btnDirCreate_Click(object sender, RoutedEventArgs e)
        {
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);

            Log4net.DebugFormat("{0}-_sSelectDir:{1}", MethodBase.GetCurrentMethod().Name, _sSelectDir);
            var dlgA = new TemplateDialogInputFolderName(_page, _sSelectDir) { Owner = this };
            if (dlgA.ShowDialog() == true)
            {
                // Reads LastLibraryName back, keeping the current value as its default.
                // ReMakeTreeView then reselects the folder stored under that setting.
                _sSelectDir = XmlInstance.XmlConfig.GetDatumString("TemplateDialog", "LastLibraryName", _sSelectDir);
                ReMakeTreeView();
            }

        }

        /// <summary>
        /// Refuses while the page reports any file under the folder as open. Otherwise it asks for
        /// confirmation, deletes the folder tree, records the deletion with MakeMzrStackFile and
        /// syncs.
        /// </summary>
        private void btnDirDelete_Click(object sender, RoutedEventArgs e)
        {
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);

            if (treeView1.SelectedItem == null)
            {
                return;
            }
            // Lists every file under the folder recursively; each goes to IsChackOpenFile and the
            // first hit stops the scan.
            string[] names = Directory.GetFiles(_sSelectDir, "*", SearchOption.AllDirectories);
            bool isOpen = false;
            foreach (var name in names)
            {
                if (_page.IsChackOpenFile(name) == true)
                {
                    isOpen = true;
                    break;
                }
            }
            if (isOpen == true)
            {
                var dl = new CalsarixMessageDialog("現在編集中の間取り図が含まれるため削除できません", MessageBoxButton.OK, MessageBoxImage.Warning, "ＯＫ"){ Owner = this };
                dl.ShowDialog();
                return;
            }
            //削除実行
            string pathName = _sSelectDir;
            string folderName = Path.GetFileName(_sSelectDir);
            var dlg = new CalsarixMessageDialog(string.Format("フォルダ:[ {0} ]内の間取り図面がすべて削除されますがよろしいですか？", folderName), MessageBoxButton.OKCancel, MessageBoxImage.Question , "はい,いいえ") { Owner = this};
            dlg.ShowDialog();
            if (dlg.GetDlgResult() == MessageBoxResult.OK)
            {
                string deskPath = new CalsarixSystemPath().GetSystemTemplate();
                try
                {
                    // A recursive delete. A failure is shown as the exception text, and the stack
                    // file and sync below still run.
                    System.IO.Directory.Delete(pathName, true);
                }
                catch (Exception e1)
                {
                    var dl = new CalsarixMessageDialog(e1.ToString(), MessageBoxButton.OK, MessageBoxImage.Warning, "ＯＫ"){ Owner = this };
                    dl.ShowDialog();
                }

                // Passes "M07" and the deleted path to the page's stack file. Saves and file
                // deletions follow the same pattern with their own codes.
                _page.MakeMzrStackFile("M07", pathName);

                // RealSyanc (default 1) decides whether the sync runs now; otherwise only the
                // stack file is written.
                if ((int)XmlInstance.XmlConfig.GetDatumDecimal("Share", "RealSyanc", 1) == 1)
                {
                    // x receives the code shown in the failure message. On success p_Exited
                    // refreshes the count label.
                    if (_page.MzrExecStart("",out int x))
                    {
                        p_Exited(null, null);
                    }
                    else
                    {
                        var dl1 = new CalsarixMessageDialog("同期処理に失敗しました。(code=" + x.ToString() + "]", MessageBoxButton.OK, MessageBoxImage.Warning, "ＯＫ"){ Owner = this };
                        dl1.ShowDialog();
                    }
                }
                ReMakeTreeView();
            }
        }

        /// <summary>
        /// Shows the folder's users and times. Without folder.inf it uses the directory's creation
        /// time for both dates and the UserName setting (the machine name by default) for both
        /// users.
        /// </summary>
        private void btnDirInfo_Click(object sender, RoutedEventArgs e)
        {
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);

            if (treeView1.SelectedItem == null)
            {
                return;
            }
            string dir = _sSelectDir;
            string file = Path.Combine(dir, "folder.inf");
            if (File.Exists(file) == false)
            {
                DateTime DtC = Directory.GetCreationTime(dir);
                string CreateDate = string.Format("{0} {1}", DtC.ToShortDateString(), DtC.ToLongTimeString());

                string CreateUser = XmlInstance.XmlConfig.GetDatumString("Share", "UserName", Environment.MachineName);

                var dl1 = new CalsarixMessageDialog(string.Format("フォルダ名：{0}\n作成日時(作成者):{1}({2})\n更新日時(更新者):{3}({4})",
                    Path.GetFileName(dir), CreateDate, CreateUser, CreateDate, CreateUser
                    ), MessageBoxButton.OK, MessageBoxImage.Warning, "ＯＫ"){ Owner = this };
                dl1.ShowDialog();
                return;
            }
            using (var sr = new StreamReader(file))
            {
                var oneLine = sr.ReadLine();
                // The first line must split into exactly four comma-separated fields, or nothing
                // is shown.
                var str = oneLine.Split(',');
                if (str.Length == 4)
                {
                    string CreateUser = str[0];
                    string CreateDate = str[1];
                    string UpdateUser = str[2];
                    string UpdateDate = str[3];

                    string format = "yyyyMMddHHmmss";
                    // Fields 2 and 3 are parsed as yyyyMMddHHmmss and shown as the creation and
                    // update times, paired with fields 0 and 1 as the users. Go by these positions
                    // rather than by the local variable names. ParseExact accepts only that exact
                    // 14-digit form.
                    var datetime = System.DateTime.ParseExact(UpdateUser, format, null);
                    UpdateUser = string.Format("{0} {1}", datetime.ToShortDateString(), datetime.ToLongTimeString());

                    var datetime2 = System.DateTime.ParseExact(UpdateDate, format, null);
                    UpdateDate = string.Format("{0} {1}", datetime2.ToShortDateString(), datetime2.ToLongTimeString());

                    var dl1 = new CalsarixMessageDialog(string.Format("フォルダ名：{0}\n作成日時(作成者):{1}({2})\n更新日時(更新者):{3}({4})",
                        Path.GetFileName(dir), UpdateUser, CreateUser, UpdateDate, CreateDate
                        ), MessageBoxButton.OK, MessageBoxImage.Warning, "ＯＫ"){ Owner = this };
                    dl1.ShowDialog();
                }
            }


        }

        /// <summary>
        /// Passes the full paths of all selected files to the image conversion dialog. If it
        /// returns true, this reports completion and, when FolderShow is set, opens Explorer on the
        /// dialog's output folder.
        /// </summary>
        private void btnImgConv_Click(object sender, RoutedEventArgs e)
        {
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);

            ListView ViewCtrl = GetViewCtrl();
            if (ViewCtrl.SelectedIndex == -1)
            {
                var dl = new CalsarixMessageDialog("間取り図面を選択してください", MessageBoxButton.OK, MessageBoxImage.Warning, "ＯＫ"){ Owner = this };
                dl.ShowDialog();
                return;
            }
            List<string> outFiles = new List<string>();
            // Entries that are not TemplateDialogModelFile come through as null and are skipped.
            foreach (TemplateDialogModelFile ttdm in (ViewCtrl.SelectedItems))
            {
                if (ttdm == null) continue;
                outFiles.Add(ttdm.m_FilePath);
            }
            var dlg = new ImageConvertSeetingDialog(_page, outFiles);
            if (dlg.ShowDialog() == true)
            {
                var dl = new CalsarixMessageDialog("画像変換が終了しました", MessageBoxButton.OK, MessageBoxImage.Information, "ＯＫ"){ Owner = this };
                dl.ShowDialog();
                if (dlg.FolderShow == true)
                {
                    Process.Start(@"EXPLORER.EXE", dlg.OutPath);
                }
            }
        }
        /// <summary>
        /// Clearing _tdm and _sSelectDir makes GetSelectData return null and GetSelectDir return ""
        /// to the caller. DialogResult is left unset.
        /// </summary>
        private void btnNo_Click(object sender, RoutedEventArgs e)
        {
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);

            _tdm = null;
            _sSelectDir = "";
            SaveXml();
            Close();
        }
        /// <summary>
        /// Refreshes lblLiblryNum from the first line of the file at GetCyneNoOutFullPathName. It
        /// returns early without a license or in sync mode 0. The label changes only for three
        /// fields with "OK" first; for example "OK,500,12" shows "総登録件数(12/500)".
        /// </summary>
        public void p_Exited(object sender, EventArgs e)
        {
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);

            if (App.license == false) return;
            if (_SyncMode == 0)
            {
                return;
            }
            using (StreamReader sr = new StreamReader(new CalsarixSystemPath().GetCyneNoOutFullPathName()))
            {
                var oneLine = sr.ReadLine();
                var str = oneLine.Split(',');
                if ((str.Length == 3))
                {
                    if (str[0] == "OK")
                    {
                        var buf = string.Format("総登録件数({0}/{1})", str[2], str[1]);
                        lblLiblryNum.Content = buf;
                    }
                }
            }
        }
        /// <summary>
        /// Sets the title by mode and, when addStr is non-empty, appends it after a full-width
        /// separator.
        /// </summary>
        private void SetTitle(string addStr = "")
        {
            if (_bFileOpen == true)
            {
                Title = "ライブラリを開く";
            }
            else
            {
                Title = "ライブラリの保存";
            }
            if (addStr.Length > 0)
            {
                Title += "　-　" + addStr;
            }
        }
        #region 初期処理_終了処理など
        /// <summary>
        /// Runs the set-up in this order: panel icons, sync mode, CyneNoM13, mode-specific
        /// controls, saved view mode, first-run sample folders. It ends with ReMakeTreeView, which
        /// builds the tree and selects the last folder.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);

            #region パネルの名前
            string imgBlackWhite = XmlInstance.XmlConfig.GetDatumString("System", "SystemBackColorImageFolderName", "black");
            PanelImageChange_TemplateDIalog(imgBlackWhite);
            #endregion
            #region 同期処理振り分け
            // Must be set before CyneNoM13 runs, because that method and p_Exited return early
            // when it is 0.
            _SyncMode = (int)XmlInstance.XmlConfig.GetDatumDecimal("Share", "Mode", 1);
            if ((App.license == false) || (_SyncMode == 0))
            {
                CloudSyncDataInfo.Visibility = System.Windows.Visibility.Collapsed;
                lblLiblryNum.Visibility = System.Windows.Visibility.Hidden;
            }
            #endregion

            Log4net.DebugFormat("{0}-CyneNoM13 ST", MethodBase.GetCurrentMethod().Name);
            CyneNoM13();
            Log4net.DebugFormat("{0}-CyneNoM13 ED", MethodBase.GetCurrentMethod().Name);

            #region 開く・保存
            // Both branches allow extended multi-selection. They differ only in which action
            // button shows and whether the save-name box shows.
            if (_bFileOpen == true)
            {
                Log4net.DebugFormat("{0}-開く", MethodBase.GetCurrentMethod().Name);

                bdr1.Visibility = System.Windows.Visibility.Visible;
                btnOpen.Visibility = System.Windows.Visibility.Visible;
                bdr2.Visibility = System.Windows.Visibility.Collapsed;
                btnSave.Visibility = System.Windows.Visibility.Collapsed;

                bdr4.Visibility = System.Windows.Visibility.Visible;
                btnImgConv.Visibility = System.Windows.Visibility.Visible;
                bdr5.Visibility = System.Windows.Visibility.Visible;
                btnNo.Visibility = System.Windows.Visibility.Visible;

                Title = "ライブラリを開く";
                lblSaveName.Visibility = Visibility.Collapsed;
                txtSaveName.Visibility = Visibility.Collapsed;
                fileListDetail.SelectionMode = System.Windows.Controls.SelectionMode.Extended;
                fileListBig.SelectionMode = System.Windows.Controls.SelectionMode.Extended;
                fileListNormal.SelectionMode = System.Windows.Controls.SelectionMode.Extended;
                fileListSmall.SelectionMode = System.Windows.Controls.SelectionMode.Extended;

            }
            else
            {
                Log4net.DebugFormat("{0}-保存", MethodBase.GetCurrentMethod().Name);

                bdr1.Visibility = System.Windows.Visibility.Collapsed;
                btnOpen.Visibility = System.Windows.Visibility.Collapsed;
                bdr2.Visibility = System.Windows.Visibility.Visible;
                btnSave.Visibility = System.Windows.Visibility.Visible;

                bdr4.Visibility = System.Windows.Visibility.Visible;
                btnImgConv.Visibility = System.Windows.Visibility.Visible;
                bdr5.Visibility = System.Windows.Visibility.Visible;
                btnNo.Visibility = System.Windows.Visibility.Visible;

                Title = "ライブラリの保存";

                lblSaveName.Visibility = Visibility.Visible;
                txtSaveName.Visibility = Visibility.Visible;
                fileListDetail.SelectionMode = System.Windows.Controls.SelectionMode.Extended;
                fileListBig.SelectionMode = System.Windows.Controls.SelectionMode.Extended;
                fileListNormal.SelectionMode = System.Windows.Controls.SelectionMode.Extended;
                fileListSmall.SelectionMode = System.Windows.Controls.SelectionMode.Extended;

            }
            #endregion
            fileCount.Content = fileCountSelect.Content = "";
            // Window_Unloaded stores this as 0 for detail, 1 big, 2 normal and 3 small; any other
            // value checks none of these buttons here.
            int viewMode = (int)XmlInstance.XmlConfig.GetDatumDecimal("Share", "ViewMode", 0);
            Log4net.DebugFormat("{0}-表示形式:{1}", MethodBase.GetCurrentMethod().Name,viewMode);
            if(viewMode == 0) ViewModeDetail.IsChecked = true;
            if(viewMode == 1) ViewModeBig.IsChecked = true;
            if(viewMode == 2) ViewModeNormal.IsChecked = true;
            if(viewMode == 3) ViewModeSmall.IsChecked = true;
            chkSampleShow.IsChecked = false;
            // Save mode hides the sample checkbox, so saving always targets the normal library
            // root.
            if (_bFileOpen == false)
            {
                chkSampleShow.IsChecked = false;
                chkSampleShow.Visibility = Visibility.Collapsed;
            }
            // MakeLibrarySample is 0 only until this block has run once, and its default of 1
            // skips it. The block creates ライブラリ01 to ライブラリ10 under the template root where
            // missing, then stores 1 so later loads skip it.
            if ((int)XmlInstance.XmlConfig.GetDatumDecimal("TemplateDialog", "MakeLibrarySample", 1) == 0)
            {
                Log4net.DebugFormat("{0}-初回起動時のみサンプルフォルダを作成する", MethodBase.GetCurrentMethod().Name, viewMode);
                //サンプルフォルダを作成する
                for (int i = 1;i <= 10;i++)
                {
                    // The "00" format pads to two digits, so 1 gives ライブラリ01.
                    string nam = "ライブラリ" + i.ToString("00");
                    string pth1 = new CalsarixSystemPath().GetSystemTemplate();
                    pth1 = System.IO.Path.Combine(pth1, nam);

                    if (System.IO.Directory.Exists(pth1) == false)
                    {
                        //フォルダ作成
                        try
                        {
                            System.IO.Directory.CreateDirectory(pth1);
                        }
                        catch (Exception f)
                        {
                            // A folder that cannot be created is logged and reported. The loop
                            // moves on to the next folder, and the flag is still set afterwards.
                            Log4net.FatalFormat("{0} - 作成失敗:[{1}]", MethodBase.GetCurrentMethod().Name, f.ToString());
                            var dl2 = new CalsarixMessageDialog(string.Format("ライブラリフォルダ[{0}]が作成できませんでした。", pth1), MessageBoxButton.OK, MessageBoxImage.Warning, "ＯＫ"){ Owner = this };
                            dl2.ShowDialog();
                        }

                    }

                }
                XmlInstance.XmlConfig.SetDatumDecimal("TemplateDialog", "MakeLibrarySample", 1);
                XmlInstance.XmlConfig.SaveSettings();

            }
            Log4net.DebugFormat("{0}-TreeViewの再構築", MethodBase.GetCurrentMethod().Name, viewMode);
            ReMakeTreeView();

            ViewModeDetail.IsChecked = true;
            Log4net.DebugFormat("{0}-end", MethodBase.GetCurrentMethod().Name, viewMode);
        }
        
        /// <summary>
        /// Rebuilds the tree's top level under a wait cursor; GuiLock's DoEvents lets the cursor
        /// show first.
        /// </summary>
        public void Init()
        {
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);
            GuiLock(true, true);

            MakeFolder();

            GuiLock(false, false);

        }
        /// <summary>
        /// Picks the stored last folder for the current mode, normal or sample, and selects it. An
        /// empty stored value selects the first top-level folder.
        /// </summary>
        public void SelectTreeViewItemMain()
        {
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);
            string selectPath = XmlInstance.XmlConfig.GetDatumString("TemplateDialog", "LastLibraryName");
            if (chkSampleShow.IsChecked == true)
            {
                selectPath = XmlInstance.XmlConfig.GetDatumString("TemplateDialog", "LastSampleLibraryName");
            }

            Log4net.DebugFormat("{0} selectPath:{1}", MethodBase.GetCurrentMethod().Name, selectPath);

            Log4net.DebugFormat("{0} フォルダ選択:{1}", MethodBase.GetCurrentMethod().Name, selectPath);
            treeView1_SelectFolder(selectPath);
            Log4net.DebugFormat("{0} end", MethodBase.GetCurrentMethod().Name, selectPath);

        }

        /// <summary>
        /// Takes the item at SelectedIndex, which is the first selected one when several are
        /// selected, and stores it in _tdm for GetSelectData. It then saves the settings and sets
        /// DialogResult to true.
        /// </summary>
        private void btnOpen_Click(object sender, RoutedEventArgs e)
        {
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);

            ListView ViewCtrl = GetViewCtrl();
            if (ViewCtrl.SelectedIndex == -1)
            {
                var dl = new CalsarixMessageDialog("間取り図面を選択してください", MessageBoxButton.OK, MessageBoxImage.Warning, "ＯＫ"){ Owner = this };
                dl.ShowDialog();
                return;
            }
            _tdm = ViewCtrl.Items[ViewCtrl.SelectedIndex] as TemplateDialogModelFile;
            SaveXml();
            this.DialogResult = true;
            Close();
        }
        /// <summary>
        /// Stores whether sample mode was on. Unless chkNextSelectDir is checked, it clears
        /// LastLibraryName so the next opening starts at the first folder; only an explicit false
        /// clears it, and an indeterminate checkbox keeps it.
        /// </summary>
        private void SaveXml()
        {
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);
            int val = 0;
            if (chkSampleShow.IsChecked == true)
            {
                val = 1;
            }
            XmlInstance.XmlConfig.SetDatumDecimal("TemplateDialog", "IsSample", val);

            if (chkNextSelectDir.IsChecked == false)
            {
                XmlInstance.XmlConfig.SetDatumString("TemplateDialog", "LastLibraryName", "");
            }
            XmlInstance.XmlConfig.SaveSettings();
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);
            SaveFunc(true);
        }
        /// <summary>
        /// Saves the current drawing into the selected folder as "&lt;name&gt;.mzl" with a PNG
        /// thumbnail, records it and syncs. It returns the full path on success and "" whenever it
        /// stops early, which is the value btnSaveImgConv_Click tests for.
        /// </summary>
        private string SaveFunc(bool shoMsg)
        {
            if (txtSaveName.Text == "")
            {
                var dl = new CalsarixMessageDialog("間取り図面名を入れてください", MessageBoxButton.OK, MessageBoxImage.Warning, "ＯＫ"){ Owner = this };
                dl.ShowDialog();
                return "";
            }
            string fileName = txtSaveName.Text + ".mzl";

            var cfun = new CommonFunction();
            // Checks each character on its own, including those of the ".mzl" suffix.
            char[] list = fileName.ToCharArray();
            foreach (Char c in list)
            {
                if (cfun.IsInvalidLibraryFileNameChars(c.ToString()) == true)
                {
                    var dl = new CalsarixMessageDialog("利用できない文字が含まれています。", MessageBoxButton.OK, MessageBoxImage.Warning, "ＯＫ"){ Owner = this };
                    dl.ShowDialog();
                    return "";
                }
            }
            // The per-folder limit comes from Share/MaxFile (default 100). The save is refused
            // only when the folder already holds more than that many .mzl files; with 100, the
            // refusal starts at 101 existing files.
            int MaxFile = (int)XmlInstance.XmlConfig.GetDatumDecimal("Share", "MaxFile", 100);
            string pth = new CalsarixSystemPath().GetSystemTemplate();
            // _sSelectDir is a full path, so Path.Combine returns it unchanged and the template
            // root is dropped.
            pth = System.IO.Path.Combine(pth, _sSelectDir);
            if (Directory.GetFiles(pth, "*.mzl").Length > MaxFile)
            {
                var dl = new CalsarixMessageDialog(
                    string.Format("ひとつのライブラリ・フォルダに保存できる間取り図は{0}件です。\nファイルを整理してください。", MaxFile), 
                    MessageBoxButton.OK, MessageBoxImage.Warning, "ＯＫ"){ Owner = this };
                dl.ShowDialog();
                return "";

            }
            // _CludSaveMaxNum starts at 65535 until DataCountRefresh replaces it. Here it is
            // compared with this folder's .mzl count plus the new file.
            if (Directory.GetFiles(pth, "*.mzl").Length + 1 > _CludSaveMaxNum)
            {
                var dl = new CalsarixMessageDialog(
                    string.Format("全体で保存できる間取り図は{0}件です。\nファイルを整理してください。", _CludSaveMaxNum),
                    MessageBoxButton.OK, MessageBoxImage.Warning, "ＯＫ"){ Owner = this };
                dl.ShowDialog();
                return "";

            }     
            pth = System.IO.Path.Combine(pth, fileName);
            //同名のファイルが存在
            if (File.Exists(pth) == true)
            {
                // Cancel ends the save; OK lets the save below overwrite the existing file.
                var dl = new CalsarixMessageDialog("同名のファイルが存在します。上書きしますか？", MessageBoxButton.OKCancel, MessageBoxImage.Question , "はい,いいえ") { Owner = this };
                dl.ShowDialog();
                if (dl.GetDlgResult() == MessageBoxResult.Cancel)
                {
                    return "";
                }
            }
            //保存
            SaveXml();
            // The drawing is written before the thumbnail step. So if ImageConverter is missing,
            // the .mzl is already saved while the method still returns "".
            _page.SaveCalsarixFile(_page.MainDB, pth, false, false);
            this.Activate();

            if (File.Exists(new CalsarixSystemPath().GetImageConverterExeFullPathName()) == false)
            {
                var dl1 = new CalsarixMessageDialog(string.Format("ImageConverterがありません"), MessageBoxButton.OK, MessageBoxImage.Warning, "ＯＫ"){ Owner = this };
                dl1.ShowDialog();
                return "";
            }
            // The thumbnail's width and height come from ThumbnailSaveSize, default "96,96". The
            // PNG goes to the .mzl path with its extension changed.
            string[] sr = XmlInstance.XmlConfig.GetDatumString("TemplateDialog", "ThumbnailSaveSize", "96,96").Split(',');
            string pth1 = System.IO.Path.ChangeExtension(pth, "png");
            _page.SaveCalsarixFileToImageConverter(pth, pth1, (4).ToString(), sr[0], sr[1]);

            if (shoMsg == true)
            {
                var dl = new CalsarixMessageDialog(txtSaveName.Text + "を保存しました。", MessageBoxButton.OK, MessageBoxImage.Information, "ＯＫ"){ Owner = this };
                dl.ShowDialog();
            }
            // Recorded with "M01", then synced under the same RealSyanc rule as deletions.
            _page.MakeMzrStackFile("M01", pth);

            if ((int)XmlInstance.XmlConfig.GetDatumDecimal("Share", "RealSyanc", 1) == 1)
            {
                if (_page.MzrExecStart("", out int x))
                {
                    p_Exited(null, null);
                }
                else
                {
                    var dl1 = new CalsarixMessageDialog("同期処理に失敗しました。(code=" + x.ToString() + "]", MessageBoxButton.OK, MessageBoxImage.Warning, "ＯＫ"){ Owner = this };
                    dl1.ShowDialog();
                }
            }

            this.Activate();
            ReMakeTreeView();

            // Makes the saved file the page's current file, resets enableChangeFile and updates
            // the main window title from App.saveFileName.
            App.SetFileInfo(pth);
            App.enableChangeFile = false;
            _page.SetWindowTitle(App.saveFileName);
            // When IMAGE/SaveToImage and IMAGE/ShowFolder are both 1, Explorer opens on
            // SaveImgPath, which defaults to the desktop.
            if ((int)XmlInstance.XmlConfig.GetDatumDecimal("IMAGE", "SaveToImage", 0) == 1)
            {
                if ((int)XmlInstance.XmlConfig.GetDatumDecimal("IMAGE", "ShowFolder", 0) == 1)
                {
                    string saveImgPath = XmlInstance.XmlConfig.GetDatumString("System", "SaveImgPath", new CalsarixSystemPath().GetWindowsDeskTop());
                    System.Diagnostics.Process.Start("explorer.exe", saveImgPath);
                }
            }
            return pth;

        }

        /// <summary>
        /// Reads the same output line as p_Exited, but without the license or mode checks. With
        /// three fields it also takes the second field as the new _CludSaveMaxNum, whether or not
        /// the first field is "OK".
        /// </summary>
        private void DataCountRefresh()
        {
            using (StreamReader sr = new StreamReader(new CalsarixSystemPath().GetCyneNoOutFullPathName()))
            {
                var oneLine = sr.ReadLine();
                var str = oneLine.Split(',');
                if ((str.Length == 3))
                {
                    if (str[0] == "OK")
                    {
                        var buf = string.Format("総登録件数({0}/{1})", str[2], str[1]);
                        lblLiblryNum.Content = buf;
                    }
                    _CludSaveMaxNum = int.Parse(str[1]);
                }

            }
        }
        #endregion

        /// <summary>
        /// Escape closes the window without touching _tdm, _sSelectDir or the settings, unlike
        /// btnNo_Click.
        /// </summary>
        private void Window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);
            if (e.Key == Key.Escape)
            {
                Close();
            }
        }

        /// <summary>
        /// Collects the base names of the selected files and opens TemplateDialogFileMove2 with
        /// false as its second argument. The source folder is the directory of _tdm's image path,
        /// where _tdm is the item last set by a selection.
        /// </summary>
        private void btnFileMove_Click(object sender, RoutedEventArgs e)
        {
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);

            ListView ViewCtrl = GetViewCtrl();
            if (ViewCtrl.SelectedIndex == -1)
            {
                var dl = new CalsarixMessageDialog("間取り図面を選択してください", MessageBoxButton.OK, MessageBoxImage.Warning, "ＯＫ"){ Owner = this };
                dl.ShowDialog();
                return;
            }
            List<string> files = new List<string>();
            foreach (TemplateDialogModelFile ttdm in (ViewCtrl.SelectedItems))
            {
                if (ttdm == null) continue;
                files.Add(ttdm.m_FileNameNoExt);

            }
            string OutPath = Path.GetDirectoryName(_tdm.m_ImagePath);
            if (new TemplateDialogFileMove2(_page,false,OutPath,files) { Owner = this }.ShowDialog() == true)
            {
                ReMakeTreeView();
            }
        }
        private void btnFileCopy_Click(object sender, RoutedEventArgs e)
        {
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);

            ListView ViewCtrl = GetViewCtrl();
            if (ViewCtrl.SelectedIndex == -1)
            {
                var dl = new CalsarixMessageDialog("間取り図面を選択してください", MessageBoxButton.OK, MessageBoxImage.Warning, "ＯＫ"){ Owner = this };
                dl.ShowDialog();
                return;
            }
            List<string> files = new List<string>();
            foreach (TemplateDialogModelFile ttdm in (ViewCtrl.SelectedItems))
            {
                if (ttdm == null) continue;
                files.Add(ttdm.m_FileNameNoExt);

            }
            string OutPath = Path.GetDirectoryName(_tdm.m_ImagePath);
            // Passes true here where btnFileMove_Click passes false; otherwise the two handlers
            // are the same.
            if (new TemplateDialogFileMove2(_page,true,OutPath, files) { Owner = this }.ShowDialog() == true)
            {
                ReMakeTreeView();
            }
        }
        /// <summary>
        /// Deletes the selected files together with their related library files, records each one
        /// with "M02", then runs the sync once for the whole batch.
        /// </summary>
        private void btnFileDelete_Click(object sender, RoutedEventArgs e)
        {
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);

            ListView ViewCtrl = GetViewCtrl();
            if (ViewCtrl.SelectedIndex == -1)
            {
                var dl = new CalsarixMessageDialog("間取り図面を選択してください", MessageBoxButton.OK, MessageBoxImage.Warning, "ＯＫ"){ Owner = this };
                dl.ShowDialog();
                return;
            }
            List<string> files = new List<string>();
            foreach (TemplateDialogModelFile ttdm in (ViewCtrl.SelectedItems))
            {
                if (ttdm == null) continue;
                // .mzt files are skipped, and so are left out of the count in the confirmation.
                if (Path.GetExtension(ttdm.m_FilePath) == ".mzt") continue;
                files.Add(ttdm.m_FilePath);
            }
            var dlg = new CalsarixMessageDialog(string.Format("{0} 個の間取り図面を削除します。\nよろしいですか？", files.Count()), MessageBoxButton.OKCancel, MessageBoxImage.Question, "はい,いいえ") { Owner = this };
            dlg.ShowDialog();
            if (dlg.GetDlgResult() == MessageBoxResult.OK)
            {
                foreach (string fi in files)
                {
                    string pth = System.IO.Path.GetDirectoryName(fi);
                    string fil = System.IO.Path.GetFileName(fi);
                    fil = System.IO.Path.GetFileNameWithoutExtension(fil);
                    // Every file that GetLibraryFiles returns for this folder and base name is
                    // deleted. A failed delete is reported, and the remaining files are still
                    // processed.
                    string[] delFileWul = new CommonFunction().GetLibraryFiles(pth, fil);
                    foreach (var fil1 in delFileWul)
                    {
                        try
                        {
                            Log4net.DebugFormat("{0} delfile:{1}", MethodBase.GetCurrentMethod().Name, fil1);
                            System.IO.File.Delete(fil1);
                        }
                        catch(Exception e1)
                        {
                            var dl1 = new CalsarixMessageDialog(e1.ToString(), MessageBoxButton.OK, MessageBoxImage.Error, "ＯＫ"){ Owner = this };
                            dl1.ShowDialog();

                        }
                    }

                    _page.MakeMzrStackFile("M02", fi);
                }

                if ((int)XmlInstance.XmlConfig.GetDatumDecimal("Share", "RealSyanc", 1) == 1)
                {
                    if (_page.MzrExecStart("",out int x))
                    {
                        p_Exited(null, null);
                    }
                    else
                    {
                         var dl1 = new CalsarixMessageDialog("同期処理に失敗しました。(code=" + x.ToString() + "]", MessageBoxButton.OK, MessageBoxImage.Warning, "ＯＫ"){ Owner = this };
                         dl1.ShowDialog();
                    }
                }
                ReMakeTreeView();
            }
        }

        #region ツリービューメニュー
        /// <summary>
        /// Builds a fresh context menu on each right click. In sample mode the add, rename and
        /// delete entries are disabled; properties stays enabled, and so does the refresh entry
        /// when it is shown.
        /// </summary>
        private void treeView1_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);

            bool isEnable = (chkSampleShow.IsChecked == true) ? false : true;

            ContextMenu display = new ContextMenu();

            // The refresh entry appears only with a license and a sync mode of exactly 1.
            if ((App.license == true) && (_SyncMode == 1))
            {
                MenuItem mi4 = new MenuItem();
                mi4.Header = "最新の情報に更新";
                mi4.Click += new RoutedEventHandler(TreeViewMenu_FolderUpdate_Click);
                display.Items.Add(mi4);
                display.Items.Add(new Separator());
            }

            MenuItem mi = new MenuItem();
            mi.Header = "フォルダ追加";
            mi.Click += new RoutedEventHandler(TreeViewMenu_CreateDir1_Click);
            mi.IsEnabled = isEnable;
            display.Items.Add(mi);
            // Limits folder depth. The template root prefix is removed from the selected path and
            // the rest is split on '/'. Sub-folder creation is disabled when the piece count
            // exceeds MaxSubFolder (default 5).
            int mfolder = (int)XmlInstance.XmlConfig.GetDatumDecimal("Share", "MaxSubFolder", 5);
            string v = _sSelectDir;
            string kn = new CalsarixSystemPath().GetSystemTemplate() + "\\";
            v = v.Replace(kn, "");
            v = _page.RegexReplace(kn, v, "");

            string[] sn = v.Split('/');
            MenuItem mi2 = new MenuItem();
            mi2.Header = "サブフォルダ追加";
            mi2.Click += new RoutedEventHandler(TreeViewMenu_CreateDir2_Click);
            mi2.IsEnabled = isEnable;
            display.Items.Add(mi2);
            if (sn.Length > mfolder)
            {
                mi2.IsEnabled = false;
            }
            display.Items.Add(new Separator());
            MenuItem mi5 = new MenuItem();
            mi5.Header = "名前の変更";
            mi5.Click += new RoutedEventHandler(TreeViewMenu_ReName_Click);
            mi5.IsEnabled = isEnable;
            display.Items.Add(mi5);
            MenuItem mi3 = new MenuItem();
            mi3.Header = "削除";
            mi3.Click += new RoutedEventHandler(TreeViewMenu_Delete_Click);
            mi3.IsEnabled = isEnable;
            display.Items.Add(mi3);
            display.Items.Add(new Separator());
            MenuItem mi1 = new MenuItem();
            mi1.Header = "プロパティ";
            mi1.Click += new RoutedEventHandler(TreeViewMenu_Info_Click);
            display.Items.Add(mi1);

            treeView1.ContextMenu = display;
        }
        /// <summary>
        /// Runs the sync with "M08", the "/I" command-line value and the parent of the selected
        /// folder. It then rebuilds the tree whether or not the run succeeded.
        /// </summary>
        private void TreeViewMenu_FolderUpdate_Click(object sender, RoutedEventArgs e)
        {
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);

            if ((App.license == false) || (_SyncMode == 0))
            {
                return;
            }
            string pth = new CalsarixSystemPath().GetCyneNoExeFullPathName();
            string param = string.Format("M08,{0},{1}",
                App.CommandLineDic["/I"], Path.GetDirectoryName(_sSelectDir));
            if (_page.MzrExecStart(param, out int x))
            {
                p_Exited(null, null);
            }
            else
            {
                var dl1 = new CalsarixMessageDialog("同期処理に失敗しました。(code=" + x.ToString() + "]", MessageBoxButton.OK, MessageBoxImage.Warning, "ＯＫ"){ Owner = this };
                dl1.ShowDialog();
            }
            ReMakeTreeView();
        }
        private void TreeViewMenu_CreateDir1_Click(object sender, RoutedEventArgs e)
        {
            Log4net.DebugFormat("{0}-_sSelectDir st:{1}", MethodBase.GetCurrentMethod().Name,_sSelectDir);
            // Pointing _sSelectDir at the template root makes btnDirCreate_Click create a
            // top-level folder rather than a subfolder.
            _sSelectDir = new CalsarixSystemPath().GetSystemTemplate();
            btnDirCreate_Click(null, null);
            Log4net.DebugFormat("{0}-_sSelectDir ed:{1}", MethodBase.GetCurrentMethod().Name, _sSelectDir);

        }
        private void TreeViewMenu_CreateDir2_Click(object sender, RoutedEventArgs e)
        {
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);

            // Uses the currently selected folder as the parent.
            btnDirCreate_Click(null, null);
        }
        private void TreeViewMenu_ReName_Click(object sender, RoutedEventArgs e)
        {
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);

            // The target handler ignores its arguments, so nulls are passed; the other menu
            // forwarders follow the same pattern.
            btnDirReName_Click(null, null);
        }
        private void TreeViewMenu_Delete_Click(object sender, RoutedEventArgs e)
        {
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);

            btnDirDelete_Click(null, null);
        }
        private void TreeViewMenu_Info_Click(object sender, RoutedEventArgs e)
        {
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);

            btnDirInfo_Click(null, null);
        }
        #endregion
        #region ListViewメニュー
        private void Mi4_Click(object sender, RoutedEventArgs e)
        {
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);

            // Rebuilds the tree, which reselects the stored folder and so refreshes the list.
            ReMakeTreeView();
        }
        #endregion

        /// <summary>
        /// Works only in open mode. It previews the item at SelectedIndex and opens it when the
        /// preview returns true.
        /// </summary>
        private void listBox1_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);

            if (_bFileOpen == true)
            {
                ListView ViewCtrl = GetViewCtrl();
                _tdm = ViewCtrl.Items[ViewCtrl.SelectedIndex] as TemplateDialogModelFile;
                var dlg = new TemplateDialogFileView(_tdm, _bFileOpen);
                if (dlg.ShowDialog() == true)
                {
                    btnOpen_Click(null, null);
                }
            }
        }
        private void ListBoxMenu_ZoomIn_Click(object sender, RoutedEventArgs e)
        {
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);

            // e is null here, and fileList_MouseDoubleClick treats a null e as a call that is not
            // a right-button click.
            fileList_MouseDoubleClick(null, null);
        }
        private void ListBoxMenu_Rename_Click(object sender, RoutedEventArgs e)
        {
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);

            btnFileReName_Click(null, null);

        }
        private void ListBoxMenu_Delete_Click(object sender, RoutedEventArgs e)
        {
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);

            btnFileDelete_Click(null, null);
        }
        private void ListBoxMenu_Move_Click(object sender, RoutedEventArgs e)
        {
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);

            btnFileMove_Click(null, null);
        }
        private void ListBoxMenu_Copy_Click(object sender, RoutedEventArgs e)
        {
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);

            btnFileCopy_Click(null, null);
        }
        private void ListBoxMenu_Open_Click(object sender, RoutedEventArgs e)
        {
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);

            btnOpen_Click(null, null);

        }


        //================================================================



        private void btnDirOpen_Click(object sender, RoutedEventArgs e)
        {
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);

            // Explorer opens on the template root, not on the selected folder.
            string getSelectDir = new CalsarixSystemPath().GetSystemTemplate();
            Process.Start(@"EXPLORER.EXE", getSelectDir);

        }

        /// <summary>
        /// Runs the same open-file check as btnDirDelete_Click over every file under the folder,
        /// then opens TemplateDialogFileReName with true for a folder.
        /// </summary>
        private void btnDirReName_Click(object sender, RoutedEventArgs e)
        {
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);

            if (treeView1.SelectedItem == null)
            {
                return;
            }

            string[] names = Directory.GetFiles(_sSelectDir, "*", SearchOption.AllDirectories);
            bool isOpen = false;
            foreach (var name in names)
            {
                if (_page.IsChackOpenFile(name) == true)
                {
                    isOpen = true;
                    break;
                }
            }
            if (isOpen == true)
            {
                var dl = new CalsarixMessageDialog("現在編集中の間取り図が含まれるため変更できません", MessageBoxButton.OK, MessageBoxImage.Warning, "ＯＫ"){ Owner = this };
                dl.ShowDialog();
                return;
            }

            string path = System.IO.Path.GetDirectoryName(_sSelectDir);
            string folderName = System.IO.Path.GetFileName(_sSelectDir);
            var dlg = new TemplateDialogFileReName(_page,true, _sSelectDir) { Owner = this };
            if (dlg.ShowDialog() == true)
            {
                ReMakeTreeView();
            }
        }
        private void btnFileReName_Click(object sender, RoutedEventArgs e)
        {
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);

            ListView ViewCtrl = GetViewCtrl();
            _tdm = ViewCtrl.Items[ViewCtrl.SelectedIndex] as TemplateDialogModelFile;

            string[] names = Directory.GetFiles(_sSelectDir, "*", SearchOption.AllDirectories);
            bool isOpen = false;

            // Checks only the selected file against the page's open files, not the rest of the
            // folder.
            if (_page.IsChackOpenFile(_tdm.m_FilePath) == true)
            {
                isOpen = true;
            }
            if (isOpen == true)
            {
                var dl = new CalsarixMessageDialog("現在編集中の間取り図が含まれるため変更できません", MessageBoxButton.OK, MessageBoxImage.Warning, "ＯＫ"){ Owner = this };
                dl.ShowDialog();
                return;
            }
            // false tells the rename dialog that the target is a single file.
            var dlg = new TemplateDialogFileReName(_page,false, _tdm.m_FilePath) { Owner = this };
            if (dlg.ShowDialog() == true)
            {
                ReMakeTreeView();
            }

        }


        private void chkSampleShow_Checked(object sender, RoutedEventArgs e)
        {
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);
            // MakeFolder reads the checkbox, so this rebuilds the tree from the other root and
            // reselects that mode's last folder.
            ReMakeTreeView();
        }

        private void chkSampleShow_Unchecked(object sender, RoutedEventArgs e)
        {
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);
            ReMakeTreeView();
        }


        #region level1_ボタンクリック系
        /// <summary>
        /// mode true sets the wait cursor for the whole application and false sets the arrow.
        /// refresh pumps pending messages through the WinForms DoEvents so the change is drawn
        /// before long UI-thread work.
        /// </summary>
        private void GuiLock(bool mode, bool refresh = false)
        {
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);
            Log4net.DebugFormat("{0}-mode{1}", MethodBase.GetCurrentMethod().Name, mode);
            Log4net.DebugFormat("{0}-refresh{1}", MethodBase.GetCurrentMethod().Name, refresh);

            if (mode == true)
            {
                Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;

            }
            else
            {
                Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
            }
            if (refresh == true)
            {
                System.Windows.Forms.Application.DoEvents();
            }

        }


        #endregion

        #region level1_公開関数
        /// <summary>
        /// Returns the list for the checked view button. The checks run in order, so a later
        /// checked button wins; if none is checked the result is null.
        /// </summary>
        private ListView GetViewCtrl()
        {
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);

            ListView ViewCtrl = null;
            if (ViewModeDetail.IsChecked == true)
            {
                ViewCtrl = fileListDetail;
            }
            if (ViewModeBig.IsChecked == true)
            {
                ViewCtrl = fileListBig;
            }
            if (ViewModeNormal.IsChecked == true)
            {
                ViewCtrl = fileListNormal;
            }
            if (ViewModeSmall.IsChecked == true)
            {
                ViewCtrl = fileListSmall;
            }
            return ViewCtrl;
 
        }
        private int GetViewNoMode()
        {
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);

            // Always 1; passed to TemplateDialogModel as its mode argument.
            return 1;
        }

        #endregion

        private void lblSaveName_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);
            // A double-click fills the name box with the current file's name without extension.
            string fName = Path.GetFileNameWithoutExtension(App.saveFileName);
            txtSaveName.Text = fName;
        }

        /// <summary>
        /// Shows only the list for the checked button ("ViewMode0" hides all four), then refills
        /// it, since ListView_ListReMake fills only the active list.
        /// </summary>
        private void Viewmode_Checked(object sender, RoutedEventArgs e)
        {
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);

            var dl = sender as RadioButton;
            if (dl != null)
            {
                switch (dl.Name)
                {
                    case "ViewMode0":
                        fileListDetail.Visibility = Visibility.Collapsed;
                        fileListBig.Visibility = Visibility.Collapsed;
                        fileListNormal.Visibility = Visibility.Collapsed;
                        fileListSmall.Visibility = Visibility.Collapsed;
                        break;
                    case "ViewModeDetail":
                        fileListDetail.Visibility = Visibility.Visible;
                        fileListBig.Visibility = Visibility.Collapsed;
                        fileListNormal.Visibility = Visibility.Collapsed;
                        fileListSmall.Visibility = Visibility.Collapsed;
                        break;
                    case "ViewModeBig":
                        fileListDetail.Visibility = Visibility.Collapsed;
                        fileListBig.Visibility = Visibility.Visible;
                        fileListNormal.Visibility = Visibility.Collapsed;
                        fileListSmall.Visibility = Visibility.Collapsed;
                        break;
                    case "ViewModeNormal":
                        fileListDetail.Visibility = Visibility.Collapsed;
                        fileListBig.Visibility = Visibility.Collapsed;
                        fileListNormal.Visibility = Visibility.Visible;
                        fileListSmall.Visibility = Visibility.Collapsed;
                        break;
                    case "ViewModeSmall":
                        fileListDetail.Visibility = Visibility.Collapsed;
                        fileListBig.Visibility = Visibility.Collapsed;
                        fileListNormal.Visibility = Visibility.Collapsed;
                        fileListSmall.Visibility = Visibility.Visible;
                        break;


                }
            }
            ListView_ListReMake();

        }

        /// <summary>
        /// Runs the sync with "M13" and the "/I" command-line value, only with a license and a sync
        /// mode other than 0. Both labels get the error text first, so they keep it if the
        /// executable is missing or the run fails.
        /// </summary>
        private void CyneNoM13()
        {
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);

            if (App.license == false) return;
            if (_SyncMode == 0)
            {
                return;
            }
            string pth1 = new CalsarixSystemPath().GetCyneNoExeFullPathName();
            string param = string.Format("M13,{0}", App.CommandLineDic["/I"]);
            CloudDataNum.Content = "(同期エラー)";
            lblLiblryNum.Content = "総登録件数(同期エラー)";
            if (File.Exists(pth1) == true)
            {
                Log4net.DebugFormat("{0} - 同期実行", MethodBase.GetCurrentMethod().Name);
                if (_page.MzrExecStart(param, out int x))
                {
                    // On success p_Exited updates the count. The first line of the last-sync file
                    // is then parsed as yyyyMMddHHmmss and shown in parentheses.
                    p_Exited(null, null);

                    string pth = new CalsarixSystemPath().GetLastSyncDateDatFullPathName();
                    string buf = "";
                    using (StreamReader sr = new StreamReader(pth))
                    {
                        var oneLine = sr.ReadLine();
                        buf = oneLine;
                        string format = "yyyyMMddHHmmss";
                        var datetime = System.DateTime.ParseExact(oneLine, format, null);
                        buf = string.Format("({0} {1})", datetime.ToShortDateString(), datetime.ToLongTimeString());
                        CloudDataNum.Content = buf;
                    }
                }
                else
                {
                    var dl1 = new CalsarixMessageDialog("同期処理に失敗しました。(code=" + x.ToString() + "]", MessageBoxButton.OK, MessageBoxImage.Warning, "ＯＫ"){ Owner = this };
                    dl1.ShowDialog();
                }
            }

        }


        private void CloudSync_Click(object sender, RoutedEventArgs e)
        {
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);

            // A manual sync followed by a tree rebuild.
            CyneNoM13();
            ReMakeTreeView();
        }

        /// <summary>
        /// Right-button double clicks are ignored, and a null e from a menu passes through. It
        /// previews the item at SelectedIndex in either mode and opens it when the preview returns
        /// true.
        /// </summary>
        private void fileList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);

            if (e != null)
            {
                if (e.ChangedButton == MouseButton.Right)
                {
                    return;
                }
            }
            ListView ViewCtrl = GetViewCtrl();
            if (ViewCtrl.SelectedItems.Count > 0)
            {
                _tdm = ViewCtrl.Items[ViewCtrl.SelectedIndex] as TemplateDialogModelFile;

                var dlg = new TemplateDialogFileView(_tdm, _bFileOpen);
                if (dlg.ShowDialog() == true)
                {
                    btnOpen_Click(null, null);
                }
            }
        }

        /// <summary>
        /// Points _tdm at the first selected item and copies its name into txtSaveName, so in save
        /// mode picking a file sets up an overwrite. It also updates the selection counter.
        /// </summary>
        private void fileList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);

            ListView ViewCtrl = GetViewCtrl();

            if (ViewCtrl.SelectedIndex == -1)
            {
                return;
            }
            _tdm = ViewCtrl.Items[ViewCtrl.SelectedIndex] as TemplateDialogModelFile;

            txtSaveName.Text = _tdm.m_FileNameNoExt;
            fileCountSelect.Content = "";
            if (ViewCtrl.SelectedItems.Count > 0)
            {
                fileCountSelect.Content = string.Format("{0} 個の項目を選択", ViewCtrl.SelectedItems.Count);
            }


        }

        /// <summary>
        /// With no selection the menu is removed. "開く" is disabled when several items are selected,
        /// sample mode disables rename, move, copy and delete, and プロパティ opens the preview.
        /// </summary>
        private void fileList_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);
            ListView ViewCtrl = GetViewCtrl();
            if (ViewCtrl.SelectedIndex == -1)
            {
                ViewCtrl.ContextMenu = null;
                return;
            }
            bool isEnable = (chkSampleShow.IsChecked == true) ? false : true;

            ContextMenu classMenu1 = new ContextMenu();
            MenuItem item1 = new MenuItem();
            item1.Header = "開く";
            item1.Click += new RoutedEventHandler(ListBoxMenu_Open_Click);
            classMenu1.Items.Add(item1);
            item1.IsEnabled = true;
            if (ViewCtrl.SelectedItems.Count > 1)
            {
                item1.IsEnabled = false;
            }

            classMenu1.Items.Add(new Separator());

            MenuItem item4 = new MenuItem();
            item4.Header = "名前の変更";
            item4.Click += new RoutedEventHandler(ListBoxMenu_Rename_Click);
            item4.IsEnabled = isEnable;
            classMenu1.Items.Add(item4);

            MenuItem item5 = new MenuItem();
            item5.Header = "移動";
            item5.Click += new RoutedEventHandler(ListBoxMenu_Move_Click);
            item5.IsEnabled = isEnable;
            classMenu1.Items.Add(item5);

            MenuItem item6 = new MenuItem();
            item6.Header = "コピー";
            item6.Click += new RoutedEventHandler(ListBoxMenu_Copy_Click);
            item6.IsEnabled = isEnable;
            classMenu1.Items.Add(item6);

            classMenu1.Items.Add(new Separator());

            MenuItem item3 = new MenuItem();
            item3.Header = "削除";
            item3.Click += new RoutedEventHandler(ListBoxMenu_Delete_Click);
            item3.IsEnabled = isEnable;
            classMenu1.Items.Add(item3);

            classMenu1.Items.Add(new Separator());

            MenuItem item2 = new MenuItem();
            item2.Header = "プロパティ";
            item2.Click += new RoutedEventHandler(ListBoxMenu_ZoomIn_Click);
            classMenu1.Items.Add(item2);

            ViewCtrl.ContextMenu = classMenu1;
        }

        private void Template_Btn_Help_Click(object sender, RoutedEventArgs e)
        {
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);
            _page.PalleteHelpButton_Click(sender, e);
        }

        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);
            TemplateDialogSearch TDS = new TemplateDialogSearch(_page, this);
            // Shown modeless with this window passed in, so the file list stays usable while the
            // search dialog is open.
            TDS.Show();
        }

        /// <summary>
        /// Saves the view mode with the same 0–3 mapping that Window_Loaded reads, then runs the
        /// sync. Unlike the other sync calls, this one does not check RealSyanc.
        /// </summary>
        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);

            int viewMode = 0;
            if (ViewModeDetail.IsChecked == true)
            {
                viewMode = 0;
            }
            if (ViewModeBig.IsChecked == true)
            {
                viewMode = 1;
            }
            if (ViewModeNormal.IsChecked == true)
            {
                viewMode = 2;
            }
            if (ViewModeSmall.IsChecked == true)
            {
                viewMode = 3;
            }
            XmlInstance.XmlConfig.SetDatumDecimal("Share", "ViewMode", viewMode);
            XmlInstance.XmlConfig.SaveSettings();
            if (_page.MzrExecStart("",out int x))
            {
                p_Exited(null, null);
            }
            else
            {
                var dl1 = new CalsarixMessageDialog("同期処理に失敗しました。(code=" + x.ToString() + "]", MessageBoxButton.OK, MessageBoxImage.Warning, "ＯＫ"){ Owner = this };
                dl1.ShowDialog();
            }

        }

        private void txtViewSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);
            // Each change of the search text rebuilds the tree and reselects the stored folder.
            // That selection rebuilds the list, which passes the new text to TemplateDialogModel.
            ReMakeTreeView();
        }
        /// <summary>
        /// The shared refresh after most changes. The folder it reselects comes from the settings,
        /// not from _sSelectDir, so the result is the folder stored by the last selection or by a
        /// dialog.
        /// </summary>
        private void ReMakeTreeView()
        {
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);

            this.Activate();
            _load = false;
            Init();
            _load = true;
            SelectTreeViewItemMain();
            Log4net.DebugFormat("{0} end", MethodBase.GetCurrentMethod().Name);

        }

        private void btnSaveImgConv_Click(object sender, RoutedEventArgs e)
        {
            // Saves without the confirmation message, then offers image conversion for the saved
            // file. It stops if SaveFunc returned "".
            string pth = SaveFunc(false);
            if (pth == "")
            {
                return;
            }
            List<string> outFiles = new List<string>();

            outFiles.Add(pth);
            var dlg = new ImageConvertSeetingDialog(_page, outFiles);
            if (dlg.ShowDialog() == true)
            {
                var dl = new CalsarixMessageDialog("画像変換が終了しました", MessageBoxButton.OK, MessageBoxImage.Information, "ＯＫ"){ Owner = this };
                dl.ShowDialog();
            }

        }

        /// <summary>
        /// 白黒反転対策
        /// </summary>
        /// <param name="imgBlackWhite"></param>
        public void PanelImageChange_TemplateDIalog(string imgBlackWhite)
        {
            // Pairs each image control with the folder "テンプレート" and a file name. Exec applies them
            // for the colour folder named by imgBlackWhite, which Window_Loaded reads from
            // SystemBackColorImageFolderName with a default of "black".
            List<PanelImageChangeInfo> infoList = new List<PanelImageChangeInfo>();

            //クラウドと同期
            infoList.Add(new PanelImageChangeInfo(
                Template_Img_CloudSync,
                "テンプレート",
                "クラウドと同期.png"
                ));
            //ヘルプ
            infoList.Add(new PanelImageChangeInfo(
                Template_Img_Help,
                "テンプレート",
                "ヘルプ.png"
                ));
            PanelImageChangeInfo panelImageChangeInfo = new PanelImageChangeInfo();
            panelImageChangeInfo.Exec(imgBlackWhite, infoList);
        }

    }
}
