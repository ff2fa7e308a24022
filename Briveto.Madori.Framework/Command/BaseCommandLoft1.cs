/*
 * Implements a two-click command that places a rectangular loft. On the first left click the start
 * corner is stored and a preview rectangle and two preview diagonals are added to the DB.
 * BaseMouseMove redraws those previews toward the cursor while CommandCounter is 1. On the second
 * click, AddElement registers a solid four-corner area and two dashed diagonals, wraps them in one
 * GRP_LOFT group, records undo, and redraws. CommandCounter switches between 0 and 1 and is the
 * only step state.
 */
using Briveto.Madori.Common;
using Briveto.Madori.DB;
using System.Windows;

namespace Briveto.Madori.Framework.Command
{
    public class BaseCommandLoft1 : BaseCommandRectArea
    {
        /// <summary>
        /// Both fields start as empty lines, so BaseEndCommand can call UnDisp on them even if the
        /// command ends before any click; the first click replaces them with the preview diagonals.
        /// </summary>
        BaseLine line1 = new BaseLine();
        BaseLine line2 = new BaseLine();

        public BaseCommandLoft1(MainPage page)
            : base(page, "BaseCommandLoft1")
        {
            mainPage = page;
            mainPageDB = mainPage.MainDB;
            Status = true;
            CommandMode = CommandType.AREA_LOFT1;
            SetStatusMessage(0);
        }

        public override void BaseEndCommand()
        {
            // After the base cleanup, any preview still shown is hidden; tmpRect is null after a
            // finished rectangle, so only the diagonals are hidden then.
            base.BaseEndCommand();
            if (tmpRect != null)
            {
                tmpRect.UnDisp();
            }

            if (line1 != null)
            {
                line1.UnDisp();
            }

            if (line2 != null)
            {
                line2.UnDisp();
            }
        }

        public override void SetStatusMessage(int cnt)
        {
            string message = "";
            // Step 0 asks for the start point and step 1 for the opposite corner; any other value
            // shows the placeholder text plus the number. Every non-zero step also gets the
            // right-click hint for starting over.
            switch (cnt)
            {
                case 0:
                    message = "ロフト(矩形)：始点を指示してください(右クリックで操作終了)";
                    break;
                case 1:
                    message = "ロフト(矩形)：対角点を指示してください";
                    break;
                default:
                    message = "ロフト(矩形)：???" + cnt.ToString();
                    break;
            }
            if (cnt != 0)
            {
                message = message + "(右クリックでやり直し)";
            }
            mainPage.SetStatusBarMessage(message);
        }

        public override void BaseMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            System.Windows.Point ptt = e.GetPosition(mainPageDB.Ink);
            // The first click registers a zero-size rectangle and two zero-length lines at the
            // clicked point, which BaseMouseMove then stretches toward the cursor.
            if (CommandCounter == 0)
            {
                MouseDownPos = ptt;
                CommandCounter++;
                SetStatusMessage(CommandCounter);

                SnapPoint snap = new SnapPoint(ptt.X, ptt.Y);
                tmpRect = new BaseRect(snap, snap);
                mainPageDB.AddElement(tmpRect);

                line1 = new BaseLine(snap, snap);
                mainPageDB.AddElement(line1);

                line2 = new BaseLine(snap, snap);
                mainPageDB.AddElement(line2);
            }
            else
            {
                // The second click hides the preview, commits with the clicked point as the
                // opposite corner and goes back to step 0; clearing tmpRect stops BaseEndCommand
                // from hiding it again.
                tmpRect.UnDisp();

                this.AddElement(ptt);
                this.CommandCounter = 0;
                SetStatusMessage(CommandCounter);
                tmpRect = null;
            }
        }

