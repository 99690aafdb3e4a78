/*
 * Reads and updates cloud storage accounts, which live in two tables: the general
 * `cloud_storage_accounts` table and the Amazon S3 compatible account table. Both are reached
 * through one shared database context, so each remove or enable/disable call saves at once.
 * Validation helpers check that license keys and username/directory/server combinations are not
 * already taken, and work out whether a backup client license key must be entered. When neither an
 * account nor a server is given, those helpers fall back to `GetDefaultStorageServer`, which asks
 * the storage server repository and checks that the default server's type matches the requested
 * account type.
 */
using System.Collections.Generic;

namespace ManagementServer.Service.BLL.Repository
{
  using System;
  using System.Data.Entity;
  using System.Linq;

  using ManagementServer.Database.Model;
  using ManagementServer.Service.BLL.Exceptions;
  using ManagementServer.Service.BLL.Models.StorageServers;

  public class CloudStorageAccountRepository
  {
    private readonly ManagementServerDatabase context;
    private readonly IDateTimeProvider dateTimeProvider;
    private readonly IStorageServerRepository storageServerRepository;

    public CloudStorageAccountRepository(ManagementServerDatabase context, IDateTimeProvider dateTimeProvider, IStorageServerRepository storageServerRepository)
    {
      this.context = context;
      this.dateTimeProvider = dateTimeProvider;
      this.storageServerRepository = storageServerRepository;
    }

    public IQueryable<cloud_storage_account> GetCloudStorageAccounts()
    {
      return context.cloud_storage_accounts.Include(x => x.User);
    }

    public cloud_storage_account GetCloudStorageAccount(string userName, long id)
    {
      // Filters through the related User's UserName, so the id only matches if that user owns the
      // account. SingleOrDefault returns null when nothing matches.
      return context.cloud_storage_accounts.Include(x => x.User).SingleOrDefault(x => x.User.UserName == userName && x.CloudStorageAccountId == id);
    }

    public cloud_storage_account GetCloudStorageAccount(long id)
    {
      // Eager-loads both StorageServer and User, so callers can read the server without further
      // lazy loads.
      return context.cloud_storage_accounts.Include(x => x.StorageServer).Include(x => x.User).SingleOrDefault(x => x.CloudStorageAccountId == id);
    }

    public IQueryable<cloud_storage_account> GetCloudStorageAccounts(string userName)
    {
      return context.cloud_storage_accounts.Include(x => x.User).Where(x => x.User.UserName == userName);
    }

    public cloud_storage_account GetCloudStorageAccount(string userName)
    {
      // Unlike the overloads above, this matches the account's own Username column, not the owning
      // User's name.
      return context.cloud_storage_accounts.SingleOrDefault(x => x.Username == userName);
    }

    /// <summary>
    /// A key is taken if any general account uses it, or any S3 compatible account other than the
    /// given one does. For example, an S3 account with id 7 re-saving its own key K passes, while
    /// id 8 holding K fails. When no id is given, every S3 row counts.
    /// </summary>
    public bool IsBackupClientLicenseKeyUnique(long? amazonS3CompatibleCloudStorageAccountId, string backupClientLicenseKey)
    {
      return 
        !this.context.cloud_storage_accounts.Any(x => x.BackupClientLicenseKey == backupClientLicenseKey) &&
        !this.context.AmazonS3CompatibleCloudStorageAccounts.Any(x =>
          x.BackupClientLicenseKey == backupClientLicenseKey &&
          x.AmazonS3CompatibleCloudStorageAccountId != amazonS3CompatibleCloudStorageAccountId);
    }

    /// <summary>
    /// Decides where the flag comes from. For a new account (no account id), it uses the chosen S3
    /// server, or the default server if no server is chosen. For an existing account, only the S3
    /// compatible type is handled: the flag comes from the chosen server, or from the account's
    /// current server if none is chosen. Any other type throws NotImplementedException. A missing
    /// account or server raises the matching not-found exception.
    /// </summary>
    public bool IsBackupClientLicenseKeyRequired(string storageServerType, long? cloudStorageAccountId, long? storageServerId)
    {
      bool requiresBackupClientLicenseKey = false;
      if (!cloudStorageAccountId.HasValue)
      {
        if (storageServerId.HasValue)
        {
          var amazonS3CompatibleStorageServer = this.context.amazon_s3_compatible_storage_servers.FirstOrDefault(x => x.AmazonS3CompatibleStorageServerId == storageServerId);
          if (amazonS3CompatibleStorageServer == null)
          {
            throw new AmazonS3CompatibleStorageServerNotFoundException(storageServerId.Value);
          }

          requiresBackupClientLicenseKey = amazonS3CompatibleStorageServer.UserIsRequiredToEnterBackupClientLicenseKey;
        }
        else
        {
          // Validation is on by default here, so a missing or incompatible default server throws
          // rather than returning null.
          var defaultStorageServer = this.GetDefaultStorageServer(storageServerType);
          if (defaultStorageServer != null)
          {
            requiresBackupClientLicenseKey = defaultStorageServer.UserIsRequiredToEnterBackupClientLicenseKey;
          }
        }
      }
      else
      {
        if (storageServerType == "Amazon S3 Compatible Storage Server")
        {
          if (!storageServerId.HasValue)
          {
            var cloudStorageAccount = this.context.AmazonS3CompatibleCloudStorageAccounts.SingleOrDefault(x => x.AmazonS3CompatibleCloudStorageAccountId == cloudStorageAccountId);
            if (cloudStorageAccount == null)
            {
              throw new AmazonS3CompatibleCloudStorageAccountNotFoundException(cloudStorageAccountId.Value);
            }

            // Follows the account's navigation to its S3 server to read the flag.
            requiresBackupClientLicenseKey = cloudStorageAccount.AmazonS3CompatibleStorageServer.UserIsRequiredToEnterBackupClientLicenseKey;
          }
          else
          {
            var amazonS3CompatibleStorageServer = this.context.amazon_s3_compatible_storage_servers.SingleOrDefault(x => x.AmazonS3CompatibleStorageServerId == storageServerId);
            if (amazonS3CompatibleStorageServer == null)
            {
              throw new AmazonS3CompatibleStorageServerNotFoundException(storageServerId.Value);
            }

            requiresBackupClientLicenseKey = amazonS3CompatibleStorageServer.UserIsRequiredToEnterBackupClientLicenseKey;
          }
        }
        else
        {
          throw new NotImplementedException("'ObnoLor Storage Server' is not implemented");
        }
      }

      return requiresBackupClientLicenseKey;
    }

