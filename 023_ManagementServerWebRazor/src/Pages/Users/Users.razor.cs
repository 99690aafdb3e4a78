/*
 * Shows a paged, sortable grid of users read from the management server's OData API, and offers
 * navigation to a user-creation page. Initialization reads the edit permission from the
 * authentication state, then waits on a semaphore that starts at zero until the grid's first read
 * releases it. The initial-load flag is therefore set only after that read has returned data or
 * failed. Each grid read turns the grid's request into OData filter, order, take and skip values,
 * and asks a new API client for the selected user fields with the role name expanded. Disposal
 * raises a flag that later reads check before releasing the semaphore.
 */
namespace ManagementServer.Web.Razor.Pages.Users
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Threading;
	using System.Threading.Tasks;
	using ManagementServer.Web.ApiClient;
	using ManagementServer.Web.Common.Models;
	using ManagementServer.Web.Razor.Abstractions;
	using ManagementServer.Web.Razor.Components;
	using ManagementServer.Web.Razor.Extensions;
	using ManagementServer.Web.Razor.Helpers;
	using ManagementServer.Web.Razor.Models.Users;
	using Microsoft.AspNetCore.Authorization;
	using Microsoft.AspNetCore.Components;
	using Microsoft.AspNetCore.Components.Authorization;
	using Microsoft.AspNetCore.Components.Forms;
	using Microsoft.AspNetCore.Components.Web;
	using Microsoft.AspNetCore.WebUtilities;
	using Telerik.Blazor.Components;
	using Telerik.DataSource;
	using Telerik.FontIcons;

	[Authorize(Policy = "CanViewUsers")]
	public sealed partial class Users : BaseNotificationMessage, IDisposable
	{
		/// <summary>
		/// A count of zero makes the WaitAsync in OnInitializedAsync block until ReadItems releases
		/// once; later reads release again with no one waiting.
		/// </summary>
		private readonly SemaphoreSlim semaphoreSlim = new SemaphoreSlim(0);

		/// <summary>
		/// OData $expand clause that returns only the role's name alongside each user.
		/// </summary>
		private readonly string expand = "Role($select=RoleName)";

		/// <summary>
		/// Joined with commas into the $select list, so the API returns just these properties per
		/// user.
		/// </summary>
		private readonly string[] select = new[]
		{
			nameof(User.UserId),
			nameof(User.UserName),
			nameof(User.EmailAddress),
			nameof(User.Description),
			nameof(User.Enabled),
			nameof(User.StorageServerGroup),
			nameof(User.NumberOfAgents),
			nameof(User.NumberOfCloudStorageAccounts),
			nameof(User.AmazonS3CompatibleCloudStorageAccountsUsedSpaceInGigabytes),
			nameof(User.ObnoLorCloudStorageAccountsUsedSpaceInGigabytes),
			nameof(User.UsedSpaceInGigabytes),
			nameof(User.NumberOfAgentsRunningOnMicrosoftWindowsWorkstationOperatingSystem),
			nameof(User.NumberOfAgentsRunningOnMicrosoftWindowsServerOperatingSystem),
		};

		private TelerikGrid<User> grid;

		private bool canEditUsers;
		
		/// <summary>
		/// Becomes true only after the first grid read has released the semaphore.
		/// </summary>
		private bool isInitialDataLoadComplete;

		private int pageSize = 10;

		private bool exportAllPages = true;

		private bool disposed;

		[Parameter]
		public string ErrorContactUrl { get; set; }

		[Inject]
		private IApiClientFactory ApiClientFactory { get; set; }

		[CascadingParameter]
		private IBaseAddressProvider BaseAddressProvider { get; set; }

		[CascadingParameter]
		private IErrorHandler ErrorHandler { get; set; }

		[CascadingParameter]
		private Task<AuthenticationState> AuthenticationState { get; set; }

		[CascadingParameter]
		private ICookieProvider CookieProvider { get; set; }

		public void Dispose()
		{
			// Repeated calls return here, so the semaphore is disposed at most once.
			if (disposed)
			{
				return;
			}

			this.disposed = true;

			// A read that finishes after disposal checks this flag and skips the release.
			this.semaphoreSlim.Dispose();
		}

		protected override async Task OnInitializedAsync()
		{
			try
			{
				AuthenticatedUser authenticatedUser = new AuthenticatedUser((await AuthenticationState).User);

				this.canEditUsers = authenticatedUser.CanEditUsers;

				this.DisplayMessage("NotifyUserCreatedSuccessfully", "User added successfully.");
				this.DisplayMessage("NotifyUserDeletedSuccessfully", "User deleted successfully.");

				await base.InvokeAsync(base.StateHasChanged);
			}
			catch (Exception exception)
			{
				// After an error, control still reaches the finally block, so the wait for the
				// grid read happens on this path too.
				await this.ErrorHandler.ProcessErrorAsync("Failed to get the users.", exception);
			}
			finally
			{
				await this.semaphoreSlim.WaitAsync(); //// Make sure grid update request has finished.

				this.isInitialDataLoadComplete = true;

				base.StateHasChanged();
			}
		}

		private void OnGridStateInitHandler(GridStateEventArgs<User> args)
		{
			// Initial grid state sorts by user name, ascending, when the grid first appears.
			GridState<User> gridState = new GridState<User>
			{
				SortDescriptors = new List<SortDescriptor>
				{
					new SortDescriptor
					{
						Member = nameof(User.UserName),
						SortDirection = ListSortDirection.Ascending,
					},
				},
			};

			args.GridState = gridState;
		}

		private void PageSizeChangedHandler(int newPageSize)
		{
			this.pageSize = newPageSize;
		}

		private async Task ReadItems(GridReadEventArgs args)
		{
			try
			{
				DataSourceRequest request = args.Request;

				string filter = request.ToODataFilterString<User>();
				string orderBy = request.ToODataOrderByString<User>();

				// A page size of zero or less sends no take, leaving the row count to the API.
				int? take = request.PageSize > 0 ? (int?)request.PageSize : null;

				// A nonzero Skip is used directly, with negatives clamped to 0. Otherwise the
				// offset comes from the page: page 3 with size 10 gives (3 - 1) * 10 = 20. With no
				// page, skip is null.
				int? skip = request.Skip != 0 ? Math.Max(request.Skip, 0) : request.Page > 0 ? (int?)((request.Page - 1) * request.PageSize) : null;

				// A client is created for each read and disposed when the using block ends.
				using (IApiClient apiClient = this.ApiClientFactory.CreateClient(this.BaseAddressProvider, this.CookieProvider))
				{
					ODataValueWithCount<System.Collections.Generic.IList<User>> users = await apiClient.GetUsersAsync(null, string.Join(',', this.select), this.expand, filter, orderBy, take, skip, true);

					args.Data = users.Value;
					args.Total = users.Count;
				}
			}
			catch (Exception exception)
			{
				// On failure, Data and Total are left unset, yet the finally block still releases
				// the semaphore so initialization does not keep waiting.
				await this.ErrorHandler.ProcessErrorAsync("Failed to get the users.", exception);
			}
			finally
			{
				if (!this.disposed)
				{
					this.semaphoreSlim.Release(); //// Tell the OnInitializedAsync something has changed.
				}

				this.StateHasChanged();
			}
		}

		private void AddUser()
		{
			// Resolves the create page against the provided base address before navigating.
			this.NavigationManager.NavigateToWithQueryString(this.BaseAddressProvider.ToAbsoluteUri("Users/Create"), null, false);
		}
	}
}
