using System;
using MySql.Data.MySqlClient;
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
            Execute("DELETE FROM `stock_tag`; DELETE FROM `stock`; DELETE FROM `stock_topic`; DELETE FROM `data_source`; DELETE FROM `agent_status`; DELETE FROM `sr_users_hub`;");
        }

        public static object Execute(string sql)
        {
            using (var connection = new MySqlConnection($"server={Server};port={Port};database={Name};user id={User};password={Password};SslMode=None"))
            using (var cmd = new MySqlCommand(sql, connection))
            {
                connection.Open();
                return cmd.ExecuteScalar();
            }
        }
    }
}
