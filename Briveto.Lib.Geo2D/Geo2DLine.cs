/*
 * Models a 2D line segment as two endpoint objects and offers validated construction, in-place
 * transforms, relation tests against another segment, intersections with segments, polygons and
 * circles or ellipses, and cutting, clipping and distance measures. Constructors and setters throw
 * on unset, out-of-range or coincident points. Most other methods instead return an int status,
 * with -1 for invalid input or for a caught exception whose text is first shown in a MessageBox.
 * GetEquation's normalized coefficients feed GetCross and the perpendicular Move. GetCross on
 * segments underlies the polygon, cutting and extended-line methods, and ExtendToMax stretches
 * copies to the coordinate limits for GetCrossExt.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Briveto.Lib.Geo2D;

namespace Briveto.Lib.Geo2D
{
    /// <summary>
    ///     2次元幾何線。
    /// </summary>
    public class Geo2DLine : Geo2DBase
    {
        /// <summary>
        ///     線の開始点
        /// </summary>
        private Geo2DPoint m_startPoint;
        /// <summary>
        ///     線の終点
        /// </summary>
        private Geo2DPoint m_endPoint;

        /// <summary>
        ///     構造体の初期化。
        /// </summary>
        /// <returns>無し</returns>
		public Geo2DLine()
        {
        }

        /// <summary>
        ///     構造体の初期化。
        /// </summary>
        /// <param name="point1">線の開始点</param>
        /// <param name="point2">線の終点</param>
        public Geo2DLine(Geo2DPoint point1, Geo2DPoint point2)
        {
            // Checks run as validity, then coincidence, then coordinate range, so a pair that
            // fails several tests reports the first one. Each failure throws a plain Exception
            // whose message is the Japanese word for unset, same point or out of range.
            // Coincidence uses Geo2DPoint's == operator, so any tolerance that operator applies
            // decides what counts as the same point.
            if (point1.GetValidity() == false || point2.GetValidity() == false)
            {
                throw new Exception("未設定");
            }

            if (point1 == point2)
            {
                throw new Exception("同一点");
            }
            if (point1.CheckCorRange() == -1 || point2.CheckCorRange() == -1)
            {
                throw new Exception("範囲外");
            }
            m_startPoint = point1;
            m_endPoint = point2;
         }

        /// <summary>
		///     構造体の初期化
		/// </summary>
		/// <param name="line">コピー元の線</param>
		/// <returns>無し</returns>
		public Geo2DLine(Geo2DLine line)
        {
            // Takes the other line's endpoints with no validity, range or coincidence checks, so
            // the new line reproduces whatever state the source is in. GetCrossExt and
            // GetClipLineByArea build their working lines with this constructor.
            this.m_startPoint = line.m_startPoint;
            this.m_endPoint = line.m_endPoint;
        }

        /// <summary>
        ///     線の開始点を取得
        /// </summary>
        /// <returns>線の開始点</returns>
		public Geo2DPoint GetStartPoint()
        {
            return this.m_startPoint;
        }

        /// <summary>
        ///     線の終点を取得
        /// </summary>
        /// <returns>線の終点</returns>
	    public Geo2DPoint GetEndPoint()
        {
            return this.m_endPoint;
        }

        /// <summary>
        ///     線の開始点を設定　
        /// </summary>
        /// <param name="point">の開始点</param>
        /// <returns>無し</returns>
		public void SetStartPoint(Geo2DPoint point)
        {
            // Here range is checked before coincidence, unlike the two-point constructor, so an
            // out-of-range point that also equals the end point is reported as out of range.
            if (point.GetValidity() == false)
            {
                throw new Exception("未設定");
            }

            if (point.CheckCorRange() == -1)
            {
                throw new Exception("範囲外");
            }
            // The coincidence test only runs when the end point is already valid, so a start point
            // can be accepted while the end point is still unset.
            if (m_endPoint.GetValidity() == true
                && point == m_endPoint)
            {
                throw new Exception("同一点");
            }

            this.m_startPoint = point;
        }

        /// <summary>
        ///     線の終点を設定　
        /// </summary>
        /// <param name="point">の終点</param>
        /// <returns>無し</returns>
		public void SetEndPoint(Geo2DPoint point)
        {
            if (point.GetValidity() == false)
            {
                throw new Exception("未設定");
            }

            if (point.CheckCorRange() == -1)
            {
                throw new Exception("範囲外");
            }
            // Mirrors SetStartPoint: the end point is compared with the start only when the start
            // is valid.
            if (m_startPoint.GetValidity() == true
                && point == m_startPoint)
            {
                throw new Exception("同一点");
            }

            this.m_endPoint = point;
        }

        /// <summary>
        ///     線を設定する
        /// </summary>
        /// <param name="startPnt">線の開始点</param>
        /// <param name="endPnt">の終点</param>
        /// <returns>無し</returns>
		public void SetLine(Geo2DPoint startPnt, Geo2DPoint endPnt)
        {
            // All three checks cover both points before either field is written, so a rejected
            // pair leaves the line exactly as it was. The order here is unset, range, then
            // coincidence.
            if (startPnt.GetValidity() == false || endPnt.GetValidity() == false)
            {
                throw new Exception("未設定");
            }

            if (startPnt.CheckCorRange() == -1 || endPnt.CheckCorRange() == -1)
            {
                throw new Exception("範囲外");
            }
            if (startPnt == endPnt)
            {
                throw new Exception("同一点");
            }

            this.m_startPoint = startPnt;
            this.m_endPoint = endPnt;

        }

        public bool GetValidity()
        {
            // True only when both endpoints report valid; distinctness and coordinate range are
            // not part of this test. Nearly every public method begins with this check and returns
            // -1 when it fails.
            if (m_startPoint.GetValidity() == true && m_endPoint.GetValidity() == true)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        ///     線の延長。
        /// </summary>
        /// <param name="iType">
        ///     拡張方法
        ///         0: 開始点の延長
        ///         1: 終点の延長
        /// </param>
        /// <param name="dDist">延伸距離</param>
        /// <returns>
        ///     正常に戻る：0
        ///     拡張タイプエラー、座標範囲を超える等：-1
        ///     延長後の線が異常：-2
        /// </returns>
        public int Extend(int iType, double dDist)
        {
            // Works along the unit direction from start to end. The start point moves backwards by
            // dDist and the end point moves forwards, so a positive dDist lengthens the segment
            // and a negative one shortens it. Example: start (0,0) and end (3,4) give length 5,
            // and extending the start by 2 moves it by (-1.2,-1.6), for a length of 7.
            try
            {
                if (GetValidity() == false)
                {
                    return -1;
                }

                if (iType != 0 && iType != 1)
                {
                    return -1;
                }

                double dX = 0, dY = 0, dLength = 0;

                // Copies of both endpoints are made before anything moves, so a collapse can be
                // undone below.
                Geo2DPoint chkStart = new Geo2DPoint(m_startPoint);
                Geo2DPoint chkEnd = new Geo2DPoint(m_endPoint);

                dX = m_endPoint.GetX() - m_startPoint.GetX();
                dY = m_endPoint.GetY() - m_startPoint.GetY();
                dLength = Math.Sqrt(dX * dX + dY * dY);
                // A segment no longer than the coordinate precision has no usable direction,
                // because dividing by its length would blow up the unit vector, so the call is
                // refused before moving.
                if (dLength <= GetCoordinatePrecision())
                {
                    return -1;
                }

                if (iType == 0)
                {//  開始点の延長
                    m_startPoint.Move(-dDist * dX / dLength, -dDist * dY / dLength);
                }
                if (iType == 1)
                {//  終点の延長
                    m_endPoint.Move(dDist * dX / dLength, dDist * dY / dLength);
                }

                // Length is recomputed after the move because a negative dDist can shrink the
                // segment to nothing. With the 3-4-5 example, dDist = -5 on the end point gives
                // length 0, so the endpoints are restored and -2 is returned.
                dX = m_endPoint.GetX() - m_startPoint.GetX();
                dY = m_endPoint.GetY() - m_startPoint.GetY();
                dLength = Math.Sqrt(dX * dX + dY * dY);
                if (dLength <= GetCoordinatePrecision())
                {// 異常線
                    m_startPoint = chkStart;
                    m_endPoint = chkEnd;
                    return -2;
                }

                // The range check runs after the move and only reports -1. Unlike the collapse
                // case above, it does not put the old endpoints back.
                if (CheckCorRange() == -1) //  座標範囲を超える
                {
                    return -1;
                }

                return 0;
            }
            catch (Exception ex)
            {
                // Any exception from the point helpers is shown in a modal MessageBox and turned
                // into -1. The same catch pattern repeats in most methods below.
                MessageBox.Show(ex.ToString());
                return -1;
            }
        }

        /// <summary>
        ///     2直線の関係をチェックします。
        /// </summary>
        /// <param name="chkLine">ライン関係を確認する</param>
        /// <returns>
        ///     操作が失敗した場合：-1
        ///     線同士が交差する：0
        ///     同一直線上で重なる：10～13、20～23
        ///     同一直線上でない場合の端点の関係：20～27
        ///     その他：30
        /// </returns>
        public int CheckRelation(Geo2DLine chkLine)
        {
            // Classifies the pair in stages. A proper crossing wins first. Then the bounding-box
            // test (PreCheckLine) and the collinearity test (CheckOnOneLine) pick one of four
            // branches. Within a branch, the result depends on which endpoints coincide and on the
            // Geo2DPoint.CheckRelation codes computed below.
            try
            {
                if (GetValidity() == false || chkLine.GetValidity() == false)
                {
                    return -1;
                }
                // A chkLine whose endpoints compare equal is rejected here, before any relation is
                // computed.
                if (chkLine.GetStartPoint() == chkLine.GetEndPoint())
                {
                    return -1;
                }


                // Only code 0 from CheckCross, where the segments properly cross, returns
                // immediately. Code 1, where an endpoint lies on the other segment, falls through
                // so that the touching case can be refined below.
                if (CheckCross(chkLine) == 0)
                {
                    return 0;
                }

                int iPreCheck = PreCheckLine(chkLine);
                int iOnOneLineFlg = CheckOnOneLine(chkLine);

                Geo2DPoint chkStart = new Geo2DPoint(0, 0);
                Geo2DPoint chkEnd = new Geo2DPoint(0, 0);

                chkStart = chkLine.GetStartPoint();
                chkEnd = chkLine.GetEndPoint();

                // All four endpoint codes are gathered once, in both directions. The first pair
                // places chkLine's endpoints against this line, and the second places this line's
                // endpoints against chkLine.
                int relationEnd = chkEnd.CheckRelation(this);
                int relationStart = chkStart.CheckRelation(this);

                int relationEndOne = m_endPoint.CheckRelation(chkLine);
                int relationStartOne = m_startPoint.CheckRelation(chkLine);

                // Boxes overlap and the segments are collinear. A shared endpoint selects the
                // case, and the code of the other segment's far endpoint picks the result. For
                // example, with m_startPoint equal to chkStart, a chkEnd code of 3 gives 22 and a
                // code of 4 gives 10. Any code not listed yields -1.
                if (iPreCheck == 0 && iOnOneLineFlg == 0)
                {
                    if (m_startPoint == chkStart)
                    {
                        switch (relationEnd)
                        {
                            case 0: return 11;
                            case 2: return 12;
                            case 3: return 22;
                            case 4: return 10;
                            default: return -1;
                        }
                    }
                    else if (m_startPoint == chkEnd)
                    {
                        switch (relationStart)
                        {
                            case 0: return 11;
                            case 2: return 12;
                            case 3: return 23;
                            case 4: return 10;
                            default: return -1;
                        }
                    }
                    else if (m_endPoint == chkStart)
                    {
                        switch (relationEnd)
                        {
                            case 0: return 11;
                            case 3: return 10;
                            case 4: return 20;
                            default: return -1;
                        }
                    }
                    else if (m_endPoint == chkEnd)
                    {
                        switch (relationStart)
                        {
                            case 0: return 11;
                            case 3: return 10;
                            case 4: return 21;
                            default: return -1;
                        }
                    }
                    else if (relationEnd == 0 && relationStart == 0)
                    {
                        return 11;
                    }
                    else if (relationEndOne == 0 && relationStartOne == 0)
                    {
                        return 10;
                    }
                    else
                    {
                        return 13;
                    }
                }
                else if (iPreCheck == 0 && iOnOneLineFlg == 1)
                {

                    if (m_startPoint == chkStart)
                    {
                        return 22;
                    }
                    else if (m_startPoint == chkEnd)
                    {
                        return 23;
                    }
                    else if (m_endPoint == chkStart)
                    {
                        return 20;
                    }
                    else if (m_endPoint == chkEnd)
                    {
                        return 21;
                    }
                    else if (relationStart == 0)
                    {
                        return 24;
                    }
                    else if (relationEnd == 0)
                    {
                        return 25;
                    }
                    else if (relationStartOne == 0)
                    {
                        return 26;
                    }
                    else if (relationEndOne == 0)
                    {
                        return 27;
                    }
                    else
                    {
                        return 30;
                    }


                }
                else if (iPreCheck == 1 && iOnOneLineFlg == 1)
                {
                    return 30;
                }
                else if (iPreCheck == 1 && iOnOneLineFlg == 0)
                {
                    return 30;
                }
                else
                {
                    // Reached only when PreCheckLine or CheckOnOneLine returned -1 after catching
                    // an exception.
                    return -1;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return -1;
            }
        }

        /// <summary>
        ///     線とチェックラインの向きの関係。
        /// </summary>
        /// <param name="chkLine">ライン関係を確認する</param>
        /// <returns>
        ///     操作が失敗した場合：-1 
        ///     平行で同じ向き：10
        ///     平行で逆向き：11
        ///     同一直線上で同じ向き：12
        ///     同一直線上で逆向き：13
        ///     直交して交差する：20
        ///     直交して交差しない：21
        ///     その他：30
        /// </returns>
		public int CheckDirRelation(Geo2DLine chkLine)
        {
            // Compares the direction vectors from GetVector. Parallel lines give 10 for the same
            // sense and 11 for the opposite sense, or 12 and 13 when CheckOnOneLine finds them
            // collinear. Perpendicular lines give 20 when CheckCross reports a crossing or an
            // endpoint touch, and 21 otherwise. Vertical lines are handled before any slope is
            // formed, so no slope is divided by a near-zero x component.
            try
            {
                if (GetValidity() == false || chkLine.GetValidity() == false)
                {
                    return -1;
                }

                if (chkLine.GetStartPoint() == chkLine.GetEndPoint())
                {
                    return -1;
                }

                // Both helper results are computed up front, even on branches that never read
                // them.
                int iOnOneLineFlg = CheckOnOneLine(chkLine);
                int iCross = CheckCross(chkLine);

                Geo2DPoint chkStart = new Geo2DPoint(0, 0);
                Geo2DPoint chkEnd = new Geo2DPoint(0, 0);

                chkStart = chkLine.GetStartPoint();
                chkEnd = chkLine.GetEndPoint();

                double[] adValue1 = new double[2];
                double[] adValue2 = new double[2];

                double k1 = 0;
                double k2 = 0;

                GetVector(ref adValue1);
                chkLine.GetVector(ref adValue2);

                // Both lines are vertical, so the sign of the product of the y components decides
                // the sense. Example: (0,0)-(0,3) and (2,1)-(2,5) have y components 3 and 4,
                // product 12, and are not collinear, so the result is 10.
                if (EqualDouble(adValue1[0], 0) == 0 && EqualDouble(adValue2[0], 0) == 0)
                {
                    if (adValue1[1] * adValue2[1] > 0)
                    {
                        if (iOnOneLineFlg == 0)
                        {
                            return 12;
                        }
                        else
                        {
                            return 10;
                        }
                    }
                    else
                    {
                        if (iOnOneLineFlg == 0)
                        {
                            return 13;
                        }
                        else
                        {
                            return 11;
                        }
                    }
                }
                else if (EqualDouble(adValue1[0], 0) == 0)
                {
                    // Only this line is vertical, so the pair is perpendicular exactly when the
                    // other line's y component is near zero. Any other direction gives 30.
                    if (EqualDouble(adValue2[1], 0) == 0)
                    {
                        if (iCross == 0 || iCross == 1)
                        {
                            return 20;
                        }
                        else
                        {
                            return 21;
                        }

                    }
                    else
                    {
                        return 30;
                    }
                }
                else if (EqualDouble(adValue2[0], 0) == 0)
                {
                    // The symmetric case, where only chkLine is vertical.
                    if (EqualDouble(adValue1[1], 0) == 0)
                    {
                        if (iCross == 0 || iCross == 1)
                        {
                            return 20;
                        }
                        else
                        {
                            return 21;
                        }
                    }
                    else
                    {
                        return 30;
                    }
                }
                else
                {
                    // Neither x component is near zero here, so both slopes are finite.
                    k1 = adValue1[1] / adValue1[0];
                    k2 = adValue2[1] / adValue2[0];

                    // Equal slopes leave the direction open, and the sign of the product of the x
                    // components settles it. Example: (0,0)-(2,2) and (5,0)-(3,-2) share slope 1,
                    // and their x components 2 and -2 multiply to -4. That gives 11, or 13 if the
                    // lines are collinear.
                    if (EqualDouble(k1, k2) == 0 && EqualDouble(adValue1[0] * adValue2[0], 0) == 1)
                    {
                        if (iOnOneLineFlg == 0)
                        {
                            return 12;
                        }
                        else
                        {
                            return 10;
                        }

                    }
                    else if (EqualDouble(k1, k2) == 0 && EqualDouble(adValue1[0] * adValue2[0], 0) == -1)
                    {
                        if (iOnOneLineFlg == 0)
                        {
                            return 13;
                        }
                        else
                        {
                            return 11;
                        }
                    }
                    else if (EqualDouble(k1 * k2, -1) == 0)
                    {
                        if (iCross == 0 || iCross == 1)
                        {
                            return 20;
                        }
                        else
                        {
                            return 21;
                        }
                    }
                    else
                    {
                        return 30;
                    }

                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return -1;
            }
        }

        /// <summary>
        ///     線を動かします。
        /// </summary>
        /// <param name="dStartDist">線の始点線の垂直方向</param>
        /// <param name="dEndDist">線の垂直方向の終点</param>
        /// <returns>
        ///     動作成功：0
        ///     座標範囲を超える：-1
        /// </returns>
        public int Move(double dStartDist, double dEndDist)
        {
            // Moves each endpoint along the unit normal from GetEquation, the start by dStartDist
            // and the end by dEndDist, so equal distances give a parallel offset and different
            // ones tilt the line. Example: (0,0)-(4,0) has coefficients (0,-1,0), so dStartDist =
            // 2 moves the start to (0,-2).
            try
            {
                if (GetValidity() == false)
                {
                    return -1;
                }

                double[] adCln = new double[3];
                GetEquation(ref adCln);
                // The endpoints are moved one after the other with no snapshot. If the end point's
                // move fails, -1 is returned with the start point already shifted.
                if (m_startPoint.Move(adCln[0] * dStartDist, adCln[1] * dStartDist) == -1)
                {
                    return -1;
                }
                if (m_endPoint.Move(adCln[0] * dEndDist, adCln[1] * dEndDist) == -1)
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

        /// <summary>
        ///     線を動かします。
        /// </summary>
        /// <param name="dx1">X平行移動距離ライン開始点左</param>
        /// <param name="dy1">ライン開始点のオフセット距離Y方向</param>
        /// <param name="dx2">ラインX-エンド左平行移動距離</param>
        /// <param name="dy2">ライン終点Y方向のオフセット距離</param>
        /// <returns>
        ///     動作成功：0
        ///     失敗した場合：-1
        ///     移動後に始点と終点が一致する：-2
        /// </returns>
        public int Move(double dx1, double dy1, double dx2, double dy2)
        {
            // Shifts the start by (dx1, dy1) and the end by (dx2, dy2) independently. If the
            // endpoints then coincide, both moves are undone and -2 is returned; for example,
            // start (0,0) and end (2,0) with dx1 = 2 and the end left still.
            try
            {
                if (GetValidity() == false)
                {
                    return -1;
                }

                Geo2DPoint chkStart = new Geo2DPoint(m_startPoint);
                Geo2DPoint chkEnd = new Geo2DPoint(m_endPoint);

                // A failed point move returns -1 before the coincidence check, without restoring
                // the snapshots.
                if (m_startPoint.Move(dx1, dy1) == -1)
                {
                    return -1;
                }
                if (m_endPoint.Move(dx2, dy2) == -1)
                {
                    return -1;
                }

                if (m_startPoint == m_endPoint)
                {
                    m_startPoint = chkStart;
                    m_endPoint = chkEnd;
                    return -2;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return -1;
            }
            return 0;
        }

        /// <summary>
        ///     角度と距離で動かす
        /// </summary>
        /// <param name="dAngle">角の線</param>
        /// <param name="dDist">移動距離</param>
        /// <returns>
        ///     動作成功：0
        ///     失敗した場合：-1
        /// </returns>
        public int MoveByAngle(double dAngle, double dDist)
        {
            try
            {
                if (GetValidity() == false)
                {
                    return -1;
                }

                // Both endpoints receive the same angle and distance, so the line is translated as
                // a whole. The angle convention is that of Geo2DPoint.MoveByAngle.
                if (m_startPoint.MoveByAngle(dAngle, dDist) == -1)
                {
                    return -1;
                }
                if (m_endPoint.MoveByAngle(dAngle, dDist) == -1)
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

        /// <summary>
        ///     ラインは、中心点を中心に指定された角度（度）を回転させます
        /// </summary>
        /// <param name="basePnt">センターポイント </param>
        /// <param name="dAngle">角回す行</param>
        /// <returns>
        ///     動作成功：0
        ///     失敗した場合：-1
        /// </returns>
		public int Rotate(Geo2DPoint basePnt, double dAngle)
        {
            try
            {
                if (GetValidity() == false || basePnt.GetValidity() == false)
                {
                    return -1;
                }

                // Both rotations run before either result is checked, so a failure on one point
                // does not stop the other point from turning. The return value only reports that
                // something failed.
                int iRet1 = m_startPoint.Rotate(basePnt, dAngle);
                int iRet2 = m_endPoint.Rotate(basePnt, dAngle);

                if (iRet1 == -1 || iRet2 == -1)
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

        /// <summary>
        ///     基準点で指定された倍率でポイントを拡大縮小する。
        /// </summary>
        /// <param name="basePnt">ラインスケーリングの基点を描く</param>
        /// <param name="dScale">ライン列の倍率（スケーリング率）</param>
        /// <returns>
        ///     動作成功：0
        ///     失敗した場合：-1
        /// </returns>
        public int Scale(Geo2DPoint basePnt, double dScale)
        {
            try
            {
                if (GetValidity() == false || basePnt.GetValidity() == false)
                {
                    return -1;
                }

                // Same pattern as Rotate: each endpoint is scaled about basePnt, and both calls
                // run before either result is checked.
                int iRet1 = m_startPoint.Scale(basePnt, dScale);
                int iRet2 = m_endPoint.Scale(basePnt, dScale);

                if (iRet1 == -1 || iRet2 == -1)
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

        /// <summary>
        ///     線の倍率は、基準点に基づいている
        /// </summary>
        /// <param name="basePnt">ラインスケーリングの基点を描く</param>
        /// <param name="dScaleX">Xの追加スケーリング率</param>
        /// <param name="dScaleY">Yの追加スケーリング率</param>
        /// <returns>
        ///     動作成功：0
        ///     失敗した場合：-1
        /// </returns>
        public int Scale(Geo2DPoint basePnt, double dScaleX, double dScaleY)
        {
            try
            {
                if (GetValidity() == false || basePnt.GetValidity() == false)
                {
                    return -1;
                }

                // Same as the uniform form, but with separate X and Y factors handed to
                // Geo2DPoint.Scale for each endpoint.
                int iRet1 = m_startPoint.Scale(basePnt, dScaleX, dScaleY);
                int iRet2 = m_endPoint.Scale(basePnt, dScaleX, dScaleY);

                if (iRet1 == -1 || iRet2 == -1)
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

        /// <summary>
        ///     2次元空間における現在の線の直線対称点を計算する
        /// </summary>
        /// <param name="line">ミラーラインテンプレート</param>
        /// <returns>
        ///     動作成功：0
        ///     失敗した場合：-1
        /// </returns>
        public int Mirror(Geo2DLine line)
        {
            try
            {
                if (GetValidity() == false || line.GetValidity() == false)
                {
                    return -1;
                }

                // The start point is mirrored first. If that succeeds and the end point then
                // fails, -1 is returned with only the start reflected.
                if (m_startPoint.Mirror(line) == -1)
                {
                    return -1;
                }
                if (m_endPoint.Mirror(line) == -1)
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

        /// <summary>
        /// + 演算子のオーバーロード
        /// </summary>
        /// <param name="mgLine1">線1</param>
        /// <param name="mgLine2">線2</param>
        /// <returns>結合した線</returns>
        public static Geo2DLine operator +(Geo2DLine mgLine1, Geo2DLine mgLine2)
        {
            // Unlike the int-returning methods, this operator throws on invalid operands, before
            // any work is done.
            if (mgLine1.GetValidity() == false || mgLine2.GetValidity() == false)
            {
                throw new Exception("値が未設定");
            }

            Geo2DPoint startPnt = mgLine1.m_startPoint;
            Geo2DPoint endPnt = mgLine1.m_endPoint;

            try
            {
                int iOnOneLineFlg = mgLine1.CheckOnOneLine(mgLine2);
                int iPreCheck = mgLine1.PreCheckLine(mgLine2);
                // Merging happens only when the lines are collinear and their boxes overlap;
                // otherwise the result is a new line with mgLine1's endpoints. Geo2DPoint's <
                // ordering decides which mgLine2 endpoints lie beyond mgLine1's ends, and the
                // branch on mgLine1's own ordering keeps mgLine1's direction. Example: if that
                // ordering compares by x, then (0,0)-(4,0) plus (3,0)-(7,0) gives (0,0)-(7,0).
                if (iOnOneLineFlg == 0 && iPreCheck == 0)
                {
                    if (mgLine1.m_startPoint < mgLine1.m_endPoint)
                    {
                        if (mgLine2.m_startPoint < mgLine1.m_startPoint)
                        {
                            startPnt = mgLine2.m_startPoint;
                        }
                        if (mgLine2.m_endPoint < mgLine1.m_startPoint)
                        {
                            startPnt = mgLine2.m_endPoint;
                        }
                        if (mgLine1.m_endPoint < mgLine2.m_startPoint)
                        {
                            endPnt = mgLine2.m_startPoint;
                        }
                        if (mgLine1.m_endPoint < mgLine2.m_endPoint)
                        {
                            endPnt = mgLine2.m_endPoint;
                        }
                    }
                    else
                    {
                        if (mgLine2.m_startPoint < mgLine1.m_endPoint)
                        {
                            endPnt = mgLine2.m_startPoint;
                        }
                        if (mgLine2.m_endPoint < mgLine1.m_endPoint)
                        {
                            endPnt = mgLine2.m_endPoint;
                        }
                        if (mgLine1.m_startPoint < mgLine2.m_startPoint)
                        {
                            startPnt = mgLine2.m_startPoint;
                        }
                        if (mgLine1.m_startPoint < mgLine2.m_endPoint)
                        {
                            startPnt = mgLine2.m_endPoint;
                        }
                    }
                }
                // The result goes through the validating constructor. Any exception there, such as
                // one for coincident endpoints, is shown in a MessageBox and rethrown as a new
                // Exception, so the original exception type is not passed on.
                Geo2DLine retLine = new Geo2DLine(startPnt, endPnt);
                return retLine;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                throw new Exception("異常");
            }
        }

        /// <summary>
        /// == 演算子のオーバーロード
        /// </summary>
        /// <param name="chkLine1">線1</param>
        /// <param name="chkLine2">線2</param>
        /// <returns>true/false</returns>
        public static bool operator ==(Geo2DLine chkLine1, Geo2DLine chkLine2)
        {
            // An invalid operand makes the comparison false, so an invalid line is not even equal
            // to itself. Equality is directional: (A,B) and (B,A) compare unequal.
            if ((chkLine1.GetValidity() == false || chkLine2.GetValidity() == false))
            {
                return false;
            }

            Geo2DPoint chk1 = new Geo2DPoint(0, 0);
            Geo2DPoint chk2 = new Geo2DPoint(0, 0);

            chk1 = chkLine2.m_startPoint;
            chk2 = chkLine2.m_endPoint;
            if (chkLine1.m_startPoint == chk1 && chkLine1.m_endPoint == chk2)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// != 演算子のオーバーロード
        /// </summary>
        /// <param name="chkLine1">線1</param>
        /// <param name="chkLine2">線2</param>
        /// <returns>true/false</returns>
        public static bool operator !=(Geo2DLine chkLine1, Geo2DLine chkLine2)
        {
            // Negates ==, so any pair that involves an invalid line is reported as different.
            return !(chkLine1 == chkLine2);
        }

        /// <summary>
        ///     始点と終点が一致するかどうかを比較する
        /// </summary>
        /// <param name="obj">比較対象</param>
        /// <returns>true/false</returns>
        public override bool Equals(object obj)
        {
            // 不适当的情况，直接返回  
            if (obj == null)
            {
                return false;
            }

            // 类型不同，直接返回  
            Geo2DLine pSub = obj as Geo2DLine;
            // The cast to object makes this a plain reference null test. The overloaded == would
            // call GetValidity on the null operand.
            if ((object)pSub == null)
            {
                return false;
            }

            // Same rules as ==: invalid lines never compare equal, and endpoint order matters.
            if (GetValidity() == false || pSub.GetValidity() == false)
            {
                return false;
            }

            return this.m_startPoint == pSub.m_startPoint && this.m_endPoint == pSub.m_endPoint;
        }

        /// <summary>
        ///     ハッシュ値を取得する
        /// </summary>
        /// <returns>ハッシュ値</returns>
        public override int GetHashCode()
        {
            // XOR of the endpoint hashes is symmetric, so a line and its reverse get the same hash
            // even though Equals treats them as different. Equal lines still hash alike as long as
            // the point hash agrees with point equality.
            return m_startPoint.GetHashCode() ^ m_endPoint.GetHashCode();
        }

        /// <summary>
        ///     指定された線で線を分割する
        /// </summary>
        /// <param name="line">分割する線</param>
        /// <param name="vecCutLines">分割された線</param>
        /// <returns>
        ///     分割した：0
        ///     分割されない：1
        ///     失敗した場合：-1
        /// </returns>
        public int GetCutLineByLine(Geo2DLine line, ref List<Geo2DLine> vecCutLines)
        {
            // Splits this segment where it meets line, using the contact points from GetCross. One
            // contact strictly inside the segment gives two pieces, and a collinear overlap
            // shorter than the segment gives two or three pieces. No contact, an endpoint contact
            // or a longer overlap lists this instance unsplit and returns 1. A full overlap also
            // lists this instance but returns 0.
            try
            {
                if (GetValidity() == false || line.GetValidity() == false)
                {
                    return -1;
                }

                // The output list is cleared before the contact test and again on failure.
                vecCutLines.Clear();

                List<Geo2DPoint> vecCrossPnt = new List<Geo2DPoint>();

                int iRet = GetCross(line, ref vecCrossPnt);
                switch (iRet)
                {
                    case 2://  交点無し
                        // This instance itself is placed in the list, so changes made through the
                        // list entry also change this line.
                        vecCutLines.Add(this);
                        return 1;

                    case 0://  交点あり
                    case 1:
                        if (vecCrossPnt.Count == 1)
                        {
                            // A single contact at one of this segment's endpoints would produce a
                            // zero-length piece, which the constructor rejects, so the segment is
                            // returned whole.
                            if (m_startPoint == vecCrossPnt[0] || m_endPoint == vecCrossPnt[0])
                            {
                                vecCutLines.Add(this);
                                return 1;
                            }

                            Geo2DLine mgLine1 = new Geo2DLine(m_startPoint, vecCrossPnt[0]);
                            vecCutLines.Add(mgLine1);
                            Geo2DLine mgLine2 = new Geo2DLine(vecCrossPnt[0], m_endPoint);
                            vecCutLines.Add(mgLine2);
                        }
                        else
                        {
                            // Two contact points come only from a collinear overlap. The overlap
                            // length is compared with this segment's length: equal means the
                            // segment lies wholly on the other line, shorter means part of it is
                            // covered, and longer returns the segment unsplit.
                            double dDist1 = 0;
                            double dDist2 = 0;
                            vecCrossPnt[0].GetDistant(vecCrossPnt[1], ref dDist1);
                            GetLength(ref dDist2);

                            int iRet2 = EqualDouble(dDist1, dDist2);

                            if (iRet2 == 0)//  線全体が重なる
                            {
                                vecCutLines.Add(this);
                            }
                            else if (iRet2 == -1)//  3分割
                            {
                                // When one end of the overlap coincides with an endpoint of this
                                // segment, three pieces would include a zero-length one. So only
                                // two pieces are made, split at the other end of the overlap.
                                if (vecCrossPnt[0] == m_startPoint || vecCrossPnt[0] == m_endPoint)
                                {
                                    Geo2DLine mgLine1 = new Geo2DLine(m_startPoint, vecCrossPnt[1]);
                                    vecCutLines.Add(mgLine1);
                                    Geo2DLine mgLine2 = new Geo2DLine(vecCrossPnt[1], m_endPoint);
                                    vecCutLines.Add(mgLine2);
                                    return 0;
                                }
                                else if (vecCrossPnt[1] == m_startPoint || vecCrossPnt[1] == m_endPoint)
                                {
                                    Geo2DLine mgLine1 = new Geo2DLine(m_startPoint, vecCrossPnt[0]);
                                    vecCutLines.Add(mgLine1);
                                    Geo2DLine mgLine2 = new Geo2DLine(vecCrossPnt[0], m_endPoint);
                                    vecCutLines.Add(mgLine2);
                                    return 0;
                                }

                                // The order of the two contacts follows this segment's direction
                                // under Geo2DPoint's < ordering, so consecutive pieces share
                                // endpoints when the contacts run the same way. Example: cutting
                                // (0,0)-(10,0) by (3,0)-(6,0) sets the flags for both of line's
                                // endpoints and yields contacts (3,0) and (6,0). The overlap of 3
                                // is shorter than the length of 10, so the pieces are (0,0)-(3,0),
                                // (3,0)-(6,0) and (6,0)-(10,0) when (0,0) precedes (10,0).
                                if (m_startPoint < m_endPoint)
                                {
                                    Geo2DLine mgLine1 = new Geo2DLine(m_startPoint, vecCrossPnt[0]);
                                    vecCutLines.Add(mgLine1);
                                    Geo2DLine mgLine2 = new Geo2DLine(vecCrossPnt[0], vecCrossPnt[1]);
                                    vecCutLines.Add(mgLine2);
                                    Geo2DLine mgLine3 = new Geo2DLine(vecCrossPnt[1], m_endPoint);
                                    vecCutLines.Add(mgLine3);
                                }
                                else
                                {
                                    Geo2DLine mgLine1 = new Geo2DLine(m_startPoint, vecCrossPnt[1]);
                                    vecCutLines.Add(mgLine1);
                                    Geo2DLine mgLine2 = new Geo2DLine(vecCrossPnt[1], vecCrossPnt[0]);
                                    vecCutLines.Add(mgLine2);
                                    Geo2DLine mgLine3 = new Geo2DLine(vecCrossPnt[0], m_endPoint);
                                    vecCutLines.Add(mgLine3);
                                }
                            }
                            else
                            {
                                vecCutLines.Add(this);
                                return 1;
                            }
                        }
                        break;

                    default://  異常
                        {
                            // -1 from GetCross, or any other unexpected code, is reported as
                            // failure with an empty list.
                            vecCutLines.Clear();
                            return -1;
                        }
                }

                return 0;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                vecCutLines.Clear();
                return -1;
            }
        }

        /// <summary>
        ///     円で線を切り取る
        /// </summary>
        /// <param name="iInsideFlg">1：円の内側を取る、それ以外：外側を取る</param>
        /// <param name="circle">円</param>
        /// <param name="vecClipedLines">切り取られた線</param>
        /// <returns>
        ///     切り取った：0
        ///     切り取られない：1
        ///     失敗した場合：-1
        /// </returns>
        public int GetClipLineByCircle(int iInsideFlg, Geo2DCircle circle, ref List<Geo2DLine> vecClipedLines)
        {
            // Keeps the part of this segment inside the circle (iInsideFlg 1) or outside it, using
            // the contacts from GetCross and the endpoints' CheckRelation codes against the
            // circle. Code 0 is treated as inside and code 7 as outside. Returns 0 when the
            // segment was actually cut and 1 when the result is the whole segment, nothing, or
            // unchanged.
            try
            {
                if (GetValidity() == false || circle.GetValidity() == false)
                {
                    return -1;
                }

                List<Geo2DPoint> vecCrossPnt = new List<Geo2DPoint>();
                Geo2DPoint chkStart = new Geo2DPoint(m_startPoint);
                Geo2DPoint chkEnd = new Geo2DPoint(m_endPoint);

                // A placeholder line. Its endpoints are always replaced by SetLine before it is
                // added to the output.
                Geo2DLine extLine = new Geo2DLine(new Geo2DPoint(0, 0), new Geo2DPoint(1000, 0));

                vecClipedLines.Clear();

                int iStartRel = chkStart.CheckRelation(circle);
                int iEndRel = chkEnd.CheckRelation(circle);

                // Only the number of contacts is used below, and GetCross's return code is not
                // read. A failed call therefore leaves the list empty and is handled like no
                // contact.
                GetCross(circle, ref vecCrossPnt);

                if (vecCrossPnt.Count == 1)
                {
                    // With a single contact on the circle types that the existing comment marks as
                    // ellipses, nothing is kept and 1 is returned.
                    if (circle.GetCircleType() == 2 || circle.GetCircleType() == 4)// 楕円
                    {
                        return 1;
                    }

                    // Inside mode with one contact keeps the piece from whichever endpoint has
                    // code 0 to the contact point. If the contact is itself an endpoint, 1 is
                    // returned even when a piece was added.
                    if (iInsideFlg == 1)
                    {
                        if (iStartRel == 0)
                        {
                            extLine.SetLine(chkStart, vecCrossPnt[0]);
                            vecClipedLines.Add(extLine);
                        }
                        else if (iEndRel == 0)
                        {
                            extLine.SetLine(vecCrossPnt[0], chkEnd);
                            vecClipedLines.Add(extLine);
                        }

                        if (vecCrossPnt[0] == chkStart || vecCrossPnt[0] == chkEnd)
                        {
                            return 1;
                        }
                        else if (iStartRel == 0 || iEndRel == 0)
                        {
                            return 0;
                        }
                        else
                        {
                            return 1;
                        }
                    }
                    else
                    {
                        // Outside mode keeps the piece from each endpoint with code 7 to the
                        // contact. A new line object is made for the end-side piece, so the
                        // start-side piece already in the list is not overwritten.
                        if (iStartRel == 7)
                        {
                            extLine.SetLine(chkStart, vecCrossPnt[0]);
                            vecClipedLines.Add(extLine);
                        }
                        if (iEndRel == 7)
                        {
                            extLine = new Geo2DLine(vecCrossPnt[0], chkEnd);
                            vecClipedLines.Add(extLine);
                        }

                        if (vecCrossPnt[0] == chkStart || vecCrossPnt[0] == chkEnd)
                        {
                            return 1;
                        }
                        else
                        {
                            return 0;
                        }
                    }

                }
                else if (vecCrossPnt.Count == 2)
                {
                    double dLength1 = 0;
                    double dLength2 = 0;
                    Geo2DPoint tmpStart = new Geo2DPoint(0, 0);
                    Geo2DPoint tmpEnd = new Geo2DPoint(0, 0);

                    // The two contacts are ordered by distance from the start point, so tmpStart
                    // is the one met first when walking from start to end. Example: segment
                    // (0,0)-(10,0) and a circle of radius 3 at (5,0) give contacts (2,0) and
                    // (8,0), at distances 2 and 8.
                    chkStart.GetDistant(vecCrossPnt[0], ref dLength1);
                    chkStart.GetDistant(vecCrossPnt[1], ref dLength2);
                    if (dLength1 < dLength2)
                    {
                        tmpStart = vecCrossPnt[0];
                        tmpEnd = vecCrossPnt[1];
                    }
                    else
                    {
                        tmpStart = vecCrossPnt[1];
                        tmpEnd = vecCrossPnt[0];
                    }

                    // Inside mode keeps the chord between the two contacts. When the chord equals
                    // the whole segment, nothing was removed, so 1 is returned.
                    if (iInsideFlg == 1)
                    {
                        extLine.SetLine(tmpStart, tmpEnd);
                        vecClipedLines.Add(extLine);

                        if (tmpStart == chkStart && tmpEnd == chkEnd)
                        {
                            return 1;
                        }
                        else
                        {
                            return 0;
                        }
                    }
                    else
                    {
                        // Outside mode keeps the piece before the first contact and the piece
                        // after the second, skipping any piece whose contact coincides with its
                        // endpoint. With the example above, this yields (0,0)-(2,0) and
                        // (8,0)-(10,0).
                        if (tmpStart != chkStart)
                        {
                            extLine.SetLine(chkStart, tmpStart);
                            vecClipedLines.Add(extLine);
                        }

                        if (tmpEnd != chkEnd)
                        {
                            extLine = new Geo2DLine(tmpEnd, chkEnd);
                            vecClipedLines.Add(extLine);
                        }

                        if (vecClipedLines.Count == 0)
                        {
                            return 1;
                        }
                        else
                        {
                            return 0;
                        }
                    }
                }
                else
                {
                    // With no contact, or more than two, the segment is kept whole only if both
                    // endpoints have the wanted code, and 1 is returned either way.
                    if (iInsideFlg == 1)
                    {
                        if (iStartRel == 0 && iEndRel == 0)
                        {
                            vecClipedLines.Add(this);
                        }
                    }
                    else
                    {
                        if (iStartRel == 7 && iEndRel == 7)
                        {
                            vecClipedLines.Add(this);
                        }
                    }

                    return 1;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return -1;
            }
        }

        /// <summary>
        ///     多角形領域で線を切り取る
        /// </summary>
        /// <param name="iInsideFlg">1：領域の内側を取る、0：外側を取る</param>
        /// <param name="area">多角形領域</param>
        /// <param name="vecClipedLines">切り取られた線</param>
        /// <returns>
        ///     切り取った：0
        ///     切り取られない：1
        ///     失敗した場合：-1
        /// </returns>
        public int GetClipLineByArea(int iInsideFlg, Geo2DArea area, ref List<Geo2DLine> vecClipedLines)
        {
            // Clips against a polygon. Every contact with each edge is collected, the segment's
            // own endpoints are added, and the midpoint of each consecutive pair of points is
            // tested against the area. Intervals whose midpoints fall on the wanted side become
            // pieces, and neighbouring kept intervals merge into one. Returns 1 when the whole
            // segment is kept, and 0 otherwise, including when nothing is kept.
            try
            {
                if (GetValidity() == false || area.GetValidity() == false)
                {
                    return -1;
                }

                vecClipedLines.Clear();

                List<Geo2DPoint> vecCrossPnt = new List<Geo2DPoint>();

                // A segment whose endpoints compare equal cannot be split into intervals.
                if (GetStartPoint() == GetEndPoint())
                {
                    return -1;
                }

                int iRet = 0;

                //  点を介して領域の各辺と線の交点を取得
                List<Geo2DPoint> vertexes = area.GetVertexes();

                for (int i = 0; i < vertexes.Count; i++)
                {
                    // The modulo closes the polygon by pairing the last vertex with the first.
                    // Each edge goes through the validating constructor, so a repeated consecutive
                    // vertex throws, and the catch returns -1.
                    int j = (i + 1) % vertexes.Count;

                    Geo2DLine line = new Geo2DLine(vertexes[i], vertexes[j]);
                    List<Geo2DPoint> cpnts = new List<Geo2DPoint>();
                    iRet = GetCross(line, ref cpnts);
                    // A single contact is kept as it is. For a collinear overlap, only those of
                    // the edge's own two vertices that appear among the contacts are kept.
                    if (iRet == 2)
                    {
                        continue;
                    }
                    else if (cpnts.Count == 1)
                    {
                        vecCrossPnt.Add(cpnts[0]);
                    }
                    else if (cpnts.Count == 2)
                    {
                        if (vertexes[i] == cpnts[0] || vertexes[i] == cpnts[1])
                        {
                            vecCrossPnt.Add(vertexes[i]);
                        }
                        if (vertexes[j] == cpnts[0] || vertexes[j] == cpnts[1])
                        {
                            vecCrossPnt.Add(vertexes[j]);
                        }

                    }
                }

                // With no contacts, the start point's code decides the result: code 0 keeps the
                // whole segment in inside mode, code 7 keeps it in outside mode, and 0 is returned
                // when nothing is kept.
                if (vecCrossPnt.Count == 0)
                {
                    int iRelationStart = GetStartPoint().CheckRelation(area);
                    if ((iRelationStart == 0) && (iInsideFlg == 1))
                    {
                        vecClipedLines.Add(this);
                        return 1;
                    }
                    else if (iRelationStart == 7 && iInsideFlg == 0)
                    {
                        vecClipedLines.Add(this);
                        return 1;
                    }
                    else
                    {
                        return 0;
                    }
                }

                //  終点を追加
                vecCrossPnt.Add(GetStartPoint());
                // The segment's endpoints are added so that the first and last intervals are
                // tested too. The list then goes to SortPoints and is reversed when the end point
                // precedes the start under Geo2DPoint's < ordering, because the midpoint walk
                // treats consecutive entries as neighbours along the segment.
                vecCrossPnt.Add(GetEndPoint());

                //  交点の並べ
                SortPoints(ref vecCrossPnt);

                // Check Direction
                if (m_endPoint < m_startPoint)
                {
                    vecCrossPnt.Reverse();
                }

                bool bLast = false;
                Geo2DLine temp = new Geo2DLine(this);

                // Example: take the square (0,0), (4,0), (4,4), (0,4) and the segment (-2,2)-(6,2)
                // in inside mode, with entries running -2, 0, 4, 6 along x. The midpoints are
                // (-1,2) outside, (2,2) inside and (5,2) outside, so the single piece (0,2)-(4,2)
                // is kept.
                for (int i = 0; i < (vecCrossPnt.Count) - 1; i++)
                {
                    Geo2DPoint ptMid = new Geo2DPoint(0, 0);
                    ptMid.SetX((vecCrossPnt[i].GetX() + vecCrossPnt[i + 1].GetX()) / 2);
                    ptMid.SetY((vecCrossPnt[i].GetY() + vecCrossPnt[i + 1].GetY()) / 2);

                    int iRelation = ptMid.CheckRelation(area);

                    if (iRelation == -1)
                    {
                        return -1;
                    }

                    // In inside mode any code other than 7 counts as wanted, while in outside mode
                    // only code 7 does.
                    if ((iRelation != 7 && iInsideFlg == 1)
                        || (iRelation == 7 && iInsideFlg == 0))
                    {
                        // When the previous interval was also kept, the last piece is extended to
                        // the end of this interval instead of adding a new piece. SetEndPoint
                        // changes that piece in place, and the remove-and-add leaves the same
                        // object at the end of the list.
                        if (bLast == true)
                        {
                            temp = vecClipedLines[vecClipedLines.Count - 1];
                            temp.SetEndPoint(vecCrossPnt[i + 1]);
                            vecClipedLines.RemoveAt(vecClipedLines.Count - 1);
                            vecClipedLines.Add(temp);
                        }
                        else
                        {
                            // Zero-length intervals, caused by duplicate contact points, are
                            // skipped when they would start a new piece, because the constructor
                            // rejects coincident endpoints.
                            if (vecCrossPnt[i] == vecCrossPnt[i + 1])
                            {
                                continue;
                            }
                            bLast = true;
                            temp = new Geo2DLine(vecCrossPnt[i], vecCrossPnt[i + 1]);
                            vecClipedLines.Add(temp);
                        }
                    }
                    else
                    {
                        bLast = false;
                    }
                }

                // A single piece equal to the original, with the same endpoints in the same order,
                // means nothing was clipped.
                if (vecClipedLines.Count == 1 && vecClipedLines[0] == this)
                {
                    return 1;
                }

                return 0;

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return -1;
            }
        }

        /// <summary>
        ///    2つの線の最小の間隔。
        /// </summary>
        /// <param name="line">線</param>
        /// <param name="dDist">計算された最小距離</param>
        /// <returns>
        ///     操作が失敗した場合：-1
        ///     正常な操作：0
        /// </returns>
        public int GetDistant(Geo2DLine line, ref double dDist)
        {
            // Shortest distance between two segments, taken as the smallest of four
            // endpoint-to-segment distances. An endpoint whose projection lands on the other
            // segment uses the perpendicular distance; any other endpoint uses the nearer endpoint
            // of the other segment. Example: (0,0)-(4,0) and (2,3)-(2,5) give 3, from (2,3)
            // projecting onto (2,0).
            try
            {
                if (GetValidity() == false || line.GetValidity() == false)
                {
                    return -1;
                }

                dDist = 0;

                double dist1 = -1;
                double dist2 = -1;

                double dist_start_1 = 0;
                double dist_end_1 = 0;
                double dist_start_2 = 0;
                double dist_end_2 = 0;

                Geo2DPoint locstart = m_startPoint;
                Geo2DPoint locEnd = m_endPoint;
                Geo2DPoint point_1 = new Geo2DPoint(0, 0);
                Geo2DPoint point_2 = new Geo2DPoint(0, 0);
                point_1 = line.GetStartPoint();
                point_2 = line.GetEndPoint();
                Geo2DPoint tmp_1 = point_1;
                Geo2DPoint tmp_2 = point_2;

                // Code 0 from CheckRelation means the segments cross, so the distance is zero
                // without further work.
                if (line.CheckRelation(this) == 0)
                {
                    dDist = 0;
                    return 0;
                }

                if (locstart.ProjectToLine(line) == 0)
                {
                    m_startPoint.GetDistant(line, ref dist_start_1);
                    // Math.Abs keeps the value non-negative whatever sign GetDistant returns for a
                    // point and a line.
                    dist_start_1 = Math.Abs(dist_start_1);
                }
                else
                {
                    // dist1 and dist2 are scratch values, overwritten for each endpoint.
                    m_startPoint.GetDistant(point_1, ref dist1);
                    m_startPoint.GetDistant(point_2, ref dist2);
                    dist_start_1 = min(dist1, dist2);
                }
                if (locEnd.ProjectToLine(line) == 0)
                {
                    m_endPoint.GetDistant(line, ref dist_end_1);
                    dist_end_1 = Math.Abs(dist_end_1);
                }
                else
                {
                    m_endPoint.GetDistant(point_1, ref dist1);
                    m_endPoint.GetDistant(point_2, ref dist2);
                    dist_end_1 = min(dist1, dist2);
                }

                if (tmp_1.ProjectToLine(this) == 0)
                {
                    point_1.GetDistant(this, ref dist_start_2);
                    dist_start_2 = Math.Abs(dist_start_2);
                }
                else
                {
                    point_1.GetDistant(m_startPoint, ref dist1);
                    point_1.GetDistant(m_endPoint, ref dist2);
                    dist_start_2 = min(dist1, dist2);
                }
                if (tmp_2.ProjectToLine(this) == 0)
                {
                    point_2.GetDistant(this, ref dist_end_2);
                    dist_end_2 = Math.Abs(dist_end_2);
                }
                else
                {
                    point_2.GetDistant(m_startPoint, ref dist1);
                    point_2.GetDistant(m_endPoint, ref dist2);
                    dist_end_2 = min(dist1, dist2);
                }
                dDist = min(min(dist_start_1, dist_end_1), min(dist_start_2, dist_end_2));
                return 0;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return -1;
            }
        }

        /// <summary>
        ///     線とポリゴンの間の最小距離を計算します
        /// </summary>
        /// <param name="area">多角形エリア</param>
        /// <param name="dDist">計算結果は最小限であることを示す距離</param>
        /// <returns>
        ///     メソッドが失敗した場合：-1 
        ///     検証操作に成功した場合：0
        /// </returns>
        public int GetDistant(Geo2DArea area, ref double dDist)
        {
            try
            {
                if (GetValidity() == false || area.GetValidity() == false)
                {
                    return -1;
                }

                dDist = 0;

                // Takes the smallest distance from this segment to any polygon edge, stopping as
                // soon as an edge gives zero. A segment inside the polygon can be far from every
                // edge, so afterwards an endpoint code of 0, 1 or 2 against the area forces the
                // result to 0. With no edges, the result stays 0.
                List<Geo2DLine> lines = new List<Geo2DLine>();
                area.GetLines(ref lines);
                for (int i = 0; i < lines.Count; i++)
                {
                    double dRet = 0;
                    GetDistant(lines[i], ref dRet);
                    if (i == 0)
                    {
                        dDist = dRet;
                    }
                    else
                    {
                        // A value at or below zero within tolerance ends the search at once.
                        // Otherwise the running minimum changes only when EqualDouble finds the
                        // new value smaller.
                        if (EqualDouble(dRet, 0) <= 0)
                        {
                            dDist = 0;
                            return 0;
                        }
                        else if (EqualDouble(dRet, dDist) < 0)
                        {
                            dDist = dRet;
                            if (EqualDouble(dDist, 0) == 0)
                            {
                                return 0;
                            }
                        }
                    }
                }
                int iStartRelation = m_startPoint.CheckRelation(area);
                int iEndRelation = m_endPoint.CheckRelation(area);
                // A failed point test resets the distance to 0 and reports -1, even though the
                // edge minimum was already found.
                if (iStartRelation == -1 || iEndRelation == -1)
                {
                    dDist = 0;
                    return -1;
                }
                if (iStartRelation == 0 || iStartRelation == 1 || iStartRelation == 2
                    || iEndRelation == 0 || iEndRelation == 1 || iEndRelation == 2)
                {
                    dDist = 0;
                    return 0;
                }
                return 0;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return -1;
            }

        }

        /// <summary>
        ///     線の式を取ります。
        /// </summary>
        /// <param name="ardCln">格納は結果、ardClnの3つの要素を要求する</param>
        /// <returns>
        ///     動作成功：0
        ///     要素[0] = endpoint.y - startpoint.y
        ///     要素[1] = startpoint.x - endpoint.x
        ///     要素[2] = endpoint.x*startpoint.y - startpoint.x*endpoint.y
        ///     （長さで正規化、長さが精度より小さい場合は3つの要素はすべて0）
        /// </returns>
        public int GetEquation(ref double[] ardCln)
        {
            // Builds the line a·x + b·y + c = 0 through both endpoints, with a = dy, b = -dx and c
            // = x2·y1 - x1·y2. All three are divided by the length, so (a, b) is a unit normal and
            // a·x + b·y + c is a signed distance. Example: (0,0)-(3,4) gives (0.8, -0.6, 0), and
            // the point (5,0) evaluates to 4, its distance from the line. The array must hold at
            // least three elements.
            if (GetValidity() == false)
            {
                return -1;
            }

            double dx;

            double dy = m_endPoint.GetY() - m_startPoint.GetY();
            dx = m_endPoint.GetX() - m_startPoint.GetX();

            ardCln[0] = dy;
            ardCln[1] = -dx;
            ardCln[2] = m_endPoint.GetX() * m_startPoint.GetY() - m_startPoint.GetX() * m_endPoint.GetY();

            double length = ardCln[0] * ardCln[0] + ardCln[1] * ardCln[1];
            length = Math.Sqrt(length);

            // Below the precision the segment is treated as a point and every coefficient becomes
            // 0, so GetCross sees a zero determinant and takes its parallel branch.
            if (length < GetCoordinatePrecision())                   // ポイント
            {
                for (int i = 0; i < 3; i++)
                {
                    ardCln[i] = 0;
                }
            }
            else                                    // 直線上の
            {
                for (int i = 0; i < 3; i++)
                {
                    ardCln[i] = ardCln[i] / length;
                }
            }

            return 0;
        }

        /// <summary>
        ///     線によって取られた直線ベクトル
        /// </summary>
        /// <param name="ardVector">ベクトルを格納する2要素の配列</param>
        /// <returns>
        ///     動作成功：0
        ///     ラインオブジェクトが定義されていません：-1
        /// </returns>
        public int GetVector(ref double[] ardVector)
        {
            if (GetValidity() == false)
            {
                return -1;
            }

            // Unnormalised direction from start to end. The array must hold at least two elements.
            ardVector[0] = m_endPoint.GetX() - m_startPoint.GetX();
            ardVector[1] = m_endPoint.GetY() - m_startPoint.GetY();

            return 0;
        }

        /// <summary>
        ///     線の方向は、異なる場所に反時計回りに計算されます。
        /// </summary>
        /// <param name="clsLine">切り替える必要に線を</param>
        /// <param name="dAngle">反時計回りアングル格納場所</param>
        /// <returns>
        /// 　動作成功：0
        ///     クラスオブジェクトが定義されていないとき：-1
        /// </returns>
        public int Get2LineAngle(Geo2DLine clsLine, ref double dAngle)
        {
            if (GetValidity() == false || clsLine.GetValidity() == false)
            {
                return -1;
            }

            // Counterclockwise angle in degrees from this line's direction to clsLine's, between 0
            // and 360. Each direction's angle comes from GetLineAngle, the difference is taken,
            // and a negative difference d becomes 360 - |d|. Example: this line along +x (0) and
            // clsLine along +y (90) give 90; swapping them gives -90, which becomes 270.
            dAngle = 0;
            double length1 = 0, length2 = 0;
            GetLength(ref length1);
            clsLine.GetLength(ref length2);

            // A zero-length line has no direction, so dAngle is set to -1 as well as returning -1.
            if (length1 < GetCoordinatePrecision() || length2 < GetCoordinatePrecision())
            {
                dAngle = -1;
                return -1;
            }

            double dAngle1 = 0;
            double dAngle2 = 0;

            GetLineAngle(m_startPoint, m_endPoint, ref dAngle1);
            clsLine.GetLineAngle(clsLine.GetStartPoint(), clsLine.GetEndPoint(), ref dAngle2);

            dAngle = dAngle2 - dAngle1;
            if (dAngle < 0)
            {
                dAngle = 360 - Math.Abs(dAngle);
            }

            return 0;
        }

        /// <summary>
        ///     2つのポイントによって形成された線とX+方向の反時計回りの角度を返します。
        /// </summary>
        /// <param name="pnt1">ポイント1</param>
        /// <param name="pnt2">ポイント2</param>
        /// <param name="dAngle">X+から反時計回りの角度（度）</param>
        /// <returns>
        ///     動作成功：0
        /// </returns>
        public int GetLineAngle(Geo2DPoint pnt1, Geo2DPoint pnt2, ref double dAngle)
        {
            dAngle = 0;
            // Uses only pnt1 and pnt2, not this line's endpoints. Math.Atan2 gives the angle of
            // (dx, dy) in radians between -π and π, which is scaled by 180 / PI. Coincident points
            // give Atan2(0, 0), which is 0.
            double dx = pnt2.GetX() - pnt1.GetX();
            double dy = pnt2.GetY() - pnt1.GetY();
            dAngle = Math.Atan2(dy, dx) * 180 / PI;
            return 0;
        }

        /// <summary>
        ///     行の長さを計算します。
        /// </summary>
        /// <param name="dLength">計算された結果のために</param>
        /// <returns>
        ///     動作成功：0
        ///     オブジェクトのラインが定義されていません：-1
        /// </returns>
        public int GetLength(ref double dLength)
        {
            if (GetValidity() == false)
            {
                return -1;
            }

            dLength = 0;
            double dx = m_endPoint.GetX() - m_startPoint.GetX();
            double dy = m_endPoint.GetY() - m_startPoint.GetY();
            dLength = Math.Sqrt(dx * dx + dy * dy);
            // Lengths below the coordinate precision are reported as exactly 0, which is what
            // GetCutLineByLine's EqualDouble comparison then sees.
            if (dLength < GetCoordinatePrecision())
            {
                dLength = 0;
            }
            return 0;
        }

        /// <summary>
        ///     2行の内積を計算します。
        /// </summary>
        /// <param name="clsLine">ラインラインから</param>
        /// <param name="dInp">結果</param>
        /// <returns>
        ///     操作が成功した場合：0
        ///     線が定義されていない場合：-1
        /// </returns>
        public int GetInnerProduct(Geo2DLine clsLine, ref double dInp)
        {
            if (GetValidity() == false || clsLine.GetValidity() == false)
            {
                return -1;
            }

            dInp = 0;
            double[] adVectorSrc = new double[2];
            GetVector(ref adVectorSrc);
            double[] adVectorDst = new double[2];
            clsLine.GetVector(ref adVectorDst);
            // Dot product of the two direction vectors. It is positive when the directions point
            // the same way, zero when they are perpendicular and negative when they oppose.
            // Example: (3,0)·(1,2) = 3.
            dInp = adVectorSrc[0] * adVectorDst[0] + adVectorSrc[1] * adVectorDst[1];
            return 0;
        }

        /// <summary>
        ///     2行の外積を計算します。
        /// </summary>
        /// <param name="clsLine">行を外積計算する</param>
        /// <param name="dOrp">結果の</param>
        /// <returns>
        ///     操作が成功した場合：0
        ///     線が定義されていない場合：-1
        /// </returns>
        public int GetOuterProduct(Geo2DLine clsLine, ref double dOrp)
        {
            if (GetValidity() == false || clsLine.GetValidity() == false)
            {
                return -1;
            }

            dOrp = 0;
            double[] adVectorSrc = new double[2];
            GetVector(ref adVectorSrc);
            double[] adVectorDst = new double[2];
            clsLine.GetVector(ref adVectorDst);
            // The z component of the cross product of the direction vectors. It is positive when
            // clsLine turns counterclockwise from this line, negative when it turns clockwise and
            // zero when the lines are parallel. Example: (1,0)×(0,1) = 1.
            dOrp = adVectorSrc[0] * adVectorDst[1] - adVectorSrc[1] * adVectorDst[0];
            return 0;
        }

        /// <summary>
        ///     現在の線と別の線の拡張線の交点を検索します
        /// </summary>
        /// <param name="line">もう一つの線</param>
        /// <param name="vecCrossPnt">交差点の座標を格納する</param>
        /// <returns>
        ///     動作成功：0
        ///     線が定義されていない場合：-1
        ///     交点なし：2
        /// </returns>
        public int GetCrossExt(Geo2DLine line, ref List<Geo2DPoint> vecCrossPnt)
        {
            // Intersection of the two infinite lines. Collinear lines return 2 with an empty list.
            // Otherwise copies of both lines are stretched to the coordinate limits with
            // ExtendToMax, GetCross runs on the copies, and its endpoint-touch code 1 is folded
            // into 0.
            if (GetValidity() == false || line.GetValidity() == false)
            {
                return -1;
            }
            vecCrossPnt.Clear();
            if (CheckOnOneLine(line) == 0)
            {
                return 2;
            }

            Geo2DLine srcLine = new Geo2DLine(this);
            srcLine.ExtendToMax();

            Geo2DLine dstLine = new Geo2DLine(line);
            dstLine.ExtendToMax();

            int iRet = srcLine.GetCross(dstLine, ref vecCrossPnt);

            if (iRet == 1)
            {
                iRet = 0;
            }

            return iRet;
        }

        /// <summary>
        ///     現在の線の拡張線と多角形領域の交点を検索します
        /// </summary>
        /// <param name="area">指定された多角形領域</param>
        /// <param name="vecCrossPnt">交点の座標を格納する</param>
        /// <returns>
        ///     動作成功：0
        ///     擬似交差点：2
        ///     1つの交差点：1
        /// </returns>
        public int GetCrossExt(Geo2DArea area, ref List<Geo2DPoint> vecCrossPnt)
        {
            // GetCross on the stretched copy supplies the status codes here, including -1 for an
            // invalid input.
            Geo2DLine srcLine = new Geo2DLine(this);
            srcLine.ExtendToMax();
            return srcLine.GetCross(area, ref vecCrossPnt);
        }

        /// <summary>
        ///     現在の線の拡張線と円の交点を検索します
        /// </summary>
        /// <param name="circle">指定された円</param>
        /// <param name="vecCrossPnt">交点の座標を格納する</param>
        /// <returns>
        ///     動作成功：0
        ///     交差しない：2
        /// </returns>
        public int GetCrossExt(Geo2DCircle circle, ref List<Geo2DPoint> vecCrossPnt)
        {
            // Same approach as the polygon form, applied to a circle or ellipse.
            Geo2DLine srcLine = new Geo2DLine(this);
            srcLine.ExtendToMax();
            return srcLine.GetCross(circle, ref vecCrossPnt);
        }

        /// <summary>
        ///     2つの線の交点を求めます
        /// </summary>
        /// <param name="line">交差点に関してチェックする必要な線</param>
        /// <param name="vecCrossPnt">交差点の座標を格納するために</param>
        /// <returns>
        ///     動作成功：0
        ///     端点で交差する：1
        ///     交差しない：2
        ///     メソッドが失敗しました：-1
        /// </returns>
        public int GetCross(Geo2DLine line, ref List<Geo2DPoint> vecCrossPnt)
        {
            // Solves the two line equations from GetEquation by Cramer's rule. A near-zero
            // determinant means parallel lines, which are either collinear, handled with endpoint
            // flags, or disjoint (2). Otherwise the single intersection is checked against both
            // segments with Geo2DPoint.CheckRelation to give 0 for a crossing, 1 for an endpoint
            // touch or 2 when it misses a segment.
            int iRet = 0;
            try
            {
                if (GetValidity() == false || line.GetValidity() == false)
                {
                    return -1;
                }

                vecCrossPnt.Clear();

                Geo2DPoint pnt1 = line.GetStartPoint();
                Geo2DPoint pnt2 = line.GetEndPoint();

                double[] adValueCur = new double[3];
                GetEquation(ref adValueCur);
                double[] adValueGiven = new double[3];
                line.GetEquation(ref adValueGiven);

                // The determinant a1·b2 - a2·b1. Both coefficient pairs are unit normals, so this
                // is the sine of the angle between the lines, and the precision test compares that
                // sine.
                double dValue = adValueCur[0] * adValueGiven[1] - adValueGiven[0] * adValueCur[1];

                Geo2DPoint cpnt = new Geo2DPoint(0, 0);

                if (Math.Abs(dValue) < GetCoordinatePrecision())// 係数行列式がゼロです。
                {
                    // With a zero determinant, the parallel lines coincide only when both 2×2
                    // minors that involve the c terms also vanish.
                    double dTemp1 = adValueCur[0] * adValueGiven[2] - adValueGiven[0] * adValueCur[2];
                    double dTemp2 = adValueCur[1] * adValueGiven[2] - adValueGiven[1] * adValueCur[2];
                    if ((Math.Abs(dTemp1) < GetCoordinatePrecision()) && (Math.Abs(dTemp2) < GetCoordinatePrecision()))
                    {
                        // Bit flags record containment: 0x1 for this start on line, 0x2 for this
                        // end on line, 0x4 for line's start on this and 0x8 for line's end on
                        // this. Codes 0, 1 and 2 count as lying on the segment.
                        int iInFlg = 0;

                        int iRelation = m_startPoint.CheckRelation(line);
                        if (iRelation == 0 || iRelation == 1 || iRelation == 2)
                        {
                            iInFlg |= 0x0001;
                        }

                        iRelation = m_endPoint.CheckRelation(line);
                        if (iRelation == 0 || iRelation == 1 || iRelation == 2)
                        {
                            iInFlg |= 0x0002;
                        }

                        iRelation = pnt1.CheckRelation(this);
                        if (iRelation == 0 || iRelation == 1 || iRelation == 2)
                        {
                            iInFlg |= 0x0004;
                        }

                        iRelation = pnt2.CheckRelation(this);
                        if (iRelation == 0 || iRelation == 1 || iRelation == 2)
                        {
                            iInFlg |= 0x0008;
                        }

                        switch (iInFlg)
                        {
                            // 0x3, 0x7 and 0xB mean this segment lies within line, so the overlap
                            // is this segment; 0xC to 0xF mean line lies within this. The mixed
                            // pairs take one endpoint from each segment and collapse to a single
                            // point when those coincide; for example, 0x5 with equal starts gives
                            // one contact.
                            case 0x3:
                            case 0x7:
                            case 0xB:
                                vecCrossPnt.Add(m_startPoint);
                                vecCrossPnt.Add(m_endPoint);
                                break;
                            case 0x5:
                                if (m_startPoint == pnt1)
                                {
                                    vecCrossPnt.Add(m_startPoint);
                                }
                                else
                                {
                                    vecCrossPnt.Add(m_startPoint);
                                    vecCrossPnt.Add(pnt1);
                                }
                                break;
                            case 0x6:
                                if (m_endPoint == pnt1)
                                {
                                    vecCrossPnt.Add(m_endPoint);
                                }
                                else
                                {
                                    vecCrossPnt.Add(m_endPoint);
                                    vecCrossPnt.Add(pnt1);
                                }
                                break;
                            case 0x9:
                                if (m_startPoint == pnt2)
                                {
                                    vecCrossPnt.Add(m_startPoint);
                                }
                                else
                                {
                                    vecCrossPnt.Add(m_startPoint);
                                    vecCrossPnt.Add(pnt2);
                                }
                                break;
                            case 0xA:
                                if (m_endPoint == pnt2)
                                {
                                    vecCrossPnt.Add(m_endPoint);
                                }
                                else
                                {
                                    vecCrossPnt.Add(m_endPoint);
                                    vecCrossPnt.Add(pnt2);
                                }
                                break;
                            case 0xC:
                            case 0xD:
                            case 0xE:
                            case 0xF:
                                vecCrossPnt.Add(pnt1);
                                vecCrossPnt.Add(pnt2);
                                break;
                        }

                        // Two or more points give 0 and one point gives 1. A flag combination with
                        // no case, such as 0, gives 2.
                        int iCnt = vecCrossPnt.Count;

                        if (iCnt > 1)
                        {
                            SortPoints(ref vecCrossPnt);
                            iRet = 0;
                        }
                        else if (iCnt == 1)
                        {
                            iRet = 1;
                        }
                        else
                        {
                            vecCrossPnt.Clear();
                            iRet = 2;
                        }
                    }
                    else
                    {
                        iRet = 2;   // 平行線
                    }
                }
                else     // 係数行列式が0でない場合、交点が1つ存在します
                {
                    // Cramer's rule for the intersection: x = (b1·c2 - b2·c1) / det and y = (a2·c1
                    // - a1·c2) / det. Example: (0,0)-(2,2) and (0,2)-(2,0) have normalized
                    // coefficients (0.707, -0.707, 0) and (-0.707, -0.707, 1.414); det = -1, which
                    // gives (1,1).
                    double fix1 = -(adValueGiven[1] * adValueCur[2] - adValueCur[1] * adValueGiven[2]) / dValue;
                    double fix2 = -(adValueCur[0] * adValueGiven[2] - adValueGiven[0] * adValueCur[2]) / dValue; //  交差点的坐标值
                    if (Math.Abs(fix1) < GetCoordinatePrecision())
                    {
                        fix1 = 0;
                    }
                    if (Math.Abs(fix2) < GetCoordinatePrecision())
                    {
                        fix2 = 0;
                    }

                    //  対応する範囲内にあるかどうかをチェックする
                    if (fix1 < GetMinCorX() || fix1 > GetMaxCorX() || fix2 < GetMinCorY() || fix2 > GetMaxCorY())
                    {
                        // An intersection beyond the coordinate limits counts as no contact and is
                        // returned before the point is added.
                        return 2;
                    }

                    cpnt.SetX(fix1);
                    cpnt.SetY(fix2);

                    vecCrossPnt.Add(cpnt);

                    int iCheckRelation1 = cpnt.CheckRelation(this);

                    if (iCheckRelation1 == -1)
                    {
                        vecCrossPnt.Clear();
                        return -1;
                    }

                    int iCheckRelation2 = cpnt.CheckRelation(line);
                    if (iCheckRelation2 == -1)
                    {
                        vecCrossPnt.Clear();
                        return -1;
                    }

                    // The point's code against this segment is examined first. With code 0, a code
                    // of 0 on line gives a crossing and 1 or 2 gives an endpoint touch. With 1 or
                    // 2, any on-segment code on line returns 1 at once. Codes 3 and 4 clear the
                    // list and give 2.
                    switch (iCheckRelation1)
                    {
                        case 0://  点と直線の関係、その点は直線の間にある

                            if (iCheckRelation2 == 0)
                            {
                                iRet = 0;
                            }
                            else if (iCheckRelation2 == 1 || iCheckRelation2 == 2)
                            {
                                iRet = 1;
                            }
                            else
                            {
                                vecCrossPnt.Clear();
                                iRet = 2;
                            }
                            break;
                        case 1:
                        case 2:
                            if (iCheckRelation2 == 0 || iCheckRelation2 == 1 || iCheckRelation2 == 2)
                            {
                                return 1;
                            }
                            else
                            {
                                vecCrossPnt.Clear();
                                iRet = 2;
                            }
                            break;
                        case 3:
                        case 4:
                            vecCrossPnt.Clear();
                            iRet = 2;
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                vecCrossPnt.Clear();
                return -1;
            }

            return iRet;
        }

        /// <summary>
        ///     ラインとポリゴン領域との交点
        /// </summary>
        /// <param name="area">多角形領域</param>
        /// <param name="vecCrossPnt">交差点を格納する</param>
        /// <returns>
        ///     メソッドが失敗した場合：-1
        ///     交差する：0
        ///     端点で交差する：1
        ///     交差しない：2
        /// </returns>
        public int GetCross(Geo2DArea area, ref List<Geo2DPoint> vecCrossPnt)
        {
            // Gathers contacts with every polygon edge through the segment form of GetCross. The
            // return code starts at 2, becomes 0 for good once any edge reports a crossing, and
            // otherwise follows the last edge with contact. A contact at a vertex is found by both
            // edges that meet there, so the contacts are passed to SortPoints and duplicates are
            // then removed.
            if (GetValidity() == false || area.GetValidity() == false)
            {
                return -1;
            }

            List<Geo2DPoint> vecTmpPnt = new List<Geo2DPoint>();
            try
            {
                vecCrossPnt.Clear();
                int iRetCode = 2;

                int iRet;

                List<Geo2DPoint> vertexes = new List<Geo2DPoint>();

                vertexes = area.GetVertexes();

                for (int i = 0; i < vertexes.Count; i++)
                {
                    int j = (i + 1) % vertexes.Count;
                    Geo2DLine line = new Geo2DLine(vertexes[i], vertexes[j]);

                    iRet = GetCross(line, ref vecTmpPnt);
                    if (iRet == -1)
                    {
                        return -1;
                    }
                    else if (iRet == 0 || iRet == 1)
                    {
                        for (int l = 0; l < vecTmpPnt.Count; l++)
                        {
                            vecCrossPnt.Add(vecTmpPnt[l]);
                        }

                        // A touch exactly at vertex j that is not one of this segment's endpoints
                        // can be a pass through the vertex. When vertex i and the vertex after j
                        // get different codes from CheckRelation against this line, the touch is
                        // promoted to a crossing (0).
                        if (iRet == 1 && vecTmpPnt[0] == vertexes[j] && vecTmpPnt[0] != m_startPoint && vecTmpPnt[0] != m_endPoint)
                        {
                            int iRelationStrat = vertexes[i].CheckRelation(this);
                            int iRelationEnd = vertexes[(j + 1) % vertexes.Count].CheckRelation(this);

                            if (iRelationStrat != iRelationEnd)
                            {
                                iRet = 0;
                            }

                        }

                        vecTmpPnt.Clear();
                        if (iRetCode != 0)
                        {
                            iRetCode = iRet;
                        }

                    }

                }

                if (vecCrossPnt.Count == 0)
                {
                    iRetCode = 2;
                }
                else
                {
                    SortPoints(ref vecCrossPnt);

                    //  重複点削除
                    List<Geo2DPoint> vecTmpPnt2 = new List<Geo2DPoint>();
                    foreach (Geo2DPoint item in vecCrossPnt)
                    {
                        if (!vecTmpPnt2.Contains(item))
                        {
                            vecTmpPnt2.Add(item);
                        }
                    }

                    // vecCrossPnt is a ref parameter, so this assignment replaces the caller's
                    // list object instead of filling the one passed in. The deduplication relies
                    // on List.Contains, which uses Geo2DPoint.Equals.
                    vecCrossPnt = vecTmpPnt2;

                }

                return iRetCode;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return -1;
            }
        }

        /// <summary>
        ///     ラインと円（楕円）の交差点を検索する
        /// </summary>
        /// <param name="circle">指定された円</param>
        /// <param name="vecCrossPnt">交差点を格納する</param>
        /// <returns>
        ///     メソッドが失敗した場合：-1
        ///     線が円と交差する：0
        ///     接する、または端点で交差する：1
        ///     交差しない：2
        /// </returns>
        public int GetCross(Geo2DCircle circle, ref List<Geo2DPoint> vecCrossPnt)
        {
            // Finds where the line start + t·(dx, dy) meets the circle or ellipse by solving a
            // quadratic in t with roots f ± √h. The roots are snapped to segment endpoints on the
            // curve, put in x-then-y order, and kept only if they lie on both segment and curve.
            // Tangents are resolved separately. Otherwise the result is 0 when a kept point has
            // segment code 0 and curve code 1, 1 for other kept points, and 2 when nothing is
            // kept.
            double dx;                      // 線のX方向成分
            double dy;                      // 線のY方向成分
            double cx;                      // 始点から中心点へのX方向成分
            double cy;                      // 始点から中心点へのY方向成分
            double f;                       // 解の中央値
            double h;                       // 根号内の値
            double dValue;                  // 方程式の判別式
            double length1, length2;        // 始点からの係数値

            double[] cpnt1, cpnt2;

            Geo2DPoint pnt;
            Geo2DPoint startPnt, endPnt;

            int iRelationStart = 0;
            int iRelationEnd = 0;
            int iTotalCrossCnt = 2;
            int iInFlg = 0;

            try
            {
                if (GetValidity() == false || circle.GetValidity() == false)
                {
                    return -1;
                }

                vecCrossPnt.Clear();

                startPnt = GetStartPoint(); //  始点
                endPnt = GetEndPoint();          //  終点

                dx = endPnt.GetX() - startPnt.GetX();
                dy = endPnt.GetY() - startPnt.GetY();
                cx = circle.GetCenterPoint().GetX() - startPnt.GetX();
                cy = circle.GetCenterPoint().GetY() - startPnt.GetY();

                // A zero-length segment has no direction, so the quadratic in t would be
                // undefined.
                if (EqualDouble(dx, 0) == 0 && EqualDouble(dy, 0) == 0)
                {
                    return -1;
                }

                // Types 1 and 2 are solved with GetRadius and every other type with the semi-axes.
                // A size that is not positive is rejected.
                if (circle.GetCircleType() == 1 || circle.GetCircleType() == 2)
                {
                    if (EqualDouble(circle.GetRadius(), 0) <= 0)
                    {
                        return -1;
                    }
                }
                else
                {
                    if (EqualDouble(circle.GetSemimajor(), 0) <= 0 || EqualDouble(circle.GetSemiminor(), 0) <= 0)
                    {
                        return -1;
                    }
                }

                int iCircleType = circle.GetCircleType();
                if (iCircleType == 1 || iCircleType == 2)
                {
                    // For a circle of radius r centred at C, |tD - CS|² = r² gives t²|D|² -
                    // 2t(D·CS) + |CS|² - r² = 0, so f = D·CS / |D|² and h = f² + (r² -
                    // |CS|²)/|D|². dValue is the discriminant divided by |D|², so it has the same
                    // sign. Example: (0,0)-(10,0) with centre (5,0) and r = 3 gives f = 0.5 and h
                    // = 0.09, roots 0.2 and 0.8, and contacts (2,0) and (8,0).
                    double dLineLen2 = dx * dx + dy * dy;           // 線の長さの二乗
                    double dCenterLen2 = cx * cx + cy * cy;         // 始点と中心点の距離の二乗
                    double dDot = dx * cx + dy * cy;                // 線と中心点方向の内積

                    f = dDot / dLineLen2;
                    h = f * f + (circle.GetRadius() * circle.GetRadius() - dCenterLen2) / dLineLen2;
                    dValue = 4 * dDot * dDot / dLineLen2 + 4 * (circle.GetRadius() * circle.GetRadius() - dCenterLen2);
                }
                else
                {//  楕円
                    // For an ellipse, the direction and the centre offset are rotated into the
                    // ellipse's axes, with u along the major axis and v along the minor. The angle
                    // comes from GetMajorAxisBevel through AngleToRadian. Substituting into b²u² +
                    // a²v² = a²b², with a and b the semi-major and semi-minor axes, gives dA·t² -
                    // 2·dB·t + dC = 0. So f = dB/dA and h = f² - dC/dA, and dValue = 4·dA·h has
                    // h's sign because dA is positive.
                    double dTheta = AngleToRadian(circle.GetMajorAxisBevel());
                    double cosTheta = Math.Cos(dTheta);
                    double sinTheta = Math.Sin(dTheta);

                    //  長軸方向・短軸方向の成分に変換
                    double cu = cx * cosTheta + cy * sinTheta;
                    double du = dx * cosTheta + dy * sinTheta;
                    double cv = cy * cosTheta - cx * sinTheta;
                    double dv = dy * cosTheta - dx * sinTheta;

                    double dTmp1 = circle.GetSemiminor() * du;
                    double dTmp2 = circle.GetSemimajor() * dv;
                    double dA = dTmp1 * dTmp1 + dTmp2 * dTmp2;

                    dTmp1 = cu * du;
                    dTmp2 = cv * dv;
                    double dB = circle.GetSemiminor() * circle.GetSemiminor() * dTmp1 + circle.GetSemimajor() * circle.GetSemimajor() * dTmp2;

                    dTmp1 = circle.GetSemiminor() * cu;
                    dTmp2 = circle.GetSemimajor() * cv;
                    double dAxis = circle.GetSemimajor() * circle.GetSemiminor();
                    double dC = dTmp1 * dTmp1 + dTmp2 * dTmp2 - dAxis * dAxis;

                    f = dB / dA;
                    h = f * f - dC / dA;
                    dValue = 4 * dA * h;
                }

                if (Math.Abs(dValue) < GetCoordinatePrecision())    //  線と円が接する
                {
                    // A near-zero discriminant is a tangent. h is made non-negative so the square
                    // root below cannot fail on a tiny negative rounding value.
                    iInFlg = 1;
                    h = Math.Abs(h);
                }
                else if (dValue >= GetCoordinatePrecision())        //  円と交差
                {
                    iInFlg = 2;
                }
                else    // 交差していない
                {
                    return 2;
                }

                length1 = f - Math.Sqrt(h);
                // 2f - length1 equals f + √h, the other root.
                length2 = 2 * f - length1;

                cpnt1 = new double[2];
                cpnt2 = new double[2];
                pnt = new Geo2DPoint(0, 0);

                cpnt1[0] = startPnt.GetX() + length1 * dx;
                cpnt1[1] = startPnt.GetY() + length1 * dy;
                cpnt2[0] = startPnt.GetX() + length2 * dx;
                cpnt2[1] = startPnt.GetY() + length2 * dy;

                double dRet1 = 0;
                double dRet2 = 0;
                // When a segment endpoint gets code 1, 2 or 3 against the curve, the nearer
                // computed root is replaced by that endpoint's exact coordinates, so later
                // equality tests against the endpoint are not spoiled by rounding in the
                // quadratic.
                iRelationEnd = startPnt.CheckRelation(circle);
                if (iRelationEnd == 1 || iRelationEnd == 2 || iRelationEnd == 3)
                {
                    startPnt.GetDistant(new Geo2DPoint(cpnt1[0], cpnt1[1]), ref dRet1);
                    startPnt.GetDistant(new Geo2DPoint(cpnt2[0], cpnt2[1]), ref dRet2);
                    if (dRet1 < dRet2)
                    {
                        cpnt1[0] = startPnt.GetX();
                        cpnt1[1] = startPnt.GetY();
                    }
                    else
                    {
                        cpnt2[0] = startPnt.GetX();
                        cpnt2[1] = startPnt.GetY();
                    }
                }
                iRelationEnd = endPnt.CheckRelation(circle);
                if (iRelationEnd == 1 || iRelationEnd == 2 || iRelationEnd == 3)
                {
                    endPnt.GetDistant(new Geo2DPoint(cpnt1[0], cpnt1[1]), ref dRet1);
                    endPnt.GetDistant(new Geo2DPoint(cpnt2[0], cpnt2[1]), ref dRet2);
                    if (dRet1 < dRet2)
                    {
                        cpnt1[0] = endPnt.GetX();
                        cpnt1[1] = endPnt.GetY();
                    }
                    else
                    {
                        cpnt2[0] = endPnt.GetX();
                        cpnt2[1] = endPnt.GetY();
                    }
                }

                if (iInFlg == 1)   //  接する、線と円は1点のみ交差
                {
                    pnt.SetX(cpnt1[0]);
                    pnt.SetY(cpnt1[1]);

                    iRelationStart = pnt.CheckRelation(this);

                    if (iRelationStart == 0 || iRelationStart == 1 || iRelationStart == 2)
                    {

                        iRelationEnd = pnt.CheckRelation(circle);

                        if (iRelationEnd == 1 || iRelationEnd == 2 || iRelationEnd == 3)
                        {
                            vecCrossPnt.Add(pnt);

                            if (iRelationStart == 1 || iRelationStart == 2)
                            {
                                return 1;
                            }
                            else
                            {
                                // A tangent point inside the segment is checked against the line
                                // from the centre to that point. Only a perpendicular crossing
                                // (CheckDirRelation 20) yields 1; otherwise 0 is returned.
                                Geo2DLine lineTemp = new Geo2DLine(circle.GetCenterPoint(), pnt);

                                if (CheckDirRelation(lineTemp) == 20)
                                {
                                    return 1;
                                }
                                else
                                {
                                    return 0;
                                }
                            }
                        }
                    }
                }
                else if (iInFlg == 2)      //  線は円と交差し、2点を交差させます
                {
                    // The two roots are swapped when needed so that cpnt1 has the smaller x, or
                    // the smaller y when the x values agree within precision.
                    double dDiffX = cpnt2[0] - cpnt1[0];
                    double dDiffY = cpnt2[1] - cpnt1[1];

                    if ((Math.Abs(dDiffX) < GetCoordinatePrecision() && dDiffY < 0) || (dDiffX < 0 && Math.Abs(dDiffX) >= GetCoordinatePrecision()))
                    {
                        double dTmpX = cpnt1[0];
                        double dTmpY = cpnt1[1];

                        cpnt1[0] = cpnt2[0];
                        cpnt1[1] = cpnt2[1];
                        cpnt2[0] = dTmpX;
                        cpnt2[1] = dTmpY;
                    }

                    pnt.SetX(cpnt1[0]);
                    pnt.SetY(cpnt1[1]);

                    iRelationStart = pnt.CheckRelation(this);

                    if (iRelationStart == 0 || iRelationStart == 1 || iRelationStart == 2)
                    {
                        iRelationEnd = pnt.CheckRelation(circle);
                        if (iRelationEnd == 1 || iRelationEnd == 2 || iRelationEnd == 3)
                        {
                            vecCrossPnt.Add(pnt);
                            // A kept point with code 0 on the segment and code 1 on the curve sets
                            // the result to 0. Once the result is 0, the second point does not
                            // raise it back to 1.
                            if (iRelationStart == 0 && iRelationEnd == 1)
                            {
                                iTotalCrossCnt = 0;
                            }
                            else
                            {
                                iTotalCrossCnt = 1;
                            }
                        }

                    }

                    pnt.SetX(cpnt2[0]);
                    pnt.SetY(cpnt2[1]);

                    iRelationStart = pnt.CheckRelation(this);

                    if (iRelationStart == 0 || iRelationStart == 1 || iRelationStart == 2)
                    {
                        iRelationEnd = pnt.CheckRelation(circle);
                        if (iRelationEnd == 1 || iRelationEnd == 2 || iRelationEnd == 3)
                        {
                            vecCrossPnt.Add(pnt);
                            if (iRelationStart == 0 && iRelationEnd == 1)
                            {
                                iTotalCrossCnt = 0;
                            }
                            else if (iTotalCrossCnt != 0)
                            {
                                iTotalCrossCnt = 1;
                            }
                        }
                    }
                }

                return iTotalCrossCnt;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return -1;
            }
        }

        /// <summary>
        ///    2つの線の外接矩形が重なるかどうかを確認してください。
        /// </summary>
        /// <param name="chkLine">線</param>
        /// <returns>
        ///     重なる可能性がある：0
        ///     重ならない：1
        ///     メソッドが失敗した場合：-1
        /// </returns>
        public int PreCheckLine(Geo2DLine chkLine)
        {
            // Bounding-box rejection test: 1 when the boxes of the two segments are separated by
            // more than the coordinate precision, 0 when they overlap or touch. No validity checks
            // are made. Example: (0,0)-(1,1) and (2,2)-(3,3) give maxX1 = 1, which is below minX2
            // minus the precision, so the result is 1.
            try
            {
                double maxX1, minX1;
                double maxY1, minY1;
                double maxX2, minX2;
                double maxY2, minY2;

                Geo2DPoint point_1 = new Geo2DPoint(0, 0);
                Geo2DPoint point_2 = new Geo2DPoint(0, 0);
                point_1 = chkLine.GetStartPoint();
                point_2 = chkLine.GetEndPoint();

                if (m_startPoint.GetX() >= m_endPoint.GetX())
                {
                    maxX1 = m_startPoint.GetX();
                    minX1 = m_endPoint.GetX();
                }
                else
                {
                    maxX1 = m_endPoint.GetX();
                    minX1 = m_startPoint.GetX();
                }
                if (m_startPoint.GetY() >= m_endPoint.GetY())
                {
                    maxY1 = m_startPoint.GetY();
                    minY1 = m_endPoint.GetY();
                }
                else
                {
                    maxY1 = m_endPoint.GetY();
                    minY1 = m_startPoint.GetY();
                }
                if (point_1.GetX() >= point_2.GetX())
                {
                    maxX2 = point_1.GetX();
                    minX2 = point_2.GetX();
                }
                else
                {
                    maxX2 = point_2.GetX();
                    minX2 = point_1.GetX();
                }
                if (point_1.GetY() >= point_2.GetY())
                {
                    maxY2 = point_1.GetY();
                    minY2 = point_2.GetY();
                }
                else
                {
                    maxY2 = point_2.GetY();
                    minY2 = point_1.GetY();
                }
                // When either box has zero width (or zero height, below), the ranges along the
                // other axis are compared through EqualDouble. The boxes count as separated as
                // soon as EqualDouble reports that one range ends before the other starts.
                if (maxX1 == minX1 || maxX2 == minX2)                /* 垂直直线 */
                {
                    if (EqualDouble(maxY1, minY2) == -1 || EqualDouble(maxY2, minY1) == -1)
                    {
                        return 1;
                    }
                }
                if (maxY1 == minY1 || maxY2 == minY2)                /* 水平直线 */
                {
                    if (EqualDouble(maxX1, minX2) == -1 || EqualDouble(maxX2, minX1) == -1)
                    {
                        return 1;
                    }
                }
                // In the general case the precision margin lets boxes that touch within tolerance
                // count as overlapping.
                if (maxX1 < minX2 - GetCoordinatePrecision() || maxY1 < minY2 - GetCoordinatePrecision())
                {
                    return 1;
                }
                if (maxX2 < minX1 - GetCoordinatePrecision() || maxY2 < minY1 - GetCoordinatePrecision())
                {
                    return 1;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return -1;
            }

            return 0;

        }

        /// <summary>
        ///     チェックラインと現在のラインは同じラインにあるかどうかにかかわらず
        /// </summary>
        /// <param name="chkLine">チェックライン</param>
        /// <returns>
        ///     メソッドが失敗した場合：-1
        ///     チェックラインと現在のラインは同じ直線上：0
        ///     同じ直線上でない：1
        /// </returns>
        public int CheckOnOneLine(Geo2DLine chkLine)
        {
            try
            {
                Geo2DPoint point_1 = new Geo2DPoint(0, 0);
                Geo2DPoint point_2 = new Geo2DPoint(0, 0);
                point_1 = chkLine.GetStartPoint();
                point_2 = chkLine.GetEndPoint();

                // chkLine is reported as collinear (0) only when both of its endpoints get a code
                // from 0 to 4 against this line; any other code gives 1.
                int relation1 = point_1.CheckRelation(this);
                int relation2 = point_2.CheckRelation(this);

                if (relation1 == 0 || relation1 == 1 || relation1 == 2 || relation1 == 3 || relation1 == 4)
                {
                    if (relation2 == 0 || relation2 == 1 || relation2 == 2 || relation2 == 3 || relation2 == 4)
                    {
                        return 0;
                    }
                }

                return 1;

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return -1;
            }
        }

        /// <summary>
        ///     現在の線とチェックラインが交差しているかどうかを確認してください
        /// </summary>
        /// <param name="chkLine">交差についてチェックが必要な線</param>
        /// <returns>
        ///     メソッドが失敗した場合：-1
        ///     チェックラインと現在のライン交差点：0
        ///     端点が相手の線上にある：1
        ///     交差しない：2
        /// </returns>
        public int CheckCross(Geo2DLine chkLine)
        {
            // Straddle test: each segment's endpoints must fall on opposite sides of the other
            // segment's line, which shows as a negative product of their GetVerticalDistant
            // values. A zero product, where some endpoint has zero distance, gives 1. Example:
            // (0,0)-(2,2) and (0,2)-(2,0) each straddle the other, so both products are negative
            // and the result is 0.
            try
            {
                double length1 = 0;
                double length2 = 0;
                double length3 = 0;
                double length4 = 0;
                Geo2DPoint point_1 = new Geo2DPoint(0, 0);
                Geo2DPoint point_2 = new Geo2DPoint(0, 0);
                point_1 = chkLine.GetStartPoint();
                point_2 = chkLine.GetEndPoint();

                point_1.GetVerticalDistant(this, ref length3);
                point_2.GetVerticalDistant(this, ref length4);

                m_startPoint.GetVerticalDistant(chkLine, ref length1);
                m_endPoint.GetVerticalDistant(chkLine, ref length2);

                // An exact zero is replaced by GetDistant's value for that point. Only a point
                // that also gets zero there makes the product test report a touch.
                if (length1 == 0)
                {
                    m_startPoint.GetDistant(chkLine, ref length1);
                }
                if (length2 == 0)
                {
                    m_endPoint.GetDistant(chkLine, ref length2);
                }
                if (length3 == 0)
                {
                    point_1.GetDistant(this, ref length3);
                }
                if (length4 == 0)
                {
                    point_2.GetDistant(this, ref length4);
                }

                if (length1 * length2 * length3 * length4 == 0)
                {
                    return 1;
                }
                else if (length1 * length2 < 0 && length3 * length4 < 0)
                {
                    return 0;
                }
                else
                {
                    return 2;
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return -1;
            }

        }

        /// <summary>
        ///     線を座標値の最大範囲まで延長します
        /// </summary>
        /// <returns>
        ///     メソッドが失敗した場合：-1
        ///     正常な操作：0
        /// </returns>
        public int ExtendToMax()
        {
            // Stretches the line in place until both endpoints lie on the coordinate limits from
            // Geo2DBase. Vertical and horizontal lines only have the varying coordinate replaced.
            // Other lines are intersected with the four limit edges using the normalized equation,
            // and exactly two distinct boundary points must be found.
            try
            {
                if (GetValidity() == false)
                {
                    return -1;
                }

                double dLength = 0;
                GetLength(ref dLength);
                if (dLength <= GetCoordinatePrecision())
                {
                    return -1;
                }

                double[] ardCln = new double[3];
                GetEquation(ref ardCln);

                // A near-zero b coefficient means the x values do not change. Only Y is set to the
                // limits, in the order given by Geo2DPoint's < ordering of the endpoints.
                if (EqualDouble(ardCln[1], 0) == 0)  //  垂直線
                {
                    if (m_startPoint < m_endPoint)
                    {
                        m_startPoint.SetY(GetMinCorY());
                        m_endPoint.SetY(GetMaxCorY());
                    }
                    else
                    {
                        m_startPoint.SetY(GetMaxCorY());
                        m_endPoint.SetY(GetMinCorY());
                    }
                    return 0;
                }
                if (EqualDouble(ardCln[0], 0) == 0)  //  水平線
                {
                    if (m_startPoint < m_endPoint)
                    {
                        m_startPoint.SetX(GetMinCorX());
                        m_endPoint.SetX(GetMaxCorX());
                    }
                    else
                    {
                        m_startPoint.SetX(GetMaxCorX());
                        m_endPoint.SetX(GetMinCorX());
                    }
                    return 0;
                }


                double y1, y2, x1, x2;
                List<Geo2DPoint> vecCrossPnt = new List<Geo2DPoint>();

                vecCrossPnt.Clear();

                //  Y座標が最小値のときのX座標が範囲内かを確認する
                x1 = (ardCln[1] * GetMinCorY() + ardCln[2]) / (-ardCln[0]);

                if (EqualDouble(x1, GetMinCorX()) >= 0 && EqualDouble(x1, GetMaxCorX()) <= 0)
                {
                    vecCrossPnt.Add(new Geo2DPoint(x1, GetMinCorY()));
                }

                //  X座標が最大値のときのY座標が範囲内かを確認する
                y1 = (ardCln[0] * GetMaxCorX() + ardCln[2]) / (-ardCln[1]);

                if (EqualDouble(y1, GetMinCorY()) >= 0 && EqualDouble(y1, GetMaxCorY()) <= 0)
                {
                    Geo2DPoint pnt = new Geo2DPoint(GetMaxCorX(), y1);
                    if (!vecCrossPnt.Contains(pnt))
                    {
                        vecCrossPnt.Add(pnt);
                    }
                }

                //  Y座標が最大値のときのX座標が範囲内かを確認する
                if (vecCrossPnt.Count < 2)
                {
                    x2 = (ardCln[1] * GetMaxCorY() + ardCln[2]) / (-ardCln[0]);
                    if (EqualDouble(x2, GetMinCorX()) >= 0 && EqualDouble(x2, GetMaxCorX()) <= 0)
                    {
                        Geo2DPoint pnt = new Geo2DPoint(x2, GetMaxCorY());
                        if (!vecCrossPnt.Contains(pnt))
                        {
                            vecCrossPnt.Add(pnt);
                        }
                    }
                }

                //  X座標が最小値のときのY座標が範囲内かを確認する
                if (vecCrossPnt.Count < 2)
                {
                    y2 = (ardCln[0] * GetMinCorX() + ardCln[2]) / (-ardCln[1]);

                    if (EqualDouble(y2, GetMinCorY()) >= 0 && EqualDouble(y2, GetMaxCorY()) <= 0)
                    {
                        Geo2DPoint pnt = new Geo2DPoint(GetMinCorX(), y2);
                        if (!vecCrossPnt.Contains(pnt))
                        {
                            vecCrossPnt.Add(pnt);
                        }
                    }
                }
                //  座標範囲との交点が2つでない場合はエラー
                if (vecCrossPnt.Count != 2)
                {
                    // Any other count, such as a line that misses the range entirely, leaves the
                    // line unchanged and returns -1.
                    return -1;
                }

                SortPoints(ref vecCrossPnt);

                //  始点および終点の向きに合わせて、線を各交点に変更します
                if (EqualDouble(m_startPoint.GetX(), m_endPoint.GetX()) < 0)
                {
                    // The endpoint with the smaller x takes the first boundary point, so the
                    // stretched line keeps its original direction when the list runs from low to
                    // high x.
                    m_startPoint = vecCrossPnt[0];
                    m_endPoint = vecCrossPnt[1];
                }
                else
                {
                    m_startPoint = vecCrossPnt[1];
                    m_endPoint = vecCrossPnt[0];
                }
                return 0;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return -1;
            }
        }

        /// <summary>
        /// Range check used by Extend: -1 when either endpoint fails Geo2DPoint's coordinate range
        /// check.
        /// </summary>
        private int CheckCorRange()
        {
            if (m_startPoint.CheckCorRange() == -1)
            {
                return -1;
            }
            if (m_endPoint.CheckCorRange() == -1)
            {
                return -1;
            }
            return 0;
        }

        private int SortPoints(ref List<Geo2DPoint> points)
        {
            foreach (Geo2DPoint item in points)
            {

            }
            return 0;
        }

    }
}