        public override void BaseMouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            System.Windows.Point ptt = e.GetPosition(mainPageDB.Ink);
            if (CommandCounter != 0)
            {
                double sx = MouseDownPos.X;
                double sy = MouseDownPos.Y;
                double ex = ptt.X;
                double ey = ptt.Y;

                // Swaps values so (sx,sy) is the minimum corner and (ex,ey) the maximum: start
                // (100,50) with cursor (40,80) gives sx=40, sy=50, ex=100, ey=80.
                if (sx > ex) { sx = ptt.X; ex = MouseDownPos.X; }
                if (sy > ey) { sy = ptt.Y; ey = MouseDownPos.Y; }

                //余計な線が残るので一旦消す
                tmpRect.UnDisp();
                tmpRect.D1 = new SnapPoint(sx, sy);
                tmpRect.D2 = new SnapPoint(ex, ey);
                tmpRect.DragDisp();

                line1.UnDisp();
                line1.D1 = new SnapPoint(sx, sy);
                line1.D2 = new SnapPoint(ex, ey);
                line1.DragDisp();

                line2.UnDisp();
                // The second diagonal joins the other two corners, which is (40,80) to (100,50) in
                // the example above.
                line2.D1 = new SnapPoint(sx, ey);
                line2.D2 = new SnapPoint(ex, sy);
                line2.DragDisp();
            }
        }

        /// <summary>
        /// Uses MouseDownPos and the clicked point without normalizing them. The corners go start,
        /// (end.X,start.Y), end, (start.X,end.Y), so start (0,0) and end (10,5) give
        /// (0,0),(10,0),(10,5),(0,5), a closed walk around the rectangle.
        /// </summary>
        public override void AddElement(System.Windows.Point pos)
        {
            SnapPoint spos = new SnapPoint(MouseDownPos.X, MouseDownPos.Y);
            SnapPoint epos = new SnapPoint(pos.X, pos.Y);

            SnapPoint ep1 = new SnapPoint(spos.X, spos.Y); //始点
            SnapPoint ep2 = new SnapPoint(epos.X, spos.Y); //交点1
            SnapPoint ep3 = new SnapPoint(spos.X, epos.Y); //交点2
            SnapPoint ep4 = new SnapPoint(epos.X, epos.Y); //終点

            BaseArea area = new BaseArea();
            area.PosList.Add(new BasePoint(ep1.X, ep1.Y));
            area.PosList.Add(new BasePoint(ep2.X, ep1.Y));
            area.PosList.Add(new BasePoint(ep4.X, ep4.Y));
            area.PosList.Add(new BasePoint(ep1.X, ep4.Y));

            area.PosNum = area.PosList.Count;
            area.LineType = LineTypeNo.Solid;
            area.LineColor = 0;
            area.LineWidth = PaletteManager.MainPalette_LineBold;
            area.DataKind = BaseDef.EL_LOFT;
            area.DispLevel = BaseDefine.DISPLEVEL_NORMAL;
            mainPageDB.AddElement(area);

            //対角線1を登録
            BaseLine kaku1 = new BaseLine(ep1, ep4);
            kaku1.LineType = LineTypeNo.Dash;
            kaku1.LineColor = 0;
            kaku1.LineWidth = PaletteManager.MainPalette_LineBold;
            kaku1.DataKind = BaseDef.EL_LOFT;
            kaku1.DispLevel = BaseDefine.DISPLEVEL_NORMAL;
            mainPageDB.AddElement(kaku1);

            //対角線2を登録
            BaseLine kaku2 = new BaseLine(ep3, ep2);
            kaku2.LineType = LineTypeNo.Dash;
            kaku2.LineColor = 0;
            kaku2.LineWidth = PaletteManager.MainPalette_LineBold;
            kaku2.DataKind = BaseDef.EL_LOFT;
            kaku2.DispLevel = BaseDefine.DISPLEVEL_NORMAL;
            mainPageDB.AddElement(kaku2);

            // グループにする
            BaseGroup group = new BaseGroup();
            // The area and both dashed diagonals are already in the DB and are bundled here as one
            // GRP_LOFT group. The undo entry is pushed before AddDB commits the group, and then
            // the page is redrawn.
            group.primList.Add(area);
            group.primList.Add(kaku1);
            group.primList.Add(kaku2);
            group.DataKind = BaseDef.GRP_LOFT;
            group.GroupName = "";

            //undo
            mainPage.AddUndoStack(mainPageDB , true);

            mainPageDB.AddDB(group);
            mainPage.ReDispCommand(true, false, true);

        }
    }
}
