/*
 * Implements an interactive command that puts a concrete hatch mark, three short parallel strokes,
 * on a wall the user clicks. A left click hit-tests wall elements under the cursor and explodes
 * them at that point. getTargetLine then keeps the widest line, and the click is dispatched to
 * LineWallHatching or AreaWallHatching. Both builders push an undo entry first, then create a
 * grouped three-stroke mark centred on the wall and rotate it to the wall's angle. They clip each
 * stroke's ends to the wall outline and display the group. Any failed pick shows a dialog and ends
 * the command; a right click ends it directly.
 */
using Briveto.Lib.XmlProfile;
using Briveto.Madori.DB;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Briveto.Madori.Common;
using Briveto.Madori.Framework.Dialog;


namespace Briveto.Madori.Framework.Command
{
    /// <summary>
    /// コンクリートマーク配置のコマンドクラス
    /// </summary>
    public class BaseCommandConcreteMark : BaseCommand
    {
        /// <summary>
        /// Extra degrees added to the per-stroke rotation in both hatching methods. The per-stroke
        /// angle plus the group angle always sums to 90 + dispAng, which is 135, whatever the wall
        /// angle.
        /// </summary>
        double dispAng = 45;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="page"></param>
        public BaseCommandConcreteMark(MainPage page) : base(page, "BaseCommandConcreteMark")
        {
            // Shows the first prompt for the current counter value as soon as the command is
            // created.
            SetStatusMessage(CommandCounter);
        }

        /// <summary>
        /// 操作メッセージ表示
        /// </summary>
        /// <param name="cnt"></param>
        public override void SetStatusMessage(int cnt)
        {
            // Builds the prompt from the step counter. Zero asks the user to pick a wall and says
            // right-click ends the command. Any other count gets a count-suffixed text plus a
            // right-click-to-redo note.
            string strMessage = "";

            if (cnt == 0)
            {
                strMessage = "コンクリートマーク：壁を指示してください(右クリックで操作終了)";
            }
            else
            {
                strMessage = "コンクリートマーク：???" + cnt;
            }

            if (cnt != 0)
            {
                strMessage += "(右クリックでやり直し)";
            }

            BaseCommand.mainPage.SetStatusBarMessage(strMessage);
            // Scrollbars are enabled only while the counter is zero, that is, while no pick is in
            // progress.
            this.SetScrollbarStatus(cnt != 0 ? false : true);
        }

        /// <summary> マウス左ボタン押した時の動作
        /// <para>{param name="e"} イベントの引数</para>
        /// </summary>
        public override void BaseMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The click position is read relative to the ink canvas, so every later coordinate in
            // this command is in that canvas's space.
            Point currentPoint = e.GetPosition(mainPageDB.Ink);
            if (CommandCounter == 0)
            {
                MouseDownPos = currentPoint;
                DispPoint dp = new DispPoint(currentPoint.X, currentPoint.Y);
                mainPageDB.GetThisElemToElemList(mainPageDB.AllElem, true, false, false, false);
                // Hit-tests the whole database at the click point; the result is filtered below to
                // wall elements only.
                List<BaseElement> elemList = BaseCommand.mainPage.MainDB.HitTestDispLevelSort(new BasePoint(currentPoint.X, currentPoint.Y), true);
                List<BaseElement> targetElemList = new List<BaseElement>();
                foreach (BaseElement elem in elemList)
                {
                    if (elem.IsWallElement4(true) == true)
                    {
                        targetElemList.Add(elem);
                    }
                }
                // No wall under the cursor shows a message and ends the whole command, not just
                // this click.
                if (targetElemList.Count == 0)
                {
                    CalsarixMessageDialog msgDlg = new CalsarixMessageDialog("対象要素が見つかりません。", MessageBoxButton.OK, MessageBoxImage.Asterisk, "ＯＫ");
                    msgDlg.Owner = BaseCommand.mainPage;
                    msgDlg.ShowDialog();

                    BaseEndCommand();
                    return;
                }

                // Walls are exploded at the click point into new elements, so the target is
                // searched among these pieces rather than the stored walls.
                List<BaseElement> elemList2 = this.Explode(targetElemList, new BasePoint(currentPoint.X, currentPoint.Y));

                BaseElement targetElem = this.getTargetLine(elemList2);
                if (targetElem == null)
                {
                    CalsarixMessageDialog msgDlg = new CalsarixMessageDialog("対象要素が見つかりません。", MessageBoxButton.OK, MessageBoxImage.Asterisk, "ＯＫ");
                    msgDlg.Owner = BaseCommand.mainPage;
                    msgDlg.ShowDialog();

                    BaseEndCommand();
                    return;
                }

                // The undo snapshot is taken only after a target has been found, so a click that
                // finds nothing adds no undo entry.
                BaseCommand.mainPage.AddUndoStack(mainPageDB, true);

                // A plain line goes to the line builder, which derives the mark size from the line
                // width. The listed wall spline and triple kinds go to the area builder, which
                // uses the area's centroid and rotation.
                if (targetElem.ElemID == BaseDef.FIG_LINE)
                {
                    this.LineWallHatching((BaseLine)targetElem, dp);
                }
                else if (targetElem.DataKind == (int)DataKindType.WALL_SPLINE || targetElem.DataKind == (int)DataKindType.WALL_TRIPLE
                    || targetElem.DataKind == (int)DataKindType.WALL_TRIPLE_CURVE || targetElem.DataKind == (int)DataKindType.WALL_TRIPLE_SPLINE)
                {
                    this.AreaWallHatching((BaseArea)targetElem, dp);
                }
                else if (targetElem.DataKind == (int)DataKindType.WALL_COMPLEX || targetElem.DataKind == (int)DataKindType.WALL_COMPLEX_CURVE)
                {
                }
                else
                {
                    CalsarixMessageDialog msgDlg = new CalsarixMessageDialog("対象要素が見つかりません。", MessageBoxButton.OK, MessageBoxImage.Asterisk, "ＯＫ");
                    msgDlg.Owner = BaseCommand.mainPage;
                    msgDlg.ShowDialog();

                    BaseEndCommand();
                    return;
                }
            }
            // CommandCounter is not changed in this method, so the same pick-a-wall prompt is
            // shown again and the command stays ready for another click.
            SetStatusMessage(CommandCounter);
        }

