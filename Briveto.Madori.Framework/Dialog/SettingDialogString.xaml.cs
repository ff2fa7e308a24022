/*
 * Shows and stores the text (STRING) settings: font, size, colour, horizontal or vertical
 * orientation, transparency and a 1–9 alignment point. On load the font and size lists are filled
 * from FontManager, and then LoadXml copies the stored values into the controls. Yes runs SaveXml,
 * which writes the controls back to XmlInstance.XmlConfig, mirrors font and colour into
 * DialogManager and PaletteManager statics, and persists. The back button reloads the controls
 * from the Default configuration but stores nothing until Yes is pressed.
 */
using Briveto.Madori.Common;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Briveto.Madori.Framework.Dialog
{
	/// <summary>
	/// SettingDialogString.xaml の相互作用ロジック
	/// </summary>
	public partial class SettingDialogString : Window
	{
		/// <summary>
		/// Fallback font when neither the user nor the default configuration holds a FontName.
		/// </summary>
		string defFontName = "メイリオ";
		public SettingDialogString()
		{
			InitializeComponent();
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			this.cmbFont.Items.Clear();
			// Each font is added as a Label drawn in its own family, so the drop-down previews
			// every font in its own typeface.
			foreach(KeyValuePair<string, FontFamily> font in new FontManager().SystemFontList)
			{
				Label content = new Label();
				content.Content = font.Key;
				content.FontFamily = font.Value;
				content.FontSize = 16;
				this.cmbFont.Items.Add(content);
			}
			this.cmbSize.Items.Clear();
			foreach(string size in new FontManager().SystemFontSize)
			{
				this.cmbSize.Items.Add(size);
			}
			// Runs only after both lists are filled, so the stored font and size are applied to
			// populated combo boxes.
			LoadXml();
			// Builds the icon path as the system images folder, then "システム", then "black", then
			// "文字色設定.png".
			BitmapImage bmp = new BitmapImage(new Uri(System.IO.Path.Combine(System.IO.Path.Combine(System.IO.Path.Combine(new CalsarixSystemPath().GetSystemImages(),"システム"),"black"),"文字色設定.png")));
			this.FontColorImg.Source = bmp;
		}

		private void Window_Unloaded(object sender, RoutedEventArgs e)
		{
			this.Close();
		}

		private void btnNo_Click(object sender, RoutedEventArgs e)
		{
			this.Close();
		}

		private void btnYes_Click(object sender, RoutedEventArgs e)
		{
			// SaveXml still runs after this assignment in the same handler and reads the controls'
			// current values.
			this.DialogResult = true;
			SaveXml();
		}

		private void btnLineColor_Click(object sender, RoutedEventArgs e)
		{
			// The current fill is handed to the colour dialog, and whatever colour comes back
			// becomes the new fill.
			this.fontColor.Fill = new SolidColorBrush(new ColorDialog().ShowColorDialog(this.fontColor.Fill));
		}

		private void btnBack_Click(object sender, RoutedEventArgs e)
		{
			CalsarixMessageDialog confirmationMsg = new CalsarixMessageDialog(this.Title + "の設定内容を標準に戻しますか？", MessageBoxButton.OKCancel, MessageBoxImage.Question,"標準に戻す,戻さない");
			confirmationMsg.Owner = this;
			confirmationMsg.ShowDialog();
			// Only Cancel aborts, and any other result resets the controls to the defaults.
			if(confirmationMsg.GetDlgResult() == MessageBoxResult.Cancel)
			{
				return;
			}
			LoadDefaultXml();
		}

		/// <summary>
		/// Each value is read from the user configuration first and, when userSetting is false,
		/// overwritten by the Default configuration's value. For example, LoadXml(false) reads
		/// FontSize from the user data, then replaces it with the default value, or "10" if none
		/// exists.
		/// </summary>
		private void LoadXml(bool userSetting = true)
		{
			cmbFont.Text = XmlInstance.XmlConfig.GetDatumString("STRING", "FontName", defFontName);
			if(!userSetting)
			{
				cmbFont.Text = XmlInstance.XmlConfig.Default.GetDatumString("STRING", "FontName", defFontName);
			}

			cmbSize.Text = XmlInstance.XmlConfig.GetDatumString("STRING", "FontSize", "10");
			if(!userSetting)
			{
				cmbSize.Text = XmlInstance.XmlConfig.Default.GetDatumString("STRING", "FontSize", "10");
			}

			int color = (int)XmlInstance.XmlConfig.GetDatumDecimal("STRING", "Color");
			if(!userSetting)
			{
				color = (int)XmlInstance.XmlConfig.Default.GetDatumDecimal("STRING", "Color");
			}
			this.fontColor.Fill = new SolidColorBrush(new ColorConvert().Colorref2Color(color));

			int orientation = (int)XmlInstance.XmlConfig.GetDatumDecimal("STRING", "Orientation");
			if(!userSetting)
			{
				orientation = (int)XmlInstance.XmlConfig.Default.GetDatumDecimal("STRING", "Orientation");
			}
			// 0 selects horizontal, and any other stored number selects vertical.
			if(orientation == 0)
			{
				rdoTateYokoH.IsChecked = true;
			}
			else
			{
				rdoTateYokoV.IsChecked = true;
			}

			int transparent = (int)XmlInstance.XmlConfig.GetDatumDecimal("STRING", "Transparent");
			if(!userSetting)
			{
				transparent = (int)XmlInstance.XmlConfig.Default.GetDatumDecimal("STRING", "Transparent");
			}
			// The mapping is inverted here: 0 means transparency on, and any nonzero value means
			// off.
			if(transparent == 0)
			{
				rdoTransOn.IsChecked = true;
			}
			else
			{
				rdoTransOff.IsChecked = true;
			}
			int nameNo = (int)XmlInstance.XmlConfig.GetDatumDecimal("STRING", "AlignmentPoint", 5);
			if(!userSetting)
			{
				nameNo = (int)XmlInstance.XmlConfig.Default.GetDatumDecimal("STRING", "AlignmentPoint", 5);
			}
			// Values outside 1–9 check no alignment radio, leaving the group as it was.
			setRadioHV(nameNo);
		}

		private void LoadDefaultXml()
		{
			LoadXml(false);
		}

		public void SaveXml()
		{
			XmlInstance.XmlConfig.SetDatumString("STRING", "FontName", this.cmbFont.Text);
			DialogManager.StringSettingDialog_FontFamily = this.cmbFont.Text;
			XmlInstance.XmlConfig.SetDatumString("STRING", "FontSize", this.cmbSize.Text);
			// A size that isn't numeric makes double.Parse throw. FontName and FontSize are
			// already set in the configuration, but nothing after this line runs and SaveSettings
			// is never reached.
			DialogManager.StringSettingDialog_FontSize = double.Parse(this.cmbSize.Text);
			// Converts the brush's string form into an integer colour that Colorref2Color in
			// LoadXml reads back.
			int outputColor = new ColorConvert().Brush2ColorRef(fontColor.Fill.ToString());
			XmlInstance.XmlConfig.SetDatumDecimal("STRING", "Color", outputColor);
			PaletteManager.MainPalette_DefColor_Font = outputColor;
			int nOutput = 0;
			if(rdoTateYokoH.IsChecked == true)
			{
				nOutput = 0;
			}
			else
			{
				nOutput = 1;
			}
			XmlInstance.XmlConfig.SetDatumDecimal("STRING", "Orientation", nOutput);
			int nTrans = 0;
			if(rdoTransOn.IsChecked == true)
			{
				nTrans = 0;
			}
			else
			{
				nTrans = 1;
			}
			XmlInstance.XmlConfig.SetDatumDecimal("STRING", "Transparent", nTrans);
			int namePoint = getRadioHV();
			XmlInstance.XmlConfig.SetDatumDecimal("STRING", "AlignmentPoint", namePoint);

			// Only this call persists the configuration, so every Set above just stages values.
			XmlInstance.XmlConfig.SaveSettings();
		}

		private void Window_KeyDown(object sender, KeyEventArgs e)
		{
			if(e.Key == Key.Escape)
			{
				this.Close();
			}
		}

		private void rdoTrans_Checked(object sender, RoutedEventArgs e)
		{
		}

		private void rdoHV_Checked(object sender, RoutedEventArgs e)
		{
		}

		private void rdoTateYokoV_Checked(object sender, RoutedEventArgs e)
		{
		}

		private void setRadioHV(int nameNo)
		{
			if(nameNo == 1)
			{
				rdoHV1.IsChecked = true;
			}
			if(nameNo == 2)
			{
				rdoHV2.IsChecked = true;
			}
			if(nameNo == 3)
			{
				rdoHV3.IsChecked = true;
			}
			if(nameNo == 4)
			{
				rdoHV4.IsChecked = true;
			}
			if(nameNo == 5)
			{
				rdoHV5.IsChecked = true;
			}
			if(nameNo == 6)
			{
				rdoHV6.IsChecked = true;
			}
			if(nameNo == 7)
			{
				rdoHV7.IsChecked = true;
			}
			if(nameNo == 8)
			{
				rdoHV8.IsChecked = true;
			}
			if(nameNo == 9)
			{
				rdoHV9.IsChecked = true;
			}
		}

		/// <summary>
		/// Later checks overwrite earlier ones, and 0 is returned when no alignment radio is
		/// checked.
		/// </summary>
		private int getRadioHV()
		{
			int ret = 0;
			if(rdoHV1.IsChecked == true)
			{
				ret = 1;
			}
			if(rdoHV2.IsChecked == true)
			{
				ret = 2;
			}
			if(rdoHV3.IsChecked == true)
			{
				ret = 3;
			}
			if(rdoHV4.IsChecked == true)
			{
				ret = 4;
			}
			if(rdoHV5.IsChecked == true)
			{
				ret = 5;
			}
			if(rdoHV6.IsChecked == true)
			{
				ret = 6;
			}
			if(rdoHV7.IsChecked == true)
			{
				ret = 7;
			}
			if(rdoHV8.IsChecked == true)
			{
				ret = 8;
			}
			if(rdoHV9.IsChecked == true)
			{
				ret = 9;
			}
			// Vertical orientation forces point 1. For example, with rdoHV5 and rdoTateYokoV
			// checked, the result is 1, not 5.
			if(rdoTateYokoV.IsChecked == true)
			{
				ret = 1;
			}
			return ret;
		}
	}
}
