/*
 * Symbol attributes of a group: relative base position, selection, wall mode and angle, scale and
 * reverse settings, with lstSymIn starting as an empty SymInfo list.
 */
using System.Collections.Generic;

namespace Briveto.Madori.DB.Struct
{
    public class GroupSymAttr
    {
        public int iSymRelBasePosX { get; set; }
        public int iSymRelBasePosY { get; set; }
        public int iSymbolSel { get; set; }
        public int iSymWallMode { get; set; }
        public int iAngleAttribute { get; set; }
        public int iScaleAttribute { get; set; }
        public int iReverseAttribute { get; set; }
        public List<SymInfo> lstSymIn = new List<SymInfo>();
    }
}
