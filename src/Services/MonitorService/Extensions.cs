/*
 * Extension and helper methods that the monitor service uses to move values between the bus
 * configuration model and the data flow layer. Some map enums from one side to the other, with
 * fixed fallbacks for values they don't list. Others walk a user object's parent chain to find its
 * processor or bus configuration and read the platform name from it. The generic helpers read
 * device properties and parse enums by their text. None of the methods keeps any state, so they
 * can be called in any order.
 */
using System;
using torneTec.BusNavigator.BusConfigurationDocument;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Helper;
using torneTec.BusNavigator.Data.Model.Base.Interfaces;
using torneTec.BusNavigator.Data.Model.Bus.Enums;
using torneTec.BusNavigator.Data.Model.Configuration.Interfaces;
using torneTec.BusNavigator.Data.Model.Extensions;
using torneTec.BusNavigator.Data.Model.Features.Interfaces;
using torneTec.BusNavigator.DataFlow.Data.Common;
using torneTec.Common.BasicVarDesc;
using torneTec.Common.DataTypes;
using torneTec.Common.InterfaceDefinitions.DeviceInterfacesLib;
using torneTec.InterfaceDefinitions.PlatformManagement;
using BusType = torneTec.BusNavigator.DataFlow.Data.Common.BusType;
using Direction = torneTec.BusNavigator.DataFlow.Data.Common.Direction;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.MonitorService
{
    internal static class Extensions
    {
        /// <summary>
        /// Reads the untyped property value by name and converts it with Convert.ChangeType, so a
        /// value stored as the int 5 and requested as string gives "5". A missing or null value
        /// gives default(T), and a value that can't be converted makes Convert.ChangeType throw.
        /// </summary>
        public static T GetPropertyValue<T>(this IDeviceProperties properties, string name)
        {
            T result = default(T);
            properties.GetProperty(name, out object value);
            if (value != null)
            {
                result = (T)Convert.ChangeType(value, typeof(T));
            }

            return result;
        }

        /// <summary>
        /// The address mode picks the family of the result, symbolic or raw, and the base type
        /// picks the member within it. For example, btUInt16 with vdRaw gives UInt16Raw. btChar
        /// maps to the signed 8-bit type and btBool to USync or USyncRaw. Any other address mode,
        /// or a base type missing from the inner switch, ends at Unknown.
        /// </summary>
        public static VariableDataType ToVariableDataType(this BaseType bt, VDAddressModeConstants addressMode)
        {
            switch (addressMode)
            {
                case VDAddressModeConstants.vdSymbolic:
                    switch (bt)
                    {
                        case BaseType.btChar:
                            return VariableDataType.Int8;
                        case BaseType.btUInt8:
                            return VariableDataType.UInt8;
                        case BaseType.btInt16:
                            return VariableDataType.Int16;
                        case BaseType.btUInt16:
                            return VariableDataType.UInt16;
                        case BaseType.btInt32:
                            return VariableDataType.Int32;
                        case BaseType.btUInt32:
                            return VariableDataType.UInt32;
                        case BaseType.btInt64:
                            return VariableDataType.Int64;
                        case BaseType.btUInt64:
                            return VariableDataType.UInt64;
                        case BaseType.btFloat:
                            return VariableDataType.Float;
                        case BaseType.btDouble:
                            return VariableDataType.Double;
                        case BaseType.btBool:
                            return VariableDataType.USync;
                    }
                    // A base type that no case matches leaves the inner switch here and ends up as
                    // Unknown.
                    break;

                case VDAddressModeConstants.vdRaw:
                    switch (bt)
                    {
                        case BaseType.btChar:
                            return VariableDataType.Int8Raw;
                        case BaseType.btUInt8:
                            return VariableDataType.UInt8Raw;
                        case BaseType.btInt16:
                            return VariableDataType.Int16Raw;
                        case BaseType.btUInt16:
                            return VariableDataType.UInt16Raw;
                        case BaseType.btInt32:
                            return VariableDataType.Int32Raw;
                        case BaseType.btUInt32:
                            return VariableDataType.UInt32Raw;
                        case BaseType.btInt64:
                            return VariableDataType.Int64Raw;
                        case BaseType.btUInt64:
                            return VariableDataType.UInt64Raw;
                        case BaseType.btFloat:
                            return VariableDataType.FloatRaw;
                        case BaseType.btDouble:
                            return VariableDataType.DoubleRaw;
                        case BaseType.btBool:
                            return VariableDataType.USyncRaw;
                    }
                    break;
            }
            return VariableDataType.Unknown;
        }

        /// <summary>
        /// Only CAN, CanFd and LIN are mapped. Every other bus type falls back to Can, so callers
        /// can't tell an unmapped value apart from real CAN.
        /// </summary>
        public static BusType ToDataFlowBusType(this Data.Model.Bus.Enums.BusType bt)
        {
            switch (bt)
            {
                case Data.Model.Bus.Enums.BusType.CAN:
                    return BusType.Can;

                case Data.Model.Bus.Enums.BusType.CanFd:
                    return BusType.CanFd;

                case Data.Model.Bus.Enums.BusType.LIN:
                    return BusType.Lin;
            }
            return BusType.Can;
        }

        /// <summary>
        /// Every value other than Rx and Tx, DontCare included, comes back as Rx. FilterFactory
        /// deals with DontCare itself before it calls this method.
        /// </summary>
        public static Direction ToDataFlowDirection(this Data.Model.Bus.Enums.Direction bt)
        {
            switch (bt)
            {
                case Data.Model.Bus.Enums.Direction.Rx:
                    return Direction.Rx;

                case Data.Model.Bus.Enums.Direction.Tx:
                    return Direction.Tx;
            }
            return Direction.Rx;
        }

        /// <summary>
        /// Returns the target platform object of a user object via its parents.
        /// Applyable Parent : IBusConfiguration
        /// The user object has to reside in the above parent, otherwise it fails and returns null.
        /// </summary>
        public static IPlatformObject GetPlatformObjectForUserObject(this IBnObject userobject)
        {
            // Only a bus configuration ancestor is looked at. A user object under a processor but
            // outside any bus configuration gets null.
            IBusConfiguration busconfigParent = userobject.GetParent<IBusConfiguration>();
            if (busconfigParent != null)
            {
                return PlatformManagementHelper.GetPlatformByName(busconfigParent.PlatformName);
            }
            return null;
        }

        /// <summary>
        /// Returns display-oriented names: the nearest processor's PlatformDisplayName if there is
        /// one, otherwise the SystemName of the nearest internal bus configuration.
        /// GetUniquePlatformKeyForUserObject returns PlatformName instead.
        /// </summary>
        internal static string RetrievePlatformName(this IBnObject context)
        {
            string systemUniqueName = null;
            var processor = context.GetFirstParent<IProcessor>();
            if (processor != null)
                systemUniqueName = processor.PlatformDisplayName;
            else
                systemUniqueName = context.GetFirstParent<IBusConfigurationInternal>().SystemName;
            return systemUniqueName;
        }

        /// <summary>
        /// Returns the unique platform name of a user object via its parents.
        /// Applyable Parents : IProcessor, IBusConfiguration
        /// The user object has to reside in either of the above parents, otherwise it fails and returns an empty string.
        /// </summary>
        public static string GetUniquePlatformKeyForUserObject(this IBnObject userobject)
        {
            // The processor is checked first, so when both parents exist the processor's platform
            // name wins over the bus configuration's.
            IProcessor processorParent = userobject.GetParent<IProcessor>();
            if (processorParent != null)
            {
                return processorParent.PlatformName;
            }
            IBusConfiguration busconfigParent = userobject.GetParent<IBusConfiguration>();
            if (busconfigParent != null)
            {
                return busconfigParent.PlatformName;
            }
            // The result is an empty string, not null, so callers check for empty.
            return string.Empty;
        }

        /// <summary>
        /// Mapper to convert from one enum to another.
        /// </summary>
        /// <typeparam name="T">Target enum</typeparam>
        /// <param name="o">Target enum value</param>
        /// <returns>Corresponding enum value</returns>
        public static T MapEnum<T>(object o)
        {
            // Maps by member name. The source value's ToString text, for example "Rx", is parsed
            // as a member of T. This only works when both enums share member names, and Enum.Parse
            // throws ArgumentException for a name that T lacks. A null input gives default(T)
            // rather than an exception.
            if (o == null)
            {
                return default(T);
            }

            return (T)Enum.Parse(typeof(T), o.ToString());
        }

        /// <summary>
        /// Mapper to convert a string to an enum.
        /// </summary>
        /// <typeparam name="T">Target enum</typeparam>
        /// <param name="value">String value</param>
        /// <returns>Corresponding enum.</returns>
        public static T MapEnum<T>(string value)
        {
            // Unlike the object overload this has no null check, so a null string makes Enum.Parse
            // throw. The match is case-sensitive.
            return (T)Enum.Parse(typeof(T), value);
        }

        /// <summary>
        /// Returns true if the protocol provides bus statistic messages, otherwise false
        /// </summary>
        public static bool IsBusStatisticSupported(this ProtocolType protocolType)
        {
            // Only the Asc and Csv protocols count as providing bus statistics; every other
            // protocol gives false.
            return (protocolType == ProtocolType.Asc || protocolType == ProtocolType.Csv);
        }
    }
}
