/*
 * Builds the sample body for creating a local storage device. Fixed values are given for the path,
 * the account and the encryption key.
 */
using System.Diagnostics.CodeAnalysis;
using ManagementServer.Common;
using ManagementServer.Web.Common.Models.Agents.Devices.Local;
using NJsonSchema.Converters;
using Newtonsoft.Json;

namespace ManagementServer.Web.ApiEndpoints.Agents.Devices.Create.Examples
{
    [JsonInheritance("#Devices.CreateLocalDeviceRequest", typeof(CreateLocalDeviceRequestExample))]
    public class CreateLocalDeviceRequestExample : CreateLocalDeviceRequest
    {
        public CreateLocalDeviceRequestExample()
        {
            Name = "My Local Device";
            Path = @"C:\";
            UserName = "user_name";
            Domain = "domain";
            Password = "my password";
            EncryptionKey = "encryption key";
        }
    }
}
