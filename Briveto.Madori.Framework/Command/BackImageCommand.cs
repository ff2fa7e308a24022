/*
 * Handles the background image (下絵) and an arrowed polyline. The image commands load one image
 * file into the drawing database, scale or stretch it from two pairs of clicked points, shift it
 * so a clicked image point lands on a clicked grid point, and delete it. Each image command looks
 * up the EL_BACKIMAGE element in mainPage.MainDB and calls mainPage.AddUndoStack before changing
 * it. Each one also resets PaletteManager.BackImagePalette.CmdNo to 0 when it finishes or aborts.
 * Load and release do all their work inside the constructor. Resize, move and the arrow command
 * advance CommandCounter one mouse click at a time, and right-click steps back one point.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Microsoft.Win32;
using Briveto.Madori.Common;
using Briveto.Madori.DB;
using Briveto.Madori.Framework.Dialog;
using Briveto.Lib.XmlProfile;
using Briveto.Lib.Geo2D;

namespace Briveto.Madori.Framework.Command
{
  // 画面に下絵(ロック)を表示する
  public class BaseCommandBackgroundImageLoad : BaseCommand
  {
    // 表示している画像の情報
    BaseImage elem = new BaseBackgroundImage();

    // コマンドの条件チェック
    public BaseCommandBackgroundImageLoad(MainPage page)
      : base(page, "BackCommandBackgroundImageLoad")
    {
      // すでに画像が表示されている？
      if (mainPage.MainDB.GetElemToDataKind(BaseDef.EL_BACKIMAGE, false, false, false).Count > 0)
      {
        // The load command will not add a second image. If the database already holds any
        // EL_BACKIMAGE element, the user is told to release it first, and the command ends before
        // the file dialog opens.
        CalsarixMessageDialog msgdlg = new CalsarixMessageDialog("下絵が既に反映されています。\n先に下絵を解除してください。", MessageBoxButton.OK, MessageBoxImage.Exclamation, "ＯＫ");
        msgdlg.Owner = mainPage;
        msgdlg.ShowDialog();
        BaseEndCommand();
        PaletteManager.BackImagePalette.CmdNo = 0;                                        //パレットも原寸大ボタンのチェックをはずす
        return;
      }

      // OpenFileDialogクラスのインスタンスを作成
      OpenFileDialog ofd = new Microsoft.Win32.OpenFileDialog();

      // 画像ファイルのフィルタを設定
      ofd.Filter = "すべての下絵ファイル(*.jpg,*.jpeg,*.png)|*.jpg;*.jpeg;*.png|JPEG(*.jpg,*.jpeg)|*.jpg;*.jpeg|PNG(*.png)|*.png";
      ofd.Title = "下絵を開く";

      // ダイアログを表示する
      if (ofd.ShowDialog() == true)
      {
        // i receives the file length in bytes. The stream is opened only to read that length, with
        // FileShare.ReadWrite so a file open elsewhere can still be measured. Any exception while
        // opening falls to the catch below.
        int i;
        try
        {
          // ファイルを開く
          System.IO.FileStream fs = new System.IO.FileStream(
            ofd.FileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite);
          // サイズをbyteで取得する
          i = (int)fs.Length;
          // ファイルを閉じる
          fs.Close();
        }
        catch
        {
          // An unreadable file ends the command with the same message that a decoding failure
          // shows further down, and nothing is added to the database.
          CalsarixMessageDialog msgdlg = new CalsarixMessageDialog("このファイルは開くことができません。確認してください。", MessageBoxButton.OK,
              MessageBoxImage.Error, "ＯＫ");
          msgdlg.Owner = mainPage;
          msgdlg.ShowDialog();
          BaseEndCommand();
          PaletteManager.BackImagePalette.CmdNo = 0;
          return;
        }

        // 制限サイズより大きい画像は読込めないようにする(単位：バイト)
        int limitSize = (int)((XmlProfile)XmlInstance.XmlConfig).GetDatumDecimal("BackgroundImage", "下絵ファイルサイズ", 1048576);  //初期値：1048576byte(=1MByte)
        // limitSize is read from the BackgroundImage section of the XML profile. With the default
        // of 1048576, a 2,000,000-byte file is rejected here, before any decoding is attempted.
        if (i > limitSize)
        {
          CalsarixMessageDialog msgdlg = new CalsarixMessageDialog("下絵のファイルサイズが大き過ぎます。", MessageBoxButton.OK,
              MessageBoxImage.Error, "ＯＫ");
          msgdlg.Owner = mainPage;
          msgdlg.ShowDialog();
          BaseEndCommand();
          PaletteManager.BackImagePalette.CmdNo = 0;
          return;
        }

        try
        {
          // GetImageSourceAutoExifOrientate decodes the file. An exception from decoding, or from
          // the sizing and placement steps after it, lands in the catch.
          BitmapSource img = page.GetImageSourceAutoExifOrientate(ofd.FileName);

          elem.img.Source = img;

          // 下絵の大きさを画像のピクセルサイズにする
          elem.Width = img.PixelWidth;
          // The element starts at the bitmap's pixel size, so Width and Height equal PixelWidth
          // and PixelHeight until the optional LoadImageSize scaling below.
          elem.Height = img.PixelHeight;

          // This placement at the display origin is not final. BaseX and BaseY are set again from
          // the visible area after scaling, and MakePosList is called a second time then.
          elem.BaseX = Coord.ConvToDisplayX(0);
          elem.BaseY = Coord.ConvToDisplayY(0);
          elem.MakePosList();

          string strFileName = ofd.FileName;
        }
        catch
        {
          // The image source is cleared on failure, so elem keeps no half-loaded picture.
          elem.img.Source = null;
          CalsarixMessageDialog msgdlg = new CalsarixMessageDialog("このファイルは開くことができません。確認してください。", MessageBoxButton.OK,
              MessageBoxImage.Error, "ＯＫ");
          msgdlg.Owner = mainPage;
          msgdlg.ShowDialog();
          BaseEndCommand();
          PaletteManager.BackImagePalette.CmdNo = 0;
          return;
        }
      }
      else
      {
        // Cancelling the file dialog ends the command with nothing added and the palette button
        // released.
        BaseEndCommand();
        PaletteManager.BackImagePalette.CmdNo = 0;
        return;
      }

      BasePoint pos1 = new BasePoint(0, 0);
      BasePoint pos2 = new BasePoint(0, 0);


      //　画像の縮尺を指定できるようにする

      int imgSize = (int)((XmlProfile)XmlInstance.XmlConfig).GetDatumDecimal("BackgroundImage", "LoadImageSize", 0);     // 下絵の縮尺変更値
      // A LoadImageSize of 0, the default, keeps the pixel size. A positive value scales both
      // sides by the larger of imgSize/Width and imgSize/Height, so the shorter side becomes
      // imgSize and the aspect ratio is kept. Example: an 800×400 image with imgSize 1600 gives
      // ratios 2 and 4, takes 4, and ends at 3200×1600.
      if (imgSize > 0)
      {
        double widthWariai = imgSize / elem.Width;
        double heightWariai = imgSize / elem.Height;

        double wariaiMax = widthWariai;
        if (widthWariai < heightWariai)
        {
          wariaiMax = heightWariai;
        }

        elem.Width = elem.Width * wariaiMax;
        elem.Height = elem.Height * wariaiMax;
      }

      // The undo snapshot is taken before AddDB changes the database further down.
      mainPage.AddUndoStack(mainPageDB, true);

      // 画像の表示開始位置を決めて表示する
      double dispBaseX, dispBaseY;
      double dispWidth, dispHeight;
      // GetDispRectArea returns the origin and size of the area currently shown. Only the origin
      // is used here: it becomes the image's base point.
      mainPageDB.GetDispRectArea(out dispBaseX, out dispBaseY, out dispWidth, out dispHeight, false);

      elem.BaseX = pos1.X;
      elem.BaseY = pos2.Y;

      elem.BaseX = dispBaseX;
      elem.BaseY = dispBaseY;


      elem.MakePosList();       // 頂点座標セット

      // DispLevel and DataKind are set before AddDB. EL_BACKIMAGE is the kind that every image
      // command in this file searches for with GetElemToDataKind.
      elem.DispLevel = (int)((XmlProfile)XmlInstance.XmlConfig).GetDatumDecimal(    
                                     "表示レベル", "下絵", -99);
      elem.DataKind = BaseDef.EL_BACKIMAGE;
      mainPageDB.AddDB(elem);//			データベース格納

      // FuncFit is called with the same arguments that the resize and move commands use after they
      // change the image.
      page.FuncFit(false, false, true);

      // The whole load runs in the constructor. Resetting the show mode, the palette button and
      // Status finishes the command before it returns, and this class overrides no mouse handlers.
      CommonValue.m_bBackImageShowMode = false;
      PaletteManager.BackImagePalette.CmdNo = 0;
      Status = false;
      BaseEndCommand();
    }
  }

  /// <summary>
  /// 連続矢印／両矢印コマンド
  /// </summary>
  public class BaseCommandLinesArrow : BaseCommandArea
  {
    //矢印の種類
    //2  連続線型（単矢印）
    //3  連続線型（両矢印）
    private int _arrowMode;

    // コマンドの条件チェック
    public BaseCommandLinesArrow(MainPage page, string cmdName, int mode) : base(page, cmdName)
    {
      // _arrowMode picks the status label and is copied onto each BaseLinesArrow created. Only 2
      // and 3 have their own labels; any other value falls back to CommandName.
      _arrowMode = mode;

      CommandMode = CommandType.BaseCommandLinesArrow;
      SetStatusMessage(CommandCounter);

    }

    // コマンド終了ﾒｿｯﾄﾞ
    public override void BaseEndCommand()
    {
      base.BaseEndCommand();
    }

    // ステータス表示
    public override void SetStatusMessage(int cnt)
    {
      string msg = "";

      // The label is chosen first, and the step text for the current count is appended to it
      // below.
      switch (_arrowMode)
      {
        case 2:// 単矢印
          msg = "連続線矢印";
          break;
        case 3:// 両矢印
          msg = "連続線両矢印";
          break;
        default:
          msg = CommandName;
          break;

      }

      // Count 0 asks for the start point, and counts 1 and 2 ask for a further point. A larger
      // count falls to the default, which shows ??? followed by the number.
      switch (cnt)
      {
        case 0:
          msg += "：始点を指示してください(右クリックで操作終了)";
          break;
        case 1:
        case 2:
          msg += "：次の点を指示してください(ダブルクリックで確定)";
          break;

        default:
          msg += "：???" + cnt;
          break;
      }
      // The right-click hint is appended for every count except 0.
      if (cnt != 0)
      {
        msg += "(右クリックでやり直し)";
      }
      mainPage.SetStatusBarMessage(msg);
      // SetScrollbarStatus receives true only while no point has been picked.
      SetScrollbarStatus((cnt == 0));
    }


    //---------------------------------
    // マウスボタンダブルクリック
    //---------------------------------
    public override void BaseMouseLeftButtonDoubleClick(Object sender,
               MouseButtonEventArgs e)
    {
      // A double click with no rubber segments does nothing, so no polyline is created from a
      // single click.
      if (tmpLineList.Count < 1)
      {
        return;
      }

      // The click position is passed to AddElement, but AddElement builds the element only from
      // tmpLineList. The double-click point therefore adds no vertex of its own.
      Point dispLogP = e.GetPosition(mainPageDB.Ink);

      AddElement(dispLogP);

      // Resetting the counter, the current rubber line and the list means the next click starts a
      // new polyline and the step-0 message returns.
      CommandCounter = 0;
      tmpLine = null;
      tmpLineList.Clear();
      SetStatusMessage(CommandCounter);

    }


    //--------------------------
    // DBへ追加
    //--------------------------
    public override void AddElement(Point pos)
    {
      // AddElement joins the rubber segments into one polyline. The first segment gives its start
      // and its end, and each later segment gives only its end, so three segments produce four
      // vertices. The start points of later segments are never read.
      BaseLinesArrow elem = new BaseLinesArrow();

      for (int i = 0; i < tmpLineList.Count; i++)
      {
        // Each rubber segment is taken off the screen as its points are read, because the stored
        // element replaces it.
        tmpLineList[i].UnDisp();            // 表示していたゴム線を削除
        if (i == 0)
        {
          elem.PosList.Add(new BasePoint(tmpLineList[i].X1, tmpLineList[i].Y1));
        }
        elem.PosList.Add(new BasePoint(tmpLineList[i].X2, tmpLineList[i].Y2));
      }

      // PosNum is set from the PosList count after every vertex has been added.
      elem.PosNum = elem.PosList.Count;
      // Line type, colour and width are taken from the palette at the moment the polyline is
      // committed.
      elem.LineType = PaletteManager.LinePalette_LineType;
      elem.LineColor = PaletteManager.MainPalette_DefColor_Line;
      elem.LineWidth = PaletteManager.MainPalette_LineBold;
      // The element is stored as EL_LINE with display level -1. arrowMode carries the command's
      // mode, and arrowType is fixed at 0.
      elem.DataKind = BaseDef.EL_LINE;
      elem.DispLevel = -1;         //何も表示レベルを設定していないので。。。

      elem.arrowMode = _arrowMode;
      elem.arrowType = 0;

      // The undo snapshot comes before AddDB. After storing, a trace log entry is written and the
      // screen is redrawn.
      mainPage.AddUndoStack(mainPageDB, true);
      mainPageDB.AddDB(elem);


      // ログ書出し
      MakeLogTraceData(elem);
      
      mainPage.ReDispCommand(true, false, true);

    }




  }

  // 下絵の変形・拡大縮小コマンド
  public class BaseCommandBackGroundImageResize : BaseCommand
  {

    #region 宣言
    /// <summary>
    /// クロスマークの長さ(寸法ミリ)
    /// </summary>
    public double crossLength = Coord.ConvToUnitLength(7);

    /// <summary>
    /// マウスで指定した点
    /// </summary>
    BasePoint[] psArry = new BasePoint[4];

    /// <summary>
    /// クロスの線のグループ化
    /// </summary>
    public BaseGroup elemFirstClossLine = new BaseGroup();
    /// <summary>
    /// Each group holds the two lines of one cross mark so they are shown and hidden together. The
    /// fourth click needs no group, because it completes the adjustment and all marks are then
    /// removed.
    /// </summary>
    public BaseGroup elemSecondClossLine = new BaseGroup();
    public BaseGroup elemThirdClossLine = new BaseGroup();

    // 表示している画像の情報
    BaseBackgroundImage elem = new BaseBackgroundImage();

    /// <summary>
    /// // 下絵の変形or下絵の拡大・縮小or下絵 メニュー情報
    /// 下絵の変形:0
    /// 下絵の拡大・縮小:2
    /// 下絵:1
    /// </summary>
    public int _ButtonName = 1;
    #endregion 宣言


    // コマンドの条件チェック
    public BaseCommandBackGroundImageResize(MainPage page, int ButtonMode)
      : base(page, "BaseCommandBackGroundImageResize")
    {
      // _ButtonName selects the behaviour. 0 stretches width and height independently, 1 scales
      // uniformly, and 2 scales uniformly and also rotates.
      _ButtonName = ButtonMode;

      // Without a loaded image the command stops by clearing Status; it does not call
      // BaseEndCommand.
      if (mainPage.MainDB.GetElemToDataKind(BaseDef.EL_BACKIMAGE, false, false, false).Count == 0)
      {
        CalsarixMessageDialog msgdlg = new CalsarixMessageDialog("下絵が読込まれていません。", MessageBoxButton.OK, MessageBoxImage.Exclamation, "ＯＫ");
        msgdlg.Owner = mainPage;
        msgdlg.ShowDialog();
        PaletteManager.BackImagePalette.CmdNo = 0;
        Status = false;
        return;
      }

      SetStatusMessage(CommandCounter);

    }

    // ステータス表示
    public override void SetStatusMessage(int cnt)
    {
      string msg = "";

      // 下絵の変形メニューで選択していた時はコマンドだけ変える
      string strCommand = "";
      // Only 0, 1 and 2 have labels; any other mode shows (???).
      if(_ButtonName == 1)
      {
          strCommand = "下絵(Lock)";
      }
      else if (_ButtonName == 0)
      {
          strCommand = "下絵の変形";
      }
      else if (_ButtonName == 2)
      {
          strCommand = "下絵の拡大・縮小";
      }
      else
      {
          strCommand = "(???)";
      }

      // The four steps collect two points on the image (counts 0 and 1) and then the two matching
      // points on the screen (counts 2 and 3). psArry stores them in that order, indexed by
      // CommandCounter.
      switch (cnt)
      {
        case 0:
          msg = strCommand + "：下絵上の1点目を指示してください(1点目)(右クリックで操作終了)" ;
          break;
        case 1:
          msg = strCommand + "：下絵上の2点目を指示してください(2点目)" ;
          break;
        case 2:
          msg = strCommand +  "：画面上の1点目を指示してください(3点目)" ;
          break;
        case 3:
          msg = strCommand + "：画面上の2点目を指示してください(4点目)" ;
          break;
        default:
          msg = strCommand + "：???" + cnt;
          break;
      }
      // The right-click hint is shown whenever at least one point is placed, because right-click
      // then removes the last one.
      if (cnt != 0)
      {
        msg += "(右クリックでやり直し)";
      }

      mainPage.SetStatusBarMessage(msg);
      SetScrollbarStatus((cnt == 0));  
    }

    // マウスの左クリック
    public override void BaseMouseLeftButtonDown(Object sender, MouseButtonEventArgs e)
    {
      // 現在位置のﾃﾞｨｽﾌﾟﾚｲ解像度の座標取得
      Point dispLogP = e.GetPosition(mainPageDB.Ink);
      Point dispLogP2 = new Point(-1, -1);

      // マウスボタンを押した座標をスナップさせ、その位置でクロスマークを表示する
      dispLogP2 = dispLogP;
      // The click is snapped with Coord.FitSnap before it is stored, so every entry in psArry is a
      // snapped position. MouseDownPos, set only on the first click, keeps the raw position.
      Coord.FitSnap(ref dispLogP2);
      psArry[CommandCounter] = new BasePoint(dispLogP2.X, dispLogP2.Y);

      // Both lines start with zero length at the point and are then pushed out by crossLength. One
      // runs from (x+c, y+c) to (x−c, y−c), the other from (x−c, y+c) to (x+c, y−c), which forms
      // an X of two diagonals.
      BaseLine lineVer = new BaseLine(
          new DispPoint(psArry[CommandCounter].X, psArry[CommandCounter].Y), new DispPoint(psArry[CommandCounter].X, psArry[CommandCounter].Y));
      BaseLine lineHol = new BaseLine(
          new DispPoint(psArry[CommandCounter].X, psArry[CommandCounter].Y), new DispPoint(psArry[CommandCounter].X, psArry[CommandCounter].Y));

      lineVer.X1 += crossLength;
      lineVer.Y1 += crossLength;
      lineVer.X2 -= crossLength;
      lineVer.Y2 -= crossLength;

      lineHol.X1 -= crossLength;
      lineHol.Y1 += crossLength;
      lineHol.X2 += crossLength;
      lineHol.Y2 -= crossLength;

      lineVer.LineType = LineTypeNo.Solid;
      lineHol.LineType = LineTypeNo.Solid;
      // Both lines are solid with colour 255, the same settings the move command uses for its
      // marks.
      lineVer.LineColor = 255;
      lineHol.LineColor = 255;

      // クロスマークを作成する 1個目
      if (CommandCounter == 0)
      {
          // クロスマークを作る
          MouseDownPos = dispLogP;


          // The lines are added to mainPageDB and also collected in the group, so Disp and UnDisp
          // on the group act on both.
          mainPageDB.AddElement(lineVer);
          mainPageDB.AddElement(lineHol);

          // クロスマークを１つとして考える
          elemFirstClossLine.primList.Add(lineVer);
          elemFirstClossLine.primList.Add(lineHol);

          // クロスマークを表示
          elemFirstClossLine.Disp();

          // クロスマークを作成作成
          CommandCounter++;
          // Each accepted click raises the counter and shows the prompt for the next point.
          SetStatusMessage(CommandCounter);

      }

      // クロスマーク作成(2個目)
      else if (CommandCounter == 1)
      {
          // A second image point identical to the first is ignored. The method returns without
          // drawing a mark, the counter stays at 1, and the next click overwrites psArry[1]. This
          // keeps the image span used as a divisor below from being zero.
          Point ptemp1 = new Point(psArry[0].X, psArry[0].Y);
          Point ptemp2 = new Point(psArry[1].X, psArry[1].Y);

          // 1個目の点と2個目の点が同じなら、クロスマークの作成は行われない
          if (SamePointCheck(ptemp2, ptemp1, false, false) == true)
          {
              return;
          }

          mainPageDB.AddElement(lineVer);
          mainPageDB.AddElement(lineHol);

          elemSecondClossLine.primList.Add(lineVer);
          elemSecondClossLine.primList.Add(lineHol);

          // クロスマークを表示
          elemSecondClossLine.Disp();

          // クロスマークを作成作成
          CommandCounter++;
          SetStatusMessage(CommandCounter);

      }

      // クロスマーク作成(3個目)
      else if (CommandCounter == 2)
      {
          // The third click, the first screen point, is not checked, because it is only compared
          // with the fourth.
          mainPageDB.AddElement(lineVer);
          mainPageDB.AddElement(lineHol);

          elemThirdClossLine.primList.Add(lineVer);
          elemThirdClossLine.primList.Add(lineHol);

          // クロスマークを表示
          elemThirdClossLine.Disp();

          // クロスマークを作成作成
          CommandCounter++;
          SetStatusMessage(CommandCounter);
      }

      // クロスマーク作成(4個目)
      else if (CommandCounter == 3)
      {

          // A fourth point equal to the third is ignored in the same way, and the counter stays at
          // 3.
          Point ptemp1 = new Point(psArry[2].X, psArry[2].Y);
          Point ptemp2 = new Point(psArry[3].X, psArry[3].Y);

          // 3個目の点と4個目の点が同じなら、クロスマークの作成は行われない
          if (SamePointCheck(ptemp2, ptemp1, false, false) == true)
          {
              return;
          }

          // 下絵の設定を行う
          // クロスマークの表示を消す
          elemFirstClossLine.UnDisp();
          elemSecondClossLine.UnDisp();
          elemThirdClossLine.UnDisp();

          // 初期化
          elemFirstClossLine = new BaseGroup();
          // The groups are replaced with empty ones, so no old lines remain in them.
          elemSecondClossLine = new BaseGroup();
          elemThirdClossLine = new BaseGroup();

          // マウスで指定した点への修正
          // 指定①が指定②より右にある場合は指定①と指定②を入れ替える
          if (psArry[1].X < psArry[0].X)
          {
              // Each pair is reordered so that its first point has the smaller X, and the Y values
              // move with their X. This makes the direction from point 1 to point 2 run left to
              // right, which the mode-2 rotation angle depends on.
              double temp = psArry[1].X;
              psArry[1].X = psArry[0].X;
              psArry[0].X = temp;
              temp = psArry[1].Y;
              psArry[1].Y = psArry[0].Y;
              psArry[0].Y = temp;

          }

          // 指定③が指定④より右にある場合は指定③と指定④を入れ替える
          if (psArry[3].X < psArry[2].X)
          {
              double temp = psArry[3].X;
              psArry[3].X = psArry[2].X;
              psArry[2].X = temp;
              temp = psArry[3].Y;
              psArry[3].Y = psArry[2].Y;
              psArry[2].Y = temp;
          }

          // 指定した範囲の長さ
          double tempLengthX1 = Math.Abs(psArry[1].X - psArry[0].X);
          // Spans are absolute differences, so scaling depends only on the size of each pair's
          // box, not on its direction.
          double tempLengthY1 = Math.Abs(psArry[1].Y - psArry[0].Y);
          double tempLengthX2 = Math.Abs(psArry[3].X - psArry[2].X);
          double tempLengthY2 = Math.Abs(psArry[3].Y - psArry[2].Y);

          double wariaiX = 1;
          double wariaiY = 1;



          // 下絵を指定したサイズに変更
          BaseBackgroundImage tempelem = (BaseBackgroundImage)mainPage.MainDB.GetElemToDataKind(BaseDef.EL_BACKIMAGE, false, false, false)[0];

          // The image changed is the first EL_BACKIMAGE element; the constructor has already
          // checked that one exists.
          switch (_ButtonName)
          {
              // Uniform modes take the ratio along the longer axis of the image pair. Example:
              // image points (0,0)-(100,20) and screen points (0,0)-(200,50) give X spans of 100
              // and 200, so both ratios become 2. A zero screen span on that axis leaves the size
              // unchanged.
              case 1:                                   //下絵（Lock)
              case 2:                                   //下絵の拡大・縮小
                  //長さが大きい方の向きで比率を求める(指定①指定②)
                  if (tempLengthX1 >= tempLengthY1)
                  {
                      // 指定のほうの長さが0の場合は変更しない
                      if (tempLengthX2 == 0)
                      {
                          wariaiX = 1;
                          wariaiY = 1;
                      }
                      else
                      {
                          wariaiX = tempLengthX2 / tempLengthX1;
                          wariaiY = wariaiX;
                      }

                  }
                  else
                  {
                      // 指定のほうの長さが0の場合は変更しない
                      if (tempLengthY2 == 0)
                      {
                          wariaiX = 1;
                          wariaiY = 1;
                      }
                      else
                      {
                          wariaiY = tempLengthY2 / tempLengthY1;
                          wariaiX = wariaiY;
                      }
                  }
                  break;
              case 0:                                   //下絵の変形
                  double minszie = 3.0;               // 3mm未満の範囲指定では変形しない
                  // Mode 0 scales each axis on its own and skips any axis whose image span or
                  // screen span is under 3. Image spans 100×20 with screen spans 200×50 give 2
                  // across and 2.5 down, while a Y span of 2 would keep the height.
                  if (tempLengthX1 < minszie || tempLengthX2 < minszie)
                  {   
                      wariaiX = 1;
                  }
                  else
                  {
                      wariaiX = tempLengthX2 / tempLengthX1;
                  }
                  if (tempLengthY1 < minszie || tempLengthY2 < minszie)
                  {   
                      wariaiY = 1;
                  }
                  else
                  {
                      wariaiY = tempLengthY2 / tempLengthY1;
                  }
                  break;
              default:
                  wariaiX = 1;
                  wariaiY = 1;
                  break;
          }

          // The new size is the stored Width and Height times the ratios, so repeated runs
          // compound: scaling by 2 twice gives 4 times the size.
          double newImgWidth = tempelem.Width * wariaiX;                            // 変更後の下絵の幅
          double newImgHeight = tempelem.Height * wariaiY;                          // 変更後の下絵の高さ

          // MaxShowSize and MinShowSize (defaults 100 and 1) are multiplied by UnitSyaku (default
          // 360). With the defaults the size must stay below 36000 and at or above 360.
          int tmpXml = (int)((XmlProfile)XmlInstance.XmlConfig).GetDatumDecimal("MadoriData", "UnitSyaku", 360);

          int tmpmax = (int)((XmlProfile)XmlInstance.XmlConfig).GetDatumDecimal("BackgroundImage", "MaxShowSize", 100);
          int tmpmin = (int)((XmlProfile)XmlInstance.XmlConfig).GetDatumDecimal("BackgroundImage", "MinShowSize", 1);
          //単位尺の値でチェックするため
          tmpmax = tmpmax * tmpXml;
          tmpmin = tmpmin * tmpXml;
          // Breaking either limit abandons the adjustment before the undo snapshot. The marks are
          // already hidden, the counter resets to 0 and Status is cleared, and the image is not
          // touched.
          if (newImgWidth >= tmpmax || newImgHeight >= tmpmax)
          {
              CalsarixMessageDialog msgdlg = new CalsarixMessageDialog("サイズが最大値を超えました。", MessageBoxButton.OK, MessageBoxImage.Hand, "ＯＫ");
              msgdlg.Owner = mainPage;
              msgdlg.ShowDialog();
              CommandCounter = 0;
              Status = false;

              PaletteManager.BackImagePalette.CmdNo = 0;                                        //パレットも原寸大ボタンのチェック状態をはずす。


              return;
          }
          //単位尺の値でチェックするため
          if (newImgWidth < tmpmin || newImgHeight < tmpmin)
          {
              CalsarixMessageDialog msgdlg = new CalsarixMessageDialog("サイズが最少値を超えました。", MessageBoxButton.OK, MessageBoxImage.Hand, "ＯＫ");
              msgdlg.Owner = mainPage;
              msgdlg.ShowDialog();
              CommandCounter = 0;
              Status = false;
              PaletteManager.BackImagePalette.CmdNo = 0;                                        //パレットも原寸大ボタンのチェック状態をはずす。
              return;
          }

          // The snapshot is taken only after both limit checks pass, so a rejected size leaves no
          // undo entry.
          mainPage.AddUndoStack(mainPageDB, true);


          // 回転角度の計算
          // 指定点１→指定点２ の線の角度を求める
          // tan θ＝ｙ２－ｙ１／ｘ２－ｘ１
          if (_ButtonName == 2)                      // 下絵の拡大ボタンのときに回転
          {
              // Only mode 2 rotates. The angle of the line from the first to the second image
              // point, after the reorder above, is converted to degrees and added to RotateAngle,
              // so earlier rotations are kept.
              BaseGeo newGeo = new BaseGeo();

              BasePoint tmpPos1 = new BasePoint(psArry[0].X, psArry[0].Y);
              BasePoint tmpPos2 = new BasePoint(psArry[1].X, psArry[1].Y);
              double angle = newGeo.GetRadianToDegree(newGeo.GetLineAngle(tmpPos1, tmpPos2));

              tempelem.RotateAngle += angle;                //角度を引継いで回転する（表示角度でセット）
          }

          // Width and Height are written after the rotation, and MakePosList rebuilds the vertex
          // list from them. BaseX and BaseY are not changed here.
          tempelem.Width = newImgWidth;
          tempelem.Height = newImgHeight;
          //座標値の移動
          tempelem.MakePosList();

          mainPage.FuncFit(false, false, true);

          //コマンド終了
          CommandCounter = 0;
          Status = false;

          PaletteManager.BackImagePalette.CmdNo = 0;                                        //パレットも原寸大ボタンのチェック状態をはずす。
      }
    }

    /// <summary>
    /// 右ボタンが押された場合の処理
    /// </summary>
    /// <param name="sender">sender</param>
    /// <param name="e">e</param>
    public override void BaseMouseRightButtonDown(Object sender, MouseButtonEventArgs e)
    {
        // クロスマーク作成(2個目)
        if (CommandCounter == 1)
        {
            // At count 1 only the first mark exists, so it is hidden and its group is replaced by
            // an empty one.
            elemFirstClossLine.UnDisp();
            elemFirstClossLine = new BaseGroup();

        }

        // クロスマーク作成(3個目)
        if (CommandCounter == 2)
        {
            // クロスマークの表示を削除
            elemSecondClossLine.UnDisp();
            elemSecondClossLine = new BaseGroup();

        }

        // クロスマーク作成(4個目)
        if (CommandCounter == 3)
        {
            // クロスマークの表示を削除
            elemThirdClossLine.UnDisp();
            elemThirdClossLine = new BaseGroup();


        }


        // Right-click undoes one step: the mark for the current count is removed first, then the
        // counter drops. A right-click at count 0 takes the counter below 0 and ends the command.
        CommandCounter--;
        // コマンドカウンタが0未満になったら処理を終了する
        if (CommandCounter < 0)
        {
            Status = false;
            return;
        }

        // コマンドカウンタが０以外の時は指定できた座標をnull
        if (CommandCounter != 0)
        {
            psArry[CommandCounter + 1] = null;
        }

        SetStatusMessage(CommandCounter);
    }

    /// <summary>
    /// 下絵調整コマンド スナップ
    /// </summary>
    protected override void SetSnapMode()
    {
        // The snap mode comes from the BackImgResizeLockSnap profile key (default 0); the move
        // command reads the same key.
        int tempSnap = (int)((XmlProfile)XmlInstance.XmlConfig).GetDatumDecimal("CommandSnap", "BackImgResizeLockSnap", 0);

        ChangeSnap(tempSnap);
    }

  }

  // 下絵の移動コマンド
  public class BaseCommandBackImageMove : BaseCommand
  {


    /// <summary>
    /// クロスマークの長さ(寸法ミリ)
    /// </summary>
    public double crossLength = Coord.ConvToUnitLength(7);

    /// <summary>
    /// マウスダウンを行った点
    /// </summary>
    private List<Point> lstMouseDownPoint = new List<Point>();

    /// <summary>
    /// 指定した座標に描かれるクロスマーク
    /// </summary>
    private List<BaseGroup> lstCrossMarkElem = new List<BaseGroup>();

    // コマンドの条件チェック
    public BaseCommandBackImageMove(MainPage page)
      : base(page, "BaseCommandBackImageMove")
    {
      // 下絵を読込んでいない？
      if (mainPage.MainDB.GetElemToDataKind(BaseDef.EL_BACKIMAGE, false, false, false).Count == 0)
      {
        CalsarixMessageDialog msgdlg = new CalsarixMessageDialog("下絵が読込まれていません。", MessageBoxButton.OK, MessageBoxImage.Exclamation, "ＯＫ");
        msgdlg.Owner = mainPage;
        msgdlg.ShowDialog();
        PaletteManager.BackImagePalette.CmdNo = 0;
        Status = false;
        return;
      }

      // FuncFit is called when the command starts, and again after the move.
      mainPage.FuncFit(false, false, true);

      SetStatusMessage(CommandCounter);
    }

    // ステータス表示
    public override void SetStatusMessage(int cnt)
    {
      string msg = "";
      string strCommand = "下絵の移動";

      // Count 0 asks for a point on the image and count 1 for the matching grid point.
      switch (cnt)
      {
        case 0:
          msg = "下絵をグリッドに合わせます：下絵上の1点を指示してください。(右クリックで操作終了)";
          break;
        case 1:
          msg = "下絵をグリッドに合わせます：下絵上の1点に対応するグリッド上の1点を指示してください。";
          break;

        default:
          msg = strCommand + "：???" + cnt;
          break;
      }
      if (cnt != 0)
      {
        msg += "(右クリックでやり直し)";
      }

      mainPage.SetStatusBarMessage(msg);
      SetScrollbarStatus((cnt == 0));
    }

    // マウスの左クリック
    public override void BaseMouseLeftButtonDown(Object sender, MouseButtonEventArgs e)
    {
        // クリック位置(ﾃﾞｨｽﾌﾟﾚｲの座標)
        Point dispLogP = e.GetPosition(mainPageDB.Ink);
        // Every click, including a duplicate that is later rejected, goes through MarkPointDisp
        // first. MarkPointDisp appends the click to lstMouseDownPoint at index CommandCounter and
        // draws its mark.
        MouseDownPos = dispLogP;

        // クロスマークを表示
        MarkPointDisp(dispLogP);

        switch (CommandCounter)
        {
            case 0:
                // 1点目が押されたら2点目を押して下さい状態にする
                CommandCounter = CommandCounter + 1;
                SetStatusMessage(CommandCounter);
                break;

            // A second point equal to the first removes the mark and point just added, so the list
            // and the counter agree again at 1, and the command waits for another click.
            case 1:
                // 最初に選択した点と、2点目に選択した点が同じなら処理を実行しない
                if(SamePointCheck(lstMouseDownPoint[CommandCounter],lstMouseDownPoint[CommandCounter - 1],false,false)==true)
                {
                    lstCrossMarkElem[CommandCounter].UnDisp();
                    lstCrossMarkElem.RemoveAt(CommandCounter);
                    lstMouseDownPoint.RemoveAt(CommandCounter);
                    return;
                }
                // 2点目が押されたら処理を行い終了する
                CommandCounter = CommandCounter + 1;
                SetStatusMessage(CommandCounter);
                break;
        }



        // With two points stored, the image is shifted by their difference. Picking (100,50) on
        // the image and (130,40) on the grid gives diffX 30 and diffY −10.
        if (CommandCounter == 2)
        {

            // クロスマークの表示を削除
            
            foreach(var crossEelm in lstCrossMarkElem)
            {
                crossEelm.UnDisp();
            }
           

            // The first EL_BACKIMAGE element is moved, and the undo snapshot is taken before any
            // change.
            BaseBackgroundImage tempelem = (BaseBackgroundImage)mainPage.MainDB.GetElemToDataKind(BaseDef.EL_BACKIMAGE, false, false, false)[0];
            mainPage.AddUndoStack(mainPageDB, false);

            //2つの押したポイントの距離を取得する
            double diffX = lstMouseDownPoint[1].X - lstMouseDownPoint[0].X;
            double diffY = lstMouseDownPoint[1].Y - lstMouseDownPoint[0].Y;

            // ディスプレイ解像度での移動処理
            tempelem.Move(diffX, diffY);

            // 論理座標での移動処理
            tempelem.BaseY -= Coord.ConvToUnitLength(diffY);
            // The display-space Move and the base-point update are separate steps. After
            // conversion with Coord.ConvToUnitLength, X is added and Y is subtracted, so a display
            // diffY of −10 raises BaseY by the converted length of 10.
            tempelem.BaseX += Coord.ConvToUnitLength(diffX);

            BasePoint tempPoint = new BasePoint(tempelem.PosList[0].X, tempelem.PosList[0].Y);

            mainPage.FuncFit(false, false, true);

            // Clearing Status ends the command after this single move.
            Status = false;



        }

        
    }

    // マウスの右クリック
    public override void BaseMouseRightButtonDown(Object sender, MouseButtonEventArgs e)
    {
        // Right-click steps back. Below 0 it ends the command; otherwise the mark and point at the
        // new count are removed. From count 1 this removes the first point and leaves both lists
        // empty, ready for a new first click.
        CommandCounter--;
        // コマンドカウンタが0未満になったら処理を終了する
        if (CommandCounter < 0)
        {
            Status = false;
            return;
        }

        lstCrossMarkElem[CommandCounter].UnDisp();
        lstCrossMarkElem.RemoveAt(CommandCounter);
        lstMouseDownPoint.RemoveAt(CommandCounter);

        SetStatusMessage(CommandCounter); ;
    }

    /// <summary>
    /// 下絵移動 スナップ
    /// </summary>
    protected override void SetSnapMode()
    {
        // Uses the same snap profile key as the resize command.
        int tempSnap = (int)((XmlProfile)XmlInstance.XmlConfig).GetDatumDecimal("CommandSnap", "BackImgResizeLockSnap", 0);

        ChangeSnap(tempSnap);
    }

    /// <summary>
    /// クロスマークの描画
    /// </summary>
    /// <param name="pos"></param>
    public override void MarkPointDisp(Point pos)
    {

        // The point is appended and then read back through lstMouseDownPoint[CommandCounter], so
        // the list must hold exactly CommandCounter points on entry.
        lstMouseDownPoint.Add(new Point(pos.X, pos.Y));

        BaseLine tempLine1 =
                new BaseLine(new DispPoint(lstMouseDownPoint[CommandCounter].X, lstMouseDownPoint[CommandCounter].Y),
                new DispPoint(lstMouseDownPoint[CommandCounter].X, lstMouseDownPoint[CommandCounter].Y));

        // The two lines form an X of diagonals that reach crossLength from the point along both
        // axes, the same shape as the resize marks.
        tempLine1.X1 = tempLine1.X1 + crossLength;
        tempLine1.Y1 = tempLine1.Y1 + crossLength;
        tempLine1.X2 = tempLine1.X2 - crossLength;
        tempLine1.Y2 = tempLine1.Y2 - crossLength;

        tempLine1.LineType = LineTypeNo.Solid;
        tempLine1.LineColor = 255;

        BaseLine tempLine2 =
                new BaseLine(new DispPoint(lstMouseDownPoint[CommandCounter].X, lstMouseDownPoint[CommandCounter].Y),
                new DispPoint(lstMouseDownPoint[CommandCounter].X, lstMouseDownPoint[CommandCounter].Y));


        tempLine2.X1 = tempLine2.X1 - crossLength;
        tempLine2.Y1 = tempLine2.Y1 + crossLength;
        tempLine2.X2 = tempLine2.X2 + crossLength;
        tempLine2.Y2 = tempLine2.Y2 - crossLength;
        tempLine2.LineType = LineTypeNo.Solid;
        tempLine2.LineColor = 255;



        mainPageDB.AddElement(tempLine1);
        mainPageDB.AddElement(tempLine2);

        BaseGroup tempCrossMark = new BaseGroup();

        tempCrossMark.primList.Add(tempLine1);
        tempCrossMark.primList.Add(tempLine2);


        // The lines are added to mainPageDB, but the list stores a CreateCopy of the group. That
        // copy is the one displayed here and hidden by the click and right-click handlers.
        lstCrossMarkElem.Add((BaseGroup)tempCrossMark.CreateCopy());
        lstCrossMarkElem[CommandCounter].Disp();
    }
  }

  // 下絵解除コマンド
  public class BaseCommandBaskgroundImageRelease : BaseCommand
  {
    // 表示している画像の情報
    BaseImage elem = new BaseBackgroundImage();

    // コマンドの条件チェック
    public BaseCommandBaskgroundImageRelease(MainPage page)
      : base(page, "BackCommandBaskgroundImageRelease")
    {
      // Only the first EL_BACKIMAGE element is deleted; when there is none, the command stops with
      // a message.
      List<BaseElement> elemList = mainPage.MainDB.GetElemToDataKind(BaseDef.EL_BACKIMAGE, false, false, false);

      if (elemList.Count == 0)
      {
        CalsarixMessageDialog msgdlg = new CalsarixMessageDialog("下絵が読込まれていません。", MessageBoxButton.OK, MessageBoxImage.Exclamation, "ＯＫ");
        msgdlg.Owner = mainPage;
        msgdlg.ShowDialog();
        PaletteManager.BackImagePalette.CmdNo = 0;
        Status = false;

        return;
      }	
	    // Only a Cancel result aborts. Any other result from the はい/いいえ dialog goes on to delete.
	    CalsarixMessageDialog msgResult = new CalsarixMessageDialog("下絵を削除しますか？", MessageBoxButton.OKCancel,MessageBoxImage.Question, "はい,いいえ");
  	  msgResult.Owner = mainPage;
  	  msgResult.ShowDialog();   
    	if(msgResult.GetDlgResult()==MessageBoxResult.Cancel)
    	{
    	PaletteManager.BackImagePalette.CmdNo = 0;
    	Status = false;
          return;
      }  	  

      // The snapshot is taken before DelElem removes the image. Clearing m_bBackImageShowMode and
      // the palette button matches the end of the load command.
      mainPage.AddUndoStack(mainPageDB, true);

      mainPageDB.DelElem( elemList[0]);
      CommonValue.m_bBackImageShowMode = false;
      PaletteManager.BackImagePalette.CmdNo = 0;
      
      BaseEndCommand();
    }

  }
}
