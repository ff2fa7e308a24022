/*
 * Turns one comma-separated palette command definition into the drawing command that becomes the
 * main page's current command. Execute splits the definition and reads field 0 as a display mode.
 * Mode 0 hands a rebuilt "C,..." string to BaseCommandExec. Mode 1 resolves a DAT folder from the
 * palette and symbol fields, then picks a BaseCommandDat subclass by the logic type in field 7.
 * The static helpers fill in default logic types, pitch line types and language-specific text.
 * MakeSelectString and MakeAddString read the static mainPage field, so an instance must have been
 * built with the two-argument constructor before they are called.
 */
using Briveto.Lib.XmlProfile;
using Briveto.Madori.Common;
using Briveto.Madori.DB;
using Briveto.Madori.Framework.Dialog;
using System.Collections.Generic;
using System.Windows;
using System.Linq;
using System.IO;

namespace Briveto.Madori.Framework.Command
{
    /// <summary>コマンドを解析する</summary>
    public class AnalyseCommand
    {
        #region フィールド

        /// <summary>MainPage インスタンス</summary>
        private static MainPage mainPage;

        /// <summary>パレット情報</summary>
        private PaletteStruct paletteInfo;

        #endregion フィールド

        #region コンストラクタ

        /// <summary>コンストラクタ</summary>
        public AnalyseCommand()
        {
        }

        /// <summary>コンストラクタ</summary>
        /// <param name="_mainPage">MainPage インスタンス</param>
        /// <param name="_paletteInfo">パレット情報</param>
        public AnalyseCommand(MainPage _mainPage, PaletteStruct _paletteInfo)
            : this()
        {
            // The page is stored in a static field, so the most recently constructed instance
            // decides which page every static helper reads, including on other instances.
            mainPage = _mainPage;
            paletteInfo = _paletteInfo;
        }

        #endregion コンストラクタ

        #region 公開メソッド

