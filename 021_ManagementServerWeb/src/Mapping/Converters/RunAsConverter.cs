/*
 * Maps a policy's run-as fields into a RunAs model. The result is the logged-in user, or a named
 * user whose name joins domain and user with a backslash.
 */
using System;
using AutoMapper;
using ManagementServer.Service.BLL;
using ManagementServer.Web.Common.Models.Jobs.Settings;

namespace ManagementServer.Web.Mapping.Converters
{
    public class  RunAsConverter : IValueConverter<BackupPolicySetting2, RunAs>
    {
        public RunAs Convert(BackupPolicySetting2 sourceMember, ResolutionContext context)
        {
            // Logged-in is chosen when the flag is set or when domain and user are both null,
            // empty or whitespace.
            if (sourceMember.RunAsLoggedIn || (string.IsNullOrWhiteSpace(sourceMember.RunAsDomain) && string.IsNullOrWhiteSpace(sourceMember.RunAsUser)))
            {
                return new RunAsLoggedInUser();
            }

            string username = null;

            // Example: domain "CORP" and user "admin" give "CORP\admin". An empty domain with user
            // "admin" gives "admin".
            if (!string.IsNullOrEmpty(sourceMember.RunAsDomain) || !string.IsNullOrEmpty(sourceMember.RunAsUser))
            {
                if (string.IsNullOrEmpty(sourceMember.RunAsDomain))
                {
                    username = sourceMember.RunAsUser;
                }
                else
                {
                    username = sourceMember.RunAsDomain + "\\" + sourceMember.RunAsUser;
                }
            }

            // Password is always left null.
            return new RunAsUser
            {
                UserName = username,
                Password = null
            };
        }
    }
}
