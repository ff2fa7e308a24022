/*
 * Lets the user view, edit and save the room colour palettes, shown as five colour sets with one
 * button per colour key. On load, initPanel builds a header row of key text boxes and one row of
 * colour buttons per set, then the section and key names are read from XmlInstance.XmlColor, and
 * LoadXml paints each button from the stored values. Each button is named
 * "Tab{set+1}Btn{set}{key}". LoadXml, SaveXml and the reset path find buttons by rebuilding that
 * name. selectColorNo, the 1-based index of the chosen set, decides which set a reset touches and
 * is saved as SelectTabIndex minus one.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Input;
using Briveto.Madori.Common;

namespace Briveto.Madori.Framework.Dialog
{
    public partial class SettingDialogRoomColor : Window
    {
        /// <summary>
        /// Section names, one per colour set, indexed by set number; it holds up to five entries,
        /// filled in Window_Loaded.
        /// </summary>
        private string[] secList = new string[5];
        /// <summary>
        /// Key names, one per colour key, used as header text and as XML keys; it holds up to ten
        /// entries.
        /// </summary>
        private string[] keyList = new string[10];
        /// <summary>
        /// Row panels for the five sets, in set order, so that set index n maps to
        /// tabWrapPanelList[n].
        /// </summary>
        private WrapPanel[] tabWrapPanelList;
        private MainPage _page;
        /// <summary>
        /// 1-based number of the selected colour set, where 0 means none is selected;
        /// optSelect_Click sets it.
        /// </summary>
        private int selectColorNo;

        public SettingDialogRoomColor(MainPage page)
        {
            InitializeComponent();
            _page = page;
            // This is built after InitializeComponent because the named panels are null before
            // then.
            tabWrapPanelList = new WrapPanel[] { Tab1WrapPanel, Tab2WrapPanel, Tab3WrapPanel, Tab4WrapPanel, Tab5WrapPanel };
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            initPanel();

            // This centres the window in the work area; for example, a width of 1920 and a window
            // of 800 give Left = 560.
            this.Left = (System.Windows.SystemParameters.WorkArea.Width - this.Width) / 2;
            this.Top = (System.Windows.SystemParameters.WorkArea.Height - this.Height) / 2;

            //セクション情報の取得
            int itemsCount = XmlInstance.XmlColor.GetItemsCount("RoomColorTabItem", "TabItemSectionName");
            for (int i = 0; i < itemsCount; i++)
            {
                //見やすいようにnullは""にする
                secList[i] = "";

                // A set with no stored name falls back to "カラー" plus its index, for example
                // "カラー2".
                secList[i] = XmlInstance.XmlColor.GetItemString("RoomColorTabItem", "TabItemSectionName", i,"カラー" + i.ToString());
            }

            //キー情報の取得
            itemsCount = XmlInstance.XmlColor.GetItemsCount("RoomColorTabItem", "TabItemKeyName");
            for (int i = 0; i < itemsCount; i++)
            {
                //見やすいようにnullは""にする
                keyList[i] = "";

                keyList[i] = XmlInstance.XmlColor.GetItemString("RoomColorTabItem", "TabItemKeyName", i, "0");
            }

            // This must run after secList and keyList are filled, because LoadXml uses them as XML
            // section and key names.
            LoadXml(); 
        }

        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                Close();
            }
        }

        private void btnNo_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnYes_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult to true tells the caller the user accepted, before the new
            // colours are written back.
            this.DialogResult = true;

            SaveXml();

            this.Close();
        }

        private void initPanel()
        {
            // Xmlからセクション数とキー数取得
            XmlInstance.XmlColor.GetItemsCount("RoomColorTabItem", "TabItemSectionName");
            int keyCount = XmlInstance.XmlColor.GetItemsCount("RoomColorTabItem", "TabItemKeyName");

            // This width is shared by the header boxes and the buttons so that each key column
            // lines up across all rows.
            int width = 60;
            // ヘッダ作成
            for (int keyNum = 0; keyNum < keyCount; keyNum++)
            {
                string keyNumStr = keyNum.ToString();

                TextBox txt = new TextBox();
                // The name "Txt{key}" is how LoadXml later finds this box to put the key name in
                // it.
                txt.Name = "Txt" + keyNumStr;
                txt.Width = width;
                txt.Height = 25;
                txt.Text = keyNum.ToString();
                txt.VerticalContentAlignment = VerticalAlignment.Center;
                txt.HorizontalContentAlignment = HorizontalAlignment.Center;
                Tab0WrapPanel.Children.Add(txt);

                // A 5-wide spacer goes between columns but not after the last one.
                if (keyNum < keyCount - 1)
                {
                    Border border = new Border();
                    border.Width = 5;
                    Tab0WrapPanel.Children.Add(border);
                }
            }

            // タブ作成
            for (int tabNo = 0; tabNo < tabWrapPanelList.Length; tabNo++)
            {
                WrapPanel wrapPanel = tabWrapPanelList[tabNo];

                string tabName = "Tab" + (tabNo + 1).ToString();
                for (int keyNum = 0; keyNum < keyCount; keyNum++)
                {
                    // The set digit and key digit are joined, so set 2, key 4 gives "24" and the
                    // button name "Tab3Btn24".
                    string key = tabNo.ToString() + keyNum.ToString();
                    Button btn = new Button();
                    btn.Name = tabName + "Btn" + key;
                    btn.Width = width;
                    btn.Height = 50;
                    btn.BorderThickness = new Thickness(1);
                    btn.BorderBrush = new SolidColorBrush(Colors.Black);
                    btn.Background = new SolidColorBrush(Colors.White);
                    btn.Click += new RoutedEventHandler(Btn_Click);
                    wrapPanel.Children.Add(btn);

                    if (keyNum < keyCount - 1)
                    {
                        Border border = new Border();
                        border.Width = 5;
                        wrapPanel.Children.Add(border);
                    }
                }
            }

            // Layout is forced here so the generated controls are measured before the window is
            // centred and filled.
            Tab0WrapPanel.UpdateLayout();
            SettingDialogRoomColor_LayoutGrid.UpdateLayout();
            this.UpdateLayout();
        }

        private void Btn_Click(object sender, RoutedEventArgs e)
        {
            Button btnSelect = sender as Button;
            // These names are set index 2 (the third set), keys 4 and 5, whose colours are locked;
            // the user sees a warning and nothing changes.
            if(btnSelect.Name == "Tab3Btn24" || btnSelect.Name == "Tab3Btn25")
            {
                CalsarixMessageDialog dialog = new CalsarixMessageDialog("カラー3の浴室とトイレ色は変更できません", MessageBoxButton.OK, MessageBoxImage.Warning, "ＯＫ");
                dialog.Owner = this;
                dialog.ShowDialog();
                return;
            }
            // The colour dialog starts from the current background, and its result replaces the
            // brush; nothing is saved until OK.
            btnSelect.Background = new SolidColorBrush(new ColorDialog().ShowColorDialog(btnSelect.Background));
        }

        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            string[] colorStr = new string[] { "カラー1", "カラー2", "カラー3", "カラー4", "カラー5" };

            var dialogMessage = "すべての設定内容を標準に戻しますか？";
            // When a set is selected, only that set is offered for reset, and the message names it
            // from colorStr.
            if (selectColorNo != 0)
            {
                dialogMessage = colorStr[selectColorNo - 1] + "の設定内容を標準に戻しますか？";
            }

            CalsarixMessageDialog dialog = new CalsarixMessageDialog(dialogMessage, MessageBoxButton.OKCancel, MessageBoxImage.Question, "標準に戻す,戻さない");
            dialog.Owner = this;
            dialog.ShowDialog();
            // Only Cancel aborts; any other result goes on to the reset.
            if(dialog.GetDlgResult() == MessageBoxResult.Cancel)
            {
                return;
            }

            // This reloads stored defaults for the selected set, or for every set when
            // selectColorNo is 0.
            LoadDefaultXml();
        }

        private void optSelect_Click(object sender, RoutedEventArgs e)
        {
            ToggleButton btnSelect = sender as ToggleButton;
            ToggleButton[] optList = new ToggleButton[] { optSelect1, optSelect2, optSelect3, optSelect4, optSelect5 };
            Border[] bdrList = new Border[] { bdr1, bdr2, bdr3, bdr4, bdr5 };
            // selectColorNo is cleared first, so it stays 0 unless the sender matches one of the
            // five toggles.
            selectColorNo = 0;

            for (int i = 0; i < optList.Length; i++)
            {
                if (optList[i].Name == btnSelect.Name)
                {
                    string[] colorStr = new string[] { "カラー1", "カラー2", "カラー3", "カラー4", "カラー5" };
                    optList[i].IsChecked = true;
                    // The selected set gets a red frame, and the others get a transparent frame of
                    // the same thickness, so the layout does not shift.
                    bdrList[i].BorderBrush = new SolidColorBrush(Colors.Red);
                    bdrList[i].BorderThickness = new Thickness(3);
                    btnBack.Content = colorStr[i] + "を標準設定に戻す";
                    selectColorNo = i + 1;
                }
                else
                {
                    optList[i].IsChecked = false;
                    bdrList[i].BorderBrush = new SolidColorBrush(Colors.Transparent);
                    bdrList[i].BorderThickness = new Thickness(3);
                }
            }
        }

        private TextBox getChildControlTextBox(WrapPanel wrapPanel, string name)
        {
            TextBox controlFind = null;

            // This checks only the direct logical children of the panel and returns the first
            // TextBox with a matching Name, or null.
            System.Collections.IEnumerable elements = LogicalTreeHelper.GetChildren(wrapPanel);
            foreach (System.Object element in elements)
            {
                if (element is TextBox)
                {
                    TextBox control = element as TextBox;
                    if (control.Name == name)
                    {
                        controlFind = control;
                        break;
                    }
                }
            }
            return controlFind;
        }

        private Button getChildControlButton(WrapPanel wrapPanel, string name)
        {
            Button controlFind = null;

            System.Collections.IEnumerable elements = LogicalTreeHelper.GetChildren(wrapPanel);
            foreach (System.Object element in elements)
            {
                if (element is Button)
                {
                    Button control = element as Button;
                    if (control.Name == name)
                    {
                        controlFind = control;
                        break;
                    }
                }
            }
            return controlFind;
        }

        private void LoadDefaultXml()
        {
            // Passing selectColorNo as loadNo limits the reset to that set; 0 resets every set and
            // also the selected tab.
            LoadXml(false, selectColorNo);
        }

        private void LoadXml(bool userSetting = true, int loadNo = 0)
        {
            int sectionCount = XmlInstance.XmlColor.GetItemsCount("RoomColorTabItem", "TabItemSectionName");
            int keyCount = XmlInstance.XmlColor.GetItemsCount("RoomColorTabItem", "TabItemKeyName");

            for (int sectionNo = 0; sectionNo < sectionCount; sectionNo++)
            {
                // loadNo is 1-based: 0 loads all sections, while 3 loads only sectionNo 2.
                if (loadNo == 0 || loadNo - 1 == sectionNo)
                {
                    for (int keyNum = 0; keyNum < keyCount; keyNum++)
                    {
                        // The header text boxes are refilled once, during the first section's
                        // pass, and are locked so key names can't be edited.
                        if (sectionNo == 0)
                        {
                            string textName = "Txt" + keyNum.ToString();
                            TextBox txt = getChildControlTextBox(Tab0WrapPanel, textName);
                            if (txt != null)
                            {
                                txt.Text = keyList[keyNum];
                                txt.IsReadOnly = true;
                                txt.IsHitTestVisible = false;
                            }
                        }

                        // The name is rebuilt exactly as initPanel made it; a button that isn't
                        // found is skipped.
                        string btnName = "Tab" + (sectionNo + 1) + "Btn" + sectionNo.ToString() + keyNum.ToString();
                        Button btn = getChildControlButton(tabWrapPanelList[sectionNo], btnName);
                        if (btn != null)
                        {
                            int colorVal = 0;
                            if (userSetting)
                            {
                                // The stored value is a COLORREF-style integer, and a missing
                                // entry reads as 0.
                                colorVal = (int)(XmlInstance.XmlColor.GetDatumDecimal(secList[sectionNo], keyList[keyNum], 0));
                            }
                            else
                            {
                                colorVal = (int)(XmlInstance.XmlColor.Default.GetDatumDecimal(secList[sectionNo], keyList[keyNum], 0));
                            }

                            // Colorref2Color turns the stored integer into a WPF Color for the
                            // button.
                            btn.Background = new SolidColorBrush(new ColorConvert().Colorref2Color(colorVal));
                        }
                    }
                }
            }

            // The selected set is restored only on a full load, so resetting one set leaves the
            // current selection alone.
            if (loadNo == 0)
            {
                int SelectTabIndex = 0;
                if (userSetting)
                {
                    SelectTabIndex = (int)(XmlInstance.XmlColor.GetDatumDecimal("RoomColorTabItem", "SelectTabIndex", 0));
                }
                else
                {
                    SelectTabIndex = (int)(XmlInstance.XmlColor.Default.GetDatumDecimal("RoomColorTabItem", "SelectTabIndex", 0));
                }
                ToggleButton[] optList = new ToggleButton[] { optSelect1, optSelect2, optSelect3, optSelect4, optSelect5 };
                // This calls the toggle handler directly to apply the selection visuals, which
                // sets selectColorNo to SelectTabIndex + 1.
                optSelect_Click(optList[SelectTabIndex], null);
            }
        }

        private void SaveXml()
        {
            // Xmlからセクション数とキー数取得
            int sectionCount = XmlInstance.XmlColor.GetItemsCount("RoomColorTabItem", "TabItemSectionName");
            int keyCount = XmlInstance.XmlColor.GetItemsCount("RoomColorTabItem", "TabItemKeyName");

            for (int sectionNo = 0; sectionNo < sectionCount; sectionNo++)
            {
                for (int keyNum = 0; keyNum < keyCount; keyNum++)
                {
                    string btnName = "Tab" + (sectionNo + 1) + "Btn" + sectionNo.ToString() + keyNum.ToString();
                    Button btn = getChildControlButton(tabWrapPanelList[sectionNo], btnName);

                    if (btn != null)
                    {
                        // The brush's string form is turned back into the stored integer form,
                        // mirroring Colorref2Color in LoadXml.
                        XmlInstance.XmlColor.SetDatumDecimal(secList[sectionNo], keyList[keyNum], new ColorConvert().Brush2ColorRef(btn.Background.ToString()), "");
                    }
                }
            }
            // The selection is stored 0-based, so selectColorNo 3 is saved as 2 and restored as
            // the third toggle.
            XmlInstance.XmlColor.SetDatumDecimal("RoomColorTabItem", "SelectTabIndex", selectColorNo - 1, "");
        }
    }
}
