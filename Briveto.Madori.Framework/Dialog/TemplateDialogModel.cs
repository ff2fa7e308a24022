/*
 * Builds the list of template files that a selection dialog shows and tracks which one is
 * selected. InitList scans one folder for files matching "*.mz?", optionally keeps only names
 * containing a search string, and turns each file into a TemplateDialogModelFile with size, dates,
 * a sibling preview image path and author details. Author details come from a sibling ".inf" file
 * when it exists, otherwise from configuration or fixed demo values. After the list is built, the
 * first entry becomes the selection, which raises PropertyChanged for SelectedFile.
 */
using Briveto.Lib.XmlProfile;
using Briveto.Madori.Common;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;

namespace Briveto.Madori.Framework.Dialog
{
    /// <summary>
    /// 選択画面コントロールのモデル
    /// </summary>
    public class TemplateDialogModel : INotifyPropertyChanged
    {
        /// <summary>
        /// 選択ファイル
        /// </summary>
        private TemplateDialogModelFile selectedFile;

        /// <summary>
        /// デフォルトのコンストラクタ
        /// </summary>
        public TemplateDialogModel()
        {
        }

        /// <summary>
        /// 引数付きコンストラクタ
        /// </summary>
        /// <param name="loadPath"></param>
        /// <param name="mode"></param>
        public TemplateDialogModel(string loadPath, int mode, string viewSearch, bool license)
        {
            //テンプレート一覧作成
            InitList(loadPath, mode, viewSearch,license);
        }

        /// <summary>
        /// ファイルリストを初期化する
        /// </summary>
        public void InitList(string loadPath, int mode, string viewSearch, bool license)
        {
            string path = new CalsarixSystemPath().GetSystemTemplate();
            path = loadPath;

            // When the folder is missing, the method returns before touching Files or
            // SelectedFile, so a model built by the constructor keeps both null.
            if (Directory.Exists(path) == false)
            {
                return;
            }
            ObservableCollection<TemplateDialogModelFile> observableFiles = new ObservableCollection<TemplateDialogModelFile>();
            // The "?" wildcard matches zero or one character, so both "a.mz" and "a.mzt" are
            // picked up.
            string[] files = Directory.GetFiles(path, "*.mz?");
            // viewSearch must not be null, because its Length is read; an empty string skips
            // filtering.
            if (viewSearch.Length > 0)
            {
                List<string> searchList = new List<string>();
                foreach (var item in files)
                {
                    // The match is a case-sensitive substring test on the name including its
                    // extension, so "plan" keeps "plan01.mzt" but not "Plan01.mzt".
                    if (Path.GetFileName(item).IndexOf(viewSearch) >= 0)
                    {
                        searchList.Add(item);
                    }
                }
                files = searchList.ToArray();               // 条件付き配列
            }
            foreach (var item in files)
            {
                //ファイル名取得
                string fileName = Path.GetFileNameWithoutExtension(item);
                //ファイル情報取得
                string fileImage = Path.ChangeExtension(item, "png");
                //ファイルサイズ取得
                FileInfo fi = new FileInfo(item);
                // Bytes are divided by 1024 and shown with one or two decimals, e.g. 1234 bytes
                // gives 1.205… and so "1.21KB".
                float size = (float)fi.Length / 1024f;
                string fileSize = size.ToString("0.0#") + "KB";
                //ファイル作成日時取得
                DateTime createTime = File.GetCreationTime(item);

                //ファイル名取得
                fileName = Path.GetFileNameWithoutExtension(fileImage);

                //テキストファイルセット
                string fileCreateUser = "";
                string fileCreateTime = "";
                string fileRewriteUser = "";
                string fileRewriteTime = "";
                // The sidecar ".inf" file shares the template's name; only its first line is read.
                string infoFilePath = Path.ChangeExtension(item, "inf");
                if (System.IO.File.Exists(infoFilePath))
                {
                    //テキストファイル読取
                    string line = "";
                    using (StreamReader strmReader = new StreamReader(infoFilePath))
                    {
                        line = strmReader.ReadLine();
                    }
                    string[] strData = line.Split(',');
                    // The line must hold exactly four comma-separated fields: creator, updater,
                    // creation time, update time. Any other count leaves all four display strings
                    // empty.
                    if (strData.Length == 4)
                    {
                        // ファイル作成者
                        fileCreateUser = strData[0];

                        // ファイル更新者
                        fileRewriteUser = strData[1];

                        // ファイル作成者日付
                        fileCreateTime = strData[2];
                        string format = "yyyyMMddHHmmss";
                        // Both timestamps must be exactly in yyyyMMddHHmmss form, or ParseExact
                        // throws and the whole scan stops.
                        DateTime dt = DateTime.ParseExact(fileCreateTime, format, null);
                        fileCreateTime = $"{dt.ToShortDateString()} {dt.ToLongTimeString()}";

                        // ファイル更新日付
                        fileRewriteTime = strData[3];
                        DateTime dtRewrite = DateTime.ParseExact(fileRewriteTime, format, null);
                        fileRewriteTime = $"{dtRewrite.ToShortDateString()} {dtRewrite.ToLongTimeString()}";
                    }
                }
                else
                {
                    // Without a sidecar, both dates fall back to the file system creation time;
                    // only the user name depends on license.
                    if (license)
                    {
                        // The user name is read from the "Share"/"UserName" configuration entry,
                        // with Environment.MachineName passed as the third argument.
                        fileRewriteUser = fileCreateUser = XmlInstance.XmlConfig.GetDatumString("Share", "UserName",Environment.MachineName);
                        fileCreateTime = $"{createTime.ToShortDateString()} {createTime.ToLongTimeString()}";
                        fileRewriteTime = $"{createTime.ToShortDateString()} {createTime.ToLongTimeString()}";

                    }
                    else
                    {
                        fileCreateUser = "Demo User";
                        fileRewriteUser = "Demo User";
                        fileCreateTime = $"{createTime.ToShortDateString()} {createTime.ToLongTimeString()}";
                        fileRewriteTime = $"{createTime.ToShortDateString()} {createTime.ToLongTimeString()}";
                    }
                    
                }


                observableFiles.Add(new TemplateDialogModelFile
                {
                    m_FilePath = item,
                    m_ImagePath = mode == 0 ? "" : fileImage,
                    m_FileNameNoExt = fileName,
                    m_CreateUser = fileCreateUser,
                    m_CreateDate = fileCreateTime,
                    m_UpdateUser = fileRewriteUser,
                    m_UpdateDate = fileRewriteTime,
                    m_FileSize = fileSize,
                    m_FileDate = $"{createTime.ToShortDateString()}",           // 日付
                    m_FileTime = $"{createTime.ToLongTimeString()}"                 // 時刻
                });
            }
            Files = observableFiles;

            //少なくとも1つは選択されている状態
            if (files.Length != 0)
            {
                SelectedFile = observableFiles[0];
            }
        }

        /// <summary>
        /// ファイルリスト
        /// </summary>
        public ObservableCollection<TemplateDialogModelFile> Files { get; set; }

        /// <summary>
        /// 選択されているファイル
        /// </summary>
        public TemplateDialogModelFile SelectedFile
        {
            get { return selectedFile; }
            set
            {
                // The notification is raised on every assignment, even when the same file is set
                // again.
                selectedFile = value;
                this.NotifyPropertyChanged("SelectedFile");
            }
        }



        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string info)
        {
            // Without subscribers, raising the event is skipped, so nothing happens.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
    }
}
