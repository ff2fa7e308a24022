/*
 * Starts the trial build. It joins the command-line arguments into the floor-plan file name, then
 * shows frmSeihin007 while today is on or before PSTR_Kigen, and frmSeihin008 after it.
 */
using System;
using System.Globalization;
using System.Windows.Forms;

namespace CalsarixSeihinStart
{
    static class basTaiken001
    {
        // 体験版の有効期限
        public const string PSTR_Kigen = "2017/7/31";

        // 開く間取図ファイル（CalsarixPreStart から渡される。なければ ""）
        public static string PSTR_MzrFileName = "";

        [STAThread]
        public static void Main(string[] args)
        {
            // WinForms requires these two settings before any window is created, so they come
            // first.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // CalsarixPreStart passes the file unquoted, so a name with spaces arrives in pieces.
            PSTR_MzrFileName = string.Join(" ", args);
            // 有効期限内なら体験版の案内、過ぎていれば体験期間終了の画面
            if (DateTime.Today <= DateTime.ParseExact(PSTR_Kigen, "yyyy/M/d", CultureInfo.InvariantCulture))
                Application.Run(new frmSeihin007());
            else
                Application.Run(new frmSeihin008());
        }
    }
}
