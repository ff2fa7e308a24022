/*
 * A command for placing a corner oriel (bay) window on a plan. It captures three or four clicks
 * and turns them into a base line, a depth, a side sign and a bulge sign. Each mouse move calls
 * SetExtendedActionLocating, which clears the work drawing and redraws a simple preview. Each
 * click calls SetExtendedActionResult, which fixes the next point and updates the shared fields.
 * BuildElement then draws the finished, grouped shape through the same MakeElement routine. Wall
 * snapping is decided while hovering and read back when a click is processed, so the two handlers
 * share the wallSnap, originPos and sub1Pos state.
 */
using Briveto.Madori.DB;
using Briveto.Madori.DB.Struct;
using System.Windows;
using Briveto.Madori.Common;

namespace Briveto.Madori.Framework.Command {
  public class BaseCommandDatOrielWindow : BaseCommandDat {

    // 出窓パラメータ
    protected double thicknessWall;
    /// <summary>
    /// Side flag that GetLR returns for the depth point relative to the base line. MakeElement
    /// draws a plain rectangle when it is 0, and an L shape facing one way or the other when it is
    /// -1 or 1.
    /// </summary>
    protected int aspectLaspect;
    /// <summary>
    /// Side flag from the last click, measured against the depth line running from sub1Pos to
    /// sub2Pos. When it is 0, MakeElement draws the plain L shape and skips the glass and frame
    /// parts.
    /// </summary>
    protected int aspectBulge;
    /// <summary>
    /// These initial values apply only until SetDrawingParameter replaces them with configured
    /// values. All four constructors end by calling it, the last one through constructor chaining.
    /// </summary>
    private double orielWindowThickness = 100;
    private double orielGlassThickness = 20;
    private double orielEdgeThickness = 40;
    private int orielDispLevel = 1;
    private int[] orielFillColor = { 0xff, 0xff, 0xff };

    /// <summary>
    /// 建具の作図を行う基本コマンドのコンストラクタ
    /// ここでは壁連続処理でも壁自動配置でもない場合を想定している
    /// </summary>
    /// <param name="page">ダイアグラムの親ページ</param>
    /// <param name="cmdName">コマンド名</param>
    /// <param name="datPath">建具の属性ファイルへのパス</param>
    /// <param name="datAspect">建具の開き方向メニューを出すか出さないか</param>
    /// <param name="wall">壁芯のスナップ処理を行うかどうかを指定する</param>
    /// <param name="repeat">連続処理を行うかどうかを指定する</param>
    /// <param name="fontName">フォント名</param>
    /// <param name="colorName">名称</param>
    /// <param name="colorKey">キー名</param>
    /// <param name="lineColor">線色パレット処理を行うかどうか</param>
    /// <param name="lineBold">線太パレット処理を行うかどうか</param>
    /// <param name="parent">配置系の場合は編集対象部材が指定される</param>
    public BaseCommandDatOrielWindow(MainPage page, string cmdName, string datPath,
        int datAspect = 1, bool wall = false, bool repeat = true, string fontName = "",
        string colorName = "", string colorKey = "", bool lineColor = false, bool lineBold = true,
        int parent = -1, bool wallbig = false)
        : base(page, cmdName, datPath, datAspect, wall, repeat, fontName, colorName, colorKey,
        lineColor, lineBold, parent) {
      // The other constructors leave wallBig at whatever the base class sets.
      this.wallBig = wallbig;
      SetDrawingParameter();
    }

