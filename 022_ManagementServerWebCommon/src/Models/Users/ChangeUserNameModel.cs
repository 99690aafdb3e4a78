namespace ManagementServer.Web.Common.Models.Users
{
    /// <summary>
    /// The query of Manage/ChangeUserName: the signed-in user's new name and the page to return to.
    /// </summary>
    public class ChangeUserNameModel
    {
        public string NewUserName { get; set; }

        public string ReturnUrl { get; set; }
    }
}
