using System;
using Briveto.Lib.XmlProfile;

namespace Briveto.Madori.Common
{
    /// <summary>
    /// The fixed phrases (定型文) of the FixdString files: twenty categories, each a section with
    /// up to fifteen keys "str1".."str15" = "text,MagazineFlg,HVFlg,LineFlg" (see Teikei_Struct).
    /// </summary>
    public class FixdFontManager
    {
        /// <summary>
        /// 定型文の分類（定型文設定ダイアログのボタン順）
        /// </summary>
        private static readonly string[] SectionNames =
        {
            "K・DK", "部屋１", "収納１", "床", "玄関１",
            "バル", "面積", "室外", "他２", "他４",
            "L・LDK", "部屋２", "収納２", "水回り", "玄関２",
            "階数", "店・事", "他１", "他３", "他５"
        };
        private const int ItemMax = 15;

        /// <summary>
        /// 固定文字の文字種別（BaseString.KindInfo）: the phrase's number (category × 15 + item,
        /// 1 to 300) × 100 plus the conversion digit (AppConst.KIND_INFO_CONVERTER_ON when the
        /// phrase leaves vertical writing to the font, HVFlg 1). The phrase is looked up in the
        /// default language's file; a text that is no phrase there gets number 0. The tens digit
        /// stays 0, so the text counts as fixed, not free.
        /// </summary>
        public int getKindInfo(string text)
        {
            XmlSettings phrases = new XmlFixdFontLangSelect().GetLang();
            for (int section = 0; section < SectionNames.Length; section++)
            {
                for (int item = 1; item <= ItemMax; item++)
                {
                    string value = phrases.GetDatumString(SectionNames[section], "str" + item, "");
                    if (value.Length == 0)
                    {
                        break;
                    }
                    string[] fields = value.Split(',');
                    if (fields[0] == text || fields[0].Replace(FixdFont.SPLIT_POS_MARK, Environment.NewLine) == text)
                    {
                        int converter = fields.Length > 2 && fields[2] == "1" ? AppConst.KIND_INFO_CONVERTER_ON : AppConst.KIND_INFO_CONVERTER_OFF;
                        return (section * ItemMax + item) * 100 + converter;
                    }
                }
            }
            return AppConst.KIND_INFO_CONVERTER_OFF;
        }
    }
}
