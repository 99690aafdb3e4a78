/*
 * Holds only a flag that tells the page the database cache was cleared.
 */
namespace ManagementServer.Web.Common.Models.Settings
{
    public class DatabaseViewModel
    {
        public bool DatabaseCacheClearedSuccessfully { get; set; }

        public DatabaseViewModel()
        {
        }
    }
}
