/*
 * Supplies the named request bodies shown as examples for the create-group operation, each
 * exercising one optional part of CreateGroupRequest: a bare group, a parent, notes, users and
 * setup installers. The examples are produced lazily with yield return. The link-based ones build
 * absolute entity links from the base class's ApplicationBaseUrl, which is the link form the
 * endpoint reduces to keys.
 */
using ManagementServer.Web.Common.Models.Groups;
using ManagementServer.Web.Swagger;
using Microsoft.AspNetCore.Http;
using System;
using System.Collections.Generic;

namespace ManagementServer.Web.ApiEndpoints.Groups.Create.Examples
{
    public class CreateGroupRequestExamples : SwaggerExamples.MultipleExamplesProvider<Common.Models.Groups.CreateGroupRequest>
    {
        public CreateGroupRequestExamples(IHttpContextAccessor httpContextAccessor, SwaggerExamples.SwaggerExampleQueryStringValuesProvider swaggerExampleQueryStringValuesProvider) : base(httpContextAccessor, swaggerExampleQueryStringValuesProvider)
        {
        }

        public override IEnumerable<IOpenApiExample<CreateGroupRequest>> GetExamples()
        {
            // Only name and description are set; with no parent, the endpoint accepts this body
            // only from callers in the AccessAllGroups role.
            yield return new OpenApiExample<CreateGroupRequest>("Group",
                new CreateGroupRequest
                {
                    Name = "Group name",
                    Description = "A description of the group",
                });

            // ParentGroupId refers to an existing group by number; the endpoint rejects it if that
            // group is missing or not accessible to the caller.
            yield return new OpenApiExample<CreateGroupRequest>("Group with parent group",
                new CreateGroupRequest
                {
                    Name = "Group name",
                    Description = "A description of the group",
                    ParentGroupId = 1,
                });

            // Notes carry only their text; the server fills in the author name and the creation
            // time.
            yield return new OpenApiExample<CreateGroupRequest>("Group with notes",
                new CreateGroupRequest
                {
                    Name = "Group name",
                    Description = "A description of the group",
                    Notes = new System.Collections.ObjectModel.Collection<CreateGroupRequest.GroupNote>()
                    {
                        new CreateGroupRequest.GroupNote()
                        {
                            Note = "Note 1"
                        },
                        new CreateGroupRequest.GroupNote()
                        {
                            Note = "Note 2"
                        },
                    },
                });

            // Members are given as links, not ids, and sending any requires the EditUsers role.
            yield return new OpenApiExample<CreateGroupRequest>("Group with users",
                new CreateGroupRequest
                {
                    Name = "Group name",
                    Description = "A description of the group",
                    Users = new System.Collections.ObjectModel.Collection<Uri>()
                    {
                        new Uri($"{ApplicationBaseUrl}/api/Users(1)"),
                    },
                });

            // The installer key in the link is a Guid written without quotes inside the
            // parentheses.
            yield return new OpenApiExample<CreateGroupRequest>("Group with backup client setup installers",
                new CreateGroupRequest
                {
                    Name = "Group name",
                    Description = "A description of the group",
                    BackupClientSetupInstallers = new System.Collections.ObjectModel.Collection<Uri>()
                    {
                        new Uri($"{ApplicationBaseUrl}/api/BackupClientSetupInstallers(B5AD2E60-78CB-436D-B8BC-1BEF75E754FC)"),
                    },
                });
        }
    }
}
