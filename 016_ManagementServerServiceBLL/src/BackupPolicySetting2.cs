/*
 * Carries one backup policy's settings between the service's data contract and three database
 * record types: global, group and agent policy settings. The static ConvertToBackupPolicySetting
 * overloads read a record into a new object. They turn stored bytes into enums and stored size
 * strings into numbers. The ConvertTo…Settings methods build a fresh record in the other direction
 * and encrypt the passwords and the secret key. The ApplyChanges overloads write onto a record
 * that already exists. The typed Equals overloads compare an object with a record field by field,
 * and Equals(object) picks one of them by runtime type. Credential text read from a record is kept
 * in its stored form, and that is what lets ApplyChanges tell an unchanged secret from a new one.
 */
using System;
using System.Runtime.Serialization;

namespace ManagementServer.Service.BLL
{
    /// <summary>
    /// Re-declares six inherited properties with new, so the member a caller reaches depends on the
    /// static type of its reference. Code holding the object as BackupPolicySetting sees the
    /// inherited members. Code here, typed as BackupPolicySetting2, uses the ones declared in this
    /// class. The conversion, comparison and ApplyChanges methods are also declared new rather than
    /// overridden, so a call made through a base-typed reference does not reach them.
    /// </summary>
    [DataContract]
    public class BackupPolicySetting2 : BackupPolicySetting
    {
        /// <summary>
        /// Gives a new object a non-null subject, so it serializes and compares with an empty
        /// string there rather than null. The other re-declared properties keep their type
        /// defaults: the zero value for the enums and null for the two nullable retention members.
        /// </summary>
        public BackupPolicySetting2()
        {
            // This assignment reaches only the EmailSubject declared in this class; an inherited
            // member of the same name keeps whatever default the base class gives it.
            this.EmailSubject =  string.Empty;
        }

        /// <summary>
        /// Carried in the data contract under the name BackupVerify2 rather than the property name,
        /// so a peer must use that name to send or read this value. The converters fill it from the
        /// record's BackupVerify byte and write it back as a byte.
        /// </summary>
        [DataMember(Name="BackupVerify2")]
        public new BackupVerifyMode BackupVerify { get; set; }

        /// <summary>
        /// Read from the record's AfterBackupAction byte with a plain enum cast. Any byte is
        /// accepted, even one that matches no named member, because the cast does no range check.
        /// </summary>
        [DataMember]
        public new AfterBackupAction AfterBackupAction { get; set; }

        /// <summary>
        /// The write paths replace null with an empty string, so a record built or updated here
        /// never receives null for the subject even if a client sends none.
        /// </summary>
        [DataMember]
        public new string EmailSubject { get; set; }

        /// <summary>
        /// Stored as a byte in the records; the record overloads of Equals cast it back to byte, so
        /// only the numeric values need to match.
        /// </summary>
        [DataMember]
        public new SMTPServerType EmailServerType { get; set; }

        /// <summary>
        /// Null stands for a null RetentionType column. The converters keep null as null in both
        /// directions, and the lifted == in Equals treats two nulls as equal.
        /// </summary>
        [DataMember]
        public new RetentionTypes? RetentionType { get; set; }

        /// <summary>
        /// Copied to and from the record's RetentionPeriod with no conversion. Equals widens it to
        /// int? before comparing, which gives the same result as comparing the two bytes, nulls
        /// included.
        /// </summary>
        [DataMember]
        public new byte? RetentionPeriod { get; set; }

        /// <summary>
        /// Builds a new object from a global policy record. Byte columns become enums, and the
        /// nullable ExcludeAttributes and RetentionType bytes keep null as null. The two size
        /// strings are parsed into numbers. Every other column, including the stored passwords and
        /// secret key, is copied as it is with no decrypt step. The group and agent overloads below
        /// apply the same mapping to their own record types.
        /// </summary>
        public static new BackupPolicySetting2 ConvertToBackupPolicySetting(ManagementServer.Database.Model.policy_settings s)
        {
            // A null record gives a null result rather than an empty settings object, so callers
            // must test what comes back before using it.
            if (s == null)
                return null;

            // Inside this initializer, BackupVerify, AfterBackupAction, EmailServerType and
            // EmailSubject bind to the properties declared in this class, because the object being
            // initialized is typed BackupPolicySetting2. The inherited members of those names are
            // left at their defaults.
            BackupPolicySetting2 c = new BackupPolicySetting2
            {
                PolicyId = s.PolicyId,
                BackupACL = s.BackupACL,
                BackupCompressFiles = s.BackupCompressFiles,
                BackupDeviceDLMEnable = s.BackupDeviceDLMEnable,
                BackupEjectMedia = s.BackupEjectMedia,
                BackupEnableVSS = s.BackupEnableVSS,
                BackupEncryptFiles = s.BackupEncryptFiles,
                BackupForceDatabaseFull = s.BackupForceDatabaseFull,
                BackupType = (BackupType)s.BackupType,
                BackupVerify = (BackupVerifyMode)s.BackupVerify,
                BackupWriteMode = (BackupWriteMode)s.BackupWriteMode,
                AfterBackupAction = (AfterBackupAction)s.AfterBackupAction,
                BackupEmptyFolders = s.BackupEmptyFolders,
                ChunkSize = s.ChunkSize,
                DateAccessedEnd = s.DateAccessedEnd,
                DateAccessedStart = s.DateAccessedStart,
                DateCreatedEnd = s.DateCreatedEnd,
                DateCreatedStart = s.DateCreatedStart,
                DateModifiedEnd = s.DateModifiedEnd,
                DateModifiedStart = s.DateModifiedStart,
                EmailLog = s.EmailLog,
                EmailLogAttachment = s.EmailLogAttachment,
                EmailServerType = (SMTPServerType)s.EmailServerType,
                EmailRetries = s.EmailRetries,
                EmailTimeout = s.EmailTimeout,
                EmailSendCc = s.EmailSendCc,
                EmailSendFrom = s.EmailSendFrom,
                EmailSendName = s.EmailSendName,
                EmailSendTo = s.EmailSendTo,
                EmailSMTPAuthenticate = s.EmailSMTPAuthenticate,
                EmailSMTPHost = s.EmailSMTPHost,
                EmailSMTPPassword = s.EmailSMTPPassword,
                EmailSMTPPort = s.EmailSMTPPort,
                EmailSMTPUserName = s.EmailSMTPUserName,
                EmailSubject = s.EmailSubject,
                EmailUseSsl = s.EmailUseSsl,
            };
            // ot is reused for the EncryptionType and RetentionType columns further down, so each
            // read into it must stay directly before the assignment that uses it.
            byte? ot = s.ExcludeAttributes;
            // The explicit null test keeps a null column null. Any other byte, for example 3,
            // becomes (ExcludeAttributes)3 with no check that it is a defined flag combination.
            c.ExcludeAttributes = (ot == null ? (ExcludeAttributes?)null : (ExcludeAttributes)ot);
            c.ExcludeMask = s.ExcludeMask;
            // Null, empty or whitespace-only text gives null. Any other text is parsed by
            // Convert.ToDecimal with the current culture, and the cast to long? then truncates
            // toward zero: "2048" gives 2048 and "2048.9" gives 2048. Text that is not a number
            // throws FormatException. A value outside the long range throws OverflowException at
            // the cast.
            c.FileSizeMax = (long?)((string.IsNullOrWhiteSpace(s.FileSizeMax)) ? (decimal?)null : Convert.ToDecimal(s.FileSizeMax));
            // Parsed in the same way as FileSizeMax and independently of it. Negative text such as
            // "-5" is kept as -5, and nothing here checks the two bounds against each other.
            c.FileSizeMin = (long?)((string.IsNullOrWhiteSpace(s.FileSizeMin)) ? (decimal?)null : Convert.ToDecimal(s.FileSizeMin));
            c.IncludeMask = s.IncludeMask;
            // The LogWriteOption column maps to the LogMode enum. Like LogNotifyOption, it takes
            // any byte through an unchecked enum cast.
            c.LogNotifyOption = (LogNotifyOption)s.LogNotifyOption;
            c.LogWriteOption = (LogMode)s.LogWriteOption;
            c.PrintLog = s.PrintLog;
            c.RunAfter = s.RunAfter;
            c.RunAsDomain = s.RunAsDomain;
            c.RunAsLoggedIn = s.RunAsLoggedIn;
            // Credential fields such as this are copied in their stored form. The object therefore
            // ends up holding exactly what the record holds, and the record overloads of Equals
            // depend on that.
            c.RunAsPassword = s.RunAsPassword;
            c.RunAsUser = s.RunAsUser;
            c.RunBefore = s.RunBefore;
            c.NetworkCredentialsDomain = s.NetworkCredentialsDomain;
            c.NetworkCredentialsUser = s.NetworkCredentialsUser;
            c.NetworkCredentialsPassword = s.NetworkCredentialsPassword;
            // The secret key is also copied unchanged, with no decryption, alongside the three
            // passwords.
            c.SecretKey = s.SecretKey;
            c.VirusEnabled = s.VirusEnabled;
            // VirusAction goes through the same unchecked byte-to-enum cast as the other enum
            // columns.
            c.VirusAction = (VirusInfectedFileAction)s.VirusAction;
            c.DRImageType = s.DRImageType;
            c.DRBaseImageFilePath = s.DRBaseImageFilePath;
            // EncryptionType must be non-null in the record. .Value throws
            // InvalidOperationException on a null column before the enum cast is reached, so the
            // whole conversion fails.
            ot = s.EncryptionType;
            c.EncryptionType = (EncryptionType)ot.Value;
            // ot now holds the RetentionType column. As with ExcludeAttributes, null stays null
            // and any other byte is cast to RetentionTypes without validation.
            ot = s.RetentionType;
            c.RetentionType = (ot == null ? (RetentionTypes?)null : (RetentionTypes)ot);
            // Both sides are byte?, so both a value and null pass through unchanged.
            c.RetentionPeriod = s.RetentionPeriod;
            // The returned object holds copies of the column values and no reference to s itself.
            return c;

        }

