/*
 * Stores and reads agent rows through a shared Entity Framework context, mapping between the
 * service-level Agent model and the agent entity with AutoMapper or the ConvertToAgent extension.
 * Lookups go by GUID or numeric id, and the count queries can be limited to a list of agent ids.
 * Add, DeleteById, UpdateActivityDate, UpdateApplicationInformation and UpdateAgentSettings call
 * SaveChanges themselves. UpdateIpAddress and both UpdateBackupClientXspAccount overloads only
 * change the tracked entity, so their changes reach the database when a later call saves the same
 * context. UpdateAgentSettings saves twice, first the client and operating system details and then
 * the device-derived xSP account.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using AutoMapper;
using FluentValidation.Results;
using ManagementServer.Common;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL.ExtensionMethods;
using Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF;
using Z.EntityFramework.Plus;
using System.ServiceModel;
using ManagementServer.Database.Model.Localization;

namespace ManagementServer.Service.BLL.Repository
{
    public class AgentRepository : IAgentRepository
    {
        /// <summary>
        /// One context serves every method, so a SaveChanges in any method also writes changes left
        /// pending by earlier calls on this repository.
        /// </summary>
        private readonly ManagementServerDatabase context;
        private readonly IMapper mappingEngine;

        public AgentRepository(ManagementServerDatabase context, IMapper mappingEngine)
        {
            this.context = context;
            this.mappingEngine = mappingEngine;
        }

        public bool Add(Agent newAgent)
        {
            // An empty GUID is replaced with a new one, so the duplicate check below always tests
            // a real value and the caller's object carries the assigned GUID.
            if (newAgent.AgentGuid == Guid.Empty)
            {
                newAgent.AgentGuid = Guid.NewGuid();
            }

            // A duplicate GUID returns false before anything is added or saved.
            if (context.agents.Any(a => a.AgentGuid == newAgent.AgentGuid))
            {
                return false;
            }

            var agentEntity = mappingEngine.Map<Agent, agent>(newAgent);
            // Both dates get the same UTC instant, so a new agent counts as active from the moment
            // it is created.
            agentEntity.CreationDate = DateTime.UtcNow;
            agentEntity.LastActivityDate = agentEntity.CreationDate;
            // A GroupId of 0 falls back to the "Default Group" application setting, whose text is
            // parsed as a long: a value of "3" gives GroupId 3. Single throws if the setting is
            // missing or duplicated, and Convert.ToInt64 throws if the text is not a number.
            if (agentEntity.GroupId == 0)
            {
                var defaultGroup =
                    context.application_settings.Single(a => a.SettingName == "Default Group");
                string jsonGroup = defaultGroup.SettingValue;
                agentEntity.GroupId = Convert.ToInt64(jsonGroup);
            }

            context.agents.Add(agentEntity);
            context.SaveChanges();
            return true;
        }

        public Agent Get(Guid agentGuid)
        {
            // An unknown GUID yields null from SingleOrDefault, which is handed to ConvertToAgent;
            // the update methods below test this method's result for null to detect a missing
            // agent.
            return context.agents.SingleOrDefault(a => a.AgentGuid == agentGuid).ConvertToAgent();
        }

        public int GetTotalAgents()
        {
            return context.agents.Count();
        }

        public List<long> GetAgentIdsNotSeenSinceDate(List<long> agentIdList, DateTime date)
        {
            // The id list becomes an IN condition in the query, so an empty list returns an empty
            // result; the date comparison is strict, so an agent last active exactly at date is
            // not included.
            return context.agents.Where(a => agentIdList.Contains(a.AgentId) && a.LastActivityDate < date).Select(a => a.AgentId).ToList();
        }

        public int GetAgentsNotSeenSinceDateCount(DateTime date)
        {
            return context.agents.Count(a => a.LastActivityDate < date);
        }

        public int GetAgentsNotSeenSinceDateCount(DateTime date, List<long> agentIdList)
        {
            return context.agents.Count(a => a.LastActivityDate < date && agentIdList.Contains(a.AgentId));
        }

        public int GetAgentsWithFailedBackupSinceDateCount(DateTime date)
        {
            // Distinct is applied to agent ids, so an agent with three matching job_history rows
            // after date counts once; only rows with Status 2 and a start strictly after date
            // qualify.
            return context.job_history.Where(j => j.StartDateTime > date && (j.Status == 2)).Select(j => j.AgentId).Distinct().Count();
        }

        public int GetAgentsWithFailedBackupSinceDateCount(DateTime date, List<long> agentIdList)
        {
            return context.job_history.Where(j => j.StartDateTime > date && (j.Status == 2) && agentIdList.Contains(j.AgentId)).Select(j => j.AgentId).Distinct().Count();
        }

        public int GetAgentNotBackedUpSinceDateCount(DateTime date)
        {
            // The explicit null test counts agents that have never reported job history, which a
            // plain date comparison would leave out.
            return context.agents.Count(a => a.LastReportedJobHistoryDate == null || a.LastReportedJobHistoryDate < date);
        }

        public int GetAgentNotBackedUpSinceDateCount(DateTime date, List<long> agentIdList)
        {
            return context.agents.Count(a => (a.LastReportedJobHistoryDate == null || a.LastReportedJobHistoryDate < date) && agentIdList.Contains(a.AgentId));
        }

        public List<Agent> GetAgentsInIdList(List<long> agentIds)
        {
            return context.agents.Where(x => agentIds.Contains(x.AgentId)).ConvertToAgent().ToList();
        }

        public void Update(Agent agentToUpdate)
        {
            // Both checks run before anything is thrown, so a single fault can carry the
            // missing-agent and missing-group details together.
            var validationFault = new ValidationFault();
            var existingAgent = context.agents.SingleOrDefault(a => a.AgentGuid == agentToUpdate.AgentGuid);

            if (existingAgent == null)
            {
                validationFault.Details.Add(new ValidationDetail(LocalizedText.AgentDoesNotExist, "agents", "AgentDoesNotExist"));
            }

            if (!context.groups.Any(g => g.GroupId == agentToUpdate.GroupId))
            {
                validationFault.Details.Add(new ValidationDetail(LocalizedText.GroupDoesNotExist, "groups", "GroupDoesNotExist"));
            }

            if (validationFault.IsValid)
            {
                // The timestamp is set on the incoming model so that ApplyChanges carries it onto
                // the tracked entity; this method itself never calls SaveChanges.
                agentToUpdate.LastModified = DateTime.UtcNow;
                agentToUpdate.ApplyChanges(existingAgent);
            }
            else
            {
                throw new FaultException<ValidationFault>(validationFault);
            }
        }

        public bool DeleteById(long agentId)
        {
            var agent = context.agents.SingleOrDefault(a => a.AgentId == agentId);

            if (agent == null)
            {
                return false;
            }

            // Its job histories go with it (ON DELETE CASCADE), but their notifications hold them (NO ACTION).
            context.notifications.Where(n => n.job.AgentId == agentId).Delete();
            // Only the agent removal is part of this SaveChanges; the notification Delete above
            // runs as its own batch statement first.
            context.agents.Remove(agent);
            context.SaveChanges();
            return true;
        }

        public void UpdateIpAddress(Guid agentGuid, string ipAddress)
        {
            var agent = context.agents.SingleOrDefault(a => a.AgentGuid == agentGuid);

            // The address is assigned only when it differs, and nothing is saved here.
            if(agent != null && agent.IPAddress != ipAddress)
            {
                agent.IPAddress = ipAddress;
            }
        }

        public void UpdateActivityDate(Guid agentGuid)
        {
            var agent = context.agents.SingleOrDefault(a => a.AgentGuid == agentGuid);

            if (agent != null)
            {
                // The overload's SaveChanges also writes any other pending changes on the shared
                // context.
                UpdateActivityDate(agent);
            }
        }

        public void UpdateActivityDate(agent agent)
        {
            agent.LastActivityDate = DateTime.UtcNow;
            context.SaveChanges();
        }

        /// <exception cref="ArgumentException">Occurs if the agent is not found.</exception>
        public void UpdateApplicationInformation(Guid agentGuid, ApplicationInformation applicationInformation)
        {
            // Get serves only as an existence check; the tracked entity is then loaded separately,
            // because the changes must be made on it to be saved.
            var agent = this.Get(agentGuid);

            if (agent == null)
            {
                throw new ArgumentException("Agent does not exist.");
            }

            var agentEntity = context.agents.Single(x => x.AgentGuid == agentGuid);
            this.SetApplicationInformation(agentEntity, applicationInformation);

            agentEntity.LastModified = DateTime.UtcNow;
            context.SaveChanges();
        }

        /// <summary>
        /// Update agent settings with latest information from agent's device manager.
        /// </summary>
        public AgentSettings UpdateAgentSettings(Guid agentGuid, AgentSettings agentSettings, AgentDeviceRepository agentDeviceRepository)
        {
            // Besides the existence check, the model supplies the numeric AgentId needed for the
            // device refresh.
            var agent = this.Get(agentGuid);

            if (agent == null)
            {
                throw new ArgumentException($"{nameof(Agent)} with GUID '{agentGuid}' does not exist.");
            }

            var agentEntity = context.agents.Single(x => x.AgentGuid == agentGuid);

            this.SetApplicationInformation(agentEntity, agentSettings.ApplicationInformation);
            this.SetOperatingSystemInformation(agentEntity, agentSettings.OperatingSystemInformation);

            // Application and operating system details are saved before the device refresh runs.
            context.SaveChanges();

            // The refreshed list returned by the device repository replaces agentSettings.Devices
            // and is what the caller gets back.
            agentSettings.Devices = agentDeviceRepository.RefreshAgentDevices(agent.AgentId, agentSettings.Devices, false, false);

            agentEntity.LastModified = DateTime.UtcNow;
            // The xSP account is cleared and set again only from a single non-deleted xSP device:
            // one deleted and one live device give the live device's UserName, while all deleted
            // leave null. SingleOrDefault throws if more than one live xSP device is present.
            agentEntity.BackupClientXSPAccount = null;

            if (agentSettings.Devices.Any(x => x is AgentXspDevice))
            {
                var xspDevice = agentSettings.Devices.OfType<AgentXspDevice>().SingleOrDefault(x => !x.IsDeleted);

                if (xspDevice != null)
                {
                    agentEntity.BackupClientXSPAccount = xspDevice.UserName;
                }
            }

            context.SaveChanges();
            return agentSettings;
        }

        [Obsolete("Kept for backwards compatibility for agents that do not report Backup Client Details with Backup Client xSP account information.  New code should use UpdateAgentSettings")]
        public void UpdateBackupClientDetails(Guid agentGuid, int operatingSystemPlatformId, string operatingSystemName, string operatingSystemEdition,
            string operatingSystemServicePack, int operatingSystemArchitecture, string operatingSystemVersion, string backupClientType, string backupClientVersion,
            string backupClientLicenseType, string backupClientLicense, int? backupClientOemId, AgentDeviceRepository agentDeviceRepository)
        {
            // The separate arguments are wrapped into the same settings objects that newer agents
            // send, and UpdateAgentSettings does the work; its returned settings are discarded.
            var applicationInformation = new ApplicationInformation
            {
                License = backupClientLicense,
                LicenseType = backupClientLicenseType,
                OemId = backupClientOemId,
                Type = backupClientType,
                VersionNumber = backupClientVersion,
            };

            var operatingSystemInformation = new OperatingSystemInformation
            {
                Architecture = operatingSystemArchitecture,
                Edition = operatingSystemEdition,
                Name = operatingSystemName,
                PlatformId = operatingSystemPlatformId,
                ServicePack = operatingSystemServicePack,
                Version = operatingSystemVersion,
            };

            var agentSettings = new AgentSettings
            {
                ApplicationInformation = applicationInformation,
                OperatingSystemInformation = operatingSystemInformation,
            };

            UpdateAgentSettings(agentGuid, agentSettings, agentDeviceRepository);
        }

        [Obsolete("Kept for backwards compatibility for agents that do not report Backup Client Details with Backup Client xSP account information.  New code should use UpdateAgentSettings")]
        public void UpdateBackupClientXspAccount(Guid agentGuid, string backupClientXspAccount)
        {
            // Not saved here; the change persists only with a later SaveChanges on this context.
            var agent = context.agents.SingleOrDefault(a => a.AgentGuid == agentGuid);

            if (agent != null)
            {
                agent.BackupClientXSPAccount = backupClientXspAccount;
            }
        }

        public void UpdateBackupClientXspAccount(long agentId, string backupClientXspAccount)
        {
            // Same as the GUID overload but keyed by numeric id; an unknown id is ignored, and
            // nothing is saved.
            var agent = context.agents.SingleOrDefault(a => a.AgentId == agentId);

            if (agent != null)
            {
                agent.BackupClientXSPAccount = backupClientXspAccount;
            }
        }

        public List<Agent> GetAllAgents()
        {
            return context.agents.ConvertToAgent().ToList();
        }

        public List<Agent> GetAllAgents(List<long> agentIdList)
        {
            return context.agents.Where(a => agentIdList.Contains(a.AgentId)).ConvertToAgent().ToList();
        }

        public Agent GetAgentById(long agentId)
        {
            return context.agents.SingleOrDefault(a => a.AgentId == agentId).ConvertToAgent();
        }

        /// <summary>
        /// Gets the Agent id.
        /// </summary>
        /// <param name="agentId">Agent GUID</param>
        /// <returns>Agent id.</returns>
        /// <exception cref="AgentGuidNotFoundException">Occurs when agent GUID does not exist.</exception>
        public long GetAgentId(Guid agentId)
        {
            // Unlike Get, a missing GUID throws AgentGuidNotFoundException instead of producing
            // null.
            var agent = context.agents.SingleOrDefault(a => a.AgentGuid == agentId);

            if (agent == null)
            {
                throw new AgentGuidNotFoundException(agentId);
            }

            return agent.AgentId;
        }

        public bool AgentExists(long agentId)
        {
            return this.context.agents.Any(x => x.AgentId == agentId);
        }

        private void SetApplicationInformation(agent agentEntity, ApplicationInformation applicationInformation)
        {
            // Every field is overwritten from the report, including with null values, so fields
            // the client leaves out are cleared.
            agentEntity.BackupClientType = applicationInformation.Type;
            agentEntity.BackupClientVersionNumber = applicationInformation.VersionNumber;
            agentEntity.BackupClientLicenseType = applicationInformation.LicenseType;
            agentEntity.BackupClientLicense = applicationInformation.License;
            agentEntity.BackupClientOemId = applicationInformation.OemId;
            agentEntity.DeviceSettingsAreReadOnly = applicationInformation.DeviceSettingsAreReadOnly;

            // Store non-persistent in-memory client version and Linux package manager type to identify which type of backup and restore sessions can be queued to the agent.
            AgentInmemorySettings.SetAgentInMemorySettings(agentEntity.AgentGuid, applicationInformation);
        }

        private void SetOperatingSystemInformation(agent agentEntity, OperatingSystemInformation operatingSystemInformation)
        {
            agentEntity.OSPlatformId = operatingSystemInformation.PlatformId;
            agentEntity.OSName = operatingSystemInformation.Name;
            agentEntity.OSEdition = operatingSystemInformation.Edition;
            agentEntity.OSServicePack = operatingSystemInformation.ServicePack;
            agentEntity.OSArchitecture = operatingSystemInformation.Architecture;
            agentEntity.OSVersion = operatingSystemInformation.Version;

            // The product type changes only when the report includes one, so a report without it
            // keeps the stored value.
            if (operatingSystemInformation.ProductType.HasValue)
            {
                agentEntity.OperatingSystemProductType = (OperatingSystemProductType)operatingSystemInformation.ProductType.Value;
            }
        }
    }
}
