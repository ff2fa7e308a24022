/*
 * Builds program paths in two groups: executables beside the assembly holding this class, and data
 * folders and files under a root chosen by a config setting. The constructor reads that setting
 * once through XmlInstance.XmlConfig, so an instance keeps its choice even if the config is
 * reloaded later, while a new instance reads it again. Getters only join strings on each call and
 * never check or create anything on disk. The Make methods apply the same subfolder names to a
 * base path the caller supplies.
 */
using System;
using System.Reflection;
using System.IO;

namespace Briveto.Madori.Common
{
    // システムで使用するフォルダのパス作成
    // _iCalsarixRootPath Admin:0 exeの場所、User:1 CommonApplicationData\CalraBex\Calsarix

    /*
    ** Config 設定ファイル
    ** Help ヘルプ
    ** Images パネル・メニュー等のイメージ
    ** Log ログファイル
    ** Symbol Symbolの登録フォルダ
    ** AutoBackup バックアップ保存フォルダ
    ** TemplateSample　研修用テンプレート
    ** Template ベース図面保存フォルダ
    */
    public class CalsarixSystemPath
    {
        /// <summary>
        /// Builds every system folder and file path under one root, which is chosen by the
        /// CalsarixRootPath setting.
        /// </summary>
        private const string _DevVersion = "";
        /// <summary>
        /// GetSystemRoot appends this relative two-level folder to CommonApplicationData for every
        /// setting except 0, and MakeAppRootPath appends it to a given base; the executable-folder
        /// root never contains it.
        /// </summary>
        private const string _AppRoot = "CalraBex\\Calsarix";      // Config,Help,Template
        private const string _ConfigRoot = "Config";        // config.xml
        private const string _HelpRoot = "Help";            // hlp
        private const string _TemplateRoot = "Template";    // aipファイル
        private const string _TemplateSampleRoot = "TemplateSample";    // testで使用

        private const string _AutoBackupRoot = "AutoBackup";    // バックアップ保存フォルダ
        private const string _LogFileRoot = "Log";    // ログのフォルダ
        private const string _ImagegRoot = "Images";        // パネル・メニュー等に使用
        private const string _SymbolRoot = "Symbol";            // symbolフォルダ

        /// <summary>
        /// The constructor always overwrites this initial 1, so only the config value decides the
        /// root.
        /// </summary>
        private int _iCalsarixRootPath = 1;         // Admin:0 User:1
        public CalsarixSystemPath()
        {
            // The cast to int drops any fraction, so a stored 0.5 becomes 0 and selects the
            // executable folder; 1 is passed as the default argument.
            _iCalsarixRootPath = (int)XmlInstance.XmlConfig.GetDatumDecimal("System", "CalsarixRootPath", 1);
        }

        /*
        * 基本パス
        */
        // 実行中アセンブリの場所
        public string GetCurrentAppDir()
        {
            // This is the folder of the assembly holding this class, not the first command-line
            // argument that GetSystemRoot uses for setting 0, and the two can differ.
            return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        }
        // CyneNo.exeのフルパス
        public string GetCyneNoExeFullPathName()
        {
            // Both executable paths come from GetCurrentAppDir and ignore the root setting.
            return Path.Combine(GetCurrentAppDir(), "CyneNo.exe");
        }
        // MzrStack.datのフルパス
        public string GetCyneNoStackFullPathName()
        {
            // Unlike the executables, these data files follow the root setting: with 0 they sit
            // next to the program, otherwise under CommonApplicationData plus _AppRoot.
            return Path.Combine(GetSystemRoot(), "MzrStack.dat");
        }
        // ImgConv.datのフルパス
        public string GetImageConverterStackFullPathName()
        {
            return Path.Combine(GetSystemRoot(), "ImgConv.dat");
        }
        // ImageConverter.exeのフルパス
        public string GetImageConverterExeFullPathName()
        {
            return Path.Combine(GetCurrentAppDir(), "ImageConverter.exe");
        }
        // CyneNo.outのフルパス
        public string GetCyneNoOutFullPathName()
        {
            return Path.Combine(GetSystemRoot(), "CyneNo.out");
        }
        // UserInfo.txtのフルパス
        public string GetUserInfoTxtFullPathName()
        {
            return Path.Combine(GetSystemRoot(), "UserInfo.txt");
        }
        // LastSyncDate.datのフルパス
        public string GetLastSyncDateDatFullPathName()
        {
            return Path.Combine(GetSystemRoot(), "LastSyncDate.dat");
        }

