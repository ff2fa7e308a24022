/*
 * Draws a single hanger-pipe line from two clicks: the first click stores the start point and adds
 * a temporary line, and the second adds the finished line. CommandCounter holds the step (0 waits
 * for the start, 1 for the end), and MouseDownPos keeps the start between the clicks. AddElement
 * wraps the line in a parts group whose name depends on the line type given to the constructor,
 * records undo and redraws the page.
 */
using System;

using Briveto.Madori.Common;
using Briveto.Madori.DB;
using Briveto.Madori.Define;

namespace Briveto.Madori.Framework.Command
{
  /// <summary>
  /// 室内：ハンガーパイプコマンド
  /// </summary>
  public class BaseCommandHangarPipeLine : BaseCommandLine
  {
    /// <summary>
    /// Line type for the finished line; the value 2 also selects the first group name, and any
    /// other value selects the second.
    /// </summary>
    private int _LineType;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="page"></param>
    /// <param name="cmdName"></param>
    /// <param name="linetype"></param>
    public BaseCommandHangarPipeLine(MainPage page, string cmdName, int linetype)
      : base(page, cmdName)
    {
      _LineType = linetype;

      //ステータスバーのメッセージをセットする
      SetStatusMessage(CommandCounter);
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
        case 1: strMessage = "ハンガーパイプ：終点を指示してください"; break;
        default: strMessage = "ハンガーパイプ：???" + cnt; break;
      }
      // Every step after the first gets the redo hint, and the scrollbar status is true only while
      // no point has been given.
      if (cnt != 0) strMessage += "(右クリックでやり直し)";
      mainPage.SetStatusBarMessage(strMessage);
      SetScrollbarStatus((cnt == 0) ? true : false);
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
      if (CommandCounter == 0)
      {
        MouseDownPos = pos;
        CommandCounter++;

        //直線を登録します。
        tmpLine = new BaseLine(new SnapPoint(MouseDownPos.X, MouseDownPos.Y), new SnapPoint(pos.X, pos.Y));
        // The temporary width packs the palette's bold value times 256 * 256, plus 5.
        tmpLine.LineWidth = (PaletteManager.MainPalette_LineBold * 256 * 256) + 5;
        tmpLine.DataKind = BaseDef.EL_HANGAR_PIPE;
        mainPageDB.AddElement(tmpLine);
      }
      else
      {
        //座標が同じかどうか判定を行う。
        bool isSame = SamePointCheck(MouseDownPos, pos, false, false);
        // A second click on the start point is ignored and the counter stays at 1, so no
        // zero-length pipe is made.
        if (isSame)
        {
          //座標が同じの場合、何も処理を行わない。
          return;
        }
        //仮直線を削除
        tmpLine.UnDisp();

        //単一線を作成
        AddElement(pos);

        //リセット
        CommandCounter = 0;
        Status = true;
      }
      SetStatusMessage(CommandCounter);
    }

    public override void AddElement(System.Windows.Point pos)
    {
      BaseLine line = new BaseLine(new SnapPoint(MouseDownPos.X, MouseDownPos.Y), new SnapPoint(pos.X, pos.Y));
      line.LineType = _LineType;
      line.LineColor = 0; //デフォ色！
      // 65541 is 1 * 65536 + 5, the same packing as the temporary line with a bold value of 1.
      line.LineWidth = 65541;
      line.DataKind = BaseDef.EL_HANGAR_PIPE;
      line.DispLevel = -1;
      mainPageDB.AddElement(line);

      // The line is put into a GRP_PARTS group; the undo entry is recorded before AddDB adds the
      // group.
      BaseGroup pipeLine = new BaseGroup();
      pipeLine.primList.Add(line);
      pipeLine.DataKind = BaseDef.GRP_PARTS;
      if (_LineType == 2)
      {
        pipeLine.GroupName = "室内:ハンガーパイプ1";
      }
      else
      {
        pipeLine.GroupName = "室内:ハンガーパイプ3";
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
