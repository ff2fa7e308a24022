/*
 * A WPF dialog for grid display settings, backed by `XmlInstance.XmlConfig`. `Window_Loaded` fills
 * the controls from the user settings, and "back to standard" refills them from
 * `XmlConfig.Default`. Colors are held as `Border` backgrounds: integers from the config become
 * brushes on load, and brush strings become integers again on save. The color buttons replace a
 * border's brush with the result of a color dialog. OK saves every value, persists the config, and
 * then refreshes the main page's grid toggle, default scale, scrollbars and drawing.
 */
namespace Briveto.Madori.Framework.Dialog
{
    using System.Windows;
    using Briveto.Lib.XmlProfile;
    using Briveto.Madori.Common;
    using System;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Input;

    /// <summary>
    /// SettingDialogGrid.xaml の相互作用ロジック
    /// </summary>
    public partial class SettingDialogGrid : Window
    {
        private MainPage _page;

        public SettingDialogGrid(MainPage page)
        {
            this.InitializeComponent();
            _page = page;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The background-color controls are hidden, yet `LoadXml` still fills `bdrBackColor`
            // and `SaveXml` still writes its brush back. As a result, the stored background value
            // is read and saved again, but the user cannot change it here.
            bdrBackColor.Visibility = Visibility.Collapsed;
            btnBackColor.Visibility = Visibility.Collapsed;
            LoadXml();
        }

        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            // The button captions are passed as one comma-separated string. Any result other than
            // Cancel reloads the controls from the defaults; nothing is saved until OK is pressed.
            CalsarixMessageDialog dlg = new CalsarixMessageDialog(this.Title + "の設定内容を標準に戻しますか？", MessageBoxButton.OKCancel, MessageBoxImage.Question, "標準に戻す,戻さない");
            dlg.Owner = this;
            dlg.ShowDialog();
            if (dlg.GetDlgResult() == MessageBoxResult.Cancel)
            {
                return;
            }
            this.LoadDefaultXml();
        }

        private void btnNo_Click(object sender, RoutedEventArgs e)
        {
            // 何もせずに終了

            this.Close();
        }

        private void btnYes_Click(object sender, RoutedEventArgs e)
        {
            // OKボタンが押されたので、設定内容を書き込む
            this.DialogResult = true;
            // `SaveXml` runs before the page calls below, so the new values are already stored in
            // `XmlConfig` when the page refreshes its scale, scrollbars and drawing.
            this.SaveXml();

            //  グリッド表示
            this._page.Tbar_Grid_Cmd_GridShow.IsChecked = !this.chkMainGridShow.IsChecked;
            //  スケール初期値変更
            this._page.defaultScaleSet();
            //  スクロールバー反映
            this._page.SetScrollbarParameter();
            //  すべての再描画
            _page.ReDispCommand(true, false, true);

            this.Close();
        }

