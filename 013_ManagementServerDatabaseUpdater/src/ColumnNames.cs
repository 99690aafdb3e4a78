/*
 * Holds column names as const strings, which C# copies into calling code at compile time.
 */
namespace ManagementServer.Database.Updater
{
    /// <summary>
    /// Class represent ColumnNames
    /// </summary>
    public class ColumnNames
    {
        public const string BackupClientXspAccount = "BackupClientXSPAccount";
        public const string IsAnonymous = "IsAnonymous";
        public const string OwnerName = "OwnerName";
    }
}
