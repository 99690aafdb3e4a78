/*
 * A certificate file with a name and a byte size. Its contents can be read asynchronously either
 * as a byte array or as a stream. Only the stream method gives the cancellation token a default
 * value.
 */
using Microsoft.AspNetCore.Http;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using ManagementServer.Web.Common.Resources;

namespace ManagementServer.Web.Common.Models.Groups
{
  public interface ISoftwarePublisherCertificateFile
  {
    string Name { get; }
    long SizeInBytes { get; }
    Task<byte[]> GetContentsAsByteArrayAsync(CancellationToken cancellationToken);
    Task<Stream> GetContentsAsStreamAsync(CancellationToken cancellationToken = default);
  }
}
