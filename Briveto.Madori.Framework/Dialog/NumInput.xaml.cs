/*
 * A numeric entry window that accepts values from 0.01 to 1000000 and hands the text to the font
 * command. Every edit is checked in textBox1_TextChanged, and an invalid edit reverts to backStr,
 * the last accepted text. Return stores the text in the shared DragInfo instance and calls
 * BaseCommandFixdFont.AddElement. The button and Escape clear DragInfo's drag string and flags
 * before closing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Briveto.Lib.XmlProfile;
using Briveto.Madori.Common;
using Briveto.Madori.Framework.Command;

namespace Briveto.Madori.Framework.Dialog
{
	public partial class NumInput : Window
	{
		private const double ValueDef = 0.0;
		private const double ValueMin = 0.01;
		private const double ValueMax = 1000000.0;
		/// <summary>
		/// Passed to DataCheck.CheckInputDataBeams as the decimal-place limit.
		/// </summary>
		private const int LimitDecimal = 2;

		private double NumValue;
		/// <summary>
		/// Last text that passed the checks, restored when a new edit fails.
		/// </summary>
		private string backStr = "";

		public NumInput()
		{
			this.InitializeComponent();

			// Turning the input method off keeps keystrokes going straight into the box.
			this.textBox1.SetValue( InputMethod.IsInputMethodEnabledProperty, false );
			this.textBox1.Text = "";
		}

		private void button1_Click( object sender, RoutedEventArgs e )
		{
			DragInfo dragInfo = DragInfo.GetInstance;
			// Clears the shared drag state so that no drag or numeric input stays pending after
			// the window closes.
			dragInfo.DragString = "";
			dragInfo.IsDraggingChildWindow = false;
			dragInfo.IsNumInput = false;
			this.Close();
		}

		private void textBox1_KeyDown( object sender, KeyEventArgs e )
		{
			try
			{
				if( e.Key == Key.Return )
				{
					DragInfo dragInfo = DragInfo.GetInstance;
					// The value is passed through the DragInfo singleton, and AddElement runs
					// after it is set.
					dragInfo.InputNum = this.textBox1.Text.ToString();

					BaseCommandFixdFont.AddElement();

					this.Close();
				}
			}
			catch( FormatException ex )
			{
				CalsarixMessageDialog msgDlg = new CalsarixMessageDialog( ex.Message, MessageBoxButton.OK, MessageBoxImage.Stop, "ＯＫ" );
				msgDlg.Owner = this;
				msgDlg.ShowDialog();
			}
		}
		private void UserControl_KeyDown( object sender, KeyEventArgs e )
		{
			if( e.Key == Key.Escape )
			{
				DragInfo dragInfo = DragInfo.GetInstance;
				dragInfo.DragString = "";
				dragInfo.IsDraggingChildWindow = false;
				dragInfo.IsNumInput = false;

				this.Close();
			}
		}
		private void textBox1_TextChanged( object sender, TextChangedEventArgs e )
		{
			DataCheck.CheckInputDataBeams( sender, LimitDecimal );

			// When the text is rejected against ValueMin and ValueMax, the last accepted text is
			// put back.
			if( !DataCheck.CheckIsDouble( this.textBox1.Text, ValueMin, ValueMax ) )
			{
				int selIndx = DataCheck.CheckIsPos( this.textBox1.Text, backStr );
				this.textBox1.Text = this.backStr;

				this.textBox1.SelectionStart = selIndx;
				this.textBox1.SelectAll();

				// The warning appears only when the "Maintenance"/"NumericMsgShow" setting reads
				// 1, which is also its default.
				if( (int)XmlInstance.XmlConfig.GetDatumDecimal( "Maintenance", "NumericMsgShow", 1 ) == 1 )
				{
					CalsarixMessageDialog msgDlg = new CalsarixMessageDialog(
																	  string.Format( "入力値が不正です。\n入力範囲：{0}～{1}"
																					 , ValueMin, ValueMax )
																	  , MessageBoxButton.OK, MessageBoxImage.Warning, "ＯＫ" );
					msgDlg.Owner = this;
					msgDlg.ShowDialog();
				}
				return;
			}

			String work;
			work = this.textBox1.Text;								//入力文字列
			if( work.Length != 0 )
			{
				// A leading minus is removed. Assigning Text here raises TextChanged again for the
				// shortened value.
				if( work.Substring( 0, 1 ) == "-" )				//先頭が-?
				{
					this.textBox1.Text = work.Substring( 1 );	//先頭の-を外して再登録
				}

				double iTyokkin;
				// For example, "12.5" sets NumValue to 12.5. Text that does not parse as a double
				// sets it to 0.0.
				if( double.TryParse( this.textBox1.Text, out iTyokkin ) )
				{
					this.NumValue = iTyokkin;
				}
				else
				{
					this.NumValue = ValueDef;
				}
			}

			// Records the text as the new fallback, so the next rejected edit reverts to it.
			this.backStr = this.textBox1.Text;
		}

		private void Window_Loaded( object sender, RoutedEventArgs e )
		{
			// Focuses the box so the user can type at once.
			this.textBox1.Focus();
		}
	}
}
