/*
 * Identifies one restore medium by its type, media name and device location.
 */
using System;

namespace ManagementServer.Web.Common.Models.Jobs
{
    public class RestoreMedia
    {
        public RestoreMediaType Type { get; set; }
        public string Media { get; set; }
        public string DeviceLocation { get; set; }
    }
}
