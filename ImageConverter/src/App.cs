/*
 * Converts drawings to images in a batch. Main reads the stack file named after /C and splits each
 * non-empty line into fields at the commas outside quotes. It passes the fields to ConvertImage
 * and returns 1 if any line fails or throws. ConvertImage loads the drawing into an ElemDB whose
 * Ink is an off-screen canvas, sets the static Coord state so the drawing plus a margin fits, and
 * renders the canvas. It then edits the pixels and saves them with the format's encoder.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Briveto.Madori.Common;
using Briveto.Madori.DB;

namespace Briveto.Madori.ImageConverter
{
    /// <summary>
    /// 図面ファイルを画像にする。calsarix から「/C スタックファイル(ImgConv.dat)」で起動される。
    /// スタックファイルは 1 行に 1 図面で、ImageConvertDialog と同じ並びのカンマ区切り
    /// (ライセンス,入力,出力(拡張子なし),高さ,幅,形式,塗り色,透過,グレースケール,拡張名)。
    /// 入力・出力・拡張名は "" で囲まれ、中のカンマでは区切らない
    /// </summary>
    public static class App
    {
        /// <summary>表示倍率 1 のときの 1 ピクセルあたりの単位長(MainPage と同じ)</summary>
        private const int DotUnit = 10;

        /// <summary>画像形式(1:BMP 2:GIF 3:JPG 4:PNG 5:TIFF)の拡張子とエンコーダー</summary>
        private static readonly string[] Extensions = { "", ".bmp", ".gif", ".jpg", ".png", ".tiff" };
        /// <summary>
        /// Both tables are indexed by the format number, so slot 0 is empty; ConvertImage rejects
        /// formats below 1 before Encoders is indexed.
        /// </summary>
        private static readonly Func<BitmapEncoder>[] Encoders = { null, () => new BmpBitmapEncoder(), () => new GifBitmapEncoder(), () => new JpegBitmapEncoder(), () => new PngBitmapEncoder(), () => new TiffBitmapEncoder() };

        /// <summary>
        /// 全行の画像を書き出せたら 0、書き出せない行があれば 1 を返す
        /// </summary>
        [STAThread]
        public static int Main(string[] args)
        {
            // 要素が使うコントロール(TextBoxEx)が XAML を読めるようにする
            new Application();

            // The flag is matched in any case, and every later argument joins the name; "/c",
            // "C:\My", "ImgConv.dat" give "C:\My ImgConv.dat".
            int index = Array.FindIndex(args, arg => arg.ToUpper() == "/C");
            // ファイル名は引用符なしで渡されるため、空白で分かれた残りの引数をつなぐ
            string stackFile = index < 0 ? "" : string.Join(" ", args.Skip(index + 1));
            if (File.Exists(stackFile) == false)
            {
                return 1;
            }
            int result = 0;
            // Each line is handled on its own, so a failed line does not stop the lines after it.
            foreach (string line in File.ReadAllLines(stackFile).Where(line => line.Length > 0))
            {
                try
                {
                    // A comma splits only when an even number of quotes follows it, so 1,"a,b",x
                    // gives 1, a,b and x once the quotes are trimmed.
                    if (ConvertImage(Regex.Split(line, ",(?=(?:[^\"]*\"[^\"]*\")*[^\"]*$)").Select(field => field.Trim('"')).ToArray()) == false)
                    {
                        result = 1;
                    }
                }
                catch (Exception)
                {
                    // A bad number, too few fields or a missing input file lands here and marks
                    // the run as failed.
                    result = 1;
                }
            }
            return result;
        }

        /// <summary>
        /// 1 行分の図面を読み込み、幅×高さに収めて描き、画像ファイルに書き出す
        /// </summary>
        private static bool ConvertImage(string[] item)
        {
            // Field 0, the license, is not read here.
            int height = int.Parse(item[3]);
            int width = int.Parse(item[4]);
            int format = int.Parse(item[5]);
            Color fillColor = new ColorConvert().Colorref2Color(int.Parse(item[6]));
            // Transparency applies only to PNG (format 4) with the flag "1".
            bool transparent = format == 4 && item[7] == "1";
            string grayScale = item[8];
            if (format < 1 || format >= Extensions.Length)
            {
                return false;
            }

            // MainPage.FileOpen と同じく、描画先のキャンバスを持つ ElemDB に読み込む
            Canvas canvas = new Canvas() { Width = width, Height = height, ClipToBounds = true, Background = new SolidColorBrush(fillColor) };
            ElemDB db = new ElemDB();
            db.Ink = canvas;
            if (db.LoadRomFile(new FileStream(item[1], FileMode.Open, FileAccess.Read)) == false)
            {
                return false;
            }

            // MainPage.FuncFit と同じく、図面全体に 1 尺の余白を足した範囲が収まる倍率と中心にする
            double x1, y1, x2, y2;
            db.GetDispRectArea(out x1, out y1, out x2, out y2, false);
            // 半間はグリッドの幅 GRID/GridLength の DotUnit 倍(MainPage と同じ)
            Coord.SetInitialParameter((int)(XmlInstance.XmlConfig.GetDatumDecimal("GRID", "GridLength", 91) * DotUnit), DotUnit, 1, 2);
            Coord.SetDisplaySize(width, height);
            // The larger ratio wins, so both sides fit. With spans of 9000 and 4000 units (margin
            // included) on a 900×600 image, the ratios are 10 and 6.67, giving a scale of 10 /
            // DotUnit = 1.
            Coord.scale = Math.Max((x2 - x1 + Coord.shakuUnit) / width, (y2 - y1 + Coord.shakuUnit) / height) / DotUnit;
            Coord.SetDisplayCenter(Coord.GetFitCenter(new BasePoint(x1, y1), new BasePoint(x2, y2)));
            Coord.SetDisplayArea();
            Coord.SetVirtualArea();
            Coord.SetParameter();

            // MainPage.ClipAreaImageSave と同じく、描いたキャンバスを画像にする
            db.AllDisp(false);
            // The canvas sits in no window, so it must be laid out here to have a size when
            // rendered.
            canvas.Measure(new Size(width, height));
            canvas.Arrange(new Rect(0, 0, width, height));
            canvas.UpdateLayout();
            // At 96 dpi, one layout unit is one pixel.
            RenderTargetBitmap bmp = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Pbgra32);
            bmp.Render(canvas);

            // 背景が不透明なので、どの画素も Pbgra32 の値がそのまま Bgra32 の値になる
            int stride = width * 4;
            byte[] pixels = new byte[stride * height];
            // The pixels come out 4 bytes each in B, G, R, A order, one row per stride.
            bmp.CopyPixels(pixels, stride, 0);
            for (int i = 0; i < pixels.Length; i += 4)
            {
                // Only exact matches become transparent, and those pixels skip the gray step.
                if (transparent && pixels[i] == fillColor.B && pixels[i + 1] == fillColor.G && pixels[i + 2] == fillColor.R)
                {
                    // PNG の透過: 塗り色の画素を透明にする
                    pixels[i + 3] = 0;
                }
                else if (grayScale != "0")
                {
                    // 1:グレースケール 2:白黒
                    int gray = (pixels[i + 2] * 299 + pixels[i + 1] * 587 + pixels[i] * 114) / 1000;
                    // For R=200, G=100, B=50: (59800+58700+5700)/1000 = 124, and in
                    // black-and-white mode that falls below 128, giving 0.
                    if (grayScale == "2")
                    {
                        gray = gray < 128 ? 0 : 255;
                    }
                    pixels[i] = pixels[i + 1] = pixels[i + 2] = (byte)gray;
                }
            }

            BitmapEncoder encoder = Encoders[format]();
            encoder.Frames.Add(BitmapFrame.Create(BitmapSource.Create(width, height, 96, 96, PixelFormats.Bgra32, null, pixels, stride)));
            // 出力パス + 拡張名 + 形式の拡張子
            using (FileStream stream = new FileStream(item[2] + item[9] + Extensions[format], FileMode.Create))
            {
                // The output path, extension name and format extension join with nothing between,
                // so out\plan, _a and format 4 give out\plan_a.png, replacing any existing file.
                encoder.Save(stream);
            }
            return true;
        }
    }
}
