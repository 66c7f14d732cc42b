using System;
using MineRia;
using MySql.Data.MySqlClient;

namespace BLSoft
{
    /// <summary>
    /// Keeps one `agent_status` row per instance and agent type, so that others can watch the
    /// reader: whether it is ok and active, its message, the seconds until its next read and when
    /// it last reported.
    /// </summary>
    public class AgentStatus2
    {
        private readonly MySqlDbHelper db;
        private readonly Func<int> secondsLeft;
        private readonly string agentType;

        public AgentStatus2(MySqlDbHelper db, Func<int> secondsLeft, string agentType)
        {
            this.db = db;
            this.secondsLeft = secondsLeft;
            this.agentType = agentType;
        }

        /// <summary>
        /// A failed write is logged and returns false; it never stops the reader.
        /// </summary>
        public bool UpdateStatus(bool ok, string message, bool active)
        {
            const string sql = @"INSERT INTO `agent_status` (`instanceName`, `agentType`, `ok`, `active`, `message`, `secondsLeft`, `updated`)
VALUES (@instanceName, @agentType, @ok, @active, @message, @secondsLeft, NOW())
ON DUPLICATE KEY UPDATE `ok` = @ok, `active` = @active, `message` = @message, `secondsLeft` = @secondsLeft, `updated` = NOW();";
            try
            {
                using (MySqlConnection connection = db.OpenConnection())
                using (var cmd = new MySqlCommand(sql, connection))
                {
                    cmd.Parameters.AddWithValue("instanceName", db.InstanceName);
                    cmd.Parameters.AddWithValue("agentType", agentType);
                    cmd.Parameters.AddWithValue("ok", ok);
                    cmd.Parameters.AddWithValue("active", active);
                    cmd.Parameters.AddWithValue("message", message);
                    cmd.Parameters.AddWithValue("secondsLeft", secondsLeft());
                    cmd.ExecuteNonQuery();
                }
                return true;
            }
            catch (Exception ex)
            {
                ErrorLog.Log("Failed updating the agent status.", ex);
                return false;
            }
        }
    }
}
