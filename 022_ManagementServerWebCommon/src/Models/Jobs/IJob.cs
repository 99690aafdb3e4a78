namespace ManagementServer.Web.Common.Models.Jobs
{
    /// <summary>
    /// Any job model the API takes or gives.
    /// </summary>
    public interface IJob
    {
    }
}
