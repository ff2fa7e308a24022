/*
 * Draws a multi-point wall as one polyline: segments are collected in tmpLineList by the inherited
 * handlers, and a double-click turns that chain into a single BaseLines element and ends the
 * command. wallMode selects the status text and the wall kind and display level, with the same
 * configuration rules as the single wall command, while the line type comes from the line palette.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Briveto.Madori.DB;

namespace Briveto.Madori.Framework.Command
{
	/// <summary>
	/// 壁 連続処理
	/// </summary>
	public class BaseCommandWallLines : BaseCommandArea
	{
		private int wallMode;	// 間仕切り壁=0, 構造壁=1, 白抜き=2

		/// <summary>
		/// ラインズ(折線生成)コマンドコンストラクタ
		/// </summary>
		/// <param name="page">描画ページインスタンス</param>
		public BaseCommandWallLines( MainPage page, int mode )
			: base( page, "BaseCommandWallLines" ) {
			CommandMode = Common.CommandType.WALL_LINES;
			wallMode = mode;
		}

		/// <summary>
		/// コマンド終了処理
		/// </summary>
		public override void BaseEndCommand() {
			base.BaseEndCommand();		// 親クラス処理
			Common.PaletteManager.RoomPalette.CmdNo = 0;
		}

		/// <summary>
		/// カウンタ表示メッセージ設定
		/// </summary>
		public override void SetStatusMessage( int cnt ) {
			string msg = "連続壁";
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
			// Steps 1 and 2 share the same prompt.
			case 2:
				msg += "：次の点を指示してください(ダブルクリックで確定)";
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
		/// マウス左ボタンダブル押下処理(オーバーライド可)
		/// </summary>
		public override void BaseMouseLeftButtonDoubleClick( object sender, MouseButtonEventArgs e ) {
			// A double-click before any segment exists does nothing; otherwise the chain is saved,
			// the preview list emptied and the command ended.
			if( tmpLineList.Count < 1 ) {
				return;
			}
			Point point = e.GetPosition( mainPageDB.Ink );		// マウスカーソル座標取得(画面座標系)
			AddElement( point );

			tmpLine = null;
			tmpLineList.Clear();
			Status = false;
		}

		/// <summary>
		/// 図形生成処理(モード別のライン生成の画面入力処理)
		/// </summary>
		/// <param name="pos">生成位置</param>
		public override void AddElement( Point pos ) {
			BaseLines tmp = new BaseLines();
			// Vertices are the first segment's start followed by every segment's end, e.g.
			// (0,0)-(10,0) and (10,0)-(10,5) give (0,0),(10,0),(10,5) with PosNum 3. Each preview
			// segment is hidden as it is read.
			for( int j = 0; j < tmpLineList.Count; j++ ) {
				tmpLineList[j].UnDisp();
				if( j == 0 ) {
					tmp.PosList.Add( new BasePoint( tmpLineList[j].X1, tmpLineList[j].Y1 ) );
				}
				tmp.PosList.Add( new BasePoint( tmpLineList[j].X2, tmpLineList[j].Y2 ) );
			}
			tmp.PosNum = tmp.PosList.Count;
			tmp.LineType = Common.PaletteManager.LinePalette_LineType;
			// As in the single wall command, thickness comes from the partition-wall setting for
			// every mode, unknown modes fall back to partition walls, and WallModeOff = 1
			// overrides the kind with EL_WALL.
			int value = (int)Common.XmlInstance.XmlConfig.GetDatumDecimal( "WALL", "WallThickTypePartitionWall" );
			tmp.LineWidth = Common.DialogManager.GetWallThickVal( value );
			int disp = 0;
			switch( wallMode ) {
				case 1:
					tmp.DataKind = BaseDef.EL_STRUCTURAL_WALL;
					disp = (int)Common.XmlInstance.XmlConfig.GetDatumDecimal( "表示レベル", "構造壁" );
					tmp.DispLevel = disp;
					break;
				case 2:
					tmp.DataKind = BaseDef.EL_WHITE_WALL;
					disp = (int)Common.XmlInstance.XmlConfig.GetDatumDecimal( "表示レベル", "白抜き壁" );
					tmp.DispLevel = disp;
					break;
				case 0:
				default:
					tmp.DataKind = BaseDef.EL_PARTITION_WALL;
					disp = (int)Common.XmlInstance.XmlConfig.GetDatumDecimal( "表示レベル", "間仕切り壁" );
					tmp.DispLevel = disp;
					break;
			}
			if( (int)Common.XmlInstance.XmlConfig.GetDatumDecimal( "Maintenance", "WallModeOff" ) == 1 ) {
				tmp.DataKind = BaseDef.EL_WALL;
				disp = (int)Common.XmlInstance.XmlConfig.GetDatumDecimal( "表示レベル", "壁" );
				tmp.DispLevel = disp;
			}
			// 構造体保存
			mainPage.AddUndoStack(mainPageDB, true);
			// The undo snapshot is taken just before this, while the page does not yet hold the
			// new polyline.
			mainPageDB.AddDB( tmp );
			mainPage.ReDispCommand( true, false, true );
		}
	}
}
