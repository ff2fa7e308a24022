/*
 * Builds a dash pattern for a line style number as a DoubleCollection whose values alternate dash
 * and gap lengths. Numbers 1 to 4 give progressively more complex repeating patterns, number 5
 * gives a single zero entry, and any other number returns an empty collection.
 */
using System.Windows.Media;

namespace Briveto.Madori.DB
{
    /// <summary>
    /// Linepatternを作成クラス
    /// </summary>
    public class LinePattern
    {
        /// <summary>
        /// Linepatternを作成
        /// </summary>
        /// <param name="cnt">int</param>
        /// <returns>DoubleCollection</returns>
        public static DoubleCollection MakeLinePattern(int cnt)
        {

            // A new collection is created on every call, so callers can change the result without
            // affecting other lines.
            var pat = new DoubleCollection();

            switch (cnt)
            {
                case 5:
                    pat.Add(0);
                    break;
                case 1:
                    pat.Add(20);
                    pat.Add(5);
                    break;
                case 2:
                    pat.Add(3);
                    pat.Add(3);
                    break;
                // One 10-long dash, then a 5-long gap, then a 5-long dash, then a 5-long gap,
                // repeating.
                case 3:
                    pat.Add(10);
                    pat.Add(5);
                    pat.Add(5);
                    pat.Add(5);
                    break;
                // Like case 3 with one extra short dash and gap: 10 on, 5 off, 5 on, 5 off, 5 on,
                // 5 off.
                case 4:
                    pat.Add(10);
                    pat.Add(5);
                    pat.Add(5);
                    pat.Add(5);
                    pat.Add(5);
                    pat.Add(5);
                    break;
                // Style numbers outside 1 to 5, such as 0 or negatives, fall here and get an empty
                // collection.
                default:
                    break;
            }

            return pat;
        }
    }
}
