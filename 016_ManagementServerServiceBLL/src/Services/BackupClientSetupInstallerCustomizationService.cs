/*
 * Rewrites the MSI properties inside a setup executable. The executable stores its installer
 * payload as numbered cabinet resources. The code reads those cabinets into a temporary directory
 * and unpacks the first one. It then edits the Property tables of the x64 and x86 MSI packages and
 * recompresses the tree into fresh cabinets in that same directory. Those cabinets are written
 * back as resources into the executable, or into a copy of it. The constructor must load
 * CabLib.dll first, because Extract and Compress come from that library.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using CabLib;
using FileSystemHelper;
using Vestris.ResourceLib;
using WindowsAPI;
using WixToolset.Dtf.WindowsInstaller;
using WixToolset.Dtf.WindowsInstaller.Linq;

namespace ManagementServer.Service.BLL.Services
{
	public class BackupClientSetupInstallerCustomizationService
	{
		/// <summary>
		/// The same resource type is used both to read the cabinets and to write them back, so the
		/// rewritten cabinets land beside or over the originals.
		/// </summary>
		private const string ResourceType = "RES_CAB";
		/// <summary>
		/// With this name, CreateCabinetFiles produces names such as SETUP_BACKUP_CLIENT_1.CAB,
		/// which follow the same pattern that ExtractBackupClientCabinetFiles reads.
		/// </summary>
		private const string ComponentName = "BACKUP_CLIENT";

		public BackupClientSetupInstallerCustomizationService()
		{
			LoadCabLibDll();
		}

		public void Customize(string setupExeFilePath, Dictionary<string, string> msiProperties, string outputSetupExeFilePath)
		{
			UpdateSetupInstaller(setupExeFilePath, msiProperties, outputSetupExeFilePath);

			GC.Collect();
			GC.WaitForPendingFinalizers();
		}

		internal List<string> ExtractBackupClientCabinetFiles(string setupExeFilePath, string outputPath)
		{
			// The doubled braces survive interpolation as a literal {0}, which
			// ExtractResourceFromExe fills with 1, 2, 3 and so on.
			var resourceNameFormat = $"SETUP_BACKUP_CLIENT_{{0}}.CAB";

			var backupClientCabinetFilePaths = ExtractResourceFromExe(setupExeFilePath, ResourceType, resourceNameFormat, outputPath);
			if (!backupClientCabinetFilePaths.Any())
			{
				throw new Exception($"Failed to extract backup client resource '{resourceNameFormat}' of type '{ResourceType}' in '{setupExeFilePath}'.");
			}

			return backupClientCabinetFilePaths;
		}

		internal void ExtractCabinetFile(string cabinetFilePath, string outputPath)
		{
			var cabLibExtract = new Extract();
			cabLibExtract.evBeforeCopyFile += k_Info => true;
			cabLibExtract.ExtractFile(cabinetFilePath, outputPath);
		}

		/// <summary>
		/// Direct mode changes nothing on disk until Commit runs. For each entry, a new key with a
		/// non-empty value is inserted, an existing key is updated, or it is deleted when the value
		/// is null or empty. A new key with an empty value is ignored.
		/// </summary>
		internal void UpdateMsiProperties(string msiFilePath, Dictionary<string, string> properties)
		{
			using (var database = new QDatabase(msiFilePath, DatabaseOpenMode.Direct))
			{
				foreach (var property in properties)
				{
					// SingleOrDefault relies on Property being the table's key, so at most one row
					// matches.
					var updateProperty = database.Properties.AsEnumerable().SingleOrDefault(x => x.Property == property.Key);
					if (updateProperty == null)
					{
						if (!string.IsNullOrEmpty(property.Value))
						{
							updateProperty = database.Properties.NewRecord();
							updateProperty.Property = property.Key;
							updateProperty.Value = property.Value;
							updateProperty.Insert();
						}
					}
					else
					{
						if (string.IsNullOrEmpty(property.Value))
						{
							updateProperty.Delete();
						}
						else
						{
							updateProperty.Value = property.Value;
						}
					}
				}

				database.Commit();
			}
		}

		private void LoadCabLibDll()
		{
			// For example, a 64-bit process loads CabLib.dll from the x64 folder under the
			// application base; a missing file stops construction.
			var architectureDirectory = Environment.Is64BitProcess ? "x64" : "x86";
			var directoryPath = Path.Combine(AppDomain.CurrentDomain.SetupInformation.ApplicationBase, architectureDirectory);
			var fileName = "CabLib.dll";
			var filePath = Path.Combine(directoryPath, fileName);
			if (!File.Exists(filePath))
			{
				throw new FileNotFoundException(filePath);
			}

			Assembly.LoadFrom(filePath);
		}

		private void UpdateSetupInstaller(string setupExeFilePath, Dictionary<string, string> msiProperties, string outputSetupExeFilePath)
		{
			using (var tempCabFilesDirectory = new TempDirectory())
			{
				// This throws when the executable has no SETUP_BACKUP_CLIENT_1.CAB resource.
				var cabinetFilePaths = ExtractBackupClientCabinetFiles(setupExeFilePath, tempCabFilesDirectory.DirectoryPath);

				using (var uncompressedCabFilesDirectory = new TempDirectory())
				{
					var cabinetFilePath = cabinetFilePaths.First();
					ExtractCabinetFile(cabinetFilePath, uncompressedCabFilesDirectory.DirectoryPath);

					// The original cabinets are removed here because UpdateResources later writes
					// back every file in this directory, and only the newly built cabinets should
					// be written.
					Directory.EnumerateFiles(tempCabFilesDirectory.DirectoryPath)
						.ToList()
						.ForEach(File.Delete);

					UpdateMsiFiles(uncompressedCabFilesDirectory.DirectoryPath, msiProperties);

					CreateCabinetFiles(uncompressedCabFilesDirectory.DirectoryPath, ComponentName, tempCabFilesDirectory.DirectoryPath);
				}

				// Pending finalizers of objects used during extraction, MSI editing and
				// compression run before the executable is copied and opened for update.
				GC.Collect();
				GC.WaitForPendingFinalizers();

				// When the input and output paths are the same, the input executable is edited in
				// place and is not deleted if the update fails.
				if (setupExeFilePath != outputSetupExeFilePath)
				{
					File.Copy(setupExeFilePath, outputSetupExeFilePath, true);
				}

				try
				{
					UpdateResources(outputSetupExeFilePath, ResourceType, tempCabFilesDirectory);
				}
				catch
				{
					// A partly updated copy is deleted, and the exception is rethrown.
					if (setupExeFilePath != outputSetupExeFilePath)
					{
						File.Delete(outputSetupExeFilePath);
					}
					throw;
				}
			}
		}

		private void UpdateResources(string setupExeFilePath, string resourceType, TempDirectory tempCabFilesDirectory)
		{
			// With false, resources that are not rewritten stay in the file.
			var hUpdate = WindowsAPI.WindowsAPI.BeginUpdateResource(setupExeFilePath, false);
			if (hUpdate == IntPtr.Zero)
			{
				throw new Win32Exception(Marshal.GetLastWin32Error());
			}

			foreach (var cabinetFilePath in Directory.GetFiles(tempCabFilesDirectory.DirectoryPath, "*", SearchOption.AllDirectories))
			{
				// The cabinet file name, for example SETUP_BACKUP_CLIENT_2.CAB, becomes the
				// resource name.
				var resourceName = Path.GetFileName(cabinetFilePath);

				UpdateResourceFromFile(hUpdate, new ResourceId(resourceType), new ResourceId(resourceName), ResourceUtil.NEUTRALLANGID, cabinetFilePath);

				GC.Collect();
				GC.WaitForPendingFinalizers();
			}

			// With false, all queued UpdateResource calls are written to the file at this point.
			if (!WindowsAPI.WindowsAPI.EndUpdateResource(hUpdate, false))
			{
				throw new Win32Exception(Marshal.GetLastWin32Error());
			}
		}

		private void UpdateResourceFromFile(IntPtr handle, ResourceId resourceType, ResourceId resourceName, ushort resourceLanguage, string input)
		{
			// Reading locally and writing using the unmanaged API in ONE shot is too much faster than writing stream by stream.
			var inputData = File.ReadAllBytes(input);

			try
			{
				if (!WindowsAPI.WindowsAPI.UpdateResource(handle, resourceType.Id, resourceName.Id, resourceLanguage, inputData, (uint)inputData.Length))
					throw new Win32Exception(Marshal.GetLastWin32Error());
			}
			catch (Exception ex)
			{
				// The wrapped message names the failing resource and keeps the original error as
				// its inner exception.
				throw new Exception(string.Format("Error writing {0}: {1}", resourceName, ex.Message), ex);
			}
		}

		private List<string> ExtractResourceFromExe(string exeFilePath, string resourceType, string resourceNameFormat, string outputPath)
		{
			var ret = new List<string>();

			using (var ri = new ResourceInfo())
			{
				ri.Load(exeFilePath);
				var resources = ri[resourceType];

				// Numbering starts at 1 and stops at the first gap. For example, resources _1, _2
				// and _4 yield two files.
				var resourceCounter = 1;
				var resourceName = string.Format(resourceNameFormat, resourceCounter);
				// A matching resource that is not a GenericResource becomes null and also ends the
				// loop.
				GenericResource genericResource = resources.SingleOrDefault(x => x.Name.ToString() == resourceName) as GenericResource;
				while (genericResource != null)
				{
					var outputFilePath = Path.Combine(outputPath, resourceName);
					File.WriteAllBytes(outputFilePath, genericResource.Data);
					ret.Add(outputFilePath);

					resourceCounter++;
					resourceName = string.Format(resourceNameFormat, resourceCounter);
					genericResource = resources.SingleOrDefault(x => x.Name.ToString() == resourceName) as GenericResource;
				}
			}

			return ret;
		}

		private void UpdateMsiFiles(string rootPath, Dictionary<string, string> msiProperties)
		{
			// Both packages must exist at these fixed paths inside the unpacked cabinet, or
			// opening the database fails.
			var msiFilePath64 = Path.Combine(rootPath, "x64", "BackupClient64.msi");
			UpdateMsiProperties(msiFilePath64, msiProperties);

			var msiFilePath32 = Path.Combine(rootPath, "x86", "BackupClient.msi");
			UpdateMsiProperties(msiFilePath32, msiProperties);
		}

		private void CreateCabinetFiles(string inputPath, string componentName, string outputPath)
		{
			var cabinetNameTemplate = Path.Combine(outputPath, $"SETUP_{componentName}_%d.CAB");
			// Each cabinet is limited to 131,072,000 bytes. Larger content spills into further
			// cabinets, and %d in the template takes their numbers.
			var maximumFileSize = 128 * 1024 * 1000;
			var cabLibCompress = new Compress();
			cabLibCompress.SwitchCompression(Compress.eCompress.e_CompressMSLZX);
			cabLibCompress.CompressFolder(inputPath, cabinetNameTemplate, null, true, true, maximumFileSize);
		}
	}
}
