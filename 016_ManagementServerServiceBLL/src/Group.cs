/*
 * Maps stored group records to a transferable Group object and implements lookups, creation,
 * update, deletion and walks of the group tree. Groups form a tree through ParentGroupId, with a
 * null parent marking a top-level group, and names must be unique among siblings. AddGroup,
 * UpdateGroup and DeleteGroup collect every rule failure into one ValidationFault before throwing
 * it as a FaultException, so a WCF caller sees all failures at once. The tree walks issue one
 * query per level, and UpdateGroup uses the descendant list to reject moves that would create a
 * cycle. AddGroup and DeleteGroup call SaveChanges themselves, while UpdateGroup only changes the
 * tracked entity it returns.
 */
namespace ManagementServer.Service.BLL
{
  using System.Collections.Generic;
  using System.Data.Entity;
  using System.Linq;
  using System.ServiceModel;
  using AutoMapper.QueryableExtensions;
  using Database.Model;
  using Database.Model.Localization;
  using Microsoft.Practices.EnterpriseLibrary.Validation;
  using Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF;
  using Microsoft.Practices.EnterpriseLibrary.Validation.Validators;

  /// <summary>
  /// HasSelfValidation makes the validation block call the [SelfValidation] Validate method below
  /// when a Group is validated.
  /// </summary>
  [HasSelfValidation]
  public class Group
  {
    public long GroupId { get; set; }

    public string GroupName { get; set; }

    public string Description { get; set; }

    /// <summary>
    /// Null marks a top-level group; GetGroupByHierarchy starts its walk with a null parent for
    /// this reason.
    /// </summary>
    public long? ParentGroupId { get; set; }

    public bool CanAccess { get; set; }

    public bool CanAccessParent { get; set; }

    /// <summary>
    /// Filled only by the sequence converter; the single-entity ConvertToGroup leaves it null.
    /// </summary>
    public string LatestNote { get; set; }

    public static List<Group> GetAllGroups(ManagementServerDatabase context)
    {
      return ConvertToGroup(context.groups).ToList();
    }

    public static List<Group> GetGroupsInList(ManagementServerDatabase context, List<long> groupIds)
    {
      // A null or empty id list returns an empty list without querying the database.
      if (groupIds == null || groupIds.Count == 0)
      {
        return new List<Group>();
      }

      return ConvertToGroup(context.groups.Where(g => groupIds.Contains(g.GroupId))).ToList();
    }

    public static Group GetGroupById(ManagementServerDatabase context, long? groupId)
    {
      return ConvertToGroup(context.groups.Where(g => g.GroupId == groupId)).SingleOrDefault();
    }

    /// <summary>
    /// Resolves a backslash path of group names from the root down and returns an empty Group
    /// (GroupId 0) when the path is empty or any segment is missing.
    /// </summary>
    public static Group GetGroupByHierarchy(ManagementServerDatabase context, string groupHierarchy)
    {
      if (string.IsNullOrEmpty(groupHierarchy))
      {
        return new Group();
      }

      // For "\A\B\", trimming gives "A\B" and splitting gives ["A", "B"]: A is looked up among
      // top-level groups, then B among A's children.
      var groupList = groupHierarchy.Trim('\\').Split('\\');
      long? groupId = null;

      foreach (var groupName in groupList)
      {
        var group = context.groups.SingleOrDefault(g => g.GroupName == groupName && g.ParentGroupId == groupId);
        if (group == null)
        {
          return new Group();
        }

        groupId = group.GroupId;
      }

      // Reloads the final group through GetGroupById so LatestNote is filled as well.
      return GetGroupById(context, groupId);
    }

    public static Group AddGroup(ManagementServerDatabase context, Group groupToAdd)
    {
      var validationFault = new ValidationFault();
      // A parent id of 0 skips the existence check, as does a null parent.
      if (groupToAdd.ParentGroupId != 0)
      {
        if (groupToAdd.ParentGroupId != null && !context.groups.Any((g) => g.GroupId == groupToAdd.ParentGroupId))
        {
          validationFault.Details.Add(new ValidationDetail(LocalizedText.ParentGroupDoesNotExist, "groups", "ParentGroupDoesNotExist"));
        }
      }

      // Sibling names must be unique: the same name may exist under a different parent.
      if (context.groups.Any((g) => g.GroupName == groupToAdd.GroupName && g.ParentGroupId == groupToAdd.ParentGroupId))
      {
        validationFault.Details.Add(new ValidationDetail(LocalizedText.GroupNameExists, "groups", "GroupNameExists"));
      }

      if (!validationFault.IsValid)
      {
        throw new FaultException<ValidationFault>(validationFault);
      }

      var groupToAddEf = groupToAdd.ConvertToEfGroup();

      context.groups.Add(groupToAddEf);
      context.SaveChanges();

      // Built from the entity after SaveChanges, through the single-entity overload, so LatestNote
      // is not set.
      return Group.ConvertToGroup(groupToAddEf);
    }

