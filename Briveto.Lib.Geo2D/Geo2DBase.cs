using System;
using System.Collections.Generic;

namespace Briveto.Lib.Geo2D
{
    /// <summary>
    /// Base class of classes Geo2DPoint, Geo2DLine,Geo2DCircle,Geo2DArc,Geo2DPoint,Geo2DEllipse,
    ///  Geo2DArea and Geo2DCompArea
    /// </summary>
    public class Geo2DBase
    {
        /// <summary>Euclidean circumference rate</summary>
        public const double PI = 3.1415926535897932384626433832795;

        /// <summary>constant : √3/2</summary>
        public const double M_SQRT3_2 = 0.866025403784438;

        /// <summary>unit round</summary>
        public const int TYPE_CIRCLE = 1;

        /// <summary>unit of circular arc</summary>
        public const int TYPE_CIRCLE_ARC = 2;

        /// <summary>group round</summary>
        public const int TYPE_ELLIPSE = 3;

        /// <summary>group of arc</summary>
        public const int TYPE_ELLIPSE_ARC = 4;

        /// <summary>minimum value of scale</summary>
        public const double SCALE_MIN = 0.001;

        /// <summary>maximum value of scale</summary>
        public const double SCALE_MAX = 999.999;

        /// <summary>normal return value</summary>
        public const int NORMAL_GEO2D = 0;

        /// <summary>abnormal return value</summary>
        public const int ERR_GEO2D = -1;

        /// <summary>The point where the point is on the line (however area precis)</summary>
        public const int POINT_ON_LINE = 0;

        /// <summary>Point is on the starting point of the line</summary>
        public const int POINT_ON_LINE_START = 1;

        /// <summary>The point is on the end point of the line</summary>
        public const int POINT_ON_LINE_END = 2;

        /// <summary>Line on the point where the line is outside the starting point</summary>
        public const int POINT_ON_LINE_EXTEND_START = 3;

        /// <summary>Point of the end point where the line is outside the line</summary>
        public const int POINT_ON_LINE_EXTEND_END = 4;

        /// <summary>Away to the left of the line</summary>
        public const int AWAY_LEFT = 5;

        /// <summary>Away to the right of the line</summary>
        public const int AWAY_RIGHT = 6;

        /// <summary>Points away from line</summary>
        public const int AWAY = 7;

        /// <summary>Point in point</summary>
        public const int POINT_IN_AREA = 0;

        /// <summary>The point is on the boundary of the outside region</summary>
        public const int POINT_ON_AREA_SIDE = 1;

        /// <summary>Points on the vertices of the area</summary>
        public const int POINT_ON_AREA_VERTEX = 2;

        /// <summary>Protruding point is on the line</summary>
        public const int PROJECT_ON_LINE = 0;

        /// <summary>Point protrusion point is on the extended line</summary>
        public const int PROJECT_ON_LINE_EXTEND = 1;

        /// <summary>Cross</summary>
        public const int CROSS = 0;

        /// <summary>Join end in cross and end</summary>
        public const int CROSS_AND_JOIN = 1;

        /// <summary>No cross</summary>
        public const int NOT_CROSS = 2;

        /// <summary>not crossed : one line length is 0</summary>
        public const int ERR_LINELEN_ZERO = -2;

        /// <summary>Not cross with other than orthogonality</summary>
        public const int OTHER = 30;

        /// <summary>Line 1 is in Line 2</summary>
        public const int LINE1_IN_LINE2 = 10;

        /// <summary>Line 2 is in Line 1</summary>
        public const int LINE2_IN_LINE1 = 11;

        /// <summary>Line 1 and line 2 are the same shape</summary>
        public const int SAMESHAPE = 12;

        /// <summary>Line 1 and line 2 partially overlap</summary>
        public const int PARTOVERLAP = 13;

        /// <summary>The end point of the line 1 meets the starting point of the line 2</summary>
        public const int LINE1END_JOIN_LINE2START = 20;

