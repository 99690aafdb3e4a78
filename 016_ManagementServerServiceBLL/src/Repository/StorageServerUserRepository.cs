/*
 * Lists the users of the single configured storage server by querying that server's API. GetUsers
 * gets the storage_servers row from IStorageServerRepository and builds a BackupServerClient from
 * its Url and ApiKey. It then passes the injected mapper and the OData options to the client's
 * Users.GetList, with StorageServerUser and User as the type arguments.
 */
using AutoMapper;
using ManagementServer.BackupServerClient;
using ManagementServer.BackupServerClient.BackupServer;
using ManagementServer.BackupServerClient.WebApplication.Models;
using ManagementServer.Service.BLL.Exceptions;
using ManagementServer.Service.BLL.Extensions;
using ManagementServer.Service.BLL.Models;
using Microsoft.AspNet.OData.Query;
using System.Linq;

namespace ManagementServer.Service.BLL.Repository
{
    using User = ManagementServer.BackupServerClient.WebApplication.Models.User;

    public class StorageServerUserRepository
    {
        private readonly IMapper mapper;
        private readonly IStorageServerRepository storageServerRepository;

        public StorageServerUserRepository(IMapper mapper, IStorageServerRepository storageServerRepository)
        {
            this.mapper = mapper;
            this.storageServerRepository = storageServerRepository;
        }

        public IQueryable<StorageServerUser> GetUsers(ODataQueryOptions<StorageServerUser> options)
        {
            var storageServerDb = storageServerRepository.GetStorageServer();
            if (storageServerDb == null)
            {
                // Raised when no storage server row exists, before any client is created.
                throw new StorageServerNotFoundException();
            }

            var storageServerClient = new BackupServerClient.BackupServerClient(storageServerDb.Url, storageServerDb.ApiKey);
            var query = storageServerClient.Users.GetList<StorageServerUser, User>(mapper, options);
            return query.AsQueryable();
        }
    }
}