        /// <summary>
        /// Group counterpart of the converter above, with the same casts, parsing and
        /// preconditions. The record's GroupId is not read, so a caller writing the result back
        /// with ConvertToGroupPolicySettings must supply the group id again.
        /// </summary>
        public static new BackupPolicySetting2 ConvertToBackupPolicySetting(ManagementServer.Database.Model.group_policy_settings s)
        {
            // A null group record likewise yields null.
            if (s == null)
                return null;

            // As in the global converter, the re-declared properties in this initializer are the
            // ones on BackupPolicySetting2.
            BackupPolicySetting2 c = new BackupPolicySetting2
            {
                PolicyId = s.PolicyId,
                BackupACL = s.BackupACL,
                BackupCompressFiles = s.BackupCompressFiles,
                BackupDeviceDLMEnable = s.BackupDeviceDLMEnable,
                BackupEjectMedia = s.BackupEjectMedia,
                BackupEnableVSS = s.BackupEnableVSS,
                BackupEncryptFiles = s.BackupEncryptFiles,
                BackupForceDatabaseFull = s.BackupForceDatabaseFull,
                BackupType = (BackupType)s.BackupType,
                BackupVerify = (BackupVerifyMode)s.BackupVerify,
                BackupWriteMode = (BackupWriteMode)s.BackupWriteMode,
                AfterBackupAction = (AfterBackupAction)s.AfterBackupAction,
                BackupEmptyFolders = s.BackupEmptyFolders,
                ChunkSize = s.ChunkSize,
                DateAccessedEnd = s.DateAccessedEnd,
                DateAccessedStart = s.DateAccessedStart,
                DateCreatedEnd = s.DateCreatedEnd,
                DateCreatedStart = s.DateCreatedStart,
                DateModifiedEnd = s.DateModifiedEnd,
                DateModifiedStart = s.DateModifiedStart,
                EmailLog = s.EmailLog,
                EmailLogAttachment = s.EmailLogAttachment,
                EmailServerType = (SMTPServerType)s.EmailServerType,
                EmailRetries = s.EmailRetries,
                EmailTimeout = s.EmailTimeout,
                EmailSendCc = s.EmailSendCc,
                EmailSendFrom = s.EmailSendFrom,
                EmailSendName = s.EmailSendName,
                EmailSendTo = s.EmailSendTo,
                EmailSMTPAuthenticate = s.EmailSMTPAuthenticate,
                EmailSMTPHost = s.EmailSMTPHost,
                EmailSMTPPassword = s.EmailSMTPPassword,
                EmailSMTPPort = s.EmailSMTPPort,
                EmailSMTPUserName = s.EmailSMTPUserName,
                EmailSubject = s.EmailSubject,
                EmailUseSsl = s.EmailUseSsl,
            };
            // ot carries ExcludeAttributes first and is then reassigned for EncryptionType and
            // RetentionType.
            byte? ot = s.ExcludeAttributes;
            c.ExcludeAttributes = (ot == null ? (ExcludeAttributes?)null : (ExcludeAttributes)ot);
            c.ExcludeMask = s.ExcludeMask;
            // The same parse-then-truncate rule applies. Decimal parsing accepts group separators
            // and surrounding white space, so under an en-US culture " 1,024 " becomes 1024.
            c.FileSizeMax = (long?)((string.IsNullOrWhiteSpace(s.FileSizeMax)) ? (decimal?)null : Convert.ToDecimal(s.FileSizeMax));
            c.FileSizeMin = (long?)((string.IsNullOrWhiteSpace(s.FileSizeMin)) ? (decimal?)null : Convert.ToDecimal(s.FileSizeMin));
            c.IncludeMask = s.IncludeMask;
            c.LogNotifyOption = (LogNotifyOption)s.LogNotifyOption;
            c.LogWriteOption = (LogMode)s.LogWriteOption;
            c.PrintLog = s.PrintLog;
            c.RunAfter = s.RunAfter;
            c.RunAsDomain = s.RunAsDomain;
            c.RunAsLoggedIn = s.RunAsLoggedIn;
            c.RunAsPassword = s.RunAsPassword;
            c.RunAsUser = s.RunAsUser;
            c.RunBefore = s.RunBefore;
            c.NetworkCredentialsDomain = s.NetworkCredentialsDomain;
            c.NetworkCredentialsUser = s.NetworkCredentialsUser;
            c.NetworkCredentialsPassword = s.NetworkCredentialsPassword;
            c.SecretKey = s.SecretKey;
            c.VirusEnabled = s.VirusEnabled;
            c.VirusAction = (VirusInfectedFileAction)s.VirusAction;
            c.DRImageType = s.DRImageType;
            c.DRBaseImageFilePath = s.DRBaseImageFilePath;
            // A group record with a null EncryptionType throws here, exactly as a global record
            // does.
            ot = s.EncryptionType;
            c.EncryptionType = (EncryptionType)ot.Value;
            ot = s.RetentionType;
            // A null RetentionType byte gives a null RetentionTypes; any other byte is cast
            // unchecked.
            c.RetentionType = (ot == null ? (RetentionTypes?)null : (RetentionTypes)ot);
            c.RetentionPeriod = s.RetentionPeriod;
            return c;

        }

        /// <summary>
        /// Agent counterpart of the two converters above, with the same mapping and the same
        /// requirement that EncryptionType be non-null. The record's AgentId is not read, so
        /// ConvertToAgentPolicySettings has to be given it again when writing back.
        /// </summary>
        public static new BackupPolicySetting2 ConvertToBackupPolicySetting(ManagementServer.Database.Model.agent_policy_settings s)
        {
            // A null agent record yields null.
            if (s == null)
                return null;

            // The re-declared members bind to this class here, as in the other two converters.
            BackupPolicySetting2 c = new BackupPolicySetting2
            {
                PolicyId = s.PolicyId,
                BackupACL = s.BackupACL,
                BackupCompressFiles = s.BackupCompressFiles,
                BackupDeviceDLMEnable = s.BackupDeviceDLMEnable,
                BackupEjectMedia = s.BackupEjectMedia,
                BackupEnableVSS = s.BackupEnableVSS,
                BackupEncryptFiles = s.BackupEncryptFiles,
                BackupForceDatabaseFull = s.BackupForceDatabaseFull,
                BackupType = (BackupType)s.BackupType,
                BackupVerify = (BackupVerifyMode)s.BackupVerify,
                BackupWriteMode = (BackupWriteMode)s.BackupWriteMode,
                AfterBackupAction = (AfterBackupAction)s.AfterBackupAction,
                BackupEmptyFolders = s.BackupEmptyFolders,
                ChunkSize = s.ChunkSize,
                DateAccessedEnd = s.DateAccessedEnd,
                DateAccessedStart = s.DateAccessedStart,
                DateCreatedEnd = s.DateCreatedEnd,
                DateCreatedStart = s.DateCreatedStart,
                DateModifiedEnd = s.DateModifiedEnd,
                DateModifiedStart = s.DateModifiedStart,
                EmailLog = s.EmailLog,
                EmailLogAttachment = s.EmailLogAttachment,
                EmailServerType = (SMTPServerType)s.EmailServerType,
                EmailRetries = s.EmailRetries,
                EmailTimeout = s.EmailTimeout,
                EmailSendCc = s.EmailSendCc,
                EmailSendFrom = s.EmailSendFrom,
                EmailSendName = s.EmailSendName,
                EmailSendTo = s.EmailSendTo,
                EmailSMTPAuthenticate = s.EmailSMTPAuthenticate,
                EmailSMTPHost = s.EmailSMTPHost,
                EmailSMTPPassword = s.EmailSMTPPassword,
                EmailSMTPPort = s.EmailSMTPPort,
                EmailSMTPUserName = s.EmailSMTPUserName,
                EmailSubject = s.EmailSubject,
                EmailUseSsl = s.EmailUseSsl,
            };
            // The same nullable handling as in the other converters: a null ExcludeAttributes
            // stays null.
            byte? ot = s.ExcludeAttributes;
            c.ExcludeAttributes = (ot == null ? (ExcludeAttributes?)null : (ExcludeAttributes)ot);
            c.ExcludeMask = s.ExcludeMask;
            // Whitespace-only text is treated as no limit. For example "  " gives null, while
            // "100.7" gives 100.
            c.FileSizeMax = (long?)((string.IsNullOrWhiteSpace(s.FileSizeMax)) ? (decimal?)null : Convert.ToDecimal(s.FileSizeMax));
            c.FileSizeMin = (long?)((string.IsNullOrWhiteSpace(s.FileSizeMin)) ? (decimal?)null : Convert.ToDecimal(s.FileSizeMin));
            c.IncludeMask = s.IncludeMask;
            c.LogNotifyOption = (LogNotifyOption)s.LogNotifyOption;
            c.LogWriteOption = (LogMode)s.LogWriteOption;
            c.PrintLog = s.PrintLog;
            c.RunAfter = s.RunAfter;
            c.RunAsDomain = s.RunAsDomain;
            c.RunAsLoggedIn = s.RunAsLoggedIn;
            c.RunAsPassword = s.RunAsPassword;
            c.RunAsUser = s.RunAsUser;
            c.RunBefore = s.RunBefore;
            c.NetworkCredentialsDomain = s.NetworkCredentialsDomain;
            c.NetworkCredentialsUser = s.NetworkCredentialsUser;
            c.NetworkCredentialsPassword = s.NetworkCredentialsPassword;
            c.SecretKey = s.SecretKey;
            c.VirusEnabled = s.VirusEnabled;
            c.VirusAction = (VirusInfectedFileAction)s.VirusAction;
            c.DRImageType = s.DRImageType;
            c.DRBaseImageFilePath = s.DRBaseImageFilePath;
            ot = s.EncryptionType;
            // .Value makes a non-null EncryptionType column a precondition for reading an agent
            // record.
            c.EncryptionType = (EncryptionType)ot.Value;
            ot = s.RetentionType;
            // RetentionType keeps null as null, as in the other two converters.
            c.RetentionType = (ot == null ? (RetentionTypes?)null : (RetentionTypes)ot);
            c.RetentionPeriod = s.RetentionPeriod;
            return c;

        }

