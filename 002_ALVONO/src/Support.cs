/*
 * Static helpers shared by the wrapper classes. ResolveToUNC rewrites a mapped-drive path to its
 * network share by asking WMI about the drive. ALVONOTypeOf maps a hypervisor object to its enum
 * value by runtime type. HandleComException turns a COMException from the native engine into a
 * typed exception and throws for every code except Success. As a result, a catch block that calls
 * it, such as those in HistoryItem, falls through to later code only when the engine reported
 * success.
 */
using System;
using System.IO;
using System.Management;
using ALVONO.Exceptions;
using BackupClientEngineControlLib;
using System.Runtime.InteropServices;

namespace ALVONO
{
    /// <summary>
    /// General utility class to aide in working with the Backup Client SDK. Will include
    /// things as re-usable backup client callbacks and such.
    /// </summary>
    public class Support
    {
        /// <summary>
        /// Convert a file path to its UNC equivalent (if possible), if provided a path found on a mapped drive. For
        /// example, given the path "Z:\\myfile.txt", this function will return "\\myserver\\myfile.txt" assuming Z: is
        /// a network mapped drive, or if the path is already a UNC path such as "\\myserver\\myfile.txt".
        /// </summary>
        /// <param name="path">The file path to convert to UNC e.g C:\ExampleFolder</param>
        /// <returns>The original path as a UNC path where possible e.g \\myserver\ExampleFolder</returns>
        public static string ResolveToUNC(string path)
        {
            // Paths that already start with two backslashes are treated as UNC and returned as
            // given, without a WMI query.
            if (path.StartsWith(@"\\"))
                return path;

            // For Z:\dir\f.txt the root is Z:\ and letterOnly is Z:, the form Win32_LogicalDisk
            // uses as its key.
            var driveLetter = Directory.GetDirectoryRoot(path);
            string letterOnly = driveLetter.Replace(Path.DirectorySeparatorChar.ToString(), string.Empty);

            // The ManagementObject is disposed when this block ends, on either return path.
            using (var driveInfo = new ManagementObject())
            {
                driveInfo.Path = new ManagementPath($"Win32_LogicalDisk='{letterOnly}'");
                // In Win32_LogicalDisk, DriveType 4 marks a network drive, and ProviderName then
                // holds the share path; every other type keeps the local root, such as C:\. The
                // unboxing cast requires the property to arrive as a uint.
                uint driveType = (uint)driveInfo["DriveType"];
                string resolvedRoot = (driveType == 4) ?
                    Convert.ToString(driveInfo["ProviderName"]) :
                    letterOnly + Path.DirectorySeparatorChar;
                // A local path already starts with its own root and is returned unchanged. For Z:
                // mapped to \\server\share, Z:\dir becomes \\server\share\dir, and Z:\ becomes
                // \\server\share\ before TrimEnd strips the trailing separator. Replace
                // substitutes every occurrence of the drive text, not only the leading one.
                return path.StartsWith(resolvedRoot) ? 
                    path : 
                    path.Replace(letterOnly, resolvedRoot).TrimEnd(Path.DirectorySeparatorChar);
            }
        }

        /// <summary>
        /// Gets the ALVONOType based on the Hypervisor type given.
        /// </summary>
        /// <param name="hypervisor">The given hypervisor.</param>
        /// <returns>The ALVONOType.</returns>
        public static ALVONOType ALVONOTypeOf(IHypervisor hypervisor)
        {
            // The check is by runtime type, so subclasses of either class map the same way; any
            // other IHypervisor throws.
            if (hypervisor is HyperVHyperVisor)
                return ALVONOType.HYPER_V;
            if (hypervisor is VMwareHyperVisor)
                return ALVONOType.VMWARE;
            throw new AlvonoException(Strings.HyperVisorTypeNotRecognizedError);
        }

