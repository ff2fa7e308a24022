/*
 * Lets the user click out a polygon and records it as a floor-heating area. It reuses the
 * point-entry flow of BaseCommandLoft2 and overrides the prompt text and the creation step.
 * AddElement turns the temporary rubber-band lines into a filled floor polygon. It then wraps the
 * polygon in a parts group, pushes undo state, adds the group to the database and redraws.
 */
using System.Windows;

using Briveto.Madori.Common;
using Briveto.Madori.DB;
using Briveto.Madori.Framework;

namespace Briveto.Madori.Framework.Command
{
	//--------------------------------------------------------------------------
	//
	// 床暖房範囲2(多角形)
	//
	//--------------------------------------------------------------------------
	public class BaseCommandLoft3 : BaseCommandLoft2
	{
		/// <summary>
		/// The cmdName argument is ignored; the base always receives the fixed name
		/// "BaseCommandLoft3".
		/// </summary>
		public BaseCommandLoft3(MainPage page, string cmdName) : base(page, "BaseCommandLoft3") {
            CommandMode = CommandType.BaseCommandLoft3;
        }

		//----------------------------------------------------------------------
		//指示メッセージセット　
		//----------------------------------------------------------------------
		public override void SetStatusMessage(int cnt) {
            string msg="";
            // cnt is the number of points already entered. From the third point on, a double click
            // completes the polygon; values outside 0 to 2 show "???" followed by the number.
            switch (cnt) {
                case 0: msg = "床暖房範囲2(多角形)：始点を指示してください(右クリックで操作終了)"; break;
                case 1: msg = "床暖房範囲2(多角形)：次の点を指示してください"; break;
                case 2: msg = "床暖房範囲2(多角形)：次の点を指示してください(ダブルクリックで確定)"; break;
                default: msg = "床暖房範囲2(多角形)：???" + cnt; break;
            }
            if (cnt != 0) { msg += "(右クリックでやり直し)"; }
            // Scrolling is enabled only before the first point (cnt 0), so the view stays fixed
            // while a polygon is partly entered.
            BaseCommand.mainPage.SetStatusBarMessage(msg); SetScrollbarStatus(cnt!=0?false:true);
        }

		//----------------------------------------------------------------------
		//要素追加　
		//----------------------------------------------------------------------
		public override void AddElement(Point pos) {
            BaseArea tmp=new BaseArea();
            // Each temporary line is hidden and contributes its end point, and only the first also
            // contributes its start point. For example, lines A-B, B-C and C-D give the vertices
            // A, B, C, D.
            for (int i = 0; i < tmpLineList.Count; i++) {
                tmpLineList[i].UnDisp();
                if(i==0){
                    tmp.PosList.Add(new BasePoint(tmpLineList[i].X1, tmpLineList[i].Y1));
                }
                tmp.PosList.Add(new BasePoint(tmpLineList[i].X2, tmpLineList[i].Y2));
            }
            tmp.PosNum = tmp.PosList.Count;
            tmp.LineType = 2;//二点鎖線
            tmp.LineColor = 0;//黒
            tmp.LineWidth = lineWidth;
            tmp.DataKind = BaseDef.EL_FLOOR;//床
            tmp.DispLevel = (int)DispLevelType.Floor;
            tmp.FillFlag = 1;
            tmp.FillColor = new int[] { 255, 243, 238 };
            // The polygon is added as an element before being grouped. Undo state is pushed before
            // the group is added to the database, and the redraw comes after.
            mainPageDB.AddElement(tmp);

            BaseGroup baseGroup = new BaseGroup();
            baseGroup.primList.Add(tmp);
            baseGroup.DataKind = BaseDef.GRP_PARTS;//グループ
            baseGroup.GroupName = "室内:床暖房範囲2(多角形)";
            mainPage.AddUndoStack(mainPageDB, true);
            mainPageDB.AddDB(baseGroup);
            mainPage.ReDispCommand(true, false, true);
        }
	}
}
