/*
 * Implements the two-click rounded-rectangle drawing command. The first left click stores one
 * corner in MouseDownPos and creates a preview in tmpCorner. Mouse moves redraw that preview as a
 * four-point rectangle, and the second left click checks the rectangle with PreAddElement before
 * committing it through AddElement. CommandCounter carries the state between the handlers: 0 means
 * no point is pending and 1 means the first corner is stored. A right click steps back or, at 0,
 * clears Status. AddElement emits a BaseCorner area, or in wall-line mode a 37-point BaseLines
 * outline whose corners are approximated by nine-point arcs.
 */
using System;
using System.Windows;
using System.Windows.Input;

using Briveto.Madori.Common;
using Briveto.Madori.DB;
using Briveto.Lib.XmlProfile;

namespace Briveto.Madori.Framework.Command
{
    /// <summary>
    /// 四角形コマンドクラス
    /// </summary>
    public class BaseCommandCorner : BaseCommand
    {
        /// <summary>
        /// Preview shape shown between the first and second click; it is set to null after a commit
        /// but only undisplayed after a right-click step back, and the next first click replaces
        /// it.
        /// </summary>
        public BaseCorner tmpCorner;

        /// <summary>
        /// 四角形コマンドのコンストラクタ
        /// </summary>
        /// <param name="page"></param>
        public BaseCommandCorner(MainPage page)
            : base(page, "BaseCommandCorner")
        {
            this.CommandMode = CommandType.角丸四角;

            // Shows the prompt for the current counter as soon as the command starts.
            SetStatusMessage(this.CommandCounter);
        }

        /// <summary>
        /// Hides any preview still on screen and resets the line palette's CmdNo to 0 when the
        /// command ends.
        /// </summary>
        public override void BaseEndCommand()
        {
            if (this.tmpCorner != null)
            {
                this.tmpCorner.UnDisp();
            }

            PaletteManager.LinePalette.CmdNo = 0;
        }

        /// <summary>
        /// ステータスメッセージの表示
        /// </summary>
        /// <param name="cnt">カウンタ</param>
        public override void SetStatusMessage(int cnt)
        {
            string message = "";

            // Counter 0 asks for the start point and 1 for the opposite corner; any other value
            // shows ??? followed by the number.
            switch (cnt)
            {
                case 0:
                    message = "角丸四角形：始点を指示してください(右クリックで操作終了)";
                    break;

                case 1:
                    message = "角丸四角形：対角点を指示してください";
                    break;

                default:
                    message = "角丸四角形：???" + cnt;
                    break;
            }

            if (cnt != 0)
            {
                message += "(右クリックでやり直し)";
            }

            mainPage.SetStatusBarMessage(message);

            // SetScrollbarStatus receives true only while no point is pending.
            this.SetScrollbarStatus(cnt == 0 ? true : false);
        }

        /// <summary>
        /// マウス左ボタンクリック時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void BaseMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Point pos = e.GetPosition(mainPageDB.Ink);

            // First click: remember the corner, advance to state 1 and register a zero-size
            // preview at that point with mainPageDB.AddElement, which is separate from the AddDB
            // used on commit.
            if (this.CommandCounter == 0)
            {
                this.MouseDownPos = pos;
                this.CommandCounter++;

                DispPoint tmpSp = new SnapPoint(pos.X, pos.Y);
                this.tmpCorner = new BaseCorner(tmpSp, tmpSp);
                mainPageDB.AddElement(this.tmpCorner);
            }
            else
            {
                // When SamePointCheck matches the click to the first corner, the click is ignored
                // and the counter stays 1 with the preview still shown.
                if (this.SamePointCheck(this.MouseDownPos, pos, false, false) == true)
                {
                    return;
                }

                this.tmpCorner.UnDisp();

                // A rejected rectangle leaves an error in the status bar and returns with the
                // counter still 1; returning here skips SetStatusMessage so the error stays
                // visible, and the next mouse move redraws the preview so another click can retry.
                if (this.PreAddElement(pos) == false)
                {
                    mainPage.SetStatusBarMessage("形状が不正なため確定できません。");
                    return;
                }

                this.AddElement(pos);

                // After a commit the command returns to state 0 and drops the preview, ready for
                // the next rectangle.
                this.CommandCounter = 0;
                this.tmpCorner = null;
            }

