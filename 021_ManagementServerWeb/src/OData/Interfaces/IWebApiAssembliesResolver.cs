/*
 * Exposes a sequence of assemblies through one read-only property, visible only inside this
 * assembly.
 */
using System.Collections.Generic;
using System.Reflection;

namespace ManagementServer.Web.OData.Interfaces
{
    internal interface IWebApiAssembliesResolver
    {
        IEnumerable<Assembly> Assemblies { get; }
    }
}
