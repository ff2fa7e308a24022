/*
 * Lets the user edit the default line type, line weight, line color and fill color for furniture
 * symbols, all kept under the 家具 section of the palette XML. On load, both combo boxes get fixed
 * item lists and the color button icons are set. LoadXml then copies the stored user values into
 * the controls, and the back button reloads them from the Default palette after confirmation. The
 * yes button writes the controls back through SaveXML and closes; the no button and Escape close
 * without saving. Combo indexes are stored as-is, and a fill color of -1 marks no fill.
 */
using Microsoft.Win32;
using Briveto.Madori.Common;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace Briveto.Madori.Framework.Dialog
{
    /// <summary>
    /// 家具シンボル形状の設定ダイアログ
    /// </summary>
    public partial class SettingDialogSymbolKaguShape : Window
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="page"> メイン画面のオブジェクト </param>
        public SettingDialogSymbolKaguShape(MainPage page)
        {
            // ダイアログの初期化
            InitializeComponent();
        }

        /// <summary>
        /// アンロードイベント
        /// </summary>
        /// <param name="sender"> Object </param>
        /// <param name="e"> RoutedEventArgs </param>
        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            //画面は閉じる
            this.Close();
        }

        /// <summary>
        /// はいボタン
        /// </summary>
        /// <param name="sender"> Object </param>
        /// <param name="e"> RoutedEventArgs </param>
        private void btnYes_Click(object sender, RoutedEventArgs e)
        {
            //XMLデータの書き込み
            this.SaveXML();

            //画面を閉じる
            this.Close();
        }

        /// <summary>
        /// いいえボタン
        /// </summary>
        /// <param name="sender"> Object </param>
        /// <param name="e"> RoutedEventArgs </param>
        private void btnNo_Click(object sender, RoutedEventArgs e)
        {
            //画面を閉じる
            this.Close();
        }

        /// <summary>
        /// ロード時イベント
        /// </summary>
        /// <param name="sender"> Object </param>
        /// <param name="e"> RoutedEventArgs </param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            //線種リストボックスの項目設定
            this.cmbLineType.Items.Clear();
            // Item order is the stored value, because SaveXML writes SelectedIndex: 破線 is saved as
            // 1 and なし as 5, so reordering or inserting items changes the meaning of settings
            // already saved.
            this.cmbLineType.Items.Add("実線");
            this.cmbLineType.Items.Add("破線");
            this.cmbLineType.Items.Add("点線");
            this.cmbLineType.Items.Add("一点鎖線");
            this.cmbLineType.Items.Add("二点鎖線");
            this.cmbLineType.Items.Add("なし");

            //線太リストボックスの項目設定
            this.cmbLineBold.Items.Clear();
            // Same index rule as the line types: 極細 is stored as 0 and 極太 as 4.
            this.cmbLineBold.Items.Add("極細");
            this.cmbLineBold.Items.Add("細");
            this.cmbLineBold.Items.Add("中太");
            this.cmbLineBold.Items.Add("太");
            this.cmbLineBold.Items.Add("極太");

            //編集画像のパス
            string iconPath = System.IO.Path.Combine(System.IO.Path.Combine(new CalsarixSystemPath().GetSystemImages(), "ツールバー"), "black");

            //線色のボタン
            System.Windows.Media.Imaging.BitmapImage btmLine = new System.Windows.Media.Imaging.BitmapImage(new Uri(System.IO.Path.Combine(iconPath, "線色.png")));
            // Both icons are read from the black folder inside the toolbar folder under the system
            // image directory.
            this.LineColorImg.Source = btmLine;

            //面色のボタン
            var btmFill = new System.Windows.Media.Imaging.BitmapImage(new Uri(System.IO.Path.Combine(iconPath, "面色設定.png")));
            this.FillColorImg.Source = btmFill;

            // 初期設定をロードする
            this.LoadXml(true);
        }

        /// <summary>
        /// XMLロード
        /// </summary>
        /// <param name="userSetting"> true:使用者XML、false:初期設定XML </param>
        private void LoadXml(bool userSetting = true)
        {
            // The user palette value is always read first; when userSetting is false it is
            // overwritten by the same key from the Default palette, so the first read only
            // survives for userSetting true. The same pattern repeats for the other three keys.
            this.cmbLineType.SelectedIndex = (int)XmlInstance.XmlPalette.GetDatumDecimal("家具", "DefLineType", 0);

            if (userSetting == false)
            {
                this.cmbLineType.SelectedIndex = (int)XmlInstance.XmlPalette.Default.GetDatumDecimal("家具", "DefLineType", 0);
            }

            this.cmbLineBold.SelectedIndex = (int)XmlInstance.XmlPalette.GetDatumDecimal("家具", "DefLineBold", 0);

            if (userSetting == false)
            {
                this.cmbLineBold.SelectedIndex = (int)XmlInstance.XmlPalette.Default.GetDatumDecimal("家具", "DefLineBold", 0);
            }

            int lineColor = (int)XmlInstance.XmlPalette.GetDatumDecimal("家具", "DefLineColor", 0);

            if (userSetting == false)
            {
                lineColor = (int)XmlInstance.XmlPalette.Default.GetDatumDecimal("家具", "DefLineColor", 0);
            }

            // Colors are stored as integers and converted by Colorref2Color into a WPF color for
            // the preview rectangle.
            this.lineColor.Fill = new System.Windows.Media.SolidColorBrush(new ColorConvert().Colorref2Color(lineColor));

            int fillColor = (int)XmlInstance.XmlPalette.GetDatumDecimal("家具", "DefFillColor", -1.0M);

            if (userSetting == false)
            {
                fillColor = (int)XmlInstance.XmlPalette.Default.GetDatumDecimal("家具", "DefFillColor", 0);
            }

            // -1 is the no-fill marker: it checks rdoFillOff, and any other value checks
            // rdoFillOn.
            if (fillColor == -1)
            {
                this.rdoFillOff.IsChecked = true;
            }
            else
            {
                this.rdoFillOn.IsChecked = true;
            }
            // The swatch brush is built from the value even when it is -1, so the fill preview is
            // always replaced on load.
            this.fillColor.Fill = new System.Windows.Media.SolidColorBrush(new ColorConvert().Colorref2Color(fillColor));
        }

        /// <summary>
        /// XMLの保存
        /// </summary>
        private void SaveXML()
        {
            //線種
            XmlInstance.XmlPalette.SetDatumDecimal("家具", "DefLineType", this.cmbLineType.SelectedIndex);

            //線太
            XmlInstance.XmlPalette.SetDatumDecimal("家具", "DefLineBold", this.cmbLineBold.SelectedIndex);

            //線色
            int lineColor = new ColorConvert().Brush2ColorRef(this.lineColor.Fill.ToString());
            // The stored integer is the same form LoadXml reads back. Fill.ToString() on a
            // SolidColorBrush gives its #AARRGGBB text, which Brush2ColorRef turns into that
            // integer.
            XmlInstance.XmlPalette.SetDatumDecimal("家具", "DefLineColor", lineColor);

            //面色
            int fillColor = -1;

            // IsChecked is a nullable bool, so only an explicit true saves -1; false or null falls
            // through and saves the swatch color.
            if (this.rdoFillOff.IsChecked == true)
            {
                fillColor = -1;
            }
            else
            {
                fillColor = new ColorConvert().Brush2ColorRef(this.fillColor.Fill.ToString());
            }

            XmlInstance.XmlPalette.SetDatumDecimal("家具", "DefFillColor", fillColor);
        }


        /// <summary>
        /// ラジオボタン選択イベント
        /// </summary>
        /// <param name="sender"> Object </param>
        /// <param name="e"> RoutedEventArgs </param>
        private void rdoBold_Checked(object sender, RoutedEventArgs e)
        {
            RadioButton rdo = sender as RadioButton;
            if (rdo != null)
            {
                // The checked radio button's displayed text decides the state: the button showing
                // なし disables the fill color button, and any other text enables it. Changing that
                // label therefore changes this behavior.
                string strValue = rdo.Content.ToString();

                bool flag = false;
                if (strValue == "なし")
                {
                    flag = false;
                }
                else
                {
                    flag = true;
                }

                this.fillColorButton.IsEnabled = flag;
            }
        }

        /// <summary>
        /// 線色ボタンイベント
        /// </summary>
        /// <param name="sender"> Object </param>
        /// <param name="e"> RoutedEventArgs </param>
        private void lineColorButton_Click(object sender, RoutedEventArgs e)
        {
            // The current brush is passed in so the color dialog can start from it. The result is
            // wrapped in a new SolidColorBrush, which keeps Fill a SolidColorBrush for the
            // ToString conversion in SaveXML.
            this.lineColor.Fill = new System.Windows.Media.SolidColorBrush(new ColorDialog().ShowColorDialog(this.lineColor.Fill));
        }

        /// <summary>
        /// 面色ボタンイベント
        /// </summary>
        /// <param name="sender"> Object </param>
        /// <param name="e"> RoutedEventArgs </param>
        private void fillColorButton_Click(object sender, RoutedEventArgs e)
        {
            // Same flow as the line color button; rdoBold_Checked disables this button while なし is
            // checked.
            this.fillColor.Fill = new System.Windows.Media.SolidColorBrush(new ColorDialog().ShowColorDialog(this.fillColor.Fill));
        }

        /// <summary>
        /// ウィンドウのキーダウンイベント
        /// </summary>
        /// <param name="sender"> Object </param>
        /// <param name="e"> KeyEventArgs </param>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // エスケープキーが押下した時
            if (e.Key == Key.Escape)
            {
                // ウィンドウを閉じる
                this.Close();
            }
        }

        /// <summary>
        /// 戻るボタンのイベント(標準の設定に戻す)
        /// </summary>
        /// <param name="sender"> Object </param>
        /// <param name="e"> RoutedEventArgs </param>
        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            // Confirms before the edited control values are replaced, using the window title in
            // the question; Owner ties the message dialog to this window.
            CalsarixMessageDialog msgDialog = new CalsarixMessageDialog(Title + "の設定内容を標準に戻しますか？"
                , MessageBoxButton.OKCancel
                , MessageBoxImage.Question
                , "標準に戻す,戻さない") { Owner = this };
            msgDialog.ShowDialog();

            //キャンセルが押下されたときは何もしない
            if (msgDialog.GetDlgResult() == MessageBoxResult.Cancel)
            {
                // Only Cancel aborts. Any other result reloads the controls from the Default
                // palette. Nothing is written until the yes button is pressed, so the user can
                // still discard the restored defaults with the no button or Escape.
                return;
            }

            // 標準の設定内容をロードする
            this.LoadXml(false);
        }
    }
}
