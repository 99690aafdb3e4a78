namespace OleDbHelper
{
    /// <summary>
    /// One file of a SQL Server database (data, log or filestream; see <see cref="DatabaseFileTypes"/>),
    /// as read from sys.database_files and written into CREATE DATABASE ... ON.
    /// </summary>
    public class DatabaseFile
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string PathFileName { get; set; }
        public string Type { get; set; }

        /// <summary>Maximum size in 8 KB pages; -1 means unlimited.</summary>
        public int MaxSizeIn8KbPages { get; set; }
        public bool IsPercentGrowth { get; set; }

        /// <summary>Growth in percent, or in 8 KB pages when <see cref="IsPercentGrowth"/> is false.</summary>
        public int Growth { get; set; }

        /// <summary>
        /// The file's entry in CREATE DATABASE ... ON: a filestream file opens its own filegroup and
        /// a log file opens the LOG ON part.
        /// </summary>
        public string GetSqlCreate()
        {
            var spec = "(NAME = N'" + Name.Replace("'", "''") + "', FILENAME = N'" + PathFileName.Replace("'", "''") + "'";
            switch (Type)
            {
                case DatabaseFileTypes.Filestream:
                    return "FILEGROUP [" + Name.Replace("]", "]]") + "] CONTAINS FILESTREAM " + spec + ")";
                case DatabaseFileTypes.Log:
                    return "LOG ON " + spec + SizeOptions() + ")";
                default:
                    return spec + SizeOptions() + ")";
            }
        }

        private string SizeOptions()
        {
            var maxSize = MaxSizeIn8KbPages == -1 ? "UNLIMITED" : (MaxSizeIn8KbPages * 8L) + "KB";
            var growth = IsPercentGrowth ? Growth + "%" : (Growth * 8L) + "KB";
            return ", MAXSIZE = " + maxSize + ", FILEGROWTH = " + growth;
        }
    }
}
