// Stand-in for Microsoft SQL Server, the company site's database (System.Data.SqlClient, appSettings "constring").
// A small TDS 7.4 server on 127.0.0.1 that runs each SQL batch and each parameterized command (sp_executesql)
// on a SQLite file through Microsoft.Data.Sqlite, and answers with result sets, row counts or errors.
// Start: dotnet bin/SqlServer.dll PORT DBFILE [SCRIPT]   (SCRIPT, the schema and seed, is applied when DBFILE does not exist)
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.Data.Sqlite;

static class Program
{
    static SqliteConnection db;
    static readonly object gate = new object();
    static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
    static readonly DateTime Epoch = new DateTime(1900, 1, 1);

    static int Main(string[] args)
    {
        if (args.Length < 2) { Console.Error.WriteLine("usage: SqlServer PORT DBFILE [SCRIPT]"); return 2; }
        int port = int.Parse(args[0]);
        string file = Path.GetFullPath(args[1]);
        bool fresh = !File.Exists(file);
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        db = new SqliteConnection("Data Source=" + file);
        db.Open();
        if (fresh && args.Length > 2)
        {
            try
            {
                using (var cmd = db.CreateCommand()) { cmd.CommandText = Translate(File.ReadAllText(args[2])); cmd.ExecuteNonQuery(); }
            }
            catch (Exception e)
            {
                db.Close(); SqliteConnection.ClearAllPools(); File.Delete(file);
                Console.Error.WriteLine("SqlServer: the script failed: " + e.Message);
                return 1;
            }
        }
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine($"SqlServer: 127.0.0.1,{port} on {file}");
        while (true)
        {
            var client = listener.AcceptTcpClient();
            // Each client is served concurrently, but Run locks the single SQLite connection, so
            // statements from different sessions run one at a time and share one transaction
            // state, unlike SQL Server's separate sessions.
            _ = Serve(client);
        }
    }

    // T-SQL that SQLite reads otherwise: Top N, identity keys, getdate()
    static string Translate(string sql)
    {
        // Only a TOP at the very start of the text is rewritten, so a TOP in a subquery or after a
        // leading comment reaches SQLite unchanged.
        var top = Regex.Match(sql, @"^\s*select\s+top\s*\(?\s*(\d+)\s*\)?\s+", RegexOptions.IgnoreCase);
        if (top.Success)
            sql = "select " + sql.Substring(top.Length).TrimEnd().TrimEnd(';') + " LIMIT " + top.Groups[1].Value;
        sql = Regex.Replace(sql, @"\bint\s+identity\s*\(\s*\d+\s*,\s*\d+\s*\)\s+primary\s+key", "integer primary key autoincrement", RegexOptions.IgnoreCase);
        return Regex.Replace(sql, @"\bgetdate\s*\(\s*\)", "(datetime('now','localtime'))", RegexOptions.IgnoreCase);
    }

    // one task per connection: the site leaves many connections open and idle
    static async Task Serve(TcpClient client)
    {
        try
        {
            using (client)
            {
                var stream = client.GetStream();
                byte packetId = 0;
                while (true)
                {
                    var (msg, type) = await ReadMessage(stream);
                    if (msg == null) return;
                    var w = new Tds();
                    if (type == 0x12) w.Bytes(0x00, 0x00, 0x0B, 0x00, 0x06, 0x01, 0x00, 0x11, 0x00, 0x01, 0xFF, 0x0F, 0x00, 0x07, 0xD0, 0x00, 0x00, 0x02);
                    else if (type == 0x10) Login(w);
                    else if (type == 0x01) Run(w, Encoding.Unicode.GetString(msg, BitConverter.ToInt32(msg, 0), msg.Length - BitConverter.ToInt32(msg, 0)), null);
                    else if (type == 0x03) Rpc(w, msg);
                    else if (type == 0x06) w.Done(0x20, 0, 0);
                    else Error(w, 4002, "unsupported request");
                    packetId = Send(stream, w.ToArray(), packetId);
                }
            }
        }
        catch (IOException) { }
        catch (SocketException) { }
        catch (ObjectDisposedException) { }
    }

    static async Task<(byte[], byte)> ReadMessage(Stream s)
    {
        var body = new MemoryStream();
        var head = new byte[8];
        while (true)
        {
            if (!await ReadFull(s, head, 8)) return (null, 0);
            int len = (head[2] << 8) | head[3];
            var part = new byte[len - 8];
            if (!await ReadFull(s, part, part.Length)) return (null, 0);
            body.Write(part, 0, part.Length);
            if ((head[1] & 0x01) != 0) return (body.ToArray(), head[0]);
        }
    }

