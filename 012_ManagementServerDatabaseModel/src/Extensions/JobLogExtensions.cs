/*
 * Inserts one job log row, whose contents come from a stream, into the job_log table through the
 * context's own connection. SQL Server gets a single parameterized insert with the stream as the
 * value. SQLite gets a row with a zero-filled blob of the given length, and the stream is then
 * copied into that blob in chunks. The connection is opened only if needed and is returned to the
 * state it had on entry.
 */
using System;
using System.IO;

namespace ManagementServer.Database.Model.Extensions
{
    public static class JobLogExtensions
    {
        public static void InsertJobLog(this ManagementServerDatabase context, long jobId, long logFileLengthInBytes, int logFileType, Stream logFileContents)
        {
            System.Data.Common.DbConnection connection = context.Database.Connection;
            // The state is captured before opening so that the finally block closes the connection
            // only when this method opened it, leaving a caller's open connection alone.
            var connectionState = connection.State;

            try
            {
                if (connectionState != System.Data.ConnectionState.Open)
                {
                    connection.Open();
                }
                // Any other kind of connection matches neither branch, so nothing is inserted and
                // no error is raised.
                if (connection is System.Data.SqlClient.SqlConnection)
                {
                    using (var command = connection.CreateCommand())
                    {
                        command.CommandText = "INSERT INTO [job_log] (JobId, JobTypeId, JobLog) VALUES (@JobId, @JobTypeId, @JobLog)";
                        // A timeout of 0 lets the command run with no time limit, because large
                        // logs can take a long time to write.
                        command.CommandTimeout = 0;

                        var jobIdParameter = command.CreateParameter();
                        jobIdParameter.ParameterName = "@JobId";
                        jobIdParameter.DbType = System.Data.DbType.Int64;
                        jobIdParameter.Value = jobId;

                        command.Parameters.Add(jobIdParameter);

                        var logTypeIdParameter = command.CreateParameter();
                        logTypeIdParameter.ParameterName = "@JobTypeId";
                        logTypeIdParameter.DbType = System.Data.DbType.Int32;
                        logTypeIdParameter.Value = logFileType;

                        command.Parameters.Add(logTypeIdParameter);

                        var blobParameter = command.CreateParameter();
                        blobParameter.ParameterName = "@JobLog";
                        blobParameter.DbType = System.Data.DbType.Binary;
                        // Size -1 marks an unbounded binary value. The stream itself is the value,
                        // so SqlClient reads the log from it while the command runs.
                        blobParameter.Size = -1;
                        blobParameter.Value = logFileContents;

                        command.Parameters.Add(blobParameter);

                        command.ExecuteNonQuery();
                    }
                }
                else if (connection is System.Data.SQLite.SQLiteConnection)
                {
                    long jobLogId = -1;
                    using (var command = connection.CreateCommand() as System.Data.SQLite.SQLiteCommand)
                    {
                        // zeroblob reserves logFileLengthInBytes bytes. Incremental blob writes
                        // cannot make a blob larger, so this length must cover the whole stream.
                        // The second statement returns the new row's rowid.
                        command.CommandText = string.Format("INSERT INTO [job_log] (JobId, JobTypeId, JobLog) VALUES (@JobId, @JobTypeId, zeroblob({0})); SELECT last_insert_rowid();", logFileLengthInBytes);
                        command.CommandTimeout = 0;

                        var jobIdParameter = command.CreateParameter();
                        jobIdParameter.ParameterName = "@JobId";
                        jobIdParameter.DbType = System.Data.DbType.Int64;
                        jobIdParameter.Value = jobId;

                        command.Parameters.Add(jobIdParameter);

                        var logTypeIdParameter = command.CreateParameter();
                        logTypeIdParameter.ParameterName = "@JobTypeId";
                        logTypeIdParameter.DbType = System.Data.DbType.Int32;
                        logTypeIdParameter.Value = logFileType;

                        command.Parameters.Add(logTypeIdParameter);

                        jobLogId = (long)command.ExecuteScalar();
                    }

                    // Sets the chunk size for copying the stream. For example, with 4096 and a
                    // 10,000-byte log, the loop below writes 4096 bytes at offset 0, 4096 at 4096,
                    // and 1808 at 8192.
                    int bufferSize = context.application_settings.GetAgentLogReadBufferSizeInBytes();
                    using (var command = connection.CreateCommand() as System.Data.SQLite.SQLiteCommand)
                    {
                        command.CommandText = $"SELECT rowid, JobLog FROM [job_log] WHERE rowid = {jobLogId}";
                        command.CommandTimeout = 0;
                        // KeyInfo brings the rowid along with the result, which SQLiteBlob.Create
                        // needs in order to open the blob of this row.
                        using (var reader = command.ExecuteReader(System.Data.CommandBehavior.KeyInfo))
                        {
                            if (reader.Read())
                            {
                                // Column 1 is JobLog. The false opens the blob for writing.
                                using (var blob = System.Data.SQLite.SQLiteBlob.Create(reader, 1, false))
                                {
                                    byte[] buffer = new byte[bufferSize];
                                    int blobBytesRead = -1;
                                    int offset = 0;
                                    while ((blobBytesRead = logFileContents.Read(buffer, 0, buffer.Length)) > 0)
                                    {
                                        // The second argument is the number of bytes read in this
                                        // pass. The third is where they go in the blob, so each
                                        // chunk lands directly after the previous one.
                                        blob.Write(buffer, blobBytesRead, offset);
                                        offset += blobBytesRead;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                if (connectionState != System.Data.ConnectionState.Open)
                {
                    connection.Close();
                }
            }
        }
    }
}
