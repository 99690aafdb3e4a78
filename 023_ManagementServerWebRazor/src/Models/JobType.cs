/*
 * Holds a Text and Value string pair, as used for one option.
 */
namespace ManagementServer.Web.Razor.Models
{
    public class JobType
    {
        public string Text { get; set; }

        public string Value { get; set; }
    }
}
