/*
 * Serves OData reads of cloud storage accounts, and of the computers under one account, to callers
 * holding the view or edit role. Get takes every account for callers in the EditStorageServers
 * role and otherwise only the caller's own. It maps each account to the API model and marks
 * whether the caller owns it. For owned accounts it also marks whether a password must be entered,
 * based on the service's check of the caller's stored password. GetComputers decides whose name to
 * query under and passes the OData query options on to the service.
 */
using AutoMapper;
using ManagementServer.Database.Model;
using ManagementServer.Services.BLL.Services;
using ManagementServer.Web.Common.Providers;
using ManagementServer.Web.Security;
using ManagementServer.Web.Services;
using Microsoft.AspNet.OData;
using Microsoft.AspNet.OData.Query;
using Microsoft.AspNet.OData.Routing;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using System.Linq;

namespace ManagementServer.Web.Controllers.OData
{
    [ODataAuthorize]
    [ODataRoutePrefix("CloudStorageAccounts")]
    public class CloudStorageAccountsController : BaseODataController
    {
        private readonly CloudStorageAccountService cloudStorageAccountService;

        public CloudStorageAccountsController(IMapper mapper, IUserProvider userProvider, UserService userService, ManagementServerDatabase database, CloudStorageAccountService cloudStorageAccountService)
            : base(mapper, userProvider, userService, database)
        {
            this.cloudStorageAccountService = cloudStorageAccountService;
        }

        [HttpGet]
        [EnableQuery]
        [AuthorizeAnyRole("ViewCloudStorageAccounts", "EditCloudStorageAccounts")]
        [ODataRoute]
        public IQueryable<Service.BLL.Models.CloudStorageAccount> Get()
        {
            string userName = UserProvider.GetName();
            IQueryable<cloud_storage_account> cloudStorageAccounts;

            // This checks EditStorageServers, not either role named in the attribute, so a caller
            // with only the view or edit role sees only accounts the service returns for their
            // name.
            if (User.IsInRole("EditStorageServers"))
            {
                cloudStorageAccounts = cloudStorageAccountService.GetAllCloudStorageAccounts();
            }
            else
            {
                cloudStorageAccounts = cloudStorageAccountService.GetCloudStorageAccounts(userName);
            }
            List<Service.BLL.Models.CloudStorageAccount> result = new List<Service.BLL.Models.CloudStorageAccount>();

            // Enumerating runs the query and builds an in-memory list, so EnableQuery applies its
            // filters to that list rather than to the database.
            foreach (cloud_storage_account cloudStorageAccount in cloudStorageAccounts)
            {
                Service.BLL.Models.CloudStorageAccount toInsert = Mapper.Map<cloud_storage_account, Service.BLL.Models.CloudStorageAccount>(cloudStorageAccount);

                toInsert.UserOwnsDevice = cloudStorageAccount.User.UserName == userName;

                if (toInsert.UserOwnsDevice)
                {
                    string password = UserProvider.GetPassword();

                    // A missing password always forces entry; otherwise entry is required only
                    // when the service rejects the password for this account.
                    if (password == null)
                    {
                        toInsert.RequireEnterPassword = true;
                    }
                    else
                    {
                        bool validPassword = cloudStorageAccountService.ValidateUser(userName, toInsert.CloudStorageAccountId, password);

                        toInsert.RequireEnterPassword = !validPassword;
                    }
                }
                result.Add(toInsert);
            }
            return result.AsQueryable();
        }

        [HttpGet]
        [AuthorizeAnyRole("ViewCloudStorageAccounts", "EditCloudStorageAccounts")]
        [ODataRoute("({cloudStorageAccountId})/Computers")]
        public IQueryable<Service.BLL.Models.CloudStorageAccountComputer> GetComputers([FromRoute] long cloudStorageAccountId, ODataQueryOptions<Service.BLL.Models.CloudStorageAccountComputer> options)
        {
            string userName = UserProvider.GetName();

            if (User.IsInRole("EditStorageServers"))
            {
                // For editors, the query runs under the account owner's name rather than the
                // caller's, so they see the owner's computers.
                userName = cloudStorageAccountService.GetUserNameForCloudStorageAccount(cloudStorageAccountId);
            }
            return cloudStorageAccountService.GetCloudStorageAccountComputers(userName, cloudStorageAccountId, options);
        }
    }
}
