using System.Diagnostics;
using System.IO;
using System.Linq;

namespace DalleFen
{
    public static class Utilities
    {
        /// <summary>
        /// Replaces each character that a file name may not hold, e.g. "a/b:c" with "_" gives "a_b_c".
        /// </summary>
        public static string ReplaceInvalidFileNameChars(string fileName, string replacement)
        {
            if (fileName == null) { return null; }
            return string.Concat(fileName.Select(c => Path.GetInvalidFileNameChars().Contains(c) ? replacement : c.ToString()));
        }

        /// <summary>
        /// Opens a file, program or address through the shell, optionally waiting for it to end.
        /// </summary>
        public static void StartProcess(string fileName, bool waitForExit)
        {
            using (Process process = Process.Start(new ProcessStartInfo(fileName) { UseShellExecute = true }))
            {
                if (waitForExit) { process?.WaitForExit(); }
            }
        }
    }
}
