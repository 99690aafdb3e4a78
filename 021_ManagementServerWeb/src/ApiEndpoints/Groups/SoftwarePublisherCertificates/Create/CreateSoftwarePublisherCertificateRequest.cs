/*
 * Describes the form upload that creates a group's software publisher certificate. The file part
 * is bound by a custom model binder into a wrapper around the uploaded IFormFile. A
 * FluentValidation validator combines the base model's rules with checks on the file. The wrapper
 * adapts the ASP.NET upload to a certificate-file interface the validators use, while still acting
 * as an IFormFile by forwarding every member to the wrapped file.
 */
using FluentValidation;
using ManagementServer.Web.Common.Models.Groups;
using ManagementServer.Web.Common.Validation;
using ManagementServer.Web.ModelBinders;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace ManagementServer.Web.ApiEndpoints.Groups.SoftwarePublisherCertificates.Create
{
    public class CreateSoftwarePublisherCertificateRequest : GroupSoftwarePublisherCertificateBaseModel
    {
        /// <summary>
        /// The form field name is the property name "File", and the custom binder builds the
        /// wrapper from the posted file.
        /// </summary>
        [FromForm(Name = nameof(File))]
        [ModelBinder(BinderType = typeof(SoftwarePublisherCertificateFormFileModelBinder))]
        public SoftwarePublisherCertificateFormFile File { get; set; }

        public class CreateSoftwarePublisherCertificateRequestValidator : AbstractValidator<CreateSoftwarePublisherCertificateRequest>
        { 
            public CreateSoftwarePublisherCertificateRequestValidator()
            {
                Include(new GroupSoftwarePublisherCertificateBaseValidator());
                // Cascade Stop means that when File is empty, the certificate check is skipped, so
                // it never sees a missing file. The certificate check also receives the Password
                // from the request.
                RuleFor(x => x.File).Cascade(CascadeMode.Stop).NotEmpty().ValidateSoftwarePublisherCertificate(x => x.Password);
            }
        }
    }

    /// <summary>
    /// A pass-through adapter; it holds no state beyond the wrapped upload.
    /// </summary>
    public class SoftwarePublisherCertificateFormFile : ISoftwarePublisherCertificateFile, IFormFile
    {
        private readonly IFormFile formFile;

        public SoftwarePublisherCertificateFormFile(IFormFile formFile)
        {
            this.formFile = formFile;
        }

        /// <summary>
        /// Name returns the uploaded file's name for both interfaces, so it always equals FileName.
        /// </summary>
        public string Name => formFile.FileName;

        /// <summary>
        /// SizeInBytes and Length both report the upload's length in bytes.
        /// </summary>
        public long SizeInBytes => formFile.Length;

        public string ContentType => formFile.ContentType;
        public string ContentDisposition => formFile.ContentDisposition;
        public IHeaderDictionary Headers => formFile.Headers;
        public long Length => formFile.Length;
        public string FileName => formFile.FileName;
        public void CopyTo(Stream target) => formFile.CopyTo(target);
        public Task CopyToAsync(Stream target, CancellationToken cancellationToken = default) => formFile.CopyToAsync(target, cancellationToken);
        /// <summary>
        /// Reads the whole upload into memory synchronously and returns an already-completed task
        /// holding the bytes.
        /// </summary>
        public Task<byte[]> GetContentsAsByteArrayAsync(CancellationToken cancellationToken)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                formFile.CopyTo(ms);
                return Task.FromResult(ms.ToArray());
            }
        }
        /// <summary>
        /// Each call opens a new read stream on the upload; the caller owns and must dispose it.
        /// </summary>
        public Task<Stream> GetContentsAsStreamAsync(CancellationToken cancellationToken) => Task.FromResult(formFile.OpenReadStream());
        public Stream OpenReadStream() => formFile.OpenReadStream();
    }
}
