/*
 * Declares access to a user name and a saved password; UnityConfig maps it to one shared
 * UserProvider.
 */
namespace ManagementServer.Web.Providers
{
    public interface IUserProvider
    {
        string GetName();

        void SavePassword(string password);
        string GetPassword();
    }
}
