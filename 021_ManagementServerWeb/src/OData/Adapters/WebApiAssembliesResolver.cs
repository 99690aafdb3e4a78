using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using ManagementServer.Web.OData.Interfaces;

namespace ManagementServer.Web.OData.Adapters
{
    /// <summary> WebApiAssembliesResolver resolves an IEnumerable of Assembly objects from the current application
    ///  domain. </summary>
    internal class WebApiAssembliesResolver : IWebApiAssembliesResolver
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WebApiAssembliesResolver" /> class.
        /// </summary>
        public WebApiAssembliesResolver()
        {
        }

        /// <summary> A IWebApiAssembliesResolver that gets an instance object that contains all assemblies in the
        /// current application domain. </summary>
        public static IWebApiAssembliesResolver Default { get; } =
            new WebApiAssembliesResolver();

        /// <summary>
        /// Gets all assemblies in the current application domain.
        /// </summary>
        /// <value>All assemblies in the current application domain.</value>
        public IEnumerable<Assembly> Assemblies
        {
            // Builds the list again on every read, so it reflects the assemblies loaded at that
            // moment rather than at construction.
            get
            {
                // Distinct drops any assembly reference that appears more than once, so later
                // reflection over the list does not process it twice.
                return AppDomain.CurrentDomain.GetAssemblies().Distinct();
            }
        }
    }
}
