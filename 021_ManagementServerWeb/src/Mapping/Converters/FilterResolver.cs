/*
 * Gathers the file selection criteria of a policy into a Filters object used for the backup
 * settings' filters member.
 */
using AutoMapper;
using ManagementServer.Service.BLL;
using ManagementServer.Web.Common.Models.Jobs.Settings;

namespace ManagementServer.Web.Mapping.Converters
{
    public class FilterResolver : IValueResolver<BackupPolicySetting2, BackupSettings, BaseFilters>
    {
        public BaseFilters Resolve(BackupPolicySetting2 source, BackupSettings destination, BaseFilters destMember, ResolutionContext context)
        {
            // Empty include or exclude masks become null. Date and size bounds are copied as they
            // are, so a null bound stays null. A null ExcludeAttributes stays null; any other
            // value is cast to FileAttributes.
            var filters = new Web.Common.Models.Jobs.Settings.Filters
            {
                IncludeFiles = string.IsNullOrEmpty(source.IncludeMask) ? null : source.IncludeMask,
                ExcludeFiles = string.IsNullOrEmpty(source.ExcludeMask) ? null : source.ExcludeMask,
                IncludeFilesMinimumCreatedDateTime = source.DateCreatedStart,
                IncludeFilesMaximumCreatedDateTime = source.DateCreatedEnd,
                IncludeFilesMinimumModifiedDateTime = source.DateModifiedStart,
                IncludeFilesMaximumModifiedDateTime = source.DateModifiedEnd,
                IncludeFilesMinimumAccessedDateTime = source.DateAccessedStart,
                IncludeFilesMaximumAccessedDateTime = source.DateAccessedEnd,
                IncludeFilesMinimumSizeInBytes = source.FileSizeMin,
                IncludeFilesMaximumSizeInBytes = source.FileSizeMax,
                ExcludeFileAttributes = source.ExcludeAttributes == null ? default(FileAttributes?) : (FileAttributes?) source.ExcludeAttributes.Value
            };

            return filters;
        }
    }
}
