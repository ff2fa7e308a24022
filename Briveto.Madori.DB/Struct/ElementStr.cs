/*
 * Mutable element record holding kind, layer, work string, display level and its own FigureStr
 * instance.
 */
namespace Briveto.Madori.DB.Struct
{
    public class ElementStr
    {
        public int iKind { get; set; }
        public int iLayer { get; set; }
        public string sWork { get; set; }
        public FigureStr clsFigureStr = new FigureStr();
        public int iDispLevel { get; set; }
    }
}
