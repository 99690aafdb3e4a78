// Stands in for Microsoft Enterprise Library 5 Exception Handling (Microsoft.Practices.EnterpriseLibrary.ExceptionHandling:
// ExceptionManager, ExceptionPolicy, ExceptionPolicyFactory, PostHandlingAction, IExceptionHandler).
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling.Configuration;

namespace Microsoft.Practices.EnterpriseLibrary.ExceptionHandling
{
    public enum PostHandlingAction
    {
        /// <summary>The exception is swallowed.</summary>
        None,
        /// <summary>The original exception is rethrown.</summary>
        NotifyRethrow,
        /// <summary>The exception the handler chain returns is thrown.</summary>
        ThrowNewException
    }

    public interface IExceptionHandler
    {
        /// <summary>Returns the exception handed to the next handler (or thrown at the end of the chain).</summary>
        Exception HandleException(Exception exception, Guid handlingInstanceId);
    }

    /// <summary>The handlers and post-handling action of one exception type in a policy.</summary>
    internal class ExceptionPolicyEntry
    {
        public ExceptionPolicyEntry(Type exceptionType, PostHandlingAction postHandlingAction, IEnumerable<IExceptionHandler> handlers)
        {
            ExceptionType = exceptionType;
            PostHandlingAction = postHandlingAction;
            Handlers = new List<IExceptionHandler>(handlers);
        }

        public Type ExceptionType { get; private set; }

        public PostHandlingAction PostHandlingAction { get; private set; }

        public IList<IExceptionHandler> Handlers { get; private set; }
    }

    /// <summary>
    /// Applies named exception policies: the entry for the exception's own type, else for its nearest base type, runs
    /// its handlers in order; its post-handling action then decides whether the caller rethrows. An exception that no
    /// entry of the policy covers is rethrown unchanged.
    /// </summary>
    public class ExceptionManager
    {
        private readonly IDictionary<string, IList<ExceptionPolicyEntry>> policies;

        internal ExceptionManager(IDictionary<string, IList<ExceptionPolicyEntry>> policies)
        {
            this.policies = policies;
        }

        /// <summary>True when the caller should rethrow; exceptionToThrow is then the new exception, or null for the original.</summary>
        public bool HandleException(Exception exceptionToHandle, string policyName, out Exception exceptionToThrow)
        {
            IList<ExceptionPolicyEntry> entries;
            if (!policies.TryGetValue(policyName, out entries))
            {
                throw new InvalidOperationException("The exception policy '" + policyName + "' is not configured.");
            }
            exceptionToThrow = null;
            for (Type type = exceptionToHandle.GetType(); type != null; type = type.BaseType)
            {
                foreach (var entry in entries)
                {
                    if (entry.ExceptionType != type)
                    {
                        continue;
                    }
                    // One id per handling: a caller that already names it (the WCF shielding fault) keeps it.
                    var id = exceptionToHandle.Data["HandlingInstanceID"] as Guid? ?? Guid.NewGuid();
                    Exception current = exceptionToHandle;
                    foreach (var handler in entry.Handlers)
                    {
                        current = handler.HandleException(current, id);
                    }
                    if (entry.PostHandlingAction == PostHandlingAction.ThrowNewException)
                    {
                        exceptionToThrow = current;
                    }
                    return entry.PostHandlingAction != PostHandlingAction.None;
                }
            }
            return true;
        }

        public void Process(Action action, string policyName)
        {
            Process<object>(() =>
            {
                action();
                return null;
            }, policyName);
        }

        /// <summary>Runs the action; an exception it throws goes through the policy, and the default value is returned when the policy swallows it.</summary>
        public TResult Process<TResult>(Func<TResult> action, string policyName)
        {
            try
            {
                return action();
            }
            catch (Exception ex)
            {
                Exception exceptionToThrow;
                if (HandleException(ex, policyName, out exceptionToThrow))
                {
                    if (exceptionToThrow != null)
                    {
                        throw exceptionToThrow;
                    }
                    ExceptionDispatchInfo.Capture(ex).Throw();
                }
                return default(TResult);
            }
        }
    }

    /// <summary>Static access to one ExceptionManager.</summary>
    public static class ExceptionPolicy
    {
        private static ExceptionManager manager;

        public static void SetExceptionManager(ExceptionManager exceptionManager, bool replaceExceptionManager = false)
        {
            if (manager != null && !replaceExceptionManager)
            {
                throw new InvalidOperationException("The ExceptionManager is already set.");
            }
            manager = exceptionManager;
        }

        public static void Reset()
        {
            manager = null;
        }

        public static bool HandleException(Exception exceptionToHandle, string policyName, out Exception exceptionToThrow)
        {
            if (manager == null)
            {
                throw new InvalidOperationException("The ExceptionManager has not been set; call ExceptionPolicy.SetExceptionManager.");
            }
            return manager.HandleException(exceptionToHandle, policyName, out exceptionToThrow);
        }
    }

    /// <summary>Builds the ExceptionManager that a configuration source's exceptionHandling section describes.</summary>
    public class ExceptionPolicyFactory
    {
        private readonly IConfigurationSource configurationSource;

        public ExceptionPolicyFactory(IConfigurationSource configurationSource)
        {
            this.configurationSource = configurationSource;
        }

        public ExceptionManager CreateManager()
        {
            return new ExceptionManager(ExceptionHandlingSettings.ReadPolicies(configurationSource));
        }
    }
}
