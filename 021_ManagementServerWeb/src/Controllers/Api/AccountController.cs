/*
 * Issues bearer tokens in exchange for a user name and password. Authenticate looks the user up
 * through ASP.NET Core Identity and checks the password with lockout counting turned on. On
 * success it builds the user's claims principal and hands those claims to GenerateJwtToken, which
 * signs a JWT with the configured symmetric key, issuer, audience and optional lifetime. The token
 * goes back as UTF-8 plain text. Each failure becomes a 401 problem response whose text depends on
 * the sign-in result.
 */
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Text;
using System.Threading.Tasks;
using ManagementServer.EFProviders.Security;
using ManagementServer.Web.Attributes;
using ManagementServer.Web.Common.Models.Account;
using ManagementServer.Web.Configuration;
using ManagementServer.Web.Exceptions;
using ManagementServer.Web.Extensions;
using ManagementServer.Web.Services;
using ManagementServer.Web.Swagger;
using ManagementServer.Web.SwaggerExamples;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using Microsoft.IdentityModel.Tokens;
using NSwag.Annotations;

namespace ManagementServer.Web.Controllers.Api
{   
    [ApiController]
    [Route("api/[controller]")]
    public class AccountController : ControllerBase
    {
        /// <summary>
        /// Injected Identity services and token settings; jwtOptions supplies the secret, issuer,
        /// audience and expiry read by GenerateJwtToken.
        /// </summary>
        private readonly SignInManager<ApplicationUser> applicationSignInManager;
        private readonly UserManager<ApplicationUser> applicationUserManager;
        private readonly JwtOptions jwtOptions;

        public AccountController(UserManager<ApplicationUser> applicationUserManager, SignInManager<ApplicationUser> applicationSignInManager, JwtOptions jwtOptions)
        {
            this.applicationUserManager = applicationUserManager;
            this.applicationSignInManager = applicationSignInManager;
            this.jwtOptions = jwtOptions;
        }

        [AllowAnonymous]
        [HttpPost("Authenticate")]
        [ConsumesJson]
        [OpenApiOperation("Authenticate")]
        [ProducesResponse(StatusCodes.Status200OK, Type = typeof(string), ContentType = "text/plain", Description = "Success")]
        [OpenApiResponseExample(StatusCodes.Status200OK, typeof(AuthenticateResponseExample))]
        [ProducesStatus400BadRequestValidationProblemDetailsResponse]
        [ProducesStatus401UnathorizedResponse(Description = "Unauthorized<br/><em>The user name or password provided is incorrect.</em>" +
                                                            "<br/><em>The user account is disabled or not yet approved.</em>" +
                                                            "<br/><em>The user account is locked due to too many failed login attempts.</em>")]
        [ProducesStatus415UnsupportedMediaTypeResponse]
        [ProducesStatus500InternalServerErrorResponse]
        public async Task<IActionResult> Authenticate([FromBody] AuthenticationRequest model)
        {
            // An unknown user name gets the same text as a wrong password, so the response alone
            // does not tell the two apart.
            var user = await applicationUserManager.FindByNameAsync(model.UserName);
            if (user == null)
                return this.UnauthorizedProblem("The user name or password provided is incorrect.");

            // The third argument enables lockout, so each failed check counts toward the account's
            // lockout threshold, and a locked account fails here even with the right password.
            var checkPasswordSignInAsync = await applicationSignInManager.CheckPasswordSignInAsync(user, model.Password, true);
            if (!checkPasswordSignInAsync.Succeeded)
            {
                string problemDetailsText;
                // IsNotAllowed is tested before IsLockedOut, so if both flags were set the
                // disabled/not-approved text would win.
                if (checkPasswordSignInAsync.IsNotAllowed)
                {
                    problemDetailsText = "The user account is disabled or not yet approved.";
                }
                else if (checkPasswordSignInAsync.IsLockedOut)
                {
                    problemDetailsText = "The user account is locked due to too many failed login attempts. Please contact the administrator.";
                }
                else
                {
                    problemDetailsText = "The user name or password provided is incorrect.";
                }
              
                return this.UnauthorizedProblem(problemDetailsText);
            }

            // The claims come from Identity's claims principal factory for this user; they are
            // copied into the token unchanged, and nothing else is added.
            var principal = await applicationSignInManager.CreateUserPrincipalAsync(user);
            var token = GenerateJwtToken(principal.Claims);
            // The token is written as raw text, not JSON, matching the text/plain response
            // declared on the action.
            return Content(token, "text/plain", Encoding.UTF8);
        }

        private string GenerateJwtToken(IEnumerable<Claim> claims)
        {
            // The signing key is the UTF-8 bytes of the configured secret, so whoever validates
            // these tokens must use the same secret string.
            var tokenKey = new SymmetricSecurityKey(Encoding.UTF8.GetBytes(jwtOptions.SecretKey));

            var signingCredentials = new SigningCredentials(tokenKey, SecurityAlgorithms.HmacSha256);

            // A null TokenExpirationTimeInMinutes leaves expires null and the token carries no exp
            // claim. Otherwise, for example, 60 sets expiry to one hour after the current UTC
            // time.
            DateTime? expirationDateTime = null;
            if (jwtOptions.TokenExpirationTimeInMinutes != null)
                expirationDateTime = DateTime.UtcNow.AddMinutes((double)jwtOptions.TokenExpirationTimeInMinutes);

            var token = new JwtSecurityToken(
                jwtOptions.ValidIssuer,                //Issuer
                jwtOptions.ValidAudience,              //Audience
                claims,
                expires: expirationDateTime,
                signingCredentials: signingCredentials);

            // WriteToken serializes the header, payload and HMAC-SHA256 signature into the compact
            // dot-separated form.
            var jwtString = new JwtSecurityTokenHandler().WriteToken(token);

            return jwtString;
        }
    }
}
