// A stand-in for SQL Server, not SQL Server itself: a small TDS 7.4 server that speaks only the part of the
// protocol that System.Data.SqlClient uses to call a stored procedure (PRELOGIN without TLS, LOGIN7, RPC).
// It hands each call to the MariaDB procedure of the same name through MySqlConnector and sends back
// the procedure's result sets and OUT parameters. Arguments: [port, 1433] [MariaDB connection string].
namespace PRIDETIX.Co.In.Stubs.SqlServer
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Net.Sockets;
    using System.Text;
    using System.Text.Json;
    using System.Threading.Tasks;
    using MySqlConnector;

    /// <summary>
    /// Listens on 127.0.0.1 and serves each connection on a task of its own
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// SQL_Latin1_General_CP1_CI_AS: code page 1252
        /// </summary>
        static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        static string mariaDb;

        public static void Main(string[] args)
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            mariaDb = args.Length > 1 ? args[1] : "Server=localhost;User ID=vendor;Password=vendor;Database=Vendor";
            TcpListener listener = new TcpListener(IPAddress.Loopback, args.Length > 0 ? int.Parse(args[0]) : 1433);
            listener.Start();
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                Task.Run(() => Serve(client));
            }
        }

        /// <summary>
        /// Answers each message of one connection until the client closes it.
        /// </summary>
        static void Serve(TcpClient client)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                try
                {
                    for (byte[] message; (message = ReadMessage(stream, out byte type)) != null;)
                    {
                        Tokens answer = new Tokens();
                        if (type == 0x12)
                        {
                            // VERSION and ENCRYPTION = not supported, then the terminator and their data
                            answer.Bytes(0, 0, 11, 0, 6, 1, 0, 17, 0, 1, 0xFF, 16, 0, 0, 0, 0, 0, 2);
                        }
                        else if (type == 0x10)
                        {
                            // Any LOGIN7 is accepted: the message's user name and password are
                            // never read and a LOGINACK always follows, while SQL Server checks
                            // the login and answers a wrong one with an error.
                            answer.Bytes(0xE3, 8, 0, 7, 5).Bytes(Collation).Bytes(0);
                            byte[] name = Encoding.Unicode.GetBytes("Stand-in");
                            answer.Bytes(0xAD).UInt16(10 + name.Length).Bytes(1, 0x74, 0, 0, 4, (byte)(name.Length / 2)).Bytes(name).Bytes(16, 0, 0, 0);
                            answer.Done(0xFD, 0, 0);
                        }
                        else if (type == 0x03)
                        {
                            answer = Call(new BinaryReader(new MemoryStream(message)));
                        }
                        // Other message types, such as a SQL batch, leave the answer empty and get
                        // one empty packet back; SQL Server runs a batch and sends its results.
                        Send(stream, answer.ToArray());
                    }
                }
                catch (IOException)
                {
                }
            }
        }

        /// <summary>
        /// Reads the packets of one message; null at the end of the stream.
        /// </summary>
        static byte[] ReadMessage(Stream stream, out byte type)
        {
            MemoryStream message = new MemoryStream();
            byte[] header = new byte[8];
            type = 0;
            do
            {
                if (stream.ReadAtLeast(header, 8, false) < 8)
                {
                    return null;
                }
                byte[] body = new byte[(header[2] << 8 | header[3]) - 8];
                stream.ReadExactly(body);
                message.Write(body);
                type = header[0];
            }
            while ((header[1] & 1) == 0);
            return message.ToArray();
        }

        /// <summary>
        /// Sends an answer in tabular result packets of at most 4096 bytes.
        /// </summary>
        static void Send(Stream stream, byte[] data)
        {
            byte id = 1;
            int at = 0;
            do
            {
                int size = Math.Min(4088, data.Length - at);
                stream.Write(new byte[] { 4, (byte)(at + size == data.Length ? 1 : 0), (byte)((size + 8) >> 8), (byte)(size + 8), 0, 0, id++, 0 });
                stream.Write(data, at, size);
                at += size;
            }
            while (at < data.Length);
        }

        /// <summary>
        /// Runs an RPC call of a stored procedure on MariaDB and makes its answer.
        /// </summary>
        static Tokens Call(BinaryReader request)
        {
            request.ReadBytes(request.ReadInt32() - 4);
            string procedure = Text(request, request.ReadUInt16());
            request.ReadUInt16();
            List<(string Name, bool Output, object Value)> parameters = new List<(string, bool, object)>();
            while (request.BaseStream.Position < request.BaseStream.Length)
            {
                string name = Text(request, request.ReadByte());
                bool output = (request.ReadByte() & 1) != 0;
                parameters.Add((name.TrimStart('@'), output, ReadValue(request, ReadType(request))));
            }
            Tokens answer = new Tokens();
            try
            {
                using (MySqlConnection connection = new MySqlConnection(mariaDb))
                using (MySqlCommand command = new MySqlCommand(procedure, connection) { CommandType = CommandType.StoredProcedure })
                {
                    connection.Open();
                    using MySqlCommand declared = new MySqlCommand("SELECT PARAMETER_NAME, PARAMETER_MODE FROM information_schema.PARAMETERS"
                        + " WHERE SPECIFIC_SCHEMA = DATABASE() AND SPECIFIC_NAME = @name AND ORDINAL_POSITION > 0 ORDER BY ORDINAL_POSITION", connection);
                    declared.Parameters.AddWithValue("@name", procedure);
                    using (MySqlDataReader reader = declared.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Sent parameters are matched to those the MariaDB procedure declares
                            // by name, ignoring case. One the client sent that is not declared is
                            // dropped, and a declared one that was not sent gets NULL. SQL Server
                            // instead rejects an unknown name and reports a missing parameter that
                            // has no default.
                            var sent = parameters.FirstOrDefault(p => string.Equals(p.Name, reader.GetString(0), StringComparison.OrdinalIgnoreCase));
                            // A table-valued parameter reaches MariaDB as JSON text, an array of
                            // its rows, each an array of values, not as a table as in SQL Server.
                            object value = sent.Value is List<object[]> rows ? JsonSerializer.Serialize(rows) : sent.Value;
                            command.Parameters.Add(new MySqlParameter(reader.GetString(0), value ?? DBNull.Value)
                            {
                                Direction = reader.GetString(1) == "IN" ? ParameterDirection.Input : reader.GetString(1) == "OUT" ? ParameterDirection.Output : ParameterDirection.InputOutput,
                            });
                        }
                    }
                    using (MySqlDataReader reader = command.ExecuteReader())
                    {
                        do
                        {
                            answer.ResultSet(reader);
                        }
                        while (reader.NextResult());
                    }
                    // The return status is always 0; SQL Server sends the value the procedure
                    // returns.
                    answer.Bytes(0x79).Int32(0);
                    for (int i = 0; i < parameters.Count; i++)
                    {
                        if (parameters[i].Output)
                        {
                            object value = command.Parameters.Contains(parameters[i].Name) ? command.Parameters[parameters[i].Name].Value : null;
                            char kind = Kind(value?.GetType());
                            answer.Bytes(0xAC).UInt16(i).BVarChar("@" + parameters[i].Name).Bytes(1).Int32(0).UInt16(1).Type(kind).Value(kind, value);
                        }
                    }
                    answer.Done(0xFE, 0, 0);
                }
            }
            catch (Exception error)
            {
                answer = new Tokens();
                string message = error.Message;
                // Any error while running the procedure comes back as number 50000, state 1, class
                // 16 with the exception's message; SQL Server sends each error's own number, state
                // and class.
                answer.Bytes(0xAA).UInt16(14 + 2 * (message.Length + procedure.Length + 8)).Int32(50000)
                    .Bytes(1, 16).UInt16(message.Length).Bytes(Encoding.Unicode.GetBytes(message)).BVarChar("Stand-in").BVarChar(procedure).Int32(1);
                answer.Done(0xFD, 2, 0);
            }
            return answer;
        }

        /// <summary>
        /// Reads a parameter's TYPE_INFO: its type, its length, and a table's column types.
        /// </summary>
        static (byte Type, int Length, List<(byte Type, int Length)> Columns) ReadType(BinaryReader request)
        {
            byte type = request.ReadByte();
            switch (type)
            {
                case 0x26:
                case 0x68:
                case 0x6D:
                case 0x6F:
                    return (type, request.ReadByte(), null);
                case 0x28:
                    return (type, 0, null);
                case 0xA7:
                case 0xE7:
                    int length = request.ReadUInt16();
                    request.ReadBytes(5);
                    return (type, length, null);
                case 0xF3:
                    for (int i = 0; i < 3; i++)
                    {
                        Text(request, request.ReadByte());
                    }
                    var columns = new List<(byte Type, int Length)>();
                    for (int count = request.ReadUInt16(), i = 0; count != 0xFFFF && i < count; i++)
                    {
                        request.ReadBytes(6);
                        var column = ReadType(request);
                        columns.Add((column.Type, column.Length));
                        Text(request, request.ReadByte());
                    }
                    request.ReadByte();
                    return (type, 0, columns);
            }
            // Other parameter types, such as decimal, uniqueidentifier or varbinary, throw here.
            // The exception is not an IOException, so it leaves Serve and the connection closes
            // with no answer, while SQL Server accepts those types.
            throw new NotSupportedException("type 0x" + type.ToString("X2"));
        }

        /// <summary>
        /// Reads a value of the type read; null for a null, a list of rows for a table.
        /// </summary>
        static object ReadValue(BinaryReader request, (byte Type, int Length, List<(byte Type, int Length)> Columns) type)
        {
            if (type.Type == 0xF3)
            {
                List<object[]> rows = new List<object[]>();
                while (request.ReadByte() == 1)
                {
                    rows.Add(type.Columns.Select(column => ReadValue(request, (column.Type, column.Length, null))).ToArray());
                }
                return rows;
            }
            Encoding encoding = type.Type == 0xA7 ? Encoding.GetEncoding(1252) : Encoding.Unicode;
            if (type.Length == 0xFFFF)
            {
                if (request.ReadUInt64() == ulong.MaxValue)
                {
                    return null;
                }
                MemoryStream text = new MemoryStream();
                for (uint chunk; (chunk = request.ReadUInt32()) != 0;)
                {
                    text.Write(request.ReadBytes((int)chunk));
                }
                return encoding.GetString(text.ToArray());
            }
            int length = type.Type == 0xA7 || type.Type == 0xE7 ? request.ReadUInt16() : request.ReadByte();
            if (length == 0xFFFF || (length == 0 && type.Type != 0xA7 && type.Type != 0xE7))
            {
                return null;
            }
            byte[] data = request.ReadBytes(length);
            switch (type.Type)
            {
                case 0x26:
                    return length == 8 ? BitConverter.ToInt64(data) : BitConverter.ToInt32(data);
                case 0x68:
                    return data[0] != 0;
                case 0x6D:
                    return BitConverter.ToDouble(data);
                case 0x6F:
                    return new DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(data)).AddMilliseconds(BitConverter.ToUInt32(data, 4) / 0.3);
                case 0x28:
                    return new DateTime(1, 1, 1).AddDays(data[0] | data[1] << 8 | data[2] << 16);
            }
            return encoding.GetString(data);
        }

        static string Text(BinaryReader request, int length)
        {
            return Encoding.Unicode.GetString(request.ReadBytes(2 * length));
        }

        /// <summary>
        /// The SQL Server type sent for a MariaDB value's type: int, float, datetime or nvarchar(max).
        /// </summary>
        static char Kind(Type type)
        {
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Boolean:
                case TypeCode.SByte:
                case TypeCode.Byte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                case TypeCode.UInt64:
                    return 'i';
                case TypeCode.Single:
                case TypeCode.Double:
                case TypeCode.Decimal:
                    return 'f';
                case TypeCode.DateTime:
                    return 'd';
            }
            return 's';
        }

        /// <summary>
        /// Writes the tokens of an answer.
        /// </summary>
        class Tokens
        {
            MemoryStream data = new MemoryStream();

            public byte[] ToArray() => data.ToArray();

            public Tokens Bytes(params byte[] bytes)
            {
                data.Write(bytes);
                return this;
            }

            public Tokens UInt16(int value) => Bytes((byte)value, (byte)(value >> 8));

            public Tokens Int32(long value) => Bytes(BitConverter.GetBytes((int)value));

            public Tokens BVarChar(string text) => Bytes((byte)text.Length).Bytes(Encoding.Unicode.GetBytes(text));

            public Tokens Done(byte token, int status, long rows) => Bytes(token).UInt16(status).UInt16(0xC1).Bytes(BitConverter.GetBytes(rows));

            public Tokens Type(char kind)
            {
                return kind == 'i' ? Bytes(0x26, 4) : kind == 'f' ? Bytes(0x6D, 8) : kind == 'd' ? Bytes(0x6F, 8) : Bytes(0xE7, 0xFF, 0xFF).Bytes(Collation);
            }

            public Tokens Value(char kind, object value)
            {
                if (value == null || value is DBNull)
                {
                    return kind == 's' ? Bytes(BitConverter.GetBytes(ulong.MaxValue)) : Bytes(0);
                }
                switch (kind)
                {
                    case 'i':
                        return Bytes(4).Int32(Convert.ToInt32(value));
                    case 'f':
                        return Bytes(8).Bytes(BitConverter.GetBytes(Convert.ToDouble(value)));
                    case 'd':
                        DateTime time = (DateTime)value;
                        return Bytes(8).Int32((time.Date - new DateTime(1900, 1, 1)).Days).Int32((long)Math.Round(time.TimeOfDay.TotalMilliseconds * 0.3));
                }
                byte[] text = Encoding.Unicode.GetBytes(Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
                Bytes(BitConverter.GetBytes((ulong)text.Length));
                if (text.Length > 0)
                {
                    Bytes(BitConverter.GetBytes(text.Length)).Bytes(text);
                }
                return Bytes(0, 0, 0, 0);
            }

            /// <summary>
            /// COLMETADATA, a ROW a row and DONEINPROC for one result set of the procedure.
            /// </summary>
            public void ResultSet(MySqlDataReader reader)
            {
                if (reader.FieldCount == 0)
                {
                    return;
                }
                char[] kinds = Enumerable.Range(0, reader.FieldCount).Select(i => Kind(reader.GetFieldType(i))).ToArray();
                Bytes(0x81).UInt16(kinds.Length);
                for (int i = 0; i < kinds.Length; i++)
                {
                    Int32(0).UInt16(1).Type(kinds[i]).BVarChar(reader.GetName(i));
                }
                long rows = 0;
                for (; reader.Read(); rows++)
                {
                    Bytes(0xD1);
                    for (int i = 0; i < kinds.Length; i++)
                    {
                        Value(kinds[i], reader.GetValue(i));
                    }
                }
                Done(0xFF, 0x11, rows);
            }
        }
    }
}
