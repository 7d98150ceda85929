// SQL Server stand-in (SQL Server cannot run on these machines): speaks just enough of SQL Server's
// wire protocol (TDS 7.4: PRELOGIN, LOGIN7, SQL batch, attention) for System.Data.SqlClient, and
// runs each SQL batch unchanged on a real PostgreSQL server through Npgsql.
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Numerics;
using System.Text;
using Npgsql;

namespace SqlServerStandIn
{
    /// <summary>
    /// Accepts SQL Server clients on the loopback address only and opens one PostgreSQL connection
    /// per client at LOGIN7, on which each SQL batch runs. Unlike SQL Server, it reads no login
    /// name, password or database from LOGIN7, sends no ENVCHANGE tokens, and handles only
    /// PRELOGIN, LOGIN7, SQL batch and attention messages, so a parameterized SqlCommand, which
    /// SqlClient sends as an RPC request, ends the session here instead of running.
    /// </summary>
    public sealed class TdsServer : IDisposable
    {
        /// <summary>
        /// Replies are cut into packets of this size whatever size the client asks for in LOGIN7,
        /// where SQL Server answers with the negotiated size.
        /// </summary>
        private const int PacketSize = 4096;
        private const string ServerName = "SqlServerStandIn";
        // Sent as INTN, DECIMALN, DATETIMEN and BITN; every other type goes as NVARCHAR text.
        private static readonly Type[] FixedTypes = { typeof(int), typeof(short), typeof(long), typeof(decimal), typeof(DateTime), typeof(bool) };
        private readonly string _postgresConnectionString;
        private readonly TcpListener _listener;
        private readonly List<TcpClient> _clients = new();

        /// <summary>Port 0 takes a free port; Port tells which after Start.</summary>
        public TdsServer(string postgresConnectionString, int port)
        {
            _postgresConnectionString = postgresConnectionString;
            _listener = new TcpListener(IPAddress.Loopback, port);
        }

        public int Port => ((IPEndPoint)_listener.LocalEndpoint).Port;

        /// <summary>
        /// Gives the PostgreSQL database SQL Server's DATETIME type and GETDATE(), then listens.
        /// </summary>
        public void Start()
        {
            using (var conn = new NpgsqlConnection(_postgresConnectionString))
            {
                conn.Open();
                using var cmd = new NpgsqlCommand(
                    "DO $$ BEGIN CREATE DOMAIN datetime AS timestamp; EXCEPTION WHEN duplicate_object THEN NULL; END $$;" +
                    "CREATE OR REPLACE FUNCTION getdate() RETURNS timestamp AS 'SELECT LOCALTIMESTAMP' LANGUAGE sql;", conn);
                cmd.ExecuteNonQuery();
            }
            _listener.Start();
            _ = AcceptClients();
        }

        public void Dispose()
        {
            _listener.Stop();
            lock (_clients)
            {
                _clients.ForEach(c => c.Dispose());
            }
        }

