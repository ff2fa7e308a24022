/*
 * Progress window that, once loaded, fills the owning template dialog's four file list views with
 * every file of the given model and then closes itself.
 */
using System;
using System.Windows;
using Briveto.Lib.XmlProfile;
using Briveto.Madori.Common;
using log4net;
using System.Reflection;

namespace Briveto.Madori.Framework.Dialog
{
    /// <summary>
    /// TemplateDialogProgress.xaml の相互作用ロジック
    /// </summary>
    public partial class TemplateDialogProgress : Window
    {
        #region ログ記録
        private static readonly ILog Log4net = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        #endregion ログ記録

        MainPage _page;
        TemplateDialogModel _tm;

        public TemplateDialogProgress(MainPage page, TemplateDialogModel tm )
        {
            InitializeComponent();
            _page = page;
            _tm = tm;
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            TemplateDIalog d = Owner as TemplateDIalog;
            // Without a TemplateDIalog owner, nothing is added and the window stays open.
            if (d == null)
            {
                return;
            }
            long no = 0;
            // FileStep (default 10) sets how often the bar moves. With 10 it is updated at items
            // 0, 10, 20 and so on. A zero or negative value updates it on every item and avoids a
            // modulo by zero.
            long a = (Int64)XmlInstance.XmlConfig.GetDatumDecimal("Share", "FileStep", 10);

            foreach (TemplateDialogModelFile tdmf in _tm.Files)
            {
                Log4net.DebugFormat("{0} file:{1}", MethodBase.GetCurrentMethod().Name, tdmf.m_FilePath);

                d.fileListDetail.Items.Add(tdmf);
                d.fileListBig.Items.Add(tdmf);
                d.fileListNormal.Items.Add(tdmf);
                d.fileListSmall.Items.Add(tdmf);
                if (a <= 0 || no % a == 0)
                {
                    pBar.Value = no;
                }
                no++;
            }
            Close();
        }
    }
}
