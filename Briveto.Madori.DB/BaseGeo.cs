using System;
using System.Collections.Generic;

namespace Briveto.Madori.DB
{
    /// <summary>
    /// Holds the geometry routines as instance methods plus three static ones; since it keeps no
    /// state, one instance can serve any number of calls in any order.
    /// </summary>
    public class BaseGeo
    {
        /******************************************************************************
        * 名称 : 点の回転
        * 機能 : 点を回転中心まわりに任意の角度で回転した点を返す。
        * 入力 : pPos   回転対象になる点
        *          pBPos  回転中心になる点
        *          ang    回転角度
        * 出力 : pPos   回転対象になる点
        ******************************************************************************/
        public int GetRotePoint(ref BasePoint pPos, BasePoint pBPos, double ang)
        {
            double wkX, wkY;
            double sinTh, cosTh;
            double calY;
            double dif;

            // Rotates pPos about pBPos: the offset from the centre is multiplied by the matrix
            // [cos −sin; sin cos] and the centre added back, so a positive angle in degrees turns
            // counterclockwise when Y grows upward. GetSinCos returns exact values at multiples of
            // 90, so rotating (2,0) about (0,0) by 90 gives exactly (0,2) rather than a tiny
            // nonzero X.
            this.GetSinCos(ang, out sinTh, out cosTh);
            dif = pPos.X - pBPos.X;
            wkY = pPos.Y - pBPos.Y;
            // Both new coordinates must be computed from the old offsets (dif and wkY) before pPos
            // is written; writing X first would feed the rotated X into the Y formula.
            wkX = dif * cosTh - wkY * sinTh;
            calY = dif * sinTh + wkY * cosTh;
            pPos.X = wkX + pBPos.X;
            pPos.Y = calY + pBPos.Y;
            // The return value is always 0; the result exists only in pPos.
            return 0;
        }

        /******************************************************************************
       * 名称 : 指定した角度によるSin、Cosを求める
       * 機能 : 指定角度が90.0f,-90.0f,180.0f,0の時は、あらかじめ設定しておいたsin,cos値を
       *              応答する。
       *          その他の角度の場合は、Radianに変更して応答する。
       * 入力 : ang     角度(度)
       * 出力 : dSin     Sin値
       *          dCos     Cos値
       ******************************************************************************/
        public int GetSinCos(double ang, out double dSin, out double dCos)
        {

            while (ang <= -180) ang += 360.0f;
            while (ang > 180) ang -= 360.0f;

            // The two loops above bring the angle into (−180, 180], so 270 becomes −90 and −180
            // becomes 180; then an angle within 0.001 degree of 90, −90, 180 or 0 gets exact sine
            // and cosine. Example: ang 450 becomes 90 and yields sin 1, cos 0, where Math.Cos
            // would give about 6e−17. A very large angle costs one loop pass per 360 degrees.
            if (Math.Abs(ang - 90) < 0.001)
            {
                dSin = 1;
                dCos = 0;
            }
            else if (Math.Abs(ang - (-90)) < 0.001)
            {
                dSin = -1;
                dCos = 0;
            }
            else if (Math.Abs(ang - 180.0f) < 0.001)
            {
                dSin = 0;
                dCos = -1;
            }
            else if (Math.Abs(ang - 0) < 0.001)
            {
                dSin = 0;
                dCos = 1;
            }
            else
            {
                // Any other angle goes through GetDegreeToRadian, whose π constant has 11
                // decimals, so the result can differ from Math.Sin of Math.PI-based radians in the
                // last digits.
                double angle = GetDegreeToRadian(ang);
                dSin = Math.Sin(angle);
                dCos = Math.Cos(angle);
            }
            // Always 0; the values come back only through dSin and dCos.
            return 0;
        }


        /******************************************************************************
       * 名称 : 度をラジアンに変換する
       * 機能 : 与えた度をラジアンに変換する
       * 入力 :度
       * 出力 :ラジアン
       ******************************************************************************/
        public double GetDegreeToRadian(double ang)
        {
            // Divides by 180 and multiplies by the 11-decimal π 3.14159265359, slightly above
            // Math.PI, so 90 gives 1.570796326795. GetRadianToDegree uses the same constant, which
            // keeps a round trip between the two consistent.
            return (ang / 180.0f) * 3.14159265359;
        }

        /******************************************************************************
       * 名称 : ラジアンを度に変換する
       * 機能 : 与えたラジアンを度に変換する
       * 入力 :ラジアン
       * 出力 :度
       ******************************************************************************/
        public double GetRadianToDegree(double ang)
        {
            // Inverse of GetDegreeToRadian with the same π constant; an angle from Math.Atan2,
            // which is based on Math.PI, therefore converts marginally below the exact degree
            // value, e.g. Math.PI gives about 179.99999999999 rather than 180, which matters
            // wherever a result is compared with 180 exactly.
            return (ang / 3.14159265359) * 180;
        }


        /******************************************************************************
        * 名称 : 点が線分上にあるかどうかを判断する
        * 機能 : 点が線分上にあるかどうかを判断する
        * 入力 :点
        *           (<x1, y1, x2, y2>対象となる線分要素)
        * 出力 :0:対象でない
        *           1:対象である
        ******************************************************************************/
        public int isPointOnSegment(double x, double y, double x1, double y1, double x2, double y2)
        {
            // Orders the endpoints so that x1 <= x2, swapping the Y values together with the X
            // values so each coordinate pair stays intact.
            if (x1 > x2)
            {
                double tmpX = x1;
                x1 = x2;
                x2 = tmpX;
                double tmpY = y1;
                y1 = y2;
                y2 = tmpY;
            }

            // Bounding-box test first: X must lie in [x1, x2] and Y between y1 and y2 in whichever
            // order they come.
            if ((x1 <= x) && (x <= x2))
            {
                //X座標が確かに包含した範囲内にあります
                if ((y1 <= y2 && y1 <= y && y <= y2) ||
                      (y1 > y2 && y2 <= y && y <= y1))
                {
                    // Collinearity is tested by exact equality of the cross-multiplied slopes,
                    // with no tolerance. Example: (1,1) on (0,0)–(2,2) gives 1·2 == 2·1, so 1 is
                    // returned; the same point moved by 1e−12 returns 0. For a vertical segment
                    // both sides are 0 once X matches exactly, so only the Y range decides.
                    if ((y - y1) * (x2 - x1) == (y2 - y1) * (x - x1))
                    {
                        return (1);
                    }
                }
            }

            // Returns 0 when the point fails the box test or the exact collinearity test.
            return (0);

        }






        /******************************************************************************
        * 名称 : 点属する確認
        * 機能 : 各点の距離は指定した範囲内にあることを確認する(点の組み合わせは指定した点の個数)

        * 入力 : pt1 pt2 dst 点の個数の距離

        * 出力 : int ：0：同様の点  -1：異なる点
        ******************************************************************************/
        public int GetSamPoint(BasePoint pt1, BasePoint pt2, double dst)
        {
            // Compares the Euclidean distance with dst inclusively: 0 means the points count as
            // the same, −1 means different. Example: (0,0) and (3,4) with dst 5 gives a distance
            // of exactly 5, so 0. Note the convention: 0 is the "match" value, unlike ChkPntDist,
            // which returns 1 for different points.
            double dX, dY;
            dX = pt2.X - pt1.X;
            dY = pt2.Y - pt1.Y;
            if ((Math.Sqrt(dX * dX + dY * dY)) <= dst)
            {
                return 0; //同様の点
            }
            return -1; //異なる点
        }

        /******************************************************************************
        * 名称 : 点属する確認
        * 機能 : 各点の距離は指定した範囲内にあることを確認する(点の組み合わせは指定した点の個数)

        * 入力 : xy1 xy2 fMargin 点の個数の距離

        * 出力 : int ：0：同様の点  -1：異なる点
        ******************************************************************************/
        public short GetSamPoint(float[] xy1, float[] xy2, float fMargin)
        {
            // Only the first two elements of each array are read, so a four-element line array may
            // be passed and just its start point is compared; the float margin is widened to
            // double and the short result is either 0 or −1.
            BasePoint[] tmpst = { new BasePoint(), new BasePoint() };
            tmpst[0].X = xy1[0];
            tmpst[0].Y = xy1[1];
            tmpst[1].X = xy2[0];
            tmpst[1].Y = xy2[1];
            return (short)this.GetSamPoint(tmpst[0], tmpst[1], fMargin);

        }



        /******************************************************************************
       * 名称：開いている領域の矩形座標を得る（２点を指定）
       * 機能：開いている領域の矩形座標を得る（２点を指定）
       * 入力：p1 p2 対角の２点
       * 戻り： p（座標の集団）
       ******************************************************************************/
        public List<BasePoint> GetAreaRect(BasePoint p1, BasePoint p2, bool close = false, bool orient = true)
        {
            // Builds the axis-aligned rectangle spanned by two opposite corners given in any
            // order; the list always starts at (MinX, MinY). Example p1 (5,1), p2 (2,4) with
            // orient true gives (2,1), (2,4), (5,4), (5,1), clockwise when Y grows upward; orient
            // false visits them counterclockwise.
            List<BasePoint> pointList = new List<BasePoint>();

            // Extreme sentinels make the first comparisons always take p1's values, after which p2
            // can only widen the range.
            double MinX = double.MaxValue;
            double MinY = double.MaxValue;
            double MaxX = double.MinValue;
            double MaxY = double.MinValue;

            if (p1.X < MinX) MinX = p1.X;
            if (p2.X < MinX) MinX = p2.X;
            if (p1.Y < MinY) MinY = p1.Y;
            if (p2.Y < MinY) MinY = p2.Y;
            if (p1.X > MaxX) MaxX = p1.X;
            if (p2.X > MaxX) MaxX = p2.X;
            if (p1.Y > MaxY) MaxY = p1.Y;
            if (p2.Y > MaxY) MaxY = p2.Y;

            pointList.Clear();

            // The two corner orders differ only in which neighbour of (MinX, MinY) comes second;
            // callers that test orientation with GetPolWise see opposite results for the two
            // settings.
            if (orient)
            {
                pointList.Add(new BasePoint(MinX, MinY));
                pointList.Add(new BasePoint(MinX, MaxY));
                pointList.Add(new BasePoint(MaxX, MaxY));
                pointList.Add(new BasePoint(MaxX, MinY));
            }
            else
            {
                pointList.Add(new BasePoint(MinX, MinY));
                pointList.Add(new BasePoint(MaxX, MinY));
                pointList.Add(new BasePoint(MaxX, MaxY));
                pointList.Add(new BasePoint(MinX, MaxY));
            }

            // With close set, the first corner is repeated, giving five points, which is the form
            // CheckCloseArea reports as closed (0).
            if (close) pointList.Add(new BasePoint(MinX, MinY));

            return pointList;
        }


        /******************************************************************************
       * 名称 : 2点間の距離を求める
       * 機能 : 与えられた2点間の距離を求める
       * 入力 : p1_s p1_e 座標
       * 出力 : 線分間の長さ
       ******************************************************************************/
        public double GetLineLen(BasePoint stLSP, BasePoint stLEP)
        {
            try
            {
                // Plain Euclidean distance between the two points; the catch only rethrows, so any
                // exception reaches the caller unchanged.
                return Math.Sqrt((stLSP.X - stLEP.X) * (stLSP.X - stLEP.X) + (stLSP.Y - stLEP.Y) * (stLSP.Y - stLEP.Y));
            }
            catch
            {
                throw;
            }
        }



        /******************************************************************************
       * 名称 : 2点間の距離を求める
       * 機能 : 与えられた2点間の距離を求める
       * 入力 : p1_s p1_e 座標
       * 出力 : 線分間の長さ
       ******************************************************************************/
        public double GetLineLen(float[] r1_s, float[] r1_e)
        {
            try
            {
                // Copies the first two elements of each array into temporary points and reuses the
                // BasePoint overload, so the result is the same formula evaluated in double after
                // float widening.
                BasePoint[] pos = { new BasePoint(), new BasePoint() };
                pos[0].X = r1_s[0];
                pos[0].Y = r1_s[1];
                pos[1].X = r1_e[0];
                pos[1].Y = r1_e[1];

                return GetLineLen(pos[0], pos[1]);
            }
            catch
            {
                throw;
            }
        }




        /******************************************************************************
       * 名称 : 値の大きい方を使用する
       * 機能 :    値の大きい方を使用する
       * 入力 :     2つの値
       * 出力 : 1つの値
       ******************************************************************************/
        public double Dmax(double a, double b)
        {
            // On equal values the second argument is returned.
            if (a > b) return a; else return b;
        }

        /******************************************************************************
       * 名称 : 値の小さい方を使用する
       * 機能 :    値の小さい方を使用する
       * 入力 :     2つの値
       * 出力 : 1つの値
       ******************************************************************************/
        public double Dmin(double a, double b)
        {
            // On equal values the second argument is returned.
            if (a < b) return a; else return b;
        }


        /******************************************************************************
        * 名称 :線分の左右に点位置確認
        * 機能 : 点が線分の左にあったら、-1を応答
        *           点が線分の右にあったら、1を応答
        *           線分の上にあったら、0を応答
        *           線の2点が同じなら、4を応答
        * 入力 : stLSP stLEP 線分位置 (線分の始点と終点)
        *           stPnt        チェック対象の座標X(ｍｍ)、Y(ｍｍ)
        * 出力 :  int -1：左　1：右　0：線上　2：始点側延長線上　3：終点側延長線上　4：線分の２点が同じ位置
        ******************************************************************************/
        public int GetLineLR(BasePoint stLSP, BasePoint stLEP, BasePoint stPnt, bool dispPoint = true)
        {
            try
            {
                // Tolerance selection: with dispPoint true the tolerance is Coord.DIST, otherwise
                // 3.0; GetLineLR2 and the float-array overload always pass false, so they use 3.0.
                // The same tolerance decides both endpoint coincidence and distance from the line.
                double dDisp = dispPoint ? Coord.DIST : 3.0f;
                double A = 0;
                double B = 0;
                double C = 0;
                double TENS = 0;
                // A segment whose ends lie within the tolerance of each other cannot define a
                // side, so 4 is returned before any line maths; this also keeps the later
                // GetVerticalLine call away from lengths it rejects.
                if (GetSamPoint(stLSP, stLEP, dDisp) != -1) return 4; //同じ座標、問題アリ

                // A point within the tolerance of either endpoint counts as on the segment (0).
                if (GetSamPoint(stLSP, stPnt, dDisp) != -1 || GetSamPoint(stLEP, stPnt, dDisp) != -1) return 0; //点と一緒


                // A, B, C are the coefficients of the line Ax + By + C = 0 through start and end,
                // and TENS is that expression evaluated at the point, whose sign gives the side.
                // Example: start (0,0), end (10,0): A = 0, B = 10, C = 0; point (5,5) gives TENS =
                // 50 > 0, so −1 (left); point (5,−5) gives −50, so 1 (right).
                A = stLSP.Y - stLEP.Y;
                B = stLEP.X - stLSP.X;
                C = stLSP.X * stLEP.Y - stLEP.X * stLSP.Y;
                TENS = A * stPnt.X + B * stPnt.Y + C;

                double dLen;
                BasePoint stCoss = new BasePoint();
                double dwDst = 0;
                // GetVerticalLine supplies the signed perpendicular distance dwDst from the point
                // to the infinite line; if it still reports a degenerate line the method throws
                // rather than return a code.
                if (GetVerticalLine(stLSP, stLEP, stPnt, ref stCoss, ref dwDst) != 0)
                { //垂直方向の点Cと距離を取得する
                    throw new Exception("例外エラー");
                }

                // A point closer to the infinite line than the tolerance is either on the segment
                // or on one of its extensions. The three checks below return 0 when the point's X
                // lies within the X span of a segment whose two Y values nearly match (|A| <
                // 0.01), when its Y lies within the Y span of one whose X values nearly match (|B|
                // < 0.01), or when it lies inside the segment's bounding box.
                if (Math.Abs(dwDst) < dDisp) //座標値確認
                {
                    //垂直方向？
                    if (Math.Abs(A) < 0.01 && (Dmin(stLSP.X, stLEP.X) <= stPnt.X) && (stPnt.X <= Dmax(stLSP.X, stLEP.X))) return 0;
                    //横方向？
                    if (Math.Abs(B) < 0.01 && (Dmin(stLSP.Y, stLEP.Y) <= stPnt.Y) && (stPnt.Y <= Dmax(stLSP.Y, stLEP.Y))) return 0;
                    //斜め方向の場合
                    if ((Dmin(stLSP.X, stLEP.X) <= stPnt.X) && (stPnt.X <= Dmax(stLSP.X, stLEP.X))
                        && (Dmin(stLSP.Y, stLEP.Y) <= stPnt.Y) && (stPnt.Y <= Dmax(stLSP.Y, stLEP.Y))) return 0;

                    // Otherwise the point is on an extension: nearer the start gives 2, nearer the
                    // end (or equidistant) gives 3. Example: segment (0,0)–(10,0), point (−4,
                    // 0.1): close to the line, outside the X span, 4 from the start against about
                    // 14 from the end, so 2.
                    double dSLineLen = GetLineLen(stLSP, stPnt);
                    dLen = GetLineLen(stLEP, stPnt);
                    if (dSLineLen < dLen) return 2;
                    else return 3;
                }
                // Only points farther than the tolerance reach this: negative TENS means right
                // (1), anything else left (−1).
                if (TENS < 0) return 1;
                return -1;
            }
            catch
            {
                throw;
            }
        }

        public int GetLineLR2(BasePoint stLSP, BasePoint stLEP, BasePoint stPnt)
        {
            // Same test with the fixed tolerance 3.0 instead of Coord.DIST.
            return GetLineLR(stLSP, stLEP, stPnt, false);
        }



        /******************************************************************************
        * 名称 :線分の左右に点位置確認
        * 機能 : 点が線分の左にあったら、-1を応答
        *           点が線分の右にあったら、1を応答
        *           線分の上にあったら、0を応答
        *           線の2点が同じなら、4を応答
        * 入力 : p1 p2 線分位置 (線分の始点と終点)
        *           pi       チェック対象の座標X(ｍｍ)、Y(ｍｍ)
        * 出力 :  int  0:線上 　-1:左　　1:右　　2：p1p方向延長線上　　3:線側p2p方向延長線上

        ******************************************************************************/
        public short GetLineLR(float[] p1, float[] p2, float[] pi)
        {
            try
            {
                // Each array supplies x and y; the side test runs with the 3.0 tolerance and the
                // int code (−1, 0, 1, 2, 3, 4) is narrowed to short.
                BasePoint ln1s = new BasePoint(p1[0], p1[1]);
                BasePoint ln1e = new BasePoint(p2[0], p2[1]);
                BasePoint tp = new BasePoint(pi[0], pi[1]);

                return (short)GetLineLR(ln1s, ln1e, tp, false);
            }
            catch
            {
                throw;
            }
        }

        /******************************************************************************
       * 名称 :領域内外に点の領域（領域境界場合は）確認
       * 機能 : 領域内外に点の領域（領域境界場合は）確認
       * 入力 : area 領域座標、pt 座標点
       * 出力 : -1：エラー 　0：領域内部 　1：領域外部 　2：領域境界
       ******************************************************************************/
        public int CheakAreaInOut(List<BasePoint> area, BasePoint pt, double chkEPS = 0.01)
        {
            try
            {
                // Fewer than three vertices cannot enclose anything, so −1; callers such as
                // CheakAreaToArea treat that as an error.
                if (area.Count < 3) return -1;

                // Sums the signed angles that each polygon edge subtends at pt, with the last
                // vertex joined back to the first; the final magnitude of the sum decides the
                // result.
                double dTotAng = 0;
                for (int i = 0; i < area.Count; i++)
                {
                    // nxti wraps to 0 for the last vertex, so the closing edge is always included;
                    // a list whose last point repeats the first adds one zero-length edge, which
                    // contributes 0 because its two directions coincide.
                    int nxti = i + 1;
                    if (i == area.Count - 1) nxti = 0;

                    double dTmpX = area[i].X - pt.X;
                    double dTmpY = area[i].Y - pt.Y;
                    double dTmp = Math.Sqrt(dTmpX * dTmpX + dTmpY * dTmpY);
                    // A vertex within Coord.DIST of pt means pt sits on the boundary, reported as
                    // 2; this check also prevents a division by a zero length just below.
                    if (Math.Abs(dTmp) < Coord.DIST) return 2; //領域指定線確認と同じ点判定で指定距離なら境界線（終点）として扱う！

                    // Dividing by the length turns both offsets into unit vectors, so their dot
                    // product is directly the cosine of the subtended angle.
                    dTmpX = dTmpX / dTmp;
                    dTmpY = dTmpY / dTmp;

                    //２点間の角度計算　算出
                    double nextdTmpX = area[nxti].X - pt.X;
                    // The same normalisation and vertex-distance check are applied to the next
                    // vertex of the edge.
                    double nextdTmpY = area[nxti].Y - pt.Y;
                    double nextdTmp = Math.Sqrt(nextdTmpX * nextdTmpX + nextdTmpY * nextdTmpY);

                    if (Math.Abs(nextdTmp) < Coord.DIST) return 2; //領域指定線確認と同じ点判定で指定距離なら境界線（終点）として扱う！
                    nextdTmpX = nextdTmpX / nextdTmp;
                    nextdTmpY = nextdTmpY / nextdTmp;

                    // dCosTh is the cosine of the angle between the directions from pt to the two
                    // ends of the edge.
                    double dCosTh = dTmpX * nextdTmpX + dTmpY * nextdTmpY;

                    // A cosine near −1 means the two ends lie on opposite sides of pt along a
                    // straight line, i.e. pt lies on that edge; with the default chkEPS 0.01 that
                    // covers angles above roughly 171.9 degrees, reported as boundary 2.
                    if (dCosTh < -1 + chkEPS) return 2; //直線は境界線（終点）既定値修正
                    double dTh;
                    // Directions almost parallel (cosine above 0.999) contribute 0, which also
                    // keeps Math.Acos away from rounding beyond 1; the sign on the next line comes
                    // from the cross product, positive when the edge turns counterclockwise around
                    // pt.
                    if (dCosTh > 0.99900000) dTh = 0;
                    else dTh = Math.Acos(dCosTh);

                    //外積判定
                    if (dTmpX * nextdTmpY - dTmpY * nextdTmpX < 0) dTh *= -1;
                    // Running total of the signed angles; vertices given in opposite order give
                    // the opposite sign, which the absolute value below ignores.
                    dTotAng = dTotAng + dTh; //位相角度積算
                }
                // A total whose magnitude is below 1.569796326795 returns 0, anything larger
                // returns 1. Trace: square (0,0),(2,0),(2,2),(0,2) with pt (1,1) gives four
                // 90-degree steps, a total near 6.28, so 1; pt (10,10) gives steps that cancel to
                // about 0, so 0.
                if (Math.Abs(dTotAng) < 1.569796326795) return 0; //領域内部
                else return 1; //領域外部
            }
            catch
            {
                throw;
            }
        }


        /******************************************************************************
       * 名称 : ３点の角度算出
       * 機能 : ３点の角度算出
       * 入力 : stPt1,stPt2,stPt3 ３点座標点
       * 出力 : dTh 角度(ラジアン)
       *        -1：エラー
       * 　　  ０：その他
       ******************************************************************************/
        public int GetAng3Pt(BasePoint stPt1, BasePoint stPt2, BasePoint stPt3, ref double dTh)
        {
            // Uses the law of cosines on the triangle's three side lengths; the result is the
            // angle at stPt3, between the directions to stPt2 and to stPt1, in [0, π] radians.
            // Example: stPt1 (1,0), stPt2 (0,1), stPt3 (0,0) gives L1 = √2, L2 = L3 = 1, cosine 0,
            // angle π/2.
            dTh = 0;
            // L1 is the side opposite the vertex being measured, so it enters the formula with a
            // minus sign.
            double L1 = GetLineLen(stPt1, stPt2); // A-B
            double L2 = GetLineLen(stPt2, stPt3); // B-C   B間の距離計算
            double L3 = GetLineLen(stPt1, stPt3); // C-A

            // If either side meeting at stPt3 is shorter than 0.00001 the angle is undefined, so
            // −1 is returned with dTh left at 0. In the branches below, a cosine exactly −1 gives
            // π, any other magnitude of 1 or more gives 0, and only values strictly inside (−1, 1)
            // reach Math.Acos.
            if (Math.Abs(L2) < 0.00001 || Math.Abs(L3) < 0.00001) return -1;

            //２点の角度計算開始
            double dCosTh = (Math.Pow(L2, 2) + Math.Pow(L3, 2) - Math.Pow(L1, 2)) / (2 * L2 * L3);

            //2点の角度計算　算出
            if (dCosTh == -1.000000) dTh = 3.14159265359;
            else if (Math.Abs(dCosTh) >= 1.000000) dTh = 0;
            else dTh = (double)Math.Acos(dCosTh);
            // 0 means dTh holds the computed angle.
            return 0;
        }


        /******************************************************************************
       * 名称 : 領域の＋方向/−方向算出
       * 機能 : 領域の＋方向/−方向算出
       * 入力 : pArea[] 領域座標
       * 出力 : -1:エラー
       *           1:プラス方向
       *           2:マイナス方向
       ******************************************************************************/
        public int GetPolWise(List<BasePoint> pArea)
        {
            // Fewer than two points cannot form a signed area, so −1.
            if (pArea.Count < 2) return -1;

            double dXS, dYS, dXE, dYE, dSx, dSy;
            dSx = dSy = 0;
            // Accumulates the trapezoid terms (yE + yS)(xE − xS)/2 over all edges, wrapping the
            // last point to the first. This sum is the negative of the usual signed area, so with
            // Y upward a clockwise polygon gives a positive sum. Example: (0,0),(1,0),(1,1),(0,1)
            // gives 0 + 0 − 1 + 0 = −1, so 2 is returned; the reverse order returns 1.
            for (int i = 0; i < pArea.Count; i++)
            {
                dXS = pArea[i].X;
                dYS = pArea[i].Y;
                if (i != pArea.Count - 1)
                {
                    dXE = pArea[i + 1].X;
                    dYE = pArea[i + 1].Y;
                }
                else
                {
                    dXE = pArea[0].X;
                    dYE = pArea[0].Y;
                }
                //点1と点2の面積値計算　算出
                dSx = (dYE + dYS) * (dXE - dXS) / 2;
                //＋面積累積値計算
                dSy += dSx;
            }
            // Zero area, such as collinear points, falls through to 2.
            if (dSy > 0) return 1;
            else return 2;
        }


