/*
 * Wraps a single enumerator of the items. Read moves it to the next item, and every getter goes
 * through GetValue(int), which checks the ordinal against the subclass's FieldCount and asks the
 * subclass for the current item's value. Typed getters convert that value with Convert, and names
 * are just ordinal digits. Close or Dispose ends the enumeration for good.
 */
using System.Collections;
using System.Data.Common;

namespace Dalnetix.Core.Dao;

/// <summary>
/// A forward-only reader over a sequence of objects, one row per item, for bulk copies. A subclass
/// gives the column count and the value of each column by ordinal; a null value reads as a
/// database null.
/// </summary>
public abstract class EnumerableDbDataReader<T> : DbDataReader
{
    /// <summary>
    /// Taken once in the constructor and never reset, so the items can be walked only once; values
    /// are meant to be read after Read has returned true.
    /// </summary>
    private readonly IEnumerator<T> _enumerator;
    /// <summary>
    /// Set by Close; after that, Read throws and a second Close does nothing.
    /// </summary>
    private bool _closed;

    protected EnumerableDbDataReader(IEnumerable<T> list)
    {
        _enumerator = list.GetEnumerator();
    }

    protected abstract object GetValue(T item, int ordinal);

    public override object GetValue(int ordinal)
    {
        // The range is checked here against FieldCount, before the subclass is asked for a value.
        if (ordinal < 0 || ordinal >= FieldCount)
            throw new IndexOutOfRangeException(ordinal.ToString());
        return GetValue(_enumerator.Current, ordinal) ?? DBNull.Value;
    }

    public override bool Read()
    {
        if (_closed)
            throw new InvalidOperationException("The reader is closed.");
        return _enumerator.MoveNext();
    }

    public override void Close()
    {
        if (!_closed)
        {
            _closed = true;
            // Disposing the enumerator releases the source sequence; the flag set just above keeps
            // this from happening twice.
            _enumerator.Dispose();
        }
    }

    protected override void Dispose(bool disposing)
    {
        // Only an explicit Dispose closes the reader; the finalizer path (disposing false) leaves
        // the enumerator alone.
        if (disposing)
            Close();
        base.Dispose(disposing);
    }

    public override int GetValues(object[] values)
    {
        // Fills at most one row's worth: an array of 30 with 26 columns gets 26 values and returns
        // 26.
        int n = Math.Min(values.Length, FieldCount);
        for (int i = 0; i < n; i++)
            values[i] = GetValue(i);
        return n;
    }

    /// <summary>
    /// Asks the subclass for the value again, so each check recomputes it.
    /// </summary>
    public override bool IsDBNull(int ordinal) => GetValue(ordinal) == DBNull.Value;

    public override object this[int ordinal] => GetValue(ordinal);

    public override object this[string name] => GetValue(GetOrdinal(name));

    /// <summary>
    /// Columns have no names; a column is named by its ordinal.
    /// </summary>
    public override string GetName(int ordinal) => ordinal.ToString();

    public override int GetOrdinal(string name)
    {
        // Only the ordinal's own text is accepted, matching GetName: "3" gives 3 when there are
        // more than 3 columns, and any other name throws.
        if (int.TryParse(name, out int ordinal) && ordinal >= 0 && ordinal < FieldCount)
            return ordinal;
        throw new IndexOutOfRangeException(name);
    }

    public override Type GetFieldType(int ordinal)
    {
        var value = GetValue(ordinal);
        // Taken from the current row's value, so a column that is null in this row reports object.
        return value == DBNull.Value ? typeof(object) : value.GetType();
    }

    public override string GetDataTypeName(int ordinal) => GetFieldType(ordinal).Name;

    public override bool GetBoolean(int ordinal) => Convert.ToBoolean(GetValue(ordinal));
    public override byte GetByte(int ordinal) => Convert.ToByte(GetValue(ordinal));
    public override char GetChar(int ordinal) => Convert.ToChar(GetValue(ordinal));
    public override DateTime GetDateTime(int ordinal) => Convert.ToDateTime(GetValue(ordinal));
    public override decimal GetDecimal(int ordinal) => Convert.ToDecimal(GetValue(ordinal));
    public override double GetDouble(int ordinal) => Convert.ToDouble(GetValue(ordinal));
    public override float GetFloat(int ordinal) => Convert.ToSingle(GetValue(ordinal));
    /// <summary>
    /// A cast rather than a conversion, so the value must be a boxed Guid; a database null throws.
    /// </summary>
    public override Guid GetGuid(int ordinal) => (Guid)GetValue(ordinal);
    public override short GetInt16(int ordinal) => Convert.ToInt16(GetValue(ordinal));
    public override int GetInt32(int ordinal) => Convert.ToInt32(GetValue(ordinal));
    public override long GetInt64(int ordinal) => Convert.ToInt64(GetValue(ordinal));
    public override string GetString(int ordinal) => Convert.ToString(GetValue(ordinal));

    public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length)
    {
        var bytes = (byte[])GetValue(ordinal);
        if (buffer == null)
            return bytes.Length;
        // Copies what is left from dataOffset, capped at length. With 10 bytes, dataOffset 8 and
        // length 5, it copies min(5, 2) = 2, and an offset past the end gives 0.
        int n = (int)Math.Max(0, Math.Min(length, bytes.Length - dataOffset));
        Array.Copy(bytes, dataOffset, buffer, bufferOffset, n);
        return n;
    }

    public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length)
    {
        var chars = GetString(ordinal).ToCharArray();
        if (buffer == null)
            return chars.Length;
        int n = (int)Math.Max(0, Math.Min(length, chars.Length - dataOffset));
        Array.Copy(chars, dataOffset, buffer, bufferOffset, n);
        return n;
    }

    public override int Depth => 0;
    public override bool HasRows => true;
    public override bool IsClosed => _closed;
    public override int RecordsAffected => -1;
    public override bool NextResult() => false;

    /// <summary>
    /// Enumerating the reader walks the same rows through Read, so it also consumes the single
    /// pass.
    /// </summary>
    public override IEnumerator GetEnumerator() => new DbEnumerator(this);
}
