using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;

namespace Welvolor.SalesDataProcessor.Service.Mapping
{
    /// <summary>
    /// A forward-only data reader over a sequence of records, so they can be bulk copied; derived
    /// readers give the field count and the value of each field by ordinal.
    /// </summary>
    public abstract class EnumerableDbDataReader<T> : DbDataReader
    {
        private readonly IEnumerator<T> _enumerator;
        private bool _closed;

        protected EnumerableDbDataReader(IEnumerable<T> list)
        {
            _enumerator = list.GetEnumerator();
        }

        protected abstract object GetValue(T record, int ordinal);

        public override bool Read() => !_closed && _enumerator.MoveNext();

        public override object GetValue(int ordinal) => GetValue(_enumerator.Current, ordinal) ?? DBNull.Value;

        public override int GetValues(object[] values)
        {
            var count = Math.Min(values.Length, FieldCount);
            for (var i = 0; i < count; i++)
            {
                values[i] = GetValue(i);
            }

            return count;
        }

        public override bool IsDBNull(int ordinal) => GetValue(ordinal) == DBNull.Value;

        public override object this[int ordinal] => GetValue(ordinal);

        public override object this[string name] => GetValue(GetOrdinal(name));

        public override string GetName(int ordinal) => "Field" + ordinal;

        public override int GetOrdinal(string name)
        {
            for (var i = 0; i < FieldCount; i++)
            {
                if (string.Equals(GetName(i), name, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }

            throw new IndexOutOfRangeException(name);
        }

        public override Type GetFieldType(int ordinal) => (GetValue(ordinal) is var v && v != DBNull.Value ? v.GetType() : typeof(object));

        public override string GetDataTypeName(int ordinal) => GetFieldType(ordinal).Name;

        public override bool GetBoolean(int ordinal) => (bool)GetValue(ordinal);
        public override byte GetByte(int ordinal) => (byte)GetValue(ordinal);
        public override char GetChar(int ordinal) => (char)GetValue(ordinal);
        public override DateTime GetDateTime(int ordinal) => (DateTime)GetValue(ordinal);
        public override decimal GetDecimal(int ordinal) => Convert.ToDecimal(GetValue(ordinal));
        public override double GetDouble(int ordinal) => Convert.ToDouble(GetValue(ordinal));
        public override float GetFloat(int ordinal) => Convert.ToSingle(GetValue(ordinal));
        public override Guid GetGuid(int ordinal) => (Guid)GetValue(ordinal);
        public override short GetInt16(int ordinal) => Convert.ToInt16(GetValue(ordinal));
        public override int GetInt32(int ordinal) => Convert.ToInt32(GetValue(ordinal));
        public override long GetInt64(int ordinal) => Convert.ToInt64(GetValue(ordinal));
        public override string GetString(int ordinal) => (string)GetValue(ordinal);

        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length)
            => CopyTo((byte[])GetValue(ordinal), dataOffset, buffer, bufferOffset, length);

        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length)
            => CopyTo(((string)GetValue(ordinal)).ToCharArray(), dataOffset, buffer, bufferOffset, length);

        private static long CopyTo<TItem>(TItem[] source, long dataOffset, TItem[] buffer, int bufferOffset, int length)
        {
            if (buffer == null)
            {
                return source.Length;
            }

            var count = (int)Math.Max(0, Math.Min(length, source.Length - dataOffset));
            Array.Copy(source, dataOffset, buffer, bufferOffset, count);
            return count;
        }

        public override int Depth => 0;
        public override bool HasRows => true;
        public override bool IsClosed => _closed;
        public override int RecordsAffected => -1;
        public override bool NextResult() => false;
        public override IEnumerator GetEnumerator() => new DbEnumerator(this);

        public override void Close()
        {
            _closed = true;
            _enumerator.Dispose();
        }
    }
}
