// Stand-in for System.Data.SQLite.EF6's provider services, made to fit System.Data.SQLite 2.0.4: the package's own
// provider calls SQLiteConnection.ParseConnectionString(string,bool,bool), which 2.0.4 lacks, when it builds its
// manifest, and its INSERT/UPDATE SQL calls last_rows_affected(), which only the old native library defined.
// This provider builds the package's manifest from the connection string's options, hands SQL generation to the
// package, and gives every opened connection a last_rows_affected() function (the connection's Changes).
using System;
using System.Data.Common;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.SQLite;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml;

namespace SQLiteEF6
{
    public sealed class SQLiteProviderServices : DbProviderServices
    {
        public static readonly SQLiteProviderServices Instance = new SQLiteProviderServices();

        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
        static readonly Assembly Package = typeof(System.Data.SQLite.EF6.SQLiteProviderFactory).Assembly;
        static readonly Type ManifestType = Package.GetType("System.Data.SQLite.EF6.SQLiteProviderManifest", true);
        readonly DbProviderServices inner = (DbProviderServices)System.Data.SQLite.EF6.SQLiteProviderFactory.Instance.GetService(typeof(DbProviderServices));

        static SQLiteProviderServices()
        {
            SQLiteConnection.Changed += (sender, e) =>
            {
                var connection = sender as SQLiteConnection;
                if (connection != null && (e.EventType == SQLiteConnectionEventType.Opened || e.EventType == SQLiteConnectionEventType.OpenedFromPool))
                    connection.BindFunction(new SQLiteFunctionAttribute("last_rows_affected", 0, FunctionType.Scalar), new LastRowsAffected(connection));
            };
        }

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            return inner.CreateCommandDefinition(providerManifest, commandTree);
        }

        /// <summary>The token is the connection string: the manifest takes its date/time and GUID options from it.</summary>
        protected override string GetDbProviderManifestToken(DbConnection connection)
        {
            return connection.ConnectionString ?? "";
        }

        /// <summary>The package's manifest (its SQL generator needs that type), built without its token parser.</summary>
        protected override DbProviderManifest GetDbProviderManifest(string manifestToken)
        {
            var options = new SQLiteConnectionStringBuilder(manifestToken ?? "");
            var manifest = FormatterServices.GetUninitializedObject(ManifestType);
            var xml = (XmlReader)ManifestType.GetMethod("GetProviderManifest", Any).Invoke(null, null);
            typeof(DbXmlEnabledProviderManifest).GetConstructor(Any, null, new[] { typeof(XmlReader) }, null).Invoke(manifest, new object[] { xml });
            ManifestType.GetField("_dateTimeFormat", Any).SetValue(manifest, options.ContainsKey("DateTimeFormat") ? options.DateTimeFormat : SQLiteDateFormats.ISO8601);
            ManifestType.GetField("_dateTimeKind", Any).SetValue(manifest, options.ContainsKey("DateTimeKind") ? options.DateTimeKind : DateTimeKind.Unspecified);
            ManifestType.GetField("_dateTimeFormatString", Any).SetValue(manifest, options.ContainsKey("DateTimeFormatString") ? options.DateTimeFormatString : null);
            ManifestType.GetField("_binaryGuid", Any).SetValue(manifest, !options.ContainsKey("BinaryGUID") || options.BinaryGUID);
            return (DbProviderManifest)manifest;
        }

        /// <summary>last_rows_affected(): the rows changed by the connection's last INSERT, UPDATE or DELETE.</summary>
        sealed class LastRowsAffected : SQLiteFunction
        {
            readonly SQLiteConnection connection;
            public LastRowsAffected(SQLiteConnection connection) { this.connection = connection; }

            public override object Invoke(object[] args)
            {
                return connection.Changes;
            }
        }
    }
}
