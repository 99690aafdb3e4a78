/*
 * Serves as the OData client for the backup server's web application. The constructor installs two
 * hooks that map type names between the server namespace and this assembly's client namespace, in
 * both directions. Five entity-set properties each create a DataServiceQuery on first use and
 * cache it. The AddTo methods register new entities with the context. The extension methods build
 * queries that address one User or one IniFileEntry by key, and a DeleteData action query on a
 * single user.
 */
using System;
using System.Globalization;
using Microsoft.OData.Client;
using ManagementServer.BackupServerClient.WebApplication.Models;

namespace ManagementServer.BackupServerClient.BackupServer
{
    /// <summary>
    /// OData context of the backup server's web application: one query per entity set and one
    /// AddTo method per set. Server type names (namespace WebApplication.Models) are mapped to the
    /// client types in ManagementServer.BackupServerClient.WebApplication.Models and back.
    /// </summary>
    public partial class BackupServerODataContext : DataServiceContext
    {
        /// <summary>
        /// Prefix of the server's type names. ResolveTypeFromName swaps it for ClientNamespace, and
        /// ResolveNameFromType swaps it back.
        /// </summary>
        private const string ServerNamespace = "WebApplication.Models";

        private const string ClientNamespace = "ManagementServer.BackupServerClient.WebApplication.Models";

        /// <summary>
        /// Each query field stays null until its property is first read. After that, the property
        /// keeps returning the same instance.
        /// </summary>
        private DataServiceQuery<Group> groups;

        private DataServiceQuery<Storage> storages;

        private DataServiceQuery<User> users;

        private DataServiceQuery<ApfComputerAccount> apfComputerAccounts;

        private DataServiceQuery<IniFileEntry> iniFile;

        public BackupServerODataContext(Uri serviceRoot) : base(serviceRoot, ODataProtocolVersion.V4)
        {
            // Set here so that every query and save made through this context uses the namespace
            // mapping below.
            ResolveName = ResolveNameFromType;
            ResolveType = ResolveTypeFromName;
        }

        public DataServiceQuery<Group> Groups
        {
            get { return groups ?? (groups = CreateQuery<Group>("Groups")); }
        }

        public DataServiceQuery<Storage> Storages
        {
            get { return storages ?? (storages = CreateQuery<Storage>("Storages")); }
        }

        public DataServiceQuery<User> Users
        {
            get { return users ?? (users = CreateQuery<User>("Users")); }
        }

        public DataServiceQuery<ApfComputerAccount> ApfComputerAccounts
        {
            get { return apfComputerAccounts ?? (apfComputerAccounts = CreateQuery<ApfComputerAccount>("ApfComputerAccounts")); }
        }

        public DataServiceQuery<IniFileEntry> IniFile
        {
            get { return iniFile ?? (iniFile = CreateQuery<IniFileEntry>("IniFile")); }
        }

        public void AddToGroups(Group group)
        {
            // AddObject only marks the entity as added in the context. Nothing reaches the server
            // until changes are saved.
            AddObject("Groups", group);
        }

        public void AddToStorages(Storage storage)
        {
            AddObject("Storages", storage);
        }

        public void AddToUsers(User user)
        {
            AddObject("Users", user);
        }

        public void AddToApfComputerAccounts(ApfComputerAccount apfComputerAccount)
        {
            AddObject("ApfComputerAccounts", apfComputerAccount);
        }

        protected Type ResolveTypeFromName(string typeName)
        {
            // The match is ordinal and includes the trailing dot, so a name such as
            // "WebApplication.ModelsX.User" does not match.
            if (typeName.StartsWith(ServerNamespace + ".", StringComparison.Ordinal))
            {
                // Traced: "WebApplication.Models.User" leaves ".User" after the prefix, which
                // gives "ManagementServer.BackupServerClient.WebApplication.Models.User". Passing
                // false makes GetType return null instead of throwing when this assembly has no
                // such type.
                return GetType().Assembly.GetType(ClientNamespace + typeName.Substring(ServerNamespace.Length), false);
            }

            return null;
        }

        protected string ResolveNameFromType(Type clientType)
        {
            // For example, the client type User becomes "WebApplication.Models.User". Types from
            // any other namespace are sent under their full client name.
            if (clientType.Namespace == ClientNamespace)
            {
                return ServerNamespace + "." + clientType.Name;
            }

            return clientType.FullName;
        }
    }

    /// <summary>
    /// One user addressed by key, the target of the user-bound actions.
    /// </summary>
    public partial class UserSingle : DataServiceQuerySingle<User>
    {
        public UserSingle(DataServiceContext context, string path) : base(context, path)
        {
        }
    }

    /// <summary>
    /// One key of the server's ini file addressed by section and key name.
    /// </summary>
    public partial class IniFileEntrySingle : DataServiceQuerySingle<IniFileEntry>
    {
        public IniFileEntrySingle(DataServiceContext context, string path) : base(context, path)
        {
        }
    }

    /// <summary>
    /// Key of a group, as WhereIn matches it against Group.GroupId.
    /// </summary>
    public class e<T>
    {
        public e(T groupId)
        {
            GroupId = groupId;
        }

        public T GroupId { get; set; }
    }

    public static class ExtensionMethods
    {
        public static UserSingle ByKey(this DataServiceQuery<User> source, long userId)
        {
            // The invariant culture keeps the key literal independent of the current culture's
            // number formatting.
            return new UserSingle(source.Context, source.GetKeyPath(userId.ToString(CultureInfo.InvariantCulture)));
        }

        public static IniFileEntrySingle ByKey(this DataServiceQuery<IniFileEntry> source, string section, string key)
        {
            // Builds a composite key of the form Section='s',Key='k', with both parts escaped by
            // StringLiteral.
            return new IniFileEntrySingle(source.Context, source.GetKeyPath("Section=" + StringLiteral(section) + ",Key=" + StringLiteral(key)));
        }

        private static string StringLiteral(string value)
        {
            // Doubles each single quote, as OData string literals require. For example, O'Neil
            // becomes 'O''Neil'. A null value throws at Replace.
            return "'" + value.Replace("'", "''") + "'";
        }

        /// <summary>
        /// The server's DeleteData action: deletes the user's backed-up data and keeps the account.
        /// </summary>
        public static DataServiceActionQuery DeleteData(this DataServiceQuerySingle<User> source)
        {
            // Appends the namespace-qualified action name to the single user's path. ByKey(5) then
            // yields a path ending in Users(5)/WebApplication.Models.DeleteData. The request is
            // sent only when the query is executed.
            return new DataServiceActionQuery(source.Context, source.AppendRequestUri(ServerActionName("DeleteData")));
        }

        private static string ServerActionName(string name)
        {
            // Repeats the value of ServerNamespace in the context class, so the two must change
            // together.
            return "WebApplication.Models." + name;
        }
    }
}
