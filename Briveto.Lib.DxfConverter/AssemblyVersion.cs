using System.Collections.Generic;
using System.Reflection;
using System.Diagnostics;
using System;

namespace Briveto.Lib.DxfConverter
{
    /// <summary>
    /// This Class is to Wrap the "AssemblyInfo.cs"
    /// if I use "System.Reflection.Assembly.GetExecutingAssembly" in AssemblyInfo.cs as it is,
    /// although I can Wrap, it only obtain the data of AssemblyInfo.cs ,
    /// so it has to be extracted from the class which inherits AssemblyInfo
    /// </summary>
    public class AssemblyVersion
    {
        /// <summary>
        /// GetAssembly
        /// </summary>
        public static Assembly GetAssembly()
        {
            // Returns the assembly that holds this class, so version data is read from this
            // library and not from the calling program.
            return Assembly.GetExecutingAssembly();
        }
        /// <summary>
        /// GetAssembly2
        /// </summary>
        public static List<string> GetAssembly2()
        {
            List<string> cList = new List<string>();

            // Reads the Win32 version resource of this library's file on disk; any field that is
            // not set comes back as null.
            FileVersionInfo cInfo = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);

            // Callers rely on this fixed order of eight entries, so add new ones only at the end.
            cList.Add(cInfo.FileDescription);   // Title
            cList.Add(cInfo.Comments);          // Description
            cList.Add(cInfo.CompanyName);       // Company
            cList.Add(cInfo.ProductName);       // Product
            cList.Add(cInfo.LegalCopyright);    // Copyright
            cList.Add(cInfo.LegalTrademarks);   // Trademark
            cList.Add(cInfo.FileVersion);       // FileVersion
            cList.Add(cInfo.ProductVersion);    // Version

            return cList;
        }

    }
}
