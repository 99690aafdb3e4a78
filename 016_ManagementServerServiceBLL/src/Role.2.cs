/*
 * Lists every role as a Role holding its id and name. The rows are read inside an
 * ActionTypeValueManager.Actions call for GET_ROLES and converted one by one as the caller
 * enumerates.
 */
using System.Collections.Generic;
using System.Data.EntityClient;
using System.Linq;
using System.Web;
using ManagementServer.DataEntities;
using Microsoft.Practices.EnterpriseLibrary.Validation;
using Microsoft.Practices.EnterpriseLibrary.Validation.Validators;
using System.ServiceModel;
using System.Xml.Serialization;
using ManagementServer.Service.BLL.Exceptions;
using ManagementServer.Common.SystemOptionsConfig;

namespace ManagementServer.Service.BLL
{
    [HasSelfValidation]
    public partial class Role
    {
        /// <summary>
        /// This is an iterator, so the Actions call runs only once enumeration starts.
        /// </summary>
        public static IEnumerable<Role> GetRoles(string operatorName, string secretKey)
        {
            IEnumerable<roles> roleEntities = ActionTypeValueManager.Actions<Security, IEnumerable<roles>>(operatorName, secretKey, Security.GET_ROLES, null, ()=>{
            using (ManagementDBEntities db = new ManagementDBEntities())
            {
                db.ContextOptions.UseCSharpNullComparisonBehavior = true;
                var r = from p in db.roles
                        select p;


                // ToArray reads the rows before the using block disposes the context.
                return r.ToArray();
            }});
                foreach (var role in roleEntities)
                {
                    yield return ConvertToRole(role);
                }
            
        }

        /// <summary>
        /// Returns null for a null entity.
        /// </summary>
        private static Role ConvertToRole(roles roleEntity)
        {
            if (roleEntity != null)
            {
                Role role;
                role = new Role
                {
                    RoleId = roleEntity.RoleId,
                    Name = roleEntity.Name
                };
                return role;
            }
            else { return null; }
        }
    }
}
