/*
 * Mutable group record holding counts, kind, integer bounds, symbol scale, placement and mode
 * values and a symbol name; dtList starts as an empty list created per instance, so new groups do
 * not share one list.
 */
using System.Collections.Generic;

namespace Briveto.Madori.DB.Struct
{
    public class GroupStr
    {
        public int num { get; set; }
        public int kind { get; set; }
        public int work { get; set; }
        public int minX { get; set; }
        public int minY { get; set; }
        public int maxX { get; set; }
        public int maxY { get; set; }
        public double symScaleX { get; set; }
        public double symScaleY { get; set; }
        public double symPlaceRad { get; set; }
        public int modMode { get; set; }
        public int org1 { get; set; }
        public int org2 { get; set; }
        public string symbolName { get; set; }
        public List<int> dtList = new List<int>();
    }
}
