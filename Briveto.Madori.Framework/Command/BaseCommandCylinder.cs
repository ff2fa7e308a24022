/*
 * Places one round pillar with two clicks: a centre point, then a point on the circumference.
 * Between the clicks, a temporary zero-radius ellipse follows the cursor as a preview. On the
 * second click a filled circle is built whose kind and display level depend on the constructor's
 * mode and a maintenance config flag. The circle is stored after an undo snapshot, and the command
 * ends.
 */
using Briveto.Madori.DB;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Briveto.Lib.XmlProfile;
using Briveto.Madori.Common;
using Briveto.Lib.Geo2D;

namespace Briveto.Madori.Framework.Command
{
    /// <summary>
    /// 柱(円形)コマンド
    /// </summary>
    public class BaseCommandCylinder : BaseCommand
    {
        /// <summary>
        /// The preview circle, created on the first click and resized on every mouse move.
        /// </summary>
        BaseEllipse tmpCylinder;
        /// <summary>
        /// The code compares this value with WallMode.CEILING to choose the partition kind, and any
        /// other value gives the structural kind.
        /// </summary>
        int wallMode;		// 間仕切壁:0, 構造壁:1

        /// <summary>
        /// Stores the caller's mode for use when the pillar is created on the second click.
        /// </summary>
        public BaseCommandCylinder(Framework.MainPage page, int mode)
            : base(page, "BaseCommandCylinder")
        {
            CommandMode = Madori.Common.CommandType.CYLINDER;
            wallMode = mode;
            tmpCylinder = null;
            SetStatusMessage(CommandCounter);
        }

        /// <summary>
        /// Runs the base cleanup, hides the preview if one was made, and resets the room palette
        /// command.
        /// </summary>
        public override void BaseEndCommand()
        {
            base.BaseEndCommand();

            if (tmpCylinder != null)
            {
                tmpCylinder.UnDisp();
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
                    msg = "柱(円形)：中心点を指示してください(右クリックで操作終了)";
                    break;
                case 1:
                    msg = "柱(円形)：通過点を指示してください";
                    break;
                default:
                    msg = "柱(円形)：???" + cnt;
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

            // The first click fixes the centre and adds a zero-radius preview circle there.
            if (CommandCounter == 0)
            {
                MouseDownPos = TargetPoint;
                CommandCounter++;
                //一時的な円データを生成
                tmpCylinder = new BaseEllipse(TargetPoint.X, TargetPoint.Y, 0);

                mainPageDB.AddElement(tmpCylinder);
            }
            else
            {
                // A second click on the centre is ignored, so a pillar never has a zero radius.
                if (SamePointCheck(MouseDownPos, TargetPoint))
                {
                    return;
                }

                tmpCylinder.UnDisp();

                DispPoint disp1 = new DispPoint(MouseDownPos.X, MouseDownPos.Y);
                DispPoint disp2 = new DispPoint(TargetPoint.X, TargetPoint.Y);

                BaseGeo bgeo = new BaseGeo();
                // 半径を取得
                double radius = bgeo.GetLineLen(new BasePoint(MouseDownPos.X, MouseDownPos.Y), new BasePoint(TargetPoint.X, TargetPoint.Y));
                var cylinder = new BaseEllipse(MouseDownPos.X, MouseDownPos.Y, radius);

                // The circle is drawn solid, one unit wide and filled. DataKind and DispLevel set
                // here are replaced by the branches below.
                cylinder.FillColor = 0;
                cylinder.LineType = LineTypeNo.Solid;
                cylinder.DataKind = BaseDef.EL_POLE;

                cylinder.LineColor = 0;
                cylinder.LineWidth = 1;


                // レベルを設定
                cylinder.DispLevel = 0;
                
                // 塗りつぶし
                cylinder.FillFlag = 1;
                                
                

                // The mode picks the pillar kind and reads the matching display level from the
                // 表示レベル section of the config.
                if (wallMode == (int)WallMode.CEILING)
                {
                    cylinder.DataKind = BaseDef.EL_PARTITION_CIRCLE_POLE;

                    // レベルを設定
                    int ceiling_level = (int)XmlInstance.XmlConfig.GetDatumDecimal("表示レベル", "間仕切り壁");
                    cylinder.DispLevel = ceiling_level;
                }
                else
                {
                    cylinder.DataKind = BaseDef.EL_STRUCTURAL_CIRCLE_POLE;

                    // レベルを設定
                    int stru_level = (int)XmlInstance.XmlConfig.GetDatumDecimal("表示レベル", "構造壁");
                    cylinder.DispLevel = stru_level;
                }

                // When the maintenance WallModeOff flag is 1, this overrides both mode branches
                // and the pillar is stored as a plain wall with the wall level.
                if ((int)XmlInstance.XmlConfig.GetDatumDecimal("Maintenance", "WallModeOff") == 1)
                {
                    cylinder.DataKind = BaseDef.EL_WALL;

                    // レベルを設定
                    int wall_level = (int)XmlInstance.XmlConfig.GetDatumDecimal("表示レベル", "壁");
                    cylinder.DispLevel = wall_level;
                }



                // The undo snapshot is taken before the pillar is added, so undo removes it.
                mainPage.AddUndoStack(mainPageDB, true);
                mainPageDB.AddDB(cylinder);
                mainPage.ReDispCommand(true, false, true);

                // The counter is reset and Status set to false, so each run of the command places
                // one pillar.
                CommandCounter = 0;
                Status = false;
            }

            //ステータスメッセージ設定
            SetStatusMessage(CommandCounter);
        }

        /// <summary>
        /// At stage 0 this ends the command. Otherwise it returns to centre picking and hides the
        /// preview, and the next first click creates a new one.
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
            tmpCylinder.UnDisp();

            SetStatusMessage(CommandCounter);
        }

        /// <summary>
        /// While a centre is fixed, the preview radius follows the distance from the centre to the
        /// cursor.
        /// </summary>
        public override void BaseMouseMove(object sender, MouseEventArgs e)
        {
            Point TargetPoint = e.GetPosition(mainPageDB.Ink);

            //座標表示用XY座標
            if (CommandCounter != 0)
            {
                DispPoint disp1 = new DispPoint(MouseDownPos.X, MouseDownPos.Y);
                DispPoint disp2 = new DispPoint(TargetPoint.X, TargetPoint.Y);

                BaseGeo bgeo = new BaseGeo();

                // 半径を取得
                double radius = bgeo.GetLineLen(
                    new BasePoint(disp1.X, disp1.Y),
                    new BasePoint(disp2.X, disp2.Y));

                tmpCylinder.UnDisp();
                // Both radii get the same value, so the preview stays a circle.
                tmpCylinder.RadiusX = radius;
                tmpCylinder.RadiusY = radius;

                tmpCylinder.DragDisp();
            }
        }

        /// <summary>
        /// スナップモード初期処理
        /// </summary>
        protected override void SetSnapMode()
        {
            //スナップを設定します
            int snap = (int)XmlInstance.XmlConfig.GetDatumDecimal("CommandSnap", "PillarSnap");

            // The snap setting comes from the PillarSnap key of the CommandSnap config section.
            ChangeSnap(snap);
        }
    }
}
