/*
 * Builds an AutoMapper configuration from three profiles and checks that it is valid. It then maps
 * one backup-server computer account and two lookup rows into their web models and checks the
 * mapped fields.
 */
using System;
using AutoMapper;
using ManagementServer.BackupServerClient.WebApplication.Models;
using ManagementServer.Database.Model;
using ManagementServer.Web.Common.Mapping.Profiles;
using ManagementServer.Web.Common.Models;
using ManagementServer.Web.Common.Models.CloudStorageAccountComputers;
using Xunit;

namespace ManagementServer.Web.Common.Tests
{
    public class MappingTests
    {
        [Fact]
        public void CloudStorageAccountComputersAndLookupsMapIntoTheirModels()
        {
            var configuration = new MapperConfiguration(x =>
            {
                x.AddProfile<CloudStorageAccountComputerProfile>();
                x.AddProfile<DayOfTheWeekProfile>();
                x.AddProfile<EmailServerTypeProfile>();
            });
            // AssertConfigurationIsValid throws if a destination member of any of the three
            // profiles is left unmapped, so a new model property fails here before any Map call
            // runs.
            configuration.AssertConfigurationIsValid();
            var mapper = configuration.CreateMapper();

            // The backup server reports local times with their offset; the model keeps UTC.
            var computer = mapper.Map<CloudStorageAccountComputer>(new ApfComputerAccount
            {
                ComputerAccId = 7,
                UserId = 3,
                ComputerName = "PC-07",
                Created = new DateTimeOffset(2026, 3, 1, 12, 0, 0, TimeSpan.FromHours(2)),
                Modified = new DateTimeOffset(2026, 3, 2, 12, 0, 0, TimeSpan.Zero)
            });
            Assert.Equal(7, computer.CloudStorageAccountComputerId);
            Assert.Equal("PC-07", computer.ComputerName);
            // Created is given as 12:00 at a +02:00 offset and must arrive as 10:00. Modified,
            // given at offset zero, is not checked.
            Assert.Equal(new DateTime(2026, 3, 1, 10, 0, 0), computer.Created);

            Assert.Equal("Monday", mapper.Map<DayOfTheWeek>(new days_of_the_week { DayOfTheWeekId = 2, Name = "Monday" }).Name);
            Assert.Equal(3, mapper.Map<Models.EmailServerType>(new email_server_types { EmailServerTypeId = 3, Name = "Custom" }).EmailServerTypeId);
        }
    }
}
