/*
 * Places a fixed text label centred in the frame given by two diagonal corners, as a variant of
 * the fixed-string symbol placement command. The constructors pass an empty string and horizontal
 * writing to the base, then overwrite FixString and stringAspectMode, so the text and direction
 * used later come from the fix and stringAspect arguments. AddFixStringElement chooses horizontal
 * or vertical writing, measures the string with GetStringArea, centres it on the frame and adds
 * the resulting element to the ElemDB it is given.
 */
using System;
using System.Windows;

using Briveto.Madori.Common;
using Briveto.Madori.DB;
using Briveto.Madori.Define;

namespace Briveto.Madori.Framework.Command
{
  /// <summary>
  /// 記号図形配置拡張(文字列固定追加)
  /// </summary>
  public class BaseCommandDatAddFixStringEx: BaseCommandDatAddFixString
  {
    public BaseCommandDatAddFixStringEx( MainPage page, String cmdName, string datPath
                                        , int datAspect = (int)DATADELKIND.DATADELKIND_NO_DELALL
                                        , bool wall = false
                                        , bool repeat = true
                                        , String fontName = "", String colorName = "", String colorKey = ""
                                        , bool lineColor = false, bool lineBold = true, String fix = ""
                                        , int stringAspect = (int)STRINGASPECT.STRINGASPECT_AUTO)
            : base(page, cmdName, datPath, datAspect, wall, repeat, fontName, colorName, colorKey, lineColor, lineBold,
                  "", CommonDef.StringYoko, 1, -1)
    {
      FixString = fix;// 文字列の指定を行う。
      stringAspectMode = stringAspect;//書き込み方法を横、縦で行う。

    }
    /// <summary>
    /// Shorthand that uses the default scale kind, turns wall off and repeat on, and uses automatic
    /// direction.
    /// </summary>
    public BaseCommandDatAddFixStringEx(MainPage page, String cmdName, string datPath
                                       , String fontName , String colorName , String colorKey
                                       , bool lineColor , bool lineBold , String fix)
            : this(page, cmdName, datPath, (int)DATADELKIND.DATADELKIND_NO_DELALL, false, true
                  , fontName, colorName, colorKey, lineColor, lineBold, fix, (int)STRINGASPECT.STRINGASPECT_AUTO)
    {
    }
    /// <summary>
    /// Unlike the constructor with defaults, this one passes repeat as false.
    /// </summary>
    public BaseCommandDatAddFixStringEx(MainPage page, String cmdName, string datPath
                                      , int datAspect , bool wall
                                      , String fontName , String colorName , String colorKey
                                      , bool lineColor , bool lineBold , String fix , int stringAspect)
            : this(page, cmdName, datPath, datAspect, wall, false, fontName, colorName, colorKey, lineColor, lineBold, fix, stringAspect)
    {
    }
    /// <summary>
    /// 文字列の要素を追加を行う。
    /// </summary>
    protected override void AddFixStringElement(Point pos1, Point pos3, Point pos, ElemDB db)
    {
      //固定文字列が設定されていない場合、何もしない。
      if (FixString == "")
      {
        return;
      }
      //文字列の書込み方向を決定する。
      int stringKind = 0;
      // stringKind starts at 0 and keeps that value in the automatic case when the frame is not
      // narrower than it is tall, and for any mode that matches none of the cases.
      switch (stringAspectMode)
      {
        case (int)STRINGASPECT.STRINGASPECT_AUTO:
          // l1 is the frame's horizontal extent and l2 its vertical extent; for corners (0,0) and
          // (100,300), l1 is 100 and l2 is 300, so the text is written vertically.
          double l1 = GetLength(new Point(pos1.X, pos1.Y), new Point(pos3.X, pos1.Y));
          double l2 = GetLength(new Point(pos1.X, pos1.Y), new Point(pos1.X, pos3.Y));
          if (l1 < l2)
          {
            stringKind = CommonDef.StringTate;
          }
          break;
        case (int)STRINGASPECT.STRINGASPECT_YOKO:
          stringKind = CommonDef.StringYoko;
          break;
        case (int)STRINGASPECT.STRINGASPECT_TATE:
          stringKind = CommonDef.StringTate;
          break;
      }
      double width = 0; //文字列全体の大きさ取得に使用する横幅
      double height = 0;//文字列全体の大きさ取得に使用する縦幅
      // Fills width and height with the size of the whole string in the chosen direction; both are
      // needed for centring and are passed on to SetStringElement.
      GetStringArea(FixString , stringKind , ref width , ref height);
      Point stringPos = new Point();
      if (stringKind == CommonDef.StringYoko) //横書き
      {
        // For horizontal text, X is the frame centre minus half the width and Y is the centre plus
        // half the height; with corners (0,0)-(100,40) and a 60 by 10 string the point is (20,
        // 25).
        stringPos.X = ((pos1.X + pos3.X) / 2) - (width / 2);
        stringPos.Y = ((pos1.Y + pos3.Y) / 2) + (height / 2);
      }
      else //縦書き
      {
        // Vertical text uses the same X but subtracts half the height, so the same numbers give
        // (20, 15).
        stringPos.X = ((pos1.X + pos3.X) / 2) - (width / 2);
        stringPos.Y = ((pos1.Y + pos3.Y) / 2) - (height / 2);
      }

      BaseString fixStringElem = SetStringElement(stringPos, FixString, stringKind,width,height);
        
      //要素をDBに登録する。
      db.AddDB(fixStringElem);
     }
  }
}
