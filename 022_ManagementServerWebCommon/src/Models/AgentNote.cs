using System;
using System.ComponentModel.DataAnnotations;

namespace ManagementServer.Web.Common.Models
{
    /// <summary>
    /// Represents an agent note.
    /// </summary>
    public class AgentNote
    {
        /// <summary>
        /// Gets or sets the note id.
        /// </summary>
        /// <value>
        /// The note id.
        /// </value>
        [Key]
        public long NoteId { get; set; }

        /// <summary>
        /// Gets or sets the agent id.
        /// </summary>
        /// <value>
        /// The agent id.
        /// </value>
        public long AgentId { get; set; }

        /// <summary>
        /// Gets or sets the username.
        /// </summary>
        /// <value>
        /// The username.
        /// </value>
        public string UserName { get; set; }

        /// <summary>
        /// Gets or sets the creation date.
        /// </summary>
        /// <value>
        /// The creation date.
        /// </value>
        public DateTime CreationDate { get; set; }

        /// <summary>
        /// Gets or sets the note.
        /// </summary>
        /// <value>
        /// The note.
        /// </value>
        public string Note { get; set; }
    }
}
