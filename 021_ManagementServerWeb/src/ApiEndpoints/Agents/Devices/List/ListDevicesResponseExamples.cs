/*
 * Supplies the Swagger response examples for listing an agent's devices: one example holding six
 * devices of different types, followed by one example for each type alone. GetExamples builds each
 * sample device once, using a single date from the query string values provider for both Created
 * and LastUpdated, and yields the examples lazily. Each example is wrapped by the nested factory
 * into an ODataValueWithDevicesContext, which adds an @odata.context link built from the
 * application base URL and exposes the devices as an IQueryable. ApplicationBaseUrl and
 * SwaggerExampleQueryStringValuesProvider are members of the base MultipleExamplesProvider, which
 * receives both constructor arguments.
 */
using ManagementServer.Common;
using ManagementServer.Web.Common.Models;
using ManagementServer.Web.Common.Models.Agents.Devices.AmazonS3;
using ManagementServer.Web.Common.Models.Agents.Devices.AmazonS3Compatible;
using ManagementServer.Web.Common.Models.Agents.Devices.Cloud;
using ManagementServer.Web.Common.Models.Agents.Devices.FileSystem;
using ManagementServer.Web.Common.Models.Agents.Devices.Local;
using ManagementServer.Web.Common.Models.Agents.Devices.Network;
using ManagementServer.Web.Swagger;
using Microsoft.AspNet.OData;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ManagementServer.Web.ApiEndpoints.Agents.Devices.List
{
    /// <summary>
    /// The generic argument fixes the shape of every example value, so the factory below must
    /// return exactly this wrapper over IQueryable of Device.
    /// </summary>
    public class ListDevicesResponseExamples : SwaggerExamples.MultipleExamplesProvider<ListDevicesResponseExamples.ODataValueWithDevicesContext<IQueryable<Device>>>
    {
        /// <summary>
        /// Only forwards both services to the base class; this class keeps no state of its own.
        /// </summary>
        public ListDevicesResponseExamples(IHttpContextAccessor httpContextAccessor, SwaggerExamples.SwaggerExampleQueryStringValuesProvider swaggerExampleQueryStringValuesProvider) : base(httpContextAccessor, swaggerExampleQueryStringValuesProvider)
        {
        }

        public override IEnumerable<IOpenApiExample<ODataValueWithDevicesContext<IQueryable<Device>>>> GetExamples()
        {
            // The examples are filled with dynamic values to emphasize that they may not be the
            // same as the generated example data of the Devices data collection.

            DateTime aTimeZoneInTheFarEastFarAway = SwaggerExampleQueryStringValuesProvider.DateTime;

            // Each sample object is created once and then appears in two examples, the mixed one
            // and its own single-type one.
            var exampleS3CompatibleDevice = new AmazonS3CompatibleDevice
            {
                AgentDeviceId = 1,
                AgentId = 1,
                Name = "Amazon S3 compatible",
                LastUpdated = aTimeZoneInTheFarEastFarAway,
                Created = aTimeZoneInTheFarEastFarAway,

                URL = "http://s3.storage.example",
                AccessKeyId = "access key id",
                BucketName = "bucket name",
                UserName = "user_name",
                BackupDirectory = "backup_directory",
                Managed = true,
                Encrypted = true,

                // Inherited CloudDevice properties.
                StatusType = DeviceStatusType.Success,
                Status = "New device added by user1",
                Quota = true,
                QuotaInGigabytes = 2038
            };
            // The Amazon S3 and plain cloud samples set only the shared device fields and status,
            // leaving their other properties unset.
            var exampleAmazonS3Device = new AmazonS3Device
            {
                AgentDeviceId = 1,
                AgentId = 1,
                Name = "Amazon S3",
                LastUpdated = aTimeZoneInTheFarEastFarAway,
                Created = aTimeZoneInTheFarEastFarAway,

                // Inherited CloudDevice properties.
                StatusType = DeviceStatusType.Success,
                Status = "New device added by user1"
            };
            var exampleCloudDevice = new CloudDevice
            {
                AgentDeviceId = 1,
                AgentId = 1,
                Name = "Cloud Storage",
                LastUpdated = aTimeZoneInTheFarEastFarAway,
                Created = aTimeZoneInTheFarEastFarAway,

                // Inherited CloudDevice properties.
                StatusType = DeviceStatusType.Success,
                Status = "New device added by user1"
            };

            // Size and FreeSpace are each 1024 × 1024 × 1024 = 1,073,741,824 bytes, computed in
            // long arithmetic because of the L suffixes.
            var exampleSystemDevice = new SystemDevice
            {
                AgentDeviceId = 1,
                AgentId = 1,
                Name = @"C:\",
                Size = 1024L * 1024L * 1024L, // 1 GB.
                FreeSpace = 1024L * 1024L * 1024L, // 1 GB.
                FileSystem = "NTFS",
                LastUpdated = aTimeZoneInTheFarEastFarAway,
                Created = aTimeZoneInTheFarEastFarAway,

                // Inherited StorageDevice properties.
                StatusType = DeviceStatusType.Success,
                Status = "New device added by user1"
            };
            var exampleNetworkDevice = new NetworkDevice
            {
                AgentDeviceId = 1,
                AgentId = 1,
                Name = "My network share name",
                LastUpdated = aTimeZoneInTheFarEastFarAway,
                Created = aTimeZoneInTheFarEastFarAway,

                // Inherited StorageDevice properties.
                StatusType = DeviceStatusType.Success,
                Status = "New device added by user1"
            };
            var exampleLocalDevice = new LocalDevice
            {
                AgentDeviceId = 1,
                AgentId = 1,
                Name = "My local device",
                Path = @"C:\",
                UserName = "user_name",
                Domain = "domain",
                LastUpdated = aTimeZoneInTheFarEastFarAway,
                Created = aTimeZoneInTheFarEastFarAway,

                // Inherited StorageDevice properties.
                StatusType = DeviceStatusType.Success,
                Status = "New device added by user1"
            };

            // The argument order is the order the devices appear in the mixed example's value;
            // since GetExamples uses yield return, the samples above are built only when
            // enumeration begins.
            yield return ODataValueWithDevicesSwaggerExample.Create(name: "Multiple devices", applicationBaseUrl: ApplicationBaseUrl, exampleSystemDevice, exampleCloudDevice, exampleLocalDevice, exampleAmazonS3Device, exampleS3CompatibleDevice, exampleNetworkDevice);

            // The single-type examples reuse the same instances as the mixed example, so changing
            // a sample changes both examples.
            yield return ODataValueWithDevicesSwaggerExample.Create(name: "Amazon S3 compatible device", applicationBaseUrl: ApplicationBaseUrl, exampleS3CompatibleDevice);
            yield return ODataValueWithDevicesSwaggerExample.Create(name: "Amazon S3 device", applicationBaseUrl: ApplicationBaseUrl, exampleAmazonS3Device);
            yield return ODataValueWithDevicesSwaggerExample.Create(name: "Cloud device", applicationBaseUrl: ApplicationBaseUrl, exampleCloudDevice);
            yield return ODataValueWithDevicesSwaggerExample.Create(name: "System device", applicationBaseUrl: ApplicationBaseUrl, exampleSystemDevice);
            yield return ODataValueWithDevicesSwaggerExample.Create(name: "Network device", applicationBaseUrl: ApplicationBaseUrl, exampleNetworkDevice);
            yield return ODataValueWithDevicesSwaggerExample.Create(name: "Local device", applicationBaseUrl: ApplicationBaseUrl, exampleLocalDevice);
        }

        public class ODataValueWithDevicesContext<T> : ODataValue<T>
        {
            public ODataValueWithDevicesContext(string applicationBaseUrl)
            {
                // The base URL gets /api/$metadata#Devices appended as is, with no slash added or
                // trimmed, pointing at the Devices entry of the service metadata.
                ODataContext = $"{applicationBaseUrl}/api/$metadata#Devices";
            }

            [JsonProperty("@odata.context")]
            public virtual string ODataContext { get; internal set; }
        }

        /// <summary>
        /// Keeps the wrapping in one place for all seven examples yielded above.
        /// </summary>
        private static class ODataValueWithDevicesSwaggerExample
        {
            /// <summary>
            /// params lets callers pass any number of devices; the array is copied into a new List
            /// before AsQueryable, so the example holds its own list rather than the caller's
            /// array.
            /// </summary>
            public static OpenApiExample<ODataValueWithDevicesContext<IQueryable<Device>>> Create(string name, string applicationBaseUrl, params Device[] devices)
            {
                return new OpenApiExample<ODataValueWithDevicesContext<IQueryable<Device>>>
                (
                    name: name,
                    value: new ODataValueWithDevicesContext<IQueryable<Device>>(applicationBaseUrl)
                    {
                        Value = new List<Device>(devices).AsQueryable()
                    }
                );
            }
        }
    }
}