        /******************************************************************************
       * 名称 : 領域の面積算出
       * 機能 : 領域の面積算出
       * 入力 : pArea[] 領域座標
       * 出力 : -1:エラー
       * 領域面積値
       ******************************************************************************/
        public double GetCalcArea(List<BasePoint> pArea)
        {
            // Same trapezoid sum as GetPolWise with the sign removed; fewer than two points return
            // −1, which a caller must not mistake for an area.
            if (pArea.Count < 2) return -1;

            double dXS, dYS, dXE, dYE, dSx, dSy;
            dSx = dSy = 0;
            // Works whether or not the last point repeats the first, because a repeated closing
            // point forms an edge with zero X extent that adds nothing. The unit square returns 1;
            // a self-intersecting outline returns the magnitude of its net signed area.
            for (int i = 0; i < pArea.Count; i++)
            {
                dXS = pArea[i].X;
                dYS = pArea[i].Y;
                if (i != pArea.Count - 1)
                {
                    dXE = pArea[i + 1].X;
                    dYE = pArea[i + 1].Y;
                }
                else
                {
                    dXE = pArea[0].X;
                    dYE = pArea[0].Y;
                }
                //点1と点2の面積値計算　算出
                dSx = (dYE + dYS) * (dXE - dXS) / 2;
                //＋面積累積値計算
                dSy += dSx;
            }
            // Absolute value makes the result independent of vertex order.
            return Math.Abs(dSy);
        }


        /******************************************************************************
    * method   : GetGravityCenter
    * Input    : pArea:  領域の点の配置
    * Output   : gravityCenter:   求めた重心座標点
    * 戻り値   :  領域の面積値
    * function : 領域pAreaの重心位置座標を求める。
    *            面積が 0 のときは平均値を用いる
    *             gravityCenter の初期値は有効にします。
    *  
    * notClosedCount: 領域座標配置の終了点の直前を指定する。最後の点は求めるMemoryに含めない。
    ******************************************************************************/
        public static double GetGravityCenter(List<BasePoint> pArea, ref BasePoint gravityCenter, int notClosedCount = 0)
        {

            // Computes the area-weighted centroid by splitting the polygon into triangles fanned
            // from the incoming gravityCenter: each edge with that reference point forms a
            // triangle whose signed area and centroid are accumulated. The incoming value only
            // acts as the local origin, which is added back at the end, so for a polygon with
            // nonzero area any starting value gives the same result up to rounding. Example:
            // square (0,0),(2,0),(2,2),(0,2) from origin (0,0) gives triangle areas 0, 2, 2, 0,
            // weighted sums 4 and 4, centroid (1,1), return value 4.
            double Xi, Yi, Xi_1, Yi_1, Di_1;
            double Dt = 0;

            // Up to two points have no area: no points gives the origin, one gives that point, two
            // give their midpoint, and the returned area is 0 in every case; any incoming
            // gravityCenter is overwritten here.
            if (pArea.Count <= 2)
            {
                if (pArea.Count <= 0)
                {
                    gravityCenter.X = 0.0;
                    gravityCenter.Y = 0.0;
                }
                else if (pArea.Count <= 1)
                {
                    gravityCenter.X = pArea[0].X;
                    gravityCenter.Y = pArea[0].Y;
                }
                else
                {
                    gravityCenter.X = (pArea[0].X + pArea[1].X) / 2.0;
                    gravityCenter.Y = (pArea[0].Y + pArea[1].Y) / 2.0;
                }
                return Dt;
            }

            // notClosedCount may only be Count − 1 or Count; any other value, including the
            // default 0, becomes Count. Pass Count − 1 when the last point repeats the first, so
            // the loop stops before it and closes back to point 0 itself.
            if (notClosedCount < pArea.Count - 1 || pArea.Count < notClosedCount)
                notClosedCount = pArea.Count;


            // From here notClosedCount bounds every loop, and vertex index notClosedCount − 1 is
            // joined back to vertex 0.
            int i = 0;

            double sumX, sumY;
            sumX = sumY = 0;
            double sumX2, sumY2;
            sumX2 = sumY2 = 0;

            Di_1 = Dt = 0;


            // Each pass handles the edge from vertex i to the next used vertex, with coordinates
            // taken relative to the reference point.
            for (i = 0; i < notClosedCount; i++)
            {

                // sumX and sumY collect the plain vertex offsets, used only when the total area
                // turns out to be 0.
                sumX += (Xi = (pArea[i].X - gravityCenter.X));
                sumY += (Yi = (pArea[i].Y - gravityCenter.Y));

                // The last used vertex pairs with vertex 0, closing the polygon without needing a
                // repeated point.
                if (i != notClosedCount - 1)
                {
                    Xi_1 = pArea[i + 1].X - gravityCenter.X;
                    Yi_1 = pArea[i + 1].Y - gravityCenter.Y;
                }
                else
                {
                    Xi_1 = pArea[0].X - gravityCenter.X;
                    Yi_1 = pArea[0].Y - gravityCenter.Y;
                }
                // Half the cross product of the two offsets is the signed area of the triangle
                // (reference, vertex i, vertex i+1), positive for counterclockwise turns when Y
                // grows upward.
                Di_1 = (Xi * Yi_1 - Yi * Xi_1) / 2.0;


                Dt += Di_1;

                // The triangle's centroid relative to the reference is the mean of its three
                // corners, one of which is the origin, hence the sum of two offsets divided by 3.
                double pcX = (Xi + Xi_1) / 3.0;
                double pcY = (Yi + Yi_1) / 3.0;

                sumX2 += Di_1 * pcX;
                sumY2 += Di_1 * pcY;
            }


            // A zero total area, e.g. all points collinear or areas cancelling exactly, would
            // divide by zero, so the plain average of the used vertices is returned instead.
            if (Dt == 0.0)
            {
                gravityCenter.X += sumX / (notClosedCount);
                gravityCenter.Y += sumY / (notClosedCount);
            }
            else
            {
                gravityCenter.X += sumX2 / Dt;
                gravityCenter.Y += sumY2 / Dt;
            }

            // The signed total area is returned: positive for counterclockwise order with Y
            // upward, and 0 for the degenerate cases above.
            return Dt;
        }






        /******************************************************************************
       * 名称: 方向点算出
       * 機能: 方向点算出
       * 入力: pV1S, pV1E, pV2S, pV2E, dAngle
       * 出力: 0:  正常に初期化された。
       *            -1:一次元ベクトル場合はエラー
       ******************************************************************************/
        public static int GetVector2DAngle(BasePoint pV1S, BasePoint pV1E, BasePoint pV2S, BasePoint pV2E, ref double dAngle)
        {

            // Returns the signed angle in radians from the first vector to the second, in [−π, π]:
            // the magnitude comes from Math.Acos of the normalised dot product and the sign from
            // the cross product. Example: v1 = (1,0), v2 = (0,1) gives cross 1, dot 0, so +π/2; v2
            // = (0,−1) gives −π/2.
            dAngle = 0;
            BasePoint stVec1 = new BasePoint(pV1E.X - pV1S.X, pV1E.Y - pV1S.Y);
            BasePoint stVec2 = new BasePoint(pV2E.X - pV2S.X, pV2E.Y - pV2S.Y);
            double L1 = Math.Sqrt(Math.Pow(stVec1.X, 2) + Math.Pow(stVec1.Y, 2));
            double L2 = Math.Sqrt(Math.Pow(stVec2.X, 2) + Math.Pow(stVec2.Y, 2));

            // A zero-length vector has no direction; −1 is returned with dAngle left at 0.
            if (L1 == 0 || L2 == 0)
                return -1;

            // dYTmp is the normalised cross product, i.e. the sine of the turn from vector 1 to
            // vector 2; its sign is kept for the final step.
            double dYTmp = (stVec1.X * stVec2.Y - stVec1.Y * stVec2.X) / (L1 * L2); //正規化
            dAngle = (double)Math.Asin((double)dYTmp); //θ算出

            // The cosine from the normalised dot product fixes the size of the angle in [0, π].
            double dCosTmp = (stVec1.X * stVec2.X + stVec1.Y * stVec2.Y) / (L1 * L2);
            dAngle = (double)Math.Acos((double)dCosTmp);

            // A negative sine means a clockwise turn, so the angle is negated.
            if (dYTmp < 0)
            {
                dAngle = dAngle * -1;
            }
            return 0;
        }



        /******************************************************************************
       * 名称 : 方向点算(度)
       * 機能 : 方向点算(度)
       * 入力 : pV1S pV1E pV2S pV2E dAngle
       * 出力 : 0:  正常に初期化された。
       *                 -1:一次元ベクトル場合はエラー
       ******************************************************************************/
        public static int GetVector2DDegree(BasePoint pV1S, BasePoint pV1E, BasePoint pV2S, BasePoint pV2E, ref double dAngle)
        {
            // Calls GetVector2DAngle and converts its radians to degrees; the conversion is
            // applied even when −1 is returned, which leaves dAngle at 0.
            int nType = GetVector2DAngle(pV1S, pV1E, pV2S, pV2E, ref dAngle);

            // Math.Atan2(1, 1) is π/4, so multiplying by 4 gives π; the conversion here therefore
            // uses Math.PI precision rather than the 11-decimal constant of GetRadianToDegree.
            double M_PI = Math.Atan2(1, 1) * 4;
            dAngle = dAngle * (180 / M_PI);

            return nType;
        }



        /******************************************************************************
        * 名称 :指定した2つの座標により、角度を求める
        * 機能 : 直線の角度求める
        * 入力 :　p1_s p1_e 直線の位置(始点～終点)
        * 出力 : dReturn ：Radianの角度を応答する。
        ******************************************************************************/
        public double GetLineAngle(BasePoint stLSP, BasePoint stLEP)
        {
            // Direction of the vector from start to end, from Math.Atan2, in (−π, π] radians.
            // Example: (0,0) to (0,−1) gives −π/2; equal points give 0, since Math.Atan2(0, 0) is
            // 0.
            double dx = 0;
            dx = stLEP.X - stLSP.X;
            // The dy argument comes first, as Math.Atan2 requires.
            return Math.Atan2(stLEP.Y - stLSP.Y,dx);
        }



        /******************************************************************************
       * 名称 :指定した座標により、線分の角度を求める
       * 機能 : 線分の角度を求める
       * 入力 :pt1 pt2 直線の位置(pt1:始点 pt2:終点)
       * 出力 : Radianの角度
       ******************************************************************************/
        public double GetLineAngle(float[] pt1, float[] pt2)
        {
            // Copies the first two elements of each array and reuses the BasePoint overload.
            BasePoint[] stPnt = { new BasePoint(), new BasePoint() };
            stPnt[0].X = pt1[0];
            stPnt[0].Y = pt1[1];
            stPnt[1].X = pt2[0];
            stPnt[1].Y = pt2[1];
            return GetLineAngle(stPnt[0], stPnt[1]);

        }

        /******************************************************************************
        * 名称 :指定した座標により、線分の角度を求める
        * 機能 : ２線分の角度を求める
        * 入力 :pLine1 pLine2 線分
        * 出力 : dDegAng ２線分の角度(度)
        ******************************************************************************/
        public int GetLine2DAngle(BaseLine pLine1, BaseLine pLine2, ref double dDegAng)
        {
            BasePoint[] stPnt1 = new BasePoint[2];
            BasePoint[] stPnt2 = new BasePoint[2];
            stPnt1[0] = new BasePoint();
            stPnt1[1] = new BasePoint();
            stPnt2[0] = new BasePoint();
            stPnt2[1] = new BasePoint();
            stPnt1[0].X = pLine1.X1;
            stPnt1[0].Y = pLine1.Y1;
            stPnt1[1].X = pLine1.X2;
            stPnt1[1].Y = pLine1.Y2;
            stPnt2[0].X = pLine2.X1;
            stPnt2[0].Y = pLine2.Y1;
            stPnt2[1].X = pLine2.X2;
            stPnt2[1].Y = pLine2.Y2;

            double dLen1, dLen2;
            dLen1 = GetLineLen(stPnt1[0], stPnt1[1]);
            dLen2 = GetLineLen(stPnt2[0], stPnt2[1]);
            // A zero-length line has no direction; only an exact length of 0 triggers −1, with
            // dDegAng left unchanged.
            if (dLen1 == 0 || dLen2 == 0)
                return -1;


            // Both directions come from Math.Atan2, so each lies in (−180, 180] degrees and their
            // difference in (−360, 360).
            double dBase = GetRadianToDegree(GetLineAngle(stPnt1[0], stPnt1[1]));
            double dObject = GetRadianToDegree(GetLineAngle(stPnt2[0], stPnt2[1]));
            // A negative difference gets 360 added, which maps the whole range onto [0, 360).
            double dDiff = dBase - dObject;
            if (dDiff < 0)
                dDegAng = 360.0f - Math.Abs(dDiff);
            else
                dDegAng = dDiff;

            return 0;

        }


        /******************************************************************************
       * 名称 :2つの直線の交点座標取得
       * 機能 :2つの直線の交点座標取得
       * 入力 :line1 line2 直線の位置(line1:始点～終点 line2:始点～終点)
       * 出力 :stPnt 交点座標
       *       0:正常 交点あり
       *      -1:異常 交点なし
       ******************************************************************************/
        public int GetCrossLine(BaseLine line1, BaseLine line2, ref BasePoint stPnt)
        {
            // Packs the two lines as start 1, end 1, start 2, end 2, the order the list overload
            // requires.
            List<BasePoint> stPnts = new List<BasePoint>();
            stPnts.Add(new BasePoint(line1.X1, line1.Y1));
            stPnts.Add(new BasePoint(line1.X2, line1.Y2));
            stPnts.Add(new BasePoint(line2.X1, line2.Y1));
            stPnts.Add(new BasePoint(line2.X2, line2.Y2));

            return GetCrossLine(stPnts, ref stPnt);
        }



        /******************************************************************************
       * 名称 :2つの直線の交点座標取得
       * 機能 :2つの直線の交点座標取得
       * 入力 :pPos 直線の位置(始点1～終点1,始点2～終点2)
       * 出力 :　0:正常 交点あり
       *        -1:異常 交点なし
       ******************************************************************************/
        public int GetCrossLine(List<BasePoint> pPos, ref BasePoint stPnt)
        {
            try
            {
                // Exactly four points are required, two per line; any other count returns −1 with
                // stPnt untouched.
                if (pPos.Count != 4) return (-1);

                double sl1 = pPos[1].Y - pPos[0].Y;
                double sl2 = pPos[0].X - pPos[1].X;
                double med1 = pPos[0].Y * pPos[1].X - pPos[0].X * pPos[1].Y;

                double bl1 = pPos[3].Y - pPos[2].Y;
                double bl2 = pPos[2].X - pPos[3].X;
                double med2 = pPos[2].Y * pPos[3].X - pPos[2].X * pPos[3].Y;

                if (Math.Abs(sl1 - bl1) < 0 || Math.Abs(sl2 - bl2) < 0) return -1; //交差なし

                // ens is the determinant of the two-line system; a value near zero means the lines
                // are parallel or a line has zero length.
                double ens = sl1 * bl2 - bl1 * sl2;

                // With a determinant below 0.00001 there is no unique intersection, so the
                // endpoints are examined instead.
                if (Math.Abs(ens) < 0.00001) //平行の場合
                {
                    // Collects the endpoints that are more than 0.1 from every endpoint already
                    // kept; if only two distinct points remain, both lines join the same two
                    // points, in either direction.
                    List<BasePoint> xlstPnt = new List<BasePoint>();
                    foreach (BasePoint pn in pPos)
                    {
                        if (xlstPnt.Count == 0)
                        {
                            xlstPnt.Add(pn);
                        }
                        else
                        {
                            bool isAdd = false;
                            foreach (BasePoint pn2 in xlstPnt)
                            {
                                if (GetSamPoint(pn2, pn, 0.1) == 0)
                                {
                                    isAdd = true;
                                    break;
                                }
                            }
                            if (!isAdd) xlstPnt.Add(pn);
                        }
                    }
                    if (xlstPnt.Count == 2)
                    {
                        stPnt.X = (pPos[0].X + pPos[1].X) / 2.0;
                        stPnt.Y = (pPos[0].Y + pPos[1].Y) / 2.0;
                        return 0; //交差あり
                    }
                    return (-1); //交差なし
                }

                double daa = sl1 * sl1 + sl2 * sl2;
                double dbb = bl1 * bl1 + bl2 * bl2;
                double dsn = ens * ens / (daa * dbb);
                //交点パラメータを算出
                stPnt.X = -(bl2 * med1 - sl2 * med2) / ens;
                // Together with the X line above this is Cramer's rule for the two infinite lines,
                // so the point may lie outside both segments; GetCrossOnLine checks segment
                // membership afterwards. Example: (0,0)–(2,2) and (0,2)–(2,0) give ens = −8, med1
                // = 0, med2 = 4 and the point (1,1).
                stPnt.Y = -(-bl1 * med1 + sl1 * med2) / ens;

                return 0;
            }
            catch
            {
                throw;
            }
        }

        public int GetCrossLine(float[] line1, float[] line2, ref float[] pt2)
        {
            // Each line array is laid out x1, y1, x2, y2; the four points are copied into a list
            // for the list overload.
            List<BasePoint> stPnts = new List<BasePoint>();
            BasePoint[] stptPos = { new BasePoint(), new BasePoint(), new BasePoint(), new BasePoint() };
            BasePoint stPnt = new BasePoint();

            stptPos[0].X = line1[0];
            stptPos[0].Y = line1[1];
            stptPos[1].X = line1[2];
            stptPos[1].Y = line1[3];
            stptPos[2].X = line2[0];
            stptPos[2].Y = line2[1];
            stptPos[3].X = line2[2];
            stptPos[3].Y = line2[3];

            stPnts.Add(stptPos[0]);
            stPnts.Add(stptPos[1]);
            stPnts.Add(stptPos[2]);
            stPnts.Add(stptPos[3]);


            // pt2 is written only when an intersection is reported, so on −1 it keeps whatever the
            // caller passed in.
            int t_iRtn = GetCrossLine(stPnts, ref stPnt);
            if (t_iRtn == 0)
            {
                pt2[0] = (float)stPnt.X;
                pt2[1] = (float)stPnt.Y;

            }

            return t_iRtn;
        }

        public int GetCrossOnLine(float[] line1, float[] line2, ref float[] pt2)
        {
            try
            {
                // Finds the intersection of the two infinite lines and then requires it to lie on
                // both segments; the return value is 0 only in that case.
                List<BasePoint> posList = new List<BasePoint>();
                BasePoint stPnt = new BasePoint();

                BasePoint stPS1 = new BasePoint();
                BasePoint stPE1 = new BasePoint();
                BasePoint stPS2 = new BasePoint();
                BasePoint stPE2 = new BasePoint();

                stPS1.X = line1[0];
                stPS1.Y = line1[1];
                stPE1.X = line1[2];
                stPE1.Y = line1[3];
                stPS2.X = line2[0];
                stPS2.Y = line2[1];
                stPE2.X = line2[2];
                stPE2.Y = line2[3];

                posList.Add(stPS1);
                posList.Add(stPE1);
                posList.Add(stPS2);
                posList.Add(stPE2);

                // pt2 is filled as soon as the lines intersect, before the segment check, so a
                // caller that gets −1 may still find coordinates written there.
                if (GetCrossLine(posList, ref stPnt) == 0)
                {
                    pt2[0] = (float)stPnt.X;
                    pt2[1] = (float)stPnt.Y;

                    // GetLineLR with dispPoint true uses Coord.DIST, so points on a segment or
                    // within that distance of its ends count as on it.
                    if (GetLineLR(stPS1, stPE1, stPnt, true) == 0 && GetLineLR(stPS2, stPE2, stPnt, true) == 0)
                    {
                        return 0;
                    }
                }
                return -1;
            }
            catch
            {
                throw;
            }
        }


        /******************************************************************************
        * 名称 : 角度を使用して、指定した距離の座標値を求める (点積み)
        * 機能 : 角度を使用して、指定した距離の座標値を求める (点積み)
        *
        * 入力 : stKi 基準座標点、ang 角度、dist 指定距離
        * 出力 : stPnt 座標点
        *
        * 戻り値 : 0：正常
        ******************************************************************************/
        public int GetMakePoint(BasePoint stKi, double ang, double dist, ref BasePoint stPnt)
        {
            // Places a point at distance dist from stKi in the direction ang degrees, measured
            // counterclockwise from +X when Y grows upward. Example: stKi (1,1), ang 90, dist 2
            // gives (1,3) exactly.
            double dTheta = this.GetDegreeToRadian(ang);

            double dCos;
            // Cosine is forced to exactly 0 within 0.1 degree of 90 or 270 so vertical moves keep
            // X exact; the angle is not normalised, so −90 or 450 take the Math.Cos path instead.
            if (Math.Abs(ang - 90) < 0.1) //90度直線
            {
                dCos = 0;
            }
            else if (Math.Abs(ang - 270) < 0.1)
            {
                dCos = 0;
            }
            else
            {
                dCos = Math.Cos(dTheta);
            }

            double dSin;
            // Sine is forced to 0 within 0.1 degree of 180 or 360; at 0 degrees Math.Sin already
            // returns 0 exactly.
            if (Math.Abs(ang - 180) < 0.1) //0度直線
            {
                dSin = 0;
            }
            else if (Math.Abs(ang - 360) < 0.1)
            {
                dSin = 0;
            }
            else
            {
                dSin = Math.Sin(dTheta);
            }

            // The snapping also applies to nearby angles such as 90.05, which then move exactly
            // along the axis.
            stPnt.X = stKi.X + dCos * dist;
            stPnt.Y = stKi.Y + dSin * dist;

            return 0;
        }


        /******************************************************************************
        * 名称 : 角度を使用して、指定した距離の座標値を求める
        * 機能 : 角度を使用して、指定した距離の座標値を求める
        *
        * 入力 : stKi 基準座標点、ang 角度(ラジアン)、dist 指定距離
        * 出力 : stPnt 座標点
        *
        * 戻り値 : 0：正常
        ******************************************************************************/
        public int GetMakePointRag(BasePoint stKi, double ragAng, double dist, ref BasePoint stPnt)
        {
            // Same construction as GetMakePoint but with the angle in radians; the snaps convert
            // it to degrees and compare against 90 and 270 with Coord.CompareValue at tolerance
            // 0.1, forcing the cosine to 0 when either comparison returns 0.
            double dCos;
            if (Coord.CompareValue(this.GetRadianToDegree(ragAng), 90, 0.1) == 0 || //90度直線
                Coord.CompareValue(this.GetRadianToDegree(ragAng), 270, 0.1) == 0)
            {
                dCos = 0;
            }
            else
            {
                dCos = Math.Cos(ragAng);
            }

            double dSin;
            // The sine is forced to 0 when the degree value compares as 0 against 180 or 360; only
            // these four positive degree values are compared, so an angle such as −π/2 uses
            // Math.Cos and Math.Sin directly.
            if (Coord.CompareValue(this.GetRadianToDegree(ragAng), 180, 0.1) == 0 || //0度直線
                Coord.CompareValue(this.GetRadianToDegree(ragAng), 360, 0.1) == 0)
            {
                dSin = 0;
            }
            else
            {
                dSin = Math.Sin(ragAng);
            }
            // Adds the scaled direction to the base point; the return value is always 0.
            stPnt.X = stKi.X + dCos * dist;
            stPnt.Y = stKi.Y + dSin * dist;
            return 0;
        }


        /******************************************************************************
        * 名称 : 橢円上の座標値取得処理
        * 機能 : 橢円上の座標値取得処理
        *
        * 入力 : stSp 橢円円心座標  lRadius 長軸の長さ
        *        sRadius 短軸の長さ ang 角度
        *               Bevel   橢円の傾斜
        *
        * 出力 : stP 取得した座標
        *
        * 戻り値 : 0：正常
        ******************************************************************************/
        public int GetMakePoint(BasePoint stSp, double lRadius, double sRadius, double ang, double Bevel, ref BasePoint stP)
        {
            // Computes the point on an ellipse in polar form: the radius at angle ang measured
            // from the major axis is r·r2 / √((r·sin)² + (r2·cos)²), and the point is then rotated
            // by Bevel around the centre. Both angles are in degrees, and 0.017453292519944444 is
            // π/180. Example: lRadius 4, sRadius 2, ang 90, Bevel 0 gives rr = 8/√16 = 2 and the
            // point (cx, cy + 2); ang 0 gives rr = 4 and (cx + 4, cy).
            double kx = stSp.X; //補正した座標値
            double x;
            double y;
            double ky = stSp.Y;
            double r = lRadius;
            double r2 = sRadius;
            double th2 = Bevel;
            double th1 = ang;
            double rr;

            // ang is a true polar angle from the centre, not the parametric angle of x = a·cos t,
            // so the returned point lies exactly on the ray at that angle.
            rr = (r * r2) / (Math.Sqrt(r * Math.Sin(th1 * 0.017453292519944444) * (r * Math.Sin(th1 * 0.017453292519944444)) + r2 *
            Math.Cos(th1 * 0.017453292519944444) * (r2 * Math.Cos(th1 * 0.017453292519944444))));

            // Bevel is added after the radius is found, which rotates the whole ellipse about its
            // centre.
            x = kx + rr * Math.Cos((th2 + th1) * 0.017453292519944444);
            y = ky + rr * Math.Sin((th2 + th1) * 0.017453292519944444);

            stP.X = x;
            stP.Y = y;

            return 0;
        }



