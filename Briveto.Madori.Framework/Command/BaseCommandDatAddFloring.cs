using System;

using Briveto.Madori.Common;
using Briveto.Madori.DB;
using Briveto.Madori.Define;

using System.Windows;
using System.Windows.Controls;

namespace Briveto.Madori.Framework.Command
{
  /// <summary>
  /// 記号図形配置（フローリング）
  /// 　固定テキストにマウスボタンを押したときに、
  /// 　キー入力されたテキストを固定テキストとして記号図形配置処理を行います。
  /// </summary>
  public class BaseCommandDatAddFloring : BaseCommandDatAddFixString
  {
    /// <summary>
    /// 各種情報を指定して記号図形配置処理を行う用のコンストラクタ
    /// </summary>
    /// <param name="page">メインページ情報</param>
    /// <param name="cmdName">コマンド名</param>
    /// <param name="datPath">記号図形ファイルのパス</param>
    ///<param name="datAspect">記号図形読込の縮尺指定情報</param>
    /// <param name="wall">true:壁面指示記号紐付け処理回数有効　false：指示記号紐付け処理回数有効</param>
    /// <param name="fontName">フォント名称</param>
    /// <param name="colorName">色名称</param>
    /// <param name="colorKey">キー</param>
    /// <param name="lineColor">線色指示有無情報 true:線色有り false:線色無し</param>
    /// <param name="lineBold">線種色指示有無情報 true:線太さ有り false:線太さ無し</param>
    /// <param name="fix">固定足記号</param>
    /// <param name="stringAspect">文字列の書込み情報</param>
    public BaseCommandDatAddFloring(MainPage page, String cmdName, string datPath
                                       , int datAspect, bool wall, string fontName, string colorName, string colorKey
                                       , bool lineColor, bool lineBold, string fix, int stringAspect)
            : this(page, cmdName, datPath, datAspect, wall, false, fontName, colorName, colorKey, lineColor, lineBold, fix, stringAspect)
    {
    }
    /// <summary>
    /// 記号図形配置処理を実行するためのコンストラクタ
    /// </summary>
    /// <param name="page">マインページ情報</param>
    /// <param name="cmdName">コマンド名</param>
    /// <param name="datPath">記号図形ファイルへのパス</param>
    /// <param name="datAspect">記号図形読込の縮尺指定情報</param>
    /// <param name="wall">true:壁面指示記号紐付け処理回数有効　false：指示記号紐付け処理回数有効</param>
    /// <param name="repeat">true:記号図形配置処理連続実行モード　false:記号図形配置説の連続実行しないモード</param>
    /// <param name="fontName">フォント名称</param>
    /// <param name="colorName">色名称</param>
    /// <param name="colorKey">キー</param>
    /// <param name="lineColor">線色指示有無情報 true:線色有り false:線色無し</param>
    /// <param name="lineBold">線種指示有無情報 true:線太さ有り false:線太さ無し</param>
    /// <param name="fix">固定足記号</param>
    /// <param name="stringAspect">文字列の書込み情報</param>
    public BaseCommandDatAddFloring(MainPage page, String cmdName, string datPath
                                       , int datAspect = (int)DATADELKIND.DATADELKIND_NO_DELALL
                                       , bool wall = false
                                       , bool repeat = true
                                       , String fontName = "", String colorName = "", String colorKey = ""
                                       , bool lineColor = false, bool lineBold = true, String fix = ""
                                       , int stringAspect = (int)STRINGASPECT.STRINGASPECT_AUTO)
            : base(page, cmdName, datPath, datAspect, wall, repeat, fontName, colorName, colorKey, lineColor, lineBold,
                  "", CommonDef.StringYoko, 1, -1)
    {
      FixString = fix; //固定文字列情報の保存
      stringAspectMode = stringAspect;//文字要素の追加方向の指示情報保存
    }