            this.SetStatusMessage(this.CommandCounter);
        }

        /// <summary>
        /// 図形を追加する直前の図形チェック
        /// </summary>
        /// <param name="pos">現在位置</param>
        /// <returns></returns>
        public override bool PreAddElement(Point pos)
        {
            // Rebuilds the rectangle from MouseDownPos and the click position with the same
            // GetAreaRect call as the BaseCorner branch of AddElement, and returns CorectArea's
            // verdict on it.
            DispPoint sp = new SnapPoint(this.MouseDownPos.X, this.MouseDownPos.Y);
            DispPoint ep = new SnapPoint(pos.X, pos.Y);

            BaseArea checkArea = new BaseArea();
            BaseGeo geo = new BaseGeo();

            checkArea.PosList = geo.GetAreaRect(
                new BasePoint(sp.X, sp.Y),
                new BasePoint(ep.X, ep.Y),
                false,
                true);

            return checkArea.CorectArea();
        }

        /// <summary>
        /// 図形の追加
        /// </summary>
        /// <param name="pos">現在位置</param>
        public override void AddElement(Point pos)
        {
            DispPoint sp = new SnapPoint(this.MouseDownPos.X, this.MouseDownPos.Y);
            DispPoint ep = new SnapPoint(pos.X, pos.Y);
            BaseGeo geo = new BaseGeo();

            // WLineMode 0 produces a BaseCorner area element; any other value produces the rounded
            // wall outline in the else branch.
            if (PaletteManager.LinePalette_WLineMode == 0)
            {
                BaseCorner areaElement = new BaseCorner();
                areaElement.PosList = geo.GetAreaRect(
                    new BasePoint(sp.X, sp.Y),
                    new BasePoint(ep.X, ep.Y),
                    false,
                    true);

                areaElement.PosNum = areaElement.PosList.Count;

                areaElement.LineType = PaletteManager.LinePalette_LineType;
                areaElement.DispLevel = -1;

                // With FillMode 1 the default fill colour reference is converted to an RGB array,
                // and the element gets DispLevel -2 instead of -1.
                if (PaletteManager.LinePalette_FillMode == 1)
                {
                    areaElement.FillFlag = 1;
                    int[] colorArray = new int[3];
                    int colorref = PaletteManager.MainPalette_DefColor_Fill;
                    colorArray = new ColorConvert().Colorref2RGB(colorref);
                    areaElement.FillColor = colorArray;

                    areaElement.DispLevel = -2;
                }

                //線属性を設定する
                areaElement.LineType = PaletteManager.LinePalette_LineType;              //線種
                areaElement.LineColor = PaletteManager.MainPalette_DefColor_Line;              //線色
                areaElement.LineWidth = PaletteManager.MainPalette_LineBold;              //線幅
                areaElement.DataKind = BaseDef.EL_CORNER;

                // AddUndoStack is called before AddDB, so it sees the drawing as it was before the
                // new shape.
                mainPage.AddUndoStack(mainPageDB, true);

                mainPageDB.AddDB(areaElement);    ////図面に図形を追加
                mainPage.ReDispCommand(true, false, true);
            }
            else
            {
                BaseLines areaElement = new BaseLines();

                BasePoint wp = new BasePoint();
                double xp = 0.0, yp = 0.0;
                double sx = 0.0, sy = 0.0;
                double ex = 0.0, ey = 0.0;
                double rad = 0.0;
                // The corner radius ratio is read from configuration as text with a default of
                // "0.2"; if TryParse fails, wallThickTypePartitionWall keeps 0.2.
                string strWallThickTypePartitionWall = XmlInstance.XmlConfig.GetDatumString("作図パラメータ", "角丸半径", "0.2");
                double wallThickTypePartitionWall = 0.2;
                double result;
                if (double.TryParse(strWallThickTypePartitionWall, out result))
                    wallThickTypePartitionWall = result;

                // xp and ex become the smaller and larger X, while yp and ey become the larger and
                // smaller Y, the opposite order from X.
                if (sp.X < ep.X)
                {
                    xp = sp.X; 
                    ex = ep.X;
                }
                else
                {
                    xp = ep.X; 
                    ex = sp.X;
                }
                if (sp.Y > ep.Y)
                {
                    yp = sp.Y; 
                    ey = ep.Y;
                }
                else
                {
                    yp = ep.Y;
                    ey = sp.Y;
                }

                // The radius is the shorter side times the ratio: for corners (0,0) and (10,4)
                // with ratio 0.2, the width 10 exceeds the height 4, so sy is 0.8. A square falls
                // into the else branch, where the width is used.
                if ( Math.Abs(sp.X - ep.X) > Math.Abs(sp.Y - ep.Y) )
                {
                    ////横の長さが縦の長さより長い場合
                    sy = Math.Abs(sp.Y - ep.Y) * wallThickTypePartitionWall;

                    ///// 右上  //////
                    for (int i = 0; i <= 8; i++)
                    {
                        // Each arc has nine points, for i = 0..8 in steps of 11.25 degrees, around
                        // a centre inset by the radius from the corner. This arc runs from (ex -
                        // sy, ey) at -90 degrees to (ex, ey + sy) at 0 degrees; in the example
                        // that is (9.2, 0) to (10, 0.8).
                        rad = geo.GetDegreeToRadian(i * (90.0 / 8.0) - 90.0);
                        wp.X = sy * Math.Cos(rad) + (ex - sy);
                        wp.Y = sy * Math.Sin(rad) + (ey + sy);
                        // A new BasePoint is built from wp's values on each pass, so reusing wp
                        // does not make list entries share one object.
                        areaElement.PosList.Add(new BasePoint(wp.X, wp.Y));
                    }

                    ///// 右下  //////
                    for (int i = 0; i <= 8; i++)
                    {
                        // This arc continues at 0 to 90 degrees around (ex - sy, yp - sy); the
                        // polyline segment from the previous arc's last point to this arc's first
                        // point forms a straight side.
                        rad = geo.GetDegreeToRadian(i * (90.0 / 8.0));
                        wp.X = sy * Math.Cos(rad) + (ex - sy);
                        wp.Y = sy * Math.Sin(rad) + (yp - sy);
                        areaElement.PosList.Add(new BasePoint(wp.X, wp.Y));
                    }

                    ///// 左下  //////
                    for (int i = 0; i <= 8; i++)
                    {
                        rad = geo.GetDegreeToRadian(i * (90.0 / 8.0) + 90.0);
                        wp.X = sy * Math.Cos(rad) + (xp + sy);
                        wp.Y = sy * Math.Sin(rad) + (yp - sy);
                        areaElement.PosList.Add(new BasePoint(wp.X, wp.Y));
                    }

                    ///// 左上  //////
                    for (int i = 0; i <= 8; i++)
                    {
                        // The last arc runs from 180 to 270 degrees around (xp + sy, ey + sy) and
                        // ends at (xp + sy, ey). One more point, (ex - sy, ey), repeats the first
                        // arc's start and closes the outline, giving 4 × 9 + 1 = 37 points.
                        rad = geo.GetDegreeToRadian(i * (90.0 / 8.0) + 180.0);
                        wp.X = sy * Math.Cos(rad) + (xp + sy);
                        wp.Y = sy * Math.Sin(rad) + (ey + sy);
                        areaElement.PosList.Add(new BasePoint(wp.X, wp.Y));
                    }

                    ///// 右上つなぎ  //////
                    areaElement.PosList.Add(new BasePoint(ex - sy, ey));
                }
                else
                {
                    ////縦の長さが横の長さ以上の場合
                    sx = Math.Abs(sp.X - ep.X) * wallThickTypePartitionWall;

                    ///// 右下  //////
                    for (int i = 0; i <= 8; i++)
                    {
                        // Here the radius sx is the width times the ratio, and the order starts
                        // with the 0 to 90 degree arc, followed by the 90-180, 180-270 and 270-360
                        // degree arcs.
                        rad = geo.GetDegreeToRadian(i * (90.0 / 8.0));
                        wp.X = sx * Math.Cos(rad) + (ex - sx);
                        wp.Y = sx * Math.Sin(rad) + (yp - sx);
                        areaElement.PosList.Add(new BasePoint(wp.X, wp.Y));
                    }

                    ///// 左下  //////
                    for (int i = 0; i <= 8; i++)
                    {
                        rad = geo.GetDegreeToRadian(i * (90.0 / 8.0) + 90.0);
                        wp.X = sx * Math.Cos(rad) + (xp + sx);
                        wp.Y = sx * Math.Sin(rad) + (yp - sx);
                        areaElement.PosList.Add(new BasePoint(wp.X, wp.Y));
                    }

                    ///// 左上  //////
                    for (int i = 0; i <= 8; i++)
                    {
                        rad = geo.GetDegreeToRadian(i * (90.0 / 8.0) + 180.0);
                        wp.X = sx * Math.Cos(rad) + (xp + sx);
                        wp.Y = sx * Math.Sin(rad) + (ey + sx);
                        areaElement.PosList.Add(new BasePoint(wp.X, wp.Y));
                    }

                    ///// 右上  //////
                    for (int i = 0; i <= 8; i++)
                    {
                        // After this final arc, the point (ex, yp - sx) repeats the start of the
                        // first arc here and closes the outline, again with 37 points.
                        rad = geo.GetDegreeToRadian(i * (90.0 / 8.0) + 270.0);
                        wp.X = sx * Math.Cos(rad) + (ex - sx);
                        wp.Y = sx * Math.Sin(rad) + (ey + sx);
                        areaElement.PosList.Add(new BasePoint(wp.X, wp.Y));
                    }

                    ///// 右下つなぎ  //////
                    areaElement.PosList.Add(new BasePoint(ex, yp - sx));
                }

                areaElement.LineType = PaletteManager.LinePalette_LineType;
                areaElement.PosNum = areaElement.PosList.Count;
                areaElement.LineType = PaletteManager.LinePalette_LineType;              //線種
                areaElement.LineColor = PaletteManager.MainPalette_DefColor_Line;              //線色
                // The wall thickness type comes from configuration with a default of 0 and is cast
                // to int; GetWallThickVal turns it into the value added into LineWidth.
                int intWallThickTypePartitionWall = (int)XmlInstance.XmlConfig.GetDatumDecimal("WALL", "WallThickTypePartitionWall", 0);
                // LineWidth is the line weight multiplied by 65536 plus that wall thickness value;
                // for example, LineBold 2 gives 131072 plus the value.
                areaElement.LineWidth = PaletteManager.MainPalette_LineBold * 256 * 256 + DialogManager.GetWallThickVal(intWallThickTypePartitionWall);                                   //線幅
                areaElement.DataKind = BaseDef.EL_KWALL;
                areaElement.DispLevel = -1;

                mainPage.AddUndoStack(mainPageDB, true);

                mainPageDB.AddDB(areaElement);    ////図面に図形を追加
                mainPage.ReDispCommand(true, false, true);
            }

        }

