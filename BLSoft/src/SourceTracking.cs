using System;
using MySql.Data.MySqlClient;

namespace BLSoft
{
    /// <summary>
    /// Finds the `data_source` row a reader feeds from, and adds it when it is missing.
    /// </summary>
    public class SourceTracking
    {
        public enum SourceType { Financial }

        private readonly MySqlDbHelper db;

        public SourceTracking(MySqlDbHelper db)
        {
            this.db = db;
        }

        /// <summary>
        /// Matches on name, provider, type and hub (a null hub matches only a null hub).
        /// </summary>
        public int GetSourceId(string name, string provider, SourceType type, string url, int? hubId)
        {
            using (MySqlConnection connection = db.OpenConnection())
            using (var cmd = new MySqlCommand(@"SELECT `ID` FROM `data_source`
WHERE `name` = @name AND `provider` = @provider AND `type` = @type AND `hubID` <=> @hubId LIMIT 1;", connection))
            {
                cmd.Parameters.AddWithValue("name", name);
                cmd.Parameters.AddWithValue("provider", provider);
                cmd.Parameters.AddWithValue("type", type.ToString());
                cmd.Parameters.AddWithValue("url", url);
                cmd.Parameters.AddWithValue("hubId", hubId);
                object id = cmd.ExecuteScalar();
                if (id != null)
                {
                    return Convert.ToInt32(id);
                }

                cmd.CommandText = @"INSERT INTO `data_source` (`name`, `provider`, `type`, `url`, `hubID`)
VALUES (@name, @provider, @type, @url, @hubId);";
                cmd.ExecuteNonQuery();
                return Convert.ToInt32(cmd.LastInsertedId);
            }
        }
    }
}