    /// <summary>
    /// 固定足文字列要素追加
    /// </summary>
    /// <param name="pos1">開始対角位置</param>
    /// <param name="pos3">終了対角位置</param>
    /// <param name="pos">カーソルマウス位置座標</param>
    /// <param name="db">配置用記号図形要素を登録しているデータベースへのパス</param>
    protected override void AddFixStringElement(Point pos1, Point pos3, Point pos, ElemDB db)
    {
      base.AddFixStringElement(pos1, pos3, pos, db);

      //記号枠情報を取得する。
      // The frame is pos1-pos3, the placed symbol's own extents (db is the whole plan). The hatch
      // direction runs from (0,0) to (100,0), a horizontal vector.
      AddFloringElement(pos1 , pos3 , PaletteManager.RoomPalette_HatchPattern , new Point(0,0) , new Point(100,0) , db);
      
    }

    /// <summary>
    /// 硬質地の床材装飾要素を追加する
    /// </summary>
    /// <param name="posMin">座標と座標の配置</param>
    /// <param name="posMax">座標と座標の配置</param>  
    /// <param name="typeNo">床材パターン指示情報</param>
    /// <param name="posDir1"></param>
    /// <param name="posDir2"></param>
    /// <param name="db"></param>
    protected override void AddFloringElement(Point posMin, Point posMax, int typeNo, Point posDir1, Point posDir2, ElemDB db)
    {
      //床材の種別が無しの場合は処理を行わない
      if (typeNo == (int) FRORINGKIND.FRORINGKIND_NONE)
      {
        return;
      }
      //床材装飾要素の追加を行う。
      BaseHatching firring = new BaseHatching();
      //基点を追加(対角位置は表示座標なので、図面の単位に直す)
      BasePoint unitMin = new DispPoint(posMin.X, posMin.Y);
      BasePoint unitMax = new DispPoint(posMax.X, posMax.Y);
      double minX = unitMin.X;
      double minY = unitMin.Y;
      double maxX = unitMax.X;
      double maxY = unitMax.Y;
      // The corners go in order around the rectangle: min/min, max/min, max/max, min/max.
      firring.PosList.Add(new BasePoint(minX, minY));
      firring.PosList.Add(new BasePoint(maxX, minY));
      firring.PosList.Add(new BasePoint(maxX, maxY));
      firring.PosList.Add(new BasePoint(minX, maxY));

      //点数を設定
      firring.PosNum = firring.PosList.Count;
      firring.HachingX1 = posDir1.X;
      firring.HachingY1 = posDir1.Y;
      firring.HachingX2 = posDir2.X;
      firring.HachingY2 = posDir2.Y;

      //線情報を設定

      firring.LineWidth = PaletteManager.MainPalette_LineBold;

      firring.LineType = PaletteManager.LinePalette_LineType;

      firring.LineColor = (int)XmlInstance.XmlConfig.GetDatumDecimal("カラー属性", "線デフォルト色", 0);

      firring.DataKind = BaseDef.FIG_HATCH;

      //コンフィグの情報から表示情報を取得して装飾要素表示レベルを取得して
      //子の要素情報に対して、表示情報を設定する。
      int dispLevel = (int)XmlInstance.XmlConfig.GetDatumDecimal("表示レベル", "フローリング線", -8);
      firring.DispLevel = dispLevel;

      firring.Mode = (int) HATCHINGMODEKINDS.MODE_HATCH;
      // The pattern number is shifted into the kind bits, masked with MODE_FULL and then combined
      // with the hatch flag.
      firring.Mode |= (int) HATCHINGMODEKINDS.MODE_FULL & (typeNo << (int)HATCHINGMODEKINDS.MODE_BIT_KIND);

      // ハッチピッチを設定
      int nPitch = (int)XmlInstance.XmlConfig.GetDatumDecimal("FLORING", "PatternPitch", 200);
      firring.Pitch = nPitch;

      //DBに要素を追加する。
      db.AddDB(firring);
    }
  }
}
