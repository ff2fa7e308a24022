/*
 * Returns one of five fixed-text settings objects chosen by the config value
 * FixdString/DefaultLanguageIndex, in the order JP, EN, User1, User2, User3 for 0 to 4.
 */
namespace Briveto.Madori.Common
{
    public class XmlFixdFontLangSelect
    {
        public Briveto.Lib.XmlProfile.XmlSettings GetLang()
        {
            // The cast drops any fraction, so 1.5 picks EN.
            int iVal = (int)XmlInstance.XmlConfig.GetDatumDecimal("FixdString", "DefaultLanguageIndex", 0);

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
                // Any other value, such as -1 or 5, gives JP.
                default:
                    return XmlInstance.XmlFixdStringJP;
            }
        }
    }
}
