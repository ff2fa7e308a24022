/*
 * Sets wall elements to one of three line widths defined by DialogManager. The constructor has the
 * page's database build the working list, and Window_Loaded checks the radio that matches the
 * first wall element's current width. OK writes the chosen width to every wall element in the list
 * and redraws the page, while Cancel and Escape close without writing.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Briveto.Madori.DB;
using Briveto.Madori.Common;
using System.Collections.Generic;
namespace Briveto.Madori.Framework.Dialog
{
    public partial class PropertyWallWidth : Window
    {
        MainPage _page;
        List<BaseElement> _targetList = new List<BaseElement>();

        public PropertyWallWidth(MainPage page, List<BaseElement> targetList)
        {
            this.InitializeComponent();

            this._page = page;
            // Same database expansion as the other property dialogs; only entries for which
            // IsWallElement3 is true are read or written.
            this._targetList = this._page.MainDB.GetThisElemToElemList(targetList, true, false, false, false);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Only the first wall element sets the initial radio, while OK writes the width to
            // every wall element in the list.
            BaseElement targetElem = null;
            foreach (BaseElement elem in this._targetList)
            {
                if (elem.IsWallElement3())
                {
                    targetElem = elem;
                    break;
                }
            }
            if (targetElem == null)
            {
                // Without a wall element no radio is checked, and OK then has nothing to write.
                new CalsarixMessageDialog("該当要素がありません", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error, "ＯＫ") { Owner = this }.ShowDialog();
                return;
            }
            int width = targetElem.LineWidth;
            // Any width that is not one of the three DialogManager wall thicknesses shows as medium.
            switch (width)
            {
                case DialogManager.WallWidthDialog_WallThickSmall:

                    this.rdoHoso.IsChecked = true;
                    break;

                case DialogManager.WallWidthDialog_WallThickMiddle:
                default:

                    this.rdoTyuu.IsChecked = true;
                    break;

                case DialogManager.WallWidthDialog_WallThickLarge:

                    this.rdoFuto.IsChecked = true;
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
            // h stays 0 only if no radio is checked, which happens only when Window_Loaded found
            // no wall, so the loop below writes nothing.
            int h = 0;

            if (rdoHoso.IsChecked == true)
            {
                h = DialogManager.WallWidthDialog_WallThickSmall;
            }
            if (rdoTyuu.IsChecked == true)
            {
                h = DialogManager.WallWidthDialog_WallThickMiddle;
            }
            if (rdoFuto.IsChecked == true)
            {
                h = DialogManager.WallWidthDialog_WallThickLarge;
            }


            // Every wall element in the list gets the new width.
            foreach (BaseElement elem in this._targetList)
            {
                if (elem.IsWallElement3())
                {
                    elem.LineWidth = h;
                }
            }
            // Redraw after all widths are set, so every changed wall shows its new thickness.
            this._page.ReDispCommand(true, false, true);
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
    }
}
