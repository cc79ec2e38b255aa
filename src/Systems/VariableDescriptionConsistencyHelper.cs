/*
 * Saves and restores the variables marked "BNV Generated" below each block group described as
 * "UDDB MatrixType" in a variable description, using .vxf files in the user's temp folder.
 * GenerateUDDBBackup exports them, one file per matrix block group, and RestoreUDDBBackup inserts
 * each file back when its matrix path still exists in the description, then deletes every backup
 * file of the device. A restore only finds files that an earlier generate call wrote with the same
 * device name and operation. File names encode the matrix path, the parent device and the
 * sub-platform or description name, and GetBackupFile parses them back.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Helper;
using torneTec.Common.BasicVarDesc;
using torneTec.Common.VDConverterManager;
using torneTec.Common.VXFConverter;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems
{
	public class VariableDescriptionConsistencyHelper
	{
		#region public methods

		/// <summary>
		/// Returns true whenever no exception is thrown, since the internal helper always returns
		/// true. A group is handled member by member, and members are skipped for any operation
		/// other than Add or Reload; a single description gets an empty sub-platform name, so its
		/// Add backup name ends in "$$$.vxf".
		/// </summary>
		public static bool GenerateUDDBBackup(string deviceName, IVDVariableDescription variableDescription, VariableDescriptionOperation operation)
		{
			bool bRet = true;

			// If it's a VD group we need to iterate over all containing VDs here
			if (variableDescription is IVDVariableDescriptionGroup)
			{
				string parentDeviceName;

				foreach (IVDVariableDescription containingVariableDescription in ((IVDVariableDescriptionGroup)variableDescription).VariableDescriptions)
				{
					switch (operation)
					{
						case VariableDescriptionOperation.Add:

							// Add does not have a deviceName. The deviceNames will be searched in the loop here.
							parentDeviceName = null;
							// Get the device name because the VDs are merged and it would not be clear which VD device name is set
							GetDeviceName(containingVariableDescription, ref parentDeviceName);
							// If no device name is found, parentDeviceName stays null, which
							// string concatenation turns into an empty sub-platform part.
							bRet &= GenerateUDDBBackupInternal(deviceName, parentDeviceName, containingVariableDescription, operation);
							
							break;

						case VariableDescriptionOperation.Reload:

							// In the reload case the deviceName is already known and is given as a parameter
							bRet &= GenerateUDDBBackupInternal(deviceName, deviceName, containingVariableDescription, operation);

							break;
					}
				}
			}
			else
			{
				bRet &= GenerateUDDBBackupInternal(deviceName, String.Empty, variableDescription, operation);
			}

			return bRet;
		}

		/// <summary>
		/// Uses the same per-member naming as GenerateUDDBBackup, so it matches the files written
		/// for the same device and operation; afterwards all backup files of the device are
		/// deleted, including ones not restored because their matrix path was missing.
		/// </summary>
		public static bool RestoreUDDBBackup(string deviceName, IVDVariableDescription variableDescription, VariableDescriptionOperation operation)
		{
			bool bRet = true;

			// If it's a VD group we need to iterate over all containing VDs here
			if (variableDescription is IVDVariableDescriptionGroup)
			{
				string parentDeviceName;

				foreach (IVDVariableDescription containingVariableDescription in ((IVDVariableDescriptionGroup)variableDescription).VariableDescriptions)
				{
					switch (operation)
					{
						case VariableDescriptionOperation.Add:

                            // Add does not have a deviceName. The deviceNames will be searched in the loop here.
							parentDeviceName = null;
							// Get the device name because the VDs are merged and it would not be clear which VD device name is set
							GetDeviceName(containingVariableDescription, ref parentDeviceName);
							bRet &= RestoreUDDBBackupInternal(deviceName, parentDeviceName, containingVariableDescription, operation);

							break;

						case VariableDescriptionOperation.Reload:

                            // In the reload case the deviceName is already known and is given as a parameter
							bRet &= RestoreUDDBBackupInternal(deviceName, deviceName, containingVariableDescription, operation);

							break;
					}
				}
			}
			else
			{
				bRet &= RestoreUDDBBackupInternal(deviceName, String.Empty, variableDescription, operation);
			}

			// Clean up all temporary files
			CleanUpRestoreFiles(deviceName, String.Empty, variableDescription, operation);

			return bRet;
		}

		#endregion

		#region private methods

		/// <summary>
		/// For each UDDB matrix block group, names a temp file after the parent group's path and
		/// the device names, deletes any older file of that name, and exports the group's BNV
		/// Generated variables into it.
		/// </summary>
		private static bool GenerateUDDBBackupInternal(string parentPlatformName, string subPlatformName, IVDVariableDescription variableDescription, VariableDescriptionOperation operation)
		{
			List<IVDBlockGroup> uddbBlockGroups = GetUDDBBlockGroups(variableDescription);

			foreach (var uddbBlockGroup in uddbBlockGroups)
			{
				string matrixPath = ((torneTec.Common.BasicVarDesc.IVDBlockGroup)uddbBlockGroup.Parent).PathName;
				// Slashes become "$$" so the path fits in a file name, e.g. "A/B" becomes "A$$B";
				// GetBackupFile reverses this.
				matrixPath = matrixPath.Replace("/", "$$");

				string backupName = String.Empty;
				switch (operation)
				{
					case VariableDescriptionOperation.Add:
						// Add backups end in the sub-platform name, e.g.
						// "BnExport$$$A$$B$$$Dev$$$Sub.vxf"; Reload backups end in the description
						// name instead.
						backupName = "BnExport$$$" + matrixPath + "$$$" + parentPlatformName + "$$$" + subPlatformName + ".vxf";
						break;
					case VariableDescriptionOperation.Reload:

						backupName = "BnExport$$$" + matrixPath + "$$$" + parentPlatformName + "$$$" + variableDescription.Information.Name + ".vxf";
						break;

					
				}

				string programBackupLocation = System.IO.Path.GetTempPath() + backupName;

				// Export the backup
				torneTec.Common.VDConverterManager.IVDConverterManager converterManager = new torneTec.Common.VDConverterManager.VDConverterManager();
				IVDImportExportOptions op = converterManager.GetConverterOptions(programBackupLocation, CMParserTypeConstants.cmptcExport, "");

				VariablesClass vars = new VariablesClass();
				GetBNVVariables(uddbBlockGroup, ref vars);

				// Removing the old file first means a group with no matching variables leaves no
				// file from an earlier run to be restored.
				if (File.Exists(programBackupLocation))
				{
					try
					{
						File.Delete(programBackupLocation);
					}
					catch (Exception)
					{
					}
				}

				if (vars.Count > 0)
					converterManager.Export(vars, programBackupLocation, op);
			}
			return true;
		}

		/// <summary>
		/// Repeatedly picks a backup file of the device not yet tried in this call; if its matrix
		/// path still exists in the description, the file is inserted with fixed VXF options and
		/// then deleted. Insert runs only when the converter returns VXF insert options; files
		/// whose path is missing stay on disk for CleanUpRestoreFiles.
		/// </summary>
		private static bool RestoreUDDBBackupInternal(string parentPlatformName, string platformName, IVDVariableDescription variableDescription, VariableDescriptionOperation operation)
		{
			string backupFile = null;
			string matrixPath = null;
			HashSet<string> triedFiles = new HashSet<string>();
			// Every matching backup file is restored, each one at most once per call.
			while (GetBackupFile(parentPlatformName, platformName, variableDescription.Information.Name, triedFiles, out backupFile, out matrixPath, operation))
			{
				string target = backupFile;
				triedFiles.Add(target);

				if (PathExistsInVariableDescription(variableDescription, matrixPath))
				{
					torneTec.Common.VDConverterManager.IVDConverterManager converterManager = new torneTec.Common.VDConverterManager.VDConverterManager();
					IVDImportExportOptions options = converterManager.GetConverterOptions(target, CMParserTypeConstants.cmptcInsert, "");

					// The restore always has to be as retain_all
					if (options != null && options is torneTec.Common.VXFConverter.IVDVXFInsertOptions)
					{
						(options as torneTec.Common.VXFConverter.IVDVXFInsertOptions).VXFInsertOptions = 208u;
						(options as torneTec.Common.VXFConverter.IVDVXFInsertOptions).VXFVariableStateOptions = 0u;
						converterManager.Insert((torneTec.Common.BasicVarDesc.VariableDescription)variableDescription, target, options);
					}

					// Make sure we delete the backup after the restore.
                    try
                    {
						File.Delete(target);
					}
					catch (Exception)
					{
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Deletes every backup file of the parent device in the temp folder, whatever its matrix
		/// path or last name part, ignoring files that cannot be deleted.
		/// </summary>
		public static void CleanUpRestoreFiles(string parentPlatformName, string platformName, IVDVariableDescription variableDescription, VariableDescriptionOperation operation)
		{
			string[] files = System.IO.Directory.GetFiles(System.IO.Path.GetTempPath(), "BnExport$$$*$$$" + parentPlatformName + "$$$*.vxf");
			if (files != null)
			{
				foreach (var file in files)
				{
					try
					{
						System.IO.File.Delete(file);
					}
					catch (Exception)
					{
						// Ignore any exception in case the file is still busy
					}
				}
			}
		}

		/// <summary>
		/// Returns the first file in the temp folder that matches the operation's name pattern, is
		/// not in skipFiles and splits into exactly seven parts; other operations than Add and
		/// Reload return false. Splitting on a captured "$$$" keeps the separators, so
		/// "BnExport$$$A$$B$$$Dev$$$Sub" gives BnExport, $$$, A$$B, $$$, Dev, $$$, Sub, and part 2
		/// turned back into "A/B" is the matrix path.
		/// </summary>
		private static bool GetBackupFile(string parentPlatformName, string platformName, string variableDescriptionName, ICollection<string> skipFiles, out string fileName, out string matrixPath, VariableDescriptionOperation operation)
		{
			string[] filesInTemp = null;
			switch (operation)
			{
				case VariableDescriptionOperation.Add:
					filesInTemp = System.IO.Directory.GetFiles(System.IO.Path.GetTempPath(), "BnExport$$$*$$$" + parentPlatformName + "$$$" + platformName + ".vxf");
					break;

				case VariableDescriptionOperation.Reload:
					filesInTemp = System.IO.Directory.GetFiles(System.IO.Path.GetTempPath(), "BnExport$$$*$$$" + parentPlatformName + "$$$" + variableDescriptionName + ".vxf");
					break;
			}

			if (filesInTemp != null)
            {
				foreach (var eachFile in filesInTemp)
				{
					if (skipFiles.Contains(eachFile))
						continue;

					var backupFileNameWithoutExt = System.IO.Path.GetFileNameWithoutExtension(eachFile);

					if (backupFileNameWithoutExt != null)
					{
						var splitName = System.Text.RegularExpressions.Regex.Split(backupFileNameWithoutExt, @"(\$\$\$)");
						if (splitName.Count() == 7)
						{
							string pathString = splitName[2];
							string nativeMatrixPath = pathString.Replace("$$", "/");
							fileName = eachFile;
							matrixPath = nativeMatrixPath;
							return true;
						}
					}
				}
			}
			fileName = String.Empty;
			matrixPath = String.Empty;
			return false;
		}

		/// <summary>
		/// Walks the slash-separated matrix path from the root node one subgroup at a time, e.g.
		/// "A/B" needs subgroup A under the root and B under A; a missing root, a null SubGroups or
		/// a null lookup at any step gives false.
		/// </summary>
		private static bool PathExistsInVariableDescription(IVDVariableDescription variableDescription, string matrixPath)
		{
			string[] subPaths = matrixPath.Split('/');
			bool exists = true;

			if (variableDescription.RootNode != null)
			{
				IVDBlockGroup temp = (IVDBlockGroup)variableDescription.RootNode;

				foreach (string path in subPaths)
				{
					if (temp.SubGroups != null)
					{
						temp = ((torneTec.Common.BasicVarDesc.IVDBlockGroups)temp.SubGroups).Item(path);
						if (temp != null)
							continue;
					}
					exists = false;
					break;
				}
			}
			else
			{
				exists = false;
			}
			return exists;
		}

		/// <summary>
		/// Overwrites deviceName only when a non-empty name is found, so otherwise the caller's
		/// value, null in the Add case, is kept.
		/// </summary>
		public static void GetDeviceName(IVDVariableDescription variableDescription, ref string deviceName)
		{
			string name = VariableDescriptionHelper.GetDeviceName(variableDescription);
			if (name != System.String.Empty)
			{
				deviceName = name;
			}
		}

		private static List<IVDBlockGroup> GetUDDBBlockGroups(IVDVariableDescription description)
		{
			List<IVDBlockGroup> descriptions = new List<IVDBlockGroup>();

			GetBlockGroupByDescription(description.RootNode, ref descriptions, "UDDB MatrixType");

			return descriptions;
		}

		/// <summary>
		/// Depth-first search; once a block group matches, its subgroups are not searched, so a
		/// match nested inside another match is not collected.
		/// </summary>
		private static void GetBlockGroupByDescription(IVDBlockGroup rootNode, ref List<IVDBlockGroup> blockGroups, string uddbType)
		{
			if (rootNode.DescriptionSafe != null && rootNode.Description == uddbType)
			{
				blockGroups.Add(rootNode);
				return;
			}

			foreach (IVDBlockGroup childNode in (IVDBlockGroups)rootNode.SubGroups)
			{
				GetBlockGroupByDescription(childNode, ref blockGroups, uddbType);
			}
		}

		/// <summary>
		/// Collects variables whose Description is exactly "BNV Generated" from this group and,
		/// recursively, from all of its subgroups.
		/// </summary>
		private static void GetBNVVariables(IVDBlockGroup blockGroup, ref VariablesClass vars)
		{
			foreach (IVDVariable var in (IVDVariables)blockGroup.Variables)
			{
				if (var.Description == "BNV Generated")
				{
					vars.Add(var);
				}
			}

			foreach (IVDBlockGroup childBlockGroup in (IVDBlockGroups)blockGroup.SubGroups)
			{
				GetBNVVariables(childBlockGroup, ref vars);
			}
		}

        #endregion
	}
}
