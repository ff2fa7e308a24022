/*
 * Draws a single straight wall from two clicks: the first records the start and adds a rubber-band
 * line that follows the mouse, and the second adds the finished wall and ends the command.
 * wallMode, fixed in the constructor, selects the status text and the wall kind and display level
 * read from the XML configuration; a maintenance setting can override that kind with a plain wall.
 */
using System.Windows;
using System.Windows.Input;
using Briveto.Madori.DB;

namespace Briveto.Madori.Framework.Command
{
	/// <summary>
	/// 壁 単線処理
	/// </summary>
	public class BaseCommandWallLine : BaseCommand
	{
		public BaseLine tmpLine;

		private int wallMode;	// 間仕切り壁=0, 構造壁=1, 白抜き=2

		/// <summary>
		/// ライン(線分生成)コマンドコンストラクタ
		/// </summary>
		/// <param name="page">描画ページインスタンス</param>
		public BaseCommandWallLine( MainPage page, int wallmode )
			: base( page, "BaseCommandWallLine" ) {
			CommandMode = Common.CommandType.WALL_LINE;
			wallMode = wallmode;
			SetStatusMessage( CommandCounter );
		}

		/// <summary>
		/// コマンド終了処理
		/// </summary>
		public override void BaseEndCommand() {
			base.BaseEndCommand();		// 親クラス処理

			if( tmpLine != null ) {
				tmpLine.UnDisp();		// 描画抹消
			}
			
			Common.PaletteManager.RoomPalette.CmdNo = 0;
		}

		/// <summary>
		/// カウンタ表示メッセージ設定
		/// </summary>
		public override void SetStatusMessage( int cnt ) {
			string msg = "シングル壁";
			switch (wallMode)
			{
				case 1: msg += "(構造壁)"; break;
				case 2: msg += "(白抜き壁)"; break;
				case 0:
				default: msg += "(間仕切り壁)"; break;
			}
			switch( cnt ) {
			case 0:
				msg += "：始点を指示してください(右クリックで操作終了)";
				break;
			case 1:
				msg += "：終点を指示してください";
				break;
			default:
				msg += "：???" + cnt;
				break;
			}
			if( cnt != 0 ) {
				msg += "(右クリックでやり直し)";
			}
			mainPage.SetStatusBarMessage( msg );

			// スクロールバーの停止
			SetScrollbarStatus( cnt != 0 ? false : true );
		}

		/// <summary>
		/// マウス左ボタン押下処理(オーバーライド可)
		/// </summary>
		public override void BaseMouseLeftButtonDown( object sender, MouseButtonEventArgs e ) {
			Point pos = e.GetPosition( mainPageDB.Ink );	// カーソル位置(画面座標系)
			if( CommandCounter == 0 ) {
				MouseDownPos = pos;
				CommandCounter++;
				// The preview starts as a zero-length line at the clicked point and is added to
				// the DB so BaseMouseMove can redraw it.
				tmpLine = new BaseLine( new SnapPoint( MouseDownPos.X, MouseDownPos.Y ), new SnapPoint( pos.X, pos.Y ) );
				mainPageDB.AddElement( tmpLine );
			}
			else {
				// A second click on the start point is ignored, leaving the command at step 1 so a
				// zero-length wall is not created.
				if( SamePointCheck( MouseDownPos, pos, false, false ) ) {
					return;
				}
				tmpLine.UnDisp();
				AddElement( pos );
				CommandCounter = 0;
				Status = false;
			}
			SetStatusMessage( CommandCounter );
		}

		/// <summary>
		/// 図形生成処理(モード別のライン生成の画面入力処理)
		/// </summary>
		/// <param name="pos">生成位置</param>
		public override void AddElement( Point pos ) {
			BaseLine line = new BaseLine( new SnapPoint( MouseDownPos.X, MouseDownPos.Y ), new SnapPoint( pos.X, pos.Y ) );
			line.LineType = 0;
			line.LineColor = 0;
			// Thickness comes from the partition-wall setting for every mode; only the kind and
			// display level depend on wallMode, and values other than 1 or 2 are treated as
			// partition walls.
			int value = (int)Common.XmlInstance.XmlConfig.GetDatumDecimal( "WALL", "WallThickTypePartitionWall" );
			line.LineWidth = Common.DialogManager.GetWallThickVal( value );
			int disp = 0;
			switch (wallMode)
			{
				case 1:
					line.DataKind = BaseDef.EL_STRUCTURAL_WALL;
					disp = (int)Common.XmlInstance.XmlConfig.GetDatumDecimal( "表示レベル", "構造壁" );
					line.DispLevel = disp;
					break;
				case 2:
					line.DataKind = BaseDef.EL_WHITE_WALL;
					disp = (int)Common.XmlInstance.XmlConfig.GetDatumDecimal( "表示レベル", "白抜き壁" );
					line.DispLevel = disp;
					break;
				case 0:
				default:
					line.DataKind = BaseDef.EL_PARTITION_WALL;
					disp = (int)Common.XmlInstance.XmlConfig.GetDatumDecimal( "表示レベル", "間仕切り壁" );
					line.DispLevel = disp;
					break;
			}
			// When Maintenance/WallModeOff is 1, the kind chosen above is replaced by EL_WALL with
			// the generic wall display level.
			if( (int)Common.XmlInstance.XmlConfig.GetDatumDecimal( "Maintenance", "WallModeOff" ) == 1 ) {
				line.DataKind = BaseDef.EL_WALL;
				disp = (int)Common.XmlInstance.XmlConfig.GetDatumDecimal( "表示レベル", "壁" );
				line.DispLevel = disp;
			}

			// 構造体保存
			mainPage.AddUndoStack(mainPageDB, true);
			// The undo snapshot is taken just before this, while the page does not yet hold the
			// new wall.
			mainPageDB.AddDB( line );
			mainPage.ReDispCommand( true, false, true );
		}

		/// <summary>
		/// マウス移動処理(オーバーライド可)
		/// </summary>
		public override void BaseMouseMove( object sender, MouseEventArgs e ) {
			Point pos = e.GetPosition( mainPageDB.Ink );	// カーソル位置(画面座標系)
			// A preview exists only after the first click; each move redraws it from the start
			// point to the cursor.
			if( CommandCounter != 0 ) {
				tmpLine.UnDisp();
				tmpLine.SetPoint( new SnapPoint( MouseDownPos.X, MouseDownPos.Y ), new SnapPoint( pos.X, pos.Y ) );
				tmpLine.DragDisp();
			}
		}

		/// <summary>
		/// マウス右ボタン押下処理(オーバーライド可)
		/// </summary>
		public override void BaseMouseRightButtonDown( object sender, MouseButtonEventArgs e ) {
			// At step 0 right-click ends the command; at step 1 it returns to step 0 and hides the
			// preview, so the next left click sets a new start.
			if( CommandCounter == 0 ) {
				Status = false;
				return;
			}
			CommandCounter--;
			SetStatusMessage( CommandCounter );
			tmpLine.UnDisp();
		}
	}
}
