/*
 * Defines two-way AutoMapper conversions between the web layer's BackupSettings model and the flat
 * BackupPolicySetting2 record from the service layer. The forward map flattens several nested
 * objects into individual fields: the run-as identity, the e-mail notification with its server and
 * authentication, and the file filters. Run-as and retention fields are handed to converter
 * classes. The reverse map rebuilds the nested objects through converters and a resolver, joins
 * the split network credentials back together, and clears the two secret fields. Both maps exist
 * only after AutoMapper has run the constructor while building its configuration.
 */
using System;
using System.Linq;
using AutoMapper;
using ManagementServer.Service.BLL;
using ManagementServer.Web.Common.Models.Jobs;
using ManagementServer.Web.Common.Models.Jobs.Settings;
using ManagementServer.Web.Mapping.Converters;

namespace ManagementServer.Web.Mapping.Profiles
{
    /// <summary>
    /// AutoMapper Profile subclass with no fields. All of its behaviour is the pair of maps its
    /// constructor registers.
    /// </summary>
    public class BackupSettingsProfile : Profile
    {
        /// <summary>
        /// Registers the forward map first and the reverse map second. Neither chain is generated
        /// from the other, so renaming or adding a property on either model means editing both
        /// chains by hand.
        /// </summary>
        public BackupSettingsProfile()
        {
            // MemberList.Source makes AutoMapper's configuration validation demand a mapping for
            // every BackupSettings member. A new source property therefore needs a line here.
            // RunAsLoggedIn is true when RunAs is null or is a RunAsLoggedInUser. The domain, user
            // and password come from converters that read the same RunAs object.
            // NetworkCredentialsDomainUserName is split on the backslash. "CORP\alice" gives
            // domain "CORP" and user "alice". "alice" gives domain null and user "alice". "a\b\c"
            // gives domain "a" and user "b", because only the first two parts are read.
            // EmailServerType is Custom for a CustomEmailServer and ObnoLor for any other server.
            // RetentionType and RetentionPeriod each receive the whole source object.
            CreateMap<Common.Models.Jobs.Settings.BackupSettings, BackupPolicySetting2>(MemberList.Source)
                .ForMember(destinationMember => destinationMember.BackupVerify, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.Verification))
                .ForMember(destinationMember => destinationMember.BackupCompressFiles, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.Compression))
                .ForMember(destinationMember => destinationMember.AfterBackupAction, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.AfterJobAction))
                .ForMember(destinationMember => destinationMember.BackupACL, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.BackupAccessControlList))
                .ForMember(destinationMember => destinationMember.BackupEjectMedia, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.AutomaticallyEjectMedia))
                .ForMember(destinationMember => destinationMember.BackupEnableVSS, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.BackupOpenFilesUsingVolumeShadowCopyService))
                .ForMember(destinationMember => destinationMember.BackupDeviceDLMEnable, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.EnableDriveLetterManagement))
                .ForMember(destinationMember => destinationMember.BackupType, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.BackupMode))
                .ForMember(destinationMember => destinationMember.BackupWriteMode, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.WriteMode))
                .ForMember(destinationMember => destinationMember.RunAsLoggedIn, memberOptions => memberOptions.MapFrom(sourceMember => (sourceMember.RunAs == null) || (sourceMember.RunAs is Common.Models.Jobs.Settings.RunAsLoggedInUser)))
                .ForMember(destinationMember => destinationMember.RunAsDomain, memberOptions => memberOptions.ConvertUsing(new RunAsDomainConverter(), sourceMember => sourceMember.RunAs))
                .ForMember(destinationMember => destinationMember.RunAsUser, memberOptions => memberOptions.ConvertUsing(new RunAsUserNameConverter(), sourceMember => sourceMember.RunAs))
                .ForMember(destinationMember => destinationMember.RunAsPassword, memberOptions => memberOptions.ConvertUsing(new RunAsPasswordConverter(), sourceMember => sourceMember.RunAs))
                .ForMember(destinationMember => destinationMember.NetworkCredentialsDomain, memberOptions => memberOptions.MapFrom(
                    sourceMember => sourceMember.NetworkCredentialsDomainUserName == null
                        ? null
                        : !sourceMember.NetworkCredentialsDomainUserName.Contains(@"\")
                            ? null
                            : sourceMember.NetworkCredentialsDomainUserName.Split('\\').FirstOrDefault()
                    ))
                .ForMember(destinationMember => destinationMember.NetworkCredentialsUser, memberOptions => memberOptions.MapFrom(
                    sourceMember => sourceMember.NetworkCredentialsDomainUserName == null
                        ? null
                        : !sourceMember.NetworkCredentialsDomainUserName.Contains(@"\")
                            ? sourceMember.NetworkCredentialsDomainUserName
                            : sourceMember.NetworkCredentialsDomainUserName.Split('\\').Skip(1).FirstOrDefault()
                    ))
                .ForMember(destinationMember => destinationMember.NetworkCredentialsPassword, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.NetworkCredentialsPassword))
                .ForMember(destinationMember => destinationMember.EncryptionType, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.Encryption))
                .ForMember(destinationMember => destinationMember.SecretKey, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.EncryptionKey))
                .ForMember(destinationMember => destinationMember.LogNotifyOption, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.NotificationCondition))
                .ForMember(destinationMember => destinationMember.EmailLog, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.Email is SendEmailNotifications))
                .ForMember(destinationMember => destinationMember.EmailLogAttachment, memberOptions => memberOptions.MapFrom(sourceMember => (sourceMember.Email is SendEmailNotifications) && (((SendEmailNotifications)sourceMember.Email).AttachLogFiles)))
                .ForMember(destinationMember => destinationMember.EmailSendCc, memberOptions => memberOptions.MapFrom(sourceMember => (sourceMember.Email == null) ? null : (sourceMember.Email as SendEmailNotifications).CC))
                .ForMember(destinationMember => destinationMember.EmailSendTo, memberOptions => memberOptions.MapFrom(sourceMember => (sourceMember.Email == null) ? null : (sourceMember.Email as SendEmailNotifications).To))
                .ForMember(destinationMember => destinationMember.EmailSubject, memberOptions => memberOptions.MapFrom(sourceMember => (sourceMember.Email == null) ? null : (sourceMember.Email as SendEmailNotifications).Subject))
                .ForMember(destinationMember => destinationMember.EmailSendName, memberOptions => memberOptions.MapFrom(sourceMember => (sourceMember.Email == null) ? null : ((sourceMember.Email as SendEmailNotifications).EmailServer as CustomEmailServer).SenderName))
                .ForMember(destinationMember => destinationMember.EmailSendFrom, memberOptions => memberOptions.MapFrom(sourceMember => (sourceMember.Email == null) ? null : ((sourceMember.Email as SendEmailNotifications).EmailServer as CustomEmailServer).SenderEmail))
                .ForMember(destinationMember => destinationMember.EmailSMTPHost, memberOptions => memberOptions.MapFrom(sourceMember => (sourceMember.Email == null) ? null : ((sourceMember.Email as SendEmailNotifications).EmailServer as CustomEmailServer).Address))
                .ForMember(destinationMember => destinationMember.EmailSMTPPort, memberOptions => memberOptions.MapFrom(sourceMember => (int?)((sourceMember.Email as SendEmailNotifications).EmailServer as CustomEmailServer).Port))
                .ForMember(destinationMember => destinationMember.EmailServerType, memberOptions => memberOptions.MapFrom(sourceMember => ((sourceMember.Email as SendEmailNotifications).EmailServer is CustomEmailServer) ? SMTPServerType.Custom : SMTPServerType.ObnoLor))
                .ForMember(destinationMember => destinationMember.EmailUseSsl, memberOptions => memberOptions.MapFrom(sourceMember => (sourceMember.Email == null) ? default(bool?) : ((sourceMember.Email as SendEmailNotifications).EmailServer as CustomEmailServer).SSL))
                .ForMember(destinationMember => destinationMember.EmailRetries, memberOptions => memberOptions.MapFrom(sourceMember => (sourceMember.Email == null) ? default(int?) : ((sourceMember.Email as SendEmailNotifications).EmailServer as CustomEmailServer).MaximumNumberOfRetries))
                .ForMember(destinationMember => destinationMember.EmailTimeout, memberOptions => memberOptions.MapFrom(sourceMember => (sourceMember.Email == null) ? default(int?) : ((sourceMember.Email as SendEmailNotifications).EmailServer as CustomEmailServer).TimeoutInSeconds))
                .ForMember(destinationMember => destinationMember.EmailSMTPAuthenticate, memberOptions => memberOptions.MapFrom(sourceMember => ((sourceMember.Email as SendEmailNotifications).EmailServer as CustomEmailServer).Authentication is ManagementServer.Web.Common.Models.Jobs.Settings.Authentication))
                .ForMember(destinationMember => destinationMember.EmailSMTPUserName, memberOptions => memberOptions.MapFrom(sourceMember => (sourceMember.Email == null) ? null : (((sourceMember.Email as SendEmailNotifications).EmailServer as CustomEmailServer).Authentication as ManagementServer.Web.Common.Models.Jobs.Settings.Authentication).UserName))
                .ForMember(destinationMember => destinationMember.EmailSMTPPassword, memberOptions => memberOptions.MapFrom(sourceMember => (sourceMember.Email == null) ? null : (((sourceMember.Email as SendEmailNotifications).EmailServer as CustomEmailServer).Authentication as ManagementServer.Web.Common.Models.Jobs.Settings.Authentication).Password))
                .ForMember(destinationMember => destinationMember.IncludeMask, memberOptions => memberOptions.MapFrom(sourceMember => (sourceMember.Filters == null) ? null : (sourceMember.Filters as Common.Models.Jobs.Settings.Filters).IncludeFiles))
                .ForMember(destinationMember => destinationMember.ExcludeMask, memberOptions => memberOptions.MapFrom(sourceMember => (sourceMember.Filters == null) ? null : (sourceMember.Filters as Common.Models.Jobs.Settings.Filters).ExcludeFiles))
                .ForMember(destinationMember => destinationMember.DateCreatedStart, memberOptions => memberOptions.MapFrom(sourceMember => (sourceMember.Filters == null) ? default(DateTime?) : (sourceMember.Filters as Common.Models.Jobs.Settings.Filters).IncludeFilesMinimumCreatedDateTime))
                .ForMember(destinationMember => destinationMember.DateCreatedEnd, memberOptions => memberOptions.MapFrom(sourceMember => (sourceMember.Filters == null) ? default(DateTime?) : (sourceMember.Filters as Common.Models.Jobs.Settings.Filters).IncludeFilesMaximumCreatedDateTime))
                .ForMember(destinationMember => destinationMember.DateModifiedStart, memberOptions => memberOptions.MapFrom(sourceMember => (sourceMember.Filters == null) ? default(DateTime?) : (sourceMember.Filters as Common.Models.Jobs.Settings.Filters).IncludeFilesMinimumModifiedDateTime))
                .ForMember(destinationMember => destinationMember.DateModifiedEnd, memberOptions => memberOptions.MapFrom(sourceMember => (sourceMember.Filters == null) ? default(DateTime?) : (sourceMember.Filters as Common.Models.Jobs.Settings.Filters).IncludeFilesMaximumModifiedDateTime))
                .ForMember(destinationMember => destinationMember.DateAccessedStart, memberOptions => memberOptions.MapFrom(sourceMember => (sourceMember.Filters == null) ? default(DateTime?) : (sourceMember.Filters as Common.Models.Jobs.Settings.Filters).IncludeFilesMinimumAccessedDateTime))
                .ForMember(destinationMember => destinationMember.DateAccessedEnd, memberOptions => memberOptions.MapFrom(sourceMember => (sourceMember.Filters == null) ? default(DateTime?) : (sourceMember.Filters as Common.Models.Jobs.Settings.Filters).IncludeFilesMaximumAccessedDateTime))
                .ForMember(destinationMember => destinationMember.FileSizeMin, memberOptions => memberOptions.MapFrom(sourceMember => (sourceMember.Filters == null) ? default(decimal?) : (sourceMember.Filters as Common.Models.Jobs.Settings.Filters).IncludeFilesMinimumSizeInBytes))
                .ForMember(destinationMember => destinationMember.FileSizeMax, memberOptions => memberOptions.MapFrom(sourceMember => (sourceMember.Filters == null) ? default(decimal?) : (sourceMember.Filters as Common.Models.Jobs.Settings.Filters).IncludeFilesMaximumSizeInBytes))
                .ForMember(destinationMember => destinationMember.ExcludeAttributes, memberOptions => memberOptions.MapFrom(sourceMember => (sourceMember.Filters == null) ? default(Common.Models.Jobs.Settings.FileAttributes?) : (sourceMember.Filters as Common.Models.Jobs.Settings.Filters).ExcludeFileAttributes))
                .ForMember(destinationMember => destinationMember.RunBefore, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.CommandToRunBeforeBackup))
                .ForMember(destinationMember => destinationMember.RunAfter, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.CommandToRunAfterBackup))
                .ForMember(destinationMember => destinationMember.RetentionType, memberOptions => memberOptions.ConvertUsing(new RetentionConverter(), sourceMember => sourceMember))
                .ForMember(destinationMember => destinationMember.RetentionPeriod, memberOptions => memberOptions.ConvertUsing(new RetentionPeriodConverter(), sourceMember => sourceMember))
                ;

            // MemberList.Destination makes validation demand a mapping for every BackupSettings
            // member, matching the forward map's check on the same type. RunAs, Email and
            // Retention are rebuilt by converters, and Filters by FilterResolver; each receives
            // the whole BackupPolicySetting2. Network credentials are rejoined as follows. Domain
            // "CORP" with user "alice" gives "CORP\alice". An empty domain with user "alice" gives
            // "alice". Both empty gives null. NetworkCredentialsPassword and EncryptionKey are set
            // to null whatever the source holds, so the rebuilt settings never carry the stored
            // password or key. Empty RunBefore or RunAfter strings become null, whereas the
            // forward map copies these commands unchanged.
            CreateMap<BackupPolicySetting2, Common.Models.Jobs.Settings.BackupSettings>(MemberList.Destination)
                .ForMember(destinationMember => destinationMember.Compression, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.BackupCompressFiles))
                .ForMember(destinationMember => destinationMember.AfterJobAction, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.AfterBackupAction))
                .ForMember(destinationMember => destinationMember.Verification, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.BackupVerify))
                .ForMember(destinationMember => destinationMember.BackupAccessControlList, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.BackupACL))
                .ForMember(destinationMember => destinationMember.AutomaticallyEjectMedia, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.BackupEjectMedia))
                .ForMember(destinationMember => destinationMember.BackupOpenFilesUsingVolumeShadowCopyService, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.BackupEnableVSS))
                .ForMember(destinationMember => destinationMember.EnableDriveLetterManagement, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.BackupDeviceDLMEnable))
                .ForMember(destinationMember => destinationMember.BackupMode, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.BackupType))
                .ForMember(destinationMember => destinationMember.WriteMode, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.BackupWriteMode))
                .ForMember(destinationMember => destinationMember.RunAs, memberOptions => memberOptions.ConvertUsing(new RunAsConverter(), sourceMember => sourceMember))
                .ForMember(destinationMember => destinationMember.NetworkCredentialsDomainUserName, memberOptions => memberOptions.MapFrom(
                    sourceMember => string.IsNullOrEmpty(sourceMember.NetworkCredentialsDomain) && string.IsNullOrEmpty(sourceMember.NetworkCredentialsUser) ? null :
                        string.IsNullOrEmpty(sourceMember.NetworkCredentialsDomain) ? sourceMember.NetworkCredentialsUser :
                        $@"{sourceMember.NetworkCredentialsDomain}\{sourceMember.NetworkCredentialsUser}"
                ))
                .ForMember(destinationMember => destinationMember.NetworkCredentialsPassword, memberOptions => memberOptions.MapFrom(sourceMember => (string)null))
                .ForMember(destinationMember => destinationMember.Encryption, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.EncryptionType))
                .ForMember(destinationMember => destinationMember.EncryptionKey, memberOptions => memberOptions.MapFrom(sourceMember => (string)null))
                .ForMember(destinationMember => destinationMember.Email, memberOptions => memberOptions.ConvertUsing(new EmailConverter(), sourceMember => sourceMember))
                .ForMember(destinationMember => destinationMember.Retention, memberOptions => memberOptions.ConvertUsing(new RetentionConverter(), sourceMember => sourceMember))
                .ForMember(destinationMember => destinationMember.NotificationCondition, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.LogNotifyOption))
                .ForMember(destinationMember => destinationMember.Filters, memberOptions => memberOptions.MapFrom<FilterResolver>())
                .ForMember(destinationMember => destinationMember.CommandToRunBeforeBackup, memberOptions => memberOptions.MapFrom(sourceMember => string.IsNullOrEmpty(sourceMember.RunBefore) ? null : sourceMember.RunBefore))
                .ForMember(destinationMember => destinationMember.CommandToRunAfterBackup, memberOptions => memberOptions.MapFrom(sourceMember => string.IsNullOrEmpty(sourceMember.RunAfter) ? null : sourceMember.RunAfter))
                ;
        }
    }
}
