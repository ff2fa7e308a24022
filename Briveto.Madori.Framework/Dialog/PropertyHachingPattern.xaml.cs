/*
 * A WPF dialog that lets the user pick one of four flooring hatch patterns for the selected
 * elements and applies it. The constructor asks the main DB to expand the caller's selection into
 * `_targetList`. `Window_Loaded` takes the first hatching element in that list and checks the
 * radio button for its current pattern. Clicking a pattern image checks its radio button. OK
 * records an undo entry, writes the chosen pattern number to every hatching element in the list,
 * and then redraws the page.
 */
namespace Briveto.Madori.Framework.Dialog
{
    using Briveto.Madori.Common;
    using Briveto.Madori.DB;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// PropertyHachingPattern.xaml の相互作用ロジック
    /// </summary>
    public partial class PropertyHachingPattern : Window
    {
        /// <summary>
        /// Element ID that marks an element as hatching; both `Window_Loaded` and
        /// `ReflectProperties` cast to `BaseHatching` only after checking this value.
        /// </summary>
        private const int ELEM_ID_HATCHING = 9;

        private MainPage _page;

        //============================================================
        //
        // ハッチ要素
        //
        //============================================================
        private List<BaseElement> _targetList = new List<BaseElement>();

        public PropertyHachingPattern(MainPage page, List<BaseElement> targetList)
        {
            this.InitializeComponent();

            // `_page` must be assigned first, because the next statement reaches the main DB
            // through it.
            _page = page;

            // 同じ部材で線画を含んだリストを要素IDで作成
            _targetList = _page.MainDB.GetThisElemToElemList(targetList, true, false, false, false);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // 対象要素候補から最初の対象要素を取得

            BaseHatching targetElem = null;
            // Only the first hatching element sets the initial radio state. If several hatchings
            // with different patterns are selected, the dialog shows the first one's pattern, but
            // OK applies the chosen pattern to all of them.
            foreach (BaseElement elem in _targetList)
            {
                if (elem.ElemID == ELEM_ID_HATCHING)
                {
                    targetElem = (BaseHatching)elem;
                    break;
                }
            }

            // With no hatching element, the method returns after the message, before any radio
            // button is checked or any image is loaded. Pressing OK afterwards changes nothing,
            // because `ReflectProperties` finds no element with ID 9.
            if (targetElem == null)
            {
                // 該当要素がありません
                CalsarixMessageDialog dlg = new CalsarixMessageDialog("該当要素がありません", MessageBoxButton.OK, MessageBoxImage.Hand, "ＯＫ");
                dlg.Owner = this;
                dlg.ShowDialog();
                return;
            }

            //------------------------------------------------------------
            // ダイアログ初期化
            //------------------------------------------------------------

            switch (targetElem.GeHatchtPattern())
            {
                // `default` covers pattern 1 and every value not listed, so an unexpected number
                // such as 0 or 5 is shown as the vertical-stripe pattern.
                default:
                    // フローリングパターン(縦縞)
                    this.rdoColor1.IsChecked = true;
                    break;

                case 2:
                    // フローリングパターン(格子)
                    this.rdoColor2.IsChecked = true;
                    break;

                case 3:
                    // フローリングパターン(板目地)
                    this.rdoColor3.IsChecked = true;
                    break;

                case 4:
                    // フローリングパターン(木目)
                    this.rdoColor4.IsChecked = true;
                    break;
            }

            // 画像の変更
            this.PanelImageChange_Dialog("black");
        }

        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// The undo snapshot is taken before `ReflectProperties` so that undo restores the previous
        /// patterns, and the redraw follows so that the new patterns appear on screen.
        /// </summary>
        private void btnYes_Click(object sender, RoutedEventArgs e)
        {
            // Undoスタックに対象要素リストを格納
            _page.AddUndoStack(_page.MainDB, true);

            this.ReflectProperties();

            _page.ReDispCommand(true, false, true);

            // OK
            this.DialogResult = true;
            this.Close();
        }

        private void btnNo_Click(object sender, RoutedEventArgs e)
        {
            // 何もせずに終了

            this.Close();
        }

        private void ReflectProperties()
        {
            foreach (BaseElement row in _targetList)
            {
                if (row.ElemID == ELEM_ID_HATCHING)
                {
                    BaseHatching elem = (BaseHatching)row;

                    // If no radio button is checked, 0 is written. The checks are not exclusive,
                    // so if more than one reads true, the last one checked wins; for example, 2
                    // and 4 together give 4.
                    int iPattern = 0;

                    if (this.rdoColor1.IsChecked == true)
                    {
                        // フローリングパターン(縦縞)
                        iPattern = 1;
                    }
                    if (this.rdoColor2.IsChecked == true)
                    {
                        //  フローリングパターン(格子)
                        iPattern = 2;
                    }
                    if (this.rdoColor3.IsChecked == true)
                    {
                        //  フローリングパターン(板目地)
                        iPattern = 3;
                    }
                    if (this.rdoColor4.IsChecked == true)
                    {
                        //  フローリングパターン(木目)
                        iPattern = 4;
                    }

                    elem.SetHatchtPattern(iPattern);
                }
            }
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                Close();
            }
        }

        /// <summary>
        /// Only a left-button press acts. The image's `Name` picks the radio button, and because
        /// `default` falls into the `btnColor1` case, any other name selects pattern 1.
        /// </summary>
        private void btnColor_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                Image imgBtn = sender as Image;
                if (imgBtn == null)
                {
                    return;
                }
                string name = imgBtn.Name;
                switch (name)
                {
                    default:
                    case "btnColor1":
                        this.rdoColor1.IsChecked = true;
                        break;
                    case "btnColor2":
                        this.rdoColor2.IsChecked = true;
                        break;
                    case "btnColor3":
                        this.rdoColor3.IsChecked = true;
                        break;
                    case "btnColor4":
                        this.rdoColor4.IsChecked = true;
                        break;
                }
            }
        }

        // 図面に応じて、必要な背景に変更
        public void PanelImageChange_Dialog(string imgBlackWhite)
        {
            // Each entry pairs a pattern image with a file in "Rooms". `Exec` applies them all
            // using the variant named by `imgBlackWhite`, which `Window_Loaded` passes as "black".
            List<PanelImageChangeInfo> info = new List<PanelImageChangeInfo>();
            
            // フローリングパターン(縦縞)
            info.Add(new PanelImageChangeInfo(this.btnColor1, "Rooms", "フローリングパターン(縦縞).png"));

            // フローリングパターン(格子)
            info.Add(new PanelImageChangeInfo(this.btnColor2, "Rooms", "フローリングパターン(格子).png"));

            // フローリングパターン(板目地)
            info.Add(new PanelImageChangeInfo(this.btnColor3, "Rooms", "フローリングパターン(板目地).png"));

            // フローリングパターン(木目)
            info.Add(new PanelImageChangeInfo(this.btnColor4, "Rooms", "フローリングパターン(木目).png"));

            // 画像反映
            new PanelImageChangeInfo().Exec(imgBlackWhite, info);
        }
    }
}
