/*
 * Loads agent rows from the database and maps them to Agent objects, either singly or as a
 * filtered, sorted page. GetPagedAgents works on the sequence from GetAgents. GetAgents runs its
 * query inside ActionTypeValueManager.Actions with the operator credentials and GET_AGENTS, then
 * maps each row through ConvertToAgent. GetAgentById follows the same route for one id.
 * ConvertToAgent gives every Agent a fresh DirtyChecker, which the AdminEnabled setter relies on.
 */
using System;
using System.Collections.Generic;
using System.Data.EntityClient;
using System.Linq;
using System.Web;
using ManagementServer.DataEntities;
using ManagementServer.Common.Events;
using Microsoft.Practices.EnterpriseLibrary.Validation;
using Microsoft.Practices.EnterpriseLibrary.Validation.Validators;
using System.ServiceModel;
using System.Xml.Serialization;
using ManagementServer.Service.BLL.Exceptions;
using ManagementServer.Common.SystemOptionsConfig;

namespace ManagementServer.Service.BLL
{
    [HasSelfValidation]
    public partial class Agent
    {

        /// <summary>
        /// Must be assigned before AdminEnabled is set, because that setter calls into it.
        /// ConvertToAgent assigns it first in its initializer, so the later AdminEnabled assignment
        /// finds it.
        /// </summary>
        public DirtyChecker<Agent> DirtyChecker { get; set; }
        private bool adminEnabled;
        public bool AdminEnabled
        {
            get
            {
                return adminEnabled;
            }
            set
            {
                adminEnabled = value;
                // Runs on every assignment, even one that repeats the current value.
                DirtyChecker.SetPropertyDirtyFlag();
            }
        }

        public string OperatorSecKey { set; get; }

        /// <summary>
        /// Filtering, counting and paging run in memory over every agent GetAgents returns.
        /// pageIndex is zero-based: with pageIndex 2 and pageSize 10, 20 agents are skipped and
        /// agents 21 to 30 come back. itemsCount is taken before paging, so 45 matches give
        /// itemsCount 45 but at most 10 items.
        /// </summary>
        public static PagedCollection<Agent> GetPagedAgents(string operatorName, 
            string secretKey, 
            int pageIndex, int pageSize, 
            long userId, out int itemsCount, 
            FilterParam[] param = null,
            bool? isDeleted = null,
            AgentClientStatus? agentStatus = null, string hostname=null, bool? isAdmin = null)
        {
            var agents = (from p in Agent.GetAgents(operatorName, secretKey, userId)
                         select p);
            // A null hostname skips this filter. Otherwise it is a case-sensitive substring test,
            // so "web" matches "web01" but not "WEB01".
            agents =
              hostname != null ? agents.Where(a => a.Hostname.Contains(hostname)) : agents;
            agents = agents.Filter(isDeleted, 
                p => p.IsDeleted == isDeleted, true, agent=>agent.IsDeleted == true);
            agents = agents.Filter(agentStatus, 
                p => p.AgentStatus == agentStatus);
            agents = agents.Filter(isAdmin,
               p => p.IsAdmin == isAdmin);
            // Count() enumerates the filtered sequence, and that makes GetAgents run its query at
            // this point.
            itemsCount = agents.Count();

            // After the sorting built from param, the agents are ordered newest
            // LastCommunicateDateTime first, and only then is the page cut.
            return agents.ApplySorting(
                param, AgentAddtionalPropertyBuilder.CreateStaticBuilder()).OrderByDescending(p => p.LastCommunicateDateTime).Skip(pageIndex * pageSize).Take(pageSize);
        }

