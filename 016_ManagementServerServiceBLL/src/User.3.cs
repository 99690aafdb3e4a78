using System.Collections.Generic;
using System.Web;
using Microsoft.Practices.EnterpriseLibrary.Validation;
using Microsoft.Practices.EnterpriseLibrary.Validation.Validators;
using System.Linq.Expressions;
using ManagementServer.BLL.Providers;
using ManagementServer.EFProviders;
using ManagementServer.BLL;
using ManagementServer.DataEntities;

namespace ManagementServer.Service.BLL
{
    /// <summary>
    /// Business logic for User operations, including instances of actions that can be performed
    ///  on the User persistent data
    /// </summary>
    [HasSelfValidation]
    public partial class User
    {
        /// <summary>
        /// Gets the list of users excluding the service user "ManagementWebService"
        /// </summary>
        /// <returns></returns>
        public static IEnumerable<User> GetUserList()
        {
            // Deferred like the other lists; the query runs on first enumeration.
            BaseRepository<users> userRepository = new BaseRepository<users>();

            // The service account is left out by exact user name, so any other spelling of that
            // name would still be listed.
            var tblUsers = userRepository.FindBy(u => u.UserName != "ManagementWebService"); //Service user not displayed

            foreach (users tblUser in tblUsers)
            {
                yield return ConvertToUser(tblUser);
            }
        }
    }
}
