/*
 * MVC pages for editing and deleting one group, each as a GET that loads the group and a POST that
 * changes it. The GET actions and the delete POST first check that the group exists and then that
 * the signed-in user may reach it through UserService. The edit POST checks access to the group
 * and to the chosen parent. Refused changes are thrown as ValidationException inside a try block,
 * where every exception becomes model-state errors through ExceptionToModelErrorHandler and the
 * same view is shown again. After a successful save, the management service is told to drop its
 * cached group data, and the user is redirected.
 */
namespace ManagementServer.Web.Controllers
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.Data.Entity;
    using System.Linq;
    using AutoMapper;
    using Database.Model;
    using Database.Model.Localization;
    using ManagementServer.Web.Common.Models.Groups;
    using ManagementServer.Web.ExceptionHandling;
    using ManagementServer.Web.ManagementServiceClient;
    using ManagementServer.Web.Security;
    using ManagementServer.Web.Services;
    using Microsoft.AspNetCore.Mvc;

    /// <summary>
    /// The edit and delete pages the Blazor group details page leads to; they change the group as the
    /// AgentsAndGroups API's PUT and DELETE do.
    /// </summary>
    public class GroupsController : BaseController
    {
        private readonly IMapper mapper;
        private readonly ManagementServerDatabase context;
        private readonly UserService userService;
        private readonly ExceptionToModelErrorHandler exceptionToModelErrorHandler;
        private readonly ManagementServiceClientProxyFactory managementServiceClientProxyFactory;

        public GroupsController(IMapper mapper, ManagementServerDatabase context, UserService userService, ExceptionToModelErrorHandler exceptionToModelErrorHandler, ManagementServiceClientProxyFactory managementServiceClientProxyFactory)
        {
            this.mapper = mapper;
            this.context = context;
            this.userService = userService;
            this.exceptionToModelErrorHandler = exceptionToModelErrorHandler;
            this.managementServiceClientProxyFactory = managementServiceClientProxyFactory;
        }

        [AuthorizeRedirect(Roles = ManagementServer.Common.PermissionConstants.EditGroups)]
        public ActionResult Edit(long id)
        {
            // The group's users are loaded in the same query, so they reach the mapper along with
            // the group.
            group group = this.context.groups.Include(x => x.users).SingleOrDefault(x => x.GroupId == id);

            // A missing group returns 404 before the access check runs.
            if (group == null)
            {
                return this.NotFound();
            }

            if (!this.userService.IsGroupAccessible(id))
            {
                return this.Unauthorized();
            }

            return this.View(this.mapper.Map<group, EditGroupViewModel>(group));
        }

        [HttpPost]
        [AuthorizeRedirect(Roles = ManagementServer.Common.PermissionConstants.EditGroups)]
        [ValidateAntiForgeryToken]
        public ActionResult Edit(long id, EditGroupViewModel viewModel)
        {
            // Both the group and its new parent must be accessible, as in the API.
            if (!this.userService.IsGroupAccessible(id) || (viewModel.ParentGroupId != null && !this.userService.IsGroupAccessible(viewModel.ParentGroupId.Value)))
            {
                // The access check comes before model validation, so an unreachable group gets 401
                // even when the form is invalid.
                return this.Unauthorized();
            }

            if (!this.ModelState.IsValid)
            {
                return this.View(viewModel);
            }

            try
            {
                // Refuses a parent that would form a cycle: the group itself, or any id in
                // GetSubGroupIdsList for this group. For example, if the list for group 3 holds 7,
                // parent 7 is refused. A null parent skips the list check.
                if (viewModel.ParentGroupId == id || (viewModel.ParentGroupId != null && Service.BLL.Group.GetSubGroupIdsList(this.context, id).Contains(viewModel.ParentGroupId.Value)))
                {
                    // This is thrown inside the try so the handler below turns it into a model
                    // error and the form is shown again.
                    throw new ValidationException("Cannot set parent to the group itself or to a child.");
                }

                group group = this.context.groups.Include(x => x.users).Single(x => x.GroupId == id);
                // The group is read again with Single, which throws if the group no longer exists;
                // the catch below reports that as a model error.
                group.GroupName = viewModel.GroupName;
                group.Description = viewModel.Description;
                group.ParentGroupId = viewModel.ParentGroupId;

                // Membership is synced with viewModel.UserIds in two passes: members missing from
                // the list are removed, then listed ids not yet members are added. For example,
                // members {1,2} with UserIds {2,3} removes 1 and adds 3. ToList copies each
                // selection first because the loops change group.users.
                foreach (user user in group.users.Where(x => !viewModel.UserIds.Contains(x.UserId)).ToList())
                {
                    group.users.Remove(user);
                }

                foreach (long userId in viewModel.UserIds.Where(x => group.users.All(u => u.UserId != x)).ToList())
                {
                    // Single throws for a user id that does not exist, so SaveChanges never runs
                    // and no part of the edit is saved.
                    group.users.Add(this.context.users.Single(x => x.UserId == userId));
                }

                // All changes are saved in one SaveChanges call, and the cache is invalidated only
                // after it succeeds.
                this.context.SaveChanges();
                using (var proxy = this.managementServiceClientProxyFactory.Create())
                {
                    // InvalidateCache logs an unreachable service instead of throwing, so a saved
                    // change still redirects.
                    proxy.InvalidateCache(new[] { "group" });
                }

                return this.RedirectWithQueryString($"~/Groups/{id}");
            }
            catch (Exception ex)
            {
                this.exceptionToModelErrorHandler.Handle(ex, this.ModelState);
            }

            // This is reached only after an exception: the form is shown again with the posted
            // values and the errors in model state.
            return this.View(viewModel);
        }

        [AuthorizeRedirect(Roles = ManagementServer.Common.PermissionConstants.EditGroups)]
        public ActionResult Delete(long id)
        {
            group group = this.context.groups.Find(id);

            if (group == null)
            {
                return this.NotFound();
            }

            if (!this.userService.IsGroupAccessible(id))
            {
                return this.Unauthorized();
            }

            return this.View(this.mapper.Map<group, GroupViewModel>(group));
        }

        [HttpPost]
        [ActionName("Delete")]
        [AuthorizeRedirect(Roles = ManagementServer.Common.PermissionConstants.EditGroups)]
        [ValidateAntiForgeryToken]
        public ActionResult DeleteConfirmed(long id)
        {
            // The POST repeats the GET's existence and access checks in the same order, since it
            // can be sent on its own.
            group group = this.context.groups.Find(id);

            if (group == null)
            {
                return this.NotFound();
            }

            if (!this.userService.IsGroupAccessible(id))
            {
                return this.Unauthorized();
            }

            // Each refusal throws a ValidationException with localized text, so the delete view is
            // shown again with the reason. A missing Default Group setting makes Single throw, and
            // that error is shown the same way.
            try
            {
                // The same refusals as the API's DELETE: the default group, groups with subgroups or agents.
                if (id == Convert.ToInt64(this.context.application_settings.Single(s => s.SettingName == "Default Group").SettingValue))
                {
                    throw new ValidationException(LocalizedText.DeleteDefaultGroupError);
                }

                if (this.context.groups.Any(g => g.ParentGroupId == id))
                {
                    throw new ValidationException(LocalizedText.DeleteGroupWithSubgroupError);
                }

                if (this.context.agents.Any(a => a.GroupId == id))
                {
                    throw new ValidationException(LocalizedText.DeleteGroupWithAgentsError);
                }

                // The group is removed only after all three checks pass, and the cache is told
                // only after the save succeeds.
                this.context.groups.Remove(group);
                this.context.SaveChanges();
                using (var proxy = this.managementServiceClientProxyFactory.Create())
                {
                    proxy.InvalidateCache(new[] { "group" });
                }

                return this.RedirectWithQueryString("~/AgentsAndGroups");
            }
            catch (Exception ex)
            {
                this.exceptionToModelErrorHandler.Handle(ex, this.ModelState);
            }

            // On failure the view model is mapped again from the entity loaded at the start, since
            // the POST carries only the id.
            return this.View(this.mapper.Map<group, GroupViewModel>(group));
        }
    }
}
