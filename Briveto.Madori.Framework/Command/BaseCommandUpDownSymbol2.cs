/*
 * Implements a three-click command that places a spiral-stair up/down arc mark. The clicks set the
 * centre, a start point the arc passes through, and the arrow position. Each later click gives an
 * angle in degrees from the centre, stored in angle1 and angle2. A single BaseUpperArc preview is
 * added on the first click, and BaseMouseMove reshapes it with ChangePara for the current step.
 * After the third click, AddElement builds the final arc from the stored fields and puts it in a
 * GRP_SSTAIR group. A right-click steps back a stage, or ends the command at step 0.
 */
using System.Windows;
using System.Windows.Input;
using Briveto.Madori.Common;
using Briveto.Madori.DB;

namespace Briveto.Madori.Framework.Command
{
    public class BaseCommandUpDownSymbol2 : BaseCommand
    {
        /// <summary>
        /// point0 is the centre, point1 the start point and point2 the arrow point; angle1 and
        /// angle2 are their directions from point0.
        /// </summary>
        private BaseUpperArc UpperArc;
        private Point point0, point1, point2;
        private double angle1, angle2;

        public BaseCommandUpDownSymbol2(MainPage page)
        : base(page, "BaseCommandUpDownSymbol2")
        {
            this.CommandMode = CommandType.STAIR_UPDOWN_SPIRAL_KORO;
            this.UpperArc = null;
            // Starts at step 0 and shows the prompt for the centre point.
            SetStatusMessage(CommandCounter);
        }

        public override void BaseEndCommand()
        {
            base.BaseEndCommand();
            if (UpperArc != null)
            {
                UpperArc.UnDisp();
            }
        }

        public override void SetStatusMessage(int cnt)
        {
            string message = "";
            // Step 0 asks for the centre, step 1 for the start point on the arc and step 2 for the
            // arrow position; non-zero steps add the right-click hint. The scrollbar call gets
            // true while a step is in progress.
            switch (cnt)
            {
                case 0:
                    message = "螺旋階段昇り線：中心点を指示してください(右クリックで操作終了)";
                    break;
                case 1:
                    message = "螺旋階段昇り線：開始点(円弧の通過点)を指示してください";
                    break;
                case 2:
                    message = "螺旋階段昇り線：矢印の位置を指示してください";
                    break;
                default:
                    message = "螺旋階段昇り線：???" + cnt.ToString();
                    break;
            }

            if (cnt != 0)
            {
                message = message + "(右クリックでやり直し)";
            }

            mainPage.SetStatusBarMessage(message);

            SetScrollbarStatus(!(cnt == 0));
        }

        public override void BaseMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            System.Windows.Point ptt = e.GetPosition(mainPageDB.Ink);
            switch (CommandCounter)
            {
                case 0:
                    // The first click creates the preview arc with default parameters; this click
                    // is not checked for repeats.
                    MouseDownPos = ptt;
                    point0 = ptt;
                    CommandCounter++;
                    UpperArc = new BaseUpperArc();
                    mainPageDB.AddElement(UpperArc);
                    break;
                case 1:
                    // A click on the same spot as the previous one is ignored, which leaves the
                    // step and the message unchanged.
                    if (SamePointCheck(MouseDownPos, ptt) == true)
                    {
                        return;
                    }
                    MouseDownPos = ptt;
                    point1 = ptt;
                    CommandCounter++;

                    {
                        SnapPoint ref0 = new SnapPoint(point0.X, point0.Y);
                        SnapPoint ref1 = new SnapPoint(point1.X, point1.Y);
                        BaseGeo geo = new BaseGeo();
                        // GetLineAngle's result from centre to start point is converted to degrees
                        // by GetRadianToDegree.
                        angle1 = geo.GetRadianToDegree(geo.GetLineAngle(ref0, ref1));
                    }

                    break;
                default:
                    if (SamePointCheck(MouseDownPos, ptt) == true)
                    {
                        return;
                    }
                    // MouseDownPos is not moved here, so the repeat check compares against the
                    // start-point click.
                    point2 = ptt;

                    {
                        SnapPoint ref0 = new SnapPoint(point0.X, point0.Y);
                        SnapPoint ref2 = new SnapPoint(point2.X, point2.Y);
                        BaseGeo geo = new BaseGeo();
                        angle2 = geo.GetRadianToDegree(geo.GetLineAngle(ref0, ref2));
                    }

                    UpperArc.UnDisp();

                    // After the final arc is committed, the step returns to 0 and Status is set to
                    // true so the command stays active for another mark.
                    this.AddElement(ptt);
                    this.CommandCounter = 0;
                    Status = true;
                    break;
            }
            SetStatusMessage(CommandCounter);
        }

