/*
 * Request body shared by group create and edit requests, with nested validators for it and its
 * notes. Collections start empty and are written to JSON only when they hold items. Users and
 * installers are sent as OData bind lists of entity URIs. BaseGroupRequestValidator takes the name
 * uniqueness check as a delegate, so each derived request supplies its own lookup.
 */
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using FluentValidation;

namespace ManagementServer.Web.Common.Models.Groups
{
    public class BaseGroupRequest
    {
        /// <summary>
        /// The ShouldSerialize methods read Count, so these collections must stay non-null.
        /// </summary>
        public BaseGroupRequest()
        {
            Notes = new Collection<GroupNote>();
            Users = new Collection<Uri>();
            BackupClientSetupInstallers = new Collection<Uri>();
        }

        public string Name { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Description { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public long? ParentGroupId { get; set; }

        public Collection<GroupNote> Notes { get; set; }

        [JsonProperty("Users@odata.bind")]
        public Collection<Uri> Users { get; set; }

        [JsonProperty("BackupClientSetupInstallers@odata.bind")]
        public Collection<Uri> BackupClientSetupInstallers { get; set; }

        public bool ShouldSerializeNotes()
        {
            return Notes.Count > 0;
        }

        public bool ShouldSerializeUsers()
        {
            return Users.Count > 0;
        }

        public bool ShouldSerializeBackupClientSetupInstallers()
        {
            return BackupClientSetupInstallers.Count > 0;
        }

        public class BaseGroupRequestValidator<T> : AbstractValidator<T> where T : BaseGroupRequest
        {
            public BaseGroupRequestValidator(
                Func<T, CancellationToken, Task<bool>> groupNameIsUnique)
            {
                RuleFor(x => x.Name)
                    .Cascade(CascadeMode.Stop)
                    .NotEmpty()
                    .Length(1, 64);
                // Uniqueness is checked only for a non-empty name, so a blank name gets one error
                // instead of also hitting the lookup. The whole request is passed so the delegate
                // can read other fields, such as the parent.
                When(x => !string.IsNullOrEmpty(x.Name),
                    () =>
                    {
                        RuleFor(x => x)
                            .Cascade(CascadeMode.Stop)
                            .MustAsync(groupNameIsUnique)
                            .WithMessage("The group already exists.");
                    });
                // A null description passes; the Length check only limits a present one to 50
                // characters.
                RuleFor(x => x.Description)
                    .Length(0, 50);
                RuleForEach(model => model.Notes)
                    .SetValidator(new GroupNoteValidator());
            }
        }

        public class GroupNoteValidator : AbstractValidator<GroupNote>
        {
            public GroupNoteValidator()
            {
                RuleFor(model => model.Note)
                    .Cascade(CascadeMode.Stop)
                    .NotEmpty()
                    .Length(1, 255);
            }
        }

        public class GroupNote
        {
            public string Note { get; set; }
        }
    }
}
