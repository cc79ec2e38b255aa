using System.Linq;
using torneTec.Common.VariableFramework.VariableDescriptionModel;
using torneTec.Common.VariableFramework.VariableDescriptionModel.Identifier;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.VariableDescriptionInfoService
{
    /// <summary>
    /// Provides helper to acccess and convert flexray variable block informations.
    /// </summary>
    internal static class FxHelper
    {
        /// <summary>
        /// Gets the variable path of the variable.
        /// </summary>
        /// <param name="variable">Variable to get the path from.</param>
        /// <returns>The variable path.</returns>
        internal static string GetVariablePath(this IVariable variable) => new IdentifierFormatter().ToVariablePath(new IdentifierFactory().FromVariable(variable));

        /// <summary>
        /// Gets the bus model reference by type.
        /// </summary>
        /// <typeparam name="T">Type the function search for in a variables bus model reference.</typeparam>
        /// <param name="group">Variable block group to get the bus model reference type from.</param>
        /// <returns>The bus model reference object.</returns>
        internal static T GetBusModelReferenceByType<T>(this IGroup group) => (T)(object)group.FormatSpecificData.BusData.BusData.BusModelReferences.Where(a => a.Reference is T).Select(a => a.Reference).SingleOrDefault();

        /// <summary>
        /// Gets the bus model reference by type from the variable.
        /// </summary>
        /// <typeparam name="T">Type the function search for in a variables bus model reference.</typeparam>
        /// <param name="variable">Variable to get the bus model reference type from.</param>
        /// <returns>The bus model reference object.</returns>
        internal static T GetBusModelReferenceByType<T>(this IVariable variable) => (T)(object)variable.FormatSpecificData.BusData.BusData.BusModelReferences.Where(a => a.Reference is T).Select(a => a.Reference).SingleOrDefault();

        /// <summary>
        /// Gets the group semantic of the block group.
        /// </summary>
        /// <param name="group">Block group to get group semeantic.</param>
        /// <returns>The group semantic.</returns>
        internal static GroupSemantic? GetGroupSemantic(this IGroup group) => group?.FormatSpecificData?.BusData?.Semantic;

        /// <summary>
        /// Gets the path name of this group.
        /// </summary>
        /// <param name="group">Group to get path name from.</param>
        /// <returns>The full path name consisting of all parent names.</returns>
        internal static string PathName(this IGroup group)
        {
            var fullName = group.Name;
            var parent = group;

            // Walks up to the root and prepends each parent, for example root, then A, then B
            // gives "root/A/B". The group's own name is always the last segment.
            while (parent.ParentGroup is not null)
            {
                parent = parent.ParentGroup;
                fullName = parent.Name + "/" + fullName;
            }

            return fullName;
        }
    }
}
