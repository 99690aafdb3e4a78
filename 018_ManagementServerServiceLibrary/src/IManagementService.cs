using System;
using System.Collections.Generic;
using System.ServiceModel;
using LicenseServer.Client;
using ManagementServer.Common;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL;
using ManagementServer.Service.BLL.Jobs;
using ManagementServer.Service.BLL.Jobs.Virtualization;
using ManagementServer.Service.BLL.Models.CloudStorageAccounts;
using AmazonS3CompatibleCloudStorageAccount = ManagementServer.Service.BLL.Models.CloudStorageAccounts.AmazonS3CompatibleCloudStorageAccount;

namespace ManagementServer.Service.Library
{
    /// <summary>
    /// This WCF service provides the API for Alsanix management applications (Web, Windows, iOS, Android, etc).
    /// </summary>
    [ServiceContract(Namespace = "http://alsanix/managementserver", SessionMode = SessionMode.Required, CallbackContract = typeof(IManagementServiceCallback), Name = "IManagementService")]
    [CommonFaults]
    public interface IManagementService
    {
        #region Subscribe/Unsubscribe Methods

        /// <summary>
        /// Subscribes to up the management service.
        /// The console app or other client using the service to get
        /// information like status and alarms can call this method
        /// </summary>
        [OperationContract(IsInitiating = true)]
        void Subscribe();

        /// <summary>
        /// Unsubscribes from the management service.
        /// </summary>
        [OperationContract(IsTerminating = true)]
        void Unsubscribe();

        #endregion Subscribe/Unsubscribe Methods

        /// <summary>
        /// Gets a list of all agents in the system
        /// </summary>
        [OperationContract]
        List<Agent> GetAllAgents();

        /// <summary>
        /// Gets a list of the agents that are currently connected
        /// </summary>
        [OperationContract]
        List<Agent> GetConnectedAgents();

        /// <summary>
        /// Gets an agent by id
        /// </summary>
        [OperationContract]
        Agent GetAgentById(long agentId);

        /// <summary>
        /// Gets the last job for each agent
        /// </summary>
        [OperationContract]
        List<JobHistory> GetAllAgentsLastJobHistory();

        /// <summary>
        /// Deletes an agent from the database by agent ID.
        /// </summary>
        [OperationContract]
        void DeleteAgentById(long agentId);

        /// <summary>
        /// Updates an agent isVirtualMachine and GroupId properties
        /// </summary>
        [OperationContract]
        void UpdateAgent(Agent agentToUpdate);

        /// <summary>
        /// Authenticates a user based on user name and password
        /// </summary>
        /// <param name="userName">The login name for the user (max 50 characters) (could be email, encrypted, etc)</param>
        /// <param name="password">The password to be acknowledged</param>        
        /// <returns>A list of user roles for the authenticated user.</returns>
        [OperationContract]
        List<string> AuthenticateUser(string userName, string password);

        /// <summary>
        /// Adds a new User to the Management System database.
        /// </summary>
        /// <param name="userToAdd">The user to add</param>
        /// <param name="encryptedPassword">The password (encrypted with null entrophy)</param>
        /// <param name="passwordHint">The password hint</param>
        /// <returns>The BLL User object representing the added user</returns>
        [OperationContract]
        User AddUser(User userToAdd, string encryptedPassword, string passwordHint);

        /// <summary>
        /// Gets all the users in the database
        /// </summary>
        [OperationContract]
        List<User> GetAllUsers();

        /// <summary>
        /// Gets a user by user ID
        /// </summary>
        /// <param name="userId">Unique identifier for a user in the database</param>
        /// <returns>Bll User object representing user</returns>
        [OperationContract]
        User GetUserById(long userId);

        /// <summary>
        /// Gets an existing User by user name
        /// </summary>
        /// <param name="userName">The user name for the user</param>
        /// <returns>Bll User object representing user</returns>
        [OperationContract]
        User GetUser(string userName);

        /// <summary>
        /// Update a current user's information
        /// </summary>
        /// <param name="userToUpdate">Bll User object representing user to update</param>
        [OperationContract]
        void UpdateUser(User userToUpdate);

