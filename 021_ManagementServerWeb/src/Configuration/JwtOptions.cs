namespace ManagementServer.Web.Configuration
{
    /// <summary>
    /// Contains settings for generating and validating signed JWT tokens.
    /// </summary>
    public class JwtOptions
    {
        /// <summary>
        /// Gets or sets the secret key.
        /// </summary>
        /// <value>
        /// The secret key.
        /// </value>
        public string SecretKey { get; set; }

        /// <summary>
        /// Gets or sets the valid issuer.
        /// </summary>
        /// <value>
        /// The valid issuer.
        /// </value>
        public string ValidIssuer { get; set; }

        /// <summary>
        /// Gets or sets the valid audience.
        /// </summary>
        /// <value>
        /// The valid audience.
        /// </value>
        public string ValidAudience { get; set; }

        /// <summary>
        /// Gets or sets the signed JWT token expiration time in minutes.
        /// </summary>
        /// <value>
        /// The signed JWT token expiration time in minutes.
        /// </value>
        public double? TokenExpirationTimeInMinutes { get; set; }
    }
}
