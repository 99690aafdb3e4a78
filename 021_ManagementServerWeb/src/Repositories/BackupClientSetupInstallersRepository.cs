/*
 * Stores backup client setup installers as binary database rows and serves them, optionally
 * customized per download. GetFile first looks for a cached customized binary whose host, port,
 * group hierarchy and signing certificate thumbprint match. On a miss it loads the stored bytes
 * into a temp file and injects the server address, port and default group through the
 * customization service. It then signs the file with the group's certificate if one exists and
 * reads the result back. Results built for the default management server URL are saved into a
 * per-group cache for later downloads.
 */
using System;
using System.Data.Entity;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ManagementServer.Web.ApiEndpoints.BackupClientSetupInstallers.Download;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Service.BLL.Services;
using Encryption;
using FileSystemHelper;
using ManagementServer.Web.Exceptions;
using Microsoft.AspNetCore.Http;

namespace ManagementServer.Web.Repositories
{
    public class BackupClientSetupInstallersRepository
    {
        private readonly ManagementServerDatabase database;
        private readonly BackupClientSetupInstallerCustomizationService customizationService;
        private readonly ApplicationSettingsRepository applicationSettingsRepository;

        public BackupClientSetupInstallersRepository(ManagementServerDatabase database, BackupClientSetupInstallerCustomizationService customizationService, ApplicationSettingsRepository applicationSettingsRepository)
        {
            this.database = database;
            this.customizationService = customizationService;
            this.applicationSettingsRepository = applicationSettingsRepository;
        }

        /// <summary>
        /// The whole upload is buffered in memory, then saved as a new row named after the uploaded
        /// file name. This method does no name check of its own.
        /// </summary>
        public async Task<BackupClientSetupInstaller> AddFileAsync(IFormFile file)
        {
            using var stream = new MemoryStream();
            await file.CopyToAsync(stream);
            byte[] fileData = stream.ToArray();
            var backupClientSetupInstaller =
                new BackupClientSetupInstaller
                {
                    Name = file.FileName,
                    ExecutableBinaryContent = fileData
                };

            database.BackupClientSetupInstallers.Add(backupClientSetupInstaller);
            await database.SaveChangesAsync();
            return backupClientSetupInstaller;
        }

        /// <summary>
        /// Returns the set itself, so callers compose queries that still run in the database.
        /// </summary>
        internal IQueryable<BackupClientSetupInstaller> GetFiles()
        {
            return database.BackupClientSetupInstallers;
        }

        internal bool FileExists(Guid id)
        {
            var files = GetFiles();
            return files.Any(x => x.BackupClientSetupInstallerGuid == id);
        }
        
        internal bool FileExists(string fileName)
        {
            var files = GetFiles();
            return files.Any(x => x.Name == fileName);
        }

        /// <summary>
        /// Single throws InvalidOperationException when no row has this id.
        /// </summary>
        internal async Task DeleteFileAsync(Guid id)
        {
            var file =
                database.BackupClientSetupInstallers
                    .Single(x => x.BackupClientSetupInstallerGuid == id);

            database.BackupClientSetupInstallers.Remove(file);
            await database.SaveChangesAsync();
        }

