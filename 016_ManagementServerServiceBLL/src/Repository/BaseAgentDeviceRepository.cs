/*
 * Defines a generic base for agent device repositories that satisfies both the typed and the
 * untyped repository interfaces. Each untyped method casts its AgentDevice to T and forwards it to
 * a virtual typed overload. A concrete subclass overrides those overloads, because the base bodies
 * throw NotImplementedException.
 */
namespace ManagementServer.Service.BLL.Repository
{
  using System;
  using System.Collections.Generic;

  using ManagementServer.Service.BLL.Exceptions;

  public abstract class BaseAgentDeviceRepository<T> : IAgentDeviceRepository<T>, IAgentDeviceRepository where T : AgentDevice
  {
    /// <summary>
    /// The cast throws InvalidCastException when newDevice is not a T. The result is the typed
    /// overload's return value, widened back to AgentDevice.
    /// </summary>
    public AgentDevice AddDevice(AgentDevice newDevice, bool throwException)
    {
      return AddDevice((T)newDevice);
    }

    public virtual T AddDevice(T newDevice)
    {
      throw new NotImplementedException();
    }

    public void DeleteDevice(AgentDevice device)
    {
      DeleteDevice((T)device);
    }

    public virtual void DeleteDevice(T device)
    {
      throw new NotImplementedException();
    }

    public List<AgentDevice> GetAgentDevices(long agentId)
    {
      throw new NotImplementedException();
    }

    public AgentDevice UpdateDevice(AgentDevice device)
    {
      return UpdateDevice((T)device);
    }

    public virtual T UpdateDevice(T device)
    {
      throw new NotImplementedException();
    }

    public AgentDevice UpdateDeviceStatus(AgentDevice device, string deviceStatusType, string deviceStatus)
    {
      return UpdateDeviceStatus((T)device, deviceStatusType, deviceStatus);
    }

    public virtual T UpdateDeviceStatus(T device, string deviceStatusType, string deviceStatus)
    {
      throw new NotImplementedException();
    }
  }
}
