/*
 * Backs the administration window: it repoints the Management Server's configuration at a new host
 * and port, and it unlocks a user account. Initialize finds the binary of the "Management Server"
 * Windows service and derives every path the commands use from its folder, its parent folder and
 * the ConfigurationSettings section. It enables each command according to which files exist and
 * reads the current host and port. SaveChanges validates the two fields, then rewrites XML, HTML,
 * JSON, registry and database settings in turn. Both commands copy the service's connection string
 * into this program's configuration first, and both rely on Initialize having run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Data.Entity;
using System.IO;
using System.Reflection;
using System.ServiceModel;
using System.Text;
using System.Windows.Input;
using System.Xml;
using ManagementServer.Database.Model;
using ManagementServer.Helpers;
using ManagementServer.Service.BLL;
using ManagementServer.Service.BLL.Helpers;
using ManagementServer.Service.BLL.Repository;
using Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF;
using ServiceController;

namespace ManagementServer.ServerAdministration
{
    internal class ServerAdministratorViewModel : INotifyPropertyChanged
    {
        private readonly IMessageBoxService messageBoxService;
        /// <summary>
        /// Path of the service's own .config file. Initialize sets it and
        /// UpdateDatabaseConnectionString reads it, so it stays null until Initialize gets past the
        /// parent-folder check.
        /// </summary>
        private string exeConfigurationFilePath;
        private string systemServiceModelServicesConfigurationFilePath;
        /// <summary>
        /// SaveChanges rewrites the two shortcut files only if each exists at save time.
        /// </summary>
        private string internetShortcutHtmlFile;
        private string webApiDocumentationInternetShortcutHtmlFile;
        /// <summary>
        /// These two files live in the web folder, and SaveChanges updates each only if it exists.
        /// </summary>
        private string systemServiceModelClientConfigurationFilePath;
        private string appsettingsJsonFilePath;
        private ICommand onSaveChangesCommand;
        private ICommand onUnlockAccountCommand;
        private string managementServerHost;
        private string managementServerPort;
        private string accountUserName;
        /// <summary>
        /// SaveChanges sets these to true to request focus on the first invalid field; this class
        /// never assigns false.
        /// </summary>
        private bool isManagementServerHostFocused;
        private bool isManagementServerPortFocused;
        /// <summary>
        /// Both flags start false, so both commands stay disabled until Initialize finds the files
        /// they need.
        /// </summary>
        private bool canExecuteSaveChangesCommand;
        private bool canExecuteUnlockAccountCommand;

        /// <summary>
        /// Leaves the message box service null and AccountUserName unset.
        /// </summary>
        public ServerAdministratorViewModel() {}

        public ServerAdministratorViewModel(IMessageBoxService messageBoxService)
        {
            this.messageBoxService = messageBoxService;
            // Assigned through the setter, so the notifications are raised, though nothing has
            // subscribed yet during construction.
            AccountUserName = "admin";
        }


        public event PropertyChangedEventHandler PropertyChanged;

        public string ManagementServerHost
        {
            get => managementServerHost;
            set
            {
                // The comparison is ordinal, so a change in letter case counts as a change; an
                // identical value raises nothing.
                if (string.Equals(managementServerHost, value, StringComparison.Ordinal)) return;
                managementServerHost = value;
                // Raises a change for SaveChangesCommand as well; bindings that re-read it get the
                // same cached CommandHandler.
                OnPropertyChanged(PropertyChangedEventArgsCache.SaveChangesCommand);
                OnPropertyChanged(PropertyChangedEventArgsCache.ManagementServerHost);
            }
        }

        public string ManagementServerPort
        {
            get => managementServerPort;
            set
            {
                if (string.Equals(managementServerPort, value, StringComparison.Ordinal)) return;
                managementServerPort = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.SaveChangesCommand);
                OnPropertyChanged(PropertyChangedEventArgsCache.ManagementServerPort);
            }
        }

        public string AccountUserName
        {
            get => accountUserName;
            set
            {
                if (string.Equals(accountUserName, value, StringComparison.Ordinal)) return;
                accountUserName = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.UnlockAccountCommand);
                OnPropertyChanged(PropertyChangedEventArgsCache.AccountUserName);
            }
        }

        public bool IsManagementServerHostFocused
        {
            get => isManagementServerHostFocused;
            set
            {
                // Equal values return early, so assigning true while the flag is already true
                // raises no event.
                if (isManagementServerHostFocused == value) return;
                isManagementServerHostFocused = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.IsManagementServerHostFocused);
            }
        }

        public bool IsManagementServerPortFocused
        {
            get => isManagementServerPortFocused;
            set
            {
                if (isManagementServerPortFocused == value) return;
                isManagementServerPortFocused = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.IsManagementServerPortFocused);
            }
        }

        public bool CanExecuteSaveChangesCommand
        {
            get => canExecuteSaveChangesCommand;
            // Private setter: only Initialize decides whether saving is possible.
            private set
            {
                if (canExecuteSaveChangesCommand == value) return;
                canExecuteSaveChangesCommand = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.SaveChangesCommand);
                OnPropertyChanged(PropertyChangedEventArgsCache.CanExecuteSaveChangesCommand);
            }
        }

        public bool CanExecuteUnlockAccountCommand
        {
            get => canExecuteUnlockAccountCommand;
            private set
            {
                if (canExecuteUnlockAccountCommand == value) return;
                canExecuteUnlockAccountCommand = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.UnlockAccountCommand);
                OnPropertyChanged(PropertyChangedEventArgsCache.CanExecuteUnlockAccountCommand);
            }
        }

        /// <summary>
        /// Created on first read and then cached, so every binding gets the same instance; its
        /// CanExecute reads the flag at the moment WPF queries it.
        /// </summary>
        public ICommand SaveChangesCommand => onSaveChangesCommand ??
                                              (onSaveChangesCommand = new CommandHandler(SaveChanges,
                                                  () => CanExecuteSaveChangesCommand));

        public ICommand UnlockAccountCommand => onUnlockAccountCommand ??
                                                (onUnlockAccountCommand = new CommandHandler(UnlockAccount,
                                                    () => CanExecuteUnlockAccountCommand));

        /// <summary>
        /// Called from MainWindow's Loaded handler and must run before either command. Any failure,
        /// such as a missing service or unreadable XML, is caught and shown as the full exception
        /// text; fields set before the failure keep their values.
        /// </summary>
        public void Initialize()
        {
            try
            {
                // Every other path in this method is derived from the folder of this binary.
                var exeFilePath = new ServiceController.ServiceController("Management Server").GetBinaryFilePath();
                var exeFolder = Path.GetDirectoryName(exeFilePath);
                // Example: a binary at C:\A\Bin\svc.exe gives exeFolder C:\A\Bin and parentFolder
                // C:\A.
                var parentFolder = Path.GetDirectoryName(exeFolder);
    
                // A null parent comes from a null binary path or an exe in a drive root. Returning
                // here leaves both commands disabled and every path null.
                if (parentFolder == null)
                {
                    return;
                }
    
                exeConfigurationFilePath = Path.Combine(exeFolder, "ManagementServer.Service.WindowsServiceHost.exe.config");
                // Unlock needs only this file, because it reads the connection string from it.
                CanExecuteUnlockAccountCommand = File.Exists(exeConfigurationFilePath);
    
                systemServiceModelServicesConfigurationFilePath = Path.Combine(exeFolder, "system.serviceModel.services.config");
                var htmPath = ConfigurationSettings.Settings.InternetShortcutHtmPath;
                // GetFullPath resolves relative segments: with parentFolder C:\A and a setting of
                // ..\Web, the file becomes C:\Web\InternetShortcut.htm. An absolute setting
                // replaces parentFolder entirely.
                internetShortcutHtmlFile = Path.GetFullPath(Path.Combine(parentFolder, htmPath, "InternetShortcut.htm"));
                webApiDocumentationInternetShortcutHtmlFile = Path.GetFullPath(Path.Combine(parentFolder, htmPath, "WebApiDocumentationInternetShortcut.htm"));

                var managementServerWebPath = ConfigurationSettings.Settings.ManagementServerWebPath;
                // Resolved the same way; this folder holds the client config and appsettings.json.
                var managementServerWebFolder = Path.GetFullPath(Path.Combine(parentFolder, managementServerWebPath));
                systemServiceModelClientConfigurationFilePath = Path.Combine(managementServerWebFolder, "system.serviceModel.client.config");
                appsettingsJsonFilePath = Path.Combine(managementServerWebFolder, "appsettings.json");
    
                // Save is enabled when either file exists. The other files SaveChanges touches are
                // checked again at save time.
                CanExecuteSaveChangesCommand = File.Exists(systemServiceModelServicesConfigurationFilePath) || File.Exists(appsettingsJsonFilePath);

                if (File.Exists(systemServiceModelServicesConfigurationFilePath))
                {
                    var doc = new XmlDocument();
                    doc.Load(systemServiceModelServicesConfigurationFilePath);
                
                    // Extract the host and port from the existing base address
                    const string selectSingleNodeXPath = "/services/service[@name=\"ManagementServer.Service.Library.ManagementService\"]/host/baseAddresses/add[starts-with(@baseAddress,'net.tcp')]";
                    // A missing node, or a node without attributes, throws, and the catch below
                    // turns that into a message box.
                    var existingBaseAddressNode = doc.SelectSingleNode(selectSingleNodeXPath);
                    if (existingBaseAddressNode == null)
                    {
                        throw new Exception("Failed to select single node '" + selectSingleNodeXPath + "' in xml file '" + systemServiceModelServicesConfigurationFilePath + "'.");
                    }
                    if (existingBaseAddressNode.Attributes == null)
                    {
                        throw new Exception("Single node '" + selectSingleNodeXPath + "' in xml file '" + systemServiceModelServicesConfigurationFilePath + "' does not have any attributes.");
                    }
                    var existingBaseAddress = new Uri(existingBaseAddressNode.Attributes["baseAddress"].Value);
                    ManagementServerHost = existingBaseAddress.Host;
                    ManagementServerPort = existingBaseAddress.Port.ToString();
                }
            }
            catch (Exception e)
            {
                this.messageBoxService.Show(e.ToString());
            }
        }

        /// <summary>
        /// Runs in a fixed order: validate, services config, shortcut files, client config,
        /// appsettings.json, registry, database. Each file is saved as soon as it is updated, so an
        /// exception partway through leaves the earlier steps written and the later ones untouched;
        /// the catch only displays the exception.
        /// </summary>
        private void SaveChanges()
        {
            try
            {
                // Stays true until an error is found, so only the first failing field (the host
                // before the port) receives focus. Once it is false, it also marks validation as
                // failed.
                var isFirstValidationErrorForFocus = true;
                var validationErrors = new List<string>();
                // Receives the parsed port. Every error path returns before the port is used, so
                // at that point it always holds the result of TryParse.
                int managementServerPort = -1;

                // ManagementServerHost is null if Initialize never read it. Length then throws,
                // and the catch shows the exception.
                if (ManagementServerHost.Length == 0)
                {
                    var validationError = "Management Server Host is required";
                    validationErrors.Add(validationError);
                    if (isFirstValidationErrorForFocus)
                    {
                        IsManagementServerHostFocused = true;
                    }
                    isFirstValidationErrorForFocus = false;
                }
                else if (ManagementServerHost.Length > int.MaxValue)
                {
                    var validationError = "Management Server Host is restricted to " + int.MaxValue.ToString() + " characters";
                    validationErrors.Add(validationError);
                    if (isFirstValidationErrorForFocus)
                    {
                        IsManagementServerHostFocused = true;
                    }
                    isFirstValidationErrorForFocus = false;
                }

                if (ManagementServerPort.Length == 0)
                {
                    var validationError = "Management Server Port is required";
                    validationErrors.Add(validationError);
                    if (isFirstValidationErrorForFocus)
                    {
                        IsManagementServerPortFocused = true;
                    }
                    isFirstValidationErrorForFocus = false;
                }
                else if (!int.TryParse(ManagementServerPort, out managementServerPort))
                {
                    var validationError = "Management Server Port must be between 0 - 2147483647";
                    validationErrors.Add(validationError);
                    if (isFirstValidationErrorForFocus)
                    {
                        IsManagementServerPortFocused = true;
                    }
                    isFirstValidationErrorForFocus = false;
                }

                // All messages are shown together, one per line, and nothing is written.
                if (!isFirstValidationErrorForFocus)
                {
                    this.messageBoxService.Show(validationErrors.ToMultilineString());
                    return;
                }

                var host = ManagementServerHost;

                var doc = new XmlDocument();
                // Loaded without an existence check, so a missing file throws here before anything
                // is written.
                doc.Load(systemServiceModelServicesConfigurationFilePath);
                
                // Replace the base address
                SetBaseAddresses(doc, "ManagementServer.Service.Library.AgentService.AgentService", host, managementServerPort, "AgentService");
                SetBaseAddresses(doc, "ManagementServer.Service.Library.AgentService.AgentStreamService", host, managementServerPort, "AgentStreamService");
                SetBaseAddresses(doc, "ManagementServer.Service.Library.ManagementService", host, managementServerPort, "ManagementService");
                SetBaseAddresses(doc, "ManagementServer.Service.Library.ReliableManagementService", host, managementServerPort, "ReliableManagementService");
                
                // Saved only after all four services are rewritten, so a failure in
                // SetBaseAddresses leaves this file unchanged on disk.
                doc.Save(systemServiceModelServicesConfigurationFilePath);

                if (File.Exists(internetShortcutHtmlFile))
                {
                    UpdateInternetShortcutHtmlFile(internetShortcutHtmlFile, host);
                }

                if (File.Exists(webApiDocumentationInternetShortcutHtmlFile))
                {
                    UpdateInternetShortcutHtmlFile(webApiDocumentationInternetShortcutHtmlFile, host);
                }

                var endpointAddressUri = $"net.tcp://{host}:{managementServerPort}/ReliableManagementService";

                if (File.Exists(systemServiceModelClientConfigurationFilePath))
                {
                    var clientConfigurationFileDocument = new XmlDocument();
                    clientConfigurationFileDocument.Load(systemServiceModelClientConfigurationFilePath);
                    // If no endpoint named ManagementService exists, this returns null and the
                    // next line throws into the catch.
                    var endpointNode = clientConfigurationFileDocument.SelectSingleNode("/client/endpoint[@name=\"ManagementService\"]");
                    endpointNode.Attributes["address"].Value = endpointAddressUri;
                    clientConfigurationFileDocument.Save(systemServiceModelClientConfigurationFilePath);
                }

                if (File.Exists(appsettingsJsonFilePath))
                {
                    var appSettingsJsonHelper = new AppSettingsJsonHelper(appsettingsJsonFilePath);
                    // The JSONPath names the spot where the same endpoint URI is stored for the
                    // web application.
                    appSettingsJsonHelper.AddOrUpdateAppSetting("$.ManagementServiceClient.EndpointAddressUri", endpointAddressUri);
                }

                // WebServerAddress and ManagementServerPort are assigned before Save is called.
                var applicationSettingsRegistryRepository = new ApplicationSettingsRegistryRepository
                {
                    WebServerAddress = host,
                    ManagementServerPort = managementServerPort.ToString()
                };

                applicationSettingsRegistryRepository.Save();

                // An absent or empty setting leaves the timeout null and "30" becomes 30. A
                // non-numeric value throws FormatException after the files above are already
                // saved.
                int? databaseCommandTimeoutInSeconds = null;
                var databaseCommandTimeoutInSecondsSetting = ConfigurationSettings.Settings.DatabaseCommandTimeoutInSeconds;
                if (!string.IsNullOrEmpty(databaseCommandTimeoutInSecondsSetting))
                {
                    databaseCommandTimeoutInSeconds = Convert.ToInt32(databaseCommandTimeoutInSecondsSetting);
                }

                // Reads from the same repository instance, so WebServerAddress here is the new
                // host.
                var hubConnectionUrl = SignalRHubConnectionUrlBuilder.Build(applicationSettingsRegistryRepository.WebServerProvider,
                    applicationSettingsRegistryRepository.WebServerAddress,
                    applicationSettingsRegistryRepository.IisServerPort,
                    applicationSettingsRegistryRepository.IisVirtualDirectory,
                    applicationSettingsRegistryRepository.WebServerPort);
                // Unlike the endpoint URI, this URL carries no service path.
                var managementServerUrl = $"net.tcp://{host}:{managementServerPort}";

                // Copies the service's connection string into this program's configuration before
                // the database is opened below.
                this.UpdateDatabaseConnectionString();

                using (var database = new ManagementServerDatabase(databaseCommandTimeoutInSeconds))
                {
                    var applicationSettingsRepository = new ApplicationSettingsRepository(database, null, null);
                    // A null hub URL skips SetHubConnectionUrl, so that stored setting is left
                    // untouched.
                    if (hubConnectionUrl != null)
                    {
                        applicationSettingsRepository.SetHubConnectionUrl(hubConnectionUrl);
                    }
                    applicationSettingsRepository.SetManagementServerUrl(managementServerUrl);
                }

                this.messageBoxService.Show("Success", "Successfully updated the Management Server connection.");
            }
            catch (Exception e)
            {
                this.messageBoxService.Show(e.ToString());
            }
        }

        private void SetBaseAddresses(XmlDocument doc, string serviceName, string host, int port, string relativeUrlPath)
        {
            var namespaceManager = new XmlNamespaceManager(doc.NameTable);
            // If the service element is missing this is null, and the next line throws.
            var baseAddressesNode = doc.SelectSingleNode($"/services/service[@name=\"{serviceName}\"]/host/baseAddresses");
            var hasHttpBaseAddress = baseAddressesNode.SelectSingleNode("./add[starts-with(@baseAddress, 'http')]", namespaceManager) != null;
            // RemoveAll clears the element's attributes as well as its children.
            baseAddressesNode.RemoveAll();
            {
                var baseAddressNode = doc.CreateElement("add");
                var baseAddressAttribute = doc.CreateAttribute("baseAddress");
                baseAddressAttribute.Value = $"net.tcp://{host}:{port}/";
                baseAddressNode.Attributes.Append(baseAddressAttribute);
                baseAddressesNode.AppendChild(baseAddressNode);
            }
            if (hasHttpBaseAddress)
            {
                var baseAddressNode = doc.CreateElement("add");
                var baseAddressAttribute = doc.CreateAttribute("baseAddress");
                baseAddressAttribute.Value = $"http://{host}/{relativeUrlPath}";
                baseAddressNode.Attributes.Append(baseAddressAttribute);
                baseAddressesNode.AppendChild(baseAddressNode);
            }
        }

        private void UpdateInternetShortcutHtmlFile(string internetShortcutHtmFilePath, string managementServerHost)
        {
            var doc = new XmlDocument();
            doc.Load(internetShortcutHtmFilePath);
            
            var contentAttribute = doc.SelectSingleNode("/html/head/meta").Attributes["CONTENT"];
            
            var content = contentAttribute.Value;
            var url = new Uri(content.Substring(content.IndexOf("URL=") + 4));
            
            // The segments of /app/index.htm are "/", "app/" and "index.htm", and joining them
            // rebuilds the path.
            contentAttribute.Value = "1; URL=" + url.Scheme + "://" + managementServerHost +
                                     string.Join(string.Empty, url.Segments);
            
            doc.Save(internetShortcutHtmFilePath);
        }

        /// <summary>
        /// Enabled only when the service config exists. Builds the repository chain the user
        /// repository needs, passing null for the other constructor arguments, unlocks
        /// AccountUserName and commits with SaveChanges. The success message appears only after the
        /// commit, and errors go to HandleException.
        /// </summary>
        private void UnlockAccount()
        {
            try
            {
                this.UpdateDatabaseConnectionString();

                // Opened without the timeout argument that SaveChanges passes.
                using (var database = new ManagementServerDatabase())
                {
                    var storageServerRepository = new StorageServerRepository(database, null);
                    var storageServerGroupRepository = new StorageServerGroupRepository(database, null, storageServerRepository);
                    var userRepository = new UserRepository(database, null, storageServerGroupRepository);
                    userRepository.Unlock(this.AccountUserName);
                    database.SaveChanges();
                    this.messageBoxService.Show("Success", $"Successfully unlocked {this.AccountUserName}.");
                }
            }
            catch (Exception e)
            {
                this.HandleException(e);
            }
        }

        /// <summary>
        /// Copies the ManagementServerDatabase connection string and provider from the service's
        /// config file into this program's own config file, replacing any entry with that name, and
        /// saves the file. RefreshSection makes later ConfigurationManager reads in this process
        /// see the new entry. Needs exeConfigurationFilePath from Initialize; if the service config
        /// has no entry with that name, connectionStringSettings is null and the next line throws.
        /// </summary>
        private void UpdateDatabaseConnectionString()
        {
            const string databaseConnectionName = "ManagementServerDatabase";

            var customExeConfigFileMap = new ExeConfigurationFileMap
            {
                ExeConfigFilename = exeConfigurationFilePath
            };
            var customExeConfig = ConfigurationManager.OpenMappedExeConfiguration(customExeConfigFileMap, ConfigurationUserLevel.None);
            var connectionStringSettings = customExeConfig.ConnectionStrings.ConnectionStrings[databaseConnectionName];
            var connectionString = connectionStringSettings.ConnectionString;
            var providerName = connectionStringSettings.ProviderName;

            // The entry assembly is this program's executable, so its own .config file is the one
            // edited.
            var executingAssemblyConfiguration = ConfigurationManager.OpenExeConfiguration(Assembly.GetEntryAssembly().Location);
            var connectionStringsSection = executingAssemblyConfiguration.ConnectionStrings;
            connectionStringsSection.ConnectionStrings.Remove(databaseConnectionName);
            connectionStringsSection.ConnectionStrings.Add(new ConnectionStringSettings(databaseConnectionName, connectionString, providerName));
            executingAssemblyConfiguration.Save();
            ConfigurationManager.RefreshSection("connectionStrings");
        }

        /// <summary>
        /// FaultException&lt;ValidationFault&gt; derives from FaultException, so it must be tested
        /// first or its details would never be listed. Validation faults show one detail message
        /// per line, other faults show only their message, and anything else shows the full
        /// exception text.
        /// </summary>
        private void HandleException(Exception exception)
        {
            if (exception is FaultException<ValidationFault> validationFaultException)
            {
                var stringBuilder = new StringBuilder();
                foreach (var validationDetail in validationFaultException.Detail.Details)
                {
                    stringBuilder.AppendLine(validationDetail.Message);
                }
                
                this.messageBoxService.Show("Validation Errors", stringBuilder.ToString());
            }
            else if (exception is FaultException faultException)
            {
                this.messageBoxService.Show("Fault", faultException.Message);
            }
            else
            {
                this.messageBoxService.Show("Exception", exception.ToString());
            }
        }

        /// <summary>
        /// Reuses the cached event args, and the null-conditional call skips raising when nobody is
        /// subscribed.
        /// </summary>
        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            PropertyChanged?.Invoke(this, eventArgs);
        }
    }
}
