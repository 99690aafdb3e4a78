/*
 * Edit view model holding the group's member ids, also exposed as one comma-separated string.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ManagementServer.Web.Common.Models.Groups
{
    public class EditGroupViewModel : GroupViewModel
    {
        public EditGroupViewModel()
        {
            UserIds = new List<long>();
        }

        public List<long> UserIds { get; set; }

        // ReSharper disable once UnusedMember.Global
        public string UserIdsAsCommaSeparatedString
        {
            get => UserIds != null ? string.Join(',', UserIds) : string.Empty;
            // A null or empty value leaves UserIds unchanged. "3,7" becomes [3, 7], and a segment
            // long.Parse rejects, such as the empty one in "3,,7", throws.
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    UserIds = value.Split(',')
                        .Select(x => long.Parse(x))
                        .ToList();
                }
            }
        }
    }
}
