/*
 * Pastes the copied shapes centered on a clicked point. Each mouse move discards the preview and
 * builds a fresh copy of mainPage.CopyDB, renumbered after the drawing's ids and moved so its
 * bounding-box center lands on the snapped cursor. That copy is shown in drag style in workDB. A
 * left click builds another such copy at the click point and adds its elements with one undo step.
 * The repeat flag decides whether the command stays active for more pastes or ends after the
 * first.
 */
using System.Windows;
using System.Windows.Input;

using Briveto.Madori.Common;
using Briveto.Madori.DB;

namespace Briveto.Madori.Framework.Command
{
    /// <summary>
    /// 貼り付けコマンドクラス（コピーした図形を指示した位置に置く）
    /// </summary>
    public class BaseCommandPaste : BaseCommand
    {
        /// <summary>
        /// カーソルに付いて動く貼り付け図形
        /// </summary>
        private ElemDB workDB = new ElemDB();

        /// <summary>
        /// 置いた後も続けて貼り付ける
        /// </summary>
        private bool repeatCommand;

        /// <summary>
        /// 貼り付けコマンドのコンストラクタ
        /// </summary>
        /// <param name="page"></param>
        /// <param name="repeat">true:右クリックまで続けて貼り付ける(BaseCommandPaste2)</param>
        public BaseCommandPaste(MainPage page, bool repeat)
            : base(page, "BaseCommandPaste")
        {
            // The repeat mode also gets its own command type.
            this.CommandMode = repeat ? CommandType.Paste2 : CommandType.Paste;
            this.repeatCommand = repeat;
            SetStatusMessage(this.CommandCounter);
        }

        public override void BaseEndCommand()
        {
            base.BaseEndCommand();
            // Hides any preview left on screen when the command ends.
            this.workDB.AllUnDisp();
        }

        /// <summary>
        /// ステータスメッセージの表示
        /// </summary>
        /// <param name="cnt">カウンタ</param>
        public override void SetStatusMessage(int cnt)
        {
            mainPage.SetStatusBarMessage("貼り付け：貼り付ける位置を指示してください(右クリックで操作終了)");
            this.SetScrollbarStatus(true);
        }

        /// <summary>
        /// マウス移動時実行（貼り付け図形をカーソルに付けて表示する）
        /// </summary>
        public override void BaseMouseMove(object sender, MouseEventArgs e)
        {
            // The old preview is hidden before it is replaced; otherwise each move would leave a
            // copy drawn behind.
            this.workDB.AllUnDisp();
            this.workDB = MakePasteDB(e.GetPosition(mainPageDB.Ink));
            this.workDB.AllDragDisp();
        }

        /// <summary>
        /// マウス左ボタンクリック時の処理
        /// </summary>
        public override void BaseMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.AddElement(e.GetPosition(mainPageDB.Ink));
            // The paste command stays active only in repeat mode; the single-paste mode ends after
            // one click.
            this.Status = this.repeatCommand;
        }

        /// <summary>
        /// マウス右ボタンクリック時の処理
        /// </summary>
        public override void BaseMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.Status = false;
        }

        /// <summary>
        /// 図形の追加
        /// </summary>
        /// <param name="pos">貼り付け位置</param>
        public override void AddElement(Point pos)
        {
            this.workDB.AllUnDisp();

            mainPage.AddUndoStack(mainPageDB, true);
            // A new copy is built instead of reusing workDB, so the placed shapes are never the
            // ones used for the preview. All elements share one undo step.
            foreach (BaseElement elem in MakePasteDB(pos).AllElem)
            {
                mainPageDB.AddDB(elem);    //図面に図形を追加
                this.MakeLogTraceData(elem);
            }
            // グループの中の図形にも番号を振り直す
            mainPageDB.RestractureUniqNo(0);

            mainPage.ReDispCommand(true, false, true);
        }

        /// <summary>
        /// コピーした図形の複写を、外接矩形の中心が pos に来るように（スナップして）移動する。
        /// 番号は図面の続きから振り、図面の図形と表示名が重ならないようにする
        /// </summary>
        private ElemDB MakePasteDB(Point pos)
        {
            double x1, y1, x2, y2;
            // The bounding box of the copied shapes, in display coordinates.
            mainPage.CopyDB.GetDispRectArea(out x1, out y1, out x2, out y2, true);

            ElemDB pasteDB = (ElemDB)mainPage.CopyDB.CreateCopy();
            // Ids continue from the drawing's UniqID.
            pasteDB.RestractureUniqNo(mainPageDB.UniqID);
            // For a copy spanning (10,20)-(30,60), the center (20,40) is moved to the snapped form
            // of the click point; a click at (100,100) moves it by about (80,60).
            pasteDB.AllMove(new DispPoint((x1 + x2) / 2, (y1 + y2) / 2), new SnapPoint(pos.X, pos.Y));
            return pasteDB;
        }
    }
}
