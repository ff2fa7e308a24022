/*
 * Turns an image file path bound from the UI into a frozen bitmap of the file's first frame, or
 * null when no file exists at that path; converting back is not supported and yields null.
 */
using System;
using System.IO;
using System.Windows.Media.Imaging;
using System.Windows.Data;

using C1.C1Zip;


namespace Briveto.Madori.Framework.Dialog
{
	/// <summary>
	/// 画像 コンバーター
	/// </summary>
	public  class ImageConverter : IValueConverter
	{
		public object Convert(object value,
									Type targetType,
									object parameter,
									System.Globalization.CultureInfo culture)
		{
			//画像を返して表示
            string imagepath = (string)value;
			if (File.Exists(imagepath))
			{
				using (var fs = new FileStream(imagepath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
				{
					// OnLoad decodes all pixels at once, so the bitmap stays valid after the using
					// block disposes the stream.
					var decoder = BitmapDecoder.Create(fs, BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
					WriteableBitmap wb = new WriteableBitmap(decoder.Frames[0]);
					wb.Freeze();

					return wb;
				}
			}
			else
			{
				return null;
			}
		}

		public object ConvertBack(object value,
									   Type targetType,
									   object parameter,
									   System.Globalization.CultureInfo culture)
		{
			return null;
		}
	}
}
