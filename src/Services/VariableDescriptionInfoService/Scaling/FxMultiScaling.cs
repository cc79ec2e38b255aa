/*
 * Turns a multi scaling into a list of range entries, each carrying its own inner scaling; the
 * list is built on the first read of Scalings and the same instance is returned afterwards.
 */
using System;
using System.Collections.Generic;

using torneTec.BusNavigator.BusConfigurationManager.Interfaces.FlexRayVariableDescriptionInfoService;
using torneTec.Common.VariableFramework.VariableDescriptionModel;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.VariableDescriptionInfoService.Scaling
{
    /// <summary>
    /// Information class for <see cref="IFxMultiScaling"/>
    /// </summary>
    public class FxMultiScaling : FxScaling, IFxMultiScaling
    {
        private readonly Lazy<List<IFxMultiScalingEntry>> multiScalings;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="parent"><inheritdoc /></param>
        /// <param name="scaling">Multi scaling information.</param>
        public FxMultiScaling(IFxObject parent, IMultiScaling scaling) : base(parent, scaling)
        {
            // Nothing from the table is read at construction; PopulateScalings runs once, on the
            // first Scalings access.
            multiScalings = new Lazy<List<IFxMultiScalingEntry>>(PopulateScalings);
        }

        /// <inheritdoc />
        public List<IFxMultiScalingEntry> Scalings => multiScalings.Value;

        private List<IFxMultiScalingEntry> PopulateScalings()
        {
            var result = new List<IFxMultiScalingEntry>();
            // The check restates the constructor's IMultiScaling argument, which the base stores;
            // an empty Table gives an empty list.
            if (Scaling is IMultiScaling scaling)
            {
                foreach (var multiScalingEntry in scaling.Table)
                {
                    // Each entry gets this scaling as its parent, and the list keeps the table's
                    // order.
                    var entry = new FxMultiScalingEntry(this, multiScalingEntry);
                    result.Add(entry);
                }
            }

            return result;
        }
    }
}
