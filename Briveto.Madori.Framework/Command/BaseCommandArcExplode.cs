/*
 * Breaks selected arcs, fans, areas and multi-point lines into simpler elements in one pass that
 * runs entirely from the constructor. The selection is narrowed to the three kinds that can be
 * exploded. Each original is copied, and the copy goes to CircleExplode, AreaExplode or
 * LinesExplode, which add the new elements straight to mainPageDB. Undo is saved before anything
 * changes, so one undo restores the drawing. The user is then asked whether to delete the
 * originals still in the selection, after which the page is redrawn and the command ends.
 */
using Briveto.Madori.Common;
using Briveto.Madori.DB;
using Briveto.Madori.Framework.Dialog;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;


namespace Briveto.Madori.Framework.Command
{
    /// <summary>
    /// 円弧分解
    /// </summary>
    public class BaseCommandArcExplode : BaseCommand
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="page"></param>
        public BaseCommandArcExplode(MainPage page)
            : base(page, "BaseCommandArcExplode")
        {
            CommandMode = Common.CommandType.ARC_EXPLODE;

            // With nothing selected, SetStatusMessage(-1) shows a warning and the constructor
            // stops before saving undo and without going through BaseEndCommand.
            if (mainPageDB.SelectElem.Count == 0)
            {
                SetStatusMessage(-1);
                Status = false;
                return;
            }
            //ここでUndo保存
            mainPage.AddUndoStack(mainPageDB, true);
            // The selection is filtered after the undo save, which keeps every other kind out of
            // both the explode loop and the later delete step. Selected elements of other kinds
            // are left untouched in the drawing.
            mainPageDB.SelectElem.RemoveAll(s => s.ElemID != BaseDef.FIG_ELLIPSE && s.ElemID != BaseDef.FIG_AREA && s.ElemID != BaseDef.FIG_LINES);

            // ToArray takes a snapshot because a false result from CircleExplode removes entries
            // from SelectElem while this loop is running.
            foreach (BaseElement selected in mainPageDB.SelectElem.ToArray())
            {
                // Each explode method works on a copy, so the original keeps its geometry and can
                // still be kept or deleted afterwards.
                BaseElement elem = selected.CreateCopy();
                // The case labels are compared with ElemID as plain numbers, and each branch's
                // method casts the copy to BaseEllipse or BaseArea or calls dissolve on it, so
                // each label must stay paired with its method.
                switch (elem.ElemID)
                {
                    case 2:         //円扇の分解
                        if (CircleExplode(elem) == false)
                        {
                            mainPageDB.SelectElem.Remove(selected);
                        }
                        break;
                    case 5:         //領域要素
                        AreaExplode(elem);
                        break;
                    case 6:         //多点線要素の分解
                        LinesExplode(elem);
                        break;
                    default:
                        break;
                }
            }
            //分解した要素の削除
            CalsarixMessageDialog dlg = new CalsarixMessageDialog("分解元要素を削除しますか？\n(不要であれば要素削減のため削除を推薦します。)" +
                "\n他の領域作成のために必要な場合は不要になったら削除してください", MessageBoxButton.OKCancel, MessageBoxImage.Question, "削除しない,削除する");
            dlg.Owner = mainPage;
            dlg.ShowDialog();
            // The originals are deleted only when the dialog closes with DialogResult true and
            // GetDlgResult reports Cancel. Any other way of closing it keeps them.
            if (dlg.DialogResult == true && dlg.GetDlgResult() == MessageBoxResult.Cancel)
            {
                // Only elements still in the selection are removed, so full circles dropped from
                // it earlier survive. UnDisp clears each element from the screen before DelElem
                // drops it from the DB.
                foreach (BaseElement selected in mainPageDB.SelectElem.ToArray())
                {
                    selected.UnDisp();
                    mainPageDB.DelElem(selected);
                }
            }
            mainPage.ReDispCommand(true, false, true);
            Status = false;
            BaseEndCommand();
        }

