using ManagementServer.Web.Razor.Validation;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;

namespace ManagementServer.Web.Razor.Models
{
    /// <summary>
    /// Node of a selection tree whose full path is built by walking up through Parent.
    /// </summary>
    public class SelectionPath
    {
        /// <summary>
        /// Starts checked, so a new leaf counts as selected until it is cleared.
        /// </summary>
        private bool? @checked = true;

        public SelectionPath()
        {
            Children = new List<SelectionPath>();
        }

        /// <summary>
        /// The length limit is checked on the full Path, not on Name alone, and the name must be
        /// unique under Parent.
        /// </summary>
        [Required]
        [StringLengthOfOtherProperty("Path", 512)]
        [UniqueSelectionName("Parent")]
        public string Name { get; set; }

        /// <summary>
        /// The parent selection path.
        /// </summary>
        public SelectionPath Parent { get; set; }

        /// <summary>
        /// The full selection path (calculated from the associated <see cref="Name"/> and <see cref="Parent"/> selection path properties).
        /// </summary>
        public string Path => System.IO.Path.Join(ParentPath, Name ?? string.Empty);

        /// <summary>
        /// The full parent selection path (calculated from the associated <see cref="Parent"/> property).
        /// </summary>
        public string ParentPath => Parent?.Path ?? string.Empty;

        /// <summary>
        /// This stores the original selection path (including any illegal characters) for simpler queries.
        /// </summary>
        public string OriginalPath { get; internal set; }

        /// <summary>
        /// The collection of child paths selected and/or loaded.
        /// </summary>
        public List<SelectionPath> Children { get; set; }

        /// <summary>
        /// Whether the selection path has been checked (NULL if indeterminate).
        /// </summary>
        public bool? Checked
        {
            // A node with children always reads as null, whatever value was stored for it.
            get => (Children != null && Children.Any()) ? null : @checked;
            set
            {
                // Setting a node that has children is ignored, so its stored value stays as it was
                // while children exist.
                if (Children != null && Children.Any())
                {
                    return;
                }

                @checked = value;
            }
        }
    }
}
