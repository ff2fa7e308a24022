/*
 * Joins two selected areas into one with the Geo2D library's GetAreaOrArea and adds the result as
 * a new BaseArea. Qualifying selected elements are converted to Geo2DArea, keeping their vertices
 * and display name, and exactly two must qualify. The first output area is given the first input's
 * name, so SetOrgData can copy matching line and fill settings onto the new element before it is
 * added. The selected areas themselves stay in place.
 */
using Briveto.Lib.Geo2D;
using Briveto.Madori.DB;
using Briveto.Madori.Framework.Dialog;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;

namespace Briveto.Madori.Framework.Command
{
    //ジオメトリテスト１：領域＋領域＝領域
    public class BaseCommandGeo2DTest1 : BaseCommand
    {
        public BaseCommandGeo2DTest1(MainPage page)
            : base(page, "BaseCommandGeo2DTest1")
        {
            List<BaseElement> orgElemList = mainPageDB.SelectElem;
            //二つ領域を取得
            List<Geo2DArea> areaList = new List<Geo2DArea>();
            List<List<Geo2DArea>> argAreaList;
            foreach (BaseElement elem in mainPage.MainDB.SelectElem)
            {
                if (!CheckElem(elem)) continue;
                areaList.Add(ConvertGeoElem((BaseArea)elem));
            }
            // Any count other than two, including more than two, shows a message and stops without
            // calling BaseEndCommand.
            if (areaList.Count != 2)
            {
                CalsarixMessageDialog dialog = new CalsarixMessageDialog("要素を2つ選択してください", MessageBoxButton.OK, MessageBoxImage.Asterisk, "ＯＫ");
                dialog.Owner = mainPage;
                dialog.ShowDialog();
                Status = false;
                return;
            }
            argAreaList = new List<List<Geo2DArea>>();
            int i = 0;
            List<Geo2DArea> outList = new List<Geo2DArea>();
            // With two areas j is 1, so area1 and area2 are the two inputs in selection order.
            int j = (i + 1) % areaList.Count;
            Geo2DArea area1 = areaList[i];
            Geo2DArea area2 = areaList[j];
            // A result of -1 adds nothing. Otherwise only outList[0] is renamed and later used,
            // even if more areas come back.
            if (area1.GetAreaOrArea(area2, ref outList) != -1)
            {
                outList[0].SetElemName(area1.GetElemName().ToString());
                argAreaList.Add(outList);
            }
            if (argAreaList.Count > 0)
            {
                int iPos = 0;
                int jPos = 0;
                // iPos and jPos are both 0, so only the first area of the first result is
                // converted and added.
                BaseArea baseArea = ConvertBaseElem(argAreaList[iPos][jPos]);
                SetOrgData(orgElemList, ref baseArea);
                mainPage.MainDB.AddDB(baseArea);
            }
            mainPage.ReDispCommand(true, false, true);
            BaseEndCommand();
        }

        public override void ReDrawDispLay()
        {

        }

        private bool CheckElem(BaseElement elem)
        {
            //領域の要素ＩＤ
            List<int> checkElem = new List<int>() { 5, 9 };
            bool ret = false;
            foreach(int id in checkElem)
            {
                if (id == elem.ElemID) ret = true;
            }
            return ret;
        }


        public Geo2DArea ConvertGeoElem(BaseArea area)
        {
            // Vertices are copied in order with no change of coordinates, and the display name
            // travels with them for later matching.
            List<Geo2DPoint> areaVertexes = new List<Geo2DPoint>();
            for (int i = 0; i < area.PosList.Count; i++)
            {
                areaVertexes.Add(new Geo2DPoint(area.PosList[i].X, area.PosList[i].Y));
            }
            Geo2DArea retArea = new Geo2DArea(areaVertexes);
            retArea.SetElemName(area.DispName);
            return retArea;
        }

        public BaseArea ConvertBaseElem(Geo2DArea area)
        {
            List<Geo2DPoint> vertexes = area.GetVertexes();
            // Only the vertices and the name are carried over. Line and fill settings are set
            // afterwards by SetOrgData.
            BaseArea newarea = new BaseArea();
            for (int i = 0; i < vertexes.Count; i++)
            {
                newarea.PosList.Add(new BasePoint(vertexes[i].GetX(), vertexes[i].GetY()));
            }
            newarea.DispName = area.GetElemName();
            return newarea;
        }

        public void SetOrgData(List<BaseElement> elemList,ref BaseArea bArea)
        {
            // Only selected elements that are BaseArea are considered; if several share the name,
            // the last one wins.
            foreach (BaseArea area in elemList.OfType<BaseArea>())
            {
                if (area.DispName.CompareTo(bArea.DispName)==0)
                {
                    bArea.DataKind = area.DataKind;
                    bArea.DispLevel = area.DispLevel;
                    bArea.FillFlag = area.FillFlag;
                    bArea.FillPercentValue = area.FillPercentValue;
                    bArea.FilPercentMode = area.FilPercentMode;
                    bArea.LineColor = area.LineColor;
                    bArea.LineType = area.LineType;
                    bArea.LineWidth = area.LineWidth;
                }
            }
        }

    }
}
