/*
 * Handles role pages: the list, the users of one role, and deletion through a confirmation step.
 * Actions look a role up by id, answer 404 when none matches, and map the entity to a view model
 * with AutoMapper; the GET actions also call UpdateNavigationBreadCrumb. The delete POST hands any
 * exception, including a refused default-role delete, to the exception handler along with
 * ModelState and re-renders the confirmation view.
 */
namespace ManagementServer.Web.Controllers
{
    using System;
    using AutoMapper;
    using Database.Model;
    using ManagementServer.Web.Common.Models.Roles;
    using Microsoft.AspNetCore.Mvc;
    using ManagementServer.Web.ExceptionHandling;
    using ManagementServer.Web.Security;

    public class RolesController : BaseController
    {
        private readonly IMapper mapper;

        private readonly ManagementServerDatabase context;
        private readonly ExceptionToModelErrorHandler exceptionToModelErrorHandler;

        public RolesController(IMapper mapper, ManagementServerDatabase context, ExceptionToModelErrorHandler exceptionToModelErrorHandler)
        {
            this.mapper = mapper;
            this.context = context;
            this.exceptionToModelErrorHandler = exceptionToModelErrorHandler;
        }

        [AuthorizeRedirect(Roles = ManagementServer.Common.PermissionConstants.ViewRoles)]
        public ActionResult Index()
        {
            return this.View();
        }

        [AuthorizeRedirect(Roles = ManagementServer.Common.PermissionConstants.EditRoles)]
        public ActionResult Delete(long id)
        {
            // Find checks the entities the context already tracks before querying by primary key.
            role role = this.context.roles.Find(id);

            if (role == null)
            {
                return this.NotFound();
            }

            this.UpdateNavigationBreadCrumb(role);

            DeleteRoleViewModel viewModel = this.mapper.Map<role, DeleteRoleViewModel>(role);

            return View(viewModel);
        }

        [HttpPost]
        [ActionName("Delete")]
        [AuthorizeRedirect(Roles = ManagementServer.Common.PermissionConstants.EditRoles)]
        [ValidateAntiForgeryToken]
        public ActionResult DeleteConfirmed(long id)
        {
            // Declared outside the try so the path after the catch can still map whatever role was
            // loaded back into the confirmation view.
            role role = null;
            try
            {
                role = this.context.roles.Find(id);
                if (role == null)
                {
                    return this.NotFound();
                }

                // The default role is refused by throwing, which the catch below turns into a
                // model error instead of a deletion.
                if (role.Default)
                {
                    throw new Exception(Resources.Resources.ARoleCanNotDeleteDefault);
                }

                this.context.roles.Remove(role);
                this.context.SaveChanges();

                return this.RedirectToActionWithQueryString("Index");
            }
            catch (Exception ex)
            {
                // After handling, control falls through and the confirmation view is rendered
                // again with the recorded errors.
                this.exceptionToModelErrorHandler.Handle(ex, this.ModelState);
            }

            DeleteRoleViewModel viewModel = this.mapper.Map<role, DeleteRoleViewModel>(role);

            return this.View(viewModel);
        }

        /// <summary>
        /// Both permission attributes sit on this action, so it carries both the view-roles and the
        /// view-users restriction.
        /// </summary>
        [AuthorizeRedirect(Roles = ManagementServer.Common.PermissionConstants.ViewRoles)]
        [AuthorizeRedirect(Roles = ManagementServer.Common.PermissionConstants.ViewUsers)]
        public ActionResult Users(long id)
        {
            role role = this.context.roles.Find(id);

            if (role == null)
            {
                return this.NotFound();
            }

            this.UpdateNavigationBreadCrumb(role);

            RoleViewModel viewModel = this.mapper.Map<role, RoleViewModel>(role);

            return this.View(viewModel);
        }
    }
}