    /// <summary>
    /// 配置編集系のコマンドの場合のコンストラクタ
    /// </summary>
    /// <param name="page">親ページ</param>
    /// <param name="cmdName">コマンド名</param>
    /// <param name="datPath">属性ファイルへのパス</param>
    /// <param name="datAspect">建具の開き方向メニューを出すか出さないか</param>
    /// <param name="wall">壁芯のスナップ処理を行うかどうかを指定する</param>
    /// <param name="repeat">連続処理を行うかどうかを指定する</param>
    /// <param name="fontName">フォント名</param>
    /// <param name="colorName">名称</param>
    /// <param name="colorKey">キー名</param>
    /// <param name="lineColor">線色パレット処理を行うかどうか</param>
    /// <param name="lineBold">線太パレット処理を行うかどうか</param>
    /// <param name="parent">編集対象部材を指定する</param>
    public BaseCommandDatOrielWindow(MainPage page, string cmdName, string datPath,
        int datAspect = 1, bool wall = false, bool repeat = true, string fontName = "",
        string colorName = "", string colorKey = "", bool lineColor = false, bool lineBold = false,
        int parent = 50)
        : base(page, cmdName, datPath, datAspect, wall, repeat, fontName, colorName, colorKey,
        lineColor, lineBold) {
      this.transparent = parent;
      SetDrawingParameter();
    }

    /// <summary>
    /// 付加設備系の部材の図形を新規に作成するためのコンストラクタ
    /// </summary>
    /// <param name="page">親ページ</param>
    /// <param name="cmdName">コマンド名</param>
    /// <param name="datPath">属性ファイルへのパス</param>
    /// <param name="datAspect">建具の開き方向メニューを出すか出さないか</param>
    /// <param name="wall">壁芯のスナップ処理を行うかどうかを指定する</param>
    /// <param name="repeat">連続処理を行うかどうかを指定する</param>
    /// <param name="fontName">フォント名</param>
    /// <param name="colorName">名称</param>
    /// <param name="colorKey">キー名</param>
    /// <param name="lineColor">線色パレット処理を行うかどうか</param>
    /// <param name="lineBold">線太パレット処理を行うかどうか</param>
    public BaseCommandDatOrielWindow(MainPage page, string cmdName,
        string datPath, int datAspect = 1,
        bool wall = false, bool repeat = true, string fontName = "", string colorName = "", string colorKey = "", bool lineColor = false, bool lineBold = true)
        : base(page, cmdName, datPath, datAspect, wall, repeat, fontName, colorName, colorKey,
        lineColor, lineBold) {
      // This overload is also the one the five-argument constructor chains to, with every other
      // argument set to its default.
      SetDrawingParameter();
    }

    /// <summary>
    /// 付加設備系の部材の図形を新規に作成するためのコンストラクタ
    /// </summary>
    /// <param name="page">親ページ</param>
    /// <param name="cmdName">コマンド名</param>
    /// <param name="datPath">属性ファイルへのパス</param>
    /// <param name="lineColor">線色パレット処理を行うかどうか</param>
    /// <param name="lineBold">線太パレット処理を行うかどうか</param>
    public BaseCommandDatOrielWindow(MainPage page, string cmdName, string datPath,
      bool lineColor, bool lineBold)
        : this(page, cmdName, datPath, 1, false, true, "", "", "", lineColor, lineBold) {
    }

    /// <summary>
    /// 共通コマンドの終了
    /// </summary>
    public override void BaseEndCommand() {
      base.BaseEndCommand();
    }

    /// <summary>
    /// Builds the committed element. It recreates the work drawing, draws the detailed grouped
    /// shape at the unrotated origin, then rotates the whole result into place. The db argument is
    /// not read here. Everything goes into WorkDB.
    /// </summary>
    protected override void BuildElement(ElemDB db) {

      // ワーク図面を取得する
      SetWorkDB(mainPage.MainDB.UniqID, true);

      // 属性設定
      SetElementParam(WorkDB);

      // Passing true for the last argument selects the detailed branch of MakeElement: glass,
      // frame strips and a named group. The hover previews pass false.
      MakeElement(WorkDB, this.originPos, this.thicknessWall, this.aspectLaspect, this.aspectBulge, true);

      // MakeElement always draws along the positive X axis from the origin. Rotating about
      // originPos by rotateAngle, which was captured on the base-line click, turns the shape to
      // match the drawn line.
      RotateElement(WorkDB, this.originPos.X, this.originPos.Y, rotateAngle);

      // 属性をコマンドの指定に移す
      ResetElementParam(WorkDB);

    }