        /// <summary>Line 1 end point matches line 2 end point</summary>
        public const int LINE1END_JOIN_LINE2END = 21;

        /// <summary>The starting point of the line 1 is in accordance with the starting point of the line 2</summary>
        public const int LINE1START_JOIN_LINE2START = 22;

        /// <summary>The starting point of the line 1 is matched with the end point of the second line</summary>
        public const int LINE1START_JOIN_LINE2END = 23;

        /// <summary>The starting point of the second line is above the first line</summary>
        public const int LINE2START_ON_LINE1 = 24;

        /// <summary>The end point of the second line is above one line</summary>
        public const int LINE2END_ON_LINE1 = 25;

        /// <summary>The starting point of the line 1 is above line 2</summary>
        public const int LINE1START_ON_LINE2 = 26;

        /// <summary>The end point of the first line is above second</summary>
        public const int LINE1END_ON_LINE2 = 27;

        /// <summary>Parallel and same direction</summary>
        public const int PARALLEL_SAM_DIR = 10;

        /// <summary>Parallel and opposite</summary>
        public const int PARALLEL_OPP_DIR = 11;

        /// <summary>On the same line, in the same direction</summary>
        public const int ONSAMELINE_SAM_DIR = 12;

        /// <summary>On the same line, opposite direction</summary>
        public const int ONSAMELINE_OPP_DIR = 13;

        /// <summary>Vertically crossing</summary>
        public const int VERTICAL_CROSS = 20;

        /// <summary>Vertical, no crossing</summary>
        public const int VERTICAL_NOCROSS = 21;

        /// <summary>Cut line by line</summary>
        public const int CUT = 0;

        /// <summary>Is not cut line by line</summary>
        public const int NOT_CUT = 1;

        /// <summary>Area is the line required to clip the inner part</summary>
        public const int CLIP = 0;

        /// <summary>The line is not clipped</summary>
        public const int NOT_CLIP = 1;

        /// <summary>Area one is in region 2</summary>
        public const int AREA1_IN_AREA2 = 1;

        /// <summary>Area 2 is in area 1</summary>
        public const int AREA2_IN_AREA1 = 2;

        /// <summary>Area one is contained in two states</summary>
        public const int AREA1_INTOUCH_AREA2 = 3;

        /// <summary>Region 2 is contained in the region 1</summary>
        public const int AREA2_INTOUCH_AREA1 = 4;

        /// <summary>External common tangent, internal common tangent</summary>
        public const int OUTTOUCH = 6;

        /// <summary>Left rotation</summary>
        public const int ANTICLOCKWISE = 0;

        /// <summary>Right Rotation</summary>
        public const int CLOCKWISE = 1;

        /// <summary>The area is a hole</summary>
        public const int HOLE = 2;

        /// <summary>The circle is in the area</summary>
        public const int CIRCLE_IN_AREA = 1;

        /// <summary>The area is in the circle</summary>
        public const int AREA_IN_CIRCLE = 2;

        /// <summary>When the circle is in contact with the region within the region</summary>
        public const int CIRCLE_INTOUCH_AREA = 3;

        /// <summary>When the interior of a region is in contact with the circle</summary>
        public const int AREA_INTOUCH_CIRCLE = 4;

        /// <summary>Points are inside the arc of the circle</summary>
        public const int POINT_IN_ARC = 0;

        /// <summary>Above the arc of the point circle</summary>
        public const int POINT_ON_ARC = 1;

        /// <summary>Circular point on arc start point</summary>
        public const int POINT_ON_ARC_START = 2;

        /// <summary>Points on the arc of the circle are on the end point of the arc</summary>
        public const int POINT_ON_ARC_END = 3;

        /// <summary>Point circumvolution is outside the arc of the circle</summary>
        public const int POINT_ON_ARC_EXTEND = 4;

        /// <summary>Twist of curve</summary>
        public const int TWIST = 1;

