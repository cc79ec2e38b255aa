/*
 * Represents one range of a multi scaling. The input bounds are copied as doubles at construction,
 * while the output scaling is converted through ScalingConverter only when first read, with this
 * entry as its parent. Name and ID are empty strings.
 */
using System;

using torneTec.BusNavigator.BusConfigurationManager.Interfaces.FlexRayVariableDescriptionInfoService;
using torneTec.Common.VariableFramework.VariableDescriptionModel;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.VariableDescriptionInfoService.Scaling
{
    /// <summary>
    /// Information class for <see cref="IFxMultiScalingEntry"/>
    /// </summary>
    public class FxMultiScalingEntry : FxObject, IFxMultiScalingEntry
    {
        private readonly Lazy<IFxScaling> scaling;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="parent">Information about the parent class.</param>
        /// <param name="multiScalingEntry">Multi scaling entry.</param>
        public FxMultiScalingEntry(IFxObject parent, IMultiScalingEntry multiScalingEntry) : base(
                                                                                                  parent, string.Empty, string.Empty)
        {
            // An input range of 0 to 10 gives LowerLimit 0.0 and UpperLimit 10.0; the bounds are
            // not checked against each other.
            LowerLimit = (double)multiScalingEntry.In.LowerBound;
            UpperLimit = (double)multiScalingEntry.In.UpperBound;
            scaling = new Lazy<IFxScaling>(() => CreateScaling(multiScalingEntry.Out));
        }

        /// <inheritdoc />
        public double LowerLimit { get; }

        /// <inheritdoc />
        public IFxScaling Scaling => scaling.Value;

        /// <inheritdoc />
        public double UpperLimit { get; }

        private IFxScaling CreateScaling(IScaling scalingEntry)
        {
            // A new converter is made on each call, and the Lazy field limits this to one
            // successful call per entry.
            var converter = new ScalingConverter();
            return converter.Create(this, scalingEntry);
        }
    }
}
