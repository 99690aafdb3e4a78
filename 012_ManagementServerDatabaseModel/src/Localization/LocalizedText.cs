/*
 * Exposes the model's user-facing messages as static string properties, each one a lookup in the
 * LocalizedText resource set by a key equal to the property's name. The ResourceManager property
 * creates the manager on first use and keeps it in a static field for all later lookups. Every
 * message property asks that manager for its string with the shared Culture each time it is read.
 * Changing Culture therefore affects all later lookups, on every thread. The class has no instance
 * state and can only be constructed inside its own assembly.
 */
namespace ManagementServer.Database.Model.Localization
{
    /// <summary>
    /// The localized messages of the model and the services over it, read from LocalizedText.resx
    /// for the calling thread's UI culture.
    /// </summary>
    public class LocalizedText
    {
        /// <summary>
        /// Null until ResourceManager is first read. After that it holds the single manager that
        /// every message property uses.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// Internal and empty, so outside code cannot create instances. Nothing needs one, because
        /// every member is static.
        /// </summary>
        internal LocalizedText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // Lazy creation: the first access builds the manager and later accesses return the
                // stored one. If two threads pass this check together before the field is set,
                // each may build a manager, and the last assignment is kept. Both are built with
                // the same arguments.
                if (resourceMan == null)
                {
                    // The base name must equal the root namespace plus the resource file name of
                    // the resx embedded in this assembly. If it does not match, this constructor
                    // still succeeds, and GetString throws MissingManifestResourceException at the
                    // first lookup.
                    resourceMan = new global::System.Resources.ResourceManager("ManagementServer.Database.Model.Localization.LocalizedText", typeof(LocalizedText).Assembly);
                }

