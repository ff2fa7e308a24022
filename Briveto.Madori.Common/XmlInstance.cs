/*
 * Keeps one lazily created settings object for each XML file pair (config, symbols, images,
 * colors, magazine, palette and five fixed-text sets) and one profile object, all in static fields
 * shared across the process. Each pair has a property that only constructs the object on first
 * use, and a Get method that also clears and reloads it, defaults first and user file second.
 * Neither one replaces an object that already exists, so all callers hold the same instance and
 * see a reload made through any Get method. Path building, panel images and language selection all
 * read through XmlConfig.
 */
using System;
using Briveto.Lib.XmlProfile;

namespace Briveto.Madori.Common
{
    /// <summary>
    /// XML:InstanceMemberにより、Member開放時の管理
    /// </summary>
    public class XmlInstance
    {
        // ローカルファイル名
        public const string LocalGetRomPath = "get.rom";    // パートＮｏ．割当用
        /// <summary>
        /// Like every file name constant in this class, these have no folder part.
        /// </summary>
        public const string LocalSetRomPath = "set.rom";    // エレメントＮｏ．割当用
        public const string LocalSetJpgPath = "set.jpg";    // イメージＮｏ．割当用
        public const string LocalPressRomPath = "press.rom";    // 押し込みＮｏ割当用

        // 設定情報取得用
        public const string ConfigPath = @"Madori.Config.xml";
        /// <summary>
        /// Each Default name is passed as the only element of the second XmlSettings argument, and
        /// its Config partner is the first argument.
        /// </summary>
        public const string DefaultPath = @"Madori.Default.xml";
        // シンボル情報取得用
        public const string UserSymbolPath = @"Symbol.Config.xml";
        public const string DefaultSymbolPath = @"Symbol.Default.xml";
        // Image表示用
        public const string UserImagePath = @"Image.Config.xml";
        public const string DefaultImagePath = @"Image.Default.xml";
        // 色設定ファイル
        public const string UserColorPath = @"Color.Config.xml";
        public const string DefaultColorPath = @"Color.Default.xml";
        // 雑誌
        public const string MagazinePath = @"Magazine.Config.xml";
        public const string DefaultMagazinePath = @"Magazine.Default.xml";
        // パレット
        public const string PalettePath = @"Palette.Config.xml";
        public const string DefaultPalettePath = @"Palette.Default.xml";
        // 定型文
        public const string FixdStringPathJP = @"FixdString_JP.Config.xml";
        public const string DefaultFixdStringPathJP = @"FixdString_JP.Default.xml";
        public const string FixdStringPathEN = @"FixdString_EN.Config.xml";
        public const string DefaultFixdStringPathEN = @"FixdString_EN.Default.xml";
        public const string FixdStringPathUser1 = @"FixdString_User1.Config.xml";
        public const string DefaultFixdStringPathUser1 = @"FixdString_User1.Default.xml";
        public const string FixdStringPathUser2 = @"FixdString_User2.Config.xml";
        public const string DefaultFixdStringPathUser2 = @"FixdString_User2.Default.xml";
        public const string FixdStringPathUser3 = @"FixdString_User3.Config.xml";
        public const string DefaultFixdStringPathUser3 = @"FixdString_User3.Default.xml";
        // デバッグ情報
        public const string XmlInfoPath = @"MadoriInfo.xml";

        // ストレージの確保動作
        public static long IsolatedStrage = 1048576L;

        // 設定、シンボル保管
        private static XmlSettings TheConfig = null;
        /// <summary>
        /// Each field stays null until its property or Get method is first used; after that, no
        /// code in this class sets it back to null or replaces it.
        /// </summary>
        private static XmlSettings TheSymbol = null;
        private static XmlSettings TheImage = null;
        // 色設定
        private static XmlSettings TheColor = null;
        // 雑誌
        private static XmlSettings TheMagazine = null;
        // パレット
        private static XmlSettings ThePalette = null;
        // 定型文データ
        private static XmlSettings TheFixdStringJP = null;
        /// <summary>
        /// The fixed-text fields follow the selectors' index order: JP is 0, EN is 1, and User1 to
        /// User3 are 2 to 4.
        /// </summary>
        private static XmlSettings TheFixdStringEN = null;
        private static XmlSettings TheFixdStringUser1 = null;
        private static XmlSettings TheFixdStringUser2 = null;
        private static XmlSettings TheFixdStringUser3 = null;
        // 共通情報保管
        private static XmlProfile TheInfo = null;