        /// <summary>
        /// COM interfaces return exceptions. In particular, the Backup Client dll is C++ and it uses HResult
        /// values to signal error. The runtime magically transforms these into System.Runtime.InteropServices.COMException.
        /// This method interprets the spoken dialect of that language and raises an appropriate AlvonoException.
        /// </summary>
        /// <param name="sourceException">The underlying COM exception.</param>
        public static void HandleComException(COMException sourceException)
        {
            // Only the low 16 bits of the HRESULT select the case, so the higher bits are ignored
            // and 0x80040123 and 0x00000123 would map alike. Casting to the enum never fails; a
            // value with no matching case simply falls past the switch.
            var errorCode = sourceException.ErrorCode & 0xffff;
            var recognizedCode = (AlvonoException.RecognizedCOMCodes)errorCode;

            // Each recognized code throws its own exception type, built from the masked code and
            // the original COMException.
            switch (recognizedCode)
            {
                case AlvonoException.RecognizedCOMCodes.NelVMExceptionCode:
                    throw new ComNelVMException(errorCode, sourceException);
                case AlvonoException.RecognizedCOMCodes.NelApplicationUpdateExceptionCode:
                    throw new ComNelApplicationUpdateException(errorCode, sourceException);
                case AlvonoException.RecognizedCOMCodes.NelInvalidServiceUrlCode:
                    throw new ComNelInvalidServiceUrlException(errorCode, sourceException);
                case AlvonoException.RecognizedCOMCodes.NelFunctionFailureCode:
                    throw new ComNelFunctionFailureException(errorCode, sourceException);
                case AlvonoException.RecognizedCOMCodes.NelUpdateServiceFailureCode:
                    throw new ComNelUpdateServiceFailureException(errorCode, sourceException);
                case AlvonoException.RecognizedCOMCodes.NelSnapshotFailedCode:
                    throw new ComNelSnapshotFailedException(errorCode, sourceException);
                case AlvonoException.RecognizedCOMCodes.NelProcessFailedCode:
                    throw new ComNelProcessFailedException(errorCode, sourceException);
                case AlvonoException.RecognizedCOMCodes.NelHyperVisorNotFoundExceptionCode:
                    throw new ComNelHyperVisorNotFoundException(errorCode, sourceException);
                case AlvonoException.RecognizedCOMCodes.NelHyperVisorExistsExceptionCode:
                    throw new ComNelHyperVisorExistsException(errorCode, sourceException);
                case AlvonoException.RecognizedCOMCodes.NelMachineNotFoundExceptionCode:
                    throw new ComNelMachineNotFoundException(errorCode, sourceException);
                case AlvonoException.RecognizedCOMCodes.NelMachineExistsExceptionCode:
                    throw new ComNelMachineExistsException(errorCode, sourceException);
                case AlvonoException.RecognizedCOMCodes.NelUnmappedPathExceptionCode:
                    throw new ComNelUnmappedPathException(errorCode, sourceException);
                case AlvonoException.RecognizedCOMCodes.NelJobfileFromIdNotFoundExceptionCode:
                    throw new ComNelJobfileFromIdNotFoundException(errorCode, sourceException);
                case AlvonoException.RecognizedCOMCodes.NelJobInProgressExceptionCode:
                    throw new ComNelJobInProgressException(errorCode, sourceException);
                case AlvonoException.RecognizedCOMCodes.NelMachineReassignedExceptionCode:
                    throw new ComNelMachineReassignedException(errorCode, sourceException);
                case AlvonoException.RecognizedCOMCodes.NelEmptyMachineIdExceptionCode:
                    throw new ComNelEmptyMachineIdException(errorCode, sourceException);
                case AlvonoException.RecognizedCOMCodes.NelJobIsRunningExceptionCode:
                    throw new ComNelJobIsRunningException(errorCode, sourceException);
                case AlvonoException.RecognizedCOMCodes.ExceptionCode:
                    throw new ComException(errorCode, sourceException);
                case AlvonoException.RecognizedCOMCodes.ConnectionFailedCode:
                    throw new ComConnectionFailedException(errorCode, sourceException);
                case AlvonoException.RecognizedCOMCodes.ProcessFailedCode:
                    throw new ComProcessFailedException(errorCode, sourceException);
                case AlvonoException.RecognizedCOMCodes.MissingParameterCode:
                    throw new ComMissingParameterException(errorCode, sourceException);
                case AlvonoException.RecognizedCOMCodes.NoSuchMachineCode:
                    throw new ComNoSuchMachineException(errorCode, sourceException);
                case AlvonoException.RecognizedCOMCodes.InvalidReplicationStateChangeCode:
                    throw new ComInvalidReplicationStateChangeException(errorCode, sourceException);
                case AlvonoException.RecognizedCOMCodes.VirtualDiskInUseCode:
                    throw new ComVirtualDiskInUseException(errorCode, sourceException);
                case AlvonoException.RecognizedCOMCodes.EngineConnectionFailedException:
                    throw new ComEngineConnectionFailedException(errorCode, sourceException);
                case AlvonoException.RecognizedCOMCodes.JobIsNotRunningException:
                    throw new ComJobIsNotRunningException(errorCode, sourceException);
                case AlvonoException.RecognizedCOMCodes.ToolsNotRunningCode:
                    throw new ComToolsNotRunningException(errorCode, sourceException);
                case AlvonoException.RecognizedCOMCodes.BackupFilesNotFoundCode:
                    throw new ComBackupFilesNotFoundException(errorCode, sourceException);
                case AlvonoException.RecognizedCOMCodes.MountOperationFailedCode:
                    throw new ComMountOperationFailedException(errorCode, sourceException);
                case AlvonoException.RecognizedCOMCodes.OperationNotSupportedCode:
                    throw new ComOperationNotSupportedException(errorCode, sourceException);
                case AlvonoException.RecognizedCOMCodes.RestoreOperationFailedCode:
                    throw new ComRestoreOperationFailedException(errorCode, sourceException);
                case AlvonoException.RecognizedCOMCodes.SourceEqualsTargetCode:
                    throw new ComSourceEqualsTargetException(errorCode, sourceException);
                case AlvonoException.RecognizedCOMCodes.TargetMismatchCode:
                    throw new ComTargetMismatchException(errorCode, sourceException);
                case AlvonoException.RecognizedCOMCodes.SystemErrorCode:
                    throw new ComSystemErrorException(errorCode, sourceException);
                case AlvonoException.RecognizedCOMCodes.ResourceIsLockedCode:
                    throw new ComResourceIsLockedException(errorCode, sourceException);
                case AlvonoException.RecognizedCOMCodes.MountServiceNotRespondingCode:
                    throw new ComMountServiceNotRespondingException(errorCode, sourceException);
                case AlvonoException.RecognizedCOMCodes.UnsupportedOperatingSystemCode:
                    throw new ComUnsupportedOperatingSystemException(errorCode, sourceException);

                // Do not translate.
                case AlvonoException.RecognizedCOMCodes.Success:
                    // Returning here lets the caller's catch block complete normally, so a Success
                    // code counts as no error at all.
                    return;
            }

            // This check uses the full, unmasked ErrorCode, so it matches only when all 32 bits
            // equal JobNotRunningCode, and the resulting exception carries the full code rather
            // than the masked one. It is reached only for codes whose low 16 bits matched no case
            // above.
            if ((AlvonoException.RecognizedCOMCodes)sourceException.ErrorCode == AlvonoException.RecognizedCOMCodes.JobNotRunningCode)
                throw new JobNotRunningException(
                    sourceException.ErrorCode,
                    sourceException);

            // Any other code ends here as ComUnexpectedException with the masked value, passing
            // the original COMException along.
            throw new ComUnexpectedException(errorCode, sourceException);
        }
    }
}
