using System;
using System.Threading;
using System.Threading.Tasks;

namespace ManagementServer.Web.Razor.Extensions
{
    public static class TaskExtensions
    {
        #region Generic Method
        /// <summary>
        /// Simulates the Promise User Experience by allowing the specification of a lambda to perform upon
        /// completion of the async operation, and then returns the results of that lambda.
        /// </summary>
        /// <typeparam name="TResult">The inferred type of the operation to be performed.</typeparam>
        /// <typeparam name="TNewResult">The inferred type of the continuation operation to be performed.</typeparam>
        /// <param name="source">The source Task instance.</param>
        /// <param name="continuationFunction">The continuation function to perform when this instance completes its operation.</param>
        /// <param name="cancellationToken">The optional CancellationToken to use with the underlying Continuation.</param>
        /// <param name="continuationOptions">The optional TaskContinuationOption settings to use with the underlying Continuation.</param>
        /// <param name="scheduler">The optional TaskScheduler to use with the underlying Continuation.</param>
        public static Task<TNewResult> Then<TResult, TNewResult>(this Task<TResult> source,
            Func<TResult, TNewResult> continuationFunction, CancellationToken cancellationToken = default,
            TaskContinuationOptions continuationOptions = TaskContinuationOptions.None,
            TaskScheduler scheduler = null)
        {
            if (scheduler == null)
            {
                scheduler = TaskScheduler.Current;
            }

            // Unwrap flattens the nested Task<Task<TNewResult>> so that the caller sees the
            // continuation's result or fault directly.
            return source.ContinueWith(t =>
            {
                // Rethrows the cancellation from inside the continuation, so the returned task
                // also ends canceled rather than running the continuation.
                if (t.IsCanceled)
                {
                    t.GetAwaiter().GetResult();
                }
                if (t.IsFaulted)
                {
                    // Faults are passed along with their original inner exceptions rather than
                    // wrapped in another AggregateException layer, and the continuation function
                    // is skipped.
                    var result = new TaskCompletionSource<TNewResult>();
                    result.SetException(t.Exception.InnerExceptions);
                    return result.Task;
                }
                // Exceptions thrown by the continuation function fault the returned task.
                return Task.FromResult(continuationFunction(t.Result));
            }, cancellationToken, continuationOptions, scheduler).Unwrap();
        }
        #endregion

        #region Generic Method - TResult
        /// <summary>
        /// Simulates the Promise User Experience by allowing the specification of a lambda to perform upon
        /// completion of the async operation.
        /// </summary>
        /// <param name="source">The source Task instance.</param>
        /// <param name="continuationFunction">The continuation function to perform when this instance completes its operation.</param>
        /// <param name="cancellationToken">The optional CancellationToken to use with the underlying Continuation.</param>
        /// <param name="continuationOptions">The optional TaskContinuationOption settings to use with the underlying Continuation.</param>
        /// <param name="scheduler">The optional TaskScheduler to use with the underlying Continuation.</param>
        public static Task Then<TResult>(this Task<TResult> source, Action<Task<TResult>> continuationFunction,
            CancellationToken cancellationToken = default,
            TaskContinuationOptions continuationOptions = TaskContinuationOptions.None,
            TaskScheduler scheduler = null)
        {
            if (scheduler == null)
            {
                scheduler = TaskScheduler.Current;
            }

            // The continuation receives the task itself rather than its result, but only after the
            // task has succeeded.
            return source.ContinueWith(t =>
            {
                if (t.IsCanceled)
                {
                    t.GetAwaiter().GetResult();
                }
                if (t.IsFaulted)
                {
                    var result = new TaskCompletionSource<Task>();
                    result.SetException(t.Exception.InnerExceptions);
                    return result.Task;
                }
                continuationFunction(t);
                return Task.CompletedTask;
            }, cancellationToken, continuationOptions, scheduler).Unwrap();
        }
        #endregion

        #region Non Generic Method
        /// <summary>
        /// Simulates the Promise User Experience by allowing the specification of a lambda to perform upon
        /// completion of the async operation.
        /// </summary>
        /// <param name="source">The source Task instance.</param>
        /// <param name="continuationFunction">The continuation function to perform when this instance completes its operation.</param>
        /// <param name="cancellationToken">The optional CancellationToken to use with the underlying Continuation.</param>
        /// <param name="continuationOptions">The optional TaskContinuationOption settings to use with the underlying Continuation.</param>
        /// <param name="scheduler">The optional TaskScheduler to use with the underlying Continuation.</param>
        public static Task Then(this Task source, Action<Task> continuationFunction, CancellationToken cancellationToken = default, TaskContinuationOptions continuationOptions = TaskContinuationOptions.None, TaskScheduler scheduler = null)
        {
            if (scheduler == null)
            {
                scheduler = TaskScheduler.Current;
            }

            // This behaves like the generic overloads: cancellation and faults propagate, and
            // continuationFunction runs only on success.
            return source.ContinueWith(t =>
            {
                if (t.IsCanceled)
                {
                    t.GetAwaiter().GetResult();
                }
                if (t.IsFaulted)
                {
                    var result = new TaskCompletionSource<Task>();
                    result.SetException(t.Exception.InnerExceptions);
                    return result.Task;
                }
                continuationFunction(t);
                return Task.CompletedTask;
            }, cancellationToken, continuationOptions, scheduler).Unwrap();
        }
        #endregion
    }
}
