// Stands in for Microsoft.OData.Client.DataServiceContext on net48: queries entity sets over HTTP
// with JSON, and sends added, changed and deleted entities on SaveChanges (POST, PATCH, DELETE).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Microsoft.OData.Client
{
    /// <summary>
    /// Tracks one descriptor per entity, matched by object reference. Its state goes to Added on
    /// AddObject and to Deleted on DeleteObject (an Added entity is simply dropped), and from
    /// Unchanged to Modified on UpdateObject or a tracked property change. Once its request
    /// succeeds, a descriptor goes back to Unchanged, or out of the list if it was deleted. Every
    /// request passes through Send, which reads method, URI and headers back from the
    /// BuildingRequest arguments after handlers run. This stub ignores maxProtocolVersion and
    /// starts each request with OData 4.0 version headers.
    /// </summary>
    public class DataServiceContext
    {
        private readonly List<EntityDescriptor> descriptors = new List<EntityDescriptor>();

        public DataServiceContext(Uri serviceRoot) : this(serviceRoot, ODataProtocolVersion.V4)
        {
        }

        public DataServiceContext(Uri serviceRoot, ODataProtocolVersion maxProtocolVersion)
        {
            BaseUri = new Uri(serviceRoot.OriginalString.TrimEnd('/') + "/");
        }

        public event EventHandler<BuildingRequestEventArgs> BuildingRequest;

        public Uri BaseUri { get; }

        public Func<Type, string> ResolveName { get; set; }

        public Func<string, Type> ResolveType { get; set; }

        /// <summary>
        /// Queries go out as $filter, so a missing entity gives an empty result and never a 404.
        /// </summary>
        public bool IgnoreResourceNotFoundException { get; set; }

        public DataServiceQuery<T> CreateQuery<T>(string entitySetName)
        {
            return new DataServiceQuery<T>(this, entitySetName);
        }

        public void AddObject(string entitySetName, object entity)
        {
            descriptors.Add(new EntityDescriptor(entity, entitySetName, EntityStates.Added));
        }

        public void UpdateObject(object entity)
        {
            var descriptor = GetDescriptor(entity);
            if (descriptor.State == EntityStates.Unchanged)
            {
                descriptor.State = EntityStates.Modified;
            }
        }

        public void DeleteObject(object entity)
        {
            var descriptor = GetDescriptor(entity);
            if (descriptor.State == EntityStates.Added)
            {
                descriptors.Remove(descriptor);
                return;
            }

            descriptor.State = EntityStates.Deleted;
        }

        public DataServiceResponse SaveChanges()
        {
            return SaveChanges(SaveChangesOptions.None);
        }

        /// <summary>
        /// Sends each pending change in the order it was made and stops at the first failure.
        /// With PostOnlySetProperties a changed entity sends only the properties set since it was
        /// tracked by a DataServiceCollection.
        /// </summary>
        public DataServiceResponse SaveChanges(SaveChangesOptions options)
        {
            var responses = new List<OperationResponse>();
            foreach (var descriptor in descriptors.Where(x => x.State != EntityStates.Unchanged).ToList())
            {
                HttpResult result;
                switch (descriptor.State)
                {
                    case EntityStates.Added:
                        result = Send("POST", new Uri(BaseUri, descriptor.EntitySetName), Serialize(descriptor.Entity, null));
                        break;
                    case EntityStates.Modified:
                        if ((options & SaveChangesOptions.PostOnlySetProperties) != 0 && !descriptor.InCollection)
                        {
                            throw new InvalidOperationException("'SaveChangesOptions.OnlyPostExplicitProperties' must be used with 'DataServiceCollection'.");
                        }

                        var names = (options & SaveChangesOptions.PostOnlySetProperties) != 0 && descriptor.ChangedProperties.Count > 0 ? descriptor.ChangedProperties : null;
                        result = Send((options & SaveChangesOptions.ReplaceOnUpdate) != 0 ? "PUT" : "PATCH", EntityUri(descriptor), Serialize(descriptor.Entity, names));
                        break;
                    default:
                        result = Send("DELETE", EntityUri(descriptor), null);
                        break;
                }

                // No response headers are copied: each OperationResponse here carries an empty
                // dictionary, while the OData client's holds the headers the service returned.
                var headers = new Dictionary<string, string>();
                if (result.StatusCode >= 300)
                {
                    var error = new DataServiceClientException(result.Body, result.StatusCode);
                    responses.Add(new OperationResponse(result.StatusCode, headers, error));
                    throw new DataServiceRequestException("An error occurred while processing this request.", error, new DataServiceResponse(responses));
                }

                responses.Add(new OperationResponse(result.StatusCode, headers, null));
                if (descriptor.State == EntityStates.Deleted)
                {
                    descriptors.Remove(descriptor);
                    continue;
                }

                if (descriptor.State == EntityStates.Added && !string.IsNullOrEmpty(result.Body))
                {
                    JsonConvert.PopulateObject(result.Body, descriptor.Entity);
                }

                descriptor.State = EntityStates.Unchanged;
                descriptor.ChangedProperties.Clear();
            }

            return new DataServiceResponse(responses);
        }

        internal void Track(object entity, string entitySetName)
        {
            if (!descriptors.Any(x => ReferenceEquals(x.Entity, entity)))
            {
                descriptors.Add(new EntityDescriptor(entity, entitySetName, EntityStates.Unchanged));
            }
        }

        internal void TrackInCollection(object entity)
        {
            GetDescriptor(entity).InCollection = true;
        }

        internal void RecordChange(object entity, string propertyName)
        {
            var descriptor = GetDescriptor(entity);
            if (!descriptor.ChangedProperties.Contains(propertyName))
            {
                descriptor.ChangedProperties.Add(propertyName);
            }

            UpdateObject(entity);
        }

        /// <summary>
        /// Reads every page of a query (following the next links) and tracks the entities.
        /// </summary>
        internal List<T> ExecuteQuery<T>(Uri requestUri, string entitySetName)
        {
            // Unlike the OData client, where query results stop at the first page until the caller
            // asks for the continuation, every page is gathered into this one list.
            var entities = new List<T>();
            var nextUri = requestUri;
            while (nextUri != null)
            {
                var result = Send("GET", nextUri, null);
                if (result.StatusCode >= 300)
                {
                    throw new DataServiceQueryException("An error occurred while processing this request.",
                        new DataServiceClientException(result.Body, result.StatusCode),
                        new QueryOperationResponse(result.StatusCode, new Dictionary<string, string>(), null));
                }

                var document = JObject.Parse(result.Body);
                var values = document["value"] as JArray;
                foreach (var value in values ?? new JArray(document))
                {
                    var entity = value.ToObject<T>();
                    // Tracking goes by object reference, not by key, so reading the same entity
                    // twice tracks two objects; the OData client by default resolves by identity
                    // and hands back the instance it already tracks.
                    Track(entity, entitySetName);
                    entities.Add(entity);
                }

                var nextLink = (string)document["@odata.nextLink"];
                nextUri = nextLink == null ? null : new Uri(nextLink);
            }

            return entities;
        }

        internal OperationResponse ExecuteAction(Uri requestUri)
        {
            var result = Send("POST", requestUri, "{}");
            if (result.StatusCode >= 300)
            {
                throw new DataServiceQueryException("An error occurred while processing this request.",
                    new DataServiceClientException(result.Body, result.StatusCode),
                    new QueryOperationResponse(result.StatusCode, new Dictionary<string, string>(), null));
            }

            return new OperationResponse(result.StatusCode, new Dictionary<string, string>(), null);
        }

        internal static string FormatKey(object key)
        {
            return Convert.ToString(key, CultureInfo.InvariantCulture);
        }

        private EntityDescriptor GetDescriptor(object entity)
        {
            var descriptor = descriptors.FirstOrDefault(x => ReferenceEquals(x.Entity, entity));
            if (descriptor == null)
            {
                throw new InvalidOperationException("The context is not currently tracking the entity.");
            }

            return descriptor;
        }

        private Uri EntityUri(EntityDescriptor descriptor)
        {
            var keyName = descriptor.Entity.GetType().GetCustomAttribute<KeyAttribute>().KeyName;
            var key = descriptor.Entity.GetType().GetProperty(keyName).GetValue(descriptor.Entity);
            // The key goes into the URL through invariant ToString, unquoted and unescaped, so a
            // string key gives Set(abc) where the OData client writes Set('abc').
            return new Uri(BaseUri, descriptor.EntitySetName + "(" + FormatKey(key) + ")");
        }

        /// <summary>
        /// Writes the structural properties; navigation properties (entity-typed) are left out.
        /// </summary>
        private static string Serialize(object entity, ICollection<string> propertyNames)
        {
            var body = new JObject();
            foreach (var property in entity.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.PropertyType.GetCustomAttribute<KeyAttribute>() != null || (propertyNames != null && !propertyNames.Contains(property.Name)))
                {
                    continue;
                }

                var value = property.GetValue(entity);
                body.Add(property.Name, value == null ? JValue.CreateNull() : JToken.FromObject(value));
            }

            return body.ToString(Formatting.None);
        }

        private HttpResult Send(string method, Uri requestUri, string body)
        {
            var headers = new Dictionary<string, string>
            {
                { "OData-Version", "4.0" },
                { "OData-MaxVersion", "4.0" }
            };
            var args = new BuildingRequestEventArgs(method, requestUri, headers);
            BuildingRequest?.Invoke(this, args);

            var request = (HttpWebRequest)WebRequest.Create(args.RequestUri);
            request.Method = args.Method;
            request.Accept = "application/json;odata.metadata=minimal";
            foreach (var header in args.Headers)
            {
                request.Headers[header.Key] = header.Value;
            }

            try
            {
                if (body != null)
                {
                    var bytes = Encoding.UTF8.GetBytes(body);
                    request.ContentType = "application/json;odata.metadata=minimal";
                    request.ContentLength = bytes.Length;
                    using (var stream = request.GetRequestStream())
                    {
                        stream.Write(bytes, 0, bytes.Length);
                    }
                }

                using (var response = (HttpWebResponse)request.GetResponse())
                {
                    return new HttpResult(response);
                }
            }
            catch (WebException ex) when (ex.Response is HttpWebResponse)
            {
                using (var response = (HttpWebResponse)ex.Response)
                {
                    return new HttpResult(response);
                }
            }
            catch (WebException ex)
            {
                throw new DataServiceTransportException(ex);
            }
        }

        private enum EntityStates
        {
            Unchanged,
            Added,
            Modified,
            Deleted
        }

        private class EntityDescriptor
        {
            public EntityDescriptor(object entity, string entitySetName, EntityStates state)
            {
                Entity = entity;
                EntitySetName = entitySetName;
                State = state;
            }

            public object Entity { get; }

            public string EntitySetName { get; }

            public EntityStates State { get; set; }

            public List<string> ChangedProperties { get; } = new List<string>();

            public bool InCollection { get; set; }
        }

        private class HttpResult
        {
            public HttpResult(HttpWebResponse response)
            {
                StatusCode = (int)response.StatusCode;
                using (var reader = new StreamReader(response.GetResponseStream()))
                {
                    Body = reader.ReadToEnd();
                }
            }

            public int StatusCode { get; }

            public string Body { get; }
        }
    }
}