        /******************************************************************************
        * 名称 : 座標点が弧領域に位置するかどうかをチェックする。
        * 機能 : 座標点が弧領域に位置するかどうかをチェックする。
        *
        * 入力 : pCp 弧領域の中心座標 ，　Radius 弧領域の半径
        *        sang 開始角度(ラジアン)， eang 終了角度(ラジアン) ，　stPnt チェック座標点
        *
        * 出力 : 無し
        *
        * 戻り値 : チェック結果
        *     0 弧領域の外部に
        *     1 弧領域の上，内部
        ******************************************************************************/
        public int CheakArcInOut(BasePoint pCp, double Radius, double sang, double eang, BasePoint stPnt)
        {
            // Points farther than Radius from the centre are outside; a point exactly at Radius
            // continues to the angle test.
            if (GetLineLen(pCp, stPnt) > Radius)
            {
                return 0; //弧領域の外部
            }

            while (sang - 6.28318530718 > -0.00001) sang -= 6.28318530718;
            while (sang < -0.00001) sang += 6.28318530718;
            while (eang - 6.28318530718 > -0.00001) eang -= 6.28318530718;
            while (eang < -0.00001) eang += 6.28318530718;

            // The loops above bring sang and eang into roughly [0, 2π) with 0.00001 tolerance, so
            // 2π itself becomes 0; the point's direction from the centre is normalised the same
            // way.
            double theta = GetLineAngle(pCp, stPnt);
            while (theta - 6.28318530718 > -0.00001) theta -= 6.28318530718;
            while (theta < -0.00001) theta += 6.28318530718;

            // For an arc whose end angle is not below its start angle, the point is inside when
            // its angle lies between them inclusive.
            if (theta >= sang && theta <= eang && (eang - sang > -0.00001)) //弧領域の上、内部
            {
                return 1;
            }
            else if ((theta >= sang) || (theta <= eang)) //0度をまたぐ弧の場合
            {
                // When eang is below sang the arc passes through 0 radians, so an angle at or
                // above sang or at or below eang is inside. Example: sang 4.712, eang 1.571: angle
                // 0.1 is inside, angle π is outside. A point at the centre has direction 0 and is
                // inside only when 0 lies within the arc.
                if (eang - sang < -0.00001)
                    return 1;
            }

            //弧領域の外部
            return 0;
        }


        /******************************************************************************
        * 名称 : 指定した距離の矩形を登録するメソッド
        * 機能 : 指定した距離の矩形を登録するメソッド
        *
        * 入力 : pCp 弧領域の中心座標 ，　dist 矩形の片側の長さ
        *
        * 出力 : pArea 矩形座標
        *
        * 戻り値 : 0：正常
        ******************************************************************************/
        public int CheakArcInOut(BasePoint pCp, double dist, ref List<BasePoint> pArea)
        {
            // Builds a square of half-side dist around pCp, corners in the order (+,+), (−,+),
            // (−,−), (+,−), which is counterclockwise when Y grows upward.
            BasePoint[] pt = { new BasePoint(), new BasePoint(), new BasePoint(), new BasePoint() };

            pt[0].X = pCp.X + dist;
            pt[0].Y = pCp.Y + dist;
            pt[1].X = pCp.X - dist;
            pt[1].Y = pCp.Y + dist;
            pt[2].X = pCp.X - dist;
            pt[2].Y = pCp.Y - dist;
            pt[3].X = pCp.X + dist;
            pt[3].Y = pCp.Y - dist;
            // The corners are appended to whatever pArea already holds; nothing is cleared, so a
            // reused list grows by four each call.
            for (int i = 0; i < 4; i++)
                pArea.Add(pt[i]);

            return 0;
        }


        /******************************************************************************
       * 名称 : ３点を通過する円の中心座標を求める
       * 機能 : ３点を通過する円の中心座標を求める
       *
       * 入力 : pCp 通過点１　pPos1 通過点２　pPos2 通過点３
       * 出力 : stPnt 円の中心 ，　dRadius 半径
       *
       * 戻り値 : 0：正常 -1：エラー
       ******************************************************************************/
        public int Get3PCircle(BasePoint pCp,
        BasePoint pPos1,
        BasePoint pPos2,
        ref BasePoint stPnt,
        ref double dRadius)
        {
            // Finds the circumcentre as the intersection of the perpendicular bisectors of chords
            // pCp–pPos1 and pPos1–pPos2, then takes the radius as the distance to pCp. Example:
            // (0,0), (2,0), (2,2): the first chord is horizontal, so its bisector is x = 1; the
            // second is vertical, so its bisector is y = 1; centre (1,1), radius √2.
            double otosi1_x = 0;
            double otosi1_y = 0;
            double a1 = 0;
            double b1 = 0;

            double a2 = 0;
            double b2 = 0;
            double[] medi = new double[2];
            double[] medi2 = new double[2];

            // Midpoints of the two chords; each bisector passes through one of them.
            medi[0] = (pCp.X + pPos1.X) / 2;
            medi[1] = (pCp.Y + pPos1.Y) / 2;
            medi2[0] = (pPos1.X + pPos2.X) / 2;
            medi2[1] = (pPos1.Y + pPos2.Y) / 2;

            // Chord directions in degrees; values below −1 are shifted by 360 so that vertical and
            // horizontal chords can be recognised by comparing with 0, 90, 180, 270 and 360.
            double dx1 = GetRadianToDegree(GetLineAngle(pCp, pPos1));
            if (dx1 < -1)
                dx1 = 360.0f - Math.Abs(dx1);
            double dx2 = GetRadianToDegree(GetLineAngle(pPos1, pPos2));
            if (dx2 < -1)
                dx2 = 360.0f - Math.Abs(dx2);
            int ttx1 = 0;
            int ttx2 = 0;
            int tty1 = 0;
            int tty2 = 0;
            // A horizontal chord has a vertical bisector (x fixed, flag ttx); a vertical chord has
            // a horizontal bisector y = mid Y with slope 0 (flag tty). Otherwise the bisector
            // slope is the negative reciprocal −dx/dy and the intercept makes it pass through the
            // midpoint.
            if (Math.Abs(dx1) < 0.0001 || Math.Abs(dx1 - 180) < 0.0001 || Math.Abs(dx1 - 360) < 0.0001)
            {
                ttx1 = 1;
            }
            else if (Math.Abs(dx1 - 90) < 0.0001 || Math.Abs(dx1 - 270) < 0.0001)
            {
                //1:Y 始点終点 同じ値
                a1 = 0.0f;
                b1 = medi[1];
                tty1 = 1;
            }
            else
            {
                // Safe from division by zero here because vertical chords took the previous
                // branch.
                a1 = ((pPos1.X - pCp.X) / (pPos1.Y - pCp.Y)) * -1;
                b1 = medi[1] - a1 * medi[0];
            }
            if (Math.Abs(dx2) < 0.0001 || Math.Abs(dx2 - 180) < 0.0001 || Math.Abs(dx2 - 360) < 0.0001)
            {
                ttx2 = 1;
            }
            else if (Math.Abs(dx2 - 90) < 0.0001 || Math.Abs(dx2 - 270) < 0.0001)
            {
                //始点終点 同じ値
                a2 = 0.0f;
                b2 = medi2[1];
                tty2 = 1;
            }
            else
            {
                a2 = ((pPos2.X - pPos1.X) / (pPos2.Y - pPos1.Y)) * -1;
                b2 = medi2[1] - a2 * medi2[0];
            }



            // Two vertical or two horizontal bisectors are parallel, meaning the three points are
            // collinear along an axis, so −1.
            if (ttx1 == 1 && ttx2 == 1) return -1;
            if (tty1 == 1 && tty2 == 1) return -1;


            // A vertical bisector fixes X, and Y then comes from the other bisector's slope and
            // intercept.
            if (ttx1 == 1)
            {
                otosi1_x = medi[0];
                otosi1_y = a2 * otosi1_x + b2;
            }
            else if (ttx2 == 1)
            {
                otosi1_x = medi2[0];
                otosi1_y = a1 * otosi1_x + b1;
            }
            else
            {
                // Equal slopes mean parallel bisectors, i.e. collinear points; the comparison is
                // exact, so nearly collinear points produce a very distant centre instead of −1.
                if (a1 == a2) return -1;
                otosi1_x = (b2 - b1) / (a1 - a2);
                otosi1_y = a1 * otosi1_x + b1;
            }

            // Radius is the distance from the centre to the first point; the other two are
            // equidistant up to rounding.
            double dx;
            dx = otosi1_x - pCp.X;
            double dy;
            dy = otosi1_y - pCp.Y;
            double hypotenuse;
            hypotenuse = Math.Sqrt(dx * dx + dy * dy);

            stPnt.X = otosi1_x;
            stPnt.Y = otosi1_y;
            // The radius passes through float before being stored, so it keeps only about seven
            // significant digits.
            dRadius = (float)hypotenuse;

            return 0;
        }


        /******************************************************************************
       * 名称 : 指定した点と直線の平行直線上の２点を求めるメソッド
       * 機能 : 指定した点と直線の平行直線上の２点を求めるメソッド
       *
       * 入力 : pPos1 指定した線分の始点　 pPos2　指定した線分上の終点
       *　　　　  dwDis 平行直線との距離値
       * 出力 : stSPara 平行直線の始点　stEPara 平行直線の終点
       *
       * 戻り値 : 0：正常
       ******************************************************************************/
        public int GetParallelPoint(BasePoint pPos1, BasePoint pPos2, double dwDis, ref BasePoint stSPara, ref BasePoint stEPara)
        {

            // Offsets both endpoints by dwDis along the segment's normal. After the sign flip and
            // division by the length, each point moves by (b, −a)·dwDis/length, which is to the
            // right of the direction pPos1→pPos2 when Y grows upward. Example: (0,0)–(10,0) with
            // dwDis 2 gives (0,−2)–(10,−2); a negative distance moves left.
            dwDis = dwDis * (-1);
            double newSaX, newSaY, newSbX, newSbY;

            //線分の長さを求める
            double a = pPos2.X - pPos1.X;
            double b = pPos2.Y - pPos1.Y;
            double oldLenV = Math.Sqrt(a * a + b * b);

            // For a zero-length segment the division is skipped; a and b are both 0 then, so the
            // output points equal the input points.
            if (oldLenV != 0)
                dwDis = dwDis / oldLenV;

            // Adding the perpendicular vector (−b, a) scaled by the negated distance produces the
            // rightward shift described above.
            newSaX = pPos1.X - b * dwDis;
            newSaY = pPos1.Y + a * dwDis;

            newSbX = pPos2.X - b * dwDis;
            newSbY = pPos2.Y + a * dwDis;

            stSPara.X = newSaX;
            stSPara.Y = newSaY;
            stEPara.X = newSbX;
            stEPara.Y = newSbY;

            return 0;
        }


        /******************************************************************************
       * 名称 : 指定した２点から一番小さいXＹ値の点を求める
       * 機能 : 指定した２点から一番小さいXＹ値の点を求める　
       * 入力 : pPos, pPos2 2点
       * 出力 : 一番小さい座標点
       *　0：正常
       ******************************************************************************/
        public int Min2Pt(BasePoint pPos, BasePoint pPos2, ref BasePoint pMin)
        {

            // Takes the smaller X and the smaller Y independently, so the result can mix
            // coordinates from both points: (1,5) and (3,2) give (1,2). Ties take pPos2's value.
            pMin.X = (pPos.X - pPos2.X) < 0 ? pPos.X : pPos2.X;
            pMin.Y = (pPos.Y - pPos2.Y) < 0 ? pPos.Y : pPos2.Y;

            return 0;
        }


        /******************************************************************************
       * 名称 : 指定した２点から一番大きいXＹ値の点を求める
       * 機能 : 指定した２点から一番大きいXＹ値の点を求める　
       * 入力 : pPos, pPos2 2点
       * 出力 : 一番大きい座標点
       *　0：正常
       ******************************************************************************/
        public int Max2Pt(BasePoint pPos, BasePoint pPos2, ref BasePoint pMax)
        {

            // Componentwise maximum with the same mixing and tie rule: (1,5) and (3,2) give (3,5).
            pMax.X = (pPos.X - pPos2.X) > 0 ? pPos.X : pPos2.X;
            pMax.Y = (pPos.Y - pPos2.Y) > 0 ? pPos.Y : pPos2.Y;

            return 0;
        }


        /******************************************************************************
       * 名称 : ベクトルの外積を求める
       * 機能 :    与えられた2点から外積を求める
       * 入力 : pPos,   pPos2        ２点の位置
       * 出力 : drt 計算した外積
       ******************************************************************************/
        public double GetVectExt(BasePoint pPos, BasePoint pPos2)
        {
            // Z component of the 2D cross product; positive when pPos2 lies counterclockwise from
            // pPos as seen from the origin, which CheckScopeOfAngles relies on.
            return pPos.X * pPos2.Y - pPos2.X * pPos.Y;
        }



        /******************************************************************************
       * 名称 : 円弧の角度を求める
       * 機能 : 円弧の角度を求める
       *
       * 入力 : dDegSAng 始点角度(度)　dDegEAng 終点角度(度)
       * 出力 : 無し
       *
       * 戻り値 : 指定した円弧の角度
       ******************************************************************************/
        public double GetArcAngle(double dDegSAng, double dDegEAng)
        {
            // Returns the counterclockwise sweep from the start angle to the end angle, in
            // radians, from inputs in degrees.
            double dSAng = GetDegreeToRadian(dDegSAng);
            double dEAng = GetDegreeToRadian(dDegEAng);

            // An end below the start wraps through 360. Example: 300 to 60 gives 2π − 240° = 120°
            // ≈ 2.094 rad; equal angles give 0, not a full circle.
            if (dEAng >= dSAng)
                return (dEAng - dSAng);
            else
                return (GetDegreeToRadian(360) - (dSAng - dEAng));
        }


        /******************************************************************************
       * 名称 : 領域が閉じているかの確認
       * 機能 : 指定した座標値の領域が閉じているか確認
       * 入力 : pArea 領域座標
       * 出力 : 無し
       *
       * 戻り値 : -1：エラー
       * 　　　　0：領域が閉じている
       ******************************************************************************/

        public int CheckCloseArea(List<BasePoint> pArea)
        {
            // Closed means the first and last points are exactly equal; a one-point list is
            // therefore closed (0), an empty list returns −1, and a difference of 1e−12 counts as
            // open.
            if (pArea.Count == 0) return -1;
            else if (pArea[0].X == pArea[pArea.Count - 1].X && pArea[0].Y == pArea[pArea.Count - 1].Y) return 0;

            else return -1;
        }

        /******************************************************************************
        * 名称 :線分と線分の確認
        * 機能 : 端点の一致と重なりを確認する
        * 入力 :r1_s r1_e 線分１の始点と終点　r2_s r2_e 線分２の始点と終点

        * 出力 :ist 確認結果
        ******************************************************************************/
        public void BaseGeocaa_sub2(float[] r1_s, float[] r1_e, float[] r2_s, float[] r2_e, ref int ist)
        {
            try
            {
                // Classifies two segments that BaseaGeocs reported as lying on one line (code 5).
                // Shared endpoints are checked first, each within 0.001 per axis, in a fixed
                // order: end 1 = start 2 gives −4, end 1 = end 2 gives 4, start 1 = start 2 gives
                // −3, start 1 = end 2 gives 3; the first match wins.
                float fDistance_01, fDistance_02;

                float[] pos1_mimax = { r1_s[0], r1_s[1] };
                float[] pos2_mimax = { r1_e[0], r1_e[1] };
                // Segments sharing both endpoints stop at whichever coincidence is tested first.
                if (Math.Abs(r1_e[0] - r2_s[0]) < 0.001 && Math.Abs(r1_e[1] - r2_s[1]) < 0.001)
                { //線１の終点＝線２の始点（x, y 一緒)
                    ist = -4;
                    return;
                }
                if (Math.Abs(r1_e[0] - r2_e[0]) < 0.001 && Math.Abs(r1_e[1] - r2_e[1]) < 0.001)
                { //線１の終点＝線２の終点（x, y 一緒)
                    ist = 4;
                    return;
                }
                if (Math.Abs(r1_s[0] - r2_s[0]) < 0.001 && Math.Abs(r1_s[1] - r2_s[1]) < 0.001)
                { //線１の始点＝線２の始点（x, y 一緒)
                    ist = -3;
                    return;
                }
                if (Math.Abs(r1_s[0] - r2_e[0]) < 0.001 && Math.Abs(r1_s[1] - r2_e[1]) < 0.001)
                { //線１の始点＝線２の終点（x, y 一緒)
                    ist = 3;
                    return;
                }
                // Without a shared endpoint, the sum of both lengths is compared with the diagonal
                // of the bounding box of all four endpoints; for collinear segments that diagonal
                // is the total span.
                fDistance_01 = (float)this.GetLineLen(r1_s, r1_e);
                fDistance_02 = (float)this.GetLineLen(r2_s, r2_e);
                // pos1_mimax becomes the minimum corner and pos2_mimax the maximum corner, both
                // starting from segment 1's start point.
                pos2_mimax[0] = pos1_mimax[0] = r1_s[0];
                pos2_mimax[1] = pos1_mimax[1] = r1_s[1];
                if (pos2_mimax[0] < r1_e[0]) pos2_mimax[0] = r1_e[0];
                if (pos2_mimax[0] < r2_s[0]) pos2_mimax[0] = r2_s[0];
                if (pos2_mimax[0] < r2_e[0]) pos2_mimax[0] = r2_e[0];
                if (pos1_mimax[0] > r1_e[0]) pos1_mimax[0] = r1_e[0];
                if (pos1_mimax[0] > r2_s[0]) pos1_mimax[0] = r2_s[0];
                if (pos1_mimax[0] > r2_e[0]) pos1_mimax[0] = r2_e[0];
                if (pos2_mimax[1] < r1_e[1]) pos2_mimax[1] = r1_e[1];
                if (pos2_mimax[1] < r2_s[1]) pos2_mimax[1] = r2_s[1];
                if (pos2_mimax[1] < r2_e[1]) pos2_mimax[1] = r2_e[1];
                if (pos1_mimax[1] > r1_e[1]) pos1_mimax[1] = r1_e[1];
                if (pos1_mimax[1] > r2_s[1]) pos1_mimax[1] = r2_s[1];
                if (pos1_mimax[1] > r2_e[1]) pos1_mimax[1] = r2_e[1];
                float fDistanceMax = (float)this.GetLineLen(pos2_mimax, pos1_mimax);

                // If the lengths add up to more than the span, the segments overlap (5); otherwise
                // they are apart (6). Example: (0,0)–(4,0) and (3,0)–(6,0): 4 + 3 = 7 > 6, so 5;
                // with (5,0)–(6,0): 4 + 1 = 5 < 6, so 6.
                if ((fDistance_01 + fDistance_02 - fDistanceMax) >= 0.001)
                { //線分が重なっている
                    ist = 5;
                }
                else
                {
                    ist = 6; //２つ線分交差なし
                }
            }
            catch
            {
                throw;
            }
        }

        /******************************************************************************
       * 名称 :２つの線分の重なりチェック
       * 機能 :同一直線上の２つの線分の重なりチェック
       * 入力 :q1 q2 始点、終点定まる線分１の座標
       *               r1 r2 始点、終点定まる線分２の座標
       * 出力 :ist 確認結果
       *                       0 :重ならない
       *                       1 :線分１始点の手前から重なる
       *                       2 :線分１終点の先まで重なる
       *                       3 :線分１の内部で重なる
       *                       4 :端点で一致して重なる
       *                       5 :線分２の端点が線分１の両端に一致
       ******************************************************************************/
        public void BaseGeoscn(float[] q1, float[] q2, float[] r1, float[] r2, ref int ist)
        {
            // Treats the two segments as collinear and measures where r1 and r2 fall along q1→q2:
            // xs and dd are their parameters (0 at q1, 1 at q2), computed from X unless segment 1
            // is nearly vertical, in which case from Y.
            ist = 0;
            double xs, xe, dd;
            double dctl1 = q2[0] - q1[0];
            double dctl2 = q2[1] - q1[1];
            xe = Math.Sqrt(dctl1 * dctl1 + dctl2 * dctl2);

            // Using the larger-varying coordinate keeps the divisor away from zero for vertical
            // segments; a segment with both deltas below 0.001 still divides by a tiny Y
            // difference.
            if (Math.Abs(dctl1) >= 0.001)
            {
                xs = (r1[0] - q1[0]) / (double)dctl1;
                dd = (r2[0] - q1[0]) / (double)dctl1;
            }
            else
            {
                xs = (r1[1] - q1[1]) / (double)dctl2;
                dd = (r2[1] - q1[1]) / (double)dctl2;
            }
            // Multiplying by the length xe turns parameters into signed distances: dctl is the
            // distance of r1 or r2 from q1 (negative before it), dsl the distance past q2
            // (positive beyond it). Example: q (0,0)–(10,0), r1 (−2,0), r2 (5,0): dctl1 = −2,
            // dctl2 = 5, dsl1 = −12, dsl2 = −5.
            dctl1 = xs * xe;
            dctl2 = dd * xe;
            double dsl1 = (xs - 1) * xe;
            double dsl2 = (dd - 1) * xe;

            // Both ends of segment 2 before q1, or both beyond q2, by more than 0.001 means no
            // overlap (0).
            if ((dctl1 <= (-0.001) && dctl2 <= (-0.001)) || (dsl1 >= 0.001 && dsl2 >= 0.001))
            { //線分２が線分１の外側
                ist = 0;
                return;
            }
            // r1 at q1: r2 before it gives 1, r2 at q2 gives 5 (same extent), any other r2 gives
            // 4.
            if (Math.Abs(dctl1) < 0.001)
            { //線分２の始点が線分１の始点に一致
                if (dctl2 <= -0.001)
                {
                    ist = 1;
                    return;
                }
                if (Math.Abs(dsl2) < 0.001)
                {
                    ist = 5;
                    return;
                }
                ist = 4;
                return;
            }
            else if (Math.Abs(dsl1) < 0.001)
            { //線分２の始点が線分１の終点に一致
                // r1 at q2: r2 beyond q2 gives 2, r2 at q1 gives 5, otherwise 4.
                if (dsl2 >= 0.001)
                {
                    ist = 2;
                    return;
                }
                if (Math.Abs(dctl2) < 0.001)
                {
                    ist = 5;
                    return;
                }
                ist = 4;
                return;
            }
            // r1 before q1 (r2 cannot also be strictly before, or the outside test would have
            // returned): r2 at q1 gives 1, r2 at or beyond q2 gives 4, r2 strictly inside gives 3.
            // The example above therefore yields 3.
            if (dctl1 < 0.0f)
            { //線分２の始点が線分１の始点より手前
                if (dctl2 < 0.001)
                {
                    ist = 1;
                    return;
                }
                if (dsl2 > -0.001)
                {
                    ist = 4;
                    return;
                }
                ist = 3;
                return;
            }
            else if (dsl1 > 0.0f)
            { //線分２の始点が線分１の終点より先
                // r1 beyond q2: r2 at or beyond q2 gives 2, r2 at or before q1 gives 4, otherwise
                // 3.
                if (dsl2 > -0.001)
                {
                    ist = 2;
                    return;
                }
                if (dctl2 < 0.001)
                {
                    ist = 4;
                    return;
                }
                ist = 3;
                return;
            }
            // r1 strictly inside segment 1: r2 also within it (with 0.001 tolerance) gives 4,
            // otherwise 3.
            if (dctl2 > (-0.001) && dsl2 < 0.001)
            {
                ist = 4;
                return;
            }
            ist = 3;
        }