        // =============================================================================
        // Config情報
        /// <summary>
        /// Config情報取得処理
        /// </summary>
        /// <returns>Sectionデータが引き渡される</returns>
        public static XmlSettings XmlConfig
        {
            // The first access builds TheConfig from ConfigPath and DefaultPath, and every later
            // access returns that same object; this getter never calls LoadDefault or LoadSettings
            // itself.
            get
            {
                if (TheConfig == null)
                {
                    TheConfig = new XmlSettings(ConfigPath, new string[] { DefaultPath });                // DefファイルでConfigファイルを上書きする２つのファイルにしておく
                }

                return TheConfig;
            }
        }

        /// <summary>
        /// デフォルト、設定ファイル取得処理
        /// </summary>
        /// <returns>Sectionデータが引き渡される</returns>
        public static XmlSettings GetXmlConfig()
        {
            // インスタンスを初期化
            if (XmlInstance.TheConfig == null)
            {
                // XmlInstance.TheConfig is the same static field the property uses, so whichever
                // of the two runs first creates the one shared object.
                XmlInstance.TheConfig = new XmlSettings(XmlInstance.ConfigPath, new string[] { XmlInstance.DefaultPath });
            }

            // デフォルトファイルを読み込み
            if (0 < TheConfig.Default.Sections.Count)
            {
                // Emptying Default.Sections first means nothing from an earlier load is left in it
                // when LoadDefault runs.
                TheConfig.Default.Sections.Clear();
            }
            // Defaults are read before the user file, each into its own list: Default.Sections
            // here and Sections below.
            TheConfig.LoadDefault();

            // 設定ファイルを読み込み
            if (0 < TheConfig.Sections.Count)
            {
                // If LoadDefault threw, control never gets here, so Default.Sections is already
                // empty while Sections still holds the previous load.
                TheConfig.Sections.Clear();
            }
            // The object is refilled in place and never replaced, so a reference taken earlier
            // from XmlConfig also sees the reloaded data.
            TheConfig.LoadSettings("");

            // 読み込んだ設定情報を返す
            return TheConfig;
        }

        // =============================================================================
        // シンボル情報
        /// <summary>
        /// シンボル情報取得処理
        /// </summary>
        /// <returns>Sectionデータが引き渡される</returns>
        public static XmlSettings XmlSymbol
        {
            // Follows the same lazy pattern as XmlConfig but uses its own field, so building or
            // reloading symbol settings never touches TheConfig or any other pair.
            get
            {
                if (TheSymbol == null)
                {
                    TheSymbol = new XmlSettings(UserSymbolPath, new string[] { DefaultSymbolPath });                // DefファイルでConfigファイルを上書きする２つのファイルにしておく
                }

                return TheSymbol;
            }
        }

        /// <summary>
        /// デフォルト、設定ファイル取得処理
        /// </summary>
        /// <returns>Sectionデータが引き渡される</returns>
        public static XmlSettings GetXmlSymbol()
        {
            // インスタンスを初期化
            if (TheSymbol == null)
            {
                // Creating the object here when it is null lets GetXmlSymbol be the first call,
                // with no earlier use of XmlSymbol needed.
                TheSymbol = new XmlSettings(UserSymbolPath, new string[] { DefaultSymbolPath });
            }

            // デフォルトファイルを読み込み
            if (0 < TheSymbol.Default.Sections.Count)
            {
                TheSymbol.Default.Sections.Clear();
            }
            // LoadDefault runs after the clear and before the user file, the same order every Get
            // method in this class keeps.
            TheSymbol.LoadDefault();


            // 設定ファイルを読み込み
            if (0 < TheSymbol.Sections.Count)
            {
                TheSymbol.Sections.Clear();
            }
            // Calling GetXmlSymbol again repeats the whole clear-and-load, which picks up edits
            // made to either symbol file since the last load.
            TheSymbol.LoadSettings("");

            // 読み込んだ設定情報を返す
            return TheSymbol;
        }

