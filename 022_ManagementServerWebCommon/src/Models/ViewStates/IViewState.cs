/*
 * Holds a page, a component and an optional page size.
 */
namespace ManagementServer.Web.Common.Models.ViewStates
{
    public interface IViewState
    {
        string Page { get; set; }

        string Component { get; set; }

        int? PageSize { get; set; }
    }
}