        /// <summary>コマンドを実行する</summary>
        /// <param name="commandParameterStrings">コマンドパラメタ配列文字列</param>
        public void Execute(string commandParameterStrings)
        {
            // Indices below are positional within this split array; a definition with fewer fields
            // than an index used by the chosen branch throws IndexOutOfRangeException, and
            // malformed numeric or boolean fields throw from int.Parse or bool.Parse.
            string[] commandParameterString = commandParameterStrings.Split(',');
            int dispMode = int.Parse(commandParameterString[0]);

            // Display modes other than 0 and 1 fall through the switch and leave the current
            // command unchanged.
            switch (dispMode)
            {
                case 0:
                    // Rebuilds a shorter definition tagged "C" from fields 6, 21, 11, 12, 13, 16
                    // and 21 again, in that order, for BaseCommandExec to parse.
                    string work = string.Format("{0},{1},{2},{3},{4},{5},{6},{7}", "C", commandParameterString[6], commandParameterString[21], commandParameterString[11], commandParameterString[12], commandParameterString[13], commandParameterString[16], commandParameterString[21]);
                    // The previous current command is passed in, so CreateCommad can use it when
                    // building the replacement.
                    mainPage.CurrentCommand = new BaseCommandExec().CreateCommad(mainPage, work, mainPage.CurrentCommand);
                    break;
                case 1:
                    // Field 3 is the palette name and field 6 the symbol name; the resulting
                    // folder path is shared by every logic-type branch below.
                    string datFilePath = MakeDatPath(commandParameterString[3], commandParameterString[6]);
                    string logicType = commandParameterString[7];
                    switch (logicType)
                    {
                        case "OrielWindow":
                            // The overload is chosen by field count: 22 fields use the base
                            // arguments, 23 add field 22 as an int, and 24 also add field 23 as a
                            // bool. Any other count creates no command.
                            if (commandParameterString.Length == 22) { mainPage.CurrentCommand = new BaseCommandDatOrielWindow(mainPage, commandParameterString[4], datFilePath, int.Parse(commandParameterString[8]), bool.Parse(commandParameterString[9]), bool.Parse(commandParameterString[10]), commandParameterString[11], commandParameterString[12], commandParameterString[13], bool.Parse(commandParameterString[14]), bool.Parse(commandParameterString[15])); }
                            else if (commandParameterString.Length == 23) { mainPage.CurrentCommand = new BaseCommandDatOrielWindow(mainPage, commandParameterString[4], datFilePath, int.Parse(commandParameterString[8]), bool.Parse(commandParameterString[9]), bool.Parse(commandParameterString[10]), commandParameterString[11], commandParameterString[12], commandParameterString[13], bool.Parse(commandParameterString[14]), bool.Parse(commandParameterString[15]), int.Parse(commandParameterString[22])); }
                            else if (commandParameterString.Length == 24) { mainPage.CurrentCommand = new BaseCommandDatOrielWindow(mainPage, commandParameterString[4], datFilePath, int.Parse(commandParameterString[8]), bool.Parse(commandParameterString[9]), bool.Parse(commandParameterString[10]), commandParameterString[11], commandParameterString[12], commandParameterString[13], bool.Parse(commandParameterString[14]), bool.Parse(commandParameterString[15]), int.Parse(commandParameterString[22]), bool.Parse(commandParameterString[23])); }
                            break;
                        case "FixedPitch":
                            // Field 18 is the pitch line type, and field 19 is a drawing-parameter
                            // key whose value is read as the pitch width.
                            mainPage.CurrentCommand = new BaseCommandDatFixedPitch(mainPage, commandParameterString[4], datFilePath, int.Parse(commandParameterString[8]), bool.Parse(commandParameterString[9]), bool.Parse(commandParameterString[10]), commandParameterString[11], commandParameterString[12], commandParameterString[13], bool.Parse(commandParameterString[14]), bool.Parse(commandParameterString[15]), int.Parse(commandParameterString[18]), GetDrawingParameter(commandParameterString[19]));
                            break;
                        case "AddSelectString":
                            // Field 16 holds the selectable texts, which MakeSelectString splits
                            // on '|', and field 18 is the language mode, which may be overridden
                            // by configuration.
                            mainPage.CurrentCommand = new BaseCommandDatAddSelectString(mainPage, commandParameterString[4], datFilePath, int.Parse(commandParameterString[8]), bool.Parse(commandParameterString[9]), bool.Parse(commandParameterString[10]), commandParameterString[11], commandParameterString[12], commandParameterString[13], bool.Parse(commandParameterString[14]), bool.Parse(commandParameterString[15]), MakeSelectString(commandParameterString[16]), MakeAddStringLanguage(int.Parse(commandParameterString[18]), datFilePath));
                            break;
                        case "AddFixString":
                            // Unlike the AddSelectString branch, the text is kept as one string,
                            // and fields 17 and 21 are passed as extra integers.
                            mainPage.CurrentCommand = new BaseCommandDatAddFixString(mainPage, commandParameterString[4], datFilePath, int.Parse(commandParameterString[8]), bool.Parse(commandParameterString[9]), bool.Parse(commandParameterString[10]), commandParameterString[11], commandParameterString[12], commandParameterString[13], bool.Parse(commandParameterString[14]), bool.Parse(commandParameterString[15]), MakeAddString(commandParameterString[16]), MakeAddStringLanguage(int.Parse(commandParameterString[18]), datFilePath), int.Parse(commandParameterString[17]), int.Parse(commandParameterString[21]));
                            break;
                        case "AddFixStringEntrance":
                            mainPage.CurrentCommand = new BaseCommandDatAddFixStringEntrance(mainPage, commandParameterString[4], datFilePath, int.Parse(commandParameterString[8]), bool.Parse(commandParameterString[9]), bool.Parse(commandParameterString[10]), commandParameterString[11], commandParameterString[12], commandParameterString[13], bool.Parse(commandParameterString[14]), bool.Parse(commandParameterString[15]), MakeAddString(commandParameterString[16]), MakeAddStringLanguage(int.Parse(commandParameterString[18]), datFilePath), int.Parse(commandParameterString[17]), int.Parse(commandParameterString[21]));
                            break;
                        case "AddFixStringEx":
                            // This branch and AddFloring pass field 18 straight through as an int,
                            // without the configuration override in MakeAddStringLanguage.
                            mainPage.CurrentCommand = new BaseCommandDatAddFixStringEx(mainPage, commandParameterString[4], datFilePath, int.Parse(commandParameterString[8]), bool.Parse(commandParameterString[9]), bool.Parse(commandParameterString[10]), commandParameterString[11], commandParameterString[12], commandParameterString[13], bool.Parse(commandParameterString[14]), bool.Parse(commandParameterString[15]), MakeAddString(commandParameterString[16]), int.Parse(commandParameterString[18]));
                            break;
                        case "AddFloring":
                            mainPage.CurrentCommand = new BaseCommandDatAddFloring(mainPage, commandParameterString[4], datFilePath, int.Parse(commandParameterString[8]), bool.Parse(commandParameterString[9]), bool.Parse(commandParameterString[10]), commandParameterString[11], commandParameterString[12], commandParameterString[13], bool.Parse(commandParameterString[14]), bool.Parse(commandParameterString[15]), MakeAddString(commandParameterString[16]), int.Parse(commandParameterString[18]));
                            break;
                        case "DatDirectionSign":
                            // Finds existing elements of kind EL_HOUI; if there are none, the new
                            // direction-sign command is created with no prompt.
                            List<BaseElement> dirList = mainPage.MainDB.GetElemToDataKind(BaseDef.EL_HOUI, false, false, false);
                            if (dirList.Count > 0)
                            {
                                CalsarixMessageDialog icmDlg = new CalsarixMessageDialog("既に方位記号が存在します。\n削除して再入力しますか？", MessageBoxButton.OKCancel, MessageBoxImage.Question, "作図画面に戻る,ＯＫ") { Owner = mainPage };
                                icmDlg.ShowDialog();

                                // Deletion happens only when the dialog closes with DialogResult
                                // true and GetDlgResult reports Cancel; every other outcome
                                // returns without creating a command.
                                if (icmDlg.DialogResult == true && icmDlg.GetDlgResult() == MessageBoxResult.Cancel)
                                {
                                    List<BaseElement> DelList = new List<BaseElement>();

                                    // Each existing element is mapped to its parent, and the
                                    // parents are collected without duplicates, so several
                                    // elements sharing one parent cause only one DelElem call.
                                    foreach (BaseElement work1 in dirList)
                                    {
                                        BaseElement Parent = mainPage.MainDB.GetParentElem(work1);
                                        if (!DelList.Contains(Parent)) { DelList.Add(Parent); }
                                    }

                                    foreach (BaseElement work2 in DelList)
                                    {
                                        mainPage.MainDB.DelElem(work2);
                                    }
                                }
                                else { return; }
                            }
                            // The direction-sign command ignores the definition's name and option
                            // fields and uses fixed values instead.
                            mainPage.CurrentCommand = new BaseCommandDatDirectionSign(mainPage, "方位記号", datFilePath, 1, false, true, "", "", "", false, true);
                            break;
                        default:
                            // Logic types not named above, including an empty one, get a plain
                            // BaseCommandDat, using the same 22/23/24 field-count overload rule as
                            // OrielWindow.
                            if (commandParameterString.Length == 22) { mainPage.CurrentCommand = new BaseCommandDat(mainPage, commandParameterString[4], datFilePath, int.Parse(commandParameterString[8]), bool.Parse(commandParameterString[9]), bool.Parse(commandParameterString[10]), commandParameterString[11], commandParameterString[12], commandParameterString[13], bool.Parse(commandParameterString[14]), bool.Parse(commandParameterString[15])); }
                            else if (commandParameterString.Length == 23) { mainPage.CurrentCommand = new BaseCommandDat(mainPage, commandParameterString[4], datFilePath, int.Parse(commandParameterString[8]), bool.Parse(commandParameterString[9]), bool.Parse(commandParameterString[10]), commandParameterString[11], commandParameterString[12], commandParameterString[13], bool.Parse(commandParameterString[14]), bool.Parse(commandParameterString[15]), int.Parse(commandParameterString[22])); }
                            else if (commandParameterString.Length == 24) { mainPage.CurrentCommand = new BaseCommandDat(mainPage, commandParameterString[4], datFilePath, int.Parse(commandParameterString[8]), bool.Parse(commandParameterString[9]), bool.Parse(commandParameterString[10]), commandParameterString[11], commandParameterString[12], commandParameterString[13], bool.Parse(commandParameterString[14]), bool.Parse(commandParameterString[15]), int.Parse(commandParameterString[22]), bool.Parse(commandParameterString[23])); }
                            break;
                    }
                    break;
            }
        }

