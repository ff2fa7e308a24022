/*
 * Edits three trace colours (main grid, sub grid and drag line) stored under the "TRACE" section
 * of XmlConfig. On load, the stored values are converted by ColorConvert and painted as the
 * backgrounds of three borders, which then hold the only working copy of the edited colours. Each
 * pick button replaces one of those backgrounds, and the reset button reloads all three from
 * XmlConfig.Default after the user confirms. Only the Yes path writes the backgrounds back to the
 * config, saves it and asks the owning MainPage to redraw, so No, Escape and plain closing leave
 * the stored settings as they were.
 */
namespace Briveto.Madori.Framework.Dialog
{
	using System.Windows;
	using System.Windows.Input;
	using System.Windows.Media;
	using Briveto.Madori.Common;
	using Briveto.Madori.Framework;

	//========================================================================
	/// <summary>
	/// トレースの色設定ダイアログ
	/// </summary> 
	public partial class SettingDialogTrace : Window
	{
		#region 定数
		#endregion

		#region フィールド

		/// <summary>
		/// Used only after a save, to ask the page to redraw with the new colours.
		/// </summary>
		private MainPage _page;

		#endregion

		#region プロパティ、インデクサ
		#endregion

		#region コンストラクタ

		/// <summary>
		/// 色設定ダイアログを初期化する
		/// </summary>
		public SettingDialogTrace(MainPage page)
		{
			this.InitializeComponent();
			// btnYes_Click dereferences this reference, so a null page throws when the user
			// accepts.
			this._page = page;
		}

		// ウィンドウロード時に呼び出される関数
		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			// XMLファイルからトレースの色を読み込む
			this.LoadXml();
		}


		// ウィンドウアンロード時に呼び出される関数
		private void Window_Unloaded(object sender, RoutedEventArgs e)
		{
			// ウィンドウを閉じる
			Close();
		}


		private void btnBack_Click(object sender, RoutedEventArgs e)
		{
			// メッセージの出力
			CalsarixMessageDialog dlg = new CalsarixMessageDialog(this.Title + "の設定内容を標準に戻しますか？", MessageBoxButton.OKCancel, MessageBoxImage.Question, "標準に戻す,戻さない") { Owner = this };
			// The dialog is modal, so the code below runs only after the user answers; only Cancel
			// aborts, and any other result resets the colours.
			dlg.ShowDialog();

			// [いいえ]ボタンの時は何もしない
			if (dlg.GetDlgResult() == MessageBoxResult.Cancel) { return; }

			// 初期化したXMLファイルを読み込む
			this.LoadDefaultXml();
		}


		//いいえ　ボタンをクリック
		private void btnNo_Click(object sender, RoutedEventArgs e)
		{
			// ウィンドウを閉じる
			Close();
		}


		//はい　ボタンをクリック
		private void btnYes_Click(object sender, RoutedEventArgs e)
		{
			// 変更を保存
			DialogResult = true;

			// XMLの書き込み
			SaveXml();

			// 画面と帳票の再描画
			this._page.ReDispCommand(true, false, true);

			// ウィンドウを閉じる
			Close();
		}


