/*
 * These AutoMapper maps let a notification trigger move between the database action entity, the
 * web Trigger model and the business-layer Action. Going from the entity to the web model, lookup
 * rows are flattened into plain values. Going between the web and business layers, the interval
 * type and weekday switch between names with and without a Name suffix. Groups, Agents and
 * JobStatuses are mapped explicitly in every direction that configures them.
 */
using System;
using AutoMapper;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL;
using ManagementServer.Web.Common.Models;
using ManagementServer.Web.Common.Models.Jobs;

namespace ManagementServer.Web.Common.Mapping.Profiles
{
    /// <summary>
    /// Each map here is registered in the profile's constructor.
    /// </summary>
    public class TriggerProfile : Profile
    {
        public TriggerProfile()
        {
            // Lookup rows become plain values on the web model: action type, interval type and weekday
            // become their names, day of month becomes an int.
            CreateMap<action, Models.Trigger>()
                .ForMember(
                    destinationMember => destinationMember.ActionTypeName,
                    memberOptions =>
                    {
                        // Only the lookup row's Name string reaches the web model; the row itself
                        // is not carried over.
                        memberOptions.MapFrom(sourceMember => sourceMember.action_types.Name);
                    }
                )
                .ForMember(
                    destinationMember => destinationMember.NotificationIntervalType,
                    memberOptions =>
                    {
                        memberOptions.MapFrom(sourceMember => sourceMember.notification_interval_types.Name);
                    }
                )
                .ForMember(
                    destinationMember => destinationMember.NotificationDayOfTheWeek,
                    memberOptions =>
                    {
                        memberOptions.MapFrom(sourceMember => sourceMember.days_of_the_week.Name);
                    }
                )
                .ForMember(
                    destinationMember => destinationMember.NotificationDayOfTheMonth,
                    memberOptions =>
                    {
                        // The cast turns the lookup's Day value into a plain int, so a row whose
                        // Day is 15 becomes NotificationDayOfTheMonth 15.
                        memberOptions.MapFrom(sourceMember => (int) sourceMember.days_of_the_month.Day);
                    }
                )
                .ForMember(
                    destinationMember => destinationMember.Groups,
                    memberOptions =>
                    {
                        // The entity collection has a lowercase name, and it is bound to the web
                        // model's Groups member here.
                        memberOptions.MapFrom(sourceMember => sourceMember.groups);
                    }
                )
                .ForMember(
                    destinationMember => destinationMember.Agents,
                    memberOptions =>
                    {
                        memberOptions.MapFrom(sourceMember => sourceMember.agents);
                    }
                )
                .ForMember(
                    destinationMember => destinationMember.JobStatuses,
                    memberOptions =>
                    {
                        memberOptions.MapFrom(sourceMember => sourceMember.jobStatuses);
                    }
                );

            // This reverse map has no member options, so only members with matching names are
            // copied. Nothing in this map turns ActionTypeName or the other name strings back into
            // lookup rows.
            CreateMap<Models.Trigger, action>();

            // Web-to-business map: the interval type and weekday names move to members with a Name
            // suffix.
            CreateMap<Models.Trigger, Service.BLL.Action>()
                .ForMember(
                    destinationMember => destinationMember.NotificationIntervalTypeName,
                    memberOptions =>
                    {
                        // The string is copied as it is; this map does not check it against any
                        // list of interval types.
                        memberOptions.MapFrom(sourceMember => sourceMember.NotificationIntervalType);
                    }
                )
                .ForMember(
                    destinationMember => destinationMember.NotificationDayOfTheWeekName,
                    memberOptions =>
                    {
                        memberOptions.MapFrom(sourceMember => sourceMember.NotificationDayOfTheWeek);
                    }
                )
                .ForMember(
                    destinationMember => destinationMember.Groups,
                    memberOptions =>
                    {
                        // Collections are mapped element by element through AutoMapper, so each
                        // element type needs its own map for this to succeed.
                        memberOptions.MapFrom(sourceMember => sourceMember.Groups);
                    }
                )
                .ForMember(
                    destinationMember => destinationMember.Agents,
                    memberOptions =>
                    {
                        memberOptions.MapFrom(sourceMember => sourceMember.Agents);
                    }
                )
                .ForMember(
                    destinationMember => destinationMember.JobStatuses,
                    memberOptions =>
                    {
                        memberOptions.MapFrom(sourceMember => sourceMember.JobStatuses);
                    }
                );

            // This is the inverse of the web-to-business map, so a web Trigger sent to the
            // business layer and back keeps its interval type and weekday names.
            CreateMap<Service.BLL.Action, Models.Trigger>()
                .ForMember(
                    destinationMember => destinationMember.NotificationIntervalType,
                    memberOptions =>
                    {
                        // The Name-suffixed member goes back into the web model's
                        // NotificationIntervalType.
                        memberOptions.MapFrom(sourceMember => sourceMember.NotificationIntervalTypeName);
                    }
                )
                .ForMember(
                    destinationMember => destinationMember.NotificationDayOfTheWeek,
                    memberOptions =>
                    {
                        memberOptions.MapFrom(sourceMember => sourceMember.NotificationDayOfTheWeekName);
                    }
                )
                .ForMember(
                    destinationMember => destinationMember.Groups,
                    memberOptions =>
                    {
                        // Groups, Agents and JobStatuses are again mapped explicitly, matching the
                        // web-to-business direction.
                        memberOptions.MapFrom(sourceMember => sourceMember.Groups);
                    }
                )
                .ForMember(
                    destinationMember => destinationMember.Agents,
                    memberOptions =>
                    {
                        memberOptions.MapFrom(sourceMember => sourceMember.Agents);
                    }
                )
                .ForMember(
                    destinationMember => destinationMember.JobStatuses,
                    memberOptions =>
                    {
                        memberOptions.MapFrom(sourceMember => sourceMember.JobStatuses);
                    }
                );
        }
    }
}
