/*
 * Places text or a direction sign on the plan through BaseCommandDat's click sequence, where
 * CommandCounter selects the current step from the symbol action list in EntityDB's file header.
 * BaseCommandDatAddFixString centres one fixed string on the clicked rectangle, or on the combined
 * bounds of elements of a given kind, and then shifts it so its centroid matches that rectangle's
 * centroid. BaseCommandDatAddSelectString adds two steps with rubber modes 90 and 91. In step 90
 * the user picks a string from a list box shown near the cursor, and in step 91 a rectangle the
 * size of that string previews the position. BaseCommandDatDirectionSign overrides the left-click
 * handler, and for a true-north sign it computes the angle from the origin to a second point and
 * sends it to the palette and the file header.
 */
using Briveto.Madori.DB;
using Briveto.Madori.DB.Struct;
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;
using Briveto.Madori.Framework.Dialog;
using Canvas = System.Windows.Controls.Canvas;

namespace Briveto.Madori.Framework.Command
{
   //＜共通　(※（a）組み合わせなしの「図形＋文字」、（b）固定文字、（c）複数文字より選択して文字入れ　の処理。)
   public class BaseCommandDatAddFixString : BaseCommandDat
   {
      #region field

      /// <summary>
      /// Text placed by AddFixStringElement; an empty string makes that method add nothing and
      /// leave db unchanged.
      /// </summary>
      protected string FixString = null;
      /// <summary>
      /// Copied onto each created BaseString's BackTransPerent; the constructors default it to 1.
      /// </summary>
      protected int BackTransPerent;
      /// <summary>
      /// Orientation choice: 0 derives horizontal or vertical from the rectangle's shape, 1 forces
      /// horizontal, 2 forces vertical, and any other value leaves horizontal.
      /// </summary>
      protected int stringAspectMode;
      /// <summary>
      /// Data kind whose elements' combined bounds replace the clicked rectangle; -1 keeps the
      /// clicked corners.
      /// </summary>
      protected int rectAreaElemKindID;

      #endregion

      #region コンストラクタ

      /// <summary>
      /// Stores the four text-specific settings and passes everything else unchanged to
      /// BaseCommandDat.
      /// </summary>
      public BaseCommandDatAddFixString(MainPage page, string cmdName, string datPath, int datAspect = 1, bool wall = false, bool repeat = true,
         string fontName = "", string colorName = "", string colorKey = "", bool lineColor = false, bool lineBold = true,
         string fix = "", int stringAspect = 0, int backTransPerent = 1, int rectAreaID = -1)
         : base(page, cmdName, datPath, datAspect, wall, repeat, fontName, colorName, colorKey, lineColor, lineBold)
      {
         this.FixString = fix;
         this.stringAspectMode = stringAspect;
         this.rectAreaElemKindID = rectAreaID;
         this.BackTransPerent = backTransPerent;
      }

      /// <summary>
      /// Shorthand with aspect 1, no wall, repeat on, automatic orientation, background setting 1
      /// and no rectangle kind.
      /// </summary>
      public BaseCommandDatAddFixString(MainPage page, string cmdName, string datPath,
         string fontName, string colorName, string colorKey, bool lineColor, bool lineBold,
         string fix)
         : this(page, cmdName, datPath, 1, false, true,
         fontName, colorName, colorKey, lineColor, lineBold,
         fix, 0, 1, -1)
      {
      }

      //120913中加算対応
      public BaseCommandDatAddFixString(
         MainPage page,
         string cmdName,
         string datPath,
         int datAspect,
         bool wall,
         string fontName,
         string colorName,
         string colorKey,
         bool lineColor,
         bool lineBold,
         string fix,
         int stringAspect,
         int backTransPerent)
         : this(page, cmdName, datPath, datAspect, wall, false, fontName, colorName, colorKey, lineColor, lineBold, fix, stringAspect, backTransPerent, -1)
      {
      }

      #endregion

