/*
 * A settings dialog that gathers image-conversion options for a list of files and passes them to
 * ImageConvertDialog. The options are format, background colour, PNG transparency, output size,
 * output folder, colour mode and whether to show the folder. On load, LoadXml fills the controls
 * from the XML profile. On Yes, the dialog checks that the converter executable exists, reads the
 * controls into strings (GetDialogData), writes them back to the profile (SaveXml) and runs the
 * conversion dialog modally. It then exposes the child's DialogResult, FolderShow and OutPath to
 * its caller. The size comes either from a preset combo holding "W x H" text or from two numeric
 * boxes clamped to profile bounds, and editing a box switches to the custom size.
 */
using C1.WPF;
using Microsoft.Win32;
using Briveto.Madori.Common;
using Briveto.Lib.XmlProfile;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;


namespace Briveto.Madori.Framework.Dialog
{
    /// <summary>
    /// ImageConvertSeetingDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class ImageConvertSeetingDialog : Window
    {
        /// <summary>
        /// Owner page; it is only passed on to ImageConvertDialog.
        /// </summary>
        MainPage _page = null;
        /// <summary>
        /// Files to convert; they are only passed on to ImageConvertDialog.
        /// </summary>
        List<string> _lstFileName = null;

        public ImageConvertSeetingDialog(MainPage page, List<string> lstFileName)
        {
            InitializeComponent();

            this._page = page;
            this._lstFileName = lstFileName;
        }

        #region GetShortPath
        // ショートファイル名を取得する
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        private static extern UInt32 GetShortPathName(
            [MarshalAs(UnmanagedType.LPTStr)]string lpszLongPath,
            [MarshalAs(UnmanagedType.LPTStr)]StringBuilder lpszShortPath,
            uint cchBuffer
        );
        public static string GetShortPath(string path)
        {
            StringBuilder shortPath = new StringBuilder(1024);
            // The buffer holds 1024 characters. When the API returns 0 (failure), the input path
            // is returned unchanged.
            if (GetShortPathName(path, shortPath, (uint)shortPath.Capacity) == 0)
                return path; return shortPath.ToString();
        }
        #endregion

        /// <summary>
        /// 取得_FolderShow
        /// </summary>
        public bool FolderShow { get; set; }

        /// <summary>
        /// 取得_OutPath
        /// </summary>
        public string OutPath { get; set; }

        #region Event
        /// <summary>
        /// Window_Loaded
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // User values are loaded first. The size panel is then collapsed by calling its click
            // handler directly, which ignores its arguments.
            this.LoadXml(true);
            this.DataSizeClose_Click(null, null);
        }

        /// <summary>
        /// Window_Unloaded
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        #region btnNo_Click(1.いいえ)
        /// <summary>
        /// btnNo_Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnNo_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        #endregion

