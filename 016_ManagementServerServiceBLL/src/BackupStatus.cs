/*
 * Holds a job status as a data-contract pair of id and text, and maps database job_status rows
 * into it through a caller-supplied AutoMapper IMapper.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using ManagementServer.Database.Model;
using AutoMapper;
using ManagementServer.Service.BLL;
using LinqHelper;

// ReSharper disable once CheckNamespace

namespace ManagementServer.Service.BLL {
    [DataContract]
    public class BackupStatus {
        [DataMember]
        public long JobStatusId { get; set; }
        [DataMember]
        public string Status { get; set; }

        /// <summary>
        /// Lazy iterator: rows are mapped only during enumeration, so the source must still be
        /// readable then, and each enumeration maps every row again.
        /// </summary>
        public static IEnumerable<BackupStatus> ConvertToBackupStatus(IMapper mappingEngine, IEnumerable<job_status> jobStatuses) {
            foreach (var js in jobStatuses) {
                yield return mappingEngine.Map<job_status, BackupStatus>(js);
            }
        }
    }
}