        /// <summary>
        /// 円要素の分解
        /// </summary>
        /// <param name="elem"></param>
        /// <returns>分解したか</returns>
        public bool CircleExplode(BaseElement elem)
        {
            BaseEllipse ellipse = (BaseEllipse)elem;
            // Only fans and arcs are broken up; for other ellipses it returns false, and the caller
            // takes the original out of the selection so it is not deleted.
            if (ellipse.Type != EllipseType.ARC_FAN && ellipse.Type != EllipseType.ARC_LINE)        //円か円弧以外は処理しない
            {
                return false;
            }
            BaseGeo baseGeo = new BaseGeo();
            List<BasePoint> ptList = new List<BasePoint>();
            // Points are sampled in 15-degree steps from AngleStart. The first step that passes
            // AngleEnd is replaced by the exact end point and stops the loop, so the last chord
            // can be shorter than the rest. Example: a start of 0 and an end of 100 degrees gives
            // points at 0, 15 … 90 and then 100, eight points in all. The cap of 360 steps is far
            // more than a full turn needs.
            double add_angle = 15.0;
            for (int i = 0; i < 360; i++)
            {
                BasePoint p = new BasePoint();

                if ((ellipse.AngleStart + baseGeo.GetDegreeToRadian(i * add_angle)) > ellipse.AngleEnd)
                {
                    p.X = ellipse.CenterX + ellipse.RadiusX * Math.Cos(ellipse.AngleEnd);
                    p.Y = ellipse.CenterY + ellipse.RadiusY * Math.Sin(ellipse.AngleEnd);
                    ptList.Add(p);
                    break;
                }
                p.X = ellipse.CenterX + ellipse.RadiusX * Math.Cos(ellipse.AngleStart + baseGeo.GetDegreeToRadian(i * add_angle));
                p.Y = ellipse.CenterY + ellipse.RadiusY * Math.Sin(ellipse.AngleStart + baseGeo.GetDegreeToRadian(i * add_angle));

                ptList.Add(p);
            }

            // In fill mode 1 the sampled points become one filled BaseArea styled from the
            // palette. Any other mode makes one BaseLine for each pair of neighbouring points.
            if (PaletteManager.LinePalette_FillMode == 1)
            {
                BaseArea newPoly = new BaseArea();
                newPoly.PosList = ptList;
                newPoly.PosNum = newPoly.PosList.Count;
                newPoly.LineType = PaletteManager.LinePalette_LineType;
                newPoly.LineColor = PaletteManager.MainPalette_DefColor_Line;
                newPoly.LineWidth = PaletteManager.MainPalette_LineBold;
                newPoly.DataKind = 5;
                newPoly.DispLevel = 0;
                newPoly.FillFlag = 1;
                int[] fillColor = new int[3];
                // The palette holds the fill colour as one int, which Colorref2RGB splits into the
                // three-int array the area stores.
                int fillIn = PaletteManager.MainPalette_DefColor_Fill;
                ColorConvert cConvert = new ColorConvert();
                fillColor = cConvert.Colorref2RGB(fillIn);
                newPoly.FillColor = fillColor;
                mainPageDB.AddDB(newPoly);
            }
            else
            {
                // Starting at 1 pairs each point with the one before it, so n sampled points give
                // n-1 lines. In the example above, eight points give seven lines.
                for (int i = 1; i < ptList.Count; i++)
                {
                    BaseLine newLine = new BaseLine();
                    BasePoint p1 = new BasePoint(ptList[i - 1].X, ptList[i - 1].Y);
                    BasePoint p2 = new BasePoint(ptList[i].X, ptList[i].Y);
                    newLine.X1 = p1.X;
                    newLine.Y1 = p1.Y;
                    newLine.X2 = p2.X;
                    newLine.Y2 = p2.Y;
                    newLine.LineType = PaletteManager.LinePalette_LineType;
                    newLine.LineColor = PaletteManager.MainPalette_DefColor_Line;
                    newLine.LineWidth = PaletteManager.MainPalette_LineBold;
                    newLine.DataKind = 1;
                    newLine.DispLevel = 0;
                    mainPageDB.AddDB(newLine);
                }
            }
            // True keeps the original in the selection, which makes it a candidate for the delete
            // question.
            return true;
        }

