/*
 * Holds one image control together with its icon's folder and file name, and swaps the pictures of
 * all listed controls when the background changes. Exec ignores its own instance's fields and
 * works only on the list it receives. It loads each file from Images\DirPath\background
 * folder\FileName into a new bitmap and a tooltip.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace Briveto.Madori.Common
{
    public class PanelImageChangeInfo
    {
        /// <summary>
        /// 表示しているImgを受けるHandle
        /// </summary>
        private System.Windows.Controls.Image _imgObj;
        public System.Windows.Controls.Image ImgObj
        {
            get { return _imgObj; }
            set { _imgObj = value; }
        }
        /// <summary>
        /// ReadしているIMGファイルのパス
        /// </summary>
        private string _dirPath;
        public string DirPath
        {
            get { return _dirPath; }
            set { _dirPath = value; }
        }
        /// <summary>
        /// ReadしているIMGファイル名
        /// </summary>
        private string _fileName;
        public string FileName
        {
            get { return _fileName; }
            set { _fileName = value; }
        }

        public PanelImageChangeInfo(System.Windows.Controls.Image img, string path, string name)
        {
            _imgObj = img;
            _dirPath = path;
            _fileName = name;
        }

        /// <summary>
        /// This constructor leaves all three fields null, so set them before the object goes into a
        /// list for Exec.
        /// </summary>
        public PanelImageChangeInfo()
        {

        }

        /// <summary>
        /// 背景が変わったときにリストを使って各イメージの入れ替え
        /// </summary>
        /// <param name="imgBlackWhite">imgダイレクトリ名</param>
        /// <param name="lst">黒背景、白背景情報</param>
        public void Exec(string imgBlackWhite,List<PanelImageChangeInfo> lst)
        {
            // 背景の色設定がなければ、システム設定のフォルダ名（既定はblack）にする
            // 背景からのImageを決める。
            if (imgBlackWhite == "")
            {
                // Only the empty string takes this fallback; a null argument is passed on to
                // Path.Combine, which throws.
                imgBlackWhite = XmlInstance.XmlConfig.GetDatumString("System", "SystemBackColorImageFolderName", "black");
            }
            // パレットの表示イメージパス ex:C:\ProgramData\CalraBex\Calsarix\Images
            string path = new CalsarixSystemPath().GetSystemImages();

            // Entries are handled in list order; an empty list changes nothing, though the config
            // and Images path are still read.
            foreach (PanelImageChangeInfo o in lst)
            {
                // パレットの表示イメージパス + コマンド属性のImages\白黒値の下の指定ファイル名
                // パレットのアイコンのイメージフルパスを作る
                string strFullPath = Path.Combine(Path.Combine(Path.Combine(path, o.DirPath), imgBlackWhite), o.FileName);
                System.Windows.Controls.Image img = o.ImgObj;
                // ファイルをStream型にする
                var ms = new MemoryStream(File.ReadAllBytes(strFullPath));
                WriteableBitmap wbm = new WriteableBitmap(BitmapFrame.Create(ms));
                ms.Close();
                img.Source = wbm;
                // Replace removes every ".png" and is case-sensitive: Zoom.png gives Zoom, but
                // Zoom.PNG stays as it is.
                string tip = o.FileName.Replace(".png", "");
                img.ToolTip = tip;
            }
        }
    }
}
