/*
 * Handles a POST that asks whether a user name and password are accepted on one backup agent. The
 * agent id comes from the route, overriding the body, and the agent row is looked up in the
 * database. A missing agent returns 404; otherwise the agent permission check runs and a
 * management service client proxy is created for the single call. The user name is split into
 * domain and user, the password is encrypted, and the service's true or false answer becomes 200
 * or 400. The example class below supplies the OpenAPI request sample.
 */
using Ardalis.ApiEndpoints;
using ManagementServer.Database.Model;
using ManagementServer.Web.Attributes;
using ManagementServer.Web.Common.Models.Jobs;
using ManagementServer.Web.Security;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Linq;
using System.Web;
using ManagementServer.Web.Swagger;
using NSwag.Annotations;
using AutoMapper;
using Encryption;
using ManagementServer.Web.ManagementServiceClient;

namespace ManagementServer.Web.ApiEndpoints.Agents.TestCredentials
{
    /// <summary>
    /// Enpoint used for testing the credentials.
    /// </summary>
    public class TestCredentialsEndpoint : BaseEndpoint.WithRequest<TestCredentialsRequest>.WithoutResponse
    {
        /// <summary>
        /// Used only to resolve the numeric agent id into the agent row, whose Guid is what the
        /// service call needs.
        /// </summary>
        private readonly ManagementServerDatabase database;
        private readonly HttpEndpointPermissionsValidator httpEndpointPermissionsValidator;
        /// <summary>
        /// A new proxy is created for each request and disposed when the handler returns.
        /// </summary>
        private readonly ManagementServiceClientProxyFactory managementServiceClientProxyFactory;
        private readonly IMapper mapper;

        /// <summary>
        /// Constructor for TestCredentialsEndpoint.
        /// </summary>
        public TestCredentialsEndpoint(
            ManagementServerDatabase database,
            HttpEndpointPermissionsValidator httpEndpointPermissionsValidator,
            ManagementServiceClientProxyFactory managementServiceClientProxyFactory,
            IMapper mapper)
        {
            this.database = database;
            this.httpEndpointPermissionsValidator = httpEndpointPermissionsValidator;
            this.managementServiceClientProxyFactory = managementServiceClientProxyFactory;
            this.mapper = mapper;
        }

        /// <summary>
        /// Tests the provided credentials.
        /// </summary>
        [HttpPost("api/Agents({key})/TestCredentials")]
        [AuthorizeAnyRole(ManagementServer.Common.PermissionConstants.EditBackupJobs, ManagementServer.Common.PermissionConstants.AccessAllGroups)]
        [OpenApiOperation("TestCredentials")]
        [OpenApiTags("Agents")]
        [OpenApiRequestExample(typeof(TestCredentialsRequest), typeof(TestCredentialsRequestExamples))]
        [ConsumesJson]
        [ProducesStatus200OKResponse]
        [ProducesStatus400BadRequestValidationProblemDetailsResponse]
        [ProducesStatus401UnathorizedResponse]
        [ProducesStatus404NotFoundResponse]
        [ProducesStatus500InternalServerErrorResponse]
        public override ActionResult Handle([FromBody] TestCredentialsRequest request)
        {
            // The body binds whole, so the agent the route names ({key}) is taken from the route.
            if (long.TryParse(RouteData.Values["key"] as string, out long key))
            {
                // If the route value does not parse as a long, the AgentId sent in the body is
                // kept.
                request.AgentId = key;
            }

            if (ModelState.IsValid)
            {
                // SingleOrDefault returns null when no row matches, and throws if more than one
                // row has the id.
                agent agent = database.agents
                    .SingleOrDefault(m => m.AgentId == request.AgentId);
                if (agent == null)
                {
                    // This returns before the permission check below, so an unknown id gets 404
                    // whatever the caller's rights.
                    return NotFound();
                }

                httpEndpointPermissionsValidator.ValidateAgentPermission(request.AgentId);

                // The using block disposes the proxy on both returns inside it.
                using (ManagementServiceClientProxy clientProxy = managementServiceClientProxyFactory.Create())
                {
                    string[] DomainUser = request.UserName.Split('\\');
                    string Domain = DomainUser.Length > 1 ? DomainUser[0] : string.Empty;
                    string User = DomainUser.Length > 1 ? DomainUser[1] : request.UserName;

                    // The service receives the encrypted form, not the plaintext password from the
                    // request.
                    string Password = EncryptionUtility.Encrypt(request.Password);

                    // The agent is identified to the service by its Guid, not by the numeric
                    // AgentId.
                    bool Success = clientProxy.TestCredentials(agent.AgentGuid, Domain, User, Password);
                    if (Success)
                    {
                        return Ok();
                    }
                    else
                    {
                        // A rejected test is reported as 400 with a fixed message, not as 401,
                        // which the attributes describe for the caller's own authorization.
                        return ValidationProblem("The user name and/or password are incorrect. Please check the values and try again.");
                    }
                }
            }
            else
            {
                return ValidationProblem(ModelState);
            }
        }
    }

    /// <summary>
    /// Helper class to provide a single example for the <see cref="TestCredentialsRequest"/>.
    /// </summary>
    public class TestCredentialsRequestExamples : IOpenApiExampleProvider<TestCredentialsRequest>
    {
        /// <summary>
        /// Get example contentType.
        /// </summary>
        public string GetContentType()
        {
            return "application/json";
        }

        /// <summary>
        /// Return an example <see cref="TestCredentialsRequest"/> model.
        /// </summary>
        public TestCredentialsRequest GetExample()
        {
            // When the route key parses, the handler replaces this AgentId with it.
            return new TestCredentialsRequest
            {
                AgentId = 1,
                UserName = @"domain\username",
                Password = "password"
            };
        }
    }
}
