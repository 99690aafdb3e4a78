/*
 * Adapts the application's roles table to ASP.NET Core Identity. ApplicationRoleStore turns role
 * rows into ApplicationRole objects and back, and writes through the ManagementServerDatabase it
 * is given. ApplicationUserManager is the Identity user manager built with the application's
 * password hasher in place of the default one. Each create, update and delete in the store calls
 * SaveChangesAsync at once, so every call is its own unit of work on the shared context. Role
 * names double as normalized names, so lookups by name compare against RoleName as stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ManagementServer.Database.Model;
using Microsoft.AspNetCore.Identity;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace ManagementServer.EFProviders.Security
{
    /// <summary>
    /// A row of the roles table as ASP.NET Core Identity sees it.
    /// </summary>
    public class ApplicationRole
    {
        /// <summary>
        /// Mirrors the row's RoleId. It stays 0 on a new role until CreateAsync copies back the key
        /// that the save assigned.
        /// </summary>
        public long Id { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// The roles table behind Identity's role manager.
    /// </summary>
    public class ApplicationRoleStore : IRoleStore<ApplicationRole>
    {
        /// <summary>
        /// Supplied by the caller and never disposed here; every method reads and saves through it.
        /// </summary>
        private readonly ManagementServerDatabase context;

        public ApplicationRoleStore(ManagementServerDatabase context)
        {
            this.context = context;
        }

        public async Task<IdentityResult> CreateAsync(ApplicationRole role, CancellationToken cancellationToken)
        {
            var newRole = new role { RoleName = role.Name, Description = string.Empty };
            this.context.roles.Add(newRole);
            await this.context.SaveChangesAsync(cancellationToken);
            // Read after SaveChangesAsync so the caller's role object gets the key the database
            // assigned, which GetRoleIdAsync then returns.
            role.Id = newRole.RoleId;
            return IdentityResult.Success;
        }

        public async Task<IdentityResult> UpdateAsync(ApplicationRole role, CancellationToken cancellationToken)
        {
            // SingleOrDefault returns null when no row has the id and throws if several rows do.
            var existingRole = this.context.roles.SingleOrDefault(r => r.RoleId == role.Id);
            if (existingRole == null)
            {
                return IdentityResult.Failed(new IdentityError { Description = "Role does not exist." });
            }

            existingRole.RoleName = role.Name;
            // Only the name and LastModified change; other columns keep their values.
            existingRole.LastModified = DateTime.UtcNow;
            await this.context.SaveChangesAsync(cancellationToken);
            return IdentityResult.Success;
        }

        public async Task<IdentityResult> DeleteAsync(ApplicationRole role, CancellationToken cancellationToken)
        {
            var existingRole = this.context.roles.SingleOrDefault(r => r.RoleId == role.Id);
            // A role that is already gone still reports success, so deleting twice is not an
            // error.
            if (existingRole != null)
            {
                this.context.roles.Remove(existingRole);
                await this.context.SaveChangesAsync(cancellationToken);
            }

            return IdentityResult.Success;
        }

        public Task<string> GetRoleIdAsync(ApplicationRole role, CancellationToken cancellationToken)
        {
            return Task.FromResult(role.Id.ToString());
        }

        public Task<string> GetRoleNameAsync(ApplicationRole role, CancellationToken cancellationToken)
        {
            return Task.FromResult(role.Name);
        }

        public Task SetRoleNameAsync(ApplicationRole role, string roleName, CancellationToken cancellationToken)
        {
            role.Name = roleName;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Role names are stored as entered; the normalized name is the name itself.
        /// </summary>
        public Task<string> GetNormalizedRoleNameAsync(ApplicationRole role, CancellationToken cancellationToken)
        {
            return Task.FromResult(role.Name);
        }

        /// <summary>
        /// There is nothing to store, because the normalized name is read back from Name; the value
        /// passed in is dropped.
        /// </summary>
        public Task SetNormalizedRoleNameAsync(ApplicationRole role, string normalizedName, CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }

        public Task<ApplicationRole> FindByIdAsync(string roleId, CancellationToken cancellationToken)
        {
            // long.Parse throws FormatException on a non-numeric id and OverflowException outside
            // the long range, rather than returning null.
            long id = long.Parse(roleId);
            // The projection runs in the query, so only RoleId and RoleName are read; the result
            // is null when no row matches.
            return Task.FromResult(this.context.roles.Where(r => r.RoleId == id).Select(r => new ApplicationRole { Id = r.RoleId, Name = r.RoleName }).SingleOrDefault());
        }

        public Task<ApplicationRole> FindByNameAsync(string normalizedRoleName, CancellationToken cancellationToken)
        {
            // The name is compared as given against RoleName; two rows with that name make
            // SingleOrDefault throw.
            return Task.FromResult(this.context.roles.Where(r => r.RoleName == normalizedRoleName).Select(r => new ApplicationRole { Id = r.RoleId, Name = r.RoleName }).SingleOrDefault());
        }

        /// <summary>
        /// The context belongs to whoever supplied it.
        /// </summary>
        public void Dispose()
        {
        }
    }

    /// <summary>
    /// The user manager of the application's users; passwords are hashed and checked with the
    /// application's own hasher.
    /// </summary>
    public class ApplicationUserManager : UserManager<ApplicationUser>
    {
        /// <summary>
        /// Passes a new ApplicationUserPasswordHasher to the base constructor instead of taking one
        /// from the container, so every hash and check this manager makes uses it.
        /// </summary>
        public ApplicationUserManager(IUserStore<ApplicationUser> store, IOptions<IdentityOptions> optionsAccessor, IEnumerable<IUserValidator<ApplicationUser>> userValidators,
            IEnumerable<IPasswordValidator<ApplicationUser>> passwordValidators, ILookupNormalizer keyNormalizer, IdentityErrorDescriber errors, IServiceProvider services, ILogger<UserManager<ApplicationUser>> logger)
            : base(store, optionsAccessor, new ApplicationUserPasswordHasher(), userValidators, passwordValidators, keyNormalizer, errors, services, logger)
        {
        }
    }
}
