/*
 * Reports the executing assembly and the text fields of its version resource. GetAssembly returns
 * the assembly object itself, while GetAssembly2 reads the version information from that
 * assembly's file on disk and copies eight fields into a list in a fixed order, so callers pick a
 * field by its index. The two methods share no state and can be called in any order.
 */
using System.Collections.Generic;
using System.Reflection;

namespace Briveto.Madori.DB
{
    /// <summary>
    /// バージョン情報
    /// </summary>
    public class AssemblyVersion
    {
        /// <summary>
        /// アセンブリの取得
        /// </summary>
        /// <returns>アセンブリ</returns>
        public static System.Reflection.Assembly GetAssembly()
        {
            return System.Reflection.Assembly.GetExecutingAssembly();
        }

        /// <summary>
        /// 実行中のアセンブリのバージョンリソースに設定された情報を取得します。
        /// リストには下記の順番で格納されます。
        /// [ FileDescription(ファイルの説明) ]
        /// [ Comments(備考) ]
        /// [ CompanyName(会社名) ]
        /// [ ProductName(製品名) ]
        /// [ LegalCopyright(著作権) ]
        /// [ LegalTrademarks(商標) ]
        /// [ FileVersion(ファイルバージョン) ]
        /// [ ProductVersion(製品バージョン) ]
        /// </summary>
        /// <returns>バージョン情報のリスト</returns>
        public static List<string> GetAssembly2()
        {
            //リストの作成
            List<string> lst = new List<string>();

            // The version resource is read from the file at the assembly's Location path, not from
            // the in-memory assembly.
            System.Diagnostics.FileVersionInfo asInfo =
                 System.Diagnostics.FileVersionInfo.GetVersionInfo(
                     System.Reflection.Assembly.GetExecutingAssembly().Location);

            // Each field is added as returned, even when it is absent from the resource, so the
            // list always holds eight entries and index 6 is always the file version.
            lst.Add(asInfo.FileDescription);
            lst.Add(asInfo.Comments);
            lst.Add(asInfo.CompanyName);
            lst.Add(asInfo.ProductName);
            lst.Add(asInfo.LegalCopyright);
            lst.Add(asInfo.LegalTrademarks);
            lst.Add(asInfo.FileVersion);
            lst.Add(asInfo.ProductVersion);

            return lst;
        }
    }
}
