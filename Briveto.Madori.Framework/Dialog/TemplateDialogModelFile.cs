/*
 * Row data for one template file in the dialog's file lists: the file path, an image path, and the
 * size, creator, updater and date values, all kept as display strings.
 */
using Briveto.Madori.Common;

namespace Briveto.Madori.Framework.Dialog
{
    public class TemplateDialogModelFile
    {
        public string m_ImagePath { get; set; }
        public string m_FilePath { get; set; }
        public string m_FileNameNoExt { get; set; }
        public string m_FileSize { get; set; }
        public string m_CreateUser { get; set; }
        public string m_CreateDate { get; set; }
        public string m_UpdateUser { get; set; }
        public string m_UpdateDate { get; set; }
        public string m_FileDate { get; set; }
        public string m_FileTime { get; set; }
    }
}
