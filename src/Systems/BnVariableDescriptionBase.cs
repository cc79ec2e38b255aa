using System;
using System.IO;
using System.Linq;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems;

using torneTec.BusNavigator.BusConfigurationDocument;
using torneTec.BusNavigator.BusNavigatorCommonTypes;
using torneTec.BusNavigator.BusNavigatorCommonTypes.Helper;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Helper;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Interfaces;
using torneTec.BusNavigator.Services.ErrorService;
using torneTec.Common.BasicVarDesc;
using torneTec.Common.VariableFramework.VariableDescriptionModel;
using torneTec.InterfaceDefinitions.PlatformManagement;
using XMLSerializerCache = torneTec.BusNavigator.BusConfigurationDocument.XMLSerializerCache;

/// <summary>
/// Base class for a BusNavigator variable description that handles communication with the Project experiment interface and
/// either handles the varioable description inside the stored SDF file or the generated variable description.
/// </summary>
public abstract class BnVariableDescriptionBase : INameable, ISaveable, IInternalVariableDescription
{
    /// <summary>
    /// path to the temp location where the variable description data is persisted  
    /// </summary>
    internal string StoragePath { get; set; }

    /// <summary>
    /// path to the data sources
    /// </summary>
    internal string VariableDescriptionFilePath { get; set; }

    /// <summary>
    /// Identification of the variable description in the underlying data model. (vardescName resp. platformname)
    /// </summary>
    private readonly string variableDescriptionId;

    private string platformName;
    private string displayName;
    private string storagedFileNameAndPath; //only needed for saving stuff

    /// <summary>
    /// Constructor to specify a variable description.
    /// </summary>
    /// <param name="variableDescription">The description of the variables.</param>
    protected BnVariableDescriptionBase(IVDVariableDescription variableDescription)
    {
        // Only the SDF-based path sets this id; generic instances leave it null and rely on
        // platformName instead.
        this.variableDescriptionId = variableDescription.Information.Name;

        this.storagedFileNameAndPath = string.Empty;
        this.displayName = string.Empty;
        this.StoragePath = string.Empty;
        this.VariableDescriptionFilePath = string.Empty;

        this.IsGeneric = false;

        // Init runs last so it can overwrite the empty defaults assigned above.
        this.Init(variableDescription);
    }

    /// <summary>
    /// Constructor to specify a generic variable description.
    /// </summary>
    /// <param name="platformName">The name of the platform which has been added in the experiment</param>
    protected BnVariableDescriptionBase(string platformName)
    {
        this.storagedFileNameAndPath = string.Empty;
        this.displayName = string.Empty;
        this.StoragePath = string.Empty;
        this.VariableDescriptionFilePath = string.Empty;

        // Generic instances never read an SDF file, so VariableDescriptionFilePath stays empty.
        this.IsGeneric = true;


        // Init(string) is virtual, so an override runs before the derived constructor body has
        // executed.
        this.Init(platformName);
    }


    /// <summary>
    /// Initializes variabel descriptions.
    /// </summary>
    private void Init(IVDVariableDescription variableDescription)
    {
        // A null platformName makes PlatformName fall back to looking up the device by
        // variableDescriptionId.
        this.platformName = null;
        this.displayName = variableDescription.Information.Name;

        //backup file (not the sdf file)
        string path;
        // The backup file and the storage path are both keyed by displayName, so displayName must
        // be set first.
        ProjectExperimentHelper.GetBackupFilePath(this.displayName, out path);
        this.storagedFileNameAndPath = path;

        //storagepath. used when executing.
        ProjectExperimentHelper.GetBackupStoragePath(this.displayName, out path);
        this.StoragePath = path;

        //initialize access to the filepath of the sdf file
        this.VariableDescriptionFilePath = ProjectExperimentHelper.GetStoragedFile(variableDescription);
    }