        /// <summary>
        /// For each setting, the user value is read first. When `userSetting` is false, it is read
        /// again from `XmlConfig.Default` and the first read is overwritten. Both reads pass the
        /// same fallback literal, so user and default loads agree whenever a key is absent.
        /// </summary>
        private void LoadXml(bool userSetting = true)
        {
            txtHaba.Text = XmlInstance.XmlConfig.GetDatumString("GRID", "GridLength", "91");
            if (!userSetting)
            {
                txtHaba.Text = XmlInstance.XmlConfig.Default.GetDatumString("GRID", "GridLength", "91");
            }

            int intGrid = (int)XmlInstance.XmlConfig.GetDatumDecimal("ToolBar", "GridDisp", 1);
            if (!userSetting)
            {
                intGrid = (int)XmlInstance.XmlConfig.Default.GetDatumDecimal("ToolBar", "GridDisp", 1);
            }
            // The stored value 0 means unchecked, and any other value means checked.
            // `chkMainGridShow_Click` runs only in the checked branch; it is passed nulls because
            // it ignores its arguments, and it enables the controls that depend on the main grid.
            if (intGrid == 0)
            {
                this.chkMainGridShow.IsChecked = false;
            }
            else
            {
                this.chkMainGridShow.IsChecked = true;
                this.chkMainGridShow_Click(null, null);
            }

            int intMGridColor = (int)XmlInstance.XmlConfig.GetDatumDecimal("GRID", "GridMainColor", 14277081);
            if (!userSetting)
            {
                intMGridColor = (int)XmlInstance.XmlConfig.Default.GetDatumDecimal("GRID", "GridMainColor", 14277081);
            }
            // Colors are stored as integers. `Colorref2Color` turns each one into a `Color`, which
            // is then wrapped in a new `SolidColorBrush` for the swatch border.
            bdrMainGrid.Background = new SolidColorBrush(new ColorConvert().Colorref2Color(intMGridColor));

            int intSubGrid = (int)XmlInstance.XmlConfig.GetDatumDecimal("GRID", "SyakuGridDisp", 1);
            if (!userSetting)
            {
                intSubGrid = (int)XmlInstance.XmlConfig.Default.GetDatumDecimal("GRID", "SyakuGridDisp", 1);
            }
            if (intSubGrid == 0)
            {
                this.chkSubGridShow.IsChecked = false;
            }
            else
            {
                this.chkSubGridShow.IsChecked = true;
            }

            int intSGridColor = (int)XmlInstance.XmlConfig.GetDatumDecimal("GRID", "GridSubColor", 14277081);
            if (!userSetting)
            {
                intSGridColor = (int)XmlInstance.XmlConfig.Default.GetDatumDecimal("GRID", "GridSubColor", 14277081);
            }

            bdrSubGrid.Background = new SolidColorBrush(new ColorConvert().Colorref2Color(intSGridColor));

            int intLine = (int)XmlInstance.XmlConfig.GetDatumDecimal("GRID", "CenterLineShow", 0);
            if (!userSetting)
            {
                intLine = (int)XmlInstance.XmlConfig.Default.GetDatumDecimal("GRID", "CenterLineShow", 0);
            }
            if (intLine == 0)
            {
                this.chkCenterLine.IsChecked = false;
            }
            else
            {
                this.chkCenterLine.IsChecked = true;
            }

            int intLColor = (int)XmlInstance.XmlConfig.GetDatumDecimal("GRID", "CenterLineColor", 0x80ff);
            if (!userSetting)
            {
                intLColor = (int)XmlInstance.XmlConfig.Default.GetDatumDecimal("GRID", "CenterLineColor", 0x80ff);
            }

            bdrCenterLine.Background = new SolidColorBrush(new ColorConvert().Colorref2Color(intLColor));

            int intBackColor = (int)XmlInstance.XmlConfig.GetDatumDecimal("FrameWork", "BackGraundColor", 16777215);
            if (!userSetting)
            {
                intBackColor = (int)XmlInstance.XmlConfig.Default.GetDatumDecimal("FrameWork", "BackGraundColor", 16777215);
            }

            bdrBackColor.Background = new SolidColorBrush(new ColorConvert().Colorref2Color(intBackColor));

            int intDragColor = (int)XmlInstance.XmlConfig.GetDatumDecimal("Maintenance", "DragLineColor", 0);
            if (!userSetting)
            {
                intDragColor = (int)XmlInstance.XmlConfig.Default.GetDatumDecimal("Maintenance", "DragLineColor", 0);
            }

            bdrDragColor.Background = new SolidColorBrush(new ColorConvert().Colorref2Color(intDragColor));

            int intTrans = (int)XmlInstance.XmlConfig.GetDatumDecimal("GRID", "GridTransparentValue", 75);
            if (!userSetting)
            {
                intTrans = (int)XmlInstance.XmlConfig.Default.GetDatumDecimal("GRID", "GridTransparentValue", 75);
            }

            // `nboxParentValue_ValueChanged` keeps the value between 0 and 100 once it is shown.
            this.nboxParentValue.Value = (int)intTrans;

            // The list is cleared first so that reloading the defaults does not append a second
            // copy of the scales.
            this.cmbScale.Items.Clear();
            string scaleDefault = XmlInstance.XmlConfig.GetDatumString("MadoriData", "スケール初期値", "1.2");
            string ScaleStep = XmlInstance.XmlConfig.GetDatumString("MadoriData", "ScaleStepDialog", "1.2");
            if (!userSetting)
            {
                scaleDefault = XmlInstance.XmlConfig.Default.GetDatumString("MadoriData", "スケール初期値", "1.2");
                ScaleStep = XmlInstance.XmlConfig.Default.GetDatumString("MadoriData", "ScaleStepDialog", "1.2");
            }
            // `ScaleStepDialog` is split on '/' and each piece is added to the list. For example,
            // "1/1.2/1.5" with an initial value of "1.2" gives three items with index 1 selected.
            // The match is an exact string compare, so "1.20" would not match "1.2". With no
            // match, index 0 is selected, and if pieces repeat, the last match wins.
            string[] scales = ScaleStep.Split('/');
            int DefaultScaleNo = 0;
            for (int i = 0; i < scales.Length; i++)
            {
                this.cmbScale.Items.Add(scales[i]);
                if (scaleDefault == scales[i])
                {
                    DefaultScaleNo = i;
                }
            }
            this.cmbScale.SelectedIndex = DefaultScaleNo;
        }

        private void LoadDefaultXml()
        {
            this.LoadXml(false);
        }

