// Stand-in for Microsoft SQL Server, which can't be had on these machines: a small TDS 7.4 server
// on 127.0.0.1 that hands the program's SQL to one SQLite database file (Mono.Data.Sqlite). It
// speaks only what the program's SqlClient sends: PRELOGIN (no encryption), LOGIN7, SQL batches,
// RPC sp_executesql with NVARCHAR and INT parameters, and transaction begin, commit and rollback.
// Written from the open MS-TDS specification; see README.md.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Mono.Data.Sqlite;

namespace SqlServer
{
    public static class Program
    {
        // SqlServer.exe DATABASE-FILE SCHEMA-FILE [PORT]
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: SqlServer.exe DATABASE-FILE SCHEMA-FILE [PORT]");
                return 2;
            }
            string database = Path.GetFullPath(args[0]);
            int port = args.Length > 2 ? int.Parse(args[2]) : 1433;
            if (!File.Exists(database))
            {
                SqliteConnection.CreateFile(database);
                using (SqliteConnection conn = TdsSession.Open(database))
                using (SqliteCommand cmd = new SqliteCommand(File.ReadAllText(args[1]), conn))
                    cmd.ExecuteNonQuery();
            }
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("SQL Server stand-in on 127.0.0.1:{0}, database {1}", port, database);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                TdsSession session = new TdsSession(client, database);
                new Thread(session.Run) { IsBackground = true }.Start();
            }
        }
    }

    class TdsSession
    {
        const byte SQL_BATCH = 0x01, RPC = 0x03, TABULAR_RESULT = 0x04, ATTENTION = 0x06,
            LOGIN7 = 0x10, TRANSACTION_MANAGER = 0x0E, PRELOGIN = 0x12;
        const byte TOKEN_COLMETADATA = 0x81, TOKEN_ERROR = 0xAA, TOKEN_LOGINACK = 0xAD,
            TOKEN_ROW = 0xD1, TOKEN_ENVCHANGE = 0xE3, TOKEN_DONE = 0xFD, TOKEN_DONEPROC = 0xFE,
            TOKEN_DONEINPROC = 0xFF, TOKEN_RETURNSTATUS = 0x79;
        const ushort DONE_MORE = 0x01, DONE_ERROR = 0x02, DONE_COUNT = 0x10, DONE_ATTN = 0x20;
        const byte TYPE_INTN = 0x26, TYPE_FLTN = 0x6D, TYPE_NVARCHAR = 0xE7;
        static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

        readonly TcpClient client;
        readonly NetworkStream stream;
        readonly string database;
        SqliteConnection conn;
        int packetSize = 4096;
        long transaction;

        public TdsSession(TcpClient client, string database)
        {
            this.client = client;
            this.stream = client.GetStream();
            this.database = database;
        }

        public static SqliteConnection Open(string file)
        {
            SqliteConnection c = new SqliteConnection("Data Source=" + file + ";Version=3;Default Timeout=30");
            c.Open();
            return c;
        }

        public void Run()
        {
            try
            {
                conn = Open(database);
                byte type;
                byte[] message;
                while (ReadMessage(out type, out message))
                {
                    switch (type)
                    {
                        case PRELOGIN: Send(PreLoginResponse()); break;
                        case LOGIN7: Send(LoginResponse(message)); break;
                        case SQL_BATCH: Send(Batch(message)); break;
                        case RPC: Send(Rpc(message)); break;
                        case TRANSACTION_MANAGER: Send(TransactionRequest(message)); break;
                        // Each request is answered in full before the next message is read, so
                        // nothing is cancelled here. The reply only acknowledges the attention,
                        // whereas SQL Server stops the request that is running.
                        case ATTENTION: Send(Done(TOKEN_DONE, DONE_ATTN, 0)); break;
                        default: return;
                    }
                }
            }
            catch (IOException)
            {
            }
            finally
            {
                if (conn != null) conn.Dispose();
                client.Close();
            }
        }

        // A message is one or more packets: an 8-byte header (type, status, big-endian length)
        // and data; status bit 0x01 marks the last packet.
        bool ReadMessage(out byte type, out byte[] message)
        {
            MemoryStream data = new MemoryStream();
            type = 0;
            message = null;
            byte[] header = new byte[8];
            do
            {
                if (!ReadFully(header, 8)) return false;
                type = header[0];
                int length = (header[2] << 8) | header[3];
                byte[] body = new byte[length - 8];
                if (!ReadFully(body, body.Length)) return false;
                data.Write(body, 0, body.Length);
            } while ((header[1] & 0x01) == 0);
            message = data.ToArray();
            return true;
        }

        bool ReadFully(byte[] buffer, int count)
        {
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n <= 0) return false;
                read += n;
            }
            return true;
        }

        void Send(byte[] message)
        {
            int offset = 0, id = 1, room = packetSize - 8;
            do
            {
                int n = Math.Min(room, message.Length - offset);
                bool last = offset + n >= message.Length;
                byte[] packet = new byte[n + 8];
                packet[0] = TABULAR_RESULT;
                packet[1] = (byte)(last ? 0x01 : 0x00);
                packet[2] = (byte)((n + 8) >> 8);
                packet[3] = (byte)(n + 8);
                packet[6] = (byte)id++;
                Array.Copy(message, offset, packet, 8, n);
                stream.Write(packet, 0, packet.Length);
                offset += n;
            } while (offset < message.Length);
        }

        // PRELOGIN answer: version, encryption not supported, instance OK, no MARS.
        static byte[] PreLoginResponse()
        {
            return new byte[] {
                0x00, 0, 21, 0, 6,
                0x01, 0, 27, 0, 1,
                0x02, 0, 28, 0, 1,
                0x04, 0, 29, 0, 1,
                0xFF,
                15, 0, 0x07, 0xD0, 0, 0,
                0x02,
                0x00,
                0x00 };
        }

        /// <summary>
        /// The user name and password in LOGIN7 are never read, so every login succeeds, unlike SQL
        /// Server, which checks them. The requested database is echoed in the ENVCHANGE without any
        /// check that it exists.
        /// </summary>
        byte[] LoginResponse(byte[] login)
        {
            uint tdsVersion = BitConverter.ToUInt32(login, 4);
            packetSize = (int)BitConverter.ToUInt32(login, 8);
            if (packetSize < 512 || packetSize > 32767) packetSize = 4096;
            string catalog = Encoding.Unicode.GetString(login, BitConverter.ToUInt16(login, 68), 2 * BitConverter.ToUInt16(login, 70));

            TokenWriter w = new TokenWriter();
            w.EnvChange(1, w.BVarChar(catalog), w.BVarChar("master"));
            w.EnvChange(7, w.BVarByte(Collation), w.BVarByte(new byte[0]));
            w.EnvChange(4, w.BVarChar(packetSize.ToString()), w.BVarChar("4096"));
            TokenWriter ack = new TokenWriter();
            ack.Byte(1);
            ack.Bytes(new byte[] { (byte)(tdsVersion >> 24), (byte)(tdsVersion >> 16), (byte)(tdsVersion >> 8), (byte)tdsVersion });
            ack.Bytes(ack.BVarChar("SQL Server stand-in"));
            ack.Bytes(new byte[] { 15, 0, 0x07, 0xD0 });
            w.Byte(TOKEN_LOGINACK);
            w.UShort((ushort)ack.Length);
            w.Bytes(ack.ToArray());
            w.Bytes(Done(TOKEN_DONE, 0, 0));
            return w.ToArray();
        }

        static int SkipAllHeaders(byte[] message)
        {
            return (int)BitConverter.ToUInt32(message, 0);
        }

        byte[] Batch(byte[] message)
        {
            int start = SkipAllHeaders(message);
            string sql = Encoding.Unicode.GetString(message, start, message.Length - start);
            TokenWriter w = new TokenWriter();
            Execute(w, sql, new Dictionary<string, object>(), TOKEN_DONE);
            return w.ToArray();
        }

        // RPC: only sp_executesql (procedure id 10, or by name): @stmt, @params, then the values.
        byte[] Rpc(byte[] message)
        {
            TdsReader r = new TdsReader(message, SkipAllHeaders(message));
            TokenWriter w = new TokenWriter();
            ushort nameLength = r.UShort();
            string procedure = nameLength == 0xFFFF ? (r.UShort() == 10 ? "sp_executesql" : "?") : r.Chars(nameLength);
            r.UShort();
            List<object> values = new List<object>();
            Dictionary<string, object> named = new Dictionary<string, object>();
            try
            {
                if (!procedure.EndsWith("sp_executesql", StringComparison.OrdinalIgnoreCase))
                    throw new NotSupportedException("Could not find stored procedure '" + procedure + "'.");
                while (!r.AtEnd)
                {
                    string name = r.Chars(r.Byte());
                    r.Byte();
                    object value = r.Value();
                    values.Add(value);
                    if (values.Count > 2) named[name] = value;
                }
            }
            catch (Exception e)
            {
                Error(w, e.Message);
                w.Bytes(Done(TOKEN_DONEPROC, DONE_ERROR, 0));
                return w.ToArray();
            }
            if (Execute(w, (string)values[0], named, TOKEN_DONEINPROC))
            {
                w.Byte(TOKEN_RETURNSTATUS);
                w.Int(0);
                w.Bytes(Done(TOKEN_DONEPROC, 0, 0));
            }
            else
            {
                w.Bytes(Done(TOKEN_DONEPROC, DONE_ERROR, 0));
            }
            return w.ToArray();
        }

        // Runs the SQL on SQLite and writes its results, or an ERROR token; false on error.
        bool Execute(TokenWriter w, string sql, Dictionary<string, object> parameters, byte doneToken)
        {
            ushort more = doneToken == TOKEN_DONE ? (ushort)0 : DONE_MORE;
            try
            {
                // The SQL goes to SQLite unchanged, so it is parsed in SQLite's dialect, not
                // T-SQL. Statements that only SQL Server accepts fail here, and SQLite syntax such
                // as || or raise() succeeds.
                using (SqliteCommand cmd = new SqliteCommand(sql, conn))
                {
                    foreach (KeyValuePair<string, object> p in parameters)
                        cmd.Parameters.AddWithValue(p.Key, p.Value ?? DBNull.Value);
                    using (SqliteDataReader reader = cmd.ExecuteReader())
                    {
                        if (reader.FieldCount == 0)
                        {
                            w.Bytes(Done(doneToken, (ushort)(DONE_COUNT | more), reader.RecordsAffected));
                            return true;
                        }
                        TokenWriter rows = new TokenWriter();
                        byte[] types = new byte[reader.FieldCount];
                        long count = 0;
                        while (reader.Read())
                        {
                            if (count++ == 0) ColumnTypes(reader, types);
                            rows.Byte(TOKEN_ROW);
                            for (int i = 0; i < types.Length; i++)
                                rows.Value(types[i], reader.IsDBNull(i) ? null : reader.GetValue(i));
                        }
                        if (count == 0) ColumnTypes(reader, types);
                        w.Byte(TOKEN_COLMETADATA);
                        w.UShort((ushort)types.Length);
                        for (int i = 0; i < types.Length; i++)
                        {
                            w.Int(0);
                            w.UShort(0x0001);
                            w.TypeInfo(types[i]);
                            w.Bytes(w.BVarChar(reader.GetName(i)));
                        }
                        w.Bytes(rows.ToArray());
                        w.Bytes(Done(doneToken, (ushort)(DONE_COUNT | more), count));
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                Error(w, e.Message);
                w.Bytes(Done(doneToken, (ushort)(DONE_ERROR | more), 0));
                return false;
            }
        }

        /// <summary>
        /// Every column is described as an 8-byte INTN, an 8-byte FLTN or an NVARCHAR of up to 8000
        /// bytes. Dates, decimals and binary values therefore arrive as text and integers as
        /// bigint, unlike SQL Server, which sends each column's declared type.
        /// </summary>
        static void ColumnTypes(SqliteDataReader reader, byte[] types)
        {
            for (int i = 0; i < types.Length; i++)
            {
                Type t = reader.GetFieldType(i);
                types[i] = t == typeof(int) || t == typeof(long) || t == typeof(short) || t == typeof(byte) ? TYPE_INTN
                    : t == typeof(double) || t == typeof(float) ? TYPE_FLTN : TYPE_NVARCHAR;
            }
        }

        // Transaction manager request: 5 begin, 7 commit, 8 rollback; answered with ENVCHANGE 8, 9
        // or 10 carrying the transaction descriptor.
        byte[] TransactionRequest(byte[] message)
        {
            TdsReader r = new TdsReader(message, SkipAllHeaders(message));
            ushort request = r.UShort();
            TokenWriter w = new TokenWriter();
            byte[] descriptor = BitConverter.GetBytes(transaction);
            try
            {
                if (request == 5)
                {
                    new SqliteCommand("BEGIN", conn).ExecuteNonQuery();
                    transaction++;
                    w.EnvChange(8, w.BVarByte(BitConverter.GetBytes(transaction)), w.BVarByte(new byte[0]));
                }
                else if (request == 7 || request == 8)
                {
                    new SqliteCommand(request == 7 ? "COMMIT" : "ROLLBACK", conn).ExecuteNonQuery();
                    w.EnvChange((byte)(request == 7 ? 9 : 10), w.BVarByte(new byte[0]), w.BVarByte(descriptor));
                }
                else
                {
                    throw new NotSupportedException("Transaction request " + request + " is not supported.");
                }
                w.Bytes(Done(TOKEN_DONE, 0, 0));
            }
            catch (Exception e)
            {
                Error(w, e.Message);
                w.Bytes(Done(TOKEN_DONE, DONE_ERROR, 0));
            }
            return w.ToArray();
        }

        /// <summary>
        /// Every error goes out as number 50000, class 16, state 1, carrying the SQLite message
        /// text. SQL Server gives each error its own number, so a client that checks
        /// SqlException.Number sees only 50000 here.
        /// </summary>
        static void Error(TokenWriter w, string text)
        {
            TokenWriter e = new TokenWriter();
            e.Int(50000);
            e.Byte(1);
            e.Byte(16);
            e.UShort((ushort)text.Length);
            e.Bytes(Encoding.Unicode.GetBytes(text));
            e.Bytes(e.BVarChar("127.0.0.1"));
            e.Bytes(e.BVarChar(""));
            e.Int(1);
            w.Byte(TOKEN_ERROR);
            w.UShort((ushort)e.Length);
            w.Bytes(e.ToArray());
        }

        static byte[] Done(byte token, ushort status, long count)
        {
            TokenWriter w = new TokenWriter();
            w.Byte(token);
            w.UShort(status);
            w.UShort(0);
            w.Bytes(BitConverter.GetBytes(count));
            return w.ToArray();
        }

        class TokenWriter
        {
            readonly MemoryStream data = new MemoryStream();

            public int Length { get { return (int)data.Length; } }
            public byte[] ToArray() { return data.ToArray(); }
            public void Byte(byte b) { data.WriteByte(b); }
            public void Bytes(byte[] b) { data.Write(b, 0, b.Length); }
            public void UShort(ushort v) { Bytes(BitConverter.GetBytes(v)); }
            public void Int(int v) { Bytes(BitConverter.GetBytes(v)); }

            public byte[] BVarChar(string s)
            {
                byte[] b = new byte[1 + 2 * s.Length];
                b[0] = (byte)s.Length;
                Encoding.Unicode.GetBytes(s, 0, s.Length, b, 1);
                return b;
            }

            public byte[] BVarByte(byte[] v)
            {
                byte[] b = new byte[1 + v.Length];
                b[0] = (byte)v.Length;
                v.CopyTo(b, 1);
                return b;
            }

            public void EnvChange(byte type, byte[] newValue, byte[] oldValue)
            {
                Byte(TOKEN_ENVCHANGE);
                UShort((ushort)(1 + newValue.Length + oldValue.Length));
                Byte(type);
                Bytes(newValue);
                Bytes(oldValue);
            }

            public void TypeInfo(byte type)
            {
                Byte(type);
                if (type == TYPE_NVARCHAR)
                {
                    UShort(8000);
                    Bytes(Collation);
                }
                else
                {
                    Byte(8);
                }
            }

            public void Value(byte type, object value)
            {
                if (type == TYPE_NVARCHAR)
                {
                    if (value == null)
                    {
                        UShort(0xFFFF);
                        return;
                    }
                    byte[] b = Encoding.Unicode.GetBytes(Convert.ToString(value));
                    UShort((ushort)b.Length);
                    Bytes(b);
                }
                else if (value == null)
                {
                    Byte(0);
                }
                else
                {
                    Byte(8);
                    Bytes(type == TYPE_INTN ? BitConverter.GetBytes(Convert.ToInt64(value)) : BitConverter.GetBytes(Convert.ToDouble(value)));
                }
            }
        }

        class TdsReader
        {
            readonly byte[] data;
            int pos;

            public TdsReader(byte[] data, int pos)
            {
                this.data = data;
                this.pos = pos;
            }

            public bool AtEnd { get { return pos >= data.Length; } }
            public byte Byte() { return data[pos++]; }
            public ushort UShort() { pos += 2; return BitConverter.ToUInt16(data, pos - 2); }

            public string Chars(int count)
            {
                pos += 2 * count;
                return Encoding.Unicode.GetString(data, pos - 2 * count, 2 * count);
            }

            byte[] Take(int count)
            {
                byte[] b = new byte[count];
                Array.Copy(data, pos, b, 0, count);
                pos += count;
                return b;
            }

            // A parameter's TYPE_INFO and value: INTN, or NVARCHAR (PLP when its length is 0xFFFF).
            public object Value()
            {
                byte type = Byte();
                if (type == TYPE_INTN)
                {
                    Byte();
                    int length = Byte();
                    byte[] b = Take(length);
                    switch (length)
                    {
                        case 0: return null;
                        case 1: return (long)b[0];
                        case 2: return (long)BitConverter.ToInt16(b, 0);
                        case 4: return (long)BitConverter.ToInt32(b, 0);
                        default: return BitConverter.ToInt64(b, 0);
                    }
                }
                if (type != TYPE_NVARCHAR)
                    throw new NotSupportedException("Parameter type 0x" + type.ToString("X2") + " is not supported.");
                ushort maxLength = UShort();
                Take(5);
                if (maxLength != 0xFFFF)
                {
                    ushort length = UShort();
                    return length == 0xFFFF ? null : Encoding.Unicode.GetString(Take(length));
                }
                ulong total = BitConverter.ToUInt64(Take(8), 0);
                if (total == ulong.MaxValue) return null;
                MemoryStream text = new MemoryStream();
                for (int chunk = BitConverter.ToInt32(Take(4), 0); chunk > 0; chunk = BitConverter.ToInt32(Take(4), 0))
                    text.Write(Take(chunk), 0, chunk);
                return Encoding.Unicode.GetString(text.ToArray());
            }
        }
    }
}