    /// <summary>
    /// 拡張用のパラメータを初期化する
    /// </summary>
    protected override void ResetExtendedParam() {
      // Clears the state left by a previous placement. Zero thickness means no wall offset, and
      // zero aspects mean MakeElement draws a plain rectangle.
      this.thicknessWall = 0;
      this.aspectLaspect = 0;
      this.aspectBulge = 0;
    }

    /// <summary>
    /// 属性ファイルから得られた部材概要に従って、操作のナビゲーションメッセージの後半を作る
    /// </summary>
    /// <param name="db"></param>
    /// <param name="messageID"></param>
    protected override string SetExtendedActionMessage(ElemDB db, int messageID) {
      // Only message IDs 92 and 93 get an extra prompt. Any other ID returns an empty string.
      string retMsg = "";
      switch (messageID) {
        case 92:
          retMsg = "コーナーを指示してください";
          break;
        case 93:
          retMsg = "窓が出る側を指示してください";
          break;
      }
      return retMsg;
    }

    /// <summary>
    /// 拡張された部材の操作の手順に応じて結果を設定する
    /// </summary>
    /// <param name="pos">入力位置座標</param>
    /// <param name="symInfo">部材属性情報</param>
    protected override bool SetExtendedActionResult(Point pos, SymInfo symInfo) {
      // Stays false for every normal step. The method returns true only from the same-point
      // checks, which the inline notes describe as stopping the command.
      bool result = false;

      switch (symInfo.iRubDispMode) {

        // Second click, which fixes the end of the base line.
        case 30:  // 始点→終点の順で処理する場合
          switch (symInfo.iActionMode) {
            case 2:  // ハンドルタイプを扱わない場合  2013.10.22
              // 壁スナップ機能が無い場合は長さと角度方向の扱いに功して始点と終点を修正する
              if (this.wallSnap == false) {
                // The branch runs only when CheckPoint(sub1Pos) is false. Otherwise sub1Pos and
                // its snapping are left as they were.
                if (this.CheckPoint(sub1Pos) == false) {  // 主点から一定の長さは長さのチェックを行わない
                  if (SamePointCheck(this.originPos, pos, true) == true) { return true; } //true:基準線が0:コマンド中断
                  sub1Pos = pos;
                  // The snapped point is stored back into the field, so the length and angle below
                  // use the snapped end.
                  Coord.FitSnap(ref this.sub1Pos);
                }
              } else { // 壁スナップ機能がある場合
                // Projects both clicks onto the wall under the start point. This replaces both
                // ends and records the wall thickness that MakeElement later uses to offset the
                // window.
                GetWallSnapPoints2(EntityDB.clsFileHeaderStr.clsGroupSymAttr.iSymWallMode, this.originPos,
                  pos, ref this.originPosWall, ref this.sub1PosWall, ref this.thicknessWall);
                if (SamePointCheck(this.originPosWall, this.sub1PosWall) == true) { return true; } //true:基準線が0:コマンド中断
                // The start point is moved as well. From here on, originPos is the wall-snapped
                // start, and later steps and BuildElement draw from it.
                this.originPos = this.originPosWall;
                this.sub1Pos = this.sub1PosWall;
                // Grid snap is applied only when the wall runs within about 0.1 degrees of a
                // multiple of 90. On a diagonal wall, snapping would pull the end off the wall
                // line.
                if (CheckVerticalOrHorizontal(GetAngle(originPos, sub1Pos)))
                  Coord.FitSnap(ref sub1Pos);
              }
              // baseLineLen becomes the width in MakeElement, and rotateAngle becomes the final
              // rotation in BuildElement and in every later preview.
              this.baseLineLen = GetLength(this.originPos, sub1Pos);
              if (this.wallSnap == true) this.moveSnap = true;
              this.transformSnap = true;
              this.rotateAngle = GetAngle(originPos, sub1Pos);
              break;
          }
          break;

        case 31: //中心→終点、終点→始点の順で処理する場合
          switch (symInfo.iActionMode) {
            case 2:  // ハンドルタイプを扱わない場合  2013.10.22
              // Third click. If it lands on the end of the base line, no depth direction can be
              // derived.
              if (SamePointCheck(sub1Pos, pos) == true) { return true; } //センターと次点の入力で、同じ場所を指示した場合もコマンド中断
              // This turns originPos 90 degrees about sub1Pos to get a second point on the line
              // square to the base line at sub1Pos. The depth point is then dropped perpendicular
              // from the cursor onto that line.
              Point subsub1Pos = GetRotatePoint(sub1Pos, originPos);  // wallSnapを考慮したoriginPos, sub1Posを使っているので、corner.rotateAngleは作図で使えない
              // The cursor is reduced to its foot on the perpendicular through sub1Pos. Only the
              // distance along that perpendicular counts as depth.
              sub2Pos = GetVirticalPoint(sub1Pos, subsub1Pos, pos);  // 第2の座標指示は始点側に行われるので、始点側に直交する座標となる
              // Grid snap is skipped for a wall-snapped line that is not axis-aligned, so the
              // depth point stays on the true perpendicular.
              if (wallSnap == false || CheckVerticalOrHorizontal(this.rotateAngle))
                Coord.FitSnap(ref sub2Pos);
              // subLineLen becomes the depth that MakeElement uses for the second leg of the L
              // shape.
              this.subLineLen = GetLength(sub1Pos, sub2Pos);
              // スナップの有無によって始点terminalIDが変わるため、修正しなければならない
              this.aspectLaspect = GetLR(originPos, sub1Pos, sub2Pos);
              break;
            case 7:  // 厚みに関係する角度指示
              // Last click. The side of the depth line that the cursor is on chooses the bulge
              // direction, which MakeElement reads as -1 or 1.
              this.aspectBulge = GetLR(sub1Pos, sub2Pos, pos);  // 逆円弧、切断
              break;
          }
          break;

      }

      // The click handler changes only fields. Nothing is drawn here, because BuildElement or the
      // next hover does the drawing.
      return result;

    }

