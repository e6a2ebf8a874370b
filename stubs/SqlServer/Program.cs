// SQL Server stand-in (no SQL Server can be had here): speaks TDS 7.2 to the program's SqlClient on a
// loopback address and hands the SQL to SQLite, one SQLite file a database in its data folder. It also
// answers the SQL Server Browser's CLNT_UCAST_EX request on UDP port 1434 of the same address.
// Settings: --address 127.0.0.1 --port 1433 --data DIR --login NAME --password PW --companies A,B --name NAME
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Microsoft.Data.Sqlite;

namespace SqlServer
{
    static class Program
    {
        static readonly Dictionary<string, string> settings = new Dictionary<string, string>
        {
            ["address"] = "127.0.0.1", ["port"] = "1433", ["data"] = "data", ["login"] = "sa",
            ["password"] = "", ["companies"] = "", ["name"] = "localhost",
        };
        // Latin1_General_CI_AS: SqlClient needs a collation to send nvarchar parameters.
        static readonly byte[] collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        const byte DONE = 0xFD, DONEPROC = 0xFE;

        static void Main(string[] args)
        {
            for (int i = 0; i + 1 < args.Length; i += 2)
                settings[args[i].TrimStart('-')] = args[i + 1];
            Directory.CreateDirectory(settings["data"]);
            string schema = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "company.sql"));
            foreach (string company in settings["companies"].Split(',', StringSplitOptions.RemoveEmptyEntries).Append("master"))
            {
                bool isNew = !File.Exists(DatabaseFile(company));
                using SqliteConnection db = Open(company);
                if (isNew && company != "master")
                    new SqliteCommand(schema, db).ExecuteNonQuery();
            }
            IPAddress address = IPAddress.Parse(settings["address"]);
            TcpListener listener = new TcpListener(address, int.Parse(settings["port"]));
            listener.Start();
            UdpClient browser = new UdpClient(new IPEndPoint(address, 1434)); // bound before the line below says it is up
            new Thread(() => AnswerBrowser(browser)) { IsBackground = true }.Start();
            Console.WriteLine($"SQL Server stand-in {settings["name"]} on {address}:{settings["port"]}, login {settings["login"]} / {settings["password"]}, companies {settings["companies"]}");
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        static string DatabaseFile(string name) => Path.Combine(settings["data"], name + ".db");

        static SqliteConnection Open(string name)
        {
            SqliteConnection db = new SqliteConnection("Data Source=" + DatabaseFile(name));
            db.Open();
            return db;
        }

        /// <summary>SSRP: 0x03 asks for this server's instances; the answer is 0x05, a 2-byte length and the records.</summary>
        static void AnswerBrowser(UdpClient udp)
        {
            // Whatever is asked, this lists one instance, MSSQLSERVER, with the fixed version
            // 9.00.1399.06. A real SQL Server Browser lists each installed instance and its own
            // version.
            byte[] records = Encoding.ASCII.GetBytes($"ServerName;{settings["name"]};InstanceName;MSSQLSERVER;IsClustered;No;Version;9.00.1399.06;tcp;{settings["port"]};;");
            byte[] answer = new byte[] { 0x05, (byte)records.Length, (byte)(records.Length >> 8) }.Concat(records).ToArray();
            while (true)
            {
                IPEndPoint from = null;
                byte[] request = udp.Receive(ref from);
                if (request.Length > 0 && request[0] == 0x03)
                    udp.Send(answer, answer.Length, from);
            }
        }

