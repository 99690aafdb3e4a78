/*
 * Lists every agent row from the agents repository as Agent objects, converting each row through
 * ConvertToAgent one at a time as the caller enumerates.
 */
using System.Collections.Generic;
using ManagementServer.EFProviders;
using ManagementServer.DataEntities;
using System.Linq.Expressions;
using Microsoft.Practices.EnterpriseLibrary.Validation;
using Microsoft.Practices.EnterpriseLibrary.Validation.Validators;
using ManagementServer.BLL;
using AutoMapper;
using ManagementServer.Service.BLL;
using ManagementServer.Service.BLL.Providers;
using ManagementServer.Common;
using LicenseServer.BLL;
using FileSystemHelper;

namespace ManagementServer.Service.BLL
{
    /// <summary>
    /// Business Logic for Agent operations   
    /// </summary>
    [HasSelfValidation]
    public partial class Agent
    {
        /// <summary>
        /// Gets a list of all agents
        /// </summary>
        /// <returns></returns>
        public static IEnumerable<Agent> GetAgentList()
        { 
            // The repository is created only when enumeration starts, because the method is an
            // iterator; each new foreach over the result builds a fresh repository and reads the
            // rows again.
            BaseRepository<agents> agentRepository = new BaseRepository<agents>();
            var agents = agentRepository.GetAll();

            foreach (agents tblAgent in agents)
            { 
                yield return ConvertToAgent(tblAgent);
            }
        }
    }
}