        /// <summary>
        /// Deletes a user in the database
        /// </summary>
        /// <param name="userId">Unique identifier for a user in the database</param>
        [OperationContract]
        void DeleteUser(long userId);

        /// <summary>
        /// Changes a user's password to a new password
        /// </summary>
        /// <param name="userName">Name of the user your are changing the password for</param>
        /// <param name="oldPassword">The users old password</param>
        /// <param name="newPassword">The users new password</param>
        /// <param name="passwordHint">The users new password hint</param>
        /// <returns>True if password change was successful</returns>
        [OperationContract]
        bool ChangeUserPassword(string userName, string oldPassword, string newPassword, string passwordHint);

        /// <summary>
        /// Checks to see if there is a password hint for the user
        /// </summary>
        /// <param name="userName">User name to check password hint for</param>
        /// <returns>Password hint for user</returns>
        [OperationContract]
        string GetUserPasswordHint(string userName);

        /// <summary>
        /// Adds a new Group to the Management System database.
        /// </summary>
        /// <param name="groupToAdd">The group to add</param>
        /// <returns>The BLL group object representing the added group</returns>
        [OperationContract]
        Group AddGroup(Group groupToAdd);

        /// <summary>
        /// Updates a group record.
        /// </summary>
        /// <param name="groupToUpdate">The group to update</param>
        [OperationContract]
        Group UpdateGroup(Group groupToUpdate);

        /// <summary>
        /// Deletes a group.
        /// </summary>
        [OperationContract]
        void DeleteGroup(long groupId);

        /// <summary>
        /// Get all groups in the database.
        /// </summary>
        [OperationContract]
        List<Group> GetAllGroups(GroupAccessType groupsAccessType);

        /// <summary>
        /// Get a group by id.
        /// </summary>
        /// <param name="groupId">Unique id to lookup group.</param>
        /// <returns>Group object with lookup result.</returns>
        [OperationContract]
        Group GetGroupById(long groupId);

        /// <summary>
        /// Get all users for a group.
        /// </summary>
        /// <param name="groupId">Unique id of group to get users for.</param>
        /// <returns>List of users for group.</returns>
        [OperationContract]
        List<User> GetAllUsersForGroup(long groupId);

        /// <summary>
        /// Adds a global backup policy for all agents in a group.
        /// Further inheritance will be considered when agent status
        /// information is queried.
        /// </summary>
        [OperationContract]
        void AddBackupPolicyToGroup(long policyId, long groupId);

        /// <summary>
        /// Adds a global backup policy for a single agent.
        /// Further inheritance will be considered when agent status
        /// information is queried.
        /// </summary>
        [OperationContract]
        void AddBackupPolicyToAgent(long policyId, long agentId);

        /// <summary>
        /// Creates a new backup policy in the Management System database.
        /// </summary>
        [OperationContract]
        void CreateBackupPolicy(BackupPolicy2 newBackupPolicy);

        /// <summary>
        /// Gets a list of BackupPolicyBasicData for all backup policies from the database.
        /// </summary>
        [OperationContract]
        List<BackupPolicyBasicData> GetBackupPolicies();

        /// <summary>
        /// Gets a backup policy object from the database with data corresponding to
        /// the specified categories.
        /// </summary>
        [OperationContract]
        BackupPolicy2 GetBackupPolicy(long policyId, BackupPolicyCategory categoriesToInclude);

        /// <summary>
        /// Deletes a backup policy.
        /// </summary>
        /// <param name="policyId">The ID of the BackupPolicy to delete.</param>
        [OperationContract]
        void DeleteBackupPolicy(long policyId);

        /// <summary>
        /// Gets the list of backup policies defined for the specified group from the database.
        /// For more information on the polices, refer to the GetBackupPolicies method
        /// </summary>
        [OperationContract]
        List<BackupPolicyBasicData> GetBackupPoliciesForGroup(long groupId);

