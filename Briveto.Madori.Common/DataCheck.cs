using System.Text;
using System.Windows.Controls;

namespace Briveto.Madori.Common
{
    /// <summary>
    /// Checks of numeric text boxes while the user types. A dialog first strips what is not part
    /// of a number (CheckInputDataBeams), then tests the text (CheckIsDouble) and, when the test
    /// fails, puts the last accepted text back with the caret where the new text went wrong
    /// (CheckIsPos).
    /// </summary>
    public static class DataCheck
    {
        /// <summary>
        /// 数値以外の入力を受け付けない: keeps the digits, one leading '-' and the first '.', turns
        /// full-width digits, '．' and '－' into half-width ones, and cuts the decimals after
        /// <paramref name="decimals"/> places. The text box's text is replaced only when that
        /// changes it, with the caret at the end.
        /// </summary>
        public static void CheckInputDataBeams(object textBox, int decimals)
        {
            TextBox box = textBox as TextBox;
            if (box == null)
            {
                return;
            }
            string text = NumberText(box.Text, decimals);
            if (text != box.Text)
            {
                box.Text = text;
                box.SelectionStart = text.Length;
            }
        }

        private static string NumberText(string text, int decimals)
        {
            var number = new StringBuilder();
            int point = -1;
            foreach (char typed in text)
            {
                char c = typed >= '０' && typed <= '９' ? (char)(typed - '０' + '0') : typed == '．' ? '.' : typed == '－' ? '-' : typed;
                if (c >= '0' && c <= '9')
                {
                    if (point < 0 || number.Length - point <= decimals)
                    {
                        number.Append(c);
                    }
                }
                else if (c == '-' && number.Length == 0)
                {
                    number.Append(c);
                }
                else if (c == '.' && point < 0 && decimals > 0)
                {
                    point = number.Length;
                    number.Append(c);
                }
            }
            return number.ToString();
        }

        /// <summary>
        /// 数値として正しく範囲内か: an empty text passes (nothing entered yet); otherwise the
        /// text must read as a number from <paramref name="min"/> to <paramref name="max"/>.
        /// </summary>
        public static bool CheckIsDouble(string text, double min, double max)
        {
            if (text.Length == 0)
            {
                return true;
            }
            double value;
            return double.TryParse(text, out value) && min <= value && value <= max;
        }

        /// <summary>
        /// 戻す文字列でのカーソル位置: the first position where the rejected text differs from the
        /// previous one, at most the previous text's length.
        /// </summary>
        public static int CheckIsPos(string text, string previous)
        {
            int pos = 0;
            while (pos < text.Length && pos < previous.Length && text[pos] == previous[pos])
            {
                pos++;
            }
            return pos;
        }
    }
}
