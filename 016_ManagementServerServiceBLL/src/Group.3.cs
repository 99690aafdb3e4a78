using System.Collections.Generic;
using ManagementServer.EFProviders;
using ManagementServer.DataEntities;
using System.Linq.Expressions;
using Microsoft.Practices.EnterpriseLibrary.Validation;
using Microsoft.Practices.EnterpriseLibrary.Validation.Validators;
using ManagementServer.BLL;
using AutoMapper;
using ManagementServer.Service.BLL;
using ManagementServer.Common;
using System.Resources;

namespace ManagementServer.Service.BLL
{
    /// <summary>
    /// Business Logic for Group operations
    /// Currently a Group only contains agents as its member
    /// </summary>
    [HasSelfValidation]
    public partial class Group
    {
        /// <summary>
        /// Retrieves list of Groups including all agents belonging to them
        /// </summary>
        /// <returns></returns>
        public static IEnumerable<Group> GetGroupList()
        {
            // The repository is created on first enumeration, since this method is an iterator.
            BaseRepository<groups> groupRepository = new BaseRepository<groups>();

            var tblGroups = groupRepository.GetAll();

            foreach (groups tblGroup in tblGroups)
            {
                // Conversion happens one group at a time as the caller reads, so a caller that
                // stops early converts no more groups.
                yield return ConvertToGroup(tblGroup);
            }
        }
    }
}
