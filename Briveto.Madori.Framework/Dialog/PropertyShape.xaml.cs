/*
 * Shows a dialog for the line type, line width, line colour and fill of the selected drawing
 * elements, and writes the chosen values back onto them. The constructor filters the passed
 * selection into _targetList. Window_Loaded fills the controls and pre-selects the values that all
 * targets share. The colour buttons and the fill radio buttons only change the controls.
 * btnYes_Click takes an undo snapshot, then ReflectProperties copies the control values onto every
 * element in _targetList, then the page is redrawn; closing by any other route leaves the elements
 * as they were.
 */
using Briveto.Madori.DB;
using Briveto.Madori.Common;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Briveto.Madori.Framework.Dialog
{
    /// <summary>
    /// 図形プロパティダイアログ
    /// </summary>
    public partial class PropertyShape : Window
    {
        private MainPage _page;
        /// <summary>
        /// Filled once in the constructor. Window_Loaded reads it to set up the controls, and
        /// ReflectProperties writes the chosen values into these same element objects.
        /// </summary>
        private List<BaseElement> _targetList = new List<BaseElement>();    //プロパティの対象配列

        /// <summary>
        /// コンストラクタ　
        /// </summary>
        /// <param name="page">メインページ</param>
        public PropertyShape(MainPage page, List<BaseElement> targetList)
        {
            InitializeComponent();

            _page = page;
            
            //プロパティ対象の抽出
            foreach (BaseElement elem in _page.MainDB.GetThisElemToElemList(targetList, true, false, false, false))
            {
                // Only elements for which IsWallElement1 returns false are kept. An element whose
                // ElemID is FIG_GROUP is skipped unless that ID also equals FIG_STRING.
                if (elem.IsWallElement1() == false && (elem.ElemID != BaseDef.FIG_GROUP || elem.ElemID == BaseDef.FIG_STRING))
                {
                    _targetList.Add(elem);  //プロパティの対象配列に、選択要素をコピー（※参照が渡されることを防ぐ）
                }
            }
        }

        /// <summary>
        /// ウィンドウのアンロード時のイベント　〜　ウィンドウを閉じる
        /// </summary>
        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// [保存]ボタン押下時のイベント　〜　依頼された通りに要素のプロパティを更新し、ダイアログを閉じる
        /// </summary>
        private void btnYes_Click(object sender, RoutedEventArgs e)
        {
            // The undo snapshot is taken before ReflectProperties changes any element, so an undo
            // returns to the state before saving.
            _page.AddUndoStack(_page.MainDB, true);   //Undoの追加

            //要素のプロパティを更新
            ReflectProperties();

            //再描画
            _page.ReDispCommand(true, false, true);

            DialogResult = true;	//プロパティ変更がDBに登録された
            Close();            //本ダイアログを閉じる
        }

        /// <summary>
        /// [閉じる]ボタン押下時のイベント　〜　ダイアログを閉じる
        /// </summary>
        private void btnNo_Click(object sender, RoutedEventArgs e)
        {
            Close();            //本ダイアログを閉じる
        }

        /// <summary>
        /// ウィンドウがロードされた時のイベント　〜　ウィンドウの初期化
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            //対象要素がないときはメッセージを表示して閉じる
            if (_targetList.Count == 0)
            {
                // With nothing to edit, the dialog informs the user and closes before any control
                // is filled; the return keeps the rest of the setup from running on an empty list.
                new CalsarixMessageDialog("対象要素が存在しません。", MessageBoxButton.OK, MessageBoxImage.Exclamation, "はい") { Owner = _page }.ShowDialog();
                Close();
                return;
            }

            //線種
            cmbLineType.Items.Clear();
            // The combo index is used directly as LineType in both directions, so the order of
            // these items must match the line type codes stored on the elements.
            cmbLineType.Items.Add("実線");          //0
            cmbLineType.Items.Add("破線");          //1
            cmbLineType.Items.Add("点線");          //2
            cmbLineType.Items.Add("一点鎖線");      //3
            cmbLineType.Items.Add("二点鎖線");      //4
            cmbLineType.Items.Add("なし");       //5
            cmbLineType.SelectedIndex = 0;          //選択状態を"実線" に設定

            //線の太さ
            cmbLineBold.Items.Clear();          
            // Index i here corresponds to LineWidth i+1: Window_Loaded subtracts one and
            // ReflectProperties adds one, so 太 (index 3) is saved as width 4.
            cmbLineBold.Items.Add("極細");         //0
            cmbLineBold.Items.Add("細");           //1
            cmbLineBold.Items.Add("中太");         //2
            cmbLineBold.Items.Add("太");           //3
            cmbLineBold.Items.Add("極太");       //4
            cmbLineBold.SelectedIndex = 0;         //選択状態を"極細" に設定

            // Black, 実線, 極細 and no fill are the values left showing when the targets disagree on a
            // property or have no fill; saving then writes these defaults to every target.
            lineColor.Fill = new SolidColorBrush(Colors.Black);   //線色

            //面塗有無
            rdoFillOff.IsChecked = true; //面塗なし

            fillColor.Fill = new SolidColorBrush(Colors.White);   //面色

            //共通項目が含まれているかどうかのフラグ初期化
            int lType = int.MinValue;
            int lBold = int.MinValue;
            int lColor = int.MinValue;
            bool fillFlagCheck = true;

            //選択スタックの表示可能な要素について、
            foreach (BaseElement elem in _targetList)
            {
                //共通項目かどうか
                //まだ未設定のとき設定しておく
                if (lType == int.MinValue)
                    lType = elem.LineType;
                else    //異なる値が格納されていたときは、共通値で値を上書く
                    if (lType != elem.LineType)
                    lType = int.MaxValue;


                // LineWidth is turned into a zero-based combo index clamped at 0, so widths 1 and
                // 0 both map to 極細. Later elements go through the same conversion before
                // comparing: widths 3 and 3 give index 2 (中太), while widths 3 and 4 give MaxValue.
                if (lBold == int.MinValue)
                {
                    lBold = elem.LineWidth - 1;
                    if (lBold < 0)  //もし、lBoldが0だったら、0を超える前に戻す。
                        lBold = 0;
                }
                else    //異なる値が格納されていたときは、共通値で値を上書く
                    if (lBold != Math.Max(elem.LineWidth - 1, 0))
                    lBold = int.MaxValue;


                if (lColor == int.MinValue)
                    lColor = elem.LineColor;
                else    //異なる値が格納されていたときは、共通値で値を上書く
                    if (lColor != elem.LineColor)
                    lColor = int.MaxValue;


                // Unlike the line properties, fill is not checked for agreement. The first
                // fillable target with FillFlag 1 sets 面あり and its colour, and after that no
                // further target is looked at; if no target has fill, the defaults stay.
                if (fillFlagCheck)  //もし面塗が未設定だったら、
                {
                    // Only IDs 5, 2, 72 and 73 are cast to their fill-capable classes; elements
                    // with any other ElemID are passed over here.
                    switch (elem.ElemID)
                    {
                        case 5://面積表
                            if (((BaseArea)elem).FillFlag == 1)
                            {
                                rdoFillOn.IsChecked = true; //面あり
                                fillColor.Fill = new SolidColorBrush(new ColorConvert().Colorref2Color(((BaseArea)elem).FillColor));     //面色
                                fillFlagCheck = false;  //配列に面積表が格納されていた時点で終了
                            }
                            break;
                        case 2://だ円
                            if (((BaseEllipse)elem).FillFlag == 1)
                            {
                                rdoFillOn.IsChecked = true; //面あり
                                fillColor.Fill = new SolidColorBrush(new ColorConvert().Colorref2Color(((BaseEllipse)elem).FillColor));     //面色
                                fillFlagCheck = false;
                            }
                            break;
                        case 72://トラック
                            if (((BaseTrack)elem).FillFlag == 1)
                            {
                                rdoFillOn.IsChecked = true; //面あり
                                fillColor.Fill = new SolidColorBrush(new ColorConvert().Colorref2Color(((BaseTrack)elem).FillColor));     //面色
                                fillFlagCheck = false;
                            }
                            break;
                        case 73://四角形
                            BaseCorner baseElem = (BaseCorner)elem;
                            if (baseElem.FillFlag == 1)
                            {
                                rdoFillOn.IsChecked = true; //面あり
                                fillColor.Fill = new SolidColorBrush(new ColorConvert().Colorref2Color(baseElem.FillColor));     //面色
                                fillFlagCheck = false;
                            }
                            break;
                    }
                }
            }

            
            //値が違うものが格納されていなことを条件に、配列内で最初に取得した値を反映させる
            if (lType != int.MaxValue)
                cmbLineType.SelectedIndex = lType;      //線の種類の値を反映
            if (lBold != int.MaxValue)
                cmbLineBold.SelectedIndex = lBold;      //線の太さを反映
            if (lColor != int.MaxValue)
                lineColor.Fill = new SolidColorBrush(new ColorConvert().Colorref2Color(lColor));            //カラーの値を反映

            //使用しているボタンコントロール画像を再設定
            string systemImage = System.IO.Path.Combine(System.IO.Path.Combine(new CalsarixSystemPath().GetSystemImages(), "ツールバー"), "black");

            //線色
            BitmapImage lineColorImage = new BitmapImage(new Uri(System.IO.Path.Combine(systemImage, "線色.png")));
            // Both button images are read from PNG files under ツールバー/black in the system images
            // folder each time the window loads.
            LineColorImg.Source = lineColorImage;

            //面色
            BitmapImage fillColorImage = new BitmapImage(new Uri(System.IO.Path.Combine(systemImage, "面色設定.png")));
            FillColorImg.Source = fillColorImage;

            
        }

        /// <summary>
        /// 面ありのラジオボタン押下時のイベント　〜　面色ボタンを有効にする
        /// </summary>
        /// <param name="sender">イベント発生源</param>
        /// <param name="e">イベントデータ</param>
        private void rdoBold_Checked(object sender, RoutedEventArgs e)
        {
            // Decides by the caption of the radio button that raised the event: a caption of なし
            // disables the fill colour button, and any other caption enables it.
            RadioButton rdoButton = sender as RadioButton;

            if (rdoButton != null)
            {
                string buttonName = rdoButton.Content.ToString();
                bool buttonEnable = false;

                if (buttonName == "なし")
                {
                    buttonEnable = false;
                }
                else
                {
                    buttonEnable = true;
                }

                //選択中の面塗り有無の状態に応じて面色ボタンの状態を有効/無効に切り替える
                //面色ボタンを有効に切り替える
                fillColorButton.IsEnabled = buttonEnable;
            }
        }


        /// <summary>
        /// 保存(Yes)ボタンが押された時に,　〜　対象配列にコントロールに現在入力されている値を反映して、対象配列をデータベースに保存する
        /// </summary>
        void ReflectProperties()
        {
            // Every target receives the same values, so a property whose targets disagreed, and
            // which still shows its default, is overwritten on all of them.
            foreach (BaseElement elem in _targetList)	//BaseElementはクラス　
            {
                //コントロールに現在入力されている値を反映
                elem.LineType = cmbLineType.SelectedIndex;
                elem.LineWidth = cmbLineBold.SelectedIndex + 1;
                // Both colours are read back from the text form of the swatch brushes and
                // converted to an int colour value, the same kind of value that Window_Loaded
                // passes to Colorref2Color.
                elem.LineColor = new ColorConvert().Brush2ColorRef(lineColor.Fill.ToString());

                //テスト　面の反映
                int fillC = new ColorConvert().Brush2ColorRef(fillColor.Fill.ToString());

                //選択中の要素ごとに対して…
                switch (elem.ElemID)
                {
                    case 5:   //[ElemID]面積表
                        BaseArea elemArea = (BaseArea)elem;
                        // Area tables whose DataKind is 77 keep their fill flag and colour
                        // unchanged. Other areas are reset to no fill and are filled again only
                        // when 面あり is checked.
                        if (elemArea.DataKind != 77)  //DataKind：77 以外のとき
                        {
                            elemArea.FillFlag = 0;

                            if (rdoFillOn.IsChecked == true)
                            {
                                elemArea.FillFlag = 1;
                                elemArea.FillColor = new ColorConvert().Colorref2RGB(fillC);
                            }
                        }

                        break;
                    case 2: //だ円
                        BaseEllipse elemEllipse = (BaseEllipse)elem;
                        elemEllipse.FillFlag = 0;

                        if (rdoFillOn.IsChecked == true)
                        {
                            elemEllipse.FillFlag = 1;
                            // The ellipse stores fillC as it is, whereas the area, track and
                            // rectangle cases pass it through Colorref2RGB first.
                            elemEllipse.FillColor = fillC;
                        }
                        break;
                    case 72:    //トラック
                        BaseTrack elemTrack = (BaseTrack)elem;
                        elemTrack.FillFlag = 0;

                        if (rdoFillOn.IsChecked == true)
                        {
                            elemTrack.FillFlag = 1;
                            elemTrack.FillColor = new ColorConvert().Colorref2RGB(fillC);
                        }
                        break;
                    case 73:    //四角形
                        BaseCorner elemCorner = (BaseCorner)elem;
                        elemCorner.FillFlag = 0;
                        if (rdoFillOn.IsChecked == true)
                        {
                            elemCorner.FillFlag = 1;
                            elemCorner.FillColor = new ColorConvert().Colorref2RGB(fillC);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// 「線色」ボタン押下時のイベント　〜　線色のカラーダイアログを表示
        /// </summary>
        private void lineColorButton_Click(object sender, RoutedEventArgs e)
        {
            // The colour dialog starts from the current swatch brush, and the colour it returns
            // replaces the swatch; the elements change only when 保存 runs ReflectProperties.
            lineColor.Fill = new SolidColorBrush(new ColorDialog().ShowColorDialog(lineColor.Fill));
        }

        /// <summary>
        /// 「面色」ボタン押下時のイベント　〜　面色のカラーダイアログを表示
        /// </summary>
        private void fillColorButton_Click(object sender, RoutedEventArgs e)
        {
            // Works like the line colour button; the fill colour swatch is used only if 面あり is
            // checked when saving.
            fillColor.Fill = new SolidColorBrush(new ColorDialog().ShowColorDialog(fillColor.Fill));
        }

        /// <summary>
        /// キーが押されたイベント　〜　押下されたキーが”エスケープ”キーのとき、プロパティ画面を閉じる
        /// </summary>
        private void Window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Escape closes without setting DialogResult or calling ReflectProperties, so the
            // elements keep their values.
            if (e.Key == System.Windows.Input.Key.Escape)
            {
                Close();
            }
        }
    }
}
