/*
 * Adapts the database user table to ASP.NET Core Identity so the framework can create, find and
 * update users, read password hashes and work out role names. Reads go through the Users
 * projection or straight to the shared database context, and writes become visible to other
 * contexts only after SaveChangesAsync. Roles are not stored as names: GetRolesAsync and
 * IsInRoleAsync treat each boolean property of the user's role row as a role whose name is the
 * property name. A new password hash only changes the ApplicationUser object until UpdateAsync
 * copies it to the row and saves it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity;
using System.Data.Entity.Validation;
using System.Linq;
using System.Linq.Expressions;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using ManagementServer.Common;
using ManagementServer.Database.Model;
using Microsoft.AspNetCore.Identity;
using Microsoft.Extensions.Logging;

namespace ManagementServer.EFProviders.Security
{
	public partial class ApplicationUserStore : IUserStore<ApplicationUser>, IDisposable, IQueryableUserStore<ApplicationUser>, IUserPasswordStore<ApplicationUser>, IUserRoleStore<ApplicationUser>
	{
		/// <summary>
		/// Shared by every method. This store does not dispose it, since Dispose is empty.
		/// </summary>
		private readonly ManagementServerDatabase context;
		private readonly ILogger<ApplicationUserStore> logger;


		public ApplicationUserStore(ManagementServerDatabase context, ILogger<ApplicationUserStore> logger)
		{
			this.context = context;
			this.logger = logger;
		}

		/// <summary>
		/// Returned as an IQueryable, so filters that callers add, such as FindByIdAsync's
		/// SingleOrDefault, run as part of the database query. Fields not listed here, such as
		/// RoleId and Description, keep their defaults on users read this way.
		/// </summary>
		public IQueryable<ApplicationUser> Users
		{
			get
			{
				return from user in this.context.users
					select new ApplicationUser
						   {
							   Id = user.UserId,
							   UserName = user.UserName,
							   PasswordHash = user.UserPassword,
							   Enabled = user.Enabled,
							   IsLockedOut = user.IsLockedOut,
							   IsApproved = user.IsApproved,
							   Email = user.EmailAddress,
							   SetPasswordToken = user.SetPasswordToken,
							   SetPasswordTokenExpirationDate = user.SetPasswordTokenExpirationDate,
							   RequireSetPasswordOnFirstLogin = user.RequireSetPasswordOnFirstLogin
						   };
			}
		}

		#region IUserStore Members

		/// <summary>
		/// An explicit RoleId must match an existing role. Without one, the role marked Default is
		/// used. If two roles are marked Default, SingleOrDefault throws instead of returning a
		/// failed result.
		/// </summary>
		public async Task<IdentityResult> CreateAsync(ApplicationUser user, CancellationToken cancellationToken)
		{
			Database.Model.role userRole = null;
			if (user.RoleId.HasValue)
			{
				userRole = this.context.roles.SingleOrDefault(x => x.RoleId == user.RoleId);
				if (userRole == null)
				{
					return IdentityResult.Failed(new IdentityError() { Code = nameof(user.RoleId), Description = "A role must be specified." });
				}
			}
			else
			{
				userRole = this.context.roles.SingleOrDefault(x => x.Default == true);
				if (userRole == null)
				{
					return IdentityResult.Failed(new IdentityError() { Description = "A default role must be selected." });
				}
			}

			// One timestamp fills every date column, so the creation date and the "last" dates
			// match exactly.
			DateTime now = DateTime.UtcNow;

			// Null text inputs become empty strings, PasswordAnswer always starts empty, and each
			// new user gets a fresh GUID as ApiKey.
			ManagementServer.Database.Model.user newUser = new ManagementServer.Database.Model.user
															   {
																   RoleId = userRole.RoleId,
																   UserName = user.UserName,
																   EmailAddress = user.Email,
																   Description = user.Description ?? String.Empty,
																   Enabled = user.Enabled,
																   Comment = user.Comments ?? String.Empty,
																   IsApproved = user.Enabled,
																   CreationDate = now,
																   UserPassword = user.PasswordHash ?? String.Empty,
																   PasswordQuestion = user.PasswordHint ?? String.Empty,
																   PasswordAnswer = String.Empty,
																   LastLoginDate = now,
																   LastPasswordChangedDate = now,
																   LastActivityDate = now,
																   LastModified = now,
																   IsOnline = false,
																   IsLockedOut = false,
																   LastLockedOutDate = now,
																   FailedPasswordAttemptCount = 0,
																   FailedPasswordAttemptWindowStart = now,
																   FailedPasswordAnswerAttemptCount = 0,
																   FailedPasswordAnswerAttemptWindowStart = now,
																   RequireSetPasswordOnFirstLogin = user.RequireSetPasswordOnFirstLogin,
																   AlertRangeDays = user.AlertRangeDays,
																   StorageServerGroup = user.StorageServerGroup,
																   ApiKey = Guid.NewGuid()
															   };

			this.context.users.Add(newUser);

			IdentityResult result = IdentityResult.Success;

			try
			{
				await this.context.SaveChangesAsync();
				// UserId is generated by the database during SaveChangesAsync, so it can be copied
				// back only after the save succeeds.
				user.Id = newUser.UserId;
			}
			catch (Exception ex)
			{
				// For validation failures, the per-property messages are joined with "; " (for
				// example, errors A and B become "A; B"). Other exceptions leave details null, and
				// the log message then ends after the email text.
				string details = null;
				if (ex is DbEntityValidationException)
				{
					var errorMessages = (ex as DbEntityValidationException).EntityValidationErrors
						  .SelectMany(x => x.ValidationErrors)
						  .Select(x => x.ErrorMessage);

				   var fullErrorMessage = string.Join("; ", errorMessages);
					details = ex.Message + " The validation errors are: " + fullErrorMessage;
				}

				logger.LogError(ex, "Failed to insert user with email address '" + user.Email + "'. " + details);
				// The caller sees only the email address. The exception and validation details go
				// to the log.
				result = IdentityResult.Failed(new IdentityError() { Description = "Could not insert user with email address '" + user.Email + "'." });
			}

			return result;
		}

		public void Dispose()
		{
		}

		public  Task<ApplicationUser> FindByIdAsync(string userId, CancellationToken cancellationToken)
		{

			// An id that is not numeric makes long.Parse throw instead of returning null. A
			// numeric id with no matching row returns null.
			long userIdAsLong = long.Parse(userId);
			ApplicationUser user = Users.SingleOrDefault(u => u.Id == userIdAsLong);
			return Task.FromResult(user);
		}

		public Task<string> GetPasswordHashAsync(ApplicationUser user, CancellationToken cancellationToken)
		{
			// Comes from the object as given, not from a fresh database read.
			return Task.FromResult(user.PasswordHash);
		}

		public Task<IList<string>> GetRolesAsync(ApplicationUser user, CancellationToken cancellationToken)
		{
			// Matches by UserName, not Id, and skips disabled or locked-out users, who therefore
			// get an empty list. Include loads the role so the compiled lambdas below can read its
			// properties from memory.
			Database.Model.user dbUser = this.context.users.Include(u => u.role).SingleOrDefault(
				u => u.Enabled && u.IsLockedOut == false && u.UserName == user.UserName);

			if (dbUser == null)
			{
				return Task.FromResult((IList<string>)new string[] { });
			}

			// The list also names permissions the role table does not have (tenants, installers,
			// AccessAllUsers); only those that are properties of role are looked at.
			string[] permissionNameList = PermissionConstants.GetPermissionColumnNameList().Where(name => typeof(Database.Model.role).GetProperty(name) != null).ToArray();

			List<string> rolesList = new List<string>();

			// For each permission, this builds and compiles u => u.role.<permissionName> and runs
			// it on the loaded entity. For example, if the role's property X is true, "X" is
			// added. Expression.Lambda throws if the property is not bool.
			ParameterExpression p = Expression.Parameter(typeof(ManagementServer.Database.Model.user));
			MemberExpression roleDbProperty = Expression.Property(p, nameof(ManagementServer.Database.Model.user.role));
			foreach (string permissionName in permissionNameList)
			{
				//Check if the role has the desired role set to true, if so add to roles list.
				Func<ManagementServer.Database.Model.user, Boolean> filterFunc = Expression.Lambda<Func<ManagementServer.Database.Model.user, bool>>(
					Expression.Property(roleDbProperty, permissionName),
					p).Compile();

				if (filterFunc(dbUser))
				{
					rolesList.Add(permissionName);
				}
			}

			// Repeats the query's Enabled and lock checks. A user named "admin", compared ignoring
			// case, gets "Administrator" on top of the role's permissions.
			if (dbUser.Enabled && dbUser.IsLockedOut == false && String.Compare(dbUser.UserName, "admin", StringComparison.OrdinalIgnoreCase) == 0)
			{
				rolesList.Add("Administrator");
			}

			return Task.FromResult((IList<string>)rolesList);
		}

		public Task<String> GetUserIdAsync(ApplicationUser user, CancellationToken cancellationToken)
		{
			return Task.FromResult(user.Id.ToString());
		}

		public Task<String> GetUserNameAsync(ApplicationUser user, CancellationToken cancellationToken)
		{
			return Task.FromResult(user.UserName);
		}

		public Task<Boolean> IsInRoleAsync(ApplicationUser user, string roleName, CancellationToken cancellationToken)
		{
			// roleName must be the name of a role property. Any other name makes
			// Expression.Property throw an ArgumentException instead of returning false.
			ParameterExpression p = Expression.Parameter(typeof(ManagementServer.Database.Model.user));
			//this filter checks that the user object has the desired role flag property set to true.
			var filter = Expression.Lambda<Func<ManagementServer.Database.Model.user, bool>>(
				Expression.Property(
					Expression.Property(p,nameof(ManagementServer.Database.Model.user.role)),
					roleName),
				p);

			// The selector is an expression, so the database reads only that column. If no
			// enabled, unlocked user has this name, SingleOrDefault gives false.
			return Task.FromResult(this.context.users.Where(u => u.Enabled && u.IsLockedOut == false && u.UserName == user.UserName).Select(filter).SingleOrDefault());
		}

		public Task SetNormalizedUserNameAsync(ApplicationUser user, string normalizedName, CancellationToken cancellationToken)
		{
			// Normalized names are not stored, and lookups compare UserName as given.
			return Task.CompletedTask;
		}

		public Task SetPasswordHashAsync(ApplicationUser user, string passwordHash, CancellationToken cancellationToken)
		{
			// Changes only the in-memory object. The new hash reaches the database when
			// UpdateAsync runs.
			user.PasswordHash = passwordHash;

			return Task.CompletedTask;
		}

		public async Task<IdentityResult> UpdateAsync(ApplicationUser user, CancellationToken cancellationToken)
		{
			// The id is narrowed to int for the comparison. The result starts as a failure, so a
			// missing row returns "User does not exist."
			var id = Convert.ToInt32(user.Id);
			var dbUser = await this.context.users.Where(r => r.UserId == id).FirstOrDefaultAsync();
			IdentityResult result = IdentityResult.Failed(new IdentityError() { Description = "User does not exist." });
			if (dbUser != null)
			{
				// Only password-related fields are copied. Any other changes on the user object
				// are not saved.
				dbUser.UserPassword = user.PasswordHash;
				dbUser.LastPasswordChangedDate = user.LastPasswordChangedDate;
				dbUser.RequireSetPasswordOnFirstLogin = user.RequireSetPasswordOnFirstLogin;
				dbUser.SetPasswordToken = user.SetPasswordToken;
				dbUser.SetPasswordTokenExpirationDate = user.SetPasswordTokenExpirationDate;

				try
				{
					await this.context.SaveChangesAsync();
					result = IdentityResult.Success;
				}
				catch (Exception)
				{
					// The exception is swallowed without logging, unlike in CreateAsync, and the
					// caller gets only the email address in the error.
					result = IdentityResult.Failed(new IdentityError() { Description = "Could not update user " + user.Email + "." });
				}
			}
			return result;
		}
		#endregion // IUserStore Members
	}
}
