/*
 * Serves as the main drawing window: it owns the shown plan (MainDB), the clipboard database, the
 * undo and redo stacks and the grid database, and it converts between screen pixels and drawing
 * units through the static Coord. Mouse and key events on the drawing area go to the current
 * command object through ForwardToCommand; when no command is running, left-button presses select
 * elements or drag the selection here instead. Nearly every change ends in ReDispCommand, which
 * clears the drawing panel except for command text and list boxes, rebuilds the grid for the
 * visible range, redraws every element and pins the trace underlay. File actions load and save
 * through ElemDB, queue thumbnail and sync jobs in stack files and run helper programs
 * synchronously. Palettes are built from configuration sections named after each tab header, and
 * many startup values come from the XML configuration with built-in defaults.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Briveto.Madori.Common;
using Briveto.Madori.DB;
using Briveto.Madori.Framework.Command;
using Briveto.Madori.Framework.Dialog;
using C1.WPF;
using C1.WPF.Docking;

namespace Briveto.Madori.Framework
{
    /// <summary>
    /// メイン画面。図面(MainDB)と作図領域を持ち、コマンドにマウス・キー操作を渡す
    /// </summary>
    public partial class MainPage : Window
    {
        private static readonly log4net.ILog Log4net = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>表示倍率 1 のときの 1 ピクセルあたりの単位長</summary>
        private const int DotUnit = 10;

        /// <summary>図面ファイルの種類</summary>
        private const string FileFilter = "間取り図(*.mzr)|*.mzr|ライブラリ(*.mzl)|*.mzl";

        /// <summary>
        /// 表示中の図面。コマンドが参照を保持するため、インスタンスは差し替えずに中身を入れ替える
        /// </summary>
        public ElemDB MainDB = new ElemDB();

        /// <summary>コピーした要素</summary>
        public ElemDB CopyDB = new ElemDB();

        /// <summary>元に戻す/やり直しの図面</summary>
        public Stack<ElemDB> UndoDB = new Stack<ElemDB>();
        /// <summary>
        /// Each entry is a full copy made by CreateCopy. AddUndoStack empties this stack on every
        /// new change, so redo only works straight after one or more undo steps.
        /// </summary>
        public Stack<ElemDB> RedoDB = new Stack<ElemDB>();

        /// <summary>グリッド線</summary>
        public GridDB GridLineDB = new GridDB();

        /// <summary>スナップモード(Tbar_GridDiv_Cmd_Snap の位置)と、コマンドが変更する前の値</summary>
        public int nowSnapModeIndex = 0;
        public int bakSnapModeIndex = -1;

        /// <summary>壁結合の指定(コマンド要求のたびに設定される)</summary>
        public bool WallBond { get; private set; }

        /// <summary>パレットごとの BasePanel(キーはセクション名)</summary>
        private Dictionary<string, BasePanel> basePanels = new Dictionary<string, BasePanel>();

        /// <summary>
        /// EndCurrentCommand and ForwardToCommand read and write this backing field directly, which
        /// bypasses the Status filter in the CurrentCommand setter.
        /// </summary>
        private BaseCommand currentCommand = null;
        /// <summary>
        /// Captured from the XAML title in the constructor so that SetWindowTitle can append the
        /// plan name without names piling up on repeated calls.
        /// </summary>
        private string titleBase = "";

        /// <summary>変更のある図面を自動バックアップする間隔</summary>
        private DispatcherTimer autoBackupTimer = new DispatcherTimer() { Interval = TimeSpan.FromMinutes(1) };

        /// <summary>
        /// 実行中のコマンド。終了済み(Status=false)のコマンドは保持しない
        /// </summary>
        public BaseCommand CurrentCommand
        {
            get { return currentCommand; }
            // A command that is already finished when it is assigned is dropped here. Because of
            // this, mouse and key events are never forwarded to it, and CurrentCommand reads as
            // null.
            set { currentCommand = (value != null && value.Status) ? value : null; }
        }

        public MainPage()
        {
            InitializeComponent();
            // This must run after InitializeComponent so that the title set in XAML is already
            // available.
            titleBase = Title;
            // All three databases draw onto the same drawing panel, so grid lines, plan elements
            // and copied elements share one visual surface.
            MainDB.Ink = elemInkPresenter;
            CopyDB.Ink = elemInkPresenter;
            GridLineDB.Ink = elemInkPresenter;

            // 座標系(半間 = グリッドの幅、原点を中心に表示)
            Coord.SetInitialParameter(GetHalfKenUnit(), DotUnit, GetDefaultScale(), 2);
            Coord.SetDisplayCenter(new BasePoint(0, 0));

            // The configured colors are integers, and ColorConvert.Colorref2Color turns them into
            // WPF colors.
            ColorConvert colorConvert = new ColorConvert();
            elemInkPresenter.Background = new SolidColorBrush(colorConvert.Colorref2Color((int)XmlInstance.XmlConfig.GetDatumDecimal("FrameWork", "BackGraundColor", 16777215)));
            // The background image folder setting chooses which key sets the status text color.
            // The value "white" picks MessageColorWhite; any other value, including the default
            // "black", picks MessageColorBlack.
            string imageFolder = XmlInstance.XmlConfig.GetDatumString("System", "SystemBackColorImageFolderName", "black");
            statusTextBlock.Foreground = new SolidColorBrush(colorConvert.Colorref2Color((int)XmlInstance.XmlConfig.GetDatumDecimal("System", imageFolder == "white" ? "MessageColorWhite" : "MessageColorBlack", 16777215)));

            // GridSettingCommand passes nowSnapModeIndex in the last position of
            // Coord.SetInitialParameter, so the 2 given there above matches this starting snap
            // selection.
            Tbar_GridDiv_Cmd_Snap.SelectedIndex = 2;
            // The language mode combo starts at the configured index, which is 0 when the key is
            // missing.
            Tbar_Lang_Cmd_Mode.SelectedIndex = (int)XmlInstance.XmlConfig.GetDatumDecimal("FixdString", "DefaultLanguageIndex", 0);
            // グリッド設定ダイアログと同じく、チェック状態はグリッドを表示しないことを表す
            Tbar_Grid_Cmd_GridShow.IsChecked = (int)XmlInstance.XmlConfig.GetDatumDecimal("ToolBar", "GridDisp", 1) == 0;

            // A debug menu value of 1 shows both the developer toolbar and the status grid, and
            // any other value hides them. Because elemInkPresenter_MouseMove writes coordinates
            // only while statusbarGrid is visible, this setting also turns the coordinate readout
            // on or off.
            Visibility debugVisibility = (int)XmlInstance.XmlConfig.GetDatumDecimal("Maintenance", "DebugMenu", 0) == 1 ? Visibility.Visible : Visibility.Hidden;
            Tbar_Dev.Visibility = debugVisibility;
            statusbarGrid.Visibility = debugVisibility;

            // The favorites copy runs before InitPalettes. As a result, when the favorites tab is
            // built from its Palette section, that section already holds the copied UserCommand
            // items.
            InitPaletteUserCommandCopy();
            InitPalettes();
            InitTraceMode();
            InitPaletteStates();
            SetDirectionPosition();
            PaintDirectionButton(PaletteManager.MainPalette_DirectionAngle);
            // App.saveFileName can already be set when the window is created, so the title shows
            // that plan. An empty name leaves the base title.
            SetWindowTitle(App.saveFileName);
        }

        #region ステータス・タイトル

        /// <summary>
        /// ステータスバーにメッセージを表示する
        /// </summary>
        public void SetStatusBarMessage(string message)
        {
            statusTextBlock.Text = message;
        }

        /// <summary>
        /// ウィンドウタイトルに図面名を表示する
        /// </summary>
        public void SetWindowTitle(string fileName)
        {
            // For example, a base title "T" and "C:\\plans\\house.mzr" give "T - house". An empty
            // name restores the base title alone.
            Title = fileName.Length == 0 ? titleBase : titleBase + " - " + Path.GetFileNameWithoutExtension(fileName);
        }

        /// <summary>
        /// 指定したファイルが表示中の図面か
        /// </summary>
        public bool IsChackOpenFile(string fileName)
        {
            // Both paths are made absolute and compared without regard to case, so "C:\\A\\x.mzl"
            // and "c:\\a\\..\\a\\X.MZL" match. When no plan is open (empty name), the method
            // returns false without comparing.
            return App.saveFileName.Length > 0 && string.Compare(Path.GetFullPath(fileName), Path.GetFullPath(App.saveFileName), true) == 0;
        }

        /// <summary>
        /// 大文字小文字を区別せずに pattern の文字列をそのまま置き換える
        /// </summary>
        public string RegexReplace(string pattern, string input, string replacement)
        {
            // Regex.Escape makes every character of pattern literal, so "a.b" replaces only "a.b"
            // and not "axb". Because case is ignored, pattern "abc" also replaces "ABC" in input.
            return Regex.Replace(input, Regex.Escape(pattern), replacement, RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// バージョン情報(本体と各ライブラリ)。各項目は AssemblyVersion.GetAssembly2 と同じ並び
        /// </summary>
        public List<List<string>> GetVersions2()
        {
            // The first row holds the eight version resource fields of this assembly in the order
            // listed. The next four rows come from the libraries in a fixed order, so callers can
            // pick rows by position.
            FileVersionInfo info = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
            return new List<List<string>>
            {
                new List<string> { info.FileDescription, info.Comments, info.CompanyName, info.ProductName, info.LegalCopyright, info.LegalTrademarks, info.FileVersion, info.ProductVersion },
                Lib.Geo2D.AssemblyVersion.GetAssembly2(),
                Lib.VerticalTextContorl.AssemblyVersion.GetAssembly2(),
                Lib.XmlProfile.AssemblyVersion.GetAssembly2(),
                DB.AssemblyVersion.GetAssembly2(),
            };
        }

        #endregion

        #region コマンド

        /// <summary>
        /// メニューの行(Tag)を BaseCommandExec で実行する
        /// </summary>
        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            // Five empty fields are appended to whatever the Tag holds. For example, Tag "C,5"
            // becomes "C,5,,,,,", and a null Tag becomes ",,,,,".
            string cmdData = ((FrameworkElement)sender).Tag + ",,,,,";
            // パレットのボタンと同じく、コマンドの行は実行中のコマンドを終えてから実行する
            if (cmdData.StartsWith("C,"))
            {
                EndCurrentCommand();
            }
            // The previous command is passed in; it is null when EndCurrentCommand has just run.
            // The result goes through the CurrentCommand setter, so a command that is already
            // finished is not kept.
            CurrentCommand = new BaseCommandExec().CreateCommad(this, cmdData, CurrentCommand);
        }

        /// <summary>
        /// 実行中のコマンドを終了する
        /// </summary>
        public void EndCurrentCommand()
        {
            // The field is cleared before BaseEndCommand runs. As a result, code that reads
            // CurrentCommand while the command ends sees no command, and a second call cannot end
            // the same command twice.
            BaseCommand command = currentCommand;
            currentCommand = null;
            if (command != null)
            {
                command.BaseEndCommand();
            }
            // The status bar is cleared even when no command was running.
            SetStatusBarMessage("");
            // 終えたコマンドのボタンのチェックを外す(パレットのボタンは BasePanel が次のコマンドでチェックする)
            foreach (BasePanel panel in basePanels.Values)
            {
                panel.AllButtonUnCheckedPanel();
            }
            // コマンドが残した作業用の表示を消して描き直す(コマンドがなかったときは消すものがない)
            if (command != null)
            {
                ReDispCommand();
            }
        }

        /// <summary>
        /// 作図領域の操作をコマンドに渡し、Status=false になったコマンドを終了する
        /// </summary>
        private void ForwardToCommand(Action<BaseCommand> handler)
        {
            // The handler runs only on a live command. The second check comes after it because the
            // handler itself can set Status to false, and then the command is ended within the
            // same event. A command that was already finished before the event is also ended
            // there, without receiving the event.
            if (currentCommand != null && currentCommand.Status)
            {
                handler(currentCommand);
            }
            if (currentCommand != null && currentCommand.Status == false)
            {
                EndCurrentCommand();
            }
        }

        private void elemInkPresenter_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Each left press gives keyboard focus to the drawing area, with or without a command,
            // which keeps later key presses inside this window.
            elemInkPresenter.Focus();
            if (currentCommand == null)
            {
                // コマンドがないときはクリックした要素を選択する。選択要素の上で押したときは、
                // ドラッグすれば移動し、ドラッグせずに離せば選択する
                Point pos = e.GetPosition(elemInkPresenter);
                if (StartSelectDrag(pos) == false)
                {
                    ClickSelect(pos);
                }
                return;
            }
            // ClickCount 2 sends only the double-click call. The first click of the pair was
            // already forwarded as an ordinary button-down.
            if (e.ClickCount == 2)
            {
                ForwardToCommand(c => c.BaseMouseLeftButtonDoubleClick(sender, e));
            }
            else
            {
                ForwardToCommand(c => c.BaseMouseLeftButtonDown(sender, e));
            }
        }

        private void elemInkPresenter_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // When a selection drag was started on press, the release belongs to it and no command
            // receives it. EndSelectDrag returns false when no drag is active, so commands then
            // get the release as usual.
            if (EndSelectDrag(e.GetPosition(elemInkPresenter)))
            {
                return;
            }
            ForwardToCommand(c => c.BaseMouseLeftButtonUp(sender, e));
        }

        private void elemInkPresenter_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            ForwardToCommand(c => c.BaseMouseRightButtonDown(sender, e));
        }

        private void elemInkPresenter_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            ForwardToCommand(c => c.BaseMouseRightButtonUp(sender, e));
        }

        private void elemInkPresenter_MouseMove(object sender, MouseEventArgs e)
        {
            // The coordinate readout converts pixels to drawing units with no decimals, for
            // example "X:1820 Y:-910", together with the value of Coord.GetScale(2).
            if (statusbarGrid.Visibility == Visibility.Visible)
            {
                Point pos = e.GetPosition(elemInkPresenter);
                BasePoint unit = Coord.ConvToUnit(pos.X, pos.Y);
                coordTextBlock.Text = string.Format("X:{0:0} Y:{1:0} 倍率:{2}", unit.X, unit.Y, Coord.GetScale(2));
            }
            // While a selection drag is active, movement goes only to the drag and is not
            // forwarded to any command.
            if (selectDragMode != SelectDrag.None)
            {
                MoveSelectDrag(e.GetPosition(elemInkPresenter));
                return;
            }
            ForwardToCommand(c => c.BaseMouseMove(sender, e));
        }

        private void elemInkPresenter_MouseEnter(object sender, MouseEventArgs e)
        {
            ForwardToCommand(c => c.BaseMouseEnter(sender, e));
        }

        private void elemInkPresenter_MouseLeave(object sender, MouseEventArgs e)
        {
            ForwardToCommand(c => c.BaseMouseLeave(sender, e));
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // Keys are only forwarded. When no command is running, key presses do nothing in this
            // window.
            ForwardToCommand(c => c.BaseKeyDown(sender, e));
        }

        private void Window_KeyUp(object sender, KeyEventArgs e)
        {
            ForwardToCommand(c => c.BaseKeyUp(sender, e));
        }

        /// <summary>
        /// 変更を保存していない図面を破棄してよいか確認する
        /// </summary>
        private bool ConfirmDiscard()
        {
            // App.enableChangeFile is the unsaved-changes flag. AddUndoStack, undo, redo and
            // opening an auto backup set it, and SetCurrentFile clears it.
            if (App.enableChangeFile == false)
            {
                return true;
            }
            ExitDialog dlg = new ExitDialog(this, false) { Owner = this };
            dlg.ShowDialog();
            // Only resultValue 1 counts as permission to discard. Any other value keeps the
            // current plan and cancels the caller's action.
            return dlg.resultValue == 1;
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // When the user declines, closing stops here, so no settings are saved and the backup
            // timer keeps running.
            if (ConfirmDiscard() == false)
            {
                e.Cancel = true;
                return;
            }
            // The running command is ended before the configuration files are written.
            EndCurrentCommand();
            // 設定ダイアログが変えたまま保存していない設定(部屋の色、家具の線・塗り、デバッグメニュー)を保存する
            XmlInstance.XmlConfig.SaveSettings();
            XmlInstance.XmlColor.SaveSettings();
            XmlInstance.XmlPalette.SaveSettings();
            // 正常に終了するときは自動バックアップを残さない
            autoBackupTimer.Stop();
            new AutoBackup().AutoBackupFileClern();
        }

        /// <summary>
        /// 前回正常に終了しなかったときの自動バックアップを開くか確かめ、自動バックアップを始める
        /// </summary>
        public void StartAutoBackup()
        {
            AutoBackup autoBackup = new AutoBackup();
            // When a leftover backup exists, the user chooses between opening it as a new unsaved
            // plan and deleting it.
            if (autoBackup.EnableAutoBackupFile())
            {
                CalsarixMessageDialog dlg = new CalsarixMessageDialog("前回正常に終了しなかったときの自動バックアップがあります。\n開きますか？", MessageBoxButton.OKCancel, MessageBoxImage.Question, "はい,いいえ") { Owner = this };
                dlg.ShowDialog();
                if (dlg.GetDlgResult() == MessageBoxResult.OK)
                {
                    // バックアップのファイルには上書きしない(新規の図面として変更ありにする)
                    FileOpen(autoBackup.GetAutoBackupFilePathName());
                    // SetCurrentFile clears the change flag, so the flag is set again on the next
                    // line. Swapping these two lines would leave the restored backup marked as
                    // saved.
                    SetCurrentFile("");
                    App.enableChangeFile = true;
                }
                else
                {
                    autoBackup.AutoBackupFileClern();
                }
            }
            // Each call adds one more tick handler to the same timer. Each tick saves a backup
            // only while there are unsaved changes, so an unchanged plan is never backed up.
            autoBackupTimer.Tick += (sender, e) =>
            {
                if (App.enableChangeFile)
                {
                    new AutoBackup(this, MainDB).SaveAutoBackupFile();
                }
            };
            autoBackupTimer.Start();
        }

        /// <summary>
        /// タイル工場(雑誌)モードか。起動パラメータ /M ON で指定される
        /// </summary>
        public bool IsMagazineMode()
        {
            // The /M value is compared exactly, so a lower-case "on" does not turn the mode on.
            return App.GetCmdLineParam("/M") == "ON";
        }

        /// <summary>
        /// 壁結合を指定する
        /// </summary>
        public void Set_WallBond(bool wallBond)
        {
            // WallBond has a private setter, so it can be changed only through this method.
            WallBond = wallBond;
        }

        #endregion

        #region 再描画・表示範囲

        /// <summary>
        /// 再描画する
        /// </summary>
        /// <param name="ResetUnDisp">作図領域を消してから描く(作業用の表示も消える)</param>
        /// <param name="zoomFit">全体表示してから描く</param>
        /// <param name="isMajor">グリッドも描き直す</param>
        public void ReDispCommand(bool ResetUnDisp = true, bool zoomFit = false, bool isMajor = true)
        {
            // A zoomFit request hands the whole redraw to FuncFit. FuncFit recomputes scale and
            // center, then calls back here with ResetUnDisp true and zoomFit false, passing
            // isMajor through.
            if (zoomFit)
            {
                FuncFit(false, false, isMajor);
                return;
            }
            if (ResetUnDisp)
            {
                // コマンドが入力中に置いたテキストボックスと選択リストは残す
                foreach (UIElement child in elemInkPresenter.Children.OfType<UIElement>().Where(child => (child is TextBox || child is ListBox) == false).ToList())
                {
                    // Children are removed from the snapshot made by ToList, which avoids changing
                    // the collection while it is enumerated.
                    elemInkPresenter.Children.Remove(child);
                }
            }
            // The grid is rebuilt when the panel was cleared, because clearing also removes the
            // drawn grid lines from it, or when isMajor asks for a rebuild.
            if (ResetUnDisp || isMajor)
            {
                DispGrid();
            }
            MainDB.AllDisp(true);
            // The underlay is handled after the elements but inserted at child index 0, so it ends
            // up beneath the grid and the plan.
            DispTraceImage();
        }

        /// <summary>
        /// 表示範囲のグリッド線(半間・尺・中心線)を GridLineDB に作って描く
        /// </summary>
        private void DispGrid()
        {
            // Old grid elements are taken off the screen before the list is emptied; otherwise
            // their visuals would stay on the panel.
            foreach (BaseElement elem in GridLineDB.AllElem)
            {
                elem.UnDisp();
            }
            GridLineDB.AllClear();
            // A checked grid button means "hide", so half-ken lines appear only while it is
            // unchecked. Shaku lines also need GRID/SyakuGridDisp set to 1, and they never appear
            // without the half-ken lines.
            GridLineDB.gridKen = Tbar_Grid_Cmd_GridShow.IsChecked != true;
            GridLineDB.gridShaku = GridLineDB.gridKen && (int)XmlInstance.XmlConfig.GetDatumDecimal("GRID", "SyakuGridDisp", 1) == 1;
            if (GridLineDB.gridShaku)
            {
                // The finer shaku lines are added first, and the half-ken lines are added after
                // them to the same database.
                AddGridLines(Coord.shakuUnit, GetGridColor("GridSubColor", "TraceSubColor"));
            }
            if (GridLineDB.gridKen)
            {
                AddGridLines(Coord.halfKenUnit, GetGridColor("GridMainColor", "TraceMainColor"));
            }
            // The two center lines pass through the drawing origin across the whole visible range.
            // They depend only on CenterLineShow, not on the grid button.
            if ((int)XmlInstance.XmlConfig.GetDatumDecimal("GRID", "CenterLineShow", 0) == 1)
            {
                int color = (int)XmlInstance.XmlConfig.GetDatumDecimal("GRID", "CenterLineColor", 0x80ff);
                AddGridLine(0, Coord.displayMinPoint.Y, 0, Coord.displayMaxPoint.Y, color);
                AddGridLine(Coord.displayMinPoint.X, 0, Coord.displayMaxPoint.X, 0, color);
            }
            GridLineDB.AllDisp();
        }

        private void AddGridLines(int pitch, int color)
        {
            // 間隔が詰まりすぎる(4ピクセル未満)ときは描かない
            if (pitch <= 0 || Coord.ConvToDisplayLength(pitch) < 4)
            {
                return;
            }
            BasePoint min = Coord.displayMinPoint;
            BasePoint max = Coord.displayMaxPoint;
            // The first line is the smallest multiple of pitch that is not below the visible
            // minimum. For example, pitch 910 and min.X -2000 give Ceiling(-2.198) = -2, so lines
            // fall at -1820, -910, 0, 910 and so on up to max.X.
            for (double x = Math.Ceiling(min.X / pitch) * pitch; x <= max.X; x += pitch)
            {
                AddGridLine(x, min.Y, x, max.Y, color);
            }
            // Horizontal lines use the same rule on Y, starting at the lowest visible multiple of
            // pitch.
            for (double y = Math.Ceiling(min.Y / pitch) * pitch; y <= max.Y; y += pitch)
            {
                AddGridLine(min.X, y, max.X, y, color);
            }
        }

        private void AddGridLine(double x1, double y1, double x2, double y2, int color)
        {
            // Each grid line is an ordinary BaseLine stored in GridLineDB rather than MainDB. It
            // is therefore not saved, copied into undo history or selected together with the plan.
            BaseLine line = new BaseLine();
            line.X1 = x1;
            line.Y1 = y1;
            line.X2 = x2;
            line.Y2 = y2;
            line.LineColor = color;
            // 図面の要素と表示名が重ならないようにする
            line.ElemName = "GRID";
            GridLineDB.AddDB(line);
        }

        /// <summary>
        /// 全体表示(図面全体または選択要素が収まる倍率と中心にする)
        /// </summary>
        /// <param name="selectElemOnly">選択要素だけを収める</param>
        /// <param name="scaleStep">倍率を MadoriData/ScaleStepDialog の段階から選ぶ(false は無段階)</param>
        /// <param name="isMajor">ReDispCommand に渡す</param>
        public void FuncFit(bool selectElemOnly, bool scaleStep, bool isMajor)
        {
            // With selectElemOnly and nothing selected, the list is empty and the view resets to
            // the origin at the default scale, exactly as for an empty plan.
            List<BaseElement> list = selectElemOnly ? MainDB.SelectElem : MainDB.AllElem;
            if (list.Count == 0)
            {
                Coord.SetDisplayCenter(new BasePoint(0, 0));
                Coord.scale = GetDefaultScale();
            }
            else if (Coord.displayWidth > 0 && Coord.displayHeight > 0)
            {
                // The bounding box starts inverted, with its minimums at MaxValue and its maximums
                // at MinValue, so the first element's rectangle sets it and each later one can
                // only widen it.
                double x1 = double.MaxValue, y1 = double.MaxValue, x2 = double.MinValue, y2 = double.MinValue;
                foreach (BaseElement elem in list)
                {
                    double ex1, ey1, ex2, ey2;
                    elem.GetRectArea(out ex1, out ey1, out ex2, out ey2, false);
                    x1 = Math.Min(x1, ex1);
                    y1 = Math.Min(y1, ey1);
                    x2 = Math.Max(x2, ex2);
                    y2 = Math.Max(y2, ey2);
                }
                BasePoint min = new BasePoint(x1, y1);
                BasePoint max = new BasePoint(x2, y2);
                // ScaleStepDialog is a slash-separated list parsed with the invariant culture and
                // sorted in ascending order. For example, "0.5/2/1" gives [0.5, 1, 2]; the default
                // is the single step "1.2".
                List<double> scales = XmlInstance.XmlConfig.GetDatumString("MadoriData", "ScaleStepDialog", "1.2").Split('/')
                    .Select(s => double.Parse(s, CultureInfo.InvariantCulture)).OrderBy(s => s).ToList();
                // Stepped mode uses the index returned by GetFitScale to pick one of those values.
                // Otherwise GetFitScaleStepless computes a free scale from the same list and the
                // box.
                Coord.scale = scaleStep ? scales[Coord.GetFitScale(scales, min, max)] : Coord.GetFitScaleStepless(scales, min, max);
                Coord.SetDisplayCenter(Coord.GetFitCenter(min, max));
            }
            // UpdateCoord runs after scale and center change, so the display area and scrollbars
            // follow before the redraw.
            UpdateCoord();
            ReDispCommand(true, false, isMajor);
        }

        /// <summary>
        /// 倍率を変える(center を指定したときは、その図面上の点(図面の単位)を画面の中心にする)
        /// </summary>
        public void newSetScale(double scale, BasePoint center = null)
        {
            // center is given in drawing units. Without it the current center stays. This method
            // only updates coordinates and does not redraw, so callers redraw on their own.
            if (center != null)
            {
                Coord.SetDisplayCenter(center);
            }
            Coord.scale = scale;
            UpdateCoord();
        }

        /// <summary>
        /// 倍率を初期値(MadoriData/スケール初期値)にする
        /// </summary>
        public void defaultScaleSet()
        {
            newSetScale(GetDefaultScale());
        }

        /// <summary>
        /// 半間の長さ(図面の単位)。グリッドの幅 GRID/GridLength(既定 91)の DotUnit 倍
        /// </summary>
        private int GetHalfKenUnit()
        {
            // For example, GridLength 91 (the default) gives 910 units per half-ken. The cast
            // truncates, so 91.55 would give 915.
            return (int)(XmlInstance.XmlConfig.GetDatumDecimal("GRID", "GridLength", 91) * DotUnit);
        }

        private double GetDefaultScale()
        {
            // Parsing with the invariant culture reads "1.2" the same way on systems that use a
            // comma as decimal separator. A value that is not a number throws FormatException.
            return double.Parse(XmlInstance.XmlConfig.GetDatumString("MadoriData", "スケール初期値", "1.2"), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// 表示範囲を移動する
        /// </summary>
        /// <param name="moveX">表示範囲を右へ動かす表示上の長さ</param>
        /// <param name="moveY">表示範囲を上へ動かす表示上の長さ</param>
        /// <param name="stepX">表示範囲を右へ動かす半間の数</param>
        /// <param name="stepY">表示範囲を上へ動かす半間の数</param>
        public void SetCoordParameter(double moveX, double moveY, int stepX, int stepY)
        {
            // Pixel offsets are converted to drawing units and added to whole half-ken steps. For
            // example, with a half-ken of 910, stepX 1 and moveX 0 move the center 910 units to
            // the right, so the drawing shifts left on screen.
            BasePoint center = Coord.GetDisplayCenter();
            Coord.SetDisplayCenter(new BasePoint(
                center.X + Coord.ConvToUnitLength(moveX) + stepX * Coord.halfKenUnit,
                center.Y + Coord.ConvToUnitLength(moveY) + stepY * Coord.halfKenUnit));
            UpdateCoord();
        }

        /// <summary>
        /// 中心・倍率の変更を表示範囲、仮想領域、スクロールバーに反映する
        /// </summary>
        private void UpdateCoord()
        {
            // These four steps run in this order on every center or scale change.
            // SetScrollbarParameter comes last because it reads the virtual size and offsets that
            // the Coord calls have just set.
            Coord.SetDisplayArea();
            Coord.SetVirtualArea();
            Coord.SetParameter();
            SetScrollbarParameter();
        }

        /// <summary>
        /// スクロールバーを仮想領域と表示の中心に合わせる
        /// </summary>
        public void SetScrollbarParameter()
        {
            // Both bars run from 0 to the virtual size in drawing units. The thumb covers the
            // visible length converted to units, an arrow step moves one half-ken, and a page step
            // moves one screen.
            hScrollBar.Minimum = 0;
            hScrollBar.Maximum = Coord.GetVirtualWidth();
            hScrollBar.ViewportSize = Coord.ConvToUnitLength(Coord.displayWidth);
            hScrollBar.SmallChange = Coord.halfKenUnit;
            hScrollBar.LargeChange = hScrollBar.ViewportSize;
            hScrollBar.Value = Coord.GetHorizontalOffset();
            vScrollBar.Minimum = 0;
            vScrollBar.Maximum = Coord.GetVirtualHeight();
            vScrollBar.ViewportSize = Coord.ConvToUnitLength(Coord.displayHeight);
            vScrollBar.SmallChange = Coord.halfKenUnit;
            vScrollBar.LargeChange = vScrollBar.ViewportSize;
            vScrollBar.Value = Coord.GetVerticalOffset();
        }

        private void hScrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            // The horizontal value is an offset from the left edge of the virtual area, so the new
            // center X is virtualMinPoint.X plus that value, and Y is kept.
            Coord.SetDisplayCenter(new BasePoint(Coord.virtualMinPoint.X + hScrollBar.Value, Coord.GetDisplayCenter().Y));
            // Only the display area is recomputed here, not the virtual area or the bar limits, so
            // the scroll range stays unchanged while the thumb is dragged.
            Coord.SetDisplayArea();
            ReDispCommand();
        }

        private void vScrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            // The vertical value counts down from the top of the virtual area because drawing Y
            // grows upward. A value of 0 puts the center on virtualMaxPoint.Y.
            Coord.SetDisplayCenter(new BasePoint(Coord.GetDisplayCenter().X, Coord.virtualMaxPoint.Y - vScrollBar.Value));
            Coord.SetDisplayArea();
            ReDispCommand();
        }

        /// <summary>
        /// スクロールバー両端のボタン(半間ずつ移動)
        /// </summary>
        private void ScrollButton_Click(object sender, RoutedEventArgs e)
        {
            // The right and top buttons step +1, the left and bottom buttons step -1, and any
            // other sender steps 0. Top is +1 because SetCoordParameter moves the view upward for
            // positive Y.
            int stepX = sender == hRightButton ? 1 : (sender == hLeftButton ? -1 : 0);
            int stepY = sender == vTopButton ? 1 : (sender == vBottomButton ? -1 : 0);
            SetCoordParameter(0, 0, stepX, stepY);
            ReDispCommand();
        }

        private void elemInkPresenter_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // A width of zero means this is the first layout pass. The first real size triggers a
            // full fit to the plan, while later size changes keep center and scale.
            bool first = Coord.displayWidth == 0;
            Coord.SetDisplaySize(elemInkPresenter.ActualWidth, elemInkPresenter.ActualHeight);
            if (first)
            {
                FuncFit(false, false, true);
                return;
            }
            UpdateCoord();
            ReDispCommand();
        }

        private void Tbar_GridDiv_Cmd_Snap_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The index is stored for GridSettingCommand, which passes it back to
            // Coord.SetInitialParameter, and it is also handed to Coord.SetSnapSize.
            nowSnapModeIndex = Tbar_GridDiv_Cmd_Snap.SelectedIndex;
            Coord.SetSnapSize(nowSnapModeIndex);
        }

        private void Tbar_Grid_Cmd_GridShow_Click(object sender, RoutedEventArgs e)
        {
            // This only redraws; DispGrid reads the button's checked state itself.
            ReDispCommand();
        }

        #endregion

        #region 元に戻す・編集

        /// <summary>
        /// 変更前の図面を元に戻す履歴に積む
        /// </summary>
        /// <param name="db">変更前の図面</param>
        /// <param name="isMajor">図面の変更として扱う(保存の確認対象にする)</param>
        public void AddUndoStack(ElemDB db, bool isMajor = true)
        {
            // A full copy is pushed, so later edits to MainDB do not change the saved state, and
            // any new change discards the redo history.
            UndoDB.Push((ElemDB)db.CreateCopy());
            RedoDB.Clear();
            // With isMajor false, the change flag is left as it is, so such edits can be undone
            // without making the discard prompt appear.
            if (isMajor)
            {
                App.enableChangeFile = true;
            }
        }

        public void FuncUndo()
        {
            if (UndoDB.Count == 0)
            {
                return;
            }
            // The current plan is copied onto the redo stack before it is replaced, so an undo
            // followed by a redo returns to it.
            RedoDB.Push((ElemDB)MainDB.CreateCopy());
            RestoreDB(UndoDB.Pop());
            // Undo marks the plan as changed even when it returns to the state that was saved.
            App.enableChangeFile = true;
            ReDispCommand();
        }

        public void FuncRedo()
        {
            if (RedoDB.Count == 0)
            {
                return;
            }
            UndoDB.Push((ElemDB)MainDB.CreateCopy());
            RestoreDB(RedoDB.Pop());
            App.enableChangeFile = true;
            ReDispCommand();
        }

        /// <summary>
        /// MainDB の中身を src の要素とヘッダーに入れ替える
        /// </summary>
        private void RestoreDB(ElemDB src)
        {
            // Trace mode is left first. This writes the pinned underlay of the old plan back to
            // drawing coordinates while it is still in MainDB, before the elements are replaced.
            SetTraceMode(false);
            MainDB.AllElem = src.AllElem;
            MainDB.clsFileHeaderStr = src.clsFileHeaderStr;
            // The selection is cleared because it refers to elements of the replaced plan.
            MainDB.SelectElem.Clear();
            MainDB.RestractureUniqNo();
        }

        public void FuncCopy()
        {
            if (MainDB.SelectElem.Count == 0)
            {
                return;
            }
            // The previous clipboard contents are dropped, and each selected element is copied, so
            // later edits to the plan leave the clipboard as it was.
            CopyDB.AllClear();
            foreach (BaseElement elem in MainDB.SelectElem)
            {
                CopyDB.AddDB(elem.CreateCopy());
            }
        }

        public void FuncCut()
        {
            // The selection is copied first and then deleted with an undo entry. With nothing
            // selected, both steps return without doing anything.
            FuncCopy();
            FuncDelete(true);
        }

        /// <summary>
        /// 選択要素を削除する
        /// </summary>
        /// <param name="addUndo">削除前の図面を元に戻す履歴に積む</param>
        public void FuncDelete(bool addUndo)
        {
            if (MainDB.SelectElem.Count == 0)
            {
                return;
            }
            if (addUndo)
            {
                AddUndoStack(MainDB);
            }
            // The loop runs over a ToList snapshot, so removing elements through DelElem cannot
            // disturb the enumeration of SelectElem.
            foreach (BaseElement elem in MainDB.SelectElem.ToList())
            {
                MainDB.DelElem(elem);
            }
            ReDispCommand();
        }

        /// <summary>
        /// 全要素を選択する(false は選択を解除する)
        /// </summary>
        public void SelectAllElemCommand(bool isSelect)
        {
            MainDB.SelectElem.Clear();
            if (isSelect)
            {
                MainDB.SelectElem.AddRange(MainDB.AllElem);
            }
            ReDispCommand();
        }

        public void FuncSelectElemClear()
        {
            SelectAllElemCommand(false);
        }

        /// <summary>
        /// 最後に選択した要素の次の要素を選択する
        /// </summary>
        public void FuncNextSelectElem()
        {
            if (MainDB.AllElem.Count == 0)
            {
                return;
            }
            // For example, with 5 elements and the last selected one at index 4, the index becomes
            // 5, and 5 % 5 wraps around to the first element. With nothing selected the first
            // element is chosen. A last selection that is not in AllElem gives -1 + 1 = 0.
            int index = MainDB.SelectElem.Count == 0 ? 0 : MainDB.AllElem.IndexOf(MainDB.SelectElem[MainDB.SelectElem.Count - 1]) + 1;
            MainDB.SelectElem.Clear();
            MainDB.SelectElem.Add(MainDB.AllElem[index % MainDB.AllElem.Count]);
            ReDispCommand();
        }

        public void FuncGroupOn()
        {
            if (MainDB.SelectElem.Count == 0)
            {
                return;
            }
            AddUndoStack(MainDB);
            BaseGroup group = new BaseGroup();
            // Each selected element is taken out of the plan and put into the new group in
            // selection order. The group is then added to the plan and selected.
            foreach (BaseElement elem in MainDB.SelectElem.ToList())
            {
                MainDB.DelElem(elem);
                group.primList.Add(elem);
            }
            MainDB.AddDB(group);
            MainDB.SelectElem.Add(group);
            ReDispCommand();
        }

        public void FuncGroupOff()
        {
            // Only the groups in the selection are split, and other selected elements stay as they
            // are. Each member returns to the plan as a top-level element and is added to the
            // selection.
            List<BaseGroup> groups = MainDB.SelectElem.OfType<BaseGroup>().ToList();
            if (groups.Count == 0)
            {
                return;
            }
            AddUndoStack(MainDB);
            foreach (BaseGroup group in groups)
            {
                MainDB.DelElem(group);
                foreach (BaseElement elem in group.primList)
                {
                    MainDB.AddDB(elem);
                    MainDB.SelectElem.Add(elem);
                }
            }
            ReDispCommand();
        }

        /// <summary>
        /// 選択要素を上下反転する(X軸に対して)
        /// </summary>
        public void FuncMirrorX()
        {
            MirrorSelectElem(0);
        }

        /// <summary>
        /// 選択要素を左右反転する(Y軸に対して)
        /// </summary>
        public void FuncMirrorY()
        {
            MirrorSelectElem(1);
        }

        private void MirrorSelectElem(int mode)
        {
            if (MainDB.SelectElem.Count == 0)
            {
                return;
            }
            // An undo entry is pushed only when something is selected, so a mirror with an empty
            // selection leaves the history untouched.
            AddUndoStack(MainDB);
            MainDB.SelectAllMirror(mode);
            ReDispCommand();
        }

        /// <summary>
        /// 選択要素の表示レベルを上げる(前面へ)
        /// </summary>
        public void DispLevelUpCommand()
        {
            ChangeDispLevel(1);
        }

        /// <summary>
        /// 選択要素の表示レベルを下げる(背面へ)
        /// </summary>
        public void DispLevelDownCommand()
        {
            ChangeDispLevel(-1);
        }

        private void ChangeDispLevel(int step)
        {
            if (MainDB.SelectElem.Count == 0)
            {
                return;
            }
            AddUndoStack(MainDB);
            foreach (BaseElement elem in MainDB.SelectElem)
            {
                // Every selected element moves by one level, and this method applies no upper or
                // lower limit.
                elem.DispLevel += step;
            }
            ReDispCommand();
        }

        /// <summary>
        /// コンクリートマークを壁の色の設定に合わせた色にする
        /// </summary>
        public void ChangeConcreteMarkColor()
        {
            // The partition wall line color decides which of two configured color strings is used.
            // The chosen string is converted to an integer color and applied to every concrete
            // mark, without an undo entry.
            string color = PaletteManager.WallLineColor_PartitionWall == 0xC3C3C3
                ? XmlInstance.XmlConfig.GetDatumString("WALL", "ConcreteMarkColBlack", "#FF535353")
                : XmlInstance.XmlConfig.GetDatumString("WALL", "ConcreteMarkColWhilte", "#FFe0e0e0");
            int colorRef = new ColorConvert().Brush2ColorRef(color);
            foreach (BaseElement elem in MainDB.GetElemToDataKind(BaseDef.EL_CONCRETE_MARK))
            {
                elem.LineColor = colorRef;
            }
            ReDispCommand();
        }

        /// <summary>
        /// 塗り色の設定(SettingDialogFillColor の結果)をパレットの塗り色にする
        /// </summary>
        public void SetColor_Set(int colorRef)
        {
            PaletteManager.MainPalette_DefColor_Fill = colorRef;
        }

        #endregion

        #region 選択要素の移動

        /// <summary>コマンドがないときの、選択要素のドラッグの種類</summary>
        private enum SelectDrag { None, Move, Vertex, Side }

        /// <summary>
        /// selectDragMode stays None while a command is running, because StartSelectDrag is reached
        /// only when there is no command.
        /// </summary>
        private SelectDrag selectDragMode = SelectDrag.None;
        /// <summary>
        /// selectDragging becomes true only after the pointer passes the system drag distance,
        /// which separates a real drag from a click.
        /// </summary>
        private bool selectDragging = false;
        /// <summary>
        /// The start point is the press position in pixels and is used for the drag threshold. The
        /// last point is where the previous move step ended, and each step is measured from it.
        /// </summary>
        private Point selectDragStart;
        private DispPoint selectDragLast;

        /// <summary>
        /// 選択要素の上で押したときはドラッグを始める。1 つだけ選択した要素の頂点なら頂点、外接矩形の辺なら辺を
        /// (線分・壁は辺を動かさない)、ほかの選択要素の上(選択範囲のつまみを含む)なら選択要素全体を動かす
        /// </summary>
        /// <returns>ドラッグを始めたか</returns>
        private bool StartSelectDrag(Point pos)
        {
            List<BaseElement> select = MainDB.SelectElem;
            // The checks run from most specific to least: first a vertex of a single selection,
            // then a side, then any selected element or selection handle. The first match wins.
            if (select.Count == 1 && select[0].IsVertex(pos.X, pos.Y))
            {
                selectDragMode = SelectDrag.Vertex;
            }
            else if (select.Count == 1 && (select[0] is BaseLine) == false && select[0].IsSidePoint(pos.X, pos.Y))
            {
                selectDragMode = SelectDrag.Side;
            }
            else if (select.Count > 0 && (MainDB.SelectAllPointCheck(pos.X, pos.Y) || select.Any(elem => elem.HitTest(pos.X, pos.Y))))
            {
                selectDragMode = SelectDrag.Move;
            }
            else
            {
                return false;
            }
            selectDragging = false;
            selectDragStart = pos;
            selectDragLast = new DispPoint(pos.X, pos.Y);
            // Capturing the mouse keeps move and release events coming to the drawing area even
            // when the pointer leaves it, so the release still ends the drag.
            elemInkPresenter.CaptureMouse();
            return true;
        }

        /// <summary>
        /// ドラッグ中の移動。動き始めに元に戻す履歴を積み、スナップした位置へ動かす
        /// </summary>
        private void MoveSelectDrag(Point pos)
        {
            SnapPoint to = new SnapPoint(pos.X, pos.Y);
            if (selectDragging == false)
            {
                // Nothing happens until the pointer has moved at least the system minimum drag
                // distance on one axis. A slight shake during a click therefore stays a click and
                // ends in ClickSelect.
                if (Math.Abs(pos.X - selectDragStart.X) < SystemParameters.MinimumHorizontalDragDistance && Math.Abs(pos.Y - selectDragStart.Y) < SystemParameters.MinimumVerticalDragDistance)
                {
                    return;
                }
                double vectX = 0, vectY = 0;
                if (selectDragMode == SelectDrag.Side && MainDB.SelectElem[0].GetSideType(selectDragLast, to, ref vectX, ref vectY) < 0)
                {
                    // 外接矩形の辺を押していない(辺は動かない)ときは全体を動かす
                    selectDragMode = SelectDrag.Move;
                }
                // The undo entry is pushed once, at the start of real movement. A whole drag
                // therefore undoes in one step, and a plain click pushes nothing.
                AddUndoStack(MainDB);
                selectDragging = true;
            }
            // When the new point equals the last one, no move is made for this event.
            if (to.X == selectDragLast.X && to.Y == selectDragLast.Y)
            {
                return;
            }
            switch (selectDragMode)
            {
                case SelectDrag.Vertex:
                    MainDB.SelectAllMoveVertex(selectDragLast, to);
                    break;
                case SelectDrag.Side:
                    MainDB.SelectAllMoveSide(selectDragLast, to);
                    break;
                default:
                    MainDB.SelectAllMove(selectDragLast, to);
                    break;
            }
            // Each step is measured from selectDragLast, so it must advance after every move;
            // otherwise the same offset would be applied again.
            selectDragLast = to;
        }

        /// <summary>
        /// ドラッグを終える。動かしたときは描き直し、動かさなかったときはクリックとして選択する
        /// </summary>
        /// <returns>ドラッグ中だったか</returns>
        private bool EndSelectDrag(Point pos)
        {
            if (selectDragMode == SelectDrag.None)
            {
                return false;
            }
            // The mode is reset and the capture released before the redraw or the selection.
            selectDragMode = SelectDrag.None;
            elemInkPresenter.ReleaseMouseCapture();
            if (selectDragging)
            {
                ReDispCommand();
            }
            else
            {
                // A press and release without real movement counts as a click on that spot.
                ClickSelect(pos);
            }
            return true;
        }

        /// <summary>
        /// クリックした要素を選択する(Ctrl で追加)
        /// </summary>
        private void ClickSelect(Point pos)
        {
            // Without Ctrl, the old selection is cleared first; with Ctrl, HitSelectOne adds to
            // the existing selection.
            if ((Keyboard.Modifiers & ModifierKeys.Control) == 0)
            {
                MainDB.SelectElem.Clear();
            }
            MainDB.HitSelectOne(pos.X, pos.Y);
            // This redraws with isMajor false, but because the panel is cleared, the grid is still
            // rebuilt.
            ReDispCommand(true, false, false);
        }

        #endregion

        #region 線・塗り・表示の指定

        /// <summary>
        /// ツールバーの線幅・線種・塗りつぶし・壁線・グレースケール・ハッチングを PaletteManager の値に合わせる
        /// </summary>
        private void InitPaletteStates()
        {
            // The width combo lists widths starting at GokuHoso, so its index is the width minus
            // GokuHoso; the SelectionChanged handler adds GokuHoso back.
            Tbar_Line_Cmd_Bold.SelectedIndex = PaletteManager.MainPalette_LineBold - LineBoldNo.GokuHoso;
            Tbar_Line_Cmd_Type.SelectedIndex = PaletteManager.LinePalette_LineType;
            Tbar_Line_Cmd_Fill.IsChecked = PaletteManager.LinePalette_FillMode == (int)BaseArea.AREAFILL.FILL;
            // Any value other than TYOKURITU shows the double-line button as checked.
            Tbar_Line_Cmd_WLine.IsChecked = PaletteManager.LinePalette_WLineMode != (int)LINE_WLINE.TYOKURITU;
            Tbar_Disp_Cmd_Grayscale.IsChecked = PaletteManager.MainPalette_Grayscale == CommonDef.GrayscaleOn;
            // Combo index 0 stands for pattern 1. Pattern 0 gives index -1, which in WPF leaves
            // nothing selected.
            Tbar_Hatch_Cmd_Pattern.SelectedIndex = PaletteManager.RoomPalette_HatchPattern - 1;
            // This loads the four flooring pattern images of the hatch combo from the "black"
            // image set in the Rooms folder.
            new PanelImageChangeInfo().Exec("black", new List<PanelImageChangeInfo>
            {
                new PanelImageChangeInfo(Tbar_Hatch_Image1, "Rooms", "フローリングパターン(縦縞).png"),
                new PanelImageChangeInfo(Tbar_Hatch_Image2, "Rooms", "フローリングパターン(格子).png"),
                new PanelImageChangeInfo(Tbar_Hatch_Image3, "Rooms", "フローリングパターン(板目地).png"),
                new PanelImageChangeInfo(Tbar_Hatch_Image4, "Rooms", "フローリングパターン(木目).png"),
            });
        }

        private void Tbar_Line_Cmd_Bold_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The handler also fires when InitPaletteStates sets the index, and it then writes the
            // same value back.
            PaletteManager.MainPalette_LineBold = LineBoldNo.GokuHoso + Tbar_Line_Cmd_Bold.SelectedIndex;
        }

        private void Tbar_Line_Cmd_Type_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            PaletteManager.LinePalette_LineType = Tbar_Line_Cmd_Type.SelectedIndex;
        }

        private void Tbar_Line_Cmd_Fill_Click(object sender, RoutedEventArgs e)
        {
            // The unchecked state stores 0, not another AREAFILL member.
            PaletteManager.LinePalette_FillMode = Tbar_Line_Cmd_Fill.IsChecked == true ? (int)BaseArea.AREAFILL.FILL : 0;
        }

        private void Tbar_Line_Cmd_WLine_Click(object sender, RoutedEventArgs e)
        {
            // The checked state stores 1 and the unchecked state stores TYOKURITU, which agrees
            // with the checked-state test in InitPaletteStates.
            PaletteManager.LinePalette_WLineMode = Tbar_Line_Cmd_WLine.IsChecked == true ? 1 : (int)LINE_WLINE.TYOKURITU;
        }

        private void Tbar_Disp_Cmd_Grayscale_Click(object sender, RoutedEventArgs e)
        {
            PaletteManager.MainPalette_Grayscale = Tbar_Disp_Cmd_Grayscale.IsChecked == true ? CommonDef.GrayscaleOn : CommonDef.GrayscaleOff;
            // Grayscale changes how elements are drawn, so the plan is redrawn at once. The line,
            // fill and hatch handlers only update PaletteManager and do not redraw.
            ReDispCommand();
        }

        /// <summary>
        /// ハッチングのパターン(縦縞・格子・板目地・木目 → 1～4)
        /// </summary>
        private void Tbar_Hatch_Cmd_Pattern_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            PaletteManager.RoomPalette_HatchPattern = Tbar_Hatch_Cmd_Pattern.SelectedIndex + 1;
        }

        #endregion

        #region トレースモード

        /// <summary>トレースモードの間、画面に固定して表示する下絵と、その表示位置・大きさ</summary>
        private BaseImage traceImage = null;
        /// <summary>
        /// This rectangle is in screen pixels and is taken when trace mode starts. It stays fixed
        /// while the view pans or zooms.
        /// </summary>
        private Rect traceRect;

        /// <summary>
        /// トレースパレットを閉じたらトレースモードを終える
        /// </summary>
        private void InitTraceMode()
        {
            // Watches DockMode changes of the trace palette. Hiding it from anywhere, including
            // its own close control, leaves trace mode.
            System.ComponentModel.DependencyPropertyDescriptor.FromProperty(C1DockTabControl.DockModeProperty, typeof(C1DockTabControl)).AddValueChanged(DocPanelTraceMode, (sender, e) =>
            {
                if (DocPanelTraceMode.DockMode == DockMode.Hidden)
                {
                    SetTraceMode(false);
                }
            });
        }

        /// <summary>
        /// トレースモードに入る・出る。トレースパレットのコマンドで入り、ほかのパレットのコマンド、
        /// パレットを閉じる、図面の入れ替えで出る。トレースモードの間、下絵は入ったときの画面上の
        /// 位置に固定され、グリッドと図面だけが移動・拡大縮小する
        /// </summary>
        public void SetTraceMode(bool traceMode)
        {
            // A call with the current mode returns at once, so nothing is placed or redrawn.
            if (traceMode == PaletteManager.TraceModePalette_TraceMode)
            {
                return;
            }
            // Before anything else changes, the pinned underlay is written back to drawing
            // coordinates at the grid position it now covers, and then it is released.
            PlaceTraceImage();
            traceImage = null;
            if (traceMode)
            {
                // Only the first back image with exactly four corner points is used. When none is
                // found, trace mode still starts but nothing is pinned.
                traceImage = MainDB.GetElemToDataKind(BaseDef.EL_BACKIMAGE, false, false, false).OfType<BaseImage>().FirstOrDefault(image => image.PosList.Count == 4);
                if (traceImage != null)
                {
                    // PosList[1] is taken as the top-left corner. Its screen position and the
                    // image size in pixels define the fixed rectangle.
                    BasePoint topLeft = Coord.ConvToDisplay(traceImage.PosList[1]);
                    traceRect = new Rect(topLeft.X, topLeft.Y, Coord.ConvToDisplayLength(traceImage.Width), Coord.ConvToDisplayLength(traceImage.Height));
                }
            }
            // Both flags are set before the redraw, so GetGridColor already picks the trace
            // colors.
            PaletteManager.TraceModePalette_TraceMode = traceMode;
            CommonValue.m_bBackImageShowMode = traceMode;
            ReDispCommand();
        }

        /// <summary>
        /// 下絵の図面上の位置と大きさを、画面に固定した下絵が今重なっているグリッドの位置にする
        /// </summary>
        private void PlaceTraceImage()
        {
            // When the underlay was deleted or the plan replaced, it is no longer in AllElem and
            // is dropped.
            if (traceImage == null || MainDB.AllElem.Contains(traceImage) == false)
            {
                traceImage = null;
                return;
            }
            // The fixed screen rectangle is converted back to units at the current scale and
            // center.
            BasePoint topLeft = Coord.ConvToUnit(traceRect.X, traceRect.Y);
            traceImage.Width = Coord.ConvToUnitLength(traceRect.Width);
            traceImage.Height = Coord.ConvToUnitLength(traceRect.Height);
            traceImage.BaseX = topLeft.X;
            // BaseY is the bottom edge because Y grows upward. For example, a top at 5000 units
            // and a height of 2000 give BaseY 3000.
            traceImage.BaseY = topLeft.Y - traceImage.Height;
            // The corner points are rebuilt from the new base and size so that they match the
            // moved image.
            traceImage.MakePosList();
        }

        /// <summary>
        /// トレースモードの間、下絵を固定した位置にグリッドと図面の下に表示する
        /// </summary>
        private void DispTraceImage()
        {
            // This runs on every redraw, so the stored element always matches where the image is
            // shown.
            PlaceTraceImage();
            if (traceImage == null)
            {
                return;
            }
            // The element's own Image control is reused and detached from any earlier parent,
            // because a WPF element can have only one parent.
            Image img = traceImage.img;
            (img.Parent as Panel)?.Children.Remove(img);
            img.Stretch = Stretch.Fill;
            img.Width = traceRect.Width;
            img.Height = traceRect.Height;
            // The rotation is negated, the same sign flip PaintDirectionButton applies to the
            // direction arrow.
            img.RenderTransform = new RotateTransform(traceImage.RotateAngle * -1.0);
            img.Margin = new Thickness(traceRect.X, traceRect.Y, 0.0, 0.0);
            img.Opacity = 1.0;
            // Hit testing is turned off so clicks pass through the image to the drawing area.
            img.IsHitTestVisible = false;
            // Index 0 places the image beneath the grid and plan visuals.
            elemInkPresenter.Children.Insert(0, img);
        }

        /// <summary>
        /// グリッドの色。トレースモードの間はトレースの設定(SettingDialogTrace)の色
        /// </summary>
        private int GetGridColor(string gridKey, string traceKey)
        {
            // Both settings share the same default color value.
            return PaletteManager.TraceModePalette_TraceMode
                ? (int)XmlInstance.XmlConfig.GetDatumDecimal("TRACE", traceKey, 14277081)
                : (int)XmlInstance.XmlConfig.GetDatumDecimal("GRID", gridKey, 14277081);
        }

        #endregion

        #region ファイル

        /// <summary>
        /// 表示中の図面のファイル名を設定し、未変更にする
        /// </summary>
        private void SetCurrentFile(string fileName)
        {
            App.SetFileInfo(fileName);
            // An empty name marks a new plan without a name; FuncFileSave then goes to Save As
            // because the extension is not .mzr.
            App.enableChangeFile = false;
            SetWindowTitle(fileName);
        }

        public void FuncFileNew()
        {
            if (ConfirmDiscard() == false)
            {
                return;
            }
            // The command is ended before the plan is replaced, so it does not keep working on
            // elements of the old plan.
            EndCurrentCommand();
            RestoreDB(new ElemDB());
            // The history is cleared because its entries belong to the replaced plan.
            UndoDB.Clear();
            RedoDB.Clear();
            SetCurrentFile("");
            PaletteManager.MainPalette_DirectionAngle = 0;
            PaletteManager.MainPalette_DirectionSet = false;
            PaintDirectionButton(PaletteManager.MainPalette_DirectionAngle);
            // Fitting an empty plan resets the view to the origin at the default scale.
            FuncFit(false, false, true);
        }

        /// <summary>
        /// 図面ファイルを開く(起動パラメータ /F のファイルもここで開く)
        /// </summary>
        public void FileOpen(string fileName)
        {
            if (File.Exists(fileName) == false)
            {
                new CalsarixMessageDialog(fileName + " が見つかりません。", MessageBoxButton.OK, MessageBoxImage.Warning, "ＯＫ") { Owner = this }.ShowDialog();
                return;
            }
            EndCurrentCommand();
            ElemDB db = new ElemDB();
            db.Ink = elemInkPresenter;
            // When loading fails, the shown plan and its history remain as they were, although the
            // running command has already been ended.
            if (db.LoadRomFile(new FileStream(fileName, FileMode.Open, FileAccess.Read)) == false)
            {
                return;
            }
            RestoreDB(db);
            UndoDB.Clear();
            RedoDB.Clear();
            SetCurrentFile(fileName);
            // The direction mark angle comes from the header that RestoreDB has just copied into
            // MainDB.
            PaletteManager.MainPalette_DirectionAngle = MainDB.clsFileHeaderStr.dDirectMarkRad;
            PaintDirectionButton(PaletteManager.MainPalette_DirectionAngle);
            FuncFit(false, false, true);
        }

        public void FuncFileOpen()
        {
            if (ConfirmDiscard() == false)
            {
                return;
            }
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.Filter = FileFilter;
            dlg.InitialDirectory = new CalsarixSystemPath().GetSystemSaveMzr();
            if (dlg.ShowDialog(this) == true)
            {
                FileOpen(dlg.FileName);
            }
        }

        public void FuncFileSave()
        {
            // Only a plan already saved as .mzr is overwritten in place. A new plan or an open
            // library file (.mzl) goes through Save As, which offers only .mzr.
            if (Path.GetExtension(App.saveFileName).ToLower() != ".mzr")
            {
                FuncFileSaveAs();
                return;
            }
            SaveCalsarixFile(MainDB, App.saveFileName, true, false);
        }

        public void FuncFileSaveAs()
        {
            Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
            dlg.Filter = "間取り図(*.mzr)|*.mzr";
            dlg.InitialDirectory = new CalsarixSystemPath().GetSystemSaveMzr();
            // The current name is suggested without its extension. A failed save keeps the current
            // file name, because SaveCalsarixFile records the name only on success.
            dlg.FileName = Path.GetFileNameWithoutExtension(App.saveFileName);
            if (dlg.ShowDialog(this) == true)
            {
                SaveCalsarixFile(MainDB, dlg.FileName, true, false);
            }
        }

        public void FuncLibraryOpen()
        {
            if (ConfirmDiscard() == false)
            {
                return;
            }
            TemplateDIalog dlg = new TemplateDIalog(this, true) { Owner = this };
            // A plan opens only when the dialog returns true and a selection exists; the chosen
            // library file then opens like a plan file.
            if (dlg.ShowDialog() == true && dlg.GetSelectData() != null)
            {
                FileOpen(dlg.GetSelectData().m_FilePath);
            }
        }

        /// <summary>
        /// 開いているライブラリに上書き保存する(ライブラリでなければ保存先を選ぶ)
        /// </summary>
        public void FuncLibrarySave()
        {
            if (Path.GetExtension(App.saveFileName).ToLower() != ".mzl")
            {
                FuncLibrarySaveAs();
                return;
            }
            SaveCalsarixFile(MainDB, App.saveFileName, true, false);
            // ThumbnailSaveSize holds "width,height"; the default "96,96" gives a 96 by 96 image.
            string[] size = XmlInstance.XmlConfig.GetDatumString("TemplateDialog", "ThumbnailSaveSize", "96,96").Split(',');
            // The thumbnail is written next to the library file with a png extension, and format 4
            // selects PNG.
            SaveCalsarixFileToImageConverter(App.saveFileName, Path.ChangeExtension(App.saveFileName, "png"), (4).ToString(), size[0], size[1]);
            // M01 queues the library file for registration, and the sync program then runs at once
            // when RealSyanc is 1, as the move and copy dialog also does.
            MakeMzrStackFile("M01", App.saveFileName);
            if ((int)XmlInstance.XmlConfig.GetDatumDecimal("Share", "RealSyanc", 1) == 1)
            {
                int exitCode;
                MzrExecStart("", out exitCode);
            }
        }

        public void FuncLibrarySaveAs()
        {
            new TemplateDIalog(this, false) { Owner = this }.ShowDialog();
        }

        /// <summary>
        /// 図面を保存する
        /// </summary>
        /// <param name="db">保存する図面</param>
        /// <param name="fileName">保存先</param>
        /// <param name="isShowMessage">失敗したときにメッセージを表示する</param>
        /// <param name="isBackup">自動バックアップ(表示中の図面のファイル名・変更状態を変えない)</param>
        public void SaveCalsarixFile(ElemDB db, string fileName, bool isShowMessage, bool isBackup)
        {
            bool result = false;
            try
            {
                // Exceptions from SaveRomFile are logged and treated the same as a false result.
                result = db.SaveRomFile(fileName);
            }
            catch (Exception ex)
            {
                Log4net.ErrorFormat("{0} {1}:{2}", MethodBase.GetCurrentMethod().Name, fileName, ex.Message);
            }
            if (result == false)
            {
                if (isShowMessage)
                {
                    new CalsarixMessageDialog(fileName + " を保存できませんでした。", MessageBoxButton.OK, MessageBoxImage.Warning, "ＯＫ") { Owner = this }.ShowDialog();
                }
                return;
            }
            // A backup keeps the shown plan's name and change flag, so the user is still asked to
            // save later.
            if (isBackup == false)
            {
                SetCurrentFile(fileName);
            }
        }

        /// <summary>
        /// 図面ファイルから ImageConverter.exe で画像(サムネイル)を作る
        /// </summary>
        /// <param name="inFile">図面ファイル</param>
        /// <param name="outFile">画像ファイル(拡張子は ImageConverter が付ける)</param>
        /// <param name="fileFormat">画像形式(1:BMP 2:GIF 3:JPG 4:PNG 5:TIFF)</param>
        /// <param name="width">幅</param>
        /// <param name="height">高さ</param>
        public void SaveCalsarixFileToImageConverter(string inFile, string outFile, string fileFormat, string width, string height)
        {
            string stackFile = new CalsarixSystemPath().GetImageConverterStackFullPathName();
            // The extension is dropped because the converter adds its own. For example,
            // "C:\\lib\\plan.png" becomes "C:\\lib\\plan".
            string saveName = Path.Combine(Path.GetDirectoryName(outFile), Path.GetFileNameWithoutExtension(outFile));
            // ImageConvertDialog と同じ並び: ライセンス,入力,出力,高さ,幅,形式,塗り色,透過,グレースケール,拡張名
            using (StreamWriter writer = new StreamWriter(stackFile, false))
            {
                // The stack file is opened with append false, so it holds only this one job.
                // Height comes before width here, so the callers' width and height values change
                // places in the line.
                writer.WriteLine(string.Join(",", App.license ? "1" : "0", "\"" + inFile + "\"", "\"" + saveName + "\"", height, width, fileFormat, "16777215", "0", "0", "\"\""));
            }
            int exitCode;
            // "/C " followed by the stack file path is the command line, and the call blocks until
            // the converter exits.
            ImgConvExec("/C " + stackFile, out exitCode);
        }

        /// <summary>
        /// ImageConverter.exe を実行して終了を待つ
        /// </summary>
        public bool ImgConvExec(string param, out int exitCode)
        {
            return RunProcess(new CalsarixSystemPath().GetImageConverterExeFullPathName(), param, out exitCode);
        }

        /// <summary>
        /// 同期処理(CyneNo.exe)を実行して終了を待つ。体験版はクラウド同期しないため何もしない
        /// </summary>
        public bool MzrExecStart(string param, out int exitCode)
        {
            // Without a license, the method reports success with exit code 0 and starts nothing,
            // so callers go on as if syncing had worked.
            exitCode = 0;
            if (App.license == false)
            {
                return true;
            }
            return RunProcess(new CalsarixSystemPath().GetCyneNoExeFullPathName(), param, out exitCode);
        }

        /// <summary>
        /// 同期処理に渡す操作を MzrStack.dat に追加する(M01:登録 M06:フォルダ作成 M07:フォルダ削除 M09:移動 M10:フォルダ名変更)
        /// </summary>
        public void MakeMzrStackFile(string code, string path1, string path2 = "")
        {
            // The file is opened in append mode, so each call adds one line and earlier queued
            // operations are kept. For example, M09 writes "M09,C:\\a\\x.mzl,C:\\b\\x.mzl", while
            // an empty path2 gives only "M01,path1".
            using (StreamWriter writer = new StreamWriter(new CalsarixSystemPath().GetCyneNoStackFullPathName(), true))
            {
                writer.WriteLine(path2.Length > 0 ? string.Join(",", code, path1, path2) : string.Join(",", code, path1));
            }
        }

        private bool RunProcess(string exeName, string param, out int exitCode)
        {
            // exitCode stays -1 when the program file is missing.
            exitCode = -1;
            if (File.Exists(exeName) == false)
            {
                Log4net.WarnFormat("{0} がありません", exeName);
                return false;
            }
            // UseShellExecute false starts the file directly as a process, and WaitForExit blocks
            // the calling UI thread until the program ends.
            using (Process process = Process.Start(new ProcessStartInfo(exeName, param) { UseShellExecute = false }))
            {
                process.WaitForExit();
                exitCode = process.ExitCode;
            }
            // Only exit code 0 counts as success.
            return exitCode == 0;
        }

        /// <summary>
        /// 画像を読み込み、EXIF の向き(Orientation)に合わせて回転・反転する
        /// </summary>
        public BitmapSource GetImageSourceAutoExifOrientate(string fileName)
        {
            BitmapFrame frame;
            using (FileStream stream = File.OpenRead(fileName))
            {
                // OnLoad caches the pixels while loading, so the file stream can be closed as soon
                // as the using block ends.
                frame = BitmapFrame.Create(stream, BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
            }
            const string query = "/app1/ifd/{ushort=274}";
            // The orientation defaults to 1 (no change) when the tag is missing or cannot be read.
            int orientation = 1;
            try
            {
                BitmapMetadata metadata = frame.Metadata as BitmapMetadata;
                if (metadata != null && metadata.ContainsQuery(query))
                {
                    orientation = Convert.ToInt32(metadata.GetQuery(query));
                }
            }
            catch (NotSupportedException)
            {
                // EXIF を持たない形式(PNG など)はそのまま
            }
            catch (ArgumentException)
            {
            }
            // Values outside 2 to 8 return the frame unchanged.
            if (orientation < 2 || orientation > 8)
            {
                return frame;
            }
            // 2,4,5,7 は左右反転を含む。3,4 は 180 度、5,6 は 90 度、7,8 は 270 度回転
            TransformGroup transform = new TransformGroup();
            // The table is indexed by orientation; for example, 6 gives 90 degrees with no mirror,
            // and 4 gives 180 degrees plus a mirror.
            transform.Children.Add(new RotateTransform(new int[] { 0, 0, 0, 180, 180, 90, 90, 270, 270 }[orientation]));
            if (orientation == 2 || orientation == 4 || orientation == 5 || orientation == 7)
            {
                // The horizontal mirror is added after the rotation in the same group.
                transform.Children.Add(new ScaleTransform(-1, 1));
            }
            return new TransformedBitmap(frame, transform);
        }

        /// <summary>
        /// 設定ファイルとログをデスクトップに ZIP で保存する(デバッグ用)
        /// </summary>
        public void debugAppDataFileSave_Click(object sender, RoutedEventArgs e)
        {
            CalsarixSystemPath systemPath = new CalsarixSystemPath();
            // The file name carries the current local time down to the second.
            string zipName = Path.Combine(systemPath.GetWindowsDeskTop(), string.Format("CalsarixAppData_{0:yyyyMMddHHmmss}.zip", DateTime.Now));
            string message = zipName + " に保存しました。";
            try
            {
                using (ZipArchive zip = ZipFile.Open(zipName, ZipArchiveMode.Create))
                {
                    // Only files directly inside each folder are added. Each entry is named after
                    // its folder, for example "Log/app.log", and a missing folder is skipped.
                    foreach (string folder in new string[] { systemPath.GetSystemConfig(), systemPath.GetSystemLog() })
                    {
                        if (Directory.Exists(folder) == false)
                        {
                            continue;
                        }
                        foreach (string file in Directory.GetFiles(folder))
                        {
                            zip.CreateEntryFromFile(file, Path.GetFileName(folder) + "/" + Path.GetFileName(file));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log4net.ErrorFormat("{0} {1}", MethodBase.GetCurrentMethod().Name, ex.Message);
                // On failure the error is logged and the same dialog reports that saving failed.
                message = zipName + " を保存できませんでした。";
            }
            new CalsarixMessageDialog(message, MessageBoxButton.OK, MessageBoxImage.Information, "ＯＫ") { Owner = this }.ShowDialog();
        }

        #endregion

        #region 設定ダイアログ・ヘルプ

        public void GridSettingCommand()
        {
            // Coordinates are rebuilt only after an OK result. The current scale and snap index
            // are kept while the half-ken unit is read again from the updated setting.
            if (new SettingDialogGrid(this) { Owner = this }.ShowDialog() == true)
            {
                // グリッドの幅を半間にする
                Coord.SetInitialParameter(GetHalfKenUnit(), DotUnit, Coord.scale, nowSnapModeIndex);
                UpdateCoord();
                ReDispCommand();
            }
        }

        public void WallWidthSetting()
        {
            new SettingDialogWall(this, true) { Owner = this }.ShowDialog();
        }

        public void FixdFontSetting()
        {
            new SettingDialogFixdString() { Owner = this }.ShowDialog();
        }

        /// <summary>
        /// 家具(部品)の線・塗りの設定
        /// </summary>
        public void ObjectSetting()
        {
            new SettingDialogSymbolKaguShape(this) { Owner = this }.ShowDialog();
        }

        public void StringSetting()
        {
            new SettingDialogString() { Owner = this }.ShowDialog();
        }

        private void DirectionButton_Click(object sender, RoutedEventArgs e)
        {
            new SettingDialogDirection(this) { Owner = this }.ShowDialog();
            // The mark is repositioned after every close of the dialog, whatever the dialog
            // returned.
            SetDirectionPosition();
        }

        /// <summary>
        /// パレット項目のヘルプを表示する
        /// </summary>
        public void BaseCommandHelp(string helpName)
        {
            // Show is used rather than ShowDialog, so help stays open while the user keeps
            // working.
            new HelpWindow(helpName) { Owner = this }.Show();
        }

        /// <summary>
        /// ヘルプボタン。ボタンの Tag のページ(なければトップページ)を表示する
        /// </summary>
        public void PalleteHelpButton_Click(object sender, RoutedEventArgs e)
        {
            FrameworkElement button = sender as FrameworkElement;
            // A sender that is not a FrameworkElement, or a Tag that is not a string, gives an
            // empty help name.
            BaseCommandHelp((button != null ? button.Tag as string : null) ?? "");
        }

        /// <summary>
        /// 作図領域の表示範囲を画像にして、保存する画面を開く
        /// </summary>
        public void ClipAreaImageSave()
        {
            DrawingVisual visual = new DrawingVisual();
            using (DrawingContext dc = visual.RenderOpen())
            {
                // Painting the panel through a VisualBrush into a new visual renders it at the
                // origin, whatever its position in the window.
                dc.DrawRectangle(new VisualBrush(elemInkPresenter), null, new Rect(0, 0, elemInkPresenter.ActualWidth, elemInkPresenter.ActualHeight));
            }
            // At 96 DPI one bitmap pixel equals one device-independent unit, and the sizes are
            // truncated to whole pixels.
            RenderTargetBitmap bmp = new RenderTargetBitmap((int)elemInkPresenter.ActualWidth, (int)elemInkPresenter.ActualHeight, 96, 96, PixelFormats.Pbgra32);
            bmp.Render(visual);
            new ClipAreaImageViewer(bmp) { Owner = this }.ShowDialog();
        }

        private void DevInfoDB_Click(object sender, RoutedEventArgs e)
        {
            new InfoDB(this) { Owner = this }.Show();
        }

        private void DevElementInfo_Click(object sender, RoutedEventArgs e)
        {
            new ElementInfo(this) { Owner = this }.Show();
        }

        #endregion

        #region パレット

        /// <summary>
        /// パレットごとに、タブの見出しと同じ名前の Palette のセクションからボタンを作る。
        /// コマンドがボタン位置(CmdNo)を設定するパレットは PaletteManager に入れる
        /// </summary>
        private void InitPalettes()
        {
            MakePalette(TabItemMain, DocPanelMain);
            PaletteManager.LinePalette = MakePalette(TabItemLine, DocPanelLine);
            PaletteManager.RoomPalette = MakePalette(TabItemRooms, DocPanelRooms);
            PaletteManager.BackImagePalette = MakePalette(TabItemBackImage, DocPanelBackImage);
            PaletteManager.TraceModePalette = MakePalette(TabItemTraceMode, DocPanelTraceMode);
            MakePalette(TabItemParts, DocPanelParts);
            MakePalette(TabItemFavorite, DocPanelFavorite);
        }

        private PaletteStruct MakePalette(C1TabItem tabItem, C1DockTabControl tabCtrl)
        {
            PaletteStruct palette = new PaletteStruct();
            palette.SecName = tabItem.Header.ToString();
            palette.C1TabItem = tabItem;
            palette.C1TabCtrl = tabCtrl;
            // The palette is passed by ref, so the value returned below carries any change
            // BasePanel makes. A second tab with the same header replaces the earlier panel in the
            // dictionary.
            basePanels[palette.SecName] = new BasePanel(this, ref palette);
            return palette;
        }

        /// <summary>
        /// パレット表示ボタン(Tag のパレットを表示・非表示にする)
        /// </summary>
        private void PanelShowButton_Click(object sender, RoutedEventArgs e)
        {
            ToggleButton button = (ToggleButton)sender;
            // The Tag holds the name of a dock control. FindName resolves it, and an unknown name
            // does nothing.
            C1DockTabControl panel = FindName((string)button.Tag) as C1DockTabControl;
            if (panel != null)
            {
                panel.DockMode = button.IsChecked == true ? DockMode.Docked : DockMode.Hidden;
            }
        }

        /// <summary>
        /// コマンド選択後に閉じるサブパレットの表示ボタン(表示名がセクション名)のチェック状態を設定する
        /// </summary>
        public void SetButtonMenuToggle(bool isChecked)
        {
            // Buttons are matched by their Content text, which has to equal a SubPalette section
            // name.
            foreach (ToggleButton button in PanelShowButtons.Children.OfType<ToggleButton>().Where(toggle => IsSubPaletteAutoClose(toggle.Content.ToString())))
            {
                button.IsChecked = isChecked;
            }
        }

        /// <summary>
        /// サブパレット(Palette の SubPalette/SectionName)を、部品メニューの表示位置が「切替」のときに
        /// コマンド選択後に閉じるか
        /// </summary>
        public bool IsSubPaletteAutoClose(string secName)
        {
            // A DockBuhinShowPos value of 0 turns auto-close off for every palette; any other
            // value checks the configured list.
            if ((int)XmlInstance.XmlConfig.GetDatumDecimal("Maintenance", "DockBuhinShowPos", 0) == 0)
            {
                return false;
            }
            int count = XmlInstance.XmlPalette.GetItemsCount("SubPalette", "SectionName");
            for (int i = 0; i < count; i++)
            {
                if (XmlInstance.XmlPalette.GetItemString("SubPalette", "SectionName", i, "") == secName)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// タブの見出しから、そのタブを持つパレット(C1DockTabControl)の名前を返す
        /// </summary>
        public string changeTabTitleName(string title)
        {
            foreach (C1DockTabControl panel in DockPanelLayoutRoot.Items.OfType<C1DockTabControl>())
            {
                foreach (C1TabItem item in panel.Items.OfType<C1TabItem>())
                {
                    if (item.Header != null && item.Header.ToString() == title)
                    {
                        return panel.Name;
                    }
                }
            }
            // When no tab has that header, the title itself is returned.
            return title;
        }

        /// <summary>
        /// 部屋作成パレットのボタンのチェックを RoomPalette.CmdNo に合わせる
        /// </summary>
        public void SetButtonChecked_Rooms()
        {
            BasePanel panel;
            // A null SecName is replaced by an empty key because TryGetValue throws on null, so
            // the lookup simply finds nothing.
            if (basePanels.TryGetValue(PaletteManager.RoomPalette.SecName ?? "", out panel))
            {
                panel.SetButtonCheckedPanel(PaletteManager.RoomPalette.CmdNo);
            }
        }

        /// <summary>
        /// お気に入りパレットを標準設定(お気に入り標準設定)から作り直す。Start が 0 のときだけ行い 1 にする
        /// </summary>
        public void InitPaletteUserCommandCopy()
        {
            const string standard = "お気に入り標準設定";
            const string favorite = "お気に入り";
            // This runs only when the standard section exists and its Start value is 0, which is
            // also the default when Start is missing. Setting Start to 1 afterwards makes later
            // startups skip the copy.
            if (XmlInstance.XmlPalette.ContainsSection(standard) == false || (int)XmlInstance.XmlPalette.GetDatumDecimal(standard, "Start", 0) != 0)
            {
                return;
            }
            // Existing favorites are removed before copying, so the favorites become exactly the
            // standard list, in the same order.
            XmlInstance.XmlPalette.RemoveKey(favorite, "UserCommand");
            int count = XmlInstance.XmlPalette.GetItemsCount(standard, "UserCommand");
            for (int i = 0; i < count; i++)
            {
                XmlInstance.XmlPalette.SetItemString(favorite, "UserCommand", i, XmlInstance.XmlPalette.GetItemString(standard, "UserCommand", i, ""));
            }
            XmlInstance.XmlPalette.SetDatumDecimal(standard, "Start", 1);
            // The palette file is saved at once, so the Start flag is kept even if the application
            // does not close normally.
            XmlInstance.XmlPalette.SaveSettings();
        }

        /// <summary>
        /// 方位マークを、方位の設定(DIRECTION/Type)の作図領域の隅に置く
        /// </summary>
        public void SetDirectionPosition()
        {
            FwConstantValueDefinition.DirectionTypes type = (FwConstantValueDefinition.DirectionTypes)(int)XmlInstance.XmlConfig.GetDatumDecimal("DIRECTION", "Type", 0);
            // Only RightDown and RightUp align right, and only LeftDown and RightDown align at the
            // bottom; every other type value ends at the left and top respectively.
            DirectionButton.HorizontalAlignment = type == FwConstantValueDefinition.DirectionTypes.RightDown || type == FwConstantValueDefinition.DirectionTypes.RightUp ? HorizontalAlignment.Right : HorizontalAlignment.Left;
            DirectionButton.VerticalAlignment = type == FwConstantValueDefinition.DirectionTypes.LeftDown || type == FwConstantValueDefinition.DirectionTypes.RightDown ? VerticalAlignment.Bottom : VerticalAlignment.Top;
        }

        /// <summary>
        /// 方位ボタンの矢印を方位角(度、反時計回り)に合わせる
        /// </summary>
        public void PaintDirectionButton(double angle)
        {
            // The sign is flipped because the angle counts counter-clockwise, while a positive
            // RotateTransform angle turns clockwise in WPF.
            DirectionArrowRotate.Angle = -angle;
        }

        #endregion
    }
}
