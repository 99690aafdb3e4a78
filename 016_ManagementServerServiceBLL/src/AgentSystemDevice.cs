/*
 * Agent device with a free-form Type string whose GetDeviceType returns the literal code 4.
 */
using System;

namespace ManagementServer.Service.BLL
{
    public class AgentSystemDevice : AgentDevice
    {
        public string Type { get; set; }
        
        public override int GetDeviceType()
        {
            return 4;
        }
    }
}
