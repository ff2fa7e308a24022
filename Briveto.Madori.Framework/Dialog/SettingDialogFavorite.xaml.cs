/*
 * Edits the favorites palette. The left grid (source1) lists the parts of whichever palette
 * section is picked in the combo box, and the right grid (source2) holds the ordered favorites
 * list. When the window loads, LoadXml fills the combo box and reads each favorite's
 * comma-separated template from XmlPalette; picking a section then fills the left grid. The add,
 * delete, up and down buttons only reshape source2 in memory, and OK writes it back through
 * SaveXml in list order and then offers a restart. The all-delete and back-to-standard buttons
 * write to XmlPalette at once. Each row is a Data object, and only its Template string is saved.
 */
using log4net;
using Briveto.Madori.Common;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using C1.WPF.Docking;
using System.Windows.Controls;
using System.Drawing;


namespace Briveto.Madori.Framework.Dialog
{
    /// <summary>
    /// お気に入り設定ダイアログです
    /// </summary>
    public partial class SettingDialogFavorite : Window
    {
        private static readonly ILog Log4net = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Used both as the palette section that holds the favorites and as the folder name under
        /// the system image and symbol roots that the two file-copy methods copy into; LoadXml also
        /// keeps it out of the combo box.
        /// </summary>
        private const string sectionFavoriteName = "お気に入り";
        /// <summary>
        /// Key of the list entries in a palette section; each entry is one comma-separated template
        /// string, read and written by index.
        /// </summary>
        private const string KeyUserCommandName = "UserCommand";
        /// <summary>
        /// Prefix for the numbered symbol keys of the favorites section; SaveXml appends 1-based
        /// numbers, so the first key is button1.
        /// </summary>
        private const string SymbolKeyName = "button";
        /// <summary>
        /// Prefix for the numbered image keys of the favorites section, numbered the same way:
        /// Icon1, Icon2 and so on.
        /// </summary>
        private const string ImageKeyName = "Icon";
        /// <summary>
        /// Main page passed in by the caller; after a save it is used to hide the favorites panel
        /// and disable its button, it owns the restart prompt, and the back button calls
        /// InitPaletteUserCommandCopy on it.
        /// </summary>
        private MainPage _page;

        /// <summary>
        /// Rows of the left grid: the parts of the section selected in the combo box, rebuilt on
        /// each selection change.
        /// </summary>
        private ObservableCollection<Data> source1 = new ObservableCollection<Data>();
        /// <summary>
        /// Rows of the right grid and the favorites list that SaveXml persists; its order is the
        /// order written back to XmlPalette.
        /// </summary>
        private ObservableCollection<Data> source2 = new ObservableCollection<Data>();
        public SettingDialogFavorite(MainPage page)
        {

            // The XAML controls must exist before the grids are bound below, so
            // InitializeComponent comes first.
            this.InitializeComponent();
            _page = page;

            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);

            this.source1.Clear();
            this.TabItemFavorite_dg1.ItemsSource = null;
            // Binding the empty collections here lets the grids show rows as soon as LoadXml and
            // the selection handler fill them.
            this.TabItemFavorite_dg1.ItemsSource = this.source1;

            this.source2.Clear();
            this.TabItemFavorite_dg2.ItemsSource = null;
            this.TabItemFavorite_dg2.ItemsSource = this.source2;

        }

