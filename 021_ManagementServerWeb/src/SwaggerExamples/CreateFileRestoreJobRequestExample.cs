/*
 * Reuses the restore response example's data as a request example. It marks ODataContext, JobId,
 * RunningJobId and ScriptFilePath with JsonIgnore, so the request example's JSON leaves them out.
 */
using ManagementServer.Web.Common.Models.Jobs;
using Newtonsoft.Json;

namespace ManagementServer.Web.SwaggerExamples
{
    public class CreateFileRestoreJobRequestExample : CreateFileRestoreJobResponseExample
    {
        public CreateFileRestoreJobRequestExample(string applicationBaseUrl) : base(applicationBaseUrl)
        {
        }

        [JsonIgnore]
        public override string ODataContext { get; internal set; }

        [JsonIgnore]
        public new long JobId { get; set; }

        [JsonIgnore]
        public long? RunningJobId { get; set; }

        [JsonIgnore]
        public string ScriptFilePath { get; set; }
    }
}
