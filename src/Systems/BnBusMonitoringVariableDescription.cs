/*
 * Builds the bus-monitoring configuration for a platform as an XML string. For a non-generic
 * variable description, it nests one processor, one configuration and one variable description
 * entry under a base configuration and serializes that tree. A generic description is handed to
 * the base class's generic builder instead. The bus type captured at construction is the only
 * state this class adds, and both paths use it.
 */
namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems
{
    using torneTec.BusNavigator.BusConfigurationDocument;
    using torneTec.BusNavigator.BusNavigatorCommonTypes.Helper;
    using torneTec.Common.BasicVarDesc;
    using System.IO;
    using System.Xml.Serialization;
    using XMLSerializerCache = torneTec.BusNavigator.BusConfigurationDocument.XMLSerializerCache;

    public class BnBusMonitoringVariableDescription : BnVariableDescriptionBase
    {
        private readonly ConfigurationBusType configurationBusType;

        public BnBusMonitoringVariableDescription(IVDVariableDescription variableDescription, ConfigurationBusType configurationBusType) : base(variableDescription)
        {
            this.configurationBusType = configurationBusType;
        }

        /// <summary>
        /// Stores the bus type the same way as the other constructor, so either branch of
        /// Configuration can use it.
        /// </summary>
        public BnBusMonitoringVariableDescription(string platformName, ConfigurationBusType configurationBusType) : base(platformName)
        {
            this.configurationBusType = configurationBusType;
        }

        public override string Configuration
        {
            get
            {
                // IsGeneric alone decides which builder runs, and the XML is rebuilt on every
                // read.
                if (!this.IsGeneric)
                {
                    return this.BuildXmlFromVariableDescription();
                }

                return this.BuildXmlForGeneric(this.configurationBusType);
            }
        }

        private string BuildXmlFromVariableDescription()
        {

            // The destination file name is fixed, and only the folder comes from StoragePath.
            var baseConfiguration = new BNVBaseConfig
            {
                MainPlatformDisplayName = this.PlatformDisplayName,
                MainPlatformName = this.PlatformName,
                DestinationFileName = "BusConfiguration.xml",
                DestinationPath = this.StoragePath,
                Processor = new ProcessorCollection(),
            };

            var processor = new Processor
            {
                PlatformName = this.PlatformName,
                PlatformDisplayName = this.PlatformDisplayName,
                ServiceId = this.ServiceId,
                ID = "[Host]",
                IsMaster = true,
                Configuration = new ConfigurationCollection(),
            };

            // The description file path is split, so "C:\vd\a.xml" yields SourcePath "C:\vd" and
            // SourceFileName "a.xml".
            var configuration = new Configuration
            {
                BusType = this.configurationBusType,
                SourcePath = Path.GetDirectoryName(this.VariableDescriptionFilePath),
                SourceFileName = Path.GetFileName(this.VariableDescriptionFilePath),
                ValidationFilePath = string.Empty,
                VarDescInfo = new VarDescInfoCollection(),
            };

            // ClusterID and VarDescID both take the description's name.
            var varDescInfo = new VarDescInfo
            {
                ClusterID = this.VariableDescription.Information.Name,
                VarDescID = this.VariableDescription.Information.Name,
                ImportedBy = this.VariableDescription.Information.CreatorName,
            };

            // Entries are attached from innermost to outermost into the collections created in the
            // initializers above.
            configuration.VarDescInfo.Add(varDescInfo);
            processor.Configuration.Add(configuration);
            baseConfiguration.Processor.Add(processor);

            var ser = XMLSerializerCache.Instance.GetSerializer(typeof(BNVBaseConfig));
            // The writer reports UTF-8 so the serialized XML declaration names that encoding,
            // where a plain StringWriter would report UTF-16.
            var sww = new StringWriterWithEncoding(System.Text.Encoding.UTF8);
            ser.Serialize(sww, baseConfiguration);
            return sww.ToString();
        }
    }
}
