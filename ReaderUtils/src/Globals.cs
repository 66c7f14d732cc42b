using System.Collections.Generic;

namespace ReaderUtils
{
    /// <summary>
    /// State shared by every reader window of the program.
    /// </summary>
    public static class Globals
    {
        public static string dataDir = "";
        public static bool exit;
        public static List<Instance> instances = new List<Instance>();
    }

    /// <summary>
    /// The settings of one reader instance, as a window hands them over and takes them back.
    /// </summary>
    public class Instance
    {
        public string name;
        public string MySQLServer;
        public string MySQLPort;
        public string MySQLUserid;
        public string MySQLPassword;
        public string DatabaseName;
        public int clockInterval;
        public bool enabled;
        public string flowURL;
        public string contentGroup;
        public string ApiKey;
    }

    public class StockTopic
    {
        public uint Id { get; set; }
        public string Name { get; set; }
        public bool IsEnabled { get; set; }
    }
}