        /// <summary>指定したパレットとシンボルファイルよりDATフォルダのパスを作成する</summary>
        /// <param name="palette">パレット名</param>
        /// <param name="symbol">シンボル名</param>
        /// <returns>DATフォルダのパス</returns>
        private static string MakeDatPath(string palette, string symbol)
        {
            string dir = "";
            // Only the palette and symbol are given to the XmlSymbol lookup; the other three
            // segments are passed as empty strings.
            string symbolPath = XmlInstance.XmlSymbol.GetCombinedFolderPath(palette, symbol, "", "", "");
            // Path.Combine drops an empty first segment, so this returns symbolPath itself.
            dir = Path.Combine(dir, symbolPath);
            return dir;
        }

        /// <summary>コマンド配列から指定したコマンドの位置を返す</summary>
        /// <param name="objName">オブジェクト名</param>
        /// <param name="commandDefineData">コマンドパラメタ配列</param>
        /// <returns>位置</returns>
        public static int IdentifyCommand(string objName, List<string> commandDefineData)
        {
            // A linear scan that stops at the first entry whose field 4, the object name, compares
            // equal to objName.
            int findPos = 0;
            while (findPos < commandDefineData.Count)
            {
                // Each entry needs at least five comma-separated fields, or Split(',')[4] throws;
                // CompareTo uses a culture-sensitive comparison.
                if (commandDefineData[findPos].Split(',')[4].CompareTo(objName) == 0) { break; }
                findPos++;
            }
            // No match leaves findPos equal to Count, which is reported as -1. For example, "Door"
            // among entries whose field 4 is "Wall" and then "Door" returns 1.
            if (findPos >= commandDefineData.Count) { findPos = -1; }
            return findPos;
        }