        /// <summary>
        /// Accepts any of the three record types or another BackupPolicySetting2 and passes it to
        /// the matching typed overload. Anything else gives false, including an instance of
        /// BackupPolicySetting that is not a BackupPolicySetting2.
        /// </summary>
        public override bool Equals(object obj)
        {
            // Null gives false, consistent with the null checks in every typed overload.
            if (obj == null)
                return false;

            // Rejecting all other types first means the unconditional cast at the end only ever
            // receives a BackupPolicySetting2.
            if (!(obj is ManagementServer.Database.Model.policy_settings)
                && !(obj is ManagementServer.Database.Model.group_policy_settings)
                && !(obj is ManagementServer.Database.Model.agent_policy_settings)
                && !(obj is BackupPolicySetting2))
                return false;

            // Pattern matching produces a variable of the record type, so overload resolution
            // chooses Equals(policy_settings) and does not call this method again. Passing obj
            // itself would select Equals(object) and recurse without end.
            if (obj is ManagementServer.Database.Model.policy_settings policySettings)
                return Equals(policySettings);
            // The same typed dispatch, here for a group record.
            if (obj is ManagementServer.Database.Model.group_policy_settings groupPolicySettings)
                return Equals(groupPolicySettings);
            // The same typed dispatch, here for an agent record.
            if (obj is ManagementServer.Database.Model.agent_policy_settings agentPolicySettings)
                return Equals(agentPolicySettings);
            // The explicit cast selects Equals(BackupPolicySetting2), and the type check above
            // guarantees that the cast succeeds.
            return Equals((BackupPolicySetting2)obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }


        /// <summary>
        /// Compares this object with a global record without building an intermediate object. Enum
        /// properties are cast to byte and compared with the stored bytes, and nullable enums are
        /// compared after the record's byte? is cast up. The size strings are parsed the same way
        /// the converter parses them. The result is true only when every compared field matches,
        /// PolicyId included.
        /// </summary>
        public bool Equals(ManagementServer.Database.Model.policy_settings s)
        {
            // A null record gives false rather than an exception.
            if (s == null)
                return false;

            // && stops at the first mismatch, so later fields are examined only while earlier ones
            // agree. Passwords and the secret key are compared as raw text: an object filled by
            // ConvertToBackupPolicySetting matches its record on those fields, but one holding a
            // freshly typed plain password does not. Null or whitespace size text matches only a
            // null property. Unparsable size text throws FormatException instead of returning
            // false, and a null EncryptionType column throws at .Value. Two nulls compare equal in
            // every nullable comparison.
            return (
                this.PolicyId == s.PolicyId
                && this.BackupACL == s.BackupACL
                && this.BackupCompressFiles == s.BackupCompressFiles
                && this.BackupDeviceDLMEnable == s.BackupDeviceDLMEnable
                && this.BackupEjectMedia == s.BackupEjectMedia
                && this.BackupEnableVSS == s.BackupEnableVSS
                && this.BackupEncryptFiles == s.BackupEncryptFiles
                && this.BackupForceDatabaseFull == s.BackupForceDatabaseFull
                && (byte)this.BackupType == s.BackupType
                && (byte)this.BackupVerify == s.BackupVerify
                && (byte)this.BackupWriteMode == s.BackupWriteMode
                && (byte)this.AfterBackupAction == s.AfterBackupAction
                && this.BackupEmptyFolders == s.BackupEmptyFolders
                && this.ChunkSize == s.ChunkSize
                && this.DateAccessedEnd == s.DateAccessedEnd
                && this.DateAccessedStart == s.DateAccessedStart
                && this.DateCreatedEnd == s.DateCreatedEnd
                && this.DateCreatedStart == s.DateCreatedStart
                && this.DateModifiedEnd == s.DateModifiedEnd
                && this.DateModifiedStart == s.DateModifiedStart
                && this.EmailLog == s.EmailLog
                && this.EmailLogAttachment == s.EmailLogAttachment
                && (byte)this.EmailServerType == s.EmailServerType
                && this.EmailRetries == s.EmailRetries
                && this.EmailTimeout == s.EmailTimeout
                && this.EmailSendCc == s.EmailSendCc
                && this.EmailSendFrom == s.EmailSendFrom
                && this.EmailSendName == s.EmailSendName
                && this.EmailSendTo == s.EmailSendTo
                && this.EmailSMTPAuthenticate == s.EmailSMTPAuthenticate
                && this.EmailSMTPHost == s.EmailSMTPHost
                && this.EmailSMTPPassword == s.EmailSMTPPassword
                && this.EmailSMTPPort == s.EmailSMTPPort
                && this.EmailSubject == s.EmailSubject
                && this.EmailUseSsl == s.EmailUseSsl
                && this.EmailSMTPUserName == s.EmailSMTPUserName
                && this.ExcludeAttributes == (ExcludeAttributes?)s.ExcludeAttributes
                && this.ExcludeMask == s.ExcludeMask
                && this.FileSizeMax == (decimal?)(string.IsNullOrWhiteSpace(s.FileSizeMax) ? (decimal?)null : Convert.ToDecimal(s.FileSizeMax))
                && this.FileSizeMin == (decimal?)(string.IsNullOrWhiteSpace(s.FileSizeMin) ? (decimal?)null : Convert.ToDecimal(s.FileSizeMin))
                && this.IncludeMask == s.IncludeMask
                && (byte)this.LogNotifyOption == s.LogNotifyOption
                && (byte)this.LogWriteOption == s.LogWriteOption
                && this.PrintLog == s.PrintLog
                && this.RunAfter == s.RunAfter
                && this.RunAsDomain == s.RunAsDomain
                && this.RunAsLoggedIn == s.RunAsLoggedIn
                && this.RunAsPassword == s.RunAsPassword
                && this.RunAsUser == s.RunAsUser
                && this.RunBefore == s.RunBefore
                && this.NetworkCredentialsDomain == s.NetworkCredentialsDomain
                && this.NetworkCredentialsUser == s.NetworkCredentialsUser
                && this.NetworkCredentialsPassword == s.NetworkCredentialsPassword
                && this.SecretKey == s.SecretKey
                && this.VirusEnabled == s.VirusEnabled
                && (byte)this.VirusAction == s.VirusAction
                && this.DRImageType == s.DRImageType
                && this.DRBaseImageFilePath == s.DRBaseImageFilePath
                && (byte)this.EncryptionType == s.EncryptionType.Value
                && this.RetentionType == (RetentionTypes?)s.RetentionType
                && this.RetentionPeriod == (int?)s.RetentionPeriod
           );
        }

        /// <summary>
        /// Group version of the record comparison, using the same casts, parsing and throwing
        /// cases. GroupId is not part of the comparison, so the same settings under two different
        /// groups compare equal.
        /// </summary>
        public bool Equals(ManagementServer.Database.Model.group_policy_settings s)
        {
           // A null group record gives false.
           if (s == null)
                return false;

            // The field order differs slightly from the global overload (EmailSMTPUserName comes
            // before EmailSubject), which has no effect on the result because every term must
            // hold.
            return (
                this.PolicyId == s.PolicyId
                && this.BackupACL == s.BackupACL
                && this.BackupCompressFiles == s.BackupCompressFiles
                && this.BackupDeviceDLMEnable == s.BackupDeviceDLMEnable
                && this.BackupEjectMedia == s.BackupEjectMedia
                && this.BackupEnableVSS == s.BackupEnableVSS
                && this.BackupEncryptFiles == s.BackupEncryptFiles
                && this.BackupForceDatabaseFull == s.BackupForceDatabaseFull
                && (byte)this.BackupType == s.BackupType
                && (byte)this.BackupVerify == s.BackupVerify
                && (byte)this.BackupWriteMode == s.BackupWriteMode
                && (byte)this.AfterBackupAction == s.AfterBackupAction
                && this.BackupEmptyFolders == s.BackupEmptyFolders
                && this.ChunkSize == s.ChunkSize
                && this.DateAccessedEnd == s.DateAccessedEnd
                && this.DateAccessedStart == s.DateAccessedStart
                && this.DateCreatedEnd == s.DateCreatedEnd
                && this.DateCreatedStart == s.DateCreatedStart
                && this.DateModifiedEnd == s.DateModifiedEnd
                && this.DateModifiedStart == s.DateModifiedStart
                && this.EmailLog == s.EmailLog
                && this.EmailLogAttachment == s.EmailLogAttachment
                && (byte)this.EmailServerType == s.EmailServerType
                && this.EmailRetries == s.EmailRetries
                && this.EmailTimeout == s.EmailTimeout
                && this.EmailSendCc == s.EmailSendCc
                && this.EmailSendFrom == s.EmailSendFrom
                && this.EmailSendName == s.EmailSendName
                && this.EmailSendTo == s.EmailSendTo
                && this.EmailSMTPAuthenticate == s.EmailSMTPAuthenticate
                && this.EmailSMTPHost == s.EmailSMTPHost
                && this.EmailSMTPPassword == s.EmailSMTPPassword
                && this.EmailSMTPPort == s.EmailSMTPPort
                && this.EmailSMTPUserName == s.EmailSMTPUserName
                && this.EmailSubject == s.EmailSubject
                && this.EmailUseSsl == s.EmailUseSsl
                && this.ExcludeAttributes == (ExcludeAttributes?)s.ExcludeAttributes
                && this.ExcludeMask == s.ExcludeMask
                && this.FileSizeMax == (decimal?)(string.IsNullOrWhiteSpace(s.FileSizeMax) ? (decimal?)null : Convert.ToDecimal(s.FileSizeMax))
                && this.FileSizeMin == (decimal?)(string.IsNullOrWhiteSpace(s.FileSizeMin) ? (decimal?)null : Convert.ToDecimal(s.FileSizeMin))
                && this.IncludeMask == s.IncludeMask
                && (byte)this.LogNotifyOption == s.LogNotifyOption
                && (byte)this.LogWriteOption == s.LogWriteOption
                && this.PrintLog == s.PrintLog
                && this.RunAfter == s.RunAfter
                && this.RunAsDomain == s.RunAsDomain
                && this.RunAsLoggedIn == s.RunAsLoggedIn
                && this.RunAsPassword == s.RunAsPassword
                && this.RunAsUser == s.RunAsUser
                && this.RunBefore == s.RunBefore
                && this.NetworkCredentialsDomain == s.NetworkCredentialsDomain
                && this.NetworkCredentialsUser == s.NetworkCredentialsUser
                && this.NetworkCredentialsPassword == s.NetworkCredentialsPassword
                && this.SecretKey == s.SecretKey
                && this.VirusEnabled == s.VirusEnabled
                && (byte)this.VirusAction == s.VirusAction
                && this.DRImageType == s.DRImageType
                && this.DRBaseImageFilePath == s.DRBaseImageFilePath
                && (byte)this.EncryptionType == s.EncryptionType.Value
                && this.RetentionType == (RetentionTypes?)s.RetentionType
                && this.RetentionPeriod == (int?)s.RetentionPeriod
           );
        }


        /// <summary>
        /// Agent version of the record comparison. AgentId is not compared, so only the settings
        /// and PolicyId decide the result.
        /// </summary>
        public bool Equals(ManagementServer.Database.Model.agent_policy_settings s)
        {
           // A null agent record gives false.
           if (s == null)
                return false;

            // As in the other record overloads, credential fields match only when this object
            // holds the record's stored text, and size strings that cannot be parsed throw.
            return (
                this.PolicyId == s.PolicyId
                && this.BackupACL == s.BackupACL
                && this.BackupCompressFiles == s.BackupCompressFiles
                && this.BackupDeviceDLMEnable == s.BackupDeviceDLMEnable
                && this.BackupEjectMedia == s.BackupEjectMedia
                && this.BackupEnableVSS == s.BackupEnableVSS
                && this.BackupEncryptFiles == s.BackupEncryptFiles
                && this.BackupForceDatabaseFull == s.BackupForceDatabaseFull
                && (byte)this.BackupType == s.BackupType
                && (byte)this.BackupVerify == s.BackupVerify
                && (byte)this.BackupWriteMode == s.BackupWriteMode
                && (byte)this.AfterBackupAction == s.AfterBackupAction
                && this.BackupEmptyFolders == s.BackupEmptyFolders
                && this.ChunkSize == s.ChunkSize
                && this.DateAccessedEnd == s.DateAccessedEnd
                && this.DateAccessedStart == s.DateAccessedStart
                && this.DateCreatedEnd == s.DateCreatedEnd
                && this.DateCreatedStart == s.DateCreatedStart
                && this.DateModifiedEnd == s.DateModifiedEnd
                && this.DateModifiedStart == s.DateModifiedStart
                && this.EmailLog == s.EmailLog
                && this.EmailLogAttachment == s.EmailLogAttachment
                && (byte)this.EmailServerType == s.EmailServerType
                && this.EmailRetries == s.EmailRetries
                && this.EmailTimeout == s.EmailTimeout
                && this.EmailSendCc == s.EmailSendCc
                && this.EmailSendFrom == s.EmailSendFrom
                && this.EmailSendName == s.EmailSendName
                && this.EmailSendTo == s.EmailSendTo
                && this.EmailSMTPAuthenticate == s.EmailSMTPAuthenticate
                && this.EmailSMTPHost == s.EmailSMTPHost
                && this.EmailSMTPPassword == s.EmailSMTPPassword
                && this.EmailSMTPPort == s.EmailSMTPPort
                && this.EmailSMTPUserName == s.EmailSMTPUserName
                && this.EmailSubject == s.EmailSubject
                && this.EmailUseSsl == s.EmailUseSsl
                && this.ExcludeAttributes == (ExcludeAttributes?)s.ExcludeAttributes
                && this.ExcludeMask == s.ExcludeMask
                && this.FileSizeMax == (decimal?)(string.IsNullOrWhiteSpace(s.FileSizeMax) ? (decimal?)null : Convert.ToDecimal(s.FileSizeMax))
                && this.FileSizeMin == (decimal?)(string.IsNullOrWhiteSpace(s.FileSizeMin) ? (decimal?)null : Convert.ToDecimal(s.FileSizeMin))
                && this.IncludeMask == s.IncludeMask
                && (byte)this.LogNotifyOption == s.LogNotifyOption
                && (byte)this.LogWriteOption == s.LogWriteOption
                && this.PrintLog == s.PrintLog
                && this.RunAfter == s.RunAfter
                && this.RunAsDomain == s.RunAsDomain
                && this.RunAsLoggedIn == s.RunAsLoggedIn
                && this.RunAsPassword == s.RunAsPassword
                && this.RunAsUser == s.RunAsUser
                && this.RunBefore == s.RunBefore
                && this.NetworkCredentialsDomain == s.NetworkCredentialsDomain
                && this.NetworkCredentialsUser == s.NetworkCredentialsUser
                && this.NetworkCredentialsPassword == s.NetworkCredentialsPassword
                && this.SecretKey == s.SecretKey
                && this.VirusEnabled == s.VirusEnabled
                && (byte)this.VirusAction == s.VirusAction
                && this.DRImageType == s.DRImageType
                && this.DRBaseImageFilePath == s.DRBaseImageFilePath
                && (byte)this.EncryptionType == s.EncryptionType.Value
                && this.RetentionType == (RetentionTypes?)s.RetentionType
                && this.RetentionPeriod == (int?)s.RetentionPeriod
           );
        }

        /// <summary>
        /// Compares two objects on their own typed values, with no casting or parsing. Enums
        /// compare directly, and nullable members use lifted ==, where two nulls are equal and null
        /// never equals a value.
        /// </summary>
        public bool Equals(BackupPolicySetting2 s)
        {
            // A null argument gives false; a non-null argument is compared member by member.
            if (s == null)
                return false;

            // Unlike the record overloads, this comparison has no parse step and no .Value call,
            // so a non-null argument cannot make it throw through those paths.
            return (
                this.PolicyId == s.PolicyId
                && this.BackupACL == s.BackupACL
                && this.BackupCompressFiles == s.BackupCompressFiles
                && this.BackupDeviceDLMEnable == s.BackupDeviceDLMEnable
                && this.BackupEjectMedia == s.BackupEjectMedia
                && this.BackupEnableVSS == s.BackupEnableVSS
                && this.BackupEncryptFiles == s.BackupEncryptFiles
                && this.BackupForceDatabaseFull == s.BackupForceDatabaseFull
                && this.BackupType == s.BackupType
                && this.BackupVerify == s.BackupVerify
                && this.BackupWriteMode == s.BackupWriteMode
                && this.AfterBackupAction == s.AfterBackupAction
                && this.BackupEmptyFolders == s.BackupEmptyFolders
                && this.ChunkSize == s.ChunkSize
                && this.DateAccessedEnd == s.DateAccessedEnd
                && this.DateAccessedStart == s.DateAccessedStart
                && this.DateCreatedEnd == s.DateCreatedEnd
                && this.DateCreatedStart == s.DateCreatedStart
                && this.DateModifiedEnd == s.DateModifiedEnd
                && this.DateModifiedStart == s.DateModifiedStart
                && this.EmailLog == s.EmailLog
                && this.EmailLogAttachment == s.EmailLogAttachment
                && this.EmailServerType == s.EmailServerType
                && this.EmailRetries == s.EmailRetries
                && this.EmailTimeout == s.EmailTimeout
                && this.EmailSendCc == s.EmailSendCc
                && this.EmailSendFrom == s.EmailSendFrom
                && this.EmailSendName == s.EmailSendName
                && this.EmailSendTo == s.EmailSendTo
                && this.EmailSMTPAuthenticate == s.EmailSMTPAuthenticate
                && this.EmailSMTPHost == s.EmailSMTPHost
                && this.EmailSMTPPassword == s.EmailSMTPPassword
                && this.EmailSMTPPort == s.EmailSMTPPort
                && this.EmailSMTPUserName == s.EmailSMTPUserName
                && this.EmailSubject == s.EmailSubject
                && this.EmailUseSsl == s.EmailUseSsl
                && this.ExcludeAttributes == s.ExcludeAttributes
                && this.ExcludeMask == s.ExcludeMask
                && this.FileSizeMax == s.FileSizeMax
                && this.FileSizeMin == s.FileSizeMin
                && this.IncludeMask == s.IncludeMask
                && this.LogNotifyOption == s.LogNotifyOption
                && this.LogWriteOption == s.LogWriteOption
                && this.PrintLog == s.PrintLog
                && this.RunAfter == s.RunAfter
                && this.RunAsDomain == s.RunAsDomain
                && this.RunAsLoggedIn == s.RunAsLoggedIn
                && this.RunAsPassword == s.RunAsPassword
                && this.RunAsUser == s.RunAsUser
                && this.RunBefore == s.RunBefore
                && this.NetworkCredentialsDomain == s.NetworkCredentialsDomain
                && this.NetworkCredentialsUser == s.NetworkCredentialsUser
                && this.NetworkCredentialsPassword == s.NetworkCredentialsPassword
                && this.SecretKey == s.SecretKey
                && this.VirusEnabled == s.VirusEnabled
                && this.VirusAction == s.VirusAction
                && this.DRImageType == s.DRImageType
                && this.DRBaseImageFilePath == s.DRBaseImageFilePath
                && this.EncryptionType == s.EncryptionType
                && this.RetentionType == s.RetentionType
                && this.RetentionPeriod == (int?)s.RetentionPeriod
           );
        }

        /// <summary>
        /// Builds a new global record from this object. PolicyId is copied, enums are narrowed to
        /// bytes, and most nullable text fields are replaced by empty strings. The three passwords
        /// and the secret key are passed through Encryption.EncryptionUtility.Encrypt when they are
        /// non-empty. Encrypt is applied to whatever text the object holds, so this path expects
        /// plain text in those properties.
        /// </summary>
        public new ManagementServer.Database.Model.policy_settings ConvertToPolicySettings()
        {

            // Empty credentials are stored differently by field. A null or empty EmailSMTPPassword
            // or SecretKey becomes an empty string, while an empty RunAsPassword or
            // NetworkCredentialsPassword becomes null. RunAsDomain, RunAsUser, the network domain
            // and user, and DRBaseImageFilePath are copied with no null replacement. Sizes go back
            // to text through ToString, so 1048576 is stored as "1048576" and null stays null.
            // Here SecretKey is encrypted unless it is null or empty, so a key made only of spaces
            // is still encrypted.
            ManagementServer.Database.Model.policy_settings s = new ManagementServer.Database.Model.policy_settings
            {
                PolicyId = this.PolicyId,
                BackupACL = this.BackupACL,
                BackupCompressFiles = this.BackupCompressFiles,
                BackupDeviceDLMEnable = this.BackupDeviceDLMEnable,
                BackupEjectMedia = this.BackupEjectMedia,
                BackupEnableVSS = this.BackupEnableVSS,
                BackupEncryptFiles = this.BackupEncryptFiles,
                BackupForceDatabaseFull = this.BackupForceDatabaseFull,
                BackupType = (byte)this.BackupType,
                BackupVerify = (byte)this.BackupVerify,
                BackupWriteMode = (byte)this.BackupWriteMode,
                AfterBackupAction = (byte)this.AfterBackupAction,
                BackupEmptyFolders = this.BackupEmptyFolders,
                ChunkSize = this.ChunkSize,
                DateAccessedEnd = this.DateAccessedEnd,
                DateAccessedStart = this.DateAccessedStart,
                DateCreatedEnd = this.DateCreatedEnd,
                DateCreatedStart = this.DateCreatedStart,
                DateModifiedEnd = this.DateModifiedEnd,
                DateModifiedStart = this.DateModifiedStart,
                EmailLog = this.EmailLog,
                EmailLogAttachment = this.EmailLogAttachment,
                EmailServerType = (byte)this.EmailServerType,
                EmailRetries = this.EmailRetries,
                EmailTimeout = this.EmailTimeout,
                EmailSendCc = this.EmailSendCc ?? string.Empty,
                EmailSendFrom = this.EmailSendFrom ?? string.Empty,
                EmailSendName = this.EmailSendName ?? string.Empty,
                EmailSendTo = this.EmailSendTo ?? string.Empty,
                EmailSMTPAuthenticate = this.EmailSMTPAuthenticate,
                EmailSMTPHost = this.EmailSMTPHost ?? string.Empty,
                EmailSMTPPassword = String.IsNullOrEmpty(this.EmailSMTPPassword) ? string.Empty : Encryption.EncryptionUtility.Encrypt(this.EmailSMTPPassword),
                EmailSMTPPort = this.EmailSMTPPort,
                EmailSMTPUserName = this.EmailSMTPUserName ?? string.Empty,
                EmailSubject = this.EmailSubject ?? string.Empty,
                EmailUseSsl = this.EmailUseSsl,
                ExcludeAttributes = (byte?)this.ExcludeAttributes,
                ExcludeMask = this.ExcludeMask ?? string.Empty,
                FileSizeMax = (this.FileSizeMax == null ? null : this.FileSizeMax.ToString()),
                FileSizeMin = (this.FileSizeMin == null ? null : this.FileSizeMin.ToString()),
                IncludeMask = this.IncludeMask ?? string.Empty,
                LogNotifyOption = (byte)this.LogNotifyOption,
                LogWriteOption = (byte)this.LogWriteOption,
                PrintLog = this.PrintLog,
                RunAfter = this.RunAfter ?? string.Empty,
                RunAsDomain = this.RunAsDomain,
                RunAsLoggedIn = this.RunAsLoggedIn,
                RunAsPassword = String.IsNullOrEmpty(this.RunAsPassword) ? null : Encryption.EncryptionUtility.Encrypt(this.RunAsPassword),
                RunAsUser = this.RunAsUser,
                RunBefore = this.RunBefore ?? string.Empty,
                NetworkCredentialsDomain = this.NetworkCredentialsDomain,
                NetworkCredentialsUser = this.NetworkCredentialsUser,
                NetworkCredentialsPassword = String.IsNullOrEmpty(this.NetworkCredentialsPassword) ? null : Encryption.EncryptionUtility.Encrypt(this.NetworkCredentialsPassword),
                SecretKey = string.IsNullOrEmpty(this.SecretKey) ? string.Empty : Encryption.EncryptionUtility.Encrypt(this.SecretKey),
                VirusEnabled = this.VirusEnabled,
                VirusAction = (byte)this.VirusAction,
                DRImageType = this.DRImageType,
                DRBaseImageFilePath = this.DRBaseImageFilePath,
                EncryptionType = (byte)this.EncryptionType,
                RetentionType = (byte?)this.RetentionType,
                RetentionPeriod = this.RetentionPeriod,
            };
            // The record is returned without being stored anywhere; persisting it is up to the
            // caller.
            return s;
        }

        /// <summary>
        /// The same mapping as ConvertToPolicySettings, but into a group record. GroupId comes from
        /// the argument because it is not taken from this object.
        /// </summary>
        public new ManagementServer.Database.Model.group_policy_settings ConvertToGroupPolicySettings(long groupId)
        {

            // One rule differs from the global builder: SecretKey is tested with
            // IsNullOrWhiteSpace, so a key made only of spaces is stored as an empty string
            // instead of being encrypted. Every other field follows the global rules, including
            // null for empty run-as and network passwords.
            ManagementServer.Database.Model.group_policy_settings s = new ManagementServer.Database.Model.group_policy_settings
            {
                PolicyId = this.PolicyId,
                BackupACL = this.BackupACL,
                BackupCompressFiles = this.BackupCompressFiles,
                BackupDeviceDLMEnable = this.BackupDeviceDLMEnable,
                BackupEjectMedia = this.BackupEjectMedia,
                BackupEnableVSS = this.BackupEnableVSS,
                BackupEncryptFiles = this.BackupEncryptFiles,
                BackupForceDatabaseFull = this.BackupForceDatabaseFull,
                BackupType = (byte)this.BackupType,
                BackupVerify = (byte)this.BackupVerify,
                BackupWriteMode = (byte)this.BackupWriteMode,
                AfterBackupAction = (byte)this.AfterBackupAction,
                BackupEmptyFolders = this.BackupEmptyFolders,
                ChunkSize = this.ChunkSize,
                DateAccessedEnd = this.DateAccessedEnd,
                DateAccessedStart = this.DateAccessedStart,
                DateCreatedEnd = this.DateCreatedEnd,
                DateCreatedStart = this.DateCreatedStart,
                DateModifiedEnd = this.DateModifiedEnd,
                DateModifiedStart = this.DateModifiedStart,
                EmailLog = this.EmailLog,
                EmailLogAttachment = this.EmailLogAttachment,
                EmailServerType = (byte)this.EmailServerType,
                EmailRetries = this.EmailRetries,
                EmailTimeout = this.EmailTimeout,
                EmailSendCc = this.EmailSendCc ?? string.Empty,
                EmailSendFrom = this.EmailSendFrom ?? string.Empty,
                EmailSendName = this.EmailSendName ?? string.Empty,
                EmailSendTo = this.EmailSendTo ?? string.Empty,
                EmailSMTPAuthenticate = this.EmailSMTPAuthenticate,
                EmailSMTPHost = this.EmailSMTPHost ?? string.Empty,
                EmailSMTPPassword = String.IsNullOrEmpty(this.EmailSMTPPassword) ? string.Empty : Encryption.EncryptionUtility.Encrypt(this.EmailSMTPPassword),
                EmailSMTPPort = this.EmailSMTPPort,
                EmailSMTPUserName = this.EmailSMTPUserName ?? string.Empty,
                EmailSubject = this.EmailSubject ?? string.Empty,
                EmailUseSsl = this.EmailUseSsl,
                ExcludeAttributes = (byte?)this.ExcludeAttributes,
                ExcludeMask = this.ExcludeMask ?? string.Empty,
                FileSizeMax = (this.FileSizeMax == null ? null : this.FileSizeMax.ToString()),
                FileSizeMin = (this.FileSizeMin == null ? null : this.FileSizeMin.ToString()),
                IncludeMask = this.IncludeMask ?? string.Empty,
                LogNotifyOption = (byte)this.LogNotifyOption,
                LogWriteOption = (byte)this.LogWriteOption,
                PrintLog = this.PrintLog,
                RunAfter = this.RunAfter ?? string.Empty,
                RunAsDomain = this.RunAsDomain,
                RunAsLoggedIn = this.RunAsLoggedIn,
                RunAsPassword = String.IsNullOrEmpty(this.RunAsPassword) ? null : Encryption.EncryptionUtility.Encrypt(this.RunAsPassword),
                RunAsUser = this.RunAsUser,
                RunBefore = this.RunBefore ?? string.Empty,
                NetworkCredentialsDomain = this.NetworkCredentialsDomain,
                NetworkCredentialsUser = this.NetworkCredentialsUser,
                NetworkCredentialsPassword = String.IsNullOrEmpty(this.NetworkCredentialsPassword) ? null : Encryption.EncryptionUtility.Encrypt(this.NetworkCredentialsPassword),
                SecretKey = string.IsNullOrWhiteSpace(this.SecretKey) ? string.Empty : Encryption.EncryptionUtility.Encrypt(this.SecretKey),
                VirusEnabled = this.VirusEnabled,
                VirusAction = (byte)this.VirusAction,
                DRImageType = this.DRImageType,
                DRBaseImageFilePath = this.DRBaseImageFilePath,
                GroupId = groupId,
                EncryptionType = (byte)this.EncryptionType,
                RetentionType = (byte?)this.RetentionType,
                RetentionPeriod = this.RetentionPeriod,
            };

            // The new group record is returned unsaved, and the group id passed in is its only
            // link to a group.
            return s;
        }

        /// <summary>
        /// The same mapping into an agent record, with AgentId taken from the argument. Like the
        /// group builder, it stores a whitespace-only SecretKey as an empty string.
        /// </summary>
        public new ManagementServer.Database.Model.agent_policy_settings ConvertToAgentPolicySettings(long agentId)
        {

            // PolicyId is copied from this object, and AgentId is set from the argument further
            // down in the initializer.
            ManagementServer.Database.Model.agent_policy_settings s = new ManagementServer.Database.Model.agent_policy_settings
            {
                PolicyId = this.PolicyId,
                BackupACL = this.BackupACL,
                BackupCompressFiles = this.BackupCompressFiles,
                BackupDeviceDLMEnable = this.BackupDeviceDLMEnable,
                BackupEjectMedia = this.BackupEjectMedia,
                BackupEnableVSS = this.BackupEnableVSS,
                BackupEncryptFiles = this.BackupEncryptFiles,
                BackupForceDatabaseFull = this.BackupForceDatabaseFull,
                BackupType = (byte)this.BackupType,
                BackupVerify = (byte)this.BackupVerify,
                BackupWriteMode = (byte)this.BackupWriteMode,
                AfterBackupAction = (byte)this.AfterBackupAction,
                BackupEmptyFolders = this.BackupEmptyFolders,
                ChunkSize = this.ChunkSize,
                DateAccessedEnd = this.DateAccessedEnd,
                DateAccessedStart = this.DateAccessedStart,
                DateCreatedEnd = this.DateCreatedEnd,
                DateCreatedStart = this.DateCreatedStart,
                DateModifiedEnd = this.DateModifiedEnd,
                DateModifiedStart = this.DateModifiedStart,
                EmailLog = this.EmailLog,
                EmailLogAttachment = this.EmailLogAttachment,
                EmailServerType = (byte)this.EmailServerType,
                EmailRetries = this.EmailRetries,
                EmailTimeout = this.EmailTimeout,
                EmailSendCc = this.EmailSendCc ?? string.Empty,
                EmailSendFrom = this.EmailSendFrom ?? string.Empty,
                EmailSendName = this.EmailSendName ?? string.Empty,
                EmailSendTo = this.EmailSendTo ?? string.Empty,
                EmailSMTPAuthenticate = this.EmailSMTPAuthenticate,
                EmailSMTPHost = this.EmailSMTPHost ?? string.Empty,
                EmailSMTPPassword = String.IsNullOrEmpty(this.EmailSMTPPassword) ? string.Empty : Encryption.EncryptionUtility.Encrypt(this.EmailSMTPPassword),
                EmailSMTPPort = this.EmailSMTPPort,
                EmailSMTPUserName = this.EmailSMTPUserName ?? string.Empty,
                EmailSubject = this.EmailSubject ?? string.Empty,
                EmailUseSsl = this.EmailUseSsl,
                ExcludeAttributes = (byte?)this.ExcludeAttributes,
                ExcludeMask = this.ExcludeMask ?? string.Empty,
                FileSizeMax = (this.FileSizeMax == null ? null : this.FileSizeMax.ToString()),
                FileSizeMin = (this.FileSizeMin == null ? null : this.FileSizeMin.ToString()),
                IncludeMask = this.IncludeMask ?? string.Empty,
                LogNotifyOption = (byte)this.LogNotifyOption,
                LogWriteOption = (byte)this.LogWriteOption,
                PrintLog = this.PrintLog,
                RunAfter = this.RunAfter ?? string.Empty,
                RunAsDomain = this.RunAsDomain,
                RunAsLoggedIn = this.RunAsLoggedIn,
                RunAsPassword = String.IsNullOrEmpty(this.RunAsPassword) ? null : Encryption.EncryptionUtility.Encrypt(this.RunAsPassword),
                RunAsUser = this.RunAsUser,
                RunBefore = this.RunBefore ?? string.Empty,
                NetworkCredentialsDomain = this.NetworkCredentialsDomain,
                NetworkCredentialsUser = this.NetworkCredentialsUser,
                NetworkCredentialsPassword = String.IsNullOrEmpty(this.NetworkCredentialsPassword) ? null : Encryption.EncryptionUtility.Encrypt(this.NetworkCredentialsPassword),
                SecretKey = string.IsNullOrWhiteSpace(this.SecretKey) ? string.Empty : Encryption.EncryptionUtility.Encrypt(this.SecretKey),
                VirusEnabled = this.VirusEnabled,
                VirusAction = (byte)this.VirusAction,
                DRImageType = this.DRImageType,
                DRBaseImageFilePath = this.DRBaseImageFilePath,
                AgentId = agentId,
                EncryptionType = (byte)this.EncryptionType,
                RetentionType = (byte?)this.RetentionType,
                RetentionPeriod = this.RetentionPeriod,
            };

            // The new agent record is returned unsaved to the caller.
            return s;
        }

        /// <summary>
        /// Writes every setting onto an existing global record. PolicyId is left unchanged, so the
        /// record keeps its identity. Passwords and the secret key are encrypted from the values on
        /// this object, and empty or null values follow the same rules as ConvertToPolicySettings.
        /// A value equal to the record's is the stored, already encrypted value read back, and is
        /// kept as it is; the group and agent overloads do the same. Null does nothing.
        /// </summary>
        public new void ApplyChanges(ManagementServer.Database.Model.policy_settings s)
        {
            // The record is changed in place and nothing is returned, so the caller keeps working
            // with the same instance it passed in.
            if (s == null)
                return;

            // Each field this class maps is assigned even when its value has not changed, so
            // afterwards the record mirrors this object on all of them.
            s.BackupACL = this.BackupACL;
            s.BackupCompressFiles = this.BackupCompressFiles;
            s.BackupDeviceDLMEnable = this.BackupDeviceDLMEnable;
            s.BackupEjectMedia = this.BackupEjectMedia;
            s.BackupEnableVSS = this.BackupEnableVSS;
            s.BackupEncryptFiles = this.BackupEncryptFiles;
            s.BackupForceDatabaseFull = this.BackupForceDatabaseFull;
            // Enums are narrowed to bytes, the reverse of the converters' byte-to-enum casts, so a
            // value read and then written back keeps its original byte.
            s.BackupType = (byte)this.BackupType;
            s.BackupVerify = (byte)this.BackupVerify;
            s.BackupWriteMode = (byte)this.BackupWriteMode;
            s.AfterBackupAction = (byte)this.AfterBackupAction;
            s.BackupEmptyFolders = this.BackupEmptyFolders;
            s.ChunkSize = this.ChunkSize;
            s.DateAccessedEnd = this.DateAccessedEnd;
            s.DateAccessedStart = this.DateAccessedStart;
            s.DateCreatedEnd = this.DateCreatedEnd;
            s.DateCreatedStart = this.DateCreatedStart;
            s.DateModifiedEnd = this.DateModifiedEnd;
            s.DateModifiedStart = this.DateModifiedStart;
            s.EmailLog = this.EmailLog;
            s.EmailLogAttachment = this.EmailLogAttachment;
            s.EmailServerType = (byte)this.EmailServerType;
            s.EmailRetries = this.EmailRetries;
            s.EmailTimeout = this.EmailTimeout;
            // The null-to-empty replacement matches ConvertToPolicySettings, so updating a record
            // and building a new one store the same text for the same input.
            s.EmailSendCc = this.EmailSendCc ?? string.Empty;
            s.EmailSendFrom = this.EmailSendFrom ?? string.Empty;
            s.EmailSendName = this.EmailSendName ?? string.Empty;
            s.EmailSendTo = this.EmailSendTo ?? string.Empty;
            s.EmailSMTPAuthenticate = this.EmailSMTPAuthenticate;
            s.EmailSMTPHost = this.EmailSMTPHost ?? string.Empty;
            // Three cases, tested in order. Null or empty stores an empty string. Text equal to
            // the record's current value is kept. Anything else is encrypted. The right-hand side
            // reads s.EmailSMTPPassword before the assignment replaces it, so the comparison sees
            // the old stored value. Example: after a read, the property holds the stored encrypted
            // text, which equals the column and is kept. After a new password is typed in, the
            // texts differ and Encrypt runs.
            s.EmailSMTPPassword = String.IsNullOrEmpty(this.EmailSMTPPassword) ? string.Empty : this.EmailSMTPPassword == s.EmailSMTPPassword ? s.EmailSMTPPassword : Encryption.EncryptionUtility.Encrypt(this.EmailSMTPPassword);
            s.EmailSMTPPort = this.EmailSMTPPort;
            s.EmailSMTPUserName = this.EmailSMTPUserName ?? string.Empty;
            s.EmailSubject = this.EmailSubject ?? string.Empty;
            s.EmailUseSsl = this.EmailUseSsl;
            s.ExcludeAttributes = (byte?)this.ExcludeAttributes;
            s.ExcludeMask = this.ExcludeMask ?? string.Empty;
            // Sizes are written as ToString text, which is the form the converters parse back with
            // Convert.ToDecimal.
            s.FileSizeMax = (this.FileSizeMax == null ? null : this.FileSizeMax.ToString());
            s.FileSizeMin = (this.FileSizeMin == null ? null : this.FileSizeMin.ToString());
            s.IncludeMask = this.IncludeMask ?? string.Empty;
            s.LogNotifyOption = (byte)this.LogNotifyOption;
            s.LogWriteOption = (byte)this.LogWriteOption;
            s.PrintLog = this.PrintLog;
            s.RunAfter = this.RunAfter ?? string.Empty;
            s.RunAsDomain = this.RunAsDomain;
            s.RunAsLoggedIn = this.RunAsLoggedIn;
            // The same three-way rule as the SMTP password, except that an empty RunAsPassword
            // sets the column to null rather than to an empty string.
            s.RunAsPassword = String.IsNullOrEmpty(this.RunAsPassword) ? null : this.RunAsPassword == s.RunAsPassword ? s.RunAsPassword : Encryption.EncryptionUtility.Encrypt(this.RunAsPassword);
            s.RunAsUser = this.RunAsUser;
            s.RunBefore = this.RunBefore ?? string.Empty;
            s.NetworkCredentialsDomain = this.NetworkCredentialsDomain;
            s.NetworkCredentialsUser = this.NetworkCredentialsUser;
            // Empty sets the column to null, as for RunAsPassword; a value equal to the stored one
            // is kept and any other value is encrypted.
            s.NetworkCredentialsPassword = String.IsNullOrEmpty(this.NetworkCredentialsPassword) ? null : this.NetworkCredentialsPassword == s.NetworkCredentialsPassword ? s.NetworkCredentialsPassword : Encryption.EncryptionUtility.Encrypt(this.NetworkCredentialsPassword);
            // Null or empty sets the key to an empty string. As in all three ApplyChanges
            // overloads, whitespace-only text counts as a value: it is kept if it equals the
            // stored key and encrypted otherwise.
            s.SecretKey = string.IsNullOrEmpty(this.SecretKey) ? string.Empty : this.SecretKey == s.SecretKey ? s.SecretKey : Encryption.EncryptionUtility.Encrypt(this.SecretKey);
            s.VirusEnabled = this.VirusEnabled;
            s.VirusAction = (byte)this.VirusAction;
            s.DRImageType = this.DRImageType;
            s.DRBaseImageFilePath = this.DRBaseImageFilePath;
            // EncryptionType is always written as a byte value, so this path never leaves the
            // column null, which the converters' .Value read requires.
            s.EncryptionType = (byte)this.EncryptionType;
            // A null RetentionType writes null, because the cast to byte? carries the null
            // through.
            s.RetentionType = (byte?)this.RetentionType;
            // RetentionPeriod is written as it is, null included.
            s.RetentionPeriod = this.RetentionPeriod;

        }

        /// <summary>
        /// Applies the global overload's rules to a group record. GroupId and PolicyId are not
        /// assigned, so the record keeps its group and policy.
        /// </summary>
        public new void ApplyChanges(ManagementServer.Database.Model.group_policy_settings s)
        {
            // A null group record is ignored, and no field is touched.
            if (s == null)
                return;

            // The same unconditional assignment as the global overload, covering each mapped field
            // in turn.
            s.BackupACL = this.BackupACL;
            s.BackupCompressFiles = this.BackupCompressFiles;
            s.BackupDeviceDLMEnable = this.BackupDeviceDLMEnable;
            s.BackupEjectMedia = this.BackupEjectMedia;
            s.BackupEnableVSS = this.BackupEnableVSS;
            s.BackupEncryptFiles = this.BackupEncryptFiles;
            s.BackupForceDatabaseFull = this.BackupForceDatabaseFull;
            s.BackupType = (byte)this.BackupType;
            s.BackupVerify = (byte)this.BackupVerify;
            s.BackupWriteMode = (byte)this.BackupWriteMode;
            s.AfterBackupAction = (byte)this.AfterBackupAction;
            s.BackupEmptyFolders = this.BackupEmptyFolders;
            s.ChunkSize = this.ChunkSize;
            s.DateAccessedEnd = this.DateAccessedEnd;
            s.DateAccessedStart = this.DateAccessedStart;
            s.DateCreatedEnd = this.DateCreatedEnd;
            s.DateCreatedStart = this.DateCreatedStart;
            s.DateModifiedEnd = this.DateModifiedEnd;
            s.DateModifiedStart = this.DateModifiedStart;
            s.EmailLog = this.EmailLog;
            s.EmailLogAttachment = this.EmailLogAttachment;
            s.EmailServerType = (byte)this.EmailServerType;
            s.EmailRetries = this.EmailRetries;
            s.EmailTimeout = this.EmailTimeout;
            s.EmailSendCc = this.EmailSendCc ?? string.Empty;
            s.EmailSendFrom = this.EmailSendFrom ?? string.Empty;
            s.EmailSendName = this.EmailSendName ?? string.Empty;
            s.EmailSendTo = this.EmailSendTo ?? string.Empty;
            s.EmailSMTPAuthenticate = this.EmailSMTPAuthenticate;
            s.EmailSMTPHost = this.EmailSMTPHost ?? string.Empty;
            // The stored SMTP password is compared before it is overwritten. Equal text is kept,
            // empty text becomes an empty string, and new text is encrypted.
            s.EmailSMTPPassword = String.IsNullOrEmpty(this.EmailSMTPPassword) ? string.Empty : this.EmailSMTPPassword == s.EmailSMTPPassword ? s.EmailSMTPPassword : Encryption.EncryptionUtility.Encrypt(this.EmailSMTPPassword);
            s.EmailSMTPPort = this.EmailSMTPPort;
            s.EmailSMTPUserName = this.EmailSMTPUserName ?? string.Empty;
            s.EmailSubject = this.EmailSubject ?? string.Empty;
            s.EmailUseSsl = this.EmailUseSsl;
            s.ExcludeAttributes = (byte?)this.ExcludeAttributes;
            s.ExcludeMask = this.ExcludeMask ?? string.Empty;
            s.FileSizeMax = (this.FileSizeMax == null ? null : this.FileSizeMax.ToString());
            s.FileSizeMin = (this.FileSizeMin == null ? null : this.FileSizeMin.ToString());
            s.IncludeMask = this.IncludeMask ?? string.Empty;
            s.LogNotifyOption = (byte)this.LogNotifyOption;
            s.LogWriteOption = (byte)this.LogWriteOption;
            s.PrintLog = this.PrintLog;
            s.RunAfter = this.RunAfter ?? string.Empty;
            s.RunAsDomain = this.RunAsDomain;
            s.RunAsLoggedIn = this.RunAsLoggedIn;
            // An empty RunAsPassword sets the column to null, text equal to the stored value is
            // kept, and anything else is encrypted.
            s.RunAsPassword = String.IsNullOrEmpty(this.RunAsPassword) ? null : this.RunAsPassword == s.RunAsPassword ? s.RunAsPassword : Encryption.EncryptionUtility.Encrypt(this.RunAsPassword);
            s.RunAsUser = this.RunAsUser;
            s.RunBefore = this.RunBefore ?? string.Empty;
            s.NetworkCredentialsDomain = this.NetworkCredentialsDomain;
            s.NetworkCredentialsUser = this.NetworkCredentialsUser;
            // The network password follows the RunAsPassword rule: null when empty, kept when
            // equal to the stored value, otherwise encrypted.
            s.NetworkCredentialsPassword = String.IsNullOrEmpty(this.NetworkCredentialsPassword) ? null : this.NetworkCredentialsPassword == s.NetworkCredentialsPassword ? s.NetworkCredentialsPassword : Encryption.EncryptionUtility.Encrypt(this.NetworkCredentialsPassword);
            // Here SecretKey uses IsNullOrEmpty, unlike ConvertToGroupPolicySettings, so a key
            // made only of spaces is encrypted on update but stored as empty when a new record is
            // built.
            s.SecretKey = String.IsNullOrEmpty(this.SecretKey) ? string.Empty : this.SecretKey == s.SecretKey ? s.SecretKey : Encryption.EncryptionUtility.Encrypt(this.SecretKey);
            s.VirusEnabled = this.VirusEnabled;
            s.VirusAction = (byte)this.VirusAction;
            s.DRImageType = this.DRImageType;
            s.DRBaseImageFilePath = this.DRBaseImageFilePath;
            // Writing a non-null EncryptionType byte keeps group records readable by the
            // converter, whose .Value call needs it.
            s.EncryptionType = (byte)this.EncryptionType;
            s.RetentionType = (byte?)this.RetentionType;
            s.RetentionPeriod = this.RetentionPeriod;
        }

        /// <summary>
        /// Applies the same rules to an agent record. AgentId and PolicyId are left as they are, so
        /// the update cannot move the record to another agent or policy.
        /// </summary>
        public new void ApplyChanges(ManagementServer.Database.Model.agent_policy_settings s)
        {
            // A null agent record is ignored.
            if (s == null)
                return;

            // Each mapped field is assigned from this object in the same order as the other two
            // overloads.
            s.BackupACL = this.BackupACL;
            s.BackupCompressFiles = this.BackupCompressFiles;
            s.BackupDeviceDLMEnable = this.BackupDeviceDLMEnable;
            s.BackupEjectMedia = this.BackupEjectMedia;
            s.BackupEnableVSS = this.BackupEnableVSS;
            s.BackupEncryptFiles = this.BackupEncryptFiles;
            s.BackupForceDatabaseFull = this.BackupForceDatabaseFull;
            s.BackupType = (byte)this.BackupType;
            s.BackupVerify = (byte)this.BackupVerify;
            s.BackupWriteMode = (byte)this.BackupWriteMode;
            s.AfterBackupAction = (byte)this.AfterBackupAction;
            s.BackupEmptyFolders = this.BackupEmptyFolders;
            s.ChunkSize = this.ChunkSize;
            s.DateAccessedEnd = this.DateAccessedEnd;
            s.DateAccessedStart = this.DateAccessedStart;
            s.DateCreatedEnd = this.DateCreatedEnd;
            s.DateCreatedStart = this.DateCreatedStart;
            s.DateModifiedEnd = this.DateModifiedEnd;
            s.DateModifiedStart = this.DateModifiedStart;
            s.EmailLog = this.EmailLog;
            s.EmailLogAttachment = this.EmailLogAttachment;
            s.EmailServerType = (byte)this.EmailServerType;
            s.EmailRetries = this.EmailRetries;
            s.EmailTimeout = this.EmailTimeout;
            s.EmailSendCc = this.EmailSendCc ?? string.Empty;
            s.EmailSendFrom = this.EmailSendFrom ?? string.Empty;
            s.EmailSendName = this.EmailSendName ?? string.Empty;
            s.EmailSendTo = this.EmailSendTo ?? string.Empty;
            s.EmailSMTPAuthenticate = this.EmailSMTPAuthenticate;
            s.EmailSMTPHost = this.EmailSMTPHost ?? string.Empty;
            // The three-way SMTP password rule again, comparing against the agent record's stored
            // value before the assignment replaces it.
            s.EmailSMTPPassword = String.IsNullOrEmpty(this.EmailSMTPPassword) ? string.Empty : this.EmailSMTPPassword == s.EmailSMTPPassword ? s.EmailSMTPPassword : Encryption.EncryptionUtility.Encrypt(this.EmailSMTPPassword);
            s.EmailSMTPPort = this.EmailSMTPPort;
            s.EmailSMTPUserName = this.EmailSMTPUserName ?? string.Empty;
            s.EmailSubject = this.EmailSubject ?? string.Empty;
            s.EmailUseSsl = this.EmailUseSsl;
            s.ExcludeAttributes = (byte?)this.ExcludeAttributes;
            s.ExcludeMask = this.ExcludeMask ?? string.Empty;
            s.FileSizeMax = (this.FileSizeMax == null ? null : this.FileSizeMax.ToString());
            s.FileSizeMin = (this.FileSizeMin == null ? null : this.FileSizeMin.ToString());
            s.IncludeMask = this.IncludeMask ?? string.Empty;
            s.LogNotifyOption = (byte)this.LogNotifyOption;
            s.LogWriteOption = (byte)this.LogWriteOption;
            s.PrintLog = this.PrintLog;
            s.RunAfter = this.RunAfter ?? string.Empty;
            s.RunAsDomain = this.RunAsDomain;
            s.RunAsLoggedIn = this.RunAsLoggedIn;
            // Null when empty; text equal to the stored value is kept, and any other text is
            // encrypted.
            s.RunAsPassword = String.IsNullOrEmpty(this.RunAsPassword) ? null : this.RunAsPassword == s.RunAsPassword ? s.RunAsPassword : Encryption.EncryptionUtility.Encrypt(this.RunAsPassword);
            s.RunAsUser = this.RunAsUser;
            s.RunBefore = this.RunBefore ?? string.Empty;
            s.NetworkCredentialsDomain = this.NetworkCredentialsDomain;
            s.NetworkCredentialsUser = this.NetworkCredentialsUser;
            // The same null-when-empty rule applies to the agent record's network password.
            s.NetworkCredentialsPassword = String.IsNullOrEmpty(this.NetworkCredentialsPassword) ? null : this.NetworkCredentialsPassword == s.NetworkCredentialsPassword ? s.NetworkCredentialsPassword : Encryption.EncryptionUtility.Encrypt(this.NetworkCredentialsPassword);
            // Whitespace-only key text is not treated as empty here and goes to Encrypt unless it
            // equals the stored key.
            s.SecretKey = String.IsNullOrEmpty(this.SecretKey) ? string.Empty : this.SecretKey == s.SecretKey ? s.SecretKey : Encryption.EncryptionUtility.Encrypt(this.SecretKey);
            s.VirusEnabled = this.VirusEnabled;
            s.VirusAction = (byte)this.VirusAction;
            s.DRImageType = this.DRImageType;
            s.DRBaseImageFilePath = this.DRBaseImageFilePath;
            // The column always receives a byte from this path, never null.
            s.EncryptionType = (byte)this.EncryptionType;
            s.RetentionType = (byte?)this.RetentionType;
            // RetentionPeriod is copied unchanged, and a null value clears the column.
            s.RetentionPeriod = this.RetentionPeriod;
        }
    }
}