        /// <summary>
        /// このウィンドウが呼び出されたときに実行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);
            // Called without arguments, so userSetting is false and the current palette settings
            // are read rather than XmlPalette.Default.
            this.LoadXml();
        }

        /// <summary>
        /// このウィンドウの描画が終了したときに実行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            Log4net.DebugFormat("{0}", "Window_Unloaded");
            // Both lists are emptied and rebound before Close, so nothing from this session stays
            // in the grids.
            this.source1.Clear();
            this.source2.Clear();

            this.TabItemFavorite_dg1.ItemsSource = this.source1;
            this.TabItemFavorite_dg2.ItemsSource = this.source2;

            this.Close();
        }

        /// <summary>
        /// キャンセルボタンクリック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnNo_Click(object sender, RoutedEventArgs e)
        {
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);
            // Closes without saving; edits made to source2 are dropped, because only SaveXml
            // writes them back.
            this.Close();
        }

        /// <summary>
        /// ＯＫボタンクリック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnYes_Click(object sender, RoutedEventArgs e)
        {
            // DialogResult is set only once the save has succeeded; when SaveXml throws, the
            // dialog stays open and owns the error box.
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);
            try
            {
                this.SaveXml();
                this.DialogResult = true;
                // These lines run only after a successful save: the favorites panel is hidden and
                // its show button disabled, because, as the tooltip and the prompt below say, the
                // new list only takes effect after a restart.
                this._page.DocPanelFavorite.DockMode = DockMode.Hidden;
                this._page.BtnPanelShowFavorite.IsEnabled = false;
                this._page.BtnPanelShowFavorite.ToolTip = "再起動後が必要です";
            }
            catch (Exception ex)
            {
                CalsarixMessageDialog dialog;
                // The full exception text is shown in a box owned by this dialog, and the method
                // returns before the restart prompt.
                dialog = new CalsarixMessageDialog(ex.ToString(), MessageBoxButton.OK, MessageBoxImage.Error)
                {
                    Owner = this,
                };
                dialog.ShowDialog();

                return;
            }
            CalsarixMessageDialog d;
            // The restart prompt is owned by the main page rather than by this dialog, and its two
            // labels replace the default button captions.
            d = new CalsarixMessageDialog("設定の変更はCalsarix再起動後に有効となります。\nすぐにCalsarixを再起動しますか？\n※表示中の間取り図がある場合は破棄されます。", MessageBoxButton.OKCancel, MessageBoxImage.Question, "作図画面に戻る,ＯＫ")
            {
                Owner = this._page
            };
            d.ShowDialog();
            MessageBoxResult result1 = d.GetDlgResult();
            // A restart happens only when the prompt's DialogResult is true and GetDlgResult
            // reports Cancel; any other answer leaves the app running with the saved settings
            // pending.
            if (d.DialogResult == true && result1 == MessageBoxResult.Cancel)
            {
                CancelEventArgs e1;
                e1 = new CancelEventArgs(false);
                if (!e1.Cancel)
                {
                    //自動保存ファイルの掃除
                    AutoBackup ab = new AutoBackup();
                    // Auto-backup files are cleaned before restarting, in line with the prompt's
                    // warning that an open floor plan is discarded.
                    ab.AutoBackupFileClern();
                    // App.mutex is closed before Application.Restart starts the new process, and
                    // Environment.Exit(0) then ends this one, so the method never returns on this
                    // path.
                    App.mutex.Close();
                    System.Windows.Forms.Application.Restart();
                    Environment.Exit(0);
                }
            }
        }

        /// <summary>
        /// XMLデータロード
        /// </summary>
        private void LoadXml(bool userSetting = false)
        {
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);

            // MaxParts defaults to 40 when it is absent; here it only feeds the label, and the add
            // button reads the limit again on its own.
            int maxCount = (int)XmlInstance.XmlPalette.GetDatumDecimal(sectionFavoriteName, "MaxParts", 40);
            lblMaxParts.Content = "（最大" + maxCount + "個まで登録可能）";
            //パレットＸＭＬ読み込み
            this.TabItemFavorite_CmbPalet.Items.Clear();
            // With userSetting true, every count and item below is read from XmlPalette.Default
            // instead of the current settings, so each read is paired with its Default
            // counterpart.
            int dataCount = XmlInstance.XmlPalette.GetItemsCount("SubPalette", "SectionName");
            if (userSetting) { dataCount = XmlInstance.XmlPalette.Default.GetItemsCount("SubPalette", "SectionName"); }
            for (int i = 0; i < dataCount; i++)
            {
                string sectionName = XmlInstance.XmlPalette.GetItemString("SubPalette", "SectionName", i, "");
                if (userSetting) { sectionName = XmlInstance.XmlPalette.Default.GetItemString("SubPalette", "SectionName", i, ""); }
                //お気に入りと方位は除く
                if (sectionFavoriteName != sectionName && "方位" != sectionName)
                {
                    // Favorites and the direction section are skipped, so neither can serve as a
                    // source of parts to add.
                    TabItemFavorite_CmbPalet.Items.Add(sectionName);
                }
            }
            // After the clear, nothing is selected; selecting index 0 when the combo has items
            // raises SelectionChanged, which fills the left grid from the first section.
            this.TabItemFavorite_CmbPalet.SelectedIndex = 0;

            //お気に入りデータ取得
            this.source2.Clear();


            //部品白黒色転換フラグ
            string Black_White = "black";


            //ＸＭＬからの読込みを行う
            dataCount = XmlInstance.XmlPalette.GetItemsCount(sectionFavoriteName, KeyUserCommandName);
            if (userSetting) { dataCount = XmlInstance.XmlPalette.Default.GetItemsCount(sectionFavoriteName, KeyUserCommandName); }
            Log4net.DebugFormat("{0} - お気に入り個数:{1}", MethodBase.GetCurrentMethod().Name, dataCount);
            for (int i = 0; i < dataCount; i++)
            {

                string data = XmlInstance.XmlPalette.GetItemString(sectionFavoriteName, KeyUserCommandName, i, "");
                if (userSetting) { data = XmlInstance.XmlPalette.Default.GetItemString(sectionFavoriteName, KeyUserCommandName, i, ""); }
                // Field 3 names the section whose image folder holds the icon and field 5 is the
                // image key, so a template with fewer than six fields throws
                // IndexOutOfRangeException below.
                string[] buf = data.Split(',');

                Log4net.DebugFormat("{0} - item:{1}/data:{2}", MethodBase.GetCurrentMethod().Name, i, data);

                //パレットのアイコンイメージをイメージコンポーネントに表示
                string iconPlace = XmlInstance.XmlImage.GetCombinedFolderPath(buf[3], buf[5], Black_White, "", "");
                string windowimagepath = Path.Combine(new CalsarixSystemPath().GetSystemImages(), iconPlace);
                // SymbolName is the icon file name without its extension; for example, a path
                // ending in door.png gives door. The add button compares this value to detect
                // duplicates.
                string name = Path.GetFileNameWithoutExtension(windowimagepath);

                // Loaded rows carry the favorites section as GroupName, while rows added from the
                // left grid keep the name of the section they came from.
                Data item = new Data()
                {
                    GroupName = sectionFavoriteName,
                    SymbolName = name,
                    SymbolImage = windowimagepath,
                    Template = data,
                };
                this.source2.Add(item);
            }

            // The grid is rebound so that it rebuilds its rows from the refilled collection.
            this.TabItemFavorite_dg2.ItemsSource = null;
            this.TabItemFavorite_dg2.ItemsSource = this.source2;

        }

        /// <summary>
        /// 設定内容保存
        /// </summary>
        public void SaveXml()
        {
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);


            List<string> Srclist = new List<string>();
            List<string> Srclist2 = new List<string>();


            //お気に入りの項目削除
            XmlInstance.XmlPalette.RemoveKey(sectionFavoriteName, KeyUserCommandName);
            //お気に入りシンボル削除(パスのみ)
            {
                string keyindex = "";
                // The favorites UserCommand entries have just been removed; the image and symbol
                // keys are then removed by number, from 1 up to the count registered in XmlImage
                // and XmlSymbol (0 when none is registered). With a count of 3, Icon1, Icon2 and
                // Icon3 go.
                int count = (int)XmlInstance.XmlImage.GetSectionRegistered(sectionFavoriteName, 0);
                for (int i = 0; i < count; i++)
                {
                    keyindex = (i + 1).ToString();
                    //削除前にパスをメモしておく（シンボルのFoloderNameになるため）
                    Srclist.Add(XmlInstance.XmlImage.GetPath(sectionFavoriteName, ImageKeyName + keyindex, ""));
                    XmlInstance.XmlImage.RemoveKey(sectionFavoriteName, ImageKeyName + keyindex);
                }
                count = (int)XmlInstance.XmlSymbol.GetSectionRegistered(sectionFavoriteName, 0);
                for (int i = 0; i < count; i++)
                {
                    keyindex = (i + 1).ToString();
                    //削除前にパスをメモしておく（シンボルキー）
                    Srclist2.Add(XmlInstance.XmlSymbol.GetPath(sectionFavoriteName, SymbolKeyName + keyindex, ""));
                    XmlInstance.XmlSymbol.RemoveKey(sectionFavoriteName, SymbolKeyName + keyindex);
                }
            }

            // Templates are written at indexes 0 to Count-1 in the right grid's order after the
            // old entries were removed, so the file holds exactly the list as edited. An empty
            // list leaves the UserCommand key removed.
            int dcnt1 = this.source2.Count;
            for (int i = 0; i < dcnt1; i++)
            {
                string[] buf = this.source2[i].Template.Split(',');
                XmlInstance.XmlPalette.SetItemString(sectionFavoriteName, KeyUserCommandName, i, this.source2[i].Template);
            }

            // Any exception from this method reaches btnYes_Click, which shows it and keeps the
            // dialog open.
            XmlInstance.XmlPalette.SaveSettings();
        }


        /// <summary>
        /// イメージファイルをコピーする
        /// </summary>
        /// <param name="sectionName">設定ファイルに記載したセクション名</param>
        /// <param name="cmdName">設定ファイルに記載したイメージキーからイメージ名を取得する</param>
        /// <returns>コピーしたＲＡＷファイル名</returns>
        private string FileCopyImage(string sectionName, string cmdName)
        {
            Log4net.DebugFormat("{0} - {1}/{2}", MethodBase.GetCurrentMethod().Name, sectionName, cmdName);
            // Stays empty when no entry of the section has field 4 equal to cmdName, so an empty
            // return means nothing was copied.
            string stcollname = "";
            try
            {
                int cnt = XmlInstance.XmlPalette.GetItemsCount(sectionName, KeyUserCommandName);
                for (int i = 0; i < cnt; i++)
                {
                    string[] buf = XmlInstance.XmlPalette.GetItemString(sectionName, KeyUserCommandName, i, "").Split(',');
                    // Field 4 is the command name matched against cmdName and field 5 is the image
                    // key; only the first matching entry is copied, because of the break.
                    if (buf[4] == cmdName)
                    {
                        string blackfolder = XmlInstance.XmlImage.GetCombinedFolderPath(sectionName, buf[5], "black", "", "");
                        string whitefolder = XmlInstance.XmlImage.GetCombinedFolderPath(sectionName, buf[5], "white", "", "");
                        CalsarixSystemPath sysPath = new CalsarixSystemPath();
                        string sysimage = sysPath.GetSystemImages();
                        string srcblackfile = Path.Combine(sysimage, blackfolder);
                        string srcwhitefile = Path.Combine(sysimage, whitefolder);
                        // Both copies take the black source's file name, so the white file is
                        // stored under that name as well.
                        string filename = Path.GetFileName(srcblackfile);
                        string fovorikformeimage = Path.Combine(sysimage, sectionFavoriteName);
                        string fovorikblackimage = Path.Combine(fovorikformeimage, "black");
                        string fovorikwhiteimage = Path.Combine(fovorikformeimage, "white");
                        string dstblackfile = Path.Combine(fovorikblackimage, filename);
                        string dstwhitefile = Path.Combine(fovorikwhiteimage, filename);

                        Log4net.DebugFormat("{0} - SRC:{1}/DST:{2}", MethodBase.GetCurrentMethod().Name, srcblackfile, dstblackfile);
                        Log4net.DebugFormat("{0} - SRC:{1}/DST:{2}", MethodBase.GetCurrentMethod().Name, srcwhitefile, dstwhitefile);

                        //お気に入りパスが無い場合作成する
                        //画像情報
                        System.IO.Directory.CreateDirectory(fovorikformeimage);
                        // Both copies overwrite any file of the same name in the favorites black
                        // and white folders.
                        System.IO.File.Copy(srcblackfile, dstblackfile, true);
                        System.IO.File.Copy(srcwhitefile, dstwhitefile, true);


                        stcollname = Path.GetFileName(dstblackfile);
                        break;
                    }
                }
            }
            catch (FormatException ex)
            {
                // Only FormatException is caught and shown here; any other exception from the
                // reads or the copies goes to the caller.
                CalsarixMessageDialog dialog;
                dialog = new CalsarixMessageDialog(ex.ToString(), MessageBoxButton.OK, MessageBoxImage.Error)
                {
                    Owner = this,
                };
                dialog.ShowDialog();
            }
            return stcollname;
        }

        /// <summary>
        /// シンボルファイルをコピーする
        /// </summary>
        /// <param name="sectionName">設定ファイルに記載したセクション名</param>
        /// <param name="cmdName">設定ファイルに記載したイメージキーからイメージ名を取得する</param>
        /// <returns>コピーしたＲＡＷファイル名</returns>
        private string FileCopySymbol(string sectionName, string cmdName)
        {
            Log4net.DebugFormat("{0} - {1}/{2}", MethodBase.GetCurrentMethod().Name, sectionName, cmdName);
            string stcollname = "";
            try
            {
                CalsarixSystemPath sysPath = new CalsarixSystemPath();
                string sysRoot = sysPath.GetSystemRoot();
                string srcSymbolRoot = XmlInstance.XmlSymbol.GetDatumString("Path", "symbolRoot", "");

                int cnt = XmlInstance.XmlPalette.GetItemsCount(sectionName, KeyUserCommandName);
                for (int i = 0; i < cnt; i++)
                {
                    // An entry is copied only when field 4 equals cmdName and field 0 is not "0";
                    // field 6 is the symbol key used to build the source path.
                    string[] buf = XmlInstance.XmlPalette.GetItemString(sectionName, KeyUserCommandName, i, "").Split(',');
                    //データが有る場合
                    if (buf[4] == cmdName && buf[0] != "0")
                    {
                        string blackfolder = XmlInstance.XmlSymbol.GetCombinedFolderPath(sectionName, buf[6], "", "", "");
                        // whitefolder holds the system symbol root, and both the source and the
                        // destination paths are built under it.
                        string whitefolder = new CalsarixSystemPath().GetSystemSymbol();
                        string srcfile = Path.Combine(whitefolder, blackfolder);
                        string SrcPath = Path.GetDirectoryName(srcfile);
                        string filename = Path.GetFileName(srcfile);
                        string fovorikformeimage = Path.Combine(whitefolder, sectionFavoriteName);
                        string dstNormalFolderPath2 = Path.Combine(fovorikformeimage, filename);
                        Log4net.DebugFormat("{0} - SRC:{1}/DST:{2}", MethodBase.GetCurrentMethod().Name, srcfile, dstNormalFolderPath2);


                        //お気に入りパスが無い場合作成する
                        //画像情報
                        System.IO.Directory.CreateDirectory(fovorikformeimage);
                        System.IO.File.Copy(srcfile, dstNormalFolderPath2, true);
                        // A large variant is copied only when a Big folder exists under the source
                        // section and holds a file of the same name; it goes into a Big folder
                        // under the favorites folder, which is created if needed.
                        if (System.IO.Directory.Exists(Path.Combine(Path.Combine(whitefolder, sectionName), "Big")))
                        {
                            string srcfile2, dstfile2;
                            srcfile2 = whitefolder;
                            srcfile2 = Path.Combine(whitefolder, sectionName);
                            srcfile2 = Path.Combine(srcfile2, @"Big");
                            srcfile2 = Path.Combine(srcfile2, filename);
                            dstfile2 = whitefolder;
                            dstfile2 = Path.Combine(whitefolder, sectionFavoriteName);
                            dstfile2 = Path.Combine(dstfile2, @"Big");
                            dstfile2 = Path.Combine(dstfile2, filename);

                            if (File.Exists(srcfile2))
                            {
                                //お気に入りパスが無い場合作成する
                                //画像情報
                                System.IO.Directory.CreateDirectory(Path.Combine(Path.Combine(whitefolder, sectionFavoriteName), "Big"));
                                System.IO.File.Copy(srcfile2, dstfile2, true);
                            }
                        }

                        // Returns the bare file name of the copied symbol; as in FileCopyImage, it
                        // stays empty when no entry matched.
                        stcollname = Path.GetFileName(dstNormalFolderPath2);

                        break;
                    }
                }
            }
            catch (FormatException ex)
            {
                CalsarixMessageDialog dialog;
                dialog = new CalsarixMessageDialog(ex.ToString(), MessageBoxButton.OK, MessageBoxImage.Error)
                {
                    Owner = this,
                };
                dialog.ShowDialog();
            }
            return stcollname;
        }

        private void TabItemFavorite_CmbPalet_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);
            // Returns when the combo box has no sections; in that case the left grid keeps its
            // previous rows.
            if (TabItemFavorite_CmbPalet.Items.Count < 1) return;

            this.source1.Clear();
            // SelectedItem is one of the section-name strings that LoadXml added, so it is used
            // directly as the palette section to read.
            string selectedGroup = this.TabItemFavorite_CmbPalet.SelectedItem.ToString();

            //部品白黒色転換フラグ
            string Black_White = "black";

            //ＸＭＬからの読込みを行う
            int dataCount = XmlInstance.XmlPalette.GetItemsCount(selectedGroup, KeyUserCommandName);
            for (int i = 0; i < dataCount; i++)
            {
                string data = XmlInstance.XmlPalette.GetItemString(selectedGroup, KeyUserCommandName, i, "");
                string[] buf = data.Split(',');
                // Entries whose command field contains SEPARATOR or SPACE are layout entries and
                // are left out of the list of parts.
                if (buf[4].IndexOf("SEPARATOR") == -1 && buf[4].IndexOf("SPACE") == -1)
                {

                    //パレットのアイコンイメージをイメージコンポーネントに表示
                    string iconPlace = XmlInstance.XmlImage.GetCombinedFolderPath(selectedGroup, buf[5], Black_White, "", "");
                    string windowimagepath = Path.Combine(new CalsarixSystemPath().GetSystemImages(), iconPlace);
                    string name = Path.GetFileNameWithoutExtension(windowimagepath);

                    // A part whose icon name is ヘルプ is not offered for adding.
                    if (name != "ヘルプ")
                    {
                        Data item = new Data()
                        {
                            GroupName = selectedGroup,
                            SymbolName = name,
                            SymbolImage = windowimagepath,
                            Template = data,
                        };
                        this.source1.Add(item);

                    }
                }
            }

            this.TabItemFavorite_dg1.ItemsSource = null;
            this.TabItemFavorite_dg1.ItemsSource = this.source1;

        }

        /// <summary>
        /// 追加ボタンクリック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TabItemFavorite_BtnAdd_Click(object sender, RoutedEventArgs e)
        {
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);

            //一覧のインデックスが-1の場合は選択されていないということ
            int imageIndex = this.TabItemFavorite_dg1.SelectedIndex;
            // The left grid's selected index is used as an index into source1, so the grid's row
            // order must match the collection.
            if (imageIndex < 0)
            {
                CalsarixMessageDialog dialog;
                dialog = new CalsarixMessageDialog("追加する部品を選択してください", MessageBoxButton.OK, MessageBoxImage.Warning)
                {
                    Owner = this,
                };
                dialog.ShowDialog();
                return;

            }

            //部品インデックスが最大登録数を上回る場合警告を返し処理終了
            int imageIndex2 = this.source2.Count;
            // Here the limit defaults to 48 when MaxParts is absent; with a limit of 48 and 48
            // favorites already listed, the add is refused.
            int maxImageIndex = (int)XmlInstance.XmlPalette.GetDatumDecimal(sectionFavoriteName, "MaxParts", 48);
            if (imageIndex2 >= maxImageIndex)
            {
                CalsarixMessageDialog dialog;
                dialog = new CalsarixMessageDialog("最大登録数は" + maxImageIndex + "個までです", MessageBoxButton.OK, MessageBoxImage.Warning)
                {
                    Owner = this,
                };
                dialog.ShowDialog();
                return;

            }

            //左側グループ・部品名を取得し右側の検索を開始する
            bool ret = true;
            // The duplicate check compares SymbolName only, so two parts from different sections
            // whose icons share a file name count as the same part.
            for (int i = 0; i < imageIndex2; i++)
            {
                Data d1 = this.source1[imageIndex];
                Data d2 = this.source2[i];
                if (d1.SymbolName == d2.SymbolName)
                {
                    Log4net.DebugFormat("{0} - 右に存在/グループ:{1}/部品名:{2}", MethodBase.GetCurrentMethod().Name, this.source1[imageIndex].GroupName, this.source1[imageIndex].SymbolName);
                    ret = false;
                    break;
                }

            }

            //同じ部品が登録されていない場合、右に追加する
            if (ret)
            {
                //挿入位置を決める
                int imageIndex3 = this.TabItemFavorite_dg2.SelectedIndex;
                if (imageIndex3 < 0)
                {
                    imageIndex3 = this.TabItemFavorite_dg2.Items.Count - 1;
                }
                // The new row goes right after the selected favorite, or after the last row when
                // nothing is selected. With 3 favorites and none selected, Count-1 is 2, plus 1
                // gives index 3, an append; with row 0 selected, it goes to index 1.
                imageIndex3 = imageIndex3 + 1;

                //追加する
                this.source2.Insert(imageIndex3, this.source1[imageIndex]);
                Log4net.DebugFormat("{0} - 挿入位置:{1}/グループ:{2}/部品名:{3}", MethodBase.GetCurrentMethod().Name, imageIndex3, this.source1[imageIndex].GroupName, this.source1[imageIndex].SymbolName);

                this.TabItemFavorite_dg2.ItemsSource = null;
                this.TabItemFavorite_dg2.ItemsSource = this.source2;
                // The selection is set after rebinding, because replacing ItemsSource clears it;
                // the new row ends up selected, so repeated adds stack in order.
                this.TabItemFavorite_dg2.SelectedIndex = imageIndex3;
            }
            else
            {
                CalsarixMessageDialog dialog;
                dialog = new CalsarixMessageDialog("既に同じ部品が登録されています", MessageBoxButton.OK, MessageBoxImage.Warning)
                {
                    Owner = this,
                };
                dialog.ShowDialog();
                return;
            }
        }

        /// <summary>
        /// 削除ボタンクリック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TabItemFavorite_BtnDel_Click(object sender, RoutedEventArgs e)
        {
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);

            //一覧のインデックスが-1の場合は選択されていないということ
            int imageIndex = this.TabItemFavorite_dg2.SelectedIndex;
            if (imageIndex < 0)
            {
                CalsarixMessageDialog dialog;
                dialog = new CalsarixMessageDialog("削除する部品を選択してください", MessageBoxButton.OK, MessageBoxImage.Warning)
                {
                    Owner = this,
                };
                dialog.ShowDialog();
                return;

            }
            Log4net.DebugFormat("{0} - 削除位置:{1}/グループ:{2}/部品名:{3}", MethodBase.GetCurrentMethod().Name, imageIndex, this.source2[imageIndex].GroupName, this.source2[imageIndex].SymbolName);

            this.source2.RemoveAt(imageIndex);
            this.TabItemFavorite_dg2.ItemsSource = null;
            this.TabItemFavorite_dg2.ItemsSource = this.source2;
            // The row above the deleted one becomes selected; deleting row 0 gives -1, which
            // leaves nothing selected.
            this.TabItemFavorite_dg2.SelectedIndex = imageIndex - 1;
        }

        /// <summary>
        /// ↑ボタンをクリックしたときに一つ上へ移動する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TabItemFavorite_BtnUp_Click(object sender, RoutedEventArgs e)
        {
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);

            //一覧のインデックスが-1の場合は選択されていないということ
            int imageIndex = this.TabItemFavorite_dg2.SelectedIndex;
            if (imageIndex < 0)
            {
                CalsarixMessageDialog dialog;
                dialog = new CalsarixMessageDialog("移動する部品を選択してください", MessageBoxButton.OK, MessageBoxImage.Warning)
                {
                    Owner = this,
                };
                dialog.ShowDialog();
                return;
            }

            //０ではない場合一つ上の部品と入れ替え
            if (imageIndex != 0)
            {
                // Moving up is a remove and an insert one place higher: selecting row 2 and
                // pressing up puts that row at 1, and the former row 1 shifts to 2. Row 0 is left
                // unchanged.
                Data d = this.source2[imageIndex];
                this.source2.RemoveAt(imageIndex);
                this.source2.Insert(imageIndex - 1, d);
                Log4net.DebugFormat("{0} - 削除位置:{1}/グループ:{2}/部品名:{3}", MethodBase.GetCurrentMethod().Name, imageIndex, d.GroupName, d.SymbolName);
                this.TabItemFavorite_dg2.ItemsSource = null;
                this.TabItemFavorite_dg2.ItemsSource = this.source2;
                this.TabItemFavorite_dg2.SelectedIndex = imageIndex - 1;
            }


        }

        /// <summary>
        /// ↓ボタンクリックしたら一つ下と入れ替え
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TabItemFavorite_BtnDn_Click(object sender, RoutedEventArgs e)
        {
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);

            //一覧のインデックスが-1の場合は選択されていないということ
            int imageIndex = this.TabItemFavorite_dg2.SelectedIndex;
            if (imageIndex < 0)
            {
                CalsarixMessageDialog dialog;
                dialog = new CalsarixMessageDialog("移動する部品を選択してください", MessageBoxButton.OK, MessageBoxImage.Warning)
                {
                    Owner = this,
                };
                dialog.ShowDialog();
                return;
            }

            //最後の部品ではない場合一つ下の部品と挿入位置を入れ替える
            if (this.source2.Count - 1 != imageIndex)
            {
                // The last row is not moved; for row 1 in a list of 3, the row goes to index 2 and
                // stays selected there.
                Data d = this.source2[imageIndex];
                this.source2.RemoveAt(imageIndex);
                this.source2.Insert(imageIndex + 1, d);
                Log4net.DebugFormat("{0} - 削除位置:{1}/グループ:{2}/部品名:{3}", MethodBase.GetCurrentMethod().Name, imageIndex + 1, d.GroupName, d.SymbolName);

                this.TabItemFavorite_dg2.ItemsSource = null;
                this.TabItemFavorite_dg2.ItemsSource = this.source2;
                this.TabItemFavorite_dg2.SelectedIndex = imageIndex + 1;
            }


        }

        /// <summary>
        /// esc押したらダイアログを閉じる
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);

            // Escape closes the dialog without saving and without setting DialogResult.
            if (e.Key == Key.Escape)
            {
                this.Close();
            }

        }

        /// <summary>
        /// 全削除ボタンクリック
        /// </summary>
        /// <param name="sender">ボタン</param>
        /// <param name="e">イベント</param>
        private void btnAllDel_Click(object sender, RoutedEventArgs e)
        {
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);

            CalsarixMessageDialog dialog;
            dialog = new CalsarixMessageDialog("設定内容を初期化してよろしいですか？", MessageBoxButton.OKCancel, MessageBoxImage.Question, "はい,いいえ")
            {
                Owner = this,
            };
            dialog.ShowDialog();
            MessageBoxResult result1 = dialog.GetDlgResult();
            // Only a Cancel result stops here; any other result goes on to clear the list.
            if (result1 == MessageBoxResult.Cancel) return;

            //お気に入りデータ取得
            this.source2.Clear();
            this.TabItemFavorite_dg2.ItemsSource = this.source2;

            //削除してXMLセーブ
            XmlInstance.XmlPalette.RemoveKey(sectionFavoriteName, KeyUserCommandName);
            // Unlike the list buttons, this removes the favorites entries from XmlPalette and
            // saves them at once, so closing the dialog afterwards does not bring them back.
            XmlInstance.XmlPalette.SaveSettings();


        }

        /// <summary>
        /// 戻るボタンクリック
        /// </summary>
        /// <param name="sender">ボタン</param>
        /// <param name="e">イベント</param>
        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);
            CalsarixMessageDialog dialog;
            dialog = new CalsarixMessageDialog(this.Title + "の設定内容を標準に戻しますか？", MessageBoxButton.OKCancel, MessageBoxImage.Question, "標準に戻す,戻さない")
            {
                Owner = this,
            };
            dialog.ShowDialog();
            MessageBoxResult result1 = dialog.GetDlgResult();
            if (result1 == MessageBoxResult.Cancel) return;

            //お気に入りデータ取得
            this.source2.Clear();
            this.TabItemFavorite_dg2.ItemsSource = this.source2;
            //削除してXMLセーブ
            string userSetting = "お気に入り標準設定";
            // Start in the standard-settings section is set to 0 and saved before
            // InitPaletteUserCommandCopy is called; LoadXml(false) then refills the combo box and
            // the favorites list from XmlPalette as it stands after that call.
            XmlInstance.XmlPalette.SetDatumDecimal(userSetting, "Start", 0);
            XmlInstance.XmlPalette.SaveSettings();


            _page.InitPaletteUserCommandCopy();

            this.LoadXml(false);

        }
        /// <summary>
        /// One grid row, shared by both lists; adding a part puts the same instance from source1
        /// into source2 rather than a copy.
        /// </summary>
        public class Data
        {
            public string GroupName { get; set; }

            public string SymbolName { get; set; }
            public string SymbolImage { get; set; }
            /// <summary>
            /// The raw comma-separated palette entry; SaveXml writes this string back unchanged,
            /// while the other properties are only for display and duplicate checks.
            /// </summary>
            public string Template { get; set; }
        }
    }
}
