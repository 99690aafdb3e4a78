/*
 * Validates User objects and lists users. Validate carries [SelfValidation] on a
 * [HasSelfValidation] class, so the Enterprise Library validation block calls it and it reports a
 * null or empty Password. GetUsers returns every user except the one named "admin". It goes
 * through ActionTypeValueManager.Actions for GET_USER_S and maps rows with CovertToUser.
 */
using System.Collections.Generic;
using System.Data.EntityClient;
using System.Linq;
using System.Web;
using ManagementServer.DataEntities;
using Microsoft.Practices.EnterpriseLibrary.Validation;
using Microsoft.Practices.EnterpriseLibrary.Validation.Validators;
using CryptoService.Lib;
using System.ServiceModel;
using System.Xml.Serialization;
using ManagementServer.Common.SystemOptionsConfig;
using ManagementServer.SecurityProxy;

namespace ManagementServer.Service.BLL
{
    [HasSelfValidation]
    public partial class User
    {
        [SelfValidation]
        public void Validate(ValidationResults results)
        {
            // Only emptiness is checked, so any non-empty password passes.
            if (string.IsNullOrEmpty(Password))
            {
                results.AddResult(new ValidationResult("Password cannot be null or empty!!!", this, "Password",
                                                       "Passwrod cannot be null or empty", new DataAnnotationValidator()));
            }
        }
        public static IEnumerable<User> GetUsers(string operatorName, string secretKey)
        {
            IEnumerable<User> users=ActionTypeValueManager.Actions<Security, IEnumerable<User>>(operatorName, secretKey, Security.GET_USER_S,null, ()=>{
            using (ManagementDBEntities db = new ManagementDBEntities())
            {
                db.ContextOptions.UseCSharpNullComparisonBehavior = true;
                var result = from p in db.users
                         where p.Name != "admin"
                         select p;
                // ToArray loads the rows inside the using block. The Select after it is lazy, so
                // CovertToUser runs as the caller enumerates, after the context is disposed, and
                // reads only scalar columns already loaded.
                return result.ToArray().Select(p => User.CovertToUser(p));
            }});
                foreach (var user in users)
                {
                    yield return user;
                }
            
        }

        public static User CovertToUser(users entity)
        {
            if (entity == null)
            {
                return null;
            }
            else
            {
                // ConfirmedPassword receives the stored PasswordHash, and Roles receives RoleId.
                return new User
                {
                    UserId = entity.UserId,
                    Name = entity.Name,
                    Email = entity.Email,
                    ConfirmedPassword = entity.PasswordHash,
                    Permissions = entity.Permissions,
                    Roles = entity.RoleId
                };
            }
        }
    }
}
