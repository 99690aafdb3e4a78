/*
 * Checks and stages creating, updating and deleting role rows on an injected database context,
 * mapping between the Role model and the database role entity with AutoMapper. Every rule
 * violation is reported by throwing a FaultException that carries a ValidationFault with localized
 * detail. This class never calls SaveChanges, so persisting Add, Update and Delete is left to
 * whoever owns the context. The role stored as Administrator, in any letter case, can be neither
 * updated nor deleted.
 */
using AutoMapper;
using ManagementServer.Database.Model;
using ManagementServer.Database.Model.Localization;
using Microsoft.Practices.EnterpriseLibrary.Validation;
using Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;

namespace ManagementServer.Service.BLL.Repository
{
    public class RoleRepository
    {
        private readonly ManagementServerDatabase context;
        private readonly IMapper mapper;

        public RoleRepository(ManagementServerDatabase context, IMapper mapper)
        {
            this.context = context;
            this.mapper = mapper;
        }

        public bool RoleNameExists(string roleName)
        {
            return context.roles.Any(x => x.RoleName == roleName);
        }

        public Role Get(long roleId)
        {
            // SingleOrDefault yields null when no row has the id and throws if more than one does;
            // the result goes to the mapper without a null check.
            return mapper.Map<Role>(context.roles.SingleOrDefault(r => r.RoleId == roleId));
        }

        public List<Role> Get()
        {
            return mapper.Map<List<Role>>(context.Set<Database.Model.role>().ToList());
        }

        public Role Get(string roleName)
        {
            return mapper.Map<Role>(context.roles.SingleOrDefault(r => r.RoleName == roleName));
        }

        public void Add(Role roleToAdd)
        {
            var fault = new ValidationFault();

            // A name already held by any role blocks the add; this detail is keyed under "Roles",
            // while the other methods use "Role".
            if (context.roles.Any(r => r.RoleName == roleToAdd.RoleName))
            {
                fault.Details.Add(new ValidationDetail(LocalizedText.RoleNameExists, "Roles", "RoleNameExists"));
            }

            if (fault.IsValid)
            {
                // Both timestamps are set on the incoming model before mapping, so the caller's
                // object changes too and a new role starts with CreationDate equal to
                // LastModified.
                roleToAdd.CreationDate = DateTime.UtcNow;
                roleToAdd.LastModified = roleToAdd.CreationDate;

                var role = mapper.Map<Database.Model.role>(roleToAdd);
                context.roles.Add(role);
            }
            else
            {
                throw new FaultException<ValidationFault>(fault);
            }
        }

        public void Update(Role roleToUpdate)
        {
            var fault = new ValidationFault();

            var dbEntity = context.roles.SingleOrDefault(r => r.RoleId == roleToUpdate.RoleId);
            if (dbEntity == null)
            {
                fault.Details.Add(new ValidationDetail(LocalizedText.RoleDoesNotExist, "Role", "RoleDoesNotExist"));
                throw new FaultException<ValidationFault>(fault);
            }

            // The lookup runs first so an unknown id reports RoleDoesNotExist. The Administrator
            // guard reads the stored name, so a request that renames the role cannot get past it.
            if (dbEntity.RoleName.Equals("Administrator",StringComparison.OrdinalIgnoreCase))
            {
                fault.Details.Add(new ValidationDetail(LocalizedText.UpdateAdministratorRoleError, "Role", "UpdateAdministratorRoleError"));
                throw new FaultException<ValidationFault>(fault);
            }

            if (!roleToUpdate.Equals(dbEntity))
            {
                // Excluding the role's own id lets a role keep its current name; e.g. renaming
                // role 3 to a name already held by role 7 adds RoleNameExists and throws.
                if (context.roles.Any(r => r.RoleId != roleToUpdate.RoleId && r.RoleName == roleToUpdate.RoleName))
                {
                    fault.Details.Add(new ValidationDetail(LocalizedText.RoleNameExists, "Role", "RoleNameExists"));
                }

                if (fault.IsValid)
                {
                    roleToUpdate.LastModified = DateTime.UtcNow;

                    // Mapping onto the loaded entity copies the new values, including the fresh
                    // LastModified, onto it in place.
                    mapper.Map(roleToUpdate, dbEntity);
                }
                else
                {
                    throw new FaultException<ValidationFault>(fault);
                }
            }
        }

        public void Delete(long roleId)
        {
            var fault = new ValidationFault();

            // Users are checked before the role is loaded. Deleting Administrator while users hold
            // it reports the users error, and an unknown id with no users returns without error.
            if (context.users.Any(u => u.RoleId == roleId))
            {
                fault.Details.Add(new ValidationDetail(LocalizedText.DeleteRoleWithUsersError, "Role", "DeleteRoleWithUsersError"));
                throw new FaultException<ValidationFault>(fault);
            }

            var dbEntity = context.roles.SingleOrDefault(r => r.RoleId == roleId);
            if (dbEntity != null)
            {
                if (dbEntity.RoleName.Equals("Administrator", StringComparison.OrdinalIgnoreCase))
                {
                    fault.Details.Add(new ValidationDetail(LocalizedText.DeleteAdministratorRoleError, "Role", "DeleteAdministratorRoleError"));
                    throw new FaultException<ValidationFault>(fault);
                }
                else
                {
                    context.roles.Remove(dbEntity);
                }
            }
        }
    }
}
