using System;
using System.IO;
using System.Text;

namespace Briveto.Madori.Common
{
    /// <summary>
    /// Checks of the names a user types for libraries (template files and folders) and for the
    /// shared author name.
    /// </summary>
    public class CommonFunction
    {
        /// <summary>
        /// ライブラリのファイル名・フォルダ名に使えない文字（Windows のファイル名と同じ）
        /// </summary>
        private const string StringUnusable = "\\/:*?\"<>|";

        /// <summary>
        /// 作成者名に使える半角文字
        /// </summary>
        private const string UserNameSymbols = "-_. ";

        /// <summary>
        /// 文字列のバイト数（Shift_JIS：全角2、半角1）
        /// </summary>
        public int GetStringToByte(string text)
        {
            return Encoding.GetEncoding("shift_jis").GetByteCount(text);
        }

        /// <summary>
        /// 全角文字だけか
        /// </summary>
        public bool IsZenkaku(string text)
        {
            return text.Length > 0 && GetStringToByte(text) == text.Length * 2;
        }

        /// <summary>
        /// ライブラリのファイル名・フォルダ名に使えない文字を含むか（制御文字を含む）
        /// </summary>
        public bool IsInvalidLibraryFileNameChars(string text)
        {
            foreach (char c in text)
            {
                if (c < ' ' || StringUnusable.IndexOf(c) >= 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Is-in-valid: whether every character is one an author name may use in half-width form
        /// (letters, digits and "-_. "). The share settings dialog accepts a character that is
        /// full-width or passes this check.
        /// </summary>
        public bool IsInvalidLibraryUserNameChars(string text)
        {
            foreach (char c in text)
            {
                if (!((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || UserNameSymbols.IndexOf(c) >= 0))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// ライブラリの図面とその付随ファイル（拡張子だけが違う同じ名前のファイル）。"name.*" は
        /// "name.def.mzl" も拾うため、拡張子を除いた名前が一致するものだけを返す
        /// </summary>
        public string[] GetLibraryFiles(string folder, string name)
        {
            return Array.FindAll(Directory.GetFiles(folder, name + ".*"),
                f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase));
        }
    }
}
