/*
 * Supplies the named response bodies shown as examples for reading one group's details: a plain
 * group, then one for each expandable collection (users, notes and setup installers). Each example
 * sets the @odata.context entry in ExtensionData to the metadata path matching what it expands,
 * such as Groups(Users())/$entity when users are included. Every timestamp comes from one value
 * read at the start, so the dates within a set of examples agree.
 */
using ManagementServer.Web.Common.Models;
using ManagementServer.Web.Swagger;
using Microsoft.AspNetCore.Http;
using System;
using System.Collections.Generic;

namespace ManagementServer.Web.ApiEndpoints.Groups.Details.Examples
{
    public class GetGroupDetailsEndpointResponseExample
        : SwaggerExamples.MultipleExamplesProvider<Group>
    {
        public GetGroupDetailsEndpointResponseExample(IHttpContextAccessor httpContextAccessor, SwaggerExamples.SwaggerExampleQueryStringValuesProvider swaggerExampleQueryStringValuesProvider) : base(httpContextAccessor, swaggerExampleQueryStringValuesProvider)
        {
        }

        public override IEnumerable<IOpenApiExample<Group>> GetExamples()
        {
            // Read once so that every date field below shares the same instant, taken from
            // SwaggerExampleQueryStringValuesProvider.
            var now = SwaggerExampleQueryStringValuesProvider.DateTime;

            // Without expansion only the id, name and context appear; the context ends in $entity
            // because a single group is returned.
            yield return new OpenApiExample<Group>("Group",
                new Group()
                {
                    GroupId = 2,
                    GroupName = "Group 01",
                    ExtensionData = new Dictionary<string, object>
                    {
                        { "@odata.context", $"{ApplicationBaseUrl}/api/$metadata#Groups/$entity"},
                    }
                });

            // The context path lists Users() to match the expanded Users collection included in
            // this example.
            yield return new OpenApiExample<Group>("Group with users",
                new Group()
                {
                    GroupId = 2,
                    GroupName = "Group 01",
                    ExtensionData = new Dictionary<string, object>
                    {
                        { "@odata.context", $"{ApplicationBaseUrl}/api/$metadata#Groups(Users())/$entity"},
                    },
                    Users = new List<User>()
                    {
                        new User()
                        {
                            // A full user record in which every date is the shared instant and
                            // both failed attempt counts are zero.
                            UserId = 1,
                            UserName = "admin",
                            Description = "Built-in Administrator",
                            EmailAddress = string.Empty,
                            RoleId = 2,
                            Enabled = true,
                            IsApproved = true,
                            Comments = string.Empty,
                            AlertRangeDays = 30,
                            CreationDate = now,
                            PasswordQuestion = "Default password is 'admin'",
                            LastActivityDate = now,
                            LastLoginDate = now,
                            LastPasswordChangedDate = now,
                            IsOnline = false,
                            LastLockedOutDate = now,
                            FailedPasswordAttemptCount = 0,
                            FailedPasswordAttemptWindowStart = now,
                            FailedPasswordAnswerAttemptCount = 0,
                            FailedPasswordAnswerAttemptWindowStart = now,
                            LastModified = now,
                        }
                    }
                });

            yield return new OpenApiExample<Group>("Group with notes",
                new Group()
                {
                    GroupId = 2,
                    GroupName = "Group 01",
                    ExtensionData = new Dictionary<string, object>
                    {
                        { "@odata.context", $"{ApplicationBaseUrl}/api/$metadata#Groups(Notes())/$entity"},
                    },
                    Notes = new List<GroupNote>()
                    {
                        new GroupNote()
                        {
                            // The note's GroupId repeats the owning group's id of 2, which keeps
                            // the example consistent.
                            NoteId = 1,
                            Note = "Note 1",
                            UserName = "admin",
                            GroupId = 2,
                            CreationDate = now,
                        }
                    }
                });

            yield return new OpenApiExample<Group>("Group with backup client setup installers",
                new Group()
                {
                    GroupId = 2,
                    GroupName = "Group 01",
                    ExtensionData = new Dictionary<string, object>
                    {
                        { "@odata.context", $"{ApplicationBaseUrl}/api/$metadata#Groups(BackupClientSetupInstallers())/$entity"},
                    },
                    BackupClientSetupInstallers = new List<Common.Models.BackupClientSetupInstallers.BackupClientSetupInstaller>()
                    {
                        new Common.Models.BackupClientSetupInstallers.BackupClientSetupInstaller()
                        {
                            // This is the same Guid as in the create request example, so both
                            // examples refer to one installer.
                            BackupClientSetupInstallerId = System.Guid.Parse("B5AD2E60-78CB-436D-B8BC-1BEF75E754FC"),
                            Name = "Setup.exe",
                        }
                    }
                });
        }
    }
}
