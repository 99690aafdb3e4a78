/*
 * Abstract root of the run-as choices. Its KnownType list lets Job.RunAs deserialize as either
 * subclass.
 */
namespace ManagementServer.Service.BLL.Jobs.Settings.RunAs
{
    using System.Runtime.Serialization;

    [DataContract(Name = "RunAsUser", Namespace = "http://alsanix/managementserver")]
    [KnownType(typeof(RunAsCurrentUser))]
    [KnownType(typeof(RunAsSpecifiedUser))]
    public abstract class RunAsUser
    {
    }
}