        /// <summary>
        /// マウス右ボタンクリック時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void BaseMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // At state 0 a right click sets Status to false and leaves. Otherwise it steps back to
            // state 0 and hides the preview, whose object stays in tmpCorner.
            if (this.CommandCounter == 0)
            {
                this.Status = false;
                return;
            }

            this.CommandCounter--;

            this.tmpCorner.UnDisp();

            this.SetStatusMessage(this.CommandCounter);
        }

        /// <summary>
        /// マウス移動時実行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void BaseMouseMove(object sender, MouseEventArgs e)
        {
            Point pos = e.GetPosition(mainPageDB.Ink);

            if (this.CommandCounter != 0)
            {
                double startX = this.MouseDownPos.X;
                double startY = this.MouseDownPos.Y;
                double endX = pos.X;
                double endY = pos.Y;

                // Start and end are swapped per axis so that start holds the minimum and end the
                // maximum: MouseDownPos (5,8) and pointer (2,3) give start (2,3) and end (5,8).
                if (startX > endX)
                {
                    startX = pos.X;
                    endX = this.MouseDownPos.X;
                }

                if (startY > endY)
                {
                    startY = pos.Y;
                    endY = this.MouseDownPos.Y;
                }

                this.tmpCorner.UnDisp();

                // The preview's points are replaced with the corners (minX,minY), (maxX,minY),
                // (maxX,maxY), (minX,maxY) in that order before DragDisp redraws it.
                this.tmpCorner.PosList.Clear();
                this.tmpCorner.PosList.Add(new SnapPoint(startX, startY));
                this.tmpCorner.PosList.Add(new SnapPoint(endX, startY));
                this.tmpCorner.PosList.Add(new SnapPoint(endX, endY));
                this.tmpCorner.PosList.Add(new SnapPoint(startX, endY));

                this.tmpCorner.DragDisp();
            }
        }
    }
}
