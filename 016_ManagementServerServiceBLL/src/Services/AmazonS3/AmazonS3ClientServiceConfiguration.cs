/*
 * Settings for an S3 client: access key pair, service URL and AWS region endpoint, bucket name, a
 * timeout and a maximum retry count.
 */
using Amazon;
using System;

namespace ManagementServer.Service.BLL.Services.AmazonS3
{
    public class AmazonS3ClientServiceConfiguration
    {
        public string AccessKeyId { get; set; }
        public string SecretAccessKey { get; set; }
        public string ServiceURL { get; set; }
        public RegionEndpoint RegionEndpoint { get; set; }
        public string BucketName { get; set; }
        public TimeSpan Timeout { get; set; }
        public int MaximumRetryCount { get; set; }
    }
}
