/*
 * Plain data holder pairing one parent-directory string with two string lists; it has no logic of
 * its own.
 */
namespace ManagementServer.DataEntities
{
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    public class DirectoryInformation
    {
        #region Primitive Properties
        public string ParentDirectory { get; set; }

        /// <summary>
        /// Both lists start null, so callers must assign them before adding entries.
        /// </summary>
        public List<string> DirectoryList { get; set; }

        public List<string> FileList { get; set; }
        
        #endregion
    }
}
