using System.Linq;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ApplicationModels;

namespace ManagementServer.Web.Routing
{
    /// <summary>
    /// Gives each endpoint class the controller name its [ControllerName] attribute names (API
    /// versioning's attribute, which that library applies when its services are added): the
    /// endpoints of one entity set (ListUsersEndpoint, CreateUserEndpoint, ...) then all belong to
    /// the "Users" controller, which is how OData's attribute routing finds their actions. The web
    /// server serves one API version, so only this part of API versioning is wired.
    /// </summary>
    public class ControllerNameAttributeConvention : IControllerModelConvention
    {
        public void Apply(ControllerModel controller)
        {
            var controllerName = controller.Attributes.OfType<ControllerNameAttribute>().FirstOrDefault();
            if (controllerName != null)
            {
                controller.ControllerName = controllerName.Name;
            }
        }
    }
}
