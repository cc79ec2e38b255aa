/*
 * Looks up variable descriptions and block groups in the active experiment, reached each time
 * through the IVariablesManagement service. TryGetBlockGroupByPath splits a path into platform and
 * variable parts and finds that platform's legacy description. It converts that description with
 * GetModernForLegacy into a container, then walks the container's group tree one slash-separated
 * name at a time through TryFindSubGroupBySubGroupNames.
 */
using System;
using System.Linq;
using torneTec.Common.VariableFramework.VariableDescriptionModel;
using torneTec.Common.BasicVarDesc;
using torneTec.ControlDesk.VariablesManagementInterfaces;
using torneTec.ControlDesk.VariablesManagementInterfaces.Model;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Helper
{
    internal class VariableDescriptionHelperVf
    {
        internal static IVDVariableDescription GetLegacyVariableDescriptionForPlatformId(string platformId)
        {
            // The null-conditional steps make this return null when the service or the active
            // experiment is missing.
            return ServiceProviderHelper.GetService<IVariablesManagement>()?.ActiveExperiment?
                .GetActiveLegacyVariableDescriptionOfPlatform(platformId);
        }

        internal static IVariableDescription GetVariableDescriptionByDisplayName(string displayName)
        {
            // Searches every platform of the active experiment and compares names
            // case-sensitively; SingleOrDefault gives null when no name matches and throws if two
            // descriptions share the name.
            return ServiceProviderHelper.GetService<IVariablesManagement>().ActiveExperiment.Platforms.Values
                .SelectMany(platform => platform.VariableDescriptions.Values,
                    (platform, variableDescription) =>
                        new {platform, variableDescription})
                .Where(a => a.variableDescription.Name.Equals(displayName))
                .Select(a => a.variableDescription).SingleOrDefault();
        }

        internal static bool TryGetBlockGroupByPath(string path, out IGroup group)
        {

            if (VariableDescriptionHelper.TrySplitVariableIdentifierIntoElements(path,
                    out var variableIdentifierElements) &&
                VariableDescriptionHelper.TryGetVariableDescriptionForPlatformId(
                    variableIdentifierElements.Platform, out var legacyVariableDescription))
            {
                IVariableDescriptionContainerPart variableContainer = GetModernForLegacy(legacyVariableDescription);

                if (variableContainer != null)
                {
                    // StringSplitOptions.None keeps empty segments, such as one from a doubled
                    // slash, as names to look up.
                    string[] subGroupNames = variableIdentifierElements.Variable.Split(new[] { "/" },
                        StringSplitOptions.None);

                    if (subGroupNames.Any())
                    {
                        IGroup startingBlockGroup = variableContainer.RootGroup;

                        if (TryFindSubGroupBySubGroupNames(subGroupNames, startingBlockGroup, out var subGroup))
                        {
                            group = subGroup;
                            return true;
                        }
                    }
                }
            }

            // Any failed step ends here, so the out value is always null when false is returned.
            group = null;

            return false;
        }

        private static bool TryFindSubGroupBySubGroupNames(string[] subGroupNames, IGroup startingBlockGroup,
            out IGroup subGroup)
        {
            IGroup currentBlockGroup = startingBlockGroup;

            // The first name is skipped without being checked, as it stands for the starting
            // group, so "Root/A/B" walks Root to A to B; TryGetValue overwrites the captured
            // currentBlockGroup on each hit, and Any stops at the first missing name.
            if (subGroupNames.Skip(1).Any(split => !currentBlockGroup.SubGroups.TryGetValue(split, out currentBlockGroup)))
            {
                subGroup = null;
                return false;
            }

            subGroup = currentBlockGroup;
            return true;
        }

        internal static IVariableDescriptionContainerPart GetModernForLegacy(IVDVariableDescription variableDescription)
        {
            return ServiceProviderHelper.GetService<IVariablesManagement>().VarDescWrapperConverter.GetModernForLegacy(
                variableDescription);
        }
    }
}
