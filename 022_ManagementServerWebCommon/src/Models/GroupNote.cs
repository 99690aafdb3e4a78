/*
 * A note attached to a group with its author's name and creation time, plus the FluentValidation
 * rules for the note text.
 */
using System;
using System.ComponentModel.DataAnnotations;
using FluentValidation;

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

        public class GroupNoteValidator : AbstractValidator<GroupNote>
        {
            public GroupNoteValidator()
            {
                // With Cascade Stop, a blank note reports only the NotEmpty failure; a non-blank
                // note longer than 255 characters then fails Length.
                RuleFor(model => model.Note)
                    .Cascade(CascadeMode.Stop)
                    .NotEmpty()
                    .Length(1, 255);
            }
        }
    }
}
