/*
 * Lets the user pick the partition-wall line color from five fixed values and stores the choice
 * both in the shared XML settings and in PaletteManager. On load the window checks that the
 * targets include a wall element, then selects the radio button matching the saved setting. On Yes
 * the checked button is mapped back to its value, written, persisted and followed by a redraw of
 * the main page. Clicking a color swatch only checks its radio button.
 */
using log4net;
using Briveto.Lib.XmlProfile;
using Briveto.Madori.Common;
using Briveto.Madori.DB;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Briveto.Madori.Framework.Dialog
{
    public partial class PropertyWallColor : Window
    {
        private MainPage _page;
        private List<BaseElement> _targetList = new List<BaseElement>();

        public PropertyWallColor(MainPage page, List<BaseElement> targetList)
        {
            InitializeComponent();

            _page = page;

            // Replaces the empty initial list with the database lookup result; only this result is
            // searched on load.
            _targetList = _page.MainDB.GetThisElemToElemList(targetList, true, false, false, false);
        }

        #region イベント
        /// -----------------------------------------------------
        /// <summary>
        ///     Ｗｉｎｄｏｗ＿Ｌｏａｄｅｄ</summary>
        /// -----------------------------------------------------
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            BaseElement elem = null;

            foreach (var bElem in _targetList)
            {
                // Only the presence of a wall element matters; the element's own data is not read
                // afterwards.
                if (bElem.IsWallElement4(false))
                {
                    elem = bElem;
                    break;
                }
            }

            // With no wall element an error is shown and loading stops here, so this handler
            // selects no radio button.
            if (elem == null)
            {
                var custmsg = new CalsarixMessageDialog("該当要素がありません", MessageBoxButton.OK, MessageBoxImage.Error, "ＯＫ");
                custmsg.Owner = this;
                custmsg.ShowDialog();
                return;
            }

            //リード
            int COLOR = (int)XmlInstance.XmlConfig.GetDatumDecimal("WALL", "WallLineColorPartitionWall", 0);

            // The setting is global, not per element. A stored value matching none of the five
            // selects the first button, so confirming without a change would save 0.
            if (COLOR == 0)
                rdoColor1.IsChecked = true;
            else if (COLOR == 0x535353)
                rdoColor2.IsChecked = true;
            else if (COLOR == 0x9B9B9B)
                rdoColor3.IsChecked = true;
            else if (COLOR == 0xC3C3C3)
                rdoColor4.IsChecked = true;
            else if (COLOR == 0xDBDBDB)
                rdoColor5.IsChecked = true;
            else
                rdoColor1.IsChecked = true;
        }

        /// -----------------------------------------------------
        /// <summary>
        ///     Ｗｉｎｄｏｗ＿Ｕｎｌｏａｄｅｄ</summary>
        /// -----------------------------------------------------
        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
        }
        #endregion

        private void btnNo_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void btnYes_Click(object sender, RoutedEventArgs e)
        {
            // Each check overwrites COLOR, so the last checked button wins and none checked leaves
            // 0. This mapping must match the one in Window_Loaded for a saved value to reselect
            // the same button.
            int COLOR = 0;

            if (rdoColor1.IsChecked == true)
            {
                COLOR = 0;
            }

            if (rdoColor2.IsChecked == true)
            {
                COLOR = 0x535353;
            }

            if (rdoColor3.IsChecked == true)
            {
                COLOR = 0x9B9B9B;
            }

            if (rdoColor4.IsChecked == true)
            {
                COLOR = 0xC3C3C3;
            }

            if (rdoColor5.IsChecked == true)
            {
                COLOR = 0xDBDBDB;
            }

            //パーティション色を保存
            XmlInstance.XmlConfig.SetDatumDecimal("WALL", "WallLineColorPartitionWall", COLOR);
            // Keeps the in-memory palette value in step with the stored setting before the redraw
            // below.
            PaletteManager.WallLineColor_PartitionWall = COLOR;

            //設定ｸﾗｽ 保存
            XmlInstance.XmlConfig.SaveSettings();

            //再描画
            _page.ReDispCommand(true, false, true);

            DialogResult = true;
            Close();
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                Close();
            }
        }

        private void btnColor_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Parses as (LeftButton == Pressed) == false, so the handler returns unless the left
            // button is down.
            if (e.LeftButton == MouseButtonState.Pressed == false)
                return;

            // Shared by the swatch borders; a sender of any other type is ignored.
            Border button = sender as Border;

            if (button == null)
                return;

            // Matched on the element's Name; an unrecognised name falls back to the first button.
            if (button.Name == "btnColor1")
                rdoColor1.IsChecked = true;

            else if (button.Name == "btnColor2")
                rdoColor2.IsChecked = true;

            else if (button.Name == "btnColor3")
                rdoColor3.IsChecked = true;

            else if (button.Name == "btnColor4")
                rdoColor4.IsChecked = true;

            else if (button.Name == "btnColor5")
                rdoColor5.IsChecked = true;

            else
                rdoColor1.IsChecked = true;
        }

    }
}
