/*
 * Lower-case names of schema object categories, such as procedures, triggers and indexes, kept as
 * string constants for lookups by kind.
 */
namespace OleDbHelper
{
    public class SchemaTypes
    {
        public const string Procedures = "procedures";
        public const string Functions = "functions";
        public const string Triggers = "triggers";
        public const string Columns = "columns";
        public const string PrimaryKeys = "primary_keys";
        public const string Indexes = "indexes";
        public const string Constraints = "constraints";
    }
}
