/*
 * Static helpers for a Windows Forms program: formatting a byte count as kilobytes or megabytes,
 * starting a process with an optional hidden window and wait, and checking whether the OS supports
 * visual themes. A failed process launch is reported in a message box and is not rethrown.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;

namespace PRILARIX.Programs.Utils
{
    public static class Functions
    {
        public static string SizeToString(long size)
        {
            double f = size;

            // Sizes below 1,048,576 bytes are shown in KB, so 1536 gives "1.5 KB" and 3,145,728
            // gives "3 MB". Negative sizes also take this branch. The format shows at most one
            // decimal digit.
            if (size < 1024 * 1024)
            {
                f = f / 1024;
                return f.ToString("#,##0.# KB");
            }
            else
            {
                f = f / 1024 / 1024;
                return f.ToString("#,##0.# MB");
            }
        }

        public static void ExecuteFile(string fileName, string arguments, bool waitForExit, bool Hiden)
        {
            try
            {
                using (Process p = new Process())
                {
                    p.StartInfo = new ProcessStartInfo(fileName, arguments);
                    if (Hiden) p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    p.Start();
                    // WaitForExit blocks the caller until the child process ends. Without it, the
                    // using block disposes the Process object while the child keeps running.
                    if (waitForExit) p.WaitForExit();
                }
            }
            catch (Exception exc)
            {
                // Any launch error, such as a missing file, ends here, so the caller cannot tell
                // whether the start succeeded.
                MessageBox.Show("Chyba při spouštění: " + exc.Message);
            }
        }

        public static void ExecuteFile(string fileName)
        {
            ExecuteFile(fileName, "", false,false);
        }

        public static Boolean IsRunningXPOrLater()
        {
            // Returns whether visual themes are supported, and uses this as its test for XP or
            // later.
            return OSFeature.Feature.IsPresent(OSFeature.Themes);
        }
    }
}
