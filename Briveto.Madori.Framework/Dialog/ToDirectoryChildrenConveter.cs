/*
 * Binding converter that returns a DirectoryInfo's subdirectories; any other value, or any
 * exception while listing, such as a denied folder, yields null.
 */
using System;
using System.IO;
using System.Windows.Data;

namespace Briveto.Madori.Framework.Dialog
{
	public class ToDirectoryChildrenConveter : IValueConverter
	{
		public object Convert(object value, Type targetType,
							  object parameter,
							  System.Globalization.CultureInfo culture)
		{
			try
			{
				if (value is DirectoryInfo)
				{
					return ((DirectoryInfo)value).GetDirectories();
				}
			}
			catch { }
		
		    return null;
		}
		
		public object ConvertBack(object value, Type targetType,
								  object parameter,
								  System.Globalization.CultureInfo culture)
		{
		    return null;
		}
	}
}
