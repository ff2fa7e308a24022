/*
 * Follows a chain of connected line elements, starting from the single selected line, and does all
 * of its work in the constructor. The constructor checks the selection, copies the start line into
 * traceLine and passes it to AutoTrace. AutoTrace then keeps looking for an unvisited line that
 * touches the current line's endpoints and appends a copy of each one it finds. Failures go
 * through SetStatusMessage with negative codes, which open a modal dialog, and they clear Status.
 * The mouse and redraw hooks do nothing.
 */
using Briveto.Madori.DB;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace Briveto.Madori.Framework.Command
{
  public class BaseCommandAutoTrace : BaseCommand
  {
    /// <summary>
    /// Holds copies of the lines on the traced path, with the start line first; the command only
    /// calls Disp on these copies.
    /// </summary>
    private List<BaseElement> traceLine = new List<BaseElement>();

    public BaseCommandAutoTrace(MainPage page)
      : base(page, "BaseCommandAutoTrace")
    {
      this.CommandMode = Briveto.Madori.Common.CommandType.CMD_EDIT;
      this.SetStatusMessage(this.CommandCounter);
      this.traceLine.Clear();
      // The trace runs only when exactly one element is selected and it has the line element ID;
      // any other selection shows code -1.
      if (BaseCommand.mainPageDB.SelectElem.Count != 1 || BaseCommand.mainPageDB.SelectElem[0].ElemID != BaseDef.FIG_LINE)
      {
        this.SetStatusMessage(-1);
        this.Status = false;
      }
      else
      {
        BaseLine startLine = BaseCommand.mainPageDB.SelectElem[0].CreateCopy() as BaseLine;
        this.traceLine.Add((BaseElement) startLine);
        this.AutoTrace(startLine);
      }
    }

    private void AutoTrace(BaseLine startLine)
    {
      List<BaseElement> list = BaseCommand.mainPageDB.GetElemToElemID(1, false, false, false);
      // The start line is removed by ElemNo so that it cannot be matched as its own neighbour.
      list.RemoveAll((Predicate<BaseElement>) (s => s.ElemNo == startLine.ElemNo));
      BaseLine fromLine = startLine.CreateCopy() as BaseLine;
      bool flag = true;
      while (flag)
      {
        bool element2FromFlag = false;
        // A matched line leaves the candidates, so the walk never turns back onto a line it has
        // visited and ends when no unvisited line shares an endpoint. With several neighbours
        // the first match in list order wins.
        foreach (BaseLine p_to in list)
        {
          // Endpoints are converted to display coordinates before IsVertex is called, so the
          // neighbour test works in display space, and the first endpoint is tried before the
          // second.
          if (p_to.IsVertex(Coord.ConvToDisplayX(fromLine.X1), Coord.ConvToDisplayY(fromLine.Y1)))
          {
            element2FromFlag = true;
            this.traceLine.Add(p_to.CreateCopy());
            list.Remove(p_to);
            break;
          }
          if (p_to.IsVertex(Coord.ConvToDisplayX(fromLine.X2), Coord.ConvToDisplayY(fromLine.Y2)))
          {
            element2FromFlag = true;
            this.traceLine.Add(p_to.CreateCopy());
            list.Remove(p_to);
            break;
          }
        }
        if (element2FromFlag)
        {
          // The newest copy becomes the line whose endpoints are searched next, and every traced
          // copy is drawn again after each step.
          fromLine = this.traceLine[this.traceLine.Count - 1] as BaseLine;
          foreach (BaseElement baseElement in this.traceLine)
            baseElement.Disp();
        }
        else
        {
          this.SetStatusMessage(-2);
          this.Status = false;
          flag = false;
        }
        if (startLine.X1 == fromLine.X1 && startLine.Y1 == fromLine.Y1 && (startLine.X2 == fromLine.X2 && startLine.Y2 == fromLine.Y2))
          flag = false;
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
      if (cnt == -2)
      {
        new Briveto.Madori.Framework.Dialog.CalsarixMessageDialog("トレース：これ以上先がありません。終了します。", MessageBoxButton.OK, MessageBoxImage.Exclamation, "ＯＫ")
        {
          Owner = ((Window) BaseCommand.mainPage)
        }.ShowDialog();
        str = "";
      }
      else if (cnt == -1)
      {
        new Briveto.Madori.Framework.Dialog.CalsarixMessageDialog("トレース：基点となる線分要素を選択してから実行してください。", MessageBoxButton.OK, MessageBoxImage.Exclamation, "ＯＫ")
        {
          Owner = ((Window) BaseCommand.mainPage)
        }.ShowDialog();
        str = "";
      }
      else
        str = "トレース：???" + (object) cnt;
      BaseCommand.mainPage.SetStatusBarMessage(str);
      this.SetScrollbarStatus(cnt == 0);
    }

    public override void BaseMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
    }
  }
}
