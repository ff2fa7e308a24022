/*
 * Serves as the base class for interactive drawing commands on the main page. The constructor
 * stores the page and its element DB in static fields that every command instance shares, resets
 * the cursor and the palette command number, and records the current snap index. It then calls the
 * virtual SetSnapMode and ReDrawDispLay, in that order. Input handlers are virtual no-ops for
 * derived commands to override; only Escape does anything here, clearing Status. BaseEndCommand
 * resets the command's state, re-enables scrolling and restores any snap mode changed through
 * ChangeSnap; the two snap methods coordinate through the page's bakSnapModeIndex, where -1 means
 * nothing saved.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Briveto.Madori.Framework.Command
{
    public class BaseCommand : UserControl
    {
        private static readonly log4net.ILog Log4net = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Counts command constructions across all instances; it is used only to number the debug
        /// log line.
        /// </summary>
        private static long CommandStartCounter = 0;

        /// <summary>
        /// Set to COM_NON by the base constructor and BaseEndCommand; derived commands assign their
        /// own mode after the base constructor returns.
        /// </summary>
        public Common.CommandType CommandMode
        {
            set;
            get;
        }

        /// <summary>
        /// Step index within the command; derived classes pass it to SetStatusMessage to pick the
        /// prompt and the scrollbar state.
        /// </summary>
        public int CommandCounter
        {
            set;
            get;
        }

        public bool SelectElemClear
        {
            set;
            get;
        }

        public string CommandName = "";

        public Point MouseDownPos;
        /// <summary>
        /// True while the command is active; Escape and BaseEndCommand set it to false.
        /// </summary>
        public bool Status = true;
        public string LastMessage = "";
        /// <summary>
        /// Static, so each new command overwrites these and every instance then works against the
        /// most recently constructed page.
        /// </summary>
        public static MainPage mainPage;
        public static DB.ElemDB mainPageDB;

        /// <summary>
        /// Defaults used until GetFontInfo overwrites them.
        /// </summary>
        public string fontFace = "Meiryo UI";
        public int fontSize = 18;
        public string fontName;

        public BaseCommand(MainPage page, string cmdName)
        {
            // Pre-increment, so the first command ever constructed logs number 1.
            Log4net.DebugFormat("{0} / コマンド実行:[{1} / {2}]", nameof(BaseCommand), ++CommandStartCounter, cmdName);
            mainPage = page;
            mainPageDB = mainPage.MainDB;
            CommandName = cmdName;
            CommandCounter = 0;
            CommandMode = Common.CommandType.COM_NON;
            Status = true;

            // スナップモードにする
            mainPageDB.Ink.Cursor = System.Windows.Input.Cursors.Arrow;
            Common.PaletteManager.MainPaletteCmdNo = -1;

            // Snapshot of the snap selection; bakSnapModeIndex = -1 marks that no temporary snap
            // change has been saved yet.
            mainPage.nowSnapModeIndex = mainPage.Tbar_GridDiv_Cmd_Snap.SelectedIndex;
            mainPage.bakSnapModeIndex = -1;
            // These virtual calls run derived overrides before the derived constructor body, so
            // fields assigned in that body are still unset when the overrides run.
            SetSnapMode();

            ReDrawDispLay();
        }

        /// <summary>
        /// Resets the step state and sets Status false, re-enables the scroll controls and puts
        /// back a snap mode saved by ChangeSnap.
        /// </summary>
        public virtual void BaseEndCommand()
        {
            CommandMode = Common.CommandType.COM_NON;
            CommandName = "BaseEndCommand";
            CommandCounter = 0;
            Status = false;
            mainPageDB.Ink.Cursor = System.Windows.Input.Cursors.Arrow;
            SetScrollbarStatus(true);
            ReSetSnapMode();
        }

        /// <summary>
        /// カーソルメッセージを設定する
        /// </summary>
        /// <param name="cnt">メッセージ種類</param>
        public virtual void SetStatusMessage(int cnt)
        {
            // Counts 0 to 2 give an empty message and any other count an error text with the
            // number appended; scrolling stays enabled only at count 0.
            string strMsg = "";
            switch (cnt)
            {
                case 0:
                    strMsg = "";
                    break;
                case 1:
                    strMsg = "";
                    break;
                case 2:
                    strMsg = "";
                    break;
                default:
                    strMsg = "エラー？" + cnt;
                    break;
            }
            mainPage.SetStatusBarMessage(strMsg);
            SetScrollbarStatus(cnt == 0 ? true : false);
        }

        /// <summary>
        /// エレメント追加を行う前に呼ばれる処理
        /// </summary>
        /// <param name="pos">マウス座標</param>
        /// <returns>false：そのまま[AddElement]を実行する　true：何もしない</returns>
        public virtual bool PreAddElement(Point pos)
        {
            // The base never intercepts, so AddElement proceeds.
            return false;
        }

        public virtual void AddElement(Point pos)
        {
            return;
        }

        #region  ----- イベント -----

        public virtual void BaseMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            return;
        }

        public virtual void BaseMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            return;
        }

        public virtual void BaseMouseRightButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            return;
        }

        public virtual void BaseMouseRightButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            return;
        }

        public virtual void BaseMouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            return;
        }

        public virtual void BaseMouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            return;
        }

        public virtual void BaseMouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            return;
        }

        public virtual void BaseMouseLeftButtonDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            return;
        }

        public virtual void BaseKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Only flags the command as finished; it does not call BaseEndCommand or undisplay
            // anything.
            if (e.Key == System.Windows.Input.Key.Escape)
            {// エスケープキー
                Status = false;
                return;
            }
        }

        public virtual void BaseKeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            return;
        }

        public virtual void ReDrawDispLay()
        {
            // The base redraw just empties the current selection.
            mainPageDB.SelectElem.Clear();
        }

        public virtual void MakeLogTraceData(DB.BaseElement elem)
        {
            string TraceData = elem.SaveLogTraceData();
            Log4net.InfoFormat("CMD_MAKE_ELEM {0}", TraceData);
        }
        #endregion

        #region  ----- マーク -----
        /// <summary>
        /// クリックした時に表示させるマーカー
        /// </summary>
        /// <param name="pos">表示位置</param>
        public virtual void MarkPointDisp(Point pos)
        {
            // Builds an X of two diagonals of half-size len, where len is 10 converted to unit
            // length; e.g. pos (100,100) and len 5 give (105,105)-(95,95) and (95,105)-(105,95).
            // Both lines and a group holding them go into the DB, and only the group is
            // drag-drawn.
            double len = DB.Coord.ConvToUnitLength(10);
            DB.BaseLine lin0 = new DB.BaseLine(new DB.DispPoint(pos.X, pos.Y), new DB.DispPoint(pos.X, pos.Y));
            DB.BaseLine lin1 = new DB.BaseLine(new DB.DispPoint(pos.X, pos.Y), new DB.DispPoint(pos.X, pos.Y));
            lin0.DataKind = DB.BaseDef.EL_MARKPOINT;
            lin1.DataKind = DB.BaseDef.EL_MARKPOINT;
            lin0.X1 += len;
            lin0.Y1 += len;
            lin0.X2 -= len;
            lin0.Y2 -= len;
            lin1.X1 -= len;
            lin1.Y1 += len;
            lin1.X2 += len;
            lin1.Y2 -= len;
            lin0.LineType = 0; // 実線
            lin1.LineType = 0; // 実線
            mainPageDB.AddElement(lin0);
            mainPageDB.AddElement(lin1);
            DB.BaseGroup grp = new DB.BaseGroup();
            grp.DataKind = DB.BaseDef.EL_MARKPOINT;
            grp.primList.Add(lin0);
            grp.primList.Add(lin1);
            mainPageDB.AddElement(grp);
            grp.DragDisp();
        }
        public virtual void MarkPointUnDisp()
        {
            // Removes the marker by having the page redisplay instead of deleting the marker
            // elements.
            mainPage.ReDispCommand(true, false, true);
        }
        #endregion

        #region  ----- スナップ -----
        protected virtual void SetSnapMode()
        {

        }
        /// <summary>
        /// Saves the original index only on the first change, so a series of changes still restores
        /// the original: now 0, ChangeSnap(2) saves 0, then ChangeSnap(3) keeps 0.
        /// </summary>
        public void ChangeSnap(int snapIndex)
        {
            if (mainPage.nowSnapModeIndex != snapIndex)
            {
                if (mainPage.bakSnapModeIndex == -1)
                {
                    mainPage.bakSnapModeIndex = mainPage.nowSnapModeIndex;
                }
                mainPage.Tbar_GridDiv_Cmd_Snap.SelectedIndex = snapIndex;
            }
        }

        protected virtual void ReSetSnapMode()
        {
            // The backup is reset to -1 before the selector is changed, so a repeated call does
            // nothing.
            if (mainPage.bakSnapModeIndex != -1)
            {
                int backMode = mainPage.bakSnapModeIndex;
                mainPage.bakSnapModeIndex = -1;
                mainPage.Tbar_GridDiv_Cmd_Snap.SelectedIndex = backMode;
            }
        }
        #endregion

        #region  ----- スクロールバー -----
        /// <summary>
        /// Enables or disables both scrollbars and their four end buttons together.
        /// </summary>
        protected virtual void SetScrollbarStatus(bool isEnabled)
        {
            mainPage.vScrollBar.IsEnabled = isEnabled;
            mainPage.vTopButton.IsEnabled = isEnabled;
            mainPage.vBottomButton.IsEnabled = isEnabled;
            mainPage.hScrollBar.IsEnabled = isEnabled;
            mainPage.hLeftButton.IsEnabled = isEnabled;
            mainPage.hRightButton.IsEnabled = isEnabled;
        }
        #endregion

        #region  ----- 文字列 -----

        protected void GetFontInfo(string name)
        {
            // An empty name leaves the current face and size unchanged.
            if (name != "")
            {
                // Nameにフォントフェイス部分があるかの判定する
                if (name.Contains(":"))
                {
                    // In the "key:size" form the face is looked up by the part before the first
                    // colon and the size is parsed from the next part; e.g. "A:24" gives A's face
                    // and size 24. int.Parse throws if that part is not an integer.
                    var allLangList = new Common.XmlFixdFontLangSelect().GetLang();
                    string[] fontInfo = name.Split(':');
                    fontFace = allLangList.GetDatumString(fontInfo[0], "FontFace", "");
                    fontSize = int.Parse(fontInfo[1]);
                }
                else
                {
                    var allLangList = new Common.XmlFixdFontLangSelect().GetLang();
                    fontFace = allLangList.GetDatumString(name, "FontFace", "");
                    // Without a colon both face and size come from the language list, and the size
                    // falls back to the current fontSize.
                    fontSize = (int)allLangList.GetDatumDecimal(name, "FontSize", fontSize);
                }
            }
        }

        /// <summary>
        /// 文字列1文字分の描画領域を求める
        /// </summary>
        /// <param name="stringData">文字列</param>
        /// <param name="direct">方向</param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        protected void GetStringArea(string stringData, int direct, ref double width, ref double height)
        {
            // Measures the text through a temporary TextBoxEx at the current scale, using the
            // English form of the font face; the results come back through the ref parameters.
            Lib.CustomContorl.TextBoxEx tmp = new Lib.CustomContorl.TextBoxEx();
            tmp.GetTextSizeWh(stringData, new Common.FontManager().GetFontNameJPToEN(fontFace), fontSize, direct, 0, DB.Coord.GetScale(0), ref width, ref height);
        }

        protected DB.BaseString SetStringElement(Point pos, string stringData, int directInfo, double width, double height)
        {
            DB.BaseString DataElem = new DB.BaseString();
            DataElem.SetParaString(
                    new DB.DispPoint(pos.X, pos.Y),
                    stringData,
                    fontFace,
                    fontSize,
                    (int)Common.XmlInstance.XmlConfig.GetDatumDecimal("STRING", "Transparent", 0),
                    new Common.FixdFontManager().getKindInfo(stringData),
                    Common.PaletteManager.MainPalette_DefColor_Font,
                    directInfo,
                    0);
            // The wall-colour override applies only when the WALL/WallStrColor setting equals 1;
            // otherwise the default font colour set above stays.
            var strColor = Common.PaletteManager.WallLineColor_PartitionWall;      // 取得した文字は、壁と同じ線色で表示する
            if ((int)Common.XmlInstance.XmlConfig.GetDatumDecimal("WALL", "WallStrColor", 0) == 1)
            {
                DataElem.LineColor = strColor;
            }

            return DataElem;
        }

        /// <summary>
        /// When snap is true the second point is passed as a SnapPoint, while the first is always a
        /// DispPoint; sameXorY switches to the SamaPontXorY comparison.
        /// </summary>
        protected bool SamePointCheck(Point pos0, Point pos, bool snap = true, bool sameXorY = false)
        {
            bool sameFlag = false;
            if (sameXorY == false)
            {
                if (snap)
                {
                    sameFlag = DB.Coord.SamaPont(new DB.DispPoint(pos0.X, pos0.Y), new DB.SnapPoint(pos.X, pos.Y));
                }
                else
                {
                    sameFlag = DB.Coord.SamaPont(new DB.DispPoint(pos0.X, pos0.Y), new DB.DispPoint(pos.X, pos.Y));
                }
            }
            else
            {
                if (snap)
                {
                    sameFlag = DB.Coord.SamaPontXorY(new DB.DispPoint(pos0.X, pos0.Y), new DB.SnapPoint(pos.X, pos.Y));
                }
                else
                {
                    sameFlag = DB.Coord.SamaPontXorY(new DB.DispPoint(pos0.X, pos0.Y), new DB.DispPoint(pos.X, pos.Y));
                }
            }
            return sameFlag;
        }
        #endregion

    }
}
