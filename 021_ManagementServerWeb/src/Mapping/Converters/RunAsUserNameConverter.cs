/*
 * Takes the user part out of a RunAs user name, the reverse of the join in RunAsConverter.
 */
using System.Linq;
using AutoMapper;
using ManagementServer.Web.Common.Models.Jobs.Settings;

namespace ManagementServer.Web.Mapping.Converters
{
    public class RunAsUserNameConverter : IValueConverter<RunAs, string>
    {
        public string Convert(RunAs sourceMember, ResolutionContext context)
        {
            if (sourceMember == null || sourceMember is RunAsLoggedInUser)
            {
                return null;
            }

            var runAsUser = sourceMember as RunAsUser;
            // A name with no backslash is returned whole. For example, "admin" stays "admin".
            if (runAsUser.UserName == null || !runAsUser.UserName.Contains("\\"))
            {
                return runAsUser.UserName;
            }
            // "CORP\admin" gives "admin". With several backslashes only the second segment is
            // kept, so "a\b\c" gives "b".
            return runAsUser.UserName.Split('\\').Skip(1).FirstOrDefault();
        }
    }
}
