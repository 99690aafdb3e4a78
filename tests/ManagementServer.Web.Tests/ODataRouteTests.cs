/*
 * Checks that every OData route attribute on the web assembly's concrete controllers parses
 * against the running service's model. A $metadata request is sent first so the server is running
 * before its "odata" root container is taken from the services. That container's path template
 * handler parses each combined template. Every failure is collected and written to the test output
 * before a single final assert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Microsoft.AspNet.OData;
using Microsoft.AspNet.OData.Routing;
using Microsoft.AspNet.OData.Routing.Template;
using Microsoft.Extensions.DependencyInjection;
using Xunit;
using Xunit.Abstractions;

namespace ManagementServer.Web.Tests
{
    public class ODataRouteTests : IClassFixture<WebServerFactory>
    {
        private readonly WebServerFactory factory;
        private readonly ITestOutputHelper output;

        public ODataRouteTests(WebServerFactory factory, ITestOutputHelper output)
        {
            this.factory = factory;
            this.output = output;
        }

        /// <summary>
        /// Every [ODataRoute] of the controllers and endpoints parses against the service's model:
        /// one that does not makes OData attribute routing fail for every request.
        /// </summary>
        [Fact]
        public async Task EveryODataRouteTemplateFitsTheModel()
        {
            var client = await factory.CreateApiClientAsync();
            await client.GetAsync("api/$metadata");
            // "odata" is the route name whose per-route container holds the model and the template
            // handler used below.
            var container = factory.Services.GetRequiredService<IPerRouteContainer>().GetODataRootContainer("odata");
            var handler = container.GetRequiredService<IODataPathTemplateHandler>();

            var failures = new List<string>();
            // Only concrete ControllerBase types are scanned, and only public instance methods
            // declared on each type itself. An inherited action is therefore checked once, on the
            // class that declares it.
            foreach (var type in typeof(Startup).Assembly.GetTypes().Where(t => typeof(Microsoft.AspNetCore.Mvc.ControllerBase).IsAssignableFrom(t) && !t.IsAbstract))
            {
                var prefix = type.GetCustomAttribute<ODataRoutePrefixAttribute>()?.Prefix;
                foreach (var method in type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    foreach (var route in method.GetCustomAttributes<ODataRouteAttribute>())
                    {
                        // Joins the class prefix and the method template. With no prefix the
                        // method template stands alone, and an empty method template uses the
                        // prefix alone. A key part is appended directly (Users and ({key}) give
                        // Users({key})); anything else is joined with a slash (Users and
                        // Default.Action give Users/Default.Action).
                        var template = string.IsNullOrEmpty(prefix) ? route.PathTemplate : string.IsNullOrEmpty(route.PathTemplate) ? prefix : route.PathTemplate.StartsWith("(") ? prefix + route.PathTemplate : prefix + "/" + route.PathTemplate;
                        try
                        {
                            handler.ParseTemplate(template, container);
                        }
                        catch (Exception exception)
                        {
                            // Class, method and template are kept with the exception message so a
                            // failing route can be located from the output.
                            failures.Add($"{type.Name}.{method.Name}: {template}: {exception.Message}");
                        }
                    }
                }
            }

            foreach (var failure in failures)
            {
                output.WriteLine(failure);
            }

            // One assert at the end reports every bad route in a single run instead of stopping at
            // the first.
            Assert.Empty(failures);
        }
    }
}