        /// <summary>Answers one client's requests, each with one reply, until it hangs up.</summary>
        static void Serve(TcpClient client)
        {
            SqliteConnection db = null;
            try
            {
                using NetworkStream stream = client.GetStream();
                while (true)
                {
                    byte[] message = Receive(stream, out byte type);
                    MemoryStream reply = new MemoryStream();
                    BinaryWriter w = new BinaryWriter(reply);
                    switch (type)
                    {
                        case 0x12: // PRELOGIN: VERSION 9.0.1399, ENCRYPTION 0x02 (not supported)
                            w.Write(new byte[] { 0x00, 0, 11, 0, 6, 0x01, 0, 17, 0, 1, 0xFF, 9, 0, 0x05, 0x77, 0, 0, 0x02 });
                            break;
                        case 0x10:
                            db = Login(message, w);
                            break;
                        case 0x01: // SQL batch: ALL_HEADERS, then the statement
                            int headers = BitConverter.ToInt32(message, 0);
                            Execute(db, Encoding.Unicode.GetString(message, headers, message.Length - headers), new Dictionary<string, object>(), DONE, w);
                            break;
                        case 0x03:
                            Rpc(db, message, w);
                            break;
                        case 0x0E:
                            Transaction(db, message, w);
                            break;
                        default: // attention: the request is over
                            Done(w, DONE, 0x20, 0);
                            break;
                    }
                    Send(stream, reply.ToArray());
                }
            }
            catch (Exception)
            {
                // The client hung up, or sent what this stand-in does not read: the connection ends.
            }
            finally
            {
                db?.Dispose();
                client.Dispose();
            }
        }

        static byte[] Receive(Stream stream, out byte type)
        {
            MemoryStream message = new MemoryStream();
            byte[] header = new byte[8];
            do
            {
                stream.ReadExactly(header);
                byte[] body = new byte[(header[2] << 8 | header[3]) - 8];
                stream.ReadExactly(body);
                message.Write(body);
            } while ((header[1] & 1) == 0);
            type = header[0];
            return message.ToArray();
        }

        static void Send(Stream stream, byte[] reply)
        {
            // Replies are cut into 4096-byte packets, header included, whatever packet size the
            // login asked for. No packet-size ENVCHANGE is sent, whereas SQL Server confirms the
            // agreed size in its login reply.
            const int room = 4096 - 8;
            byte packet = 1;
            for (int at = 0; ; at += room)
            {
                int length = Math.Min(room, reply.Length - at);
                bool last = at + length == reply.Length;
                stream.Write(new byte[] { 0x04, (byte)(last ? 1 : 0), (byte)((length + 8) >> 8), (byte)(length + 8), 0, 0, packet++, 0 });
                stream.Write(reply, at, length);
                if (last) return;
            }
        }

        /// <summary>LOGIN7: checks the SQL login and opens its Initial Catalog; null when refused.</summary>
        static SqliteConnection Login(byte[] m, BinaryWriter w)
        {
            byte[] Field(int at) => m.Skip(BitConverter.ToUInt16(m, at)).Take(BitConverter.ToUInt16(m, at + 2) * 2).ToArray();
            string user = Encoding.Unicode.GetString(Field(40));
            // TDS scrambles each password byte: nibbles swapped, then XOR 0xA5.
            string password = Encoding.Unicode.GetString(Field(44).Select(b => (byte)((b ^ 0xA5) << 4 | (b ^ 0xA5) >> 4)).ToArray());
            string database = Encoding.Unicode.GetString(Field(68));
            if (database == "") database = "master";
            if (user != settings["login"] || password != settings["password"])
                return Refuse(w, 18456, 14, $"Login failed for user '{user}'.");
            if (!File.Exists(DatabaseFile(database)))
                return Refuse(w, 4060, 11, $"Cannot open database \"{database}\" requested by the login. The login failed.");
            Token(w, 0xE3, t => { t.Write((byte)1); BVarChar(t, database); BVarChar(t, "master"); });
            Token(w, 0xE3, t => { t.Write((byte)7); t.Write((byte)collation.Length); t.Write(collation); t.Write((byte)0); });
            Token(w, 0xAD, t =>
            {
                t.Write((byte)1);
                t.Write(new byte[] { 0x72, 0x09, 0x00, 0x02 });
                BVarChar(t, "SQL Server stand-in");
                t.Write(new byte[] { 9, 0, 1399 >> 8, 1399 & 0xFF });
            });
            Done(w, DONE, 0, 0);
            return Open(database);
        }

        static SqliteConnection Refuse(BinaryWriter w, int number, byte severity, string message)
        {
            Error(w, number, severity, message);
            Done(w, DONE, 0x02, 0);
            return null;
        }

