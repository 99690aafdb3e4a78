/*
 * After a cloud_storage_account row is mapped to the web model, this action works out whether the
 * current user owns the account and, if so, whether they must still enter its password. Ownership
 * is an exact comparison of user names. The password check hashes the password from the user
 * provider and compares it with the stored hash.
 */
using AutoMapper;
using ManagementServer.Database.Model;
using ManagementServer.Web.Common.Models.CloudStorageAccounts;
using ManagementServer.Web.Common.Providers;

namespace ManagementServer.Web.Common.Mapping.Actions
{
    public class SetCloudStorageAccountComputedValuesAfterMapAction : IMappingAction<cloud_storage_account, ObnoLorCloudStorageAccount>
    {
        private readonly IUserProvider userProvider;

        public SetCloudStorageAccountComputedValuesAfterMapAction(IUserProvider userProvider)
        {
            this.userProvider = userProvider;
        }
        
        public void Process(cloud_storage_account source, ObnoLorCloudStorageAccount destination, ResolutionContext context)
        {
            string otherApplicationUserName = userProvider.GetName();

            destination.UserOwnsDevice = source.User.UserName == otherApplicationUserName;

            // For a user who does not own the account, RequireEnterPassword is not touched and
            // keeps whatever value the map gave it.
            if (destination.UserOwnsDevice)
            {
                string password = userProvider.GetPassword();

                // If the provider has no password to offer, the owner is sent to the password
                // prompt without any hashing.
                if (password == null)
                {
                    destination.RequireEnterPassword = true;
                    
                    return;
                }

                string hashedPassword = CloudStorageAccountPasswordHasher.PasswordHasher.HashPassword(password);
                // If the hashes match, RequireEnterPassword becomes false; any mismatch sets it to
                // true.
                bool userOwnsDevice = source.Password == hashedPassword;

                destination.RequireEnterPassword = !userOwnsDevice;
            }
        }
    }
}