        /// <summary>
        /// Gets a backup policy associated with a group from the database with data corresponding to
        /// the specified categories.
        /// </summary>
        [OperationContract]
        BackupPolicy2 GetBackupPolicyForGroup(long policyId, long groupId, BackupPolicyCategory categoriesToInclude);

        /// <summary>
        /// Gets a backup policy associated with an agent from the database with data corresponding to
        /// the specified categories.
        /// </summary>
        [OperationContract]
        BackupPolicy2 GetBackupPolicyForAgent(long policyId, long agentId, BackupPolicyCategory categoriesToInclude);

        /// <summary>
        /// Create a new backup policy for a group.
        /// </summary>
        /// <param name="newBackupPolicy">The BLL representation of the backup policy.</param>
        /// <param name="groupId">The group to add the policy to.</param>        
        [OperationContract]
        void CreateBackupPolicyForGroup(BackupPolicy2 newBackupPolicy, long groupId);

        /// <summary>
        /// Updates a backup policy for a group.
        /// </summary>
        /// <param name="policy">The policy to update</param>
        /// <param name="groupId">The group to associate</param>
        [OperationContract]
        void UpdateBackupPolicyForGroup(long groupId, BackupPolicy2 policy, bool applyChangesToSubgroupsAndAgents);

        /// <summary>
        /// Delete a group backup policy.
        /// </summary>
        /// <param name="policyId">The id of the backup policy.</param>
        /// <param name="groupId">The group the policy is for.</param>
        [OperationContract]
        void DeleteBackupPolicyForGroup(long policyId, long groupId);

        /// <summary>
        /// Create a new backup policy for an agent.
        /// </summary>
        /// <param name="newBackupPolicy">The BLL representation of the backup policy.</param>
        /// <param name="agentId">The agent to add the policy to.</param>        
        [OperationContract]
        void CreateBackupPolicyForAgent(BackupPolicy2 newBackupPolicy, long agentId);

        /// <summary>
        /// Create a new backup policy for an agent.
        /// </summary>
        /// <param name="newBackupPolicy">The BLL representation of the backup policy.</param>
        /// <param name="agentId">The agent to add the policy to.</param>
        /// <returns>A backup policy that was modified, if required, taking into account the hierarchy of the agent
        /// Modifications can take place when, for example, the output policy path is not unique (for each
        /// agent), in such cases the path gets modified to achieve uniqueness, the modified policy is then
        /// returned. If no modification occurs, then the exact same policy is returned.</returns>
        [OperationContract]
        BackupPolicy2 CreateBackupPolicyForAgent2(BackupPolicy2 newBackupPolicy, long agentId);

        /// <summary>
        /// Updates a backup policy for the agent if they are assigned to a group.
        /// </summary>
        /// <param name="agentId">The id of the agent to update the backup policy for.</param>
        /// <param name="policy">The backup policy to update to.</param>
        [OperationContract]
        void UpdateBackupPolicyForAgent(long agentId, BackupPolicy2 policy);

        /// <summary>
        /// Delete a backup policy for an agent.
        /// </summary>
        /// <param name="policyId">The id of the backup policy.</param>
        /// <param name="agentId">The agent to delete the policy for.</param>        
        [OperationContract]
        void DeleteBackupPolicyForAgent(long policyId, long agentId);

        /// <summary>
        /// Gets a list of note headers for the agent (all notes if includeContent==true)
        /// </summary>
        [OperationContract]
        List<AgentNote> GetAllAgentNotes(long agentId, bool includeNoteContent);

        /// <summary>
        /// Gets the details (which are not included in the results list) for a note for the agent.
        /// </summary>
        [OperationContract]
        AgentNote GetAgentNote(long agentNoteId);

        /// <summary>
        /// Creates a note for the agent.
        /// </summary>
        [OperationContract]
        void CreateAgentNote(AgentNote noteToAdd);

        /// <summary>
        /// Deletes a note for the agent.
        /// </summary>
        [OperationContract]
        void DeleteAgentNote(long agentNoteId);

