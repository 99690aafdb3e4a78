/*
 * Documents a 200 "Success" response as application/json, either with no body type or with a given
 * type; the third constructor instead takes caller-chosen content types and leaves ContentType
 * unset.
 */
using System;

namespace ManagementServer.Web.Attributes
{
    public class ProducesStatus200OKResponseAttribute : ProducesResponseAttribute
    {
        public ProducesStatus200OKResponseAttribute() : base(200)
        {
            ContentType = "application/json";
            Description = "Success";
        }

        public ProducesStatus200OKResponseAttribute(Type type) : base(type, 200)
        {
            ContentType = "application/json";
            Description = "Success";
        }

        public ProducesStatus200OKResponseAttribute(string[] contentTypes, Type type) : base(type, 200)
        {
            ContentTypes = contentTypes;
            Description = "Success";
        }
    }
}
