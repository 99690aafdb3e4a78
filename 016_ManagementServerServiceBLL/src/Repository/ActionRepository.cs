/*
 * Converts actions between the service-level Action model and the database action entity, and
 * saves new and edited actions through the shared database context. Adding and updating both look
 * up the user by name to fill the audit fields. They then turn the model's action type, interval,
 * weekday and month-day names into foreign key ids and bring the job status, group and agent links
 * in line with the model's id lists before saving. Reads go the other way: the entity is mapped to
 * the model, then the lookup names and linked collections are filled in from the context. Every
 * context lookup uses Single, so a missing or duplicated name or id throws.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using AutoMapper;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL.Mapping.Injections;
using Omu.ValueInjecter;

namespace ManagementServer.Service.BLL.Repository
{
    public class ActionRepository
    {
        private readonly ManagementServerDatabase context;
        private readonly IMapper mappingEngine;
        private readonly UserRepository userRepository;

        public ActionRepository(ManagementServerDatabase context, IMapper mappingEngine, UserRepository userRepository)
        {
            this.context = context;
            this.mappingEngine = mappingEngine;
            this.userRepository = userRepository;
        }

        /// <summary>
        /// The query is lazy: ConvertToAction runs for each element only when the result is
        /// enumerated, and each conversion sends its own lookup queries to the context.
        /// </summary>
        public IEnumerable<Action> ConvertToActions(IEnumerable<Database.Model.action> actions)
        {
            return from action in actions
                   select ConvertToAction(action);
        }

        public Action AddAction(string userName, Action action)
        {
            var user = userRepository.Get(userName);
            var actionToAdd = ConvertToAction(action);
            // The created, modified and owner fields all take the named user's id, and
            // LastRunDateTime is also set to the current UTC time when the action is created.
            actionToAdd.CreatedBy = user.UserId;
            actionToAdd.CreatedDate = DateTime.UtcNow;
            actionToAdd.LastRunDateTime = DateTime.UtcNow;
            actionToAdd.ModifiedBy = user.UserId;
            actionToAdd.ModifiedDate = DateTime.UtcNow;
            actionToAdd.UserId = user.UserId;
            context.actions.Add(actionToAdd);
            context.SaveChanges();

            // Converts the saved entity back, so the returned model carries the id given by
            // SaveChanges along with the resolved lookup names and links.
            return ConvertToAction(actionToAdd);
        }

        public Action UpdateAction(string userName, Action action)
        {
            var user = userRepository.Get(userName);

            // The links are loaded eagerly so the later comparison works against the stored
            // collections; Single throws if the action id is unknown.
            var actionToUpdate = context.actions.Include(x => x.agents)
                .Include(x => x.groups)
                .Include(x => x.jobStatuses)
                .Single(x => x.ActionId == action.ActionId);
            
            // Copies the model's values onto the tracked entity through the injection, which is
            // given the member names UserId, CreatedDate and CreatedBy; ModifiedBy and
            // ModifiedDate are set afterwards, so those values take precedence.
            actionToUpdate.InjectFrom(new StrictTypeLoopInjection(LinqHelper.StaticReflection.GetMemberName((Action x) => x.UserId), LinqHelper.StaticReflection.GetMemberName((Action x) => x.CreatedDate), LinqHelper.StaticReflection.GetMemberName((Action x) => x.CreatedBy)), action);

            // Runs after the copy, so the foreign key ids and link collections end up matching the
            // model's names and id lists.
            InjectForeignKeyValuesIntoEntity(action, actionToUpdate);
            actionToUpdate.ModifiedBy = user.UserId;
            actionToUpdate.ModifiedDate = DateTime.UtcNow;
            context.SaveChanges();

            return ConvertToAction(actionToUpdate);
        }

        public Action Get(long actionId)
        {
            return ConvertToAction(context.actions.Single(x => x.ActionId == actionId));
        }

        private Action ConvertToAction(Database.Model.action action)
        {
            // After mapping, the display names come from the lookup tables by id, because the
            // entity stores only the foreign keys.
            var actionToReturn = mappingEngine.Map<Database.Model.action, Action>(action);
            actionToReturn.ActionTypeName = context.action_types.Single(x => x.ActionTypeId == action.ActionTypeId).Name;
            actionToReturn.NotificationIntervalTypeName = context.notification_interval_types.Single(x => x.NotificationIntervalTypeId == action.NotificationIntervalTypeId).Name;
            // The weekday and month-day are optional; when their id is null, the model keeps
            // whatever the mapper produced for that field.
            if (action.NotificationDayOfTheWeekId.HasValue)
            {
                actionToReturn.NotificationDayOfTheWeekName = context.days_of_the_week.Single(x => x.DayOfTheWeekId == action.NotificationDayOfTheWeekId).Name;
            }

            if (action.NotificationDayOfTheMonthId.HasValue)
            {
                actionToReturn.NotificationDayOfTheMonth = context.days_of_the_month.Single(x => x.DayOfTheMonthId == action.NotificationDayOfTheMonthId).Day;
            }

            actionToReturn.JobStatuses = mappingEngine.Map<ICollection<Database.Model.job_status>, BackupStatus[]>(action.jobStatuses);
            actionToReturn.Groups = mappingEngine.Map<ICollection<Database.Model.group>, Group[]>(action.groups);
            actionToReturn.Agents = mappingEngine.Map<ICollection<Database.Model.agent>, Agent[]>(action.agents);
            return actionToReturn;
        }

        private Database.Model.action ConvertToAction(Action action)
        {
            // The after-map action loads the links through this repository's context.
            var actionEntity = mappingEngine.Map<Action, Database.Model.action>(action, options => options.ConstructServicesUsing(type => new Mapping.Actions.AfterMapActionAction(context)));
            // Resolves the foreign keys from names after mapping, and fills the new entity's link
            // collections from the model's id lists.
            InjectForeignKeyValuesIntoEntity(action, actionEntity);
            return actionEntity;
        }

        /// <summary>
        /// ActionTypeName and NotificationIntervalTypeName are required, so an unknown or missing
        /// name makes Single throw. A null or empty weekday name, or a null month-day, clears the
        /// matching id instead.
        /// </summary>
        private void InjectForeignKeyValuesIntoEntity(Action action, Database.Model.action actionEntity)
        {
            actionEntity.ActionTypeId = context.action_types.Single(x => x.Name == action.ActionTypeName).ActionTypeId;
            actionEntity.NotificationIntervalTypeId = context.notification_interval_types.Single(x => x.Name == action.NotificationIntervalTypeName).NotificationIntervalTypeId;

            long? notificationDayOfTheWeekId = null;
            if (!string.IsNullOrEmpty(action.NotificationDayOfTheWeekName))
            {
                notificationDayOfTheWeekId = context.days_of_the_week.Single(x => x.Name == action.NotificationDayOfTheWeekName).DayOfTheWeekId;
            }

            actionEntity.NotificationDayOfTheWeekId = notificationDayOfTheWeekId;

            long? notificationDayOfTheMonthId = null;
            if (action.NotificationDayOfTheMonth != null)
            {
                notificationDayOfTheMonthId = context.days_of_the_month.Single(x => x.Day == action.NotificationDayOfTheMonth).DayOfTheMonthId;
            }

            actionEntity.NotificationDayOfTheMonthId = notificationDayOfTheMonthId;

            // Compares the two sets of job status ids. With stored {1,2} and model {2,3}, id 1 is
            // removed and id 3 is added, leaving {2,3}. A null JobStatuses on the model makes
            // Select throw.
            var currentJobStatuses = actionEntity.jobStatuses.Select(x => x.JobStatusId).ToList();
            var deletedJobStatusIds = currentJobStatuses.Except(action.JobStatuses.Select(x => x.JobStatusId)).ToList();
            var newJobStatusIds = action.JobStatuses.Select(x => x.JobStatusId).Except(currentJobStatuses).ToList();
            foreach (var deletedJobStatusId in deletedJobStatusIds)
            {
                actionEntity.jobStatuses.Remove(context.job_status.Single(x => x.JobStatusId == deletedJobStatusId));
            }

            foreach (var newJobStatusId in newJobStatusIds)
            {
                actionEntity.jobStatuses.Add(context.job_status.Single(x => x.JobStatusId == newJobStatusId));
            }

            // Groups are brought in line by id the same way as job statuses.
            var currentGroups = actionEntity.groups.Select(x => x.GroupId).ToList();
            var deletedGroupIds = currentGroups.Except(action.Groups.Select(x => x.GroupId)).ToList();
            var newGroupIds = action.Groups.Select(x => x.GroupId).Except(currentGroups).ToList();
            foreach (var deletedGroupId in deletedGroupIds)
            {
                actionEntity.groups.Remove(context.groups.Single(x => x.GroupId == deletedGroupId));
            }

            foreach (var newGroupId in newGroupIds)
            {
                actionEntity.groups.Add(context.groups.Single(x => x.GroupId == newGroupId));
            }

            // Agents are brought in line by id the same way as job statuses.
            var currentAgents = actionEntity.agents.Select(x => x.AgentId).ToList();
            var deletedAgentIds = currentAgents.Except(action.Agents.Select(x => x.AgentId)).ToList();
            var newAgentIds = action.Agents.Select(x => x.AgentId).Except(currentAgents).ToList();
            foreach (var deletedAgentId in deletedAgentIds)
            {
                actionEntity.agents.Remove(context.agents.Single(x => x.AgentId == deletedAgentId));
            }

            foreach (var newAgentId in newAgentIds)
            {
                actionEntity.agents.Add(context.agents.Single(x => x.AgentId == newAgentId));
            }
        }
    }
}
