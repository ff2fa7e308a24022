/*
 * Creates a rectangular room, storage or floor area from the mouse-down point and the release
 * point. The filled area is coloured from the selected room colour tab. Except for floor images,
 * the area is grouped with four wall lines whose kind, width and display level come from the wall
 * mode and configuration. Storage rectangles also get a centred label whose wording, orientation
 * and long or short form depend on language settings and the rectangle's size. SetStatusMessage,
 * which the constructor calls, fills roomName, and AddElement later uses it as the group name.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Briveto.Madori.Common;
using Briveto.Madori.DB;
using Briveto.Lib.XmlProfile;
using Briveto.Lib.CustomContorl;

namespace Briveto.Madori.Framework.Command
{
    /// <summary>
    /// 壁・要素の作成基底クラス(長方形)
    /// </summary>
    public class BaseCommandWallRect : BaseCommandRectArea
    {
        /// <summary>
        /// This is the kind of rectangle being drawn, which selects colour keys, display level,
        /// wall handling and label text.
        /// </summary>
        private CommandType ElementMode { get; set; }
        /// <summary>
        /// A value of 0 selects partition-wall settings; any other value selects structural-wall
        /// settings in AddElement.
        /// </summary>
        private int wallMode;
        /// <summary>
        /// SetStatusMessage fills this, and AddElement uses it as the room group name.
        /// </summary>
        private string roomName = "";

        public BaseCommandWallRect(MainPage page, CommandType mode, int wallmode)
            : base(page, "BaseCommandWallRect")
        {
            this.CommandMode = CommandType.Wall_Rect;
            this.wallMode = wallmode;
            this.ElementMode = mode;
            // This call sets roomName right away, so AddElement has a group name even if the
            // status is never refreshed.
            this.SetStatusMessage(this.CommandCounter);
        }

        public override void BaseEndCommand()
        {
            base.BaseEndCommand();
            // After the base cleanup, the room palette's command number is reset to 0.
            PaletteManager.RoomPalette.CmdNo = 0;
        }

        public override void SetStatusMessage(int cnt)
        {
            string strText = "";

            // For an ElementMode not listed here, roomName keeps its previous value, which starts
            // as "".
            switch (this.ElementMode)
            {
                case Common.CommandType.Room_Rect:
                    this.roomName = "Rooms:部屋作成(四角形)";
                    break;
                case Common.CommandType.Room_StorageA1:
                case Common.CommandType.Room_StorageB1:
                case Common.CommandType.Room_StorageA2:
                case Common.CommandType.Room_StorageB2:
                    this.roomName = "Rooms:収納(四角形)";
                    break;
                case Common.CommandType.Room_FloorImage_Rect:
                    this.roomName = "Rooms:床(四角形)";
                    break;
            }

            // cnt 0 asks for the placement point and 1 or 2 ask for the opposite corner. Any other
            // count shows "???" and the number.
            switch (cnt)
            {
                case 0:
                    strText = roomName + "：配置点を指示してください(右クリックで操作終了)";
                    break;
                case 1:
                case 2:
                    strText = roomName + "：対角点を指示してください";
                    break;
                default:
                    strText = roomName + "：???" + cnt;
                    break;
            }

            // The redo hint appears only after the first corner has been given.
            if (cnt != 0)
            {
                strText += "(右クリックでやり直し)";
            }
            BaseCommand.mainPage.SetStatusBarMessage(strText);

            // Scrolling is allowed only before the first corner.
            this.SetScrollbarStatus(cnt == 0);
        }

        public override void AddElement(Point pos)
        {
            // Display levels are read from configuration: wLevel is used for storage areas and
            // iLevel is the starting wall level.
            int pLevel = 0;
            pLevel = (int)XmlInstance.XmlConfig.GetDatumDecimal("表示レベル", "床面2", -11);
            int wLevel = 0;
            wLevel = (int)XmlInstance.XmlConfig.GetDatumDecimal("表示レベル", "床面3", -9);
            int iLevel = 0;
            iLevel = (int)XmlInstance.XmlConfig.GetDatumDecimal("表示レベル", "壁", 0);
            // ローカル変数
            BaseGroup room;
            BaseLine line1;
            BaseLine line2;
            BaseLine line3;
            BaseLine line4;
            BaseArea area;
            SnapPoint snapPoint;
            SnapPoint snapPoint2;
            BaseString text;

            string pStr;
            // Both corners are wrapped as snap points, and the area and later the label size are
            // based on them.
            snapPoint = new SnapPoint(this.MouseDownPos.X, this.MouseDownPos.Y);
            snapPoint2 = new SnapPoint(pos.X, pos.Y);
            area = new BaseArea();
            // The corners go start, (end X, start Y), end, (start X, end Y), which forms a closed
            // rectangle whichever way the mouse was dragged.
            area.PosList.Add(new BasePoint(snapPoint.X, snapPoint.Y));
            area.PosList.Add(new BasePoint(snapPoint2.X, snapPoint.Y));
            area.PosList.Add(new BasePoint(snapPoint2.X, snapPoint2.Y));
            area.PosList.Add(new BasePoint(snapPoint.X, snapPoint2.Y));
            area.PosNum = area.PosList.Count;
            area.LineColor = (int)XmlInstance.XmlConfig.GetDatumDecimal("カラー属性", "線デフォルト色", 0);
            // pStr is the colour key in the selected colour section: rooms and storage use their
            // own keys, any unlisted mode keeps the default fill key, and floor images clear it so
            // palette colours are used instead.
            pStr = "面デフォルト色";
            switch (this.ElementMode)
            {
                case (Common.CommandType.Room_Rect):
                    pStr = "基本色";
                    break;
                case (Common.CommandType.Room_StorageA1):
                case (Common.CommandType.Room_StorageB1):
                case (Common.CommandType.Room_StorageA2):
                case (Common.CommandType.Room_StorageB2):
                    pStr = "収納";
                    break;
                case (Common.CommandType.Room_FloorImage_Rect):
                    pStr = "";
                    break;
            }
            area.FillFlag = 1;

            if (!pStr.Equals(""))
            {
                // SelectTabIndex picks one entry from the tab section names gathered below, so it
                // must be less than the number of names or the index at sectionName[cnt] throws.
                int cnt = (int)XmlInstance.XmlColor.GetDatumDecimal("RoomColorTabItem", "SelectTabIndex", 0); ;
                var sectionName = new List<string>();

                int RoomColorTabItemCount = XmlInstance.XmlColor.GetItemsCount("RoomColorTabItem", "TabItemSectionName");
                for (var index = 0; index < RoomColorTabItemCount; ++index)
                {
                    string tabItemSectionName = XmlInstance.XmlColor.GetItemString("RoomColorTabItem", "TabItemSectionName", index, "");
                    sectionName.Add(tabItemSectionName);
                }
                var targetSessionName = sectionName[cnt];


                int sRef = (int)XmlInstance.XmlColor.GetDatumDecimal(targetSessionName, pStr, 0);
                // The stored value is passed through Colorref2RGB to get the fill colour.
                area.FillColor = new ColorConvert().Colorref2RGB(sRef);
            }
            else
            {
                // Floor images use the main palette's default fill for both outline and fill.
                area.LineColor = (int)PaletteManager.MainPalette_DefColor_Fill;
                area.FillColor = new ColorConvert().Colorref2RGB(PaletteManager.MainPalette_DefColor_Fill);
            }

            // Floor image outlines are solid (type 0), and every other kind uses line type 5.
            if (this.ElementMode == Common.CommandType.Room_FloorImage_Rect)
            {
                area.LineType = 0;
            }
            else
            {
                area.LineType = 5;

            }
            area.LineWidth = 1;
            if (this.ElementMode == Common.CommandType.Room_FloorImage_Rect)
            {
                area.DataKind = BaseDef.EL_FLOOR;
            }
            else
            {
                area.DataKind = BaseDef.EL_ROOM;
            }
            // Rooms are drawn at level -14 and floor images at -13, while storage uses the
            // configured level (default -9).
            if (this.ElementMode == Common.CommandType.Room_Rect)
            {
                area.DispLevel = -14;  // 通常部屋
            }
            else if (this.ElementMode == Common.CommandType.Room_FloorImage_Rect)
            {
                area.DispLevel = -13;  // 床画像
            }
            else
            {
                area.DispLevel = wLevel;
            }

            BaseCommand.mainPageDB.AddElement(area);
            // The undo snapshot is taken after the area is added to the element list and before
            // anything goes into the database.
            BaseCommand.mainPage.AddUndoStack(BaseCommand.mainPageDB, true);

            // Floor images are stored as the bare area, and every other kind is wrapped with its
            // four walls in a group whose DataKind is 1.
            if (this.ElementMode != Common.CommandType.Room_FloorImage_Rect)
            {
                room = new BaseGroup();
                room.DataKind = 1;
                room.GroupName = "";
                room.primList.Add(area);
                // The walls follow the same corners as the area in a closed loop: top, right,
                // bottom, then back along the left, each ending where the next one starts.
                line1 = new BaseLine(new SnapPoint(this.MouseDownPos.X, this.MouseDownPos.Y), new SnapPoint(pos.X, this.MouseDownPos.Y));
                line2 = new BaseLine(new SnapPoint(pos.X, this.MouseDownPos.Y), new SnapPoint(pos.X, pos.Y));
                line3 = new BaseLine(new SnapPoint(pos.X, pos.Y), new SnapPoint(this.MouseDownPos.X, pos.Y));
                line4 = new BaseLine(new SnapPoint(this.MouseDownPos.X, pos.Y), new SnapPoint(this.MouseDownPos.X, this.MouseDownPos.Y));
                line1.DataKind = line2.DataKind = line3.DataKind = line4.DataKind = BaseDef.EL_WALL;
                // 全ての辺を実線にする
                line1.LineType = line2.LineType = line3.LineType = line4.LineType = 0;
                // 全ての辺のLineWidthを8とする。
                line1.LineWidth = line2.LineWidth = line3.LineWidth = line4.LineWidth = 8;
                line1.DispLevel = line2.DispLevel = line3.DispLevel = line4.DispLevel = iLevel;

                // Despite its name, the value chosen here (500 or 510) is later written to
                // DataKind, not LineWidth. The branch also picks the wall display level from the
                // partition or structural key.
                int lineWidth = 25;
                if (wallMode == 0)
                {
                    lineWidth = 500;
                    iLevel = (int)XmlInstance.XmlConfig.GetDatumDecimal("表示レベル", "間仕切り壁", 0);
                }
                else
                {
                    lineWidth = 510;
                    iLevel = (int)XmlInstance.XmlConfig.GetDatumDecimal("表示レベル", "構造壁", 0);
                }
                line1.DataKind = line2.DataKind = line3.DataKind = line4.DataKind = lineWidth;
                line1.LineType = line2.LineType = line3.LineType = line4.LineType = 0;
                line1.LineWidth = line2.LineWidth = line3.LineWidth = line4.LineWidth = 8;

                // Only plain rooms get a configured wall thickness, looked up through
                // DialogManager.GetWallThickVal. Storage walls keep width 8.
                if (this.ElementMode == Common.CommandType.Room_Rect)
                {
                    int wallTypeVal = (int)XmlInstance.XmlConfig.GetDatumDecimal("WALL", "WallThickTypePartitionWall", 0);
                    line1.LineWidth = line2.LineWidth = line3.LineWidth = line4.LineWidth = DialogManager.GetWallThickVal(wallTypeVal);
                }

                line1.DispLevel = line2.DispLevel = line3.DispLevel = line4.DispLevel = iLevel;

                // When WallModeOff is 1, the wall-mode choices above are replaced: the walls get
                // kind EL_WALL, solid lines, width 8 and the plain wall level.
                if ((int)XmlInstance.XmlConfig.GetDatumDecimal("Maintenance", "WallModeOff", 0) == 1)
                {
                    line1.DataKind = line2.DataKind = line3.DataKind = line4.DataKind = BaseDef.EL_WALL;
                    line1.LineType = line2.LineType = line3.LineType = line4.LineType = 0;
                    line1.LineWidth = line2.LineWidth = line3.LineWidth = line4.LineWidth = 8;
                    iLevel = (int)XmlInstance.XmlConfig.GetDatumDecimal("表示レベル", "壁", 0);
                    line1.DispLevel = line2.DispLevel = line3.DispLevel = line4.DispLevel = iLevel;
                }

                // Each wall goes into both the element list and the room group, and the group
                // takes roomName from SetStatusMessage.
                BaseCommand.mainPageDB.AddElement(line1);
                BaseCommand.mainPageDB.AddElement(line2);
                BaseCommand.mainPageDB.AddElement(line3);
                BaseCommand.mainPageDB.AddElement(line4);
                room.primList.Add(line1);
                room.primList.Add(line2);
                room.primList.Add(line3);
                room.primList.Add(line4);
                room.GroupName = this.roomName;
                BaseCommand.mainPageDB.AddDB(room);
                room.Disp();
            }
            else
            {
                BaseCommand.mainPageDB.AddDB(area);
                area.Disp();
            }

            // A fixedWord of 0 selects the Japanese labels below, and any other value selects the
            // English ones.
            int fixedWord = (int)XmlInstance.XmlConfig.GetDatumDecimal("FixdString", "DefaultLanguageIndex", 0);
            string pStr1 = "";
            string pStr2 = "";
            switch (this.ElementMode)
            {
                case CommandType.Room_StorageA1:
                    pStr1 = fixedWord == 0 ? "押入" : "Storage";
                    pStr2 = fixedWord == 0 ? "押" : "Sto.";
                    break;
                case CommandType.Room_StorageB1:
                    // SyuunouType (and ClosetType below) chooses between two sets of Japanese
                    // labels, while the English labels stay the same.
                    if ((int)XmlInstance.XmlConfig.GetDatumDecimal("STRINGPLACETYPE", "SyuunouType", 0) == 0)
                    {
                        pStr1 = fixedWord == 0 ? "物入" : "Storage";
                        pStr2 = fixedWord == 0 ? "物" : "Sto.";
                    }
                    else
                    {
                        pStr1 = fixedWord == 0 ? "収納" : "Storage";
                        pStr2 = fixedWord == 0 ? "収" : "Sto.";
                    }
                    break;
                case CommandType.Room_StorageA2:
                    if ((int)XmlInstance.XmlConfig.GetDatumDecimal("STRINGPLACETYPE", "ClosetType", 0) == 0)
                    {
                        pStr1 = fixedWord == 0 ? "ＣＬ" : "Closet";
                        pStr2 = fixedWord == 0 ? "CL" : "Clo.";
                    }
                    else
                    {
                        pStr1 = fixedWord == 0 ? "クローゼット" : "Closet";
                        pStr2 = fixedWord == 0 ? "クロ" : "Clo.";
                    }
                    break;
                case CommandType.Room_StorageB2:
                    pStr1 = "";
                    pStr2 = "";
                    break;
            }

            // When the toolbar language index is 2 or more, both labels are cleared, so any label
            // placed below is empty.
            if (BaseCommand.mainPage.Tbar_Lang_Cmd_Mode.SelectedIndex >= 2) //英字
            {
                pStr1 = "";
                pStr2 = "";
            }

            // Any "/#" in a label becomes a line break.
            pStr1 = pStr1.Replace("/#", Environment.NewLine);
            pStr2 = pStr2.Replace("/#", Environment.NewLine);

            // Only StorageA1, StorageB1 and StorageA2 get a label.
            if (this.ElementMode != CommandType.Room_Rect && this.ElementMode != CommandType.Room_FloorImage_Rect
                && this.ElementMode != CommandType.Room_StorageB2)
            {
                // This is called before this.fontSize is read on the next lines.
                this.GetFontInfo("収納１");
                text = new BaseString();
                ((BaseString)text).FontSize = (double)this.fontSize;
                ((BaseString)text).FontName = XmlInstance.XmlConfig.GetDatumString("STRINGPLACETYPE", "FontName", "");
                ((BaseString)text).BackTransPerent = (int)XmlInstance.XmlConfig.GetDatumDecimal("STRINGPLACETYPE", "FontBackType", 0);
                // The converted font name is used only to measure the text, and the stored
                // FontName stays as configured.
                string pFontName = new FontManager().GetFontNameJPToEN(((BaseString)text).FontName);
                double w = 0;
                double h = 0;
                var textBoxEx = new TextBoxEx();
                // The absolute differences make the width and height independent of drag
                // direction.
                double wdis = Math.Abs(snapPoint.X - snapPoint2.X);
                double hdis = Math.Abs(snapPoint.Y - snapPoint2.Y);
                // For English labels, the text is always horizontal, and the short label replaces
                // the long one when the long one's width in units is wider than the rectangle.
                if (fixedWord == 1)
                {
                    ((BaseString)text).DirectInfo = 0;
                    ((BaseString)text).Str = pStr1;
                    textBoxEx.GetTextSizeWh(((BaseString)text).Str, pFontName, ((BaseString)text).FontSize, ((BaseString)text).DirectInfo, ((BaseString)text).MultiLine, Coord.GetScale(0), ref w, ref h);
                    if (Coord.ConvToUnitLength(w) > wdis)
                    {
                        ((BaseString)text).Str = pStr2;
                        textBoxEx.GetTextSizeWh(((BaseString)text).Str, pFontName, ((BaseString)text).FontSize, ((BaseString)text).DirectInfo, ((BaseString)text).MultiLine, Coord.GetScale(0), ref w, ref h);
                    }
                    ((BaseString)text).Width = Coord.ConvToUnitLength(w);
                    ((BaseString)text).Height = Coord.ConvToUnitLength(h);
                }
                else
                {
                    // A rectangle taller than it is wide gets a vertical label (DirectInfo 1). If
                    // the height is at most halfKenUnit, the short label is used and laid out
                    // horizontally instead.
                    if (wdis < hdis)
                    {
                        ((BaseString)text).DirectInfo = 1;
                        ((BaseString)text).Str = pStr1;
                        textBoxEx.GetTextSizeWh(((BaseString)text).Str, pFontName, ((BaseString)text).FontSize, ((BaseString)text).DirectInfo, 0, Coord.GetScale(0), ref w, ref h);

                        if (hdis <= Coord.halfKenUnit)
                        {
                            ((BaseString)text).Str = pStr2;
                            ((BaseString)text).DirectInfo = 0;
                            textBoxEx.GetTextSizeWh(((BaseString)text).Str, pFontName, ((BaseString)text).FontSize, ((BaseString)text).DirectInfo, 0, Coord.GetScale(0), ref w, ref h);
                        }
                        ((BaseString)text).Width = Coord.ConvToUnitLength(w);
                        ((BaseString)text).Height = Coord.ConvToUnitLength(h);
                    }
                    else
                    {
                        ((BaseString)text).DirectInfo = 0;
                        ((BaseString)text).Str = pStr1;
                        textBoxEx.GetTextSizeWh(((BaseString)text).Str, pFontName, ((BaseString)text).FontSize, ((BaseString)text).DirectInfo, ((BaseString)text).MultiLine, Coord.GetScale(0), ref w, ref h);
                        // A rectangle at least as wide as it is tall keeps a horizontal label, and
                        // it switches to the short form when the width is at most halfKenUnit.
                        if (wdis <= Coord.halfKenUnit)
                        {
                            ((BaseString)text).Str = pStr2;
                            textBoxEx.GetTextSizeWh(((BaseString)text).Str, pFontName, ((BaseString)text).FontSize, ((BaseString)text).DirectInfo, ((BaseString)text).MultiLine, Coord.GetScale(0), ref w, ref h);
                        }
                        ((BaseString)text).Width = Coord.ConvToUnitLength(w);
                        ((BaseString)text).Height = Coord.ConvToUnitLength(h);
                    }
                }

                BasePoint startPosPoint = new BasePoint(MouseDownPos.X, MouseDownPos.Y);
                BasePoint endPosPoint = new BasePoint(pos.X, pos.Y);
                // The first anchor offsets the midpoint of the raw mouse points by half the
                // measured size, and the Y offset's sign depends on orientation. The exact
                // centring is done below.
                if (((BaseString)text).DirectInfo == 0)
                {
                    ((BaseString)text).SetParaString(new DispPoint((startPosPoint.X + endPosPoint.X) / 2 - w / 2, (startPosPoint.Y + endPosPoint.Y) / 2 + h / 2), ((BaseString)text).Str, ((BaseString)text).FontName, ((BaseString)text).FontSize, ((BaseString)text).BackTransPerent, new FixdFontManager().getKindInfo(text.Str), PaletteManager.MainPalette_DefColor_Font, ((BaseString)text).DirectInfo, 0);
                }
                else
                {
                    ((BaseString)text).SetParaString(new DispPoint((startPosPoint.X + endPosPoint.X) / 2 - w / 2, (startPosPoint.Y + endPosPoint.Y) / 2 - h / 2), ((BaseString)text).Str, ((BaseString)text).FontName, ((BaseString)text).FontSize, ((BaseString)text).BackTransPerent, new FixdFontManager().getKindInfo(text.Str), PaletteManager.MainPalette_DefColor_Font, ((BaseString)text).DirectInfo, 0);
                }

                // The centre of the area's bounding rectangle is found from its four corners and
                // compared with the centre of the text's points.
                var pRectA = area.GetRectArea();
                ((BaseElement)text).GetRectArea();
                var rectList = new List<BasePoint>();
                rectList.Add(new BasePoint(pRectA.point1.X, pRectA.point1.Y));
                rectList.Add(new BasePoint(pRectA.point1.X, pRectA.point2.Y));
                rectList.Add(new BasePoint(pRectA.point2.X, pRectA.point2.Y));
                rectList.Add(new BasePoint(pRectA.point2.X, pRectA.point1.Y));
                BasePoint strA = new BasePoint(0, 0);
                BaseGeo.GetGravityCenter(rectList, ref strA);
                BasePoint strP = new BasePoint(0, 0);
                BaseGeo.GetGravityCenter(text.StrPosList, ref strP);
                // For example, if the rectangle centre is (2000, 1500) and the text centre is
                // (1900, 1550), the step is (100, -50). The Y step is negated before both are
                // converted to display length and the text is moved.
                double stepX = strA.X - strP.X;
                double stepY = strA.Y - strP.Y;
                stepX = Coord.ConvToDisplayLength(stepX);
                stepY = Coord.ConvToDisplayLength(stepY * -1);
                text.Move(stepX, stepY);

                // When WallStrColor is 1, the label uses the partition wall colour. Otherwise it
                // keeps the default font colour set through SetParaString.
                int iStrColor = PaletteManager.WallLineColor_PartitionWall;
                if (XmlInstance.XmlConfig.GetDatumDecimal("WALL", "WallStrColor", 0) == 1) // WallStrColor
                {
                    text.LineColor = iStrColor;
                }

                ((BaseString)text).setAlignmentPoint((int)XmlInstance.XmlConfig.GetDatumDecimal("STRING", "AlignmentPoint", 5));
                // The label is stored separately and is not added to the room group.
                BaseCommand.mainPageDB.AddDB(text);
                ((BaseString)text).Disp();
            }

            // The page is redrawn once after the area, the walls and any label have been added.
            BaseCommand.mainPage.ReDispCommand(true, false, true);
        }
    }
}
