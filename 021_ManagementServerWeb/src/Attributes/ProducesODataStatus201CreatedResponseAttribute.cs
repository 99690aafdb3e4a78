/*
 * Documents a 201 response of the given type as application/json with the description "Created".
 */
using System;

namespace ManagementServer.Web.Attributes
{
    public class ProducesODataStatus201CreatedResponseAttribute : ProducesResponseAttribute
    {
        public ProducesODataStatus201CreatedResponseAttribute(Type type) : base(type, 201)
        {
            ContentType = "application/json";
            Description = "Created";
        }
    }
}