    static async Task<bool> ReadFull(Stream s, byte[] buf, int count)
    {
        for (int got = 0; got < count;)
        {
            int n = await s.ReadAsync(buf, got, count - got);
            if (n <= 0) return false;
            got += n;
        }
        return true;
    }

    static byte Send(Stream s, byte[] payload, byte packetId)
    {
        const int size = 4096 - 8;
        int pos = 0;
        do
        {
            int n = Math.Min(size, payload.Length - pos);
            bool last = pos + n >= payload.Length;
            var packet = new byte[n + 8];
            packet[0] = 0x04; packet[1] = (byte)(last ? 1 : 0);
            packet[2] = (byte)((n + 8) >> 8); packet[3] = (byte)(n + 8);
            packet[6] = ++packetId;
            Array.Copy(payload, pos, packet, 8, n);
            s.Write(packet, 0, packet.Length);
            pos += n;
        } while (pos < payload.Length);
        return packetId;
    }

    /// <summary>
    /// Any login is accepted: the login message, user and password included, is never read, and the
    /// session always reports database master.
    /// </summary>
    static void Login(Tds w)
    {
        w.Byte(0xE3); w.U16(2 + 2 * 6 + 1 + 2 * 6); w.Byte(1); w.BVarChar("master"); w.BVarChar("master");
        w.Byte(0xE3); w.U16(8); w.Byte(7); w.Byte(5); w.Bytes(Collation); w.Byte(0);
        w.Byte(0xE3); w.U16(19); w.Byte(4); w.BVarChar("8000"); w.BVarChar("4096");
        w.Byte(0xAD); w.U16(1 + 4 + 1 + 40 + 4); w.Byte(1); w.Bytes(0x74, 0x00, 0x00, 0x04);
        w.BVarChar("Microsoft SQL Server"); w.Bytes(0x0F, 0x00, 0x07, 0xD0);
        w.Done(0, 0, 0);
    }