        /// <summary>
        /// Check boxes are stored as 1 or 0. Each color comes from the border brush's `ToString()`
        /// form, converted back to an integer by `Brush2ColorRef`. The scale is saved from
        /// `cmbScale.Text`, while the `ScaleStepDialog` list itself is not rewritten.
        /// `SaveSettings` at the end persists every value written before it.
        /// </summary>
        public void SaveXml()
        {
            //  幅
            XmlInstance.XmlConfig.SetDatumString("GRID", "GridLength", txtHaba.Text, "");
            //  メイングリッド表示
            XmlInstance.XmlConfig.SetDatumDecimal("ToolBar", "GridDisp", (decimal)(this.chkMainGridShow.IsChecked == true ? 1 : 0), "");
            //  メイングリッド色
            int colorMGrid = new ColorConvert().Brush2ColorRef(this.bdrMainGrid.Background.ToString());
            XmlInstance.XmlConfig.SetDatumDecimal("GRID", "GridMainColor", colorMGrid, "");
            //  サブグリッド表示
            XmlInstance.XmlConfig.SetDatumDecimal("GRID", "SyakuGridDisp", (decimal)(this.chkSubGridShow.IsChecked == true ? 1 : 0), "");
            //  サブグリッド色
            int colorSGrid = new ColorConvert().Brush2ColorRef(this.bdrSubGrid.Background.ToString());
            XmlInstance.XmlConfig.SetDatumDecimal("GRID", "GridSubColor", colorSGrid, "");
            //  センタライン表示
            XmlInstance.XmlConfig.SetDatumDecimal("GRID", "CenterLineShow", (decimal)(this.chkCenterLine.IsChecked == true ? 1 : 0), "");
            //  センタライン色
            int colorLine = new ColorConvert().Brush2ColorRef(this.bdrCenterLine.Background.ToString());
            XmlInstance.XmlConfig.SetDatumDecimal("GRID", "CenterLineColor", colorLine, "");
            //  ドラッグ色
            int colorDrag = new ColorConvert().Brush2ColorRef(this.bdrDragColor.Background.ToString());
            XmlInstance.XmlConfig.SetDatumDecimal("Maintenance", "DragLineColor", colorDrag, "");
            //  グリッド背景
            int colorBack = new ColorConvert().Brush2ColorRef(this.bdrBackColor.Background.ToString());
            XmlInstance.XmlConfig.SetDatumDecimal("FrameWork", "BackGraundColor", colorBack, "");
            //  透過値
            int intTrans = (int)this.nboxParentValue.Value;
            XmlInstance.XmlConfig.SetDatumDecimal("GRID", "GridTransparentValue", (decimal)intTrans, "");
            //  スケール
            XmlInstance.XmlConfig.SetDatumString("MadoriData", "スケール初期値", this.cmbScale.Text, "");
            //  保存
            XmlInstance.XmlConfig.SaveSettings("");
        }

        private void btnMainGrid_Click(object sender, RoutedEventArgs e)
        {
            // The current swatch brush is handed to the color dialog, and the color it returns
            // becomes a new brush on the same border. The other color buttons follow this same
            // pattern.
            this.bdrMainGrid.Background = new SolidColorBrush(new ColorDialog().ShowColorDialog(this.bdrMainGrid.Background));
        }

        private void btnSubGrid_Click(object sender, RoutedEventArgs e)
        {
            this.bdrSubGrid.Background = new SolidColorBrush(new ColorDialog().ShowColorDialog(this.bdrSubGrid.Background));
        }

        private void btnCenterLine_Click(object sender, RoutedEventArgs e)
        {
            this.bdrCenterLine.Background = new SolidColorBrush(new ColorDialog().ShowColorDialog(this.bdrCenterLine.Background));
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                Close();
            }
        }

        /// <summary>
        /// Only the sub-grid and center-line check boxes and their color buttons, plus the main
        /// color button, follow the main-grid check. The drag color, transparency and scale
        /// controls stay enabled either way.
        /// </summary>
        private void chkMainGridShow_Click(object sender, RoutedEventArgs e)
        {
            bool isEnable = false;
            if (this.chkMainGridShow.IsChecked == true)
            {
                isEnable = true;
            }

            this.chkSubGridShow.IsEnabled = isEnable;
            this.chkCenterLine.IsEnabled = isEnable;
            this.btnMainGrid.IsEnabled = isEnable;
            this.btnSubGrid.IsEnabled = isEnable;
            this.btnCenterLine.IsEnabled = isEnable;
        }

        private void btnBackColor_Click(object sender, RoutedEventArgs e)
        {
            this.bdrBackColor.Background = new SolidColorBrush(new ColorDialog().ShowColorDialog(this.bdrBackColor.Background));
        }

        private void nboxParentValue_ValueChanged(object sender, C1.WPF.PropertyChangedEventArgs<double> e)
        {
            // A value above 100 is pulled back to 100, so typing 120 leaves 100.
            if (e.NewValue > 100)
            {
                this.nboxParentValue.Value = 100;
            }
            // A value below 0 is raised to 0, so the value is always kept within 0 to 100.
            if (e.NewValue < 0)
            {
                this.nboxParentValue.Value = 0;
            }
        }

        private void btnDragColor_Click(object sender, RoutedEventArgs e)
        {
            this.bdrDragColor.Background = new SolidColorBrush(new ColorDialog().ShowColorDialog(this.bdrDragColor.Background));
        }
    }
}
