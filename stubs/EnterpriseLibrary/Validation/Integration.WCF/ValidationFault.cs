// Stands in for Microsoft Enterprise Library 5 Validation WCF integration
// (Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF: the ValidationFault data contract).
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF
{
    /// <summary>The fault detail that carries validation failures to a WCF client; valid when it holds no detail.</summary>
    [DataContract(Namespace = "http://www.microsoft.com/practices/EnterpriseLibrary/2007/01/wcf/validation")]
    public class ValidationFault
    {
        [DataMember]
        private Collection<ValidationDetail> details = new Collection<ValidationDetail>();

        public IList<ValidationDetail> Details
        {
            get { return details ?? (details = new Collection<ValidationDetail>()); }
        }

        public bool IsValid
        {
            get { return Details.Count == 0; }
        }
    }

    [DataContract(Namespace = "http://www.microsoft.com/practices/EnterpriseLibrary/2007/01/wcf/validation")]
    public class ValidationDetail
    {
        public ValidationDetail()
        {
        }

        public ValidationDetail(string message, string key, string tag)
        {
            Message = message;
            Key = key;
            Tag = tag;
        }

        [DataMember]
        public string Message { get; set; }

        [DataMember]
        public string Key { get; set; }

        [DataMember]
        public string Tag { get; set; }
    }
}
