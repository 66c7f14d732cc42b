using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;

namespace MineRia
{
    public enum ErrorLogType { Debug, Display, Warning, Error, Fatal, PERF }

    /// <summary>
    /// Appends timestamped lines, each with its type, to a log file. The types written come from
    /// the appSettings key "ErrorLogTypes" (a comma list, e.g. "Display,Warning,Error,Fatal,PERF")
    /// and the file from "ErrorLogFile"; both can be changed at run time.
    /// </summary>
    public static class ErrorLog
    {
        private static readonly object fileLock = new object();

        public static string LogFile = ConfigurationManager.AppSettings["ErrorLogFile"]
            ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ErrorLog.log");

        public static HashSet<ErrorLogType> EnabledTypes = new HashSet<ErrorLogType>(
            (ConfigurationManager.AppSettings["ErrorLogTypes"] ?? "Display,Warning,Error,Fatal")
            .Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
            .Select(t => (ErrorLogType)Enum.Parse(typeof(ErrorLogType), t.Trim(), true)));

        public static bool IsEnabled(ErrorLogType type)
        {
            return EnabledTypes.Contains(type);
        }

        public static void Log(string message)
        {
            Log(ErrorLogType.Display, message);
        }

        public static void Log(string message, Exception ex)
        {
            Log(ErrorLogType.Error, message + " " + ex);
        }

        public static void LogDebug(string message)
        {
            Log(ErrorLogType.Debug, message);
        }

        public static void Log(ErrorLogType type, string message)
        {
            if (!IsEnabled(type))
            {
                return;
            }

            string line = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} {type}: {message}{Environment.NewLine}";
            try
            {
                lock (fileLock)
                {
                    File.AppendAllText(LogFile, line);
                }
            }
            catch (IOException)
            {
                // Logging must never stop the caller.
            }
        }
    }
}
