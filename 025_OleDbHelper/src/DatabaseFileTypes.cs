namespace OleDbHelper
{
    public static class DatabaseFileTypes
    {
        public const string Log = "L";
        public const string Data = "D";

		/// <summary>
		/// "S" 	Files that constitute the FILESTREAM data container (Filestream.FilestreamDirectoryName) created by using ADD FILE. Files are stored in a directory on the file system. The directory name only must be specified, not the full path to the directory.
		/// </summary>
		public const string Filestream = "S";
    }
}