    /// <summary>
    /// With `validateStorageServer` false, the server is returned unchecked and may be null. With
    /// it true, a missing server throws, and so does a type mismatch. The type check covers only
    /// the two known type strings; any other string skips it.
    /// </summary>
    public IStorageServer GetDefaultStorageServer(string storageServerType, bool validateStorageServer = true)
    {
      var defaultStorageServer = this.storageServerRepository.GetDefaultStorageServer();
      if (validateStorageServer)
      {
        if (defaultStorageServer == null)
        {
          throw new InvalidOperationException("The default storage server could not be found. Please contact the Administrator.");
        }

        if ((storageServerType == "Amazon S3 Compatible Storage Server" && defaultStorageServer.Type != typeof(AmazonS3CompatibleStorageServer)) ||
            (storageServerType == "ObnoLor Storage Server" && defaultStorageServer.Type != typeof(storage_server)))
        {
          throw new InvalidOperationException("The cloud storage account type is incompatible with the storage server type. Please contact the Administrator.");
        }
      }

      return defaultStorageServer;
    }

    public cloud_storage_account GetCloudStorageAccountByBackupClientLicenseKey(string backupClientLicenseKey)
    {
      // SingleOrDefault throws if several general accounts share the key and returns null if none
      // has it.
      return this.context.cloud_storage_accounts.SingleOrDefault(x => x.BackupClientLicenseKey == backupClientLicenseKey);
    }

    /// <summary>
    /// Removes the entity and saves straight away, so the delete is not batched with other pending
    /// changes.
    /// </summary>
    public void RemoveCloudStorageAccount(cloud_storage_account cloudStorageAccount)
    {
      this.context.cloud_storage_accounts.Remove(cloudStorageAccount);
      this.context.SaveChanges();
    }

    public void RemoveCloudStorageAccount(AmazonS3CompatibleCloudStorageAccount amazonS3CompatibleCloudStorageAccount)
    {
      this.context.AmazonS3CompatibleCloudStorageAccounts.Remove(amazonS3CompatibleCloudStorageAccount);
      this.context.SaveChanges();
    }

    public bool IsUsernameUnique(string username)
    {
      // Lowercases both sides so the check ignores case; only the general account table is
      // searched.
      return !this.context.cloud_storage_accounts.Any(u => u.Username.ToLower() == username.ToLower());
    }

    /// <summary>
    /// Resolves the server to compare against. With neither id, it uses the default server,
    /// validated as S3 compatible. With only the account id, it uses that account's current server
    /// and throws if the account is missing. A given server id is used as is.
    /// </summary>
    public bool IsUsernameStorageServerAndBackupDirectoryCombinationUnique(string username, string backupDirectory, long? amazonS3StorageServerId, long? cloudStorageAccountId)
    {
      var storageServerId = amazonS3StorageServerId;
      if (!cloudStorageAccountId.HasValue && !storageServerId.HasValue)
      {
        var defaultStorageServer = this.GetDefaultStorageServer("Amazon S3 Compatible Storage Server");
        storageServerId = defaultStorageServer.StorageServerId;
      }
      else if (cloudStorageAccountId.HasValue && !storageServerId.HasValue)
      {
        var account = this.context.AmazonS3CompatibleCloudStorageAccounts.SingleOrDefault(x => x.AmazonS3CompatibleCloudStorageAccountId == cloudStorageAccountId);
        if (account == null)
        {
          throw new AmazonS3CompatibleCloudStorageAccountNotFoundException(cloudStorageAccountId.Value);
        }

        storageServerId = account.AmazonS3CompatibleStorageServerId;
      }

      // Excludes the account being checked by its id, so saving an existing account does not clash
      // with its own row. Username and backup directory are compared ignoring case.
      return !this.context.AmazonS3CompatibleCloudStorageAccounts.Any(u => u.UserName.ToLower() == username.ToLower() && u.BackupDirectory.ToLower() == backupDirectory.ToLower() && u.AmazonS3CompatibleStorageServerId == storageServerId && u.AmazonS3CompatibleCloudStorageAccountId != cloudStorageAccountId);
    }

    #region Disable/Enable

    internal void EnableAccount(cloud_storage_account cloudStorageAccount)
    {
      // A null Disabled value marks the account as enabled.
      cloudStorageAccount.Disabled = null;
      this.context.SaveChanges();
    }

    internal void DisableAccount(cloud_storage_account cloudStorageAccount)
    {
      // Stores the UTC time of disabling, which also marks the account as disabled.
      cloudStorageAccount.Disabled = this.dateTimeProvider.UtcNow;
      this.context.SaveChanges();
    }

    #endregion
  }
}
