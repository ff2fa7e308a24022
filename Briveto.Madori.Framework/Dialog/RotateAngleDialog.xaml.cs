/*
 * Dialog that asks for a rotation angle for a set of drawing elements and passes it on through
 * DialogManager.RotateAngle. The constructor copies the elements and takes the centre of their
 * combined bounding box as the pivot; while the update box is checked, changes in the numeric box
 * rotate the copies on screen about that pivot as a preview. OK stores the numeric box value and
 * advances the current command's counter, Cancel stores NaN and ends the command, and both close
 * the window.
 */
using log4net;
using Briveto.Madori.Common;
using Briveto.Madori.DB;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Briveto.Madori.Framework.Dialog
{
	/// <summary>
	/// RotateAngleDialog.xaml の相互作用ロジック
	/// </summary>
	public partial class RotateAngleDialog : Window
	{
		static readonly ILog Log4net = LogManager.GetLogger( MethodBase.GetCurrentMethod().DeclaringType );

		MainPage mainPage;
		// 0.1 追加 >>>>
		String backStr = "";
		const double ValueDef = 0;
		/// <summary>
		/// Accepted angles run from -360 to 360, with at most LimitDecimal decimal places in the
		/// text box.
		/// </summary>
		const double ValueMin = -360;
		const double ValueMax = 360;
		const int LimitDecimal = 2;
		// 0.1 追加 <<<<

		List<BaseElement> list_ = new List<BaseElement>();

		BasePoint crossPos = new BasePoint();

		public RotateAngleDialog( MainPage Page , List<BaseElement> list )
		{
			Log4net.DebugFormat( "{0}" , MethodBase.GetCurrentMethod().Name );

			// コマンドの登録
			InitializeComponent();

			mainPage = Page;

			AngleTextBox.SetValue( InputMethod.IsInputMethodEnabledProperty , false );// 0.1

			AngleTextBox.Text = "0";
			AngleTextBox.Select( 0 , AngleTextBox.Text.Length );

			// 0.1 追加 >>>>
			backStr = AngleTextBox.Text;
			AngleTextBox.Focus();
			// 0.1 追加 <<<<

			C1NumericBox.Value = 0;
			C1NumericBox.Select( 0 , C1NumericBox.Value.ToString().Length );

			// 0.1 追加 >>>>
			backStr = C1NumericBox.Value.ToString();
			// The numeric box is focused last, so it holds focus when the dialog opens, and
			// backStr ends as that box's value text.
			C1NumericBox.Focus();
			// 0.1 追加 <<<<

			// 図形情報の取得
			double minX , minY , maxX , maxY;
			minX = minY = double.MaxValue;
			maxX = maxY = double.MinValue;

			foreach ( BaseElement elem in list )
			{
				// The preview rotation acts on these copies, not on the caller's elements.
				BaseElement copyElem = elem.CreateCopy();
				list_.Add( copyElem );

				double x1, y1, x2, y2;
				copyElem.GetRectArea( out x1, out y1, out x2, out y2, true );

				if ( minX > x1 ) minX = x1;
				if ( minY > y1 ) minY = y1;
				if ( maxX < x2 ) maxX = x2;
				if ( maxY < y2 ) maxY = y2;
			}

			// The two diagonals of the bounding box; their crossing is the box centre, e.g. a box
			// from (0,0) to (10,4) gives the pivot (5,2).
			List<BasePoint> lines = new List<BasePoint>();
			lines.Add( new BasePoint( minX , minY ) );
			lines.Add( new BasePoint( maxX , maxY ) );
			lines.Add( new BasePoint( maxX , minY ) );
			lines.Add( new BasePoint( minX , maxY ) );

			BaseGeo basegeo = new BaseGeo();

			// When no crossing is found, a warning is shown and crossPos keeps its default value.
			if ( basegeo.GetCrossLine( lines , ref crossPos ) == -1 )
			{
				String message = "交点が見つかりません";

				Log4net.ErrorFormat( "{0} - {1}" , MethodBase.GetCurrentMethod().Name , message );

				CalsarixMessageDialog dialog = new CalsarixMessageDialog( message , MessageBoxButton.OK , MessageBoxImage.Warning , "ＯＫ" )
				{
					Owner = mainPage
				};
				dialog.ShowDialog();
			}
		}

		private void btnNo_Click( object sender , RoutedEventArgs e )
		{
			CancelButtonFunc();
		}

		private void UserControl_KeyDown( object sender , KeyEventArgs e )
		{
			if ( e.Key == Key.Escape )
			{
				CancelButtonFunc();
			}
		}

		/// <summary>
		/// Sets RotateAngle to NaN so no angle is passed on, ends the running command if there is
		/// one, then closes.
		/// </summary>
		private void CancelButtonFunc()
		{
			// 回転角を設定
			DialogManager.RotateAngle = double.NaN;


			// コマンド終了
			if ( mainPage.CurrentCommand != null )
			{
				mainPage.EndCurrentCommand();
			}

			// ダイアログを閉じる
			Close();
		}

		private void btnYes_Click( object sender , RoutedEventArgs e )
		{
			OkButtonFunc();
		}

		private void OkButtonFunc()
		{
			try
			{
				// 回転角を設定
				DialogManager.RotateAngle = AngleValue;
				// Overwrites the text box value stored just above, so the angle handed on is the
				// numeric box value after BaseMath.MfNormDeg.
				DialogManager.RotateAngle = new BaseMath().MfNormDeg( C1NumericBox.Value );

				// コマンド開始
				if ( mainPage.CurrentCommand != null )
				{
					// Advances the command's step counter and shows the status message for the new
					// step.
					mainPage.CurrentCommand.CommandCounter++;
					mainPage.CurrentCommand.SetStatusMessage( mainPage.CurrentCommand.CommandCounter );
				}
				// ダイアログを閉じる
				DialogResult = true;
				Close();
			}
			catch ( FormatException ex )
			{
				CalsarixMessageDialog dialog = new CalsarixMessageDialog( ex.Message , MessageBoxButton.OK , MessageBoxImage.Error , "ＯＫ" )
				{
					Owner = mainPage
				};
				dialog.ShowDialog();
			}
		}

		#region 0.1 追加

		/// <summary>
		/// 回転角
		/// </summary>
		double AngleValue = 0;

		/// <summary>
		/// 回転角入力値変更後処理
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void AngleTextBox_TextChanged( object sender , TextChangedEventArgs e )
		{
			//数値以外の入力を受け付けないよう制御
			DataCheck.CheckInputDataBeams( sender , LimitDecimal );

			//正常な数字が入力されているかをチェック
			if ( DataCheck.CheckIsDouble( AngleTextBox.Text , ValueMin , ValueMax ) == false || AngleTextBox.Text.Length == 0 )
			{
				// Invalid or empty text is undone by restoring backStr, the last accepted text;
				// that assignment raises TextChanged again with text that passed before.
				int IndexNum = DataCheck.CheckIsPos( AngleTextBox.Text , backStr );
				AngleTextBox.Text = backStr;
				AngleTextBox.SelectionStart = IndexNum;

				AngleTextBox.SelectAll();

				//メッセージダイアログ表示しないが指定されていたら表示しない
				if ( XmlInstance.XmlConfig.GetDatumDecimal( "Maintenance" , "NumericMsgShow" , 1 ) == 1 )
				{
					CalsarixMessageDialog dialog = new CalsarixMessageDialog( ( string.Format( "入力値が不正です。\n入力範囲：{0}～{1}" , ValueMin , ValueMax ) ) , MessageBoxButton.OK , MessageBoxImage.Warning , "ＯＫ" )
					{
						Owner = mainPage
					};
					dialog.ShowDialog();

				}

				return;
			}

			//TextBoxのテキスト入力値のチェック用処理

			double temp;
			if ( AngleTextBox.Text.Length != 0 )
			{
				if ( Double.TryParse( AngleTextBox.Text , out temp ) )
				{
					//回転角代入
					AngleValue = temp;
				}
				else
				{
					//不正時は0代入
					AngleValue = 0;
				}
			}
			backStr = AngleTextBox.Text;
		}

		private void AngleTextBox_KeyDown( object sender , KeyEventArgs e )
		{
			
		}

		#endregion 0.1 追加

		private void Window_Unloaded( object sender , RoutedEventArgs e )
		{
			// Drops the preview copies when the window goes away.
			list_.Clear();
		}

		private void Window_Loaded( object sender , RoutedEventArgs e )
		{
			
		}

		private void Window_KeyDown( object sender , KeyEventArgs e )
		{
			if ( e.Key == Key.Escape )
			{
				// Escape here only closes; unlike CancelButtonFunc it neither sets RotateAngle nor
				// ends the command.
				Close();
			}
		}

		private void C1NumericBox_ValueChanged( object sender , C1.WPF.PropertyChangedEventArgs<double> e )
		{
			// Changes that start at or above 360 or end at or below -360 are ignored.
			if ( e.OldValue >= ValueMax )
				return;
			if ( e.NewValue <= ValueMin )
				return;

			if ( chkUpdate.IsChecked == true )
			{
				foreach ( BaseElement elem in list_ )
				{
					// Each copy is hidden with UnDisp, rotated about crossPos, then shown again
					// with DragDisp.
					elem.UnDisp();
					// Rotates by the change, not the new value, so the copies' total turn follows
					// the box: going from 30 to 45 turns each copy 15 degrees more.
					elem.Rotate( crossPos , e.NewValue - e.OldValue );
					elem.DragDisp();
				}
			}
		}
	}
}
