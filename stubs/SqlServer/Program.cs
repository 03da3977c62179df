// Stand-in for SQL Server: a small local server on this machine's loopback (127.0.0.1 and ::1, port 1433)
// that the real System.Data.SqlClient talks to. It speaks only the part of TDS that this client uses
// (pre-login without encryption, login, SQL batches, RPC calls of stored procedures, result sets, errors)
// and hands the SQL on to an in-memory SQLite database made from db/QLCUAHANGLINHKIEN.sql on start.
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace SqlServerStub
{
    public static class Server
    {
        const RegexOptions Opt = RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.Multiline;
        static SqliteConnection db;
        static readonly Dictionary<string, string> procs = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        static readonly object gate = new object();

        public static void Main(string[] args)
        {
            Start(args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "QLCUAHANGLINHKIEN.sql"));
            Console.WriteLine("SQL Server stand-in listening on 127.0.0.1 and ::1, port 1433");
            Thread.Sleep(Timeout.Infinite);
        }

        // Tạo CSDL từ script rồi mở cổng 1433 trên loopback
        public static void Start(string script)
        {
            // Data lives only in memory, so each start rebuilds it from the script and changes are
            // lost on exit, unlike SQL Server, which keeps its data on disk.
            db = new SqliteConnection("Data Source=:memory:");
            db.Open();
            Run("PRAGMA foreign_keys = ON", null, out _);
            foreach (string batch in Regex.Split(File.ReadAllText(script), @"^\s*GO\s*$", Opt))
                if (batch.Trim() != "")
                    Run(batch, null, out _);
            foreach (IPAddress ip in new[] { IPAddress.Loopback, IPAddress.IPv6Loopback })
            {
                var listener = new TcpListener(ip, 1433);
                listener.Start();
                new Thread(() =>
                {
                    while (true)
                    {
                        TcpClient client = listener.AcceptTcpClient();
                        new Thread(() => Serve(client)) { IsBackground = true }.Start();
                    }
                }) { IsBackground = true }.Start();
            }
        }

        // Chạy một lô T-SQL (hoặc thân thủ tục với tham số) trên SQLite; trả về các bảng kết quả
        public static List<(string[] names, char[] kinds, List<object[]> rows)> Run(string sql, Dictionary<string, object> args, out int affected)
        {
            var sets = new List<(string[], char[], List<object[]>)>();
            affected = 0;
            // CREATE PROCEDURE only stores the text after the first word AS and drops the
            // parameter list. A repeated name silently replaces the body, where SQL Server
            // compiles the procedure and raises an error if it already exists.
            Match m = Regex.Match(sql, @"^\s*create\s+proc(?:edure)?\s+(\w+).*?\bas\b(.*)$", Opt);
            if (m.Success)
            {
                lock (gate) procs[m.Groups[1].Value] = m.Groups[2].Value;
                return sets;
            }
            // CREATE DATABASE and USE are ignored, so there is one database whatever name is
            // given.
            if (Regex.IsMatch(sql, @"^\s*(create\s+database|use)\s", Opt))
                return sets;
            sql = Regex.Replace(sql, @"\bN'", "'");
            sql = Regex.Replace(sql, @"^(\s*select\s+)top\s+(\d+)\s+(.*?)[\s;]*$", "$1$3 limit $2", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            // One lock runs every query from every connection on a single SQLite connection, one
            // at a time.
            lock (gate)
            {
                using var cmd = new SqliteCommand(sql, db);
                foreach (var a in args ?? new Dictionary<string, object>())
                    cmd.Parameters.AddWithValue(a.Key, a.Value ?? DBNull.Value);
                using SqliteDataReader r = cmd.ExecuteReader();
                do
                {
                    if (r.FieldCount == 0)
                        continue;
                    var names = new string[r.FieldCount];
                    var kinds = new char[r.FieldCount];
                    for (int i = 0; i < r.FieldCount; i++)
                    {
                        names[i] = r.GetName(i);
                        string type = r.GetDataTypeName(i).ToUpperInvariant();
                        kinds[i] = type.Contains("INT") ? 'i' : Regex.IsMatch(type, "REAL|FLOA|DOUB|MONEY|NUM|DEC") ? 'f' : 's';
                    }
                    var rows = new List<object[]>();
                    while (r.Read())
                    {
                        var row = new object[r.FieldCount];
                        r.GetValues(row);
                        rows.Add(row);
                    }
                    sets.Add((names, kinds, rows));
                } while (r.NextResult());
                affected = Math.Max(r.RecordsAffected, 0);
            }
            return sets;
        }

        static void Serve(TcpClient client)
        {
            using (client)
            using (NetworkStream s = client.GetStream())
            {
                try
                {
                    while (true)
                    {
                        (byte type, byte[] data) = Receive(s);
                        var w = new BinaryWriter(new MemoryStream(), Encoding.Unicode);
                        if (type == 0x12)
                            PreLogin(w);
                        else if (type == 0x10)
                            Login(w);
                        else if (type == 0x01 || type == 0x03)
                        {
                            bool rpc = type == 0x03;
                            try
                            {
                                int pos = BitConverter.ToInt32(data, 0); // bỏ qua ALL_HEADERS
                                int affected;
                                var sets = rpc ? Call(data, pos, out affected)
                                               : Run(Encoding.Unicode.GetString(data, pos, data.Length - pos), null, out affected);
                                Results(w, sets, affected, rpc);
                            }
                            catch (Exception e)
                            {
                                w.BaseStream.SetLength(0);
                                Error(w, e.Message);
                                // Every failure becomes error 50000, severity 16, with the
                                // exception text, while SQL Server sends its own numbers, such as
                                // 208 for an unknown table.
                                Done(w, rpc ? (byte)0xFE : (byte)0xFD, 0x02, 0);
                            }
                        }
                        else if (type == 0x06)
                            Done(w, 0xFD, 0x20, 0); // attention
                        Send(s, ((MemoryStream)w.BaseStream).ToArray());
                    }
                }
                catch (EndOfStreamException) { }
                catch (IOException) { }
            }
        }

        // Gói tin TDS: 8 byte đầu, thông điệp kết thúc khi bit EOM được bật
        static (byte, byte[]) Receive(Stream s)
        {
            var data = new MemoryStream();
            byte[] head = new byte[8];
            do
            {
                s.ReadExactly(head);
                byte[] body = new byte[(head[2] << 8 | head[3]) - 8];
                s.ReadExactly(body);
                data.Write(body);
            } while ((head[1] & 1) == 0);
            return (head[0], data.ToArray());
        }

        static void Send(Stream s, byte[] data)
        {
            const int max = 4096 - 8;
            byte id = 1;
            for (int pos = 0; pos == 0 || pos < data.Length; pos += max, id++)
            {
                int len = Math.Min(max, data.Length - pos);
                byte[] packet = new byte[len + 8];
                packet[0] = 0x04;
                packet[1] = (byte)(pos + len >= data.Length ? 1 : 0);
                packet[2] = (byte)((len + 8) >> 8);
                packet[3] = (byte)(len + 8);
                packet[6] = id;
                Array.Copy(data, pos, packet, 8, len);
                s.Write(packet);
            }
        }

        static void PreLogin(BinaryWriter w)
        {
            // VERSION (offset 11, 6 byte), ENCRYPTION (offset 17, 1 byte: không hỗ trợ), kết thúc 0xFF
            w.Write(new byte[] { 0x00, 0, 11, 0, 6, 0x01, 0, 17, 0, 1, 0xFF, 16, 0, 0, 0, 0, 0, 0x02 });
        }

        static void Login(BinaryWriter w)
        {
            EnvChange(w, 1, BVarChar("QLCUAHANGLINHKIEN"), BVarChar("master"));
            EnvChange(w, 7, new byte[] { 5, 0x09, 0x04, 0xD0, 0x00, 0x34 }, new byte[] { 0 }); // Latin1_General_CI_AS
            byte[] name = BVarChar("SqlServerStub");
            w.Write((byte)0xAD);
            w.Write((short)(1 + 4 + name.Length + 4));
            w.Write((byte)1);
            w.Write(new byte[] { 0x74, 0, 0, 0x04 }); // TDS 7.4
            w.Write(name);
            w.Write(new byte[] { 16, 0, 0, 0 });
            Done(w, 0xFD, 0, 0);
        }

        static void EnvChange(BinaryWriter w, byte type, byte[] now, byte[] old)
        {
            w.Write((byte)0xE3);
            w.Write((short)(1 + now.Length + old.Length));
            w.Write(type);
            w.Write(now);
            w.Write(old);
        }

        // RPC: tên thủ tục, cờ, rồi các tham số (nvarchar, int, float/real)
        static List<(string[], char[], List<object[]>)> Call(byte[] data, int pos, out int affected)
        {
            var r = new BinaryReader(new MemoryStream(data, pos, data.Length - pos), Encoding.Unicode);
            int len = r.ReadUInt16();
            if (len == 0xFFFF)
                throw new NotSupportedException("Procedure IDs are not supported");
            string proc = new string(r.ReadChars(len));
            r.ReadUInt16();
            var args = new Dictionary<string, object>();
            while (r.BaseStream.Position < r.BaseStream.Length)
            {
                string name = new string(r.ReadChars(r.ReadByte()));
                r.ReadByte();
                byte type = r.ReadByte();
                object value;
                // Only these parameter types are read. Any other type, or a procedure given by ID,
                // raises NotSupportedException, while SQL Server accepts them all.
                if (type == 0xE7 || type == 0xEF)
                {
                    r.ReadUInt16();
                    r.ReadBytes(5);
                    int size = r.ReadUInt16();
                    value = size == 0xFFFF ? null : Encoding.Unicode.GetString(r.ReadBytes(size));
                }
                else if (type == 0x26 || type == 0x6D || type == 0x68)
                {
                    r.ReadByte();
                    int size = r.ReadByte();
                    byte[] b = r.ReadBytes(size);
                    value = size == 0 ? null
                          : type == 0x6D ? (size == 4 ? BitConverter.ToSingle(b) : BitConverter.ToDouble(b))
                          : (object)(size == 1 ? b[0] : size == 2 ? BitConverter.ToInt16(b) : size == 4 ? BitConverter.ToInt32(b) : BitConverter.ToInt64(b));
                }
                else
                    throw new NotSupportedException("Parameter type 0x" + type.ToString("X2") + " is not supported");
                args[name] = value;
            }
            string body;
            lock (gate)
                if (!procs.TryGetValue(proc, out body))
                    throw new InvalidOperationException("Could not find stored procedure '" + proc + "'.");
            return Run(body, args, out affected);
        }

        static void Results(BinaryWriter w, List<(string[] names, char[] kinds, List<object[]> rows)> sets, int affected, bool rpc)
        {
            for (int k = 0; k < sets.Count; k++)
            {
                var set = sets[k];
                w.Write((byte)0x81);
                w.Write((short)set.names.Length);
                for (int i = 0; i < set.names.Length; i++)
                {
                    w.Write(0);
                    w.Write((short)1); // nullable
                    if (set.kinds[i] == 's')
                        w.Write(new byte[] { 0xE7, 0x40, 0x1F, 0x09, 0x04, 0xD0, 0x00, 0x34 }); // nvarchar(4000)
                    else
                        w.Write(new byte[] { set.kinds[i] == 'i' ? (byte)0x26 : (byte)0x6D, 8 });
                    w.Write(BVarChar(set.names[i]));
                }
                foreach (object[] row in set.rows)
                {
                    w.Write((byte)0xD1);
                    for (int i = 0; i < row.Length; i++)
                    {
                        if (set.kinds[i] == 's')
                        {
                            byte[] b = row[i] is DBNull ? null : Encoding.Unicode.GetBytes(Convert.ToString(row[i], CultureInfo.InvariantCulture));
                            w.Write(b == null ? (ushort)0xFFFF : (ushort)b.Length);
                            w.Write(b ?? new byte[0]);
                        }
                        else if (row[i] is DBNull)
                            w.Write((byte)0);
                        else
                        {
                            w.Write((byte)8);
                            if (set.kinds[i] == 'i')
                                w.Write(Convert.ToInt64(row[i], CultureInfo.InvariantCulture));
                            else
                                w.Write(Convert.ToDouble(row[i], CultureInfo.InvariantCulture));
                        }
                    }
                }
                Done(w, rpc ? (byte)0xFF : (byte)0xFD, (short)(!rpc && k == sets.Count - 1 ? 0x10 : 0x11), set.rows.Count);
            }
            if (rpc)
            {
                w.Write((byte)0x79);
                // The return status is always 0.
                w.Write(0);
                Done(w, 0xFE, 0x10, affected);
            }
            else if (sets.Count == 0)
                Done(w, 0xFD, 0x10, affected);
        }

        static void Error(BinaryWriter w, string message)
        {
            byte[] server = BVarChar("SqlServerStub");
            w.Write((byte)0xAA);
            w.Write((short)(4 + 1 + 1 + 2 + message.Length * 2 + server.Length + 1 + 4));
            w.Write(50000);
            w.Write((byte)1);
            w.Write((byte)16);
            w.Write((short)message.Length);
            w.Write(Encoding.Unicode.GetBytes(message));
            w.Write(server);
            w.Write((byte)0);
            w.Write(1);
        }

        static void Done(BinaryWriter w, byte token, short status, long count)
        {
            w.Write(token);
            w.Write(status);
            w.Write((short)0xC1);
            w.Write(count);
        }

        static byte[] BVarChar(string s)
        {
            return new[] { (byte)s.Length }.Concat(Encoding.Unicode.GetBytes(s)).ToArray();
        }
    }
}