        /******************************************************************************
       * 名称 :２つの線分の交差チェック
       * 機能 :２つの線分の交差チェック
       * 入力 :q1 q2 始点、終点定まる線分１の座標
       *               r1 r2 始点、終点定まる線分２の座標
       * 出力 :p 線分１、２の交差点
       *               ist 確認結果
       *                       0 :交差
       *                       ±1 :線分１の端点で交差
       *                       ±2 :線分２の端点で交差
       *                       ±3 :線分１始点で端点が一致
       *                       ±4 :線分１終点で端点が一致
       *                       5 :平行で重なる
       *                       6 :交差しない
       ******************************************************************************/
        public void BaseaGeocs(float[] q1, float[] q2, float[] r1, float[] r2, ref float[] p, ref int ist)
        {
            try
            {
                // Intersects segment q1–q2 with segment r1–r2 and classifies the contact: 0 proper
                // crossing, ±1 an end of segment 1 inside segment 2, ±2 an end of segment 2 inside
                // segment 1, ±3 and ±4 coincident endpoints, 5 parallel and within 0.001, 6 no
                // contact. p receives the intersection for codes 0 to ±4 only.
                double dd = 0;
                double dd1 = 0;
                double dd2 = 0;
                double s = 0;
                double s1 = 0;
                double dcrs = 0;
                double w1 = 0;
                double w2 = 0;
                double[] vv = new double[2];
                double[] vvv = new double[2];
                double[] vvvv = new double[2];
                float[] vw = new float[2];
                float[] vw2 = new float[2];
                float[] ss = new float[1];   //距離
                float[] ss1 = new float[1];  //距離
                ss[0] = 0; ss1[0] = 0;
                int iPrl = 0;
                int is1 = 0;

                // vv is r1 relative to q1, vvv the direction of segment 1, vvvv the direction of
                // segment 2; vw and vw2 are float copies used for the parallel test.
                vv[0] = r1[0] - q1[0];
                vv[1] = r1[1] - q1[1];
                vw[0] = q2[0] - q1[0];
                vvv[0] = q2[0] - q1[0];
                vw[1] = q2[1] - q1[1];
                vvv[1] = q2[1] - q1[1]; //線分１のベクトル
                vw2[0] = r2[0] - r1[0];
                vvvv[0] = r2[0] - r1[0]; //線分２のベクトル
                vw2[1] = r2[1] - r1[1];
                vvvv[1] = r2[1] - r1[1]; //線分２のベクトル
                // Components smaller than 0.01 are zeroed, so nearly axis-aligned segments are
                // handled as exactly axis-aligned.
                if (Math.Abs(vv[0]) < 0.01) vv[0] = 0;
                if (Math.Abs(vv[1]) < 0.01) vv[1] = 0;
                if (Math.Abs(vvv[0]) < 0.01)
                {
                    vw[0] = 0; vvv[0] = 0;
                }
                if (Math.Abs(vvv[1]) < 0.01)
                {
                    vw[1] = 0; vvv[1] = 0;
                }
                if (Math.Abs(vvvv[0]) < 0.01)
                {
                    vw2[0] = 0; vvvv[0] = 0;
                }
                if (Math.Abs(vvvv[1]) < 0.01)
                {
                    vw2[1] = 0; vvvv[1] = 0;
                }
                // s2 is the cross product of the two directions, the shared denominator for both
                // intersection parameters.
                double s2 = vvvv[0] * vvv[1] - vvvv[1] * vvv[0]; //分母の計算
                // BaseGeoprl writes 0 for parallel directions, 1 otherwise, −1 when a direction is
                // nearly zero length.
                BaseGeoprl(vw, vw2, ref iPrl);  //線分が平行したのか？
                // Parallel, degenerate or nearly singular pairs are settled by distance alone: if
                // either end of segment 2 lies within 0.001 of segment 1's line the result is 5,
                // otherwise 6. Code 5 is also returned for collinear segments that do not touch,
                // so callers refine it with BaseGeocaa_sub2 or BaseGeoscn.
                if (iPrl != 1 || Math.Abs(s2) < 0.001)
                { //平行の場合は端点と線分の距離を確認する
                    // BaseGeodsp writes the foot of the perpendicular into vw and the distance
                    // into ss or ss1; if segment 1 is shorter than 0.001 it writes nothing, the
                    // distances stay 0 and the result becomes 5.
                    this.BaseGeodsp(q1, q2, r1, vw, ss, ref iPrl);
                    this.BaseGeodsp(q1, q2, r2, vw, ss1, ref is1);
                    if (ss[0] < 0.001 || ss1[0] < 0.001) ist = 5;
                    else ist = 6;
                    return;
                }

                // w1 and w2 are the segment lengths, used to turn parameters into distances so
                // that the 0.001 tolerance is in coordinate units.
                w1 = Math.Sqrt(Math.Pow(vvv[0], 2) + Math.Pow(vvv[1], 2));
                w2 = Math.Sqrt(Math.Pow(vvvv[0], 2) + Math.Pow(vvvv[1], 2));
                // s1 is the intersection parameter along segment 1 and dcrs along segment 2, both
                // 0 at the start and 1 at the end, from cross products of vv with each direction.
                // Example: q (0,0)–(4,0), r (2,−1)–(2,1): s2 = −8, s1 = 0.5, dcrs = 0.5.
                s1 = (vvvv[0] * vv[1] - vvvv[1] * vv[0]) / s2;
                dcrs = (vvv[0] * vv[1] - vvv[1] * vv[0]) / s2;
                s = s1 * w1;
                dd = dcrs * w2;
                dd1 = (s1 - 1) * w1;
                dd2 = (dcrs - 1) * w2;
                // s and dd are distances before each start, dd1 and dd2 distances past each end; a
                // miss by more than 0.001 on either segment means no contact (6).
                if (s <= (-0.001) || dd1 >= 0.001 || dd <= (-0.001) || dd2 >= 0.001)
                { // 線分２が線分１の範囲外にあることの場合
                    ist = 6;
                    return;
                }
                else
                {
                    s = Math.Abs(s);
                    dd = Math.Abs(dd);
                    dd1 = Math.Abs(dd1);
                    dd2 = Math.Abs(dd2);
                    // An intersection at q1 gives 3 if it is also at r1, −3 if at r2, else 1; at
                    // q2 it gives −4, 4 or −1 in the same way; otherwise at r1 gives 2, at r2
                    // gives −2, and a crossing inside both segments gives 0.
                    if (s < 0.001)
                    {
                        if (dd < 0.001) ist = 3;
                        else if (dd2 < 0.001) ist = -3;
                        else ist = 1;
                    }
                    else if (dd1 < 0.001)
                    {
                        if (dd < 0.001) ist = -4;
                        else if (dd2 < 0.001) ist = 4;
                        else ist = -1;
                    }
                    else if (dd < 0.001) ist = 2;
                    else if (dd2 < 0.001) ist = -2;
                    else ist = 0; //交点の算出
                }
                // Computes the intersection from the endpoint cross products s and dd: p = (s·d2 −
                // dd·d1)/s2. In the example above s = 0 and dd = 4, giving p = (2,0).
                s = q1[0] * q2[1] - q1[1] * q2[0];
                dd = r1[0] * r2[1] - r1[1] * r2[0];
                p[0] = (float)((s * vvvv[0] - dd * vvv[0]) / s2);
                p[1] = (float)((s * vvvv[1] - dd * vvv[1]) / s2);

                // Endpoint coincidences are checked again by direct distance (within 0.001) in the
                // order q1=r1, q1=r2, q2=r1, q2=r2; a match replaces the code and snaps p to the
                // exact endpoint of segment 1. Example: q (0,0)–(4,0), r (4,0)–(4,3) gives −4 and
                // p = (4,0).
                s = Math.Sqrt(Math.Pow(r1[0] - q1[0], 2) + Math.Pow(r1[1] - q1[1], 2));
                dd = Math.Sqrt(Math.Pow(r2[0] - q1[0], 2) + Math.Pow(r2[1] - q1[1], 2));
                dd1 = Math.Sqrt(Math.Pow(r1[0] - q2[0], 2) + Math.Pow(r1[1] - q2[1], 2));
                dd2 = Math.Sqrt(Math.Pow(r2[0] - q2[0], 2) + Math.Pow(r2[1] - q2[1], 2));
                //線分１始点と線分２の始点が一致
                if (s < 0.001)
                {
                    ist = 3;
                    p[0] = q1[0]; p[1] = q1[1];
                }
                //線分１始点と線分２の終点が一致
                else if (dd < 0.001)
                {
                    ist = -3;
                    p[0] = q1[0]; p[1] = q1[1];
                }
                //線分１終点と線分２の始点が一致
                else if (dd1 < 0.001)
                {
                    ist = -4;
                    p[0] = q2[0]; p[1] = q2[1];
                }
                //線分１終点と線分２の終点が一致
                else if (dd2 < 0.001)
                {
                    ist = 4;
                    p[0] = q2[0]; p[1] = q2[1];
                }
            }
            catch
            {
                throw;
            }
        }

        /******************************************************************************
       * 名称 :2つのベクトルの確認
       * 機能 :2つのベクトルが平行か確認
       * 入力 :v1 v2 ベクトル(x, y)
       * 出力 :ist -1：エラー　0：平行　1：平行でない
       ******************************************************************************/
        public void BaseGeoprl(float[] v1, float[] v2, ref int ist)
        {
            try
            {
                // s is the product of the two vector lengths; below 0.001 at least one vector has
                // no reliable direction, so −1.
                float s = (float)Math.Sqrt(v1[0] * v1[0] + v1[1] * v1[1]);
                s = s * (float)Math.Sqrt(v2[0] * v2[0] + v2[1] * v2[1]);
                // Cross product divided by the lengths is the sine of the angle between the
                // vectors; below 0.001 (about 0.057 degree) they count as parallel (0), including
                // opposite directions such as (1,0) and (−2,0).
                if (s < 0.001) ist = -1; //長さが小さいとエラー
                else ist = (Math.Abs(v1[0] * v2[1] - v1[1] * v2[0]) / s < 0.001) ? 0 : 1; //外積を長さで割った商が0.001未満の場合 平行

            }
            catch
            {
                throw;
            }

        }

        /******************************************************************************
        * 名称 : 点から線分への距離を求める
        * 機能 : 点から線分への距離を求める
        *
        * 入力 : p 点
        *            p1 p2 線分の始点と終点
        * 出力 : d 一点から線分への最短距離
        *            ph 垂線の足
        *            ist 0:始点側の線上　1:終点側の線上　2:始点より手前　3:終点より先　-1:エラー
        ******************************************************************************/
        public void BaseGeodsp(float[] p1, float[] p2, float[] p, float[] ph, float[] d, ref int ist)
        {
            // dx, dy point from p2 back to p1; v is the squared segment length.
            float dx = p1[0] - p2[0];  //線１の始点から終点の間のベクトル
            float dy = p1[1] - p2[1];
            float v = dx * dx + dy * dy;

            // Segments shorter than 0.001 yield −1 and leave d and ph untouched.
            if (Math.Sqrt(v) < 0.001)
            {
                ist = -1;
                return;
            }
            // t is the projection parameter of p onto the line: 0 at p1, 1 at p2, outside [0, 1]
            // beyond the ends.
            float t = (dx * (p1[0] - p[0]) + dy * (p1[1] - p[1])) / v;
            // After this step dx, dy is the vector from p to its foot, whose length is the
            // perpendicular distance written to d[0]; the distance is unsigned.
            dx = p1[0] - p[0] - t * dx;
            dy = p1[1] - p[1] - t * dy;
            d[0] = (float)Math.Sqrt(dx * dx + dy * dy); //一点から線分への最短距離
            ph[0] = p1[0] + t * (p2[0] - p1[0]);  //交点
            ph[1] = p1[1] + t * (p2[1] - p1[1]);

            v = (float)Math.Sqrt(v); //線１の始点から終点の間の距離
            // Points nearer p2 (t > 0.5) get 1 if at most 0.001 past p2, else 3; the others get 0
            // if at most 0.001 before p1, else 2. Example: p1 (0,0), p2 (10,0), p (12,3): t = 1.2,
            // d = 3, foot (12,0), 2 past the end, so 3.
            if (t > 0.5f)
            {
                ist = (v * (t - 1) < 0.001) ? 1 : 3;
            }
            else
            {
                ist = (v * t > -0.001) ? 0 : 2;
            }
        }

        /******************************************************************************
        * 名称 :2つの線分の交点座標取得
        * 機能 :2つの線分の交点座標取得
        * 入力 : p1 p2 線分１の始点と終点の座標
        *             p3 p4 線分２の始点と終点の座標
        * 出力 : p 交点(重なる場合は重なり区間の両端)
        * 戻り値 : 0：交差する
        *          1：交差しない
        *          2：線分が重なる
        ******************************************************************************/
        public int GetCrossOn3(float[] p1, float[] p2, float[] p3, float[] p4, ref float[] p)
        {
            // Returns 0 when the segments meet at a point, 1 when they do not, 2 when they overlap
            // along a line; p needs at least four elements, holding the contact point in p[0..1]
            // or the two ends of the overlap in p[0..1] and p[2..3].
            int i = 0;
            short istouch = 0;
            short isright = 0;
            short isleft = 0;
            short isposk = 0;
            float dl1 = 0;
            float dl2 = 0;
            float da5;
            int ist = 0;
            int istr = 0;
            // All four slots are cleared first, so unused slots read 0.
            for (i = 0; i < 4; i++) p[i] = 0;
            // BaseaGeocs writes only p[0] and p[1].
            BaseaGeocs(p1, p2, p3, p4, ref p, ref istr); //線分１が線分２に交差するのか確認
            // Code 5 becomes 2 and is resolved below, 6 becomes 1, and every other code (crossing
            // or endpoint contact) becomes 0.
            if (istr == 5) //線分が重なる場合
            {
                istr = 2;
                istouch = isright = isleft = isposk = 0; //端点を接することチェック変数初期化
                // Since the segments are collinear, an endpoint inside the other segment's
                // bounding box (RectInOut 0, or 1 within 0.1 of its border) lies on that segment:
                // isright for p1 on segment 2, isleft for p2, isposk for p3 on segment 1, istouch
                // for p4.
                RectInOut(p3, p4, p1, ref ist);
                if (ist == 0 || ist == 1) isright = 1;
                RectInOut(p3, p4, p2, ref ist);
                if (ist == 0 || ist == 1) isleft = 1;
                RectInOut(p1, p2, p3, ref ist);
                if (ist == 0 || ist == 1) isposk = 1;
                RectInOut(p1, p2, p4, ref ist);
                if (ist == 0 || ist == 1) istouch = 1;
                // If p1 lies on segment 2 the overlap starts at p1; it ends at p2 if that also
                // lies on segment 2, otherwise at the end of segment 2 inside segment 1, choosing
                // the one farther from p1 when both are inside.
                if (isright == 1)
                {
                    p[0] = p1[0];
                    p[1] = p1[1];
                    if (isleft == 1)
                    {
                        p[2] = p2[0];
                        p[3] = p2[1];
                    }
                    else if (isposk == 1)
                    {
                        if (istouch == 1)
                        {
                            dl1 = (float)this.GetLineLen(p1, p3);
                            dl2 = (float)this.GetLineLen(p1, p4);
                            if (dl1 > dl2)
                            {
                                p[2] = p3[0];
                                p[3] = p3[1];
                            }
                            else
                            {
                                p[2] = p4[0];
                                p[3] = p4[1];
                            }
                        }
                        else
                        {
                            p[2] = p3[0];
                            p[3] = p3[1];
                        }
                    }
                    else if (istouch == 1)
                    {
                        p[2] = p4[0];
                        p[3] = p4[1];
                    }
                }
                else if (isleft == 1)
                {
                    // If only p2 lies on segment 2, the overlap ends at p2 and starts at the end
                    // of segment 2 inside segment 1, the one farther from p2 when both are inside.
                    // Example: p1 (0,0), p2 (10,0), p3 (4,0), p4 (15,0) give the overlap
                    // (4,0)–(10,0).
                    p[2] = p2[0];
                    p[3] = p2[1];
                    if (isposk == 1)
                    {
                        if (istouch == 1)
                        {
                            da5 = (float)this.GetLineLen(p2, p3);
                            dl2 = (float)this.GetLineLen(p2, p4);
                            if (da5 > dl2)
                            {
                                p[0] = p3[0];
                                p[1] = p3[1];
                            }
                            else
                            {
                                p[0] = p4[0];
                                p[1] = p4[1];
                            }
                        }
                        else
                        {
                            p[0] = p3[0];
                            p[1] = p3[1];
                        }
                    }
                    else if (istouch == 1)
                    {
                        p[0] = p4[0];
                        p[1] = p4[1];
                    }
                }
                else if (isposk == 1 && istouch == 1)
                {
                    // If neither end of segment 1 lies on segment 2, segment 2 lies within segment
                    // 1; both its ends are reported, the one nearer p1 first.
                    dl1 = (float)this.GetLineLen(p1, p3);
                    dl2 = (float)this.GetLineLen(p1, p4);
                    if (dl1 <= dl2)
                    {
                        p[0] = p3[0];
                        p[1] = p3[1];
                        p[2] = p4[0];
                        p[3] = p4[1];
                    }
                    else if (dl1 > dl2)
                    {
                        p[0] = p4[0];
                        p[1] = p4[1];
                        p[2] = p3[0];
                        p[3] = p3[1];
                    }
                }
            }
            else if (istr == 6) istr = 1; //交差しない場合
            else istr = 0;
            return istr;
        }

        /******************************************************************************
         * 名称 : 点が線分の外接矩形の内外にあることを確認する。
         * 機能 : 点が線分の外接矩形の内外にあることを確認する
         * 入力 : p1 p2 線分の始点と終点　p チェックする点
         * 出力 : istat
         *                0：完全に含まれています
         *                1：四角形の境界線に含まれています
         *                2：四角形の外部に位置しています
         ******************************************************************************/
        public void RectInOut(float[] p1, float[] p2, float[] p, ref int istat)
        {
            // Checks each axis against the box spanned by p1 and p2: within 0.1 of the minimum or
            // maximum gives 1 (boundary) and moves on to the next axis, while clearly outside
            // gives 2 and stops.
            istat = 0;
            for (int i = 0; i < 2; i++)
            {
                float max, min;

                // Orders the two coordinates on this axis so max and min are correct whichever end
                // comes first.
                if (p1[i] >= p2[i])
                {
                    max = p1[i]; //最大値
                    min = p2[i];
                }
                else
                {
                    max = p2[i];
                    min = p1[i]; //最小値
                }
                float dl1 = Math.Abs(max - p[i]);
                float dl2 = Math.Abs(min - p[i]);
                // A 1 set on the X axis is not reset when Y is inside, but Y outside turns it into
                // 2. Example: box (0,0)–(10,5), point (10.05, 2) gives 1; point (5, 7) gives 2.
                if (dl1 < 0.1 || dl2 < 0.1)
                {
                    istat = 1;
                }
                else if (p[i] < min || p[i] > max)
                {
                    istat = 2;
                    return;
                }
            }
        }

        /******************************************************************************
       * 名称 : クリップ対象の領域確定
       * 機能 : クリップ対象の領域確定
       * 入力 : ln1 ln2	　クリッピング対象を確認する線分 cl ベクトル
       *               xp	　交点
       * 出力 : 無し
       ******************************************************************************/
        public int Get_arg(float[] ln1, float[] ln2, float[] cl, float[] xp)
        {
            // For each of the two segments, picks the unit direction that runs from the end at or
            // nearer xp towards the other end, then compares both directions with the vector cl.
            // Returns 0 when the directions fall on opposite sides of cl's perpendicular,
            // otherwise 1 if segment 1's cross product with cl exceeds segment 2's, else 0.
            // GetCls2X uses this to order two intersections found at the same place.
            float dl;
            float[] vw = new float[2]; //指定した座標値の距離ベクトル
            float[] vw2 = new float[2];
            float[] vw3 = new float[2];
            vw3[0] = (float)ln1[2]; //線分１の終点
            vw3[1] = (float)ln1[3];

            // GetSamPoint reads only the first two elements of ln1, so this compares xp with
            // segment 1's start point.
            if (GetSamPoint(xp, ln1, 0.1f) == 1)
            {
                vw[0] = (float)ln1[2] - ln1[0];
                vw[1] = (float)ln1[3] - ln1[1];
            }
            else if (GetSamPoint(xp, vw3, 0.1f) == 1)
            {
                vw[0] = (float)ln1[0] - ln1[2];
                vw[1] = (float)ln1[1] - ln1[3];
            }
            else
            {
                float dl1 = (float)Math.Sqrt(Math.Pow(ln1[0] - xp[0], 2) + Math.Pow(ln1[1] - xp[1], 2));
                dl = (float)Math.Sqrt(Math.Pow(ln1[2] - xp[0], 2) + Math.Pow(ln1[3] - xp[1], 2));
                if (dl1 < dl)
                {
                    vw[0] = (float)ln1[2] - ln1[0];
                    vw[1] = (float)ln1[3] - ln1[1];
                }
                else
                {
                    vw[0] = (float)ln1[0] - ln1[2];
                    vw[1] = (float)ln1[1] - ln1[3];
                }
            }

            // Normalising makes the dot and cross products below depend only on direction; a
            // zero-length segment gives a zero divisor here.
            dl = (float)Math.Sqrt(Math.Pow((double)vw[0], 2) + Math.Pow((double)vw[1], 2));
            vw[0] /= dl; vw[1] /= dl; //単位ベクトル
            vw3[0] = (float)ln2[2]; //線分２の終点
            vw3[1] = (float)ln2[3];

            if (GetSamPoint(xp, ln2, 0.1f) == 1)
            {
                vw2[0] = (float)ln2[2] - ln2[0];
                vw2[1] = (float)ln2[3] - ln2[1];
            }
            else if (GetSamPoint(xp, vw3, 0.1f) == 1)
            {
                vw2[0] = (float)ln2[0] - ln2[2];
                vw2[1] = (float)ln2[1] - ln2[3];
            }
            else
            {
                float dl1 = (float)Math.Sqrt(Math.Pow(ln2[0] - xp[0], 2) + Math.Pow(ln2[1] - xp[1], 2));
                dl = (float)Math.Sqrt(Math.Pow(ln2[2] - xp[0], 2) + Math.Pow(ln2[3] - xp[1], 2));
                if (dl1 < dl)
                {
                    vw2[0] = (float)ln2[2] - ln2[0];
                    vw2[1] = (float)ln2[3] - ln2[1];
                }
                else
                {
                    vw2[0] = (float)ln2[0] - ln2[2];
                    vw2[1] = (float)ln2[1] - ln2[3];
                }
            }

            dl = (float)Math.Sqrt(Math.Pow((double)vw2[0], 2) + Math.Pow((double)vw2[1], 2));
            vw2[0] /= dl; vw2[1] /= dl; //単位ベクトル
            // s and dl are the components of the two directions along cl; only cl's first two
            // elements are read.
            float s = cl[0] * vw[0] + cl[1] * vw[1];
            dl = cl[0] * vw2[0] + cl[1] * vw2[1];

            // Opposite signs mean one segment leaves xp along cl and the other against it,
            // answered with 0.
            if (s * dl < 0)
            {
                return 0;
            }

            // Otherwise the cross products decide. Example: ln1 (0,0)–(5,0), ln2 (0,0)–(0,5), xp
            // (0,0), cl (1,1): directions (1,0) and (0,1), both dot products 1, cross products 1
            // and −1, so 1.
            float dl1_ = vw[0] * cl[1] - vw[1] * cl[0];
            dl = vw2[0] * cl[1] - vw2[1] * cl[0];
            return (dl1_ > dl) ? 1 : 0;
        }

        /******************************************************************************
       * 名称 : 領域の辺の交差チェック
       * 機能 : 領域の辺同士が交差していないか確認する
       * 入力 : isdp 領域座標の個数
       *               xysdp 領域座標
       * 出力 : istat     0：交差なし　1：交差あり　9：エラー
       ******************************************************************************/
        public void CheckEdgeCross(int isdp, float[][] xysdp, ref int istat)
        {
            // Tests every pair of non-adjacent edges of the closed polygon xysdp (isdp vertices,
            // each row x, y) with BaseaGeocs, writing 1 as soon as one pair touches or crosses and
            // 0 when none do.
            int i, i1, j, j1, j2, l;

            int istrv = 0;
            float[] p = new float[2];
            p[0] = p[1] = 0;
            // A polygon needs at least three vertices; fewer gives 9.
            if (isdp < 3)
            {
                istat = 9;
                return;
            }
            // Edge i runs from vertex i to i+1; the inner loop starts two edges later, so edges
            // that share a vertex by index are never compared.
            for (i = 0; i < isdp - 2; i++)
            {
                i1 = i;
                j = i + 1;
                for (j1 = i + 2; j1 < isdp; j1++)
                {
                    // The last edge closes back to vertex 0; it is skipped for i = 0 because it
                    // shares vertex 0 with edge 0. Example with four vertices: the pairs checked
                    // are edges 0–2 and 1–3.
                    if (j1 == isdp - 1)
                    {
                        if (i == 0) break;
                        j2 = j1;
                        l = 0;
                    }
                    else
                    {
                        j2 = j1;
                        l = j1 + 1;
                    }
                    // The shared p array receives the intersection, which is not used afterwards.
                    this.BaseaGeocs(xysdp[i1], xysdp[j], xysdp[j2], xysdp[l], ref p, ref istrv);
                    // Any result other than 6 counts as a contact, including endpoint touches (±1
                    // to ±4); code 5 is refined first.
                    if (istrv != 6)
                    {
                        // For near-parallel edges BaseGeoscn is asked for the overlap; 0 means
                        // collinear but apart, which is ignored, while any other overlap code
                        // counts as a crossing.
                        if (istrv == 5)
                        { //クロス有無をチェック
                            this.BaseGeoscn(xysdp[i1], xysdp[j], xysdp[j2], xysdp[l], ref istrv);
                            if (istrv == 0)
                                continue; //交差なし（接点のみ）
                        }
                        istat = 1; //交差するとき
                        return;
                    }
                }
            }
            istat = 0;
        }

        /******************************************************************************
       * 名称 : 角度の重複チェック
       * 機能 : 指定した角度が角度リストに既にあるか確認する
       * 入力 : T 角度(ラジアン)　Ta 角度リスト　n_ints リストの個数
       * 戻り値 : 1：重複あり　0：重複なし
       ******************************************************************************/
        public int FarChk(double T, double[] Ta, int n_ints)
        {
            // Looks for T among the first n_ints angles in radians; a difference under 0.001, or
            // within 0.001 of 2π so that values on either side of 0 also match, counts as a
            // duplicate. Other multiples such as 0 and 4π are not matched.
            for (int i = 0; i < n_ints; i++)
            {
                double dDiff = Math.Abs(T - Ta[i]);
                // Example: T = 0.0005 and a stored 6.2830 differ by about 6.2825, which is within
                // 0.001 of 2π, so 1 is returned.
                if (dDiff < 0.001 || 6.28318530718 - dDiff < 0.001)
                {
                    return 1;
                }
            }
            return 0;
        }

        /******************************************************************************
       * 名称 : 逆正接を求める
       * 機能 : y/x の逆正接を象限を考慮して求める
       * 入力 : y x
       * 戻り値 : 角度(ラジアン)
       ******************************************************************************/
        public double BaseAtan2(double y, double x)
        {
            // Quadrant-aware arctangent like Math.Atan2, with coordinates below double machine
            // epsilon treated as zero: both tiny gives 0, only x tiny gives ±π/2 (1.570796326795)
            // by the sign of y.
            double dAng;
            if (Math.Abs(x) < 2.220446049250313e-16)
            {
                if (Math.Abs(y) < 2.220446049250313e-16)
                {
                    dAng = 0;
                }
                else
                {
                    dAng = 1.570796326795;
                    if (y < 0) dAng = -dAng;
                }
            }
            else
            {
                // Math.Atan covers the right half-plane; for negative x, π is subtracted when y is
                // negative and added otherwise. Example: y = −1, x = −1 gives π/4 − π = −3π/4; y =
                // 0 with negative x gives +π.
                dAng = Math.Atan(y / x);
                if (x < 0)
                {
                    if (y < 0) dAng -= 3.14159265359;
                    else dAng += 3.14159265359;
                }
            }
            return dAng;
        }

