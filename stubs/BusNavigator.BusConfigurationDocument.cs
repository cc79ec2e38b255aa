// Stand-in for the host application's library torneTec.BusNavigator.BusConfigurationDocument: the configuration helpers, the internal document interfaces and the base configuration model.
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml.Serialization;
using System;
using torneTec.BusNavigator.Accessor;
using torneTec.BusNavigator.Automation.Internal;
using torneTec.BusNavigator.BusNavigatorCommonTypes.Extensions;
using torneTec.BusNavigator.Data.Model.Base.Interfaces;
using torneTec.BusNavigator.Data.Model.Bus.Enums;

namespace torneTec.BusNavigator.BusConfigurationDocument
{
    using torneTec.BusNavigator.Data.Model.Base.Interfaces;
    using System.Collections.Generic;
    using System.Xml.Serialization;
    using System;

    public static partial class ConfigurationHelper
    {
        public static ProtocolType ToProtocolType(BusType busType)
        {
            return busType.MapEnum<ProtocolType>();
        }
    }

    public static partial class ConfigurationHelper
    {
        /// <summary>
        /// Returns the TRC path of a bus object; the stand-in takes the path as it stands.
        /// </summary>
        public static string AdjustTRCPath(string path, IBnObject bnObject)
        {
            return path;
        }
    }

    /// <summary>A CAN communication matrix of the document: holds what it is given.</summary>
    public partial class CANCommunicationMatrix : IBnCommunicationMatrix, ICommunicationMatrixInternal
    {
        public string Name { get; set; }
        public object Parent { get; set; }
        public torneTec.BusNavigator.Automation.DataBaseType DataBaseType { get; set; }
        public string TRCPrefixGlobalPath { get; set; }
        public int DatabaseID { get; set; }
    }

    /// <summary>A variable of a bus object, addressed by its trace path.</summary>
    public partial class Variable
    {
        public Variable(string name, object bnObject)
        {
        }

        public string TrcPath { get; set; }
    }

    public static partial class ConfigurationHelper
    {
        /// <summary>The nearest object of type T up the Parent chain (the object itself excluded), or null.</summary>
        public static T GetParent<T>(this object bnObject) where T : class
        {
            object current = ParentOf(bnObject);
            while (current != null && !(current is T))
            {
                current = ParentOf(current);
            }
            return current as T;
        }

        private static object ParentOf(object bnObject) =>
            bnObject?.GetType().GetProperty("Parent", BindingFlags.Public | BindingFlags.Instance)?.GetValue(bnObject);
    }

    public static partial class ConfigurationHelper
    {
        /// <summary>
        /// The nearest ancestor of <paramref name="obj"/> that is a <typeparamref name="T"/>, or null.
        /// </summary>
        public static T GetFirstParent<T>(IBnObject obj) where T : class
        {
            for (IBnObject parent = obj?.Parent as IBnObject; parent != null; parent = parent.Parent as IBnObject)
            {
                if (parent is T found)
                {
                    return found;
                }
            }
            return null;
        }
    }

    public partial interface IContextMenuStrip
    {
        object Tag { get; set; }
    }

    public partial interface IMonitorInternal
    {
        void HighlightMonitoringView();
    }

    public partial interface ICommunicationMatrixInternal
    {
        int DatabaseID { get; }

        string TRCPrefixGlobalPath { get; }
    }

    public partial interface IBusConfigurationInternal : torneTec.BusNavigator.Data.Model.Base.Interfaces.IBnObject
    {
        IObjectModelEventSupport ObjectModelEvents { get; }

        string SystemName { get; }
    }

    /// <summary>
    /// Parent lookups over the data model: walks the Parent links of IBnObject upward.
    /// </summary>
    public static partial class ConfigurationHelper
    {
        public static T GetFirstParent<T>(this object o) where T : class
        {
            return GetParent<T>(o);
        }
    }

    public partial class XMLSerializerCache
    {
        private readonly Dictionary<Type, XmlSerializer> serializers = new Dictionary<Type, XmlSerializer>();

        public static XMLSerializerCache Instance { get; } = new XMLSerializerCache();

        public XmlSerializer GetSerializer(Type type)
        {
            lock (serializers)
            {
                if (!serializers.TryGetValue(type, out var serializer))
                {
                    serializer = new XmlSerializer(type);
                    serializers.Add(type, serializer);
                }
                return serializer;
            }
        }
    }

    /// <summary>A string writer that reports the encoding it was given.</summary>
    public partial class StringWriterWithEncoding : StringWriter
    {
        private readonly Encoding encoding;

        public StringWriterWithEncoding(Encoding encoding)
        {
            this.encoding = encoding;
        }

        public override Encoding Encoding => encoding;
    }

    public enum ConfigurationBusType
    {
        CAN,
        LIN,
        FlexRay,
        ETH,
        ExpSw,
    }

    /// <summary>The base configuration document handed to the bus configuration manager.</summary>
    public partial class BNVBaseConfig
    {
        public string MainPlatformName { get; set; }

        public string MainPlatformDisplayName { get; set; }

        public string DestinationFileName { get; set; }

        public string DestinationPath { get; set; }

        [XmlElement("Processor")]
        public ProcessorCollection Processor { get; set; }
    }

    public partial class ProcessorCollection : List<Processor>
    {
    }

    public partial class Processor
    {
        public string ID { get; set; }

        public string PlatformName { get; set; }

        public string PlatformDisplayName { get; set; }

        public int ServiceId { get; set; }

        public bool IsMaster { get; set; }

        public string ModelName { get; set; }

        public string ApplicationProcessName { get; set; }

        [XmlElement("Configuration")]
        public ConfigurationCollection Configuration { get; set; }
    }

    public partial class ConfigurationCollection : List<Configuration>
    {
    }

    public partial class Configuration
    {
        public ConfigurationBusType BusType { get; set; }

        public string SourcePath { get; set; }

        public string SourceFileName { get; set; }

        public string ValidationFilePath { get; set; }

        [XmlElement("VarDescInfo")]
        public VarDescInfoCollection VarDescInfo { get; set; }
    }

    public partial class VarDescInfoCollection : List<VarDescInfo>
    {
    }

    public partial class VarDescInfo
    {
        public string ClusterID { get; set; }

        public string VarDescID { get; set; }

        public string ImportedBy { get; set; }
    }

    public partial interface IMonitorInternal
    {
        event EventHandler MonitorNameChanged;

        event EventHandler HostMonitoringOptionsChanged;
    }

    public partial interface IBusConfigurationInternal
    {
        bool IsOnline { get; }
    }

    public static partial class ConfigurationHelper
    {
        /// <summary>The processor below the object's bus configuration that runs the service id (null when none).</summary>
        public static torneTec.BusNavigator.Data.Model.Configuration.Interfaces.IProcessor GetProcessorByServiceId(int serviceId, torneTec.BusNavigator.Data.Model.Base.Interfaces.IBnObject objectModelEntrance)
        {
            var configuration = GetParent<torneTec.BusNavigator.Data.Model.Features.Interfaces.IBusConfiguration>(objectModelEntrance);
            if (configuration?.Processors == null)
            {
                return null;
            }

            foreach (var processor in configuration.Processors)
            {
                if (processor is torneTec.BusNavigator.Data.Model.Configuration.Interfaces.IProcessor p && p.ServiceId == serviceId)
                {
                    return p;
                }
            }

            return null;
        }
    }
}

namespace torneTec.BusNavigator.BusConfigurationDocument.BusManager.Common
{
    public partial class BmController
    {
        public bool WasUpdatedFromMappingFile { get; set; }
    }
}
