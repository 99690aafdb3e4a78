// Stands in for EFCache's CachedResults and CachingReader: the rows of one query held in memory
// and read back through a DbDataReader.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;

namespace EFCache
{
    internal class CachedResults
    {
        public string[] Names;
        public Type[] FieldTypes;
        public string[] DataTypeNames;
        public List<object[]> Rows = new List<object[]>();
        public int RecordsAffected;

        public static CachedResults Read(DbDataReader reader)
        {
            var results = new CachedResults
            {
                Names = new string[reader.FieldCount],
                FieldTypes = new Type[reader.FieldCount],
                DataTypeNames = new string[reader.FieldCount],
            };

            for (var i = 0; i < reader.FieldCount; i++)
            {
                results.Names[i] = reader.GetName(i);
                results.FieldTypes[i] = reader.GetFieldType(i);
                results.DataTypeNames[i] = reader.GetDataTypeName(i);
            }

            while (reader.Read())
            {
                var row = new object[reader.FieldCount];
                reader.GetValues(row);
                results.Rows.Add(row);
            }

            results.RecordsAffected = reader.RecordsAffected;
            return results;
        }
    }

    internal class CachingReader : DbDataReader
    {
        private readonly CachedResults results;
        private int position = -1;
        private bool closed;

        public CachingReader(CachedResults results)
        {
            this.results = results;
        }

        private object[] Row => results.Rows[position];

        public override int Depth => 0;
        public override int FieldCount => results.Names.Length;
        public override bool HasRows => results.Rows.Count > 0;
        public override bool IsClosed => closed;
        public override int RecordsAffected => results.RecordsAffected;
        public override object this[int ordinal] => GetValue(ordinal);
        public override object this[string name] => GetValue(GetOrdinal(name));

        public override bool Read() => ++position < results.Rows.Count;
        public override bool NextResult() => false;
        public override void Close() => closed = true;
        public override DataTable GetSchemaTable() => throw new NotSupportedException();
        public override IEnumerator GetEnumerator() => new DbEnumerator(this);

        public override string GetName(int ordinal) => results.Names[ordinal];
        public override Type GetFieldType(int ordinal) => results.FieldTypes[ordinal];
        public override string GetDataTypeName(int ordinal) => results.DataTypeNames[ordinal];
        public override int GetOrdinal(string name) => Array.FindIndex(results.Names, x => string.Equals(x, name, StringComparison.OrdinalIgnoreCase));

        public override object GetValue(int ordinal) => Row[ordinal];
        public override bool IsDBNull(int ordinal) => Row[ordinal] == null || Row[ordinal] is DBNull;

        public override int GetValues(object[] values)
        {
            var count = Math.Min(values.Length, FieldCount);
            Array.Copy(Row, values, count);
            return count;
        }

        public override bool GetBoolean(int ordinal) => Convert.ToBoolean(Row[ordinal], CultureInfo.InvariantCulture);
        public override byte GetByte(int ordinal) => Convert.ToByte(Row[ordinal], CultureInfo.InvariantCulture);
        public override char GetChar(int ordinal) => Convert.ToChar(Row[ordinal], CultureInfo.InvariantCulture);
        public override DateTime GetDateTime(int ordinal) => Convert.ToDateTime(Row[ordinal], CultureInfo.InvariantCulture);
        public override decimal GetDecimal(int ordinal) => Convert.ToDecimal(Row[ordinal], CultureInfo.InvariantCulture);
        public override double GetDouble(int ordinal) => Convert.ToDouble(Row[ordinal], CultureInfo.InvariantCulture);
        public override float GetFloat(int ordinal) => Convert.ToSingle(Row[ordinal], CultureInfo.InvariantCulture);
        public override short GetInt16(int ordinal) => Convert.ToInt16(Row[ordinal], CultureInfo.InvariantCulture);
        public override int GetInt32(int ordinal) => Convert.ToInt32(Row[ordinal], CultureInfo.InvariantCulture);
        public override long GetInt64(int ordinal) => Convert.ToInt64(Row[ordinal], CultureInfo.InvariantCulture);
        public override string GetString(int ordinal) => Convert.ToString(Row[ordinal], CultureInfo.InvariantCulture);

        public override Guid GetGuid(int ordinal)
        {
            var value = Row[ordinal];
            return value is Guid guid ? guid : value is byte[] bytes ? new Guid(bytes) : Guid.Parse(value.ToString());
        }

        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length)
        {
            var bytes = (byte[])Row[ordinal];
            if (buffer == null)
            {
                return bytes.Length;
            }

            var count = (int)Math.Max(0, Math.Min(length, bytes.Length - dataOffset));
            Array.Copy(bytes, dataOffset, buffer, bufferOffset, count);
            return count;
        }

        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length)
        {
            var chars = GetString(ordinal).ToCharArray();
            if (buffer == null)
            {
                return chars.Length;
            }

            var count = (int)Math.Max(0, Math.Min(length, chars.Length - dataOffset));
            Array.Copy(chars, dataOffset, buffer, bufferOffset, count);
            return count;
        }
    }
}
