/*
 * Planar geometry helpers work on double arrays: points are [x, y] and segments are [x1, y1, x2,
 * y2], and most methods report status as ints (0 for a hit or success, -1 or 1 otherwise). The
 * shared tolerance Sgosa starts at 0 and is set through MfSetGosa. The on-segment, same-point and
 * box tests all read it, so it must be set before those calls. Hatching rotates a polygon into a
 * frame aligned with a direction line. It clips generated lines against the polygon through
 * MfCutLineByArea2, which is built on MfLineCrossOn, MfPointSort and the winding test
 * MfCheckAreaIn, and then rotates the results back. Many results are truncated to whole numbers
 * along the way. Two string helpers split text on unescaped backslash or pipe separators, where a
 * doubled separator escapes it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Briveto.Madori.DB
{
    /// <summary>
    /// Holds tolerances and scratch tables as instance or static fields, so every method that reads
    /// Sgosa depends on the state of the instance it is called on.
    /// </summary>
    public class BaseMath
    {
        /// <summary>
        /// Width and height divisors for the mode 4 pattern in MfHatchByArea: the pattern is scaled
        /// by the larger of area-width/720 and area-height/360, so it covers the rotated area in
        /// both directions.
        /// </summary>
        public double[] tokosz = new double[] { 720.0, 360.0 };
        /// <summary>
        /// Angular tolerance in radians that MfNormAngle, MfSameAngle and the angle snapping use.
        /// </summary>
        public static double ARC_GOSA = 0.01;
        public static double PI = 3.14159265359;
        /// <summary>
        /// Row capacity of the crossing-point buffers in MfCutLineByArea2; crossings beyond this
        /// many are not collected.
        /// </summary>
        public static int AREA_MAX = 1024;
        public static int ALOCCNT = 32;
        /// <summary>
        /// Number of pattern rows that the mode 4 hatch loop walks through.
        /// </summary>
        public static int TOKOCNT = 16;
        public toko_st aaa = new toko_st();
        /// <summary>
        /// Distance tolerance shared by MfOnLine2, MfSamePoint, MfSamePoint2, MfBoxIn and
        /// MfOnLine3; it is 0 until MfSetGosa or MfVerticalLenX assigns it.
        /// </summary>
        public double Sgosa;
        /// <summary>
        /// Table of 15 rows, each holding 17 coordinate pairs; in most rows the trailing pairs are
        /// (-1, -1).
        /// </summary>
        public double[,,] tokolinea = new double[15, 17, 2]{
    {
      {
        236.0,
        0.0
      },
      {
        144.0,
        19.0
      },
      {
        85.0,
        55.0
      },
      {
        55.0,
        87.0
      },
      {
        21.0,
        134.0
      },
      {
        0.0,
        190.0
      },
      {
        13.0,
        221.0
      },
      {
        33.0,
        247.0
      },
      {
        73.0,
        262.0
      },
      {
        105.0,
        266.0
      },
      {
        141.0,
        282.0
      },
      {
        181.0,
        307.0
      },
      {
        227.0,
        325.0
      },
      {
        279.0,
        341.0
      },
      {
        297.0,
        360.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      }
    },
    {
      {
        347.0,
        0.0
      },
      {
        258.0,
        28.0
      },
      {
        179.0,
        39.0
      },
      {
        157.0,
        47.0
      },
      {
        103.0,
        80.0
      },
      {
        52.0,
        130.0
      },
      {
        31.0,
        180.0
      },
      {
        30.0,
        198.0
      },
      {
        44.0,
        219.0
      },
      {
        83.0,
        235.0
      },
      {
        122.0,
        237.0
      },
      {
        186.0,
        260.0
      },
      {
        228.0,
        294.0
      },
      {
        290.0,
        310.0
      },
      {
        338.0,
        342.0
      },
      {
        394.0,
        360.0
      },
      {
        -1.0,
        -1.0
      }
    },
    {
      {
        110.0,
        0.0
      },
      {
        63.0,
        27.0
      },
      {
        23.0,
        77.0
      },
      {
        0.0,
        113.0
      },
      {
        0.0,
        142.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      }
    },
    {
      {
        0.0,
        249.0
      },
      {
        26.0,
        287.0
      },
      {
        57.0,
        303.0
      },
      {
        103.0,
        309.0
      },
      {
        148.0,
        333.0
      },
      {
        204.0,
        351.0
      },
      {
        214.0,
        36.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      }
    },
    {
      {
        51.0,
        0.0
      },
      {
        15.0,
        28.0
      },
      {
        0.0,
        74.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      }
    },
    {
      {
        0.0,
        301.0
      },
      {
        35.0,
        334.0
      },
      {
        82.0,
        345.0
      },
      {
        102.0,
        35.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      }
    },
    {
      {
        0.0,
        343.0
      },
      {
        22.0,
        36.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      }
    },
    {
      {
        422.0,
        0.0
      },
      {
        291.0,
        60.0
      },
      {
        186.0,
        77.0
      },
      {
        122.0,
        111.0
      },
      {
        84.0,
        143.0
      },
      {
        66.0,
        181.0
      },
      {
        82.0,
        204.0
      },
      {
        144.0,
        208.0
      },
      {
        224.0,
        243.0
      },
      {
        279.0,
        278.0
      },
      {
        378.0,
        306.0
      },
      {
        465.0,
        36.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      }
    },
    {
      {
        483.0,
        0.0
      },
      {
        367.0,
        66.0
      },
      {
        306.0,
        90.0
      },
      {
        213.0,
        107.0
      },
      {
        148.0,
        132.0
      },
      {
        124.0,
        161.0
      },
      {
        130.0,
        177.0
      },
      {
        163.0,
        189.0
      },
      {
        238.0,
        196.0
      },
      {
        295.0,
        235.0
      },
      {
        361.0,
        260.0
      },
      {
        436.0,
        283.0
      },
      {
        478.0,
        331.0
      },
      {
        561.0,
        36.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      }
    },
    {
      {
        533.0,
        0.0
      },
      {
        416.0,
        87.0
      },
      {
        338.0,
        121.0
      },
      {
        258.0,
        136.0
      },
      {
        216.0,
        153.0
      },
      {
        225.0,
        172.0
      },
      {
        279.0,
        172.0
      },
      {
        357.0,
        220.0
      },
      {
        426.0,
        232.0
      },
      {
        489.0,
        275.0
      },
      {
        549.0,
        310.0
      },
      {
        601.0,
        320.0
      },
      {
        638.0,
        36.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      }
    },
    {
      {
        585.0,
        0.0
      },
      {
        510.0,
        74.0
      },
      {
        450.0,
        108.0
      },
      {
        399.0,
        133.0
      },
      {
        351.0,
        155.0
      },
      {
        349.0,
        171.0
      },
      {
        359.0,
        192.0
      },
      {
        394.0,
        202.0
      },
      {
        450.0,
        201.0
      },
      {
        512.0,
        235.0
      },
      {
        568.0,
        280.0
      },
      {
        616.0,
        288.0
      },
      {
        648.0,
        307.0
      },
      {
        691.0,
        36.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      }
    },
    {
      {
        648.0,
        0.0
      },
      {
        586.0,
        65.0
      },
      {
        536.0,
        111.0
      },
      {
        490.0,
        135.0
      },
      {
        449.0,
        147.0
      },
      {
        438.0,
        171.0
      },
      {
        452.0,
        177.0
      },
      {
        493.0,
        172.0
      },
      {
        547.0,
        205.0
      },
      {
        591.0,
        251.0
      },
      {
        621.0,
        255.0
      },
      {
        651.0,
        261.0
      },
      {
        693.0,
        287.0
      },
      {
        720.0,
        31.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      }
    },
    {
      {
        690.0,
        0.0
      },
      {
        658.0,
        54.0
      },
      {
        618.0,
        105.0
      },
      {
        572.0,
        135.0
      },
      {
        538.0,
        152.0
      },
      {
        534.0,
        159.0
      },
      {
        544.0,
        177.0
      },
      {
        564.0,
        189.0
      },
      {
        592.0,
        193.0
      },
      {
        620.0,
        220.0
      },
      {
        671.0,
        226.0
      },
      {
        708.0,
        246.0
      },
      {
        720.0,
        26.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      }
    },
    {
      {
        720.0,
        38.0
      },
      {
        683.0,
        78.0
      },
      {
        644.0,
        132.0
      },
      {
        612.0,
        147.0
      },
      {
        602.0,
        159.0
      },
      {
        613.0,
        179.0
      },
      {
        635.0,
        187.0
      },
      {
        661.0,
        187.0
      },
      {
        697.0,
        187.0
      },
      {
        720.0,
        208.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      }
    },
    {
      {
        720.0,
        96.0
      },
      {
        686.0,
        124.0
      },
      {
        665.0,
        147.0
      },
      {
        662.0,
        159.0
      },
      {
        673.0,
        165.0
      },
      {
        691.0,
        164.0
      },
      {
        699.0,
        161.0
      },
      {
        720.0,
        16.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      },
      {
        -1.0,
        -1.0
      }
    }
  };


        public double RAD2DEG(double dRad) { return 180 * dRad / PI; }
        public double DEG2RAD(double dDeg) { return PI * dDeg / 180; }
        public double DMIN(double d1, double d2) { return ((d1 <= d2) ? d1 : d2); }
        public double DMAX(double d1, double d2) { return ((d1 > d2) ? d1 : d2); }

        public void swap(ref double d1, ref double d2)
        {
            double dt = d1;
            d1 = d2;
            d2 = dt;
        }

        /// <summary>
        /// Adds 0.5 away from zero without truncating, so callers cast to int to round half away
        /// from zero: 2.5 becomes 3.0 and then 3, and -2.5 becomes -3.0 and then -3.
        /// </summary>
        public double ROUND(double a) { return ((a > 0) ? a + 0.5 : a - 0.5); }

        public void swap(ref double[] p1, ref double[] p2)
        {
            double[] d = new double[p1.Length];
            d = p1;
            p1 = p2;
            p2 = d;
        }

        /// <summary>
        /// Swaps in the new tolerance and returns the old one, so a caller can restore it
        /// afterwards with a second call.
        /// </summary>
        public double MfSetGosa(double ugosa)
        {
            double tmp = this.Sgosa;
            this.Sgosa = ugosa;
            return tmp;
        }

        /// <summary>
        /// Returns 0 for the origin explicitly, so a zero-length direction yields an angle of 0.
        /// </summary>
        public double atan2x(double y, double x)
        {
            if (y == 0 && x == 0) return 0;
            return Math.Atan2(y, x);
        }

        /// <summary>
        /// Shifts a segment sideways by dist along its left normal (-dy, dx). The distance is
        /// divided by the length once, so the offset is scaled to a unit normal: (0,0)-(10,0) with
        /// dist 2 gives a=10, b=0, dist=0.2, and oline=(0,2,10,2). The return value is always 0.
        /// </summary>
        public int MfPararell(double[] line, double dist, out double[] oline)
        {
            double a, b;
            double l;
            oline = new double[4];
            a = line[2] - line[0];
            b = line[3] - line[1];
            l = Math.Sqrt(a * a + b * b);
            // A segment no longer than 0.5 has no reliable direction, so the offset becomes 0 and
            // oline is a copy of line.
            if (l <= 0.5) /* gosa */
                dist = 0;
            else
                dist /= l;
            oline[0] = line[0] - b * dist;
            oline[1] = line[1] + a * dist;
            oline[2] = line[2] - b * dist;
            oline[3] = line[3] + a * dist;
            return 0;
        }

        /// <summary>
        /// Builds a segment with the same direction vector and length as line, starting at pos.
        /// </summary>
        public void MfPointPararell(double[] line, double[] pos, out double[] oline)
        {
            oline = new double[4];
            oline[0] = pos[0];
            oline[1] = pos[1];
            oline[2] = pos[0] + line[2] - line[0];
            oline[3] = pos[1] + line[3] - line[1];
        }

        public int MfCheckDirection(double[] pos1, double[] pos2, double[] pos)
        {
            double[] vp = new double[2];
            int ret = 0;
            if (ret == 0) return 0;
            else if (ret < 0) return -1;
            else return 1;
        }

        /// <summary>
        /// Classifies pos against the line through pos1 and pos2 by the sign of the perpendicular
        /// distance: 0 within gosa, 1 on the left side (the side of the normal (-dy, dx)) and -1 on
        /// the right.
        /// </summary>
        public int MfCheckDirectionG(double[] pos1, double[] pos2, double[] pos, double gosa)
        {
            double[] vp = new double[2];
            double d = 0;

            // The distance comes back truncated to an int, so a gosa below 1 behaves like 0 for
            // points closer than one unit.
            MfVerticalLen(pos1, pos2, pos, ref vp, ref d); /* çsóÒ */

            if (Math.Abs(d) <= gosa) return 0;
            else if (d < 0) return -1;
            else return 1;
        }

        /// <summary>
        /// Lengthens a segment by dist at its start when mode is not 1 and at its end when mode is
        /// not 0, so mode 0 moves only the start, mode 1 only the end, and any other mode both.
        /// With mode 3 and dist 2, (0,0)-(10,0) becomes (-2,0)-(12,0).
        /// </summary>
        public int MfExtendLine(int mode, double[] line, double dist, ref double[] oline)
        {
            double xa;
            double ya;
            double l;

            xa = line[2] - line[0];
            ya = line[3] - line[1];
            l = Math.Sqrt(xa * xa + ya * ya);
            oline = new double[4];
            // After this assignment oline refers to the caller's line array, so the moved
            // coordinates are written into line itself as well.
            oline = line;
            // Segments no longer than 0.5 return -1 and stay unchanged, since dividing by their
            // length would give unstable directions.
            if (l <= 0.5)/*gosa*/
                return -1;
            if (mode != 1)
            {
                oline[0] = oline[0] + xa * (-dist) / l;
                oline[1] = oline[1] + ya * (-dist) / l;
            }
            if (mode != 0)
            {
                oline[2] = oline[2] + xa * (dist) / l;
                oline[3] = oline[3] + ya * (dist) / l;
            }
            return 0;
        }

        /// <summary>
        /// Rotates pos about center by rad radians, counterclockwise in a y-up frame, and writes
        /// the rounded result into the caller's opos, which must already hold two elements.
        /// </summary>
        public int MfRotatePoint(double[] pos, double[] center, double rad, ref double[] opos)
        {
            double xa;
            double ya;
            double cosa;
            double sina;

            xa = pos[0] - center[0];
            ya = pos[1] - center[1];
            cosa = Math.Cos(rad);
            sina = Math.Sin(rad);
            // ROUND moves half a unit away from zero and the cast truncates, so rotated
            // coordinates are rounded to the nearest whole number.
            opos[0] = (int)ROUND(center[0] + xa * cosa - ya * sina);
            opos[1] = (int)ROUND(center[1] + xa * sina + ya * cosa);
            return 0;
        }

        /// <summary>
        /// Scales each axis separately about center, so a scale of (2, 1) stretches only
        /// horizontally.
        /// </summary>
        public int MfScalePoint(double[] pos, double[] center, double[] scale, ref double[] opos)
        {
            opos[0] = center[0] + (pos[0] - center[0]) * scale[0];
            opos[1] = center[1] + (pos[1] - center[1]) * scale[1];
            return 0;
        }

        public int MfCenter(double[] pos1, double[] pos2, ref double[] opos) /* test && ok */
        {
            opos[0] = ((double)pos1[0] + (double)pos2[0]) / 2;
            opos[1] = ((double)pos1[1] + (double)pos2[1]) / 2;
            return 0;
        }

        public int MfCenter2(double x1, double y1, double x2, double y2, ref double[] opos) /* test && ok */
        {
            opos[0] = ((double)x1 + (double)x2) / 2;
            opos[1] = ((double)y1 + (double)y2) / 2;
            return 0;
        }

        /// <summary>
        /// Averages the first num vertices, which gives the vertex mean rather than the area
        /// centroid; with num 0 both coordinates become 0/0, which is NaN.
        /// </summary>
        public int MfAreaCenter(int num, double[,] pos, ref double[] opos) /* test&ok */
        {
            opos[0] = opos[1] = 0;
            int i;
            for (i = 0; i < num; i++)
            {
                opos[0] += pos[i, 0];
                opos[1] += pos[i, 1];
            }
            opos[0] /= num;
            opos[1] /= num;
            return 0;
        }

        /// <summary>
        /// Wraps angle into a range just above 0 and below 2*PI, snapping values within ARC_GOSA of
        /// 0 or 2*PI to exactly 0. A nonzero mode also folds directions so that opposite directions
        /// give the same result.
        /// </summary>
        public void MfNormAngle(int mode, ref double angle)
        {
            // The first loop leaves the angle above ARC_GOSA and the second can bring it just
            // below zero, for example 6.28 minus 2*PI is about -0.003, which the snap below turns
            // into 0. An input of 0 goes to 2*PI and then back to 0.
            while (angle <= ARC_GOSA)
                angle = angle + 2 * PI;
            while (angle >= 2 * PI - ARC_GOSA)
                angle = angle - 2 * PI;

            if (Math.Abs(angle) <= ARC_GOSA)
                angle = 0;

            if (mode == 0) return;

            // Angles in [PI/2, 3*PI/2) are turned by PI so the result lies in [0, PI/2) or
            // [3*PI/2, 2*PI): 0.75*PI becomes 1.75*PI, and PI becomes 0 after the second wrap and
            // snap.
            if ((PI / 2 <= angle) && (angle < PI))
            {
                angle = angle + PI;
            }
            else if ((PI <= angle) && (angle < PI * 3 / 2))
            {
                angle = angle - PI;
            }
            while (angle <= ARC_GOSA)
                angle = angle + 2 * PI;
            while (angle >= 2 * PI - ARC_GOSA)
                angle = angle - 2 * PI;
            if (Math.Abs(angle) <= ARC_GOSA)
                angle = 0;
        }

        /// <summary>
        /// Wraps degrees into [0, 360) by repeated steps, so -30 becomes 330 and 720 becomes 0;
        /// very large inputs take many iterations.
        /// </summary>
        public double MfNormDeg(double dDeg) /* test && ok */
        {
            while (dDeg < 0)
                dDeg += 360;
            while (dDeg >= 360)
                dDeg -= 360;
            return dDeg;
        }

        /// <summary>
        /// Converts and normalizes in mode 0, so results lie near [0, 2*PI) with anything within
        /// ARC_GOSA of a full turn, such as 360 degrees, returned as 0.
        /// </summary>
        public double MfDegToRad(double dDeg) /* test && ok */
        {
            double dRad = DEG2RAD(dDeg);
            MfNormAngle(0, ref dRad);
            return dRad;
        }

        public double MfRadToDeg(double dRad) /* test && ok */
        {
            return MfNormDeg(RAD2DEG(dRad));
        }
        /// <summary>
        /// Compares the directions of two segments after mapping both into [0, 2*PI). It returns 0
        /// when they match within ARC_GOSA and 1 otherwise.
        /// </summary>
        public int MfSameAngle(int mode, double[] line1, double[] line2)
        {
            double[] pos3 = new double[2], angle = new double[2];
            pos3[0] = (line1[2] - line1[0]);
            pos3[1] = (line1[3] - line1[1]);
            angle[0] = atan2x(pos3[1], pos3[0]);
            if (angle[0] < 0) angle[0] += 2 * PI;

            pos3[0] = (line2[2] - line2[0]);
            pos3[1] = (line2[3] - line2[1]);
            angle[1] = atan2x(pos3[1], pos3[0]);
            if (angle[1] < 0) angle[1] += 2 * PI;
            // Mode 0 requires the same direction; any other mode also accepts exactly opposite
            // directions, so (0,0)-(10,0) and (10,0)-(0,0) match only when mode is nonzero.
            if (mode == 0)
            {
                if (Math.Abs(angle[0] - angle[1]) <= ARC_GOSA) return 0;
            }
            else
            {
                if (Math.Abs(angle[0] - angle[1]) <= ARC_GOSA || Math.Abs(Math.Abs(angle[0] - angle[1]) - PI) <= ARC_GOSA)
                    return 0;
            }
            return 1;
        }

        /// <summary>
        /// Gives the signed perpendicular distance from pos to the segment. When the foot of the
        /// perpendicular falls outside the segment, it adds the foot's distance to the nearer
        /// endpoint, keeping the sign.
        /// </summary>
        public int MfVerticalLenOnLine(double[] pos1, double[] pos2, double[] pos, ref double[] vpos, ref double len)
        {
            int ret = MfVerticalLen2(pos1[0], pos1[1], pos2[0], pos2[1], pos, ref vpos, ref len);
            // MfOnLine returns nonzero when the foot is outside the segment's tolerance box or off
            // the line, which is what triggers the extra distance.
            if (MfOnLine(pos1, pos2, vpos) != 0)
            {
                /* Šo‚¹¶‚Ý‚â‚·‚¢‚Ì‚Å‹——£‚É‚·‚é */
                double m_l_1 = Math.Sqrt((pos1[0] - vpos[0]) * (pos1[0] - vpos[0]) + (pos1[1] - vpos[1]) * (pos1[1] - vpos[1]));
                double m_l_2 = Math.Sqrt((pos2[0] - vpos[0]) * (pos2[0] - vpos[0]) + (pos2[1] - vpos[1]) * (pos2[1] - vpos[1]));
                if (m_l_2 < m_l_1)
                {
                    m_l_1 = m_l_2;
                }
                // Growing the magnitude in the direction of the sign keeps the side information:
                // for segment (0,0)-(10,0) and pos (13,4), len 4 and foot (13,0) give 4 + 3 = 7.
                if (len < 0)
                {
                    len -= m_l_1;
                }
                else
                {
                    len += m_l_1;
                }
            }
            return ret;
        }

        /* vpos‚Íd—vBMfVerticalLen2‚Ü‚Å‚Í”ÍˆÍŠO‚É¶¬o‚·‚é */
        /* •ä•ôA‚æ‚è‹ß‚¢“_‚ð’T‚µ‚Ä•æ‚¢‚Ä‚µ‚Ü‚Á‚Ä‚¢‚é‚½‚ßA‚±‚±‚Å’²®‚·‚é */
        public int MfVerticalLen(double[] pos1, double[] pos2, double[] pos, ref double[] vpos, ref double len)
        {
            return MfVerticalLen2(pos1[0], pos1[1], pos2[0], pos2[1], pos, ref vpos, ref len);
        }

        /// <summary>
        /// Computes the perpendicular distance like MfVerticalLen2 and then checks the foot with a
        /// temporary tolerance of 1. Always returns 0.
        /// </summary>
        public int MfVerticalLenX(double x1, double y1, double x2, double y2, double[] pos, ref double[] vpos, ref double len)
        {
            double d1, d2;
            double gosa;

            MfVerticalLen2(x1, y1, x2, y2, pos, ref vpos, ref len);

            /* •ä•ôA‚æ‚è‹ß‚¢“_‚ð’T‚µ‚Ä•æ‚¢‚Ä‚µ‚Ü‚Á‚Ä‚¢‚é‚½‚ßA‚±‚±‚Å’²®‚·‚é */
            gosa = Sgosa;
            // Sgosa is swapped to 1 only for this check and restored before returning, so callers
            // keep their own tolerance.
            Sgosa = 1;
            // When the foot lies on the segment within that tolerance, len is replaced by the
            // truncated distance from pos to the nearer endpoint, which drops the sign.
            if (MfOnLine2(x1, y1, x2, y2, ref vpos) == 0)
            {
                d1 = Math.Sqrt((x1 - pos[0]) * (x1 - pos[0]) + (y1 - pos[1]) * (y1 - pos[1]));
                d2 = Math.Sqrt((x2 - pos[0]) * (x2 - pos[0]) + (y2 - pos[1]) * (y2 - pos[1]));
                if (d1 < d2)
                {
                    len = (double)((int)(d1));
                }
                else
                {
                    len = (double)((int)(d2));
                }
            }
            Sgosa = gosa;
            return 0;
        }

        /// <summary>
        /// Computes the signed perpendicular distance from pos to the line through (x1,y1) and
        /// (x2,y2) as the cross product of the direction with (pos - p1), divided by the length. It
        /// writes the foot point into vpos when vpos is not null. Always returns 0.
        /// </summary>
        public int MfVerticalLen2(double x1, double y1, double x2, double y2, 
            double[] pos, ref double[] vpos, ref double len)
        {
            double d, dx, dy;
            d = x2 - x1;
            dx = y2 - y1;
            dy = Math.Sqrt(d * d + dx * dx);
            // For a segment shorter than 0.5 there is no direction: vpos becomes pos, and len is
            // recomputed as the distance to (x1,y1) only if it was positive on entry, otherwise it
            // keeps the caller's value.
            if (dy < 0.5) /* gosa */
            {
                if (len > 0)
                {
                    len = Math.Sqrt((pos[0] - x1) * (pos[0] - x1) + (pos[1] - y1) * (pos[1] - y1));
                }
                if (vpos != null)
                {
                    vpos[0] = pos[0];
                    vpos[1] = pos[1];
                }
            }
            else
            {
                // With (0,0)-(10,0) and pos (3,4), d = (10*4 - 3*0)/10 = 4, so points on the left
                // of the direction give positive values.
                d = ((x2 - x1) * (pos[1] - y1) - (pos[0] - x1) * (y2 - y1)) / dy;
                // len is truncated toward zero, so 0.9 reports as 0, while the foot below still
                // uses the untruncated d.
                len = (int)d;
                if (vpos != null)
                {
                    // Moves pos back along the normal by d: in the example, vpos = (3 + 0, 4 -
                    // 10*4/10) = (3, 0).
                    vpos[0] = pos[0] + ((y2 - y1) * d) / dy;
                    vpos[1] = pos[1] - ((x2 - x1) * d) / dy;
                }
            }
            return 0;
        }

        /// <summary>
        /// Returns 2 when cpos is on the polygon boundary, 1 inside and 0 outside, for a polygon
        /// given by its first num rows in either winding direction.
        /// </summary>
        public int MfCheckAreaIn(int num, double[,] pos, double[] cpos)
        {
            int i, n;
            double d, x, y, l, ll, n1, n2, n3;
            double[] apos = new double[2],
                        bpos = new double[2];
            // The boundary test runs first so that points on an edge within Sgosa are reported as
            // 2 before the angle sum.
            for (i = 0; i < num; i++)
            {
                apos[0] = pos[i, 0];
                apos[1] = pos[i, 1];
                bpos[0] = pos[(i + 1) % num, 0];
                bpos[1] = pos[(i + 1) % num, 1];
                if (MfOnLine(apos, bpos, cpos) == 0) return 2;
            }
            n3 = 0;
            // Sums the signed angles that each edge subtends at cpos: the total is about +-2*PI
            // inside and about 0 outside. For the square (0,0),(10,0),(10,10),(0,10) and cpos
            // (5,5), each step is +PI/2, so the sum is 2*PI.
            for (i = 0; i < num; i++)
            {
                n = (i + 1) % num;
                x = pos[i, 0] - cpos[0];
                y = pos[i, 1] - cpos[1];
                d = Math.Sqrt(x * x + y * y);
                if (Math.Abs(d) < 1e-07) return 2; /* •Ó‚É‚ ‚é */
                x /= d;
                y /= d;
                l = pos[n, 0] - cpos[0];
                ll = pos[n, 1] - cpos[1];
                d = Math.Sqrt(l * l + ll * ll);
                if (Math.Abs(d) < 1e-07) return 2; /* •Ó‚É‚ ‚é */
                l /= d;
                ll /= d;
                // The cosine of the angle between unit vectors; near -1 the two vertices are on
                // opposite sides of cpos on a straight line, which means cpos is on that edge. The
                // angle is narrowed to float precision before it is summed.
                n1 = x * l + y * ll;
                if (n1 < -0.9999999)
                    return 2; /* •Ó‚É‚ ‚é */
                else if (n1 > 0.9999999)
                    n2 = 0;
                else
                    n2 = (float)Math.Acos(n1);
                // The sign of the 2D cross product gives the turning direction, so clockwise and
                // counterclockwise polygons both reach a magnitude of 2*PI.
                if (x * ll - y * l < 0) n2 *= -1;
                n3 += n2;
            }
            // PI is the midpoint between the outside total 0 and the inside total 2*PI, which
            // allows for rounding error in the sum.
            if (Math.Abs(n3) < PI - 1e-07)
                return 0;
            return 1;
        }

        /// <summary>
        /// Does the same test as MfCheckAreaIn for vertices stored flat as x0, y0, x1, y1 and so
        /// on; pos must hold at least num*2 values.
        /// </summary>
        public int MfCheckAreaIn2(int num, List<double> pos, double[] cpos)
        {
            double[] poss = new double[num * 2];
            int i, n;
            double d, x, y, l, ll, n1, n2, n3;
            double[] apos = new double[2],
                        bpos = new double[2];
            for (i = 0; i < num; i++)
            {
                apos[0] = pos[i * 2];
                apos[1] = pos[i * 2 + 1];
                bpos[0] = pos[((i + 1) % num) * 2];
                bpos[1] = pos[((i + 1) % num) * 2 + 1];
                if (MfOnLine(apos, bpos, cpos) == 0) return 2;
            }
            n3 = 0;
            for (i = 0; i < num; i++)
            {
                n = ((i + 1) % num);
                x = pos[i * 2] - cpos[0];
                y = pos[i * 2 + 1] - cpos[1];
                d = Math.Sqrt(x * x + y * y);
                if (Math.Abs(d) < 1e-07) return 2; /* •Ó‚É‚ ‚é */
                x /= d;
                y /= d;
                l = pos[n * 2] - cpos[0];
                ll = pos[n * 2 + 1] - cpos[1];
                d = Math.Sqrt(l * l + ll * ll);
                if (Math.Abs(d) < 1e-07) return 2; /* •Ó‚É‚ ‚é */
                l /= d;
                ll /= d;
                n1 = x * l + y * ll;
                if (n1 < -0.9999999)
                    return 2; /* •Ó‚É‚ ‚é */
                else if (n1 > 0.9999999)
                    n2 = 0;
                else
                    n2 = (float)Math.Acos(n1);
                if (x * ll - y * l < 0) n2 *= -1;
                n3 += n2;
            }
            if (Math.Abs(n3) < PI - 1e-07)
                return 0;
            return 1;
        }

        /// <summary>
        /// Intersects the two infinite lines through pos1-pos2 and pos3-pos4, written as a*x + b*y
        /// + c = 0 and solved with Cramer's rule. Returns 0 for near-parallel lines and leaves cpos
        /// untouched in that case.
        /// </summary>
        public int MfLineCross(double[] pos1, double[] pos2, double[] pos3, double[] pos4, ref double[] cpos)
        {
            double a1 = pos2[1] - pos1[1];
            double b1 = pos1[0] - pos2[0];
            double c1 = pos1[1] * pos2[0] - pos1[0] * pos2[1];
            double a2 = pos4[1] - pos3[1];
            double b2 = pos3[0] - pos4[0];
            double c2 = pos3[1] * pos4[0] - pos3[0] * pos4[1];
            double w = a1 * b2 - a2 * b1;
            // w is the determinant of the two normals; below 0.001 the lines are treated as
            // parallel or coincident.
            if (Math.Abs(w) < 0.001) return 0;
            // The quotient is truncated and then negated, so each coordinate is rounded toward
            // zero. The diagonals of (0,0)-(10,10) and (0,10)-(10,0) give w = -200 and cpos = (5,
            // 5).
            cpos[0] = -(int)((b2 * c1 - b1 * c2) / w);
            cpos[1] = -(int)((-a2 * c1 + a1 * c2) / w);
            return 1;
        }

        /// <summary>
        /// Gives the same intersection as MfLineCross without truncating, so cpos keeps fractional
        /// coordinates.
        /// </summary>
        public int MfLineCrossD(double[] pos1, double[] pos2, double[] pos3, double[] pos4, ref double[] cpos)
        {
            double a1 = pos2[1] - pos1[1];
            double b1 = pos1[0] - pos2[0];
            double c1 = pos1[1] * pos2[0] - pos1[0] * pos2[1];
            double a2 = pos4[1] - pos3[1];
            double b2 = pos3[0] - pos4[0];
            double c2 = pos3[1] * pos4[0] - pos3[0] * pos4[1];
            double w = a1 * b2 - a2 * b1;
            if (Math.Abs(w) < 0.001) return 0;
            cpos[0] = -((b2 * c1 - b1 * c2) / w);
            cpos[1] = -((-a2 * c1 + a1 * c2) / w);
            return 1;
        }

        /// <summary>
        /// Returns 1 as soon as any edge of the first outline crosses any edge of the second, and 0
        /// otherwise. A flag of 1 treats an outline as closed and adds the edge from the last point
        /// back to the first; a flag of 0 treats it as an open polyline with cnt-1 edges.
        /// </summary>
        public int MfAreaCrossByArea(int flg1, int flg2, int cnt1, double[,] area1, int cnt2, double[,] area2)
        {
            int i, j;
            double[] line1 = new double[4],
                     line2 = new double[4],
                     pos = new double[2];

            // The bound cnt + flg - 1 gives cnt edges for a closed outline and cnt - 1 for an open
            // one.
            for (i = 0; i < (cnt1 + flg1 - 1); i++)
            {
                if ((flg1 == 1) && (i == (cnt1 - 1)))
                {
                    line1[0] = area1[i, 0];
                    line1[1] = area1[i, 1];
                    line1[2] = area1[0, 0];
                    line1[3] = area1[0, 1];
                }
                else
                {
                    line1[0] = area1[i, 0];
                    line1[1] = area1[i, 1];
                    line1[2] = area1[i + 1, 0];
                    line1[3] = area1[i + 1, 1];
                }
                for (j = 0; j < (cnt2 + flg2 - 1); j++)
                {
                    if ((flg2 == 1) && (j == (cnt2 - 1)))
                    {
                        line2[0] = area2[j, 0];
                        line2[1] = area2[j, 1];
                        line2[2] = area2[0, 0];
                        line2[3] = area2[0, 1];
                    }
                    else
                    {
                        line2[0] = area2[j, 0];
                        line2[1] = area2[j, 1];
                        line2[2] = area2[j + 1, 0];
                        line2[3] = area2[j + 1, 1];
                    }
                    double[] p1 = new double[2];
                    double[] p2 = new double[2];
                    p1[0] = line1[2];
                    p1[1] = line1[3];
                    p2[0] = line2[2];
                    p2[1] = line2[3];
                    // Only the first two elements of each 4-element line array are read as the
                    // start point, and the end point is copied into p1 and p2.
                    if (MfLineCrossOn(line1, p1, line2, p2, ref pos) == 1) return 1;
                }
            }
            return 0;
        }

        /// <summary>
        /// The on-segment check runs only when MfLineCrossD finds a crossing, and tests that
        /// crossing truncated to integers.
        /// </summary>
        public int MfLineCrossOnD(double[] pos1, double[] pos2, double[] pos3, double[] pos4, ref double[] cpos)
        {
            if ((MfLineCrossD(pos1, pos2, pos3, pos4, ref cpos)) == 1)
            {
                double[] pos = new double[2];
                pos[0] = (double)((int)cpos[0]);
                pos[1] = (double)((int)cpos[1]);
                if ((MfOnLine(pos1, pos2, pos) == 0) && (MfOnLine(pos3, pos4, pos) == 0)) return 1;
            }
            return 0;
        }

        /// <summary>
        /// Segment intersection: returns 1 when the infinite lines cross and the truncated crossing
        /// lies within Sgosa of both segments. cpos is written whenever the lines are not parallel,
        /// even when 0 is returned.
        /// </summary>
        public int MfLineCrossOn(double[] pos1, double[] pos2, double[] pos3, double[] pos4, ref double[] cpos)
        {
            if ((MfLineCross(pos1, pos2, pos3, pos4, ref cpos) == 1) &&
                (MfOnLine(pos1, pos2, cpos) == 0) &&
                (MfOnLine(pos3, pos4, cpos) == 0)) return 1;
            return 0;
        }

        /// <summary>
        /// Does the same segment test as the four-point overload, for segments packed as 4-element
        /// arrays.
        /// </summary>
        public int MfLineCrossOn(double[] nLine1, double[] nLine2, double[] cpos) /* test && ok */
        {
            double[] apos, bpos, cp, dp;
            apos = new double[2];
            bpos = new double[2];
            cp = new double[2];
            dp = new double[2];
            apos[0] = nLine1[0];
            apos[1] = nLine1[1];
            bpos[0] = nLine1[2];
            bpos[1] = nLine1[3];
            cp[0] = nLine2[0];
            cp[1] = nLine2[1];
            dp[0] = nLine2[2];
            dp[1] = nLine2[3];
            if ((MfLineCross(apos, bpos, cp, dp, ref cpos) == 1) &&
                (MfOnLine(apos, bpos, cpos) == 0) &&
                (MfOnLine(cp, dp, cpos) == 0))
                return 1;
            return 0;
        }

        public int MfOnLine(double[] pos1, double[] pos2, double[] cpos)
        {
            return MfOnLine2(pos1[0], pos1[1], pos2[0], pos2[1], ref cpos);
        }

        /// <summary>
        /// Returns 0 when cpos lies on the segment and -1 otherwise. The point must be inside the
        /// segment's bounding box widened by Sgosa and within Sgosa of the line.
        /// </summary>
        public int MfOnLine2(double x1, double y1, double x2, double y2, ref double[] cpos)
        {
            double l = 0;
            double min1;
            if (x1 <= x2) min1 = x1;
            else min1 = x2;
            double max1;
            if (x1 >= x2) max1 = x1;
            else max1 = x2;
            // The cheap box rejection comes first, so points on the infinite line beyond either
            // end fail before any distance is computed.
            if ((cpos[0] < min1 - Sgosa) ||
                (cpos[0] > max1 + Sgosa))
            {
                return -1;
            }
            double min2;
            if (y1 <= y2) min2 = y1;
            else min2 = y2;
            double max2;
            if (y1 >= y2) max2 = y1;
            else max2 = y2;
            if ((cpos[1] < min2 - Sgosa) ||
                (cpos[1] > max2 + Sgosa))
            {
                return -1;
            }

            /* Å‰‚©‚çŒðŒó‚³‚êˆø‚«Œp‚ª‚ê‚éˆ» */
            double[] dummy = null;
            // Passing a null foot array skips the foot calculation; for segments shorter than 0.5,
            // l stays 0 and any point inside the box passes.
            MfVerticalLen2(x1, y1, x2, y2, cpos, ref dummy, ref l);
            // The distance is truncated to an int, so with Sgosa 0 a point up to just under one
            // unit from the line still counts as on it.
            if ((l >= -Sgosa) && (l <= Sgosa))
            {
                return 0;
            }
            return -1;
        }

        /// <summary>
        /// Tests whether pos is within gosa of the segment, allowing points just past either end.
        /// The foot of the perpendicular is returned in vpos, which must be non-null, and the
        /// signed distance in len. Returns 0 on a hit and -1 otherwise.
        /// </summary>
        public int MfOnLine3(double x1, double y1, double x2, double y2, double[] pos, double gosa, ref double[] vpos, ref double len)
        {
            double minX, minY, maxX, maxY;
            int range = 0;
            int traded;
            double[] line4 = new double[4];
            double[] line5 = new double[4];

            if (x1 <= x2) minX = x1; else minX = x2;
            if (x1 >= x2) maxX = x1; else maxX = x2;
            if (y1 <= y2) minY = y1; else minY = y2;
            if (y1 >= y2) maxY = y1; else maxY = y2;

            line4[0] = x1; line4[1] = y1; line4[2] = x2; line4[3] = y2;
            // Mode 3 extends both ends by gosa, so a point slightly beyond an endpoint still gets
            // a perpendicular foot on the lengthened line.
            MfExtendLine(3, line4, gosa, ref line5);
            /* ƒ}[ƒWƒ““_‚ðŒvŽZ */
            MfVerticalLen2(line5[0], line5[1], line5[2], line5[3], pos, ref vpos, ref len);

            /* ‰¼‘zÀ•W‚ªŒy“xŒë·“à‚¾‚ç§‚¾‚ï */
            if (Math.Abs(len) > gosa) return -1;

            /* ‚Å^‚ñ’†‚É‚¢‚é‚Ì‚ÅŠO‚É—£‚·‚æ‚¤‚É–ß‚· */
            if (vpos[0] < minX - Sgosa)
            {
                // Bits 1 and 2 mark a foot left or right of the original x range, and bits 4 and 8
                // one below or above the y range, each beyond the Sgosa margin.
                range = 1;
            }
            else if (vpos[0] > maxX + Sgosa)
            {
                range |= 2;
            }
            if (vpos[1] < minY - Sgosa)
            {
                range |= 4;
            }
            else if (vpos[1] > maxY + Sgosa)
            {
                range |= 8;
            }

            // A foot outside the original segment is accepted only when it is within gosa of one
            // endpoint. It is then clamped to the segment's bounding box, so vpos never reports a
            // point past the end.
            if (range > 0)
            {
                /* ‚Å^‚ñ’†‚É‚¢‚é‚Ì‚ÅŠO‚É—£‚·‚æ‚¤‚É–ß‚· */
                traded = 0;
                if (Math.Sqrt(((vpos[0] - x1) * (vpos[0] - x1)) + (vpos[1] - y1) * (vpos[1] - y1)) <= gosa) traded = 1;
                if (Math.Sqrt(((vpos[0] - x2) * (vpos[0] - x2)) + (vpos[1] - y2) * (vpos[1] - y2)) <= gosa) traded = 1;
                if (traded == 0) return -1;
                if ((range & 1) == 1) vpos[0] = minX;
                else if ((range & 2) == 2) vpos[0] = maxX;
                if ((range & 4) == 4) vpos[1] = minY;
                else if ((range & 8) == 8) vpos[1] = maxY;
            }
            return 0;

        }

        /// <summary>
        /// Uses an unrotated ellipse, with a tilt of 0.
        /// </summary>
        public int MfOnArc(double[] center, double[] radius, double[] angle, double[] cpos) /* test&ok */
        {
            return MfOnArc(center, radius, angle, cpos, 0);
        }

        /// <summary>
        /// Returns 0 when cpos lies on the elliptical arc with the given center, per-axis radii and
        /// start and end angles in radians, after undoing the tilt zangle; returns -1 otherwise.
        /// </summary>
        public int MfOnArc(double[] center, double[] radius, double[] angle, double[] cpos, double zangle)
        {
            double dx, dy, r;
            double radL, radU;
            double ar;

            dx = (cpos[0] - center[0]);
            dy = (cpos[1] - center[1]);
            // Rotates the offset by -zangle so the ellipse axes line up with x and y.
            r = (dx * Math.Cos(zangle) + dy * Math.Sin(zangle));
            dy = (dy * Math.Cos(zangle) - dx * Math.Sin(zangle));
            dx  = r;

            // The ellipse equation x^2/a^2 + y^2/b^2 must be within 0.1 of 1, a relative
            // tolerance, so larger ellipses accept larger absolute distances. For center (0,0),
            // radii (10,10) and cpos (0,10), r is exactly 1.
            radL = radius[0] * radius[0];
            radU = radius[1] * radius[1];
            r = dx * dx / radL + dy * dy / radU;
            if (Math.Abs(r - 1) > 0.1)            // ‰~
                return -1;
            // radian‚ðŒvŽZ
            ar = atan2x(dy, dx);
            if (ar < 0)
                ar += PI * 2;
            // Šp“x”ÍˆÍ“à‚É‚ ‚é‚©‚ðŒvŽZ
            if (angle[0] < angle[1])
            {
                // A normal range needs angle[0] <= ar <= angle[1]. When angle[0] is not less than
                // angle[1], the range wraps through 0: with 7*PI/4 to PI/4, an ar of 0.1 or 6.0 is
                // accepted.
                if (ar >= angle[0] && ar <= angle[1])
                    return 0;
            }
            else
            {
                //angle[0]=315^ angle[1]=45 ‚Æ‚© ®‚ÌŠÂ‚É‚È‚Á‚½ê‡(Šp“x”ÍˆÍ‚ð”½“]Œü‚«‚É‚·‚é) ‚Á‚¼
                if ((ar >= 0 && ar <= angle[1]) || ar >= angle[0])
                    return 0;
            }
            return -1;
        }

        /// <summary>
        /// Reports true when the rectangle from elem.GetRectArea touches the polygon: either one of
        /// its corners is inside or on the boundary, or an edge of the polygon crosses an edge of
        /// the rectangle.
        /// </summary>
        public bool MfCrossInArcByArea(BaseElement elem, int num, double[,] pos) /* test&ok */
        {
            int i;
            int ret;
            double[,] line = new double[2, 2];
            double[,] area = new double[4, 2];

            elem.GetRectArea(out line[0, 0], out line[0, 1], out line[1, 0], out line[1, 1], false);
            // The two reported corners are expanded into the four rectangle corners in order
            // (x0,y0), (x1,y0), (x1,y1), (x0,y1), so consecutive rows form its edges.
            area[0, 0] = line[0, 0];
            area[0, 1] = line[0, 1];
            area[1, 0] = line[1, 0];
            area[1, 1] = line[0, 1];

            area[2, 0] = line[1, 0];
            area[2, 1] = line[1, 1];
            area[3, 0] = line[0, 0];
            area[3, 1] = line[1, 1];
            for (i = 0; i < 4; i++)
            {
                double[] p = new double[2];
                p[0] = area[i, 0];
                p[1] = area[i, 1];
                if ((ret = MfCheckAreaIn(num, pos, p)) != 0) return true;
                if ((ret = MfCheckAreaIn(num, pos, p)) != 0) return true;
                /* elem‚ÌLin, Lout‚àç`’F‚·‚é */
            }
            // The crossing test catches polygons that cut through the rectangle while none of its
            // corners lies inside.
            if ((MfAreaCrossByArea(1, 1, num, pos, 4, area)) == 1) return true;
            return false;
        }

        /// <summary>
        /// Returns 0 when cpos is inside the box widened by Sgosa, whichever of minp and maxp holds
        /// the smaller coordinate; returns -1 otherwise.
        /// </summary>
        public int MfBoxIn(double[] minp, double[] maxp, double[] cpos)
        {
            if (((cpos[0] >= minp[0] - Sgosa) && (cpos[0] <= maxp[0] + Sgosa)) ||
                ((cpos[0] >= maxp[0] - Sgosa) && (cpos[0] <= minp[0] + Sgosa)))
            {
                if (((cpos[1] >= minp[1] - Sgosa) && (cpos[1] <= maxp[1] + Sgosa)) ||
                    ((cpos[1] >= maxp[1] - Sgosa) && (cpos[1] <= minp[1] + Sgosa)))
                {
                    return 0;
                }
            }
            return -1;
        }

        /// <summary>
        /// Classifies cpos against a segment: 21 at the first endpoint, 22 at the second, 9
        /// elsewhere on the segment, -1 off it. Endpoints are checked first, so a point that is
        /// both an endpoint and on the segment reports 21 or 22.
        /// </summary>
        public int MfLineCheck(double[] pos1, double[] pos2, double[] cpos)
        {
            int ret;
            if (MfSamePoint(pos1, cpos) == 0)
            {
                ret = 21;
            }
            else if (MfSamePoint(pos2, cpos) == 0)
            {
                ret = 22;
            }
            else if (MfOnLine(pos1, pos2, cpos) == 0)
            {
                ret = 9;
            }
            else
            {
                ret = -1;
            }
            return ret;
        }

        public int MfBoxCheck(double[] minp, double[] maxp, double[] cpos) /*(debu&&ng)*/
        {
            double[] pos = new double[2];
            if (MfBoxIn(minp, maxp, cpos) == 0) return -1;
            if (MfSamePoint2(minp[0], minp[1], cpos[0], cpos[1]) == 0) return 2;
            if (MfSamePoint2(minp[0], maxp[1], cpos[0], cpos[1]) == 0) return 1;
            if (MfSamePoint2(maxp[0], minp[1], cpos[0], cpos[1]) == 0) return 3;
            if (MfSamePoint2(maxp[0], maxp[1], cpos[0], cpos[1]) == 0) return 4;
            MfCenter2(minp[0], maxp[1], minp[0], minp[1], ref pos);
            if (MfSamePoint(pos, cpos) == 0) return 11;
            MfCenter2(minp[0], minp[1], maxp[0], minp[1], ref pos);
            if (MfSamePoint(pos, cpos) == 0) return 12;
            MfCenter2(maxp[0], minp[1], maxp[0], maxp[1], ref pos);
            if (MfSamePoint(pos, cpos) == 0) return 13;
            MfCenter2(maxp[0], maxp[1], minp[0], maxp[1], ref pos);
            if (MfSamePoint(pos, cpos) == 0) return 14;
            if (MfOnLine2(minp[0], maxp[1], maxp[0], maxp[1], ref cpos) == 0) return 9;
            if (MfOnLine2(minp[0], maxp[1], minp[0], minp[1], ref cpos) == 0) return 9;
            if (MfOnLine2(minp[0], minp[1], maxp[0], minp[1], ref cpos) == 0) return 9;
            if (MfOnLine2(maxp[0], minp[1], maxp[0], maxp[1], ref cpos) == 0) return 9;
            return 0;
        }

        /// <summary>
        /// Compares points within a square of half-width Sgosa per axis rather than a circle; with
        /// Sgosa 1, points (0,0) and (1,1) match.
        /// </summary>
        public int MfSamePoint(double[] pos1, double[] pos2)
        {
            if (pos1[0] >= (pos2[0] - Sgosa) && pos1[1] >= (pos2[1] - Sgosa) && pos1[0] <= (pos2[0] + Sgosa) && pos1[1] <= (pos2[1] + Sgosa))
                return 0;
            return -1;
        }

        /// <summary>
        /// Compares points by Euclidean distance against gosa, so (0,0) and (1,1) match only when
        /// gosa is at least about 1.414.
        /// </summary>
        public int MfSamePointG(double[] pos1, double[] pos2, double gosa)
        {
            double[] l = new double[2];

            l[0] = Math.Abs(pos1[0] - pos2[0]);
            l[1] = Math.Abs(pos1[1] - pos2[1]);
            if (Math.Sqrt(l[0] * l[0] + l[1] * l[1]) <= (double)gosa) return 0;

            return -1;
        }

        /// <summary>
        /// Exact equality, used where duplicate crossing points must be removed without any
        /// tolerance.
        /// </summary>
        public int MfSamePointT(double[] pos1, double[] pos2)
        {
            if (pos1[0] == pos2[0] && pos1[1] == pos2[1]) return 0;
            return -1;
        }

        public int MfSamePoint2(double x1, double y1, double x2, double y2)
        {
            if (x1 >= (x2 - Sgosa) && y1 >= (y2 - Sgosa) && x1 <= (x2 + Sgosa) && y1 <= (y2 + Sgosa))
                return 0;
            return -1;
        }

        public double ABS(double a) { return ((a >= 0) ? a : -a); }

        /// <summary>
        /// Copies cnt points into opt, sorts them along the line's direction, removes consecutive
        /// exact duplicates and returns how many points remain. opt must have at least cnt rows.
        /// </summary>
        public int MfPointSort(int cnt, double[,] pnt, double[] line, ref double[,] opt)
        {
            int i, j, idx, vec;
            double[] pos = new double[2];
            // Sorting runs along whichever axis the line spans more: for (0,0)-(10,2), x is used.
            if (ABS(line[0] - line[2]) > ABS(line[1] - line[3]))
            {
                idx = 0;
            }
            else
            {
                idx = 1;
            }
            // vec is +1 when the line runs toward larger coordinates on that axis and -1
            // otherwise, so points are ordered from the line's start toward its end.
            if (line[idx] < line[idx + 2])
            {
                vec = 1;
            }
            else
            {
                vec = -1;
            }
            for (i = 0; i < cnt; i++)
            {
                opt[i, 0] = pnt[i, 0];
                opt[i, 1] = pnt[i, 1];
            }
            // A simple exchange sort that is quadratic in cnt, which is bounded by AREA_MAX when
            // called from MfCutLineByArea2.
            for (i = 0; i < cnt; i++)
            {
                for (j = i + 1; j < cnt; j++)
                {
                    if ((opt[i, idx] - line[idx]) * vec > (opt[j, idx] - line[idx]) * vec)
                    {
                        pos[0] = opt[i, 0];
                        pos[1] = opt[i, 1];
                        opt[i, 0] = opt[j, 0];
                        opt[i, 1] = opt[j, 1];
                        opt[j, 0] = pos[0];
                        opt[j, 1] = pos[1];
                    }
                }
            }
            // Compacts in place: j is the next write slot and opt[j-1] the last kept point. Sorted
            // x values 3, 3, 7 compact to 3, 7 and return 2.
            i = j = 1;
            for (; i < cnt; i++)
            {
                double[] p1 = new double[2];
                double[] p2 = new double[2];
                p1[0] = opt[j - 1, 0];
                p1[1] = opt[j - 1, 1];
                p2[0] = opt[i, 0];
                p2[1] = opt[i, 1];
                if (MfSamePointT(p1, p2) != 0)
                {
                    if (i != j)
                    {
                        opt[j, 0] = opt[i, 0]; /* “_‚Ì¶¬ */
                        opt[j, 1] = opt[i, 1];
                    }
                    j++;
                }
            }
            return j;
        }
        /// <summary>
        /// Clips line against the polygon apos and writes the kept pieces, four values each, into
        /// addline starting at slot nextcnt-1. Returns the number of separate kept runs minus one,
        /// or -1 when nothing is kept. The slot after the last run is also written, so addline
        /// needs room for it.
        /// </summary>
        public int MfCutLineByArea2(int mode, 
            ref double[] line, int anum, double[,] apos, 
            ref double[] addline, int nextcnt)
        {
            {
                int i, j, cnt, ret, tt = 0;
                double[] line2 = new double[4];
                double[] pos = new double[2];
                double[,] dumpos = new double[AREA_MAX, 2];
                double[,] dumpos2 = new double[AREA_MAX, 2];
                // The start point is always the first entry, followed by crossings with each
                // polygon edge; the end point is appended after sorting.
                dumpos[0, 0] = line[0];
                dumpos[0, 1] = line[1];
                i = 0;
                cnt = 1;
                // Stops collecting once AREA_MAX points are stored, so the buffers are never
                // overrun.
                for (; i < anum && cnt < AREA_MAX; i++)
                {
                	int ii = (i + 1) % anum;
                    double[] p1 = new double[2];
                    double[] p2 = new double[2];
                    double[] p3 = new double[2];
                    double[] p4 = new double[2];
                    p1[0] = line[0];
                    p1[1] = line[1];
                    p2[0] = line[2];
                    p2[1] = line[3];
                    p3[0] = apos[i, 0];
                    p3[1] = apos[i, 1];
                    p4[0] = apos[ii, 0];
                    p4[1] = apos[ii, 1];
                    if (MfLineCrossOn(p1, p2, p3, p4, ref pos) == 1)
                    {
                        dumpos[cnt, 0] = pos[0];
                        dumpos[cnt, 1] = pos[1];

                        // A crossing exactly at either endpoint is stored but not counted, so the
                        // next crossing overwrites it and endpoints are not added twice.
                        if ((MfSamePointT(p1, pos) != 0) && (MfSamePointT(p2, pos) != 0)) cnt++;
                    }
                }
                // After sorting and deduplication, consecutive points bound the pieces of the line
                // that lie between polygon edges.
                cnt = MfPointSort(cnt, dumpos, line, ref dumpos2);
                dumpos2[cnt, 0] = line[2];
                dumpos2[cnt++, 1] = line[3];
                Array.Copy(line, line2, 4);
                i = tt = j = 0;
                for (; i < (cnt - 1); i++)
                {
                    // The cast applies to the sum, so the halving is integer division: endpoints
                    // at 3 and 6 give a test point of 4.
                    pos[0] = (int)(dumpos2[i, 0] + dumpos2[i + 1, 0]) / 2;
                    pos[1] = (int)(dumpos2[i, 1] + dumpos2[i + 1, 1]) / 2;
                    double[] p1 = new double[2];
                    double[] p2 = new double[2];
                    p1[0] = dumpos2[i, 0];
                    p1[1] = dumpos2[i, 1];
                    p2[0] = dumpos2[i + 1, 0];
                    p2[1] = dumpos2[i + 1, 1];
                    // Identical neighbours form zero-length pieces and are skipped without
                    // changing j, so a run before them can still merge.
                    if (MfSamePointT(p1, p2) != 0)
                    {
                        // Each piece is classified by its midpoint: 0 outside, 1 inside, 2 on the
                        // boundary.
                        ret = MfCheckAreaIn(anum, apos, pos);
                        bool bRet = System.Convert.ToBoolean(ret);
                        bool bMode = System.Convert.ToBoolean(mode);
                        // Keep rules by mode: 0 keeps inside or boundary, 1 outside, 2 anything
                        // not inside, 3 inside only, 4 boundary only, 5 anything not on the
                        // boundary.
                        if (mode == 1 && ret == 0 ||
                            ((!bMode) && bRet ||
                            (mode == 4 && ret == 2 ||
                            mode == 2 && ret != 1 ||
                            mode == 3 && ret == 1 ||
                            mode == 5 && ret != 2)))
                        {
                            // With no crossings the line is a single piece, and its start point is
                            // also tested; the piece is skipped if that point fails the mode rule.
                            // In mode 0 the rule reuses the midpoint's result, which passed, so
                            // nothing is skipped.
                            if (cnt == 2)
                            {
                                /* “ñ“_‚ÅŒŒ‚ül–³‚µ */
                                double[] p3 = new double[2];
                                p3[0] = dumpos2[0, 0];
                                p3[1] = dumpos2[0, 1];
                                ret = MfCheckAreaIn(anum, apos, p3);
                                if ((mode != 1 || ret != 0) &&
                                    ((bMode || (!bRet)) &&
                                    (mode != 4 || ret != 2) &&
                                    (mode != 2 || ret == 1) &&
                                    (mode != 3 || ret != 1) &&
                                    (mode != 5 || ret == 2)))
                                {
                                    continue;
                                }
                            }
                            line2[0] = dumpos2[i, 0];
                            line2[1] = dumpos2[i, 1];
                            line2[2] = dumpos2[i + 1, 0];
                            line2[3] = dumpos2[i + 1, 1];
                            // The first kept piece goes to slot nextcnt-1; later pieces are
                            // written to slot nextcnt.
                            if (tt == 0)
                            {
                                addline[(nextcnt - 1) * 4] = line2[0];
                                addline[(nextcnt - 1) * 4 + 1] = line2[1];
                                addline[(nextcnt - 1) * 4 + 2] = line2[2];
                                addline[(nextcnt - 1) * 4 + 3] = line2[3];
                            }
                            else
                            {
                                addline[nextcnt * 4] = line2[0];
                                addline[nextcnt * 4 + 1] = line2[1];
                                addline[nextcnt * 4 + 2] = line2[2];
                                addline[nextcnt * 4 + 3] = line2[3];
                            }
                            // When the previous piece was also kept (j is 1), this piece continues
                            // the same run, so only the end of the run in slot nextcnt-1 moves
                            // forward and adjacent pieces merge into one segment.
                            if ((tt > 0) && (j > 0))
                            {
                                if (tt == 1)
                                {
                                    addline[(nextcnt - 1) * 4 + 2] = line2[2];
                                    addline[(nextcnt - 1) * 4 + 3] = line2[3];
                                }
                                else
                                {
                                    addline[(nextcnt - 1) * 4 + 2] = line2[2];
                                    addline[(nextcnt - 1) * 4 + 3] = line2[3];
                                }
                            }
                            else
                            {
                                // A new run after a gap: the first run also copies itself into
                                // slot nextcnt, and later runs advance nextcnt so the next merge
                                // extends the run just written.
                                if ((tt++) == 0)
                                {
                                    addline[nextcnt * 4] = line2[0];
                                    addline[nextcnt * 4 + 1] = line2[1];
                                    addline[nextcnt * 4 + 2] = line2[2];
                                    addline[nextcnt * 4 + 3] = line2[3];
                                }
                                else
                                {
                                    nextcnt++;
                                }
                            }
                            // j records whether this piece was kept, which decides whether the
                            // next kept piece merges or starts a new run.
                            j = 1;
                        }
                        else
                        {
                            j = 0;
                        }
                    }
                }
                // tt counts runs, so one run returns 0 and two separated runs return 1, matching
                // how MfHatchByArea advances its slot index by the return value plus one.
                return tt - 1;
            }
        }

        /// <summary>
        /// Fills the polygon iarea with hatch segments parallel to iline and writes them flat into
        /// olines, with their count in unum. The polygon is rotated into a frame where iline runs
        /// along x, measured from the polygon's minimum corner. Lines are generated and clipped
        /// there, then every endpoint is rotated back and truncated. Always returns 0.
        /// </summary>
        public int MfHatchByArea(int mode, double[] iline, int num, double[,] iarea, double dist, ref int unum, ref double[] olines)
        {
            {
                double[] pos1, pos2, pos3, pos4, opos;
                pos1 = new double[2];
                pos2 = new double[2];
                pos3 = new double[2];
                pos4 = new double[2];
                opos = new double[2];

                double[,] temp1 = new double[256, 4];
                double[] line = new double[4];

                int mm, mode2;

                int i, j, cnt;
                int ret;
                int sp, ep, k;
                double xa, ya, l;
                int m, n;

                unum = 0;

                // iline must have nonzero length; co and si below divide by it.
                xa = iline[2] - iline[0];
                ya = iline[3] - iline[1];
                l = Math.Sqrt((double)xa * (double)xa + (double)ya * (double)ya);

                cnt = num;
                // pos1 is the unrotated minimum corner, used as the origin of the working frame in
                // both directions.
                MfMinMaxByArea(num, iarea, ref pos1, ref pos2);
                double co, si;
                double[,] warea = new double[num, 2];
                co = xa / l;
                si = ya / l;
                // Rotates each vertex by minus the hatch angle about pos1 and truncates it, so
                // hatch lines in this frame are simply horizontal or vertical.
                for (i = 0; i < cnt; i++)
                {
                    warea[i, 0] = ((int)(((iarea[i, 0] - pos1[0])) * co + (iarea[i, 1] - pos1[1]) * si));
                    warea[i, 1] = ((int)(((iarea[i, 1] - pos1[1])) * co - (iarea[i, 0] - pos1[0]) * si));
                }
                // pos3 and pos4 bound the rotated polygon and set which line positions and pattern
                // scale are needed.
                MfMinMaxByArea(cnt, warea, ref pos3, ref pos4);

                i = unum = 0;

                // Mode 4 stretches a fixed pattern from a toko_st instance over the area instead
                // of evenly spaced lines.
                if (mode == 4)
                {
                    toko_st toko;
                    toko = new toko_st();
                    double tosz1, tosz2;
                    tosz1 = (pos4[0] - pos3[0]) / tokosz[0];
                    tosz2 = (pos4[1] - pos3[1]) / tokosz[1];
                    // Taking the larger ratio makes the uniformly scaled pattern cover the area in
                    // both width and height.
                    if (tosz2 > tosz1)tosz1 = tosz2;
                    for (j = 0; j < TOKOCNT; j++)
                    {
                        for (k = 0; k < toko.num[j] - 1; k++)
                        {
                            line[0] = olines[i * 4 + 0] = (int)(toko.area[j, k, 0] * tosz1 + pos3[0]);
                            line[1] = olines[i * 4 + 1] = (int)(toko.area[j, k, 1]     * tosz1 + pos3[1]);
                            line[2] = olines[i * 4 + 2] = (int)(toko.area[j, (k + 1), 0] * tosz1 + pos3[0]);
                            line[3] = olines[i * 4 + 3] = (int)(toko.area[j, (k + 1), 1]     * tosz1 + pos3[1]);
                            // Each pattern segment is staged in olines at slot i and clipped in
                            // mode 0, which keeps the parts inside or on the boundary. The clipped
                            // runs replace it from slot i on.
                            mm = 0;
                            int nnn = (int)i+1;
                            int ttt = MfCutLineByArea2(mm, ref line, num, warea, ref olines, nnn);
                            // A negative result means the segment missed the area, so i stays and
                            // the next segment reuses the slot.
                            if (ttt >= 0)
                                i += ttt + 1;
                        }
                    }
                }
                else
                {
                    // Mode 1 gives one pass of lines along x, mode 2 a second pass along y for a
                    // cross-hatch, and mode 3 two passes with the second broken into staggered
                    // dashes.
                    if (mode == 3)
                        mode2 = 2;
                    else
                        mode2 = mode;

                    double[] wpos = new double[2];
                    for (m = 0; m < mode2; m++)
                    {
                        // Line positions are multiples of dist, starting one step below and ending
                        // about two steps above the rotated bounds so the area's edges are always
                        // covered.
                        int st = (int)(pos3[1 - m] / dist) - 1;
                        int ed = (int)(pos4[1 - m] / dist) + 2;
                        wpos[m] = 0;
                        wpos[1 - m] = st * dist;
                        for (j = st; j < ed; j++)
                        {
                            /* •Ö‹XãAŒð“_ */
                            line[m] = olines[i * 4 + m] = -10000;
                            // Each line spans -10000 to 10000 along the other axis, so the rotated
                            // area must lie within that range to be crossed completely.
                            line[1 - m] = olines[i * 4 + 1 - m] = wpos[1 - m];
                            line[2 + m] = olines[i * 4 + 2 + m] = 10000;
                            line[3 - m] = olines[i * 4 + 3 - m] = wpos[1 - m];
                            mm = 0;
                            int ii = (int)i+1;
                            // Clipping in mode 0 keeps the parts of the line inside or on the
                            // boundary of the rotated polygon.
                            ret = MfCutLineByArea2(mm, ref line, num, warea, ref olines, ii);
                            if (ret >= 0)
                            {
                                // In the second pass of mode 3, the clipped runs are copied aside
                                // (at most 256 per line) and rewritten as dashes of length dist.
                                if ((mode == 3) && (m == 1))
                                {
                                    for (k = 0; k <= ret; k++)
                                    {
                                        temp1[k, 0] = olines[(i + k) * 4];
                                        temp1[k, 1] = olines[(i + k) * 4 + 1];
                                        temp1[k, 2] = olines[(i + k) * 4 + 2];
                                        temp1[k, 3] = olines[(i + k) * 4 + 3];
                                    }
                                    for (k = 0; k <= ret; k++)
                                    {
                                        // sp and ep are the dash indices of the run's ends; dash n
                                        // covers y from n*dist to (n+1)*dist. With dist 10 and a
                                        // run from y 0 to 35, sp is 0 and ep is 3.
                                        sp = (int)(((temp1[k, 1] - 1)) / dist);
                                        if (sp < 0) sp--;
                                        ep = (int)(((temp1[k, 3] - 1)) / dist);
                                        if (ep < 0) ep--;
                                        for (n = sp; n <= ep; n++)
                                        {
                                            // Dashes alternate in parity, and the parity flips
                                            // between neighbouring columns because j-st alternates
                                            // between 0 and 2 modulo 4, which gives a staggered
                                            // pattern. In the example column only odd n is kept: y
                                            // 10 to 20 and y 30 to 35.
                                            if (((j - st) % 4 == 0) != (n % 2 == 0))
                                            {
                                                // The first and last kept dashes are trimmed to the
                                                // clipped run's ends so no dash sticks out of the
                                                // area.
                                                if (n == sp)
                                                {
                                                    olines[i * 4] = temp1[k, 0];
                                                    olines[i * 4 + 1] = temp1[k, 1];
                                                }
                                                else
                                                {
                                                    olines[i * 4] = wpos[0];
                                                    olines[i * 4 + 1] = wpos[1] + dist * n;
                                                }
                                                if (n == ep)
                                                {
                                                    olines[i * 4 + 2] = temp1[k, 2];
                                                    olines[i * 4 + 3] = temp1[k, 3];
                                                }
                                                else
                                                {
                                                    olines[i * 4 + 2] = wpos[0];
                                                    olines[i * 4 + 3] = wpos[1] + dist * (n + 1);
                                                }
                                                i++;
                                            }
                                        }
                                    }
                                }
                                else
                                    i += ret + 1;
                            }
                            // Mode 3 skips every other column, so the staggered columns are 2*dist
                            // apart.
                            if ((mode == 3) && (m == 1))
                            {
                                j++;
                                wpos[1 - m] += dist;
                            }
                            wpos[1 - m] += dist;
                        }
                    }
                }
                unum = i;
                // ƒ[ƒJƒ‹À•W§
                i = 0;
                // Rotates each stored endpoint back by the hatch angle about pos1 and truncates to
                // int, returning the segments to the caller's coordinates.
                for (; i < unum; i++)
                {
                    opos[0] = (int)(pos1[0] + olines[i * 4] * co - olines[i * 4 + 1] * si);
                    opos[1] = (int)(pos1[1] + olines[i * 4] * si + olines[i * 4 + 1] * co);

                    pos3[0] = (int)(pos1[0] + olines[i * 4 + 2] * co - olines[i * 4 + 3] * si);
                    pos3[1] = (int)(pos1[1] + olines[i * 4 + 2] * si + olines[i * 4 + 3] * co);

                    olines[i * 4] = opos[0];
                    olines[i * 4 + 1] = opos[1];
                    olines[i * 4 + 2] = pos3[0];
                    olines[i * 4 + 3] = pos3[1];
                }
                return 0;
            }
        }

        /// <summary>
        /// Writes the bounding box of the first num points into omin and omax; with num 0 both
        /// arrays keep their previous contents.
        /// </summary>
        public void MfMinMaxByArea(int num, double[,] area, ref double[] omin, ref double[] omax)
        {
            int l = 0;
            int[] i;
            for(i=new int[]{0,0};i[0]<num; i[0]++)
            {
                // The first point sets both corners, and every later point only widens them.
                if (l == 0)
                {
                    omin[0] = omax[0] = area[i[0], 0];
                    omin[1] = omax[1] = area[i[0], 1];
                }
                else
                {
                    if (omin[0] > area[i[0], 0])
                        omin[0] = area[i[0], 0];
                    if (omin[1] > area[i[0], 1])
                        omin[1] = area[i[0], 1];
                    if (omax[0] < area[i[0], 0])
                        omax[0] = area[i[0], 0];
                    if (omax[1] < area[i[0], 1])
                        omax[1] = area[i[0], 1];
                }
                l = 1;
            }
        }

        /// <summary>
        /// Computes the sum of (y_i + y_next) * (x_next - x_i) over all edges, which is minus twice
        /// the signed area. When the sum is positive, the vertex order is reversed in place so the
        /// polygon runs counterclockwise in a y-up frame. Returns the sum from before any reversal,
        /// so a positive result means the order was flipped.
        /// </summary>
        public double MfNormalizeArea(int anum, ref List<double> pos)
        {
            double[] opos = new double[2];
            double atan2;
            int i;
            atan2 = 0;
            for (i=0;i<anum;i++)
            {
                // For the counterclockwise unit square (0,0),(1,0),(1,1),(0,1) only the edge from
                // (1,1) to (0,1) contributes, (1+1)*(0-1) = -2, so no reversal happens.
                atan2 += (pos[i*2+1]+pos[(i+1)%anum*2+1])*(pos[(i+1)%anum*2]-pos[i*2]);	/*” ‹è‚ð‹‚ß‚é*/
            }
    	
            if(atan2 > 0)
            {
                // Swaps vertex i with vertex anum-1-i; with an odd count the middle vertex stays
                // in place.
                for(i=0;i<anum/2;i++)
                {
                    opos[0]=pos[i*2];
                    opos[1]=pos[i*2+1];
                    pos[i*2]=pos[(anum-i-1)*2];
                    pos[i*2+1]=pos[(anum-i-1)*2+1];
                    pos[(anum-i-1)*2]=opos[0];
                    pos[(anum-i-1)*2+1]=opos[1];
                }
            }
            return atan2;
        }

        public bool isZenkaku(string str) { return Encoding.UTF8.GetByteCount(str) == str.Length * 2; }
        /// <summary>
        /// True when every character encodes to one UTF-8 byte, that is, the string is pure ASCII.
        /// </summary>
        public bool isHankaku(string str) { return Encoding.UTF8.GetByteCount(str) == str.Length; }
        
        /// <summary>
        /// Counts the lines of a string split on single backslash or pipe separators and returns
        /// the line count. maxwidth receives the longest line in characters; doubled separators are
        /// escapes and count as two characters of width. For "ab|cde" the result is 2 and maxwidth
        /// is 3.
        /// </summary>
        public int MfStringWH(string str, out int maxwidth)
        {
            int a, b, c;
            // Each char becomes a one-character string so the byte-count check can classify it on
            // its own.
            Array arr = str.ToArray();
            string[] enums = new string[arr.Length];

            for (a = 0; a < arr.Length; a++)
            {
                enums[a] = arr.GetValue(a).ToString();
            }

            maxwidth = 0;
            for (a = c = b = 0; a < enums.Length; a++)
            {
                if (isHankaku(enums[a]) == true)
                {
                    if (enums[a].CompareTo("\\") == 0)
                    {
                        // A doubled separator is skipped as a pair (the loop increment moves past
                        // the second one) and does not end the line.
                        if (a + 1 < enums.Length && enums[a + 1].CompareTo("\\") == 0)
                        {
                            a++;
                            continue;
                        }
                        // At a separator, a - b is the length of the line since the previous
                        // separator; b then moves to the first character after it.
                        if (a - b > maxwidth)
                            maxwidth = a - b;
                        c++;
                        b = a + 1;
                    }
                    if (enums[a].CompareTo("|") == 0)
                    {
                        if (a + 1 < enums.Length && enums[a + 1].CompareTo("|") == 0)
                        {
                            a++;
                            continue;
                        }
                        if (a - b > maxwidth)
                            maxwidth = a - b;
                        c++;
                        b = a + 1;
                    }
                }
            }
            // The text after the last separator is measured here, so a string without separators
            // returns 1 with its full length.
            if (a - b > maxwidth)
                maxwidth = a - b;
            return c + 1;
        }

        /// <summary>
        /// Returns the id-th (0-based) piece of a string split on single backslash or pipe
        /// separators, with any escaped doubled separators kept as two characters. An id past the
        /// last piece returns an empty string.
        /// </summary>
        public string MfStringGet(string str, int id)
        {
            int a = 0, b = 0, c = 0;
            // The selected piece must fit in 4096 entries including the terminating null.
            string[] target = new string[4096];
            Array arr = str.ToArray();
            string[] enums = new string[arr.Length];

            for (a = 0; a < arr.Length; a++)
            {
                enums[a] = arr.GetValue(a).ToString();
            }

            for (a = b = c = 0; a < enums.Length; a++)
            {
                // Every character of the selected piece is appended first, and a real separator is
                // removed again below with c--.
                if (b == id)
                    target[c++] = enums[a];
                //—¼ŒÀ“ü‚Á‚Ä‚éê‡AˆÈ~‚ÌŽè‘±‚«‚Í•s—v
                if (isZenkaku(enums[a]) == true)
                {
                    if (b == id)
                        continue;
                }
                //ŽŸˆÈ~‚ÍOK
                if (isHankaku(enums[a]) == true)
                {
                    if (enums[a].CompareTo("\\") == 0)
                    {
                        // A backslash pair counts as an escape only when the character after the
                        // pair is not a backslash, or when a fourth backslash follows, so longer
                        // runs of backslashes split differently than plain pairs.
                        if ((a < enums.Length - 1 && enums[a + 1].CompareTo("\\") == 0)
                            && ((a < enums.Length - 2 && enums[a + 2].CompareTo("\\") != 0)
                            || (a < enums.Length - 3 && enums[a + 3].CompareTo("\\") == 0)))
                        {
                            // The first character was already appended above, so appending it
                            // again keeps both characters of the escape pair while a++ skips the
                            // second.
                            if (b == id)
                                target[c++] = enums[a];
                            a++;
                            continue;
                        }
                        // A real separator undoes its own append and moves on to the next piece
                        // number.
                        if (b == id)
                            c--;
                        b++;
                    }
                    if (enums[a].CompareTo("|") == 0)
                    {
                        // A doubled pipe is an escape: both pipes stay in the output and the
                        // second one is skipped.
                        if (a < enums.Length - 1 && enums[a + 1].CompareTo("|") == 0)
                        {
                            if (b == id)
                                target[c++] = enums[a];
                            a++;
                            continue;
                        }
                        if (b == id)
                            c--;
                        b++;
                    }
                }
            }

            target[c] = null;
            string s = "";
            // Concatenating null entries adds nothing, so only the collected characters end up in
            // the result.
            for (a = 0; a < target.Length; a++)
            {
                s += target[a];
            }
            return s;
        }
    }
}
