// Stands in for the OData controllers of the remote backup-server web application: query, read by
// key, create, patch and delete on Groups, Storages, Users and ApfComputerAccounts, the
// DeleteData action bound to a user, and the ini file's keys read by section and key name.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.OData.Deltas;
using Microsoft.AspNetCore.OData.Query;
using Microsoft.AspNetCore.OData.Results;
using Microsoft.AspNetCore.OData.Routing.Controllers;
using WebApplication.Models;

namespace BackupServer
{
    public abstract class EntitySetController<T> : ODataController where T : class
    {
        protected readonly Store store;

        protected EntitySetController(Store store)
        {
            this.store = store;
        }

        protected abstract List<T> Set { get; }

        protected abstract long KeyOf(T entity);

        protected abstract void SetKey(T entity, long key);

        protected virtual void OnSaving(T entity)
        {
        }

        [EnableQuery(MaxExpansionDepth = 3)]
        public IActionResult Get()
        {
            lock (store.Sync)
            {
                store.Fixup();
                return Ok(Set.ToList().AsQueryable());
            }
        }

        [EnableQuery(MaxExpansionDepth = 3)]
        public IActionResult Get(long key)
        {
            lock (store.Sync)
            {
                store.Fixup();
                var found = Set.Where(x => KeyOf(x) == key).ToList();
                if (found.Count == 0)
                {
                    return NotFound();
                }

                return Ok(SingleResult.Create(found.AsQueryable()));
            }
        }

        public IActionResult Post([FromBody] T entity)
        {
            if (entity == null)
            {
                return BadRequest(ModelState);
            }

            lock (store.Sync)
            {
                SetKey(entity, store.NextId());
                OnSaving(entity);
                Set.Add(entity);
                store.Fixup();
                return Created(entity);
            }
        }

        public IActionResult Patch(long key, [FromBody] Delta<T> delta)
        {
            if (delta == null)
            {
                return BadRequest(ModelState);
            }

            lock (store.Sync)
            {
                var entity = Set.SingleOrDefault(x => KeyOf(x) == key);
                if (entity == null)
                {
                    return NotFound();
                }

                delta.Patch(entity);
                SetKey(entity, key);
                OnSaving(entity);
                store.Fixup();
                return Updated(entity);
            }
        }

        public IActionResult Delete(long key)
        {
            lock (store.Sync)
            {
                if (Set.RemoveAll(x => KeyOf(x) == key) == 0)
                {
                    return NotFound();
                }

                return NoContent();
            }
        }
    }

    public class GroupsController : EntitySetController<Group>
    {
        public GroupsController(Store store) : base(store) { }

        protected override List<Group> Set => store.Groups;

        protected override long KeyOf(Group entity) => entity.GroupId;

        protected override void SetKey(Group entity, long key) => entity.GroupId = key;
    }

    public class StoragesController : EntitySetController<Storage>
    {
        public StoragesController(Store store) : base(store) { }

        protected override List<Storage> Set => store.Storages;

        protected override long KeyOf(Storage entity) => entity.StorageId;

        protected override void SetKey(Storage entity, long key) => entity.StorageId = key;
    }

    public class UsersController : EntitySetController<User>
    {
        public UsersController(Store store) : base(store) { }

        protected override List<User> Set => store.Users;

        protected override long KeyOf(User entity) => entity.UserId;

        protected override void SetKey(User entity, long key) => entity.UserId = key;

        /// <summary>
        /// The password is kept only as its hash, which the token endpoint checks.
        /// </summary>
        protected override void OnSaving(User entity)
        {
            if (entity.Password != null)
            {
                entity.HashedPassword = Store.Hash(entity.Password);
                entity.Password = null;
            }
        }

        /// <summary>
        /// Deletes the user's backed-up data: the account stays, its used space goes to zero.
        /// </summary>
        [HttpPost]
        public IActionResult DeleteData(long key)
        {
            lock (store.Sync)
            {
                var user = store.Users.SingleOrDefault(x => x.UserId == key);
                if (user == null)
                {
                    return NotFound();
                }

                user.UsedDiskBytes = 0;
                user.LastBackupDate = null;
                return NoContent();
            }
        }
    }

    public class ApfComputerAccountsController : EntitySetController<ApfComputerAccount>
    {
        public ApfComputerAccountsController(Store store) : base(store) { }

        protected override List<ApfComputerAccount> Set => store.ApfComputerAccounts;

        protected override long KeyOf(ApfComputerAccount entity) => entity.ComputerAccId;

        protected override void SetKey(ApfComputerAccount entity, long key) => entity.ComputerAccId = key;

        protected override void OnSaving(ApfComputerAccount entity)
        {
            if (entity.Created == default)
            {
                entity.Created = DateTimeOffset.UtcNow;
            }

            entity.Modified = DateTimeOffset.UtcNow;
        }
    }

    public class IniFileController : ODataController
    {
        private readonly Store store;

        public IniFileController(Store store)
        {
            this.store = store;
        }

        [EnableQuery]
        public IActionResult Get()
        {
            lock (store.Sync)
            {
                return Ok(store.IniFile.ToList().AsQueryable());
            }
        }

        /// <summary>
        /// IniFile(Section='Configuration',Key='Backup Port'); section and key names are matched
        /// without regard to case, as in an ini file.
        /// </summary>
        [EnableQuery]
        public IActionResult Get(string keySection, string keyKey)
        {
            lock (store.Sync)
            {
                var found = store.IniFile.Where(x => string.Equals(x.Section, keySection, StringComparison.OrdinalIgnoreCase) && string.Equals(x.Key, keyKey, StringComparison.OrdinalIgnoreCase)).ToList();
                if (found.Count == 0)
                {
                    return NotFound();
                }

                return Ok(SingleResult.Create(found.AsQueryable()));
            }
        }
    }
}
