// Stands in for the database and ini file of the remote backup-server web application: groups,
// storages, users, computer accounts and ini file keys kept in memory, with the group figures the
// server computes from its users.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using WebApplication.Models;

namespace BackupServer
{
    public class Store
    {
        private long nextId = 1;

        public Store(IEnumerable<string> storagePaths)
        {
            // The storages are enabled and ranked in the order given.
            foreach (var path in storagePaths)
            {
                Storages.Add(new Storage { StorageId = NextId(), Name = path, Path = path, Enabled = true, Rank = Storages.Count + 1 });
            }
        }

        public object Sync { get; } = new object();

        public List<Group> Groups { get; } = new List<Group>();

        public List<Storage> Storages { get; } = new List<Storage>();

        public List<User> Users { get; } = new List<User>();

        public List<ApfComputerAccount> ApfComputerAccounts { get; } = new List<ApfComputerAccount>();

        /// <summary>
        /// The keys of the server's ini file (e.g. [Configuration] Backup Port).
        /// </summary>
        public List<IniFileEntry> IniFile { get; } = new List<IniFileEntry>();

        public long NextId()
        {
            return nextId++;
        }

        public static string Hash(string password)
        {
            return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(password ?? string.Empty)));
        }

        /// <summary>
        /// Sets the navigation properties from the keys and recomputes each group's user count,
        /// computer count and used bytes, so reads and expands see current values.
        /// </summary>
        public void Fixup()
        {
            foreach (var user in Users)
            {
                user.Group = Groups.FirstOrDefault(x => x.GroupId == user.GroupId);
                user.Storage = Storages.FirstOrDefault(x => x.StorageId == user.PrimaryStorageId);
            }

            foreach (var computer in ApfComputerAccounts)
            {
                computer.User = Users.FirstOrDefault(x => x.UserId == computer.UserId);
            }

            foreach (var group in Groups)
            {
                var users = Users.Where(x => x.GroupId == group.GroupId).ToList();
                group.NumberOfUsers = users.Count;
                group.NumberOfComputers = ApfComputerAccounts.Count(x => users.Any(u => u.UserId == x.UserId));
                group.UsedBytes = users.Sum(x => x.UsedDiskBytes);
            }
        }
    }
}
