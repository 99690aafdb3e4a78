/*
 * Holds the fields shared by the user create and edit forms: membership fields, API key counters
 * and storage server group choices. The constructor gives text fields and id lists empty values,
 * so the comma-separated properties and views start without nulls. The two comma-separated
 * properties turn the id lists into one string and back for form round trips.
 * PopulatePropertiesFromStorageServer fills the group drop-down from the backup server, and the
 * nested validator checks email and role.
 */
namespace ManagementServer.Web.Models.Users{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel.DataAnnotations;
	using System.Linq;
	using System.Web.Mvc;
	using Attributes;
	using BackupServerClient;
	using Database.Model;
	using FluentValidation;
	using Groups;
	using Service.BLL;
	using Service.BLL.Repository;

	public abstract class BaseUserViewModel : BaseViewModel{
		/// <summary>
		/// The lists and the SelectList start empty rather than null, so getters and views see zero
		/// selections before anything is bound.
		/// </summary>
		public BaseUserViewModel(){
			PasswordQuestion = string.Empty;
			PasswordAnswer = string.Empty;
			Comment = string.Empty;
			Description = string.Empty;
			GroupIds = new List<long>();
			StorageServerGroups = new SelectList(new object[0]);
			StorageServerGroupIds = new List<long>();
		}

		public long UserId { get; set; }
		[Display(Name = "Email Address")]
		[ValidationStep(1)]
		public string EmailAddress { get; set; }
		[Display(Name = "Description")]
		[DisplayFormat(ConvertEmptyStringToNull = false)]
		public string Description { get; set; }
		[Display(Name = "Role")]
		[ValidationStep(1)]
		public long RoleId { get; set; }
		public SelectList Roles { get; set; }
		[Display(Name = "Enabled")]
		public bool Enabled { get; set; }

		public string PasswordQuestion { get; set; }
		public string PasswordAnswer { get; set; }
		public bool IsApproved { get; set; }
		public DateTime LastActivityDate { get; set; }
		public DateTime? LastLoginDate { get; set; }
		public DateTime? LastPasswordChangedDate { get; set; }
		public bool? IsOnline { get; set; }
		[Display(Name = "Locked Out")]
		public bool IsLockedOut { get; set; }
		public DateTime? LastLockedOutDate { get; set; }
		public int? FailedPasswordAttemptCount { get; set; }
		public DateTime? FailedPasswordAttemptWindowStart { get; set; }
		public int? FailedPasswordAnswerAttemptCount { get; set; }
		public DateTime? FailedPasswordAnswerAttemptWindowStart { get; set; }
		public DateTime? LastModified { get; set; }
		public string Comment { get; set; }
		public int AlertRangeDays { get; set; }

		public Guid ApiKey { get; set; }
		public int? FailedApiKeyAttemptCount { get; set; }
		public DateTime? FailedApiKeyAttemptWindowStart { get; set; }

		public List<long> GroupIds { get; set; }

		/// <summary>
		/// The getter joins the ids, so [3, 7] becomes "3,7", and a null list gives "".
		/// </summary>
		public string GroupIdsAsCommaSeparatedString{
			get{
				if (GroupIds == null){
					return string.Empty;
				}

				return string.Join(",", GroupIds);
			}
			// A null or empty value leaves GroupIds unchanged. Otherwise each comma-separated
			// piece goes through long.Parse, so "3,7" gives [3, 7], while "3,,7" or "a" throws
			// FormatException.
			set{
				if (!string.IsNullOrEmpty(value)){
					GroupIds = value.Split(new[]{
						','
					}).Select(x => long.Parse(x)).ToList();
				}
			}
		}

		public List<long> StorageServerGroupIds { get; set; }

		/// <summary>
		/// This follows the same join and parse rules as GroupIds. A null list reads as "", an
		/// empty value leaves the list as it was, and any non-numeric piece throws FormatException.
		/// </summary>
		public string StorageServerGroupIdsAsCommaSeparatedString{
			get{
				if (StorageServerGroupIds == null){
					return string.Empty;
				}

				return string.Join(",", StorageServerGroupIds);
			}
			set{
				if (!string.IsNullOrEmpty(value)){
					StorageServerGroupIds = value.Split(new[]{
						','
					}).Select(x => long.Parse(x)).ToList();
				}
			}
		}

		public bool StorageServerExists { get; set; }
		[Display(Name = "Storage Server Group")]
		[ValidationStep(1)]
		public string StorageServerGroup { get; set; }
		[Display(Name = "Storage Server Groups")]
		public IEnumerable<SelectListItem> StorageServerGroups { get; set; }

		/// <summary>
		/// Opens a client with the stored server URL and API key and orders the server's groups by
		/// name. Only each group's name is kept, and it serves as both the value and the text of
		/// the drop-down items.
		/// </summary>
		public void PopulatePropertiesFromStorageServer(storage_server storageServer){
			var backupServer = new BackupServerClient(storageServer.Url, storageServer.ApiKey);

			var query = Queryable.OrderBy(backupServer.Groups, x => x.Name);
			var groups = query.Select(x => new{
				Name = x.Name
			}).ToList();

			StorageServerGroups = new SelectList(groups, "Name", "Name");
		}

		public class BaseUserViewModelValidator<T> : AbstractValidator<T> where T : BaseUserViewModel{
			private readonly StorageServerRepository storageServerRepository;

			public BaseUserViewModelValidator(StorageServerRepository storageServerRepository){
				this.storageServerRepository = storageServerRepository;

				RuleFor(x => x.EmailAddress).NotEmpty().MaximumLength(128).EmailAddress();
				// NotEmpty on a long fails on 0, so a RoleId left at its default counts as no role
				// selected.
				RuleFor(x => x.RoleId).NotEmpty();
			}
		}
	}
}
