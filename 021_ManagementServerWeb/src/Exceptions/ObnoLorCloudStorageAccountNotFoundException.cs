using Microsoft.AspNetCore.Http;

namespace ManagementServer.Web.Exceptions
{
    /// <summary>
    /// No ObnoLor cloud storage account has the given id (404).
    /// </summary>
    public class ObnoLorCloudStorageAccountNotFoundException : StatusCodeException
    {
        public ObnoLorCloudStorageAccountNotFoundException(long cloudStorageAccountId)
            : base(StatusCodes.Status404NotFound, $"The cloud storage account with id '{cloudStorageAccountId}' was not found.")
        {
        }
    }
}
