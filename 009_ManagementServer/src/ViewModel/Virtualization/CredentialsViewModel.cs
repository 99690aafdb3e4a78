/*
 * Holds a user name and password pair, both of which can be set after construction.
 */
namespace ManagementServer.ViewModel.Virtualization
{
    public class CredentialsViewModel
    {
        public CredentialsViewModel(string username,string password)
        {
            // A null or empty argument is skipped, so that property stays null.
            if(!string.IsNullOrEmpty( username))
                UserName = username;
            if (!string.IsNullOrEmpty(password))
                Password = password;
        }
        public string UserName { get; set; }
        public string Password { get; set; }
    }
}
