/*
 * Wraps one variable description, or a generic placeholder for a named platform, and turns it into
 * a serialized bus configuration document. The constructor fixes which kind it is and calls the
 * matching Init overload, which fills the display name, the backup paths from
 * ProjectExperimentHelper and, for the non-generic kind, the stored file path. Configuration then
 * builds a BNVBaseConfig with a single master "[Host]" processor holding one FLX entry and
 * serializes it as UTF-8 through a cached XmlSerializer. BuildXMLForSDF is a multi-processor
 * variant driven by which per-processor CAN, LIN and FLX files exist on disk. Save and Delete hand
 * the backup storage path to ProjectExperimentHelper.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Xsl;

using torneTec.BusNavigator;
using torneTec.BusNavigator.Common;
using torneTec.BusNavigator.Common.PlatformInformation;
using torneTec.BusNavigator.Common.PlatformServices;
using torneTec.BusNavigator.Automation.Internal;
using torneTec.BusNavigator.Interfaces;
using torneTec.BusNavigator.Interfaces.BusInterfaces;
using torneTec.BusNavigator.Interfaces.Helper;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Helper;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems.FlexRay
{
	/// <summary>
	/// This class is the VariableDescriptionHandler for the FlexRay part.
	/// </summary>
	public class BnFlexRayVariableDescription : torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Interfaces.INameable, torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Interfaces.ISaveable, torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Interfaces.IInternalVariableDescription
	{
		#region members

		/// <summary>
		/// Name of the wrapped description, used by PlatformName to look up the device name; the
		/// generic constructor leaves it null.
		/// </summary>
		private string VariableDescriptionID;
		/// <summary>
		/// Set only for generic descriptions; while it is null, PlatformName derives the name from
		/// VariableDescriptionID instead.
		/// </summary>
		private string platformName;
		private string displayName;
		/// <summary>
		/// Backup file path from ProjectExperimentHelper, keyed by the display name and passed on
		/// by Save.
		/// </summary>
		private string storagedFileNameAndPath;
		/// <summary>
		/// Backup storage folder, also keyed by the display name; it becomes DestinationPath of
		/// every generated document and is what Delete marks for removal.
		/// </summary>
		private string storagePath;
		private torneTec.Common.BasicVarDesc.VDVariableDescriptionTypeConstants type;
		/// <summary>
		/// Path of the stored description file, split into folder and file name by
		/// BuildXMLForFlexRay; empty for generic descriptions.
		/// </summary>
		private string variableDescriptionFilePath;
		/// <summary>
		/// Chooses which builder Configuration uses.
		/// </summary>
		private bool isGeneric;

		#endregion members

		#region constructors

		//creates a BnFlexRayVariableDescription for an existing variable description in the UDDB
		public BnFlexRayVariableDescription(torneTec.Common.BasicVarDesc.IVDVariableDescription variableDescription)
		{
			// The defaults below are overwritten by Init, which reads the display name and type
			// from the same description.
			VariableDescriptionID = variableDescription.Information.Name;
			storagedFileNameAndPath = String.Empty;
			displayName = String.Empty;
			storagePath = String.Empty;
			variableDescriptionFilePath = String.Empty;
			type = torneTec.Common.BasicVarDesc.VDVariableDescriptionTypeConstants.vdVariableDescriptionTypeConfigurationData;
			isGeneric = false;
			Init(variableDescription);
		}

		//creates a generic BnFlexRayVariableDescription for the given platform
		public BnFlexRayVariableDescription(string PlatformName)
		{
			// VariableDescriptionID stays null here; PlatformName does not reach it because Init
			// sets platformName.
			storagedFileNameAndPath = String.Empty;
			displayName = String.Empty;
			storagePath = String.Empty;
			variableDescriptionFilePath = String.Empty;
			type = torneTec.Common.BasicVarDesc.VDVariableDescriptionTypeConstants.vdVariableDescriptionTypeConfigurationData;
			isGeneric = true;
			Init(PlatformName);
		}

		#endregion constructors

		#region public methods

		#region properties

		//returns the generated xml-configuration for this DescriptionHandler
		public string Configuration
		{
			get
			{
				// Non-generic descriptions point the FLX entry at the stored file; generic ones
				// emit an entry with empty paths.
				if (!isGeneric)
				{
					return BuildXMLForFlexRay();
				}
                else 
                
                {
                    return BuildXMLForGeneric();
                }
			}
		}

		//returns whether this description is a generic one
		public bool IsGeneric
        {
			get
            {
				return isGeneric;
            }
        }

		//returns the platformName for this description
		public string PlatformName
		{
			get
			{
				if (platformName != null)
				{
					return platformName;
				}
				// Falls back to the device name looked up from the description name.
				return torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Helper.PlatformManagementHelper.GetDeviceName(VariableDescriptionID);
			}
		}

		//returns the displayname for this description
		public string DisplayName
		{
			get
			{
				return displayName;
			}
		}

		//returns the DescriptionID as an IVariableDescription
		public torneTec.Common.BasicVarDesc.IVDVariableDescription VariableDescription
		{
			get
			{
				// A new DatabaseManager is created on every access and the current database is
				// searched by DisplayName, so the result follows the database state at call time
				// and nothing is kept between calls.
				torneTec.Common.BasicVarDesc.DatabaseManager databaseManager = new torneTec.Common.BasicVarDesc.DatabaseManager();
				return databaseManager.CurrentDatabase.VariableDescriptions.Item(DisplayName);
			}
		}

		#endregion properties

		//deletes this description if possible (backup, temporary files...)
		public void Delete()
		{
			// Only marks the backup folder; nothing is deleted in this call.
			ProjectExperimentHelper.MarkBackupToBeRemoved(this.storagePath);
		}

		#endregion public methods

		#region private methods

		/// <summary>
		/// Returns an empty string when neither the master nor any slave has an existing CAN, LIN
		/// or FLX file under Path; otherwise it adds one processor per processor that has at least
		/// one such file, the master first. Paths are built as Path + "//" + file name, e.g.
		/// "C:\cfg" and "a.xml" give "C:\cfg//a.xml".
		/// </summary>
		private string BuildXMLForSDF(string Path, torneTec.BusNavigator.Common.PlatformInformation.DSSystem dsSystem)
		{
			bool shouldCreateXML = false;
			if (File.Exists(Path + "//" + dsSystem.Master.CANConfigurationFile) || File.Exists(Path + "//" + dsSystem.Master.LINConfigurationFile) || File.Exists(Path + "//" + dsSystem.Master.FLXConfigurationFile))
			{
				shouldCreateXML = true;
			}

			// The first slave with any existing file is enough to go on, so the loop stops there.
			foreach (Processor processor in dsSystem.Slaves)
			{
				if (File.Exists(Path + "//" + processor.CANConfigurationFile) || File.Exists(Path + "//" + processor.LINConfigurationFile) || File.Exists(Path + "//" + processor.FLXConfigurationFile))
				{
					shouldCreateXML = true;
					break;
				}
			}

			if (!shouldCreateXML)
			{
				return String.Empty;
			}

			//Create the BNV XML File for this system

			torneTec.BusNavigator.BusConfigurationDocument.BNVBaseConfig bnvBaseconfig = new torneTec.BusNavigator.BusConfigurationDocument.BNVBaseConfig();
			bnvBaseconfig.DestinationFileName = "BusConfiguration.xml";
			bnvBaseconfig.DestinationPath = this.storagePath;
			// Mixed and other system types get the same document name.
			if (dsSystem.SystemType == DSSystemType.ST_MIXED)
			{
				bnvBaseconfig.Name = "System [" + this.PlatformName + "]";
			}
			else
			{
				bnvBaseconfig.Name = "System [" + this.PlatformName + "]";
			}
			bnvBaseconfig.Processor = new torneTec.BusNavigator.BusConfigurationDocument.ProcessorCollection();

			// The master check is repeated because the flag above may have been set by a slave
			// alone; in that case the master is left out of the document.
			if (File.Exists(Path + "//" + dsSystem.Master.CANConfigurationFile) || File.Exists(Path + "//" + dsSystem.Master.LINConfigurationFile) || File.Exists(Path + "//" + dsSystem.Master.FLXConfigurationFile))
			{
				torneTec.BusNavigator.BusConfigurationDocument.Processor processor = new torneTec.BusNavigator.BusConfigurationDocument.Processor();
				// The name combines sub-platform and processor name, e.g. sub-platform "Sub" and
				// processor "P1" give "Sub [P1]"; the processor name alone becomes the ID.
				processor.Name = GetSubPlatformForProcessor(dsSystem.Master) + " [" + dsSystem.Master.Name + "]";
				processor.PlatformName = GetSubPlatformForProcessor(dsSystem.Master);
				processor.ID = dsSystem.Master.Name;
				processor.IsMaster = true;
				processor.Configuration = new torneTec.BusNavigator.BusConfigurationDocument.ConfigurationCollection();
				BuildXMLForProcessor(Path, dsSystem.Master, processor);
				bnvBaseconfig.Processor.Add(processor);
			}

			foreach (Processor currentProcessor in dsSystem.Slaves)
			{
				string canFileName = Path + "//" + currentProcessor.CANConfigurationFile;
				string linFileName = Path + "//" + currentProcessor.LINConfigurationFile;
				string flxFileName = Path + "//" + currentProcessor.FLXConfigurationFile;

				if (File.Exists(canFileName) || File.Exists(linFileName) || File.Exists(flxFileName))
				{
					torneTec.BusNavigator.BusConfigurationDocument.Processor processor = new torneTec.BusNavigator.BusConfigurationDocument.Processor();
					processor.Name = GetSubPlatformForProcessor(currentProcessor) + " [" + currentProcessor.Name + "]";
					processor.PlatformName = GetSubPlatformForProcessor(currentProcessor);
					processor.ID = currentProcessor.Name;
					processor.IsMaster = false;
					processor.Configuration = new torneTec.BusNavigator.BusConfigurationDocument.ConfigurationCollection();
					BuildXMLForProcessor(Path, currentProcessor, processor);
					bnvBaseconfig.Processor.Add(processor);
				}
			}

			// The serializer is taken from a shared cache rather than built per call; the writer
			// is created for UTF-8 and its collected text is returned.
			System.Xml.Serialization.XmlSerializer ser = torneTec.BusNavigator.BusConfigurationDocument.XMLSerializerCache.Instance.GetSerializer(typeof(torneTec.BusNavigator.BusConfigurationDocument.BNVBaseConfig));
			torneTec.BusNavigator.BusConfigurationDocument.StringWriterWithEncoding sw = new torneTec.BusNavigator.BusConfigurationDocument.StringWriterWithEncoding(System.Text.Encoding.UTF8);

			ser.Serialize(sw, bnvBaseconfig);
			return sw.ToString();
		}

		/// <summary>
		/// Adds one Configuration per bus file that exists under Path, each pointing back at Path
		/// and the file name and carrying the adapter's schema path for that bus type. Each bus
		/// sits in its own try block, so an exception for one bus leaves the entries for the others
		/// in place and is not passed to the caller.
		/// </summary>
		private void BuildXMLForProcessor(string Path, torneTec.BusNavigator.Common.PlatformInformation.Processor processor,
		                                  torneTec.BusNavigator.BusConfigurationDocument.Processor bcprocessor)
		{
			try
			{
				if (File.Exists(Path + "//" + processor.CANConfigurationFile))
				{
					torneTec.BusNavigator.BusConfigurationDocument.Configuration configuration = new torneTec.BusNavigator.BusConfigurationDocument.Configuration();
					configuration.BusType = BusConfigurationDocument.ConfigurationBusType.CAN;
					configuration.SourcePath = Path;
					configuration.SourceFileName = processor.CANConfigurationFile;
					configuration.ValidationFilePath = ((torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Adapter.Instance).CANXsdFile);
					bcprocessor.Configuration.Add(configuration);
				}
			}
			catch (Exception)
			{
			}

			try
			{
				if (File.Exists(Path + "//" + processor.LINConfigurationFile))
				{
					torneTec.BusNavigator.BusConfigurationDocument.Configuration configuration = new torneTec.BusNavigator.BusConfigurationDocument.Configuration();
					configuration.BusType = BusConfigurationDocument.ConfigurationBusType.LIN;
					configuration.SourcePath = Path;
					configuration.SourceFileName = processor.LINConfigurationFile;
					configuration.ValidationFilePath = ((torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Adapter.Instance).LINXsdFile);
					bcprocessor.Configuration.Add(configuration);
				}
			}
			catch (Exception)
			{
			}

			try
			{
				if (File.Exists(Path + "//" + processor.FLXConfigurationFile))
				{
					torneTec.BusNavigator.BusConfigurationDocument.Configuration configuration = new torneTec.BusNavigator.BusConfigurationDocument.Configuration();
					configuration.BusType = BusConfigurationDocument.ConfigurationBusType.FLX;
					configuration.SourcePath = Path;
					configuration.SourceFileName = processor.FLXConfigurationFile;
					configuration.ValidationFilePath = ((torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Adapter.Instance).FLXXsdFile);
					bcprocessor.Configuration.Add(configuration);
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Same value as DisplayName.
		/// </summary>
		public string Name
		{
			get { return DisplayName; }
		}

		public void Save()
		{
			// Hands the backup folder, the backup file path and the display name to
			// ProjectExperimentHelper.
			ProjectExperimentHelper.Save(storagePath, storagedFileNameAndPath, DisplayName);
		}

		/// <summary>
		/// Starts from PlatformName and, for a description group, walks its members looking for one
		/// whose related files include the processor's CAN file, compared by file name only and
		/// case-insensitively. The first match sets the result and ends the search; without any
		/// match the result is the device name of the last member, because every miss overwrites it
		/// as well. For a single description PlatformName is returned unchanged.
		/// </summary>
		private string GetSubPlatformForProcessor(Processor processor)
		{
			string subPlatform = this.PlatformName;
			// VariableDescription queries the database again on each access, here and again in the
			// loop head.
			if (VariableDescription is torneTec.Common.BasicVarDesc.IVDVariableDescriptionGroup)
			{
				foreach (torneTec.Common.BasicVarDesc.IVDVariableDescription variableDescription in ((torneTec.Common.BasicVarDesc.IVDVariableDescriptionGroup)this.VariableDescription).VariableDescriptions)
				{
					// find variable description with matching can file
					bool fileMatch = false;
					foreach (torneTec.Common.BasicVarDesc.IVDRelatedFile file in variableDescription.RelatedFiles)
					{
						if (System.IO.Path.GetFileName(file.FilePathName).Equals(processor.CANConfigurationFile, StringComparison.InvariantCultureIgnoreCase))
						{
							fileMatch = true;
							break;
						}
					}

					if (fileMatch)
					{
						subPlatform = torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Helper.PlatformManagementHelper.GetDeviceName(variableDescription);
						break;
					}
					else
					{
						subPlatform = torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Helper.PlatformManagementHelper.GetDeviceName(variableDescription);
					}
				}
			}
			return subPlatform;
		}

		/// <summary>
		/// Same document shape as BuildXMLForFlexRay, but the single FLX entry has empty source
		/// path, file name and validation path.
		/// </summary>
		private string BuildXMLForGeneric()
		{
			//Create the BNV XML File for the Generic Systems Selector

			torneTec.BusNavigator.BusConfigurationDocument.BNVBaseConfig bnvBaseconfig = new torneTec.BusNavigator.BusConfigurationDocument.BNVBaseConfig();
			bnvBaseconfig.Name = "System [" + this.PlatformName + "]";
			bnvBaseconfig.DestinationFileName = "BusConfiguration.xml";
			bnvBaseconfig.DestinationPath = this.storagePath;
			bnvBaseconfig.Processor = new torneTec.BusNavigator.BusConfigurationDocument.ProcessorCollection();

			torneTec.BusNavigator.BusConfigurationDocument.Processor processor = new torneTec.BusNavigator.BusConfigurationDocument.Processor();
			// Host processor: its name is the platform followed by " [Host]", its ID is "[Host]",
			// and it is the master.
			processor.Name = this.PlatformName + " [Host]";
			processor.PlatformName = this.PlatformName;
			processor.ID = "[Host]";
			processor.IsMaster = true;
			processor.Configuration = new torneTec.BusNavigator.BusConfigurationDocument.ConfigurationCollection();
			
			torneTec.BusNavigator.BusConfigurationDocument.Configuration configuration = new torneTec.BusNavigator.BusConfigurationDocument.Configuration();
			configuration.BusType = BusConfigurationDocument.ConfigurationBusType.FLX;
			configuration.SourcePath = "";
			configuration.SourceFileName = "";
			configuration.ValidationFilePath = "";
			processor.Configuration.Add(configuration);

			bnvBaseconfig.Processor.Add(processor);

			System.Xml.Serialization.XmlSerializer ser = torneTec.BusNavigator.BusConfigurationDocument.XMLSerializerCache.Instance.GetSerializer(typeof(torneTec.BusNavigator.BusConfigurationDocument.BNVBaseConfig));
			torneTec.BusNavigator.BusConfigurationDocument.StringWriterWithEncoding sw = new torneTec.BusNavigator.BusConfigurationDocument.StringWriterWithEncoding(System.Text.Encoding.UTF8);

			ser.Serialize(sw, bnvBaseconfig);
			return sw.ToString();
		}

		/// <summary>
		/// Builds one master host processor with one FLX entry pointing at the stored description
		/// file.
		/// </summary>
		private string BuildXMLForFlexRay()
		{
            // Create the BNV XML File for this system

            torneTec.BusNavigator.BusConfigurationDocument.BNVBaseConfig bnvBaseconfig = new torneTec.BusNavigator.BusConfigurationDocument.BNVBaseConfig();
			bnvBaseconfig.Name = "System [" + this.PlatformName + "]";
			bnvBaseconfig.DestinationFileName = "BusConfiguration.xml";
			bnvBaseconfig.DestinationPath = this.storagePath;
			bnvBaseconfig.Processor = new torneTec.BusNavigator.BusConfigurationDocument.ProcessorCollection();

			torneTec.BusNavigator.BusConfigurationDocument.Processor processor = new torneTec.BusNavigator.BusConfigurationDocument.Processor();
			processor.Name = this.PlatformName + " [Host]";
			processor.PlatformName = this.PlatformName; 
			processor.ID = "[Host]"; 
			processor.IsMaster = true;
			processor.Configuration = new torneTec.BusNavigator.BusConfigurationDocument.ConfigurationCollection();

			torneTec.BusNavigator.BusConfigurationDocument.Configuration configuration = new torneTec.BusNavigator.BusConfigurationDocument.Configuration();
			configuration.BusType = BusConfigurationDocument.ConfigurationBusType.FLX;
			// Splits the stored path, e.g. "C:\vd\x.xml" into source path "C:\vd" and file name
			// "x.xml".
			configuration.SourcePath = System.IO.Path.GetDirectoryName(variableDescriptionFilePath);
			configuration.SourceFileName = System.IO.Path.GetFileName(variableDescriptionFilePath);
			// No schema path is set for this entry.
			configuration.ValidationFilePath = "";
			processor.Configuration.Add(configuration);

			bnvBaseconfig.Processor.Add(processor);

			System.Xml.Serialization.XmlSerializer ser = torneTec.BusNavigator.BusConfigurationDocument.XMLSerializerCache.Instance.GetSerializer(typeof(torneTec.BusNavigator.BusConfigurationDocument.BNVBaseConfig));
			torneTec.BusNavigator.BusConfigurationDocument.StringWriterWithEncoding sw = new torneTec.BusNavigator.BusConfigurationDocument.StringWriterWithEncoding(System.Text.Encoding.UTF8);

			ser.Serialize(sw, bnvBaseconfig);
			return sw.ToString();
		}

		
		/// <summary>
		/// Clears platformName so PlatformName is derived from the description name, and takes the
		/// type from the description itself.
		/// </summary>
		private void Init(torneTec.Common.BasicVarDesc.IVDVariableDescription variableDescription)
		{
			platformName = null;
			displayName = variableDescription.Information.Name;
			// Both backup paths are keyed by the display name, so two descriptions with the same
			// name get the same paths.
			ProjectExperimentHelper.GetBackupFilePath(displayName, out storagedFileNameAndPath);
			ProjectExperimentHelper.GetBackupStoragePath(displayName, out storagePath);
			variableDescriptionFilePath = ProjectExperimentHelper.GetStoragedFile(variableDescription);
			type = variableDescription.Information.Type;
		}

		/// <summary>
		/// The generic display name is the platform name plus a fixed suffix, e.g. "P" gives
		/// "PGenericVarDescBn", and that name also keys the backup paths.
		/// </summary>
		private void Init(string PlatformName)
		{
			platformName = PlatformName;
			displayName = PlatformName + "GenericVarDescBn";
			ProjectExperimentHelper.GetBackupFilePath(displayName, out storagedFileNameAndPath);
			ProjectExperimentHelper.GetBackupStoragePath(displayName, out storagePath);
			// A generic description has no stored file.
			variableDescriptionFilePath = "";
			type = torneTec.Common.BasicVarDesc.VDVariableDescriptionTypeConstants.vdVariableDescriptionTypeConfigurationData;
		}

		#endregion private methods
	}
}
