/*
 * Turns a tree header string into an icon bitmap: a header containing a backslash gets
 * diskdrive.png, and any other header gets folder.png. Both images are read from a subfolder of
 * the system images path. Every call reads and decodes the file again, and nothing is cached.
 * Conversion is one-way only.
 */
using Briveto.Madori.Common;
using System;
using System.Globalization;
using System.IO;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace Briveto.Madori.Framework.Dialog
{
    /// <summary>
    /// HeaderToImageConverter
    /// </summary>
    [ValueConversion(typeof(string), typeof(bool))]
    public class HeaderToImageConverter : IValueConverter
    {
        /// <summary>
        /// HeaderToImageConverter
        /// </summary>
        public static HeaderToImageConverter Instance = new HeaderToImageConverter();

        /// <summary>
        /// Convert
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            MemoryStream ii;
            // The value is cast with "as", so a null or non-string value throws here. A header of
            // "C:\" takes the drive branch, and "Users" takes the folder branch.
            if ((value as string).Contains("\\"))
            {
                // The whole file is read into memory before decoding, so no file handle stays
                // open.
                ii = new MemoryStream(File.ReadAllBytes(Path.Combine(new CalsarixSystemPath().GetSystemImages(), "テンプレート\\diskdrive.png")));
                // The WriteableBitmap is built from the decoded frame before the stream is closed,
                // so the returned bitmap does not need the stream.
                WriteableBitmap bitmap = new WriteableBitmap(BitmapFrame.Create(ii));
                ii.Close();
                return bitmap;
            }
            else
            {
                ii = new MemoryStream(File.ReadAllBytes(Path.Combine(new CalsarixSystemPath().GetSystemImages(), "テンプレート\\folder.png")));
                WriteableBitmap bitmap = new WriteableBitmap(BitmapFrame.Create(ii));
                ii.Close();
                return bitmap;
            }
        }

        /// <summary>
        /// ConvertBack
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back");
        }
    }
}
