/*
 * Joins two wall elements that meet at a clicked point into one polyline wall. On a left click,
 * WallConnect scans AllElem for the first two wall lines or polylines with an end within tolerance
 * of the click. It returns their indices and a merged vertex list. The click handler copies the
 * first wall's line style onto that list, pushes an undo snapshot, deletes both source walls, adds
 * the merged wall and redraws. Every click, left or right, ends by clearing Status.
 */
using Briveto.Madori;
using Briveto.Madori.Common;
using Briveto.Madori.DB;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Ink;
using System.Windows.Input;

namespace Briveto.Madori.Framework.Command
{
	public class BaseCommandWallBond : BaseCommand
	{
		public BaseCommandWallBond(MainPage page)
			: base(page, "BaseCommandWallBond")
		{
			CommandMode = CommandType.WallBond;

			// The prompt shown depends on CommandCounter; a zero counter gives the
			// pick-a-join-point message.
			SetStatusMessage(CommandCounter);

		}

		public override void BaseEndCommand()
		{
			base.BaseEndCommand();
			PaletteManager.RoomPalette.CmdNo = 0;
		}

		public override void SetStatusMessage(int cnt)
		{
			string msg = "";
			if (cnt == 0)
			{
				msg = "壁結合：壁の結合点を指示して下さい(右クリックで操作終了)";
			}
			else
			{
				msg = "壁結合：???" + cnt;
			}

			if (cnt != 0)
			{
				msg += "(右クリックでやり直し)";
			}

			mainPage.SetStatusBarMessage(msg);
			// Scrolling is enabled only while no step is in progress (cnt is 0).
			SetScrollbarStatus(cnt == 0 ? true : false);
		}
		public override void BaseMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			BasePoint clickPos = new BasePoint();
			// The click is read relative to the ink canvas, then converted with Coord.ConvToUnit
			// so it is in the same space as the element coordinates WallConnect compares it with.
			clickPos.X = e.GetPosition(mainPageDB.Ink).X;
			clickPos.Y = e.GetPosition(mainPageDB.Ink).Y;
			int iSelEl1;
			int iSelEl2;
			BaseLines snap = new BaseLines();
			BaseLines newElem;

			// WallConnect overwrites these with 0, so only the pos1or2 check guards their use
			// below.
			iSelEl1 = -1;
			iSelEl2 = -1;

			int pos1or2;

			//結合位置を作成

			WallConnect(
					Coord.ConvToUnit(clickPos, false),
					ref snap.PosList,
					ref iSelEl1,
					ref iSelEl2,
					out pos1or2
				);

			//作成に失敗した場合は終了
			if (pos1or2 != 2)
			{

				// Fewer than two wall ends lay near the click, so the drawing is left unchanged.
				Status = false;
				return;
			}

			//結合線を作成
			newElem = snap;
			// Style and kind come from the wall found first in AllElem order.
			newElem.LineType = mainPageDB.AllElem[iSelEl1].LineType;
			newElem.LineColor = mainPageDB.AllElem[iSelEl1].LineColor;
			newElem.LineWidth = mainPageDB.AllElem[iSelEl1].LineWidth;
			newElem.DataKind = mainPageDB.AllElem[iSelEl1].DataKind;
			newElem.DispLevel = 0;
			// PosNum is kept equal to the vertex count of the merged list.
			newElem.PosNum = newElem.PosList.Count;

			// The snapshot is taken before both deletions, so one undo restores the two original
			// walls.
			mainPage.AddUndoStack(mainPageDB, true);
			//結合元の壁を削除する
			mainPageDB.DelElem(mainPageDB.AllElem[iSelEl2]);
			// iSelEl1 is always the smaller index because WallConnect finds it earlier, so it
			// still names the first wall after the later one is removed.
			mainPageDB.DelElem(mainPageDB.AllElem[iSelEl1]);
			//繋がった壁を図面に追加する
			mainPageDB.AddDB(newElem);
			mainPage.ReDispCommand(true, false, true);
			Status = false;
		}

