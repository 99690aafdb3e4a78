/*
 * Names of the email server types, kept as constant strings.
 */
namespace ManagementServer.Database.Model
{
    public static class EmailServerType
    {
        public const string ObnoLor = "ObnoLor";
        public const string Custom = "Custom";
    }
}
