/*
 * Shows help HTML pages from the help folder in an embedded browser, with back, forward and home
 * buttons. The constructor keeps the requested page name, using index.html when it is empty.
 * Window_Loaded joins the page name to the help folder and navigates there, and the home button
 * does the same for index.html. Back and forward act only when the browser history allows them.
 */
using Briveto.Madori.Common;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace Briveto.Madori.Framework.Dialog
{
    /// <summary>
    /// HelpWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class HelpWindow : Window
    {
        private string _uri = "";

        public HelpWindow(string uri)
        {
            InitializeComponent();

            //HTMLファイル名
            _uri = uri;
            // Only an empty string is replaced; any other name is used exactly as given.
            if (_uri == "")
            {
                _uri = "index.html";
            }
        }

        //[OKボタン]クリックイベント
        private void btnYes_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        //ダイアログを起動したとき
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The help folder path comes from CalsarixSystemPath and is joined with the page name
            // to build a file URI.
            string path = System.IO.Path.Combine(new CalsarixSystemPath().GetSystemHelp(), _uri);
            // If _uri is itself a rooted path, Path.Combine returns it unchanged and the help
            // folder is not used; Uri(string) needs the result to be an absolute path.
            webBw.Source = new Uri(path);
        }

        //トップページへ
        private void GoHome()
        {
            string path = System.IO.Path.Combine(new CalsarixSystemPath().GetSystemHelp(), "index.html");
            webBw.Source = new Uri(path);
        }

        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            // Checking CanGoBack first turns the button into a no-op on the first page rather than
            // calling GoBack with no history.
            if (webBw.CanGoBack)
            {
                webBw.GoBack();
            }
        }

        private void btnHome_Click(object sender, RoutedEventArgs e)
        {
            GoHome();
        }

        private void btnForward_Click(object sender, RoutedEventArgs e)
        {
            if (webBw.CanGoForward)
            {
                webBw.GoForward();
            }
        }
    }
}
