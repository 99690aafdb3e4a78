/*
 * Reads an uploaded Telerik file selection into memory once and serves it as a publisher
 * certificate file, answering later byte-array and stream requests from that cached copy.
 */
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using ManagementServer.Web.Common.Models.Groups;
using Telerik.Blazor.Components.FileSelect;

namespace ManagementServer.Web.Razor.Models
{
    public class CachedFileSelectFileInfo : ISoftwarePublisherCertificateFile
    {
        private readonly FileSelectFileInfo fileSelectFileInfo;
        /// <summary>
        /// Stays null until the first content request, then holds the bytes that every later call
        /// returns.
        /// </summary>
        private byte[] cachedData;

        public CachedFileSelectFileInfo(FileSelectFileInfo fileSelectFileInfo)
        {
            this.fileSelectFileInfo = fileSelectFileInfo;
        }

        public long SizeInBytes => this.fileSelectFileInfo.Size;

        public string Name => this.fileSelectFileInfo.Name;

        public async Task<Stream> GetContentsAsStreamAsync(CancellationToken cancellationToken)
        {
            // Each call gets a new read-only stream over the same cached array, so separate
            // readers keep their own positions.
            return new MemoryStream(
                await this.GetContentsAsByteArrayAsync(cancellationToken),
                writable: false);
        }

        public async Task<byte[]> GetContentsAsByteArrayAsync(CancellationToken cancellationToken)
        {
            if (this.cachedData == null)
            {
                // The buffer is sized from the reported Size and wrapped in a fixed-capacity
                // MemoryStream, so the copy fills this array in place and cannot grow it.
                this.cachedData = new byte[this.fileSelectFileInfo.Size];
                using var ms = new MemoryStream(this.cachedData);
                // The upload stream is read only here, on the first call.
                await this.fileSelectFileInfo.Stream.CopyToAsync(ms, cancellationToken);
            }

            return this.cachedData;
        }
    }
}
