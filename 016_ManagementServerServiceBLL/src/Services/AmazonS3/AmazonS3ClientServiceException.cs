using System;

namespace ManagementServer.Service.BLL.Services.AmazonS3
{
    /// <summary>
    /// This is the custom exception.
    /// </summary>
    [Serializable]
    public class AmazonS3ClientServiceException : Exception
    {
        /// <summary>Initializes a new instance of the <see cref="AmazonS3ClientServiceException"/> class.</summary>
        public AmazonS3ClientServiceException()
        {
        }

        /// <summary>Initializes a new instance of the <see cref="AmazonS3ClientServiceException"/> class.</summary>
        /// <param name="message">The message.</param>
        public AmazonS3ClientServiceException(string message) : base(message)
        {
        }

        /// <summary>Initializes a new instance of the <see cref="AmazonS3ClientServiceException"/> class.</summary>
        /// <param name="message">The message.</param>
        /// <param name="innerException">The inner exception.</param>
        public AmazonS3ClientServiceException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>Initializes a new instance of the <see cref="AmazonS3ClientServiceException"/> class.</summary>
        /// <param name="serializationInfo">The serialization info.</param>
        /// <param name="streamingContext">The streaming context.</param>
        protected AmazonS3ClientServiceException(System.Runtime.Serialization.SerializationInfo serializationInfo,
            System.Runtime.Serialization.StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }
}
