/*
 * Base for the scaling wrappers shown here. It keeps the source IScaling for subclasses and
 * derives the conversion type and unit from it on first access. ConversionType is chosen by
 * matching the source object against scaling interfaces in a fixed order, so the subclasses only
 * add their specific data.
 */
using System;

using torneTec.BusNavigator.BusConfigurationManager.Interfaces.FlexRayVariableDescriptionInfoService;
using torneTec.BusNavigator.BusConfigurationManager.Interfaces.FlexRayVariableDescriptionInfoService.Enums;
using torneTec.Common.VariableFramework.VariableDescriptionModel;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.VariableDescriptionInfoService.Scaling
{
    /// <summary>
    /// Information class for <see cref="IFxScaling"/>
    /// </summary>
    public class FxScaling : FxObject, IFxScaling
    {
        private readonly Lazy<ScalingType> conversionType;
        private readonly Lazy<string> unit;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="parent"><inheritdoc /></param>
        /// <param name="scaling">Scaling information.</param>
        public FxScaling(IFxObject parent, IScaling scaling)
            : base(parent, scaling.Name, scaling.Name)
        {
            // Subclasses read this property to get type-specific data; the base call above already
            // dereferenced scaling.Name, so a null scaling throws before this line.
            Scaling = scaling;
            conversionType = new Lazy<ScalingType>(GetConversionType);
            unit = new Lazy<string>(GetUnit);
        }

        /// <inheritdoc />
        public ScalingType ConversionType => conversionType.Value;

        /// <inheritdoc />
        public string Unit => unit.Value;

        internal IScaling Scaling { get; }

        private ScalingType GetConversionType()
        {
            switch (Scaling)
            {
                case IPolynomialScaling polynomialScaling:
                {
                    // && binds tighter than ||, so the denominator must be empty or exactly [1].
                    // Numerator [2, 0.5] over denominator [1] is Linear; the same numerator over
                    // [2], or numerator [1, 2, 3], is Rational.
                    if (polynomialScaling.Numerator.Count <= 2 && (polynomialScaling.Denominator.Count == 0 || polynomialScaling.Denominator.Count == 1 && polynomialScaling.Denominator[0] == 1))
                    {
                        return ScalingType.Linear;
                    }

                    return ScalingType.Rational;
                }

                case IFormulaScaling _:
                {
                    return ScalingType.Formula;
                }

                case IMultiScaling _:
                {
                    return ScalingType.Multi;
                }

                case INumericTableScaling numericTableScaling:
                {
                    return numericTableScaling.IsInterpolated ? ScalingType.Interpolating : ScalingType.NonInterpolating;
                }

                // Cases are tried in order, so an object matching both verbal interfaces is
                // reported as a range table; the same holds for the two status string cases.
                case IVerbalTableRangeScaling _:
                {
                    return ScalingType.VerbalRangeTable;
                }

                case IVerbalTableScaling _:
                {
                    return ScalingType.VerbalTable;
                }

                case IStatusStringRangeScaling _:
                {
                    return ScalingType.StatusStringRange;
                }

                case IStatusStringScaling _:
                {
                    return ScalingType.StatusString;
                }

                default:
                {
                    // Lazy caches this exception, so every later ConversionType read rethrows it.
                    throw new ArgumentOutOfRangeException(nameof(Scaling));
                }
            }
        }

        private string GetUnit()
        {
            // A null unit is reported as an empty string.
            return Scaling.Unit ?? string.Empty;
        }
    }
}
