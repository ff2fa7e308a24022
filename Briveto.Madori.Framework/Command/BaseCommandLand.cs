/*
 * Draws a land boundary as an unfilled polygon. It reuses BaseCommandArea's point-by-point input,
 * which leaves rubber-band segments in tmpLineList. AddElement turns those segments into one area
 * tagged as land, hides them and adds it with an undo step. Only one land is drawn per command,
 * and ending the command clears the palette button.
 */
using System.Windows;

using Briveto.Madori.Common;
using Briveto.Madori.DB;

namespace Briveto.Madori.Framework.Command
{
    /// <summary>
    /// 敷地コマンドクラス（多角形で敷地の領域を作図する。頂点を動かして形を変えられる）
    /// </summary>
    public class BaseCommandLand : BaseCommandArea
    {
        /// <summary>
        /// 敷地コマンドのコンストラクタ
        /// </summary>
        /// <param name="page"></param>
        public BaseCommandLand(MainPage page)
            : base(page, "BaseCommandLand")
        {
            this.CommandMode = CommandType.MainPaletteLand;
        }

        public override void BaseEndCommand()
        {
            base.BaseEndCommand();
            // Resets MainPaletteCmdNo to 0 (no palette button) so the palette no longer shows this
            // command.
            PaletteManager.MainPaletteCmdNo = 0;
        }

        /// <summary>
        /// ステータスメッセージの表示
        /// </summary>
        /// <param name="cnt">カウンタ</param>
        public override void SetStatusMessage(int cnt)
        {
            string msg = "";
            switch (cnt)
            {
                case 0:
                    msg = "敷地：始点を指示してください(右クリックで操作終了)";
                    break;
                case 1:
                    msg = "敷地：次の点を指示してください";
                    break;
                case 2:
                    msg = "敷地：次の点を指示してください(ダブルクリックで確定)";
                    break;

                default:
                    msg = "敷地：???" + cnt;
                    break;
            }

            if (cnt != 0)
            {
                msg += "(右クリックでやり直し)";
            }

            mainPage.SetStatusBarMessage(msg);
            SetScrollbarStatus(cnt == 0 ? true : false);
        }

        /// <summary>
        /// 敷地は1つ作図したら終了する
        /// </summary>
        public override void SetRepeatFlag()
        {
            // Instead of repeating, the command finishes after one land is drawn.
            this.Status = false;
        }

        /// <summary>
        /// 図形の追加（塗りつぶさない領域の面）
        /// </summary>
        /// <param name="pos">現在位置</param>
        public override void AddElement(Point pos)
        {
            // Vertices are the first segment's start plus every segment's end. For example,
            // segments A-B, B-C and C-D give A, B, C, D with PosNum 4. With an empty list the area
            // has no points.
            BaseArea area = new BaseArea();
            int cnt;
            for (cnt = 0; cnt < tmpLineList.Count; cnt++)
            {
                // Each rubber-band segment is hidden as it is read.
                tmpLineList[cnt].UnDisp();

                if (cnt == 0)
                {
                    area.PosList.Add(new BasePoint(tmpLineList[cnt].X1, tmpLineList[cnt].Y1));
                }
                area.PosList.Add(new BasePoint(tmpLineList[cnt].X2, tmpLineList[cnt].Y2));
            }
            area.PosNum = area.PosList.Count;

            area.LineType = PaletteManager.LinePalette_LineType;
            area.LineColor = PaletteManager.MainPalette_DefColor_Line;
            area.LineWidth = PaletteManager.MainPalette_LineBold;
            // This DataKind is what the fill-color command skips when choosing a target.
            area.DataKind = BaseDef.EL_LANDM;
            // Display level -1 places land below shapes at the normal level 0.
            area.DispLevel = -1;

            mainPage.AddUndoStack(mainPageDB, true);

            mainPageDB.AddDB(area);    //図面に図形を追加
            this.MakeLogTraceData(area);

            mainPage.ReDispCommand(true, false, true);
        }
    }
}
