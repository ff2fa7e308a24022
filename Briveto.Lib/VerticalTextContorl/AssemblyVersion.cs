/*
 * Reports the identity of the assembly that contains this code: one method returns the Assembly
 * object itself, and the other reads the file version resource of that assembly's file on disk and
 * returns eight of its text fields as a list.
 */
using System.Collections.Generic;
using System.Reflection;

namespace Briveto.Lib.VerticalTextContorl
{
    /// <summary>
    /// アセンブリのバージョンを取得するクラス
    /// </summary>
    public class AssemblyVersion
    {
        /// <summary>
        /// アセンブリ情報を取得
        /// </summary>
        /// <remarks>
        /// アセンブリ名とバージョン、パブリックキートークンが取得できる
        /// ファイルバージョンは取得できない
        /// </remarks>
        /// <returns></returns>
        public static Assembly GetAssembly()
        {
            return Assembly.GetExecutingAssembly();
        }

        /// <summary>
        /// アセンブリのプロパティ情報を取得
        /// ファイルバージョンに関する情報は取得できる
        /// </summary>
        /// <returns></returns>
        public static List<string> GetAssembly2()
        {
            List<string> strList = new List<string>();

            System.Diagnostics.FileVersionInfo ver =
                System.Diagnostics.FileVersionInfo.GetVersionInfo(
                System.Reflection.Assembly.GetExecutingAssembly().Location);

            strList.Add(ver.FileDescription);
            strList.Add(ver.Comments);
            strList.Add(ver.CompanyName);
            strList.Add(ver.ProductName);
            strList.Add(ver.LegalCopyright);
            strList.Add(ver.LegalTrademarks);
            strList.Add(ver.FileVersion);
            strList.Add(ver.ProductVersion);

            return strList;
        }
    }//public class AssemblyVersion

}//namespace Briveto.Lib.VerticalTextContorl
