/*
 * Not-found errors for users, answering 404 with a message that names the user by id or by name,
 * one constructor for each.
 */
using Microsoft.AspNetCore.Http;

namespace ManagementServer.Web.Exceptions
{
    /// <summary>
    /// No user has the given id or name (404).
    /// </summary>
    public class UserNotFoundException : StatusCodeException
    {
        public UserNotFoundException(long userId)
            : base(StatusCodes.Status404NotFound, $"The user with id '{userId}' was not found.")
        {
        }

        public UserNotFoundException(string userName)
            : base(StatusCodes.Status404NotFound, $"The user '{userName}' was not found.")
        {
        }
    }
}
