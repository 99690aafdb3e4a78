/*
 * Abstract, memberless root for a job's email notification settings; JsonInheritance maps
 * "#Email.SendEmailNotifications" and "#Email.NoEmailNotifications" to the two concrete
 * subclasses, which KnownType also registers.
 */
using Newtonsoft.Json;

using NJsonSchema.Converters;

using System.Runtime.Serialization;

using Encryption;

using FluentValidation;
using FluentValidation.Validators;

namespace ManagementServer.Web.Common.Models.Jobs.Settings
{
    [KnownType(typeof(NoEmailNotifications))]
    [KnownType(typeof(SendEmailNotifications))]
    [JsonConverter(typeof(Serialization.OdataTypeJsonInheritanceConverter))]
    [JsonInheritance("#Email.SendEmailNotifications", typeof(SendEmailNotifications))]
    [JsonInheritance("#Email.NoEmailNotifications", typeof(NoEmailNotifications))]
    public abstract class BaseEmailSettings
    {
    }
}
