/*
 * Runs async work items one at a time and keeps at most one item waiting behind the running one.
 * For example, while A runs, B is queued and C is dropped because B is still waiting. Exceptions
 * go to the supplied handler and do not stop the loop.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ManagementServer.Web.Razor.Processors;

internal class SingleTaskSequentialQueueProcessor
{
    private readonly Action<Exception> exceptionHandler;
    private readonly Queue<Func<Task>> queue = new Queue<Func<Task>>();
    private bool processingQueue;

    public SingleTaskSequentialQueueProcessor(Action<Exception> exceptionHandler)
    {
        this.exceptionHandler = exceptionHandler;
    }

    /// <summary>
    /// Returns once the task has been queued, not after it has run.
    /// </summary>
    public async Task EnqueueTaskAsync(Func<Task> task)
    {
        lock (queue)
        {
            if (queue.Count > 0) // Don't queue if task already waiting
            {
                return;
            }
            queue.Enqueue(task);

            if (!processingQueue)
            {
                processingQueue = true;
                // Started without being awaited. Monitor locks are reentrant, so it runs on this
                // thread, still inside the lock, until the first task yields.
                _ = ProcessQueue();
            }
        }

        await Task.CompletedTask;
    }

    internal async Task ProcessQueue()
    {
        while (true)
        {
            Func<Task> task;
            lock (queue)
            {
                if (queue.Count == 0)
                {
                    // The flag is cleared under the same lock as Enqueue, so the next enqueue
                    // starts a new loop.
                    processingQueue = false;
                    break;
                }

                task = queue.Dequeue();
            }

            try
            {
                await task();
            }
            catch (Exception ex)
            {
                exceptionHandler?.Invoke(ex);
            }
        }
    }
}
