/*
 * Search criteria window for the template dialog. Clicking Yes copies the entered name, user and
 * date texts into a fresh t_Search on the owning dialog, reinitializes that dialog and reselects
 * its folder so the file list is refilled. The criteria stay in place until the window unloads or
 * Clear is pressed, and both of these set _Search back to null. The user combo boxes are filled
 * from the first two lines of the user info file.
 */
using Briveto.Madori.Common;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Briveto.Madori.Framework.Dialog
{
    /// <summary>
    /// TemplateDialogSearch.xaml の相互作用ロジック
    /// </summary>
    public partial class TemplateDialogSearch : Window
    {

        MainPage _page;
        TemplateDIalog _dlg;

        public TemplateDialogSearch(MainPage page, TemplateDIalog dlg)
        {
            this.InitializeComponent();
            _page = page;
            _dlg = dlg;
        }

        private void btnYes_Click(object sender, RoutedEventArgs e)
        {
            // A new object is made each time, so no criterion from an earlier search carries over;
            // empty fields are copied as empty strings.
            _dlg._Search = new TemplateDIalog.t_Search();
            _dlg._Search._zumenName = txtZumenName.Text ;
            _dlg._Search._createUser = cmbCreateUser.Text;
            _dlg._Search._createDateS = dtCreateDateS.Text;
            _dlg._Search._createDateE = dtCreateDateE.Text;
            _dlg._Search._updateUser = cmbUpdateUser.Text;
            _dlg._Search._updateDateS = dtUpdateDateS.Text;
            _dlg._Search._updateDateE = dtUpdateDateE.Text;

            // _load is false only while Init runs and is set back before the reselection below.
            _dlg._load = false;
            _dlg.Init();
            _dlg._load = true;
            // Reselecting the last folder refills the file list with the new criteria.
            _dlg.SelectTreeViewItemMain();
        }


        private void btnNo_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                Close();
            }
        }

        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            _dlg._Search = null;

        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Init();
        }
        private void Init()
        {
            _dlg._Search = null;
            txtZumenName.Text = "";
            dtCreateDateS.Text = "";
            dtCreateDateE.Text = "";
            dtUpdateDateS.Text = "";
            dtUpdateDateE.Text = "";

            cmbCreateUser.Items.Clear();
            cmbUpdateUser.Items.Clear();

            string csv1 = "";
            string csv2 = "";
            CalsarixSystemPath msp = new CalsarixSystemPath();
            // Line one lists creator names and line two lists updater names, each separated by
            // commas; a missing line reads as null and leaves its list empty.
            using (StreamReader sr = new StreamReader(msp.GetUserInfoTxtFullPathName()))
            {
            	csv1 = sr.ReadLine();
            	csv2 = sr.ReadLine();
            }
        	if (csv1 != null && csv1.Length > 0)
        	{
        		foreach (string name in csv1.Split(','))
        		{
        			cmbCreateUser.Items.Add(name);
        		}
        	}
        	if (csv2 != null && csv2.Length > 0)
        	{
        		foreach (string name in csv2.Split(','))
        		{
        			cmbUpdateUser.Items.Add(name);
        		}
        	}
        }

        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            Init();
        }
    }
}
