/*
 * Memberless run-as choice; its type alone, sent by contract name, carries the meaning.
 */
namespace ManagementServer.Service.BLL.Jobs.Settings.RunAs
{
    using System.Runtime.Serialization;

    [DataContract(Name = "RunAsCurrentUser", Namespace = "http://alsanix/managementserver")]
    public class RunAsCurrentUser : RunAsUser
    {
    }
}
