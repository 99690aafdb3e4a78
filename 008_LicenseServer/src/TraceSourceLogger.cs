/*
 * Sends Castle log entries to bfo; defining TRACE keeps the trace calls, which are conditional on
 * that symbol, compiled in.
 */
#define TRACE
using System;
using Castle.Core.Logging;

internal sealed partial class TraceSourceLogger : LevelFilteredLogger
{
    protected override void Log(
      LoggerLevel method, string format, string message, Exception ex)
    {
        // The format argument is ignored; an exception travels with the message as trace data.
        if (ex == null)
            bfo.TraceEvent(iix(method), 0, message);
        else
            bfo.TraceData(
              iix(method), 0, new object[2] { message, ex });
    }
}