    /// <summary>
    /// Method to initialize a generic variable description.
    /// </summary>
    /// <param name="platformName">The name of the platform</param>
    protected virtual void Init(string platformName)
    {
        this.platformName = platformName;
        // The suffix keeps the backup names of a generic description apart from those of an SDF
        // description on the same platform.
        this.displayName = platformName + "GenericVarDescBn";
        
        string path;

        //backup file (not the sdf file)
        ProjectExperimentHelper.GetBackupFilePath(this.displayName, out path);
        this.storagedFileNameAndPath = path;

        //storage path. not the path to the sdf
        ProjectExperimentHelper.GetBackupStoragePath(this.displayName, out path);
        this.StoragePath = path;

        this.VariableDescriptionFilePath = string.Empty;
    }


    /// <summary>
    /// Configuration which is currently only supported for CAN, LIN and FlexRay.
    /// </summary>
    /// <remarks>
    /// The returned configuration is a custom XML which can read by the classes that are derived from
    /// BusSystemGenerationService.BnProtocolConfigurator. Custom XML files will be provided by this
    /// class
    /// </remarks>
    public virtual string Configuration
    {
        get
        {
            // Every failure is logged under the same message id 2068 as an error, and the getter
            // then returns an empty string.
            Action<Exception> writeToLog = e =>
                BusNavigatorServiceProvider.GetService<IErrorMessageService>()
                    .AddToLogView(2068, Severity.Error, new[] { e.Message });

            StreamReader streamReader = null;

            var xml = string.Empty;

            try
            {
                // An empty VariableDescriptionFilePath, as on generic instances, makes the
                // StreamReader constructor throw ArgumentException, which none of these catch
                // blocks handle.
                streamReader = new StreamReader(this.VariableDescriptionFilePath);
                var system = new SdfHandler.System(streamReader.ReadToEnd());
                xml = this.BuildXmlForSdf(Path.GetDirectoryName(this.VariableDescriptionFilePath), system);
            }
            catch (FileNotFoundException ex)
            {
                // FileNotFoundException and DirectoryNotFoundException both derive from
                // IOException, so the two catches above it only repeat the same handling.
                writeToLog(ex);
            }
            catch (DirectoryNotFoundException ex)
            {
                writeToLog(ex);
            }
            catch (IOException ex)
            {
                writeToLog(ex);
            }
            finally
            {
                // The reader stays null if its constructor threw, hence the null check before
                // closing.
                if (streamReader != null)
                {
                    streamReader.Close();
                    streamReader.Dispose();
                }
            }

            return xml;
        }
    }

    /// <summary>
    /// Gets a value indicating whether the <see cref="BnVariableDescriptionBase"/> was created by the user or by an internal call.
    /// A generic variable description is created by the user and is persisted in the BN experiment.
    /// </summary>
    public bool IsGeneric { get; }

    public string PlatformName
    {
        get
        {
            if (this.platformName != null)
            {
                return this.platformName;
            }

            // For an SDF description, the platform is resolved again on every call from the name
            // of the variable description.
            return PlatformManagementHelper.GetDeviceName(this.variableDescriptionId);
        }
    }

    public string PlatformDisplayName => PlatformManagementHelper.GetPlatformDisplayName(this.PlatformName);

    public int ServiceId => PlatformManagementHelper.GetServiceId(this.PlatformName);

    public string DisplayName => this.displayName;

    public IVDVariableDescription VariableDescription
    {
        get
        {
            return VariableDescriptionHelper.GetVariableDescriptionByDisplayName(this.DisplayName);
        }
    }