      /// <summary>
      /// Derives the target rectangle, the orientation and the string size, builds the element at
      /// an estimated start point, then moves it so its centroid lands on the rectangle's centroid
      /// before adding it to db and logging.
      /// </summary>
      protected override void AddFixStringElement(Point pos1, Point pos3, Point pos, ElemDB db)
      {
         // An empty fixed string adds no element.
         if (this.FixString == "")
         {
            return;
         }

         //文字方向（0:横 1:縦）
         int directInfo = 0;
         // When a kind id is set and WorkDB holds elements of that kind, the user's two points are
         // discarded in favour of the union of those elements' bounds; with none found, the
         // clicked corners stay.
         if (this.rectAreaElemKindID != -1)
         {
            //あらかじめ指定された要素の矩形領域を文字矩形領域とする
            List<BaseElement> lstWork = this.WorkDB.GetElemToDataKind(this.rectAreaElemKindID, false, false, false);
            if (lstWork.Count > 0)
            {
               // The extremes start at opposite limits so the first element always replaces them;
               // e.g. bounds (0,0)-(2,1) and (1,-1)-(3,0) give (0,-1)-(3,1).
               double _minX, _minY, _maxY, _maxX;
               _minX = _minY = double.MaxValue;
               _maxX = _maxY = double.MinValue;
               foreach (BaseElement el in lstWork)
               {
                  double x1, y1, x3, y3;
                  el.GetRectArea(out x1, out y1, out x3, out y3, true);

                  if (x1 < _minX) _minX = x1;
                  if (y1 < _minY) _minY = y1;
                  if (x3 > _maxX) _maxX = x3;
                  if (y3 > _maxY) _maxY = y3;
               }

               //矩形領域確定
               pos1 = new Point(_minX, _minY);
               pos3 = new Point(_maxX, _maxY);
            }
         }

         directInfo = 0;
         switch (this.stringAspectMode)
         {
            case 0: //自動
                    // pos1(開始点から),pos3 の方向を決めて文字配置

               //X軸方向の長さ
               double xLength = GetLength(new Point(pos1.X, pos1.Y), new Point(pos3.X, pos1.Y));

               //Y軸方向の長さ
               double yLength = GetLength(new Point(pos1.X, pos1.Y), new Point(pos1.X, pos3.Y));

               // Vertical only when the rectangle is taller than it is wide, so a square stays
               // horizontal; e.g. pos1 (0,0) and pos3 (10,40) give 10 < 40, so vertical. A
               // one-character string is then forced back to horizontal.
               if (xLength < yLength)
                  directInfo = 1;

               //文字列が1文字の場合はかならず横向きにする
               if (this.FixString.Length == 1)
                  directInfo = 0;
               
               break;

            case 1: //横
               directInfo = 0;
               break;

            case 2: //縦
               directInfo = 1;
               break;
         }

         //文字列の矩形サイズを求める
         double stringWidth = 0;
         double stringHeight = 0;
         // Width and height are filled by reference in the chosen direction and feed both the
         // start point and the later centring.
         this.GetStringArea(this.FixString, directInfo, ref stringWidth, ref stringHeight);

         //文字配置開始点位置
         Point pos2 = new Point();
         // X centres the string on the rectangle. Y is the middle plus half the height for
         // horizontal text and minus half for vertical; e.g. rectangle (0,0)-(100,20) with a 40x10
         // horizontal string gives pos2 (30,15).
         if (directInfo == 0)
         {
            pos2.X = (pos1.X + pos3.X) / 2.0 - (stringWidth / 2);
            pos2.Y = (pos1.Y + pos3.Y) / 2.0 + (stringHeight / 2.0);
         }
         else
         {
            pos2.X = (pos1.X + pos3.X) / 2.0 - (stringWidth / 2);
            pos2.Y = (pos1.Y + pos3.Y) / 2.0 - (stringHeight / 2.0);
         }

         //文字要素生成
         BaseString str = this.SetStringElement(pos2, this.FixString, directInfo, stringWidth, stringHeight);

         // Applies the command's background setting to the new element before it is registered.
         str.BackTransPerent = this.BackTransPerent;

         //座標系変更
         DispPoint p = new DispPoint(pos1.X, pos1.Y);
         // Both corners are wrapped as DispPoint so the rectangle's centroid is computed in the
         // same coordinates as the string's StrPosList.
         DispPoint p2 = new DispPoint(pos3.X, pos3.Y);
         // DispPoint already turns the display points into unit X/Y; these four results are unused.
         Coord.ConvToDisplayLength(p.X);
         Coord.ConvToDisplayLength(p.Y);
         Coord.ConvToDisplayLength(p2.X);
         Coord.ConvToDisplayLength(p2.Y);

         //文字要素平行移動
         List<BasePoint> lstPoint = new List<BasePoint>();
         // Four corners in order around the rectangle; their centroid is the rectangle's centre.
         lstPoint.Add(new BasePoint(p.X, p.Y));
         lstPoint.Add(new BasePoint(p.X, p2.Y));
         lstPoint.Add(new BasePoint(p2.X, p2.Y));
         lstPoint.Add(new BasePoint(p2.X, p.Y));

         BasePoint LTpoint = new BasePoint(0, 0);
         BaseGeo.GetGravityCenter(lstPoint, ref LTpoint, 0);

         BasePoint STcenter = new BasePoint(0, 0);
         BaseGeo.GetGravityCenter(str.StrPosList, ref STcenter, 0);

         // Offset from the string's centroid to the rectangle's centroid, in the same coordinates
         // as the corners.
         double moveWidthX = LTpoint.X - STcenter.X;
         double moveWidthY = LTpoint.Y - STcenter.Y;

         moveWidthX = Coord.ConvToDisplayLength(moveWidthX);
         // Converted to display lengths for Move, and Y is negated before conversion, so a
         // positive Y offset becomes a negative display move.
         moveWidthY = Coord.ConvToDisplayLength(moveWidthY * -1);

         // The final position depends on this centroid match, not on pos2 alone.
         str.Move(moveWidthX, moveWidthY);

         //文字要素登録
         db.AddDB(str);

         string logMessage = str.SaveLogTraceData();

         // Logs at info level with the CMD_MAKE_ELEM prefix followed by the element's trace data.
         BaseCommandDat.Log4net.InfoFormat("CMD_MAKE_ELEM {0}", logMessage);
      }
   }

