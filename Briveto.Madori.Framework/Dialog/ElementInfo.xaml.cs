/*
 * A window that shows the properties of the elements currently selected in the main page's MainDB
 * and lets the user write a few numeric ones back. On the first Loaded event, SetInitPalette
 * copies MainDB.SelectElem into SelectElemList and lists them in comboBox1. Choosing a parent
 * there fills the text boxes, and when it is a group, elemList receives its primitive list and
 * comboBox2 shows those children in the same order. The redisplay buttons and btnDataChange rely
 * on these index pairings: comboBox1 to SelectElemList and comboBox2 to elemList. Most handlers
 * first ask the main page to redraw through ReDispCommand.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Briveto.Madori.DB;

namespace Briveto.Madori.Framework.Dialog
{
	public partial class ElementInfo : Window
	{
		/// <summary>
		/// Owning page; its MainDB supplies the selection and its ReDispCommand redraws the
		/// drawing.
		/// </summary>
		private MainPage mainPage;
		/// <summary>
		/// Starts true so the Loaded handler runs the set-up and attaches the key handlers only
		/// once, even if Loaded is raised again.
		/// </summary>
		private bool UserLoad = true;
		/// <summary>
		/// Children of the group chosen in comboBox1, in the same order as the items of comboBox2,
		/// so a comboBox2 index is also an index here.
		/// </summary>
		private List<BaseElement> elemList = new List<BaseElement>();
		/// <summary>
		/// Snapshot of MainDB.SelectElem taken by SetInitPalette, in the same order as the items of
		/// comboBox1.
		/// </summary>
		private List<BaseElement> SelectElemList = new List<BaseElement>();

		public ElementInfo( MainPage page )
		{
			InitializeComponent();

			this.mainPage = page;
		}

		/// <summary>
		/// Rebuilds comboBox1 and SelectElemList together from MainDB.SelectElem, so the two stay
		/// index-aligned. For example, three selected elements give items 0..2 mapping to
		/// SelectElemList[0..2].
		/// </summary>
		private void SetInitPalette()
		{
			this.label1.Content = "親要素数=" + this.mainPage.MainDB.SelectElem.Count;

			this.comboBox1.Items.Clear();
			this.SelectElemList.Clear();

			for( int i = 0; i < this.mainPage.MainDB.SelectElem.Count; i ++ )
			{
				string s = string.Format( "{0}", this.mainPage.MainDB.SelectElem[i].DispName );
				this.comboBox1.Items.Add( s );
				this.SelectElemList.Add( this.mainPage.MainDB.SelectElem[i] );
			}

			// Selects the first parent so that its properties are shown through
			// comboBox1_SelectionChanged without a click.
			this.comboBox1.SelectedIndex = 0;

			this.mainPage.ReDispCommand( true, false, true );
		}

		/// <summary>
		/// Shows the chosen parent's properties in the text boxes. For a group, it also loads its
		/// children into elemList and comboBox2.
		/// </summary>
		private void comboBox1_SelectionChanged( object sender, SelectionChangedEventArgs e )
		{
			this.mainPage.ReDispCommand( true, false, true );

			int idx = this.comboBox1.SelectedIndex;
			// Clearing comboBox1 in SetInitPalette can raise this with no selection, which is
			// reported as index -1.
			if( this.comboBox1.SelectedIndex < 0 )	{ return; }

			// Guards the index into SelectElemList below, for the case where the combo has items
			// but the snapshot is empty.
			if( this.SelectElemList.Count == 0 )	{ return; }

			BaseElement elem = this.SelectElemList[idx];

			this.txtDispLevel.Text = elem.DispLevel.ToString();
			this.txtDispName.Text = elem.DispName;
			this.txtDataKine.Text = elem.DataKind.ToString();
			this.txtElemID.Text = elem.ElemID.ToString();
			this.txtElemName.Text = elem.ElemName;
			this.txtElemNo.Text = elem.ElemNo.ToString();
			this.txtLineColor.Text = elem.LineColor.ToString();
			this.txtLineType.Text = elem.LineType.ToString();
			this.txtLineWidth.Text = elem.LineWidth.ToString();
			this.txtTransParent.Text = elem.TransParentMode.ToString();
			this.txtElemAttr.Text = elem.GetAttrToString();

			elem.EchoRect();


			// The child combo is enabled only for group elements.
			this.comboBox2.IsEnabled = false;

			if( elem.ElemID == BaseDef.FIG_GROUP )
			{
				this.comboBox2.IsEnabled = true;
				this.comboBox2.Items.Clear();
				// The argument true is passed as-is to GetPrimList; the returned list becomes the
				// lookup for comboBox2 indices in button3_Click and btnDataChange.
				this.elemList = ((BaseGroup)elem).GetPrimList( true );
				for( int i = 0; i < this.elemList.Count; i ++ )
				{
					BaseElement workElem = this.elemList[i];

					string s = string.Format( "{0}", workElem.DispName );
					this.comboBox2.Items.Add( s );
				}

				this.label22.Content = "子要素数=" + this.comboBox2.Items.Count;
			}
		}

		/// <summary>
		/// Shows a child's properties by matching names rather than by index. It scans
		/// GetThisElemToElemList over the selected parents and writes every element whose DispName
		/// equals the chosen text, so when several share a name, the last match in the list is what
		/// stays in the boxes.
		/// </summary>
		private void comboBox2_SelectionChanged( object sender, SelectionChangedEventArgs e )
		{
			this.mainPage.ReDispCommand( true, false, true );

			if( this.comboBox2.SelectedIndex < 0 )	{ return; }
			// The combo items are the DispName strings added in comboBox1_SelectionChanged, so
			// SelectedValue is that name.
			string str = this.comboBox2.SelectedValue.ToString();

			List<BaseElement> listGroup = this.mainPage.MainDB.GetThisElemToElemList( SelectElemList, true
																					  , false, false, false );
			for( int j = 0; j < listGroup.Count; j ++ )
			{
				BaseElement worke = listGroup[j];

				// CompareTo returning 0 means an exact string match.
				if( worke.DispName.CompareTo( str ) == 0 )
				{
					this.txtDispLevel.Text = worke.DispLevel.ToString();
					this.txtDispName.Text = worke.DispName;
					this.txtElemID.Text = worke.ElemID.ToString();
					this.txtDataKine.Text = worke.DataKind.ToString();
					this.txtElemName.Text = worke.ElemName;
					this.txtElemNo.Text = worke.ElemNo.ToString();
					this.txtLineColor.Text = worke.LineColor.ToString();
					this.txtLineType.Text = worke.LineType.ToString();
					this.txtLineWidth.Text = worke.LineWidth.ToString();
					this.txtTransParent.Text = worke.TransParentMode.ToString();
					this.txtElemAttr.Text = worke.GetAttrToString();

					worke.EchoRect();
				}
			}
		}

		/// <summary>
		/// Runs the first-time set-up. It fills the palette and stops Escape in the property text
		/// boxes from travelling further.
		/// </summary>
		private void UserControl_Loaded( object sender, RoutedEventArgs e )
		{
			if( UserLoad )
			{
				this.SetInitPalette();
				UserLoad = false;

				// Marking Escape handled in a text box keeps the key from bubbling to handlers
				// further up the element tree.
				this.txtDispLevel.KeyDown += delegate( object ss, KeyEventArgs ee )
				{
					if( ee.Key == Key.Escape )
					{
						ee.Handled = true;				//KeyDowns BubbulingｲﾍﾍﾞﾝﾄをCanvasにて殺す
					}
				};
				this.txtDispLevel.KeyDown += delegate( object ss, KeyEventArgs ee )
				{
					if( ee.Key == Key.Escape )
					{
						ee.Handled = true;				//KeyDowns BubbulingｲﾍﾍﾞﾝﾄをCanvasにて殺す
					}
				};
				this.txtDispName.KeyDown += delegate( object ss, KeyEventArgs ee )
				{
					if( ee.Key == Key.Escape )
					{
						ee.Handled = true;				//KeyDowns BubbulingｲﾍﾍﾞﾝﾄをCanvasにて殺す
					}
				};
				this.txtElemID.KeyDown += delegate( object ss, KeyEventArgs ee )
				{
					if( ee.Key == Key.Escape )
					{
						ee.Handled = true;				//KeyDowns BubbulingｲﾍﾍﾞﾝﾄをCanvasにて殺す
					}
				};
				this.txtDataKine.KeyDown += delegate( object ss, KeyEventArgs ee )
				{
					if( ee.Key == Key.Escape )
					{
						ee.Handled = true;				//KeyDowns BubbulingｲﾍﾍﾞﾝﾄをCanvasにて殺す
					}
				};
				this.txtElemName.KeyDown += delegate( object ss, KeyEventArgs ee )
				{
					if( ee.Key == Key.Escape )
					{
						ee.Handled = true;				//KeyDowns BubbulingｲﾍﾍﾞﾝﾄをCanvasにて殺す
					}
				};
				this.txtElemNo.KeyDown += delegate( object ss, KeyEventArgs ee )
				{
					if( ee.Key == Key.Escape )
					{
						ee.Handled = true;				//KeyDowns BubbulingｲﾍﾍﾞﾝﾄをCanvasにて殺す
					}
				};
				this.txtLineColor.KeyDown += delegate( object ss, KeyEventArgs ee )
				{
					if( ee.Key == Key.Escape )
					{
						ee.Handled = true;				//KeyDowns BubbulingｲﾍﾍﾞﾝﾄをCanvasにて殺す
					}
				};
				this.txtLineType.KeyDown += delegate( object ss, KeyEventArgs ee )
				{
					if( ee.Key == Key.Escape )
					{
						ee.Handled = true;				//KeyDowns BubbulingｲﾍﾍﾞﾝﾄをCanvasにて殺す
					}
				};
				this.txtLineWidth.KeyDown += delegate( object ss, KeyEventArgs ee )
				{
					if( ee.Key == Key.Escape )
					{
						ee.Handled = true;				//KeyDowns BubbulingｲﾍﾍﾞﾝﾄをCanvasにて殺す
					}
				};
				this.txtTransParent.KeyDown += delegate( object ss, KeyEventArgs ee )
				{
					if( ee.Key == Key.Escape )
					{
						ee.Handled = true;				//KeyDowns BubbulingｲﾍﾍﾞﾝﾄをCanvasにて殺す
					}
				};
			}
		}

		/// <summary>
		/// Closes the window without writing anything back to the element.
		/// </summary>
		private void button1_Click( object sender, RoutedEventArgs e )
		{
			this.Close();
		}

		/// <summary>
		/// 「要素再表示」ボタンのイベント
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void button2_Click( object sender, RoutedEventArgs e )
		{
			// Refreshes from the current main selection. With nothing selected it shows a stop
			// message and leaves the lists as they were.
			if( this.mainPage.MainDB.SelectElem.Count == 0 )
			{
				CalsarixMessageDialog msgDlg = new CalsarixMessageDialog("選択している要素がないのでだめ！", MessageBoxButton.OK, MessageBoxImage.Stop
																		  , "ＯＫ" );
				msgDlg.Owner = this;
				msgDlg.ShowDialog();
				return;
			}

			this.SelectElemList.Clear();
			foreach( BaseElement elem in this.mainPage.MainDB.SelectElem )
			{
				this.SelectElemList.Add( elem );
			}
			this.SetInitPalette();
		}

		/// <summary>
		/// Escape closes the window when no text box has already handled it.
		/// </summary>
		private void UserControl_KeyDown( object sender, KeyEventArgs e )
		{
			if( e.Key == Key.Escape )
			{
				this.Close();
			}
		}

		/// <summary>
		/// Redraws the chosen parent by hiding and then showing it again.
		/// </summary>
		private void button4_Click( object sender, RoutedEventArgs e )
		{
			if( this.comboBox1.SelectedIndex < 0 )	{ return; }
			SelectElemList[this.comboBox1.SelectedIndex].UnDisp();
			SelectElemList[this.comboBox1.SelectedIndex].Disp();
		}

		/// <summary>
		/// Does the same for the chosen child, using the comboBox2 index into elemList.
		/// </summary>
		private void button3_Click( object sender, RoutedEventArgs e )
		{
			if( this.comboBox2.SelectedIndex < 0 )	{ return; }
			this.elemList[this.comboBox2.SelectedIndex].UnDisp();
			this.elemList[this.comboBox2.SelectedIndex].Disp();
		}

		/// <summary>
		/// After the user confirms, writes five numeric fields back to the target element:
		/// DataKind, DispLevel, LineColor, LineType and LineWidth. The name, ID and other boxes are
		/// not written.
		/// </summary>
		private void btnDataChange_Click( object sender, RoutedEventArgs e )
		{
			CalsarixMessageDialog dlgResult = new CalsarixMessageDialog( "赤字の項目について値を要素に反映しますか？"
																	   , MessageBoxButton.OKCancel, MessageBoxImage.Information
																	   , "はい,いいえ" );
			dlgResult.Owner = this;
			dlgResult.ShowDialog();
			// Returns only on Cancel; any other result continues with the update.
			if( dlgResult.GetDlgResult() == MessageBoxResult.Cancel )
			{
				return;
			}

			if( this.comboBox1.Items.Count > 0 )
			{
				if( this.comboBox1.Text == "" )
				{
					CalsarixMessageDialog msgDlg = new CalsarixMessageDialog( "親要素を選択してください", MessageBoxButton.OK, MessageBoxImage.Stop
																			, "ＯＫ" );
					msgDlg.Owner = this;
					msgDlg.ShowDialog();
				}
			}
			if( this.comboBox2.Items.Count > 0 )
			{
				if( this.comboBox2.Text == "" )
				{
					CalsarixMessageDialog msgDlg = new CalsarixMessageDialog( "子要素を選択してください", MessageBoxButton.OK, MessageBoxImage.Stop
																			, "ＯＫ" );
					msgDlg.Owner = this;
					msgDlg.ShowDialog();
				}
			}

			// The target is the chosen child when both combos have text, otherwise the chosen
			// parent when only comboBox1 has text.
			BaseElement pElem = null;
			//親、子の指定
			if( this.comboBox1.Text != "" && this.comboBox2.Text != "" )
			{
				//コンボリストから選択している(添字)子要素で指定
				pElem = this.elemList[this.comboBox2.SelectedIndex];
			}
				//--
			else if( this.comboBox1.Text != "" && this.comboBox2.Text == "" )
			{
				// Uses the parent at the comboBox1 index, relying on SelectElemList being aligned
				// with its items.
				pElem = this.SelectElemList[this.comboBox1.SelectedIndex];
			}
				//--
			else
			{
				CalsarixMessageDialog msgDlg = new CalsarixMessageDialog( "要素選択が・・・へん？", MessageBoxButton.OK, MessageBoxImage.Stop
																	   , "ＯＫ" );
				msgDlg.Owner = this;
				msgDlg.ShowDialog();
				return;
			}


			
			//-------------------------------------
			//　対象の要素に編集結果を上書きする
			//-------------------------------------
			Int32 intRes;

			// データ種別
			if( Int32.TryParse( this.txtDataKine.Text, out intRes ) == false )
			{
				CalsarixMessageDialog msgDlg = new CalsarixMessageDialog( "データ属性の値が不正です", MessageBoxButton.OK, MessageBoxImage.Stop
																		   , "ＯＫ" );
				msgDlg.Owner = this;
				msgDlg.ShowDialog();
				return;
			}
			// Each field is assigned as soon as it parses. If a later box fails, for example
			// txtLineWidth holding "3.5", which Int32.TryParse rejects, then DataKind, DispLevel,
			// LineColor and LineType have already been changed before the method returns.
			pElem.DataKind = intRes;

			// 表示レベル
			if( Int32.TryParse( this.txtDispLevel.Text, out intRes ) == false )
			{
				CalsarixMessageDialog msgDlg = new CalsarixMessageDialog( "表示レベルの値が不正です", MessageBoxButton.OK, MessageBoxImage.Stop
																		   , "ＯＫ" );
				msgDlg.Owner = this;
				msgDlg.ShowDialog();
				return;
			}
			pElem.DispLevel = intRes;

			// 線の色数
			if( Int32.TryParse( this.txtLineColor.Text, out intRes ) == false )
			{
				CalsarixMessageDialog msgDlg = new CalsarixMessageDialog( "線色の値が不正です", MessageBoxButton.OK, MessageBoxImage.Stop
																		   , "ＯＫ" );
				msgDlg.Owner = this;
				msgDlg.ShowDialog();
				return;
			}
			pElem.LineColor = intRes;

			// 線種
			if( Int32.TryParse( this.txtLineType.Text, out intRes ) == false )
			{
				CalsarixMessageDialog msgDlg = new CalsarixMessageDialog( "線種の値が不正です", MessageBoxButton.OK, MessageBoxImage.Stop
																		   , "ＯＫ" );
				msgDlg.Owner = this;
				msgDlg.ShowDialog();
				return;
			}
			pElem.LineType = intRes;

			// 線幅
			if( Int32.TryParse( this.txtLineWidth.Text, out intRes ) == false )
			{
				CalsarixMessageDialog msgDlg = new CalsarixMessageDialog( "線幅の値が不正です", MessageBoxButton.OK, MessageBoxImage.Stop
																		   , "ＯＫ" );
				msgDlg.Owner = this;
				msgDlg.ShowDialog();
				return;
			}
			pElem.LineWidth = intRes;

			// Redraws once, after all five fields have been written.
			this.mainPage.ReDispCommand( true, false, true );		//要素全体再描画
		}
	}
}
