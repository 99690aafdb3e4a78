/*
 * Event data that carries the User object to LoggedIn and LoggedOut handlers.
 */
using System;

namespace ManagementServer.Client.Common.Helpers
{
    public class AuthenticationEventArgs : EventArgs
    {
        public User User { get; set; }
    }
}
