/*
 * Models a circle, circular arc, ellipse or elliptical arc as one drawing element. It holds a
 * center, two radii and start/end angles in radians, and sorts itself into one of four EllipseType
 * cases. Disp, DragDisp and DispEdge pick a helper from Type and DataKind. Each helper builds a
 * WPF Path or Polygon, names it from ElemName plus ElemNo with an optional suffix, and adds it to
 * GetInkP().Children; UnDisp and UnDispEdge later find the shapes by those names. GetRectArea,
 * HitTest and IsSidePoint sample the outline degree by degree, and the bounding box drives culling
 * and dragging. The resize methods end in ChangeType, and SaveDetail and Load share one
 * comma-separated line format.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using Briveto.Lib.Geo2D;
using Briveto.Madori.Common;

namespace Briveto.Madori.DB
{
    /// <summary>
    /// Type decides which drawing, bounding-box and hit-test branch runs. The constructors set it,
    /// Load rebuilds it from the stored radii and angles, and ChangeType updates it after a vertex
    /// or side drag.
    /// </summary>
    public class BaseEllipse : BaseElement
    {


        /// <summary>
        /// None matches no drawing branch, so an element of this type draws nothing, and
        /// GetRectArea returns its untouched sentinel box.
        /// </summary>
        public EllipseType Type { get; set; } = EllipseType.None;

        /// <summary>
        /// The constructors copy the center coordinates as given, while radii go through
        /// Coord.ConvToUnitLength. SaveDetail writes both center and radii rounded to whole
        /// numbers.
        /// </summary>
        public double CenterX { get; set; } = 0;

        public double CenterY { get; set; } = 0;

        /// <summary>
        /// These are the half-axis lengths. Load compares them for exact equality to choose the
        /// circular or elliptical type, and ChangeType compares their difference with Coord.DIST.
        /// </summary>
        public double RadiusX { get; set; } = 0;

        public double RadiusY { get; set; } = 0;

        /// <summary>
        /// Angles are held in radians, as SetAngle stores them and Math.Cos/Math.Sin consume them.
        /// SetAngle leaves AngleEnd at or above AngleStart, so a span can run past 2π (for example
        /// 270° to 450°). Equal start and end mark a closed ellipse.
        /// </summary>
        public double AngleStart { get; set; } = 0;

        public double AngleEnd { get; set; } = 0;

        /// <summary>
        /// A value of 1 turns the fill on in DispSubEllipse and DispSubArc2; any other value leaves
        /// those shapes unfilled.
        /// </summary>
        public int FillFlag { get; set; } = 0;

        /// <summary>
        /// A color reference value turned into a WPF color by ColorConvert.Colorref2Color when the
        /// fill is drawn.
        /// </summary>
        public int FillColor { get; set; } = 0;

        public bool FilPercentMode { get; set; } = false;

        public double FillPercentValue { get; set; } = 0.0;


        /// <summary>
        /// This axis angle is written as the ninth saved field with six decimals. Load sets it to 0
        /// when a line has only eight fields.
        /// </summary>
        public double zAngle { get; set; }

        private int WallFillWidth { get; set; } = 0;

        /// <summary>
        /// DispEdge sets this flag and DispSubEllipseEdge reads it to choose between the fill-only
        /// shape named "Fill" and the outline shape named "Outline". CreateCopy carries it over.
        /// </summary>
        private bool WallMode { get; set; } = false;

        /// <summary>
        /// Normalizes two angles given in degrees and stores them as radians, so that AngleEnd is
        /// never below AngleStart.
        /// </summary>
        private void SetAngle(double angle1, double angle2)
        {
            var a1 = angle1;
            var a2 = angle2;
            // Each angle is shifted by at most one turn, so -90 becomes 270 and 400 becomes 40.
            // Values beyond one extra turn are not folded further. An input of exactly 360 is kept
            // as 360, not turned into 0.
            if (a1 < 0)
            {
                a1 = a1 + 360.0;
            }
            if (a1 > 360)
            {
                a1 = a1 - 360.0;
            }
            if (a2 < 0)
            {
                a2 = a2 + 360.0;
            }
            if (a2 > 360)
            {
                a2 = a2 - 360.0;
            }
            // If the end lies before the start, it is moved one turn on, so the arc runs
            // counter-clockwise from start to end. For example, -90 and 90 become 270 and 450,
            // stored as 3π/2 and 5π/2. An input of 0 and 360 is left as a full turn, 0 to 2π.
            if (a1 > a2)
            {
                a2 = a2 + 360.0;
            }
            var geo = new BaseGeo();
            this.AngleStart = geo.GetDegreeToRadian(a1);
            this.AngleEnd = geo.GetDegreeToRadian(a2);
        }

        /// <summary>
        /// Leaves Type as None and all geometry at zero, so the element draws nothing until Load or
        /// SetData fills it. DataKind 2 is the value every constructor here starts from.
        /// </summary>
        public BaseEllipse() : base()
        {
            this.ElemID = BaseDef.FIG_ELLIPSE;
            this.DataKind = 2;
            this.ElemName = "ELLIPSE";
            this.DispName = "";
            this.Type = EllipseType.None;
            this.CenterX = 0.0;
            this.CenterY = 0.0;
            this.RadiusX = 0.0;
            this.RadiusY = 0.0;
            this.AngleStart = 0.0;
            this.AngleEnd = 0.0;

            this.DisplayName = "円/楕円";
        }

        public BaseEllipse(double cx, double cy, double rad) : this(new DispPoint(cx, cy), rad) { }

        /// <summary>
        /// Builds a full circle. Only the radius goes through Coord.ConvToUnitLength; the center is
        /// copied unchanged. SetAngle(0, 360) stores 0 and 2π, a span that Load would also classify
        /// as a circle.
        /// </summary>
        public BaseEllipse(DispPoint pt, double rad)
        {
            this.ElemID = BaseDef.FIG_ELLIPSE;
            this.DataKind = 2;
            this.ElemName = "ELLIPSE";
            this.DispName = "";
            this.Type = EllipseType.Circle;
            this.CenterX = pt.X;
            this.CenterY = pt.Y;
            this.RadiusX = Coord.ConvToUnitLength(rad);
            this.RadiusY = Coord.ConvToUnitLength(rad);
            SetAngle(0.0, 360.0);
        }

        public BaseEllipse(double cx, double cy, double rad, double angStart, double angEnd) : this(new DispPoint(cx, cy), rad, angStart, angEnd) { }

        /// <summary>
        /// Type is Arc whatever the angles are, even when they are equal. SetAngle normalizes them;
        /// for example, -90 and 90 become 270° and 450°.
        /// </summary>
        public BaseEllipse(DispPoint pt, double rad, double angStart, double angEnd)
        {
            this.ElemID = BaseDef.FIG_ELLIPSE;
            this.DataKind = 2;
            this.ElemName = "ELLIPSE";
            this.DispName = "";
            this.Type = EllipseType.Arc;
            this.CenterX = pt.X;
            this.CenterY = pt.Y;
            this.RadiusX = Coord.ConvToUnitLength(rad);
            this.RadiusY = Coord.ConvToUnitLength(rad);
            SetAngle(angStart, angEnd);
        }

        public BaseEllipse(double cx, double cy, double rx, double ry, double angStart, double angEnd) : this(new DispPoint(cx, cy), rx, ry, angStart, angEnd) { }

        /// <summary>
        /// The type here is chosen from the angles alone, not from the radii. Equal angles give a
        /// closed Ellipse, and SetAngle then stores equal start and end. Different angles give an
        /// EllipseArc, even when rx equals ry.
        /// </summary>
        public BaseEllipse(DispPoint pt, double rx, double ry, double angStart, double angEnd)
        {
            this.ElemID = BaseDef.FIG_ELLIPSE;
            this.DataKind = 2;
            this.ElemName = "ELLIPSE";
            this.DispName = "";

            if (angStart == angEnd)
            {
                this.Type = EllipseType.Ellipse;
            }
            else
            {
                this.Type = EllipseType.EllipseArc;
            }
            this.CenterX = pt.X;
            this.CenterY = pt.Y;
            this.RadiusX = Coord.ConvToUnitLength(rx);
            this.RadiusY = Coord.ConvToUnitLength(ry);
            SetAngle(angStart, angEnd);
        }

        /// <summary>
        /// The cast needs base.CreateCopy to return an object of this runtime type; otherwise it
        /// throws InvalidCastException. The geometry, fill settings and the two private wall fields
        /// are then copied value by value.
        /// </summary>
        public override BaseElement CreateCopy()
        {
            BaseEllipse copy = (BaseEllipse)base.CreateCopy();
            copy.Type = this.Type;
            copy.CenterX = this.CenterX;
            copy.CenterY = this.CenterY;
            copy.RadiusX = this.RadiusX;
            copy.RadiusY = this.RadiusY;
            copy.AngleStart = this.AngleStart;
            copy.AngleEnd = this.AngleEnd;
            copy.FillFlag = this.FillFlag;
            copy.FillColor = this.FillColor;
            copy.FilPercentMode = this.FilPercentMode;
            copy.FillPercentValue = this.FillPercentValue;
            copy.WallFillWidth = this.WallFillWidth;
            copy.WallMode = this.WallMode;
            return copy;
        }
        #region 要素情報設定

        /// <summary>
        /// The cast throws InvalidCastException when srcElem is not a BaseEllipse. base.SetData
        /// runs first with the baseData flag; then the type, geometry, angles and fill settings are
        /// taken from the source.
        /// </summary>
        public override void SetData(BaseElement srcElem, bool baseData = true)
        {
            base.SetData(srcElem, baseData);
            BaseEllipse srcData = (BaseEllipse)srcElem;
            this.Type = srcData.Type;
            this.CenterX = srcData.CenterX;
            this.CenterY = srcData.CenterY;
            this.RadiusX = srcData.RadiusX;
            this.RadiusY = srcData.RadiusY;
            this.AngleStart = srcData.AngleStart;
            this.AngleEnd = srcData.AngleEnd;
            this.FillFlag = srcData.FillFlag;
            this.FillColor = srcData.FillColor;
            this.FilPercentMode = srcData.FilPercentMode;
            this.FillPercentValue = srcData.FillPercentValue;
        }
        #endregion

        /// <summary>
        /// Adds nothing of its own and returns the base attribute string.
        /// </summary>
        public override string GetAttrToString()
        {
            string strInfo = base.GetAttrToString();
            return $"{strInfo}" ?? "";
        }

        /// <summary>
        /// Writes a single data line in this order: center, radii, angles, fill flag, fill color,
        /// zAngle. Center and radii have no decimals, so fractional parts are rounded away. Angles
        /// are in radians with six decimals, and fill flag and color are integers. Load reads the
        /// fields in the same order. The method always returns true; writer exceptions are not
        /// caught here.
        /// </summary>
        public override bool SaveDetail(StreamWriter writer)
        {
            // The optional header line starts with '#', which Load skips.
            if (new FileSave().IsCommentWrite())
            {
                writer.WriteLine("#   円・円弧:中心X,中心Y,半径x,半径y,開始角,終了角,塗潰,塗潰色,軸角度");
            }
            writer.WriteLine($"{this.CenterX:F0},{this.CenterY:F0},{this.RadiusX:F0},{this.RadiusY:F0},{this.AngleStart:F6},{this.AngleEnd:F6},{this.FillFlag},{this.FillColor},{this.zAngle:F6}");
            return true;
        }

        /// <summary>
        /// Reads lines until the first one that neither starts with '#' nor with a null character,
        /// parses it, and then passes the reader to base.LoadAttribute for the rest. Any exception
        /// makes it return false: a bad number, fewer than eight fields, or an empty line, since
        /// Substring(0, 1) throws on an empty string.
        /// </summary>
        public override bool Load(ref StreamReader reader)
        {
            string strData = "";
            int cnt = 0;
            bool blResult = true;

            try
            {
                while ((strData = reader.ReadLine()) != null)
                {
                    // Only the first character decides whether a line is a comment. Skipped lines
                    // do not advance the data-line count.
                    string work1 = strData.Substring(0, 1);
                    if ((work1.CompareTo("\0") != 0) && (work1.CompareTo("#") != 0))
                    {
                        cnt++;
                        string[] data = strData.Split(',');
                        if (cnt == 1)
                        {
                            this.CenterX = double.Parse(data[0]);
                            this.CenterY = double.Parse(data[1]);
                            this.RadiusX = double.Parse(data[2]);
                            this.RadiusY = double.Parse(data[3]);
                            this.AngleStart = double.Parse(data[4]);
                            this.AngleEnd = double.Parse(data[5]);
                            this.FillFlag = int.Parse(data[6]);
                            this.FillColor = int.Parse(data[7]);

                            // Lines with only eight fields carry no zAngle, so they still load and
                            // get 0.
                            if (data.Length < 9)
                            {
                                this.zAngle = 0;
                            }
                            else
                            {
                                this.zAngle = double.Parse(data[8]);
                            }

                            // Type is not saved, so it is rebuilt here from the radii and angles.
                            // arcAngle is 360 minus the span in degrees, forced to 0 when start
                            // and end coincide. A value below 0.01 means a closed shape. For
                            // example, angles 0 and 2π give 360-360=0, so Circle or Ellipse; 270°
                            // to 450° gives 180, so Arc or EllipseArc. The radius test is an exact
                            // equality.
                            var geo = new BaseGeo();
                            var arc1 = geo.GetRadianToDegree(this.AngleStart);
                            var arc2 = geo.GetRadianToDegree(this.AngleEnd);

                            var arcAngle = 360.0 - (arc2 - arc1);
                            if (System.Math.Abs(arc2 - arc1) < 0.00001)
                            {
                                arcAngle = 0.0;
                            }
                            if (this.RadiusX == this.RadiusY)
                            {
                                if (arcAngle < 0.01)
                                {
                                    this.Type = EllipseType.Circle;
                                }
                                else
                                {
                                    this.Type = EllipseType.Arc;
                                }
                            }
                            else
                            {
                                if (arcAngle < 0.01)
                                {
                                    this.Type = EllipseType.Ellipse;
                                }
                                else
                                {
                                    this.Type = EllipseType.EllipseArc;
                                }
                            }
                        }
                        // Stops after the first data line, so the remaining lines are left for
                        // LoadAttribute.
                        if (cnt == 1)
                        {
                            break;
                        }
                    }
                }


                blResult = base.LoadAttribute(ref reader);

            }
            catch
            {
                blResult = false;
            }

            return blResult;
        }

        /// <summary>
        /// Draws the element for normal display and returns early for a hidden layer. WallWidth and
        /// widthLine are set before the type switch because every drawing helper below reads them.
        /// </summary>
        public override void Disp()
        {
            if (!LayerShow)
            {
                return;
            }
            switch (DataKind)
            {
                // For DataKind 21, LineWidth packs two values. The low 16 bits, scaled by
                // Coord.GetScale(0), give WallWidth. The high 16 bits give the stroke width, with
                // 0 raised to 1. For example, LineWidth 0x00030064 gives a wall part of 100 before
                // scaling and a widthLine of 3.
                case 21:
                    WallWidth = (int)System.Math.Round((LineWidth & 65535) * Coord.GetScale(0));
                    widthLine = (int)(LineWidth >> 16) & 65535;
                    if (widthLine == 0)
                    {
                        widthLine = 1;
                    }
                    break;
                default:
                    // Other kinds use the whole LineWidth for both values: scaled for the wall
                    // width, unscaled for the stroke width.
                    WallWidth = (int)System.Math.Round(LineWidth * Coord.GetScale(0));
                    widthLine = LineWidth;
                    break;
            }
            switch (this.Type)
            {
                case EllipseType.Circle:
                    // A kind-wall circle is drawn as two rings, shapeNo 1 pushed out and shapeNo 2
                    // pulled in by half the wall width. Other kinds draw one ellipse.
                    if (DataKind == BaseDef.EL_KWALL)
                    {
                        this.DispSubEllipse(0, 1);
                        this.DispSubEllipse(0, 2);
                    }
                    else
                    {
                        this.DispSubEllipse(0, 0);
                    }
                    break;
                case EllipseType.Arc:
                    // Wall kinds draw the arc as one closed band polygon. Other kinds draw the
                    // filled pie sector first and the open outline second, so the outline follows
                    // the sector in the child order.
                    if (DataKind == BaseDef.EL_WALL || DataKind == BaseDef.EL_KWALL)
                    {
                        WallDispSubEllipseArc(0);
                    }
                    else
                    {
                        this.DispSubArc2();
                        this.DispSubEllipseArc2(0);
                    }
                    break;
                case EllipseType.Ellipse:
                    if (DataKind == BaseDef.EL_KWALL)
                    {
                        this.DispSubEllipse(0, 1);
                        this.DispSubEllipse(0, 2);
                    }
                    else
                    {
                        this.DispSubEllipse(0, 0);
                    }
                    break;
                case EllipseType.EllipseArc:
                    if (DataKind == BaseDef.EL_WALL || DataKind == BaseDef.EL_KWALL)
                    {
                        WallDispSubEllipseArc(0);
                    }
                    else
                    {
                        this.DispSubArc2();
                        this.DispSubEllipseArc2(0);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Draws only the edge form of a closed circle or ellipse; arc types fall to the default
        /// branch and draw nothing. WallMode is stored first because DispSubEllipseEdge reads it.
        /// The DataKind switch has only a default branch, so both widths always come from the whole
        /// LineWidth here.
        /// </summary>
        public override void DispEdge(bool mode)
        {
            WallMode = mode;
            switch (DataKind)
            {
                default:
                    WallWidth = (int)System.Math.Round(LineWidth * Coord.GetScale(0));
                    widthLine = LineWidth;
                    break;
            }
            switch (this.Type)
            {
                case EllipseType.Circle:
                    // A kind-wall shape still goes through DispSubEllipse here. Its shapes
                    // therefore get the plain and "OUT" names, not the "Fill"/"Outline" names that
                    // UnDispEdge looks up.
                    if (DataKind == BaseDef.EL_KWALL)
                    {
                        this.DispSubEllipse(0, 1);
                        this.DispSubEllipse(0, 2);
                    }
                    else
                    {
                        this.DispSubEllipseEdge(0, 0);
                    }
                    break;
                case EllipseType.Ellipse:
                    if (DataKind == BaseDef.EL_KWALL)
                    {
                        this.DispSubEllipse(0, 1);
                        this.DispSubEllipse(0, 2);
                    }
                    else
                    {
                        this.DispSubEllipseEdge(0, 0);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Draws the preview shown while dragging. It branches like Disp but passes drag=1, so the
        /// helpers use the configured drag color, width and dash and skip fills. Unlike Disp it
        /// does not check LayerShow.
        /// </summary>
        public override void DragDisp()
        {
            switch (DataKind)
            {
                case 21:
                    WallWidth = (int)System.Math.Round((LineWidth & 65535) * Coord.GetScale(0));
                    widthLine = (int)(LineWidth >> 16) & 65535;
                    if (widthLine == 0)
                    {
                        widthLine = 1;
                    }
                    break;
                default:
                    WallWidth = (int)System.Math.Round(LineWidth * Coord.GetScale(0));
                    widthLine = LineWidth;
                    break;
            }
            switch (this.Type)
            {
                case EllipseType.Circle:
                    if (DataKind == BaseDef.EL_KWALL)
                    {
                        this.DispSubEllipse(1, 1);
                        this.DispSubEllipse(1, 2);
                    }
                    else
                    {
                        this.DispSubEllipse(1, 0);
                    }
                    break;
                case EllipseType.Arc:
                    if (DataKind == BaseDef.EL_WALL || DataKind == BaseDef.EL_KWALL)
                    {
                        WallDispSubEllipseArc(1);
                    }
                    else
                    {
                        // In preview, non-wall arcs draw only the outline, without the sector
                        // behind it.
                        this.DispSubEllipseArc2(1);
                    }
                    break;
                case EllipseType.Ellipse:
                    if (DataKind == BaseDef.EL_KWALL)
                    {
                        this.DispSubEllipse(1, 1);
                        this.DispSubEllipse(1, 2);
                    }
                    else
                    {
                        this.DispSubEllipse(1, 0);
                    }
                    break;
                case EllipseType.EllipseArc:
                    if (DataKind == BaseDef.EL_WALL || DataKind == BaseDef.EL_KWALL)
                    {
                        WallDispSubEllipseArc(1);
                    }
                    else
                    {
                        this.DispSubEllipseArc2(1);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Builds one WPF Path holding an EllipseGeometry. drag selects normal styling (0) or
        /// preview styling (any other value). For kind walls, shapeNo selects the outer ring (1) or
        /// the inner ring (any other value); for other kinds it only changes the name.
        /// </summary>
        private void DispSubEllipse(int drag, int shapeNo)
        {

            try
            {
                // Culls by the box from GetRectArea. When Coord.CheckDrawing rejects it, nothing
                // is drawn and DispName keeps its previous value.
                BasePoints pts = this.GetRectArea();
                if (!Coord.CheckDrawing(pts.point1, pts.point2))
                {
                    return;
                }
                UnitPoint pnt = new UnitPoint(this.CenterX, this.CenterY);
                // th is the corner at center plus radii. After both points pass through UnitPoint,
                // the radii are taken back as coordinate differences, so they match the
                // coordinates of the drawn center.
                UnitPoint th = new UnitPoint(this.CenterX + this.RadiusX, this.CenterY + this.RadiusY);
                if (DataKind == BaseDef.EL_KWALL)
                {
                    // Half the converted wall width is added for the outer ring and subtracted for
                    // the inner one. For example, a radius of 500 and a half width of 50 give
                    // rings of 550 and 450 before UnitPoint.
                    var tX = Coord.ConvToUnitLength((double)this.WallWidth) / 2.0;
                    if (shapeNo == 1)
                    {
                        th = new UnitPoint(this.CenterX + (this.RadiusX + tX), this.CenterY + (this.RadiusY + tX));
                    }
                    else
                    {
                        th = new UnitPoint(this.CenterX + (this.RadiusX - tX), this.CenterY + (this.RadiusY - tX));
                    }
                }

                System.Windows.Shapes.Path path = new System.Windows.Shapes.Path();
                System.Windows.Media.EllipseGeometry elGeo = new System.Windows.Media.EllipseGeometry();
                // The geometry's Center stays at its default (0,0), and Margin places the shape at
                // the center point. The RotateTransform also turns about (0,0) by default, so the
                // ellipse turns about its own center by RotateAngle degrees.
                System.Windows.Media.RotateTransform rotTran = new System.Windows.Media.RotateTransform
                {
                    Angle = this.RotateAngle
                };
                elGeo.Transform = rotTran;
                elGeo.RadiusX = System.Math.Abs(pnt.X - th.X);
                elGeo.RadiusY = System.Math.Abs(pnt.Y - th.Y);
                path.Data = elGeo;
                path.Margin = new System.Windows.Thickness(pnt.X, pnt.Y, 0, 0);
                // Normal display uses LineColor. Preview uses the configured Maintenance drag
                // color, replaced by the TRACE color in trace mode. Grayscale then overrides both
                // with black.
                if (drag == 0)
                {
                    path.Stroke = new System.Windows.Media.SolidColorBrush(new ColorConvert().Colorref2Color(this.LineColor));
                }
                else
                {
                    int lineColor = (int)XmlInstance.XmlConfig.GetDatumDecimal("Maintenance", "DragLineColor", 0);
                    if (PaletteManager.TraceModePalette_TraceMode) lineColor = (int)XmlInstance.XmlConfig.GetDatumDecimal("TRACE", "TraceDragLineColor", 0);
                    path.Stroke = new System.Windows.Media.SolidColorBrush(new ColorConvert().Colorref2Color(lineColor));
                }
                // グレースケールの場合黒
                if (PaletteManager.MainPalette_Grayscale == 1)
                {
                    path.Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
                }

                if (drag == 0)
                {
                    // In normal display the stroke is widthLine wide and dashed only when LineType
                    // is not 0. In preview both width and dash pattern come from the Maintenance
                    // settings, so the preview dash never depends on the element's own line type.
                    path.StrokeThickness = (double)(double)widthLine;
                }
                else
                {
                    path.StrokeThickness = (double)(double)XmlInstance.XmlConfig.GetDatumDecimal("Maintenance", "DragLineWidht", 1);
                }

                if (drag == 0)
                {
                    if (this.LineType != 0)
                    {
                        DoubleCollection lineType = LinePattern.MakeLinePattern(this.LineType);
                        path.StrokeDashArray = lineType;
                    }
                }
                else
                {
                    DoubleCollection lineType = LinePattern.MakeLinePattern((int)XmlInstance.XmlConfig.GetDatumDecimal("Maintenance", "DragLineType", 2));
                    path.StrokeDashArray = lineType;
                }

                // Filled only in normal display, for kinds other than kind walls, and when
                // FillFlag is 1. Grayscale forces a white fill. When GridTransparent reads 0 and
                // TransParentMode is on, Opacity becomes GridTransparentValue/100; for example, 50
                // gives 0.5. Otherwise Opacity keeps its default.
                if (drag == 0 && DataKind != BaseDef.EL_KWALL && this.FillFlag == 1)
                {
                    path.Fill = new SolidColorBrush(new ColorConvert().Colorref2Color(this.FillColor));
                    // グレースケールの場合白
                    if (PaletteManager.MainPalette_Grayscale == 1)
                    {
                        path.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White);
                    }
                    int gridTransparent = (int)XmlInstance.XmlConfig.GetDatumDecimal("GRID", "GridTransparent", 0);
                    if (gridTransparent == 0 && TransParentMode)
                    {
                        gridTransparent = (int)XmlInstance.XmlConfig.GetDatumDecimal("GRID", "GridTransparentValue", 50);
                        path.Opacity = (double)(gridTransparent / 100.0);
                    }
                }

                // Only shapeNo 1 gets the "OUT" suffix. For a kind wall the inner ring is drawn
                // second, so DispName ends up as the plain name, from which UnDisp derives both
                // names.
                if (shapeNo == 1)
                {
                    path.Name = this.ElemName + this.ElemNo + "OUT";
                }
                else
                {
                    path.Name = this.ElemName + this.ElemNo;
                }
                this.DispName = path.Name + "";
                // 要素をマウスイベントからパスする
                path.IsHitTestVisible = false;
                GetInkP().Children.Add(path);
            }
            catch
            {
                this.DispName = "";
            }
        }

        /// <summary>
        /// Edge rendering for DispEdge. In WallMode the ellipse is a fill-only shape (stroke
        /// thickness 0) colored by pole kind. Otherwise it is a widthLine outline that is filled
        /// black only when the line type is solid.
        /// </summary>
        private void DispSubEllipseEdge(int drag, int shapeNo)
        {
            try
            {
                BasePoints pts = this.GetRectArea();
                if (!Coord.CheckDrawing(pts.point1, pts.point2))
                {
                    return;
                }
                UnitPoint pnt = new UnitPoint(this.CenterX, this.CenterY);
                UnitPoint th = new UnitPoint(this.CenterX + this.RadiusX, this.CenterY + this.RadiusY);
                System.Windows.Shapes.Path path = new System.Windows.Shapes.Path();
                System.Windows.Media.EllipseGeometry elGeo = new System.Windows.Media.EllipseGeometry();
                System.Windows.Media.RotateTransform rotTran = new System.Windows.Media.RotateTransform
                {
                    Angle = this.RotateAngle
                };
                elGeo.Transform = rotTran;
                elGeo.RadiusX = System.Math.Abs(pnt.X - th.X);
                elGeo.RadiusY = System.Math.Abs(pnt.Y - th.Y);
                path.Data = elGeo;
                path.Margin = new System.Windows.Thickness(pnt.X, pnt.Y, 0, 0);
                path.Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
                if (WallMode)
                {
                    path.StrokeThickness = 0;
                }
                else
                {
                    path.StrokeThickness = (double)(double)widthLine;
                }
                // Structural poles take their fill from the WALL configuration and partition poles
                // from the palette. Any other DataKind in WallMode gets no fill unless grayscale
                // makes it white.
                if (WallMode)
                {
                    //構造体
                    if (this.DataKind == BaseDef.EL_STRUCTURAL_CIRCLE_POLE)
                    {
                        var lineColor = (int)XmlInstance.XmlConfig.GetDatumDecimal("WALL", "WallLineColorStructuralWall", 0);
                        path.Fill = new System.Windows.Media.SolidColorBrush(new ColorConvert().Colorref2Color(lineColor));
                    }
                    else if (this.DataKind == BaseDef.EL_PARTITION_CIRCLE_POLE)
                    {
                        var lineColor = PaletteManager.WallLineColor_PartitionWall;
                        path.Fill = new System.Windows.Media.SolidColorBrush(new ColorConvert().Colorref2Color(lineColor));
                    }
                    // グレースケールの場合は白
                    if (PaletteManager.MainPalette_Grayscale == 1)
                    {
                        path.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White);
                    }
                }
                else
                {
                    // Outside WallMode a solid line type gives a black-filled shape, and a dashed
                    // one gives an unfilled outline.
                    if (this.LineType == 0)
                    {
                        path.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
                    }
                    else
                    {
                        path.Fill = null;
                    }

                }
                // The shape is named with "Fill" or "Outline" according to the mode, while
                // DispName keeps the bare name. UnDispEdge adds the same suffix from its own mode
                // argument to find the shape again.
                if (WallMode)
                {
                    path.Name = this.ElemName + this.ElemNo + "Fill";
                }
                else
                {
                    path.Name = this.ElemName + this.ElemNo + "Outline";
                }
                this.DispName = this.ElemName + this.ElemNo + "";
                // 要素をマウスイベントからパスする
                path.IsHitTestVisible = false;
                GetInkP().Children.Add(path);
            }
            catch
            {
                this.DispName = "";
            }
        }

        /// <summary>
        /// Draws the arc as a single WPF ArcSegment from a start point to an end point,
        /// counter-clockwise, using RotateAngle as the segment rotation. The points are absolute,
        /// so Margin is zero.
        /// </summary>
        private void DispSubEllipseArc(int drag)
        {
            try
            {
                BasePoints pts = this.GetRectArea();
                if (!Coord.CheckDrawing(pts.point1, pts.point2))
                {
                    return;
                }
                UnitPoint pnt = new UnitPoint(this.CenterX, this.CenterY);
                UnitPoint th = new UnitPoint(this.CenterX + this.RadiusX, this.CenterY + this.RadiusY);

                System.Windows.Shapes.Path path = new System.Windows.Shapes.Path();
                System.Windows.Media.PathGeometry pathGeo = new System.Windows.Media.PathGeometry();
                System.Windows.Media.PathFigure pathFig = new System.Windows.Media.PathFigure();
                System.Windows.Media.PathSegmentCollection pSgment = new System.Windows.Media.PathSegmentCollection();
                System.Windows.Media.ArcSegment arcSgment = new System.Windows.Media.ArcSegment
                {
                    SweepDirection = System.Windows.Media.SweepDirection.Counterclockwise,
                    RotationAngle = this.RotateAngle,
                    Size = new System.Windows.Size(System.Math.Abs(pnt.X - th.X), System.Math.Abs(pnt.Y - th.Y))
                };
                BasePoint cPoint = new BasePoint(pnt.X, pnt.Y);
                // Both points start on the positive x axis, one radius from the center.
                // GetRotePoint then moves them through 360 minus the start and end angles in
                // degrees.
                BasePoint p1 = new BasePoint(pnt.X + System.Math.Abs(pnt.X - th.X), pnt.Y);
                BasePoint p2 = new BasePoint(pnt.X + System.Math.Abs(pnt.X - th.X), pnt.Y);

                BaseGeo geo = new BaseGeo();
                var ang1 = geo.GetRadianToDegree(this.AngleStart);
                var ang2 = geo.GetRadianToDegree(this.AngleEnd);

                geo.GetRotePoint(ref p1, cPoint, 360.0 - ang1);
                geo.GetRotePoint(ref p2, cPoint, 360.0 - ang2);

                // WPF uses this flag to choose between the two arcs that pass through the same
                // endpoints. It is set only when the span exceeds 180°: 270° to 450° spans exactly
                // 180 and gets false, while 0° to 270° gets true.
                if (ang2 - ang1 > 180.0)
                {
                    arcSgment.IsLargeArc = true;
                }
                else
                {
                    arcSgment.IsLargeArc = false;
                }
                // Circular arcs use the rotated points. Elliptical arcs compute their ends
                // directly as the center plus (rx·cos θ, −ry·sin θ), from the stored radian
                // angles.
                if (this.Type == EllipseType.Arc)
                {
                    pathFig.StartPoint = new System.Windows.Point(p1.X, p1.Y);
                    arcSgment.Point = new System.Windows.Point(p2.X, p2.Y);
                }
                else
                {
                    BasePoint tmppoint = new BasePoint();
                    tmppoint.X = pnt.X + System.Math.Abs(pnt.X - th.X) * System.Math.Cos(this.AngleStart);
                    tmppoint.Y = pnt.Y - System.Math.Abs(pnt.Y - th.Y) * System.Math.Sin(this.AngleStart);
                    pathFig.StartPoint = new System.Windows.Point(tmppoint.X, tmppoint.Y);
                    tmppoint.X = pnt.X + System.Math.Abs(pnt.X - th.X) * System.Math.Cos(this.AngleEnd);
                    tmppoint.Y = pnt.Y - System.Math.Abs(pnt.Y - th.Y) * System.Math.Sin(this.AngleEnd);
                    arcSgment.Point = new System.Windows.Point(tmppoint.X, tmppoint.Y);
                }

                pSgment.Add(arcSgment);
                pathFig.Segments = pSgment;
                pathGeo.Figures.Add(pathFig);
                path.Data = pathGeo;
                path.Margin = new System.Windows.Thickness(0, 0, 0, 0);
                // In normal display EL_WALL is stroked black at WallWidth and never dashed; other
                // kinds use LineColor, widthLine and LineType. In preview this helper uses the
                // Maintenance drag color with no trace-mode replacement, and grayscale forces
                // black in every case.
                if (drag == 0)
                {
                    //構造体
                    if (this.DataKind == BaseDef.EL_WALL)
                    {
                        path.Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
                    }
                    else
                    {
                        path.Stroke = new System.Windows.Media.SolidColorBrush(new ColorConvert().Colorref2Color(this.LineColor));
                    }
                }
                else
                {
                    int lineColor = (int)XmlInstance.XmlConfig.GetDatumDecimal("Maintenance", "DragLineColor", 0);
                    path.Stroke = new System.Windows.Media.SolidColorBrush(new ColorConvert().Colorref2Color(lineColor));
                }
                // グレースケールの場合は黒に
                if (PaletteManager.MainPalette_Grayscale == 1)
                {
                    path.Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
                }

                if (drag == 0)
                {
                    //構造体
                    if (this.DataKind == BaseDef.EL_WALL)
                    {
                        path.StrokeThickness = (double)(double)WallWidth;
                    }
                    else
                    {
                        path.StrokeThickness = (double)(double)widthLine;
                    }
                }
                else
                {
                    path.StrokeThickness = (double)(double)XmlInstance.XmlConfig.GetDatumDecimal("Maintenance", "DragLineWidht", 1);
                }

                if (drag == 0)
                {
                    //構造体
                    if (this.DataKind != BaseDef.EL_WALL && this.LineType != 0)
                    {
                        DoubleCollection lineType = LinePattern.MakeLinePattern(this.LineType);
                        path.StrokeDashArray = lineType;
                    }
                }
                else
                {
                    DoubleCollection lineType = LinePattern.MakeLinePattern((int)XmlInstance.XmlConfig.GetDatumDecimal("Maintenance", "DragLineType", 2));
                    path.StrokeDashArray = lineType;
                }
                path.Name = this.ElemName + this.ElemNo;
                this.DispName = path.Name + "";
                // 要素をマウスイベントからパスする
                path.IsHitTestVisible = false;
                GetInkP().Children.Add(path);
            }
            catch
            {
                this.DispName = "";
            }
        }

        /// <summary>
        /// Draws the arc outline as an open polyline through the points from MakeEllipseArcShape2,
        /// one point per whole degree. The first point becomes StartPoint, and the rest form one
        /// PolyLineSegment. A PathFigure is open by default, so no chord closes it, and no Fill is
        /// set.
        /// </summary>
        private void DispSubEllipseArc2(int drag)
        {
            try
            {
                BasePoints pts = this.GetRectArea();
                if (!Coord.CheckDrawing(pts.point1, pts.point2))
                {
                    return;
                }

                // MakeEllipseArcShape2 applies the rotation through GetMakePoint, so Disp uses
                // this helper for both Arc and EllipseArc.
                List<BasePoint> lstPos = new List<BasePoint>();
                MakeEllipseArcShape2(ref lstPos);

                List<UnitPoint> pList = new List<UnitPoint>();
                // Each sampled point passes through UnitPoint before it becomes a WPF Point, as
                // the center does in DispSubEllipse.
                for (var i = 0; i < lstPos.Count; i++)
                {
                    pList.Add(new UnitPoint(lstPos[i].X, lstPos[i].Y));
                }

                System.Windows.Shapes.Path path = new System.Windows.Shapes.Path();
                PathGeometry pathGeo = new PathGeometry();
                PathFigure pathFig = new PathFigure();
                PathSegmentCollection pSegment = new PathSegmentCollection();
                PolyLineSegment pltSegment = new PolyLineSegment();


                var pltPnts = new PointCollection();
                for (var i = 0; i < pList.Count; i++)
                {
                    if (i == 0)
                    {
                        pathFig.StartPoint = new Point(pList[i].X, pList[i].Y);
                    }
                    else
                    {
                        pltPnts.Add(new Point(pList[i].X, pList[i].Y));
                    }
                }
                pltSegment.Points = pltPnts;
                pSegment.Add(pltSegment);
                pathFig.Segments = pSegment;
                pathGeo.Figures.Add(pathFig);
                path.Data = pathGeo;

                // Styling follows DispSubEllipseArc, except that the preview color is replaced by
                // the TRACE color in trace mode.
                if (drag == 0)
                {
                    //構造体
                    if (this.DataKind == BaseDef.EL_WALL)
                    {
                        path.Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
                    }
                    else
                    {
                        path.Stroke = new SolidColorBrush(new ColorConvert().Colorref2Color(this.LineColor));
                    }
                }
                else
                {
                    int lineColor = (int)XmlInstance.XmlConfig.GetDatumDecimal("Maintenance", "DragLineColor", 0);
                    if (PaletteManager.TraceModePalette_TraceMode) lineColor = (int)XmlInstance.XmlConfig.GetDatumDecimal("TRACE", "TraceDragLineColor", 0);
                    path.Stroke = new SolidColorBrush(new ColorConvert().Colorref2Color(lineColor));
                }
                // グレースケールの場合黒にする
                if (PaletteManager.MainPalette_Grayscale == 1)
                {
                    path.Stroke = new SolidColorBrush(Colors.Black);
                }

                if (drag == 0)
                {
                    //構造体
                    if (this.DataKind == BaseDef.EL_WALL)
                    {
                        path.StrokeThickness = (double)(double)WallWidth;
                    }
                    else
                    {
                        path.StrokeThickness = (double)(double)widthLine;
                    }
                }
                else
                {
                    path.StrokeThickness = (double)(double)XmlInstance.XmlConfig.GetDatumDecimal("Maintenance", "DragLineWidht", 1);
                }

                if (drag == 0)
                {
                    //構造体
                    if (this.DataKind != BaseDef.EL_WALL && this.LineType != 0)
                    {
                        DoubleCollection lineType = LinePattern.MakeLinePattern(this.LineType);
                        path.StrokeDashArray = lineType;
                    }
                }
                else
                {
                    DoubleCollection lineType = LinePattern.MakeLinePattern((int)XmlInstance.XmlConfig.GetDatumDecimal("Maintenance", "DragLineType", 2));
                    path.StrokeDashArray = lineType;
                }
                path.Name = this.ElemName + this.ElemNo;
                this.DispName = path.Name + "";
                // 要素をマウスイベントからパスする
                path.IsHitTestVisible = false;
                GetInkP().Children.Add(path);
            }
            catch
            {
                this.DispName = "";
            }
        }

        /// <summary>
        /// Draws a wall arc as a closed Polygon around the band between the outer and inner offset
        /// curves. Both shape builders are called with flag 1, so only the arc's own angles are
        /// covered. Polygon joins the last inner point back to the first outer point, closing the
        /// band at both ends.
        /// </summary>
        private void WallDispSubEllipseArc(int drag)
        {
            try
            {
                BasePoints pts = this.GetRectArea();
                if (!Coord.CheckDrawing(pts.point1, pts.point2))
                {
                    return;
                }

                // Circular arcs use MakeWallArcShape, which applies no rotation. Elliptical arcs
                // use MakeWallEllipseArcShape, which includes RotateAngle.
                List<BasePoint> tmpList = new List<BasePoint>();

                //2014/02/28 弧出力制御
                if (this.Type == EllipseType.Arc)
                {
                    MakeWallArcShape(ref tmpList, 1);
                }
                else
                {
                    MakeWallEllipseArcShape(ref tmpList, 1);
                }

                List<UnitPoint> pList = new List<UnitPoint>();
                for (var i = 0; i < tmpList.Count; i++)
                {
                    pList.Add(new UnitPoint(tmpList[i].X, tmpList[i].Y));
                }

                Polygon path = new Polygon();
                for (var i = 0; i < pList.Count; i++)
                {
                    path.Points.Add(new Point(pList[i].X, pList[i].Y));
                }

                if (drag == 0)
                {
                    //構造体
                    if (this.DataKind == BaseDef.EL_WALL)
                    {
                        path.Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
                    }
                    else
                    {
                        path.Stroke = new System.Windows.Media.SolidColorBrush(new ColorConvert().Colorref2Color(this.LineColor));
                    }
                }
                else
                {
                    int lineColor = (int)XmlInstance.XmlConfig.GetDatumDecimal("Maintenance", "DragLineColor", 0);
                    if (PaletteManager.TraceModePalette_TraceMode) lineColor = (int)XmlInstance.XmlConfig.GetDatumDecimal("TRACE", "TraceDragLineColor", 0);
                    path.Stroke = new System.Windows.Media.SolidColorBrush(new ColorConvert().Colorref2Color(lineColor));
                }
                // グレースケールの場合黒にする
                if (PaletteManager.MainPalette_Grayscale == 1)
                {
                    path.Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
                }

                // EL_WALL bands get a stroke of thickness 1 in black. Other kinds use LineColor,
                // widthLine and their dash pattern.
                if (drag == 0)
                {
                    //構造体
                    if (this.DataKind == BaseDef.EL_WALL)
                    {
                        path.StrokeThickness = 1;
                    }
                    else
                    {
                        path.StrokeThickness = (double)(double)widthLine;
                    }
                }
                else
                {
                    path.StrokeThickness = (double)(double)XmlInstance.XmlConfig.GetDatumDecimal("Maintenance", "DragLineWidht", 1);
                }

                if (drag == 0)
                {
                    if (this.DataKind == BaseDef.EL_KWALL && this.LineType != 0)
                    {
                        DoubleCollection lineType = LinePattern.MakeLinePattern(this.LineType);
                        path.StrokeDashArray = lineType;
                    }
                }
                else
                {
                    DoubleCollection lineType = LinePattern.MakeLinePattern((int)XmlInstance.XmlConfig.GetDatumDecimal("Maintenance", "DragLineType", 2));
                    path.StrokeDashArray = lineType;
                }
                // In normal display EL_WALL bands are filled black and other kinds white, and
                // grayscale forces white. In preview no Fill is set, so only the outline shows.
                if (drag == 0)
                {
                    //構造体
                    if (this.DataKind == BaseDef.EL_WALL)
                    {
                        path.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
                    }
                    else
                    {
                        path.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White);
                    }

                    // グレースケールの場合は白
                    if (PaletteManager.MainPalette_Grayscale == 1)
                    {
                        path.Fill = new SolidColorBrush(Colors.White);
                    }
                }

                path.Name = this.ElemName + this.ElemNo;
                this.DispName = path.Name + "";
                // 要素をマウスイベントからパスする
                path.IsHitTestVisible = false;
                GetInkP().Children.Add(path);
            }
            catch
            {
                this.DispName = "";
            }
        }

        /// <summary>
        /// Draws the filled pie sector under an arc. The polygon starts at the center and follows
        /// the arc, and Polygon closes it back to the center. StrokeThickness 0 means the stroke
        /// settings draw nothing visible; the shape shows only when FillFlag is 1.
        /// </summary>
        private void DispSubArc2()
        {
            try
            {
                BasePoints pts = this.GetRectArea();
                if (!Coord.CheckDrawing(pts.point1, pts.point2))
                {
                    return;
                }
                // ArcList is static and shared by every instance. It is cleared before each use
                // and afterwards holds only the most recently built sector.
                ArcList.Clear();

                // Arc sectors come from MakeArcShape without rotation; elliptical sectors come
                // from MakeEllipseArcShape with RotateAngle.
                if (this.Type == EllipseType.Arc)
                {
                    this.MakeArcShape(ref ArcList);
                }
                else
                {
                    this.MakeEllipseArcShape(ref ArcList);
                }

                List<UnitPoint> pList = new List<UnitPoint>();
                for (var i = 0; i < ArcList.Count; i++)
                {
                    pList.Add(new UnitPoint(ArcList[i].X, ArcList[i].Y));
                }

                Polygon path = new Polygon();

                for (var i = 0; i < pList.Count; i++)
                {
                    path.Points.Add(new Point(pList[i].X, pList[i].Y));
                }

                path.Stroke = new System.Windows.Media.SolidColorBrush(new ColorConvert().Colorref2Color(this.LineColor));

                // グレースケールの場合黒
                if (PaletteManager.MainPalette_Grayscale == 1)
                {
                    path.Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
                }

                path.StrokeThickness = 0;
                if (this.LineType != 0)
                {
                    DoubleCollection lineType = LinePattern.MakeLinePattern(this.LineType);
                    path.StrokeDashArray = lineType;
                }
                // The fill follows the same grayscale and grid-transparency rules as
                // DispSubEllipse. For example, a GridTransparentValue of 50 gives Opacity 0.5.
                if (this.FillFlag == 1)
                {
                    path.Fill = new SolidColorBrush(new ColorConvert().Colorref2Color(this.FillColor));
                    // グレースケールの場合白
                    if (PaletteManager.MainPalette_Grayscale == 1)
                    {
                        path.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White);
                    }
                    int gridTransparent = (int)XmlInstance.XmlConfig.GetDatumDecimal("GRID", "GridTransparent", 0);
                    if (gridTransparent == 0 && TransParentMode)
                    {
                        gridTransparent = (int)XmlInstance.XmlConfig.GetDatumDecimal("GRID", "GridTransparentValue", 50);
                        path.Opacity = (double)(gridTransparent / 100.0);
                    }
                }
                // The "ARC" suffix separates the sector from the outline that DispSubEllipseArc2
                // draws under the plain name; UnDisp removes both.
                path.Name = this.ElemName + this.ElemNo + "ARC";
                this.DispName = path.Name + "";
                // 要素をマウスイベントからパスする
                path.IsHitTestVisible = false;
                GetInkP().Children.Add(path);
            }
            catch
            {
                this.DispName = "";
            }
        }

        #region 移動

        /// <summary>
        /// 円(円弧)・楕円(楕円弧)を移動する
        /// </summary>
        /// <param name="vectX"></param>
        /// <param name="vectY"></param>
        public override void Move(double vectX, double vectY)
        {
            // 座標変換
            this.CenterX = this.CenterX + Coord.ConvToUnitLength(vectX);
            // X is added and Y subtracted, so a positive vectY moves the center toward smaller
            // model Y. Both offsets go through Coord.ConvToUnitLength first; radii and angles are
            // unchanged.
            this.CenterY = this.CenterY - Coord.ConvToUnitLength(vectY);
        }

        /// <summary>
        /// 円(円弧)・楕円(楕円弧)を移動する
        /// </summary>
        /// <param name="from"></param>
        /// <param name="to"></param>
        public override void Move(DispPoint from, SnapPoint to)
        {
            // Only from is snapped with Coord.ConvSnap. to is used as given, and the difference is
            // added without conversion or sign change. For example, if from snaps to (100,200) and
            // to is (130,180), the center moves by (30,-20).
            double x = Coord.ConvSnap(from.X);
            double y = Coord.ConvSnap(from.Y);

            // 移動量ベクトルを求める
            double vecX = (double)to.X - x;
            double vecY = (double)to.Y - y;

            // 移動する
            this.CenterX = this.CenterX + vecX;
            this.CenterY = this.CenterY + vecY;
        }
        #endregion

        #region 画面表示削除

        /// <summary>
        /// 円(円弧)・楕円(楕円弧)の描画図形の削除
        /// </summary>
        /// <param name="unDispName"></param>
        public override void UnDisp(string unDispName)
        {
            // Removes the shapes drawn under unDispName: the plain Path (ellipse or outline
            // polyline), the "OUT" Path (kind-wall outer ring), a plain Polygon (wall band) and
            // the "ARC" Polygon (sector). Each lookup removes at most one shape of that name and
            // type. The suffixed lookups still run when unDispName is empty.
            string strWork = "";
            //中心線
            if (!unDispName.Equals(""))
            {
                // The plain name can belong to either a Path or a Polygon, depending on which
                // helper drew it. The "as" casts make each lookup match only its own shape type.
                System.Windows.Shapes.Path elmPath = System.Windows.LogicalTreeHelper.FindLogicalNode(this.GetInkP(), unDispName.ToString()) as System.Windows.Shapes.Path;
                if (elmPath != null)
                {
                    this.GetInkP().Children.Remove(elmPath);
                }
            }
            strWork = unDispName + "OUT";
            //外周部
            if (!strWork.Equals(""))
            {
                System.Windows.Shapes.Path elmPath = System.Windows.LogicalTreeHelper.FindLogicalNode(this.GetInkP(), strWork.ToString()) as System.Windows.Shapes.Path;
                if (elmPath != null)
                {
                    this.GetInkP().Children.Remove(elmPath);
                }
            }
            //円・楕円
            if (!unDispName.Equals(""))
            {
                Polygon elmPath = System.Windows.LogicalTreeHelper.FindLogicalNode(this.GetInkP(), unDispName.ToString()) as Polygon;
                if (elmPath != null)
                {
                    this.GetInkP().Children.Remove(elmPath);
                }
            }
            // ARC
            strWork = unDispName + "ARC";
            if (!strWork.Equals(""))
            {
                Polygon elmPath = System.Windows.LogicalTreeHelper.FindLogicalNode(this.GetInkP(), strWork.ToString()) as Polygon;
                if (elmPath != null)
                {
                    this.GetInkP().Children.Remove(elmPath);
                }
            }
        }

        /// <summary>
        /// 要素に割り当てられた描画図形の
        /// 内包ポリゴン(面)もしくは外周ポリゴン(線)を削除する
        /// </summary>
        /// <param name="unDispName"></param>
        public override void UnDispEdge(string unDispName, bool mode)
        {
            // The suffix follows mode, just as DispSubEllipseEdge picks it from WallMode. Only a
            // Path is searched for, and nothing is removed when unDispName is empty.
            string strWork = "";
            if (mode)
            {
                strWork = unDispName + "Fill";
            }
            else
            {
                strWork = unDispName + "Outline";
            }
            if (!unDispName.Equals(""))
            {
                System.Windows.Shapes.Path elmPath = System.Windows.LogicalTreeHelper.FindLogicalNode(this.GetInkP(), strWork.ToString()) as System.Windows.Shapes.Path;
                if (elmPath != null)
                {
                    this.GetInkP().Children.Remove(elmPath);
                }
            }
        }
        #endregion

        #region 要素矩形情報返却

        /// <summary>
        /// 要素の全体が含まれる矩形を返却する
        /// </summary>
        /// <returns></returns>
        public override BasePoints GetRectArea()
        {
            // Builds the axis-aligned box by sampling the outline and keeping the extremes. The
            // minimum starts at int.MaxValue and the maximum at int.MinValue, so a None type
            // returns that inverted box. Callers use the box for culling before drawing, for
            // TrapTest, and for vertex and side dragging.
            BaseGeo geo = new BaseGeo();
            double xMin = int.MaxValue;
            double yMin = int.MaxValue;
            double xMax = int.MinValue;
            double yMax = int.MinValue;
            double tmpValue = 0.0;
            int i = 0;
            int arcStart = 0;
            int arcEnd = 0;

            if (this.Type == EllipseType.Circle || this.Type == EllipseType.Ellipse)
            {
                arcStart = 0;
                arcEnd = 360;
            }
            else
            {
                // Arc angles are rounded to whole degrees, lifted out of the negative range and
                // unwrapped so that end is at least start. For example, 300° to 30° becomes 300 to
                // 390.
                arcStart = (int)Math.Round(geo.GetRadianToDegree(this.AngleStart));
                arcEnd = (int)Math.Round(geo.GetRadianToDegree(this.AngleEnd));
                if (arcStart < 0)
                {
                    arcStart = arcStart + 360;
                }
                if (arcEnd < 0)
                {
                    arcEnd = arcEnd + 360;
                }
                if (arcEnd < arcStart)
                {
                    arcEnd = arcEnd + 360;
                }
            }
            switch (this.Type)
            {
                // Four samples at 0, 90, 180 and 270 degrees are enough for a circle, since they
                // are exactly its extreme left, right, top and bottom points.
                case EllipseType.Circle:
                    i = 0;
                    while (i <= 270)
                    {
                        tmpValue = this.CenterX + this.RadiusX * System.Math.Cos(geo.GetDegreeToRadian(i + 0 * 0.1));
                        if (tmpValue < xMin)
                        {
                            xMin = tmpValue;
                        }
                        tmpValue = this.CenterY + this.RadiusY * System.Math.Sin(geo.GetDegreeToRadian(i + 0 * 0.1));
                        if (tmpValue < yMin)
                        {
                            yMin = tmpValue;
                        }
                        tmpValue = this.CenterX + this.RadiusX * System.Math.Cos(geo.GetDegreeToRadian(i + 0 * 0.1));
                        if (tmpValue > xMax)
                        {
                            xMax = tmpValue;
                        }
                        tmpValue = this.CenterY + this.RadiusY * System.Math.Sin(geo.GetDegreeToRadian(i + 0 * 0.1));
                        if (tmpValue > yMax)
                        {
                            yMax = tmpValue;
                        }
                        i = i + 90;
                    }
                    break;
                case EllipseType.Arc:
                    // Each whole degree from start up to, but not including, end is split into ten
                    // samples 0.1° apart, so the last sample is end − 0.1°. For example, 270 to
                    // 450 samples 270.0 up to 449.9, which covers the extremes at 360° and near
                    // 450°.
                    i = arcStart;
                    while (i < arcEnd)
                    {
                        for (var j = 0; j < 10; j++)
                        {
                            tmpValue = this.CenterX + this.RadiusX * System.Math.Cos(geo.GetDegreeToRadian(i + j * 0.1));
                            if (tmpValue < xMin)
                            {
                                xMin = tmpValue;
                            }
                            tmpValue = this.CenterY + this.RadiusY * System.Math.Sin(geo.GetDegreeToRadian(i + j * 0.1));
                            if (tmpValue < yMin)
                            {
                                yMin = tmpValue;
                            }
                            tmpValue = this.CenterX + this.RadiusX * System.Math.Cos(geo.GetDegreeToRadian(i + j * 0.1));
                            if (tmpValue > xMax)
                            {
                                xMax = tmpValue;
                            }
                            tmpValue = this.CenterY + this.RadiusY * System.Math.Sin(geo.GetDegreeToRadian(i + j * 0.1));
                            if (tmpValue > yMax)
                            {
                                yMax = tmpValue;
                            }
                        }
                        i++;
                    }
                    break;
                case EllipseType.Ellipse:
                case EllipseType.EllipseArc:
                    // Ellipse and EllipseArc sample through GetMakePoint with 0.0 as the fifth
                    // argument, where the drawing and CheckPoint pass -RotateAngle. A closed
                    // Ellipse uses the full 0–360 range set above.
                    BasePoint tmpOrg = new BasePoint(this.CenterX, this.CenterY);
                    BasePoint tmpPnt = new BasePoint();
                    i = arcStart;
                    while (i < arcEnd)
                    {
                        for (var j = 0; j < 10; j++)
                        {
                            geo.GetMakePoint(tmpOrg, this.RadiusX, this.RadiusY, i + j * 0.1, 0.0, ref tmpPnt);
                            tmpValue = tmpPnt.X;
                            if (tmpValue < xMin)
                            {
                                xMin = tmpValue;
                            }
                            tmpValue = tmpPnt.Y;
                            if (tmpValue < yMin)
                            {
                                yMin = tmpValue;
                            }
                            tmpValue = tmpPnt.X;
                            if (tmpValue > xMax)
                            {
                                xMax = tmpValue;
                            }
                            tmpValue = tmpPnt.Y;
                            if (tmpValue > yMax)
                            {
                                yMax = tmpValue;
                            }
                        }
                        i++;
                    }
                    break;
                default:
                    break;
            }

            return new BasePoints(new BasePoint(xMin, yMin), new BasePoint(xMax, yMax));
        }

        public override void Echo()
        {
            base.EchoRect();
        }

        #endregion

        #region ヒットテスト

        /// <summary>
        /// ヒットテスト
        /// 円(円弧)・楕円(楕円弧)に座標値が含まれるか検査
        /// </summary>
        /// <param name="pos"></param>
        /// <returns></returns>
        public override bool HitTest(DispPoint pos)
        {
            // Tests whether pos lies on or inside the shape, using a test per type. It returns
            // true as soon as one test passes and false for None.
            BaseGeo geo = new BaseGeo();
            var w1 = 0.0;
            var w2 = 0.0;
            var wDist = 0.0;
            switch (this.Type)
            {
                case EllipseType.Circle:
                    w1 = this.CenterX - pos.X;
                    w2 = this.CenterY - pos.Y;
                    // A circle hits anywhere in its disc, not only near the line. The distance to
                    // the center must be below RadiusX plus Coord.DIST, widened by half the wall
                    // width for wall kinds. For example, with radius 100 and Coord.DIST at 5 and
                    // no wall, a point 104 away hits and one 106 away does not.
                    var dist = System.Math.Sqrt(w1 * w1 + w2 * w2);
                    if ((DataKind == BaseDef.EL_KWALL) || (DataKind == BaseDef.EL_WALL))
                    {
                        wDist = Coord.ConvToUnitLength(this.WallWidth) / 2.0;
                    }
                    if (this.RadiusX + wDist + Coord.DIST > dist) return true;
                    break;
                case EllipseType.Arc:
                    // Wall arcs test against the band polygon from MakeWallArcShape, with
                    // tolerance 0.01; CheakAreaInOut results 1 and 2 count as a hit. Plain arcs
                    // test against the pie sector from MakeArcShape through Geo2DArea, accepting
                    // relation codes 0, 1 and 2.
                    if ((DataKind == BaseDef.EL_KWALL) || (DataKind == BaseDef.EL_WALL))
                    {
                        List<BasePoint> lstPos = new List<BasePoint>();
                        MakeWallArcShape(ref lstPos, 1);

                        int retc = geo.CheakAreaInOut(lstPos, new BasePoint(pos.X, pos.Y), 0.01);
                        if (retc == 1 || retc == 2) return true;
                    }
                    else
                    {
                        List<BasePoint> list = new List<BasePoint>();
                        MakeArcShape(ref list);
                        List<Geo2DPoint> pList = new List<Geo2DPoint>();
                        foreach (var item in list)
                        {
                            pList.Add(new Geo2DPoint(item.X, item.Y));
                        }
                        Geo2DArea geo2DArea = new Geo2DArea(pList);
                        int wRelation = new Geo2DPoint(pos.X, pos.Y).CheckRelation(geo2DArea);
                        if (wRelation == 0 || wRelation == 1 || wRelation == 2) return true;
                    }
                    break;
                case EllipseType.Ellipse:
                    // Closed ellipses use CheckPoint2, which accepts the whole interior, widened
                    // by half the wall for wall kinds.
                    if (CheckPoint2(pos)) return true;
                    break;
                case EllipseType.EllipseArc:
                    // Elliptical arcs follow the same pattern as circular arcs: a wall band, or
                    // the pie sector from MakeEllipseArcShape, with codes 1 and 2 accepted.
                    if ((DataKind == BaseDef.EL_KWALL) || (DataKind == BaseDef.EL_WALL))
                    {
                        List<BasePoint> lstPos = new List<BasePoint>();
                        MakeWallEllipseArcShape(ref lstPos, 1);
                        int retc = geo.CheakAreaInOut(lstPos, new BasePoint(pos.X, pos.Y), 0.01);
                        if (retc == 1 || retc == 2) return true;
                    }
                    else
                    {
                        List<BasePoint> list = new List<BasePoint>();
                        MakeEllipseArcShape(ref list);
                        List<BasePoint> pList = list;
                        int retc = geo.CheakAreaInOut(pList, new BasePoint(pos.X, pos.Y), 0.01);
                        if (retc == 1 || retc == 2) return true;
                    }
                    break;
                default:
                    break;
            }
            return false;
        }
        /// <summary>
        /// トラップテスト
        /// 要素の矩形に座標値が含まれるか検査
        /// </summary>
        /// <param name="area"></param>
        /// <returns></returns>
        public override bool TrapTest(BaseArea area)
        {
            // Selects by enclosure. All four corners of the GetRectArea box must lie inside
            // area.PosList, and any corner reported as -1 or 0 rejects the element. The tolerance
            // here is 1e-07, much tighter than the 0.01 used in HitTest.
            BaseGeo geo = new BaseGeo();
            BasePoints pts = GetRectArea();
            var xMin = pts.point1.X;
            var yMin = pts.point1.Y;
            var xMax = pts.point2.X;
            var yMax = pts.point2.Y;
            List<BasePoint> wPt = new List<BasePoint>();
            wPt.Add(new BasePoint(xMin, yMin));
            wPt.Add(new BasePoint(xMin, yMax));
            wPt.Add(new BasePoint(xMax, yMax));
            wPt.Add(new BasePoint(xMax, yMin));

            for (var i = 0; i < wPt.Count; i++)
            {
                BasePoint tmp = new BasePoint(wPt[i].X, wPt[i].Y);
                int retc = geo.CheakAreaInOut(area.PosList, tmp, 1e-07);
                if ((retc == -1) || (retc == 0))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 辺上か
        /// </summary>
        /// <param name="pos"></param>
        /// <returns></returns>
        public override bool IsSidePoint(DispPoint pos)
        {
            // Unlike HitTest, non-wall shapes match only near their outline, not inside it. Wall
            // kinds still test the band polygon: a closed shape uses flag 0 for a full 0–360°
            // ring, and an arc uses flag 1 for its own angles.
            BaseGeo geo = new BaseGeo();
            switch (this.Type)
            {
                case EllipseType.Circle:
                case EllipseType.Arc:
                    if (DataKind == BaseDef.EL_KWALL || DataKind == BaseDef.EL_WALL)
                    {
                        List<BasePoint> lstPos = new List<BasePoint>();

                        if (this.Type == EllipseType.Circle)
                        {
                            MakeWallArcShape(ref lstPos, 0);
                        }
                        else
                        {
                            MakeWallArcShape(ref lstPos, 1);
                        }

                        int retc = geo.CheakAreaInOut(lstPos, new BasePoint(pos.X, pos.Y), 0.01);
                        if (retc == 1 || retc == 2) return true;
                    }
                    else
                    {
                        var w1 = this.CenterX - pos.X;
                        var w2 = this.CenterY - pos.Y;
                        var wDist = System.Math.Sqrt(w1 * w1 + w2 * w2);
                        // A plain circle or arc matches when the point's distance to the center
                        // differs from RadiusX by less than Coord.DIST. An arc also needs the
                        // point's direction inside its angle range, which CheckScopeOfAngles
                        // checks in degrees.
                        if (Math.Abs(this.RadiusX - wDist) < Coord.DIST)
                        {
                            if (this.Type == EllipseType.Circle) return true;
                            BasePoint tmpOrg = new BasePoint(this.CenterX, this.CenterY);
                            var tmpdeg = geo.GetLineAngle(tmpOrg, pos);
                            return geo.CheckScopeOfAngles(this, geo.GetRadianToDegree(tmpdeg));
                        }
                    }
                    break;
                case EllipseType.Ellipse:
                case EllipseType.EllipseArc:
                    if (DataKind == BaseDef.EL_KWALL || DataKind == BaseDef.EL_WALL)
                    {
                        List<BasePoint> lstPos = new List<BasePoint>();

                        if (this.Type == EllipseType.Ellipse)
                        {
                            MakeWallEllipseArcShape(ref lstPos, 0);
                        }
                        else
                        {
                            MakeWallEllipseArcShape(ref lstPos, 1);
                        }

                        int retc = geo.CheakAreaInOut(lstPos, new BasePoint(pos.X, pos.Y), 0.01);
                        if (retc == 1 || retc == 2) return true;
                    }
                    else
                    {
                        // Non-wall ellipses and elliptical arcs use CheckPoint, which tests both
                        // the angle range and the distance to the outline.
                        if (CheckPoint(pos)) return true;
                    }
                    break;
                default:
                    break;
            }
            return false;
        }

        /// <summary>
        /// 頂点判定
        /// </summary>
        /// <param name="pos1"></param>
        /// <param name="vectX"></param>
        /// <param name="vectY"></param>
        /// <returns></returns>
        public override int GetVertexType(DispPoint pos1, SnapPoint pos2, ref double vectX, ref double vectY)
        {
            // The box corners are passed in the order (xMin,yMin), (xMin,yMax), (xMax,yMax),
            // (xMax,yMin), and codes 2 to 5 below match that order. For a corner code the vectors
            // are the offset from that corner to pos2. For any other code, vectX and vectY keep
            // the values the caller passed in.
            BasePoints pts = this.GetRectArea();
            var xMin = pts.point1.X;
            var yMin = pts.point1.Y;
            var xMax = pts.point2.X;
            var yMax = pts.point2.Y;
            int vertexType = Coord.GetVertexType(new List<BasePoint>() { new BasePoint(xMin, yMin), new BasePoint(xMin, yMax), new BasePoint(xMax, yMax), new BasePoint(xMax, yMin) }, pos1);
            switch (vertexType)
            {
                case 2:
                    vectX = pos2.X - xMin;
                    vectY = pos2.Y - yMin;
                    break;
                case 3:
                    vectX = pos2.X - xMin;
                    vectY = pos2.Y - yMax;
                    break;
                case 4:
                    vectX = pos2.X - xMax;
                    vectY = pos2.Y - yMax;
                    break;
                case 5:
                    vectX = pos2.X - xMax;
                    vectY = pos2.Y - yMin;
                    break;
                default:
                    break;
            }
            return vertexType;
        }

        public override void MoveVertex(DispPoint pos1, SnapPoint pos2)
        {
            // The box is read before any change, so MoveVertexGroup scales against the old
            // extents. GetVertexType supplies both the corner code and the vector.
            BasePoints pts = this.GetRectArea();
            var xMin = pts.point1.X;
            var yMin = pts.point1.Y;
            var xMax = pts.point2.X;
            var yMax = pts.point2.Y;
            var vectX = 0.0;
            var vectY = 0.0;
            int vertexType = this.GetVertexType(pos1, pos2, ref vectX, ref vectY);
            this.MoveVertexGroup(vectX, vectY, vertexType, xMin, yMin, xMax, yMax);
        }

        public override void MoveVertex(double vectX, double vectY, int posNum)
        {
            // Takes the vector and corner code directly from the caller, so only the box has to be
            // computed here.
            BasePoints pts = this.GetRectArea();
            var xMin = pts.point1.X;
            var yMin = pts.point1.Y;
            var xMax = pts.point2.X;
            var yMax = pts.point2.Y;
            this.MoveVertexGroup(vectX, vectY, posNum, xMin, yMin, xMax, yMax);
        }

        /// <summary>
        /// Resizes the shape by moving one corner of its box (x1,y1)-(x2,y2) while the opposite
        /// corner stays fixed. On each axis, both the center and the point center+radius are mapped
        /// linearly from the old range to the new one, and the new radius is the distance between
        /// them. Angles are not changed.
        /// </summary>
        public override void MoveVertexGroup(double vectX, double vectY, int posNum, double x1, double y1, double x2, double y2)
        {
            double pX, pY, pX2, pY2;
            switch (posNum)
            {
                case 2: //左下
                    // For example, x1=0, x2=100, center 50, radius 50 and vectX=20 give pX=20.
                    // center+radius maps to 100/100·80+20=100 and the center to 50/100·80+20=60,
                    // so RadiusX becomes 40 and the left edge lands on 20.
                    pX = x1 + vectX;
                    pY = y1 + vectY;
                    // When the dragged edge crosses the fixed one, the shape is mirrored about the
                    // fixed edge: Mirror(1, -x2) sets CenterX to 2·x2 − CenterX. pX is then
                    // reflected past x2 as well.
                    if (pX > x2)
                    {
                        this.Mirror(1, -1.0 * x2);
                        pX = x2 - vectX - (x1 - x2);
                    }

                    // The mapping is skipped when the box is narrower than 0.0001, since it
                    // divides by x2 − x1.
                    if (Math.Abs(x2 - x1) > 0.0001)
                    {
                        var tmp = (this.CenterX + this.RadiusX - x1) / (x2 - x1) * (x2 - pX) + pX;
                        this.CenterX = (this.CenterX - x1) / (x2 - x1) * (x2 - pX) + pX;
                        this.RadiusX = Math.Abs(this.CenterX - tmp);
                    }

                    if (pY > y2)
                    {
                        this.Mirror(0, -1.0 * y2);
                        pY = y2 - vectY - (y1 - y2);
                    }

                    if (Math.Abs(y2 - y1) > 0.0001)
                    {
                        var tmp2 = (this.CenterY + this.RadiusY - y1) / (y2 - y1) * (y2 - pY) + pY;
                        this.CenterY = (this.CenterY - y1) / (y2 - y1) * (y2 - pY) + pY;

                        // By C# precedence this reads (Circle && DataKind 100) || EL_UPPERARC.
                        // Those shapes copy the new RadiusX into RadiusY so they stay round; all
                        // others take the mapped Y radius.
                        if (this.Type == EllipseType.Circle && this.DataKind == 100 || this.DataKind == BaseDef.EL_UPPERARC)
                        {
                            this.RadiusY = this.RadiusX;
                        }
                        else
                        {
                            this.RadiusY = Math.Abs(this.CenterY - tmp2);
                        }
                    }
                    break;
                // Corner (x1,y2) moves. X is handled as in case 2. Y moves the y2 edge with y1
                // fixed, mirroring about y1 if the new y2 drops below it.
                case 3:
                    pX = x1 + vectX;
                    pY2 = y2 + vectY;
                    if (pX > x2)
                    {
                        this.Mirror(1, -1.0 * x2);
                        pX = x2 - vectX - (x1 - x2);
                    }

                    if (Math.Abs(x2 - x1) > 0.0001)
                    {
                        var tmp = (this.CenterX + this.RadiusX - x1) / (x2 - x1) * (x2 - pX) + pX;
                        this.CenterX = (this.CenterX - x1) / (x2 - x1) * (x2 - pX) + pX;
                        this.RadiusX = Math.Abs(this.CenterX - tmp);
                    }

                    if (pY2 < y1)
                    {
                        this.Mirror(0, -1.0 * y1);
                        pY2 = y1 - vectY - (y2 - y1);
                    }

                    if (Math.Abs(y2 - y1) > 0.0001)
                    {
                        var tmp2 = (this.CenterY + this.RadiusY - y1) / (y2 - y1) * (pY2 - y1) + y1;
                        this.CenterY = (this.CenterY - y1) / (y2 - y1) * (pY2 - y1) + y1;
                        if (this.Type == EllipseType.Circle && this.DataKind == 100 || this.DataKind == BaseDef.EL_UPPERARC)
                        {
                            this.RadiusY = this.RadiusX;
                        }
                        else
                        {
                            this.RadiusY = Math.Abs(this.CenterY - tmp2);
                        }
                    }
                    break;
                // Corner (x2,y2) moves with x1 and y1 fixed, so both mappings measure from the low
                // edges.
                case 4:
                    pX2 = x2 + vectX;
                    pY2 = y2 + vectY;
                    if (pX2 < x1)
                    {
                        this.Mirror(1, -1.0 * x1);
                        pX2 = x1 - vectX - (x2 - x1);
                    }

                    if (Math.Abs(x2 - x1) > 0.0001)
                    {
                        var tmp = (this.CenterX + this.RadiusX - x1) / (x2 - x1) * (pX2 - x1) + x1;
                        this.CenterX = (this.CenterX - x1) / (x2 - x1) * (pX2 - x1) + x1;
                        this.RadiusX = Math.Abs(this.CenterX - tmp);
                    }

                    if (pY2 < y1)
                    {
                        this.Mirror(0, -1.0 * y1);
                        pY2 = y1 - vectY - (y2 - y1);
                    }

                    if (Math.Abs(y2 - y1) > 0.0001)
                    {
                        var tmp2 = (this.CenterY + this.RadiusY - y1) / (y2 - y1) * (pY2 - y1) + y1;
                        this.CenterY = (this.CenterY - y1) / (y2 - y1) * (pY2 - y1) + y1;
                        if (this.Type == EllipseType.Circle && this.DataKind == 100 || this.DataKind == BaseDef.EL_UPPERARC)
                        {
                            this.RadiusY = this.RadiusX;
                        }
                        else
                        {
                            this.RadiusY = Math.Abs(this.CenterY - tmp2);
                        }
                    }
                    break;
                // Corner (x2,y1) moves: X as in case 4, Y as in case 2.
                case 5:
                    pX2 = x2 + vectX;
                    pY = y1 + vectY;
                    if (pX2 < x1)
                    {
                        this.Mirror(1, -1.0 * x1);
                        pX2 = x1 - vectX - (x2 - x1);
                    }

                    if (Math.Abs(x2 - x1) > 0.0001)
                    {
                        var tmp = (this.CenterX + this.RadiusX - x1) / (x2 - x1) * (pX2 - x1) + x1;
                        this.CenterX = (this.CenterX - x1) / (x2 - x1) * (pX2 - x1) + x1;
                        this.RadiusX = Math.Abs(this.CenterX - tmp);
                    }

                    if (pY > y2)
                    {
                        this.Mirror(0, -1.0 * y2);
                        pY = y2 - vectY - (y1 - y2);
                    }

                    if (Math.Abs(y2 - y1) > 0.0001)
                    {
                        var tmp2 = (this.CenterY + this.RadiusY - y1) / (y2 - y1) * (y2 - pY) + pY;
                        this.CenterY = (this.CenterY - y1) / (y2 - y1) * (y2 - pY) + pY;
                        if (this.Type == EllipseType.Circle && this.DataKind == 100 || this.DataKind == BaseDef.EL_UPPERARC)
                        {
                            this.RadiusY = this.RadiusX;
                        }
                        else
                        {
                            this.RadiusY = Math.Abs(this.CenterY - tmp2);
                        }
                    }
                    break;
                default:
                    break;
            }
            //半径または軸が変わった時、円弧か楕円かを判定
            ChangeType();
        }

        /// <summary>
        /// 上下左右が指定されたポイント位置にあるかなのかを返す
        /// 引数は、クリック位置、移動先
        /// 戻りフラグ
        /// </summary>
        /// <param name="posNum"></param>
        /// <returns></returns>
        public override int GetSideType(DispPoint pos1, SnapPoint pos2, ref double vectX, ref double vectY)
        {
            // Uses the same corner list as GetVertexType. Codes 10 and 11 move the xMin and xMax
            // edges horizontally, and 12 and 13 move the yMax and yMin edges vertically; the other
            // vector component is set to 0. For any other code the vectors keep their incoming
            // values.
            BasePoints pts = this.GetRectArea();
            var xMin = pts.point1.X;
            var yMin = pts.point1.Y;
            var xMax = pts.point2.X;
            var yMax = pts.point2.Y;
            int retc = Coord.GetSideType(new List<BasePoint>() { new BasePoint(xMin, yMin), new BasePoint(xMin, yMax), new BasePoint(xMax, yMax), new BasePoint(xMax, yMin) }, pos1, pos2);
            switch (retc)
            {
                case 10:
                    vectX = pos2.X - xMin;
                    vectY = 0.0;
                    break;
                case 11:
                    vectX = pos2.X - xMax;
                    vectY = 0.0;
                    break;
                case 12:
                    vectX = 0.0;
                    vectY = pos2.Y - yMax;
                    break;
                case 13:
                    vectX = 0.0;
                    vectY = pos2.Y - yMin;
                    break;
                default:
                    break;
            }
            return retc;
        }

        /// <summary>
        /// 辺を移動する
        /// pos1(=クリック位置)が上下左右のどの辺にあるかで
        /// 移動量を求める
        /// </summary>
        /// <param name="pos1"></param>
        /// <param name="pos2"></param>
        public override void MoveSide(DispPoint pos1, SnapPoint pos2)
        {
            // The old box is captured first so that MoveSideGroup maps from the extents before the
            // move.
            BasePoints pts = this.GetRectArea();
            var xMin = pts.point1.X;
            var yMin = pts.point1.Y;
            var xMax = pts.point2.X;
            var yMax = pts.point2.Y;
            var vectX = 0.0;
            var vectY = 0.0;
            int vertexType = this.GetSideType(pos1, pos2, ref vectX, ref vectY);
            this.MoveSideGroup(vectX, vectY, vertexType, xMin, yMin, xMax, yMax);
        }

        public override void MoveSide(double vectX, double vectY, int posNum)
        {
            BasePoints pts = this.GetRectArea();
            var xMin = pts.point1.X;
            var yMin = pts.point1.Y;
            var xMax = pts.point2.X;
            var yMax = pts.point2.Y;
            this.MoveSideGroup(vectX, vectY, posNum, xMin, yMin, xMax, yMax);
        }

        /// <summary>
        /// Moves one edge of the box while the opposite edge stays fixed, using the same linear
        /// mapping as MoveVertexGroup on one axis only. Unknown codes change nothing, but
        /// ChangeType still runs afterwards.
        /// </summary>
        public override void MoveSideGroup(double vectX, double vectY, int posNum, double x1, double y1, double x2, double y2)
        {
            double pX, pY;
            switch (posNum)
            {
                //左
                case 10:
                    pX = x1 + vectX;
                    if (pX > x2)
                    {
                        this.Mirror(1, -1.0 * x2);
                        pX = x2 - vectX - (x1 - x2);
                    }

                    if (Math.Abs(x2 - x1) > 0.0001)
                    {
                        var tmp = (this.CenterX + this.RadiusX - x1) / (x2 - x1) * (x2 - pX) + pX;
                        this.CenterX = (this.CenterX - x1) / (x2 - x1) * (x2 - pX) + pX;
                        // A Circle with DataKind 100 only has its center shifted and keeps its
                        // radius. EL_UPPERARC stretches both radii together. All other shapes
                        // change only the radius on the moved axis, and ChangeType may then turn a
                        // circle into an ellipse.
                        if (this.Type != EllipseType.Circle || this.DataKind != 100)
                        {
                            if (this.DataKind == BaseDef.EL_UPPERARC)
                            {
                                this.RadiusX = Math.Abs(this.CenterX - tmp);
                                this.RadiusY = this.RadiusX;
                            }
                            else
                            {
                                this.RadiusX = Math.Abs(this.CenterX - tmp);
                            }
                        }
                    }
                    break;
                // 右
                case 11:
                    pX = x2 + vectX;
                    if (pX < x1)
                    {
                        this.Mirror(1, -1.0 * x1);
                        pX = x1 - vectX - (x2 - x1);
                    }

                    if (Math.Abs(x2 - x1) > 0.0001)
                    {
                        var tmp = (this.CenterX + this.RadiusX - x1) / (x2 - x1) * (pX - x1) + x1;
                        this.CenterX = (this.CenterX - x1) / (x2 - x1) * (pX - x1) + x1;
                        if (this.Type != EllipseType.Circle || this.DataKind != 100)
                        {
                            if (this.DataKind == BaseDef.EL_UPPERARC)
                            {
                                this.RadiusX = Math.Abs(this.CenterX - tmp);
                                this.RadiusY = this.RadiusX;
                            }
                            else
                            {
                                this.RadiusX = Math.Abs(this.CenterX - tmp);
                            }
                        }
                    }
                    break;
                // 上
                case 12:
                    // Edge y2 moves with y1 fixed; if it crosses y1, the shape is first mirrored
                    // about y1.
                    pY = y2 + vectY;
                    if (pY < y1)
                    {
                        this.Mirror(0, -1.0 * y1);
                        pY = y1 - vectY - (y2 - y1);
                    }

                    if (Math.Abs(y2 - y1) > 0.0001)
                    {
                        var tmp = (this.CenterY + this.RadiusY - y1) / (y2 - y1) * (pY - y1) + y1;
                        this.CenterY = (this.CenterY - y1) / (y2 - y1) * (pY - y1) + y1;
                        if (this.Type != EllipseType.Circle || this.DataKind != 100)
                        {
                            if (this.DataKind == BaseDef.EL_UPPERARC)
                            {
                                this.RadiusY = Math.Abs(this.CenterY - tmp);
                                this.RadiusX = this.RadiusY;
                            }
                            else
                            {
                                this.RadiusY = Math.Abs(this.CenterY - tmp);
                            }
                        }
                    }
                    break;
                // Edge y1 moves with y2 fixed; if it crosses y2, the shape is first mirrored about
                // y2.
                case 13:
                    pY = y1 + vectY;
                    if (pY > y2)
                    {
                        this.Mirror(0, -1.0 * y2);
                        pY = y2 - vectY - (y1 - y2);
                    }

                    if (Math.Abs(y2 - y1) > 0.0001)
                    {
                        var tmp = (this.CenterY + this.RadiusY - y1) / (y2 - y1) * (y2 - pY) + pY;
                        this.CenterY = (this.CenterY - y1) / (y2 - y1) * (y2 - pY) + pY;
                        if (this.Type != EllipseType.Circle || this.DataKind != 100)
                        {
                            if (this.DataKind == BaseDef.EL_UPPERARC)
                            {
                                this.RadiusY = Math.Abs(this.CenterY - tmp);
                                this.RadiusX = this.RadiusY;
                            }
                            else
                            {
                                this.RadiusY = Math.Abs(this.CenterY - tmp);
                            }
                        }
                    }
                    break;
                default:
                    break;
            }
            //半径または軸が変わった時、円弧か楕円かを判定
            this.ChangeType();
        }
        #endregion

        #region 回転・レベル反転・垂直反転

        /// <summary>
        /// 図形を反転する
        /// mode=0:レベル反転
        ///     =1:垂直反転
        /// </summary>
        /// <param name="mode"></param>
        public override void Mirror(int mode, double vect)
        {
            // Reflects the shape across a line at -vect. Mode 0 reflects CenterY, which becomes
            // -2·vect − CenterY; any other mode reflects CenterX the same way. For example, mode 1
            // with vect = -100 takes CenterX 40 to 160, a reflection about x = 100. Angles are
            // remapped only when the span is not a full 2π turn.
            BaseGeo geo = new BaseGeo();
            var ang1 = geo.GetRadianToDegree(this.AngleStart);
            var ang2 = geo.GetRadianToDegree(this.AngleEnd);
            if (ang1 < 0)
            {
                ang1 = ang1 + 360;
            }
            if (ang2 < 0)
            {
                ang2 = ang2 + 360;
            }

            switch (this.Type)
            {
                case EllipseType.None:
                    break;
                case EllipseType.Circle:
                case EllipseType.Arc:
                case EllipseType.Ellipse:
                case EllipseType.EllipseArc:
                    //左右反転
                    if (mode == 0)
                    {
                        // Each angle θ becomes 2π − θ, and start and end are swapped so the arc
                        // still runs counter-clockwise from start to end. For example, 0 to π/2
                        // becomes 3π/2 to 2π.
                        var ntmp = this.AngleEnd - this.AngleStart - 2.0 * System.Math.PI;
                        if (System.Math.Abs(ntmp) >= 0.0001)
                        {
                            this.AngleStart = 2.0 * System.Math.PI - this.AngleStart;
                            this.AngleEnd = 2.0 * System.Math.PI - this.AngleEnd;
                            ntmp = this.AngleEnd;
                            this.AngleEnd = this.AngleStart;
                            this.AngleStart = ntmp;
                        }
                        ntmp = this.CenterY + vect;
                        this.CenterY = (double)(-1.0 * vect - ntmp);
                    }
                    //上下反転
                    else
                    {
                        // Here θ becomes π − θ up to π and 3π − θ above it, and then start and end
                        // swap. For example, 0 to π/2 maps to π and π/2 and is stored as π/2 to π.
                        var ntmp = this.AngleEnd - this.AngleStart - 2.0 * System.Math.PI;
                        if (System.Math.Abs(ntmp) >= 0.0001)
                        {
                            if (this.AngleStart <= System.Math.PI)
                            {
                                this.AngleStart = System.Math.PI - this.AngleStart;
                            }
                            else
                            {
                                this.AngleStart = 2.0 * System.Math.PI - (this.AngleStart - System.Math.PI);
                            }
                            if (this.AngleEnd <= System.Math.PI)
                            {
                                this.AngleEnd = System.Math.PI - this.AngleEnd;
                            }
                            else
                            {
                                this.AngleEnd = 2.0 * System.Math.PI - (this.AngleEnd - System.Math.PI);
                            }
                            ntmp = this.AngleEnd;
                            this.AngleEnd = this.AngleStart;
                            this.AngleStart = ntmp;
                        }
                        ntmp = this.CenterX + vect;
                        this.CenterX = (double)(-1.0 * vect - ntmp);
                    }
                    // Only a closed Ellipse has its axis angle reflected. A negative angle is
                    // first raised by 180, and then the angle becomes 180 − angle, so 30 becomes
                    // 150 and −30 becomes 30.
                    if (this.Type == EllipseType.Ellipse)
                    {
                        if (this.RotateAngle < 0)
                        {
                            this.RotateAngle += 180;
                        }
                        this.RotateAngle = 180 - this.RotateAngle;
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Turns the center around pt by ang through GetRotePoint, then turns the shape's own
        /// orientation. Arcs add ang, converted to radians, to both angles; ellipses subtract ang
        /// from RotateAngle; elliptical arcs do both. A circle needs only its center moved. The
        /// angles are not renormalized, so repeated rotations can carry them past 2π.
        /// </summary>
        public override void Rotate(DispPoint pt, double ang)
        {
            BaseGeo geo = new BaseGeo();
            BasePoint tmpPt = new BasePoint(this.CenterX, this.CenterY);
            geo.GetRotePoint(ref tmpPt, pt, ang);
            this.CenterX = tmpPt.X;
            this.CenterY = tmpPt.Y;
            switch (this.Type)
            {
                case EllipseType.Circle:
                    return;
                case EllipseType.Arc:
                    this.AngleStart = AngleStart + geo.GetDegreeToRadian(ang);
                    this.AngleEnd = AngleEnd + geo.GetDegreeToRadian(ang);
                    break;
                case EllipseType.Ellipse:
                    RotateAngle = RotateAngle - ang;
                    break;
                case EllipseType.EllipseArc:
                    this.AngleStart = AngleStart + geo.GetDegreeToRadian(ang);
                    this.AngleEnd = AngleEnd + geo.GetDegreeToRadian(ang);
                    RotateAngle = RotateAngle - ang;
                    break;
                default:
                    break;
            }
        }
        #endregion

        /// <summary>
        /// Tests whether pos lies on the outline of an ellipse or elliptical arc. The direction d
        /// from the center is taken into the ellipse's own frame by adding RotateAngle and then
        /// checked against the angle range. Finally, the outline point in that direction from
        /// GetMakePoint must match pos within Coord.DIST.
        /// </summary>
        private bool CheckPoint(BasePoint pos)
        {
            BaseGeo geo = new BaseGeo();
            BasePoint tmpPnt = new BasePoint();
            BasePoint newPoint = new BasePoint();
            tmpPnt.X = this.CenterX;
            tmpPnt.Y = this.CenterY;
            var d = geo.GetRadianToDegree(geo.GetLineAngle(tmpPnt, pos));
            // Subtracting rot1, which is −RotateAngle, adds the rotation to d. A result below zero
            // is lifted by 360.
            var rot1 = -this.RotateAngle;
            if (rot1 != 0)
            {
                d = d - rot1;
            }
            if (d < 0)
            {
                d = d + 360;
            }
            var ang1 = geo.GetRadianToDegree(this.AngleStart);
            var ang2 = geo.GetRadianToDegree(this.AngleEnd);
            // Equal start and end mean a closed ellipse, so the end is pushed one full turn on to
            // cover every direction.
            if (System.Math.Abs(ang1 - ang2) < 0.00001)
            {
                ang2 = ang2 + 360;
            }
            var ang3 = geo.GetDegreeToRadian(ang1);
            var ang4 = geo.GetDegreeToRadian(ang2);
            var ang5 = geo.GetDegreeToRadian(d);
            if ((System.Math.Abs(ang3 - ang4) < 0.00001) && (System.Math.Abs(ang3 - ang5) > 0.00001))
            {
                return false;
            }
            // Each bound is shifted by at most one turn, back inside ±360.
            if (ang1 > 360)
            {
                ang1 -= 360;
            }
            if (ang1 < -360)
            {
                ang1 += 360;
            }

            if (ang2 > 360)
            {
                ang2 -= 360;
            }
            if (ang2 < -360)
            {
                ang2 += 360;
            }
            // The direction passes if d, d+360 or d−360 lies inside [ang1, ang2]. When ang1
            // exceeds ang2 the range wraps, and d ≥ ang1 or d < ang2 also passes. For example,
            // with a range of 270 to 450 and d = 30, 390 lies inside, so the point goes on to the
            // distance test.
            if ((!((ang1 <= d) && (d <= ang2)))
                && (!((ang1 <= d + 360) && (d + 360 <= ang2)))
                && (!((ang1 <= d - 360) && (d - 360 <= ang2))))
            {
                if (ang1 > ang2)
                {
                    if ((ang1 <= d) || (d < ang2)) { } else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            // A non-zero result from GetSamPoint counts as a miss.
            geo.GetMakePoint(tmpPnt, this.RadiusX, this.RadiusY, d, -this.RotateAngle, ref newPoint);
            if (geo.GetSamPoint(newPoint, pos, Coord.DIST) != 0)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Interior test for closed ellipses. It computes the outline point in pos's direction,
        /// widened by half the wall width for wall kinds. pos hits when it is no farther from the
        /// center than that point plus Coord.DIST.
        /// </summary>
        private bool CheckPoint2(BasePoint pos)
        {
            BaseGeo geo = new BaseGeo();
            BasePoint tmpPnt = new BasePoint();
            BasePoint newPoint = new BasePoint();
            var wDist = Coord.ConvToUnitLength(this.WallWidth) / 2.0;
            tmpPnt.X = this.CenterX;
            tmpPnt.Y = this.CenterY;
            var d = geo.GetRadianToDegree(geo.GetLineAngle(tmpPnt, pos));
            var rot1 = -this.RotateAngle;
            if (rot1 != 0)
            {
                d = d - rot1;
            }
            if (d < 0)
            {
                d = d + 360;
            }
            if ((this.DataKind == BaseDef.EL_KWALL) || (this.DataKind == BaseDef.EL_WALL))
            {
                // Wall kinds test against the outer edge of the wall band, so a click anywhere on
                // the thick wall also hits.
                geo.GetMakePoint(tmpPnt, this.RadiusX + wDist, this.RadiusY + wDist, d, -this.RotateAngle, ref newPoint);
            }
            else
            {
                geo.GetMakePoint(tmpPnt, this.RadiusX, this.RadiusY, d, -this.RotateAngle, ref newPoint);
            }
            // ヒットテスト候補との距離
            var w1 = this.CenterX - pos.X;
            var w2 = this.CenterY - pos.Y;
            var wDistKouho = System.Math.Sqrt(w1 * w1 + w2 * w2);
            // 算出した座標値との距離
            var w3 = this.CenterX - newPoint.X;
            var w4 = this.CenterY - newPoint.Y;
            var wDistkeisan = System.Math.Sqrt(w3 * w3 + w4 * w4);
            // Only distances from the center are compared, so any point between the center and the
            // outline hits.
            if (wDistkeisan + Coord.DIST > wDistKouho) return true;
            return false;
        }

        /// <summary>
        /// 軸が変わったとき、円か楕円かを切り替える。
        /// </summary>
        private void ChangeType()
        {
            // Locked kinds keep their type: a Circle with DataKind 100, or, by operator
            // precedence, any EL_UPPERARC. Other shapes switch between the circular and elliptical
            // form of the same open or closed case when their radii differ by Coord.DIST or more.
            // Open shapes stay open and closed shapes stay closed.
            if (this.Type == EllipseType.Circle && this.DataKind == 100 || this.DataKind == BaseDef.EL_UPPERARC)
            {
                return;
            }
            switch (this.Type)
            {
                case EllipseType.Circle:
                    if (System.Math.Abs(this.RadiusX - this.RadiusY) < Coord.DIST) { } else
                    {
                        this.Type = EllipseType.Ellipse;
                    }
                    break;
                case EllipseType.Arc:
                    if (System.Math.Abs(this.RadiusX - this.RadiusY) < Coord.DIST) { } else
                    {
                        this.Type = EllipseType.EllipseArc;
                    }
                    break;
                case EllipseType.Ellipse:
                    if (System.Math.Abs(this.RadiusX - this.RadiusY) >= Coord.DIST) { } else
                    {
                        this.Type = EllipseType.Circle;
                    }
                    break;
                case EllipseType.EllipseArc:
                    if (System.Math.Abs(this.RadiusX - this.RadiusY) < Coord.DIST)
                    {
                        this.Type = EllipseType.Arc;
                    }
                    break;
                default:
                    break;
            }
        }


        /// <summary>
        /// Scales about pBasePnt: the center offsets and both radii are multiplied by dwScale,
        /// while angles and RotateAngle are kept. For example, base (0,0), center (10,20), radii 5
        /// and scale 2 give center (20,40) and radii 10. A zero factor returns without change.
        /// </summary>
        public override void ScalingElem(double dwScale, BasePoint pBasePnt)
        {
            if (dwScale == 0)
            {
                return;
            }
            this.CenterX = pBasePnt.X + (this.CenterX - pBasePnt.X) * dwScale;
            this.CenterY = pBasePnt.Y + (this.CenterY - pBasePnt.Y) * dwScale;
            this.RadiusX = this.RadiusX * dwScale;
            this.RadiusY = this.RadiusY * dwScale;
        }

        /// <summary>
        /// A single list shared by all instances and refilled by DispSubArc2 on each call.
        /// </summary>
        private static List<BasePoint> ArcList = new List<BasePoint>();

        /// <summary>
        /// Builds the pie outline for circular arcs: the center first, then one point per whole
        /// degree from start to end inclusive, using RadiusX for x and RadiusY for y without
        /// RotateAngle. For example, 270° to 450° yields the center plus 181 points.
        /// </summary>
        private void MakeArcShape(ref List<BasePoint> lstPos)
        {
            BaseGeo geo = new BaseGeo();
            int arcSrart = (int)Math.Round(geo.GetRadianToDegree(this.AngleStart));
            int arcEnd = (int)Math.Round(geo.GetRadianToDegree(this.AngleEnd));
            if (arcSrart < 0)
            {
                arcSrart = arcSrart + 360;
            }
            if (arcEnd < 0)
            {
                arcEnd = arcEnd + 360;
            }
            if (arcEnd < arcSrart)
            {
                arcEnd = arcEnd + 360;
            }
            // The leading center point lets a Polygon or area test treat the list as a closed
            // sector.
            lstPos.Add(new BasePoint(this.CenterX, this.CenterY));

            for (var i = arcSrart; i <= arcEnd; i++)
            {
                double tmpX = this.CenterX + this.RadiusX * System.Math.Cos(geo.GetDegreeToRadian(i));
                double tmpY = this.CenterY + this.RadiusY * System.Math.Sin(geo.GetDegreeToRadian(i));
                lstPos.Add(new BasePoint(tmpX, tmpY));
            }
        }
        private void MakeEllipseArcShape(ref List<BasePoint> lstPos)
        {
            BaseGeo geo = new BaseGeo();
            // Like MakeArcShape but rotated: RotateAngle is truncated to whole degrees and added
            // to both ends before they are normalized. Each point comes from GetMakePoint with
            // -RotateAngle.
            int arcSrart = (int)Math.Round(geo.GetRadianToDegree(this.AngleStart)) + (int)(this.RotateAngle);
            int arcEnd = (int)Math.Round(geo.GetRadianToDegree(this.AngleEnd)) + (int)(this.RotateAngle);
            BasePoint tmpCP = new BasePoint(this.CenterX, this.CenterY);

            if (arcSrart < 0)
            {
                arcSrart = arcSrart + 360;
            }
            if (arcEnd < 0)
            {
                arcEnd = arcEnd + 360;
            }
            if (arcEnd < arcSrart)
            {
                arcEnd = arcEnd + 360;
            }
            BasePoint tmpPnt = new BasePoint();

            lstPos.Add(tmpCP);
            for (var i = arcSrart; i <= arcEnd; i++)
            {
                geo.GetMakePoint(tmpCP, this.RadiusX, this.RadiusY, i, -this.RotateAngle, ref tmpPnt);
                lstPos.Add(new BasePoint(tmpPnt.X, tmpPnt.Y));
            }
        }
        /// <summary>
        /// Same sampling as MakeEllipseArcShape without the leading center, which gives an open
        /// curve for the outline polyline.
        /// </summary>
        private void MakeEllipseArcShape2(ref List<BasePoint> lstPos)
        {
            BaseGeo geo = new BaseGeo();
            int arcSrart = (int)Math.Round(geo.GetRadianToDegree(this.AngleStart)) + (int)(this.RotateAngle);
            int arcEnd = (int)Math.Round(geo.GetRadianToDegree(this.AngleEnd)) + (int)(this.RotateAngle);
            BasePoint tmpCP = new BasePoint(this.CenterX, this.CenterY);

            if (arcSrart < 0)
            {
                arcSrart = arcSrart + 360;
            }
            if (arcEnd < 0)
            {
                arcEnd = arcEnd + 360;
            }
            if (arcEnd < arcSrart)
            {
                arcEnd = arcEnd + 360;
            }
            BasePoint tmpPnt = new BasePoint();

            for (var i = arcSrart; i <= arcEnd; i++)
            {
                geo.GetMakePoint(tmpCP, this.RadiusX, this.RadiusY, i, -this.RotateAngle, ref tmpPnt);
                lstPos.Add(new BasePoint(tmpPnt.X, tmpPnt.Y));
            }
        }

        /// <summary>
        /// Builds the band outline for wall arcs. The outer curve at radius plus half the wall
        /// width runs forward, then the inner curve at radius minus half runs backward, so
        /// consecutive points trace a closed loop. For example, radius 1000, half width 50 and 0°
        /// to 90° give 91 outer points at 1050 and 91 inner points at 950.
        /// </summary>
        private void MakeWallArcShape(ref List<BasePoint> lstPos, int arcFlag)
        {
            BaseGeo geo = new BaseGeo();
            var wWidth = Coord.ConvToUnitLength(this.WallWidth) / 2.0;
            int arcSrart = (int)Math.Round(geo.GetRadianToDegree(this.AngleStart));
            int arcEnd = (int)Math.Round(geo.GetRadianToDegree(this.AngleEnd));
            // 外周部
            if (arcFlag == 1)
            {
                if (arcSrart < 0)
                {
                    arcSrart = arcSrart + 360;
                }
                if (arcEnd < 0)
                {
                    arcEnd = arcEnd + 360;
                }
                if (arcEnd < arcSrart)
                {
                    arcEnd = arcEnd + 360;
                }
            }
            else
            {
                // Any flag other than 1 covers the whole 0–360 range and ignores the stored
                // angles. IsSidePoint uses this form for full rings.
                arcSrart = 0;
                arcEnd = 360;
            }
            // 外周部
            for (var i = arcSrart; i <= arcEnd; i++)
            {
                double tmpX = this.CenterX + (this.RadiusX + wWidth) * System.Math.Cos(geo.GetDegreeToRadian(i));
                double tmpY = this.CenterY + (this.RadiusY + wWidth) * System.Math.Sin(geo.GetDegreeToRadian(i));
                lstPos.Add(new BasePoint(tmpX, tmpY));
            }
            // 内周部
            for (var i = arcEnd; i >= arcSrart; i--)
            {
                // Walking the inner curve from end back to start makes the last point sit next to
                // the first outer point, which closes the loop.
                double tmpX = this.CenterX + (this.RadiusX - wWidth) * System.Math.Cos(geo.GetDegreeToRadian(i));
                double tmpY = this.CenterY + (this.RadiusY - wWidth) * System.Math.Sin(geo.GetDegreeToRadian(i));
                lstPos.Add(new BasePoint(tmpX, tmpY));
            }
        }
        /// <summary>
        /// Elliptical counterpart of MakeWallArcShape. RotateAngle is truncated and added to the
        /// angle range, and both offset ellipses are built with GetMakePoint and -RotateAngle.
        /// </summary>
        private void MakeWallEllipseArcShape(ref List<BasePoint> lstPos, int arcFlag)
        {
            BaseGeo geo = new BaseGeo();
            var wWidth = Coord.ConvToUnitLength(this.WallWidth) / 2.0;
            int arcSrart = (int)Math.Round(geo.GetRadianToDegree(this.AngleStart)) + (int)(this.RotateAngle);
            int arcEnd = (int)Math.Round(geo.GetRadianToDegree(this.AngleEnd)) + (int)(this.RotateAngle);
            BasePoint tmpCP = new BasePoint(this.CenterX, this.CenterY);
            // 外周部
            if (arcFlag == 1)
            {
                if (arcSrart < 0)
                {
                    arcSrart = arcSrart + 360;
                }
                if (arcEnd < 0)
                {
                    arcEnd = arcEnd + 360;
                }
                if (arcEnd < arcSrart)
                {
                    arcEnd = arcEnd + 360;
                }
            }
            else
            {
                arcSrart = 0;
                arcEnd = 360;
            }
            // 外周部
            BasePoint tmpPnt = new BasePoint();
            for (var i = arcSrart; i <= arcEnd; i++)
            {
                geo.GetMakePoint(tmpCP, this.RadiusX + wWidth, this.RadiusY + wWidth, i, -this.RotateAngle, ref tmpPnt);
                lstPos.Add(new BasePoint(tmpPnt.X, tmpPnt.Y));
            }
            //内周部
            for (var i = arcEnd; i >= arcSrart; i--)
            {
                geo.GetMakePoint(tmpCP, this.RadiusX - wWidth, this.RadiusY - wWidth, i, -this.RotateAngle, ref tmpPnt);
                lstPos.Add(new BasePoint(tmpPnt.X, tmpPnt.Y));
            }
        }

        /// <summary>
        /// 図形情報展開処理
        /// </summary>
        /// <returns></returns>
        public override List<BaseElement> dissolve()
        {

            // Returns a new empty list, so callers get no component elements from this shape.
            return new List<BaseElement>();

        }
    }
}