        /// <summary>
        /// Gets a list of note headers for the group (all notes if includeContent==true)
        /// </summary>
        [OperationContract]
        List<GroupNote> GetAllGroupNotes(long groupId, bool includeNoteContent);

        /// <summary>
        /// Gets the details (which are not included in the results list) for a note for the group.
        /// </summary>
        [OperationContract]
        GroupNote GetGroupNote(long groupNoteId);

        /// <summary>
        /// Creates a note for the group.
        /// </summary>
        [OperationContract]
        void CreateGroupNote(GroupNote noteToAdd);

        /// <summary>
        /// Deletes a note for the group.
        /// </summary>
        [OperationContract]
        void DeleteGroupNote(long groupNoteId);

        /// <summary>
        /// Gets a list of roles in the database
        /// </summary>
        [OperationContract]
        List<Role> GetAllRoles();

        /// <summary>
        /// Get a role by ID
        /// </summary>
        [OperationContract]
        Role GetRole(long roleId);

        /// <summary>
        /// Adds a new Role to the Management System database.
        /// </summary>
        /// <param name="newRole">The role to add</param>
        /// <returns>The BLL role object representing the added Role</returns>
        [OperationContract]
        Role AddRole(Role newRole);

        /// <summary>
        /// Update a current role's information
        /// </summary>
        /// <param name="roleToUpdate">Bll role object representing role to update</param>
        [OperationContract]
        void UpdateRole(Role roleToUpdate);

        /// <summary>
        /// Deletes a role
        /// </summary>
        /// <param name="roleId">Unique identifier for a role in the database</param>
        [OperationContract]
        void DeleteRole(long roleId);

        /// <summary>
        /// Get all applicable custom selections for the given type.
        /// </summary>
        [OperationContract]
        List<custom_selection> GetCustomSelections(int customSelectionType);

        /// <summary>
        /// Adds a custom selection.
        /// 
        /// Update custom selection if it already exists.  
        /// Automatically deletes any custom selection path linked to the custom selection being added. 
        /// </summary>
        [OperationContract]
        custom_selection AddCustomSelection(custom_selection newCustomSelection);

        /// <summary>
        /// Gets all paths for the given custom selection.
        /// </summary>
        [OperationContract]
        List<custom_selection_paths> GetCustomSelectionPaths(long customSelectionId);

        /// <summary>
        /// Adds a custom selection path.
        /// </summary>
        [OperationContract]
        custom_selection_paths AddCustomSelectionPath(long customSelectionId, custom_selection_paths path);

        /// <summary>
        /// Update a custom selection
        /// </summary>
        [OperationContract]
        void UpdateCustomSelection(custom_selection customSelectionToUpdate);

        /// <summary>
        /// Updates a custom selection path.
        /// 
        /// If the path doesn't yet exist it will not be updated. 
        /// </summary>
        [OperationContract]
        void UpdateCustomSelectionPath(custom_selection_paths path);

        /// <summary>
        /// Delete a custom seletion by id.
        /// </summary>
        [OperationContract]
        void DeleteCustomSelection(long customSelectionId);

        /// <summary>
        /// Deletes the requested custom selection path.
        /// </summary>
        [OperationContract]
        void DeleteCustomSelectionPath(long customSelectionPathId);

        /// <summary>
        /// Delete al the paths for a custom selection.
        /// </summary>
        [OperationContract]
        void DeleteAllCustomSelectionPaths(long customSelectionId);

        /// <summary>
        /// Checks the database to see if a backup policy with the specified name exists.
        /// </summary>
        [OperationContract]
        bool BackupPolicyExists(string policyName);

        #region Job History
        /// <summary>
        /// Gets all job history for all agents that ended between the two specified dates.
        /// </summary>
        [OperationContract]
        List<JobHistory> GetJobHistories(DateTime startDateUtc, DateTime endDateUtc);

        /// <summary>
        /// Deletes an agent's job history for the specified job id
        /// </summary>
        [OperationContract]
        void DeleteAgentJobHistory(long agentId, long jobId);
        #endregion

