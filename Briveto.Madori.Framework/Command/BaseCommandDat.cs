/*
 * Places a symbol part, read from a file in the system symbol folder, onto the plan through a
 * step-by-step click sequence. The constructor loads the part into EntityDB. Most mouse moves
 * rebuild WorkDB as a fresh copy of EntityDB and reshape it into a preview that follows the
 * current input step's rubber mode, action mode, scale attribute and turn attribute. Each accepted
 * left click records points, signed lengths and mirror flags in shared fields and advances
 * CommandCounter. When the counter reaches the part's iSymbolSel, BuildElement replays that state
 * on WorkDB in a fixed order, and copies of the result go into the main plan behind one undo
 * snapshot. Virtual hooks whose names start with SetExtended or CalcExtended let derived commands
 * add prompts, steps and lengths; ResetParam clears the shared state after each commit.
 */
using log4net;
using Briveto.Lib.XmlProfile;
using Briveto.Madori.Common;
using Briveto.Madori.DB;
using Briveto.Madori.DB.Struct;
using Briveto.Madori.Framework.Dialog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using C1.WPF.Docking;

namespace Briveto.Madori.Framework.Command
{
    /// <summary>
    /// A command that loads a symbol part from the system symbol folder and places it with a
    /// sequence of clicks described by the part's own input steps. Along the way the part is
    /// stretched, rotated, mirrored or snapped to walls.
    /// </summary>
    public class BaseCommandDat : BaseCommand
    {
        /// <summary>
        /// ログ出力用
        /// </summary>
        public static readonly ILog Log4net = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Rotation in degrees that BuildElement applies about originPos. Several click branches
        /// set it from GetAngle(originPos, sub1Pos), so the part's base axis follows the picked
        /// direction. A value of 0 means no rotation was picked, and BuildElement then uses
        /// aspectAngle instead; the two are never added together.
        /// </summary>
        protected double rotateAngle;
        /// <summary>
        /// Fixed rotation taken from the constructor's aspect code. It is 0, -90, -180 or -270, and
        /// any unknown code leaves it at 0. It is used in the first-step preview of rubber modes 2
        /// and 4, and in BuildElement only when rotateAngle is 0.
        /// </summary>
        protected double aspectAngle;
        /// <summary>
        /// Signed extent along the part's X axis, from the base point to the far side after
        /// stretching. TransformSide places that side at origin X plus this value, or at origin X
        /// plus baseLineLenMinus plus this value when the base point sits on a corner. A negative
        /// value stretches the part the other way.
        /// </summary>
        protected double baseLineLen;
        /// <summary>
        /// Extent on the near X side of the base point, usually zero or negative.
        /// CalcBaseAndSubLinrLength scales it by baseLineLen / baseLineLenOrg so the part keeps its
        /// proportions around the base point. For example, MinusOrg -20, Org 100 and a new length
        /// of 50 give -10.
        /// </summary>
        protected double baseLineLenMinus;
        /// <summary>
        /// Signed extent along the part's Y axis, the depth counterpart of baseLineLen. In some
        /// modes its sign comes from GetLR or from the Y offset of the pick, so a pick on the other
        /// side of the base line gives a negative depth.
        /// </summary>
        protected double subLineLen;
        /// <summary>
        /// Y extent on the other side of the base point. It is scaled from subLineLenMinusOrg by
        /// the sub ratio, or by the base ratio in the scale-7 cases, so the depth keeps its
        /// proportion.
        /// </summary>
        protected double subLineLenMinus;
        /// <summary>
        /// Unscaled extents captured once per placement by GetOriginalBaseAndSubLinrLength from the
        /// part's bounding box relative to its base point. Every proportional scaling divides by
        /// baseLineLenOrg or subLineLenOrg and returns 0 when that divisor is 0. ResetParam zeroes
        /// all four, which lets the next placement capture fresh values.
        /// </summary>
        protected double baseLineLenOrg;
        protected double baseLineLenMinusOrg;
        protected double subLineLenOrg;
        protected double subLineLenMinusOrg;
        /// <summary>
        /// Y mirror flag set by click branches when the pick lies on the other side of the line.
        /// BuildElement passes it to WorkDB.AllMirror with first argument 0, together with originY,
        /// after any axis swap and before the move.
        /// </summary>
        protected bool mirrorY;
        /// <summary>
        /// Second argument passed with the Y mirror. It is set only by the turn branches that also
        /// swap and negate the sub extents, so the mirror and the extent swap stay paired.
        /// </summary>
        protected bool originY;
        /// <summary>
        /// X mirror flag. BuildElement applies it with AllMirror first argument 1 and originX,
        /// before the Y mirror.
        /// </summary>
        protected bool mirrorX;
        /// <summary>
        /// Set together with mirrorX only by turn attributes 3 and 11, which also swap and negate
        /// the base extents. Modes 7 and 15 and the sign-based scale branches leave it false.
        /// </summary>
        protected bool originX;
        /// <summary>
        /// Set by action mode 6 when the drag is taller than it is wide. BuildElement and the turn
        /// previews then call SetLonger on WorkDB before any mirror, so the part's long axis
        /// follows the longer side of the drag.
        /// </summary>
        protected bool changeLonger;
        /// <summary>
        /// Passed as offSnap to the TransformSide call in BuildElement and in the turn previews.
        /// When true, grid snapping is suspended while sides are moved, so the computed positions
        /// are not rounded to the grid.
        /// </summary>
        protected bool transformSnap;
        /// <summary>
        /// Passed as offSnap to MoveElement in BuildElement and in the turn previews. It is set
        /// only when wallSnap was on at the click, so the part is moved onto the exact wall point
        /// instead of a grid point.
        /// </summary>
        protected bool moveSnap;
        /// <summary>
        /// Recomputed on each mouse move in rubber modes 1 and 3 from whether a wall lies under
        /// originPos. The click branches read it to choose between the raw pick and the
        /// wall-projected points, so its value at click time is the one from the last move.
        /// </summary>
        protected bool wallSnap;
        /// <summary>
        /// Room colour name from the constructor. SetFillColor applies the room colour only when
        /// both this and colorKey are non-empty.
        /// </summary>
        protected string colorName;
        /// <summary>
        /// Key looked up in the selected colour section to find the room fill colour. When it is
        /// empty in a wet-area part, the bathroom key is used instead.
        /// </summary>
        protected string colorKey;
        /// <summary>
        /// When true, ConvElementParamDetail turns wall lines and polylines in the loaded part into
        /// plain figure lines with width 1 and DispLevel -1.
        /// </summary>
        protected bool convertWall;
        /// <summary>
        /// When true, every loaded element except the four wall kinds gets the main palette's
        /// default line colour.
        /// </summary>
        protected bool lineColor;
        /// <summary>
        /// When true, every non-wall element with a non-zero line width gets the main palette's
        /// bold width while the part is loaded.
        /// </summary>
        protected bool lineBold;
        /// <summary>
        /// Enables the switch to the part's Big variant when the nearest wall is thick. Only the
        /// thirteen-argument constructor sets it, after chaining, so it is still false while the
        /// constructor loads the part for the first time.
        /// </summary>
        protected bool wallBig;

        /// <summary>
        /// WorkDB holds the live preview or build copy. EntityDB holds the part as loaded and is
        /// only copied from, never placed.
        /// </summary>
        protected ElemDB WorkDB = new ElemDB();
        /// <summary>
        /// SetFillColor, SetPorchLineColor and SetTransParent change EntityDB in place at commit.
        /// The reload on the next first click is what returns it to the file's contents before the
        /// next placement.
        /// </summary>
        protected ElemDB EntityDB = new ElemDB();

        /// <summary>
        /// (-1, -1) means "not picked"; see CheckPoint.
        /// </summary>
        protected Point originPos = new Point(-1.0, -1.0);
        /// <summary>
        /// Origin projected onto, or clamped to, the nearest wall by GetWallSnapPoints. The
        /// wall-snap click branches copy it into originPos.
        /// </summary>
        protected Point originPosWall = new Point(-1.0, -1.0);
        /// <summary>
        /// Second picked point, which sets the base direction and length. Once it is valid, later
        /// steps keep it instead of taking a new pick, and several branches derive it from sub2
        /// when it was never picked.
        /// </summary>
        protected Point sub1Pos = new Point(-1.0, -1.0);
        /// <summary>
        /// Foot of the mouse on the chosen wall line, refreshed on each move while a wall lies
        /// under the origin. The rubber-mode 1 and 3 previews use it in place of the mouse
        /// position.
        /// </summary>
        protected Point sub1PosWall = new Point(-1.0, -1.0);
        /// <summary>
        /// Third point, which gives the depth. Depending on the scale attribute it is the raw
        /// diagonal pick or the perpendicular corner from GetSub2Point.
        /// </summary>
        protected Point sub2Pos = new Point(-1.0, -1.0);

        /// <summary>
        /// Copied into Status after each commit. True keeps the command active for another
        /// placement; false ends it after one part.
        /// </summary>
        protected bool repeatCommand = true;
        /// <summary>
        /// When 0 or more, this value is written as FillPercentValue on every area at commit.
        /// Negative values leave the areas unchanged.
        /// </summary>
        protected int transparent = -1;
        /// <summary>
        /// Path as passed to the constructor, relative to the system symbol folder. Nothing in this
        /// class assigns it again, so it always names the part to reload on a first click.
        /// </summary>
        protected string datOrgFilePath = "";
        /// <summary>
        /// Path of the part currently held in EntityDB. GetWallSnapPoints switches it to the Big
        /// variant, and the 家具, 和室, 洋室 and BIG substring tests read it.
        /// </summary>
        protected string datFilePath = "";

        /// <summary>
        /// The thirteen-argument form passes parent on as the transparency. Its default of -1
        /// disables transparency, while the twelve-argument form defaults it to 50.
        /// </summary>
        public BaseCommandDat(
            MainPage page,
            string cmdName,
            string datPath,
            int datAspect = 1,
            bool wall = false,
            bool repeat = true,
            string fontName = "",
            string colorName = "",
            string colorKey = "",
            bool lineColor = false,
            bool lineBold = false,
            int parent = -1,
            bool wallbig = false
        )
            : this(
                page,
                cmdName,
                datPath,
                datAspect,
                wall,
                repeat,
                fontName,
                colorName,
                colorKey,
                lineColor,
                lineBold,
                parent
            )
        {
            // This is set after the chained constructors, which have already loaded the part file.
            wallBig = wallbig;
        }

        /// <summary>
        /// Adds only the transparency setting on top of the eleven-argument constructor. If that
        /// constructor failed to load the part and set Status to false, this body still runs and
        /// stores the value, which has no effect because nothing is committed.
        /// </summary>
        public BaseCommandDat(
            MainPage page,
            string cmdName,
            string datPath,
            int datAspect = 1,
            bool wall = false,
            bool repeat = true,
            string fontName = "",
            string colorName = "",
            string colorKey = "",
            bool lineColor = false,
            bool lineBold = false,
            int parent = 50
        )
            : this(
                page,
                cmdName,
                datPath,
                datAspect,
                wall,
                repeat,
                fontName,
                colorName,
                colorKey,
                lineColor,
                lineBold
            )
        {
            // Transparency is set after the part has loaded. It is first used when the placement
            // is committed.
            transparent = parent;
        }

        /// <summary>
        /// Does the real setup: logging, the command mode, the aspect angle, the flags, the font,
        /// then the first load of the part and the snap mode taken from the part's wall mode. The
        /// flags are stored before DatFileLoad because its post-processing in ConvElementParam
        /// reads convertWall, lineBold and lineColor. The virtual hooks called from DatFileLoad run
        /// on a derived object whose own constructor body has not run yet, as C# base constructors
        /// always run first.
        /// </summary>
        public BaseCommandDat(
            MainPage page,
            string cmdName,
            string datPath,
            int datAspect = 1,
            bool wall = false,
            bool repeat = true,
            string fontName = "",
            string colorName = "",
            string colorKey = "",
            bool lineColor = false,
            bool lineBold = false
        )
            : base(page, cmdName)
        {
            // The command name may contain line breaks; each one is replaced by /# so that the log
            // entry stays on one line.
            Log4net.InfoFormat(
                "CMD_START {0} / CMD_PARAM [{1}/{2}]",
                new object[]
                {
                    "BaseCommandDat",
                    datPath,
                    cmdName.Replace(Environment.NewLine, "/#")
                }
            );
            // CommandMode is stored on the base command before anything else can fail, so it is
            // set even when the load below fails.
            this.CommandMode = CommandType.COMMAND_TYPE_DAT;
            // Both paths start equal. Only datFilePath can later move to a Big variant, while
            // datOrgFilePath keeps the path used for every later reload.
            this.datOrgFilePath = datFilePath = datPath;
            // Aspect codes 2, 3 and 4 become -90, -180 and -270 degrees. Any other code leaves the
            // angle at 0.
            switch (datAspect)
            {
                // Code 1 gives the same 0 as an unknown code, because aspectAngle starts at 0; the
                // explicit case only makes that choice visible.
                case 1:
                    this.aspectAngle = 0.0;
                    break;
                case 2:
                    // The result is -90. Codes 3 and 4 follow the same pattern and give -180 and
                    // -270, so every non-zero aspect is a negative angle.
                    this.aspectAngle = 270.0 - 360.0;
                    break;
                case 3:
                    this.aspectAngle = 180.0 - 360.0;
                    break;
                case 4:
                    this.aspectAngle = 90.0 - 360.0;
                    break;
            }
            this.convertWall = wall;
            this.repeatCommand = repeat;
            this.fontName = fontName;
            // The font name is stored before GetFontInfo is called with the same string, so that
            // method sees the new value whichever one it reads.
            this.GetFontInfo(fontName);
            this.colorName = colorName;
            this.colorKey = colorKey;
            this.lineColor = lineColor;
            this.lineBold = lineBold;
            // On a load failure the dialog is shown and Status is set to false so that the command
            // ends. Snap setup and the prompt are skipped.
            if (this.DatFileLoad(datPath) != 0)
            {
                // Message text and button caption are in Japanese and are shown as is. The dialog
                // is modal, so the constructor waits until it is closed.
                CalsarixMessageDialog calsarixMessageDialog = new CalsarixMessageDialog(
                    "DATファイルが読み込めませんでした\n処理を終了します。",
                    MessageBoxButton.OK,
                    MessageBoxImage.Hand,
                    "ＯＫ"
                );
                // Owning the dialog by the main page keeps it above that window while it is open.
                calsarixMessageDialog.Owner = BaseCommand.mainPage;
                calsarixMessageDialog.ShowDialog();
                // Setting Status to false is the only failure signal to the framework, since a
                // constructor cannot return a code.
                this.Status = false;
                return;
            }
            // This runs only after a successful load because it reads iSymWallMode from the header
            // of the part that was just loaded. On failure the constructor has already returned.
            this.SetSnapMode2(this.EntityDB.clsFileHeaderStr.clsGroupSymAttr.iSymWallMode);
            // Shows the prompt for the current CommandCounter step. If the part lists no input
            // steps, the status bar is left unchanged.
            this.SetStatusMessage(this.CommandCounter);
        }

        /// <summary>
        /// The preview is hidden before the work data is cleared, so it does not remain drawn.
        /// </summary>
        public override void BaseEndCommand()
        {
            // The base class's end logic runs first. WorkDB is then hidden and emptied, so any
            // preview from an unfinished placement disappears.
            base.BaseEndCommand();
            // The hide call is skipped for an empty WorkDB, but AllClear runs either way.
            if (this.WorkDB.AllElem.Count > 0)
            {
                this.WorkDB.AllUnDisp();
            }
            this.WorkDB.AllClear();
        }

        /// <summary>
        /// A step index beyond the symbol's input list leaves the status bar unchanged. Message IDs
        /// above 9 are handed to derived commands.
        /// </summary>
        public override void SetStatusMessage(int cnt)
        {
            string message = "";
            // A count equal to or past the number of input steps has no prompt. This also covers
            // an empty list, for example after a failed load.
            if (this.EntityDB.clsFileHeaderStr.clsGroupSymAttr.lstSymIn.Count <= cnt)
            {
                return;
            }
            // The message ID comes from the part file, not from the command, so two commands that
            // load the same part show the same prompts.
            switch (this.EntityDB.clsFileHeaderStr.clsGroupSymAttr.lstSymIn[cnt].iMessageID)
            {
                case 0:
                    message = "要素またはコマンドを選択してください";
                    break;
                case 1:
                    message = "配置基準点を指示してください";
                    break;
                case 2:
                    message = "対角点を指示してください";
                    break;
                case 3:
                    message = "始点を指示してください";
                    break;
                case 4:
                    message = "終点を指示してください";
                    break;
                case 5:
                    message = "２点目を指示してください";
                    break;
                case 6:
                    message = "配置方向を指示してください";
                    break;
                case 7:
                    message = "シンボルの向きを指示してください";
                    break;
                case 8:
                    message = "シンボルの向きと奥行きを指示してください";
                    break;
                case 9:
                    message = "奥行きを指示してください";
                    break;
                default:
                    // Derived commands supply text for their own IDs. The default hook returns an
                    // empty string, which leaves only the right-click hint.
                    message = this.SetExtendedActionMessage(
                        this.EntityDB,
                        this.EntityDB.clsFileHeaderStr.clsGroupSymAttr.lstSymIn[cnt].iMessageID
                    );
                    break;
            }
            // The right-click hint is appended to every prompt, including an empty one from the
            // hook.
            message += "(右クリックで操作終了)";
            BaseCommand.mainPage.SetStatusBarMessage(message);
            // Scrolling is enabled only before the first point is picked.
            this.SetScrollbarStatus(cnt == 0);
        }

        /// <summary>
        /// Clears all picks and lengths so that the next placement starts fresh. WorkDB is not
        /// touched here.
        /// </summary>
        protected void ResetParam()
        {
            // All five points get X = -1, and an X of -1 alone makes CheckPoint report a point as
            // unset. The chained assignment runs right to left, so every field receives the same
            // -1.
            this.originPosWall.X = this.sub1PosWall.X = this.sub2Pos.X = this.sub1Pos.X = this.originPos.X = -1.0;
            this.originPosWall.Y = this.sub1PosWall.Y = this.sub2Pos.Y = this.sub1Pos.Y = -1.0;
            // Zeroing the four Org lengths is what lets GetOriginalBaseAndSubLinrLength capture
            // fresh extents on the next placement. Without it, the next part would be scaled
            // against the previous part's box.
            this.rotateAngle = 0.0;
            this.baseLineLen = 0.0;
            this.baseLineLenMinus = 0.0;
            this.baseLineLenOrg = 0.0;
            this.baseLineLenMinusOrg = 0.0;
            this.subLineLen = 0.0;
            this.subLineLenMinus = 0.0;
            this.subLineLenOrg = 0.0;
            this.subLineLenMinusOrg = 0.0;
            // BuildElement reads these flags. Leaving any of them set would mirror, swap the axes
            // or suspend snapping on the next part.
            this.mirrorY = false;
            this.originY = false;
            this.mirrorX = false;
            this.originX = false;
            this.changeLonger = false;
            this.transformSnap = false;
            this.moveSnap = false;
            this.wallSnap = false;
            // Derived commands clear their own state through this hook, after the base fields have
            // been cleared.
            this.ResetExtendedParam();
        }

        /// <summary>
        /// Each placement starts from the original part file. An earlier wall snap may have
        /// switched datFilePath to a Big variant.
        /// </summary>
        public override void BaseMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // This runs at the start of every placement, so the part is read from disk in the
            // constructor and again on each first click. The reload also undoes the colour, porch
            // and transparency changes made to EntityDB by the previous commit.
            if (this.CommandCounter == 0)
            {
                this.datFilePath = this.datOrgFilePath;
                // The error path matches the constructor's: a modal dialog, then Status false, and
                // the click is not processed.
                if (this.DatFileLoad(this.datFilePath) != 0)
                {
                    CalsarixMessageDialog calsarixMessageDialog = new CalsarixMessageDialog(
                        "DATファイルが読み込めませんでした\n処理を終了します。",
                        MessageBoxButton.OK,
                        MessageBoxImage.Hand,
                        "ＯＫ"
                    );
                    calsarixMessageDialog.Owner = BaseCommand.mainPage;
                    calsarixMessageDialog.ShowDialog();
                    this.Status = false;
                    return;
                }
            }
            // The click position is taken relative to the main plan's Ink surface, the same frame
            // the part's elements use.
            Point position = e.GetPosition(BaseCommand.mainPageDB.Ink);
            int commandCounter;
            // Finds the current step among the symbol's input steps. If the counter is past
            // iSymbolSel, the click is ignored.
            for (commandCounter = 0;
                commandCounter < this.EntityDB.clsFileHeaderStr.clsGroupSymAttr.iSymbolSel;
                commandCounter++)
            {
                // The loop stops at the first index equal to CommandCounter, so commandCounter
                // ends equal to it whenever it is below iSymbolSel.
                if (this.CommandCounter == commandCounter)
                {
                    break;
                }
            }
            // For example, a counter of 5 with 3 input steps leaves commandCounter at 3, and the
            // click is ignored. lstSymIn must hold at least iSymbolSel entries for the indexing
            // below.
            if (commandCounter == this.EntityDB.clsFileHeaderStr.clsGroupSymAttr.iSymbolSel)
            {
                return;
            }
            // symInfo carries the step's rubber mode, action mode, scale attribute and turn
            // attribute, which choose every branch in the click, preview and length code.
            SymInfo symInfo = this.EntityDB.clsFileHeaderStr.clsGroupSymAttr.lstSymIn[commandCounter];
            // A rejected click leaves CommandCounter, MouseDownPos and the prompt as they were, so
            // the user simply picks again.
            if (!this.SetActionResult(position, symInfo))
            {
                return;
            }
            // A derived command that fully handles the click returns true here, and the step does
            // not advance.
            if (this.SetExtendedActionResult(position, symInfo))
            {
                return;
            }
            // MouseDownPos records only accepted clicks that the hook did not consume.
            this.MouseDownPos = position;
            // The counter advances by exactly one per accepted click, so each input step takes one
            // click.
            this.CommandCounter++;
            for (commandCounter = 0;
                commandCounter < this.EntityDB.clsFileHeaderStr.clsGroupSymAttr.iSymbolSel;
                commandCounter++)
            {
                // The same search is repeated for the new counter value. Reaching iSymbolSel means
                // the click just accepted was the last one.
                if (this.CommandCounter == commandCounter)
                {
                    break;
                }
            }
            // Reaching iSymbolSel means every point has been picked, so the part is committed.
            if (commandCounter == this.EntityDB.clsFileHeaderStr.clsGroupSymAttr.iSymbolSel)
            {
                // Colours, porch lines and transparency are set on EntityDB before BuildElement
                // copies it into WorkDB, so the copy carries them.
                this.SetFillColor(this.EntityDB);
                // Porch lines are recoloured on EntityDB, before the copy, for the same reason as
                // the fill colour.
                this.SetPorchLineColor(this.EntityDB);
                // Transparency is applied only here, at commit. The preview therefore never shows
                // it.
                this.SetTransParent(this.EntityDB);
                // BuildElement starts from a fresh copy of EntityDB and replays the recorded flags
                // and lengths; the preview in WorkDB is thrown away.
                this.BuildElement(this.WorkDB);
                // The undo snapshot is pushed before anything is added, so one undo removes the
                // whole part.
                BaseCommand.mainPage.AddUndoStack(BaseCommand.mainPageDB, true);
                // rotateAngle is handed over once the geometry is final. When the aspect angle was
                // used instead, 0 is passed.
                this.WorkDB.AllDataCorrection(this.rotateAngle);
                for (int i = 0; i < this.WorkDB.AllElem.Count; i++)
                {
                    // Copies are added so that WorkDB can be cleared below without touching the
                    // plan.
                    BaseElement baseElement = this.WorkDB.AllElem[i].CreateCopy();
                    // Each element is added to the main plan as its own copy, so the plan never
                    // shares element objects with WorkDB.
                    BaseCommand.mainPageDB.AddDB(baseElement);
                    // The trace is saved after the element is in the plan, once per element.
                    baseElement.SaveLogTraceData();
                }
                Point point;
                Point pos;
                // The built part's (minX, maxY) and (maxX, minY) corners, together with the last
                // click, are passed to AddFixStringElement. The default hook does nothing with
                // them.
                this.GetMinMaxPoint(this.WorkDB, out point, out pos);
                this.AddFixStringElement(point, pos, position, BaseCommand.mainPageDB);
                // Unique numbers are renumbered after all additions so the new elements get
                // consistent IDs.
                BaseCommand.mainPageDB.RestractureUniqNo(0);
                // The redraw comes after renumbering, so the display shows the elements with their
                // final IDs.
                BaseCommand.mainPage.ReDispCommand(true, false, true);
                // The counter is reset before ResetParam, so the next click is treated as a first
                // click and reloads the original part.
                this.CommandCounter = 0;
                // WorkDB can be cleared safely because the plan holds copies.
                this.WorkDB.AllClear();
                this.ResetParam();
                // With repeat enabled the command stays active for another placement; otherwise it
                // ends.
                this.Status = this.repeatCommand;
            }
            else
            {
                // The next step's preprocessing runs with the step just reached.
                symInfo = this.EntityDB.clsFileHeaderStr.clsGroupSymAttr.lstSymIn[commandCounter];
                // The next step's preprocessing receives the step that the next click will answer,
                // with the position of the click just accepted.
                this.SetActionPreprocessing(position, symInfo);
                // The base preprocessing is empty, so the hook is where derived commands react to
                // reaching a step.
                this.SetExtendedActionPreprocessing(position, symInfo);
            }
            // After a commit CommandCounter is 0, so the first step's prompt comes back and
            // scrolling is enabled again.
            this.SetStatusMessage(this.CommandCounter);
        }

