/*
 * Code-behind for a WPF dialog that edits image output settings: file format, background colour
 * and transparency. On load, it reads the "IMAGE" values of XmlInstance.XmlConfig into the format
 * combo box, the background of btnHaikei and chkToumei. Between load and save, the settings live
 * only in these controls. The back button, after confirmation, refills the controls from the
 * Default profile. The Yes button writes the controls back and saves.
 */
using System.Windows.Controls;
using Briveto.Lib.XmlProfile;
using Briveto.Madori.Common;
using System.Windows.Media;
using System.Windows;

namespace Briveto.Madori.Framework.Dialog
{
	/// <summary>
	/// 背景設定　画面表示
	/// </summary>
	public partial class SettingDialogImage_old
	{
		//
		//	画像出力の設定を行うウィンドウです。
		//	画像の出力ファイルのフォーマット・背景色・透過設定を行うことができます。
		//
		public SettingDialogImage_old()
		{
			InitializeComponent();
		}

		private void Window_Loaded(
			object sender,
			RoutedEventArgs e)
		{
			LoadXml();
		}

		private void Window_Unloaded(
			object sender,
			RoutedEventArgs e)
		{
			Close();
		}

		private void btnBack_Click(
			object sender,
			RoutedEventArgs e)
		{
			// Only a Cancel result aborts; any other result reloads the default values into the
			// controls.
			CalsarixMessageDialog dlg = new CalsarixMessageDialog(
					Title + "の設定内容を標準に戻しますか？",
					MessageBoxButton.OKCancel,
					MessageBoxImage.Question,
					"標準に戻す,戻さない");
			dlg.Owner = this;
			dlg.ShowDialog();

			//キャンセルボタン
			if (dlg.GetDlgResult() == MessageBoxResult.Cancel)
				return;

			LoadDefaultXml();
		}

		private void btnNo_Click(
			object sender,
			RoutedEventArgs e)
		{
			Close();
		}

		private void btnYes_Click(
			object sender,
			RoutedEventArgs e)
		{
			// The caller sees true even though SaveXml still runs after this line within the
			// handler.
			DialogResult = true;
			SaveXml();
			Close();
		}

		//色選択
		private void btnSentaku_Click(
			object sender,
			RoutedEventArgs e)
		{
			// The current brush seeds the picker; the chosen colour is kept only in the button
			// brush, which SaveXml reads back.
			ColorDialog cd = new ColorDialog();
			Color color =
			   cd.ShowColorDialog( btnHaikei.Background );
			btnHaikei.Background = new SolidColorBrush(color);
		}

		//フォーマットの変更
		private void cboFormat_SelectionChanged(
			object sender,
			SelectionChangedEventArgs e)
		{
			// Clearing Items in the load methods briefly leaves SelectedIndex at -1, so that case
			// is ignored.
			if ( cboFormat.SelectedIndex < 0 )
				return;

			// The comparison is case-insensitive; only "PNG" (index 3) enables the transparency
			// checkbox.
			if ( cboFormat.Items[cboFormat.SelectedIndex].ToString().ToUpper() == "PNG" )
			{
				chkToumei.IsEnabled = true;
			}
			else
			{
				chkToumei.IsEnabled = false;
			}
		}

		// XMLから設定読込
		private void LoadXml()
		{
			// The stored FileFormat is this list's index (0=BMP … 4=TIFF), so reordering the list
			// changes the meaning of saved values.
			cboFormat.Items.Clear();
			cboFormat.Items.Add( "BMP" );
			cboFormat.Items.Add( "GIF" );
			cboFormat.Items.Add( "JPG" );
			cboFormat.Items.Add( "PNG" );
			cboFormat.Items.Add( "TIFF" );
			cboFormat.SelectedIndex =
				(int)((XmlProfile)XmlInstance.XmlConfig).GetDatumDecimal(
					"IMAGE", "FileFormat",	0 );

			// 背景色
			int ciColor =
				(int)((XmlProfile)XmlInstance.XmlConfig).GetDatumDecimal(
					"IMAGE",   "BackColor",	0xFFFF00 );
			// BackColor is stored as an integer, converted by ColorConvert; 0xFFFF00 is used when
			// the value is missing.
			btnHaikei.Background = new SolidColorBrush(new ColorConvert().Colorref2Color(ciColor));

			//　透過
			if ((int)((XmlProfile)XmlInstance.XmlConfig).GetDatumDecimal(
					"IMAGE",   "Transparent",	0 ) == 1)
			{
				// Only a stored 1 checks the box; any other value leaves it unchecked.
				chkToumei.IsChecked = true;
			}
			else
			{
				chkToumei.IsChecked = false;
			}
		}

		//	XML標準値　読込
		private void LoadDefaultXml()
		{
			// This mirrors LoadXml but reads the Default profile; saved values change only if Yes
			// is pressed.
			cboFormat.Items.Clear();
			cboFormat.Items.Add( "BMP" );
			cboFormat.Items.Add( "GIF" );
			cboFormat.Items.Add( "JPG" );
			cboFormat.Items.Add( "PNG" );
			cboFormat.Items.Add( "TIFF" );
			cboFormat.SelectedIndex =
				(int)XmlInstance.XmlConfig.Default.GetDatumDecimal(
					"IMAGE", "FileFormat",	0 );

			// 背景色
			int ciColor =
				(int)XmlInstance.XmlConfig.Default.GetDatumDecimal(
					"IMAGE",   "BackColor",	0xFFFF00 );
			btnHaikei.Background = new SolidColorBrush(new ColorConvert().Colorref2Color(ciColor));

			//　透過
			if ((int)XmlInstance.XmlConfig.Default.GetDatumDecimal(
					"IMAGE",   "Transparent",	0 ) == 1)
			{
				chkToumei.IsChecked = true;
			}
			else
			{
				chkToumei.IsChecked = false;
			}
		}

		// XMLへ保存
		public void SaveXml()
		{
			((XmlProfile)XmlInstance.XmlConfig).SetDatumDecimal(
				"IMAGE", "FileFormat", cboFormat.SelectedIndex, "");

			// 背景色
			int ciColor = new ColorConvert().Brush2ColorRef(btnHaikei.Background.ToString());
			((XmlProfile)XmlInstance.XmlConfig).SetDatumDecimal(
				"IMAGE", "BackColor",	ciColor, "");

			//　透過
			((XmlProfile)XmlInstance.XmlConfig).SetDatumDecimal(
				"IMAGE", "Transparent",	chkToumei.IsChecked == true ? 1: 0, "");

			// All three values are set before persisting; an indeterminate checkbox (null) is
			// saved as 0.
			XmlInstance.XmlConfig.SaveSettings("");
		}

		private void Window_KeyDown(
			object sender,
			System.Windows.Input.KeyEventArgs e)
		{
			// Escape closes without saving, like btnNo.
			if (e.Key == System.Windows.Input.Key.Escape)
			{
                Close();
            }
		}
	}
}
