/*
 * Looks up scalings by name in a variable description and creates a linear one when the name is
 * not found, so repeated calls reuse the same object instead of adding duplicates. The identity
 * scaling has factor 1 and offset 0, while a signal scaling copies factor, offset and unit from
 * the signal.
 */
using System;
using torneTec.Common.BasicVarDesc;
using torneTec.BusNavigator.Automation.Internal;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.ExperimentalMessagesService
{
    /// <summary>
    /// Static Methods to create scaling part of description file
    /// </summary>
    public class Scalings
    {
        /// <summary>
        /// Gets the identity scaling object
        /// </summary>
        /// <returns>scaling object</returns>
        internal static IVDScaling GetIdentityScaling(IVDVariableDescription variableDescription)
        {
            string scalingName = "sys_var_scaling_conversion_transition";

            IVDScaling scaling = null;

            // The fixed name lets every caller share a single identity scaling per variable
            // description.
            scaling = variableDescription.Scalings[scalingName];

            if (scaling == null)
            {
                scaling = new LinearScalingClass();
                (scaling as LinearScalingClass).Name = scalingName;
                (scaling as LinearScalingClass).Description = "source_to_converted";
                (scaling as LinearScalingClass).Factor = 1.0d;
                (scaling as LinearScalingClass).Offset = 0.0d;
                (scaling as LinearScalingClass).Unit = "";
                (scaling as LinearScalingClass).Format = "%g";
                (scaling as LinearScalingClass).Temporary = 0;
                variableDescription.Scalings.Add(scaling);
                // The returned object comes from a second lookup after Add, not from the locally
                // built instance.
                scaling = variableDescription.Scalings[scalingName];
            }
            return scaling;
        }

        /// <summary>
        /// returns a scaling for a physical signal
        /// </summary>
        /// <returns>scaling</returns>
        internal static IVDScaling GetScalingForSignal(string messageName, IBnPhysicalSignal signal, IVDBlockGroup blockGroup)
        {

            // Example: path A/B, message M and signal S give BNV_Scaling__A/B__M__S, which the
            // replace below turns into BNV_Scaling__A__B__M__S.
            string scalingName = @"BNV_Scaling__" + blockGroup.PathName
                + @"__" + messageName
                + @"__" + signal.Name;
            scalingName = scalingName.Replace(@"/", @"__");

            IVDScaling scaling = null;

            scaling = blockGroup.VariableDescription.Scalings[scalingName];

            if (scaling == null)
            {
                LinearScalingClass sc = new LinearScalingClass();
                sc.Name = scalingName;
                sc.Description = "source_to_converted";
                // The signal must be a CAN physical signal; any other implementation makes this
                // cast throw.
                sc.Factor = ((IBnCANPhysicalSignal)signal).Factor;
                sc.Offset = signal.Offset;
                sc.Unit = signal.Unit;
                sc.Format = "%g";
                sc.Temporary = 0;
                // Here the scaling returned by Add is used directly.
                scaling = blockGroup.VariableDescription.Scalings.Add(sc);
            }
            return scaling;
        }
    }
}
