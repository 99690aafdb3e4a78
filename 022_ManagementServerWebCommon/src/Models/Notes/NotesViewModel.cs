/*
 * Note entry for display and input: the text is required and empty strings fail validation, while
 * the author's user name and creation date are read-only.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace ManagementServer.Web.Common.Models.Notes
{
    public class NotesViewModel
    {
        public long NoteId { get; set; }

        [Required(AllowEmptyStrings = false)]
        [Display(Name = "Note")]
        public string Note { get; set; }

        [Display(Name = "User")]
        [Editable(false)]
        public string UserName { get; set; }

        [Display(Name = "Created")]
        [Editable(false)]
        public DateTime CreationDate { get; set; }
    }
}
