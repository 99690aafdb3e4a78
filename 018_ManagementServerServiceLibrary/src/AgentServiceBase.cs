/*
 * Holds the exception manager, mapper and log reader shared by derived WCF services, set once by
 * the constructor, and reads an optional database command timeout from the application settings.
 */
using System;
using System.Configuration;
using AutoMapper;
using ManagementServer.Service.BLL;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using ManagementServer.Service.BLL.Jobs.Log;

namespace ManagementServer.Service.Library
{
    public abstract class AgentServiceBase
    {
        /// <summary>
        /// Policy name that derived services pass to ExceptionManager.Process so that exceptions
        /// thrown inside their operations are handled by that configured policy.
        /// </summary>
        internal const string ExceptionShieldingPolicyName = "WCF Exception Shielding";

        internal ExceptionManager ExceptionManager { get; private set; }
        internal IMapper MappingEngine { get; private set; }
        internal LogReader LogReader { get; private set; }

        public AgentServiceBase(ExceptionManager exceptionManager, IMapper mapper, LogReader logReader)
        {
            this.ExceptionManager = exceptionManager;
            this.MappingEngine = mapper;
            this.LogReader = logReader;
        }

        /// <summary>
        /// Returns null when the setting is absent or empty; a value such as "30" gives 30, while a
        /// non-numeric value makes Int32.Parse throw.
        /// </summary>
        internal int? GetDatabaseCommandTimeoutInSeconds()
        {
            string databaseCommandTimeoutInSecondsKey = ConfigurationManager.AppSettings["DatabaseCommandTimeoutInSeconds"];
            int? timeout = null;
            if (!string.IsNullOrEmpty(databaseCommandTimeoutInSecondsKey))
            {
                timeout = Int32.Parse(databaseCommandTimeoutInSecondsKey);
            }

            return timeout;
        }
    }
}
