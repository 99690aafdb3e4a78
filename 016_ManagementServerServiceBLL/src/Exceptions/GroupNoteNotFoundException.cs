/*
 * Raised when no group note has the given id; the id is stored on GroupNoteId and formatted into
 * the message.
 */
using System;

namespace ManagementServer.Service.BLL.Exceptions
{
    public class GroupNoteNotFoundException : Exception
    {
        public GroupNoteNotFoundException(long groupNoteId)
            : base(string.Format("A group note with id '{0}' could not be found.", groupNoteId))
        {
            GroupNoteId = groupNoteId;
        }

        public long GroupNoteId { get; private set; }
    }
}
