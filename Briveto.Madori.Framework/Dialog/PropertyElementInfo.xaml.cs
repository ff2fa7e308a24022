/*
 * Shows a confirmation window listing the names of the elements that the main page's database
 * returns for the given targets, and reports acceptance through DialogResult. The list is built in
 * the constructor and shown when the window loads; the dialog changes no data, so the caller acts
 * on the result.
 */
using log4net;
using Briveto.Lib.XmlProfile;
using Briveto.Madori.Common;
using Briveto.Madori.DB;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace Briveto.Madori.Framework.Dialog
{
    public partial class PropertyElementInfo : Window
    {
        private MainPage _page;
        private List<BaseElement> _targetList = new List<BaseElement>();

        public PropertyElementInfo(MainPage page, List<BaseElement> targetList)
        {
            InitializeComponent();

            _page = page;

            // Replaces the empty list from the field initializer, so the window shows what this
            // lookup returns, not the raw argument.
            _targetList = _page.MainDB.GetThisElemToElemList(targetList, true, false, false, false);
        }

        #region イベント
        /// -----------------------------------------------------
        /// <summary>
        ///     Ｗｉｎｄｏｗ＿Ｌｏａｄｅｄ</summary>
        /// -----------------------------------------------------
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            foreach (var elem in _targetList)
            {
                // One entry per element, in list order, with duplicate names kept.
                ElementList.Items.Add(elem.ElemName.ToString());
            }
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
            // Only this button sets DialogResult to true; closing with No or Escape leaves it
            // unset, and ShowDialog then returns false.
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
    }
}
