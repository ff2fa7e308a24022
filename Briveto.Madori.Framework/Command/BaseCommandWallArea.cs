/*
 * Implements an interactive polygon command: the user clicks vertices on the ink area, a
 * rubber-band line follows the pointer, and a double-click validates the shape and stores it as a
 * filled room, storage or floor area. For every mode except floor, the area is grouped with black
 * wall lines along each edge, including a closing edge back to the first vertex. Storage modes 1
 * to 3 also get a text label centered on the area. The mouse handlers share tmpLine (the rubber
 * band), tmpLineList (fixed edges), vertexList (clicked points), MouseDownPos (last vertex) and
 * CommandCounter (0 = no point yet, 1 = start point only, 2 = two or more points). Right-click
 * removes the last vertex, and BaseEndCommand hides every temporary line.
 */
using Briveto.Lib.CustomContorl;
using Briveto.Lib.XmlProfile;
using Briveto.Madori.Common;
using Briveto.Madori.DB;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace Briveto.Madori.Framework.Command
{
    /// <summary>
    /// BaseCommandWallArea
    /// </summary>
    public class BaseCommandWallArea : BaseCommand
    {
        /// <summary>tmpLine</summary>
        public BaseLine tmpLine;

        /// <summary>tmpLineList</summary>
        public List<BaseLine> tmpLineList = new List<BaseLine>();

        /// <summary>vertexList</summary>
        public List<Point> vertexList = new List<Point>();

        /// <summary>
        /// Filled by SetStatusMessage from ElementMode and reused in AddElement as the group name,
        /// so SetStatusMessage must have run before AddElement; the constructor's call guarantees
        /// this.
        /// </summary>
        private string roomName = "";

        /// <summary>建物面モード</summary>
        private int wallMode;

        /// <summary>建物面モード</summary>
        private CommandType ElementMode { get; set; }

        #region 登録処理
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public BaseCommandWallArea(MainPage page, CommandType mode, int wallmode) : base(page, "BaseCommandWallArea")
        {
            // CommandMode is always 壁ポリゴン; the actual kind of polygon (room, storage 1-4, floor)
            // is kept in ElementMode, and wallMode is later read as 0 = partition wall, anything
            // else = structural wall.
            this.CommandMode = CommandType.壁ポリゴン;
            this.wallMode = wallmode;
            this.ElementMode = mode;
            this.tmpLine = null;
            this.tmpLineList.Clear();
            //頂点配列初期化
            this.vertexList.Clear();
            // Besides showing the prompt, this call sets roomName for the chosen ElementMode.
            SetStatusMessage(this.CommandCounter);
        }



        /// <summary>
        /// 終了時の後処理
        /// </summary>
        public override void BaseEndCommand()
        {
            // Hides the rubber band and every fixed edge, empties both lists and resets the room
            // palette's CmdNo to 0, so no half-drawn polygon stays on screen after the command
            // ends.
            base.BaseEndCommand();

            //一時要素は全て非表示に管理へ戻す
            if (this.tmpLine != null)
                this.tmpLine.UnDisp();
            for (var i = 0; i < this.tmpLineList.Count; i++)
                this.tmpLineList[i].UnDisp();
            this.tmpLineList.Clear();
            this.vertexList.Clear();
            PaletteManager.RoomPalette.CmdNo = 0;
        }

        /// <summary>
        /// ステータスメッセージ設定
        /// </summary>
        ///<param name="cnt">カウント</param>
        public override void SetStatusMessage(int cnt)
        {
            string message = "";
            // A mode not listed here leaves roomName unchanged, which is the empty string if it
            // was never set.
            switch (ElementMode)
            {
                case CommandType.建物面ポリゴン作成:
                    roomName = "Rooms:部屋作成(多角形)";
                    break;
                case CommandType.収納面ポリゴン作成1:
                case CommandType.収納面ポリゴン作成2:
                case CommandType.収納面ポリゴン作成3:
                case CommandType.収納面ポリゴン作成4:
                    roomName = "Rooms:収納(多角形)";
                    break;
                case CommandType.床面ポリゴン作成:
                    roomName = "Rooms:床(多角形)";
                    break;
            }
            // Left-click never raises the counter above 2, so 2 means "at least two points"; any
            // other value only yields the fallback text with the raw count appended.
            switch (cnt)
            {
                case 0:
                    message = roomName + "：始点を指示してください(右クリックで操作終了)";
                    break;
                case 1:
                    message = roomName + "：次の点を指示してください";
                    break;
                case 2:
                    message = roomName + "：次の点を指示してください(ダブルクリックで確定)";
                    break;
                default:
                    message = roomName + "：???" + cnt;
                    break;
            }
            // Every prompt after the first point adds the hint that right-click steps back.
            if (cnt != 0)
                message = message + "(右クリックでやり直し)";
            mainPage.SetStatusBarMessage(message);
            //スクロールバーON/OFF
            SetScrollbarStatus(cnt == 0);
        }
        #endregion

        #region マウスイベント
        /// <summary>
        /// マウスボタン左ダウンイベント
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">引数</param>
        public override void BaseMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Point pos;
            // マウスポインタの座標を取得 インク領域
            pos = e.GetPosition(mainPageDB.Ink);
            // First click: the start point becomes MouseDownPos, a zero-length rubber band is
            // created there and the point is recorded as vertex 0; the counter moves to 1.
            if (this.CommandCounter == 0)
            {
                // 点が入力されている場合は、始点とする
                this.MouseDownPos = pos;

                // マウスポインタに線を表示する
                this.tmpLine = new BaseLine(new SnapPoint(this.MouseDownPos.X, this.MouseDownPos.Y), new SnapPoint(pos.X, pos.Y));
                mainPageDB.AddElement(this.tmpLine);
                this.vertexList.Add(pos);
                ++this.CommandCounter;
            }
            else
            {
                // A click on the same spot as the previous vertex is ignored, so no zero-length
                // edge or duplicate vertex is recorded.
                if ((SamePointCheck(MouseDownPos, pos, false, false) != false))
                {
                    //始点と終点が同じだったらスルー
                    return;
                }
                //一時要素は非表示に管理へ戻す
                this.tmpLine.UnDisp();
                this.tmpLine = null;

                //頂点を結ぶ線を作成
                var ele = new BaseLine(new SnapPoint(this.MouseDownPos.X, this.MouseDownPos.Y), new SnapPoint(pos.X, pos.Y));
                mainPageDB.AddElement(ele);
                this.vertexList.Add(pos);
                this.tmpLineList.Add(ele);

                //線を最終表示しておく
                for (var i = 0; i < this.tmpLineList.Count; i++)
                {
                    // Each fixed edge is hidden and drawn again in drag style so all edges stay
                    // visible.
                    this.tmpLineList[i].UnDisp();
                    this.tmpLineList[i].DragDisp();
                }

                //始点終点作成
                this.MouseDownPos = pos;//始点=開始点を始点とする
                // A new zero-length rubber band starts at the vertex just added; BaseMouseMove
                // stretches it toward the pointer.
                this.tmpLine = new BaseLine(new SnapPoint(this.MouseDownPos.X, this.MouseDownPos.Y), new SnapPoint(pos.X, pos.Y));
                mainPageDB.AddElement(this.tmpLine);
                //カウンタを増加
                if (this.CommandCounter < 2)
                    ++this.CommandCounter;
            }
            SetStatusMessage(this.CommandCounter);
            // Status is set true on every accepted click; a right-click that drops the counter
            // below zero sets it false.
            Status = true;
        }

        /// <summary>
        /// マウスボタン左ダブルクリックイベント
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">引数</param>
        public override void BaseMouseLeftButtonDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A polygon needs at least three clicked points; with fewer, the double-click does
            // nothing.
            if (this.vertexList.Count < 3) return; //終点候補が3以下は描けないので無効処理

            //終点を求める
            Point pos;
            // マウスポインタの座標を取得 インク領域
            pos = e.GetPosition(mainPageDB.Ink);

            // The double-click position is not added as a vertex; only the points already clicked
            // form the polygon. If the shape is rejected, the edges hidden by PreAddElement are
            // redrawn and all state is kept, so the user can go on clicking or right-click.
            if (!PreAddElement(pos))
            {
                //多角形エリアが作成出来ない場合は処理中断
                mainPage.SetStatusBarMessage("形状が不正なため確定できません。");

                //線を最終表示しておく
                for (var i = 0; i < this.tmpLineList.Count; i++)
                {
                    this.tmpLineList[i].UnDisp();
                    this.tmpLineList[i].DragDisp();
                }
                return;
            }

            // After a successful add, the counter and lists are reset so another polygon can be
            // drawn without leaving the command.
            AddElement(pos);
            this.CommandCounter = 0;//コマンドカウンター初期化
            tmpLine = null;     //作業用線Object初期化
            tmpLineList.Clear();//ワーク用線Object初期化
            this.vertexList.Clear();
            SetStatusMessage(this.CommandCounter);
        }

        /// <summary>
        /// 要素作成用の多角形を作成
        /// </summary>
        /// <param name="pos">座標</param>
        /// <returns>true:成功/false:失敗</returns>
        public override bool PreAddElement(Point pos)
        {
            // Builds an open point list from the fixed edges: the first edge's start, then each
            // edge's end. For vertices A, B, C, D (edges AB, BC, CD) this gives A, B, C, D; the
            // closing edge is not added. Each edge is also hidden.
            BaseArea area = new BaseArea();

            for (int ii = 0; ii < tmpLineList.Count; ii++)
            {
                tmpLineList[ii].UnDisp();
                if (ii == 0)
                {
                    area.PosList.Add(new BasePoint(tmpLineList[ii].X1, tmpLineList[ii].Y1));
                }
                area.PosList.Add(new BasePoint(tmpLineList[ii].X2, tmpLineList[ii].Y2));
            }
            area.PosNum = area.PosList.Count;

            // The result of CorectArea decides whether the double-click may go on to AddElement.
            return area.CorectArea();
        }

        /// <summary>
        /// 要素作成
        /// </summary>
        /// <param name="pos">座標</param>
        public override void AddElement(Point pos)
        {
            #region 線属性
            // Display levels read from config; the three floor levels fall back to -12, -11 and -9
            // when absent, and the wall level has no fallback argument.
            int FloorDispLevel1 = (int)XmlInstance.XmlConfig.GetDatumDecimal("表示レベル", "床面1", -12);
            int FloorDispLevel2 = (int)XmlInstance.XmlConfig.GetDatumDecimal("表示レベル", "床面2", -11);
            int FloorDispLevel3 = (int)XmlInstance.XmlConfig.GetDatumDecimal("表示レベル", "床面3", -9);
            int BuildingWallDispLevel = (int)XmlInstance.XmlConfig.GetDatumDecimal("表示レベル", "壁");
            #endregion

            // Rebuilds the same point list as PreAddElement, so PosList.Count equals
            // vertexList.Count.
            BaseArea area = new BaseArea();

            for (int ii = 0; ii < tmpLineList.Count; ii++)
            {
                tmpLineList[ii].UnDisp();
                if (ii == 0)
                {
                    area.PosList.Add(new BasePoint(tmpLineList[ii].X1, tmpLineList[ii].Y1));
                }
                area.PosList.Add(new BasePoint(tmpLineList[ii].X2, tmpLineList[ii].Y2));
            }
            area.PosNum = area.PosList.Count;

            #region 属性設定

            // The fill color key depends on the mode; floor sets it to "" to take the
            // palette-default branch below.
            string lineColorItem = "線デフォルト色";
            string fillColorItem = "面デフォルト色";

            switch (ElementMode)
            {
                case CommandType.建物面ポリゴン作成:
                    fillColorItem = "基本色";
                    break;
                case CommandType.収納面ポリゴン作成1:
                case CommandType.収納面ポリゴン作成2:
                case CommandType.収納面ポリゴン作成3:
                case CommandType.収納面ポリゴン作成4:
                    fillColorItem = "収納";
                    break;
                case CommandType.床面ポリゴン作成:
                    fillColorItem = "";
                    break;
                default:
                    break;
            }

            area.LineColor = (int)XmlInstance.XmlConfig.GetDatumDecimal("カラー属性", lineColorItem);
            area.FillFlag = (int)BaseArea.AREAFILL.FILL;

            // Reads the last selected color tab index, lists the tab section names and looks up
            // the fill color in that tab's section. The stored index must be smaller than the
            // number of sections, or the list lookup throws.
            if (!fillColorItem.Equals(""))
            {
                //前回選択タブ
                int tabIndex = (int)XmlInstance.XmlColor.GetDatumDecimal("RoomColorTabItem", "SelectTabIndex");

                //タブセクション名取得
                List<string> sectionNameList = new List<string>();
                int tabItemCount = XmlInstance.XmlColor.GetItemsCount("RoomColorTabItem", "TabItemSectionName");
                for (int ii = 0; ii < tabItemCount; ii++)
                {
                    string section = XmlInstance.XmlColor.GetItemString("RoomColorTabItem", "TabItemSectionName", ii);
                    sectionNameList.Add(section);
                }

                //カラー名取得
                string TabSectionName = sectionNameList[tabIndex];
                int fillColor = (int)XmlInstance.XmlColor.GetDatumDecimal(TabSectionName, fillColorItem);

                // The config value is converted from COLORREF form to RGB before use.
                area.FillColor = new ColorConvert().Colorref2RGB(fillColor);
            }
            else
            {
                // Floor areas use the main palette's default fill color for both outline and fill.
                area.LineColor = PaletteManager.MainPalette_DefColor_Fill;
                area.FillColor = new ColorConvert().Colorref2RGB(PaletteManager.MainPalette_DefColor_Fill);
            }

            // Only floor areas get a solid outline; room and storage areas get none, and their
            // edges are drawn by the wall lines created below.
            if (ElementMode == CommandType.床面ポリゴン作成)
            {
                area.LineType = LineTypeNo.Solid;
            }
            else
            {
                area.LineType = LineTypeNo.None;
            }

            area.LineWidth = LineBoldNo.GokuHoso;

            if (ElementMode == CommandType.床面ポリゴン作成)
            {
                area.DataKind = BaseDef.EL_FLOOR;
            }
            else
            {
                area.DataKind = BaseDef.EL_ROOM;
            }

            //部屋・収納・床は黒壁よりも下に表示する
            if (ElementMode == CommandType.建物面ポリゴン作成)
            {
                area.DispLevel = -14;
            }
            else if (ElementMode == CommandType.床面ポリゴン作成)
            {
                area.DispLevel = -13;
            }
            else
            {
                area.DispLevel = FloorDispLevel3;
            }
            #endregion



            // The area is added to the element DB and the undo stack is registered before any wall
            // line or label is created.
            mainPageDB.AddElement(area);

            //アンドゥスタック登録
            mainPage.AddUndoStack(mainPageDB, true);

            #region 要素登録
            //グループ化
            if (ElementMode != CommandType.床面ポリゴン作成)
            {
                //グループ管理DBインスタンス生成＆要素追加
                BaseGroup bg = new BaseGroup();
                // The group holds the area first and then each wall line, and is named after
                // roomName.
                bg.DataKind = BaseDef.GRP_MADORI;
                bg.GroupName = roomName;
                bg.primList.Add(area);

                //壁線インスタンス生成
                BaseLine wallLine = new BaseLine();
                // Wall lines are built from vertexList, one per consecutive pair, plus a closing
                // edge on the last pass. With 4 vertices, ii runs 1 to 3, giving v0-v1, v1-v2,
                // v2-v3 and, at ii = 3, v3-v0: four walls in total.
                for (int ii = 1; ii < area.PosList.Count; ii++)
                {
                    wallLine = new BaseLine(new SnapPoint(vertexList[ii - 1].X, vertexList[ii - 1].Y), new SnapPoint(vertexList[ii].X, vertexList[ii].Y));
                    wallLine.DataKind = BaseDef.EL_WALL;
                    wallLine.LineType = LineTypeNo.Solid;
                    wallLine.LineWidth = LineBoldNo.Futo;
                    wallLine.LineColor = (int)(COLOR_CODE.COLOR_BLACK);
                    // The group's display level is set from the configured wall level on each
                    // pass; the wall lines themselves get their level in the loop below.
                    bg.DispLevel = BuildingWallDispLevel;
                    mainPageDB.AddElement(wallLine);
                    bg.primList.Add(wallLine);

                    //最後の頂点から始点へ閉じる線を作成
                    if (ii == area.PosList.Count - 1)
                    {
                        wallLine = new BaseLine(new SnapPoint(vertexList[ii].X, vertexList[ii].Y), new SnapPoint(vertexList[0].X, vertexList[0].Y));
                        wallLine.DataKind = BaseDef.EL_WALL;
                        wallLine.LineType = LineTypeNo.Solid;
                        wallLine.LineWidth = LineBoldNo.Futo;
                        wallLine.LineColor = (int)(COLOR_CODE.COLOR_BLACK);
                        bg.DispLevel = BuildingWallDispLevel;
                        mainPageDB.AddElement(wallLine);
                        bg.primList.Add(wallLine);
                    }
                }

                // The area is also in primList but is skipped by the DataKind test; when
                // Maintenance/WallModeOff is non-zero, walls keep EL_WALL and the settings given
                // at creation.
                foreach (BaseElement ele in bg.primList)
                {
                    //壁のみ構造/間仕切り壁を指定する
                    if (ele.DataKind == BaseDef.EL_WALL
                     && (int)XmlInstance.XmlConfig.GetDatumDecimal("Maintenance", "WallModeOff") == 0)
                    {
                        int kind = BaseDef.EL_WALL;
                        // wallMode 0 makes every wall a partition wall and any other value a
                        // structural wall; BuildingWallDispLevel is replaced by the matching
                        // configured level before it is applied to each wall.
                        if (wallMode == 0)//柱芯
                        {
                            kind = BaseDef.EL_PARTITION_WALL;
                            BuildingWallDispLevel = (int)XmlInstance.XmlConfig.GetDatumDecimal("表示レベル", "間仕切り壁");
                        }
                        else//壁芯
                        {
                            kind = BaseDef.EL_STRUCTURAL_WALL;
                            BuildingWallDispLevel = (int)XmlInstance.XmlConfig.GetDatumDecimal("表示レベル", "構造壁");
                        }
                        ele.DataKind = kind;
                        ele.LineType = LineTypeNo.Solid;
                        ele.LineWidth = LineBoldNo.Futo;

                        // Only room polygons take their line width from the configured partition
                        // wall thickness. Storage walls keep the width Futo.
                        if (this.ElementMode == CommandType.建物面ポリゴン作成)
                        {
                            //壁厚
                            int type = (int)XmlInstance.XmlConfig.GetDatumDecimal("WALL", "WallThickTypePartitionWall");
                            // For rooms the partition-wall thickness type is used whatever
                            // wallMode selected.
                            ele.LineWidth = DialogManager.GetWallThickVal(type);
                        }

                        ele.DispLevel = BuildingWallDispLevel;
                    }
                }

                // Room and storage polygons are stored and shown as one group; a floor polygon is
                // stored and shown as the bare area.
                mainPageDB.AddDB(bg);
                bg.Disp();
            }
            else
            {
                mainPageDB.AddDB(area);
                area.Disp();
            }

            //作成した面文字はグループと別扱い
            int language = (int)XmlInstance.XmlConfig.GetDatumDecimal("FixdString", "DefaultLanguageIndex");
            string sstr = "";

            switch (ElementMode)
            {
                case CommandType.収納面ポリゴン作成1:
                    sstr = (language == (int)LANGUAGE.JAPAN) ? "押入" : "Storage";
                    break;
                case CommandType.収納面ポリゴン作成2:
                    int SyuunouType = (int)XmlInstance.XmlConfig.GetDatumDecimal("STRINGPLACETYPE", "SyuunouType");
                    sstr = SyuunouType == (int)CSP_TYPE1.物入れ ?
                            ((language == (int)LANGUAGE.JAPAN) ? "物入" : "Storage")
                             : ((language == (int)LANGUAGE.JAPAN) ? "収納" : "Storage");
                    break;
                case CommandType.収納面ポリゴン作成3:
                    int ClosetType = (int)XmlInstance.XmlConfig.GetDatumDecimal("STRINGPLACETYPE", "ClosetType");
                    sstr = ClosetType == (int)CSP_TYPE2.CL ?
                            ((language == (int)LANGUAGE.JAPAN) ? "ＣＬ" : "Closet")
                             : ((language == (int)LANGUAGE.JAPAN) ? "クローゼット" : "Closet");
                    break;
                case CommandType.収納面ポリゴン作成4:
                    sstr = "";
                    break;
            }
            //英語で文字配置機能なしならば、押し入れ、納戸は空になる
            if (mainPage.Tbar_Lang_Cmd_Mode.SelectedIndex >= 2)
            {
                sstr = "";
            }

            //文字改行を反映させる
            sstr = sstr.Replace("/#", System.Environment.NewLine);

            // A label is created for every mode other than room, floor and storage 4; among the
            // listed modes that leaves storage 1 to 3.
            if (ElementMode != CommandType.建物面ポリゴン作成 &&
                ElementMode != CommandType.床面ポリゴン作成 &&
                CommandType.収納面ポリゴン作成4 != ElementMode)
            {
                // Loads the font settings under 収納１ before fontSize is used below.
                GetFontInfo("収納１");
                BaseString moji = new BaseString();
                BasePoints bps = area.GetRectArea();
                double width = Math.Abs(bps.point1.X - bps.point2.X);
                double height = Math.Abs(bps.point1.Y - bps.point2.Y);
                // The label runs vertically when the area's bounding box is taller than wide, for
                // example 900 wide by 1800 high; English labels are always horizontal.
                if (width < height)
                {
                    moji.DirectInfo = CommonDef.StringTate;
                }
                else
                {
                    moji.DirectInfo = CommonDef.StringYoko;
                }
                if (language == (int)LANGUAGE.ENGLISH)
                {
                    moji.DirectInfo = CommonDef.StringYoko;
                }
                moji.Str = sstr;
                moji.FontSize = fontSize;
                moji.FontName = XmlInstance.XmlConfig.GetDatumString("STRINGPLACETYPE", "FontName");
                //幅高さ取得
                double height1 = 0;
                double width1 = 0;
                string font = new FontManager().GetFontNameJPToEN(moji.FontName);
                // The text size is measured in display terms at the current scale and converted to
                // unit length for the string's Width and Height.
                new TextBoxEx().GetTextSizeWh(moji.Str, font, moji.FontSize, moji.DirectInfo, 0, Coord.GetScale(0), ref width1, ref height1);
                moji.Width = Coord.ConvToUnitLength(width1);
                moji.Height = Coord.ConvToUnitLength(height1);


                // If the last point coincides with the first, it is left out of the centroid so
                // that vertex is not counted twice; for example, 5 points with the last equal to
                // the first use 4.
                int tmpCnt = area.PosList.Count;

                if (SamePointCheck(
                    new Point(area.PosList[0].X, area.PosList[0].Y),
                    new Point(area.PosList[area.PosList.Count - 1].X, area.PosList[area.PosList.Count - 1].Y),
                    false, false))
                {
                    //終点=始点なら、先頭と終点は同座標なので、先頭を除く
                    tmpCnt--;
                }
                BasePoint tmpPos = new BasePoint(0, 0);
                BaseGeo.GetGravityCenter(area.PosList, ref tmpPos, tmpCnt);

                // Shifts the anchor by half the text size so the label's middle lies at the
                // polygon's centroid.
                double offx = moji.Width / 2;
                double offy = moji.Height / 2;
                moji.AnglePosX = tmpPos.X - offx;
                moji.AnglePosY = tmpPos.Y - offy;

                moji.BackTransPerent = (int)XmlInstance.XmlConfig.GetDatumDecimal("STRINGPLACETYPE", "FontBackType");
                moji.DataKind = BaseDef.EL_STRING;
                moji.KindInfo = new FixdFontManager().getKindInfo(moji.Str);
                moji.DispLevel = 10;

                //原点座標
                BasePoint tmpBasePoint = new UnitPoint(tmpPos.X, tmpPos.Y);
                // Horizontal text is anchored half a text height above the centroid and vertical
                // text half a height below it, both half a width to the left.
                if (moji.DirectInfo == CommonDef.StringYoko)
                {

                    moji.SetParaString(new DispPoint(tmpBasePoint.X - (width1 / 2), tmpBasePoint.Y + (height1 / 2)),
                                           moji.Str,
                                           moji.FontName,
                                           moji.FontSize,
                                           moji.BackTransPerent,
                                           new FixdFontManager().getKindInfo(moji.Str),
                                           PaletteManager.MainPalette_DefColor_Font,
                                           moji.DirectInfo, 0.0);
                }
                else
                {
                    //文字生成
                    moji.SetParaString(new DispPoint(tmpBasePoint.X - (width1 / 2), tmpBasePoint.Y - (height1 / 2)),
                                           moji.Str,
                                           moji.FontName,
                                           moji.FontSize,
                                           moji.BackTransPerent,
                                           new FixdFontManager().getKindInfo(moji.Str),
                                           PaletteManager.MainPalette_DefColor_Font,
                                           moji.DirectInfo, 0.0);
                }

                BasePoints areaRect = area.GetRectArea();
                BasePoints strRect = moji.GetRectArea();
                List<BasePoint> posList1 = new List<BasePoint>(); //納戸
                posList1.Add(new BasePoint(areaRect.point1.X, areaRect.point1.Y));
                posList1.Add(new BasePoint(areaRect.point1.X, areaRect.point2.Y));
                posList1.Add(new BasePoint(areaRect.point2.X, areaRect.point2.Y));
                posList1.Add(new BasePoint(areaRect.point2.X, areaRect.point1.Y));

                // The second pass centers the text exactly: the offset between the area's centroid
                // and the centroid of the string's own points is converted to display length, with
                // Y negated, and applied with Move.
                BasePoint gravityCenterRoom = new BasePoint(0, 0);     //要素全体に対しての重心
                BaseGeo.GetGravityCenter(area.PosList, ref gravityCenterRoom, 0);

                BasePoint gravityCenterStr = new BasePoint(0, 0);     //文字列全体に対しての重心
                BaseGeo.GetGravityCenter(moji.StrPosList, ref gravityCenterStr, 0);

                double XMovevalue = 0.0;
                double YMovevalue = 0.0;

                XMovevalue = gravityCenterRoom.X - gravityCenterStr.X;
                YMovevalue = gravityCenterRoom.Y - gravityCenterStr.Y;

                XMovevalue = Coord.ConvToDisplayLength(XMovevalue);
                YMovevalue = Coord.ConvToDisplayLength(YMovevalue * -1.0);
                moji.Move(XMovevalue, YMovevalue);


                // The label takes the partition-wall palette color only when the WallStrColor
                // setting is BLACK; otherwise it keeps the font color given in SetParaString.
                int defcolor = PaletteManager.WallLineColor_PartitionWall;
                //壁文字の色を真っ黒にする設定の場合
                if ((int)XmlInstance.XmlConfig.GetDatumDecimal("WALL", "WallStrColor") == (int)WALL_STRING_COLOR.BLACK)
                {
                    //建物面(黒壁ポリゴン)の文字を黒くする
                    moji.LineColor = defcolor;
                }
                // The alignment point comes from config, with 5 as the fallback.
                moji.setAlignmentPoint((int)XmlInstance.XmlConfig.GetDatumDecimal("STRING", "AlignmentPoint", 5));
                mainPageDB.AddDB(moji);
                moji.Disp();
            }
            #endregion

            //再表示
            mainPage.ReDispCommand(true, false, true);
        }

        /// <summary>
        /// マウス移動時のイベント
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">引数</param>
        public override void BaseMouseMove(object sender, MouseEventArgs e)
        {
            // マウスの位置を取得　インク領域内
            Point pos = e.GetPosition(mainPageDB.Ink);

            // The rubber band exists only after the first point; it is hidden, moved from the last
            // vertex to the pointer and redrawn.
            if (this.CommandCounter > 0)
            {
                //一時要素は非表示に管理へ戻す
                this.tmpLine.UnDisp();
                // 線を次のマウスポインタ位置に移動する
                tmpLine.SetPoint(new SnapPoint(this.MouseDownPos.X, this.MouseDownPos.Y), new SnapPoint(pos.X, pos.Y));
                // 更新した線を表示する
                this.tmpLine.DragDisp();
            }
        }

        /// <summary>
        /// マウスボタン右ダウンイベント
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">引数</param>
        public override void BaseMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // マウスポインタの座標を取得 インク領域
            e.GetPosition(mainPageDB.Ink);

            //一時要素は非表示に管理へ戻す
            if (this.tmpLine != null)
                this.tmpLine.UnDisp();
            
            for (var i = 0; i < this.tmpLineList.Count; i++)
                this.tmpLineList[i].UnDisp();

            // A right-click with no point placed takes the counter below zero, sets Status false
            // and returns without touching the prompt.
            --this.CommandCounter;
            if (this.CommandCounter < 0)
            {
                Status = false;
                return;
            }

            // Counter 0 here means only the start point existed, so the vertex list is cleared and
            // the next left-click starts over.
            if (this.CommandCounter == 0)
            {
                //作業用の線Objectを初期化
                tmpLineList.Clear();
                this.vertexList.Clear();
            }
            else
            {
                //最後に1個前の線の終点の座標を取得しておく
                var pt = new UnitPoint(tmpLineList[tmpLineList.Count - 1].X1, tmpLineList[tmpLineList.Count - 1].Y1);

                //作業用のLine Objectのうち、最後に追加したデータを削除する
                tmpLineList.RemoveAt(tmpLineList.Count - 1);
                // The last edge and last vertex are removed together, which keeps vertexList one
                // entry longer than tmpLineList.
                this.vertexList.RemoveAt(vertexList.Count - 1);

                //ワークに残った最後の線を表示
                for (var i = 0; i < tmpLineList.Count; i++)
                    tmpLineList[i].DragDisp();

                double x;double y;
                // Because the stored counter stops at 2, it is rebuilt from what remains. For A,
                // B, C (edges AB and BC), removing BC leaves AB, so the counter is 2 and drawing
                // resumes from B. For A, B, removing AB leaves no edges, so the counter is 1 and
                // drawing resumes from A.
                if (tmpLineList.Count == 0)
                {
                    //最初は2段目ステータス
                    x = pt.X;
                    y = pt.Y;
                    this.CommandCounter = 1;
                }
                else
                {
                    x = pt.X;
                    y = pt.Y;
                    this.CommandCounter = 2;
                }
                this.MouseDownPos = new Point(x, y);
                this.tmpLine = null;
                // A new zero-length rubber band starts at the restored vertex; the next mouse move
                // stretches it.
                this.tmpLine = new BaseLine(new SnapPoint(this.MouseDownPos.X, this.MouseDownPos.Y), new SnapPoint(x, y));
                mainPageDB.AddElement(this.tmpLine);
            }

            // Updates the prompt and scrollbar state for the restored counter.
            SetStatusMessage(this.CommandCounter);
        }
        #endregion
    }
}
