/*
 * User account fields with localized labels. Each Display attribute takes its key from
 * ResourceKeys.SharedResources and its text from the SharedResources resource type, so the two
 * must stay in step.
 */
using ManagementServer.Web.Common.Resources;
using System.ComponentModel.DataAnnotations;

namespace ManagementServer.Web.Common.Models.Users
{
    public interface IUser
    {
        [Display(Name = ResourceKeys.SharedResources.UserName, ResourceType = typeof(SharedResources))]
        string UserName { get; set; }

        [Display(Name = ResourceKeys.SharedResources.Password, ResourceType = typeof(SharedResources))]
        string Password { get; set; }

        [Display(Name = ResourceKeys.SharedResources.EmailAddress, ResourceType = typeof(SharedResources))]
        string EmailAddress { get; set; }

        [Display(Name = ResourceKeys.SharedResources.StorageServerGroup, ResourceType = typeof(SharedResources))]
        string StorageServerGroup { get; set; }

        [Display(Name = ResourceKeys.SharedResources.Description, ResourceType = typeof(SharedResources))]
        string Description { get; set; }

        /// <summary>
        /// The role is chosen by numeric id. The property is non-nullable, so an unset role reads
        /// as 0 rather than null, unlike the string fields.
        /// </summary>
        [Display(Name = ResourceKeys.SharedResources.Role, ResourceType = typeof(SharedResources))]
        long RoleId { get; set; }

        [Display(Name = ResourceKeys.SharedResources.Comments, ResourceType = typeof(SharedResources))]
        string Comments { get; set; }
    }
}
