/*
 * Holds process-wide static parameters that translate between canvas pixels and plan units, snap
 * points to a grid, and track both the visible area and a larger square virtual area centred on
 * the origin. Callers first run SetInitialParameter to derive the grid lengths, virtual area and
 * snap step, then SetDisplaySize and SetDisplayCenter, and then SetDisplayArea; SetVirtualArea()
 * can afterwards widen the virtual area to cover the display. Every conversion uses the factor
 * dotUnit * scale around displayCenterPoint, with the Y axis flipped. The remaining helpers build
 * on the same state: tolerant comparison, half-ken rounding, angle normalisation, zoom fitting,
 * grip detection and the stretch arithmetic used when a shape's vertex or side is dragged.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Reflection;
namespace Briveto.Madori.DB
{
    public class Coord
    {
        /// <summary>
        /// Used by OutputPorcessTime to write debug timing lines.
        /// </summary>
        private static readonly ILog Log4net = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Bound on the absolute value of display (pixel) coordinates in CheckCoordLimit;
        /// CheckDrawing applies it after converting a shape's corners to the canvas.
        /// </summary>
        public const double CoordLimit = 30000;
        /// <summary>
        /// Largest plan coordinate a computed joint may have; the same bound as CoordLimit.
        /// </summary>
        public const double MAX_LENGTH = CoordLimit;
        /// <summary>
        /// SetVirtualArea(int) receives this count and spans half of it on each side of the origin,
        /// i.e. from -25 to +25 half-ken lengths.
        /// </summary>
        public const int VirtualSizeKen = 50;
        /// <summary>
        /// Snap step lengths in plan units, all derived in SetInitialParameter and zero until it
        /// runs.
        /// </summary>
        public static int half12ShakuUnit = 0;
        public static int half8ShakuUnit = 0;
        public static int halfShakuUnit = 0;
        public static int shakuUnit = 0;
        public static int halfKenUnit = 0;
        /// <summary>
        /// Plan units per pixel at scale 1; every conversion multiplies or divides by dotUnit *
        /// scale.
        /// </summary>
        public static int dotUnit = 0;
        public static double scale = 0;
        /// <summary>
        /// Current snap step in plan units; a value of 0 makes ConvSnap return its input unchanged.
        /// </summary>
        public static int snapSize = 0;
        /// <summary>
        /// A value of -1 means OffSnap has no step saved.
        /// </summary>
        public static int snapSizeBackup = -1;
        /// <summary>
        /// Base tolerance added to every CompareValue margin; CorrectRadian uses it as its only
        /// margin.
        /// </summary>
        private const double EqualMargin = 0.001;
        public static double displayWidth = 0;
        public static double displayHeight = 0;
        /// <summary>
        /// Plan-unit point shown at the middle of the canvas; it is the origin of both conversion
        /// directions.
        /// </summary>
        public static BasePoint displayCenterPoint = new BasePoint();
        /// <summary>
        /// Visible area in plan units; only SetDisplayArea recomputes it.
        /// </summary>
        public static BasePoint displayMinPoint = new BasePoint();
        public static BasePoint displayMaxPoint = new BasePoint();
        /// <summary>
        /// Scrollable area in plan units, placed on half-ken multiples by SetVirtualArea(BasePoint,
        /// BasePoint).
        /// </summary>
        public static BasePoint virtualMinPoint = new BasePoint();
        public static BasePoint virtualMaxPoint = new BasePoint();
        public static int virtualWidth = 0;
        public static int virtualHeight = 0;
        /// <summary>
        /// Pick tolerance in plan units, equal to 3 pixels at the current scale, used by the
        /// vertex, side and same-point tests. SetVirtualArea and SetParameter refresh it.
        /// </summary>
        public static int DIST;
        public static DateTime startTime;
        public static DateTime endTime;
        /// <summary>
        /// Private constructor; every member is static and is used without an instance.
        /// </summary>
        Coord() { }
        public static void SetStartTime()
        {
            startTime = DateTime.Now;
        }
        /// <summary>
        /// Joins the arguments with '/' and appends the time of the last SetStartTime call and the
        /// current time. Without a prior SetStartTime, the start time is the DateTime default.
        /// </summary>
        public static void OutputPorcessTime(params string[] stringData)
        {
            endTime = DateTime.Now;
            String strBuf = "";
            for (int i = 0; i < stringData.Length; i++)
            {
                strBuf = strBuf + "/" + stringData[i];
            }
            strBuf = strBuf + " startTime" + startTime.ToLongTimeString();
            strBuf = strBuf + " endTime" + endTime.ToLongTimeString();
            Log4net.DebugFormat("{0}: {1}", MethodBase.GetCurrentMethod().Name, strBuf);
        }
        /// <summary>
        /// Returns 0 when the values differ by at most 0.001 + distValue, and otherwise the sign of
        /// value1 - value2. For example, (10.0005, 10) gives 0, and (12, 10, 1) gives 1. A NaN
        /// difference makes Math.Sign throw; the exception is caught, so NaN compares as equal.
        /// </summary>
        public static int CompareValue(double value1, double value2, double distValue = 0)
        {
            int result = 0;
            try
            {
                double valueBuf = value1 - value2;
                if (Math.Abs(valueBuf) <= EqualMargin + distValue)
                {
                    result = 0;
                }
                else
                {
                    result = Math.Sign(valueBuf);
                }
            }
            catch
            { }
            return result;
        }
        /// <summary>
        /// Mode 0 switches snapping off. Modes 4, 3, 2, 1 and -1 pick successively coarser steps,
        /// and any other value falls back to the half-shaku step.
        /// </summary>
        public static void SetSnapSize(int snapMode)
        {
            switch (snapMode)
            {
                case 0:
                    snapSize = 0;
                    break;
                case 4:
                    snapSize = half12ShakuUnit;
                    break;
                case 3:
                    snapSize = half8ShakuUnit;
                    break;
                case 2:
                    snapSize = halfShakuUnit;
                    break;
                case 1:
                    snapSize = shakuUnit;
                    break;
                case -1:
                    snapSize = halfKenUnit;
                    break;
                default:
                    snapSize = halfShakuUnit;
                    break;

            }
        }
        /// <summary>
        /// Example with halfKen 900: half12 = 75, half8 = 100, halfShaku = 150, shaku = 300 and
        /// halfKenUnit = 900. Because the larger steps are rebuilt from the truncated half-shaku
        /// value, halfKen 910 gives halfShaku 151 and halfKenUnit 906. dotUnit, scale and
        /// halfKenUnit must be set before SetVirtualArea, which uses them for the area and for
        /// DIST.
        /// </summary>
        public static void SetInitialParameter(int halfKen, int dotUnitValue, double scaleValue, int snapMode)
        {
            try
            {
                half12ShakuUnit = (int)(halfKen / 3.0 / 4.0);
                half8ShakuUnit = (int)(halfKen / 3.0 / 3.0);
                halfShakuUnit = (int)(halfKen / 3.0 / 2.0);
                shakuUnit = halfShakuUnit * 2;
                halfKenUnit = shakuUnit * 3;
                dotUnit = dotUnitValue;
                scale = scaleValue;
                SetVirtualArea(VirtualSizeKen);
                SetSnapSize(snapMode);
            }
            catch
            {
                throw;
            }
        }
        public static void SetDisplaySize(double width, double height)
        {
            try
            {
                displayWidth = width;
                displayHeight = height;
            }
            catch
            {
                throw;
            }
        }
        public static void SetDisplayCenter(BasePoint point)
        {
            try
            {
                displayCenterPoint.X = point.X;
                displayCenterPoint.Y = point.Y;
            }
            catch
            {
                throw;
            }
        }
        public static BasePoint GetDisplayCenter()
        {
            return displayCenterPoint;
        }
        /// <summary>
        /// Needs SetDisplaySize, SetDisplayCenter, dotUnit and scale to be set. Half the canvas
        /// size in plan units is laid on each side of the centre. For example, 800×600 pixels with
        /// dotUnit * scale = 10 and centre (0,0) gives (-4000,-3000) to (4000,3000).
        /// </summary>
        public static void SetDisplayArea()
        {
            try
            {
                displayMinPoint.X = displayCenterPoint.X - ConvToUnitLength(displayWidth) / 2;
                displayMinPoint.Y = displayCenterPoint.Y - ConvToUnitLength(displayHeight) / 2;
                displayMaxPoint.X = displayCenterPoint.X + ConvToUnitLength(displayWidth) / 2;
                displayMaxPoint.Y = displayCenterPoint.Y + ConvToUnitLength(displayHeight) / 2;
            }
            catch
            {
                throw;
            }
        }
        public static BasePoints GetDisplayArea()
        {
            BasePoints result = new BasePoints();
            try
            {
                result.point1 = displayMinPoint;
                result.point2 = displayMaxPoint;
            }
            catch
            {
                throw;
            }
            return result;
        }
        /// <summary>
        /// Grows the virtual area so it contains the display area, then makes it a square symmetric
        /// about the origin. A display edge that lies within the comparison tolerance of the
        /// current edge does not widen the area.
        /// </summary>
        public static void SetVirtualArea()
        {
            try
            {
                BasePoint newMin = new BasePoint();
                BasePoint newMax = new BasePoint();
                if (CompareValue(displayMinPoint.X, virtualMinPoint.X) < 0)
                {
                    newMin.X = displayMinPoint.X;
                }
                else
                {
                    newMin.X = virtualMinPoint.X;
                }
                if (CompareValue(displayMinPoint.Y, virtualMinPoint.Y) < 0)
                {
                    newMin.Y = displayMinPoint.Y;
                }
                else
                {
                    newMin.Y = virtualMinPoint.Y;
                }
                if (CompareValue(displayMaxPoint.X, virtualMaxPoint.X) > 0)
                {
                    newMax.X = displayMaxPoint.X;
                }
                else
                {
                    newMax.X = virtualMaxPoint.X;
                }
                if (CompareValue(displayMaxPoint.Y, virtualMaxPoint.Y) > 0)
                {
                    newMax.Y = displayMaxPoint.Y;
                }
                else
                {
                    newMax.Y = virtualMaxPoint.Y;
                }

                // Takes the largest magnitude among the four edges. For example, if the display
                // reaches X = 30000 while the virtual edges are ±22500, every edge becomes ±30000,
                // and the half-ken rounding with halfKenUnit 900 then widens this to ±30600.
                double checkValue = Math.Abs(newMin.X);
                if (CompareValue(checkValue, Math.Abs(newMin.Y)) < 0)
                {
                    checkValue = Math.Abs(newMin.Y);
                }
                if (CompareValue(checkValue, Math.Abs(newMax.X)) < 0)
                {
                    checkValue = Math.Abs(newMax.X);
                }
                if (CompareValue(checkValue, Math.Abs(newMax.Y)) < 0)
                {
                    checkValue = Math.Abs(newMax.Y);
                }
                newMin.X = -1 * checkValue;
                newMin.Y = -1 * checkValue;
                newMax.X = 1 * checkValue;
                newMax.Y = 1 * checkValue;
                SetVirtualArea(newMin, newMax);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// With size 50 and halfKenUnit 900, valueBuf = 50 * 900 / 2.0 = 22500, giving a 45000-unit
        /// square centred on the origin. The product size * halfKenUnit is taken in int arithmetic
        /// before the division.
        /// </summary>
        private static void SetVirtualArea(int size)
        {
            try
            {
                double valueBuf = size * halfKenUnit / 2.0;
                BasePoint min = new BasePoint(-1 * valueBuf, -1 * valueBuf);
                BasePoint max = new BasePoint(1 * valueBuf, 1 * valueBuf);
                SetVirtualArea(min, max);
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Orders the corners, then rounds them outward onto half-ken multiples, so the stored area
        /// never shrinks below the requested one for the negative minimum and positive maximum that
        /// both callers pass.
        /// </summary>
        private static void SetVirtualArea(BasePoint point1, BasePoint point2)
        {
            try
            {
                BasePoints points = CorrectRectangle(point1, point2);
                virtualMinPoint.X = LowerRoundHalfKen(points.point1.X);
                virtualMinPoint.Y = LowerRoundHalfKen(points.point1.Y);
                virtualMaxPoint.X = UpperRoundHalfKen(points.point2.X);
                virtualMaxPoint.Y = UpperRoundHalfKen(points.point2.Y);
                // Width and height are truncated to int after rounding.
                virtualWidth = (int)(virtualMaxPoint.X - virtualMinPoint.X);
                virtualHeight = (int)(virtualMaxPoint.Y - virtualMinPoint.Y);
                DIST = (int)ConvToUnitLength(3);
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Recomputes only DIST, for use after scale or dotUnit change without the virtual area
        /// being rebuilt.
        /// </summary>
        public static void SetParameter()
        {
            try
            {
                DIST = (int)ConvToUnitLength(3);
            }
            catch
            {
                throw;
            }
        }
        public static double GetVirtualWidth()
        {
            double width = 0;
            try
            {
                width = virtualWidth;
            }
            catch
            {
                throw;
            }
            return width;
        }
        public static double GetVirtualHeight()
        {
            double height = 0;
            try
            {
                height = virtualHeight;
            }
            catch
            {
                throw;
            }
            return height;
        }

        /// <summary>
        /// Orders each axis independently, so point1 holds both minima and point2 both maxima. For
        /// example, (5,1) and (2,4) give (2,1) and (5,4).
        /// </summary>
        public static BasePoints CorrectRectangle(BasePoint minPoint, BasePoint maxPoint)
        {
            BasePoints newPoints = new BasePoints();
            try
            {
                double bufX1 = minPoint.X;
                double bufY1 = minPoint.Y;
                double bufX2 = maxPoint.X;
                double bufY2 = maxPoint.Y;
                if (bufX1 < bufX2)
                {
                    newPoints.point1.X = bufX1;
                    newPoints.point2.X = bufX2;
                }
                else
                {
                    newPoints.point1.X = bufX2;
                    newPoints.point2.X = bufX1;
                }
                if (bufY1 < bufY2)
                {
                    newPoints.point1.Y = bufY1;
                    newPoints.point2.Y = bufY2;
                }
                else
                {
                    newPoints.point1.Y = bufY2;
                    newPoints.point2.Y = bufY1;
                }
            }
            catch
            {
                throw;
            }
            return newPoints;
        }
        /// <summary>
        /// The same ordering, applied in place to four loose values.
        /// </summary>
        public static void CorrectRectangle(ref double minX, ref double minY, ref double maxX, ref double maxY)
        {
            try
            {
                BasePoints newPoints = CorrectRectangle(new BasePoint(minX, minY), new BasePoint(maxX, maxY));
                minX = newPoints.point1.X;
                minY = newPoints.point1.Y;
                maxX = newPoints.point2.X;
                maxY = newPoints.point2.Y;
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Rounds to the nearest half-ken multiple, with halves rounded away from zero. With
        /// halfKenUnit 900, 1350 gives 1800 and -400 gives 0; exact multiples are returned
        /// unchanged.
        /// </summary>
        public static double RoundHalfKen(double value)
        {
            double result = 0;
            try
            {
                if (value % halfKenUnit == 0)
                {
                    result = value;
                }
                else if (value < 0)
                {
                    result = (Math.Sign(value) * (int)((Math.Abs(value) / halfKenUnit) + 0.5) * halfKenUnit);
                }
                else
                {
                    result = (Math.Sign(value) * (int)((Math.Abs(value) / halfKenUnit) + 0.5) * halfKenUnit);
                }
            }
            catch
            {
                throw;
            }
            return result;
        }
        /// <summary>
        /// Rounds toward positive infinity onto half-ken multiples. With halfKenUnit 900, 1000
        /// gives 1800 and -1000 gives -900.
        /// </summary>
        public static double UpperRoundHalfKen(double value)
        {
            double result = 0;
            try
            {
                if (value % halfKenUnit == 0)
                {
                    result = value;
                }
                else if (value < 0)
                {
                    result = (Math.Sign(value) * ((int)(Math.Abs(value) / halfKenUnit) + 1 + (Math.Sign(value) == -1 ? -1 : 0)) * halfKenUnit);
                }
                else
                {
                    result = (Math.Sign(value) * ((int)(Math.Abs(value) / halfKenUnit) + 1 + (Math.Sign(value) == -1 ? -1 : 0)) * halfKenUnit);
                }
            }
            catch
            {
                throw;
            }
            return result;
        }
        /// <summary>
        /// For negative values this rounds toward negative infinity, so -1000 becomes -1800 with
        /// halfKenUnit 900; exact multiples are returned as they are.
        /// </summary>
        public static double LowerRoundHalfKen(double value)
        {
            double result = 0;
            try
            {
                if (value % halfKenUnit == 0)
                {
                    result = value;
                }
                else if (value < 0)
                {
                    result = (Math.Sign(value) * ((int)(Math.Abs(value) / halfKenUnit) - Math.Sign(value)) * halfKenUnit);
                }
                else
                {
                    result = (Math.Sign(value) * ((int)(Math.Abs(value) / halfKenUnit) - Math.Sign(value)) * halfKenUnit);
                }
            }
            catch
            {
                throw;
            }
            return result;
        }
        /// <summary>
        /// Rounds to the nearest snap multiple, with halves rounded away from zero. With snapSize
        /// 150, 220 gives 150, 230 gives 300 and -230 gives -300, because the remainder keeps the
        /// sign of the value.
        /// </summary>
        public static double ConvSnap(double value)
        {
            double result = value;

            if (snapSize == 0)
            {
                return value;
            }

            double checkValue = value % snapSize;
            if (checkValue == 0)
            {
                return value;
            }

            if (Math.Abs(checkValue) < snapSize / 2.0)
            {
                return snapSize * ((int)(value / snapSize));
            }
            else
            {
                return snapSize * ((int)((value / snapSize)) + Math.Sign(value));
            }

        }
        /// <summary>
        /// Must be paired with OnSnap. A second OffSnap before OnSnap saves the already-cleared 0,
        /// so OnSnap then leaves snapping off.
        /// </summary>
        public static void OffSnap()
        {
            snapSizeBackup = snapSize;
            snapSize = 0;
        }
        /// <summary>
        /// Restores the saved step only when one exists, then clears the saved marker so a repeated
        /// OnSnap does nothing.
        /// </summary>
        public static void OnSnap()
        {
            if (snapSizeBackup != -1)
            {
                snapSize = snapSizeBackup;
            }
            snapSizeBackup = -1;
        }
        /// <summary>
        /// Pixel to plan unit; a tempScale of 0 means the current scale. Trace with an 800×600
        /// canvas, centre (0,0), dotUnit 10, scale 1 and pixel (500,100): X = (500-400)*10 = 1000
        /// and Y = (-100+300)*10 = 2000.
        /// </summary>
        public static BasePoint ConvToUnit(BasePoint displayPoint, bool snap = false, double tempScale = 0)
        {
            BasePoint unitPoint = new BasePoint();
            try
            {
                if (tempScale == 0)
                {
                    tempScale = scale;
                }
                unitPoint.X = displayCenterPoint.X + (1 * displayPoint.X - displayWidth / 2) * dotUnit * tempScale;
                // Pixel Y grows downward while plan Y grows upward, hence the negation.
                unitPoint.Y = displayCenterPoint.Y + (-1 * displayPoint.Y + displayHeight / 2) * dotUnit * tempScale;
                // Snapping acts on the converted plan values, not on pixels.
                if (snap)
                {
                    unitPoint.X = ConvSnap(unitPoint.X);
                    unitPoint.Y = ConvSnap(unitPoint.Y);
                }
            }
            catch
            {
                throw;
            }
            return unitPoint;
        }
        public static BasePoint ConvToUnit(double displayX, double displayY, bool snap = false)
        {
            BasePoint unitPoint = new BasePoint();
            try
            {
                BasePoint bufPoint = ConvToUnit(new BasePoint(displayX, displayY), snap);
                unitPoint.X = bufPoint.X;
                unitPoint.Y = bufPoint.Y;
            }
            catch
            {
                throw;
            }
            return unitPoint;
        }
        /// <summary>
        /// The axes are converted independently, so the dummy 0 on the other axis does not affect
        /// the result.
        /// </summary>
        public static Double ConvToUnitX(double displayX, bool snap = false)
        {
            return ConvToUnit(new BasePoint(displayX, 0), snap).X;
        }
        public static Double ConvToUnitY(double displayY, bool snap = false)
        {
            return ConvToUnit(new BasePoint(0, displayY), snap).Y;
        }
        /// <summary>
        /// Inverse of ConvToUnit, always at the current scale. Plan (1000,2000) in the setup traced
        /// above returns pixel (500,100).
        /// </summary>
        public static BasePoint ConvToDisplay(BasePoint unitPoint)
        {
            BasePoint displayPoint = new BasePoint();
            try
            {
                displayPoint.X = 1 * ((unitPoint.X - displayCenterPoint.X) / (dotUnit * scale)) + displayWidth / 2;
                displayPoint.Y = -1 * ((unitPoint.Y - displayCenterPoint.Y) / (dotUnit * scale)) + displayHeight / 2;
            }
            catch
            {
                throw;
            }
            return displayPoint;
        }
        public static BasePoint ConvToDisplay(double unitX, double unitY)
        {
            BasePoint displayPoint = new BasePoint();
            try
            {
                BasePoint bufPoint = ConvToDisplay(new BasePoint(unitX, unitY));
                displayPoint.X = bufPoint.X;
                displayPoint.Y = bufPoint.Y;
            }
            catch
            {
                throw;
            }
            return displayPoint;
        }
        public static Double ConvToDisplayX(double unitX)
        {
            return ConvToDisplay(new BasePoint(unitX, 0)).X;
        }
        public static Double ConvToDisplayY(double unitY)
        {
            return ConvToDisplay(new BasePoint(0, unitY)).Y;
        }
        /// <summary>
        /// A length needs no centre offset or axis flip; it is only scaled by dotUnit * scale.
        /// </summary>
        public static Double ConvToUnitLength(double displayLength)
        {
            return ConvToUnitLength(displayLength, scale);
        }
        public static double ConvToUnitLength(double displayLength, double tempScale)
        {
            double unitLength = 0;
            try
            {
                unitLength = displayLength * dotUnit * tempScale;
            }
            catch
            {
                throw;
            }
            return unitLength;
        }
        /// <summary>
        /// Divides by dotUnit * scale at the current scale.
        /// </summary>
        public static Double ConvToDisplayLength(double unitLength)
        {
            try
            {
                ConvToDisplayLength(unitLength, scale);
            }
            catch
            {
                throw;
            }
            return ConvToDisplayLength(unitLength, scale);
        }
        public static double ConvToDisplayLength(double unitLength, double tempScale)
        {
            double displayLength = 0;
            try
            {
                displayLength = unitLength / (dotUnit * tempScale);
            }
            catch
            {
                throw;
            }
            return displayLength;
        }
        /// <summary>
        /// Distance from the virtual area's left edge to the display centre, in plan units. For
        /// example, a left edge of -22500 and a centre X of 0 give 22500.
        /// </summary>
        public static double GetHorizontalOffset()
        {
            double offset = 0;
            try
            {
                offset = displayCenterPoint.X - virtualMinPoint.X;
            }
            catch
            {
                throw;
            }
            return offset;
        }
        /// <summary>
        /// Measured from the top edge, the maximum Y, because display rows run downward from there.
        /// </summary>
        public static double GetVerticalOffset()
        {
            double offset = 0;
            try
            {
                offset = virtualMaxPoint.Y - displayCenterPoint.Y;
            }
            catch
            {
                throw;
            }
            return offset;
        }
        /// <summary>
        /// Expects already ordered corners. Touching edges count as overlap, and any exception
        /// yields false.
        /// </summary>
        public static bool CheckOverlap(BasePoint minPoint, BasePoint maxPoint)
        {
            try
            {
                if (maxPoint.X < displayMinPoint.X
                    || maxPoint.Y < displayMinPoint.Y
                    || minPoint.X > displayMaxPoint.X
                    || minPoint.Y > displayMaxPoint.Y)
                {
                    return false;
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// True only when every coordinate's magnitude is at most CoordLimit; an exception leaves
        /// it false.
        /// </summary>
        public static bool CheckCoordLimit(BasePoint minPoint, BasePoint maxPoint)
        {
            bool result = false;
            try
            {
                double valueBuf1 = Math.Abs(minPoint.X);
                double valueBuf2 = Math.Abs(minPoint.Y);
                double valueBuf3 = Math.Abs(maxPoint.X);
                double valueBuf4 = Math.Abs(maxPoint.Y);
                if (valueBuf1 > CoordLimit ||
                    valueBuf2 > CoordLimit ||
                    valueBuf3 > CoordLimit ||
                    valueBuf4 > CoordLimit)
                {
                    result = false;
                }
                else
                {
                    result = true;
                }
            }
            catch
            { }
            return result;
        }
        /// <summary>
        /// A shape is drawn only if its ordered box overlaps the visible area in plan units and its
        /// corners, once converted to pixels, stay within ±CoordLimit.
        /// </summary>
        public static bool CheckDrawing(BasePoint minPoint, BasePoint maxPoint)
        {
            bool result = false;
            try
            {
                BasePoints unitPoints = Coord.CorrectRectangle(minPoint, maxPoint);
                if (!CheckOverlap(unitPoints.point1, unitPoints.point2))
                {
                    result = false;
                }
                else
                {
                    // Converts the corners as given; order does not matter here because only
                    // absolute values are tested.
                    BasePoint checkMin = ConvToDisplay(minPoint);
                    BasePoint checkMax = ConvToDisplay(maxPoint);
                    if (!CheckCoordLimit(checkMin, checkMax))
                    {
                        result = false;
                    }
                    else
                    {
                        result = true;
                    }
                }
            }
            catch
            { }
            return result;
        }
        public static bool CheckDrawing(double minX, double minY, double maxX, double maxY)
        {
            try
            {
                return CheckDrawing(new BasePoint(minX, minY), new BasePoint(maxX, maxY));
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the negated midpoint of the two points' Y values when mode is 0, and of their X
        /// values otherwise. This is the form MirrorCalc takes as vect to reflect about that
        /// midpoint; for example, Y values 2 and 6 give -4.
        /// </summary>
        public static double GetVectMirror(int mode, DispPoint point1, DispPoint point2, bool origin = false)
        {
            double result;
            double buf1X = point1.X;
            double buf1Y = point1.Y;
            double buf2X = point2.X;
            double buf2Y = point2.Y;

            // When origin is set and the magnitudes differ beyond 0.0011, the coordinate with the
            // smaller magnitude is replaced by the larger magnitude taken as positive before the
            // midpoint is computed.
            if (origin)
            {
                if (mode == 0)
                {
                    double valueBufY1 = Math.Abs(buf1Y);
                    double valueBufY2 = Math.Abs(buf2Y);
                    if (CompareValue(valueBufY1, valueBufY2, 0.0001) < 0)
                    {
                        buf1Y = buf2Y * Math.Sign(buf2Y);
                    }
                    if (CompareValue(valueBufY1, valueBufY2, 0.0001) > 0)
                    {
                        buf2Y = buf1Y * Math.Sign(buf1Y);
                    }
                }
                else
                {
                    double valueBufX1 = Math.Abs(buf1X);
                    double valueBufX2 = Math.Abs(buf2X);
                    if (CompareValue(valueBufX1, valueBufX2, 0.0001) < 0)
                    {
                        buf1X = buf2X * Math.Sign(buf2X);
                    }
                    if (CompareValue(valueBufX1, valueBufX2, 0.0001) > 0)
                    {
                        buf2X = buf1X * Math.Sign(buf1X);
                    }
                }
            }

            if (mode == 0)
            {
                result = buf1Y + (buf2Y - buf1Y) / 2.0;
            }
            else
            {
                result = buf1X + (buf2X - buf1X) / 2.0;
            }
            result = result * (-1.0);
            return result;
        }

        /// <summary>
        /// Returns 1/scale, optionally truncated (not rounded) to round decimals. For example,
        /// scale 0.3 with round 2 gives 3.33.
        /// </summary>
        public static double GetScale(double round = 0)
        {
            double result = 1.0 / (double)scale;
            if (round > 0)
            {
                for (int i = 0; i < round; i++)
                {
                    result = result * 10;
                }
                result = Math.Floor(result);
                for (int i = 0; i < round; i++)
                {
                    result = result / 10;
                }
            }
            return result;
        }

        public static int GetFitScale(List<double> scaleList, DispPoint recMin, DispPoint recMax)
        {
            return GetFitScale(scaleList, (BasePoint)recMin, (BasePoint)recMax);
        }
        /// <summary>
        /// Adds one shaku to the box's width and height as a margin, then returns the first index,
        /// in list order, whose scale lets the canvas hold the box. If none fits, the last index is
        /// returned; an empty list returns 0.
        /// </summary>
        public static int GetFitScale(List<double> scaleList, BasePoint recMin, BasePoint recMax)
        {
            int result = 0;
            BasePoints unitPoints = Coord.CorrectRectangle(recMin, recMax);
            double fitWidth = unitPoints.point2.X - unitPoints.point1.X + shakuUnit;
            double fitHeight = unitPoints.point2.Y - unitPoints.point1.Y + shakuUnit;
            for (int i = 0; i < scaleList.Count; i++)
            {
                result = i;
                double unitDispWidth = Coord.ConvToUnitLength(displayWidth, scaleList[result]);
                double unitDispHeight = Coord.ConvToUnitLength(displayHeight, scaleList[result]);
                if (fitWidth <= unitDispWidth && fitHeight <= unitDispHeight)
                {
                    break;
                }
            }
            return result;
        }
        /// <summary>
        /// Starts at scaleList[0] and adds scaleStep until the canvas holds the box plus a
        /// one-shaku margin. For example, a 6300-unit width on an 800-pixel canvas with dotUnit 10
        /// needs a scale of at least 0.7875, so starting at 0.5 with step 0.1 stops at about 0.8. A
        /// positive step and nonzero canvas size and dotUnit are required for the loop to end; an
        /// empty list throws.
        /// </summary>
        public static Double GetFitScaleStepless(List<double> scaleList, BasePoint recMin, BasePoint recMax, double scaleStep = 0.1)
        {
            double result = scaleList[0];
            BasePoints unitPoints = Coord.CorrectRectangle(recMin, recMax);
            double fitWidth = unitPoints.point2.X - unitPoints.point1.X + shakuUnit;
            double fitHeight = unitPoints.point2.Y - unitPoints.point1.Y + shakuUnit;
            bool loop = true;
            while (loop)
            {
                double unitDispWidth = Coord.ConvToUnitLength(displayWidth, result);
                double unitDispHeight = Coord.ConvToUnitLength(displayHeight, result);
                if (fitWidth <= unitDispWidth && fitHeight <= unitDispHeight)
                {
                    loop = false;
                }
                else
                {
                    result += scaleStep;
                }
            }
            return result;
        }

        public static BasePoint GetFitCenter(DispPoint recMin, DispPoint recMax)
        {
            return GetFitCenter((BasePoint)recMin, (BasePoint)recMax);
        }
        /// <summary>
        /// Returns the centre of the ordered box; the display centre used to initialise the result
        /// is always overwritten.
        /// </summary>
        public static BasePoint GetFitCenter(BasePoint recMin, BasePoint recMax)
        {
            BasePoint result = new BasePoint(displayCenterPoint.X, displayCenterPoint.Y);
            BasePoints unitPoints = Coord.CorrectRectangle(recMin, recMax);
            double fitWidth = unitPoints.point2.X - unitPoints.point1.X;
            double fitHeight = unitPoints.point2.Y - unitPoints.point1.Y;
            result.X = unitPoints.point1.X + fitWidth / 2;
            result.Y = unitPoints.point1.Y + fitHeight / 2;
            return result;
        }

        /// <summary>
        /// Computes -val - 2*vect, which reflects val about -vect. For example, MirrorCalc(-4, 1) =
        /// 7, the reflection of 1 about 4.
        /// </summary>
        public static double MirrorCalc(double vect, double val)
        {
            double out_val;
            out_val = val + vect;
            out_val = -vect - out_val;
            return out_val;
        }

        /// <summary>
        /// Finds the first point within DIST of pos; GetSamPoint reports such a match as 0. Only
        /// 2-point and 4-point lists yield a type. With any other count the loop runs on and -1 is
        /// returned, as it is when nothing is within reach.
        /// </summary>
        public static int GetVertexType(List<BasePoint> list, BasePoint pos)        //頂点を掴んだか
        {
            BaseGeo geo = new BaseGeo();
            int pos_type;
            int pos_num;

            for (pos_num = 0; pos_num < list.Count; pos_num++)
            {
                if (geo.GetSamPoint(pos, list[pos_num], DIST) == 0)
                {
                    switch (list.Count)
                    {
                        case 2:
                            pos_type = GetVertexType2(pos_num);
                            return pos_type;
                        case 4:
                            pos_type = GetVertexType4(pos_num);
                            return pos_type;
                    }
                }
            }
            return -1;
        }


        /// <summary>
        /// Fixes the corner order of a 4-point rectangle list: left-bottom, left-top, right-top,
        /// right-bottom.
        /// </summary>
        private static int GetVertexType4(int index)
        {
            switch (index)
            {
                case 0:
                    return (int)VertexType.LeftBottom;
                case 1:
                    return (int)VertexType.LeftTop;
                case 2:
                    return (int)VertexType.RightTop;
                case 3:
                    return (int)VertexType.RightBottom;
                default:
                    return -1;
            }
        }

        private static int GetVertexType2(int index)
        {
            switch (index)
            {
                case 0:
                    return (int)VertexType.Start;
                case 1:
                    return (int)VertexType.End;
                default:
                    return -1;
            }
        }


        /// <summary>
        /// Returns -1 unless pos1 lies on one of the polygon's edges. Otherwise it compares against
        /// the same corner order as GetVertexType4: list[0] supplies the left X, list[1] the top Y,
        /// list[2] the right X and list[3] the bottom Y. A side is chosen only when pos1 is on that
        /// coordinate and pos2 has moved off it, with sides tried in the order left, top, right,
        /// bottom.
        /// </summary>
        public static int GetSideType(List<BasePoint> list, BasePoint pos1, BasePoint pos2)    //｜線分をつかんだか
        {
            BaseGeo geo = new BaseGeo();
            bool sam_sen = false;
            // Closes the polygon by appending the first point to the caller's own list, so the
            // list holds one more point after the call.
            list.Add(list[0]);
            for (int i = 0; i < list.Count - 1; i++)
            {
                if (geo.GetLineLR(list[i], list[i + 1], pos1, true) == 0)
                {
                    sam_sen = true;
                }
            }
            if (sam_sen == false)
            {
                return -1;
            }
            if (CompareValue(pos1.X, list[0].X, DIST) == 0 && CompareValue(pos2.X, list[0].X, DIST) != 0)
            {
                return (int)SideType.Left;
            }
            if (CompareValue(pos1.Y, list[1].Y, DIST) == 0 && CompareValue(pos2.Y, list[1].Y, DIST) != 0)
            {
                return (int)SideType.Top;
            }
            if (CompareValue(pos1.X, list[2].X, DIST) == 0 && CompareValue(pos2.X, list[2].X, DIST) != 0)
            {
                return (int)SideType.Right;
            }
            if (CompareValue(pos1.Y, list[3].Y, DIST) == 0 && CompareValue(pos2.Y, list[3].Y, DIST) != 0)
            {
                return (int)SideType.Bottom;
            }
            return -1;
        }

        /// <summary>
        /// Index-to-side mapping in the same order as the corner lists.
        /// </summary>
        private static int GetSideType(int index)
        {
            switch (index)
            {
                case 0:
                    return (int)SideType.Left;
                case 1:
                    return (int)SideType.Top;
                case 2:
                    return (int)SideType.Right;
                case 3:
                    return (int)SideType.Bottom;
                default:
                    return -1;
            }
        }


        /// <summary>
        /// Moves originX linearly within the span x1..x2 when a left or right grip is dragged by
        /// vectX. A span of 0.0001 or less, an unmatched posNum or any exception returns originX
        /// unchanged. The mirror flag is only ever set here, never cleared, so it accumulates
        /// across calls.
        /// </summary>
        public static double CalcDeformationVolumeX(double vectX, int posNum, double x1, double x2, double originX, ref bool mirror)
        {
            double calc_val = originX;
            double org_x2;
            double move_x1;

            try
            {
                if (Math.Abs(x2 - x1) > 0.0001)
                {
                    switch (posNum)
                    {
                        case (int)VertexType.LeftBottom:
                        case (int)VertexType.LeftTop:
                        case (int)SideType.Left:

                            move_x1 = x1 + vectX;

                            // Example with x1 0, x2 100, vectX 150 and originX 50: the left edge
                            // would pass 100, so 50 is reflected about 100 to 150, and the new
                            // left edge becomes 50. The mapping below then yields 125, the middle
                            // of the flipped span 100..150.
                            if (move_x1 > x2)      //移動前と移動後の幅が逆転するか
                            {
                                calc_val = MirrorCalc(-x2, calc_val);
                                move_x1 = x2 - vectX - (x1 - x2);
                                if (mirror == false)
                                {
                                    mirror = true;
                                }
                            }
                            // Maps the relative position in [x1, x2] onto [move_x1, x2]. With x1
                            // 0, x2 100, vectX 20 and originX 50, the result is 0.5 * 80 + 20 =
                            // 60.
                            calc_val = ((calc_val - x1) / (x2 - x1)) * (x2 - move_x1) + move_x1;
                            break;

                        case (int)VertexType.RightTop:
                        case (int)VertexType.RightBottom:
                        case (int)SideType.Right:
                            // A right grip stretches the span to [x1, x2 + vectX]. With the same
                            // numbers, 50 becomes 0.5 * 120 = 60; crossing x1 reflects about x1 in
                            // the same way as the left case.
                            org_x2 = x2 + vectX;
                            if (org_x2 < x1)
                            {
                                calc_val = MirrorCalc(-x1, calc_val);
                                org_x2 = x1 - vectX - (x2 - x1);
                                if (mirror == false)
                                {
                                    mirror = true;
                                }
                            }
                            calc_val = ((calc_val - x1) / (x2 - x1)) * (org_x2 - x1) + x1;
                            break;

                    }
                }
            }
            catch
            {
                calc_val = originX;
            }
            finally
            {
                originX = calc_val;
            }
            return originX;
        }

        /// <summary>
        /// The vertical counterpart: Start and the bottom grips move y1, while End and the top
        /// grips move y2. The same reflection, mirror flag and unchanged-result cases apply.
        /// </summary>
        public static double CalcDeformationVolumeY(double vectY, int posNum, double y1, double y2, double originY, ref bool mirror)
        {
            double calc_val = originY;
            double org_y2;
            double move_y1;
            try
            {
                if (Math.Abs(y2 - y1) > 0.0001)
                {
                    switch (posNum)
                    {
                        case (int)VertexType.Start:
                        case (int)VertexType.LeftBottom:
                        case (int)VertexType.RightBottom:
                        case (int)SideType.Bottom:
                            move_y1 = y1 + vectY;
                            if (move_y1 > y2)      //移動前と移動後の幅が逆転するか
                            {
                                calc_val = MirrorCalc(-y2, calc_val);
                                move_y1 = y2 - vectY - (y1 - y2);
                                if (mirror == false)
                                {
                                    mirror = true;
                                }
                            }
                            calc_val = ((calc_val - y1) / (y2 - y1)) * (y2 - move_y1) + move_y1;
                            break;

                        case (int)VertexType.End:
                        case (int)VertexType.LeftTop:
                        case (int)VertexType.RightTop:
                        case (int)SideType.Top:
                            org_y2 = y2 + vectY;
                            if (org_y2 < y1)
                            {
                                calc_val = MirrorCalc(-y1, calc_val);
                                org_y2 = y1 - vectY - (y2 - y1);
                                if (mirror == false)
                                {
                                    mirror = true;
                                }
                            }
                            calc_val = ((calc_val - y1) / (y2 - y1)) * (org_y2 - y1) + y1;
                            break;
                    }
                }
            }
            catch
            {
                calc_val = originY;
            }
            finally
            {
                originY = calc_val;
            }
            return originY;
        }

        /// <summary>
        /// Projects pos perpendicularly onto the line through lpos1 and lpos2. If GetVerticalLine
        /// fails, lpos1 is returned. Otherwise GetLineLR2 classifies the foot: code 0 keeps it, the
        /// two MODE_SIDEBAR codes replace it with lpos1 or lpos2, and any other code falls back to
        /// lpos1.
        /// </summary>
        public static BasePoint GetNearPoint(BasePoint lpos1, BasePoint lpos2, BasePoint pos)       //最も近い座標を返す
        {
            BaseGeo geo = new BaseGeo();
            BasePoint cross_pos = new BasePoint(0, 0);
            double D = 0;

            if (geo.GetVerticalLine(lpos1, lpos2, pos, ref cross_pos, ref D) != 0)
            {
                return lpos1;
            }

            switch (geo.GetLineLR2(lpos1, lpos2, cross_pos))
            {
                case 0:
                    break;
                case (int)DefInfo.MODE_SIDEBAR1:
                    cross_pos = lpos1;
                    break;
                case (int)DefInfo.MODE_SIDEBAR2:
                    cross_pos = lpos2;
                    break;
                default:
                    cross_pos = lpos1;
                    break;
            }
            return cross_pos;
        }

        public static Double GetLength(BasePoint pos1, BasePoint pos2)
        {
            BaseGeo geo = new BaseGeo();

            double len = geo.GetLineLen(pos1, pos2);
            return len;
        }

        /// <summary>
        /// Same point means GetSamPoint returns 0 with the DIST pick tolerance.
        /// </summary>
        public static bool SamaPont(BasePoint pos1, BasePoint pos2)
        {
            BaseGeo geo = new BaseGeo();
            if (geo.GetSamPoint(pos1, pos2, DIST) != 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// True when either coordinate matches within DIST plus the base margin, so points sharing
        /// one axis count.
        /// </summary>
        public static bool SamaPontXorY(BasePoint pos1, BasePoint pos2)
        {
            if (CompareValue(pos1.X, pos2.X, DIST) == 0 || CompareValue(pos1.Y, pos2.Y, DIST) == 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Passes the point through SnapPoint and then UnitPoint and writes the result back into
        /// the caller's Point through ref.
        /// </summary>
        public static void FitSnap(ref System.Windows.Point pos)
        {
            SnapPoint buf = new SnapPoint(pos.X, pos.Y);
            UnitPoint result = new UnitPoint(buf.X, buf.Y);

            pos.X = result.X;
            pos.Y = result.Y;
        }

        /// <summary>
        /// Normalises to [0, 360) with a 0.01 tolerance. For example, 370 gives 10 and -90 gives
        /// 270. Values within about 0.011 of a multiple of 360 become exactly 0, and values near
        /// ±180 are pinned to 180.
        /// </summary>
        public static Double CorrectDegree(double degree)
        {
            while (CompareValue(degree - 360, 0, 0.01) >= 0)
            {
                degree -= 360;
            }
            while (CompareValue(degree + 360, 0, 0.01) <= 0)
            {
                degree += 360;
            }

            if (CompareValue(degree, 0, 0.01) == 0)
            {
                degree = 0; //0のとき -0になってしまう
            }
            if (CompareValue(Math.Abs(degree), 180, 0.01) == 0)
            {
                degree = Math.Sign(degree) * 180;
            }
            if (degree < 0)
            {
                degree = 360 + degree;
            }
            return degree;
        }

        /// <summary>
        /// Same normalisation in radians, giving [0, 2π) with a 0.002 combined tolerance; values
        /// near ±π are pinned to π.
        /// </summary>
        public static Double CorrectRadian(double radian)
        {
            while (CompareValue(radian - 6.28318530718, 0, EqualMargin) >= 0)
            {
                radian -= 6.28318530718;
            }
            while (CompareValue(radian + 6.28318530718, 0, EqualMargin) <= 0)
            {
                radian += 6.28318530718;
            }
            if (CompareValue(radian, 0, EqualMargin) == 0)
            {
                radian = 0; //0のとき -0になってしまう
            }
            if (CompareValue(Math.Abs(radian), 3.14159265359, EqualMargin) == 0)
            {
                radian = Math.Sign(radian) * 3.14159265359;
            }
            if (radian < 0)
            {
                radian = 6.28318530718 + radian;
            }
            return radian;
        }
        /// <summary>
        /// Normalises first, so the returned radian value lies in [0, 2π).
        /// </summary>
        public static Double ConvToRadian(double degree)
        {
            BaseGeo geo = new BaseGeo();
            double buf = geo.GetDegreeToRadian(CorrectDegree(degree));
            return buf;
        }
        public static Double ConvToDegree(double radian)
        {
            BaseGeo geo = new BaseGeo();
            double buf = geo.GetRadianToDegree(CorrectRadian(radian));
            return buf;

        }

        /// <summary>
        /// Returns the bounding box of the points. An empty list leaves point1 at Double.MaxValue
        /// and point2 at Double.MinValue, while an exception such as a null list leaves both
        /// corners at (0,0).
        /// </summary>
        public static BasePoints GetMinMaxFromPointList(List<BasePoint> pointList)
        {
            BasePoints result = new BasePoints(new BasePoint(0, 0), new BasePoint(0, 0));
            try
            {
                double minX = Double.MaxValue;
                double minY = Double.MaxValue;
                double maxX = Double.MinValue;
                double maxY = Double.MinValue;
                foreach (BasePoint point in pointList)
                {
                    if (point.X < minX)
                    {
                        minX = point.X;
                    }
                    if (point.Y < minY)
                    {
                        minY = point.Y;
                    }

                    if (maxX < point.X)
                    {
                        maxX = point.X;
                    }
                    if (maxY < point.Y)
                    {
                        maxY = point.Y;
                    }

                }
                result.point1.X = minX;
                result.point1.Y = minY;
                result.point2.X = maxX;
                result.point2.Y = maxY;
            }
            catch
            { }
            return result;
        }

    }
}
