/*
 * Defines the exception type for database schema problems, serializable and carrying an optional
 * message, with both constructors passing straight to Exception.
 */
using System;

namespace OleDbHelper
{
    [Serializable]
    public class DatabaseSchemaException : Exception
    {
        public DatabaseSchemaException()
        {
        }

        public DatabaseSchemaException(string message) : base(message)
        {
        }
    }
}