                return resourceMan;
            }
        }

        /// <summary>
        /// Null by default, in which case GetString uses the calling thread's CurrentUICulture.
        /// Setting it to, say, fr-FR makes every later lookup on all threads use the French
        /// resources. Keys that culture lacks fall back to the neutral resources.
        /// </summary>
        public static global::System.Globalization.CultureInfo Culture { get; set; }

        /// <summary>
        /// Each property fetches its string anew on every access and caches nothing itself. The
        /// ResourceManager keeps the resource sets it has loaded. GetString returns null when no
        /// culture, not even the neutral one, has the key.
        /// </summary>
        public static string AgentConnectionStatusCheckIntervalInvalid => ResourceManager.GetString("AgentConnectionStatusCheckIntervalInvalid", Culture);
        public static string AgentConnectionTimeoutInvalid => ResourceManager.GetString("AgentConnectionTimeoutInvalid", Culture);
        public static string AgentDeviceAgentIdMismatch => ResourceManager.GetString("AgentDeviceAgentIdMismatch", Culture);
        public static string AgentDeviceDoesNotExist => ResourceManager.GetString("AgentDeviceDoesNotExist", Culture);
        public static string AgentDeviceIdMismatch => ResourceManager.GetString("AgentDeviceIdMismatch", Culture);
        public static string AgentDeviceNameExists => ResourceManager.GetString("AgentDeviceNameExists", Culture);
        public static string AgentDoesNotExist => ResourceManager.GetString("AgentDoesNotExist", Culture);
        public static string AgentFriendlyNameLength => ResourceManager.GetString("AgentFriendlyNameLength", Culture);
        public static string AgentFriendlyNameRequired => ResourceManager.GetString("AgentFriendlyNameRequired", Culture);
        public static string AgentMachineNameLength => ResourceManager.GetString("AgentMachineNameLength", Culture);
        public static string AgentMachineNameRequired => ResourceManager.GetString("AgentMachineNameRequired", Culture);
        public static string AgentNoteDoesNotExist => ResourceManager.GetString("AgentNoteDoesNotExist", Culture);
        public static string AgentXspDeviceExists => ResourceManager.GetString("AgentXspDeviceExists", Culture);
        public static string AmazonS3CompatibleCloudStorageAccountDoesNotExist => ResourceManager.GetString("AmazonS3CompatibleCloudStorageAccountDoesNotExist", Culture);
        /// <summary>
        /// The text is returned exactly as stored in the resx. Any placeholders it contains are
        /// filled by the caller, not here.
        /// </summary>
        public static string ApplicationSettingValueInvalid => ResourceManager.GetString("ApplicationSettingValueInvalid", Culture);
        public static string AutoRefreshIntervalMinutesInvalid => ResourceManager.GetString("AutoRefreshIntervalMinutesInvalid", Culture);
        public static string BackupPolicySelectionTypeCustomSelectionTypeMismatch => ResourceManager.GetString("BackupPolicySelectionTypeCustomSelectionTypeMismatch", Culture);
        public static string CustomSelectionNameLength => ResourceManager.GetString("CustomSelectionNameLength", Culture);
        public static string CustomSelectionNameRequired => ResourceManager.GetString("CustomSelectionNameRequired", Culture);
        public static string CustomSelectionPathLength => ResourceManager.GetString("CustomSelectionPathLength", Culture);
        public static string CustomSelectionPathRequired => ResourceManager.GetString("CustomSelectionPathRequired", Culture);
        /// <summary>
        /// Each property name and its key are written separately. Renaming only the property keeps
        /// the lookup working. Changing only the key string breaks the lookup until the resx entry
        /// is renamed to match.
        /// </summary>
        public static string DeleteAdministratorError => ResourceManager.GetString("DeleteAdministratorError", Culture);
        public static string DeleteAdministratorRoleError => ResourceManager.GetString("DeleteAdministratorRoleError", Culture);
        public static string DeleteDefaultGroupError => ResourceManager.GetString("DeleteDefaultGroupError", Culture);
        public static string DeleteGroupWithAgentsError => ResourceManager.GetString("DeleteGroupWithAgentsError", Culture);
        public static string DeleteGroupWithSubgroupError => ResourceManager.GetString("DeleteGroupWithSubgroupError", Culture);
        public static string DeleteRoleWithUsersError => ResourceManager.GetString("DeleteRoleWithUsersError", Culture);
        public static string DeleteUserSelfError => ResourceManager.GetString("DeleteUserSelfError", Culture);
        public static string GetRestoreObjectsBackupClientBusy => ResourceManager.GetString("GetRestoreObjectsBackupClientBusy", Culture);
        public static string GroupCircularReference => ResourceManager.GetString("GroupCircularReference", Culture);
        public static string GroupDescriptionLength => ResourceManager.GetString("GroupDescriptionLength", Culture);
        public static string GroupDoesNotExist => ResourceManager.GetString("GroupDoesNotExist", Culture);
        public static string GroupNameExists => ResourceManager.GetString("GroupNameExists", Culture);
        public static string GroupNameLength => ResourceManager.GetString("GroupNameLength", Culture);
        public static string GroupNameRequired => ResourceManager.GetString("GroupNameRequired", Culture);
        public static string GroupNoteDoesNotExist => ResourceManager.GetString("GroupNoteDoesNotExist", Culture);
        public static string MaximumLogAgeInDaysInvalid => ResourceManager.GetString("MaximumLogAgeInDaysInvalid", Culture);
        public static string MaximumLogNumberPerAgentInvalid => ResourceManager.GetString("MaximumLogNumberPerAgentInvalid", Culture);
        public static string NetworkDeviceReservedKeyword => ResourceManager.GetString("NetworkDeviceReservedKeyword", Culture);
        public static string ParentGroupDoesNotExist => ResourceManager.GetString("ParentGroupDoesNotExist", Culture);
        /// <summary>
        /// The properties are sorted by name. A new message needs both a resx entry and a property
        /// here with the same key to be reachable through this class.
        /// </summary>
        public static string PermissionFaultMessage => ResourceManager.GetString("PermissionFaultMessage", Culture);
        public static string PolicyBasicDataRequired => ResourceManager.GetString("PolicyBasicDataRequired", Culture);
        public static string PolicyDescriptionLength => ResourceManager.GetString("PolicyDescriptionLength", Culture);
        public static string PolicyDescriptionRequired => ResourceManager.GetString("PolicyDescriptionRequired", Culture);
        public static string PolicyMultipleSelectionTypeError => ResourceManager.GetString("PolicyMultipleSelectionTypeError", Culture);
        public static string PolicyNameExists => ResourceManager.GetString("PolicyNameExists", Culture);
        public static string PolicyNameLength => ResourceManager.GetString("PolicyNameLength", Culture);
        public static string PolicyNameRequired => ResourceManager.GetString("PolicyNameRequired", Culture);
        public static string PolicySelectionRequired => ResourceManager.GetString("PolicySelectionRequired", Culture);
        public static string PropertyAcceptableRange => ResourceManager.GetString("PropertyAcceptableRange", Culture);
        public static string PropertyLength => ResourceManager.GetString("PropertyLength", Culture);
        public static string PropertyRequired => ResourceManager.GetString("PropertyRequired", Culture);
        public static string RoleDescriptionLength => ResourceManager.GetString("RoleDescriptionLength", Culture);
        public static string RoleDescriptionRequired => ResourceManager.GetString("RoleDescriptionRequired", Culture);
        public static string RoleDoesNotExist => ResourceManager.GetString("RoleDoesNotExist", Culture);
        public static string RoleNameExists => ResourceManager.GetString("RoleNameExists", Culture);
        public static string RoleNameLength => ResourceManager.GetString("RoleNameLength", Culture);
        public static string RoleNameRequired => ResourceManager.GetString("RoleNameRequired", Culture);
        public static string UpdateAdministratorError => ResourceManager.GetString("UpdateAdministratorError", Culture);
        public static string UpdateAdministratorRoleError => ResourceManager.GetString("UpdateAdministratorRoleError", Culture);
        /// <summary>
        /// Like the others, the result depends on Culture at the moment of reading. A message read
        /// once and stored keeps its language even if Culture changes later.
        /// </summary>
        public static string UserAuthenticationFailed => ResourceManager.GetString("UserAuthenticationFailed", Culture);
        public static string UserDescriptionLength => ResourceManager.GetString("UserDescriptionLength", Culture);
        public static string UserDescriptionRequired => ResourceManager.GetString("UserDescriptionRequired", Culture);
        public static string UserDisabled => ResourceManager.GetString("UserDisabled", Culture);
        public static string UserDoesNotExist => ResourceManager.GetString("UserDoesNotExist", Culture);
        public static string UserLockedOut => ResourceManager.GetString("UserLockedOut", Culture);
        public static string UserNameExists => ResourceManager.GetString("UserNameExists", Culture);
        public static string UserNameLength => ResourceManager.GetString("UserNameLength", Culture);
        /// <summary>
        /// An unknown key yields null rather than an exception. A missing resx entry therefore
        /// shows up as a null message at the caller.
        /// </summary>
        public static string UserNameRequired => ResourceManager.GetString("UserNameRequired", Culture);
    }
}