        /// <summary>
        /// マウス右ボタン押した時の動作
        /// </summary>
        /// <param name="e"></param>
        public override void BaseMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Clears Status before ending so the command is marked inactive, then ends through the
            // base implementation.
            Status = false;
            base.BaseEndCommand();
        }

        /// <summary>
        /// 線幅の一番大きいのを対象とする。
        /// </summary>
        /// <param name="elems"></param>
        /// <returns></returns>
        protected BaseElement getTargetLine(List<BaseElement> elems)
        {
            // The first pass finds the largest WallWidth. The -999 seed lets any width above it
            // win, and with an empty list the method returns null.
            int width = -999;

            foreach (BaseElement elem in elems)
            {
                if (elem.WallWidth > width)
                {
                    width = elem.WallWidth;
                }
            }

            // Only elements at that maximum width are considered, and the first one with a line
            // ElemID is returned. If the widest elements are not lines, the result is null even
            // when narrower lines exist. The caller gets the result of CreateCopy rather than the
            // listed element itself.
            foreach (BaseElement elem in elems)
            {
                if (width == elem.WallWidth)
                {
                    if (elem.ElemID == BaseDef.FIG_LINE)
                    {
                        return elem.CreateCopy();
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// 分解した要素リストを取得
        /// 分解時に座標が変更されるので、新規作成となる。
        /// </summary>
        /// <param name="elems"></param>
        /// <returns></returns>
        private List<BaseElement> Explode(List<BaseElement> elems, BasePoint pos)
        {
            // Flattens each element's Explode(pos) result into one list, keeping input order; an
            // empty input gives an empty list.
            List<BaseElement> retelems = new List<BaseElement>();

            foreach (BaseElement elem in elems)
            {
                List<BaseElement> exelems = elem.Explode(pos);

                foreach (BaseElement exelem in exelems)
                {
                    retelems.Add(exelem);
                }
            }
            return retelems;
        }

        /// <summary>
        /// 線要素に対して垂直にコンクリートハッチング線を貼る
        /// </summary>
        /// <param name="targetLine"></param>
        /// <param name="dp"></param>
        private bool LineWallHatching(BaseLine targetLine, DispPoint dp)
        {
            var baseGeo = new BaseGeo();
            BasePoint cp = new BasePoint();
            double verticalLen = 0;

            // Projects the click onto the wall line to get the foot point cp. A non-zero return is
            // treated as failure: it shows a message, ends the command and returns false before
            // anything is added.
            if (baseGeo.GetVerticalLine(new BasePoint(targetLine.X1, targetLine.Y1), new BasePoint(targetLine.X2, targetLine.Y2), new BasePoint(dp.X, dp.Y), ref cp, ref verticalLen) != 0)
            {
                CalsarixMessageDialog msgDlg = new CalsarixMessageDialog("シングル線の中心が見つかりません。", MessageBoxButton.OK, MessageBoxImage.Asterisk, "ＯＫ");
                msgDlg.Owner = BaseCommand.mainPage;
                msgDlg.ShowDialog();
                BaseEndCommand();
                return false;
            }

            // The mark is centred on the projected point rather than the raw click. This
            // overwrites the caller's DispPoint.
            dp.X = cp.X;
            dp.Y = cp.Y;

            // The wall direction is converted from radians to degrees and normalised. It drives
            // both rotations below.
            double lineAngle = baseGeo.GetLineAngle(new BasePoint(targetLine.X1, targetLine.Y1), new BasePoint(targetLine.X2, targetLine.Y2));
            double dispAngle = baseGeo.GetRadianToDegree(lineAngle);
            dispAngle = new BaseMath().MfNormDeg(dispAngle);

            // 線幅をcmに換算
            double width = (int)System.Math.Round((targetLine.lineWidth & 0xffff) * Coord.GetScale(0));
            // A zero high part is replaced by 1. For example, lineWidth 0x0002000A with scale 1
            // gives width 10 and wlw 2. That makes widthLen half of ConvToUnitLength(8), which is
            // the same size AreaWallHatching uses.
            double wlw = (targetLine.lineWidth >> 16) & 0xffff;
            if (wlw == 0)
            {
                wlw = 1;
            }
            // widthLen is half the mark size. Each stroke spans 2 × widthLen, and neighbouring
            // strokes are widthLen apart.
            double widthLen = Coord.ConvToUnitLength(width - wlw) / 2;

            List<BasePoint> bphList = new List<BasePoint>();
            List<BasePoint> bphList2 = new List<BasePoint>();
            // WallWidth and WallMode are set on the target before MakeWallShape builds the wall
            // outline from it.
            targetLine.WallWidth = (int)width;
            targetLine.WallMode = false;

            // If MakeWallShape succeeds, the outline is trimmed at the wall ends into bphList2.
            // Otherwise the raw outline points are copied unchanged. In both cases bphList2 is the
            // polygon the strokes are clipped against.
            if (targetLine.MakeWallShape(ref bphList))
            {
                // 指定地点の垂直の線を壁端面で切ります。
                targetLine.WallEndShape(bphList, ref bphList2);
            }
            else
            {
                for (int i = 0; i < bphList.Count; i++)
                {
                    bphList2.Add(new BasePoint(bphList[i].X, bphList[i].Y));
                }
            }

            // 領域。線を切る領域。
            BaseArea targetArea = new BaseArea();

            foreach (BasePoint bph in bphList2)
            {
                targetArea.PosList.Add(bph);
            }

            // 線
            BaseGroup baseGroup = new BaseGroup();
            // The group is registered in the database before its strokes are added. Each stroke is
            // also added to the database on its own.
            mainPageDB.AddDB(baseGroup);

            BaseArea core_10cm = new BaseArea(); // 小さい核領域。
            baseGroup.primList.Clear();
            // A square of side 2 × widthLen is centred on dp. Its corners are listed as (−,−),
            // (−,+), (+,+), (+,−), so the first two give the left edge and the last two give the
            // right edge.
            core_10cm.PosList.Add(new BasePoint(dp.X - widthLen * 1, dp.Y - widthLen));
            core_10cm.PosList.Add(new BasePoint(dp.X - widthLen * 1, dp.Y + widthLen));
            core_10cm.PosList.Add(new BasePoint(dp.X + widthLen * 1, dp.Y + widthLen));
            core_10cm.PosList.Add(new BasePoint(dp.X + widthLen * 1, dp.Y - widthLen));

            BaseArea core_50cm = new BaseArea(); // 大きい核領域。
            baseGroup.primList.Clear();
            core_50cm.PosList.Add(new BasePoint(dp.X - widthLen * 5, dp.Y - widthLen));
            core_50cm.PosList.Add(new BasePoint(dp.X - widthLen * 5, dp.Y + widthLen));
            core_50cm.PosList.Add(new BasePoint(dp.X + widthLen * 5, dp.Y + widthLen));
            core_50cm.PosList.Add(new BasePoint(dp.X + widthLen * 5, dp.Y - widthLen));

            // line1 and line2 are the square's left and right edges, and line3 is the vertical
            // through its centre. This gives three vertical strokes that share a midline at dp.Y.
            BaseLine line1 = new BaseLine();
            line1.X1 = core_10cm.PosList[0].X;
            line1.Y1 = core_10cm.PosList[0].Y;
            line1.X2 = core_10cm.PosList[1].X; ;
            line1.Y2 = core_10cm.PosList[1].Y;
            mainPageDB.AddElement(line1);

            BaseLine line2 = new BaseLine();
            line2.X1 = core_10cm.PosList[2].X;
            line2.Y1 = core_10cm.PosList[2].Y;
            line2.X2 = core_10cm.PosList[3].X; ;
            line2.Y2 = core_10cm.PosList[3].Y;
            mainPageDB.AddElement(line2);

            BaseLine line3 = new BaseLine();
            line3.X1 = dp.X;
            line3.Y1 = dp.Y - widthLen;
            line3.X2 = dp.X;
            line3.Y2 = dp.Y + widthLen;
            mainPageDB.AddElement(line3);

            line1.DataKind = BaseDef.EL_CONCRETE_MARK;
            line2.DataKind = BaseDef.EL_CONCRETE_MARK;
            line3.DataKind = BaseDef.EL_CONCRETE_MARK;
            baseGroup.GroupName = "マーク:コンクリートマーク";
            baseGroup.primList.Add(line1);
            baseGroup.primList.Add(line2);
            baseGroup.primList.Add(line3);

            // The light colour from configuration is used by default. When the partition-wall line
            // colour equals 0xC3C3C3, the dark configured colour is used instead.
            var strer = XmlInstance.XmlConfig.GetDatumString("WALL", "ConcreteMarkColWhilte", "#FFe0e0e0");
            if (PaletteManager.WallLineColor_PartitionWall == 0xC3C3C3)
            {
                strer = XmlInstance.XmlConfig.GetDatumString("WALL", "ConcreteMarkColBlack", "#FF535353");
            }
            line1.LineColor = new ColorConvert().Brush2ColorRef(strer);
            line2.LineColor = new ColorConvert().Brush2ColorRef(strer);
            line3.LineColor = new ColorConvert().Brush2ColorRef(strer);

            //--------------------------------------
            //要素を回転
            double rotAngle = 90.0 - dispAngle + dispAng;

            // The pivot is (line.X1, dp.Y), which is each stroke's own midpoint, so each stroke
            // tilts in place without moving its centre.
            UnitPoint bpdp1 = new UnitPoint(line1.X1, dp.Y);
            line1.Rotate(new BasePoint(bpdp1.X, bpdp1.Y), rotAngle);
            UnitPoint bpdp2 = new UnitPoint(line2.X1, dp.Y);
            line2.Rotate(new BasePoint(bpdp2.X, bpdp2.Y), rotAngle);
            UnitPoint bpdp3 = new UnitPoint(line3.X1, dp.Y);
            line3.Rotate(new BasePoint(bpdp3.X, bpdp3.Y), rotAngle);

            // Rotating the group about dp by the wall angle turns the row of stroke centres, which
            // lies along the X axis, onto the wall's direction.
            baseGroup.Rotate(dp, dispAngle);
            core_50cm.Rotate(dp, dispAngle);

            // Each stroke is clipped to the wall outline. The loop gathers where the stroke
            // crosses each outline edge, then moves each end to the crossing nearest that end.
            foreach (BaseElement elem2 in baseGroup.primList)
            {
                if (elem2 as BaseLine != null)
                {
                    BaseLine elem = (BaseLine)elem2;
                    var bph_NoteCenter = new List<BasePoint>();
                    for (int j = 0; j < bphList2.Count; j++)
                    {
                        // The modulo wraps the last vertex back to the first so the polygon's
                        // closing edge is tested too. An empty outline skips the loop.
                        int idx2 = (j + 1) % bphList2.Count;
                        var bpStart = bphList2[j];
                        var bpEnd = bphList2[idx2];
                        List<BasePoint> posList = new List<BasePoint>();
                        posList.Add(new BasePoint(elem.X1, elem.Y1));
                        posList.Add(new BasePoint(elem.X2, elem.Y2));
                        posList.Add(bpStart);
                        posList.Add(bpEnd);

                        BasePoint note = new BasePoint();

                        // A return of 0 is taken as a found crossing; any other return leaves that
                        // edge out.
                        int ret = baseGeo.GetCrossLine(posList, ref note);

                        if (ret == 0)
                        {
                            bph_NoteCenter.Add(note);
                        }
                    }

                    {
                        // Moves the first end to the nearest crossing; if no crossing was found,
                        // the end keeps its rotated position.
                        BasePoint point10cm = null;
                        {
                            double len = double.MaxValue;

                            foreach (BasePoint bp in bph_NoteCenter)
                            {
                                double len2 = baseGeo.GetLineLen(new BasePoint(elem.X1, elem.Y1), bp);
                                if (len > len2)
                                {
                                    len = len2;
                                    point10cm = bp;
                                }
                            }

                            if (point10cm != null)
                            {
                                elem.X1 = point10cm.X;
                                elem.Y1 = point10cm.Y;
                            }
                        }
                    }

                    {
                        // The second end is snapped independently, measured from its own position,
                        // so the two ends can move to different edges.
                        BasePoint point10cm = null;
                        {
                            double len = double.MaxValue;

                            foreach (BasePoint bp in bph_NoteCenter)
                            {
                                double len2 = baseGeo.GetLineLen(new BasePoint(elem.X2, elem.Y2), bp);
                                if (len > len2)
                                {
                                    len = len2;
                                    point10cm = bp;
                                }
                            }

                            if (point10cm != null)
                            {
                                elem.X2 = point10cm.X;
                                elem.Y2 = point10cm.Y;
                            }
                        }
                    }
                }
            }
            // Displays the finished group only after all strokes are rotated and clipped.
            baseGroup.Disp();

            return true;
        }

        /// <summary>
        /// 領域要素に対して垂直にコンクリートハッチング線を貼る
        /// </summary>
        /// <param name="targetArea"></param>
        /// <param name="dp"></param>
        private bool AreaWallHatching(BaseArea targetArea, DispPoint dp)
        {
            var baseGeo = new BaseGeo();
            BasePoint cp = new BasePoint(0, 0);

            // The mark is centred on the area's centroid, so the click position only chooses the
            // target and does not set where the mark goes.
            BaseGeo.GetGravityCenter(targetArea.PosList, ref cp, 0);

            dp.X = cp.X;
            dp.Y = cp.Y;

            double rotateAngle = targetArea.RotateAngle;
            // The area's stored rotation plays the part the line angle plays in LineWallHatching.
            // The per-stroke and group angles again add up to 90 + dispAng.
            double dispAngle = 90.0 - rotateAngle + dispAng;

            // 線幅をcmに換算
            double widthLen = Coord.ConvToUnitLength(8.0) / 2;

            // 線
            BaseGroup baseGroup = new BaseGroup();
            mainPageDB.AddDB(baseGroup);

            BaseArea core_10cm = new BaseArea(); // 小さい核領域。
            baseGroup.primList.Clear();
            core_10cm.PosList.Add(new BasePoint(dp.X - widthLen * 1, dp.Y - widthLen));
            core_10cm.PosList.Add(new BasePoint(dp.X - widthLen * 1, dp.Y + widthLen));
            core_10cm.PosList.Add(new BasePoint(dp.X + widthLen * 1, dp.Y + widthLen));
            core_10cm.PosList.Add(new BasePoint(dp.X + widthLen * 1, dp.Y - widthLen));

            BaseArea core_50cm = new BaseArea(); // 大きい核領域。
            baseGroup.primList.Clear();
            core_50cm.PosList.Add(new BasePoint(dp.X - widthLen * 5, dp.Y - widthLen));
            core_50cm.PosList.Add(new BasePoint(dp.X - widthLen * 5, dp.Y + widthLen));
            core_50cm.PosList.Add(new BasePoint(dp.X + widthLen * 5, dp.Y + widthLen));
            core_50cm.PosList.Add(new BasePoint(dp.X + widthLen * 5, dp.Y - widthLen));

            BaseLine line1 = new BaseLine();
            line1.X1 = core_10cm.PosList[0].X;
            line1.Y1 = core_10cm.PosList[0].Y;
            line1.X2 = core_10cm.PosList[1].X; ;
            line1.Y2 = core_10cm.PosList[1].Y;
            mainPageDB.AddElement(line1);

            BaseLine line2 = new BaseLine();
            line2.X1 = core_10cm.PosList[2].X;
            line2.Y1 = core_10cm.PosList[2].Y;
            line2.X2 = core_10cm.PosList[3].X; ;
            line2.Y2 = core_10cm.PosList[3].Y;
            mainPageDB.AddElement(line2);

            BaseLine line3 = new BaseLine();
            line3.X1 = dp.X;
            line3.Y1 = dp.Y - widthLen;
            line3.X2 = dp.X;
            line3.Y2 = dp.Y + widthLen;
            mainPageDB.AddElement(line3);

            line1.DataKind = BaseDef.EL_CONCRETE_MARK;
            line2.DataKind = BaseDef.EL_CONCRETE_MARK;
            line3.DataKind = BaseDef.EL_CONCRETE_MARK;
            baseGroup.GroupName = "マーク:コンクリートマーク";
            baseGroup.primList.Add(line1);
            baseGroup.primList.Add(line2);
            baseGroup.primList.Add(line3);

            var strer = XmlInstance.XmlConfig.GetDatumString("WALL", "ConcreteMarkColWhilte", "#FFe0e0e0");
            // The dark configured colour is chosen when the partition-wall line colour equals
            // 0xC0C0C0.
            if (PaletteManager.WallLineColor_PartitionWall == 0xC0C0C0)
            {
                strer = XmlInstance.XmlConfig.GetDatumString("WALL", "ConcreteMarkColBlack", "#FF535353");
            }
            line1.LineColor = new ColorConvert().Brush2ColorRef(strer);
            line2.LineColor = new ColorConvert().Brush2ColorRef(strer);
            line3.LineColor = new ColorConvert().Brush2ColorRef(strer);

            //--------------------------------------
            //要素を回転
            UnitPoint bpdp1 = new UnitPoint(line1.X1, dp.Y);
            // Each stroke turns about its own midpoint; the group rotation below then aligns the
            // row of strokes with the area's rotation.
            line1.Rotate(new BasePoint(bpdp1.X, bpdp1.Y), dispAngle);
            UnitPoint bpdp2 = new UnitPoint(line2.X1, dp.Y);
            line2.Rotate(new BasePoint(bpdp2.X, bpdp2.Y), dispAngle);
            UnitPoint bpdp3 = new UnitPoint(line3.X1, dp.Y);
            line3.Rotate(new BasePoint(bpdp3.X, bpdp3.Y), dispAngle);

            baseGroup.Rotate(dp, rotateAngle);
            core_50cm.Rotate(dp, rotateAngle);

            foreach (BaseElement elem2 in baseGroup.primList)
            {
                if (elem2 as BaseLine != null)
                {
                    BaseLine elem = (BaseLine)elem2;
                    var bph_NoteCenter = new List<BasePoint>();
                    // Strokes are clipped against the area's own vertex list, including the
                    // closing edge through the modulo wrap.
                    for (int j = 0; j < targetArea.PosList.Count; j++)
                    {
                        int idx2 = (j + 1) % targetArea.PosList.Count;
                        var bpStart = targetArea.PosList[j];
                        var bpEnd = targetArea.PosList[idx2];
                        List<BasePoint> posList = new List<BasePoint>();
                        posList.Add(new BasePoint(elem.X1, elem.Y1));
                        posList.Add(new BasePoint(elem.X2, elem.Y2));
                        posList.Add(bpStart);
                        posList.Add(bpEnd);

                        BasePoint note = new BasePoint();

                        int ret = baseGeo.GetCrossLine(posList, ref note);

                        if (ret == 0)
                        {
                            bph_NoteCenter.Add(note);
                        }
                    }

                    {
                        BasePoint point10cm = null;
                        {
                            double len = double.MaxValue;

                            foreach (BasePoint bp in bph_NoteCenter)
                            {
                                double len2 = baseGeo.GetLineLen(new BasePoint(elem.X1, elem.Y1), bp);
                                if (len > len2)
                                {
                                    len = len2;
                                    point10cm = bp;
                                }
                            }

                            if (point10cm != null)
                            {
                                elem.X1 = point10cm.X;
                                elem.Y1 = point10cm.Y;
                            }
                        }
                    }

                    {
                        BasePoint point10cm = null;
                        {
                            double len = double.MaxValue;

                            foreach (BasePoint bp in bph_NoteCenter)
                            {
                                double len2 = baseGeo.GetLineLen(new BasePoint(elem.X2, elem.Y2), bp);
                                if (len > len2)
                                {
                                    len = len2;
                                    point10cm = bp;
                                }
                            }

                            if (point10cm != null)
                            {
                                elem.X2 = point10cm.X;
                                elem.Y2 = point10cm.Y;
                            }
                        }
                    }
                }
            }
            // Displays the group after clipping. This method has no failure path and always
            // returns true.
            baseGroup.Disp();
            return true;
        }
    }
}
