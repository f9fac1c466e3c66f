using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.SQLite;
using System.IO;

namespace Website.Models
{
    // The SQLite databases of the EF6 contexts: a database without tables first gets the tables and rows of the
    // app's script under App_Data (once per connection string and process).
    internal static class ScriptedSQLite
    {
        static readonly HashSet<string> ready = new HashSet<string>();

        internal static SQLiteConnection Open(string connectionName, string script)
        {
            var connection = new SQLiteConnection(ConfigurationManager.ConnectionStrings[connectionName].ConnectionString);
            lock (ready)
            {
                if (ready.Contains(connectionName))
                    return connection;
                connection.Open();
                using (var command = new SQLiteCommand("SELECT count(*) FROM sqlite_master", connection))
                    if (Convert.ToInt64(command.ExecuteScalar()) == 0)
                    {
                        command.CommandText = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App_Data", script));
                        command.ExecuteNonQuery();
                    }
                connection.Close();
                ready.Add(connectionName);
            }
            return connection;
        }
    }
}
