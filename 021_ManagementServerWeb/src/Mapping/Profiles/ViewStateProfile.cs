/*
 * Sets up the AutoMapper maps between the database ViewState entity and the web ViewState and
 * CreateViewStateRequest models, in both directions.
 */
using AutoMapper;
using ManagementServer.Web.Common.Models.ViewStates;
using ModelViewState = ManagementServer.Database.Model.ViewState;
using ModelUser = ManagementServer.Database.Model.user;

namespace ManagementServer.Web.Mapping.Profiles
{
    public class ViewStateProfile : Profile
    {
        public ViewStateProfile()
        {
            CreateMap<ModelViewState, ViewState>();
            // The User navigation property is ignored, so mapping from the web model leaves it
            // unset.
            CreateMap<ViewState, ModelViewState>()
                .ForMember(destinationMember => destinationMember.User, memberOptions => memberOptions.Ignore());
            CreateMap<CreateViewStateRequest, ModelViewState>();
            CreateMap<ModelViewState, CreateViewStateRequest>();
        }
    }
}
