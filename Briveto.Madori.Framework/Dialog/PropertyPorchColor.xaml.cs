/*
 * Recolours the lines of porch groups, meaning group elements whose GroupName contains "ポーチ", with
 * one of four preset colour values chosen by radio button or swatch. Unlike the hatching dialogs,
 * the caller's list is stored as given. Window_Loaded reads the colour of the first line in the
 * first porch group to check a radio. btnYes_Click writes the chosen colour to every line of every
 * porch group in the list and then asks the page to redraw. The four presets equal the first four
 * hatching presets and appear in both handlers, so they must be changed together.
 */
using Briveto.Madori.DB;
using Briveto.Madori.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Briveto.Madori.DB;

namespace Briveto.Madori.Framework.Dialog
{
    /// <summary>
    /// PropertyPorchColor.xaml の相互作用ロジック
    /// </summary>
    public partial class PropertyPorchColor : Window
    {
        private MainPage _page;
        private List<BaseElement> _targetList = new List<BaseElement>();

        public PropertyPorchColor(MainPage page, List<BaseElement> targetList)
        {
            InitializeComponent();
            _page = page;
            // The list is kept exactly as passed in, so porch groups must appear in it directly
            // for either search to find them.
            _targetList = targetList;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            BaseGroup porchGroup = null;
            foreach (BaseElement elem in _targetList)
            {
                if (elem.ElemID == BaseDef.FIG_GROUP)
                {
                    BaseGroup group = elem as BaseGroup;
                    if (group.GroupName.Contains("ポーチ"))
                    {
                        porchGroup = group;
                        break;
                    }
                }
            }
            if (porchGroup == null)
            {
                new CalsarixMessageDialog("該当要素がありません", MessageBoxButton.OK, MessageBoxImage.Hand, "ＯＫ") { Owner = this }.ShowDialog();
                return;
            }
            BaseLine baseLine = null;
            // Only direct members of primList are searched, and only the first line decides which
            // radio is checked initially.
            foreach (BaseElement elem in porchGroup.primList)
            {
                if (elem.ElemID == BaseDef.FIG_LINE)
                {
                    baseLine = elem as BaseLine;
                    break;
                }
            }
            if (baseLine == null)
            {
                new CalsarixMessageDialog("該当要素がありません", MessageBoxButton.OK, MessageBoxImage.Hand, "ＯＫ") { Owner = this }.ShowDialog();
                return;
            }

            //線の色で初期化
            switch (baseLine.LineColor)
            {
                case 3289650:
                    rdoHatchColor1.IsChecked = true;
                    break;
                case 5460819:
                    rdoHatchColor2.IsChecked = true;
                    break;
                case 10197915:
                    rdoHatchColor3.IsChecked = true;
                    break;
                case 12829635:
                    rdoHatchColor4.IsChecked = true;
                    break;
                // There is no user-colour option here. Any unmatched colour, such as 255, shows as
                // the first preset, and pressing OK without choosing another swatch writes 3289650
                // to the lines.
                default:
                    //どれにも合致しない場合は、1番目の色を指定
                    rdoHatchColor1.IsChecked = true;
                    break;
            }
        }

        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {

        }

        private void btnNo_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnYes_Click(object sender, RoutedEventArgs e)
        {
            // iColor remains 0 if no radio is checked. Because each check is a separate if, a
            // later match overwrites an earlier one.
            int iColor = 0;
            if (rdoHatchColor1.IsChecked == true)
            {
                iColor = 3289650;
            }
            if (rdoHatchColor2.IsChecked == true)
            {
                iColor = 5460819;
            }
            if (rdoHatchColor3.IsChecked == true)
            {
                iColor = 10197915;
            }
            if (rdoHatchColor4.IsChecked == true)
            {
                iColor = 12829635;
            }

            // Window_Loaded stops at the first porch group, but this loop colours every porch
            // group in the list and every line element inside each one.
            foreach (BaseElement elem in _targetList)
            {
                if (elem.ElemID == BaseDef.FIG_GROUP)
                {
                    BaseGroup group = elem as BaseGroup;
                    if (group.GroupName.Contains("ポーチ"))
                    {
                        foreach (BaseElement porchElem in group.primList)
                        {
                            if (porchElem.ElemID == BaseDef.FIG_LINE)
                            {
                                (porchElem as BaseLine).LineColor = iColor;
                            }
                        }
                    }
                }
            }

            _page.ReDispCommand(true, false, true);
            this.DialogResult = true;
            this.Close();
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                this.Close();
            }
        }

        private void btnHatchColor_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                Border btn = sender as Border;
                if (btn != null)
                {
                    // Four swatches map to four radios. Any other Border name, including
                    // btnHatchColor1, selects the first preset.
                    switch (btn.Name)
                    {
                        case "btnHatchColor2":
                            rdoHatchColor2.IsChecked = true;
                            break;
                        case "btnHatchColor3":
                            rdoHatchColor3.IsChecked = true;
                            break;
                        case "btnHatchColor4":
                            rdoHatchColor4.IsChecked = true;
                            break;
                        default:
                            rdoHatchColor1.IsChecked = true;
                            break;
                    }
                }
            }
        }



    }
}
