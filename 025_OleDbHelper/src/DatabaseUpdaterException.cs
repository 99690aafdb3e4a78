/*
 * Exception type for database update failures, with an optional message but no inner-exception
 * constructor.
 */
using System;

namespace OleDbHelper
{
    [Serializable]
    public class DatabaseUpdaterException : Exception
    {
        public DatabaseUpdaterException()
        {
        }

        public DatabaseUpdaterException(string message)
            : base(message)
        {
        }
    }
}
