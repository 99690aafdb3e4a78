/*
 * Reads and writes the default storage server for user registration, which is held as two
 * application_settings rows: one naming the server type and one holding its id as text.
 * GetDefaultStorageServer reads both rows, looks the id up in the table that matches the type, and
 * maps the row to a StorageServer. The set and unset methods rewrite both rows and commit with
 * SaveChanges. The parameterless GetStorageServer returns the only storage_servers row, or null if
 * there is none.
 */
using System;
using System.Linq;
using AutoMapper;
using ManagementServer.BackupServerClient.WebApplication.Models;
using ManagementServer.BackupServerClient;
using ManagementServer.BackupServerClient.BackupServer;
using ManagementServer.Service.BLL.Extensions;
using ManagementServer.Service.BLL.Exceptions;
using ManagementServer.Service.BLL.Models.StorageServers;
using Microsoft.AspNet.OData.Query;
using ManagementServer.Common;
using ManagementServer.Database.Model;

namespace ManagementServer.Service.BLL.Repository
{
    public class StorageServerRepository : IStorageServerRepository
    {
        /// <summary>
        /// Database context used by every query here and by the SaveChanges calls that persist
        /// setting changes.
        /// </summary>
        private readonly ManagementServerDatabase context;
        /// <summary>
        /// Turns database rows of either server table into StorageServer models.
        /// </summary>
        private readonly IMapper mappingEngine;

        public StorageServerRepository(ManagementServerDatabase context, IMapper mappingEngine)
        {
            this.context = context;
            this.mappingEngine = mappingEngine;
        }

        public storage_server GetStorageServer()
        {
            // SingleOrDefault throws if the table holds more than one row, so this overload
            // expects at most one storage_servers row.
            return context.storage_servers.SingleOrDefault();
        }

        public storage_server GetStorageServer(long storageServerId)
        {
            return context.storage_servers.SingleOrDefault(x => x.StorageServerId == storageServerId);
        }

        public IStorageServer GetDefaultStorageServer()
        {
            // Single throws if either setting row is missing or duplicated, so each setting must
            // exist exactly once.
            var typeSettings = context.application_settings.Single(x => x.SettingName == "UserRegistrationDefaultStorageServerType");
            var idSetting = context.application_settings.Single(x => x.SettingName == "UserRegistrationDefaultStorageServerId");
            var defaultStorageServerType = typeSettings.SettingValue;
            var defaultStorageServerId = idSetting.SettingValue;
            long defaultStorageServerIdNum;

            //if the IdSetting is not set or not a number, then the default server has not been set
            if (string.IsNullOrEmpty(defaultStorageServerId))
            {
                return null;
            }
            else if (!long.TryParse(defaultStorageServerId, out defaultStorageServerIdNum))
            {
                return null;
            }
            
            // The type text picks the table the parsed id is looked up in. For example, id "7"
            // with this type reads the amazon_s3_compatible_storage_servers row with id 7.
            if (defaultStorageServerType == "Amazon S3 Compatible Storage Server")
            {
                var storageServer = context.amazon_s3_compatible_storage_servers.SingleOrDefault(x => x.AmazonS3CompatibleStorageServerId == defaultStorageServerIdNum);
                if (storageServer == null)
                {
                    return null;
                }
                return mappingEngine.Map<AmazonS3CompatibleStorageServer, StorageServer>(storageServer);
            }
            else if (defaultStorageServerType == "ObnoLor Storage Server")
            {
                var storageServer = context.storage_servers.SingleOrDefault(x => x.StorageServerId == defaultStorageServerIdNum);
                if (storageServer == null)
                {
                    return null;
                }
                return mappingEngine.Map<storage_server, StorageServer>(storageServer);
            }
            else
            {
                // Only a type other than the two known strings reaches this throw, and only after
                // the id has parsed as a number.
                throw new NotSupportedException(defaultStorageServerType);
            }
        }

        public bool SetAsDefaultIfDefaultIsNotSet(long storageServerId, string storageServerType)
        {
            var defaultStorageServerIdSetting = context.application_settings.FirstOrDefault(e => e.SettingName == "UserRegistrationDefaultStorageServerId");
            // The default counts as unset when the id text is empty or parses to zero or less.
            // With "0", this server becomes the default and the method returns true; with "5", it
            // returns false and nothing changes.
            if (string.IsNullOrEmpty(defaultStorageServerIdSetting.SettingValue) || long.Parse(defaultStorageServerIdSetting.SettingValue) <= 0)
            {
                // Passes the id row already fetched above, so the private overload does not query
                // it again.
                SetAsDefault(defaultStorageServerIdSetting, storageServerType, storageServerId);
                return true;
            }

            return false;
        }

        public void SetAsDefault(string storageServerType, long storageServerId)
        {
            var defaultStorageServerIdSetting = context.application_settings.FirstOrDefault(e => e.SettingName == "UserRegistrationDefaultStorageServerId");
            SetAsDefault(defaultStorageServerIdSetting, storageServerType, storageServerId);
        }

        /// <summary>
        /// Clears the default only when both the type and the id settings match the given server.
        /// Removing a server that is not the default leaves the settings alone.
        /// </summary>
        public void UnSetAsDefaultIfSetAsDefaultStorageServer(string storageServerType, long storageServerId)
        {
            var defaultStorageServerTypeSetting = context.application_settings.FirstOrDefault(e => e.SettingName == "UserRegistrationDefaultStorageServerType");
            if (string.IsNullOrEmpty(defaultStorageServerTypeSetting.SettingValue) || defaultStorageServerTypeSetting.SettingValue != storageServerType)
            {
                return;
            }

            var defaultStorageServerIdSetting = context.application_settings.FirstOrDefault(e => e.SettingName == "UserRegistrationDefaultStorageServerId");
            if (string.IsNullOrEmpty(defaultStorageServerIdSetting.SettingValue) || long.Parse(defaultStorageServerIdSetting.SettingValue) != storageServerId)
            {
                return;
            }

            // After this reset, the id is empty, so GetDefaultStorageServer returns null until a
            // new default is set.
            defaultStorageServerTypeSetting.SettingValue = "ObnoLor Storage Server";
            defaultStorageServerIdSetting.SettingValue = string.Empty;

            context.SaveChanges();
        }

        /// <summary>
        /// Writes the type into the type row fetched here and the id, as decimal text, into the
        /// passed id row, then commits both with one SaveChanges.
        /// </summary>
        private void SetAsDefault(application_settings defaultStorageServerTypeIdSetting, string storageServerType, long storageServerId)
        {
            var defaultStorageServerTypeSetting = context.application_settings.FirstOrDefault(e => e.SettingName == "UserRegistrationDefaultStorageServerType");
            defaultStorageServerTypeSetting.SettingValue = storageServerType;
            defaultStorageServerTypeIdSetting.SettingValue = storageServerId.ToString();
            context.SaveChanges();
        }
    }
}