        /// <summary>
        /// Any right click ends the command at once, at any step. The partly placed part is not
        /// committed to the plan.
        /// </summary>
        public override void BaseMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.Status = false;
        }

        /// <summary>
        /// Moves after the last step do nothing. Otherwise the preview for the current step is
        /// redrawn.
        /// </summary>
        public override void BaseMouseMove(object sender, MouseEventArgs e)
        {
            // Mouse moves never reload the part. Before the first click, the preview uses the part
            // loaded by the constructor or by the last first click.
            Point position = e.GetPosition(BaseCommand.mainPageDB.Ink);
            int commandCounter;
            for (commandCounter = 0;
                commandCounter < this.EntityDB.clsFileHeaderStr.clsGroupSymAttr.iSymbolSel;
                commandCounter++)
            {
                if (this.CommandCounter == commandCounter)
                {
                    break;
                }
            }
            // Once CommandCounter is past the last step there is no step to preview. After a
            // commit the counter is 0, so moves preview from the first step again.
            if (commandCounter == this.EntityDB.clsFileHeaderStr.clsGroupSymAttr.iSymbolSel)
            {
                return;
            }
            // The same step record that the next click will use drives the preview, so what is
            // shown matches what the click will record.
            SymInfo symInfo = this.EntityDB.clsFileHeaderStr.clsGroupSymAttr.lstSymIn[commandCounter];
            // The base preview runs before the hook, so a derived command can draw over or adjust
            // the preview just built.
            this.SetActionLocating(position, symInfo);
            this.SetExtendedActionLocating(position, symInfo);
        }

        /// <summary>
        /// Returns 0 on success, -1 for an empty name, -2 when the loader reports failure, -3 when
        /// it throws, and -4 when the folder or file is missing. EntityDB is cleared before
        /// loading, so a failed load leaves it empty or partial.
        /// </summary>
        protected int DatFileLoad(string datFileName)
        {
            // Codes are checked only for zero by callers in this class, so every failure ends the
            // command in the same way.
            int result = 0;
            // CompareTo("") is 0 only for the empty string. A null name throws here instead of
            // returning -1.
            if (datFileName.CompareTo("") == 0)
            {
                return -1;
            }
            // The symbol folder is looked up on every call. A relative name such as Door\\A.dat is
            // read from that folder's Door subfolder, while an absolute name is used as is by
            // Path.Combine.
            string systemSymbol = new CalsarixSystemPath().GetSystemSymbol();
            DirectoryInfo directoryInfo = new DirectoryInfo(systemSymbol);
            if (directoryInfo.Exists)
            {
                FileInfo fileInfo = new FileInfo(Path.Combine(systemSymbol, datFileName));
                if (fileInfo.Exists)
                {
                    // The file is opened read-only, and the using block disposes it even if a
                    // later step throws.
                    using (FileStream fileStream = fileInfo.Open(FileMode.Open, FileAccess.Read))
                    {
                        // EntityDB is emptied only after the file is known to exist, so results -1
                        // and -4 leave the previously loaded part intact.
                        this.EntityDB.AllClear();
                        // The part uses the main plan's canvas and unique-ID counter while it is
                        // read.
                        this.EntityDB.Ink = BaseCommand.mainPageDB.Ink;
                        this.EntityDB.UniqID = BaseCommand.mainPageDB.UniqID;
                        try
                        {
                            // A false return from LoadDatFile gives -2, and the post-processing
                            // below still runs on whatever was read.
                            if (!this.EntityDB.LoadDatFile(fileStream))
                            {
                                result = -2;
                            }
                        }
                        catch
                        {
                            // Any exception from loading, of any type, becomes -3 and is not
                            // rethrown.
                            result = -3;
                        }
                        finally
                        {
                            // The using block would also close the stream. Closing a FileStream a
                            // second time does no harm.
                            fileStream.Close();
                        }
                        // Post-processing runs even when loading failed with -2 or -3.
                        this.SetExtendedAction(this.EntityDB);
                        // The order matters: the derived hooks see the raw part first, then
                        // ConvElementParam applies the wall conversion and line overrides, and
                        // ConvertWallElement runs on the adjusted elements.
                        this.SetExtendedElement(this.EntityDB);
                        this.ConvElementParam(this.EntityDB);
                        this.EntityDB.ConvertWallElement();
                        // WorkDB shares the main canvas, so previews are drawn in the same place
                        // as the plan.
                        this.WorkDB.Ink = BaseCommand.mainPageDB.Ink;
                    }
                }
                else
                {
                    // -4 covers both a missing file and a missing folder.
                    result = -4;
                }
            }
            else
            {
                result = -4;
            }
            return result;
        }

        /// <summary>
        /// Extracts one decimal digit of the wall mode: keta 1 gives the ones digit and keta 10 the
        /// tens digit. For example, 23 gives 3 and 2; any other keta returns the value unchanged.
        /// </summary>
        public int GetSymbolWallMode(int sysWallMode, int keta)
        {
            int wallModeDigit = sysWallMode;
            switch (keta)
            {
                case 1:
                    // The % operator keeps the sign of a negative input, so -23 gives -3.
                    wallModeDigit = sysWallMode % 10;
                    break;
                case 10:
                    // Integer division drops the ones digit first. For example, 123 gives 12 % 10,
                    // which is 2, so hundreds are ignored.
                    wallModeDigit = sysWallMode / 10 % 10;
                    break;
            }
            return wallModeDigit;
        }

        /// <summary>
        /// Records the click for the current step. Returning false rejects the click: the step
        /// counter does not advance and the same prompt remains.
        /// </summary>
        protected virtual bool SetActionResult(Point pos, SymInfo symInfo)
        {
            // The first click is handled before any mode is read. Every part therefore starts at
            // its snapped origin, whatever its first input step says.
            int num = this.CommandCounter;
            if (num == 0)
            {
                // The first click always sets the origin, snapped to the grid, whatever the mode.
                this.originPos = pos;
                // The origin is snapped in place through a ref argument, so originPos holds the
                // grid point from now on.
                Coord.FitSnap(ref this.originPos);
                return true;
            }
            // For later clicks the rubber display mode picks the outer branch and the action mode
            // the inner one. Modes 1, 2 and 3 return from inside their own case, so only mode 4
            // reaches the shared switch further down.
            num = symInfo.iRubDispMode;
            switch (num)
            {
                case 1:
                    {
                        // Action modes other than 2 and 5 in rubber mode 1 accept the click
                        // without recording a point.
                        num = symInfo.iActionMode;
                        switch (num)
                        {
                            case 2:
                            case 5:
                                // wallSnap is the value left by the last mouse move, so a wall
                                // found while moving decides how this click is read.
                                if (!this.wallSnap)
                                {
                                    // Once sub1 is set it is not replaced, so repeated steps reuse
                                    // the first pick.
                                    if (!this.CheckPoint(this.sub1Pos))
                                    {
                                        // A second point that coincides with the origin would give
                                        // a zero length and an undefined angle, so it is refused.
                                        if (this.SamePointCheck(
                                            this.originPos,
                                            pos,
                                            true,
                                            false
                                        ))
                                        {
                                            return false;
                                        }
                                        this.sub1Pos = pos;
                                        // A snapped sub1 that lands on the origin is not checked
                                        // again; the same-point test looked at the raw pick.
                                        Coord.FitSnap(ref this.sub1Pos);
                                    }
                                }
                                else
                                {
                                    // The thickness is filled in by GetWallSnapPoints; the click
                                    // path keeps only the two wall points.
                                    double thickness = 0.0;
                                    // The search is centred on the origin, and the wall nearest
                                    // the click is chosen, so both wall points lie on one wall
                                    // line. This call can also replace EntityDB with the Big part.
                                    this.GetWallSnapPoints(
                                        this.EntityDB.clsFileHeaderStr.clsGroupSymAttr.iSymWallMode,
                                        this.originPos,
                                        pos,
                                        ref this.originPosWall,
                                        ref this.sub1PosWall,
                                        ref thickness
                                    );
                                    // In wall snap both points come from the wall. If they
                                    // coincide on the wall, the click is refused.
                                    if (this.SamePointCheck(
                                        this.originPosWall,
                                        this.sub1PosWall,
                                        false,
                                        false
                                    ))
                                    {
                                        return false;
                                    }
                                    // The wall projections replace the picked points, so later
                                    // steps and the final build work on the wall line.
                                    this.originPos = this.originPosWall;
                                    // Because the wall points overwrite the picks, later steps see
                                    // the wall line as the base line.
                                    this.sub1Pos = this.sub1PosWall;
                                }
                                // Lengths are computed with sub2 unset. In rubber mode 1 only
                                // scale attributes 1 and 7 change them; other scales keep the
                                // earlier values.
                                this.CalcBaseAndSubLinrLength(
                                    this.originPos,
                                    this.sub1Pos,
                                    new Point(-1.0, -1.0),
                                    symInfo
                                );
                                // The part's base axis is turned to the picked direction. For
                                // example, picks straight along the X axis give GetAngle's value
                                // for that line.
                                this.rotateAngle = this.GetAngle(this.originPos, this.sub1Pos);
                                break;
                        }
                        return true;
                    }
                case 2:
                    {
                        // Rubber mode 2 previews a rectangle. Its action modes 2, 3 and 5 follow
                        // the same rules as those modes in the shared switch used by rubber mode
                        // 4, which adds modes 4 and 6.
                        num = symInfo.iActionMode;
                        switch (num)
                        {
                            case 2:
                                num = symInfo.iScaleAttr;
                                switch (num)
                                {
                                    case 2:
                                        // A sub2 set by an earlier step is kept, and the lengths
                                        // are still recomputed from it.
                                        if (!this.CheckPoint(this.sub2Pos))
                                        {
                                            // The depth pick is compared with sub1, not with the
                                            // origin, because sub1 is where the depth side starts.
                                            if (this.SamePointCheck(
                                                this.sub1Pos,
                                                pos,
                                                true,
                                                false
                                            ))
                                            {
                                                return false;
                                            }
                                            // sub2 becomes the corner square to the base line at
                                            // sub1, so the depth side stays perpendicular even
                                            // when the click is off square.
                                            this.sub2Pos = this.GetSub2Point(
                                                this.originPos,
                                                this.sub1Pos,
                                                pos
                                            );
                                            Coord.FitSnap(ref this.sub2Pos);
                                        }
                                        // For scale 2 only the sub lengths change. The sign from
                                        // GetLR gives the side of the base line the depth goes to.
                                        this.CalcBaseAndSubLinrLength(
                                            this.originPos,
                                            this.sub1Pos,
                                            this.sub2Pos,
                                            symInfo
                                        );
                                        // transformSnap makes BuildElement stretch with snapping
                                        // suspended, so the computed side positions are kept
                                        // exactly.
                                        this.transformSnap = true;
                                        break;
                                    case 3:
                                    case 7:
                                        if (!this.CheckPoint(this.sub2Pos))
                                        {
                                            if (this.SamePointCheck(
                                                this.sub1Pos,
                                                pos,
                                                true,
                                                false
                                            ))
                                            {
                                                return false;
                                            }
                                            // Here sub2 is the raw diagonal pick, not a
                                            // perpendicular foot.
                                            this.sub2Pos = pos;
                                            Coord.FitSnap(ref this.sub2Pos);
                                            // If no direction point was picked before, the corner
                                            // (sub2.X, origin.Y) becomes sub1. This gives an
                                            // axis-aligned box from the diagonal.
                                            if (!this.CheckPoint(this.sub1Pos))
                                            {
                                                // For example, origin (0,0) and a diagonal pick at
                                                // (120,80) give sub1 at (120,0).
                                                this.sub1Pos.X = this.sub2Pos.X;
                                                this.sub1Pos.Y = this.originPos.Y;
                                            }
                                        }
                                        // With sub1 on the origin's row, the base length is the
                                        // horizontal distance and the depth is the vertical
                                        // distance.
                                        this.CalcBaseAndSubLinrLength(
                                            this.originPos,
                                            this.sub1Pos,
                                            this.sub2Pos,
                                            symInfo
                                        );
                                        this.transformSnap = true;
                                        break;
                                }
                                break;
                            case 3:
                                num = symInfo.iScaleAttr;
                                switch (num)
                                {
                                    case 0:
                                        // Action 3 with scale 0 only rotates. No lengths are
                                        // computed, and sub1 sets the direction.
                                        if (!this.CheckPoint(this.sub1Pos))
                                        {
                                            if (this.SamePointCheck(
                                                this.originPos,
                                                pos,
                                                true,
                                                false
                                            ))
                                            {
                                                return false;
                                            }
                                            this.sub1Pos = pos;
                                            Coord.FitSnap(ref this.sub1Pos);
                                        }
                                        // The angle is recomputed from the stored sub1, so a
                                        // repeated step keeps the first direction.
                                        this.rotateAngle = this.GetAngle(
                                            this.originPos,
                                            this.sub1Pos
                                        );
                                        break;
                                }
                                break;
                            case 5:
                                num = symInfo.iScaleAttr;
                                switch (num)
                                {
                                    // Action 5 both stretches along the picked line and rotates to
                                    // it, with the depth taken from scale 1 or 7.
                                    case 1:
                                    case 7:
                                        if (!this.CheckPoint(this.sub1Pos))
                                        {
                                            if (this.SamePointCheck(
                                                this.originPos,
                                                pos,
                                                true,
                                                false
                                            ))
                                            {
                                                return false;
                                            }
                                            this.sub1Pos = pos;
                                            Coord.FitSnap(ref this.sub1Pos);
                                        }
                                        // Lengths are computed before the angle; the two do not
                                        // depend on each other.
                                        this.CalcBaseAndSubLinrLength(
                                            this.originPos,
                                            this.sub1Pos,
                                            new Point(-1.0, -1.0),
                                            symInfo
                                        );
                                        this.transformSnap = true;
                                        this.rotateAngle = this.GetAngle(
                                            this.originPos,
                                            this.sub1Pos
                                        );
                                        break;
                                }
                                break;
                        }
                        return true;
                    }
                case 3:
                    {
                        num = symInfo.iActionMode;
                        switch (num)
                        {
                            case 2:
                            case 5:
                                // Rubber mode 3 works like mode 1, but it also marks
                                // transformSnap, sets moveSnap when snapped to a wall, and
                                // re-reads the part's extents first.
                                if (!this.wallSnap)
                                {
                                    if (!this.CheckPoint(this.sub1Pos))
                                    {
                                        if (this.SamePointCheck(
                                            this.originPos,
                                            pos,
                                            true,
                                            false
                                        ))
                                        {
                                            return false;
                                        }
                                        this.sub1Pos = pos;
                                        Coord.FitSnap(ref this.sub1Pos);
                                    }
                                }
                                else
                                {
                                    // The bounds come from EntityDB, the unmoved part, so the
                                    // extents are measured from the stored base point rather than
                                    // from the preview's placed position.
                                    Point basePoint = this.GetBasePoint(this.EntityDB);
                                    Point minXMaxY;
                                    Point maxXMinY;
                                    this.GetMinMaxPoint(this.EntityDB, out minXMaxY, out maxXMinY);
                                    // The original extents are cleared so that they are re-read
                                    // from the part, which may have just been replaced by its Big
                                    // variant.
                                    this.baseLineLenOrg = 0.0;
                                    this.baseLineLenMinusOrg = 0.0;
                                    this.subLineLenOrg = 0.0;
                                    this.subLineLenMinusOrg = 0.0;
                                    // Because the four Org values were just zeroed, this call
                                    // always captures new extents here.
                                    this.GetOriginalBaseAndSubLinrLength(
                                        basePoint,
                                        minXMaxY,
                                        maxXMinY
                                    );
                                    double thickness = 0.0;
                                    // The wall points are found only after the extents are read,
                                    // so a Big switch inside this call is picked up on a later
                                    // click or move, not here.
                                    this.GetWallSnapPoints(
                                        this.EntityDB.clsFileHeaderStr.clsGroupSymAttr.iSymWallMode,
                                        this.originPos,
                                        pos,
                                        ref this.originPosWall,
                                        ref this.sub1PosWall,
                                        ref thickness
                                    );
                                    if (this.SamePointCheck(
                                        this.originPosWall,
                                        this.sub1PosWall,
                                        false,
                                        false
                                    ))
                                    {
                                        return false;
                                    }
                                    this.originPos = this.originPosWall;
                                    this.sub1Pos = this.sub1PosWall;
                                }
                                // In the wall branch the lengths come from the wall points, so the
                                // width equals the span along the wall.
                                this.CalcBaseAndSubLinrLength(
                                    this.originPos,
                                    this.sub1Pos,
                                    new Point(-1.0, -1.0),
                                    symInfo
                                );
                                // moveSnap tells BuildElement to move with snapping suspended, so
                                // the wall point is kept exactly.
                                if (this.wallSnap)
                                {
                                    this.moveSnap = true;
                                }
                                this.transformSnap = true;
                                // The rotation follows the wall's direction when snapped, or the
                                // picked line otherwise.
                                this.rotateAngle = this.GetAngle(this.originPos, this.sub1Pos);
                                break;
                        }
                        return true;
                    }
                // Rubber mode 4 leaves the switch and is handled by the action-mode switch below.
                // Unknown modes accept the click without recording anything.
                case 4:
                    break;
                default:
                    // Unknown rubber modes accept the click, so the step advances without any
                    // change to the recorded state.
                    return true;
            }
            // From here the action mode alone picks the branch. Modes 2, 3 and 5 repeat rubber
            // mode 2's rules, while 4 and 6 are reached only from rubber mode 4.
            num = symInfo.iActionMode;
            switch (num)
            {
                case 2:
                    num = symInfo.iScaleAttr;
                    switch (num)
                    {
                        case 2:
                            if (!this.CheckPoint(this.sub2Pos))
                            {
                                if (this.SamePointCheck(
                                    this.sub1Pos,
                                    pos,
                                    true,
                                    false
                                ))
                                {
                                    return false;
                                }
                                this.sub2Pos = this.GetSub2Point(
                                    this.originPos,
                                    this.sub1Pos,
                                    pos
                                );
                                Coord.FitSnap(ref this.sub2Pos);
                            }
                            this.CalcBaseAndSubLinrLength(
                                this.originPos,
                                this.sub1Pos,
                                this.sub2Pos,
                                symInfo
                            );
                            this.transformSnap = true;
                            break;
                        case 3:
                        case 7:
                            if (!this.CheckPoint(this.sub2Pos))
                            {
                                if (this.SamePointCheck(
                                    this.sub1Pos,
                                    pos,
                                    true,
                                    false
                                ))
                                {
                                    return false;
                                }
                                this.sub2Pos = pos;
                                Coord.FitSnap(ref this.sub2Pos);
                                if (!this.CheckPoint(this.sub1Pos))
                                {
                                    this.sub1Pos.X = this.sub2Pos.X;
                                    this.sub1Pos.Y = this.originPos.Y;
                                }
                            }
                            this.CalcBaseAndSubLinrLength(
                                this.originPos,
                                this.sub1Pos,
                                this.sub2Pos,
                                symInfo
                            );
                            this.transformSnap = true;
                            break;
                    }
                    break;
                case 3:
                    num = symInfo.iScaleAttr;
                    switch (num)
                    {
                        case 0:
                            if (!this.CheckPoint(this.sub1Pos))
                            {
                                if (this.SamePointCheck(
                                    this.originPos,
                                    pos,
                                    true,
                                    false
                                ))
                                {
                                    return false;
                                }
                                this.sub1Pos = pos;
                                Coord.FitSnap(ref this.sub1Pos);
                            }
                            this.rotateAngle = this.GetAngle(
                                this.originPos,
                                this.sub1Pos
                            );
                            break;
                    }
                    break;
                case 4:
                    // Action 4 is the turn action. Its scale attribute says what the click
                    // decides: scale 0 only sets flips, scale 1 a width, and scale 2 a depth.
                    num = symInfo.iScaleAttr;
                    switch (num)
                    {
                        case 0:
                            {
                                // iUTurnAttr picks which flips a click may set. Values 3, 7, 11
                                // and 15 differ in whether each flip is about the origin and
                                // whether the extents are swapped.
                                num = symInfo.iUTurnAttr;
                                switch (num)
                                {
                                    case 3:
                                        {
                                            // nearEnd compares the click's distances to the origin
                                            // and to sub1 with a 0.01 tolerance. A click equally
                                            // far from both gives 0 and sets no X flip.
                                            int nearEnd = this.GetSE(
                                                this.originPos,
                                                this.sub1Pos,
                                                pos
                                            );
                                            int lr;
                                            // With a depth point, the side is judged by which end
                                            // of sub1 to sub2 is nearer. Without one, it is judged
                                            // by the side of the line from sub1 to the origin.
                                            if (this.CheckPoint(this.sub2Pos))
                                            {
                                                lr = this.GetSE(this.sub1Pos, this.sub2Pos, pos);
                                            }
                                            else
                                            {
                                                lr = this.GetLR(this.sub1Pos, this.originPos, pos);
                                            }
                                            // A pick nearer to one end of the base line mirrors in
                                            // X about the origin and swaps the base extents.
                                            // Negating both keeps the part on the same span.
                                            if (nearEnd == -1)
                                            {
                                                this.mirrorX = true;
                                                this.originX = true;
                                                double oldBaseLen = this.baseLineLen;
                                                this.baseLineLen = this.baseLineLenMinus * -1.0;
                                                this.baseLineLenMinus = oldBaseLen * -1.0;
                                            }
                                            // Without a side change the part is only X-mirrored.
                                            // Otherwise it is also mirrored in Y, with the sub
                                            // extents swapped the same way.
                                            if (lr != -1)
                                            {
                                                // When only the X flip applies, the click returns
                                                // here with the sub extents untouched.
                                                return true;
                                            }
                                            this.mirrorY = true;
                                            this.originY = true;
                                            double oldSubLen = this.subLineLen;
                                            this.subLineLen = this.subLineLenMinus * -1.0;
                                            this.subLineLenMinus = oldSubLen * -1.0;
                                            return true;
                                        }
                                    case 7:
                                        {
                                            // Mode 7 sets mirrorX without originX and leaves the
                                            // base extents alone, but treats the Y side like mode
                                            // 3.
                                            int nearEnd = this.GetSE(
                                                this.originPos,
                                                this.sub1Pos,
                                                pos
                                            );
                                            int lr;
                                            if (this.CheckPoint(this.sub2Pos))
                                            {
                                                lr = this.GetSE(this.sub1Pos, this.sub2Pos, pos);
                                            }
                                            else
                                            {
                                                lr = this.GetLR(this.sub1Pos, this.originPos, pos);
                                            }
                                            // No extent swap goes with this X flip, which matches
                                            // the preview, where mode 7 mirrors in place.
                                            if (nearEnd == -1)
                                            {
                                                this.mirrorX = true;
                                            }
                                            if (lr != -1)
                                            {
                                                return true;
                                            }
                                            this.mirrorY = true;
                                            this.originY = true;
                                            double oldSubLen = this.subLineLen;
                                            this.subLineLen = this.subLineLenMinus * -1.0;
                                            this.subLineLenMinus = oldSubLen * -1.0;
                                            return true;
                                        }
                                    case 11:
                                        {
                                            int nearEnd = this.GetSE(
                                                this.originPos,
                                                this.sub1Pos,
                                                pos
                                            );
                                            int lr;
                                            if (this.CheckPoint(this.sub2Pos))
                                            {
                                                lr = this.GetSE(this.sub1Pos, this.sub2Pos, pos);
                                            }
                                            else
                                            {
                                                lr = this.GetLR(this.sub1Pos, this.originPos, pos);
                                            }
                                            if (nearEnd == -1)
                                            {
                                                this.mirrorX = true;
                                                this.originX = true;
                                                double oldBaseLen = this.baseLineLen;
                                                this.baseLineLen = this.baseLineLenMinus * -1.0;
                                                this.baseLineLenMinus = oldBaseLen * -1.0;
                                            }
                                            // Mode 11 mirrors in Y without swapping the sub
                                            // extents, unlike modes 3 and 7.
                                            if (lr != -1)
                                            {
                                                return true;
                                            }
                                            this.mirrorY = true;
                                            return true;
                                        }
                                    case 15:
                                        {
                                            // Mode 15 sets only the two mirror flags: neither
                                            // origin flag and no extent swap.
                                            int nearEnd = this.GetSE(
                                                this.originPos,
                                                this.sub1Pos,
                                                pos
                                            );
                                            int lr;
                                            if (this.CheckPoint(this.sub2Pos))
                                            {
                                                lr = this.GetSE(this.sub1Pos, this.sub2Pos, pos);
                                            }
                                            else
                                            {
                                                lr = this.GetLR(this.sub1Pos, this.originPos, pos);
                                            }
                                            if (nearEnd == -1)
                                            {
                                                this.mirrorX = true;
                                            }
                                            if (lr != -1)
                                            {
                                                return true;
                                            }
                                            this.mirrorY = true;
                                            return true;
                                        }
                                }
                                // Other turn attributes under scale 0 accept the click unchanged.
                                break;
                            }
                        case 1:
                            {
                                // Scale 1 stretches along the base from the origin and mirrors
                                // instead of giving a negative width.
                                num = symInfo.iUTurnAttr;
                                switch (num)
                                {
                                    case 1:
                                        if (!this.CheckPoint(this.sub1Pos))
                                        {
                                            if (this.SamePointCheck(
                                                this.originPos,
                                                pos,
                                                true,
                                                false
                                            ))
                                            {
                                                return false;
                                            }
                                            this.sub1Pos = pos;
                                            Coord.FitSnap(ref this.sub1Pos);
                                        }
                                        // Math.Sign is below 0 only for a pick strictly left of
                                        // the origin. A pick with the same X leaves mirrorX unset.
                                        if (Math.Sign(this.sub1Pos.X - this.originPos.X) < 0)
                                        {
                                            this.mirrorX = true;
                                        }
                                        // In rubber mode 4, action 4, scale 1, the length is
                                        // Math.Sign times the distance, so a left pick also gives
                                        // a negative base length alongside the mirror.
                                        this.CalcBaseAndSubLinrLength(
                                            this.originPos,
                                            this.sub1Pos,
                                            new Point(-1.0, -1.0),
                                            symInfo
                                        );
                                        // moveSnap follows wallSnap, so a width taken along a wall
                                        // keeps the exact wall point at build time.
                                        if (this.wallSnap)
                                        {
                                            this.moveSnap = true;
                                        }
                                        this.transformSnap = true;
                                        break;
                                    // Mode 5 decides the mirror but does not recompute the
                                    // lengths, so the part keeps the extents from earlier steps.
                                    case 5:
                                        if (!this.CheckPoint(this.sub1Pos))
                                        {
                                            if (this.SamePointCheck(
                                                this.originPos,
                                                pos,
                                                true,
                                                false
                                            ))
                                            {
                                                return false;
                                            }
                                            this.sub1Pos = pos;
                                            Coord.FitSnap(ref this.sub1Pos);
                                        }
                                        if (Math.Sign(this.sub1Pos.X - this.originPos.X) < 0)
                                        {
                                            this.mirrorX = true;
                                        }
                                        if (this.wallSnap)
                                        {
                                            this.moveSnap = true;
                                        }
                                        this.transformSnap = true;
                                        break;
                                    // Mode 11 also checks Y and can set both mirrors from one
                                    // pick.
                                    case 11:
                                        if (!this.CheckPoint(this.sub1Pos))
                                        {
                                            if (this.SamePointCheck(
                                                this.originPos,
                                                pos,
                                                true,
                                                false
                                            ))
                                            {
                                                return false;
                                            }
                                            this.sub1Pos = pos;
                                            Coord.FitSnap(ref this.sub1Pos);
                                        }
                                        if (Math.Sign(this.sub1Pos.X - this.originPos.X) < 0)
                                        {
                                            this.mirrorX = true;
                                        }
                                        // A pick with a smaller Y than the origin sets mirrorY,
                                        // the same sign test as X on the other axis.
                                        if (Math.Sign(this.sub1Pos.Y - this.originPos.Y) < 0)
                                        {
                                            this.mirrorY = true;
                                        }
                                        this.CalcBaseAndSubLinrLength(
                                            this.originPos,
                                            this.sub1Pos,
                                            new Point(-1.0, -1.0),
                                            symInfo
                                        );
                                        if (this.wallSnap)
                                        {
                                            this.moveSnap = true;
                                        }
                                        this.transformSnap = true;
                                        break;
                                    // Mode 15 sets both mirrors like mode 11 but leaves the
                                    // lengths unchanged, as mode 5 does.
                                    case 15:
                                        if (!this.CheckPoint(this.sub1Pos))
                                        {
                                            if (this.SamePointCheck(
                                                this.originPos,
                                                pos,
                                                true,
                                                false
                                            ))
                                            {
                                                return false;
                                            }
                                            this.sub1Pos = pos;
                                            Coord.FitSnap(ref this.sub1Pos);
                                        }
                                        if (Math.Sign(this.sub1Pos.X - this.originPos.X) < 0)
                                        {
                                            this.mirrorX = true;
                                        }
                                        if (Math.Sign(this.sub1Pos.Y - this.originPos.Y) < 0)
                                        {
                                            this.mirrorY = true;
                                        }
                                        if (this.wallSnap)
                                        {
                                            this.moveSnap = true;
                                        }
                                        this.transformSnap = true;
                                        break;
                                }
                                break;
                            }
                        // Scale 2 sets a depth point at right angles to the base. Turn attribute 7
                        // also lets the same click choose the X mirror.
                        case 2:
                            {
                                num = symInfo.iUTurnAttr;
                                switch (num)
                                {
                                    case 2:
                                        if (!this.CheckPoint(this.sub2Pos))
                                        {
                                            if (this.SamePointCheck(
                                                this.sub1Pos,
                                                pos,
                                                true,
                                                false
                                            ))
                                            {
                                                return false;
                                            }
                                            // The corner is computed from the stored origin and
                                            // sub1, so the depth is always measured from the end
                                            // of the base line.
                                            this.sub2Pos = this.GetSub2Point(
                                                this.originPos,
                                                this.sub1Pos,
                                                pos
                                            );
                                            // Wall-snapped placements keep the exact perpendicular
                                            // point instead of rounding it to the grid.
                                            if (!this.wallSnap)
                                            {
                                                Coord.FitSnap(ref this.sub2Pos);
                                            }
                                        }
                                        // The depth sign comes from GetLR of the corner against
                                        // the base line.
                                        this.CalcBaseAndSubLinrLength(
                                            this.originPos,
                                            this.sub1Pos,
                                            this.sub2Pos,
                                            symInfo
                                        );
                                        if (this.wallSnap)
                                        {
                                            this.moveSnap = true;
                                        }
                                        this.transformSnap = true;
                                        break;
                                    case 7:
                                        if (!this.CheckPoint(this.sub2Pos))
                                        {
                                            if (this.SamePointCheck(
                                                this.sub1Pos,
                                                pos,
                                                true,
                                                false
                                            ))
                                            {
                                                return false;
                                            }
                                            this.sub2Pos = this.GetSub2Point(
                                                this.originPos,
                                                this.sub1Pos,
                                                pos
                                            );
                                            if (!this.wallSnap)
                                            {
                                                Coord.FitSnap(ref this.sub2Pos);
                                            }
                                        }
                                        // The mouse is first projected onto the base line so that
                                        // only its position along that line decides the X mirror.
                                        if (this.GetSE(
                                            this.originPos,
                                            this.sub1Pos,
                                            this.GetVirticalPoint(this.originPos, this.sub1Pos, pos)
                                        ) == -1)
                                        {
                                            // Only the position along the base line counts here,
                                            // so a pick far to the side still flips if it projects
                                            // nearer the origin.
                                            this.mirrorX = true;
                                        }
                                        this.CalcBaseAndSubLinrLength(
                                            this.originPos,
                                            this.sub1Pos,
                                            this.sub2Pos,
                                            symInfo
                                        );
                                        if (this.wallSnap)
                                        {
                                            this.moveSnap = true;
                                        }
                                        this.transformSnap = true;
                                        break;
                                }
                                break;
                            }
                    }
                    break;
                // Action 5 repeats rubber mode 2's rule: stretch and rotate to the picked line.
                case 5:
                    num = symInfo.iScaleAttr;
                    switch (num)
                    {
                        case 1:
                        case 7:
                            if (!this.CheckPoint(this.sub1Pos))
                            {
                                if (this.SamePointCheck(
                                    this.originPos,
                                    pos,
                                    true,
                                    false
                                ))
                                {
                                    return false;
                                }
                                this.sub1Pos = pos;
                                Coord.FitSnap(ref this.sub1Pos);
                            }
                            this.CalcBaseAndSubLinrLength(
                                this.originPos,
                                this.sub1Pos,
                                new Point(-1.0, -1.0),
                                symInfo
                            );
                            this.transformSnap = true;
                            this.rotateAngle = this.GetAngle(
                                this.originPos,
                                this.sub1Pos
                            );
                            break;
                    }
                    break;
                // Action 6 with scale 3 is a diagonal drag like scale 3 of action 2, but it also
                // decides whether to swap the axes.
                case 6:
                    num = symInfo.iScaleAttr;
                    switch (num)
                    {
                        case 3:
                            if (!this.CheckPoint(this.sub2Pos))
                            {
                                // The last argument differs from other same-point checks. Here the
                                // diagonal point is compared against the origin, not against sub1.
                                if (this.SamePointCheck(
                                    this.originPos,
                                    pos,
                                    true,
                                    true
                                ))
                                {
                                    return false;
                                }
                                // The diagonal pick is stored raw and snapped; sub1 is filled from
                                // it only when no direction point exists.
                                this.sub2Pos = pos;
                                Coord.FitSnap(ref this.sub2Pos);
                                if (!this.CheckPoint(this.sub1Pos))
                                {
                                    this.sub1Pos.X = this.sub2Pos.X;
                                    this.sub1Pos.Y = this.originPos.Y;
                                }
                            }
                            // When the drag is taller than it is wide, the part is marked to have
                            // its axes swapped when it is built.
                            if (Math.Abs(pos.X - this.originPos.X)
                                < Math.Abs(this.originPos.Y - pos.Y))
                            {
                                // For example, a drag of 100 across and 300 down sets the swap; a
                                // drag of 300 across and 100 down does not.
                                this.changeLonger = true;
                            }
                            // Both lengths take their signs from the pick's offsets, so a pick
                            // left of the origin gives a negative base and a smaller Y gives a
                            // negative sub.
                            this.CalcBaseAndSubLinrLength(
                                this.originPos,
                                this.sub1Pos,
                                this.sub2Pos,
                                symInfo
                            );
                            this.transformSnap = true;
                            break;
                    }
                    break;
            }
            // Action modes and scale attributes without a matching case fall through and accept
            // the click with nothing recorded.
            return true;
        }

        /// <summary>
        /// Empty in this class. It is called after each accepted, non-final click with the step
        /// just reached.
        /// </summary>
        protected virtual void SetActionPreprocessing(Point pos, SymInfo symInfo)
        {
        }

        /// <summary>
        /// Draws the preview for the current step on each mouse move. The old WorkDB is hidden,
        /// rebuilt from EntityDB, reshaped with the same helpers BuildElement uses, and shown with
        /// AllDragDisp. Picked points come from the fields, while pos stands in for the point being
        /// chosen.
        /// </summary>
        protected virtual void SetActionLocating(Point pos, SymInfo symInfo)
        {
            double thickness = 0.0;
            // Only the ones digit matters for the wall test. For example, a wall mode of 20 gives
            // 0 and turns wall snapping off.
            int symbolWallMode = this.GetSymbolWallMode(
                this.EntityDB.clsFileHeaderStr.clsGroupSymAttr.iSymWallMode,
                1
            );
            // The wall check is redone on every move, and only in rubber modes 1 and 3 when the
            // ones digit of the wall mode is non-zero. In other modes any earlier wallSnap value
            // carries over.
            if ((symInfo.iRubDispMode == 1 || symInfo.iRubDispMode == 3) && symbolWallMode != 0)
            {
                // The flag is cleared first, so it stays false whenever no wall lies under the
                // origin.
                this.wallSnap = false;
                // A wall must lie under the picked origin; otherwise the preview falls back to
                // free placement.
                if (BaseCommand.mainPageDB.IsPointWallElement(
                    this.originPos.X,
                    this.originPos.Y,
                    false,
                    true,
                    true,
                    true
                ))
                {
                    // The refresh of originPosWall and sub1PosWall happens here, on the move. The
                    // click then copies the values from the last move, and this call can also
                    // switch EntityDB to the Big part.
                    this.wallSnap = true;
                    this.GetWallSnapPoints(
                        this.EntityDB.clsFileHeaderStr.clsGroupSymAttr.iSymWallMode,
                        this.originPos,
                        pos,
                        ref this.originPosWall,
                        ref this.sub1PosWall,
                        ref thickness
                    );
                }
            }
            // Before the first click the whole part follows the cursor. Rubber modes 2 and 4 alone
            // show a preview at this stage.
            int num = this.CommandCounter;
            // CommandCounter 0 means no origin has been picked, so the preview follows the mouse
            // instead of a fixed origin.
            if (num == 0)
            {
                num = symInfo.iRubDispMode;
                switch (num)
                {
                    case 2:
                        {
                            // The hide must be called on the old object, since SetWorkDB replaces
                            // the field with a new copy.
                            this.WorkDB.AllUnDisp();
                            // Mode 2 previews only the bounding rectangle, so the copied elements
                            // are cleared first.
                            this.SetWorkDB(BaseCommand.mainPage.MainDB.UniqID, true);
                            // The rectangle uses the header's stored extents, which the cleared
                            // copy still holds.
                            this.WorkDB.AddDB(
                                this.MakeMinMaxRect(
                                    this.WorkDB,
                                    this.WorkDB.clsFileHeaderStr.iMinX,
                                    this.WorkDB.clsFileHeaderStr.iMinY,
                                    this.WorkDB.clsFileHeaderStr.iMaxX,
                                    this.WorkDB.clsFileHeaderStr.iMaxY
                                )
                            );
                            // The parameter pass runs on the rectangle only, since the copied
                            // elements were dropped.
                            this.SetElementParam(this.WorkDB);
                            Point mousePos = pos;
                            Coord.FitSnap(ref mousePos);
                            // Before the first click, the part's base point is placed on the
                            // snapped mouse position.
                            Point basePoint = this.GetBasePoint(this.WorkDB);
                            Point minXMaxY;
                            Point maxXMinY;
                            this.GetMinMaxPoint(this.WorkDB, out minXMaxY, out maxXMinY);
                            // This captures the Org extents on the first move of a placement.
                            // Later moves keep them, because they are then non-zero.
                            this.GetOriginalBaseAndSubLinrLength(
                                basePoint,
                                minXMaxY,
                                maxXMinY
                            );
                            // With sub1 and sub2 unset, rubber modes 2 and 4 change the lengths
                            // only in action 1, where they return to the Org values.
                            this.CalcBaseAndSubLinrLength(
                                this.originPos,
                                new Point(-1.0, -1.0),
                                new Point(-1.0, -1.0),
                                symInfo
                            );
                            // The move uses normal snapping, so the base point lands on the
                            // snapped mouse point.
                            this.MoveElement(
                                this.WorkDB,
                                basePoint.X,
                                basePoint.Y,
                                mousePos.X,
                                mousePos.Y
                            );
                            // The fixed aspect rotation is applied here because no rotation has
                            // been picked yet.
                            if (this.aspectAngle != 0.0)
                            {
                                this.RotateElement(
                                    this.WorkDB,
                                    mousePos.X,
                                    mousePos.Y,
                                    this.aspectAngle
                                );
                            }
                            // The preview is drawn on every move, replacing the one hidden at the
                            // start of this branch.
                            this.WorkDB.AllDragDisp(true);
                            break;
                        }
                    case 4:
                        {
                            this.WorkDB.AllUnDisp();
                            // Rubber mode 4 previews the whole part, not a rectangle, so the copy
                            // keeps its elements.
                            this.SetWorkDB(BaseCommand.mainPage.MainDB.UniqID);
                            this.SetElementParam(this.WorkDB);
                            Point mousePos = pos;
                            Coord.FitSnap(ref mousePos);
                            Point basePoint = this.GetBasePoint(this.WorkDB);
                            Point minXMaxY;
                            Point maxXMinY;
                            this.GetMinMaxPoint(this.WorkDB, out minXMaxY, out maxXMinY);
                            this.GetOriginalBaseAndSubLinrLength(
                                basePoint,
                                minXMaxY,
                                maxXMinY
                            );
                            this.CalcBaseAndSubLinrLength(
                                this.originPos,
                                new Point(-1.0, -1.0),
                                new Point(-1.0, -1.0),
                                symInfo
                            );
                            this.MoveElement(
                                this.WorkDB,
                                basePoint.X,
                                basePoint.Y,
                                mousePos.X,
                                mousePos.Y
                            );
                            if (this.aspectAngle != 0.0)
                            {
                                this.RotateElement(
                                    this.WorkDB,
                                    mousePos.X,
                                    mousePos.Y,
                                    this.aspectAngle
                                );
                            }
                            this.WorkDB.AllDragDisp(true);
                            break;
                        }
                }
                return;
            }
            num = symInfo.iRubDispMode;
            switch (num)
            {
                case 1:
                    {
                        // Rubber mode 1 previews only a line from the origin, not the part.
                        this.WorkDB.AllUnDisp();
                        if (!this.wallSnap)
                        {
                            this.SetWorkDB(BaseCommand.mainPage.MainDB.UniqID, true);
                            // A zero-length line at the origin is added first and then given its
                            // real end. Action modes other than 2 and 5 leave it zero-length.
                            this.WorkDB.AddDB(
                                new BaseLine(
                                    new SnapPoint(this.originPos.X, this.originPos.Y),
                                    new SnapPoint(this.originPos.X, this.originPos.Y)
                                )
                            );
                            this.SetElementParam(this.WorkDB);
                            num = symInfo.iActionMode;
                            switch (num)
                            {
                                case 2:
                                case 5:
                                {
                                    Point mousePos = pos;
                                    Coord.FitSnap(ref mousePos);
                                    ((BaseLine)this.WorkDB.AllElem[0]).SetPoint(
                                        new SnapPoint(this.originPos.X, this.originPos.Y),
                                        new SnapPoint(mousePos.X, mousePos.Y)
                                    );
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // The wall origin is copied into a local before pos is replaced.
                            Point wallOrigin = this.originPosWall;
                            // In wall snap the wall-projected points replace both the origin and
                            // the mouse position.
                            pos = this.sub1PosWall;
                            // The line is rebuilt on each move, so it always ends at the current
                            // wall foot.
                            this.SetWorkDB(BaseCommand.mainPage.MainDB.UniqID, true);
                            this.WorkDB.AddDB(
                                new BaseLine(
                                    new DispPoint(wallOrigin.X, wallOrigin.Y),
                                    new DispPoint(wallOrigin.X, wallOrigin.Y)
                                )
                            );
                            this.SetElementParam(this.WorkDB);
                            num = symInfo.iActionMode;
                            switch (num)
                            {
                                case 2:
                                case 5:
                                    ((BaseLine)this.WorkDB.AllElem[0]).SetPoint(
                                        new DispPoint(wallOrigin.X, wallOrigin.Y),
                                        new DispPoint(pos.X, pos.Y)
                                    );
                                    break;
                            }
                        }
                        this.WorkDB.AllDragDisp(true);
                        break;
                    }
                case 2:
                    {
                        // Rubber mode 2 always previews the header rectangle, stretched and turned
                        // as the step requires.
                        this.WorkDB.AllUnDisp();
                        this.SetWorkDB(BaseCommand.mainPage.MainDB.UniqID, true);
                        this.WorkDB.AddDB(
                            this.MakeMinMaxRect(
                                this.WorkDB,
                                this.WorkDB.clsFileHeaderStr.iMinX,
                                this.WorkDB.clsFileHeaderStr.iMinY,
                                this.WorkDB.clsFileHeaderStr.iMaxX,
                                this.WorkDB.clsFileHeaderStr.iMaxY
                            )
                        );
                        this.SetElementParam(this.WorkDB);
                        num = symInfo.iActionMode;
                        switch (num)
                        {
                            case 2:
                                {
                                    num = symInfo.iScaleAttr;
                                    switch (num)
                                    {
                                        case 2:
                                        {
                                            // The depth corner follows the mouse at right angles
                                            // to the fixed base line, as the click will compute
                                            // it.
                                            Point sub2Point = this.GetSub2Point(
                                                this.originPos,
                                                this.sub1Pos,
                                                pos
                                            );
                                            Coord.FitSnap(ref sub2Point);
                                            Point basePoint = this.GetBasePoint(this.WorkDB);
                                            Point minXMaxY;
                                            Point maxXMinY;
                                            this.GetMinMaxPoint(this.WorkDB, out minXMaxY, out maxXMinY);
                                            this.GetOriginalBaseAndSubLinrLength(
                                                basePoint,
                                                minXMaxY,
                                                maxXMinY
                                            );
                                            this.CalcBaseAndSubLinrLength(
                                                this.originPos,
                                                this.sub1Pos,
                                                sub2Point,
                                                symInfo
                                            );
                                            // The part is moved onto the origin before stretching,
                                            // so TransformSide measures the sides from the placed
                                            // origin.
                                            this.MoveElement(
                                                this.WorkDB,
                                                basePoint.X,
                                                basePoint.Y,
                                                this.originPos.X,
                                                this.originPos.Y
                                            );
                                            // The bounds are read again after the move, because
                                            // TransformSide needs the box at its new position.
                                            this.GetMinMaxPoint(this.WorkDB, out minXMaxY, out maxXMinY);
                                            this.TransformSide(
                                                this.WorkDB,
                                                this.originPos,
                                                minXMaxY,
                                                maxXMinY,
                                                true
                                            );
                                            // A rotation picked at an earlier step is applied
                                            // last, so the stretched box turns about the origin.
                                            if (this.rotateAngle != 0.0)
                                            {
                                                this.RotateElement(
                                                    this.WorkDB,
                                                    this.originPos.X,
                                                    this.originPos.Y,
                                                    this.rotateAngle
                                                );
                                            }
                                            break;
                                        }
                                        case 3:
                                        case 7:
                                        {
                                            Point mousePos = pos;
                                            Coord.FitSnap(ref mousePos);
                                            // The preview derives sub1 as the mouse X on the
                                            // origin's row, as the click does when no direction
                                            // point was picked.
                                            Point sub1Point = new Point(mousePos.X, this.originPos.Y);
                                            Point basePoint = this.GetBasePoint(this.WorkDB);
                                            Point minXMaxY;
                                            Point maxXMinY;
                                            this.GetMinMaxPoint(this.WorkDB, out minXMaxY, out maxXMinY);
                                            this.GetOriginalBaseAndSubLinrLength(
                                                basePoint,
                                                minXMaxY,
                                                maxXMinY
                                            );
                                            this.CalcBaseAndSubLinrLength(
                                                this.originPos,
                                                sub1Point,
                                                mousePos,
                                                symInfo
                                            );
                                            this.MoveElement(
                                                this.WorkDB,
                                                basePoint.X,
                                                basePoint.Y,
                                                this.originPos.X,
                                                this.originPos.Y
                                            );
                                            this.GetMinMaxPoint(this.WorkDB, out minXMaxY, out maxXMinY);
                                            this.TransformSide(
                                                this.WorkDB,
                                                this.originPos,
                                                minXMaxY,
                                                maxXMinY,
                                                true
                                            );
                                            // There is no rotation here, so the diagonal box stays
                                            // aligned with the axes.
                                            break;
                                        }
                                    }
                                    break;
                                }
                            case 3:
                                {
                                    num = symInfo.iScaleAttr;
                                    switch (num)
                                    {
                                        case 0:
                                        {
                                            Point mousePos = pos;
                                            Coord.FitSnap(ref mousePos);
                                            Point basePoint = this.GetBasePoint(this.WorkDB);
                                            this.MoveElement(
                                                this.WorkDB,
                                                basePoint.X,
                                                basePoint.Y,
                                                this.originPos.X,
                                                this.originPos.Y
                                            );
                                            // The rotation follows the mouse live, while
                                            // rotateAngle itself is set only by the click.
                                            this.RotateElement(
                                                this.WorkDB,
                                                this.originPos.X,
                                                this.originPos.Y,
                                                this.GetAngle(this.originPos, mousePos)
                                            );
                                            break;
                                        }
                                    }
                                    break;
                                }
                            case 5:
                                {
                                    num = symInfo.iScaleAttr;
                                    switch (num)
                                    {
                                        case 1:
                                        case 7:
                                        {
                                            Point mousePos = pos;
                                            Coord.FitSnap(ref mousePos);
                                            Point basePoint = this.GetBasePoint(this.WorkDB);
                                            Point minXMaxY;
                                            Point maxXMinY;
                                            this.GetMinMaxPoint(this.WorkDB, out minXMaxY, out maxXMinY);
                                            this.GetOriginalBaseAndSubLinrLength(
                                                basePoint,
                                                minXMaxY,
                                                maxXMinY
                                            );
                                            this.CalcBaseAndSubLinrLength(
                                                this.originPos,
                                                mousePos,
                                                new Point(-1.0, -1.0),
                                                symInfo
                                            );
                                            // The stretch before the rotation gives the width
                                            // along the line to the mouse; the rotation then turns
                                            // it to that line.
                                            this.MoveElement(
                                                this.WorkDB,
                                                basePoint.X,
                                                basePoint.Y,
                                                this.originPos.X,
                                                this.originPos.Y
                                            );
                                            this.GetMinMaxPoint(this.WorkDB, out minXMaxY, out maxXMinY);
                                            this.TransformSide(
                                                this.WorkDB,
                                                this.originPos,
                                                minXMaxY,
                                                maxXMinY,
                                                true
                                            );
                                            // The angle comes from the snapped mouse point, so the
                                            // preview turns in grid steps like the click does.
                                            this.RotateElement(
                                                this.WorkDB,
                                                this.originPos.X,
                                                this.originPos.Y,
                                                this.GetAngle(this.originPos, mousePos)
                                            );
                                            break;
                                        }
                                    }
                                    break;
                                }
                        }
                        this.WorkDB.AllDragDisp(true);
                        break;
                    }
                case 3:
                    {
                        this.WorkDB.AllUnDisp();
                        if (!this.wallSnap)
                        {
                            // Without a wall, rubber mode 3 previews like mode 2's action 5.
                            this.SetWorkDB(BaseCommand.mainPage.MainDB.UniqID, true);
                            this.WorkDB.AddDB(
                                this.MakeMinMaxRect(
                                    this.WorkDB,
                                    this.WorkDB.clsFileHeaderStr.iMinX,
                                    this.WorkDB.clsFileHeaderStr.iMinY,
                                    this.WorkDB.clsFileHeaderStr.iMaxX,
                                    this.WorkDB.clsFileHeaderStr.iMaxY
                                )
                            );
                            this.SetElementParam(this.WorkDB);
                            num = symInfo.iActionMode;
                            switch (num)
                            {
                                case 2:
                                case 5:
                                {
                                    num = symInfo.iScaleAttr;
                                    switch (num)
                                    {
                                        case 1:
                                        case 7:
                                        {
                                            Point mousePos = pos;
                                            Coord.FitSnap(ref mousePos);
                                            Point basePoint = this.GetBasePoint(this.WorkDB);
                                            Point minXMaxY;
                                            Point maxXMinY;
                                            this.GetMinMaxPoint(this.WorkDB, out minXMaxY, out maxXMinY);
                                            this.GetOriginalBaseAndSubLinrLength(
                                                basePoint,
                                                minXMaxY,
                                                maxXMinY
                                            );
                                            this.CalcBaseAndSubLinrLength(
                                                this.originPos,
                                                mousePos,
                                                new Point(-1.0, -1.0),
                                                symInfo
                                            );
                                            this.MoveElement(
                                                this.WorkDB,
                                                basePoint.X,
                                                basePoint.Y,
                                                this.originPos.X,
                                                this.originPos.Y
                                            );
                                            this.GetMinMaxPoint(this.WorkDB, out minXMaxY, out maxXMinY);
                                            this.TransformSide(
                                                this.WorkDB,
                                                this.originPos,
                                                minXMaxY,
                                                maxXMinY,
                                                true
                                            );
                                            this.RotateElement(
                                                this.WorkDB,
                                                this.originPos.X,
                                                this.originPos.Y,
                                                this.GetAngle(this.originPos, mousePos)
                                            );
                                            break;
                                        }
                                    }
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // The wall origin and the wall foot of the mouse replace the picks, as
                            // the click's wall branch will do.
                            Point wallOrigin = this.originPosWall;
                            pos = this.sub1PosWall;
                            this.SetWorkDB(BaseCommand.mainPage.MainDB.UniqID, true);
                            // The rectangle's depth is the wall thickness on both sides of the
                            // line, from -thickness to +thickness, so the preview shows the wall's
                            // full width.
                            this.WorkDB.AddDB(
                                this.MakeMinMaxRect(
                                    this.WorkDB,
                                    this.WorkDB.clsFileHeaderStr.iMinX,
                                    thickness * -1.0,
                                    this.WorkDB.clsFileHeaderStr.iMaxX,
                                    thickness
                                )
                            );
                            this.SetElementParam(this.WorkDB);
                            num = symInfo.iActionMode;
                            switch (num)
                            {
                                case 2:
                                case 5:
                                {
                                    num = symInfo.iScaleAttr;
                                    switch (num)
                                    {
                                        case 1:
                                        case 7:
                                        {
                                            Point wallSub1 = pos;
                                            Coord.FitSnap(ref wallSub1);
                                            Point basePoint = this.GetBasePoint(this.WorkDB);
                                            Point minXMaxY;
                                            Point maxXMinY;
                                            this.GetMinMaxPoint(this.WorkDB, out minXMaxY, out maxXMinY);
                                            this.GetOriginalBaseAndSubLinrLength(
                                                basePoint,
                                                minXMaxY,
                                                maxXMinY
                                            );
                                            // Passing true keeps the depth at its stored size
                                            // while the width follows the wall, matching the wall
                                            // branch of the length calculation.
                                            this.CalcBaseAndSubLinrLength(
                                                wallOrigin,
                                                wallSub1,
                                                new Point(-1.0, -1.0),
                                                symInfo,
                                                true
                                            );
                                            // offSnap true keeps the exact wall point instead of a
                                            // grid point.
                                            this.MoveElement(
                                                this.WorkDB,
                                                basePoint.X,
                                                basePoint.Y,
                                                wallOrigin.X,
                                                wallOrigin.Y,
                                                true
                                            );
                                            this.GetMinMaxPoint(this.WorkDB, out minXMaxY, out maxXMinY);
                                            this.TransformSide(
                                                this.WorkDB,
                                                wallOrigin,
                                                minXMaxY,
                                                maxXMinY,
                                                true
                                            );
                                            // The rotation follows the wall line between the two
                                            // wall points.
                                            this.RotateElement(
                                                this.WorkDB,
                                                wallOrigin.X,
                                                wallOrigin.Y,
                                                this.GetAngle(wallOrigin, wallSub1)
                                            );
                                            break;
                                        }
                                    }
                                    break;
                                }
                            }
                        }
                        this.WorkDB.AllDragDisp(true);
                        break;
                    }
                case 4:
                    {
                        this.WorkDB.AllUnDisp();
                        // SetWorkDBforDrag adds flat copies of lines and areas on top of a full
                        // copy, so they are drawn in the preview as well.
                        this.SetWorkDBforDrag(BaseCommand.mainPage.MainDB.UniqID);
                        this.SetElementParam(this.WorkDB);
                        num = symInfo.iActionMode;
                        switch (num)
                        {
                            case 2:
                                {
                                    num = symInfo.iScaleAttr;
                                    switch (num)
                                    {
                                    case 2:
                                    {
                                        Point sub2Point = this.GetSub2Point(
                                            this.originPos,
                                            this.sub1Pos,
                                            pos
                                        );
                                        Coord.FitSnap(ref sub2Point);
                                        Point basePoint = this.GetBasePoint(this.WorkDB);
                                        Point minXMaxY;
                                        Point maxXMinY;
                                        this.GetMinMaxPoint(this.WorkDB, out minXMaxY, out maxXMinY);
                                        this.GetOriginalBaseAndSubLinrLength(
                                            basePoint,
                                            minXMaxY,
                                            maxXMinY
                                        );
                                        this.CalcBaseAndSubLinrLength(
                                            this.originPos,
                                            this.sub1Pos,
                                            sub2Point,
                                            symInfo
                                        );
                                        this.MoveElement(
                                            this.WorkDB,
                                            basePoint.X,
                                            basePoint.Y,
                                            this.originPos.X,
                                            this.originPos.Y
                                        );
                                        this.GetMinMaxPoint(this.WorkDB, out minXMaxY, out maxXMinY);
                                        this.TransformSide(
                                            this.WorkDB,
                                            this.originPos,
                                            minXMaxY,
                                            maxXMinY,
                                            true
                                        );
                                        if (this.rotateAngle != 0.0)
                                        {
                                            this.RotateElement(
                                                this.WorkDB,
                                                this.originPos.X,
                                                this.originPos.Y,
                                                this.rotateAngle
                                            );
                                        }
                                        break;
                                    }
                                    case 3:
                                    case 7:
                                    {
                                        Point mousePos = pos;
                                        Coord.FitSnap(ref mousePos);
                                        Point sub1Point = new Point(mousePos.X, this.originPos.Y);
                                        Point basePoint = this.GetBasePoint(this.WorkDB);
                                        Point minXMaxY;
                                        Point maxXMinY;
                                        this.GetMinMaxPoint(this.WorkDB, out minXMaxY, out maxXMinY);
                                        this.GetOriginalBaseAndSubLinrLength(
                                            basePoint,
                                            minXMaxY,
                                            maxXMinY
                                        );
                                        this.CalcBaseAndSubLinrLength(
                                            this.originPos,
                                            sub1Point,
                                            mousePos,
                                            symInfo
                                        );
                                        this.MoveElement(
                                            this.WorkDB,
                                            basePoint.X,
                                            basePoint.Y,
                                            this.originPos.X,
                                            this.originPos.Y
                                        );
                                        this.GetMinMaxPoint(this.WorkDB, out minXMaxY, out maxXMinY);
                                        this.TransformSide(
                                            this.WorkDB,
                                            this.originPos,
                                            minXMaxY,
                                            maxXMinY,
                                            true
                                        );
                                        break;
                                    }
                                    }
                                    break;
                                }
                            case 3:
                                {
                                    num = symInfo.iScaleAttr;
                                    switch (num)
                                    {
                                        case 0:
                                        {
                                            Point mousePos = pos;
                                            Coord.FitSnap(ref mousePos);
                                            Point basePoint = this.GetBasePoint(this.WorkDB);
                                            this.MoveElement(
                                                this.WorkDB,
                                                basePoint.X,
                                                basePoint.Y,
                                                this.originPos.X,
                                                this.originPos.Y
                                            );
                                            this.RotateElement(
                                                this.WorkDB,
                                                this.originPos.X,
                                                this.originPos.Y,
                                                this.GetAngle(this.originPos, mousePos)
                                            );
                                            break;
                                        }
                                    }
                                    break;
                                }
                            case 4:
                                {
                                    num = symInfo.iScaleAttr;
                                    switch (num)
                                    {
                                        case 0:
                                        {
                                            num = symInfo.iUTurnAttr;
                                            switch (num)
                                            {
                                                case 3:
                                                {
                                                    // The sub and base lengths are saved and restored
                                                    // around the preview. The flips below negate them only
                                                    // for display, and the click result recomputes them
                                                    // itself.
                                                    double subLenSave = this.subLineLen;
                                                    // All four extents are saved because modes 3 and 11
                                                    // can swap the base pair as well as the sub pair.
                                                    double subLenMinusSave = this.subLineLenMinus;
                                                    double baseLenSave = this.baseLineLen;
                                                    double baseLenMinusSave = this.baseLineLenMinus;
                                                    // The axis swap comes before the flips, the same
                                                    // order BuildElement uses.
                                                    if (this.changeLonger)
                                                    {
                                                        this.SetLonger(this.WorkDB);
                                                    }
                                                    int nearEnd = this.GetSE(
                                                        this.originPos,
                                                        this.sub1Pos,
                                                        pos
                                                    );
                                                    int lr;
                                                    if (this.CheckPoint(this.sub2Pos))
                                                    {
                                                        lr = this.GetSE(this.sub1Pos, this.sub2Pos, pos);
                                                    }
                                                    else
                                                    {
                                                        lr = this.GetLR(this.sub1Pos, this.originPos, pos);
                                                    }
                                                    if (nearEnd == -1)
                                                    {
                                                        // Mirroring about the origin goes together with
                                                        // swapping and negating the base extents. For
                                                        // example, base 30 and minus -10 become base 10 and
                                                        // minus -30, which keeps the part on the same span
                                                        // after the flip.
                                                        this.WorkDB.AllMirror(1, true);
                                                        // For example, base 30 and minus -10 become base 10
                                                        // and minus -30.
                                                        double oldBaseLen = this.baseLineLen;
                                                        this.baseLineLen = this.baseLineLenMinus
                                                                           * -1.0;
                                                        this.baseLineLenMinus = oldBaseLen * -1.0;
                                                    }
                                                    if (lr == -1)
                                                    {
                                                        // The Y flip here swaps the sub pair in the same way
                                                        // the X flip swaps the base pair.
                                                        this.WorkDB.AllMirror(0, true);
                                                        double oldSubLen = this.subLineLen;
                                                        this.subLineLen = this.subLineLenMinus * -1.0;
                                                        this.subLineLenMinus = oldSubLen * -1.0;
                                                    }
                                                    // The base point is read after the flips, so the
                                                    // move uses the flipped part's base.
                                                    Point basePoint = this.GetBasePoint(this.WorkDB);
                                                    // moveSnap and transformSnap come from earlier
                                                    // clicks, so a wall-snapped placement keeps snapping
                                                    // suspended in this preview too.
                                                    this.MoveElement(
                                                        this.WorkDB,
                                                        basePoint.X,
                                                        basePoint.Y,
                                                        this.originPos.X,
                                                        this.originPos.Y,
                                                        this.moveSnap
                                                    );
                                                    Point minXMaxY;
                                                    Point maxXMinY;
                                                    this.GetMinMaxPoint(this.WorkDB, out minXMaxY, out maxXMinY);
                                                    this.TransformSide(
                                                        this.WorkDB,
                                                        this.originPos,
                                                        minXMaxY,
                                                        maxXMinY,
                                                        this.transformSnap
                                                    );
                                                    if (this.rotateAngle != 0.0)
                                                    {
                                                        this.RotateElement(
                                                            this.WorkDB,
                                                            this.originPos.X,
                                                            this.originPos.Y,
                                                            this.rotateAngle
                                                        );
                                                    }
                                                    // The restore makes the preview free of side
                                                    // effects, so moving the mouse never changes what a
                                                    // click records.
                                                    this.subLineLen = subLenSave;
                                                    this.subLineLenMinus = subLenMinusSave;
                                                    this.baseLineLen = baseLenSave;
                                                    this.baseLineLenMinus = baseLenMinusSave;
                                                    break;
                                                }
                                                case 7:
                                                {
                                                    // Only the sub lengths are saved, because mode 7
                                                    // never changes the base lengths here.
                                                    double subLenSave = this.subLineLen;
                                                    double subLenMinusSave = this.subLineLenMinus;
                                                    if (this.changeLonger)
                                                    {
                                                        this.SetLonger(this.WorkDB);
                                                    }
                                                    int nearEnd = this.GetSE(
                                                        this.originPos,
                                                        this.sub1Pos,
                                                        pos
                                                    );
                                                    int lr;
                                                    if (this.CheckPoint(this.sub2Pos))
                                                    {
                                                        lr = this.GetSE(this.sub1Pos, this.sub2Pos, pos);
                                                    }
                                                    else
                                                    {
                                                        lr = this.GetLR(this.sub1Pos, this.originPos, pos);
                                                    }
                                                    if (nearEnd == -1)
                                                    {
                                                        // In modes 7 and 15 the X mirror is done about the
                                                        // part itself, so the base extents are left
                                                        // unchanged.
                                                        this.WorkDB.AllMirror(1, false);
                                                    }
                                                    if (lr == -1)
                                                    {
                                                        this.WorkDB.AllMirror(0, true);
                                                        double oldSubLen = this.subLineLen;
                                                        this.subLineLen = this.subLineLenMinus * -1.0;
                                                        this.subLineLenMinus = oldSubLen * -1.0;
                                                    }
                                                    Point basePoint = this.GetBasePoint(this.WorkDB);
                                                    this.MoveElement(
                                                        this.WorkDB,
                                                        basePoint.X,
                                                        basePoint.Y,
                                                        this.originPos.X,
                                                        this.originPos.Y,
                                                        this.moveSnap
                                                    );
                                                    Point minXMaxY;
                                                    Point maxXMinY;
                                                    this.GetMinMaxPoint(this.WorkDB, out minXMaxY, out maxXMinY);
                                                    this.TransformSide(
                                                        this.WorkDB,
                                                        this.originPos,
                                                        minXMaxY,
                                                        maxXMinY,
                                                        this.transformSnap
                                                    );
                                                    if (this.rotateAngle != 0.0)
                                                    {
                                                        this.RotateElement(
                                                            this.WorkDB,
                                                            this.originPos.X,
                                                            this.originPos.Y,
                                                            this.rotateAngle
                                                        );
                                                    }
                                                    this.subLineLen = subLenSave;
                                                    this.subLineLenMinus = subLenMinusSave;
                                                    break;
                                                }
                                                case 11:
                                                {
                                                    // Mode 11 saves all four, like mode 3, because its X
                                                    // flip swaps the base pair.
                                                    double subLenSave = this.subLineLen;
                                                    double subLenMinusSave = this.subLineLenMinus;
                                                    double baseLenSave = this.baseLineLen;
                                                    double baseLenMinusSave = this.baseLineLenMinus;
                                                    if (this.changeLonger)
                                                    {
                                                        this.SetLonger(this.WorkDB);
                                                    }
                                                    int nearEnd = this.GetSE(
                                                        this.originPos,
                                                        this.sub1Pos,
                                                        pos
                                                    );
                                                    int lr;
                                                    if (this.CheckPoint(this.sub2Pos))
                                                    {
                                                        lr = this.GetSE(this.sub1Pos, this.sub2Pos, pos);
                                                    }
                                                    else
                                                    {
                                                        lr = this.GetLR(this.sub1Pos, this.originPos, pos);
                                                    }
                                                    if (nearEnd == -1)
                                                    {
                                                        this.WorkDB.AllMirror(1, true);
                                                        double oldBaseLen = this.baseLineLen;
                                                        this.baseLineLen = this.baseLineLenMinus
                                                                           * -1.0;
                                                        this.baseLineLenMinus = oldBaseLen * -1.0;
                                                    }
                                                    if (lr == -1)
                                                    {
                                                        // Mode 11's Y flip leaves the sub extents alone,
                                                        // which matches its click branch setting mirrorY
                                                        // without originY.
                                                        this.WorkDB.AllMirror(0, false);
                                                    }
                                                    Point basePoint = this.GetBasePoint(this.WorkDB);
                                                    this.MoveElement(
                                                        this.WorkDB,
                                                        basePoint.X,
                                                        basePoint.Y,
                                                        this.originPos.X,
                                                        this.originPos.Y,
                                                        this.moveSnap
                                                    );
                                                    Point minXMaxY;
                                                    Point maxXMinY;
                                                    this.GetMinMaxPoint(this.WorkDB, out minXMaxY, out maxXMinY);
                                                    this.TransformSide(
                                                        this.WorkDB,
                                                        this.originPos,
                                                        minXMaxY,
                                                        maxXMinY,
                                                        this.transformSnap
                                                    );
                                                    if (this.rotateAngle != 0.0)
                                                    {
                                                        this.RotateElement(
                                                            this.WorkDB,
                                                            this.originPos.X,
                                                            this.originPos.Y,
                                                            this.rotateAngle
                                                        );
                                                    }
                                                    this.subLineLen = subLenSave;
                                                    this.subLineLenMinus = subLenMinusSave;
                                                    this.baseLineLen = baseLenSave;
                                                    this.baseLineLenMinus = baseLenMinusSave;
                                                    break;
                                                }
                                                case 15:
                                                {
                                                    // Neither flip changes a length in mode 15; the sub
                                                    // pair is saved and restored anyway.
                                                    double subLenSave = this.subLineLen;
                                                    double subLenMinusSave = this.subLineLenMinus;
                                                    if (this.changeLonger)
                                                    {
                                                        this.SetLonger(this.WorkDB);
                                                    }
                                                    int nearEnd = this.GetSE(
                                                        this.originPos,
                                                        this.sub1Pos,
                                                        pos
                                                    );
                                                    int lr;
                                                    if (this.CheckPoint(this.sub2Pos))
                                                    {
                                                        lr = this.GetSE(this.sub1Pos, this.sub2Pos, pos);
                                                    }
                                                    else
                                                    {
                                                        lr = this.GetLR(this.sub1Pos, this.originPos, pos);
                                                    }
                                                    if (nearEnd == -1)
                                                    {
                                                        this.WorkDB.AllMirror(1, false);
                                                    }
                                                    if (lr == -1)
                                                    {
                                                        this.WorkDB.AllMirror(0, false);
                                                    }
                                                    Point basePoint = this.GetBasePoint(this.WorkDB);
                                                    this.MoveElement(
                                                        this.WorkDB,
                                                        basePoint.X,
                                                        basePoint.Y,
                                                        this.originPos.X,
                                                        this.originPos.Y,
                                                        this.moveSnap
                                                    );
                                                    Point minXMaxY;
                                                    Point maxXMinY;
                                                    this.GetMinMaxPoint(this.WorkDB, out minXMaxY, out maxXMinY);
                                                    this.TransformSide(
                                                        this.WorkDB,
                                                        this.originPos,
                                                        minXMaxY,
                                                        maxXMinY,
                                                        this.transformSnap
                                                    );
                                                    if (this.rotateAngle != 0.0)
                                                    {
                                                        this.RotateElement(
                                                            this.WorkDB,
                                                            this.originPos.X,
                                                            this.originPos.Y,
                                                            this.rotateAngle
                                                        );
                                                    }
                                                    this.subLineLen = subLenSave;
                                                    this.subLineLenMinus = subLenMinusSave;
                                                    break;
                                                }
                                            }
                                            break;
                                        }
                                        case 1:
                                        {
                                            num = symInfo.iUTurnAttr;
                                            switch (num)
                                            {
                                                case 1:
                                                {
                                                    // Wall-snapped picks are not rounded, so the preview
                                                    // matches the exact wall point.
                                                    Point mousePos = pos;
                                                    if (!this.wallSnap)
                                                    {
                                                        Coord.FitSnap(ref mousePos);
                                                    }
                                                    // A pick left of the origin mirrors the part instead
                                                    // of stretching it to a negative width.
                                                    if (Math.Sign(mousePos.X - this.originPos.X)
                                                        < 0)
                                                    {
                                                        // The mirror is applied before the base point and
                                                        // bounds are read, so a first capture of the extents
                                                        // comes from the flipped part.
                                                        this.WorkDB.AllMirror(1, false);
                                                    }
                                                    Point basePoint = this.GetBasePoint(this.WorkDB);
                                                    Point minXMaxY;
                                                    Point maxXMinY;
                                                    this.GetMinMaxPoint(this.WorkDB, out minXMaxY, out maxXMinY);
                                                    this.GetOriginalBaseAndSubLinrLength(
                                                        basePoint,
                                                        minXMaxY,
                                                        maxXMinY
                                                    );
                                                    this.CalcBaseAndSubLinrLength(
                                                        this.originPos,
                                                        mousePos,
                                                        new Point(-1.0, -1.0),
                                                        symInfo
                                                    );
                                                    // wallSnap, not moveSnap, decides snapping here,
                                                    // because the click that would set moveSnap has not
                                                    // happened yet.
                                                    this.MoveElement(
                                                        this.WorkDB,
                                                        basePoint.X,
                                                        basePoint.Y,
                                                        this.originPos.X,
                                                        this.originPos.Y,
                                                        this.wallSnap
                                                    );
                                                    this.GetMinMaxPoint(this.WorkDB, out minXMaxY, out maxXMinY);
                                                    this.TransformSide(
                                                        this.WorkDB,
                                                        this.originPos,
                                                        minXMaxY,
                                                        maxXMinY,
                                                        true
                                                    );
                                                    if (this.rotateAngle != 0.0)
                                                    {
                                                        this.RotateElement(
                                                            this.WorkDB,
                                                            this.originPos.X,
                                                            this.originPos.Y,
                                                            this.rotateAngle
                                                        );
                                                    }
                                                    break;
                                                }
                                                case 11:
                                                {
                                                    Point mousePos = pos;
                                                    if (!this.wallSnap)
                                                    {
                                                        Coord.FitSnap(ref mousePos);
                                                    }
                                                    if (Math.Sign(mousePos.X - this.originPos.X)
                                                        < 0)
                                                    {
                                                        this.WorkDB.AllMirror(1, false);
                                                    }
                                                    if (Math.Sign(mousePos.Y - this.originPos.Y)
                                                        < 0)
                                                    {
                                                        // The Y flip uses the same strict test as X: a mouse
                                                        // exactly level with the origin does not flip.
                                                        this.WorkDB.AllMirror(0, false);
                                                    }
                                                    Point basePoint = this.GetBasePoint(this.WorkDB);
                                                    Point minXMaxY;
                                                    Point maxXMinY;
                                                    this.GetMinMaxPoint(this.WorkDB, out minXMaxY, out maxXMinY);
                                                    this.GetOriginalBaseAndSubLinrLength(
                                                        basePoint,
                                                        minXMaxY,
                                                        maxXMinY
                                                    );
                                                    this.CalcBaseAndSubLinrLength(
                                                        this.originPos,
                                                        mousePos,
                                                        new Point(-1.0, -1.0),
                                                        symInfo
                                                    );
                                                    this.MoveElement(
                                                        this.WorkDB,
                                                        basePoint.X,
                                                        basePoint.Y,
                                                        this.originPos.X,
                                                        this.originPos.Y,
                                                        this.wallSnap
                                                    );
                                                    this.GetMinMaxPoint(this.WorkDB, out minXMaxY, out maxXMinY);
                                                    this.TransformSide(
                                                        this.WorkDB,
                                                        this.originPos,
                                                        minXMaxY,
                                                        maxXMinY,
                                                        true
                                                    );
                                                    if (this.rotateAngle != 0.0)
                                                    {
                                                        this.RotateElement(
                                                            this.WorkDB,
                                                            this.originPos.X,
                                                            this.originPos.Y,
                                                            this.rotateAngle
                                                        );
                                                    }
                                                    break;
                                                }
                                                case 5:
                                                {
                                                    Point mousePos = pos;
                                                    if (!this.wallSnap)
                                                    {
                                                        Coord.FitSnap(ref mousePos);
                                                    }
                                                    if (Math.Sign(mousePos.X - this.originPos.X)
                                                        < 0)
                                                    {
                                                        this.WorkDB.AllMirror(1, false);
                                                    }
                                                    Point basePoint = this.GetBasePoint(this.WorkDB);
                                                    Point minXMaxY;
                                                    Point maxXMinY;
                                                    this.GetMinMaxPoint(this.WorkDB, out minXMaxY, out maxXMinY);
                                                    this.GetOriginalBaseAndSubLinrLength(
                                                        basePoint,
                                                        minXMaxY,
                                                        maxXMinY
                                                    );
                                                    // Mode 5 previews without recomputing lengths, which
                                                    // matches its click branch.
                                                    this.MoveElement(
                                                        this.WorkDB,
                                                        basePoint.X,
                                                        basePoint.Y,
                                                        this.originPos.X,
                                                        this.originPos.Y,
                                                        this.wallSnap
                                                    );
                                                    this.GetMinMaxPoint(this.WorkDB, out minXMaxY, out maxXMinY);
                                                    this.TransformSide(
                                                        this.WorkDB,
                                                        this.originPos,
                                                        minXMaxY,
                                                        maxXMinY,
                                                        true
                                                    );
                                                    if (this.rotateAngle != 0.0)
                                                    {
                                                        this.RotateElement(
                                                            this.WorkDB,
                                                            this.originPos.X,
                                                            this.originPos.Y,
                                                            this.rotateAngle
                                                        );
                                                    }
                                                    break;
                                                }
                                                case 15:
                                                {
                                                    Point mousePos = pos;
                                                    if (!this.wallSnap)
                                                    {
                                                        Coord.FitSnap(ref mousePos);
                                                    }
                                                    if (Math.Sign(mousePos.X - this.originPos.X)
                                                        < 0)
                                                    {
                                                        this.WorkDB.AllMirror(1, false);
                                                    }
                                                    if (Math.Sign(mousePos.Y - this.originPos.Y)
                                                        < 0)
                                                    {
                                                        this.WorkDB.AllMirror(0, false);
                                                    }
                                                    Point basePoint = this.GetBasePoint(this.WorkDB);
                                                    Point minXMaxY;
                                                    Point maxXMinY;
                                                    this.GetMinMaxPoint(this.WorkDB, out minXMaxY, out maxXMinY);
                                                    this.GetOriginalBaseAndSubLinrLength(
                                                        basePoint,
                                                        minXMaxY,
                                                        maxXMinY
                                                    );
                                                    this.MoveElement(
                                                        this.WorkDB,
                                                        basePoint.X,
                                                        basePoint.Y,
                                                        this.originPos.X,
                                                        this.originPos.Y,
                                                        this.wallSnap
                                                    );
                                                    this.GetMinMaxPoint(this.WorkDB, out minXMaxY, out maxXMinY);
                                                    this.TransformSide(
                                                        this.WorkDB,
                                                        this.originPos,
                                                        minXMaxY,
                                                        maxXMinY,
                                                        true
                                                    );
                                                    if (this.rotateAngle != 0.0)
                                                    {
                                                        this.RotateElement(
                                                            this.WorkDB,
                                                            this.originPos.X,
                                                            this.originPos.Y,
                                                            this.rotateAngle
                                                        );
                                                    }
                                                    break;
                                                }
                                            }
                                            break;
                                        }
                                        case 2:
                                        {
                                            num = symInfo.iUTurnAttr;
                                            switch (num)
                                            {
                                                case 2:
                                                {
                                                    Point sub2Point = this.GetSub2Point(
                                                        this.originPos,
                                                        this.sub1Pos,
                                                        pos
                                                    );
                                                    if (!this.wallSnap)
                                                    {
                                                        Coord.FitSnap(ref sub2Point);
                                                    }
                                                    Point basePoint = this.GetBasePoint(this.WorkDB);
                                                    Point minXMaxY;
                                                    Point maxXMinY;
                                                    this.GetMinMaxPoint(this.WorkDB, out minXMaxY, out maxXMinY);
                                                    this.GetOriginalBaseAndSubLinrLength(
                                                        basePoint,
                                                        minXMaxY,
                                                        maxXMinY
                                                    );
                                                    this.CalcBaseAndSubLinrLength(
                                                        this.originPos,
                                                        this.sub1Pos,
                                                        sub2Point,
                                                        symInfo
                                                    );
                                                    this.MoveElement(
                                                        this.WorkDB,
                                                        basePoint.X,
                                                        basePoint.Y,
                                                        this.originPos.X,
                                                        this.originPos.Y,
                                                        this.wallSnap
                                                    );
                                                    this.GetMinMaxPoint(this.WorkDB, out minXMaxY, out maxXMinY);
                                                    this.TransformSide(
                                                        this.WorkDB,
                                                        this.originPos,
                                                        minXMaxY,
                                                        maxXMinY,
                                                        true
                                                    );
                                                    if (this.rotateAngle != 0.0)
                                                    {
                                                        this.RotateElement(
                                                            this.WorkDB,
                                                            this.originPos.X,
                                                            this.originPos.Y,
                                                            this.rotateAngle
                                                        );
                                                    }
                                                    break;
                                                }
                                                case 7:
                                                {
                                                    Point sub2Point = this.GetSub2Point(
                                                        this.originPos,
                                                        this.sub1Pos,
                                                        pos
                                                    );
                                                    if (!this.wallSnap)
                                                    {
                                                        Coord.FitSnap(ref sub2Point);
                                                    }
                                                    // The mouse is projected onto the base line first,
                                                    // so only its position along the line decides the
                                                    // flip, as in the click branch.
                                                    if (this.GetSE(
                                                        this.originPos,
                                                        this.sub1Pos,
                                                        this.GetVirticalPoint(
                                                            this.originPos,
                                                            this.sub1Pos,
                                                            pos
                                                        )
                                                    ) == -1)
                                                    {
                                                        this.WorkDB.AllMirror(1, false);
                                                    }
                                                    Point basePoint = this.GetBasePoint(this.WorkDB);
                                                    Point minXMaxY;
                                                    Point maxXMinY;
                                                    this.GetMinMaxPoint(this.WorkDB, out minXMaxY, out maxXMinY);
                                                    this.GetOriginalBaseAndSubLinrLength(
                                                        basePoint,
                                                        minXMaxY,
                                                        maxXMinY
                                                    );
                                                    this.CalcBaseAndSubLinrLength(
                                                        this.originPos,
                                                        this.sub1Pos,
                                                        sub2Point,
                                                        symInfo
                                                    );
                                                    this.MoveElement(
                                                        this.WorkDB,
                                                        basePoint.X,
                                                        basePoint.Y,
                                                        this.originPos.X,
                                                        this.originPos.Y,
                                                        this.wallSnap
                                                    );
                                                    this.GetMinMaxPoint(this.WorkDB, out minXMaxY, out maxXMinY);
                                                    this.TransformSide(
                                                        this.WorkDB,
                                                        this.originPos,
                                                        minXMaxY,
                                                        maxXMinY,
                                                        true
                                                    );
                                                    if (this.rotateAngle != 0.0)
                                                    {
                                                        this.RotateElement(
                                                            this.WorkDB,
                                                            this.originPos.X,
                                                            this.originPos.Y,
                                                            this.rotateAngle
                                                        );
                                                    }
                                                    break;
                                                }
                                            }
                                            break;
                                        }
                                    }
                                    break;
                                }
                            case 5:
                                {
                                    num = symInfo.iScaleAttr;
                                    switch (num)
                                    {
                                        case 1:
                                        case 7:
                                        {
                                            Point mousePos = pos;
                                            Coord.FitSnap(ref mousePos);
                                            Point basePoint = this.GetBasePoint(this.WorkDB);
                                            Point minXMaxY;
                                            Point maxXMinY;
                                            this.GetMinMaxPoint(this.WorkDB, out minXMaxY, out maxXMinY);
                                            this.GetOriginalBaseAndSubLinrLength(
                                                basePoint,
                                                minXMaxY,
                                                maxXMinY
                                            );
                                            this.CalcBaseAndSubLinrLength(
                                                this.originPos,
                                                mousePos,
                                                new Point(-1.0, -1.0),
                                                symInfo
                                            );
                                            this.MoveElement(
                                                this.WorkDB,
                                                basePoint.X,
                                                basePoint.Y,
                                                this.originPos.X,
                                                this.originPos.Y
                                            );
                                            this.GetMinMaxPoint(this.WorkDB, out minXMaxY, out maxXMinY);
                                            this.TransformSide(
                                                this.WorkDB,
                                                this.originPos,
                                                minXMaxY,
                                                maxXMinY,
                                                true
                                            );
                                            this.RotateElement(
                                                this.WorkDB,
                                                this.originPos.X,
                                                this.originPos.Y,
                                                this.GetAngle(this.originPos, mousePos)
                                            );
                                            break;
                                        }
                                    }
                                    break;
                                }
                            case 6:
                                {
                                    num = symInfo.iScaleAttr;
                                    switch (num)
                                    {
                                        case 3:
                                        {
                                            Point mousePos = pos;
                                            Coord.FitSnap(ref mousePos);
                                            Point sub1Point = new Point(mousePos.X, this.originPos.Y);
                                            Point basePoint = this.GetBasePoint(this.WorkDB);
                                            Point minXMaxY;
                                            Point maxXMinY;
                                            this.GetMinMaxPoint(this.WorkDB, out minXMaxY, out maxXMinY);
                                            this.GetOriginalBaseAndSubLinrLength(
                                                basePoint,
                                                minXMaxY,
                                                maxXMinY
                                            );
                                            // When the pick is taller than it is wide, the axes
                                            // are swapped and the bounds are re-read before
                                            // stretching.
                                            if (Math.Abs(pos.X - this.originPos.X)
                                                < Math.Abs(pos.Y - this.originPos.Y))
                                            {
                                                this.SetLonger(this.WorkDB);
                                                this.GetMinMaxPoint(this.WorkDB, out minXMaxY, out maxXMinY);
                                            }
                                            // The lengths are computed after any swap, from the
                                            // raw offsets of the pick.
                                            this.CalcBaseAndSubLinrLength(
                                                this.originPos,
                                                sub1Point,
                                                mousePos,
                                                symInfo
                                            );
                                            // The move uses the base point read before the swap,
                                            // the same point SetLonger rotated about and anchored
                                            // to.
                                            this.MoveElement(
                                                this.WorkDB,
                                                basePoint.X,
                                                basePoint.Y,
                                                this.originPos.X,
                                                this.originPos.Y
                                            );
                                            this.GetMinMaxPoint(this.WorkDB, out minXMaxY, out maxXMinY);
                                            this.TransformSide(
                                                this.WorkDB,
                                                this.originPos,
                                                minXMaxY,
                                                maxXMinY,
                                                true
                                            );
                                            break;
                                        }
                                    }
                                    break;
                                }
                        }
                        this.WorkDB.AllDragDisp(true);
                        break;
                    }
            }
        }

        /// <summary>
        /// Turns the picked points into the four signed extents that TransformSide uses, chosen by
        /// rubber mode, action mode and scale attribute. Picked distances give the positive
        /// lengths, and the minus-side extents are scaled from the Org values so the part keeps its
        /// proportions around its base point. Combinations with no case leave all four fields
        /// unchanged.
        /// </summary>
        protected virtual void CalcBaseAndSubLinrLength(
            Point orgPos,
            Point sub1Pos,
            Point sub2Pos,
            SymInfo info,
            bool tempWallSnap = false
        )
        {
            int num = info.iRubDispMode;
            switch (num)
            {
                // Rubber mode 0 sets no lengths, but the hook below still runs.
                case 0:
                    break;
                case 1:
                case 3:
                {
                    num = info.iActionMode;
                    switch (num)
                    {
                        case 2:
                        case 3:
                        case 5:
                            num = info.iScaleAttr;
                            switch (num)
                            {
                                case 0:
                                    break;
                                case 1:
                                    // Here the length is unsigned. Unlike modes 2/4 with scale
                                    // 3/7, the side of the pick never makes it negative.
                                    this.baseLineLen = this.GetLength(orgPos, sub1Pos);
                                    // Scales the negative-side extent in proportion to the new
                                    // positive length. For example, Org 100, MinusOrg -20 and a
                                    // picked length of 150 give -30. A zero Org yields 0 instead
                                    // of dividing by zero.
                                    this.baseLineLenMinus = this.baseLineLenOrg != 0.0
                                        ? this.baseLineLenMinusOrg
                                          * (this.baseLineLen / this.baseLineLenOrg) : 0.0;
                                    // The depth is not stretched here; it stays at the part's
                                    // stored size.
                                    this.subLineLen = this.subLineLenOrg;
                                    this.subLineLenMinus = this.subLineLenMinusOrg;
                                    break;
                                case 7:
                                    // Scale 7 stretches the part evenly in both directions from
                                    // the one picked length.
                                    this.baseLineLen = this.GetLength(sub1Pos, orgPos);
                                    this.baseLineLenMinus = this.baseLineLenOrg != 0.0
                                        ? this.baseLineLenMinusOrg
                                          * (this.baseLineLen / this.baseLineLenOrg) : 0.0;
                                    // While temporarily snapped to a wall, the depth stays at the
                                    // stored size and only the width follows the pick. Otherwise
                                    // both scale by the same ratio.
                                    if (!tempWallSnap)
                                    {
                                        // For example, Org 100, SubOrg 40 and a picked length of
                                        // 150 give a sub length of 60.
                                        this.subLineLen = this.baseLineLenOrg != 0.0
                                            ? this.subLineLenOrg
                                              * (this.baseLineLen / this.baseLineLenOrg) : 0.0;
                                        this.subLineLenMinus = this.baseLineLenOrg != 0.0
                                            ? this.subLineLenMinusOrg
                                              * (this.baseLineLen / this.baseLineLenOrg) : 0.0;
                                    }
                                    else
                                    {
                                        this.subLineLen = this.subLineLenOrg;
                                        this.subLineLenMinus = this.subLineLenMinusOrg;
                                    }
                                    break;
                            }
                            break;
                    }
                    break;
                }
                case 2:
                case 4:
                    num = info.iActionMode;
                    switch (num)
                    {
                        case 1:
                            // Action 1 means no stretch: all four extents return to the stored
                            // values.
                            this.baseLineLen = this.baseLineLenOrg;
                            this.baseLineLenMinus = this.baseLineLenMinusOrg;
                            this.subLineLen = this.subLineLenOrg;
                            this.subLineLenMinus = this.subLineLenMinusOrg;
                            break;
                        case 2:
                            num = info.iScaleAttr;
                            switch (num)
                            {
                                case 0:
                                case 1:
                                    break;
                                case 2:
                                    // GetLR gives +1, -1 or 0, so a second point exactly on the
                                    // base line collapses the sub length to 0.
                                    this.subLineLen = this.GetLR(orgPos, sub1Pos, sub2Pos)
                                                  * this.GetLength(sub1Pos, sub2Pos);
                                    // The minus side is scaled by the sub ratio, and a zero SubOrg
                                    // gives 0.
                                    this.subLineLenMinus = this.subLineLenOrg != 0.0
                                        ? this.subLineLenMinusOrg
                                          * (this.subLineLen / this.subLineLenOrg) : 0.0;
                                    break;
                                case 3:
                                    // The sign of the X offset keeps the direction of the pick. A
                                    // pick to the left of the origin gives a negative base length,
                                    // so the part stretches the other way.
                                    this.baseLineLen = Math.Sign(sub1Pos.X - orgPos.X)
                                                  * this.GetLength(sub1Pos, orgPos);
                                    // For example, Org 200, MinusOrg -50 and a base length of -100
                                    // give 25, so the minus side flips with the direction.
                                    this.baseLineLenMinus = this.baseLineLenOrg != 0.0
                                        ? this.baseLineLenMinusOrg
                                          * (this.baseLineLen / this.baseLineLenOrg) : 0.0;
                                    // The sign comes from Y alone, not from the line direction. A
                                    // second point above sub1 (smaller Y) gives a negative sub
                                    // length.
                                    this.subLineLen = Math.Sign(sub2Pos.Y - sub1Pos.Y)
                                                  * this.GetLength(sub1Pos, sub2Pos);
                                    this.subLineLenMinus = this.subLineLenOrg != 0.0
                                        ? this.subLineLenMinusOrg
                                          * (this.subLineLen / this.subLineLenOrg) : 0.0;
                                    break;
                                case 7:
                                    this.baseLineLen = Math.Sign(sub1Pos.X - orgPos.X)
                                                  * this.GetLength(sub1Pos, orgPos);
                                    this.baseLineLenMinus = this.baseLineLenOrg != 0.0
                                        ? this.baseLineLenMinusOrg
                                          * (this.baseLineLen / this.baseLineLenOrg) : 0.0;
                                    // The sub length here takes its magnitude from the
                                    // sub1-to-origin distance, not sub1-to-sub2, and its minus
                                    // side is scaled by the base ratio. The sub axis therefore
                                    // follows the base scale.
                                    this.subLineLen = Math.Sign(sub2Pos.Y - sub1Pos.Y)
                                                  * this.GetLength(sub1Pos, orgPos);
                                    // The minus side is scaled by the base ratio, so both axes
                                    // keep one common scale.
                                    this.subLineLenMinus = this.baseLineLenOrg != 0.0
                                        ? this.subLineLenMinusOrg
                                          * (this.baseLineLen / this.baseLineLenOrg) : 0.0;
                                    break;
                            }
                            break;
                        case 4:
                            num = info.iScaleAttr;
                            switch (num)
                            {
                                case 0:
                                case 3:
                                case 4:
                                case 5:
                                case 6:
                                case 7:
                                    break;
                                case 1:
                                    // The sign of the X offset gives the direction, as in the
                                    // diagonal modes, so a left pick gives a negative length.
                                    this.baseLineLen = Math.Sign(sub1Pos.X - orgPos.X)
                                                  * this.GetLength(orgPos, sub1Pos);
                                    this.baseLineLenMinus = this.baseLineLenOrg != 0.0
                                        ? this.baseLineLenMinusOrg
                                          * (this.baseLineLen / this.baseLineLenOrg) : 0.0;
                                    this.subLineLen = this.subLineLenOrg;
                                    this.subLineLenMinus = this.subLineLenMinusOrg;
                                    break;
                                case 2:
                                    // This is the same depth rule as action 2, scale 2.
                                    this.subLineLen = this.GetLR(orgPos, sub1Pos, sub2Pos)
                                                  * this.GetLength(sub1Pos, sub2Pos);
                                    this.subLineLenMinus = this.subLineLenOrg != 0.0
                                        ? this.subLineLenMinusOrg
                                          * (this.subLineLen / this.subLineLenOrg) : 0.0;
                                    break;
                            }
                            break;
                        case 5:
                            num = info.iScaleAttr;
                            switch (num)
                            {
                                case 0:
                                    break;
                                case 1:
                                    // Action 5, scale 1: an unsigned length along the picked line,
                                    // with the depth kept.
                                    this.baseLineLen = this.GetLength(orgPos, sub1Pos);
                                    this.baseLineLenMinus = this.baseLineLenOrg != 0.0
                                        ? this.baseLineLenMinusOrg
                                          * (this.baseLineLen / this.baseLineLenOrg) : 0.0;
                                    this.subLineLen = this.subLineLenOrg;
                                    this.subLineLenMinus = this.subLineLenMinusOrg;
                                    break;
                                case 7:
                                    this.baseLineLen = this.GetLength(sub1Pos, orgPos);
                                    this.baseLineLenMinus = this.baseLineLenOrg != 0.0
                                        ? this.baseLineLenMinusOrg
                                          * (this.baseLineLen / this.baseLineLenOrg) : 0.0;
                                    // Both sub values use the base ratio, so the order of the two
                                    // assignments does not change the result.
                                    this.subLineLenMinus = this.baseLineLenOrg != 0.0
                                        ? this.subLineLenMinusOrg
                                          * (this.baseLineLen / this.baseLineLenOrg) : 0.0;
                                    this.subLineLen = this.baseLineLenOrg != 0.0
                                        ? this.subLineLenOrg
                                          * (this.baseLineLen / this.baseLineLenOrg) : 0.0;
                                    break;
                            }
                            break;
                        case 6:
                            num = info.iScaleAttr;
                            switch (num)
                            {
                                case 0:
                                case 1:
                                case 2:
                                case 4:
                                case 5:
                                case 6:
                                case 7:
                                    break;
                                case 3:
                                    // Action 6 uses the same diagonal rule as action 2, scale 3;
                                    // any axis swap was already made on the part.
                                    this.baseLineLen = Math.Sign(sub1Pos.X - orgPos.X)
                                                  * this.GetLength(sub1Pos, orgPos);
                                    this.baseLineLenMinus = this.baseLineLenOrg != 0.0
                                        ? this.baseLineLenMinusOrg
                                          * (this.baseLineLen / this.baseLineLenOrg) : 0.0;
                                    this.subLineLen = Math.Sign(sub2Pos.Y - sub1Pos.Y)
                                                  * this.GetLength(sub1Pos, sub2Pos);
                                    // For example, SubOrg 60, SubMinusOrg 0 and a depth of -90
                                    // give 0.
                                    this.subLineLenMinus = this.subLineLenOrg != 0.0
                                        ? this.subLineLenMinusOrg
                                          * (this.subLineLen / this.subLineLenOrg) : 0.0;
                                    break;
                            }
                            break;
                    }
                    break;
            }
            // Derived commands add their own lengths after the standard ones. The hook therefore
            // sees, and may override, the values just computed.
            this.CalcExtendedBaseAndSubLinrLength(
                orgPos,
                sub1Pos,
                sub2Pos,
                info,
                tempWallSnap
            );
        }

        /// <summary>
        /// The build order is fixed: axis swap, mirrors, move to origin, stretch, then rotate.
        /// Stretching after the move keeps the lengths measured from the placed origin, and
        /// rotating last turns the stretched shape about that origin.
        /// </summary>
        protected virtual void BuildElement(ElemDB db)
        {
            // A fresh copy of EntityDB, renumbered from the main plan's UniqID, replaces any
            // preview left in WorkDB.
            this.SetWorkDB(BaseCommand.mainPage.MainDB.UniqID);
            this.SetElementParam(this.WorkDB);
            // The axis swap runs first, so the later mirrors act on the already turned part.
            if (this.changeLonger)
            {
                this.SetLonger(this.WorkDB);
            }
            if (this.mirrorX)
            {
                // Each mirror is passed the origin flag that the click set with it.
                this.WorkDB.AllMirror(1, this.originX);
            }
            if (this.mirrorY)
            {
                this.WorkDB.AllMirror(0, this.originY);
            }
            // If no origin was picked, the part is left at its stored position and none of the
            // move, stretch or rotate steps runs.
            if (this.CheckPoint(this.originPos))
            {
                // The base point is read after the swap and the mirrors, so the move includes
                // them.
                Point basePoint = this.GetBasePoint(this.WorkDB);
                // The move sends the base point to the origin, with snapping suspended when
                // moveSnap is set.
                this.MoveElement(
                    this.WorkDB,
                    basePoint.X,
                    basePoint.Y,
                    this.originPos.X,
                    this.originPos.Y,
                    this.moveSnap
                );
                Point minXMaxY;
                Point maxXMinY;
                this.GetMinMaxPoint(this.WorkDB, out minXMaxY, out maxXMinY);
                // The bounds are read after the move, so the sides are found at their placed
                // positions.
                this.TransformSide(
                    this.WorkDB,
                    this.originPos,
                    minXMaxY,
                    maxXMinY,
                    this.transformSnap
                );
                // An explicit rotation replaces the fixed aspect angle; the two are never
                // combined.
                if (this.rotateAngle != 0.0)
                {
                    // The rotation is about the origin, after the stretch.
                    this.RotateElement(
                        this.WorkDB,
                        this.originPos.X,
                        this.originPos.Y,
                        this.rotateAngle
                    );
                }
                else if (this.aspectAngle != 0.0)
                {
                    this.RotateElement(
                        this.WorkDB,
                        this.originPos.X,
                        this.originPos.Y,
                        this.aspectAngle
                    );
                }
            }
            // The reset pass is empty in this class; its walk over groups runs before the colour
            // passes.
            this.ResetElementParam(this.WorkDB);
            // The partition wall colour is read once before the loop.
            int wallLineColor_PartitionWall = PaletteManager.WallLineColor_PartitionWall;
            // One flattened list from GetThisElemToElemList is used by both colour passes below.
            List<BaseElement> thisElemToElemList = this.WorkDB.GetThisElemToElemList(
                this.WorkDB.AllElem,
                true,
                false,
                false,
                false
            );
            foreach (BaseElement baseElement in thisElemToElemList)
            {
                // The setting is read once per element. When it equals 1, every element receives
                // the partition wall line colour.
                if ((int)XmlInstance.XmlConfig.GetDatumDecimal(
                    "WALL",
                    "WallEtcLineColor",
                    decimal.Zero) == 1)
                {
                    // The furniture pass below can overwrite this line colour for parts whose path
                    // contains 家具.
                    baseElement.LineColor = wallLineColor_PartitionWall;
                }
            }
            // The furniture palette defaults below apply only to parts whose path contains 家具.
            if (this.datFilePath.IndexOf("家具") < 0)
            {
                // Parts whose path does not contain 家具 keep their own line types, widths and
                // fills.
                return;
            }
            // The palette defaults are read once per build, with 0 as the fallback for the line
            // settings and -1 for the fill.
            int DefLineType = (int)XmlInstance.XmlPalette.GetDatumDecimal(
                "家具", "DefLineType", decimal.Zero);
            // The stored bold index is zero-based while lineWidth starts at 1, hence the +1.
            int DefLineBold = (int)XmlInstance.XmlPalette.GetDatumDecimal(
                                  "家具", "DefLineBold", decimal.Zero)
                              + 1;
            // The default colour is a COLORREF-style integer from the palette.
            int DefLineColor = (int)XmlInstance.XmlPalette.GetDatumDecimal(
                "家具", "DefLineColor", decimal.Zero);
            int DefFillColor = (int)XmlInstance.XmlPalette.GetDatumDecimal(
                "家具", "DefFillColor", decimal.MinusOne);
            // Line type, width and colour are set on every listed element, whatever its type.
            foreach (BaseElement element in thisElemToElemList)
            {
                element.LineType = DefLineType;
                element.lineWidth = DefLineBold;
                element.LineColor = DefLineColor;
                int elemID = element.ElemID;
                // Only ElemIDs 5, 2, 72 and 73 get a fill; other elements take just the line
                // defaults.
                if (elemID == 5)
                {
                    // Areas take the converted RGB array.
                    BaseArea baseArea = element as BaseArea;
                    baseArea.FillColor =
                        new ColorConvert().Colorref2RGB(DefFillColor);
                    // A fill colour of -1 is the "no fill" value, so the fill flag is cleared
                    // along with setting the colour.
                    if (DefFillColor == -1)
                    {
                        // A fill of -1 still converts and stores a colour, but the cleared flag
                        // keeps it from being filled.
                        baseArea.FillFlag = 0;
                    }
                }
                else if (elemID == 2)
                {
                    BaseEllipse baseEllipse = element as BaseEllipse;
                    // Ellipses keep the raw COLORREF, while areas, tracks and corners take the
                    // converted RGB array.
                    baseEllipse.FillColor = DefFillColor;
                    if (DefFillColor == -1)
                    {
                        baseEllipse.FillFlag = 0;
                    }
                }
                else if (elemID == 72)
                {
                    // Tracks and corners are handled the same way as areas.
                    BaseTrack baseTrack = element as BaseTrack;
                    baseTrack.FillColor =
                        new ColorConvert().Colorref2RGB(DefFillColor);
                    if (DefFillColor == -1)
                    {
                        baseTrack.FillFlag = 0;
                    }
                }
                else if (elemID == 73)
                {
                    BaseCorner baseCorner = element as BaseCorner;
                    baseCorner.FillColor =
                        new ColorConvert().Colorref2RGB(DefFillColor);
                    if (DefFillColor == -1)
                    {
                        baseCorner.FillFlag = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Empty in this class. Derived commands clear their own fields here; it is called at the
        /// end of ResetParam.
        /// </summary>
        protected virtual void ResetExtendedParam()
        {
        }

        /// <summary>
        /// DatFileLoad calls this right after the part is read, even when reading failed, and it
        /// can run from inside the base constructor.
        /// </summary>
        protected virtual void SetExtendedAction(ElemDB db)
        {
        }

        /// <summary>
        /// Called after SetExtendedAction on each load, so derived commands can add elements to the
        /// freshly read part.
        /// </summary>
        protected virtual void SetExtendedElement(ElemDB db)
        {
        }

        /// <summary>
        /// The empty string returned here leaves only the right-click hint on the status bar.
        /// </summary>
        protected virtual string SetExtendedActionMessage(ElemDB db, int messageID)
        {
            return "";
        }

        /// <summary>
        /// Returning true stops the base from advancing the step or saving MouseDownPos; the
        /// default never does.
        /// </summary>
        protected virtual bool SetExtendedActionResult(Point pos, SymInfo symInfo)
        {
            return false;
        }

        /// <summary>
        /// Empty in this class; it is called after SetActionPreprocessing with the same step.
        /// </summary>
        protected virtual void SetExtendedActionPreprocessing(Point pos, SymInfo symInfo)
        {
        }

        /// <summary>
        /// Empty in this class; it is called after the base preview on every mouse move.
        /// </summary>
        protected virtual void SetExtendedActionLocating(Point pos, SymInfo symInfo)
        {
        }

        /// <summary>
        /// Called at the end of each length calculation with the same arguments, so it can add to
        /// or replace the standard lengths.
        /// </summary>
        protected virtual void CalcExtendedBaseAndSubLinrLength(
            Point orgPos,
            Point sub1Pos,
            Point sub2Pos,
            SymInfo info,
            bool tempWallSnap = false
        )
        {
        }

        /// <summary>
        /// Called once per commit with the built part's (minX, maxY) and (maxX, minY) corners and
        /// the last click. The base version adds nothing.
        /// </summary>
        protected virtual void AddFixStringElement(
            Point pos1,
            Point pos3,
            Point pos,
            ElemDB db
        )
        {
        }

        /// <summary>
        /// Empty in this class.
        /// </summary>
        protected virtual void AddFloringElement(
            Point posMin,
            Point posMax,
            int typeNo,
            Point posDir1,
            Point posDir2,
            ElemDB db
        )
        {
        }

        /// <summary>
        /// Empty override. The snap mode is set by SetSnapMode2 from the part's wall mode instead.
        /// </summary>
        protected override void SetSnapMode()
        {
        }

        /// <summary>
        /// The tens digit minus one selects the snap mode. For example, 23 gives 1, and a tens
        /// digit of 0 gives -1.
        /// </summary>
        protected void SetSnapMode2(int wallMode)
        {
            wallMode = this.GetSymbolWallMode(wallMode, 10);
            wallMode--;
            this.ChangeSnap(wallMode);
        }

        /// <summary>
        /// Each call rebuilds WorkDB from the unmodified EntityDB, so transforms never accumulate
        /// across mouse moves.
        /// </summary>
        protected void SetWorkDB(int id, bool clear = false)
        {
            // The old WorkDB is cleared before the field is replaced, so elements from a previous
            // preview do not survive.
            this.WorkDB.AllClear();
            this.WorkDB = (ElemDB)this.EntityDB.CreateCopy();
            // The copy is renumbered from the ID passed in, which every caller in this class takes
            // from the main plan's UniqID.
            this.WorkDB.RestractureUniqNo(id);
            // With clear, only the UniqID survives the clear. The header extents used by
            // MakeMinMaxRect stay in the copy's header while the elements are dropped.
            if (clear)
            {
                // The UniqID is saved across the clear so that elements added later continue the
                // numbering.
                int uniqID = this.WorkDB.UniqID;
                this.WorkDB.AllClear();
                this.WorkDB.UniqID = uniqID;
            }
        }

        /// <summary>
        /// Copies the plain lines (ElemID 1, except data kinds 21, 22, 25) and areas (ElemID 5,
        /// except data kinds 21, 77), including those inside groups. These are then added on top of
        /// a full copy of EntityDB, so they appear both in their groups and flat.
        /// </summary>
        protected void SetWorkDBforDrag(int id)
        {
            // Copies are collected before WorkDB is replaced. They come from top-level elements
            // and from the members of top-level groups only; nested groups are not searched.
            List<BaseElement> extraCopies = new List<BaseElement>();
            for (int i = 0; i < this.EntityDB.AllElem.Count; i++)
            {
                if (this.EntityDB.AllElem[i].ElemID == BaseDef.FIG_GROUP)
                {
                    BaseGroup baseGroup = (BaseGroup)this.EntityDB.AllElem[i];
                    for (int j = 0; j < baseGroup.primList.Count; j++)
                    {
                        // && binds tighter than ||, so the test reads: a line that is not one of
                        // the three wall kinds, or an area that is neither EL_KWALL nor 77.
                        if (baseGroup.primList[j].ElemID == BaseDef.FIG_LINE && baseGroup.primList[j].DataKind != BaseDef.EL_SWALL
                            && baseGroup.primList[j].DataKind != BaseDef.EL_KWALL
                            && baseGroup.primList[j].DataKind != BaseDef.EL_WALL
                            || baseGroup.primList[j].ElemID == BaseDef.FIG_AREA && baseGroup.primList[j].DataKind != BaseDef.EL_KWALL
                            && baseGroup.primList[j].DataKind != 77)
                        {
                            BaseElement elemCopy = baseGroup.primList[j].CreateCopy();
                            extraCopies.Add(elemCopy);
                        }
                    }
                }
                else if (this.EntityDB.AllElem[i].ElemID == BaseDef.FIG_LINE && this.EntityDB.AllElem[i].DataKind != BaseDef.EL_SWALL
                         && this.EntityDB.AllElem[i].DataKind != BaseDef.EL_KWALL
                         && this.EntityDB.AllElem[i].DataKind != BaseDef.EL_WALL
                         || this.EntityDB.AllElem[i].ElemID == BaseDef.FIG_AREA
                         && this.EntityDB.AllElem[i].DataKind != BaseDef.EL_KWALL
                         && this.EntityDB.AllElem[i].DataKind != 77)
                {
                    BaseElement elemCopy = this.EntityDB.AllElem[i].CreateCopy();
                    extraCopies.Add(elemCopy);
                }
            }
            // The extra copies are added after the full copy, so they sit above it in the element
            // list.
            this.WorkDB.AllClear();
            this.WorkDB = (ElemDB)this.EntityDB.CreateCopy();
            for (int k = 0; k < extraCopies.Count; k++)
            {
                this.WorkDB.AddDB(extraCopies[k]);
            }
            // Unique numbers are reassigned after the extra copies are added so that those copies
            // are numbered too.
            this.WorkDB.RestractureUniqNo(id);
        }

        /// <summary>
        /// The default base point is the part's stored relative base position.
        /// </summary>
        protected Point GetBasePoint(ElemDB db)
        {
            // The header stores the base position as integers, which are converted to double.
            UnitPoint unitPoint = new UnitPoint(
                (double)db.clsFileHeaderStr.clsGroupSymAttr.iSymRelBasePosX,
                (double)db.clsFileHeaderStr.clsGroupSymAttr.iSymRelBasePosY
            );
            // The work area is measured in device-independent units. Only the half width is used
            // below; the half height is computed but not compared.
            double workAreaCenterX = SystemParameters.WorkArea.Width / 2.0;
            double workAreaCenterY = SystemParameters.WorkArea.Height / 2.0;
            // This applies only to parts whose path contains 和室 or 洋室 at a position after the
            // first character. A match at index 0 does not count.
            if (this.datFilePath.IndexOf("和室") > 0 || this.datFilePath.IndexOf("洋室") > 0)
            {
                // Application.Current.Windows lists the application's open windows. The last one
                // is the fallback when none is a WPFWindow.
                WindowCollection windows = Application.Current.Windows;
                // Starts from the last open window and prefers the last WPFWindow among them. The
                // chosen window is switched to manual placement so that its Left can be assigned.
                Window window = windows[windows.Count - 1];
                // The fallback window is also switched to manual placement, so whichever window is
                // chosen can have Left assigned.
                window.WindowStartupLocation = WindowStartupLocation.Manual;
                for (int i = windows.Count - 1; i >= 0; i--)
                {
                    WPFWindow wpfwindow = windows[i] as WPFWindow;
                    if (wpfwindow != null)
                    {
                        window = wpfwindow;
                        window.WindowStartupLocation = WindowStartupLocation.Manual;
                        break;
                    }
                }
                Point point = new Point(0.0, 0.0);
                // A window that was never positioned has Left = NaN. It is given the screen X of
                // the rooms panel so the comparison below has a number to work with.
                if (double.IsNaN(window.Left))
                {
                    // PointToScreen gives the panel's top-left corner in screen coordinates. Only
                    // its X is used.
                    point = BaseCommand.mainPage.DocPanelRooms.PointToScreen(new Point(0.0, 0.0));
                    window.Left = point.X;
                }
                // When the window is not right of the work-area centre, and the command is not the
                // direction sign, the base moves to the part's maximum X. The part is then
                // anchored by its right edge.
                if (!(workAreaCenterX < window.Left) && !(this.CommandName == "BaseCommandDatDirectionSign")
                    && !(this.CommandName == "方位記号"))
                {
                    // For example, a part spanning X 0 to 900 gets a base point at X 900, so it
                    // grows to the left of the pick.
                    double partMaxX = db.clsFileHeaderStr.iMaxX;
                    double basePosY = (double)db.clsFileHeaderStr.clsGroupSymAttr.iSymRelBasePosY;
                    unitPoint = new UnitPoint(partMaxX, basePosY);
                }
            }
            // Without a room path, or with a window right of centre, the stored base position is
            // returned unchanged.
            return new Point(unitPoint.X, unitPoint.Y);
        }

        /// <summary>
        /// Returns only one corner. By default that is (smaller X, larger Y); with opposingCorner
        /// it is (larger X, smaller Y).
        /// </summary>
        protected Point GetMinMaxPoint(ElemDB db, bool opposingCorner = false)
        {
            double x1;
            double y1;
            double x2;
            double y2;
            // The rectangle's corners may come back in any order; the checks below sort each axis.
            db.GetDispRectArea(out x1, out y1, out x2, out y2, true);
            if (!opposingCorner)
            {
                // For example, corners (10,5) and (2,8) give (2,8).
                if (x1 > x2)
                {
                    x1 = x2;
                }
                if (y2 < y1)
                {
                    y2 = y1;
                }
                return new Point(x1, y2);
            }
            // The same inputs give (10,5) for the opposite corner.
            if (x2 < x1)
            {
                x2 = x1;
            }
            if (y1 > y2)
            {
                y1 = y2;
            }
            return new Point(x2, y1);
        }

        /// <summary>
        /// Normalises the display rectangle whatever order GetDispRectArea returns. pos1 is always
        /// (smaller X, larger Y) and pos3 is always (larger X, smaller Y).
        /// </summary>
        protected void GetMinMaxPoint(
            ElemDB db,
            out Point pos1,
            out Point pos3
        )
        {
            double x1;
            double y1;
            double x2;
            double y2;
            db.GetDispRectArea(out x1, out y1, out x2, out y2, true);
            // With inputs (10,5) and (2,8), pos1 is (2,8) and pos3 is (10,5).
            pos1 = new Point(x1, y2);
            if (x1 > x2)
            {
                pos1.X = x2;
            }
            if (y2 < y1)
            {
                pos1.Y = y1;
            }
            pos3 = new Point(x2, y1);
            if (x2 < x1)
            {
                pos3.X = x1;
            }
            if (y1 > y2)
            {
                pos3.Y = y2;
            }
        }

        /// <summary>
        /// Snap is turned off so that the bounding-box corner lands exactly on pos0 rather than on
        /// a grid point.
        /// </summary>
        protected void OffsetOriginPoint(ElemDB db, Point pos0)
        {
            Point minXMaxY;
            Point maxXMinY;
            this.GetMinMaxPoint(db, out minXMaxY, out maxXMinY);
            Coord.OffSnap();
            // The whole part moves by the vector from its (minX, maxY) corner to pos0.
            db.AllMove(new BasePoint(minXMaxY.X, minXMaxY.Y), new BasePoint(pos0.X, pos0.Y));
            // Snap is turned back on afterwards, whatever its state was before the call.
            Coord.OnSnap();
        }

        /// <summary>
        /// Swaps the part's long and short axes by mirroring it, rotating it 90 degrees about the
        /// base point, and then moving its (minX, maxY) corner back onto the base point.
        /// </summary>
        protected void SetLonger(ElemDB db)
        {
            Point basePoint = this.GetBasePoint(db);
            // A mirror followed by a 90-degree rotation turns the box's width into its height; for
            // example, a 300 by 100 box becomes 100 by 300.
            db.AllMirror(0, false);
            db.AllRotate(new BasePoint(basePoint.X, basePoint.Y), 90.0);
            // The rotation about the base point shifts the box, so the final move puts its (minX,
            // maxY) corner on the base point.
            this.OffsetOriginPoint(db, basePoint);
        }

        /// <summary>
        /// Moves the vertex at (fX, fY) to (tX, tY) with two side moves. Snapping is suspended only
        /// when offSnap is true.
        /// </summary>
        protected void TransformVertex(
            ElemDB db,
            double fX,
            double fY,
            double tX,
            double tY,
            bool offSnap = false
        )
        {
            if (offSnap)
            {
                Coord.OffSnap();
            }
            // X is moved first and then Y, both from the same source point, so the vertex ends at
            // (tX, tY) in two side moves.
            db.AllMoveSide(new BasePoint(fX, fY), new BasePoint(tX, fY));
            db.AllMoveSide(new BasePoint(fX, fY), new BasePoint(fX, tY));
            if (offSnap)
            {
                Coord.OnSnap();
            }
        }

        /// <summary>
        /// Moves the side found at (fX, fY) to (tX, tY) with one AllMoveSide call and optional snap
        /// suspension. The overload below chooses these points from the bounding box.
        /// </summary>
        protected void TransformSide(
            ElemDB db,
            double fX,
            double fY,
            double tX,
            double tY,
            bool offSnap = false
        )
        {
            if (offSnap)
            {
                Coord.OffSnap();
            }
            // Which side moves is decided by the from-point, so callers pass a corner of the
            // current box.
            db.AllMoveSide(new BasePoint(fX, fY), new BasePoint(tX, tY));
            if (offSnap)
            {
                Coord.OnSnap();
            }
        }

        /// <summary>
        /// Stretches the part so that its extents match the current base/sub lengths around pos0.
        /// pos1 must be the (minX, maxY) corner and pos3 the (maxX, minY) corner, as produced by
        /// GetMinMaxPoint.
        /// </summary>
        protected virtual void TransformSide(
            ElemDB db,
            Point pos0,
            Point pos1,
            Point pos3,
            bool offSnap
        )
        {
            // When the base point sits on a corner of the bounding box (within 0.01), only the
            // opposite sides move. Each is set to origin + minus + length, because one of the two
            // extents is measured from that same corner.
            if (Coord.CompareValue(pos0.X, pos1.X, 0.01) == 0
                && Coord.CompareValue(pos0.Y, pos1.Y, 0.01) == 0)
            {
                // For a base point on the (minX, maxY) corner, origin X 100, minus 0 and length
                // 250 put the far X side at 350.
                this.TransformSide(
                    db,
                    pos3.X,
                    pos3.Y,
                    pos0.X + this.baseLineLenMinus + this.baseLineLen,
                    pos3.Y,
                    offSnap
                );
                // The first stretch moved the box's corners, so the bounds are re-read before the
                // Y side is moved. Reusing the old pos1/pos3 would aim at sides that are no longer
                // there.
                this.GetMinMaxPoint(this.WorkDB, out pos1, out pos3);
                // The far Y side is moved from the refreshed corner, to origin Y plus the sub
                // minus and sub lengths.
                this.TransformSide(
                    db,
                    pos3.X,
                    pos3.Y,
                    pos3.X,
                    pos0.Y + this.subLineLenMinus + this.subLineLen,
                    offSnap
                );
                return;
            }
            if (Coord.CompareValue(pos0.X, pos1.X, 0.01) == 0
                && Coord.CompareValue(pos0.Y, pos3.Y, 0.01) == 0)
            {
                // Base point on the corner with the smaller Y: the X side is grabbed at (maxX,
                // maxY), then the larger-Y side is moved.
                this.TransformSide(
                    db,
                    pos3.X,
                    pos1.Y,
                    pos0.X + this.baseLineLenMinus + this.baseLineLen,
                    pos1.Y,
                    offSnap
                );
                this.GetMinMaxPoint(this.WorkDB, out pos1, out pos3);
                this.TransformSide(
                    db,
                    pos3.X,
                    pos1.Y,
                    pos3.X,
                    pos0.Y + this.subLineLenMinus + this.subLineLen,
                    offSnap
                );
                return;
            }
            if (Coord.CompareValue(pos0.X, pos3.X, 0.01) == 0
                && Coord.CompareValue(pos0.Y, pos3.Y, 0.01) == 0)
            {
                // Base point on (maxX, minY): the sides through the (minX, maxY) corner move, so
                // the part stretches toward smaller X.
                this.TransformSide(
                    db,
                    pos1.X,
                    pos1.Y,
                    pos0.X + this.baseLineLenMinus + this.baseLineLen,
                    pos1.Y,
                    offSnap
                );
                this.GetMinMaxPoint(this.WorkDB, out pos1, out pos3);
                this.TransformSide(
                    db,
                    pos1.X,
                    pos1.Y,
                    pos1.X,
                    pos0.Y + this.subLineLenMinus + this.subLineLen,
                    offSnap
                );
                return;
            }
            if (Coord.CompareValue(pos0.X, pos3.X, 0.01) == 0
                && Coord.CompareValue(pos0.Y, pos1.Y, 0.01) == 0)
            {
                // Base point on (maxX, maxY): the sides at minX and minY move.
                this.TransformSide(
                    db,
                    pos1.X,
                    pos3.Y,
                    pos0.X + this.baseLineLenMinus + this.baseLineLen,
                    pos3.Y,
                    offSnap
                );
                this.GetMinMaxPoint(this.WorkDB, out pos1, out pos3);
                this.TransformSide(
                    db,
                    pos1.X,
                    pos3.Y,
                    pos1.X,
                    pos0.Y + this.subLineLenMinus + this.subLineLen,
                    offSnap
                );
                return;
            }
            // The base point lies inside the box. Here each of the four sides is placed on its
            // own: the left side goes to origin + minus, the right side to origin + length, and
            // likewise for Y.
            this.TransformSide(
                db,
                pos1.X,
                pos1.Y,
                pos0.X + this.baseLineLenMinus,
                pos1.Y,
                offSnap
            );
            // For example, origin X 100, minus -20 and length 150 put the left side at 80 and the
            // right side at 250.
            this.TransformSide(
                db,
                pos3.X,
                pos3.Y,
                pos0.X + this.baseLineLen,
                pos3.Y,
                offSnap
            );
            // The bounds are refreshed between the X pass and the Y pass so that the Y edges are
            // picked at the stretched X positions.
            this.GetMinMaxPoint(this.WorkDB, out pos1, out pos3);
            // The lower-Y side is set first, from the refreshed corners.
            this.TransformSide(
                db,
                pos1.X,
                pos3.Y,
                pos1.X,
                pos0.Y + this.subLineLenMinus,
                offSnap
            );
            // The second Y move grabs the larger-Y side at the X from the refreshed bounds.
            this.TransformSide(
                db,
                pos3.X,
                pos1.Y,
                pos3.X,
                pos0.Y + this.subLineLen,
                offSnap
            );
        }

        protected void MoveElement(
            ElemDB db,
            double fX,
            double fY,
            double tX,
            double tY,
            bool offSnap = false
        )
        {
            // Snapping is suspended only for this move and restored afterwards. Wall-snapped
            // positions must not be pulled back onto the grid.
            if (offSnap)
            {
                Coord.OffSnap();
            }
            // The whole database is translated by the vector (tX - fX, tY - fY).
            db.AllMove(new BasePoint(fX, fY), new BasePoint(tX, tY));
            if (offSnap)
            {
                Coord.OnSnap();
            }
        }

        protected void RotateElement(ElemDB db, double pX, double pY, double angle)
        {
            // Angles are in degrees, the unit that GetAngle and the aspect codes both use.
            db.AllRotate(new BasePoint(pX, pY), angle);
        }

        protected BaseArea MakeMinMaxRect(
            ElemDB db,
            double minX,
            double minY,
            double maxX,
            double maxY
        )
        {
            // Corners are in the order (min,min), (min,max), (max,max), (max,min), which closes a
            // rectangle without crossing.
            BaseArea baseArea = new BaseArea
            {
                PosList =
                {
                    new BasePoint(minX, minY),
                    new BasePoint(minX, maxY),
                    new BasePoint(maxX, maxY),
                    new BasePoint(maxX, minY)
                }
            };
            // PosNum is set from the list count after the four points are added.
            baseArea.PosNum = baseArea.PosList.Count;
            return baseArea;
        }

        /// <summary>
        /// aspectLaspect flips the shape in Y and aspectBulge selects the outline. With aspectBulge
        /// 0, the six points run along the arm and down the leg of width 2*width around the leg
        /// line sX+len1.
        /// </summary>
        protected BaseArea MakeLshapeRect(
            ElemDB db,
            double sX,
            double sY,
            double len1,
            double len2,
            double width,
            double thickness,
            int aspectLaspect,
            int aspectBulge = 0,
            int dataKind = 5
        )
        {
            // dataKind defaults to 5 and is passed to the area's constructor.
            BaseArea baseArea = new BaseArea(dataKind);
            if (aspectBulge == 0)
            {
                // For example, sX 0, sY 0, len1 100, len2 50, width 5 and aspectLaspect 1 give
                // (0,5), (0,-5), (95,-5), (95,-50), (105,-50) and (105,5).
                baseArea.PosList.Add(new BasePoint(sX, sY + width * aspectLaspect));
                baseArea.PosList.Add(new BasePoint(sX, sY - width * aspectLaspect));
                baseArea.PosList.Add(
                    new BasePoint(sX + len1 - width, sY - width * aspectLaspect)
                );
                baseArea.PosList.Add(
                    new BasePoint(sX + len1 - width, sY - len2 * aspectLaspect)
                );
                baseArea.PosList.Add(new BasePoint(sX + len1 + width, sY - len2 * aspectLaspect));
                baseArea.PosList.Add(new BasePoint(sX + len1 + width, sY + width * aspectLaspect));
            }
            else
            {
                // Here thickness and width offset opposite edges, and aspectBulge also multiplies
                // the X offsets. A bulge of -1 therefore mirrors the leg's side as well.
                baseArea.PosList.Add(
                    new BasePoint(sX, sY - thickness * aspectLaspect * aspectBulge)
                );
                // With aspectBulge 1 and aspectLaspect 1, the outline runs from thickness below
                // the start line to width above it.
                baseArea.PosList.Add(new BasePoint(sX, sY + width * aspectLaspect * aspectBulge));
                baseArea.PosList.Add(
                    new BasePoint(sX + len1 + width * aspectBulge, sY + width * aspectLaspect * aspectBulge)
                );
                baseArea.PosList.Add(
                    new BasePoint(sX + len1 + width * aspectBulge, sY - len2 * aspectLaspect)
                );
                baseArea.PosList.Add(
                    new BasePoint(sX + len1 - thickness * aspectBulge, sY - len2 * aspectLaspect)
                );
                baseArea.PosList.Add(
                    new BasePoint(sX + len1 - thickness * aspectBulge, sY - thickness * aspectLaspect * aspectBulge)
                );
            }
            // Both outlines have six points, and PosNum is set from the count.
            baseArea.PosNum = baseArea.PosList.Count;
            return baseArea;
        }

        /// <summary>
        /// Builds the line parallel to origin-sub1 at the mouse's perpendicular distance, then
        /// drops sub1 onto it. The result is the corner square to the base line at sub1.
        /// </summary>
        protected Point GetSub2Point(
            Point org,
            Point sub1,
            Point sub2work
        )
        {
            BaseGeo baseGeo = new BaseGeo();
            // dist is the perpendicular distance from the mouse to the base line, without a sign,
            // and 0 when no perpendicular is found.
            double dist = this.GetVirticalLength(org, sub1, sub2work);
            // The side is judged against the stored sub1Pos and originPos fields, not the org/sub1
            // arguments. A mouse on side -1 puts the parallel line at a negative distance.
            if (this.GetLR(this.sub1Pos, this.originPos, sub2work) == -1)
            {
                // Negating the distance puts the parallel line on the other side of the base line.
                dist *= -1.0;
            }
            Point parallelStart = new Point(0.0, 0.0);
            Point parallelEnd = new Point(0.0, 0.0);
            // The parallel line runs alongside origin to sub1 at that offset.
            this.GetParallelPoint(org, sub1, dist, ref parallelStart, ref parallelEnd);
            // For example, origin (0,0), sub1 (100,0) and mouse (60,40) give the corner (100,40),
            // provided the offset lands on the mouse's side.
            return this.GetVirticalPoint(parallelStart, parallelEnd, sub1);
        }

        protected void GetOriginalBaseAndSubLinrLength(
            Point pos0,
            Point pos1,
            Point pos3
        )
        {
            // Captures the unscaled extents only once. Any non-zero value blocks recapture, so a
            // caller that wants fresh extents must zero all four fields first, as the wall-snap
            // branch of SetActionResult does.
            if (this.baseLineLenOrg == 0.0 && this.baseLineLenMinusOrg == 0.0
                && this.subLineLenOrg == 0.0 && this.subLineLenMinusOrg == 0.0)
            {
                // The lengths are signed offsets from the base point. For example, base (0,0),
                // pos1 (-20,50) and pos3 (80,-10) give baseLineLenOrg 80, baseLineLenMinusOrg -20,
                // subLineLenOrg 50 and subLineLenMinusOrg -10.
                this.baseLineLenOrg = pos3.X - pos0.X;
                // These four values are the divisors and numerators of every proportional scaling
                // in CalcBaseAndSubLinrLength.
                this.baseLineLenMinusOrg = pos1.X - pos0.X;
                this.subLineLenOrg = pos1.Y - pos0.Y;
                this.subLineLenMinusOrg = pos3.Y - pos0.Y;
            }
        }

        protected int SearchNearWall(List<BaseLine> list, DispPoint pos)
        {
            // Distances are measured with BaseGeo.GetLineLen between the point and its near point
            // on each wall.
            BaseGeo baseGeo = new BaseGeo();
            int thickIndex = -1;
            int normalIndex = -1;
            double thickMinLen = double.MaxValue;
            double normalMinLen = double.MaxValue;
            BasePoint nearPoint = new BasePoint(0.0, 0.0);
            for (int i = 0; i < list.Count; i++)
            {
                nearPoint = Coord.GetNearPoint(
                    new BasePoint(list[i].X1, list[i].Y1),
                    new BasePoint(list[i].X2, list[i].Y2),
                    pos
                );
                // Each wall's distance runs from pos to the point Coord.GetNearPoint returns on
                // that wall.
                double lineLen = baseGeo.GetLineLen(pos, nearPoint);
                // Thick and normal walls are tracked separately, and a thick wall wins any tie.
                // For example, a thick wall at 5 and a normal wall at 5 choose the thick one.
                if (DialogManager.WallWidthDialog_WallThickLarge == list[i].LineWidth)
                {
                    // A wall counts as thick when its LineWidth equals the thick value from the
                    // wall width dialog.
                    if (lineLen < thickMinLen)
                    {
                        thickMinLen = lineLen;
                        thickIndex = i;
                    }
                }
                else if (lineLen < normalMinLen)
                {
                    normalMinLen = lineLen;
                    normalIndex = i;
                }
            }
            // With no normal wall, normalIndex stays -1; with no thick wall either, the result is
            // -1.
            int result = normalIndex;
            // The thick candidate is used only if one exists and is no farther away than the
            // nearest normal wall.
            if (thickIndex != -1 && thickMinLen <= normalMinLen)
            {
                // For example, a thick wall at 8 and a normal wall at 5 pick the normal wall.
                result = thickIndex;
            }
            return result;
        }

        /// <summary>
        /// Picks the wall with the smallest perpendicular distance. An empty list returns 0, not
        /// -1.
        /// </summary>
        protected int SearchNearWall2(List<BaseLine> list, DispPoint pos)
        {
            BaseGeo baseGeo = new BaseGeo();
            double minLength = double.MaxValue;
            int result = 0;
            for (int i = 0; i < list.Count; i++)
            {
                // GetVirticalLength returns 0 when no perpendicular can be found, so such a wall
                // would win the comparison.
                double virticalLength = this.GetVirticalLength(
                    new Point(list[i].X1, list[i].Y1),
                    new Point(list[i].X2, list[i].Y2),
                    new Point(pos.X, pos.Y)
                );
                if (virticalLength < minLength)
                {
                    minLength = virticalLength;
                    result = i;
                }
            }
            return result;
        }

        protected void GetWallSnapPoints(
            int wallMode,
            Point orgPos,
            Point subPos,
            ref Point orgPosWall,
            ref Point subPosWall,
            ref double thickness
        )
        {
            // The ones digit is taken before the wall search, so the tens digit, which selects the
            // snap mode, does not affect which walls are found.
            wallMode = this.GetSymbolWallMode(wallMode, 1);
            // Only the ones digit of the wall mode selects which walls are searched. For example,
            // a mode of 23 searches with 3.
            List<BaseLine> wallElementInformation = BaseCommand.mainPageDB.GetWallElementInformation(
                wallMode,
                orgPos.X,
                orgPos.Y
            );
            // SearchNearWall returns -1 when no wall is found, so the indexing below needs at
            // least one wall near the origin.
            int wallIndex = this.SearchNearWall(
                wallElementInformation,
                new DispPoint(subPos.X, subPos.Y)
            );
            // originFoot is the foot of the origin on the chosen wall's line.
            BasePoint originFoot = this.GetVirticalPoint(
                new BasePoint(wallElementInformation[wallIndex].X1, wallElementInformation[wallIndex].Y1),
                new BasePoint(wallElementInformation[wallIndex].X2, wallElementInformation[wallIndex].Y2),
                new DispPoint(orgPos.X, orgPos.Y)
            );
            // The foot's position on the segment decides whether the origin is clamped to a wall
            // end.
            int onLine = this.GetOnLine(
                new Point(wallElementInformation[wallIndex].X1, wallElementInformation[wallIndex].Y1),
                new Point(wallElementInformation[wallIndex].X2, wallElementInformation[wallIndex].Y2),
                new Point(originFoot.X, originFoot.Y)
            );
            // The wall width is converted to units; the mode-3 wall preview uses it as the half
            // depth of its rectangle.
            thickness = Coord.ConvToUnitLength(
                (double)wallElementInformation[wallIndex].WallWidth
            );
            // When a thick wall is hit and the path does not already contain "BIG" in any case,
            // the same-named part is loaded from a Big subfolder. For example, "Door\\A.dat"
            // becomes "Door\\Big\\A.dat". The "BIG" test stops this from repeating on every mouse
            // move.
            if (this.wallBig
                && DialogManager.WallWidthDialog_WallThickLarge
                == wallElementInformation[wallIndex].LineWidth
                && this.datFilePath.ToUpper().IndexOf("BIG") < 0)
            {
                // The Big path is built from the current path's folder and file name with a
                // backslash separator.
                string directoryName = Path.GetDirectoryName(this.datFilePath);
                string fileName = Path.GetFileName(this.datFilePath);
                string bigPath = directoryName + "\\Big\\" + fileName;
                // DatFileLoad replaces EntityDB in place. On success the thick-wall geometry is
                // used from now on, and the next first click reloads the original path.
                if (this.DatFileLoad(bigPath) == 0)
                {
                    // datFilePath now contains Big, so later moves do not try to load it again.
                    this.datFilePath = bigPath;
                }
                else
                {
                    // If the Big variant is missing, the current part is kept and only the status
                    // bar reports the path that was tried.
                    BaseCommand.mainPage.statusTextBlock.Text = "配置部品がありません:" + bigPath;
                }
            }
            // GetOnLine maps the foot of the perpendicular as follows: 0 means inside the wall
            // segment, -1 means beyond the first end, 1 means beyond the second end, and 2 means
            // other. In the end cases the origin clamps to that wall end; on 2 it keeps its
            // previous value.
            switch (onLine)
            {
                // The foot inside the segment becomes the origin.
                case 0:
                {
                    UnitPoint originFootUnit = new UnitPoint(originFoot.X, originFoot.Y);
                    this.originPosWall.X = originFootUnit.X;
                    this.originPosWall.Y = originFootUnit.Y;
                    break;
                }
                // For example, a foot past the first end puts the origin on (X1, Y1), so the part
                // never starts off the wall.
                case -1:
                {
                    UnitPoint wallStartUnit = new UnitPoint(
                        wallElementInformation[wallIndex].X1,
                        wallElementInformation[wallIndex].Y1
                    );
                    orgPosWall.X = wallStartUnit.X;
                    orgPosWall.Y = wallStartUnit.Y;
                    break;
                }
                case 1:
                {
                    UnitPoint wallEndUnit = new UnitPoint(
                        wallElementInformation[wallIndex].X2,
                        wallElementInformation[wallIndex].Y2
                    );
                    orgPosWall.X = wallEndUnit.X;
                    orgPosWall.Y = wallEndUnit.Y;
                    break;
                }
            }
            // The second point is always projected onto the wall line, even past its ends, so the
            // placement direction follows the wall.
            BasePoint subFoot = this.GetVirticalPoint(
                new BasePoint(wallElementInformation[wallIndex].X1, wallElementInformation[wallIndex].Y1),
                new BasePoint(wallElementInformation[wallIndex].X2, wallElementInformation[wallIndex].Y2),
                new DispPoint(subPos.X, subPos.Y)
            );
            // The second point is always the foot on the wall line, so the width and angle follow
            // the wall.
            UnitPoint subFootUnit = new UnitPoint(subFoot.X, subFoot.Y);
            subPosWall.X = subFootUnit.X;
            subPosWall.Y = subFootUnit.Y;
        }

        protected void GetWallSnapPoints2(
            int wallMode,
            Point orgPos,
            Point subPos,
            ref Point orgPosWall,
            ref Point subPosWall,
            ref double thickness
        )
        {
            // Unlike GetWallSnapPoints, the full wall mode is passed here without taking the ones
            // digit, and no clamping to the wall ends is done.
            List<BaseLine> wallElementInformation = BaseCommand.mainPageDB.GetWallElementInformation(
                wallMode,
                orgPos.X,
                orgPos.Y
            );
            // The nearest wall is chosen by perpendicular distance, with no preference for thick
            // walls.
            int wallIndex = this.SearchNearWall2(
                wallElementInformation,
                new DispPoint(subPos.X, subPos.Y)
            );
            // The thickness is read before the feet are computed; like the first version, this
            // needs at least one wall in the list.
            thickness = Coord.ConvToUnitLength(
                (double)wallElementInformation[wallIndex].WallWidth
            );
            BasePoint originFoot = this.GetVirticalPoint(
                new BasePoint(wallElementInformation[wallIndex].X1, wallElementInformation[wallIndex].Y1),
                new BasePoint(wallElementInformation[wallIndex].X2, wallElementInformation[wallIndex].Y2),
                new DispPoint(orgPos.X, orgPos.Y)
            );
            // With no GetOnLine check, the origin's foot may lie beyond the wall's ends.
            UnitPoint originFootUnit = new UnitPoint(originFoot.X, originFoot.Y);
            this.originPosWall.X = originFootUnit.X;
            this.originPosWall.Y = originFootUnit.Y;
            BasePoint subFoot = this.GetVirticalPoint(
                new BasePoint(wallElementInformation[wallIndex].X1, wallElementInformation[wallIndex].Y1),
                new BasePoint(wallElementInformation[wallIndex].X2, wallElementInformation[wallIndex].Y2),
                new DispPoint(subPos.X, subPos.Y)
            );
            UnitPoint subFootUnit = new UnitPoint(subFoot.X, subFoot.Y);
            subPosWall.X = subFootUnit.X;
            subPosWall.Y = subFootUnit.Y;
        }

        /// <summary>
        /// A negative value turns transparency off. It defaults to -1, or 50 through the
        /// twelve-argument constructor.
        /// </summary>
        protected void SetTransParent(ElemDB db)
        {
            if (transparent < 0)
            {
                return;
            }
            // Only top-level elements are walked here; groups recurse through SetTransParentSub.
            for (int i = 0; i < db.AllElem.Count; i++)
            {
                BaseElement baseElement = db.AllElem[i];
                if (baseElement.ElemID == BaseDef.FIG_GROUP)
                {
                    this.SetTransParentSub((BaseGroup)baseElement, transparent);
                }
                else
                {
                    this.SetTransParentDetail(baseElement, transparent);
                }
            }
        }

        /// <summary>
        /// The recursion follows nested groups to any depth.
        /// </summary>
        protected void SetTransParentSub(BaseGroup group, int value)
        {
            for (int i = 0; i < group.primList.Count; i++)
            {
                BaseElement baseElement = group.primList[i];
                if (baseElement.ElemID == BaseDef.FIG_GROUP)
                {
                    this.SetTransParentSub((BaseGroup)baseElement, value);
                }
                else
                {
                    this.SetTransParentDetail(baseElement, value);
                }
            }
        }

        protected void SetTransParentDetail(BaseElement elem, int value)
        {
            // Only areas (ElemID 5) take transparency. The percentage comes from the transparent
            // field, not the value argument.
            if (elem.ElemID == BaseDef.FIG_AREA)
            {
                ((BaseArea)elem).TransParentMode = true;
                ((BaseArea)elem).FilPercentMode = true;
                ((BaseArea)elem).FillPercentValue = (double)transparent;
            }
        }

        protected void SetPorchLineColor(ElemDB db)
        {
            // Only top-level groups are checked. Nested groups and top-level lines are left as
            // they are.
            foreach (BaseElement baseElement in db.AllElem)
            {
                if (baseElement.ElemID == BaseDef.FIG_GROUP)
                {
                    BaseGroup baseGroup = baseElement as BaseGroup;
                    // Contains is a plain substring match on the group name.
                    if (baseGroup.GroupName.Contains("ポーチ"))
                    {
                        // Only direct members of the group are visited.
                        foreach (BaseElement primElem in baseGroup.primList)
                        {
                            if (primElem.ElemID == BaseDef.FIG_LINE)
                            {
                                // Only straight lines inside groups whose name contains ポーチ are
                                // recoloured. The decimal is the fallback when the setting is
                                // absent.
                                primElem.LineColor = (int)XmlInstance.XmlConfig.GetDatumDecimal(
                                    "FLORING",
                                    "LineColor",
                                    new decimal(12829635));
                            }
                        }
                    }
                }
            }
        }

        protected void SetFillColor(ElemDB db)
        {
            // The active colour tab comes from configuration. Its index picks the section name
            // that holds the colours.
            int loadColorTabIndex =
                (int)XmlInstance.XmlColor.GetDatumDecimal("RoomColorTabItem", "SelectTabIndex", decimal.Zero);
            // Section names are read in order from the colour configuration, so the tab index maps
            // to one name by position.
            List<string> sectionNames = new List<string>();
            int itemsCount = XmlInstance.XmlColor.GetItemsCount("RoomColorTabItem", "TabItemSectionName");
            for (int i = 0; i < itemsCount; i++)
            {
                string itemString = XmlInstance.XmlColor.GetItemString("RoomColorTabItem", "TabItemSectionName", i, "");
                sectionNames.Add(itemString);
            }
            // sectionNames must have an entry at the selected index. The colour is read under
            // colorKey with 0 as the fallback.
            int colorref = (int)XmlInstance.XmlColor.GetDatumDecimal(
                sectionNames[loadColorTabIndex], this.colorKey, decimal.Zero);
            int[] fillRgb = new ColorConvert().Colorref2RGB(colorref);
            // Room colour is applied only when both a colour name and a colour key were given. The
            // colour is still looked up when they were not.
            if (this.colorName != "" && this.colorKey != "")
            {
                // Groups recurse through SetFillColorSub; other top-level elements go straight to
                // SetFillColorDetail.
                for (int j = 0; j < db.AllElem.Count; j++)
                {
                    BaseElement baseElement = db.AllElem[j];
                    if (baseElement.ElemID == BaseDef.FIG_GROUP)
                    {
                        this.SetFillColorSub((BaseGroup)baseElement, fillRgb);
                    }
                    else
                    {
                        this.SetFillColorDetail(baseElement, fillRgb);
                    }
                }
            }
            // The wet-area handling below runs only when the selected tab is カラー３.
            if (!(sectionNames[loadColorTabIndex] == "カラー３"))
            {
                // Other tabs keep the room colours set above.
                return;
            }
            string[] wetAreaNames = new string[]
            {
                "浴室",
                "トイレ",
                "洗面・洗濯機",
                "キッチン"
            };
            bool isWetArea = false;
            BaseGroup baseGroup = null;
            // Only the first top-level group's name decides the room type. A part without any
            // group shows an error and keeps the colours set above.
            foreach (BaseElement topElem in db.AllElem)
            {
                // An 'as' cast gives null for elements that are not groups, so the loop finds the
                // first group.
                BaseGroup groupElem = topElem as BaseGroup;
                if (groupElem != null)
                {
                    baseGroup = groupElem;
                    break;
                }
            }
            if (baseGroup == null)
            {
                CalsarixMessageDialog calsarixMessageDialog = new CalsarixMessageDialog(
                    "部品ファイルエラー",
                    MessageBoxButton.OK,
                    MessageBoxImage.Hand,
                    "ＯＫ"
                );
                calsarixMessageDialog.Owner = BaseCommand.mainPage;
                calsarixMessageDialog.ShowDialog();
                return;
            }
            // The group name is read as "type:detail". The type part is matched against the
            // wet-area names, and for kitchens the detail part is checked for カウンター.
            string[] nameParts = baseGroup.GroupName.Split(new char[]
            {
                ':'
            });
            // A name without ':' splits into one part, and the Length check then skips the counter
            // test.
            bool isKitchenCounter = false;
            for (int k = 0; k < wetAreaNames.Length; k++)
            {
                // This is a substring match on the type part, so a type that merely contains トイレ
                // also counts.
                if (nameParts[0].IndexOf(wetAreaNames[k]) >= 0)
                {
                    isWetArea = true;
                    if (wetAreaNames[k] == "キッチン" && nameParts.Length > 1 && nameParts[1].IndexOf("カウンター") >= 0)
                    {
                        isKitchenCounter = true;
                    }
                    break;
                }
            }
            if (!isWetArea)
            {
                return;
            }
            // A part without a colour key falls back to the bathroom colour.
            if (this.colorKey == "")
            {
                // The bathroom colour replaces the default looked up with the empty key.
                colorref = (int)XmlInstance.XmlColor.GetDatumDecimal(
                    sectionNames[loadColorTabIndex], "浴室", decimal.Zero);
                fillRgb = new ColorConvert().Colorref2RGB(colorref);
            }
            // A kitchen counter uses the storage colour instead of the room colour.
            if (isKitchenCounter)
            {
                // The counter check comes after the empty-key fallback, so a counter always ends
                // up with the storage colour.
                colorref = (int)XmlInstance.XmlColor.GetDatumDecimal(
                    sectionNames[loadColorTabIndex], "収納", decimal.Zero);
                fillRgb = new ColorConvert().Colorref2RGB(colorref);
            }
            foreach (string val in wetAreaNames)
            {
                if (val.IndexOf(val) != -1)
                {
                    foreach (BaseElement element in db.GetThisElemToElemList(
                        db.AllElem,
                        true,
                        false,
                        false,
                        false
                    ))
                    {
                        int elemID = element.ElemID;
                        switch (elemID)
                        {
                            // Ellipses store a COLORREF integer, while area-type elements take the
                            // RGB array.
                            case 2:
                                (element as BaseEllipse).FillColor = colorref;
                                // Ellipses get the integer colour, not the RGB array.
                                break;
                            case 5:
                            case 72:
                            case 73:
                                (element as BaseArea).FillColor = fillRgb;
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Recurses through nested groups to any depth with the same RGB array.
        /// </summary>
        protected void SetFillColorSub(BaseGroup group, int[] value)
        {
            for (int i = 0; i < group.primList.Count; i++)
            {
                BaseElement baseElement = group.primList[i];
                if (baseElement.ElemID == BaseDef.FIG_GROUP)
                {
                    this.SetFillColorSub((BaseGroup)baseElement, value);
                }
                else
                {
                    this.SetFillColorDetail(baseElement, value);
                }
            }
        }

        /// <summary>
        /// Only room areas with data kinds 11, 521, 41 or 42 and ellipses with data kinds 11 or 521
        /// are recoloured. The ellipse converts the RGB array back to a COLORREF.
        /// </summary>
        protected void SetFillColorDetail(BaseElement elem, int[] value)
        {
            if (elem.ElemID == BaseDef.FIG_AREA && (elem.DataKind == BaseDef.EL_ROOM || elem.DataKind == BaseDef.EL_DAT_ADDSTRING_RECTAREA1))
            {
                ((BaseArea)elem).FillColor = value;
                return;
            }
            if (elem.ElemID == BaseDef.FIG_AREA && (elem.DataKind == 41 || elem.DataKind == 42))
            {
                ((BaseArea)elem).FillColor = value;
                return;
            }
            // The first three array entries are cast to byte, so values above 255 would wrap.
            if (elem.ElemID == BaseDef.FIG_ELLIPSE && (elem.DataKind == BaseDef.EL_ROOM || elem.DataKind == BaseDef.EL_DAT_ADDSTRING_RECTAREA1))
            {
                ((BaseEllipse)elem).FillColor =
                    new ColorConvert().RGB2ColorRef(
                        (byte)value[0],
                        (byte)value[1],
                        (byte)value[2]
                    );
            }
        }

        protected void ConvElementParam(ElemDB db)
        {
            // Only top-level elements are walked here; groups go through ConvElementParamSub.
            for (int i = 0; i < db.AllElem.Count; i++)
            {
                BaseElement baseElement = db.AllElem[i];
                if (baseElement.ElemID == BaseDef.FIG_GROUP)
                {
                    this.ConvElementParamSub((BaseGroup)baseElement);
                }
                else
                {
                    this.ConvElementParamDetail(baseElement);
                }
            }
        }

        protected void ConvElementParamSub(BaseGroup group)
        {
            // The primitive list is refreshed before the walk, so nested members are visited as
            // current.
            group.GetPrimList(false);
            // Nested groups recurse to any depth.
            for (int i = 0; i < group.primList.Count; i++)
            {
                BaseElement baseElement = group.primList[i];
                if (baseElement.ElemID == BaseDef.FIG_GROUP)
                {
                    this.ConvElementParamSub((BaseGroup)baseElement);
                }
                else
                {
                    this.ConvElementParamDetail(baseElement);
                }
            }
        }

        protected void ConvElementParamDetail(BaseElement elem)
        {
            // Wall lines or polylines become kind 200 with width 1 and DispLevel -1, but only when
            // the command was created with wall = true.
            if (this.convertWall&& (elem.ElemID == BaseDef.FIG_LINE || elem.ElemID == BaseDef.FIG_LINES) && elem.IsWallElement1())
            {
                // A converted element leaves the wall kinds, so the wall checks below treat it as
                // a plain line.
                elem.DataKind = BaseDef.EL_FIG;
                elem.LineWidth = 1;
                elem.DispLevel = -1;
            }
            // Data kinds 21, 22, 25 and 29 keep their stored width and colour. Zero-width elements
            // are never made bold.
            if (elem.DataKind != BaseDef.EL_KWALL && elem.DataKind != BaseDef.EL_SWALL && elem.DataKind != BaseDef.EL_WALL && elem.DataKind != BaseDef.EL_DWALL)
            {
                // Zero-width elements keep width 0.
                if (this.lineBold && elem.LineWidth != 0)
                {
                    elem.LineWidth = PaletteManager.MainPalette_LineBold;
                }
                if (this.lineColor)
                {
                    elem.LineColor = PaletteManager.MainPalette_DefColor_Line;
                }
            }
            // Partition walls get a packed width combining the bold value and the wall thickness.
            if (elem.DataKind == BaseDef.EL_KWALL)
            {
                int val = (int)XmlInstance.XmlConfig.GetDatumDecimal(
                    "WALL",
                    "WallThickTypePartitionWall",
                    decimal.Zero);
                val = 1;
                // The width packs two values. The bold value goes in the high 16 bits and the wall
                // thickness in the low bits; for example, bold 2 and thickness 120 give 131192.
                elem.LineWidth =
                    PaletteManager.MainPalette_LineBold * 65536
                    + DialogManager.GetWallThickVal(val);
            }
        }

        /// <summary>
        /// Walks the whole tree and calls the detail method on groups and on their members. The
        /// detail method is empty in this class.
        /// </summary>
        protected void SetElementParam(ElemDB db)
        {
            for (int i = 0; i < db.AllElem.Count; i++)
            {
                BaseElement baseElement = db.AllElem[i];
                if (baseElement.ElemID == BaseDef.FIG_GROUP)
                {
                    this.SetElementParamSub((BaseGroup)baseElement);
                }
                // Groups get the detail call themselves as well as for their members.
                this.SetElementParamDetail(baseElement);
            }
        }

        protected void SetElementParamSub(BaseGroup group)
        {
            group.GetPrimList(false);
            for (int i = 0; i < group.primList.Count; i++)
            {
                BaseElement baseElement = group.primList[i];
                if (baseElement.ElemID == BaseDef.FIG_GROUP)
                {
                    this.SetElementParamSub((BaseGroup)baseElement);
                }
                this.SetElementParamDetail(baseElement);
            }
        }

        /// <summary>
        /// Empty and not virtual, so derived classes cannot override it.
        /// </summary>
        protected void SetElementParamDetail(BaseElement elem)
        {
        }

        protected void ResetElementParam(ElemDB db)
        {
            for (int i = 0; i < db.AllElem.Count; i++)
            {
                BaseElement baseElement = db.AllElem[i];
                if (baseElement.ElemID == BaseDef.FIG_GROUP)
                {
                    this.ResetElementParamSub((BaseGroup)baseElement);
                }
                this.ResetElementParamDetail(baseElement);
            }
        }

        protected void ResetElementParamSub(BaseGroup group)
        {
            group.GetPrimList(false);
            for (int i = 0; i < group.primList.Count; i++)
            {
                BaseElement baseElement = group.primList[i];
                if (baseElement.ElemID == BaseDef.FIG_GROUP)
                {
                    this.ResetElementParamSub((BaseGroup)baseElement);
                }
                this.ResetElementParamDetail(baseElement);
            }
        }

        /// <summary>
        /// Empty and not virtual, like SetElementParamDetail.
        /// </summary>
        protected void ResetElementParamDetail(BaseElement elem)
        {
        }

        /// <summary>
        /// Converts the library angle to degrees and reverses its direction before normalising. For
        /// example, 90 degrees from GetLineAngle becomes 270.
        /// </summary>
        protected double GetAngle(Point p1, Point p2)
        {
            // GetLineAngle's result is converted from radians to degrees before being reversed.
            BaseGeo baseGeo = new BaseGeo();
            double lineAngle = baseGeo.GetLineAngle(
                new BasePoint(p1.X, p1.Y),
                new BasePoint(p2.X, p2.Y)
            );
            double degrees = baseGeo.GetRadianToDegree(lineAngle);
            double reversedDegrees = 360.0 - degrees;
            // MfNormDeg brings the reversed angle into its normal range; for example, a line at 0
            // degrees gives 360 before normalising.
            return new BaseMath().MfNormDeg(reversedDegrees);
        }

        protected double GetLength(Point p1, Point p2)
        {
            // Wraps Coord.GetLength over BasePoint copies of the two points.
            return Coord.GetLength(new BasePoint(p1.X, p1.Y), new BasePoint(p2.X, p2.Y));
        }

        protected int GetLR(Point lp1, Point lp2, Point p1)
        {
            // Only the codes 1 and -1 pass through unchanged.
            int lineLR = new BaseGeo().GetLineLR2(
                new DispPoint(lp1.X, lp1.Y),
                new DispPoint(lp2.X, lp2.Y),
                new DispPoint(p1.X, p1.Y)
            );
            // Anything other than a clear left/right answer is normalised to 0, so callers can
            // multiply by the result.
            if (lineLR != 1 && lineLR != -1)
            {
                lineLR = 0;
            }
            return lineLR;
        }

        protected int GetOnLine(Point lp1, Point lp2, Point p1)
        {
            int lineLR = new BaseGeo().GetLineLR2(
                new DispPoint(lp1.X, lp1.Y),
                new DispPoint(lp2.X, lp2.Y),
                new DispPoint(p1.X, p1.Y)
            );
            // Remaps GetLineLR2's codes into an on-line test: 0 stays 0 (on the segment), 2
            // becomes -1, 3 becomes 1, and every other value, including left/right, becomes 2.
            switch (lineLR)
            {
                // Left and right both become 2, because for an on-line test they count as off the
                // segment.
                case -1:
                    lineLR = 2;
                    break;
                case 0:
                    break;
                case 1:
                    lineLR = 2;
                    break;
                case 2:
                    lineLR = -1;
                    break;
                case 3:
                    lineLR = 1;
                    break;
                default:
                    lineLR = 2;
                    break;
            }
            return lineLR;
        }

        /// <summary>
        /// Compares the point's distance to each end of the line with a 0.01 tolerance. 0 means
        /// equally far; callers only test for -1 to decide on a mirror.
        /// </summary>
        protected int GetSE(Point lp1, Point lp2, Point p1)
        {
            BaseGeo baseGeo = new BaseGeo();
            // Both distances use the same GetLength wrapper, so the comparison is in plan units.
            double distToLp1 = this.GetLength(lp1, p1);
            double distToLp2 = this.GetLength(lp2, p1);
            return Coord.CompareValue(distToLp1, distToLp2, 0.01);
        }

        protected Point GetRotatePoint(Point p0, Point p1, double ang)
        {
            // The library rotates the point passed by ref about p0 by ang.
            BasePoint basePoint = new BasePoint(p1.X, p1.Y);
            new BaseGeo().GetRotePoint(ref basePoint, new BasePoint(p0.X, p0.Y), ang);
            return new Point(basePoint.X, basePoint.Y);
        }

        /// <summary>
        /// p1 を p0 を中心に 90 度回転した点（p0 で直線 p0-p1 に直交する線上の点）
        /// </summary>
        protected Point GetRotatePoint(Point p0, Point p1)
        {
            // For example, p0 (0,0) and p1 (10,0) give a point 10 away on the perpendicular
            // through p0; which side it lands on depends on GetRotePoint's direction.
            return GetRotatePoint(p0, p1, 90);
        }

        /// <summary>
        /// Gives 0 when no perpendicular exists, so the sub length derived from it collapses to
        /// zero.
        /// </summary>
        protected double GetVirticalLength(
            Point lp1,
            Point lp2,
            Point p1
        )
        {
            BaseGeo baseGeo = new BaseGeo();
            BasePoint foot = new BasePoint(0.0, 0.0);
            double signedDist = 0.0;
            // A non-zero return from GetVerticalLine counts as failure.
            if (baseGeo.GetVerticalLine(
                new BasePoint(lp1.X, lp1.Y),
                new BasePoint(lp2.X, lp2.Y),
                new BasePoint(p1.X, p1.Y),
                ref foot,
                ref signedDist
            ) != 0)
            {
                return 0.0;
            }
            // The length runs from p1 to the foot, so it has no sign; GetSub2Point adds the sign
            // itself.
            return this.GetLength(p1, new Point(foot.X, foot.Y));
        }

        /// <summary>
        /// Returns (-1, -1) when the perpendicular cannot be found. CheckPoint then reads the
        /// result as unset.
        /// </summary>
        protected Point GetVirticalPoint(
            Point lp1,
            Point lp2,
            Point p1
        )
        {
            BaseGeo baseGeo = new BaseGeo();
            BasePoint foot = new BasePoint(0.0, 0.0);
            double signedDist = 0.0;
            // The same failure test as GetVirticalLength.
            if (baseGeo.GetVerticalLine(
                new BasePoint(lp1.X, lp1.Y),
                new BasePoint(lp2.X, lp2.Y),
                new BasePoint(p1.X, p1.Y),
                ref foot,
                ref signedDist
            ) != 0)
            {
                foot.X = -1.0;
                foot.Y = -1.0;
            }
            return new Point(foot.X, foot.Y);
        }

        /// <summary>
        /// Same as the Point overload, but it keeps the library's point types, which the wall snap
        /// code uses.
        /// </summary>
        protected BasePoint GetVirticalPoint(BasePoint lp1, BasePoint lp2, BasePoint p1)
        {
            BaseGeo baseGeo = new BaseGeo();
            BasePoint result = new BasePoint(0.0, 0.0);
            double signedDist = 0.0;
            if (baseGeo.GetVerticalLine(lp1, lp2, p1, ref result, ref signedDist) != 0)
            {
                result.X = -1.0;
                result.Y = -1.0;
            }
            return result;
        }

        protected void GetParallelPoint(
            Point org1,
            Point org2,
            double dist,
            ref Point pos1,
            ref Point pos2
        )
        {
            BaseGeo baseGeo = new BaseGeo();
            BasePoint parallelStart = new BasePoint(0.0, 0.0);
            BasePoint parallelEnd = new BasePoint(0.0, 0.0);
            // Wraps BaseGeo.GetParallelPoint and copies both results into the ref Points.
            baseGeo.GetParallelPoint(
                new BasePoint(org1.X, org1.Y),
                new BasePoint(org2.X, org2.Y),
                dist,
                ref parallelStart,
                ref parallelEnd
            );
            pos1.X = parallelStart.X;
            pos1.Y = parallelStart.Y;
            pos2.X = parallelEnd.X;
            pos2.Y = parallelEnd.Y;
        }

        /// <summary>
        /// Treats (-1, -1) as the "not yet picked" marker used by every point field and by
        /// GetVirticalPoint on failure. A real point with either coordinate equal to -1.0 also
        /// counts as unset, because one matching coordinate is enough.
        /// </summary>
        protected bool CheckPoint(Point pos)
        {
            // For example, (-1, 25) and (30, -1) both count as unset, while (0, 0) counts as set.
            return pos.X != -1.0 && pos.Y != -1.0;
        }
    }
}