        #region btnYes_Click(2.はい)
        /// <summary>
        /// GetDialogData
        /// </summary>
        public void GetDialogData(out string outPath, out string height, out string width, out string fileFormat, out string backColor, out string pngTrans, out string grayScaleGradation)
        {
            int haikeiColor = 0;
            int pngtrans = 0;
            int saveWidth = 0;
            int saveHeight = 0;


            //変換ファイル形式
            int mode;
            // The format code is the 1-based position in the list built by LoadXml, so JPG at
            // index 2 gives "3". With nothing selected, SelectedIndex is -1 and the code is "0".
            mode = this.cboFormat.SelectedIndex + 1;
            fileFormat = mode.ToString();
            //背景色
            ColorConvert cc = new ColorConvert();
            // The brush's string form is converted by ColorConvert to an int, which is sent as
            // decimal text.
            haikeiColor = cc.Brush2ColorRef(this.btnHaikei.Background.ToString());
            backColor = haikeiColor.ToString();
            // The flag is read even when the checkbox is disabled for non-PNG formats, so a stale
            // "1" can be sent with BMP.
            if (this.chkToumei.IsChecked == true)
                pngtrans = 1;
            else
                pngtrans = 0;
            pngTrans = pngtrans.ToString();
            // 800 by 800 is the fallback whenever a preset size cannot be parsed.
            saveWidth = 800;
            saveHeight = 800;

            if (this.chkSize1.IsChecked == true)
            {
                // Appending "x" guarantees at least two parts, so tmpSize[1] exists even when the
                // text has no 'x'. For example, "1024 x 768" becomes "1024 x 768x", then parts
                // "1024 ", " 768" and "", giving 1024 by 768. "640" becomes "640" and "", giving
                // width 640 and the fallback height 800.
                string[] tmpSize = (this.cboImgSize1.Text + "x").Split('x');
                tmpSize[0] = tmpSize[0].Trim();
                tmpSize[1] = tmpSize[1].Trim();
                if (!int.TryParse(tmpSize[0], out saveWidth))
                {
                    saveWidth = 800;
                }
                if (!int.TryParse(tmpSize[1], out saveHeight))
                {
                    saveHeight = 800;
                }
            }
            else
            {
                // Custom values are truncated to int.
                saveWidth = (int)this.nBoxImgSizeX.Value;
                saveHeight = (int)this.nBoxImgSizeY.Value;
            }
            height = saveHeight.ToString();
            width = saveWidth.ToString();

            // GetFullPath resolves a relative path against the current directory and throws on an
            // empty or invalid path.
            outPath = System.IO.Path.GetFullPath(this.saveImgPath.Content.ToString());
            grayScaleGradation = "0";
            // The last checked of Color1 to Color3 wins, giving "0", "1" or "2". If none is
            // checked, the value stays "0".
            if (this.Color1.IsChecked == true)
            {
                grayScaleGradation = "0";
            }
            if (this.Color2.IsChecked == true)
            {
                grayScaleGradation = "1";
            }
            if (this.Color3.IsChecked == true)
            {
                grayScaleGradation = "2";
            }
        }

        private void btnYes_Click(object sender, RoutedEventArgs e)
        {
            string outPath;
            CalsarixSystemPath msp = new CalsarixSystemPath();
            // The check runs before anything is saved. A missing executable leaves the dialog open
            // with the profile untouched.
            if (!File.Exists(msp.GetImageConverterExeFullPathName()))
            {
                CalsarixMessageDialog mmBox = new CalsarixMessageDialog("ImageConverterがありません", MessageBoxButton.OK, MessageBoxImage.Exclamation, "ＯＫ");
                mmBox.Owner = this;
                mmBox.ShowDialog();
                return;
            }
            string height;
            string width;
            string fileFormat;
            string backColor;
            string pngTrans;
            string grayScaleGradation;
            // The slider value is always "1".
            string slider = "1";
            // Dataを取得する
            this.GetDialogData(out outPath, out height, out width, out fileFormat, out backColor, out pngTrans, out grayScaleGradation);
            // The accepted choices are saved, so LoadXml opens the dialog with them next time.
            this.SaveXml();
            
            ImageConvertDialog dlg = new ImageConvertDialog(this._page, this._lstFileName, outPath, height, width, fileFormat, backColor, pngTrans, grayScaleGradation, slider);
            dlg.ShowDialog();

            // Assigning DialogResult requires this window to have been opened with ShowDialog.
            this.DialogResult = dlg.DialogResult;
            
            // FolderShow and OutPath are set only on this path, for the caller to read after this
            // dialog returns.
            if (this.chkShowFolder.IsChecked == true)
                this.FolderShow = true;
            else
                this.FolderShow = false;


            this.OutPath = outPath;
            this.Close();
        }
        #endregion

