/*
 * Builds a color-picker dialog with a header row (Tab0WrapPanel) and five color rows (Tab1–Tab5).
 * The header shows key names, and each color row holds a strip of room-color buttons followed by a
 * strip of fill-color buttons, all created in code. On load, the controls are built first, then
 * section and key names are read from the XmlColor profile, and each button is painted from the
 * stored value for its section/key pair. A click highlights one button with a red border and
 * records its color, which Window_Unloaded hands to the MainPage; right-clicking a fill button
 * picks a new color. Confirming writes the fill colors and the last clicked button name back to
 * the profile.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Briveto.Madori.Common;
using Briveto.Lib.XmlProfile;

namespace Briveto.Madori.Framework.Dialog
{
    public partial class SettingDialogFillColor
    {
        #region member

        /// <summary>
        /// The five color rows, Tab1WrapPanel to Tab5WrapPanel, so index h is profile section h and
        /// panel Tab(h+1); the header row Tab0WrapPanel is not in this list.
        /// </summary>
        private WrapPanel[] tabWrapPanelList;
        private MainPage _page;
        /// <summary>
        /// Color in the int form produced by ColorConvert.Brush2ColorRef; it keeps the caller's
        /// value unless a button is clicked or a saved selection is restored.
        /// </summary>
        private int _SelectedColor = 0;
        /// <summary>
        /// Section and key names, filled in Window_Loaded, for room colors (Color*) and fill colors
        /// (Fill*); the fixed sizes allow at most 5 sections and 10 keys per group.
        /// </summary>
        string[] ColorSecList = new string[5];
        string[] ColorKeyList = new string[10];
        string[] FillSecList = new string[5];
        string[] FillKeyList = new string[10];
        /// <summary>
        /// Name of the last clicked or restored button, e.g. "Tab2BtnFill13"; persisted on confirm
        /// and used to restore the highlight next time.
        /// </summary>
        string sLastSelectBtn = "";

        #endregion

        #region constructor

        /// <summary>
        /// Takes the page that receives the chosen color on unload, and the color to report when
        /// nothing else gets selected.
        /// </summary>
        public SettingDialogFillColor(MainPage page, int oldColor)
        {
            InitializeComponent();
            _page = page;
            _SelectedColor = oldColor;
            // Must follow InitializeComponent, because the panel fields are only assigned there.
            tabWrapPanelList = new WrapPanel[]{Tab1WrapPanel,Tab2WrapPanel,Tab3WrapPanel,Tab4WrapPanel,Tab5WrapPanel };
        }

        #endregion

        #region button and cursor operation

        /// <summary>
        /// This window will be load , init dialog position and result
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">RoutedEvent parameter</param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // initPanel creates the controls and sets Width and Height, so it must run before
            // centering, which uses those computed sizes against the work area.
            this.initPanel();
            this.Left = (SystemParameters.WorkArea.Width - this.Width) / 2;
            this.Top = (SystemParameters.WorkArea.Height - this.Height) / 2;

            // The name arrays have to be filled before LoadXml, which uses them as the section and
            // key names for each button's stored value.
            int count = Common.XmlInstance.XmlColor.GetItemsCount("RoomColorTabItem", "TabItemSectionName");

            for (int i = 0; i < count; i++)
            {
                ColorSecList[i] = "";
            }

            for (int i = 0; i < count; i++)
            {
                // Section i's name is item i of TabItemSectionName under RoomColorTabItem; "カラー"
                // plus the index is passed as the last argument, e.g. "カラー2" for i = 2.
                ColorSecList[i] = Common.XmlInstance.XmlColor.GetItemString("RoomColorTabItem", "TabItemSectionName", i, "カラー" + i);
            }

            count = Common.XmlInstance.XmlColor.GetItemsCount("RoomColorTabItem", "TabItemKeyName");

            for (int i = 0; i < count; i++)
            {
                ColorKeyList[i] = "";
            }

            for (int i = 0; i < count; i++)
            {
                // Key names come from TabItemKeyName, passing "0" as the last argument; they also
                // become the header labels above the room columns.
                ColorKeyList[i] = Common.XmlInstance.XmlColor.GetItemString("RoomColorTabItem", "TabItemKeyName", i, "0");
            }

            count = Common.XmlInstance.XmlColor.GetItemsCount("FillColorTabItem", "TabItemSectionName");

            for (int i = 0; i < count; i++)
            {
                FillSecList[i] = "";
            }

            for (int i = 0; i < count; i++)
            {
                // Fill sections are read from FillColorTabItem, independently of the room group,
                // passing "塗潰しカラー" plus the index as the last argument.
                FillSecList[i] = Common.XmlInstance.XmlColor.GetItemString("FillColorTabItem", "TabItemSectionName", i, "塗潰しカラー" + i);
            }

            count = Common.XmlInstance.XmlColor.GetItemsCount("FillColorTabItem", "TabItemKeyName");

            for (int i = 0; i < count; i++)
            {
                FillKeyList[i] = "";
            }

            for (int i = 0; i < count; i++)
            {
                FillKeyList[i] = Common.XmlInstance.XmlColor.GetItemString("FillColorTabItem", "TabItemKeyName", i, "0");
            }

            // Reads the user values rather than Default, for all rows (loadNo 0), then restores
            // the previously highlighted button.
            this.LoadXml(true, 0);
        }

        /// <summary>
        /// This window will be unload , pass the selected color to the page
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">RoutedEvent parameter</param>
        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            // DialogResult is not checked, so the current _SelectedColor reaches the page whether
            // the dialog closed through Yes, No or Escape.
            _page.SetColor_Set(_SelectedColor);
        }

        /// <summary>
        /// This window key event which use to watch esc
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">Key parameter</param>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                this.Close();
            }
        }

        /// <summary>
        /// cancel no btn event
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">RoutedEvent parameter</param>
        private void btnNo_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// yes results of events to save xml
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">RoutedEvent parameter</param>
        private void btnYes_Click(object sender, RoutedEventArgs e)
        {
            // Only this path persists anything; No and Escape close without saving, though the
            // selection is still passed on at unload.
            this.DialogResult = true;
            this.SaveXml();
            this.Close();
        }

        private void initPanel()
        {
            // Room buttons must be added before fill buttons, because children are appended in
            // order; each row then reads room buttons, a 10-wide gap, then fill buttons.
            this.initPanelColor();
            this.initPanelFill();
        }

        private void initPanelColor()
        {
            int count = Common.XmlInstance.XmlColor.GetItemsCount("RoomColorTabItem", "TabItemKeyName");
            // Each button and header box is 60 wide with 5-wide gaps, so labels sit above the
            // button columns; with 10 keys, a strip is 10*60 + 9*5 = 645 wide.
            int width = 60;

            for (int i = 0; i < count; i++)
            {
                string name = i.ToString();

                TextBox textBox = new TextBox();
                // Named "Txt0", "Txt1", …; LoadXmlColor looks these boxes up by that name to show
                // the key names.
                textBox.Name = "Txt" + name;
                textBox.Width = width;
                textBox.Height = 25;
                textBox.Text = i.ToString();
                textBox.VerticalContentAlignment = System.Windows.VerticalAlignment.Center;
                textBox.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center;
                Tab0WrapPanel.Children.Add(textBox);

                // Gaps go only between items, so n items get n-1 separators.
                if (i < count - 1)
                {
                    Border separator = new Border();
                    separator.Width = 5;
                    Tab0WrapPanel.Children.Add(separator);
                }
            }

            // Every one of the five panels gets a strip whatever the section count; rows at or
            // beyond that count are never painted by LoadXmlColor and stay white.
            for (int j = 0; j < tabWrapPanelList.Length; j++)
            {
                WrapPanel wp = tabWrapPanelList[j];

                var childName = "Tab" + (j + 1);

                for (int i = 0; i < count; i++)
                {
                    // The name encodes row and column, e.g. j = 1, i = 3 gives "Tab2Btn13";
                    // BtnSelectClear, LoadXmlColor and selectFillColorButton rebuild this exact
                    // string to find the button.
                    string name = j.ToString() + i.ToString();

                    Button button = new Button();
                    button.Name = childName + "Btn" + name;
                    button.Width = width;
                    button.Height = 50;
                    button.BorderThickness = new Thickness(1);
                    button.BorderBrush = new SolidColorBrush(Colors.Black);
                    button.Background = new SolidColorBrush(Colors.White);
                    // Wired to Click despite the handler's name; room buttons get no right-click
                    // handler, so their colors cannot be edited here.
                    button.Click += Btn_MouseLeftButtonDown;
                    wp.Children.Add(button);

                    if (i < count - 1)
                    {
                        Border separator = new Border();
                        separator.Width = 5;
                        wp.Children.Add(separator);
                    }
                }
            }

            // Layout is forced so that sizes are current before initPanelFill measures
            // Tab0WrapPanel.
            Tab0WrapPanel.UpdateLayout();
            this.SettingDialogFillColor_LayoutGrid.UpdateLayout();
            this.UpdateLayout();
        }

        private void initPanelFill()
        {
            // Includes the header row, so all six rows get the same 10-wide gap and the label
            // below sits above the fill strips.
            WrapPanel[] wrapPanelList = new WrapPanel[]
            { Tab0WrapPanel, Tab1WrapPanel,Tab2WrapPanel,Tab3WrapPanel,Tab4WrapPanel,Tab5WrapPanel };

            for (int j = 0; j < wrapPanelList.Length; j++)
            {
                Border separator = new Border();
                separator.Width = 10;
                wrapPanelList[j].Children.Add(separator);
            }

            TextBox textBox = new TextBox();
            textBox.Name = "TxtFill";
            textBox.Width = 220;
            textBox.Height = 25;
            // Label over the fill columns; it is read-only and not hit-testable, so it takes no
            // input.
            textBox.Text = "ユーザ設定色";
            textBox.VerticalContentAlignment = System.Windows.VerticalAlignment.Center;
            textBox.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center;
            textBox.IsReadOnly = true;
            textBox.IsReadOnly = true;
            textBox.IsHitTestVisible = false;
            Tab0WrapPanel.Children.Add(textBox);

            // Fill buttons use the FillColorTabItem key count, which can differ from the room
            // count.
            int count = Common.XmlInstance.XmlColor.GetItemsCount("FillColorTabItem", "TabItemKeyName");
            int width = 60;

            for (int j = 0; j < tabWrapPanelList.Length; j++)
            {
                WrapPanel wp = tabWrapPanelList[j];

                var childName = "Tab" + (j + 1);

                for (int i = 0; i < count; i++)
                {
                    string name = j.ToString() + i.ToString();

                    Button button = new Button();
                    // For example, row 0, column 4 gives "Tab1BtnFill04"; SaveXMLFill, LoadXmlFill
                    // and BtnSelectClear depend on this pattern.
                    button.Name = childName + "BtnFill" + name;
                    button.Width = width;
                    button.Height = 50;
                    button.BorderThickness = new Thickness(1);
                    button.BorderBrush = new SolidColorBrush(Colors.Black);
                    button.Background = new SolidColorBrush(Colors.White);
                    button.Click += Btn_MouseLeftButtonDown;
                    // Only fill buttons open a color picker on right click.
                    button.MouseRightButtonDown += Btn_MouseRightButtonDown;
                    wp.Children.Add(button);

                    if (i < count - 1)
                    {
                        Border separator = new Border();
                        separator.Width = 5;
                        wp.Children.Add(separator);
                    }

                }
            }

            // ActualWidth is only valid after layout, so this update must come before the size
            // calculation below.
            Tab0WrapPanel.UpdateLayout();
            SettingDialogFillColor_LayoutGrid.UpdateLayout();
            this.UpdateLayout();


            // Width is the header row's measured width plus a 40 margin; height is 75 per color
            // row plus 30, which is 405 for five rows.
            this.Width = Tab0WrapPanel.ActualWidth + 40;
            this.Height = 75 * tabWrapPanelList.Length + 30;
        }

        private void Btn_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            Button _button = sender as Button;
            // Replaces the button's color with what ColorDialog returns, seeded with the current
            // brush; this changes only the display, and _SelectedColor is updated only when the
            // button is clicked.
            _button.Background = new SolidColorBrush((new ColorDialog()).ShowColorDialog(_button.Background));
        }

        private void Btn_MouseLeftButtonDown(object sender, RoutedEventArgs e)
        {
            Button _button = sender as Button;

            // Recorded for LastSelectBtn, but written to the profile only when Yes is pressed.
            this.sLastSelectBtn = _button.Name;

            // Every strip is reset first, so the new red border is the only highlight among the
            // rows that are reset.
            this.BtnSelectClear();

            _button.BorderThickness = new Thickness(2);
            _button.BorderBrush = new SolidColorBrush(Colors.Red);

            // The brush's string form is what ColorConvert reads, so the selection follows the
            // button's current background, including a color just picked by right click.
            _SelectedColor = (new ColorConvert()).Brush2ColorRef(_button.Background.ToString());
        }

        private void BtnSelectClear()
        {
            // Rebuilds each room button name and resets it to a 1-wide black border; each lookup
            // scans the panel's children, giving rows × columns linear searches.
            int itemCntH = Common.XmlInstance.XmlColor.GetItemsCount("RoomColorTabItem", "TabItemSectionName");
            int itemCntW = Common.XmlInstance.XmlColor.GetItemsCount("RoomColorTabItem", "TabItemKeyName");

            for (int h = 0; h < itemCntH; h++)
            {
                for (int w = 0; w < itemCntW; w++)
                {
                    String name = "Tab" + (h + 1) + "Btn" + h.ToString() + w.ToString();
                    Button btn = this.getChildControlButton(tabWrapPanelList[h], name);

                    if (btn != null)
                    {
                        btn.BorderThickness = new Thickness(1);
                        btn.BorderBrush = new SolidColorBrush(Colors.Black);
                    }
                }
            }

            // Same reset for the fill strips, using the fill group's own section and key counts.
            itemCntH = Common.XmlInstance.XmlColor.GetItemsCount("FillColorTabItem", "TabItemSectionName");
            itemCntW = Common.XmlInstance.XmlColor.GetItemsCount("FillColorTabItem", "TabItemKeyName");

            for (int h = 0; h < itemCntH; h++)
            {
                for (int w = 0; w < itemCntW; w++)
                {
                    String name = "Tab" + (h + 1) + "BtnFill" + h.ToString() + w.ToString();
                    Button btn = this.getChildControlButton(tabWrapPanelList[h], name);

                    if (btn != null)
                    {
                        btn.BorderThickness = new Thickness(1);
                        btn.BorderBrush = new SolidColorBrush(Colors.Black);
                    }
                }
            }
        }

        private TextBox getChildControlTextBox(WrapPanel wrapPanel, string name)
        {
            TextBox RetButton = null;
            // Scans the panel's logical children in order; separators and buttons fail the cast
            // and are skipped, the first name match is returned, and null is returned when none
            // matches.
            foreach (Object obj in LogicalTreeHelper.GetChildren(wrapPanel))
            {
                TextBox button = obj as TextBox;

                if (button != null && button.Name == name)
                {
                    RetButton = button;
                    break;
                }
            }

            return RetButton;
        }

        private Button getChildControlButton(WrapPanel wrapPanel, string name)
        {
            Button RetButton = null;
            // Same scan for buttons; Borders and TextBoxes are skipped, and null means no button
            // in this panel has that name.
            foreach (Object obj in LogicalTreeHelper.GetChildren(wrapPanel))
            {
                Button button = obj as Button;

                if (button != null && button.Name == name)
                {
                    RetButton = button;
                    break;
                }
            }

            return RetButton;
        }

        #endregion

        #region load and save xml data and dialog result

        /// <summary>
        /// Load data from xml file
        /// </summary>
        private void LoadXml(bool userSetting = true, int loadNo = 0)
        {
            LoadXmlColor(userSetting, loadNo);

            LoadXmlFill(userSetting, loadNo);

            LoadLastSelectBtn(userSetting);
        }

        private void LoadLastSelectBtn(bool userSetting = true)
        {


            // Stored under the room section even when it names a fill button; an empty string
            // matches no button, so nothing is restored.
            String sLastClickBtn = Common.XmlInstance.XmlColor.GetDatumString("RoomColorTabItem", "LastSelectBtn", "");
            this.sLastSelectBtn = sLastClickBtn;

            int itemCntH =Common.XmlInstance.XmlColor.GetItemsCount("RoomColorTabItem", "TabItemSectionName");

            // Room and fill buttons share the same panels, so one name search per row finds either
            // kind; only rows below the room section count are searched.
            for (int h = 0; h < itemCntH; h++)
            {
                Button btn = this.getChildControlButton(tabWrapPanelList[h], sLastClickBtn);

                if (btn != null)
                {
                    // Clearing happens only after a match, so a saved name that finds no button
                    // leaves the current borders as they are.
                    BtnSelectClear();

                    btn.BorderThickness = new Thickness(2);
                    btn.BorderBrush = new SolidColorBrush(Colors.Red);

                    // Overrides the constructor's oldColor with the restored button's current
                    // color.
                    _SelectedColor = (new ColorConvert()).Brush2ColorRef(btn.Background.ToString());
                    break;
                }

            }
        }

        

        /// <summary>
        /// Load data from xml file
        /// </summary>
        private void LoadXmlColor(bool userSetting = true, int loadNo = 0)
        {
            int itemCntH = Common.XmlInstance.XmlColor.GetItemsCount("RoomColorTabItem", "TabItemSectionName");
            int itemCntW = Common.XmlInstance.XmlColor.GetItemsCount("RoomColorTabItem", "TabItemKeyName");

            for (int h = 0; h < itemCntH; h++)
            {
                // loadNo 0 loads every row; otherwise only row loadNo-1 is loaded, e.g. loadNo 2
                // repaints just Tab2WrapPanel.
                if (loadNo == 0 || (loadNo-1) == h)
                {
                    for (int w = 0; w < itemCntW; w++)
                    {
                        // The header boxes are filled once, while handling the first row, with the
                        // key names, and then locked against editing.
                        if (h == 0)
                        {
                            string ss = "Txt" + w.ToString();
                            TextBox textBox = this.getChildControlTextBox(this.Tab0WrapPanel, ss);

                            if (textBox != null)
                            {
                                textBox.Text = ColorKeyList[w];
                                textBox.IsReadOnly = true;
                                textBox.IsHitTestVisible = false;
                            }
                        }

                        String name = "Tab" + (h + 1) + "Btn" + h.ToString() + w.ToString();
                        Button btn = this.getChildControlButton(tabWrapPanelList[h], name);

                        if (btn != null)
                        {
                            int cr_value = 0;

                            // userSetting chooses the user profile; false reads XmlColor.Default
                            // for the same section/key pair.
                            if (userSetting)
                            {
                                cr_value = (int)(Common.XmlInstance.XmlColor.GetDatumDecimal(ColorSecList[h], ColorKeyList[w], 0));
                            }
                            else
                            {
                                cr_value = (int)(Common.XmlInstance.XmlColor.Default.GetDatumDecimal(ColorSecList[h], ColorKeyList[w], 0));
                            }


                            // The stored decimal is cast to int and converted to a Color, with 0
                            // passed as the last argument of the read above.
                            btn.Background = new SolidColorBrush((new ColorConvert()).Colorref2Color(cr_value));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Load data from xml file
        /// </summary>
        private void LoadXmlFill(bool userSetting = true, int loadNo = 0)
        {
            int itemCntH = Common.XmlInstance.XmlColor.GetItemsCount("FillColorTabItem", "TabItemSectionName");
            int itemCntW = Common.XmlInstance.XmlColor.GetItemsCount("FillColorTabItem", "TabItemKeyName");

            for (int h = 0; h < itemCntH; h++)
            {
                // Same row filter as LoadXmlColor, applied to the fill strips.
                if (loadNo == 0 || (loadNo - 1) == h)
                {
                    for (int w = 0; w < itemCntW; w++)
                    {
                        String name = "Tab" + (h + 1) + "BtnFill" + h.ToString() + w.ToString();
                        Button btn = this.getChildControlButton(tabWrapPanelList[h], name);

                        if (btn != null)
                        {
                            int cr_value = 0;

                            // Fill values are keyed by the fill section and key names, separately
                            // from the room values.
                            if (userSetting)
                            {
                                cr_value = (int)(Common.XmlInstance.XmlColor.GetDatumDecimal(FillSecList[h], FillKeyList[w], 0));
                            }
                            else
                            {
                                cr_value = (int)(Common.XmlInstance.XmlColor.Default.GetDatumDecimal(FillSecList[h], FillKeyList[w], 0));
                            }
                            btn.Background = new SolidColorBrush((new ColorConvert()).Colorref2Color(cr_value));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Save data to xml file
        /// </summary>
        private void SaveXml()
        {
            // Only fill colors are written, since room colors cannot be edited in this dialog.
            SaveXMLFill();


        }

        private void SaveXMLFill()
        {
            int itemCntH = Common.XmlInstance.XmlColor.GetItemsCount("FillColorTabItem", "TabItemSectionName");
            int itemCntW = Common.XmlInstance.XmlColor.GetItemsCount("FillColorTabItem", "TabItemKeyName");

            for (int h = 0; h < itemCntH; h++)
            {
                for (int w = 0; w < itemCntW; w++)
                {
                    String name = "Tab" + (h + 1) + "BtnFill" + h.ToString() + w.ToString();
                    Button btn = this.getChildControlButton(tabWrapPanelList[h], name);

                    if (btn != null)
                    {
                        // Every fill button's current background is written back, whether it was
                        // changed or not.
                        Common.XmlInstance.XmlColor.SetDatumDecimal(FillSecList[h], FillKeyList[w], (new ColorConvert()).Brush2ColorRef(btn.Background.ToString()));
                    }
                }
            }

            // The last clicked or restored name is saved even if no button currently carries it.
            Common.XmlInstance.XmlColor.SetDatumString("RoomColorTabItem", "LastSelectBtn", this.sLastSelectBtn);

            // The profile is saved only after all values have been set.
            Common.XmlInstance.XmlColor.SaveSettings();
        }

        private void selectFillColorButton()
        {
            // Searches the room strips first, then the fill strips, for the first button whose
            // color equals PaletteManager.MainPalette_DefColor_Fill, and highlights it.
            int itemCntH = Common.XmlInstance.XmlColor.GetItemsCount("RoomColorTabItem", "TabItemSectionName");
            int itemCntW = Common.XmlInstance.XmlColor.GetItemsCount("RoomColorTabItem", "TabItemKeyName");

            for (int h = 0; h < itemCntH; h++)
            {
                for (int w = 0; w < itemCntW; w++)
                {
                    String name = "Tab" + (h + 1) + "Btn" + h.ToString() + w.ToString();
                    Button btn = this.getChildControlButton(tabWrapPanelList[h], name);

                    if (btn != null)
                    {
                        int value = (new ColorConvert()).Brush2ColorRef(btn.Background.ToString());
                        if (PaletteManager.MainPalette_DefColor_Fill == value)
                        {
                            BtnSelectClear();

                            btn.BorderThickness = new Thickness(2);
                            btn.BorderBrush = new SolidColorBrush(Colors.Red);
                            // Only the border and focus change; _SelectedColor and sLastSelectBtn
                            // stay as they were.
                            btn.Focus();
                            return;
                        }
                    }
                }
            }

            // Reached only when no room button matched; if no fill button matches either, nothing
            // changes.
            itemCntH = Common.XmlInstance.XmlColor.GetItemsCount("FillColorTabItem", "TabItemSectionName");
            itemCntW = Common.XmlInstance.XmlColor.GetItemsCount("FillColorTabItem", "TabItemKeyName");

            for (int h = 0; h < itemCntH; h++)
            {
                for (int w = 0; w < itemCntW; w++)
                {
                    String name = "Tab" + (h + 1) + "BtnFill" + h.ToString() + w.ToString();
                    Button btn = this.getChildControlButton(tabWrapPanelList[h], name);

                    if (btn != null)
                    {
                        int value = (new ColorConvert()).Brush2ColorRef(btn.Background.ToString());
                        if (PaletteManager.MainPalette_DefColor_Fill == value)
                        {
                            BtnSelectClear();

                            btn.BorderThickness = new Thickness(2);
                            btn.BorderBrush = new SolidColorBrush(Colors.Red);
                            btn.Focus();
                            return;
                        }
                    }
                }
            }
        }

        #endregion
    }
}
