// Stand-in for the host application's library torneTec.BusNavigator.BusNavigatorCommonTypes: the bus navigator's common types and service provider.
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using System;

namespace torneTec.BusNavigator.BusNavigatorCommonTypes
{
    /// <summary>
    /// The bus navigator's service registry: one process-wide dictionary from service type to service.
    /// </summary>
    public partial class BusNavigatorServiceProvider
    {
        private static readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

        public static T GetService<T>() where T : class
        {
            lock (services)
            {
                return services.TryGetValue(typeof(T), out var service) ? service as T : null;
            }
        }

        public bool TryAddService(object service, Type serviceType)
        {
            lock (services)
            {
                if (services.ContainsKey(serviceType))
                {
                    return false;
                }
                services.Add(serviceType, service);
                return true;
            }
        }

        public bool TryRemoveService(Type serviceType)
        {
            lock (services)
            {
                return services.Remove(serviceType);
            }
        }
    }
}

namespace torneTec.BusNavigator.BusNavigatorCommonTypes.Data
{
    public enum BusType
    {
        CAN,
    }
}

namespace torneTec.BusNavigator.BusNavigatorCommonTypes.Extensions
{
    /// <summary>
    /// Conversions between the host's enums, which share member names (compared without case).
    /// </summary>
    public static partial class EnumExtensions
    {
        public static T MapEnum<T>(this Enum value) where T : struct
        {
            return (T)Enum.Parse(typeof(T), value.ToString(), true);
        }

        public static global::torneTec.BusNavigator.Data.Model.Bus.Enums.BusType ToBusType(this global::torneTec.BusNavigator.Data.Model.Bus.Enums.ProtocolType protocolType)
        {
            return protocolType.MapEnum<global::torneTec.BusNavigator.Data.Model.Bus.Enums.BusType>();
        }

        public static Data.BusType ConvertToBusType(this global::torneTec.BusNavigator.Data.Model.Bus.Enums.ProtocolType protocolType)
        {
            return protocolType.MapEnum<Data.BusType>();
        }

        public static Data.BusType ConvertAutomationToBusType(this global::torneTec.BusNavigator.Data.Model.Bus.Enums.BusType busType)
        {
            return busType.MapEnum<Data.BusType>();
        }
    }
}

namespace torneTec.BusNavigator.BusNavigatorCommonTypes.Helper
{
    /// <summary>
    /// The monitor's column properties: the column ID is the value, its stored name the member name.
    /// </summary>
    public enum MonitorColumnProperty
    {
        Time = 1,
        Identifier = 2,
        Data = 3,
        ChecksumModel = 4,
    }

    public static partial class PropertyHelper
    {
        public static bool TryGetEnumNameByPropertyId(Data.BusType busType, int propertyId, out string enumValueName)
        {
            enumValueName = Enum.IsDefined(typeof(MonitorColumnProperty), propertyId) ? ((MonitorColumnProperty)propertyId).ToString() : null;
            return enumValueName != null;
        }

        public static bool TryGetPropertyIdByEnumValueName(Data.BusType busType, string enumValueName, out int propertyId)
        {
            var found = Enum.IsDefined(typeof(MonitorColumnProperty), enumValueName ?? string.Empty);
            propertyId = found ? (int)Enum.Parse(typeof(MonitorColumnProperty), enumValueName) : 0;
            return found;
        }
    }

    public static partial class SerializationHelper
    {
        public static string GetXml<T>(T value)
        {
            using (var writer = new StringWriter())
            {
                new XmlSerializer(typeof(T)).Serialize(writer, value);
                return writer.ToString();
            }
        }

        public static bool CreateTypeByXmlString<T>(string xml, out T value)
        {
            try
            {
                using (var reader = new StringReader(xml))
                {
                    value = (T)new XmlSerializer(typeof(T)).Deserialize(reader);
                    return true;
                }
            }
            catch (InvalidOperationException)
            {
                value = default(T);
                return false;
            }
        }
    }
}

namespace torneTec.BusNavigator.BusNavigatorCommonTypes.Services
{
    /// <summary>
    /// What the layout generator reads when it names and sizes the layouts it generates.
    /// </summary>
    public partial interface ILayoutGenerationOptionsProvider
    {
        string RxLayoutNameMacro { get; }

        bool EnableWidthAdjustment { get; }

        bool EnableHeightAdjustment { get; }

        int MinimumInstrumentHeight { get; }

        int MinimumInstrumentWidth { get; }
    }
}
