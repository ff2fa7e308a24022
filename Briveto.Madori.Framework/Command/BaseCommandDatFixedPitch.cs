/*
 * Draws a DAT figure stretched along one axis and fills it with guide lines at a fixed pitch:
 * either a zigzag polyline across its width or parallel lines across its height. During a drag,
 * SetExtendedActionLocating rebuilds the work figure, moves it to originPos, stretches it through
 * TransformSide and rotates it. SetExtendedActionResult stores sub1Pos or sub2Pos when a point is
 * confirmed. CalcExtendedBaseAndSubLinrLength scales the base and sub lengths that the stretch
 * uses, and TransformSide adds the pitch lines after the base transform. The aspectPitch field is
 * set in the locating step before TransformSide runs, and it selects which kind of lines is drawn.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Briveto.Madori.Common;
using Briveto.Madori.DB;
using static Briveto.Madori.DB.Coord;
using Briveto.Madori.DB.Struct;

namespace Briveto.Madori.Framework.Command
{
    public class BaseCommandDatFixedPitch : BaseCommandDat
    {
        #region コンストラクタ

        /// <summary>
        /// Full constructor: passes every drawing option on to BaseCommandDat and keeps only the
        /// line type and the pitch here. Type 1 and pitch 90 are the defaults.
        /// </summary>
        public BaseCommandDatFixedPitch(MainPage page, String cmdName, String datPath, int datAspect = (int)DatAspect.VerticalAspect,
                                  Boolean wall = false, Boolean repeat = true, string fontName="", string colorName = "", string colorKey = "",
                                  bool lineColor = false, bool lineBold = true,  int type = 1, double pitch = 90)
            : base(page, cmdName, datPath, datAspect, wall, repeat, fontName, colorName, colorKey, lineColor, lineBold)
        {
            lineType = type;
            linePitch = pitch;
        }

        /// <summary>
        /// Shortcut that fixes the vertical aspect, no wall, repeat on and an empty font name,
        /// leaving color, line options, type and pitch to the caller.
        /// </summary>
        public BaseCommandDatFixedPitch(MainPage page, String cmdName, String datPath, string colorName, string colorKey, bool lineColor,
                                 bool lineBold, int type, double pitch)
            : this(page, cmdName, datPath, (int)DatAspect.VerticalAspect, false, true, "", colorName, colorKey, lineColor, lineBold, type, pitch)
        {
        }

        /// <summary>
        /// Same as the color overload, but with an empty color name and key as well.
        /// </summary>
        public BaseCommandDatFixedPitch(MainPage page, String cmdName, String datPath, bool lineColor, bool lineBold, int type, double pitch)
            : this(page, cmdName, datPath, (int)DatAspect.VerticalAspect, false, true, "", "", "", lineColor, lineBold, type, pitch)
        {
        }

        #endregion コンストラクタ

        #region プロパティ

        /// <summary>
        /// Chooses the kind of pitch lines in TransformSide: 1 draws a zigzag polyline across the
        /// width (wall drag), 2 draws parallel lines across the height (modal drag), and any other
        /// value draws nothing. It is assigned in SetExtendedActionLocating just before the
        /// transform runs.
        /// </summary>
        protected int aspectPitch;

        /// <summary>
        /// Style of the pitch lines: 4 is read by the zigzag of aspectPitch 1, and 1 by the
        /// parallel lines of aspectPitch 2. Any other pairing adds no line points.
        /// </summary>
        protected int lineType = 1;

        /// <summary>
        /// Pitch in unit length. TransformSide converts it to display length, and
        /// SetExtendedActionResult turns down a modal stretch shorter than twice this value.
        /// </summary>
        protected double linePitch = 90;

        #endregion プロパティ

        public override void BaseEndCommand()
        {
            base.BaseEndCommand();
        }


        #region 図形・リボン固有のアクション

        /// <summary>
        /// Stores the dragged point on confirmation. It returns true early only in the modal
        /// stretch when the point is turned down, leaving sub2Pos unset; otherwise modalState stays
        /// false.
        /// </summary>
        protected override bool SetExtendedActionResult(Point pos, SymInfo symInfo)
        {
            bool modalState = false;

            switch (symInfo.iRubDispMode)
            {
                #region Bゾーン

            // In the modal stretch only action mode 2 with scale attribute 2 changes any state;
            // every other case just breaks.
            case (int) DatRibbonMode.UpModal:
                switch (symInfo.iActionMode)
                {
                default:
                    break;
                case 1:
                    break;
                case 3:
                    break;
                case 4:
                    break;
                case 5:
                    break;
                case 6:
                    break;
                case 2:
                    switch (symInfo.iScaleAttr)
                    {
                    default:
                        break;
                    case 0:
                        break;
                    case 1:
                        break;
                    case 3:
                        break;
                    case 4:
                        break;
                    case 5:
                        break;
                    case 6:
                        break;
                    case 7:
                        break;
                    case 2:
                        // sub2Pos is set only once; later results keep it and only recompute the
                        // lengths.
                        if (!CheckPoint(sub2Pos))
                        {
                            // A click on sub1Pos itself would give a zero stretch, so it is turned
                            // down before any length is measured.
                            if (SamePointCheck(sub1Pos, pos, true, false))
                            {
                                return true;
                            }

                            // The candidate is measured after snapping, so the limit applies to
                            // the snapped point. Example: with linePitch 90, a snapped length of
                            // 150 units is below 180 and is turned down, while 200 is accepted.
                            var tem = GetSub2Point(originPos, sub1Pos, pos);
                            Coord.FitSnap(ref tem);

                            // ピッチ幅が最小の以下となる長さを2倍した長さになったら何もしない
                            if (Coord.ConvToUnitLength(GetVirticalLength(originPos, sub1Pos, tem)) < linePitch*2)
                            {
                                return true;
                            }

                            sub2Pos = GetSub2Point(originPos, sub1Pos, pos);
                            Coord.FitSnap(ref sub2Pos);
                        }
                        // The lengths are recalculated on every pass, including when sub2Pos was
                        // kept from an earlier one.
                        CalcBaseAndSubLinrLength(originPos, sub1Pos, sub2Pos, symInfo);
                        transformSnap = true;
                        break;
                    }
                    break;
                }
                break;
                #endregion Bゾーン

                #region Wallゾーン

            // In the wall stretch only action mode 5 with scale attribute 1 changes any state.
            case (int) DatRibbonMode.UpWall:

                switch (symInfo.iActionMode)
                {
                default:
                case 1:
                        break;
                case 2:
                    break;
                case 3:
                    break;
                case 4:
                    break;
                case 5:
                    switch (symInfo.iScaleAttr)
                    {
                    default:
                    case 0:
                        break;
                    case 1:
                        // A wall stretch needs only sub1Pos: it is taken from the first confirmed
                        // point and kept afterwards.
                        if (!CheckPoint(sub1Pos))
                        {
                            sub1Pos = pos;
                            Coord.FitSnap(ref sub1Pos);
                        }
                        // There is no second point in a wall stretch; the UpWall branch of
                        // CalcExtendedBaseAndSubLinrLength below does not read sub2Pos.
                        CalcBaseAndSubLinrLength(originPos, sub1Pos, new Point(-1, -1), symInfo);
                        transformSnap = true;
                        // The angle from originPos to sub1Pos goes into rotateAngle, which the
                        // modal preview applies when it is not zero.
                        rotateAngle = GetAngle(originPos, sub1Pos);
                            break;
                    case 2:
                        break;
                    case 3:
                        break;
                    case 4:
                        break;
                    case 5:
                        break;
                    case 6:
                        break;
                    case 7:
                        break;
                    }
                        break;
                case 6:
                        break;
                }
                break;
                #endregion Wallゾーン
            }

            return modalState;
        }

        /// <summary>
        /// Redraws the drag preview for the current mouse position. In each mode the work figure is
        /// hidden, rebuilt from the main DB, re-registered, measured, moved, stretched and rotated,
        /// then shown again. GetOriginalBaseAndSubLinrLength is given the extents of the rebuilt
        /// figure before it is moved and stretched.
        /// </summary>
        protected override void SetExtendedActionLocating(Point pos, SymInfo symInfo)
        {
            switch (symInfo.iRubDispMode)
            {
                #region Bゾーン

            case (int)DatRibbonMode.UpModal:
                // モーダル
                // オール非表示
                WorkDB.AllUnDisp();

                // wdbに図形情報グループ挿入
                SetWorkDB(mainPage.MainDB.UniqID);
                SetElementParam(WorkDB);
                // WorkDBの図形をDBに挿入してはいけない

                switch (symInfo.iActionMode)
                {
                case 2:
                    switch (symInfo.iScaleAttr)
                    {
                    default:
                    case 0:
                    case 1:
                        break;
                    case 2:
                        // Selects the parallel lines across the height in TransformSide.
                        aspectPitch = 2;

                        // The preview uses a snapped candidate and leaves sub2Pos untouched; only
                        // SetExtendedActionResult stores it.
                        var snapSub2Pos = GetSub2Point(originPos, sub1Pos, pos);
                        Coord.FitSnap(ref snapSub2Pos);

                        var basePos = GetBasePoint(WorkDB);
                        Point min, max;

                        GetMinMaxPoint(WorkDB, out min, out max);
                        // The original lengths come from the figure's own base point and extents,
                        // so the new lengths from the next call can be scaled against them.
                        GetOriginalBaseAndSubLinrLength(basePos, min, max);
                        CalcBaseAndSubLinrLength(originPos, sub1Pos, snapSub2Pos, symInfo);

                        // WorkGroupを移動
                        MoveElement(WorkDB, basePos.X, basePos.Y, originPos.X, originPos.Y);

                        // 変形する
                        GetMinMaxPoint(WorkDB, out min, out max);
                        // TransformSide gets the extents measured after the move, since the move
                        // shifts them to originPos.
                        TransformSide(WorkDB, originPos, min, max, true);

                        // WorkGroupを回転
                        if (rotateAngle != 0)
                        {
                            // Rotation is applied last, about originPos, so the stretch happens in
                            // the figure's unrotated frame.
                            RotateElement(WorkDB, originPos.X, originPos.Y, rotateAngle);
                        }
                        break;
                    case 3:
                        break;
                    case 4:
                        break;
                    case 5:
                        break;
                    case 6:
                        break;
                    }
                    break;
                default:
                    break;
                }
                // 再度、表示する
                WorkDB.AllDragDisp(true);
                break;
                #endregion Bゾーン

            case (int)DatRibbonMode.UpWall:
                // モーダル
                // オール非表示
                WorkDB.AllUnDisp();

                // wdbに図形情報グループ挿入
                SetWorkDB(mainPage.MainDB.UniqID);
                SetElementParam(WorkDB);
                // WorkDBの図形をDBに挿入してはいけない
                switch (symInfo.iActionMode)
                {
                case 5:
                    switch (symInfo.iScaleAttr)
                    {
                    default:
                    case 0:
                        break;
                    case 1:
                        // Selects the zigzag across the width in TransformSide.
                        aspectPitch = 1;

                        // The preview follows the snapped mouse position directly, not the stored
                        // sub1Pos.
                        var snapSub1Pos = pos;
                        Coord.FitSnap(ref snapSub1Pos);

                        var basePos = GetBasePoint(WorkDB);
                        Point min, max;

                        GetMinMaxPoint(WorkDB, out min, out max);
                        GetOriginalBaseAndSubLinrLength(basePos, min, max);
                        CalcBaseAndSubLinrLength(originPos, snapSub1Pos, new Point(-1, -1), symInfo);

                        // WorkGroupを移動
                        MoveElement(WorkDB, basePos.X, basePos.Y, originPos.X, originPos.Y);

                        // 変形する
                        GetMinMaxPoint(WorkDB, out min, out max);
                        // Unlike the modal case, the rotation that follows is always applied,
                        // using the angle from originPos to the snapped point.
                        TransformSide(WorkDB, originPos, min, max, true);

                        // WorkGroupを回転

                        RotateElement(WorkDB, originPos.X, originPos.Y, GetAngle(originPos, snapSub1Pos));

                        break;
                    case 2:
                        break;
                    case 3:
                        break;
                    case 4:
                        break;
                    case 5:
                        break;
                    case 6:
                        break;
                    }
                    break;
                default:
                    break;
                }

                // 再度、表示する
                WorkDB.AllDragDisp(true);
                break;
            }
        }

        /// <summary>
        /// Works out the stretched lengths from the picked points. Branches that do not match
        /// return or break without touching any length.
        /// </summary>
        protected override void CalcExtendedBaseAndSubLinrLength(Point orgPos, Point sub1Pos, Point sub2Pos, SymInfo info, bool tempWallSnap = false)
        {
            switch (info.iRubDispMode)
            {
                #region Bゾーン

            case (int) DatRibbonMode.UpModal:

                switch (info.iActionMode)
                {
                default:
                    return;
                case 1:
                case 3:
                case 4:
                case 5:
                case 6:
                case 7:
                case 8:
                case 9:
                case 10:
                    break;
                case 2:
                    switch (info.iScaleAttr)
                    {
                    default:
                        return;
                    case 0:
                    case 1:
                    case 3:
                    case 4:
                    case 5:
                    case 6:
                    case 7:
                        break;
                    // The distance from sub1Pos to sub2Pos is multiplied by GetLR of the three
                    // points. The margin scales with it: subLineLenOrg 100, subLineLenMinusOrg 20
                    // and a new subLineLen of 250 give a subLineLenMinus of 50. A zero original
                    // length yields 0 instead of a division by zero.
                    case 2:
                        // マウス位置から左右コマンドを求める
                        subLineLen = GetLR(orgPos, sub1Pos, sub2Pos)*GetLength(sub1Pos, sub2Pos);

                        // t3 / t0 * sub離隔
                        subLineLenMinus = subLineLenOrg != 0 ? (subLineLenMinusOrg*(subLineLen/subLineLenOrg)) : 0;
                        break;
                    }
                    break;
                }
                break;
                #endregion Bゾーン

                #region Wallゾーン

            case (int) DatRibbonMode.UpWall:

                switch (info.iActionMode)
                {
                default:
                case 1:
                case 2:
                case 3:
                case 4:
                case 6:
                case 7:
                case 8:
                case 9:
                case 10:
                    return;
                case 5:
                    break;
                }
                // Only action 5 with scale attribute 1 reaches the length update; both switches
                // return otherwise.
                switch (info.iScaleAttr)
                {
                default:
                case 0:
                case 2:
                case 3:
                case 4:
                case 5:
                case 6:
                case 7:
                    return;
                case 1:
                    break;
                }

                // The base length follows the distance from orgPos to sub1Pos, and its margin is
                // scaled with it. Example: baseLineLenOrg 900, baseLineLenMinusOrg 30 and a new
                // length of 1800 give 60. A zero original length gives 0.
                baseLineLen = GetLength(orgPos, sub1Pos);

                // t1 / t0 * org離隔
                baseLineLenMinus = baseLineLenOrg != 0 ? (baseLineLenMinusOrg*(baseLineLen/baseLineLenOrg)) : 0;

                // The sub side is not stretched in a wall drag, so it is reset to its original
                // values.
                subLineLen = subLineLenOrg;
                subLineLenMinus = subLineLenMinusOrg;
                break;
                #endregion Wallゾーン
            }
        }


        /// <summary>
        /// Stretches the figure through the base class, then adds the pitch lines inside the new
        /// extents and re-registers the elements. pos1 and pos3 are overwritten with extents
        /// measured after the base transform.
        /// </summary>
        protected override void TransformSide(ElemDB db, Point pos0, Point pos1, Point pos3, bool offSnap)
        {
            base.TransformSide(db, pos0, pos1, pos3, offSnap);

            // 紐付けされている図形をGroup内から取得
            var baseElem = GetElement(db);
            // With no leaf element there is nothing to copy color, width or kind from. The base
            // transform is kept, but no lines are added.
            if (baseElem == null)
            {
                return;
            }

            // Existing lines are made bold before the new ones are added; the new lines get the
            // bold width in MakeLineElement or MakeLinesElement.
            if (lineBold)
            {
                ChangeLineWidth(db); // 線の太さ変更
            }

            #region 壁と境界線の描画

            // Only a top-level group is found. The new lines go into it when one exists, otherwise
            // straight into db.
            var group = GetGroupElem(db);
            GetMinMaxPoint(db, out pos1, out pos3);

            double left = pos1.X;
            double top = pos1.Y;
            double right = pos3.X;
            double bottom = pos3.Y;

            // The extents are ordered so that left is not greater than right and top not greater
            // than bottom, whatever corner order GetMinMaxPoint returns.
            if (pos1.X > pos3.X)
            {
                left = pos3.X;
                right = pos1.X;
            }
            if (pos1.Y > pos3.Y)
            {
                top = pos3.Y;
                bottom = pos1.Y;
            }

            // The margin is a quarter pitch. It places the zigzag points and keeps a parallel line
            // from landing on the bottom edge.
            double unitPitch = Coord.ConvToDisplayLength(linePitch);
            double unitMargin = unitPitch /4;


            var pointList = new List<BasePoint>();

            // ピッチの間隔線
            switch (aspectPitch)
            {
                case 1:
                    double wLen = GetLength(new Point(left,0),new Point(right,0));

                    if (wLen > 0)
                    {
                        // Round the pitch so a whole number of intervals spans the width. Example:
                        // width 1000 with pitch 300 gives 3 intervals, so the pitch becomes 333.3.
                        // Below one pitch of width a single interval spans the whole width.
                        unitPitch = wLen/Math.Max(1, (int) (wLen/unitPitch));
                        unitMargin = unitPitch/4;
                    }
                    
                    // The bound of right plus a margin lets the step at x equal to right, or close
                    // to it after repeated addition, still run and close the polyline. Example:
                    // left 0, right 1000, pitch 250 and margin 62.5 give 0 at pos0.Y, then 62.5
                    // top and 187.5 bottom, and so on up to 812.5 top and 937.5 bottom, ending
                    // with 1000 at pos0.Y.
                    for (double x = left; x < right + unitMargin; x = x + unitPitch)
                    {
                        switch (lineType)
                        {
                        default:
                        case 1:
                            break;
                        // Each interval adds a point on top at a quarter pitch and one on bottom
                        // at three quarters. The polyline starts and ends at the height of pos0.
                        case 4:
                                if (x == left)
                                {
                                    pointList.Add(new DispPoint(x, pos0.Y));
                                }
                                // Points are added only for intervals that still fit; the step
                                // near right adds only the closing point.
                                if (x < right - unitMargin)
                                {
                                    pointList.Add(new DispPoint(x + unitMargin, top));
                                    pointList.Add(new DispPoint(x + unitMargin * 3, bottom));
                                }
                                if (x > right - unitMargin)
                                {
                                    pointList.Add(new DispPoint(x, pos0.Y));
                                }
                                break;
                        }
                    }

                    // The whole zigzag becomes one polyline element.
                    if (group != null)
                    {
                        AddLinesElement(db, (BaseGroup) group, pointList, baseElem);
                        
                    }
                    else
                    {
                        AddLinesElement(db, pointList, baseElem);
                    }

                    break;
                    
                case 2:
                    double hLen = GetLength(new Point(0, top), new Point(0, bottom));

                    // The pitch is rounded only when the height holds at least one pitch. A
                    // shorter height keeps the plain pitch, which leaves no interior line.
                    // Example: height 1000 with pitch 300 gives 3 intervals of 333.3 and a margin
                    // of 83.3.
                    if (hLen >= unitPitch)
                    {
                        unitPitch = hLen/((int) (hLen/unitPitch));
                        unitMargin = unitPitch/4;
                    }
                    
                    for (double y = top; y < bottom; y = y + unitPitch)
                    {
                        switch (lineType)
                        {
                        case 1:
                                // Only interior lines are drawn. y at top is skipped, and so is a
                                // last step within one margin of bottom, so no line doubles the
                                // bottom edge. In the example above, lines go at top plus 333.3
                                // and top plus 666.7.
                                if (top < y && y < bottom - unitMargin)
                                {
                                    if (group != null)
                                    {
                                        AddLineElement(db, (BaseGroup) group, new Point(left, y), new Point(right, y),
                                            baseElem);
                                    }
                                    else
                                    {
                                        AddLineElement(db, new Point(left, y), new Point(right, y), baseElem);
                                    }
                                }
                                break;
                        default:
                        case 4:
                                break;
                        }
                    }

                    break;
                    
                case 0:
                    break;

                case 3:
                    break;
            }

            // 再登録
            SetElementParam(db);

            // 境界の図形情報を置換え
            if (baseElem.DataKind == (int) Attribute.SetFlameLine)
            {
                // When the reference element is of the SetFlameLine kind, FIG_AREA elements from
                // this list are removed after re-registration.
                var boundElemList = db.GetThisElemToElemList(db.AllElem, true);

                // Only FIG_AREA elements that have a parent are removed; those without a parent
                // stay.
                foreach (var elem in boundElemList)
                {
                    // 境界の存在可能要素であるならば（Groupは除く）
                    if (elem.ElemID == BaseDef.FIG_AREA)
                    {
                        BaseElement parent = db.GetParentElem(elem);

                        if (parent != null)
                        {
                            // The element is taken out of its group's primList before DelElem, so
                            // the group's list no longer holds it.
                            if (parent.ElemID == BaseDef.FIG_GROUP)
                            {
                                var tmpGroup = parent as BaseGroup;
                                if (tmpGroup != null)
                                {
                                    tmpGroup.primList.Remove(elem);
                                }
                            }
                            db.DelElem(elem);
                        }
                    }
                }
            }

            #endregion 壁と境界線の描画

        }

        /// <summary>
        /// Returns the first non-group element in depth-first order. A top-level non-group element
        /// is returned at once, and a group is searched through GetElementSub and skipped if it
        /// holds none. Returns null if db holds no such element.
        /// </summary>
        protected BaseElement GetElement(ElemDB db)
        {
            for (int i = 0; i < db.AllElem.Count; i++)
            {
                if (db.AllElem[i].ElemID == BaseDef.FIG_GROUP)
                {
                    var tem = GetElementSub((BaseGroup) db.AllElem[i]);

                    if (tem != null)
                    {
                        return tem;
                    }
                }
                else
                {
                    return db.AllElem[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Recursive part of GetElement for one group's primList, following the same first-leaf
        /// rule.
        /// </summary>
        protected BaseElement GetElementSub(BaseGroup group)
        {
            for (int i = 0; i < group.primList.Count; i++)
            {
                if (group.primList[i].ElemID == BaseDef.FIG_GROUP)
                {
                    var tem = GetElementSub((BaseGroup) group.primList[i]);

                    if (tem != null)
                    {
                        return tem;
                    }
                }
                else
                {
                    return group.primList[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first top-level group only. Groups nested inside it are not considered, and
        /// null comes back when db has none.
        /// </summary>
        protected BaseElement GetGroupElem(ElemDB db)
        {
            for (int i = 0; i < db.AllElem.Count; i++)
            {
                if (db.AllElem[i].ElemID == BaseDef.FIG_GROUP)
                {
                    return db.AllElem[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Adds a loose line straight into db through AddDB.
        /// </summary>
        protected void AddLineElement(ElemDB db, Point sPos, Point ePos, BaseElement refElem)
        {
            var line = MakeLineElement(sPos, ePos, refElem);

            db.AddDB(line);
        }


        /// <summary>
        /// Adds the line to db with AddElement and also links it into the group's primList.
        /// </summary>
        protected void AddLineElement(ElemDB db, BaseGroup group, Point sPos, Point ePos, BaseElement refElem)
        {
            var line = MakeLineElement(sPos, ePos, refElem);

            db.AddElement(line);
            group.primList.Add(line);
        }

        /// <summary>
        /// Builds a solid line (LineType 0). Its color and width come from the palette when
        /// lineColor or lineBold is set, and otherwise from refElem. DataKind and DispLevel always
        /// follow refElem, so the new line is classed like the figure it decorates.
        /// </summary>
        protected BaseLine MakeLineElement(Point sPos, Point ePos, BaseElement refElem)
        {
            var line = new BaseLine(new DispPoint(sPos.X, sPos.Y), new DispPoint(ePos.X, ePos.Y));
            line.LineType = 0;
            if (lineColor)
            {
                line.LineColor = PaletteManager.MainPalette_DefColor_Line;
            }
            else
            {
                line.LineColor = refElem.LineColor;
            }
            if (lineBold)
            {
                line.LineWidth = (int)(PaletteManager.MainPalette_LineBold);
            }
            else
            {
                line.LineWidth = refElem.LineWidth;
            }
            line.DataKind = refElem.DataKind;

            line.DispLevel = refElem.DispLevel;
            return line;
        }

        protected void AddLinesElement(ElemDB db, List<BasePoint> list, BaseElement refElem)
        {
            var lines = MakeLinesElement(list, refElem);

            db.AddDB(lines);
        }


        protected void AddLinesElement(ElemDB db, BaseGroup group, List<BasePoint> list, BaseElement refElem)
        {
            var lines = MakeLinesElement(list, refElem);

            db.AddElement(lines);
            group.primList.Add(lines);
        }

        /// <summary>
        /// Builds one polyline from the points in list order, with the same style rules as
        /// MakeLineElement.
        /// </summary>
        protected BaseLines MakeLinesElement(List<BasePoint> list, BaseElement refElem)
        {
            var lines = new BaseLines();
            for (int i = 0; i < list.Count; i++)
            {
               lines.PosList.Add(list[i]);
               // PosNum is raised once for each point added to PosList.
               lines.PosNum++;
            }
            lines.LineType = 0;
            if (lineColor)
            {
                lines.LineColor = PaletteManager.MainPalette_DefColor_Line;
            }
            else
            {
                lines.LineColor = refElem.LineColor;
            }
            if (lineBold)
            {
                lines.LineWidth = (int)(PaletteManager.MainPalette_LineBold);
            }
            else
            {
                lines.LineWidth = refElem.LineWidth;
            }
            lines.DataKind = refElem.DataKind;

            lines.DispLevel = refElem.DispLevel;
            return lines;
        }


        /// <summary>
        /// Sets the palette bold width on every non-group element in db, recursing into groups
        /// through SetLineWidth. Group elements themselves keep their width.
        /// </summary>
        protected void ChangeLineWidth(ElemDB db)
        {
            for (int i = 0; i < db.AllElem.Count; i++)
            {
                if (db.AllElem[i].ElemID == BaseDef.FIG_GROUP)
                {
                    var group = (BaseGroup) db.AllElem[i];
                    SetLineWidth(group);
                }
                else
                {
                    db.AllElem[i].LineWidth = (int) (PaletteManager.MainPalette_LineBold);
                }
            }
        }

        /// <summary>
        /// Recursive part of ChangeLineWidth for nested groups.
        /// </summary>
        protected void SetLineWidth(BaseGroup group)
        {
            for (int i = 0; i < group.primList.Count; i++)
            {
                if (group.primList[i].ElemID == BaseDef.FIG_GROUP)
                {
                    SetLineWidth((BaseGroup) group.primList[i]);
                }
                else
                {
                    group.primList[i].LineWidth = (int)(PaletteManager.MainPalette_LineBold);
                }
            }
        }

        #endregion 図形・リボン固有のアクション
    }
}
