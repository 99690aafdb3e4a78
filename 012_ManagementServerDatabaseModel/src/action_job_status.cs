/*
 * Links an action to a job status through a composite key ordered action then job status, with
 * navigations to both rows.
 */
namespace ManagementServer.Database.Model
{
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    
    [Table("action_job_statuses")]
    public partial class action_job_status
    {
        [Key, Column(Order = 1)]
        public long ActionId { get; set; }
        [Key, Column(Order = 2)]
        public long JobStatusId { get; set; }
        public virtual action action { get; set; }
        public virtual job_status job_status { get; set; }
    }
}
