using System.IO;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace Briveto.Madori.Common
{
    /// <summary>
    /// Loads a palette button's icon from the Images folder, from the subfolder for the current
    /// background (black or white), as PanelImageChangeInfo does when the background changes.
    /// </summary>
    public class PaletteImageLoad
    {
        /// <summary>
        /// Images\フォルダ名\背景色フォルダ\ファイル名 のイメージ（ファイルがなければnull）
        /// </summary>
        public Image ImgFileLoad(string dirName, string fileName)
        {
            string folder = XmlInstance.XmlConfig.GetDatumString("System", "SystemBackColorImageFolderName", "black");
            string path = Path.Combine(Path.Combine(Path.Combine(new CalsarixSystemPath().GetSystemImages(), dirName), folder), fileName);
            if (fileName.Length == 0 || !File.Exists(path))
            {
                return null;
            }
            // The bitmap is made from a copy of the bytes, so the file is not held open.
            var stream = new MemoryStream(File.ReadAllBytes(path));
            Image img = new Image();
            img.Source = new WriteableBitmap(BitmapFrame.Create(stream));
            stream.Close();
            return img;
        }
    }
}
