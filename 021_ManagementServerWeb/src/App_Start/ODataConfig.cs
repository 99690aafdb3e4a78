using System;
using System.Linq;
using System.Web.Http;
using System.Web.Http.Dispatcher;
using ManagementServer.Web.Common.Attributes.OData;
using ManagementServer.Web.Controllers.OData;
using ManagementServer.Web.Models;
using ManagementServer.Web.Selectors;
using Microsoft.AspNet.OData.Extensions;

namespace ManagementServer.Web.App_Start
{
    public static class ODataConfig
    {
        public const string RouteName = "ManagementServer-OData";

        public static void Register(HttpConfiguration config)
        {
            // Must be one of the first lines of the method we're in (to guarantee all web api (mvc) controllers are already initialized!).
            // Enable attribute based routing. http://go.microsoft.com/fwlink/?LinkID=320587
            //ReSharper disable once AccessToStaticMemberViaDerivedType
            config.MapHttpAttributeRoutes();

            config.Filters.Add(new CheckModelForNullAttribute());
            config.Filters.Add(new ValidateModelStateAttribute());

            // Defines a limit for the $top query option that can be applied to a query. This is a tenant safety mechanism/possibility.
            config.Count().Filter().OrderBy().Expand().Select().MaxTop(null);

            ModelBuilder builder = new ModelBuilder();
            var model = builder.Build();

            var route = config.MapODataServiceRoute(
                routeName: RouteName,
                routePrefix: "odata",
                model: model);

            // Limit the OData controllers (Resources) to this library ONLY
            route.DataTokens["Namespaces"] = new[] { typeof(AgentsController).Namespace };

            config.Services.Replace(typeof(IHttpControllerSelector), new NamespaceHttpControllerSelector(config));

            config.SetTimeZoneInfo(TimeZoneInfo.Utc);
        }
    }
}
