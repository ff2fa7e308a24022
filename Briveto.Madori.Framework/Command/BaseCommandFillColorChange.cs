/*
 * Sets the fill of one clicked shape to the palette's fill color. A left click hit-tests the
 * drawing and picks the top-most area, ellipse, track or rounded-corner shape that is neither a
 * wall element nor a land area. It pushes an undo step, writes the color and redraws. One
 * successful fill ends the command. A click that hits nothing leaves the command waiting for
 * another click.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

using Briveto.Madori.Common;
using Briveto.Madori.DB;

namespace Briveto.Madori.Framework.Command
{
    /// <summary>
    /// 塗りつぶし色変更コマンドクラス（指示した図形の塗りつぶし色をパレットの塗りつぶし色にする）
    /// </summary>
    public class BaseCommandFillColorChange : BaseCommand
    {
        /// <summary>
        /// 塗りつぶし色変更コマンドのコンストラクタ
        /// </summary>
        /// <param name="page"></param>
        public BaseCommandFillColorChange(MainPage page)
            : base(page, "BaseCommandFillColorChange")
        {
            this.CommandMode = CommandType.MainPaletteFillColorChange;
            SetStatusMessage(this.CommandCounter);
        }

        /// <summary>
        /// Clearing MainPaletteCmdNo to 0 (no palette button) when the command ends.
        /// </summary>
        public override void BaseEndCommand()
        {
            base.BaseEndCommand();
            PaletteManager.MainPaletteCmdNo = 0;
        }

        /// <summary>
        /// ステータスメッセージの表示
        /// </summary>
        /// <param name="cnt">カウンタ</param>
        public override void SetStatusMessage(int cnt)
        {
            mainPage.SetStatusBarMessage("塗りつぶし色変更：図形を指示してください(右クリックで操作終了)");
            this.SetScrollbarStatus(true);
        }

        /// <summary>
        /// マウス左ボタンクリック時の処理
        /// </summary>
        public override void BaseMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.AddElement(e.GetPosition(mainPageDB.Ink));
        }

        /// <summary>
        /// マウス右ボタンクリック時の処理
        /// </summary>
        public override void BaseMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.Status = false;
        }

        /// <summary>
        /// 指示した位置のいちばん上の面・円・トラック・角丸四角（プロパティの面色と同じ図形。壁と領域は除く）を塗りつぶす
        /// </summary>
        /// <param name="pos">指示位置</param>
        public override void AddElement(Point pos)
        {
            // The hit list is sorted by display level, so LastOrDefault returns the highest
            // matching shape under the point.
            List<BaseElement> hitList = mainPageDB.HitTestDispLevelSort(new BasePoint(pos.X, pos.Y), true);
            BaseElement target = hitList.LastOrDefault(elem =>
                (elem.ElemID == BaseDef.FIG_AREA || elem.ElemID == BaseDef.FIG_ELLIPSE || elem.ElemID == BaseDef.FIG_TRACK || elem.ElemID == BaseDef.FIG_CORNER)
                && elem.IsWallElement1() == false && elem.DataKind != BaseDef.EL_LANDM);
            // No undo step is pushed on a miss, and Status stays unchanged, so the user can click
            // again.
            if (target == null)
            {
                return;
            }

            // 変更前の図面を元に戻す履歴に積む
            mainPage.AddUndoStack(mainPageDB, true);

            // Ellipses store the palette's COLORREF integer directly. The other three shape IDs
            // are cast to BaseArea, whose FillColor is set from Colorref2RGB.
            int color = PaletteManager.MainPalette_DefColor_Fill;
            if (target.ElemID == BaseDef.FIG_ELLIPSE)
            {
                ((BaseEllipse)target).FillFlag = 1;
                ((BaseEllipse)target).FillColor = color;
            }
            else
            {
                ((BaseArea)target).FillFlag = 1;
                // 複写した図形と配列を共有しているので、新しい配列にする
                ((BaseArea)target).FillColor = new ColorConvert().Colorref2RGB(color);
            }

            mainPage.ReDispCommand(true, false, true);
            // A single fill per command.
            this.Status = false;
        }
    }
}