        /// <summary>
        /// coordinate precision
        /// </summary>
        static double m_dCoordinatePrecision = 0.001;

        /// <summary>
        /// angle precision
        /// </summary>
        static double m_dAnglePrecision = 0.001;

        /// <summary>
        /// minimum X coordinate
        /// </summary>
        static double m_dMinCorX = -1000000.0;

        /// <summary>
        /// minimum Y coordinate
        /// </summary>
        static double m_dMinCorY = -1000000.0;

        /// <summary>
        /// maximum X coordinate
        /// </summary>
        static double m_dMaxCorX = 1000000.0;

        /// <summary>
        /// maximum Y coordinate
        /// </summary>
        static double m_dMaxCorY = 1000000.0;

        /// <summary>
        /// minimum angle
        /// </summary>
        static double m_dMinAng = 0;

        /// <summary>
        /// maximum angle
        /// </summary>
        static double m_dMaxAng = 360;

        /// <summary>
        /// element name(drawing attributes)
        /// </summary>		
        static string m_sElemName = "";

        /// <summary>
        /// Get coordinate precision
        /// </summary>
        /// <returns>coordinate precision</returns>
        public static double GetCoordinatePrecision()
        {
            return m_dCoordinatePrecision;
        }

        /// <summary>
        /// Set coordinate precision
        /// </summary>
        /// <param name="dPrecisionC">coordinate precision</param>
        private void SetCoordinatePrecision(double dPrecisionC)
        {
            m_dCoordinatePrecision = dPrecisionC;
        }

        /// <summary>
        /// Get angle precision
        /// </summary>
        /// <returns>angle precision</returns>
        public static double GetAnglePrecision()
        {
            return m_dAnglePrecision;
        }

        /// <summary>
        /// Set angle precision
        /// </summary>
        /// <param name="dPrecisionA">angle precision</param>
        public void SetAnglePrecision(double dPrecisionA)
        {
            // The precision fields are static, so setting them through any instance changes the
            // tolerance for every geometry object in the process.
            m_dAnglePrecision = dPrecisionA;
        }

        /// <summary>
        /// Get radian precision
        /// </summary>
        /// <returns>radian precision</returns>
        public double GetRadianPrecision()
        {
            // Converts the degree tolerance to radians so radian tests use the same tolerance as
            // degree tests; 0.001 degrees is about 1.745e-5 rad.
            return (m_dAnglePrecision * Geo2DBase.PI / 180.0);
        }

        /// <summary>
        /// Get minimum X coordinate
        /// </summary>
        /// <returns>minimum X coordinate</returns>
        public double GetMinCorX()
        {
            return m_dMinCorX;
        }

        /// <summary>
        /// Get minimum Y coordinate
        /// </summary>
        /// <returns>minimum Y  coordinate</returns>
        public double GetMinCorY()
        {
            return m_dMinCorY;
        }

        /// <summary>
        /// Get maximum X coordinate
        /// </summary>
        /// <returns>maximum X  coordinate</returns>
        public double GetMaxCorX()
        {
            return m_dMaxCorX;
        }

        /// <summary>
        /// Get maximum Y coordinate
        /// </summary>
        /// <returns>maximum Y  coordinate</returns>
        public static double GetMaxCorY()
        {
            return m_dMaxCorY;
        }

        /// <summary>
        /// Get name of element
        /// </summary>
        /// <returns>name of element</returns>
        public string GetElemName()
        {
            return m_sElemName;
        }

        /// <summary>
        /// Set minimum X coordinate
        /// </summary>
        /// <param name="dMinX">minimum X coordinate</param>
        public void SetMinCorX(double dMinX)
        {
            // The coordinate and angle limits are static and shared by all instances; setting one
            // limit does not check it against its opposite limit.
            m_dMinCorX = dMinX;
        }

        /// <summary>
        /// Set minimum Y coordinate
        /// </summary>
        /// <param name="dMinY">minimum Y coordinate</param>
        public void SetMinCorY(double dMinY)
        {
            m_dMinCorY = dMinY;
        }