    /// <summary>
    /// Builds a dictionary that only contains the platform name and display name.
    /// </summary>
    /// <param name="busType">The bus type of the variable description.</param>
    /// <returns>Returns the dictionary as xml string.</returns>
    protected string BuildXmlForGeneric(ConfigurationBusType busType)
    {
        // A generic configuration always holds exactly one master host processor and a single
        // configuration with empty source paths, so no source file is read.
        var general = new BNVBaseConfig
        {
            MainPlatformDisplayName = this.PlatformDisplayName,
            MainPlatformName = this.PlatformName,
            DestinationFileName = "BusConfiguration.xml",
            DestinationPath = this.StoragePath,
            Processor = new ProcessorCollection()
        };

        var processor = new Processor
        {
            PlatformName = this.PlatformName,
            PlatformDisplayName = this.PlatformDisplayName,
            ServiceId = this.ServiceId,

            //generic VDs can only be created on hosts
            ID = "[Host]",
            IsMaster = true,
            Configuration = new ConfigurationCollection()
        };

        var config = new Configuration
        {
            BusType = busType,
            SourcePath = string.Empty,
            SourceFileName = string.Empty,
            ValidationFilePath = string.Empty
        };

        processor.Configuration.Add(config);
        general.Processor.Add(processor);

        var xmlSerializer = XMLSerializerCache.Instance.GetSerializer(typeof(BNVBaseConfig));
        // The UTF-8 writer makes the XML declaration say utf-8 instead of the utf-16 a plain
        // StringWriter would report.
        var stringWriter = new StringWriterWithEncoding(System.Text.Encoding.UTF8);
        xmlSerializer.Serialize(stringWriter, general);

        return stringWriter.ToString();
    }

    protected virtual bool AnyBusSpecificConfigurationFileExists(string path, SdfHandler.Processor processor)
    {
        return this.ContainsRtiXxConfigurationFile(path, processor);
    }

    /// <summary>
    /// Builds the bus configuration XML for the processors of a parsed SDF file.
    /// </summary>
    /// <param name="path">Path to directory containing SDF files and referenced configuration files.</param>
    /// <param name="system">Instance of parsed SDF file.</param>
    /// <returns>The configuration as xml string, or an empty string if no configuration file exists.</returns>
    protected virtual string BuildXmlForSdf(string path, SdfHandler.System system)
    {
        // This first pass only decides whether any processor has a bus file; if none does, no XML
        // is produced at all.
        // Master is null when the first listed processor has no section; only the slaves count then.
        bool busSysConfigurationFileAvailable =
            system.Master != null && this.AnyBusSpecificConfigurationFileExists(path, system.Master);
        if (!busSysConfigurationFileAvailable)
        {
            foreach (SdfHandler.Processor slave in system.Slaves)
            {
                if (this.AnyBusSpecificConfigurationFileExists(path, slave))
                {
                    busSysConfigurationFileAvailable = true;
                    break;
                }
            }
        }

        if (!busSysConfigurationFileAvailable)
        {
            return string.Empty;
        }

        var general = new BNVBaseConfig
        {
            DestinationFileName = "BusConfiguration.xml",
            DestinationPath = this.StoragePath,
            MainPlatformDisplayName = this.PlatformDisplayName,
            MainPlatformName = this.PlatformName,
            Processor = new ProcessorCollection()
        };

        // The master is checked again because the first pass may have succeeded through a slave
        // alone.
        if (system.Master != null && this.AnyBusSpecificConfigurationFileExists(path, system.Master))
        {
            var host = new Processor
            {
                PlatformName = GetSubPlatformForProcessor(system.Master),
                ID = system.Master.Name,
                IsMaster = true,
                Configuration = new ConfigurationCollection()
            };

            SetProcessorProperties(host);
            this.BuildXmlForProcessor(path, system.Master, host);
            general.Processor.Add(host);
        }

        foreach (SdfHandler.Processor slave in system.Slaves)
        {
            if (this.AnyBusSpecificConfigurationFileExists(path, slave))
            {
                // Only slaves that have at least one bus file are added; the others are left out
                // of the XML.
                var processor = new Processor
                {
                    PlatformName = GetSubPlatformForProcessor(slave),
                    ID = slave.Name,
                    IsMaster = false,
                    Configuration = new ConfigurationCollection()
                };

                SetProcessorProperties(processor);
                this.BuildXmlForProcessor(path, slave, processor);
                general.Processor.Add(processor);
            }
        }

        var xmlSerializer = XMLSerializerCache.Instance.GetSerializer(typeof(BNVBaseConfig));
        var stringWriter = new StringWriterWithEncoding(System.Text.Encoding.UTF8);
        xmlSerializer.Serialize(stringWriter, general);

        return stringWriter.ToString();
    }