    /// <summary>
    /// 表示する壁のようなコマンド操作のマウスホバーポイントを指示したときの位置に合わせて表示用のダイアグラムを作る
    /// </summary>
    /// <param name="pos"></param>
    protected override void SetExtendedActionLocating(Point pos, SymInfo symInfo) {
      // This local thickness is used only by the wall-snapped preview. The committed thicknessWall
      // is set on the click instead.
      double thickness = 0d;  // 壁の厚み

      // 壁に寄せ付けする場合と、しない場合で使う壁挿入位置点を変える
      int symWallMode = GetSymbolWallMode(EntityDB.clsFileHeaderStr.clsGroupSymAttr.iSymWallMode, 1);
      // Wall mode is resolved through GetSymbolWallMode. In mode 30, wallSnap is recomputed on
      // every mouse move, and the click handler later reads this value.
      if (symInfo.iRubDispMode == 30 && symWallMode != 0) { //実際に壁に寄せ付けする場合
        // Cleared first, so a start point that is not on a wall falls back to free drawing.
        this.wallSnap = false;
        if (mainPageDB.IsPointWallElement(this.originPos.X, this.originPos.Y,
            false, true, true, true)) {
          this.wallSnap = true;
          GetWallSnapPoints2(EntityDB.clsFileHeaderStr.clsGroupSymAttr.iSymWallMode, this.originPos,
            pos, ref this.originPosWall, ref this.sub1PosWall, ref thickness);
        }
      }

      switch (symInfo.iRubDispMode) {

        case 30:  // 始点→終点の順で
          // The old preview is hidden and the work drawing is rebuilt, so each mouse move shows
          // exactly one fresh shape.
          WorkDB.AllUnDisp();  // 前のワーク図面をすべて消す
          SetWorkDB(mainPage.MainDB.UniqID, true);
          if (this.wallSnap == false) {  // 壁スナップ機能が無い場合は長さと角度方向の扱いに功して始点と終点を修正する
            switch (symInfo.iActionMode) {
              case 2:  // ハンドルタイプを扱わない場合  2013.10.22
                Point subPos = pos;
                Coord.FitSnap(ref subPos);  // デフォルト角度用のスナップを入れた座標値
                this.baseLineLen = GetLength(originPos, subPos);
                // The free preview passes zero wall thickness. Before the click, only the
                // rectangle half-depth from orielWindowThickness applies.
                MakeElement(WorkDB, this.originPos, 0, aspectLaspect, aspectBulge, false);
                RotateElement(WorkDB, originPos.X, originPos.Y, GetAngle(originPos, subPos));
                break;
            }
          } else { //itemSnap
            // 奥行きを与えないで作図すると、実際に奥行きを与えたときに回転誤差が出る
            Point subPos = this.originPosWall;
            // This preview draws from the projected wall points, not from the raw cursor. Together
            // with the thickness below, that keeps it aligned with what the click will store.
            Point subCenterPos = this.sub1PosWall;
            switch (symInfo.iActionMode) {
              case 2:  // ハンドルタイプを扱わない場合  2013.10.22
                if (CheckVerticalOrHorizontal(GetAngle(subPos, subCenterPos)))
                  Coord.FitSnap(ref subCenterPos);
                this.baseLineLen = GetLength(subPos, subCenterPos);
                MakeElement(WorkDB, subPos, thickness, aspectLaspect, aspectBulge, false);
                RotateElement(WorkDB, subPos.X, subPos.Y, GetAngle(subPos, subCenterPos));
                break;
            }
          }
          // Shows the rebuilt work drawing as the drag image.
          WorkDB.AllDragDisp();
          break;

        case 31:  //中心→終点、終点→始点の順で
          WorkDB.AllUnDisp();
          SetWorkDB(mainPage.MainDB.UniqID, true);
          switch (symInfo.iActionMode) {
            case 2:  // ハンドルタイプを扱わない場合  2013.10.22
              // These are the same perpendicular-foot steps as the third-click handler. Here the
              // side sign is passed straight to MakeElement without updating aspectLaspect, so
              // only the click commits it.
              Point subsub1Pos = GetRotatePoint(sub1Pos, originPos);
              Point subPos1 = GetVirticalPoint(sub1Pos, subsub1Pos, pos);
              if (wallSnap == false || CheckVerticalOrHorizontal(this.rotateAngle))
                Coord.FitSnap(ref subPos1);
              this.subLineLen = GetLength(sub1Pos, subPos1);
              // スナップの有無によって始点terminalIDが変わるため、修正しなければならない
              MakeElement(WorkDB, this.originPos, this.thicknessWall, GetLR(originPos, sub1Pos, subPos1),
                  this.aspectBulge, false);
              RotateElement(WorkDB, originPos.X, originPos.Y, this.rotateAngle);
              break;
            case 7:  // 厚みに関係する角度指示
              // The bulge preview takes its sign from the live cursor, while the L-shape side
              // stays at the committed aspectLaspect.
              MakeElement(WorkDB, this.originPos, this.thicknessWall, this.aspectLaspect,
                  GetLR(sub1Pos, sub2Pos, pos), false);
              RotateElement(WorkDB, originPos.X, originPos.Y, this.rotateAngle);
              break;
          }
          // Same display step as the mode 30 preview.
          WorkDB.AllDragDisp();
          break;

      }

    }

