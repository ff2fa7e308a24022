/*
 * Pastes an image from the clipboard as a movable element that the user places with a click. The
 * constructor loads the bitmap into elemImg, sizes it by its pixel dimensions and passes it to
 * AddElement. Mouse moves then drag it by the pointer's change in position. A left click saves
 * undo and adds it to mainPageDB, while a right click ends the command without adding it. With no
 * image on the clipboard the command ends at once, and if loading fails or the size is zero an
 * error dialog is shown and the element is never passed to AddElement.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using Briveto.Madori.DB;
using Briveto.Madori.Common;
using System.Drawing.Imaging;
using System.Windows.Media.Imaging;
using Briveto.Madori.Framework.Dialog;

namespace Briveto.Madori.Framework.Command
{
    public class BaseCommandClipBordImagePaste : BaseCommand
    {
        /// <summary>
        /// The single image element shared by the constructor and every mouse handler. It is built
        /// once and moved in place until a click commits it.
        /// </summary>
        private BaseImage elemImg = new BaseImage();
        private Image iimg = new Image();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="page"></param>
        public BaseCommandClipBordImagePaste(MainPage page)
            : base(page, "BaseCommandClipBordImagePaste")
        {
            //クリップ貼り付け処理
            //クリップボードに画像データがある場合
            if (System.Windows.Clipboard.ContainsImage())
            {
                try
                {
                    BitmapSource bitmap = System.Windows.Clipboard.GetImage();
                    if (bitmap != null)
                    {
                        elemImg.img.Source = bitmap;
                        elemImg.Width = bitmap.PixelWidth;
                        elemImg.Height = bitmap.PixelHeight;
                        elemImg.BaseX = Coord.ConvToDisplayX(0.0);
                        elemImg.BaseY = Coord.ConvToDisplayY(0.0);
                        elemImg.MakePosList();
                        // Width and height come from the bitmap's pixel size. The check runs after
                        // MakePosList but before AddElement, so an image with a zero size never
                        // reaches the page.
                        if ((elemImg.Width == 0) || (elemImg.Height == 0))
                        {
                            //表示用のテクスチャサイズが0の場合
                            CalsarixMessageDialog dialog = new CalsarixMessageDialog("このファイルは開くことができません。確認してください。", 
                                MessageBoxButton.OK, MessageBoxImage.Hand, "ＯＫ");
                            dialog.Owner = mainPage;
                            dialog.ShowDialog();
                            return;
                        }
                    }
                }
                catch
                {
                    // Any exception while reading or sizing the image ends up here. The source is
                    // cleared before the error dialog is shown.
                    elemImg.img.Source = null;
                    //表示エラーの場合
                    CalsarixMessageDialog dialog = new CalsarixMessageDialog("このファイルは開くことができません。確認してください。",
                        MessageBoxButton.OK, MessageBoxImage.Hand, "ＯＫ");
                    dialog.Owner = mainPage;
                    dialog.ShowDialog();
                    return;
                }
            }
            else
            {
                // With no image on the clipboard the command ends immediately and nothing is
                // shown.
                BaseEndCommand();
                return;
            }
            mainPageDB.AddElement(elemImg);
        }

        /// <summary>
        /// 操作終了処理
        /// </summary>
        public override void BaseEndCommand()
        {
            base.BaseEndCommand();
        }

        /// <summary>
        /// 状態メッセージの表示
        /// </summary>
        /// <param name="cnt">クリック位置</param>
        public override void SetStatusMessage(int cnt)
        {
            string msg = "";
            if (cnt == 0)
            {
                msg = "画像：貼り付ける位置を指示してください(右クリックで操作終了)";
            }
            else
            {
                msg = "画像：???" + cnt;
            }
            if (cnt != 0) msg += "(右クリックでやり直し)";
            mainPage.SetStatusBarMessage(msg);
            // Scrolling is allowed only in state 0, the state in which a paste position is
            // awaited.
            SetScrollbarStatus(cnt == 0 ? true : false);
        }

        /// <summary>
        /// マウスボタンを押された処理
        /// </summary>
        /// <param name="sender">イベントソース</param>
        /// <param name="e">マウスイベント</param>
        public override void BaseMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            //左クリック時(要素作成終了)
            BasePoints basePoint = elemImg.GetRectArea();
            // The top-left of the image's current rectangle becomes its base point, so the element
            // is stored where the last mouse move left it.
            BasePoint dispPoint1 = new BasePoint(basePoint.point1.X, basePoint.point1.Y);
            elemImg.BaseX = dispPoint1.X;
            elemImg.BaseY = dispPoint1.Y;
            // Undo is saved only at this point, just before the DB changes, so the moves made
            // during dragging are not recorded.
            mainPage.AddUndoStack(mainPageDB, true);    //ここでUndo保存
            elemImg.DispLevel = -20;
            elemImg.DataKind = BaseDef.EL_IMAGE;
            mainPageDB.AddDB(elemImg);
            mainPage.ReDispCommand(true, false, true);
            Status = false;
            BaseEndCommand();
        }

        public override void BaseMouseMove(object sender, MouseEventArgs e)
        {
            Point movePos = e.GetPosition(mainPage.elemInkPresenter);
            BasePoints basePoints = elemImg.GetRectArea();
            // On the first move, MouseDownPos is seeded from the image's top-left in display
            // coordinates, so the first shift brings that corner to the pointer. CommandCounter
            // then stays above zero and the seeding never runs again.
            if (CommandCounter == 0)
            {
                MouseDownPos = new Point(Coord.ConvToDisplayX(basePoints.point1.X), Coord.ConvToDisplayY(basePoints.point1.Y));
                CommandCounter++;
            }
            BasePoint beforePos = new BasePoint(MouseDownPos.X, MouseDownPos.Y);
            BasePoint afterPos = new BasePoint(movePos.X, movePos.Y);
            // Each move erases the old drawing, shifts the image by the distance from the last
            // pointer position to this one and draws it again. Storing movePos makes the next
            // shift relative to this move. Example: a pointer going from (100,50) to (110,45)
            // moves the image by (10,-5).
            elemImg.UnDisp();
            elemImg.Move(beforePos, afterPos);
            elemImg.DragDisp();
            MouseDownPos = movePos;
        }

        /// <summary>
        /// 右クリックされたとき
        /// </summary>
        /// <param name="sender">イベントソース</param>
        /// <param name="e">マウスイベント</param>
        public override void BaseMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Right click ends the command, and the image is never added to mainPageDB.
            Status = false;
            BaseEndCommand();
        }
    }
}
