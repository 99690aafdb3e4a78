/*
 * Runs the Windows service under the service control manager. If hosting fails, it writes the
 * exception to the Windows event log under the service's name and then rethrows.
 */
using System;
using System.Diagnostics;
using System.ServiceProcess;

namespace ManagementServer.Agent.Service
{
  public static class Program
  {
    public static void Main()
    {
      try
      {
        ServiceBase.Run(new ServiceBase[]
        {
          new WindowsService()
        });
      }
      catch (Exception e)
      {
        using (EventLog
               eventLog = new EventLog())
        {
          eventLog.Source = BackupClientAgentService.Name;
          eventLog.WriteEntry(e.ToString(), EventLogEntryType.Error);
        }

        // Rethrowing after logging makes the process end with the original exception instead of
        // returning normally.
        throw;
      }
    }
  }
}
