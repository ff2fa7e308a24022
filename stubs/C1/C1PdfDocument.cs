// Stand-in for ComponentOne's C1.WPF.Pdf.C1PdfDocument: a one-page PDF of PaperKind paper
// (in points, turned by Landscape) with the images drawn on it. Save hands the page on to
// PDFsharp, each image going over as a PNG.
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace C1.WPF.Pdf
{
    public class C1PdfDocument
    {
        private readonly List<KeyValuePair<BitmapSource, Rect>> images = new List<KeyValuePair<BitmapSource, Rect>>();

        public PaperKind PaperKind { get; set; }

        public bool Landscape { get; set; }

        /// <summary>The page size in points (1/72 inch).</summary>
        public Size PageSize
        {
            get
            {
                Size paper = PaperKind == PaperKind.Tabloid ? new Size(11 * 72, 17 * 72) : new Size(8.5 * 72, 11 * 72);
                return Landscape ? new Size(paper.Height, paper.Width) : paper;
            }
        }

        /// <summary>Puts the image on the page, stretched over bounds (in points from the top-left corner).</summary>
        public void DrawImage(BitmapSource image, Rect bounds)
        {
            images.Add(new KeyValuePair<BitmapSource, Rect>(image, bounds));
        }

        public void Save(string fileName)
        {
            using (PdfDocument document = new PdfDocument())
            {
                PdfPage page = document.AddPage();
                page.Width = XUnit.FromPoint(PageSize.Width);
                page.Height = XUnit.FromPoint(PageSize.Height);
                using (XGraphics graphics = XGraphics.FromPdfPage(page))
                {
                    foreach (KeyValuePair<BitmapSource, Rect> image in images)
                    {
                        MemoryStream png = new MemoryStream();
                        PngBitmapEncoder encoder = new PngBitmapEncoder();
                        encoder.Frames.Add(BitmapFrame.Create(image.Key));
                        encoder.Save(png);
                        png.Position = 0;
                        using (XImage picture = XImage.FromStream(png))
                        {
                            graphics.DrawImage(picture, image.Value.X, image.Value.Y, image.Value.Width, image.Value.Height);
                        }
                    }
                }
                document.Save(fileName);
            }
        }
    }
}
