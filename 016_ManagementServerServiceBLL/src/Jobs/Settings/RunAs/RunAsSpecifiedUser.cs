/*
 * Run-as choice that carries an explicit domain, user name and password. All three are serialized
 * data members, the password included, as plain strings.
 */
namespace ManagementServer.Service.BLL.Jobs.Settings.RunAs
{
    using System.Runtime.Serialization;

    [DataContract(Name = "RunAsSpecifiedUser", Namespace = "http://alsanix/managementserver")]
    public class RunAsSpecifiedUser : RunAsUser
    {
        [DataMember]
        public string Domain { get; set; }

        [DataMember]
        public string UserName { get; set; }

        [DataMember]
        public string Password { get; set; }
    }
}
