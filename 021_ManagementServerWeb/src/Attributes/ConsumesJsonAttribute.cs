/*
 * Restricts an action or controller to requests whose body is application/json.
 */
using Microsoft.AspNetCore.Mvc;

namespace ManagementServer.Web.Attributes
{
    public class ConsumesJsonAttribute : ConsumesAttribute
    {
        public ConsumesJsonAttribute() : base("application/json")
        {            
        }
    }
}
