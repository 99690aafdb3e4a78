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
            // Reading decrypts the stored password.
            Mapper.CreateMap<email_settings, EmailSetting>()
                .ForMember(destinationMember => destinationMember.Password,
                    memberOptions => memberOptions.MapFrom(sourceMember => EncryptionUtility.Decrypt(sourceMember.Password)));
            // Each write back encrypts the plain password into its stored form.
            Mapper.CreateMap<EmailSetting, email_settings>()
                .ForMember(destinationMember => destinationMember.Password,
                    memberOptions => memberOptions.MapFrom(sourceMember => EncryptionUtility.Encrypt(sourceMember.Password)))
                .ForMember(destinationMember => destinationMember.users,
                    memberOptions => memberOptions.Ignore());
        }
    }
}