    protected string GetSubPlatformForProcessor(SdfHandler.Processor processor)
    {
        // This is the fallback when the description is not a group or the group has no inner
        // descriptions.
        string subPlatformName = this.PlatformName;

        // in a "real" variable description, in general, one platform exists.
        // Matching is implicitly made via ApplicationFile/ApplicationProcessName
        var group = this.VariableDescription as IVDVariableDescriptionGroup;
        if (group != null)
        {
            foreach (IVDVariableDescription innerDescription in group.VariableDescriptions)
            {
                bool containsApplicationFile = false;

                foreach (object related in innerDescription.RelatedFiles)
                {
                    var relatedFileName = Path.GetFileName(((IVDRelatedFile)related).FilePathName);
                    if (relatedFileName != null && relatedFileName.Equals(processor.ApplicationFile, StringComparison.InvariantCultureIgnoreCase))
                    {
                        containsApplicationFile = true;
                        break;
                    }
                }

                if (containsApplicationFile)
                {
                    // An inner description whose related file name matches the processor's
                    // application file, ignoring case, wins at once.
                    subPlatformName = PlatformManagementHelper.GetDeviceName(innerDescription);
                    break;
                }
                
                // With no match, the name of the last inner description checked is kept. For
                // example, with inner descriptions A and B and no match, B's device name is
                // returned.
                subPlatformName = PlatformManagementHelper.GetDeviceName(innerDescription);
            }
        }

        return subPlatformName;
    }

    protected void SetProcessorProperties(Processor processor)
    {
        processor.PlatformDisplayName = PlatformManagementHelper.GetPlatformDisplayName(processor.PlatformName);
        processor.ServiceId = PlatformManagementHelper.GetServiceId(processor.PlatformName);

        // The platform is looked up by its name (id), which a rename leaves as it is.
        IPlatformObject platformObj = PlatformManagementHelper.GetPlatformByName(processor.PlatformName);
        processor.ApplicationProcessName =
            VariableDescriptionHelper.GetMemberApplicationNameForPlatform(platformObj);
    }

    /// <summary>
    /// Template method which can be overriden or complemented and extended. The extensibility is needed
    /// as protocol specific features may depend on implementation on variable description documents.
    /// </summary>
    /// <param name="containerPart"></param>
    /// <param name="path"></param>
    /// <param name="processor"></param>
    /// <param name="bcprocessor"></param>
    protected virtual void OnAppendProcessorConfigurations(IVariableDescriptionContainerPart containerPart, string path, SdfHandler.Processor processor, Processor bcprocessor)
    {
    }

    /// <summary>
    /// Return the identitfy of an variable description.
    /// </summary>
    public string Name => this.DisplayName;

    /// <summary>
    /// Saves a variable description.
    /// </summary>
    public void Save()
    {
        ProjectExperimentHelper.Save(this.StoragePath, this.storagedFileNameAndPath, this.DisplayName);
    }

    /// <summary>
    /// Delete a variable description.
    /// </summary>
    public void Delete()
    {
        ProjectExperimentHelper.MarkBackupToBeRemoved(this.StoragePath);
    }

    private void BuildXmlForProcessor(string path, SdfHandler.Processor processor, Processor bcprocessor)
    {
        var containerPart = this.GetContainerPartByProcessorInfo(processor);
        IGroup busSystemsGroup;
        // Bus systems are only built when a CAN, LIN or FlexRay file exists and a BusSystems group
        // is found. The extension hook below runs in every case.
        if (this.ContainsRtiXxConfigurationFile(path, processor) && TryFindBusSystemsGroup(containerPart, out busSystemsGroup))
        {
            // ModelName keeps its previous value when the parent group name is empty.
            if (!string.IsNullOrEmpty(busSystemsGroup.ParentGroup.Name))
            {
                bcprocessor.ModelName = busSystemsGroup.ParentGroup.Name;
            }
            
            this.CreateCanLinFlexRayBusSystems(busSystemsGroup, path, processor, bcprocessor);
        }

        // containerPart may be null here when no matching container part was found, so overrides
        // must handle that.
        this.OnAppendProcessorConfigurations(containerPart, path, processor, bcprocessor);
    }

