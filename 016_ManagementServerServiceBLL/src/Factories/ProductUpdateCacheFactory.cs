/*
 * Builds a ProductUpdateCache describing the running build from three values: the executing
 * assembly's file version, its last-write time in UTC, and the database schema version taken from
 * the first row of context.versions. Create queries the database each time it is called.
 */
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL.Factories;
using ManagementServer.Service.BLL.Models;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;

namespace ManagementServer.Service.BLL.Factories
{
    public class ProductUpdateCacheFactory : IProductUpdateCacheFactory
    {
        readonly ManagementServerDatabase context;

        public ProductUpdateCacheFactory(ManagementServerDatabase context)
        {
            this.context = context;
        }

        public ProductUpdateCache Create()
        {
            string exePath = Assembly.GetExecutingAssembly().Location;
            var exeInfo = FileVersionInfo.GetVersionInfo(exePath);
            // File.GetLastWriteTime returns local time, so the value is converted before it is
            // stored as CurrentModifiedDate.
            DateTime exeModifiedDate = File.GetLastWriteTime(exePath).ToUniversalTime();

            // Fallback schema version, used when the versions table has no rows.
            var dbSchemaCurrentSchemaVersion = new Version("1.0.0.0");
            var dbSchemaCurrentSchemaVersionDatabaseValue = context.versions.FirstOrDefault();
            if (dbSchemaCurrentSchemaVersionDatabaseValue != null)
            {
                // new Version throws if VersionNumber is not a dotted numeric string such as
                // 2.3.0.1.
                dbSchemaCurrentSchemaVersion = new Version(dbSchemaCurrentSchemaVersionDatabaseValue.VersionNumber);
            }
            // new Version(exeInfo.FileVersion) throws if the assembly carries no file version,
            // because FileVersion is then null.
            return new ProductUpdateCache
            {
                CurrentVersionNumber = new Version(exeInfo.FileVersion),
                CurrentModifiedDate = exeModifiedDate,
                CurrentDatabaseSchemaVersionNumber = dbSchemaCurrentSchemaVersion
            };
        }
    }
}