        private async Task AcceptClients()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = await _listener.AcceptTcpClientAsync();
                }
                catch (Exception)
                {
                    return; // the listener was stopped
                }
                lock (_clients)
                {
                    _clients.Add(client);
                }
                _ = Task.Run(() => Serve(client));
            }
        }

        private async Task Serve(TcpClient client)
        {
            NpgsqlConnection? postgres = null;
            try
            {
                var stream = client.GetStream();
                while (await ReadMessage(stream) is (byte type, byte[] message))
                {
                    var reply = new BinaryWriter(new MemoryStream(), Encoding.Unicode);
                    switch (type)
                    {
                        case 0x12: // PRELOGIN: version 15.0, encryption not supported
                            reply.Write(new byte[] { 0x00, 0, 11, 0, 6, 0x01, 0, 17, 0, 1, 0xFF, 15, 0, 0, 0, 0, 0, 0x02 });
                            break;
                        case 0x10: // LOGIN7: one PostgreSQL connection for the client's session
                            postgres = new NpgsqlConnection(_postgresConnectionString);
                            await postgres.OpenAsync();
                            reply.Write((byte)0xAD); // LOGINACK
                            reply.Write((ushort)(1 + 4 + 1 + ServerName.Length * 2 + 4));
                            reply.Write(new byte[] { 1, 0x74, 0, 0, 4 });
                            WriteBVarChar(reply, ServerName);
                            reply.Write(new byte[] { 15, 0, 0, 0 });
                            WriteDone(reply, 0x0000, 0, 0);
                            break;
                        case 0x01: // SQL batch: a headers block, then the SQL text in UTF-16
                            int headers = BitConverter.ToInt32(message, 0);
                            // Besides DATETIME and GETDATE() from Start, any T-SQL that PostgreSQL
                            // does not accept comes back as an error here, where SQL Server would
                            // run it.
                            await RunBatch(postgres!, Encoding.Unicode.GetString(message, headers, message.Length - headers), reply);
                            break;
                        case 0x06: // attention: each batch has already been answered in full
                            WriteDone(reply, 0x0020, 0, 0);
                            break;
                        default:
                            throw new NotSupportedException($"TDS message type 0x{type:X2} is not supported.");
                    }
                    await SendMessage(stream, ((MemoryStream)reply.BaseStream).ToArray());
                }
            }
            catch (Exception e) when (e is not IOException and not ObjectDisposedException)
            {
                Console.Error.WriteLine($"{ServerName}: {e.Message}");
            }
            catch (Exception)
            {
                // the client went away or the stand-in was stopped
            }
            finally
            {
                postgres?.Dispose();
                client.Dispose();
            }
        }

        /// <summary>Reads the packets of one message, up to the one whose status has bit 0x01.</summary>
        private static async Task<(byte, byte[])?> ReadMessage(NetworkStream stream)
        {
            var message = new MemoryStream();
            var header = new byte[8];
            while (true)
            {
                try
                {
                    await stream.ReadExactlyAsync(header);
                }
                catch (EndOfStreamException)
                {
                    return null;
                }
                var payload = new byte[(header[2] << 8 | header[3]) - 8];
                await stream.ReadExactlyAsync(payload);
                message.Write(payload);
                if ((header[1] & 0x01) != 0)
                {
                    return (header[0], message.ToArray());
                }
            }
        }

        private static async Task SendMessage(NetworkStream stream, byte[] message)
        {
            byte packetId = 1;
            for (int offset = 0; offset == 0 || offset < message.Length; offset += PacketSize - 8)
            {
                int length = Math.Min(PacketSize - 8, message.Length - offset);
                bool last = offset + length >= message.Length;
                var packet = new byte[length + 8];
                packet[0] = 0x04;
                packet[1] = (byte)(last ? 0x01 : 0x00);
                packet[2] = (byte)((length + 8) >> 8);
                packet[3] = (byte)(length + 8);
                packet[6] = packetId++;
                Array.Copy(message, offset, packet, 8, length);
                await stream.WriteAsync(packet);
            }
        }

        /// <summary>
        /// Runs the batch, reading every result set before answering, so that a PostgreSQL error
        /// gives only an ERROR token (the caller's SqlException) and the session stays usable.
        /// </summary>
        private static async Task RunBatch(NpgsqlConnection postgres, string sql, BinaryWriter reply)
        {
            var resultSets = new List<(string[] Names, Type[] Types, List<object[]> Rows)>();
            int recordsAffected;
            try
            {
                using var cmd = new NpgsqlCommand(sql, postgres);
                using var reader = await cmd.ExecuteReaderAsync();
                do
                {
                    if (reader.FieldCount == 0)
                    {
                        continue;
                    }
                    var columns = Enumerable.Range(0, reader.FieldCount);
                    var rows = new List<object[]>();
                    while (await reader.ReadAsync())
                    {
                        var row = new object[reader.FieldCount];
                        reader.GetValues(row);
                        rows.Add(row);
                    }
                    resultSets.Add((columns.Select(reader.GetName).ToArray(), columns.Select(reader.GetFieldType).ToArray(), rows));
                } while (await reader.NextResultAsync());
                recordsAffected = reader.RecordsAffected;
            }
            catch (Exception e)
            {
                reply.Write((byte)0xAA); // ERROR: number, state, class 16, message, server, procedure, line
                reply.Write((ushort)(4 + 1 + 1 + 2 + e.Message.Length * 2 + 1 + ServerName.Length * 2 + 1 + 4));
                reply.Write(50000);
                reply.Write((byte)1);
                reply.Write((byte)16);
                reply.Write((ushort)e.Message.Length);
                reply.Write(e.Message.ToCharArray());
                WriteBVarChar(reply, ServerName);
                WriteBVarChar(reply, string.Empty);
                reply.Write(1);
                WriteDone(reply, 0x0002, 0, 0);
                return;
            }
            foreach (var (names, types, rows) in resultSets)
            {
                WriteResultSet(reply, names, types, rows);
                WriteDone(reply, 0x0011, 0xC1, rows.Count);
            }
            WriteDone(reply, 0x0010, 0, Math.Max(recordsAffected, 0));
        }

        private static void WriteResultSet(BinaryWriter reply, string[] names, Type[] types, List<object[]> rows)
        {
            // A numeric column is sent with the scale of its values (numeric(18,4) gives 4).
            var scales = types.Select((t, i) => (byte)rows.Select(r => r[i] is decimal d ? d.Scale : 0).DefaultIfEmpty(0).Max()).ToArray();
            reply.Write((byte)0x81); // COLMETADATA
            reply.Write((ushort)names.Length);
            for (int i = 0; i < names.Length; i++)
            {
                reply.Write(0);              // user type
                reply.Write((ushort)0x0001); // nullable
                Type t = types[i];
                if (t == typeof(int) || t == typeof(short))
                {
                    reply.Write(new byte[] { 0x26, 4 });
                }
                else if (t == typeof(long))
                {
                    reply.Write(new byte[] { 0x26, 8 });
                }
                else if (t == typeof(decimal))
                {
                    // Precision is always 38, where SQL Server sends the precision and scale the
                    // column was declared with; a result with no rows gets scale 0.
                    reply.Write(new byte[] { 0x6A, 17, 38, scales[i] });
                }
                else if (t == typeof(DateTime))
                {
                    reply.Write(new byte[] { 0x6F, 8 });
                }
                else if (t == typeof(bool))
                {
                    reply.Write(new byte[] { 0x68, 1 });
                }
                else
                {
                    reply.Write(new byte[] { 0xE7, 0x40, 0x1F, 0x09, 0x04, 0xD0, 0x00, 0x34 }); // nvarchar(4000)
                }
                WriteBVarChar(reply, names[i]);
            }
            foreach (var row in rows)
            {
                reply.Write((byte)0xD1); // ROW
                for (int i = 0; i < row.Length; i++)
                {
                    WriteValue(reply, types[i], row[i], scales[i]);
                }
            }
        }

        private static void WriteValue(BinaryWriter reply, Type type, object value, int scale)
        {
            if (value is DBNull)
            {
                reply.Write(FixedTypes.Contains(type) ? new byte[] { 0 } : new byte[] { 0xFF, 0xFF });
                return;
            }
            switch (value)
            {
                case int or short:
                    reply.Write((byte)4);
                    reply.Write(Convert.ToInt32(value));
                    break;
                case long l:
                    reply.Write((byte)8);
                    reply.Write(l);
                    break;
                case decimal d:
                    // sign byte, then the value times 10^scale as a 16-byte little-endian integer
                    var digits = BigInteger.Parse(Math.Abs(d).ToString("F" + scale, CultureInfo.InvariantCulture).Replace(".", ""));
                    var magnitude = new byte[16];
                    digits.TryWriteBytes(magnitude, out _, isUnsigned: true);
                    reply.Write((byte)17);
                    reply.Write((byte)(d < 0 ? 0 : 1));
                    reply.Write(magnitude);
                    break;
                case DateTime dt:
                    // days since 1900-01-01, then 1/300 seconds since midnight
                    reply.Write((byte)8);
                    reply.Write((dt.Date - new DateTime(1900, 1, 1)).Days);
                    reply.Write((uint)Math.Min(Math.Round(dt.TimeOfDay.Ticks * 300.0 / TimeSpan.TicksPerSecond), 300 * 86400 - 1));
                    break;
                case bool b:
                    reply.Write((byte)1);
                    reply.Write(b);
                    break;
                default:
                    string text = Convert.ToString(value, CultureInfo.InvariantCulture) ?? string.Empty;
                    reply.Write((ushort)(text.Length * 2));
                    reply.Write(text.ToCharArray());
                    break;
            }
        }

        private static void WriteBVarChar(BinaryWriter writer, string text)
        {
            writer.Write((byte)text.Length);
            writer.Write(text.ToCharArray());
        }

        private static void WriteDone(BinaryWriter writer, ushort status, ushort command, long rowCount)
        {
            writer.Write((byte)0xFD);
            writer.Write(status);
            writer.Write(command);
            writer.Write(rowCount);
        }
    }
}