    // RPC: sp_executesql (procedure id 10) with the statement, the declarations and the named parameters
    static void Rpc(Tds w, byte[] m)
    {
        int p = BitConverter.ToInt32(m, 0);
        int nameLen = BitConverter.ToUInt16(m, p); p += 2;
        string proc = "";
        if (nameLen == 0xFFFF) { proc = BitConverter.ToUInt16(m, p) == 10 ? "sp_executesql" : "#" + BitConverter.ToUInt16(m, p); p += 2; }
        else { proc = Encoding.Unicode.GetString(m, p, nameLen * 2); p += nameLen * 2; }
        p += 2;
        var values = new List<KeyValuePair<string, object>>();
        try
        {
            while (p < m.Length && m[p] != 0x80 && m[p] != 0xFF)
            {
                int n = m[p++];
                string name = Encoding.Unicode.GetString(m, p, n * 2); p += n * 2 + 1;
                values.Add(new KeyValuePair<string, object>(name, ReadValue(m, ref p)));
            }
        }
        catch (NotSupportedException e) { Error(w, 8016, e.Message); return; }
        // Only sp_executesql is run, so any other procedure, whether given by name or by id, gets
        // the not-found error.
        if (!proc.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase) || values.Count < 1)
        {
            Error(w, 2812, "Could not find stored procedure '" + proc + "'."); return;
        }
        // values[0] is the statement and the second value, the declarations, is skipped, so
        // parameters bind by name only and their declared types are not applied.
        Run(w, Convert.ToString(values[0].Value), values.Skip(2).ToList());
    }

    static object ReadValue(byte[] m, ref int p)
    {
        byte t = m[p++];
        // Any other parameter type, such as decimal, money, uniqueidentifier or varbinary, is
        // refused with error 8016 instead of being accepted as SQL Server would.
        switch (t)
        {
            case 0x26: case 0x68: case 0x6D: case 0x6F:   // INTN, BITN, FLTN, DATETIMN
                {
                    p++;
                    int len = m[p++];
                    int at = p; p += len;
                    if (len == 0) return null;
                    if (t == 0x26) return len == 1 ? m[at] : len == 2 ? BitConverter.ToInt16(m, at) : len == 4 ? BitConverter.ToInt32(m, at) : BitConverter.ToInt64(m, at);
                    if (t == 0x68) return m[at] != 0 ? 1 : 0;
                    if (t == 0x6D) return len == 4 ? BitConverter.ToSingle(m, at) : BitConverter.ToDouble(m, at);
                    DateTime d = len == 4
                        ? Epoch.AddDays(BitConverter.ToUInt16(m, at)).AddMinutes(BitConverter.ToUInt16(m, at + 2))
                        : Epoch.AddDays(BitConverter.ToInt32(m, at)).AddMilliseconds(Math.Round(BitConverter.ToUInt32(m, at + 4) * 10 / 3.0));
                    // Date parameters reach SQLite as text in this format, so SQLite compares them
                    // with stored dates as strings.
                    return d.ToString(d.Millisecond == 0 ? "yyyy-MM-dd HH:mm:ss" : "yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
                }
            case 0xE7: case 0xEF: case 0xA7: case 0xAF:   // NVARCHAR, NCHAR, VARCHAR, CHAR
                {
                    int max = BitConverter.ToUInt16(m, p); p += 2 + 5;
                    byte[] data;
                    if (max == 0xFFFF)
                    {
                        ulong total = BitConverter.ToUInt64(m, p); p += 8;
                        if (total == ulong.MaxValue) return null;
                        var buf = new MemoryStream();
                        for (int n; (n = BitConverter.ToInt32(m, p)) != 0; p += n) { p += 4; buf.Write(m, p, n); }
                        p += 4;
                        data = buf.ToArray();
                    }
                    else
                    {
                        int len = BitConverter.ToUInt16(m, p); p += 2;
                        if (len == 0xFFFF) return null;
                        data = new byte[len]; Array.Copy(m, p, data, 0, len); p += len;
                    }
                    return t == 0xE7 || t == 0xEF ? Encoding.Unicode.GetString(data) : Encoding.Latin1.GetString(data);
                }
            default:
                throw new NotSupportedException($"parameter type 0x{t:X2} is not supported");
        }
    }

    static void Run(Tds w, string sql, List<KeyValuePair<string, object>> parameters)
    {
        sql = Translate(sql);
        lock (gate)
        {
            try
            {
                using (var cmd = db.CreateCommand())
                {
                    cmd.CommandText = sql;
                    foreach (var pair in parameters ?? new List<KeyValuePair<string, object>>())
                        cmd.Parameters.AddWithValue(pair.Key, pair.Value ?? DBNull.Value);
                    var results = new List<KeyValuePair<byte[], long>>();
                    int affected;
                    using (var r = cmd.ExecuteReader())
                    {
                        do
                            if (r.FieldCount > 0) results.Add(ResultSet(r));
                        while (r.NextResult());
                        affected = r.RecordsAffected;
                    }
                    for (int i = 0; i < results.Count; i++)
                    {
                        w.Bytes(results[i].Key);
                        w.Done((ushort)(0x10 | (i < results.Count - 1 ? 1 : 0)), 0xC1, results[i].Value);
                    }
                    if (results.Count == 0)
                    {
                        string verb = Regex.Match(sql, @"^\s*(\w+)").Groups[1].Value.ToLowerInvariant();
                        ushort cmdType = verb == "insert" ? (ushort)0xC3 : verb == "delete" ? (ushort)0xC4 : verb == "update" ? (ushort)0xC5 : (ushort)0;
                        if (cmdType == 0) w.Done(0, 0xC1, 0); else w.Done(0x10, cmdType, Math.Max(affected, 0));
                    }
                }
            }
            catch (Exception e)
            {
                // Error numbers are 50000 plus the SQLite error code, or 50000 alone, and never
                // SQL Server's own numbers, so code that checks for a given SQL Server error
                // number will not see it.
                Error(w, 50000 + ((e as SqliteException)?.SqliteErrorCode ?? 0), e.Message);
            }
        }
    }

    enum Kind { Int, BigInt, Float, Date, Text, MaxText }

    // one result set: COLMETADATA and ROWs, with each column's type chosen from its declared type and its values
    static KeyValuePair<byte[], long> ResultSet(SqliteDataReader r)
    {
        int n = r.FieldCount;
        var decl = new string[n];
        for (int i = 0; i < n; i++)
        {
            try { decl[i] = (r.GetDataTypeName(i) ?? "").ToLowerInvariant(); } catch (InvalidOperationException) { decl[i] = ""; }
        }
        var rows = new List<object[]>();
        while (r.Read())
        {
            var v = new object[n];
            r.GetValues(v);
            rows.Add(v);
        }
        var kinds = new Kind[n];
        for (int i = 0; i < n; i++)
        {
            var vals = rows.Select(v => v[i]).Where(v => !(v is DBNull)).ToList();
            bool dateDecl = decl[i].Contains("date") || decl[i].Contains("time");
            // Column types come from the rows returned rather than the schema, so the same query
            // can report int for one result and bigint or text for another.
            if (dateDecl && vals.All(v => ToDate(v) != null)) kinds[i] = Kind.Date;
            else if (vals.Count > 0 ? vals.All(v => v is long) : decl[i].Contains("int"))
                kinds[i] = vals.All(v => (long)v >= int.MinValue && (long)v <= int.MaxValue) ? Kind.Int : Kind.BigInt;
            else if (vals.Count > 0 ? vals.All(v => v is long || v is double) : decl[i].Contains("real") || decl[i].Contains("float"))
                kinds[i] = Kind.Float;
            else kinds[i] = vals.Any(v => Text(v).Length > 4000) ? Kind.MaxText : Kind.Text;
        }
        var w = new Tds();
        w.Byte(0x81); w.U16(n);
        for (int i = 0; i < n; i++)
        {
            w.U32(0); w.U16(0x0009);
            switch (kinds[i])
            {
                case Kind.Int: w.Bytes(0x26, 4); break;
                case Kind.BigInt: w.Bytes(0x26, 8); break;
                case Kind.Float: w.Bytes(0x6D, 8); break;
                case Kind.Date: w.Bytes(0x6F, 8); break;
                case Kind.Text: w.Byte(0xE7); w.U16(8000); w.Bytes(Collation); break;
                case Kind.MaxText: w.Byte(0xE7); w.U16(0xFFFF); w.Bytes(Collation); break;
            }
            w.BVarChar(r.GetName(i));
        }
        foreach (var row in rows)
        {
            w.Byte(0xD1);
            for (int i = 0; i < n; i++)
            {
                object v = row[i];
                bool nul = v is DBNull;
                switch (kinds[i])
                {
                    case Kind.Int: if (nul) w.Byte(0); else { w.Byte(4); w.Bytes(BitConverter.GetBytes((int)(long)v)); } break;
                    case Kind.BigInt: if (nul) w.Byte(0); else { w.Byte(8); w.Bytes(BitConverter.GetBytes((long)v)); } break;
                    case Kind.Float: if (nul) w.Byte(0); else { w.Byte(8); w.Bytes(BitConverter.GetBytes(Convert.ToDouble(v))); } break;
                    case Kind.Date:
                        if (nul) w.Byte(0);
                        else
                        {
                            DateTime d = ToDate(v).Value;
                            w.Byte(8); w.Bytes(BitConverter.GetBytes((d.Date - Epoch).Days));
                            w.U32((uint)Math.Min(Math.Round(d.TimeOfDay.TotalMilliseconds * 0.3), 300 * 86400 - 1));
                        }
                        break;
                    case Kind.Text:
                        if (nul) w.U16(0xFFFF);
                        else { var b = Encoding.Unicode.GetBytes(Text(v)); w.U16(b.Length); w.Bytes(b); }
                        break;
                    case Kind.MaxText:
                        if (nul) w.Bytes(BitConverter.GetBytes(ulong.MaxValue));
                        else
                        {
                            var b = Encoding.Unicode.GetBytes(Text(v));
                            w.Bytes(BitConverter.GetBytes((ulong)b.Length));
                            if (b.Length > 0) { w.U32((uint)b.Length); w.Bytes(b); }
                            w.U32(0);
                        }
                        break;
                }
            }
        }
        return new KeyValuePair<byte[], long>(w.ToArray(), rows.Count);
    }

    /// <summary>
    /// Blob values are sent as base64 text, not as binary columns.
    /// </summary>
    static string Text(object v) => v is byte[] b ? Convert.ToBase64String(b) : Convert.ToString(v, CultureInfo.InvariantCulture);

    static DateTime? ToDate(object v)
    {
        if (!(v is string s)) return null;
        if (DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out var d)) return d;
        if (DateTime.TryParse(s, CultureInfo.CurrentCulture, DateTimeStyles.None, out d)) return d;
        return null;
    }

    // an ERROR token and the DONE (error) that ends the request
    static void Error(Tds w, int number, string message)
    {
        var t = new Tds();
        t.Bytes(BitConverter.GetBytes(number)); t.Byte(1); t.Byte(16);
        t.U16(message.Length); t.Bytes(Encoding.Unicode.GetBytes(message));
        t.BVarChar("SqlServer"); t.BVarChar(""); t.U32(1);
        var body = t.ToArray();
        w.Byte(0xAA); w.U16(body.Length); w.Bytes(body);
        w.Done(0x02, 0, 0);
    }

    class Tds
    {
        readonly MemoryStream s = new MemoryStream();
        public void Byte(byte b) => s.WriteByte(b);
        public void Bytes(params byte[] b) => s.Write(b, 0, b.Length);
        public void U16(int v) { s.WriteByte((byte)v); s.WriteByte((byte)(v >> 8)); }
        public void U32(uint v) => Bytes(BitConverter.GetBytes(v));
        public void BVarChar(string v) { Byte((byte)v.Length); Bytes(Encoding.Unicode.GetBytes(v)); }
        public void Done(ushort status, ushort cmd, long rows) { Byte(0xFD); U16(status); U16(cmd); Bytes(BitConverter.GetBytes(rows)); }
        public byte[] ToArray() => s.ToArray();
    }
}
