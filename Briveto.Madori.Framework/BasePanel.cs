/*
 * Builds one palette tab's button panel from comma-separated command entries read from the
 * XmlPalette section named by the palette's SecName. The constructor loads the entries into
 * lstData and turns each entry into one child of a WrapPanel: a label for SEPARATOR, a hidden
 * placeholder for SPACE, otherwise a clickable toggle button. It then puts the panel in the tab
 * item, sizes the matching dock control and checks the button at the saved CmdNo. Because each
 * entry adds exactly one child, an entry's index in lstData equals its child index, and
 * SetButtonCheckedPanel relies on this. Clicks run the matched entry through AnalyseCommand.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Briveto.Madori.Common;
using Briveto.Madori.Framework.Command;
using Briveto.Madori.Framework;
using C1.WPF;
using C1.WPF.Docking;

namespace Briveto.Madori.Framework{
    public class BasePanel{
        MainPage mainPage;
        PaletteStruct pltName;
        /// <summary>
        /// Tags of the visible, clickable buttons; only its count is read, to skip checking when
        /// the panel has none.
        /// </summary>
        List<String> lstBtn = new List<string>();
        /// <summary>
        /// Raw entries in file order; an entry's index is both its command number and its child
        /// position in the WrapPanel.
        /// </summary>
        List<String> lstData = new List<string>();
        //解析対象のシート名
        string secName = "";

        /// <summary>
        /// コンストラクター
        /// </summary>
        /// <param name="page"></param>
        /// <param name="paletteName"></param>
        public BasePanel(MainPage page, ref PaletteStruct paletteName)
        {
            this.mainPage = page;
            pltName = paletteName;

            this.secName = paletteName.SecName;

            //データをxmlから取得する
            LoadData();
            //ボタンの作成
            MakeButton();
            SetButtonCheckedPanel(pltName.CmdNo);
        }

        /// <summary>
        /// XMLファイルよりデータを取り込みリストにする
        /// </summary>
        private void LoadData()
        {
            int cnt = XmlInstance.XmlPalette.GetItemsCount(secName, "UserCommand");
            for (int ii = 0; ii < cnt; ii++)
            {
                // Each entry is kept as one string and split later in MakeButton; every entry
                // needs at least five comma-separated fields, because data[4] is read for all of
                // them.
                string data = XmlInstance.XmlPalette.GetItemString(secName, "UserCommand", ii, "");
                    lstData.Add(data);
            }
        }

        /// <summary>
        /// ボタンスタイル名の取得
        /// </summary>
        /// <returns></returns>
        private string GetStyleNameButton(string type)
        {
            // For example, a StyleType of 3 gives ComStyle_Tgl3A here, and ComStyle_Img3A and
            // SizeW3 from the two helpers below.
            return String.Format("{0}{1}A", "ComStyle_Tgl", type);
        }

        /// <summary>
        /// ボタン画像スタイル名の取得
        /// </summary>
        /// <returns></returns>
        private string GetStyleNameImage(string type)
        {
            return String.Format("{0}{1}A", "ComStyle_Img", type);
        }

        /// <summary>
        /// ウィンドウ幅スタイル名の取得
        /// </summary>
        /// <returns></returns>
        private string GetStyleNameWidth(string type)
        {
            return String.Format("{0}{1}", "SizeW", type);
        }

        /// <summary>
        /// ボタンを作る
        /// </summary>
        private void MakeButton()
        {
            //XMLデータよりボタンのスタイル取得
            int typeNo = (int)XmlInstance.XmlPalette.GetDatumDecimal(secName, "StyleType", 3);
            // StyleType falls back to 3 when missing; it multiplies the separator width and
            // divides the entry count for the row calculation below, so it must be non-zero.
            String btnStyle = GetStyleNameButton(typeNo.ToString());
            String imageStyle = GetStyleNameImage(typeNo.ToString());

            //格納用パネルの作成
            WrapPanel panel = new WrapPanel();

            //リストに格納されているボタンタグの数を数えてボタンを作る
            for (int ii = 0; ii < lstData.Count; ii++)
            {
                // Fields used: 1 and 2 are the grid row and column, 3 and 5 the image arguments (5
                // is the label height for separators), 4 the tag, 6 the label text and 7 the font
                // size.
                String[] data = lstData[ii].Split(',');

                // SEPARATOR is tested before SPACE, so a tag containing both becomes a label; a
                // separator entry needs eight fields because data[7] is read.
                if (data[4].IndexOf("SEPARATOR") != -1)
                {
                    //スペースのみのレイアウト用のボタンを作る
                    Label lbl = new System.Windows.Controls.Label();
                    lbl.Content = (data[6].Length == 0 ? "" : data[6]);
                    lbl.Name = data[4];
                    lbl.Height = int.Parse(data[5]);
                    lbl.FontSize = data[7].Length == 0 ? lbl.FontSize : int.Parse(data[7]);
                    // For example, the width is 108 when StyleType is 3.
                    lbl.Width = typeNo * 36;
                    lbl.Background = Application.Current.Resources["SystemBackColor"] as Brush;
                    lbl.Foreground = Application.Current.Resources["SystemForeColor"] as Brush;
                    lbl.VerticalContentAlignment = VerticalAlignment.Top;
                    lbl.HorizontalContentAlignment = HorizontalAlignment.Center;
                    lbl.Padding = new Thickness(0);
                    lbl.BorderThickness = new Thickness(0);
                    panel.Children.Add(lbl);
                }
                else
                {
                    //ボタンタグだった場合
                    bool isNotVisble = false;

                    //スペースのボタンを作る
                    if (data[4].IndexOf("SPACE") != -1)
                    {
                        // A SPACE entry still adds a button, so it takes up a slot and keeps child
                        // indexes aligned with lstData, but it gets no tooltip, no click handler
                        // and no lstBtn entry.
                        isNotVisble = true;
                    }

                    ToggleButton btn = new ToggleButton();
                    btn.Style = Application.Current.Resources[btnStyle] as Style;
                    //ボタンスタイルをデフォルトから変える
                    btn.Style = Application.Current.Resources["CalsarixToggleButton"] as Style;

                    // Size resources are read as text and parsed, so SizeH and SizeW<typeNo> must
                    // exist and hold numeric values.
                    string val = Application.Current.Resources["SizeH"].ToString();
                    btn.Height = double.Parse(val);
                    val = Application.Current.Resources[GetStyleNameWidth(typeNo.ToString())].ToString();
                    btn.Width = double.Parse(val);
                    btn.BorderThickness = new Thickness(0);

                    if (isNotVisble == false)
                    {
                        string tag = data[4];
                        // The tooltip carries the tag, which btn_Click reads back as the button
                        // name to find the command.
                        btn.ToolTip = tag;
                        btn.Click += new RoutedEventHandler(btn_Click);
                        PaletteImageLoad paletteImageLoad = new PaletteImageLoad();
                        Image img = paletteImageLoad.ImgFileLoad(data[3], data[5]);
                        if (img != null)
                        {
                            img.Style = Application.Current.Resources[imageStyle] as Style;
                            btn.Content = img;
                        }
                        btn.SetValue(Grid.RowProperty, int.Parse(data[1]));
                        btn.SetValue(Grid.ColumnProperty, int.Parse(data[2]));
                        lstBtn.Add(tag);
                    }
                    else
                    {
                        btn.Visibility = Visibility.Hidden;
                        btn.IsHitTestVisible = false;
                    }
                    panel.Children.Add(btn);
                }
            }
            ((ContentControl)this.pltName.C1TabItem).Content = panel;

            //パレットの幅の調整　行の最大値の取得
            foreach (C1DockTabControl c in mainPage.DockPanelLayoutRoot.Items)
            {
                // The dock control is found by comparing its Name with the tab header text passed
                // through changeTabTitleName.
                string colName = mainPage.changeTabTitleName(((C1.WPF.C1TabItem)this.pltName.C1TabItem).Header.ToString());
                if (c.Name == colName)
                {
                    // The row count is the entry count divided by typeNo and rounded up, with
                    // separators and spaces counted too: 7 entries with StyleType 3 give 2 + 1 = 3
                    // rows, adding 108 to MinHeight.
                    int val = lstData.Count / typeNo;
                    int val2 = lstData.Count % typeNo > 0 ? 1 : 0;

                    c.DockHeight = c.MinHeight + (36 * (val + val2));
                    break;
                }
            }
        }

        /// <summary>
        /// ボタンのクリック時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_Click(object sender, RoutedEventArgs e)
        {
            string btnName = ((ToggleButton)sender).ToolTip.ToString();

            // Without a page, the click's own toggle is undone by re-applying the saved check
            // state.
            if (mainPage == null)
            {
                SetButtonCheckedPanel(pltName.CmdNo);
                return;
            }

            //ヘルプボタンでなければ描画中断
            if (btnName != "ヘルプ")
            {
                // Any button other than help ends the running command first, and turns trace mode
                // on only when this panel is the trace-mode palette.
                mainPage.EndCurrentCommand();
                mainPage.SetTraceMode(secName == PaletteManager.TraceModePalette.SecName);
            }

            //ボタンのコマンドから解析
            int idx = AnalyseCommand.IdentifyCommand(btnName, lstData);
            if (idx != -1)
            {
                AnalyseCommand analyse = new AnalyseCommand(mainPage, pltName);
                analyse.Execute(lstData[idx]);

                //選択されたパレットのコマンドIDを保存
                pltName.CmdNo = idx;
                // EndCurrentCommand がチェックを外したので、始まったコマンドのボタンをチェックする
                SetButtonCheckedPanel(mainPage.CurrentCommand != null ? idx : -1);
            }
            mainPage.SetButtonMenuToggle(false);

            bool closeFlg = true;
            // Help leaves the palette open and clears its own check, so it does not stay selected.
            if (btnName == "ヘルプ")
            {
                closeFlg = false;
                ((ToggleButton)sender).IsChecked = false;
            }

            // The palette hides itself after a command only when MainPage reports auto-close for
            // this section.
            if ((mainPage.IsSubPaletteAutoClose(this.pltName.SecName) == true) && (closeFlg == true))
            {
                this.pltName.C1TabCtrl.DockMode = DockMode.Hidden;
            }
        }

        /// <summary>
        /// パネル全てのトグルボタンのチェックを外す
        /// </summary>
        public void AllButtonUnCheckedPanel()
        {
            //パネルからWrapPanelを取り出し
            WrapPanel wp1 = ((ContentControl)this.pltName.C1TabItem).Content as WrapPanel;
            if (wp1 != null)
            {
                //WrapPanelからToggleButtonを取り出し
                foreach (var ch in LogicalTreeHelper.GetChildren(wp1))
                {
                    ToggleButton btn = ch as ToggleButton;
                    if (btn != null)
                    {
                        btn.IsChecked = false;
                    }
                }
            }
        }

        /// <summary>
        /// パネルのトグルボタンのチェックを入れる
        /// </summary>
        public void SetButtonCheckedPanel(int no)
        {
            //一旦全てチェックを外す
            AllButtonUnCheckedPanel();

            //値がマイナスだった場合
            if (no < 0)
            {
                // A negative number only clears the checks, as btn_Click does when no command has
                // started.
                return;
            }

            //ボタンがなかった場合
            if (lstBtn.Count == 0)
            {
                return;
            }

            //パレットからWrapPanelを取り出し
            WrapPanel wp1 = ((ContentControl)this.pltName.C1TabItem).Content as WrapPanel;
            if (wp1 != null)
            {
                // tgNo counts every child, labels and hidden placeholders included, starting at 0
                // for the first; if the child at position no is a label, nothing is checked.
                int tgNo = -1;
                //WrapPanelからToggleButtonを取り出し
                foreach (var ch in LogicalTreeHelper.GetChildren(wp1))
                {
                    tgNo++;
                    if (tgNo == no)
                    {
                        ToggleButton btn = ch as ToggleButton;
                        if (btn != null)
                        {
                            btn.IsChecked = true;
                        }
                    }
                }
            }
        }
    }
}
