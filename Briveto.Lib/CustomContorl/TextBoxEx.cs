/*
 * Renders a text string inside a WPF user control, either horizontally in its text box or
 * vertically as one positioned TextBlock per glyph on its canvas, and separately estimates the
 * pixel size a string would need. Draw normalizes the split marker and scales the font by 1.33. In
 * vertical mode it hands the text to virticalText, which lays out each input line as a column from
 * right to left and asks StringCharacter to build, offset and rotate each glyph. GetTextSizeWh
 * repeats the same column arithmetic without drawing, or measures a wrapped TextBlock for
 * horizontal text. Both paths clear canvas1 and overwrite KerningCol or FontFamily on the control,
 * so they change its shared state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

using System.IO;

namespace Briveto.Lib.CustomContorl
{
    public partial class TextBoxEx : UserControl
    {
        //縦書きかどうかのフラグ
        protected bool IsVertical_ = false;

        /// <summary>
        /// Marker in the text that becomes a line break in multi-line mode and is removed
        /// otherwise; Draw and GetTextSizeWh both apply this rule before laying anything out.
        /// </summary>
        private const string SPLIT_POS_MARK = "/#";

        //水平位置
        public int TextHorizontalAlignment = 0;
        //垂直位置
        public int TextVerticalAlignment = 0;


        //複数行かどうか
        protected bool IsMultiLine_ = false;

        //** 数字を半角に変換するための文字リスト
        public static readonly List<char> numericChars = ("0123456789").ToList();


        //** 半角変換する
        public static readonly List<char> smallChars = ("ぁぃぅぇぉっァィゥェォッゃャゅュょョ．，").ToList();

        //** 句読点（位置をずらして表示する文字）
        public static readonly List<char> punctuation = ("。、").ToList();

        //** 回転処理する文字リスト
        public static readonly List<char> rotateChars = ("…（）＝＿｜「」〈〉『』【】［］｛｝").ToList();

        //** 回転処理する文字リスト
        public static readonly List<char> rotateChars2 = ("ーー").ToList();

        //** 横向きに表示する文字リスト
        public static readonly List<char> reverseChars = ("～").ToList();


        //** 回転文字が縦中横になるフォントの対策
        public static readonly List<string> rotateFonts = new List<string> { "MS Mincho", "MS Gothic" };

        //true・・デバック表示（要素を枠で囲む?）
        private bool debugMode = false;

        //** 文章
        public string Text { get; set; }

        //背景(文字以外)を透明にするかどうか
        public bool BackTransPerent { get; set; }

        //背景色
        public Int32 BackFillColor { get; set; }

        //縦書きかどうかのフラグ
        public bool IsVertical
        {
            get { return IsVertical_; }
            set { IsVertical_ = value; }
        }
        //複数行かどうか
        public bool IsMultiLine
        {
            get { return IsMultiLine_; }
            set { IsMultiLine_ = value; }
        }
        //行間
        public double KerningRow { get; set; }
        //文字間
        public double KerningCol { get; set; }
        /// <summary>
        /// Write-only switch; when true, virticalText also draws an outline around every glyph on
        /// the canvas.
        /// </summary>
        public bool DebugMode
        {
            set { debugMode = value; }
        }

        /// <summary>
        /// Extra padding in device-independent pixels added to both the width and the height of the
        /// horizontal measurement in GetTextSizeWh.
        /// </summary>
        private int YOHAKU = 7;

        //拡大前のフォントサイズと拡大後のフォントサイズ
        private double baseFontSize = double.NaN;
        /// <summary>
        /// Both sizes start as NaN, so the first Draw always records the current FontSize as the
        /// base, because NaN never compares equal.
        /// </summary>
        private double scaledFontSize = double.NaN;

        public TextBoxEx()
        {
            InitializeComponent();

            //テキストの周りの線を0に
            border1.BorderThickness = new Thickness(0);
            BackTransPerent = false;
        }

        /// <summary>
        /// 内容を描画する。表示が変わる度に呼ぶ。
        /// </summary>
        public void Draw()
        {
            //特殊な文字を置き換える
            if (IsMultiLine == true)
            {
                // Text must be non-null here because Replace is called on it directly; the result
                // is written back, so the marker is gone from Text after the first Draw.
                this.Text = this.Text.Replace(SPLIT_POS_MARK, System.Environment.NewLine);
            }
            else
            {
                this.Text = this.Text.Replace(SPLIT_POS_MARK, "");
            }
            textBox1.Text = this.Text;

            //テキストを標準サイズでひとまず描画しておいて...
            if (this.FontSize != scaledFontSize)
            {
                // Only a FontSize set from outside since the last Draw becomes the new base;
                // otherwise the stored base is reused, so repeated Draw calls do not compound the
                // scale. Example: FontSize 12 gives base 12 and 15.96; a second Draw sees 15.96,
                // which equals scaledFontSize, and keeps 15.96.
                baseFontSize = this.FontSize;
            }
            scaledFontSize = baseFontSize * 1.33;
            this.FontSize = scaledFontSize;
            if (IsVertical == true)
            {
                Console.WriteLine(this.ActualWidth); //width
                Console.WriteLine(this.ActualHeight);//height

                Console.WriteLine(this.FontSize);

                textBox1.Visibility = System.Windows.Visibility.Hidden;
                // The layout uses Width and Height as set on the control, not the ActualWidth and
                // ActualHeight printed above, so both need explicit values; with Height left as
                // NaN the height check in virticalText fails for every glyph and nothing is added.
                virticalText(this.Text, this.Width, this.Height);

                canvas1.Visibility = System.Windows.Visibility.Visible;
                if (BackTransPerent == true)
                {
                    canvas1.Background = new SolidColorBrush(Colors.White);
                }

                // The integer is cast straight to the WPF enum, so 0 is Left, 1 Center, 2 Right
                // and 3 Stretch; the vertical value maps to Top, Center, Bottom and Stretch in the
                // same order.
                textBox1.HorizontalAlignment = (HorizontalAlignment)TextHorizontalAlignment;
                textBox1.VerticalAlignment = (VerticalAlignment)TextVerticalAlignment;
            }
            else
            {
                // In horizontal mode both the text box and the canvas are shown, and the canvas is
                // not cleared here, so glyphs from an earlier vertical Draw stay on it.
                textBox1.Visibility = System.Windows.Visibility.Visible;
                canvas1.Visibility = System.Windows.Visibility.Visible;
                if (BackTransPerent == true)
                {
                    canvas1.Background = new SolidColorBrush(Colors.White);
                }

                textBox1.HorizontalAlignment = (HorizontalAlignment)TextHorizontalAlignment;
                textBox1.VerticalAlignment = (VerticalAlignment)TextVerticalAlignment;

            }


        }//public void Draw


        /// <summary>
        /// テキストの縦横の長さを算出
        /// </summary>
        /// <param name="text"></param>
        /// <param name="fontSize"></param>
        /// <param name="typeFace"></param>
        /// <returns></returns>
        private Size MeasureString(string text, double fontSize, string typeFace)
        {
            //テキストを描画、それを測定
            FormattedText ft = new FormattedText(text, System.Globalization.CultureInfo.CurrentCulture
                                , System.Windows.FlowDirection.LeftToRight
                , new Typeface(typeFace), fontSize, Brushes.White);

            // Size of the text as one formatted block in the named typeface, independent of the
            // control's layout; used to size each vertical glyph and in the horizontal
            // measurement.
            return new Size(ft.Width, ft.Height);
        }


        /// <summary>
        /// テキストを縦書きにするメソッド
        /// </summary>
        /// <param name="allText">
        /// 表示する文章
        /// </param>
        /// <param name="width">
        /// 表示領域の幅
        /// </param>
        /// <param name="height">
        /// 表示領域の高さ
        /// </param>
        private void virticalText(string allText, double width, double height)
        {
            // Set per line by the scan below and true only when every character of the line is
            // ASCII (one UTF-8 byte); it is not reset for an empty line, which lays out nothing
            // anyway.
            bool isHankakuLine = false;

            canvas1.Children.Clear();

            // Column counter, starting at 1 for the first line and moving one column to the left
            // for each input line.
            int l_Gyo = 1;
            // This is the number of columns, each FontSize * (1 + KerningRow) wide, that fit across
            // the width. The first column starts at (numOfsuuji - 1) columns from the left edge.
            // Example: width 300, FontSize 20, KerningRow 0 gives 15, so column 1 has its left edge near 14 * 20.
            double numOfsuuji = width / (this.FontSize * (1 + KerningRow));
            string sentence;
            // Number of digit pairs merged so far on the current line; each merge pulls every
            // later character up by one slot.
            int cntDouble = 0;
            using (StringReader reader = new StringReader(allText))
            {
                while (reader.Peek() > -1)
                {
                    cntDouble = 0;
                    // １行読み込み
                    sentence = reader.ReadLine();


                    // Stops at the first non-ASCII character, so a line with any full-width
                    // character enables digit pairing below, while a pure ASCII line does not.
                    for (int k = 1; k <= sentence.Length; k++)
                    {
                        string str = sentence[k - 1].ToString();
                        isHankakuLine = isHankaku(str);

                        if (isHankakuLine == false)
                        {
                            break;
                        }
                    }


                    for (int i = 1; i <= sentence.Length; i++)
                    {
                        string l_Chr = sentence[i - 1].ToString();

                        // Whitespace draws nothing but still uses up its slot, because layoutTop
                        // is computed from i.
                        if (char.IsWhiteSpace(sentence[i - 1]) == false)
                        {

                            bool isAddedFromNextChar = false;
                            //数字を半角2文字分にする
                            if (isHankakuLine == false && i < sentence.Length &&
                                numericChars.Contains(sentence[i - 1]) && numericChars.Contains(sentence[i]))
                            {
                                // Two adjacent ASCII digits become one upright glyph in a single
                                // slot. Example: in '第12回' the pair '12' is drawn at slot 1, i
                                // jumps to 3 and cntDouble becomes 1, so '回' lands at slot (4 - 1
                                // - 1) = 2. A third digit after a pair starts a new pair or stays
                                // alone.
                                l_Chr += sentence[i].ToString();
                                i++;
                                cntDouble++;
                                isAddedFromNextChar = true;
                            }

                            //Y軸の最小値を算出
                            //Y位置を考慮して、全角一字分ではみ出る場合は改行
                            int layoutLeft = (int)Math.Floor((numOfsuuji - l_Gyo) * (this.FontSize * (1 + KerningRow)));
                            // KerningCol is overwritten here for every glyph, so a value set
                            // through the property has no effect on the vertical step. Example:
                            // FontSize 20 gives a step of (int)20.8 = 20, so slot n starts at n *
                            // 20.
                            KerningCol = 0.04;
                            //文字サイズや行間調整をできるように
                            int layoutTop = (i - cntDouble - 1) * (int)((this.FontSize) * (1 + KerningCol));

                            //文字とその座標を指定してTextBlockを作成
                            TextBlock el_Text = StringCharacter(l_Chr, layoutLeft, layoutTop);


                            //要素の位置が範囲外だったら表示しない
                            if ((height) > layoutTop + (int)this.FontSize)
                            {
                                // Reached only when the glyph's top plus FontSize stays above
                                // height; glyphs past the bottom of a long line are dropped, not
                                // carried into the next column.
                                el_Text.TextWrapping = TextWrapping.NoWrap;
                                canvas1.Children.Add(el_Text);
                            }

                            //縦中横された要素を前後の文字の間に整列させる
                            if (isAddedFromNextChar)
                            {
                                el_Text.HorizontalAlignment = HorizontalAlignment.Center;
                                el_Text.VerticalAlignment = VerticalAlignment.Center;
                            }

                            // The element is built and measured even when it was not added, but
                            // only elements on the canvas take part in the width pass at the end.
                            el_Text.UpdateLayout();

                            Size size = MeasureString(el_Text.Text, this.FontSize, this.FontFamily.ToString());
                            // Replaces the FontSize width set by StringCharacter with the measured
                            // width of the glyph text, so a merged digit pair gets a wider box.
                            el_Text.Width = size.Width;

                            if (debugMode)
                            {
                                //本来のテキスト吹き出しの位置を取得して四辺を四角で囲っておく。
                                el_Text.UpdateLayout();
                                //四角
                                Rectangle rect = new Rectangle();
                                // Outlines the element's laid-out box and draws two crossing red
                                // lines from its top corners, all on the same canvas as the
                                // glyphs.
                                rect.Height = el_Text.ActualHeight;
                                rect.Width = el_Text.ActualWidth;
                                rect.Margin = new Thickness(el_Text.Margin.Left, el_Text.Margin.Top, 0, 0);
                                rect.StrokeThickness = 1;
                                rect.Stroke = new SolidColorBrush(Colors.Black);
                                canvas1.Children.Add(rect);
                                //上下横棒１
                                Line line = new Line();
                                line.X1 = el_Text.Margin.Left;
                                line.Y1 = el_Text.Margin.Top;
                                line.X2 = el_Text.Margin.Left + el_Text.ActualWidth;
                                line.Y2 = el_Text.Margin.Top + el_Text.ActualWidth;
                                line.StrokeThickness = 1;
                                line.Stroke = new SolidColorBrush(Colors.Red);
                                canvas1.Children.Add(line);
                                //上下横棒２
                                Line line2 = new Line();
                                line2.X1 = el_Text.Margin.Left + el_Text.ActualWidth;
                                line2.Y1 = el_Text.Margin.Top;
                                line2.X2 = el_Text.Margin.Left;
                                line2.Y2 = el_Text.Margin.Top + el_Text.ActualWidth;
                                line2.StrokeThickness = 1;
                                line2.Stroke = new SolidColorBrush(Colors.Red);
                                canvas1.Children.Add(line2);
                            }
                        }
                    }



                    // Each input line, including an empty one, advances to the next column on the
                    // left.
                    l_Gyo++;
                }
            }

            // Finds the widest glyph box on the canvas and then gives every glyph that width;
            // because StringCharacter sets TextAlignment.Center, each glyph in a column is centred
            // on the same vertical axis whatever its own width.
            double wcanvasMaxWidth = 0;
            foreach (var obj in canvas1.Children)
            {
                var targetText = obj as TextBlock;
                if (targetText != null)
                {
                    if (wcanvasMaxWidth < targetText.Width)
                    {
                        wcanvasMaxWidth = targetText.Width;
                    }
                }
            }

            foreach (var obj in canvas1.Children)
            {
                var targetText = obj as TextBlock;
                if (targetText != null)
                {
                    targetText.Width = wcanvasMaxWidth;
                    targetText.HorizontalAlignment = HorizontalAlignment.Center;
                    targetText.VerticalAlignment = VerticalAlignment.Center;
                }
            }
        }//private void virticalText(string allText, double width, double height)




        /// <summary>
        /// 文字とその座標を指定してTextBlockを作成
        /// </summary>
        ///  <param name="charcter">文字</param>
        ///  <param name="layoutLeft">文字の位置X</param>
        ///  <param name="layoutTop">文字の位置Y</param>
        public TextBlock StringCharacter(string charcter, int layoutLeft, int layoutTop)
        {
            // Builds one glyph element with the control's font, brush and size at the given
            // position; the caller decides whether to add it to canvas1.
            TextBlock checkText = new TextBlock();
            checkText.Text = charcter.ToString();
            checkText.FontFamily = this.FontFamily;
            checkText.FontSize = this.FontSize;
            checkText.VerticalAlignment = VerticalAlignment.Top;
            checkText.HorizontalAlignment = HorizontalAlignment.Left;
            checkText.TextAlignment = TextAlignment.Center;
            checkText.TextWrapping = TextWrapping.Wrap;
            checkText.Foreground = this.Foreground;

            double offsetRight = 0.0;  //挿入時に右にスライドさせたい場合
            double offsetTop = 0.0;    //挿入時に上にスライドさせたい場合
            double rotateAngle = 0.0;  //挿入時に回転をさせたい文字の場合
            double flipAngle = 0.0;    //縦に反転描画したい文字の場合
            int direction = 1;         //向き

            #region 回転が必要な要素をストックする
            //一字分の大きさを取得する

            canvas1.Children.Add(checkText);
            // The element is placed on canvas1 only long enough for layout to fill ActualWidth and
            // ActualHeight with this glyph's size, then removed again.
            checkText.UpdateLayout();
            canvas1.Children.Remove(checkText);

            Size chrSize = new Size(checkText.ActualWidth, checkText.ActualHeight);

            //句読点の位置をずらす
            if (punctuation.Contains(charcter[0]))
            {
                //全角一文字分が起点となっているようなので
                offsetRight = chrSize.Width / 1.5;
                // Example: a glyph box 20 wide and 26 high moves about 13.3 to the right and 17.3
                // up.
                offsetTop = -chrSize.Height / 1.5;
            }

            //回転文字
            if (rotateChars.Contains(charcter[0]))
            {
                // Only the first character is tested, so a merged digit pair is never shifted or
                // rotated; an empty string would throw at this index.
                rotateAngle = 1.0;
            }

            //回転文字の一部（ーー）
            if (rotateChars2.Contains(charcter[0]))
            {
                // The list holds the same character twice; the repeat does not change the Contains
                // result.
                flipAngle = 1.0;
            }

            //回転文字で反転文字
            if (reverseChars.Contains(charcter[0]))
            {
                rotateAngle = 1.0;
                // This pair selects the first transform branch below, a rotation of -270 degrees
                // about the box centre.
                direction = -1;
            }

            #endregion

            //描画位置
            checkText.Margin = new Thickness(layoutLeft + offsetRight, layoutTop + offsetTop, 0, 0);

            //変形元要素を設定(左上に設定)
            checkText.RenderTransformOrigin = new Point(0.0, 0.0);

            //90度回転の調整
            if (direction == -1 && rotateAngle != 0)
            {
                // The centres come from the size measured before Width is reset at the end, and
                // with RenderTransformOrigin at (0,0) they are offsets from the top-left corner.
                checkText.RenderTransform = new RotateTransform
                {
                    CenterX = checkText.ActualWidth / 2,
                    CenterY = checkText.ActualHeight / 2,
                    Angle = rotateAngle * (270 * direction)
                };
            }

            else if (rotateAngle != 0)
            {
                // Characters from rotateChars turn 90 degrees about a point two thirds across and
                // two thirds down the box, or about the centre for the font names in rotateFonts,
                // matched exactly against FontFamily.ToString(). Example: a 20 by 26 box turns
                // about (13.3, 17.3), or about (10, 13) for those fonts.
                double rotateR = 1.5;
                if (rotateFonts.Contains(this.FontFamily.ToString()))
                {
                    rotateR = 2.0;
                }

                checkText.RenderTransform = new RotateTransform
                {
                    CenterX = checkText.ActualWidth / rotateR,
                    CenterY = checkText.ActualHeight / rotateR,
                    Angle = rotateAngle * (90 * direction)
                };
            }

            //長音記号等は横向きに倒す
            else if (flipAngle != 0)
            {
                // Reached only when neither rotation flag is set; turns the glyph 90 degrees about
                // its centre.
                checkText.RenderTransform = new RotateTransform
                {
                    CenterX = checkText.ActualWidth / 2,
                    CenterY = checkText.ActualHeight / 2,
                    Angle = flipAngle * (90)
                };
            }

            //行間調整を加えるためにひとつ分の文字幅を足す
            checkText.Width = this.FontSize;

            // The returned width is FontSize; virticalText replaces it with the measured glyph
            // width right after the call.
            return checkText;
        }

        /// <summary>
        /// 全角文字かどうか
        /// </summary>
        private bool isZenkaku(string str)
        {
            // Compares the UTF-8 byte count with twice the UTF-16 length, so a string whose
            // characters each take two UTF-8 bytes passes.
            return System.Text.Encoding.UTF8.GetByteCount(str) == str.Length * 2;
        }
        /// <summary>
        /// 半角文字かどうか
        /// </summary>
        private bool isHankaku(string str)
        {
            // Passes only when each character takes one UTF-8 byte, that is a pure ASCII string;
            // an empty string also passes.
            return System.Text.Encoding.UTF8.GetByteCount(str) == str.Length;
        }

        /// <summary>
        /// 指定位置から指定文字列を取得
        /// </summary>
        /// <param name="str">元の文字列</param>
        /// <param name="start">取得開始位置 (最初の位置は1)</param>
        /// <param name="len">取得する文字数</param>
        /// <returns></returns>
        private static String Mid(String str, int start, int len)
        {
            // Takes a 1-based substring. An invalid start or len throws, a null string or a start
            // past the end gives an empty string, and a range running past the end is cut to the
            // tail. Example: Mid('abcdef', 3, 2) is 'cd' and Mid('abc', 2, 5) is 'bc'.
            if (start <= 0) { throw new ArgumentException("引数'start'は1以上でなければなりません。"); }
            if (len < 0) { throw new ArgumentException("引数'len'は0以上でなければなりません。"); }
            if (str == null || str.Length < start) { return ""; }
            if (str.Length < start + len) { return str.Substring(start - 1); }
            return str.Substring(start - 1, len);
        }

        #region マップエディタ用函数

        /// <summary>
        /// Estimates the box that allText would need without drawing it and returns width and
        /// height through the ref arguments. DirectInfo 1 uses the column arithmetic of
        /// virticalText, and any other value measures horizontal text. It clears canvas1 and sets
        /// FontFamily on the control, and in vertical mode also KerningCol.
        /// </summary>
        public void GetTextSizeWh(string allText,string FontType,double FontSize, int DirectInfo, int MultiLine, double scale, ref double RetWidth, ref double RetHeight)
        {
            //半角文字のみの行かどうか
            bool isHankakuLine = false;

            canvas1.Children.Clear();

            string sentence;
            int cntDouble = 0;

            int item_cx = 0;

            int nMaxCx = 0;
            int nCurCx = 0;       

            double dMaxH = 0;
            double dCurH = 0;

            //特殊な文字を置き換える
            if (MultiLine == 1)
            {
                allText = allText.Replace(SPLIT_POS_MARK, "\n");
            }
            else
            {
                allText = allText.Replace(SPLIT_POS_MARK, "");
            }



            // The parameter hides the FontSize property, so only the local value is scaled by 1.33
            // and by scale, and the control's own size is unchanged. Example: 10 at scale 1
            // becomes 13.3.
            FontSize = FontSize * 1.33 * scale;
            // Changes the control's own font family; the MeasureString call further down reads
            // this value back.
            this.FontFamily = new FontFamily(FontType);
            
            if (DirectInfo == 1)
            {
            using (StringReader stringReader = new StringReader(allText))
            {
                while (stringReader.Peek() > -1)
                {
                    cntDouble = 0;
                    // １行読み込み
                    sentence = stringReader.ReadLine();

                    //文字走査処理
                    for (int k = 1; k <= sentence.Length; k++)
                    {
                        string str = sentence[k - 1].ToString();
                        isHankakuLine = isHankaku(str);

                        if (isHankakuLine == false)
                        {
                            break;
                        }
                    }

                    for (int i = 1; i <= sentence.Length; i++)
                    {
                        if (char.IsWhiteSpace(sentence[i - 1]) == false)
                        {
                            //数字を半角2文字分にする
                            if (isHankakuLine == false && i < sentence.Length &&
                                numericChars.Contains(sentence[i - 1]) && numericChars.Contains(sentence[i]))
                            {
                                // A merged digit pair takes one slot, as in virticalText.
                                i++;
                                cntDouble++;
                            }

                            // item_cx is the bottom edge of the current character's slot, and
                            // after the loop it holds the value for the last visible character.
                            // Example: FontSize 13.3 gives a step of (int)13.832 = 13, so for
                            // 'あいう' the last value is 2 * 13 + 13 = 39.
                            KerningCol = 0.04;
                            //文字サイズや行間調整をできるように
                            item_cx = (i - cntDouble - 1) * (int)(FontSize * (1 + KerningCol)) + (int)FontSize;

                            // dMaxH becomes FontSize at the first visible character and is never
                            // reset, so every later line, even an empty one, adds one FontSize of
                            // width, while empty lines before it add nothing.
                            if (FontSize > dMaxH)
                                dMaxH = FontSize;
                        }
                    }

                    //行の最大長を取得
                    if (nCurCx < item_cx)
                    {
                        // item_cx is not reset between lines, so an empty or whitespace-only line
                        // reuses the previous value; the longest column also gains the line's
                        // character count as slack, so in the example 39 + 3 gives 42.
                        nCurCx = item_cx + sentence.Length;
                    }

                    //行の幅を集計
                    dCurH += dMaxH;
                }

                // Total width of all columns, rounded up: one line at 13.3 gives 13, then 14.
                nMaxCx = (int)dCurH;

                //端数があれば切り上げる
                if (dCurH > nMaxCx)
                    nMaxCx++;
            }
            }//if (DirectInfo == 1)
            else
            {
                //横書きの場合は描画サイズを測定する
                TextBlock checkText = new TextBlock();
                // Horizontal text is measured as one wrapping TextBlock that is never added to the
                // visual tree.
                checkText.Text = allText;
                checkText.FontFamily = new FontFamily(FontType);
                checkText.FontSize = FontSize;
                checkText.Visibility = System.Windows.Visibility.Visible;
                checkText.TextWrapping = TextWrapping.Wrap;
                checkText.VerticalAlignment = VerticalAlignment.Top;
                checkText.HorizontalAlignment = HorizontalAlignment.Left;
                checkText.TextAlignment = TextAlignment.Left;

                //指定場所に通常サイズで要素を描く。その時の描画サイズを取得
                checkText.Measure(new Size(FontSize * allText.Length, FontSize * allText.Length));
                // The available space is a square of FontSize per character on each side, so
                // wrapping starts only past that width; these first results are overwritten below.
                checkText.Arrange(new Rect(checkText.DesiredSize));

                nMaxCx = (int)checkText.ActualWidth + 1;
                nCurCx = (int)checkText.ActualHeight + 1;
           

                // MeasureString reads this.FontFamily, which was set to FontType above, so both
                // measurements use the same font.
                Size size = MeasureString(checkText.Text, FontSize, this.FontFamily.ToString());
                checkText.Width = size.Width + 1;
                checkText.Height = size.Height + 1;
                // The explicit size is the unwrapped measurement plus 1 and YOHAKU on each axis;
                // the values returned are the ActualWidth and ActualHeight read after this layout
                // update.
                checkText.Width = checkText.Width + YOHAKU;
                checkText.Height = checkText.Height + YOHAKU;
                checkText.UpdateLayout();


                nMaxCx = (int)checkText.ActualWidth;
                nCurCx = (int)checkText.ActualHeight;
            }

            // In vertical mode the width is the summed column width and the height the longest
            // column; in horizontal mode they are the laid-out width and height.
            RetWidth = nMaxCx;
            RetHeight = nCurCx;

        }//public void GetTextSizeWh(string allText, string FontType, double FontSize, int DirectInfo, int MultiLine, double scale, ref double RetWidth, ref double RetHeight)

        #endregion

    }//public partial class TextBoxEx : UserControl
}//namespace Briveto.Lib.CustomContorl
