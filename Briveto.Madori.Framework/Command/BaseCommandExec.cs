/*
 * Turns one comma-separated command request into either an immediate action on MainPage or a new
 * BaseCommand object. CreateCommad splits the request into function kind, command name and status.
 * It asks CheckStatus whether the page's current state permits the request, and in magazine mode
 * it also applies a name allow-list. Requests whose kind is "F" run a page method or show a modal
 * dialog at once. Any other kind ends the running command and builds a command object, often
 * recording its palette slot in the static PaletteManager. The method returns the new command, or
 * the command passed in when nothing was created, and callers such as AnalyseCommand.Execute store
 * that result as the page's current command.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Linq;
using Briveto.Madori.Common;
using Briveto.Madori.DB;
using Briveto.Madori.Framework.Command;
using Briveto.Madori.Framework.Dialog;
using System.Reflection;

namespace Briveto.Madori.Framework.Command
{
    /// <summary>コマンド実行クラス</summary>
    public class BaseCommandExec
    {
        /// <summary>ロガー</summary>
        public static readonly log4net.ILog Log4net = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>ステータスをチェックする</summary>
        /// <param name="page">MainPage</param>
        /// <param name="func">命令養成</param>
        /// <param name="status">ステータス名</param>
        /// <param name="CurCommand">カレントコマンド</param>
        /// <returns>チェック結果</returns>
        private bool CheckStatus(MainPage page, string func, string status, BaseCommand CurCommand) {
	        // Buffer statuses succeed as soon as their buffer is non-empty, even while another
	        // command is running.
	        if (status.CompareTo("IsCopyBuffer") == 0 && page.CopyDB.AllElem.Count > 0){ return true; }
            // The undo test counts UndoDB directly, while the copy test counts CopyDB.AllElem. A
            // buffer status whose buffer is empty is not "Always" or "IsElemSelect", so it falls
            // through and always ends as false.
            if (status.CompareTo("IsUndoBuffer") == 0 && page.UndoDB.Count > 0) { return true; }
            // For example, status "IsRedoBuffer" with RedoDB.Count 0 skips this line and is
            // refused by the checks below.
            if (status.CompareTo("IsRedoBuffer") == 0 && page.RedoDB.Count > 0) { return true; }
            // While a command is running, only "F" menu functions with the "Always" status pass.
            // Palette commands and selection-dependent items are refused.
            if (CurCommand != null) {
            // コマンドが実行中
                // 終了可能状態であるならば
                if ( func.CompareTo("F") == 0 && status.CompareTo("Always") == 0) { return true; }
		        // A false result here makes CreateCommad return CurCommand unchanged, so the
		        // running command keeps going. Every status other than the three buffer statuses
		        // stops here while a command runs.
		        return false;
            }
            //何かしら状態判断が必要か
            if (status.CompareTo("Always") == 0) { return true; }
            // This point is reached only when no command is running. "IsElemSelect" with an empty
            // selection, for example SelectElem.Count 0, is refused by the next line.
            if (status.CompareTo("IsElemSelect") == 0 && page.MainDB.SelectElem.Count > 0) { return true; }
            // Any status name not matched above, including an empty status field, is refused.
            return false;
        }

        /// <summary>コマンドを生成する</summary>
        /// <param name="page">MainPage</param>
        /// <param name="cmdData">コマンドデータ</param>
        /// <param name="CurCommand">カレントコマンド</param>
        /// <returns>コマンド</returns>
        public BaseCommand CreateCommad(MainPage page, string cmdData, BaseCommand CurCommand) {
            // Every request is logged before any check, including requests that are refused later.
            // The label is always the fixed text "BaseCommand", and the raw parameter string
            // carries the actual command name.
            Log4net.InfoFormat("CMD_START {0} / CMD_PARAM [{1}]", "BaseCommand", cmdData);
            // created begins as the caller's command. Every refusal path returns it as it is, and
            // only a palette branch that constructs a command replaces it.
            BaseCommand created = CurCommand;

            // Slot 0 is the function kind, slot 1 the command name and slot 2 the status. A
            // request with fewer than three fields throws at these indexes, and help also reads
            // slot 7, so help rows need eight fields. The row that AnalyseCommand.Execute builds
            // in mode 0 has exactly eight.
            string[] cmds = cmdData.Split(',');
            // Help is always treated as an "F" function so it passes the running-command check.
            if (cmds[1] == "BaseCommandHelp") { cmds[0] = "F"; }
            // A failed status check returns the current command unchanged, so the caller keeps its
            // state.
            if (!CheckStatus(page, cmds[0], cmds[2], CurCommand)) { return created; }
            // The magazine-mode filter runs after the status check, so a request must pass both.
            // Even an "Always" menu function such as FuncGroupOn is refused here because it is not
            // in the list.
            if (page.IsMagazineMode()) {
                // In magazine mode this list is an allow-list; any command not named here is
                // refused. Duplicate entries have no effect on the lookup.
                string[] excludeCmdNames = { "FuncRedo", "FuncUndo", "FuncCut", "FuncCopy", "EndCurrentCommand", "FuncSelectElemClear", "FuncNextSelectElem", "WallSelectLockChangeCommand", "FuncDelete", "PichSetting", "FontSettingCommand", "FixdFontSetting", "RoomColorSetting", "infoVersionCommand", "FuncRedo", "FuncUndo", "ReDispCommand", "BaseCommandZoomIn", "BaseCommandZoomOut", "FuncFit", "EndCurrentCommand", "FuncNextSelectElem", "WallSelectLockChangeCommand", "StringSetting", "SelectAllElemCommand", "FuncFileSave", "FuncFileSaveAs", "FuncLibraryOpen", "FuncLibrarySave", "FuncLibrarySaveAs", "FuncFileOpen", "FuncFileNew" };
                // executeFlag true means refuse, and it is cleared only when the name matches an
                // entry in the list.
                Boolean executeFlag = true;
                foreach (string cmd in excludeCmdNames) {
                    // For example, cmds[1] "FuncFit" matches an entry, clears the flag and
                    // continues. "FuncMirrorX" matches nothing, so the flag stays true and the
                    // request is refused below.
                    if (cmd.CompareTo(cmds[1]) == 0) {
                        executeFlag=false;
                        // The search stops at the first match, which is why the repeated names in
                        // the list change nothing.
                        break; 
                    } 
                }
                // タイル工場モードでは無効なコマンドとする
                if (executeFlag) { return created; }
            }

            // Only the exact kind "F" is a menu function. Any other value, including the "C" that
            // palette rows carry, goes to the palette branch.
            if (cmds[0].CompareTo("F") == 0) {
                //メイン
                switch (cmds[1]) {
                    // Menu functions act on the page at once and construct no command object, so
                    // created stays equal to CurCommand through this whole branch.
                    case "FuncRedo":            page.FuncRedo();                                                                                                            break;
                    case "FuncUndo":            page.FuncUndo();                                                                                                            break;
                    case "FuncCut":             page.FuncCut();                                                                                                             break;
                    case "FuncCopy":            page.FuncCopy();                                                                                                            break;
                    case "FuncFileSave":            page.FuncFileSave();                                                                                                            break;
                    case "FuncFileSaveAs":            page.FuncFileSaveAs();                                                                                                            break;
                    case "FuncLibraryOpen":         page.FuncLibraryOpen();                                                                                                         break;
                    case "FuncLibrarySave":         page.FuncLibrarySave();                                                                                                         break;
                    case "FuncLibrarySaveAs":       page.FuncLibrarySaveAs();                                                                                                       break;
                    case "FuncFileOpen":        page.FuncFileOpen();                                                                                                        break;
                    case "FuncFileNew":         page.FuncFileNew();                                                                                                         break;
                    case "FuncNextSelectElem":      page.FuncNextSelectElem();                                                                                                      break;
                    case "FuncSelectElemClear":     page.FuncSelectElemClear();                                                                                                     break;
                    // Toggles the stored wall-select setting. Only a stored value equal to the
                    // WallLockOn text becomes WallLockOff. Any other value, including the ""
                    // default when the entry is missing, becomes WallLockOn.
                    case "WallSelectLockChangeCommand": XmlInstance.XmlConfig.SetDatumString("WALL", "WallSelect", XmlInstance.XmlConfig.GetDatumString("WALL", "WallSelect", "") == CommonDef.WallLockOn.ToString() ? CommonDef.WallLockOff.ToString() : CommonDef.WallLockOn.ToString()); break;
                    case "FuncDelete":          page.FuncDelete(true);                                                                                                      break;
                    case "FuncGroupOn":         page.FuncGroupOn();                                                                                                         break;
                    case "FuncGroupOff":        page.FuncGroupOff();                                                                                                        break;
                    case "FuncMirrorY":         page.FuncMirrorY();                                                                                                         break;
                    case "FuncMirrorX":         page.FuncMirrorX();                                                                                                         break;
                    case "GridSettingCommand":      page.GridSettingCommand();                                                                                                      break;
                    case "WallWidthSetting":        page.WallWidthSetting();                                                                                                        break;    
                    case "FixdFontSetting":         page.FixdFontSetting();                                                                                                             break;
                    case "ReDispCommand":           page.ReDispCommand(true, false, true);                                                                                                                           break;
                    case "EndCurrentCommand":       page.EndCurrentCommand();                                                                                                       break;
                    case "FuncFit":             page.FuncFit(false, false, true);                                                                                                           break;
                    case "ObjectSetting":       page.ObjectSetting();                                                                                                       break;
                    case "StringSetting":       page.StringSetting();                                                                                                       break;
                    case "DispLevelUpCommand":      page.DispLevelUpCommand();                                                                                                      break;
                    case "SelectAllElemCommand":    page.SelectAllElemCommand(true);                                                                                                                 break;
                    case "DispLevelDownCommand":    page.DispLevelDownCommand();                                                                                                    break;
                    // Help arrives here because its kind was forced to "F" earlier. For rows built
                    // by AnalyseCommand.Execute in mode 0, slot 7 holds palette field 21.
                    case "BaseCommandHelp":     page.BaseCommandHelp(cmds[7]);                                                                                              break;
                    // Each settings dialog is owned by the page and shown with ShowDialog, so
                    // CreateCommad waits until the dialog closes before it continues to
                    // Set_WallBond.
                    case "RoomColorSetting":        new SettingDialogRoomColor(page) { Owner = page }.ShowDialog();                                                                 break;
                    case "infoVersionCommand":      new SettingDialogVersion(page) { Owner = page }.ShowDialog();                                                                   break;
                    // The fill-color dialog is handed the main palette's default fill color as its
                    // starting value.
                    case "FillColorSetting":        new SettingDialogFillColor(page, PaletteManager.MainPalette_DefColor_Fill) { Owner = page }.ShowDialog();                       break;
                    case "FloringSetting":          new SettingDialogFloring() { Owner = page }.ShowDialog();                                                                       break;
                    case "StringPlaceTypeSetting":  new SettingDialogStringPlaceType(page) { Owner = page }.ShowDialog();                                                           break;
                    case "TraceSetting":            new SettingDialogTrace(page) { Owner = page }.ShowDialog();                                                                     break;
                    case "PrintSetting":            new SettingDialogPrint(page) { Owner = page }.ShowDialog();                                                                     break;
                    case "OperationSetting":        new SettingDialogOperation(page) { Owner = page }.ShowDialog();                                                                 break;
                    case "SystemValueSetting":      new SettingDialogSystemValue(page) { Owner = page }.ShowDialog();                                                               break;
                    case "SystemPathSetting":       new SettingDialogSystemPath(page) { Owner = page }.ShowDialog();                                                                break;
                    case "ShareSetting":            new SettingDialogShare(page) { Owner = page }.ShowDialog();                                                                     break;
                    case "FavoriteSetting":         new SettingDialogFavorite(page) { Owner = page }.ShowDialog();                                                                  break;
                    case "ClipAreaImageSave":       page.ClipAreaImageSave();                                                                                                       break;
                    // 選択要素のプロパティ
                    case "PropertyShape":           new PropertyShape(page, page.MainDB.SelectElem) { Owner = page }.ShowDialog();                                                  break;
                    case "PropertyString":          new PropertyString(page, page.MainDB.SelectElem) { Owner = page }.ShowDialog();                                                 break;
                    case "PropertyElementInfo":     new PropertyElementInfo(page, page.MainDB.SelectElem) { Owner = page }.ShowDialog();                                            break;
                    case "PropertyWallColor":       new PropertyWallColor(page, page.MainDB.SelectElem) { Owner = page }.ShowDialog();                                              break;
                    case "PropertyWallWidth":       new PropertyWallWidth(page, page.MainDB.SelectElem) { Owner = page }.ShowDialog();                                              break;
                    case "PropertyPorchColor":      new PropertyPorchColor(page, page.MainDB.SelectElem) { Owner = page }.ShowDialog();                                             break;
                    case "PropertyHachingColor":    new PropertyHachingColor(page, page.MainDB.SelectElem) { Owner = page }.ShowDialog();                                           break;
                    case "PropertyHachingPattern":  new PropertyHachingPattern(page, page.MainDB.SelectElem) { Owner = page }.ShowDialog();                                         break;
                    case "PropertyHachingPitch":    new PropertyHachingPitch(page, page.MainDB.SelectElem) { Owner = page }.ShowDialog();                                           break;
                    // An unrecognized menu name only writes a debug trace. The request still
                    // reaches Set_WallBond and returns CurCommand.
                    default:                    Debug.WriteLine("※未対応メニュー(" + cmds[0] + ":" + cmds[1] + ")");                                                       break;
                }
            }else{
                // A palette command ends the running command before the new one is created. Help
                // is excluded so it can be shown without ending the current command.
                if( cmds[1] != "BaseCommandHelp" ){
                    // This branch runs with a command still active only for the buffer statuses,
                    // such as a paste row marked "IsCopyBuffer". For every other status,
                    // CheckStatus already required CurCommand to be null. The running command is
                    // ended even when the switch below creates nothing, for example for an unknown
                    // name.
                    page.EndCurrentCommand();
                }
                //パレット
                switch (cmds[1]) {
                    // The two paste names share BaseCommandPaste and differ only in the boolean
                    // flag passed to it: false for BaseCommandPaste and true for
                    // BaseCommandPaste2.
                    case "BaseCommandPaste":
                        created = new BaseCommandPaste(page, false);
                        break;
                    case "BaseCommandPaste2":
                        created = new BaseCommandPaste(page, true);
                        break;
                    case "BaseCommandDragRotateAngle":
                        created = new BaseCommandDragRotateAngle(page);
                        break;
                    case "BaseCommandRotateAngle":
                        created = new BaseCommandRotateAngle(page);
                        break;
                    case "BaseCommandEditString":
                        // elem starts as null on each call, so a request with no selected string
                        // leaves created as it was.
                        BaseElement elem = null;
                        // Only the first selected BaseString is edited. If no string is selected,
                        // no new command is created and the current one stays.
                        for (int check = 0; check < page.MainDB.SelectElem.Count; check++) { if (page.MainDB.SelectElem[check].ElemID == BaseDef.FIG_STRING) { elem = page.MainDB.SelectElem[check]; break; } }
                        if (elem != null) { created = new BaseCommandEditString(page, elem); }
                        break;
                    case "BaseCommandDoor3":
                        //随意开关处理
                        if(cmds.Count() < 8){
                            // Rows shorter than eight fields get fixed element names. Longer rows
                            // take slots 3 to 5 as names and pass slot 6 through MakeAddString,
                            // which picks a single language variant.
                            created = new BaseCommandDoor3(page, "BaseCommandDoor3", "バ・玄", "カラー", "玄関", "玄/Ent.", "玄関6(フリー)");
                        }else{
                            // Slot 7 holds the row's availability (palette field 21), not a name, so
                            // the element names are those of the short rows.
                            created = new BaseCommandDoor3(page, "BaseCommandDoor3", cmds[3], cmds[4], cmds[5], AnalyseCommand.MakeAddString(cmds[6]), "玄関6(フリー)");
                        }
                        break;
                    case "BaseCommandUpDownSymbol1":
                        // The name passed to the constructor is "BaseCommandUpDownSymbol1S", not
                        // the case label.
                        created = new BaseCommandUpDownSymbol1(page, "BaseCommandUpDownSymbol1S");
                        break;
                    case "BaseCommandUpDownSymbol2":
                        created = new BaseCommandUpDownSymbol2(page);
                        break;
                    case "BaseCommandLoft2":
                        created = new BaseCommandLoft2(page, "BaseCommandLoft2");
                        break;
                    case "BaseCommandLoft3":
                        created = new BaseCommandLoft3(page, "BaseCommandLoft3");
                        break;
                    case "BaseCommandHangarPipe1":
                        // Pipe tools 1 and 2 pass 2 to their constructors, while 3 and 4 pass 0.
                        // Tools 1 and 3 use the single-line class, and 2 and 4 use the multi-line
                        // class.
                        created = new BaseCommandHangarPipeLine(page, "BaseCommandHangarPipe1",2);
                        break;
                    case "BaseCommandHangarPipe2":
                        created = new BaseCommandHangarPipeLines(page,2);
                        break;
                    case "BaseCommandHangarPipe3":
                        // Same single-line class as BaseCommandHangarPipe1, with 0 in place of 2.
                        created = new BaseCommandHangarPipeLine(page, "BaseCommandHangarPipe3", 0);
                        break;
                    case "BaseCommandHangarPipe4":
                        created = new BaseCommandHangarPipeLines(page, 0);
                        break;
                    case "BaseCommandBalcony":
                        //随意开关处理
                        if(cmds.Count() < 8){
                            // Short rows get fixed names. Eight-field rows use MakeSelectString on
                            // slot 6, which returns an array of "|"-separated choices, unlike the
                            // single string Door3 receives.
                            created = new BaseCommandBalcony(page, "BaseCommandBalcony", "収納１", "カラー", "ベランダ", "バルコニー");
                        }else{
                            created = new BaseCommandBalcony(page, "BaseCommandBalcony", cmds[3], cmds[4], cmds[5], AnalyseCommand.MakeSelectString(cmds[6]), "バルコニー");
                        }
                        break;
                    case "BaseCommandTerrace":
                        //随意开关处理
                        if(cmds.Count() < 8){
                            // This default branch uses a constructor overload without the command
                            // name string.
                            created = new BaseCommandTerrace(page, "収納１", "カラー", "ベランダ", "テラス", "テラス");
                        }else{
                            // Terrace follows the same rule as Balcony: slots 3 to 5 are names,
                            // and slot 6 becomes a choice array through MakeSelectString.
                            created = new BaseCommandTerrace(page, "BaseCommandTerrace", cmds[3], cmds[4], cmds[5], AnalyseCommand.MakeSelectString(cmds[6]), "テラス");
                        }
                        break;
                    case "BaseCommandZoomIn":
                        // The palette button named ZoomIn builds the BaseCommandZoomIn2 class, and
                        // ZoomOut likewise builds BaseCommandZoomOut2.
                        created = new BaseCommandZoomIn2(page);
                        // Records the palette slot of the chosen tool so the palette can show it
                        // as selected.
                        PaletteManager.MainPaletteCmdNo = (int)CommandPositionIndex.ZoomIn;
                        break;
                    case "BaseCommandZoomOut":
                        created = new BaseCommandZoomOut2(page);
                        PaletteManager.MainPaletteCmdNo = (int)CommandPositionIndex.ZoomOut;
                        break;
                    case "BaseCommandFillColorChange":
                        created = new BaseCommandFillColorChange(page);
                        // Zoom, fill-color change, dimension and land record their slot on the
                        // main palette through MainPaletteCmdNo. The wall and room tools below
                        // record theirs on RoomPalette.CmdNo.
                        PaletteManager.MainPaletteCmdNo = (int)CommandPositionIndex.FillColorChange;
                        break;
                    case "BaseCommandFixdFont":
                    case "BaseCommandFixdFont2":
                        // 定型文の行：文字列(cmds[6])と書式(cmds[3])を DragInfo で渡す。2 は数値入力の定型文
                        DragInfo.GetInstance.DragString = cmds[6];
                        DragInfo.GetInstance.FontTypeString = cmds[3];
                        // All three DragInfo fields are written on every request. As a result, an
                        // IsNumInput of true left by an earlier FixdFont2 does not carry into a
                        // plain FixdFont.
                        DragInfo.GetInstance.IsNumInput = cmds[1] == "BaseCommandFixdFont2";
                        created = new BaseCommandFixdFont(page);
                        break;
                    // Free font records no palette slot, so this method leaves both palette slot
                    // values as they were.
                    case "BaseCommandFreeFont":      created = new BaseCommandFreeFont(page);                                                              break;
                    case "BaseCommandDimension":
                        created = new BaseCommandDimension(page);
                        PaletteManager.MainPaletteCmdNo = (int)CommandPositionIndex.Dimension;
                        break;
                    case "BaseCommandLand":
                        created = new BaseCommandLand(page);
                        PaletteManager.MainPaletteCmdNo = (int)CommandPositionIndex.Land;
                        break;
                    case "BaseCommandWallRect1":
                        // The numbered wall-rectangle names all build BaseCommandWallRect and
                        // differ only in the CommandType they pass. The slot mapping is not in
                        // name order: Rect4 records SquareRect2, while Rect5 records SquareRect.
                        created = new BaseCommandWallRect(page, CommandType.BaseCommandWallRect, (int)ToolMode.Normal);
                        PaletteManager.RoomPalette.CmdNo = (int)CommandPositionIndex.WallRect;
                        break;
                    case "BaseCommandWallRect2":
                        // BaseCommandWallRect2 records the WallPara slot, and BaseCommandWallRect3
                        // records WallEchi.
                        created = new BaseCommandWallRect(page, CommandType.BaseCommandWallRect2, (int)ToolMode.Normal);
                        PaletteManager.RoomPalette.CmdNo = (int)CommandPositionIndex.WallPara;
                        break;
                    case "BaseCommandWallRect3":
                        created = new BaseCommandWallRect(page, CommandType.BaseCommandWallRect3, (int)ToolMode.Normal);
                        PaletteManager.RoomPalette.CmdNo = (int)CommandPositionIndex.WallEchi;
                        break;
                    // The wall-area variants mirror the wall rectangles. Area2 maps to WallPara2,
                    // Area3 to WallEchi2, Area4 to SquareArea2 and Area5 to SquareArea.
                    case "BaseCommandWallArea1":     
                        created = new BaseCommandWallArea(page, CommandType.BaseCommandWallArea, (int)ToolMode.Normal);
                        PaletteManager.RoomPalette.CmdNo = (int)CommandPositionIndex.WallArea;
                        break;
                    case "BaseCommandWallArea2":     
                        created = new BaseCommandWallArea(page, CommandType.BaseCommandWallArea2, (int)ToolMode.Normal);
                        PaletteManager.RoomPalette.CmdNo = (int)CommandPositionIndex.WallPara2;
                        break;
                    case "BaseCommandWallArea3":     
                        created = new BaseCommandWallArea(page, CommandType.BaseCommandWallArea3, (int)ToolMode.Normal);
                        PaletteManager.RoomPalette.CmdNo = (int)CommandPositionIndex.WallEchi2;
                        break;
                    // Rect4 sits between the area cases but follows the same pattern as the other
                    // rectangle variants.
                    case "BaseCommandWallRect4":
                        created = new BaseCommandWallRect(page, CommandType.BaseCommandWallRect4, (int)ToolMode.Normal);
                        PaletteManager.RoomPalette.CmdNo = (int)CommandPositionIndex.SquareRect2;
                        break;
                    case "BaseCommandWallArea4":     
                        created = new BaseCommandWallArea(page, CommandType.BaseCommandWallArea4, (int)ToolMode.Normal);
                        PaletteManager.RoomPalette.CmdNo = (int)CommandPositionIndex.SquareArea2;
                        break;
                    // The line, multi-line and arc wall tools are each built with ToolMode.Normal
                    // and record their own room-palette slot.
                    case "BaseCommandWallLine":		
                        created = new BaseCommandWallLine(page, (int)ToolMode.Normal);
                        PaletteManager.RoomPalette.CmdNo = (int)CommandPositionIndex.WallLine;
                        break;
                    case "BaseCommandWallLines":	
                        created = new BaseCommandWallLines(page, (int)ToolMode.Normal);
                        PaletteManager.RoomPalette.CmdNo = (int)CommandPositionIndex.WallLines;
                        break;
                    case "BaseCommandWallArc":		
                        created = new BaseCommandWallArc(page, (int)ToolMode.Normal);
                        PaletteManager.RoomPalette.CmdNo = (int)CommandPositionIndex.WallArc;
                        break;
                    case "BaseCommandHangingWall":   
                        created = new BaseCommandHangingWall(page);
                        PaletteManager.RoomPalette.CmdNo = (int)CommandPositionIndex.OverheadWall;
                        break;
                    case "BaseCommandWallCut":		 
                        created = new BaseCommandWallCut(page);
                        PaletteManager.RoomPalette.CmdNo = (int)CommandPositionIndex.WallCut;
                        break;
                    case "BaseCommandWallBond":		 
                        created = new BaseCommandWallBond(page);
                        PaletteManager.RoomPalette.CmdNo = (int)CommandPositionIndex.WallBond;
                        break;
                    // Pole, cylinder and prism record the room-palette slots Rect, Cylinder and
                    // Polygon.
                    case "BaseCommandSquarePole":    
                        created = new BaseCommandSquarePole(page, (int)ToolMode.Normal);
                        PaletteManager.RoomPalette.CmdNo = (int)CommandPositionIndex.Rect;
                        break;
                    case "BaseCommandCylinder":      
                        created = new BaseCommandCylinder(page, (int)ToolMode.Normal);
                        PaletteManager.RoomPalette.CmdNo = (int)CommandPositionIndex.Cylinder;
                        break;
                    case "BaseCommandPrism":         
                        created = new BaseCommandPrism(page, (int)ToolMode.Normal);
                        PaletteManager.RoomPalette.CmdNo = (int)CommandPositionIndex.Polygon;
                        break;
                    // The two hatching tools take only the page and record the HatchRect and
                    // HatchPolygon slots.
                    case "BaseCommandRectHatching":  
                        created = new BaseCommandRectHatching(page);
                        PaletteManager.RoomPalette.CmdNo = (int)CommandPositionIndex.HatchRect;
                        break;
                    case "BaseCommandAreaHatching":  
                        created = new BaseCommandAreaHatching(page);
                        PaletteManager.RoomPalette.CmdNo = (int)CommandPositionIndex.HatchPolygon;
                        break;
                    case "BaseCommandWallRect5":
                        created = new BaseCommandWallRect(page, CommandType.BaseCommandWallRect5, (int)ToolMode.Normal);
                        PaletteManager.RoomPalette.CmdNo = (int)CommandPositionIndex.SquareRect;
                        break;
                    case "BaseCommandWallArea5":
                        created = new BaseCommandWallArea(page, CommandType.BaseCommandWallArea5, (int)ToolMode.Normal);
                        PaletteManager.RoomPalette.CmdNo = (int)CommandPositionIndex.SquareArea;
                        break;
                    // From here on, the cases construct a command but set neither palette slot, so
                    // the previously recorded slot values stay as they were.
                    case "BaseCommandRoomTransform": created = new BaseCommandRoomTransform(page); break;
                    case "BaseCommandConcreteMark": created = new BaseCommandConcreteMark(page); break;
                    // The line tools pass either their own name or the number 2 to their
                    // constructors; the line-arrow variants pass 2.
                    case "BaseCommandLine": created = new BaseCommandLine(page, "BaseCommandLine"); break;
                    case "BaseCommandLines": created = new BaseCommandLines(page, "BaseCommandLines"); break;
                    case "BaseCommandLineArrow": created = new BaseCommandLineArrow(page, 2); break;
                    case "BaseCommandLinesArrow": created = new BaseCommandLinesArrow(page, "BaseCommandLinesArrow", 2); break;
                    case "BaseCommandCircle": created = new BaseCommandCircle(page); break;
                    case "BaseCommandArc": created = new BaseCommandArc(page); break;
                    case "BaseCommandArcExplode": created = new BaseCommandArcExplode(page); break;
                    case "BaseCommandArea": created = new BaseCommandArea(page, "BaseCommandArea"); break;
                    case "BaseCommandRectArea": created = new BaseCommandRectArea(page, "BaseCommandRectArea"); break;
                    case "BaseCommandTrack": created = new BaseCommandTrack(page); break;
                    case "BaseCommandCorner": created = new BaseCommandCorner(page); break;
                    case "BaseCommandCrossJoin": created = new BaseCommandCrossJoin(page); break;
                    case "BaseCommandCrossJoin2": created = new BaseCommandCrossJoin2(page); break;
                    case "BaseCommandElemJoin": created = new BaseCommandElemJoin(page); break;
                    case "BaseCommandElemJoin2": created = new BaseCommandElemJoin2(page); break;
                    case "BaseCommandAutoTrace": created = new BaseCommandAutoTrace(page); break;
                    case "BaseCommandGeo2DTest1": created = new BaseCommandGeo2DTest1(page); break;
                    case "BaseCommandGeo2DTest2": created = new BaseCommandGeo2DTest2(page); break;
                    case "BaseCommandGeometryClip": created = new BaseCommandGeometryClip(page); break;
                    case "BaseCommandLoft1": created = new BaseCommandLoft1(page); break;
                    case "BaseCommandRoomTransform2": created = new BaseCommandRoomTransform2(page); break;
                    // This wall tool is built with CommandType.ID_WALLRECT_PS and, unlike the
                    // other wall tools, records no room-palette slot.
                    case "BaseCommandWallRectPsMb": created = new BaseCommandWallRectPsMb(page, CommandType.ID_WALLRECT_PS, (int)ToolMode.Normal); break;
                    case "BaseCommandClipBordImagePaste": created = new BaseCommandClipBordImagePaste(page); break;
                    case "BaseCommandBackgroundImageLoad": created = new BaseCommandBackgroundImageLoad(page); break;
                    case "BaseCommandBackImageMove": created = new BaseCommandBackImageMove(page); break;
                    // The unnumbered resize command passes 2, while the numbered resize variants
                    // take only the page.
                    case "BaseCommandBackGroundImageResize": created = new BaseCommandBackGroundImageResize(page, 2); break;
                    case "BaseCommandBackGroundImageResize1": created = new BaseCommandBackGroundImageResize1(page); break;
                    case "BaseCommandBackGroundImageResize2": created = new BaseCommandBackGroundImageResize2(page); break;
                    case "BaseCommandRotateBackImage": created = new BaseCommandRotateBackImage(page); break;
                    case "BaseCommandBaskgroundImageRelease": created = new BaseCommandBaskgroundImageRelease(page); break;
                    case "BaseCommandTraceMove": created = new BaseCommandTraceMove(page); break;
                    case "BaseCommandTraceResize": created = new BaseCommandTraceResize(page); break;
                    case "BaseCommandHelp":     page.BaseCommandHelp(cmds[7]);                                              break;
                    // An unknown palette name creates nothing. created stays as CurCommand, even
                    // though that command was already ended above.
                    default: break;
                }
            }
            // Runs for every request that passes the status and mode checks, whether or not a
            // command was created.
            page.Set_WallBond(true);
            // The result is either the newly built command or the reference that was passed in.
            // AnalyseCommand.Execute assigns it straight to mainPage.CurrentCommand.
            return created;
        }
    }
}
