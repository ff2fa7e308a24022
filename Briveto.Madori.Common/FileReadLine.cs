using System.IO;

namespace Briveto.Madori.Common
{
    /// <summary>
    /// Reads the data lines of a drawing or parts file (.rom/.dat). Lines that begin with '#' are
    /// comments (the savers write them when FileSave.IsCommentWrite() is true, and the version
    /// line is always followed by one), so readers skip them.
    /// </summary>
    public class FileReadLine
    {
        /// <summary>
        /// コメント行の先頭文字
        /// </summary>
        public const string CommentMark = "#";

        /// <summary>
        /// 次のデータ行を区切り文字で分割して返す（ファイル終端ではnull）
        /// </summary>
        public string[] GetReadLine(StreamReader reader, char separator)
        {
            string line = GetReadLineSub(reader);
            return line == null ? null : line.Split(separator);
        }

        /// <summary>
        /// コメント行を読み飛ばして次のデータ行を返す（ファイル終端ではnull）
        /// </summary>
        public string GetReadLineSub(StreamReader reader)
        {
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                if (!line.StartsWith(CommentMark))
                {
                    return line;
                }
            }
            return null;
        }
    }
}
