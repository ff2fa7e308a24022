/*
 * Shows and edits the share settings: a share-mode checkbox, a start-sync checkbox and a creator
 * name, all stored under the "Share" section of XmlInstance.XmlConfig. Window_Loaded fills the
 * controls through LoadXml(true), and the restore-defaults button reloads them from the Default
 * config instead. The Yes button checks the name and, if it passes, writes all three values back
 * and persists them with SaveSettings. Closing without Yes writes nothing.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Briveto.Madori.Common;
using System.Diagnostics;

namespace Briveto.Madori.Framework.Dialog
{
	public partial class SettingDialogShare : Window
	{
		// Briveto.Madori.Framework.Dialog.SettingDialogShare
		private MainPage _page;
		public SettingDialogShare(MainPage page)
		{
			this.InitializeComponent();
			_page = page;
			// Binding Space and Shift+Space to NotACommand is meant to stop those key presses from
			// typing a space into the name box.
			this.UserName.InputBindings.Add(new KeyBinding(ApplicationCommands.NotACommand, Key.Space, ModifierKeys.None));
			this.UserName.InputBindings.Add(new KeyBinding(ApplicationCommands.NotACommand, Key.Space, ModifierKeys.Shift));
		}
		private void btnBack_Click(object sender, RoutedEventArgs e)
		{
			CalsarixMessageDialog calsarixMessageDialog = new CalsarixMessageDialog(this.Title + "の設定内容を標準に戻しますか？", MessageBoxButton.OKCancel, MessageBoxImage.Question, "標準に戻す,戻さない");
			calsarixMessageDialog.Owner = this;
			calsarixMessageDialog.ShowDialog();
			// Only Cancel aborts, so any other result from the message dialog restores the
			// defaults.
			if (calsarixMessageDialog.GetDlgResult() == MessageBoxResult.Cancel)
			{
				return;
			}
			this.LoadDefaultXml();
		}
		private void btnNo_Click(object sender, RoutedEventArgs e)
		{
			base.Close();
		}
		private void btnYes_Click(object sender, RoutedEventArgs e)
		{
			Briveto.Madori.Common.CommonFunction commonFunction = new Briveto.Madori.Common.CommonFunction();
			// Names for which GetStringToByte returns more than 16 are rejected before any
			// character is checked.
			if (commonFunction.GetStringToByte(this.UserName.Text) > 16)
			{
				CalsarixMessageDialog calsarixMessageDialog = new CalsarixMessageDialog("作成者名は、全角8文字(半角16文字)以内で入力してください。", MessageBoxButton.OK, MessageBoxImage.Exclamation, "ＯＫ");
				calsarixMessageDialog.Owner = this;
				calsarixMessageDialog.ShowDialog();
				return;
			}
			char[] array = this.UserName.Text.ToCharArray();
			for (int i = 0; i < array.Length; i++)
			{
				char c = array[i];
				// A character passes if either IsZenkaku or IsInvalidLibraryUserNameChars returns
				// true for it. The first character that fails stops the loop and blocks the save.
				if (!commonFunction.IsZenkaku(c.ToString()) && !commonFunction.IsInvalidLibraryUserNameChars(c.ToString()))
				{
					CalsarixMessageDialog calsarixMessageDialog2 = new CalsarixMessageDialog("利用できない文字が含まれています。", MessageBoxButton.OK, MessageBoxImage.Exclamation, "ＯＫ");

					calsarixMessageDialog2.Owner = this;
					calsarixMessageDialog2.ShowDialog();
					
					return;
				}
			}
			// DialogResult is set only after both checks pass, so a rejected name never reports
			// true to the opener.
			base.DialogResult = new bool?(true);
			this.SaveXml();
			base.Close();
		}
		private void LoadDefaultXml()
		{
			this.LoadXml(false);
		}
		private void LoadXml(bool userSetting = true)
		{
			// The user value is read first. When userSetting is false, it is overwritten by the
			// Default config's value for the same key.
			int num = (int)XmlInstance.XmlConfig.GetDatumDecimal("Share", "Mode",1);
			if (!userSetting)
			{
				num = (int)Briveto.Madori.Common.XmlInstance.XmlConfig.Default.GetDatumDecimal("Share", "Mode", 1m);
			}
			// Any nonzero Mode counts as on. For example, a stored 2 still checks the box.
			if (num == 0)
			{
				this.chkShare.IsChecked = new bool?(false);
			}
			else
			{
				this.chkShare.IsChecked = new bool?(true);
			}
			int startSync = (int)XmlInstance.XmlConfig.GetDatumDecimal("Share", "StartSync", 0m);
			if (!userSetting)
			{
				startSync = (int)Briveto.Madori.Common.XmlInstance.XmlConfig.Default.GetDatumDecimal("Share", "StartSync", 0m);
			}
			if (startSync == 0)
			{
				this.chkStartSync.IsChecked = new bool?(false);
			}
			else
			{
				this.chkStartSync.IsChecked = new bool?(true);
			}
			this.UserName.Text = XmlInstance.XmlConfig.GetDatumString("Share", "UserName", Environment.MachineName);
			if (!userSetting)
			{
				this.UserName.Text = Briveto.Madori.Common.XmlInstance.XmlConfig.Default.GetDatumString("Share", "UserName", Environment.MachineName);
			}
			// An empty stored name falls back to the machine name, so the box is never left blank.
			if (this.UserName.Text.Length == 0)
			{
				this.UserName.Text = Environment.MachineName;
			}
			// The link URL always comes from the user config, even when defaults are being
			// restored.
			string datumString = XmlInstance.XmlConfig.GetDatumString("Share", "URL", "https://www.vendor-site.example/share/");
			this.LinkUrl.NavigateUri = new Uri(datumString);
		}
		private void SaveXml()
		{
			int value = 0;
			int value2 = 0;
			// An unchecked or null (indeterminate) box is saved as 0, and only a true box is saved
			// as 1.
			if (this.chkShare.IsChecked.GetValueOrDefault() == true && this.chkShare.IsChecked.HasValue)
			{
				value = 1;
			}
			Briveto.Madori.Common.XmlInstance.XmlConfig.SetDatumDecimal("Share", "Mode", (decimal)value, "");
			if (this.chkStartSync.IsChecked.GetValueOrDefault() == true && this.chkStartSync.IsChecked.HasValue)
			{
				value2 = 1;
			}
			Briveto.Madori.Common.XmlInstance.XmlConfig.SetDatumDecimal("Share", "StartSync", (decimal)value2, "");
			// An empty name is replaced here too, so an empty string is never stored.
			if (this.UserName.Text.Length == 0)
			{
				this.UserName.Text = Environment.MachineName;
			}
			Briveto.Madori.Common.XmlInstance.XmlConfig.SetDatumString("Share", "UserName",this.UserName.Text, "");
			// The Set calls above only stage values; SaveSettings writes them out.
			Briveto.Madori.Common.XmlInstance.XmlConfig.SaveSettings("");
		}
		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			this.LoadXml(true);
		}
		private void Window_Unloaded(object sender, RoutedEventArgs e)
		{
			base.Close();
		}
		private void Window_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Escape)
			{
				base.Close();
			}
		}
		private void LinkLabel_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
		{
			// The link opens in the shell's default handler. Marking the event handled stops the
			// Hyperlink from trying to navigate the window itself.
			Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
			e.Handled = true;
		}
	}
}
