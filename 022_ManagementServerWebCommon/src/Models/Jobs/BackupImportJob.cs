/*
 * Job subtype whose OData type name is held in OdataType.
 */
namespace ManagementServer.Web.Common.Models.Jobs
{
    public class BackupImportJob : Job
    {
        public const string OdataType = "#Jobs.BackupImportJob";

        public BackupImportJob() : base()
        { }
    }
}
