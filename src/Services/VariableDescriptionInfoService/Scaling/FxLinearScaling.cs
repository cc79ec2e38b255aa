using System;

using torneTec.BusNavigator.BusConfigurationManager.Interfaces.FlexRayVariableDescriptionInfoService;
using torneTec.Common.VariableFramework.VariableDescriptionModel;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.VariableDescriptionInfoService.Scaling
{
    /// <summary>
    /// Information class for <see cref="IFxLinearScaling"/>
    /// </summary>
    public class FxLinearScaling : FxScaling, IFxLinearScaling
    {
        private readonly Lazy<double> factor;
        private readonly Lazy<double> offset;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="parent"><inheritdoc /></param>
        /// <param name="scaling">Linear scaling information.</param>
        public FxLinearScaling(IFxObject parent, IScaling scaling) : base(parent, scaling)
        {
            // Factor and offset are the first two polynomial coefficients: Numerator [2, 5] gives
            // factor 5 and offset 2, that is value = 2 + 5 * raw.
            if (Scaling is IPolynomialScaling linearScaling)
            {
                // A missing coefficient reads as 0, so a constant numerator [2] gives factor 0 and offset 2.
                factor = new Lazy<double>(() => linearScaling.Numerator.Count > 1 ? (double)linearScaling.Numerator[1] : 0d);
                offset = new Lazy<double>(() => linearScaling.Numerator.Count > 0 ? (double)linearScaling.Numerator[0] : 0d);
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="parent">Parent information class.</param>
        /// <param name="scaling">Linear scaling information.</param>
        /// <param name="factor">Factor of the linear scaling.</param>
        /// <param name="offset">Offset of the linear scaling.</param>
        public FxLinearScaling(IFxObject parent, IScaling scaling, double factor, double offset) : base(parent, scaling)
        {
            // Uses the given values instead of reading them from the scaling.
            this.factor = new Lazy<double>(() => factor);
            this.offset = new Lazy<double>(() => offset);
        }

        /// <inheritdoc />
        public double Factor => factor.Value;

        /// <inheritdoc />
        public double Offset => offset.Value;
    }
}
