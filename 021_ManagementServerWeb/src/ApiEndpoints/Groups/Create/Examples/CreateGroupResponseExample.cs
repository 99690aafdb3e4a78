/*
 * Supplies five named sample Group responses for the API documentation. Every sample describes
 * group 2, and they differ only in which related data is filled in: none, a parent group, notes,
 * users, or backup client setup installers. Each sample carries an @odata.context entry in
 * ExtensionData built from the inherited ApplicationBaseUrl, and its suffix names the expanded
 * navigation property, for example Groups(Notes())/$entity. GetExamples is an iterator, so each
 * example, and the base URL it reads, is built only when the caller enumerates it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ManagementServer.Web.Common.Models;
using ManagementServer.Web.Swagger;
using Microsoft.AspNetCore.Http;
using ManagementServer.Web.SwaggerExamples;


namespace ManagementServer.Web.ApiEndpoints.Groups.Create.Examples
{
    public class CreateGroupResponseExample : MultipleExamplesProvider<Group>
    {
        /// <summary>
        /// Passes both dependencies to the base provider and keeps no state of its own.
        /// </summary>
        public CreateGroupResponseExample(IHttpContextAccessor httpContextAccessor, SwaggerExampleQueryStringValuesProvider swaggerExampleQueryStringValuesProvider )
                    : base (httpContextAccessor, swaggerExampleQueryStringValuesProvider)
        {        
        }
        /// <summary>
        /// Each yield produces one named example in order, and the names are the labels shown in
        /// the documentation.
        /// </summary>
        public override IEnumerable<IOpenApiExample<Group>> GetExamples()
        {
            // The plain sample has no expansion, so its context ends in Groups/$entity and
            // ParentGroupId is left unset.
            yield return new OpenApiExample<Group>(
                             "Group",
                             new Group
                             {
                                 GroupId = 2L,
                                 GroupName = "Group name",
                                 Description = "A description of the group",
                                 ExtensionData = new Dictionary<string, object>()
                                                   {
                                                       {
                                                           "@odata.context",
                                                           $"{ApplicationBaseUrl}/api/$metadata#Groups/$entity"
                                                       }
                                                   }
                             });

            // ParentGroupId = 1 shows group 2 nested under group 1. The context is still
            // Groups/$entity because the parent is a scalar ID, not an expanded navigation
            // property.
            yield return new OpenApiExample<Group>(
                             "Group with parent group",
                             new Group
                             {
                                 GroupId = 2L,
                                 GroupName = "Group name",
                                 Description = "A description of the group",
                                 ParentGroupId = 1L,
                                 ExtensionData = new Dictionary<string, object>()
                                                   {
                                                       {
                                                           "@odata.context",
                                                           $"{ApplicationBaseUrl}/api/$metadata#Groups/$entity"
                                                       }
                                                   }
                             });

            // The context becomes Groups(Notes())/$entity because this sample embeds the Notes
            // collection.
            yield return new OpenApiExample<Group>(
                             "Group with notes",
                             new Group
                             {
                                 GroupId = 2L,
                                 GroupName = "Group name",
                                 Description = "A description of the group",
                                 ExtensionData = new Dictionary<string, object>()
                                                   {
                                                       {
                                                           "@odata.context",
                                                           $"{ApplicationBaseUrl}/api/$metadata#Groups(Notes())/$entity"
                                                       }
                                                   },
                                 Notes = new Collection<GroupNote>
                                     {
                                         new()
                                             {
                                                 // The two notes have distinct NoteIds 1 and 2, and
                                                 // both carry GroupId 2 to match the owning group.
                                                 // CreationDate comes from
                                                 // SwaggerExampleQueryStringValuesProvider.DateTime,
                                                 // so every timestamp across these samples shows the
                                                 // same value.
                                                 NoteId = 1L,
                                                 GroupId = 2L,
                                                 Note = "Note 1",
                                                 UserName = "admin",
                                                 CreationDate = SwaggerExampleQueryStringValuesProvider.DateTime,
                                             },
                                         new()
                                             {
                                                 NoteId = 2L,
                                                 GroupId = 2L,
                                                 Note = "Note 2",
                                                 UserName = "admin",
                                                 CreationDate = SwaggerExampleQueryStringValuesProvider.DateTime,
                                             },
                                     }
                             });
            // This sample expands Users, so its context is Groups(Users())/$entity and the group
            // embeds one user.
            yield return new OpenApiExample<Group>(
                             "Group with users",
                             new Group
                             {
                                 GroupId = 2L,
                                 GroupName = "Group name",
                                 Description = "A description of the group",
                                 ExtensionData = new Dictionary<string, object>()
                                                   {
                                                       {
                                                       "@odata.context",
                                                       $"{ApplicationBaseUrl}/api/$metadata#Groups(Users())/$entity"
                                                       }
                                                   },
                                 Users = new Collection<User>
                                     {
                                         new()
                                             {
                                                 // Every date field of the user takes the shared
                                                 // provider DateTime, the attempt and object counters
                                                 // are zero, and the user is shown enabled, approved,
                                                 // offline and not locked out.
                                                 UserId = 1L,
                                                 UserName = "admin",
                                                 EmailAddress = string.Empty,
                                                 Description = "Built-in Administrator",
                                                 RoleId = 2L,
                                                 Enabled = true,
                                                 CreationDate = SwaggerExampleQueryStringValuesProvider.DateTime,
                                                 PasswordQuestion = "Default password is 'admin'",
                                                 IsApproved = true,
                                                 LastActivityDate = SwaggerExampleQueryStringValuesProvider.DateTime,
                                                 LastLoginDate = SwaggerExampleQueryStringValuesProvider.DateTime,
                                                 LastPasswordChangedDate = SwaggerExampleQueryStringValuesProvider.DateTime,
                                                 IsOnline = false,
                                                 IsLockedOut = false,
                                                 LastLockedOutDate = SwaggerExampleQueryStringValuesProvider.DateTime,
                                                 FailedPasswordAttemptCount = 0,
                                                 FailedPasswordAttemptWindowStart =
                                                     SwaggerExampleQueryStringValuesProvider.DateTime,
                                                 FailedPasswordAnswerAttemptCount = 0,
                                                 FailedPasswordAnswerAttemptWindowStart =
                                                     SwaggerExampleQueryStringValuesProvider.DateTime,
                                                 LastModified = SwaggerExampleQueryStringValuesProvider.DateTime,
                                                 Comments = string.Empty,
                                                 AlertRangeDays = 30,
                                                 NumberOfAgents = 0L,
                                                 NumberOfCloudStorageAccounts = 0L
                                             }
                                     }
                             });

            // The installer collection is typed with the fully qualified
            // Common.Models.BackupClientSetupInstallers type, and its context is
            // Groups(BackupClientSetupInstallers())/$entity.
            yield return new OpenApiExample<Group>("Group with backup client setup installers",
                new
                    Group
                    {
                        GroupId = 2L,
                        GroupName = "Group name",
                        Description = "A description of the group",
                        ExtensionData = new Dictionary<string, object>()
                                                   {
                                                       {
                                                       "@odata.context",
                                                       $"{ApplicationBaseUrl}/api/$metadata#Groups(BackupClientSetupInstallers())/$entity"
                                                       }
                                                   },
                        BackupClientSetupInstallers = new Collection<Common.Models.BackupClientSetupInstallers.BackupClientSetupInstaller>
                         {
                             new Common.Models.BackupClientSetupInstallers.BackupClientSetupInstaller()
                                 {
                                     // These are the same GUID and name used by
                                     // ListGroupBackupClientSetupInstallersResponseExample, so the
                                     // create and list samples show the same installer.
                                     BackupClientSetupInstallerId = new Guid("b5ad2e60-78cb-436d-b8bc-1bef75e754fc"),
                                     Name = "Setup-NB-BE-20.0.1624.exe"
                                 }
                         }
                    });
        }
    }
}
