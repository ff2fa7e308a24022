/*
 * Starts the desktop program. It parses switch-style arguments into a shared dictionary, claims a
 * named mutex to allow a single instance, loads the XML settings, builds brush resources from
 * saved colors, sets up a file log, and shows the main window. The order matters: settings must be
 * loaded before colors and flags are read from them, and the optional file is opened only after
 * the window and auto-backup have started. The exit handler releases the mutex only when startup
 * obtained it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using Briveto.Lib.XmlProfile;
using Briveto.Madori.Common;

namespace Briveto.Madori.Framework
{
    /// <summary>
    /// アプリケーションの開始。起動パラメータを解析し、設定を読み込んで MainPage を表示する
    /// </summary>
    public partial class App : Application
    {
        private static readonly log4net.ILog Log4net = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>多重起動防止用のミューテックス(再起動する前に閉じる)</summary>
        public static Mutex mutex = null;

        /// <summary>
        /// ライセンス版かどうか。ここにはライセンスを確かめる手段がないため常に false(体験版)で、
        /// 起動パラメータ(/I など)でも変わらない
        /// </summary>
        public static bool license = false;

        /// <summary>表示中の図面に保存していない変更があるか</summary>
        public static bool enableChangeFile = false;

        /// <summary>表示中の図面のファイル名(新規は "")</summary>
        public static string saveFileName = "";

        /// <summary>起動パラメータ(キー "/D" "/M" "/F" "/S" など → 値)</summary>
        public static Dictionary<string, string> CommandLineDic = new Dictionary<string, string>();

        /// <summary>ミューテックスを取得したか</summary>
        private bool ownsMutex = false;

        /// <summary>
        /// 起動パラメータの値を返す(指定がなければ "")
        /// </summary>
        public static string GetCmdLineParam(string key)
        {
            string value;
            // Keys are matched exactly and stored in upper case, so callers pass forms like "/F".
            return CommandLineDic.TryGetValue(key, out value) ? value : "";
        }

        /// <summary>
        /// 起動パラメータが指定されているか
        /// </summary>
        public static bool IsCmdLineParam(string key)
        {
            return CommandLineDic.ContainsKey(key);
        }

        /// <summary>
        /// 表示中の図面のファイル名を設定する
        /// </summary>
        public static void SetFileInfo(string fileName)
        {
            saveFileName = fileName;
        }

        /// <summary>
        /// 起動処理。calsarixstart からは /D 期限 /M OFF /F "ファイル" /S OFF で起動される
        /// </summary>
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // "/X 値" の並びを解析する。値のないキー、値が "" のキーは "" とする
            for (int i = 0; i < e.Args.Length; i++)
            {
                // Example: the arguments /m OFF /F a.mdr /S give {"/M": "OFF", "/F": "a.mdr",
                // "/S": ""}. The value tokens are skipped here because they do not start with a
                // slash, and a repeated key keeps its last value.
                if (e.Args[i].StartsWith("/") == false)
                {
                    continue;
                }
                bool hasValue = (i + 1 < e.Args.Length) && (e.Args[i + 1].StartsWith("/") == false);
                // Only the key is upper-cased; values keep their case.
                CommandLineDic[e.Args[i].ToUpper()] = hasValue ? e.Args[i + 1] : "";
            }
            Log4net.InfoFormat("{0} 起動パラメータ:[{1}]", MethodBase.GetCurrentMethod().Name, string.Join(" ", e.Args));

            // 多重起動の禁止。前のプロセスが解放せずに終了(再起動)した場合もここで取得できる
            mutex = new Mutex(false, "Briveto.Madori.Framework.App");
            try
            {
                // With a zero timeout the call returns at once, giving false when another process
                // holds the mutex.
                ownsMutex = mutex.WaitOne(0, false);
            }
            catch (AbandonedMutexException)
            {
                // AbandonedMutexException means the previous owner ended without releasing the
                // mutex; this thread then owns it, so startup continues.
                ownsMutex = true;
            }
            if (ownsMutex == false)
            {
                MessageBox.Show("既に起動しています。", "Calsarix", MessageBoxButton.OK, MessageBoxImage.Information);
                // Returning after Shutdown keeps a second instance from loading settings or
                // opening a window.
                Shutdown();
                return;
            }

            // 設定ファイルを読み込む
            XmlInstance.GetXmlConfig();
            // 操作設定で「ユーザ設定情報を初期化」したときは、ユーザ設定ファイルを消して既定値に戻す。
            // 設定ファイルは XmlProfile が常に共通アプリケーションデータの ConfigRoot に置く
            if ((int)XmlInstance.XmlConfig.GetDatumDecimal("Maintenance", "DataInit", 0) == 1)
            {
                string configFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), XmlProfile.ConfigRoot);
                foreach (string file in Directory.GetFiles(configFolder, "*.Config.xml"))
                {
                    File.Delete(file);
                }
                // The settings are reloaded after the deletion so that the defaults are in memory
                // before anything below reads them.
                XmlInstance.GetXmlConfig();
            }
            XmlInstance.GetXmlSymbol();
            XmlInstance.GetXmlImage();
            XmlInstance.GetXmlColor();
            XmlInstance.GetXmlMagazine();
            XmlInstance.GetXmlPalette();
            XmlInstance.GetXmlFixdStringJP();
            XmlInstance.GetXmlFixdStringEN();
            XmlInstance.GetXmlFixdStringUser1();
            XmlInstance.GetXmlFixdStringUser2();
            XmlInstance.GetXmlFixdStringUser3();

            // システム配色(システム値ダイアログで保存した値)
            SetColorResource("SystemBackColor", 4210752);
            SetColorResource("SystemForeColor", 15263462);
            SetColorResource("SystemTabHeaderBackColor", 4210752);
            SetColorResource("SystemTabHeaderForeColor", 15263462);

            // ログはシステムフォルダの Log に出す(デバッグ用の設定・ログ保存がこのフォルダをまとめる)。
            // 書くときだけ開き、実行中も設定・ログ保存が読めるようにする
            log4net.Appender.FileAppender appender = new log4net.Appender.FileAppender();
            appender.LockingModel = new log4net.Appender.FileAppender.MinimalLock();
            appender.File = Path.Combine(new CalsarixSystemPath().GetSystemLog(), "calsarix.log");
            appender.Layout = new log4net.Layout.PatternLayout("%date [%thread] %-5level %logger - %message%newline");
            appender.ActivateOptions();
            // Log lines written before this call, such as the startup-parameter line above, are
            // not sent to this appender.
            log4net.Config.BasicConfigurator.Configure(appender);

            MainPage page = new MainPage();
            MainWindow = page;
            page.Show();
            page.StartAutoBackup();
            if ((int)XmlInstance.XmlConfig.GetDatumDecimal("System", "RunHelpShow", 0) == 1)
            {
                page.BaseCommandHelp("");
            }

            // 指定されたファイルを開く。自動バックアップを開いたとき(変更ありになる)は、それを残して開かない
            if (GetCmdLineParam("/F").Length > 0 && enableChangeFile == false)
            {
                page.FileOpen(GetCmdLineParam("/F"));
            }
        }

        /// <summary>
        /// Config の System セクションの色(COLORREF)をブラシのリソースにする
        /// </summary>
        private void SetColorResource(string key, int defaultColor)
        {
            // The saved value is read as a decimal, cast to int and converted from COLORREF; the
            // new brush replaces any resource already stored under that key.
            int color = (int)XmlInstance.XmlConfig.GetDatumDecimal("System", key, defaultColor);
            Resources[key] = new SolidColorBrush(new ColorConvert().Colorref2Color(color));
        }

        /// <summary>
        /// 終了処理。再起動のために閉じられたミューテックスはそのまま
        /// </summary>
        private void Application_Exit(object sender, ExitEventArgs e)
        {
            // Only the instance that obtained the mutex releases it; a second instance exits here
            // without touching it.
            if (ownsMutex)
            {
                try
                {
                    // ReleaseMutex on a closed mutex throws ObjectDisposedException, which is
                    // swallowed so that exit can continue.
                    mutex.ReleaseMutex();
                }
                catch (System.ObjectDisposedException)
                {
                }
            }
        }
    }
}
