namespace Briveto.Madori.Common
{
    /// <summary>
    /// Values of the palette settings.
    /// </summary>
    public class XmlProfPalette
    {
        /// <summary>
        /// グレースケール表示（PaletteManager.MainPalette_Grayscale の値）
        /// </summary>
        public enum GrayscaleValue
        {
            ON = CommonDef.GrayscaleOn,
        }
    }
}