   //＜共通　(※（e）複数文字より選択して文字入れ(都市施設表記等））
   public class BaseCommandDatAddSelectString : BaseCommandDat   //120914 20121210
   {
      #region constant

      /// <summary>
      /// 文字無し
      /// </summary>
      private const string NONSTRING = "文字無し";

      #endregion

      #region field

      /// <summary>
      /// Candidate strings listed in the box; an empty first entry makes step 90 pick NONSTRING at
      /// once.
      /// </summary>
      protected string[] FixString = null;
      protected int stringAspectMode;
      /// <summary>
      /// Holds only the rubber-band rectangle for step 91, which is cleared and rebuilt on each
      /// redraw.
      /// </summary>
      protected ElemDB WorkStringDB = new ElemDB();
      /// <summary>
      /// One list box instance, reused on every display; it is added to elemInkPresenter's children
      /// and removed again on selection.
      /// </summary>
      protected System.Windows.Controls.ListBox lstBox = new System.Windows.Controls.ListBox();

      /// <summary>
      /// True while the list box is on screen, so repeated preprocessing or locating calls do not
      /// add it again; it is cleared on selection and by ResetExtendedParam.
      /// </summary>
      protected bool nowSelecting = false;
      /// <summary>
      /// Chosen string, which stays empty until a list box item is picked.
      /// </summary>
      protected string SelectString = "";

      #endregion

      #region コンストラクタ

      /// <summary>
      /// Stores the candidate strings and the orientation mode, and passes the rest to
      /// BaseCommandDat.
      /// </summary>
      public BaseCommandDatAddSelectString(
         MainPage page,
         string cmdName,
         string datPath,
         int datAspect = 1,
         bool wall = false,
         bool repeat = true,
         string fontName = "",
         string colorName = "",
         string colorKey = "",
         bool lineColor = false,
         bool lineBold = true,
         string[] fix = null,
         int stringAspect = 0)
         : base(page, cmdName, datPath, datAspect, wall, repeat, fontName, colorName, colorKey, lineColor, lineBold)
      {
         this.FixString = fix;
         this.stringAspectMode = stringAspect;
      }

      //120913中加算対応
      public BaseCommandDatAddSelectString(
         MainPage page,
         string cmdName,
         string datPath,
         string fontName,
         string colorName,
         string colorKey,
         bool lineColor,
         bool lineBold,
         string[] fix)
         : this(page, cmdName, datPath, 1, false, true, fontName, colorName, colorKey, lineColor, lineBold, fix, 0)
      {
      }

      #endregion

      /// <summary>
      /// After the base clean-up, the rectangle is hidden only if WorkStringDB has elements, and
      /// then WorkStringDB is emptied so no preview is left for the next command.
      /// </summary>
      public override void BaseEndCommand()
      {
         //元に戻す
         base.BaseEndCommand();

         //作業用ＤＢ初期化
         if (this.WorkStringDB.AllElem.Count > 0)
         {
            this.WorkStringDB.AllUnDisp();
         }
         this.WorkStringDB.AllClear();
      }

