using System;

namespace ManagementServer.Web.Common.Attributes.OData
{
    /// <summary>
    /// Marks an API parameter to be excluded from Swagger example values
    /// </summary>
    public class ExcludeFromSwaggerExampleAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExcludeFromSwaggerExampleAttribute"/> class.
        /// </summary>
        public ExcludeFromSwaggerExampleAttribute()
        {
        }
    }
}
