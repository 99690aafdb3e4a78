/*
 * One entry of a backup destination listing: its path, its name, and whether it has children.
 */
namespace ManagementServer.Service.BLL
{
    public class BackupDestinationObject
    {
        public string Path { get; set; }

        public string Name { get; set; }

        public bool HasChildren { get; set; }
    }
}
