/*
 * Declares the engine operations as void methods that return results only through out and ref
 * parameters, so callers read outcomes from arguments. Some report a status code with a detail
 * string, and others set a passed flag. Searches are handle-based: AllocateFind yields an SdsFind,
 * the same handle goes to a First call, then to Next calls and a Close call, and ReleaseFind takes
 * it back. VirtualizationConfiguration reads GetClientDetail through this interface.
 */
using System.Collections.Generic;
using BackupClientEngineControlLib;

namespace ALVONO
{
    /// <summary>
    /// The backup engine calls the agent makes through BackupClientService.
    /// </summary>
    public interface IBackupClientService
    {
        void DeviceDataToNsData(object devStruct, NS_DEVICE_DATA devData);
        /// <summary>
        /// selectedPaths is input only, while environmentVariables and settings go by ref, so the
        /// callee can replace either object the caller holds.
        /// </summary>
        void WriteCustomSelections(List<string> selectedPaths, ref List<string> environmentVariables, ref BSettings settings);
        void PutEnvVarTable(string scriptname, List<string> environmentVariables, JobType jobType);
        void GetJobStatus(ref NS_JOBSTATUS jobStatus);
        void Ping();
        void AddSchedule(ref NS_SCHEDULE schedule, out int id);
        void GetDevices(int devType, out NS_DEVICES sdsDevices);
        void RefreshPlugins(Dword pluginFlag);
        /// <summary>
        /// Besides path, the outcome comes back as status and detail, the same pattern used by
        /// GetClientProperty, GetDRImageType, UpdateClientLicense and ConfigureXspTempFolder.
        /// </summary>
        void GetDRPaths(int asRoot, int diskNum, int itemNum, out string path, out int status, out string detail);
        /// <summary>
        /// Takes a string and yields an SdsId; IdToString has the reverse signature, taking the id
        /// by ref and giving back a string.
        /// </summary>
        void StringToId(string empty, out SdsId objectId);
        void AllocateFind(out SdsFind find);
        /// <summary>
        /// The starting id goes in by ref with the path, and the first match comes back as an id
        /// plus its info; FindPluginNext continues on the same handle without a path.
        /// </summary>
        void FindPluginFirst(SdsFind find, ref SdsId objectId, string sentPath, out SdsId retObjectId, out NS_OBJECTINFO info);
        void IdToString(ref SdsId retObjectId, out string id);
        void FindPluginNext(SdsFind find, out SdsId retObjectId, out NS_OBJECTINFO info);
        void FindPluginClose(SdsFind find);
        void ReleaseFind(SdsFind find);
        void GetRegistrationInfo(out NS_REG_INFO reginfo);
        void PutRegistrationInfo(ref NS_REG_INFO reginfo);
        /// <summary>
        /// passed is a ref int, so C# requires the caller to assign it before the call; TestEmail
        /// reports its outcome the same way.
        /// </summary>
        void CheckCredentials(string domain, string user, string password, ref int passed);
        void TestEmail(string senderName, string senderAddr, string sendTo, string sendCc, string smtpHost, int smtpAuth, int smtpPort, string smtpUser, string smtpPassword, int retries, int timeout, int useSSL, ref int passed);
        void GetClientDetail(out int oemId, out string backupClientType, out string backupClientVersionNumber, out string backupClientLicenseType, out string backupClientLicense, out int isEnableReplication, out int isEnableSfrb, out int isVirtualizationOsAllowed);
        void UpdateClientLicense(string licenseKey, out int status, out string detail);
        /// <summary>
        /// index travels by ref, so the callee can change the caller's index as well as read it.
        /// </summary>
        void GetScriptList(out string scriptname, JobType jobType, ref int index);
        void StopJob(JobStopCode jobStopCode);
        void GetLicenseInfo(out NS_LIC_INFO licInfo);
        void FindObjectFirst(SdsFind sdsFind, SdsStore sdsStore, ref SdsId objectId, string path, out SdsId retObjectId, out NS_OBJECTINFO retObjectInfo);
        void FindObjectNext(SdsFind sdsFind, out SdsId objectId, out NS_OBJECTINFO objectInfo);
        void FindObjectClose(SdsFind sdsFind);
        void StartJob(ref NS_JOBINFO jobInfo);
        void GetJobInfo(ref NS_JOBINFO jobInfo);
        void GetClientProperty(int cmcPropTypeIni, string key, out string value, out int status, out string detail);
        void GetDRImageType(string baseFile, out DrEncodingType encodingType, out DrImageType imageType, out int status, out string errDetail);
        void TestDRSecretKey(string baseFile, string secretKey, out int passed, out int status, out string errDetail);
        void FindMediaFirst(SdsFind mediaFinder, int volType, out Instance instance, out SdsId mediaId, out NS_MEDIAINFO mediaInfo);
        void FindSessionFirst(SdsFind sessionFinder, Instance instance, ref SdsId mediaId, out SdsId sessionId, out NS_SESSIONINFO sessionInfo, int queryForSlider);
        void FindSessionClose(SdsFind sessionFinder);
        void FindSessionNext(SdsFind sessionFinder, out SdsId sessionId, out NS_SESSIONINFO sessionInfo, int queryForSlider);
        void FindMediaClose(SdsFind mediaFinder);
        void FindMediaNext(SdsFind mediaFinder, out Instance instance, out SdsId mediaId, out NS_MEDIAINFO mediaInfo);
        /// <summary>
        /// The parameter types chain these calls: FindMediaFirst/Next yield an Instance and media
        /// id, FindSessionFirst/Next take those and yield a session id, this call takes the
        /// Instance and session id, and its SdsStore is what FindObjectFirst takes.
        /// </summary>
        void OpenStore(Instance instance, ref SdsId sessionId, StoreOpenMode storeOpenMode, int baseTimeStore, int timeStore, out SdsStore sdsStore);
        void ConfigureXspTempFolder(string tempFolder, out int status, out string detail);
    }
}
