/*
 * Maps name/value setting pairs to the application_settings table. The unique index allows each
 * SettingName only once, and both columns reject null but accept empty strings.
 */
namespace ManagementServer.Database.Model
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    [Table("application_settings")]
    public class application_settings
    {
        [Key]
        public long SettingId { get; set; }

        /// <summary>
        /// A second row with an existing name fails on the unique index when saved.
        /// </summary>
        [Required(AllowEmptyStrings = true)]
        [StringLength(50)]
        [Index("UK_application_settings_settingname", IsUnique = true)]
        public string SettingName { get; set; }

        [Required(AllowEmptyStrings = true)]
        [StringLength(256)]
        public string SettingValue { get; set; }
    }
}
