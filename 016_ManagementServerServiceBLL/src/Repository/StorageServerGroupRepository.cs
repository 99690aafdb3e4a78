/*
 * Reads and writes backup-server groups and users for a local user, deciding access from the local
 * database: a role with AccessAllStorageServerGroups sees every group, otherwise only the group
 * ids linked to the user. Each method asks storageServerRepository for the configured server and
 * builds a new client from its Url and ApiKey. Most methods throw StorageServerNotFoundException
 * when no server is configured, but the counting helpers return zero instead. Group data comes
 * through the client and is mapped to local models with AutoMapper, and the local context is used
 * only for user and role lookups. No state is shared between calls beyond the injected
 * dependencies.
 */
using AutoMapper;
using ManagementServer.BackupServerClient;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL.Helpers;
using ManagementServer.Service.BLL.Extensions;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using ManagementServer.Service.BLL.Models;
using ModelUser = ManagementServer.BackupServerClient.WebApplication.Models.User;
using LinqHelper;
using Microsoft.AspNet.OData.Query;
using ManagementServer.Service.BLL.Exceptions;

namespace ManagementServer.Service.BLL.Repository
{
    using Group = ManagementServer.BackupServerClient.WebApplication.Models.Group;

    public class StorageServerGroupRepository
    {
        private readonly ManagementServerDatabase context;
        private readonly IMapper mapper;
        private readonly IStorageServerRepository storageServerRepository;

        public StorageServerGroupRepository(ManagementServerDatabase context, IMapper mapper, IStorageServerRepository storageServerRepository)
        {
            this.context = context;
            this.mapper = mapper;
            this.storageServerRepository = storageServerRepository;
        }

        public IQueryable<Models.StorageServerGroup> GetGroups(string userName)
        {
            // Single throws when no user matches the name, compared case-insensitively, or when
            // more than one does. The role and group links are eager-loaded so the flag and ids
            // can be read here.
            var user = context.users.Include(x => x.role).Include(x => x.StorageServerGroups).Single(u => u.UserName.Equals(userName, StringComparison.InvariantCultureIgnoreCase));
            if (user.role.AccessAllStorageServerGroups)
            {
                return GetAllGroups();
            }

            var storageServerGroupIds = from x in user.StorageServerGroups select x.GroupId;
            return GetGroups(storageServerGroupIds);
        }

        /// <summary>
        /// Gets the number of ObnoLor cloud storage accounts associated with the specified username.
        /// </summary>
        /// <param name="userName">Username of who we wish to get the cloud accounts for.</param>
        /// <returns>The number of ObnoLor cloud storage accounts associated with the specified username, if this username has access to any; else, zero.</returns>
        public long GetNumberOfAssociatedCloudStorageAccounts(string userName)
        {
            // When the role sees every group, users are counted directly; otherwise the groups'
            // NumberOfUsers are summed, e.g. two groups with 3 and 4 users give 7. The int result
            // widens to long.
            return GetAccessible<int>(userName, users => users.Count(), groups => groups.Sum(x => x.NumberOfUsers));
        }

        /// <summary>
        /// Gets the amount of used space used by all ObnoLor cloud storage accounts associated with the specified username.
        /// </summary>
        /// <param name="userName">Username of who we wish to get the cloud accounts for.</param>
        /// <returns>The amount of used space used by all ObnoLor cloud storage accounts associated with the specified username, if this username has access to any; else, zero.</returns>
        public decimal? GetObnoLorCloudStorageAccountsUsedSpaceInBytes(string userName)
        {
            // A group whose UsedBytes is null counts as zero. The nullable result still holds a
            // value, because GetAccessible returns a decimal and gives 0 when there is no server
            // or no group access.
            return GetAccessible<decimal>(userName, users => users.Sum(x => x.UsedDiskBytes), groups => groups.Sum(x => x.UsedBytes ?? decimal.Zero));
        }

        public IQueryable<Models.StorageServerGroup> GetGroups(string userName, ODataQueryOptions<Models.StorageServerGroup> options)
        {
            // User resolution matches the option-less overload; the difference is that the OData
            // options travel on to GetList along with the mapper.
            var user = context.users.Include(x => x.role).Include(x => x.StorageServerGroups).Single(u => u.UserName.Equals(userName, StringComparison.InvariantCultureIgnoreCase));
            if (user.role.AccessAllStorageServerGroups) 
            {
                return GetAllGroups(options);
            }

            var storageServerGroupIds = from x in user.StorageServerGroups select x.GroupId;
            return GetGroups(storageServerGroupIds, options);
        }