      /// <summary>
      /// Clears the selection state so the list box is built again for the next placement.
      /// </summary>
      protected override void ResetExtendedParam()
      {
         this.SelectString = "";
         this.nowSelecting = false;
      }

      /// <summary>
      /// Appends two steps to the action list and raises iSymbolSel once for each, so the sequence
      /// gains a selection step (rubber mode and message 90) followed by a position step (91); the
      /// order of these adds fixes the order of the steps.
      /// </summary>
      protected override void SetExtendedAction(ElemDB db)
      {
         SymInfo symInfo1 = new SymInfo();

         //文字群選択（コンボボックス）指定
         db.clsFileHeaderStr.clsGroupSymAttr.iSymbolSel++;
         symInfo1.iRubDispMode = 90;
         symInfo1.iActionMode = 0;
         symInfo1.iScaleAttr = 0;
         symInfo1.iUTurnAttr = 0;
         symInfo1.iLongDirectAttr = 0;
         symInfo1.iMessageID = 90;
         db.clsFileHeaderStr.clsGroupSymAttr.lstSymIn.Add(symInfo1);

         SymInfo symInfo2 = new SymInfo();

         //文字配置位置指定
         db.clsFileHeaderStr.clsGroupSymAttr.iSymbolSel++;
         symInfo2.iRubDispMode = 91;
         symInfo2.iActionMode = 0;
         symInfo2.iScaleAttr = 0;
         symInfo2.iUTurnAttr = 0;
         symInfo2.iLongDirectAttr = 0;
         symInfo2.iMessageID = 91;
         db.clsFileHeaderStr.clsGroupSymAttr.lstSymIn.Add(symInfo2);
      }
      /// <summary>
      /// Maps the two extra message IDs to prompts; any other ID yields an empty string.
      /// </summary>
      protected override string SetExtendedActionMessage(ElemDB db, int messageID)
      {
         string message = "";
         switch (messageID)
         {
            case 90:
               message = "名称を選択してください";
               break;
            case 91:
               message = "文字位置を指示してください";
               break;

         }
         return message;
      }
      /// <summary>
      /// Returns true only for step 90, where lstBox_SelectionChanged advances CommandCounter
      /// itself; for step 91 the preview rectangle is hidden and the click carries on.
      /// </summary>
      protected override bool SetExtendedActionResult(Point pos, SymInfo symInfo)
      {
         bool retflag = false;

         int cnt = CommandCounter;
         switch (symInfo.iRubDispMode)
         {
            case 90:
               retflag = true;
               break;
            case 91:
               this.WorkStringDB.AllUnDisp();
               break;

         }
         return retflag;
      }
      /// <summary>
      /// On entering step 90, fills the list box with the candidates and shows it at the click
      /// point, shifting it when it would pass the display edge.
      /// </summary>
      protected override void SetExtendedActionPreprocessing(Point pos, SymInfo symInfo)
      {
         bool select = !(this.SelectString == "");
         int counter = CommandCounter;

         int rubberMode = symInfo.iRubDispMode;
         switch (rubberMode)
         {
            case 90://文字選択：コンボボックス
               if (this.nowSelecting == false)
               {
                  this.lstBox.IsEnabled = true;
                  this.lstBox.Items.Clear();
                  for (int i = 0; i < this.FixString.Length; i++)
                  {
                     this.lstBox.Items.Add(this.FixString[i]);
                  }
                  this.lstBox.SelectionChanged += new SelectionChangedEventHandler(lstBox_SelectionChanged);

                  this.lstBox.Name = "ListBOX";
                  BaseCommand.mainPage.elemInkPresenter.Children.Add(this.lstBox);

                  // Forces layout so ActualWidth and ActualHeight are known for the edge checks
                  // below.
                  this.lstBox.UpdateLayout();

                  double left = pos.X;
                  double top = pos.Y;

                  // E.g. display width 800, click X 750 and box width 120: only 50 remains, so
                  // left becomes 630 and the box opens to the left of the cursor.
                  if (Briveto.Madori.DB.Coord.displayWidth - pos.X < this.lstBox.ActualWidth)
                  {
                     left = pos.X - this.lstBox.ActualWidth;
                  }

                  if (Briveto.Madori.DB.Coord.displayHeight - pos.Y < this.lstBox.ActualHeight)
                  {
                     top = pos.Y - this.lstBox.ActualHeight;
                  }

                  this.lstBox.Margin = new Thickness(left, top, 0, 0);

                  this.nowSelecting = true;

                  // With an empty first candidate, a temporary list box with NONSTRING selected is
                  // passed to the handler, which removes the shown box and builds the shape
                  // without text.
                  if (this.FixString[0] == "")
                  {
                     ListBox lst = new ListBox();
                     lst.Items.Add(BaseCommandDatAddSelectString.NONSTRING);
                     lst.SelectedIndex = 0;
                     this.lstBox_SelectionChanged(lst, null);
                  }
               }

               break;
         }
      }

