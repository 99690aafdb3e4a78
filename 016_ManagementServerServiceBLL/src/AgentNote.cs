/*
 * Maps rows of the agent_notes table to plain AgentNote objects and back, always through a
 * ManagementServerDatabase context supplied by the caller. Listing and single lookups project rows
 * into new AgentNote instances. Create and delete only stage an Add or Remove on the context;
 * nothing here saves it, so persisting the change is left to the caller. Self-validation checks
 * the user name before a note is accepted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ManagementServer.Database.Model;
using ManagementServer.Database.Model.Localization;
using Microsoft.Practices.EnterpriseLibrary.Validation.Validators;
using Microsoft.Practices.EnterpriseLibrary.Validation;

namespace ManagementServer.Service.BLL
{
    [HasSelfValidation]
    public class AgentNote
    {
        public long AgentNoteId { get; set; }

        public long AgentId { get; set; }

        public string UserName { get; set; }

        public DateTime CreationDate { get; set; }

        public string Note { get; set; }

        public static List<AgentNote> GetAgentNoteList(ManagementServerDatabase context, long agentId, bool includeNoteContent)
        {
            // Results are ordered newest first by NoteId, not by CreationDate. When
            // includeNoteContent is false, Note is left null so a listing can leave out the note
            // text. An agent with no notes yields an empty list.
            return context.agent_notes.Where(n => n.AgentId == agentId).OrderByDescending(n => n.NoteId).Select(n => new AgentNote() { AgentNoteId = n.NoteId, AgentId = n.AgentId, UserName = n.UserName, CreationDate = n.CreationDate, Note = includeNoteContent ? n.Note : null }).ToList();
        }

        public static AgentNote GetAgentNote(ManagementServerDatabase context, long agentNoteId)
        {
            // Yields null when no row has that id; SingleOrDefault throws if more than one row
            // matches.
            return ConvertToAgentNotes(context.agent_notes.SingleOrDefault(n => n.NoteId == agentNoteId));
        }

        public static void CreateAgentNote(ManagementServerDatabase context, AgentNote newNotes)
        {
            // Only AgentId, UserName and Note are taken from the input; CreationDate is stamped
            // with the current UTC time and the id is not set here, so any AgentNoteId or
            // CreationDate on newNotes is ignored.
            var note = new agent_notes()
            {
                AgentId = newNotes.AgentId,
                UserName = newNotes.UserName,
                CreationDate = DateTime.UtcNow,
                Note = newNotes.Note
            };

            context.agent_notes.Add(note);
        }

        public static void DeleteAgentNote(ManagementServerDatabase context, long agentNoteId)
        {
            var existingAgentNote = context.agent_notes.SingleOrDefault(n => n.NoteId == agentNoteId);
            // Deleting an id that does not exist does nothing rather than failing.
            if (existingAgentNote != null)
            {
                context.agent_notes.Remove(existingAgentNote);
            }
        }

        /// <summary>
        /// The class has HasSelfValidation, so the block picks this method up when it validates
        /// a note.
        /// </summary>
        [SelfValidation]
        public void Validate(ValidationResults results)
        {
            // A null, empty or whitespace-only name adds one result and returns, so the length
            // check below never sees a null.
            if (string.IsNullOrWhiteSpace(UserName))
            {
                results.AddResult(new ValidationResult(LocalizedText.UserNameRequired, typeof(AgentNote), "UserName", "UserNameRequired", null));
                return;
            }

            // For example, a 51-character name adds a UserNameLength result, while a 50-character
            // one passes.
            if ((UserName.Length <= 0) || (UserName.Length > 50)) 
            {
                results.AddResult(new ValidationResult(LocalizedText.UserNameLength, typeof(AgentNote), "UserName", "UserNameLength", null));
            }
        }

        /// <summary>
        /// Null-tolerant mapping used by GetAgentNote; unlike the list query, it always carries the
        /// Note text.
        /// </summary>
        private static AgentNote ConvertToAgentNotes(agent_notes n)
        {
            return
                n == null
                    ? null
                    : new AgentNote { AgentNoteId = n.NoteId, AgentId = n.AgentId, UserName = n.UserName, CreationDate = n.CreationDate, Note = n.Note };
        }
    }
}
