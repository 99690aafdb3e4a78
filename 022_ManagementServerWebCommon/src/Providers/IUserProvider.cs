/*
 * Gives a user name and saves and returns a password.
 */
namespace ManagementServer.Web.Common.Providers
{
    public interface IUserProvider
    {
        string GetName();

        void SavePassword(string password);

        string GetPassword();
    }
}
