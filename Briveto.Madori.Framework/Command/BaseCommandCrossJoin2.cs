/*
 * Joins two selected elements, each a line or an ellipse, at their intersection, with all work
 * done in the constructor. After validating the selection and saving an undo state, it picks a
 * helper by the pair of element types; the helper edits the selected elements in place. It then
 * redisplays the page and ends the command. For a line paired with an ellipse, the line is always
 * passed first, whatever the selection order.
 */
using Briveto.Madori.DB;
using System.Collections.Generic;
using System.Windows;

namespace Briveto.Madori.Framework.Command
{
  public class BaseCommandCrossJoin2 : BaseCommand
  {
    public BaseCommandCrossJoin2(MainPage page)
      : base(page, "BaseCommandCrossJoin2")
    {
      this.CommandMode = Briveto.Madori.Common.CommandType.CMD_EDIT;
      bool flag = false;
      for (int index = 0; index < BaseCommand.mainPageDB.SelectElem.Count; ++index)
      {
        BaseElement baseElement = BaseCommand.mainPageDB.SelectElem[index];
        // Each selected element must be a line or an ellipse and there must be exactly two;
        // otherwise code -1 is shown and nothing is changed.
        if (baseElement.ElemID != BaseDef.FIG_LINE && baseElement.ElemID != BaseDef.FIG_ELLIPSE)
          flag = true;
      }
      if (flag || BaseCommand.mainPageDB.SelectElem.Count != 2)
      {
        this.SetStatusMessage(-1);
        this.Status = false;
      }
      else
      {
        // The undo state is taken before a helper edits the instances held in the selection list.
        BaseCommand.mainPage.AddUndoStack(BaseCommand.mainPageDB, true);
        if (BaseCommand.mainPageDB.SelectElem[0].ElemID == BaseDef.FIG_LINE && BaseCommand.mainPageDB.SelectElem[1].ElemID == BaseDef.FIG_LINE)
          this.CrossJoin_Line2Lne(BaseCommand.mainPageDB.SelectElem[0] as BaseLine, BaseCommand.mainPageDB.SelectElem[1] as BaseLine);
        else if (BaseCommand.mainPageDB.SelectElem[0].ElemID == BaseDef.FIG_LINE && BaseCommand.mainPageDB.SelectElem[1].ElemID == BaseDef.FIG_ELLIPSE)
          this.CrossJoin_Line2Arc(BaseCommand.mainPageDB.SelectElem[0] as BaseLine, BaseCommand.mainPageDB.SelectElem[1] as BaseEllipse);
        else if (BaseCommand.mainPageDB.SelectElem[0].ElemID == BaseDef.FIG_ELLIPSE && BaseCommand.mainPageDB.SelectElem[1].ElemID == BaseDef.FIG_LINE)
          this.CrossJoin_Line2Arc(BaseCommand.mainPageDB.SelectElem[1] as BaseLine, BaseCommand.mainPageDB.SelectElem[0] as BaseEllipse);
        else if (BaseCommand.mainPageDB.SelectElem[0].ElemID == BaseDef.FIG_ELLIPSE && BaseCommand.mainPageDB.SelectElem[1].ElemID == BaseDef.FIG_ELLIPSE)
          this.CrossJoin_Arc2Arc(BaseCommand.mainPageDB.SelectElem[0] as BaseEllipse, BaseCommand.mainPageDB.SelectElem[1] as BaseEllipse);
        BaseCommand.mainPage.ReDispCommand(true, false, true);
        this.Status = false;
        this.BaseEndCommand();
      }
    }

    /// <summary>
    /// Finds the crossing of the two lines from their four endpoints and moves each line's nearer
    /// endpoint onto it. On equal distances the X2 end moves; when GetCrossLine returns -1, only a
    /// dialog is shown.
    /// </summary>
    private void CrossJoin_Line2Lne(BaseLine line1, BaseLine line2)
    {
      BaseGeo baseGeo = new BaseGeo();
      List<BasePoint> posList = new List<BasePoint>();
      posList.Add(new BasePoint(line1.X1, line1.Y1));
      posList.Add(new BasePoint(line1.X2, line1.Y2));
      posList.Add(new BasePoint(line2.X1, line2.Y1));
      posList.Add(new BasePoint(line2.X2, line2.Y2));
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
        double lineLen1 = baseGeo.GetLineLen(new BasePoint(line1.X1, line1.Y1), cross);
        double lineLen2 = baseGeo.GetLineLen(new BasePoint(line1.X2, line1.Y2), cross);
        if (lineLen1 < lineLen2)
        {
          line1.X1 = cross.X;
          line1.Y1 = cross.Y;
        }
        else
        {
          line1.X2 = cross.X;
          line1.Y2 = cross.Y;
        }
        double lineLen3 = baseGeo.GetLineLen(new BasePoint(line2.X1, line2.Y1), cross);
        double lineLen4 = baseGeo.GetLineLen(new BasePoint(line2.X2, line2.Y2), cross);
        if (lineLen3 < lineLen4)
        {
          line2.X1 = cross.X;
          line2.Y1 = cross.Y;
        }
        else
        {
          line2.X2 = cross.X;
          line2.Y2 = cross.Y;
        }
      }
    }

    private void CrossJoin_Line2Arc(BaseLine line1, BaseEllipse arc1)
    {
      BaseGeo baseGeo = new BaseGeo();
      BasePoint[] posList = new BasePoint[2]
      {
        new BasePoint(),
        new BasePoint()
      };
      int[] posNum = new int[2];
      // A return of 0 is treated as no intersection; otherwise the point in the second slot,
      // posList[1], is used for both the line and the arc.
      if (baseGeo.GetArcIntersLine(line1, arc1, posNum, ref posList) == 0)
      {
        new Briveto.Madori.Framework.Dialog.CalsarixMessageDialog("交点が見つかりません。", MessageBoxButton.OK, MessageBoxImage.Exclamation, "ＯＫ")
        {
          Owner = ((Window) BaseCommand.mainPage)
        }.ShowDialog();
      }
      else
      {
        double lineLen1 = baseGeo.GetLineLen(new BasePoint(line1.X1, line1.Y1), posList[1]);
        double lineLen2 = baseGeo.GetLineLen(new BasePoint(line1.X2, line1.Y2), posList[1]);
        // The line endpoint nearer the intersection is moved onto it, which trims or extends the
        // line; on a tie the X2 end is chosen.
        if (lineLen1 < lineLen2)
        {
          line1.X1 = posList[1].X;
          line1.Y1 = posList[1].Y;
        }
        else
        {
          line1.X2 = posList[1].X;
          line1.Y2 = posList[1].Y;
        }
        // The arc ends at the intersection: the angle from the arc's centre to that point.
        double lineAngle = baseGeo.GetLineAngle(new BasePoint(arc1.CenterX, arc1.CenterY), posList[1]);
        // The wrap adds 360 degrees converted to radians; for example, a start angle of 5.0 and a
        // computed angle of 1.0 give an end angle of about 7.28.
        if (lineAngle < arc1.AngleStart)
          lineAngle += baseGeo.GetDegreeToRadian(360.0);
        arc1.AngleEnd = lineAngle;
      }
    }

    private void CrossJoin_Arc2Arc(BaseEllipse arc1, BaseEllipse arc2)
    {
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
      // Only code 0 turns the scrollbar status on; code -1 also opens a modal dialog owned by the
      // main page.
      this.SetScrollbarStatus(cnt == 0);
    }
  }
}
