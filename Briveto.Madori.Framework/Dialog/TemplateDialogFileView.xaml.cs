/*
 * Shows a preview of one floor-plan entry: its image, when that file exists, and its name,
 * creator, creation date, updater and update date from the TemplateDialogModelFile. The open
 * button sets DialogResult true; when openmode is false that button is hidden and the window can
 * only be closed.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace Briveto.Madori.Framework.Dialog
{
    /// <summary>
    /// 間取り表示ダイアログ
    /// </summary>
    public partial class TemplateDialogFileView : Window
    {
        #region field
        /// <summary>
        /// プレビュー対象
        /// </summary>
        private TemplateDialogModelFile _td;

        /// <summary>
        /// 開閉モード
        /// </summary>
        private Boolean _openMode = false;
        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="td">プレビュー対象</param>
        /// <param name="openmode">開閉モード</param>
        public TemplateDialogFileView(TemplateDialogModelFile td, Boolean openmode)
        {
            InitializeComponent();
            this._td = td;
            this._openMode = openmode;
        }

        /// <summary>
        /// キャンセルボタン
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnNo_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 開くボタン
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnYes_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            this.Close();
        }

        /// <summary>
        /// クローズ処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            // Unloaded also calls Close, alongside Escape and the cancel button, and none of these
            // set DialogResult.
            Close();
        }

        /// <summary>
        /// クローズ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                Close();
            }
        }

        /// <summary>
        /// ロード時処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (File.Exists(this._td.m_ImagePath))
            {
                // The whole image file is read into memory first, so the bitmap decodes from a
                // MemoryStream and does not hold the image file open; the WriteableBitmap is built
                // from the frame before the stream is closed.
                MemoryStream stream = new MemoryStream(File.ReadAllBytes(this._td.m_ImagePath));
                WriteableBitmap wrtb = new WriteableBitmap(BitmapFrame.Create(stream));
                stream.Close();
                this.FileImage.Source = wrtb;
            }

            FileName.Content = _td.m_FileNameNoExt;
            CreateUser.Content = _td.m_CreateUser;
            CreateDate.Content = _td.m_CreateDate;
            UpdateUser.Content = _td.m_UpdateUser;
            UpdateDate.Content = _td.m_UpdateDate;

            // With openmode false, closing is the only way out, so the caller never gets true from
            // ShowDialog.
            if (!_openMode)
                this.btnYes.Visibility = Visibility.Collapsed;
            
        }
    }
}
