using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Identity;
using Microsoft.Extensions.Logging;

namespace ManagementServer.EFProviders.Security
{
	/// <summary>
	/// The members of the Identity store interfaces that the other half of this class leaves out.
	/// As there, a user's "roles" are the permission flags set on its role, plus "Administrator"
	/// for the account named admin.
	/// </summary>
	public partial class ApplicationUserStore
	{
		public async Task<IdentityResult> DeleteAsync(ApplicationUser user, CancellationToken cancellationToken)
		{
			var dbUser = await this.context.users.SingleOrDefaultAsync(u => u.UserId == user.Id, cancellationToken);
			if (dbUser == null)
			{
				return IdentityResult.Failed(new IdentityError() { Description = "User does not exist." });
			}

			this.context.users.Remove(dbUser);
			try
			{
				await this.context.SaveChangesAsync();
				return IdentityResult.Success;
			}
			catch (Exception ex)
			{
				logger.LogError(ex, "Failed to delete user '" + user.UserName + "'.");
				return IdentityResult.Failed(new IdentityError() { Description = "Could not delete user " + user.UserName + "." });
			}
		}

		/// <summary>
		/// UserManager passes the name upper-cased (normalized), so the names are compared without case.
		/// </summary>
		public Task<ApplicationUser> FindByNameAsync(string normalizedUserName, CancellationToken cancellationToken)
		{
			var userName = normalizedUserName.ToUpperInvariant();
			return Task.FromResult(Users.SingleOrDefault(u => u.UserName.ToUpper() == userName));
		}

		public Task SetUserNameAsync(ApplicationUser user, string userName, CancellationToken cancellationToken)
		{
			user.UserName = userName;
			return Task.CompletedTask;
		}

		public Task<string> GetNormalizedUserNameAsync(ApplicationUser user, CancellationToken cancellationToken)
		{
			return Task.FromResult(user.UserName?.ToUpperInvariant());
		}

		public Task<bool> HasPasswordAsync(ApplicationUser user, CancellationToken cancellationToken)
		{
			return Task.FromResult(!string.IsNullOrEmpty(user.PasswordHash));
		}

		/// <summary>
		/// A permission belongs to the user's role and is shared by every user of that role, so it
		/// is not granted to or taken from one user here.
		/// </summary>
		public Task AddToRoleAsync(ApplicationUser user, string roleName, CancellationToken cancellationToken)
		{
			throw new NotSupportedException("Permissions are set on the user's role, not on the user.");
		}

		public Task RemoveFromRoleAsync(ApplicationUser user, string roleName, CancellationToken cancellationToken)
		{
			throw new NotSupportedException("Permissions are set on the user's role, not on the user.");
		}

		/// <summary>
		/// The enabled, not locked-out users whose role has the permission roleName (matched as
		/// IsInRoleAsync does), or the admin account for "Administrator".
		/// </summary>
		public Task<IList<ApplicationUser>> GetUsersInRoleAsync(string roleName, CancellationToken cancellationToken)
		{
			var activeUsers = this.context.users.Where(u => u.Enabled && u.IsLockedOut == false);
			if (string.Equals(roleName, "Administrator", StringComparison.OrdinalIgnoreCase))
			{
				activeUsers = activeUsers.Where(u => u.UserName.ToUpper() == "ADMIN");
			}
			else
			{
				ParameterExpression p = Expression.Parameter(typeof(Database.Model.user));
				activeUsers = activeUsers.Where(Expression.Lambda<Func<Database.Model.user, bool>>(
					Expression.Property(Expression.Property(p, nameof(Database.Model.user.role)), roleName), p));
			}

			var userIds = activeUsers.Select(u => u.UserId).ToList();
			return Task.FromResult((IList<ApplicationUser>)Users.Where(u => userIds.Contains(u.Id)).ToList());
		}
	}
}
