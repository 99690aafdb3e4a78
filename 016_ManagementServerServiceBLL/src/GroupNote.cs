namespace ManagementServer.Service.BLL
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using Database.Model;
  using Database.Model.Localization;
  using Microsoft.Practices.EnterpriseLibrary.Validation;
  using Microsoft.Practices.EnterpriseLibrary.Validation.Validators;

  [HasSelfValidation]
  public class GroupNote
  {
    public long GroupNoteId { get; set; }

    public long GroupId { get; set; }

    public string UserName { get; set; }

    public DateTime CreationDate { get; set; }

    public string Note { get; set; }

    /// <summary>
    /// Gets the list of all the group notes for a group.
    /// </summary>
    /// <param name="context">The database context.</param>
    /// <param name="groupId">The group ID.</param>
    /// <param name="includeNoteContent">True to include the full note content, false otherwise.</param>
    /// <returns>The list of group notes.</returns>
    public static List<GroupNote> GetGroupNoteList(ManagementServerDatabase context, long groupId, bool includeNoteContent)
    {
      // Newest notes come first, ordered by NoteId. With includeNoteContent false, Note is null so
      // lists stay small.
      return context.group_notes.Where(n => n.GroupId == groupId).OrderByDescending(n => n.NoteId).Select(n => new GroupNote
      {
        GroupNoteId = n.NoteId,
        GroupId = n.GroupId,
        UserName = n.UserName,
        CreationDate = n.CreationDate,

        // there is no great alternative to a conditional statement here.
        Note = includeNoteContent ? n.Note : null,
      }).ToList();
    }

    /// <summary>
    /// Gets a single group note.
    /// </summary>
    /// <param name="context">The database context.</param>
    /// <param name="groupNoteId">The ID of the group note to get.</param>
    /// <returns>The group note, or null if it does not exist.</returns>
    public static GroupNote GetGroupNote(ManagementServerDatabase context, long groupNoteId)
    {
      return ConvertToGroupNotes(context.group_notes.SingleOrDefault(n => n.NoteId == groupNoteId));
    }

    /// <summary>
    /// Creates a new group note.
    /// </summary>
    /// <param name="context">The database context.</param>
    /// <param name="newNotes">The new note to create.</param>
    public static void CreateGroupNote(ManagementServerDatabase context, GroupNote newNotes)
    {
      // The creation date is always set on the server in UTC, and any date the caller sent is
      // ignored.
      var groupNoteToInsert = new group_notes
      {
        GroupId = newNotes.GroupId,
        UserName = newNotes.UserName,
        CreationDate = DateTime.UtcNow,
        Note = newNotes.Note,
      };

      // Only adds the note to the context; nothing is written until the caller calls SaveChanges.
      context.group_notes.Add(groupNoteToInsert);
      return;
    }

    /// <summary>
    /// Deletes a group note.
    /// </summary>
    /// <param name="context">The database context.</param>
    /// <param name="groupNoteId">The database ID of the note to be deleted.</param>
    public static void DeleteGroupNote(ManagementServerDatabase context, long groupNoteId)
    {
      // An unknown id is ignored and not reported. As with create, the removal is saved only by
      // the caller.
      var noteToDelete = context.group_notes.SingleOrDefault(n => n.NoteId == groupNoteId);

      if (noteToDelete != null)
      {
        context.group_notes.Remove(noteToDelete);
      }
    }

    [SelfValidation]
    public void Validate(ValidationResults results)
    {
      // Whitespace-only names count as missing; otherwise the name must be between 1 and 50
      // characters, and the missing-name result takes priority.
      if (string.IsNullOrWhiteSpace(this.UserName))
      {
        results.AddResult(new ValidationResult(LocalizedText.UserNameRequired, typeof(GroupNote), nameof(this.UserName), "UserNameRequired", null));
      }
      else if (this.UserName.Length <= 0 || this.UserName.Length > 50)
      {
        results.AddResult(new ValidationResult(LocalizedText.UserNameLength, typeof(GroupNote), nameof(this.UserName), "UserNameLength", null));
      }
    }

    private static GroupNote ConvertToGroupNotes(group_notes n)
    {
      if (n == null)
      {
        return null;
      }

      var groupNote = new GroupNote()
      {
        GroupNoteId = n.NoteId,
        GroupId = n.GroupId,
        UserName = n.UserName,
        CreationDate = n.CreationDate,
        Note = n.Note,
      };

      return groupNote;
    }
  }
}
