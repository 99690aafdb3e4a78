/*
 * AutoMapper profile that maps agent notes both ways between the database agent_notes entity and
 * the web AgentNote model, using aliases to tell the two types apart.
 */
using AutoMapper;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL;
using ManagementServer.Service.BLL.Models.Agent.Devices;
using ManagementServer.Web.Common.Extensions;
using ManagementServer.Web.Common.Models; 
using ManagementServer.Web.Common.Models.Agents.Devices.Local;
using AgentNoteWebModel = ManagementServer.Web.Common.Models.AgentNote;
using AgentNoteDatabaseModel = ManagementServer.Database.Model.agent_notes;

namespace ManagementServer.Web.Common.Mapping.Profiles
{
    public class AgentNoteProfile : Profile
    {
        public AgentNoteProfile()
        {
            CreateMap<AgentNoteDatabaseModel, AgentNoteWebModel>();
            // Nothing is ignored on the way back, so every matching web member is written onto the
            // entity.
            CreateMap<AgentNoteWebModel, AgentNoteDatabaseModel>();
        }
    }
}
