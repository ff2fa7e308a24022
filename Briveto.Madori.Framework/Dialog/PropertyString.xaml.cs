/*
 * Edits the text-string elements of the main page in a WPF dialog: font, size, colour, horizontal
 * or vertical direction, background transparency and an alignment point picked from nine radio
 * buttons. The constructor has the page's database turn the passed list into the working list, and
 * Window_Loaded fills the font and size lists and shows the values of the first string element in
 * it. OK saves an undo snapshot, writes the chosen values to every string element in the list,
 * then redraws the page. Cancel, Escape and unloading only close the window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using Briveto.Madori.DB;
using Briveto.Madori.Common;
using System.Collections.Generic;
using System.IO;
namespace Briveto.Madori.Framework.Dialog
{
    public partial class PropertyString : Window
    {
        MainPage _page;
        List<BaseElement> _targetList = new List<BaseElement>();

        public PropertyString(MainPage page, List<BaseElement> targetList)
        {
            this.InitializeComponent();

            this._page = page;
            // The working list is whatever the database call returns for the passed elements;
            // Window_Loaded and ReflectProperties both act only on its FIG_STRING entries.
            this._targetList = this._page.MainDB.GetThisElemToElemList(targetList, true, false, false, false);

        }

        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnNo_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnYes_Click(object sender, RoutedEventArgs e)
        {
            // The snapshot is taken before ReflectProperties changes anything, so undo brings back
            // the values from before the edit; taken afterwards, it would hold the edited values.
            this._page.AddUndoStack(this._page.MainDB, true);
            this.ReflectProperties();
            // Redraw only after every element has been written, so the page shows the new fonts
            // and sizes.
            this._page.ReDispCommand(true, false, true);
            this.DialogResult = true;
            this.Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

            // Each font entry is a Label drawn in its own family at size 16, so the list previews
            // each font; the selection below is matched against the Label's Content text.
            cmbFont.Items.Clear();
            foreach (System.Collections.Generic.KeyValuePair<string, FontFamily> pair in new FontManager().SystemFontList)
            {
                Label newFont = new Label();
                newFont.Content = pair.Key;
                newFont.FontFamily = pair.Value;
                newFont.FontSize = 16;
                this.cmbFont.Items.Add(newFont);
            }
            cmbSize.Items.Clear();
            // Each size entry must parse as a number, because the selection loop below reads them
            // with Double.Parse.
            foreach (String s in new FontManager().SystemFontSize)
            {
                this.cmbSize.Items.Add(s);
            }

            // Only the first string element supplies the values shown, even when several are
            // selected.
            BaseString targetString = null;
            foreach (BaseElement elem in this._targetList)
            {
                if (elem.ElemID == BaseDef.FIG_STRING)
                {
                    targetString = (BaseString)elem;
                    break;
                }
            }
            if (targetString == null)
            {
                // With no string element the controls stay unselected; OK still works, but
                // ReflectProperties then changes nothing.
                new CalsarixMessageDialog("該当要素がありません",System.Windows.MessageBoxButton.OK,System.Windows.MessageBoxImage.Error,"ＯＫ") { Owner = this }.ShowDialog();
                return;
            }

            targetString.IsKindInfoFree();

            // The font must match by exact name; if none matches, SelectedIndex stays -1.
            for (int idxFont = 0; idxFont < this.cmbFont.Items.Count; idxFont++)
            {
                Label itemFont = (Label)this.cmbFont.Items[idxFont];
                if (targetString.FontName == itemFont.Content.ToString())
                {
                    this.cmbFont.SelectedIndex = idxFont;
                    break;
                }
            }
            for (int idxSize = 0; idxSize < this.cmbSize.Items.Count; idxSize++)
            {
                Double targetSize = Double.Parse(this.cmbSize.Items[idxSize].ToString());
                // Exact double comparison: an element at 10.5 selects an entry only if that entry
                // parses to exactly 10.5.
                if (targetString.FontSize == targetSize)
                {
                    this.cmbSize.SelectedIndex = idxSize;
                    break;
                }
            }

            // LineColor holds the text colour, converted to a WPF Color to fill the swatch.
            this.fontColor.Fill = new SolidColorBrush(new ColorConvert().Colorref2Color(targetString.LineColor));

            // DirectInfo 0 shows as horizontal, and any other value as vertical; ReflectProperties
            // compares against 0 and 1.
            if (targetString.DirectInfo == 0)
            {
                rdoTateYokoH.IsChecked = true;
            }
            else
            {
                rdoTateYokoV.IsChecked = true;
            }

            // BackTransPerent 0 checks rdoTransOn and any other value checks rdoTransOff; OK
            // writes back 0 or 1 only.
            if (targetString.BackTransPerent == 0)
            {
                this.rdoTransOn.IsChecked = true;
            }
            else
            {
                this.rdoTransOff.IsChecked = true;
            }

            BitmapImage bitmapImage = new BitmapImage(new Uri(System.IO.Path.Combine(System.IO.Path.Combine(System.IO.Path.Combine(new CalsarixSystemPath().GetSystemImages(), "ツールバー"), "black"), "線色.png")));
            this.FontColorImg.Source = bitmapImage;   

            // The direction radio is set before this, so the vertical case has already disabled
            // the alignment group through rdoTateYokoV_Checked.
            int hvNo = this.getElemHV(targetString);

            this.setRadioHV(hvNo);

        }

        private void rdoTrans_Checked(object sender, RoutedEventArgs e)
        {

        }

        private void ReflectProperties()
        {

            // Read once, before the loop, so every element gets the same alignment point.
            int HVPoint = this.getRadioHV();

            foreach (BaseElement elem in this._targetList)
            {
                if (elem.ElemID == BaseDef.FIG_STRING)
                {
                    BaseString targetString = (BaseString)elem;
                    targetString.FontName = this.cmbFont.Text;
                    // An empty or non-numeric size text keeps the element's current size.
                    double newFontSize;
                    if (Double.TryParse(this.cmbSize.Text, out newFontSize))
                    {
                        targetString.FontSize = newFontSize;
                    }
                    // The swatch brush goes through its string form, such as "#FF000000", and is
                    // turned back into a colour value for the element.
                    targetString.LineColor = new ColorConvert().Brush2ColorRef(this.fontColor.Fill.ToString());

                    // Set only when the chosen direction differs from the element's: for example,
                    // DirectInfo 0 with vertical chosen gives true, and DirectInfo 1 with vertical
                    // chosen gives false.
                    bool isChangeDirect = false;
                    if (this.rdoTateYokoH.IsChecked == true)
                    {
                        if (targetString.DirectInfo != 0)
                        {
                            isChangeDirect = true;
                        }
                    }
                    else
                    {
                        if (targetString.DirectInfo != 1)
                        {
                            isChangeDirect = true;
                        }
                    }

                    // Fixed-kind and free-kind strings change direction through different methods,
                    // each told whether the direction flips.
                    if (!targetString.IsKindInfoFree())
                    {
                        targetString.ChangeDirectFixString(isChangeDirect);
                    }
                    else
                    {
                        targetString.ChangeDirectFreeString(isChangeDirect);
                    }

                    if (this.rdoTransOn.IsChecked == true)
                    {
                        targetString.BackTransPerent = 0;
                    }
                    else
                    {
                        targetString.BackTransPerent = 1;
                    }

                    // For fixed-kind strings, width and height are recalculated after the font,
                    // size and direction change, then laid out again without a further flip.
                    if (!targetString.IsKindInfoFree())
                    {
                        double newWidth = 0;
                        double newHeight = 0;
                        targetString.CalcSize(targetString.DirectInfo, ref newWidth, ref newHeight, 1);
                        targetString.Width = newWidth;
                        targetString.Height = newHeight;
                        targetString.ChangeDirectFixString(false);
                    }


                    //HV値反映
                    this.setElemHV(targetString, HVPoint);

                }
            }

        }

        private void btnLineColor_Click(object sender, RoutedEventArgs e)
        {
            ColorDialog colorDialog = new ColorDialog();

            // The colour dialog starts from the current swatch; the result changes only the swatch
            // until OK writes it to the elements.
            fontColor.Fill = new SolidColorBrush(colorDialog.ShowColorDialog(fontColor.Fill));
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                this.Close();
            }
        }

        /// <summary>
        /// Values 1 to 9 check the matching radio; any other value leaves all nine unchecked.
        /// </summary>
        private void setRadioHV(int nameNo)
        {
            if (nameNo == 1)
            {
                this.rdoHV1.IsChecked = true;
            }
            if (nameNo == 2)
            {
                this.rdoHV2.IsChecked = true;
            }
            if (nameNo == 3)
            {
                this.rdoHV3.IsChecked = true;
            }

            if (nameNo == 4)
            {
                this.rdoHV4.IsChecked = true;
            }
            if (nameNo == 5)
            {
                this.rdoHV5.IsChecked = true;
            }
            if (nameNo == 6)
            {
                this.rdoHV6.IsChecked = true;
            }
            if (nameNo == 7)
            {
                this.rdoHV7.IsChecked = true;
            }
            if (nameNo == 8)
            {
                this.rdoHV8.IsChecked = true;
            }
            if (nameNo == 9)
            {
                this.rdoHV9.IsChecked = true;
            }

        }

        private void setElemHV(BaseString elemStr, int nameNo)
        {
            elemStr.setAlignmentPoint(nameNo);
        }

        private int getRadioHV()
        {
            // Stays 0 when no alignment radio is checked; each later check overwrites an earlier
            // one.
            int nameNo = 0;
            if (this.rdoHV1.IsChecked == true)
            {
                nameNo = 1;
            }
            if (this.rdoHV2.IsChecked == true)
            {
                nameNo = 2;
            }
            if (this.rdoHV3.IsChecked == true)
            {
                nameNo = 3;
            }
            if (this.rdoHV4.IsChecked == true)
            {
                nameNo = 4;
            }
            if (this.rdoHV5.IsChecked == true)
            {
                nameNo = 5;
            }
            if (this.rdoHV6.IsChecked == true)
            {
                nameNo = 6;
            }
            if (this.rdoHV7.IsChecked == true)
            {
                nameNo = 7;
            }
            if (this.rdoHV8.IsChecked == true)
            {
                nameNo = 8;
            }
            if (this.rdoHV9.IsChecked == true)
            {
                nameNo = 9;
            }
            // Vertical text always gets alignment point 1, whatever radio is checked, which
            // matches the alignment group being disabled for vertical.
            if (this.rdoTateYokoV.IsChecked == true)
            {
                nameNo = 1;
            }


            return nameNo;
        }

        private int getElemHV(BaseString elemStr)
        {

            return elemStr.getAlignmentPoint();

        }

        private void rdoHV_Checked(object sender, RoutedEventArgs e)
        {

        }

        private void rdoTateYokoV_Checked(object sender, RoutedEventArgs e)
        {
            // The alignment group is enabled first and then disabled again only while vertical is
            // checked.
            HVType.IsEnabled = true;
            if (rdoTateYokoV.IsChecked == true)
            {
                HVType.IsEnabled = false;
            }
        }

    }
}
