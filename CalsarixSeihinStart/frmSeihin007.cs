using System;
using System.Diagnostics;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;
using static CalsarixSeihinStart.basTaiken001;

namespace CalsarixSeihinStart
{
    public partial class frmSeihin007 : Form
    {
        /// <summary>
        /// Exit ends the whole process, so closing this window ends the launcher without starting
        /// the main program.
        /// </summary>
        private void frmSeihin007_FormClosing(object sender, FormClosingEventArgs e)
        {

            // プログラム全体を終了する
            Environment.Exit(0);
        }

        /// <summary>
        /// Replaces the designer's fixed date with PSTR_Kigen. It also loads the images from the
        /// shared application data folder, under a subfolder named after the executable's
        /// directory. For example, for ...\MzStart\start.exe, exeDirName is "MzStart".
        /// </summary>
        private void frmSeihin007_Load(object sender, EventArgs e)
        {

            // 有効期限
            lblKigen.Text = "Calsarix体験版は　" + basTaiken001.PSTR_Kigen + "　までご利用いただけます。";

            // 現在のプロセスの情報から実行ファイルの場所をフルパスで取得
            string currentDir = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);

            // 実行ファイルのディレクトリ名を取得
            var exeDirName = Path.GetFileName(Path.GetDirectoryName(Application.ExecutablePath));

            // アイコン画像は共通パス
            PictureBox5.ImageLocation = Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + "\\Calrabex\\" + exeDirName + "\\" + "calsarix_icon2.png";
            PictureBox2.ImageLocation = Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + "\\Calrabex\\" + exeDirName + "\\" + "logo_white_w90.png";

            // フォームのサイズ変更を無効
            FormBorderStyle = FormBorderStyle.FixedSingle;
        }

        public frmSeihin007()
        {
            FormClosing += frmSeihin007_FormClosing;
            Load += frmSeihin007_Load;

            // この呼び出しはデザイナーで必要です。
            InitializeComponent();

            // Windowsの初期値位置を画面中央とする
            StartPosition = FormStartPosition.CenterScreen;
        }

        /// <summary>
        /// Opening a URL with Process.Start relies on the shell to hand it to the default browser.
        /// </summary>
        private void lnkLblCalsarix_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // リンクされたテキストを訪問済み状態にします。
            lnkLblCalsarix.LinkVisited = true;

            // Webページを表示する
            System.Diagnostics.Process.Start("https://vendor.example/calsarix/entry/");
        }

        /// <summary>
        /// With PSTR_Kigen K and PSTR_MzrFileName F, the arguments read /D K /M OFF /F "F" /S OFF.
        /// Only F is quoted, so it may contain spaces and K must not. If calsarix.exe cannot start,
        /// Process.Start throws and the Exit below is never reached. Otherwise the launcher quits
        /// at once without waiting.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {

            // Calsarix Proを起動し、終了させる

            // プロセスの開始に必要な情報を保持するProcessStartInfoオブジェクトを生成
            ProcessStartInfo app = new ProcessStartInfo();

            // 起動するアプリケーションを指定（実行ファイルのパスとファイル名）
            app.FileName = "calsarix.exe";

            // アプリケーション起動時に渡す引数
            app.Arguments = "/D " + PSTR_Kigen + " /M OFF " + "/F " + "\"" + PSTR_MzrFileName + "\" " + "/S OFF";

            // 新しいウィンドウを作成しない
            app.CreateNoWindow = true;

            // シェル機能を使用しない
            app.UseShellExecute = false;

            // 未処理例外4発生時にエラーダイアログを表示
            app.ErrorDialog = true;
            app.ErrorDialogParentHandle = this.Handle;

            // Verb はプロセスでファイルを開く方法を制御するシェル コマンドを指定します。
            app.Verb = "Open";

            // 新しいプロセスのウィンドウを表示する
            app.WindowStyle = ProcessWindowStyle.Normal;

            // 新しいプロセスを開始する
            Process.Start(app);

            // プログラム全体を終了する
            Environment.Exit(0);
        }
    }
}
