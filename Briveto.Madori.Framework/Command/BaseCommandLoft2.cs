/*
 * Implements a polygon loft command. The outline is taken from the temporary segments
 * (tmpLineList) that the base area command collects while points are clicked. AddElement turns
 * those segments into a solid area, then clips each diagonal of the area's bounding box against
 * the polygon with BaseMath.MfCutLineByArea2. Each resulting piece is stored as a dashed line. The
 * area and all pieces go into one named GRP_LOFT group, which is added to the DB after an undo
 * entry, and then the page is redrawn. The public lineWidth is applied to every element created.
 */
using Briveto.Madori.Common;
using Briveto.Madori.DB;
using System;
using System.Windows;

namespace Briveto.Madori.Framework.Command
{
    /// <summary>
    /// AreaBaxeクラスを継承している事に意味はないが、継承しない場合は直線を引く際にStatusプロパティがfalseになりDBにAddされない
    /// </summary>
    public class BaseCommandLoft2 : BaseCommandArea
    {
        BaseLine line1 = null;
        BaseLine line2 = null;
        /// <summary>
        /// Width given to the area and to every diagonal piece; the constructor sets it to 1.
        /// </summary>
        public int lineWidth;

        /// <summary>
        /// Unlike the rectangle loft, the command name comes from the caller.
        /// </summary>
        public BaseCommandLoft2(MainPage page, string cmdName)
            : base(page, cmdName)
        {
            this.CommandMode = CommandType.AREA_LOFT2;
            lineWidth = 1;
        }

        public override void BaseEndCommand()
        {
            base.BaseEndCommand();
            // Null checks are needed because these fields start as null.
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
            // Step 0 asks for the start point, step 1 for the next point, and from step 2 the
            // prompt also mentions double-click to finish; any other value shows the placeholder
            // text. Non-zero steps add the right-click hint.
            switch (cnt)
            {
                case 0:
                    message = "ロフト2(多角形)：始点を指示してください(右クリックで操作終了)";
                    break;
                case 1:
                    message = "ロフト2(多角形)：次の点を指示してください";
                    break;
                case 2:
                    message = "ロフト2(多角形)：次の点を指示してください(ダブルクリックで確定)";
                    break;
                default:
                    message = "ロフト2(多角形)：???" + cnt.ToString();
                    break;
            }

            if (cnt != 0)
            {
                message = message + "(右クリックでやり直し)";
            }

            mainPage.SetStatusBarMessage(message);

            // Passes true while a point sequence is under way (cnt non-zero) and false at step 0.
            SetScrollbarStatus(!(cnt == 0));
        }

