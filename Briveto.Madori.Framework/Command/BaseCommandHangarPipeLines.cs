/*
 * Draws a hanger pipe as a polyline from any number of clicks and finishes it with a double click.
 * Each click after the first fixes a segment from the previous point to the new one into
 * tmpLineList and starts a new temporary segment from there, so MouseDownPos always holds the last
 * fixed point. A double click turns the fixed segments into one BaseLines element, groups it under
 * a name chosen by the line type, records undo, adds it to the database and resets the command.
 * Click points are snapped and then converted with UnitPoint before use.
 */
using System;

using Briveto.Madori.Common;
using Briveto.Madori.DB;
using Briveto.Madori.Define;

namespace Briveto.Madori.Framework.Command
{
  /// <summary>
  /// 室内：ハンガーパイプ 複数線
  /// </summary>
  public class BaseCommandHangarPipeLines : BaseCommandArea
  {
    /// <summary>
    /// Line type for the finished polyline; 2 selects the first of the two group names, and any
    /// other value selects the second.
    /// </summary>
    private int _LineType;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="page"></param>
    /// <param name="lineType"></param>
    public BaseCommandHangarPipeLines(MainPage page, int lineType)
      : base(page, "BaseCommandHangarPipeLines")
    {
      _LineType = lineType;
    }

    /// <summary>
    /// 終了処理
    /// 
    /// </summary>
    public override void BaseEndCommand()
    {
      base.BaseEndCommand();
    }

    /// <summary>
    /// ステータスメッセージをセットする
    /// </summary>
    /// <param name="cnt"></param>
    public override void SetStatusMessage(int cnt)
    {
      String strMessage = "";
      switch (cnt)
      {
        case 0: strMessage = "ハンガーパイプ：始点を指示してください(右クリックで操作終了)"; break;
        // Steps 1 and 2 show the same prompt; the click handler never lets the counter go past 2.
        case 1: strMessage = "ハンガーパイプ：次の点を指示してください(ダブルクリックで確定)"; break;
        case 2: strMessage = "ハンガーパイプ：次の点を指示してください(ダブルクリックで確定)"; break;
        default: strMessage = "ハンガーパイプ：???" + cnt; break;
      }
      if (cnt != 0) strMessage += "(右クリックでやり直し)";
      mainPage.SetStatusBarMessage(strMessage);
      SetScrollbarStatus((cnt == 0) ? true : false);
    }

    /// <summary>
    /// マウスの左ボタンダブルクリックイベント
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public override void BaseMouseLeftButtonDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
    {
      //1つ目の線が作成されていない場合は処理なし
      if (tmpLineList.Count < 1)
      {
        return;
      }
      //座標を得る
      System.Windows.Point pos = e.GetPosition(mainPageDB.Ink);

      //ハンガーパイプの作成
      AddElement(pos);

      //リセット
      CommandCounter = 0;
      // The temporary segment and the fixed list are dropped, so the next click starts a new pipe
      // from counter 0.
      tmpLine = null;
      tmpLineList.Clear();

      SetStatusMessage(CommandCounter);
    }

