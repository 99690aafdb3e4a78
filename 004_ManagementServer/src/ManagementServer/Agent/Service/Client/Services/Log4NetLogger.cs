/*
 * Implements the ALVONO ILogger by handing each message to one shared log4net logger. Information
 * becomes Info and Warning becomes Warn.
 */
using System;
using ALVONO;
using log4net;

namespace ManagementServer.Agent.Service.Client.Services
{
    /// <summary>The agent's application log, written through log4net as the agent's configuration sets it up.</summary>
    public class Log4NetLogger : ILogger
    {
        /// <summary>
        /// One named logger is shared by every instance, and log4net's configuration decides where
        /// its lines go.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger("ManagementServer.Agent.Service");

        public void Debug(string message)
        {
            Log.Debug(message);
        }

        public void Information(string message)
        {
            Log.Info(message);
        }

        public void Warning(string message)
        {
            Log.Warn(message);
        }

        public void Error(string message)
        {
            Log.Error(message);
        }

        /// <summary>
        /// The message becomes the log line and the exception is passed along, so log4net can write
        /// its stack trace. A null exception throws here.
        /// </summary>
        public void Error(Exception exception)
        {
            Log.Error(exception.Message, exception);
        }
    }
}
