/*
 * A hatched floor-area element that extends the polygon area with a stripe direction, a line pitch
 * and a pattern number packed into Mode. Saving writes one hatch line before the area's own data,
 * and Load reads that line back before handing the reader to the base area. GetHatchLines copies
 * the vertices into an array, sizes an output buffer and lets BaseMath.MfHatchByArea produce the
 * segments. Disp draws these segments as named WPF lines, and UnDisp removes them by name prefix.
 * Move, Mirror and Rotate apply the same change to the direction points as to the area, so the
 * stripes turn and shift with the polygon.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using Briveto.Madori.Common;

namespace Briveto.Madori.DB
{
    /// <summary>
    /// ハッチング（床材パターン）領域（#9）。Mode のビット2〜4がパターン番号
    /// （1:縦縞 2:格子 3:板目地 4:木目、BaseMath.MfHatchByArea のモード）、Pitch が線の間隔、
    /// HachingX1,Y1→X2,Y2 が縞の方向（単位座標）
    /// </summary>
    public class BaseHatching : BaseArea
    {
        /// <summary>
        /// 28 covers bits 2 to 4, so pattern numbers 0 to 7 fit, and bits 0 and 1 of Mode are left
        /// as they are.
        /// </summary>
        private const int PatternMask = 28;

        public double HachingX1;
        public double HachingY1;
        public double HachingX2;
        public double HachingY2;
        /// <summary>操作モードとパターン番号</summary>
        public int Mode;
        /// <summary>線の間隔（単位長さ）</summary>
        public int Pitch;

        public BaseHatching()
        {
            ElemID = BaseDef.FIG_HATCH;
            DataKind = BaseDef.FIG_HATCH;
            ElemName = ElementName.NAME_HATCH;
            DispName = "";
            DisplayName = "ハッチング";
        }

        /// <summary>パターン番号（Mode のビット2〜4）</summary>
        public int GeHatchtPattern()
        {
            // Example: Mode 13 is binary 1101; 13 & 28 = 12, and shifting right by 2 gives pattern
            // 3.
            return (Mode & PatternMask) >> 2;
        }

        public void SetHatchtPattern(int pattern)
        {
            // Only bits 2 to 4 change. With Mode 1 and pattern 3, 3<<2 = 12 and the result is 13.
            // A pattern above 7 loses its upper bits: 8<<2 = 32, which masks to 0.
            Mode = (Mode & ~PatternMask) | (PatternMask & (pattern << 2));
        }

        public override BaseElement CreateCopy()
        {
            BaseHatching copy = (BaseHatching)base.CreateCopy();
            copy.SetHatchData(this);
            return copy;
        }

        public override void SetData(BaseElement srcElem, bool baseData = true)
        {
            base.SetData(srcElem, baseData);
            SetHatchData((BaseHatching)srcElem);
        }

        private void SetHatchData(BaseHatching src)
        {
            HachingX1 = src.HachingX1;
            HachingY1 = src.HachingY1;
            HachingX2 = src.HachingX2;
            HachingY2 = src.HachingY2;
            Mode = src.Mode;
            Pitch = src.Pitch;
        }

        public override string GetAttrToString()
        {
            string str = base.GetAttrToString();
            str += "\n=====ハッチングクラス=====";
            str += "\n方向X1 = " + HachingX1;
            str += "\n方向Y1 = " + HachingY1;
            str += "\n方向X2 = " + HachingX2;
            str += "\n方向Y2 = " + HachingY2;
            str += "\nモード = " + Mode;
            str += "\nピッチ = " + Pitch;
            return str;
        }

        /// <summary>
        /// The hatch line comes before the area lines, because the area's Load reads the attribute
        /// line right after its vertices.
        /// </summary>
        public override bool SaveDetail(StreamWriter writer)
        {
            if (new FileSave().IsCommentWrite())
            {
                writer.WriteLine("#   ハッチ:方向X1,Y1,X2,Y2,モード,ピッチ  次の行以降に領域");
            }
            // F0 writes the four direction coordinates rounded to whole numbers, so fractional
            // direction points come back rounded after a reload.
            writer.WriteLine("{0:F0},{1:F0},{2:F0},{3:F0},{4},{5}", HachingX1, HachingY1, HachingX2, HachingY2, Mode, Pitch);
            return base.SaveDetail(writer);
        }

        public override bool Load(ref StreamReader reader)
        {
            try
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    // Blank lines, comment lines and lines starting with NUL are skipped; the
                    // first other line must hold the six hatch fields.
                    if (line.Length == 0 || line[0] == '#' || line[0] == '\0')
                    {
                        continue;
                    }
                    // A line with fewer than six fields, or with a non-numeric field, throws; the
                    // catch logs it and returns false.
                    string[] buf = line.Split(',');
                    HachingX1 = double.Parse(buf[0]);
                    HachingY1 = double.Parse(buf[1]);
                    HachingX2 = double.Parse(buf[2]);
                    HachingY2 = double.Parse(buf[3]);
                    Mode = int.Parse(buf[4]);
                    Pitch = int.Parse(buf[5]);
                    // The result is whatever the base area's Load returns for the lines that
                    // follow.
                    return base.Load(ref reader);
                }
            }
            catch (Exception ex)
            {
                Log4net.ErrorFormat("{0}:データ異常 {1}", System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message);
            }
            // This is also reached when the stream ends before any data line, and in that case
            // nothing is logged.
            return false;
        }

        /// <summary>
        /// 領域内のハッチ線（単位座標の線分）。ピッチ・方向・頂点が不正なら空
        /// </summary>
        public List<BasePoints> GetHatchLines()
        {
            List<BasePoints> lines = new List<BasePoints>();
            int num = PosList.Count;
            // Fewer than three vertices, a non-positive pitch, or two identical direction points
            // (no direction) give an empty list without calling MfHatchByArea.
            if (num < 3 || Pitch <= 0 || (HachingX1 == HachingX2 && HachingY1 == HachingY2))
            {
                return lines;
            }
            int mode = GeHatchtPattern();
            // Pattern 0, or any value outside 1..4, is drawn as pattern 1.
            if (mode < 1 || mode > 4)
            {
                mode = 1;
            }
            double[,] area = new double[num, 2];
            for (int i = 0; i < num; i++)
            {
                area[i, 0] = PosList[i].X;
                area[i, 1] = PosList[i].Y;
            }
            // MfHatchByArea checks no bound on its output: room for every row of both passes,
            // split at every pitch (board joints), or for every pattern segment, each cut by every
            // edge.
            BasePoints rect = GetRectArea();
            // rows is the bounding-box diagonal divided by the pitch, plus a margin of 4. Example:
            // a 3000 by 4000 rectangle has a diagonal of 5000, so with Pitch 100, rows = 50 + 4 =
            // 54.
            int rows = (int)(Math.Sqrt(Math.Pow(rect.point2.X - rect.point1.X, 2) + Math.Pow(rect.point2.Y - rect.point1.Y, 2)) / Pitch) + 4;
            // Each segment takes four doubles (x1, y1, x2, y2). With 54 rows and a 5-vertex area
            // the size is (2*54*54 + TOKOCNT*20)*7*4.
            double[] olines = new double[(2 * rows * rows + BaseMath.TOKOCNT * 20) * (num + 2) * 4];
            int count = 0;
            // The call sets count to the number of segments written, and only the first count*4
            // entries of olines are read back.
            new BaseMath().MfHatchByArea(mode, new double[] { HachingX1, HachingY1, HachingX2, HachingY2 }, num, area, Pitch, ref count, ref olines);
            for (int i = 0; i < count; i++)
            {
                lines.Add(new BasePoints(new BasePoint(olines[i * 4], olines[i * 4 + 1]), new BasePoint(olines[i * 4 + 2], olines[i * 4 + 3])));
            }
            return lines;
        }

        /// <summary>領域の表示に続けてハッチ線を表示する</summary>
        public override void Disp()
        {
            // The area is drawn through the base before the layer check below, which governs only
            // the hatch lines.
            base.Disp();
            if (LayerShow == false)
            {
                return;
            }
            try
            {
                BasePoints rect = GetRectArea();
                if (Coord.CheckDrawing(rect.point1, rect.point2) == false)
                {
                    return;
                }
                List<BasePoints> lines = GetHatchLines();
                for (int i = 0; i < lines.Count; i++)
                {
                    UnitPoint p1 = new UnitPoint(lines[i].point1.X, lines[i].point1.Y);
                    UnitPoint p2 = new UnitPoint(lines[i].point2.X, lines[i].point2.Y);
                    Line line = new Line() { X1 = p1.X, Y1 = p1.Y, X2 = p2.X, Y2 = p2.Y };
                    line.Stroke = new SolidColorBrush(new ColorConvert().Colorref2Color(LineColor));
                    // In grayscale mode every hatch line is black, replacing the brush taken from
                    // LineColor.
                    if (PaletteManager.MainPalette_Grayscale == 1)
                    {
                        line.Stroke = new SolidColorBrush(Colors.Black);
                    }
                    line.StrokeThickness = 1;
                    // Each line is named ElemName+ElemNo+"HATCH"+index, and UnDisp finds the lines
                    // again through that prefix.
                    line.Name = ElemName + ElemNo + "HATCH" + i;
                    line.IsHitTestVisible = false;
                    GetInkP().Children.Add(line);
                }
            }
            catch (Exception)
            {
                // Any drawing error clears DispName, including a name the base may have set.
                DispName = "";
            }
        }

        public override void UnDisp(string unDispName)
        {
            base.UnDisp(unDispName);
            // With an empty name the prefix would be just "HATCH" and would match every hatch
            // element's lines, so only the base removal runs.
            if (unDispName == "")
            {
                return;
            }
            UIElementCollection children = GetInkP().Children;
            // Walking from the end keeps the indices of unvisited children valid after RemoveAt.
            for (int i = children.Count - 1; i >= 0; i--)
            {
                FrameworkElement elem = children[i] as FrameworkElement;
                if (elem != null && elem.Name.StartsWith(unDispName + "HATCH"))
                {
                    children.RemoveAt(i);
                }
            }
        }

        public override void Move(double vectX, double vectY)
        {
            base.Move(vectX, vectY);
            // The display vector is converted to unit length, with Y negated, and added to both
            // direction points.
            MoveDirection(Coord.ConvToUnitLength(vectX), -Coord.ConvToUnitLength(vectY));
        }

        public override void Move(DispPoint from, SnapPoint to)
        {
            base.Move(from, to);
            // The unit delta is to minus the ConvSnap value of from.
            MoveDirection(to.X - Coord.ConvSnap(from.X), to.Y - Coord.ConvSnap(from.Y));
        }

        private void MoveDirection(double dx, double dy)
        {
            HachingX1 += dx;
            HachingY1 += dy;
            HachingX2 += dx;
            HachingY2 += dy;
        }

        public override void Mirror(int mode, double vect)
        {
            base.Mirror(mode, vect);
            // Mode 0 mirrors the Y coordinates about vect; any other mode mirrors X.
            if (mode == 0)
            {
                HachingY1 = Coord.MirrorCalc(vect, HachingY1);
                HachingY2 = Coord.MirrorCalc(vect, HachingY2);
            }
            else
            {
                HachingX1 = Coord.MirrorCalc(vect, HachingX1);
                HachingX2 = Coord.MirrorCalc(vect, HachingX2);
            }
        }

        public override void Rotate(DispPoint pt, double ang)
        {
            base.Rotate(pt, ang);
            BaseGeo geo = new BaseGeo();
            BasePoint p1 = new BasePoint(HachingX1, HachingY1);
            BasePoint p2 = new BasePoint(HachingX2, HachingY2);
            // Both direction points rotate about pt by ang, so the stripe direction turns by the
            // same angle.
            geo.GetRotePoint(ref p1, pt, ang);
            geo.GetRotePoint(ref p2, pt, ang);
            HachingX1 = p1.X;
            HachingY1 = p1.Y;
            HachingX2 = p2.X;
            HachingY2 = p2.Y;
        }
    }
}