        // =============================================================================
        // Image情報
        /// <summary>
        /// Image情報取得処理
        /// </summary>
        /// <returns>Sectionデータが引き渡される</returns>
        public static XmlSettings XmlImage
        {
            // XmlImage and GetXmlImage share TheImage, and the property returns the object in
            // whatever state the last construction or GetXmlImage call left it.
            get
            {
                if (TheImage == null)
                {
                    TheImage = new XmlSettings(UserImagePath, new string[] { DefaultImagePath });                // DefファイルでConfigファイルを上書きする２つのファイルにしておく
                }

                return TheImage;
            }
        }

        /// <summary>
        /// デフォルト、設定ファイル取得処理
        /// </summary>
        /// <returns>Sectionデータが引き渡される</returns>
        public static XmlSettings GetXmlImage()
        {
            // インスタンスを初期化
            if (TheImage == null)
            {
                TheImage = new XmlSettings(UserImagePath, new string[] { DefaultImagePath });
            }

            // デフォルトファイルを読み込み
            if (0 < TheImage.Default.Sections.Count)
            {
                TheImage.Default.Sections.Clear();
            }
            // Example: after two calls to GetXmlImage, Default.Sections holds only what the second
            // LoadDefault produced, because the first call's sections were cleared.
            TheImage.LoadDefault();


            // 設定ファイルを読み込み
            if (0 < TheImage.Sections.Count)
            {
                TheImage.Sections.Clear();
            }
            // If LoadSettings fails, Default.Sections is already reloaded while Sections has lost
            // its previous user sections, since they were cleared just before.
            TheImage.LoadSettings("");

            // 読み込んだ設定情報を返す
            return TheImage;
        }
        //--------------------------------------------------------------------------------------------
        //色設定
        /// <summary>
        /// Config情報取得処理
        /// </summary>
        /// <returns>Sectionデータが引き渡される</returns>
        public static XmlSettings XmlColor
        {
            // Nothing here is locked or copied: every caller gets the same TheColor object, so
            // section changes made by one caller are seen by all the others.
            get
            {
                if (TheColor == null)
                {
                    // DefファイルでConfigファイルを上書きする２つのファイルにしておく
                    TheColor = new XmlSettings(UserColorPath, new string[] { DefaultColorPath });
                }
                return TheColor;
            }
        }

        /// <summary>
        /// デフォルト、設定ファイル取得処理
        /// </summary>
        /// <returns>Sectionデータが引き渡される</returns>
        public static XmlSettings GetXmlColor()
        {
            // インスタンスを初期化
            if (TheColor == null)
            {
                // DefファイルでConfigファイルを上書きする２つのファイルにしておく
                TheColor = new XmlSettings(UserColorPath, new string[] { DefaultColorPath });
            }
            // デフォルトファイルを読み込み
            if (0 < TheColor.Default.Sections.Count)
            {
                // The count test only guards the Clear call; LoadDefault runs in either case.
                TheColor.Default.Sections.Clear();
            }
            TheColor.LoadDefault();

            // 設定ファイルを読み込み
            if (0 < TheColor.Sections.Count)
            {
                TheColor.Sections.Clear();
            }
            TheColor.LoadSettings("");

            // 読み込んだ設定情報を返す
            return TheColor;
        }
        //--------------------------------------------------------------------------------------------
        //雑誌
        public static XmlSettings XmlMagazine
        {
            // The object is built once, on first access, from MagazinePath with
            // DefaultMagazinePath as its default file; later accesses return that same object.
            get
            {
                if (TheMagazine == null)
                {
                    // DefファイルでConfigファイルを上書きする２つのファイルにしておく
                    TheMagazine = new XmlSettings(MagazinePath, new string[] { DefaultMagazinePath });
                }
                return TheMagazine;
            }
        }