        /// <summary>RPC: sp_executesql's statement and parameter list come unnamed, then the named parameters.</summary>
        static void Rpc(SqliteConnection db, byte[] m, BinaryWriter w)
        {
            // Every RPC is run as sp_executesql, with its first unnamed parameter as the
            // statement, and only INTN and NVARCHAR parameters are read. SQL Server runs the named
            // procedure and takes every TDS type. Here any other type throws and ends the
            // connection.
            BinaryReader r = new BinaryReader(new MemoryStream(m));
            r.ReadBytes(r.ReadInt32() - 4); // ALL_HEADERS
            ushort nameLength = r.ReadUInt16();
            r.ReadBytes(nameLength == 0xFFFF ? 2 : nameLength * 2); // ProcID 10 (sp_executesql), or its name
            r.ReadUInt16(); // option flags
            List<object> unnamed = new List<object>();
            Dictionary<string, object> values = new Dictionary<string, object>();
            while (r.BaseStream.Position < m.Length)
            {
                string name = Encoding.Unicode.GetString(r.ReadBytes(r.ReadByte() * 2));
                r.ReadByte(); // status flags
                byte type = r.ReadByte();
                object value;
                if (type == 0x26) // INTN
                {
                    r.ReadByte();
                    int size = r.ReadByte();
                    value = size == 0 ? null : size == 1 ? r.ReadByte() : size == 2 ? r.ReadInt16() : size == 4 ? r.ReadInt32() : r.ReadInt64();
                }
                else if (type == 0xE7) // NVARCHAR
                {
                    r.ReadUInt16();
                    r.ReadBytes(collation.Length);
                    int size = r.ReadUInt16();
                    value = size == 0xFFFF ? null : Encoding.Unicode.GetString(r.ReadBytes(size));
                }
                else throw new NotSupportedException($"parameter type 0x{type:X2}");
                if (name == "") unnamed.Add(value); else values[name] = value;
            }
            Execute(db, (string)unnamed[0], values, DONEPROC, w);
        }

        /// <summary>
        /// Transaction manager request after ALL_HEADERS: begin (5), commit (7) or rollback (8), run on
        /// SQLite; ENVCHANGE 8, 9 or 10 hands on or ends the transaction's 8-byte descriptor.
        /// </summary>
        static void Transaction(SqliteConnection db, byte[] m, BinaryWriter w)
        {
            (byte change, string sql) = BitConverter.ToUInt16(m, BitConverter.ToInt32(m, 0)) switch
            {
                5 => ((byte)8, "BEGIN"), 7 => ((byte)9, "COMMIT"), 8 => ((byte)10, "ROLLBACK"),
                var request => throw new NotSupportedException($"transaction request {request}"),
            };
            // The same descriptor is sent for every transaction on every connection, whereas SQL
            // Server gives each transaction its own.
            byte[] descriptor = { 8, 1, 0, 0, 0, 0, 0, 0, 0 }, none = { 0 };
            Token(w, 0xE3, t => { t.Write(change); t.Write(change == 8 ? descriptor : none); t.Write(change == 8 ? none : descriptor); });
            Execute(db, sql, new Dictionary<string, object>(), DONE, w);
        }

        /// <summary>Runs the SQL on SQLite: its rows as COLMETADATA and ROW, then the DONE token with the count, or an ERROR.</summary>
        static void Execute(SqliteConnection db, string sql, Dictionary<string, object> values, byte done, BinaryWriter w)
        {
            try
            {
                // Only the exact text master..sysdatabases is rewritten, into a temporary table
                // with just name, dbid and crdate, the last as text. All other SQL must be valid
                // for SQLite, not Transact-SQL.
                if (sql.Contains("master..sysdatabases"))
                    ListDatabases(db);
                using SqliteCommand command = new SqliteCommand(sql.Replace("master..sysdatabases", "temp.sysdatabases"), db);
                foreach (KeyValuePair<string, object> value in values)
                    command.Parameters.AddWithValue(value.Key, value.Value ?? DBNull.Value);
                using SqliteDataReader reader = command.ExecuteReader();
                List<object[]> rows = new List<object[]>();
                while (reader.Read())
                {
                    object[] row = new object[reader.FieldCount];
                    reader.GetValues(row);
                    rows.Add(row);
                }
                if (reader.FieldCount > 0)
                    WriteRows(reader, rows, w);
                Done(w, done, 0x10, reader.FieldCount > 0 ? rows.Count : reader.RecordsAffected);
            }
            catch (SqliteException e)
            {
                // The number sent is SQLite's error code, not a SQL Server error number.
                Error(w, e.SqliteErrorCode, 16, e.Message);
                Done(w, done, 0x02, 0);
            }
        }

