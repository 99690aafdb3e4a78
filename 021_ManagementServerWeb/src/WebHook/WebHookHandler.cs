/*
 * Handles incoming license webhooks for one receiver: for each LicenseUpdated notification it
 * looks up the cloud storage account tied to each license key and updates that account from the
 * license data. Licenses with no account are skipped, and a failure on one license is logged
 * without stopping the rest. All work runs synchronously and a completed task is returned.
 */
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Service.BLL.Services;
using ManagementServer.Services.BLL.Services;
using Microsoft.AspNet.WebHooks;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ManagementServer.Web.WebHook
{
    public class WebHookHandler : Microsoft.AspNet.WebHooks.WebHookHandler
	{
		private const string LicenseUpdated = "LicenseUpdated";
		private readonly CloudStorageAccountRepository cloudStorageAccountRepository;
		private readonly CloudStorageAccountService cloudStorageAccountService;

		public WebHookHandler(string name, CloudStorageAccountRepository cloudStorageAccountRepository, CloudStorageAccountService cloudStorageAccountService)
		{
			// With Receiver set, the WebHooks framework invokes this handler only for that
			// receiver's requests.
			this.Receiver = name;
			this.cloudStorageAccountRepository = cloudStorageAccountRepository;
			this.cloudStorageAccountService = cloudStorageAccountService;
		}

		public override Task ExecuteAsync(string receiver, WebHookHandlerContext context)
		{
			if (!context.Actions.Contains(WebHookHandler.LicenseUpdated))
			{
				return Task.FromResult(true);
			}

			var customNotifications = context.GetDataOrDefault<CustomNotifications>();
			// Serializing and then deserializing turns the untyped notification data into
			// NotificationModel objects, matched by JSON property names.
			var notificationsAsString = JsonConvert.SerializeObject(customNotifications.Notifications);
			var notifications = JsonConvert.DeserializeObject<IEnumerable<NotificationModel>>(notificationsAsString);
			// Action comparison is case-sensitive, and other actions in the same payload are
			// ignored.
			foreach (var notification in notifications.Where(x => x.Action == WebHookHandler.LicenseUpdated))
			{
				var licenses = notification.Licenses;
				if (licenses == null)
				{
					continue;
				}

				foreach (var license in licenses)
				{
					var backupClientLicenseKey = license.LicenseKey;
					var cloudStorageAccount = this.cloudStorageAccountRepository.GetCloudStorageAccountByBackupClientLicenseKey(backupClientLicenseKey);
					if (cloudStorageAccount == null)
					{
						continue;
					}

					try
					{
						this.cloudStorageAccountService.UpdateCloudStorageAccount(cloudStorageAccount, license);
					}
					catch (UserNotFoundException ex)
					{
						// A missing user is written only as a Warning-category entry, while other
						// failures are logged as errors.
						Logger.Write(ex, "Warning");
					}
					catch (Exception e)
					{
						EntLib5Logging.Log.Error(e);
					}
				}
			}

			return Task.FromResult(true);
		}
	}
}
