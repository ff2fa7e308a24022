/*
 * Runs a settings window for fixed strings grouped into twenty sections, each chosen by a toggle
 * button whose number maps to a section name. On load it fills the language combo from the main
 * config, fills the font combos and reads the first section; every button switch saves the current
 * font choice and then reads the chosen section. A section's entries live in keys str1 to str15 as
 * comma-separated text plus three integer flags, mirrored by an in-memory array and by the list
 * box at the same index. Add, change, delete and restore-to-default rewrite those keys and save
 * the profile at once, and font changes are written as soon as they happen.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using Briveto.Madori.Common;
using System.Windows.Input;
using Briveto.Lib.XmlProfile;

namespace Briveto.Madori.Framework.Dialog
{
    public partial class SettingDialogFixdString : Window
    {
        /// <summary>
        /// Upper bound on entries per section; it sets the read loop's key range (str1 to str15),
        /// the in-memory array size on read, and the point at which Add is disabled.
        /// </summary>
        private const int ITEM_MAX = 15;
        // 項目フォントサイズの初期値、最小値、最大値	
        private const double ValueDef = 20;
        private const double ValueMin = 1;
        private const double ValueMax = 99.99;
        // 小数点以下決定桁
        private const int LimitDecimal = 2;
        // 妥当性判定用フォント	
        private double ValueFontSize;
        // 現在選択されているボタン番号
        private int selectedCmdNo = 0;
        // 現在ユーザが開いている定型文字の項目の数
        private int ListItemMax = 0;
        /// <summary>
        /// Entries of the current section, where index i matches list box item i and profile key
        /// "str" + (i + 1); Read_Config sizes it to ITEM_MAX, while Add and Delete replace it with
        /// an array of exactly the new count.
        /// </summary>
        private Teikei_Struct[] Teikei_SettingValue;
        /// <summary>
        /// Index is button number minus one, so button 1 is element 0.
        /// </summary>
        private ToggleButton[] btnList;
        /// <summary>
        /// Section names used as profile section keys, in the same order as btnList, so button 7
        /// maps to element 6, "面積".
        /// </summary>
        private string[] sectionList;
        /// <summary>
        /// Stays false until Window_Loaded finishes, so setting the language combo's index during
        /// load does not trigger a reread before the font combos are filled.
        /// </summary>
        private bool loadedFlag = false;
        /// <summary>
        /// Holds the font size string last read by Read_Config.
        /// </summary>
        private string backStr = "";

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SettingDialogFixdString()
        {
            // The XAML controls must exist before the button array below can refer to them.
            InitializeComponent();
            btnList = new ToggleButton[]
            {
                libToggleButtonWide1,
                libToggleButtonWide2, 
                libToggleButtonWide3,
                libToggleButtonWide4, 
                libToggleButtonWide5,
                libToggleButtonWide6, 
                libToggleButtonWide7, 
                libToggleButtonWide8, 
                libToggleButtonWide9, 
                libToggleButtonWide10, 
                libToggleButtonWide11, 
                libToggleButtonWide12, 
                libToggleButtonWide13, 
                libToggleButtonWide14, 
                libToggleButtonWide15, 
                libToggleButtonWide16, 
                libToggleButtonWide17, 
                libToggleButtonWide18, 
                libToggleButtonWide19, 
                libToggleButtonWide20
        };
            sectionList = new string[]
            {
                "K・DK", "部屋１",  "収納１", "床",   "玄関１",           
                "バル",  "面積",   "室外",   "他２", "他４",             
                "L・LDK","部屋２", "収納２", "水回り", "玄関２",           
                "階数",  "店・事", "他１",   "他３",  "他５"    
        };
            // Both arrays have twenty elements, so every button gets either a caption or, for an
            // empty name, hidden; with the current names every button gets a caption.
            for (int i = 0; i < btnList.Length; i++)
            {
                if (sectionList[i] == "")
                {
                    btnList[i].Visibility = Visibility.Hidden;
                }
                else
                {
                    btnList[i].Content = sectionList[i];
                }
            }
            // IME is switched off on the font size combo so typed sizes arrive as plain
            // characters.
            this.comboFontSize.SetValue(InputMethod.IsInputMethodEnabledProperty, false);
            this.comboFontSize.GotFocus += comboFontSize_GotFocus; // ゲットフォーカスイベントも追加します
        }

        /// <summary>
        /// ロード時のイベント
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // 最初に最初のボタンを押した事にしますよ
            selectedCmdNo = 1;
            // Button 1 maps to section "K・DK", which is the section shown first.
            SetButtonChecked(selectedCmdNo);

            // 言語リストに値をセット
            cmbFixdFontSelectLang.Items.Clear();
            // Language names come from the main config, not from the per-language profile used for
            // the strings.
            int cnt = ((XmlProfile)XmlInstance.XmlConfig).GetItemsCount("FixdString", "Langage");

            for (int i = 0; i < cnt; i++)
            {
                string name = ((XmlProfile)XmlInstance.XmlConfig).GetItemString("FixdString", "Langage", i, "");
                cmbFixdFontSelectLang.Items.Add(name);
            }

            // The default language index is also stored as the selected index, so each opening of
            // the window starts on the default language rather than the last one chosen.
            int defIndex = (int)((XmlProfile)XmlInstance.XmlConfig).GetDatumDecimal("FixdString", "DefaultLanguageIndex", 0);
            ((XmlProfile)XmlInstance.XmlConfig).SetDatumDecimal("FixdString", "SelectIndexPalette", defIndex, "");
            XmlInstance.XmlConfig.SaveSettings("");

            // Because loadedFlag is still false, the SelectionChanged handler for this combo
            // returns without rereading.
            cmbFixdFontSelectLang.SelectedIndex = defIndex;

            // Must run after the language is set so the first read uses the chosen language's
            // profile.
            First_Setting(selectedCmdNo);

            // From here on, a language change saves the index and rereads the section.
            loadedFlag = true;
        }

        /// <summary>
        /// Does nothing.
        /// </summary>
        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Closes without calling Save_FontVal, unlike UserControl_KeyDown.
        /// </summary>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                this.Close();
            }
        }

        /// <summary>
        /// 作図ツール設定リスト最初!!
        /// </summary>
        private void First_Setting(int no)
        {
            // フォント名を追加する
            FontManager fm = new FontManager();
            // Each font is shown as a label drawn in its own font family; Read_Config and
            // Save_FontVal match and save by the label's Content text.
            foreach (var cs in fm.SystemFontList)
            {
                Label lb = new Label();
                lb.Content = cs.Key;
                lb.FontFamily = cs.Value;
                lb.FontSize = 16;
                comboFontName.Items.Add(lb);
            }
            // フォントサイズを追加する
            foreach (var item in fm.SystemFontSize)
            {
                comboFontSize.Items.Add(item);
            }
            // Read_Config needs both font combos already filled, since it selects stored values by
            // searching their items.
            Read_Config(no);
            // Clearing the selection makes the branch below run each time, so Add, Change and
            // Delete all start disabled even though Read_Config may have enabled Add.
            listStrings.SelectedIndex = -1;
            if (listStrings.SelectedIndex < 0)
            {
                buttonAdd.IsEnabled = false;
                buttonChange.IsEnabled = false;
                buttonDelete.IsEnabled = false;
            }
        }

        /// <summary>
        /// ボタンが押されたときのイベント
        /// </summary>
        private void button_Click(object sender, RoutedEventArgs e)
        {
            // Saves the font settings under the section being left, since selectedCmdNo still
            // holds the old number here.
            Save_FontVal();

            //あまりスマートではないがこのままいこう。
            string str = (sender as ToggleButton).Name.Replace("libToggleButtonWide", "");
            // The number is taken from the control name, so "libToggleButtonWide7" gives 7; a
            // button not following this naming would make Int32.Parse throw.
            selectedCmdNo = Int32.Parse(str);
            SetButtonChecked(selectedCmdNo);
            Read_Config(selectedCmdNo);
            // As in First_Setting, the cleared selection disables all three edit buttons.
            listStrings.SelectedIndex = -1;
            if (listStrings.SelectedIndex < 0)
            {
                buttonAdd.IsEnabled = false;
                buttonChange.IsEnabled = false;
                buttonDelete.IsEnabled = false;
            }
            // An empty section can still be added to, because with no selection Add inserts at
            // index 0 and the list then has one item.
            if (listStrings.Items.Count == 0)
            {
                buttonAdd.IsEnabled = true;
            }
        }

        /// <summary>
        /// 押されたボタンをチェック状態にする
        /// </summary>
        public void SetButtonChecked(int no)
        {
            AllButtonUnChecked();            // 全てのボタンをチェック解除に
            // The number is one-based, so no = 1 checks btnList[0]; 0 or numbers above 20 throw.
            btnList[no - 1].IsChecked = true;// 押されたボタンをチェック状態にする
        }

        /// <summary>
        /// 全てのボタンをチェック解除にする
        /// </summary>
        public void AllButtonUnChecked()
        {
            // Guards calls made before the constructor has built btnList.
            if (btnList == null)
            {
                return;
            }
            foreach (var btn in btnList)
            {
                btn.IsChecked = false;
            }
        }

        /// <summary>
        /// ボタンの番号から対応する区画名を返す
        /// </summary>
        private string GetSectionName(int no)
        {
            // One-based like SetButtonChecked: no = 1 gives "K・DK", no = 20 gives "他５".
            return sectionList[no - 1];
        }

        /// <summary>
        /// 閉じるボタンを押したときの動き
        /// </summary>
        private void buttonClose_Click(object sender, RoutedEventArgs e)
        {
            // If a FormatException is thrown while saving, the window stays open and the message
            // is shown in a modal dialog owned by this window.
            try
            {
                Save_FontVal();

                // Writes the language profile to its file before the window closes.
                new XmlFixdFontLangSelectPalette().GetLang().SaveSettings("");  //ファイルに保存

                this.Close();
            }
            catch (FormatException er)
            {
                CalsarixMessageDialog md = new CalsarixMessageDialog(er.Message, MessageBoxButton.OK, MessageBoxImage.Error, "ＯＫ");
                md.Owner = this;
                md.ShowDialog();

            }
        }

        /// <summary>
        /// エスケープキーを押したときの動き
        /// </summary>
        private void UserControl_KeyDown(object sender, KeyEventArgs e)
        {
            // Unlike Window_KeyDown and UserControl_KeyDown_1, this handler saves the font
            // settings before closing.
            if (e.Key == Key.Escape)
            {
                this.Save_FontVal();
                this.Close();
            }
        }

        /// <summary>
        /// フォントの値を保存する
        /// </summary>
        public void Save_FontVal()
        {
            // Uses the section of the currently checked button, so it must run before
            // selectedCmdNo changes.
            string sec = GetSectionName(selectedCmdNo);
            // Save_FontVal expects a font to be selected; Read_Config always selects one when the
            // combo has items.
            Label label = comboFontName.SelectedItem as Label;
            ((XmlProfile)new XmlFixdFontLangSelectPalette().GetLang()).SetDatumString(sec, "FontFace", label.Content.ToString(), "");
            ((XmlProfile)new XmlFixdFontLangSelectPalette().GetLang()).SetDatumString(sec, "FontSize", comboFontSize.SelectedItem != null ? comboFontSize.SelectedItem.ToString() : comboFontSize.Text, "");
        }

        /// <summary>
        /// xmlファイルから部品リストに読み込む
        /// no 設定ウインドウでのボタン番号
        /// userSetting True: ユーザー設定を読み込む
        ///            False: 初期設定を読み込む
        /// </summary>
        public void Read_Config(int no, bool userSetting = true)
        {
            // Reads one section into the array, the list box and the font combos; userSetting
            // false reads the same keys from the profile's Default instead, except the font size,
            // which always comes from the user profile.
            string str_Sec = "";
            string str_Val = "";
            int i;

            str_Sec = GetSectionName(no);
            if (userSetting)
            {
                ListItemMax = (int)((XmlProfile)new XmlFixdFontLangSelectPalette().GetLang()).GetDatumDecimal(str_Sec, "ItemMax", 0);
            }
            else
            {
                ListItemMax = (int)new XmlFixdFontLangSelectPalette().GetLang().Default.GetDatumDecimal(str_Sec, "ItemMax", 0);
            }
            // Whatever ItemMax the profile holds, the array and read loop cover fifteen slots.
            ListItemMax = ITEM_MAX;   // XMLの値にかかわらず定数を設定する.
            Teikei_SettingValue = new Teikei_Struct[ListItemMax];
            //フォントファミリーをセット
            i = 0;
            if (userSetting)
            {
                str_Val = ((XmlProfile)new XmlFixdFontLangSelectPalette().GetLang()).GetDatumString(str_Sec, "FontFace", "");
            }
            else
            {
                str_Val = new XmlFixdFontLangSelectPalette().GetLang().Default.GetDatumString(str_Sec, "FontFace", "");
            }

            // The counter i advances only for Label items, so it equals the item index when every
            // item is a label; a match resets it to 0 as a found marker.
            for (int cnt = 0; cnt < comboFontName.Items.Count; cnt++)
            {
                Label t = comboFontName.Items[cnt] as Label;
                if (t != null)
                {
                    if (str_Val.CompareTo(t.Content.ToString()) == 0)
                    {
                        this.comboFontName.SelectedIndex = i;
                        i = 0;
                        break;
                    }
                    ++i;
                }
            }
            // Non-zero i means no match, so the first font is selected; for example a stored font
            // missing from this system gives i equal to the label count and index 0.
            if (i != 0)
            {
                this.comboFontName.SelectedIndex = 0;
            }
            //フォントサイズをセット
            i = 0;
            // -1 marks a match in this search, because 0 is also a valid matching index.
            str_Val = ((XmlProfile)new XmlFixdFontLangSelectPalette().GetLang()).GetDatumString(str_Sec, "FontSize", "");
            foreach (string item in this.comboFontSize.Items)
            {
                if (str_Val.CompareTo(item) == 0)
                {
                    this.comboFontSize.SelectedIndex = i;
                    i = -1;
                    break;
                }
                ++i;
            }
            //Bugfix:そんな整数フォントがあるかどうかわからないし、直接指定の可能性もあるのでセットを先にしてからのちにもっかいセットする。
            this.comboFontSize.Text = str_Val;
            //もしないものが設定されていた場合ここで一覧の先頭に戻される
            if (i != -1)
            {
                // Reached only when the stored size is not one of the listed items.
                this.comboFontSize.SelectedIndex = 0;
            }
            // TryParse fallback below: an unparsable size such as "" gives ValueFontSize = 20.
            this.backStr = str_Val;
            //存在チェック用設定
            if (!double.TryParse(comboFontSize.Text, out ValueFontSize))
                ValueFontSize = ValueDef;

            // Reads str1, str2 and so on, and stops at the first missing or malformed entry; with
            // str1 and str2 set and str3 empty, two items are shown even if str4 exists.
            listStrings.Items.Clear();
            for (i = 1; i <= ListItemMax; i++)
            {
                string str_Key = "str" + i;
                // The array slot is filled before the list item is built from it, since
                // Get_ListBoxItem reads the array.
                if (!SettingValue_Get(str_Sec, str_Key, i - 1, userSetting))
                {
                    break;
                }
                listStrings.Items.Add(Get_ListBoxItem(i - 1));
            }

            // A full section of fifteen entries cannot take more, so Add is disabled.
            if (ITEM_MAX <= listStrings.Items.Count)
            {
                buttonAdd.IsEnabled = false;
            } else
            {
                buttonAdd.IsEnabled = true;
            }
            if (listStrings.Items.Count == 0)
            {
                buttonDelete.IsEnabled = false;
            }
        }

        /// <summary>
        /// xmlファイルから定型文字の設定値を1件読み込む
        /// 読み込めなかった場合はfalseを返す
        /// </summary>
        private bool SettingValue_Get(string secName, string strName, int secIndex, bool userSetting = true)
        {
            // An entry has the form "text,MagazineFlg,HVFlg,LineFlg", for example "洋室,0,1,1".
            string str_Val;
            if (userSetting)
            {
                str_Val = ((XmlProfile)new XmlFixdFontLangSelectPalette().GetLang()).GetDatumString(secName, strName, "");
            }
            else
            {
                str_Val = new XmlFixdFontLangSelectPalette().GetLang().Default.GetDatumString(secName, strName, "");
            }
            // An empty value returns false, which ends the read loop in Read_Config.
            if (0 < str_Val.Length)
            {
                Teikei_SettingValue[secIndex] = new Teikei_Struct();
                int val;
                // Because the text is split on commas, the display text itself cannot contain a
                // comma; Add and Change reject such input for this reason.
                string[] items = str_Val.Split(',');
                // Fewer than four parts count as unreadable; parts beyond the fourth are ignored.
                if (items.Count() >= 4)
                {
                    Teikei_SettingValue[secIndex].ShowStr = items[0];
                    // A flag that is not an integer keeps whatever the new Teikei_Struct holds for
                    // it.
                    if (int.TryParse(items[1], out val))
                    {
                        Teikei_SettingValue[secIndex].MagazineFlg = val;
                    }
                    if (int.TryParse(items[2], out val))
                    {
                        Teikei_SettingValue[secIndex].HVFlg = val;
                    }
                    if (int.TryParse(items[3], out val))
                    {
                        Teikei_SettingValue[secIndex].LineFlg = val;
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Enables Add only while the list has items and fewer than fifteen, loads the selected
        /// entry's text into the edit box and locks Change and Delete for entries with MagazineFlg
        /// 1.
        /// </summary>
        private void listStrings_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var lb = new ListBox();
            lb = (ListBox)sender;
            //リストの選択が変更されたとき
            if (0 < lb.Items.Count && lb.Items.Count < ITEM_MAX)
            {
                buttonAdd.IsEnabled = true;
            }
            // A cleared selection (index -1) disables Change and empties the edit box.
            if (lb.SelectedIndex < 0)
            {
                this.buttonChange.IsEnabled = false;
                this.textText.Text = "";
                return;
            }

            // List index and array index match, so the entry is found by the same index.
            this.textText.Text = this.Teikei_SettingValue[lb.SelectedIndex].ShowStr;
            radioBtn_Set(textText.Text);
            if (listStrings.Items.Count == 0)
            {
                buttonDelete.IsEnabled = false;
            }
            //赤テキストは設定や変更や削除できない。
            if (Teikei_SettingValue[lb.SelectedIndex].MagazineFlg == 1)
            {
                this.textText.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                this.buttonChange.IsEnabled = false;
                this.buttonDelete.IsEnabled = false;
                this.buttonChange.IsEnabled = false;
                this.buttonDelete.IsEnabled = false;
                return;
            }
            // Other entries are shown in black and may be changed or deleted.
            this.textText.Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
            this.buttonChange.IsEnabled = true;
            this.buttonDelete.IsEnabled = true;
            this.buttonChange.IsEnabled = true;
            this.buttonChange.IsEnabled = true;
        }

        /// <summary>
        /// 項目の追加ボタンを押したときの動き
        /// </summary>
        private void buttonAdd_Click(object sender, RoutedEventArgs e)
        {
            textText.Text = textText.Text.Replace("／＃", "/#");//ベガの"/#"のCSVで／＃に化けるのでそれの対策

            var str = textText.Text;
            // カンマは使わせない
            if (str.IndexOf(',') != -1)
            {
                return;
            }

            int maxCnt_Befor = this.listStrings.Items.Count;
            int maxCnt_After = maxCnt_Befor + 1;

            string section = GetSectionName(selectedCmdNo);

            // With nothing selected the new entry goes after the first item, so A, B, C becomes A,
            // X, B, C.
            int index = listStrings.SelectedIndex;
            if (index < 0)
                index = 0;

            // 新リストのサイズを確保する
            Teikei_Struct[] Teikei_SettingValue_New = new Teikei_Struct[maxCnt_After];

            // 新しくセットする
            int workI = 0;
            // Copies the old entries in order and drops the new one right after the copy at
            // position index, with workI tracking the next free slot.
            if (maxCnt_Befor != 0)
            {
                for (int I = 0; I < maxCnt_Befor; I++)
                {
                    Teikei_SettingValue_New[workI] = new Teikei_Struct();
                    Teikei_SettingValue_New[workI].ShowStr = Teikei_SettingValue[I].ShowStr;
                    Teikei_SettingValue_New[workI].MagazineFlg = Teikei_SettingValue[I].MagazineFlg;
                    Teikei_SettingValue_New[workI].HVFlg = Teikei_SettingValue[I].HVFlg;
                    Teikei_SettingValue_New[workI].LineFlg = Teikei_SettingValue[I].LineFlg;
                    workI++;
                    if (I == index)
                    {
                        Teikei_SettingValue_New[workI] = new Teikei_Struct();
                        Teikei_SettingValue_New[workI].ShowStr = str;
                        Teikei_SettingValue_New[workI].MagazineFlg = 0;
                        Teikei_SettingValue_New[workI].HVFlg = 1;       //縦横はフォントで対処する
                        Teikei_SettingValue_New[workI].LineFlg = 1;     //作図部品の場合、１固定とする
                        workI++;
                    }
                }
            } else
            {
                // For an empty list the new entry is the only item at index 0.
                Teikei_SettingValue_New[0] = new Teikei_Struct();
                Teikei_SettingValue_New[0].ShowStr = str;
                Teikei_SettingValue_New[0].MagazineFlg = 0;
                Teikei_SettingValue_New[0].HVFlg = 1;       //縦横はフォントで対処する
                Teikei_SettingValue_New[0].LineFlg = 1;     //作図部品の場合、１固定とする
            }

            //定型文字の設定を、新しいリストのものに変更。
            Teikei_SettingValue = new Teikei_Struct[maxCnt_After];
            // The array now has exactly the new count of entries, no longer the ITEM_MAX slots set
            // by Read_Config.
            Teikei_SettingValue = Teikei_SettingValue_New;

            // Every key from str1 to the new count is written, because each entry after the
            // insertion point moves one key down.
            listStrings.Items.Clear();
            for (int i = 0; i < maxCnt_After; i++)
            {
                str = Teikei_SettingValue_New[i].ShowStr + ","
                    + Teikei_SettingValue_New[i].MagazineFlg + ","
                    + Teikei_SettingValue_New[i].HVFlg + ","
                    + Teikei_SettingValue_New[i].LineFlg;
                string key = "str" + (i + 1);

                ((XmlProfile)new XmlFixdFontLangSelectPalette().GetLang()).SetDatumString(section, key, str, "");
                listStrings.Items.Add(Get_ListBoxItem(i));
            }

            ((XmlProfile)new XmlFixdFontLangSelectPalette().GetLang()).SetDatumDecimal(section, "ItemMax", maxCnt_After, "");
            new XmlFixdFontLangSelectPalette().GetLang().SaveSettings("");

            if (ITEM_MAX <= maxCnt_After)
            {
                buttonAdd.IsEnabled = false;
            }
            if (0 == maxCnt_After)
            {
                buttonDelete.IsEnabled = false;//要素が0ならば削除もできない
            } else
            {
                //追加した項目を選択状態にする
                if (index + 1 < maxCnt_After)
                {
                    listStrings.SelectedIndex = index + 1;
                } else
                {
                    listStrings.SelectedIndex = maxCnt_After - 1;
                }
            }
        }

        /// <summary>
        /// 項目の変更ボタンを押したときの動き
        /// </summary>
        private void buttonChange_Click(object sender, RoutedEventArgs e)
        {
            // 変更した項目のインデックスを取得
            int tgt = this.listStrings.SelectedIndex;

            // List index 2 maps to key "str3".
            string str_Key = "str" + (tgt + 1);

            //コンボボックスの選択アイテムをプロファイルに反映。
            this.textText.Text = this.textText.Text.Replace("／＃", "/#");
            string str_TeikeiItem = this.textText.Text;
            // ShowStr is updated in memory only after the comma check passes.
            // カンマは使わせない
            if (str_TeikeiItem.IndexOf(',') != -1)
            {
                return;
            }
            // For example text "和室" with MagazineFlg 0 is stored as "和室,0,1,1".
            this.Teikei_SettingValue[tgt].ShowStr = str_TeikeiItem;
            str_TeikeiItem = str_TeikeiItem + "," + this.Teikei_SettingValue[tgt].MagazineFlg;
            str_TeikeiItem += ",1";
            this.Teikei_SettingValue[tgt].HVFlg = 1;// 下の対応で、旧バージョン（01.20以下）を意図せず使ったときに1にしておかないとバグるので
            str_TeikeiItem += ",1";
            this.Teikei_SettingValue[tgt].LineFlg = 1;  // 下の対応で、旧バージョン（01.20以下）を意図せず使ったときに1にしておかないとバグるので
            // Only this one key is rewritten, since no other entry moves.
            string teikeiSec = GetSectionName(selectedCmdNo);

            ((XmlProfile)new XmlFixdFontLangSelectPalette().GetLang()).SetDatumString(teikeiSec, str_Key, str_TeikeiItem, "");
            new XmlFixdFontLangSelectPalette().GetLang().SaveSettings("");

            // リストを作り替える
            int maxCnt = this.listStrings.Items.Count;
            this.listStrings.Items.Clear();
            for (int I = 0; I < maxCnt; I++)
            {
                this.listStrings.Items.Add(Get_ListBoxItem(I));
            }
            this.listStrings.SelectedIndex = tgt;


        }

        /// <summary>
        /// 項目の削除ボタンを押したときの動き
        /// </summary>
        private void buttonDelete_Click(object sender, RoutedEventArgs e)
        {
            int tgt = listStrings.SelectedIndex;
            int maxCnt_Befor = this.listStrings.Items.Count;
            int maxCnt_After = maxCnt_Befor - 1;
            string teikeiSec = GetSectionName(selectedCmdNo);

            // 新リストのサイズを確保する
            Teikei_Struct[] Teikei_SettingValue_New = new Teikei_Struct[maxCnt_After];

            // 新しくセットする
            int workI = 0;
            // workI counts only the kept entries, so each one after the deleted entry is written
            // one key lower.
            for (int I = 0; I < maxCnt_Befor; I++)
            {
                if (I != tgt)
                {
                    Teikei_SettingValue_New[workI] = new Teikei_Struct();
                    Teikei_SettingValue_New[workI].ShowStr = Teikei_SettingValue[I].ShowStr;
                    Teikei_SettingValue_New[workI].MagazineFlg = Teikei_SettingValue[I].MagazineFlg;
                    Teikei_SettingValue_New[workI].HVFlg = Teikei_SettingValue[I].HVFlg;
                    Teikei_SettingValue_New[workI].LineFlg = Teikei_SettingValue[I].LineFlg;
                    string str = Teikei_SettingValue_New[workI].ShowStr + "," +
                                 Teikei_SettingValue_New[workI].MagazineFlg + "," +
                                 Teikei_SettingValue_New[workI].HVFlg + "," +
                                 Teikei_SettingValue_New[workI].LineFlg;
                    string str_Key = "str" + (workI + 1);

                    ((XmlProfile)new XmlFixdFontLangSelectPalette().GetLang()).SetDatumString(teikeiSec, str_Key, str, "");
                    workI++;
                }
            }

            //定型文字の設定を、新しいリストのものに変更。
            this.Teikei_SettingValue = new Teikei_Struct[maxCnt_After];
            this.Teikei_SettingValue = Teikei_SettingValue_New;

            //項目の削除
            string str_Key_Del = "str" + maxCnt_Befor;

            ((XmlProfile)new XmlFixdFontLangSelectPalette().GetLang()).RemoveKey(teikeiSec, str_Key_Del);

            //現在の項目個数を更新
            ((XmlProfile)new XmlFixdFontLangSelectPalette().GetLang()).SetDatumDecimal(teikeiSec, "ItemMax", maxCnt_After, "");

            //XMLファイルに保存
            new XmlFixdFontLangSelectPalette().GetLang().SaveSettings("");

            //リストを作り替える
            this.listStrings.Items.Clear();
            for (int I = 0; I < maxCnt_After; I++)
            {
                this.listStrings.Items.Add(Get_ListBoxItem(I));
            }
            // After a delete the section has fewer than fifteen entries, so Add is re-enabled.
            if (!buttonAdd.IsEnabled)
            {
                buttonAdd.IsEnabled = true;
            }
            // 要素が0で処理が終わるならば削除ボタンは無効にする
            if (0 == maxCnt_After)
            {
                this.buttonDelete.IsEnabled = false;
            } else
            {
                // 削除ボタンによってカーソル選択状態が解除されるので、選択状態に戻す。
                if (tgt < maxCnt_After)
                {
                    this.listStrings.SelectedIndex = tgt;
                } else
                {
                    this.listStrings.SelectedIndex = maxCnt_After - 1;
                }
            }

        }

        /// <summary>
        /// 横のラジオボタンが押されたとき
        /// </summary>
        private void radioHV1_Checked(object sender, RoutedEventArgs e)
        {

        }
        /// <summary>
        /// 垂直のラジオボタンが押されたとき
        /// </summary>
        private void radioHV2_Checked(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// 実線のラジオボタンが押されたとき
        /// </summary>
        private void radioLine1_Checked(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// 引出し線のラジオボタンが押されたとき
        /// </summary>
        private void radioLine2_Checked(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// 入力文字が変更されたとき
        /// </summary>
        private void textText_TextChanged(object sender, TextChangedEventArgs e)
        {
            radioBtn_Set(textText.Text);
        }

        /// <summary>
        /// Does nothing; it is called when the edit text or the list selection changes.
        /// </summary>
        private void radioBtn_Set(string strTgt)
        {

        }

        /// <summary>
        /// 表示予定の文字列から必要なコントロールを用意する。
        /// </summary>
        private ListBoxItem Get_ListBoxItem(int tgtCnt)
        {
            ListBoxItem lbi = new ListBoxItem();
            lbi.Content = this.Teikei_SettingValue[tgtCnt].ShowStr;
            // Each rebuilt item is marked selected; callers that need a specific selection set
            // SelectedIndex after adding the items.
            lbi.IsSelected = true;
            if (Teikei_SettingValue[tgtCnt].MagazineFlg == 1)
            {
                lbi.Foreground = new SolidColorBrush(Colors.Red);
            }
            else
            {
                lbi.Foreground = new SolidColorBrush(Colors.Black);
            }
            return lbi;
        }

        /// <summary>
        /// フォーカス時のイベントハンドラ
        /// </summary>
        private void comboFontSize_GotFocus(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Does nothing.
        /// </summary>
        private void tb_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        /// <summary>
        /// 文字列が数値であるかをチェックする。
        /// trueなら数値、falseなら数値ではない。
        /// </summary>
        public bool isNumeric(string val, NumberStyles NumberStyle)
        {
            double result;
            // Parses with the current culture, so the decimal separator the user's locale expects
            // decides whether "1.5" counts as numeric.
            return double.TryParse(val, NumberStyle, CultureInfo.CurrentCulture, out result);
        }

        /// <summary>
        /// エスケープキーを押したときのイベントハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_KeyDown_1(object sender, KeyEventArgs e)
        {
            // Closes without saving the font settings.
            if (e.Key == Key.Escape)
            {
                this.Close();
            }
        }

        /// <summary>
        /// デフォルトに戻すボタンが押されたときのイベントハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            var dlg = new CalsarixMessageDialog(
                "定型文字「" + sectionList[selectedCmdNo - 1] + "」の設定内容を標準に戻しますか？",
                MessageBoxButton.OKCancel, MessageBoxImage.Question, "標準に戻す,戻さない");
            dlg.Owner = this;
            dlg.ShowDialog();
            // Anything other than Cancel counts as confirmation.
            if (dlg.GetDlgResult() == MessageBoxResult.Cancel)
            {
                return;
            }

            // 標準設定に上書きする
            SaveDefaultXml();
            // Reads the user profile, which now holds the copied defaults.
            Read_Config(selectedCmdNo);

        }

        /// <summary>
        /// デフォルト設定の内容をXMLに保存する
        /// </summary>
        private void SaveDefaultXml()
        {
            // 全件でデフォルトXMLの値を実際のXMLに上書き保存する
            string sec = GetSectionName(selectedCmdNo);
            int strCnt = (int)new XmlFixdFontLangSelectPalette().GetLang().Default.GetDatumDecimal(sec, "ItemMax", 0);
            // The count from Default is replaced by fifteen, so ItemMax is stored as 15.
            strCnt = ITEM_MAX;
            for (int i = 0; i < strCnt; i++)
            {
                string key = "str" + (i + 1);
                string val = new XmlFixdFontLangSelectPalette().GetLang().Default.GetDatumString(sec, key, "");
                ((XmlProfile)new XmlFixdFontLangSelectPalette().GetLang()).SetDatumString(sec, key, val, "");
            }
            ((XmlProfile)new XmlFixdFontLangSelectPalette().GetLang()).SetDatumDecimal(sec, "ItemMax", strCnt, "");
            new XmlFixdFontLangSelectPalette().GetLang().SaveSettings("");

        }

        /// <summary>
        /// 言語セレクトコンボボックスを変更したイベントハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmbFixdFontSelectLang_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Ignores changes made while the window is loading.
            if (!loadedFlag)
                return;
            ((XmlProfile)XmlInstance.XmlConfig).SetDatumDecimal("FixdString", "SelectIndexPalette", this.cmbFixdFontSelectLang.SelectedIndex, "");
            XmlInstance.XmlConfig.SaveSettings("");
            Read_Config(this.selectedCmdNo);
        }

        /// <summary>
        /// フォント名を変更したときのイベントハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboFontName_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string sec = GetSectionName(selectedCmdNo);
            Label label = comboFontName.SelectedItem as Label;
            ((XmlProfile)new XmlFixdFontLangSelectPalette().GetLang()).SetDatumString(sec, "FontFace", label.Content.ToString(), "");
            new XmlFixdFontLangSelectPalette().GetLang().SaveSettings("");

        }

        /// <summary>
        /// フォントサイズを変更したときのイベントハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboFontSize_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string sec = GetSectionName(selectedCmdNo);
            // A typed size is used when no listed item is selected, for example "10.5" typed into
            // the combo.
            string size = comboFontSize.SelectedItem != null ? comboFontSize.SelectedItem.ToString() : comboFontSize.Text;
            ((XmlProfile)new XmlFixdFontLangSelectPalette().GetLang()).SetDatumString(sec, "FontSize", size, "");
            new XmlFixdFontLangSelectPalette().GetLang().SaveSettings("");

        }

    }
}
