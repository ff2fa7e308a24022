/*
 * Binding converter that swaps a file path's extension for mzz, opens that zip archive and returns
 * a frozen bitmap of the first frame of the first entry whose name contains JPG. It returns null
 * when no entry matches, and converting back is not supported.
 */
using System;
using System.IO;
using System.Windows.Media.Imaging;
using System.Windows.Data;

using C1.C1Zip;


namespace Briveto.Madori.Framework.Dialog
{
    public class ThumbnailImageConverter : IValueConverter
    {
        public object Convert(object value,
                                  Type targetType,
                                  object parameter,
                                  System.Globalization.CultureInfo culture)
        {
            //画像を返して表示
            string mzzpath = Path.ChangeExtension((string)value , "mzz");
            C1.C1Zip.C1ZipFile wZipFile = new C1.C1Zip.C1ZipFile(mzzpath);
            int noOfFiles = wZipFile.Entries.Count;

            if (noOfFiles > 0)
            {
                for (int i = 0; i < noOfFiles; i++)
                {
                    // Case-insensitive test that needs JPG after the first character: "thumb.jpg"
                    // upper-cases to "THUMB.JPG", where JPG is found at index 6, so it matches.
                    if (wZipFile.Entries[i].FileName.ToString().ToUpper().IndexOf("jpg".ToUpper(), 0) > 0)
                    { 
                        BitmapDecoder wBitmapDecoder = BitmapDecoder.Create(wZipFile.Entries[i].OpenReader() , BitmapCreateOptions.None , BitmapCacheOption.OnLoad);
                        WriteableBitmap wWritableBitmap = new WriteableBitmap(wBitmapDecoder.Frames[0]);
                        wWritableBitmap.Freeze();                     
                        return wWritableBitmap;
                    }
                }
            }
            return null;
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