        /// <summary>
        /// Gets a list of all the active jobs for all agents
        /// </summary>
        [OperationContract]
        List<JobHistory> GetAllActiveJobs();

        /// <summary>
        /// Gets the active job of an agent
        /// </summary>
        [OperationContract]
        [Obsolete("Use GetBackupJobs2 and GetActiveRestoreJob instead and then delete this method.")]
        JobHistory GetAgentActiveJob(long agentId);

        /// <summary>
        /// Gets a list of job history for an agent that ended between the two dates given
        /// </summary>
        [OperationContract]
        List<JobHistory> GetAgentJobHistory(long agentId, DateTime startDateUtc, DateTime endDateUtc);


        #region WCF Requests

        /// <summary>
        /// Sends a message to an agent.
        /// </summary>
        [OperationContract]
        void SendMessage(Guid agentGuid, string message);

        /// <summary>
        /// Retrieve a list of folders and files that can be selected as sources for backups, 
        /// from from your backup agent.
        /// </summary>
        /// <param name="agentGuid">The Agent's GUID.</param>
        /// <param name="path">The directory or item to drill into in order to return the sources in that path.</param>
        /// <param name="backupSourceObjectFlags">The type(s) of source objects to include in the response.</param>
        /// <returns>A list of source objects that match the criteria.</returns>
        [OperationContract]
        List<BackupSourceObject> GetBackupSourceObjects(Guid agentGuid, string path, int backupSourceObjectFlags);

        /// <summary>
        /// Retrieve a list of backup destination folders that can be selected as destinations for backups, 
        /// from from your backup agent.
        /// </summary>
        /// <param name="agentGuid">The Agent's GUID.</param>
        /// <param name="path">The directory or item to drill into in order to return the destinations in that path.</param>
        /// <param name="backupDestinationObjectTypes">The type(s) of destination objects to include in the response.</param>
        /// <returns>A list of destination objects that match the criteria.</returns>
        [OperationContract]
        List<BackupDestinationObject> GetBackupDestinationObjects(Guid agentGuid, string path, int backupDestinationObjectTypes);

        /// <summary>
        /// Get a list of backup policies defined for the client from the backup agent.
        /// </summary>
        /// <param name="agentGuid">The Agent's GUID.</param>
        [OperationContract]
        List<string> GetClientBackupPolicies(Guid agentGuid);

        /// <summary>
        /// Starts a specified backup job on the backup client.
        /// </summary>
        /// <param name="agentGuid">The Agent's GUID.</param>
        /// <param name="jobName">The name of the job to start.</param>        
        [OperationContract]
        void StartBackupPolicy(Guid agentGuid, string jobName);

        /// <summary>
        /// Stops a job on the backup client.
        /// </summary>
        /// <param name="agentGuid">The Agent's GUID.</param>
        /// <param name="jobId">The Id of the job to stop.</param> 
        [OperationContract]
        void StopJob(Guid agentGuid, long jobId);

        /// <summary>
        /// Force the backup client to swap backup policies based on the user logged in to windows
        /// </summary>        
        /// <param name="agentGuid">The Agent's GUID.</param>
        /// <param name="backupPolicyName">Name of the policy to activate</param>
        [OperationContract]
        void ActivateClientBackupPolicy(Guid agentGuid, string backupPolicyName);

        /// <summary>
        /// Validates that a set of credentials is good for a backup agent.
        /// </summary>
        /// <param name="agentGuid">The Agent's GUID.</param>
        /// <param name="domainName">The name of the domain where the credentials reside.</param>
        /// <param name="userName">The user name.</param>
        /// <param name="encryptedPassword">The encrypted password.</param>        
        /// <returns>True if the credentails are valid</returns>
        [OperationContract]
        bool TestCredentials(Guid agentGuid, string domainName, string userName, string encryptedPassword);


        /// <summary>
        /// Test email settings from a backup agent.  
        /// </summary>
        /// <param name="agentGuid">The Agent's GUID.</param>
        /// <param name="settings">The email notification settings to test</param>        
        /// <returns>True or false, based on if the email sent.</returns>
        [OperationContract]
        bool TestEmailSettings(Guid agentGuid, BasePolicySettings settings);

