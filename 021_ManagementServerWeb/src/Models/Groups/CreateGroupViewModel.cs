/*
 * Extends the shared group fields with the ids of member users and a list of notes for creating a
 * group. The ids are also exposed as a single comma-separated string.
 */
namespace ManagementServer.Web.Models.Groups
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Notes;

    public class CreateGroupViewModel : BaseGroupViewModel
    {
        public CreateGroupViewModel()
        {
            Notes = new List<NotesViewModel>();
            UserIds = new List<long>();
        }

        public List<long> UserIds { get; set; }

        /// <summary>
        /// The getter joins the ids, so [3, 7] gives "3,7". The setter leaves UserIds unchanged on
        /// null or empty input, and long.Parse throws on any blank or non-numeric part, such as the
        /// middle of "3,,7".
        /// </summary>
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
            set
            {
                if (!String.IsNullOrEmpty(value))
                {
                    UserIds = value.Split(',').Select(x => long.Parse(x)).ToList();
                }
            }
        }

        public IEnumerable<NotesViewModel> Notes { get; set; }
    }
}
