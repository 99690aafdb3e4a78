/*
 * Adds member user ids to a group model that already carries the group id and parent. The ids are
 * mirrored as a comma-separated string in the same way as on creation.
 */
namespace ManagementServer.Web.Models.Groups
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Notes;

    public class EditGroupViewModel : GroupViewModel
    {
        public EditGroupViewModel()
        {
            UserIds = new List<long>();
        }

        public List<long> UserIds { get; set; }

        public string UserIdsAsCommaSeparatedString
        {
            get
            {
                if (UserIds == null)
                {
                    return String.Empty;
                }

                return String.Join(",", UserIds);
            }
            // An empty posted string keeps the current list, including the empty one from the
            // constructor, rather than clearing it.
            set
            {
                if (!String.IsNullOrEmpty(value))
                {
                    UserIds = value.Split(',').Select(x => long.Parse(x)).ToList();
                }
            }
        }
    }
}
