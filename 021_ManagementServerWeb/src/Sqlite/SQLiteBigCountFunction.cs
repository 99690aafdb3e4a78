using System.Data.SQLite;

namespace ManagementServer.Web.Sqlite
{
    /// <summary>
    /// Entity Framework 6 writes LongCount() (OData's $count) as the store function BigCount, which
    /// SQL Server has (COUNT_BIG) and the SQLite provider passes on as is; SQLite has no such
    /// function. This aggregate counts the rows it is given (non-null arguments, like COUNT), as
    /// a 64-bit number. Registered once for every SQLite connection of the process.
    /// </summary>
    [SQLiteFunction(Name = "BigCount", Arguments = -1, FuncType = FunctionType.Aggregate)]
    public class SQLiteBigCountFunction : SQLiteFunction
    {
        public override void Step(object[] args, int stepNumber, ref object contextData)
        {
            var count = contextData is long value ? value : 0L;
            if (args.Length == 0 || args[0] != null && args[0] != System.DBNull.Value)
            {
                count++;
            }

            contextData = count;
        }

        public override object Final(object contextData) => contextData is long value ? value : 0L;
    }
}
