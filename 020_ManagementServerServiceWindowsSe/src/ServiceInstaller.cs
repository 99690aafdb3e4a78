/*
 * Installer that setup tools find through RunInstaller(true). It registers the service as
 * "Management Server", running as LocalSystem, starting automatically, with restart actions for
 * recovery after failures.
 */
using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;
using ServiceInstallerEx;

using WindowsAPI;

namespace ManagementServer.Service.WindowsServiceHost
{
    [RunInstaller(true)]
    public class ServiceInstaller : Installer
    {
        /// <summary>
        /// Both child installers are added to Installers, and the installation itself is carried
        /// out through them.
        /// </summary>
        private readonly ServiceProcessInstaller spi;
        private readonly ServiceInstallerEx.ServiceInstallerEx si;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;

        public ServiceInstaller()
        {
            InitializeComponent();

            this.spi = new ServiceProcessInstaller();
            this.si = new ServiceInstallerEx.ServiceInstallerEx();

            // make the service run under Local System Account.
            // services running under Local System account don't need a passord.

            this.spi.Account = ServiceAccount.LocalSystem;
            this.spi.Password = null;
            this.spi.Username = null;

            this.si.ServiceName = "Management Server";
            this.si.DisplayName = "Management Server";
            this.si.Description = "ObnoLor CMon Management Service";
            this.si.StartType = ServiceStartMode.Automatic;

            // One minute is 60,000 ms, the delay passed with each restart action.
            uint rebootDelay = System.Convert.ToUInt32(System.TimeSpan.FromMinutes(1).TotalMilliseconds);
            // Three calls, each defining a restart after that one-minute delay.
            this.si.DefineRecoverAction(WindowsAPI.WindowsAPI.SC_ACTION_TYPE.SC_ACTION_RESTART, rebootDelay);
            this.si.DefineRecoverAction(WindowsAPI.WindowsAPI.SC_ACTION_TYPE.SC_ACTION_RESTART, rebootDelay);
            this.si.DefineRecoverAction(WindowsAPI.WindowsAPI.SC_ACTION_TYPE.SC_ACTION_RESTART, rebootDelay);

            // The process installer sets the account and the service installer sets the name and
            // recovery options.
            this.Installers.AddRange(new Installer[] { this.spi, this.si });
        }

        /// <summary>
        /// The new keyword hides Component.Dispose, so this version runs only when called through a
        /// ServiceInstaller reference. It disposes both child installers before the base.
        /// </summary>
        public new void Dispose()
        {
            if (this.spi != null)
            {
                this.spi.Dispose();
            }
            if (this.si != null)
            {
                this.si.Dispose();
            }
            base.Dispose();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
        }
    }
}
