/*
 * Defines the point types used as element vertices. BasePoint is a point element with coordinates
 * X and Y. BasePoints holds the pair of corners that GetRectArea returns. DispPoint keeps display
 * coordinates and derives X and Y from them when it is constructed.
 */
using System.Linq;

namespace Briveto.Madori.DB
{
    /// <summary>
    /// 基本C6クラス(座標やポイントを表すクラス)
    /// </summary>
    public class BasePoint : BaseElement
    {
        /// <summary>
        /// X座標
        /// </summary>
        public double X;
        /// <summary>
        /// Y座標
        /// </summary>
        public double Y;

        /// <summary>
        /// BasePointクラスのコンストラクタ
        /// </summary>
        public BasePoint()
        {
            // Both constructors set the same identity, FIG_POINT with DataKind 100 and ElemName
            // "POINT"; they differ only in the starting coordinates.
            ElemID = BaseDef.FIG_POINT;
            DataKind = 100;
            ElemName = "POINT";
            DispName = "";
            X = 0;
            Y = 0;

            // 表示用の名称
            DisplayName = "点";
        }

        /// <summary>
        /// BasePointクラスのコンストラクタ
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public BasePoint(double x, double y)
        {
            ElemID = BaseDef.FIG_POINT;
            DataKind = 100;
            ElemName = "POINT";
            DispName = "";
            X = x;
            Y = y;

            // 表示用の名称
            DisplayName = "点";
        }

        #region "BaseElement要素の定義"

        /// <summary>
        /// クラスのクローンを返す(全部の要素用)
        /// </summary>
        /// <returns></returns>
        public override BaseElement CreateCopy()
        {
            // BasePointオブジェクトの作成
            BasePoint newElem = (BasePoint)base.CreateCopy();
            // This relies on base.CreateCopy returning a BasePoint. X and Y are then copied on top
            // of the base values.
            newElem.X = X;
            newElem.Y = Y;

            return newElem;
        }

        /// <summary>
        /// 指定された要素のデータをコピー
        /// </summary>
        /// <param name="srcElem"></param>
        /// <param name="baseData"></param>
        public override void SetData(BaseElement srcElem, bool baseData = true)
        {
            // 基底クラスの値を設定を行う
            base.SetData(srcElem, baseData);

            // BasePointのデータの作成
            BasePoint newElem = (BasePoint)srcElem;

            // 値を設定
            X = newElem.X;
            // srcElem must be a BasePoint, otherwise the cast above throws InvalidCastException
            // after the base values have already been copied.
            Y = newElem.Y;

        }

        /// <summary>
        /// 基本属性情報を出力 class属性とOption属性
        /// </summary>
        /// <returns>なし</returns>
        public override string GetAttrToString()
        {
            string val = "";
            val += base.GetAttrToString();
            val += "";
            return val;
        }

        /// <summary>
        /// ローダー(Loadデータは回収せず)
        /// </summary>
        /// <param name="reader">ストリーム</param>
        /// <returns>なし</returns>
        public override bool Load(ref System.IO.StreamReader reader)
        {
            // 回収処理はやらない
            return false;
        }

        /// <summary>
        /// オブジェクトの表示
        /// </summary>
        public override void Disp()
        {
            // 表示下処理なし
            if (this.LayerShow == false)
            {
                // Nothing is drawn whether or not the layer is shown; the layer check only returns
                // early.
                return;
            }
        }

        /// <summary>
        /// 指定した距離だけ図形を移動する
        /// </summary>
        /// <param name="vectX">X方向の距離</param>
        /// <param name="vectY">Y方向の距離</param>
        public override void Move(double vectX, double vectY)
        {
            // 移動量を単位系にする
            X += Coord.ConvToUnitLength(vectX);
            // Both offsets are converted with Coord.ConvToUnitLength. Y is subtracted, so a
            // positive vectY lowers Y: a converted length of 5 moves Y from 10 to 5.
            Y -= Coord.ConvToUnitLength(vectY);
        }

