/*
 * Describes how the service is registered with Windows: the constructor sets defaults of manual
 * start, the NetworkService account and three restart actions, and OnBeforeInstall then overrides
 * start mode, account, username and password from installer context parameters. Both installers
 * are added to Installers and kept in fields so those overrides can still reach them.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;
using ServiceInstallerEx;
using WindowsAPI;

namespace ManagementServer.WebServer.WindowsServiceHost
{
    [RunInstaller(true)]
    public class ProjectInstaller : Installer
    {
        private readonly ServiceProcessInstaller serviceProcessInstaller1;
        private readonly ServiceInstallerEx.ServiceInstallerEx serviceInstaller1;

        public ProjectInstaller()
        {
            serviceInstaller1 = new ServiceInstallerEx.ServiceInstallerEx
            {
                StartType = ServiceStartMode.Manual,
                ServiceName = "Management Web Server",
                DisplayName = "Management Web Server",
                Description = "Management Web Server"
            };
            // One minute converted to milliseconds, 60000, used as the delay for each restart
            // action.
            var actionRestartTime = Convert.ToUInt32(TimeSpan.FromMinutes(1).TotalMilliseconds);
            // The same restart action with the 60000 ms value is passed three times.
            serviceInstaller1.DefineRecoverAction(WindowsAPI.WindowsAPI.SC_ACTION_TYPE.SC_ACTION_RESTART, actionRestartTime);
            serviceInstaller1.DefineRecoverAction(WindowsAPI.WindowsAPI.SC_ACTION_TYPE.SC_ACTION_RESTART, actionRestartTime);
            serviceInstaller1.DefineRecoverAction(WindowsAPI.WindowsAPI.SC_ACTION_TYPE.SC_ACTION_RESTART, actionRestartTime);
            Installers.Add(serviceInstaller1);
            
            serviceProcessInstaller1 = new ServiceProcessInstaller
            {
                Account = ServiceAccount.NetworkService
            };
            Installers.Add(serviceProcessInstaller1);
        }

        public string GetContextParameter(string key)
        {
            string sValue = null;
            try
            {
                // A missing key yields null from the indexer, so ToString throws and the catch
                // returns null; a present value is trimmed, so whitespace-only input becomes empty
                // and counts as not supplied.
                sValue = this.Context.Parameters[key].ToString().Trim();
            }
            catch
            {
                // Do Nothing
            }
            return sValue;
        }

        protected override void OnBeforeInstall(IDictionary savedState)
        {
            base.OnBeforeInstall(savedState);
        
            // Get the Service startup Start Mode
            var startMode = ServiceStartMode.Manual;
            var startModeParam = GetContextParameter("startMode");
            if (!string.IsNullOrEmpty(startModeParam))
            {
                // Case-insensitive, so 'automatic' matches Automatic; an unrecognized name throws
                // ArgumentException, which is not caught and leaves this method.
                startMode = (ServiceStartMode)Enum.Parse(typeof(ServiceStartMode), startModeParam, true);
            }
            serviceInstaller1.StartType = startMode;
        
            // Get the Service Account
            var serviceAccount = ServiceAccount.NetworkService;
            var serviceAccountParam = GetContextParameter("account");
            if (!string.IsNullOrEmpty(serviceAccountParam))
            {
                serviceAccount = (ServiceAccount)Enum.Parse(typeof(ServiceAccount), serviceAccountParam, true);
            }
            serviceProcessInstaller1.Account = serviceAccount;
        
            // Get the username to use for the service
            var username = GetContextParameter("username");
            // Username and password are applied only when supplied, so the values already on the
            // process installer otherwise stay as they are.
            if (!string.IsNullOrEmpty(username))
            {
                serviceProcessInstaller1.Username = username;
            }

            // Get the password for the service
            var password = GetContextParameter("password");
            if (!string.IsNullOrEmpty(password))
            {
                serviceProcessInstaller1.Password = password;
            }
        }
    }
}
