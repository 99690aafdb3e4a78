/*
 * Turns an AccountStatus into its uppercase text, for example Pending becomes "PENDING".
 */
using ManagementServer.Common;
using System;

namespace ManagementServer.Service.BLL.Helpers
{
    public class AccountStatusHelper
    {
        public static string GetAccountStatus(AccountStatus accountStatus)
        {
            if (accountStatus == AccountStatus.Active) return "ACTIVE";
            if (accountStatus == AccountStatus.Deleted) return "DELETED";
            if (accountStatus == AccountStatus.Pending) return "PENDING";
            // Any other value throws and carries its enum name.
            throw new NotImplementedException(accountStatus.ToString());
        }
    }
}
