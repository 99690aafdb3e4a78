/*
 * Describes one note: its id, its required text, and the author name and creation time, which are
 * marked as not editable for display.
 */
namespace ManagementServer.Web.Models.Notes
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.Web.Mvc;

    public class NotesViewModel
    {
        public long NoteId { get; set; }

        [Required(AllowEmptyStrings = false)]
        [Display(Name = "Note")]
        [AllowHtml]
        public string Note { get; set; }

        [Display(Name = "User")]
        [Editable(false)]
        public string UserName { get; set; }

        [Display(Name = "Created")]
        [Editable(false)]
        public DateTime CreationDate { get; set; }
    }
}
