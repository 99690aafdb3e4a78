/*
 * Exposes the ManagementService implementation under the IReliableManagementService contract
 * without adding any members. The constructor passes the fixed name "Reliable Management Service"
 * and every injected dependency unchanged to the base, so all behaviour comes from the base class.
 * Only the name and the implemented interface differ.
 */
using AutoMapper;
using ManagementServer.Service.BLL.EqualityComparers;
using ManagementServer.Service.BLL.Jobs.Log;
using ManagementServer.Service.Library.Configuration;
using Microsoft.Extensions.Logging;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;

namespace ManagementServer.Service.Library
{
    public class ReliableManagementService : ManagementService, IReliableManagementService
    {
        public ReliableManagementService(
            DatabaseSettings databaseSettings,
            ExceptionManager exceptionManager,
            IMapper mappingEngine,
            LogReader logReader,
            ManagementServiceHelper managementServiceHelper,
            DeviceComparer deviceComparer,
            ILoggerFactory loggerFactory) : base("Reliable Management Service", databaseSettings, exceptionManager, mappingEngine, logReader, managementServiceHelper, deviceComparer, loggerFactory)
        {
        }
    }
}
