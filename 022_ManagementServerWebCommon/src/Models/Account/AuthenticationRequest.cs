using System.ComponentModel.DataAnnotations;

namespace ManagementServer.Web.Common.Models.Account
{
    /// <summary>
    /// The user name and password of a sign-in, from the sign-in page or the authenticate API.
    /// </summary>
    public class AuthenticationRequest
    {
        [Required]
        [Display(Name = "User name")]
        public string UserName { get; set; }

        [Required]
        [DataType(DataType.Password)]
        public string Password { get; set; }
    }
}
