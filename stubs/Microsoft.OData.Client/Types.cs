// Stands in for Microsoft.OData.Client on net48: the attributes, options, event arguments,
// responses and exceptions that 010's generated context and its callers use.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.OData.Client
{
    public enum ODataProtocolVersion
    {
        V4,
        V401
    }

    [Flags]
    public enum SaveChangesOptions
    {
        None = 0,
        BatchWithSingleChangeset = 1,
        ContinueOnError = 2,
        ReplaceOnUpdate = 4,
        BatchWithIndependentOperations = 16,
        PostOnlySetProperties = 8,
        UseRelativeUri = 32,
        UseJsonBatch = 64
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class KeyAttribute : Attribute
    {
        /// <summary>
        /// Updates and deletes address an entity by its first key property.
        /// </summary>
        public KeyAttribute(params string[] keyNames)
        {
            // Keeps only the first name, while the library's KeyAttribute keeps all of them in
            // KeyNames, so a composite key is cut down to one property here.
            KeyName = keyNames[0];
        }

        public string KeyName { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class EntitySetAttribute : Attribute
    {
        public EntitySetAttribute(string entitySet)
        {
            EntitySet = entitySet;
        }

        public string EntitySet { get; }
    }

    public class BuildingRequestEventArgs : EventArgs
    {
        public BuildingRequestEventArgs(string method, Uri requestUri, IDictionary<string, string> headers)
        {
            Method = method;
            RequestUri = requestUri;
            Headers = headers;
        }

        public string Method { get; set; }

        public Uri RequestUri { get; set; }

        public IDictionary<string, string> Headers { get; }
    }

    public class OperationResponse
    {
        public OperationResponse(int statusCode, IDictionary<string, string> headers, Exception error)
        {
            StatusCode = statusCode;
            Headers = headers;
            Error = error;
        }

        public IDictionary<string, string> Headers { get; }

        public int StatusCode { get; }

        public Exception Error { get; set; }
    }

    public class QueryOperationResponse : OperationResponse
    {
        public QueryOperationResponse(int statusCode, IDictionary<string, string> headers, Exception error)
            : base(statusCode, headers, error)
        {
        }
    }

    public class DataServiceResponse : IEnumerable<OperationResponse>
    {
        private readonly List<OperationResponse> responses;

        public DataServiceResponse(List<OperationResponse> responses)
        {
            this.responses = responses;
        }

        public IEnumerator<OperationResponse> GetEnumerator()
        {
            return responses.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class DataServiceClientException : InvalidOperationException
    {
        public DataServiceClientException(string message, int statusCode) : base(message)
        {
            StatusCode = statusCode;
        }

        public int StatusCode { get; }
    }

    public class DataServiceQueryException : InvalidOperationException
    {
        public DataServiceQueryException(string message, Exception innerException, QueryOperationResponse response)
            : base(message, innerException)
        {
            Response = response;
        }

        public QueryOperationResponse Response { get; }
    }

    public class DataServiceRequestException : InvalidOperationException
    {
        public DataServiceRequestException(string message, Exception innerException, DataServiceResponse response)
            : base(message, innerException)
        {
            Response = response;
        }

        public DataServiceResponse Response { get; }
    }

    /// <summary>
    /// A request that got no HTTP response; the WebException is the inner exception.
    /// </summary>
    public class DataServiceTransportException : InvalidOperationException
    {
        public DataServiceTransportException(Exception innerException) : base(innerException.Message, innerException)
        {
        }
    }
}
