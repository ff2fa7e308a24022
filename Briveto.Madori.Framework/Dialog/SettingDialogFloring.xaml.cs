/*
 * Edits the floring hatch settings: pitch, whether the system or user colour is used, one of five
 * system colours, and a user colour. Window_Loaded fills the controls from XmlInstance.XmlConfig
 * through LoadXml, the user edits them, and btnYes_Click writes them back with SaveXml and
 * persists them. The "戻す" button only refills the controls from the Default store, so nothing is
 * stored until OK is pressed. Escape and the cancel button close without writing anything.
 */
using System.Windows;
using System.Windows.Input;
using Briveto.Madori.Common;
using System.Windows.Media;
using C1.WPF;
using System.Windows.Controls;

namespace Briveto.Madori.Framework.Dialog
{
	/// <summary>
	/// フローリング設定ダイアログ
	/// </summary>
	///-------------------------------------------------------------------------
	public partial class SettingDialogFloring : Window
	{
		#region 初期化

		/// <summary>
		/// コンストラクタです。
		/// </summary>
		public SettingDialogFloring()
		{
			InitializeComponent();
		}

		/// <summary>
		/// ダイアログがロードされた時の処理
		/// </summary>
		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			LoadXml();
		}

		/// <summary>
		/// ダイアログが閉じられる時の処理
		/// </summary>
		private void Window_Unloaded(object sender, RoutedEventArgs e)
		{
			this.Close();
		}
		#endregion

		#region ボタン動作

		/// <summary>
		/// 「戻す」ボタン押下
		/// </summary>
		private void btnBack_Click(object sender, RoutedEventArgs e)
		{
			// Only Cancel aborts. Any other result reloads the default values into the controls.
			CalsarixMessageDialog MessageDlg = new CalsarixMessageDialog(Title + "の設定内容を標準に戻しますか？", MessageBoxButton.OKCancel, MessageBoxImage.Question, "標準に戻す,戻さない") { Owner = this };
			MessageDlg.ShowDialog();
			if (MessageDlg.GetDlgResult() == MessageBoxResult.Cancel)
			{
				return;
			}
			LoadDefaultXml();
		}

