/*
 * Holds one agent's state as a bindable model that views can observe. Every property setter
 * compares the incoming value with its private backing field and returns early when they are
 * equal. Otherwise it stores the value and raises PropertyChanged with the property's name as a
 * string literal. No property reads or depends on another, so properties can be set in any order.
 * ToAgent converts the whole model into the service-side Agent type through AutoMapper.
 * GetBackupClientVersionNumber parses the stored version text afresh on each call.
 */
using System.ComponentModel;
using ManagementServer.ManagementService;

namespace ManagementServer.ViewModel.AgentsAndGroups {
  /// <summary>
  /// Change notification is raised only when a value really differs, so repeating an assignment
  /// with the same value leaves bound views untouched. Because fields start at their type defaults,
  /// setting AgentId to 0 or IsConnected to false on a fresh instance fires no event.
  /// </summary>
  public class AgentModel : IAgentModel, INotifyPropertyChanged {
    /// <summary>
    /// Until a setter runs, the backing fields hold defaults: numbers are 0, the Guid is
    /// Guid.Empty, strings are null, DateTime values are DateTime.MinValue, nullables are null and
    /// flags are false.
    /// </summary>
    private long _agentId;
    private System.Guid _agentGuid;
    private string _machineName;
    private string _friendlyName;
    private long _groupId;
    private System.DateTime _creationDate;
    private System.DateTime _lastActivityDate;
    /// <summary>
    /// In these nullable fields, null stands for "no value reported", which is distinct from any
    /// real date, status or number.
    /// </summary>
    private System.Nullable<System.DateTime> _lastModified;
    private System.Nullable<System.DateTime> _lastReportedJobHistoryDate;
    private System.Nullable<System.DateTime> _lastReportedBackupJobDate;
    private System.Nullable<byte> _lastReportedBackupJobStatus;
    private bool _isNsServiceAvailable;
    private bool _isConnected;
    private string _latestNote;
    private string _ipAddress;
    private System.Nullable<int> _operatingSystemPlatformId;
    private string _operatingSystemName;
    private string _operatingSystemEdition;
    private string _operatingSystemServicePack;
    private System.Nullable<int> _operatingSystemArchitecture;
    private string _operatingSystemVersion;
    private string _backupClientType;
    private string _backupClientVersionNumber;
    private string _backupClientLicenseType;
    private string _backupClientLicense;
    private System.Nullable<int> _backupClientOemId;
    private string _backupClientXspAccount;
    private bool _deviceSettingsAreReadOnly;
    private bool _supportsTestCredentials;
    private bool _supportsTestEmailSettings;
    private bool _supportsClientJobSynchronization;
    private bool _supportsBackupRestoreEmptyFoldersSetting;
    private bool _supportsNetworkCredentials;
    private bool _supportsMaximumRuntime;
    private bool _supportsAddXspDevice;
    private bool _supportsAddNetworkDevice;
    private bool _supportsGetDevices;
    private bool _supportsUpdateBackupClientLicense;
    private bool _supportsRestartNsService;
    private bool _supportsDiskAndPartitionBackup;
    private bool _supportsVirtualMachineBackupAndRestore;
    private bool _isVirtualizationSupported;

    /// <summary>
    /// Raised synchronously on the thread that runs the setter, once per changed property, after
    /// the backing field already holds the new value.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;

    #region IAgentModel Members

    #region Agent Properties

    public long AgentId {
      get { return _agentId; }
      set {
        // Value comparison on long, so only a different number reaches the store-and-notify steps
        // below.
        if (_agentId == value)
          return;
        _agentId = value;
        // The literal must match the property name exactly. A typo would still update the field,
        // but a listener filtering by name would never see the change.
        OnPropertyChanged("AgentId");
      }
    }

    public System.Guid AgentGuid {
      get { return _agentGuid; }
      set {
        // Guid equality compares all sixteen bytes, so two separately created Guids with the same
        // value count as equal and raise nothing.
        if (_agentGuid == value)
          return;
        _agentGuid = value;
        OnPropertyChanged("AgentGuid");
      }
    }

    public string MachineName {
      get { return _machineName; }
      set {
        // The static string.Equals is ordinal, case-sensitive and null-tolerant. Two nulls are
        // equal and raise nothing. Null versus "" differs and raises an event, as does "PC1"
        // versus "pc1".
        if (string.Equals(_machineName, value))
          return;
        _machineName = value;
        OnPropertyChanged("MachineName");
      }
    }

    public string FriendlyName {
      get { return _friendlyName; }
      set {
        if (string.Equals(_friendlyName, value))
          return;
        _friendlyName = value;
        OnPropertyChanged("FriendlyName");
      }
    }

