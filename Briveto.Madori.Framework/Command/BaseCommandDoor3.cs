/*
 * Finishes an entrance door symbol drawn as a chain of line segments collected in tmpLineList by
 * the inherited line-input command. A double click with at least two segments chooses a label that
 * fits the segments' bounding width. If there is no label, the symbol is stored at once; otherwise
 * a rectangle the size of the label is shown as the placement preview. AddElement turns the
 * segments into a filled, room-coloured area and a matching polyline, stores the label string, and
 * groups the area and polyline under a fixed name, taking an undo snapshot first.
 */
using Briveto.Lib.XmlProfile;
using Briveto.Madori.Common;
using Briveto.Madori.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Briveto.Madori.Framework.Command
{
    /// <summary>
    /// 戸記号入力コマンドの基底クラス
    /// </summary>
    public class BaseCommandDoor3 : BaseCommandLinesAddString
    {
        public BaseCommandDoor3(MainPage page, string cmdName, string fontName, string colorName, string colorKey, string stringData, string elementName)
            : base(page, cmdName, fontName, colorName, colorKey, stringData, elementName)
        {
            this.CommandMode = CommandType.DOOR3;
        }

        protected override void SetSnapMode()
        {
            // Snap mode comes from the Door3Snap entry of the CommandSnap profile section.
            int snap = (int)XmlInstance.XmlConfig.GetDatumDecimal("CommandSnap", "Door3Snap"); 
            this.ChangeSnap(snap);
        }

        /// <summary>
        /// コマンドを終了する時に呼び出される
        /// </summary>
        public override void BaseEndCommand()
        {
            base.BaseEndCommand();
        }

        /// <summary>
        /// マウスの左ボタンが押されたときに呼び出される
        /// 右びっくり記号(ダブルクリック)をクリックした事
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void BaseMouseLeftButtonDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // doubleClickFlag is set once a double click is accepted, so further double clicks are
            // ignored while it stays set; the empty-label path below clears it again.
            if (doubleClickFlag == true) //最初のダブルクリック以前は押してもスルー
                return;

            // A symbol needs at least two segments.
            if (tmpLineList.Count < 2)
                return;

            Point pos = e.GetPosition(BaseCommand.mainPageDB.Ink);

            MouseDownPos = pos;

            doubleClickFlag = true;

            CommandCounter++;

            stringDirect = 0;

            //レイヤーの状態から表示用文字を決める
            stringData = GetLongShortString(stringData);

            // An empty label, from the text-free setting or an unsupported language, stores the
            // symbol at the double-click position. It then resets the counter, previews, segment
            // list and flag for the next symbol.
            if (stringData == "")
            {
                AddElement(pos);

                CommandCounter = 0;

                if (tmpLine != null)
                    tmpLine.UnDisp();

                tmpLine = null;

                if (tmpRect != null)
                    tmpRect.UnDisp();

                tmpRect = null;

                for (int i = 0; i < tmpLineList.Count; i++)
                {
                    tmpLineList[i].UnDisp();
                }

                tmpLineList.Clear();

                doubleClickFlag = false;

                SetStatusMessage(CommandCounter);

                return;
            }

            SetStatusMessage(CommandCounter);

            // Measures the label so the preview rectangle matches its size; for direction 0 the
            // rectangle rises from the click, spanning y minus height to y.
            GetStringArea(stringData, stringDirect, ref stringWidth, ref stringHeight);

            if (stringDirect == 0)
            {
                tmpRect = new BaseRect
                    (
                    new DispPoint(MouseDownPos.X, MouseDownPos.Y - stringHeight),
                    new DispPoint(MouseDownPos.X + stringWidth, MouseDownPos.Y)
                    );
            }
            else
            {
                tmpRect = new BaseRect
                    (
                    new DispPoint(MouseDownPos.X, MouseDownPos.Y),
                    new DispPoint(MouseDownPos.X + stringWidth, MouseDownPos.Y + stringHeight)
                    );
            }
            BaseCommand.mainPageDB.AddElement(tmpRect);
            tmpRect.DragDisp();
        }

        /// <summary>
        /// レイヤーの状態から表示用文字を決める
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private string GetLongShortString(string str)
        {
            string strRet = str;
            double strMin, strMax, stsMin, stsMax;
            strMin = strMax = stsMin = stsMax = double.MaxValue;
            double maxMin, maxMax, mamMin, mamMax;
            maxMin = maxMax = mamMin = mamMax = double.MinValue;

            // Builds the segments' bounding box from each segment's GetRectArea: the smallest x1
            // and y1 and the largest x2 and y2. diffX is then the opening's width.
            for (int i = 0; i < tmpLineList.Count; i++)
            {
                double x1, y1, x2, y2;
                tmpLineList[i].GetRectArea(out x1, out y1, out x2, out y2, true);
                if (x1 < strMin)
                    strMin = x1;
                if (y1 < stsMin)
                    stsMin = y1;
                if (x2 > maxMin)
                    maxMin = x2;
                if (y2 > mamMin)
                    mamMin = y2;
            }

            Point start = new Point(strMin, stsMin);
            Point end = new Point(maxMin, mamMin);

            double diffX = Math.Abs(start.X - end.X);
            double diffY = Math.Abs(start.Y - end.Y);

            //ここまで間口の幅、高さを計算 diffX diffY

            int strType = (int)XmlInstance.XmlConfig.GetDatumDecimal("STRINGPLACETYPE", "GenkanType"); //体系に紐づいた戸記号文字列設定値

            int language = (int)XmlInstance.XmlConfig.GetDatumDecimal("FixdString", "DefaultLanguageIndex"); //表示文字用言語

            string dispStrLong = "";
            string dispStrShort = "";
            // Only language indexes 0 and 1 have labels. Any other index, an unknown strType, or
            // type 3 leaves both strings empty, which returns an empty label and triggers the
            // immediate store in the caller.
            if (language == 0 || language == 1)
            {
                switch (strType)
                {
                    case 0: //全く違う文字列
                        dispStrLong = language == 0 ? "玄" : "Ent.";
                        dispStrShort = language == 0 ? "玄" : "Ent."; break;
                    case 1: //長い文字列
                        dispStrLong = language == 0 ? "玄関" : "Ent.";
                        dispStrShort = language == 0 ? "玄" : "Ent."; break;
                    case 2: //短い文字列
                        dispStrLong = language == 0 ? "玄関" : "Entrance";
                        dispStrShort = language == 0 ? "玄" : "Ent."; break;
                    case 3: //文字なし
                        dispStrLong = language == 0 ? "" : "";
                        dispStrShort = language == 0 ? "" : ""; break;
                    default:
                        break;
                }
            }

            if(dispStrLong == "" && dispStrShort == "")
            {
                return "";
            }

            double stringWidthLong = 0;
            double stringHeightLonge = 0;
            // Only the long label is measured, in direction 0. If it is wider than the opening the
            // short one is used; for example, a long label 30 units wide on a 20-unit opening
            // falls back to the short form.
            GetStringArea(dispStrLong, 0, ref stringWidthLong, ref stringHeightLonge);

            strRet = dispStrLong;
            //表示用文字がlong かshort か diffX diffYから判定
            if (stringWidthLong > diffX)
            {
                strRet = dispStrShort;
            }
            return strRet;
        }

        public override void AddElement(Point pos)
        {
            // -10 is the display level given to the filled area behind the label; the centre
            // polyline uses -1.
            int level = -10; //戸記号文字背景のレベル
            //Undo
            BaseCommand.mainPage.AddUndoStack(BaseCommand.mainPageDB);
            //戸記号双弧のエリアとの描画
            BaseArea area = new BaseArea();
            //戸記号の直線
            BaseLines line = new BaseLines();
            // Each temporary segment is hidden and its end points copied. The first segment
            // contributes both ends and later ones only their second end, so three chained
            // segments give four points shared by the area and the polyline.
            foreach (var item in this.tmpLineList)
            {
                item.UnDisp();

                if (this.tmpLineList.IndexOf(item) == 0)
                {
                    area.PosList.Add(new BasePoint(item.X1, item.Y1));
                    line.PosList.Add(new BasePoint(item.X1, item.Y1));
                }
                area.PosList.Add(new BasePoint(item.X2, item.Y2));
                line.PosList.Add(new BasePoint(item.X2, item.Y2));
            }
            area.PosNum = area.PosList.Count;
            area.FillFlag = 1;//塗りつぶしOnにしておく

            // 色を設定するタブIndexを取得
            int[] rgbColor = new int[3];
            // The fill colour is read from the colour-profile section named by the currently
            // selected room-colour tab, under this command's colorKey.
            int selectedIndex = (int)XmlInstance.XmlColor.GetDatumDecimal("RoomColorTabItem", "SelectTabIndex");
            List<string> lstTabItem = new List<string>();
            var itemTabItem = XmlInstance.XmlColor.GetItemsCount("RoomColorTabItem", "TabItemSectionName");
            for (int ti = 0; ti < itemTabItem; ti++)
            {
                string tabItemName = XmlInstance.XmlColor.GetItemString("RoomColorTabItem", "TabItemSectionName", ti);
                lstTabItem.Add(tabItemName);
            }

            //  各ブラシ色取得（※ 0 : 青　1 : 赤　2 : 黄　3 : 白 ）
            int fillBrush = (int)XmlInstance.XmlColor.GetDatumDecimal(lstTabItem[selectedIndex], this.colorKey); //color名

            // The stored integer is split into RGB for the fill, while the raw value is used as
            // the outline colour.
            rgbColor = new ColorConvert().Colorref2RGB(fillBrush);
            //塗りつぶし色を取得
            area.FillColor = rgbColor;

            area.LineColor = fillBrush;
            area.LineType = 0;
            area.LineWidth = 1;

            //アトリビュート情報を書き込み
            area.DataKind = BaseDef.EL_ROOM;
            area.DispLevel = level;//S２４で追加
            BaseCommand.mainPageDB.AddElement(area);

            // 中心線
            line.PosNum = line.PosList.Count;
            line.LineType = 0;
            line.LineColor = 0;
            line.LineWidth = 1;
            //アトリビュート情報を書き込み
            line.DataKind = 6;
            line.DispLevel = -1;
            BaseCommand.mainPageDB.AddElement(line);

            //文字
            BaseString bs = SetStringElement(new Point(pos.X, pos.Y), stringData, stringDirect, stringWidth, stringHeight);

            // The label uses the text, direction and size fixed at the double click.
            BaseCommand.mainPageDB.AddDB(bs);


            //ADD GROUP
            BaseGroup group = new BaseGroup();

            // The group holds only the area and polyline; the label string is stored separately.
            group.primList.Add(area);
            group.primList.Add(line);
            group.DataKind = 4;
            group.GroupName = "玄関:玄関6(フリー)";
            BaseCommand.mainPageDB.AddDB(group);

            BaseCommand.mainPage.ReDispCommand();
        }
    }
}
