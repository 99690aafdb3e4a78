/*
 * Starts a restore job for one agent through a new service client and returns at once. A
 * completion error goes to WcfExceptions.HandleWcfException.
 */
using System;

using ManagementServer.ManagementService;
using ManagementServer.Client.Common;
using ManagementServer.Helpers;
namespace ManagementServer.ViewModel.Virtualization
{
    public class RestoreJobViewModel
    {
        public static void StartRestoreJob(RestoreJob restoreJob, Guid agentId)
        {
            var client = new ManagementServiceClientFactory().Create();

            // Assigned null first so the lambda can refer to itself and unsubscribe on its first
            // call.
            EventHandler<StartRestoreJobCompletedEventArgs> startRestoreJobCompleted = null;

            startRestoreJobCompleted = (s, e) =>
            {
                client.StartRestoreJobCompleted -= startRestoreJobCompleted;
                if (e.Error != null)
                {
                    WcfExceptions.HandleWcfException(e.Error);
                    return;
                }
            };

            // Subscribes before starting the call so the completion is not missed.
            client.StartRestoreJobCompleted += startRestoreJobCompleted;
            client.StartRestoreJobAsync(agentId, restoreJob);
        }
    }
}
