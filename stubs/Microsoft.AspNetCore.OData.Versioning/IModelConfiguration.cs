// Stands in for Microsoft.AspNet.OData.Builder.IModelConfiguration of Microsoft.AspNetCore.OData.Versioning: one
// part of the EDM model, applied to the model builder of an API version and route prefix.
using Microsoft.AspNetCore.Mvc;

namespace Microsoft.AspNet.OData.Builder
{
    public interface IModelConfiguration
    {
        void Apply(ODataModelBuilder builder, ApiVersion apiVersion, string routePrefix);
    }
}