		// XMLファイルから設定を取得する
		private void LoadXml(bool userSetting = true)
		{
			int mainColor;
			// True reads the user's config; false reads XmlConfig.Default, which is the path
			// LoadDefaultXml takes for the reset button. 0xD9D9D9 is passed as the fallback value
			// for each key.
			if (userSetting)
			{
				mainColor = (int)XmlInstance.XmlConfig.GetDatumDecimal("TRACE", "TraceMainColor", 0xD9D9D9);
			}
			else
			{
				mainColor = (int)XmlInstance.XmlConfig.Default.GetDatumDecimal("TRACE", "TraceMainColor", 0xD9D9D9);
			}
			// This brush becomes the working value that SaveXml later reads back, so the border
			// itself is the dialog's state.
			this.bdrMainGrid.Background = new SolidColorBrush(new ColorConvert().Colorref2Color(mainColor));

			int subColor;
			if (userSetting)
			{
				subColor = (int)XmlInstance.XmlConfig.GetDatumDecimal("TRACE", "TraceSubColor", 0xD9D9D9);
			}
			else
			{
				subColor = (int)XmlInstance.XmlConfig.Default.GetDatumDecimal("TRACE", "TraceSubColor", 0xD9D9D9);
			}
			this.bdrSubGrid.Background = new SolidColorBrush(new ColorConvert().Colorref2Color(subColor));

			int dragColor;
			if (userSetting)
			{
				dragColor = (int)XmlInstance.XmlConfig.GetDatumDecimal("TRACE", "TraceDragLineColor", 0xD9D9D9);
			}
			else
			{
				dragColor = (int)XmlInstance.XmlConfig.Default.GetDatumDecimal("TRACE", "TraceDragLineColor", 0xD9D9D9);
			}
			this.bdrDragColor.Background = new SolidColorBrush(new ColorConvert().Colorref2Color(dragColor));
		}


		// XMLファイル（初期値）から設定を取得する
		private void LoadDefaultXml()
		{
			// XMLファイルから取得する
			this.LoadXml(false);
		}


		// XMLファイルに色を保存する
		public void SaveXml()
		{
			//主グリッド色を保存する
			int mainColor = new ColorConvert().Brush2ColorRef(this.bdrMainGrid.Background.ToString());
			// Written under the same section and key that LoadXml reads, so saved values come back
			// on the next load.
			XmlInstance.XmlConfig.SetDatumDecimal("TRACE", "TraceMainColor", mainColor); ;

			//副グリッド色を保存する
			int subColor = new ColorConvert().Brush2ColorRef(this.bdrSubGrid.Background.ToString());
			XmlInstance.XmlConfig.SetDatumDecimal("TRACE", "TraceSubColor", subColor); ;

			//描画中の線の色を保存する
			int dragColor = new ColorConvert().Brush2ColorRef(this.bdrDragColor.Background.ToString());
			XmlInstance.XmlConfig.SetDatumDecimal("TRACE", "TraceDragLineColor", dragColor); ;

			// Called once, after all three keys are updated.
			XmlInstance.XmlConfig.SaveSettings();
		}


		// 主グリッド色を選択ボタンを押して、ユーザーが選択した色を表示する
		private void btnMainGrid_Click(object sender, RoutedEventArgs e)
		{
			//色取得
			ColorDialog showDialog = new ColorDialog();
			// The current brush is passed in so the picker starts from the shown colour; the
			// returned Color always replaces the background.
			Color showColor = showDialog.ShowColorDialog(this.bdrMainGrid.Background);

			//色表示
			this.bdrMainGrid.Background = new SolidColorBrush(showColor);
		}
		// 副グリッド色を選択ボタンを押して、ユーザーが選択した色を表示する
		private void btnSubGrid_Click(object sender, RoutedEventArgs e)
		{
			//色取得
			ColorDialog showDialog = new ColorDialog();
			Color showColor = showDialog.ShowColorDialog(this.bdrSubGrid.Background);

			//色表示
			this.bdrSubGrid.Background = new SolidColorBrush(showColor);
		}

		// ドラッグカラーを選択ボタンを押して、ユーザーが選択した色を表示する
		private void btnDragColor_Click(object sender, RoutedEventArgs e)
		{
			//線の色取得
			ColorDialog showDialog = new ColorDialog();
			Color showColor = showDialog.ShowColorDialog(this.bdrDragColor.Background);

			//線色表示
			this.bdrDragColor.Background = new SolidColorBrush(showColor);
		}

		/// <summary>
		/// Escキーが押された時の処理
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Window_KeyDown(object sender, KeyEventArgs e)
		{

			// Escape closes the window like No, without saving anything.
			if (e.Key == Key.Escape)
			{
				Close();
			}
		}

		#endregion

	}
}
