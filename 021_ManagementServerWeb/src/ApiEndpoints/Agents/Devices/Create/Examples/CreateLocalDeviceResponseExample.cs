/*
 * Builds the sample response for a created local storage device. It has fixed ids, a pending
 * status, the "Local" display type and the caller's timestamps.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using ManagementServer.Common;
using ManagementServer.Web.Common.Models.Agents.Devices.Local;
using NJsonSchema.Converters;
using Newtonsoft.Json;

namespace ManagementServer.Web.ApiEndpoints.Agents.Devices.Create.Examples
{
    [JsonInheritance("#Devices.LocalDevice", typeof(CreateLocalDeviceResponseExample))]
    public class CreateLocalDeviceResponseExample : LocalDevice
    {
        public CreateLocalDeviceResponseExample(string applicationBaseUrl, DateTime created, DateTime lastUpdated)
        {
            // Base URL "B" yields "B/api/$metadata#Devices/Devices.LocalDevice/$entity".
            ODataContext = applicationBaseUrl + "/api/$metadata#Devices/Devices.LocalDevice/$entity";
            AgentDeviceId = 1;
            AgentId = 1;
            Name = "My Local Device";
            Path = @"C:\";
            UserName = "user_name";
            Domain = "domain";
            StatusType = DeviceStatusType.AddDevicePending;
            Status = "New device added by admin";
            LastUpdated = lastUpdated;
            Created = created;
            // The password and the encryption key from the request are not set here.
            DisplayType = "Local";
        }

        [JsonProperty(PropertyName = "@odata.context")]
        public virtual string ODataContext { get; internal set; }
    }
}
