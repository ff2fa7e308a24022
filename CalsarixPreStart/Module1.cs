/*
 * Turns any staged ".ex" copies of CalsarixStart and CalsarixUpdateProcess in the mzlabo\mizdor
 * folder of the system drive into their ".exe" names. It then starts calsarixstart.exe with no
 * window, passing on the last command-line argument. A named mutex is created up front and closed
 * in the finally block whether or not the launch succeeds.
 */
using Microsoft.VisualBasic;
using CalsarixPreStart.My;
using CalsarixPreStart.My.Resources;
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace CalsarixPreStart
{
    static class Module1
    {
        [STAThread]
        public static void Main()
        {
            string mName = "CalsarixPreStart";
            Mutex mutex = new Mutex(false, mName);
            bool flag = false;
            try
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                ProcessStartInfo processStartInfo = new ProcessStartInfo();
                // SystemDrive is a value such as "C:", so the paths built below become
                // "C:\mzlabo\mizdor\...".
                var arg = Environment.GetEnvironmentVariable("SystemDrive");
                if (File.Exists(arg + @"\mzlabo\mizdor\CalsarixStart.ex"))
                {
                    try
                    {
                        // The copy overwrites any existing .exe, and the .ex is deleted only after
                        // the copy succeeds. If either step throws an IO or access error, the
                        // error is swallowed and the launch still goes ahead.
                        File.Copy(arg + @"\mzlabo\mizdor\CalsarixStart.ex", arg + @"\mzlabo\mizdor\CalsarixStart.exe", true);
                        File.Delete(arg + @"\mzlabo\mizdor\CalsarixStart.ex");
                    }
                    catch (IOException)
                    {
                    }
                    catch (UnauthorizedAccessException)
                    {
                    }
                    Thread.Sleep(1000);
                }
                if (File.Exists(arg + @"\mzlabo\mizdor\CalsarixUpdateProcess.ex"))
                {
                    try
                    {
                        File.Copy(arg + @"\mzlabo\mizdor\CalsarixUpdateProcess.ex", arg + @"\mzlabo\mizdor\CalsarixUpdateProcess.exe", true);
                        File.Delete(arg + @"\mzlabo\mizdor\CalsarixUpdateProcess.ex");
                    }
                    catch (IOException)
                    {
                    }
                    catch (UnauthorizedAccessException)
                    {
                    }
                    Thread.Sleep(1000);
                }
                // This is a relative name, resolved against the working directory, not the
                // calrabex folder.
                processStartInfo.FileName = "calsarixstart.exe";
                var commandLine = Environment.GetCommandLineArgs();
                string args = null;
                // Only the last element survives. With no user arguments, element 0 is this
                // program's own path, which ends in ".exe" and is cleared below. For example,
                // "PreStart.exe /x" yields "/x".
                foreach (var temp in commandLine)
                {
                    args = temp;
                }
                if (Strings.Right(args, 4) == ".exe")
                    args = "";
                processStartInfo.Arguments = args;
                processStartInfo.CreateNoWindow = true;
                // CreateNoWindow only has an effect because shell execution is turned off.
                processStartInfo.UseShellExecute = false;
                processStartInfo.ErrorDialog = true;
                processStartInfo.Verb = "Open";
                processStartInfo.WindowStyle = ProcessWindowStyle.Normal;
                Process.Start(processStartInfo);
            }
            finally
            {
                // flag is never set to true in this method, so only Close runs.
                if (flag)
                    mutex.ReleaseMutex();
                mutex.Close();
            }
        }
    }
}