    #region Methods

    /// <summary>
    /// Draws in an unrotated frame, with the base line along +X from pos0 and the shape spread
    /// above and below it by yPosMargin. Callers rotate afterwards. Every path ends with
    /// SetElementParam on the same db.
    /// </summary>
    private void MakeElement(ElemDB db, Point pos0,
        double thicknessWall = 0.0,
        int aspectLshape = 0,
        int aspectBulge = 0,
        bool ditail = false) {

      // This is the half-depth of the window band. With the default projection of 100 and a wall
      // 120 thick, it is 100 + 60 = 160, so the rectangle case spans 320 across the base line.
      double yPosMargin = orielWindowThickness + thicknessWall / 2;  // 要求Y座標と図面Y座標は正負が逆

      DispPoint pos = new DispPoint(pos0.X, pos0.Y);
      // 小住器のダイアグラムは25mm単位で作っているので Mm単位で使用する
      double width = Coord.ConvToUnitLength(this.baseLineLen);
      // Both lengths come from fields set by the click handlers, not from parameters. The preview
      // and the build therefore share the last committed baseLineLen and subLineLen.
      double depth = Coord.ConvToUnitLength(this.subLineLen);
      double thicknessMargin = thicknessWall / 2;
      // When there is no side sign yet (the base-line stage, or after a reset), a single rectangle
      // is drawn across the full width.
      if (aspectLshape == 0) { // 四角形の場合
        db.AddDB(MakeMinMaxRect(db, pos.X, pos.Y - yPosMargin,
            pos.X + width, pos.Y + yPosMargin));
      } else {  // 逆円弧、円弧、切断の場合
        // A side sign without a bulge gives the outline-only L shape, which is used while the
        // depth is being chosen.
        if (aspectBulge == 0) {
          db.AddDB(MakeLshapeRect(db, pos.X, pos.Y, width, depth, yPosMargin, thicknessMargin, aspectLshape, 0));
        } else {
          if (ditail == false) {
            switch (aspectLshape) {  // 建具右勝ち
              case -1:
                db.AddDB(MakeLshapeRect(db, pos.X, pos.Y, width, depth, yPosMargin, thicknessMargin, aspectLshape, aspectBulge));
                break;
              case 1:
                // For the right-hand side (1), the bulge sign is flipped before drawing. The same
                // flip appears in the detailed branch for that side.
                db.AddDB(MakeLshapeRect(db, pos.X, pos.Y, width, depth, yPosMargin, thicknessMargin, aspectLshape, aspectBulge * -1));
                break;
            }
          } else {
            // The detailed build places every part both in db and in this group. The group is then
            // added as one unit, after whichever parts were made.
            BaseGroup group = new BaseGroup();
            group.DataKind = BaseDef.GRP_CORNER_BOWWINDOW;
            group.GroupName = "出窓:" + "コーナー出窓";
            switch (aspectLshape) {  // 建具右勝ち
              case -1:
                // The outer L-shape body takes the configured fill colour.
                BaseArea rect1A = MakeLshapeRect(db, pos.X, pos.Y, width, depth, yPosMargin, thicknessMargin, aspectLshape, aspectBulge);
                // SetElementProperty must run before the DataKind and DispLevel overrides below,
                // because it resets both.
                SetElementProperty(rect1A, orielFillColor);
                db.AddElement(rect1A);
                group.primList.Add(rect1A);
                switch (aspectBulge) {
                  case -1:
                    // The glass outline is an inner L shape offset toward the outer face. With
                    // yPosMargin 160 and glass thickness 20, it starts 140 from the base line and
                    // each leg is shortened by 140. Its own half-depth is the glass thickness.
                    BaseArea rect2A = MakeLshapeRect(db, pos.X, pos.Y + yPosMargin - orielGlassThickness,
                      width - yPosMargin + orielGlassThickness, depth - yPosMargin + orielGlassThickness, orielGlassThickness, 0, aspectLshape, aspectBulge);
                    SetElementProperty(rect2A, new int[] { 0xff, 0xff, 0xff });
                    db.AddElement(rect2A);
                    group.primList.Add(rect2A);
                    // This frame strip, orielEdgeThickness wide, caps the start end. It runs from
                    // the wall centre side to the outer face.
                    var rect3A = MakeMinMaxRect(db, pos.X, pos.Y - thicknessMargin,
                        pos.X + orielEdgeThickness, pos.Y + yPosMargin);
                    SetElementProperty(rect3A, new ColorConvert().Colorref2RGB(0));
                    // It is marked as a rubber-band area and raised one display level above the
                    // body, so it draws on top.
                    rect3A.DataKind = (int)Const.DataKind.RubArea;
                    rect3A.DispLevel = rect3A.DispLevel + 1;
                    db.AddElement(rect3A);
                    group.primList.Add(rect3A);
                    // The second frame strip caps the far end of the depth leg.
                    var rect4A = MakeMinMaxRect(db, pos.X + width - yPosMargin, pos.Y + depth - orielEdgeThickness,
                        pos.X + width + thicknessMargin, pos.Y + depth);
                    SetElementProperty(rect4A, new ColorConvert().Colorref2RGB(0));
                    rect4A.DataKind = (int)Const.DataKind.RubArea;
                    rect4A.DispLevel = rect4A.DispLevel + 1;
                    db.AddElement(rect4A);
                    group.primList.Add(rect4A);
                    break;
                  case 1:
                    BaseArea rect2B = MakeLshapeRect(db, pos.X, pos.Y - yPosMargin + orielGlassThickness,
                      width + yPosMargin - orielGlassThickness, depth + yPosMargin - orielGlassThickness, orielGlassThickness, 0, aspectLshape, aspectBulge);
                    SetElementProperty(rect2B, new int[] { 0xff, 0xff, 0xff });
                    db.AddElement(rect2B);
                    group.primList.Add(rect2B);
                    var rect3B = MakeMinMaxRect(db, pos.X, pos.Y + thicknessMargin,
                        pos.X + orielEdgeThickness, pos.Y - yPosMargin);
                    SetElementProperty(rect3B, new ColorConvert().Colorref2RGB(0));
                    rect3B.DataKind = (int)Const.DataKind.RubArea;
                    rect3B.DispLevel = rect3B.DispLevel + 1;
                    db.AddElement(rect3B);
                    group.primList.Add(rect3B);
                    var rect4B = MakeMinMaxRect(db, pos.X + width - thicknessMargin, pos.Y + depth - orielEdgeThickness,
                        pos.X + width + yPosMargin, pos.Y + depth);
                    SetElementProperty(rect4B, new ColorConvert().Colorref2RGB(0));
                    rect4B.DataKind = (int)Const.DataKind.RubArea;
                    rect4B.DispLevel = rect4B.DispLevel + 1;
                    db.AddElement(rect4B);
                    group.primList.Add(rect4B);
                    break;
                }
                break;
              case 1:
                // This mirrors the -1 side with the bulge sign flipped. The edge strips are placed
                // at negative depth, so the depth leg runs toward -Y.
                BaseArea rect1B = MakeLshapeRect(db, pos.X, pos.Y, width, depth, yPosMargin, thicknessMargin, aspectLshape, aspectBulge * -1);
                SetElementProperty(rect1B, orielFillColor);
                db.AddElement(rect1B);
                group.primList.Add(rect1B);
                switch (aspectBulge) {
                  case -1:
                    BaseArea rect2C = MakeLshapeRect(db, pos.X, pos.Y + yPosMargin - orielGlassThickness,
                      width + yPosMargin - orielGlassThickness, depth + yPosMargin - orielGlassThickness, orielGlassThickness, 0, aspectLshape, aspectBulge * -1);
                    SetElementProperty(rect2C, new int[] { 0xff, 0xff, 0xff });
                    db.AddElement(rect2C);
                    group.primList.Add(rect2C);
                    var rect3C = MakeMinMaxRect(db, pos.X, pos.Y - thicknessMargin,
                        pos.X + orielEdgeThickness, pos.Y + yPosMargin);
                    SetElementProperty(rect3C, new ColorConvert().Colorref2RGB(0));
                    rect3C.DataKind = (int)Const.DataKind.RubArea;
                    rect3C.DispLevel = rect3C.DispLevel + 1;
                    db.AddElement(rect3C);
                    group.primList.Add(rect3C);
                    var rect4C = MakeMinMaxRect(db, pos.X + width - thicknessMargin, pos.Y - depth,
                        pos.X + width + yPosMargin, pos.Y - depth + orielEdgeThickness);
                    SetElementProperty(rect4C, new ColorConvert().Colorref2RGB(0));
                    rect4C.DataKind = (int)Const.DataKind.RubArea;
                    rect4C.DispLevel = rect4C.DispLevel + 1;
                    db.AddElement(rect4C);
                    group.primList.Add(rect4C);
                    break;
                  case 1:
                    BaseArea rect2D = MakeLshapeRect(db, pos.X, pos.Y - yPosMargin + orielGlassThickness,
                      width - yPosMargin + orielGlassThickness, depth - yPosMargin + orielGlassThickness, orielGlassThickness, 0, aspectLshape, aspectBulge * -1);
                    SetElementProperty(rect2D, new int[] { 0xff, 0xff, 0xff });
                    db.AddElement(rect2D);
                    group.primList.Add(rect2D);
                    var rect3D = MakeMinMaxRect(db, pos.X, pos.Y - yPosMargin,
                        pos.X + orielEdgeThickness, pos.Y + thicknessMargin);
                    SetElementProperty(rect3D, new ColorConvert().Colorref2RGB(0));
                    rect3D.DataKind = (int)Const.DataKind.RubArea;
                    rect3D.DispLevel = rect3D.DispLevel + 1;
                    db.AddElement(rect3D);
                    group.primList.Add(rect3D);
                    var rect4D = MakeMinMaxRect(db, pos.X + width - yPosMargin, pos.Y - depth,
                        pos.X + width + thicknessMargin, pos.Y - depth + orielEdgeThickness);
                    SetElementProperty(rect4D, new ColorConvert().Colorref2RGB(0));
                    rect4D.DataKind = (int)Const.DataKind.RubArea;
                    rect4D.DispLevel = rect4D.DispLevel + 1;
                    db.AddElement(rect4D);
                    group.primList.Add(rect4D);
                    break;
                }
                break;
            }
            // If aspectLshape is neither -1 nor 1, the group is added with no parts.
            db.AddDB(group);
          }
        }
      }
      this.SetElementParam(db);
    }

