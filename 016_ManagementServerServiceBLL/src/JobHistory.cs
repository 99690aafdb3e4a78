/*
 * Data-only record of one job run for an agent, with group and agent display names and optional
 * size, file-count and duration figures. It has no behaviour. JobStatus holds the raw status byte,
 * which JobStatusMapper.Map(byte) turns into a status string.
 */
namespace ManagementServer.Service.BLL
{
  using System;

  public class JobHistory
  {
    public long JobId { get; set; }

    public long AgentId { get; set; }

    public string JobName { get; set; }

    public JobType JobType { get; set; }

    public byte JobStatus { get; set; }

    public DateTime StartDateTime { get; set; }

    public DateTime? EndDateTime { get; set; }

    public long GroupId { get; set; }

    public string AgentGroupName { get; set; }

    public string AgentFriendlyName { get; set; }

    public bool HasLog { get; set; }

    // Indicates the Backup Client software version used for this job
    public string BackupClientVersionNumber { get; set; }

    public long? SizeInBytes { get; set; }

    public long? NumberOfFiles { get; set; }

    public long? DurationInSeconds { get; set; }
  }
}