        /// <summary>
        /// Set maximum x coordinate
        /// </summary>
        /// <param name="dMaxX">maximum x coordinate</param>
        public void SetMaxCorX(double dMaxX)
        {
            m_dMaxCorX = dMaxX;
        }

        /// <summary>
        /// Set maximum y coordinate
        /// </summary>
        /// <param name="dMaxY">maximum y coordinate</param>
        public void SetMaxCorY(double dMaxY)
        {
            m_dMaxCorY = dMaxY;
        }

        /// <summary>
        /// Get minimum angle
        /// </summary>
        /// <returns>minimum angle</returns>
        public double GetMinAng()
        {
            return m_dMinAng;
        }

        /// <summary>
        /// Get maximum angle
        /// </summary>
        /// <returns>maximum angle</returns>
        public double GetMaxAng()
        {
            return m_dMaxAng;
        }

        /// <summary>
        /// Set minimum angle
        /// </summary>
        /// <param name="dMinA">minimum angle</param>
        public void SetMinAng(double dMinA)
        {
            m_dMinAng = dMinA;
        }

        /// <summary>
        /// Set maximum angle
        /// </summary>
        /// <param name="dMaxA">maximum angle</param>
        public void SetMaxAng(double dMaxA)
        {
            m_dMaxAng = dMaxA;
        }

        /// <summary>
        /// Set name of element
        /// </summary>
        /// <param name="name">name of element</param>
        public void SetElemName(string name)
        {
            // The element name is also static and shared, not stored per object.
            m_sElemName = name;
        }

        /// <summary>
        /// Convert angle into radian 
        /// </summary>
        /// <param name="dAngle">angle</param>
        /// <returns>radian</returns>
        public double AngleToRadian(double dAngle)
        {
            // Degrees times π/180: 180 gives π and 90 gives about 1.5708.
            return dAngle * PI / 180.0;
        }

        /// <summary>
        /// Convert radian into angle
        /// </summary>
        /// <param name="dRadian">radian</param>
        /// <returns>angle</returns>
        public double RadianToAngle(double dRadian)
        {
            // Radians times 180/π: π gives 180.
            return dRadian * 180.0 / PI;
        }

        /// <summary>
        /// check equal with floating-point value
        /// </summary>
        /// <param name="d1">floating-point value 1</param>
        /// <param name="d2"> floating-point value 2</param>
        /// <returns> -1 : d1 &lt; d2
        ///			  0 : d1 = d2
        ///			  1 : d1 &gt; d2</returns>
        public static int EqualDouble(double d1, double d2)
        {
            // Uses the shared coordinate precision, so every caller's tolerance changes when that
            // static value changes.
            return EqualDouble(d1, d2, GetCoordinatePrecision());
        }

        /// <summary>
        /// check equal with floating-point value
        /// </summary>
        /// <param name="d1">floating-point value 1</param>
        /// <param name="d2">floating-point value 2</param>
        /// <param name="dPrec">precision</param>
        /// <returns>-1 : d1 &lt; d2
        ///		     0 : d1 = d2
        ///			 1 : d1 &gt; d2</returns>
        public static int EqualDouble(double d1, double d2, double dPrec)
        {
            // Differences within ±dPrec count as equal, so this is not transitive: with dPrec
            // 0.001, 0 ≈ 0.0008 and 0.0008 ≈ 0.0016, but 0 < 0.0016. Any comparison against NaN
            // returns 0 (equal).
            if (d1 - d2 < -dPrec)
            {
                return -1;
            }

            if (d1 - d2 > dPrec)
            {
                return 1;
            }

            return 0;
        }

