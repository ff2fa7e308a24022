namespace Briveto.Madori.Common
{
    /// <summary>
    /// Options for saving drawing and parts files.
    /// </summary>
    public class FileSave
    {
        /// <summary>
        /// Whether the savers write their '#' comment lines (column names before each record).
        /// They are written in debug mode (Maintenance/DebugMenu = 1, which the version dialog
        /// toggles), so that a saved file can be read by a person; FileReadLine skips them.
        /// </summary>
        public bool IsCommentWrite()
        {
            return (int)XmlInstance.XmlConfig.GetDatumDecimal("Maintenance", "DebugMenu", 0) == 1;
        }
    }
}
