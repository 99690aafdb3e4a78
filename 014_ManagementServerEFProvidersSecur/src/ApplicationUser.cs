using System;

namespace ManagementServer.EFProviders.Security
{
    /// <summary>
    /// The identity of a row of the users table as ASP.NET Core Identity sees it. Email maps to
    /// EmailAddress, PasswordHash to UserPassword, PasswordHint to PasswordQuestion and Comments to
    /// Comment; a null RoleId means the default role.
    /// </summary>
    public class ApplicationUser
    {
        public long Id { get; set; }
        public string UserName { get; set; }
        public string Email { get; set; }
        public string PasswordHash { get; set; }
        public string PasswordHint { get; set; }
        public string Description { get; set; }
        public string Comments { get; set; }
        public long? RoleId { get; set; }
        public bool Enabled { get; set; }
        public bool IsApproved { get; set; }
        public bool IsLockedOut { get; set; }
        public int AlertRangeDays { get; set; }
        public string StorageServerGroup { get; set; }
        public bool RequireSetPasswordOnFirstLogin { get; set; }
        public Guid? SetPasswordToken { get; set; }
        public DateTime? SetPasswordTokenExpirationDate { get; set; }
        public DateTime? LastPasswordChangedDate { get; set; }
    }
}
