/*
 * When a notification is sent, with a readable display label for each choice. The first three
 * narrow step by step, from messages, warnings or errors down to errors only, and Always comes
 * last. Values are written to JSON by name.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.ComponentModel.DataAnnotations;

namespace ManagementServer.Web.Common.Models.Jobs.Settings
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum SendNotification
    {
        [Display(Name = "When messages, warnings, or errors occur")]
        WhenLogContainsMessagesOrWarningsOrErrors,
        [Display(Name = "When warnings or errors occur")]
        WhenLogContainsWarningsOrErrors,
        [Display(Name = "When errors occur")]
        WhenLogContainsErrors,
        [Display(Name = "Always")]
        Always
    }
}
