/*
 * Draws hanging walls as dotted lines, one per pair of clicks. The first click fixes the start
 * point and adds a rubber-band line that follows the mouse. The second click stores the line after
 * an undo snapshot and returns to stage 0 without ending the command, so further walls can be
 * drawn. The stored width comes from the configured partition thickness, or from the nearest wall
 * found at the start point. A right click undoes the pending start point, or leaves the command
 * when none is pending.
 */
using Briveto.Lib.XmlProfile;
using Briveto.Madori.Common;
using Briveto.Madori.DB;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace Briveto.Madori.Framework.Command
{
    /// <summary>
    /// コマンド　ハンギングウォール
    /// </summary>
    public class BaseCommandHangingWall : BaseCommand
    {
        /// <summary>
        /// The rubber-band preview, created on the first click and stretched by BaseMouseMove.
        /// </summary>
        public BaseLine tmpLine = null;

        /// <summary>
        /// Sets the command mode and shows the start-point prompt.
        /// </summary>
        public BaseCommandHangingWall(MainPage page)
            : base(page, "BaseCommandHangingWall")
        {
            CommandMode = Madori.Common.CommandType.E_HANGING_WALL;

            SetStatusMessage(CommandCounter);
        }

        public override void BaseEndCommand()
        {
            base.BaseEndCommand();

            if (tmpLine != null)
            {
                tmpLine.UnDisp();
            }
            PaletteManager.RoomPalette.CmdNo = (int)PaletteManager.CmdRoom.NONE;
        }


        /// <summary>
        /// ステータスメッセージ設定
        /// </summary>
        /// <param name="cnt"></param>
        public override void SetStatusMessage(int cnt)
        {
            string msg = "";

            switch (cnt)
            {
                case 0:
                    msg = "下がり壁：始点を指示してください(右クリックで操作終了)";
                    break;
                case 1:
                    msg = "下がり壁：終点を指示してください";
                    break;
                default:
                    msg = "下がり壁：???" + cnt;
                    break;
            }
            if (cnt != 0)
            {
                msg += "(右クリックでやり直し)";
            }
            mainPage.SetStatusBarMessage(msg);

            //ラバーバンドの有効設定
            SetScrollbarStatus(cnt == 0 ? true : false);
        }

        /// <summary>
        /// 左クリック押下時の動き
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void BaseMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Point TargetPoint = e.GetPosition(mainPageDB.Ink);

            // The first click fixes the start point and adds a zero-length preview there.
            if (CommandCounter == 0)
            {
                MouseDownPos = TargetPoint;
                CommandCounter++;

                //一時的な線データを生成

                tmpLine = new BaseLine(new SnapPoint(MouseDownPos.X, MouseDownPos.Y),
                                         new SnapPoint(TargetPoint.X, TargetPoint.Y));


                mainPageDB.AddElement(tmpLine);
            }
            else
            {
                // A second click on the start point is ignored, so no zero-length wall is stored.
                if (SamePointCheck(MouseDownPos, TargetPoint))
                {
                    return;
                }

                tmpLine.UnDisp();

                // AddElement uses the start point held in MouseDownPos, so it must be called
                // before that value changes.
                AddElement(TargetPoint);

                // Unlike the pillar and hatch commands, Status is set to true here. The counter
                // goes back to 0 so the next click starts a new wall in the same run.
                CommandCounter = 0;
                Status = true;
            }

            //ステータスメッセージ設定
            SetStatusMessage(CommandCounter);
        }
        /// <summary>
        /// 近傍の線要素リストから、座標に最も近い線要素を選択し要素番号を返す。
        /// </summary>
        /// <param name="list">線要素リスト</param>
        /// <param name="pos">配置座標</param>
        /// <returns>線要素リスト中の指定要素番号</returns>
        protected int SearchNearWall(List<BaseLine> list, DispPoint pos)
        {
            BaseGeo bgeo = new BaseGeo();
            // Tracks the smallest distance seen. Its start value is double.MaxValue, so the first
            // element always becomes the candidate.
            double dist = double.MaxValue;
            int nearNo = 0;

            BasePoint TargetPoint = new BasePoint(0, 0);

            // Each line's nearest point to pos is found with Coord.GetNearPoint, and the distance
            // to that point is compared.
            for (int idx = 0; idx < list.Count; idx++)
            {
                // 線に垂直に交差する線のノードを取得し、近い座標を取得
                TargetPoint = Coord.GetNearPoint(new BasePoint(list[idx].X1, list[idx].Y1),
                                                 new BasePoint(list[idx].X2, list[idx].Y2),
                                                 pos);

                double tmpdist = bgeo.GetLineLen(pos, TargetPoint);

                // The strict comparison keeps the earliest index on ties. For distances 5, 3 and 3
                // the result is 1.
                if (tmpdist < dist)
                {
                    dist = tmpdist;
                    nearNo = idx;
                }
            }

            // An empty list returns 0, which is why AddElement calls this only when the list has
            // entries.
            return nearNo;

        }

        /// <summary>
        /// Builds the wall from the start point to pos as a dotted line of colour 0.
        /// </summary>
        public override void AddElement(Point pos)
        {
            BaseLine line = new BaseLine(new SnapPoint(MouseDownPos.X, MouseDownPos.Y),
                                               new SnapPoint(pos.X, pos.Y));
            
            line.LineType = LineTypeNo.Dot;
            line.LineColor = 0;

            // 間仕切の厚みを取得
            int WallThickTypePartitionWall = (int)XmlInstance.XmlConfig.GetDatumDecimal("WALL", "WallThickTypePartitionWall");
            // The default width is the partition-wall thickness whose type number is stored under
            // WALL in the config.
            line.LineWidth = DialogManager.GetWallThickVal(WallThickTypePartitionWall);

            // Looks up wall lines at the start point. If any are found, the nearest one's width
            // replaces the default, so the hanging wall matches the wall it starts from.
            List<BaseLine> beamList = mainPageDB.GetWallElementInformation(1, MouseDownPos.X, MouseDownPos.Y);

            if (beamList.Count > 0)
            {
                // 近傍の間仕切壁を検索して取得
                int nearBeamNo = SearchNearWall(beamList, new DispPoint(MouseDownPos.X, MouseDownPos.Y));
                line.LineWidth = beamList[nearBeamNo].LineWidth;
            }

            // The kind is EL_SWALL and the display level is fixed at -1, not read from the config
            // as the pillar levels are.
            line.DataKind = BaseDef.EL_SWALL;

            // レベルを設定
            int wall_level = -1;
            line.DispLevel = wall_level;

            // The undo snapshot is taken before the line is added, and the view is then redrawn.
            mainPage.AddUndoStack(mainPageDB, true);
            mainPageDB.AddDB(line);
            mainPage.ReDispCommand(true, false, true);
        }
        /// <summary>
        /// While a start point is fixed, the preview runs from it to the cursor.
        /// </summary>
        public override void BaseMouseMove(object sender, MouseEventArgs e)
        {
            Point TargetPoint = e.GetPosition(mainPageDB.Ink);

            //座標表示用XY座標
            if (CommandCounter != 0)
            {
                tmpLine.UnDisp();
                tmpLine.SetPoint(
                    new SnapPoint(MouseDownPos.X, MouseDownPos.Y),
                    new SnapPoint(TargetPoint.X, TargetPoint.Y));

                tmpLine.DragDisp();
            }
        }

        /// <summary>
        /// At stage 0 this ends the command. Otherwise it drops the pending start point and hides
        /// the preview. The next first click creates a new preview line.
        /// </summary>
        public override void BaseMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (CommandCounter == 0)
            {
                //コマンドを抜ける
                Status = false;
                return;
            }
            CommandCounter--;
            SetStatusMessage(CommandCounter);

            tmpLine.UnDisp();
        }
    }
}