        /******************************************************************************
       * 名称 : 2点の一致チェック
       * 機能 : 2点の距離が許容値未満か確認する
       * 入力 : p1 p2 座標
       * 戻り値 : 0：同じ点　1：異なる点
       ******************************************************************************/
        public int ChkPntDist(BasePoint p1, BasePoint p2)
        {
            // Returns 0 when the points are closer than 0.0001 and 1 otherwise; GetSamPoint uses 0
            // and −1 instead, so the two cannot be mixed in comparisons.
            double dX = p1.X - p2.X;
            double dY = p1.Y - p2.Y;
            if (Math.Sqrt(dX * dX + dY * dY) < 0.0001)
            {
                return 0;
            }
            return 1;
        }

        /******************************************************************************
       * 名称 : 楕円上の点の重複チェック
       * 機能 : 指定角度の楕円上の点が角度リストの点と一致するか確認する
       * 入力 : T 角度　dld 長軸　dsd 短軸　Ta 角度リスト　n_ints リストの個数
       * 戻り値 : 1：重複あり　0：重複なし
       ******************************************************************************/
        public int UniqChk(double T, double dld, double dsd, double[] Ta, int n_ints)
        {
            // Compares positions rather than angles: each angle is mapped to the point (dld·cos,
            // dsd·sin) on an axis-aligned ellipse, and a squared distance below 1e−8 (distance
            // 0.0001) counts as a duplicate, so 0 and 2π match without special handling.
            for (int i = 0; i < n_ints; i++)
            {
                double dX = dld * (Math.Cos(T) - Math.Cos(Ta[i]));
                double dY = dsd * (Math.Sin(T) - Math.Sin(Ta[i]));
                if (dX * dX + dY * dY < 1e-08)
                {
                    return 1;
                }
            }
            return 0;
        }

        /******************************************************************************
       * 名称 : ２次方程式の解
       * 機能 : dA[0]*x^2 + dA[1]*x + dA[2] = 0 の実数解を求める
       * 入力 : dA 係数
       * 出力 : dX 解
       * 戻り値 : 解の個数
       ******************************************************************************/
        public int Bgeqce2(double[] dA, ref double[] dX)
        {
            // Solves dA[0]x² + dA[1]x + dA[2] = 0 and returns the number of real roots in dX,
            // which needs two elements. Coefficients are scaled by their largest magnitude so that
            // the fixed tolerances are relative. If all three are 0 the ratios are NaN, every
            // comparison below fails, and 0 roots are returned.
            double dDisc;
            int iSign;
            double dMax;
            int nRoot;
            double[] dCoef = new double[3];

            // dMax is the largest absolute coefficient.
            dMax = Math.Abs(dA[0]) > Math.Abs(dA[1]) ? Math.Abs(dA[0]) : Math.Abs(dA[1]);
            dMax = dMax > Math.Abs(dA[2]) ? dMax : Math.Abs(dA[2]);
            dCoef[0] = dA[0] / dMax;
            dCoef[1] = dA[1] / dMax;
            dCoef[2] = dA[2] / dMax;

            // A scaled leading coefficient above 0.00001 makes the equation quadratic; otherwise
            // the linear or constant case applies below.
            if (Math.Abs(dCoef[0]) > 1e-05)
            {
                dDisc = dCoef[1] * dCoef[1] - 4 * dCoef[0] * dCoef[2]; //判別式
                // A discriminant below −0.00001 means no real roots.
                if (dDisc < -1e-05) return 0;

                // Above 1e−10 there are two roots; anything from −0.00001 to 1e−10 is treated as a
                // double root with a zero discriminant.
                if (dDisc > 1e-05 * 1e-05)
                {
                    nRoot = 2;
                }
                else
                {
                    dDisc = 0;
                    nRoot = 1;
                }
                dDisc = Math.Sqrt(dDisc);
                // The first root takes the square root with the same sign as −b, so the two terms
                // never cancel. Example x² − 3x + 2: scaled (1/3, −1, 2/3), discriminant 1/9, root
                // (1 + 1/3)/(2/3) = 2.
                if (dCoef[1] > 0)
                {
                    dX[0] = -dCoef[1] - dDisc;
                    iSign = 0;
                }
                else
                {
                    dX[0] = -dCoef[1] + dDisc;
                    iSign = 1;
                }
                dX[0] /= 2 * dCoef[0];

                // The second root comes from the product of the roots, c/a divided by the first,
                // which avoids cancellation: (2/3)/(1/3)/2 = 1. If the first root is near zero
                // that division is unsafe, so the quadratic formula with the other sign is used
                // instead.
                if (Math.Abs(dX[0]) > 1e-05)
                {
                    dX[1] = dCoef[2] / dCoef[0] / dX[0];
                }
                else
                {
                    if (iSign == 0) dX[1] = -dCoef[1] + dDisc;
                    else dX[1] = -dCoef[1] - dDisc;
                    dX[1] /= 2 * dCoef[0];
                }
                // For a double root both results are averaged into dX[0].
                if (nRoot == 1) dX[0] = (dX[0] + dX[1]) / 2;
            }
            else if (Math.Abs(dCoef[1]) > 1e-05)
            { //１次方程式
                // Linear case bx + c = 0. Example 0x² + 2x − 4: scaled (0, 0.5, −1), x = 2.
                nRoot = 1;
                dX[0] = -dCoef[2] / dCoef[1];
            }
            else
            {
                // Neither quadratic nor linear term is significant, so no root is reported.
                nRoot = 0;
            }
            return nRoot;
        }

        /******************************************************************************
       * 名称 : 多項式の係数の正規化
       * 機能 : 係数を最大値で割り、先頭の0係数を取り除く
       * 入力 : deg 次数　coefs 係数
       * 出力 : real_coefs 正規化した係数
       * 戻り値 : 正規化後の次数（-1：エラー）
       ******************************************************************************/
        public int Bgeqce4(int deg, double[] coefs, double[] real_coefs)
        {
            // Finds the largest and smallest coefficient magnitudes among the deg + 1
            // coefficients.
            int nCoef = deg + 1;
            double dMax, dMin;
            int iMax, iMin;
            iMax = iMin = 0;
            dMax = dMin = Math.Abs(coefs[0]);
            for (int i = 1; i < nCoef; i++)
            {
                double dAbs = Math.Abs(coefs[i]);
                if (dAbs > dMax)
                {
                    iMax = i;
                    dMax = dAbs;
                }
                if (dAbs < dMin)
                {
                    iMin = i;
                    dMin = dAbs;
                }
            }
            // iMax and iMin can only both stay 0 when every magnitude equals the first one, so
            // this returns −1 when all coefficients are equally tiny (below double machine
            // epsilon).
            if (iMax == iMin && dMax < 2.220446049250313e-16) return -1;

            // Divides every coefficient by the largest magnitude and drops leading ones that
            // become smaller than machine epsilon; once one is kept, all later ones are kept.
            // Example: deg 3, coefs (0, 0, 2, 4) give real_coefs (0.5, 1) and degree 1. real_coefs
            // needs deg + 1 slots because each value is written before the decision to keep it.
            int n = 0;
            for (int i = 0; i < nCoef; i++)
            {
                real_coefs[n] = coefs[i] / dMax;
                if (n != 0 || !(Math.Abs(real_coefs[n]) < 2.220446049250313e-16)) n++;
            }
            n--;
            // n is now the resulting degree; a lone constant with a tiny maximum counts as an
            // error.
            if (n == 0 && dMax < 2.220446049250313e-16) return -1;
            return n;
        }


        /******************************************************************************
        * 名称 :２つの領域の辺の交差チェック
        * 機能 :２つの領域の辺の交差状態を集計する
        * 入力 :p1 n1 領域１の座標と個数
        *               p2 n2 領域２の座標と個数
        *               ist 0以外なら交差の詳細を集計する
        * 出力 :ist  0:交差する　-3,-4:エラー　-99:その他
        *               right left 領域の左右にある点の数
        *               touch 接触数
        *               cliff derive 交差数、接触数の内訳
        ******************************************************************************/
        public void BaseGeocaa_sub(
            float[][] p1, int n1,
            float[][] p2, int n2,
            ref int ist,
            ref int right, ref int left, ref int touch, ref int cliff, ref int derive)
        {
            // Compares every edge of polygon 1 (p1, n1 vertices, closed implicitly) with every
            // edge of polygon 2 using BaseaGeocs. A proper crossing ends with ist = 0; endpoint
            // contacts are classified and tallied as rightCnt or leftCnt by the side the
            // neighbouring vertices fall on, and as touch (s1). One contact on each side also
            // means the boundaries cross. Adjacent vertices that coincide end the scan with −3 or
            // −4. The outputs are written only after a full scan, so on an early return they keep
            // the caller's values.
            try
            {
                int i, i1, i2, j, j1, j2, s2, ist2;
                int s = 0;
                int s1 = 0;
                int p4 = 0;
                int rightCnt = 0;
                int leftCnt = 0;
                int cliffCnt = 0;
                int deriveCnt = 0;
                float fsb, fsb1, as1, as2, db3, dr;
                float[] p = new float[2]; //交点情報                

                p[0] = p[1] = 0;
                j1 = j2 = s2 = 0;
                // A nonzero incoming ist enables the cliff and derive tallies; ist is then preset
                // to −99, the value left when no crossing is found.
                if (ist != 0)
                    ist2 = 1;
                else ist2 = 0;
                ist = -99;

                for (i = 0; i < n1; i++)
                {
                    // i1 and i2 are the next two vertices of polygon 1, wrapping, so every contact
                    // vertex has both neighbours available.
                    i1 = (i + 1) % n1;
                    i2 = (i + 2) % n1;
                    for (j = 0; j < n2; j++)
                    {
                        j1 = (j + 1) % n2;
                        // s receives BaseaGeocs' contact code for edge i against edge j.
                        BaseaGeocs(p1[i], p1[i1], p2[j], p2[j1], ref p, ref s);
                        // A collinear result 5 is refined into shared-endpoint codes (±3, ±4),
                        // overlap (5) or no contact (6); 6 has no case below and is ignored.
                        if (s == 5) BaseGeocaa_sub2(p1[i], p1[i1], p2[j], p2[j1], ref s);

                        // Only the magnitude selects the case; the sign is consulted inside some
                        // cases to pick which endpoint of edge j is involved.
                        switch (Math.Abs(s))
                        {
                            case 0: //交差する場合
                                ist = 0;
                                return;

                            // An end of polygon 1's edge lies inside edge j of polygon 2. If the
                            // direction from p1[i1] towards p1[i2] matches the direction from
                            // p1[i1] to either end of edge j, the next polygon-1 edge runs along
                            // that edge, and the side of the remaining point is taken from
                            // GetLineLR against the reversed edge i.
                            case 1:
                                j1 = (j + 1) % n2;
                                s1++; //接触数のカウント
                                if ((Math.Abs(p1[i2][0] - p1[i1][0]) < 0.001) && ((Math.Abs(p1[i2][1] - p1[i1][1]) < 0.001)))
                                { ist = -4; return; }
                                fsb = (float)GetLineAngle(p1[i2], p1[i1]);

                                if ((Math.Abs(p2[j1][0] - p1[i1][0]) == 0) && ((Math.Abs(p2[j1][1] - p1[i1][1]) == 0)))
                                { ist = -4; return; }
                                fsb1 = (float)GetLineAngle(p2[j1], p1[i1]);

                                // as1 is the difference between the two directions; within ±0.001
                                // they are taken as equal.
                                as1 = fsb1 - fsb;
                                if ((as1 < 0.001) && (as1 > -0.001))
                                {
                                    p4 = GetLineLR(p1[i1], p1[i], p2[j]);
                                }
                                else
                                {
                                    if ((Math.Abs(p2[j][0] - p1[i1][0]) == 0) && ((Math.Abs(p2[j][1] - p1[i1][1]) == 0)))
                                    { ist = -4; return; }
                                    fsb1 = (float)GetLineAngle(p2[j], p1[i1]);
                                    as1 = fsb1 - fsb;
                                    if ((as1 < 0.001) && (as1 > -0.001))
                                    {
                                        p4 = GetLineLR(p1[i1], p1[i], p2[j1]);
                                    }
                                    else
                                    {
                                        // No alignment: the two polygon-1 neighbours p1[i2] and
                                        // p1[i] are classified against edge j; a negative product
                                        // means they lie on opposite sides.
                                        p4 = GetLineLR(p2[j], p2[j1], p1[i2]);
                                        s2 = GetLineLR(p2[j], p2[j1], p1[i]);
                                        if (ist2 == 1)
                                        {
                                            if (p4 * s2 < 0)
                                            {
                                                cliffCnt++;
                                            }
                                            if (p4 * s2 == 0) deriveCnt++;
                                        }
                                        // Opposite sides mean polygon 1's boundary passes through
                                        // polygon 2's edge, so ist = 0; otherwise the contact
                                        // counts towards the right tally.
                                        if (p4 * s2 < 0)
                                        { //交差する
                                            ist = 0;
                                            return;
                                        }
                                        ++rightCnt;
                                        break;
                                    }
                                }
                                // Positive GetLineLR codes (right, or the extension and degenerate
                                // codes 2 to 4) add to rightCnt, −1 adds to leftCnt, and 0 adds
                                // nothing.
                                if (p4 > 0)
                                    ++rightCnt;
                                else if (p4 < 0)
                                    ++leftCnt;
                                break;

                            // An end of edge j lies inside polygon 1's edge i; j1 is set to the
                            // other end of edge j so that its side of edge i is tallied.
                            case 2:
                                s1++;
                                if (s == 2)
                                    j1 = (j + 1) % n2;
                                else j1 = j;
                                // Uses the float GetLineLR, whose tolerance is 3.0, so a point
                                // within 3 units of the line counts as on it (0) and adds to
                                // neither tally.
                                p4 = GetLineLR(p1[i], p1[i1], p2[j1]);
                                if (p4 < 0) ++leftCnt;
                                else if (p4 > 0) ++rightCnt;

                                // With tallies enabled and the contact at p2[j+1], that vertex's
                                // two neighbours p2[j] and p2[j+2] are compared against edge i:
                                // opposite sides count as cliff, a zero product as derive.
                                if (ist2 == 1 && s < 0)
                                { //交差有無をチェック
                                    j1 = j;
                                    j2 = (j + 2) % n2;
                                    p4 = GetLineLR(p1[i], p1[i1], p2[j1]);
                                    s2 = GetLineLR(p1[i], p1[i1], p2[j2]);
                                    if (p4 * s2 < 0)
                                    {
                                        cliffCnt++;
                                    }
                                    if (p4 * s2 == 0) deriveCnt++;
                                }
                                break;

                            // Coincident endpoints: j1 selects the polygon-2 vertex by the sign of
                            // s, and directions are measured from p1[i1] towards p1[i2] (fsb),
                            // p2[j1] (as1) and p1[i] (as2).
                            case 3:
                                s1++;
                                if (s < 0) j1 = (j + 1) % n2;
                                else j1 = j;

                                if ((Math.Abs(p1[i1][0] - p1[i2][0]) < 0.001) && ((Math.Abs(p1[i1][1] - p1[i2][1]) < 0.001)))
                                {
                                    ist = -3; return;
                                }
                                // Coincident neighbours make a direction undefined, so −3 is
                                // returned.
                                fsb = (float)GetLineAngle(p1[i1], p1[i2]);
                                // A direction within 0.001 of −π is replaced by π, so that the
                                // half-turn has a single value before differences are taken.
                                if (fsb < ((-3.14059265359)))
                                    fsb = (float)(3.14159265359);

                                if ((Math.Abs(p1[i1][0] - p2[j1][0]) == 0) && ((Math.Abs(p1[i1][1] - p2[j1][1]) == 0)))
                                {
                                    ist = -3; return;
                                }
                                as1 = (float)GetLineAngle(p1[i1], p2[j1]);
                                if (as1 < -3.14059265359)
                                    as1 = (float)(3.14159265359);

                                if ((Math.Abs(p1[i1][0] - p1[i][0]) < 0.001) && ((Math.Abs(p1[i1][1] - p1[i][1]) < 0.001)))
                                {
                                    ist = -3; return;
                                }
                                as2 = (float)GetLineAngle(p1[i1], p1[i]);
                                if (as2 < (-3.14059265359))
                                    as2 = (float)(3.14159265359);

                                // dr is the counterclockwise angle from as2 to fsb and fsb1 the
                                // one from as1 to fsb, each wrapped into [0, 2π); if either is 0
                                // the polygon-2 direction coincides with an edge and nothing is
                                // tallied.
                                dr = fsb - as2;
                                if (!((dr < 0.001) && (dr > -0.001)))
                                {
                                    if (dr < 0)
                                        dr = (float)(dr + 6.28318530718);

                                    fsb1 = fsb - as1;
                                    if (!((fsb1 < 0.001) && (fsb1 > (-0.001))))
                                    {
                                        if (fsb1 < 0) fsb1 = (float)(fsb1 + 6.28318530718);

                                        // db3 > 0 means as1 lies inside the wedge reached by
                                        // turning clockwise from fsb to as2, tallied right; below
                                        // −0.001 it is tallied left.
                                        db3 = dr - fsb1;
                                        if (db3 > 0.001) //左右の累積
                                            ++rightCnt;
                                        else if (db3 < (-0.001)) ++leftCnt;

                                        // With tallies enabled and positive s, the four directions
                                        // from p1[i1] to p1[i], p1[i2], p2[j] and p2[j+2] are
                                        // compared: all pairwise distinct counts as cliff, any two
                                        // equal as derive.
                                        if (ist2 == 1 && s > 0)
                                        {
                                            j1 = j;
                                            j2 = (j + 2) % n2;
                                            as1 = (float)GetLineAngle(p1[i], p1[i1]);
                                            as2 = (float)GetLineAngle(p1[i2], p1[i1]);
                                            fsb = (float)GetLineAngle(p2[j1], p1[i1]);
                                            fsb1 = (float)GetLineAngle(p2[j2], p1[i1]);
                                            if ((Math.Abs(as1 - as2) > 0.001) && (Math.Abs(as1 - fsb) > 0.001) && (Math.Abs(as1 - fsb1) > 0.001) && (Math.Abs(as2 - fsb) > 0.001) && (Math.Abs(as2 - fsb1) > 0.001) && (Math.Abs(fsb - fsb1) > 0.001))
                                            {
                                                cliffCnt++;
                                            }
                                            else
                                                deriveCnt++;
                                        }
                                    }
                                }
                                break;

                            // Same wedge test as the previous case for the other endpoint codes,
                            // with −4 as the error value.
                            case 4:
                                ++s1;
                                if (s < 0) j1 = (j + 1) % n2;
                                else j1 = j;

                                if ((Math.Abs(p1[i1][0] - p1[i2][0]) < 0.001) && ((Math.Abs(p1[i1][1] - p1[i2][1]) < 0.001)))
                                { ist = -4; return; }
                                fsb = (float)GetLineAngle(p1[i1], p1[i2]);
                                if (fsb < (-3.14059265359))
                                    fsb = (float)(3.14159265359);

                                if ((Math.Abs(p1[i1][0] - p2[j1][0]) == 0) && ((Math.Abs(p1[i1][1] - p2[j1][1]) == 0)))
                                {
                                    ist = -4; return;
                                }
                                as1 = (float)GetLineAngle(p1[i1], p2[j1]);
                                if (as1 < (-3.14059265359))
                                    as1 = (float)3.14159265359;

                                if ((Math.Abs(p1[i1][0] - p1[i][0]) < 0.001) && ((Math.Abs(p1[i1][1] - p1[i][1]) < 0.001)))
                                {
                                    ist = -4; return;
                                }
                                as2 = (float)GetLineAngle(p1[i1], p1[i]);
                                if (as2 < (-3.14059265359))
                                    as2 = (float)(3.14159265359);

                                dr = fsb - as2;
                                if (!((dr < 0.001) && (dr > -0.001)))
                                {
                                    if (dr < 0)
                                        dr = (float)(dr + 6.28318530718);

                                    fsb1 = fsb - as1;
                                    if (!((fsb1 < 0.001) && (fsb1 > -0.001)))
                                    {
                                        if (fsb1 < 0) fsb1 = (float)(fsb1 + 6.28318530718);

                                        db3 = dr - fsb1;
                                        if (db3 > 0.001) ++rightCnt;
                                        else if (db3 < (-0.001)) ++leftCnt; //左右の累積

                                        if (ist2 == 1 && s > 0)
                                        {
                                            j1 = j;
                                            j2 = (j + 2) % n2;
                                            as1 = (float)GetLineAngle(p1[i], p1[i1]);
                                            as2 = (float)GetLineAngle(p1[i2], p1[i1]);
                                            fsb = (float)GetLineAngle(p2[j1], p1[i1]);
                                            fsb1 = (float)GetLineAngle(p2[j2], p1[i1]);
                                            if ((Math.Abs(as1 - as2) > 0.001) && (Math.Abs(as1 - fsb) > 0.001) && (Math.Abs(as1 - fsb1) > 0.001) && (Math.Abs(as2 - fsb) > 0.001) && (Math.Abs(as2 - fsb1) > 0.001) && (Math.Abs(fsb - fsb1) > 0.001))
                                            {
                                                cliffCnt++;
                                            }
                                            else
                                                deriveCnt++;
                                        }
                                    }
                                }
                                break;

                            // Collinear overlap: BaseGeoscn gives the overlap code, and any
                            // overlap adds to touch and derive regardless of the tally flag.
                            case 5:
                                j1 = (j + 1) % n2;
                                // BaseGeoscn writes its code into p4, the same variable later
                                // reused for a side result.
                                this.BaseGeoscn(p1[i], p1[i1], p2[j], p2[j1], ref p4); //線の重なりの確認
                                if (p4 != 0)
                                {
                                    ++s1;
                                    deriveCnt++;
                                    if (p4 == 3 || p4 == 4)
                                    {
                                        if ((Math.Abs(p1[i1][0] - p2[j][0]) < 0.001) && ((Math.Abs(p1[i1][1] - p2[j][1]) < 0.001)))
                                            break;
                                        if ((Math.Abs(p1[i1][0] - p2[j1][0]) < 0.001) && ((Math.Abs(p1[i1][1] - p2[j1][1]) < 0.001)))
                                            break;
                                        // For codes 3 or 4, when p1[i1] is not an end of edge j
                                        // but lies on it (the two distances add up to the edge
                                        // length within 0.001), the side of the next vertex p1[i2]
                                        // relative to edge i is tallied.
                                        as1 = (float)GetLineLen(p1[i1], p2[j]);
                                        fsb = (float)GetLineLen(p1[i1], p2[j1]);
                                        as2 = (float)GetLineLen(p2[j], p2[j1]);
                                        db3 = as1 + fsb - as2;
                                        if (db3 >= 0.001 || db3 <= (-0.001))
                                            break;
                                        p4 = GetLineLR(p1[i], p1[i1], p1[i2]);
                                        if (p4 < 0) ++leftCnt;
                                        else if (p4 > 0) ++rightCnt;
                                    }
                                }
                                break;
                        }
                        // One contact on each side after any pair means the boundaries cross, so
                        // ist = 0 without scanning further.
                        if ((leftCnt == 1) && (rightCnt == 1))
                        {
                            ist = 0; return;
                        }
                    }
                }
                // Reached only when the scan completes without a crossing or error; ist stays −99.
                touch = s1;
                right = rightCnt;
                left = leftCnt;
                cliff = cliffCnt;
                derive = deriveCnt;
            }
            catch
            {
                throw;
            }
        }

        /******************************************************************************
       * 名称 : 点から直線への垂線の足を求める。
       * 機能 : 点から直線への垂線の足と距離を求める。
       * 入力 : stLSP stLEP 直線の始点と終点　stPnt 指定点
       * 出力 : stCoss 垂線の足　dwDst 符号付き距離
       * 戻り値 : 0:正常　-1:エラー
       ******************************************************************************/
        public int GetVerticalLine(
            BasePoint stLSP,
            BasePoint stLEP,
            BasePoint stPnt,
            ref BasePoint stCoss,
            ref double dwDst)
        {
            // Projects stPnt onto the infinite line through stLSP and stLEP; dwDst is the
            // perpendicular distance, negative on the counterclockwise side when Y grows upward.
            // Example: line (0,0)–(10,0), point (3,4): cross product 40, dwDst = −4, foot (3,0).
            double dDX = stLEP.X - stLSP.X;
            double dDY = stLEP.Y - stLSP.Y;
            double dDist = Math.Sqrt(dDX * dDX + dDY * dDY);
            dwDst = 0;
            // Lines shorter than 0.01 give −1 with dwDst 0 and stCoss untouched.
            if (Math.Abs(dDist) < 0.01)
                return -1;

            double dNX = stPnt.X - stLSP.X;
            double dNY = stPnt.Y - stLSP.Y;
            // Cross product of the line direction with the point offset, divided by the length, is
            // the signed distance; the factor −1 fixes the sign convention above.
            dwDst = -1 * (dDX * dNY - dDY * dNX) / dDist;
            // Moving the point back along the unit normal by dwDst lands on the line.
            stCoss.X = stPnt.X - dDY * dwDst / dDist;
            stCoss.Y = stPnt.Y + dDX * dwDst / dDist;

            return 0;
        }



        /******************************************************************************
       * 名称 : 点から直線への垂線の足を求める。
       * 機能 : 点から直線への垂線の足と距離を求める。
       * 入力 : line 直線　xy 指定点
       * 出力 : v_xy 垂線の足　dist 符号付き距離
       * 戻り値 : 0:正常　-1:エラー
       ******************************************************************************/
        public int GetVerticalLine(float[] line, float[] xy, ref float[] v_xy, ref float dist)
        {

            // Wraps the arrays (line as x1, y1, x2, y2; xy as x, y) for the BasePoint overload.
            BasePoint[] pts = new BasePoint[2];
            BasePoint stPnt = new BasePoint();
            BasePoint stCoss = new BasePoint();

            pts[0].X = line[0];
            pts[0].Y = line[1];
            pts[1].X = line[2];
            pts[1].Y = line[3];


            stPnt.X = xy[0];
            stPnt.Y = xy[1];

            double dw = 0;
            // ret is returned unchanged.
            int ret = GetVerticalLine(pts[0], pts[1], stPnt, ref stCoss, ref dw);
            // v_xy and dist are written whatever ret is, so a caller must check for −1 before
            // using them.
            v_xy[0] = (float)stCoss.X;
            v_xy[1] = (float)stCoss.Y;
            dist = (float)dw;
            return ret;

        }

