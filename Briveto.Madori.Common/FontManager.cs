using System.Collections.Generic;
using System.Windows.Markup;
using System.Windows.Media;

namespace Briveto.Madori.Common
{
    /// <summary>
    /// The fonts installed on the system. Drawings and settings keep a font by its Japanese name
    /// where it has one (メイリオ), and WPF draws it by its English name (Meiryo).
    /// </summary>
    public class FontManager
    {
        private static readonly XmlLanguage Japanese = XmlLanguage.GetLanguage("ja-jp");
        private static readonly XmlLanguage English = XmlLanguage.GetLanguage("en-us");

        /// <summary>
        /// フォントの選択肢：日本語名（なければ英語名）→ フォント、名前順
        /// </summary>
        public IDictionary<string, FontFamily> SystemFontList
        {
            get
            {
                var list = new SortedDictionary<string, FontFamily>();
                foreach (FontFamily family in Fonts.SystemFontFamilies)
                {
                    list[GetName(family, Japanese)] = family;
                }
                return list;
            }
        }

        /// <summary>
        /// フォントサイズの選択肢（ポイント）
        /// </summary>
        public IEnumerable<string> SystemFontSize
        {
            get { return new string[] { "8", "9", "10", "10.5", "11", "12", "14", "16", "18", "20", "22", "24", "26", "28", "36", "48", "72" }; }
        }

        /// <summary>
        /// フォント名（日本語名・英語名のどちらでも）→ 英語名. A name that no installed font has
        /// comes back unchanged.
        /// </summary>
        public string GetFontNameJPToEN(string fontName)
        {
            FontFamily family = Find(fontName);
            return family == null ? fontName : GetName(family, English);
        }

        /// <summary>
        /// フォント名（日本語名・英語名のどちらでも）→ 一覧に使う日本語名. A font that is not
        /// installed is replaced by the text settings' font (STRING/FontName, メイリオ by default).
        /// </summary>
        public string IsUseFontNameJP(string fontName)
        {
            FontFamily family = Find(fontName);
            if (family == null)
            {
                return XmlInstance.XmlConfig.GetDatumString("STRING", "FontName", "メイリオ");
            }
            return GetName(family, Japanese);
        }

        private static FontFamily Find(string fontName)
        {
            foreach (FontFamily family in Fonts.SystemFontFamilies)
            {
                if (family.Source == fontName || family.FamilyNames.Values.Contains(fontName))
                {
                    return family;
                }
            }
            return null;
        }

        private static string GetName(FontFamily family, XmlLanguage language)
        {
            string name;
            if (family.FamilyNames.TryGetValue(language, out name) || family.FamilyNames.TryGetValue(English, out name))
            {
                return name;
            }
            return family.Source;
        }
    }
}