        /// <summary>
        /// This is an iterator, so nothing runs, not even the Actions call, until the caller starts
        /// enumerating. ToList reads all rows before the using block disposes the context.
        /// Conversion then proceeds one entity per step.
        /// </summary>
        public static IEnumerable<Agent> GetAgents(string operatorName, string secretKey, long userId)
        {

            IEnumerable<agents> agentEntities = ActionTypeValueManager.Actions<Security, IEnumerable<agents>>(operatorName, secretKey, Security.GET_AGENTS, new object[]{userId}, ()=>{
            using (ManagementDBEntities db = new ManagementDBEntities())
            {
                db.ContextOptions.UseCSharpNullComparisonBehavior = true;
                // Include("profile") loads each profile in the same query, so ConvertToAgent can
                // read profile.Name after the context is gone.
                var agents = (from p in db.agents.Include("profile")
             select p);


            PolicySimulation.Instance.SetAgentsSimulationProperties(agents);
            return agents.ToList();
   }});
                foreach (var agent in agentEntities)
                {
                    yield return ConvertToAgent(agent);
                }

        }

        private static Agent ConvertToAgent(agents agentEntity)
        {
            // A null entity, such as a lookup that matched nothing, yields null instead of an
            // Agent.
            if (agentEntity != null)
            {
                // ProfileName is null when the agent has no linked profile.
                Agent agent = new Agent
                {
                    DirtyChecker = new DirtyChecker<Agent>(),
                    LastCommunicateDateTime = agentEntity.LastCommunicateDateTime,
                    ConfigurationVersion = agentEntity.ConfigurationVersion,
                    AgentAdvanceOptionsXml = agentEntity.AgentAdvanceOptionsXml,
                    AdminEnabled = agentEntity.AdminEnabled,
                    AgentId = agentEntity.AgentId,
                    ClientIP = agentEntity.ClientIP,
                    ClientSoftwareVersion = agentEntity.ClientSoftwareVersion,
                    Description = agentEntity.Description,
                    GuardKeVersion = agentEntity.GuardKeVersion,
                    AgentStatus = agentEntity.AgentStatus,
                    GuardDogVersion = agentEntity.GuardDogVersion,
                    Hostname = agentEntity.Hostname,
                    HostUniqueId = agentEntity.HostUniqueId,
                    ImediateLogUpload = agentEntity.ImediateLogUpload,
                    InstallationDateTime = agentEntity.InstallationDateTime,
                    IsActive = agentEntity.IsActive,
                    IsAdmin = agentEntity.IsAdmin,
                    IsArchive = agentEntity.IsArchive,
                    IsDeleted = agentEntity.IsDeleted,
                    LimitedBandwidthResumeTime = agentEntity.LimitedBandwidthResumeTime,
                    PolicyVersion = agentEntity.PolicyVersion,
                    ServerIP = agentEntity.ServerIP,
                    ServerPolicyVersion = agentEntity.ServerPolicyVersion,
                    LastPolicyChangedNotificationDateTime = agentEntity.LastPolicyChangedNotificationDateTime,
                    HasPendingPolicyChangedNotification = agentEntity.HasPendingPolicyChangedNotification,
                    OSCaption = agentEntity.OSCaption,
                    OSLanguage = agentEntity.OSLanguage,
                    ProfileId = agentEntity.ProfileId,
                    ProfileName = agentEntity.profile == null ? null : agentEntity.profile.Name,
				CreatedDateTime = agentEntity.CreatedDateTime
                };
                // Called once more after all columns are copied, in addition to the call from the
                // AdminEnabled setter.
                agent.DirtyChecker.SetPropertyDirtyFlag();
                return agent;
            }
            else
            {
                return null;
            }
        }

        public static Agent GetAgentById(string operatorName, string secretKey, long id)
        {
            return ActionTypeValueManager.Actions<Security, Agent>(operatorName, secretKey, Security.GET_AGENTS, null, ()=>{
            using (ManagementDBEntities db = new ManagementDBEntities())
            {
                // FirstOrDefault yields null when no agent has this id.
                agents agentEntity = (from p in db.agents
                                       where p.AgentId == id
                                       select p).FirstOrDefault();

                PolicyMapper.SetAgentSimulationProperties(agentEntity);
                   // Conversion runs inside the using block, so the profile navigation is read
                   // while the context is still open.
                   return Agent.ConvertToAgent(agentEntity);
   }});
        }
    }
}
