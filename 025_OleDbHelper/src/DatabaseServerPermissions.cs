/*
 * Holds a single string constant, "execute", for the execute permission.
 */
namespace OleDbHelper
{
    public class DatabaseServerPermissions
    {
        /// <summary>
        ///     Execute
        /// </summary>
        public const string Execute = "execute";
    }
}
