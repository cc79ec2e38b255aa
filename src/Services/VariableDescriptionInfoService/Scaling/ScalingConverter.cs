/*
 * Maps a variable-description scaling to its Fx wrapper by type pattern, and the order of the
 * cases decides which wrapper is chosen.
 */
using System;
using System.Linq;
using torneTec.BusNavigator.BusConfigurationManager.Interfaces.FlexRayVariableDescriptionInfoService;
using torneTec.Common.VariableFramework.VariableDescriptionModel;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.VariableDescriptionInfoService.Scaling
{
    internal class ScalingConverter : IScalingConverter
    {
        public IFxScaling Create(IFxObject parent, IScaling scaling)
        {
            switch (scaling)
            {
                case INumericTableScaling numericTableScaling:
                    return new FxNumericTableScaling(parent, numericTableScaling);
                // A polynomial with at most two numerator terms and a denominator that is empty or
                // exactly [1] is wrapped directly. For example, numerator [0.5, 2] with
                // denominator [1] qualifies, while denominator [2] falls through to the next case.
                case IPolynomialScaling polynomialScaling
                    when polynomialScaling.Numerator.Count <= 2 &&
                         (polynomialScaling.Denominator.Count == 0
                          || polynomialScaling.Denominator.Count == 1 && polynomialScaling.Denominator[0] == 1):
                    return new FxLinearScaling(parent, polynomialScaling);
                case IPolynomialScaling _:
                case IFormulaScaling _:
                    // Other polynomials and all formula scalings get a linear wrapper with the
                    // fixed arguments 1 and 0 instead of their own coefficients.
                    return new FxLinearScaling(parent, scaling, 1d, 0d);
                // Range tables are tested before plain verbal tables, so an object implementing
                // both becomes a range scaling.
                case IVerbalTableRangeScaling verbalTableRangeScaling:
                    return new FxVerbalTableRangeScaling(parent, verbalTableRangeScaling);
                case IVerbalTableScaling verbalTableScaling:
                    return new FxVerbalTableScaling(parent, verbalTableScaling);
                case IMultiScaling multiScaling:
                    return new FxMultiScaling(parent, multiScaling);
                default:
                    // Also reached for a null scaling, because type patterns never match null.
                    throw new ArgumentOutOfRangeException(nameof(scaling));
            }
        }
    }
}
