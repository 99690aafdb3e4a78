using System.Security.Claims;
using System.Threading.Tasks;
using ManagementServer.EFProviders.Security;
using Microsoft.AspNetCore.Identity;
using Microsoft.Extensions.Options;

namespace ManagementServer.Web.Security
{
    /// <summary>
    /// The signed-in user's identity: name and id as Identity makes them, plus one role claim per
    /// permission the user's role grants (the user store's GetRolesAsync: the role's permission
    /// flags, "admin" for the built-in administrator). The cookie and the API token carry the same
    /// claims, so [Authorize(Roles = ...)] and the permission policies read them alike. A user who
    /// must set a password carries the claim MustChangePasswordMiddleware redirects by.
    /// </summary>
    public class ApplicationUserClaimsPrincipalFactory : UserClaimsPrincipalFactory<ApplicationUser>
    {
        public ApplicationUserClaimsPrincipalFactory(UserManager<ApplicationUser> userManager, IOptions<IdentityOptions> optionsAccessor)
            : base(userManager, optionsAccessor)
        {
        }

        protected override async Task<ClaimsIdentity> GenerateClaimsAsync(ApplicationUser user)
        {
            var identity = await base.GenerateClaimsAsync(user);
            foreach (var roleName in await UserManager.GetRolesAsync(user))
            {
                identity.AddClaim(new Claim(Options.ClaimsIdentity.RoleClaimType, roleName));
            }

            if (user.RequireSetPasswordOnFirstLogin)
            {
                identity.AddClaim(new Claim("http://userswithoutidentity/claims/mustchangepassword", bool.TrueString));
            }

            return identity;
        }
    }
}
