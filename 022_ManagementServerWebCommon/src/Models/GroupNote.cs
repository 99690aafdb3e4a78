using System;
using System.ComponentModel.DataAnnotations;

namespace ManagementServer.Web.Common.Models
{
    public class GroupNote
    {
        [Key]
        public long NoteId { get; set; }

        public long GroupId { get; set; }

        public string UserName { get; set; }

        public DateTime CreationDate { get; set; }

        public string Note { get; set; }
    }
}
