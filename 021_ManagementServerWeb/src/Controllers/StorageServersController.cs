/*
 * Manages storage server records straight through the database context. The detail, edit and
 * delete pages load a record by key and answer 404 when it is missing. Create and edit posts share
 * one step-by-step form in CreateOrEdit, which acts on whichever submit button value arrived. Back
 * steps down a step, next validates and moves forward after refreshing derived values, and save
 * writes the record. Deleting is refused while cloud storage accounts still belong to the server.
 * Failures are turned into model-state errors and the same view is shown again.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using AutoMapper;
using Hellang.Middleware.ProblemDetails;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL.Mapping.Injections;
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Web.Common.Models.StorageServers;
using ManagementServer.Web.ExceptionHandling;
using ManagementServer.Web.Extensions;
using ManagementServer.Web.Security;
using Microsoft.AspNetCore.Antiforgery;
using Microsoft.AspNetCore.Mvc;
using Omu.ValueInjecter;
using LinqHelper;

namespace ManagementServer.Web.Controllers
{
    public class StorageServersController : BaseController
    {
        private readonly IMapper mapper;
        private readonly ManagementServerDatabase context;
        private readonly ExceptionToModelErrorHandler exceptionToModelErrorHandler;
        private readonly IStorageServerRepository storageServerRepository;

        public StorageServersController(
            IMapper mapper, 
            ManagementServerDatabase context, 
            ExceptionToModelErrorHandler exceptionToModelErrorHandler,
            IStorageServerRepository storageServerRepository)
        {
            this.mapper = mapper;
            this.context = context;
            this.exceptionToModelErrorHandler = exceptionToModelErrorHandler;
            this.storageServerRepository = storageServerRepository;
        }

        [AuthorizeRedirect(Roles = "EditStorageServers")]
        public ActionResult Create()
        {
            CreateStorageServerViewModel viewModel = new CreateStorageServerViewModel();
            return View(viewModel);
        }

        [HttpPost]
        [AuthorizeRedirect(Roles = "EditStorageServers")]
        [ValidateAntiForgeryToken]
        public ActionResult Create(CreateStorageServerViewModel viewModel, string backButton, string nextButton, string saveButton)
        {
            // A null id marks the shared form handler's create path.
            return CreateOrEdit(null, viewModel, backButton, nextButton, saveButton);
        }

        [AuthorizeRedirect(Roles = "ViewStorageServerDetails")]
        public ActionResult Details(long id)
        {
            // Find looks the record up by primary key, which may be answered from entities the
            // context already tracks.
            storage_server directory = context.storage_servers.Find(id);

            if (directory == null)
            {
                return NotFound();
            }

            UpdateNavigationBreadCrumb(directory);

            EditStorageServerViewModel viewModel = mapper.Map<storage_server, EditStorageServerViewModel>(directory);
            return View(viewModel);
        }

        [AuthorizeRedirect(Roles = "EditStorageServers")]
        public ActionResult Edit(long id)
        {
            storage_server directory = context.storage_servers.Find(id);
          
            if (directory == null)
            {
                return NotFound();
            }

            UpdateNavigationBreadCrumb(directory);

            EditStorageServerViewModel viewModel = mapper.Map<storage_server, EditStorageServerViewModel>(directory);
            return View(viewModel);
        }

        [HttpPost]
        [AuthorizeRedirect(Roles = "EditStorageServers")]
        [ValidateAntiForgeryToken]
        public ActionResult Edit(int id, EditStorageServerViewModel viewModel, string backButton, string nextButton, string saveButton)
        {
            // Passing EditStorageServerViewModel where CreateStorageServerViewModel is expected
            // requires the edit model to derive from the create model.
            return CreateOrEdit(id, viewModel, backButton, nextButton, saveButton);
        }

        [AuthorizeRedirect(Roles = "EditStorageServers")]
        public ActionResult Delete(long id)
        {
            storage_server directory = context.storage_servers.Find(id);

            if (directory == null)
            {
                return NotFound();
            }

            UpdateNavigationBreadCrumb(directory);

            DeleteStorageServerViewModel viewModel = mapper.Map<storage_server, DeleteStorageServerViewModel>(directory);
            return View(viewModel);
        }

        [HttpPost, ActionName("Delete")]
        [AuthorizeRedirect(Roles = "EditStorageServers")]
        [ValidateAntiForgeryToken]
        public ActionResult DeleteConfirmed(long id)
        {
            storage_server storageServer = null;

            try
            {
                // Including CloudStorageAccounts loads the accounts with the server, so the check
                // below sees them without a second query.
                storageServer = context.storage_servers
                    .Include(x => x.CloudStorageAccounts)
                    .SingleOrDefault(x => x.StorageServerId == id);

                if (storageServer == null)
                {
                    return NotFound();
                }

                if (storageServer.CloudStorageAccounts.Any())
                {
                    // The throw lands in the catch below, so the message is shown as a model error
                    // on the delete page instead of as an error response.
                    throw new Exception("A storage server which contains cloud storage accounts cannot be deleted.");
                }

                context.storage_servers.Remove(storageServer);

                context.SaveChanges();

                return RedirectWithQueryString("~/StorageServers");
            }
            catch (Exception e)
            {
                exceptionToModelErrorHandler.Handle(e, ModelState);
            }

            // The delete page is rebuilt from the entity loaded above, so any model errors appear
            // next to the record they concern.
            DeleteStorageServerViewModel viewModel = mapper.Map<storage_server, DeleteStorageServerViewModel>(storageServer);
            return View(viewModel);
        }

        /// <summary>
        /// Button values pick the action, with back taking precedence over next and next over save.
        /// An empty value for all three only redisplays the form.
        /// </summary>
        private ActionResult CreateOrEdit(long? id, CreateStorageServerViewModel viewModel, string backButton, string nextButton, string saveButton)
        {
            try
            {
                // Removing the posted step index from ModelState lets the view render the value
                // changed here; otherwise the posted value would be shown again.
                ModelState.Remove(nameof(CreateStorageServerViewModel.CurrentStepIndex));

                if (!string.IsNullOrEmpty(backButton))
                {
                    // Going back does no validation and falls through to the redisplay at the end.
                    viewModel.CurrentStepIndex--;
                }
                else if (!string.IsNullOrEmpty(nextButton))
                {
                    // The check is given the index of the step about to be shown; if it fails, the
                    // current step is redisplayed with its errors.
                    if (this.IsValidateStep(viewModel, viewModel.CurrentStepIndex + 1))
                    {
                        if (id.HasValue == false && !string.IsNullOrEmpty(viewModel.ServerAddress) == false)
                        {
                            // will make name be the same if not set
                            viewModel.ServerAddress = viewModel.Url.Host;
                        }

                        // so validation checks will have checked values
                        viewModel.PopulatePropertiesFromStorageServer();

                        // WORKAROUND: to see the updated data with validation attributes updated
                        ModelState.Clear();
                        // After the clear, TryValidateModel fills ModelState again from the
                        // refreshed values, so the next step starts with current errors only.
                        TryValidateModel(viewModel);

                        viewModel.CurrentStepIndex++;

                        return View(viewModel);
                    }
                }
                else if (!string.IsNullOrEmpty(saveButton))
                {
                    // Save relies on the posted values' validation; an invalid form falls through
                    // to be redisplayed.
                    if (ModelState.IsValid)
                    {
                        storage_server storageServer;

                        if (id.HasValue == false)
                        {
                            storageServer = mapper.Map<CreateStorageServerViewModel, storage_server>(viewModel);
                            context.storage_servers.Add(storageServer);
                        }
                        else
                        {
                            storageServer = context.storage_servers.Find(id);
                            if (storageServer == null)
                            {
                                return NotFound();
                            }

                            // list of the properties to leave out from update so it's not 
                            // a type loop
                            var excludeProperties = new List<string> {
                                StaticReflection.GetMemberName<storage_server>(p => p.StorageServerId)
                            };

                            // InjectFrom applies the given injection from the view model onto the
                            // tracked entity, so SaveChanges below writes the copied values.
                            storageServer.InjectFrom(new StrictTypeLoopInjection(excludeProperties.ToArray()), viewModel);
                            // The members the entity names otherwise, as the create map stores them.
                            storageServer.PreviousRestoreWindowLength = viewModel.RestoreWindowLength;
                            storageServer.PreviousRestoreWindowType = viewModel.RestoreWindowType;
                            // The flag is inverted: restricting backups to primary storage means
                            // multiple storage is disabled.
                            storageServer.MultipleStorageEnabled = !viewModel.RestrictBackupsToPrimaryStorage;
                        }
               
                        // One SaveChanges commits either the added entity or the edits to the
                        // tracked one.
                        context.SaveChanges();

                        // if the storage server id isnt set for config then set it
                        if (id.HasValue == false)
                        {
                            // Only for a new server, and only when no default is set yet, the new
                            // id is registered as the default with the given name.
                            storageServerRepository.SetAsDefaultIfDefaultIsNotSet(storageServer.StorageServerId,
                                "ObnoLor Storage Server");
                        }

                        // normal save automatically to index
                        return RedirectWithQueryString("~/StorageServers", new { IsSaved = true});
                    }
                }
            }
            catch (Exception e)
            {
                exceptionToModelErrorHandler.Handle(e, ModelState);
            }

            // WORKAROUND: to see the updated data with validation attributes updated
            if (viewModel.CurrentStepIndex >= 1)
            {
                try
                {
                    viewModel.PopulatePropertiesFromStorageServer();
                }
                catch (Exception e)
                {
                    exceptionToModelErrorHandler.Handle(e, ModelState);
                }
            }

            // Reached after going back, a failed step check, an invalid save, no button value or a
            // caught exception.
            return View(viewModel);
        }
    }
}