        /// <summary>
        /// Gets restore media objects from a backup agent.
        /// </summary>
        /// <param name="agentGuid">The Agent's GUID.</param>
        /// <param name="restoreMedia">The media to get sub-media from.</param>
        /// <returns>List of restore medias</returns>
        [OperationContract]
        List<RestoreMedia> GetRestoreMediaList(Guid agentGuid, RestoreMedia restoreMedia);

        /// <summary>
        /// Gets restore soruces from a backup agent.
        /// </summary>
        /// <param name="agentGuid">The Agent's GUID.</param>
        /// <param name="media">The backup media to retrieve from.</param>
        /// <param name="sessionName">Name of the restore session where the session will be saved to disk.</param>
        /// <param name="path">The path on the specified restore media where the sources are now stored.</param>
        /// <param name="secretKey">The secret key for the specified restore media. Used to decrypt disk-based backups.</param>
        /// <returns>List of restore objects</returns>
        [OperationContract]
        List<BackupSourceObject> GetRestoreObjects(Guid agentGuid, RestoreMedia media, string sessionName, string path, string secretKey);

        /// <summary>
        /// Restart backup agent service from the backup agent, if agent is on a version which supports restarting itself.
        /// </summary>
        /// <param name="agentGuid">The Agent's GUID.</param>
        [OperationContract]
        bool RestartBackupService(Guid agentGuid);

        /// <summary>
        /// Start a restore job.
        /// </summary>
        /// <param name="agentGuid">The Agent's GUID.</param>
        /// <param name="restoreJob">The job to start.</param>
        /// <returns>Returns the History Id of the job.</returns>
        [OperationContract]
        long StartRestoreJob(Guid agentGuid, RestoreJob restoreJob);

        /// <summary>
        /// Sends events and alerts to the client that haven't been sent and also sends the 
        /// status of alerts for the agents in the users groups.
        /// Each call starts with a status for every agent in the console user's groups.
        /// This WCF Service clears it's event and alert queue between calls. 
        /// This lets a console app hit this method on specific intervals to
        /// get updates to the status of every agnet in it's groups.
        /// </summary>
        [OperationContract]
        StatusObject GetCurrentStatusAndAlertsForUser(string userName);

        /// <summary>
        /// Updates application wide settings
        /// </summary>
        [OperationContract]
        void UpdateApplicationSettings(ApplicationSettings updatedSettings);

        /// <summary>
        /// Gets application wide settings
        /// </summary>
        [OperationContract]
        ApplicationSettings GetApplicationSettings();

        /// <summary>
        /// Gets a log for an agent's job in a specified format.
        /// </summary>
        /// <param name="agentId">The id of  the agent</param>
        /// <param name="jobId">The id of the job</param>
        /// <param name="logFileType">Format for log.</param>
        /// <param name="includeExceptions">Include exceptions in the log.</param>
        /// <returns>The job log.</returns>
        [OperationContract]
        JobLog GetAgentJobLog(long agentId, long jobId, LogFileType logFileType, bool includeExceptions);

        /// <summary>
        /// Returns a list of device which can be sent to an agent.
        /// </summary>
        /// <param name="agentGuid">The agent's GUID.</param>
        /// <param name="refreshDevicesFromAgent">When true, it will refresh the device list.</param>
        /// <returns>List of agent devices</returns>
        [OperationContract]
        List<AgentDevice> GetAgentDevices(Guid agentGuid, bool refreshDevicesFromAgent);

        /// <summary>
        /// Updates a device for a given agent and sends it to the backup client device.
        /// </summary>
        /// <param name="agentGuid">The agent to update the device for.</param>
        /// <param name="updatedDevice">Updated agent device object.</param>
        /// <returns>Returns updated device object from agent.</returns>
        [OperationContract]
        AgentDevice UpdateAgentDevice(Guid agentGuid, AgentDevice updatedDevice);