    public long GroupId {
      get { return _groupId; }
      set {
        if (_groupId == value)
          return;
        _groupId = value;
        OnPropertyChanged("GroupId");
      }
    }

    public System.DateTime CreationDate {
      get { return _creationDate; }
      set {
        // DateTime equality compares only Ticks and ignores Kind. A UTC value and a Local value
        // with the same ticks therefore count as equal, no event fires, and the stored Kind stays
        // the old one.
        if (System.DateTime.Equals(_creationDate, value))
          return;
        _creationDate = value;
        OnPropertyChanged("CreationDate");
      }
    }

    public System.DateTime LastActivityDate {
      get { return _lastActivityDate; }
      set {
        if (System.DateTime.Equals(_lastActivityDate, value))
          return;
        _lastActivityDate = value;
        OnPropertyChanged("LastActivityDate");
      }
    }

    public System.Nullable<System.DateTime> LastModified {
      get { return _lastModified; }
      set {
        // Nullable.Equals treats two nulls as equal, a null paired with a value as unequal, and
        // otherwise compares the dates with DateTime rules. Clearing a set date to null therefore
        // raises the event, and clearing it again does not.
        if (System.Nullable.Equals(_lastModified, value))
          return;
        _lastModified = value;
        OnPropertyChanged("LastModified");
      }
    }

    public System.Nullable<System.DateTime> LastReportedJobHistoryDate {
      get { return _lastReportedJobHistoryDate; }
      set {
        if (System.Nullable.Equals(_lastReportedJobHistoryDate, value))
          return;
        _lastReportedJobHistoryDate = value;
        OnPropertyChanged("LastReportedJobHistoryDate");
      }
    }

    public System.Nullable<System.DateTime> LastReportedBackupJobDate {
      get { return _lastReportedBackupJobDate; }
      set {
        if (System.Nullable.Equals(_lastReportedBackupJobDate, value))
          return;
        _lastReportedBackupJobDate = value;
        OnPropertyChanged("LastReportedBackupJobDate");
      }
    }

    /// <summary>
    /// The status is a nullable byte, so 0 is a real reported status that differs from null. Moving
    /// from null to 0 raises the event.
    /// </summary>
    public System.Nullable<byte> LastReportedBackupJobStatus {
      get { return _lastReportedBackupJobStatus; }
      set {
        if (System.Nullable.Equals(_lastReportedBackupJobStatus, value))
          return;
        _lastReportedBackupJobStatus = value;
        OnPropertyChanged("LastReportedBackupJobStatus");
      }
    }

    /// <summary>
    /// Boolean flags compare with ==, so only a true/false flip notifies.
    /// </summary>
    public bool IsNsServiceAvailable {
      get { return _isNsServiceAvailable; }
      set {
        if (_isNsServiceAvailable == value)
          return;
        _isNsServiceAvailable = value;
        OnPropertyChanged("IsNsServiceAvailable");
      }
    }

    public bool IsConnected {
      get { return _isConnected; }
      set {
        if (_isConnected == value)
          return;
        _isConnected = value;
        OnPropertyChanged("IsConnected");
      }
    }

    public string LatestNote {
      get { return _latestNote; }
      set {
        if (string.Equals(_latestNote, value))
          return;
        _latestNote = value;
        OnPropertyChanged("LatestNote");
      }
    }

    /// <summary>
    /// The address is kept as plain text with no parsing or format check. Any string, including an
    /// empty one, is stored as given.
    /// </summary>
    public string IpAddress {
      get { return _ipAddress; }
      set {
        if (string.Equals(_ipAddress, value))
          return;
        _ipAddress = value;
        OnPropertyChanged("IpAddress");
      }
    }

    public System.Nullable<int> OperatingSystemPlatformId {
      get { return _operatingSystemPlatformId; }
      set {
        if (System.Nullable.Equals(_operatingSystemPlatformId, value))
          return;
        _operatingSystemPlatformId = value;
        OnPropertyChanged("OperatingSystemPlatformId");
      }
    }

    public string OperatingSystemName {
      get { return _operatingSystemName; }
      set {
        if (string.Equals(_operatingSystemName, value))
          return;
        _operatingSystemName = value;
        OnPropertyChanged("OperatingSystemName");
      }
    }

    public string OperatingSystemEdition {
      get { return _operatingSystemEdition; }
      set {
        if (string.Equals(_operatingSystemEdition, value))
          return;
        _operatingSystemEdition = value;
        OnPropertyChanged("OperatingSystemEdition");
      }
    }

    public string OperatingSystemServicePack {
      get { return _operatingSystemServicePack; }
      set {
        if (string.Equals(_operatingSystemServicePack, value))
          return;
        _operatingSystemServicePack = value;
        OnPropertyChanged("OperatingSystemServicePack");
      }
    }