        /// <summary>Fills master..sysdatabases, as temp.sysdatabases, from the database files held.</summary>
        static void ListDatabases(SqliteConnection db)
        {
            new SqliteCommand("CREATE TEMP TABLE IF NOT EXISTS sysdatabases (name, dbid, crdate); DELETE FROM temp.sysdatabases", db).ExecuteNonQuery();
            int dbid = 0;
            foreach (string file in Directory.GetFiles(settings["data"], "*.db").Order())
            {
                SqliteCommand insert = new SqliteCommand("INSERT INTO temp.sysdatabases VALUES (@name, @dbid, @crdate)", db);
                insert.Parameters.AddWithValue("@name", Path.GetFileNameWithoutExtension(file));
                insert.Parameters.AddWithValue("@dbid", ++dbid);
                insert.Parameters.AddWithValue("@crdate", File.GetCreationTimeUtc(file).ToString("s"));
                insert.ExecuteNonQuery();
            }
        }

        /// <summary>A column whose values are all integers goes as INTN (8 bytes), any other as NVARCHAR.</summary>
        static void WriteRows(SqliteDataReader reader, List<object[]> rows, BinaryWriter w)
        {
            int count = reader.FieldCount;
            // Any column not wholly integer, including reals, goes as NVARCHAR text, and integers
            // always go as 8 bytes. A client therefore sees other column types than SQL Server
            // would report.
            bool[] integer = Enumerable.Range(0, count).Select(i => rows.All(row => row[i] is long || row[i] is DBNull)).ToArray();
            w.Write((byte)0x81);
            w.Write((ushort)count);
            for (int i = 0; i < count; i++)
            {
                w.Write(0); // user type
                w.Write((ushort)1); // nullable
                if (integer[i]) w.Write(new byte[] { 0x26, 8 });
                else { w.Write((byte)0xE7); w.Write((ushort)8000); w.Write(collation); }
                BVarChar(w, reader.GetName(i));
            }
            foreach (object[] row in rows)
            {
                w.Write((byte)0xD1);
                for (int i = 0; i < count; i++)
                {
                    if (integer[i] && row[i] is DBNull) w.Write((byte)0);
                    else if (integer[i]) { w.Write((byte)8); w.Write((long)row[i]); }
                    else if (row[i] is DBNull) w.Write((ushort)0xFFFF);
                    else
                    {
                        byte[] text = Encoding.Unicode.GetBytes(Convert.ToString(row[i], CultureInfo.InvariantCulture));
                        w.Write((ushort)text.Length);
                        w.Write(text);
                    }
                }
            }
        }

        static void Error(BinaryWriter w, int number, byte severity, string message)
        {
            Token(w, 0xAA, t =>
            {
                t.Write(number);
                t.Write((byte)1); // state
                t.Write(severity);
                t.Write((ushort)message.Length);
                t.Write(Encoding.Unicode.GetBytes(message));
                BVarChar(t, settings["name"]);
                BVarChar(t, ""); // procedure
                t.Write(1); // line
            });
        }

        static void Done(BinaryWriter w, byte token, ushort status, long count)
        {
            w.Write(token);
            w.Write(status);
            w.Write((ushort)0); // current command
            w.Write(count);
        }

        /// <summary>A token with a 2-byte length before its body.</summary>
        static void Token(BinaryWriter w, byte token, Action<BinaryWriter> body)
        {
            MemoryStream part = new MemoryStream();
            body(new BinaryWriter(part));
            w.Write(token);
            w.Write((ushort)part.Length);
            w.Write(part.ToArray());
        }

        static void BVarChar(BinaryWriter w, string text)
        {
            w.Write((byte)text.Length);
            w.Write(Encoding.Unicode.GetBytes(text));
        }
    }
}
