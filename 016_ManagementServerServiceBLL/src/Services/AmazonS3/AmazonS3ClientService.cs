using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Numerics;
using System.Threading;
using System.Threading.Tasks;
using Amazon;
using Amazon.Runtime;
using Amazon.S3;
using Amazon.S3.Model;
using Amazon.S3.Util;
using FileSystemHelper;

namespace ManagementServer.Service.BLL.Services.AmazonS3
{
	/// <summary>
	/// This class provides a simple interface to AWS S3. 
	/// Note that both files and folders can be created on S3 (CreateFileAsync() and CreateFolderAsync()). However, folders are not real objects on S3. 
	/// AWS S3 implements top-level folders as objects with key names that end in "/". 
	/// </summary>
	public sealed class AmazonS3ClientService : IAmazonS3ClientService, IDisposable
	{
		private readonly AmazonS3ClientServiceConfiguration config;
		private readonly AmazonS3Client client;
		private bool disposed;

		public AmazonS3ClientService(AmazonS3ClientServiceConfiguration config)
		{
			this.config = config;

			var awsCredentials = new BasicAWSCredentials(this.config.AccessKeyId, this.config.SecretAccessKey);
			var amazonS3Config = new AmazonS3Config
			{
				RegionEndpoint = this.config.RegionEndpoint,
				SignatureVersion = "v4", // Otherwise RegionEndpoint cannot be set because the service is not validating the MD5 hashsum of the HTTP header.
				ForcePathStyle = true, // To enable TLS for s3.amazonaws.com providing default AWSConfigS3.UseSignatureVersion4 = true does not help an we must to set ForcePathStyle = true; otherwise e.g. the bucket hat must be part to the hostname e.g. you would have to specify your bucket as mybucket.s3.amazonaws.com.
				ServiceURL = this.config.ServiceURL,
				Timeout = this.config.Timeout,
				MaxErrorRetry = this.config.MaximumRetryCount // Number of retries the client will perform i.e. how many time to retry a unsuccessful request caused by transient errors. 
			};

			client = new AmazonS3Client(awsCredentials, amazonS3Config);
		}

		public async Task CreateBucketAsync(string bucketName, string region, S3CannedACL cannedACL = default, List<S3Grant> grants = default, bool objectLockEnabled = default, ObjectOwnership objectOwnership = default)
		{
			await client.PutBucketAsync(new PutBucketRequest
			{
				BucketName = bucketName,
				BucketRegionName = region,
				CannedACL = cannedACL,
				Grants = grants,
				ObjectLockEnabledForBucket = objectLockEnabled,
				ObjectOwnership = objectOwnership
			});
		}

		public async Task CreateFolderAsync(string folder)
		{
			// A null stream puts an empty object, so a folder is a zero-byte object whose key is
			// the folder path; the caller must pass the trailing slash.
			await PutObjectAsync(folder, default);
		}

		public async Task CreateFileAsync(string filePath, long fileSizeInBytes)
		{
			using (var tempFile = new TempFile())
			using (var fs = new System.IO.FileStream(tempFile.FilePath, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite, System.IO.FileShare.None))
			{
				// SetLength gives a file of the requested size without writing content, so an
				// object of any size can be uploaded without building the data in memory.
				fs.SetLength(fileSizeInBytes);
				// Rewinds to the start so the upload reads the whole file rather than nothing.
				fs.Position = 0L;

				await PutObjectAsync(filePath, fs);
			}
		}

		public async Task<BigInteger> GetBucketSizeInBytesAsync(CancellationToken cancellationToken)
		{
			// An empty prefix matches every key, so this sums the whole bucket.
			return await GetFolderSizeInBytesAsync(string.Empty, cancellationToken);
		}

		public async Task<BigInteger> GetFolderSizeInBytesAsync(string folder, CancellationToken cancellationToken)
		{
			// A missing bucket counts as size zero rather than raising an error.
			if (!await DoesBucketExistAsync())
			{
				return 0;
			}

			// BigInteger is used because the sum over many objects can exceed what a long holds.
			var totalSizeInBytes = new BigInteger(0);

			await ListObjectsAsync(folder, response =>
			{
				// Each listing batch adds its own object sizes; a batch with no object list adds
				// zero.
				totalSizeInBytes += new BigInteger(response.S3Objects?.Sum(x => x.Size) ?? 0L);
			});

			return totalSizeInBytes;
		}

