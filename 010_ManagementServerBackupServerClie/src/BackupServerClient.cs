/*
 * Wraps an OData client context for the backup server so that each lookup, delete and save runs
 * inside one shared Polly retry policy. The constructors combine the base address with "odata" and
 * attach an API key header to every outgoing request. The policy is built once and reused by every
 * method. Queries are executed inside the retried delegate, so a failed request is repeated until
 * it succeeds or throws an error the policy does not handle.
 */
using System;
using System.Linq;
using Microsoft.OData.Client;
using ManagementServer.BackupServerClient.WebApplication.Models;
using UrlCombineLib;
using Polly;
using Polly.Retry;
using ManagementServer.BackupServerClient.BackupServer;
using System.Net;
using System.Runtime.ExceptionServices;
using EntLib5Logging;

namespace ManagementServer.BackupServerClient
{
    public class BackupServerClient : BackupServer.BackupServerODataContext, IBackupServerClient
    {
        /// <summary>
        /// Polly policy for retrying web request exceptions
        /// </summary>
        private readonly RetryPolicy retryPolicy;

        public BackupServerClient(string baseUri, string apiKey) : this(new Uri(baseUri), apiKey) { }

        /// <summary>
        /// Requests go to the base address plus "odata". The handler adds the key header to each
        /// request this context builds, retries included.
        /// </summary>
        public BackupServerClient(Uri baseUri, string apiKey) : this(baseUri.Combine("odata"))
        {
            BuildingRequest += (sender, e) => e.Headers.Add("x-api-key", apiKey);
        }

        /// <summary>
        /// This overload adds no API key header; only the Uri and apiKey overloads attach one.
        /// </summary>
        public BackupServerClient(Uri serviceRoot) : base(serviceRoot)
        {
            // Retries with no attempt limit and waits 2^attempt seconds (2, 4, 8 s and so on),
            // logging each failure as a warning. Query and request errors are retried only for
            // status codes that IsRetryableStatusCode accepts. Transport errors are retried only
            // when the inner web exception is a timeout.
            retryPolicy = Policy
                .Handle<DataServiceQueryException>(ex => IsRetryableStatusCode(ex.Response.StatusCode))
                .Or<DataServiceRequestException>(ex => ex.Response.Any(x => IsRetryableStatusCode(x.StatusCode)))
                .Or<DataServiceTransportException>(ex => (ex.InnerException as WebException)?.Status == WebExceptionStatus.Timeout)
                .WaitAndRetryForever(
                    retryAttempt => TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)),
                    (exception, timeSpan) => Log.Warn(exception.ToString()));
        }

        /// <summary>
        /// Status codes 500, 400, 401, 304, 404, 403 and 409 are not retried, because repeating the same
        /// request gets the same answer. Any other code is retried.
        /// </summary>
        private static bool IsRetryableStatusCode(int statusCode)
        {
            return statusCode != 500
                && statusCode != 400
                && statusCode != 304
                && statusCode != 404
                && statusCode != 403
                && statusCode != 401
                && statusCode != 409;
        }

        public Group GetGroup(string groupName)
        {
            return retryPolicy.Execute(() =>
            {
                var result = Groups.Where(x => x.Name == groupName);

                // SingleOrDefault runs the query, returning null when no group matches and
                // throwing when more than one does.
                return result.SingleOrDefault();
            });
        }

        public Group GetGroup(Int64 key)
        {
            return retryPolicy.Execute(() =>
            {
                try
                {
                    var result = Groups.Where(x => x.GroupId == key);

                    return result.SingleOrDefault();
                }
                catch (DataServiceQueryException ex)
                {
                    // A not-found response becomes null instead of an exception, so the retry
                    // policy never sees it; other query failures are rethrown to the policy.
                    if ((ex.InnerException as DataServiceClientException)?.StatusCode == (int)HttpStatusCode.NotFound)
                    {
                        return null;
                    }

                    throw;
                }
            });
        }

        public T GetGroup<T>(Int64 groupId, Func<Group, T> selector)
        {
            return retryPolicy.Execute(() =>
            {
                // The selector is a Func, not an expression, so Select binds to Enumerable: the
                // filtered group is fetched first and the projection runs in memory.
                var result = Groups.Where(x => x.GroupId == groupId).Select(selector);

                return result.SingleOrDefault();
            });
        }

        public Storage GetStorage(string path)
        {
            return retryPolicy.Execute(() =>
            {
                var result = Storages.Where(x => x.Path == path);

                return result.SingleOrDefault();
            });
        }

        public User GetUser(string username, bool includeGroup = false, bool includeStorage = false)
        {
            return retryPolicy.Execute(() =>
            {
                // Each Expand adds the related entity to the same request, so setting both flags
                // still takes one round trip.
                var query = Users;

                if (includeGroup)
                {
                    query = query.Expand(x => x.Group);
                }

                if (includeStorage)
                {
                    query = query.Expand(x => x.Storage);
                }

                var result = query.Where(x => x.UserName == username);

                return result.SingleOrDefault();
            });
        }

        public System.Linq.IQueryable<ApfComputerAccount> GetComputerAccounts(long userId)
        {
            return retryPolicy.Execute(() =>
            {
                // ToList runs the query inside the retried delegate; returning the deferred query
                // would send the request later, outside the policy.
                var result = ApfComputerAccounts.Where(x => x.UserId == userId).ToList().AsQueryable();

                return result;
            });
        }

        public ApfComputerAccount GetComputerAccountWithExpandedUser(Int64 computerAccountId)
        {
            return retryPolicy.Execute(() =>
            {
                var result = ApfComputerAccounts.Expand(x => x.User).Where(x => x.ComputerAccId == computerAccountId);

                return result.SingleOrDefault();
            });
        }

        public ApfComputerAccount GetComputerAccount(Int64 computerAccountId)
        {
            return retryPolicy.Execute(() =>
            {
                var result = ApfComputerAccounts.Where(x => x.ComputerAccId == computerAccountId);

                return result.SingleOrDefault();
            });
        }

        public void DeleteUserData(long userId)
        {
            retryPolicy.Execute(() =>
            {
                var dataService = Users.ByKey(userId);
                var response = dataService.DeleteData().Execute();

                if (response.Error != null)
                {
                    // Rethrowing keeps the original stack trace and lets the policy decide whether
                    // the error is retryable.
                    ExceptionDispatchInfo.Capture(response.Error).Throw();
                }
            });
        }

        /// <summary>
        /// The new modifier hides the base method, so a call through a base-typed reference skips
        /// the retry.
        /// </summary>
        public new void SaveChanges()
        {
            retryPolicy.Execute(() => { base.SaveChanges(); });
        }

        public new void SaveChanges(SaveChangesOptions options)
        {
            retryPolicy.Execute(() => { base.SaveChanges(options); });
        }
    }
}
