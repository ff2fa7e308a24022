/*
 * Mutable file-header record of kind, counts, integer bounds, a radius and a mode, plus sMagicno
 * and a GroupSymAttr created with each header.
 */
namespace Briveto.Madori.DB.Struct
{
    public class FileHeaderStr
    {
        public int iKind { get; set; }
        public int iNum { get; set; }
        public int iGnum { get; set; }
        public int iMinX { get; set; }
        public int iMinY { get; set; }
        public int iMaxX { get; set; }
        public int iMaxY { get; set; }
        public double dDirectMarkRad { get; set; }
        public int iModMode { get; set; }
        public string sMagicno = "";
        public GroupSymAttr clsGroupSymAttr = new GroupSymAttr();
    }
}
