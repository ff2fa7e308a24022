/*
 * Exposes version information about the assembly that contains this code. It can return the
 * Assembly object itself, or a list of strings read from the version resource of that assembly's
 * file.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;

namespace Briveto.Lib.XmlProfile
{
    #region アセンブリ情報
    public class AssemblyVersion
    {
        public static Assembly GetAssembly()
        {
            return Assembly.GetExecutingAssembly();
        }
        /// <summary>
        /// Returns eight strings in a fixed order that callers index by position: 0 is the file
        /// description and 7 is the product version, following the order of the Add calls below.
        /// </summary>
        public static List<string> GetAssembly2()
        {
            System.Collections.Generic.List<string> asblyInfo = new System.Collections.Generic.List<string>();
            System.Diagnostics.FileVersionInfo info =  System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location);

            // テキスト接続で表示
            asblyInfo.Add(info.FileDescription);         // ファイルの説明
            asblyInfo.Add(info.Comments);                // 備考
            asblyInfo.Add(info.CompanyName);             // 会社名
            asblyInfo.Add(info.ProductName);             // プロダクト名
            asblyInfo.Add(info.LegalCopyright);          // 著作権
            asblyInfo.Add(info.LegalTrademarks);         // 商標
            asblyInfo.Add(info.FileVersion);             // ファイルバージョン番号
            asblyInfo.Add(info.ProductVersion);          // プロダクトのバージョン番号

            return asblyInfo;
        }
        
    }
    #endregion
}
