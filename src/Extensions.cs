/*
 * Extension helpers for the configuration adapter. They provide null-returning lookups, name-based
 * removal across dictionaries grouped by SystemType, a bus type read from an object's hardware
 * parent, and a mapping from the ToolAutomation bus type to the serialization protocol type. The
 * removal helpers use the Item lookups on each inner dictionary in turn.
 */
using System.Collections.Generic;
using System.Linq;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Interfaces;
using torneTec.BusNavigator.Business.Enums;
using torneTec.BusNavigator.Data.Model.Base.Interfaces;
using torneTec.BusNavigator.Data.Model.Bus.Enums;
using torneTec.BusNavigator.Data.Model.Configuration.Interfaces;
using torneTec.BusNavigator.Data.Model.Extensions;
using torneTec.ToolAutomation.ControlDeskNG;
using BusType = torneTec.ToolAutomation.ControlDeskNG.BusType;
using ModelBusType = torneTec.BusNavigator.Data.Model.Bus.Enums.BusType;
using ProtocolType = torneTec.BusNavigator.BusConfigurationManager.SerializationV4.ProtocolType;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter
{
    public static class Extensions
    {
        /// <summary>
        /// Returns null instead of throwing when the name is not a key.
        /// </summary>
        public static IInternalVariableDescription Item(this Dictionary<string, IInternalVariableDescription> dict, string name)
        {
            if (dict.Keys.Contains(name))
            {
                return dict[name];
            }

            return null;
        }

        public static IInternalExperimentPlatform Item(this Dictionary<string, IInternalExperimentPlatform> dict, string name)
        {
            if (dict.Keys.Contains(name))
            {
                return dict[name];
            }
            return null;
        }

        /// <summary>
        /// Scans the system types in dictionary order and stops at the first inner dictionary
        /// holding the name, then removes and returns that entry. If no inner dictionary has it, it
        /// returns null and nothing changes. The removal happens just before the return, so the
        /// outer enumeration never continues after an inner dictionary has been modified.
        /// </summary>
        public static IInternalExperimentPlatform RemoveByPlatformName(this Dictionary<SystemType, Dictionary<string, IInternalExperimentPlatform>> dict, string platformName)
        {
            bool isFound = false;
            foreach (SystemType systemType in dict.Keys)
            {
                // Keys are compared with string.Equals, an ordinal, case-sensitive match.
                if (dict[systemType].Keys.Any(s => s.Equals(platformName)))
                {
                    isFound = true;
                }

                if (isFound)
                {
                    IInternalExperimentPlatform res = Item(dict[systemType], platformName);
                    dict[systemType].Remove(platformName);
                    return res;
                }
            }

            return null;
        }

        /// <summary>
        /// Follows the same search, remove and return steps as RemoveByPlatformName, for variable
        /// descriptions.
        /// </summary>
        public static IInternalVariableDescription RemoveByVariableDescriptionName(this Dictionary<SystemType, Dictionary<string, IInternalVariableDescription>> dict, string variableDescriptionName)
        {
            bool isFound = false;
            foreach (SystemType systemType in dict.Keys)
            {
                if (dict[systemType].Keys.Any(s => s.Equals(variableDescriptionName)))
                {
                    isFound = true;
                }

                if (isFound)
                {
                    IInternalVariableDescription res = Item(dict[systemType], variableDescriptionName);
                    dict[systemType].Remove(variableDescriptionName);
                    return res;
                }
            }

            return null;
        }

        /// <summary>
        /// Yields Undefined when GetParent&lt;IHardware&gt; returns null.
        /// </summary>
        public static ModelBusType GetBusType(this IBnObject obj)
        {
            ModelBusType type = ModelBusType.Undefined;
            IHardware hardware = obj.GetParent<IHardware>();
            if(hardware != null)
            {
                type = hardware.BusType;
            }
            return type;
        }

        /// <summary>
        /// Only CAN, ETH, FLX and LIN are mapped; any other value throws
        /// ArgumentOutOfRangeException carrying the value passed in.
        /// </summary>
        public static ProtocolType GetProtocolType(this BusType busType)
        {
            switch (busType)
            {
                case BusType.CAN: return ProtocolType.Can;
                case BusType.ETH: return ProtocolType.Eth;
                case BusType.FLX: return ProtocolType.FlexRay;
                case BusType.LIN: return ProtocolType.Lin;
            }

            throw new System.ArgumentOutOfRangeException(nameof(busType), busType, null);
        }
    }
}