      /// <summary>
      /// For step 90, shows the list box again if it is not on screen, using the same placement as
      /// preprocessing but without the empty-candidate shortcut; for step 91, redraws the preview
      /// rectangle at pos.
      /// </summary>
      protected override void SetExtendedActionLocating(Point pos, SymInfo symInfo)
      {
         bool select = !(this.SelectString == "");
         int counter = CommandCounter;

         int rubberMode = symInfo.iRubDispMode;
         switch (rubberMode)
         {
            case 90://文字選択：コンボボックス

               //コンボボックスを再表示
               if (this.nowSelecting == false)
               {
                  this.lstBox.IsEnabled = true;
                  this.lstBox.Items.Clear();
                  for (int i = 0; i < this.FixString.Length; i++)
                  {
                     this.lstBox.Items.Add(this.FixString[i]);
                  }
                  this.lstBox.SelectionChanged += new SelectionChangedEventHandler(lstBox_SelectionChanged);

                  this.lstBox.Name = "ListBOX";
                  BaseCommand.mainPage.elemInkPresenter.Children.Add(this.lstBox);

                  this.lstBox.UpdateLayout();

                  double left = pos.X;
                  double top = pos.Y;

                  if (Briveto.Madori.DB.Coord.displayWidth - pos.X < this.lstBox.ActualWidth)
                  {
                     left = pos.X - this.lstBox.ActualWidth;
                  }

                  if (Briveto.Madori.DB.Coord.displayHeight - pos.Y < this.lstBox.ActualHeight)
                  {
                     top = pos.Y - this.lstBox.ActualHeight;
                  }

                  this.lstBox.Margin = new Thickness(left, top, 0, 0);

                  this.nowSelecting = true;
               }

               break;

            case 91://文字位置指定

               //矩形表示
               this.DispRubberBand(pos);

               break;
         }
      }

      /// <summary>
      /// The text starts at the position click pos with no centring; pos1 and pos3 only decide
      /// orientation and size.
      /// </summary>
      protected override void AddFixStringElement(Point pos1, Point pos3, Point pos, ElemDB db)
      {
         //文字方向（0:横 1:縦）
         int directInfo;
         double stringWidth;
         double stringHeight;
         this.CalcAddFixStringElement(pos1, pos3, out directInfo, out stringWidth, out stringHeight);

         //文字要素生成
         BaseString str = this.SetStringElement(new Point(pos.X, pos.Y), this.SelectString, directInfo, stringWidth, stringHeight);

         //文字要素登録
         db.AddDB(str);
      }

      /// <summary>
      /// 文字コマンド計算
      /// </summary>
      /// <param name="pos1"></param>
      /// <param name="pos3"></param>
      /// <param name="directInfo"></param>
      /// <param name="width"></param>
      /// <param name="height"></param>
      private void CalcAddFixStringElement(Point pos1, Point pos3, out int directInfo, out double width, out double height)
      {
         // Uses the same orientation rule as the fixed-string class but without the one-character
         // override, and measures SelectString.
         directInfo = 0;
         switch (this.stringAspectMode)
         {
            case 0: //自動
                    // pos1(開始点から),pos3 の方向を決めて文字配置

               //X軸方向の長さ
               double xLength = GetLength(new Point(pos1.X, pos1.Y), new Point(pos3.X, pos1.Y));

               //Y軸方向の長さ
               double yLength = GetLength(new Point(pos1.X, pos1.Y), new Point(pos1.X, pos3.Y));

               if (xLength < yLength)
                  directInfo = 1;
               break;

            case 1: //横
               directInfo = 0;
               break;

            case 2: //縦
               directInfo = 1;
               break;
         }

         //文字列の矩形サイズを求める
         width = 0;
         height = 0;
         this.GetStringArea(this.SelectString, directInfo, ref width, ref height);
      }

