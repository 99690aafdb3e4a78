/*
 * Handles an OData POST that creates a view state for the calling user. The request body is
 * validated and mapped to the database entity, then checked through the repository for the user's
 * page and component pair. It is then stamped with the caller's user id, saved, mapped back to the
 * API model and returned as a 201 OData result. The database context, mapper, user provider and
 * repository are all supplied through the constructor.
 */
using AutoMapper;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Web.Common.Models.ViewStates;
using ManagementServer.Web.Common.Providers;
using ManagementServer.Web.OData;
using ManagementServer.Web.OData.Endpoints;
using ManagementServer.Web.Attributes;
using Microsoft.AspNet.OData;
using Microsoft.AspNet.OData.Query;
using Microsoft.AspNet.OData.Routing;
using Microsoft.AspNet.OData.Results;
using Microsoft.AspNetCore.Mvc;
using NSwag.Annotations;
using System;
using System.Linq;
using Hellang.Middleware.ProblemDetails;
using ManagementServer.Web.OData.Attributes;
using ManagementServer.Web.Security;
using ManagementServer.Web.SwaggerExamples;
using ManagementServer.Web.Swagger;
using ManagementServer.Web.Validation;
using ViewState = ManagementServer.Web.Common.Models.ViewStates.ViewState;

namespace ManagementServer.Web.ApiEndpoints.ViewStates
{
    [ControllerName("ViewStates")]
    public class CreateViewStateEndpoint : ODataEndpointBaseSync.WithRequest<CreateViewStateRequest, ODataQueryOptions<ViewState>>.WithResponse<IActionResult>
    {
        private readonly ProblemDetailsFactory problemDetailsFactory;
        private readonly ManagementServerDatabase database;
        private readonly IMapper mapper;
        private readonly IUserProvider userProvider;
        private readonly ViewStateRepository viewStateRepository;

        public CreateViewStateEndpoint(
            ManagementServerDatabase database,
            IMapper mapper,
            IUserProvider userProvider,
            ProblemDetailsFactory problemDetailsFactory,
            ViewStateRepository viewStateRepository)
        {
            this.database = database;
            this.mapper = mapper;
            this.userProvider = userProvider;
            this.viewStateRepository = viewStateRepository;
            this.problemDetailsFactory = problemDetailsFactory;
        }

        [HttpPost]
        [ODataRoute("ViewStates")]
        [ActionName("PostViewStates")]
        [ODataAuthorize]
        [EnableSecureQuery]
        [OpenApiOperation("CreateViewState")]
        [OpenApiTags("ViewStates")]
        [ConsumesJson]
        [OpenApiRequestExample(typeof(CreateViewStateRequest), typeof(Examples.CreateViewStateRequestExamples))]
        [OpenApiResponseExample(201, typeof(Examples.CreateViewStateResponseExample))]
        [RequiresValidModelState]
        [ProducesODataStatus201CreatedResponse(typeof(ViewState))]
        [ProducesStatus400BadRequestValidationProblemDetailsResponse]
        [ProducesStatus401UnathorizedResponse]
        [ProducesStatus409ConflictWithExistingRelationshipResponse]
        [ProducesStatus500InternalServerErrorResponse]
        public override IActionResult Handle([FromBody] CreateViewStateRequest request, ODataQueryOptions<ViewState> options)
        {
            // Returns a 400 validation problem built from ModelState when binding or validation of
            // the body failed, before any database access takes place.
            if (!ModelState.IsValid)
            {
                return ValidationProblem(ModelState);
            }

            var userName = userProvider.GetName();
            // Single throws if no user, or more than one user, has the name from the user
            // provider, so the caller must appear exactly once in the users table.
            var user = database.users.Single(x => x.UserName == userName);

            var viewState = mapper.Map<CreateViewStateRequest, Database.Model.ViewState>(request);

            // When the repository check returns true for this user id, page and component, the
            // request ends in a 409 problem details exception and nothing is saved. The user id is
            // passed explicitly because the entity's own UserId is not set until after this check.
            if (viewStateRepository.IsUseridPageAndComponentCombinationUnique(user.UserId, viewState.Page, viewState.Component))
            {
                throw new ProblemDetailsException(problemDetailsFactory.CreateProblemDetails(
                    HttpContext,
                    409,
                    detail: "The user id, page, and component combination already exists."));
            }
            
            // The owner comes from the signed-in user, not from the request body.
            viewState.UserId = user.UserId;
            database.ViewStates.Add(viewState);
            database.SaveChanges();

            // Mapping happens after SaveChanges so the response reflects the entity as it was
            // saved.
            var response = mapper.Map<Database.Model.ViewState, ViewState>(viewState);

            return new CreatedODataResult<Common.Models.ViewStates.ViewState>(response);
        }
        
    }
}