    /// <summary>
    /// マウスの左ボタンが押されたときのイベント
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public override void BaseMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
    {
      //座標を得る
      System.Windows.Point pos = e.GetPosition(mainPageDB.Ink);
      //座標を線種に合わせる
      BasePoint basePoint = new SnapPoint(pos.X, pos.Y);
      // The snapped point is converted through UnitPoint, and this converted point is the one that
      // is stored and compared.
      BasePoint newPos = new UnitPoint(basePoint.X, basePoint.Y);

      System.Windows.Point newSPos = new System.Windows.Point(newPos.X, newPos.Y);

      if (CommandCounter == 0)
      {
        //始点
        MouseDownPos = newSPos;
        CommandCounter++;

        //線を作成
        tmpLine = new BaseLine(new SnapPoint(MouseDownPos.X, MouseDownPos.Y), new SnapPoint(newSPos.X, newSPos.Y));
        tmpLine.LineWidth = (PaletteManager.MainPalette_LineBold * 256 * 256) + 5;
        tmpLine.DataKind = BaseDef.EL_HANGAR_PIPE;
        mainPageDB.AddElement(tmpLine);
      }
      else
      {
        //２回目以降:間の同じ点を省く
        bool isSame = SamePointCheck(MouseDownPos, newSPos, false, false);
        // A click equal to the last fixed point is ignored, so no zero-length segment is added.
        if (isSame)
        {
          return;
        }
        //確定した線を非表示に
        tmpLine.UnDisp();
        tmpLine = null;

        //1つめの線を作成
        BaseLine firstLine = new BaseLine(new SnapPoint(MouseDownPos.X, MouseDownPos.Y), new SnapPoint(newSPos.X, newSPos.Y));
        firstLine.LineWidth = (PaletteManager.MainPalette_LineBold * 256 * 256) + 5;
        firstLine.DataKind = BaseDef.EL_HANGAR_PIPE;
        mainPageDB.AddElement(firstLine);
        // The list keeps segments in click order, and each segment starts where the previous one
        // ended; AddElement relies on both.
        tmpLineList.Add(firstLine);

        // After each new point, every fixed segment is hidden and then redrawn with DragDisp.
        for (int i = 0; i < tmpLineList.Count; i++)
        {
          tmpLineList[i].UnDisp();
          tmpLineList[i].DragDisp();
        }

        //終点のあとの始点
        MouseDownPos = newSPos;

        //次の線
        tmpLine = new BaseLine(new SnapPoint(MouseDownPos.X, MouseDownPos.Y), new SnapPoint(newSPos.X, newSPos.Y));
        tmpLine.LineWidth = (PaletteManager.MainPalette_LineBold * 256 * 256) + 5;
        tmpLine.DataKind = BaseDef.EL_HANGAR_PIPE;
        mainPageDB.AddElement(tmpLine);

        // In this class only zero versus non-zero changes how clicks are handled, and 1 and 2 give
        // the same prompt, so the counter is capped at 2.
        if (CommandCounter < 2)
        {
          CommandCounter++;
        }
      }

      SetStatusMessage(CommandCounter);
      Status = true;
    }

    /// <summary>
    /// 図形要素をＤＢに登録する
    /// </summary>
    /// <param name="pos"></param>
    public override void AddElement(System.Windows.Point pos)
    {
      BaseLines line = new BaseLines();
      // The points are the first segment's start followed by each segment's end: segments A-B and
      // B-C give A, B, C and a PosNum of 3.
      for (int i = 0; i < tmpLineList.Count; i++)
      {
        tmpLineList[i].UnDisp();
        if (i == 0)
        {
          line.PosList.Add(new BasePoint(tmpLineList[i].X1, tmpLineList[i].Y1));
        }

        line.PosList.Add(new BasePoint(tmpLineList[i].X2, tmpLineList[i].Y2));
      }
      line.PosNum = line.PosList.Count;

      line.LineType = _LineType;
      line.LineColor = 0; //デフォ色！
      // This is the same fixed width and default colour as the single-line pipe: 65541 is 1 *
      // 65536 + 5.
      line.LineWidth = 65541;
      line.DataKind = BaseDef.EL_HANGAR_PIPE;
      line.DispLevel = -1;
      mainPageDB.AddElement(line);

      // The group is tagged GRP_PARTS, and the undo entry is recorded before AddDB adds it.
      BaseGroup pipeLine = new BaseGroup();
      pipeLine.primList.Add(line);
      pipeLine.DataKind = BaseDef.GRP_PARTS;

      if (_LineType == 2)
      {
        pipeLine.GroupName = "室内:ハンガーパイプ2";
      }
      else
      {
        pipeLine.GroupName = "室内:ハンガーパイプ4";
      }

      //UNDO登録
      mainPage.AddUndoStack(mainPageDB, true);

      //追加
      mainPageDB.AddDB(pipeLine);

      //再表示
      mainPage.ReDispCommand(true, false, true);
    }
  }
}