        /// <summary>
        /// 領域要素の分解
        /// </summary>
        /// <param name="elem"></param>
        public void AreaExplode(BaseElement elem)
        {
            BaseArea area = (BaseArea)elem;
            // One BaseLine serves as a template, and a fresh copy of it is added for each edge, so
            // the DB never receives the same instance twice. Every edge takes the current palette
            // style, not the area's own style.
            BaseLine line = new BaseLine();
            //分解要素作成
            for (int i = 1; i < area.PosList.Count; i++)
            {
                line.X1 = area.PosList[i - 1].X;
                line.Y1 = area.PosList[i - 1].Y;
                line.X2 = area.PosList[i].X;
                line.Y2 = area.PosList[i].Y;
                line.LineType = PaletteManager.LinePalette_LineType;
                line.LineColor = PaletteManager.MainPalette_DefColor_Line;
                line.LineWidth = PaletteManager.MainPalette_LineBold;
                line.DataKind = 1;
                line.DispLevel = 0;
                mainPageDB.AddDB(line.CreateCopy());
            }
            // The closing edge runs from the last vertex back to the first, so 4 vertices give 4
            // lines in all. PosList needs at least one point here.
            line.X1 = area.PosList[area.PosList.Count - 1].X;
            line.Y1 = area.PosList[area.PosList.Count - 1].Y;
            line.X2 = area.PosList[0].X;
            line.Y2 = area.PosList[0].Y;
            line.LineType = PaletteManager.LinePalette_LineType;
            line.LineColor = PaletteManager.MainPalette_DefColor_Line;
            line.LineWidth = PaletteManager.MainPalette_LineBold;
            line.DataKind = 1;
            line.DispLevel = 0;
            mainPageDB.AddDB(line.CreateCopy());
        }

        /// <summary>
        /// 多点線要素の分解
        /// </summary>
        /// <param name="elem"></param>
        public void LinesExplode(BaseElement elem)
        {
            // Pieces come from the element's own dissolve and are added exactly as returned,
            // without taking palette styling.
            foreach (BaseElement tmp in elem.dissolve())
            {
                mainPageDB.AddDB(tmp);
            }
        }

        /// <summary>
        /// コマンド操作画面の再表示（継承クラスには記述義務あり）
        /// </summary>
        public override void ReDrawDispLay()
        {
            //何もしない
        }

        /// <summary>
        /// 操作終了処理
        ///(継承クラスには記述義務あり)
        /// </summary>
        public override void BaseEndCommand()
        {
            base.BaseEndCommand();
        }

        /// <summary>
        /// 状態メッセージの表示(継承クラスには記述義務あり)
        /// </summary>
        public override void SetStatusMessage(int cnt)
        {
            string msg = "";
            // -1 means nothing was selected. A modal warning is shown, and the status bar text
            // becomes only the suffix added below.
            if (cnt == -1)
            {
                CalsarixMessageDialog dialog = new CalsarixMessageDialog("分解：円要素を選択してから実行してください(右クリックで操作終了)", MessageBoxButton.OK, MessageBoxImage.Exclamation, "ＯＫ");
                dialog.Owner = mainPage;
                dialog.ShowDialog();
                msg = "";
            }
            else if (cnt == 0)
            {
                msg = "分解：分解します";
            }
            else
            {
                msg = "分解：???" + cnt;
            }
            if (cnt != 0) msg += "(右クリックでやり直し)";
            mainPage.SetStatusBarMessage(msg);
            // Scrolling is enabled only in state 0.
            SetScrollbarStatus(cnt != 0 ? false : true);
        }
    }
}
