using System;

namespace ALVONO
{
    /// <summary>
    /// The application log the agent and ALVONO write to.
    /// </summary>
    public interface ILogger
    {
        void Debug(string message);
        void Information(string message);
        void Warning(string message);
        void Error(string message);
        void Error(Exception exception);
    }
}
