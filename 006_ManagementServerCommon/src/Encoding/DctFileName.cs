/*
 * Builds a .dct file name from a job name, a device id and a backup set id, with the job name
 * encoded by IniFileEncoding.
 */
namespace ManagementServer.Common.Encoding
{
    public class DctFileName
    {
        public DctFileName(string jobName, string deviceId, string backupSetId)
        {
            JobName = jobName;
            DeviceId = deviceId;
            BackupSetId = backupSetId;
        }

        public string JobName { get; private set; }
        public string DeviceId { get; private set; }
        public string BackupSetId { get; private set; }

        public string GetFileName()
        {
            // Example: job "Job", device "5" and set "7" give "(Sm9i)_DEV5)SN7.dct".
            return "(" + IniFileEncoding.Encode(JobName) + ")_DEV" + DeviceId + ")SN" + BackupSetId + ".dct";
        }
    }
}
