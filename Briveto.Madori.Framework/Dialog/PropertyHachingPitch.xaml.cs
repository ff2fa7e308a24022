/*
 * Edits the pitch of hatching elements through a numeric box held between 50 and 999.
 * Window_Loaded shows the pitch of the first hatching element in the list returned by
 * MainDB.GetThisElemToElemList. btnYes_Click records an undo entry, writes the value as an int to
 * every hatching element through ReflectProperties, and then redraws the page.
 */
using Briveto.Madori.DB;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Briveto.Madori.DB;

namespace Briveto.Madori.Framework.Dialog
{
    /// <summary>
    /// PropertyHachingPitch.xaml の相互作用ロジック
    /// </summary>
    public partial class PropertyHachingPitch : Window
    {
        private MainPage _page;
        private List<BaseElement> _targetList = new List<BaseElement>();

        public PropertyHachingPitch(MainPage page, List<BaseElement> targetList)
        {
            InitializeComponent();
            _page = page;
            _targetList = _page.MainDB.GetThisElemToElemList(targetList, true, false, false, false);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            BaseHatching target = null;
            foreach (BaseElement elem in _targetList)
            {
                if (elem.ElemID == BaseDef.FIG_HATCH)
                {
                    // Only the first hatching element sets the value shown; the others are
                    // overwritten with the chosen value on apply.
                    target = (BaseHatching)elem;
                    break;
                }
            }
            if (target == null)
            {
                new CalsarixMessageDialog("該当要素がありません", MessageBoxButton.OK, MessageBoxImage.Hand, "ＯＫ") { Owner = this }.ShowDialog();
                return;
            }

            //ピッチの設定
            C1NumericBox.Value = target.Pitch;
            //フォーカスを入力に移動
            C1NumericBox.Focus();
        }

        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnYes_Click(object sender, RoutedEventArgs e)
        {
            // AddUndoStack is called while every pitch is still unchanged, and ReflectProperties
            // runs only after it.
            _page.AddUndoStack(_page.MainDB, true);

            //プロパティを反映
            ReflectProperties();

            _page.ReDispCommand(true, false, true);
            this.DialogResult = true;
            this.Close();
        }

        private void btnNo_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void ReflectProperties()
        {
            foreach (BaseElement elem in _targetList)
            {
                switch (elem.ElemID)
                {
                    case BaseDef.FIG_HATCH:
                        ((BaseHatching)elem).Pitch = (int)C1NumericBox.Value;
                        break;
                    default:
                        break;
                }
            }
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                this.Close();
            }
        }

        private void C1NumericBox_ValueChanged(object sender, C1.WPF.PropertyChangedEventArgs<double> e)
        {
            // Out-of-range entries are pulled back to the nearest bound, so 1200 becomes 999 and
            // 20 becomes 50.
            if (e.NewValue > 999)
            {
                C1NumericBox.Value = 999;
            }
            if (e.NewValue < 50)
            {
                C1NumericBox.Value = 50;
            }
        }

        private void btnValue_Click(object sender, RoutedEventArgs e)
        {
            // btnValue1 sets 100, btnValue3 sets 280, and any other button name, such as
            // btnValue2, sets 180. All three values lie inside the 50 to 999 clamp.
            Button btn = sender as Button;
            if (btn != null)
            {
                switch (btn.Name)
                {
                    case "btnValue1":
                        C1NumericBox.Value = 100;
                        break;
                    case "btnValue3":
                        C1NumericBox.Value = 280;
                        break;
                    default:
                        C1NumericBox.Value = 180;
                        break;
                }
            }
        }


    }
}
