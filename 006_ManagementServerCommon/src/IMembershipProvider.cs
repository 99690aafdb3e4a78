/*
 * Credential checks that CultureInfoInspector makes, either by API key or by password.
 */
using System;

namespace ManagementServer.Common
{
    public interface IMembershipProvider
    {
        bool ValidateUserByApiKey(string username, Guid apiKey);
        bool ValidateUser(string username, string password);
    }
}
