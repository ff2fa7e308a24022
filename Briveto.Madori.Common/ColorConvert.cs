using System.Globalization;
using System.Windows.Media;

namespace Briveto.Madori.Common
{
    /// <summary>
    /// Converts between Win32 COLORREF values (0x00BBGGRR: red in the low byte, so 0xFF0000 is
    /// blue), their red/green/blue parts, brush strings ("#AARRGGBB", as Brush.ToString() gives
    /// them) and WPF colours. The drawing data and the settings files hold COLORREF values.
    /// </summary>
    public class ColorConvert
    {
        /// <summary>
        /// COLORREF → {赤, 緑, 青}
        /// </summary>
        public int[] Colorref2RGB(int colorref)
        {
            return new int[] { colorref & 0xFF, (colorref >> 8) & 0xFF, (colorref >> 16) & 0xFF };
        }

        /// <summary>
        /// 赤, 緑, 青 → COLORREF (each part is taken modulo 256)
        /// </summary>
        public int RGB2ColorRef(int r, int g, int b)
        {
            return (r & 0xFF) | ((g & 0xFF) << 8) | ((b & 0xFF) << 16);
        }

        /// <summary>
        /// ブラシの文字列 → COLORREF. Takes "#RRGGBB" or "#AARRGGBB"; the alpha part is dropped.
        /// </summary>
        public int Brush2ColorRef(string brush)
        {
            string hex = brush.Trim().TrimStart('#');
            int argb = int.Parse(hex.Substring(hex.Length - 6), NumberStyles.HexNumber);
            return RGB2ColorRef((argb >> 16) & 0xFF, (argb >> 8) & 0xFF, argb & 0xFF);
        }

        /// <summary>
        /// COLORREF → Color (opaque)
        /// </summary>
        public Color Colorref2Color(int colorref)
        {
            return Colorref2Color(Colorref2RGB(colorref));
        }

        /// <summary>
        /// {赤, 緑, 青} → Color (opaque)
        /// </summary>
        public Color Colorref2Color(int[] rgb)
        {
            return Colorref2Color(rgb[0], rgb[1], rgb[2]);
        }

        /// <summary>
        /// 赤, 緑, 青 → Color (opaque)
        /// </summary>
        public Color Colorref2Color(int r, int g, int b)
        {
            return Color.FromRgb((byte)r, (byte)g, (byte)b);
        }
    }
}