        /// <summary>
        /// デフォルト、設定ファイル取得処理
        /// </summary>
        /// <returns>Sectionデータが引き渡される</returns>
        public static XmlSettings GetXmlMagazine()
        {
            // インスタンスを初期化
            if (TheMagazine == null)
            {
                // DefファイルでConfigファイルを上書きする２つのファイルにしておく
                TheMagazine = new XmlSettings(MagazinePath, new string[] { DefaultMagazinePath });
            }
            // デフォルトファイルを読み込み
            if (0 < TheMagazine.Default.Sections.Count)
            {
                TheMagazine.Default.Sections.Clear();
            }
            // Until the user file is reloaded below, the object holds the new defaults next to the
            // previous user sections.
            TheMagazine.LoadDefault();

            // 設定ファイルを読み込み
            if (0 < TheMagazine.Sections.Count)
            {
                TheMagazine.Sections.Clear();
            }
            TheMagazine.LoadSettings("");

            // 読み込んだ設定情報を返す
            return TheMagazine;
        }


        //--------------------------------------------------------------------------------------------
        //パレット設定
        /// <summary>
        /// Palette情報取得処理
        /// </summary>
        /// <returns>Sectionデータが引き渡される</returns>
        public static XmlSettings XmlPalette
        {
            // Palette settings are kept apart from the main config: GetXmlConfig does not reload
            // them, and GetXmlPalette does not reload the main config.
            get
            {
                if (ThePalette == null)
                {
                    // DefファイルでConfigファイルを上書きする２つのファイルにしておく
                    ThePalette = new XmlSettings(PalettePath, new string[] { DefaultPalettePath });
                }
                return ThePalette;
            }
        }

        /// <summary>
        /// デフォルト、設定ファイル取得処理
        /// </summary>
        /// <returns>Sectionデータが引き渡される</returns>
        public static XmlSettings GetXmlPalette()
        {
            // インスタンスを初期化
            if (ThePalette == null)
            {
                // DefファイルでConfigファイルを上書きする２つのファイルにしておく
                ThePalette = new XmlSettings(PalettePath, new string[] { DefaultPalettePath });
            }
            // デフォルトファイルを読み込み
            if (0 < ThePalette.Default.Sections.Count)
            {
                ThePalette.Default.Sections.Clear();
            }
            ThePalette.LoadDefault();

            // 設定ファイルを読み込み
            if (0 < ThePalette.Sections.Count)
            {
                ThePalette.Sections.Clear();
            }
            ThePalette.LoadSettings("");

            // 読み込んだ設定情報を返す
            return ThePalette;
        }
        //------------------------------------------------------------------------------
        // 定型文日本語
        /// <summary>
        /// Config情報取得処理
        /// </summary>
        /// <returns>Sectionデータが引き渡される</returns>
        public static XmlSettings XmlFixdStringJP
        {
            // Both language selectors return this object for index 0 and for any index outside 0
            // to 4, so it is the fallback set.
            get
            {
                if (TheFixdStringJP == null)
                {
                    // DefファイルでConfigファイルを上書きする２つのファイルにしておく
                    TheFixdStringJP = new XmlSettings(FixdStringPathJP, new string[] { DefaultFixdStringPathJP });
                }
                return TheFixdStringJP;
            }
        }

