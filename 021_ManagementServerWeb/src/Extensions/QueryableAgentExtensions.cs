/*
 * Projects agent database rows into the web-layer Agent model inside the query, so Entity
 * Framework translates the mapping instead of materialising entities first.
 */
using System.Data.Entity;
using System.Linq;
using ManagementServer.Database.Model;
using ManagementServer.Web.Common.Models;

namespace ManagementServer.Web.Extensions
{
	public static class QueryableAgentExtensions
	{
		public static IQueryable<Agent> ToAgents(this IQueryable<agent> agents)
		{
			// Several fields are renamed along the way: the LastReportedBackupJob columns become
			// LastBackup properties and IsConnected becomes Connected. A new Group is built from
			// the related group row.
			return agents.Include(agent => agent.group)
						 .Select(a => new Agent
						 {
						 	 AgentId = a.AgentId,
						 	 AgentGuid = a.AgentGuid,
						 	 FriendlyName = a.FriendlyName,
							 MachineName = a.MachineName,
							 IPAddress = a.IPAddress,
							 OSVersion = a.OSVersion,
							 BackupClientType = a.BackupClientType,
							 BackupClientVersionNumber = a.BackupClientVersionNumber,
							 BackupClientLicenseType = a.BackupClientLicenseType,
							 BackupClientLicense = a.BackupClientLicense,
							 LastBackupDate = a.LastReportedBackupJobDate,
							 LastBackupStatus = a.LastReportedBackupJobStatus,
							 LastBackupSizeInBytes = a.LastReportedBackupJobSizeInBytes,
							 LastBackupDurationInSeconds = a.LastReportedBackupJobDurationInSeconds,
							 Connected = a.IsConnected,
							 GroupId = a.GroupId,
						 	 Group = new Group
						 	 {
						 		 GroupId = a.group.GroupId,
						 		 GroupName = a.group.GroupName,
						 		 Description = a.group.Description,
						 		 ParentGroupId = a.group.ParentGroupId
						 	 }
						 });
		}
	}
}