        /// <summary>
        /// スナップで補正し移動する
        /// </summary>
        /// <param name="from">移動元</param>
        /// <param name="to">移動先</param>
        public override void Move(DispPoint from, SnapPoint to)
        {
            // 移動量を決定するために座標値をスナップで補正する
            double fromX = Coord.ConvSnap(from.X);
            // Only the source is snapped; to is used as given. A snapped from of (10,10) and a to
            // of (15,12) add (5,2). Unlike the other Move, Y is added here.
            double fromY = Coord.ConvSnap(from.Y);
            // X方向とY方向の距離
            double disX = to.X - fromX;
            double disY = to.Y - fromY;

            // 座標に値を設定
            X += disX;
            Y += disY;
        }

        /// <summary>
        /// 表示中のオブジェクトを非表示
        /// </summary>
        /// <param name="unDispName"></param>
        public override void UnDisp(string unDispName)
        {
        }

        #endregion

        /// <summary>
        /// 矩形情報を回収
        /// </summary>
        /// <returns></returns>
        public override BasePoints GetRectArea()
        {
            // A point covers no area: both corners are new BasePoint objects at (X, Y), so
            // changing them does not move this point.
            return new BasePoints(new BasePoint(X, Y), new BasePoint(X, Y));
        }

        /// <summary>
        /// 座標が同じか判定
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public bool CheckEqual(BasePoint point)
        {
            // Tolerance 0 is passed to Coord.CompareValue, and both X and Y must compare as 0 for
            // a true result.
            if (Coord.CompareValue(this.X, point.X, 0) == 0)
            {
                if (Coord.CompareValue(this.Y, point.Y, 0) == 0)
                {
                    return true;
                }
            }
            return false;
        }

    }

    /// <summary>
    /// 点と点のクラス(補助線で使用)
    /// </summary>
    public class BasePoints
    {
        /// <summary>
        /// The two-argument constructor stores the given references without copying them, so
        /// changes to those points show through this pair.
        /// </summary>
        public BasePoint point1;
        public BasePoint point2;

        /// <summary>
        /// BasePointsクラスのコンストラクタ
        /// </summary>
        public BasePoints() 
        {
            // The default pair is two new points at (0,0).
            point1 = new BasePoint();
            point2 = new BasePoint();
        }

        /// <summary>
        /// BasePointsクラスのコンストラクタ
        /// </summary>
        public BasePoints(BasePoint point1, BasePoint point2)
        {
            this.point1 = point1;
            this.point2 = point2;
        }

    }

    /// <summary>
    /// 図面座標クラス
    /// </summary>
    public class DispPoint : BasePoint
    {
        // 表示座標
        public double DX;
        /// <summary>
        /// DX and DY are the display coordinates. X and Y are derived from them only in the
        /// constructors, so changing DX or DY later does not update X and Y.
        /// </summary>
        public double DY;

        public DispPoint()
        {
            ElemID = BaseDef.FIG_POINT_D;
            DataKind = 1001;
            ElemName = "POINT(D)";
            DispName = "";
            DX = .0;
            DY = .0;
            // Even the default display position (0,0) goes through Coord.ConvToUnitX and
            // ConvToUnitY with false as the second argument, so X and Y depend on the conversion
            // state when the object is built.
            X = Coord.ConvToUnitX(DX, false);
            Y = Coord.ConvToUnitY(DY, false);
        }

        public DispPoint(double x, double y)
        {
            ElemID = BaseDef.FIG_POINT_D;
            DataKind = 1001;
            ElemName = "POINT(D)";
            DispName = "";
            DX = x;
            DY = y;
            // The given display coordinates are stored first and then converted, in the same way
            // as in the default constructor.
            X = Coord.ConvToUnitX(DX, false);
            Y = Coord.ConvToUnitY(DY, false);
        }

    }

}