        /// <summary>
        /// デフォルト、設定ファイル取得処理
        /// </summary>
        /// <returns>Sectionデータが引き渡される</returns>
        public static XmlSettings GetXmlFixdStringJP()
        {
            // インスタンスを初期化
            if (TheFixdStringJP == null)
            {
                // DefファイルでConfigファイルを上書きする２つのファイルにしておく
                TheFixdStringJP = new XmlSettings(FixdStringPathJP, new string[] { DefaultFixdStringPathJP });
            }
            // デフォルトファイルを読み込み
            if (0 < TheFixdStringJP.Default.Sections.Count)
            {
                TheFixdStringJP.Default.Sections.Clear();
            }
            TheFixdStringJP.LoadDefault();

            // 設定ファイルを読み込み
            if (0 < TheFixdStringJP.Sections.Count)
            {
                TheFixdStringJP.Sections.Clear();
            }
            // Reloading one language set leaves the other four as they were, so after several
            // fixed-text files are edited, each needs its own Get call.
            TheFixdStringJP.LoadSettings("");

            // 読み込んだ設定情報を返す
            return TheFixdStringJP;
        }

        //------------------------------------------------------------------------------
        // 定型文英語
        /// <summary>
        /// Config情報取得処理
        /// </summary>
        /// <returns>Sectionデータが引き渡される</returns>
        public static XmlSettings XmlFixdStringEN
        {
            // The language selectors return this object for index 1; like the other getters, it
            // constructs the object only on first access.
            get
            {
                if (TheFixdStringEN == null)
                {
                    // DefファイルでConfigファイルを上書きする２つのファイルにしておく
                    TheFixdStringEN = new XmlSettings(FixdStringPathEN, new string[] { DefaultFixdStringPathEN });
                }
                return TheFixdStringEN;
            }
        }

        /// <summary>
        /// デフォルト、設定ファイル取得処理
        /// </summary>
        /// <returns>Sectionデータが引き渡される</returns>
        public static XmlSettings GetXmlFixdStringEN()
        {
            // インスタンスを初期化
            if (TheFixdStringEN == null)
            {
                // DefファイルでConfigファイルを上書きする２つのファイルにしておく
                TheFixdStringEN = new XmlSettings(FixdStringPathEN, new string[] { DefaultFixdStringPathEN });
            }
            // デフォルトファイルを読み込み
            if (0 < TheFixdStringEN.Default.Sections.Count)
            {
                TheFixdStringEN.Default.Sections.Clear();
            }
            TheFixdStringEN.LoadDefault();

            // 設定ファイルを読み込み
            if (0 < TheFixdStringEN.Sections.Count)
            {
                TheFixdStringEN.Sections.Clear();
            }
            TheFixdStringEN.LoadSettings("");

            // 読み込んだ設定情報を返す
            return TheFixdStringEN;
        }


        //------------------------------------------------------------------------------
        // 定型文ユーザー１
        /// <summary>
        /// Config情報取得処理
        /// </summary>
        /// <returns>Sectionデータが引き渡される</returns>
        public static XmlSettings XmlFixdStringUser1
        {
            // Index 2 in both language selectors maps here.
            get
            {
                if (TheFixdStringUser1 == null)
                {
                    // DefファイルでConfigファイルを上書きする２つのファイルにしておく
                    TheFixdStringUser1 = new XmlSettings(FixdStringPathUser1, new string[] { DefaultFixdStringPathUser1 });
                }
                return TheFixdStringUser1;
            }
        }

        /// <summary>
        /// デフォルト、設定ファイル取得処理
        /// </summary>
        /// <returns>Sectionデータが引き渡される</returns>
        public static XmlSettings GetXmlFixdStringUser1()
        {
            // インスタンスを初期化
            if (TheFixdStringUser1 == null)
            {
                // DefファイルでConfigファイルを上書きする２つのファイルにしておく
                TheFixdStringUser1 = new XmlSettings(FixdStringPathUser1, new string[] { DefaultFixdStringPathUser1 });
            }
            // デフォルトファイルを読み込み
            if (0 < TheFixdStringUser1.Default.Sections.Count)
            {
                TheFixdStringUser1.Default.Sections.Clear();
            }
            TheFixdStringUser1.LoadDefault();

            // 設定ファイルを読み込み
            if (0 < TheFixdStringUser1.Sections.Count)
            {
                TheFixdStringUser1.Sections.Clear();
            }
            TheFixdStringUser1.LoadSettings("");

            // 読み込んだ設定情報を返す
            return TheFixdStringUser1;
        }


