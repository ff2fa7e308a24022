/*
 * Takes the first selected area and the first selected line and converts them into WPF Polygon and
 * Line shapes. It then builds a Path whose data is a LineGeometry from the line, clipped by a
 * fixed rectangle. Both an area and a line must be selected, or a message is shown and the command
 * stops. Afterwards the page is redrawn and the command ends.
 */
using Briveto.Lib.Geo2D;
using Briveto.Madori.DB;
using Briveto.Madori.Framework.Dialog;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Briveto.Madori.Framework.Command
{
    //開発用実験ジオメトリ使用
    public class BaseCommandGeometryClip : BaseCommand
    {
        public BaseCommandGeometryClip(MainPage page)
            : base(page, "BaseCommandGeometryClip")
        {
            bool polyFlag = true;
            Polygon polygon = null;
            bool lineFlag = true;
            Line line = null;
            foreach (BaseElement elem in mainPage.MainDB.SelectElem)
            {
                // Each flag turns off once an element of its kind is found, so only the first area
                // and the first line count.
                if(elem.ElemID == BaseDef.FIG_AREA && polyFlag)
                {
                    polygon = ConvertPolygon((BaseArea)elem);
                    polyFlag = false;
                }
                else if(elem.ElemID == BaseDef.FIG_LINE && lineFlag)
                {
                    line = ConvertLine((BaseLine)elem);
                    lineFlag = false;
                }
            }
            // If either kind is missing, the command stops before BaseEndCommand is called.
            if (polyFlag || lineFlag)
            {
                CalsarixMessageDialog dialog = new CalsarixMessageDialog("領域と線分を選択してください。", MessageBoxButton.OK, MessageBoxImage.Exclamation, "ＯＫ");
                dialog.Owner = mainPage;
                dialog.ShowDialog();
                Status = false;
                return;
            }
            Path path = new Path();
            LineGeometry geo2 = new LineGeometry();
            // The LineGeometry takes the converted Line's endpoints unchanged, in the same units
            // as the BaseLine.
            geo2.StartPoint = new Point(line.X1, line.Y1);
            geo2.EndPoint = new Point(line.X2, line.Y2);
            RectangleGeometry clipGeo = new RectangleGeometry();
            // The clip rectangle is fixed at the origin with width and height 720, independent of
            // the selected area.
            clipGeo.Rect = new Rect(0, 0, 720, 720);
            path.Data = geo2;
            path.Clip = clipGeo;
            mainPage.ReDispCommand(true, false, true);
            BaseEndCommand();
        }

        public override void ReDrawDispLay()
        {

        }

        public Polygon ConvertPolygon(BaseArea poly)
        {
            // Vertices are added to the polygon's point list in order, and the display name
            // becomes its Name.
            Polygon retPoly = new Polygon();
            for(int i=0; i<poly.PosList.Count; i++)
            {
                retPoly.Points.Add(new Point(poly.PosList[i].X, poly.PosList[i].Y));
            }
            retPoly.Name = poly.DispName;
            return retPoly;
        }
        public Line ConvertLine(BaseLine line)
        {
            Line retLine = new Line();
            retLine.X1 = line.X1;
            retLine.Y1 = line.Y1;
            retLine.X2 = line.X2;
            retLine.Y2 = line.Y2;
            retLine.Name = line.DispName;
            return retLine;
        }

        public BaseLine ConvertBaseLine(Geo2DLine line)
        {
            // Y is negated at both ends while X is kept, so a Geo2D point (3, 4) becomes (3, -4)
            // before being passed to the four-number BaseLine constructor.
            BaseLine newLine = new BaseLine(line.GetStartPoint().GetX(), line.GetStartPoint().GetY() * -1,
            line.GetEndPoint().GetX(), line.GetEndPoint().GetY() * -1);
            newLine.LineColor = 255;
            return newLine;
        }
    }
}
