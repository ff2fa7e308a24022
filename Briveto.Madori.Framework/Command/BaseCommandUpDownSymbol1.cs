/*
 * Implements a polyline command that draws stair up/down marks. Once the user confirms the points,
 * it turns the temporary segments into one arrow polyline and wraps that polyline in a named group
 * in the page database. It also takes an undo snapshot and redraws the page. The status text
 * depends on how many points have been given, and the snap type is read from configuration.
 */
using System.Windows;
using Briveto.Madori.Common;
using Briveto.Madori.DB;
using Briveto.Lib.CustomContorl;
using Briveto.Lib.XmlProfile;

namespace Briveto.Madori.Framework.Command
{
    /*********************************************************************
    //
    // 階段昇降マーク
    // 
    **********************************************************************/
    public class BaseCommandUpDownSymbol1 : BaseCommandLines
    {
        /// <summary>
        /// Only the command mode is set here; point collection and the temporary segments come from
        /// BaseCommandLines.
        /// </summary>
        public BaseCommandUpDownSymbol1(MainPage page, string cmdName)
            : base(page, cmdName)
        {
            this.CommandMode = CommandType.UpDown_Symbol1;
        }

        /// <summary>
        /// 終了処理
        /// </summary>
        public override void BaseEndCommand()
        {
            base.BaseEndCommand();
        }

        /// <summary>
        /// ステータスバーメッセージ
        /// </summary>
        /// <param name="cnt"></param>
        public override void SetStatusMessage(int cnt)
        {
            string strText = "";

            // cnt is the number of points already given: 0 asks for the start point, 1 or 2 ask
            // for the next point, and any higher count falls to the default text with the count
            // shown after "???".
            switch (cnt)
            {
                case 0:
                    strText = "階段昇り線：始点を指示してください(右クリックで操作終了)";
                    break;
                case 1:
                case 2:
                    strText = "階段昇り線：次の点を指示してください(ダブルクリックで確定)";
                    break;
                default:
                    strText = "階段昇り線：???" + cnt;
                    break;
            }

            // The redo hint is added only once at least one point exists, because there is nothing
            // to redo before that.
            if (cnt != 0)
            {
                strText += "(右クリックでやり直し)";
            }
            BaseCommand.mainPage.SetStatusBarMessage(strText);

            // Scrolling is enabled only while no point has been placed.
            this.SetScrollbarStatus(cnt == 0);
        }


        /// <summary>
        /// 要素追加
        /// </summary>
        /// <param name="pos"></param>
        public override void AddElement(Point pos)
        {
            BasePoint sPos = new BasePoint();
            BasePoint ePos = new BasePoint();

            BaseLinesArrow line = new BaseLinesArrow();
            // Each temporary segment is hidden and adds its end point, and only the first segment
            // also adds its start point, so connected segments become one chain. For example, 3
            // segments give 4 points.
            for (int jj = 0; jj < this.tmpLineList.Count; jj++)
            {
                sPos.X = this.tmpLineList[jj].X1;
                sPos.Y = this.tmpLineList[jj].Y1;
                ePos.X = this.tmpLineList[jj].X2;
                ePos.Y = this.tmpLineList[jj].Y2;
                this.tmpLineList[jj].UnDisp();
                if (jj == 0) line.PosList.Add(new BasePoint(this.tmpLineList[jj].X1, this.tmpLineList[jj].Y1));
                line.PosList.Add(new BasePoint(this.tmpLineList[jj].X2, this.tmpLineList[jj].Y2));
            }
            // PosNum is kept equal to the number of points in PosList.
            line.PosNum = line.PosList.Count;
            line.LineType = 0;
            line.LineColor = 0;
            line.LineWidth = 1;
            line.DataKind = 43;
            line.DispLevel = 0;
            BaseCommand.mainPageDB.AddElement(line);
            // 階段グループ作成
            BaseGroup group = new BaseGroup();
            group.primList.Add(line);
            group.DataKind = 41;
            group.GroupName = "階段:階段昇降マーク";
            // The undo snapshot is taken after the element is added but before the group is
            // stored.
            BaseCommand.mainPage.AddUndoStack(BaseCommand.mainPageDB, true);
            BaseCommand.mainPageDB.AddDB(group);
            BaseCommand.mainPage.ReDispCommand(true, false, true);
        }

        /// <summary>
        /// スナップのタイプを設定します
        /// </summary>
        protected override void SetSnapMode()
        {
            // The snap type is read from the CommandSnap section, with 0 passed as the fallback
            // value, and cast to int before ChangeSnap.
            int snapType = (int)XmlInstance.XmlConfig.GetDatumDecimal("CommandSnap", "UpDownSymbol1Snap", 0);
            ChangeSnap(snapType);
        }
    }
}
