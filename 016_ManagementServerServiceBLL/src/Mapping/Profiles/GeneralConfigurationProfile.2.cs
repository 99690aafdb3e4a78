using AutoMapper;
using ManagementServer.DataEntities;

namespace ManagementServer.Service.BLL.Mapping.Profiles
{
    /// <summary>
    /// Represents the implementation of  <see cref="Profile"/> to map the general settings data-entities and data-contracts.
    /// </summary>
    /// <remarks>
    /// <para>
    /// This profile has been implemeted using <a href="http://automapper.org/">AutoMapper</a> library.
    /// </para>
    /// </remarks>
    /// <seealso cref="GeneralSetting" />
    /// <seealso cref="MailProvider" />
    /// <seealso cref="AutoMapper.Profile" />
    public class GeneralConfigurationProfile : Profile
    {
        /// <summary>
        /// Configures the profile for implementation.
        /// </summary>
        protected override void Configure()
        {
            // This maps the same email_settings entity as EmailSettingProfile but to MailProvider,
            // and it has no Password rule.
            Mapper.CreateMap<email_settings, MailProvider>();
            // A MailProvider written back has no step that encrypts its Password. Users are
            // ignored so relations stay untouched.
            Mapper.CreateMap<MailProvider, email_settings>()
                .ForMember(destinationMember => destinationMember.users,
                    memberOptions => memberOptions.Ignore());
            // General settings map both ways by matching member names, with no custom rules.
            Mapper.CreateMap<general_settings, GeneralSetting>();
            Mapper.CreateMap<GeneralSetting, general_settings>();
        }
    }
}
