/*
 * Trims or extends two selected lines so that they meet at their crossing point, with all work
 * done in the constructor. After checking that exactly two line elements are selected, it saves an
 * undo state and passes the four endpoints to BaseGeo.GetCrossLine. It then moves the nearer
 * endpoint of each line onto the crossing, redisplays the page and ends the command at once.
 */
using Briveto.Madori.DB;
using System.Collections.Generic;
using System.Windows;

namespace Briveto.Madori.Framework.Command
{
  public class BaseCommandCrossJoin : BaseCommand
  {
    public BaseCommandCrossJoin(MainPage page)
      : base(page, "BaseCommandCrossJoin")
    {
      this.CommandMode = Briveto.Madori.Common.CommandType.CMD_EDIT;
      bool flag = false;
      for (int index = 0; index < BaseCommand.mainPageDB.SelectElem.Count; ++index)
      {
        if (BaseCommand.mainPageDB.SelectElem[index].ElemID != BaseDef.FIG_LINE)
          flag = true;
      }
      // If any element is not a line, or the count is not two, the -1 dialog is shown and the
      // lines are left unchanged.
      if (flag || BaseCommand.mainPageDB.SelectElem.Count != 2)
      {
        this.SetStatusMessage(-1);
        this.Status = false;
      }
      else
      {
        // The undo state is pushed before the lines are edited, and the redisplay and command end
        // that follow run even when no crossing is found.
        BaseCommand.mainPage.AddUndoStack(BaseCommand.mainPageDB, true);
        BaseLine selectElem1 = BaseCommand.mainPageDB.SelectElem[0] as BaseLine;
        BaseLine selectElem2 = BaseCommand.mainPageDB.SelectElem[1] as BaseLine;
        BaseGeo baseGeo = new BaseGeo();
        List<BasePoint> posList = new List<BasePoint>();
        posList.Add(new BasePoint(selectElem1.X1, selectElem1.Y1));
        posList.Add(new BasePoint(selectElem1.X2, selectElem1.Y2));
        posList.Add(new BasePoint(selectElem2.X1, selectElem2.Y1));
        posList.Add(new BasePoint(selectElem2.X2, selectElem2.Y2));
        BasePoint cross = new BasePoint();
        if (baseGeo.GetCrossLine(posList, ref cross) == -1)
        {
          new Briveto.Madori.Framework.Dialog.CalsarixMessageDialog("交点が見つかりません。", MessageBoxButton.OK, MessageBoxImage.Exclamation, "ＯＫ")
          {
            Owner = ((Window) BaseCommand.mainPage)
          }.ShowDialog();
        }
        else
        {
          double lineLen1 = baseGeo.GetLineLen(new BasePoint(selectElem1.X1, selectElem1.Y1), cross);
          double lineLen2 = baseGeo.GetLineLen(new BasePoint(selectElem1.X2, selectElem1.Y2), cross);
          // Example: with a cross at (5,0), the line (0,0)-(10,0) has both distances equal to 5,
          // so the tie moves the X2 end and the line becomes (0,0)-(5,0). The line (5,5)-(5,2) has
          // distances 5 and 2, so its X2 end moves and the line is extended to (5,5)-(5,0).
          if (lineLen1 < lineLen2)
          {
            selectElem1.X1 = cross.X;
            selectElem1.Y1 = cross.Y;
          }
          else
          {
            selectElem1.X2 = cross.X;
            selectElem1.Y2 = cross.Y;
          }
          double lineLen3 = baseGeo.GetLineLen(new BasePoint(selectElem2.X1, selectElem2.Y1), cross);
          double lineLen4 = baseGeo.GetLineLen(new BasePoint(selectElem2.X2, selectElem2.Y2), cross);
          if (lineLen3 < lineLen4)
          {
            selectElem2.X1 = cross.X;
            selectElem2.Y1 = cross.Y;
          }
          else
          {
            selectElem2.X2 = cross.X;
            selectElem2.Y2 = cross.Y;
          }
        }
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
          new Briveto.Madori.Framework.Dialog.CalsarixMessageDialog("交点結合：２つの線分を選択してから実行してください。", MessageBoxButton.OK, MessageBoxImage.Exclamation, "ＯＫ")
          {
            Owner = ((Window) BaseCommand.mainPage)
          }.ShowDialog();
          str = "";
          break;
        case 0:
          str = "交点結合：結合します";
          break;
        default:
          str = "交点結合：???" + (object) cnt;
          break;
      }
      BaseCommand.mainPage.SetStatusBarMessage(str);
      // Only code 0 turns the scrollbar status on.
      this.SetScrollbarStatus(cnt == 0);
    }
  }
}