        /// <summary>
        /// SaveXml
        /// </summary>
        public void SaveXml()
        {
            // 画像出力（ＩＭＡＧＥ）
            XmlInstance.XmlConfig.SetDatumDecimal("IMAGE", "FileFormat", this.cboFormat.SelectedIndex);
            ColorConvert cc = new ColorConvert();
            int haikeiColor = cc.Brush2ColorRef(this.btnHaikei.Background.ToString());
            XmlInstance.XmlConfig.SetDatumDecimal("IMAGE", "BackColor", haikeiColor);
            int pngtrans = 0;
            if (this.chkToumei.IsChecked == true)
                pngtrans = 1;
            else
                pngtrans = 0;
            XmlInstance.XmlConfig.SetDatumDecimal("IMAGE", "Transparent", pngtrans);
            // Mode 0 means the preset combo and 1 means the numeric boxes; LoadXml uses the same
            // meaning.
            int sizeMode = 0;
            if (this.chkSize1.IsChecked == true)
                sizeMode = 0;
            else
                sizeMode = 1;
            XmlInstance.XmlConfig.SetDatumDecimal("IMAGE", "ImageSizeMode", sizeMode);
            // The parsing mirrors GetDialogData, so the stored size equals the size sent to the
            // converter.
            int saveWidth = 800;
            int saveHeight = 800;
            if (this.chkSize1.IsChecked == true)
            {
                string[] tmpSize = (this.cboImgSize1.Text + "x").Split('x');
                tmpSize[0] = tmpSize[0].Trim();
                tmpSize[1] = tmpSize[1].Trim();
                if (!int.TryParse(tmpSize[0], out saveWidth))
                {
                    saveWidth = 800;
                }
                if (!int.TryParse(tmpSize[1], out saveHeight))
                {
                    saveHeight = 800;
                }
            }
            else
            {
                saveWidth = (int)this.nBoxImgSizeX.Value;
                saveHeight = (int)this.nBoxImgSizeY.Value;
            }
            // The size is stored under the "ImageClip" section, unlike the other options, and
            // LoadXml reads it from there.
            XmlInstance.XmlConfig.SetDatumDecimal("ImageClip", "ImageSizeCX", saveWidth);
            XmlInstance.XmlConfig.SetDatumDecimal("ImageClip", "ImageSizeCY", saveHeight);
            string fn = System.IO.Path.GetFullPath(this.saveImgPath.Content.ToString());
            XmlInstance.XmlConfig.SetDatumString("System", "SaveImgPath", fn);
            int showFolder = 0;
            if (this.chkShowFolder.IsChecked == true)
            {
                showFolder = 1;
            }
            else
            {
                showFolder = 0;
            }
            XmlInstance.XmlConfig.SetDatumDecimal("IMAGE", "ShowFolder", showFolder);

            XmlInstance.XmlConfig.SaveSettings("");
        }

        private void btnSentaku_Click(object sender, RoutedEventArgs e)
        {
            ColorDialog dlg = new ColorDialog();
            // The picker is seeded with the current background, and the returned colour becomes a
            // new solid brush.
            System.Windows.Media.Color cc = dlg.ShowColorDialog(this.btnHaikei.Background);
            this.btnHaikei.Background = new System.Windows.Media.SolidColorBrush(cc);

        }

