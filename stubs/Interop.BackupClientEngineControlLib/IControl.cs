// Stands in for the backup engine's COM interfaces (BackupClientEngineControlLib): the control interface the
// agent drives the engine through, the script settings object and the engine's event interfaces.
using System.Runtime.InteropServices;
using System.Text;

namespace BackupClientEngineControlLib
{
    /// <summary>
    /// Unlike an interface imported from a type library, this stub carries no ComImport, Guid or
    /// InterfaceType attribute. It therefore lists the engine's methods without binding them to the
    /// engine's COM interface.
    /// </summary>
    public interface IControl
    {
        void Ctl_Ping();
        void Ctl_GetDevices(int devType, out NS_DEVICES devices);
        void Ctl_GetLicenseInfo(out NS_LIC_INFO licInfo);
        void Ctl_GetRegistrationInfo(out NS_REG_INFO regInfo);
        void Ctl_PutRegistrationInfo(ref NS_REG_INFO regInfo);

        void Job_Start(ref NS_JOBINFO jobInfo);
        void Job_GetInfo(ref NS_JOBINFO jobInfo);
        void Job_GetStatus(ref NS_JOBSTATUS jobStatus);
        void Job_Stop(JobStopCode stopCode);

        void Log_GetNext(ref int index, out NS_LOG_INFO logInfo);

        void Sch_Add(ref NS_SCHEDULE schedule, out int id);
        void Sch_Get(int id, out NS_SCHEDULE schedule);
        void Sch_GetByIndex(int index, out NS_SCHEDULE schedule);
        void Sch_Modify(ref NS_SCHEDULE schedule);
        void Sch_Delete(int id);

        void Sds_AllocateFind(out SdsFind find);
        void Sds_ReleaseFind(SdsFind find);
        void Sds_StringToId(string text, out SdsId id);
        void Sds_IdToString(ref SdsId id, out string text);
        void Sds_RefreshPlugins(Dword pluginFlag);
        void Sds_FindPluginFirst(SdsFind find, ref SdsId parentId, string path, out SdsId objectId, out NS_OBJECTINFO info);
        void Sds_FindPluginNext(SdsFind find, out SdsId objectId, out NS_OBJECTINFO info);
        void Sds_FindPluginClose(SdsFind find);
        void Sds_FindMediaFirst(SdsFind find, int volType, out Instance instance, out SdsId mediaId, out NS_MEDIAINFO mediaInfo);
        void Sds_FindMediaNext(SdsFind find, out Instance instance, out SdsId mediaId, out NS_MEDIAINFO mediaInfo);
        void Sds_FindMediaClose(SdsFind find);
        void Sds_FindSessionFirst(SdsFind find, Instance instance, ref SdsId mediaId, out SdsId sessionId, out NS_SESSIONINFO sessionInfo, int queryForSlider);
        void Sds_FindSessionNext(SdsFind find, out SdsId sessionId, out NS_SESSIONINFO sessionInfo, int queryForSlider);
        void Sds_FindSessionClose(SdsFind find);
        void Sds_OpenStore(Instance instance, ref SdsId sessionId, StoreOpenMode mode, int baseTimeStore, int timeStore, out SdsStore store);
        void Sds_FindObjectFirst(SdsFind find, SdsStore store, ref SdsId parentId, string path, out SdsId objectId, out NS_OBJECTINFO info);
        void Sds_FindObjectNext(SdsFind find, out SdsId objectId, out NS_OBJECTINFO info);
        void Sds_FindObjectClose(SdsFind find);
        void Sds_GetAddDeviceTypes(int devType, out NS_ADDDEVICES types);
        int Sds_GetDeviceData(Instance hSDD, ref SdsId deviceId, out NS_DEVICE_DATA data);
        void Sds_DeleteDevice(Instance hSDD, ref SdsId deviceId);

        void cmc_CheckCredentials(string domain, string user, string password, ref int passed);
        void cmc_TestEmail(string senderName, string senderAddr, string sendTo, string sendCc, string smtpHost, int smtpAuth, int smtpPort,
            string smtpUser, string smtpPassword, int retries, int timeout, int useSSL, out int passed);
        void cmc_TestNetworkConnection(string path, string domain, string user, string password, ref int status, out string detail);
        void cmc_TestDevice(Instance hSDD, ref SdsId deviceId, int deviceClass, ref NS_DEVICE_DATA data, ref int status, out string detail);
        void cmc_ConfigDevice(Instance hSDD, ref SdsId deviceId, int deviceClass, ref NS_DEVICE_DATA data, ref int status, out string detail);
        void cmc_ConfigTempFolderXSP(string tempFolder, out int status, out string detail);
        void cmc_GetClientDetail(out int oemId, out string type, out string versionNumber, out string licenseType, out string license,
            out int isEnableReplication, out int isEnableSfrb, out int isVirtualizationOsAllowed);
        void cmc_GetClientProperty(int propertyType, string key, out string value, out int status, out string detail);
        void cmc_UpdateClientLicense(string licenseKey, out int status, out string detail);
        void cmc_GetScriptList(out string scriptName, JobType jobType, ref int index);
        void cmc_GetSelectedPaths(string scriptPath, JobType jobType, ref int index, out string path);
        void cmc_DeleteScript(string scriptPath, JobType jobType);
        void cmc_PutEnvVarTable(string scriptPath, JobType jobType, ref int index, string value);
        void cmc_GetLogDbxEntry(ref int jobId, ref int valIndex, string filter, out string name, out string value);
        void cmc_GetDRPaths(int asRoot, int diskNum, int itemNum, out string path, out int status, out string detail);
        void cmc_GetDRImageType(string baseFile, out DrEncodingType encodingType, out DrImageType imageType, out int status, out string detail);
        void cmc_TestDRSecretKey(string baseFile, string secretKey, out int passed, out int status, out string detail);
    }

    /// <summary>The engine's coclass.</summary>
    [CoClass(typeof(ControlClass))]
    public interface Control : IControl, BEngineEvents_Event
    {
    }

    /// <summary>The engine's outgoing event interface: a message about a job (its log file, a text).</summary>
    [ComVisible(true), Guid("164CA863-8B5B-4CFD-8879-31C2A69CBA3A"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface BEngineEvents
    {
        [DispId(1)]
        int CommandMsg(int cmdId, StringBuilder nameOfLogFile, StringBuilder MsgString, StringBuilder Param3);
    }

    public delegate int BEngineEvents_CommandMsgEventHandler(int cmdId, StringBuilder nameOfLogFile, StringBuilder MsgString, StringBuilder Param3);

    [ComEventInterface(typeof(BEngineEvents), typeof(BEngineEvents_EventProvider))]
    public interface BEngineEvents_Event
    {
        event BEngineEvents_CommandMsgEventHandler CommandMsg;
    }

    internal sealed partial class BEngineEvents_EventProvider
    {
        event BEngineEvents_CommandMsgEventHandler BEngineEvents_Event.CommandMsg
        {
            add { add_CommandMsg(value); }
            remove { remove_CommandMsg(value); }
        }
    }
}