    /// <summary>
    /// Applies the shared style for corner oriel parts: fill on, the given fill colour, line type
    /// and colour 0, and the configured display level. The width assigned last is the one that
    /// stays.
    /// </summary>
    private void SetElementProperty(BaseArea elem, int[] value) {
      elem.FillFlag = 1;
      elem.FillColor = value;
      elem.LineType = 0;
      elem.LineColor = 0;
      elem.LineWidth = PaletteManager.MainPalette_LineBold;
      elem.LineWidth = 1;
      // Every part is tagged with the corner-oriel kind. Callers override this for the frame
      // strips.
      elem.DataKind = BaseDef.EL_CORNER_BOWWINDOW;
      elem.DispLevel = orielDispLevel;
    }

    /// <summary>
    /// Subtracts the multiple of 90 that lies closest from below, which the +89.9 gives. An angle
    /// of 90 leaves 0 and is accepted. An angle of 45 leaves 45 − 90 = −45 and is rejected. An
    /// angle of 89.95 leaves −0.05, and 0.05 leaves 0.05. Both of those residues are then compared
    /// with 0 at 0.1.
    /// </summary>
    private bool CheckVerticalOrHorizontal(double angle) {
      double subAngle = angle - 90 * (int)((angle + 89.9) / 90);
      if (Coord.CompareValue(0, subAngle, 0.1) == 0) {
        return true;
      }
      return false;
    }

