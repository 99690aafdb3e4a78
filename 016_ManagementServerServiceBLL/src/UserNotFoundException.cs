/*
 * Defines the exception thrown when a user lookup finds no user.
 */
using System;

namespace ManagementServer.Service.BLL
{
    public class UserNotFoundException : Exception
    {
        public UserNotFoundException() : base("A user could not be found.")
        {
        }
    }
}
