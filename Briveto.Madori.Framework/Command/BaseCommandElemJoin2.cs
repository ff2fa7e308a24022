/*
 * Builds a closed, filled area from lines the user picks on the canvas, joining each pair of
 * neighbours at their intersection. Each left click hit-tests the line elements, keeps the
 * original and adds a red, width-2 copy that is trimmed or extended against the previous copy. A
 * right click undoes the last pick, and a double click closes the loop from the last copy to the
 * first. The corner points then become a new area in the database, and the user may delete the
 * original lines. The two lists hold originals and copies at matching indexes, which the undo step
 * relies on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using Briveto.Madori.DB;
using Briveto.Madori.Framework.Dialog;
using Briveto.Madori.Common;

namespace Briveto.Madori.Framework.Command
{
    /// <summary>
    /// 交点つなぎ結合コマンド
    /// </summary>
    public class BaseCommandElemJoin2 : BaseCommand
    {
        /// <summary>
        /// Original lines picked by the user, in click order, kept only so they can be deleted at
        /// the end.
        /// </summary>
        private List<BaseLine> MasterLineList = new List<BaseLine>();
        /// <summary>
        /// Red working copies of MasterLineList at the same indexes; CrossPoint reshapes these,
        /// never the originals.
        /// </summary>
        private List<BaseLine> tmpLineList = new List<BaseLine>();
        /// <summary>
        /// コマンド開始
        /// </summary>
        public BaseCommandElemJoin2(MainPage page) : base(page, "BaseCommandElemJoin2")
        {
            this.CommandMode = Common.CommandType.Join;
            // Post-increment: the message is built for the current counter value, and the counter
            // moves on afterwards.
            this.SetStatusMessage(CommandCounter++);
        }
        public override void ReDrawDispLay()
        {
        }
        /// <summary>
        /// 基底コマンド終了
        /// </summary>
        public override void BaseEndCommand()
        {
            // Hides every remaining red copy and empties both lists, so the next run of the
            // command starts with no selection.
            base.BaseEndCommand();
            this.MasterLineList.Clear();
            for(int i = 0; i < tmpLineList.Count; i++)
            {
                tmpLineList[i].UnDisp();
            }
            this.tmpLineList.Clear();

        }
        /// <summary>
        /// ステータスバーにメッセージをセット
        /// </summary>
        /// <param name="cnt"></param>
        public override void SetStatusMessage(int cnt)
        {
            string msg = "";
            switch (cnt)
            {
                case -1:
                    // Case -1 shows a modal warning and leaves msg empty, so the status bar ends
                    // up showing only the retry hint appended below.
                    CalsarixMessageDialog dlg = new CalsarixMessageDialog("結合：要素がありません。(右クリックで操作終了)", MessageBoxButton.OK, MessageBoxImage.Exclamation, "ＯＫ");
                    dlg.Owner = mainPage;
                    dlg.ShowDialog();
                    msg = "";
                    break;
                case 0:
                    msg = "結合：最初の線分を選択してください";
                    break;
                case 1:
                    msg = "結合：次の線分を選択してください";
                    // Overwrites the plain text above so the message includes how many copies are
                    // selected so far.
                    msg = string.Format("結合：次の線分を選択してください。({0}要素選択されています)", this.tmpLineList.Count);
                    break;
                default:
                    msg = "結合：???" + cnt;
                    break;
            }

            // Every state except the first pick gets the right-click retry hint, including the
            // unknown-counter default.
            if (cnt != 0)
            {
                msg = msg + "(右クリックでやり直し)";
            }
            BaseCommand.mainPage.SetStatusBarMessage(msg);
        }
        /// <summary>
        /// マウス操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void BaseMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Point inputPoint = e.GetPosition(mainPageDB.Ink);

            SnapPoint snapPoint = new SnapPoint(inputPoint.X, inputPoint.Y);
            UnitPoint unitPoint = new UnitPoint(snapPoint.X, snapPoint.Y);
            Point dispPoing = new Point(unitPoint.X, unitPoint.Y);

            // Only the first element whose hit test passes is taken, so overlapping lines yield
            // one pick per click; picking the same line twice is not prevented.
            List<BaseElement> retList = mainPageDB.GetElemToElemID(BaseDef.FIG_LINE, false, false, false);
            bool IsGetItem = false;
            foreach (BaseElement el in retList)
            {
                if (el.HitTest(inputPoint.X, inputPoint.Y))
                {

                    IsGetItem = true;
                    // The hit element is cast to BaseLine, so the list from GetElemToElemID is
                    // expected to hold only lines.
                    MasterLineList.Add((BaseLine)el);
                    break;
                }
            }
            if (IsGetItem)
            {
                BaseLine copyLine = new BaseLine();
                copyLine = (BaseLine)MasterLineList[MasterLineList.Count - 1].CreateCopy();
                copyLine.LineColor = (new ColorConvert().RGB2ColorRef(255, 0, 0));
                copyLine.LineWidth = 2;
                mainPageDB.AddElement(copyLine);
                tmpLineList.Add(copyLine);
                // From the second pick on, the previous copy and the new one are cut to their
                // shared corner, so each click closes one vertex.
                if (tmpLineList.Count > 1)
                {
                    BaseLine prevLine = tmpLineList[tmpLineList.Count - 2];
                    BaseLine nowLine = tmpLineList[tmpLineList.Count - 1];
                    this.CrossPoint(prevLine, nowLine);
                }
                this.SetStatusMessage(CommandCounter);
            }
            // All copies are hidden and redrawn so coordinate changes made by CrossPoint show up;
            // this runs even when the click hit nothing.
            foreach (BaseLine brl in tmpLineList)
            {
                BaseElement bel = (BaseElement)brl;
                bel.UnDisp();
                bel.Disp();
            }
            this.Status = true;

        }

        /// <summary>
        /// Moves the endpoint of each line that lies nearer the intersection onto it. line1 is then
        /// oriented so (X2,Y2) is the corner. line2's corner stays in X1, or moves there only when
        /// bLine2lock is set. Example: line1 (10,0)-(0,0) with corner (8,0): d1=2 &lt; d2=8, so X1
        /// becomes (8,0) and the swap gives (0,0)-(8,0).
        /// </summary>
        private void CrossPoint(BaseLine line1,BaseLine line2,bool bLine2lock = false)
        {
            /////////////  ★ 交点計算  ★
            BaseGeo baseGeo = new BaseGeo();
            List<BasePoint> posList = new List<BasePoint>();
            posList.Add(new BasePoint(line1.X1, line1.Y1));
            posList.Add(new BasePoint(line1.X2, line1.Y2));
            posList.Add(new BasePoint(line2.X1, line2.Y1));
            posList.Add(new BasePoint(line2.X2, line2.Y2));
            BasePoint crosspoint = new BasePoint(); ;
            // When no intersection exists, a warning is shown and both lines stay unchanged.
            if (baseGeo.GetCrossLine(posList,ref crosspoint) == (int)GeoRet.NoHit)
            {
                CalsarixMessageDialog dlg = new CalsarixMessageDialog("交点が見つかりません。", MessageBoxButton.OK, MessageBoxImage.Exclamation, "ＯＫ");
                dlg.Owner = mainPage;
                dlg.ShowDialog();
                return;
            }
            double d1,d2;
            bool bFlip = false;
            d1 = baseGeo.GetLineLen(new BasePoint(line1.X1, line1.Y1), crosspoint);
            d2 = baseGeo.GetLineLen(new BasePoint(line1.X2, line1.Y2), crosspoint);
            if (d1 < d2)
            {
                line1.X1 = crosspoint.X;
                line1.Y1 = crosspoint.Y;
                bFlip = true;
            }
            else
            {
                line1.X2 = crosspoint.X;
                line1.Y2 = crosspoint.Y;
            }
            if(bFlip)
            {
                double tmpX = line1.X2;
                double tmpY = line1.Y2;
                line1.X2 = line1.X1;
                line1.Y2 = line1.Y1;
                line1.X1 = tmpX;
                line1.Y1 = tmpY;
            }


            // Reset so the line1 result does not decide whether line2 is swapped.
            bFlip = false;
            d1 = baseGeo.GetLineLen(new BasePoint(line2.X1, line2.Y1), crosspoint);
            d2 = baseGeo.GetLineLen(new BasePoint(line2.X2, line2.Y2), crosspoint);
            if (d1 < d2)
            {
                line2.X1 = crosspoint.X;
                line2.Y1 = crosspoint.Y;
            }
            else
            {
                line2.X2 = crosspoint.X;
                line2.Y2 = crosspoint.Y;
                bFlip = true;
            }
            // Without the lock, line2 may keep its corner in X2. With it, as in the closing join,
            // the corner ends up in X1, which AddElement reads as a vertex.
            if (bFlip && bLine2lock)
            {
                double tmpX = line2.X2;
                double tmpY = line2.Y2;
                line2.X2 = line2.X1;
                line2.Y2 = line2.Y1;
                line2.X1 = tmpX;
                line2.Y1 = tmpY;
            }
        }
        /// <summary>
        /// マウスダブルクリック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void BaseMouseLeftButtonDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {

            CalsarixMessageDialog dlg;
            dlg = new CalsarixMessageDialog("終了しますか？", MessageBoxButton.OKCancel, MessageBoxImage.Question, "はい,いいえ");
            dlg.Owner = mainPage;
            dlg.ShowDialog();
            // Choosing No keeps the command running with the current selection.
            if (dlg.GetDlgResult() == MessageBoxResult.Cancel)
            {
                return;
            }
            // Fewer than two lines cannot form an area, so the command keeps waiting for more
            // picks.
            if(tmpLineList.Count < 2)
            {
                return;
            }

            Point inputPoint = e.GetPosition(mainPageDB.Ink);


            this.AddElement(inputPoint);

            CommandCounter = 0;
            tmpLineList.Clear();
            dlg = new CalsarixMessageDialog("選択した元要素を削除しますか？\n(不要であれば要素削減のため削除を推薦します。)\n他の領域作成のために必要な場合は不要になったら削除してください", MessageBoxButton.OKCancel, MessageBoxImage.Question, "削除しない,削除する");
            dlg.Owner = mainPage;
            dlg.ShowDialog();
            // Originals are deleted only when the dialog closes with the Cancel result, the second
            // button in the "削除しない,削除する" pair.
            if (dlg.DialogResult == true && dlg.GetDlgResult() == MessageBoxResult.Cancel)
            {
                for (int i = 0; i < MasterLineList.Count; i++)
                {
                    MasterLineList[i].UnDisp();
                    mainPageDB.DelElem(MasterLineList[i]);
                }

            }

            // Emptied after the optional deletion, so BaseEndCommand finds no originals left.
            this.MasterLineList.Clear();
            this.SetStatusMessage(CommandCounter);
            this.BaseEndCommand();
        }

        /// <summary>
        /// 要素追加
        /// </summary>
        /// <param name="pos">追加決定点</param>
        public override void AddElement(Point pos)
        {

            // Expects at least one copy in tmpLineList, because the first and last entries are
            // read; the double-click handler makes sure there are at least two.
            BaseArea cutArea = new BaseArea();
            BaseLine lastLine = tmpLineList[tmpLineList.Count - 1];
            BaseLine firstLine = tmpLineList[0];
            // Joins the last copy to the first with the lock, so the first copy's X1 becomes the
            // closing corner.
            this.CrossPoint(lastLine, firstLine,true);

            // Each copy's start point (X1,Y1) is one vertex in pick order, and the first vertex is
            // repeated at the end. For example, 4 lines give 5 points.
            for (int i = 0; i < tmpLineList.Count; i++)
            {
                BaseLine line = tmpLineList[i];
                cutArea.PosList.Add(new BasePoint(line.X1, line.Y1));
                if (i == tmpLineList.Count - 1)
                {
                    cutArea.PosList.Add(new BasePoint(cutArea.PosList[0].X, cutArea.PosList[0].Y));
                }
            }
            cutArea.PosNum = cutArea.PosList.Count;//ポイント数セット
            //線色など
            cutArea.LineType = (int)PaletteManager.LinePalette_LineType;
            cutArea.LineColor = PaletteManager.MainPalette_DefColor_Line;
            cutArea.LineWidth = PaletteManager.MainPalette_LineBold;
            cutArea.DataKind = BaseDef.EL_AREA;
            cutArea.DispLevel = 0;
            cutArea.FillFlag = (int)BaseArea.AREAFILL.FILL;//塗りつぶしから固定

            // 塗り色のセット
            int[] conv_ColArray;
            int tmpColor;

            tmpColor = PaletteManager.MainPalette_DefColor_Fill;
            // The palette fill is an int colour reference, converted here to the component array
            // that FillColor takes.
            conv_ColArray = new ColorConvert().Colorref2RGB(tmpColor);
            cutArea.FillColor = conv_ColArray;


            // The undo snapshot is pushed before AddDB, so undo returns to the state without the
            // new area.
            mainPage.AddUndoStack(mainPageDB, true);

            mainPageDB.AddDB(cutArea);
            mainPage.ReDispCommand(true, false, true);
            Status = false;
        }
        /// <summary>
        /// マウスボタン右処理(前のステップになど)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void BaseMouseRightButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Point inputPoint = e.GetPosition(mainPageDB.Ink);

            // Copies are hidden first because the last one is removed from the list and would
            // otherwise stay drawn.
            foreach(BaseLine line in tmpLineList)
            {
                line.UnDisp();
            }

            // Both lists are popped together to keep their indexes aligned; trimming already
            // applied to the remaining copies is not reverted.
            if ((tmpLineList.Count - 1) >= 0)
            {
                tmpLineList.RemoveAt(tmpLineList.Count - 1);
                MasterLineList.RemoveAt(MasterLineList.Count - 1);
            }

            foreach(BaseLine line in tmpLineList)
            {
                line.Disp();
            }

            SetStatusMessage(CommandCounter);
            // A negative counter ends the command through the base class's Status handling.
            if (CommandCounter < 0)
            {
                Status = false;
            }
        }
    }
}