    /// <summary>
    /// 作図パラメータ時ファイルからパラメータを取り出します。
    /// </summary>
    private void SetDrawingParameter() {
      // Reads each value from the drawing-parameter section of the XML configuration. The
      // fallbacks are the same as the field initialisers, so a missing entry keeps the previous
      // behaviour.
      this.orielWindowThickness = (double)XmlInstance.XmlConfig.GetDatumDecimal(
                "作図パラメータ", "出窓壁からの出", 100);
      this.orielGlassThickness = (double)XmlInstance.XmlConfig.GetDatumDecimal(
                "作図パラメータ", "出窓ガラス厚", 20);
      this.orielEdgeThickness = (double)XmlInstance.XmlConfig.GetDatumDecimal(
                "作図パラメータ", "出窓額縁厚", 40);
      this.orielDispLevel = (int)XmlInstance.XmlConfig.GetDatumDecimal(
                "作図パラメータ", "出窓表示レベル", 1);
      // The fill colour is stored as a single integer colour value and converted into the
      // three-element array that SetElementProperty expects.
      this.orielFillColor = new ColorConvert().Colorref2RGB((int)XmlInstance.XmlConfig.GetDatumDecimal(
                "作図パラメータ", "出窓塗り色", 12047346));
    }

    #endregion
  }
}
