/*
 * Lets shared code read or set a job id on any model that implements it.
 */
namespace ManagementServer.Web.Common.Models.Jobs
{
    public interface IJobIdAccessor
    {
        long JobId { get; set; }
    }
}