		/// <summary>
		/// 保存せずに閉じる処理
		/// </summary>
		private void btnNo_Click(object sender, RoutedEventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// 設定を保存して閉じる処理
		/// </summary>
		private void btnYes_Click(object sender, RoutedEventArgs e)
		{
			// The caller's ShowDialog returns true. SaveXml then reads the controls and writes the
			// configuration.
			this.DialogResult = true;
			SaveXml();
			this.Close();
		}
		#endregion

		#region XML取込

		/// <summary>
		/// XMLロード
		/// </summary>
		public void LoadXml(bool userSetting = true)
		{
			//ハッチング間隔
			C1NumericBox.Value = (int)XmlInstance.XmlConfig.GetDatumDecimal("FLORING", "PatternPitch", 200);
			// The user-store value is read first and replaced by the Default-store value when
			// userSetting is false. Each setting below follows this same pattern.
			if (userSetting == false)
			{
				C1NumericBox.Value = (int)XmlInstance.XmlConfig.Default.GetDatumDecimal("FLORING", "PatternPitch", 200);
			}
			//色を選んで下さい
			int ColorSelect = (int)XmlInstance.XmlConfig.GetDatumDecimal("FLORING", "ColorSelect", 0);
			if (userSetting == false)
			{
				ColorSelect = (int)XmlInstance.XmlConfig.Default.GetDatumDecimal("FLORING", "ColorSelect", 0);
			}
			// Any nonzero stored value selects the user colour. SaveXml only ever writes 0 or 1.
			if (ColorSelect == 0)
			{
				rdoSystem.IsChecked = true;
			}
			else
			{
				rdoUser.IsChecked = true;
			}
			//システムハッチ色
			int SystemColor = (int)XmlInstance.XmlConfig.GetDatumDecimal("FLORING", "SystemColor", 12829635);
			if (userSetting == false)
			{
				SystemColor = (int)XmlInstance.XmlConfig.Default.GetDatumDecimal("FLORING", "SystemColor", 12829635);
			}
			// Each of these five stored values matches one radio button, and an unknown value
			// falls back to rdoHatchColor1. SaveXml writes the same five numbers back, so a change
			// here must also be made there.
			switch (SystemColor)
			{
				case 3289650:
					rdoHatchColor1.IsChecked = true;
					break;
				case 5460819:
					rdoHatchColor2.IsChecked = true;
					break;
				case 10197915:
					rdoHatchColor3.IsChecked = true;
					break;
				case 12829635:
					rdoHatchColor4.IsChecked = true;
					break;
				case 14408667:
					rdoHatchColor5.IsChecked = true;
					break;
				default:
					rdoHatchColor1.IsChecked = true;
					break;
			}
			//ユーザー
			int UserColor = (int)XmlInstance.XmlConfig.GetDatumDecimal("FLORING", "UserColor", 12829635);
			if (userSetting == false)
			{
				UserColor = (int)XmlInstance.XmlConfig.Default.GetDatumDecimal("FLORING", "UserColor", 12829635);
			}
			// The button's background holds the current user colour. SaveXml reads it back from
			// there, and btnUserColorSentaku_Click replaces it.
			btnUserColor.Background = new SolidColorBrush(new ColorConvert().Colorref2Color(UserColor));
		}

		/// <summary>
		/// XMLロード標準
		/// </summary>
		public void LoadDefaultXml()
		{
			LoadXml(false);
		}

		/// <summary>
		/// XML保存
		/// </summary>
		public void SaveXml()
		{
			//ハッチング間隔
			XmlInstance.XmlConfig.SetDatumDecimal("FLORING", "PatternPitch", (int)C1NumericBox.Value, "");

			//システム
			int tempSystem = 0;
			// The last checked radio wins. If none is checked, 0 is stored as SystemColor.
			if (rdoHatchColor1.IsChecked == true)
			{
				tempSystem = 3289650;
			}
			if (rdoHatchColor2.IsChecked == true)
			{
				tempSystem = 5460819;
			}
			if (rdoHatchColor3.IsChecked == true)
			{
				tempSystem = 10197915;
			}
			if (rdoHatchColor4.IsChecked == true)
			{
				tempSystem = 12829635;
			}
			if (rdoHatchColor5.IsChecked == true)
			{
				tempSystem = 14408667;
			}
			XmlInstance.XmlConfig.SetDatumDecimal("FLORING", "SystemColor", tempSystem, "");
			
			//ユーザー
			int tempUser = 0;
			// The user colour is recovered by parsing the brush's string form.
			tempUser = new ColorConvert().Brush2ColorRef(btnUserColor.Background.ToString());
			XmlInstance.XmlConfig.SetDatumDecimal("FLORING", "UserColor", tempUser, "");
			
			//どちらかを保存
			int Select = 0;
			int LineColor = 0;
			// LineColor is the colour actually in effect. For example, rdoSystem with
			// rdoHatchColor3 checked stores ColorSelect 0 and LineColor 10197915. LoadXml never
			// reads it back.
			if (rdoSystem.IsChecked == true)
			{
				Select = 0;
				LineColor = tempSystem;
			}
			else
			{
				Select = 1;
				LineColor = tempUser;
			}
			XmlInstance.XmlConfig.SetDatumDecimal("FLORING", "ColorSelect", Select, "");
			XmlInstance.XmlConfig.SetDatumDecimal("FLORING", "LineColor", LineColor, "");

			// All SetDatumDecimal calls above only stage values. This call writes them out.
			XmlInstance.XmlConfig.SaveSettings("");
		}
		#endregion

		#region エスケープキー→ダイアログを閉じる
		private void Window_KeyDown(object sender, KeyEventArgs e)
		{
			// No DialogResult is set, so nothing is saved.
			if (e.Key == Key.Escape)
			{
				this.Close();
			}
		}
		#endregion

		#region ボタン動作

		/// <summary>
		/// ハッチング間隔が押下された時の処理
		/// </summary>
		private void btnValue_Click(object sender, RoutedEventArgs e)
		{
			// The three preset buttons share this handler and are told apart by Name, so the names
			// must match the XAML.
			Button btn = sender as Button;
			if (btn != null)
			{
				switch (btn.Name)
				{
					case "btnValue1":
						C1NumericBox.Value = 100;
						break;
					case "btnValue2":
						C1NumericBox.Value = 180;
						break;
					case "btnValue3":
						C1NumericBox.Value = 280;
						break;
				}
			}
		}

		/// <summary>
		/// 値・最大・最小
		/// </summary>
		private void C1NumericBox_ValueChanged(object sender, PropertyChangedEventArgs<double> e)
		{
			// This keeps the pitch within 50 to 999. For example, typing 1200 gives 999, and a
			// loaded value of 30 becomes 50. Setting Value here raises this event again with an
			// in-range value, which changes nothing further.
			if (e.NewValue > 999)
			{
				C1NumericBox.Value = 999;
			}
			if (e.NewValue < 50)
			{
				C1NumericBox.Value = 50;
			}
		}

		/// <summary>
		/// ハッチング色が左クリックされた時の処理
		/// </summary>
		private void btnHatchColor_MouseDown(object sender, MouseButtonEventArgs e)
		{
			// Clicking a colour swatch also switches to system-colour mode before checking the
			// matching radio button.
			if (e.LeftButton == MouseButtonState.Pressed)
			{
				Border btn = sender as Border;
				if (btn != null)
				{
					rdoSystem.IsChecked = true;
					switch (btn.Name)
					{
						case "btnHatchColor1":
							rdoHatchColor1.IsChecked = true;
							break;
						case "btnHatchColor2":
							rdoHatchColor2.IsChecked = true;
							break;
						case "btnHatchColor3":
							rdoHatchColor3.IsChecked = true;
							break;
						case "btnHatchColor4":
							rdoHatchColor4.IsChecked = true;
							break;
						case "btnHatchColor5":
							rdoHatchColor5.IsChecked = true;
							break;
					}
				}
			}
		}

		/// <summary>
		/// 選択・ユーザー色
		/// </summary>
		private void btnUserColorSentaku_Click(object sender, RoutedEventArgs e)
		{
			// The brush's string is compared before and after the colour dialog. Only a changed
			// colour switches the mode to the user colour.
			string OLDBrush = btnUserColor.Background.ToString();
			btnUserColor.Background = new SolidColorBrush(new Briveto.Madori.Common.ColorDialog().ShowColorDialog(btnUserColor.Background));
			if (OLDBrush != btnUserColor.Background.ToString())
			{
				rdoUser.IsChecked = true;
			}
		}
		#endregion
	}
}