    /// <summary>
    /// Returns the tracked entity with the changes applied; nothing here calls SaveChanges.
    /// </summary>
    public static group UpdateGroup(ManagementServerDatabase context, Group groupToUpdate)
    {
      var groupToUpdateEf = context.groups.Single((g) => g.GroupId == groupToUpdate.GroupId);
      var validationFault = new ValidationFault();

      if (groupToUpdateEf == null)
      {
        validationFault.Details.Add(new ValidationDetail(LocalizedText.GroupDoesNotExist, "groups", "GroupDoesNotExist"));
      }

      if (groupToUpdate.ParentGroupId != 0)
      {
        if (groupToUpdate.ParentGroupId != null && !context.groups.Any((g) => g.GroupId == groupToUpdate.ParentGroupId))
        {
          validationFault.Details.Add(new ValidationDetail(LocalizedText.ParentGroupDoesNotExist, "groups", "ParentGroupDoesNotExist"));
        }
      }

      if (context.groups.Any((g) => g.GroupName == groupToUpdate.GroupName && g.ParentGroupId == groupToUpdate.ParentGroupId && g.GroupId != groupToUpdate.GroupId))
      {
        validationFault.Details.Add(new ValidationDetail(LocalizedText.GroupNameExists, "groups", "GroupNameExists"));
      }

      // Moving a group under one of its own descendants would form a loop. If group 1 has child 2
      // and grandchild 4, setting group 1's parent to 4 is rejected. Setting the parent to the
      // group itself is caught in Validate.
      if (groupToUpdate.ParentGroupId != null)
      {
        var subgroupIds = Group.GetSubGroupIdsList(context, groupToUpdate.GroupId);
        if (subgroupIds.Contains(groupToUpdate.ParentGroupId.Value))
        {
          validationFault.Details.Add(new ValidationDetail(LocalizedText.GroupCircularReference, "groups", "GroupCircularReference"));
        }
      }

      if (validationFault.IsValid)
      {
        groupToUpdate.ApplyChanges(groupToUpdateEf);
        return groupToUpdateEf;
      }
      else
      {
        throw new FaultException<ValidationFault>(validationFault);
      }
    }

    public static void DeleteGroup(ManagementServerDatabase context, long groupIdToDelete)
    {
      // Single throws when the "Default Group" setting is absent, and Convert.ToInt64 throws when
      // its value is not a number.
      var defaultGroupIdSetting = context.application_settings.Single((s) => s.SettingName.Equals("Default Group", System.StringComparison.OrdinalIgnoreCase));

      var defaultGroupId = System.Convert.ToInt64(defaultGroupIdSetting.SettingValue);

      var validationFault = new ValidationFault();
      var groupToDelete = context.groups.SingleOrDefault((g) => g.GroupId == groupIdToDelete);

      if (groupToDelete == null)
      {
        validationFault.Details.Add(new ValidationDetail(LocalizedText.GroupDoesNotExist, "groups", "GroupDoesNotExist"));
      }

      if (groupIdToDelete == defaultGroupId)
      {
        validationFault.Details.Add(new ValidationDetail(LocalizedText.DeleteDefaultGroupError, "groups", "DeleteDefaultGroupError"));
      }

      // Only empty leaf groups can be deleted: subgroups and agents must be moved or removed
      // first.
      if (context.groups.Any((g) => g.ParentGroupId == groupIdToDelete))
      {
        validationFault.Details.Add(new ValidationDetail(LocalizedText.DeleteGroupWithSubgroupError, "groups", "DeleteGroupWithSubgroupError"));
      }

      if (context.agents.Any((a) => a.GroupId == groupIdToDelete))
      {
        validationFault.Details.Add(new ValidationDetail(LocalizedText.DeleteGroupWithAgentsError, "groups", "DeleteGroupWithAgentsError"));
      }

      if (!validationFault.IsValid)
      {
        throw new FaultException<ValidationFault>(validationFault);
      }

      context.groups.Remove(groupToDelete);
      context.SaveChanges();

      return;
    }

    /// <summary>
    /// Returns a composed query for all descendants at every depth, excluding groupId itself. Each
    /// level is read with ToList to find the next level, and Union drops duplicates.
    /// </summary>
    public static IQueryable<group> GetSubGroups(ManagementServerDatabase context, long groupId)
    {
      var groups = context.groups.Where(g => g.ParentGroupId == groupId);

      if (!groups.Any())
      {
        return groups;
      }

      foreach (var group in groups.ToList())
      {
        groups = groups.Union(GetSubGroups(context, group.GroupId));
      }

      return groups;
    }

    /// <summary>
    /// Returns descendant ids at every depth, excluding groupId. If group 1 has children 2 and 3,
    /// and 2 has child 4, the result is [2, 3, 4].
    /// </summary>
    public static List<long> GetSubGroupIdsList(ManagementServerDatabase context, long groupId)
    {
      var groups = context.groups.Where(g => g.ParentGroupId == groupId).Select(g => g.GroupId).ToList();

      if (!groups.Any())
      {
        return groups;
      }

      // The loop still walks the list of direct children it started with; reassigning groups
      // inside it only grows the result.
      foreach (var subGroupId in groups)
      {
        groups = groups.Union(GetSubGroupIdsList(context, subGroupId)).ToList();
      }

      return groups;
    }

