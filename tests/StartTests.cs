/*
 * Runs the built programs as separate Mono processes and checks them from outside. With
 * SystemDrive pointed at a temporary folder, the pre-start must swap in the staged launcher and
 * start it on the plan file. The launcher must open its trial-ended window. Sharing the X display
 * collection keeps these tests from running in parallel with one another.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Xunit;

namespace Calsarix.Tests
{
    // The start chain 001 -> 010, each program run by Mono as its own process from the shared
    // output folder, on the test run's X display.
    [Collection("X display")]
    public class StartTests
    {
        static readonly string Bin = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "bin"));

        static Process Mono(string exe, string argument, string systemDrive)
        {
            var info = new ProcessStartInfo("mono", exe + " " + argument) { WorkingDirectory = Bin, UseShellExecute = false };
            // MONO_IOMAP=all makes Mono match file paths without regard to case, so
            // calsarixstart.exe is found whatever the case of its file.
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            // Null keeps the inherited SystemDrive; otherwise the program takes the given folder
            // as its system drive.
            if (systemDrive != null)
                info.EnvironmentVariables["SystemDrive"] = systemDrive;
            return Process.Start(info);
        }

        [Fact]
        public void PreStartAppliesTheStagedLauncherThenStartsItWithTheOpenedFile()
        {
            string drive = Path.Combine(Path.GetTempPath(), "drive" + Guid.NewGuid().ToString("N"));
            string folder = Path.Combine(drive, "mzlabo", "mizdor");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "CalsarixStart.ex"), "staged");
            File.WriteAllText(Path.Combine(folder, "CalsarixStart.exe"), "old");
            string plan = Path.Combine(drive, "plan.mzr");
            try
            {
                using (var preStart = Mono("CalsarixPreStart.exe", plan, drive))
                {
                    Assert.True(preStart.WaitForExit(30000));
                    Assert.Equal(0, preStart.ExitCode);
                }
                Assert.Equal("staged", File.ReadAllText(Path.Combine(folder, "CalsarixStart.exe")));
                Assert.False(File.Exists(Path.Combine(folder, "CalsarixStart.ex")));

                // The launcher outlives the pre-start: find it by its command line, then end it.
                int launcher = 0;
                // Makes up to 100 scans, 100 ms apart. All-digit /proc entries are process ids,
                // and cmdline ends each argument with NUL, so the suffix picks out the launcher
                // started on this plan file.
                for (int i = 0; i < 100 && launcher == 0; i++, Thread.Sleep(100))
                    foreach (string process in Directory.GetDirectories("/proc").Where(d => Path.GetFileName(d).All(char.IsDigit)))
                    {
                        string line;
                        // A process that ends between the listing and the read makes the read
                        // fail, and it is skipped.
                        try { line = File.ReadAllText(process + "/cmdline"); } catch (IOException) { continue; }
                        if (line.EndsWith("\0calsarixstart.exe\0" + plan + "\0", StringComparison.Ordinal))
                            launcher = int.Parse(Path.GetFileName(process));
                    }
                Assert.NotEqual(0, launcher);
                using (var process = Process.GetProcessById(launcher))
                    process.Kill();
                // Only its parent can wait for it: its window is gone once its command line is.
                for (int i = 0; i < 100 && File.Exists("/proc/" + launcher + "/cmdline") && File.ReadAllText("/proc/" + launcher + "/cmdline") != ""; i++)
                    Thread.Sleep(50);
            }
            finally
            {
                Directory.Delete(drive, true);
            }
        }

        [Fact]
        public void TodayTheLauncherShowsTheTrialEndedWindow()
        {
            using (var launcher = Mono("calsarixstart.exe", "plan.mzr", null))
            {
                try
                {
                    var info = new ProcessStartInfo("xwininfo", "-root -tree") { UseShellExecute = false, RedirectStandardOutput = true, StandardOutputEncoding = Encoding.UTF8 };
                    // A UTF-8 locale with UTF-8 decoding lets the Japanese title arrive as text
                    // the Contains check can match.
                    info.EnvironmentVariables["LC_ALL"] = "C.UTF-8";
                    string windows = "";
                    // xwininfo prints each window name in double quotes; the list is polled up to
                    // 100 times, 200 ms apart.
                    for (int i = 0; i < 100 && !windows.Contains("\"Calsarix体験期間終了\""); i++, Thread.Sleep(200))
                        using (var list = Process.Start(info))
                            windows = list.StandardOutput.ReadToEnd();
                    Assert.Contains("\"Calsarix体験期間終了\"", windows);
                    Assert.False(launcher.HasExited);
                }
                finally
                {
                    // Killing and awaiting the launcher here leaves none behind for the next test.
                    launcher.Kill();
                    launcher.WaitForExit();
                }
            }
        }
    }
}
