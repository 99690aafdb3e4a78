/*
 * Formats byte counts as text with Humanizer's ByteSize. The nullable overloads return null when
 * there is no value. Otherwise FileSizeType picks the formatting: Bytes uses byte formatting and
 * any other value uses gigabyte formatting. Zero is handled on its own path in each formatter.
 */
using Humanizer;
using ManagementServer.Common;

namespace ManagementServer.Web.Common.Extensions
{
    public static class ByteSizeExtensions
    {
        public static string ToReadableBytes(this decimal? bytes, FileSizeType sizeType = FileSizeType.Bytes)
        {
            if (!bytes.HasValue)
            {
                return null;
            }

            // Any size type other than Bytes is shown in gigabytes.
            return sizeType != FileSizeType.Bytes
                       ? ToReadableGigabytes(bytes.Value)
                       : ToReadableBytes(bytes.Value);
        }

        public static string ToReadableBytes(this long? bytes, FileSizeType sizeType = FileSizeType.Bytes)
        {
            if (!bytes.HasValue)
            {
                return null;
            }

            return sizeType != FileSizeType.Bytes
                       ? ToReadableGigabytes(bytes.Value)
                       : ToReadableBytes(bytes.Value);
        }

        public static string ToReadableBytes(this decimal bytes)
        {
            // Zero needs its own branch because "#.##" formats 0 as an empty string. Other values
            // use the largest whole unit, for example 1536 gives "1.5 KB".
            return bytes == 0
                       ? decimal.ToDouble(bytes).Bytes().Humanize("0 B")
                       : decimal.ToDouble(bytes).Bytes().ToString("#.##");
        }

        public static string ToReadableBytes(this long bytes)
        {
            return bytes == 0
                       ? bytes.Bytes().Humanize("0 B")
                       : bytes.Bytes().ToString("#.##");
        }

        private static string ToReadableGigabytes(this decimal bytes)
        {
            // A non-zero value is taken as a count of gigabytes, not bytes, so 1.5 gives "1.5 GB";
            // zero gives "0 GB".
            return bytes == 0
                       ? decimal.ToDouble(bytes).Bytes().Humanize("0 GB")
                       : decimal.ToDouble(bytes).Gigabytes().Humanize("0.## GB");
        }

        private static string ToReadableGigabytes(this long bytes)
        {
            return bytes == 0
                       ? bytes.Bytes().Humanize("0 GB")
                       : bytes.Gigabytes().Humanize("0.## GB");
        }
    }
}
