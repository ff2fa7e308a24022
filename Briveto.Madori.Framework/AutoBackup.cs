/*
 * Writes and removes a single auto-backup file, autobackup.mzrb, inside the folder returned by
 * CalsarixSystemPath.GetSystemAutoBackup. The two-argument constructor keeps the MainPage and the
 * result of db.CreateCopy(). SaveAutoBackupFile then makes sure the folder exists, deletes any
 * previous backup, and hands that copy to MainPage.SaveCalsarixFile.
 */
using System.IO;

namespace Briveto.Madori.Framework
{
    /// <summary>
    /// 自動バックアップのクラス
    /// </summary>
    public class AutoBackup
    {
        private MainPage _page = null;
        private DB.ElemDB _db = null;
        private string _path = null;

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public AutoBackup()
        {
            // With no page or database, SaveAutoBackupFile returns without writing; only the
            // existence check and the deletion do anything on this instance.
            _page = null;
            _db = null;
            _path = GetAutoBackupFilePathName();
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="page">MainPageのインスタンス</param>
        /// <param name="db">ElemDBの複製をおこなうインスタンスの参照</param>
        public AutoBackup(MainPage page, DB.ElemDB db)
        {
            _page = page;
            // SaveAutoBackupFile saves this CreateCopy result, taken here at construction, rather
            // than db itself.
            _db = (DB.ElemDB)db.CreateCopy();
            _path = GetAutoBackupFilePathName();
        }

        /// <summary>
        /// 自動バックアップファイルのフルパスのファイル名を得る
        /// </summary>
        /// <returns></returns>
        public string GetAutoBackupFilePathName()
        {
            string folder = (new Common.CalsarixSystemPath()).GetSystemAutoBackup();
            return Path.Combine(folder, "autobackup.mzrb");
        }

        /// <summary>
        /// 自動バックアップファイルがあるかどうかを確認する
        /// </summary>
        /// <returns>true: バックアップファイルがある false: バックアップファイルがない</returns>
        public bool EnableAutoBackupFile()
        {
            return File.Exists(GetAutoBackupFilePathName()) ? true : false;
        }

        /// <summary>
        /// 自動バックアップファイルをクリアする
        /// </summary>
        public void AutoBackupFileClern()
        {
            if (EnableAutoBackupFile() == true)
            {
                File.Delete(GetAutoBackupFilePathName());
            }
        }

        /// <summary>
        /// 自動バックアップファイルを作る
        /// </summary>
        public void SaveAutoBackupFile()
        {
            if (_db == null)
            {
                return;
            }

            string folder = (new Common.CalsarixSystemPath()).GetSystemAutoBackup();
            if (Directory.Exists(folder) == false)
            {
                Directory.CreateDirectory(folder);
            }
            // The previous backup is removed first, so the new save starts with no file at the
            // path.
            AutoBackupFileClern();
            _page.SaveCalsarixFile(_db, GetAutoBackupFilePathName(), false, true);
        }
    }
}
