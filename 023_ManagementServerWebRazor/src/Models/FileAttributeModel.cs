/*
 * Pairs an attribute's numeric id with its name.
 */
namespace ManagementServer.Web.Razor.Models
{
    public class FileAttributeModel
    {
        public int AttributeId { get; set; }

        public string AttributeName { get; set; }
    }
}