    /// <summary>
    /// Unions the descendants of each given id, so overlapping subtrees add each id once; the given
    /// ids themselves are not included.
    /// </summary>
    public static List<long> GetSubGroupIdsList(ManagementServerDatabase context, List<long> groupIds)
    {
      var subGroupIds = new List<long>();

      foreach (var groupId in groupIds)
      {
        subGroupIds = subGroupIds.Union(GetSubGroupIdsList(context, groupId)).ToList();
      }

      return subGroupIds;
    }

    /// <summary>
    /// An unknown groupId yields an empty list; otherwise the ids run from the parent up to the
    /// top-level ancestor.
    /// </summary>
    public static List<long> GetParentGroupIdsList(ManagementServerDatabase context, long groupId)
    {
      var parentGroupIds = new List<long>();

      var group = context.groups.SingleOrDefault(g => g.GroupId == groupId);

      if (group != null)
      {
        parentGroupIds = GetParentGroups(context, group).Select(g => g.GroupId).ToList();
      }

      return parentGroupIds;
    }

    /// <summary>
    /// True only when firstGroupId is a strict ancestor of secondGroupId; equal ids give false.
    /// </summary>
    public static bool IsPredecessor(ManagementServerDatabase context, long firstGroupId, long secondGroupId)
    {
      return GetParentGroupIdsList(context, secondGroupId).Contains(firstGroupId);
    }

    /// <summary>
    /// Gets the list of IDs of the agents in a group.
    /// </summary>
    /// <param name="context">The database context.</param>
    /// <param name="groupId">The group ID.</param>
    /// <returns>The list of agent IDs.</returns>
    public static List<long> GetAgentsInGroupTree(ManagementServerDatabase context, long groupId)
    {
      var subGroupIds = Group.GetSubGroupIdsList(context, groupId);
      // Adds the group itself so its own agents are counted alongside those of its subgroups.
      subGroupIds.Add(groupId);

      return context.agents.Where(a => subGroupIds.Contains(a.GroupId)).Select(a => a.AgentId).ToList();
    }

    public static Group ConvertToGroup(group g)
    {
      if (g == null)
      {
        return null;
      }

      var group = new Group()
      {
        GroupId = g.GroupId,
        GroupName = g.GroupName,
        Description = g.Description,
        ParentGroupId = g.ParentGroupId,
      };

      return group;
    }

    [SelfValidation]
    public void Validate(ValidationResults results)
    {
      // GroupId 0 belongs to a group not yet stored, so the self-parent check applies only to
      // existing groups.
      if (this.GroupId == this.ParentGroupId && this.GroupId != 0)
      {
        results.AddResult(new ValidationResult(LocalizedText.GroupCircularReference, typeof(Group), "ParentGroup", "GroupCircularReference", null));
      }
    }

    private static IEnumerable<group> GetParentGroups(ManagementServerDatabase context, group group)
    {
      // AsEnumerable makes the Count, the Union and the recursion below run in memory on the
      // loaded parent row.
      var groups = context.groups.Where(g => g.GroupId == group.ParentGroupId).AsEnumerable();

      if (groups == null || groups.Count() == 0)
      {
        return groups;
      }

      // At most one parent matches, so each recursion climbs one level until a group with no
      // stored parent ends it.
      foreach (var g in groups)
      {
        groups = groups.Union(GetParentGroups(context, g));
      }

      return groups;
    }

    /// <summary>
    /// A lazy iterator: each entity is read and converted only as the caller enumerates, as
    /// GetAllGroups does with ToList.
    /// </summary>
    private static IEnumerable<Group> ConvertToGroup(IEnumerable<group> groups)
    {
      foreach (var g in groups)
      {
        // LatestNote is taken as the note with the highest NoteId, or null when the group has no
        // notes.
        var hasNotes = g.group_notes.Any();
        yield return new Group()
        {
          GroupId = g.GroupId,
          GroupName = g.GroupName,
          Description = g.Description,
          ParentGroupId = g.ParentGroupId,
          LatestNote = hasNotes ? g.group_notes.OrderByDescending(n => n.NoteId).First().Note : null,
        };
      }
    }

    /// <summary>
    /// Copies GroupId as well, so AddGroup stores whatever id the incoming Group carries.
    /// </summary>
    private group ConvertToEfGroup()
    {
      var groupEf = new group()
      {
        GroupId = this.GroupId,
        GroupName = this.GroupName,
        Description = this.Description,
        ParentGroupId = this.ParentGroupId,
      };

      return groupEf;
    }

    private void ApplyChanges(group g)
    {
      if (g == null)
      {
        return;
      }

      // GroupId is rewritten with the value UpdateGroup used to find this entity, so it does not
      // change.
      g.GroupId = this.GroupId;
      g.GroupName = this.GroupName;
      g.Description = this.Description;
      g.ParentGroupId = this.ParentGroupId;
    }
  }
}