		/// <summary>
		/// Delete the specified folder.
		/// </summary>
		/// <param name="folder">Path of folder to delete. This path must end with a forward slash '/'.</param>
		public async Task DeleteFolderAsync(string folder)
		{
			if (!await DoesBucketExistAsync())
			{
				return;
			}

			// Objects under the prefix are removed first, then the folder's own marker object.
			await DeleteObjectsInFolderAsync(folder);

			var request = new DeleteObjectRequest
			{
				BucketName = config.BucketName,
				Key = folder
			};

			var response = await client.DeleteObjectAsync(request);

			// Any status other than 204 is treated as failure, including a 200.
			if (response.HttpStatusCode != HttpStatusCode.NoContent)
			{
				throw new AmazonS3ClientServiceException($"Failed to delete folder: {response.HttpStatusCode}");
			}
		}

		/// <summary>
		/// Free all AWS resources used by this instance.
		/// </summary>
		public void Dispose()
		{
			if (disposed)
			{
				return;
			}

			disposed = true;
			client.Dispose();
		}

		/// <summary>
		/// Deletes the bucket. All objects (including all object versions and Delete Markers) in the bucket must be deleted before the bucket itself can be deleted.
		/// </summary>
		public async Task DeleteBucketAsync()
		{
			if (!await DoesBucketExistAsync())
			{
				return;
			}

			// The bucket must be empty before it can be deleted, so every key is removed through
			// the empty prefix.
			await DeleteObjectsInFolderAsync(string.Empty);

			var request = new DeleteBucketRequest
			{
				BucketName = config.BucketName,
			};

			var response = await client.DeleteBucketAsync(request);

			if (response.HttpStatusCode != HttpStatusCode.NoContent)
			{
				throw new Exception($"Failed to delete bucket: {response.HttpStatusCode}");
			}
		}

		/// <summary>
		/// Check whether a bucket with the specified bucket name exists.
		/// </summary>
		public async Task<bool> DoesBucketExistAsync()
		{
			return await AmazonS3Util.DoesS3BucketExistV2Async(client, config.BucketName);
		}

		public async Task<bool> DoesFolderExistAsync(string folder)
		{
			// Folder keys always end in a slash; without it the prefix would also match files
			// whose names only begin with the folder name.
			if (!folder.EndsWith("/", StringComparison.OrdinalIgnoreCase))
			{
				throw new AmazonS3ClientServiceException("The folder must end with a forward slash.");
			}

			// The folder counts as present if any key starts with it, so a folder that exists only
			// through its contents is also found.
			bool shouldContinueWithNextBatch(ListObjectsV2Response response) => !response.S3Objects.Any(e => e.Key.StartsWith(folder, StringComparison.Ordinal));

			return await DoesObjectExistAsync(folder, shouldContinueWithNextBatch);
		}

		/// <summary>
		/// Check whether a file with the specified object key exist.
		/// </summary>
		public async Task<bool> DoesFileExistAsync(string filePath)
		{
			if (filePath.EndsWith("/", StringComparison.OrdinalIgnoreCase))
			{
				throw new AmazonS3ClientServiceException("The file must not end with a forward slash.");
			}

			return await DoesObjectExistAsync(filePath);
		}

		/// <summary>
		/// Determine whether an object with the specified key exist. 
		/// </summary>
		/// <param name="key">An unique key of the object.</param>
		private async Task<bool> DoesObjectExistAsync(string key)
		{
			// Exact key match, so a prefix hit such as "a.txt.bak" for "a.txt" does not count as a
			// match.
			bool shouldContinueWithNextBatch(ListObjectsV2Response response) => !response.S3Objects.Any(e => e.Key == key);

			return await DoesObjectExistAsync(key, shouldContinueWithNextBatch);
		}

