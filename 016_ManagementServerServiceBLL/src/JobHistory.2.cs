/*
 * Returns up to 1000 job history entries for one agent as JobHistory objects, newest StartDateTime
 * first, reading them through ActionTypeValueManager.Actions for GET_JOB_LOGS_BY_AGENT_ID.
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

namespace ManagementServer.Service.BLL
{
    public partial class JobHistory
    {
        /// <summary>
        /// This is an iterator, so the query runs only when enumeration begins. For an agent with
        /// 1500 jobs, only the 1000 with the latest StartDateTime are returned.
        /// </summary>
        public static IEnumerable<JobHistory> GetJobLogsByAgentId(string operatorName, string secretKey, long id)
        {
            var jobHistories = ActionTypeValueManager.Actions<Security, IEnumerable<job_history>>(operatorName, secretKey, Security.GET_JOB_LOGS_BY_AGENT_ID, new object[]{id}, ()=>{
            using (ManagementDBEntities db = new ManagementDBEntities())
            {
                return (from p in db.job_history
                                           where p.AgentId == id
                                           orderby p.StartDateTime descending
                                           select p).Take(1000).ToArray();
            }});
            foreach (var jobHistory in jobHistories)
            {
                // JobType is cast from the stored number to the JobType enum. HasLog is true only
                // when a job_log row is linked.
                yield return new JobHistory 
                {  JobId = jobHistory.JobId,
                    AgentId = jobHistory.AgentId,
                    JobName = jobHistory.JobName,
                    JobType = (JobType)jobHistory.JobType,
                    JobStatus = jobHistory.Status,
                    StartDateTime = jobHistory.StartDateTime,
                    EndDateTime = jobHistory.EndDateTime,
				HasLog = jobHistory.job_log != null
                };
            }
        }
    }
}
