/*
 * Lists agent groups that are not marked shadow as Group objects, each with its name, id and agent
 * count. The database query runs inside a lambda passed to ActionTypeValueManager.Actions along
 * with Security.GET_GROUPS and the userId. The rows are then converted one by one.
 */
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
using ManagementServer.SystemProvider.Security;
using ManagementServer.Communication;

namespace ManagementServer.Service.BLL
{
    [HasSelfValidation]
    public partial class Group
    {
        /// <summary>
        /// Iterator method, so the Actions call and the query run only when the result is first
        /// enumerated; userId is passed only as an Actions argument and is not used in the query
        /// itself.
        /// </summary>
        public static IEnumerable<Group> GetGroups(string operatorName, string secretKey, long userId)
        {
            IEnumerable<agent_groups> groups = ActionTypeValueManager.Actions<Security, IEnumerable<agent_groups>>(operatorName, secretKey, Security.GET_GROUPS,new object[]{userId}, ()=>{
            using (ManagementDBEntities db = new ManagementDBEntities())
            {
                db.ContextOptions.UseCSharpNullComparisonBehavior = true;

                // Include("agents") loads each group's agents with it, so ConvertToGroup can read
                // agents.Count after the context is gone.
                var result = from p in db.agent_groups.Include("agents")
                         where p.IsShadow == false
                         select p; 

                // ToArray loads the rows before the using block disposes the context, which
                // happens as soon as the lambda returns.
                return result.ToArray();
            }});    
                foreach (var group in groups)
                {
                    yield return ConvertToGroup(group);
                }
            
        }

        /// <summary>
        /// Returns null for a null entity rather than throwing.
        /// </summary>
        private static Group ConvertToGroup(agent_groups groupEntity)
        {
            if (groupEntity != null)
            {
                return new Group
                {
                    Name = groupEntity.Name,
                    GroupId = groupEntity.GroupId,
                    AgentCount = groupEntity.agents.Count
                };
            }
            else { return null; }
        }


    }
}
