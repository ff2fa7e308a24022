/*
 * Lets the user draw a terrace outline as a chain of snapped segments, pick a name from a pop-up
 * list box and place that name, then stores a filled room area, its outline, the optional string
 * and a group in the drawing database. The mouse handlers move a step counter (0 start point, 1–2
 * further points, 3 choosing a name, 4 placing text), and doubleClickFlag and selectStringFlag
 * pick which branch each handler takes. Three pieces of preview state are shared across the
 * handlers: the rubber-band segment tmpLine, the committed segments tmpLineList and the text
 * preview tmpRect. They are cleared after AddElement or unwound one step by a right click. A
 * double click opens the list, the selection handler sizes the text preview, and the next left
 * click calls AddElement at the cursor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Ink;
using System.Windows;
using System.Windows.Input;

using Microsoft.Practices.Prism.ViewModel;
using Briveto.Lib.XmlProfile;
using Briveto.Madori.Common;
using Briveto.Madori.DB;
using System.Windows.Controls;

namespace Briveto.Madori.Framework.Command
{
    public class BaseCommandTerrace : BaseCommandLinesAddString
    {
        /// <summary>
        /// The base receives "" for its string argument. The command starts in polygon-string mode
        /// with both flags false, and the list box stays disabled until a double click fills it.
        /// </summary>
        public BaseCommandTerrace(MainPage page, string cmdName, string fontName, string colorName, string colorKey, string elementName)
            : base(page, cmdName, fontName, colorName, colorKey, "", elementName)
        {
            CommandMode = CommandType.CommandTypeEtcElementPolygonString;
            doubleClickFlag = false;
            selectStringFlag = false;
            lstBox.IsEnabled = false;
        }

        /// <summary>
        /// The stringData argument is not used, so this behaves exactly like the six-argument
        /// constructor.
        /// </summary>
        public BaseCommandTerrace(MainPage page, string cmdName, string fontName, string colorName, string colorKey, string stringData, string elementName)
            : this(page, cmdName, fontName, colorName, colorKey, elementName)
        {
            
        }
        /// <summary>
        /// The array supplies the list-box choices. If its first element is "", a double click
        /// stores the shape at once without showing the list.
        /// </summary>
        public BaseCommandTerrace(MainPage page, string cmdName, string fontName, string colorName, string colorKey,string[] stringData, string elementName) : this(page, cmdName, fontName, colorName, colorKey, elementName)
        {
            FixString = stringData;
        }

        /// <summary>
        /// When this entry is chosen in the list, the shape is stored and AddElement skips the
        /// string element.
        /// </summary>
        const string NONSTRING = "文字無し";

        //　リストボックス
        private System.Windows.Controls.ListBox lstBox = new System.Windows.Controls.ListBox();


        /// <summary>
        /// Set once a list item has been chosen. Together with doubleClickFlag it decides whether a
        /// left click adds a vertex, does nothing or stores the shape.
        /// </summary>
        bool selectStringFlag;

        /// <summary>
        /// When null, the double click offers the two built-in names instead.
        /// </summary>
        protected string[] FixString;

        public override void BaseEndCommand()
        {
            base.BaseEndCommand();
        }

        /// <summary>
        /// cnt is the step counter. Every step except 0 adds the right-click undo hint, and the
        /// scrollbars are enabled only at step 0.
        /// </summary>
        public override void SetStatusMessage(int cnt)
        {
            string message = "";
            switch (cnt)
            {
                case 0: message = elementName + "：始点を指示してください(右クリックで操作終了)"; break;
                case 1: message = elementName + "：次の点を指示してください"; break;
                case 2: message = elementName + "：次の点を指示してください(ダブルクリックで確定)"; break;
                case 3: message = elementName + "：名称を選択してください"; break;
                case 4: message = elementName + "：文字位置を指示してください"; break;
                default: message = elementName + "：???" + cnt; break;
            }
            if (cnt != 0)
                message = message + "(右クリックでやり直し)";

            mainPage.SetStatusBarMessage(message);
            SetScrollbarStatus(cnt == 0 ? true : false);
        }

        /// <summary>
        /// A left click either stores the shape, when a name has been chosen, or adds a vertex to
        /// the outline.
        /// </summary>
        public override void BaseMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Point MousePos = e.GetPosition(mainPageDB.Ink);

            // コマンドのカウンタの状態で次のコマンドの呼び出しを切り替える
            BasePoint sumPoint0 = new SnapPoint(MousePos.X, MousePos.Y);
            // The click is snapped and then converted, and temp carries these converted
            // coordinates as the new vertex.
            BasePoint sumPoint = new UnitPoint(sumPoint0.X, sumPoint0.Y);
            Point temp = new Point(sumPoint.X, sumPoint.Y);

            // While the list box is open and nothing is chosen yet, left clicks are ignored.
            if (doubleClickFlag && !selectStringFlag)   //  文字入力
            {
            }
            else if (doubleClickFlag && selectStringFlag)   //  確定
            {
                // The click position becomes the string anchor. Afterwards every preview is
                // removed and both flags are reset, so the next click starts a new outline.
                AddElement(MousePos);
                CommandCounter = 0;
                if (tmpLine != null)
                    tmpLine.UnDisp();
                tmpLine = null;
                if (tmpRect != null)
                    tmpRect.UnDisp();
                tmpRect = null;
                for (int i = 0; i < tmpLineList.Count; i++)
                    tmpLineList[i].UnDisp();
                tmpLineList.Clear();
                doubleClickFlag = false;
                selectStringFlag = false;
            }
            else
            {
                // On the first click the start point is stored and a zero-length rubber band is
                // created there, which BaseMouseMove then stretches.
                if (CommandCounter == 0)
                {
                    MouseDownPos = temp;

                    // 座標をスナップさせるためにtempに置き換える。
                    tmpLine = new BaseLine(new SnapPoint(MouseDownPos.X, MouseDownPos.Y), new SnapPoint(temp.X, temp.Y));
                    mainPageDB.AddElement(tmpLine);

                    CommandCounter++;
                }
                else
                {
                    //  最終点と直前までの経路全の距離が近ければ何もしない
                    if (this.SamePointCheck(MouseDownPos, temp, false, false))
                    {
                        // A click too close to the previous vertex adds no segment and leaves the
                        // counter unchanged.
                        return;
                    }

                    // The rubber band is replaced by a committed segment that runs from the
                    // previous vertex to the click.
                    tmpLine.UnDisp();
                    tmpLine = null;

                    BaseLine line = new BaseLine(new SnapPoint(MouseDownPos.X, MouseDownPos.Y), new SnapPoint(temp.X, temp.Y));
                    mainPageDB.AddElement(line);

                    // 追加成功した場合は、一時的な要素をリストに加える
                    tmpLineList.Add(line);

                    // 追加した内容でディスプレイ上で描画する
                    for (int i = 0; i < tmpLineList.Count; i++)
                    {
                        // Every committed segment is redrawn, so the new segment appears alongside
                        // the earlier ones.
                        tmpLineList[i].UnDisp();
                        tmpLineList[i].DragDisp();
                    }

                    MouseDownPos = temp;

                    // A fresh zero-length rubber band starts at the new vertex. The counter is
                    // capped at 2, which keeps the "double click to confirm" message from the
                    // second vertex on.
                    tmpLine = new BaseLine(new SnapPoint(MouseDownPos.X, MouseDownPos.Y), new SnapPoint(temp.X, temp.Y));
                    mainPageDB.AddElement(tmpLine);

                    // コマンドのカウンタを進める
                    if(CommandCounter<2)
                        CommandCounter++;
                }
            }
            SetStatusMessage(CommandCounter);

            Status = true;
        }

        /// <summary>
        /// A double click needs at least two committed segments. For example, a start click
        /// followed by two more clicks gives two segments and is accepted.
        /// </summary>
        public override void BaseMouseLeftButtonDoubleClick(object sender, MouseButtonEventArgs e)
        {
            //  既にリストボックスが表示されていれば、何もしない。
            if (doubleClickFlag)
                return;

            //  何も入力されていない時も何もしない。
            if (tmpLineList.Count < 2)
                return;

            doubleClickFlag = true;

            // The counter goes from 2 to 3, which shows the name-choosing message. Point entry
            // caps it at 2, and a right click leaves it at 2 whenever segments remain.
            CommandCounter++;
            //  表示を文字入力へ
            Point dbClickPoint = e.GetPosition(mainPageDB.Ink);
            // The double-click position places the list box and later anchors the text preview.
            MouseDownPos = dbClickPoint;            
            SetStatusMessage(CommandCounter);

            lstBox.IsEnabled = true;
            lstBox.Items.Clear();
            
            //  リストボックスの表示
            if (FixString == null)
            {
                lstBox.Items.Add("テラス");
                lstBox.Items.Add("テラ");
            }
            else
            {
                // An empty first entry means no name is asked for. The outline is stored at (0,0)
                // and all state is reset without showing the list.
                if(FixString[0]=="")
                {
                    AddElement(new Point(0, 0));
                    CommandCounter = 0;
                    SetStatusMessage(CommandCounter);
                    if (tmpLine != null)
                        tmpLine.UnDisp();
                    tmpLine = null;
                    if (tmpRect != null)
                        tmpRect.UnDisp();
                    tmpRect = null;
                    for (int i = 0; i < tmpLineList.Count; i++)
                        tmpLineList[i].UnDisp();
                    tmpLineList.Clear();
                    doubleClickFlag = false;
                    selectStringFlag = false;
                    return;
                }
                // Each FixString entry becomes one list item, in array order.
                for (int i = 0; i < FixString.Length; i++)
                    lstBox.Items.Add(FixString[i]);
            }

            // 配置する分魔座標使用
            lstBox.Margin = new Thickness(MouseDownPos.X, MouseDownPos.Y, 0, 0);                       
          
            // 選択変更の時にイベント追加
            // *イベントが発生した時、先に文字列の処理を行い、その後該当イベントを登録している
            // *イベントが発生した時、該当するイベントが削除されるため、処理以外の部分で該当するイベントを追加する
            
            lstBox.SelectionChanged += new SelectionChangedEventHandler(lstBox_SelectionChanged);   
            // The name lets the selection and right-click handlers find and remove the box through
            // LogicalTreeHelper.
            lstBox.Name = "BalListBOX";                                                                 
            BaseCommand.mainPage.elemInkPresenter.Children.Add(lstBox);                                 
            // The layout pass measures ActualWidth and ActualHeight, which the overflow check
            // below needs.
            lstBox.UpdateLayout();

          
            //  ディスプレイからはみ出るかチェックする
            double newX = (double)MouseDownPos.X;
            double newY = (double)MouseDownPos.Y;
            // If the box would cross the right or bottom display edge, it flips to the other side
            // of the point. For example, with displayWidth 800, X 750 and a box width of 100, newX
            // becomes 650.
            if (Briveto.Madori.DB.Coord.displayWidth - MouseDownPos.X < lstBox.ActualWidth)
            {
                newX = MouseDownPos.X - lstBox.ActualWidth;
            }
            if (Briveto.Madori.DB.Coord.displayHeight - MouseDownPos.Y < lstBox.ActualHeight)
            {
                newY = MouseDownPos.Y - lstBox.ActualHeight;
            }
            lstBox.Margin = new Thickness(newX, newY, 0, 0);                                        

        }

        /// <summary>
        /// Runs when a list item is chosen. It closes the list and either stores the shape at once
        /// or starts text placement.
        /// </summary>
        private void lstBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListBox listBox = (ListBox)sender;
            stringData = listBox.SelectedItem.ToString();

            // リストボックスがあれば削除する。
            ListBox lst = LogicalTreeHelper.FindLogicalNode(BaseCommand.mainPage.elemInkPresenter, "BalListBOX") as ListBox;           
            if (lst != null)
                BaseCommand.mainPage.elemInkPresenter.Children.Remove(lst);            

            // The handler unsubscribes itself because each double click subscribes it again.
            // Without this, one selection would run it twice.
            lstBox.SelectionChanged -= new SelectionChangedEventHandler(lstBox_SelectionChanged);
   
            selectStringFlag = true;

            // Choosing the no-string entry stores the outline and resets everything, the same way
            // as the empty FixString case.
            if (stringData == NONSTRING)
            {
                AddElement(new Point(0,0));
                CommandCounter = 0;
                SetStatusMessage(CommandCounter);
                if (tmpLine != null)
                    tmpLine.UnDisp();
                tmpLine = null;
                if (tmpRect != null)
                    tmpRect.UnDisp();
                tmpRect = null;
                for (int i = 0; i < tmpLineList.Count; i++)
                    tmpLineList[i].UnDisp();
                tmpLineList.Clear();
                doubleClickFlag = false;
                selectStringFlag = false;
                return;
            }

            // The counter goes from 3 to 4, which is the text-position step.
            CommandCounter++;
            SetStatusMessage(CommandCounter);

            // 文字方向取得
            stringDirect = GetDirectInfo();

            // 英語モードで設定
            XmlProfile xmlProfileDef = XmlInstance.XmlConfig;
            // A DefaultLanguageIndex of 1 in the config forces direction 0, whatever GetDirectInfo
            // returned.
            int iLangDef = (int)xmlProfileDef.GetDatumDecimal("FixdString", "DefaultLanguageIndex", 0);
            if (iLangDef == 1)
            {
                stringDirect = 0;
            }


            // Fills stringWidth and stringHeight through the ref arguments. These sizes are used
            // by the preview, by BaseMouseMove and by AddElement.
            GetStringArea(this.stringData, this.stringDirect, ref this.stringWidth, ref this.stringHeight);

            // With direction 0 the anchor is the rectangle's bottom-left corner; otherwise it is
            // the top-left corner. For example, an anchor of (100,200) with size 40×10 and
            // direction 0 gives (100,190)-(140,200).
            if (stringDirect == 0)
            {
                tmpRect = new BaseRect(new DispPoint(
                    MouseDownPos.X,
                    MouseDownPos.Y - this.stringHeight),
                    new DispPoint(
                        MouseDownPos.X + this.stringWidth,
                        MouseDownPos.Y));
            }
            else
            {
                tmpRect = new BaseRect(new DispPoint(
         MouseDownPos.X,
         MouseDownPos.Y),
         new DispPoint(
             MouseDownPos.X + this.stringWidth,
             MouseDownPos.Y + this.stringHeight));
            }
            mainPageDB.AddElement(tmpRect);
            tmpRect.DragDisp();
        }

        public override void BaseMouseMove(object sender, MouseEventArgs e)
        {
            Point temp = e.GetPosition(mainPageDB.Ink);
            // 文字位置を入力している時
            if (doubleClickFlag && !selectStringFlag)
            {
            }
            else if (doubleClickFlag && selectStringFlag)
            {
                // The text preview follows the cursor using the same corner rule as the selection
                // handler.
                if (stringDirect == 0)
                {
                    tmpRect.D1 = new DispPoint(temp.X, temp.Y - stringHeight);
                    tmpRect.D2 = new DispPoint(temp.X + stringWidth, temp.Y);
                }
                else
                {
                    tmpRect.D1 = new DispPoint(
                    temp.X,
                    temp.Y);
                    tmpRect.D2 = new DispPoint(
                        temp.X + stringWidth,
                        temp.Y + stringHeight);
                }
                tmpRect.UnDisp();
                tmpRect.DragDisp();
                MouseDownPos = temp;
            }
            else
            {
                // 通常のコマンド処理
                if (CommandCounter > 0)
                {
                    // During point entry the rubber band is redrawn from the last vertex to the
                    // cursor.
                    tmpLine.UnDisp();
                    tmpLine.SetPoint(new SnapPoint(
                    MouseDownPos.X,
                    MouseDownPos.Y),
                    new SnapPoint(
                        temp.X,
                        temp.Y));
                    tmpLine.DragDisp();
                }
            }
        }

        /// <summary>
        /// A right click steps back one stage. It removes every preview and any open list box, then
        /// rebuilds what the new counter needs.
        /// </summary>
        public override void BaseMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            Point MousePos = e.GetPosition(mainPageDB.Ink);

            // カウンタを減らして一つ前に処理を戻す
            if (tmpLine != null)
                tmpLine.UnDisp();
            if (tmpRect != null)
                tmpRect.UnDisp();
            for(int i=0;i<tmpLineList.Count;i++)
                tmpLineList[i].UnDisp();

            // リストボックスがあれば削除する。
            ListBox lst = LogicalTreeHelper.FindLogicalNode(BaseCommand.mainPage.elemInkPresenter, "BalListBOX") as ListBox;
            if (lst != null)
                BaseCommand.mainPage.elemInkPresenter.Children.Remove(lst);

            // Both flags are cleared, so any name choice is dropped. A counter below 0 sets Status
            // false and returns, and a counter of 0 discards all segments.
            CommandCounter--;
            selectStringFlag = false;
            doubleClickFlag = false;
            lstBox.SelectionChanged -= new SelectionChangedEventHandler(lstBox_SelectionChanged);
            if (CommandCounter < 0)
            {
                Status = false;
                return;
            }
            else if (CommandCounter == 0)
            {
                //  線分をすべて削除する
                tmpLineList.Clear();
            }
            else
            {
                // 登録した最後の線分を削除
                if (CommandCounter == 2)
                {
                    doubleClickFlag = false;
                }
                // The last committed segment is removed, and its start point becomes the new
                // rubber-band anchor. This happens even when the right click leaves step 3 or 4.
                BasePoint temp = new UnitPoint(
                    tmpLineList[tmpLineList.Count - 1].X1,
                    tmpLineList[tmpLineList.Count - 1].Y1);
                tmpLineList.RemoveAt(tmpLineList.Count - 1);

                // 座標を描画しなおす
                for (int i = 0; i < tmpLineList.Count; i++)
                {
                    tmpLineList[i].DragDisp();
                }

                // コマンド初期化直前の座標を取得し、コマンド初期化後は代入する。
                double x, y;
                // The counter becomes 1 if no segments remain, otherwise 2, so the status message
                // matches the points still present.
                if (tmpLineList.Count == 0)
                {
                    x = temp.X;
                    y = temp.Y;
                    CommandCounter = 1;
                }
                else
                {
                    x = temp.X;
                    y = temp.Y;
                    CommandCounter = 2;
                }

                MouseDownPos = new Point(x, y);
                tmpLine = null;
                // A zero-length rubber band at the anchor, which the next mouse move stretches to
                // the cursor.
                tmpLine = new BaseLine(new SnapPoint(MouseDownPos.X, MouseDownPos.Y), new SnapPoint(x, y));
                mainPageDB.AddElement(tmpLine);
            }
            SetStatusMessage(CommandCounter);
        }

        /// <summary>
        /// Builds the vertex list from the first segment's start point plus every segment's end
        /// point. For example, segments A→B and B→C give A, B, C for both the area and the outline.
        /// </summary>
        public override void AddElement(Point pos)
        {
            int lv = -15;

            // The undo snapshot is taken before any element is added, so one undo removes the
            // whole terrace.
            mainPage.AddUndoStack(mainPageDB, true);

            // 作成した図形を追加する
            BaseArea area = new BaseArea();
            BaseLines arealine = new BaseLines();
            for (int i = 0; i < tmpLineList.Count; i++)
            {
                tmpLineList[i].UnDisp();
                if (i == 0)
                {
                    area.PosList.Add(new BasePoint(tmpLineList[i].X1, tmpLineList[i].Y1));
                    arealine.PosList.Add(new BasePoint(tmpLineList[i].X1, tmpLineList[i].Y1));
                }
                area.PosList.Add(new BasePoint(tmpLineList[i].X2, tmpLineList[i].Y2));
                arealine.PosList.Add(new BasePoint(tmpLineList[i].X2, tmpLineList[i].Y2));
            }
            area.PosNum = area.PosList.Count;

            area.FillFlag = 1;

            int[] rgb = new int[3];
            int iSelIndex;
            List<string> strLisTabItem;
            int iAllItems;
            int iColorref;
            // 現在選択されているタブ情報を取得
            iSelIndex = (int)XmlInstance.XmlColor.GetDatumDecimal("RoomColorTabItem", "SelectTabIndex", 0);
            // タブ・データを配列でヘッダー文字列を保存
            strLisTabItem = new List<string>();
            {
                iAllItems = XmlInstance.XmlColor.GetItemsCount("RoomColorTabItem", "TabItemSectionName");
                for (int i = 0; i < iAllItems; i++)
                {
                    string str;
                    str = XmlInstance.XmlColor.GetItemString("RoomColorTabItem", "TabItemSectionName", i, "");
                    strLisTabItem.Add(str);
                }
            }

            iColorref = (int)XmlInstance.XmlColor.GetDatumDecimal(strLisTabItem[iSelIndex], colorKey, 0);
            // The RGB form fills the area, while the raw value is used as the area's line colour.
            rgb = new ColorConvert().Colorref2RGB(iColorref);

            area.FillColor = rgb;
            area.LineColor = iColorref;
            area.LineType = 0;
            area.LineWidth = 1;
            area.DataKind = BaseDef.EL_ROOM;
            area.DispLevel = lv;
            mainPageDB.AddElement(area);

            // 作成した図形を追加する
            arealine.PosNum = arealine.PosList.Count;
            arealine.LineType = 0;
            arealine.LineColor = 0;
            arealine.LineWidth = 1;
            // The group below copies this DataKind.
            arealine.DataKind = 47;
            arealine.DispLevel = -1;
            mainPageDB.AddElement(arealine);

            // 文字を追加
            if (stringData != NONSTRING)
            {
                // The string is anchored at pos and uses the direction and size computed when the
                // name was chosen.
                BaseString str = SetStringElement(
                    new Point(pos.X, pos.Y),
                    this.stringData,
                    this.stringDirect,
                    this.stringWidth,
                    this.stringHeight);
                mainPageDB.AddDB(str);
            }
            // Elementのグループ化(線分中心)
            BaseGroup group = new BaseGroup();
            group.primList.Add(area);
            group.primList.Add(arealine);
            group.DataKind = arealine.DataKind;
            group.GroupName = "ベランダ・テラス:テラス(フリー)";
            mainPageDB.AddDB(group);

            // 再描画
            mainPage.ReDispCommand(true, false, true);
        }
    }
}