    /// <summary>
    /// Like the platform id, this is an int code kept as-is. Null and 0 are different values here,
    /// so switching between them notifies.
    /// </summary>
    public System.Nullable<int> OperatingSystemArchitecture {
      get { return _operatingSystemArchitecture; }
      set {
        if (System.Nullable.Equals(_operatingSystemArchitecture, value))
          return;
        _operatingSystemArchitecture = value;
        OnPropertyChanged("OperatingSystemArchitecture");
      }
    }

    public string OperatingSystemVersion {
      get { return _operatingSystemVersion; }
      set {
        if (string.Equals(_operatingSystemVersion, value))
          return;
        _operatingSystemVersion = value;
        OnPropertyChanged("OperatingSystemVersion");
      }
    }

    public string BackupClientType {
      get { return _backupClientType; }
      set {
        if (string.Equals(_backupClientType, value))
          return;
        _backupClientType = value;
        OnPropertyChanged("BackupClientType");
      }
    }

    /// <summary>
    /// Free text here, but GetBackupClientVersionNumber parses it. A value that is not a dotted
    /// numeric version is accepted by this setter and only fails when it is parsed.
    /// </summary>
    public string BackupClientVersionNumber {
      get { return _backupClientVersionNumber; }
      set {
        if (string.Equals(_backupClientVersionNumber, value))
          return;
        _backupClientVersionNumber = value;
        OnPropertyChanged("BackupClientVersionNumber");
      }
    }

    public string BackupClientLicenseType {
      get { return _backupClientLicenseType; }
      set {
        if (string.Equals(_backupClientLicenseType, value))
          return;
        _backupClientLicenseType = value;
        OnPropertyChanged("BackupClientLicenseType");
      }
    }

    public string BackupClientLicense {
      get { return _backupClientLicense; }
      set {
        if (string.Equals(_backupClientLicense, value))
          return;
        _backupClientLicense = value;
        OnPropertyChanged("BackupClientLicense");
      }
    }

    /// <summary>
    /// Same null-aware comparison as the other nullable ints; setting null on a fresh instance
    /// raises nothing.
    /// </summary>
    public System.Nullable<int> BackupClientOemId {
      get { return _backupClientOemId; }
      set {
        if (System.Nullable.Equals(_backupClientOemId, value))
          return;
        _backupClientOemId = value;
        OnPropertyChanged("BackupClientOemId");
      }
    }

    public string BackupClientXspAccount {
      get { return _backupClientXspAccount; }
      set {
        if (string.Equals(_backupClientXspAccount, value))
          return;
        _backupClientXspAccount = value;
        OnPropertyChanged("BackupClientXspAccount");
      }
    }

    /// <summary>
    /// The setting and capability flags below use the same compare-then-notify pattern and do not
    /// affect one another. Updating several flags from one source produces one event per flag whose
    /// value actually changed.
    /// </summary>
    public bool DeviceSettingsAreReadOnly {
      get { return _deviceSettingsAreReadOnly; }
      set {
        if (_deviceSettingsAreReadOnly == value)
          return;
        _deviceSettingsAreReadOnly = value;
        OnPropertyChanged("DeviceSettingsAreReadOnly");
      }
    }

    /// <summary>
    /// Every Supports flag is false by default, so a model that was never filled in reports none of
    /// these capabilities.
    /// </summary>
    public bool SupportsTestCredentials {
      get { return _supportsTestCredentials; }
      set {
        if (_supportsTestCredentials == value)
          return;
        _supportsTestCredentials = value;
        OnPropertyChanged("SupportsTestCredentials");
      }
    }

    public bool SupportsTestEmailSettings {
      get { return _supportsTestEmailSettings; }
      set {
        if (_supportsTestEmailSettings == value)
          return;
        _supportsTestEmailSettings = value;
        OnPropertyChanged("SupportsTestEmailSettings");
      }
    }

    public bool SupportsClientJobSynchronization {
      get { return _supportsClientJobSynchronization; }
      set {
        if (_supportsClientJobSynchronization == value)
          return;
        _supportsClientJobSynchronization = value;
        OnPropertyChanged("SupportsClientJobSynchronization");
      }
    }

    public bool SupportsBackupRestoreEmptyFoldersSetting {
      get { return _supportsBackupRestoreEmptyFoldersSetting; }
      set {
        if (_supportsBackupRestoreEmptyFoldersSetting == value)
          return;
        _supportsBackupRestoreEmptyFoldersSetting = value;
        OnPropertyChanged("SupportsBackupRestoreEmptyFoldersSetting");
      }
    }

