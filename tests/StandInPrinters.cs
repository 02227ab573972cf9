/*
 * Lets tests find two print queues, whose jobs are written to files under /var/tmp/vellelor, and
 * lets them reset and read those files. Clear and Output both poll lpstat until the queue lists no
 * jobs. A test should call Clear before printing and Output after it, so that the file read back
 * holds just the jobs sent in between.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Vellelor.Logic;

namespace Vellelor.Tests
{
    /// <summary>
    /// The CUPS queues that stubs/printers.sh adds; each job lands in the queue's file.
    /// </summary>
    internal static class StandInPrinters
    {
        public const string Pcl = "VellelorPCL";
        public const string PostScript = "VellelorPS";

        public static Printer Get(string name)
        {
            // Single throws if no enumerated printer has this name, or if more than one does.
            return new PrinterEnumerator().Enumerate().Single(p => p.Name == name);
        }

        public static void Clear(string name)
        {
            WaitIdle(name);
            // The file is emptied rather than deleted. Waiting for the queue first keeps a job
            // that is still being written from landing after the truncation.
            File.WriteAllBytes(FileOf(name), new byte[0]);
        }

        /// <summary>
        /// What the printer received once its queue has no job left.
        /// </summary>
        public static byte[] Output(string name)
        {
            // Polls up to 300 times at 100 ms, about 30 seconds, for the first bytes. If none
            // arrive, it still waits for the queue to go idle and returns the empty file instead
            // of throwing.
            for (int i = 0; i < 300 && new FileInfo(FileOf(name)).Length == 0; i++)
                Thread.Sleep(100);
            WaitIdle(name);
            return File.ReadAllBytes(FileOf(name));
        }

        public static int IndexOf(byte[] data, params byte[] pattern)
        {
            // Returns the first offset where every pattern byte matches: pattern {7, 8} in data
            // {5, 7, 8} gives 1. An empty pattern gives 0, and no match gives -1.
            for (int i = 0; i + pattern.Length <= data.Length; i++)
                if (pattern.Where((b, j) => data[i + j] == b).Count() == pattern.Length)
                    return i;
            return -1;
        }

        private static string FileOf(string name)
        {
            return "/var/tmp/vellelor/" + name + ".prn";
        }

        private static void WaitIdle(string name)
        {
            for (int i = 0; i < 300; i++)
            {
                // lpstat -o lists the queue's pending jobs, so blank output means the queue is
                // idle.
                var info = new ProcessStartInfo("lpstat", "-o " + name) { UseShellExecute = false, RedirectStandardOutput = true };
                using (Process p = Process.Start(info))
                {
                    string jobs = p.StandardOutput.ReadToEnd();
                    // Reading the output to the end before WaitForExit keeps a full pipe buffer
                    // from stalling the child process.
                    p.WaitForExit();
                    if (jobs.Trim().Length == 0) return;
                }
                Thread.Sleep(100);
            }
            // Reached after 300 checks, roughly 30 seconds plus the time lpstat takes.
            throw new TimeoutException(name + " still has jobs");
        }
    }
}