        /// <summary>
        /// The pos argument is not read; the arc comes from the centre, the start point and the two
        /// stored angles. Line type, colour and width are fixed at 0, 0 and 1.
        /// </summary>
        public override void AddElement(Point pos)
        {
            SnapPoint ref0 = new SnapPoint(point0.X, point0.Y);
            SnapPoint ref1 = new SnapPoint(point1.X, point1.Y);

            BaseUpperArc upperArc = new BaseUpperArc(
                ref0,
                ref1,
                angle1,
                angle2
            );
            upperArc.LineType = 0;
            upperArc.LineColor = 0;
            upperArc.LineWidth = 1;
            upperArc.DataKind = BaseDef.FIG_UPPERARC;
            upperArc.DispLevel = BaseDefine.DISPLEVEL_NORMAL;
            mainPageDB.AddElement(upperArc);

            // グループにする
            BaseGroup group = new BaseGroup();
            group.primList.Add(upperArc);
            group.DataKind = BaseDef.GRP_SSTAIR;
            group.GroupName = "階段:螺旋階段昇降マーク";

            // UndoStackに記録
            mainPage.AddUndoStack(mainPageDB, true);

            mainPageDB.AddDB(group);
            mainPage.ReDispCommand(true, false, true);
        }

        public override void BaseMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // At step 0 a right-click sets Status to false. At a later step it goes back one stage
            // and hides the preview, which BaseMouseMove redraws from that stage.
            if (CommandCounter == 0)
            {
                Status = false;
                return;
            }

            CommandCounter--;
            UpperArc.UnDisp();
            SetStatusMessage(CommandCounter);
        }

        public override void BaseMouseMove(object sender, MouseEventArgs e)
        {
            System.Windows.Point ptt = e.GetPosition(mainPageDB.Ink);
            BaseGeo geo = new BaseGeo();

            // While the start point is being chosen, both angles follow the cursor, so the preview
            // arc starts and ends at the same direction.
            if (CommandCounter == 1)
            {
                SnapPoint ref0 = new SnapPoint(point0.X, point0.Y);

                SnapPoint ref1 = new SnapPoint(ptt.X, ptt.Y);
                double angle = geo.GetRadianToDegree(geo.GetLineAngle(ref0, ref1));

                UpperArc.UnDisp();
                UpperArc.ChangePara(ref0, ref1, angle, angle);
                UpperArc.DragDisp();
            }
            else if (CommandCounter == 2)
            {
                // While the arrow point is being chosen, the start angle stays at angle1 and the
                // end angle follows the cursor's direction from the centre.
                SnapPoint ref0 = new SnapPoint(point0.X, point0.Y);
                SnapPoint ref1 = new SnapPoint(point1.X, point1.Y);
                DispPoint ref2 = new DispPoint(ptt.X, ptt.Y);
                double angle = geo.GetRadianToDegree(geo.GetLineAngle(ref0, ref2));

                UpperArc.UnDisp();
                UpperArc.ChangePara(ref0, ref1, angle1, angle);
                UpperArc.DragDisp();
            }
        } 
    }
}
