using System.Collections.Generic;
using Microsoft.Practices.EnterpriseLibrary.Validation;
using Microsoft.Practices.EnterpriseLibrary.Validation.Validators;
using ManagementServer.BLL;
using ManagementServer.EFProviders;
using ManagementServer.DataEntities;
using ManagementServer.Common;

namespace ManagementServer.Service.BLL
{
    /// <summary>
    /// Business logic for Roles
    /// </summary>
    [HasSelfValidation]
    public partial class Role
    {
        /// <summary>
        /// Returns a list of roles in the system
        /// </summary>
        /// <returns></returns>
        public static IEnumerable<Role> GetRoleList()
        {
            // Lazy: the roles table is queried only when the result is enumerated.
            BaseRepository<roles> roleRepository = new BaseRepository<roles>();

            var tblRoles = roleRepository.GetAll();

            foreach (roles tblRole in tblRoles)
            {
                // An empty roles table yields an empty sequence.
                yield return ConvertToRole(tblRole);
            }
        }       
    }
}
