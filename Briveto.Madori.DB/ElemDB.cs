/*
 * Holds the elements of one drawing and runs the operations over them: drawing passes ordered by
 * display level, hit testing and selection, transforms of the whole drawing or of the selection,
 * reading and writing a comma-separated data file, and SVG export. AllElem holds the top-level
 * elements, and groups (BaseGroup) nest further elements in primList; most queries first flatten
 * groups into leaf lists with GetThisElemToElemList. Loading runs LoadVersion, LoadHeder1,
 * LoadHeder2, LoadDirection, then LoadAction or LoadWallColor, then LoadElement and LoadGroup, in
 * that fixed order. Each step consumes the lines the previous step left and branches on the magic
 * string kept in clsFileHeaderStr. Saving writes the same sections in the same order, and the
 * position list built by SaveElement or LoadElement is what links group records to element
 * records.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using System.Xml;
using Briveto.Madori.Common;

namespace Briveto.Madori.DB
{
	/**@ingroup Group21DB */
	/*! @class ElemDB
	 *	要素データベースクラス
	 ******************************************/
	public class ElemDB : BaseDB
	{
		/// <summary>
		/// 作業モード（BaseDB.DBType、DBFactory の種別）
		/// </summary>
		public enum WorkMode
		{
			/// <summary>
			/// The only mode defined; its numeric value is taken from BaseDef.DB_DRAG, so it
			/// matches that DBType code.
			/// </summary>
			AREA_EDIT = BaseDef.DB_DRAG,
		}

		/// <summary>
		/// Header values filled by the load steps and read by the steps after them: sMagicno
		/// selects the format branch in LoadDirection, LoadAction, LoadWallColor and LoadGroup, and
		/// iNum fixes how many element records LoadElement reads.
		/// </summary>
		public Struct.FileHeaderStr clsFileHeaderStr = new Struct.FileHeaderStr();				///<	ファイルヘッダー情報
		/// <summary>
		/// Copied by CreateCopy; the load and save paths in this class use the entries in
		/// clsFileHeaderStr.clsGroupSymAttr.lstSymIn instead of this field.
		/// </summary>
		public Struct.SymInfo clsSymInfo = new Struct.SymInfo();								///<	シンボル情報
		/// <summary>
		/// Scratch record for the group header line that LoadGroup read last; each new header
		/// overwrites it, and its num decides how many member indices the following lines must
		/// supply.
		/// </summary>
		public Struct.GroupStr clsGroup = new Struct.GroupStr();								///<	グループ情報
		/// <summary>
		/// These three lists cache group names read from configuration. MakeAllElemToDispListSub
		/// fills each one on first use and then turns off transparency, gradation or grayscale for
		/// members of matching groups. An empty configured list leaves its cache empty, so that
		/// list is read again for every group drawn.
		/// </summary>
		private List<string> lstGroupNmaeTransParent_ = new List<string>();						///<	非透過要素名リスト
		private List<string> lstGroupNmaeGradiation_ = new List<string>();						///<	非グラデーション要素名リスト
		private List<string> lstGroupNmaeBlackWhiite_ = new List<string>();						///<	非白黒化要素名リスト

		/// <summary>
		/// Shared logger; LoadElement writes the count of discarded element records to it.
		/// </summary>
		private static readonly log4net.ILog Log4net = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		/**@ingroup Group21DB */
		/*! @brief		コンストラクタです
		 *	@param		なし
		 *	@return		なし
		 ******************************************/
		public ElemDB()
		{
			DBType = 0;
			// The three name caches start empty, which is the condition MakeAllElemToDispListSub
			// uses to load them from configuration.
			lstGroupNmaeTransParent_.Clear();
			lstGroupNmaeGradiation_.Clear();
			lstGroupNmaeBlackWhiite_.Clear();
		}

		/**@ingroup Group21DB */
		/*! @brief		自クラスのインスタンスを作成し、インスタンスの参照を返します
		 *				※このメソッドはサブクラスで必ずオーバーライドします
		 *	@param		なし
		 *	@return		新クラスの参照
		 **************************************************/
		public override BaseDB CreateCopy()
		{
			// The cast requires base.CreateCopy to return an ElemDB instance, otherwise it throws
			// InvalidCastException; the fields below are then copied one by one onto that
			// instance.
			ElemDB newClass = (ElemDB)base.CreateCopy();

			newClass.clsFileHeaderStr.sMagicno = clsFileHeaderStr.sMagicno;
			newClass.clsFileHeaderStr.iKind = clsFileHeaderStr.iKind;
			newClass.clsFileHeaderStr.iNum = clsFileHeaderStr.iNum;
			newClass.clsFileHeaderStr.iGnum = clsFileHeaderStr.iGnum;
			newClass.clsFileHeaderStr.iMinX = clsFileHeaderStr.iMinX;
			newClass.clsFileHeaderStr.iMinY = clsFileHeaderStr.iMinY;
			newClass.clsFileHeaderStr.iMaxX = clsFileHeaderStr.iMaxX;
			newClass.clsFileHeaderStr.iMaxY = clsFileHeaderStr.iMaxY;
			newClass.clsFileHeaderStr.dDirectMarkRad = clsFileHeaderStr.dDirectMarkRad;
			newClass.clsFileHeaderStr.iModMode = clsFileHeaderStr.iModMode;
			newClass.clsFileHeaderStr.clsGroupSymAttr.iSymRelBasePosX = clsFileHeaderStr.clsGroupSymAttr.iSymRelBasePosX;
			newClass.clsFileHeaderStr.clsGroupSymAttr.iSymRelBasePosY = clsFileHeaderStr.clsGroupSymAttr.iSymRelBasePosY;
			newClass.clsFileHeaderStr.clsGroupSymAttr.iSymbolSel = clsFileHeaderStr.clsGroupSymAttr.iSymbolSel;
			newClass.clsFileHeaderStr.clsGroupSymAttr.iSymWallMode = clsFileHeaderStr.clsGroupSymAttr.iSymWallMode;
			newClass.clsFileHeaderStr.clsGroupSymAttr.lstSymIn = clsFileHeaderStr.clsGroupSymAttr.lstSymIn;

			newClass.clsSymInfo.iRubDispMode = clsSymInfo.iRubDispMode;
			newClass.clsSymInfo.iActionMode = clsSymInfo.iActionMode;
			newClass.clsSymInfo.iScaleAttr = clsSymInfo.iScaleAttr;
			newClass.clsSymInfo.iUTurnAttr = clsSymInfo.iUTurnAttr;
			newClass.clsSymInfo.iLongDirectAttr = clsSymInfo.iLongDirectAttr;
			newClass.clsSymInfo.iMessageID = clsSymInfo.iMessageID;

			newClass.clsGroup.num = clsGroup.num;
			newClass.clsGroup.kind = clsGroup.kind;
			newClass.clsGroup.work = clsGroup.work;
			newClass.clsGroup.minX = clsGroup.minX;
			newClass.clsGroup.minY = clsGroup.minY;
			newClass.clsGroup.maxX = clsGroup.maxX;
			newClass.clsGroup.maxY = clsGroup.maxY;
			newClass.clsGroup.symScaleX = clsGroup.symScaleX;
			newClass.clsGroup.symScaleY = clsGroup.symScaleY;
			newClass.clsGroup.symPlaceRad = clsGroup.symPlaceRad;
			newClass.clsGroup.modMode = clsGroup.modMode;
			// dtList entries are appended one by one to the copy's dtList rather than assigning
			// the source list.
			foreach (int val in clsGroup.dtList)
			{
				newClass.clsGroup.dtList.Add(val);
			}
			newClass.clsGroup.org1 = clsGroup.org1;
			newClass.clsGroup.org2 = clsGroup.org2;
			newClass.clsGroup.symbolName = clsGroup.symbolName;
			
			// The three name caches are shared by reference: the copy and the source use the same
			// List<string> objects until MakeAllElemToDispListSub assigns a newly built list to
			// one of them.
			newClass.lstGroupNmaeTransParent_ = lstGroupNmaeTransParent_;
			newClass.lstGroupNmaeGradiation_ = lstGroupNmaeGradiation_;
			newClass.lstGroupNmaeBlackWhiite_ = lstGroupNmaeBlackWhiite_;

			return newClass;
		}

		/**@ingroup Group21DB */
		/*! @brief		文字列要素のフォントサイズ集計を行います
		 *	@param[out]	sFontName				最後に見つかった文字列のフォント名
		 *	@param[out]	dMaxSize				大きいフォントサイズ
		 *	@param[out]	dMinSize				小さいフォントサイズ
		 *	@return		なし
		 ******************************************/
		public void GetAllElementStrinFontSize(out string sFontName, out double dMaxSize, out double dMinSize)
		{
			double dSize = 0;

			sFontName = "";
			dMaxSize = 0;	// 大きいサイズを保持するためのpx(ピクセル)
			dMinSize = 0;	// 小さいサイズを保持するためのpx(ピクセル)

			// String elements are taken from the flattened element tree in group order, because
			// all sort flags are false. sFontName therefore ends as the font of the last string
			// element in that order, not the font of the largest or smallest one.
			List<BaseElement> clsEleList = GetElemToElemID((int)ElemID.ELEMENT_STRING, false, false, false);
			foreach (BaseElement clsEle in clsEleList)
			{
				BaseString clsString = clsEle as BaseString;

				if (clsString != null)
				{
					sFontName = clsString.FontName;
					dSize = clsString.FontSize;

					if (dMaxSize < dSize)
					{
						dMaxSize = dSize;	// 大きいサイズを保持
					}
					// A dMinSize of 0 doubles as "not set yet", so the first size always lands
					// here. Sizes 12, 8 and 20 give a maximum of 20 and a minimum of 8. With no
					// string elements, sFontName stays empty and both sizes stay 0.
					if (dMinSize == 0 || dMinSize > dSize)
					{
						dMinSize = dSize;	// 小さいサイズを保持
					}
				}
			}
		}

		/**@ingroup Group21DB */
		/*! @brief		全要素を表示するのに必要な領域サイズ(枠) 取得します
		 *	@param[out]	x1						左上X座標
		 *	@param[out]	y1						左上Y座標
		 *	@param[out]	x2						右下X座標
		 *	@param[out]	y2						右下Y座標
		 *	@return		なし
		 ******************************************/
		public void GetDispRectArea(out double x1, out double y1, out double x2, out double y2, bool dispCoord = true)
		{
			// The box starts inverted so the first element's rectangle replaces all four limits;
			// x1/y1 then keep the smallest and x2/y2 the largest values over every top-level
			// element.
			x1 = y1 = double.MaxValue;
			x2 = y2 = double.MinValue;

			// An empty database returns a zero box instead of the MaxValue/MinValue starting
			// values; SaveHeder2, MoveOriginPos, AllMirror and SaveSvgFile all use the result as
			// coordinates.
			if (AllElem.Count <= 0)
			{
				x1 = y1 = x2 = y2 = 0;
				return;
			}

			double x1tmp, y1tmp, x2tmp, y2tmp;
			foreach (BaseElement clsElem in AllElem)
			{
				// dispCoord is passed through to every element, so the box is in whatever
				// coordinates GetRectArea returns for that flag: SaveHeder2 and SaveSvgFile pass
				// false, while MoveOriginPos and AllMirror pass true.
				clsElem.GetRectArea(out x1tmp, out y1tmp, out x2tmp, out y2tmp, dispCoord);
				if (x1 > x1tmp)
				{
					x1 = x1tmp;
				}
				if (y1 > y1tmp)
				{
					y1 = y1tmp;
				}
				if (x2 < x2tmp)
				{
					x2 = x2tmp;
				}
				if (y2 < y2tmp)
				{
					y2 = y2tmp;
				}
			}
		}

		/**@ingroup Group09DB */
		/*! @brief		空白部分をクリックしてもSelectAreaを選択できるように制御
		 *	@param[in]	x						検索対象点X座標
		 *	@param[in]	y						検索対象点Y座標
		 *	@return		なし
		 *	@note		検索対象点にポイント近傍にSelectElemが含まれているかの判定を行う
		 ******************************************/
		public bool SelectAllPointCheck(double x, double y)
		{
			bool bret = false;

			// The click point is wrapped in a SnapPoint so Coord.SamaPont can compare it with each
			// handle position; SamaPont decides how close counts as the same point.
			SnapPoint clsSnap = new SnapPoint(x, y);

			double beforeX, beforeY;
			beforeX = beforeY = double.MaxValue;
			double afterX, afterY;
			afterX = afterY = double.MinValue;
			double x1, y1, x2, y2, middleX, middleY;
			// Bounds are gathered over the top-level selected elements with GetRectArea(...,
			// false). With an empty selection the bounds keep their MaxValue/MinValue starting
			// values.
			foreach (BaseElement clsElem in SelectElem)
			{
				clsElem.GetRectArea(out x1, out y1, out x2, out y2, false);

				if (x1 < beforeX) { beforeX = x1; }
				if (y1 < beforeY) { beforeY = y1; }
				if (x2 > afterX) { afterX = x2; }
				if (y2 > afterY) { afterY = y2; }
			}

			// These are the midpoints of the combined box. For bounds (0,0)-(100,50), the nine
			// handles checked are the four corners, (0,25), (50,50), (100,25), (50,0) and the
			// centre (50,25).
			middleX = beforeX + (afterX - beforeX) / 2;
			middleY = beforeY + (afterY - beforeY) / 2;

			if (Coord.SamaPont(clsSnap, new BasePoint(beforeX, beforeY)) == true) { bret = true;	}	// 左上
			if (Coord.SamaPont(clsSnap, new BasePoint(beforeX, afterY )) == true) { bret = true;	}	// 左下
			if (Coord.SamaPont(clsSnap, new BasePoint(afterX , afterY )) == true) { bret = true;	}	// 右下
			if (Coord.SamaPont(clsSnap, new BasePoint(afterX , beforeY)) == true) { bret = true;	}	// 右上
			if (Coord.SamaPont(clsSnap, new BasePoint(beforeX, middleY)) == true) { bret = true;	}	// 左中
			if (Coord.SamaPont(clsSnap, new BasePoint(middleX, afterY )) == true) { bret = true; }		// 下中
			if (Coord.SamaPont(clsSnap, new BasePoint(afterX , middleY)) == true) { bret = true; }		// 右中
			if (Coord.SamaPont(clsSnap, new BasePoint(middleX, beforeY)) == true) { bret = true; }		// 上中
			if (Coord.SamaPont(clsSnap, new BasePoint(middleX, middleY)) == true) { bret = true; }		// 中央

			// True when the point matches any handle; the checks do not stop early, so later
			// matches only set the same flag again.
			return bret;
		}

		/**@ingroup Group21DB */
		/*! @brief		SelectAreaの矩形サイズ(枠) 取得します
		 *	@param[out]	x1						左上X座標
		 *	@param[out]	y1						左上Y座標
		 *	@param[out]	x2						右下X座標
		 *	@param[out]	y2						右下Y座標
		 *	@return		なし
		 ******************************************/
		public void SelectAllDispRectArea(out double x1, out double y1, out double x2, out double y2)
		{
			x1 = y1 = double.MaxValue;
			x2 = y2 = double.MinValue;

			double x1tmp, y1tmp, x2tmp, y2tmp;

			// The selection is flattened to leaves to test whether any selected element is, or
			// contains, a wall (DataKind EL_WALL).
			List<BaseElement> lstCheck = GetThisElemToElemList(SelectElem);

			bool bExist = false;
			foreach(var Elem in lstCheck)
			{
				if (Elem.DataKind == BaseDef.EL_WALL) {
					bExist = true;
					break;
				}
			}
			// Without walls, the top-level selection is measured as it is. With walls, only the
			// wall leaves count: a selected group holding a wall spanning (0,0)-(10,10) and a
			// label out at (50,50) yields the box (0,0)-(10,10).
			if (!bExist) { lstCheck = SelectElem; }

			// SelectElemの壁のみリストアップ対応
			foreach (BaseElement clsElem in lstCheck)
			{
				if (!bExist || clsElem.DataKind == BaseDef.EL_WALL)
				{
					// Measured in display coordinates (true), unlike SelectAllPointCheck, which
					// passes false. With nothing selected, the outputs keep their
					// MaxValue/MinValue starting values.
					clsElem.GetRectArea(out x1tmp, out y1tmp, out x2tmp, out y2tmp, true);
					if (x1 > x1tmp)
					{
						x1 = x1tmp;
					}
					if (y1 > y1tmp)
					{
						y1 = y1tmp;
					}
					if (x2 < x2tmp)
					{
						x2 = x2tmp;
					}
					if (y2 < y2tmp)
					{
						y2 = y2tmp;
					}
				}
			}
		}

		/**@ingroup Group21DB */
		/*! @brief		スタンプ要素の透過をONにする
		 *	@param[in]	なし
		 *	@return		なし
		 ******************************************/
		private void SetStampTransparentON()
		{
			// Runs at the start of every AllDisp. A top-level group whose GroupName exactly equals
			// one of the four stamp names gets every fill area among its leaves set to transparent
			// with a 50 percent fill. Only top-level groups are checked, so a matching group
			// nested inside another group is not changed.
			foreach (BaseElement Elem in AllElem)
			{
				if (Elem.ElemID == (int)ElemID.ELEMENT_GROUP)
				{
					bool stampOnly = false;

					string[] strGroupStamps = {
						"マーク:採光",
						"マーク:通風・採光",
						"マーク:通風1",
						"マーク:通風2",
					};
					BaseGroup clsGroup = Elem as BaseGroup;
					foreach (string str in strGroupStamps)
					{
						if (clsGroup.GroupName == str)
						{
							stampOnly = true;
							break;
						}
					}
					if (stampOnly)
					{
						// GetThisElemToElemList flattens the group's primList, sorted by ElemNo,
						// so fill areas inside nested subgroups are reached too.
						List<BaseElement> lstPrimList = GetThisElemToElemList(clsGroup.primList, true, false, false);

						foreach (BaseElement clsElemI in lstPrimList)
						{
							if (clsElemI.ElemID == (int)ElemID.ELEMENT_FILLAREA)
							{
								((BaseArea)clsElemI).TransParentMode = true;
								((BaseArea)clsElemI).FilPercentMode = true;
								((BaseArea)clsElemI).FillPercentValue = 50.0;	//50%
							}
						}
					}
				}
			}
		}

		/**@ingroup Group21DB */
		/*! @brief		全要素を表示します
		 *	@param[in]	なし
		 *	@return		なし
		 ******************************************/
		public override void AllDisp(bool selectEchoDisp)
		{
			// Timing starts here and is reported by Coord.OutputPorcessTime at the end; the early
			// return for an empty database skips that report.
			Coord.SetStartTime();

			if (AllElem.Count <= 0)
			{
				return;
			}

			// Stamp fill settings are applied before the display list is built and drawn, so the
			// passes below see them.
			SetStampTransparentON();

			#region

			// This display level gets special handling in the level loops below; it comes from
			// configuration, with -7 as the default.
			int nBalconyLevel = (int)XmlInstance.XmlConfig.GetDatumDecimal("表示レベル", "バルコニー線内", -7);

			List<int> minMaxlist = new List<int>();			// グループのレベル最大、最小を保持

			// lstDisp holds every leaf sorted by CompareDispLevelSort, and minMaxlist holds the
			// distinct display levels in ascending order. Each level's passes finish before the
			// next level starts.
			List<BaseElement> lstDisp = MakeAllElemToDispList(out minMaxlist);

			foreach (int nDispLevel in minMaxlist)
			{
				List<BaseElement> lstLayerShow = new List<BaseElement>();
				foreach (var clsElem in lstDisp)
				{
					// First pass of each level: end-wall elements that sit exactly on this level
					// and have LayerShow set.
					if (clsElem.DataKind == (int)BaseDB.DataKind.DATAKIND_END_WALL
						&& nDispLevel == clsElem.DispLevel
						&& clsElem.LayerShow)	// 表示レベルプロパティ表示チェック項目チェック
					{
						lstLayerShow.Add(clsElem);
					}
				}

				// Edges are drawn in two sweeps over the whole list, first with false and then
				// with true. Every false-sweep edge of this level is therefore drawn before any
				// true-sweep edge; merging the sweeps into one loop would interleave them element
				// by element.
				foreach (var clsElem in lstLayerShow)
				{
					clsElem.UnDispEdge(false);
					clsElem.DispEdge(false);
				}
				foreach (var clsElem in lstLayerShow)
				{
					clsElem.UnDispEdge(true);
					clsElem.DispEdge(true);
				}
				#region

				{
					List<BaseElement> lstWallE4Show = new List<BaseElement>();
					foreach (var clsElem in lstDisp)
					{
						// Second pass: elements for which IsWallElement4(true) holds, filtered by
						// level and LayerShow and drawn with the same two sweeps.
						if (clsElem.IsWallElement4(true)
							&& nDispLevel == clsElem.DispLevel
							&& clsElem.LayerShow)	// 表示レベルプロパティ表示チェック項目チェック
						{
							lstWallE4Show.Add(clsElem);
						}
					}

					foreach (var clsElem in lstWallE4Show)
					{
						clsElem.UnDispEdge(false);
						clsElem.DispEdge(false);
					}
					foreach (var clsElem in lstWallE4Show)
					{
						clsElem.UnDispEdge(true);
						clsElem.DispEdge(true);
					}

					// Remaining elements of this level. Memo boxes, strings, end walls and
					// IsWallElement4 elements are excluded from this pass: strings are deferred to
					// the text pass below, end walls and IsWallElement4 elements were drawn above,
					// and memo boxes are not drawn here at all.
					foreach (var clsElem in lstDisp)
					{
						if (clsElem.DataKind != (int)BaseDB.DataKind.DATAKIND_MEMO_BOX	// メモ欄はDispLevelでは非表示に
							&& clsElem.ElemID != (int)BaseDB.ElemID.ELEMENT_STRING	// STRINGも
							&& clsElem.DataKind != (int)BaseDB.DataKind.DATAKIND_END_WALL	// 終点座標もDispLevelでは非表示に
							&& clsElem.IsWallElement4(true) != true			// WALL_E4もDispLevelでは非表示に
							&& (clsElem.DispLevel == nDispLevel || nBalconyLevel == nDispLevel && clsElem.DataKind == (int)BaseDB.DataKind.DATAKIND_END_WALL)
							)
						{
							clsElem.UnDisp();
							clsElem.Disp();
						}
					}
				}

				#endregion
			}

			#region

			// 文字を最前面に移動
			foreach (int nDispLevel in minMaxlist)
			{
				// Strings are drawn only after every level has finished, level by level, so text
				// comes after all non-text drawing. A string whose DataKind is the end-wall kind
				// is also redrawn during the balcony-level iteration, whatever its own level.
				foreach (var clsElem in lstDisp)
				{
					if (clsElem.ElemID == (int)BaseDB.ElemID.ELEMENT_STRING		// STRINGも
						)
					{
						if (nDispLevel == clsElem.DispLevel
							|| nBalconyLevel == nDispLevel && clsElem.DataKind == (int)BaseDB.DataKind.DATAKIND_END_WALL
							)
						{
							clsElem.UnDisp();
							clsElem.Disp();
						}
					}
				}
			}
			#endregion

			#endregion

			// Echo is called on the top-level element that contains each selected element, so a
			// selected group member echoes its whole group.
			if (selectEchoDisp)
			{
				foreach (var clsElem in SelectElem)
				{
					this.GetParentElem(clsElem).Echo();
				}
			}
			Coord.OutputPorcessTime("ElemDB", "AllDisp");
		}

		/// <summary>
		/// Flattens AllElem into leaves for drawing and returns the distinct display levels through
		/// lstMinMax. Top-level non-group elements are always marked transparent; group members get
		/// their transparency, gradation and grayscale flags from MakeAllElemToDispListSub. For
		/// example, leaf levels 3, 1, 3 and 2 sort to 1, 2, 3, 3, and lstMinMax becomes [1, 2, 3].
		/// </summary>
		public List<BaseElement> MakeAllElemToDispList(out List<int> lstMinMax)
		{
			lstMinMax = new List<int>();
			lstMinMax.Clear();

			List<BaseElement> dispList = new List<BaseElement>();
			for (int i = 0; i < AllElem.Count; i++)
			{
				BaseElement clsElem = AllElem[i];
				if (clsElem.ElemID == (int)ElemID.ELEMENT_GROUP)
				{
					MakeAllElemToDispListSub(ref dispList, (BaseGroup)clsElem);
				}
				else
				{
					clsElem.TransParentMode = true;
					dispList.Add(clsElem);
				}
			}

			// Sorting first makes the levels collected below come out in ascending order, since
			// CompareDispLevelSort compares DispLevel before anything else.
			dispList.Sort(CompareDispLevelSort);

			foreach (var item in dispList)
			{
				if (!lstMinMax.Contains(item.DispLevel))
				{
					lstMinMax.Add(item.DispLevel);
				}
			}

			return dispList;
		}

		/// <summary>
		/// Reads the configured names of symbols that must not be drawn transparent, fetching items
		/// by index 0 to count-1 from the given section and key; a count of zero yields an empty
		/// list.
		/// </summary>
		public static List<string> MakeNonTransParentSymbolList()
		{
			List<string> names = new List<string>();			// 非透過シンボル名リスト
			names.Clear();
			int count = XmlInstance.XmlConfig.GetItemsCount("非透過シンボル", "NonTransparentElement");
			for (int j = 0; j < count; j++)
			{
				string name = XmlInstance.XmlConfig.GetItemString("非透過シンボル", "NonTransparentElement", j);
				names.Add(name);
			}
			return names;
		}

		/// <summary>
		/// Same lookup as MakeNonTransParentSymbolList, for the names exempt from gradation.
		/// </summary>
		public static List<string> MakeNonGradationSymbolList()
		{
			List<string> names = new List<string>();			// 非グラデーションシンボル名リスト
			names.Clear();
			int count = XmlInstance.XmlConfig.GetItemsCount("非グラデーションシンボル", "NonGradationElement");
			for (int j = 0; j < count; j++)
			{
				string name = XmlInstance.XmlConfig.GetItemString("非グラデーションシンボル", "NonGradationElement", j);
				names.Add(name);
			}
			return names;
		}

		/// <summary>
		/// Same lookup again, for the names exempt from grayscale conversion.
		/// </summary>
		public static List<string> MakeNonGrayscaleSymbolList()
		{
			List<string> names = new List<string>();			// 非白黒化シンボル名リスト
			names.Clear();
			int count = XmlInstance.XmlConfig.GetItemsCount("非白黒変換シンボル", "NonGrayscaleElement");
			for (int j = 0; j < count; j++)
			{
				string name = XmlInstance.XmlConfig.GetItemString("非白黒変換シンボル", "NonGrayscaleElement", j);
				names.Add(name);
			}
			return names;
		}

		/// <summary>
		/// Recursively appends the leaves of a group to dispList. Each group computes its own three
		/// flags from its own GroupName, so a nested group does not inherit the exemptions of the
		/// group around it; a leaf directly inside group G gets G's flags.
		/// </summary>
		private void MakeAllElemToDispListSub(ref List<BaseElement> dispList, BaseGroup group)
		{
			// The caches are filled lazily on the first group drawn. Because the test is on Count,
			// a configured list with no entries is read again for every group.
			if (lstGroupNmaeTransParent_.Count == 0)
			{
				lstGroupNmaeTransParent_ = MakeNonTransParentSymbolList();
			}
			if (lstGroupNmaeGradiation_.Count == 0)
			{
				lstGroupNmaeGradiation_ = MakeNonGradationSymbolList();
			}
			if (lstGroupNmaeBlackWhiite_.Count == 0)
			{
				lstGroupNmaeBlackWhiite_ = MakeNonGrayscaleSymbolList();
			}

			bool bTransParentMode = true;
			// Contains is an exact, case-sensitive match against the configured names.
			if (lstGroupNmaeTransParent_.Contains(group.GroupName))
			{
				bTransParentMode = false;
			}
			bool bGradation = true;
			if (lstGroupNmaeGradiation_.Contains(group.GroupName))
			{
				bGradation = false;
			}
			bool bGrayscale = true;
			if (lstGroupNmaeBlackWhiite_.Contains(group.GroupName))
			{
				bGrayscale = false;
			}
			for (int i = 0; i < group.primList.Count; i++)
			{
				BaseElement clsElem = group.primList[i];
				if (clsElem.ElemID == (int)ElemID.ELEMENT_GROUP)
				{
					MakeAllElemToDispListSub(ref dispList, (BaseGroup)clsElem);
				}
				else
				{
					clsElem.TransParentMode = bTransParentMode;
					clsElem.GradationMode = bGradation;
					clsElem.GrayscaleMode = bGrayscale;
					dispList.Add(clsElem);
				}
			}
		}

		/**@ingroup Group21DB */
		/*! @brief		全ドラッグ要素を表示します
		 *	@param[in]	なし
		 *	@return		なし
		 ******************************************/
		public void AllDragDisp(bool dispNoWallMode = false)
		{
			// Groups get DispNoWallMode set before drawing, and non-group elements get no such
			// setting. Every top-level element is then cleared and redrawn with DragDisp.
			foreach (BaseElement clsElem in AllElem)
			{
				if (clsElem.ElemID == (int)ElemID.ELEMENT_GROUP)
				{
					((BaseGroup)clsElem).DispNoWallMode = dispNoWallMode;
				}
				clsElem.UnDisp();
				clsElem.DragDisp();
			}
		}

		/**@ingroup Group21DB */
		/*! @brief		全要素の表示を消去します
		 *	@param[in]	なし
		 *	@return		なし
		 ******************************************/
		public void AllUnDisp()
		{
			for (int i = 0; i < AllElem.Count; i++)
			{
				AllElem[i].UnDisp();
			}
		}

		/// <summary>
		/// Tie-breaker helper in which the element whose DataKind equals kind sorts first. It is
		/// only reached when x and y have different DataKind values, so at most one of them can
		/// match, and the order of the calls fixes the priority.
		/// </summary>
		private static int CompareDataKind(BaseElement x, BaseElement y, int kind)
		{
			if (x.DataKind == kind) return -1;
			if (y.DataKind == kind) return 1;
			return 0;
		}

		/// <summary>
		/// Draw-order comparer. Lower DispLevel comes first. Within a level, elements of the same
		/// kind put LineColor 0 first and then ascending ElemNo. Different kinds follow the
		/// priority end wall, door line, the literal 29, wall line, structural wall, partition
		/// wall, HARIDASHIWALL; any other pairing falls back to ElemNo. Example at one level: A
		/// (wall line, ElemNo 5) against B (end wall, ElemNo 2) gives B first.
		/// </summary>
		private static int CompareDispLevelSort(BaseElement x, BaseElement y)
		{
			// エラー防止（要素を入れ替えた場合は戻る）
			if (x.ElemNo == y.ElemNo) return 0;

			// 表示レベルが違う場合は表示レベルを比較
			if (x.DispLevel < y.DispLevel) return -1;
			if (x.DispLevel > y.DispLevel) return 1;

			// 表示レベルが同じで種別も同じ場合は、線色、要素NOを比較
			if (x.DataKind == y.DataKind)
			{
				// Colour 0 sorts before any non-zero colour; two different non-zero colours are
				// not ordered by colour and fall through to ElemNo.
				if (x.LineColor != y.LineColor)
				{
					if (x.LineColor == 0 && y.LineColor != 0) return -1;
					if (x.LineColor != 0 && y.LineColor == 0) return 1;
				}
				if (x.ElemNo < y.ElemNo) return -1;
				if (x.ElemNo > y.ElemNo) return 1;
			}
			int retVal = CompareDataKind(x, y, (int)BaseDB.DataKind.DATAKIND_END_WALL);
			if (retVal != 0) return retVal;
			retVal = CompareDataKind(x, y, (int)BaseDB.DataKind.DATAKIND_DOOR_LINE);
			if (retVal != 0) return retVal;
			retVal = CompareDataKind(x, y, 29);
			if (retVal != 0) return retVal;
			retVal = CompareDataKind(x, y, (int)BaseDB.DataKind.DATAKIND_WALL_LINE);
			if (retVal != 0) return retVal;
			retVal = CompareDataKind(x, y, (int)BaseDB.DataKind.DATAKIND_STRUCT_WALL);
			if (retVal != 0) return retVal;
			retVal = CompareDataKind(x, y, (int)BaseDB.DataKind.DATAKIND_PARTITION_WALL);
			if (retVal != 0) return retVal;
			retVal = CompareDataKind(x, y, (int)BaseDB.DataKind.DATAKIND_HARIDASHIWALL);
			if (retVal != 0) return retVal;

			if (x.ElemNo < y.ElemNo) return -1;
			if (x.ElemNo > y.ElemNo) return 1;

			return 0;
		}

		private static int CompareElemNoSort(BaseElement x, BaseElement y)
		{
			if (x.ElemNo < y.ElemNo) return -1;
			if (x.ElemNo > y.ElemNo) return 1;
			return 0;
		}

		/// <summary>
		/// Ascending DataKind, then ElemNo; GetThisElemToElemList uses this when KindNo is the
		/// first flag set.
		/// </summary>
		private static int CompareDataKindSort(BaseElement x, BaseElement y)
		{
			if (x.DataKind < y.DataKind) return -1;
			if (x.DataKind > y.DataKind) return 1;

			if (x.ElemNo < y.ElemNo) return -1;
			if (x.ElemNo > y.ElemNo) return 1;
			return 0;
		}

		/**@ingroup Group21DB */
		/*! @brief		全要素の移動を行います
		 *	@param[in]	dVectX					X座標の移動量
		 *	@param[in]	dVectY					Y座標の移動量
		 *	@return		なし
		 *	@note		要素を移動させる
		 ******************************************/
		public void AllMove(double dVectX, double dVectY)
		{
			// Shifts every top-level element by the same vector; nothing is redrawn here, unlike
			// SelectAllMove.
			for (int i = 0; i < AllElem.Count; i++)
			{
				AllElem[i].Move(dVectX, dVectY);
			}
		}

		/**@ingroup Group21DB */
		/*! @brief		全要素の移動を行います（ポイント版）
		 *	@param[in]	from					移動開始点
		 *	@param[in]	to						移動先点
		 *	@return		なし
		 *	@note		要素を移動させる
		 ******************************************/
		public void AllMove(BasePoint from, BasePoint to)
		{
			for (int i = 0; i < AllElem.Count; i++)
			{
				AllElem[i].Move(from, to);
			}
		}

		/**@ingroup Group21DB */
		/*! @brief		全要素の始終点移動を行います
		 *	@param[in]	pos1					移動開始点
		 *	@param[in]	pos2					移動先点
		 *	@return		なし
		 *	@note		要素を移動させる
		 ******************************************/
		public void AllMoveVertex(BasePoint pos1, BasePoint pos2)
		{
			// A single element moves its own vertex; with several elements, ParallelMoveVertex
			// moves them together against one shared bounding box.
			if (AllElem.Count == 1)
			{
				for (int i = 0; i < AllElem.Count; i++)
				{
					AllElem[i].MoveVertex(pos1, pos2);
				}
			}
			else
			{
				ParallelMoveVertex(pos1, pos2);
			}
		}

		/**@ingroup Group21DB */
		/*! @brief		全要素の始終点移動を行います
		 *	@param[in]	pos1					移動開始点
		 *	@param[in]	pos2					移動先点
		 *	@return		なし
		 *	@note		要素を移動させる
		 ******************************************/
		public void ParallelMoveVertex(BasePoint pos1, BasePoint pos2)
		{
			// Index of the first element whose bounding box has a corner at pos1; -1 means no
			// element was hit.
			int indx = -1;

			double minX = double.MaxValue, minY = double.MaxValue;
			double maxX = double.MinValue, maxY = double.MinValue;
			double x1, y1, x2, y2;

			for (int i = 0; i < AllElem.Count; i++)
			{
				var clsPts = AllElem[i].GetRectArea();
				x1 = clsPts.point1.X;
				y1 = clsPts.point1.Y;
				x2 = clsPts.point2.X;
				y2 = clsPts.point2.Y;
				// Corners pass through Coord.CorrectRectangle before use, and the min/max
				// gathering below treats x1,y1 as the lower corner and x2,y2 as the upper corner.
				Coord.CorrectRectangle(ref x1, ref y1, ref x2, ref y2);
				if (indx < 0)
				{
					// The box corners are listed as (x1,y1), (x1,y2), (x2,y2), (x2,y1); any
					// non-negative result from GetVertexType counts as a hit.
					if (Coord.GetVertexType(new List<BasePoint>() {
								new BasePoint(x1, y1),
								new BasePoint(x1, y2),
								new BasePoint(x2, y2),
								new BasePoint(x2, y1),
								}, new DispPoint(pos1.X, pos1.Y)) >= 0)
					{
						indx = i;
					}
				}
				// The union box covers every element, including those after the hit, so the group
				// transform sees the whole extent.
				if (minX > x1)
				{
					minX = x1;
				}
				if (minY > y1)
				{
					minY = y1;
				}
				if (maxX < x2)
				{
					maxX = x2;
				}
				if (maxY < y2)
				{
					maxY = y2;
				}
			}
			// If pos1 lies on no element's corner, nothing moves.
			if (indx < 0)
			{
				return;
			}

			double vectX = 0, vectY = 0;
			// The element that was hit turns pos1→pos2 into a handle type and a displacement
			// vector. Every element then receives those same values together with the union box,
			// so all elements move relative to one shared box instead of each relative to its own.
			int vtype = AllElem[indx].GetVertexType(pos1, pos2, ref vectX, ref vectY);
			for (int i = 0; i < AllElem.Count; i++)
			{
				AllElem[i].MoveVertexGroup(vectX, vectY, vtype, minX, minY, maxX, maxY);
			}
		}

		/**@ingroup Group21DB */
		/*! @brief		全要素を回転移動を行います
		 *	@param[in]	pos1					移動開始点
		 *	@param[in]	pos2					移動先点
		 *	@return		なし
		 *	@note		要素を移動させる
		 ******************************************/
		public void AllMoveSide(BasePoint pos1, BasePoint pos2)
		{
			// Same split as AllMoveVertex: one element moves its own side, and several go through
			// ParallelMoveSide.
			if (AllElem.Count == 1)
			{
				for (int i = 0; i < AllElem.Count; i++)
				{
					AllElem[i].MoveSide(pos1, pos2);
				}
			}
			else
			{
				ParallelMoveSide(pos1, pos2);
			}
		}

		/**@ingroup Group21DB */
		/*! @brief		全要素の回転移動を行います
		 *	@param[in]	pos1					移動開始点
		 *	@param[in]	pos2					移動先点
		 *	@return		なし
		 *	@note		要素を移動させる
		 ******************************************/
		public void ParallelMoveSide(BasePoint pos1, BasePoint pos2)
		{
			// Same scheme as ParallelMoveVertex, except that the hit test uses Coord.GetSideType
			// with both pos1 and pos2, and each element applies MoveSideGroup.
			int indx = -1;
			double minX = double.MaxValue, minY = double.MaxValue;
			double maxX = double.MinValue, maxY = double.MinValue;
			double x1, y1, x2, y2;

			for (int i = 0; i < AllElem.Count; i++)
			{
				var clsPts = AllElem[i].GetRectArea();
				x1 = clsPts.point1.X;
				y1 = clsPts.point1.Y;
				x2 = clsPts.point2.X;
				y2 = clsPts.point2.Y;
				Coord.CorrectRectangle(ref x1, ref y1, ref x2, ref y2);
				if (indx < 0)
				{
					if (Coord.GetSideType(new List<BasePoint>() {
									new BasePoint(x1, y1),
									new BasePoint(x1, y2),
									new BasePoint(x2, y2),
									new BasePoint(x2, y1),
								},
						new DispPoint(pos1.X, pos1.Y), new SnapPoint(pos2.X, pos2.Y)) >= 0)
					{
						indx = i;
					}
				}
				if (minX > x1)
				{
					minX = x1;
				}
				if (minY > y1)
				{
					minY = y1;
				}
				if (maxX < x2)
				{
					maxX = x2;
				}
				if (maxY < y2)
				{
					maxY = y2;
				}
			}
			if (indx < 0)
			{
				return;
			}

			double vectX = 0, vectY = 0;
			int vtype = AllElem[indx].GetSideType(pos1, pos2, ref vectX, ref vectY);
			for (int i = 0; i < AllElem.Count; i++)
			{
				AllElem[i].MoveSideGroup(vectX, vectY, vtype, minX, minY, maxX, maxY);
			}
		}

		/**@ingroup Group21DB */
		/*! @brief		全要素の移動を行います
		 *	@param[in]	dVectX					X座標の移動量
		 *	@param[in]	dVectY					Y座標の移動量
		 *	@return		なし
		 *	@note		要素を移動させる
		 ******************************************/
		public void SelectAllMove(double dVectX, double dVectY)
		{
			// Each selected element is cleared, moved and redrawn with DragDisp in turn.
			for (int i = 0; i < SelectElem.Count; i++)
			{
				SelectElem[i].UnDisp();
				SelectElem[i].Move(dVectX, dVectY);
				SelectElem[i].DragDisp();
			}
		}

		/**@ingroup Group21DB */
		/*! @brief		全要素の移動を行います（ポイント版）
		 *	@param[in]	from					移動開始点
		 *	@param[in]	to						移動先点
		 *	@return		なし
		 *	@note		要素を移動させる
		 ******************************************/
		public void SelectAllMove(BasePoint from, BasePoint to)
		{
			for (int i = 0; i < SelectElem.Count; i++)
			{
				SelectElem[i].UnDisp();
				SelectElem[i].Move(from, to);
				SelectElem[i].DragDisp();
			}
		}

		/**@ingroup Group21DB */
		/*! @brief		全要素の始終点移動を行います
		 *	@param[in]	pos1					移動開始点
		 *	@param[in]	pos2					移動先点
		 *	@return		なし
		 *	@note		要素を移動させる
		 ******************************************/
		public void SelectAllMoveVertex(BasePoint pos1, BasePoint pos2)
		{
			// Unlike AllMoveVertex, no shared bounding box is used: each selected element receives
			// pos1 and pos2 on its own.
			for (int i = 0; i < SelectElem.Count; i++)
			{
				SelectElem[i].UnDisp();
				SelectElem[i].MoveVertex(pos1, pos2);
				SelectElem[i].DragDisp();
			}
		}

		/**@ingroup Group21DB */
		/*! @brief		全要素を回転移動を行います
		 *	@param[in]	pos1					移動開始点
		 *	@param[in]	pos2					移動先点
		 *	@return		なし
		 *	@note		要素を移動させる
		 ******************************************/
		public void SelectAllMoveSide(BasePoint pos1, BasePoint pos2)
		{
			// Like SelectAllMoveVertex, each selected element handles pos1 and pos2 by itself,
			// without a shared box.
			for (int i = 0; i < SelectElem.Count; i++)
			{
				SelectElem[i].UnDisp();
				SelectElem[i].MoveSide(pos1, pos2);
				SelectElem[i].DragDisp();
			}
		}

		/**@ingroup Group21DB */
		/*! @brief		データファイル 要素情報の読み込み処理を行います
		 *	@param		なし
		 *	@return		処理結果(true/false)
		 ******************************************/
		public bool LoadVersion(System.IO.StreamReader reader)
		{
			// Reads the first line and keeps field 0 as the magic string. Every later loader
			// branches on that string, so this step must run first. The method returns true
			// unconditionally, and parse problems surface as exceptions for the caller's catch.
			Common.FileReadLine clsFileReadLine = new Common.FileReadLine();

			string[] strBuf = clsFileReadLine.GetReadLine(reader, ',');
			clsFileHeaderStr.sMagicno = strBuf[0];

			return (true);
		}

		/**@ingroup Group21DB */
		/*! @brief		データファイル 要素情報の書き込み処理を行います
		 *	@param		なし
		 *	@return		処理結果(true/false)
		 ******************************************/
		public bool SaveVersion(System.IO.StreamWriter writer)
		{
			// The magic string is written as a bare first line, which LoadVersion reads back;
			// files written here therefore take the MIZ02.02 branches when loaded.
			writer.WriteLine("MIZ02.02");
			string szComment = string.Format("# Calsarix Data File - {0}", "MIZ02.02");
			writer.WriteLine(szComment);

			// The first comment line is always written; the second one only when
			// FileSave.IsCommentWrite allows comments.
			Common.FileSave clsFileSave = new Common.FileSave();
			if (clsFileSave.IsCommentWrite() == true)
			{
				szComment = string.Format("# Calsarixデータファイル - {0}", "MIZ02.02");
				writer.WriteLine(szComment);
			}

			return (true);
		}

		/**@ingroup Group21DB */
		/*! @brief		データファイル Header情報の読み込み処理を行います
		 *	@param		なし
		 *	@return		処理結果(true/false)
		 ******************************************/
		public bool LoadHeder1(System.IO.StreamReader reader)
		{
			Common.FileReadLine clsFileReadLine = new Common.FileReadLine();

			string[] strBuf = clsFileReadLine.GetReadLine(reader, ',');
			// Grouping kind, element count and group count. iNum sets how many element records
			// LoadElement reads, so a wrong value shifts every section that follows.
			clsFileHeaderStr.iKind = int.Parse(strBuf[0]);
			clsFileHeaderStr.iNum = int.Parse(strBuf[1]);
			clsFileHeaderStr.iGnum = int.Parse(strBuf[2]);

			return (true);
		}

		/**@ingroup Group21DB */
		/*! @brief		データファイル Header情報の書き込み処理を行います
		 *	@param		なし
		 *	@return		処理結果(true/false)
		 ******************************************/
		public bool SaveHeder1(System.IO.StreamWriter writer)
		{
			Common.FileSave clsFileSave = new Common.FileSave();
			if (clsFileSave.IsCommentWrite() == true)
			{
				writer.WriteLine("#  Header部:グループ化種別,要素数,グループ要素数");
			}
			int nCount = 0;
			int nGrpCount = 0;
			// Counts flattened leaves, the same list SaveElement writes, so the stored count
			// matches the records that follow.
			nCount = GetThisElemToElemList(AllElem).Count;
			clsFileHeaderStr.iNum = nCount;

			// The group count includes nested groups (multiGroup true), matching the one record
			// per group that SaveGroup writes.
			nGrpCount = GetGroupElem(true).Count;
			clsFileHeaderStr.iGnum = nGrpCount;

			// iKind is written back unchanged from whatever was loaded or set before.
			writer.WriteLine("{0},{1},{2}", clsFileHeaderStr.iKind, nCount, nGrpCount);

			return (true);
		}

		/**@ingroup Group21DB */
		/*! @brief		データファイル Header情報の読み込み処理を行います
		 *	@param		なし
		 *	@return		処理結果(true/false)
		 ******************************************/
		public bool LoadHeder2(System.IO.StreamReader reader)
		{
			Common.FileReadLine clsFileReadLine = new Common.FileReadLine();

			string[] strBuf = clsFileReadLine.GetReadLine(reader, ',');
			// Bounding box as written by SaveHeder2; it is parsed as integers, which the F0 format
			// there provides.
			clsFileHeaderStr.iMinX = int.Parse(strBuf[0]);
			clsFileHeaderStr.iMinY = int.Parse(strBuf[1]);
			clsFileHeaderStr.iMaxX = int.Parse(strBuf[2]);
			clsFileHeaderStr.iMaxY = int.Parse(strBuf[3]);

			return (true);
		}

		/**@ingroup Group21DB */
		/*! @brief		データファイル Header情報の書き込み処理を行います
		 *	@param		なし
		 *	@return		処理結果(true/false)
		 ******************************************/
		public bool SaveHeder2(System.IO.StreamWriter writer)
		{
			Common.FileSave clsFileSave = new Common.FileSave();
			if (clsFileSave.IsCommentWrite() == true)
			{
				writer.WriteLine("#  Header部:minmax矩形 min-X,min-Y,max-X,max-Y");
			}
			double x1 = 0, y1 = 0, x2 = 0, y2 = 0;
			// The box is taken in model coordinates (dispCoord false), passed through
			// CorrectRectangle and written rounded to whole numbers; for example, 12.6 and -3.4
			// are written as 13 and -3.
			GetDispRectArea(out x1, out y1, out x2, out y2, false);
			Coord.CorrectRectangle(ref x1, ref y1, ref x2, ref y2);
			writer.WriteLine("{0:F0},{1:F0},{2:F0},{3:F0}", x1, y1, x2, y2);

			return (true);
		}

		/**@ingroup Group21DB */
		/*! @brief		データファイル 方位情報の読み込み処理を行います
		 *	@param		なし
		 *	@return		処理結果(true/false)
		 ******************************************/
		public bool LoadDirection(System.IO.StreamReader reader)
		{
			// MAV01.00 files carry no direction line: nothing is read, fixed defaults are used,
			// and iSymbolSel is set to 2 for the two entries LoadAction creates.
			if (clsFileHeaderStr.sMagicno.CompareTo("MAV01.00") == 0)
			{
				clsFileHeaderStr.dDirectMarkRad = 0;
				clsFileHeaderStr.clsGroupSymAttr.iSymRelBasePosX = 0;
				clsFileHeaderStr.clsGroupSymAttr.iSymRelBasePosY = 0;
				clsFileHeaderStr.clsGroupSymAttr.iSymbolSel = 2;
				clsFileHeaderStr.clsGroupSymAttr.iSymWallMode = 0;
			}
			else if (clsFileHeaderStr.sMagicno.CompareTo("MAV02.00") == 0 ||
					 clsFileHeaderStr.sMagicno.CompareTo("MAV03.00") == 0)
			{
				// MAV02.00 and MAV03.00 store the angle, scale and reverse attributes and the wall
				// mode in fields 0-3. iSymbolSel is set to 0 here and counted up by LoadAction as
				// it builds entries. Under LoadRomFile that 0 sends control to LoadWallColor,
				// which reads nothing for these magic strings.
				Common.FileReadLine clsFileReadLine = new Common.FileReadLine();
				string[] strBuf = clsFileReadLine.GetReadLine(reader, ',');

				clsFileHeaderStr.dDirectMarkRad = 0;
				clsFileHeaderStr.clsGroupSymAttr.iSymRelBasePosX = 0;
				clsFileHeaderStr.clsGroupSymAttr.iSymRelBasePosY = 0;
				clsFileHeaderStr.clsGroupSymAttr.iSymbolSel = 0;
				clsFileHeaderStr.clsGroupSymAttr.iSymWallMode = int.Parse(strBuf[3]);
				clsFileHeaderStr.clsGroupSymAttr.iAngleAttribute = int.Parse(strBuf[0]);
				clsFileHeaderStr.clsGroupSymAttr.iScaleAttribute = int.Parse(strBuf[1]);
				clsFileHeaderStr.clsGroupSymAttr.iReverseAttribute = int.Parse(strBuf[2]);
			}
			else
			{
				// Any other magic string uses the current layout: angle, two position fields,
				// symbol entry count and wall mode, in the order SaveDirection writes them.
				Common.FileReadLine clsFileReadLine = new Common.FileReadLine();

				string[] strBuf = clsFileReadLine.GetReadLine(reader, ',');
				clsFileHeaderStr.dDirectMarkRad = double.Parse(strBuf[0]);
				clsFileHeaderStr.clsGroupSymAttr.iSymRelBasePosX = int.Parse(strBuf[1]);
				clsFileHeaderStr.clsGroupSymAttr.iSymRelBasePosY = int.Parse(strBuf[2]);
				clsFileHeaderStr.clsGroupSymAttr.iSymbolSel = int.Parse(strBuf[3]);
				clsFileHeaderStr.clsGroupSymAttr.iSymWallMode = int.Parse(strBuf[4]);
			}
			BaseMath clsMath = new BaseMath();
			// The angle is normalised with MfNormDeg in every branch, including the zero defaults.
			clsFileHeaderStr.dDirectMarkRad = clsMath.MfNormDeg(clsFileHeaderStr.dDirectMarkRad);

			return (true);
		}

		/**@ingroup Group21DB */
		/*! @brief		データファイル 方位情報の書き込み処理を行います
		 *	@param		writer, mode
		 *	@return		処理結果(true/false)
		 ******************************************/
		public bool SaveDirection(System.IO.StreamWriter writer, bool mode = false)
		{
			Common.FileSave clsFileSave = new Common.FileSave();
			if (clsFileSave.IsCommentWrite() == true)
			{
				writer.WriteLine("#  方位記号角度, 相対基準点X,Y, 指示点数, 吸着属性(1:壁芯, 2:壁縁/10,20,30,40でスナップ)");
			}

			if (mode == false)
			{
				// Mode false (the LoadRomFile format) writes 0 for the symbol count and wall mode,
				// so a reload skips LoadAction and reads the wall colour line instead. Mode true
				// (the dat format) keeps iSymbolSel, so that many action lines must follow.
				writer.WriteLine("{0:F6},{1:F0},{2:F0},{3:F0},{4:F0}", clsFileHeaderStr.dDirectMarkRad, 0, 0, 0, 0);
			}
			else
			{
				writer.WriteLine("{0:F6},{1:F0},{2:F0},{3:F0},{4:F0}",
					clsFileHeaderStr.dDirectMarkRad,
					0,
					0,
					clsFileHeaderStr.clsGroupSymAttr.iSymbolSel,
					clsFileHeaderStr.clsGroupSymAttr.iSymWallMode);
			}

			// The current selection is cleared after writing, so saving a file also empties
			// SelectElem.
			SelectElem.Clear();

			return (true);
		}

		/**@ingroup Group21DB */
		/*! @brief		データファイル 壁色情報の読み込み処理を行います
		 *	@param		なし
		 *	@return		処理結果(true/false)
		 ******************************************/
		public bool LoadWallColor(System.IO.StreamReader reader)
		{
			string strMagicno = clsFileHeaderStr.sMagicno;
			// Only MIZ02.00, MIZ02.01 and MIZ02.02 files carry this line; for other magic strings
			// nothing is read.
			if (strMagicno == "MIZ02.00" || strMagicno == "MIZ02.01" || strMagicno == "MIZ02.02")
			{
				//ロードする
				Common.FileReadLine clsFileReadLine = new Common.FileReadLine();

				string[] strBuf = clsFileReadLine.GetReadLine(reader, ',');
				int nWallLineColor = int.Parse(strBuf[0]);
				// The value is written to configuration, applied to PaletteManager and saved at
				// once, so loading a file also changes the persisted partition-wall colour.
				Common.XmlInstance.XmlConfig.SetDatumDecimal("WALL", "WallLineColorPartitionWall", nWallLineColor, "");
				Common.PaletteManager.WallLineColor_PartitionWall = nWallLineColor;
				Common.XmlInstance.XmlConfig.SaveSettings("");
			}

			return (true);
		}

		/**@ingroup Group21DB */
		/*! @brief		データファイル 壁色情報の書き込み処理を行います
		 *	@param		なし
		 *	@return		処理結果(true/false)
		 ******************************************/
		public bool SaveWallColor(System.IO.StreamWriter writer)
		{
			Common.FileSave clsFileSave = new Common.FileSave();
			if (clsFileSave.IsCommentWrite() == true)
			{
				writer.WriteLine("#  壁色設定, ");
			}
			// Writes the current global partition-wall colour from PaletteManager, not a value
			// stored with the drawing.
			int nColor = Common.PaletteManager.WallLineColor_PartitionWall;
			writer.WriteLine("{0}", nColor);

			return (true);
		}

		/**@ingroup Group21DB */
		/*! @brief		データファイル アクション情報の読み込み処理を行います
		 *	@param		なし
		 *	@return		処理結果(true/false)
		 ******************************************/
		public bool LoadAction(System.IO.StreamReader reader)
		{
			// Read before any branch, but used only by the last branch: it is the entry count
			// LoadDirection read from the file.
			int nSymbolSel = clsFileHeaderStr.clsGroupSymAttr.iSymbolSel;
			// MAV01.00 gets two fixed entries, matching the iSymbolSel of 2 set by LoadDirection.
			if (clsFileHeaderStr.sMagicno.CompareTo("MAV01.00") == 0)
			{
				for (int i = 0; i < 2; i++)
				{
					var clsSym = new Struct.SymInfo();
					if (i == 0)
					{
						clsSym.iRubDispMode = 2;
						clsSym.iActionMode = 1;	// アクション＝連続
						clsSym.iScaleAttr = 0;
						clsSym.iUTurnAttr = 0;
						clsSym.iLongDirectAttr = 0;
						clsSym.iMessageID = 1;
					}
					else
					{
						clsSym.iRubDispMode = 2;
						clsSym.iActionMode = 3;	// アクション＝単点
						clsSym.iScaleAttr = 0;
						clsSym.iUTurnAttr = 0;
						clsSym.iLongDirectAttr = 0;
						clsSym.iMessageID = 6;
					}
					// Entries are appended to lstSymIn, which is not cleared first.
					clsFileHeaderStr.clsGroupSymAttr.lstSymIn.Add(clsSym);
				}
			}
			else
				if (clsFileHeaderStr.sMagicno.CompareTo("MAV02.00") == 0 ||
					 clsFileHeaderStr.sMagicno.CompareTo("MAV03.00") == 0)
			{
				// For MAV02.00 and MAV03.00, entries are derived from the three attributes
				// LoadDirection read. iSymbolSel starts at 0 and is incremented once per entry, so
				// it ends equal to the number of entries added. Example: angle 1, scale 1, reverse
				// 1 and wall mode 1 give entry 1, entry 2 with display mode 3, action 5 and scale
				// attribute 1, and the reverse entry with u-turn 7, so iSymbolSel becomes 3.
				int nAngleAttribute = clsFileHeaderStr.clsGroupSymAttr.iAngleAttribute;
				int nScaleAttribute = clsFileHeaderStr.clsGroupSymAttr.iScaleAttribute;
				int nReverseAttribute = clsFileHeaderStr.clsGroupSymAttr.iReverseAttribute;

				#region //ロード時に個別に処理仕分け

				#region 図記号情報1
				// Entry 1 is the same for every attribute combination.
				Struct.SymInfo clsSymInfo1 = new Struct.SymInfo();
				clsFileHeaderStr.clsGroupSymAttr.iSymbolSel++;
				//表示属性
				clsSymInfo1.iRubDispMode = 2;
				//アクション
				clsSymInfo1.iActionMode = 1;		// 連続
				//スケール属性
				clsSymInfo1.iScaleAttr = 0;
				//反転属性
				clsSymInfo1.iUTurnAttr = 0;
				//長手方向属性
				clsSymInfo1.iLongDirectAttr = 0;
				//メッセージＩＤ
				clsSymInfo1.iMessageID = 1;
				//格納
				clsFileHeaderStr.clsGroupSymAttr.lstSymIn.Add(clsSymInfo1);
				#endregion

				#region 図記号情報2
				Struct.SymInfo clsSymInfo2 = new Struct.SymInfo();
				clsFileHeaderStr.clsGroupSymAttr.iSymbolSel++;

				// With angle 0 and a scale other than 3, entry 2 is a two-point entry whose scale
				// attribute follows the scale value: 1 gives 1, 2 gives 7, and 0 leaves it
				// unassigned.
				if (nAngleAttribute == 0 && nScaleAttribute != 3)
				{
					//表示属性
					clsSymInfo2.iRubDispMode = 2;
					//アクション
					clsSymInfo2.iActionMode = 2;		// ２点
					//スケール属性
					{
						switch (nScaleAttribute)
						{
							case 1:
								clsSymInfo2.iScaleAttr = 1;	// |<->|
								break;
							case 2:
								clsSymInfo2.iScaleAttr = 7;	// <-|-->
								break;
						}
					}
					//反転属性
					clsSymInfo2.iUTurnAttr = 0;

					//長手方向属性
					clsSymInfo2.iLongDirectAttr = 0;
					//メッセージＩＤ
					clsSymInfo2.iMessageID = 5;
				}
				else
					if (nAngleAttribute == 1 && nScaleAttribute != 3)
				{
					//表示属性
					//アクション
					switch (nScaleAttribute)
					{
						// 2点指示
						case 0:
							// With angle 1 and scale 0, entry 2 is a single-point entry with scale
							// attribute 0.
							clsSymInfo2.iRubDispMode = 2;
							clsSymInfo2.iActionMode = 3;	// 単点
							clsSymInfo2.iScaleAttr = 0;
							break;
						// X軸スケール  3点指示
						case 1:
							{
								// Wall mode 1 gives display mode 3, wall modes 0 and 2 give 2, and
								// any other wall mode leaves the display mode unassigned.
								int nWallMode = clsFileHeaderStr.clsGroupSymAttr.iSymWallMode;
								switch (nWallMode)
								{
									//描画:しない 
									case 1:
										clsSymInfo2.iRubDispMode = 3;
										break;
									//描画:先行 
									case 0:
									//描画:アクション前
									case 2:
										clsSymInfo2.iRubDispMode = 2;	// 通常
										break;
								}
								clsSymInfo2.iActionMode = 5;	// ３点自由
								clsSymInfo2.iScaleAttr = 1;     // |<->|
							}
							break;
						// X、Y軸スケール 4点指示
						case 2:
							{
								int nWallMode = clsFileHeaderStr.clsGroupSymAttr.iSymWallMode;
								switch (nWallMode)
								{
									//描画:しない 
									case 1:
										clsSymInfo2.iRubDispMode = 3;
										break;
									//描画:先行 
									case 0:
									//描画:アクション前
									case 2:
										clsSymInfo2.iRubDispMode = 2;	// 通常
										break;
								}
								clsSymInfo2.iActionMode = 5;	// ３点自由
								clsSymInfo2.iScaleAttr = 7;     // <-|-->
							}
							break;
					}
					//反転属性
					clsSymInfo2.iUTurnAttr = 0;
					//長手方向属性
					clsSymInfo2.iLongDirectAttr = 0;
					//メッセージＩＤ
					clsSymInfo2.iMessageID = 6;
				}
				else
					if (nScaleAttribute == 3)
				{
					// Scale 3 takes this branch for any angle: entry 2 becomes a three-point
					// entry, and a two-point entry with scale attribute 2 follows below. An angle
					// other than 0 or 1 with a scale other than 3 matches no branch, so entry 2 is
					// added with nothing assigned.
					clsSymInfo2.iRubDispMode = 2;    //     通常
					clsSymInfo2.iActionMode = 5;     // ３点自由
					clsSymInfo2.iScaleAttr = 1;     // |<->|
					clsSymInfo2.iUTurnAttr = 0;     //     なし
					clsSymInfo2.iLongDirectAttr = 0;     //     なし
					clsSymInfo2.iMessageID = 6;
				}
				//格納
				clsFileHeaderStr.clsGroupSymAttr.lstSymIn.Add(clsSymInfo2);
				#endregion

				if (nScaleAttribute == 3)
				{
					#region 図記号情報3
					Struct.SymInfo clsSymInfo3 = new Struct.SymInfo();
					clsFileHeaderStr.clsGroupSymAttr.iSymbolSel++;
					//表示属性
					clsSymInfo3.iRubDispMode = 2;
					//アクション
					clsSymInfo3.iActionMode = 2;		// ２点
					//スケール属性
					{
						clsSymInfo3.iScaleAttr = 2;
					}
					//反転属性
					clsSymInfo3.iUTurnAttr = 0;
					//長手方向属性
					clsSymInfo3.iLongDirectAttr = 0;
					//メッセージＩＤ
					clsSymInfo3.iMessageID = 6;
					//格納
					clsFileHeaderStr.clsGroupSymAttr.lstSymIn.Add(clsSymInfo3);
					#endregion
				}
				// Reverse 1 adds a final entry with display mode 4 and action mode 4. Its u-turn
				// attribute is 7 for scales 0-2, 15 for scale 3, and unassigned for any other
				// scale.
				if (nReverseAttribute == 1)
				{
					#region 図記号情報（マークの点対象化）
					Struct.SymInfo clsSymInfo4 = new Struct.SymInfo();
					clsFileHeaderStr.clsGroupSymAttr.iSymbolSel++;
					//表示属性
					clsSymInfo4.iRubDispMode = 4;
					//アクション
					clsSymInfo4.iActionMode = 4;		// 点対象用
					//スケール属性
					{
						clsSymInfo4.iScaleAttr = 0;
					}
					//反転属性
					switch (nScaleAttribute)
					{
						case 0:
						case 1:
						case 2:
							clsSymInfo4.iUTurnAttr = 7;
							break;
						case 3:
							clsSymInfo4.iUTurnAttr = 15;
							break;
					}
					//長手方向属性
					clsSymInfo4.iLongDirectAttr = 0;
					//メッセージＩＤ
					clsSymInfo4.iMessageID = 7;
					//格納
					clsFileHeaderStr.clsGroupSymAttr.lstSymIn.Add(clsSymInfo4);
					#endregion
				}
				#endregion
			}
			else
			{
				// Current layout: reads exactly nSymbolSel lines of six integers each; a short
				// line or non-numeric text throws out to the caller's catch.
				for (int i = 0; i < nSymbolSel; i++)
				{
					Common.FileReadLine clsFileReadLine = new Common.FileReadLine();

					var strBuf = clsFileReadLine.GetReadLine(reader, ',');
					var clsSymInfo = new Struct.SymInfo();

					//表示属性
					clsSymInfo.iRubDispMode = int.Parse(strBuf[0]);
					//アクション
					clsSymInfo.iActionMode = int.Parse(strBuf[1]);
					//スケール属性
					clsSymInfo.iScaleAttr = int.Parse(strBuf[2]);
					//反転属性
					clsSymInfo.iUTurnAttr = int.Parse(strBuf[3]);
					//長手方向属性
					clsSymInfo.iLongDirectAttr = int.Parse(strBuf[4]);
					//メッセージＩＤ
					clsSymInfo.iMessageID = int.Parse(strBuf[5]);

					clsFileHeaderStr.clsGroupSymAttr.lstSymIn.Add(clsSymInfo);
				}
			}

			return (true);
		}

		/**@ingroup Group21DB */
		/*! @brief		データファイル アクション情報の書き込み処理を行います
		 *	@param		なし
		 *	@return		処理結果(true/false)
		 ******************************************/
		public bool SaveAction(System.IO.StreamWriter writer)
		{
			// Writes the first iSymbolSel entries of lstSymIn between two separator lines.
			// iSymbolSel must not exceed lstSymIn.Count, or the indexing throws and the caller
			// reports a write error.
			int nSymbolSel = clsFileHeaderStr.clsGroupSymAttr.iSymbolSel;

			writer.WriteLine("####################");
			for (int i = 0; i < nSymbolSel; i++)
			{
				Common.FileSave clsFileSave = new Common.FileSave();
				if (clsFileSave.IsCommentWrite() == true)
				{
					writer.WriteLine("#  表示属性, アクション, スケール属性, 反転属性, 長手方向属性, メッセージＩＤ");
				}
				writer.WriteLine("{0:D0},{1:D0},{2:D0},{3:D0},{4:D0},{5:D0}",
					clsFileHeaderStr.clsGroupSymAttr.lstSymIn[i].iRubDispMode,		// 表示属性
					clsFileHeaderStr.clsGroupSymAttr.lstSymIn[i].iActionMode,		// アクション
					clsFileHeaderStr.clsGroupSymAttr.lstSymIn[i].iScaleAttr,		// スケール属性
					clsFileHeaderStr.clsGroupSymAttr.lstSymIn[i].iUTurnAttr,		// 反転属性
					clsFileHeaderStr.clsGroupSymAttr.lstSymIn[i].iLongDirectAttr,	// 長手方向属性
					clsFileHeaderStr.clsGroupSymAttr.lstSymIn[i].iMessageID			// メッセージＩＤ
					);
			}
			writer.WriteLine("####################");
			return (true);
		}

		/**@ingroup Group21DB */
		/*! @brief		データファイル 要素情報の読み込み処理を行います
		 *	@param		reader					FileReader
		 *	@param		wreadElemIDList			読み込んだ要素の要素番号リスト
		 *	@return		処理結果(true/false)
		 ******************************************/
		public bool LoadElement(System.IO.StreamReader reader, ref List<int> wreadElemIDList)
		{
			Common.FileReadLine clsFileReadLine = new Common.FileReadLine();
			bool bCheck = true;

			int nAbnomalElems = 0;

			try
			{
				// Reads exactly iNum element records. Each record starts with the ElemID, line
				// type, colour and width, and the element's own Load reads whatever follows.
				int nCount = clsFileHeaderStr.iNum;
				for (int count = 0; count < nCount; count++)
				{
					string[] strBuf = clsFileReadLine.GetReadLine(reader, ',');
					var cFac = new BaseFactory();
					// The factory builds the concrete element type from the ElemID, and the same
					// value is then stored on the element.
					BaseElement clsBaseElem = cFac.CreateElement(int.Parse(strBuf[0]));

					// The element is given the file's magic string before its Load runs.
					clsBaseElem.VersionString = clsFileHeaderStr.sMagicno;
					clsBaseElem.ElemID = int.Parse(strBuf[0]);
					clsBaseElem.LineType = int.Parse(strBuf[1]);
					clsBaseElem.LineColor = int.Parse(strBuf[2]);
					clsBaseElem.LineWidth = int.Parse(strBuf[3]);
					// One slot is added per record whether it loads or not: the new ElemNo on
					// success, -1 on failure. This keeps positions aligned with file order, so
					// LoadGroup can map stored indices back to elements; records A, B, C with B
					// failing give [ElemNo of A, -1, ElemNo of C].
					if (clsBaseElem.Load(ref reader) == true)
					{
						AddDB(clsBaseElem);
						wreadElemIDList.Add(clsBaseElem.ElemNo);
					}
					else
					{
						nAbnomalElems++;
						wreadElemIDList.Add(-1);
					}
				}
			}
			catch
			{
				// Any exception, such as a non-numeric field, stops reading and makes the method
				// return false; the count of failed records so far is still reported below.
				bCheck = false;
			}

			if (nAbnomalElems > 0)
			{
				// Failed records only produce a log entry and an information box; by themselves
				// they do not make the load fail.
				string message = String.Format("{0}個の不正要素を削除しました。\n読み込み処理は継続します。", nAbnomalElems);
				Log4net.ErrorFormat("{0}: {1}", MethodBase.GetCurrentMethod().Name, message);
				MessageBox.Show(message, "LoadRomFile", MessageBoxButton.OK, MessageBoxImage.Asterisk);
			}

			return (bCheck);
		}

		/**@ingroup Group21DB */
		/*! @brief		データファイル 要素情報の書き込み処理を行います
		 *	@param		なし
		 *	@return		処理結果(true/false)
		 ******************************************/
		public bool SaveElement(System.IO.StreamWriter writer, ref List<int> readElemIDList)
		{
			// Flattened leaves in ascending ElemNo. Each is stamped with the current magic string
			// before Save, so every record is written in the current format.
			List<BaseElement> lstElemList = GetThisElemToElemList(AllElem);

			for (int count = 0; count < lstElemList.Count; count++)
			{
				BaseElement clsBaseElem = lstElemList[count];
				clsBaseElem.VersionString = "MIZ02.02";
				if (clsBaseElem.Save(writer) == false)
				{
					// Stops at the first element that fails to save; records already written stay
					// in the stream.
					return (false);
				}
				// Positions in readElemIDList mirror the order of the records written, and
				// SaveGroup's member indices refer to these positions.
				readElemIDList.Add(clsBaseElem.ElemNo);
			}

			return (true);
		}

		/**@ingroup Group21DB */
		/*! @brief		データファイル グループ情報の読み込み処理を行います
		 *	@param		なし
		 *	@return		処理結果(true/false)
		 ******************************************/
		public bool LoadGroup(System.IO.StreamReader reader, ref List<int> readElemIDList)
		{
			string strLine = "";

			List<BaseElement> delElemList = new List<BaseElement>();

			bool bSwitch = true;
			Common.FileReadLine clsFileReadLine = new Common.FileReadLine();

			// Consumes every remaining line until the reader returns null. Lines alternate between
			// a group header and one or more member lines, and bSwitch records which kind is
			// expected next.
			while ((strLine = clsFileReadLine.GetReadLineSub(reader)) != null)
			{
				string[] strBuf = strLine.Split(','); // CSVファイルを読む
				if (bSwitch == true)
				{
					bSwitch = false;
					// Header fields: member count, DataKind, group name and work. The listed
					// formats append two integers, two scales and an angle, which fall back to 0,
					// 0, 1, 1 and 1 when a field does not parse.
					clsGroup.num = Int32.Parse(strBuf[0]);
					clsGroup.kind = Int32.Parse(strBuf[1]);
					clsGroup.symbolName = strBuf[2];
					clsGroup.work = Int32.Parse(strBuf[3]);
					if (clsFileHeaderStr.sMagicno.CompareTo("MAV05.00") == 0 ||
						clsFileHeaderStr.sMagicno.CompareTo("MIZ01.00") == 0 ||
						clsFileHeaderStr.sMagicno.CompareTo("MIZ02.00") == 0 || 
						clsFileHeaderStr.sMagicno.CompareTo("MIZ02.01") == 0 || 
						clsFileHeaderStr.sMagicno.CompareTo("MIZ02.02") == 0)
					{
						int val = 0;
						double dTmp = 0;
						if (int.TryParse(strBuf[4], out val))
						{
							clsGroup.org1 = val;
						}
						else
						{
							clsGroup.org1 = 0;
						}
						if (int.TryParse(strBuf[5], out val))
						{
							clsGroup.org2 = val;
						}
						else
						{
							clsGroup.org2 = 0;
						}
						if (double.TryParse(strBuf[6], out dTmp))
						{
							clsGroup.symScaleX = dTmp;
						}
						else
						{
							clsGroup.symScaleX = 1;
						}
						if (double.TryParse(strBuf[7], out dTmp))
						{
							clsGroup.symScaleY = dTmp;
						}
						else
						{
							clsGroup.symScaleY = 1;
						}
						if (double.TryParse(strBuf[8], out dTmp))
						{
							clsGroup.symPlaceRad = dTmp;
						}
						else
						{
							clsGroup.symPlaceRad = 1;
						}
					}
				}
				else
				{
					bSwitch = true;
					// Member lines: the group is built from indices until num of them have been
					// seen, reading further lines as needed.
					BaseGroup clsBaseGroup = new BaseGroup();
					clsBaseGroup.DataKind = clsGroup.kind;
					clsBaseGroup.GroupName = clsGroup.symbolName;

					bool bFlg = true;
					int nCount = 0;

					do
					{
						strBuf = strLine.Split(','); // CSVファイルを読む
						for (int i = 0; i < strBuf.Length; i++)
						{
							// Empty fields, such as the trailing comma SaveGroup leaves on a
							// partial last line, are skipped and not counted.
							if (strBuf[i].ToString().CompareTo("") != 0)
							{
								int nIndex;
								if (clsFileHeaderStr.sMagicno.CompareTo("MAV05.00") == 0 ||
									clsFileHeaderStr.sMagicno.CompareTo("MIZ01.00") == 0 ||
									clsFileHeaderStr.sMagicno.CompareTo("MIZ02.00") == 0 ||
									clsFileHeaderStr.sMagicno.CompareTo("MIZ02.01") == 0 ||
									clsFileHeaderStr.sMagicno.CompareTo("MIZ02.02") == 0)
								{
									// The listed formats store zero-based positions into
									// readElemIDList.
									nIndex = Int32.Parse((string)strBuf.GetValue(i));
								}
								else
								{
									// Formats not listed above: a line whose first field is 0 is
									// read as zero-based; otherwise every index on that line is
									// one-based and reduced by 1, so "3,4,5" maps to positions 2,
									// 3 and 4.
									if (Int32.Parse((string)strBuf.GetValue(0)) == 0)
									{
										nIndex = Int32.Parse((string)strBuf.GetValue(i));
									}
									else
									{
										nIndex = Int32.Parse((string)strBuf.GetValue(i)) - 1;
									}
								}
								// The member is replaced by its current top-level parent, so a
								// group built from an earlier record becomes the member as a
								// whole. A slot holding -1 finds no element unless one has ElemNo
								// -1; nothing is added then, but the index still counts toward
								// num.
								int nElemNo = readElemIDList[nIndex];
								BaseElement clsElem = GetElemToElemNo(nElemNo);
								BaseElement clsParentElem = GetParentElem(clsElem);
								if (clsParentElem != null)
								{
									// Remove before Add keeps each parent only once in primList
									// and delElemList, even when several indices resolve to the
									// same parent, and moves it to the end of both lists.
									clsBaseGroup.primList.Remove(clsParentElem);
									delElemList.Remove(clsParentElem);
									clsBaseGroup.primList.Add(clsParentElem);
									delElemList.Add(clsParentElem);
								}
								nCount++;
							}
						}
						// A header count larger than the indices present keeps reading lines, and
						// reaching the end of input shows an error box.
						if (nCount < clsGroup.num)
						{
							strLine = clsFileReadLine.GetReadLineSub(reader);

							if (strLine == null)
							{
								MessageBox.Show("ReadGroup::読み込みエラー");
							}
						}
						else
						{
							bFlg = false; //while文用
						}
					} while(bFlg);
					// The group is added first, and DelElem is then called for each member
					// collected from this group's lines.
					AddDB(clsBaseGroup);
					for (int i = 0; i < delElemList.Count; i++)
					{
						DelElem(delElemList[i]);
					}
					delElemList.Clear();
				}
			}

			// Returns true; format errors surface as exceptions caught by the caller.
			return (true);
		}

		/**@ingroup Group21DB */
		/*! @brief		データファイル グループ情報の書き込み処理を行います
		 *	@param		なし
		 *	@return		処理結果(true/false)
		 ******************************************/
		public bool SaveGroup(System.IO.StreamWriter writer, List<int> writeElemIDList)
		{
			// Groups come in post-order, so a nested group is written before the group containing
			// it. LoadGroup therefore builds the inner group before it resolves the outer group's
			// members.
			List<BaseElement> lstGroupElemList = GetGroupElem(true);

			if (lstGroupElemList.Count > 0)
			{
				for (int i = 0; i < lstGroupElemList.Count; i++)
				{
					Common.FileSave clsFileSave = new Common.FileSave();
					if (clsFileSave.IsCommentWrite() == true)
					{
						writer.WriteLine("#  グループ:要素数,種別,シンボル名,work　次行以降に要素ID");
					}
					BaseGroup clsBaseGroup = (BaseGroup)lstGroupElemList[i];
					List<BaseElement> lstPrimList = clsBaseGroup.GetPrimList(true);
					// Header line: member count from GetPrimList(true), kind and name, then fixed
					// values 0, 0, 0 and three times 1.000000 for the work, integer, scale and
					// angle fields that LoadGroup parses.
					writer.WriteLine("{0},{1},{2},{3},{4},{5},{6:F6},{7:F6},{8:F6}",
						lstPrimList.Count,			//	グループ:要素数
						clsBaseGroup.DataKind,		//	グループ:種別
						clsBaseGroup.GroupName,		//	グループ:シンボル名
						0,							//	グループ:work
						0,							//
						0,							//
						1.0,						//
						1.0,						//
						1.0							//
						);

					string szWriteBuf = "";
					int nWriteCount = 0;
					for (int j = 0; j < lstPrimList.Count; j++)
					{
						// Only non-group members get an index: the member's position in
						// writeElemIDList, found by a linear search.
						if (lstPrimList[j].ElemID != (int)BaseDB.ElemID.ELEMENT_GROUP)
						{
							int nIndex = -1;
							for (int count = 0; count < writeElemIDList.Count; count++)
							{
								if (lstPrimList[j].ElemNo == writeElemIDList[count])
								{
									nIndex = count;
									break;
								}
							}
							if (nIndex == -1)
							{
								// A member that is not among the saved records aborts the group
								// section with false.
								return (false);
							}
							szWriteBuf += string.Format("{0},", nIndex);
							nWriteCount++;

							// Indices are written eight per line, and a full line has its trailing
							// comma trimmed. With 10 members the lines are "0,1,2,3,4,5,6,7" and
							// "8,9,"; LoadGroup skips the empty field after the last comma.
							if (nWriteCount % 8 == 0)
							{
								szWriteBuf = szWriteBuf.Substring(0, szWriteBuf.Length - 1);
								writer.WriteLine("{0}", szWriteBuf);
								szWriteBuf = "";
								nWriteCount = 0;
							}
						}
					}
					
					// 8個ごとに溢れたら出力はされているので残りを出力
					if (szWriteBuf.Length > 0)
					{
						writer.WriteLine("{0}", szWriteBuf);
					}
				}
			}

			return (true);
		}

		/**@ingroup Group21DB */
		/*! @brief		 ストリームから要素情報を読み込みます
		 *	@param		 fileStream				読み込み元ストリーム
		 *	@param		 encodeType				文字コード(0:UTF-8, 1:Shift_JIS)
		 *	@return		 正常終了(true)、異常終了(false)
		 ******************************************/
		public bool LoadRomFile(System.IO.Stream fileStream, int encodeType = 0)
		{
			Log4net.DebugFormat("{0}", MethodBase.GetCurrentMethod().Name);

			try
			{
				// encodeType 1 selects Shift_JIS; every other value keeps UTF-8.
				System.Text.Encoding enc = System.Text.Encoding.GetEncoding("utf-8");
				if (encodeType == 1)
				{
					enc = System.Text.Encoding.GetEncoding("shift_jis");
				}

				// The reader is not disposed in this method; the finally block closes the
				// underlying stream instead.
				System.IO.StreamReader reader = new System.IO.StreamReader(fileStream, enc);

				// バージョンのロード
				if (LoadVersion(reader) == false)
				{
					MessageBox.Show("LoadRomFile:バージョン情報：読み込みエラー", "LoadRomFile", MessageBoxButton.OK, MessageBoxImage.Hand);
					return (false);
				}
				// Headerのロード
				if (LoadHeder1(reader) == false)
				{
					MessageBox.Show("LoadRomFile:ヘッダー情報１：読み込みエラー", "LoadRomFile", MessageBoxButton.OK, MessageBoxImage.Hand);
					return (false);
				}
				// Headerのロード
				if (LoadHeder2(reader) == false)
				{
					MessageBox.Show("LoadRomFile:ヘッダー情報２：読み込みエラー", "LoadRomFile", MessageBoxButton.OK, MessageBoxImage.Hand);
					return (false);
				}
				// 方位記号記号のロード
				if (LoadDirection(reader) == false)
				{
					MessageBox.Show("LoadRomFile:方位情報：読み込みエラー", "LoadRomFile", MessageBoxButton.OK, MessageBoxImage.Hand);
					return (false);
				}
				// 図記号記号のロード
				if (clsFileHeaderStr.clsGroupSymAttr.iSymbolSel > 0)
				{
					// A positive symbol count means action lines follow the direction line;
					// otherwise the wall colour line follows, as SaveRomFile writes it.
					if (LoadAction(reader) == false)
					{
						// A LoadAction failure returns without a message box, unlike the other
						// steps.
						return (false);
					}
				}
				else
				{
					if (LoadWallColor(reader) == false)
					{
						MessageBox.Show("LoadRomFile:壁色：読み込みエラー", "LoadRomFile", MessageBoxButton.OK, MessageBoxImage.Hand);
						return (false);
					}
				}
				// One slot per element record position, consumed by LoadGroup to resolve member
				// indices.
				List<int> readElemIDList = new List<int>();
				// 要素情報のロード
				if (LoadElement(reader, ref readElemIDList) == false)
				{
					MessageBox.Show("LoadRomFile:要素情報：読み込みエラー", "LoadRomFile", MessageBoxButton.OK, MessageBoxImage.Hand);
					return (false);
				}
				// グループ情報のロード
				if (LoadGroup(reader, ref readElemIDList) == false)
				{
					MessageBox.Show("LoadRomFile:グループ情報：読み込みエラー", "LoadRomFile", MessageBoxButton.OK, MessageBoxImage.Hand);
					return (false);
				}

				// Wall kind remapping runs only after all load steps have succeeded.
				ConvertWallElement();
			}
			catch
			{
				// Any exception from the steps, such as a failed int.Parse, ends here with a
				// message box and false.
				MessageBox.Show("LoadRomFile::読み込みエラー", "LoadRomFile", MessageBoxButton.OK, MessageBoxImage.Hand);
				return (false);
			}
			finally
			{
				// Runs after success, failure and early returns alike: the stream is closed,
				// elements marked abnormal are removed, and the origin move and background image
				// mode are applied to whatever was loaded.
				fileStream.Close();
				//壊れた要素をはじく
				DelAbnormalElem();

				// The maintenance setting LoadMoveOriginPos equal to 1 shifts the loaded drawing
				// to the origin.
				if ((int)XmlInstance.XmlConfig.GetDatumDecimal("Maintenance", "LoadMoveOriginPos", 0) == 1)
				{
					MoveOriginPos();
				}

				// バックイメージ要素があったら座標参照モード→表示モードに変更
				if (GetElemToElemID((int)BaseDB.ElemID.ELEMENT_BKIMG, false, false, false).Count > 0)
				{
					// Any background image element switches background image show mode off.
					Common.CommonValue.m_bBackImageShowMode = false;
				}
			}
			return (true);
		}

		public void MoveOriginPos()
		{
			// Display position of the model origin (0,0).
			double x1 = Coord.ConvToDisplayX(0);
			double y1 = Coord.ConvToDisplayY(0);
			double x2 = 0;
			double y2 = 0;
			double tmp1 = 0, tmp2 = 0;
			// 描画要素をリストアップ
			GetDispRectArea(out x2, out y2, out tmp1, out tmp2, true);
			// Offset that moves the box's minimum-x, maximum-y corner onto the origin: an origin
			// at (100,500) and a box from (40,300) to (400,450) give a move of (60,50).
			x1 = x1 - x2;
			y1 = y1 - tmp2;
			foreach (var item in AllElem)
			{
				item.Move(x1, y1);
			}
		}

		/**@ingroup Group21DB */
		/*! @brief		壁要素の種別変換
		 *	@param		なし
		 *	@return		なし
		 ******************************************/
		public void ConvertWallElement()
		{
			// 壁切り替えOFFの場合はCONVERTを行わない。
			int accm = (int)XmlInstance.XmlConfig.GetDatumDecimal("Maintenance", "WallModeOff", 0);
			// The maintenance setting WallModeOff equal to 1 disables the remapping.
			if (accm == 1)
			{
				return;
			}

			// Only flattened leaves are remapped; group elements themselves keep their DataKind.
			List<BaseElement> wallList = GetThisElemToElemList(AllElem);

			foreach (BaseElement elem in wallList)
			{
				switch (elem.DataKind)
				{
					// The numeric codes in these cases are replaced with named kinds, and any
					// other DataKind is left as it is. For 0x19, both colour branches assign the
					// partition-wall kind.
					case 0x19:
						if (new ColorConvert().Colorref2Color(elem.LineColor) == Colors.White)
						{
							elem.DataKind = (int)BaseDB.DataKind.DATAKIND_PARTITION_WALL;
						}
						else
						{
							elem.DataKind = (int)BaseDB.DataKind.DATAKIND_PARTITION_WALL;
						}
						break;

					case 0x1f:
						elem.DataKind = (int)BaseDB.DataKind.DATAKIND_WIN_WALL;
						break;

					case 0x21:
						elem.DataKind = BaseDef.EL_PARTITION_CIRCLE_POLE;
						break;
					case 0x20:
						elem.DataKind = (int)BaseDB.DataKind.DATAKIND_DOOR_WALL;
						break;
				}
			}
		}

		/**@ingroup Group21DB */
		/*! @brief		 要素情報をSVGとして書き込みます
		 *	@param		 fileStream				書き込み先ストリーム
		 *	@return		 正常終了(true)、異常終了(false)
		 ******************************************/
		public bool SaveSvgFile(System.IO.Stream fileStream)
		{
			bool bRet = true;

			// UniqueNoを作りなおして使用順に割り当てる
			RestractureUniqNo(0);

			System.Xml.XmlWriter writer = null;

			// Indentation and one attribute per line affect only the layout of the output text.
			System.Xml.XmlWriterSettings settings = new System.Xml.XmlWriterSettings();
			settings.Indent = true;
			settings.NewLineOnAttributes = true;

			try
			{
				writer = System.Xml.XmlWriter.Create(fileStream, settings);

				double pageW = 1052.36220	; // A4 landscape (A4 width = 297mm, A4 Heigth = 210mm)
				double pageH = 744.09448	; // A4
				double pageSW = 12 ; // 12が丁度良さそうな感じ（線の太さ、シンボルの対象大きさからそう判断した）

				double r1_x = double.MinValue, r1_y = double.MinValue;
				double r2_x = double.MaxValue, r2_y = double.MaxValue;
				// Model-coordinate extent of the drawing; the preset MinValue/MaxValue values are
				// overwritten by the call.
				GetDispRectArea(out r1_x, out r1_y, out r2_x, out r2_y, false);

				// Y is set to the negated maximum y, so the box spans -maxY to -minY, with the
				// plain width and height as its size.
				Rect allRect = new Rect(r1_x, -r2_y, r2_x - r1_x, r2_y - r1_y);
				double fRatio = 1;

				// With the positive page constants above, this branch always runs, and neither <=
				// 0 adjustment applies. The box is widened or heightened to the page's aspect
				// ratio and centred. A 2000 x 1000 box gives the ratios 0.744 and 0.526, so fRatio
				// = 0.526, the height grows to about 1414.2, and Y moves up by about 207.1.
				if ((0 < pageH) || (0 < pageW))
				{
					if (pageH <= 0)
					{
						pageH = allRect.Height * pageW / allRect.Width;
					}
					if (pageW <= 0)
					{
						pageW = allRect.Width * pageH / allRect.Height;
					}
					if ((pageH / allRect.Height) < (pageW / allRect.Width))
					{
						fRatio = pageH / allRect.Height;
						double dTmp = allRect.Height * pageW / pageH;
						allRect.X -= (dTmp - allRect.Width) / 2;
						allRect.Width = dTmp;
					}
					else
					{
						fRatio = pageW / allRect.Width;
						double dTmp = allRect.Width * pageH / pageW;
						allRect.Y -= (dTmp - allRect.Height) / 2;
						allRect.Height = dTmp;
					}
				}
				else
				{
					pageH = allRect.Height;
					pageW = allRect.Width;
				}

				writer.WriteProcessingInstruction("xml", "version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\"");
				writer.WriteWhitespace("\n\n");
				writer.WriteStartElement("svg", "http://www.w3.org/2000/svg");
				writer.WriteAttributeString("class", "svg");		//←このままだと読み込めなくなるのでclass="svg"
				writer.WriteAttributeString("size", "A4");
				writer.WriteAttributeString("orientation", "Landscape");
				writer.WriteAttributeString("width", pageW.ToString());
				writer.WriteAttributeString("height", pageH.ToString());
				writer.WriteAttributeString("id", "svg");
				writer.WriteAttributeString("version", "1.1");

				writer.WriteWhitespace("\n");

					writer.WriteStartElement("title");
					writer.WriteString("間取り");
					writer.WriteEndElement();
					
					writer.WriteWhitespace("\n");

					writer.WriteStartElement("g");
					writer.WriteAttributeString("name", "page1");
					writer.WriteAttributeString("class", "page");
					// Maps model coordinates onto the page: SVG applies the rightmost transform
					// first, so points are translated by the negated box origin and then scaled by
					// fRatio.
					writer.WriteAttributeString("transform", string.Format(
						"scale({0}, {1}) translate({2}, {3})", fRatio, fRatio, -allRect.X, -allRect.Y));
					writer.WriteAttributeString("fill", "none");
					writer.WriteAttributeString("fill-opacity", "0");
					writer.WriteAttributeString("stroke", "#000000");
					writer.WriteAttributeString("stroke-opacity", "1");
					// The stroke width is written as "12"; every element inside this group
					// inherits these presentation defaults unless it sets its own.
					writer.WriteAttributeString("stroke-width", pageSW.ToString("F0"));
					writer.WriteAttributeString("stroke-miterlimit", "4");
					writer.WriteAttributeString("id", "page1");
					writer.WriteWhitespace("\n");

						List<int> readElemIDList = new List<int>();

						// A failure is reported, but the closing tags are still written, so the
						// document is completed while the method returns false.
						if (SaveSvgElement(writer, ref readElemIDList) == false)	{
							MessageBox.Show("SaveSvgElement:要素情報：書き込みエラー");
							bRet = false;
						}
				
						writer.WriteEndElement();
						writer.WriteWhitespace("\n");
				
						writer.WriteEndDocument();
			}
			catch
			{
				MessageBox.Show("SaveSvgFile::書き込みエラー");
				bRet = false;
			}
			finally
			{
				// Flush and Close run on every path; XmlWriterSettings.CloseOutput is left at its
				// default of false, so fileStream stays open for the caller.
				if (writer != null)
				{
					writer.Flush();
					writer.Close();
				}
			}

			return (bRet);
		}

		/**@ingroup Group21DB */
		/*! @brief		SVG要素情報を書き込み処理を行います
		 *	@param		 writer					XmlWriter
		 *				 readElemIDList
		 *	@return		処理結果(true/false)
		 ******************************************/
		public bool SaveSvgElement(System.Xml.XmlWriter writer, ref List<int> readElemIDList)
		{
			// Flattened leaves are re-sorted with CompareDispLevelSort, the same comparer used for
			// AllDisp's list; SVG paints in document order, so later elements cover earlier ones.
			List<BaseElement> lstElemList = GetThisElemToElemList(AllElem);

			lstElemList.Sort(CompareDispLevelSort);

			for (int count = 0; count < lstElemList.Count; count++)
			{
				BaseElement clsBaseElem = lstElemList[count];
				if (clsBaseElem.SaveSvgElement(writer) == false)
				{
					return (false);
				}
				readElemIDList.Add(clsBaseElem.ElemNo);
			}

			return (true);
		}

		/**@ingroup Group21DB */
		/*! @brief		 ファイルのフルパス名をセットし、要素情報を書き込みます
		 *	@param		 fileName				ファイルのフルパス名
		 *	@return		 正常終了(true)、異常終了(false)
		 ******************************************/
		public bool SaveRomFile(string fileName)
		{
			// FileMode.Create creates or truncates the file; the stream overload closes its
			// writer, which closes the stream before the using block disposes it.
			using (var fileStream = new System.IO.FileStream(fileName, System.IO.FileMode.Create))
			{
				return SaveRomFile(fileStream);
			}
		}

		/**@ingroup Group21DB */
		/*! @brief		ストリームに要素情報を書き込みます
		 *	@param		fileStream				書き込み先ストリーム
		 *	@return		正常終了(true)、異常終了(false)
		 ******************************************/
		public bool SaveRomFile(System.IO.Stream fileStream)
		{
			RestractureUniqNo(0);

			System.IO.StreamWriter writer = null;

			try
			{
				// Sections are written in the order LoadRomFile reads them: version, two headers,
				// direction with mode false, wall colour, elements, groups; a change on one side
				// needs the matching change on the other. StreamWriter writes UTF-8, which matches
				// LoadRomFile's default encodeType 0.
				writer = new System.IO.StreamWriter(fileStream);

				// バージョンの初期化
				if (SaveVersion(writer) == false)
				{
					MessageBox.Show("SaveRomFile:バージョン情報：書き込みエラー");
					return (false);
				}
				// Headerの初期化
				if (SaveHeder1(writer) == false)
				{
					MessageBox.Show("SaveRomFile:ヘッダー情報１：書き込みエラー");
					return (false);
				}
				if (SaveHeder2(writer) == false)
				{
					MessageBox.Show("SaveRomFile:ヘッダー情報２：書き込みエラー");
					return (false);
				}
				// 方位記号記号の初期処理
				if (SaveDirection(writer) == false)	// writer, mode=false
				{
					MessageBox.Show("SaveRomFile:方位情報：書き込みエラー");
					return (false);
				}

				// 壁色情報の保存
				if (SaveWallColor(writer) == false)
				{
					MessageBox.Show("SaveRomFile:壁色情報：書き込みエラー");
					return (false);
				}

				// Filled by SaveElement with each record's ElemNo in write order and read by
				// SaveGroup to turn members into positions.
				List<int> readElemIDList = new List<int>();

				// 要素情報のセーブ
				if (SaveElement(writer, ref readElemIDList) == false)
				{
					MessageBox.Show("SaveRomFile:要素情報：書き込みエラー");
					return (false);
				}
				// グループ情報のセーブ
				if (SaveGroup(writer, readElemIDList) == false)
				{
					MessageBox.Show("SaveRomFile:グループ情報：書き込みエラー");
					return (false);
				}

			}
			catch
			{
				MessageBox.Show("SaveRomFile::書き込みエラー");
				return (false);
			}
			finally
			{
				// Closing the writer also closes fileStream, so the stream cannot be reused
				// afterwards.
				if (writer != null)
				{
					writer.Flush();
					writer.Close();
				}
			}
			return (true);
		}

		/**@ingroup Group21DB */
		/*! @brief		 ストリームから要素情報を読み込みます
		 *	@param		fileStream				読み込み元ストリーム
		 *	@return		処理結果(true/false)
		 ******************************************/
		public bool LoadDatFile(System.IO.Stream fileStream)
		{
			try
			{
				// The reader uses StreamReader's default UTF-8 with byte-order-mark detection,
				// with no encoding choice. Unlike LoadRomFile, this path always reads action
				// lines, matching the mode-true direction line and SaveAction, and it has no wall
				// colour section.
				System.IO.StreamReader reader =
					new System.IO.StreamReader(fileStream);

				// バージョンのロード
				if (LoadVersion(reader) == false)
				{
					return (false);
				}
				// Headerのロード
				if (LoadHeder1(reader) == false)
				{
					return (false);
				}
				// Headerのロード
				if (LoadHeder2(reader) == false)
				{
					return (false);
				}
				// 方位記号記号のロード
				if (LoadDirection(reader) == false)
				{
					return (false);
				}
				// 図記号記号のロード
				if (LoadAction(reader) == false)
				{
					return (false);
				}
				List<int> readElemIDList = new List<int>();
				// 要素情報のロード
				if (LoadElement(reader, ref readElemIDList) == false)
				{
					return (false);
				}
				// グループ情報のロード
				if (LoadGroup(reader, ref readElemIDList) == false)
				{
					return (false);
				}
			}
			catch
			{
				MessageBox.Show("DatFileLoad::読み込みエラー");
				return (false);
			}
			finally
			{
				// The stream is closed and abnormal elements are removed on every path. There is
				// no wall kind remapping, origin move or background image handling here, unlike
				// LoadRomFile.
				fileStream.Close();
				//壊れた要素をはじく
				DelAbnormalElem();
			}
			return (true);
		}

		/**@ingroup Group21DB */
		/*! @brief		ストリームに要素情報を書き込みます
		 *	@param		fileStream				書き込み先ストリーム
		 *	@return		処理結果(true/false)
		 ******************************************/
		public bool SaveDatFile(System.IO.Stream fileStream)
		{
			System.IO.StreamWriter writer = null;

			try
			{
				// Mirrors LoadDatFile: direction with mode true keeps the symbol count, and
				// SaveAction must then write exactly that many action lines before the element
				// records.
				writer = new System.IO.StreamWriter(fileStream);

				// バージョンの初期化
				if (SaveVersion(writer) == false)
				{
					MessageBox.Show("SaveDatFile:バージョン情報：書き込みエラー");
					return (false);
				}
				// Headerの初期化
				if (SaveHeder1(writer) == false)
				{
					MessageBox.Show("SaveDatFile:ヘッダー情報１：書き込みエラー");
					return (false);
				}
				if (SaveHeder2(writer) == false)
				{
					MessageBox.Show("SaveDatFile:ヘッダー情報２：書き込みエラー");
					return (false);
				}
				// 方位記号記号の初期処理
				if (SaveDirection(writer, true) == false)
				{
					MessageBox.Show("SaveDatFile:方位情報：書き込みエラー");
					return (false);
				}
				// ドラッグ記号記号の初期処理
				if (SaveAction(writer) == false)
				{
					MessageBox.Show("SaveDatFile:アクション情報：書き込みエラー");
					return (false);
				}

				List<int> readElemIDList = new List<int>();

				if (SaveElement(writer, ref readElemIDList) == false)
				{
					MessageBox.Show("SaveDatFile:要素情報：書き込みエラー");
					return (false);
				}

				if (SaveGroup(writer, readElemIDList) == false)
				{
					MessageBox.Show("SaveDatFile:グループ情報：書き込みエラー");
					return (false);
				}
			}
			catch
			{
				MessageBox.Show("SaveDatFile::書き込みエラー");
				return (false);
			}
			finally
			{
				if (writer != null)
				{
					writer.Flush();
					writer.Close();
				}
			}
			return (true);
		}

		/**@ingroup Group21DB */
		/*! @brief		壊れたElemを消す
		 *	@param		なし
		 *	@return		なし
		 ******************************************/
		protected void DelAbnormalElem()
		{
			// Walks backwards so deleting the current element does not shift the elements still to
			// be visited. Groups are pruned recursively first, and a group left with no members is
			// deleted too.
			for (int i = AllElem.Count - 1; i >= 0; i--)
			{
				BaseElement clsBaseElem = AllElem[i];
				if (clsBaseElem.ElemID == (int)ElemID.ELEMENT_GROUP)
				{
					DelAbnormalElem((BaseGroup)clsBaseElem);
					if (((BaseGroup)clsBaseElem).primList.Count == 0)
					{
						DelElem(clsBaseElem);
					}
				}
				else
				{
					if (clsBaseElem.DataAbnormal == true)
					{
						DelElem(clsBaseElem);
					}
				}
			}
		}

		/**@ingroup Group21DB */
		/*! @brief		壊れたElemを消す
		 *	@param		group					対象グループ
		 *	@return		なし
		 ******************************************/
		protected void DelAbnormalElem(BaseGroup group)
		{
			// The nested version removes directly from primList. An inner group emptied by pruning
			// is removed from its parent, so emptiness propagates upward one level per return.
			for (int i = group.primList.Count - 1; i >= 0; i--)
			{
				BaseElement clsBaseElem = group.primList[i];

				if (clsBaseElem.ElemID == (int)ElemID.ELEMENT_GROUP)
				{
					DelAbnormalElem((BaseGroup)clsBaseElem);
					if (((BaseGroup)clsBaseElem).primList.Count == 0)
					{
						group.primList.RemoveAt(i);
					}
				}
				else
				{
					if (clsBaseElem.DataAbnormal == true)
					{
						group.primList.RemoveAt(i);
					}
				}
			}
		}

		/**@ingroup Group21DB */
		/*! @brief		判断要素からグループ全体を取得します
		 *	@param		checkElem					判断要素
		 *	@return		判断要素の親要素
		 ******************************************/
		public BaseElement GetParentElem(BaseElement checkElem)
		{
			// Returns the top-level element of AllElem that is checkElem or contains it at any
			// depth, matching by ElemNo rather than by reference; the result is null for null
			// input or when nothing matches.
			if (checkElem == null)
			{
				return null;
			}
			for (int i = 0; i < AllElem.Count; i++)
			{
				BaseElement clsBaseElem = AllElem[i];
				if (clsBaseElem.ElemID == BaseDef.FIG_GROUP)
				{
					if (clsBaseElem.ElemNo == checkElem.ElemNo)
					{
						return (clsBaseElem);
					}
					else
					{
						if (GetParentElemSub((BaseGroup)clsBaseElem, checkElem) == true)
						{
							return (clsBaseElem);
						}
					}
				}
				else
				{
					if (clsBaseElem.ElemNo == checkElem.ElemNo)
					{
						return (clsBaseElem);
					}
				}

			}

			return (null);
		}

		/**@ingroup Group21DB */
		/*! @brief		判断要素がグループに含まれるか判定します
		 *	@param		groupElem					グループ要素
		 *	@param		checkElem					判断要素
		 *	@return		含まれる(true)
		 ******************************************/
		public bool GetParentElemSub(BaseGroup groupElem, BaseElement checkElem)
		{
			// Depth-first search of primList by ElemNo; it returns true as soon as checkElem, or a
			// nested group containing it, is found.
			for (int i = 0; i < groupElem.primList.Count; i++)
			{
				BaseElement clsBaseElem = groupElem.primList[i];
				if (clsBaseElem.ElemID == BaseDef.FIG_GROUP)
				{
					if (clsBaseElem.ElemNo == checkElem.ElemNo)
					{
						return (true);
					}
					else
					{
						if (GetParentElemSub((BaseGroup)clsBaseElem, checkElem) == true)
						{
							return (true);
						}
					}
				}
				else
				{
					if (clsBaseElem.ElemNo == checkElem.ElemNo)
					{
						return (true);
					}
				}
			}
			return (false);
		}

		/**@ingroup Group21DB */
		/*! @brief		クリック位置から要素を取得します
		 *	@param		x					クリック位置X
		 *	@param		y					クリック位置Y
		 *	@return		選択できた場合true
		 ******************************************/
		public bool HitSelectOne(double x, double y)
		{
			// 壁
			bool wallmode = false;
			// WALL/WallSelect equal to "1" turns on wall filtering: wall leaves are skipped, and
			// hits whose top-level parent counts as a wall are rejected.
			if( XmlInstance.XmlConfig.GetDatumString("WALL", "WallSelect", "")
				.CompareTo("1") == 0)
			{
				wallmode = true;
			}
			
			// Flattened leaves in ascending ElemNo; both passes scan from the end, so the highest
			// ElemNo wins among overlapping hits.
			List<BaseElement> masterList = GetThisElemToElemList(AllElem);

			int candIndex = -1;
			BaseElement clsElem;
			#region 文字選択
			// The first pass considers only strings, which gives text priority over every other
			// element.
			for (int nIndex = masterList.Count - 1; nIndex >= 0; nIndex--)
			{
				clsElem = masterList[nIndex];
				if (clsElem.ElemID == (int)BaseDB.ElemID.ELEMENT_STRING)
				{
					// クリックポイントに近い要素を選択
					bool checkV = false;
					if (checkV == false)
					{
						if (clsElem.IsVertex(x, y) == true) { checkV = true; }
					}
					if (checkV == false)
					{
						if (clsElem.IsSidePoint(x, y) == true) { checkV = true; }
					}
					if (checkV == false)
					{	
						// && binds tighter than ||, so the lock and show-mode conditions apply
						// only to background images. For a string element this test is always met,
						// and HitTest runs.
						if (clsElem.ElemID == (int)ElemID.ELEMENT_STRING
							|| clsElem.ElemID == BaseDef.FIG_DIM
							|| clsElem.ElemID == BaseDef.FIG_IMAGE
							|| clsElem.ElemID == BaseDef.FIG_HATCH
							|| clsElem.ElemID == (int)ElemID.ELEMENT_BKIMG
							&& Common.CommonValue.m_bBackImageLockMode == true
							&& Common.CommonValue.m_bBackImageShowMode == false)	// バックイメージ
						{
							if (clsElem.HitTest(x, y) == true) { checkV = true; }
						}
					}

					if (checkV == true)
					{	// GROUP対応
						BaseElement wkElem = GetParentElem(clsElem);
						if (!wallmode || !ElemWallCheck(wkElem))
						{
							candIndex = nIndex;
							break;
						}
					}
				}
			}
			#endregion

			#region 文字以外の選択

			// The second pass runs only when no string was hit.
			if (candIndex == -1)
			{
				for (int nIndex = masterList.Count - 1; nIndex >= 0; nIndex--)
				{
					clsElem = masterList[nIndex];

					// 壁＝１なら　選ばない
					if (wallmode && clsElem.IsWallElement1())
					{
						continue;
					}

					// 文字は選択済み
					if (clsElem.ElemID == (int)BaseDB.ElemID.ELEMENT_STRING)
					{
						continue;
					}

					bool checkV = false;
					if (checkV == false)
					{
						if (clsElem.IsVertex(x, y) == true) { checkV = true; }
					}
					if (checkV == false)
					{
						if (clsElem.IsSidePoint(x, y) == true) { checkV = true; }
					}
					if (checkV == false)
					{
						// バックイメージ
						if (clsElem.ElemID == (int)ElemID.ELEMENT_STRING
							|| clsElem.ElemID == BaseDef.FIG_DIM
							|| clsElem.ElemID == BaseDef.FIG_IMAGE
							|| clsElem.ElemID == BaseDef.FIG_HATCH
							|| clsElem.ElemID == (int)ElemID.ELEMENT_BKIMG
							&& Common.CommonValue.m_bBackImageLockMode == true
							&& Common.CommonValue.m_bBackImageShowMode == false)
						{
							if (clsElem.HitTest(x, y) == true) { checkV = true; }
						}
					}

					// HitTestがtrueを返している
					if (checkV == false && XmlInstance.XmlConfig.GetDatumDecimal("Maintenance", "SelectElemMode", 0) == 1)
					{
						// When the maintenance setting SelectElemMode is 1 and the vertex and side
						// checks fail, fill areas and the three listed figure types can also be
						// picked by HitTest.
						if (clsElem.ElemID == (int)ElemID.ELEMENT_FILLAREA ||
							clsElem.ElemID == BaseDef.FIG_ELLIPSE ||
							clsElem.ElemID == BaseDef.FIG_CORNER ||
							clsElem.ElemID == BaseDef.FIG_TRACK)
						{
							if (clsElem.HitTest(x, y) == true)
							{
								checkV = true;
							}
						}
					}

					if (checkV == true)
					{	// GROUP対応
						BaseElement wkElem = GetParentElem(clsElem);
						if (!wallmode || !ElemWallCheck(wkElem))
						{
							candIndex = nIndex;
							break;
						}
					}
				}
			}
			#endregion

			if (candIndex < 0)
			{
				return false;
			}

			// The top-level parent is what gets selected, so clicking a group member selects the
			// whole group; SelectElem.Add does not check whether the element is already selected.
			BaseElement selectElem = GetParentElem(masterList[candIndex]);

			SelectElem.Add(selectElem);
			return (true);
		}
		
		/**@ingroup Group21DB */
		/*! @brief		ポイントから重なるElemを取得
		 *	@param		pos					ポイント
		 *	@return		重なるElemのリスト
		 ******************************************/
		public List<BaseElement> HitTest(BasePoint pos)
		{
			// Tests top-level elements only, in AllElem order, with no sorting.
			List<BaseElement> retList = new List<BaseElement>();
			BaseElement clsBaseElem;
			for (int i = 0; i < AllElem.Count; i++)
			{
				clsBaseElem = AllElem[i];
				if (clsBaseElem.HitTest(pos) == true)
				{
					retList.Add(clsBaseElem);
				}
			}
			return (retList);
		}

		/**@ingroup Group21DB */
		/*! @brief		ポイントから重なるElemを取得 DispLevel minでソート
		 *	@param		pos					ポイント
		 *	@return		重なるElemのリスト
		 ******************************************/
		public List<BaseElement> HitTestDispLevelSort(BasePoint pos, bool isExplodeElem = false)
		{
			List<BaseElement> retList = new List<BaseElement>();
			BaseElement clsBaseElem;
			List<BaseElement> lsrSelectElem = AllElem;
			// isExplodeElem tests flattened leaves instead of top-level elements.
			if (isExplodeElem == true)
			{
				lsrSelectElem = GetThisElemToElemList(AllElem, true);
			}
			for (int i = 0; i < lsrSelectElem.Count; i++)
			{
				clsBaseElem = lsrSelectElem[i];
				if (clsBaseElem.HitTest(pos) == true)
				{
					retList.Add(clsBaseElem);
				}
			}

			if (retList.Count > 0)
			{
				// Sorted with CompareDispLevelSort, so the first entry has the lowest display
				// level.
				retList.Sort(CompareDispLevelSort);
			}

			return (retList);
		}

		/**@ingroup Group21DB */
		/*! @brief		ポイントから重なるElemを取得 DispLevel minでソート
		 *	@param		pos					ポイント
		 *	@return		重なるElemのリスト
		 ******************************************/
		public List<BaseElement> HitTest(BasePoint pos, List<BaseElement> elemList)
		{
			List<BaseElement> retList = new List<BaseElement>();
			BaseElement clsBaseElem;
			for (int i =0; i < elemList.Count; i++)
			{
				clsBaseElem = elemList[i];
				if (clsBaseElem.HitTest(pos) == true)
				{
					retList.Add(clsBaseElem);
				}
			}

			// Same sorting, applied to a list the caller supplies; that list is not flattened.
			if (retList.Count > 0)
			{
				retList.Sort(CompareDispLevelSort);
			}

			return (retList);
		}
		
		/**@ingroup Group21DB */
		/*! @brief		壁要素を探索、壁要素を取得します
		 *	@param		x					クリックX
		 *	@param		y					クリックY
		 *	@return		要素
		 ******************************************/
		public List<BaseLine>GetWallElementInformation(int wallMode, double x, double y)
		{
			List<BaseLine> InfoElement = new List<BaseLine>();
			// Hit tolerance taken from Coord.shakuUnit.
			double dDist = Coord.shakuUnit;

			// 壁要素のみリストアップ
			List<BaseElement> baseElemList = GetElemToDataKind((int)BaseDB.DataKind.DATAKIND_WALL_LINE, true);
			List<BaseElement> baseElemList1 = GetElemToDataKind((int)BaseDB.DataKind.DATAKIND_PARTITION_WALL, true);
			List<BaseElement> baseElemList2 = GetElemToDataKind((int)BaseDB.DataKind.DATAKIND_STRUCT_WALL, true);
			List<BaseElement> baseElemList3 = GetElemToDataKind((int)BaseDB.DataKind.DATAKIND_HARIDASHIWALL, true);
			// Wall lines, partition walls, structural walls and HARIDASHIWALL elements, each list
			// sorted by ElemNo and joined in that order.
			baseElemList.AddRange(baseElemList1);
			baseElemList.AddRange(baseElemList2);
			baseElemList.AddRange(baseElemList3);
			for (int i = 0; i < baseElemList.Count; i++)
			{
				// Plain lines are returned as the real elements. A polyline is split into one new
				// BaseLine per segment, so n points give n - 1 segments; each segment keeps the
				// polyline's widths, while colour, line type and level are zeroed. Other element
				// types are ignored.
				if (baseElemList[i].ElemID == (int)BaseDB.ElemID.ELEMENT_LINE)
				{
					InfoElement.Add((BaseLine)baseElemList[i]);
				}
				else if (baseElemList[i].ElemID == (int)ElemID.ELEMENT_POLYLINE)
				{
					BaseLines clsBaseLines = (BaseLines)baseElemList[i];
					for (int j = 0; j < clsBaseLines.PosList.Count - 1; j++)
					{
						BaseLine clsBaseLine = new BaseLine();
						clsBaseLine.X1 = clsBaseLines.PosList[j].X;
						clsBaseLine.Y1 = clsBaseLines.PosList[j].Y;
						clsBaseLine.X2 = clsBaseLines.PosList[j + 1].X;
						clsBaseLine.Y2 = clsBaseLines.PosList[j + 1].Y;
						clsBaseLine.LineType = 0;		// 仮の値でプロダクトの線属性から取得できる。
						clsBaseLine.LineColor = 0;
						clsBaseLine.LineWidth = clsBaseLines.LineWidth;
						clsBaseLine.WallWidth = clsBaseLines.WallWidth;
						clsBaseLine.DataKind = (int)BaseDB.DataKind.DATAKIND_WALL_LINE;
						clsBaseLine.DispLevel = 0;
						InfoElement.Add(clsBaseLine);
					}
				}
			}
			// 多角形の拡張
			if (wallMode == 2)
			{
				//出力用
				List<BaseLine> InfoElement2 = new List<BaseLine>(InfoElement);
				// wallMode 2 replaces every line with the up to two rim lines GetRimPoint reports;
				// a side that does not come back with exactly two points is dropped.
				InfoElement.Clear();
				//分解
				for (int i = 0; i < InfoElement2.Count; i++)
				{
					List<BasePoint> cList = new List<BasePoint>();
					List<BasePoint> chList = new List<BasePoint>();

					//内側と外側を取得
					InfoElement2[i].GetRimPoint(ref cList, ref chList);

					//リスト追加
					if (cList.Count == 2)
					{
						BaseLine clsBaseLine = new BaseLine();
						clsBaseLine.X1 = cList[0].X;
						clsBaseLine.Y1 = cList[0].Y;
						clsBaseLine.X2 = cList[1].X;
						clsBaseLine.Y2 = cList[1].Y;
						clsBaseLine.LineType = 0;		// 仮の値でプロダクトの線属性から取得できる。
						clsBaseLine.LineColor = 0;
						clsBaseLine.LineWidth = InfoElement2[i].LineWidth;
						clsBaseLine.WallWidth = InfoElement2[i].WallWidth;
						clsBaseLine.DataKind = (int)BaseDB.DataKind.DATAKIND_WALL_LINE;
						clsBaseLine.DispLevel = 0;
						InfoElement.Add(clsBaseLine);
					}

					//リスト追加
					if (chList.Count == 2)
					{
						BaseLine clsBaseLine = new BaseLine();
						clsBaseLine.X1 = chList[0].X;
						clsBaseLine.Y1 = chList[0].Y;
						clsBaseLine.X2 = chList[1].X;
						clsBaseLine.Y2 = chList[1].Y;
						clsBaseLine.LineType = 0;		// 仮の値でプロダクトの線属性から取得できる。
						clsBaseLine.LineColor = 0;
						clsBaseLine.LineWidth = InfoElement2[i].LineWidth;
						clsBaseLine.WallWidth = InfoElement2[i].WallWidth;
						clsBaseLine.DataKind = (int)BaseDB.DataKind.DATAKIND_WALL_LINE;
						clsBaseLine.DispLevel = 0;
						InfoElement.Add(clsBaseLine);
					}
				}			
			}

			// 要素リスト化
			List<BaseLine> retInfoLst = new List<BaseLine>();
			// Only lines that pass HitTest within dDist of the click are returned, so the result
			// can mix real elements and synthetic segments.
			for (int i = 0; i < InfoElement.Count; i++)
			{
				BaseLine newInfo = InfoElement[i];
				if (newInfo.HitTest(x, y, dDist) == true)
				{
					retInfoLst.Add(newInfo);
				}
			}

			return retInfoLst;
		}

		/**@ingroup Group21DB */
		/*! @brief		クリック位置にある壁要素を取得します
		 *  @param		wall：壁リストに追加
		 *	@param		kwall：間仕切り壁リストに追加
		 *	@param		swall：構造壁リストに追加
		 *	@return		要素
		 ******************************************/
		public List<BaseElement>GetWallElementEntity(double x, double y, bool wall = true, bool kwall = true, bool swall = true, double dist = -1)
		{
			// HitTestをしてClickPointが壁上にあったら要素を保管する処理

			List<BaseElement> InfoElement = new List<BaseElement>();
			// A negative dist selects the default tolerance, Coord.shakuUnit.
			if (dist < 0)
			{
				dist = Coord.shakuUnit;
			}

			// 壁要素のみリストアップ
			List<BaseElement> baseElemList = new List<BaseElement>();
			// wall covers wall lines and the partition, structural and HARIDASHIWALL kinds; kwall
			// adds end walls and swall adds door lines. Each list is sorted by ElemNo.
			if (wall == true)
			{
				baseElemList = GetElemToDataKind((int)BaseDB.DataKind.DATAKIND_WALL_LINE, true);
				InfoElement.AddRange(baseElemList);
				baseElemList = GetElemToDataKind((int)BaseDB.DataKind.DATAKIND_PARTITION_WALL, true);
				InfoElement.AddRange(baseElemList);
				baseElemList = GetElemToDataKind((int)BaseDB.DataKind.DATAKIND_STRUCT_WALL, true);
				InfoElement.AddRange(baseElemList);
				baseElemList = GetElemToDataKind((int)BaseDB.DataKind.DATAKIND_HARIDASHIWALL, true);
				InfoElement.AddRange(baseElemList);
			}
			if (kwall == true)
			{
				baseElemList = GetElemToDataKind((int)BaseDB.DataKind.DATAKIND_END_WALL, true);
				InfoElement.AddRange(baseElemList);
			}
			if (swall == true)
			{
				baseElemList = GetElemToDataKind((int)BaseDB.DataKind.DATAKIND_DOOR_LINE, true);
				InfoElement.AddRange(baseElemList);
			}

			// 要素リスト化
			List<BaseElement> retInfoLst = new List<BaseElement>();
			// Unlike GetWallElementInformation, polylines are hit-tested as whole elements, so
			// every result is a real element.
			for (int i = 0; i < InfoElement.Count; i++)
			{
				BaseElement newInfo = InfoElement[i];
				if (newInfo.HitTest(x, y, dist) == true)
				{
					retInfoLst.Add(newInfo);
				}
			}

			return retInfoLst;
		}


		/// <summary>
		/// Same kind selection as GetWallElementEntity but without a hit test, and here wall covers
		/// only wall lines.
		/// </summary>
		public List<BaseElement> GetWallElementEntity2(bool wall = true, bool kwall = true, bool swall = true)
		{
			List<BaseElement> InfoElement = new List<BaseElement>();

			// 壁要素のみリストアップ
			List<BaseElement> baseElemList = new List<BaseElement>();
			if (wall == true)
			{
				baseElemList = GetElemToDataKind((int)BaseDB.DataKind.DATAKIND_WALL_LINE, true);
				InfoElement.AddRange(baseElemList);
			}
			if (kwall == true)
			{
				baseElemList = GetElemToDataKind((int)BaseDB.DataKind.DATAKIND_END_WALL, true);
				InfoElement.AddRange(baseElemList);
			}
			if (swall == true)
			{
				baseElemList = GetElemToDataKind((int)BaseDB.DataKind.DATAKIND_DOOR_LINE, true);
				InfoElement.AddRange(baseElemList);
			}

			return InfoElement;
		}

		/**@ingroup Group21DB */
		/*! @brief		クリック位置が壁要素かどうかを判定
		 *	@param		 x, y					クリック位置
		 *	@return		 判定結果(true/false)
		 ******************************************/
		public bool IsPointWallElement(double x, double y, bool entity = false, bool wall = true, bool kwall = true, bool swall = true)
		{
			// With entity false, the wall, kwall and swall flags are ignored, and the split
			// segments are checked with wallMode 1, which skips the rim expansion.
			if (!entity)
			{   // エンティティでない、ポイント情報のみが入っているリストが返る
				if (0 < GetWallElementInformation(1, x, y).Count)
				{
					return (true);
				}
			}
			else
				if (0 < GetWallElementEntity(x, y, wall, kwall, swall).Count)
				{	// 実際の図面として表示されているエンティティ
					return (true);
				}

			return (false);
		}
	
		/**@ingroup Group21DB */
		/*! @brief		要素が壁要素かどうかを判定
		 *	@param		 chkElem				判定要素
		 *	@return		 判定結果(true/false)
		 ******************************************/
		private bool ElemWallCheck(BaseElement chkElem)
		{
			// WallSelect "0" returns false at once. Any other value, including an empty setting,
			// goes on to inspect the element.
			bool wallmode = false;
			if (XmlInstance.XmlConfig.GetDatumString("WALL", "WallSelect", "").CompareTo("0") == 0)
			{
				return false;
			}

			List<BaseElement> tgtList = new List<BaseElement>();
			if (chkElem.ElemID != (int)BaseDB.ElemID.ELEMENT_GROUP)
			{	// 個別要素の場合の処理
				tgtList.Add(chkElem);
			}
			else
			{	// 群要素の場合の処理
				// A group is judged by all of its leaves from GetPrimList(true).
				tgtList = ((BaseGroup)chkElem).GetPrimList(true);
			}

			// 壁要素を含んでいるか
			wallmode = false;
			// The first sweep only notes whether any wall leaf exists, because the area exception
			// below needs that answer before it reaches an area leaf.
			for (int i = 0; i < tgtList.Count; i++)
			{
				if (tgtList[i].IsWallElement1() == true)
				{
					wallmode = true;
					break;
				}
			}

			// 壁要素/非壁要素のカウント
			int chk = 0;
			// Returns true early when an area or line-area leaf appears in a list that holds any
			// wall. Otherwise bit 1 marks wall leaves and bit 2 marks other leaves: wall plus text
			// gives 3 and false, two walls give 1 and true, and an empty list gives 0 and false.
			for (int i = 0; i < tgtList.Count; i++)
			{
				// 例外：ハッチは壁扱いにしたい要望
				if (tgtList[i].DataKind == (int)BaseDB.DataKind.DATAKIND_LINE_AREA ||
					tgtList[i].DataKind == (int)BaseDB.DataKind.DATAKIND_AREA)
				{
					if (wallmode == true)
					{
						return true;
					}
				}

				if (tgtList[i].IsWallElement1() == true)
				{
					chk |= 1;
				}
				else
				{
					chk |= 2;
				}
			}
			if (chk == 1)
			{
				// 全てが壁要素
				return true;
			}		

			return false;
		}

		// 範囲内の要素を選択に追加する
		public bool IsTrap(BaseArea area)
		{
			// Adds to SelectElem every top-level element that ElemWallCheck does not count as a
			// wall and whose TrapTest against the area succeeds. Background images are taken only
			// in lock mode, and elements already selected are skipped. The result is true only
			// when at least one element was newly added.
			bool bRet = false;

			for (int i = 0; i < AllElem.Count; i++)
			{
				var target = AllElem[i];
				// 壁扱いにしない要素をリストアップ
				if (ElemWallCheck(target) == false)
				{
					// バックイメージはロックモードの時のみ
					if (target.ElemID == (int)BaseDB.ElemID.ELEMENT_BKIMG && Common.CommonValue.m_bBackImageLockMode == false)
					{
						continue;
					}
					if (target.TrapTest(area) == true)
					{
						if (!SelectElem.Contains(target))
						{
							SelectElem.Add(target);
							bRet = true;
						}
					}
				}
			}

			return (bRet);
		}

		/**@ingroup Group21DB */
		/*! @brief		全要素を回転します
		 *	@param		pt					回転の中心点
		 *	@param		ang					回転角度
		 *	@return		なし
		 ******************************************/
		public void AllRotate(BasePoint pt, double ang)
		{
			for (int i = 0; i < AllElem.Count; i++)
			{
				AllElem[i].Rotate(pt, ang);
			}
		}

		/**@ingroup Group21DB */
		/*! @brief		選択要素を回転します
		 *	@param		pt					回転の中心点
		 *	@param		ang					回転角度
		 *	@return		なし
		 ******************************************/
		public void Rotate(BasePoint pt, double ang)
		{
			// Selected elements are cleared, rotated and redrawn one at a time; AllRotate above
			// does the same rotation without any redraw.
			for (int i = 0; i < SelectElem.Count; i++)
			{
				var selectElem = SelectElem[i];
				selectElem.UnDisp();
				selectElem.Rotate(pt, ang);
				selectElem.DragDisp();
			}
		}

		/**@ingroup Group21DB */
		/*! @brief		全要素を反転します
		 *	@param		mode					反転モード
		 *	@param		origin					原点基準
		 *	@return		なし
		 ******************************************/
		public void AllMirror(int mode, bool origin = false)
		{
			double x1 = 0, y1 = 0, x2 = 0, y2 = 0;
			// The mirror axis comes from the display-coordinate box of the whole drawing, with
			// origin passed on to Coord.GetVectMirror; every element receives the same vect.
			GetDispRectArea(out x1, out y1, out x2, out y2, true);

			double vect = Coord.GetVectMirror(mode, new DispPoint(x1, y1), new DispPoint(x2, y2), origin);
			for (int i = 0; i < AllElem.Count; i++)
			{
				AllElem[i].Mirror(mode, vect);
			}
		}

		/**@ingroup Group21DB */
		/*! @brief		選択要素の要素を反転します
		 *	@param		mode					反転モード
		 *	@return		なし
		 *	@note		mode	0:V
		 *						1:H
		 ******************************************/
		public void SelectAllMirror(int mode)
		{
			double x1 = 0, y1 = 0, x2 = 0, y2 = 0;
			// The box is the selection's, measured on walls only when the selection contains
			// walls, so the axis follows the walls in that case.
			SelectAllDispRectArea(out x1, out y1, out x2, out y2);

			double vect = Coord.GetVectMirror(mode, new DispPoint(x1, y1), new DispPoint(x2, y2), false);
			for (int i = 0; i < SelectElem.Count; i++)
			{
				var selectElem = SelectElem[i];
				selectElem.UnDisp();
				// Elements are cleared here, and this method does not redraw them.
				selectElem.Mirror(mode, vect);
			}
		}


		/**@ingroup Group21DB */
		/*! @brief		群始点の要素リストを取得します
		 *	@param		multiGroup				入れ子のグループも含める
		 *	@return		グループ要素リスト
		 ******************************************/
		public List<BaseElement> GetGroupElem(bool multiGroup = false)
		{
			List<BaseElement> elemList = new List<BaseElement>();
			elemList.Clear();
			// Returns top-level groups only unless multiGroup is set. With multiGroup set, nested
			// groups are collected before their containers (post-order): A holding B holding C
			// yields [C, B, A].
			for (int i = 0; i < AllElem.Count; i++)
			{
				// 群始点が確認できる
				if (AllElem[i].ElemID == (int)ElemID.ELEMENT_GROUP)
				{
					if (multiGroup == true)
					{
						GetGroupElemSub(ref elemList, (BaseGroup)AllElem[i], multiGroup);
					}
					elemList.Add(AllElem[i]);
				}
			}

			return (elemList);
		}

		public void GetGroupElemSub(ref List<BaseElement> elemList, BaseGroup group, bool multiGroup = false)
		{
			// Recursive step of that post-order; with multiGroup false, only direct child groups
			// are added.
			for (int i = 0; i < group.primList.Count; i++)
			{
				// 群始点が確認できる
				if (group.primList[i].ElemID == (int)ElemID.ELEMENT_GROUP)
				{
					if (multiGroup == true)
					{
						GetGroupElemSub(ref elemList, (BaseGroup)group.primList[i], multiGroup);
					}
					elemList.Add(group.primList[i]);
				}
			}

			return; 
		}

		/**@ingroup Group21DB */
		/*! @brief		要素番号から要素を取得します
		 *	@param		elemNo					要素番号
		 *	@return		要素
		 ******************************************/
		public BaseElement GetElemToElemNo(int elemNo)
		{
			List<BaseElement> temp_s;
			// Top-level elements are checked first, then the flattened leaves. A group nested
			// inside another group is not found, since flattening keeps only leaves.
			for (int i = 0; i < AllElem.Count; i++)
			{
				if (AllElem[i].ElemNo == elemNo)
				{
					return AllElem[i];
				}
			}

			//サブリストもチェック。
			temp_s = GetThisElemToElemList(AllElem);
			for (int i = 0; i < temp_s.Count; i++)
			{
				if (temp_s[i].ElemNo == elemNo)
				{
					return temp_s[i];
				}
			}

			// Returns null when no element has the number, as happens in LoadGroup for slots
			// marked -1.
			return null;
		}
		
		/**@ingroup Group21DB */
		/*! @brief		要素IDから要素リストを取得します
		 *	@param		elemID					要素ID
		 *	@return		要素リスト
		 ******************************************/
		public List<BaseElement> GetElemToElemID(int elemID, bool ElemNoSort = false, bool DataKindSort = false, bool DispLebelSort = false)
		{
			List<BaseElement> elemList = new List<BaseElement>();
			elemList.Clear();
			List<BaseElement> list;
			// Groups are looked up among top-level elements only, and any other ID among the
			// flattened leaves. The three flags are passed on by position, so DataKindSort reaches
			// the DispLv parameter and DispLebelSort reaches KindNo.
			if (elemID == (int)BaseDB.ElemID.ELEMENT_GROUP)
			{
				list = AllElem;
			}
			else
			{
				list = GetThisElemToElemList(AllElem, ElemNoSort, DataKindSort, DispLebelSort);
			}
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i].ElemID == elemID)
				{
					elemList.Add(list[i]);
				}
			}

			return (elemList);
		}

		/**@ingroup Group21DB */
		/*! @brief		変形対象の壁要素を取得します
		 *	@param		なし
		 *	@return		壁要素リスト
		 ******************************************/
		public List<BaseElement> GetTransformTergetWallElement()
		{
			// Partition, structural and HARIDASHIWALL leaves joined in that order, each in
			// flattened order without sorting; wall lines are not included.
			List<BaseElement> lst1 =  GetElemToDataKind((int)BaseDB.DataKind.DATAKIND_PARTITION_WALL);
			List<BaseElement> lst2 = GetElemToDataKind((int)BaseDB.DataKind.DATAKIND_STRUCT_WALL);
			List<BaseElement> lst3 = GetElemToDataKind((int)BaseDB.DataKind.DATAKIND_HARIDASHIWALL);

			List<BaseElement> retList = new List<BaseElement>();
			retList.AddRange(lst1);
			retList.AddRange(lst2);
			retList.AddRange(lst3);
			return retList;
		}

		/**@ingroup Group21DB */
		/*! @brief		データ種別から要素リストを取得します
		 *	@param		dataKind				データ種別
		 *	@return		要素リスト
		 ******************************************/
		public List<BaseElement> GetElemToDataKind(int dataKind, bool ElemNoSort = false, bool DataKindSort = false, bool DispLebelSort = false)
		{
			// Flattened leaves filtered by DataKind; groups never match, because flattening drops
			// them. The flags map by position, as in GetElemToElemID.
			List<BaseElement> list = GetThisElemToElemList(AllElem, ElemNoSort, DataKindSort, DispLebelSort);

			// グループに内包する要素に対しても対応
			List<BaseElement> resList = new List<BaseElement>();
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i].DataKind == dataKind)
				{
					resList.Add(list[i]);
				}
			}

			return (resList);
		}

		/**@ingroup Group21DB */
		/*! @brief		グループを分解した要素リストを取得します
		 *	@param		elemList				対象要素リスト
		 *	@return		要素リスト
		 ******************************************/
		public List<BaseElement> GetThisElemToElemList(List<BaseElement> elemList, bool ElemNo = true, bool DispLv = false, bool KindNo = false, bool ListIndex = false)
		{
			// Replaces each group by its leaves, recursively and in primList order. Only one
			// ordering applies, chosen in the order ElemNo, DispLv, KindNo, ListIndex; because
			// ElemNo defaults to true, callers must pass false to keep list order.
			List<BaseElement> lstRet = new List<BaseElement>();
			for (int i = 0; i < elemList.Count; i++)
			{
				BaseElement clsBaseElem = elemList[i];
				if (clsBaseElem.ElemID == (int)BaseDB.ElemID.ELEMENT_GROUP)
				{
					//サブリストに追加した分も反映させる
					List<BaseElement> retList = new List<BaseElement>();
					GetThisElemToElemListSub((BaseGroup)clsBaseElem, ref retList);
					foreach (var item in retList)
					{
						lstRet.Add(item);
					}
				}
				else
				{
					lstRet.Add(clsBaseElem);
				}
			}
			if (lstRet.Count > 0)
			{
				if (ElemNo == true)
				{
					lstRet.Sort(CompareElemNoSort);
				}
				else if (DispLv == true)
				{
					lstRet.Sort(CompareDispLevelSort);
				}
				else if (KindNo == true)
				{
					lstRet.Sort(CompareDataKindSort);
				}
				else if (ListIndex == true)
				{
					// ListIndex rebuilds the result with SortListIndexList from each group's
					// GetPrimList(true), keeping the input list order.
					lstRet.Clear();
					lstRet = SortListIndexList(elemList);
				}
			}
			return lstRet;
		}
		private List<BaseElement> SortListIndexList(List<BaseElement> elemList)
		{
			List<BaseElement> ret = new List<BaseElement>();

			for(int i=0;i<elemList.Count;i++ ){

				if (elemList[i].ElemID == (int)ElemID.ELEMENT_GROUP)
				{
					List<BaseElement> primElem = ((BaseGroup)elemList[i]).GetPrimList(true);

					for (int j = 0; j < primElem.Count; j++)
					{
						ret.Add(primElem[j]);
					}
				}
				else
				{
					ret.Add(elemList[i]);
				}
			}

			return ret;
		}

		/// <summary>
		/// Depth-first, so a nested group's leaves appear at that group's position among its
		/// siblings.
		/// </summary>
		private void GetThisElemToElemListSub(BaseGroup group, ref List<BaseElement> retList)
		{
			for (int i = 0; i < group.primList.Count; i++)
			{

				BaseElement clsBaseElem = group.primList[i];
				if (clsBaseElem.ElemID == (int)BaseDB.ElemID.ELEMENT_GROUP)
				{
					//サブリストに追加した分も反映させる
					GetThisElemToElemListSub((BaseGroup)clsBaseElem, ref retList);
				}
				else
				{
					retList.Add(clsBaseElem);
				}
			}
		}

		/**@ingroup Group21DB */
		/*! @brief		レイヤーシンボルを構成する各要素の角度継承
		 *	@param		angle					角度
		 *	@return		なし
		 ******************************************/
		public void AllDataCorrection(double angle)
		{
			// Passes the same angle to every top-level element.
			foreach (BaseElement item in AllElem)
			{
				item.DataCorrection(angle);
			}
		}
	}
}
