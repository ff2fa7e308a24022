/*
 * Represents one text element on the drawing as a box of corners in StrPosList, plus font,
 * orientation, kind code, 1-9 alignment and the text itself; SetCoordPara keeps AnglePosX/Y and
 * CenterX/Y in step with corner 0. Every SetPara* and ChangeDirect* method follows one order: take
 * or measure the size, build corners from the anchor, reduce them to their bounds with CorectArea,
 * turn them -90 degrees for vertical text with CheckVertical, then rotate. Fixed-kind text, as
 * judged by IsKindInfoFree from KindInfo, is remeasured from its font on Load and Disp, and after
 * a drag it is rebuilt at its old size; free text keeps the size it is given or dragged to.
 * SaveDetail and Load exchange a detail line and an escaped text line, using ChangeEscapeSequence
 * and ReverseEscapeSequence. Disp and DragDisp add a named text box or dashed rectangle to the
 * panel from GetInkP, and UnDisp removes either one by that name.
 */
using Briveto.Lib.CustomContorl;
using Briveto.Lib.XmlProfile;
using Briveto.Madori.Common;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Briveto.Madori.DB
{
    /// <summary>
    /// 文字要素基本クラス
    /// </summary>
    public class BaseString : BaseElement
    {
        /// <summary>
        /// 基準座標要素X
        /// </summary>
        public double AnglePosX { get; set; }
        /// <summary>
        /// 基準座標要素Y
        /// </summary>
        public double AnglePosY { get; set; }
        /// <summary>
        /// 中心座標要素X
        /// </summary>
        public double CenterX { get; set; }
        /// <summary>
        /// 中心座標要素Y
        /// </summary>
        public double CenterY { get; set; }
        /// <summary>
        /// 幅要素
        /// </summary>
        public double Width { get; set; }
        /// <summary>
        /// 高さ要素
        /// </summary>
        public double Height { get; set; }
        /// <summary>
        /// 回転角度要素
        /// </summary>
        public double Angle { get; set; }
        /// <summary>
        /// フォント名
        /// </summary>
        public string FontName { get; set; }
        /// <summary>
        /// フォントサイズ
        /// </summary>
        public double FontSize { get; set; }
        /// <summary>
        /// 背景透過
        /// </summary>
        public int BackTransPerent { get; set; }
        /// <summary>
        /// 背景塗りつぶし要素
        /// </summary>
        public int BackFillColor { get; set; }
        /// <summary>
        /// 文字種別
        /// </summary>
        public int KindInfo { get; set; }
        /// <summary>
        /// 配置縦横
        /// </summary>
        public int DirectInfo { get; set; }
        /// <summary>
        /// 文字位置情報リスト
        /// </summary>
        public List<BasePoint> StrPosList = new List<BasePoint>();
        /// <summary>
        /// 改行（文字列）
        /// </summary>
        public int MultiLine { get; set; }

        /// <summary>
        /// 文字列
        /// </summary>
        public string Str { get; set; }

        /// <summary>
        /// Alignment on the 1-9 grid. The default 5 centres the text both ways.
        /// </summary>
        private int TextAlignmentPoint_ = 5;

        /// <summary>
        /// 文字クラスコンストラクタ
        /// </summary>
        public BaseString()
            : base()
        {
            // Identity and defaults shared by every text element. DataKind 3 is the same value
            // that SetParaString and SetParaFreeString write; SetParaFixString later replaces it
            // with EL_SSTRING.
            ElemID = BaseDef.FIG_STRING;
            DataKind = 3;
            ElemName = "STRING";
            DispName = "";
            DispLevel = 10;
            // A stored 0 is what Disp turns into the control's transparent-background setting, so
            // new text starts with that setting.
            BackTransPerent = 0;
            // The fill defaults to white.
            BackFillColor = new ColorConvert().Brush2ColorRef(Colors.White.ToString());
            DisplayName = "文字";
        }

        /// <summary>
        /// 文字要素を長方形の対角座標から設定します
        /// </summary>
        /// <param name="pos">開始点</param>
        /// <param name="width">幅</param>
        /// <param name="height">高さ</param>
        public void SetPara(BasePoint pos, double width, double height)
        {
            // Only the size goes through Coord.ConvToUnitLength. The position is copied into a
            // DispPoint unchanged, so this overload differs from the DispPoint one only in that
            // size conversion.
            width = Coord.ConvToUnitLength(width);
            height = Coord.ConvToUnitLength(height);
            this.SetPara(new DispPoint(pos.X, pos.Y), width, height);
        }
        /// <summary>
        /// Stores the anchor and size only. StrPosList, CenterX/Y and RotateAngle are left as they
        /// are, so the corners still describe the old box until something rebuilds them, such as
        /// ChangeDirectFixString or ChangeDirectFreeString.
        /// </summary>
        public void SetPara(DispPoint pos, double width, double height)
        {
            AnglePosX = pos.X;
            AnglePosY = pos.Y;
            Width = width;
            Height = height;
        }

        /// <summary>
        /// 固定文字列の種別を変更します
        /// </summary>
        public void ChangeParaFixString(bool directCange = false)
        {
            // False remeasures and re-lays the text in its current orientation without flipping
            // it. True swaps between horizontal and vertical first.
            this.ChangeDirectFixString(directCange);
        }

        /// <summary>
        /// 固定文字列の種別を変更します
        /// </summary>
        /// <param name="directInfo">設定する種別</param>
        public void ChangeParaFixString(int directInfo)
        {
            // A flip is requested only when the wanted orientation differs from the current one.
            // Example: with DirectInfo 0, passing 1 flips to vertical, and passing 0 only
            // refreshes. Because the flip toggles, any other value also flips: passing 2 while
            // DirectInfo is 0 still ends at 1.
            bool directCange = false;

            if (this.DirectInfo != directInfo)
            {
                directCange = true;
            }

            this.ChangeDirectFixString(directCange);
        }

        /// <summary>
        /// 固定文字列の種別変更を行う
        /// </summary>
        /// <param name="directCange">種別変更（未指定または、true：変更、false：再変更）</param>
        public void ChangeDirectFixString(bool directCange = true)
        {
            // The centre of the old bounds is captured before anything changes. The final Move
            // brings the rebuilt box's centre back to this point, so the text stays centred across
            // a flip or a remeasure.
            var r = this.GetRectArea();
            // いったん中心座標を記録しておく
            double oldCx = (r.point1.X + r.point2.X) / 2;
            double oldCy = (r.point1.Y + r.point2.Y) / 2;

            // The toggle maps 0 to 1 and every other value to 0, so a DirectInfo of 2 flips to 0.
            if (directCange == true)
            {
                // 種別を入れ替え
                this.DirectInfo = (this.DirectInfo == 0) ? 1 : 0;
            }

            // 文字のサイズを再計算
            double tmpW = 0;
            double tmpH = 0;
            this.CalcSize(this.DirectInfo, ref tmpW, ref tmpH); // 再測定
            // CalcSize reads the signs of the old Width and Height before these lines overwrite
            // them, so a mirrored (negative) extent survives the remeasure.
            this.Width = tmpW;   // 幅を更新
            this.Height = tmpH;  // 高さを更新

            // 幅、高さで文字列基本点を更新
            this.StrPosList.Clear();
            // Corners run from the anchor: anchor, anchor plus height, anchor plus width and
            // height, anchor plus width. Example: anchor (100,200), Width 50 and Height 20 give
            // (100,200), (100,220), (150,220), (150,200).
            this.StrPosList.Add(new BasePoint(this.AnglePosX, this.AnglePosY));
            this.StrPosList.Add(new BasePoint(this.AnglePosX, this.AnglePosY + this.Height));
            this.StrPosList.Add(new BasePoint(this.AnglePosX + this.Width, this.AnglePosY + this.Height));
            this.StrPosList.Add(new BasePoint(this.AnglePosX + this.Width, this.AnglePosY));

            // 4点になっているかを確認
            this.CorectArea();

            // ここでまずはバーティカルの確認を行う
            this.StrPosList = this.CheckVertical(this.StrPosList);

            // 中心移動を行う
            double cx, cy;
            double tmpAng = this.RotateAngle;
            // Rotate adds its angle to RotateAngle. Zeroing it first makes reapplying tmpAng
            // restore the same angle instead of doubling it.
            this.RotateAngle = 0;   // 回転計算が壊れないように一回回転をキャンセル

            // Angle Pointで原点回転しておく
            DispPoint p = new DispPoint();
            // The stored angle is put back by turning the fresh, unrotated corners about the
            // anchor. That shifts the box's centre, and the Move at the end cancels the shift.
            p.X = this.AnglePosX; p.Y = this.AnglePosY;
            this.Rotate(p, tmpAng);

            // 中心座標を定義、この時点の点
            r = this.GetRectArea();
            // GetRectArea gives axis-aligned bounds. A rotated rectangle's bounding box shares the
            // rectangle's centre, so this is the true box centre even after the rotation above.
            cx = (r.point1.X + r.point2.X) / 2;
            cy = (r.point1.Y + r.point2.Y) / 2;

            // 中心に移動を行う
            this.Move(new BasePoint(cx, cy), new BasePoint(oldCx, oldCy));
        }

        /// <summary>
        /// 自由文字列の種別を変更する
        /// </summary>
        public void ChangeParaFreeString(bool directCange = false)
        {
            this.ChangeDirectFreeString(directCange);
        }

        /// <summary>
        /// 自由文字列の種別を変更する
        /// </summary>
        /// <param name="directInfo">設定する種別</param>
        public void ChangeParaFreeString(int directInfo)
        {
            bool directCange = false;

            if (this.DirectInfo != directInfo)
            {
                directCange = true;
            }

            this.ChangeDirectFreeString(directCange);
        }

        /// <summary>
        /// 自由文字列の種別変更を行う
        /// </summary>
        /// <param name="directCange">種別変更（未指定または、true：変更、false：再変更）</param>
        public void ChangeDirectFreeString(bool directCange = true)
        {
            // Unlike the fixed version, the size is not remeasured. The stored Width and Height
            // are reused, so free text keeps the box it was given, and only its orientation and
            // position change.
            var r = this.GetRectArea();

            // いったん中心座標を記録しておく
            double oldCx = (r.point1.X + r.point2.X) / 2;
            double oldCy = (r.point1.Y + r.point2.Y) / 2;

            // The same toggle as the fixed version: 0 becomes 1, and anything else becomes 0.
            if (directCange == true)
            {
                // 種別を入れ替え
                this.DirectInfo = (this.DirectInfo == 0) ? 1 : 0;
            }

            #region //縦書き横書きの点位置出力

            // 幅、高さで文字列基本点を更新
            this.StrPosList.Clear();
            // Corners are rebuilt from the anchor with the current size. Example: anchor (0,0),
            // Width 80 and Height 30 give (0,0), (0,30), (80,30), (80,0) before the vertical turn
            // and rotation.
            this.StrPosList.Add(new BasePoint(this.AnglePosX, this.AnglePosY));
            this.StrPosList.Add(new BasePoint(this.AnglePosX, this.AnglePosY + this.Height));
            this.StrPosList.Add(new BasePoint(this.AnglePosX + this.Width, this.AnglePosY + this.Height));
            this.StrPosList.Add(new BasePoint(this.AnglePosX + this.Width, this.AnglePosY));

            // 4点になっているかを確認
            this.CorectArea();

            // ここでまずはバーティカルの確認を行う
            this.StrPosList = this.CheckVertical(this.StrPosList);

            #endregion

            // 中心移動を行う
            double cx, cy;
            double tmpAng = this.RotateAngle;
            this.RotateAngle = 0;   // 回転計算が壊れないように一回回転をキャンセル

            // Angle Pointで原点回転しておく
            DispPoint p = new DispPoint();
            // The rotation pivots on the anchor point. The centre computed next is therefore off
            // the old centre by the amount the pivot moved the box, and the final Move removes
            // that offset.
            p.X = this.AnglePosX; p.Y = this.AnglePosY;
            this.Rotate(p, tmpAng);

            // 中心座標を定義、この時点の点
            r = this.GetRectArea();
            // This is the centre of the bounds of the rotated corners, which is the box centre for
            // the same reason as in the fixed version.
            cx = (r.point1.X + r.point2.X) / 2;
            cy = (r.point1.Y + r.point2.Y) / 2;

            // 中心に移動を行う
            this.Move(new BasePoint(cx, cy), new BasePoint(oldCx, oldCy));
        }

        /// <summary>
        /// 文字要素を設定します
        /// </summary>
        /// <param name="pos">基準座標</param>
        /// <param name="stringData">文字列</param>
        /// <param name="fontName">フォント名</param>
        /// <param name="fontSize">フォントサイズ（ポイント指定 0.5刻み）</param>
        /// <param name="transparent">背景</param>
        /// <param name="kindInfo">文字種別</param>
        /// <param name="color">色</param>
        /// <param name="direct">配置縦横情報 0;横 1:縦</param>
        /// <param name="angle">角度</param>
        public void SetParaString(DispPoint pos, string stringData, string fontName, double fontSize, int transparent, int kindInfo, int color, int direct, double angle)
        {
            // 与えられたパラメータで初期化
            AnglePosX = pos.X;
            AnglePosY = pos.Y;
            Str = stringData;
            FontName = fontName;
            FontSize = fontSize;
            BackTransPerent = transparent;
            // DataKind is set to 3 even when this is reached from SetParaFixString, which
            // overwrites it right after the call returns.
            DataKind = 3;
            KindInfo = kindInfo;
            // The colour argument is stored in LineColor, which Disp uses as the text colour.
            LineColor = color;
            DirectInfo = direct;

            // テキストボックスから文字寸法の確定を行い、初期化されたパラメータを更新
            double tmpW = 0;
            double tmpH = 0;
            // The size always comes from measuring Str with the given font, whatever KindInfo
            // says. The current Width and Height only supply signs, and a zero extent counts as
            // positive.
            this.CalcSize(this.DirectInfo, ref tmpW, ref tmpH);

            // 行程フォント確定の場合は、計算されたものに幅を適応する
            Width = tmpW; // 幅を更新
            Height = tmpH; // 高さを更新

            // 幅、高さで文字列基本点を更新
            this.StrPosList.Clear();
            this.StrPosList.Add(new BasePoint(this.AnglePosX, this.AnglePosY));
            this.StrPosList.Add(new BasePoint(this.AnglePosX, this.AnglePosY + this.Height));
            this.StrPosList.Add(new BasePoint(this.AnglePosX + this.Width, this.AnglePosY + this.Height));
            // The final Rotate turns the corners about pos and adds angle to the current
            // RotateAngle. This method does not reset RotateAngle first, unlike SetParaFreeString.
            this.StrPosList.Add(new BasePoint(this.AnglePosX + this.Width, this.AnglePosY));

            // 4点になっているかを確認
            this.CorectArea();

            // ここでまずはバーティカルの確認を行う
            StrPosList = this.CheckVertical(this.StrPosList);

            // 角度回転
            this.Rotate(pos, angle);
        }

        /// <summary>
        /// 行程フォント文字要素を設定します
        /// </summary>
        /// <param name="pos">基準座標</param>
        /// <param name="stringData">文字列</param>
        /// <param name="fontName">フォント名</param>
        /// <param name="fontSize">フォントサイズ（ポイント指定 0.5刻み）</param>
        /// <param name="transparent">背景</param>
        /// <param name="kindInfo">文字種別</param>
        /// <param name="color">色</param>
        /// <param name="direct">配置縦横情報 0;横 1:縦</param>
        /// <param name="angle">角度</param>
        public void SetParaFixString(DispPoint pos, string stringData, string fontName, double fontSize, int transparent, int kindInfo, int color, int direct, double angle)
        {
            // SetParaString does all the setup. Only DataKind differs afterwards. Within this
            // class, the fixed-or-free choice is made from KindInfo by IsKindInfoFree, not from
            // DataKind.
            SetParaString(pos, stringData, fontName, fontSize, transparent, kindInfo, color, direct, angle);
            DataKind = BaseDef.EL_SSTRING;
        }

        /// <summary>
        /// 自由文字列要素を設定します
        /// </summary>
        /// <param name="pos">基準座標</param>
        /// <param name="stringData">文字列</param>
        /// <param name="fontName">フォント名</param>
        /// <param name="fontSize">フォントサイズ（ポイント指定 0.5刻み）</param>
        /// <param name="transparent">背景</param>
        /// <param name="kindInfo">文字種別</param>
        /// <param name="color">色</param>
        /// <param name="direct">配置縦横情報 0;横 1:縦</param>
        /// <param name="angle">角度</param>
        /// <param name="width">幅</param>
        /// <param name="height">高さ</param>
        /// <param name="alignmentPoint">配置位置</param>
        public void SetParaFreeString(DispPoint pos, string stringData, string fontName, double fontSize, int transparent, int kindInfo, int color, int direct, double angle, double width, double height, int alignmentPoint)
        {
            // 与えられたパラメータで初期化
            AnglePosX = pos.X;
            AnglePosY = pos.Y;
            Str = stringData;
            FontName = fontName;
            FontSize = fontSize;
            BackTransPerent = transparent;
            DataKind = 3;
            KindInfo = kindInfo;
            LineColor = color;
            DirectInfo = direct;
            // RotateAngle is cleared so that the final Rotate leaves it equal to angle after
            // CorrectDegree, rather than adding angle to an older value.
            RotateAngle = 0;
            TextAlignmentPoint_ = alignmentPoint;

            // 引数で入力された幅、高さを初期化
            Width = Coord.ConvToUnitLength(width);
            Height = Coord.ConvToUnitLength(height);

            // 幅、高さで文字列基本点を更新
            StrPosList.Clear();
            // The corners are built from the anchor with the given size, then go through the same
            // bounds, vertical and rotation steps as the other setters.
            StrPosList.Add(new BasePoint(AnglePosX, AnglePosY));
            StrPosList.Add(new BasePoint(AnglePosX, AnglePosY + Height));
            StrPosList.Add(new BasePoint(AnglePosX + Width, AnglePosY + Height));
            StrPosList.Add(new BasePoint(AnglePosX + Width, AnglePosY));

            // 4点になっているかを確認
            CorectArea();

            // ここでまずはバーティカルの確認を行う
            StrPosList = CheckVertical(StrPosList);

            // 角度回転
            Rotate(pos, angle);
        }

        /// <summary>
        /// 複製品の作成
        /// </summary>
        /// <returns>複製データ</returns>
        public override BaseElement CreateCopy()
        {
            // The cast requires base.CreateCopy to return a BaseString; any other type throws
            // InvalidCastException. The lines below copy the text-specific state onto that object.
            BaseString retData = (BaseString)base.CreateCopy();

            retData.CenterX = CenterX;
            retData.CenterY = CenterY;
            retData.Width = Width;
            retData.Height = Height;
            retData.AnglePosX = AnglePosX;
            retData.AnglePosY = AnglePosY;
            retData.FontName = FontName;
            retData.FontSize = FontSize;
            retData.BackTransPerent = BackTransPerent;
            retData.BackFillColor = BackFillColor;
            retData.KindInfo = KindInfo;
            retData.DirectInfo = DirectInfo;
            retData.Str = Str;
            retData.MultiLine = MultiLine;
            // The private alignment is copied too, so the copy lays out its text on the same 1-9
            // grid position.
            retData.TextAlignmentPoint_ = TextAlignmentPoint_;

            // Corners are copied one by one, so the copy does not share point objects with the
            // original.
            retData.StrPosList.Clear();
            for (int i = 0; i < StrPosList.Count; i++)
            {
                retData.StrPosList.Add((BasePoint)StrPosList[i].CreateCopy());
            }

            return retData;
        }

        /// <summary>
        /// 要素のセットを行う
        /// </summary>
        /// <param name="srcElem">複製元</param>
        /// <param name="baseData">汎用情報設定フラグ（true：共通情報も設定 false：個別情報のみ設定）</param>
        public override void SetData(BaseElement srcElem, bool baseData = true)
        {
            // The corners are copied into this element's existing points, not into a new list.
            // StrPosList must therefore already hold at least as many entries as the source's
            // list.
            base.SetData(srcElem, baseData);

            // srcElem must be a BaseString. Any other element type throws InvalidCastException
            // here, after base.SetData has already run.
            BaseString srcStr = (BaseString)srcElem;
            CenterX = srcStr.CenterX;
            CenterY = srcStr.CenterY;
            Width = srcStr.Width;
            Height = srcStr.Height;
            AnglePosX = srcStr.AnglePosX;
            AnglePosY = srcStr.AnglePosY;
            FontName = srcStr.FontName;
            FontSize = srcStr.FontSize;
            BackTransPerent = srcStr.BackTransPerent;
            KindInfo = srcStr.KindInfo;
            DirectInfo = srcStr.DirectInfo;
            Str = srcStr.Str;
            TextAlignmentPoint_ = srcStr.TextAlignmentPoint_;

            //srcElementを各値設定
            for( int i = 0; i < srcStr.StrPosList.Count; i++)
            {
                // Each point is updated in place through BasePoint.SetData, so other holders of
                // these point objects see the new coordinates.
                StrPosList[i].SetData(srcStr.StrPosList[i], true);
            }

        }

        /// <summary>
        /// 属性をメッセージ化する
        /// </summary>
        /// <returns>文字列化全属性</returns>
        public override string GetAttrToString()
        {
            // Builds a readable dump: the base attributes first, then one line per text field,
            // then the X and Y of every corner in list order.
            string retData = "";

            // 基本情報を文字列化
            retData += base.GetAttrToString();

            // 個別情報を文字列化
            retData += "\n=====文字クラス=====";
            retData += "\n中心X = " + CenterX;
            retData += "\n中心Y = " + CenterY;
            retData += "\n幅 = " + Width;
            retData += "\n高さ = " + Height;
            retData += "\n左下座標X = " + AnglePosX;
            retData += "\n左下座標Y = " + AnglePosY;
            // The angle is shown in degrees, followed by its radian value in brackets. The radian
            // value is the form SaveDetail writes.
            retData += "\n角度 = " + RotateAngle + "(" + Coord.ConvToRadian(RotateAngle) + ")";
            retData += "\nフォント名 = " + FontName;
            retData += "\nフォントサイズ = " + FontSize;
            retData += "\n背景透明情報 = " + BackTransPerent;
            retData += "\n文字種別 = " + KindInfo;
            retData += "\n配置縦横情報 = " + DirectInfo;
            retData += "\n文字列 = " + Str;
            retData += "\n頂点数 = " + StrPosList.Count;
            retData += "\n配置位置 = " + TextAlignmentPoint_;

            for (int cnt = 0; cnt < StrPosList.Count; cnt++)
            {
                retData += "\n頂点[" + cnt + "].X = " + StrPosList[cnt].X;
                retData += "\n頂点[" + cnt + "].Y = " + StrPosList[cnt].Y;
            }

            return retData;
        }
        #region ファイルアクセス

        /// <summary>
        /// 要素情報詳細保存
        /// </summary>
        /// <param name="writer">書き込みライター</param>
        /// <returns>true/false（false=エラー）</returns>
        public override bool SaveDetail(System.IO.StreamWriter writer)
        {
            // Load counts the lines it receives from FileReadLine.GetReadLineSub and takes the
            // first two as detail and text. It depends on that reader not handing back this header
            // line.
            if ((new FileSave()).IsCommentWrite() == true)
            {
                // コメント出力
                writer.WriteLine("#   文字列:左下:X,Y,width,height,中心:X,Y,角度,フォント名,ポイント,背景透明情報,文字種別情報,配置縦横情報,2列情報,配置位置 次行=文字列");
            }

            // RotateAngle is held in degrees but stored in radians; Load converts it back with
            // ConvToDegree.
            double retAngle = Coord.ConvToRadian(RotateAngle);
            // 文字列要素詳細
            writer.WriteLine("{0:F0},{1:F0},{2:F0},{3:F0},{4:F0},{5:F0},{6:F6},{7},{8:F6},{9},{10},{11},{12},{13}",
                                             AnglePosX, AnglePosY, Width, Height, CenterX, CenterY, retAngle,
                                             FontName, FontSize, BackTransPerent, KindInfo, DirectInfo, MultiLine, TextAlignmentPoint_);

            // The detail line above writes positions, sizes and centre with F0, so fractions are
            // rounded on save (AnglePosX 100.6 is stored as 101), while the angle and FontSize
            // keep six decimals. The text follows on its own line in escaped form, with CR and LF
            // turned into backslashes so the text stays on one line.
            string tmpStr = ChangeEscapeSequence(Str);
            writer.WriteLine("{0}", tmpStr);
            return true;
        }
        /// <summary>
        /// 特定形式の要素ファイル読み込み
        /// </summary>
        /// <param name="reader">読み込みリーダー</param>
        /// <returns>読み込み結果</returns>
        public override bool Load(ref System.IO.StreamReader reader)
        {
            int cnt = 0;
            bool ret = true;

            try
            {
                string line;
                while ((line = (new FileReadLine()).GetReadLineSub(reader)) != null)
                {
                    cnt++;
                    // Fields are split on commas. The version checks below keep shorter lines from
                    // older files from being indexed past fields 12 and 13.
                    string[] ary = line.Split(',');

                    switch (cnt)
                    {
                        case 1: // 1行目
                            AnglePosX = double.Parse(ary[0]);
                            AnglePosY = double.Parse(ary[1]);
                            Width = double.Parse(ary[2]);
                            Height = double.Parse(ary[3]);
                            CenterX = double.Parse(ary[4]);
                            CenterY = double.Parse(ary[5]);
                            // The detail line stores radians, and RotateAngle is held in degrees.
                            RotateAngle = Coord.ConvToDegree(double.Parse(ary[6]));
                            FontName = ary[7];
                            FontSize = double.Parse(ary[8]);
                            BackTransPerent = int.Parse(ary[9]);
                            KindInfo = int.Parse(ary[10]);
                            DirectInfo = int.Parse(ary[11]);
                            // Trailing fields exist only in newer files of this type: the
                            // multi-line flag from version 100, and the alignment from version
                            // 202. Older files keep the defaults (MultiLine 0, alignment 5).
                            if (GetVersionType() == (int)DataVersionCode.LATEST_KJ)
                            {
                                if (GetVersion() >= 100)
                                {
                                    MultiLine = int.Parse(ary[12]);
                                }

                                if (GetVersion() >= 202)
                                {
                                    TextAlignmentPoint_ = int.Parse(ary[13]);
                                }

                            }

                            break;
                        case 2:     // 2行目
                            // The second line holds the escaped text. It is decoded after the
                            // loop, once the whole record has been read.
                            Str = ary[0];
                            if (GetVersionType() == (int)DataVersionCode.LATEST_KJ)
                            {
                                if (GetVersion() >= 100)
                                {
                                    // From version 100 on, a text line that contains an LF turns
                                    // MultiLine on. Nothing here turns it back off.
                                    if (Str.Contains("\n"))
                                        MultiLine = 1;
                                }
                            }
                            break;
                    }

                    // Only the two detail lines belong to this element. Reading stops here so that
                    // LoadAttribute gets the following lines.
                    if (cnt == 2)
                        break;
                }

                // Any parse failure in the detail lines makes Load return false. The steps below
                // still run on whatever fields were filled in.
                ret = LoadAttribute(ref reader);
            }
            catch
            {
                // A failure anywhere in the two detail lines or LoadAttribute only sets the result
                // to false. Execution continues with the font, text and corner steps below.
                ret = false;
            }

            // フォント名称が日本語の場合は英語表記に変更する
            string fontNameJP = new FontManager().IsUseFontNameJP(FontName);
            // FontName is replaced whenever FontManager.IsUseFontNameJP returns a different name;
            // otherwise it is left as read.
            if (FontName.CompareTo(fontNameJP) != 0)
            {
                FontName = fontNameJP;
            }

            // エスケープシーケンス逆変換処理
            try
            {
                // If decoding throws, the empty catch leaves Str in the escaped form read from the
                // file.
                string tmpStr = ReverseEscapeSequence(Str);
                Str = tmpStr;
            }
            catch
            {
            }

            // 固定文字の場合は、フォントサイズ、幅を、強制的に再計算し、セットしておく
            if (!IsKindInfoFree())
            {
                // Fixed text ignores the saved Width and Height and is remeasured from the font.
                // The saved values matter only through their signs, which CalcSize keeps.
                double tmpW = 0;
                double tmpH = 0;
                this.CalcSize(this.DirectInfo, ref tmpW, ref tmpH);
                Width = tmpW;   // 幅を更新
                Height = tmpH;  // 高さを更新

                // 文字種別が3桁未満の場合（誤った種別のファイルを救済）
                if(KindInfo.ToString().Length <3)
                {
                    // A KindInfo of one or two digits is replaced by the code that
                    // FixdFontManager.getKindInfo derives from the text. Example: 5 is rebuilt,
                    // while 30512 is kept as read.
                    KindInfo = new FixdFontManager().getKindInfo(Str);
                }
            }

            // 読み込んだときは、いったん座標を保持
            StrPosList.Add(new BasePoint(AnglePosX, AnglePosY));
            // The corners are appended, not rebuilt, so StrPosList is expected to be empty on
            // entry. CorectArea below reduces whatever the list then holds to the four corners of
            // its bounds.
            StrPosList.Add(new BasePoint(AnglePosX, AnglePosY + Height));
            StrPosList.Add(new BasePoint(AnglePosX + Width, AnglePosY + Height));
            StrPosList.Add(new BasePoint(AnglePosX + Width, AnglePosY));

            // 4点になっているかを確認
            CorectArea();

            // ここでまずはバーティカルの確認を行う
            StrPosList = CheckVertical(StrPosList);

            // 読み込んだときは角度は反映せず、角度を保持
            double tmpAngle = RotateAngle;
            RotateAngle = 0;

            // The saved angle is applied by turning the unrotated corners about the anchor.
            // RotateAngle was zeroed just before this, so Rotate sets it to the saved value
            // instead of doubling it.
            DispPoint p = new DispPoint();
            p.X = AnglePosX; p.Y = AnglePosY;
            Rotate(p, tmpAngle);

            return ret;

        }

        /// <summary>
        /// デバックモード等で、要素内容をテキストファイルに出力
        /// </summary>
        /// <returns>文字列化詳細データ</returns>
        public override string SaveLogTraceData()
        {
            // Uses the same field order as the saved detail line, followed by the escaped text as
            // field 14. LoadLogTraceData reads fields 0-14 in this order.
            return string.Format("{0}/ELEM:{1:F0},{2:F0},{3:F0},{4:F0},{5:F0},{6:F0},{7:F6},{8},{9},{10},{11},{12},{13},{14},{15}",
                base.SaveLogTraceData(), AnglePosX, AnglePosY, Width, Height, CenterX, CenterY, Coord.ConvToRadian(RotateAngle),
                FontName, FontSize, BackTransPerent, KindInfo, DirectInfo, MultiLine, TextAlignmentPoint_, ChangeEscapeSequence(Str));
        }
        /// <summary>
        /// テキストファイルから、要素内容をロードする
        /// </summary>
        /// <param name="aryList">トレース情報</param>
        public override void LoadLogTraceData(string[] aryList)
        {
            // Coordinates, sizes and FontSize are parsed as integers. This matches the F0
            // formatting of the coordinates and sizes in SaveLogTraceData.
            AnglePosX = int.Parse(aryList[0]);
            // aryList needs at least 15 fields. Fewer fields throw IndexOutOfRangeException, and a
            // fractional value in fields 0 to 5 throws FormatException, because those fields go
            // through int.Parse.
            AnglePosY = int.Parse(aryList[1]);
            Width = int.Parse(aryList[2]);
            Height = int.Parse(aryList[3]);
            CenterX = int.Parse(aryList[4]);
            CenterY = int.Parse(aryList[5]);
            // Field 6 is the radian angle written by SaveLogTraceData, turned back into degrees.
            RotateAngle = Coord.ConvToDegree(double.Parse(aryList[6]));
            FontName = aryList[7];
            FontSize = double.Parse(aryList[8]);
            BackTransPerent = int.Parse(aryList[9]);
            KindInfo = int.Parse(aryList[10]);
            DirectInfo = int.Parse(aryList[11]);
            MultiLine = int.Parse(aryList[12]);
            TextAlignmentPoint_  = int.Parse(aryList[13]);
            // Str keeps the escaped form from the trace, because ReverseEscapeSequence is not
            // called here. StrPosList is not rebuilt either, so the corners still describe the
            // previous state.
            Str = aryList[14];
        }
        #endregion

        #region // 文字サイズ計測
        /// <summary>
        /// Measures Str with the current font. When directInfo is VERTICAL, the measured width and
        /// height are swapped. The signs of the current Width and Height are kept, so a mirrored
        /// (negative) extent stays negative after remeasuring. A zero extent counts as positive.
        /// </summary>
        public void CalcSize(int directInfo, ref double width, ref double height, double scale = 1)
        {
            // A fresh TextBoxEx serves only as a measuring tool. It is never added to the display
            // here.
            TextBoxEx tmpTextBox = new TextBoxEx();	//CustomContorlプロジェクトの生成
            FontManager fontMngObj = new FontManager();
            // FontName is mapped to its English name with GetFontNameJPToEN before measuring, and
            // the measurement uses that mapped name.
            string fontNameEn = fontMngObj.GetFontNameJPToEN(FontName);
            // The measuring box is oriented by the DirectInfo field, while the swap below follows
            // the directInfo argument; all callers in this class pass DirectInfo. The scale goes
            // in inverted (1 / scale), and ConvToUnitLength receives it again below.
            tmpTextBox.GetTextSizeWh(Str, fontNameEn, (double)FontSize, DirectInfo, MultiLine, 1 / scale, ref width, ref height);

            double signW, signH;
            // Sign factors from the current size. Example: Width -40 gives signW -1, so a measured
            // 40 units becomes -40; Width 0 gives +1.
            if (Width == 0)
                signW = 1;
            else
                signW = Math.Sign(Width);

            if (Height == 0)
                signH = 1;
            else
                signH = Math.Sign(Height);

            // Vertical text swaps the axes. Example: a measurement of 120 wide and 30 high gives a
            // width converted from 30 and a height converted from 120, each through
            // ConvToUnitLength with the same scale.
            if (directInfo == (int)AppConst.DRAW_TYPE.VERTICAL)
            {
                // 縦書きのときは、幅:高さを逆転して返す
                double uh = width;
                // The measured width is held in uh, because width is overwritten before the height
                // is computed.
                width = (Coord.ConvToUnitLength(height, scale)) * signW;
                height = (Coord.ConvToUnitLength(uh, scale)) * signH;
            }
            else
            {
                width = (Coord.ConvToUnitLength(width, scale)) * signW;
                height = (Coord.ConvToUnitLength(height, scale)) * signH;
            }

        }


        #region ★★★★★ エスケープシーケンス逆変換処理★★★★★

        /// <summary>
        /// Replaces the corners with their axis-aligned bounding box, in the order (minX,minY),
        /// (minX,maxY), (maxX,maxY), (maxX,minY), and resets Width and Height to its extent.
        /// Example: corners spanning x 10..40 and y 5..25 give Width 30 and Height 20.
        /// </summary>
        public void CorectArea()
        {
            // The search starts from the extreme double values, so the first corner sets all four
            // bounds. On an empty list, Width and Height both end up as negative infinity.
            double rMaxDx = Double.MaxValue; // 最小X（左）
            double rMaxDy = Double.MaxValue; // 最小Y（下）
            double lMaxDx = Double.MinValue; // 最大X（右）
            double lMaxDy = Double.MinValue; // 最大Y（上）
            for (int i = 0; i < StrPosList.Count; i++)
            {
                if (rMaxDx > StrPosList[i].X)
                {
                    rMaxDx = StrPosList[i].X;
                }
                if (rMaxDy > StrPosList[i].Y)
                {
                    rMaxDy = StrPosList[i].Y;
                }
                if (lMaxDx < StrPosList[i].X)
                {
                    lMaxDx = StrPosList[i].X;
                }
                if (lMaxDy < StrPosList[i].Y)
                {
                    lMaxDy = StrPosList[i].Y;
                }
            }
            // Any sign in Width and Height is lost here: both become non-negative extents of the
            // bounds, and corner 0 becomes the minimum X and minimum Y point.
            StrPosList.Clear();
            StrPosList.Add(new BasePoint(rMaxDx, rMaxDy));  // 左上
            StrPosList.Add(new BasePoint(rMaxDx, lMaxDy));  // 左下
            StrPosList.Add(new BasePoint(lMaxDx, lMaxDy));  // 右下
            StrPosList.Add(new BasePoint(lMaxDx, rMaxDy));  // 右下
            Width = lMaxDx - rMaxDx;
            Height = lMaxDy - rMaxDy;
        }

        /// <summary>
        /// 空文字燃焼処理
        /// </summary>
        /// <param name="str">空文字燃焼処理前文字列</param>
        /// <returns>空文字燃焼処理後文字列</returns>
        private string FoldString(string str, int lc)
        {

            // The string is split into one-character strings so that each position can be compared
            // and replaced in place without changing the length.
            System.Array ary = str.ToCharArray().ToArray();
            string[] tmpAry = new string[ary.Length];

            // 文字配列の作成
            for (int cnt = 0; cnt < ary.Length; cnt++)
            {
                // In the loop below, a half-width "|" that is not followed by another "|" becomes
                // a backslash. For a "||" pair, the second pipe is skipped, so the pair stays as
                // it is. A pipe in the last position is left unchanged. Example: "a|b" becomes
                // "a\b", "a||b" stays "a||b", and "ab|" stays "ab|".
                tmpAry[cnt] = ary.GetValue(cnt).ToString();
            }

            // ２つ並びもある。（\\\\→\\→\）
            for (int i = 0; i < tmpAry.Length; i++)
            {
                // 半角文字で「|」で 次も「|」ではなかったら
                if (new BaseMath().isHankaku(tmpAry[i]) == true && tmpAry[i].CompareTo("|") == 0)
                {
                    // 最終文字ではない、かつ次の文字が|ではない
                    if (i < tmpAry.Length - 1 && tmpAry[i + 1].CompareTo("|") != 0)
                    {
                        // エスケープシーケンスを変換する
                        tmpAry[i] = "\\";
                    }
                    else if (i < tmpAry.Length - 1)
                    {
                        // 「||」の組は2文字目を飛ばす
                        i++;
                    }
                }
            }

            // Each replacement swaps one character for one, so joining the array gives a string of
            // the original length.
            string strOut = "";
            for (int cnt = 0; cnt < ary.Length; cnt++)
            {
                strOut += tmpAry[cnt];
            }

            return strOut;
        }

        /// <summary>
        /// エスケープシーケンス逆変換処理（制御文字から特殊文字に変換）
        /// </summary>
        /// <param name="str">逆変換前文字列</param>
        /// <returns>円逆変換文字列</returns>
        public string ReverseEscapeSequence(string str)
        {
            #region ★★★★★ エスケープシーケンスの変更(制御文字→エスケープシーケンス)
            // ６．文字列の改行等の文字（制御文字）が含まれている場合は） 
            // 特殊文字はCR:"|",LF:"\\"       受付文字は ""

            int tmpLen;
            // lc comes from BaseMath.MfStringWH on the raw text and sets how many parts the loop
            // below fetches with MfStringGet. Those parts are fetched from the folded string, not
            // the raw one.
            int lc = new BaseMath().MfStringWH(str, out tmpLen);

            // エスケープシーケンスを元に戻す処理
            string foldStr = this.FoldString(str, lc);

            // 最終エスケープ文字列
            int t = 0;
            // The parts are joined with a CR between each pair. Example: parts "ab" and "cd" give
            // "ab", CR, "cd". When lc is 0 the result is empty.
            string resultStr = "";
            for (; t < lc; t++)
            {
                // 連結してゆく
                resultStr += new BaseMath().MfStringGet(foldStr, t);

                // 最終行でなければ
                if (t + 1 < lc)
                {
                    // Only a CR is inserted between parts and none after the last one. The
                    // displayed and stored text therefore uses bare CR as the line separator.
                    resultStr += "\r";	//表示用はCRで返す→M3のフォーマットに合わせてCRLF付けていたがフルを見た限りCR
                }
            }

            System.Array ary = resultStr.ToCharArray().ToArray();
            // One extra slot holds an empty terminator, so the look-ahead at retStr[t + 1] stays
            // in range on the last character.
            string[] retStr = new string[ary.Length + 1];

            // 文字配列の作成
            for (t = 0; t < ary.Length; t++)
            {
                // Each character becomes its own string. The slot after the last character stays
                // empty, so the pair test can look one step ahead.
                retStr[t] = ary.GetValue(t).ToString();
            }

            // 文字列の最後は終端文字列
            retStr[retStr.Length - 1] = "";

            string ret = "";
            for (t = 0; t < ary.Length; t++)
            {
                ret += retStr[t];
                // A backslash pair emits one backslash and skips its partner. Example: "a\\b"
                // gives "a\b", and "\\\\" gives "\\".
                if (retStr[t].CompareTo("\\") == 0 && retStr[t + 1].CompareTo("\\") == 0)
                {
                    // エスケープされた\を見つけたら、飛ばさなければならない
                    t++;
                }
            }

            return ret;
            #endregion
        }

        /// <summary>
        /// エスケープシーケンス変換処理（特殊文字から制御文字に変換）
        /// </summary>
        /// <param name="str">変換前文字列</param>
        /// <returns>変換後文字列</returns>
        public string ChangeEscapeSequence(string str)
        {
            // ４．CDを考慮した文（接続詞 や を等のつながる言葉に置き換え or CDを削除）
            // 文字が\のときにCDとなる 入力されている文字が「／」場合
            // 例：コンセント／アース端子
            // ３項目までは入力受付 を含んだCSV出力処理 "コンセント\やアース端子"　出力
            str = str.Replace("\r\n", "\r");

            // ２．"\"の物が入力されていて、".CSV"にする場合にSPLITに向けて'、コードを送る
            // "入力値\"が1つの場合 "入力値\000" に修正
            // 例：入力値\ → 入力値\000
            // 省略は入力値\\ → 入力値\コード5桁 に対応
            str = str.Replace(@"\", @"\\");

            #region ★★★★★ エスケープシーケンスの変更(エスケープシーケンス→制御文字)
            // ６．文字列の改行等の文字（制御文字）が含まれている場合は） 
            // 特殊文字はCR:"|",LF:"\\"       受付文字は ""
            System.Array ary = str.ToCharArray().ToArray();
            string[] tmpAry = new string[ary.Length];

            // 文字配列の作成
            for (int cnt = 0; cnt < ary.Length; cnt++)
            {
                tmpAry[cnt] = ary.GetValue(cnt).ToString();
            }

            // Encoding runs character by character. Characters that BaseMath.isHankaku reports as
            // not half-width are copied unchanged. Among the rest, CR and LF each become one
            // backslash, a doubled backslash is written as two, a pipe is written as two, and
            // anything else is copied. Because every backslash was doubled above, each original
            // backslash comes out as a pair.
            string retStr = "";
            for (int cnt = 0; cnt < tmpAry.Length; cnt++)
            {
                // 全角文字はエスケープシーケンスでない場合があるのでしない
                if (new BaseMath().isHankaku(tmpAry[cnt]) == false)
                {
                    //エスケープシーケンスでない場合
                    retStr += tmpAry[cnt];
                }
                else if (tmpAry[cnt].CompareTo("\r") == 0)
                {
                    // 最初にCRで始まっているものは、制御文字でもないのでそのまま出力
                    if (cnt >= 1)
                    {
                        // 最初でない場合
                        if (tmpAry[cnt - 1].CompareTo("\r") == 0)
                        {
                            //制御文字同士が連続する場合はスペースを挿入（M3→MS仕様）
                            retStr += " ";
                        }
                    }

                    // リターンが入っていたら\
                    retStr += "\\";
                }
                else if (tmpAry[cnt].CompareTo("\n") == 0)
                {
                    // ラインフィードファイルは、改行コードでないので、そのまま返す
                    retStr += "\\";
                }
                else if (tmpAry[cnt].CompareTo(@"\") == 0 && (cnt >= tmpAry.Length - 1 || tmpAry[cnt + 1].CompareTo(@"\") != 0))
                {
                    // 最後の￥、または次が￥でない場合は「|」で出力する
                    retStr += "|";
                }
                else if (tmpAry[cnt].CompareTo(@"\") == 0 && cnt < tmpAry.Length - 1 && tmpAry[cnt + 1].CompareTo(@"\") == 0)
                {
                    // エスケープシーケンス（印刷用紙の￥）は、￥が２連続なので、MSとして「￥マーク」で認識する
                    // "\\"を検索して\に置き換え
                    retStr += "\\";//"\\ CDと解釈される。
                    // Example: an original backslash, doubled above, reaches here as two
                    // characters and leaves as two backslashes.
                    retStr += "\\";//"\\ CDと解釈される。(2020/3/2改良 属性の1列文字列で「記\\」だと「記||」になる？)
                    // Skips the second backslash of the pair, so a doubled input writes exactly
                    // two backslashes, not four.
                    cnt++;  // 次の文字はないことにして飛ばす
                }
                else if (tmpAry[cnt].CompareTo("|") == 0)
                {
                    // パイプとして入力されているので、パイプを繰り返す
                    retStr += "|";
                    // Doubling a literal pipe keeps FoldString from treating it as a lone "|" and
                    // turning it into a backslash when the text is read back.
                    retStr += "|";
                }
                else
                {
                    // それ以外の文字については、シングルバイトの報告などあり得ないので、無視
                    retStr += tmpAry[cnt];
                }
            }

            // Example: "A", CR, CR, "B" becomes "A\ \B", because the second CR directly follows
            // another CR and gains a space.
            return retStr;
            #endregion

        }

        #endregion

        #region // ディスプレイ表示

        /// <summary>
        /// ディスプレイ上に要素を描画する
        /// </summary>
        public override void Disp()
        {
            // Hidden layers draw nothing. The named overload Disp(string) does not check
            // LayerShow, so callers that use it directly bypass this test.
            if (LayerShow == false)
            {
                return;
            }

            Disp("");
        }
        public void Disp(string addName)
        {
            try
            {
                // Elements whose bounds Coord.CheckDrawing rejects return before any control is
                // created.
                var r = this.GetRectArea();
                if (Coord.CheckDrawing(r.point1, r.point2) == false)
                {
                    return;
                }

                // とりあえずはここで、4点座標が表示座標系。
                List<UnitPoint> vertexPosList = new List<UnitPoint>();
                for (int cnt = 0; cnt < StrPosList.Count; cnt++)
                {
                    vertexPosList.Add(new UnitPoint(StrPosList[cnt].X, StrPosList[cnt].Y));
                }

                var tbex = new TextBoxEx();	//CustomContorlプロジェクトの生成
                var rTransform = new RotateTransform();
                int debugMode;
                // The Maintenance setting DebugLibVerticalText turns on the control's debug mode
                // for any non-zero value. It is read with 0 as the default argument.
                debugMode = (int)((XmlProfile)XmlInstance.XmlConfig).GetDatumDecimal("Maintenance", "DebugLibVerticalText", 0);
                tbex.DebugMode = debugMode == 0 ? false : true;

                tbex.Text = this.Str; // 文字列
                // Both alignments come from the 1-9 grid, and vertical text always receives 0 for
                // both.
                tbex.TextHorizontalAlignment = getAlignmentHoraizon();
                tbex.TextVerticalAlignment = getAlignmentVertical();

                // The display font is scaled to 98% of the zoomed point size and never drops below
                // 1, because a non-positive FontSize would be rejected.
                double za = 0.98;
                // Example: FontSize 10 at scale 2 gives 19.6 as the display font size.
                var factorScaleTmpFontSize = this.FontSize * Coord.GetScale() * za;
                tbex.FontSize = (factorScaleTmpFontSize > 0) ? factorScaleTmpFontSize : 1;   // フォントサイズ
                tbex.FontFamily = new FontFamily(new FontManager().GetFontNameJPToEN(this.FontName));

                double width = 0;
                double height = 0;
                // Free text is drawn in its stored box. Fixed text is remeasured from its font
                // first, so the drawn box follows the current Str and font.
                if (this.IsKindInfoFree() == true)
                {
                    width = this.Width;
                    height = this.Height;
                }
                else
                {
                    // 固定フォントの場合は、強制的にサイズを再計算して入れる
                    double tmpW = 0, tmpH = 0;
                    this.CalcSize(this.DirectInfo, ref tmpW, ref tmpH);
                    width = tmpW;
                    height = tmpH;
                }

                // Vertical text is placed from vertex 0 and horizontal text from vertex 1. The
                // box's width and height are swapped, because CheckVertical turned the corner list
                // by -90 degrees.
                if (this.DirectInfo == (int)AppConst.DRAW_TYPE.VERTICAL)
                {
                    tbex.IsVertical = true; // 縦書きか否か
                    tbex.Height = Coord.ConvToDisplayLength(width);
                    tbex.Width = Coord.ConvToDisplayLength(height);
                    tbex.Margin = new Thickness(vertexPosList[0].X, vertexPosList[0].Y, 0, 0);
                }
                else
                {
                    tbex.IsVertical = false;
                    tbex.Height = Coord.ConvToDisplayLength(height);
                    tbex.Width = Coord.ConvToDisplayLength(width);
                    tbex.Margin = new Thickness(vertexPosList[1].X, vertexPosList[1].Y, 0, 0);
                }

                if (this.MultiLine == 0)
                {
                    tbex.IsMultiLine = false; // 多行表示
                }
                else
                {
                    tbex.IsMultiLine = true; // 多行表示
                }

                // The render angle is negated, since RotateAngle is counter-clockwise in drawing
                // units while WPF angles turn clockwise on screen.
                rTransform.Angle = -this.RotateAngle;

                tbex.RenderTransform = rTransform;
                // LineColor sets the text colour. In the monochrome palette mode it is replaced
                // with black.
                tbex.Foreground = new SolidColorBrush(new ColorConvert().Colorref2Color(LineColor));	//文字色
                if (PaletteManager.MainPalette_Grayscale == (int)AppConst.GRAYSCALE.MONO)
                {
                    tbex.Foreground = new SolidColorBrush(Colors.Black);
                }

                tbex.BackTransPerent = false;    //透過を残す！？
                // Stored value 0 means a transparent background for the control, the reverse of
                // the flag's name.
                if (this.BackTransPerent == 0)  //Zチェックと逆→フルの設定値
                {
                    tbex.BackTransPerent = true;
                }

                // With no prefix, the name is ElemName followed by ElemNo; with a prefix, it is
                // addName followed by ElemName. DispName keeps the name so that a later UnDisp
                // call can find this control in the panel.
                if (addName.Length == 0)
                {
                    tbex.Name = ElemName + "" + ElemNo;	//要素の名前
                }
                else
                {
                    tbex.Name = addName + "" + ElemName;	//要素の名前
                }

                DispName = tbex.Name;
                // With hit testing off, clicks pass through the text to shapes underneath.
                tbex.IsHitTestVisible = false;//クリックした時に他の文字の下にある図形が選択できなくなる事象を防ぐため、falseに設定
                // The control joins the panel before the fixed-text remeasure below and before
                // tbex.Draw runs.
                GetInkP().Children.Add(tbex);	//表示リストに追加

                // 描画後に検証を行う
                if (this.IsKindInfoFree() == false)
                {
                    // 固定文字の場合はカスタムコントロール上で文字サイズを測定する
                    double tmpH = 0, tmpW = 0;
                    // Fixed text is measured again on the control at the current scale, and 5
                    // display units are added to the height before conversion.
                    // ChangeDirectFixString(false) then rebuilds the corners around the old centre
                    // without flipping the orientation.
                    tbex.GetTextSizeWh(Str, FontName, FontSize, DirectInfo, MultiLine, Coord.GetScale(), ref tmpW, ref tmpH);
                    Width = Coord.ConvToUnitLength(tmpW);
                    // 高さに余りをもたせる
                    Height = Coord.ConvToUnitLength(tmpH + 5);
                    // 幅、高さで文字列基本点を更新
                    this.ChangeDirectFixString(false);
                }
                
                tbex.Draw();	//描画をする
            }
            catch
            {
                // Any exception while building, adding or measuring the control is swallowed, and
                // DispName is cleared.
                DispName = "";
            }
        }
        public override void DragDisp()
        {
            DragDisp("");
        }

        #endregion

        /// <summary>
        /// 要素のドラッグ中の外枠を描画する
        /// </summary>
        /// <param name="addName">要素名の接頭文字列</param>
        public void DragDisp(string addName)
        {
            try
            {
                // The same visibility test as Disp, on the bounds of the current corners.
                var r = this.GetRectArea();
                if (Coord.CheckDrawing(r.point1, r.point2) == false)
                {
                    return;
                }

                // とりあえずはここで、4点座標が表示座標系。
                List<UnitPoint> vertexPosList = new List<UnitPoint>();
                for (int cnt = 0; cnt < StrPosList.Count; cnt++)
                {
                    vertexPosList.Add(new UnitPoint(StrPosList[cnt].X, StrPosList[cnt].Y));
                }

                var rectTan = new Rectangle();
                var rTransform = new RotateTransform();

                if (this.DirectInfo == (int)AppConst.DRAW_TYPE.VERTICAL)
                {
                    // Same placement as Disp, using the stored Width and Height without
                    // remeasuring.
                    rectTan.Height = Coord.ConvToDisplayLength(this.Width);
                    // Unlike Disp, fixed text is not remeasured here. The outline uses whatever
                    // Width and Height are stored.
                    rectTan.Width = Coord.ConvToDisplayLength(this.Height);
                    rectTan.Margin = new Thickness(vertexPosList[0].X, vertexPosList[0].Y, 0, 0);
                }
                else
                {
                    rectTan.Height = Coord.ConvToDisplayLength(this.Height);
                    rectTan.Width = Coord.ConvToDisplayLength(this.Width);
                    rectTan.Margin = new Thickness(vertexPosList[1].X, vertexPosList[1].Y, 0, 0);
                }

                rTransform.Angle = -this.RotateAngle;
                rectTan.RenderTransform = rTransform;

                // The outline colour comes from the Maintenance setting DragLineColor, or from the
                // TRACE setting TraceDragLineColor while trace mode is on.
                int lineColor = (int)((XmlProfile)XmlInstance.XmlConfig).GetDatumDecimal("Maintenance", "DragLineColor", 0);
                if (PaletteManager.TraceModePalette_TraceMode == true)
                {
                    lineColor = (int)((XmlProfile)XmlInstance.XmlConfig).GetDatumDecimal("TRACE", "TraceDragLineColor", 0);
                }
                rectTan.Stroke = new SolidColorBrush(new ColorConvert().Colorref2Color(lineColor));
                // The stroke width and dash pattern also come from Maintenance settings, and
                // LinePattern.MakeLinePattern turns the pattern number into a dash array.
                rectTan.StrokeThickness = (double)(((XmlProfile)XmlInstance.XmlConfig).GetDatumDecimal("Maintenance", "DragLineWidht", 1));

                var patternType = (int)(((XmlProfile)XmlInstance.XmlConfig).GetDatumDecimal("Maintenance", "DragLineType", 2));
                DoubleCollection linePatten = LinePattern.MakeLinePattern(patternType);

                rectTan.StrokeDashArray = linePatten;   //線のパターン指定

                if (addName.Length == 0)
                {
                    rectTan.Name = ElemName + "" + ElemNo;	//要素の名前
                }
                else
                {
                    rectTan.Name = addName + "" + ElemName;	//要素の名前
                }
                DispName = rectTan.Name;
                // The outline takes the same ElemName and ElemNo naming as the text box, so
                // UnDisp's Rectangle lookup can find it by that name.
                rectTan.IsHitTestVisible = false;
                GetInkP().Children.Add(rectTan);	//表示リストに追加
            }
            catch
            {
                DispName = "";
            }
        }

        /// <summary>
        /// 位置をエコーします
        /// </summary>
        public override void Echo()
        {
            EchoRect();
        }

        /// <summary>
        /// 要素を指定した距離動かす
        /// </summary>
        /// <param name="vectX">移動距離X（+:右 -:左）</param>
        /// <param name="vectY">移動距離Y（+:上 -:下）</param>
        public override void Move(double vectX, double vectY)
        {
            for (int cnt = 0; cnt < StrPosList.Count; cnt++)
            {
                // Each corner moves by the converted offset. SetCoordPara then takes the anchor
                // from corner 0 and recomputes the centre from Width and Height.
                StrPosList[cnt].X += Coord.ConvToUnitLength(vectX);
                // Y is subtracted because positive vectY means up here, while unit coordinates
                // grow downward.
                StrPosList[cnt].Y -= Coord.ConvToUnitLength(vectY);
            }
            SetCoordPara();
        }

        /// <summary>
        /// 要素を指定した距離動かす(スナップ点指定)
        /// </summary>
        /// <param name="from">移動元座標</param>
        /// <param name="to">移動先座標</param>
        public override void Move(DispPoint from, SnapPoint to)
        {
            // The start point is snapped before the offset is taken, so the element moves by whole
            // snap steps to the target.
            double x = Coord.ConvSnap(from.X);//変換
            double y = Coord.ConvSnap(from.Y);//変換

            // Unlike Move(double, double), this offset is neither converted to unit length nor
            // flipped in Y. Example: if from.X snaps to 100 and to.X is 130, every corner moves 30
            // in X.
            double moveX = to.X - x;
            double moveY = to.Y - y;

            for (int cnt = 0; cnt < StrPosList.Count; cnt++)
            {
                StrPosList[cnt].X += moveX;
                StrPosList[cnt].Y += moveY;
            }
            SetCoordPara();
        }

        /// <summary>
        /// 要素を指定した距離動かす
        /// </summary>
        /// <param name="from">移動元座標</param>
        /// <param name="to">移動先座標</param>
        protected void Move(BasePoint from, BasePoint to)
        {
            // A plain translation by to minus from, which ChangeDirect* uses to put the rebuilt
            // box's centre back on the old one. Example: from (120,50) to (100,40) shifts every
            // corner by (-20,-10).
            double moveX = to.X - from.X;
            double moveY = to.Y - from.Y;

            for (int cnt = 0; cnt < StrPosList.Count; cnt++)
            {
                StrPosList[cnt].X += moveX;
                StrPosList[cnt].Y += moveY;
            }
            SetCoordPara();
        }
        public void Move2(BasePoint from, BasePoint to)
        {
            // Makes the protected BasePoint overload callable from outside the class.
            Move(from, to);
        }
        /// <summary>
        /// 要素（表示上）を削除する
        /// </summary>
        public override void UnDisp(string unDispName)
        {

            // A name can belong either to a text box (Disp) or to a drag rectangle (DragDisp), so
            // both kinds are looked up and removed.
            if (!unDispName.Equals(""))
            {
                // FrameWork要素追跡オブジェクト
                // ロジカルツリーを取得
                // ここでオブジェクト名を検索すると、デザインツリーで検索をし直すので見つからない

                TextBoxEx tbox = LogicalTreeHelper.FindLogicalNode(GetInkP(), unDispName.ToString()) as TextBoxEx;
                if (tbox != null)
                {
                    // 見つけたオブジェクトを表示リストから削除する
                    GetInkP().Children.Remove(tbox);
                }

            }

            // Neither lookup runs for an empty name, so UnDisp("") removes nothing.
            if (!unDispName.Equals(""))
            {
                // FrameWork要素追跡オブジェクト
                // ロジカルツリーを取得
                // ここでオブジェクト名を検索すると、デザインツリーで検索をし直すので見つからない

                Rectangle tbox = LogicalTreeHelper.FindLogicalNode(GetInkP(), unDispName.ToString()) as Rectangle;
                if (tbox != null)
                {
                    // 見つけたオブジェクトを表示リストから削除する
                    GetInkP().Children.Remove(tbox);
                }

            }
        }

        /// <summary>
        /// 要素が、指定したエリアに含まれているかどうかテストを行う
        /// </summary>
        /// <param name="area">エリア</param>
        /// <returns>true:含有 false:非含有</returns>
        public override bool TrapTest(BaseArea area)
        {
            // The element counts as inside only when every corner is strictly inside area. One
            // corner outside, or on the boundary within 1e-07, fails the test. An empty StrPosList
            // passes.
            BaseGeo objBaseGeo = new BaseGeo();
            for (int i = 0; i < StrPosList.Count; i++)
            {
                BasePoint objBasePoint = new BasePoint(StrPosList[i].X, StrPosList[i].Y);
                int tmpInOut = objBaseGeo.CheakAreaInOut(area.PosList, objBasePoint, 1e-07);
                if (tmpInOut == (int)AppConst.GEO_MODE.OUT || tmpInOut == (int)AppConst.GEO_MODE.ON)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 全点を包含する長方形を得ます
        /// </summary>
        /// <returns>矩形エリア</returns>
        public override BasePoints GetRectArea()
        {
            // Returns the minimum and maximum corners of StrPosList. Example: corners (10,5),
            // (10,25), (40,25), (40,5) give (10,5) and (40,25). On an empty list, the result is
            // (int.MaxValue, int.MaxValue) to (int.MinValue, int.MinValue).
            BaseGeo geo = new BaseGeo();
            double rMaxDx = int.MaxValue; // 最小X（左）
            double rMaxDy = int.MaxValue; // 最小Y（下）
            double lMaxDx = int.MinValue; // 最大X（右）
            double lMaxDy = int.MinValue; // 最大Y（上）
            for (int i = 0; i < StrPosList.Count; i++)
            {
                if (rMaxDx > StrPosList[i].X)
                {
                    rMaxDx = StrPosList[i].X;
                }
                if (rMaxDy > StrPosList[i].Y)
                {
                    rMaxDy = StrPosList[i].Y;
                }
                if (lMaxDx < StrPosList[i].X)
                {
                    lMaxDx = StrPosList[i].X;
                }
                if (lMaxDy < StrPosList[i].Y)
                {
                    lMaxDy = StrPosList[i].Y;
                }
            }
            return new BasePoints(new BasePoint(rMaxDx, rMaxDy), new BasePoint(lMaxDx, lMaxDy));
        }

        /// <summary>
        /// 縦書き用に縦書き座標の調整を行う
        /// </summary>
        /// <param name="list">変換物の座標</param>
        /// <returns>変換後座標</returns>
        public List<BasePoint> CheckVertical(List<BasePoint> list)
        {

            // Returns a new list. For DirectInfo 1 its entries are turned -90 degrees about
            // (AnglePosX, AnglePosY); for any other value they come back unturned. RotateAngle is
            // not changed here, because the protected Rotate overload does not touch it.
            List<BasePoint> retList = new List<BasePoint>();
            for (int cnt = 0; cnt < list.Count; cnt++)
            {
                retList.Add(list[cnt]);
            }

            if (this.DirectInfo == 1)
            {
                // 縦書きの時は当たり判定を確認する（2点指定の座標系ではなく、4点指定の座標系となる。）
                this.Rotate(new BasePoint(this.AnglePosX, this.AnglePosY), -90, ref retList);     // X軸を−９０度反時計回りに傾けたのが縦向き文字の世界
            }

            return retList;
        }

        /// <summary>
        /// 要素が、指定したエリアに含まれているかどうかテストを行う
        /// </summary>
        /// <param name="pos">基準位置</param>
        /// <returns>true:ヒット false:非ヒット</returns>
        public override bool HitTest(DispPoint pos)
        {
            BaseGeo geo = new BaseGeo();
            // Tolerance 0.01. A point on an edge counts as a miss, so only strict interior hits
            // select the text.
            int tmpInOut = geo.CheakAreaInOut(StrPosList, pos, 0.01);

            if (tmpInOut == (int)AppConst.GEO_MODE.OUT || tmpInOut == (int)AppConst.GEO_MODE.ON)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 指定した位置が頂点位置に存在するかテストする
        /// </summary>
        /// <param name="pos">基準位置</param>
        /// <returns>true:存在する false:存在しない</returns>
        public override bool IsVertex(DispPoint pos)
        {
            BaseGeo geo = new BaseGeo();
            for (int i = 0; i < StrPosList.Count; i++)
            {
                // A hit is any corner for which GetSamPoint with tolerance Coord.DIST returns 0,
                // and the first such corner ends the search.
                if (geo.GetSamPoint(pos, StrPosList[i], Coord.DIST) == 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 指定した位置が辺に存在するかテストする
        /// </summary>
        /// <param name="pos">基準位置</param>
        /// <returns>true:存在する false:存在しない</returns>
        public override bool IsSidePoint(DispPoint pos)
        {
            // Tests each edge of the closed corner list (0-1, 1-2 and so on), with the last edge
            // wrapping back to corner 0. GetLineLR returning 0 counts as pos lying on that edge.
            BaseGeo baseMath = new BaseGeo();

            // 凸四角形になっていると考えてＯＫ。
            for (int i = 0; i < StrPosList.Count; i++)
            {
                if (i < StrPosList.Count - 1)
                {
                    if (baseMath.GetLineLR(StrPosList[i], StrPosList[i + 1], pos, true) == 0)
                    {
                        return true;
                    }
                }
                else
                {
                    // 最後のひとつは、スタート側に[0]戻ってくる
                    if (baseMath.GetLineLR(StrPosList[i], StrPosList[0], pos, true) == 0)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 指定した位置から、頂点の種類を特定する
        /// </summary>
        /// <param name="pos1">クリック点</param>
        /// <param name="pos2">移動点</param>
        /// <param name="vectX">移動距離x</param>
        /// <param name="vectY">移動距離Y</param>
        /// <returns>クリックされた頂点番号</returns>
        public override int GetVertexType(DispPoint pos1, SnapPoint pos2, ref double vectX, ref double vectY)
        {
            // Corner handles are judged on the axis-aligned bounds, not on the rotated corners, so
            // a rotated box is dragged by its bounding-box corners.
            BasePoints rect = this.GetRectArea();
            double x1 = rect.point1.X;
            double y1 = rect.point1.Y;
            double x2 = rect.point2.X;
            double y2 = rect.point2.Y;

            List<BasePoint> pointList = new List<BasePoint>();
            pointList.Add(new BasePoint(x1, y1));
            pointList.Add(new BasePoint(x1, y2));
            pointList.Add(new BasePoint(x2, y2));
            pointList.Add(new BasePoint(x2, y1));

            // The drag offset is measured from the rectangle corner that was hit, so it gives the
            // corner's movement rather than the cursor's. An unmatched corner leaves vectX and
            // vectY as passed in.
            int retNum = Coord.GetVertexType(pointList, pos1);
            // vectに移動後座標を入れる
            switch (retNum)
            {
                // Example: a hit on the lower-left corner with x1 10 and y1 5, moved to (14,9),
                // gives vectX 4 and vectY 4.
                case (int)AppConst.POSITION_KIND.LOWER_L:           //左下
                    vectX = pos2.X - x1;
                    vectY = pos2.Y - y1;
                    break;
                case (int)AppConst.POSITION_KIND.UPPER_L:           //左上
                    vectX = pos2.X - x1;
                    vectY = pos2.Y - y2;
                    break;
                case (int)AppConst.POSITION_KIND.UPPER_R:           //右上
                    vectX = pos2.X - x2;
                    vectY = pos2.Y - y2;
                    break;
                case (int)AppConst.POSITION_KIND.RWR:           //右下
                    vectX = pos2.X - x2;
                    vectY = pos2.Y - y1;
                    break;
            }

            return retNum;
        }

        /// <summary>
        /// 指定した頂点位置を、指定した場所まで移動させる
        /// </summary>
        /// <param name="pos1">クリック点</param>
        /// <param name="pos2">移動先点</param>
        public override void MoveVertex(DispPoint pos1, SnapPoint pos2)
        {
            // Both offsets start at 0, so a click on no corner passes a zero offset to
            // MoveVertexGroup.
            double vectX = 0;
            double vectY = 0;
            // クリック点から、クリックされた頂点の種類を得る
            int num = GetVertexType(pos1, pos2, ref vectX, ref vectY);

            // GetVertexType does not change the corners, so these bounds match the ones it used to
            // compute the offset.
            var rect = this.GetRectArea();
            double x1 = rect.point1.X;
            double y1 = rect.point1.Y;
            double x2 = rect.point2.X;
            double y2 = rect.point2.Y;

            if (IsKindInfoFree() == true)
            {
                // 自由文字
                MoveVertexGroup(vectX, vectY, num, x1, y1, x2, y2);
            }
            else
            {
                // 固定文字
                MoveVertexGroup(vectX, vectY, num, x1, y1, x2, y2);
            }

        }

        /// <summary>
        ///  指定した頂点位置を、指定した場所まで移動させる
        /// </summary>
        /// <param name="vectX">移動距離x</param>
        /// <param name="vectY">移動距離Y</param>
        /// <param name="posNum">クリックされた頂点番号</param>
        public override void MoveVertex(double vectX, double vectY, int posNum)
        {
            // For callers that already hold the offset and corner number. The bounds are taken
            // from the current corners.
            var rect = this.GetRectArea();
            double x1 = rect.point1.X;
            double y1 = rect.point1.Y;
            double x2 = rect.point2.X;
            double y2 = rect.point2.Y;

            // 縦横の場合は、Move変形処理を呼ぶ
            MoveVertexGroup(vectX, vectY, posNum, x1, y1, x2, y2);
        }

        /// <summary>
        /// 倍率を使用して頂点を一括変更
        /// </summary>
        /// <param name="posList">変換数リスト</param>
        /// <returns>補正後頂点リスト</returns>
        protected List<BasePoint> CorectRectArea(List<BasePoint> posList)
        {
            // Squares up a dragged corner list. Each try drops a perpendicular from one corner
            // onto an opposite edge with GetVerticalLine, and keeps the foot only if GetLineLR
            // places it on that edge. posList needs at least four points.
            BaseGeo geo = new BaseGeo();
            List<BasePoint> retPosList = new List<BasePoint>();


            List<BasePoint> retErrorPosList = new List<BasePoint>();
            //						 		(retPosList[3])		(retPosList[2])
            // (retPosList[0])	NG	(retPosList[1])		(retPosList[1])	 (retPosList[0]) NG 
            //						 		(retPosList[2])		(retPosList[3])
            BasePoint errorCenter = new BasePoint((posList[0].X + posList[3].X) / 2, (posList[0].Y + posList[1].Y) / 2);
            for (int cnt = 0; cnt < 4; cnt++)
            {
                retErrorPosList.Add(errorCenter);
            }

            // 対角線判定
            BasePoint p0 = posList[0];
            BasePoint p1 = posList[1];
            BasePoint p2 = posList[2];
            BasePoint p3 = posList[3];

            BasePoint tmpPos = new BasePoint();
            BasePoint tmpPos2 = new BasePoint();
            double tmpLen = 0;

            // 0から1-2の線分交点を求める
            if (geo.GetVerticalLine(p1, p2, p0, ref tmpPos, ref tmpLen) != 0)
            {
                // A non-zero GetVerticalLine result at any stage returns the fallback at once,
                // without trying the next corner.
                return retErrorPosList;
            }

            // First try: the foot from p0 onto p1-p2 replaces corner 1, and the foot from p2 onto
            // p3-p0 replaces corner 3, giving p0, foot, p2, foot.
            if (geo.GetLineLR(p1, p2, tmpPos, true) == 0)
            {
                retPosList.Add(p0);
                retPosList.Add(tmpPos);
                retPosList.Add(p2);
                // 0-1-2
                // ここから3を特定
                if (geo.GetVerticalLine(p3, p0, p2, ref tmpPos2, ref tmpLen) != 0)
                {
                    return retErrorPosList;
                }

                if (geo.GetLineLR(p3, p0, tmpPos2, true) == 0)
                {
                    retPosList.Add(tmpPos2);
                    // 0-1-2-3
                }
                else
                {
                    return retErrorPosList;
                }
            }
            // 1から0-3の線分交点を求める
            else if (geo.GetVerticalLine(p0, p3, p1, ref tmpPos, ref tmpLen) != 0)
            {
                return retErrorPosList;
            }
            else if (geo.GetLineLR(p0, p3, tmpPos, true) == 0)
            {
                // Second try, reached only when the first foot is off its edge: the foot from p1
                // onto p0-p3 replaces corner 0, and the foot from p3 onto p2-p1 replaces corner 2,
                // giving foot, p1, foot, p3.
                retPosList.Add(tmpPos);
                retPosList.Add(p1);
                // ここから2を特定
                if (geo.GetVerticalLine(p2, p1, p3, ref tmpPos2, ref tmpLen) != 0)
                {
                    return retErrorPosList;
                }

                if (geo.GetLineLR(p2, p1, tmpPos2, true) == 0)
                {
                    retPosList.Add(tmpPos2);
                    retPosList.Add(p3);
                }
                else
                {
                    return retErrorPosList;
                }
            }
            // 0から3-2の線分交点を求める
            else if (geo.GetVerticalLine(p3, p2, p0, ref tmpPos, ref tmpLen) != 0)
            {
                return retErrorPosList;
            }
            else if (geo.GetLineLR(p3, p2, tmpPos, true) == 0)
            {
                // Third try, with feet from p0 onto p3-p2 and from p2 onto p1-p0. The result is
                // ordered foot, p2, foot, p0, so it starts from a different corner than the input
                // did.
                if (geo.GetVerticalLine(p1, p0, p2, ref tmpPos2, ref tmpLen) != 0)
                {
                    return retErrorPosList;
                }

                if (geo.GetLineLR(p1, p0, tmpPos2, true) == 0)
                {
                    retPosList.Add(tmpPos2);
                    retPosList.Add(p2);
                    retPosList.Add(tmpPos);
                    retPosList.Add(p0);
                    // ここまで来たら完成
                }
                else
                {
                    return retErrorPosList;
                }
            }
            // 3から0-1の線分交点を求める
            else if (geo.GetVerticalLine(p0, p1, p3, ref tmpPos, ref tmpLen) != 0)
            {
                return retErrorPosList;
            }
            else if (geo.GetLineLR(p0, p1, tmpPos, true) == 0)
            {
                // Last try: the foot from p3 onto p0-p1 and the foot from p1 onto p2-p3, ordered
                // p3, foot, p1, foot.
                retPosList.Add(p3);
                retPosList.Add(tmpPos);
                retPosList.Add(p1);
                if (geo.GetVerticalLine(p2, p3, p1, ref tmpPos2, ref tmpLen) != 0)
                {
                    return retErrorPosList;
                }

                if (geo.GetLineLR(p2, p3, tmpPos2, true) == 0)
                {
                    retPosList.Add(tmpPos2);
                }
                else
                {
                    return retErrorPosList;
                }
            }
            else
            {
                // No perpendicular foot landed on its edge, so the fallback point is returned.
                return retErrorPosList;
            }

            return retPosList;
        }


        /// <summary>
        /// 指定した場所から、指定した位置に移動させる
        /// </summary>
        /// <param name="vectX">移動距離x</param>
        /// <param name="vectY">移動距離y</param>
        /// <param name="posNum">頂点番号</param>
        /// <param name="x1">左下Strリストの始点x</param>
        /// <param name="y1">左下Strリストの始点y</param>
        /// <param name="x2">右上Strリストの始点x</param>
        /// <param name="y2">右上Strリストの始点y</param>
        public override void MoveVertexGroup(double vectX, double vectY, int posNum, double x1, double y1, double x2, double y2)
        {
            // mrX and mrY start false. Coord.CalcDeformationVolumeX and
            // Coord.CalcDeformationVolumeY may set them while moving the corners, and they choose
            // the mirroring below.
            BaseGeo geo = new BaseGeo();
            bool mrX = false;
            bool mrY = false;

            for (int cnt = 0; cnt < StrPosList.Count; cnt++)
            {
                // Each corner is moved by the deformation functions, using the dragged handle
                // number and the old bounds x1 to x2 and y1 to y2.
                StrPosList[cnt].X = Coord.CalcDeformationVolumeX(vectX, posNum, x1, x2, StrPosList[cnt].X, ref mrX);
                StrPosList[cnt].Y = Coord.CalcDeformationVolumeY(vectY, posNum, y1, y2, StrPosList[cnt].Y, ref mrY);
            }


            // 自由文字であり、縦向き文字だった場合の展開
            // （自由文字で縦向きの場合は任意伸縮が有効である（Ｐ６－２０５）
            if (this.IsKindInfoFree() == true)
            {
                // NOPだが、ここで4点座標が出来上がる。(4-3)-0-(1-2)の順番になっていない。
                StrPosList = CorectRectArea(StrPosList);

                // 回転角度が入ったままなので、一度0番と
                // この値で計算するとおかしくなるので計算する
                this.Width = geo.GetLineLen(this.StrPosList[0], this.StrPosList[this.StrPosList.Count - 1]);
                // Width is the length of edge 0-last and Height the length of edge 0-1. Both are
                // positive lengths along the box's own sides, whatever its rotation.
                this.Height = geo.GetLineLen(this.StrPosList[0], this.StrPosList[1]);

                // mrX and mrY report that the drag pulled an edge past its opposite side. The
                // corners are then mirrored, on the axis chosen by orientation.
                if (mrX == true)
                {
                    // Ｙ軸移動のときは上下のミラーリング
                    if (this.DirectInfo == (int)AppConst.DRAW_TYPE.HORIZON)
                    {
                        this.MirrorSub(1);
                    }
                    else
                    {
                        this.MirrorSub(0);
                    }
                }

                if (mrY == true)
                {
                    // Ｙ軸移動のときは上下のミラーリング
                    if (this.DirectInfo == (int)AppConst.DRAW_TYPE.HORIZON)
                    {
                        this.MirrorSub(0);
                    }
                    else
                    {
                        this.MirrorSub(1);
                    }
                }

                // 再度、回転を行い
                double tmpangle = geo.GetLineAngle(this.StrPosList[0], this.StrPosList[this.StrPosList.Count - 1]);
                // The angle is recovered from edge 0-last. Vertical text subtracts 270 degrees to
                // undo the -90 degree layout turn.
                this.RotateAngle = Coord.CorrectDegree(Coord.ConvToDegree(tmpangle) + (this.DirectInfo == (int)AppConst.DRAW_TYPE.VERTICAL ? -270 : 0));
                // The anchor and centre are updated from the new corner 0 and the new size.
                this.SetCoordPara();
            }
            else
            {
                // 固定文字であった場合はShapeでの2点を出しておいて
                double width = this.Width;
                // The size before the drag is saved. The box gets its new angle and centre from
                // the drag, is rebuilt at this old size, and so moves and turns without being
                // resized.
                double height = this.Height;
                //						 		(retPosList[3])		(retPosList[2])
                // (retPosList[0])			(retPosList[1])		(retPosList[1])	 (retPosList[0]) NG 
                //						 		(retPosList[2])		(retPosList[3])
                // NOPだが、ここで4点座標が出来上がる。(4-3)-0-(1-2)の順番になっていない。
                StrPosList = CorectRectArea(StrPosList);

                // 回転角度が入ったままなので、一度0番と
                // この値で計算するとおかしくなるので計算する
                this.Width = geo.GetLineLen(this.StrPosList[0], this.StrPosList[this.StrPosList.Count - 1]);
                this.Height = geo.GetLineLen(this.StrPosList[0], this.StrPosList[1]);

                if (mrX == true)
                {
                    // Ｙ軸移動のときは上下のミラーリング
                    if (this.DirectInfo == (int)AppConst.DRAW_TYPE.HORIZON)
                    {
                        this.MirrorSub(1);
                    }
                    else
                    {
                        this.MirrorSub(0);
                    }
                }

                if (mrY == true)
                {
                    // Ｙ軸移動のときは上下のミラーリング
                    if (this.DirectInfo == (int)AppConst.DRAW_TYPE.HORIZON)
                    {
                        this.MirrorSub(0);
                    }
                    else
                    {
                        this.MirrorSub(1);
                    }
                }
                // 再度、回転を行い
                double tmpangle = geo.GetLineAngle(this.StrPosList[0], this.StrPosList[this.StrPosList.Count - 1]);
                this.RotateAngle = Coord.CorrectDegree(Coord.ConvToDegree(tmpangle) + (this.DirectInfo == (int)AppConst.DRAW_TYPE.VERTICAL ? -270 : 0));
                this.SetCoordPara();


                // 幅を毎回とりなおし、最適に配置
                this.StrPosList = new List<BasePoint>();
                // Example: centre (100,50), width 40 and height 10 give (80,45), (80,55),
                // (120,55), (120,45) before the vertical turn and rotation.
                this.StrPosList.Add(new BasePoint(this.CenterX - (width / 2), this.CenterY - (height / 2)));
                this.StrPosList.Add(new BasePoint(this.CenterX - (width / 2), this.CenterY + (height / 2)));
                this.StrPosList.Add(new BasePoint(this.CenterX + (width / 2), this.CenterY + (height / 2)));
                this.StrPosList.Add(new BasePoint(this.CenterX + (width / 2), this.CenterY - (height / 2)));

                this.StrPosList = this.CheckVertical(this.StrPosList);
                // Rotation is applied about corner 0 directly on the list, so RotateAngle is not
                // added to again.
                this.Rotate(this.StrPosList[0], this.RotateAngle, ref this.StrPosList);

                // 幅を毎回とりなおし、最適に配置
                this.Width = width;
                // The saved size replaces the GetLineLen values, which measured the dragged box
                // rather than the text.
                this.Height = height;
                this.SetCoordPara();
            }
        }

        /// <summary>
        /// 指定した位置から、辺の種類を特定する
        /// </summary>
        /// <param name="pos1">クリック点</param>
        /// <param name="pos2">移動点</param>
        /// <param name="vectX">移動距離x</param>
        /// <param name="vectY">移動距離Y</param>
        /// <returns>クリックされた辺番号</returns>
        public override int GetSideType(DispPoint pos1, SnapPoint pos2, ref double vectX, ref double vectY)
        {
            // Side handles are also judged on the axis-aligned bounds.
            BasePoints rect = this.GetRectArea();
            double x1 = rect.point1.X;
            double y1 = rect.point1.Y;
            double x2 = rect.point2.X;
            double y2 = rect.point2.Y;


            List<BasePoint> rectCorners = new List<BasePoint>();
            rectCorners.Add(new BasePoint(x1, y1));
            rectCorners.Add(new BasePoint(x1, y2));
            rectCorners.Add(new BasePoint(x2, y2));
            rectCorners.Add(new BasePoint(x2, y1));
            int num = Coord.GetSideType(rectCorners, pos1, pos2);
            // vectに移動後座標を入れる
            switch (num)
            {
                // Each case sets one axis and zeroes the other. TOP uses x1, BOTTOM x2, RIGHT y2
                // and LEFT y1 as the reference. An unmatched side leaves vectX and vectY as passed
                // in.
                case (int)AppConst.SIDE_KIND.TOP:
                    vectX = pos2.X - x1;
                    vectY = 0;
                    break;
                case (int)AppConst.SIDE_KIND.BOTTOM:
                    vectX = pos2.X - x2;
                    vectY = 0;
                    break;
                case (int)AppConst.SIDE_KIND.RIGHT:
                    vectX = 0;
                    vectY = pos2.Y - y2;
                    break;
                case (int)AppConst.SIDE_KIND.LEFT:
                    vectX = 0;
                    vectY = pos2.Y - y1;
                    break;
            }

            return num;
        }

        /// <summary>
        /// 指定した辺位置を、指定した場所まで移動させる
        /// </summary>
        /// <param name="pos1">クリック点</param>
        /// <param name="pos2">移動先点</param>
        public override void MoveSide(DispPoint pos1, SnapPoint pos2)
        {
            // Both offsets start at 0, so a click on no side passes a zero offset to
            // MoveSideGroup.
            double vectX = 0;
            double vectY = 0;
            // クリック点から、クリックされた頂点の種類を得る
            int num = GetSideType(pos1, pos2, ref vectX, ref vectY);

            var rect = this.GetRectArea();
            double x1 = rect.point1.X;
            double y1 = rect.point1.Y;
            double x2 = rect.point2.X;
            double y2 = rect.point2.Y;

            // The bounds are read again, after GetSideType, which does not change the corners.
            MoveSideGroup(vectX, vectY, num, x1, y1, x2, y2);
        }

        /// <summary>
        /// 指定した辺位置を、指定した場所まで移動させる
        /// </summary>
        /// <param name="vectX">移動距離x</param>
        /// <param name="vectY">移動距離Y</param>
        /// <param name="posNum">クリックされた頂点番号</param>
        public override void MoveSide(double vectX, double vectY, int posNum)
        {
            // For callers that already hold the offset and side number.
            var rect = this.GetRectArea();
            double x1 = rect.point1.X;
            double y1 = rect.point1.Y;
            double x2 = rect.point2.X;
            double y2 = rect.point2.Y;

            MoveSideGroup(vectX, vectY, posNum, x1, y1, x2, y2);
        }

        /// <summary>
        ///  指定した辺位置を、指定した場所まで移動させる
        /// </summary>
        /// <param name="vectX">移動距離x</param>
        /// <param name="vectY">移動距離Y</param>
        /// <param name="posNum">クリックされた辺番号</param>
        /// <param name="x1">左下Strリストの始点x</param>
        /// <param name="y1">左下Strリストの始点y</param>
        /// <param name="x2">右上Strリストの始点x</param>
        /// <param name="y2">右上Strリストの始点y</param>
        public override void MoveSideGroup(double vectX, double vectY, int posNum, double x1, double y1, double x2, double y2)
        {
            // Runs the same sequence as MoveVertexGroup, except that posNum names a side rather
            // than a corner when passed to the deformation functions.
            BaseGeo geo = new BaseGeo();
            bool mrX = false;
            bool mrY = false;

            for (int cnt = 0; cnt < StrPosList.Count; cnt++)
            {
                StrPosList[cnt].X = Coord.CalcDeformationVolumeX(vectX, posNum, x1, x2, StrPosList[cnt].X, ref mrX);
                StrPosList[cnt].Y = Coord.CalcDeformationVolumeY(vectY, posNum, y1, y2, StrPosList[cnt].Y, ref mrY);
            }

            // 自由文字であり、縦向き文字だった場合の展開
            // （自由文字で縦向きの場合は任意伸縮が有効である（Ｐ６－２０５）
            if (this.IsKindInfoFree() == true)
            {
                //						 		(retPosList[3])		(retPosList[2])
                // (retPosList[0])			(retPosList[1])		(retPosList[1])	 (retPosList[0]) NG 
                //						 		(retPosList[2])		(retPosList[3])
                // NOPだが、ここで4点座標が出来上がる。(4-3)-0-(1-2)の順番になっていない。
                StrPosList = CorectRectArea(StrPosList);

                // 回転角度が入ったままなので、一度0番と
                // この値で計算するとおかしくなるので計算する
                this.Width = geo.GetLineLen(this.StrPosList[0], this.StrPosList[this.StrPosList.Count - 1]);
                // The side lengths are taken after CorectRectArea has squared the corners, so they
                // follow the box's own axes.
                this.Height = geo.GetLineLen(this.StrPosList[0], this.StrPosList[1]);

                if (mrX == true)
                {
                    // Ｙ軸移動のときは上下のミラーリング
                    if (this.DirectInfo == (int)AppConst.DRAW_TYPE.HORIZON)
                    {
                        this.MirrorSub(1);
                    }
                    else
                    {
                        this.MirrorSub(0);
                    }
                }

                if (mrY == true)
                {
                    // Ｙ軸移動のときは上下のミラーリング
                    if (this.DirectInfo == (int)AppConst.DRAW_TYPE.HORIZON)
                    {
                        this.MirrorSub(0);
                    }
                    else
                    {
                        this.MirrorSub(1);
                    }
                }

                // 再度、回転を行い
                double tmpangle = geo.GetLineAngle(this.StrPosList[0], this.StrPosList[this.StrPosList.Count - 1]);
                // The angle is recovered from edge 0-last, and vertical text takes off 270 degrees
                // to undo its layout turn.
                this.RotateAngle = Coord.CorrectDegree(Coord.ConvToDegree(tmpangle) + (this.DirectInfo == (int)AppConst.DRAW_TYPE.VERTICAL ? -270 : 0));
                this.SetCoordPara();
            }
            else
            {
                // 固定文字であった場合はShapeでの2点を出しておいて
                double width = this.Width;
                // As with a corner drag, fixed text keeps its old size and is only repositioned
                // and turned.
                double height = this.Height;
                //						 		(retPosList[3])		(retPosList[2])
                // (retPosList[0])			(retPosList[1])		(retPosList[1])	 (retPosList[0]) NG 
                //						 		(retPosList[2])		(retPosList[3])
                // NOPだが、ここで4点座標が出来上がる。(4-3)-0-(1-2)の順番になっていない。
                StrPosList = CorectRectArea(StrPosList);

                // 回転角度が入ったままなので、一度0番と
                // この値で計算するとおかしくなるので計算する
                this.Width = geo.GetLineLen(this.StrPosList[0], this.StrPosList[this.StrPosList.Count - 1]);
                this.Height = geo.GetLineLen(this.StrPosList[0], this.StrPosList[1]);

                if (mrX == true)
                {
                    // Ｙ軸移動のときは上下のミラーリング
                    if (this.DirectInfo == (int)AppConst.DRAW_TYPE.HORIZON)
                    {
                        this.MirrorSub(1);
                    }
                    else
                    {
                        this.MirrorSub(0);
                    }
                }

                if (mrY == true)
                {
                    // Ｙ軸移動のときは上下のミラーリング
                    if (this.DirectInfo == (int)AppConst.DRAW_TYPE.HORIZON)
                    {
                        this.MirrorSub(0);
                    }
                    else
                    {
                        this.MirrorSub(1);
                    }
                }

                // 再度、回転を行い
                double tmpangle = geo.GetLineAngle(this.StrPosList[0], this.StrPosList[this.StrPosList.Count - 1]);
                this.RotateAngle = Coord.CorrectDegree(Coord.ConvToDegree(tmpangle) + (this.DirectInfo == (int)AppConst.DRAW_TYPE.VERTICAL ? -270 : 0));
                this.SetCoordPara();

                // 幅を毎回とりなおし、最適に配置
                this.StrPosList = new List<BasePoint>();
                // The corners are rebuilt around the new centre with the saved width and height,
                // then turned for vertical text and rotated about corner 0.
                this.StrPosList.Add(new BasePoint(this.CenterX - (width / 2), this.CenterY - (height / 2)));
                this.StrPosList.Add(new BasePoint(this.CenterX - (width / 2), this.CenterY + (height / 2)));
                this.StrPosList.Add(new BasePoint(this.CenterX + (width / 2), this.CenterY + (height / 2)));
                this.StrPosList.Add(new BasePoint(this.CenterX + (width / 2), this.CenterY - (height / 2)));

                this.StrPosList = this.CheckVertical(this.StrPosList);
                this.Rotate(this.StrPosList[0], this.RotateAngle, ref this.StrPosList);

                // 幅を毎回とりなおし、最適に配置
                this.Width = width;
                // The saved size is restored after the rebuild, and the anchor and centre are
                // updated again.
                this.Height = height;
                this.SetCoordPara();
            }

        }

        /// <summary>
        /// 要素を左右または上下にミラーリングを行う
        /// </summary>
        /// <param name="mode">モード(0:X軸ミラー/1:Y軸ミラー)</param>
        /// <param name="vect">指定ベクトル</param>
        public override void Mirror(int mode, double vect)
        {
            // Mode 0 reflects every Y about vect, and any other mode reflects every X, through
            // Coord.MirrorCalc. MirrorSub then reorders the corners and negates RotateAngle.
            for (int i = 0; i < StrPosList.Count; i++)
            {
                if (mode == 0)
                {
                    //y軸対象形状の取得
                    StrPosList[i].Y = Coord.MirrorCalc(vect, StrPosList[i].Y);
                }
                else
                {
                    //x軸対象形状の取得
                    StrPosList[i].X = Coord.MirrorCalc(vect, StrPosList[i].X);
                }
            }

            // Vertical text lies rotated by -90 degrees, so its mirror axis is the opposite of the
            // one used for horizontal text.
            if (mode == 1)
            {
                if (this.DirectInfo == (int)AppConst.DRAW_TYPE.HORIZON)
                {
                    this.MirrorSub((int)AppConst.MIRROW_KIND.Y_AXIS);
                }
                else
                {
                    this.MirrorSub((int)AppConst.MIRROW_KIND.X_AXIS);
                }
            }
            else
            {
                if (this.DirectInfo == (int)AppConst.DRAW_TYPE.HORIZON)
                {
                    this.MirrorSub((int)AppConst.MIRROW_KIND.X_AXIS);
                }
                else
                {
                    this.MirrorSub((int)AppConst.MIRROW_KIND.Y_AXIS);
                }
            }


        }

        /// <summary>
        /// ミラーリングを実際に実施するサブプログラム
        /// </summary>
        /// <param name="mode">モード(0:X軸ミラー/1:Y軸ミラー)</param>
        public override void MirrorSub(int mode)
        {
            // Negating the angle matches a reflection. Example: a box turned +30 degrees reads as
            // -30 after mirroring.
            this.RotateAngle = -RotateAngle;
            // The copy keeps the pre-swap order, so the swaps below read the original corners.
            // Each entry then gets its own CreateCopy, so no two entries share a point object.
            // StrPosList needs at least four entries.
            List<BasePoint> tmpStrPosList = new List<BasePoint>();
            for (int cnt = 0; cnt < StrPosList.Count; cnt++)
            {
                tmpStrPosList.Add(StrPosList[cnt]);
            }

            if (mode == (int)AppConst.MIRROW_KIND.X_AXIS)
            {
                // 引数が(0:X軸ミラー
                StrPosList[0] = (BasePoint)tmpStrPosList[1].CreateCopy();
                StrPosList[1] = (BasePoint)tmpStrPosList[0].CreateCopy();
                StrPosList[2] = (BasePoint)tmpStrPosList[3].CreateCopy();
                StrPosList[3] = (BasePoint)tmpStrPosList[2].CreateCopy();
            }
            else
            {
                // 引数が1:Y軸ミラー
                StrPosList[0] = (BasePoint)tmpStrPosList[3].CreateCopy();
                StrPosList[1] = (BasePoint)tmpStrPosList[2].CreateCopy();
                StrPosList[2] = (BasePoint)tmpStrPosList[1].CreateCopy();
                StrPosList[3] = (BasePoint)tmpStrPosList[0].CreateCopy();
            }

            // Corner 0 has changed, so the anchor and centre are recomputed.
            SetCoordPara();
        }

        /// <summary>
        /// 指定した角度回転を行う
        /// </summary>
        /// <param name="pt">回転土台</param>
        /// <param name="ang">[-360;360]の回転角度，+:反時計回り -:時計回り</param>
        public override void Rotate(DispPoint pt, double ang)
        {
            // Turns the corners about pt and accumulates ang into RotateAngle, normalised by
            // CorrectDegree.
            this.Rotate(pt, ang, ref this.StrPosList);
            RotateAngle = Coord.CorrectDegree(RotateAngle + ang);
            SetCoordPara();
        }

        /// <summary>
        /// 座標情報をセットする
        /// </summary>
        protected void SetCoordPara()
        {
            // Corner 0 is the anchor, and the centre is the anchor plus half the size along each
            // axis. Example: corner 0 at (100,200) with Width 50 and Height 20 gives a centre of
            // (125,210). StrPosList must not be empty.
            AnglePosX = StrPosList[0].X;				//始点
            AnglePosY = StrPosList[0].Y;				//始点
            CenterX = AnglePosX + (Width / 2);	//中心
            CenterY = AnglePosY + (Height / 2);	//中心
        }

        /// <summary>
        /// 指定点をもとに、指定角度分の回転を行う
        /// </summary>
        /// <param name="pt">回転土台</param>
        /// <param name="ang">[-360;360]の回転角度，+:反時計回り -:時計回り</param>
        /// <param name="pointList">回転点リスト</param>
        protected void Rotate(BasePoint pt, double ang, ref List<BasePoint> pointList)
        {
            // Each point is turned about pt by ang through GetRotePoint and written back into the
            // list. RotateAngle and the anchor fields are left alone, so callers set them
            // themselves.
            BaseGeo geo = new BaseGeo();
            BasePoint tmpPt = new BasePoint();
            for (int i = 0; i < pointList.Count; i++)
            {
                tmpPt = pointList[i];
                geo.GetRotePoint(ref tmpPt, pt, ang);
                pointList[i] = tmpPt;
            }
        }

       /// <summary>
       /// フレキシブル文字情報（自由文字列か固定文字列か）戻り値：trueならフレキシブル、falseなら固定
       /// </summary>
        /// <returns></returns>
        public bool IsKindInfoFree()
        {
            // Reads the last two decimal digits of KindInfo, or the whole value when it has two
            // digits or fewer. The text is free when that number is at least KIND_INFO_FREE.
            // Example: 30512 gives 12, and 7 gives 7. A parse failure counts as free.
            string str = this.KindInfo.ToString();
            int num = 0;
            if (str.Length <= 2)
            {
                num = this.KindInfo;
            }
            else
            {
                try
                {
                    num = int.Parse(str.Substring(str.Length - 2));
                }
                catch
                {
                    num = (int)AppConst.KIND_INFO_FREE;
                }
            }
            bool ret = false;
            if (num >= (int)AppConst.KIND_INFO_FREE) ret = true;
            return ret;
        }

        /// <summary>
        /// 固定フォントの文字サイズを再計算する
        /// </summary>
        public void ReSizeWH()
        {
            if(this.IsKindInfoFree() == false)
            {
                // 固定文字で他の要素変換順で、読み込んだときは固定フォントが再計算が入らないので、
                // ここで再計算を行い、代入する
                double tmpWidth = 0;
                double tmpHeight = 0;
                // Measures at the current display scale and converts the result with
                // ConvToUnitLength without a scale argument. The measured width and height are
                // taken as they come, and the corners are left unchanged.
                double scale = Coord.GetScale();

                FontManager fontMngObj = new FontManager();
                string fontNameEn = fontMngObj.GetFontNameJPToEN(this.FontName);

               var tmpTextBox = new TextBoxEx();
               tmpTextBox.GetTextSizeWh(Str, fontNameEn, FontSize, DirectInfo, MultiLine, scale, ref tmpWidth, ref tmpHeight);

               Width = Coord.ConvToUnitLength(tmpWidth);
               Height = Coord.ConvToUnitLength(tmpHeight);
            }
        }

        /// <summary>
        /// フォント変換を行う文字かどうかを見る
        /// 8自重は導入しない
        /// </summary>
        /// <returns>true:フォント変換する文字</returns>
        public bool IsKindInfoConverter()
        {
            // Uses the last digit for codes of three or more digits, and the whole value
            // otherwise. The result is true only when that number equals KIND_INFO_CONVERTER_ON.
            // Example: 30512 gives 2.
            string str = this.KindInfo.ToString();
            int num = 0;
            if (str.Length <= 2)
            {
                num = this.KindInfo;
            }
            else
            {
                try
                {
                    num = int.Parse(str.Substring(str.Length - 1));
                }
                catch
                {
                    num = (int)AppConst.KIND_INFO_CONVERTER_OFF;
                }
            }
            bool ret = false;
            if (num == (int)AppConst.KIND_INFO_CONVERTER_ON) ret = true;
            return ret;
        }

        /// <summary>
        /// 文字種別情報の先頭１文字を返します※先頭0固定種別
        /// </summary>
        /// <returns>工法</returns>
        public int GetFixedKindNo()
        {
            // 文字種別データ
            // （３）文字列種別データ ( 3 デジタル4桁 整数)
            // 先頭2ケタ：文字の種類コード
            // 　　　すでに10以上あるため拡張す
            // 　　　る場合は、安定機能修正時に見
            // 　　　直しとなる。（３００番以上あ
            // 　　　るため）
            // 最終1ケタ：変換対象コード
            string str = KindInfo.ToString();
            int num = 0;
            if (str.Length <= 2)
            {
                num = -1;
            }
            else
            {
                try
                {
                    // Integer division drops the last two digits. Example: 30512 gives 305. Values
                    // of up to two digits return -1 above.
                    num = KindInfo / 100;	// 末尾２文字切る捨てる
                }
                catch
                {
                    num = -1;
                }
            }

            return num;
        }


        /// <summary>
        /// 指定した位置から、頂点以外の位置を特定する
        /// </summary>
        /// <param name="pos">クリック位置</param>
        /// <returns>クリックされた頂点以外の状態</returns>
        public override MouseRoundType Round(DispPoint pos)
        {
            // Free text uses the base class's handle logic. Fixed text offers only a move,
            // returned when HitTest finds pos inside, so it has no resize handles.
            MouseRoundType ret = MouseRoundType.MOUSE_NO_HIT;
            if (IsKindInfoFree() == true)
            {
                ret = base.Round(pos);
            }
            else
            {
                //										   M_RND_LOWERを使用しない
                //                                         |←←←
                // M_RND_UPPER_L		   M_RND_UPPER		  M_RND_UPPER_R
                //
                // M_RND_LEFT				M_RND_IN USE	  M_RND_RIGHT
                //
                // M_RND_LOWER_L			M_RND_UNDER	      M_RND_LOWER_R
                // 固定文字の場合は垂直０度指定時（縦書き）は判定が左右逆になるので、はじく
                if (this.HitTest(pos)) // ヒットはした場合は移動モードに入る
                {
                    ret = MouseRoundType.M_RND_MOVE;
                }
                else
                {
                    ret = MouseRoundType.MOUSE_NO_HIT;
                }
            }

            return ret;
        }

        /// <summary>
        /// 配置位置を設定する
        /// </summary>
        /// <param name="nameNO">配置位置</param>
        public void setAlignmentPoint(int nameNO)
        {
            // The value is stored without any check. A number outside 1 to 9 makes both alignment
            // getters return 0.
            TextAlignmentPoint_ = nameNO;
        }

        /// <summary>
        /// 配置位置を取得する
        /// </summary>
        /// <returns>配置位置</returns>
        public int getAlignmentPoint()
        {
            return TextAlignmentPoint_;
        }

        /// <summary>
        /// 配置位置から水平方向の配置を取得する
        /// </summary>
        /// <returns>0:左 1:中央 2:右（縦書きは常に0）</returns>
        public int getAlignmentHoraizon()
        {
            // The grid is read in columns: 1 to 3 give 0, 4 to 6 give 1, 7 to 9 give 2. Vertical
            // text (DirectInfo 1) always gives 0. Example: the default 5 gives 1.
            int ret = 0;
            switch (TextAlignmentPoint_)
            {
                case 4:
                case 5:
                case 6:
                    ret = 1;
                    break;
                case 7:
                case 8:
                case 9:
                    ret = 2;
                    break;
                default:
                    ret = 0;
                    break;
            }

            if (this.DirectInfo == 1)
            {
                ret = 0;
            }
            return ret;
        }

        /// <summary>
        /// 配置位置から垂直方向の配置を取得する
        /// </summary>
        /// <returns>0:上 1:中央 2:下（縦書きは常に0）</returns>
        public int getAlignmentVertical()
        {
            // The row within each column: 1, 4 and 7 give 0; 2, 5 and 8 give 1; 3, 6 and 9 give 2.
            // Example: 3 gives left (0) from getAlignmentHoraizon and bottom (2) here.
            int ret = 0;
            switch (TextAlignmentPoint_)
            {
                case 2:
                case 5:
                case 8:
                    ret = 1;
                    break;
                case 3:
                case 6:
                case 9:
                    ret = 2;
                    break;
                default:
                    ret = 0;
                    break;
            }

            if (this.DirectInfo == 1)
            {
                ret = 0;
            }
            return ret;
        }
        #endregion

    }
}
