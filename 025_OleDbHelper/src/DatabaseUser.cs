/*
 * Describes a SQL Server login and its database user, which the query builder turns into creation
 * statements.
 */
namespace OleDbHelper
{
    public class DatabaseUser
    {
        public string Name { get; set; }
        public string Password { get; set; }
        public string DefaultDatabase { get; set; }
        public string DefaultSchema { get; set; }
        public string[] Roles { get; set; }
        public string[] Permissions { get; set; }
        public bool WindowsAuthentication { get; set; }

        public DatabaseUser()
        {
            DefaultSchema = "dbo";
            DefaultDatabase = "master";
            // Empty arrays, not null, let the builder's role and permission loops simply add
            // nothing.
            Roles = new string[0];
            Permissions = new string[0];
        }
    }
}