    private void CreateCanLinFlexRayBusSystems(IGroup busSystemsGroup, string path, SdfHandler.Processor processor, Processor bcprocessor)
    {
        // Each bus type needs three things: a file name in the SDF data, a matching subgroup, and
        // the configuration file on disk.
        if (!string.IsNullOrEmpty(busSystemsGroup.ParentContainerPart.FormatSpecificData.SdfData.CanFileName) && busSystemsGroup.SubGroups.Contains("CAN") && File.Exists(path + "//" + processor.CanConfigurationFile))
        {
            var config = new Configuration
            {
                BusType = ConfigurationBusType.CAN,
                SourcePath = path,
                SourceFileName = processor.CanConfigurationFile,
                ValidationFilePath = Adapter.Instance.CANXsdFile
            };

            bcprocessor.Configuration.Add(config);
        }

        if (!string.IsNullOrEmpty(busSystemsGroup.ParentContainerPart.FormatSpecificData.SdfData.LinFileName) && busSystemsGroup.SubGroups.Contains("LIN") && File.Exists(path + "//" + processor.LinConfigurationFile))
        {
            var config = new Configuration
            {
                BusType = ConfigurationBusType.LIN,
                SourcePath = path,
                SourceFileName = processor.LinConfigurationFile,
                ValidationFilePath = Adapter.Instance.LINXsdFile
            };

            bcprocessor.Configuration.Add(config);
        }

        if (!string.IsNullOrEmpty(busSystemsGroup.ParentContainerPart.FormatSpecificData.SdfData.FlexRayFileName) && busSystemsGroup.SubGroups.Contains("FlexRay") && File.Exists(path + "//" + processor.FlxConfigurationFile))
        {
            var config = new Configuration
            {
                BusType = ConfigurationBusType.FlexRay,
                SourcePath = path,
                SourceFileName = processor.FlxConfigurationFile,
                ValidationFilePath = Adapter.Instance.FLXXsdFile
            };

            bcprocessor.Configuration.Add(config);
        }
    }

    private IVariableDescriptionContainerPart GetContainerPartByProcessorInfo(SdfHandler.Processor processor)
    {
        // Container parts are named after the application file with a .trc extension. For example,
        // app.x86 maps to app.trc.
        string vardescName = Path.GetFileNameWithoutExtension(processor.ApplicationFile) + ".trc";
        var container = VariableDescriptionHelperVf.GetVariableDescriptionByDisplayName(this.DisplayName).Container;
        if (container == null)
        {
            return null;
        }

        return container.VariableDescriptions.FirstOrDefault(c => c.Name == vardescName);
    }

    private bool TryFindBusSystemsGroup(IVariableDescriptionContainerPart containerPart, out IGroup busSystemsGroup)
    {
        if (containerPart != null)
        {
            // The search looks first directly under the root, then one level deeper; it never goes
            // further down.
            if (!containerPart.RootGroup.SubGroups.TryGetValue("BusSystems", out busSystemsGroup))
            {
                foreach (IGroup subSubGroup in containerPart.RootGroup.SubGroups)
                {
                    if (subSubGroup.SubGroups.TryGetValue("BusSystems", out busSystemsGroup))
                    {
                        break;
                    }
                }
            }

            // If no subgroup holds BusSystems, the out value is the result of the last failed
            // TryGetValue.
            return busSystemsGroup != null;
        }

        busSystemsGroup = null;
        return false;
    }

    private bool ContainsRtiXxConfigurationFile(string path, SdfHandler.Processor processor)
    {
        // Paths are joined with a double slash, which Windows file APIs accept.
        return File.Exists(path + "//" + processor.CanConfigurationFile) ||
               File.Exists(path + "//" + processor.LinConfigurationFile) ||
               File.Exists(path + "//" + processor.FlxConfigurationFile);
    }
}