        /// <summary>論理種別のデフォルト値を返す(表示モード)</summary>
        /// <param name="logicType">論理種別</param>
        /// <param name="dispMode">表示モード</param>
        /// <returns>デフォルト値</returns>
        public static string GetLogicTypeByDispMode(string logicType, int dispMode)
        {
            // A non-empty logic type is always returned unchanged; only an empty one is filled
            // from the display mode.
            string result = logicType;

            switch (logicType)
            {
                case "":
                    // For example, mode 40 or 41 gives "FixedPitch". A mode outside 30/31, 40/41
                    // and 90/91 leaves the result empty, which CheckNormal treats as a plain
                    // command.
                    switch (dispMode)
                    {
                        case 30:
                        case 31:
                            result = "OrielWindow";
                            break;
                        case 40:
                        case 41:
                            result = "FixedPitch";
                            break;
                        case 90:
                        case 91:
                            result = "AddSelectString";
                            break;
                    }
                    break;
            }

            return result;
        }

        /// <summary>論理種別のデフォルト値を返す(修飾文字列)</summary>
        /// <param name="logicType">論理種別</param>
        /// <param name="addText">修飾文字列</param>
        /// <returns>デフォルト値</returns>
        public static string GetLogicTypeByAddText(string logicType, string addText)
        {
            string result = logicType;

            switch (logicType)
            {
                case "":
                    // With an empty logic type and empty text, the result stays empty; "A|B" gives
                    // "AddSelectString" and "A" gives "AddFixString".
                    if (!addText.Equals(""))
                    {
                        if (addText.Contains("|"))
                        {
                            result = "AddSelectString";
                        }
                        else
                        {
                            result = "AddFixString";
                        }
                    }
                    break;
            }

            return result;
        }

        /// <summary>タイル基準線種別のデフォルト値を返す</summary>
        /// <param name="pitchLineType">タイル基準線種別</param>
        /// <param name="dispMode">表示モード</param>
        /// <returns>デフォルト値</returns>
        public static int GetPitchLineType(int pitchLineType, int dispMode)
        {
            int result = pitchLineType;

            // Only 0 is treated as unset: with mode 40 it becomes 1 and with mode 41 it becomes 4.
            // Any other combination returns the input.
            if (pitchLineType == 0)
            {
                switch (dispMode)
                {
                    case 40: result = 1; break;
                    case 41: result = 4; break;
                }
            }

            return result;
        }

        /// <summary>出窓窓かどうか？</summary>
        /// <param name="logicType">論理種別</param>
        /// <returns>チェック結果</returns>
        public static bool CheckOrielWindow(string logicType)
        {
            return logicType.Equals("OrielWindow");
        }

