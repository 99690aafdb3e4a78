namespace ManagementServer.Web.Common.Models.ViewStates
{
    /// <summary>
    /// Saves a page component's layout for the signed-in user.
    /// </summary>
    public class CreateViewStateRequest : IViewState
    {
        public string Page { get; set; }

        public string Component { get; set; }

        public int? PageSize { get; set; }
    }
}
