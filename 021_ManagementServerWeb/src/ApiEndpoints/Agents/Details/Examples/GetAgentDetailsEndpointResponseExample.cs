/*
 * Supplies the Swagger example for the agent-details response: one fully populated Agent with its
 * group, a note, a job history, a device and a file-backup job. Every date in it comes from
 * SwaggerExampleQueryStringValuesProvider.DateTime. Ids are kept consistent, so child objects
 * point back to agent 1 and group 1.
 */
using System.Collections.Generic;
using ManagementServer.Common;
using ManagementServer.Web.Common.Models;
using ManagementServer.Web.Swagger;
using ManagementServer.Web.SwaggerExamples;
using Microsoft.AspNetCore.Http;

namespace ManagementServer.Web.ApiEndpoints.Agents.Details.Examples
{
    /// <summary>
    /// Inherits the multiple-example machinery and only fills in GetExamples, which yields named
    /// examples for the Agent type.
    /// </summary>
    public class GetAgentDetailsEndpointResponseExample : MultipleExamplesProvider<Agent>
    {
        /// <summary>
        /// Takes no dependencies of its own and forwards both to the base class.
        /// </summary>
        public GetAgentDetailsEndpointResponseExample(IHttpContextAccessor httpContextAccessor, SwaggerExampleQueryStringValuesProvider swaggerExampleQueryStringValuesProvider)
            : base(httpContextAccessor, swaggerExampleQueryStringValuesProvider)
        {
        }

        /// <summary>
        /// An iterator that yields a single example, building a fresh Agent graph each time it is
        /// enumerated.
        /// </summary>
        public override IEnumerable<IOpenApiExample<Agent>> GetExamples()
        {
            // The "@odata.context" entry is built from the inherited ApplicationBaseUrl, so the
            // URL shown depends on that value when the example is produced. Its expansion list
            // names Group, JobHistories, Notes, Devices and Jobs, which are exactly the five
            // related objects filled in here.
            yield return new OpenApiExample<Agent>(
                "Agent Details With All Properties",
                new Agent
                {
                    AgentId = 1,
                    AgentGuid = new System.Guid("e09bfd8a-0b14-46cd-aece-92aeffcc9035"),

                    FriendlyName = "machine1",
                    MachineName = "machine1",
                    IPAddress = "::1",
                    LastActivityDate = SwaggerExampleQueryStringValuesProvider.DateTime,
                    LastBackupStatus = 0,
                    LastBackupDate = SwaggerExampleQueryStringValuesProvider.DateTime,
                    LastBackupSizeInBytes = 0,
                    GroupId = 1,
                    CanViewRunningJobStatus = false,
                    LastBackupDurationInSeconds = 0,
                    Connected = true,
                    OperatingSystem = new OperatingSystemInfo
                    {
                        Type = OperatingSystemProductType.Server,
                    },
                    Group = new Group {
                        GroupId = 1,
                        GroupName = "Pending",
                        Description = "Machines not assigned to groups",
                    },
                    ExtensionData = new Dictionary<string, object>()
                    {
                        { "@odata.context", $"{ApplicationBaseUrl}/api/$metadata#Agents(Group(),JobHistories(),Notes(),Devices(),Jobs())/$entity" },
                    },
                    Notes = new List<AgentNote>
                    {
                        new AgentNote
                        {
                            // AgentId 1 matches the parent agent's AgentId, so the note reads as
                            // belonging to this agent.
                            NoteId = 1,
                            AgentId = 1,
                            Note = "Note 1",
                            UserName = "admin",
                            CreationDate = SwaggerExampleQueryStringValuesProvider.DateTime
                        },
                    },
                    JobHistories = new List<Common.Models.Jobs.JobHistory>
                    {
                        new Common.Models.Jobs.JobHistory
                        {
                            // Numeric progress fields are all zero and the coded fields hold a
                            // backup that failed and is no longer running, so the example shows the
                            // shape of a job history, not a realistic run.
                            JobId = 1,
                            AgentId = 1,
                            JobName = "Job Name",
                            JobType = (int)Common.Models.Jobs.JobHistoryJobType.Backup,
                            Status = (int)global::ManagementServer.Common.JobStatus.Failed,
                            StartDateTime = SwaggerExampleQueryStringValuesProvider.DateTime,
                            EndDateTime = SwaggerExampleQueryStringValuesProvider.DateTime,
                            SizeInBytes = 0,
                            DurationInSeconds = 0,
                            BytesFinished = 0,
                            BytesProcessed = 0,
                            BytesSelected = 0,
                            DirectoriesFinished = 0,
                            DirectoriesProcessed = 0,
                            DirectoriesSelected = 0,
                            ElapsedTimeInSeconds = 0,
                            EstimatedCompletion = SwaggerExampleQueryStringValuesProvider.DateTime,
                            EstimatedTimeRemainingInSeconds = 0,
                            CurrentFileSizeBeingProcessedInBytes = 0,
                            FilesFinished = 0,
                            FilesProcessed = 0,
                            FilesSelected = 0,
                            State = global::ManagementServer.Service.BLL.Jobs.State.None,
                            TransferRateInBytesPerSecond = 0
                        },
                    },
                    Devices = new List<Device>
                    {
                        new Common.Models.Agents.Devices.FileSystem.SystemDevice
                        {
                            // A SystemDevice, a derived type, sits in the List<Device>, so the
                            // example shows a concrete device subtype inside the base-typed
                            // collection. Its AgentId again points back to agent 1.
                            AgentDeviceId = 1,
                            AgentId = 1,
                            DisplayType = "System",
                            Name = @"D:\",
                            LastUpdated = SwaggerExampleQueryStringValuesProvider.DateTime,
                            Created = SwaggerExampleQueryStringValuesProvider.DateTime
                        }
                    },
                    Jobs = new List<Common.Models.Jobs.Job>
                    {
                        new Common.Models.Jobs.FileBackupJob
                        {
                            // The job has an empty selection list, NoSchedule, and null Settings
                            // and Destination, so the example shows those two properties as null.
                            JobId = 1,
                            JobName = "Job Name",
                            Selections = new List<Common.Models.Jobs.BackupSourceSelection>(),
                            Schedule = new Common.Models.Jobs.Schedules.NoSchedule(),
                            Settings = null,
                            Destination = null
                        }
                    }
                }
            );
        }
    }
}