        //------------------------------------------------------------------------------
        // 定型文ユーザー２
        /// <summary>
        /// Config情報取得処理
        /// </summary>
        /// <returns>Sectionデータが引き渡される</returns>
        public static XmlSettings XmlFixdStringUser2
        {
            // Index 3 in both language selectors maps here.
            get
            {
                if (TheFixdStringUser2 == null)
                {
                    // DefファイルでConfigファイルを上書きする２つのファイルにしておく
                    TheFixdStringUser2 = new XmlSettings(FixdStringPathUser2, new string[] { DefaultFixdStringPathUser2 });
                }
                return TheFixdStringUser2;
            }
        }

        /// <summary>
        /// デフォルト、設定ファイル取得処理
        /// </summary>
        /// <returns>Sectionデータが引き渡される</returns>
        public static XmlSettings GetXmlFixdStringUser2()
        {
            // インスタンスを初期化
            if (TheFixdStringUser2 == null)
            {
                // DefファイルでConfigファイルを上書きする２つのファイルにしておく
                TheFixdStringUser2 = new XmlSettings(FixdStringPathUser2, new string[] { DefaultFixdStringPathUser2 });
            }
            // デフォルトファイルを読み込み
            if (0 < TheFixdStringUser2.Default.Sections.Count)
            {
                TheFixdStringUser2.Default.Sections.Clear();
            }
            TheFixdStringUser2.LoadDefault();

            // 設定ファイルを読み込み
            if (0 < TheFixdStringUser2.Sections.Count)
            {
                TheFixdStringUser2.Sections.Clear();
            }
            TheFixdStringUser2.LoadSettings("");

            // 読み込んだ設定情報を返す
            return TheFixdStringUser2;
        }

        //------------------------------------------------------------------------------
        // 定型文ユーザー３
        /// <summary>
        /// Config情報取得処理
        /// </summary>
        /// <returns>Sectionデータが引き渡される</returns>
        public static XmlSettings XmlFixdStringUser3
        {
            // Index 4 is the highest index the selectors map; 5 or more falls back to the Japanese
            // set.
            get
            {
                if (TheFixdStringUser3 == null)
                {
                    // DefファイルでConfigファイルを上書きする２つのファイルにしておく
                    TheFixdStringUser3 = new XmlSettings(FixdStringPathUser3, new string[] { DefaultFixdStringPathUser3 });
                }
                return TheFixdStringUser3;
            }
        }

        /// <summary>
        /// デフォルト、設定ファイル取得処理
        /// </summary>
        /// <returns>Sectionデータが引き渡される</returns>
        public static XmlSettings GetXmlFixdStringUser3()
        {
            // インスタンスを初期化
            if (TheFixdStringUser3 == null)
            {
                // DefファイルでConfigファイルを上書きする２つのファイルにしておく
                TheFixdStringUser3 = new XmlSettings(FixdStringPathUser3, new string[] { DefaultFixdStringPathUser3 });
            }
            // デフォルトファイルを読み込み
            if (0 < TheFixdStringUser3.Default.Sections.Count)
            {
                TheFixdStringUser3.Default.Sections.Clear();
            }
            TheFixdStringUser3.LoadDefault();

            // 設定ファイルを読み込み
            if (0 < TheFixdStringUser3.Sections.Count)
            {
                TheFixdStringUser3.Sections.Clear();
            }
            TheFixdStringUser3.LoadSettings("");

            // 読み込んだ設定情報を返す
            return TheFixdStringUser3;
        }


        // =============================================================================
        // Common情報
        /// <summary>
        /// Common情報取得処理
        /// </summary>
        /// <returns>Sectionデータが引き渡される</returns>
        public static XmlProfile XmlInfo
        {
            get
            {
                // Unlike the settings objects, the profile is built with no file name and has no
                // Get method to reload it; once created, it stays in TheInfo, since nothing in
                // this class resets it.
                if (TheInfo == null)
                {
                    TheInfo = new XmlProfile();
                }

                return TheInfo;
            }
        }
    }
}