        // システムのRoot
        public string GetSystemRoot()
        {
            // Only the value 0 selects the executable folder; every other value, including
            // out-of-range ones, selects CommonApplicationData\CalraBex\Calsarix.
            return _iCalsarixRootPath == 0 ? Path.GetDirectoryName(Path.GetFullPath(Environment.GetCommandLineArgs()[0])) : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), _AppRoot);
        }
        // Config
        public string GetSystemConfig()
        {
            // Each folder getter works out the root again on every call; with setting 1 this gives
            // CommonApplicationData\_AppRoot\Config.
            return Path.Combine(GetSystemRoot(), _ConfigRoot);
        }
        // Help直下
        public string GetSystemHelp()
        {
            return Path.Combine(GetSystemRoot(), _HelpRoot);
        }
        // Images
        public string GetSystemImages()
        {
            return Path.Combine(GetSystemRoot(), _ImagegRoot);
        }
        // Symbol フォルダ
        public string GetSystemSymbol()
        {
            return Path.Combine(GetSystemRoot(), _SymbolRoot);
        }
        // Template
        public string GetSystemTemplate()
        {
            return Path.Combine(GetSystemRoot(), _TemplateRoot);
        }
        public string GetSystemTemplateSample()
        {
            return Path.Combine(GetSystemRoot(), _TemplateSampleRoot);
        }

        // AutoBackup
        public string GetSystemAutoBackup()
        {
            return Path.Combine(GetSystemRoot(), _AutoBackupRoot);
        }
        // ログのパスを返します
        public string GetSystemLog()
        {
            return Path.Combine(GetSystemRoot(), _LogFileRoot);
        }


        /*
         * システム上でのMyドキュメント、デスクトッププロパティ
         */
        // myドキュメント
        public string GetWindowsMyDocuments()
        {
            // In .NET's SpecialFolder enum, Personal is the same folder as MyDocuments.
            return Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        }
        // Desktop
        public string GetWindowsDeskTop()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
        }
        // User設定のMzr保存場所
        public string GetSystemSaveMzr()
        {
            // ConfigのSystem/SaveMzrPath、なければデスクトップ
            string path = XmlInstance.XmlConfig.GetDatumString("System", "SaveMzrPath", GetWindowsDeskTop());
            // GetWindowsDeskTop runs on every call, even when the config holds a path, because C#
            // evaluates the argument before GetDatumString is called; the stored path is returned
            // unchecked.
            return path;
        }
        // User設定の画像保存場所
        public string GetSystemSaveImg()
        {
            // ConfigのSystem/SaveImgPath、なければデスクトップ
            string path = XmlInstance.XmlConfig.GetDatumString("System", "SaveImgPath", GetWindowsDeskTop());
            return path;
        }
        /*
         * 指定されたパスを基にパスを作成
         */
        public string MakeAppRootPath(string path)
        {
            // Example: base D:\Data gives D:\Data\ plus _AppRoot; an empty base gives _AppRoot
            // alone, because Path.Combine returns the second part when the first is empty.
            return Path.Combine(path, _AppRoot);
        }
        public string MakeConfigPath(string path)
        {
            // These three do not add _AppRoot, so MakeConfigPath(MakeAppRootPath(the
            // CommonApplicationData folder)) equals GetSystemConfig() whenever the setting is not
            // 0.
            return Path.Combine(path, _ConfigRoot);
        }

        public string MakeTemplatePath(string path)
        {
            return Path.Combine(path, _TemplateRoot);
        }
        public string MakeTemplateSamplePath(string path)
        {
            return Path.Combine(path, _TemplateSampleRoot);
        }
    }
}