        /// <summary>
        /// normalize angle（0°- 360°）
        /// </summary>
        /// <param name="dAngle">angle</param>
        /// <returns>angle after the normalize</returns>
        public double NormalAngle(double dAngle)
        {
            // Values between -precision and 0 are treated as zero and returned unchanged, so a
            // result may be slightly negative; the same tolerance near 360 lets angles just under
            // 360 wrap toward 0. Results lie in [-precision, 360 - precision].
            if (dAngle < -GetAnglePrecision() || dAngle > 360.0 - GetAnglePrecision())
            {
                // IEEERemainder gives [-180, 180]; a result below -precision is shifted up by 360.
                // Example: -30 gives 330, -200 gives 160, 540 gives 180, 361 gives 1, and
                // 359.9995 gives about -0.0005.
                dAngle = System.Math.IEEERemainder(dAngle, 360.0);
                if (dAngle < -GetAnglePrecision())
                {
                    dAngle += 360.0;
                }
            }

            return dAngle;
        }

        /// <summary>
        /// normalize radian（0 - 2π）
        /// </summary>
        /// <param name="dRadian">radian</param>
        /// <returns>radian after the normalize</returns>
        public double NormalRadian(double dRadian)
        {
            // The tolerance is the angle precision converted to radians: 0.001 degrees is about
            // 1.745e-5 rad.
            if (dRadian < -GetRadianPrecision() || dRadian > 2.0 * PI - GetRadianPrecision())
            {
                // Radian version of the same rule. Example: -4.0 gives 2.283, 7.0 gives 0.717,
                // and 3π gives π.
                dRadian = System.Math.IEEERemainder(dRadian, 2.0 * PI);
                if (dRadian < -GetRadianPrecision())
                {
                    dRadian += 2.0 * PI;
                }
            }

            return dRadian;
        }
        // minimun of the 2 variables
        // val1 : variavle1
        //val2 : variable2
        public double min(double val1, double val2)
        {
            double ret = val1;
            // When the values are equal, val1 is returned. Because NaN fails every comparison, a
            // NaN in val1 is returned, while a NaN in val2 is ignored.
            if (val1 > val2)
            {
                ret = val2;
            }
            return ret;
        }

        //maximum of the two variables
        //val1 : variavle1
        //val2 : variable2
        public double max(double val1, double val2)
        {
            double ret = val1;
            // Mirrors min: ties and a NaN val2 keep val1.
            if (val1 < val2)
            {
                ret = val2;
            }
            return ret;
        }

        //get minimum element
        // val : list of values
        public double min_element(List<double> val)
        {
            // An empty list yields 0.0 rather than throwing, so callers cannot tell an empty list
            // from a true minimum of zero.
            double ret = val.Count > 0 ? val[0] : 0.0;

            foreach (double vale in val)
            {
                // A strict comparison keeps the first of equal values; NaN elements never replace
                // the running minimum unless the list starts with one.
                if (ret > vale)
                {
                    ret = vale;
                }
            }

            return ret;
        }

        //get minimum element
        // val : list of points
        public Geo2DPoint min_element(List<Geo2DPoint> val)
        {
            Geo2DPoint ret = val.Count > 0 ? val[0] : new Geo2DPoint(0.0, 0.0);

            // The seed point is the first element, and an empty list returns (0,0); ordering
            // comes from Geo2DPoint's > operator.
            foreach (Geo2DPoint vale in val)
            {
                if (ret > vale)
                {
                    ret = vale;
                }
            }

            return ret;
        }

        //Divide
        //p1 : 首端の座標
        //p2 : 終端の座標
        //t1 : 分割点の座標
        //d : 分割された二つの間の長さ
        public double NAIBUN(double p1, double p2, double t1, double d)
        {
            // Interpolates between p1 and p2, where t1 is the distance from p1 along a total
            // length d. Example: p1 = 10, p2 = 20, t1 = 3, d = 10 gives (7*10 + 3*20)/10 = 13. A d
            // of zero divides by zero and gives NaN or infinity, never an exception.
            return (((d - t1) * p1 + t1 * p2) / d);
        }
    } // end of Geo2DBase
}
