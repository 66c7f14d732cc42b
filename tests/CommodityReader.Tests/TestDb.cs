/*
 * Lets tests empty and query the test database and build reader settings that point at it. The
 * assembly attribute stops tests in this assembly from running in parallel, so the shared
 * database, the static globals and the single UI thread are used by one test at a time.
 */
using System;
using MySql.Data.MySqlClient;
using ReaderUtils;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CommodityReader.Tests
{
    /// <summary>
    /// The MariaDB test database that .ci/run sets up with the shipped schema.
    /// </summary>
    internal static class TestDb
    {
        public const string Server = "localhost", Port = "3306", Name = "superticker_test", User = "Updater", Password = "YOUR_DB_PASSWORD";

        public static void Clear()
        {
            // All six deletes go to the server as one batch through Execute, and the scalar it
            // returns is ignored.
            Execute("DELETE FROM `stock_tag`; DELETE FROM `stock`; DELETE FROM `stock_topic`; DELETE FROM `data_source`; DELETE FROM `agent_status`; DELETE FROM `sr_users_hub`;");
        }

        /// <summary>The settings of a reader instance on the test database.</summary>
        public static Instance Reader(string name = "Test Reader", int interval = 120, string apiKey = StandIn.Key, string port = Port, bool enabled = false, string flowURL = "") => new Instance
        {
            name = name, MySQLServer = Server, MySQLPort = port, MySQLUserid = User, MySQLPassword = Password,
            DatabaseName = Name, clockInterval = interval, enabled = enabled, flowURL = flowURL, contentGroup = "Global", ApiKey = apiKey
        };

        /// <summary>
        /// Convert.ToString turns the first column of the first row into text; a null or DBNull
        /// result becomes an empty string.
        /// </summary>
        public static string Scalar(string sql) => Convert.ToString(Execute(sql));

        public static object Execute(string sql)
        {
            // Each call opens and disposes its own connection, so none stays open between tests.
            using (var connection = new MySqlConnection($"server={Server};port={Port};database={Name};user id={User};password={Password};SslMode=None"))
            using (var cmd = new MySqlCommand(sql, connection))
            {
                connection.Open();
                return cmd.ExecuteScalar();
            }
        }
    }
}
