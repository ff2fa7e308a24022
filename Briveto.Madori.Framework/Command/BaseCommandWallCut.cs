/*
 * Cuts an opening out of an existing wall in two clicks. The first click must land on a wall; it
 * stores the snapped point and fetches the wall elements found there into wallList. While the
 * mouse moves, the wall in that list nearest the cursor is chosen, and the stretch between the two
 * points is drawn as a thick preview in tmpLines. The second click removes the chosen wall from
 * its group or from the DB. It then adds back the one or two leftover pieces outside the cut, each
 * as a copy of that wall. Only plain segments (ElemID 1) and polylines (ElemID 6) are split; the
 * helpers pick the nearest wall, project the clicks onto it and build the cut and leftover point
 * lists.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Briveto.Madori.DB;

namespace Briveto.Madori.Framework.Command
{
	/// <summary>
	/// 壁切断処理
	/// </summary>
	public class BaseCommandWallCut : BaseCommand
	{
		/// <summary>
		/// Snapped first click; it is the fixed end of the cut and is read by both the preview in
		/// BaseMouseMove and the cut in AddElement.
		/// </summary>
		protected System.Windows.Point originPos;
		/// <summary>
		/// Preview of the stretch to be cut; it is created and added to the DB on the first click,
		/// and hidden and dropped on the second click or when the command ends.
		/// </summary>
		protected BaseLines tmpLines;
		/// <summary>
		/// Walls found at the first click; both the preview and the cut pick from this list the one
		/// nearest the cursor, so it must be filled before the counter moves past 0.
		/// </summary>
		protected List<BaseElement> wallList = new List<BaseElement>();
		
		/// <summary>
		/// コマンドコンストラクタ
		/// </summary>
		/// <param name="page">描画ページインスタンス</param>
		public BaseCommandWallCut( MainPage page ) : base( page, "BaseCommandWallCut" ) {
			CommandMode = Common.CommandType.WALL_CUT;
			SetStatusMessage( CommandCounter );
		}

		/// <summary>
		/// コマンド終了処理
		/// </summary>
		public override void BaseEndCommand() {
			base.BaseEndCommand();		// 親クラス処理

			// The preview is null if the command ends before a first click or right after a
			// finished cut.
			if( tmpLines != null ) {
				tmpLines.UnDisp();		// 描画抹消
			}
			tmpLines = null;
			// Each wall gathered at the first click is hidden before the list is emptied.
			for( int k = 0; k < wallList.Count; k++ ) {
				wallList[k].UnDisp();
			}
			wallList.Clear();

			Common.PaletteManager.RoomPalette.CmdNo = 0;
		}

		/// <summary>
		/// カウンタ表示メッセージ設定
		/// </summary>
		public override void SetStatusMessage( int cnt ) {
			string msg = "";
			switch( cnt ) {
			case 0:
				msg = "壁切断：壁上の切断点を指示してください(右クリックで操作終了)";
				break;
			case 1:
				msg = "壁切断：開口する範囲を指示してください";
				break;
			default:
				msg = "壁切断：???" + cnt;
				break;
			}
			// Every step after the first gets the hint that right-click goes back; scrolling is
			// allowed only at step 0, so the view cannot move while a cut is being picked.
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
			int cnt = CommandCounter;

			switch( cnt ) {
			case 0:
				// Only a snapped point that lies on a wall starts the cut; any other click is
				// ignored and the counter stays 0.
				Coord.FitSnap( ref pos );
				if( mainPageDB.IsPointWallElement( pos.X, pos.Y, true, true, true, false ) == true ) {
					originPos = pos;
					wallList = mainPageDB.GetWallElementEntity( originPos.X, originPos.Y, true, true, false, -1d );
					tmpLines = new BaseLines();
					mainPageDB.AddElement( tmpLines );
					CommandCounter++;
				}
				break;

			default:
				Coord.FitSnap( ref pos );
				// A second click on the same spot as the first is ignored, since it would give a
				// zero-length cut; otherwise the cut is applied and the command ends with Status
				// false.
				if( Coord.SamaPont( new DispPoint( originPos.X, originPos.Y ), new DispPoint( pos.X, pos.Y ) ) != true ) {
					tmpLines.UnDisp();
					tmpLines = null;
					AddElement( pos );
					wallList.Clear();
					CommandCounter = 0;
					Status = false;
				}
				break;
			}

			SetStatusMessage( CommandCounter );
		}
		/// <summary>
		/// 図形生成処理(モード別のライン生成の画面入力処理)
		/// </summary>
		/// <param name="pos">生成位置</param>
		public override void AddElement( Point pos ) {
			int k;
			// The wall to cut is chosen by the second click, not the first, so among walls meeting
			// at the first point the one nearest the second point wins.
			BaseElement tmpElem = wallList[SearchNearWall( wallList, new DispPoint( pos.X, pos.Y ) )];		// 切断対象壁
			// Both clicks are projected onto that wall, giving the cut as a point list running in
			// the wall's own direction.
			List<BasePoint> eraseList = MakeWallPointList( tmpElem, originPos, pos );						// 削除点リスト

			// 構造体保存
			mainPage.AddUndoStack( mainPageDB, true );
			
			// 切断対象の抽出
			BaseElement eraseElem = null;
			// A wall inside a group is taken out of the group's primList by matching ElemNo rather
			// than deleted from the DB; a wall with any other parent is deleted with DelElem.
			// eraseElem then holds the removed wall for rebuilding.
			BaseElement parent = mainPageDB.GetParentElem( tmpElem );
			if( parent.ElemID == BaseDef.FIG_GROUP ) {		// グループ
				for( k = 0; k < ((BaseGroup)parent).primList.Count; k++ ) {
					if( ((BaseGroup)parent).primList[k].ElemNo == tmpElem.ElemNo ) {
						eraseElem = ((BaseGroup)parent).primList[k];
						((BaseGroup)parent).primList.RemoveAt( k );
						break;
					}
				}
			}
			else {
				eraseElem = tmpElem;
				mainPageDB.DelElem( tmpElem );
			}

			// 残存点リスト作成
			List<BasePoint> addList1 = new List<BasePoint>();
			List<BasePoint> addList2 = new List<BasePoint>();
			// addList1 becomes the piece from the wall's start to the cut, and addList2 the piece
			// from the wall's far end back to the cut.
			GetAddElementPoint( eraseElem, eraseList, ref addList1, ref addList2 );

			// DBへ登録
			List<BaseElement> addElemList = new List<BaseElement>();
			// Each side with at least two points becomes a copy of the removed wall, so its
			// attributes carry over. Example: line (0,0)-(100,0) cut from (30,0) to (60,0) gives
			// (0,0)-(30,0) and (60,0)-(100,0); cut from (0,0) to (60,0) gives only (60,0)-(100,0).
			switch( eraseElem.ElemID ) {
			case 1:		// 線分
				if( addList1.Count > 1 ) {
					BaseLine newLine = (BaseLine)eraseElem.CreateCopy();
					newLine.X1 = addList1[0].X;
					newLine.Y1 = addList1[0].Y;
					newLine.X2 = addList1[1].X;
					newLine.Y2 = addList1[1].Y;
					addElemList.Add( newLine );
				}
				if( addList2.Count > 1 ) {
					BaseLine newLine = (BaseLine)eraseElem.CreateCopy();
					newLine.X1 = addList2[0].X;
					newLine.Y1 = addList2[0].Y;
					newLine.X2 = addList2[1].X;
					newLine.Y2 = addList2[1].Y;
					addElemList.Add( newLine );
				}
				break;
			case 6:		// 折線
				// For polylines the copy's point list is replaced wholesale and PosNum is kept
				// equal to its count.
				if( addList1.Count > 1 ) {
					BaseLines newLine = (BaseLines)eraseElem.CreateCopy();
					newLine.PosList.Clear();
					newLine.PosList.AddRange( addList1 );
					newLine.PosNum = addList1.Count;
					addElemList.Add( newLine );
				}
				if( addList2.Count > 1 ) {
					BaseLines newLine = (BaseLines)eraseElem.CreateCopy();
					newLine.PosList.Clear();
					newLine.PosList.AddRange( addList2 );
					newLine.PosNum = addList2.Count;
					addElemList.Add( newLine );
				}
				break;
			}
			for( k = 0; k < addElemList.Count; k++ ) {
				mainPageDB.AddDB( addElemList[k] );
			}

			mainPage.ReDispCommand( true, false, true );
		}

		/// <summary>
		/// マウス移動処理(オーバーライド可)
		/// </summary>
		public override void BaseMouseMove( object sender, MouseEventArgs e ) {
			Point pos = e.GetPosition( mainPageDB.Ink );	// カーソル位置(画面座標系)
			int cnt = CommandCounter;

			switch( cnt ) {
			case 0:
				break;
			default:
				Coord.FitSnap( ref pos );
				// The target wall is chosen again on every move, so moving across walls in
				// wallList switches the preview to a different wall; AddElement uses the same
				// choice.
				BaseElement tmpElem = wallList[SearchNearWall( wallList, new DispPoint( pos.X, pos.Y ) )];
				List<BasePoint> eraseList = MakeWallPointList( tmpElem, originPos, pos );
				tmpLines.UnDisp();
				tmpLines.PosList.Clear();
				tmpLines.PosList.AddRange( eraseList );
				tmpLines.PosNum = eraseList.Count;
				// The preview is drawn with line type 2, colour 0 and twice the target wall's
				// width.
				tmpLines.DataKind = BaseDef.EL_WALL;
				tmpLines.LineType = 2;
				tmpLines.LineColor = 0;
				if( tmpElem.DataKind != BaseDef.EL_KWALL ) {
					tmpLines.LineWidth = tmpElem.LineWidth * 2;
				}
				else {
					// For EL_KWALL the width is reduced modulo 65536 before doubling, e.g. 131082
					// % 65536 = 10, drawn as 20.
					tmpLines.LineWidth = tmpElem.LineWidth % 65536 * 2;
				}
				tmpLines.DragDisp();
				break;
			}
		}

		/// <summary>
		/// マウス右ボタン押下処理(オーバーライド可)
		/// </summary>
		public override void BaseMouseRightButtonDown( object sender, MouseButtonEventArgs e ) {
			// At step 0 right-click ends the command; later it goes back to step 0 and hides and
			// empties the preview, and the next left click starts over with a fresh wall lookup.
			if( CommandCounter == 0 ) {
				Status = false;
				return;
			}
			CommandCounter--;
			tmpLines.UnDisp();
			tmpLines.PosList.Clear();
			SetStatusMessage( CommandCounter );
		}

		#region 補助機能
		/// <summary>
		/// 削除点リストより既存要素の位置を決定
		/// </summary>
		/// <param name="elem">削除対象付き壁</param>
		/// <param name="eraseList">壁削除位置リスト</param>
		/// <param name="addList1">初めから始点まで要素の座標リスト</param>
		/// <param name="addList2">終点から終わりまで要素の座標リスト</param>
		protected void GetAddElementPoint( BaseElement elem, List<BasePoint> eraseList, ref List<BasePoint> addList1, ref List<BasePoint> addList2 ) {
			BaseGeo coordTool = new BaseGeo();
			switch( elem.ElemID ) {
			case 1:		// 線分
				// For a segment, eraseList[0] is the cut point nearer X1,Y1 because
				// MakeWallPointList ordered them that way; a side whose wall endpoint coincides
				// with the cut point is left empty.
				BasePoint eraseBegin = eraseList[0];				// 切断始点
				BasePoint eraseEnd = eraseList[eraseList.Count - 1];	// 切断終点
				BasePoint elemBegin = new BasePoint( ((BaseLine)elem).X1, ((BaseLine)elem).Y1 );
				BasePoint elemEnd = new BasePoint( ((BaseLine)elem).X2, ((BaseLine)elem).Y2 );
				if( Coord.SamaPont( elemBegin, eraseBegin ) != true ) {
					addList1.Add( elemBegin );
					addList1.Add( eraseBegin );
				}
				if( Coord.SamaPont( eraseEnd, elemEnd ) != true ) {
					addList2.Add( eraseEnd );
					addList2.Add( elemEnd );
				}
				break;
			case 6:		// 折線
				BaseLines eLines = (BaseLines)elem;
				// Walks the vertices forward, adding each one, until a vertex equals the cut's
				// first point (that vertex is added) or the segment ending at vertex j gives
				// GetLineLR2 0 for that point (the cut point is added in place of vertex j).
				// Example: for (0,0),(100,0),(100,100) cut from (50,0), if the test gives 0 on the
				// first segment, addList1 is (0,0),(50,0).
				for( int j = 0; j < eLines.PosList.Count; j++ ) {
					if( Coord.SamaPont( eLines.PosList[j], eraseList[0] ) == true ) {
						addList1.Add( eLines.PosList[j] );
						break;
					}
					else {
						if( j > 0 ) {
							if( coordTool.GetLineLR2( eLines.PosList[j - 1], eLines.PosList[j], eraseList[0] ) == 0 ) {
								addList1.Add( eraseList[0] );
								break;
							}
						}
						addList1.Add( eLines.PosList[j] );
					}
				}
				// Mirror walk from the last vertex back toward the cut's last point, so addList2
				// runs opposite to the wall; a cut ending at (100,50) on the example above gives
				// (100,100),(100,50).
				for( int j = eLines.PosList.Count - 1; j >= 0; j-- ) {
					if( Coord.SamaPont( eLines.PosList[j], eraseList[eraseList.Count - 1] ) == true ) {
						addList2.Add( eLines.PosList[j] );
						break;
					}
					else {
						if( j < eLines.PosList.Count - 1 ) {
							if( coordTool.GetLineLR2( eLines.PosList[j + 1], eLines.PosList[j], eraseList[eraseList.Count - 1] ) == 0 ) {
								addList2.Add( eraseList[eraseList.Count - 1] );
								break;
							}
						}
						addList2.Add( eLines.PosList[j] );
					}
				}
				break;
			}
		}

		/// <summary>
		/// 壁切断指示位置から，壁を切断するリストを生成
		/// </summary>
		/// <param name="elem">付き壁エレメント</param>
		/// <param name="pos1">1クリック目以降の指示位置</param>
		/// <param name="pos2">2クリック目の指示位置</param>
		/// <returns>切断点リスト</returns>
		protected List<BasePoint> MakeWallPointList( BaseElement elem, Point pos1, Point pos2 ) {
			BaseGeo coordTool = new BaseGeo();
			List<BasePoint> posList = new List<BasePoint>();
			// Both clicks are replaced by their nearest points on the wall, so every point of the
			// cut list lies on the wall.
			BasePoint posS = SearchNearPoint( elem, new DispPoint( pos1.X, pos1.Y ) );
			BasePoint posE = SearchNearPoint( elem, new DispPoint( pos2.X, pos2.Y ) );
			switch( elem.ElemID ) {
			case 1:		// 線分
				// For a segment the two points are ordered by distance from X1,Y1, so the list
				// starts at the end nearer the wall's start.
				ReplacePoint( new BasePoint( ((BaseLine)elem).X1, ((BaseLine)elem).Y1 ), ref posS, ref posE );
				posList.Add( posS );
				posList.Add( posE );
				break;
			case 6:		// 折線
				BaseLines elems = (BaseLines)elem;
				int beginSearch = 0;
				// beginSearch is the first segment, scanning from the front, where GetLineLR2
				// returns 0 for posS. endSearch is the last such segment for posE, scanning from
				// the back. Count-1 or -1 means not found, and then an empty list is returned.
				for( ; beginSearch < elems.PosList.Count - 1; beginSearch++ ) {
					if( coordTool.GetLineLR2( elems.PosList[beginSearch], elems.PosList[beginSearch + 1], posS ) == 0 ) {
						break;
					}
				}
				int endSearch = elems.PosList.Count - 2;
				for( ; endSearch >= 0; endSearch-- ) {
					if( coordTool.GetLineLR2( elems.PosList[endSearch], elems.PosList[endSearch + 1], posE ) == 0 ) {
						break;
					}
				}
				// 指示点が正常な場合
				if( beginSearch < elems.PosList.Count - 1 && endSearch >= 0 ) {
					// 指定点の始点・終点が同じ場合
					if( beginSearch == endSearch ) {
						// When both points are on one segment they are ordered by distance from
						// that segment's start vertex.
						ReplacePoint( elems.PosList[beginSearch], ref posS, ref posE );
						posList.Add( posS );
						posList.Add( posE );
					}
					// そうでなければ
					else {
						// 配列関係は入替処理
						if( beginSearch > endSearch ) {
							// When the second click is on an earlier segment, indices and points
							// are swapped so the list follows the polyline's own direction, which
							// GetAddElementPoint relies on.
							int temp = beginSearch;
							beginSearch = endSearch;
							endSearch = temp;
							BasePoint temp2 = posS;
							posS = posE;
							posE = temp2;
						}

						posList.Add( posS );
						// Vertices beginSearch+1..endSearch lie inside the cut. The first is
						// skipped when it equals posS, and posE is skipped when it equals vertex
						// endSearch, so no point repeats. Example: (0,0),(100,0),(100,100),(0,100)
						// with posS (50,0) and posE (50,100) gives
						// (50,0),(100,0),(100,100),(50,100).
						for( int j = beginSearch + 1; j <= endSearch; j++ ) {
							if( j == beginSearch + 1 ) {
								if( Coord.SamaPont( posS, elems.PosList[j] ) == true ) {
									continue;
								}
							}
							posList.Add( elems.PosList[j] );
						}
						if( Coord.SamaPont( elems.PosList[endSearch], posE ) != true ) {
							posList.Add( posE );
						}
					}
				}
				break;
			}
			return posList;
		}

		/// <summary>
		/// あるベクトル上の点2つのうち，基準点から近い方を始点，遠い方を終点とする
		/// </summary>
		/// <param name="pos1">基準点</param>
		/// <param name="posS">始点</param>
		/// <param name="posE">終点</param>
		protected void ReplacePoint( BasePoint pos1, ref BasePoint posS, ref BasePoint posE ) {
			double lengthS = Coord.GetLength( pos1, posS );
			double lengthE = Coord.GetLength( pos1, posE );
			// Points are swapped only when posS is strictly farther, so ties keep the given order.
			if( lengthS > lengthE ) {
				BasePoint temp = posS;
				posS = posE;
				posE = temp;
			}
		}

		/// <summary>
		/// 付属線分リストから指示点に最も近い線分を検索
		/// </summary>
		/// <param name="list">付属線分リスト</param>
		/// <param name="pos">指示点</param>
		/// <returns>付属線分リストのインデックス</returns>
		protected int SearchNearWall( List<BaseElement> list, DispPoint pos ) {
			// Returns the index of the element with the least distance from pos to any of its
			// segments; ties go to the earlier element. Kinds other than 1 and 6 are skipped, and
			// an empty list or one with no such element yields 0.
			double minLen = double.MaxValue;
			int minIndex = 0;
			for( int j = 0; j < list.Count; j++ ) {
				switch( list[j].ElemID ) {
				case 1:		// 線分
					BaseLine elem = (BaseLine)list[j];
					BasePoint point = Coord.GetNearPoint( new BasePoint( elem.X1, elem.Y1 ), new BasePoint( elem.X2, elem.Y2 ), pos );
					double currentLen = Coord.GetLength( pos, point );
					if( currentLen < minLen ) {
						minLen = currentLen;
						minIndex = j;
					}
					break;
				case 6:		// 折線
					BaseLines elems = (BaseLines)list[j];
					BasePoint point2 = new BasePoint( 0, 0 );
					for( int k = 0; k < elems.PosList.Count - 1; k++ ) {
						point2 = Coord.GetNearPoint( elems.PosList[k], elems.PosList[k + 1], pos );
						double currentLen2 = Coord.GetLength( pos, point2 );
						if( currentLen2 < minLen ) {
							minLen = currentLen2;
							minIndex = j;
						}
					}
					break;
				}
			}
			return minIndex;
		}

		/// <summary>
		/// 指示位置が最も近い壁の部分の頂点を検索
		/// </summary>
		/// <param name="elem">付き壁エレメント</param>
		/// <param name="pos">指示点</param>
		/// <returns>壁上の最近点</returns>
		protected BasePoint SearchNearPoint( BaseElement elem, BasePoint pos ) {
			// Stays (0,0) for other kinds and for a polyline with fewer than two points; for
			// polylines the closest projection over all segments wins, the first on ties.
			BasePoint point = new BasePoint( 0, 0 );
			switch( elem.ElemID ) {
			case 1:		// 線分
				BaseLine elem2 = (BaseLine)elem;
				point = Coord.GetNearPoint( new BasePoint( elem2.X1, elem2.Y1 ), new BasePoint( elem2.X2, elem2.Y2 ), pos );
				break;
			case 6:		// 折線
				BaseLines elems = (BaseLines)elem;
				BasePoint nearPoint = new BasePoint( 0, 0 );
				double length = double.MaxValue;
				for( int j = 0; j < elems.PosList.Count - 1; j++ ) {
					nearPoint = Coord.GetNearPoint( elems.PosList[j], elems.PosList[j + 1], pos );
					double currentLength = Coord.GetLength( pos, nearPoint );
					if( currentLength < length ) {
						length = currentLength;
						point = nearPoint;
					}
				}
				break;
			}
			return point;
		}
		#endregion
	}
}
