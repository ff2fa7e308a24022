/*
 * Runs an interactive balcony drawing command on the drawing canvas. Left clicks collect snapped
 * polyline segments. A double-click with at least two segments pops up a list box of labels, and
 * picking one shows a label-sized rectangle that follows the mouse; the next left click places the
 * label and stores the result. Right clicks step back one stage at a time. `CommandCounter`,
 * `doubleClickFlag` and `selectStringFlag` together track the stage, and `AddElement` turns the
 * collected `tmpLineList` segments into a filled area, a wall polyline and an optional string,
 * grouped and added to the database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Printing;
using System.Drawing.Printing;

using Briveto;
using Briveto.Lib;

using Briveto.Madori.Common;


using Briveto.Madori.DB;

namespace Briveto.Madori.Framework.Command
{
    public class BaseCommandBalcony : BaseCommandLinesAddString
    {
        /// <summary>
        /// One list box instance is reused for every label choice; it is added to and removed from
        /// the canvas each time, and its `SelectionChanged` handler is attached per double-click
        /// and detached on selection or right click.
        /// </summary>
        ListBox lstBox = new ListBox();
        /// <summary>
        /// Set once a label has been picked from the list box; together with `doubleClickFlag` it
        /// marks the label-placement stage.
        /// </summary>
        private bool selectStringFlag;
        /// <summary>
        /// Labels offered instead of the default four; if the first entry is empty, no list is
        /// shown and the shape is finished straight away on double-click.
        /// </summary>
        protected string[] FixString;
        /// <summary>
        /// Label value that means "no text": `AddElement` then skips the string element.
        /// </summary>
        private const string NONSTRING = "文字無し";
        public BaseCommandBalcony(MainPage page, string cmdName, string fontName, string colorName, string colorKey, string elementName)
            : base(page, cmdName, fontName, colorName, colorKey, "", elementName)
        {
            // Disables the list box until a double-click completes a shape.
            this.CommandMode = CommandType.FILLPOLYGON | CommandType.FILLPOLYGON_FREE | CommandType.FILLPOLYGONSIDE | CommandType.AREAPOLYGON | CommandType.AREAPOLYGON_FREE | CommandType.AREAPOLYGONSIDE;

            doubleClickFlag = false;
            selectStringFlag = false;
            lstBox.IsEnabled = false;
        }

        public BaseCommandBalcony(MainPage page, string cmdName, string fontName, string colorName, string colorKey, string stringData, string elementName)
            : this(page, cmdName, fontName, colorName, colorKey, elementName)
        {
        }

        public BaseCommandBalcony(MainPage page, string cmdName, string fontName, string colorName, string colorKey, string[] stringData, string elementName)
            : this(page, cmdName, fontName, colorName, colorKey, elementName)
        {
            // Replaces the default label choices offered in `BaseMouseLeftButtonDoubleClick`.
            this.FixString = stringData;
        }

        /// <summary>
        /// コマンドの終了処理
        /// </summary>
        public override void BaseEndCommand()
        {
            base.BaseEndCommand();
        }
        /// <summary>
        /// ステータスバーにＨＯＭＣにあわせて、メッセージを表示する
        /// </summary>
        /// <param name="cnt"></param>
        public override void SetStatusMessage(int cnt)
        {
            string builderString = "";

            // `cnt` follows `CommandCounter`: 0 start point, 1 second point, 2 further points, 3
            // label choice, 4 label position; other values show the raw number.
            switch (cnt)
            {
                case 0:
                    builderString = elementName + "：始点を指示してください" +
                        "(右クリックで操作終了)";
                    break;
                case 1:
                    builderString = elementName + "：次の点を指示してください";
                    break;
                case 2:
                    builderString = elementName + "：次の点を指示してください" +
                        "(ダブルクリックで確定)";
                    break;
                case 3:
                    builderString = elementName + "：名称を選択してください";
                    break;
                case 4:
                    builderString = elementName + "：文字位置を指示してください";
                    break;
                default:
                    builderString = elementName + "：???" + cnt;
                    break;
            }

            // Every stage after the first can be stepped back with a right click, so the hint is
            // appended for all nonzero counts.
            if (cnt != 0)
            {
                builderString += "(右クリックでやり直し)";
            }

            mainPage.SetStatusBarMessage(builderString);
            //スクロールバー。Nonが繰り返されていると座標系が狂いすぎる。cnt>=1の場合は座標変更させないようにする。
            SetScrollbarStatus(cnt == 0);
        }

        /// <summary>
        /// 作図領域でマウスが左クリックされた時の動作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void BaseMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {

            // The raw position is kept for label placement, while the polyline uses the snapped
            // and unit-converted point.
            Point tmpPos = e.GetPosition(mainPageDB.Ink);

            //スナップ
            BasePoint ptSnap = new SnapPoint(tmpPos.X, tmpPos.Y);
            BasePoint unitPoint = new UnitPoint(ptSnap.X, ptSnap.Y);

            Point pt = new Point(unitPoint.X, unitPoint.Y);

            // Clicks are ignored while the list box is waiting for a choice (double-clicked but no
            // label picked yet); only the status message is refreshed.
            if (!doubleClickFlag || selectStringFlag)
            {
                //倍ダブってない、ダブってて文字選択してない
                if (doubleClickFlag && selectStringFlag)
                {
                    //倍ダブ
                    AddElement(tmpPos);
                    //文字でダブルクリックするとエラーがでるので追加
                    this.CommandCounter = 0;
                    //作業用ラインを消す
                    if (tmpLine != null) tmpLine.UnDisp();
                    tmpLine = null;
                    //作業用四角を消す
                    if (tmpRect != null) tmpRect.UnDisp();
                    tmpRect = null;
                    //貯めてきたラインを消す
                    for (int i = 0; i < tmpLineList.Count; i++)
                    {
                        tmpLineList[i].UnDisp();
                    }
                    tmpLineList.Clear();
                    this.doubleClickFlag = false;
                    selectStringFlag = false;
                }
                else
                {
                    //倍ダブがおわった
                    if (CommandCounter == 0)
                    {
                        //0回目ならば
                        MouseDownPos = pt;
                        // First click: a zero-length rubber line is started at the point so
                        // `BaseMouseMove` can stretch it.
                        tmpLine = new BaseLine(new SnapPoint(MouseDownPos.X, MouseDownPos.Y),
                            new SnapPoint(pt.X, pt.Y));
                        mainPageDB.AddElement(tmpLine);
                        CommandCounter++;

                    }
                    else
                    {
                        //さいしょの始点でない場合

                        //データベースに登録
                        if (SamePointCheck(MouseDownPos, pt))
                        {
                            // A click on the same point as the previous vertex is dropped, with no
                            // segment and no status change.
                            return;
                        }
                        //元の線を消す
                        tmpLine.UnDisp();
                        tmpLine = null;

                        //終点に線を描く
                        BaseLine nextLine = new BaseLine(new SnapPoint(MouseDownPos.X, MouseDownPos.Y),
                            new SnapPoint(pt.X, pt.Y));
                        mainPageDB.AddElement(nextLine);

                        // The fixed segment joins `tmpLineList`, which later supplies the vertices
                        // to `AddElement`; all stored segments are redrawn so they stay visible.
                        tmpLineList.Add(nextLine);
                        //貯めてきたラインの書き換え
                        for (int i = 0; i < tmpLineList.Count; i++)
                        {
                            tmpLineList[i].UnDisp();
                            tmpLineList[i].DragDisp();
                        }

                        MouseDownPos = pt;

                        tmpLine = new BaseLine(new SnapPoint(MouseDownPos.X, MouseDownPos.Y),
                                  new SnapPoint(pt.X, pt.Y));
                        mainPageDB.AddElement(tmpLine);
                        // The counter stops at 2, so every vertex after the second keeps the
                        // "double-click to confirm" message.
                        if (CommandCounter < 2)
                        {
                            CommandCounter++;
                        }
                    }
                }
            }

            SetStatusMessage(CommandCounter);

            Status = true;
        }

        /// <summary>
        /// 作図領域でダブルクリックされた時の動作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void BaseMouseLeftButtonDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {

            // A second double-click while the list is already up is ignored; fewer than two stored
            // segments (three points) cannot form a shape.
            if (doubleClickFlag) return;
            if (tmpLineList.Count < 2) return; //図形が成り立たない

            //ダブルクリックされた時
            doubleClickFlag = true;

            // Moves the counter from 2 to 3, the label-choice stage.
            CommandCounter++;

            // The unsnapped double-click position anchors the list box and, later, the label
            // rectangle.
            System.Windows.Point pos = e.GetPosition(mainPageDB.Ink);

            MouseDownPos = pos;
            SetStatusMessage(CommandCounter);

            lstBox.IsEnabled = true;
            lstBox.Items.Clear();

            //テキストが特定文字の場合は出力する文字を固定する//AddElementで使用している
            if (FixString == null)
            {
                lstBox.Items.Add("ベランダ");
                lstBox.Items.Add("バルコニー");
                lstBox.Items.Add("ベラ");
                lstBox.Items.Add("バル");
            }
            else
            {
                // An empty first fixed string finishes the shape immediately with a dummy position
                // and resets everything, the same as picking `NONSTRING`.
                if (FixString[0] == "")
                {
                    //文字無しは特殊
                    AddElement(new Point(0, 0));
                    this.CommandCounter = 0;
                    SetStatusMessage(CommandCounter);

                    //作業用ラインを消す
                    if (tmpLine != null) tmpLine.UnDisp();
                    tmpLine = null;
                    //作業用四角を消す
                    if (tmpRect != null) tmpRect.UnDisp();
                    tmpRect = null;
                    //貯めてきたラインを消す
                    for (int i = 0; i < tmpLineList.Count; i++)
                    {
                        tmpLineList[i].UnDisp();
                    }
                    tmpLineList.Clear();
                    this.doubleClickFlag = false;
                    selectStringFlag = false;
                    return;
                }
                for (int i = 0; i < FixString.Length; i++)
                {
                    lstBox.Items.Add(FixString[i]);
                }
            }

            // The list box is first placed at the click and laid out so that `ActualWidth` and
            // `ActualHeight` are known; it is then flipped left or up if it would run past the
            // display. Example: `displayWidth` 800, X 750, width 100 gives 50 < 100, so the left
            // margin becomes 650.
            lstBox.Margin = new Thickness(MouseDownPos.X, MouseDownPos.Y, 0, 0);
            // The handler is attached on every double-click and must be detached before the next
            // one, or a later selection would run it more than once.
            lstBox.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(lstBox_SelectionChanged);
            lstBox.Name = "BalListBOX";
            mainPage.elemInkPresenter.Children.Add(lstBox);
            lstBox.UpdateLayout();

            double w = MouseDownPos.X;
            double h = MouseDownPos.Y;
            //Panelの描画幅　-　mousedownpos.X < lstBoxの横幅
            if (Coord.displayWidth - MouseDownPos.X < lstBox.ActualWidth)
            {
                w = MouseDownPos.X - lstBox.ActualWidth;
            }

            if (Coord.displayHeight - MouseDownPos.Y < lstBox.ActualHeight)
            {
                h = MouseDownPos.Y - lstBox.ActualHeight;
            }

            lstBox.Margin = new Thickness(w, h, 0, 0);
        }
        /// <summary>
        /// 四角の部屋に文字を配置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void lstBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            ListBox listBox = (ListBox)sender;
            // Holds the chosen label, which `GetStringArea` and `AddElement` both read.
            stringData = listBox.SelectedItem.ToString();

            //サイズの計算の為にstringDataが必要
            ListBox childListBox = LogicalTreeHelper.FindLogicalNode(mainPage.elemInkPresenter, "BalListBOX") as ListBox;
            if (childListBox != null)
            {
                mainPage.elemInkPresenter.Children.Remove(childListBox);
            }
            lstBox.SelectionChanged -= lstBox_SelectionChanged;

            selectStringFlag = true;

            // Choosing `NONSTRING` finishes the shape at once, since there is no text to position.
            if (stringData == NONSTRING)
            {
                AddElement(new Point(0, 0));
                this.CommandCounter = 0;
                SetStatusMessage(CommandCounter);

                //作業用ラインを消す
                if (tmpLine != null) tmpLine.UnDisp();
                tmpLine = null;
                //作業用四角を消す
                if (tmpRect != null) tmpRect.UnDisp();
                tmpRect = null;
                //貯めてきたラインを消す
                for (int i = 0; i < tmpLineList.Count; i++)
                {
                    tmpLineList[i].UnDisp();
                }
                tmpLineList.Clear();
                this.doubleClickFlag = false;
                selectStringFlag = false;

                return;
            }


            // Moves the counter from 3 to 4, the label-position stage.
            CommandCounter++;
            SetStatusMessage(CommandCounter);

            stringDirect = GetDirectInfo();
            //画面サイズを計算したいので、このタブで指定されているものに文字の向きをそろえる。
            uint lang = (uint)XmlInstance.XmlConfig.GetDatumDecimal("FixdString", "DefaultLanguageIndex", 0);
            if (lang == 1)
            {
                //英語
                stringDirect = CommonDef.StringYoko;
            }

            // `stringWidth` and `stringHeight` are filled in by reference and size the drag
            // rectangle here and in `BaseMouseMove`.
            GetStringArea(stringData, stringDirect, ref stringWidth, ref stringHeight);

            // For `StringYoko` the rectangle extends upward from the anchor point; otherwise it
            // extends downward.
            if (stringDirect == CommonDef.StringYoko)
            {
                tmpRect = new BaseRect(new DispPoint(MouseDownPos.X, MouseDownPos.Y - stringHeight), new DispPoint(MouseDownPos.X + stringWidth, MouseDownPos.Y));
            }
            else
            {
                tmpRect = new BaseRect(new DispPoint(MouseDownPos.X, MouseDownPos.Y), new DispPoint(MouseDownPos.X + stringWidth, MouseDownPos.Y + stringHeight));
            }
            mainPageDB.AddElement(tmpRect);
            tmpRect.DragDisp();

        }

        /// <summary>
        /// 作図領域でマウスが動いた時の動作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void BaseMouseMove(object sender, MouseEventArgs e)
        {
            //位置の取得は常に。
            Point tmpPos = e.GetPosition(mainPageDB.Ink);

            // Mouse movement is ignored while the list box is waiting for a choice.
            if (!doubleClickFlag || selectStringFlag)
            {
                //倍ダブってない、ダブってて文字選択してない;
                if (doubleClickFlag && selectStringFlag)
                {
                    //倍ダブ
                    //文字が枠から出ないように
                    if (stringDirect == CommonDef.StringYoko)
                    {
                        //横書き
                        tmpRect.D1 = new DispPoint(tmpPos.X, tmpPos.Y - stringHeight);
                        tmpRect.D2 = new DispPoint(tmpPos.X + stringWidth, tmpPos.Y);
                    }
                    else
                    {
                        tmpRect.D1 = new DispPoint(tmpPos.X, tmpPos.Y);
                        tmpRect.D2 = new DispPoint(tmpPos.X + stringWidth, tmpPos.Y + stringHeight);
                    }
                    tmpRect.UnDisp();
                    tmpRect.DragDisp();
                    MouseDownPos = tmpPos;
                }
                else if (CommandCounter > 0)
                {
                    // During segment collection, the rubber line stretches from the last fixed
                    // vertex to the snapped cursor.
                    tmpLine.UnDisp();
                    tmpLine.SetPoint(new SnapPoint(MouseDownPos.X, MouseDownPos.Y),
                        new SnapPoint(tmpPos.X, tmpPos.Y));
                    tmpLine.DragDisp();
                }
            }
        }

        /// <summary>
        /// Steps back one stage. All temporary graphics and any open list box are removed first,
        /// and both flags are cleared, so a right click at any stage returns to segment collection
        /// or ends the command.
        /// </summary>
        public override void BaseMouseRightButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // くりかえす場合
            Point tmpPos = e.GetPosition(mainPageDB.Ink);

            // 作業用のラインを消す
            if (tmpLine != null)
            {
                tmpLine.UnDisp();
            }
            if (tmpRect != null)
            {
                tmpRect.UnDisp();
            }

            //貯めてきたラインを消す
            for (int i = 0; i < tmpLineList.Count; i++)
            {
                tmpLineList[i].UnDisp();
            }

            ListBox childListBox = LogicalTreeHelper.FindLogicalNode(mainPage.elemInkPresenter, "BalListBOX") as ListBox;
            if (childListBox != null)
            {
                mainPage.elemInkPresenter.Children.Remove(childListBox);
            }

            // Example with segments A-B, B-C, C-D and counter 2: the counter becomes 1, so C-D is
            // dropped, the rubber line restarts at C and the counter is set back to 2.
            CommandCounter--;
            selectStringFlag = false;
            doubleClickFlag = false;
            lstBox.SelectionChanged -= lstBox_SelectionChanged;

            // A right click at the start stage drops the counter to -1 and ends the command
            // through `Status` without updating the message.
            if (CommandCounter < 0)
            {
                Status = false;
                return;
            }
            else if (CommandCounter == 0)
            {
                //一つの線を消したら終わり
                tmpLineList.Clear();
            }
            else
            {
                if (CommandCounter == 2)
                {
                    doubleClickFlag = false;
                }
                //最後の線を１つ消す
                BasePoint mPos = new UnitPoint(tmpLineList[tmpLineList.Count - 1].X1, tmpLineList[tmpLineList.Count - 1].Y1);
                tmpLineList.RemoveAt(tmpLineList.Count - 1);

                //残った連結線の書きなおし
                for (int i = 0; i < tmpLineList.Count; i++)
                {
                    tmpLineList[i].DragDisp();
                }
                //次の線の始点をかく

                //線リストが０になったら始点のみ
                //mPos.X,mPos.YはUnitPoint型にすること
                double w;
                double h;
                // If no segments remain, the state is "one point placed" (1); otherwise it is
                // "further points" (2). This also brings a counter of 3 or 4 back into the drawing
                // range.
                if (tmpLineList.Count == 0)
                {
                    w = mPos.X;
                    h = mPos.Y;
                    CommandCounter = 1;
                }
                else
                {
                    w = mPos.X;
                    h = mPos.Y;
                    CommandCounter = 2;
                }
                MouseDownPos = new Point(w, h);
                tmpLine = null;
                // The new rubber line starts with zero length at the anchor, as on the first
                // click.
                tmpLine = new BaseLine(new SnapPoint(MouseDownPos.X, MouseDownPos.Y),
                    new SnapPoint(w, h));
                mainPageDB.AddElement(tmpLine);
            }
            SetStatusMessage(CommandCounter);
        }

        /// <summary>
        /// 部屋の要素追加
        /// </summary>
        public override void AddElement(Point pos)
        {
            // Display level of the filled area, applied below.
            int DISPLEVEL = -15;

            // Stackに一時退避する
            mainPage.AddUndoStack(mainPageDB, true);

            // エリア作成
            BaseArea area = new BaseArea();
            // 線作成
            BaseLines lines = new BaseLines();

            // 作業用のラインを消す
            for (int i = 0; i < tmpLineList.Count; i++)
            {
                tmpLineList[i].UnDisp();

                if (i == 0)
                {
                    area.PosList.Add(new BasePoint(tmpLineList[i].X1, tmpLineList[i].Y1));
                    lines.PosList.Add(new BasePoint(tmpLineList[i].X1, tmpLineList[i].Y1));
                }
                area.PosList.Add(new BasePoint(tmpLineList[i].X2, tmpLineList[i].Y2));
                lines.PosList.Add(new BasePoint(tmpLineList[i].X2, tmpLineList[i].Y2));
            }
            area.PosNum = area.PosList.Count;
            area.FillFlag = 1;
            int[] color = new int[3];
            // 色は三角・四角・フリー形状の選択した塗りつぶし色
            //=ブラシ色を反映
            int index = (int)XmlInstance.XmlColor.GetDatumDecimal("RoomColorTabItem", "SelectTabIndex", 0);  //塗りつぶしのブラシ番号
            List<string> tabsection = new List<string>();
            for (int i = 0; i < XmlInstance.XmlColor.GetItemsCount("RoomColorTabItem", "TabItemSectionName"); i++)
            {
                string iro = XmlInstance.XmlColor.GetItemString("RoomColorTabItem", "TabItemSectionName", i, "");
                tabsection.Add(iro);        //グループ名格納
            }
            int iColor = (int)XmlInstance.XmlColor.GetDatumDecimal(tabsection[index], colorKey, 0);
            // The stored value is converted to an RGB triple for the fill, while the raw value is
            // kept as the line color.
            color = new ColorConvert().Colorref2RGB(iColor);
            area.FillColor = color;
            area.LineColor = iColor;
            area.LineType = 0;
            area.LineWidth = 1;
            area.DataKind = BaseDef.EL_ROOM;
            area.DispLevel = DISPLEVEL;
            mainPageDB.AddElement(area);

            lines.PosNum = lines.PosList.Count;
            lines.LineType = 0;
            lines.LineColor = 0;
            //BASE線色設定
            int kind = 1;  //FIXED
            // The outline width is the FIXED-kind wall thickness plus 65536.
            lines.LineWidth = 65536 + DialogManager.GetWallThickVal(kind);    //BASE線　FIXEDタブがある限りこの値を使うことにする
            lines.DataKind = BaseDef.EL_KWALL;
            lines.DispLevel = 0;
            mainPageDB.AddElement(lines);
            //文字
            if (stringData != NONSTRING)               //なし文字は文字列を持たないようにする。
            {
                BaseString elemString = SetStringElement(new Point(pos.X, pos.Y), stringData, stringDirect, stringWidth, stringHeight);
                mainPageDB.AddDB(elemString);
            }
            // 仮ID付けしたグループ化をする
            BaseGroup bg = new BaseGroup();
            //料金計算用のエリア情報をもったバルコニー形状
            bg.primList.Add(area);
            //枠線
            bg.primList.Add(lines);

            bg.DataKind = BaseDef.GRP_VERANDA;
            bg.GroupName = @"ベランダ・テラス:ベランダ21(フリー)";
            mainPageDB.AddDB(bg);


            // 再表示する
            mainPage.ReDispCommand(true, false, true);
        }


    }


}
