/*
 * Lets the user draw a circle with two clicks, a center and then a point on the rim, showing a
 * preview ellipse that follows the mouse in between. AddElement measures the radius as the
 * distance between the two points. Wall mode 0 stores a BaseEllipse; any other mode stores a
 * BaseLines wall made of points sampled around the circle. CommandCounter is 0 while waiting for
 * the center and 1 while waiting for the rim point.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Briveto.Madori.Common;
using Briveto.Madori.DB;

namespace Briveto.Madori.Framework.Command
{
    using Briveto.Lib.XmlProfile;

    public class BaseCommandCircle : BaseCommand
    {
        /// <summary>
        /// Preview ellipse, created on the first click and resized on each mouse move.
        /// </summary>
        private BaseEllipse tmpCircle = null;

        public BaseCommandCircle(MainPage page)
            : base(page, "BaseCommandCircle")
        {
            CommandMode = CommandType.DrawEllipse;
            tmpCircle = null;

            SetStatusMessage(CommandCounter);
        }

        public override void BaseEndCommand()
        {
            base.BaseEndCommand();

            if (tmpCircle != null)
            {
                tmpCircle.UnDisp();
            }

            PaletteManager.LinePalette.CmdNo = 0;
        }

        /// <summary>
        /// Counter 0 prompts for the center and 1 for a point the circle passes through; the
        /// scrollbars are enabled only at counter 0.
        /// </summary>
        public override void SetStatusMessage(int cnt)
        {
            string msg = "";
            switch (cnt)
            {
                case 0:
                    msg = "円：中心点を指示してください(右クリックで操作終了)";
                    break;
                case 1:
                    msg = "円：通過点を指示してください";
                    break;

                default:
                    msg = "多角形：???" + cnt;
                    break;
            }

            if (cnt != 0)
            {
                msg += "(右クリックでやり直し)";
            }

            mainPage.SetStatusBarMessage(msg);
            SetScrollbarStatus(cnt == 0 ? true : false);
        }

        public override void BaseMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Unlike the polygon command, clicks are used as they are, without snap or unit
            // conversion.
            Point p = e.GetPosition(mainPageDB.Ink);

            if (CommandCounter == 0)
            {
                MouseDownPos = p;
                CommandCounter++;

                // The preview starts with radius 0 at the center.
                tmpCircle = new BaseEllipse(p.X, p.Y, 0);
                mainPageDB.AddElement(tmpCircle);
            }
            else
            {
                // A second click on the center would give radius 0, so it is ignored.
                if (SamePointCheck(MouseDownPos, p) == true)
                {
                    return;
                }
                tmpCircle.UnDisp();

                AddElement(p);

                CommandCounter = 0;
                // Status is true after a circle is stored and false when a right click at counter
                // 0 ends the command.
                Status = true;
            }

            SetStatusMessage(CommandCounter);
        }

        public override void AddElement(Point pos)
        {
            DispPoint d_p1 = new DispPoint(MouseDownPos.X, MouseDownPos.Y);
            DispPoint d_p2 = new DispPoint(pos.X, pos.Y);

            BaseGeo geo = new BaseGeo();
            // The radius is the straight distance from the center to the second click.
            double lineLen = geo.GetLineLen(new BasePoint(MouseDownPos.X, MouseDownPos.Y), new BasePoint(pos.X, pos.Y));

            if (PaletteManager.LinePalette_WLineMode == 0)
            {

                BaseEllipse r = new BaseEllipse(MouseDownPos.X, MouseDownPos.Y, lineLen);

                r.LineType = PaletteManager.LinePalette_LineType;

                r.LineColor = PaletteManager.MainPalette_DefColor_Line;
                r.LineWidth = PaletteManager.MainPalette_LineBold;
                // The ellipse's display level stays at -1 even when it is filled.
                r.DataKind = 2;

                r.DispLevel = -1;

                if (PaletteManager.LinePalette_FillMode == 1)
                {
                    r.FillFlag = 1;
                    int[] rgb = new int[3];
                    int clr = PaletteManager.MainPalette_DefColor_Fill;

                    // The fill color is split into RGB and then packed back into a single int,
                    // which is the form BaseEllipse.FillColor takes.
                    rgb = new ColorConvert().Colorref2RGB(clr);
                    r.FillColor = new ColorConvert().RGB2ColorRef((byte)rgb[0], (byte)rgb[1], (byte)rgb[2]);
                }

                mainPage.AddUndoStack(mainPageDB, isMajor: true);
                mainPageDB.AddDB(r);

                // Only the new ellipse is drawn, whereas the wall branch redraws the page through
                // ReDispCommand.
                r.Disp();
            }
            else
            {
                BaseLines wall = new BaseLines();
                BasePoint d = new BasePoint();

                int divAngle;

                //DecimalをIntに型変換してから値を取得します。
                divAngle = (int)(XmlInstance.GetXmlConfig().GetDatumDecimal("Maintenance", "WLineDevideAngle", 12));

                // Samples every divAngle degrees from 0 through 360 inclusive. With 12 this gives
                // 31 points, and the point at 360 repeats the one at 0, which closes the ring; a
                // step that does not divide 360 ends short of 360.
                for (int a = 0; a <= 360; a += divAngle)
                {
                    // The radius is converted to unit length before the center offset is added; d
                    // is reused, but each iteration adds a new BasePoint.
                    d.X = Coord.ConvToUnitLength(lineLen) * Math.Cos(geo.GetDegreeToRadian(a)) + ((BasePoint)d_p1).X;
                    d.Y = Coord.ConvToUnitLength(lineLen) * Math.Sin(geo.GetDegreeToRadian(a)) + ((BasePoint)d_p1).Y;

                    wall.PosList.Add(new BasePoint(d.X, d.Y));
                }

                wall.PosNum = wall.PosList.Count;

                int wType1 = (int)XmlInstance.XmlConfig.GetDatumDecimal("WALL", "WallThickTypePartitionWall", 0);

                // Packs the boldness and the wall thickness the same way as the polygon wall:
                // boldness * 65536 + thickness.
                wall.LineWidth = PaletteManager.MainPalette_LineBold * 256 * 256 + DialogManager.GetWallThickVal(wType1);
                wall.DataKind = BaseDef.EL_KWALL;
                wall.LineColor = PaletteManager.MainPalette_DefColor_Line;
                wall.LineType = PaletteManager.LinePalette_LineType;

                wall.DispLevel = -1;

                mainPage.AddUndoStack(mainPageDB, isMajor: true);
                mainPageDB.AddDB(wall);
                mainPage.ReDispCommand(ResetUnDisp: true, zoomFit: false, isMajor: true);
            }
        }

        public override void BaseMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // With no center placed, a right click ends the command; otherwise it drops the center
            // and hides the preview, and the next left click creates a new one.
            if (CommandCounter == 0)
            {
                this.Status = false;
                return;
            }
            CommandCounter--;
            tmpCircle.UnDisp();

            SetStatusMessage(CommandCounter);
        }

        public override void BaseMouseMove(object sender, MouseEventArgs e)
        {
            Point pos = e.GetPosition(mainPageDB.Ink);

            // Resizes the preview so that its rim passes through the pointer.
            if (CommandCounter != 0)
            {
                DispPoint d_p1 = new DispPoint(MouseDownPos.X, MouseDownPos.Y);
                DispPoint d_p2 = new DispPoint(pos.X, pos.Y);
                BaseGeo geo = new BaseGeo();

                double lineLen = geo.GetLineLen(new BasePoint(d_p1.X, d_p1.Y), new BasePoint(d_p2.X, d_p2.Y));

                tmpCircle.UnDisp();
                tmpCircle.RadiusX = lineLen;
                tmpCircle.RadiusY = lineLen;
                tmpCircle.DragDisp();
            }
        }

    }
}
