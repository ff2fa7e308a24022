/*
 * Places an entrance label as a fixed-string element centred in a rectangle. The constructor
 * passes neutral defaults for the string settings to the base class, then sets the fixed string,
 * orientation mode, optional element kind and background transparency itself. AddFixStringElement
 * picks a long and a short label from the configured entrance type and language. It can widen the
 * rectangle to the combined bounds of every element of one kind, and it chooses horizontal or
 * vertical text. It falls back to the short label when the long one does not fit, then centres the
 * string on the rectangle and adds it to db.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Briveto.Lib.XmlProfile;
using Briveto.Madori.Common;
using Briveto.Madori.DB;


namespace Briveto.Madori.Framework.Command
{
    /// <summary>
    /// 玄関
    /// </summary>
    public class BaseCommandDatAddFixStringEntrance : BaseCommandDatAddFixString
    {
        /// <summary>
        /// The base constructor receives "", 0, 1 and -1 for the last four settings, and the body
        /// then overwrites them with this command's fix, stringAspect, rectAreaID and
        /// backTransPerent.
        /// </summary>
        public BaseCommandDatAddFixStringEntrance(MainPage page, string cmdName, string datPath, int datAspect = 1, bool wall = false, bool repeat = true,
                                                     string fontName = "", string colorName = "", string colorKey = "", bool lineColor = false, bool lineBold = true, string fix = "", int stringAspect = 0,
                                                     int backTransPerent = 1, int rectAreaID = -1)
            : base(page, cmdName, datPath, datAspect, wall, repeat, fontName, colorName, colorKey, lineColor, lineBold, "", 0, 1, -1)
        {
            this.FixString = fix;
            this.stringAspectMode = stringAspect;
            this.rectAreaElemKindID = rectAreaID;
            this.BackTransPerent = backTransPerent;
        }

        /// <summary>
        /// 玄関達磨の配置
        /// </summary>
        /// <param name="pos1"></param>
        /// <param name="pos3"></param>
        /// <param name="pos"></param>
        /// <param name="db"></param>
        protected override void AddFixStringElement(Point pos1, Point pos3, Point pos, ElemDB db)
        {
            /// 固定文字未入力時は達磨配置せず終了
            if (this.FixString == "")
            {
                // An empty FixString only switches placement off. When it is set, the text
                // actually placed comes from the configuration below and replaces FixString.
                return;
            }

            int iGenkanType = (int)XmlInstance.XmlConfig.GetDatumDecimal("STRINGPLACETYPE", "GenkanType");
            int iLang = (int)XmlInstance.XmlConfig.GetDatumDecimal("FixdString", "DefaultLanguageIndex");
            string strFix1 = "";
            string strFix2 = "";
            // Labels exist only for language indexes 0 and 1 with GenkanType 0 to 3. Any other
            // combination leaves both strings empty. strFix1 is the preferred label and strFix2
            // the fallback used when strFix1 does not fit the rectangle.
            if (iLang == 0 || iLang == 1)
            {
                switch (iGenkanType)
                {
                    case 0:
                        strFix1 = iLang == 0 ? "玄" : "Ent.";
                        strFix2 = iLang == 0 ? "玄" : "Ent.";
                        break;
                    case 1:
                        strFix1 = iLang == 0 ? "玄関" : "Ent.";
                        strFix2 = iLang == 0 ? "玄" : "Ent.";
                        break;
                    case 2:
                        strFix1 = iLang == 0 ? "玄関" : "Entrance";
                        strFix2 = iLang == 0 ? "玄" : "Ent.";
                        break;
                    case 3:
                        strFix1 = iLang == 0 ? "" : "";
                        strFix2 = iLang == 0 ? "" : "";
                        break;
                }
            }

            // With -1 the caller's pos1 and pos3 are used unchanged. Otherwise they become the
            // union of all matching elements' areas: rectangles (0,0)-(10,5) and (8,-2)-(20,4)
            // give pos1 (0,-2) and pos3 (20,5). If no element matches, the rectangle is not
            // changed.
            if (rectAreaElemKindID != -1)
            {
                List<BaseElement> listElem = this.WorkDB.GetElemToDataKind(rectAreaElemKindID, false, false, false);

                if (listElem.Count > 0)
                {
                    double curX1, curY1;
                    curX1 = curY1 = double.MaxValue;
                    double curX2, curY2;
                    curX2 = curY2 = double.MinValue;
                    foreach (BaseElement baseElem in listElem)
                    {
                        double bX1, bY1, bX2, bY2;
                        baseElem.GetRectArea(out bX1, out bY1, out bX2, out bY2, true);
                        if (bX1 < curX1) curX1 = bX1;
                        if (bY1 < curY1) curY1 = bY1;
                        if (bX2 > curX2) curX2 = bX2;
                        if (bY2 > curY2) curY2 = bY2;
                    }
                    pos1 = new Point(curX1, curY1);
                    pos3 = new Point(curX2, curY2);
                }
            }

            //文字の配置を横置き(0)縦置き(1)どちらするかの判断
            int iFlag = 0;
            // Mode 0 chooses by shape, going vertical when the rectangle is narrower than it is
            // tall: 300 wide by 900 tall gives 300 < 900, so iFlag is 1. Mode 1 forces horizontal
            // and mode 2 forces vertical; any other mode stays horizontal.
            switch (this.stringAspectMode)
            {
                case 0:
                    double numerator = GetLength(new Point(pos1.X, pos1.Y), new Point(pos3.X, pos1.Y));
                    double denominator = GetLength(new Point(pos1.X, pos1.Y), new Point(pos1.X, pos3.Y));
                    if (numerator < denominator)
                    {
                        iFlag = 1;
                    }//画面座標なのでYの方向が+
                    break;
                case 1:
                    iFlag = 0;
                    break;
                case 2:
                    iFlag = 1;
                    break;
            }
            // Language index 1 overrides the mode above and places the label horizontally.
            if (iLang == 1) iFlag = 0;

            double curW = Math.Abs(pos1.X - pos3.X);
            double curH = Math.Abs(pos1.Y - pos3.Y);
            double reqW = 0;
            double reqH = 0;
            // GetStringArea fills reqW and reqH for the label in the chosen orientation. FixString
            // is reassigned so that SetStringElement uses the chosen label.
            GetStringArea(strFix1, iFlag, ref reqW, ref reqH);
            FixString = strFix1;

            // Only the extent along the reading direction is tested: height for vertical text,
            // width for horizontal text. If the short label is too large as well, it is still
            // placed.
            if (iFlag == 1)
            {
                if (reqH > curH)
                {
                    GetStringArea(strFix2, iFlag, ref reqW, ref reqH);
                    this.FixString = strFix2;
                }
            }
            else
            {
                if (reqW > curW)
                {
                    GetStringArea(strFix2, iFlag, ref reqW, ref reqH);
                    this.FixString = strFix2;
                }
            }

            //１文字の時は横指定にする(何もしない)
            if (FixString.Length == 1) iFlag = 0;

            Point tmpPos = new Point();

            //文字の配置
            if (iFlag == 0)
            {
                // This start point is only provisional, since the centre-matching move below
                // shifts the finished element onto the rectangle's centre.
                tmpPos.X = (pos1.X + pos3.X) / 2 - reqW / 2;
                tmpPos.Y = (pos1.Y + pos3.Y) / 2 + reqH / 2;
            }
            else
            {
                tmpPos.X = (pos1.X + pos3.X) / 2 - reqW / 2;
                tmpPos.Y = (pos1.Y + pos3.Y) / 2 - reqH / 2;
            }

            // 文液顔の配置を行う
            BaseString tmpString = this.SetStringElement(tmpPos, FixString, iFlag, reqW, reqH);
            tmpString.BackTransPerent = this.BackTransPerent;
            DispPoint dp1 = new DispPoint(pos1.X, pos1.Y);
            DispPoint dp3 = new DispPoint(pos3.X, pos3.Y);
            Coord.ConvToDisplayLength(dp1.X);
            Coord.ConvToDisplayLength(dp1.Y);
            Coord.ConvToDisplayLength(dp3.X);
            Coord.ConvToDisplayLength(dp3.Y);

            // The rectangle's four corners go in order, so GetGravityCenter returns its centre.
            List<BasePoint> strRectPosList = new List<BasePoint>();
            strRectPosList.Add(new BasePoint(dp1.X, dp1.Y));
            strRectPosList.Add(new BasePoint(dp1.X, dp3.Y));
            strRectPosList.Add(new BasePoint(dp3.X, dp3.Y));
            strRectPosList.Add(new BasePoint(dp3.X, dp1.Y));

            BasePoint strRectCenterPos = new BasePoint(0.0, 0.0);
            BaseGeo.GetGravityCenter(strRectPosList, ref strRectCenterPos, 0);

            BasePoint strPosCenterPos = new BasePoint(0.0, 0.0);
            BaseGeo.GetGravityCenter(tmpString.StrPosList, ref strPosCenterPos, 0);

            // The offset is the rectangle centre minus the string's own centre. Y is negated
            // before conversion, so Move receives it in the opposite vertical sense to the centre
            // points.
            double offsetX = strRectCenterPos.X - strPosCenterPos.X;
            double offsetY = strRectCenterPos.Y - strPosCenterPos.Y;

            offsetX = Coord.ConvToDisplayLength(offsetX);
            offsetY = Coord.ConvToDisplayLength(offsetY * -1);

            tmpString.Move(offsetX, offsetY);


            // The element is added only after its text, transparency and final position are set.
            db.AddDB(tmpString);

        }

    }
}
