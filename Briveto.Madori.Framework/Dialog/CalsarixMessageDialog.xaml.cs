/*
 * Shows a modal message window with an icon, a message text and up to three buttons, then reports
 * the chosen button through GetDlgResult. The constructors only store the message, button set,
 * image and optional comma-separated captions in fields. Window_Loaded reads those fields to pick
 * the icon, fill the text, show or collapse the buttons and set their captions. Each click handler
 * turns the pressed button into a MessageBoxResult that depends on the button set, sets
 * DialogResult to true and closes. Esc closes without touching the stored result, so the
 * constructor's default is what GetDlgResult then returns.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Interop;
using System.Drawing;

namespace Briveto.Madori.Framework.Dialog
{
    /// <summary>
    /// CalsarixMessageDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class CalsarixMessageDialog : Window
    {
        /// <summary>
        /// ダイアログの戻り値
        /// </summary>
        private MessageBoxResult dlgResult = MessageBoxResult.Cancel;

        /// <summary>
        ///  表示するメッセージ
        /// </summary>
        private string message = "";

        /// <summary>
        /// 　ボタンの表示
        /// </summary>
        private MessageBoxButton messageButton = MessageBoxButton.OKCancel;


        /// <summary>
        ///  図形の表示の有無
        /// </summary>
        private MessageBoxImage messageImage = new MessageBoxImage();
        
        /// <summary>
        /// 　ボタンのテキスト
        /// </summary>
        private string messageButtonText = "";

        //デフォルトはOK
        public CalsarixMessageDialog(string msg)
        {
            // Only the message is set here: the button set keeps its OKCancel field value, and the
            // image keeps the zero MessageBoxImage value (None), which Window_Loaded shows as the
            // warning icon.
            InitializeComponent();
            message = msg;
            // Esc and the title-bar close leave this value untouched, so closing without a button
            // reports Cancel.
            dlgResult = MessageBoxResult.Cancel;
        }
        public CalsarixMessageDialog(string msg, MessageBoxButton btn, MessageBoxImage img, string btnMsg = "")
        {
            InitializeComponent();
            message = msg;
            messageButton = btn;
            messageImage = img;
            messageButtonText = btnMsg;
            // Picks the result reported when the window closes without a button press: OK gives
            // OK, YesNo gives No, and every other set gives Cancel. For example, YesNoCancel
            // closed with Esc reports Cancel.
            dlgResult = btn == MessageBoxButton.OK ? MessageBoxResult.OK : (btn == MessageBoxButton.YesNo ? MessageBoxResult.No : MessageBoxResult.Cancel);
        }

        /// <summary>
        /// 戻り値を取得する
        /// </summary>
        /// <returns></returns>
        public MessageBoxResult GetDlgResult()
        {
            // Read this after ShowDialog returns; until a button is pressed it holds the default
            // chosen by the constructor.
            return dlgResult;
        }

        /// <summary>
        /// YES/OKボタン
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnYes_Click(object sender, RoutedEventArgs e)
        {
            //ボタンの押下内容で、戻り値を決定する
            if (this.messageButton == MessageBoxButton.YesNo || this.messageButton == MessageBoxButton.YesNoCancel)
            {
                // The same button serves as Yes for the Yes/No sets and as OK otherwise, so the
                // result follows the button set rather than the caption.
                dlgResult = MessageBoxResult.Yes;
            }
            else
            {
                // Reached for OK and OKCancel, where Window_Loaded captions this button "Ok".
                dlgResult = MessageBoxResult.OK;
            }
            // DialogResult true marks a button press; Esc and the title-bar close leave it unset.
            this.DialogResult = true;
            this.Close();
        }

        /// <summary>
        /// NOボタン
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnNo_Click(object sender, RoutedEventArgs e)
        {
            //ボタンの押下内容で、戻り値を決定する
            if (this.messageButton == MessageBoxButton.YesNo || this.messageButton == MessageBoxButton.YesNoCancel)
            {
                dlgResult = MessageBoxResult.No;
            }
            else
            {
                // For OK and OKCancel, Window_Loaded collapses this button, and this branch gives
                // None for those sets.
                dlgResult = MessageBoxResult.None;
            }
            this.DialogResult = true;
            this.Close();
        }

        /// <summary>
        /// キャンセルボタン
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            //ボタンの押下内容で、戻り値を決定する
            if (this.messageButton == MessageBoxButton.YesNoCancel)
            {
                // Both branches assign Cancel, so this button reports Cancel for every button set.
                dlgResult = MessageBoxResult.Cancel;
            }
            else
            {
                dlgResult = MessageBoxResult.Cancel;
            }
            this.DialogResult = true;
            this.Close();
        }
        /// <summary>
        /// Closing here sets neither DialogResult nor dlgResult, so ShowDialog returns false and
        /// GetDlgResult returns the constructor default.
        /// </summary>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            //[ESC]キー
            if (e.Key == Key.Escape) this.Close();
        }

        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// All UI setup happens here, after the constructor has stored the fields, so the controls
        /// reflect whichever constructor was used.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            //アイコンの表示
            Icon showico = SystemIcons.Warning;
            // Hand and Stop share Error's value, Asterisk shares Information's and Exclamation
            // shares Warning's, so they land in those cases; None and any other value fall to the
            // warning icon.
            switch (messageImage)
            {
                case MessageBoxImage.Warning:
                    {
                        showico = SystemIcons.Warning;
                        break;
                    }
                case MessageBoxImage.Information:
                    {
                        showico = SystemIcons.Information;
                        break;
                    }
                case MessageBoxImage.Error:
                    {
                        showico = SystemIcons.Error;
                        break;
                    }
                case MessageBoxImage.Question:
                    {
                        showico = SystemIcons.Question;
                        break;
                    }
                default:
                    {
                        showico = SystemIcons.Warning;
                        break;
                    }
            }

            #region アイコンの表示
            //アイコンの表示
            showico = (Icon)showico.Clone();
            // Int32Rect.Empty takes the whole icon, and FromEmptyOptions keeps its own size, so
            // the image shows at the icon's native dimensions.
            imgIcon.Source = System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(showico.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());

            #endregion

            // Only the clone made above is disposed, so the SystemIcons instance picked by the
            // switch stays usable for later dialogs.
            showico.Dispose();

            #region メッセージの表示
            //メッセージの表示
            lblMsg.Text = message;
            #endregion

            #region ボタンの表示
            //ボタンの表示
            switch (messageButton)
            {
                // bdr1 is shown only together with BtnNo and bdr2 only together with BtnCancel.
                // For example, OKCancel shows BtnYes, bdr2 and BtnCancel, and nothing else.
                case MessageBoxButton.OK:
                    {
                        BtnYes.Visibility = Visibility.Visible;
                        bdr1.Visibility = Visibility.Collapsed;
                        BtnNo.Visibility = Visibility.Collapsed;
                        bdr2.Visibility = Visibility.Collapsed;
                        BtnCancel.Visibility = Visibility.Collapsed;
                        break;
                    }
                case MessageBoxButton.OKCancel:
                    {
                        BtnYes.Visibility = Visibility.Visible;
                        bdr1.Visibility = Visibility.Collapsed;
                        BtnNo.Visibility = Visibility.Collapsed;
                        bdr2.Visibility = Visibility.Visible;
                        BtnCancel.Visibility = Visibility.Visible;
                        break;
                    }
                case MessageBoxButton.YesNo:
                    {
                        BtnYes.Visibility = Visibility.Visible;
                        bdr1.Visibility = Visibility.Visible;
                        BtnNo.Visibility = Visibility.Visible;
                        bdr2.Visibility = Visibility.Collapsed;
                        BtnCancel.Visibility = Visibility.Collapsed;
                        break;
                    }
                case MessageBoxButton.YesNoCancel:
                    {
                        BtnYes.Visibility = Visibility.Visible;
                        bdr1.Visibility = Visibility.Visible;
                        BtnNo.Visibility = Visibility.Visible;
                        bdr2.Visibility = Visibility.Visible;
                        BtnCancel.Visibility = Visibility.Visible;
                        break;
                    }
            }
            #endregion

            #region ボタン名称表示
            //ボタン名の表示
            switch (messageButton)
            {
                // For the OK sets, BtnNo gets a placeholder caption; it is collapsed above in both
                // cases.
                case MessageBoxButton.OKCancel:
                case MessageBoxButton.OK:
                    {
                        BtnYes.Content = "Ok";
                        BtnNo.Content = "-";
                        BtnCancel.Content = "Cancel";
                        break;
                    }
                default:
                    {
                        BtnYes.Content = "Yes";
                        BtnNo.Content = "No";
                        BtnCancel.Content = "Cancel";
                        break;
                    }
            }
            #endregion

            #region 指定ボタン名称表示
            //指定ボタン名の表示
            if (messageButtonText != "")
            {
                // Captions are assigned by position after splitting on commas. For example,
                // "Save,Discard" renames BtnYes and BtnNo for YesNo, but BtnYes and BtnCancel for
                // OKCancel. A caption cannot itself contain a comma, and four or more pieces match
                // no case, leaving the default captions.
                string[] strButton = messageButtonText.Split(',');

                switch (strButton.Length)
                {
                    case 1:
                        {
                            BtnYes.Content = strButton[0];
                            break;
                        }
                    case 2:
                        {
                            if (this.messageButton == MessageBoxButton.OKCancel)
                            {
                                BtnYes.Content = strButton[0];
                                BtnCancel.Content = strButton[1];
                            }
                            else
                            {
                                BtnYes.Content = strButton[0];
                                BtnNo.Content = strButton[1];

                            }
                            break;
                        }
                    case 3:
                        {
                            // Three pieces always fill Yes, No and Cancel in that order, even when
                            // some of those buttons are collapsed for the current set.
                            BtnYes.Content = strButton[0];
                            BtnNo.Content = strButton[1];
                            BtnCancel.Content = strButton[2];
                            break;
                        }
                }
            }
            #endregion

        }


    }
}