    public bool SupportsNetworkCredentials {
      get { return _supportsNetworkCredentials; }
      set {
        if (_supportsNetworkCredentials == value)
          return;
        _supportsNetworkCredentials = value;
        OnPropertyChanged("SupportsNetworkCredentials");
      }
    }

    public bool SupportsMaximumRuntime {
      get { return _supportsMaximumRuntime; }
      set {
        if (_supportsMaximumRuntime == value)
          return;
        _supportsMaximumRuntime = value;
        OnPropertyChanged("SupportsMaximumRuntime");
      }
    }

    public bool SupportsAddXspDevice {
      get { return _supportsAddXspDevice; }
      set {
        if (_supportsAddXspDevice == value)
          return;
        _supportsAddXspDevice = value;
        OnPropertyChanged("SupportsAddXspDevice");
      }
    }

    public bool SupportsAddNetworkDevice {
      get { return _supportsAddNetworkDevice; }
      set {
        if (_supportsAddNetworkDevice == value)
          return;
        _supportsAddNetworkDevice = value;
        OnPropertyChanged("SupportsAddNetworkDevice");
      }
    }

    public bool SupportsGetDevices {
      get { return _supportsGetDevices; }
      set {
        if (_supportsGetDevices == value)
          return;
        _supportsGetDevices = value;
        OnPropertyChanged("SupportsGetDevices");
      }
    }

    public bool SupportsUpdateBackupClientLicense {
      get { return _supportsUpdateBackupClientLicense; }
      set {
        if (_supportsUpdateBackupClientLicense == value)
          return;
        _supportsUpdateBackupClientLicense = value;
        OnPropertyChanged("SupportsUpdateBackupClientLicense");
      }
    }

    public bool SupportsRestartNsService {
      get { return _supportsRestartNsService; }
      set {
        if (_supportsRestartNsService == value)
          return;
        _supportsRestartNsService = value;
        OnPropertyChanged("SupportsRestartNsService");
      }
    }

    public bool SupportsDiskAndPartitionBackup {
      get { return _supportsDiskAndPartitionBackup; }
      set {
        if (_supportsDiskAndPartitionBackup == value)
          return;
        _supportsDiskAndPartitionBackup = value;
        OnPropertyChanged("SupportsDiskAndPartitionBackup");
      }
    }

    public bool SupportsVirtualMachineBackupAndRestore {
      get { return _supportsVirtualMachineBackupAndRestore; }
      set {
        if (_supportsVirtualMachineBackupAndRestore == value)
          return;
        _supportsVirtualMachineBackupAndRestore = value;
        OnPropertyChanged("SupportsVirtualMachineBackupAndRestore");
      }
    }

    /// <summary>
    /// This flag is separate from SupportsVirtualMachineBackupAndRestore. Neither setter touches
    /// the other, so they can hold different values.
    /// </summary>
    public bool IsVirtualizationSupported {
      get { return _isVirtualizationSupported; }
      set {
        if (_isVirtualizationSupported == value)
          return;
        _isVirtualizationSupported = value;
        OnPropertyChanged("IsVirtualizationSupported");
      }
    }

    #endregion //Agent Properties

    /// <summary>
    /// Uses AutoMapper's static Mapper with the source typed as IAgentModel, so a map from
    /// IAgentModel to Agent must be configured before this call. Without that map AutoMapper throws
    /// instead of returning an Agent. Each call builds a new Agent, and no event is raised.
    /// </summary>
    public Agent ToAgent() {
      return AutoMapper.Mapper.Map<IAgentModel, Agent>(this);
    }

    #endregion //IAgentModel Members

    /// <summary>
    /// System.Version parsing needs two to four numeric components. For example, "6.2.1" gives
    /// Major 6, Minor 2, Build 1 and Revision -1. A null value throws ArgumentNullException, "6"
    /// throws ArgumentException, and "6.x" throws FormatException, so callers must handle these
    /// cases or ensure the string is valid. The result is built anew on each call and is not
    /// cached.
    /// </summary>
    public System.Version GetBackupClientVersionNumber() {
      return new System.Version(BackupClientVersionNumber);
    }

    /// <summary>
    /// Virtual, so a derived class can override it to add work around each notification. Every
    /// setter routes through here with its own property name.
    /// </summary>
    protected virtual void OnPropertyChanged(string propertyName) {
      // The delegate is copied to a local first so the null check and the invocation use the same
      // delegate, even if the last subscriber detaches in between.
      var handler = PropertyChanged;
      // With no subscribers the handler is null and the change is stored silently. Each raise
      // allocates a fresh PropertyChangedEventArgs.
      if (handler != null)
        handler(this, new PropertyChangedEventArgs(propertyName));
    }
  }
}
