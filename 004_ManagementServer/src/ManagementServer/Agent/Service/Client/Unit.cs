/*
 * Unit type whose static Value property yields null, not an instance.
 */
namespace ManagementServer.Agent.Service.Client
{
    public class Unit
    {
        public static Unit Value { get { return null; } }
    }
}
