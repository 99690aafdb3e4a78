namespace ManagementServer.Database.Model
{
	using System.Data.Entity;

    /// <summary>
    /// Database creation, which needs Initializer's OleDbHelper part (.NET Framework only).
    /// </summary>
    public partial class ManagementServerDatabase
    {
        /// <summary>
        /// Initialize the database to use the given database connection.
        /// </summary>
        public void InitializeDatabase()
        {
            // Runs the initializer once, forcing it even if it has already run for this context
            // type in this process.
            Database.SetInitializer(new Initializer());
            Database.Initialize(true);
            // Disable initializer so migrations are not executed for each new instantiation of context.
            // This also helps with ASP.NET and threading when unit tests are executed in parallel
            // without this it can break unit tests doing integration as integration seems to be using the raw context, also from unit tests
            Database.SetInitializer<ManagementServerDatabase>(null);
        }
    }
}