      /// <summary>
      /// ラバーバンド表示
      /// </summary>
      /// <param name="pos"></param>
      private void DispRubberBand(Point pos)
      {
         // Hides the old rectangle before clearing, then shares WorkDB's ink and UniqID, so only
         // one preview rectangle is drawn at a time.
         this.WorkStringDB.AllUnDisp();
         this.WorkStringDB.Ink = this.WorkDB.Ink;
         this.WorkStringDB.AllClear();
         this.WorkStringDB.UniqID = this.WorkDB.UniqID;

         //文字、ラバーバンド矩形取得
         Point minPoint;
         Point maxPoint;
         // The orientation of the preview follows the bounds of what WorkDB holds so far.
         GetMinMaxPoint(WorkDB, out minPoint, out maxPoint);

         //文字方向（0:横 1:縦）
         int directInfo;
         double stringWidth;
         double stringHeight;
         this.CalcAddFixStringElement(minPoint, maxPoint, out directInfo, out stringWidth, out stringHeight);

         //ラバーバンド矩形要素生成
         BaseRect rct = new BaseRect();

         //矩形要素生成
         if (directInfo == 0)
         {
            // A horizontal preview extends upward from pos by the string height and a vertical one
            // extends downward; e.g. pos (100,200) with a 60x20 horizontal string gives D1
            // (100,180) and D2 (160,200).
            rct.D1 = new DispPoint(pos.X, pos.Y - stringHeight);
            rct.D2 = new DispPoint(pos.X + stringWidth, pos.Y);
         }
         else
         {
            rct.D1 = new DispPoint(pos.X, pos.Y);
            rct.D2 = new DispPoint(pos.X + stringWidth, pos.Y + stringHeight);

         }
         this.WorkStringDB.AddDB(rct);
         // Applies the command's element parameters to the rectangle before it is drawn.
         this.SetElementParam(this.WorkStringDB);

         //ラバーバンド表示
         this.WorkStringDB.AllDragDisp(false);
      }

      /// <summary>
      /// Stores the chosen text, removes the shown box and unsubscribes, then either commits the
      /// shape without text or moves to the position step, starting the preview at the last
      /// mouse-down point.
      /// </summary>
      private void lstBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
      {
         ListBox lst = (ListBox)sender;
         // The sender may be the temporary list box built for the NONSTRING case.
         this.SelectString = lst.SelectedItem.ToString();

         // Found by name rather than through lstBox, so the shown box is removed even when the
         // sender is the temporary box.
         ListBox lstbox = LogicalTreeHelper.FindLogicalNode(BaseCommand.mainPage.elemInkPresenter, "ListBOX") as ListBox;
         if (lstbox != null)
         {
            BaseCommand.mainPage.elemInkPresenter.Children.Remove(lstbox);
         }

         // Unsubscribed because each display subscribes again, so a selection does not run this
         // handler more than once.
         this.lstBox.SelectionChanged -= new SelectionChangedEventHandler(lstBox_SelectionChanged);

         this.nowSelecting = false;

         // Choosing NONSTRING builds and commits the shape at once; any other choice advances to
         // the position step.
         if (SelectString == NONSTRING)
            this.MakeNonSelectElement();
         else
         {
            this.CommandCounter++;
            this.DispRubberBand(MouseDownPos);
            SetStatusMessage(CommandCounter);
         }
      }

      /// <summary>
      /// Commits WorkDB without text: applies fill, porch line colour and transparency from
      /// EntityDB, builds, saves an undo state, then copies each element into the page DB.
      /// </summary>
      private void MakeNonSelectElement()
      {
         this.SetFillColor(this.EntityDB);
         this.SetPorchLineColor(this.EntityDB);
         this.SetTransParent(this.EntityDB);
         this.BuildElement(this.WorkDB);

         // The undo state is taken before the copies, so undoing returns the page to how it was
         // without them.
         BaseCommand.mainPage.AddUndoStack(BaseCommand.mainPageDB, true);
         for (int i = 0; i < this.WorkDB.AllElem.Count; i++)
            BaseCommand.mainPageDB.AddDB(this.WorkDB.AllElem[i].CreateCopy());
         BaseCommand.mainPageDB.RestractureUniqNo();

         BaseCommand.mainPage.ReDispCommand(true, false, true);

         //作業用ＤＢ初期化
         this.CommandCounter = 0;
         // Resets the step counter and the working data so the next click starts a new placement.
         this.WorkDB.AllClear();

         //各パラメタ初期化
         this.ResetParam();
         SetStatusMessage(CommandCounter);
      }
   }

