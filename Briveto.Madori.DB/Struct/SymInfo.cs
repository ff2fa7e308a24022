/*
 * Mutable record of six integer symbol settings, including display and action modes and a message
 * ID.
 */
namespace Briveto.Madori.DB.Struct
{
    public class SymInfo
    {
        public int iRubDispMode { get; set; }
        public int iActionMode { get; set; }
        public int iScaleAttr { get; set; }
        public int iUTurnAttr { get; set; }
        public int iLongDirectAttr { get; set; }
        public int iMessageID { get; set; }
    }
}
