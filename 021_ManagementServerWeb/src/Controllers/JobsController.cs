/*
 * Serves the job log pages: an index page built from the signed-in user's role, a log page for one
 * job, and a GET/POST pair that confirms and then deletes a job history record. The log page and
 * the delete confirmation page load the job_history row together with its agent and return 401
 * unless userService reports the agent's group as accessible. A job whose Status is 0 is shown
 * from live progress fetched through a management service proxy. Every other job is shown from its
 * stored summary log, which GetJobLogViewModel merges with the mapped history row.
 */
using AutoMapper;
using ManagementServer.Common;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL;
using ManagementServer.Service.BLL.Exceptions;
using ManagementServer.Service.BLL.Jobs;
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Services.BLL.Exceptions;
using ManagementServer.Web.Common.Models.Jobs;
using ManagementServer.Web.Common.Models.Roles;
using ManagementServer.Web.Common.Providers;
using ManagementServer.Web.ExceptionHandling;
using ManagementServer.Web.Filters;
using ManagementServer.Web.Helpers;
using ManagementServer.Web.ManagementServiceClient;
using ManagementServer.Web.Security;
using ManagementServer.Web.Services;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace ManagementServer.Web.Controllers
{
    /// <summary>
    /// Any one of the three listed roles opens the controller; both DeleteLog actions also require
    /// EditBackupJobs.
    /// </summary>
    [PerSessionAuthorize]
    [AuthorizeAnyRoleRedirect("ViewJobHistory", "ViewBackupJobs", "ViewBackupLogs")]
    public class JobsController : BaseController
    {
        /// <summary>
        /// Every dependency comes in through the constructor and is only stored; the controller
        /// creates none of them.
        /// </summary>
        private readonly UserRepository userRepository;
        private readonly RoleRepository roleRepository;
        private readonly IMapper mapper;
        private readonly ManagementServerDatabase db;
        private readonly IUserProvider userProvider;
        private readonly JobService jobService;
        private readonly UserService userService;
        private readonly ManagementServiceClientProxyFactory managementServiceClientProxyFactory;
        private readonly JobHistoryRepository jobHistoryRepository;
        private readonly HelperGenerator helperGenerator;
        private readonly ITempDataProvider tempDataProvider;
        private readonly ModelExpressionProvider modelExpressionProvider;
        private readonly ExceptionToModelErrorHandler exceptionToModelErrorHandler;

        public JobsController(UserRepository userRepository, RoleRepository roleRepository, IMapper mapper,
            ManagementServerDatabase db, IUserProvider userProvider, JobService jobService, UserService userService,
            ManagementServiceClientProxyFactory managementServiceClientProxyFactory, JobHistoryRepository jobHistoryRepository
            , HelperGenerator helperGenerator, ITempDataProvider tempDataProvider, ModelExpressionProvider modelExpressionProvider
            , ExceptionToModelErrorHandler exceptionToModelErrorHandler)
        {
            this.userRepository = userRepository;
            this.roleRepository = roleRepository;
            this.mapper = mapper;
            this.db = db;
            this.userProvider = userProvider;
            this.jobService = jobService;
            this.userService = userService;
            this.managementServiceClientProxyFactory = managementServiceClientProxyFactory;
            this.jobHistoryRepository = jobHistoryRepository;
            this.helperGenerator = helperGenerator;
            this.tempDataProvider = tempDataProvider;
            this.modelExpressionProvider = modelExpressionProvider;
            this.exceptionToModelErrorHandler = exceptionToModelErrorHandler;
        }

        /// <summary>
        /// The index view gets only the current user's role, mapped to BaseRoleViewModel, and no
        /// job data; the user is looked up by the authenticated identity name.
        /// </summary>
        public ActionResult Index()
        {
            string username = HttpContext.User.Identity.Name;
            var user = userRepository.Get(username);
            var userRole = roleRepository.Get(user.RoleId);
            var viewModel = mapper.Map<Service.BLL.Role, BaseRoleViewModel>(userRole);
            return View(viewModel);
        }

        public ActionResult Log(long id, bool includeExceptions = false, bool includeExtraInformation = false)
        {
            // SingleOrDefault returns null when no row has this JobId, giving 404, and throws if
            // more than one row matches.
            var jobHistory = db.job_history.Include(x => x.agent).SingleOrDefault(x => x.JobId == id);
            if (jobHistory == null)
            {
                return NotFound();
            }

            // Group access is checked before any log data is read or any service call is made.
            if (!userService.IsGroupAccessible(jobHistory.agent.GroupId))
            {
                return Unauthorized();
            }
            // This sets the breadcrumb from the agent; the call after the view model is built uses
            // the HtmlHelper overload.
            UpdateNavigationBreadCrumb(jobHistory.agent);

            JobLogViewModel viewModel;
            // Status 0 is handled as a running job, so progress comes from the management service
            // instead of the stored log. The includeExceptions and includeExtraInformation flags
            // have no effect in this branch.
            if(jobHistory.Status == 0)
            {
                var agentGuid = jobHistory.agent.AgentGuid;
                // The proxy is disposed when the using block ends, including on the early NotFound
                // return.
                using (var serviceClient = managementServiceClientProxyFactory.Create())
                {
                    var job = serviceClient.GetRunningJob(agentGuid, id);
                    if(job == null)
                    {
                        // serviceClient.GetRunningJob returns null when agent has been offline for over 5 minutes. Safe to return 404.
                        return NotFound();
                    }
                    // The view model is filled field by field from the running job rather than
                    // through the mapper. Messages and the two include flags keep their default
                    // values here.
                    viewModel = new JobLogViewModel
                    {
                        JobId = id,
                        Status = jobHistory.Status,
                        BytesFinished = job.BytesFinished,
                        BytesProcessed = job.BytesProcessed,
                        BytesSelected = job.BytesSelected,
                        DestinationPath = job.DestinationPath,
                        DirectoriesFinished = job.DirectoriesFinished,
                        DirectoriesProcessed = job.DirectoriesProcessed,
                        DirectoriesSelected = job.DirectoriesSelected,
                        ElapsedTimeInSeconds = job.ElapsedTimeInSeconds,
                        EstimatedCompletion = job.EstimatedCompletion,
                        EstimatedTimeRemainingInSeconds = job.EstimatedTimeRemainingInSeconds,
                        CurrentFileNameBeingProcessed = job.CurrentFileNameBeingProcessed,
                        CurrentFileSizeBeingProcessedInBytes = job.CurrentFileSizeBeingProcessedInBytes,
                        FilesFinished = job.FilesFinished,
                        FilesProcessed = job.FilesProcessed,
                        FilesSelected = job.FilesSelected,
                        JobName = job.JobName,
                        JobType = job.JobType,
                        State = job.State,
                        RunningStatus = job.RunningStatus,
                        TransferRateInBytesPerSecond = job.TransferRateInBytesPerSecond
                    };
                }
            }
            else
            {
                // Finished jobs are built from the history row and the summary log file.
                viewModel = GetJobLogViewModel(jobHistory, includeExceptions, includeExtraInformation);
            }

            // A standalone HtmlHelper is built with empty metadata and a fresh ModelState. It
            // exists only to feed the breadcrumb overload below, not to render the view.
            var html = helperGenerator.HtmlHelper(new ViewDataDictionary<JobLogViewModel>(new Microsoft.AspNetCore.Mvc.ModelBinding.EmptyModelMetadataProvider(), new Microsoft.AspNetCore.Mvc.ModelBinding.ModelStateDictionary())
                , new TempDataDictionary(HttpContext, tempDataProvider)
                , modelExpressionProvider);


            UpdateNavigationBreadCrumb(html, viewModel);

            return View(viewModel);
        }

        // GET: /Jobs/DeleteLog/5
        [AuthorizeRedirect(Roles = "EditBackupJobs")]
        public ActionResult DeleteLog(long? id, bool includeExceptions = false, bool includeExtraInformation = false)
        {
            // id is nullable here, so a missing id gives 400; Log binds a plain long instead.
            if (id == null)
            {
                return BadRequest();
            }
            var jobHistory = db.job_history.Include(x => x.agent).SingleOrDefault(x => x.JobId == id);
            if (jobHistory == null)
            {
                return NotFound();
            }
            if (!userService.IsGroupAccessible(jobHistory.agent.GroupId))
            {
                return Unauthorized();
            }

            // The confirmation page shows the same log content that Log shows for a finished job,
            // without the live-job branch.
            var viewModel = GetJobLogViewModel(jobHistory, includeExceptions, includeExtraInformation);
            UpdateNavigationBreadCrumb(jobHistory.agent);

            var html = helperGenerator.HtmlHelper(new ViewDataDictionary<JobLogViewModel>(new Microsoft.AspNetCore.Mvc.ModelBinding.EmptyModelMetadataProvider(), new Microsoft.AspNetCore.Mvc.ModelBinding.ModelStateDictionary())
                , new TempDataDictionary(HttpContext, tempDataProvider)
                , modelExpressionProvider);
            UpdateNavigationBreadCrumb(html, viewModel);

            return View(viewModel);
        }

        // POST: /Jobs/DeleteLog/5
        [HttpPost, ActionName("DeleteLog"), ValidateAntiForgeryToken]
        [AuthorizeRedirect(Roles = "EditBackupJobs")]
        public ActionResult DeleteLogConfirmed(long id, bool includeExceptions = false, bool includeExtraInformation = false)
        {
            // jobHistory is declared outside the try so the fallback view after the catch blocks
            // can rebuild the log from it.
            job_history jobHistory = null;
            try
            {
                // Find looks the row up by primary key without loading the agent, and this action
                // makes no group check of its own. A denied group surfaces as
                // UnauthorizedGroupAccessException from the delete call.
                jobHistory = db.job_history.Find(id);
                if (jobHistory == null)
                {
                    return NotFound();
                }

                // If this call throws, the row has not been deleted, so the catch path below can
                // still show the log.
                jobService.Delete(id);

                // Only a successful delete redirects to Index.
                return RedirectToActionWithQueryString("Index");
            }
            catch (JobIdNotFoundException)
            {
                return NotFound();
            }
            catch (UnauthorizedGroupAccessException)
            {
                return Unauthorized();
            }
            catch (Exception ex)
            {
                // Any other failure is written into ModelState, and control falls through so the
                // confirmation view is shown again with the error.
                exceptionToModelErrorHandler.Handle(ex, ModelState);
            }


            var viewModel = GetJobLogViewModel(jobHistory, includeExceptions, includeExtraInformation);
            return View(viewModel);
        }

        /// <summary>
        /// Builds the log view model in two passes: the history row is mapped first, then the
        /// summary log is mapped over it. Messages are appended group by group: errors, then
        /// exceptions, warnings, information and extra information, each group sorted by its own
        /// timestamps. The list is therefore grouped by kind, not chronological overall. For
        /// example, an error at 10:05 is listed before a warning at 10:01.
        /// </summary>
        private JobLogViewModel GetJobLogViewModel(job_history jobHistory, bool includeExceptions, bool includeExtraInformation)
        {
            var viewModel = mapper.Map<job_history, JobLogViewModel>(jobHistory);
            var messages = new List<JobLogOutput>();
            // The includeExceptions flag is passed to the repository as well as being used below
            // to filter entries.
            var jobLog = jobHistoryRepository.GetAgentJob(jobHistory.AgentId, jobHistory.JobId, LogFileType.Summary, includeExceptions);
            if (jobLog != null)
            {
                if (jobLog.Errors != null)
                {
                    // Errors whose Type is exactly "exception" are held back here, because the
                    // comparison is ordinal and case-sensitive. They are added as a separate group
                    // only when includeExceptions is true.
                    messages.AddRange(jobLog.Errors
                        .Where(x => x.Type != "exception")
                        .Select(x => new JobLogOutput { Type = "Error", Message = x.Message, Timestamp = x.TimeStamp })
                        .OrderBy(x => x.Timestamp));
                    if (includeExceptions)
                    {
                        messages.AddRange(jobLog.Errors
                        .Where(x => x.Type == "exception")
                        .Select(x => new JobLogOutput { Type = "Exception", Message = x.Message, Timestamp = x.TimeStamp })
                        .OrderBy(x => x.Timestamp));
                    }
                }
                if (jobLog.Warnings != null)
                {
                    // The label on warning entries is "Warnings", plural, unlike the other message
                    // types.
                    messages.AddRange(jobLog.Warnings.Select(x => new JobLogOutput { Type = "Warnings", Message = x.Message, Timestamp = x.TimeStamp }).OrderBy(x => x.Timestamp));
                }
                if (jobLog.InfoMessages != null)
                {

                    messages.AddRange(jobLog.InfoMessages.Select(x => new JobLogOutput { Type = "Information", Message = x.Message, Timestamp = x.TimeStamp }).OrderBy(x => x.Timestamp));
                }
                // Extra information entries are added only when the caller asks for them and the
                // log actually contains them.
                if (includeExtraInformation && jobLog.ExtraInfoMessages != null)
                {
                    messages.AddRange(jobLog.ExtraInfoMessages.Select(x => new JobLogOutput { Type = "Extra Information", Message = x.Message, Timestamp = x.TimeStamp }).OrderBy(x => x.Timestamp));
                }

                // This second map writes onto the same instance, so any field mapped from both the
                // history row and the log ends up with the log's value.
                mapper.Map<ManagementServer.Service.BLL.JobLog, JobLogViewModel>(jobLog, viewModel);
            }

            // Messages is always set, even when no summary log was found; in that case it is an
            // empty list. The two flags are copied back so the view knows which options the
            // current page used.
            viewModel.Messages = messages;
            viewModel.IncludeExceptions = includeExceptions;
            viewModel.IncludeExtraInformation = includeExtraInformation;
            return viewModel;
        }
    }
}