        /******************************************************************************
       * 名称 : 指定領域の線分の交点位置と線分を確認する。
       * 機能 : 指定領域の線分の交点位置と線分を確認する。
       * 入力 : pArea1 領域１の座標/pArea2　領域２の座標　coflg 処理フラグ 
       * 出力 : koten[][], cinf[][]
       *        koten:交点　cinf 交点情報
       * 戻り値 : 交点の数
       ******************************************************************************/
        public int GetCls2X(List<BasePoint> pArea1, List<BasePoint> pArea2, ref float[][] koten, ref int[][] cinf, int coflg)
        {
            // Finds where polygon 2's edges meet polygon 1's edges, splits each polygon-2 edge
            // into intervals at those points, keeps the intervals whose midpoints pass a
            // CheakAreaInOut test against polygon 1, then lists the intersection points grouped by
            // polygon-1 edge in koten (x, y) and cinf (role, polygon-1 edge end index, polygon-2
            // edge index), returning how many were written. coflg 2 uses GetCrossOn3 and handles
            // overlaps; other values use GetCrossOnLine. koten and cinf must be preallocated by
            // the caller with enough rows of at least 2 and 3 elements.
            try
            {
                int i = 0, j = 0, k = 0, j1 = 0, j2 = 0, k1 = 0, k2 = 0, l = 0, l1 = 0;
                int isNo, is1, is2, k22, l11, l22;
                float dl1, ddl1;
                float ds2;
                k22 = l11 = l22 = is2 = 0;
                float[] pl1 = new float[4];
                float[] pl2 = new float[4];
                float[][] xy = new float[2][];
                for (i = 0; i < 2; i++)
                {
                    xy[i] = new float[2];
                }

                float[] xyc = new float[4];
                // All working storage has fixed room for 1000 rows; pts rows hold x, y and a
                // distance used for sorting.
                float[][] pts = new float[1000][];
                for (i = 0; i < 1000; i++)
                {
                    pts[i] = new float[3];
                }
                float[][] pts2 = new float[1000][];
                for (i = 0; i < 1000; i++)
                {
                    pts2[i] = new float[2];
                }

                int[] is3 = new int[1000];
                int[] is4 = new int[1000];
                int[][] it = new int[1000][];
                for (i = 0; i < 1000; i++)
                {
                    it[i] = new int[2];
                }

                int[][] it1 = new int[1000][];
                for (i = 0; i < 1000; i++)
                {
                    it1[i] = new int[2];
                }
                int[][] it2 = new int[1000][];
                for (i = 0; i < 1000; i++)
                {
                    it2[i] = new int[3];
                }

                float[] xy1 = new float[2];
                float[] xy2 = new float[2];
                float[] xy3 = new float[2];
                k = 0;
                k1 = 0;
                k2 = 0;

                // Polygons with more than 1000 vertices return 0 without touching the outputs.
                if (pArea1.Count > 1000) return 0;
                if (pArea2.Count > 1000) return 0;

                //領域２の辺ごとにループを回す。
                for (k = 0; k < pArea2.Count; k++)
                {
                    // k2 wraps so the last polygon-2 edge closes back to vertex 0.
                    k2 = (k + 1) % pArea2.Count;
                    pl2[0] = (float)pArea2[k].X;
                    pl2[1] = (float)pArea2[k].Y;
                    pl2[2] = (float)pArea2[k2].X;
                    pl2[3] = (float)pArea2[k2].Y; //線分2情報（添字１の座標→添字２の座標）

                    // k22 counts intersections found so far across all edges and l11 marks the
                    // first one belonging to the current polygon-2 edge, so entries l11 to k22 − 1
                    // are this edge's points.
                    l11 = k22;
                    j = 0;
                    for (j = 0; j < pArea1.Count; j++)
                    {
                        j1 = (j + 1) % pArea1.Count;  //添字のOverflow対策
                        pl1[0] = (float)pArea1[j].X;
                        pl1[1] = (float)pArea1[j].Y;
                        pl1[2] = (float)pArea1[j1].X;
                        pl1[3] = (float)pArea1[j1].Y; //線分1情報
                        // Polygon-2 edge first, polygon-1 edge second; xy1 and xy2 carry the end
                        // points because GetCrossOn3 reads only the first two elements of pl1 and
                        // pl2.
                        if (coflg == 2)
                        {
                            xy1[0] = pl1[2];
                            xy1[1] = pl1[3];
                            xy2[0] = pl2[2];
                            xy2[1] = pl2[3];
                            // is2 is 0 for a point contact, 1 for none, 2 for a collinear overlap.
                            is2 = GetCrossOn3(pl2, xy2, pl1, xy1, ref xyc); //0:交差　1:交差しない　2:重なる
                            xy3[0] = xyc[2];
                            xy3[1] = xyc[3];
                            // For an overlap, only an overlap end that coincides (within 0.1) with
                            // an end of the polygon-2 edge is recorded, trying the first overlap
                            // end before the second.
                            if (is2 == 2)
                            {
                                if (GetSamPoint(pl2, xyc, 0.1f) == 0 || GetSamPoint(xy2, xyc, 0.1f) == 0)
                                {
                                    pts[k22][0] = (float)xyc[0];
                                    pts[k22][1] = (float)xyc[1];
                                    it[k22][0] = j;
                                    it[k22++][1] = k; //交点情報、領域１，２の辺の番号を入れる。
                                }
                                else if (GetSamPoint(pl2, xy3, 0.1f) == 0 || GetSamPoint(xy2, xy3, 0.1f) == 0)
                                {
                                    pts[k22][0] = xyc[2];
                                    pts[k22][1] = xyc[3];
                                    it[k22][0] = j;
                                    it[k22++][1] = k;
                                }
                            }
                            else if (is2 == 0)
                            {
                                // A point contact is recorded with its polygon-1 edge j and
                                // polygon-2 edge k in it.
                                pts[k22][0] = (float)xyc[0];
                                pts[k22][1] = (float)xyc[1];
                                it[k22][0] = j;
                                it[k22++][1] = k;
                            }
                        }
                        else if (coflg != 2)
                        {
                            // GetCrossOnLine writes straight into pts[k22]; on a miss that row is
                            // simply reused, since k22 does not advance.
                            if (GetCrossOnLine(pl2, pl1, ref pts[k22]) == 0)
                            {
                                xy1[0] = pl1[2];
                                xy1[1] = pl1[3];
                                if (coflg == 1 && GetSamPoint(xy1, pts[k22], 0.1f) == 1)
                                {
                                    l = (j + 1) % pArea1.Count;
                                    j1 = (l + 1) % pArea1.Count;
                                    pl1[0] = (float)pArea1[l].X;
                                    pl1[1] = (float)pArea1[l].Y;
                                    pl1[2] = (float)pArea1[j1].X;
                                    pl1[3] = (float)pArea1[j1].Y; //次の線を確認
                                    if (this.CheckVector(pl1, pl2) == 0) continue; //平行でない場合
                                }
                                // Each recorded intersection carries the polygon-1 and polygon-2
                                // edge numbers in it.
                                it[k22][0] = j;
                                it[k22++][1] = k; //交点情報、領域１，２の辺の番号を入れる。
                            }
                        }
                    }
                    // This edge's points get their distance from the polygon-2 edge's start in
                    // pts[j][2].
                    if (k22 > l11)
                    {
                        j = l11;
                        for (j = l11; j < k22; j++)
                        {
                            pts[j][2] = (float)Math.Sqrt((pl2[0] - pts[j][0]) * (pl2[0] - pts[j][0]) + (pl2[1] - pts[j][1]) * (pl2[1] - pts[j][1])); //線分２の始点からの距離を求める
                        }

                        //距離の近い順に並べる
                        j = l11;
                        // Selection-style sort by that distance, swapping only when the earlier
                        // entry is more than 0.1 farther, so points within 0.1 keep their
                        // discovery order; the it rows move with their points.
                        while (j < k22 - 1)
                        {
                            j1 = j + 1;
                            while (j1 < k22)
                            {
                                if (pts[j][2] - pts[j1][2] > 0.1)
                                {  
                                    j2 = 0;
                                    while (j2 < 3)
                                    {
                                        ds2 = pts[j][j2];
                                        pts[j][j2] = pts[j1][j2];
                                        pts[j1][j2] = ds2;
                                        j2++;
                                    }
                                    j2 = 0;
                                    while (j2 < 2)
                                    {
                                        i = it[j][j2];
                                        it[j][j2] = it[j1][j2];
                                        it[j1][j2] = i;
                                        j2++;
                                    }
                                }
                                j1++;
                            }
                            j++;
                        }

                        //同じ距離の交点の順番を決める
                        if (k22 - l11 > 1)
                        {
                            // vw holds the coefficients of the polygon-2 edge's line; its first
                            // two are the normal used by Get_arg.
                            float[] vw = new float[3];
                            float[] vw1 = new float[4];
                            float[] vw2 = new float[4];
                            vw[0] = (float)(pl2[1] - pl2[3]);
                            vw[1] = (float)(pl2[2] - pl2[0]);
                            vw[2] = (float)(pl2[0] * pl2[3] - pl2[2] * pl2[1]);
                            j = l11 + 1;
                            while (j < k22)
                            {
                                if (pts[j][2] - pts[j - 1][2] < 0.1)
                                {
                                    j1 = (it[j - 1][0] + 1) % pArea1.Count;
                                    vw1[0] = (float)pArea1[it[j - 1][0]].X;
                                    vw1[1] = (float)pArea1[it[j - 1][0]].Y;
                                    vw1[2] = (float)pArea1[j1].X;
                                    vw1[3] = (float)pArea1[j1].Y;

                                    j1 = (it[j][0] + 1) % pArea1.Count;
                                    vw2[0] = (float)pArea1[it[j][0]].X;
                                    vw2[1] = (float)pArea1[it[j][0]].Y;
                                    vw2[2] = (float)pArea1[j1].X;
                                    vw2[3] = (float)pArea1[j1].Y;

                                    // For consecutive points within 0.1 of each other, Get_arg
                                    // compares the two polygon-1 edges against the normal and
                                    // swaps the pair when it returns nonzero.
                                    if (this.Get_arg(vw1, vw2, vw, pts[j]) != 0)
                                    {
                                        j2 = 0;
                                        while (j2 < 3)
                                        {
                                            ds2 = pts[j][j2];
                                            pts[j][j2] = pts[j - 1][j2];
                                            pts[j - 1][j2] = ds2;
                                            j2++;
                                        }
                                        j2 = 0;
                                        while (j2 < 2)
                                        {
                                            i = it[j][j2];
                                            it[j][j2] = it[j - 1][j2];
                                            it[j - 1][j2] = i;
                                            j2++;
                                        }
                                    }
                                }
                                j++;
                            }
                        }
                        //最初の交点が線分２の始点の場合
                        if (pts[l11][2] < 0.1)
                        {
                            // Interval list it1: positive values are 1-based indices into pts,
                            // zero or negative values −m mean polygon-2 vertex m, which is why
                            // vertex 0 is tested with <= 0 later. When the first point sits at the
                            // edge start, the first interval begins at that point.
                            it1[k1][0] = l11 + 1;
                            if (k22 > l11 + 1)
                                it1[k1][1] = l11 + 2;
                            else it1[k1][1] = -((k + 1) % pArea2.Count); //領域２
                            j = 1;
                        }
                        else
                        {
                            // Otherwise the first interval runs from vertex k to the first point.
                            // Example: edge 2 with two interior points at pts 5 and 6 (l11 = 5)
                            // yields (−2, 6), (6, 7) and (7, −3).
                            it1[k1][0] = -k;
                            it1[k1][1] = l11 + 1;
                            j = 0;
                        }

                        // k1 counts intervals across all edges; edges without intersections add
                        // none.
                        k1++;
                        if (j < k22 - l11)
                        {
                            while (j < k22 - l11 - 1)
                            {
                                it1[k1][0] = l11 + j + 1;
                                it1[k1++][1] = l11 + j + 2;
                                j++;
                            }
                            xy2[0] = pl2[2];
                            xy2[1] = pl2[3];
                            // A closing interval to the next vertex is added unless the last point
                            // already coincides with the edge end.
                            if (GetSamPoint(pts[k22 - 1], xy2, 0.1f) == -1)
                            { //末端の交点が領域２の終点でない場合
                                it1[k1][0] = (k22);
                                it1[k1++][1] = -((k + 1) % pArea2.Count);
                            }
                        }
                    }
                }

                // Second pass: each interval's midpoint decides whether its intersection ends are
                // kept; is1 remembers the last result other than boundary (2) and starts at 2.
                l22 = 0;
                isNo = 1;
                is1 = 2;
                i = j2 = 0;
                for (; i < k1; i++)
                {
                    for (k = 0; k < 2; k++)
                    {
                        // Interval ends resolve to either a polygon-2 vertex or a stored
                        // intersection.
                        if (it1[i][k] <= 0)
                        {
                            xy[k][0] = (float)pArea2[-it1[i][k]].X; //領域２の頂点
                            xy[k][1] = (float)pArea2[-it1[i][k]].Y;
                        }
                        else
                        {
                            xy[k][0] = pts[it1[i][k] - 1][0]; //交点
                            xy[k][1] = pts[it1[i][k] - 1][1];
                        }
                    }
                    // The midpoint stands for the whole interval, since no further intersection
                    // lies inside it.
                    xyc[0] = (xy[0][0] + xy[1][0]) / 2; //区間の中点
                    xyc[1] = (xy[0][1] + xy[1][1]) / 2;
                    BasePoint ppNext = new BasePoint();
                    ppNext.X = xyc[0];
                    ppNext.Y = xyc[1];

                    // Kept when coflg is not 2 and CheakAreaInOut returns 1, or when coflg is 2
                    // and it returns 0; for coflg 2 the result is stored in is2 for the
                    // bookkeeping below.
                    if (coflg != 2 && this.CheakAreaInOut(pArea1, ppNext, 0.01) == 1 ||
                        (coflg == 2 && (is2 = this.CheakAreaInOut(pArea1, ppNext, 0.01)) == 0))
                    {
                        k = 0;
                        while (k < 2)
                        {
                            // Only intersection ends are kept; role it2[..][0] is 1 for the
                            // interval start and 2 for its end, reversed for coflg 2, and
                            // it2[..][1..2] copy the edge numbers.
                            if (it1[i][k] > 0)
                            {
                                pts2[j2][0] = pts[it1[i][k] - 1][0];
                                pts2[j2][1] = pts[it1[i][k] - 1][1];
                                if (coflg == 1)
                                {
                                    it2[j2][0] = k + 1;
                                }
                                else if (coflg == 2)
                                    it2[j2][0] = 2 - k;
                                else
                                    it2[j2][0] = 1 + k;
                                it2[j2][1] = it[it1[i][k] - 1][0];
                                it2[j2][2] = it[it1[i][k] - 1][1];
                                // For coflg 2, when l22 is set the new point is compared with the
                                // previously kept one; within 0.0002 both get the same pair id
                                // from isNo in is3, and l22 clears.
                                if (coflg == 2 && l22 != 0)
                                {
                                    l = j2 - 1;
                                    if (Math.Sqrt((pts2[j2][0] - pts2[l][0]) * (pts2[j2][0] - pts2[l][0]) + (pts2[j2][1] - pts2[l][1]) * (pts2[j2][1] - pts2[l][1])) <= 0.0002)
                                    {
                                        is3[j2] = isNo;
                                        is3[l] = isNo++;
                                    }
                                    l22 = 0;
                                }
                                j2++;
                            }
                            k++;
                        }
                    }
                    else if ((coflg == 2) && (is2 == 2) && (is1 == 0))
                    {
                        // l22 is set when a boundary interval follows one whose last non-boundary
                        // result was 0.
                        l22 = 1;
                    }
                    // Boundary results (2) do not update is1, so is1 tracks the last
                    // inside-or-outside decision.
                    if ((coflg == 2) && (is2 != 2))
                        is1 = is2;
                }
                
                // The first and last kept points may also form a pair, since the intervals wrap
                // around polygon 2.
                if (coflg == 2 && j2 > 0)
                {
                    if (Math.Sqrt((pts2[0][0] - pts2[j2 - 1][0]) * (pts2[0][0] - pts2[j2 - 1][0]) + (pts2[0][1] - pts2[j2 - 1][1]) * (pts2[0][1] - pts2[j2 - 1][1])) <= 0.0002)
                    {
                        is3[0] = isNo;
                        is3[j2 - 1] = isNo++;
                    }
                }  

                // Third pass: output is grouped by polygon-1 edge in vertex order; pts[..][2] and
                // it[..][0] are reused as scratch, indexed by output position.
                i = j = 0;
                for (i = 0; i < pArea1.Count; i++)
                {
                    k = k22 = 0;
                    for (k = 0; k < j2; k++)
                    {
                        // Distance from the start vertex of polygon-1 edge i orders the points on
                        // that edge.
                        if (it2[k][1] == i)
                        {
                            pts[j + k22][2] = (float)Math.Sqrt((pArea1[i].X - pts2[k][0]) * (pArea1[i].X - pts2[k][0]) + (pArea1[i].Y - pts2[k][1]) * (pArea1[i].Y - pts2[k][1]));
                            it[j + k22][0] = k;
                            k22++;
                        }
                    }
                    k = j;
                    while (k < j + k22 - 1)
                    {
                        l = k + 1;
                        while (l < j + k22)
                        {
                            // Swaps when the earlier point is farther, or when the two are within
                            // 0.1 and their polygon-2 edges are adjacent: for coflg other than 2
                            // the point on the preceding polygon-2 edge goes first, for coflg 2
                            // the one on the following edge.
                            if ((Math.Abs(pts[k][2] - pts[l][2]) < 0.1 &&
                                ((coflg != 2 && (it2[it[l][0]][2] + 1) % pArea2.Count == it2[it[k][0]][2]) ||
                                (coflg == 2 && (it2[it[l][0]][2] - 1) % pArea2.Count == it2[it[k][0]][2]))) ||
                                pts[k][2] > pts[l][2])
                            {
                                ddl1 = pts[k][2];
                                pts[k][2] = pts[l][2];
                                pts[l][2] = ddl1;

                                l1 = it[k][0];
                                it[k][0] = it[l][0];
                                it[l][0] = l1;
                            }
                            l++;
                        }
                        k++;
                    }

                    k = j;
                    for (k = j; k < j + k22; k++)
                    {
                        // koten gets the coordinates and, for coflg 2, is4 carries each point's
                        // pair id in output order.
                        koten[k][0] = (float)pts2[it[k][0]][0]; //交点情報
                        koten[k][1] = (float)pts2[it[k][0]][1];
                        if (coflg == 2)
                        {
                            is4[k] = is3[it[k][0]];
                        }

                        // cinf[k][0] is the role recorded in the second pass.
                        cinf[k][0] = it2[it[k][0]][0];  //交点情報
                        // cinf[k][1] is the polygon-1 edge index plus one, wrapped, i.e. the index
                        // of that edge's end vertex; cinf[k][2] is shifted the same way unless
                        // coflg is 0.
                        cinf[k][1] = (it2[it[k][0]][1] + 1) % (pArea1.Count);//交差したエリアpArea1
                        if (coflg != 0)
                            cinf[k][2] = (it2[it[k][0]][2] + 1) % (pArea2.Count); // 交差したエリア pArea2
                        else cinf[k][2] = it2[it[k][0]][2];  //交差したエリアpArea2
                    }
                    j += k22;
                }
                // coflg 1 compaction: a point followed (wrapping) by another on the same polygon-1
                // edge at the same distance is dropped together with that follower. Example: with
                // four entries where 1 and 2 coincide, entries 0 and 3 remain and the count
                // becomes 2.
                if (coflg == 1)
                {
                    i = k22 = 0;
                    for (i = 0; i < j2; i++)
                    {
                        j1 = (i + 1) % j2;
                        // The extra increment plus the loop's own increment skips both members of
                        // the coincident pair.
                        if ((cinf[i][1] == cinf[j1][1]) && Math.Abs(pts[i][2] - pts[j1][2]) < 0.1)
                        {
                            i++;
                            continue;
                        }
                        if (i != k22)
                        {
                            l = 0;
                            while (l < 2)
                            {
                                koten[k22][l] = koten[i][l];
                                l++;
                            }
                            l = 0;
                            while (l < 3)
                            {
                                cinf[k22][l] = cinf[i][l];
                                l++;
                            }
                            pts[k22][2] = pts[i][2];
                        }
                        k22++;
                    }
                    // i ends past j2 only when the last entry paired with entry 0; entry 0 is then
                    // removed by shifting the remaining rows down.
                    if (i > j2)
                    {
                        k22--;
                        l1 = 0;
                        for (l1 = 0; l1 < k22; l1++)
                        {
                            l = 0;
                            while (l < 2)
                            {
                                koten[l1][l] = koten[l1 + 1][l];
                                l++;
                            }
                            l = 0;
                            while (l < 3)
                            {
                                cinf[l1][l] = cinf[l1 + 1][l];
                                l++;
                            }
                        }
                    }
                    // The count returned is the number of rows left after compaction.
                    j2 = k22;
                }
                else if (coflg == 2)
                {
                    // coflg 2: for each tagged pair (is4 nonzero) a test point is chosen and,
                    // depending on whether it lies inside polygon 2, the role and polygon-2 edge
                    // fields of the partners k and j may be exchanged.
                    i = 0;
                    for (i = 0; i < j2 - 1; i++)
                    {
                        // Partners are the next entry with the same id, or for entry 0 the last
                        // entry; with two or fewer entries the partner is chosen by comparing
                        // koten[0] with polygon-1 vertex 0.
                        if (is4[i] != 0)
                        {
                            if (j2 > 2)
                            {
                                if (is4[i] == is4[i + 1])
                                {
                                    k = i;
                                    j = i + 1;
                                    j1 = (j + 1) % j2;
                                    k1 = (k + j2 - 1) % j2;
                                    i++;
                                }
                                else if ((i == 0) && (is4[i] == is4[j2 - 1]))
                                {
                                    k = j2 - 1;
                                    j = 0;
                                    j1 = 1;
                                    k1 = j2 - 2;
                                }
                            }
                            else
                            {
                                xy2[0] = (float)pArea1[0].X;
                                xy2[1] = (float)pArea1[0].Y;
                                if (GetSamPoint(xy2, koten[0], 0.1f) == 1)
                                {
                                    k = 1;
                                    j = 0;
                                    j1 = -1;
                                }
                                else
                                {
                                    k = 0;
                                    j = 1;
                                    j1 = -1;
                                }
                            }

                            // The test point is the midpoint with a neighbour on the same
                            // polygon-1 edge when one exists.
                            if (j1 > 0 && (cinf[j][1] == cinf[j1][1]))
                            {
                                xy2[0] = (koten[j][0] + koten[j1][0]) / 2;
                                xy2[1] = (koten[j][1] + koten[j1][1]) / 2;
                            }
                            else if (j1 > 0 && (cinf[k][1] == cinf[k1][1]))
                            {
                                xy2[0] = (koten[k][0] + koten[k1][0]) / 2;
                                xy2[1] = (koten[k][1] + koten[k1][1]) / 2;
                            }
                            else
                            {
                                // Otherwise it is the midpoint between the point and an adjacent
                                // polygon-1 vertex, taking the vertex before or after by role and
                                // skipping one that coincides within 0.0002.
                                if (cinf[j][0] == 2)
                                {
                                    l = (cinf[j][1] + pArea1.Count - 1) % pArea1.Count;
                                    dl1 = (float)Math.Sqrt((pArea1[l].X - pts2[j][0]) * (pArea1[l].X - pts2[j][0]) + (pArea1[l].Y - pts2[j][1]) * (pArea1[l].Y - pts2[j][1]));
                                    if (dl1 <= 0.0002)
                                    {
                                        l = (l + pArea1.Count - 1) % pArea1.Count;
                                    }
                                }
                                else
                                {
                                    l = cinf[j][1];
                                    dl1 = (float)Math.Sqrt((pArea1[l].X - pts2[j][0]) * (pArea1[l].X - pts2[j][0]) + (pArea1[l].Y - pts2[j][1]) * (pArea1[l].Y - pts2[j][1]));
                                    if (dl1 <= 0.0002)
                                    {
                                        l = (l + 1) % pArea1.Count;
                                    }
                                }
                                xy2[0] = (float)((koten[j][0] + pArea1[l].X) / 2);
                                xy2[1] = (float)((koten[j][1] + pArea1[l].Y) / 2);
                            }
                            BasePoint pp = new BasePoint();
                            pp.X = xy2[0];
                            pp.Y = xy2[1];
                            // Inside polygon 2 (0), the fields are exchanged when the partners'
                            // polygon-1 edges follow each other in one direction; outside, when
                            // they do not in the other direction.
                            if (CheakAreaInOut(pArea2, pp, 0.01) == 0)
                            {
                                if (cinf[k][0] == 1)
                                {
                                    if (cinf[k][1] == (cinf[j][1] + pArea1.Count - 1) % pArea1.Count)
                                    {
                                        l = cinf[k][0];
                                        cinf[k][0] = cinf[j][0];
                                        cinf[j][0] = l;
                                        l = cinf[k][2];
                                        cinf[k][2] = cinf[j][2];
                                        cinf[j][2] = l;
                                    }
                                }
                                else if ((cinf[k][1] + pArea1.Count - 1) % pArea1.Count == cinf[j][1])
                                {
                                    l = cinf[k][0];
                                    cinf[k][0] = cinf[j][0];
                                    cinf[j][0] = l;
                                    l = cinf[k][2];
                                    cinf[k][2] = cinf[j][2];
                                    cinf[j][2] = l;
                                }
                            }
                            else
                            {
                                if (cinf[k][0] == 2)
                                {
                                    if (cinf[k][1] != (cinf[j][1] + 1) % pArea1.Count)
                                    {
                                        l = cinf[k][0];
                                        cinf[k][0] = cinf[j][0];
                                        cinf[j][0] = l;
                                        l = cinf[k][2];
                                        cinf[k][2] = cinf[j][2];
                                        cinf[j][2] = l;
                                    }
                                }
                                else if ((cinf[k][1] + 1) % pArea1.Count != cinf[j][1])
                                {
                                    l = cinf[k][0];
                                    cinf[k][0] = cinf[j][0];
                                    cinf[j][0] = l;
                                    l = cinf[k][2];
                                    cinf[k][2] = cinf[j][2];
                                    cinf[j][2] = l;
                                }
                            }
                        }
                    }
                    // Then any two consecutive entries with the same role have the second swapped
                    // with the following entry (wrapping), entire koten and cinf rows, and the
                    // scan skips ahead.
                    i = 0;
                    for (i = 0; i < j2 - 1; i++)
                    {
                        j = i + 1;
                        k = (j + 1) % j2;
                        if (cinf[i][0] == cinf[j][0])
                        {
                            l = 0;
                            while (l < 2)
                            {
                                ddl1 = koten[j][l];
                                koten[j][l] = koten[k][l];
                                koten[k][l] = ddl1;
                                l++;
                            }
                            l = 0;
                            while (l < 3)
                            {
                                l1 = cinf[j][l];
                                cinf[j][l] = cinf[k][l];
                                cinf[k][l] = l1;
                                l++;
                            }
                            i++;
                        }
                    }
                }
                else
                {
                    // Other coflg values: when an entry has the same role as the previous one
                    // (wrapping), and the next entry lies on the same polygon-1 edge at the same
                    // distance, the entry and the next one are swapped.
                    i = 0;
                    for (i = 0; i < j2; i++)
                    {
                        j1 = (i + j2 - 1) % j2;
                        // j1 wraps to the last entry for i = 0.
                        if (cinf[i][0] == cinf[j1][0])
                        {
                            j = (i + 1) % j2;
                            if ((cinf[i][1] == cinf[j][1])
                                && Math.Abs(pts[j][2] - pts[i][2]) < 0.1)
                            {
                                l = 0;
                                while (l < 2)
                                {
                                    ddl1 = koten[i][l];
                                    koten[i][l] = koten[j][l];
                                    koten[j][l] = ddl1;
                                    l++;
                                }
                                l = 0;
                                while (l < 3)
                                {
                                    l1 = cinf[i][l];
                                    cinf[i][l] = cinf[j][l];
                                    cinf[j][l] = l1;
                                    l++;
                                }
                            }
                        }
                    }
                }
                // Number of valid rows in koten and cinf.
                return j2;
            }
            catch
            {
                throw;

            }
        }

