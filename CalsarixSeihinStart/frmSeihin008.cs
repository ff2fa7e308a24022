/*
 * Handles the events of the form that its designer half lays out. Loading points the two logo
 * images at a folder under the common application data directory, named after the executable's own
 * folder. The link opens a web page, and both the button and any attempt to close the form end the
 * whole process.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using static CalsarixSeihinStart.basTaiken001;
using System.Drawing.Drawing2D;

namespace CalsarixSeihinStart
{
    public partial class frmSeihin008 : Form
    {

        /// <summary>
        /// Exiting here ends the process while the form is still closing, so whatever code showed
        /// this form never gets control back.
        /// </summary>
        private void frmSeihin008_FormClosing(object sender, FormClosingEventArgs e)
        {
            // プログラム全体を終了する
            Environment.Exit(0);
        }
        private void frmSeihin008_Load(object sender, EventArgs e)
        {
            // 現在のプロセスの情報から実行ファイルの場所をフルパスで取得
            string currentDir = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);

            // 実行ファイルのディレクトリ名を取得
            var exeDirName = Path.GetFileName(Path.GetDirectoryName(Application.ExecutablePath));

            // アイコン画像は共通パス
            PictureBox5.ImageLocation = Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + "\\Calrabex\\" + exeDirName + "\\" + "calsarix_icon2.png";
            // With the executable in a folder named App, this path is the common application data
            // folder followed by \Calrabex\App\logo_white_w90.png, replacing the designer's
            // relative file name.
            PictureBox2.ImageLocation = Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + "\\Calrabex\\" + exeDirName + "\\" + "logo_white_w90.png";

            // フォームのサイズ変更を無効
            FormBorderStyle = FormBorderStyle.FixedSingle;

        }

        public frmSeihin008()
        {
            FormClosing += frmSeihin008_FormClosing;
            Load += frmSeihin008_Load;

            // この呼び出しはデザイナーで必要です。
            InitializeComponent();

            // Windowsの初期値位置を画面中央とする
            StartPosition = FormStartPosition.CenterScreen;
        }

        /// <summary>
        /// Unlike the OK button in frmSeihin007, nothing is launched here; the process simply
        /// exits.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // プログラム全体を終了する
            Environment.Exit(0);
        }

        /// <summary>
        /// LinkVisited is set before Process.Start, so the link shows as visited even if starting
        /// the page throws.
        /// </summary>
        private void lnkLblCalsarix_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // リンクされたテキストを訪問済み状態にします。
            lnkLblCalsarix.LinkVisited = true;

            // Webページを表示する
            System.Diagnostics.Process.Start("https://vendor.example/calsarix/entry/");
        }
    }
}
