/*
 * Models a dimension element: an arrowed line from BaseLineArrow plus a label, the label's
 * distance from the line, and its font. Copying, saving and loading handle the label fields first
 * and then pass control to the base class. As a result, a file record holds the label lines
 * followed by whatever BaseLineArrow writes and reads. Disp draws the base line and then adds a
 * rotated TextBlock named after the element, so that UnDisp can find it by name and remove it
 * later.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Briveto.Madori.Common;

namespace Briveto.Madori.DB
{
    /// <summary>
    /// 寸法線（#8）: 矢印付きの線と、その中点から Dist（単位長さ）だけ左側に離して
    /// 線に沿って置く寸法値
    /// </summary>
    public class BaseDimension : BaseLineArrow
    {
        /// <summary>寸法値と線の距離</summary>
        public double Dist;
        /// <summary>寸法値</summary>
        public string Text = "";
        /// <summary>
        /// Font family name as stored in the file. Disp passes it through
        /// FontManager.GetFontNameJPToEN before it builds the WPF FontFamily.
        /// </summary>
        public string FontName = "";
        /// <summary>
        /// Font size in plan units. Disp multiplies it by Coord.GetScale() before drawing.
        /// </summary>
        public double FontSize;

        public BaseDimension()
        {
            // These are set before any data is read, so an instance made by BaseFactory already
            // carries its identity when Load runs.
            ElemID = BaseDef.FIG_DIM;
            DataKind = BaseDef.EL_DIM;
            ElemName = ElementName.NAME_DIM;
            DispName = "";
            DisplayName = "寸法線";
        }

        public BaseDimension(SnapPoint S, SnapPoint E) : this()
        {
            // The endpoints are assigned after this() has set the identity fields. Only the X and
            // Y of each snap point are taken.
            X1 = S.X;
            Y1 = S.Y;
            X2 = E.X;
            Y2 = E.Y;
        }

        /// <summary>寸法値とその書体を設定する</summary>
        public void SetParaValue(string text, string fontFamily, double fontSize)
        {
            Text = text;
            FontName = fontFamily;
            FontSize = fontSize;
        }

        public override BaseElement CreateCopy()
        {
            BaseDimension copy = (BaseDimension)base.CreateCopy();
            // base.CreateCopy fills the inherited parts, so only the four label fields are added
            // here.
            copy.SetDimensionData(this);
            return copy;
        }

        public override void SetData(BaseElement srcElem, bool baseData = true)
        {
            base.SetData(srcElem, baseData);
            // The cast throws InvalidCastException when the source is not a BaseDimension. The
            // label fields are copied whatever baseData is.
            SetDimensionData((BaseDimension)srcElem);
        }

        private void SetDimensionData(BaseDimension src)
        {
            Dist = src.Dist;
            Text = src.Text;
            FontName = src.FontName;
            FontSize = src.FontSize;
        }

        public override string GetAttrToString()
        {
            string str = base.GetAttrToString();
            str += "\n=====寸法値=====";
            str += "\n距離 = " + Dist;
            str += "\n寸法値 = " + Text;
            str += "\nフォント名 = " + FontName;
            str += "\nフォントサイズ = " + FontSize;
            return str;
        }

        /// <summary>
        /// The dimension lines come before the arrow line, because the arrow line's Load reads
        /// the attribute line right after it.
        /// </summary>
        public override bool SaveDetail(StreamWriter writer)
        {
            if (new FileSave().IsCommentWrite())
            {
                writer.WriteLine("#   寸法:距離,フォント名,フォントサイズ 次行=寸法値");
            }
            // Dist, FontName and FontSize share one comma-separated line. The label is written on
            // a line of its own, so commas inside it do not split any field.
            writer.WriteLine("{0},{1},{2}", Dist, FontName, FontSize);
            writer.WriteLine("{0}", Text);
            return base.SaveDetail(writer);
        }

        public override bool Load(ref StreamReader reader)
        {
            try
            {
                string line;
                int count = 0;
                while ((line = reader.ReadLine()) != null)
                {
                    // Comment and empty lines are skipped only before the first data line. The
                    // label line is taken exactly as read, so an empty label written by SaveDetail
                    // reads back as empty.
                    if (count == 0 && (line.Length == 0 || line[0] == '#' || line[0] == '\0'))
                    {
                        continue;
                    }
                    if (++count == 1)
                    {
                        string[] buf = line.Split(',');
                        // A line with fewer than three fields throws IndexOutOfRangeException, and
                        // a bad number throws FormatException. Both end in the catch below, which
                        // makes the method return false.
                        Dist = double.Parse(buf[0]);
                        FontName = buf[1];
                        FontSize = double.Parse(buf[2]);
                    }
                    else
                    {
                        Text = line;
                        // The arrow-line data follows the label, so base.Load continues on the
                        // same reader, and its result becomes this method's result.
                        return base.Load(ref reader);
                    }
                }
            }
            catch (Exception ex)
            {
                Log4net.ErrorFormat("{0}:データ異常 {1}", System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message);
            }
            // This is also reached when the stream ends before the label line.
            return false;
        }

        public override void Disp()
        {
            base.Disp();
            // When the label is empty, only the line is drawn. No TextBlock exists then, so UnDisp
            // finds nothing to remove.
            if (LayerShow == false || Text == "")
            {
                return;
            }
            try
            {
                if (Coord.CheckDrawing(X1, Y1, X2, Y2) == false)
                {
                    return;
                }
                // Left of the direction start→end, Dist away from the midpoint, in plan units.
                double angle = Math.Atan2(Y2 - Y1, X2 - X1);
                // Example: from (0,0) to (10,0) with Dist 2, the angle is 0 and the centre is
                // (5,2). From (0,0) to (0,10), the angle is π/2 and the centre is (-2,5).
                UnitPoint center = new UnitPoint(
                    (X1 + X2) / 2 - Math.Sin(angle) * Dist,
                    (Y1 + Y2) / 2 + Math.Cos(angle) * Dist);
                TextBlock text = new TextBlock();
                text.Text = Text;
                text.FontFamily = new FontFamily(new FontManager().GetFontNameJPToEN(FontName));
                double size = FontSize * Coord.GetScale();
                // A zero or negative scaled size falls back to 1, so the TextBlock always gets a
                // positive FontSize.
                text.FontSize = size > 0 ? size : 1;
                text.Foreground = new SolidColorBrush(new ColorConvert().Colorref2Color(LineColor));
                // Measuring first gives DesiredSize, which the margin below uses to centre the
                // text on the computed point.
                text.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                text.RenderTransformOrigin = new Point(0.5, 0.5);
                // The text turns about its own centre. The angle is negated because plan
                // coordinates have Y up, while the canvas Y axis points down.
                text.RenderTransform = new RotateTransform(-Coord.ConvToDegree(angle));
                text.Margin = new Thickness(center.X - text.DesiredSize.Width / 2, center.Y - text.DesiredSize.Height / 2, 0, 0);
                // UnDisp looks this node up by unDispName + "TEXT", so the name passed there must
                // equal ElemName + ElemNo for the label to be removed.
                text.Name = ElemName + ElemNo + "TEXT";
                text.IsHitTestVisible = false;
                GetInkP().Children.Add(text);
            }
            catch (Exception)
            {
                // Any failure while building the label clears DispName. The line already drawn by
                // base.Disp stays on the canvas.
                DispName = "";
            }
        }

        public override void UnDisp(string unDispName)
        {
            base.UnDisp(unDispName);
            if (unDispName != "")
            {
                TextBlock text = LogicalTreeHelper.FindLogicalNode(GetInkP(), unDispName + "TEXT") as TextBlock;
                if (text != null)
                {
                    GetInkP().Children.Remove(text);
                }
            }
        }
    }
}