        /******************************************************************************
       * 名称: ２線分の平行を取得
       * 機能: ２線分の平行を取得

       * 入力: pLine1 線分1　pLine2 線分2　

       * 出力: 0：平行でない　1:平行　2：反対方向で平行

       ******************************************************************************/
        public int CheckVector(BaseLine pLine1, BaseLine pLine2)
        {
            // Decides parallelism of two line directions with tolerance 0.0001: 1 for the same
            // direction, 2 for opposite or undetermined direction, 0 for not parallel.
            double esp = 0.0001;

            BasePoint[] stPnt1 = new BasePoint[2];
            BasePoint[] stPnt2 = new BasePoint[2];
            stPnt1[0] = new BasePoint();
            stPnt1[1] = new BasePoint();
            stPnt2[0] = new BasePoint();
            stPnt2[1] = new BasePoint();
            stPnt1[0].X = pLine1.X1;
            stPnt1[0].Y = pLine1.Y1;
            stPnt1[1].X = pLine1.X2;
            stPnt1[1].Y = pLine1.Y2;
            stPnt2[0].X = pLine2.X1;
            stPnt2[0].Y = pLine2.Y1;
            stPnt2[1].X = pLine2.X2;
            stPnt2[1].Y = pLine2.Y2;

            double dNx1 = stPnt1[1].X - stPnt1[0].X;
            double dNy1 = stPnt1[1].Y - stPnt1[0].Y;

            double dNx2 = stPnt2[1].X - stPnt2[0].X;
            double dNy2 = stPnt2[1].Y - stPnt2[0].Y;

            if (Math.Abs(dNx1) < esp)
            { //線分1が垂直の場合
                if (Math.Abs(dNx2) < esp)
                {  //線分2も垂直の場合
                    if ((dNy1 * dNy2) > 0)
                        return (1);
                    else return (2);
                }
                return (0);
            }

            if (Math.Abs(dNx2) < esp) return (0);

            // Nearly horizontal lines are compared the same way with the X deltas.
            if (Math.Abs(dNy1) < esp)
            { //線分1が水平の場合
                if (Math.Abs(dNy2) < esp)
                {

                    if ((dNx1 * dNx2) > 0)
                        return (1);
                    else return (2);
                }
                return (0);
            }
            if (Math.Abs(dNy2) < esp) return (0);
            // Neither line is axis-aligned here, so both divisions have nonzero divisors.
            double pi1 = dNy1 / dNx1; //線分1の傾き
            double pi2 = dNy2 / dNx2; //線分2の傾き

            // Slopes are compared with an absolute tolerance of 0.0001. Example: (0,0)–(2,1) and
            // (5,5)–(1,3) both have slope 0.5 and X deltas 2 and −4, so 2.
            if ((pi1 >= pi2 - esp) && ((pi1 <= pi2 + esp)))
            {
                //傾きが同じ場合
                if ((dNx1 * dNx2) > 0)
                    return (1);
                else return (2);
            }
            return (0);
        }

        /******************************************************************************
       * 名称: ２線分の平行を取得
       * 機能: ２線分の平行を取得

       * 入力: line1 線分1　line2 線分2

       * 出力:0：平行でない　1:平行　2：反対方向で平行

       ******************************************************************************/
        public int CheckVector(float[] line1, float[] line2)
        {
            // Each array is x1, y1, x2, y2, copied into a BaseLine and passed to the BaseLine
            // overload.
            BaseLine[] pl1 = new BaseLine[1];
            pl1[0].X1 = line1[0];
            pl1[0].Y1 = line1[1];
            pl1[0].X2 = line1[2];
            pl1[0].Y2 = line1[3];

            BaseLine[] pl2 = new BaseLine[1];
            pl2[0].X1 = line2[0];
            pl2[0].Y1 = line2[1];
            pl2[0].X2 = line2[2];
            pl2[0].Y2 = line2[3];

            return this.CheckVector(pl1[0], pl2[0]);
        }

        /******************************************************************************
       * 名称 : 円と円の交点を求める
       * 機能 : 円と円の交点を求める
       * 入力 : pCircle pCircle2 円情報
       * 出力 : iIType 交点情報　stIPt 交点
       * 戻り値 : 交点数
       ******************************************************************************/
        public int GetCirIntersCir(BaseEllipse pCircle, BaseEllipse pCircle2, int[] iIType, ref BasePoint[] stIPt)
        {
            // Intersects two circles using only RadiusX of each; L is the distance between
            // centres.
            double L, A, Zt, B;
            int nR = 0;
            int i;

            BasePoint[] pt = { new BasePoint(), new BasePoint() };
            pt[0].X = pCircle.CenterX;
            pt[0].Y = pCircle.CenterY;
            pt[1].X = pCircle2.CenterX;
            pt[1].Y = pCircle2.CenterY;

            L = this.GetLineLen(pt[0], pt[1]);
            // Concentric circles of equal radius have no isolated intersection, so 0; tangency,
            // either external (L = r1 + r2) or internal (L = |r1 − r2|) within 0.00001, gives 1;
            // strictly between those distances gives 2; anything else 0.
            if (Math.Abs(L) < 0.00001 && Math.Abs(pCircle.RadiusX - pCircle2.RadiusX) < 0.00001) return nR;

            else if (Math.Abs(L - (pCircle.RadiusX + pCircle2.RadiusX)) < 0.00001 ||
                    Math.Abs(L - Math.Abs(pCircle.RadiusX - pCircle2.RadiusX)) < 0.00001)
            {
                nR = 1;
            }
            else if ((L < (pCircle.RadiusX + pCircle2.RadiusX)) &&
                (L > Math.Abs((pCircle.RadiusX - pCircle2.RadiusX))))
            {
                nR = 2;
            }
            else
                return nR;

            // Zt is the distance from centre 1 along the centre line to the chord through the
            // intersections, (r1² − r2² + L²)/(2L), and B is half that chord's length. Example:
            // centres (0,0) and (8,0), both radius 5: Zt = 4, B = 3.
            Zt = (pCircle.RadiusX * pCircle.RadiusX - pCircle2.RadiusX * pCircle2.RadiusX + L * L) / (L * 2);
            A = pCircle.RadiusX * pCircle.RadiusX - Zt * Zt;

            // Tiny negative values of A from rounding are treated as 0 so that Math.Sqrt never
            // receives them.
            if (Math.Abs(A) < 0.00001) B = 0.0f;
            else B = Math.Sqrt(A);

            // dTh is the direction from centre 1 to centre 2 in radians.
            double dTh = this.GetLineAngle(pt[0], pt[1]);

            for (i = 0; i < nR; i++)
            {
                // Every intersection is typed 4 here; the arc variants downgrade the type
                // afterwards. iIType and stIPt need room for up to two entries.
                iIType[i] = 4;
                BasePoint stPnt = new BasePoint();
                // Each point lies at angle dTh ± atan(B/Zt) from centre 1; when Zt is negative the
                // chord lies behind centre 1, so π is added. In the example, ±36.87 degrees gives
                // (4,3) and (4,−3).
                double dTheta = dTh + ((Zt < 0) ? 3.14159265359 : 0) + ((i == 0) ? Math.Atan(B / Zt) : -Math.Atan(B / Zt));

                // GetMakePoint takes degrees, so the radian angle is converted first; the point
                // lies at radius r1 from centre 1.
                this.GetMakePoint(pt[0], this.GetRadianToDegree(dTheta), pCircle.RadiusX, ref stPnt);
                stIPt[i].X = stPnt.X;
                stIPt[i].Y = stPnt.Y;
            }

            return nR;
        }


        /******************************************************************************
       * 名称 : 円と円弧の交点を求める
       * 機能 : 円と円弧の交点を求める
       *
       * 入力 : pCircle pCircle2 円と円弧の情報
       *
       * 出力 : iIType 交点情報　stIPt 交点
       *
       * 戻り値 : 交点数
       ******************************************************************************/
        public int GetCirIntersArc(BaseEllipse pCircle, BaseEllipse pCircle2, int[] iIType, ref BasePoint[] stIPt)
        {
            // Treats whichever input has different start and end angles as the arc, preferring
            // pCircle, and uses pCircle2 when neither does.
            int nCnt, i;
            double dAng;
            BasePoint tmpPos = new BasePoint();
            BaseEllipse stArc = new BaseEllipse();
            // The arc's centre is the reference for the angle of each intersection.
            if (pCircle.AngleStart != pCircle.AngleEnd) stArc = pCircle;
            else stArc = pCircle2;
            tmpPos.X = stArc.CenterX;
            tmpPos.Y = stArc.CenterY;

            // The intersections are first computed as for two full circles.
            nCnt = this.GetCirIntersCir(pCircle, pCircle2, iIType, ref stIPt);

            for (i = 0; i < nCnt; i++)
            {
                dAng = this.GetLineAngle(tmpPos, stIPt[i]);
                // The angle is passed in degrees to CheckScopeOfAngles; points outside the arc's
                // range get type 2.
                if (!this.CheckScopeOfAngles(stArc, this.GetRadianToDegree(dAng)))
                {
                    iIType[i] = 2; //円弧の範囲外
                }
            }
            return nCnt;
        }


        /******************************************************************************
       * 名称 : 指定した弧の角度にいるかどうかを確認する
       * 機能 : 指定した弧の角度にいるかどうかを確認する
       * 入力 : pCircle 弧円の情報
       *                dDegAng 角度
       * 出力 : none
       *
       * 戻り値 : TRUE:いる FALSE:いない
       ******************************************************************************/
        public bool CheckScopeOfAngles(BaseEllipse pCircle, double dDegAng)
        {
            // Decides whether a direction lies within the arc from AngleStart to AngleEnd, which
            // are used directly as radians, while the tested angle arrives in degrees. Each angle
            // becomes a unit vector and membership is tested with cross products against the
            // start, the end and the middle direction.
            bool bRet = false;
            BasePoint stPntS = new BasePoint();
            BasePoint stPntE = new BasePoint();
            BasePoint stPntVC = new BasePoint();
            BasePoint stPntCheck = new BasePoint();
            double dCalcAreaVectExtS, dCalcAreaVectExtE, dCalcAreaVectExtC;
            // Only the tested angle is converted; the arc's own angles are not.
            double dAng = GetDegreeToRadian(dDegAng); //度→ラジアン
            double start_ang = pCircle.AngleStart;
            double end_ang = pCircle.AngleEnd;
            double dSAng = start_ang; //指定円の開始角度
            double dEAng = end_ang; //終了角度

            // The middle direction splits the arc into two halves, each under a half turn, so each
            // half can be tested with cross-product signs alone.
            double dVecAng = (dSAng + dEAng) / 2.0f; //中間角度を検出
            // When the end is below the start the arc passes through 0, and the plain average
            // points the wrong way; adding π moves it into the arc. Example: start 5.5, end 0.5
            // gives 3.0 + π ≈ 6.14.
            if (dEAng < dSAng) dVecAng += 3.14159265359;

            if (Math.Abs(dSAng - dEAng) < 0.00001)
            { //開始角度＝終了角度の場合
                if (Math.Abs(dSAng - dAng) > 0.00001)
                {
                    bRet = false;
                }
            }
            else
            {
                // Unit vectors for the middle, start, end and tested directions.
                stPntVC.X = Math.Cos(dVecAng);
                stPntVC.Y = Math.Sin(dVecAng);

                stPntS.X = Math.Cos(dSAng);
                stPntS.Y = Math.Sin(dSAng);

                stPntE.X = Math.Cos(dEAng);
                stPntE.Y = Math.Sin(dEAng);

                stPntCheck.X = Math.Cos(dAng);
                stPntCheck.Y = Math.Sin(dAng);

                // Each value is positive when the tested direction lies counterclockwise from the
                // reference direction.
                dCalcAreaVectExtC = this.GetVectExt(stPntVC, stPntCheck); //領域の中間角度
                dCalcAreaVectExtE = this.GetVectExt(stPntE, stPntCheck); //領域の終点角度
                dCalcAreaVectExtS = this.GetVectExt(stPntS, stPntCheck); //領域の始点角度

                // Inside if the direction lies counterclockwise from the middle and clockwise from
                // the end (second half), or clockwise from the middle and counterclockwise from
                // the start (first half); 0.00001 tolerance includes the ends. Example: arc 0 to
                // π/2, tested 45 degrees: middle product 0, end product −0.707, so true.
                if (dCalcAreaVectExtC > -0.00001 && dCalcAreaVectExtE < 0.00001 ||
                    dCalcAreaVectExtC < 0.00001 && dCalcAreaVectExtS > -0.00001)
                {
                    bRet = true;
                }
                else
                {
                    bRet = false;
                }
            }

            return bRet;
        }


        /******************************************************************************
       * 名称 : 円弧と円弧が交差する時の交点評価
       * 機能 : 円弧と円弧が交差する時の交点評価
       * 入力 : pCircle pCircle2 円弧情報
       * 出力 : stIPt 交点
       *        iIType 交点情報
       *                1:1番目の円弧の範囲外
       *                2:2番目の円弧の範囲外
       *                3:両方の円弧の範囲外
       *                4:両方の円弧上
       * 戻り値 : 交点数
       ******************************************************************************/
        public int GetArcIntersArc(BaseEllipse pCircle, BaseEllipse pCircle2, int[] iIType, ref BasePoint[] stIPt)
        {
            // Intersects two arcs: the circle intersections are computed, then each point is
            // checked against both arcs' angular ranges.
            int nCnt, k;
            BasePoint[] pt = { new BasePoint(), new BasePoint() };
            pt[0].X = pCircle.CenterX;
            pt[0].Y = pCircle.CenterY;
            pt[1].X = pCircle2.CenterX;
            pt[1].Y = pCircle2.CenterY;
            double dAng1, dAng2;

            // All points start as type 4 (on both arcs).
            nCnt = this.GetCirIntersCir(pCircle, pCircle2, iIType, ref stIPt);
            for (k = 0; k < nCnt; k++)
            {
                dAng1 = this.GetLineAngle(pt[0], stIPt[k]);
                dAng2 = this.GetLineAngle(pt[1], stIPt[k]);

                // Outside the first arc gives 1, outside the second gives 2, outside both gives 3;
                // each check uses the angle from its own centre.
                if (!this.CheckScopeOfAngles(pCircle, this.GetRadianToDegree(dAng1)))
                {
                    iIType[k] = 1;//1番目交差点がエラー
                }
                if (!this.CheckScopeOfAngles(pCircle2, this.GetRadianToDegree(dAng2)))
                {
                    if (iIType[k] == 1)
                        iIType[k] += 2;//1番目と2番目の交差点がエラー
                    else iIType[k] = 2;//2番目交差点がエラー
                }
            }
            return nCnt;
        }


        /******************************************************************************
       * 名称 : 領域と線分の交点を求める
       * 機能 : 領域の辺と線分が交差する点を見つける。
       * 入力 : type 1:辺の端点での交点のみ
       *               pArea1 領域　sPoint ePoint 線分
       * 出力 : num  交差数
       *               lsCossPos その座標
       * 戻り値 : 0：正常
       *  　　　　-1：交点なし
       ******************************************************************************/
        public int GetCrossAreaLine(int type, List<BasePoint> pArea1, BasePoint sPoint, BasePoint ePoint, ref List<BasePoint> lsCossPos, ref int num)
        {
            // Collects the points where the segment sPoint–ePoint meets the edges of the closed
            // polygon pArea1, adding each one to lsCossPos unless an entry within 0.001 is already
            // there; entries present before the call take part in that check.
            int i, i1, j;
            List<BasePoint> pPos = new List<BasePoint>();
            BasePoint stPnt = new BasePoint();

            //初期化
            num = 0;

            // i1 wraps so the last vertex pairs with the first, covering the closing edge.
            for (i = 0; i < pArea1.Count; i++)
            {
                i1 = (i + 1) % pArea1.Count;  //添字のOverflow対策
                BaseLine stAPos = new BaseLine();
                stAPos.X1 = pArea1[i].X;
                stAPos.Y1 = pArea1[i].Y;
                stAPos.X2 = pArea1[i1].X;
                stAPos.Y2 = pArea1[i1].Y;

                BaseLine stLineVect = new BaseLine();
                stLineVect.X1 = sPoint.X;
                stLineVect.Y1 = sPoint.Y;
                stLineVect.X2 = ePoint.X;
                stLineVect.Y2 = ePoint.Y;

                //平行チェック。
                if (this.CheckVector(stAPos, stLineVect) == 0)
                {
                    // Edges parallel to the segment (CheckVector nonzero) are skipped, so a
                    // collinear overlap adds no points; the remaining pairs are intersected as
                    // infinite lines.
                    pPos.Clear();
                    pPos.Add(pArea1[i]);
                    pPos.Add(pArea1[i1]);
                    pPos.Add(sPoint);
                    pPos.Add(ePoint);

                    // stPnt is reused across edges; only a point accepted below is copied into the
                    // list.
                    if (this.GetCrossLine(pPos, ref stPnt) == 0)
                    {
                        bool isDupli = false; //重複されているかどうか？


                        // The point must lie on both segments according to GetLineLR with
                        // Coord.DIST tolerance.
                        if (this.GetLineLR(pArea1[i], pArea1[i1], stPnt, true) == 0 &&
                            this.GetLineLR(sPoint, ePoint, stPnt, true) == 0)
                        { //交点が両方の線分上にある場合
                            // With type 1 only hits within 0.001 of an edge endpoint, i.e. at
                            // polygon vertices, are kept.
                            if (type == 1)
                            {
                                int itemp = GetSamPoint(pArea1[i], stPnt, 0.001f); //交点と辺の始点
                                int itemp2 = GetSamPoint(pArea1[i1], stPnt, 0.001f);  //交点と辺の終点
                                if (itemp != 0 && itemp2 != 0)
                                {
                                    continue; //端点でない場合は次の線分を検討
                                }
                            }
                            //交点を保管 ひとつだけ保管
                            for (j = 0; j < lsCossPos.Count; j++)
                            {
                                // GetSamPoint returns 0 for coincident points, which marks a
                                // duplicate, so a line through a vertex shared by two edges adds
                                // it once.
                                if (GetSamPoint(lsCossPos[j], stPnt, 0.001f) == 0)
                                {
                                    isDupli = true;
                                    break;
                                }
                            }
                            if (!isDupli)
                            {
                                BasePoint tempCross = new BasePoint(stPnt.X, stPnt.Y);
                                lsCossPos.Add(tempCross);
                            }
                        }
                    }
                }
            }
            // num is the list's total count and the result is 0 whenever the list is nonempty,
            // including entries present before the call. Example: square (0,0),(4,0),(4,4),(0,4)
            // with segment (2,−1)–(2,5) adds (2,0) and (2,4), num 2.
            if (lsCossPos.Count != 0)
            { //領域線との交点あり
                num = lsCossPos.Count;
                return 0;
            }

            return -1;
        }



        /******************************************************************************
       * 名称 : 円と線分が交差する時の交点を求める
       * 機能 : 線分と円が交差する時の交点を求める
       * 入力 : pLine 線位置　pCircle　円情報
       * 出力 : stIPt 交点座標
       *		iIType 交点情報
       *               1：線分の外の交点, 4：線分上の交点
       * 戻り値 : 交点数
       ******************************************************************************/
        public int GetCircleIntersLine(BaseLine pLine, BaseEllipse pCircle, int[] iIType, ref BasePoint[] stIPt)
        {

            // Substitutes the line P(t) = start + t·A into |P − centre|² = r², giving A·A t² +
            // 2(A·B)t + B·B − r² = 0, with B the start relative to the centre.
            BasePoint stA = new BasePoint();
            BasePoint stB = new BasePoint();

            double A, B, C, D;
            double[] T = new double[2];
            int i, n = 0, nCnt = 0;

            BasePoint[] pln = new BasePoint[2];
            BasePoint stPnt = new BasePoint();
            pln[0] = new BasePoint();
            pln[1] = new BasePoint();
            pln[0].X = pLine.X1;
            pln[0].Y = pLine.Y1;
            pln[1].X = pLine.X2;
            pln[1].Y = pLine.Y2;
            stPnt.X = pCircle.CenterX;
            stPnt.Y = pCircle.CenterY;

            //ベクトル算出
            stA.X = pln[1].X - pln[0].X;
            stA.Y = pln[1].Y - pln[0].Y;
            stB.X = pln[0].X - stPnt.X;
            stB.Y = pln[0].Y - stPnt.Y;

            // A, B, C here hold the quadratic's coefficients before normalisation.
            A = stA.X * stA.X + stA.Y * stA.Y;
            B = stA.X * stB.X + stA.Y * stB.Y;
            C = stB.X * stB.X + stB.Y * stB.Y - pCircle.RadiusX * pCircle.RadiusX;

            // Dividing by A·A gives t² + 2Bt + C = 0, whose roots are −B ± √(B² − C).
            B = B / A;
            C = C / A;

            D = B * B - C;

            // A negative discriminant below −0.00001 means the line misses the circle; one within
            // ±0.00001 is a tangent with the single root −B.
            if (D < -0.00001) return 0;

            else if (Math.Abs(D) < 0.00001)
            {
                nCnt = n = 1;
                T[0] = -B;
            }
            else
            {
                // Two roots, T[0] the larger. Example: line (−10,0)–(10,0), circle at the origin
                // with radius 5: B = −0.5, C = 0.1875, D = 0.25, roots 0.75 and 0.25.
                D = Math.Sqrt(D);
                T[0] = -B + D;
                T[1] = -B - D;
                nCnt = n = 2;
            }
            // Slots are filled from the back, so with two roots stIPt[1] gets the larger parameter
            // and stIPt[0] the one nearer the line start: in the example (5,0) and (−5,0). Both
            // arrays need room for two entries.
            for (i = 0; i < nCnt; i++, n--)
            {
                stIPt[n - 1].X = stA.X * T[i] + pln[0].X;
                stIPt[n - 1].Y = stA.Y * T[i] + pln[0].Y;
                // Coordinates within 0.00001 of zero are set to exactly 0.
                if (Math.Abs(stIPt[n - 1].X) < 0.00001) stIPt[n - 1].X = 0;
                if (Math.Abs(stIPt[n - 1].Y) < 0.00001) stIPt[n - 1].Y = 0;
                // A point on the segment, by GetLineLR with Coord.DIST tolerance, is type 4; one
                // on the extension is type 1.
                if (GetLineLR(pln[0], pln[1], stIPt[n - 1], true) == 0)
                {
                    iIType[n - 1] = 4; //線分上
                }
                else iIType[n - 1] = 1;

            }

            return nCnt;
        }



