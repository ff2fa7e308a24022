/*
 * Tests for the static Coord display-to-plan conversion, the geometry routines in BaseGeo and
 * BaseMath, and the drawing elements: line, polyline, area, rectangle, ellipse, track and group.
 * View puts Coord into one known view. It also turns plan coordinates into the display points that
 * the elements' mouse methods take, builds square areas, and saves an element and loads it back
 * through a plan-file record. Coord is static and shared, so every test class joins the "Coord"
 * collection, which runs without parallelism. Each test starts with View.Reset. Tests that change
 * the scale or the snap also call it again at the end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Briveto.Madori.Common;
using Briveto.Madori.DB;
using Xunit;

namespace Calsarix.Tests
{
    /// <summary>Coord is static: every class that sets it runs in this one collection.</summary>
    [CollectionDefinition("Coord", DisableParallelization = true)]
    public class CoordCollection { }

    /// <summary>
    /// An 800x600 view centred on the plan origin, 10 plan units a pixel, no snap, so display
    /// (400 + x/10, 300 - y/10) is plan (x, y) and the click tolerance Coord.DIST is 30 units.
    /// </summary>
    static class View
    {
        /// <summary>
        /// Puts back the shared Coord state that other tests may have changed. SetDisplayArea is
        /// called last, after the size and centre it depends on have been set.
        /// </summary>
        public static void Reset()
        {
            Coord.SetInitialParameter(900, 10, 1.0, 0);
            Coord.SetDisplaySize(800, 600);
            Coord.SetDisplayCenter(new BasePoint(0, 0));
            Coord.SetDisplayArea();
        }

        /// <summary>
        /// D and S go from a plan point to the pixel that shows it. For example, plan (1000, 1000)
        /// becomes (500, 200), as the CoordTests asserts check. As the snap test shows, X on a
        /// DispPoint reads back the plain plan value, while X on a SnapPoint reads back the snapped
        /// plan value.
        /// </summary>
        public static DispPoint D(double x, double y) => new DispPoint(400 + x / 10, 300 - y / 10);
        public static SnapPoint S(double x, double y) => new SnapPoint(400 + x / 10, 300 - y / 10);
        public static BasePoint P(double x, double y) => new BasePoint(x, y);

        /// <summary>
        /// Lists the corners as (x1,y1), (x1,y2), (x2,y2), (x2,y1): up the left edge, across the
        /// top, then down the right. PosNum is set to match PosList by hand, so the area's two
        /// records of its vertex count agree.
        /// </summary>
        public static BaseArea Square(double x1, double y1, double x2, double y2)
        {
            var area = new BaseArea();
            area.PosList.AddRange(new[] { P(x1, y1), P(x1, y2), P(x2, y2), P(x2, y1) });
            area.PosNum = 4;
            return area;
        }

        /// <summary>Saves the element as a record of a plan file and loads it back the way
        /// ElemDB.LoadElement does: header line, then the element's own Load.</summary>
        public static T RoundTrip<T>(T elem, out string[] header) where T : BaseElement, new()
        {
            // Flush moves the StreamWriter's buffer into the stream before ToArray copies it.
            // Without it the reader could see an empty record. The header is split on commas, and
            // then Load goes on from the reader's position just after it. Both Save and Load must
            // report success.
            var stream = new MemoryStream();
            var writer = new StreamWriter(stream);
            Assert.True(elem.Save(writer));
            writer.Flush();
            var reader = new StreamReader(new MemoryStream(stream.ToArray()));
            header = new FileReadLine().GetReadLine(reader, ',');
            var loaded = new T();
            Assert.True(loaded.Load(ref reader));
            return loaded;
        }
    }

    [Collection("Coord")]
    public class CoordTests
    {
        [Fact]
        public void DisplayAndPlanCoordinatesConvertBothWaysWithTheYAxisFlipped()
        {
            View.Reset();
            // Display x 500 is 100 pixels right of the centre at 400, so it maps to 1000 units.
            // Display y 200 is 100 pixels above 300, and because y is flipped it maps to +1000. A
            // length of 3 pixels is 30 units.
            BasePoint unit = Coord.ConvToUnit(500, 200);
            Assert.Equal(new[] { 1000.0, 1000.0 }, new[] { unit.X, unit.Y });
            BasePoint disp = Coord.ConvToDisplay(1000, 1000);
            Assert.Equal(new[] { 500.0, 200.0 }, new[] { disp.X, disp.Y });
            Assert.Equal(30, Coord.ConvToUnitLength(3));
            Assert.Equal(3, Coord.ConvToDisplayLength(30));

            // Zooming out to scale 2 doubles the plan length of a pixel; GetScale is 1/scale,
            // truncated to the given decimals.
            Coord.scale = 2.0;
            // At scale 2 each pixel covers 20 units, so (500 - 400) * 20 = 2000.
            Assert.Equal(2000, Coord.ConvToUnitX(500));
            Coord.scale = 0.3;
            // 1/0.3 is 3.333…, which is cut to 3.33 at two decimals. With 0.0 passed, the whole
            // quotient comes back.
            Assert.Equal(3.33, Coord.GetScale(2), 10);
            Assert.Equal(1 / 0.3, Coord.GetScale(0.0));
            // Puts the scale back to 1.0 for the next test in the collection.
            View.Reset();
        }

        [Fact]
        public void SnapRoundsToTheNearestStepAndOffSnapSuspendsIt()
        {
            View.Reset();
            Coord.SetSnapSize(2);   // half a shaku: 150
            // 200 rounds to 150, because it is 50 from 150 and 100 from 300.
            Assert.Equal(150, Coord.ConvSnap(200));
            // 230 is 80 from 150 and 70 from 300, so it rounds up to 300. The -230 case rounds the
            // same way with its sign flipped.
            Assert.Equal(300, Coord.ConvSnap(230));
            Assert.Equal(-300, Coord.ConvSnap(-230));
            // The same plan x of 230 stays 230 as a DispPoint, but snaps to 300 as a SnapPoint.
            Assert.Equal(230, View.D(230, 0).X);
            Assert.Equal(300, View.S(230, 0).X);

            // OffSnap keeps the step size of 150, so OnSnap brings the same rounding back without
            // another SetSnapSize call.
            Coord.OffSnap();
            Assert.Equal(230, Coord.ConvSnap(230));
            Coord.OnSnap();
            Assert.Equal(300, Coord.ConvSnap(230));
            // Clears the snap size so the tests that follow work with raw coordinates.
            View.Reset();
        }

        [Fact]
        public void HandleCodesNameTheCornersAndSidesThatTheDeformationMoves()
        {
            View.Reset();
            var corners = new List<BasePoint> { View.P(0, 0), View.P(0, 1000), View.P(1000, 1000), View.P(1000, 0) };
            // (1010, 990) is within the 30-unit tolerance of the corner (1000, 1000), so it counts
            // as the RightTop handle. A two-point list names its ends instead, so (1000, 10) is
            // End. The centre (500, 500) is near no vertex and gives -1.
            Assert.Equal(VertexType.RightTop, Coord.GetVertexType(corners, View.P(1010, 990)));
            Assert.Equal(VertexType.End, Coord.GetVertexType(new List<BasePoint> { View.P(0, 0), View.P(1000, 0) }, View.P(1000, 10)));
            Assert.Equal(-1, Coord.GetVertexType(corners, View.P(500, 500)));
            // The side is found from the grabbed point on the edge x = 0 together with the second
            // point, (-200, 500). An edge point on y = 1000 gives Top.
            Assert.Equal(SideType.Left, Coord.GetSideType(new List<BasePoint>(corners), View.P(0, 500), View.P(-200, 500)));
            Assert.Equal(SideType.Top, Coord.GetSideType(new List<BasePoint>(corners), View.P(500, 1000), View.P(500, 1200)));

            // Dragging a side by 200 stretches the box: the dragged edge moves, the opposite edge
            // stays, points between move in proportion.
            bool mirror = false;
            // These calls drag the left side by 200 across a box that runs from 0 to 1000. The
            // left edge at x 0 moves to 200, and the right edge at x 1000 stays put.
            Assert.Equal(200, Coord.CalcDeformationVolumeX(200, SideType.Left, 0, 1000, 0, ref mirror));
            Assert.Equal(1000, Coord.CalcDeformationVolumeX(200, SideType.Left, 0, 1000, 1000, ref mirror));
            // For the right side, x 1000 moves to 1200. Dragging the top works the same way along
            // y.
            Assert.Equal(1200, Coord.CalcDeformationVolumeX(200, SideType.Right, 0, 1000, 1000, ref mirror));
            Assert.Equal(1200, Coord.CalcDeformationVolumeY(200, SideType.Top, 0, 1000, 1000, ref mirror));
            // When the bottom moves from 0 to 200, the box becomes 200..1000. A point at y 500,
            // halfway up, goes to 200 + 0.5 * 800 = 600.
            Assert.Equal(600, Coord.CalcDeformationVolumeY(200, SideType.Bottom, 0, 1000, 500, ref mirror));
            // A Start vertex handle moves its end by the full 200, just as a side does.
            Assert.Equal(200, Coord.CalcDeformationVolumeY(200, VertexType.Start, 0, 1000, 0, ref mirror));
            // None of these drags sets the mirror flag.
            Assert.False(mirror);
        }
    }

    [Collection("Coord")]
    public class GeometryTests
    {
        [Fact]
        public void PointInAreaIsOneInsideZeroOutsideAndTwoOnTheBoundary()
        {
            View.Reset();
            var square = View.Square(0, 0, 1000, 1000).PosList;
            var geo = new BaseGeo();
            // A point strictly inside returns 1, and one outside returns 0. Points on an edge
            // return 2, both at the middle of the right edge and at (10, 0) on the bottom edge
            // close to a corner.
            Assert.Equal(1, geo.CheakAreaInOut(square, View.P(500, 500)));
            Assert.Equal(0, geo.CheakAreaInOut(square, View.P(1500, 500)));
            Assert.Equal(2, geo.CheakAreaInOut(square, View.P(1000, 500)));
            Assert.Equal(2, geo.CheakAreaInOut(square, View.P(10, 0)));
            // Two points make no area, and the result is -1.
            Assert.Equal(-1, geo.CheakAreaInOut(square.GetRange(0, 2), View.P(500, 500)));
        }

        [Fact]
        public void LinesCrossAtTheirIntersectionAndSegmentsOnlyWhereTheyMeet()
        {
            View.Reset();
            var geo = new BaseGeo();
            var cross = new BasePoint();
            // GetCrossLine works on infinite lines. The two diagonals cross at (500, 500) and it
            // returns 0. Two parallel horizontals give -1 and set no point.
            Assert.Equal(0, geo.GetCrossLine(new BaseLine { X1 = 0, Y1 = 0, X2 = 1000, Y2 = 1000 }, new BaseLine { X1 = 0, Y1 = 1000, X2 = 1000, Y2 = 0 }, ref cross));
            Assert.Equal(new[] { 500.0, 500.0 }, new[] { cross.X, cross.Y });
            Assert.Equal(-1, geo.GetCrossLine(new BaseLine { X1 = 0, Y1 = 0, X2 = 1000, Y2 = 0 }, new BaseLine { X1 = 0, Y1 = 100, X2 = 1000, Y2 = 100 }, ref cross));

            var falling = new BaseLine { X1 = 0, Y1 = 1000, X2 = 1000, Y2 = 0 };
            cross = new BasePoint();
            // CheckIntSec works on segments. Full diagonals that cross in their middles return 0
            // and give the point.
            Assert.Equal(0, geo.CheckIntSec(new BaseLine { X1 = 0, Y1 = 0, X2 = 1000, Y2 = 1000 }, falling, ref cross));
            Assert.Equal(new[] { 500.0, 500.0 }, new[] { cross.X, cross.Y });
            // A segment that ends at (500, 500), right on the other segment, returns 1. One that
            // stops at (100, 100), short of the other, returns -1.
            Assert.Equal(1, geo.CheckIntSec(new BaseLine { X1 = 0, Y1 = 0, X2 = 500, Y2 = 500 }, falling, ref cross));
            Assert.Equal(-1, geo.CheckIntSec(new BaseLine { X1 = 0, Y1 = 0, X2 = 100, Y2 = 100 }, falling, ref cross));

            // Lines lying on each other cross at their midpoint; two segments crossing in an X meet.
            Assert.Equal(0, geo.GetCrossLine(new BaseLine { X1 = 0, Y1 = 0, X2 = 1000, Y2 = 0 }, new BaseLine { X1 = 0, Y1 = 0, X2 = 1000, Y2 = 0 }, ref cross));
            // For two identical lines, the cross point reported is the middle of the shared line.
            Assert.Equal(new[] { 500.0, 0.0 }, new[] { cross.X, cross.Y });
            var p = new float[2];
            int ist = -1;
            // BaseaGeocs takes its endpoints as float pairs. It writes the meeting point into p
            // and the outcome into ist. Here a horizontal segment meets a vertical one at (500, 0)
            // with outcome 0.
            geo.BaseaGeocs(new float[] { 0, 0 }, new float[] { 1000, 0 }, new float[] { 500, -500 }, new float[] { 500, 500 }, ref p, ref ist);
            Assert.Equal(0, ist);
            Assert.Equal(new[] { 500f, 0f }, p);
        }

        [Fact]
        public void LineMeetsAnArcOnBothSegmentAndArcOnlyWithinTheArcsAngles()
        {
            View.Reset();
            var geo = new BaseGeo();
            // The arc is a circle of radius 1000 that runs from 45° to 135°, the upper quarter
            // around the y axis.
            var arc = new BaseEllipse { CenterX = 0, CenterY = 0, RadiusX = 1000, RadiusY = 1000, AngleStart = Math.PI / 4, AngleEnd = Math.PI * 3 / 4 };
            var types = new int[2];
            var points = new[] { new BasePoint(), new BasePoint() };
            // At y 900 the line meets the circle where x = ±√(1000² − 900²) = ±435.9. Both points
            // lie within the arc's angles. Only x = 435.9 is on the segment, which starts at x 0,
            // yet both points come back, each with its own type code.
            Assert.Equal(2, geo.GetArcIntersLine(new BaseLine { X1 = 0, Y1 = 900, X2 = 2000, Y2 = 900 }, arc, types, ref points));
            Assert.Equal(new[] { -435.9, 900, 435.9, 900 }, new[] { Math.Round(points[0].X, 1), points[0].Y, Math.Round(points[1].X, 1), points[1].Y });
            Assert.Equal(new[] { 1, 4 }, types);
            // The line y = 0 meets the circle at (±1000, 0), which are at angles 0° and 180°,
            // outside the arc. The count is still 2, but both points get a different type code
            // than the points within the arc.
            Assert.Equal(2, geo.GetArcIntersLine(new BaseLine { X1 = -2000, Y1 = 0, X2 = 2000, Y2 = 0 }, arc, types, ref points));
            Assert.Equal(new[] { 2, 2 }, types);
            // A line at y 1500 is beyond the radius and meets nothing.
            Assert.Equal(0, geo.GetArcIntersLine(new BaseLine { X1 = -2000, Y1 = 1500, X2 = 2000, Y2 = 1500 }, arc, types, ref points));
        }

        [Fact]
        public void AreasWhoseEdgesOverlapMeetAtTheEndsOfTheSharedSpan()
        {
            View.Reset();
            // GetCls2X writes into arrays the caller provides, so 16 point slots and 16 info slots
            // are made ready before the call.
            var koten = new float[16][];
            var cinf = new int[16][];
            for (int i = 0; i < 16; i++)
            {
                koten[i] = new float[2];
                cinf[i] = new int[3];
            }
            // The two squares share the edge x = 1000 from y 0 to 1000. The shared span gives two
            // meeting points, at its two ends.
            int count = new BaseGeo().GetCls2X(View.Square(0, 0, 1000, 1000).PosList, View.Square(1000, 0, 2000, 1000).PosList, ref koten, ref cinf, 2);
            Assert.Equal(2, count);
            Assert.Equal(new[] { 1000f, 1000f, 1000f, 0f }, new[] { koten[0][0], koten[0][1], koten[1][0], koten[1][1] });
        }

        [Fact]
        public void ArcMeetsAnAreaWhenItsBoxLiesInOrCrossesIt()
        {
            View.Reset();
            // The area is handed over as rows of x and y, and the count of 4 is passed next to it.
            double[,] area = { { 0, 0 }, { 0, 1000 }, { 1000, 1000 }, { 1000, 0 } };
            BaseEllipse Arc(double x, double y) => new BaseEllipse { Type = EllipseType.Arc, CenterX = x, CenterY = y, RadiusX = 200, RadiusY = 200, AngleStart = 0, AngleEnd = Math.PI / 2 };
            var math = new BaseMath();
            // A quarter arc of radius 200 centred at (400, 400) lies inside the square. When
            // centred at (900, 400), its box reaches x 1100 and crosses the right edge. Far away
            // at (3000, 3000) it meets nothing.
            Assert.True(math.MfCrossInArcByArea(Arc(400, 400), 4, area));
            Assert.True(math.MfCrossInArcByArea(Arc(900, 400), 4, area));
            Assert.False(math.MfCrossInArcByArea(Arc(3000, 3000), 4, area));
        }

        /// <summary>
        /// The buffer holds each hatch line as four values, x1 y1 x2 y2, so 4000 values leave room
        /// for 1000 lines. The count comes back by ref, and only that many lines are read.
        /// </summary>
        static List<double[]> Hatch(int mode, double[] direction, double pitch)
        {
            double[,] area = { { 0, 0 }, { 0, 1000 }, { 1000, 1000 }, { 1000, 0 } };
            double[] lines = new double[4000];
            int count = 0;
            new BaseMath().MfHatchByArea(mode, direction, 4, area, pitch, ref count, ref lines);
            var result = new List<double[]>();
            for (int i = 0; i < count; i++)
            {
                result.Add(new[] { lines[i * 4], lines[i * 4 + 1], lines[i * 4 + 2], lines[i * 4 + 3] });
            }
            return result;
        }

        [Fact]
        public void HatchingFillsTheAreaWithLinesAlongTheDirectionAtThePitch()
        {
            View.Reset();
            // With mode 1 and a horizontal direction, every line is horizontal and spans the whole
            // width of 1000. Each line sits on a multiple of the 250 pitch inside 0..1000, and one
            // of them is at y 500.
            var rows = Hatch(1, new double[] { 0, 0, 1000, 0 }, 250);
            Assert.NotEmpty(rows);
            foreach (var line in rows)
            {
                Assert.Equal(line[1], line[3]);
                Assert.Equal(1000, Math.Abs(line[2] - line[0]));
                Assert.Equal(0, line[1] % 250);
                Assert.InRange(line[1], 0, 1000);
            }
            Assert.Contains(rows, line => line[1] == 500);

            // A grid adds the cross rows; a slanted direction slants every line.
            var grid = Hatch(2, new double[] { 0, 0, 1000, 0 }, 250);
            // Mode 2 also gives vertical lines, one of them at x 500.
            Assert.Contains(grid, line => line[0] == line[2] && line[0] == 500);
            foreach (var line in Hatch(1, new double[] { 0, 0, 1000, 1000 }, 250))
            {
                // Along a 45° direction each line rises as far as it runs, to within 2 units.
                Assert.InRange(Math.Abs((line[3] - line[1]) - (line[2] - line[0])), 0, 2);
            }

            // A row that leaves the area and enters it again keeps both runs: a U whose right arm
            // has a notch touching the row at (2500, 500).
            double[,] u =
            {
                { 0, 0 }, { 2400, 0 }, { 2500, 500 }, { 2600, 0 }, { 3000, 0 }, { 3000, 1000 },
                { 2000, 1000 }, { 2000, 300 }, { 1000, 300 }, { 1000, 1000 }, { 0, 1000 },
            };
            // The row runs from x -100 to 3100 at y 500, which is past both outer walls of the U.
            // It crosses the left arm from 0 to 1000 and the right arm from 2000 to 3000. The gap
            // between the arms is open from y 300 upward.
            double[] row = { -100, 500, 3100, 500 };
            double[] runs = new double[64];
            Assert.Equal(1, new BaseMath().MfCutLineByArea2(0, ref row, 11, u, ref runs, 1));
            // The notch vertex at (2500, 500) only touches the row. It does not split the right
            // run, so two runs come back, not three.
            Assert.Equal(new[] { 0.0, 500, 1000, 500, 2000, 500, 3000, 500 }, new[] { runs[0], runs[1], runs[2], runs[3], runs[4], runs[5], runs[6], runs[7] });
        }
    }

    [Collection("Coord")]
    public class LineElementTests
    {
        [Fact]
        public void LineMovesByADisplayVectorAndByASnappedDrag()
        {
            View.Reset();
            var line = new BaseLine(View.D(0, 0), View.D(1000, 0));
            // The move is a display vector. 10 pixels become 100 units, and because y is flipped,
            // +10 down becomes -100 in plan.
            line.Move(10, 10);
            Assert.Equal(new[] { 100.0, -100.0, 1100.0, -100.0 }, new[] { line.X1, line.Y1, line.X2, line.Y2 });

            // The drag start is snapped like the target, so the move is between grid points.
            Coord.SetSnapSize(2);
            // The start (160, -140) snaps to (150, -150) and the target (460, 290) snaps to (450,
            // 300). That makes a move of (300, 450), which takes y from -100 to 350 and x from 100
            // and 1100 to 400 and 1400.
            line.Move(View.D(160, -140), View.S(460, 290));
            Assert.Equal(new[] { 400.0, 350.0, 1400.0, 350.0 }, new[] { line.X1, line.Y1, line.X2, line.Y2 });
            View.Reset();
        }

        [Fact]
        public void LineRotatesMirrorsAndScalesAboutAPoint()
        {
            View.Reset();
            var line = new BaseLine { X1 = 1000, Y1 = 0, X2 = 2000, Y2 = 0 };
            line.Rotate(View.D(0, 0), 90);
            // The line is turned 90° about plan (0, 0), so (1000, 0) goes to (0, 1000). The
            // trigonometry leaves tiny errors, so the comparison uses Tolerance.
            Assert.Equal(new[] { 0.0, 1000.0, 0.0, 2000.0 }, new[] { line.X1, line.Y1, line.X2, line.Y2 }, new Tolerance());
            // Mode 1 mirrors X about -vect.
            line.Mirror(1, -1000);
            // Mirroring about x = 1000 takes x 0 to 2000.
            Assert.Equal(new[] { 2000.0, 1000.0, 2000.0, 2000.0 }, new[] { line.X1, line.Y1, line.X2, line.Y2 }, new Tolerance());
            // Scaling by 2 about (2000, 1000) keeps the near end and takes (2000, 2000) to (2000,
            // 3000). The box then runs between the two ends.
            line.ScalingElem(2, View.P(2000, 1000));
            Assert.Equal(new[] { 2000.0, 1000.0, 2000.0, 3000.0 }, new[] { line.X1, line.Y1, line.X2, line.Y2 }, new Tolerance());
            BasePoints rect = line.GetRectArea();
            Assert.Equal(new[] { 2000.0, 1000.0, 2000.0, 3000.0 }, new[] { rect.point1.X, rect.point1.Y, rect.point2.X, rect.point2.Y }, new Tolerance());
        }

        [Fact]
        public void LineHitVertexAndTrapTestsUseTheClickTolerance()
        {
            View.Reset();
            var line = new BaseLine { X1 = 0, Y1 = 0, X2 = 1000, Y2 = 0 };
            // (500, 20) is 20 units from the line, which is within the tolerance of 30. A point
            // 100 away is not.
            Assert.True(line.HitTest(View.D(500, 20)));
            Assert.False(line.HitTest(View.D(500, 100)));
            // (1010, 10) is about 14 units from the end (1000, 0), so it counts as a vertex. The
            // midpoint is a side point, not a vertex.
            Assert.True(line.IsVertex(View.D(1010, 10)));
            Assert.False(line.IsVertex(View.D(500, 0)));
            Assert.True(line.IsSidePoint(View.D(500, 0)));
            // ElemDB and the commands pass display coordinates as doubles or BasePoint.
            Assert.True(line.HitTest(450, 300));
            Assert.True(line.HitTest(View.P(450, 300)));

            var frame = View.Square(-100, -100, 1100, 100);
            // The line passes only while it lies wholly inside the frame. Once x 2000 is past the
            // frame's 1100, it fails.
            Assert.True(line.TrapTest(frame));
            line.X2 = 2000;
            Assert.False(line.TrapTest(frame));
        }

        [Fact]
        public void LineVertexDragMovesOnlyTheGrabbedEnd()
        {
            View.Reset();
            var line = new BaseLine { X1 = 0, Y1 = 0, X2 = 1000, Y2 = 0 };
            // Only the end at (1000, 0) is grabbed, so only it moves, to (1000, 500). The start
            // stays put.
            line.MoveVertex(View.D(1000, 0), View.S(1000, 500));
            Assert.Equal(new[] { 0.0, 0.0, 1000.0, 500.0 }, new[] { line.X1, line.Y1, line.X2, line.Y2 });

            // In a group the box corner is dragged and the line stretches with the box.
            line.MoveVertexGroup(500, 0, VertexType.RightTop, 0, 0, 1000, 500);
            // The group box runs from x 0 to 1000. Moving its right side by 500 takes x 1000 to
            // 1500, and x 0 stays.
            Assert.Equal(new[] { 0.0, 0.0, 1500.0, 500.0 }, new[] { line.X1, line.Y1, line.X2, line.Y2 });

            // The group's drag vector runs from the grabbed corner of the line's box.
            var falling = new BaseLine { X1 = 1000, Y1 = 0, X2 = 0, Y2 = 1000 };
            double vx = 0, vy = 0;
            // Neither end is at (0, 0), but (0, 0) is the LeftBottom corner of the line's box. The
            // vector goes from there to the target, giving (-100, 0).
            Assert.Equal(VertexType.LeftBottom, falling.GetVertexType(View.D(0, 0), View.S(-100, 0), ref vx, ref vy));
            Assert.Equal(new[] { -100.0, 0.0 }, new[] { vx, vy });
        }

        [Fact]
        public void LineRecordLoadsBackWithItsAttributesAndRoundedCoordinates()
        {
            View.Reset();
            var line = new BaseLine { X1 = 12.6, Y1 = -20, X2 = 1000, Y2 = 500, DataKind = 500, DispLevel = -3, LineType = 1, LineColor = 255, LineWidth = 0x30096 };
            string[] header;
            BaseLine loaded = View.RoundTrip(line, out header);
            // The header carries the line colour 255 and the width 0x30096 written in decimal,
            // 196758.
            Assert.Equal(new[] { "1", "1", "255", "196758" }, header);
            // 12.6 comes back as 13, so the coordinates are rounded along the way.
            Assert.Equal(new[] { 13.0, -20.0, 1000.0, 500.0 }, new[] { loaded.X1, loaded.Y1, loaded.X2, loaded.Y2 });
            Assert.Equal(500, loaded.DataKind);
            Assert.Equal(-3, loaded.DispLevel);
            Assert.False(loaded.DataAbnormal);

            // A zero-length line is kept but flagged, unless it is a partition wall.
            line.X2 = 13;
            line.Y2 = -20;
            line.DataKind = 1;
            // The end (13, -20) equals the start once 12.6 has been rounded, so the reloaded line
            // has zero length and is flagged.
            Assert.True(View.RoundTrip(line, out header).DataAbnormal);
        }
    }

    [Collection("Coord")]
    public class ShapeElementTests
    {
        [Fact]
        public void TrackVerticesAreWhereItsLongSidesMeetTheArcs()
        {
            View.Reset();
            var track = new BaseTrack();
            // The track is 3000 long and 1000 high.
            track.PosList.AddRange(new[] { View.P(0, 0), View.P(3000, 0), View.P(3000, -1000), View.P(0, -1000) });
            track.PosNum = 4;
            // The vertices sit 500 in from each short end, which is half the height. The middle of
            // the short end at (3000, -500) is not a vertex.
            Assert.True(track.IsVertex(View.D(500, 0)));
            Assert.True(track.IsVertex(View.D(2500, -1000)));
            Assert.False(track.IsVertex(View.D(3000, -500)));
        }

        [Fact]
        public void AreaSvgStrokeIsWrittenRedGreenBlue()
        {
            View.Reset();
            var area = View.Square(0, 0, 1000, 1000);
            area.LineColor = 0x0000FF;   // COLORREF red
            var text = new StringWriter();
            // A fragment writer with no XML declaration, so the text holds only the area's
            // element.
            using (var writer = System.Xml.XmlWriter.Create(text, new System.Xml.XmlWriterSettings { OmitXmlDeclaration = true, ConformanceLevel = System.Xml.ConformanceLevel.Fragment }))
                Assert.True(area.SaveSvgElement(writer));
            Assert.Contains("stroke=\"#ff0000\"", text.ToString());
        }

        /// <summary>
        /// Fills only PosList and leaves PosNum unset.
        /// </summary>
        static BaseLines Polyline(params double[] xy)
        {
            var lines = new BaseLines();
            for (int i = 0; i < xy.Length; i += 2)
            {
                lines.PosList.Add(View.P(xy[i], xy[i + 1]));
            }
            return lines;
        }

        [Fact]
        public void PolylineBoundsSplitIntoItsSegments()
        {
            View.Reset();
            var lines = Polyline(0, 0, 1000, 0, 1000, 1000);
            BasePoints rect = lines.GetRectArea();
            // The box covers all three points, (0, 0) to (1000, 1000).
            Assert.Equal(new[] { 0.0, 0.0, 1000.0, 1000.0 }, new[] { rect.point1.X, rect.point1.Y, rect.point2.X, rect.point2.Y });

            // Each segment becomes its own BaseLine, so 3 points give 2 lines.
            List<BaseElement> parts = lines.dissolve();
            Assert.Equal(2, parts.Count);
            var second = (BaseLine)parts[1];
            Assert.Equal(new[] { 1000.0, 0.0, 1000.0, 1000.0 }, new[] { second.X1, second.Y1, second.X2, second.Y2 });

            // Exploding at a clicked display point keeps the segment under it.
            List<BaseElement> picked = lines.Explode(new BasePoint(500, 250));
            var hit = (BaseLine)Assert.Single(picked);
            Assert.Equal(new[] { 1000.0, 0.0, 1000.0, 1000.0 }, new[] { hit.X1, hit.Y1, hit.X2, hit.Y2 });
        }

        [Fact]
        public void PolylineSideAndVertexDragsStretchItsBox()
        {
            View.Reset();
            var lines = Polyline(0, 0, 1000, 0, 1000, 1000);
            Assert.True(lines.HitTest(View.D(1000, 500)));
            // (500, 500) sits in the bend of the L, on neither segment.
            Assert.False(lines.HitTest(View.D(500, 500)));
            // Dragging the right side out to 2000 stretches the box along x. x 0 stays, and x 1000
            // goes to 2000.
            lines.MoveSide(View.D(1000, 500), View.S(2000, 500));
            Assert.Equal(new[] { 0.0, 2000.0, 2000.0 }, lines.PosList.ConvertAll(p => p.X).ToArray());
            // Moving the top corner up to 2000 moves only the points at the top of the box. The
            // two points at y 0 stay.
            lines.MoveVertex(View.D(2000, 1000), View.S(2000, 2000));
            Assert.Equal(new[] { 0.0, 0.0, 2000.0 }, lines.PosList.ConvertAll(p => p.Y).ToArray());
        }

        [Fact]
        public void PolylineRecordLoadsBackDroppingRepeatedPoints()
        {
            View.Reset();
            // The doubled (0, 0) is dropped, and 0.4 is rounded to 0. That leaves 3 points.
            var lines = Polyline(0, 0, 0, 0, 1000, 0.4, 1000, 1000);
            lines.DataKind = 25;
            string[] header;
            BaseLines loaded = View.RoundTrip(lines, out header);
            // The header's first field is "6" here, where the line record's was "1".
            Assert.Equal("6", header[0]);
            Assert.Equal(3, loaded.PosNum);
            Assert.Equal(new[] { 0.0, 1000.0, 1000.0 }, loaded.PosList.ConvertAll(p => p.X).ToArray());
            Assert.Equal(new[] { 0.0, 0.0, 1000.0 }, loaded.PosList.ConvertAll(p => p.Y).ToArray());
            Assert.Equal(25, loaded.DataKind);
        }

        [Fact]
        public void AreaHitsInsideAndOnItsEdgeAndTrapsWhenAllVerticesAreIn()
        {
            View.Reset();
            var area = View.Square(0, 0, 1000, 1000);
            Assert.True(area.HitTest(View.D(500, 500)));
            Assert.True(area.HitTest(View.D(1000, 500)));
            Assert.False(area.HitTest(View.D(1500, 500)));
            // (990, 1010) is about 14 units from the corner (1000, 1000), so it counts as a
            // vertex.
            Assert.True(area.IsVertex(View.D(990, 1010)));
            // The frame must hold all four corners. A frame whose right edge is at 900 leaves two
            // corners out.
            Assert.True(area.TrapTest(View.Square(-100, -100, 1100, 1100)));
            Assert.False(area.TrapTest(View.Square(-100, -100, 900, 1100)));
        }

        [Fact]
        public void AreaVertexAndSideDragsStretchItsBox()
        {
            View.Reset();
            var area = View.Square(0, 0, 1000, 1000);
            // Square lists x as 0, 0, 1000, 1000. Dragging the left side to -500 moves the first
            // two x values and leaves the right side at 1000.
            area.MoveSide(View.D(0, 500), View.S(-500, 500));
            Assert.Equal(new[] { -500.0, -500.0, 1000.0, 1000.0 }, area.PosList.ConvertAll(p => p.X).ToArray());
            // The top-right corner is raised to y 2000, which moves both top points. y runs 0,
            // 2000, 2000, 0 in list order.
            area.MoveVertex(View.D(1000, 1000), View.S(1000, 2000));
            Assert.Equal(new[] { 0.0, 2000.0, 2000.0, 0.0 }, area.PosList.ConvertAll(p => p.Y).ToArray());

            // Turning 180° about the origin flips x from -500..1000 to -1000..500 and y from
            // 0..2000 to -2000..0.
            area.Rotate(View.D(0, 0), 180);
            BasePoints rect = area.GetRectArea();
            Assert.Equal(new[] { -1000.0, -2000.0, 500.0, 0.0 }, new[] { rect.point1.X, rect.point1.Y, rect.point2.X, rect.point2.Y }, new Tolerance());
        }

        [Fact]
        public void RectangleSideDragAndMirrorKeepItsCornersOrdered()
        {
            View.Reset();
            var rect = new BaseRect { BasePointX = 0, BasePointY = 0, CornerPointX = 1000, CornerPointY = 500 };
            // The right side is at x 1000, which is held by CornerPointX.
            rect.MoveSide(View.D(1000, 250), View.S(1500, 250));
            Assert.Equal(1500, rect.CornerPointX);
            // Grabbing the top-left corner moves BasePointX and CornerPointY together.
            rect.MoveVertex(View.D(0, 500), View.S(-200, 700));
            Assert.Equal(new[] { -200.0, 0.0, 1500.0, 700.0 }, new[] { rect.BasePointX, rect.BasePointY, rect.CornerPointX, rect.CornerPointY });
            rect.Move(10, 0);
            Assert.Equal(-100, rect.BasePointX);
            rect.Mirror(1, 0);
            // After the move, x runs from -100 to 1600. Mirroring about x 0 gives 100 and -1600,
            // and the smaller value ends up in BasePointX.
            Assert.Equal(new[] { -1600.0, 100.0 }, new[] { rect.BasePointX, rect.CornerPointX });

            // The grabbed side moves whichever corner holds it.
            rect = new BaseRect { BasePointX = 1000, BasePointY = 0, CornerPointX = 0, CornerPointY = 500 };
            // Here CornerPointX holds the left side at x 0, so dragging it to -500 moves the
            // corner and the box becomes -500..1000.
            rect.MoveSide(View.D(0, 250), View.S(-500, 250));
            BasePoints box = rect.GetRectArea();
            Assert.Equal(new[] { -500.0, 1000.0 }, new[] { box.point1.X, box.point2.X });
        }

        [Fact]
        public void CircleHitsWithinItsRadiusAndKeepsItsRecord()
        {
            View.Reset();
            // The radius is given in pixels, so 100 pixels become 1000 plan units, and the type is
            // Circle.
            var circle = new BaseEllipse(View.D(0, 0), 100);   // 100 pixels: 1000 units
            Assert.Equal(EllipseType.Circle, circle.Type);
            BasePoints rect = circle.GetRectArea();
            Assert.Equal(new[] { -1000.0, -1000.0, 1000.0, 1000.0 }, new[] { rect.point1.X, rect.point1.Y, rect.point2.X, rect.point2.Y }, new Tolerance());
            // (700, 700) is 989.9 from the centre and (800, 800) is 1131.4, against a radius of
            // 1000.
            Assert.True(circle.HitTest(View.D(700, 700)));
            Assert.False(circle.HitTest(View.D(800, 800)));
            // 10 pixels move the centre by 100 units.
            circle.Move(10, 0);
            Assert.Equal(100, circle.CenterX);

            circle.DispLevel = 2;
            string[] header;
            BaseEllipse loaded = View.RoundTrip(circle, out header);
            Assert.Equal(EllipseType.Circle, loaded.Type);
            Assert.Equal(new[] { 100.0, 0.0, 1000.0, 1000.0 }, new[] { loaded.CenterX, loaded.CenterY, loaded.RadiusX, loaded.RadiusY });
            Assert.Equal(2, loaded.DispLevel);

            // Equal start and end angles make a whole ellipse.
            var ellipse = new BaseEllipse { CenterX = 0, CenterY = 0, RadiusX = 1000, RadiusY = 500 };
            // The radii differ and no angles are given, so the reloaded type is Ellipse.
            Assert.Equal(EllipseType.Ellipse, View.RoundTrip(ellipse, out header).Type);
        }

        [Fact]
        public void CopiesAreNewObjectsWithTheirOwnPoints()
        {
            View.Reset();
            var lines = Polyline(0, 0, 1000, 0);
            lines.DataKind = 21;
            lines.LineWidth = 0x20096;
            lines.DispLevel = 4;
            var copy = (BaseLines)lines.CreateCopy();
            // The copy brings over the kind, width, level and both points.
            Assert.Equal(new object[] { 21, 0x20096, 4, 2 }, new object[] { copy.DataKind, copy.LineWidth, copy.DispLevel, copy.PosList.Count });
            copy.Move(10, 0);
            // Moving the copy leaves the original's first point at 0, so the two do not share
            // point objects.
            Assert.Equal(0, lines.PosList[0].X);

            // An area's copy, and an area given another's data, keep their own fill colour, and
            // the data brings its number of vertices.
            var area = View.Square(0, 0, 1000, 1000);
            area.FillColor = new[] { 10, 20, 30 };
            var areaCopy = (BaseArea)area.CreateCopy();
            var target = new BaseArea();
            target.PosList.AddRange(new[] { View.P(0, 0), View.P(0, 1000), View.P(500, 1500), View.P(1000, 1000), View.P(1000, 0) });
            // The target starts with five vertices, then takes the square's data through SetData.
            // After loading the record it has four.
            target.SetData(area);
            string[] record = { "4", "1", "9", "9", "9", "0", "0", "0", "1000", "1000", "1000", "1000", "0" };
            areaCopy.LoadLogTraceData(record);
            target.LoadLogTraceData(record);
            // Loading the record into the copy and the target leaves the original's fill colour as
            // it was.
            Assert.Equal(new[] { 10, 20, 30 }, area.FillColor);
            Assert.Equal(4, target.PosList.Count);
        }

        [Fact]
        public void GroupCarriesTransformsToItsMembersAndFlattensNestedGroups()
        {
            View.Reset();
            var inner = new BaseGroup();
            inner.primList.Add(new BaseLine { X1 = 0, Y1 = 0, X2 = 1000, Y2 = 0 });
            var outer = new BaseGroup();
            outer.primList.Add(inner);
            outer.primList.Add(View.Square(0, 0, 500, 500));
            // Without flattening, the outer group lists its two direct members, the inner group
            // and the square.
            Assert.Equal(2, outer.GetPrimList(false).Count);
            // Flattening replaces the inner group with its line, so only leaf elements are left.
            List<BaseElement> leaves = outer.GetPrimList(true);
            Assert.Equal(new[] { "LINE", "AREA" }, leaves.ConvertAll(e => e.ElemName).ToArray());

            // A move of 10 pixels moves every member by 100 units. The line then runs from 100 to
            // 1100 and the square from 100 to 600, so the box is (100, 0) to (1100, 500).
            outer.Move(10, 0);
            BasePoints rect = outer.GetRectArea();
            Assert.Equal(new[] { 100.0, 0.0, 1100.0, 500.0 }, new[] { rect.point1.X, rect.point1.Y, rect.point2.X, rect.point2.Y });
            // (600, 0) lies on the moved line, which is part of the group.
            Assert.True(outer.HitTest(View.D(600, 0)));
            Assert.True(outer.TrapTest(View.Square(0, -100, 1200, 600)));
            // A frame that ends at x 1000 cuts off the line's end at 1100, so the group fails the
            // trap.
            Assert.False(outer.TrapTest(View.Square(0, -100, 1000, 600)));
        }
    }

    /// <summary>
    /// Compares doubles to within 1e-6 so that rounding left by rotation passes. GetHashCode
    /// returns 0 for every value, so no two values are told apart by hash and Equals decides each
    /// comparison.
    /// </summary>
    class Tolerance : IEqualityComparer<double>
    {
        public bool Equals(double x, double y) => Math.Abs(x - y) < 1e-6;
        public int GetHashCode(double obj) => 0;
    }
}
