using AutoMapper;
using ManagementServer.DataEntities;
using Encryption;

namespace ManagementServer.Service.BLL.Mapping.Profiles
{
    /// <summary>
    /// Represents the implementation of  <see cref="Profile"/> to map the email settings data-entities and data-contracts.
    /// </summary>
    /// <remarks>
    /// <para>
    /// This profile has been implemeted using <a href="http://automapper.org/">AutoMapper</a> library.
    /// </para>
    /// </remarks>
    /// <seealso cref="EmailSetting" />
    /// <seealso cref="ManagementServer.DataEntities.email_settings" />
    /// <seealso cref="AutoMapper.Profile" />
    public class EmailSettingProfile : Profile
    {
        /// <summary>
        /// Configures the profile for implementation.
        /// </summary>
        protected override void Configure()
        {
            // Reading keeps the password as stored; it is not decrypted here.
            Mapper.CreateMap<email_settings, EmailSetting>();
            // Each write back encrypts the password again, so a password already in stored form
            // gets encrypted a second time.
            Mapper.CreateMap<EmailSetting, email_settings>()
                .ForMember(destinationMember => destinationMember.Password,
                    memberOptions => memberOptions.MapFrom(sourceMember => EncryptionUtility.Encrypt(sourceMember.Password)))
                .ForMember(destinationMember => destinationMember.users,
                    memberOptions => memberOptions.Ignore());
        }
    }
}
