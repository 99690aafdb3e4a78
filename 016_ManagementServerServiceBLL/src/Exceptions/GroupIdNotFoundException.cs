/*
 * Raised when no group has the given id; the id is kept on GroupId and in the message.
 */
using System;

namespace ManagementServer.Service.BLL.Exceptions
{
    public class GroupIdNotFoundException : Exception
    {
        public GroupIdNotFoundException(long groupId)
            : base(string.Format("A group with id '{0}' could not be found.",groupId))
        {
            GroupId = groupId;
        }

        public long GroupId { get; private set; }
    }
}