        /******************************************************************************
       * 名称 : 円弧と線が交差する時の交点評価を求める
       * 機能 : 円弧と線が交差する時の交点評価を求める
       * 入力 : pLine 線分
       *               pCircle　円弧情報
       * 出力 : stIPt 交点座標
       *        iIType 交点情報
       *                1:線分の外、円弧上
       *                2:線分上、円弧の外
       *                3:線分の外、円弧の外
       *                4:線分上、円弧上
       * 戻り値 : 交点数
       ******************************************************************************/
        public int GetArcIntersLine(BaseLine pLine, BaseEllipse pCircle, int[] iIType, ref BasePoint[] stIPt)
        {
            // Treats the arc as a full circle first, then downgrades intersections that fall
            // outside the arc's angular range.
            int i, nCnt;
            double dAng;

            BasePoint[] ptCir = new BasePoint[2];
            BaseEllipse stArea = new BaseEllipse();
            BasePoint stPnt = new BasePoint();
            BasePoint[] ptArc = new BasePoint[2];
            ptCir[0] = new BasePoint();
            ptCir[1] = new BasePoint();
            ptArc[0] = new BasePoint();
            ptArc[1] = new BasePoint();

            stPnt.X = pCircle.CenterX;
            stPnt.Y = pCircle.CenterY;

            stArea.CenterX = stPnt.X;
            stArea.CenterY = stPnt.Y;
            stArea.RadiusX = pCircle.RadiusX;

            // stArea copies only the centre and RadiusX; the arc angles are applied afterwards
            // with the original pCircle.
            nCnt = this.GetCircleIntersLine(pLine, stArea, iIType, ref ptCir); //円として交点を求める
            if (nCnt == 0) return 0;

            ptArc[0].X = stPnt.X;
            ptArc[0].Y = stPnt.Y;

            for (i = 0; i < nCnt; i++)
            {

                stIPt[i].X = ptCir[i].X;
                stIPt[i].Y = ptCir[i].Y;
                ptArc[1].X = ptCir[i].X;
                ptArc[1].Y = ptCir[i].Y;

                // Direction from the centre to the intersection, in radians, converted to degrees
                // for CheckScopeOfAngles.
                dAng = this.GetLineAngle(ptArc[0], ptArc[1]); //円中心から交差点アングル算出
                if (!this.CheckScopeOfAngles(pCircle, this.GetRadianToDegree(dAng)))
                {  //交点が円弧の範囲外の場合
                    // Outside the arc, 4 (on the segment) becomes 2 and 1 (off the segment)
                    // becomes 3.
                    if (iIType[i] == 4)
                        iIType[i] = 2;
                    if (iIType[i] == 1)
                        iIType[i] = 3;
                }
            }
            return nCnt;
        }



        /******************************************************************************
       * 名称 : 弧上で指定した長さだけ移動した点を求める
       * 機能 : 弧上で指定した長さだけ移動した点を求める
       * 入力 : pBasePos 基準点　dwDist 移動距離　pCircle 円弧情報　dir 0:+方向 その他:−方向
       * 出力 : stIPt 求めた点
       * 戻り値 : ０：正常　－１：エラー
       ******************************************************************************/
        public int GetArcMvLen(BasePoint pBasePos, double dwDist, BaseEllipse pCircle, int dir, ref BasePoint stIPt)
        {
            // Moves along the arc from pBasePos by the arc length dwDist; here AngleStart and
            // AngleEnd are handled as degrees, since they go through GetArcAngle and are compared
            // with degree values.
            double sang, eang, ppang, arccen, vect, ang;
            BasePoint Pnt = new BasePoint();
            Pnt.X = pCircle.CenterX;
            Pnt.Y = pCircle.CenterY;

            // ppang is the base point's direction from the centre in radians; arccen is the arc's
            // sweep and vect its length, so for a nonzero sweep ang reduces to dwDist divided by
            // RadiusX.
            sang = pCircle.AngleStart; //円弧の始点
            eang = pCircle.AngleEnd; //円弧の終点
            //基準点の角度値
            ppang = GetLineAngle(Pnt, pBasePos);

            //指定した弧の角度
            arccen = this.GetArcAngle(sang, eang);

            //指定した弧の長さ
            vect = pCircle.RadiusX * arccen;

            //移動距離に相当する角度値
            ang = dwDist * arccen / vect;

            double dNewAng; //移動後の角度
            double dTmpSAng, dTmpEAng; //+ -方向の角度の開始/終了
            // dir 0 moves counterclockwise, and the remaining room is the sweep from the base
            // angle to the arc end; any other dir moves clockwise with room from the arc start to
            // the base angle.
            if (dir == 0)
            { //+方向
                dNewAng = GetRadianToDegree(ppang + ang);
                dTmpSAng = GetRadianToDegree(ppang);
                dTmpEAng = eang;
            }
            else
            { //−方向
                dNewAng = GetRadianToDegree(ppang - ang);
                dTmpSAng = sang;
                dTmpEAng = GetRadianToDegree(ppang);
            }

            BasePoint stPnt2 = new BasePoint(); //交点情報
            // For an arc the move must fit in the remaining room, otherwise −1 is returned and
            // stIPt is left untouched; GetArcAngle wraps negative sweeps through 360, so a base
            // point outside the arc sees a large room.
            if (pCircle.AngleStart != pCircle.AngleEnd)
            {
                double tmp = pCircle.RadiusX * this.GetArcAngle(dTmpSAng, dTmpEAng);
                // Example: centre (0,0), radius 10, arc 0 to 90, base (10,0), dwDist 7.854, dir 0:
                // ang = π/4, room 15.708, result (7.071, 7.071).
                if (dwDist <= tmp)
                { //指定したのと同じ弧の中
                    GetMakePoint(Pnt, dNewAng, pCircle.RadiusX, ref stPnt2);
                    stIPt.X = stPnt2.X;
                    stIPt.Y = stPnt2.Y;
                    return 0;
                }
                else return -1; //円弧から外れて−１応答
            }
            else
            { //円の場合
                // A full circle has no end, so the point is always placed.
                GetMakePoint(Pnt, dNewAng, pCircle.RadiusX, ref stPnt2);
                stIPt.X = stPnt2.X;
                stIPt.Y = stPnt2.Y;
                return 0;
            }
        }


        /******************************************************************************
       * 名称 : ２直線交差判定処理
       * 機能 : ２線分の交差判定処理を行います
       * 入力 : Line1  チェック対象線分
       *               Line2  チェック対象線分
       * 出力 : pCross 交点位置
       *  ※交点座標は戻り値が0-8の時に値を返す。
       * 戻り値 : Int型　※交点座標有無は、戻り値で判断すること！
       * -1：２直線が交差しない
       * -2：平行
       * -3：同一直線上で重ならない
       * 0-8:交差している
       *　9:２直線が一致
       *　10:ライン２がライン１を包含
       *　11:その他の重なり
       ******************************************************************************/
        public int CheckIntSec(BaseLine pLine1, BaseLine pLine2, ref BasePoint pCross)
        {

            int nRet = 0;
            double x1;
            double y1;
            double x2;
            double y2;
            double X1;
            double Y1;
            double X2;
            double Y2;
            double c;
            double cu;
            double cv;
            double cw;
            double a;
            double b;
            double dTmp;

            BasePoint[] stLine = new BasePoint[2];
            BasePoint[] pntLine = new BasePoint[2];
            stLine[0] = new BasePoint();
            stLine[1] = new BasePoint();
            pntLine[0] = new BasePoint();
            pntLine[1] = new BasePoint();

            stLine[0].X = pLine1.X1;
            stLine[0].Y = pLine1.Y1;
            stLine[1].X = pLine1.X2;
            stLine[1].Y = pLine1.Y2;

            pntLine[0].X = pLine2.X1;
            pntLine[0].Y = pLine2.Y1;
            pntLine[1].X = pLine2.X2;
            pntLine[1].Y = pLine2.Y2;

            x1 = stLine[0].X;
            y1 = stLine[0].Y;
            x2 = stLine[1].X;
            y2 = stLine[1].Y;

            X1 = pntLine[0].X;
            Y1 = pntLine[0].Y;
            X2 = pntLine[1].X;
            Y2 = pntLine[1].Y;

            // cu is the common denominator, zero exactly when the lines are parallel; cv and cw
            // are the numerators for a and b. Example: (0,0)–(2,2) against (0,2)–(2,0) gives cu =
            // −8, cv = cw = −4, so a = b = 0.5.
            cu = x1 * Y1 - x1 * Y2 - x2 * Y1 + x2 * Y2 - y1 * X1 + y1 * X2 + y2 * X1 - y2 * X2;
            cv = Y1 * X2 - Y1 * x2 - Y2 * X2 + Y2 * x2 - X1 * Y2 + X1 * y2 + X2 * Y2 - X2 * y2;
            cw = y1 * X2 - y1 * x2 - y2 * X2 + y2 * x2 - x1 * Y2 + x1 * y2 + x2 * Y2 - x2 * y2;

            c = cu; //分母

            // The comparison is exact, so nearly parallel lines still take the intersection path
            // with very large a and b.
            if (c != 0)
            {
                // a and b within float machine epsilon of 1 or 0 are set to exactly 1 or 0, so the
                // endpoint cases below can compare with ==.
                a = cv / c;  //係数
                if ((a) > (1))
                    dTmp = a - 1;
                else
                    dTmp = 1 - a;
                if (dTmp < 1.1920928955078125e-07)
                    a = 1;
                else
                {
                    if (a > 0) dTmp = a;
                    else dTmp = -a;
                    if (dTmp < 1.1920928955078125e-07) a = 0;
                }

                b = cw / c;
                if ((b) > (1))
                    dTmp = b - 1;
                else
                    dTmp = 1 - b;
                if (dTmp < 1.1920928955078125e-07)
                    b = 1;
                else
                {
                    if (b > 0) dTmp = b;
                    else dTmp = -b;
                    if (dTmp < 1.1920928955078125e-07) b = 0;
                }

                // Both parameters in [0, 1] mean the intersection lies on both segments; anything
                // else is −1.
                if (a >= 0 && a <= 1 && b >= 0 && b <= 1)
                { //線分の上にあると判断した場合
                    if (a > 0 && a < 1 && b > 0 && b < 1)
                    {//内部で交差
                        dTmp = x1 * a - x2 * a + x2;
                        if (dTmp > -1.1920928955078125e-07 && dTmp < 1.1920928955078125e-07)
                            pCross.X = 0;
                        else pCross.X = dTmp;
                        dTmp = y1 * a - y2 * a + y2;
                        if (dTmp > -1.1920928955078125e-07 && dTmp < 1.1920928955078125e-07)
                            pCross.Y = 0;
                        else pCross.Y = dTmp;
                        nRet = 0;
                    }
                    else if (a == 0 && b > 0 && b < 1)
                    {//ライン１終点
                        pCross.X = stLine[1].X;
                        pCross.Y = stLine[1].Y;
                        nRet = 1;
                    }
                    else if (a == 1 && b > 0 && b < 1)
                    {//ライン１始点
                        pCross.X = stLine[0].X;
                        pCross.Y = stLine[0].Y;
                        nRet = 2;
                    }
                    else if (b == 0 && a > 0 && a < 1)
                    {//ライン２終点
                        pCross.X = pntLine[1].X;
                        pCross.Y = pntLine[1].Y;
                        nRet = 3;
                    }
                    else if (b == 1 && a > 0 && a < 1)
                    {//ライン２始点
                        pCross.X = pntLine[0].X;
                        pCross.Y = pntLine[0].Y;
                        nRet = 4;
                    }
                    else if (a == 0 && b == 0)
                    {//ライン１終点とライン２終点
                        pCross.X = stLine[1].X;
                        pCross.Y = stLine[1].Y;
                        nRet = 5;
                    }
                    else if (a == 0 && b == 1)
                    {//ライン１終点とライン２始点
                        pCross.X = stLine[1].X;
                        pCross.Y = stLine[1].Y;
                        nRet = 6;
                    }
                    else if (a == 1 && b == 0)
                    {//ライン１始点とライン２終点
                        pCross.X = stLine[0].X;
                        pCross.Y = stLine[0].Y;
                        nRet = 7;
                    }
                    else if (a == 1 && b == 1)
                    {//ライン１始点とライン２始点
                        pCross.X = stLine[0].X;
                        pCross.Y = stLine[0].Y;
                        nRet = 8;
                    }
                }
                else
                {
                    nRet = -1; //交差しない。
                }
            }
            else
            {//平行
                a = x2 * Y1 - x2 * y1 - x1 * Y1;
                b = X1 * y2 - x1 * y2 - X1 * y1;
                // Collinear segments are classified by CheckSameUponline's bit combination;
                // otherwise −2.
                if (a == b)
                {
                    switch (this.CheckSameUponline(pLine1, pLine2))
                    {
                        case -1: //判定不可
                            nRet = -1;
                            break;
                        case 257: //ライン１の始点より手前で重ならない
                        case 4112: //ライン１の終点より先で重ならない
                            nRet = -3;
                            break;
                        case 258: //始点一致（ライン２は手前側）
                            pCross.X = stLine[0].X;
                            pCross.Y = stLine[0].Y;
                            nRet = 8;
                            break;
                        case 264: //ライン２がライン１を包含
                            nRet = 10;
                            break;
                        // 2050 = 2|2048: same endpoints in the same direction, code 9.
                        case 2050: //２直線が一致
                            nRet = 9;
                            break;
                        case 2064: //終点一致（ライン２は先側）
                            pCross.X = stLine[1].X;
                            pCross.Y = stLine[1].Y;
                            nRet = 5;
                            break;
                        case 4104: //終点一致（ライン２は先側）
                            pCross.X = stLine[1].X;
                            pCross.Y = stLine[1].Y;
                            nRet = 6;
                            break;
                        case 513: //始点一致（ライン２は手前側）
                            pCross.X = stLine[0].X;
                            pCross.Y = stLine[0].Y;
                            nRet = 7;
                            break;
                        default: //その他の重なり
                            nRet = 11;
                            break;
                    }
                }
                else
                {
                    // Parallel but on different lines.
                    nRet = -2; //同一直線上にない
                }
            }

            return nRet;
        }


        /******************************************************************************
       * 名称 : 線分が線分上に位置する判定
       * 機能 : 線分が線分上に位置する判定
       * 入力 : Line1 線情報、　Line2  線情報
       * 出力 : 無し
       * 戻り値 : ライン２の始点の位置(1:始点前 2:始点 4:中間 8:終点 16:終点後)と
       *          終点の位置(256:始点前 512:始点 1024:中間 2048:終点 4096:終点後)の組み合わせ
       ******************************************************************************/
        public int CheckSameUponline(BaseLine pLine1, BaseLine pLine2)
        {
            int S = -1;
            int W = -1;
            BasePoint[] stLine = new BasePoint[2];
            BasePoint[] stPntLine = new BasePoint[2];
            double x1, y1, x2, y2, X1, Y1, X2, Y2;
            stLine[0] = new BasePoint();
            stLine[1] = new BasePoint();
            stPntLine[0] = new BasePoint();
            stPntLine[1] = new BasePoint();

            stLine[0].X = pLine1.X1;
            stLine[0].Y = pLine1.Y1;
            stLine[1].X = pLine1.X2;
            stLine[1].Y = pLine1.Y2;

            stPntLine[0].X = pLine2.X1;
            stPntLine[0].Y = pLine2.Y1;
            stPntLine[1].X = pLine2.X2;
            stPntLine[1].Y = pLine2.Y2;

            x1 = stLine[0].X;
            y1 = stLine[0].Y;
            x2 = stLine[1].X;
            y2 = stLine[1].Y;

            X1 = stPntLine[0].X;
            Y1 = stPntLine[0].Y;
            X2 = stPntLine[1].X;
            Y2 = stPntLine[1].Y;

            if (x1 == x2)
            {
                if (y1 != y2)
                {
                    if (y1 < y2)
                    {
                        if (Y1 < y1)
                            S = 1; //始点前
                        else if (Y1 == y1)
                            S = 2; //始点
                        else if (Y1 > y1 && Y1 < y2)
                            S = 4; //中間
                        else if (Y1 == y2)
                            S = 8; //終点
                        else S = 16; //終点後
                        if (Y2 < y1)
                            W = 256;
                        else if (Y2 == y1)
                            W = 512;
                        else if (Y2 > y1 && Y2 < y2)
                            W = 1024;
                        else if (Y2 == y2)
                            W = 2048;
                        else W = 4096;

                    }
                    else
                    {  //y1>y2
                        if (Y1 < y2)
                            S = 16;
                        else if (Y1 == y2)
                            S = 8;
                        else if (Y1 > y2 && Y1 < y1)
                            S = 4;
                        else if (Y1 == y1)
                            S = 2;
                        else S = 1;
                        if (Y2 < y2)
                            W = 4096;
                        else if (Y2 == y2)
                            W = 2048;
                        else if (Y2 > y2 && Y2 < y1)
                            W = 1024;
                        else if (Y2 == y1)
                            W = 512;
                        else W = 256;
                    }
                }
            }
            else if (x1 < x2)
            {
                if (X1 < x1)
                    S = 1;
                else if (X1 == x1)
                    S = 2;
                else if (X1 > x1 && X1 < x2)
                    S = 4;
                else if (X1 == x2)
                    S = 8;
                else S = 16;

                if (X2 < x1)
                    W = 256;
                else if (X2 == x1)
                    W = 512;
                else if (X2 > x1 && X2 < x2)
                    W = 1024;
                else if (X2 == x2)
                    W = 2048;
                else W = 4096;
            }
            else
            {  //x1>x2
                if (X1 < x2)
                    S = 16;
                else if (X1 == x2)
                    S = 8;
                else if (X1 > x2 && X1 < x1)
                    S = 4;
                else if (X1 == x1)
                    S = 2;
                else S = 1;

                if (X2 < x2)
                    W = 4096;
                else if (X2 == x2)
                    W = 2048;
                else if (X2 > x2 && X2 < x1)
                    W = 1024;
                else if (X2 == x1)
                    W = 512;
                else W = 256;
            }

            // The two codes occupy separate bits, so the OR can be decoded back into both
            // positions.
            return (S | W);
        }




        /******************************************************************************
       * 名称 :領域が他方の領域に内在するか判定
       * 機能 :領域が他方の領域に内在するか判定
       * 入力 :pArea 判定対象の領域
       *               pArea2	判定領域
       * 出力 :無し
       * 戻り値 :領域同士の位置関係
       *               0:交差する
       *               -1〜4:包含・接触の状態
       *               -3,-4:判定できない
       ******************************************************************************/
        public int CheakAreaToArea(List<BasePoint> pArea, List<BasePoint> pArea2)
        {
            // Classifies how pArea relates to pArea2: 0 means the boundaries cross (or touch in a
            // way counted as crossing), −4 means undecidable, and other values describe
            // containment or contact, determined by running BaseGeocaa_sub in both directions and
            // counting how vertices fall in CheakAreaInOut.
            try
            {
                int i, j;
                int k, l;

                // Fixed 1000-row buffers hold the vertex coordinates as floats.
                float[][] kpnt = new float[1000][];
                for (i = 0; i < 1000; i++)
                {
                    kpnt[i] = new float[2];
                }
                float[][] kpnt2 = new float[1000][];
                for (i = 0; i < 1000; i++)
                {
                    kpnt2[i] = new float[2];
                }
                // Copies are reversed when GetPolWise reports 1, so both polygons reach
                // BaseGeocaa_sub in the orientation GetPolWise reports as 2 and the left and right
                // tallies mean the same thing for both; the originals stay untouched.
                List<BasePoint> newarea = new List<BasePoint>(pArea);
                List<BasePoint> newarea2 = new List<BasePoint>(pArea2);

                if (this.GetPolWise(pArea) == 1) newarea.Reverse();

                if (this.GetPolWise(pArea2) == 1) newarea2.Reverse();


                for (i = 0; i < newarea.Count; i++)
                {
                    kpnt[i][0] = (float)newarea[i].X;
                    kpnt[i][1] = (float)newarea[i].Y;
                }
                l = (newarea.Count);

                for (j = 0; j < newarea2.Count; j++)
                {
                    kpnt2[j][0] = (float)newarea2[j].X;
                    kpnt2[j][1] = (float)newarea2[j].Y;
                }
                i = (newarea2.Count);

                int ist1 = 0, ist2 = 0, ist3 = 0, derive = 0, cliff = 0, istat = 0;
                // First pass, polygon 1 edges against polygon 2, with istat 0 so cliff and derive
                // are not tallied; ist1, ist2 and ist3 receive the right, left and touch counts.
                // On an early return the counts keep their initial 0.
                this.BaseGeocaa_sub(kpnt, l, kpnt2, i,
                    ref istat, ref ist1, ref ist2, ref ist3, ref cliff, ref derive);


                int ist1_ = 0, ist2_ = 0, ist3_ = 0, derive_ = 0, cliff_ = 0, istat_ = 0;
                // Reverse pass, polygon 2 against polygon 1; only its counts are used later, its
                // status is not consulted.
                this.BaseGeocaa_sub(kpnt2, i, kpnt, l,
                    ref istat_, ref ist1_, ref ist2_, ref ist3_, ref cliff_, ref derive_);


                // A crossing (0) or an error (−4) from the first pass is the answer; −3 continues
                // with zero counts.
                if (istat == 0 || istat == -4) return istat; //交差する、またはエラー

                BasePoint tpos = new BasePoint();
                int iret = 0, v_in = 0, v_on = 0, v_out = 0;

                // No contacts in either pass: each polygon's vertices are classified against the
                // other with CheakAreaInOut, whose 0, 1 and 2 results go to v_in, v_on and v_out
                // respectively, and whose −1 (too few vertices) yields −4.
                if (ist3 == 0 && ist3_ == 0)
                { //接触なし
                    v_in = 0;
                    v_on = 0;
                    v_out = 0;
                    // Polygon 2's vertices are tested against the original pArea; vertex order
                    // does not matter to CheakAreaInOut because it uses the magnitude of its angle
                    // sum.
                    for (k = 0; k < i; k++)
                    {
                        tpos.X = kpnt2[k][0];
                        tpos.Y = kpnt2[k][1];

                        iret = CheakAreaInOut(pArea, tpos, 0.01);
                        if (iret == 0)
                            ++v_in;
                        else if (iret == 1)
                            ++v_on;
                        else if (iret == 2)
                            ++v_out;
                        else
                            return -4;
                    }
                    // No vertex of polygon 2 gave 0: the result is 1.
                    if (v_in == 0)
                    {
                        if (v_out > 0 || v_on > 0) return 1;
                    }
                    // Otherwise polygon 1's vertices are tested against polygon 2; none giving 0
                    // yields −1, else 4.
                    if (v_in > 0 || v_out > 0)
                    {
                        v_in = 0;
                        v_on = 0;
                        v_out = 0;
                        for (k = 0; k < l; k++)
                        {
                            tpos.X = kpnt[k][0];
                            tpos.Y = kpnt[k][1];

                            iret = CheakAreaInOut(pArea2, tpos, 0.01);
                            if (iret == 0)
                                ++v_in;
                            else if (iret == 1)
                                ++v_on;
                            else if (iret == 2)
                                ++v_out;
                            else
                                return -4;
                        }
                        // With no contact and no vertex giving 0 here, −1 is returned.
                        if (v_in == 0)
                        {
                            if (v_out > 0 || v_on > 0) return -1;
                        }

                        if (v_in > 0 || v_out > 0) return 4;
                        return -4;
                    }
                    return -4;
                }

                // First pass found contacts with polygon-1 neighbours on the right side.
                if (ist1 > 0)
                {
                    // Contacts on both sides mean the boundaries pass through each other: 0.
                    if (ist2 > 0) return 0; //２つの領域が接触している
                    v_in = 0;
                    v_on = 0;
                    v_out = 0;
                    for (k = 0; k < l; k++)
                    {
                        tpos.X = kpnt[k][0];
                        tpos.Y = kpnt[k][1];

                        iret = CheakAreaInOut(pArea2, tpos, 0.01);
                        if (iret == 0)
                            ++v_in;
                        else if (iret == 1)
                            ++v_on;
                        else if (iret == 2)
                            ++v_out;
                        else
                            return -4;
                    }
                    // Polygon 1's vertices against polygon 2: some giving 0 and none giving 1
                    // yields 3; none giving 0 but some giving 1 yields −2.
                    if (v_in > 0 && v_on == 0) return 3;
                    if (v_in == 0 && v_on > 0) return -2;
                    // Otherwise the reverse pass decides: only left contacts give −2, only right
                    // contacts give 3, anything else −4.
                    if (ist2_ > 0 && ist1_ == 0) return -2;
                    if (ist2_ == 0 && ist1_ > 0) return 3;
                    return -4;
                }

                // Only left contacts in the first pass: polygon 2's vertices against polygon 1
                // first, then polygon 1's against polygon 2. Contacts counted only as touches,
                // with no side counts, give −3.
                if (ist2 > 0)
                {
                    v_in = 0;
                    v_on = 0;
                    v_out = 0;
                    for (k = 0; k < i; k++)
                    {
                        tpos.X = kpnt2[k][0];
                        tpos.Y = kpnt2[k][1];

                        iret = CheakAreaInOut(pArea, tpos, 0.01);
                        if (iret == 0)
                            ++v_in;
                        else if (iret == 1)
                            ++v_on;
                        else if (iret == 2)
                            ++v_out;
                        else
                            return -4;
                    }
                    if (v_in == 0)
                    {
                        // No vertex of polygon 2 gave 0: the result is 2.
                        if (v_out > 0 || v_on > 0) return 2;
                    }

                    v_in = 0;
                    v_on = 0;
                    v_out = 0;
                    for (k = 0; k < l; k++)
                    {
                        tpos.X = kpnt[k][0];
                        tpos.Y = kpnt[k][1];

                        iret = CheakAreaInOut(pArea2, tpos, 0.01);
                        if (iret == 0)
                            ++v_in;
                        else if (iret == 1)
                            ++v_on;
                        else if (iret == 2)
                            ++v_out;
                        else
                            return -4;
                    }
                    // No vertex of polygon 1 gave 0 against polygon 2: −2; otherwise the method
                    // falls through to −4.
                    if (v_in == 0 && (v_out > 0 || v_on > 0)) return -2;
                }
                else
                    return -3; //交点無しエラー

                // Every path not settled above is reported as undecidable.
                return -4;
            }
            catch
            {
                throw;
            }
        }

    }
}
