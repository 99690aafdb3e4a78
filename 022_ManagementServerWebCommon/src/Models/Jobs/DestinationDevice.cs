/*
 * Describes a backup destination as a base path, an optional media name and a session name, and
 * validates them through IJobHelper. FullPath joins path and media name for the path-format check,
 * and FileBackupJobDestinationValidator asks the helper whether the path exists on the agent; the
 * helper's device-kind answers select which media name and path rules apply.
 */
using FluentValidation;
using FluentValidation.Validators;
using ManagementServer.Common.Validation;
using ManagementServer.Web.Common.Helpers;
using ManagementServer.Web.Common.Validation;
using Newtonsoft.Json;

namespace ManagementServer.Web.Common.Models.Jobs
{
    public class DestinationDevice
    {
        public string Path { get; set; }

        /// <summary>
        /// Left out of the JSON when null, which is the state cloud storage devices require.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string MediaName { get; set; }

        public string SessionName { get; set; }

        /// <summary>
        /// Derived and not serialized: Path "D:\Backups" with MediaName "Set1" gives
        /// "D:\Backups\Set1"; if either is null or empty, Path comes back unchanged.
        /// </summary>
        [JsonIgnore]
        public string FullPath
        {
            get
            {
                string path = Path;
                if (!string.IsNullOrEmpty(MediaName) && !string.IsNullOrEmpty(path))
                {
                    path = System.IO.Path.Combine(path, MediaName);
                }
                return path;
            }
        }

        public class DestinationDeviceValidator : AbstractValidator<DestinationDevice>
        {
            /// <summary>
            /// Each When below governs only the check just before it: cloud devices need a null
            /// MediaName, other devices a non-empty valid filename, and the 100-character limit
            /// applies either way; FullPath is checked only for local or network devices, with
            /// failures reported under Path.
            /// </summary>
            public DestinationDeviceValidator(IJobHelper jobHelper)
            {
                // Each rule stops at its first failing check, so the agent lookup on Path runs
                // only once the path is non-empty and at most 256 characters.
                CascadeMode = CascadeMode.Stop;

                // Path is not null or empty and maximum length is 256 characters
                IRuleBuilderOptions<DestinationDevice, string> validator =
                    RuleFor(x => x.Path)
                    .NotEmpty()
                    .MaximumLength(256);

                // Check if destination exists on agent.
                validator.SetValidator(new FileBackupJobDestinationValidator(jobHelper));

                // For cloud storage devices the media name must be empty; otherwise it is required and has to be a valid Windows filename.
                RuleFor(x => x.MediaName)
                    .NotEmpty()
                    .When(x => !jobHelper.IsAmazonS3OrCloudStorageDevice(), ApplyConditionTo.CurrentValidator)
                    .Null()
                    .When(x => jobHelper.IsAmazonS3OrCloudStorageDevice(), ApplyConditionTo.CurrentValidator)
                    .IsValidWindowsFilename()
                    .When(x => !jobHelper.IsAmazonS3OrCloudStorageDevice(), ApplyConditionTo.CurrentValidator)
                    .MaximumLength(100);

                // For local and network devices, device path must be a valid windows or network path.
                RuleFor(x => x.FullPath)
                     .IsValidWindowsOrNetworkPath()
                     .When(x => jobHelper.IsLocalOrNetworkDevice())
                     .OverridePropertyName(x => x.Path);

                // Maximum length is 100 characters
                RuleFor(x => x.SessionName)
                    .NotEmpty()
                    .MaximumLength(100);
            }
        }
    }

    public class FileBackupJobDestinationValidator : IPropertyValidator<DestinationDevice, string>
    {
        private readonly IJobHelper jobHelper;

        public FileBackupJobDestinationValidator(IJobHelper jobHelper)
        {
            this.jobHelper = jobHelper;
        }

        public string Name => "FileBackupJobDestinationValidator";

        /// <summary>
        /// Passes only when the helper reports the path exists on the agent; the validation context
        /// is not read.
        /// </summary>
        public bool IsValid(ValidationContext<DestinationDevice> context, string value)
        {
            return this.jobHelper.DestinationExistsOnAgent(value);
        }

        public string GetDefaultMessageTemplate(string errorCode)
        {
            // The same message is returned for every error code.
            return "The destination device doesn't exist on the agent.";
        }
    }
}
