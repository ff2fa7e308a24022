/*
 * Mutable figure record: kind, line type, width and a WPF Color for the line.
 */
using System.Windows.Media;

namespace Briveto.Madori.DB.Struct
{
    public class FigureStr
    {
        public int iKind { get; set; }
        public int iLineType { get; set; }
        public Color iLineColor { get; set; }
        public int iLineWdth { get; set; }
    }
}