		/// <summary>
		/// Determine whether an object with the specified key exist.
		/// </summary>
		/// <param name="key">An unique key of the object.</param>
		/// <param name="shouldContinueWithNextBatch">If the predicate returns <c>true</c> the check whether an object with the specified key exist continues with next object batch. Otherwise <c>true</c> is return.</param>
		/// <returns><c>True</c> if the <paramref name="shouldContinueWithNextBatch"/> predicate returns <c>false</c> for any batch; otherwise <c>false</c>.</returns>
		private async Task<bool> DoesObjectExistAsync(string key, Func<ListObjectsV2Response, bool> shouldContinueWithNextBatch)
		{
			if (!await DoesBucketExistAsync())
			{
				return false;
			}

			// Lists one key per request, so each batch holds at most one object to test against
			// the predicate.
			return await ListObjectsAsync(key, shouldContinueWithNextBatch, maxKeys: 1);
		}

		private async Task ListObjectsAsync(string folder, Action<ListObjectsV2Response> action)
		{
			bool shouldContinueWithNextBatch(ListObjectsV2Response response)
			{
				action(response);
				// Always returning true makes the shared listing loop visit every batch.
				return true;
			}

			await ListObjectsAsync(folder, shouldContinueWithNextBatch);
		}

		/// <summary>
		/// List all object within a folder.
		/// </summary>
		/// <param name="prefix">The prefix e.g. a folder path such as images/.</param>
		/// <param name="shouldContinueWithNextBatch">If the predicate returns <c>true</c> objects of the folder continue to be list in further batches. Otherwise listing of objects of the folder stops.</param>
		/// <param name="maxKeys">The maximum number of keys. <b>Use this parameter for testing only as giving a small number results in HTTP 500, see https://forums.aws.amazon.com/thread.jspa?messageID=748358&#748358</b></param>
		/// <returns><c>True</c> if the predicate returns <c>false</c> at any point; otherwise <c>false</c>.</returns>
		private async Task<bool> ListObjectsAsync(string prefix, Func<ListObjectsV2Response, bool> shouldContinueWithNextBatch, int maxKeys = 1000)
		{
			var request = new ListObjectsV2Request
			{
				BucketName = config.BucketName,
				Prefix = prefix,
				MaxKeys = maxKeys
			};

			ListObjectsV2Response response;
			do
			{
				response = await client.ListObjectsV2Async(request);

				if (response.S3Objects.Count > 0)
				{
					// StartAfter is set before the predicate runs so the next request resumes
					// after the last key already seen.
					request.StartAfter = response.S3Objects.Last().Key; // This specifies the lexicographical starting point from where you want to list objects. 
					if (!shouldContinueWithNextBatch(response))
					{
						// Returning true means the predicate asked to stop, which the existence
						// checks read as "found".
						return true;
					}
				}
			} while (response.IsTruncated);

			return false;
		}

		private async Task DeleteObjectsInFolderAsync(string folder)
		{
			// All batches are collected before deleting, so deletions do not shift the listing
			// that is still being paged.
			var responses = new List<ListObjectsV2Response>();
			await ListObjectsAsync(folder, response => responses.Add(response));

			foreach (var response in responses)
			{
				if (!response.S3Objects.Any())
				{
					continue;
				}

				var deleteObjectsRequest = new Amazon.S3.Model.DeleteObjectsRequest
				{
					BucketName = config.BucketName
				};

				// One delete request per batch; with the default of 1000 keys per listing, a batch
				// stays within the limit a multi-object delete accepts.
				response.S3Objects.ForEach(x => deleteObjectsRequest.AddKey(x.Key));

				var result = await client.DeleteObjectsAsync(deleteObjectsRequest);

				// A multi-object delete can return HTTP 200 and still report per-key failures, so
				// those are checked first.
				if (result.DeleteErrors.Any())
				{
					throw new AmazonS3ClientServiceException("Failed to delete objects: " + string.Join(Environment.NewLine, result.DeleteErrors.Select(x => x.Code + " " + x.Key + ": " + x.Message)));
				}

				if (result.HttpStatusCode != HttpStatusCode.OK)
				{
					throw new AmazonS3ClientServiceException($"Failed to delete objects: {result.HttpStatusCode}");
				}
			}
		}

		private async Task PutObjectAsync(string objectName, System.IO.Stream stream)
		{
			var request = new PutObjectRequest
			{
				BucketName = config.BucketName,
				Key = objectName,
				ContentType = "text/plain",
				InputStream = stream
			};

			var response = await client.PutObjectAsync(request);

			if (response.HttpStatusCode != HttpStatusCode.OK)
			{
				throw new AmazonS3ClientServiceException($"Failed to put object: {response.HttpStatusCode}");
			}
		}
	}
}
