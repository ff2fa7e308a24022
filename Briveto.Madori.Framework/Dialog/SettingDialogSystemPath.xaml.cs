/*
 * Lets the user view and change the folder where drawings are saved (System/SaveMzrPath), open
 * that folder or the log folder in Explorer, and, when the debug menu is enabled, save app data
 * for support. Window_Loaded reads the stored path into the saveMzrPath label. The folder picker
 * and restore-defaults only change the label. Yes saves the label's value. If defaults were
 * restored in this session, it also offers an immediate restart. Otherwise it refreshes the page's
 * room buttons and closes.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Runtime.InteropServices;
using System.Text;
using System.IO;
using System.Reflection;
using Briveto.Madori.Common;

namespace Briveto.Madori.Framework.Dialog
{
	public partial class SettingDialogSystemPath : Window
	{
		private static readonly log4net.ILog Log4net = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		// Briveto.Madori.Framework.Dialog.SettingDialogSystemPath
		private string EXPLORER_MODULE = "EXPLORER.EXE";
		private MainPage _page;
		/// <summary>
		/// This flag is set only by LoadDefaultXml and is never cleared, so after one restore, Yes
		/// always shows the restart prompt.
		/// </summary>
		private bool dialogCloseMessageShow;

		/// <summary>
		/// 指定された長いパス名を短いパス名に変換する  
		/// 変換できない場合は指定したパスをそのまま返す
		/// </summary>
		/// <param name="path">長いパス名</param>
		/// <returns>短いパス名</returns>
		[DllImport("kernel32.dll", CharSet = CharSet.Auto)]
		private static extern uint GetShortPathName(
				[MarshalAs(UnmanagedType.LPTStr)] string lpszLongPath,
				[MarshalAs(UnmanagedType.LPTStr)] StringBuilder lpszShortPath,
				uint cchBuffer);

		public static string GetShortPath(string path)
		{
			// The buffer's capacity, 1024 characters, is passed as cchBuffer so the API knows how
			// much it may write. A zero return means failure, and the input path is returned
			// unchanged.
			StringBuilder buf = new StringBuilder(1024);
			if (GetShortPathName(path, buf, (uint)buf.Capacity) == 0)
				return path;
			return buf.ToString();
		}


		public SettingDialogSystemPath(MainPage page)
		{
			this.InitializeComponent();
			Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);
			this._page = page;
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);
			this.LoadXml(true);
			// The debug group is hidden first and shown only when Maintenance/DebugMenu is exactly
			// 1. For example, 0 or 2 both keep it hidden.
			this.groupBox3.Visibility = Visibility.Hidden;
			int num = (int)XmlInstance.XmlConfig.GetDatumDecimal("Maintenance", "DebugMenu", 0m);
			if (num == 1){
				this.groupBox3.Visibility = Visibility.Visible;
			}
		}
		private void Window_Unloaded(object sender, RoutedEventArgs e)
		{
			Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);
		}
		private void btnBack_Click(object sender, RoutedEventArgs e)
		{
			Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);
			CalsarixMessageDialog calsarixMessageDialog = new CalsarixMessageDialog(this.Title + "の設定内容を標準に戻しますか？", MessageBoxButton.OKCancel, MessageBoxImage.Question, "標準に戻す,戻さない");
			calsarixMessageDialog.Owner = this;
			calsarixMessageDialog.ShowDialog();
			// Only Cancel keeps the current label. Otherwise, the desktop path is restored.
			if (calsarixMessageDialog.GetDlgResult() == MessageBoxResult.Cancel)
			{
				return;
			}
			this.LoadDefaultXml();
		}
		private void btnNo_Click(object sender, RoutedEventArgs e)
		{
			Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);
			base.Close();
		}
		private void btnYes_Click(object sender, RoutedEventArgs e)
		{
			Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);
			base.DialogResult = new bool?(true);
			this.SaveXml();
			// The restart question appears only when defaults were restored. A path chosen through
			// the folder picker saves without asking.
			if (this.dialogCloseMessageShow)
			{
				CalsarixMessageDialog calsarixMessageDialog = new CalsarixMessageDialog("設定の変更はCalsarix再起動後に有効となります。\nすぐにCalsarixを再起動しますか？\n※表示中の間取り図がある場合は破棄されます。", MessageBoxButton.OKCancel, MessageBoxImage.Question, "作図画面に戻る,ＯＫ");
				calsarixMessageDialog.Owner = this._page;
				calsarixMessageDialog.ShowDialog();
				// A restart happens only if the message dialog's DialogResult is true and
				// GetDlgResult returns Cancel. Any other outcome falls through to refreshing the
				// page and closing.
				if (calsarixMessageDialog.DialogResult == true && calsarixMessageDialog.GetDlgResult() == MessageBoxResult.Cancel)
				{
					CancelEventArgs cancelEventArgs = new CancelEventArgs();
					cancelEventArgs.Cancel = false;
					// Cancel is set to false just above, so this block runs whenever the outer
					// condition holds.
					if (!cancelEventArgs.Cancel)
					{
						// Before restarting, auto-backup files are cleared and the app mutex is
						// closed. Environment.Exit(0) then ends this process right away, so the
						// lines after it do not run.
						AutoBackup autoBackup = new AutoBackup();
						autoBackup.AutoBackupFileClern();
						App.mutex.Close();
						System.Windows.Forms.Application.Restart();
						Environment.Exit(0);
					}
				}
			}
			this._page.SetButtonChecked_Rooms();
			base.Close();
		}
		private void LoadXml(bool userSetting = true)
		{
			Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);

			// The desktop is used when no path is stored. When userSetting is false, the desktop
			// is used regardless of the stored value.
			this.saveMzrPath.Content = XmlInstance.XmlConfig.GetDatumString("System", "SaveMzrPath", new CalsarixSystemPath().GetWindowsDeskTop());

			if (!userSetting)
			{
				this.saveMzrPath.Content = new CalsarixSystemPath().GetWindowsDeskTop();
			}
		}
		private void LoadDefaultXml()
		{
			Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);
			this.LoadXml(false);
			this.dialogCloseMessageShow = true;
		}
		public void SaveXml()
		{
			Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);
			// GetFullPath turns the label into an absolute path, resolving a relative value
			// against the current directory. It throws on an empty or malformed path.
			string value = System.IO.Path.GetFullPath(this.saveMzrPath.Content.ToString());
			XmlInstance.XmlConfig.SetDatumString("System", "SaveMzrPath", value, "");

			XmlInstance.XmlConfig.SaveSettings("");
		}
		private void Window_KeyDown(object sender, KeyEventArgs e)
		{
			Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);
			if (e.Key == Key.Escape)
			{
				base.Close();
			}
		}

		private void btnsaveMzrPath_Click(object sender, RoutedEventArgs e)
		{
			Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);

				// The quotes keep a path containing spaces as a single Explorer argument.
				Process.Start(EXPLORER_MODULE, "\"" + this.saveMzrPath.Content.ToString() + "\"");
		}

		private void btnlogPath_Click(object sender, RoutedEventArgs e)
		{
			Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);

			Process.Start(EXPLORER_MODULE, "\"" + new CalsarixSystemPath().GetSystemLog() + "\"");
			
		}

		private void btnbtnlogsave_Click(object sender, RoutedEventArgs e)
		{
			Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);
			// A wait cursor is shown while the page's save handler runs on the UI thread. That
			// handler gets null for both sender and event args.
			this.Cursor = Cursors.Wait;
			this._page.debugAppDataFileSave_Click(null, null);
			this.Cursor = Cursors.Arrow;

		}

		private void saveMzrPathChg_Click(object sender, RoutedEventArgs e)
		{
			System.Windows.Forms.FolderBrowserDialog FolderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
			FolderBrowserDialog.Description = "フォルダーを選択してください。";
						 // The picker opens at the folder currently shown. Only OK updates the
						 // label, and nothing is stored until Yes.
						 FolderBrowserDialog.SelectedPath = this.saveMzrPath.Content.ToString();
			if (FolderBrowserDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				this.saveMzrPath.Content = FolderBrowserDialog.SelectedPath;
			}

		}
	}
}
