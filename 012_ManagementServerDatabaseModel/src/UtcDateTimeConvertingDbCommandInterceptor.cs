/*
 * Marks every DateTime read through a query as UTC without changing its clock value.
 * ReaderExecuted replaces each successful query's data reader with a private wrapper. The wrapper
 * forwards every call to the inner reader and changes only the DateTime values returned by
 * GetDateTime, GetValue, GetValues and the two indexers.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Data.Entity.Infrastructure.Interception;

namespace ManagementServer.Database.Model
{
    /// <summary>
    /// Every date the database stores is UTC, but the stores hand them back without a kind. This
    /// interceptor wraps each query's reader so that the dates it returns are marked
    /// <see cref="DateTimeKind.Utc"/>.
    /// </summary>
    public class UtcDateTimeConvertingDbCommandInterceptor : DbCommandInterceptor
    {
        /// <summary>
        /// Runs after the command has produced its reader. Only a non-null result with no exception
        /// is wrapped. A failed command keeps its exception and result untouched, so the original
        /// error is what gets reported.
        /// </summary>
        public override void ReaderExecuted(DbCommand command, DbCommandInterceptionContext<DbDataReader> interceptionContext)
        {
            if (interceptionContext.Result != null && interceptionContext.Exception == null)
            {
                // Assigning Result makes the caller read from the wrapper instead of the original
                // reader. From then on the wrapper owns the original reader and disposes it.
                interceptionContext.Result = new UtcDateTimeConvertingDbDataReader(interceptionContext.Result);
            }
        }

        private class UtcDateTimeConvertingDbDataReader : DbDataReader
        {
            /// <summary>
            /// The wrapped reader. Every member that does not concern dates forwards straight to
            /// it.
            /// </summary>
            private readonly DbDataReader reader;

            public UtcDateTimeConvertingDbDataReader(DbDataReader reader)
            {
                this.reader = reader;
            }

            /// <summary>
            /// SpecifyKind only relabels the value. A stored 10:00 with Unspecified kind comes back
            /// as 10:00 Utc and is not shifted by any local offset.
            /// </summary>
            public override DateTime GetDateTime(int ordinal) => DateTime.SpecifyKind(reader.GetDateTime(ordinal), DateTimeKind.Utc);

            public override object GetValue(int ordinal)
            {
                var value = reader.GetValue(ordinal);
                // DBNull and every value that is not a DateTime, including DateTimeOffset, pass
                // through unchanged.
                return value is DateTime dateTime ? DateTime.SpecifyKind(dateTime, DateTimeKind.Utc) : value;
            }

            public override int GetValues(object[] values)
            {
                // The inner reader fills at most values.Length slots and returns how many it
                // filled, and only those slots are converted. For example, a 3-column row read
                // into a 5-slot array leaves slots 3 and 4 as the caller set them.
                var count = reader.GetValues(values);
                for (var i = 0; i < count; i++)
                {
                    if (values[i] is DateTime dateTime)
                    {
                        values[i] = DateTime.SpecifyKind(dateTime, DateTimeKind.Utc);
                    }
                }

                return count;
            }

            /// <summary>
            /// Both indexers go through GetValue, so a column read by index or by name also gets
            /// the Utc kind.
            /// </summary>
            public override object this[int ordinal] => GetValue(ordinal);
            public override object this[string name] => GetValue(GetOrdinal(name));
            public override int Depth => reader.Depth;
            public override int FieldCount => reader.FieldCount;
            public override bool HasRows => reader.HasRows;
            public override bool IsClosed => reader.IsClosed;
            public override int RecordsAffected => reader.RecordsAffected;
            public override int VisibleFieldCount => reader.VisibleFieldCount;
            public override bool GetBoolean(int ordinal) => reader.GetBoolean(ordinal);
            public override byte GetByte(int ordinal) => reader.GetByte(ordinal);
            public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) => reader.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length);
            public override char GetChar(int ordinal) => reader.GetChar(ordinal);
            public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) => reader.GetChars(ordinal, dataOffset, buffer, bufferOffset, length);
            public override string GetDataTypeName(int ordinal) => reader.GetDataTypeName(ordinal);
            public override decimal GetDecimal(int ordinal) => reader.GetDecimal(ordinal);
            public override double GetDouble(int ordinal) => reader.GetDouble(ordinal);
            /// <summary>
            /// Built over the wrapper rather than the inner reader, so the records it yields are
            /// read through this class.
            /// </summary>
            public override IEnumerator GetEnumerator() => new DbEnumerator(this);
            public override Type GetFieldType(int ordinal) => reader.GetFieldType(ordinal);
            public override float GetFloat(int ordinal) => reader.GetFloat(ordinal);
            public override Guid GetGuid(int ordinal) => reader.GetGuid(ordinal);
            public override short GetInt16(int ordinal) => reader.GetInt16(ordinal);
            public override int GetInt32(int ordinal) => reader.GetInt32(ordinal);
            public override long GetInt64(int ordinal) => reader.GetInt64(ordinal);
            public override string GetName(int ordinal) => reader.GetName(ordinal);
            public override int GetOrdinal(string name) => reader.GetOrdinal(name);
            public override DataTable GetSchemaTable() => reader.GetSchemaTable();
            public override string GetString(int ordinal) => reader.GetString(ordinal);
            public override bool IsDBNull(int ordinal) => reader.IsDBNull(ordinal);
            public override bool NextResult() => reader.NextResult();
            public override bool Read() => reader.Read();
            public override void Close() => reader.Close();

            /// <summary>
            /// Disposing the wrapper also disposes the inner reader, because the wrapper replaced
            /// it as the reader the caller holds.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                if (disposing)
                {
                    reader.Dispose();
                }

                base.Dispose(disposing);
            }
        }
    }
}
