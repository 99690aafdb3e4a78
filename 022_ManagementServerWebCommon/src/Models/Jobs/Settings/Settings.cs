/*
 * Empty abstract base type in the job settings namespace.
 */
namespace ManagementServer.Web.Common.Models.Jobs.Settings
{
    public abstract class Settings
    {
    }
}
