// Stand-in for SQL Server: one client connection, its TDS messages read and answered in turn.
using System.Text;
using Microsoft.Data.Sqlite;

namespace SqlServer;

public sealed class TdsSession(System.Net.Sockets.TcpClient client, string folder)
{
    private const byte PreLogin = 0x12, Login7 = 0x10, SqlBatch = 0x01, Rpc = 0x03, Attention = 0x06;
    private const ushort ProcIdExecuteSql = 10;

    private readonly Stream _stream = client.GetStream();
    private SqliteConnection? _database;

    public async Task RunAsync()
    {
        using (client)
        {
            try
            {
                while (await ReadMessageAsync() is var (type, data))
                {
                    await SendAsync(Answer(type, data));
                }
            }
            catch (IOException)
            {
                // The client closed the connection.
            }
            finally
            {
                _database?.Dispose();
            }
        }
    }

    private byte[] Answer(byte type, byte[] data)
    {
        var writer = new TdsWriter();
        switch (type)
        {
            case PreLogin:
                // Options VERSION, ENCRYPTION (2: not supported), INSTOPT, THREADID and MARS, then their data.
                byte[] options = [0x00, 0, 26, 0, 6, 0x01, 0, 32, 0, 1, 0x02, 0, 33, 0, 1, 0x03, 0, 34, 0, 0, 0x04, 0, 34, 0, 1, 0xFF];
                writer.Bytes(options).Bytes([16, 0, 0, 0, 0, 0]).Bytes([2, 0, 0]);
                break;
            case Login7:
                Login(data, writer);
                break;
            case SqlBatch:
                var start = SkipAllHeaders(data);
                Execute(Encoding.Unicode.GetString(data, start, data.Length - start), [], writer, false);
                break;
            case Rpc:
                ExecuteRpc(data, writer);
                break;
            case Attention:
                writer.Done(TdsWriter.DoneToken, TdsWriter.DoneAttention, 0, 0);
                break;
            default:
                writer.Error("The SQL Server stand-in does not handle TDS message type " + type + ".");
                writer.Done(TdsWriter.DoneToken, TdsWriter.DoneError, 0, 0);
                break;
        }
        return writer.ToArray();
    }

    /// <summary>
    /// Opens the SQLite file of the database that the login names and acknowledges the login.
    /// </summary>
    private void Login(byte[] data, TdsWriter writer)
    {
        // The database name's offset and length (in characters) stand at byte 68 of the login record.
        var database = Encoding.Unicode.GetString(data, BitConverter.ToUInt16(data, 68), 2 * BitConverter.ToUInt16(data, 70));
        if (database.Length == 0)
        {
            database = "master";
        }
        _database = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = Path.Combine(folder, database + ".db") }.ToString());
        _database.Open();
        writer.EnvChangeDatabase(database).EnvChangeCollation().LoginAck().Done(TdsWriter.DoneToken, 0, 0, 0);
    }

    private static int SkipAllHeaders(byte[] data) => BitConverter.ToInt32(data, 0);

    /// <summary>
    /// An sp_executesql call: the statement, the parameter declarations, then the parameter values.
    /// </summary>
    private void ExecuteRpc(byte[] data, TdsWriter writer)
    {
        var reader = new TdsReader(data, SkipAllHeaders(data));
        var nameLength = reader.UShort();
        var procedure = nameLength == 0xFFFF ? reader.UShort() == ProcIdExecuteSql ? "sp_executesql" : "" : reader.Chars(nameLength);
        reader.UShort(); // option flags
        var parameters = new List<(string Name, object? Value)>();
        try
        {
            if (!procedure.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
            {
                throw new NotSupportedException("The SQL Server stand-in runs only sp_executesql, not " + procedure + ".");
            }
            while (!reader.AtEnd)
            {
                parameters.Add(reader.Parameter());
            }
        }
        catch (Exception e)
        {
            writer.Error(e.Message).Done(TdsWriter.DoneProcToken, TdsWriter.DoneError, 0, 0);
            return;
        }
        Execute((string)parameters[0].Value!, parameters.Skip(2), writer, true);
    }

    /// <summary>
    /// Runs the SQL in SQLite and writes each result set, the row count and a final DONE; within a
    /// procedure call they are DONEINPROC, a return status and DONEPROC.
    /// </summary>
    private void Execute(string sql, IEnumerable<(string Name, object? Value)> parameters, TdsWriter writer, bool inProcedure)
    {
        var doneToken = inProcedure ? TdsWriter.DoneInProcToken : TdsWriter.DoneToken;
        try
        {
            using var command = _database!.CreateCommand();
            command.CommandText = sql;
            foreach (var (name, value) in parameters)
            {
                command.Parameters.AddWithValue(name, value ?? DBNull.Value);
            }
            using var reader = command.ExecuteReader();
            do
            {
                if (reader.FieldCount > 0)
                {
                    var rows = new List<object?[]>();
                    while (reader.Read())
                    {
                        var row = new object?[reader.FieldCount];
                        for (var i = 0; i < row.Length; i++)
                        {
                            row[i] = reader.IsDBNull(i) ? null : reader.GetValue(i);
                        }
                        rows.Add(row);
                    }
                    var names = Enumerable.Range(0, reader.FieldCount).Select(reader.GetName).ToArray();
                    writer.ResultSet(names, rows).Done(doneToken, TdsWriter.DoneMore | TdsWriter.DoneCount, TdsWriter.SelectCommand, rows.Count);
                }
            }
            while (reader.NextResult());
            var count = reader.RecordsAffected;
            writer.Done(doneToken, count >= 0 ? TdsWriter.DoneCount : (ushort)0, 0, Math.Max(count, 0));
        }
        catch (SqliteException e)
        {
            writer.Error(e.Message).Done(doneToken, TdsWriter.DoneError, 0, 0);
        }
        if (inProcedure)
        {
            writer.ReturnStatus(0).Done(TdsWriter.DoneProcToken, 0, 0, 0);
        }
    }

    /// <summary>
    /// Reads the packets of one message up to the one marked end-of-message; null when the client is gone.
    /// </summary>
    private async Task<(byte Type, byte[] Data)?> ReadMessageAsync()
    {
        var body = new MemoryStream();
        var header = new byte[8];
        do
        {
            if (await _stream.ReadAtLeastAsync(header, 8, throwOnEndOfStream: false) < 8)
            {
                return null;
            }
            var packet = new byte[(header[2] << 8 | header[3]) - 8];
            await _stream.ReadExactlyAsync(packet);
            body.Write(packet);
        }
        while ((header[1] & 0x01) == 0);
        return (header[0], body.ToArray());
    }

    /// <summary>
    /// Sends a tabular result in packets of at most 4096 bytes, the last marked end-of-message.
    /// </summary>
    private async Task SendAsync(byte[] data)
    {
        const int payload = 4096 - 8;
        var packetId = 1;
        var offset = 0;
        do
        {
            var length = Math.Min(payload, data.Length - offset);
            var last = offset + length == data.Length;
            byte[] header = [0x04, (byte)(last ? 1 : 0), (byte)((length + 8) >> 8), (byte)(length + 8), 0, 0, (byte)packetId++, 0];
            await _stream.WriteAsync(header);
            await _stream.WriteAsync(data.AsMemory(offset, length));
            offset += length;
        }
        while (offset < data.Length);
    }
}