        /// <summary>
        /// Sends a new toke to the backup client to be encrypted and saved.
        /// </summary>
        /// <param name="agentGuid">The agent id to update the key for.</param>
        /// <param name="licenseKey">The license key to update.</param>
        [OperationContract]
        ApplicationInformation UpdateBackupClientLicenseKey(Guid agentGuid, string licenseKey);

        /// <summary>
        /// Tell agent to add new device.
        /// </summary>
        /// <param name="agentGuid">The agent GUIDto update the device for.</param>
        /// <param name="newAgentDevice">The device to add.</param>
        /// <returns>Result from agent on success or failure.</returns>
        [OperationContract]
        AgentDevice AddAgentDevice(Guid agentGuid, AgentDevice newAgentDevice);

        /// <summary>
        /// Tell agent to delete device.
        /// </summary>
        /// <param name="agentGuid">The agent GUIDto update the device for.</param>
        /// <param name="deviceToDelete">The device to delete.</param>
        /// <returns>Result from agent on success or failure.</returns>
        [OperationContract]
        AgentDevice DeleteAgentDevice(Guid agentGuid, AgentDevice deviceToDelete);

        /// <summary>
        /// Send a request to a backup agent to check the validity of a
        /// device's credentials.
        /// </summary>
        /// <param name="agentGuid">The agent GUIDto check the device for.</param>
        /// <param name="device">The device with credentials to check.</param>
        /// <returns>Results from the check on success or failure.</returns>
        [OperationContract]
        CheckCredentialResult CheckDeviceCredential(Guid agentGuid, AgentDevice device);

        /// <summary>
        /// Tell agent to empty the temporary folder of an XSP device.
        /// </summary>
        /// <param name="agentGuid">The agent GUID to empty the folder for.</param>
        /// <param name="xspDevice">The XSP device whose temporary folder is emptied.</param>
        /// <returns>Result from agent on success or failure.</returns>
        [OperationContract]
        CallbackActionResult EmptyAgentXspDeviceTemporaryFolder(Guid agentGuid, AgentXspDevice xspDevice);

        /// <summary>
        /// Get a license and populate all the information about it.
        /// </summary>
        /// <returns>The license object with activation status populated</returns>
        [OperationContract]
        ManagementServerLicenseActivation GetLicense();

        /// <summary>
        /// Activate the license.
        /// </summary>
        /// <param name="name">The name of the user activating the license.</param>
        /// <param name="companyName">The company of the user activating the license.</param>
        /// <param name="emailAddress">The email address of the user activating the license.</param>
        /// <param name="licenseKey">The license key for the license.</param>
        /// <param name="serialNumber">The serial number for the license.</param>
        /// <param name="offlineActivationKey">The offline activation key</param>
        /// <returns>The license object with activation status populated</returns>
        [OperationContract]
        ManagementServerLicenseActivation ActivateLicense(string name, string companyName, string emailAddress, string licenseKey, int? serialNumber, bool isOfflineActivationKey,
            string offlineActivationKey);

        /// <summary>
        /// Adds a hypervisor through the agent identified by agentId, so the agent must be
        /// connected. When testConnection is true the agent is asked to test the connection before
        /// the hypervisor is saved. The returned Guid is the hypervisor's id, which
        /// DeleteHypervisor and GetVirtualObjects take.
        /// </summary>
        [OperationContract]
        Guid AddHypervisor(Guid agentId, Hypervisor hypervisor, bool testConnection);

        /// <summary>
        /// Removes the hypervisor with the given id from the agent. The agent is addressed by its
        /// Guid, not by the numeric agent id used by the database methods above.
        /// </summary>
        [OperationContract]
        void DeleteHypervisor(Guid agentId, Guid hypervisorId);

        /// <summary>
        /// Replaces the stored hypervisor settings on the agent. The hypervisor object carries its
        /// own id, so no separate id parameter is passed.
        /// </summary>
        [OperationContract]
        void UpdateHypervisor(Guid agentId, Hypervisor hypervisor);