   //＜共通　(c) ( (ア)、(イ)、(ウ)  )　※（ウ）　＝　（ア）＋（イ）
   public class BaseCommandDatDirectionSign : BaseCommandDat
   {
      #region コンストラクタ

      /// <summary>
      /// Passes every setting unchanged to BaseCommandDat.
      /// </summary>
      public BaseCommandDatDirectionSign(MainPage page, string cmdName, string datPath, int datAspect = 1, bool wall = false, bool repeat = true,
         string fontName = "", string colorName = "", string colorKey = "", bool lineColor = false, bool lineBold = true)
         : base(page, cmdName, datPath, datAspect, wall, repeat, fontName, colorName, colorKey, lineColor, lineBold)
      {
      }

      #endregion

      #region 共通動作

      /// <summary>
      /// データに対してホットポイントのアクションを行う
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      public override void BaseMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
      {
         //現在位置の取得
         Point pos = e.GetPosition(BaseCommand.mainPageDB.Ink);

         //現在のアクションを取得
         int cnt = 0;
         // Finds the action for the current step: cnt equals CommandCounter when it is below
         // iSymbolSel, otherwise cnt equals iSymbolSel and the click is ignored; e.g. with
         // iSymbolSel 2 and CommandCounter 1, lstSymIn[1] is used.
         for (; cnt < this.EntityDB.clsFileHeaderStr.clsGroupSymAttr.iSymbolSel; cnt++)
         {
            if (CommandCounter == cnt)
               break;
         }
         if (cnt == this.EntityDB.clsFileHeaderStr.clsGroupSymAttr.iSymbolSel) return;
         SymInfo tmpSymInfo = this.EntityDB.clsFileHeaderStr.clsGroupSymAttr.lstSymIn[cnt];

         //通常のアクションを行う
         if (SetActionResult(pos, tmpSymInfo) == false)
         {
            // A false result, e.g. a second point equal to the origin, drops the click without
            // advancing.
            return;
         }

         //拡張アクションを行う
         if (SetExtendedActionResult(pos, tmpSymInfo) == true)
         {
            // The extended step ended handling of this click, so the counter stays put.
            return;
         }

         //次のアクションへ
         this.MouseDownPos = pos;
         // Keeps the click position for later steps before advancing.
         this.CommandCounter++;

         //描画コマンドの終了処理
         cnt = 0;
         // Repeats the search with the advanced counter; reaching iSymbolSel means every step is
         // done and the sign is committed.
         for (; cnt < this.EntityDB.clsFileHeaderStr.clsGroupSymAttr.iSymbolSel; cnt++)
         {
            if (CommandCounter == cnt)
               break;
         }
         if (cnt == this.EntityDB.clsFileHeaderStr.clsGroupSymAttr.iSymbolSel)
         {
            //データおよび履歴情報の保存
            this.SetFillColor(this.EntityDB);
            // Fill colour is set before building, and the undo state is saved before WorkDB's
            // copies go into the page DB.
            this.BuildElement(this.WorkDB);
            BaseCommand.mainPage.AddUndoStack(BaseCommand.mainPageDB, true);
            for (int i = 0; i < this.WorkDB.AllElem.Count; i++)
               BaseCommand.mainPageDB.AddDB(this.WorkDB.AllElem[i].CreateCopy());
            BaseCommand.mainPageDB.RestractureUniqNo();

            //画面の再表示
            BaseCommand.mainPage.ReDispCommand(true, false, true);

            //作業用ＤＢ初期化
            this.CommandCounter = 0;
            // Clears the working data so the next sign starts from step 0.
            this.WorkDB.AllClear();

            //各パラメタ初期化
            this.ResetParam();
         }

         #region ホットポイント入力間隔対応 20140425 

         else
         {
            //次のアクションの時のみメッセージ出力
            tmpSymInfo = this.EntityDB.clsFileHeaderStr.clsGroupSymAttr.lstSymIn[cnt];
            //各アクションの前処理を行う
            SetActionPreprocessing(pos, tmpSymInfo);
            // Otherwise the next step's standard and extended preprocessing run right away with
            // this click's position.
            SetExtendedActionPreprocessing(pos, tmpSymInfo);
         }

         #endregion

         // Updates the prompt for whichever step is now current, including step 0 after a commit.
         SetStatusMessage(CommandCounter);
      }

      #endregion