        public Models.StorageServerGroup GetGroup(long groupId)
        {
            var storageServer = storageServerRepository.GetStorageServer();
            if (storageServer == null)
            {
                throw new StorageServerNotFoundException();
            }

            // A fresh client is built for each call from the server's Url and ApiKey, and no
            // client is kept between calls.
            var client = new BackupServerClient.BackupServerClient(storageServer.Url, storageServer.ApiKey);
            // A null reply from the server is turned into GroupIdNotFoundException instead of being
            // mapped.
            var group = client.GetGroup(groupId);
            if (group == null)
            {
                throw new Exceptions.GroupIdNotFoundException(groupId);
            }

            return mapper.Map<Models.StorageServerGroup>(group);
        }

        public Group CreateGroup(string groupName)
        {
            var server = storageServerRepository.GetStorageServer();

            if (server == null)
            {
                throw new StorageServerNotFoundException();
            }

            var client = new BackupServerClient.BackupServerClient(server.Url,server.ApiKey);
            // Quota actions, status and quota setting come from the stored server defaults through
            // the helpers. Every new group starts with those settings, and only its name comes
            // from the caller.
            var groupQuotaAction = QuotaActionHelper.GetQuotaAction(server.GroupNearQuotaAction);
            var atQuotaAction = QuotaActionHelper.GetQuotaAction(server.GroupAtQuotaAction);
            var overQuotaAction = QuotaActionHelper.GetQuotaAction(server.GroupOverQuotaAction);
            var groupStatus = GroupStatusHelper.GetGroupStatus(server.GroupStatus);
            var groupQuotaSetting = GroupQuotaSettingHelper.GetGroupQuotaSetting(server.GroupQuotaSetting);
            var group = new Group()
            {
                Name = groupName,
                Status = groupStatus,
                QuotaSetting = groupQuotaSetting,
                QuotaMegs = server.GroupQuotaInMegabytes,
                NearQuotaPercent = server.GroupNearQuotaPercent,
                NearQuotaAction = groupQuotaAction,
                AtQuotaAction = atQuotaAction,
                OverQuotaPercent = server.GroupOverQuotaPercent,
                OverQuotaAction = overQuotaAction
            };

            // AddToGroups queues the insert on the client and SaveChanges sends it. The same Group
            // object built above is returned.
            client.AddToGroups(group);
            client.SaveChanges();

            return group;
        }

        public void UpdateGroup(long id, Models.StorageServerGroup update)
        {
            var server = storageServerRepository.GetStorageServer();

            if (server == null)
            {
                throw new StorageServerNotFoundException();
            }

            var client = new BackupServerClient.BackupServerClient(server.Url, server.ApiKey);
            var group = client.Groups.Where(x => x.GroupId == id).SingleOrDefault();

            // The fetched group goes into a DataServiceCollection before mapping so the client
            // tracks which properties change. PostOnlySetProperties then sends only those
            // properties and leaves the rest of the group on the server as it was.
            var groups = new Microsoft.OData.Client.DataServiceCollection<Group>(client);
            groups.Add(group);

            mapper.Map(update, group);

            client.UpdateObject(group);
            client.SaveChanges(Microsoft.OData.Client.SaveChangesOptions.PostOnlySetProperties);
        }

        /// <summary>
        /// Gets association information for Cloud Storage Groups and all of it's associated ObnoLor users.
        /// </summary>
        /// <param name="id">The Id of the ObnoLor Cloud Storage Group</param>
        /// <param name="options">Allows specifying information about what relationships to expand and filter etc.</param>
        /// <returns>The associated ObnoLor cloud users, if any.</returns>
        /// <exception cref="StorageServerNotFoundException">Thrown when no storage server is configured.</exception>
        public IQueryable<Models.StorageServerUser> GetUsersByGroupId(long id, ODataQueryOptions<Models.StorageServerUser> options)
        {
            var server = storageServerRepository.GetStorageServer();

            if (server == null)
            {
                throw new StorageServerNotFoundException();
            }

            var client = new BackupServerClient.BackupServerClient(server.Url, server.ApiKey);
            // The GroupId filter is added to the client query before GetList receives the mapper
            // and options.
            var users = client.Users.Where(x => x.GroupId == id).GetList(mapper, options);

            return users.AsQueryable();
        }

