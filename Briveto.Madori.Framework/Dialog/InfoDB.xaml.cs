/*
 * A read-only dump window that lists element summaries in listBox1 as it is constructed. The
 * sections cover the copy database, the main database's selected and all elements, the main
 * elements as returned by GetThisElemToElemList, and the grid line database. Each section has a
 * header line, then its UniqID (the filtered list has none), its count, and one line per element
 * built by MakeElemInfoData. Nothing refreshes afterwards, so the list reflects the databases at
 * the moment the window was created.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Briveto.Madori.DB;

namespace Briveto.Madori.Framework.Dialog
{
	public partial class InfoDB : Window
	{
		private MainPage page_;
		
		public InfoDB( MainPage page )
		{
			InitializeComponent();

			this.page_ = page;
			this.listBox1.Visibility = Visibility.Visible;
			this.listBox1.Items.Add( "=====コピー要素DB===============" );
			this.listBox1.Items.Add( "UniqID=" + this.page_.CopyDB.UniqID );
			this.listBox1.Items.Add( "要素数=" + this.page_.CopyDB.AllElem.Count );
			for( int i = 0; i < this.page_.CopyDB.AllElem.Count; i ++ )
			{
				BaseElement elem = this.page_.CopyDB.AllElem[i];
				this.listBox1.Items.Add( this.MakeElemInfoData( elem ) );
			}

			this.listBox1.Items.Add( "=====MainDB選択要素===============" );
			this.listBox1.Items.Add( "UniqID=" + this.page_.MainDB.UniqID );
			this.listBox1.Items.Add( "要素数=" + this.page_.MainDB.SelectElem.Count );
			for( int i = 0; i < this.page_.MainDB.SelectElem.Count; i ++ )
			{
				BaseElement elem = this.page_.MainDB.SelectElem[i];
				this.listBox1.Items.Add( this.MakeElemInfoData( elem ) );
			}

			this.listBox1.Items.Add( "=====MainDB要素===============" );
			this.listBox1.Items.Add( "UniqID=" + this.page_.MainDB.UniqID );
			this.listBox1.Items.Add( "要素数=" + this.page_.MainDB.AllElem.Count );
			for( int i = 0; i < this.page_.MainDB.AllElem.Count; i ++ )
			{
				BaseElement elem = this.page_.MainDB.AllElem[i];
				this.listBox1.Items.Add( this.MakeElemInfoData( elem ) );
			}

			this.listBox1.Items.Add( "=====MainDB要素　グループ除外リスト===============" );
			// The flags true, false, false, false are passed as-is. The section header labels this
			// list as excluding groups.
			List<BaseElement> listMain = this.page_.MainDB.GetThisElemToElemList( this.page_.MainDB.AllElem, true, false, false, false );
			this.listBox1.Items.Add( "要素数=" + listMain.Count );
			for( int i = 0; i < listMain.Count; i ++ )
			{
				BaseElement elem = listMain[i];
				this.listBox1.Items.Add( this.MakeElemInfoData( elem ) );
			}

			
			this.listBox1.Items.Add( "=====Grid要素===============" );
			this.listBox1.Items.Add( "UniqID=" + this.page_.GridLineDB.UniqID );
			this.listBox1.Items.Add( "要素数=" + this.page_.GridLineDB.AllElem.Count );
			for( int i = 0; i < this.page_.GridLineDB.AllElem.Count; i ++ )
			{
				BaseElement elem = this.page_.GridLineDB.AllElem[i];
				this.listBox1.Items.Add( this.MakeElemInfoData( elem ) );
			}
		}

		/// <summary>
		/// Builds one line per element as "key=value" pairs joined by " / ", beginning with the
		/// element number.
		/// </summary>
		string MakeElemInfoData( BaseElement elem )
		{
			string lineData = "　要素NO=" + elem.ElemNo + " / 要素ID=" + elem.ElemID + " / 表示レベル=" + elem.DispLevel
							  + " / 要素名=" + elem.ElemName + " / 表示名=" + elem.DispName + " / 要素種別=" + elem.DataKind;
			return(lineData);
		}

		private void listBox1_SelectionChanged( object sender, SelectionChangedEventArgs e )
		{
			// Section and count lines contain no '/', so for them dd holds the whole line. For an
			// element line, dd[0] is the element-number pair.
			string ss = (string)this.listBox1.SelectedValue;
			string[] dd = ss.Split( '/' );
			string[] xx = dd[0].Split( '=' );
		}
	}
}
