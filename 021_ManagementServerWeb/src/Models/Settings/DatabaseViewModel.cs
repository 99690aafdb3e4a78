/*
 * Carries only a flag telling the view whether the database cache was cleared.
 */
namespace ManagementServer.Web.Models.Settings
{
    public class DatabaseViewModel : BaseViewModel
    {
        public bool DatabaseCacheClearedSuccessfully { get; set; }
    }
}