        internal IQueryable<Models.StorageServerGroup> GetGroups(IEnumerable<long> storageServerGroupIds, ODataQueryOptions<Models.StorageServerGroup> options)
        {
            var server = storageServerRepository.GetStorageServer();
            if (server == null)
            {
                throw new StorageServerNotFoundException();
            }

            var client = new BackupServerClient.BackupServerClient(server.Url, server.ApiKey);
            // This path sets IgnoreResourceNotFoundException on the client, which the option-less
            // GetGroups overload does not.
            client.IgnoreResourceNotFoundException = true;

            // Each local group id is wrapped in e<long> because that is the form WhereIn takes
            // here.
            var ids = storageServerGroupIds.Select(x => new BackupServerClient.BackupServer.e<long>(x));
            var groups = client.Groups.WhereIn(ids).GetList(mapper, options);

            return groups.AsQueryable();
        }

        private IQueryable<Models.StorageServerGroup> GetAllGroups()
        {
            var server = storageServerRepository.GetStorageServer();
            if (server == null)
            {
                throw new StorageServerNotFoundException();
            }

            var client = new BackupServerClient.BackupServerClient(server.Url, server.ApiKey);
            // The whole result of GetAllPages is mapped in memory. AsQueryable over that result
            // means any later query on it runs in memory, not against the server.
            var groups = mapper.Map<IEnumerable<Models.StorageServerGroup>>(client.Groups.GetAllPages());

            return groups.AsQueryable();
        }

        private IQueryable<Models.StorageServerGroup> GetGroups(IEnumerable<long> storageServerGroupIds)
        {
            var server = storageServerRepository.GetStorageServer();
            if (server == null)
            {
                throw new StorageServerNotFoundException();
            }

            var client = new BackupServerClient.BackupServerClient(server.Url, server.ApiKey);

            var ids = storageServerGroupIds.Select(x => new BackupServerClient.BackupServer.e<long>(x));
            // ToList runs the WhereIn query once before mapping, so the returned queryable works
            // over that fixed list.
            var groups = mapper.Map<List<Models.StorageServerGroup>>(client.Groups.WhereIn(ids).ToList());

            return groups.AsQueryable();
        }

        private IQueryable<Models.StorageServerGroup> GetAllGroups(ODataQueryOptions<Models.StorageServerGroup> options)
        {
            var server = storageServerRepository.GetStorageServer();
            if (server == null)
            {
                throw new StorageServerNotFoundException();
            }

            var client = new BackupServerClient.BackupServerClient(server.Url, server.ApiKey);
            var groups = client.Groups.GetList(mapper, options);

            return groups.AsQueryable();
        }

        /// <summary>
        /// The caller chooses what to compute. withAllUsers receives every user for roles that see
        /// all groups, and withGroups receives only the groups this user may reach. A missing
        /// storage server yields default(T), zero for the numeric callers, instead of throwing.
        /// </summary>
        private T GetAccessible<T>(string userName, Func<IEnumerable<ModelUser>, T> withAllUsers, Func<IEnumerable<Group>, T> withGroups)
        {
            var server = storageServerRepository.GetStorageServer();
            if (server == null)
            {
                return default(T);
            }

            var user = context.users.Include(x => x.role).Include(x => x.StorageServerGroups).Single(u => u.UserName.Equals(userName, StringComparison.InvariantCultureIgnoreCase));
            var client = new BackupServerClient.BackupServerClient(server.Url, server.ApiKey);

            // Roles that see all groups get every user through GetAllPages. A user with neither
            // linked groups nor a StorageServerGroup name gets default(T) without any group query.
            if (user.role.AccessAllStorageServerGroups) 
            {
                var users = client.Users.GetAllPages();
                return withAllUsers(users);
            }
            else if (user.StorageServerGroups.Count == 0 && string.IsNullOrEmpty(user.StorageServerGroup)) 
            {
                //User has no group access
                return default(T);
            }
            else
            {
                // ToArray fixes the ids once so the predicate's Contains works over a settled
                // list.
                IEnumerable<long> storageServerGroupIds = user.StorageServerGroups.Select(x => x.GroupId).ToArray();

                Expression<Func<Group, bool>> predicate;
                // Access is the union of the linked ids and the single name in
                // user.StorageServerGroup. E.g. ids {5, 9} with name Sales match groups 5 and 9
                // and any group named Sales, while no linked ids leaves only the name match.
                if (storageServerGroupIds.Any())
                {
                    predicate = group => storageServerGroupIds.Contains(group.GroupId) || group.Name == user.StorageServerGroup;
                }
                else
                {
                    predicate = group => group.Name == user.StorageServerGroup;
                }
                
                // The predicate is an expression so Where can build it into the client query, and
                // withGroups then enumerates the matching groups.
                var groups = client.Groups.Where(predicate);
                return withGroups(groups);
            }
        }
    }
}
