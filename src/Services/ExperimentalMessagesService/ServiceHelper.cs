using System;
using System.Linq;
using System.Windows.Forms;
using torneTec.Common.BasicVarDesc;
using torneTec.BusNavigator.Automation.Internal;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.ExperimentalMessagesService
{
    /// <summary>
    /// ServiceHelper provides static methods
    /// </summary>
    internal class ServiceHelper
    {
        /// <summary>
        /// Gets the smaller of the calculated range limits
        /// </summary>
        /// <returns>minimum value</returns>
        internal static double GetMinForSignal(IBnPhysicalSignal signal)
        {
            // Taking Min of both limits keeps the result right when a negative Factor swaps them,
            // e.g. unsigned 8-bit with Factor -1 gives limits 0 and -255.
            double t1 = GetMinForSignalByDataType(signal);
            double t2 = GetMaxForSignalByDataType(signal);
            return Math.Min(t1, t2);
        }


        /// <summary>
        /// Gets the larger of the calculated range limits
        /// </summary>
        /// <returns>maximum value</returns>
        internal static double GetMaxForSignal(IBnPhysicalSignal signal)
        {
            double t1 = GetMinForSignalByDataType(signal);
            double t2 = GetMaxForSignalByDataType(signal);
            return Math.Max(t1, t2);
        }

        /// <summary>
        /// Calcalates the minimum of the physical value range
        /// </summary>
        /// <returns>Min Value</returns>
        internal static double GetMinForSignalByDataType(IBnPhysicalSignal signal)
        {
            IBnCANPhysicalSignal canSignal = (IBnCANPhysicalSignal)signal;
            // Any DataType outside 0 to 3 leaves this value at 0.
            double val = 0.0f;
            switch (canSignal.DataType)
            {
                case 0: // unsigned integer
                    val = 0;
                    // A raw value of 0 scales to Offset, e.g. Offset 5 gives 5.
                    val = val * canSignal.Factor + signal.Offset;
                    // Rounding up keeps the integer minimum inside the scaled range.
                    val = Math.Ceiling(val);
                    break;

                case 1: // signed integer
                    // For a Length of 8 this gives -128.
                    val = -Math.Pow(2, signal.Length) / 2;
                    val = val * canSignal.Factor + signal.Offset;
                    val = Math.Ceiling(val);
                    break;

                case 2: // single float
                    // With a Factor above 1 this product can pass double range or become infinite.
                    val = float.MinValue;
                    val = val * canSignal.Factor + signal.Offset;
                    break;
                case 3: // double float
                    val = double.MinValue;
                    val = val * canSignal.Factor + signal.Offset;
                    break;
            }
            return val;
        }

        /// <summary>
        /// Calcalates the maximum of the physical value range
        /// </summary>
        /// <returns>Max Value</returns>
        internal static double GetMaxForSignalByDataType(IBnPhysicalSignal signal)
        {
            IBnCANPhysicalSignal canSignal = (IBnCANPhysicalSignal)signal;
            double val = 0.0f;
            switch (canSignal.DataType)
            {
                case 0: // unsigned integer
                    // For a Length of 8 this gives 255, and with Factor 0.5 and Offset 0 it gives
                    // 127.5, floored to 127.
                    val = Math.Pow(2, signal.Length) - 1;
                    val = val * canSignal.Factor + signal.Offset;
                    // Rounding down keeps the integer maximum inside the scaled range.
                    val = Math.Floor(val);
                    break;

                case 1: // signed integer
                    // For a Length of 8 this gives 127.
                    val = Math.Pow(2, signal.Length) / 2 - 1;
                    val = val * canSignal.Factor + signal.Offset;
                    val = Math.Floor(val);
                    break;

                case 2: // single float
                    val = float.MaxValue;
                    val = val * canSignal.Factor + signal.Offset;
                    break;
                case 3: // double float
                    val = double.MaxValue;
                    val = val * canSignal.Factor + signal.Offset;
                    break;
            }
            return val;
        }

        /// <summary>
        /// Gets byte order of physical value.
        /// </summary>
        /// <returns>byte order</returns>
        internal static VDByteOrderConstants GetByteOrderForSignal(IBnPhysicalSignal signal)
        {
            // ByteLayout 0 maps to little endian and 2 to Motorola; every other value is reported
            // as undefined.
            if (((IBnCANPhysicalSignal)signal).ByteLayout == 0)
            {
                return VDByteOrderConstants.vdByteOrderLittleEndian;
            }
            else if (((IBnCANPhysicalSignal)signal).ByteLayout == 2)
            {
                return VDByteOrderConstants.vdByteOrderMotorola;
            }

            return VDByteOrderConstants.vdByteOrderUndefined;
        }
    }
}
