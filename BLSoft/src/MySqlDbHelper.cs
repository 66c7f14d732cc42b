/*
 * Builds one MySQL connection string from separate settings and hands out connections opened with
 * it, so each helper given the same instance shares its connection settings and InstanceName.
 */
using MySql.Data.MySqlClient;

namespace BLSoft
{
    /// <summary>
    /// Holds what the helpers need to reach one instance's database. Blank sslMode and charSet
    /// give "None" and "utf8mb4".
    /// </summary>
    public class MySqlDbHelper
    {
        public MySqlDbHelper(string server, string port, string database, string userid, string password, string instanceName, string sslMode, string charSet)
        {
            InstanceName = instanceName;
            // Connect Timeout=30 makes Open give up after 30 seconds when the server does not
            // answer.
            ConnectionString = "data source=" + server + ";port=" + port + ";database=" + database
                + ";user id=" + userid + ";password=" + password
                + ";SslMode=" + (string.IsNullOrWhiteSpace(sslMode) ? "None" : sslMode)
                + ";CharSet=" + (string.IsNullOrWhiteSpace(charSet) ? "utf8mb4" : charSet)
                + ";Connect Timeout=30";
        }

        public string InstanceName { get; }
        public string ConnectionString { get; }

        /// <summary>
        /// The connection comes back already open and belongs to the caller, who must dispose it,
        /// as AgentStatus2 and SourceTracking do with using.
        /// </summary>
        public MySqlConnection OpenConnection()
        {
            var connection = new MySqlConnection(ConnectionString);
            connection.Open();
            return connection;
        }
    }
}
