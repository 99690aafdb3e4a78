/*
 * Takes the domain back out of a RunAs user name, the part before the backslash.
 */
using System.Linq;
using AutoMapper;
using ManagementServer.Service.BLL;
using ManagementServer.Web.Common.Models.Jobs.Settings;

namespace ManagementServer.Web.Mapping.Converters
{
    public class  RunAsDomainConverter : IValueConverter<RunAs, string>
    {
        public string Convert(RunAs sourceMember, ResolutionContext context)
        {
            if (sourceMember == null || sourceMember is RunAsLoggedInUser)
            {
                return null;
            }

            var runAsUser = sourceMember as RunAsUser;

            // Null, logged-in, or a name without a backslash gives no domain. For example, "admin"
            // gives null.
            if (runAsUser.UserName == null || !runAsUser.UserName.Contains("\\"))
            {
                return null;
            }

            // "CORP\admin" gives "CORP". Only the text before the first backslash is kept.
            return runAsUser.UserName.Split('\\').FirstOrDefault();
        }
    }
}