        /// <summary>タイルかどうか？</summary>
        /// <param name="logicType">論理種別</param>
        /// <returns>チェック結果</returns>
        public static bool CheckFixedPitch(string logicType)
        {
            return logicType.Equals("FixedPitch");
        }

        /// <summary>修飾文字(選択用)かどうか？</summary>
        /// <param name="logicType">論理種別</param>
        /// <returns>チェック結果</returns>
        public static bool CheckAddSelectString(string logicType)
        {
            return logicType.Equals("AddSelectString");
        }

        /// <summary>修飾文字(固定用)かどうか？</summary>
        /// <param name="logicType">論理種別</param>
        /// <returns>チェック結果</returns>
        public static bool CheckAddFixString(string logicType)
        {
            return logicType.Equals("AddFixString");
        }

        /// <summary>通常かどうか？</summary>
        /// <param name="logicType">論理種別</param>
        /// <returns>チェック結果</returns>
        public static bool CheckNormal(string logicType)
        {
            return logicType.Equals("");
        }

        /// <summary>表示文字列(日常用)を返す</summary>
        /// <param name="data">配列数と日英中韓の表示文字列が格納された文字列</param>
        /// <returns>表示文字列(日常用)</returns>
        public static string[] MakeSelectString(string data)
        {
            string work = data;
            // A '/' marks per-language variants. Without one, the whole string is used as the
            // single language.
            if (work.Contains("/"))
            {
                string[] lngWork = data.Split('/');
                // The configured default language index, 0 when unset, picks the segment. It must
                // be less than the number of '/'-separated parts.
                int DefLang = (int)XmlInstance.XmlConfig.GetDatumDecimal("FixdString", "DefaultLanguageIndex", decimal.Zero);
                // When the language combo box is at index 2 or higher, the text becomes empty,
                // giving a one-element array holding "".
                if (mainPage.Tbar_Lang_Cmd_Mode.SelectedIndex >= 2) { work = "";}
                else { work = lngWork[DefLang]; }
            }

            string[] result;
            // For example, "A|B/C|D" with index 0 gives ["A","B"], while text with no '|' gives a
            // one-element array.
            if (work.Contains("|")) { result = work.Split('|'); } else { result = new string[] { work }; }

            return result;
        }

        /// <summary>修飾文字列を返す</summary>
        /// <param name="data">対象文字列</param>
        /// <returns>修飾文字列</returns>
        public static string MakeAddString(string data)
        {
            string result = data;
            // Uses the same language selection as MakeSelectString, but the chosen segment is
            // returned whole, without any split on '|'.
            if (result.Contains("/"))
            {
                string[] lngResults = data.Split('/');
                int DefLang = (int)XmlInstance.XmlConfig.GetDatumDecimal("FixdString", "DefaultLanguageIndex", decimal.Zero);
                if (mainPage.Tbar_Lang_Cmd_Mode.SelectedIndex >= 2) { result = ""; }
                else { result = lngResults[DefLang]; }
            }

            return result;
        }

        /// <summary>
        /// Returns the requested mode unless the configured default language index is 1, which
        /// forces 1. A path containing "シューズボックス1" keeps the requested mode anyway. For example,
        /// mode 0 with index 1 gives 1 for most paths and 0 for that path.
        /// </summary>
        public static int MakeAddStringLanguage(int mode, string datFilePath)
        {
            int result = mode;
            int DefLang = (int)XmlInstance.XmlConfig.GetDatumDecimal("FixdString", "DefaultLanguageIndex", decimal.Zero);
            if (DefLang == 1) { result = 1; }
            if (datFilePath.IndexOf("シューズボックス1") != -1) { result=mode; }

            return result;
        }

        /// <summary>作図パラメータを返す</summary>
        /// <param name="key">キー</param>
        /// <returns>値</returns>
        public static double GetDrawingParameter(string key)
        {
            // An empty key falls back to the "デフォルトピッチ幅" entry, and 100 is passed as the fallback
            // value to GetDatumDecimal.
            string work = key.Equals("") ? "デフォルトピッチ幅" : key;
            return (double)XmlInstance.XmlConfig.GetDatumDecimal("作図パラメータ", work, 100);
        }

        #endregion 公開メソッド
    }
}