		public override void BaseMouseRightButtonDown(object sender, MouseButtonEventArgs e)
		{
			Status = false;
		}

		/// <summary>
		/// 指した点からの壁を繋げる関数
		/// </summary>
		private void WallConnect(BasePoint Pos, ref List<BasePoint> lstPos, ref int SelElemNo1, ref int SelElemNo2, out int iCount)
		{
			// Outputs iCount as the number of matched ends (0 to 2), the two element indices, and,
			// only when iCount is 2, the merged vertex list in lstPos.
			BaseGeo computaion = new BaseGeo();
			BasePoint cp = new BasePoint();
			BasePoint sp = new BasePoint();
			BasePoint ep = new BasePoint();

			int col = 0;
			int row = 0;
			double dis1 = 0.0;
			double dis2 = 0.0;
			double stX = 0.0;
			double stY = 0.0;
			double endX = 0.0;
			double endY = 0.0;
			double edX = 0.0;
			double edY = 0.0;
			double ddX = 0.0;
			double ddY = 0.0;

			iCount = 0;
			SelElemNo1 = 0;
			SelElemNo2 = 0;

			// A new list replaces the caller's, so snap.PosList stays empty when fewer than two
			// ends match.
			lstPos = new List<BasePoint>();

			for (int i = 0; i < mainPageDB.AllElem.Count; i++)
			{
				if (mainPageDB.AllElem[i].ElemID == BaseDef.FIG_LINE ||
					mainPageDB.AllElem[i].ElemID == BaseDef.FIG_LINES)
				{
					if (mainPageDB.AllElem[i].IsWallElement1())
					{
						if (mainPageDB.AllElem[i].ElemID == BaseDef.FIG_LINE)
						{
							edX = ((BaseLine)mainPageDB.AllElem[i]).X1;
							edY = ((BaseLine)mainPageDB.AllElem[i]).Y1;
							ddX = ((BaseLine)mainPageDB.AllElem[i]).X2;
							ddY = ((BaseLine)mainPageDB.AllElem[i]).Y2;
						}
						else if (mainPageDB.AllElem[i].ElemID == BaseDef.FIG_LINES)
						{
							// For a polyline, only its first and last vertices can be join ends.
							edX = ((BaseLines)mainPageDB.AllElem[i]).PosList[0].X;
							edY = ((BaseLines)mainPageDB.AllElem[i]).PosList[0].Y;
							ddX = ((BaseLines)mainPageDB.AllElem[i]).PosList[((BaseLines)mainPageDB.AllElem[i]).PosList.Count - 1].X;
							ddY = ((BaseLines)mainPageDB.AllElem[i]).PosList[((BaseLines)mainPageDB.AllElem[i]).PosList.Count - 1].Y;
						}

						cp.X = Pos.X;
						cp.Y = Pos.Y;
						sp.X = edX;
						sp.Y = edY;
						ep.X = ddX;
						ep.Y = ddY;

						// The match tolerance is half a shaku plus 5 units.
						double wallN = Coord.halfShakuUnit;
						wallN += 5.0;

						// The start point is tested first, and the end point only if the start
						// misses, so each element contributes at most one end; row and col record
						// 1 for a start and 2 for an end.
						if (computaion.GetSamPoint(cp, sp, wallN) == (int)HtoVHitType.Hit)
						{

							if (iCount == 0)
							{
								SelElemNo1 = i;
								dis1 = Math.Sqrt((Pos.X - edX) * (Pos.X - edX) + (Pos.Y - edY) * (Pos.Y - edY));
								row = 1;
								stX = edX;
								stY = edY;
								iCount++;
							}
							else
							{
								SelElemNo2 = i;
								dis2 = Math.Sqrt((Pos.X - edX) * (Pos.X - edX) + (Pos.Y - edY) * (Pos.Y - edY));
								col = 1;
								endX = edX;
								endY = edY;
								iCount++;
								// Scanning stops at the second match, so if more walls meet at the
								// point, only the first two in AllElem order are joined.
								break;
							}
						}
						else if (computaion.GetSamPoint(cp, ep, wallN) == (int)HtoVHitType.Hit)
						{
							if (iCount == 0)
							{
								SelElemNo1 = i;
								dis1 = Math.Sqrt((Pos.X - ddX) * (Pos.X - ddX) + (Pos.Y - ddY) * (Pos.Y - ddY));
								row = 2;
								stX = ddX;
								stY = ddY;
								iCount++;
								continue;
							}
							else
							{
								SelElemNo2 = i;
								dis2 = Math.Sqrt((Pos.X - ddX) * (Pos.X - ddX) + (Pos.Y - ddY) * (Pos.Y - ddY));
								col = 2;
								endX = ddX;
								endY = ddY;
								iCount++;
								break;
							}
						}
					}
				}
			}


			// The shared vertex kept is the matched end farther from the click; the nearer one is
			// dropped. Example: A (0,0)-(100,0) matched at its end, B (103,0)-(103,100) matched at
			// its start, click (101,0): dis1=1 and dis2=2 give (0,0),(103,0),(103,100).
			if (iCount == 2)
			{
				// The first wall is walked toward its matched end, which is replaced by the second
				// wall's matched end (endX,endY).
				if (dis1 < dis2)
				{
					if (mainPageDB.AllElem[SelElemNo1].ElemID == BaseDef.FIG_LINE)
					{
						if (row == 1)
						{
							lstPos.Add(new BasePoint(((BaseLine)mainPageDB.AllElem[SelElemNo1]).X2, ((BaseLine)mainPageDB.AllElem[SelElemNo1]).Y2));
							lstPos.Add(new BasePoint(endX, endY));
						}
						else
						{
							lstPos.Add(new BasePoint(((BaseLine)mainPageDB.AllElem[SelElemNo1]).X1, ((BaseLine)mainPageDB.AllElem[SelElemNo1]).Y1));
							lstPos.Add(new BasePoint(endX, endY));
						}
					}
					else
					{
						if (row == 1)
						{
							// Walks backward and stops before index 0, the matched start being
							// replaced.
							for (int j = ((BaseLines)mainPageDB.AllElem[SelElemNo1]).PosList.Count - 1; j > 0; j--)
							{
								lstPos.Add(new BasePoint(((BaseLines)mainPageDB.AllElem[SelElemNo1]).PosList[j].X, ((BaseLines)mainPageDB.AllElem[SelElemNo1]).PosList[j].Y));
							}
							lstPos.Add(new BasePoint(endX, endY));
						}
						else
						{
							// Walks forward and stops before the last vertex, the matched end
							// being replaced.
							for (int j = 0; j < ((BaseLines)mainPageDB.AllElem[SelElemNo1]).PosList.Count - 1; j++)
							{
								lstPos.Add(new BasePoint(((BaseLines)mainPageDB.AllElem[SelElemNo1]).PosList[j].X, ((BaseLines)mainPageDB.AllElem[SelElemNo1]).PosList[j].Y));
							}
							lstPos.Add(new BasePoint(endX, endY));
						}
					}

					// The second wall is appended from its matched end outward, skipping the
					// matched vertex already added.
					if (mainPageDB.AllElem[SelElemNo2].ElemID == BaseDef.FIG_LINE)
					{
						if (col == 1)
						{
							lstPos.Add(new BasePoint(((BaseLine)mainPageDB.AllElem[SelElemNo2]).X2, ((BaseLine)mainPageDB.AllElem[SelElemNo2]).Y2));
						}
						else
						{
							lstPos.Add(new BasePoint(((BaseLine)mainPageDB.AllElem[SelElemNo2]).X1, ((BaseLine)mainPageDB.AllElem[SelElemNo2]).Y1));
						}
					}
					else
					{
						if (col == 1)
						{
							// Start matched: indices 1 to the end, since index 0 is the joint.
							for (int j = 1; j < ((BaseLines)mainPageDB.AllElem[SelElemNo2]).PosList.Count; j++)
							{
								lstPos.Add(new BasePoint(((BaseLines)mainPageDB.AllElem[SelElemNo2]).PosList[j].X, ((BaseLines)mainPageDB.AllElem[SelElemNo2]).PosList[j].Y));
							}
						}
						else
						{
							// End matched: from the second-to-last vertex back to index 0.
							for (int j = ((BaseLines)mainPageDB.AllElem[SelElemNo2]).PosList.Count - 2; j >= 0; j--)
							{
								lstPos.Add(new BasePoint(((BaseLines)mainPageDB.AllElem[SelElemNo2]).PosList[j].X, ((BaseLines)mainPageDB.AllElem[SelElemNo2]).PosList[j].Y));
							}
						}
					}
				}
				else
				{
					// Mirror case, also taken on a tie: the second wall is walked first and its
					// matched end is replaced by the first wall's (stX,stY), then the first wall
					// is appended outward.
					if (mainPageDB.AllElem[SelElemNo2].ElemID == BaseDef.FIG_LINE)
					{
						if (col == 1)
						{
							lstPos.Add(new BasePoint(((BaseLine)mainPageDB.AllElem[SelElemNo2]).X2, ((BaseLine)mainPageDB.AllElem[SelElemNo2]).Y2));
							lstPos.Add(new BasePoint(stX, stY));
						}
						else
						{
							lstPos.Add(new BasePoint(((BaseLine)mainPageDB.AllElem[SelElemNo2]).X1, ((BaseLine)mainPageDB.AllElem[SelElemNo2]).Y1));
							lstPos.Add(new BasePoint(stX, stY));
						}
					}
					else
					{
						if (col == 1)
						{
							for (int j = ((BaseLines)mainPageDB.AllElem[SelElemNo2]).PosList.Count - 1; j > 0; j--)
							{
								lstPos.Add(new BasePoint(((BaseLines)mainPageDB.AllElem[SelElemNo2]).PosList[j].X, ((BaseLines)mainPageDB.AllElem[SelElemNo2]).PosList[j].Y));
							}
							lstPos.Add(new BasePoint(stX, stY));
						}
						else
						{
							for (int j = 0; j < ((BaseLines)mainPageDB.AllElem[SelElemNo2]).PosList.Count - 1; j++)
							{
								lstPos.Add(new BasePoint(((BaseLines)mainPageDB.AllElem[SelElemNo2]).PosList[j].X, ((BaseLines)mainPageDB.AllElem[SelElemNo2]).PosList[j].Y));
							}
							lstPos.Add(new BasePoint(stX, stY));
						}
					}

					if (mainPageDB.AllElem[SelElemNo1].ElemID == BaseDef.FIG_LINE)
					{
						if (row == 1)
						{
							lstPos.Add(new BasePoint(((BaseLine)mainPageDB.AllElem[SelElemNo1]).X2, ((BaseLine)mainPageDB.AllElem[SelElemNo1]).Y2));
						}
						else
						{
							lstPos.Add(new BasePoint(((BaseLine)mainPageDB.AllElem[SelElemNo1]).X1, ((BaseLine)mainPageDB.AllElem[SelElemNo1]).Y1));
						}
					}
					else
					{
						if (row == 1)
						{
							for (int j = 1; j < ((BaseLines)mainPageDB.AllElem[SelElemNo1]).PosList.Count; j++)
							{
								lstPos.Add(new BasePoint(((BaseLines)mainPageDB.AllElem[SelElemNo1]).PosList[j].X, ((BaseLines)mainPageDB.AllElem[SelElemNo1]).PosList[j].Y));
							}
						}
						else
						{
							for (int j = ((BaseLines)mainPageDB.AllElem[SelElemNo1]).PosList.Count - 2; j >= 0; j--)
							{
								lstPos.Add(new BasePoint(((BaseLines)mainPageDB.AllElem[SelElemNo1]).PosList[j].X, ((BaseLines)mainPageDB.AllElem[SelElemNo1]).PosList[j].Y));
							}
						}
					}
				}
			}
		}
	}
}
