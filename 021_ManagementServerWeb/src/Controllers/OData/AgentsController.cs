/*
 * Serves the OData "Agents" endpoints: it lists agents, updates, patches and deletes them, manages
 * their notes and job histories, lists and creates their jobs, and browses their backup sources
 * and destinations. Stored data comes from the database entities and is mapped by AutoMapper into
 * the web models. Live job and file-system data comes from a management service proxy, which each
 * action creates and disposes within a using block. Most actions call
 * HttpEndpointPermissionsValidator for the agent key, but the order of that check against the
 * existence lookup differs, and that order decides whether a caller gets 404 or a permission
 * failure first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;
using AutoMapper;
using AutoMapper.AspNet.OData;
using AutoMapper.QueryableExtensions;
using LogicBuilder.Expressions.Utils;
using LogicBuilder.Expressions.Utils.Expansions;
using Microsoft.AspNet.OData;
using Microsoft.AspNet.OData.Query;
using Microsoft.AspNet.OData.Results;
using Microsoft.AspNet.OData.Routing;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL;
using ManagementServer.Service.BLL.Jobs.Virtualization;
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Web.Attributes;
using ManagementServer.Web.Common.Models;
using ManagementServer.Web.Common.Models.Jobs;
using ManagementServer.Web.Extensions;
using ManagementServer.Web.Filters;
using ManagementServer.Web.ManagementServiceClient;
using ManagementServer.Web.OData.Attributes;
using ManagementServer.Web.SwaggerExamples;
using ManagementServer.Web.Security;
using ManagementServer.Web.Services;
using ManagementServer.Web.Swagger;
using ManagementServer.Web.Validation;
using NSwag.Annotations;
using BasicData = ManagementServer.Service.BLL;
using public_enums = ManagementServer.Web.Common.Models;
using JobHistory = ManagementServer.Web.Common.Models.Jobs.JobHistory;
using validation_exceptions = FluentValidation;
using Agent = ManagementServer.Web.Common.Models.Agent;
using AgentNote = ManagementServer.Web.Common.Models.AgentNote;
using Job = ManagementServer.Web.Common.Models.Jobs.Job;

namespace ManagementServer.Web.Controllers.OData
{
    /// <summary>
    /// OData controller for agent resources, with every action restricted by ODataAuthorize and by
    /// role attributes on each method.
    /// </summary>
    [ODataRoutePrefix("Agents")]
    [ODataAuthorize]
    public class AgentsController : BaseODataController
    {
        /// <summary>
        /// Database context kept here as well as passed to the base class; the backup source,
        /// destination and job creation actions read through this field, while the other actions
        /// use the inherited Database property.
        /// </summary>
        private readonly ManagementServerDatabase database;
        /// <summary>
        /// Creates a new management service proxy for each call that needs live data from the
        /// agent's backup client; callers dispose it.
        /// </summary>
        private readonly ManagementServiceClientProxyFactory managementServiceClientProxyFactory;
        private readonly AgentService agentService;
        private readonly IPolicyRepository policyRepository;
        private readonly IAgentDeviceRepository agentDeviceRepository;

        public AgentsController(
            IMapper mapper,
            Common.Providers.IUserProvider userProvider,
            UserService userService,
            ManagementServerDatabase database,
            HttpEndpointPermissionsValidator httpEndpointPermissionsValidator,
            ManagementServiceClientProxyFactory managementServiceClientProxyFactory,
            AgentService agentService,
            IPolicyRepository policyRepository,
            IAgentDeviceRepository agentDeviceRepository)
           : base(mapper, userProvider, userService, database, httpEndpointPermissionsValidator)
        {
            this.database = database;
            this.managementServiceClientProxyFactory = managementServiceClientProxyFactory;
            this.agentService = agentService;
            this.policyRepository = policyRepository;
            this.agentDeviceRepository = agentDeviceRepository;
        }

        [AuthorizeAnyRole("ViewAgentsAndGroups", "EditAgents", "AccessAllGroups")]
        [EnableSecureQuery]
        [ODataRoute]
        [ProducesStatus200OKResponse(typeof(ODataValue<IEnumerable<Agent>>))]
        [OpenApiOperation("GetAgents")]
        public IQueryable<Agent> Get(ODataQueryOptions<Agent> options)
        {
            // Starts from the agents the service reports as accessible to the current user, so the
            // OData options can only narrow that set.
            IQueryable<agent> agents = agentService.GetAccessible();

            // Runs the mapped, option-filtered query and blocks on its result, then copies it into
            // a list so that Devices can be overwritten afterwards.
            List<Agent> models = agents.GetQueryAsync(Mapper, options).Result.ToList();

            //if devices in the model then get them from SQL data and override them
            if (options.SelectExpand.GetExpansions(typeof(Agent)).Any(x => x.Any(y => y.MemberName == nameof(Agent.Devices))))
            {
                // Issues one repository call per returned agent, so the cost grows with the page
                // size whenever Devices is expanded.
                foreach (Agent model in models)
                {
                    // Replaces whatever Devices the projection produced with the repository's rows
                    // for that agent.
                    model.Devices = Mapper.Map<ICollection<BasicData.AgentDevice>, ICollection<Device>>(agentDeviceRepository.GetAgentDevices(model.AgentId));
                }
            }

            // Any further composition now runs against the in-memory list, not against the
            // database.
            return models.AsQueryable();
        }

        [AuthorizeAnyRole("EditAgents", "AccessAllGroups")]
        [ODataRoute("({key})")]
        [ConsumesJson]
        [OpenApiOperation("UpdateAgent")]
        [ProducesStatus204NoContentResponse]
        public IActionResult Put([FromRoute] long key, [FromBody] Agent agent)
        {
            // Rejects bodies that failed model binding or validation before the agent is touched.
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            // The route key and the body's AgentId must agree; for example, PUT Agents(5) with
            // AgentId 6 throws instead of updating agent 6.
            if (key != agent.AgentId)
            {
                throw new ValidationException("The key from the url must match the key of the entity in the body");
            }

            // On a concurrency conflict, a row that no longer exists becomes 404, while any other
            // conflict is rethrown to the caller.
            try
            {
                agentService.Update(agent);
            }
            catch (DbUpdateConcurrencyException)
            {
                if (!AgentExists(key))
                {
                    return NotFound();
                }

                throw;
            }

            return Updated(agent);
        }

        [AcceptVerbs("PATCH")]
        [AuthorizeAnyRole("EditAgents", "AccessAllGroups")]
        [ODataRoute("({key})")]
        [ConsumesJson]
        [OpenApiOperation("PatchAgent")]
        [ProducesStatus204NoContentResponse]
        public IActionResult Patch([FromRoute] long key, Delta<Agent> patch, ODataQueryOptions<Agent> queryOptions)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            // Find looks the agent up by primary key and may return an entity that the context is
            // already tracking.
            agent agent = Database.agents.Find(key);

            if (agent == null)
            {
                return NotFound();
            }

            // Runs after the existence check, so an unknown key gives 404 before any permission
            // decision.
            HttpEndpointPermissionsValidator.ValidateAgentPermission(key);

            // Builds the current web model from the stored entity so that the delta has a full
            // object to apply its changed properties to.
            Agent patchedAgent = Mapper.Map<agent, Agent>(agent, opts => opts.WithODataQueryOptions(queryOptions));

            // Applies only the properties present in the request body; other properties keep the
            // values that were mapped from the entity.
            patch.Patch(patchedAgent);

            // Checks the resulting group even when the patch did not change it, so a caller
            // without rights to the agent's current group is refused.
            ValidateGroupPermission(patchedAgent.GroupId);

            // Only FriendlyName and GroupId are copied back to the entity; changes to any other
            // patched property are returned in the response but never saved.
            agent.FriendlyName = patchedAgent.FriendlyName;
            agent.GroupId = patchedAgent.GroupId;

            try
            {
                Database.SaveChanges();
            }
            catch (DbUpdateConcurrencyException)
            {
                if (!AgentExists(key))
                {
                    return NotFound();
                }

                throw;
            }

            return Updated(patchedAgent);
        }

        [AuthorizeAnyRole("EditAgents", "AccessAllGroups")]
        [HttpDelete]
        [ODataRoute("({key})")]
        [OpenApiOperation("DeleteAgent")]
        [ProducesStatus204NoContentResponse]
        public IActionResult Delete([FromRoute] long key)
        {
            // Existence and permission handling are left to AgentService.Delete; whenever that
            // call returns, the action answers with 204.
            agentService.Delete(key);

            return NoContent();
        }

        #region AgentNote CRUD

        [AuthorizeAnyRole("ViewAgentsAndGroups", "EditAgents", "AccessAllGroups")]
        [EnableSecureQuery]
        [ODataRoute("({key})/Notes")]
        [OpenApiOperation("GetAgentNotes")]
        public IQueryable<AgentNote> GetNotes([FromRoute] long key)
        {
            // The permission check runs on the key alone, with no existence lookup.
            HttpEndpointPermissionsValidator.ValidateAgentPermission(key);

            // Returns a deferred query that runs when the response is written; an unknown agent
            // gives an empty set rather than 404.
            return Database.agents
                .Where(m => m.AgentId == key)
                .SelectMany(m => m.agent_notes)
                .ProjectTo<AgentNote>(Mapper.ConfigurationProvider);
        }

        [AuthorizeAnyRole("EditAgents", "AccessAllGroups")]
        [ODataRoute("({key})/Notes")]
        [ConsumesJson]
        [OpenApiOperation("CreateAgentNote")]
        [ProducesODataStatus201CreatedResponse(typeof(AgentNote))]
        [HttpPost("api/Agents({key})/Notes")]
        public IActionResult PostNotes([FromRoute] long key, [FromBody] AgentNote note)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            HttpEndpointPermissionsValidator.ValidateAgentPermission(key);

            // The server overwrites agent, author and timestamp, so any values the client sent for
            // these are ignored.
            note.AgentId = key;
            note.UserName = UserProvider.GetName();
            note.CreationDate = DateTime.UtcNow;

            agent_notes dbNote = Mapper.Map<AgentNote, agent_notes>(note);

            Database.agent_notes.Add(dbNote);

            Database.SaveChanges();

            // Maps back from the saved entity so that values set during SaveChanges, such as the
            // generated note key, appear in the response.
            note = Mapper.Map<agent_notes, AgentNote>(dbNote);

            return Created(note);
        }

        [AuthorizeAnyRole("EditAgents", "AccessAllGroups")]
        [ODataRoute("({key1})/Notes({key2})")]
        [HttpDelete]
        [OpenApiOperation("DeleteAgentNote")]
        [ProducesStatus204NoContentResponse]
        public IActionResult DeleteNotes([FromRoute] long key1, [FromRoute] long key2)
        {
            HttpEndpointPermissionsValidator.ValidateAgentPermission(key1);
            // Both keys must match, so a note id that belongs to a different agent gives 404
            // rather than deleting that note.
            agent_notes agentNote = Database.agent_notes.SingleOrDefault(x => x.AgentId == key1 && x.NoteId == key2);

            if (agentNote == null)
            {
                return NotFound();
            }

            Database.agent_notes.Remove(agentNote);

            Database.SaveChanges();

            return NoContent();
        }

        #endregion

        #region JobHistories

        [AuthorizeAnyRole(
            "ViewJobHistory",
            "ViewBackupJobs",
            "ViewBackupLogs",
            "EditBackupJobs",
            "StartBackupJobs",
            "CreateRestoreJobs",
            "StopJobs")]
        [EnableSecureQuery]
        [ODataRoute("({key})/JobHistories")]
        [OpenApiOperation("GetAgentJobHistories")]
        public ActionResult<IQueryable<JobHistory>> GetJobHistories([FromRoute] long key)
        {
            HttpEndpointPermissionsValidator.ValidateAgentPermission(key);

            // Eagerly loads the agent's complete job history; OData options are applied later in
            // memory, not in SQL.
            agent agent = Database.agents
                .Include(x => x.job_history)
                .SingleOrDefault(m => m.AgentId == key);

            if (agent == null)
            {
                return NotFound();
            }

            // Clients at version 19.1 or later are flagged as able to show running job status; for
            // example, "19.0.9" gives false and "19.1.2" gives true.
            System.Version minimumVersion = new System.Version(19, 1);
            // A null version string gives false, but System.Version throws on a string with fewer
            // than two numeric parts, such as "19".
            bool canViewRunningJobStatus = agent.BackupClientVersionNumber != null && new System.Version(agent.BackupClientVersionNumber) >= minimumVersion;

            // Every row gets the same small Agent object, built from the route key, the agent's
            // connection flag and the version result above.
            return Ok(agent.job_history.AsQueryable().Select(
                x =>
                    new JobHistory
                    {
                        JobId = x.JobId,
                        AgentId = x.AgentId,
                        JobName = x.JobName,
                        JobType = x.JobType,
                        Status = x.Status,
                        StartDateTime = x.StartDateTime,
                        EndDateTime = x.EndDateTime,
                        SizeInBytes = x.SizeInBytes,
                        NumberOfFiles = x.NumberOfFiles,
                        DurationInSeconds = x.DurationInSeconds,
                        Agent =
                            new Agent
                            {
                                AgentId = key,
                                Connected = agent.IsConnected,
                                CanViewRunningJobStatus = canViewRunningJobStatus
                            }
                    }));
        }

        #endregion

        [AuthorizeAnyRole(
            "ViewBackupJobs",
            "ViewBackupLogs",
            "EditBackupJobs",
            "StartBackupJobs",
            "CreateRestoreJobs",
            "StopJobs")]
        [ODataRoute("({key})/Jobs", RouteName = "odata")]
        [EnableSecureQuery]
        [OpenApiOperation("GetJobsByAgentId", null, "Includes managed jobs, and unmanaged running and scheduled jobs.")]
        [OpenApiResponseExample(StatusCodes.Status200OK, typeof(GetJobsResponseExamples))]
        [ProducesStatus200OKResponse(typeof(ODataValue<IEnumerable<Job>>))]
        [ProducesStatus401UnathorizedResponse]
        [ProducesStatus403UserIsForbiddenFromAccessingAgentResponse]
        [ProducesStatus404AgentNotFoundResponse]
        [ProducesStatus500InternalServerErrorResponse]
        public ActionResult<IQueryable<Job>> GetJobs([FromRoute] long key)
        {
            // The permission check runs before the lookup, so a caller without rights to a key is
            // refused even when no such agent exists.
            HttpEndpointPermissionsValidator.ValidateAgentPermission(key);

            agent agent = Database.agents.SingleOrDefault(m => m.AgentId == key);

            if (agent == null)
            {
                return NotFound();
            }

            var models = new List<Job>();

            using (ManagementServiceClientProxy proxy = managementServiceClientProxyFactory.Create())
            {
                // Asks the agent's backup client, addressed by its GUID, for its jobs, including
                // scheduled ones.
                BasicData.Jobs.Job[] jobs = proxy.GetJobs(agent.AgentGuid, includeScheduled: true);

                // An index loop is used because a job may be replaced in the array itself before
                // mapping.
                for (int i = 0; i < jobs.Length; i++)
                {
                    BasicData.Jobs.Job job = jobs[i];

                    // Only jobs reported as plain Backup are refined; all other job types pass
                    // through unchanged.
                    if (job.JobType == BasicData.JobType.Backup)
                    {
                        if (job is BasicData.BackupPolicy2 backupPolicy)
                        {
                            var policyBasicData = backupPolicy?.BasicData;

                            // A policy id of 0 means there is no stored policy to look up, so the
                            // reported job is kept as is.
                            if (policyBasicData != null && policyBasicData?.PolicyId != 0)
                            {
                                // Fetches the full stored agent policy with the same id; if none
                                // is found, the reported job stays in place.
                                var completeBackupPolicy = policyRepository.GetBackupPolicy(policyBasicData.PolicyId, null, agent.AgentId, BasicData.BackupPolicyType.Agent, BasicData.BackupPolicyCategory.All);

                                if (completeBackupPolicy != null)
                                {
                                    jobs[i] = completeBackupPolicy;
                                }
                            }
                        }
                        else if (job is BasicData.Jobs.Virtualization.VirtualMachineReplicationBackupJob virtualMachineReplicationBackupJob)
                        {
                            // The first type test that matches wins, so the order of these
                            // branches decides the JobType of a job that matches more than one of
                            // them.
                            job.JobType = BasicData.JobType.VirtualMachineReplicationBackup;
                        }
                        else if (job is VirtualMachineBackupJob virtualMachineBackupJob)
                        {
                            job.JobType = BasicData.JobType.VirtualMachineFileLevelBackup;
                        }
                        else if (job is VirtualMachineRestoreJob virtualMachineRestoreJob)
                        {
                            job.JobType = BasicData.JobType.VirtualMachineFileLevelRestore;
                        }
                    }
                }

                // Maps the whole array after the replacements, so substituted policies and refined
                // JobType values reach the response.
                models.AddRange(Mapper.Map<BasicData.Jobs.Job[], Job[]>(jobs));
            }

            return Ok(models.AsQueryable());
        }

        [AuthorizeAnyRole("AccessAllGroups", "ViewBackupJobs")]
        [ODataRoute("({key})/BackupSources", RouteName = "odata")]
        [HttpGet]
        [OpenApiOperation("BackupSources")]
        [ProducesStatus200OKResponse(typeof(ODataValue<IEnumerable<BackupSource>>))]
        [ProducesStatus400BadRequestValidationProblemDetailsResponse]
        [ProducesStatus401UnathorizedResponse]
        [ProducesStatus403UserIsForbiddenFromAccessingAgentResponse]
        [ProducesStatus404AgentNotFoundResponse]
        [ProducesStatus409BackupClientIsBusyResponse]
        [ProducesStatus500InternalServerErrorResponse]
        public ActionResult<IEnumerable<BackupSource>> BackupSources([FromRoute] long key, [FromQuery] string path = null)
        {
            // Unlike GetJobs, existence is checked before permission, so an unknown key gives 404
            // to any caller.
            agent agent = database.agents.SingleOrDefault(m => m.AgentId == key);

            if (agent == null)
            {
                return NotFound();
            }

            HttpEndpointPermissionsValidator.ValidateAgentPermission(key);

            Guid agentGuid = agent.AgentGuid;

            using (ManagementServiceClientProxy proxy = managementServiceClientProxyFactory.Create())
            {
                // The path query value is passed through as given, including null when it is
                // absent.
                var domainObjects = proxy.GetBackupSourceObjects(agentGuid, path);
                // The mapping turns the client's source objects into web models.
                IEnumerable<BackupSource> models = Mapper.Map<BasicData.BackupSourceObject[], IEnumerable<BackupSource>>(domainObjects);

                return Ok(models);
            }
        }

        [AuthorizeAnyRole("AccessAllGroups", "ViewBackupJobs", "EditBackupJobs")]
        [ODataRoute("({key})/BackupDestinations", RouteName = "odata")]
        [HttpGet]
        [OpenApiOperation("BackupDestinations")]
        [ProducesStatus200OKResponse(typeof(ODataValue<IEnumerable<BackupDestination>>))]
        [ProducesStatus400BadRequestValidationProblemDetailsResponse]
        [ProducesStatus401UnathorizedResponse]
        [ProducesStatus403UserIsForbiddenFromAccessingAgentResponse]
        [ProducesStatus404AgentNotFoundResponse]
        [ProducesStatus409BackupClientIsBusyResponse]
        [ProducesStatus500InternalServerErrorResponse]
        public ActionResult<IEnumerable<BackupDestination>> BackupDestinations([FromRoute] long key, [FromQuery] string path = null)
        {
            agent agent = database.agents.SingleOrDefault(m => m.AgentId == key);

            if (agent == null)
            {
                return NotFound();
            }

            HttpEndpointPermissionsValidator.ValidateAgentPermission(key);

            Guid agentGuid = agent.AgentGuid;

            using (ManagementServiceClientProxy proxy = managementServiceClientProxyFactory.Create())
            {
                // Same flow as BackupSources, but the projection is written inline here rather
                // than through the mapper.
                var domainObjects = proxy.GetBackupDestinationObjects(agentGuid, path);
                // HasChildren is exposed as Expandable so the caller knows whether it can browse
                // below this entry.
                IEnumerable<BackupDestination> models = domainObjects.Select(x => new BackupDestination { Name = x.Name, Path = x.Path, Expandable = x.HasChildren });

                return Ok(models);
            }
        }

        [AuthorizeAnyRole("AccessAllGroups", "EditBackupJobs")]
        [ODataRoute("({agentId})/Jobs", RouteName = "odata")]
        [HttpPost]
        [OpenApiOperation("CreateAgentJob")]
        [OpenApiRequestExample(typeof(Job), typeof(CreateJobRequestExamples))]
        [OpenApiResponseExample(StatusCodes.Status201Created, typeof(CreateJobsResponseExamples))]
        [AgentIdValidator("agentId")]
        [EnableSecureQuery]
        [ConsumesJson]
        [RequiresValidModelState]
        [ProducesODataStatus201CreatedResponse(typeof(Job))]
        [ProducesStatus400BadRequestValidationProblemDetailsResponse]
        [ProducesStatus401UnathorizedResponse]
        [ProducesStatus403UserIsForbiddenFromAccessingAgentResponse]
        [ProducesStatus404NotFoundResponse("<em>The agent with the specified identifier was not found or is unavailable.</em>", "<em>The media was not found.</em>", "<em>The session was not found.</em>")]
        [ProducesStatus409BackupClientIsBusyResponse]
        [ProducesStatus415UnsupportedMediaTypeResponse]
        [ProducesStatus500InternalServerErrorResponse]
        public IActionResult PostJobs([FromRoute] long agentId, [FromBody] Job job)
        {
            if (!ModelState.IsValid)
            {
                // Returns a problem-details response rather than BadRequest, unlike the other
                // write actions.
                return ValidationProblem(ModelState);
            }

            agent agent = database.agents.SingleOrDefault(m => m.AgentId == agentId);

            if (agent == null)
            {
                // Throws instead of returning NotFound, so the response for an unknown agent
                // depends on how that exception is handled.
                throw new AgentIdNotFoundException(agentId);
            }

            HttpEndpointPermissionsValidator.ValidateAgentPermission(agentId);

            // File restore jobs are started right away through StartRestoreJob, and the response
            // is the request body with the id the service assigned.
            if (job is FileRestoreJob restoreJob)
            {
                var restorePolicy = Mapper.Map<Job, RestorePolicy>(job);

                using (ManagementServiceClientProxy proxy = managementServiceClientProxyFactory.Create())
                {
                    long jobId = proxy.StartRestoreJob(agent.AgentGuid, restorePolicy);
                    restoreJob.JobId = jobId;
                    return Created(restoreJob);
                }
            }

            // Every job that is not a file restore is treated as a backup policy and created
            // through CreateJob.
            var backupPolicy = Mapper.Map<Job, BasicData.BackupPolicy2>(job);

            using (ManagementServiceClientProxy proxy = managementServiceClientProxyFactory.Create())
            {
                // CreateJob takes the numeric agent id, whereas the restore path and the browse
                // actions address the client by AgentGuid.
                BasicData.BackupPolicy2 completedJobPolicy = proxy.CreateJob(agentId, backupPolicy);
                // The response is built from the policy the service returns, so values filled in
                // by the service appear in it.
                Job completedJob = Mapper.Map<BasicData.BackupPolicy2, Job>(completedJobPolicy);
                return Created(completedJob);
            }
        }

        private bool AgentExists(long key)
        {
            // Count greater than zero tests only for existence; the actions use it to tell a
            // deleted row apart from other concurrency conflicts.
            return Database.agents.Count(e => e.AgentId == key) > 0;
        }
    }
}
