/*
 * Covers groups and users against a fresh database. Groups and their notes go through the static
 * Group and GroupNote methods; group names must be unique, and the group named by the "Default
 * Group" setting cannot be deleted. Deleting a group from a context that never loaded its links
 * must still remove its notes and its user links. Users go through UserRepository together with
 * the identity store, hasher and sign-in manager. The licence activation file is pointed into a
 * directory no test creates, and the test then checks that only the admin signs in, that users can
 * be updated and deleted, and that the admin cannot be deleted.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.ServiceModel;
using Encryption;
using ManagementServer.Database.Model;
using LicenseServer.Client;
using ManagementServer.EFProviders.Security;
using ManagementServer.Service.BLL.Repository;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Identity;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Extensions.Options;
using Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF;
using Xunit;

namespace ManagementServer.Service.BLL.Tests
{
    public class GroupAndUserTests
    {
        [Fact]
        public void GroupWithANote_IsCreatedUpdatedAndDeleted_ButTheDefaultGroupCannotBeDeleted()
        {
            using (var db = TestDatabase.Create())
            {
                // The setting stores the group id as text, so it is parsed back to a long.
                var defaultGroupId = long.Parse(db.application_settings.Single(s => s.SettingName == "Default Group").SettingValue);
                var group = Group.AddGroup(db, new Group { GroupName = "Sales", Description = "Sales office" });
                GroupNote.CreateGroupNote(db, new GroupNote { GroupId = group.GroupId, UserName = "admin", Note = "new printer" });
                db.SaveChanges();

                group.GroupName = "Sales EU";
                Group.UpdateGroup(db, group);
                db.SaveChanges();

                Assert.Equal("Sales EU", Group.GetGroupById(db, group.GroupId).GroupName);
                // After the rename, adding another group named "Sales EU" fails with a WCF
                // validation fault, so the uniqueness check sees the saved new name.
                Assert.Throws<FaultException<ValidationFault>>(() => Group.AddGroup(db, new Group { GroupName = "Sales EU" }));
                // The default group is refused with the same fault type, so it always survives
                // deletion.
                Assert.Throws<FaultException<ValidationFault>>(() => Group.DeleteGroup(db, defaultGroupId));

                var note = GroupNote.GetGroupNoteList(db, group.GroupId, true).Single();
                Assert.Equal("new printer", note.Note);
                GroupNote.DeleteGroupNote(db, note.GroupNoteId);
                // Linking admin to the group writes a user_groups row that the delete below must
                // clear.
                db.users.Single(u => u.UserName == "admin").groups.Add(db.groups.Find(group.GroupId));
                db.SaveChanges();
                // A new context, as each web request has, knows nothing of the group's user links.
                using (var request = new ManagementServerDatabase(new SQLiteConnection(db.Database.Connection.ConnectionString)))
                {
                    Group.DeleteGroup(request, group.GroupId);
                }

                Assert.Null(Group.GetGroupById(db, group.GroupId));
                Assert.Empty(db.group_notes);
                // The join table is read with raw SQL, with the group id bound as @p0, to prove
                // that no link row is left.
                Assert.Empty(db.Database.SqlQuery<long>("SELECT UserId FROM user_groups WHERE GroupId = @p0", group.GroupId));
            }
        }

        [Fact]
        public void UserIsCreatedUpdatedAndDeleted_AndOnlyTheAdminSignsInWhileTheLicenceIsNotEnabled()
        {
            // The activation path lies under a new GUID directory that this code never creates, so
            // no activation file is read. The setting is static and stays in force for the rest of
            // the test process.
            ManagementServerLicenseActivation.LicenseActivationFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "LicenseActivation.xml");
            using (var db = TestDatabase.Create())
            using (var store = new ApplicationUserStore(db, NullLogger<ApplicationUserStore>.Instance))
            {
                var hasher = new ApplicationUserPasswordHasher();
                var options = Options.Create(new IdentityOptions());
                // The manager is built the same way as in the database tests: no validators,
                // upper-invariant names, no service provider.
                var userManager = new UserManager<ApplicationUser>(store, options, hasher, new IUserValidator<ApplicationUser>[0], new IPasswordValidator<ApplicationUser>[0],
                    new UpperInvariantLookupNormalizer(), new IdentityErrorDescriber(), null, NullLogger<UserManager<ApplicationUser>>.Instance);
                // The sign-in manager gets a new HttpContextAccessor that holds no HTTP context.
                var signInManager = new ApplicationSignInManager(userManager, new HttpContextAccessor(), new UserClaimsPrincipalFactory<ApplicationUser>(userManager, options),
                    options, NullLogger<SignInManager<ApplicationUser>>.Instance, null);
                var repository = new UserRepository(db, null, null);
                var defaultGroupId = long.Parse(db.application_settings.Single(s => s.SettingName == "Default Group").SettingValue);

                // Add takes the password in its EncryptionUtility form, but the check below passes
                // the plain text. So what is stored is a hash of the decrypted password.
                var user = repository.Add(new User { UserName = "operator", EmailAddress = "operator@127.0.0.1", RoleId = db.roles.Single(r => r.RoleName == "User").RoleId, Enabled = true, GroupIdList = new List<long> { defaultGroupId } },
                    EncryptionUtility.Encrypt("S3cret!"), "hint", store);

                // The new user's password is stored so that sign-in can verify it, yet without an
                // enabled licence only the admin gets in.
                Assert.True(userManager.CheckPasswordAsync(userManager.FindByNameAsync("operator").Result, "S3cret!").Result);
                // Authenticate also takes the encrypted form. The operator is refused here even
                // though the password is right.
                Assert.False(UserRepository.Authenticate("operator", EncryptionUtility.Encrypt("S3cret!"), signInManager));
                // The seeded admin password is replaced by a hash of a known password, so the test
                // can sign in as admin.
                db.users.Single(u => u.UserName == "admin").UserPassword = hasher.HashPassword(null, "Adm1n!");
                db.SaveChanges();
                Assert.True(UserRepository.Authenticate("admin", EncryptionUtility.Encrypt("Adm1n!"), signInManager));
                // A wrong password is refused for admin, so admin's success depends on the
                // password and not just on the name.
                Assert.False(UserRepository.Authenticate("admin", EncryptionUtility.Encrypt("wrong"), signInManager));

                user.Description = "night shift";
                // An empty GroupIdList sent through Update removes every group link, as the Get
                // below shows.
                user.GroupIdList = new List<long>();
                repository.Update(user);
                var updated = repository.Get("operator");
                Assert.Equal("night shift", updated.Description);
                Assert.Empty(updated.GroupIdList);

                // Deleting the admin fails with a validation fault.
                Assert.Throws<FaultException<ValidationFault>>(() => repository.Delete(repository.Get("admin").UserId));
                repository.Delete(user.UserId);
                // After Delete, Get returns null rather than throwing for the missing name.
                Assert.Null(repository.Get("operator"));
            }
        }
    }
}