        /// <summary>
        /// Throws BackupClientSetupInstallerNotFoundException when no installer has this id. A null
        /// configuration means no URL or group is injected.
        /// </summary>
        internal BackupClientSetupInstaller GetFile(Guid backupClientSetupInstallerGuid, BackupClientSetupInstallerConfiguration configuration)
        {
            var result =
                database.BackupClientSetupInstallers
                    .Where(x => x.BackupClientSetupInstallerGuid == backupClientSetupInstallerGuid)
                    .AsNoTracking();

            // Only the name is fetched at first, so a cache hit never loads the stored binary
            // content.
            string? name = result.Select(x => x.Name).SingleOrDefault() ?? throw new BackupClientSetupInstallerNotFoundException(backupClientSetupInstallerGuid);

            var file = new BackupClientSetupInstaller
            {
                BackupClientSetupInstallerGuid = backupClientSetupInstallerGuid,
                Name = name
            };

          
            var defaultManagementServerUrl = applicationSettingsRepository.GetManagementServerUrl();

            // With UseDefaultManagementServerUrl true the application setting is used; otherwise
            // the configuration's own URL is used. A null configuration gives null.
            var managementServerUrl =
                configuration?.UseDefaultManagementServerUrl == true ? defaultManagementServerUrl : configuration?.ManagementServerUrl;

            var managementServerDefaultGroupId = configuration?.ManagementServerDefaultGroupId;
            // Yields a path such as "Root\Branch\Team" for the default group, or null when no
            // group is configured.
            var managementServerDefaultGroupHierarchy = GetGroupHierarchy(configuration?.ManagementServerDefaultGroupId);

            // Customize executable.
            var managementServerHost = managementServerUrl?.Host;
            var managementServerPort = managementServerUrl?.Port;

            // The certificate is looked up by the default group id. SingleOrDefault throws if more
            // than one row matches.
            var softwarePublisherCertificate =
                database.GroupSoftwarePublisherCertificates
                    .SingleOrDefault(x => x.GroupId == managementServerDefaultGroupId);

            var softwarePublisherCertificateThumbprint = softwarePublisherCertificate?.Thumbprint;

            // The cache is consulted only when both URL and group are known. The thumbprint is
            // part of the key, so after a certificate change the old entry no longer matches.
            if (managementServerUrl != null && managementServerDefaultGroupId != null)
            {
                var groupBackupClientSetupInstallersCache =
                    database.GroupBackupClientSetupInstallersCaches
                        .SingleOrDefault(x =>
                            x.GroupId == managementServerDefaultGroupId &&
                            x.BackupClientSetupInstallerGuid == backupClientSetupInstallerGuid &&
                            x.ManagementServerHost == managementServerHost &&
                            x.ManagementServerPort == managementServerPort &&
                            x.ManagementServerDefaultGroupHierarchy == managementServerDefaultGroupHierarchy &&
                            x.SoftwarePublisherCertificateThumbprint == softwarePublisherCertificateThumbprint);

                if (groupBackupClientSetupInstallersCache != null)
                {
                    file.ExecutableBinaryContent = groupBackupClientSetupInstallersCache.ExecutableBinaryContent;
                    return file;
                }
            }

            // Now the full row, including its binary content, is loaded and replaces the name-only
            // object.
            file = result.Single();

            // With neither a configuration nor a certificate, the stored bytes are returned
            // unchanged.
            if (configuration == null && softwarePublisherCertificate == null)
            {
                return file;
            }

            // Without both a URL and a group there is nothing to inject, so the stored bytes are
            // returned. This path also skips signing.
            if (managementServerUrl == null && managementServerDefaultGroupId == null)
            {
                return file;
            }

            // Customization and signing both edit the same temp file in place, so the signature
            // covers the customized bytes. The file is removed when the block ends.
            using (var tempFile = new TempFile())
            {
                System.IO.File.WriteAllBytes(tempFile.FilePath, file.ExecutableBinaryContent);

                if (managementServerUrl != null || managementServerDefaultGroupId != null)
                {
                    // A missing host or group yields a null value. A null port becomes an empty
                    // string, because Nullable<int>.ToString() returns "" when there is no value.
                    var parameters = new System.Collections.Generic.Dictionary<string, string>
                    {
                        { "MANAGEMENT_SERVER_PUBLIC_SERVER_ADDRESS", managementServerHost },
                        { "MANAGEMENT_SERVER_PORT", managementServerPort.ToString() },
                        { "MANAGEMENT_SERVER_AGENT_SERVICE_DEFAULT_SUBSCRIPTION_GROUP", managementServerDefaultGroupHierarchy }
                    };
                    customizationService.Customize(tempFile.FilePath, parameters, tempFile.FilePath);
                }

                if (softwarePublisherCertificate != null)
                {
                    using var tempFileCertificate = new TempFile();
                    System.IO.File.WriteAllBytes(tempFileCertificate.FilePath, softwarePublisherCertificate.File);
                    // The certificate password is stored encrypted and decrypted only for this
                    // signing call.
                    string passwordCertificate = EncryptionUtility.Decrypt(softwarePublisherCertificate.Password);
                    CertSign.CertSign.Sign(tempFile.FilePath, tempFileCertificate.FilePath, passwordCertificate);
                }

                // The result is read back before the temp file is disposed.
                file.ExecutableBinaryContent = System.IO.File.ReadAllBytes(tempFile.FilePath);
            }
            
            // Only downloads that target the default URL and have a group are cached. Uri's ==
            // operator compares by value, not by reference.
            if (managementServerUrl != null && managementServerDefaultGroupId != null && managementServerUrl == defaultManagementServerUrl)
            {
                // One cache row per group and installer: this lookup ignores host, port and
                // thumbprint, so an existing row is overwritten with the new key values and bytes.
                var groupBackupClientSetupInstallersCache =
                    database.GroupBackupClientSetupInstallersCaches
                        .SingleOrDefault(x => x.GroupId == managementServerDefaultGroupId && x.BackupClientSetupInstallerGuid == backupClientSetupInstallerGuid);

                if (groupBackupClientSetupInstallersCache == null)
                {
                    var newGroupBackupClientSetupInstallersCache = new GroupBackupClientSetupInstallersCaches
                    {
                        BackupClientSetupInstallerGuid = backupClientSetupInstallerGuid,
                        GroupId = managementServerDefaultGroupId.Value
                    };

                    // DbSet.Add returns the added entity, so the fields below fill the new row.
                    groupBackupClientSetupInstallersCache =
                        database.GroupBackupClientSetupInstallersCaches.Add(newGroupBackupClientSetupInstallersCache);
                }

                groupBackupClientSetupInstallersCache.ManagementServerHost = defaultManagementServerUrl.Host;
                groupBackupClientSetupInstallersCache.ManagementServerPort = defaultManagementServerUrl.Port;
                groupBackupClientSetupInstallersCache.ManagementServerDefaultGroupHierarchy =
                    managementServerDefaultGroupHierarchy;
                groupBackupClientSetupInstallersCache.ExecutableBinaryContent = file.ExecutableBinaryContent;
                groupBackupClientSetupInstallersCache.SoftwarePublisherCertificateThumbprint =
                    softwarePublisherCertificateThumbprint;

                database.SaveChanges();
            }

            return file;
        }

        /// <summary>
        /// Recurses to the parent before appending this group's name, joining with backslashes. For
        /// example, "Team" under "Branch" under root "Root" gives "Root\Branch\Team", and a null id
        /// gives null.
        /// </summary>
        private string? GetGroupHierarchy(long? groupId)
        {
            if (groupId != null)
            {
                var group = database.Set<ManagementServer.Database.Model.group>().Where(p => p.GroupId == groupId).FirstOrDefault();

                if (group.ParentGroupId != null)
                {
                    return GetGroupHierarchy(group.ParentGroupId) + @"\" + group.GroupName;
                }
                else
                {
                    return group.GroupName;
                }
            }

            return null;
        }
    }
}
