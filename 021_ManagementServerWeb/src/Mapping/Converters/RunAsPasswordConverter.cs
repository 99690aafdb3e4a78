/*
 * Reads the password from a RunAs model, giving null for a null model or the logged-in user.
 */
using AutoMapper;
using ManagementServer.Service.BLL;
using ManagementServer.Web.Common.Models.Jobs.Settings;

namespace ManagementServer.Web.Mapping.Converters
{
    public class  RunAsPasswordConverter : IValueConverter<RunAs, string>
    {
        public string Convert(RunAs sourceMember, ResolutionContext context)
        {
            if (sourceMember == null || sourceMember is RunAsLoggedInUser)
            {
                return null;
            }

            var runAsUser = sourceMember as RunAsUser;
            // Any RunAs that reaches here is treated as a RunAsUser.
            return runAsUser.Password;
        }
    }
}
