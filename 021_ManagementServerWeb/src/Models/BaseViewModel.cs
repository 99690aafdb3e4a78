namespace ManagementServer.Web.Models
{
    /// <summary>
    /// Base of the MVC page view models.
    /// </summary>
    public class BaseViewModel
    {
    }
}
