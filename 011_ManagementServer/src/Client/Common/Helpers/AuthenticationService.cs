using System;
using ManagementServer.ManagementService;

namespace ManagementServer.Client.Common.Helpers
{
    /// <summary>
    /// Provides authentication and authorization services.
    /// </summary>
    public class AuthenticationService
    {
        /// <summary>
        /// Gets or sets the ManagementServiceClientFactory.
        /// </summary>
        /// <value>
        /// The ManagementServiceClientFactory.
        /// </value>
        public static IManagementServiceClientFactory ManagementServiceClientFactory { get; set; }

        public static User User { get; set; }

        /// <summary>
        /// Ensures User is never null and a default factory exists before first use. Set
        /// ManagementServiceClientFactory afterwards to use another one.
        /// </summary>
        static AuthenticationService()
        {
            if (AuthenticationService.User == null)
            {
                AuthenticationService.User = new User();
            }

            AuthenticationService.ManagementServiceClientFactory = new ManagementServiceClientFactory();
        }

        /// <summary>
        /// Raised when LoginAsync completes.
        /// </summary>
        public static event EventHandler<AuthenticateUserCompletedEventArgs> LoginCompleted;

        /// <summary>
        /// Raised when a user successfully logs in.
        /// </summary>
        public static event EventHandler<AuthenticationEventArgs> LoggedIn;

        /// <summary>
        /// Raised when a user logs out.
        /// </summary>
        public static event EventHandler<AuthenticationEventArgs> LoggedOut; 

        /// <summary>
        /// Logs into the Management.
        /// </summary>
        /// <param name="username">The username.</param>
        /// <param name="password">The password.</param>
        public static void LoginAsync(string username, string password)
        {
            
            // Replaces the user before the call. A failed login therefore leaves a new,
            // unauthenticated User holding these credentials, and earlier settings are dropped.
            AuthenticationService.User = new User() { Name = username, Password = password };

            IManagementServiceClient client =  AuthenticationService.ManagementServiceClientFactory.Create();
            EventHandler<AuthenticateUserCompletedEventArgs> handler = null;
            handler = (s, e) =>
            {
                // Detaches first because the client is shared and reused for later logins.
                client.AuthenticateUserCompleted -= handler;

                // Applied whatever the outcome, so later calls on the shared client carry these
                // credentials.
                AuthenticationService.ManagementServiceClientFactory.UpdateCredentials(username, password);

                // Success needs both no error and a non-null result. The result holds the user's
                // permission names.
                if (e.Error == null && e.Result != null)
                {
                    AuthenticationService.User.IsAuthenticated = true;
                    AuthenticationService.User.Permissions = new System.Collections.Generic.List<string>(e.Result);
                    if (AuthenticationService.LoggedIn != null)
                    {
                        var args = new AuthenticationEventArgs();
                        args.User = AuthenticationService.User;
                        AuthenticationService.LoggedIn(null, args);
                    }
                }

                // Fires on both success and failure with the raw event args. The sender is null.
                if (AuthenticationService.LoginCompleted != null)
                    AuthenticationService.LoginCompleted(null, e);
            };

            client.AuthenticateUserCompleted += handler;

            client.AuthenticateUserAsync(AuthenticationService.User.Name, AuthenticationService.User.Password);
        }

        /// <summary>
        /// Log the current user out.
        /// </summary>
        public static void Logout()
        {
            // Clear the client's credentials
            AuthenticationService.ManagementServiceClientFactory.UpdateCredentials(null, null);

            // Keeps the same User object, with its name and settings, and only clears the flag.
            // LoggedOut receives that instance.
            AuthenticationService.User.IsAuthenticated = false;

            // Raise the LoggedOut event handler
            if (AuthenticationService.LoggedOut != null)
            {
                var args = new AuthenticationEventArgs();
                args.User = AuthenticationService.User;
                AuthenticationService.LoggedOut(null, args);
            }
        }
    }
}
