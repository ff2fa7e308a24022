/*
 * Lets the user recolour hatching elements with one of five preset colour values or with a user
 * colour picked through a colour dialog. The constructor stores the list returned by
 * MainDB.GetThisElemToElemList. Window_Loaded reads the first hatching element in that list to set
 * the radio buttons and the user swatch. btnYes_Click writes a single colour to every hatching
 * element in the list and redraws the page. The five preset integers appear in both Window_Loaded
 * and btnYes_Click, so a change to one list must be mirrored in the other.
 */
using Briveto.Madori.DB;
using Briveto.Madori.Common;
using Briveto.Lib.XmlProfile;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Briveto.Madori.DB;

namespace Briveto.Madori.Framework.Dialog
{
    /// <summary>
    /// PropertyHachingColor.xaml の相互作用ロジック
    /// </summary>
    public partial class PropertyHachingColor : Window
    {
        private MainPage _page;
        private List<BaseElement> _targetList = new List<BaseElement>();

        public PropertyHachingColor(MainPage page, List<BaseElement> targetList)
        {
            InitializeComponent();
            _page = page;
            // The stored list is the result of the MainDB call on the caller's list, not the
            // caller's list itself, and both loading and applying work on it.
            _targetList = _page.MainDB.GetThisElemToElemList(targetList, true, false, false, false);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            BaseHatching target = null;
            // Only the first hatching element is read to set up the dialog. When several are in
            // the list, the rest simply take whatever colour is applied on OK.
            foreach (BaseElement elem in _targetList)
            {
                if (elem.ElemID == BaseDef.FIG_HATCH)
                {
                    target = elem as BaseHatching;
                    break;
                }
            }
            if (target == null)
            {
                new CalsarixMessageDialog("該当要素がありません", MessageBoxButton.OK, MessageBoxImage.Hand, "ＯＫ") { Owner = this }.ShowDialog();
                return;
            }

            //ユーザーカラーの初期化
            int userColor = (int)XmlInstance.XmlConfig.GetDatumDecimal("FLORING", "UserColor", (decimal)12829635);
            // The user swatch starts from the FLORING/UserColor setting, read as a decimal and
            // cast to int. When nothing is stored it falls back to 12829635, the same value as the
            // fourth preset.
            btnUserColor.Background = new SolidColorBrush(new ColorConvert().Colorref2Color(userColor));

            //ハッチング色で初期化
            int setColor = target.LineColor;
            // rdoSystem is checked before the switch so that a preset match leaves the dialog in
            // preset mode. The default branch then switches it to rdoUser.
            rdoSystem.IsChecked = true;
            switch (setColor)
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
                case 14408667:
                    rdoHatchColor5.IsChecked = true;
                    break;
                default:
                    //どれにも合致しない場合は、ユーザー色を指定
                    rdoUser.IsChecked = true;
                    // An unmatched colour replaces the configured user colour on the swatch. For
                    // example, a LineColor of 255 checks rdoUser and shows 255 on the swatch.
                    btnUserColor.Background = new SolidColorBrush(new ColorConvert().Colorref2Color(target.LineColor));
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
            // iColor stays 0 when no preset radio is checked. Because each check is a separate if,
            // the later one in this order would win if several were checked.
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
            if (rdoHatchColor5.IsChecked == true)
            {
                iColor = 14408667;
            }

            int iUserColor = 0;
            // The user colour is read back from the swatch brush's string form, so whatever
            // Window_Loaded or the picker last put on the swatch is what gets applied.
            iUserColor = new ColorConvert().Brush2ColorRef(btnUserColor.Background.ToString());

            int setColor = 0;
            if (rdoSystem.IsChecked == true)
            {
                setColor = iColor;
            }
            else
            {
                setColor = iUserColor;
            }

            // Every hatching element in the list gets the same colour, not only the one read in
            // Window_Loaded.
            foreach (BaseElement elem in _targetList)
            {
                if (elem.ElemID == BaseDef.FIG_HATCH)
                {
                    elem.LineColor = setColor;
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

        /// <summary>
        /// A left click on a swatch Border selects preset mode and the matching radio. Any name not
        /// listed, including btnHatchColor1, selects the first preset.
        /// </summary>
        private void btnHatchColor_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                Border btn = sender as Border;
                if (btn != null)
                {
                    rdoSystem.IsChecked = true;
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
                        case "btnHatchColor5":
                            rdoHatchColor5.IsChecked = true;
                            break;
                        default:
                            rdoHatchColor1.IsChecked = true;
                            break;
                    }
                }
            }
        }

        private void btnUserColorSentaku_Click(object sender, RoutedEventArgs e)
        {
            // Brushes are compared by string because a new SolidColorBrush is created each time,
            // so reference comparison would always differ. rdoUser is checked only when the picked
            // colour actually changed.
            string strPrevColor = btnUserColor.Background.ToString();
            btnUserColor.Background = new SolidColorBrush(new ColorDialog().ShowColorDialog(btnUserColor.Background));
            if (strPrevColor != btnUserColor.Background.ToString())
            {
                rdoUser.IsChecked = true;
            }
        }
    }
}
