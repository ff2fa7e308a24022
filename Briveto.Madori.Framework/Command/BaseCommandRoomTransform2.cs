/*
 * Runs a three-click command that reshapes rooms and walls. The first click collects the parent
 * elements of any room, SROOM, floor or wall element under the cursor. The second click fixes a
 * horizontal or vertical reference segment and narrows the targets to those also hit there. The
 * third click sets how far the part of each outline between the segment's ends is pushed out.
 * CommandCounter selects the branch in every mouse handler, m_MousePos keeps one point per step,
 * and m_RubberLine and m_RubberArea draw the previews for steps 1 and 2. Right-click steps back
 * one stage, and the trailing helpers find nearest points on walls and convert areas to and from
 * Lib.Geo2D shapes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Briveto.Madori.Common;
using Briveto.Madori.DB;
using System.Windows.Input;

namespace Briveto.Madori.Framework.Command
{
    /// <summary>
    /// º—ò^ïœå`ÇÃëÓí 
    /// </summary>
    public class BaseCommandRoomTransform2 : BaseCommand
    {
        /// <summary>
        /// Preview rectangle for step 2: it is built on the reference segment and stretched to the
        /// cursor by BaseMouseMove. It stays null until the second click succeeds, which is why the
        /// cleanup paths check it for null.
        /// </summary>
        protected BaseArea m_RubberArea;
        /// <summary>
        /// Preview line for step 1, drawn from the first reference point. Its end is kept
        /// horizontal or vertical by BaseMouseMove, and at the second click its two ends become
        /// m_MousePos[0] and m_MousePos[1].
        /// </summary>
        protected BaseLine m_RubberLine;
        /// <summary>
        /// One point per stage, indexed by CommandCounter (0 to 2). Index 0 and 1 end up as the
        /// axis-aligned reference segment, and index 2 is the third click that gives the push-out
        /// distance.
        /// </summary>
        protected System.Windows.Point[] m_MousePos = new Point[3];

        /// <summary>
        /// Parent elements to reshape. The first click fills this list, the second click replaces
        /// it with the subset also hit there, and it is cleared after the transform or on
        /// right-click at stage 1.
        /// </summary>
        protected List<BaseElement> m_TargetElem =  new List<BaseElement>();   //ëŒè€óvëÆ

        //ìä
        public BaseCommandRoomTransform2(MainPage page) 
            : base(page, "BaseCommandRoomTransform2")
        {
            // The prompt is shown for whatever CommandCounter holds after the base constructor
            // runs.
            CommandMode = CommandType.TRANSFORM_ROOM2;
            SetStatusMessage(CommandCounter);
        }

        /// <summary>
        /// ÉRÉ}ÉìÉhèIóπèàóù
        /// </summary>
        public override void BaseEndCommand()
        {
            // After the base cleanup, both previews are hidden if they were ever created, and the
            // room palette's CmdNo is reset to 0.
            base.BaseEndCommand();

            if (this.m_RubberArea != null)
                this.m_RubberArea.UnDisp();
            if (this.m_RubberLine != null)
                this.m_RubberLine.UnDisp();

            PaletteManager.RoomPalette.CmdNo = 0;
        }

        /// <summary>
        /// ëÄçÏéËèáÇï\é¶
        /// </summary>
        /// <param name="cnt">ÉRÉ}ÉìÉhÉJÉEÉìÉ^ÅB</param>
        public override void SetStatusMessage(int cnt)
        {
            string sMessage = "";

            // Each counter value gets its own prompt for reference point 1, 2 or 3. Any other
            // value shows the number after a placeholder, so an out-of-range counter is visible on
            // screen.
            switch (cnt)
            {
                case 0:
                    sMessage = "部屋変形：変形基準点1点目を指示してください(右クリックで操作終了)";
                    break;
                case 1:
                    sMessage = "部屋変形：変形基準点2点目を指示してください";
                    break;
                case 2:
                    sMessage = "部屋変形：変形基準点3点目を指示してください";
                    break;
                default:
                    sMessage = "部屋変形：???" + cnt;
                    break;
            }
            // The "right-click to redo" hint is added only after stage 0, because at stage 0 a
            // right-click ends the command instead of stepping back.
            if (cnt != 0)
                sMessage += "(右クリックでやり直し)";

            mainPage.SetStatusBarMessage(sMessage);
            // Scrolling is enabled only at stage 0, so the view cannot shift while points are
            // being picked.
            SetScrollbarStatus((cnt == 0) ? true : false);
        }

        /// <summary>
        /// É}ÉEÉXç∂É{É^Éì
        /// </summary>
        public override void BaseMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The click is snapped by reference and then stored at the index of the current stage,
            // before any check. At stage 2 this is the only place m_MousePos[2] is set.
            this.MouseDownPos = e.GetPosition(mainPageDB.Ink);//ÉNÉäÉbÉNç¿ïWÇìæÇÈ
            Coord.FitSnap(ref this.MouseDownPos);
            m_MousePos[CommandCounter] = MouseDownPos; //ÉNÉäÉbÉNç¿ïWÇãLâØÇ∑ÇÈ
            
            if (CommandCounter == 0)
            {
                List<BaseElement> tempList1 = new List<BaseElement>();
                // Stage 0 searches every element and keeps only rooms, SROOMs, floors and wall
                // elements whose hit test contains the click.
                foreach (BaseElement wpElem in mainPageDB.GetThisElemToElemList(mainPageDB.AllElem, true, false, false, false))
                {
                    if (wpElem.HitTest(new BasePoint(MouseDownPos.X, MouseDownPos.Y)))
                    {
                        if (wpElem.DataKind == BaseDef.EL_ROOM ||
                            wpElem.DataKind == BaseDef.EL_SROOM ||
                            wpElem.DataKind == BaseDef.EL_FLOOR ||
                            wpElem.IsWallElement3())
                        {
                            tempList1.Add(wpElem);
                        }
                    }
                }
                // Hits are replaced by their parent element and de-duplicated, so several children
                // of one parent yield one target.
                foreach (BaseElement wpElem in tempList1)
                {
                    BaseElement groupElem = mainPageDB.GetParentElem(wpElem);
                    if (!m_TargetElem.Contains(groupElem))
                    {
                        m_TargetElem.Add(groupElem);
                    }
                }
                // When nothing qualifies, the method returns before the counter changes and before
                // the closing SetStatusMessage, so the error text stays on the status bar and the
                // user can click again at stage 0.
                if (m_TargetElem.Count == 0)
                {
                    mainPage.SetStatusBarMessage("対象要素が見つかりません。もう一度指示してください");
                    return;
                }

                // The rubber line starts with zero length at the first point and is added to the
                // page so that BaseMouseMove can redraw it.
                m_RubberLine = new BaseLine();
                m_RubberLine.SetPoint(new BasePoint(this.m_MousePos[0].X, this.m_MousePos[0].Y),
                            new BasePoint(this.m_MousePos[0].X, this.m_MousePos[0].Y));
                mainPageDB.AddElement((BaseElement)m_RubberLine);
                this.MarkPointDisp(this.MouseDownPos);
                CommandCounter++;
            }
            else if (CommandCounter == 1)
            {
                List<BaseElement> tempList = new List<BaseElement>();
                // Stage 1 searches only the elements derived from the current targets, so the
                // second point can only narrow the first selection, never add to it.
                foreach (BaseElement wpElem in mainPageDB.GetThisElemToElemList(m_TargetElem, true, false, false, false))
                {
                    if (wpElem.HitTest(new BasePoint(MouseDownPos.X, MouseDownPos.Y)))
                    {
                        if (wpElem.DataKind == BaseDef.EL_ROOM ||
                            wpElem.DataKind == BaseDef.EL_SROOM ||
                            wpElem.DataKind == BaseDef.EL_FLOOR ||
                            wpElem.IsWallElement3())
                        {
                            tempList.Add(wpElem);
                        }
                    }
                }
                {
                    List<BaseElement> targetElem = new List<BaseElement>();
                    foreach (BaseElement wpElem in tempList)
                    {
                        BaseElement groupElem = mainPageDB.GetParentElem(wpElem);
                        if (!targetElem.Contains(groupElem))
                        {
                            targetElem.Add(groupElem);
                        }
                    }
                    // On no hit, the old targets and the counter are kept, and the user can click
                    // again at stage 1.
                    if (targetElem.Count == 0)
                    {
                        mainPage.SetStatusBarMessage("対象要素が見つかりません。もう一度指示してください");
                        return;
                    }
                    m_TargetElem.Clear();
                    m_TargetElem = targetElem;

                    // Both reference points are taken from the rubber line rather than the raw
                    // clicks. Its end was snapped horizontal or vertical by BaseMouseMove, so
                    // m_MousePos[1] replaces the raw second click stored above. If the mouse did
                    // not move between clicks, both ends are the same and the segment has zero
                    // length.
                    m_RubberLine.UnDisp();
                    BasePoint pos1 = Coord.ConvToDisplay(new BasePoint(m_RubberLine.X1, m_RubberLine.Y1));
                    BasePoint pos2 = Coord.ConvToDisplay(new BasePoint(m_RubberLine.X2, m_RubberLine.Y2));
                    m_MousePos[0].X = pos1.X;
                    m_MousePos[0].Y = pos1.Y;
                    m_MousePos[1].X = pos2.X;
                    m_MousePos[1].Y = pos2.Y;
                    this.MarkPointDisp(this.MouseDownPos);

                    // The four corners start collapsed onto the reference segment. BaseMouseMove
                    // rebuilds them at stage 2 to span out to the cursor.
                    m_RubberArea = new BaseArea();
                    m_RubberArea.PosList.Add(new BasePoint(m_MousePos[0].X, m_MousePos[0].Y));    // êÖïΩê¸
                    m_RubberArea.PosList.Add(new BasePoint(m_MousePos[1].X, m_MousePos[1].Y));
                    m_RubberArea.PosList.Add(new BasePoint(m_MousePos[1].X, m_MousePos[1].Y));
                    m_RubberArea.PosList.Add(new BasePoint(m_MousePos[0].X, m_MousePos[0].Y));

                    mainPageDB.AddElement((BaseElement)m_RubberArea);
                    CommandCounter++;
                }
            }
            //íºê¸êLí∑å`ê¨
            else if (CommandCounter == 2)
            {
                // The preview is hidden first, and the whole database is pushed to the undo stack
                // before any element changes, so one undo restores every target.
                m_RubberArea.UnDisp();
                mainPage.AddUndoStack(mainPage.MainDB, true);
                foreach (BaseElement targetElem in m_TargetElem)
                {
                    BaseElement resultElem = null;
                    // Only line, polyline, area and group elements are reshaped. For any other
                    // ElemID, resultElem stays null and the element is left in place.
                    switch (targetElem.ElemID)
                    {
                        case BaseDef.FIG_LINE:
                            resultElem = TransFormLine((BaseLine)targetElem);
                            break;
                        case BaseDef.FIG_LINES:
                            resultElem = TransFormLines((BaseLines)targetElem);
                            break;
                        case BaseDef.FIG_AREA:
                            resultElem = TransFormArea((BaseArea)targetElem);
                            break;
                        case BaseDef.FIG_GROUP:
                            resultElem = TransFormGroup((BaseGroup)targetElem);
                            break;
                    }
                    // The original is deleted and the result added. For room-type areas
                    // TransFormArea returns the same object after rewriting its vertices, so here
                    // the same element is removed and re-added.
                    if (resultElem != null)
                    {
                        mainPageDB.DelElem(targetElem);
                        mainPageDB.AddDB(resultElem);
                    }
                }
                // The counter returns to 0 so the next click starts a new selection. Status is set
                // to true once a transform pass has run.
                CommandCounter = 0;
                m_TargetElem.Clear();
                BaseCommand.mainPage.ReDispCommand(true, false, true);

                if (this.m_RubberArea != null)
                    this.m_RubberArea.UnDisp();
                if (this.m_RubberLine != null)
                    this.m_RubberLine.UnDisp();
                Status = true;
            }

            // Refreshes the prompt for the stage now reached. This is skipped on the early returns
            // above.
            SetStatusMessage(CommandCounter);
        }


        /// <summary>
        /// っêÇÃ¢ÑãÛ
        /// </summary>
        /// <param name="elem"></param>
        /// <returns></returns>
        private BaseElement TransFormLine(BaseLine elem)
        {
            // Builds a polyline that follows the line to the first reference point, jogs out to
            // the third point's coordinate, runs parallel to the reference segment, and jogs back
            // at the second reference point. Example with a vertical wall (0,0)-(0,100),
            // references (0,30) and (0,70), and third point (20,50): the result is
            // (0,0),(0,30),(20,30),(20,70),(0,70),(0,100), so PosNum is 6.
            BaseLines result = new BaseLines();
            BaseGeo lGeo = new BaseGeo();

            //ÉyÅ[ÉWç¿ïWÇ…ïœä∑
            BasePoint targetPosS = Coord.ConvToDisplay(new BasePoint(elem.X1, elem.Y1));
            BasePoint targetPosE = Coord.ConvToDisplay(new BasePoint(elem.X2, elem.Y2));
            BasePoint pos1 = new BasePoint(m_MousePos[0].X, m_MousePos[0].Y);

            
            //ÇQì_ÇÃíÜÇ©ÇÁà₯Ç¢éËÇâìÇ¢ì_Çì—âeÇ∑ÇÈ
            //pos1Ç™posSÇÃâìÇ¢Ç©ÅH
            double sLen = lGeo.GetLineLen(targetPosS, pos1);
            // The reference order is swapped when the line's start lies farther from m_MousePos[0]
            // than its end, so pos[0] is always the reference point matched to the start. This
            // keeps the jog from crossing itself. A tie keeps the original order.
            double eLen = lGeo.GetLineLen(targetPosE, pos1);
            Point[] pos = new Point[3];
            // The array is copied so the swap does not reorder the command's own m_MousePos.
            Array.Copy(m_MousePos, pos, m_MousePos.Length);
            if (sLen > eLen)
            {
                Point cPos = pos[0];
                pos[0] = pos[1];
                pos[1] = cPos;
            }
            result.PosList.Add(new DispPoint(targetPosS.X, targetPosS.Y));
            // Equal X values mean a vertical reference segment, so the push-out uses the third
            // point's X. Every other segment, including a horizontal one, takes the else branch
            // and uses the third point's Y.
            if (pos[0].X == pos[1].X) 
            {
                result.PosList.Add(new DispPoint(targetPosS.X, pos[0].Y));
                result.PosList.Add(new DispPoint(pos[2].X, pos[0].Y));
                result.PosList.Add(new DispPoint(pos[2].X, pos[1].Y));
                result.PosList.Add(new DispPoint(targetPosE.X, pos[1].Y));
            }
            else
            {
                result.PosList.Add(new DispPoint(pos[0].X, targetPosS.Y));
                result.PosList.Add(new DispPoint(pos[0].X, pos[2].Y ));
                result.PosList.Add(new DispPoint(pos[1].X, pos[2].Y ));
                result.PosList.Add(new DispPoint(pos[1].X, targetPosE.Y));
            }
            result.PosList.Add(new DispPoint(targetPosE.X, targetPosE.Y));

            // Display and wall attributes are copied from the source line, because the result is a
            // new BaseLines rather than a copy of the line.
            result.DataKind = elem.DataKind;
            result.LineColor = elem.LineColor;
            result.LineType = elem.LineType;
            result.lineWidth = elem.LineWidth;
            result.LineWidth = elem.lineWidth;
            result.widthLine = elem.widthLine;
            result.DispLevel = elem.DispLevel;
            result.PosNum = result.PosList.Count;
            result.RotateAngle = elem.RotateAngle;
            result.WallWidth = elem.WallWidth;
            
            return result;
        }

        /// <summary>
        /// ÉçÉìÉ_ÇÃâìÇ≥ïœçX
        /// </summary>
        /// <param name="elem"></param>
        /// <returns></returns>
        private BaseElement TransFormLines(BaseLines elem)
        {
            // The copy keeps the polyline's attributes, and only its vertices are rebuilt.
            BaseLines result = (BaseLines)elem.CreateCopy();
            result.PosList.Clear();
            result.PosNum = 0;
            BaseGeo lGeo = new BaseGeo();

            // Each segment contributes its start point and nothing more, because the shared end
            // point is added as the next segment's start or by the final append below. An input
            // with a single point skips the loop and returns just that point.
            for (int i = 0; i < elem.PosList.Count - 1; i++)
            {
                //ÉçÉìÉ_ÇÃÉyÅ[ÉWç¿ïWÇçÏê¨Ç∑ÇÈ
                BasePoint pos1 = Coord.ConvToDisplay(new BasePoint(elem.PosList[i].X, elem.PosList[i].Y));
                BasePoint pos2 = Coord.ConvToDisplay(new BasePoint(elem.PosList[i + 1].X, elem.PosList[i + 1].Y));
                BasePoint lposA = new BasePoint(pos1.X, pos1.Y);
                BasePoint lposB = new BasePoint(pos2.X, pos2.Y);
                BasePoint lposC = new BasePoint(m_MousePos[0].X, m_MousePos[0].Y);
                BasePoint lposD = new BasePoint(m_MousePos[1].X, m_MousePos[1].Y);

                // When GetLineLR gives a non-zero result for both reference points against this
                // segment, the segment is kept as-is. A zero result for either one marks the
                // segment to be replaced by TransFormLine's jogged shape.
                int lLR1 = lGeo.GetLineLR(lposA, lposB, lposC, true);
                int lLR2 = lGeo.GetLineLR(lposA, lposB, lposD, true);
                if (lLR1 != 0 && lLR2 != 0)
                {
                    //ï¬ì_ÇÃÉyÅ[ÉWç¿ïWÇïœä∑ÇµÇƒÉäÉXÉgÇ…ïtâ¡
                    result.PosList.Add(new DispPoint(pos1.X, pos1.Y));
                }
                else
                {
                    //äYìñÇ∑ÇÈê¸êÖÇÃê^ÇÒíÜÇ…ì_ÇíËäÆ
                    BaseLine lLineTemp = new BaseLine(new DispPoint(pos1.X, pos1.Y),
                                                        new DispPoint(pos2.X, pos2.Y));
                    //ÉeÉìÉ|ÉâÉäê¸ï™ÇÃì_åQÇéÊìæ
                    BaseLines lLinesTemp = (BaseLines)TransFormLine(lLineTemp);
                    // All points of the jogged shape except its last are added, since that last
                    // point equals the segment end, which is added later.
                    for (int j = 0; j < lLinesTemp.PosList.Count - 1; j++)
                    {
                        BasePoint disPoint = Coord.ConvToDisplay(new BasePoint(lLinesTemp.PosList[j].X, lLinesTemp.PosList[j].Y));
                        result.PosList.Add(new DispPoint(disPoint.X, disPoint.Y));
                    }
                }
            }
            //ç≈å„ÇÃó√ì_ÇíËäÆ
            BasePoint posZero = Coord.ConvToDisplay(new BasePoint(elem.PosList[elem.PosList.Count - 1].X, elem.PosList[elem.PosList.Count - 1].Y));
            result.PosList.Add(new DispPoint(posZero.X, posZero.Y));
            result.PosNum = result.PosList.Count;

            return result;
        }

        /// <summary>
        /// àÊâìÇ≥ïœçX
        /// </summary>
        /// <param name="elem"></param>
        /// <returns></returns>
        private BaseElement TransFormArea(BaseArea elem)
        {
            // Only room, SROOM and floor areas are reshaped. For any other DataKind the returned
            // copy has its vertices cleared.
            BaseArea result = (BaseArea)elem.CreateCopy();
            result.PosList.Clear();
            result.PosNum = 0;

            //à–ÇÃèÍçáÇÃÇ›
            if (elem.DataKind == BaseDef.EL_ROOM ||
                elem.DataKind == BaseDef.EL_SROOM ||
                elem.DataKind == BaseDef.EL_FLOOR)
            {
                BaseArea target = elem;
                BaseLines pLine = new BaseLines();
                // The outline is turned into a closed polyline by repeating the first vertex, so
                // TransFormLines also tests the closing edge. This needs at least one vertex.
                foreach (BasePoint pos in target.PosList)
                {
                    BasePoint bpos = Coord.ConvToDisplay(new BasePoint(pos.X, pos.Y));
                    pLine.PosList.Add(new DispPoint(bpos.X, bpos.Y));
                }
                BasePoint bposZero = Coord.ConvToDisplay(new BasePoint(target.PosList[0].X, target.PosList[0].Y));
                pLine.PosList.Add(new DispPoint(bposZero.X, bposZero.Y));
                BaseElement resultLine =  TransFormLines(pLine);
                // The reshaped points are written back into elem itself, not into the copy, and
                // elem is what gets returned. Its new vertex list ends with the repeated start
                // vertex carried over from the closed polyline.
                target.PosList.Clear();
                foreach (BasePoint pos in ((BaseLines)resultLine).PosList)
                {
                    BasePoint bpos = Coord.ConvToDisplay(new BasePoint(pos.X, pos.Y));
                    target.PosList.Add(new DispPoint(bpos.X, bpos.Y));
                }
                target.PosNum = target.PosList.Count;
                result = target;
            }
            return result;
        }

        /// <summary>
        /// ÉOÉãÅ[ÉvÇÃ¢ÑãÛ
        /// </summary>
        /// <param name="elem"></param>
        /// <returns></returns>
        private BaseElement TransFormGroup(BaseGroup elem)
        {
            // The group is rebuilt child by child. Nested groups are flattened, so their reshaped
            // members are added directly to this group's list instead of keeping their own
            // subgroup.
            BaseGroup result = (BaseGroup)elem.CreateCopy();
            result.primList.Clear();

            foreach (BaseElement wpElem in elem.primList)
            {
                if (wpElem.ElemID == BaseDef.FIG_GROUP)
                {
                    List<BaseElement> pList = new List<BaseElement>();
                    // GroupProcessingSub fills pList recursively with every non-group member at
                    // any depth, in list order.
                    GroupProcessingSub((BaseGroup)wpElem, ref pList);
                    foreach (BaseElement tempElem in pList)
                    {
                        result.primList.Add(tempElem);
                    }
                }
                else
                {
                    BaseElement mdElem = GroupProcessinTargetElem(wpElem);
                    result.primList.Add(mdElem);
                }
            }
            return result;
        }

        /// <summary>
        /// ÉOÉãÅ[ÉvÇÃ¢ÑãÛèàóùÅ@â€ãAó√ì_
        /// </summary>
        /// <param name="group"></param>
        /// <param name="retList"></param>
        private void GroupProcessingSub(BaseGroup group, ref List<BaseElement> retList)
        {
            // Depth-first walk: subgroups recurse into the same list, and every other element is
            // passed through GroupProcessinTargetElem and appended.
            for (int i = 0; i < group.primList.Count; i++)
            {
                BaseElement wpElem = group.primList[i];
                //ÉOÉãÅ[ÉvÉ`ÉFÉbÉN
                if (wpElem.ElemID == BaseDef.FIG_GROUP)
                {
                    GroupProcessingSub((BaseGroup)wpElem, ref retList);
                }
                else
                {
                    BaseElement elem = GroupProcessinTargetElem(wpElem);
                    retList.Add(elem);   //ï€ë∂óp
                }
            }
        }

        /// <summary>
        /// ÉOÉãÅ[ÉvÇÃ¢ÑãÛÅ@âñèàóùÅAåãâ åä
        /// </summary>
        /// <param name="elem"></param>
        /// <returns></returns>
        private BaseElement GroupProcessinTargetElem(BaseElement elem)
        {
            // Returns the element unchanged unless one of the cases below applies.
            BaseElement mdElem = elem;
            switch (elem.ElemID)
            {
                case BaseDef.FIG_LINE:
                    // A line in a group is reshaped only if it is a wall element and GetLineLR
                    // gives zero for at least one reference point. At the top level, by contrast,
                    // a line target is always reshaped. The new polyline is also added to the page
                    // here, besides being placed in the group.
                    if (elem.IsWallElement3())
                    {
                        BaseGeo lGeo = new BaseGeo();

                        BaseLine baseLine_ = (BaseLine)elem;

                        //êÖïΩê¸îªíË
                        //ÇPçsåÍÅF
                        //ÉyÅ[ÉWç¿ïWÇ…ïœä∑
                        BasePoint targetPosS = Coord.ConvToDisplay(new BasePoint(baseLine_.X1, baseLine_.Y1));
                        BasePoint targetPosE = Coord.ConvToDisplay(new BasePoint(baseLine_.X2, baseLine_.Y2));

                        BasePoint posA = new BasePoint(targetPosS.X, targetPosS.Y);
                        BasePoint posB = new BasePoint(targetPosE.X, targetPosE.Y);
                        BasePoint posC = new BasePoint(m_MousePos[0].X, m_MousePos[0].Y);
                        BasePoint posD = new BasePoint(m_MousePos[1].X, m_MousePos[1].Y);
                        int lLR1 = lGeo.GetLineLR(posA, posB, posC, true);
                        int lLR2 = lGeo.GetLineLR(posA, posB, posD, true);
                        if (lLR1 == 0 || lLR2 == 0)
                        {
                            mdElem = TransFormLine(baseLine_);
                            mainPageDB.AddElement(mdElem);
                        }
                    }
                    break;
                case BaseDef.FIG_LINES:
                    // Wall polylines go straight to TransFormLines, which applies the per-segment
                    // reference test itself.
                    if (elem.IsWallElement3())
                    {
                        mdElem = TransFormLines((BaseLines)elem);
                    }
                    break;
                case BaseDef.FIG_AREA:
                    // Inside a group only EL_ROOM areas are reshaped. SROOM and floor areas in a
                    // group are returned unchanged.
                    if (elem.DataKind == BaseDef.EL_ROOM)
                        mdElem = TransFormArea((BaseArea)elem);
                    break;
            }
            return mdElem;
        }



        /// <summary>
        /// É}ÉEÉXà⁄ìÆÉCÉxÉìÉg
        /// </summary>
        public override void BaseMouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // The cursor is snapped the same way as clicks, so the previews match where a click
            // would land.
            System.Windows.Point linePos = e.GetPosition(mainPageDB.Ink);//ÉNÉäÉbÉNç¿ïWÇìæÇÈ
            Coord.FitSnap(ref linePos);

            //å≥ÇÃê¸ÇÉ´ÉÉÉìê¸à»äOÇüÅÅ©Ç≥Ç»Ç¢Å@àÍâûúÜè‰óp

            //ÇP_ÇPË¢ñ⁄
            if (CommandCounter == 0)
            { }
            //ÇP_ÇQè⁄
            else if (CommandCounter == 1)
            {
                m_RubberLine.UnDisp();
                Point targetPos = new System.Windows.Point();
                // The rubber line goes along whichever axis the cursor has moved further on, and a
                // tie picks vertical. Example: point 0 at (100,100) and cursor at (110,160) give
                // dX 10 and dY 60, so the line ends at (100,160).
                double dX = Math.Abs(linePos.X - m_MousePos[0].X);
                double dY = Math.Abs(linePos.Y - m_MousePos[0].Y);
                if (dX <= dY )
                {
                    targetPos.X = m_MousePos[0].X;
                    targetPos.Y = linePos.Y;
                }
                else
                {
                    targetPos.X = linePos.X;
                    targetPos.Y = m_MousePos[0].Y;
                }
                m_RubberLine.SetPoint(new BasePoint(this.m_MousePos[0].X, this.m_MousePos[0].Y),
                                      new BasePoint(targetPos.X, targetPos.Y));
                m_RubberLine.DragDisp();	
            }
            //ÇR_ÇPË¢ñ⁄ÅA2è⁄
            else if (CommandCounter == 2)
            {
                m_RubberLine.UnDisp();
                m_RubberArea.UnDisp();
                m_RubberArea.PosList.Clear();
                //ñŸÇÃâ›Ç§
                if (m_MousePos[0].X == m_MousePos[1].X)
                {
                m_RubberArea.PosList.Add(new DispPoint(m_MousePos[0].X, m_MousePos[0].Y));
                m_RubberArea.PosList.Add(new DispPoint(m_MousePos[1].X, m_MousePos[1].Y));
                m_RubberArea.PosList.Add(new DispPoint(linePos.X, m_MousePos[1].Y));
                m_RubberArea.PosList.Add(new DispPoint(linePos.X, m_MousePos[0].Y));
                }
                else if (m_MousePos[0].Y == m_MousePos[1].Y)
                {
                    m_RubberArea.PosList.Add(new DispPoint(m_MousePos[0].X, m_MousePos[0].Y));
                    m_RubberArea.PosList.Add(new DispPoint(m_MousePos[1].X, m_MousePos[1].Y));
                    m_RubberArea.PosList.Add(new DispPoint(m_MousePos[1].X, linePos.Y));
                    m_RubberArea.PosList.Add(new DispPoint(m_MousePos[0].X, linePos.Y));
                }
                m_RubberArea.DragDisp();
            }
        }

        /// <summary>
        /// É}ÉEÉXâEÉN
        /// </summary>
        public override void BaseMouseRightButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // At stage 0 the command ends outright. The return skips the decrement, so the counter
            // never drops below 0.
            if (CommandCounter == 0)
            {
                this.BaseEndCommand();
                return;
            }
            else if (CommandCounter == 1)
            {
                // Going back from stage 1 drops the whole selection, so the next left click starts
                // a fresh search at stage 0.
                m_TargetElem.Clear();
                this.MarkPointUnDisp();
                if (this.m_RubberLine != null)
                    this.m_RubberLine.UnDisp();
            }
            else if (CommandCounter == 2)
            {
                // Going back from stage 2 keeps the narrowed targets and re-marks only the first
                // point. The rubber line is hidden here but still exists, and BaseMouseMove at
                // stage 1 redraws it from m_MousePos[0].
                this.MarkPointUnDisp();
                this.MarkPointDisp(this.m_MousePos[0]);
                if (this.m_RubberArea != null)
                    this.m_RubberArea.UnDisp();
                if (this.m_RubberLine != null)
                    this.m_RubberLine.UnDisp();
            }
            CommandCounter--;
            SetStatusMessage(CommandCounter);
        }

        /// <summary>
        /// The command creates nothing through this path, so the override is left empty.
        /// </summary>
        public override void AddElement(Point pos) 
        {
        }

        #region à⁄ìÆÇ≈égópÇ∑ÇÈÉÅÉ\ÉbÉh

        #region ìØàÍòOå¯
        /// <summary>
        /// â€ì_åQÇÃçÏê¨
        /// </summary>
        /// <param name="elem"></param>
        /// <param name="addList"></param>
        protected void GetElementPoint(BaseElement elem, ref List<BasePoint> addList)
        {
            // Lines contribute both ends unless SamaPont treats them as the same point, in which
            // case a zero-length line adds nothing. Polylines add every vertex, and any other
            // element type adds nothing.
            switch (elem.ElemID)
            {
                case BaseDef.FIG_LINE:
                    BasePoint lposStart = new BasePoint(((BaseLine)elem).X1, ((BaseLine)elem).Y1);
                    BasePoint lposEnd = new BasePoint(((BaseLine)elem).X2, ((BaseLine)elem).Y2);
                    if (Coord.SamaPont(lposStart, lposEnd))
                        break;
                    addList.Add(lposStart);
                    addList.Add(lposEnd);
                    break;
                case BaseDef.FIG_LINES:
                    BaseLines pLine = (BaseLines)elem;
                    for (int i = 0; i < pLine.PosList.Count; i++)
                    {
                        addList.Add(pLine.PosList[i]);
                    }
                    break;
            }
        }

        /// <summary>
        /// ï€ë∂óp
        /// </summary>
        /// <param name="elem"></param>
        /// <returns>2ì_åQ</returns>
        protected List<BasePoint> MakeWallPointList(BaseElement elem, Point pos1, Point pos2)
        {
            // Returns the stretch of the wall between the points nearest pos1 and pos2. The list
            // is empty when the element is neither a line nor a polyline, or when no matching
            // segment is found.
            BaseGeo lGeo = new BaseGeo();

            List<BasePoint> ret = new List<BasePoint>();

            BasePoint pos3 = SearchNearPoint(elem, new DispPoint(pos1.X,pos1.Y));
            BasePoint pos4 = SearchNearPoint(elem, new DispPoint(pos2.X, pos2.Y ));

            switch (elem.ElemID)
            {
                case BaseDef.FIG_LINE:
                    // For a single line the two points are ordered so that the first lies nearer
                    // the line's start.
                    ReplacePoint(new BasePoint(((BaseLine)elem).X1, ((BaseLine)elem).Y1), ref pos3, ref pos4);
                    ret.Add(pos3);
                    ret.Add(pos4);
               break;

                case BaseDef.FIG_LINES:

                    BaseLines pLine = (BaseLines)elem;

                    // indS is the first segment, scanning from the start, for which GetLineLR2
                    // returns 0 against pos3. indE is the last such segment, scanning from the
                    // end, for pos4. Either one ends out of range when no segment matches.
                    int indS = 0;
                    for (; indS < pLine.PosList.Count - 1; indS++)
                    {
                        if (lGeo.GetLineLR2(pLine.PosList[indS], pLine.PosList[indS + 1], pos3) == 0)
                            break;
                    }
                    int indE = pLine.PosList.Count - 2;
                    for (; indE >= 0; indE--)
                    {
                        if (lGeo.GetLineLR2(pLine.PosList[indE], pLine.PosList[indE + 1], pos4) == 0)
                            break;
                    }
                    if (indS < pLine.PosList.Count - 1 && indE >= 0)
                    {
                        // When both points fall on the same segment, they are ordered by distance
                        // from that segment's start.
                        if (indS == indE)
                        {
                            ReplacePoint(pLine.PosList[indS], ref pos3, ref pos4);
                            ret.Add(pos3);
                            ret.Add(pos4);
                        }
                        else
                        {
                            // The indices, and the points with them, are swapped so the walk
                            // always runs from the lower segment to the higher one.
                            if (indS > indE)
                            {
                                int indTemp = indS;
                                indS = indE;
                                indE = indTemp;
                                BasePoint posTemp = pos3;
                                pos3 = pos4;
                                pos4 = posTemp;
                            }
                            // Example: for vertices (0,0),(10,0),(10,10),(20,10), with pos3 (5,0)
                            // matched on segment 0 and pos4 (15,10) on segment 2, the result is
                            // (5,0),(10,0),(10,10),(15,10). Vertex indS+1 is skipped when it
                            // equals pos3, and pos4 is skipped when it equals vertex indE.
                            ret.Add(pos3);
                            for (int i = indS + 1; i <= indE; i++)
                            {
                                if (i != (indS + 1) || Coord.SamaPont(pos3, pLine.PosList[i]) == false)
                                    ret.Add(pLine.PosList[i]);
                            }
                            if (Coord.SamaPont(pLine.PosList[indE], pos4) == false)
                                ret.Add(pos4);
                        }
                    }
                    break;
            }
            return ret;
        }

        /// <summary>
        /// ï€ë∂óp
        /// </summary>
        /// <param name="pos1"></param>
        /// <param name="posS"></param>
        /// <param name="posE"></param>
        protected void ReplacePoint(BasePoint pos1, ref BasePoint posS, ref BasePoint posE)
        {
            //äÓèÄì_Ç†ÇËÅiÇ©ÇæÇÒÇ»Ç©Ç©ÇÁÅj
            double ls = Coord.GetLength(pos1, posS);
            double le = Coord.GetLength(pos1, posE);

            if (ls > le)
            {
                BasePoint posTemp = posS;
                posS = posE;
                posE = posTemp;
            }
        }
        #endregion

        /// <summary>
        /// éwíËã´äEì_ïtãﬂÇÃì_ÇåvéZÇ∑ÇÈ
        /// </summary>
        /// <param name="list"></param>
        /// <param name="pos"></param>
        /// <returns></returns>
        protected int SearchNearWall(List<BaseElement> list, DispPoint pos)
        {
            // Returns the index of the line or polyline in list whose closest point to pos is
            // nearest. The strict comparison lets the earlier element win a tie. The result is
            // also 0 for an empty list or a list with no line types, so 0 alone does not prove a
            // match.
            double nearLength = double.MaxValue;
            int ret = 0;
            for (int i = 0; i < list.Count; i++)
            {
                switch (list[i].ElemID)
                {
                    case BaseDef.FIG_LINE:
                        BaseLine wLine = (BaseLine)list[i];
                        BasePoint npos = Coord.GetNearPoint(
                                                new BasePoint(wLine.X1, wLine.Y1),
                                                new BasePoint(wLine.X2, wLine.Y2), pos);
                        double len = Coord.GetLength(pos, npos);
                        // A line that is not strictly nearer than the best so far is skipped.
                        if (!(len < nearLength))
                            continue;
                        nearLength = len;
                        ret = i;
                        break;
                    case BaseDef.FIG_LINES:
                        BaseLines wLines = (BaseLines)list[i];
                        BasePoint npos2 = new BasePoint(0, 0); ;
                        // Every segment of a polyline is tested, and the element counts by its
                        // nearest segment.
                        for (int j = 0; j < wLines.PosList.Count - 1; j++)
                        {
                            npos2 = Coord.GetNearPoint(wLines.PosList[j], wLines.PosList[j + 1], pos);
                            double dSum = Coord.GetLength(pos, npos2);
                            if (dSum < nearLength)
                            {
                                nearLength = dSum;
                                ret = i;
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            return ret;
        }

        /// <summary>
        /// éwíËãÛä‘ÇËïtãﬂ2ì_ÇåvéZÇ∑ÇÈ
        /// </summary>
        /// <param name="elem"></param>
        /// <param name="pos"></param>
        /// <returns></returns>
        protected BasePoint SearchNearPoint(BaseElement elem, BasePoint pos)
        {
            // A non-line element, or a polyline with fewer than two points, returns the initial
            // (0,0).
            BasePoint ret = new BasePoint(0, 0);
            switch (elem.ElemID)
            {
                case BaseDef.FIG_LINE:
                    BaseLine wLine = (BaseLine)elem;
                    ret = Coord.GetNearPoint(
                                                new BasePoint(wLine.X1, wLine.Y1),
                                                new BasePoint(wLine.X2, wLine.Y2), pos);
                    break;
                case BaseDef.FIG_LINES:
                    BaseLines wLines = (BaseLines)elem;
                    BasePoint npos2 = new BasePoint(0, 0); ;
                    double nearLength = Double.MaxValue;
                    // Keeps the nearest projection over all segments, and the first one wins a
                    // tie.
                    for (int j = 0; j < wLines.PosList.Count - 1; j++)
                    {
                        npos2 = Coord.GetNearPoint(wLines.PosList[j], wLines.PosList[j + 1], pos);
                        double dSum = Coord.GetLength(pos, npos2);
                        if (dSum < nearLength)
                        {
                            nearLength = dSum;
                            ret = npos2;
                        }
                    }
                    break;
            }
            return ret;
        }

        /// <summary>
        /// ÅãÅãÅãÅyèëéÆÇ©ÇÁÉfÅ[É^èëÇ´èoÇµÅzÅãÅãÅã
        /// </summary>
        #region çƒçÏê¨
        private bool CheckElem(BaseElement elem)
        {
            // True only when ElemID is FIG_AREA or BaseElement.SYMBOL.
            List<int> cntset = new List<int>();
            cntset.Add(BaseDef.FIG_AREA);
            cntset.Add(BaseElement.SYMBOL);

            bool result = false;
            foreach (int set in cntset)
            {
                if (set == elem.ElemID)
                    result = true;
            }
            return result;
        }



        public Lib.Geo2D.Geo2DArea ConvertGeoElem(BaseArea area)
        {
            // Only the vertices and DispName are carried into the Geo2D area, and the name lets
            // SetOrgData match the shape back to its source later.
            List<Lib.Geo2D.Geo2DPoint> posList = new List<Lib.Geo2D.Geo2DPoint>();
            for (int i = 0; i < area.PosList.Count; i++)
            {
                posList.Add(new Lib.Geo2D.Geo2DPoint(area.PosList[i].X, area.PosList[i].Y));
            }
            Lib.Geo2D.Geo2DArea retObj = new Lib.Geo2D.Geo2DArea(posList);
            retObj.SetElemName(area.DispName);
            return retObj;
        }

        public BaseArea ConvertBaseElem(Lib.Geo2D.Geo2DArea area)
        {
            // The rebuilt BaseArea gets only vertices and DispName. Every other attribute keeps
            // its default until SetOrgData copies it from the matching original.
            List<Lib.Geo2D.Geo2DPoint> posList = area.GetVertexes();
            BaseArea bArea = new BaseArea();
            for (int i = 0; i < posList.Count; i++)
            {
                bArea.PosList.Add(new BasePoint(posList[i].GetX(), posList[i].GetY()));
            }
            bArea.DispName = area.GetElemName();
            return bArea;
        }

        /// <summary>
        /// ÉfÅ[É^èëÇ´èoÇµ
        /// </summary>
        /// <param name="elemList"></param>
        /// <param name="bArea"></param>
        public void SetOrgData(List<BaseElement> elemList, ref BaseArea bArea)
        {
            // The foreach casts each element to BaseArea, so a list holding any other type throws
            // InvalidCastException. Matching is by DispName. If several elements match, each one
            // overwrites the attributes in turn and the last one wins, and vertices are never
            // copied.
            foreach (BaseArea baseA in elemList)
            {
                if (baseA.DispName.CompareTo(bArea.DispName) == 0)
                {
                    bArea.DataKind = baseA.DataKind;
                    bArea.DispLevel = baseA.DispLevel;
                    bArea.DispName = baseA.DispName;
                    bArea.ElemID = baseA.ElemID;
                    bArea.ElemName = baseA.ElemName;
                    bArea.ElemNo = baseA.ElemNo;
                    bArea.FillColor = baseA.FillColor;
                    bArea.FillFlag = baseA.FillFlag;
                    bArea.FillPercentValue = baseA.FillPercentValue;
                    bArea.FilPercentMode = baseA.FilPercentMode;
                    bArea.LineColor = baseA.LineColor;
                    bArea.LineType = baseA.LineType;
                    bArea.LineWidth = baseA.LineWidth;
                    bArea.RotateAngle = baseA.RotateAngle;
                    bArea.TransParentMode = baseA.TransParentMode;
                    bArea.WallWidth = baseA.WallWidth;
                    bArea.widthLine = baseA.widthLine;
                }
            }
        }
        #endregion
        #endregion

    }
}
