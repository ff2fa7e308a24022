/*
 * Previews a bitmap handed in by the caller and lets the user save it as an image file. The
 * constructor stores the bitmap, and Window_Loaded shows it, capped at its own pixel size. The OK
 * handler opens a save dialog, maps the chosen file type to a WPF bitmap encoder, writes one frame
 * to the chosen path and closes with DialogResult true. Cancel and Esc close without saving.
 */
using Briveto.Madori.Framework;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.IO;
using C1.WPF.Pdf;
using Microsoft.Win32;

namespace Briveto.Madori.Framework.Dialog
{
    /// <summary>
    /// ClipAreaImageView.xaml の相互作用ロジック
    /// </summary>
    public partial class ClipAreaImageViewer : Window
    {

        /// <summary>
        /// The one bitmap shared by Window_Loaded for display and by OKButton_Click for encoding.
        /// </summary>
        private BitmapSource bmpSouce = null;

        /// <summary>
        /// 　ダイアログ
        /// </summary>
        /// <param name="bmp"></param>
        public ClipAreaImageViewer(BitmapSource bmp)
        {
            InitializeComponent();

            bmpSouce = bmp;
        }


        /// <summary>
        /// 　[OKボタン]クリックイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OKButton_Click(object sender, RoutedEventArgs e)
        {

            SaveFileDialog dialog = new SaveFileDialog();
            string ext = "";

            // Each entry is a "label|pattern" pair. Their order fixes the 1-based FilterIndex
            // values that the switch below maps to encoders, so the entries and the cases must be
            // changed together.
            ext += "BMP画像(*.Bmp)|*.Bmp";
            ext += "|GIF(*.Gif)|*.Gif";
            ext += "|JPG画像(*.Jpg)|*.Jpg";
            ext += "|PNG画像(*.Png)|*.Png";
            ext += "|TIFF画像(*.Tiff)|*.Tiff";

            dialog.Filter = ext;

            //保存ダイアログを開く
            if (dialog.ShowDialog() == true)
            {
                BitmapEncoder encoder = null;

                // FilterIndex is 1-based. For example, picking the fourth entry (PNG) gives 4 and
                // a PngBitmapEncoder; any index not listed falls to the BMP encoder through
                // default.
                switch (dialog.FilterIndex)
                {
                    default:
                    case 1:
                        {
                            encoder = new BmpBitmapEncoder();
                            break;
                        }
                    case 2:
                        {
                            encoder = new GifBitmapEncoder();
                            break;
                        }
                    case 3:
                        {
                            // QualityLevel ranges from 1 to 100, and 100 asks for the highest JPEG
                            // quality, which gives the largest files.
                            encoder = new JpegBitmapEncoder();
                            ((JpegBitmapEncoder)encoder).QualityLevel = 100;
                            break;
                        }
                    case 4:
                        {
                            encoder = new PngBitmapEncoder();
                            break;
                        }
                    case 5:
                        {
                            encoder = new TiffBitmapEncoder();
                            break;
                        }
                    case 6:
                        {
                            encoder = null;
                            break;
                        }
                }

                if (encoder == null)
                {
                    //Pdfで保存

                    C1.WPF.Pdf.C1PdfDocument doc = new C1.WPF.Pdf.C1PdfDocument();

                    doc.PaperKind = C1.WPF.Pdf.PaperKind.Tabloid;
                    //自動判定
                    doc.Landscape = true; //横向き
                    if (bmpSouce.PixelHeight > bmpSouce.PixelWidth)
                    {
                        doc.Landscape = false;
                    }


                    //倍率を求める
                    double de_w = bmpSouce.PixelWidth / doc.PageSize.Width;
                    double de_h = bmpSouce.PixelHeight / doc.PageSize.Height;

                    double LocX = 5;
                    double LocY = 5;
                    double imgWidth = bmpSouce.PixelWidth / de_w;
                    double imgHeight = bmpSouce.PixelHeight / de_h;

                    Rect bnds = new Rect(LocX, LocY, imgWidth, imgHeight);
                    WriteableBitmap wb = new WriteableBitmap(this.bmpSouce);

                    doc.DrawImage(wb, bnds);

                    doc.Save(dialog.FileName);


                }
                else
                {
                    // The whole source goes in as a single frame, which is what each of these
                    // formats writes.
                    encoder.Frames.Add(BitmapFrame.Create(this.bmpSouce));

                    //保存処理
                    using (FileStream stream = new FileStream(dialog.FileName, FileMode.Create))
                    {
                        // The stream was opened with FileMode.Create, so an existing file at that
                        // path is replaced.
                        encoder.Save(stream);
                        stream.Close();
                    }
                }

                // Reached only after a file was written; cancelling the save dialog leaves this
                // window open.
                this.DialogResult = true;
                this.Close();

            }
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            // Closing without setting DialogResult makes ShowDialog return false.
            this.Close();
        }

        private void UserControl_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                this.Close();
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

            DispArea.Source = bmpSouce;
            // Setting the maximums to the pixel counts keeps the image control from enlarging the
            // bitmap beyond one unit per pixel, while it can still shrink to fit the window.
            DispArea.MaxHeight = bmpSouce.PixelHeight;
            DispArea.MaxWidth = bmpSouce.PixelWidth;
        }

        private void Window_Closed(object sender, EventArgs e)
        {

        }
    }

}
