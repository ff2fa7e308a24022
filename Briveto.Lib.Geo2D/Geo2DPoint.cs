/*
 * Models a 2D point whose two coordinates each carry a defined flag, with routines that classify,
 * transform and measure it, and that solve polynomials. The relation, transform and distance
 * methods first check GetValidity on every object involved and return -1 when any is undefined.
 * Those with a try block show a caught exception in a MessageBox and also return -1. The area and
 * distance routines call CheckRelation against lines. GetVerticalPointInCircle builds a quartic
 * from the circle's conic coefficients, solves it with GetEquation4, which can fall back to
 * GetEquation3 and GetEquation2, and filters the candidates through CheckRelation against the
 * circle. The transforms change this instance in place, then check the coordinate range.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Briveto.Lib.Geo2D
{
    /// <summary>
    /// Mutable point: the transform methods overwrite m_dx and m_dy of the instance they are called
    /// on, so callers that need the old position work on a copy made with the copy constructor.
    /// </summary>
    public class Geo2DPoint : Geo2DBase
    {
        // 座標
        private double m_dx;
        private double m_dy;

        // 座標定義済み
        private bool m_bdefinedx;
        /// <summary>
        /// Each axis has its own flag, so a point given only an x through SetX still fails
        /// GetValidity until SetY is also called; the parameterless constructor leaves both flags
        /// false.
        /// </summary>
        private bool m_bdefinedy;

        // 初期値はすべて0、未定義とする
        public Geo2DPoint()
        {
            m_dx = 0;
            m_dy = 0;
            m_bdefinedx = false;
            m_bdefinedy = false;
        }

        // 点を複製
        public Geo2DPoint(Geo2DPoint pnt)
        {
            // Copies the flags along with the values, so a copy of an undefined point is also
            // undefined.
            m_dx = pnt.m_dx;
            m_dy = pnt.m_dy;
            m_bdefinedx = pnt.m_bdefinedx;
            m_bdefinedy = pnt.m_bdefinedy;
        }

        // 値を設定する際は、入力データチェックする。
        public Geo2DPoint(double x, double y)
        {
            // 座標値チェック
            if (EqualDouble(x, GetMaxCorX()) > 0
            || EqualDouble(x, GetMinCorX()) < 0
            || EqualDouble(y, GetMaxCorY()) > 0
            || EqualDouble(y, GetMinCorY()) < 0)
            {
                // Both values are checked against the base class limits, using the EqualDouble
                // tolerance, before anything is stored. So a failed construction never yields a
                // half-set point. Because of this check, a new Geo2DPoint(x, y) anywhere in this
                // class can throw for out-of-range values, which the surrounding try blocks turn
                // into -1.
                throw (new Exception("値が範囲外"));
            }
            m_dx = x;
            m_dy = y;
            m_bdefinedx = true;
            m_bdefinedy = true;
        }

        // 値取得
        public double GetX()
        {
            return m_dx;
        }
        // 値取得
        public double GetY()
        {
            return m_dy;
        }
        // 値設定
        // x
        public void SetX(double dx)
        {
            // Only x and its flag change; an out-of-range value throws and leaves the point as it
            // was.
            if (EqualDouble(dx, GetMaxCorX()) > 0
            || EqualDouble(dx, GetMinCorX()) < 0)
            {

                throw (new Exception("値が同一"));

            }

            m_dx = dx;
            m_bdefinedx = true;
        }
        // y
        public void SetY(double dy)
        {
            if (EqualDouble(dy, GetMaxCorY()) > 0
            || EqualDouble(dy, GetMinCorY()) < 0)
            {
                throw (new Exception("値が同一"));
            }

            m_dy = dy;
            m_bdefinedy = true;
        }

        // 定義済みか確認
        public bool GetValidity()
        {
            // Both flags must be set; a point with only one axis assigned counts as undefined.
            if (m_bdefinedx && m_bdefinedy)
            {
                return true;
            }
            return false;
        }

        // 線上判定
        public int CheckRelation(Geo2DLine chkLine)
        {
            // Result codes: -1 for undefined input or an exception. 6 and 5 mean off the line, on
            // the positive and negative side of its equation. 1 means at the start point, 2 at the
            // end point. 3 and 4 mean on the line but beyond the segment, nearer the start or the
            // end. 0 means inside the segment.
            try
            {
                if (!GetValidity() || !chkLine.GetValidity())
                {
                    return -1;
                }

                double dDist = 0.0, dDistE = 0.0, dDistS = 0.0;
                Boolean bSofarEx = false;
                // These placeholders are replaced by the line's endpoints just below; creating
                // them still runs the range check on (0, 0).
                Geo2DPoint ptS = new Geo2DPoint(0, 0);
                Geo2DPoint ptE = new Geo2DPoint(0, 0);
                double dMinX, dMaxX, dMinY, dMaxY;

                ptS = chkLine.GetStartPoint();
                ptE = chkLine.GetEndPoint();

                // 垂直距離が直線上か判定
                GetVerticalDistant(chkLine, ref dDist);
                // The signed value from GetVerticalDistant decides the side. Above the coordinate
                // precision gives 6, below its negative gives 5. Only points within that band
                // around the infinite line go on to the endpoint and extent tests.
                if (dDist > GetCoordinatePrecision())
                {
                    return 6;
                }

                if (dDist < -GetCoordinatePrecision())
                {
                    return 5;
                }

                // 注目点と始点との同一判定
                if (this == ptS)
                {
                    // The endpoint tests use the tolerant == operator and run before the extent
                    // test, so a point at either end reports 1 or 2 rather than 0.
                    return 1;
                }

                // 注目点と終点との同一判定
                if (this == ptE)
                {
                    return 2;
                }

                // 判定用直線の範囲内判定
                // X軸の最小、最大
                if (EqualDouble(ptS.GetX(), ptE.GetX()) == -1)
                {
                    // EqualDouble is read here as a three-way comparison. When the two x values
                    // are equal within tolerance, both the minimum and the maximum take the end
                    // point's value. For a start x of 5 and an end x of 2, dMinX becomes 2 and
                    // dMaxX becomes 5.
                    dMinX = ptS.GetX();
                }
                else
                {
                    dMinX = ptE.GetX();
                }
                if (EqualDouble(ptS.GetX(), ptE.GetX()) == 1)
                {
                    dMaxX = ptS.GetX();
                }
                else
                {
                    dMaxX = ptE.GetX();
                }
                // Y軸の最小、最大
                if (EqualDouble(ptS.GetY(), ptE.GetY()) == -1)
                {
                    dMinY = ptS.GetY();
                }
                else
                {
                    dMinY = ptE.GetY();
                }

                if (EqualDouble(ptS.GetY(), ptE.GetY()) == 1)
                {
                    dMaxY = ptS.GetY();
                }
                else
                {
                    dMaxY = ptE.GetY();
                }

                // X方向
                if (GetX() < dMinX - GetCoordinatePrecision() || GetX() > dMaxX + GetCoordinatePrecision())
                {
                    // Leaving the bounding box on either axis, with the box widened by the
                    // precision, marks the point as beyond the segment. For a vertical segment
                    // only the y test can trigger; for a horizontal one, only the x test.
                    bSofarEx = true;
                }
                // Y方向
                if (GetY() < dMinY - GetCoordinatePrecision() || GetY() > dMaxY + GetCoordinatePrecision())
                {
                    bSofarEx = true;
                }

                if (bSofarEx)
                {
                    GetDistant(ptS, ref dDistS);
                    GetDistant(ptE, ref dDistE);

                    // Example: segment (0,0) to (10,0) and point (12,0). The distances are 12 to
                    // the start and 2 to the end, and 12 is not less than 2, so the result is 4.
                    // Equal distances also give 4.
                    if (EqualDouble(dDistS, dDistE) == -1)
                    {
                        return 3;
                    }
                    else
                    {
                        return 4;
                    }
                }

                // Reaching here means the point is on the line and inside the segment's box, so it
                // lies on the segment.
                return 0;
            }
            catch (Exception ex)
            {
                // Exceptions are shown through the WPF MessageBox and folded into the same -1 as
                // undefined input, so callers cannot tell the two apart.
                MessageBox.Show(ex.ToString());
                return -1;
            }
        }

        // 領域判定
        public int CheckRelation(Geo2DArea chkArea)
        {
            // Result codes: -1 for undefined input or an error from an edge test, 2 for a point on
            // two consecutive edges at once, 1 for a point on one edge, 0 for inside by winding
            // angle, and 7 for outside.
            try
            {
                if (!GetValidity() || !chkArea.GetValidity())
                {
                    return -1;
                }

                // The vertices form a closed ring: the index n wraps to 0, so the last vertex
                // joins the first.
                List<Geo2DPoint> pVertexes = chkArea.GetVertexes();
                int iRet;
                int iCntE = 0;
                Boolean bOnLine = false;

                // 線上判定
                for (int i = 0; i < pVertexes.Count; i++)
                {
                    int n = (i + 1) % pVertexes.Count;
                    Geo2DLine pLine = new Geo2DLine(pVertexes[i], pVertexes[n]);
                    // Codes 0, 1 and 2 from the line test all mean the point lies on that edge,
                    // ends included.
                    iRet = CheckRelation(pLine);

                    // エラー
                    if (iRet == -1)
                    {
                        return -1;
                    }

                    // 線上判定
                    if (iRet == 0 || iRet == 1 || iRet == 2)
                    {
                        bOnLine = true;
                        iCntE++;
                    }

                    // Each pass also tests the following edge. So iCntE reaches 2 only when the
                    // point lies on two consecutive edges, which for a simple polygon means their
                    // shared vertex n. Otherwise the counter is reset for the next pass.
                    int n2 = (n + 1) % pVertexes.Count;
                    Geo2DLine pLine2 = new Geo2DLine(pVertexes[n], pVertexes[n2]);
                    iRet = CheckRelation(pLine2);

                    // エラー
                    if (iRet == -1)
                    {
                        return -1;
                    }

                    // 線上判定
                    if (iRet == 0 || iRet == 1 || iRet == 2)
                    {
                        iCntE++;
                    }

                    // 頂点一致判定
                    if (iCntE == 2)
                    {
                        return 2;
                    }
                    else
                    {
                        iCntE = 0;
                    }
                }
                // A hit on a single edge is reported only after every edge has been scanned, so a
                // later match at a shared vertex still wins with 2.
                if (bOnLine)
                {
                    return 1;
                }

                //点から始まる多角形の全辺の角度を合計し、360or-360なら内側
                //それ以外（0）なら外側、合計値が不定なら不正と判断できる
                double dAngle = 0.0;
                // Each edge adds the signed angle it subtends at this point. The dot product of
                // the unit vectors to its two ends gives the cosine, and their cross product gives
                // the turning direction. For the square (-1,-1), (1,-1), (1,1), (-1,1) and the
                // origin, each edge adds a quarter turn and the sum is a full turn. For an outside
                // point the angles roughly cancel.
                for (int i = 0; i < pVertexes.Count; i++)
                {
                    int n = (i + 1) % pVertexes.Count;

                    double dDistX, dDistY, dDist;
                    dDistX = pVertexes[i].GetX() - m_dx;
                    dDistY = pVertexes[i].GetY() - m_dy;
                    dDist = Math.Sqrt(dDistX * dDistX + dDistY * dDistY);
                    // A vertex within precision of the point would make the unit-vector division
                    // by dDist meaningless, so it is reported as on the boundary first.
                    if (Math.Abs(dDist) < GetCoordinatePrecision())
                    {
                        return 1; //頂点に点が入っていたら線上。
                    }
                    dDistX = dDistX / dDist;
                    dDistY = dDistY / dDist;

                    double dDistX2, dDistY2, dDist2;
                    dDistX2 = pVertexes[n].GetX() - m_dx;
                    dDistY2 = pVertexes[n].GetY() - m_dy;
                    dDist2 = Math.Sqrt(dDistX2 * dDistX2 + dDistY2 * dDistY2);
                    if (Math.Abs(dDist2) < GetCoordinatePrecision())
                    {
                        return 1; //頂点に点が入っていたら線上。
                    }
                    dDistX2 = dDistX2 / dDist2;
                    dDistY2 = dDistY2 / dDist2;

                    double dCos, dSin;
                    dCos = dDistX * dDistX2 + dDistY * dDistY2;
                    // Dot products that rounding pushes above 0.9999999 are treated as a zero
                    // angle, which also keeps Math.Acos from getting a value above 1, for which it
                    // returns NaN.
                    if (dCos > 0.9999999) dCos = 0.0;
                    else dCos = Math.Acos(dCos);
                    double dSign = dDistX * dDistY2 - dDistY * dDistX2; //周りの頂点の方向に寄せる。
                    if (dSign < 0) dCos = dCos * -1;
                    dAngle = dAngle + dCos;
                }
                // Taking PI as a half turn, the cutoff lies halfway between a sum near zero and
                // one near a full turn in either direction, so the winding direction does not
                // matter.
                if (Math.Abs(dAngle) < PI - GetCoordinatePrecision())
                {
                    return 7;
                }
                else
                {
                    return 0;
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return -1;
            }
        }

        // 円領域判定
        public int CheckRelation(Geo2DCircle chkCircle)
        {
            // Result codes: -1 for undefined input, a near-zero radius or axis, or an exception; 0
            // for inside; 7 for outside the radius, the ellipse or the sector angle. A point on
            // the curve gives 1 for types 1 and 3. For types 2 and 4 it gives 1 within the angle
            // range, 2 at the start angle, 3 at the end angle and 4 outside the range.
            double dRadius = 0.0;
            int iRet;
            double dAng1;

            try
            {
                if (!GetValidity() || !chkCircle.GetValidity())
                {
                    return -1;
                }

                Geo2DCircle tempCircle = new Geo2DCircle(chkCircle);
                Geo2DPoint tempPnt = new Geo2DPoint(this);

                // The center counts as inside before any radius or angle test, so even a sector
                // whose angles exclude it reports 0.
                if (this == chkCircle.GetCenterPoint())
                {
                    return 0;
                }

                // 円判定
                if (chkCircle.GetCircleType() == 1 || chkCircle.GetCircleType() == 2)
                {
                    // Types 1 and 2 compare the plain distance to the center with GetRadius. With
                    // radius 5: distance 3 gives 0, distance 5 within tolerance gives 1, and
                    // distance 6 gives 7.
                    if (chkCircle.GetRadius() < GetCoordinatePrecision()) return -1;

                    GetDistant(chkCircle.GetCenterPoint(), ref dRadius);

                    if (EqualDouble(dRadius, chkCircle.GetRadius()) == 0)
                    {
                        iRet = 1;
                    }
                    else if (dRadius < chkCircle.GetRadius())
                    {
                        iRet = 0;
                    }
                    else
                    {
                        iRet = 7;
                    }
                }
                else
                {
                    if (chkCircle.GetSemimajor() < GetCoordinatePrecision() || chkCircle.GetSemiminor() < GetCoordinatePrecision()) return -1;

                    // The point copy is rotated by the negative major-axis bevel about the center,
                    // which lines the ellipse axes up with x and y as the standard form below
                    // needs; only tempPnt feeds that formula.
                    tempCircle.Rotate(chkCircle.GetCenterPoint(), 0.0 - chkCircle.GetMajorAxisBevel());
                    tempPnt.Rotate(chkCircle.GetCenterPoint(), 0.0 - chkCircle.GetMajorAxisBevel());
                    //楕円の標準形（例：(x^2/a^2)+(y^2/b^2)=1;）に座標を当てはめ、1に等しいならON、小さいならIN、大きいならOUT
                    double dDeltaX = (tempPnt.GetX() - chkCircle.GetCenterPoint().GetX());
                    double dDeltaY = (tempPnt.GetY() - chkCircle.GetCenterPoint().GetY());

                    dRadius = dDeltaX * dDeltaX / (chkCircle.GetSemimajor() * chkCircle.GetSemimajor())
                        + dDeltaY * dDeltaY / (chkCircle.GetSemiminor() * chkCircle.GetSemiminor());
                    // Example: semimajor 2, semiminor 1 and an aligned offset of (1, 0) give 0.25.
                    // That is below 1, so the point is inside.
                    if (EqualDouble(dRadius, 1.0) == 0)
                    {
                        iRet = 1;  //境界上                      
                    }
                    else if (EqualDouble(dRadius, 1.0) < 0)
                    {
                        iRet = 0;  //内部 
                    }
                    else
                    {
                        iRet = 7;  //領域外
                    }
                }

                // 円判定
                if (chkCircle.GetCircleType() == 1 || chkCircle.GetCircleType() == 3)
                {
                    // Types 1 and 3 have no angle limits. A point outside the radius or ellipse is
                    // outside any sector too, so both cases return here.
                    return iRet;
                }
                // IN、ONでなければそのままリターン
                if (iRet == 7)
                {
                    return iRet;
                }

                double dAngle1, dAngle2;
                // 角度取得
                if (chkCircle.GetCircleType() == 4)
                {
                    // Type 4 maps its start and end angles through GetPolarCoordinateAng before
                    // use; other types use them as stored.
                    dAng1 = chkCircle.GetPolarCoordinateAng(chkCircle.GetStartAngle());
                    dAngle1 = chkCircle.GetPolarCoordinateAng(chkCircle.GetEndAngle());
                }
                else
                {
                    dAng1 = chkCircle.GetStartAngle();
                    dAngle1 = chkCircle.GetEndAngle();
                }

                // When start and end match after conversion to normalized radians, there is no
                // angular restriction, and the radial result is returned as it stands.
                double dRad1 = NormalRadian(AngleToRadian(dAng1));
                dAngle2 = NormalRadian(AngleToRadian(dAngle1));
                // 始点角度==終点角度では判定しない
                if (EqualDouble(dRad1, dAngle2, GetRadianPrecision()) == 0)
                {
                    return iRet;
                }

                // 角度判定
                double dAngle;
                double dAngle0;
                int iRet2;
                // The direction from the center is taken from tempPnt, which is the rotated copy
                // for ellipse types and the unrotated point for circle types, and is then
                // normalized with NormalAngle.
                dAngle0 = Math.Atan2(tempPnt.GetY() - chkCircle.GetCenterPoint().GetY(), tempPnt.GetX() - chkCircle.GetCenterPoint().GetX());
                dAngle = NormalAngle(RadianToAngle(dAngle0));
                if (EqualDouble(dAngle, dAng1, GetAnglePrecision()) == 0 ||
                    EqualDouble(dAngle, dAngle1, GetAnglePrecision()) == 0)
                {
                    iRet2 = 1;
                }
                //終点角度の方が大きい
                else if (dAng1 < dAngle1)
                {
                    // When start is below end, the allowed range lies between them. Otherwise it
                    // wraps past zero, and only angles strictly between end and start are
                    // excluded. With start 30 and end 120, an angle of 60 is inside. With start
                    // 300 and end 60, an angle of 10 is inside and 200 is not. Angles equal to
                    // either bound are always inside.
                    if (dAngle < dAng1 || dAngle > dAngle1)
                    {
                        iRet2 = 0;
                    }
                    else
                    {
                        iRet2 = 1;
                    }
                }
                //始点角度の方が大きい
                else
                {
                    if (dAngle < dAng1 && dAngle > dAngle1)
                    {
                        iRet2 = 0;
                    }
                    else
                    {
                        iRet2 = 1;
                    }
                }
                // 内部の場合
                if (iRet == 0)
                {
                    // 扇形か楕円扇形
                    if (chkCircle.GetCircleType() == 2 || chkCircle.GetCircleType() == 4)
                    {
                        // An interior point of a sector stays inside only when its angle is in
                        // range, and becomes 7 otherwise; either way the result is returned here.
                        if (iRet2 == 0)
                        {
                            iRet = 7;//角度外
                        }
                        return iRet;
                    }
                }

                // 扇形、楕円扇形立て線判定スタート
                double dAngS;
                // From here on the point is on the curve. Normalized differences from the start
                // and end angles separate the arc's two ends from its middle and from the part of
                // the curve outside the range.
                double dAngE;
                // 始点角度
                dAngS = NormalAngle(dAng1 - dAngle);
                // 終点角度
                dAngE = NormalAngle(dAngle1 - dAngle);

                // 角度比較
                if (EqualDouble(dAngS, 0.0, GetAnglePrecision()) == 0)
                {
                    // 始点座標と注目点が同じ
                    iRet = 2;
                }
                else if (EqualDouble(dAngE, 0.0, GetAnglePrecision()) == 0)
                {
                    // 終点座標と注目点が同じ
                    iRet = 3;
                }
                else if (iRet2 == 1)
                {
                    // 内部に存在
                    iRet = 1;
                }
                else
                {
                    // 外部に存在
                    iRet = 4;
                }

                return iRet;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return -1;
            }
        }

        // 線に対して垂線の位置にある点を求める
        public int ProjectToLine(Geo2DLine line)
        {
            // Moves this point itself, not a copy, by the line-equation value along the
            // coefficient vector (a, b); that lands on the perpendicular foot when a² + b² is 1.
            // Returns 1 when the foot lies beyond either endpoint, 0 otherwise, and -1 for
            // undefined input or a failed move.
            try
            {
                if (!GetValidity() || !line.GetValidity())
                {
                    return -1;
                }

                double[] ardCoef = new double[3];
                double dCoef;

                line.GetEquation(ref ardCoef);
                dCoef = ardCoef[0] * GetX() + ardCoef[1] * GetY() + ardCoef[2];
                if (Move(-dCoef * ardCoef[0], -dCoef * ardCoef[1]) == -1)
                {
                    return -1;
                }

                int iRet = CheckRelation(line);
                if (iRet == 3 || iRet == 4)
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return -1;
            }
        }


        public int Move(double dx, double dy)
        {
            // 未定義は計算しない
            if (!GetValidity())
            {
                return -1;
            }

            // The offset is added before the range check. So when the check returns -1, the point
            // keeps its moved coordinates; only an undefined point is left unchanged.
            m_dx += dx;
            m_dy += dy;

            //座標値範囲チェック
            if (CheckCorRange() == -1)
            {
                return -1;
            }

            return 0;
        }

        public int MoveByAngle(double dAngle, double dDist)
        {
            try
            {
                // 未定義は計算しない
                if (!GetValidity())
                {
                    return -1;
                }

                // The angle is converted with AngleToRadian and split into cos and sin parts of
                // dDist; the result and range handling are those of Move.
                double dRadian = AngleToRadian(dAngle);

                return Move(dDist * Math.Cos(dRadian), dDist * Math.Sin(dRadian));

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return -1;
            }
        }

        public int Rotate(Geo2DPoint basePnt, double dAngle)
        {
            try
            {
                // どちらかが未定義は計算しない
                if (!GetValidity() || !basePnt.GetValidity())
                {
                    return -1;
                }

                double dRadian = AngleToRadian(dAngle);
                // The old coordinates are saved because m_dx is overwritten before m_dy is
                // computed from them. The formulas rotate (x − bx, y − by) and add the base back.
                // Rotating (2, 0) about (1, 0) by half-pi radians gives (1, 1).
                double tmp_dx = m_dx;
                double tmp_dy = m_dy;

                m_dx = tmp_dx * Math.Cos(dRadian) - tmp_dy * Math.Sin(dRadian)
                   + basePnt.GetX() * (1.0 - Math.Cos(dRadian)) + basePnt.GetY() * Math.Sin(dRadian);
                m_dy = tmp_dx * Math.Sin(dRadian) + tmp_dy * Math.Cos(dRadian)
                     + basePnt.GetY() * (1.0 - Math.Cos(dRadian)) - basePnt.GetX() * Math.Sin(dRadian);

                //座標値範囲チェック
                if (CheckCorRange() == -1)
                {
                    return -1;
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return -1;
            }
            return 0;
        }

        public int Scale(Geo2DPoint basePnt, double dScale)
        {
            try
            {
                // どちらかが未定義は計算しない
                if (!GetValidity() || !basePnt.GetValidity())
                {
                    return -1;
                }

                // Only the magnitude is limited to the SCALE_MIN to SCALE_MAX range, so a negative
                // factor is accepted and reflects the point through the base. Example: base (1,
                // 1), point (3, 2) and factor 2 give (5, 3).
                if (Math.Abs(dScale) < SCALE_MIN || Math.Abs(dScale) > SCALE_MAX)
                {
                    return -1;
                }

                double dx = m_dx - basePnt.m_dx;
                double dy = m_dy - basePnt.m_dy;

                m_dx = basePnt.m_dx + dx * dScale;
                m_dy = basePnt.m_dy + dy * dScale;

                //座標値範囲チェック
                if (CheckCorRange() == -1)
                {
                    return -1;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return -1;
            }
            return 0;
        }

        public int Scale(Geo2DPoint basePnt, double dScaleX, double dScaleY)
        {
            try
            {
                // どちらかが未定義は計算しない
                if (!GetValidity() || !basePnt.GetValidity())
                {
                    return -1;
                }

                // Each axis factor is limited on its own; scaling each offset from the base keeps
                // the base itself fixed.
                if (Math.Abs(dScaleX) < SCALE_MIN || Math.Abs(dScaleX) > SCALE_MAX || Math.Abs(dScaleY) < SCALE_MIN || Math.Abs(dScaleY) > SCALE_MAX)
                {
                    return -1;
                }

                double dx = m_dx - basePnt.m_dx;
                double dy = m_dy - basePnt.m_dy;

                m_dx = basePnt.m_dx + dx * dScaleX;
                m_dy = basePnt.m_dy + dy * dScaleY;

                //座標値範囲チェック
                if (CheckCorRange() == -1)
                {
                    return -1;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return -1;
            }
            return 0;
        }

        public int Mirror(Geo2DLine line)
        {
            try
            {
                // 未定義は設定しない
                if (!GetValidity() || !line.GetValidity())
                {
                    return -1;
                }

                double dx = 0.0;
                double dy = 0.0;
                double[] ardCoef = new double[3];

                line.GetEquation(ref ardCoef);
                // The line is a·x + b·y + c = 0 from GetEquation. A zero normal length gives no
                // direction, so the method returns -1 before dividing by it.
                double dCoef = ardCoef[0] * ardCoef[0] + ardCoef[1] * ardCoef[1];
                if (EqualDouble(dCoef, 0.0) == 0)
                {
                    return -1;
                }

                // dx is the x of the perpendicular foot, (b²x − a·c − a·b·y) / (a² + b²). Its y
                // comes from the line equation, except on a vertical line (b zero), where the foot
                // keeps the point's y.
                dx = (1.0 / dCoef) * (ardCoef[1] * ardCoef[1] * m_dx
                   - ardCoef[0] * ardCoef[2]
                   - ardCoef[0] * ardCoef[1] * m_dy);
                if (EqualDouble(ardCoef[1], 0.0) == 0)
                {
                    dy = m_dy;
                }
                else
                {
                    dy = -(ardCoef[0] / ardCoef[1]) * dx - ardCoef[2] / ardCoef[1];
                }
                // The reflection is twice the foot minus the point, written as foot − (point −
                // foot). Example: the line y = x, given as a 1, b −1, c 0, and the point (2, 0)
                // give the foot (1, 1) and the mirrored point (0, 2).
                double tmp_x = m_dx - dx;
                m_dx = dx - tmp_x;
                tmp_x = m_dy - dy;
                m_dy = dy - tmp_x;

                //座標値範囲チェック
                if (CheckCorRange() == -1)
                {
                    return -1;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return -1;
            }
            return 0;
        }

        //--------------------------------------------------------
        // 演算子
        // ＝＝
        public static Boolean operator ==(Geo2DPoint chkPnt1, Geo2DPoint chkPnt2)
        {
            // 未定義は設定しない
            if (!chkPnt1.GetValidity() || !chkPnt2.GetValidity())
            {
                return false;
            }

            // An undefined operand makes == false and so != true, even between two undefined
            // points. Both operands are dereferenced, so neither may be null. The distance is
            // checked against zero with tolerance, so == is looser than Equals.
            double dDist = 0.0;

            if (chkPnt1.GetDistant(chkPnt2, ref dDist) == -1)
            {
                throw (new Exception("同一点"));
            }

            if (EqualDouble(dDist, 0.0) == 0)
            {
                return true;
            }

            return false;
        }

        // ！＝
        public static Boolean operator !=(Geo2DPoint chkPnt1, Geo2DPoint chkPnt2)
        {
            return !(chkPnt1 == chkPnt2);
        }

        // メソッドのオーバーライド
        public override Boolean Equals(Object obj)
        {
            if (obj == null)
                return false;

            Geo2DPoint p = obj as Geo2DPoint;
            // The cast to Object makes this a reference null check that bypasses the overloaded
            // ==, which calls GetValidity on its operands.
            if ((Object)p == null)
                return false;

            // 未定義は設定しない
            if (!GetValidity() || !p.GetValidity())
            {
                return false;
            }

            // Unlike ==, this compares exact values, so a List.Contains check that goes through
            // this override treats only exactly equal coordinates as duplicates.
            return (m_dx == p.m_dx) && (m_dy == p.m_dy);
        }

        public override int GetHashCode()
        {
            // Built from the exact coordinate values, matching Equals; two points that the
            // tolerant == calls equal can still hash differently.
            return m_dx.GetHashCode() ^ m_dy.GetHashCode();
        }


        // ＜
        public static Boolean operator <(Geo2DPoint pnt1, Geo2DPoint pnt2)
        {
            // 未定義は設定しない
            if (!pnt1.GetValidity() || !pnt2.GetValidity())
            {
                throw (new Exception("未設定"));
            }

            // Ordering is lexicographic: x first, then y only when the x values are equal within
            // tolerance; undefined points throw rather than returning false.
            int iXCompVal, iYCompVal;
            iXCompVal = EqualDouble(pnt1.GetX(), pnt2.GetX());
            iYCompVal = EqualDouble(pnt1.GetY(), pnt2.GetY());

            // (1, 5) < (2, 0) is true because x decides; (1, 0) < (1, 3) is true through y; two
            // equal points give false in both directions.
            if (iXCompVal == 0)
            {
                // x座標が等しい場合
                if (iYCompVal == -1)
                {
                    // pnt1.y が pnt2.y より小さい
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else if (iXCompVal == -1)
            {
                // pnt1.x が pnt2.x より小さい
                return true;
            }
            else
            {
                
                    return false;
            
            }
        }

        // ＞
        public static Boolean operator >(Geo2DPoint pnt1, Geo2DPoint pnt2)
        {
            return pnt2 < pnt1;
        }

        // 垂線上の点のリストを取得
        public int GetVerticalPointInCircle(Geo2DCircle circle, ref List<Geo2DPoint> vecCrossPnt)
        {
            // Finds the points on the circle or ellipse whose normal passes through this point,
            // that is, the feet of perpendiculars from it to the curve, and stores them in
            // vecCrossPnt in the original coordinates. Returns the count when the point is at the
            // center. Returns -1 for undefined input, a zero axis, no real root or an exception, 2
            // when no candidate lies on the curve or arc, and 0 otherwise.
            try
            {
                // 座標未定義は算出不可
                if (!GetValidity() || !circle.GetValidity())
                {
                    return -1;
                }

                // Once the inputs are defined, the list is cleared, so any earlier contents are
                // lost even when a -1 follows.
                vecCrossPnt.Clear();

                double[] ary1 = new double[10];        // 多項式の係数(１行目)             格納しなおす前
                double[] ary2 = new double[10];        // 多項式の係数(２行目)             格納しなおした後
                double[] ary4 = new double[8];         // ４次方程式の係数
                double[] ary31 = new double[2];        // 解の座標１(1行目は、実数部、2行目は虚数部)
                double[] ary32 = new double[2];        // 解の座標２
                double[] ary33 = new double[2];        // 解の座標３
                double[] ary34 = new double[2];        // 解の座標４
                double[] ary6 = new double[4];
                double[][] ardGaiten = new double[][] { new double[4], new double[4] };
                double[] ardY = new double[8];
                double dEps = 0.0001;    //演算誤差

                double x0, y0;
                double a, b, c, d, e, f, k1, k2, k3, k4, dDet, dSum, dDenom;

                long i1ConAns = 0;
                long iConAns = 0;
                double tolerance6 = 0.000001;
                double tolerance2 = 0.5;

                double r2 = Math.Cos(0);
                double r3 = Math.Sin(0);
                double[] rA4 = new double[2];

                double[] ary3 = new double[7];
                double[] ary = new double[8];

                long j1, i1, ij, n1;
                int iRtn;

                // 変更前の点をcopy
                Geo2DPoint chPoint = new Geo2DPoint(this);

                // 変更前の円情報をcopy
                Geo2DCircle enList = new Geo2DCircle(circle);

                // 原点を任意座標とする座標系に変更
                // 直線の回転
                if (EqualDouble(circle.GetMajorAxisBevel(), 0.0, GetAnglePrecision()) != 0)
                {
                    chPoint.Rotate(circle.GetCenterPoint(), -circle.GetMajorAxisBevel());
                    enList.Rotate(circle.GetCenterPoint(), -circle.GetMajorAxisBevel());
                }
                // The rotation about the center, done only for a nonzero bevel, comes before this
                // shift, so it still uses the original center. Afterwards the copies are
                // axis-aligned and centered at the origin, while the original point and circle are
                // untouched.
                chPoint.Move(-circle.GetCenterPoint().GetX(), -circle.GetCenterPoint().GetY());
                enList.Move(-circle.GetCenterPoint().GetX(), -circle.GetCenterPoint().GetY());

                rA4[0] = chPoint.GetX();
                rA4[1] = chPoint.GetY();

                // 円判定
                if (circle.GetCircleType() == 1 || circle.GetCircleType() == 2)
                {
                    // ary3 holds the curve in this local frame: center (0, 0), the x and y
                    // semi-axes, the start and end angles in radians, and rotation 0. Circles use
                    // the radius for both semi-axes.
                    ary3[0] = 0.0;
                    ary3[1] = 0.0;
                    ary3[2] = circle.GetRadius();
                    ary3[3] = circle.GetRadius();
                    ary3[6] = 0.0;
                }
                else
                {
                    ary3[0] = 0.0;
                    ary3[1] = 0.0;
                    ary3[2] = circle.GetSemimajor();
                    ary3[3] = circle.GetSemiminor();
                    ary3[6] = 0.0;
                }


                // 円判定
                if (circle.GetCircleType() == 1 || circle.GetCircleType() == 3)
                {
                    // Types 1 and 3 take the whole turn from 0 to 2π; the others take their angles
                    // from the transformed copy.
                    ary3[4] = 0.0;
                    ary3[5] = 2.0 * Math.PI;
                }
                else
                {
                    ary3[4] = AngleToRadian(enList.GetStartAngle());
                    ary3[5] = AngleToRadian(enList.GetEndAngle());
                }

                // チェック
                if (ary3[2] < GetCoordinatePrecision() || ary3[3] < GetCoordinatePrecision())
                {
                    // 座標値が０
                    return -1;
                }

                long cnt;
                i1 = 0;

                // 解が存在し得ない場合はチェックスキップ
                r2 = Math.Cos(ary3[6]);
                // With the stored rotation 0, r2 is 1 and r3 is 0, so rPnt equals the local point,
                // and ardY below reduces to plain axis points.
                r3 = Math.Sin(ary3[6]);
                double[] rPnt = new double[2];
                rPnt[0] = (rA4[0] - ary3[0]) * r2 + (rA4[1] - ary3[1]) * r3;
                rPnt[1] = -(rA4[0] - ary3[0]) * r3 + (rA4[1] - ary3[1]) * r2;

                // A point on the local y axis gets type 2 and one on the x axis gets type 1. These
                // mark axis-parallel normals, which the candidate loop later resolves by symmetry.
                int iVerticalType = 0;
                // 垂線がy軸平行
                if (Math.Abs(rPnt[0]) < GetCoordinatePrecision())
                {
                    iVerticalType = 2;

                    // 座標前方
                    ardY[0] = -ary3[3] * r3 + ary3[0];
                    // ardY takes the top and bottom axis points of the curve, (0, b) and (0, −b).
                    ardY[1] = ary3[3] * r2 + ary3[1];

                    // 座標後方
                    ardY[2] = ary3[3] * r3 + ary3[0];
                    ardY[3] = -ary3[3] * r2 + ary3[1];

                    // At the center, the normals at all four axis points pass through the point,
                    // so the side points (a, 0) and (−a, 0) are added as well. Each of the four is
                    // kept only if CheckRelation on the local circle gives 1, 2 or 3, which drops
                    // points outside an arc's angle range.
                    if (Math.Abs(rPnt[1]) < GetCoordinatePrecision())
                    {
                        // 座標左方
                        ardY[4] = ary3[2] * r2 + ary3[0];
                        ardY[5] = ary3[2] * r3 + ary3[1];

                        // 座標右方
                        ardY[6] = -ary3[2] * r2 + ary3[0];
                        ardY[7] = -ary3[2] * r3 + ary3[1];

                        for (int i = 0; i < 4; i++)
                        {
                            Geo2DPoint pnt = new Geo2DPoint(ardY[2 * i], ardY[2 * i + 1]);
                            int iPRet = pnt.CheckRelation(enList);

                            // Kept points are shifted back and then rotated by the bevel, undoing
                            // the earlier transform in reverse order.
                            if (iPRet == 1 || iPRet == 2 || iPRet == 3)
                            {
                                // 移動座標をもどす
                                pnt.Move(circle.GetCenterPoint().GetX(), circle.GetCenterPoint().GetY());
                                // 座標を回転する
                                pnt.Rotate(circle.GetCenterPoint(), circle.GetMajorAxisBevel());

                                // ベクタに格納
                                vecCrossPnt.Add(pnt);
                            }
                        }
                        // The list is sorted with the default comparer, and the number kept,
                        // possibly zero, is returned instead of a status code.
                        if (vecCrossPnt.Count > 0)
                        {
                            // ソートを実行
                            vecCrossPnt.Sort();
                        }
                        return vecCrossPnt.Count;
                    }
                }
                // 垂線がx軸平行
                else if (Math.Abs(rPnt[1]) < GetCoordinatePrecision())
                {
                    iVerticalType = 1;
                }

                // The ten conic coefficients of the local curve are read. Entries 0, 1, 5, 6, 7
                // and 9 serve as a, b, c, d, e, f of a·x² + b·y² + 2c·xy + 2d·x + 2e·y + f = 0,
                // the form visible in ary4[4] below.
                enList.GetEllipseCoefficient(ref ary1);


                for (j1 = 0; j1 <= 9; j1++)
                {
                    // Each coefficient is pushed 5e-8 away from zero; since the change stays
                    // within 1e-7, the shifted value replaces the original.
                    if (ary1[j1] >= 0.0)
                    {
                        ary2[j1] = ary1[j1] + 5.0e-8;
                    }
                    else
                    {
                        ary2[j1] = ary1[j1] - 5.0e-8;
                    }
                    if (Math.Abs(ary1[j1] - ary2[j1]) <= 1e-7)
                    {
                        ary1[j1] = ary2[j1];
                    }
                }

                // Dividing by the larger of the x² and y² coefficients rescales the conic without
                // changing its curve. Entries within dEps (1e-4) of zero are then set to zero.
                if (ary1[0] >= ary1[1])
                    d = ary1[0];
                else
                    d = ary1[1];
                for (j1 = 0; j1 <= 9; j1++)
                {
                    ary1[j1] = ary1[j1] / d;
                    if (Math.Abs(ary1[j1]) <= dEps)
                    {
                        ary1[j1] = 0.0;
                    }
                }

                x0 = rA4[0];
                y0 = rA4[1];
                a = ary1[0];
                b = ary1[1];
                c = ary1[5];
                d = ary1[6];
                e = ary1[7];
                f = ary1[9];
                // The k values, dDet and dSum describe the foot as a function of a parameter t: x
                // = (4·k1·t² + 2·k2·t + x0) / D and y = (4·k3·t² + 2·k4·t + y0) / D, with D =
                // 4·dDet·t² + 2·dSum·t + 1. These are the same expressions later evaluated into
                // ardGaiten.
                k1 = (e * c) - (b * d);
                k2 = (b * x0) - (c * y0) - d;
                k3 = (c * d) - (a * e);
                k4 = -(c * x0) + (a * y0) - e;
                dDet = a * b - c * c;
                dSum = a + b;

                if (Math.Abs(k1) < tolerance6)
                    k1 = 0.0;
                if (Math.Abs(k2) < tolerance6)
                    k2 = 0.0;
                if (Math.Abs(k3) < tolerance6)
                    k3 = 0.0;
                if (Math.Abs(k4) < tolerance6)
                    k4 = 0.0;
                if (Math.Abs(dDet) < tolerance6)
                    dDet = 0.0;
                if (Math.Abs(dSum) < tolerance6)
                    dSum = 0.0;

                // Substituting that point into the conic and clearing D² gives a quartic in t,
                // with coefficients from ary4[0] (the t⁴ term) to ary4[4]. At t = 0 the point is
                // (x0, y0), so ary4[4] is the conic evaluated at this point.
                ary4[0] = 16.0 * (a * k1 * k1 + b * k3 * k3 + 2.0 * c * k1 * k3 + 2.0 * d * k1 * dDet + 2.0 * e * k3 * dDet + f * dDet * dDet);
                ary4[1] = 16.0 * (a * k1 * k2 + b * k3 * k4 + c * (k1 * k4 + k2 * k3) + d * (k2 * dDet + k1 * dSum) + e * (k4 * dDet + k3 * dSum) + f * dDet * dSum);
                ary4[2] = 4.0 * (a * (k2 * k2 + 2 * k1 * x0) + b * (k4 * k4 + 2.0 * k3 * y0) + 2.0 * c * (k1 * y0 + k2 * k4 + k3 * x0) + 2.0 * d * (k1 + k2 * dSum + dDet * x0) + 2.0 * e * (k3 + k4 * dSum + dDet * y0) + f * (dSum * dSum + 2.0 * dDet));
                ary4[3] = 4.0 * (a * k2 * x0 + b * k4 * y0 + c * (k2 * y0 + k4 * x0) + d * (k2 + dSum * x0) + e * (k4 + dSum * y0) + f * dSum);
                ary4[4] = a * x0 * x0 + b * y0 * y0 + 2.0 * c * x0 * y0 + 2.0 * d * x0 + 2 * e * y0 + f;

                for (j1 = 0; j1 <= 4; j1++)
                {
                    // Coefficients are nudged away from zero, and only changes within 1e-7 are
                    // kept. Entries within dEps of zero become zero, which lowers the degree when
                    // the t⁴ term vanishes.
                    if (ary4[j1] >= 0.0)
                    {
                        ary[j1] = ary4[j1] + 5.0e-7;
                    }
                    else
                    {
                        ary[j1] = ary4[j1] - 5.0e-8;
                    }
                    if (Math.Abs(ary[j1] - ary4[j1]) <= 1e-7)
                    {
                        ary4[j1] = ary[j1];
                    }
                    if (Math.Abs(ary4[j1]) <= dEps)
                    {
                        ary4[j1] = 0.0;
                    }
                }
                // GetEquation4 writes up to four complex roots, each as a real and imaginary pair,
                // and sets cnt. i1ConAns serves only as its status slot here and is reset before
                // the candidate loop.
                n1 = 0;
                cnt = 0;

                //多項式の解を求める
                GetEquation4(ary4, ref cnt, ref ary31, ref ary32, ref ary33, ref ary34, ref i1ConAns);

                ary2[0] = ary31[0];
                ary2[1] = ary31[1];
                ary2[2] = ary32[0];
                ary2[3] = ary32[1];
                ary2[4] = ary33[0];
                ary2[5] = ary33[1];
                ary2[6] = ary34[0];
                ary2[7] = ary34[1];

                ij = 0;
                j1 = cnt;
                // Roots whose imaginary part is at most tolerance2 (0.5) count as real, and only
                // their real part is kept in ary6. j1 ends as the number kept.
                for (int i = 0; i < cnt; i++)
                {
                    iConAns = 2 * i + 1;
                    if (Math.Abs(ary2[iConAns]) <= tolerance2)
                    {
                        // 実数部だけのばす
                        ary6[ij++] = ary2[iConAns - 1];
                    }
                    else
                    {
                        j1--;
                    }
                }

                i1 = j1;

                // 解なし
                if (i1 == 0)
                {
                    return -1;
                }

                int k;
                i1ConAns = 0;
                // Each real t gives a candidate foot through the D formulas; a t that makes D
                // exactly zero is skipped. Candidates that CheckRelation places on the local curve
                // or arc, with codes 1 to 3, are transformed back and stored.
                for (k = 0, j1 = i1 - 1; k <= j1; k++)
                {
                    if ((dDenom = 4.0 * (a * b - c * c) * ary6[k] * ary6[k] + 2.0 * (a + b) * ary6[k] + 1.0) == 0.0)
                    {
                        continue;
                    }
                    ardGaiten[0][k] = (4.0 * (e * c - b * d) * ary6[k] * ary6[k] + 2.0 * (b * x0 - c * y0 - d) * ary6[k] + x0) / dDenom;
                    ardGaiten[1][k] = (4.0 * (c * d - a * e) * ary6[k] * ary6[k] + 2.0 * (-c * x0 + a * y0 - e) * ary6[k] + y0) / dDenom;

                    Geo2DPoint pntNew = new Geo2DPoint(ardGaiten[0][k], ardGaiten[1][k]);
                    iRtn = pntNew.CheckRelation(enList);
                    if (iRtn == 1 || iRtn == 2 || iRtn == 3)
                    {
                        // The first accepted foot is recorded in ardY[0] and ardY[1]. Later ones
                        // are compared with recorded coordinates through EqualDouble before being
                        // stored, and i1ConAns counts the stored feet.
                        if (i1ConAns == 0)
                        {
                            i1ConAns = 1;
                            ardY[0] = ardGaiten[0][k];
                            ardY[1] = ardGaiten[1][k];

                            // 座標を移動する
                            Geo2DPoint cpPnt = new Geo2DPoint(ardGaiten[0][k], ardGaiten[1][k]);
                            cpPnt.Move(circle.GetCenterPoint().GetX(), circle.GetCenterPoint().GetY());
                            // 座標を回転する
                            cpPnt.Rotate(circle.GetCenterPoint(), circle.GetMajorAxisBevel());

                            // ベクタに格納
                            vecCrossPnt.Add(cpPnt);
                        }
                        else
                        {
                            bool bStored = false;
                            for (iConAns = 1; iConAns <= i1ConAns; iConAns++)
                            {
                                n1 = (iConAns - 1) * 2;

                                // 解座標比較
                                if (EqualDouble(ardY[n1], ardGaiten[0][k]) == 0 &&
                                    EqualDouble(ardY[n1 + 1], ardGaiten[1][k]) == 0)
                                {
                                    //解格納済
                                    bStored = true;
                                    break;
                                }
                            }
                            if (!bStored)
                            {
                                // 座標を移動する
                                Geo2DPoint cpPnt = new Geo2DPoint(ardGaiten[0][k], ardGaiten[1][k]);
                                cpPnt.Move(circle.GetCenterPoint().GetX(), circle.GetCenterPoint().GetY());
                                // 座標を回転する
                                cpPnt.Rotate(circle.GetCenterPoint(), circle.GetMajorAxisBevel());

                                // ベクタに格納
                                vecCrossPnt.Add(cpPnt);
                                i1ConAns++;
                            }
                        }

                    }
                    else if (iVerticalType == 1 || iVerticalType == 2)
                    {
                        // A candidate off the curve can still fix one coordinate when the normal
                        // is axis-parallel: type 1 keeps its x and type 2 its y. The other
                        // coordinate comes from x²/a² + y²/b² = 1, which yields a mirrored pair.
                        Geo2DPoint pnt = new Geo2DPoint(0.0, 0.0);
                        Geo2DPoint pnt2 = new Geo2DPoint(0.0, 0.0);
                        double dCor, dCorY;

                        if (iVerticalType == 1)
                        {
                            dCor = ardGaiten[0][k];

                            // y座標
                            double dTmp = (1 - dCor * dCor / (ary3[2] * ary3[2])) * (ary3[3] * ary3[3]);

                            // A negative value under the root means the fixed coordinate lies
                            // outside the ellipse's extent, so this t is dropped.
                            if (dTmp >= 0.0)
                            {
                                dCorY = Math.Sqrt(dTmp);
                            }
                            else
                            {
                                // 中断して次の値を試行
                                continue;
                            }
                            // SetX and SetY throw for out-of-range values, and the outer catch
                            // then turns that into -1.
                            pnt.SetX(dCor);
                            pnt.SetY(dCorY);
                            pnt2.SetX(dCor);
                            pnt2.SetY(-dCorY);

                        }
                        else
                        {
                            dCorY = ardGaiten[1][k];

                            // x座標
                            double dTmp = (1 - dCorY * dCorY / (ary3[3] * ary3[3])) * (ary3[2] * ary3[2]);

                            if (dTmp >= 0)
                            {
                                dCor = Math.Sqrt(dTmp);
                            }
                            else
                            {
                                // 中断して次の値を試行
                                continue;
                            }

                            pnt.SetX(dCor);
                            pnt.SetY(dCorY);
                            pnt2.SetX(-dCor);
                            pnt2.SetY(dCorY);
                        }
                        // pnt
                        iRtn = pnt.CheckRelation(enList);
                        if (iRtn == 1 || iRtn == 2 || iRtn == 3)
                        {
                            // 座標を移動する
                            pnt.Move(circle.GetCenterPoint().GetX(), circle.GetCenterPoint().GetY());
                            // 座標を回転する
                            pnt.Rotate(circle.GetCenterPoint(), circle.GetMajorAxisBevel());

                            // 既存の記録ポイントにマッチするか確認
                            if (vecCrossPnt.Contains(pnt) == false)
                            {
                                // The Contains check just above goes through Equals, so a point is
                                // skipped only when it exactly matches one already stored.
                                vecCrossPnt.Add(pnt);
                                i1ConAns++;
                            }
                        }

                        // pnt2
                        iRtn = pnt2.CheckRelation(enList);
                        if (iRtn == 1 || iRtn == 2 || iRtn == 3)
                        {
                            // 座標を移動する
                            pnt2.Move(circle.GetCenterPoint().GetX(), circle.GetCenterPoint().GetY());
                            // 座標を回転する
                            pnt2.Rotate(circle.GetCenterPoint(), circle.GetMajorAxisBevel());

                            // 既存の記録ポイントにマッチするか確認
                            if (vecCrossPnt.Contains(pnt2) == false)
                            {
                                vecCrossPnt.Add(pnt2);
                                i1ConAns++;
                            }
                        }
                    }
                }

                // The count of stored feet decides the result, not the list size: none gives 2 and
                // any gives 0. The list is sorted first.
                long chkCnt = i1ConAns;
                // 作った垂線上の点のリストからソート
                if (vecCrossPnt.Count > 0)
                {
                    vecCrossPnt.Sort();
                }

                // 判定結果
                if (chkCnt == 0)
                {
                    return 2;
                }
                else
                {
                    return 0;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return -1;
            }
        }



        // 縦間距離移動後座標を求める
        public int VerticalMovedPoint(Geo2DLine line, double dDist)
        {
            try
            {
                // 未定義は計算しない
                if (!GetValidity() || !line.GetValidity())
                {
                    return -1;
                }

                double dx = 0.0;
                double dy = 0.0;
                double dDist2 = 0.0;
                Geo2DPoint pStart = new Geo2DPoint(0.0, 0.0);
                Geo2DPoint pEnd = new Geo2DPoint(0.0, 0.0);

                pStart = line.GetStartPoint();
                pEnd = line.GetEndPoint();

                dx = pEnd.GetX() - pStart.GetX();
                dy = pEnd.GetY() - pStart.GetY();
                dDist2 = Math.Sqrt(dx * dx + dy * dy);
                if (dDist2 <= GetCoordinatePrecision())
                {
                    return -1;
                }
                // Moves the point by dDist along (dy, −dx) divided by the line's length, which is
                // the start-to-end direction turned a quarter turn clockwise. Example: line (0, 0)
                // to (1, 0) with dDist 2 moves the point by (0, −2). A line shorter than the
                // precision returns -1 earlier.
                return Move(dy * dDist / dDist2, dx * -dDist / dDist2);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return -1;
            }
        }

        // 対象となるものと自分との距離を求める
        public int GetDistant(Geo2DPoint pnt, ref double dDist)
        {
            // 未定義は計算しない
            if (!GetValidity() || !pnt.GetValidity())
            {
                return -1;
            }
            // Distances within EqualDouble's tolerance of zero are snapped to exactly 0, so
            // callers comparing with zero see an exact 0.
            dDist = Math.Sqrt((m_dx - pnt.GetX()) * (m_dx - pnt.GetX())
                              + (m_dy - pnt.GetY()) * (m_dy - pnt.GetY()));
            // 0に近い場合はすべて0とする
            if (EqualDouble(dDist, 0.0) == 0)
            {
                dDist = 0.0;
            }

            return 0;
        }

        public int GetDistant(Geo2DLine line, ref double dDist)
        {
            // p is a copy, so ProjectToLine below moves the copy and leaves this point unchanged.
            Geo2DPoint p = new Geo2DPoint(this);

            try
            {
                // 未定義なら演算しない
                if (!GetValidity() || !line.GetValidity())
                {
                    return -1;
                }

                dDist = 0.0;
                // 線に対する位置検索
                int iResult = CheckRelation(line);
                // 線上
                switch (iResult)
                {
                    // The distance follows the CheckRelation code: on the segment or at an end it
                    // is 0, and beyond an end it is the distance to that end.
                    case 0:
                        dDist = 0.0;
                        return 0;
                    case 1:
                    case 2:
                        dDist = 0.0;
                        return 0;
                    // 始点側の延長上
                    case 3:
                        return GetDistant(line.GetStartPoint(), ref dDist);
                    // 終点側の延長上
                    case 4:
                        return GetDistant(line.GetEndPoint(), ref dDist);
                    // 直線外
                    case 5:
                    case 6:
                        // 注目点を直線上に垂線で持ってくる
                        int iRtn = p.ProjectToLine(line);
                        double dStartDist = 0.0;
                        double dEndDist = 0.0;
                        GetDistant(line.GetStartPoint(), ref dStartDist);
                        GetDistant(line.GetEndPoint(), ref dEndDist);
                        double dVerticalDist = 0.0;
                        GetVerticalDistant(line, ref dVerticalDist);

                        if (iRtn == 1)
                        {
                            // 直線延長上
                            dDist = min(dStartDist, dEndDist);
                        }
                        else if (iRtn == 0)
                        {
                            // 直線上
                            dDist = Math.Abs(dVerticalDist);
                        }
                        else
                        {
                            return -1;
                        }
                        return 0;
                    default:
                        return -1;

                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return -1;
            }
        }

        public int GetDistant(Geo2DArea area, ref double dDist)
        {
            try
            {
                // 未定義なら演算しない
                if (!GetValidity() || !area.GetValidity())
                {
                    return -1;
                }


                // Only code 0 (inside by winding) short-cuts to 0. A point on an edge goes through
                // the edge loop, where that edge's distance comes out as 0.
                dDist = 0.0;

                // 領域判定
                if (CheckRelation(area) == 0)
                {
                    // 領域内にある
                    dDist = 0.0;
                    return 0;
                }

                // 距離を直線情報リストに格納
                List<double> vecDist = new List<double>();
                vecDist.Clear();

                List<Geo2DPoint> pntTmp = area.GetVertexes();
                // Each edge of the closed ring gives a segment distance, and min_element picks the
                // smallest as the result.
                for (int i = 0; i < pntTmp.Count; i++)
                {
                    int n = (i + 1) % pntTmp.Count;
                    Geo2DLine pLine = new Geo2DLine(pntTmp[i], pntTmp[n]);
                    double dSdist = 0.0;
                    GetDistant(pLine, ref dSdist);
                    vecDist.Add(dSdist);
                }

                // 小さい距離を返す
                if (vecDist.Count != 0)
                {
                    dDist = min_element(vecDist);
                    return 0;
                }

                // Reached only when the area has no vertices.
                return -1;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return -1;
            }
        }

        // 縦間距離を求める
        public int GetVerticalDistant(Geo2DLine line, ref double dDist)
        {
            // 未定義なら演算しない
            if (!GetValidity() || !line.GetValidity())
            {
                return -1;
            }
            // Returns the line equation a·x + b·y + c at this point. Its sign tells the side,
            // which CheckRelation maps to 5 or 6, and its size is the perpendicular distance when
            // a² + b² is 1. Near-zero values are snapped to 0.
            dDist = 0.0;
            double dFnumDist, dSnumDist, dThirdDist;
            double[] ardCoef = new double[3];

            line.GetEquation(ref ardCoef);
            dFnumDist = GetX() * ardCoef[0];
            dSnumDist = GetY() * ardCoef[1];
            dThirdDist = dFnumDist + dSnumDist + ardCoef[2];

            dDist = dThirdDist;

            // 0に近い場合はすべて0とする
            if (EqualDouble(dDist, 0.0) == 0)
            {
                dDist = 0.0;
            }

            return 0;
        }

        // 注目点から指定座標があるxを軸とした角度を求める
        public int Get2PointAngle(Geo2DPoint pnt, ref double dAngle)
        {
            // 未定義なら演算しない
            if (!GetValidity() || !pnt.GetValidity())
            {
                return -1;
            }
            // A point equal to pnt within tolerance has no direction, so the method returns -1
            // with dAngle left at 0. Otherwise the Atan2 of the offset from this point to pnt is
            // converted by RadianToAngle and normalized.
            dAngle = 0.0;

            //注目点と座標が同一
            if (this == pnt)
            {
                return -1;
            }

            double dDx, dRds;
            dDx = pnt.GetX() - m_dx;
            dRds = Math.Atan2(pnt.GetY() - m_dy, dDx);
            dAngle = NormalAngle(RadianToAngle(dRds));

            return 0;
        }

        // 座標値が数値的に正当か否かを確認する
        public int CheckCorRange()
        {
            // Uses the same limits and EqualDouble tolerance as the (x, y) constructor; the
            // transforms call it after changing the coordinates, without restoring them on
            // failure.
            if (EqualDouble(m_dx, GetMinCorX()) < 0
            || EqualDouble(m_dx, GetMaxCorX()) > 0
            || EqualDouble(m_dy, GetMinCorY()) < 0
            || EqualDouble(m_dy, GetMaxCorY()) > 0)
            {
                return -1;
            }
            else
            {
                return 0;
            }
        }

        //--------------------------------------------------------
        //ルート取得
        public void FMathSqrt(ref double[] ardAut)
        {
            // Treats the array as two pairs, indices 0–1 and 2–3, and replaces each pair's first
            // value with the square root of its magnitude. When that value was zero or negative,
            // the root is swapped into the second slot. With zero second slots, [−4, 0, 9, 0]
            // becomes [0, 2, 3, 0], standing for the roots 2i and 3.
            for (int iCount = 0; iCount <= 2; iCount += 2)
            {
                int i = iCount + 1;
                double x = ardAut[iCount];
                ardAut[iCount] = Math.Sqrt(Math.Abs(ardAut[iCount]));
                if (x <= 0)
                {
                    // マイナスの場合、実数部と虚数部とを入れ替える
                    x = ardAut[i];
                    ardAut[i] = ardAut[iCount];
                    ardAut[iCount] = x;
                }

            }
        }


    

        //--------------------------------------------------------
        //複素数のルート演算
        public void GMathSqrt(ref double[] ardAut)
        {
            // For each pair (x, y) at 0–1 and 2–3, computes the principal complex square root:
            // real part √((x + |z|)/2) and imaginary part y / (2·real). Example: 3 + 4i gives x +
            // |z| = 8, real 2 and imaginary 1, and (2 + i)² = 3 + 4i. When x + |z| is not
            // positive, as for y 0 with x ≤ 0, both parts become 0.
            for (int i1 = 0; i1 <= 2; i1 += 2)

            {
                int ij = i1 + 1;
                double x = ardAut[i1];

                x += Math.Sqrt(x * x + ardAut[ij] * ardAut[ij]);
                if (x <= 0)
                {
                    ardAut[i1] = 0.0;
                    ardAut[ij] = 0.0;
                }
                else
                {
                    ardAut[i1] = Math.Sqrt(0.5 * x);
                    if (ardAut[i1] <= 0.0)
                    {
                        ardAut[ij] = 0.0;
                    }
                    else
                    {
                        ardAut[ij] = ardAut[ij] / (ardAut[i1] + ardAut[i1]);
                    }
                }
            }
        }

        //--------------------------------------------------------
        //２次方程式の解を求める
        public void GetEquation2(double[] ardEquaCoef, ref double[] ardSolution, ref long iSolutionCnt, ref long lRetStat)
        {
            // Solves ardEquaCoef[0]·x² + ardEquaCoef[1]·x + ardEquaCoef[2] = 0 and reports a
            // status. 40 means both leading coefficients are zero, and 30 means the linear case
            // with one root. 0 means two real roots and 10 one double root. 20 means complex
            // roots, in which case iSolutionCnt is left as passed in.
            double A;

            double B;
            double C;
            double dResult;

            // 例外処理
            if (ardEquaCoef[0] == 0.0 && ardEquaCoef[1] == 0.0)
            {
                lRetStat = 40;
                iSolutionCnt = 0;
                return;
            }

            // 1次式の場合
            if (ardEquaCoef[0] == 0.0 && ardEquaCoef[1] != 0.0)
            {
                ardSolution[0] = -ardEquaCoef[2] / ardEquaCoef[1];
                lRetStat = 30;
                iSolutionCnt = 1;
                return;
            }

            // 2次式の場合
            if (ardEquaCoef[0] != 0.0)
            {
                //(x^2+ax+b)タイプにしないと判別式の計算できないので処理。
                A = ardEquaCoef[1] / ardEquaCoef[0];

                // Dividing by the leading coefficient gives x² + A·x + B, whose roots are C ± √(C²
                // − B) with C = −A/2. Example: x² − 5x + 6 gives C 2.5, discriminant 0.25 and
                // roots 3 and 2.
                B = ardEquaCoef[2] / ardEquaCoef[0];

                //解の公式
                C = -0.5 * A;

                dResult = C * C - B;

                //多少、値が小さくに出ることがあるので、もろもろ微調整
                if (dResult < 0 && dResult > -0.2) dResult = 0;
                if (dResult > 0.0)
                {
                    double dRoute = Math.Sqrt(dResult);
                    {
                        ardSolution[0] = C + dRoute;
                        ardSolution[1] = C - dRoute;
                        lRetStat = 0;
                    }
                    iSolutionCnt = 2;
                    return;
                }
                // 重解をもつ
                else if (dResult == 0.0)
                {
                    ardSolution[0] = C;
                    lRetStat = 10;
                    iSolutionCnt = 1;
                    return;
                }

                lRetStat = 20; // 虚数解をもつ

                return;
            }
        }

        //--------------------------------------------------------
        // 3次方程式の解を求める
        public void GetEquation3(double[] ardEquaCoef, ref long lSolutionCnt, ref double[] ardSolution1, ref double[] ardSolution2, ref double[] ardSolution3, ref long lRetStat)
        {
            // Solves ardEquaCoef[0]·x³ + … + ardEquaCoef[3] = 0, with each solution array holding
            // a real and an imaginary part. A zero leading coefficient hands the rest to
            // GetEquation2 and copies its real roots with imaginary part 0. In that case
            // lSolutionCnt is left unchanged when the quadratic reports status 20 or 40.
            double a;
            double[] ardRet = new double[2];

            double[] ardeb = new double[3];

            long iR;
            long j = 0;

            iR = 0;
            lRetStat = 0;

            if (ardEquaCoef[0] == 0.0)
            {
                ardeb[0] = ardEquaCoef[1];
                ardeb[1] = ardEquaCoef[2];
                ardeb[2] = ardEquaCoef[3];
                GetEquation2(ardeb, ref ardRet, ref j, ref iR);
                if (iR != 20 && iR != 40)
                {
                    ardSolution1[0] = ardRet[0];
                    ardSolution1[1] = 0.0;
                    if (iR == 0)
                    {
                        ardSolution2[0] = ardRet[1];
                        ardSolution2[1] = 0.0;
                    }
                    lSolutionCnt = j;
                }
                return;
            }

            // ３次方程式の解の公式
            double A = ardEquaCoef[1] / ardEquaCoef[0];
            double B = ardEquaCoef[2] / ardEquaCoef[0];
            double f, g, h, th;
            double C = ardEquaCoef[3] / ardEquaCoef[0];
            // After normalizing, the substitution x = y − A/3 removes the square term. B becomes
            // p/3 and C becomes −q for y³ + p·y + q, and a is the shift added back at the end.
            lSolutionCnt = 3;
            f = A * A;
            C = ((9.0 * B - 2.0 * f) * A - 27.0 * C) / 27.0;
            B = (3.0 * B - f) / 9.0;

            a = -A / 3.0;
            g = B * B * B;
            // h = C² + 4B³ is the discriminant test. At or below 0 all three roots are real and
            // use the trigonometric form; above 0 there is one real root plus a complex pair built
            // from cube roots.
            h = (C * C) + (4.0 * g);

            // ３次方程式の判別式
            if (h <= 0.0)
            {
                // Example: x³ − 6x² + 11x − 6 gives A −6, C exactly 0, B −1/3 and h −4/27. With a
                // positive precision, th is π/2 and then π/6, and f is 2/√3. The roots 1, −1 and
                // 0, plus the shift 2, give 3, 1 and 2.
                if (Math.Abs(C) < GetCoordinatePrecision()) th = Math.PI * 0.5;
                else
                {
                    h = Math.Sqrt(-h) / C;
                    th = Math.Atan(h);
                    if (C < 0.0) th += PI;
                }
                th /= 3.0;
                f = 2.0 * Math.Sqrt(-B);
                ardSolution1[0] = f * Math.Cos(th);
                ardSolution2[0] = -f * Math.Cos(Math.PI / 3.0 - th);
                ardSolution3[0] = -f * Math.Cos(Math.PI / 3.0 + th);
                ardSolution2[1] = 0.0;
                ardSolution3[1] = 0.0;
            }
            else
            {
                if (B != 0)
                {

                    // Cube roots are taken as Exp(Log(·)/3) of a positive magnitude with the sign
                    // restored afterwards, which handles negative values where Math.Pow with a
                    // fractional exponent yields NaN.
                    h = 0.5 * (Math.Abs(C) + Math.Sqrt(h));
                    f = -g / h;
                    B = Math.Exp(Math.Log(h) / 3.0);
                    if (C < 0.0)
                    {
                        B = -B;
                        f = -f;
                    }
                }
                else f = C;
                if (f != 0)
                {
                    C = Math.Exp(Math.Log(Math.Abs(f)) / 3.0);
                    if (f < 0) C = -C;
                }

                // The real root is B + C. The complex pair shares the real part −(B + C)/2 and has
                // imaginary parts ±M_SQRT3_2·(B − C).
                ardSolution1[0] = B + C;
                ardSolution2[0] = -0.5 * ardSolution1[0];
                ardSolution3[0] = ardSolution2[0];
                ardSolution2[1] = M_SQRT3_2 * (B - C);
                ardSolution3[1] = -ardSolution2[1];
            }

            ardSolution1[1] = 0.0;
            // Only the real parts receive the shift a; the first root's imaginary part is set to 0
            // in both branches.
            ardSolution1[0] = ardSolution1[0] + a;
            ardSolution2[0] = ardSolution2[0] + a;
            ardSolution3[0] = ardSolution3[0] + a;
        }

        //--------------------------------------------------------
        // ４次方程式の解を求める
        public void GetEquation4(
           double[] ardEquaCoef,
           ref long lSolutionCnt,
           ref double[] ardSolution1,
           ref double[] ardSolution2,
           ref double[] ardSolution3,
           ref double[] ardSolution4,
           ref long lRetStat
           )
        {
            // Solves a quartic with coefficients from ardEquaCoef[0] (x⁴) to [4], writing into the
            // caller's array: each coefficient is nudged 0.5e-7 away from zero, and those within
            // 1e-7 are zeroed. A zero leading coefficient shifts the rest down in place and
            // delegates to GetEquation3, leaving ardSolution4 untouched. Otherwise lSolutionCnt is
            // 4, real or not.
            double[] aw = new double[5];
            double b, c, d, e, f, g, h, i;

            double[] aardRet = new double[4];
            long j;

            long j1 = 0;
            long iNI1 = 0;

            i = 1e-07;

            lRetStat = 0;

            for (j = 0; j <= 4; j++)
            {
                if (ardEquaCoef[j] >= 0)
                {
                    aw[j] = ardEquaCoef[j] + 0.5 * i;
                }
                else
                {
                    aw[j] = ardEquaCoef[j] - 0.5 * i;
                }
                if (Math.Abs(ardEquaCoef[j] - aw[j]) <= 1e-7)
                {
                    ardEquaCoef[j] = aw[j];
                }
                if (Math.Abs(ardEquaCoef[j]) <= 1 * i)
                {
                    ardEquaCoef[j] = 0.0;
                }
            }

            if (ardEquaCoef[0] == 0.0)
            {
                // ３次式
                ardEquaCoef[0] = ardEquaCoef[1];
                ardEquaCoef[1] = ardEquaCoef[2];
                ardEquaCoef[2] = ardEquaCoef[3];
                ardEquaCoef[3] = ardEquaCoef[4];
                GetEquation3(ardEquaCoef, ref lSolutionCnt, ref ardSolution1, ref ardSolution2, ref ardSolution3, ref iNI1);
                return;
            }

            // ４次方程式の解を求める
            lSolutionCnt = 4;
            // b3 : b2 : b1 : b0
            b = ardEquaCoef[1] / ardEquaCoef[0];
            c = ardEquaCoef[2] / ardEquaCoef[0];
            d = ardEquaCoef[3] / ardEquaCoef[0];
            h = ardEquaCoef[4] / ardEquaCoef[0];

            if (Math.Abs(b) < i)
            {
                b = 0.0;
            }
            if (Math.Abs(c) < i)
            {
                c = 0.0;
            }
            if (Math.Abs(d) < i)
            {
                d = 0.0;
            }
            if (Math.Abs(h) < i)
            {
                h = 0.0;
            }

            //d(x^4+bx^3+cx^2+dx+h)=0と考える。
            //z^4 + az^2 + bz + c
            e = b * b;
            h = (256.0 * h - 64.0 * b * d + e * (16.0 * c - 3.0 * e)) / 256.0;
            d = (8.0 * d - 4.0 * b * c + b * e) / 8.0;
            c = (8.0 * c - 3.0 * e) / 8.0;

            g = 0.0;
            f = 0.0;
            if (Math.Abs(c) < i)
            {
                c = 0.0;
            }
            if (Math.Abs(d) < i)
            {
                d = 0.0;
            }
            if (Math.Abs(h) < i)
            {
                h = 0.0;
            }

            // With no linear term, the quartic is a quadratic in z², with roots −c/2 ± √(c²/4 −
            // h), and z is ± the square root of each. A negative discriminant gives a conjugate
            // pair for GMathSqrt. Otherwise the larger-magnitude root is formed by addition and
            // the other as h divided by it, avoiding cancellation, and FMathSqrt takes their
            // roots.
            if (d == 0.0)
            {
                aardRet[0] = (-c) / 2.0;
                d = aardRet[0] * aardRet[0] - h;
                aardRet[1] = Math.Sqrt(Math.Abs(d));
                if (d < 0)
                {
                    aardRet[2] = aardRet[0];
                    aardRet[3] = -aardRet[1];
                    GMathSqrt(ref aardRet);
                }
                else
                {
                    aardRet[2] = Math.Abs(aardRet[0]) + aardRet[1];
                    aardRet[0] = (aardRet[2] <= 0.0) ? 0.0 : h / aardRet[2];
                    if (c >= 0)
                    {
                        aardRet[0] = -aardRet[0];
                        aardRet[2] = -aardRet[2];
                    }
                    aardRet[1] = 0.0;
                    aardRet[3] = 0.0;
                    FMathSqrt(ref aardRet);
                }
            }
            else
            {
                // Otherwise the resolvent cubic y³ − c·y² − 4h·y + (4ch − d²) is solved into
                // ardSolution1..3, which serve as scratch and are overwritten below. Its first
                // root is real in both GetEquation3 branches and splits the quartic into two
                // quadratics. Their roots come from square roots of the aardRet pairs, while g or
                // f carries half of √|y − c| on the real or imaginary side.
                aardRet[0] = 1.0;
                aardRet[1] = -c;
                aardRet[2] = -4.0 * h;
                aardRet[3] = 4.0 * c * h - d * d;
                GetEquation3(aardRet, ref j1, ref ardSolution1, ref ardSolution2, ref ardSolution3, ref iNI1);
                h = ardSolution1[0] - c;
                aardRet[0] = -0.25 * (ardSolution1[0] + c);
                aardRet[2] = Math.Sqrt(Math.Abs(h));
                c = 0.5 * aardRet[2];
                aardRet[1] = (aardRet[2] == 0) ? 0.0 : d / (aardRet[2] + aardRet[2]);
                if (h <= 0.0)
                {
                    f = c;
                    aardRet[2] = aardRet[0];
                    aardRet[3] = -aardRet[1];
                    GMathSqrt(ref aardRet);
                }
                else
                {
                    g = c;
                    aardRet[2] = aardRet[0] + aardRet[1];
                    aardRet[0] = aardRet[0] - aardRet[1];
                    aardRet[1] = 0.0;
                    aardRet[3] = 0.0;
                    FMathSqrt(ref aardRet);
                }
            }

            // Each final root combines ±g or ±f with one of the square roots and subtracts b/4; in
            // the d = 0 branch, f and g stay 0. For x⁴ − 5x² + 4 the quadratic in z² gives 4 and
            // 1, and the roots come out near 1, −1, 2 and −2.
            h = 0.25 * b;
            ardSolution1[0] = g + aardRet[0] - h;
            ardSolution1[1] = f + aardRet[1];
            ardSolution2[0] = g - aardRet[0] - h;
            ardSolution2[1] = f - aardRet[1];
            ardSolution3[0] = -g + aardRet[2] - h;
            ardSolution3[1] = -f + aardRet[3];
            ardSolution4[0] = -g - aardRet[2] - h;
            ardSolution4[1] = -f - aardRet[3];
        }
    }
}
