using System;
using System.IO;
using System.Linq;
using System.Text;
using torneTec.Common.BasicVarDesc;
using System.Xml.Serialization;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Helper;
using torneTec.BusNavigator.BusConfigurationDocument;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems.MP
{
    /// <summary>
    /// This class provides the interface to get relevant information to a variable description
    /// if it provides a bus topology for MicroAutoBox-2
    /// </summary>
    public class BnMPVariableDescription : torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Interfaces.INameable, torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Interfaces.ISaveable, Interfaces.IInternalVariableDescription
    {
        /// <summary>
        /// ID/name of the variable description (MemoryId)
        /// </summary>
        private string VariableDescriptionID;
        /// <summary>
        /// Platform name the variable description targets to
        /// </summary>
        private string platformName;
        /// <summary>
        /// Generic variable description: PlatformName+"GenericVarDescBn"
        /// </summary>
        private string displayName;
        /// <summary>
        /// Full qualified name: Filename
        /// </summary>
        private string storagedFileNameAndPath;
        /// <summary>
        /// Relative path (relative to the current save package
        /// </summary>
        private string storagePath;
        /// <summary>
        /// Type of the variable description (should only be VDVariableDescriptionTypeConstants.VD_DEVICE_DESCRIPTION
        /// </summary>
        private VDVariableDescriptionTypeConstants type;
        /// <summary>
        /// Full qualified file name to *.sdf or *.dvd 
        /// </summary>
        private string variableDescriptionFilePath;
        /// <summary>
        /// Is generic variable description or not
        /// </summary>
        private bool isGeneric;

        /// <summary>
        /// Constructor for non-generic variable description
        /// </summary>
        /// <param name="variableDescription">Variable description that provides the neccessary info</param>
        public BnMPVariableDescription(IVDVariableDescription variableDescription)
        {
            // Only this constructor sets VariableDescriptionID, and the generic constructor leaves
            // it null. PlatformName reads it only when platformName is null, which
            // Init(IVDVariableDescription) always makes so.
            VariableDescriptionID = variableDescription.Information.Name;
            storagedFileNameAndPath = String.Empty;
            displayName = String.Empty;
            storagePath = String.Empty;
            variableDescriptionFilePath = String.Empty;
            type = VDVariableDescriptionTypeConstants.VD_DEVICE_DESCRIPTION;
            isGeneric = false;
            Init(variableDescription);
        }

        /// <summary>
        /// Constructor for generic systemdesk bn variable description
        /// </summary>
        /// <param name="PlatformName"> The MicroAutoBox-2 type</param>
        public BnMPVariableDescription(String PlatformName)
        {
            storagedFileNameAndPath = String.Empty;
            displayName = String.Empty;
            storagePath = String.Empty;
            variableDescriptionFilePath = String.Empty;
            type = VDVariableDescriptionTypeConstants.VD_DEVICE_DESCRIPTION;
            isGeneric = true;
            Init(PlatformName);
        }

        /// <summary>
        /// Private method for non-generic systemdesk bn variable description initialization.
        /// </summary>
        /// <param name="variableDescription">The variable description</param>
        private void Init(IVDVariableDescription variableDescription)
        {
            // A null platformName makes the PlatformName getter look up the device name from
            // VariableDescriptionID on every read instead of returning a cached value.
            platformName = null;
            displayName = variableDescription.Information.Name;
            //Init the file name (filename will be displayname + trc)
            ProjectExperimentHelper.GetBackupFilePath(displayName, out storagedFileNameAndPath);
            //Init package storagepath for backup
            ProjectExperimentHelper.GetBackupStoragePath(displayName, out storagePath);
            // This path is read later by Configuration and BuildXMLForMP. The generic Init leaves
            // it empty.
            variableDescriptionFilePath = ProjectExperimentHelper.GetStoragedFile(variableDescription);
            type = variableDescription.Information.Type;
        }

        /// <summary>
        /// Private method for generic systemdesk bn variable description initialization.
        /// </summary>
        /// <param name="PlatformName"> The MicroAutoBox-2 type</param>
        private void Init(String PlatformName)
        {
            // A non-null platformName here is what PlatformName returns directly, without any
            // device lookup.
            platformName = PlatformName;
            displayName = PlatformName + "GenericVarDescBn";
            //Init the file name (filename will be displayname + trc)
            ProjectExperimentHelper.GetBackupFilePath(displayName, out storagedFileNameAndPath);
            //Init package storagepath for backup
            ProjectExperimentHelper.GetBackupStoragePath(displayName, out storagePath);
            // Empty for a generic description. Configuration on a generic instance
            // therefore builds the generic document instead of reading a file.
            variableDescriptionFilePath = "";
            type = VDVariableDescriptionTypeConstants.VD_DEVICE_DESCRIPTION;            
        }

        /// <summary>
        /// This property returns the xml file for the bus configuration.
        /// </summary>
        public string Configuration
        {
            // Only an IOException raised inside the try yields String.Empty. The StreamReader
            // constructor runs outside the try, so a missing or empty path throws to the caller.
            get
            {
                if (isGeneric)
                {
                    return BuildXMLForGeneric();
                }
                //Get stream to original sdf
                using (StreamReader fileHandle = new StreamReader(variableDescriptionFilePath))
                {
                    try
                    {
                        //Read content and parse it for information later on
                        String content = fileHandle.ReadToEnd();
                        // DSSystem parses the whole system description text. Its Master and Slaves
                        // drive which processors end up in the document.
                        DSSystem dsSystem = new DSSystem(content);

                        //Serialize!!
                        String path = Path.GetDirectoryName(variableDescriptionFilePath);
                        // The configuration files named in the system description are looked up in
                        // the same directory as that file.
                        return BuildXMLForSDF(path, dsSystem);
                    }
                    catch (IOException)
                    { /*no exception handling*/ }
                }
                return String.Empty;
            }
        }

        /// <summary>
        /// This property returns the platform name for this bus variable description.
        /// </summary>
        public string PlatformName
        {
            get
            {                
                //Return the cached values
                if (platformName != null)
                {
                    return platformName;
                }
                //This variable description is NOT generic
                return PlatformManagementHelper.GetDeviceName(VariableDescriptionID);
            }
        }

        /// <summary>
        /// This property returns the displayed name for this bus variable description.
        /// </summary>
        public string DisplayName
        {
            get
            {                          
                return displayName;                
            }
        }

        /// <summary>
        /// This property returns the bus variable description.
        /// </summary>
        public IVDVariableDescription VariableDescription
        {
            get
            {
                DatabaseManager manager = new DatabaseManagerClass();
                //Get original, saved variable description from the database
                return manager.CurrentDatabase.VariableDescriptions.Item(DisplayName);
            }
        }

        /// <summary>
        /// This method deletes the bus variable description.
        /// </summary>
        public void Delete()
        {
            //Mark backup to remove: Do not save on application close if variable description was removed before
            ProjectExperimentHelper.MarkBackupToBeRemoved(this.storagePath);
        }

        /// <summary>
        /// Returns the serialized string for the bus configuration from the information the converted system description
        /// contains.
        /// </summary>
        /// <param name="Path">Path to processor configuration files (can, lin, ...)</param>
        /// <param name="dsSystem">Container for the information from parsing the system description.</param>
        /// <returns>Serialized bus configuration</returns>
        private String BuildXMLForSDF(String Path, DSSystem dsSystem)
        {            
            //return empty if nothing to do at all
            bool result = false;
            // This first pass only decides whether any processor has at least one CAN, LIN or
            // FlexRay file on disk. Without one, an empty string is returned instead of a document
            // with no processors.
            if (File.Exists(Path + "//" + dsSystem.Master.CANConfigurationFile) ||
                File.Exists(Path + "//" + dsSystem.Master.LINConfigurationFile) ||
                File.Exists(Path + "//" + dsSystem.Master.FLXConfigurationFile))
            {
                result = true;
            }
            foreach (Processor processor in dsSystem.Slaves)
            {
                if (File.Exists(Path + "//" + processor.CANConfigurationFile) ||
                File.Exists(Path + "//" + processor.LINConfigurationFile) ||
                File.Exists(Path + "//" + processor.FLXConfigurationFile))
                {
                    result = true;
                    // One processor with a file is enough, so the remaining slaves are not
                    // checked.
                    break;
                }
            }
            if (!result)
            {
                return String.Empty;
            }
            //Create new bus configuration manually and serialize it
            BNVBaseConfig config = new BNVBaseConfig();
            // The destination is the project backup folder from storagePath, so Save and Delete
            // act on the same place this document points to.
            config.DestinationFileName = "BusConfiguration.xml";
            config.DestinationPath = storagePath;
            // Both branches build the same name, so SystemType does not change the output.
            if ((int)dsSystem.SystemType == (int)SystemType.RapidProDirect)
            {
                config.Name = "System [" + PlatformName + "]";
            }
            else
            {
                config.Name = "System [" + PlatformName + "]";
            }
            config.Processor = new ProcessorCollection();

            //==============================================            
            //Fill in the master processor, but only, if this processor is really used, means that a configuration
            //file exists for it!!!
            if (File.Exists(Path + "//" + dsSystem.Master.CANConfigurationFile) ||
                File.Exists(Path + "//" + dsSystem.Master.LINConfigurationFile) ||
                File.Exists(Path + "//" + dsSystem.Master.FLXConfigurationFile))
            {


                // The master is added only if one of its files exists, and it goes in first with
                // IsMaster true. Slaves follow in the order of dsSystem.Slaves.
                BusConfigurationDocument.Processor cp = new BusConfigurationDocument.Processor();
                // The name joins the sub-platform and the processor name, for example "X [P1]" for
                // sub-platform X and processor P1.
                cp.Name = GetSubPlatformForProcessor(dsSystem.Master) + " [" + dsSystem.Master.Name + "]";
                cp.PlatformName = GetSubPlatformForProcessor(dsSystem.Master);
                cp.ID = dsSystem.Master.Name;
                cp.IsMaster = true;
                cp.Configuration = new ConfigurationCollection();
                BuildXMLForProcessor(Path, dsSystem.Master, cp);
                config.Processor.Add(cp);
            }
            //==============================================



            foreach (Processor processor in dsSystem.Slaves)
            {
                //A processor may not be part of the configuration, if there is no 
                //configuration at all.
                string canFile = Path + "//" + processor.CANConfigurationFile;
                // These files are checked again inside BuildXMLForProcessor. A processor with
                // files on disk whose buses are missing from the variable description gets an
                // empty Configuration collection.
                string linFile = Path + "//" + processor.LINConfigurationFile;
                string flxFile = Path + "//" + processor.FLXConfigurationFile;
                //check existance of config files
                if (File.Exists(canFile) || File.Exists(linFile) || File.Exists(flxFile))
                {
                    BusConfigurationDocument.Processor cp = new BusConfigurationDocument.Processor();
                    cp.Name = GetSubPlatformForProcessor(processor) + " [" + processor.Name + "]";
                    cp.PlatformName = GetSubPlatformForProcessor(processor);
                    cp.ID = processor.Name;
                    cp.IsMaster = false;
                    cp.Configuration = new ConfigurationCollection();
                    BuildXMLForProcessor(Path, processor, cp);
                    config.Processor.Add(cp);
                }
            }

            // A cached serializer is used because building an XmlSerializer for a type is costly.
            XmlSerializer serializer = XMLSerializerCache.Instance.GetSerializer(typeof(BNVBaseConfig));

            //make StringWriter for UTF-8
            using (StringWriterWithEncoding stringWriter = new StringWriterWithEncoding(Encoding.UTF8))
            {
                //serialize xml to string
                serializer.Serialize(stringWriter, config);
                //return serialized xml
                return stringWriter.ToString();
            }
        }

        /// <summary>
        /// Returns partial configuration xml for sdf importer for a processor.
        /// </summary>
        /// <param name="Path">Path to processor configuration files (can, lin, ...)</param>
        /// <param name="processor">A system description's processor.</param>
        /// <param name="bcprocessor">Container for configuration files.</param>
        private void BuildXMLForProcessor(String Path, Processor processor, BusConfigurationDocument.Processor bcprocessor)
        {
            //-------------
            //add CAN-configurations

            try
            {
                // A bus is added only if its file exists and the matching subgroup is present in
                // the variable description. Any exception skips just this bus, and the other buses
                // are still tried.
                if (File.Exists(Path + "//" + processor.CANConfigurationFile) && DoesSubGroupExist("CAN", processor.ApplicationFile))
                {
                    // add can configurations
                    Configuration configuration = new Configuration();
                    configuration.BusType = ConfigurationBusType.CAN;
                    configuration.SourcePath = Path;
                    configuration.SourceFileName = processor.CANConfigurationFile;
                    // The validation schema for each bus type comes from the Adapter singleton.
                    configuration.ValidationFilePath = Adapter.Instance.CANXsdFile;
                    bcprocessor.Configuration.Add(configuration);
                }
            }
            catch (Exception)
            {
            }


            //-------------
            //add LIN-configurations

            try
            {
                if (File.Exists(Path + "//" + processor.LINConfigurationFile) && DoesSubGroupExist("LIN", processor.ApplicationFile))
                {
                    // add LIN configurations
                    Configuration configuration = new Configuration();
                    configuration.BusType = ConfigurationBusType.LIN;
                    configuration.SourcePath = Path;
                    configuration.SourceFileName = processor.LINConfigurationFile;
                    configuration.ValidationFilePath = Adapter.Instance.LINXsdFile;
                    bcprocessor.Configuration.Add(configuration);
                }
            }
            catch (Exception)
            {
            }


            //-------------
            //add FLXConfigurations

            try
            {
                if (File.Exists(Path + "//" + processor.FLXConfigurationFile) && DoesSubGroupExist("FlexRay", processor.ApplicationFile))
                {
                    // add flx configurations
                    Configuration configuration = new Configuration();
                    configuration.BusType = ConfigurationBusType.FlexRay;
                    configuration.SourcePath = Path;
                    configuration.SourceFileName = processor.FLXConfigurationFile;
                    configuration.ValidationFilePath = Adapter.Instance.FLXXsdFile;
                    bcprocessor.Configuration.Add(configuration);
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Returns true only if the child description named after the application file (with
        /// extension .trc) has BusSystems/&lt;subgroup&gt; under its root. Every lookup failure,
        /// including a root that is not an IVDBlockGroup, gives false.
        /// </summary>
        private bool DoesSubGroupExist(String subgroup, String applicationFile)
        {
            bool retVal = false;
            // For example, "app.x" becomes "app.trc".
            string variableDescriptionName = Path.GetFileNameWithoutExtension(applicationFile) + ".trc";
            try
            {
                IVDVariableDescriptionGroup group = null;
                // VariableDescription opens a new DatabaseManagerClass and looks up DisplayName on
                // every read.
                group = this.VariableDescription as IVDVariableDescriptionGroup;
                if (group != null)
                {
                    IVDVariableDescription vardesc = null;
                    vardesc = group.VariableDescriptions.Item(variableDescriptionName);
                    if (vardesc != null)
                    {
                        IVDBlockGroup RootSubGroup = null;
                        RootSubGroup = (vardesc.RootNode as IVDBlockGroup).SubGroups.Item("BusSystems");
                        if (RootSubGroup != null)
                        {
                            IVDBlockGroup BusSubGroup = null;
                            BusSubGroup = RootSubGroup.SubGroups.Item(subgroup);
                            if (BusSubGroup != null)
                            {
                                retVal = true;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return retVal;
        }

        /// <summary>
        /// Returns the name of the variable description.
        /// </summary>
        public string Name
        {
            get
            {
                return DisplayName;
            }
        }

        /// <summary>
        /// This method saves the bus variable description.
        /// </summary>
        public void Save()
        {
            //Save
            //Structure within the availility destination will be like this:
            ///PackageName/BusNavigator/VariableDescriptions/<ProjektPath>+<VariableName>+Dir
            //With VariableDescription = <ProjektPath>+<VariableName>+Dir.trc
            ProjectExperimentHelper.Save(this.storagePath, this.storagedFileNameAndPath, this.DisplayName);
        }

        /// <summary>
        /// If no child's related file matches the processor's application file, the result is the
        /// device name of the last child visited, not PlatformName. PlatformName is kept only when
        /// there is no group or the group has no children.
        /// </summary>
        private string GetSubPlatformForProcessor(Processor processor)
        {
            string returnValue = PlatformName;
            // Each VariableDescription access repeats the database lookup, so this property is
            // read twice before the loop runs.
            if (VariableDescription is IVDVariableDescriptionGroup)
            {
                foreach (IVDVariableDescription vd in (VariableDescription as IVDVariableDescriptionGroup).VariableDescriptions)
                {
                    bool gotOne = false;
                    foreach (IVDRelatedFile file in vd.RelatedFiles)
                    {
                        // Only file names are compared, ignoring case and directories.
                        if (Path.GetFileName(file.FilePathName).Equals(processor.ApplicationFile, StringComparison.InvariantCultureIgnoreCase))
                        {
                            gotOne = true;
                            break;
                        }
                    }
                    if (gotOne)
                    {
                        returnValue = PlatformManagementHelper.GetDeviceName(vd);
                        break;
                    }
                    // This runs for every child that does not match, so the value left over when
                    // the loop ends is the last child's device name.
                    returnValue = PlatformManagementHelper.GetDeviceName(vd);
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Returns serialized bus configuration for a generic bn svd.
        /// </summary>        
        private String BuildXMLForGeneric()
        {
            // This builds a fixed document with one master "[Host]" processor and one CAN entry
            // whose paths are all empty, so no file is read.
            BNVBaseConfig config = new BNVBaseConfig();
            config.Name = "System [" + PlatformName + "]";
            config.DestinationFileName = "BusConfiguration.xml";
            config.DestinationPath = storagePath;

            config.Processor = new ProcessorCollection();
            BusConfigurationDocument.Processor cp = new BusConfigurationDocument.Processor();
            cp.Name = PlatformName + " [Host]";
            cp.PlatformName = PlatformName;
            // "[Host]" stands in for a processor name, which this description does not have.
            cp.ID = "[Host]";
            cp.IsMaster = true;
            cp.Configuration = new ConfigurationCollection();
            Configuration c = new Configuration();
            c.BusType = ConfigurationBusType.CAN;
            c.SourcePath = "";
            c.SourceFileName = "";
            c.ValidationFilePath = "";
            cp.Configuration.Add(c);
            config.Processor.Add(cp);

            XmlSerializer serializer = XMLSerializerCache.Instance.GetSerializer(typeof(BNVBaseConfig));

            //make StringWriter for UTF-8
            using (StringWriterWithEncoding stringWriter = new StringWriterWithEncoding(Encoding.UTF8))
            {
                //serialize xml to string
                serializer.Serialize(stringWriter, config);
                //return serialized xml
                return stringWriter.ToString();
            }
        }

        /// <summary>
        /// Returns serialized bus configuration referring to the variable description file.
        /// </summary>        
        private String BuildXMLForMP()
        {
            // Same layout as the generic document, except the CAN entry points at the variable
            // description file itself rather than at separate bus files.
            BNVBaseConfig config = new BNVBaseConfig();
            config.Name = "System [" + PlatformName + "]";
            config.DestinationFileName = "BusConfiguration.xml";
            config.DestinationPath = storagePath;

            config.Processor = new ProcessorCollection();
            BusConfigurationDocument.Processor cp = new BusConfigurationDocument.Processor();
            cp.Name = PlatformName + " [Host]";
            cp.PlatformName = PlatformName;
            cp.ID = "[Host]";
            cp.IsMaster = true;
            cp.Configuration = new ConfigurationCollection();
            Configuration c = new Configuration();
            c.BusType = ConfigurationBusType.CAN;
            // With an empty variableDescriptionFilePath, GetDirectoryName throws an
            // ArgumentException, so this needs the non-generic constructor.
            c.SourcePath = Path.GetDirectoryName(variableDescriptionFilePath);
            c.SourceFileName = Path.GetFileName(variableDescriptionFilePath);
            c.ValidationFilePath = "";

            cp.Configuration.Add(c);
            config.Processor.Add(cp);

            XmlSerializer serializer = XMLSerializerCache.Instance.GetSerializer(typeof(BNVBaseConfig));

            //make StringWriter for UTF-8
            using (StringWriterWithEncoding stringWriter = new StringWriterWithEncoding(Encoding.UTF8))
            {
                //serialize xml to string
                serializer.Serialize(stringWriter, config);
                //return serialized xml
                return stringWriter.ToString();
            }
        }

        public bool IsGeneric
        {
            get
            {
                return isGeneric;
            }
        }
    }
}