        /// <summary>
        /// Transparency is enabled only for PNG; its checked state is kept when it is disabled.
        /// Every format change also forces the preset size mode.
        /// </summary>
        private void cboFormat_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Items.Clear in LoadXml drops the selection to -1 and raises this event, so the guard
            // avoids indexing with -1.
            if (this.cboFormat.SelectedIndex < 0)
                return;
            if (this.cboFormat.Items[this.cboFormat.SelectedIndex].ToString().ToUpper() == "PNG")
            {
                this.chkToumei.IsEnabled = true;
            }
            else
            {
                this.chkToumei.IsEnabled = false;
            }
            this.chkSize1.IsChecked = true;
        }

        /// <summary>
        /// A userSetting of true reads the user profile, and false reads its Default values. The
        /// size presets are always read from the user profile.
        /// </summary>
        private void LoadXml(bool userSetting = true)
        {
            // 画像出力（ＩＭＡＧＥ）
            this.cboFormat.Items.Clear();
            // The order of these items defines the format codes used by GetDialogData and SaveXml.
            this.cboFormat.Items.Add("BMP");
            this.cboFormat.Items.Add("GIF");
            this.cboFormat.Items.Add("JPG");
            this.cboFormat.Items.Add("PNG");
            this.cboFormat.Items.Add("TIFF");
            if (userSetting)
            {
                // Setting SelectedIndex raises cboFormat_SelectionChanged, which checks chkSize1.
                // The size mode is applied later in this method, so a saved custom mode still
                // wins.
                this.cboFormat.SelectedIndex = (int)XmlInstance.XmlConfig.GetDatumDecimal("IMAGE", "FileFormat", 0);
            }
            else
            {
                this.cboFormat.SelectedIndex = (int)XmlInstance.XmlConfig.Default.GetDatumDecimal("IMAGE", "FileFormat", 0);
            }
            ColorConvert cc = new ColorConvert();
            //背景色
            int haikeiColor = 0;
            if (userSetting)
            {
                haikeiColor = (int)XmlInstance.XmlConfig.GetDatumDecimal("IMAGE", "BackColor", 0xFFFF00);
            }
            else
            {
                haikeiColor = (int)XmlInstance.XmlConfig.Default.GetDatumDecimal("IMAGE", "BackColor", 0xFFFF00);
            }
            this.btnHaikei.Background = new System.Windows.Media.SolidColorBrush(cc.Colorref2Color(haikeiColor));

            int pngtrans = 0;
            if (userSetting)
            {
                pngtrans = (int)XmlInstance.XmlConfig.GetDatumDecimal("IMAGE", "Transparent", 0);
            }
            else
            {
                pngtrans = (int)XmlInstance.XmlConfig.Default.GetDatumDecimal("IMAGE", "Transparent", 0);
            }
            // Only a stored value of exactly 1 checks transparency.
            if (pngtrans == 1)
                this.chkToumei.IsChecked = true;
            else
                this.chkToumei.IsChecked = false;

            this.cboImgSize1.Items.Clear();
            int cnt = XmlInstance.XmlConfig.GetItemsCount("IMAGE", "ImageSizeCombo");
            for (int i = 0; i < cnt; i++)
            {
                string bz = XmlInstance.XmlConfig.GetItemString("IMAGE", "ImageSizeCombo", i);
                this.cboImgSize1.Items.Add(bz);
            }
            // The first preset is the default until a saved size matches.
            this.cboImgSize1.SelectedIndex = 0;
            this.nBoxImgSizeX.Value = 800;
            this.nBoxImgSizeY.Value = 800;
            int cx = (int)XmlInstance.XmlConfig.GetDatumDecimal("ImageClip", "ImageSizeCX", 800);
            int cy = (int)XmlInstance.XmlConfig.GetDatumDecimal("ImageClip", "ImageSizeCY", 800);
            int sizeMode = (int)XmlInstance.XmlConfig.GetDatumDecimal("IMAGE", "ImageSizeMode", 0);
            if (userSetting)
            {
                cx = (int)XmlInstance.XmlConfig.GetDatumDecimal("ImageClip", "ImageSizeCX", 800);
                cy = (int)XmlInstance.XmlConfig.GetDatumDecimal("ImageClip", "ImageSizeCY", 800);
                sizeMode = (int)XmlInstance.XmlConfig.GetDatumDecimal("IMAGE", "ImageSizeMode", 0);

            }
            else
            {
                cx = (int)XmlInstance.XmlConfig.Default.GetDatumDecimal("ImageClip", "ImageSizeCX", 800);
                cy = (int)XmlInstance.XmlConfig.Default.GetDatumDecimal("ImageClip", "ImageSizeCY", 800);
                sizeMode = (int)XmlInstance.XmlConfig.Default.GetDatumDecimal("IMAGE", "ImageSizeMode", 0);
            }
            // Mode 0 selects the preset radio, and any other value selects the custom radio.
            if (sizeMode == 0)
                this.chkSize1.IsChecked = true;
            else
                this.chkSize2.IsChecked = true;
            if (this.chkSize1.IsChecked == true)
            {
                // The saved size must match a preset's text exactly. For example, 1024 and 768
                // give "1024 x 768". With no match, the first preset stays selected and the saved
                // size is not shown.
                string size = string.Format("{0} x {1}", cx, cy);
                this.cboImgSize1.SelectedIndex = 0;
                for (int i = 0; i < this.cboImgSize1.Items.Count; i++)
                {
                    if ((this.cboImgSize1.Items[i] as string) == size)
                    {
                        this.cboImgSize1.SelectedIndex = i;
                        break;
                    }
                }
            }
            else
            {
                this.nBoxImgSizeX.Value = cx;
                this.nBoxImgSizeY.Value = cy;
            }
            // The system save-image folder is used when no path is stored. For Default values, it
            // always replaces the stored path.
            this.saveImgPath.Content = XmlInstance.XmlConfig.GetDatumString("System", "SaveImgPath", new CalsarixSystemPath().GetSystemSaveImg());
            if (!userSetting)
            {
                this.saveImgPath.Content = new CalsarixSystemPath().GetSystemSaveImg();
            }
            int showFolder = 0;
            if (userSetting)
            {
                showFolder = (int)XmlInstance.XmlConfig.GetDatumDecimal("IMAGE", "ShowFolder", 0);
            }
            else
            {
                showFolder = (int)XmlInstance.XmlConfig.Default.GetDatumDecimal("IMAGE", "ShowFolder", 0);
            }
            if (showFolder == 1)
                this.chkShowFolder.IsChecked = true;
            else
                this.chkShowFolder.IsChecked = false;

            // The colour mode is not saved, so every load starts with Color1.
            this.Color1.IsChecked = true;
        }

        #endregion


        private void Window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Escape closes without saving and without setting DialogResult.
            if (e.Key == System.Windows.Input.Key.Escape)
            {
                this.Close();
            }
        }

        private void nBoxImgSizeX_ValueChanged(object sender, PropertyChangedEventArgs<double> e)
        {
            // The bounds are read from the profile on each change and default to 100 to 1280. For
            // example, 2000 is clamped to 1280 and 50 to 100. Assigning the clamped value raises
            // this handler again with an in-range value.
            int imageSizeMin = (int)XmlInstance.XmlConfig.GetDatumDecimal("IMAGE", "ImageSizeMin", 100);
            int imageSizeMax = (int)XmlInstance.XmlConfig.GetDatumDecimal("IMAGE", "ImageSizeMax", 1280);
            if (e.NewValue > imageSizeMax)
            {
                this.nBoxImgSizeX.Value = imageSizeMax;
            }
            if (e.NewValue < imageSizeMin)
            {
                this.nBoxImgSizeX.Value = imageSizeMin;
            }
            // Any edit of a numeric box selects the custom size mode.
            this.chkSize2.IsChecked = true;
        }

        /// <summary>
        /// Same clamping and mode switch as the X box, applied to the height.
        /// </summary>
        private void nBoxImgSizeY_ValueChanged(object sender, PropertyChangedEventArgs<double> e)
        {
            int imageSizeMin = (int)XmlInstance.XmlConfig.GetDatumDecimal("IMAGE", "ImageSizeMin", 100);
            int imageSizeMax = (int)XmlInstance.XmlConfig.GetDatumDecimal("IMAGE", "ImageSizeMax", 1280);
            if (e.NewValue > imageSizeMax)
            {
                this.nBoxImgSizeY.Value = imageSizeMax;
            }
            if (e.NewValue < imageSizeMin)
            {
                this.nBoxImgSizeY.Value = imageSizeMin;
            }
            this.chkSize2.IsChecked = true;
        }

        private void DataSizeClose_Click(object sender, RoutedEventArgs e)
        {
            // This collapses the size detail panel and shows the button that reopens it.
            this.DataSizeOpen.Visibility = Visibility.Visible;
            this.DataSizeClose.Visibility = Visibility.Collapsed;
            this.DataSizeOpenClose.Visibility = Visibility.Collapsed;
        }

        private void DataSizeOpen_Click(object sender, RoutedEventArgs e)
        {
            // This expands the size detail panel and shows the button that collapses it.
            this.DataSizeOpen.Visibility = Visibility.Collapsed;
            this.DataSizeClose.Visibility = Visibility.Visible;
            this.DataSizeOpenClose.Visibility = Visibility.Visible;
        }

        private void saveImgPathChg_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();
            dialog.Description = "フォルダーを選択してください。";
            // The browser starts at the current output folder. Cancelling keeps the current
            // folder, and OK replaces it with the chosen one.
            dialog.SelectedPath = this.saveImgPath.Content.ToString();

            if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                return;
            this.saveImgPath.Content = dialog.SelectedPath;
            if (dialog.SelectedPath.Length == 0)
                return;
        }
    }
}
