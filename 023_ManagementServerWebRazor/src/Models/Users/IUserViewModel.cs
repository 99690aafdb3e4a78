/*
 * User view model that adds a password confirmation field whose display name comes from
 * SharedResources.
 */
using ManagementServer.Web.Common.Models.Users;
using ManagementServer.Web.Common.Resources;
using System.ComponentModel.DataAnnotations;

namespace ManagementServer.Web.Razor.Models.Users
{
    public interface IUserViewModel : IUser
    {
        [Display(Name = "ConfirmPassword", ResourceType = typeof(SharedResources))]
        string ConfirmPassword { get; set; }
    }
}