      /// <summary>
      /// After the base build, sets line width 1 on each element returned by WorkDB's filtered
      /// element list.
      /// </summary>
      protected override void BuildElement(ElemDB db)
      {
         base.BuildElement(db);

         //要素ごとのプロパティ設定
         foreach (BaseElement el in this.WorkDB.GetThisElemToElemList(this.WorkDB.AllElem, true, false, false))
         {
            el.lineWidth = 1;
         }
      }

      #region 各プロパティ設定値に対するアクション用メソッド

      //プロパティ設定値が座標指示値の場合（必須）
      /// <summary>
      /// 起点座標の取得など共通のアクションを行う
      /// </summary>
      /// <param name="pos"></param>
      /// <param name="symInfo"></param>
      /// <returns></returns>
      protected override bool SetActionResult(Point pos, SymInfo symInfo)
      {
         // Step 0 records the origin, which is snapped with Coord.FitSnap when GetSymbolWallMode
         // yields 0; later steps depend on the action's attributes.
         int cnt = this.CommandCounter;
         switch (cnt)
         {
            case 0://指示座標0
               this.originPos = pos;
               if (GetSymbolWallMode(this.EntityDB.clsFileHeaderStr.clsGroupSymAttr.iSymWallMode, 1) == 0)
               {
                  Coord.FitSnap(ref this.originPos);
               }
               break;
            default:
               // Of the later steps, only line mode 4 with action mode 3 and scale attribute 0
               // does any work; every other listed case falls through to return true with nothing
               // recorded.
               switch (symInfo.iRubDispMode)
               {
                  case 0://円
                     break;
                  case 1://矩形
                     break;
                  case 2://内円
                     break;
                  case 3://文字
                     break;
                  case 4://線分
                     switch (symInfo.iActionMode)
                     {
                        case 1://方向（進入）
                           break;
                        case 2://方向（位置注釈）
                           break;
                        case 4://始点終点
                           break;
                        case 5://中心間隔
                           break;
                        case 6://第一軸
                           break;
                        case 7://第二軸
                           break;
                        case 8://始点終点２
                           break;
                        case 9://中心間隔２
                           break;
                        case 10://始点終点（でき上るもの）
                           break;
                        case 3:
                           switch (symInfo.iScaleAttr)
                           {
                              case 1://方向（立面方向記号）
                                 break;
                              case 2://地平
                                 break;
                              case 3://断面
                                 break;
                              case 4://縮尺
                                 break;
                              case 5://魂
                                 break;
                              case 6://つばぜい方向
                                 break;
                              case 7://拡大
                                 break;
                              case 0://真北方向

                                 //指示値１の指示
                                 if (!CheckPoint(sub1Pos))
                                 {
                                    // When CheckPoint(sub1Pos) is false, this click becomes the
                                    // second point, unless it repeats the origin, in which case
                                    // the click is rejected.
                                    if (this.SamePointCheck(this.originPos, pos))
                                    {
                                       return false;
                                    }
                                    this.sub1Pos = pos;
                                    Coord.FitSnap(ref this.sub1Pos);
                                 }
                                 //文字方向角度の算出
                                 this.rotateAngle = this.GetAngle(this.originPos, this.sub1Pos);
                                 //文字方向欄にセット
                                 try
                                 {
                                    // The origin-to-second-point angle, normalised by MfNormDeg,
                                    // goes to the palette, the direction button and the main DB
                                    // header's dDirectMarkRad.
                                    Common.PaletteManager.MainPalette_DirectionSet = true;
                                    this.rotateAngle = new BaseMath().MfNormDeg(this.rotateAngle);
                                    Common.PaletteManager.MainPalette_DirectionAngle = this.rotateAngle;
                                    BaseCommand.mainPage.PaintDirectionButton(this.rotateAngle);
                                    BaseCommand.mainPage.MainDB.clsFileHeaderStr.dDirectMarkRad = this.rotateAngle;
                                 }
                                 catch (System.FormatException e)
                                 {
                                    // A FormatException from these updates is shown in a modal
                                    // dialog, and the step still completes.
                                    new CalsarixMessageDialog(e.Message, MessageBoxButton.OK, MessageBoxImage.Stop, "ＯＫ") { Owner = BaseCommand.mainPage }.ShowDialog();
                                 }
                                 // Status is cleared and true is returned, so the click counts as
                                 // accepted.
                                 this.Status = false;
                                 return true;
                           }
                           break;
                     }
                     break;
               }
               break;
         }
         return true;
      }

      #endregion

   }
}
