/*
 * Converts a list of image files one at a time through an outside converter, showing progress and
 * allowing cancellation. The constructor stores the settings, and Window_Loaded runs the whole
 * job. For each file it rewrites a shared stack file with one parameter line, then awaits
 * _page.ImgConvExec on a worker thread with a "/C" argument naming that file. The Cancel button
 * clears a flag that is checked before the next file starts. Window_Closing blocks closing until
 * the loop has ended, and DialogResult is then true for a full run and false for a cancelled one.
 */
using Briveto.Madori.Common;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;


namespace Briveto.Madori.Framework.Dialog
{
    /// <summary>
    /// ImageConvertDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class ImageConvertDialog : Window
    {
        private static readonly log4net.ILog Log4net = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private MainPage _page = null;
        private List<string> _lstFileName = null;

        /// <summary>
        /// _cancel is true while work should continue and false once Cancel is pressed. _Exit stays
        /// true until the loop ends, and Window_Closing refuses to close while it is set.
        /// </summary>
        private bool _cancel = true;
        private bool _Exit = true;

        string _sIC_InFile = "";
        string _sIC_OutPath = "";
        string _sIC_Height = "";
        string _sIC_Width = "";
        string _sIC_Ext = "";
        string _sIC_BackColor = "";
        string _sIC_PNGTrans = "";
        string _sIC_GrayScale = "";
        /// <summary>
        /// These settings are fixed for the run; every file's stack line repeats them, and only the
        /// input path changes.
        /// </summary>
        string _sIC_AddName = "";

        /// <summary>
        /// 　ダイアログ
        /// </summary>
        /// <param name="page"></param>
        public ImageConvertDialog(
            MainPage page,
            List<string> lstFileName,
            string OutPath,
            string Height,
            string Width,
            string Ext,
            string BackColor,
            string PNGTrans,
            string grayScale,
            string addName
            )
        {
            InitializeComponent();
            _page = page;
            _lstFileName = lstFileName;

            _sIC_OutPath = OutPath;
            _sIC_Height = Height;
            _sIC_Width = Width;
            _sIC_Ext = Ext;
            _sIC_BackColor = BackColor;
            _sIC_PNGTrans = PNGTrans;
            _sIC_GrayScale = grayScale;
            _sIC_AddName = addName;

        }

        /// <summary>
        /// 　初期表示を行う
        /// </summary>
        /// <param name="sender"></param>
        ///<param name="e"></param>
        private async void Window_Loaded(object sender, RoutedEventArgs e)
        {

            int retCode = 0;

            progBar.Minimum = 0;
            // With an empty list the loop never runs, and the window closes at once with
            // DialogResult true.
            progBar.Maximum = _lstFileName.Count;
            progBar.Value = 0;
            txtInfo.Text = "";

            //ダイアログ上の名称を事前に更新する
            System.Windows.Forms.Application.DoEvents();


            //起動パラメータ
            string param = string.Format("/C {0}", new CalsarixSystemPath().GetImageConverterStackFullPathName());

            string stackItem = "";

            long LL = 0;

            // Files run strictly in turn: each iteration awaits its conversion before the next one
            // rewrites the shared stack file. The UI thread stays free meanwhile to repaint
            // progress and handle Cancel.
            foreach (string fn in _lstFileName)
            {
                // The flag is checked only between files, so a conversion already started runs to
                // the end.
                if (!_cancel)
                {
                    //キャンセルされたら途中経過で終了
                    break;
                }
                // The counter is raised before the file is converted. For example, the bar shows
                // "3 / 10" while the third file is being processed.
                progBar.Value = LL += 1;
                txtInfo.Text = $"{LL.ToString()} / {progBar.Maximum}";

                //create file bat

                using (StreamWriter writer = new StreamWriter(new CalsarixSystemPath().GetImageConverterStackFullPathName(), false))
                {
                    #region パラメータ
                    // The writer opens with append set to false, so the stack file holds only this
                    // file's line. Its using block closes the file before the converter is
                    // started.
                    _sIC_InFile = fn;
                    string filenameWithoutExt = Path.GetFileNameWithoutExtension(_sIC_InFile);
                    // Builds the output base path with no extension: folder "out" and input
                    // "in\a.png" give "out\a".
                    var saveName = Path.Combine(_sIC_OutPath, filenameWithoutExt);
                    // One comma-separated line of ten fields, in a fixed order that the converter
                    // reads by position. The paths and the added name are in double quotes, so a
                    // comma in them does not split the field.
                    stackItem = string.Format("{0},\"{1}\",\"{2}\",{3},{4},{5},{6},{7},{8},\"{9}\"",
                                            App.license ? "1" : "0",        //ライセンス有無
                                            _sIC_InFile,                    //イメージコンバート対象画像ファイルのパス
                                            saveName,                   //保存結果ファイルのパス
                                            _sIC_Height,                    //画像高さ
                                            _sIC_Width,                     //画像幅
                                            _sIC_Ext,                       //保存先画像フォーマット
                                            _sIC_BackColor,                 //塗り色
                                            _sIC_PNGTrans,                  //透過色
                                            _sIC_GrayScale,                 //グレースケール有無
                                            _sIC_AddName);                  //拡張ファイル名
                    #endregion

                    //書込み
                    Log4net.DebugFormat("{0} - Stack Add:[{1}]", System.Reflection.MethodBase.GetCurrentMethod().Name, stackItem);
                    // The line is written and the file closed before the converter starts.
                    writer.WriteLine(stackItem);
                }

                //Aysnc
                await Task.Run(() => _page.ImgConvExec(param, out retCode));
            }

            // Clearing _Exit first lets Window_Closing allow the close caused below.
            this._Exit = false;

            // True after every file was processed, false when Cancel stopped the loop early.
            this.DialogResult = _cancel;
            this.Close();
        }

        /// <summary>
        /// キャンセルボタン
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnCencel_Click(object sender, RoutedEventArgs e)
        {
            // This only stops files that have not started yet; Window_Loaded closes the window
            // once the current conversion ends.
            this._cancel = false;

        }
        /// <summary>
        /// 閉じる直前
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // While the loop runs, closing through the title bar or Alt+F4 is refused, so the only
            // way out is the end of Window_Loaded.
            if (this._Exit)
            {
                e.Cancel = true;
            }
            return;
        }


    }
}
