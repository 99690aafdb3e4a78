/*
 * Builds ManagementServiceClientProxy instances connected as the current user. The constructor
 * resolves the user's name and API key once. Every Create call builds a fresh proxy from the
 * stored factory, callback, logger and options, then initializes its connection with those
 * credentials, so one factory instance serves only the user it was constructed for.
 */
using System.Linq;
using ManagementServer.Service.Client.ManagementService;
using ManagementServer.Web.Common.Providers;
using ManagementServer.Web.Configuration;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace ManagementServer.Web.ManagementServiceClient
{
	public class ManagementServiceClientProxyFactory
	{
		private readonly ManagementServiceClientFactory managementServiceClientFactory;
		private readonly IManagementServiceCallback callback;
		private readonly ILogger<ManagementServiceClientProxy> logger;
		private readonly IOptions<ManagementServiceClientOptions> options;
		private readonly string username;
		private readonly string apiKey;

		public ManagementServiceClientProxyFactory(
			ManagementServiceClientFactory managementServiceClientFactory,
			IManagementServiceCallback callback,
			ILogger<ManagementServiceClientProxy> logger,
			IOptions<ManagementServiceClientOptions> options,
			IUserProvider userProvider,
		    Database.Model.ManagementServerDatabase context)
		{
			this.managementServiceClientFactory = managementServiceClientFactory;
			this.callback = callback;
			this.logger = logger;
			this.options = options;
			this.username = userProvider.GetName();
			// Single throws when no user or more than one user has this name, so constructing the
			// factory fails for an unknown user.
			this.apiKey = context.users.Single(x => x.UserName == username).ApiKey.ToString();
		}

		public ManagementServiceClientProxy Create()
		{
			var managementServiceClientProxy = new ManagementServiceClientProxy(
				managementServiceClientFactory,
				callback,
				logger,
				options);

			// The proxy is returned only after this call, so callers never receive one whose
			// connection was not initialized.
			managementServiceClientProxy.InitializeConnection(username, apiKey);
			return managementServiceClientProxy;
		}
	}
}