        /// <summary>
        /// Returns the hypervisors configured on the agent with the given Guid.
        /// </summary>
        [OperationContract]
        List<Hypervisor> GetHypervisors(Guid agentId);

        /// <summary>
        /// Browses the virtual machine tree of one hypervisor. A parent value picks the node to
        /// expand, and virtualObjectTypes restricts which kinds of objects come back.
        /// </summary>
        [OperationContract]
        List<VirtualObject> GetVirtualObjects(Guid agentId, Guid hypervisorId, VirtualObject parent, VirtualObjectTypes virtualObjectTypes);

        /// <summary>
        /// Lists the agent's jobs. Jobs not managed by this server are included only when
        /// includeUnmanagedJobsIfOnline is true and the agent is online.
        /// </summary>
        [OperationContract]
        List<Job> GetJobs(Guid agentId, bool includeUnmanagedJobsIfOnline);

        /// <summary>
        /// Reports whether any of the agent's jobs uses the named device. deviceType is sent as an
        /// int rather than an enum, and includeUnmanagedJobsIfOnline widens the search the same way
        /// it does in GetJobs.
        /// </summary>
        [OperationContract]
        bool IsDeviceInUse(Guid agentId, bool includeUnmanagedJobsIfOnline, string deviceName, int deviceType);

        /// <summary>
        /// Gets the restore job currently running on the agent. This replaces the restore half of
        /// GetAgentActiveJob.
        /// </summary>
        [OperationContract]
        RestoreJob GetActiveRestoreJob(Guid agentId);

        /// <summary>
        /// Creates a job on the agent and returns the id of the new job, which GetJob, UpdateJob,
        /// DeleteJob and StartBackupJob then use.
        /// </summary>
        [OperationContract]
        long AddJob(Guid agentId, Job job);

        /// <summary>
        /// Gets one job definition by the job id the agent assigned.
        /// </summary>
        [OperationContract]
        Job GetJob(Guid agentId, long jobId);

        /// <summary>
        /// Gets run-time progress for a job that is executing, as distinct from its stored
        /// definition in GetJob.
        /// </summary>
        [OperationContract]
        RunningJob GetRunningJob(Guid agentId, long jobId);

        /// <summary>
        /// Saves a changed job definition. The job id is read from the job object.
        /// </summary>
        [OperationContract]
        void UpdateJob(Guid agentId, Job job);

        /// <summary>
        /// Deletes the job with the given id from the agent.
        /// </summary>
        [OperationContract]
        void DeleteJob(Guid agentId, long jobId);

        /// <summary>
        /// Starts a backup job by id. StartBackupPolicy, by contrast, starts a job by name.
        /// </summary>
        [OperationContract]
        void StartBackupJob(Guid agentId, long backupJobId);

        /// <summary>
        /// Drops cached data for the named entity sets, so the next reads of those sets come from
        /// the database again.
        /// </summary>
        [OperationContract]
        void InvalidateCache(IEnumerable<string> entitySets);

        /// <summary>
        /// Saves changes to a global backup policy. When applyChangesToGroupsAndAgents is true, the
        /// change is also pushed to the group and agent copies.
        /// </summary>
        [OperationContract]
        void UpdateBackupPolicy(BackupPolicy2 policy, bool applyChangesToGroupsAndAgents);

        /// <summary>
        /// Resets a group's copy of a policy. When resetSubgroupsAndAgents is true, the reset also
        /// reaches the subgroups and agents below the group.
        /// </summary>
        [OperationContract]
        void ResetBackupPolicyForGroup(long policyId, long groupId, bool resetSubgroupsAndAgents);

        /// <summary>
        /// Resets one agent's copy of the policy.
        /// </summary>
        [OperationContract]
        void ResetBackupPolicyForAgent(long policyId, long agentId);

        /// <summary>
        /// Updates the AmazonS3CompatibleCloudStorageAccount with new values
        /// </summary>
        [OperationContract]
        void UpdateAmazonS3CompatibleCloudStorageAccount(AmazonS3CompatibleCloudStorageAccount amazonS3CompatibleCloudStorageAccount);



        #endregion
    }
}
