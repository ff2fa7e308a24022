/*
 * One shared constant: the two-character marker where text is split.
 */
namespace Briveto.Madori.Common
{
    static public class FixdFont
    {
        /// <summary>
        /// Deliminerでsplitすると二つのパーツに分けられるようにする
        /// </summary>
        public const string SPLIT_POS_MARK = "/#";
    }
}
