/*
 * Runs a two-click command for a track shape. The first left click stores the start and registers
 * a preview BaseTrack, and mouse moves rebuild that preview as a four-corner outline. The second
 * left click validates the box and stores either a BaseTrack built from the box corners or a wall
 * polyline that rounds the box's short sides with two semicircles. CommandCounter (0 or 1) selects
 * what each mouse handler does, and tmpTrack is the preview they share. A right click at step 1
 * steps back; at step 0 it clears Status to end the command.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Resources;
using Briveto.Lib;
using Briveto.Madori.Framework;
using Briveto.Madori.Common;
using Briveto.Madori.DB;

namespace Briveto.Madori.Framework.Command
{
    /// <summary>
    /// トラック形状指示コマンド基底クラス
    /// </summary>
    public class BaseCommandTrack : BaseCommand
    {

        /// <summary>
        /// Preview shape; it is null until the first click and again after an element is stored, so
        /// BaseEndCommand checks it for null.
        /// </summary>
        public BaseTrack tmpTrack;

        public BaseCommandTrack(MainPage page)
            : base(page, "BaseCommandTrack")
        {
            CommandMode = CommandType.コマンドタイプ平行四辺形領域指示;
            this.SetStatusMessage(CommandCounter);
        }

        public override void BaseEndCommand()
        {
            base.BaseEndCommand();
            if (tmpTrack != null)
            {
                tmpTrack.UnDisp();
            }
            PaletteManager.LinePalette.CmdNo = 0;
        }

        public override void SetStatusMessage(int cnt)
        {
            string msg = "";
            switch (cnt)
            {
                case 0:
                    msg = "トラック形状：始点を指示してください(右クリックで操作終了)";
                    break;
                case 1:
                    msg = "トラック形状：対角点を指示してください";
                    break;
                default:
                    msg = "トラック形状：???" + cnt;
                    break;
            }
            if (cnt != 0)
            {
                msg = msg + "(右クリックでやり直し)";
            }

            mainPage.SetStatusBarMessage(msg);

            //スクロールバーの状態切替（領域指示の時のみスクロールバー移動させない）
            this.SetScrollbarStatus((cnt == 0));
        }

        public override void BaseMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Point mousePos = e.GetPosition(mainPageDB.Ink);

            //開始点・終了点指示
            if (CommandCounter == 0)		//開始点指示を仮指示
            {
                MouseDownPos = mousePos;
                CommandCounter += 1;

                DispPoint tmpPoint = new SnapPoint(mousePos.X, mousePos.Y);
                // Both preview points start on the start point; the first mouse move replaces the
                // point list with the four box corners.
                tmpTrack = new BaseTrack(tmpPoint, tmpPoint);
                mainPageDB.AddElement(tmpTrack);
            }
            else
            {
                // A second click on the start point is ignored and leaves the preview visible at
                // step 1.
                if (SamePointCheck(MouseDownPos, mousePos, false, false) == true)
                {
                    return;
                }
                // The preview is hidden before validation; a rejected shape keeps step 1 and the
                // next mouse move redraws it.
                tmpTrack.UnDisp();

                //形状チェック
                if (PreAddElement(mousePos) == false)
                {
                    mainPage.SetStatusBarMessage("形状が不正なため確定できません。");
                    return;
                }

                AddElement(mousePos);
                CommandCounter = 0;
                tmpTrack = null;
            }

            SetStatusMessage(CommandCounter);
        }
        /// <summary>
        /// Validation only looks at the bounding box: a throwaway BaseArea from the snapped corners
        /// is checked with CorectArea, so the rounded outline built later is not itself tested.
        /// </summary>
        public override bool PreAddElement(Point pos)
        {
            DispPoint sp = new SnapPoint(MouseDownPos.X, MouseDownPos.Y);
            DispPoint ep = new SnapPoint(pos.X, pos.Y);
            BaseArea area = new BaseArea();
            BaseGeo baseGeo = new BaseGeo();
            area.PosList = baseGeo.GetAreaRect(new BasePoint(sp.X, sp.Y), new BasePoint(ep.X, ep.Y), false, true);
            return (area.CorectArea());
        }

        /// <summary>
        /// 決定した引数で位置指示
        /// </summary>
        /// <param name="pos">決定した位置座標</param>
        public override void AddElement(Point pos)
        {
            DispPoint sp = new SnapPoint(MouseDownPos.X, MouseDownPos.Y);
            DispPoint ep = new SnapPoint(pos.X, pos.Y);
            BaseGeo baseGeo = new BaseGeo();

            //作成要素の登録
            if (PaletteManager.LinePalette_WLineMode == (int)LINE_WLINE.TYOKURITU)
            {
                //直立ならトラック形状を作成
                BaseTrack Track = new BaseTrack();
                // The upright branch stores only the four box corners from GetAreaRect with kind
                // TRACK; no arc points are generated here.
                Track.PosList = baseGeo.GetAreaRect(new BasePoint(sp.X, sp.Y), new BasePoint(ep.X, ep.Y), false, true);
                Track.PosNum = Track.PosList.Count;
                Track.LineType = PaletteManager.LinePalette_LineType;
                Track.DispLevel = -1;
                //塗りつぶしが選択されていたら塗りつぶし指定して領域を作る
                if (PaletteManager.LinePalette_FillMode == (int)BaseArea.AREAFILL.FILL)
                {
                    Track.FillFlag = (int)BaseArea.AREAFILL.FILL;	//塗りつぶし指定
                    int[] iColor = new int[3];
                    iColor = new ColorConvert().Colorref2RGB((int)PaletteManager.MainPalette_DefColor_Fill);
                    Track.FillColor = iColor;
                    Track.DispLevel = -2;	//塗りつぶした上に線を描くので順番を逆に
                }
                Track.LineType = PaletteManager.LinePalette_LineType;
                Track.LineColor = PaletteManager.MainPalette_DefColor_Line;
                Track.LineWidth = PaletteManager.MainPalette_LineBold;
                Track.DataKind = (int)DB.BaseElement.ELEMENTTYPE.TRACK;
                mainPage.AddUndoStack(mainPageDB, true);

                //作成領域を登録
                mainPageDB.AddDB(Track);
                mainPage.ReDispCommand(true, false, true); //変更点だけを描く場合
            }
            else
            {
                //理想線なら物理LINEを作成
                BaseLines lines = new BaseLines();
                BasePoint polarPt = new BasePoint();
                double r;
                double turnR, x, y, stR, edR;
                x = 0;
                y = 0;
                stR = 0;
                edR = 0;
                turnR = 0;
                // x and edR become the smaller and larger X, and y and stR the larger and smaller
                // Y, so the arcs below do not depend on which corner was clicked first.
                if (sp.X < ep.X)
                {
                    x = sp.X;
                    edR = ep.X;
                }
                else
                {
                    x = ep.X;
                    edR = sp.X;
                }
                if (sp.Y > ep.Y)
                {
                    y = sp.Y;
                    stR = ep.Y;
                }
                else
                {
                    y = ep.Y;
                    stR = sp.Y;
                }

                // When the box is wider than tall, the radius is half the height and two 17-point
                // arcs in 11.25 degree steps (180 degrees each) round the left and right ends;
                // equal width and height takes the else branch.
                if (System.Math.Abs(sp.X - ep.X) > System.Math.Abs(sp.Y - ep.Y))
                {
                    r = System.Math.Abs(sp.Y - ep.Y) / 2;
                    // Right end: angles -90 to 90 around (edR - r, y - r). For a start of (0,0)
                    // and an end of (100,40), r = 20 and the arc runs from (80,0) through (100,20)
                    // to (80,40).
                    for (int j = 0; j <= 16; j++)
                    {
                        turnR = baseGeo.GetDegreeToRadian(j * 11.25 - 90);
                        polarPt.X = r * System.Math.Cos(turnR) + (edR - r);
                        polarPt.Y = r * System.Math.Sin(turnR) + (y - r);
                        lines.PosList.Add(new BasePoint(polarPt.X, polarPt.Y));
                    }
                    // Left end: angles 90 to 270 around (x + r, y - r); in the same example the
                    // arc runs from (20,40) through (0,20) to (20,0).
                    for (int j = 0; j <= 16; j++)
                    {
                        turnR = baseGeo.GetDegreeToRadian(j * 11.25 + 90);
                        polarPt.X = r * System.Math.Cos(turnR) + (x + r);
                        polarPt.Y = r * System.Math.Sin(turnR) + (y - r);
                        lines.PosList.Add(new BasePoint(polarPt.X, polarPt.Y));
                    }
                    // Closing point equal to the first arc point, (80,0) in the example, giving 35
                    // points in all.
                    lines.PosList.Add(new BasePoint(edR - r, stR));
                }
                else
                {
                    // When the box is at least as tall as wide, the radius is half the width and
                    // the arcs round the top and bottom ends instead.
                    r = System.Math.Abs(sp.X - ep.X) / 2;
                    // Angles 0 to 180 around (x + r, y - r). For a start of (0,0) and an end of
                    // (40,100), r = 20 and the arc runs from (40,80) through (20,100) to (0,80).
                    for (int j = 0; j <= 16; j++)
                    {
                        turnR = baseGeo.GetDegreeToRadian(j * 11.25);
                        polarPt.X = r * System.Math.Cos(turnR) + (x + r);
                        polarPt.Y = r * System.Math.Sin(turnR) + (y - r);
                        lines.PosList.Add(new BasePoint(polarPt.X, polarPt.Y));
                    }
                    // Angles 180 to 360 around (x + r, stR + r); in that example the arc runs from
                    // (0,20) through (20,0) to (40,20).
                    for (int j = 0; j <= 16; j++)
                    {
                        turnR = baseGeo.GetDegreeToRadian(j * 11.25 + 180);
                        polarPt.X = r * System.Math.Cos(turnR) + (x + r);
                        polarPt.Y = r * System.Math.Sin(turnR) + (stR + r);
                        lines.PosList.Add(new BasePoint(polarPt.X, polarPt.Y));
                    }
                    // Returns to the first arc point, (40,80) in the example. For a square box
                    // both centres coincide and the two arcs form a full circle.
                    lines.PosList.Add(new BasePoint(edR, y - r));
                }
                lines.LineType = PaletteManager.LinePalette_LineType;
                lines.PosNum = lines.PosList.Count;
                lines.LineType = PaletteManager.LinePalette_LineType;
                lines.LineColor = PaletteManager.MainPalette_DefColor_Line;
                int iWallKind = (int)(Common.XmlInstance.XmlConfig.GetDatumDecimal("WALL", "WallThickTypePartitionWall", 0));
                // Same packing as the rectangle command: bold times 65536, plus the thickness for
                // the kind read from the WALL / WallThickTypePartitionWall setting, which defaults
                // to 0.
                lines.LineWidth = PaletteManager.MainPalette_LineBold * 256 * 256 + DialogManager.GetWallThickVal(iWallKind);
                lines.DataKind = (int)DB.BaseElement.ELEMENTTYPE.WALL;
                lines.DispLevel = -1;
                // The undo stack is pushed before AddDB, so the entry is recorded ahead of the new
                // wall polyline being stored.
                mainPage.AddUndoStack(mainPageDB, true);

                //作成要素を登録
                mainPageDB.AddDB(lines);

                mainPage.ReDispCommand(true, false, true); //変更点だけを描く場合
            }
        }

        //--------------------------------------
        //
        //  右クリック 描画処理
        //
        //--------------------------------------
        public override void BaseMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {

            if (CommandCounter == 0)			//まだ位置指示する前
            {
                Status = false;					//終了処理へ
            }
            else																								//位置指示中
            {
                // Steps back to 0: the status text is updated and the preview hidden, and the next
                // first click creates a new tmpTrack.
                CommandCounter -= 1;
                SetStatusMessage(CommandCounter);
                tmpTrack.UnDisp();
            }
        }


        //--------------------------------------
        //
        //  マウス移動 描画処理
        //
        //--------------------------------------
        public override void BaseMouseMove(object sender, MouseEventArgs e)
        {
            Point mousePos = e.GetPosition(mainPageDB.Ink);

            if (CommandCounter != 0)
            {
                //開始点・終了点指示
                double sx = MouseDownPos.X;
                double sy = MouseDownPos.Y;
                double ex = mousePos.X;
                double ey = mousePos.Y;
                // Corners are ordered into smaller and larger X and Y, then the preview list is
                // cleared and refilled with the four corners in order: top-left, top-right,
                // bottom-right, bottom-left (Y grows downward on the ink canvas).
                if (sx > ex)
                {
                    sx = mousePos.X;
                    ex = MouseDownPos.X;
                }
                if (sy > ey)
                {
                    sy = mousePos.Y;
                    ey = MouseDownPos.Y;
                }
                tmpTrack.UnDisp();
                tmpTrack.PosList.Clear();
                tmpTrack.PosList.Add(new SnapPoint(sx, sy));
                tmpTrack.PosList.Add(new SnapPoint(ex, sy));
                tmpTrack.PosList.Add(new SnapPoint(ex, ey));
                tmpTrack.PosList.Add(new SnapPoint(sx, ey));
                tmpTrack.DragDisp();
            }
        }
    }
}