        /// <summary>
        /// ロフト2(多角形)を登録する
        /// </summary>        
        public override void AddElement(Point pos)
        {
            BaseArea area = new BaseArea();
            // Takes the start of the first segment and then the end of every segment, so n
            // segments give n+1 vertices; segments A→B, B→C, C→A give A,B,C,A. Each temporary
            // segment is also hidden.
            for (int i = 0; i < tmpLineList.Count; i++)
            {
                tmpLineList[i].UnDisp();
                if (i == 0)
                {
                    area.PosList.Add(new BasePoint(tmpLineList[i].X1, tmpLineList[i].Y1));
                }
                area.PosList.Add(new BasePoint(tmpLineList[i].X2, tmpLineList[i].Y2));
            }
            area.PosNum = area.PosList.Count;
            area.LineType = LineTypeNo.Solid;
            area.LineColor = 0;
            area.LineWidth = lineWidth;
            area.DataKind = BaseDef.EL_LOFT;
            area.DispLevel = BaseDefine.DISPLEVEL_NORMAL;
            mainPageDB.AddElement(area);

            // point1 and point2 are opposite corners of the area's bounding box, and cross1 and
            // cross2 are the other two corners.
            BasePoints rect = area.GetRectArea();
            BaseGeo geo = new BaseGeo();
            BasePoint p1 = new BasePoint(rect.point1.X, rect.point1.Y);
            BasePoint p2 = new BasePoint(rect.point2.X, rect.point2.Y);
            BasePoint cross1 = new BasePoint(rect.point2.X, rect.point1.Y);
            BasePoint cross2 = new BasePoint(rect.point1.X, rect.point2.Y);
            System.Collections.Generic.List<BasePoint> crossList1 = new System.Collections.Generic.List<BasePoint>();
            System.Collections.Generic.List<BasePoint> crossList2 = new System.Collections.Generic.List<BasePoint>();
            int kazu1 = 0;
            int kazu2 = 0;

            geo.GetCrossAreaLine(0, area.PosList, p1, p2, ref crossList1, ref kazu1);
            geo.GetCrossAreaLine(0, area.PosList, cross1, cross2, ref crossList2, ref kazu2);

            //線分を外形位置情報ディスプレイスト
            BaseGroup group = new BaseGroup();
            group.primList.Add(area);

            #region 対角線1を登録

            // Both buffers start with the diagonal as x1,y1,x2,y2; after the cut, b_XS is read
            // four doubles per piece, so the 1024 slots hold at most 256 pieces.
            double[] b_XA = new double[1024];
            double[] b_XS = new double[1024];

            b_XS[0] = b_XA[0] = rect.point1.X;
            b_XS[1] = b_XA[1] = rect.point1.Y;
            b_XS[2] = b_XA[2] = rect.point2.X;
            b_XS[3] = b_XA[3] = rect.point2.Y;

            // Copies the polygon vertices into an n×2 array of X and Y, the form MfCutLineByArea2
            // takes.
            double[,] areaPos = new double[area.PosList.Count, 2];
            for (int i = 0; i < area.PosList.Count; i++)
            {
                areaPos[i, 0] = area.PosList[i].X;
                areaPos[i, 1] = area.PosList[i].Y;
            }

            BaseMath math = new BaseMath();
            double gosa = 0;

            // The tolerance is set to Coord.scale * 3.0 only around the cut; the value returned by
            // that call is passed back to MfSetGosa right after.
            gosa = math.MfSetGosa(Coord.scale * 3.0);
            int DmyHeya1 = math.MfCutLineByArea2(0, ref b_XA, area.PosList.Count, areaPos, ref b_XS, 1);
            math.MfSetGosa(gosa);

            // A negative result adds no pieces. Otherwise the result is the index of the last
            // piece, so 1 means two pieces, read from b_XS[0..3] and b_XS[4..7].
            if (DmyHeya1 >= 0)
            {
                for (int j = 0; j <= DmyHeya1; j++)
                {
                    BaseLine line1 = null;
                    UnitPoint up1 = new UnitPoint(b_XS[j * 4], b_XS[j * 4 + 1]);
                    UnitPoint up2 = new UnitPoint(b_XS[j * 4 + 2], b_XS[j * 4 + 3]);
                    line1 = new BaseLine(up1.X, up1.Y, up2.X, up2.Y);
                    line1.LineType = LineTypeNo.Dash;
                    line1.LineColor = 0;
                    line1.LineWidth = lineWidth;
                    line1.DataKind = BaseDef.EL_LOFT;
                    line1.DispLevel = BaseDefine.DISPLEVEL_NORMAL;
                    mainPageDB.AddElement(line1);

                    //線分を外形位置情報ディスプレイスト
                    if (line1 != null)
                    {
                        group.primList.Add(line1);
                    }

                }
            }
            #endregion 

            #region 対角線2を登録
            // The second diagonal runs between the other corners, (x1,y2) to (x2,y1), and is cut
            // with the same polygon and the same tolerance handling.
            b_XS[0] = b_XA[0] = rect.point1.X;
            b_XS[1] = b_XA[1] = rect.point2.Y;
            b_XS[2] = b_XA[2] = rect.point2.X;
            b_XS[3] = b_XA[3] = rect.point1.Y;

            gosa = math.MfSetGosa(Coord.scale * 3.0);
            int DmyHeya2 = math.MfCutLineByArea2(0, ref b_XA, area.PosList.Count, areaPos, ref b_XS, 1);
            math.MfSetGosa(gosa);

            if (DmyHeya2 >= 0)
            {
                for (int j = 0; j <= DmyHeya2; j++)
                {
                    BaseLine line2 = null;
                    UnitPoint up1 = new UnitPoint(b_XS[j * 4], b_XS[j * 4 + 1]);
                    UnitPoint up2 = new UnitPoint(b_XS[j * 4 + 2], b_XS[j * 4 + 3]);
                    line2 = new BaseLine(up1.X, up1.Y, up2.X, up2.Y);
                    line2.LineType = LineTypeNo.Dash;
                    line2.LineColor = 0;
                    line2.LineWidth = lineWidth;
                    line2.DataKind = BaseDef.EL_LOFT;
                    line2.DispLevel = BaseDefine.DISPLEVEL_NORMAL;
                    mainPageDB.AddElement(line2);

                    //線分を外形位置情報ディスプレイスト
                    if (line2 != null)
                    {
                        group.primList.Add(line2);
                    }

                }
            }
            #endregion

            // The group holds the area followed by the pieces of diagonal 1 and then diagonal 2.
            group.DataKind = BaseDef.GRP_LOFT;
            group.GroupName = "室内:ロフト2(多角形)";

            //メイングループにセット
            mainPage.AddUndoStack(mainPageDB, true);
            mainPageDB.AddDB(group);
            mainPage.ReDispCommand(true, false, true);
        }
    }
}
