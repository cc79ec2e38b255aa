/*
 * Answers questions about variables and variable descriptions, starting from identifier strings
 * shaped like storage:platform(raster)://variable path, where the storage part is optional.
 * TrySplitVariableIdentifierIntoElements parses such a string, and
 * TryGetVariableDescriptionForPlatformId maps its platform part to a legacy description. Most
 * lookups chain these two and then read addresses, types, block groups, related files or processor
 * data. Many lookups return null or -1 on failure, while the address, address-offset, address-mode
 * and data-type getters throw IndexOutOfRangeException.
 */
using System;
using System.IO;
using System.Linq;
using torneTec.Common.BasicVarDesc;
using torneTec.Common.DataTypes;
using torneTec.Common.VariableFramework.VariableDescriptionModel;
using torneTec.ControlDesk.VariablesManagementInterfaces;
using torneTec.InterfaceDefinitions.PlatformManagement;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Helper
{
    public class VariableDescriptionHelper
    {
        /// <summary>
        /// Single and multiprocessor descriptions are compatible when any related file has type
        /// cancfg, lincfg or flxcfg. A group is compatible when any member is, checked recursively.
        /// Any other description type gives false.
        /// </summary>
        public bool IsBusNavigatorCompatibleVarDesc(IVDVariableDescription variableDescription)
        {
            bool isCompatible = false;
            VDVariableDescriptionTypeConstants descriptionType = variableDescription.Information.Type;
            switch (descriptionType)
            {
                case VDVariableDescriptionTypeConstants.vdVariableDescriptionTypeMultiProcessor:
                    foreach (IVDRelatedFile relatedFile in variableDescription.RelatedFiles)
                    {
                        if ("cancfg" == relatedFile.FileType || "lincfg" == relatedFile.FileType || "flxcfg" == relatedFile.FileType)
                        {
                            isCompatible = true;
                            break;
                        }
                    }
                    break;
                case VDVariableDescriptionTypeConstants.vdVariableDescriptionTypeGroup:
                    // A description that reports the group type must implement
                    // IVDVariableDescriptionGroup; otherwise the as-cast gives null and the loop
                    // throws NullReferenceException.
                    foreach (IVDVariableDescription subDescription in (variableDescription as IVDVariableDescriptionGroup).VariableDescriptions)
                    {
                        isCompatible |= IsBusNavigatorCompatibleVarDesc(subDescription);
                    }
                    break;
                case VDVariableDescriptionTypeConstants.vdVariableDescriptionTypeSingle:
                    foreach (IVDRelatedFile relatedFile in variableDescription.RelatedFiles)
                    {
                        if ("cancfg" == relatedFile.FileType || "lincfg" == relatedFile.FileType || "flxcfg" == relatedFile.FileType)
                        {
                            isCompatible = true;
                            break;
                        }
                    }
                    break;
            }
            return isCompatible;
        }

        /// <summary>
        /// A null result from the legacy lookup means no description exists for that platform id,
        /// and the out value is then null.
        /// </summary>
        internal static bool TryGetVariableDescriptionForPlatformId(string platformId, out IVDVariableDescription variableDescription)
        {
            variableDescription = VariableDescriptionHelperVf.GetLegacyVariableDescriptionForPlatformId(platformId);
            return variableDescription != null;
        }

        /// <summary>
        /// Rebuilds platform(raster)://variableName from the platform and raster of identifier,
        /// dropping any storage prefix, but only when variableName exists in that platform's
        /// description. For example, identifier S:P1(R1)://x/y and variableName z give P1(R1)://z.
        /// Otherwise the result is null.
        /// </summary>
        public static string GetRootVariable(string variableName, string identifier)
        {
            VariableIdentifierElements elements;
            IVDVariableDescription variableDescription;
            if (TrySplitVariableIdentifierIntoElements(identifier, out elements) && TryGetVariableDescriptionForPlatformId(elements.Platform, out variableDescription))
            {
                if (variableDescription?.Variables?.Item(variableName) != null)
                {
                    return $"{elements.Platform}({elements.Raster})://{variableName}";
                }
            }
            return null;
        }

        /// <summary>
        /// Asks the variables-management service's active experiment for the platform id that
        /// belongs to this description.
        /// </summary>
        public static string GetDeviceName(IVDVariableDescription variableDescription)
        {
            return ServiceProviderHelper.GetService<IVariablesManagement>().ActiveExperiment.GetPlatformIdOfVariableDescription(variableDescription);
        }

        /// <summary>
        /// Uses the whole variable part of the path, for example x/y, as the key into the
        /// description's Variables collection.
        /// </summary>
        internal static IVDVariable GetVariableByPath(string path)
        {
            VariableIdentifierElements elements;
            IVDVariableDescription variableDescription;
            if (TrySplitVariableIdentifierIntoElements(path, out elements) && TryGetVariableDescriptionForPlatformId(elements.Platform, out variableDescription))
            {
                return variableDescription.Variables.Item(elements.Variable);
            }
            return null;
        }

        /// <summary>
        /// Walks RootNode's subgroups one slash-separated segment at a time, so the variable part
        /// A/B returns RootNode→A→B. A missing segment makes the result null. An empty variable
        /// part splits into one empty segment and looks up a subgroup named "".
        /// </summary>
        internal static IVDBlockGroup GetBlockGroup(string path)
        {
            VariableIdentifierElements elements;
            IVDVariableDescription variableDescription;
            if (TrySplitVariableIdentifierIntoElements(path, out elements) && TryGetVariableDescriptionForPlatformId(elements.Platform, out variableDescription))
            {
                string[] groupNames = elements.Variable.Split(new string[] { "/" }, StringSplitOptions.None);
                if (groupNames.Any())
                {
                    IVDBlockGroup blockGroup = variableDescription.RootNode;
                    foreach (string groupName in groupNames)
                    {
                        blockGroup = blockGroup.SubGroups.Item(groupName);
                        if (blockGroup == null)
                        {
                            break;
                        }
                    }
                    return blockGroup;
                }
            }
            return null;
        }

        /// <summary>
        /// AddressSafe is unboxed as int and then converted to uint, so in an unchecked context -1
        /// becomes 4294967295. A variable that is not found, or an unset address, throws
        /// IndexOutOfRangeException.
        /// </summary>
        public static uint GetAddressForVariable(string path)
        {
            IVDVariable variable = GetVariableByPath(path);
            if (variable != null)
            {
                IVDVariableAddressInfo addressInfo = variable.AddressInfo;
                if (addressInfo.AddressSafe != null)
                {
                    return (uint)(int)addressInfo.AddressSafe;
                }
            }
            throw new IndexOutOfRangeException("Variable Address is not set");
        }

        /// <summary>
        /// Follows the same pattern as GetAddressForVariable, applied to AddressOffsetSafe.
        /// </summary>
        public static uint GetAddressOffsetForVariable(string path)
        {
            IVDVariable variable = GetVariableByPath(path);
            if (variable != null)
            {
                IVDVariableAddressInfo addressInfo = variable.AddressInfo;
                if (addressInfo.AddressOffsetSafe != null)
                {
                    return (uint)(int)addressInfo.AddressOffsetSafe;
                }
            }
            throw new IndexOutOfRangeException("Variable AddressOffset is not set");
        }

        public static IVDVariableDescription GetVariableDescription(string path)
        {
            IVDVariable variable = GetVariableByPath(path);
            if (variable == null)
            {
                return null;
            }
            return variable.VariableDescription;
        }

        /// <summary>
        /// Reads the mode from the variable's Typedef; the exception is thrown only when the
        /// variable is not found.
        /// </summary>
        public static VDAddressModeConstants GetAddressModeForVariable(string path)
        {
            IVDVariable variable = GetVariableByPath(path);
            if (variable != null)
            {
                return variable.Typedef.AddressMode;
            }
            throw new IndexOutOfRangeException("Variable Address Mode is not set");
        }

        public static BaseType GetDataTypeForVariable(string path)
        {
            IVDVariable variable = GetVariableByPath(path);
            if (variable != null)
            {
                return variable.BaseType;
            }
            throw new IndexOutOfRangeException("Variable Data Type is not set");
        }

        /// <summary>
        /// Returns the file name without extension of the first related file of type trc, so
        /// C:\a\app.trc gives app. The result is null when the identifier does not parse, the
        /// platform is unknown or no such file exists.
        /// </summary>
        public static string GetMemberApplicationName(string path)
        {
            VariableIdentifierElements elements;
            if (TrySplitVariableIdentifierIntoElements(path, out elements))
            {
                IVDVariableDescription variableDescription;
                TryGetVariableDescriptionForPlatformId(elements.Platform, out variableDescription);
                if (variableDescription != null)
                {
                    foreach (IVDRelatedFile relatedFile in variableDescription.RelatedFiles)
                    {
                        if (relatedFile.FileType.Equals("trc"))
                        {
                            return Path.GetFileNameWithoutExtension(relatedFile.FilePathName);
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Performs the same lookup as GetMemberApplicationName, keyed by the platform object's
        /// PoExperimentName instead of a parsed identifier.
        /// </summary>
        internal static string GetMemberApplicationNameForPlatform(IPlatformObject platform)
        {
            IVDVariableDescription variableDescription;
            TryGetVariableDescriptionForPlatformId(platform.PoExperimentName, out variableDescription);
            if (variableDescription != null)
            {
                foreach (IVDRelatedFile relatedFile in variableDescription.RelatedFiles)
                {
                    if (relatedFile.FileType.Equals("trc"))
                    {
                        return Path.GetFileNameWithoutExtension(relatedFile.FilePathName);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Single and group descriptions give 0. A multiprocessor description gives the ServiceID
        /// of the first device info with a non-null ProcessorName, or 0 when none has one. Any
        /// other type also gives 0.
        /// </summary>
        public static int GetProcessorIndexForVariableDescription(IVDVariableDescription variableDescription)
        {
            VDVariableDescriptionTypeConstants descriptionType = variableDescription.Information.Type;
            int processorIndex = 0;
            switch (descriptionType)
            {
                case VDVariableDescriptionTypeConstants.vdVariableDescriptionTypeSingle:
                    return processorIndex;
                case VDVariableDescriptionTypeConstants.vdVariableDescriptionTypeGroup:
                    return processorIndex;
                case VDVariableDescriptionTypeConstants.vdVariableDescriptionTypeMultiProcessor:
                    foreach (IVDDeviceInfo deviceInfo in variableDescription.DeviceInfos)
                    {
                        if (deviceInfo.ProcessorName != null)
                        {
                            processorIndex = deviceInfo.ServiceID;
                            break;
                        }
                    }
                    break;
            }
            return processorIndex;
        }

        public static int GetProcessorIndexForDta(string path)
        {
            IVDVariable variable = GetVariableByPath(path);
            if (variable != null)
            {
                // Subtracts one, so a ServiceID of 3 gives 2, while single and group descriptions
                // give -1, the same value as a path that is not found.
                return GetProcessorIndexForVariableDescription(variable.VariableDescription) - 1;
            }
            return -1;
        }

        /// <summary>
        /// Ignores the description type and returns the first ServiceID whose ProcessorName is not
        /// null, or -1 when there is none or the variable is not found.
        /// </summary>
        internal static int GetServiceId(string path)
        {
            IVDVariable variable = GetVariableByPath(path);
            if (variable != null)
            {
                foreach (IVDDeviceInfo deviceInfo in variable.VariableDescription.DeviceInfos)
                {
                    if (deviceInfo.ProcessorName != null)
                    {
                        return deviceInfo.ServiceID;
                    }
                }
            }
            return -1;
        }

        internal static string GetPlatformUniqueIdByPath(string variablePathWithPlatform)
        {
            VariableIdentifierElements elements;
            if (TrySplitVariableIdentifierIntoElements(variablePathWithPlatform, out elements))
            {
                return elements.Platform;
            }
            return null;
        }

        internal static string GetNormalizedVariablePath(string variablePathWithPlatform)
        {
            VariableIdentifierElements elements;
            if (TrySplitVariableIdentifierIntoElements(variablePathWithPlatform, out elements))
            {
                return elements.Variable;
            }
            return null;
        }

        /// <summary>
        /// Converts the legacy description to its modern container part and returns the Period of
        /// the first SDF sampling period; -1 remains when any step of that chain gives nothing.
        /// </summary>
        internal static double GetSampleTime(string variablePathWithPlatform)
        {
            double sampleTime = -1d;
            VariableIdentifierElements elements;
            if (TrySplitVariableIdentifierIntoElements(variablePathWithPlatform, out elements))
            {
                IVDVariableDescription legacyDescription = VariableDescriptionHelperVf.GetLegacyVariableDescriptionForPlatformId(elements.Platform);
                if (legacyDescription != null)
                {
                    IVariableDescriptionContainerPart containerPart = VariableDescriptionHelperVf.GetModernForLegacy(legacyDescription);
                    if (containerPart != null)
                    {
                        ISdfVariableDescriptionContainerPartData sdfData = containerPart.FormatSpecificData.SdfData;
                        if (sdfData != null)
                        {
                            ISamplingPeriod samplingPeriod = sdfData.SamplingPeriods.FirstOrDefault();
                            if (samplingPeriod != null)
                            {
                                sampleTime = samplingPeriod.Period;
                            }
                        }
                    }
                }
            }
            return sampleTime;
        }

        /// <summary>
        /// Splitting on ")://" must give exactly two parts, so a second ")://" inside the variable
        /// path fails. The raster follows the last "(" of the first part, and a storage prefix is
        /// cut off at the first ":" of what remains. For example, S:P1(R1)://a/b gives Storage S,
        /// Platform P1, Raster R1 and Variable a/b. Without "(" the identifier is rejected, and
        /// without ":" Storage stays unset.
        /// </summary>
        internal static bool TrySplitVariableIdentifierIntoElements(string variableIdentifier, out VariableIdentifierElements variableIdentifierElements)
        {
            if (IsValidIdentifier(variableIdentifier))
            {
                string[] parts = variableIdentifier.Split(new string[] { ")://" }, StringSplitOptions.None);
                if (parts.Length == 2)
                {
                    variableIdentifierElements = new VariableIdentifierElements();
                    string platformPart = parts[0];
                    variableIdentifierElements.Variable = parts[1];
                    int rasterStart = platformPart.LastIndexOf("(", StringComparison.Ordinal);
                    if (rasterStart != -1)
                    {
                        variableIdentifierElements.Raster = platformPart.Substring(rasterStart + 1);
                        platformPart = platformPart.Substring(0, rasterStart);
                        int storageEnd = platformPart.IndexOf(":", StringComparison.Ordinal);
                        if (storageEnd != -1)
                        {
                            variableIdentifierElements.Storage = platformPart.Substring(0, storageEnd);
                            platformPart = platformPart.Substring(storageEnd + 1);
                        }
                        variableIdentifierElements.Platform = platformPart;
                        return true;
                    }
                }
            }
            variableIdentifierElements = null;
            return false;
        }

        /// <summary>
        /// Only checks that "://" occurs somewhere; a null identifier throws NullReferenceException
        /// here.
        /// </summary>
        private static bool IsValidIdentifier(string variableIdentifier)
        {
            if (variableIdentifier.IndexOf("://", StringComparison.Ordinal) == -1)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The display-name lookup must return an object, because VarDescWrapper is read from it
        /// without a check.
        /// </summary>
        internal static IVDVariableDescription GetVariableDescriptionByDisplayName(string displayName)
        {
            return VariableDescriptionHelperVf.GetVariableDescriptionByDisplayName(displayName).VarDescWrapper;
        }
    }
}
