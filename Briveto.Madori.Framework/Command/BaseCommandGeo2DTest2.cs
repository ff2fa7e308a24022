/*
 * Cuts a selected line against a selected area with Geo2D's GetClipLineByArea and adds the
 * resulting pieces as new lines. Only the first area and the first line in the selection are used,
 * and both are required. When clipping returns 0, the number of pieces is shown in a dialog. The
 * pieces, or the unchanged line when there are none, are then added to mainPageDB with line colour
 * 255. The selected originals are not removed.
 */
using Briveto.Lib.Geo2D;
using Briveto.Madori.DB;
using Briveto.Madori.Framework.Dialog;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;

namespace Briveto.Madori.Framework.Command
{
    //ジオメトリテスト２：切り取り
    public class BaseCommandGeo2DTest2 : BaseCommand
    {
        public BaseCommandGeo2DTest2(MainPage page)
            : base(page, "BaseCommandGeo2DTest2")
        {
            Geo2DArea geoArea = null;
            bool geoAreaFlag = true;
            Geo2DLine geoLine = null;
            bool geoLineFlag = true;
            foreach (BaseElement elem in mainPage.MainDB.SelectElem)
            {
                // Each flag turns off once an element of its kind is found, so later areas and
                // lines in the selection are ignored.
                if (elem.ElemID == BaseDef.FIG_AREA && geoAreaFlag)
                {
                    geoArea = ConvertGeoArea((BaseArea)elem);
                    geoAreaFlag = false;
                }
                else if (elem.ElemID == BaseDef.FIG_LINE && geoLineFlag)
                {
                    geoLine = ConvertGeoLine((BaseLine)elem);
                    geoLineFlag = false;
                }
            }
            // If either kind is missing, a message is shown and the command stops before
            // BaseEndCommand.
            if (geoAreaFlag || geoLineFlag)
            {
                CalsarixMessageDialog dialog = new CalsarixMessageDialog("領域と線分を選択してください", MessageBoxButton.OK, MessageBoxImage.Asterisk, "ＯＫ");
                dialog.Owner = mainPage;
                dialog.ShowDialog();
                Status = false;
                return;
            }
            //切り取り泡に使用する線分オブジェクトを生成
            List<Geo2DLine> outLineList = new List<Geo2DLine>();
            // A return value of 0 is treated as success. Any other value adds nothing, but the
            // page is still redrawn and the command still ends.
            if (geoLine.GetClipLineByArea(1, geoArea, ref outLineList) == 0)
            {
                CalsarixMessageDialog d = new CalsarixMessageDialog(outLineList.Count.ToString(), MessageBoxButton.OK, MessageBoxImage.Asterisk, "ＯＫ");
                d.Owner = mainPage;
                d.ShowDialog();
                // With no pieces, the original line is added again as a new element built from its
                // Geo2D copy.
                if (outLineList.Count == 0)
                {
                    BaseLine baseLine = ConvertBaseLine(geoLine);
                    mainPageDB.AddDB(baseLine);
                }
                else
                {
                    foreach (Geo2DLine line in outLineList)
                    {
                        BaseLine baseLine = ConvertBaseLine(line);
                        mainPageDB.AddDB(baseLine);
                    }
                }
            }
            mainPage.ReDispCommand(true, false, true);
            BaseEndCommand();
        }

        public override void ReDrawDispLay()
        {

        }

        public Geo2DArea ConvertGeoArea(BaseArea area)
        {
            // Vertices and name are copied unchanged, so the area and the line share one
            // coordinate system during clipping.
            List<Geo2DPoint> areaVertexes = new List<Geo2DPoint>();
            for (int i = 0; i < area.PosList.Count; i++)
            {
                areaVertexes.Add(new Geo2DPoint(area.PosList[i].X, area.PosList[i].Y));
            }
            Geo2DArea retArea = new Geo2DArea(areaVertexes);
            retArea.SetElemName(area.DispName);
            return retArea;
        }
        public Geo2DLine ConvertGeoLine(BaseLine line)
        {
            // Endpoints are copied without conversion, which is what lets ConvertBaseLine set them
            // back directly.
            Geo2DPoint gStartPoint = new Geo2DPoint(line.X1, line.Y1);
            Geo2DPoint gEndPoint = new Geo2DPoint(line.X2, line.Y2);
            Geo2DLine retLine = new Geo2DLine(gStartPoint, gEndPoint);
            retLine.SetElemName(line.DispName);
            return retLine;
        }

        /// <summary>
        /// The Geo2D points are plan units, as ConvertGeoLine took them, so they are set on the
        /// line as they are (the four-number BaseLine constructor takes display coordinates).
        /// </summary>
        public BaseLine ConvertBaseLine(Geo2DLine line)
        {
            BaseLine newLine = new BaseLine();
            newLine.X1 = line.GetStartPoint().GetX();
            newLine.Y1 = line.GetStartPoint().GetY();
            newLine.X2 = line.GetEndPoint().GetX();
            newLine.Y2 = line.GetEndPoint().GetY();
            newLine.LineColor = 255;
            return newLine;
        }
    }
}
