/*
 * Builds a filled polygon area from the selected lines by joining each consecutive pair at its
 * intersection. The constructor removes non-line elements from the selection, saves an undo state
 * and walks the selection in order. Each pair is trimmed or extended to meet, the lines are
 * reoriented so the path runs from X1 to X2, and the joint points are collected. The outline,
 * closed by repeating its first point, becomes a new BaseArea styled from PaletteManager. The area
 * is added to the drawing, then the page is redisplayed and the command ends.
 */
using Briveto.Madori.Common;
using Briveto.Madori.DB;
using System;
using System.Collections.Generic;
using System.Windows;

namespace Briveto.Madori.Framework.Command
{
  public class BaseCommandElemJoin : BaseCommand
  {
    public BaseCommandElemJoin(MainPage page)
      : base(page, "BaseCommandElemJoin")
    {
      this.CommandMode = Briveto.Madori.Common.CommandType.CMD_EDIT;
      // Only an empty selection is rejected here; non-line elements are filtered out later, so a
      // selection with no lines still goes on to create an area.
      if (BaseCommand.mainPageDB.SelectElem.Count == 0)
      {
        this.SetStatusMessage(-1);
        this.Status = false;
      }
      else
      {
        // The filter removes elements from the selection list itself, not from a copy.
        BaseCommand.mainPageDB.SelectElem.RemoveAll((Predicate<BaseElement>) (s => s.ElemID != BaseDef.FIG_LINE));
        BaseCommand.mainPage.AddUndoStack(BaseCommand.mainPageDB, true);
        List<BasePoint> posList = new List<BasePoint>();
        BaseGeo baseGeo = new BaseGeo();
        // Pairs are taken in selection order, index1-1 with index1, so each interior line is
        // edited twice: once as the later line of a pair and once as the earlier.
        for (int index1 = 1; index1 < BaseCommand.mainPageDB.SelectElem.Count; ++index1)
        {
          BaseLine fromLine = BaseCommand.mainPageDB.SelectElem[index1 - 1] as BaseLine;
          BaseLine baseLine = BaseCommand.mainPageDB.SelectElem[index1] as BaseLine;
          List<BasePoint> posList1 = new List<BasePoint>();
          posList1.Add(new BasePoint(fromLine.X1, fromLine.Y1));
          posList1.Add(new BasePoint(fromLine.X2, fromLine.Y2));
          posList1.Add(new BasePoint(baseLine.X1, baseLine.Y1));
          posList1.Add(new BasePoint(baseLine.X2, baseLine.Y2));
          BasePoint cross = new BasePoint();
          if (baseGeo.GetCrossLine(posList1, ref cross) == -1)
          {
            // A pair with no crossing only shows a dialog; the loop carries on and that joint is
            // missing from the outline.
            new Briveto.Madori.Framework.Dialog.CalsarixMessageDialog("交点が見つかりません。", MessageBoxButton.OK, MessageBoxImage.Exclamation, "ＯＫ")
            {
              Owner = ((Window) BaseCommand.mainPage)
            }.ShowDialog();
          }
          else
          {
            double lineLen1 = baseGeo.GetLineLen(new BasePoint(fromLine.X1, fromLine.Y1), cross);
            double lineLen2 = baseGeo.GetLineLen(new BasePoint(fromLine.X2, fromLine.Y2), cross);
            bool flag = false;
            if (lineLen1 < lineLen2)
            {
              fromLine.X1 = cross.X;
              fromLine.Y1 = cross.Y;
              flag = true;
            }
            else
            {
              fromLine.X2 = cross.X;
              fromLine.Y2 = cross.Y;
            }
            // The swap leaves the earlier line ending at the joint in X2 with its far end in X1;
            // for the first pair, that far end is the starting point of the outline.
            if (flag)
            {
              double x2 = fromLine.X2;
              double y2 = fromLine.Y2;
              fromLine.X2 = fromLine.X1;
              fromLine.Y2 = fromLine.Y1;
              fromLine.X1 = x2;
              fromLine.Y1 = y2;
            }
            if (index1 == 1)
              posList.Add(new BasePoint(fromLine.X1, fromLine.Y1));
            double lineLen3 = baseGeo.GetLineLen(new BasePoint(baseLine.X1, baseLine.Y1), cross);
            double lineLen4 = baseGeo.GetLineLen(new BasePoint(baseLine.X2, baseLine.Y2), cross);
            bool isJointAtX2 = false;
            if (lineLen3 < lineLen4)
            {
              baseLine.X1 = cross.X;
              baseLine.Y1 = cross.Y;
            }
            else
            {
              baseLine.X2 = cross.X;
              baseLine.Y2 = cross.Y;
              isJointAtX2 = true;
            }
            // The later line is flipped when needed so the joint sits in X1; that point is added
            // to the outline, and the next pair treats this line as the earlier one.
            if (isJointAtX2)
            {
              double x2 = baseLine.X2;
              double y2 = baseLine.Y2;
              baseLine.X2 = baseLine.X1;
              baseLine.Y2 = baseLine.Y1;
              baseLine.X1 = x2;
              baseLine.Y1 = y2;
            }
            posList.Add(new BasePoint(baseLine.X1, baseLine.Y1));
          }
          // The first point is repeated to close the outline; e.g. three lines give start, two
          // joints and the closing point, four points. With one line the loop never runs, and
          // when no pair meets nothing is collected; either way the area is empty.
          if (index1 == BaseCommand.mainPageDB.SelectElem.Count - 1 && posList.Count > 0)
            posList.Add(new BasePoint(posList[0].X, posList[0].Y));
        }
        BaseArea area = new BaseArea();
        area.PosList = posList;
        area.PosNum = area.PosList.Count;
        area.LineType = PaletteManager.LinePalette_LineType;
        area.LineColor = PaletteManager.MainPalette_DefColor_Line;
        area.LineWidth = PaletteManager.MainPalette_LineBold;
        area.DataKind = 5;
        area.DispLevel = 0;
        area.FillFlag = 1;
        int mainPaletteDefColorFill = PaletteManager.MainPalette_DefColor_Fill;
        // The default fill colour is passed through Colorref2RGB to get the int array that
        // FillColor takes.
        int[] array = new ColorConvert().Colorref2RGB(mainPaletteDefColorFill);
        area.FillColor = array;
        BaseCommand.mainPageDB.AddDB((BaseElement) area);
        BaseCommand.mainPage.ReDispCommand(true, false, true);
        this.Status = false;
        this.BaseEndCommand();
      }
    }

    public override void ReDrawDispLay()
    {
    }

    public override void BaseEndCommand()
    {
      base.BaseEndCommand();
    }

    public override void SetStatusMessage(int cnt)
    {
      string str;
      switch (cnt)
      {
        case -1:
          new Briveto.Madori.Framework.Dialog.CalsarixMessageDialog("結合：要素を選択してから実行してください。", MessageBoxButton.OK, MessageBoxImage.Exclamation, "ＯＫ")
          {
            Owner = ((Window) BaseCommand.mainPage)
          }.ShowDialog();
          str = "";
          break;
        case 0:
          str = "結合：分解します";
          break;
        default:
          str = "結合：???" + (object) cnt;
          break;
      }
      BaseCommand.mainPage.SetStatusBarMessage(str);
      this.SetScrollbarStatus(cnt == 0);
    }
  }
}
