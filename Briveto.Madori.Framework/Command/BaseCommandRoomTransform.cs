/*
 * Runs a three-click room reshape. The first click collects the rooms that contain a point. The
 * second click fixes an edge segment that must cross those rooms. The third click sets how far
 * that edge is swept, horizontally or vertically, into a rectangle. Each selected room is merged
 * with or clipped by the rectangle, and the result replaces the room in the main DB, either as a
 * rebuilt group with new walls or as a plain area. CommandCounter carries the step between mouse
 * events, the element lists narrow the candidate rooms step by step, and the four preview lines
 * are shared by the click, move, right-click and end handlers. An undo snapshot is pushed before
 * the reshaped rooms are written, so an abort part-way can be rolled back with FuncUndo.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Briveto.Lib.Geo2D;
using Briveto.Madori.Common;
using Briveto.Madori.DB;
using Briveto.Madori.DB.Element;
using Briveto.Madori.Framework.Dialog;

namespace Briveto.Madori.Framework.Command
{
    /// <summary>
    /// Command state persists between mouse events: the picked points, the narrowing room lists and
    /// the preview lines stay set until a later step overwrites them or the command ends. The
    /// helper methods near the end convert between BaseArea and Geo2DArea and search for points on
    /// single and double wall lines.
    /// </summary>
    public class BaseCommandRoomTransform : BaseCommand
    {
        
        /// <summary>
        /// Shown when a pick has to be repeated: no room crosses the picked edge, CheckDirRelation
        /// rejects the sweep rectangle, or no room produced a result area. In each of these cases
        /// CommandCounter is left unchanged.
        /// </summary>
        const string MSG_REPEAT = "もう一度指示してください。";
        /// <summary>
        /// Shown when the reshape is aborted part-way, either because a room has no parent element
        /// or because converting a result area throws. Each of these aborts is followed by FuncUndo
        /// and BaseEndCommand.
        /// </summary>
        const string MSG_CMDEND = "変形できませんでした。";

        protected Point       originPos;

        /// <summary>
        /// tmpLine1 is the rubber-band line from the first point during step 1. At step 2 it is
        /// replaced and becomes the picked edge of the preview rectangle, and tmpLine2 to tmpLine4
        /// draw the other three sides. All four can be null until the matching step is reached,
        /// which is why every UnDisp call is null-checked.
        /// </summary>
        public BaseLine tmpLine1  = null;
        public BaseLine tmpLine2 = null;
        public BaseLine tmpLine3 = null;
        public BaseLine tmpLine4 = null;

        /// <summary>
        /// These are the Geo2D forms of the snapped picks, used for the geometry tests. thirdPoint
        /// is rewritten on every mouse move during step 2 and again when the third click is made.
        /// </summary>
        protected Geo2DPoint firstPoint;
        protected Geo2DPoint secondPoint;
        protected Geo2DPoint thirdPoint;

        /// <summary>
        /// These are the WPF forms of the picks, used for the same-point check and for building the
        /// preview rectangle in BaseMouseMove. thirdPt is set only by mouse moves.
        /// </summary>
        protected Point firstPt;
        protected Point secondPt;
        protected Point thirdPt;

        protected List<BaseElement> newElemList0 = new List<BaseElement>();
        /// <summary>
        /// newElemList1 holds the rooms that contain the first point. newElemList2 is the subset of
        /// those that also contain the second point, and newElemList3 is the subset whose outline
        /// crosses the picked segment. Each list is cleared at the start of the step that fills it,
        /// so a repeated pick does not carry over rooms from an earlier attempt.
        /// </summary>
        protected List<BaseElement> newElemList1 = new List<BaseElement>();
        protected List<BaseElement> newElemList2 = new List<BaseElement>();
        protected List<BaseElement> newElemList3 = new List<BaseElement>();
        

        /// <summary>
        /// Sets the command mode and shows the prompt for the current CommandCounter, which the
        /// base class owns.
        /// </summary>
        public BaseCommandRoomTransform(MainPage page) : base(page, "BaseCommandRoomTransform")
        {
            this.CommandMode = CommandType.ROOMTRANSFORM;
            this.SetStatusMessage(this.CommandCounter);
        }
        /// <summary>
        /// Runs the base class end first, then hides whichever preview lines exist and resets the
        /// room palette's CmdNo to 0. It is called on normal completion and on every abort path
        /// that undoes the changes.
        /// </summary>
        public override void BaseEndCommand()
        {
            base.BaseEndCommand();

            if (this.tmpLine1 != null)
            {
                this.tmpLine1.UnDisp();
            }
            if (this.tmpLine2 != null)
            {
                this.tmpLine2.UnDisp();
            }
            if (this.tmpLine3 != null)
            {
                this.tmpLine3.UnDisp();
            }
            if (this.tmpLine4 != null)
            {
                this.tmpLine4.UnDisp();
            }
            PaletteManager.RoomPalette.CmdNo = 0;
        }
        /// <summary>
        /// Maps the step number to its prompt. Steps above 2 show a fallback text with the number
        /// appended. Every nonzero step also gets a right-click suffix, which matches
        /// BaseMouseRightButtonDown, where a right-click steps back instead of ending the command.
        /// </summary>
        public override void SetStatusMessage(int cnt)
        {
            string message = "";
            switch (cnt)
            {
                case 0:
                    message = "部屋変形：変形基準点1点目を指示してください(右クリックで操作終了)";
                    break;
                case 1:
                    message = "部屋変形：変形基準点2点目を指示してください";
                    break;
                case 2:
                    message = "部屋変形：変形基準点3点目を指示してください";
                    break;
                default:
                    message = "部屋変形：???" + cnt;
                    break;
            }
            if (cnt != 0)
            {
                message += "(右クリックでやり直し)";
            }
            mainPage.SetStatusBarMessage(message);
            // Scrolling is enabled only at step 0, so the view cannot move between picks.
            this.SetScrollbarStatus(cnt == 0 ? true : false);
        }
        /// <summary>
        /// Dispatches on CommandCounter. Each branch either advances the counter and sets up the
        /// previews for the next step, or shows a dialog and leaves the counter as it was. Branches
        /// that do not return early fall through to the status-message refresh at the end.
        /// </summary>
        public override void BaseMouseLeftButtonDown(Object sender, MouseButtonEventArgs e)
        {
            // The position is taken in Ink canvas coordinates, the same space the preview lines
            // and DB elements use.
            Point pos = e.GetPosition(mainPageDB.Ink);

            if (CommandCounter == 0)
            {
                // FitSnap adjusts pos in place, so everything stored from this click uses the
                // snapped position.
                Coord.FitSnap(ref pos);
                this.MouseDownPos = pos;
                // The loop below casts every returned element to BaseArea, so this list has to
                // contain only areas.
                var list = BaseCommand.mainPageDB.GetElemToElemID(5, false);
                SnapPoint f1 = new SnapPoint(pos.X, pos.Y);
                this.firstPoint = new Geo2DPoint(f1.X, f1.Y);
                this.firstPt = pos;
                // Cleared on each step-0 click, so rooms collected by an earlier, rejected click
                // are dropped.
                this.newElemList1.Clear();
                foreach (var i in list)
                {
                    // Relation 1 (inside) and relation 2 (on the boundary) both qualify. Step 2
                    // filters only this list, so a room must contain both picked points.
                    int pR = this.firstPoint.CheckRelation(this.ConvertGeoElem((BaseArea)i));
                    if (pR == 1)
                    {//AriaもしくはAreaの内部
                        this.newElemList1.Add(i);
                    }
                    else if (pR == 2)
                    {//AreaもしくはAriaの境界上
                        this.newElemList1.Add(i);
                    }
                }

                // When no room contains the point, the command stays at step 0 and shows a
                // warning.
                if (this.newElemList1.Count != 0)
                {
                    // Step 1 begins only when at least one room was found. tmpLine1 starts as a
                    // zero-length line at the click point, because MouseDownPos and pos are equal
                    // here, and BaseMouseMove then stretches it to the cursor.
                    this.CommandCounter++;
                    //tmpline
                    this.tmpLine1 = new BaseLine(
                       new SnapPoint(this.MouseDownPos.X, this.MouseDownPos.Y), 
                       new SnapPoint(pos.X, pos.Y));
                    mainPageDB.AddElement(this.tmpLine1);
                    this.MarkPointDisp(pos);
                }
                else
                {
                    // ModalDialog.ShowDialog()を呼ぶことでモーダル表示し
                    // 閉じられた時に返却値が返ってくる.
                    // ウインドウが閉じられるまで先に進まない
                    CalsarixMessageDialog dialog = new CalsarixMessageDialog(
                        "壁が水平/垂直になっているか、グリッドのスナップ位置にあるか確認してください。",
                        MessageBoxButton.OK,
                        MessageBoxImage.Warning);
                    // The dialog result is not read, and CommandCounter stays 0, so the next left
                    // click starts step 0 again.
                    dialog.Owner = mainPage;
                    Nullable<bool> result = dialog.ShowDialog();
                }
            }
            else if (this.CommandCounter == 1)
            {
                // The second point is snapped the same way as the first. Only newElemList1 is
                // searched, so a room must contain both picks to stay in newElemList2.
                Coord.FitSnap(ref pos);
                SnapPoint s2 = new SnapPoint(pos.X, pos.Y);
                this.secondPoint = new Geo2DPoint(s2.X, s2.Y);
                this.secondPt = pos;
                this.newElemList2.Clear();
                foreach (var i in this.newElemList1)
                {
                    int pR = this.secondPoint.CheckRelation(this.ConvertGeoElem((BaseArea)i));
                    if (pR == 1)
                    {//AriaもしくはAreaの内部
                        this.newElemList2.Add(i);
                    }
                    else if (pR == 2)
                    {//AreaもしくはAriaの境界上
                        this.newElemList2.Add(i);
                    }
                }
                // If the two points coincide, the click is ignored and the command stays at step
                // 1.
                if (SamePointCheck(firstPt, secondPt, false, false) == true)
                { // 変更：ここでの長さが入力値に満たない場合は処理しない.
                    return;
                }
                // This is the picked edge as a geometric line. It is tested against each remaining
                // room outline below.
                Geo2DLine firstLine = new Geo2DLine(this.firstPoint, this.secondPoint);

                List<Geo2DPoint> crossPoint = new List<Geo2DPoint>();
                // OKFlag becomes true exactly when newElemList3 receives at least one room.
                bool OKFlag = false;
                this.newElemList3.Clear();
                foreach (var i in this.newElemList2)
                {
                    Geo2DArea elemarea = this.ConvertGeoElem((BaseArea)i);
                    // Only rooms whose edge line crosses the picked segment with a GetCross result
                    // of 0 are kept for reshaping.
                    if (firstLine.GetCross(elemarea, ref crossPoint) == 0)
                    {
                        this.newElemList3.Add(i);
                        OKFlag = true;
                    }
                }
                if (OKFlag == true)
                {
                    // MouseDownPos is the first point, so this repeats the same-point check with
                    // the unsnapped copy.
                    if (SamePointCheck(this.MouseDownPos, pos, false, false) == true)
                    { // 変更：ここでの長さが入力値に満たない場合は処理しない.
                        return;
                    }
                    // CommandCounter moves to 2 only after both same-point checks pass and at
                    // least one room crosses the edge. The previous tmpLine1 reference is replaced
                    // by a fresh line, and BaseMouseMove sets the points of all four lines before
                    // they are drawn.
                    this.CommandCounter++;

                    //tmpline
                    this.tmpLine1 = new BaseLine();
                    // The four preview lines draw the sweep rectangle, and BaseMouseMove positions
                    // them.
                    this.tmpLine2 = new BaseLine();
                    this.tmpLine3 = new BaseLine();
                    this.tmpLine4 = new BaseLine();
                    mainPageDB.AddElement(this.tmpLine1);
                    mainPageDB.AddElement(this.tmpLine2);
                    mainPageDB.AddElement(this.tmpLine3);
                    mainPageDB.AddElement(this.tmpLine4);

                    // Marks the second pick. The first-point mark was drawn at step 0.
                    this.MarkPointDisp(pos);
                }
                else
                {
                    // CommandCounter stays 1. newElemList2 and newElemList3 keep this attempt's
                    // contents until the next click clears them.
                    CalsarixMessageDialog dialog = new CalsarixMessageDialog(
                    MSG_REPEAT,
                    MessageBoxButton.OK,
                    MessageBoxImage.Warning);
                    dialog.Owner = mainPage;
                    Nullable<bool> result = dialog.ShowDialog();
                }
            }
            else if (this.CommandCounter == 2)
            {
                // The third click is snapped like the others. thirdPoint is recomputed here and
                // does not rely on the last mouse-move value.
                Coord.FitSnap(ref pos);
                SnapPoint s3 = new SnapPoint(pos.X, pos.Y);
                this.thirdPoint = new Geo2DPoint(s3.X, s3.Y);
                // The four points are ordered as first pick, second pick, shifted second and
                // shifted first, which walks the rectangle around its border.
                List<Geo2DPoint> geoPointList = new List<Geo2DPoint>();
                geoPointList.Add(this.firstPoint);
                geoPointList.Add(this.secondPoint);
                // The midpoint of the picked edge is the reference for measuring the sweep.
                // Example: picks at (100,0) and (100,100) give a midpoint of (100,50).
                Geo2DPoint search = new Geo2DPoint(
                    (firstPoint.GetX() + secondPoint.GetX()) / 2,
                    (firstPoint.GetY() + secondPoint.GetY()) / 2);
                // The Y terms cancel, so this is just |search.X − third.X|, the horizontal offset
                // of the third point from the midpoint of the edge. Example: with a midpoint at
                // (100,50) and the third point at (130,60), cXLength is 30 and cYLength is 10, so
                // the move is horizontal.
                double cXLength = Math.Sqrt(Math.Pow(search.GetX() - thirdPoint.GetX(), 2) + Math.Pow(search.GetY() - search.GetY(), 2));
                // This is |search.Y − third.Y|, the vertical offset of the third point from the
                // midpoint.
                double cYLength = Math.Sqrt(Math.Pow(search.GetX() - search.GetX(), 2) + Math.Pow(search.GetY() - thirdPoint.GetY(), 2));
                // Ties go to horizontal. The else-if is always true when reached, so geoPointList
                // always ends up with four points.
                if (cXLength >= cYLength)
                {//X方向（水平）
                    // Points 2 and 3 are the picked edge shifted by the offset, listed in reverse
                    // order, so the four points form a closed rectangle without a self-crossing.
                    geoPointList.Add(new Geo2DPoint(secondPoint.GetX() + (thirdPoint.GetX() - search.GetX()), secondPoint.GetY()));
                    // Example for the horizontal case: an edge from (100,0) to (100,100) with the
                    // third point at (130,60) has an X offset of 30, which adds (130,100) and then
                    // (130,0). The rectangle is (100,0), (100,100), (130,100), (130,0). A
                    // horizontal edge shifted this way stays on its own line; for example, (0,0)
                    // to (100,0) with the third point at (80,10) adds (130,0) and (30,0).
                    geoPointList.Add(new Geo2DPoint(firstPoint.GetX() + (thirdPoint.GetX() - search.GetX()), firstPoint.GetY()));
                }
                else if (cXLength < cYLength)
                {//Y方向（垂直）
                    // Example for the vertical case: an edge from (0,0) to (100,0) with the third
                    // point at (40,−30) has a midpoint of (50,0), cXLength 10 and cYLength 30. The
                    // edge is shifted by −30, which adds (100,−30) and then (0,−30).
                    geoPointList.Add(new Geo2DPoint(secondPoint.GetX(), secondPoint.GetY() + (thirdPoint.GetY() - search.GetY())));
                    geoPointList.Add(new Geo2DPoint(firstPoint.GetX(), firstPoint.GetY() + (thirdPoint.GetY() - search.GetY())));
                }
                // drawOrgLine is the picked edge. drawTemperLine is its shifted copy, running in
                // the opposite direction because of the reversed point order.
                Geo2DLine drawOrgLine = new Geo2DLine(geoPointList[0], geoPointList[1]);
                Geo2DLine drawTemperLine = new Geo2DLine(geoPointList[2], geoPointList[3]);
                // Results 12 and 13 reject the sweep rectangle; for example, a zero offset makes
                // the shifted edge fall on the original one.
                int cross = drawOrgLine.CheckDirRelation(drawTemperLine);

                // In this case the command stays at step 2, so the user can pick the third point
                // again.
                if (cross == 13 || cross == 12)
                {
                    CalsarixMessageDialog dialog = new CalsarixMessageDialog(
                    MSG_REPEAT,
                    MessageBoxButton.OK,
                    MessageBoxImage.Warning);
                    dialog.Owner = mainPage;
                    Nullable<bool> result = dialog.ShowDialog();
                    return;
                }
                else
                {
                    // The sweep rectangle as an area. The same object is passed to every room test
                    // below.
                    Geo2DArea nextArea = new Geo2DArea(geoPointList);
                    List<Geo2DArea> geoAreaRet = new List<Geo2DArea>();
                    // hitElemList stays parallel to geoAreaRet: an element is added to it only in
                    // the same step that adds its result area, so the two lists keep the same
                    // index for each room.
                    List<BaseElement> hitElemList = new List<BaseElement>();

                    foreach (var i in this.newElemList3)
                    {
                        Geo2DArea elemarea = this.ConvertGeoElem((BaseArea)i);
                        Geo2DArea res = nextArea;
                        // A CheckRelation result of 6 means the boundaries cross, and the union
                        // (GetAreaOrArea) extends the room. Other results except 3 and 0 clip the
                        // room by the rectangle instead. For 3 or 0 the room produces no result
                        // and is left out of hitElemList.
                        if (elemarea.CheckRelation(res) == 6)
                        {//交点あり
                            List<Geo2DArea> pRetData = new List<Geo2DArea>();
                            // A result of −1 skips the room. Otherwise only the first area in
                            // pRetData is used, even when more are returned.
                            if (elemarea.GetAreaOrArea(res, ref pRetData) != -1)
                            {
                                // The result keeps the source room's name, so the geometry can be
                                // matched back to its room.
                                pRetData[0].SetElemName(elemarea.GetElemName().ToString());
                                geoAreaRet.Add(pRetData[0]);
                                hitElemList.Add(i);
                            }
                        }
                        else if (elemarea.CheckRelation(res) != 3 && elemarea.CheckRelation(res) != 0)
                        {
                            // The room and the rectangle are set up again before clipping, and
                            // judge is passed as 0 to GetClipAreaByArea. As in the union branch,
                            // only the first returned area is kept.
                            elemarea = this.ConvertGeoElem((BaseArea)i);
                            res = nextArea;
                            int judge = 0;
                            List<Geo2DArea> pRetData = new List<Geo2DArea>();
                            if (elemarea.GetClipAreaByArea(judge, res, ref pRetData) != -1)
                            {
                                pRetData[0].SetElemName(elemarea.GetElemName().ToString());
                                geoAreaRet.Add(pRetData[0]);
                                hitElemList.Add(i);
                            }
                        }
                    }
                    // いつのまにか2点目入力で undo データが作成されていた.
                    // その後の工程でキャンセルされた場合でもここまで行ってしまっていたので修正.
                    BaseCommand.mainPage.AddUndoStack(BaseCommand.mainPage.MainDB);

                    // If no room produced an area, the command stays at step 2 and the third point
                    // can be picked again.
                    if (geoAreaRet.Count <= 0)
                    {
                        CalsarixMessageDialog dialog = new CalsarixMessageDialog(
                        MSG_REPEAT,
                        MessageBoxButton.OK,
                        MessageBoxImage.Warning);
                        dialog.Owner = mainPage;
                        Nullable<bool> result = dialog.ShowDialog();
                        return;
                    }
                    else
                    {
                        // count indexes geoAreaRet in step with hitElemList, so the two lists
                        // must keep the same order and length. Only rooms that produced a
                        // result area are listed in hitElemList.
                        int count = 0;
                        foreach (var item in hitElemList)
                        {
                            // A null parent aborts the whole reshape. Any non-null parent that is
                            // not a FIG_GROUP is handled by the plain-room branch further down.
                            var srcElem = BaseCommand.mainPageDB.GetParentElem(item);
                            if (srcElem == null)
                            {
                                CalsarixMessageDialog dialog = new CalsarixMessageDialog(
                                    MSG_CMDEND,
                                    MessageBoxButton.OK,
                                    MessageBoxImage.Warning);
                                dialog.Owner = mainPage;
                                Nullable<bool> result = dialog.ShowDialog();

                                // Restores the state captured by AddUndoStack above, so that
                                // elements already added or deleted for earlier rooms in this loop
                                // are rolled back.
                                BaseCommand.mainPage.FuncUndo();
                                this.BaseEndCommand();
                                return;
                            }
                            if (srcElem.ElemID == BaseDef.FIG_GROUP)
                            {//任意多角形
                                // newGroup collects copies of every part that is kept, together
                                // with the newly built area and walls. It then replaces srcElem in
                                // the DB.
                                BaseGroup newGroup = new BaseGroup();

                                List<BaseElement> addElems = new List<BaseElement>();
                                //グループの部品分回す
                                for (int j = 0; j < ((BaseGroup)srcElem).primList.Count; j++)
                                {
                                    // The hit room is found inside the group by ElemNo. Every
                                    // other part goes to the branch below that keeps or drops it.
                                    if (((BaseGroup)srcElem).primList[j].ElemNo == item.ElemNo)
                                    {//当たった部品
                                        BaseArea baseAreaCopy; // 新しい部屋データの 部屋の総（エリアデータ）
                                        try
                                        {
                                            // ConvertBaseElem gives an area with only vertices and
                                            // a display name. If it throws, the changes already
                                            // made are undone and the command ends.
                                            baseAreaCopy = this.ConvertBaseElem(geoAreaRet[count]);
                                        }
                                        catch (Exception)
                                        {
                                            CalsarixMessageDialog dialog = new CalsarixMessageDialog(
                                                MSG_CMDEND,
                                                MessageBoxButton.OK,
                                                MessageBoxImage.Warning);
                                            dialog.Owner = mainPage;
                                            Nullable<bool> result = dialog.ShowDialog();

                                            BaseCommand.mainPage.FuncUndo();
                                            this.BaseEndCommand();
                                            return;
                                        }

                                        // These attributes are copied from the original room onto
                                        // the reshaped outline. ElemNo is copied as well, so the
                                        // new area carries the original room's number.
                                        baseAreaCopy.DataKind = (item as BaseArea).DataKind;
                                        baseAreaCopy.DispLevel = (item as BaseArea).DispLevel;
                                        baseAreaCopy.DispName = (item as BaseArea).DispName;
                                        baseAreaCopy.ElemID = (item as BaseArea).ElemID;
                                        baseAreaCopy.ElemName = (item as BaseArea).ElemName;
                                        baseAreaCopy.ElemNo = (item as BaseArea).ElemNo;
                                        baseAreaCopy.FillColor = (item as BaseArea).FillColor;
                                        baseAreaCopy.FillFlag = (item as BaseArea).FillFlag;
                                        baseAreaCopy.FillPercentValue = (item as BaseArea).FillPercentValue;
                                        baseAreaCopy.FilPercentMode = (item as BaseArea).FilPercentMode;
                                        baseAreaCopy.LineColor = (item as BaseArea).LineColor;
                                        baseAreaCopy.LineType = (item as BaseArea).LineType;
                                        baseAreaCopy.LineWidth = (item as BaseArea).LineWidth;
                                        baseAreaCopy.RotateAngle = (item as BaseArea).RotateAngle;
                                        baseAreaCopy.TransParentMode = (item as BaseArea).TransParentMode;
                                        baseAreaCopy.WallWidth = (item as BaseArea).WallWidth;
                                        baseAreaCopy.widthLine = (item as BaseArea).widthLine;
                                        // The new area goes straight into MainDB with AddElement.
                                        // The plain-room branch uses AddDB instead.
                                        mainPage.MainDB.AddElement(baseAreaCopy);

                                        addElems.Add(baseAreaCopy);
                                        // The group holds a copy, not the element added to MainDB,
                                        // so removing the new data on undo does not also remove
                                        // the group's parts.
                                        newGroup.primList.Add(baseAreaCopy.CreateCopy()); // クローンにしないとundo で新データを消すときに部品も消されてしまう.

                                        //Line差し替え
                                        foreach (var elem in ((BaseGroup)srcElem).primList)
                                        {
                                            //Lineだったら
                                            if (elem.IsWallElement1())
                                                {
                                                    // elem が編集前の部屋(移動前の位置)にある壁のデータ
                                                    if (elem.ElemID == BaseDef.FIG_LINE)
                                                    {//単線
                                                        // Builds one closed single-line wall per edge of the
                                                        // new room outline. The last edge wraps back to
                                                        // PosList[0], so a four-point outline gives four
                                                        // lines.
                                                        for (int fl = 0; fl < baseAreaCopy.PosList.Count; fl++)
                                                        { // baseAreaCopy は新しく決まった部屋のデータの部屋総（エリアデータ）
                                                            // Each wall segment is a new BaseLine with only its
                                                            // end points set from the reshaped outline. Its look
                                                            // and kind are filled in below.
                                                            BaseLine line = new BaseLine();

                                                            line.X1 = baseAreaCopy.PosList[fl].X;
                                                            line.Y1 = baseAreaCopy.PosList[fl].Y;

                                                            if (fl + 1 != baseAreaCopy.PosList.Count)
                                                            {
                                                                line.X2 = baseAreaCopy.PosList[fl + 1].X;
                                                                line.Y2 = baseAreaCopy.PosList[fl + 1].Y;
                                                            }
                                                            else
                                                            {
                                                                line.X2 = baseAreaCopy.PosList[0].X;
                                                                line.Y2 = baseAreaCopy.PosList[0].Y;
                                                            }
                                                            // Every rebuilt wall line is solid and black,
                                                            // whatever the source wall's line type and color
                                                            // were.
                                                            line.LineType = LineTypeNo.Solid;
                                                            line.LineColor = (int)COLOR_CODE.COLOR_BLACK;

                                                            //入力部屋データから壁厚を取得（但し部屋は新しく決まった部屋のデータの部屋総（エリアデータ））
                                                            line.LineWidth = DialogManager.GetWallThickVal(elem.LineWidth);
                                                            // The DataKind values 25, 21, 500 and 510 pick a
                                                            // wall kind and read a display level from the XML
                                                            // config. Any other value leaves both fields
                                                            // unchanged inside the switch.
                                                            switch (elem.DataKind)
                                                            {
                                                                case 25: // 壁
                                                                    line.DataKind = BaseDef.EL_WALL;
                                                                    var ret1 = XmlInstance.XmlConfig.GetDatumDecimal("表示レベル", "壁");
                                                                    line.DispLevel = (int)ret1;
                                                                    break;
                                                                case 21: // 外周
                                                                    line.DataKind = BaseDef.EL_KWALL;
                                                                    var ret2 = XmlInstance.XmlConfig.GetDatumDecimal("表示レベル", "壁");
                                                                    line.DispLevel = (int)ret2;
                                                                    break;
                                                                case 500: //間仕切壁
                                                                    line.DataKind = BaseDef.EL_PARTITION_WALL;
                                                                    var ret3 = XmlInstance.XmlConfig.GetDatumDecimal("表示レベル", "間仕切り壁");
                                                                    line.DispLevel = (int)ret3;
                                                                    break;
                                                                case 510: //構造壁
                                                                    line.DataKind = BaseDef.EL_STRUCTURAL_WALL;
                                                                    var ret4 = XmlInstance.XmlConfig.GetDatumDecimal("表示レベル", "構造壁", 1);
                                                                    line.DispLevel = (int)ret4;
                                                                    break;
                                                            }
                                                                    // This assignment runs after the switch, so the
                                                                    // DataKind set inside the switch has no effect on
                                                                    // the result. Likewise, DispLevel on the next line
                                                                    // overrides the level read from the config.
                                                                    line.DataKind = elem.DataKind;

                                                            // The display level and lineWidth come from the
                                                            // source wall, next to the LineWidth computed from
                                                            // its thickness above.
                                                            line.DispLevel = elem.DispLevel;
                                                            line.lineWidth = elem.lineWidth;

                                                            // Each line is added to MainDB and recorded in
                                                            // addElems, while the group receives a separate
                                                            // copy.
                                                            mainPage.MainDB.AddElement(line);
                                                            addElems.Add(line);
                                                            newGroup.primList.Add(line.CreateCopy()); 
                                                        }

                                                        List<BaseElement> priml = new List<BaseElement>();
                                                        //ラインの交点をチェック
                                                        BaseGeo line2D = new BaseGeo();
                                                        // Each wall part of the source group is compared
                                                        // with each wall line now in newGroup, including the
                                                        // lines just added. Where CheckVector returns 0,
                                                        // GetCrossLine and GetLineLR are called for that
                                                        // pair.
                                                        foreach (var SinglePart in ((BaseGroup)srcElem).primList)
                                                        {//部屋に含まれる部品を全探索
                                                            if (SinglePart.IsWallElement1())
                                                            {//単線
                                                                 var sdline = (SinglePart as BaseLine);
                                                                foreach (var BaseArea in newGroup.primList)
                                                                {//新しい部屋の部品を全探索
                                                                    if (BaseArea.IsWallElement1())
                                                                    {//壁
                                                                        var istdline = (BaseArea as BaseLine);
                                                                        if (line2D.CheckVector(sdline, istdline) == 0)
                                                                        {//交点を求める
                                                                            BasePoint crossPoint = new BasePoint();
                                                                            int retCross = line2D.GetCrossLine(sdline, istdline, ref crossPoint);

                                                                            //点の前後を調べる
                                                                            line2D.GetLineLR(
                                                                                new BasePoint(sdline.X1, sdline.Y1),
                                                                                new BasePoint(sdline.X2, sdline.Y2),
                                                                                new BasePoint(istdline.X1, istdline.Y1), true);
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                    else if (elem.ElemID == BaseDef.FIG_LINES)
                                                    {//多線
                                                        // For a multi-line wall, the whole reshaped outline
                                                        // becomes one closed polyline instead of one line
                                                        // per edge.
                                                        BaseLines baseLines = new BaseLines();
                                                        // baseAreaCopy は新しく決まった部屋のデータの部屋総（エリアデータ）
                                                        foreach (BasePoint geoPoint in baseAreaCopy.PosList)
                                                        {
                                                            baseLines.PosList.Add(
                                                                new BasePoint(
                                                                    geoPoint.X,
                                                                    geoPoint.Y));
                                                        }
                                                        // The first vertex is appended again to close the
                                                        // polyline. A four-point room gives PosNum 5.
                                                        baseLines.PosList.Add(
                                                            new BasePoint(
                                                                baseAreaCopy.PosList[0].X,
                                                                baseAreaCopy.PosList[0].Y));
                                                        // PosNum is set from the list after the closing
                                                        // point is appended, so it counts that repeated
                                                        // first vertex.
                                                        baseLines.PosNum = baseLines.PosList.Count;
                                                        // Like the single-line branch, the polyline is solid
                                                        // and black, and its thickness comes from the source
                                                        // wall's LineWidth.
                                                        baseLines.LineType = LineTypeNo.Solid;
                                                        baseLines.LineColor = (int)COLOR_CODE.COLOR_BLACK;
                                                        //入力部屋データから壁厚を取得（但し部屋は新しく決まった部屋のデータの部屋総（エリアデータ））

                                                        baseLines.LineWidth = DialogManager.GetWallThickVal(elem.LineWidth);
                                                        // This uses the same DataKind-to-wall-kind mapping
                                                        // and config lookups as the single-line branch.
                                                        switch (elem.DataKind)
                                                        {
                                                            case 25: // 壁
                                                                baseLines.DataKind = BaseDef.EL_WALL;
                                                                var ret1 = XmlInstance.XmlConfig.GetDatumDecimal("表示レベル", "壁");
                                                                baseLines.DispLevel = (int)ret1;
                                                                break;
                                                            case 21: // 外周
                                                                baseLines.DataKind = BaseDef.EL_KWALL;
                                                                var ret2 = XmlInstance.XmlConfig.GetDatumDecimal("表示レベル", "壁");
                                                                baseLines.DispLevel = (int)ret2;
                                                                break;
                                                            case 500: //間仕切壁
                                                                baseLines.DataKind = BaseDef.EL_PARTITION_WALL;
                                                                var ret3 = XmlInstance.XmlConfig.GetDatumDecimal("表示レベル", "間仕切り壁");
                                                                baseLines.DispLevel = (int)ret3;
                                                                break;
                                                            case 510: //構造壁
                                                                baseLines.DataKind = BaseDef.EL_STRUCTURAL_WALL;
                                                                var ret4 = XmlInstance.XmlConfig.GetDatumDecimal("表示レベル", "構造壁", 1);
                                                                baseLines.DispLevel = (int)ret4;
                                                                break;
                                                        }
                                                                // This assignment runs after the switch, so the
                                                                // DataKind and DispLevel chosen from the config are
                                                                // always replaced by the source wall's values.
                                                                baseLines.DataKind = elem.DataKind;
                                                        baseLines.DispLevel = elem.DispLevel;
                                                        baseLines.lineWidth = elem.lineWidth;

                                                        // The polyline is added to MainDB and addElems, and
                                                        // a copy goes into the group.
                                                        mainPage.MainDB.AddElement(baseLines);
                                                        addElems.Add(baseLines);
                                                        newGroup.primList.Add(baseLines.CreateCopy());
                                                    }
                                                    // Only the first wall part of the source group is
                                                    // used to build the new walls. The break stops after
                                                    // that one, so one wall set is made per hit room.
                                                    break;
                                                }
                                        }
                                    }
                                    else
                                    {//ノーマルの部品
                                        // The original walls are dropped, because the new walls
                                        // are rebuilt from the reshaped outline above.
                                        if (((BaseGroup)srcElem).primList[j].IsWallElement1())
                                        {//壁は部屋編集により省き、間仕切り壁は残す。
                                        }
                                        else
                                        {
                                            // Parts with FIG_LINE and EL_ROOM, and all other
                                            // non-wall parts, are kept in the same way: the
                                            // original goes into addElems and a copy goes into
                                            // newGroup.
                                            if (((BaseGroup)srcElem).primList[j].ElemID == BaseDef.FIG_LINE &&
                                                ((BaseGroup)srcElem).primList[j].DataKind == BaseDef.EL_ROOM)
                                            { //人字壁
                                                // The original part is kept as it is in addElems,
                                                // while the group receives a copy, so the source
                                                // data stays untouched.
                                                addElems.Add(((BaseGroup)srcElem).primList[j]); // クローンにしないのは元データをそのまま残すため.
                                                newGroup.primList.Add(((BaseGroup)srcElem).primList[j].CreateCopy());
                                            }
                                            else
                                            {//それ以外。
                                                addElems.Add(((BaseGroup)srcElem).primList[j]); // クローンにしないのは元データをそのまま残すため.
                                                newGroup.primList.Add(((BaseGroup)srcElem).primList[j].CreateCopy());

                                            }
                                        }
                                    }
                                }
                                // The old group is deleted before the rebuilt group is added under
                                // the same GroupName, so the two never coexist in the DB.
                                mainPage.MainDB.DelElem((BaseGroup)srcElem);
                                // srcElem can still be read after DelElem, so its GroupName moves
                                // over to the rebuilt group.
                                newGroup.GroupName = ((BaseGroup)srcElem).GroupName;
                                mainPage.MainDB.AddDB(newGroup);
                            }
                            else
                            {//ただの部屋（一重壁部屋等）
                                // A room without a group parent is replaced by its reshaped
                                // outline alone. No walls are rebuilt in this branch.
                                BaseArea baseAreaCopy; // 新しい部屋データの 部屋の総（エリアデータ）
                                try
                                {
                                    // If the conversion throws, the changes made so far are undone
                                    // and the command ends, just as in the group branch.
                                    baseAreaCopy = this.ConvertBaseElem(geoAreaRet[count]);
                                }
                                catch (Exception)
                                {
                                    CalsarixMessageDialog dialog = new CalsarixMessageDialog(
                                            MSG_CMDEND,
                                            MessageBoxButton.OK,
                                            MessageBoxImage.Warning);
                                    dialog.Owner = mainPage;
                                    Nullable<bool> result = dialog.ShowDialog();


                                    BaseCommand.mainPage.FuncUndo();
                                    this.BaseEndCommand();
                                    return;
                                }

                                // The same attribute copy as the group branch, so the replacement
                                // area keeps the original room's kind, number and appearance.
                                baseAreaCopy.DataKind = (item as BaseArea).DataKind;
                                baseAreaCopy.DispLevel = (item as BaseArea).DispLevel;
                                baseAreaCopy.DispName = (item as BaseArea).DispName;
                                baseAreaCopy.ElemID = (item as BaseArea).ElemID;
                                baseAreaCopy.ElemName = (item as BaseArea).ElemName;
                                baseAreaCopy.ElemNo = (item as BaseArea).ElemNo;
                                baseAreaCopy.FillColor = (item as BaseArea).FillColor;
                                baseAreaCopy.FillFlag = (item as BaseArea).FillFlag;
                                baseAreaCopy.FillPercentValue = (item as BaseArea).FillPercentValue;
                                baseAreaCopy.FilPercentMode = (item as BaseArea).FilPercentMode;
                                baseAreaCopy.LineColor = (item as BaseArea).LineColor;
                                baseAreaCopy.LineType = (item as BaseArea).LineType;
                                baseAreaCopy.LineWidth = (item as BaseArea).LineWidth;
                                baseAreaCopy.RotateAngle = (item as BaseArea).RotateAngle;
                                baseAreaCopy.TransParentMode = (item as BaseArea).TransParentMode;
                                baseAreaCopy.WallWidth = (item as BaseArea).WallWidth;
                                baseAreaCopy.widthLine = (item as BaseArea).widthLine;
                                // The new area is added with AddDB and then the original room is
                                // removed with DelElem on mainPageDB.
                                mainPage.MainDB.AddDB(baseAreaCopy);

                                mainPageDB.DelElem(item);
                            }
                            // count advances once for each hit element, so it indexes the result
                            // area that belongs to the next item in hitElemList.
                            count++;
                        }
                        // After every hit room is processed, the room lists are cleared,
                        // CommandCounter returns to 0 and the command ends. Status is set to
                        // false, as it is for a right-click at step 0.
                        this.newElemList1.Clear();
                        this.newElemList2.Clear();
                        this.CommandCounter = 0;
                        this.BaseEndCommand();
                        // The redisplay is called twice in a row.
                        mainPage.ReDispCommand(true, true, true);
                        mainPage.ReDispCommand(true, true, true);
                        this.Status = false;                        
                    }
                }

            }
            // Refreshes the prompt for the step the branches above left the command in. Branches
            // that return early skip this call.
            this.SetStatusMessage(this.CommandCounter);
        }
        /// <summary>
        /// Redraws with the same flags as the right-click handler.
        /// </summary>
        public override void AddElement(Point pos)
        {
            mainPage.ReDispCommand(true, false, true);
        }
        /// <summary>
        /// At step 1 it stretches the rubber-band line to the snapped cursor. At step 2 it redraws
        /// the sweep rectangle. Other steps draw nothing.
        /// </summary>
        public override void BaseMouseMove(Object sender, MouseEventArgs e)
        {
            Point pos = e.GetPosition(mainPageDB.Ink);

            switch (CommandCounter)
            {
                case 1:
                    Coord.FitSnap(ref pos);
                    // The old line is hidden before its points change, then DragDisp draws it in
                    // its new place, so no trace is left behind.
                    tmpLine1.UnDisp();
                    this.tmpLine1.SetPoint(
                       new SnapPoint(this.MouseDownPos.X, this.MouseDownPos.Y),
                       new SnapPoint(pos.X, pos.Y));
                    this.tmpLine1.DragDisp();
                    break;
                case 2:
                    Coord.FitSnap(ref pos);
                    SnapPoint s3 = new SnapPoint(pos.X, pos.Y);
                    // The snapped cursor is stored as the current third point for the preview. The
                    // third click then recomputes it.
                    this.thirdPoint = new Geo2DPoint(s3.X, s3.Y);
                    this.thirdPt = pos;
                    List<Point> points = new List<Point>();
                    points.Clear();
                    // The preview supports only a vertical or horizontal picked edge, compared
                    // exactly after snapping. A diagonal edge shows a dialog once and returns to
                    // the second-point step.
                    if (this.firstPt.X == this.secondPt.X)
                    {
                        points.Add(this.firstPt);
                        points.Add(this.secondPt);
                        // For a vertical edge, the rectangle goes to the cursor's X. Example:
                        // picks at (100,0) and (100,100) with the cursor at (130,60) add (130,100)
                        // and (130,0). This matches the click result when the horizontal offset
                        // wins.
                        points.Add(new Point(this.thirdPt.X, this.secondPt.Y));
                        points.Add(new Point(this.thirdPt.X, this.firstPt.Y));
                    }
                    else if (this.firstPt.Y ==this.secondPt.Y)
                    {
                        points.Add(this.firstPt);
                        points.Add(this.secondPt);
                        // For a horizontal edge, the rectangle goes to the cursor's Y, keeping the
                        // X values of both picks.
                        points.Add(new Point(this.secondPt.X, this.thirdPt.Y));
                        points.Add(new Point(this.firstPt.X, this.thirdPt.Y));
                    }
                    else
                    {
                        CalsarixMessageDialog dialog = new CalsarixMessageDialog(
                        "斜めは未対応です",
                        MessageBoxButton.OK,
                        MessageBoxImage.Warning);
                        dialog.Owner = mainPage;
                        Nullable<bool> result = dialog.ShowDialog();
                        // Going back to step 1 keeps the first pick. The next mouse move stretches
                        // tmpLine1 from MouseDownPos again, and the next click picks a new second
                        // point.
                        this.CommandCounter = 1;
                        mainPage.ReDispCommand(true, false, true);
                        this.MarkPointDisp(this.firstPt);
                        this.SetStatusMessage(this.CommandCounter);
                        return;
                    }
                    //tmpline
                    tmpLine1.UnDisp();
                    // tmpLine1 is hidden without a null check, which relies on step 2 always being
                    // entered after it was created.
                    if (this.tmpLine2 != null)
                    {
                        this.tmpLine2.UnDisp();
                    }
                    if (this.tmpLine3 != null)
                    {
                        this.tmpLine3.UnDisp();
                    }
                    if (this.tmpLine4 != null)
                    {
                        this.tmpLine4.UnDisp();
                    }
                    this.tmpLine1.SetPoint(new SnapPoint(points[0].X, points[0].Y), new SnapPoint(points[1].X, points[1].Y));
                    this.tmpLine1.DragDisp();

                    // The preview walls use the partition-wall thickness from the config,
                    // converted by GetWallThickVal.
                    int wallThick = (int)XmlInstance.XmlConfig.GetDatumDecimal("WALL", "WallThickTypePartitionWall");
                    wallThick = DialogManager.GetWallThickVal(wallThick);
                    this.tmpLine2.SetPoint(new SnapPoint(points[1].X, points[1].Y), new SnapPoint(points[2].X, points[2].Y));
                    this.tmpLine2.lineWidth = wallThick; // 内壁
                    // The three preview walls are marked as structural walls, with the
                    // partition-wall thickness read above. tmpLine1, the picked edge, keeps its
                    // default look.
                    this.tmpLine2.DataKind = BaseDef.EL_STRUCTURAL_WALL;
                    this.tmpLine2.DragDisp();
                    
                    this.tmpLine3.SetPoint(new SnapPoint(points[2].X, points[2].Y), new SnapPoint(points[3].X, points[3].Y));
                    this.tmpLine3.lineWidth = wallThick; // 内壁
                    this.tmpLine3.DataKind = BaseDef.EL_STRUCTURAL_WALL;
                    this.tmpLine3.DragDisp();

                    this.tmpLine4.SetPoint(new SnapPoint(points[3].X, points[3].Y), new SnapPoint(points[0].X, points[0].Y));
                    this.tmpLine4.lineWidth = wallThick; // 内壁
                    this.tmpLine4.DataKind = BaseDef.EL_STRUCTURAL_WALL;
                    this.tmpLine4.DragDisp();

                    break;

                case 0:
                    break;

                default:
                    Coord.FitSnap(ref pos);
                    break;
            }
        }

        /// <summary>
        /// At step 0 it ends the command by clearing Status. At a later step it moves back one
        /// step.
        /// </summary>
        public override void BaseMouseRightButtonDown(Object sender, MouseButtonEventArgs e)
        {
            if (CommandCounter == 0)
            {
                // No preview exists at step 0, so nothing has to be hidden.
                Status = false;
                return;
            }

            // A right-click steps back one stage and hides all preview lines. At step 0 it ends
            // the command instead.
            CommandCounter -= 1;
            if (this.tmpLine1 != null)
            {
                this.tmpLine1.UnDisp();
            }
            if (this.tmpLine2 != null)
            {
                this.tmpLine2.UnDisp();
            }
            if (this.tmpLine3 != null)
            {
                this.tmpLine3.UnDisp();
            }
            if (this.tmpLine4 != null)
            {
                this.tmpLine4.UnDisp();
            }
            // The redraw clears the hidden previews and any point marks from the screen.
            mainPage.ReDispCommand(true, false, true);

            // Back at step 1, only the first-point mark is redrawn.
            if (this.CommandCounter == 1)
            {
                // Stepping back leaves secondPt and the room lists as they were. The next click at
                // the re-entered step clears and refills them.
                this.MarkPointDisp(this.firstPt);
            }
            SetStatusMessage(CommandCounter);
        }

        /// <summary>
        /// Appends the end points of a single line (ElemID 1) or every vertex of a double line
        /// (ElemID 6) to addList. Other element IDs add nothing, and addList is never cleared here.
        /// </summary>
        protected void GetElementPoint(BaseElement elem, ref List<BasePoint> addList)
        {
            BaseGeo baseGeo = new BaseGeo();
            int elemID = elem.ElemID;
            switch (elemID)
            {
                case 1: // single line
                    BasePoint singlePoint1 = new BasePoint(((BaseLine)elem).X1, ((BaseLine)elem).Y1);
                    BasePoint singlePoint2 = new BasePoint(((BaseLine)elem).X2, ((BaseLine)elem).Y2);
                    // A zero-length single line contributes no points.
                    if (Coord.SamaPont(singlePoint1, singlePoint2) == false)
                    { // 同一でない場合
                        addList.Add(singlePoint1);
                        addList.Add(singlePoint2);
                    }

                    break;
                case 6: // double line
                    BaseLines baseLines = (BaseLines)elem;
                    for (int i = 0; i < baseLines.PosList.Count; i++)
                    {
                        addList.Add(baseLines.PosList[i]);
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Returns the points of a wall between the spots nearest to pos1 and pos2, in order along
        /// the wall. Example for a double line through (0,0), (100,0), (100,100): if minPoint is
        /// (50,0) on segment 0 and maxPoint is (100,60) on segment 1, the result is (50,0),
        /// (100,0), (100,60).
        /// </summary>
        protected List<BasePoint> MakeWallPointList(BaseElement elem, Point pos1, Point pos2)
        {
            BaseGeo baseGeo = new BaseGeo();
            List<BasePoint> retList = new List<BasePoint>();

            BasePoint minPoint = SearchNearPoint(
                elem,
                new DispPoint(pos1.X, pos1.Y));
            BasePoint maxPoint = SearchNearPoint(
                elem,
                new DispPoint(pos2.X, pos2.Y));

            int elemID = elem.ElemID;
            switch (elemID)
            {
                case 1: // single line
                    // For a single line, the two nearest points are ordered by their distance from
                    // the line's first end (X1,Y1).
                    ReplacePoint(
                        new BasePoint(((BaseLine)elem).X1, ((BaseLine)elem).Y1), 
                        ref minPoint, 
                        ref maxPoint);
                    retList.Add(minPoint);
                    retList.Add(maxPoint);
                    break;
                case 6:  // double line
                    BaseLines dblLine = (BaseLines)elem;
                    int smallCount = 0;
                    // The scan finds the first segment that holds minPoint. A value of Count−1
                    // means none was found, and an empty list is then returned.
                    for (; smallCount < dblLine.PosList.Count - 1; smallCount++)
                    {
                        if (baseGeo.GetLineLR2(
                            dblLine.PosList[smallCount],
                            dblLine.PosList[smallCount + 1],
                            minPoint) == 0)
                        {
                            break;
                        }
                    }
                    // The last segment starts at index Count−2. The backward scan finds the last
                    // segment that holds maxPoint.
                    int bigCount = (dblLine.PosList.Count - 2); // 要素の導出ならば、要素数変数より 1 減らした数.
                    for (; bigCount >= 0; bigCount--)
                    {
                        if (baseGeo.GetLineLR2(
                            dblLine.PosList[bigCount],
                            dblLine.PosList[bigCount + 1],
                            maxPoint) == 0)
                        {
                            break;
                        }
                    }

                    // If either scan found no segment, retList stays empty and is returned that
                    // way.
                    if (smallCount < dblLine.PosList.Count - 1
                        && bigCount >= 0)
                    {
                        if (smallCount == bigCount)
                        //最近点が１つの線分上にある場合
                        {
                            // Orders the two points by distance from the segment start, so that
                            // min comes first along the wall.
                            ReplacePoint(dblLine.PosList[smallCount], ref minPoint, ref maxPoint);
                            retList.Add(minPoint);
                            retList.Add(maxPoint);
                        }
                        else
                        //最近点が複数の線分上にある場合
                        {
                            //minとmaxの入れ替え
                            if (smallCount > bigCount)
                            {
                                int temp = smallCount;
                                smallCount = bigCount;
                                bigCount = temp;
                                BasePoint temp1 = minPoint;
                                minPoint = maxPoint;
                                maxPoint = temp1;
                            }
                            retList.Add(minPoint);
                            for (int i = smallCount + 1; i <= bigCount; i++)
                            {
                                // This avoids a duplicate vertex when minPoint sits exactly on the
                                // next corner.
                                if (i == (smallCount + 1) && Coord.SamaPont(minPoint, dblLine.PosList[i]))
                                {//同じ座標は入れない
                                }
                                else
                                {
                                    retList.Add(dblLine.PosList[i]);
                                }
                            }
                            // maxPoint is added only when it differs from the last vertex already
                            // added.
                            if (Coord.SamaPont(dblLine.PosList[bigCount], maxPoint) == false)
                            {
                                retList.Add(maxPoint);
                            }
                        }
                    }
                    break;
                default:
                    break;
            }

            return retList;
        }
        /// <summary>
        /// Swaps posS and posE when posS is farther from pos1, so that afterwards posS is the
        /// nearer one. Example: pos1 (0,0), posS (80,0), posE (20,0) gives distances 80 and 20, so
        /// the two are swapped.
        /// </summary>
        protected void ReplacePoint(BasePoint pos1, ref BasePoint posS, ref BasePoint posE)
        {
            double distan1 = Coord.GetLength(pos1, posS);
            double distan2 = Coord.GetLength(pos1, posE);

            // Equal distances keep the original order.
            if (distan1 > distan2)
            {
                BasePoint temp = posS;
                posS = posE;
                posE = temp;
            }
        }

        /// <summary>
        /// Returns the index of the wall nearest to pos. An empty list, or no single or double
        /// lines, returns 0, which is indistinguishable from a hit on the first wall.
        /// </summary>
        protected int SearchNearWall(List<BaseElement> list, DispPoint pos)
        {
            // Only a strictly shorter distance replaces the best one, so on ties the earlier wall
            // in the list keeps the index.
            double MinLength = double.MaxValue;
            int lastCount = 0;

            for (int i = 0; i < list.Count; i++)
            {
                int elemID = list[i].ElemID;
                switch (elemID)
                {
                    case 1: // single line
                        BaseLine singleLine = (BaseLine)list[i];
                        BasePoint singlePoint = Coord.GetNearPoint(
                            new BasePoint(singleLine.X1, singleLine.Y1),
                            new BasePoint(singleLine.X2, singleLine.Y2),
                            pos);
                        double len = Coord.GetLength(pos, singlePoint);
                        if (len < MinLength)
                        {
                            MinLength = len;
                            lastCount = i;
                        }
                        break;
                    case 6: // double line
                        BaseLines linesline = (BaseLines)list[i];
                        BasePoint nearPoint = new BasePoint(0, 0);
                        // Each consecutive pair of vertices is tested as one segment. A double
                        // line with fewer than two points is never tested.
                        for (int j = 0; j < linesline.PosList.Count - 1; j++)
                        {
                            nearPoint = Coord.GetNearPoint(
                                linesline.PosList[j],
                                linesline.PosList[j + 1],
                                pos);
                            double lengthmove = Coord.GetLength(pos, nearPoint);
                            if (lengthmove < MinLength)
                            {
                                MinLength = lengthmove;
                                lastCount = i;
                            }
                        }
                        break;
                }
            }

            return lastCount;
        }


        /// <summary>
        /// Returns the point on the wall nearest to pos. For a double line, the nearest point over
        /// all its segments wins, and on ties the first segment wins.
        /// </summary>
        protected BasePoint SearchNearPoint(
            BaseElement elem,
            BasePoint pos)
        {
            // When the element is neither a single nor a double line, (0,0) is returned.
            BasePoint Minpoint = new BasePoint(0, 0);

            int elemID = elem.ElemID;
            switch (elemID)
            {
                case 1: // single line
                    BaseLine singleLine = (BaseLine)elem;
                    Minpoint = Coord.GetNearPoint(
                        new BasePoint(singleLine.X1, singleLine.Y1),
                        new BasePoint(singleLine.X2, singleLine.Y2),
                        pos);
                    break;
                case 6: // double line
                    BaseLines linesline = (BaseLines)elem;
                    BasePoint nearPoint = new BasePoint(0, 0);
                    double MinLength = double.MaxValue;
                    for (int i = 0; i < linesline.PosList.Count - 1; i++)
                    {
                        nearPoint = Coord.GetNearPoint(linesline.PosList[i], linesline.PosList[i + 1], pos);
                        double length = Coord.GetLength(pos, nearPoint);
                        if (length < MinLength)
                        {
                            MinLength = length;
                            Minpoint = nearPoint;
                        }
                    }
                    break;
            }
            return Minpoint;
        }
        /// <summary>
        /// The check list is rebuilt on every call. Each entry is compared with the element's
        /// ElemID.
        /// </summary>
        private bool CheckElem(BaseElement elem) 
        {
            // This returns true only for tile and group element IDs.
            List<int> checkList = new List<int>
            {
            (int)BaseElementID.ELEMID_TILE,
            BaseDef.FIG_GROUP,
            };

            bool retBool = false;
            foreach (int i in checkList)
            {
                if (i == elem.ElemID)
                {
                    retBool = true;
                }
            }
            return retBool;
        }

         /// <summary>
         /// Copies the room's vertices in order into a Geo2DArea and uses DispName as the area's
         /// element name. That name is what carries the room's identity through the geometry
         /// operations.
         /// </summary>
         public  Geo2DArea ConvertGeoElem(BaseArea area)
        {
            List<Geo2DPoint> list = new List<Geo2DPoint>();
            for (int i = 0; i < area.PosList.Count; i++)
            { // 部屋の総(エリアデータ)の部屋各点を Geo2DPoint にして list に追加する
                list.Add(new Geo2DPoint(area.PosList[i].X, area.PosList[i].Y));
            }
            for (int i = 0; i < list.Count; i++)
            {
                int j = (i + 1) % list.Count;
            }
            Geo2DArea geoArea = new Geo2DArea(list);
            geoArea.SetElemName(area.DispName);

            return geoArea;
        }
        /// <summary>
        /// The BaseArea it builds has only vertices and a display name, with every other attribute
        /// left at its default. This is why callers copy the original room's attributes onto the
        /// result.
        /// </summary>
        public  BaseArea ConvertBaseElem(Geo2DArea area)
        {
            List<Geo2DPoint> ar2 = area.GetVertexes();
            BaseArea baselineData = new BaseArea();
            for (int i = 0; i < ar2.Count; i++)
            {
                baselineData.PosList.Add(new BasePoint(ar2[i].GetX(), ar2[i].GetY()));
            }
            // Carries the room name through, so that SetOrgData can match by DispName.
            baselineData.DispName = area.GetElemName();

            return baselineData;
        }
        /// <summary>
        /// Every item in elemList must be a BaseArea, or the foreach cast throws. When names
        /// repeat, the last match wins.
        /// </summary>
        public  void SetOrgData(List<BaseElement> elemList, ref BaseArea bArea)
        {
            foreach (BaseArea item in elemList)
            {
                // Only rooms whose name matches bArea exactly are copied, with an ordinal string
                // comparison.
                if (item.DispName.CompareTo(bArea.DispName) == 0)
                {
                    // Each matching room overwrites the same fields of bArea. DispName is set to
                    // the value it already matched.
                    bArea.DataKind = item.DataKind;
                    bArea.DispLevel = item.DispLevel;
                    bArea.DispName = item.DispName;
                    bArea.ElemID = item.ElemID;
                    bArea.ElemName = item.ElemName;
                    bArea.ElemNo = item.ElemNo;
                    bArea.FillColor = item.FillColor;
                    bArea.FillFlag = item.FillFlag;
                    bArea.FillPercentValue = item.FillPercentValue;
                    bArea.FilPercentMode = item.FilPercentMode;
                    bArea.LineColor = item.LineColor;
                    bArea.LineType = item.LineType;
                    bArea.LineWidth = item.LineWidth;
                    bArea.RotateAngle = item.RotateAngle;
                    bArea.TransParentMode = item.TransParentMode;
                    bArea.WallWidth = item.WallWidth;
                    bArea.widthLine = item.widthLine;
                }
            }
        }
    }
}
