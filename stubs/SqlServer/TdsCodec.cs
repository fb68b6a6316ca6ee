// Stand-in for SQL Server: the TDS tokens it writes and the RPC parameters it reads (little-endian throughout).
using System.Globalization;
using System.Text;

namespace SqlServer;

public sealed class TdsWriter
{
    public const byte DoneToken = 0xFD, DoneProcToken = 0xFE, DoneInProcToken = 0xFF;
    public const ushort DoneMore = 0x01, DoneError = 0x02, DoneCount = 0x10, DoneAttention = 0x20, SelectCommand = 0xC1;

    /// <summary>
    /// Latin1_General_CI_AS: LCID 0x0409, case-insensitive, sort id 52.
    /// </summary>
    private static readonly byte[] Collation = [0x09, 0x04, 0xD0, 0x00, 0x34];

    private readonly MemoryStream _buffer = new();

    public byte[] ToArray() => _buffer.ToArray();

    public TdsWriter Bytes(ReadOnlySpan<byte> bytes)
    {
        _buffer.Write(bytes);
        return this;
    }

    private TdsWriter Byte(int value) => Bytes([(byte)value]);
    private TdsWriter UShort(int value) => Bytes(BitConverter.GetBytes((ushort)value));
    private TdsWriter Int(int value) => Bytes(BitConverter.GetBytes(value));
    private TdsWriter Long(long value) => Bytes(BitConverter.GetBytes(value));
    private TdsWriter BVarChar(string text) => Byte(text.Length).Bytes(Encoding.Unicode.GetBytes(text));

    /// <summary>
    /// A token whose body follows a USHORT length.
    /// </summary>
    private TdsWriter Token(byte token, Action<TdsWriter> body)
    {
        var inner = new TdsWriter();
        body(inner);
        return Byte(token).UShort((int)inner._buffer.Length).Bytes(inner.ToArray());
    }

    public TdsWriter EnvChangeDatabase(string database) => Token(0xE3, w => w.Byte(1).BVarChar(database).BVarChar("master"));
    public TdsWriter EnvChangeCollation() => Token(0xE3, w => w.Byte(7).Byte(Collation.Length).Bytes(Collation).Byte(0));
    public TdsWriter LoginAck() => Token(0xAD, w => w.Byte(1).Bytes([0x74, 0, 0, 4]).BVarChar("SQL Server stand-in").Bytes([16, 0, 0, 0]));
    public TdsWriter ReturnStatus(int status) => Byte(0x79).Int(status);
    public TdsWriter Done(byte token, ushort status, ushort command, long count) => Byte(token).UShort(status).UShort(command).Long(count);

    /// <summary>
    /// An error of severity 16, which a client raises as an exception with this message.
    /// </summary>
    public TdsWriter Error(string message) => Token(0xAA, w => w.Int(50000).Byte(1).Byte(16)
        .UShort(message.Length).Bytes(Encoding.Unicode.GetBytes(message)).BVarChar("").BVarChar("").Int(1));

    /// <summary>
    /// COLMETADATA and one ROW a row. A column whose values are all integers is int (bigint when one
    /// does not fit in an int), any other column nvarchar(max).
    /// </summary>
    public TdsWriter ResultSet(string[] names, List<object?[]> rows)
    {
        var sizes = new int[names.Length];
        Byte(0x81).UShort(names.Length);
        for (var i = 0; i < names.Length; i++)
        {
            var values = rows.Select(row => row[i]).Where(value => value != null).ToList();
            sizes[i] = values.Count == 0 || !values.All(value => value is long) ? 0
                : values.All(value => (long)value! is >= int.MinValue and <= int.MaxValue) ? 4 : 8;
            Int(0).UShort(1); // user type; flags: nullable
            if (sizes[i] > 0)
            {
                Byte(0x26).Byte(sizes[i]); // INTN
            }
            else
            {
                Byte(0xE7).UShort(0xFFFF).Bytes(Collation); // NVARCHAR(MAX)
            }
            BVarChar(names[i]);
        }
        foreach (var row in rows)
        {
            Byte(0xD1);
            for (var i = 0; i < row.Length; i++)
            {
                if (sizes[i] == 4 && row[i] is long small)
                {
                    Byte(4).Int((int)small);
                }
                else if (sizes[i] == 8 && row[i] is long value)
                {
                    Byte(8).Long(value);
                }
                else if (sizes[i] > 0)
                {
                    Byte(0);
                }
                else if (row[i] is null)
                {
                    Long(-1);
                }
                else
                {
                    // Partially length-prefixed: the total length, the data as one chunk, a zero-length chunk.
                    var bytes = Encoding.Unicode.GetBytes(Convert.ToString(row[i], CultureInfo.InvariantCulture)!);
                    Long(bytes.Length);
                    if (bytes.Length > 0)
                    {
                        Int(bytes.Length).Bytes(bytes);
                    }
                    Int(0);
                }
            }
        }
        return this;
    }
}

public sealed class TdsReader(byte[] data, int position)
{
    public bool AtEnd => position >= data.Length;

    public byte Byte() => data[position++];

    public ushort UShort() => BitConverter.ToUInt16(Take(2));

    public string Chars(int count) => Encoding.Unicode.GetString(Take(2 * count));

    private byte[] Take(int count)
    {
        var bytes = data.AsSpan(position, count).ToArray();
        position += count;
        return bytes;
    }

    /// <summary>
    /// An RPC parameter: its name, status flags, type info and value. Integer and character types are read.
    /// </summary>
    public (string Name, object? Value) Parameter()
    {
        var name = Chars(Byte());
        Byte(); // status flags
        var type = Byte();
        if (type == 0x26) // INTN
        {
            Byte(); // maximum length
            var bytes = Take(Byte());
            object? value = bytes.Length switch
            {
                0 => null,
                1 => bytes[0],
                2 => BitConverter.ToInt16(bytes),
                4 => BitConverter.ToInt32(bytes),
                _ => BitConverter.ToInt64(bytes)
            };
            return (name, value);
        }
        if (type is 0xE7 or 0xA7) // NVARCHAR, VARCHAR
        {
            var maxLength = UShort();
            Take(5); // collation
            var bytes = maxLength == 0xFFFF ? PartiallyLengthPrefixed() : UShort() is var length and not 0xFFFF ? Take(length) : null;
            return (name, bytes == null ? null : type == 0xE7 ? Encoding.Unicode.GetString(bytes) : Encoding.Latin1.GetString(bytes));
        }
        throw new NotSupportedException("The SQL Server stand-in does not read parameters of TDS type 0x" + type.ToString("X2") + ".");
    }

    private byte[]? PartiallyLengthPrefixed()
    {
        if (BitConverter.ToUInt64(Take(8)) == ulong.MaxValue)
        {
            return null;
        }
        var bytes = new MemoryStream();
        for (int chunk; (chunk = BitConverter.ToInt32(Take(4))) != 0;)
        {
            bytes.Write(Take(chunk));
        }
        return bytes.ToArray();
    }
}
