// Stand-in for dBASE.NET's Dbf (not served): a real reader of dBASE III/IV/FoxPro .dbf files.
// Values: C -> string (trailing padding removed), N and F -> double, D -> DateTime, L -> bool,
// I -> int; a blank N, F, D or L value is null; other types come as their trimmed text.
// Records marked deleted are skipped. Memo files (.dbt/.fpt) are not read.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace dBASE.NET
{
    public class Dbf
    {
        private const byte HeaderEnd = 0x0D;
        private const byte FileEnd = 0x1A;
        private const byte Deleted = (byte)'*';

        private readonly Encoding _encoding;

        /// <param name="encoding">Decodes the text of field names and character values.</param>
        public Dbf(Encoding encoding)
        {
            _encoding = encoding;
        }

        public List<DbfField> Fields { get; } = new List<DbfField>();

        public List<DbfRecord> Records { get; } = new List<DbfRecord>();

        /// <summary>
        /// Reads the whole file: the field list from its header, then every record that is not
        /// deleted. What was read before is replaced.
        /// </summary>
        public void Read(string path)
        {
            Fields.Clear();
            Records.Clear();

            var data = File.ReadAllBytes(path);
            if (data.Length < 32)
                throw new InvalidDataException($"'{path}' is too short to be a dBASE file.");

            int recordCount = BitConverter.ToInt32(data, 4);
            int headerLength = BitConverter.ToUInt16(data, 8);
            int recordLength = BitConverter.ToUInt16(data, 10);

            // Field descriptors: 32 bytes each from offset 32, up to the 0x0D terminator.
            for (int pos = 32; pos + 32 <= headerLength && pos < data.Length && data[pos] != HeaderEnd; pos += 32)
            {
                int zero = Array.IndexOf(data, (byte)0, pos, 11);
                string name = _encoding.GetString(data, pos, zero >= 0 ? zero - pos : 11).Trim();
                Fields.Add(new DbfField(name, (char)data[pos + 11], data[pos + 16], Fields.Count));
            }

            for (int r = 0, start = headerLength; r < recordCount && start + recordLength <= data.Length; r++, start += recordLength)
            {
                if (data[start] == FileEnd)
                    break;
                if (data[start] == Deleted)
                    continue;

                var values = new object[Fields.Count];
                int offset = start + 1;
                foreach (var field in Fields)
                {
                    values[field.Index] = ReadValue(field, data, offset);
                    offset += field.Length;
                }
                Records.Add(new DbfRecord(Fields, values));
            }
        }

        private object ReadValue(DbfField field, byte[] data, int offset)
        {
            switch (field.Type)
            {
                case 'C':
                    return _encoding.GetString(data, offset, field.Length).TrimEnd(' ', '\0');
                case 'I':
                    return BitConverter.ToInt32(data, offset);
            }

            string text = Encoding.ASCII.GetString(data, offset, field.Length).Trim(' ', '\0');
            switch (field.Type)
            {
                case 'N':
                case 'F':
                    // Blank, or '*' filling a value too wide for the field: no number.
                    return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var number) ? number : null;
                case 'D':
                    return DateTime.TryParseExact(text, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var date) ? date : null;
                case 'L':
                    return text switch
                    {
                        "T" or "t" or "Y" or "y" => true,
                        "F" or "f" or "N" or "n" => false,
                        _ => null,
                    };
                default:
                    return _encoding.GetString(data, offset, field.Length).Trim(' ', '\0');
            }
        }
    }
}
