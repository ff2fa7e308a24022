/*
 * Makes the same choice as XmlFixdFontLangSelect but reads FixdString/SelectIndexPalette, so the
 * palette can use a different language set from the default one.
 */
namespace Briveto.Madori.Common
{
    public class XmlFixdFontLangSelectPalette
    {
        public Briveto.Lib.XmlProfile.XmlSettings GetLang()
        {
            // 0 is passed as the default argument and selects JP, as does any out-of-range value.
            int iVal = (int)XmlInstance.XmlConfig.GetDatumDecimal("FixdString", "SelectIndexPalette", 0);

            switch (iVal)
            {
                // 日本語
                case 0:
                    return XmlInstance.XmlFixdStringJP;
                // 英語
                case 1:
                    return XmlInstance.XmlFixdStringEN;
                // ユーザー１
                case 2:
                    return XmlInstance.XmlFixdStringUser1;
                // ユーザー２
                case 3:
                    return XmlInstance.XmlFixdStringUser2;
                // ユーザー３
                case 4:
                    return XmlInstance.XmlFixdStringUser3;
                // For example, 7 or -2 returns JP.
                default:
                    return XmlInstance.XmlFixdStringJP;
            }
        }
    }
}
