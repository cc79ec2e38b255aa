/*
 * Wraps one scalar variable as a signal, exposing its bit layout, byte order, data type, unit and
 * scaling through properties that each compute their value once, on first read, via a Lazy field.
 * Start bit and bit length come from bus model references attached to the variable: a signal
 * instance is tried first, a multiplexer switch second, and zero is the fallback. Byte order falls
 * back from the variable to its parent container's global properties. The data type is derived
 * from number format and byte size.
 */
using System;
using torneTec.Common.VariableFramework.VariableDescriptionModel;
using torneTec.BusNavigator.BusConfigurationManager.Interfaces.FlexRayVariableDescriptionInfoService;
using torneTec.BusNavigator.BusConfigurationManager.Interfaces.FlexRayVariableDescriptionInfoService.Enums;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.VariableDescriptionInfoService.Scaling;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.VariableDescriptionInfoService
{
    /// <summary>
    /// Printable Interface for a Service.VariableDescriptionInfo Signal
    /// </summary>
    internal class FxSignal : FxObject, IFxSignal
    {
        #region Private fields

        /// <summary>
        /// The source for every lazy getter; it is assigned only in the constructor.
        /// </summary>
        private readonly IScalarVariable variable;
        private readonly Lazy<IFxScaling> scaling;
        private readonly Lazy<int> startBitPosition;
        private readonly Lazy<long> bitLength;
        private readonly Lazy<FxByteOrderConstants> byteOrder;
        private readonly Lazy<FxVariableDataType> baseDataType;
        private readonly Lazy<string> trcPath;
        private readonly Lazy<string> unit;

        #endregion

        #region Construction

        /// <summary>
        /// Name from the variable, ID and trace path from its variable path; every other value is
        /// read on first access.
        /// </summary>
        internal FxSignal(IFxObject parent, IScalarVariable variable)
            : base(parent, variable.Name, variable.GetVariablePath())
        {
            this.variable = variable;
            // The trace path is the ID given to the base constructor, which is the variable path.
            this.trcPath = new Lazy<string>(() => this.ID);
            // These instance methods run only on first access, so they already see the assigned
            // variable field.
            this.scaling = new Lazy<IFxScaling>(this.GetScaling);
            this.startBitPosition = new Lazy<int>(this.GetStartBit);
            this.bitLength = new Lazy<long>(this.GetBitLength);
            // The static helpers capture the constructor parameter, which is the same object as
            // the field.
            this.byteOrder = new Lazy<FxByteOrderConstants>(() => GetByteOrder(variable));
            this.baseDataType = new Lazy<FxVariableDataType>(() => GetDataType(variable));
            this.unit = new Lazy<string>(() => GetUnit(variable));
        }

        private static string GetUnit(IScalarVariable scalarVariable)
        {
            // A null unit becomes an empty string, so Unit never returns null.
            return scalarVariable.Unit ?? String.Empty;
        }

        private static FxVariableDataType GetDataType(IScalarVariable scalarVariable)
        {
            IScalarTypeInformation scalarTypeInformation = scalarVariable.TypeInfo;
            // Reading Value on the nullable size throws InvalidOperationException when no size is
            // set; this happens on the first read of BaseDataType.
            ulong sizeInBytes = scalarTypeInformation.SizeInBytes.Value;
            // Example: SignedFixedPoint with 2 bytes returns Int16, while FloatingPoint with 2
            // bytes matches no inner case, breaks out and ends at ByteArray.
            switch (scalarTypeInformation.NumberFormat)
            {
                case NumberFormat.FloatingPoint:
                    switch (sizeInBytes)
                    {
                        case 4:
                            return FxVariableDataType.Float;
                        case 8:
                            return FxVariableDataType.Double;
                    }
                    break;

                case NumberFormat.SignedFixedPoint:
                    switch (sizeInBytes)
                    {
                        case 1:
                            return FxVariableDataType.Int8;
                        case 2:
                            return FxVariableDataType.Int16;
                        case 4:
                            return FxVariableDataType.Int32;
                        case 8:
                            return FxVariableDataType.Int64;
                    }
                    break;

                case NumberFormat.UnsignedFixedPoint:
                    switch (sizeInBytes)
                    {
                        case 1:
                            return FxVariableDataType.UInt8;
                        case 2:
                            return FxVariableDataType.UInt16;
                        case 4:
                            return FxVariableDataType.UInt32;
                        case 8:
                            return FxVariableDataType.UInt64;
                    }
                    break;
            }

            // Any format not listed, or any unmatched size such as 3 bytes, yields ByteArray.
            return FxVariableDataType.ByteArray;
        }

        private static FxByteOrderConstants GetByteOrder(IScalarVariable scalarVariable)
        {
            // The variable's own byte order wins; when it is null, the container's global setting
            // is used. If both are null, the switch goes to default and returns Unknown.
            switch (scalarVariable.ByteOrder ?? scalarVariable.ParentContainerPart.GlobalProperties.ByteOrder)
            {
                case torneTec.Common.VariableFramework.VariableDescriptionModel.ByteOrder.BigEndian:
                    return FxByteOrderConstants.BigEndian;

                case torneTec.Common.VariableFramework.VariableDescriptionModel.ByteOrder.LittleEndian:
                    return FxByteOrderConstants.LittleEndian;

                default:
                    return FxByteOrderConstants.Unknown;
            }
        }

        private long GetBitLength()
        {
            // The signal instance's length counts only when its Signal is an IBusISignal with a
            // BitLength set.
            IBusSignalInstance instance = variable.GetBusModelReferenceByType<IBusSignalInstance>();
            if (instance != null)
            {
                if (instance.Signal is IBusISignal sig)
                {
                    if (sig.BitLength.HasValue)
                        return sig.BitLength.Value;
                }
            }

            // A multiplexer switch reference supplies the length when the instance path gave none.
            var signal = variable.GetBusModelReferenceByType<IBusMuxSwitch>();

            if (signal != null)
            {
                if (signal.BitLength.HasValue)
                    return signal.BitLength.Value;
            }

            // Zero means neither reference carried a length.
            return 0;
        }

        private int GetStartBit()
        {
            IBusSignalInstance instance = variable.GetBusModelReferenceByType<IBusSignalInstance>();
            if (instance != null)
            {
                // Layout is a nullable struct, and both it and its StartBitPosition must be set
                // before the value is read.
                LayoutStruct? layout = instance.Layout;
                if (layout != null && layout.Value.StartBitPosition != null)
                {
                    LayoutStruct? layout2 = instance.Layout;
                    return layout2.Value.StartBitPosition.Value;
                }
            }

            // Uses the same fallback order as GetBitLength: signal instance first, then
            // multiplexer switch.
            var signal = variable.GetBusModelReferenceByType<IBusMuxSwitch>();
            if (signal != null)
            {
                LayoutStruct? layout = signal.Layout;
                if (layout.HasValue && layout.Value.StartBitPosition != null)
                {
                    LayoutStruct? layout2 = signal.Layout;
                    return layout2.Value.StartBitPosition.Value;
                }
            }

            // This returns 0, so a missing start bit cannot be told apart from bit 0.
            return default;
        }
        #endregion

        #region IFxSignal

        /// <inheritdoc />
        public string TrcPath => trcPath.Value;

        /// <inheritdoc />
        public IFxScaling Scaling => scaling.Value;

        /// <inheritdoc />
        public int StartBitPosition => startBitPosition.Value;

        /// <inheritdoc />
        public long BitLength => bitLength.Value;

        /// <inheritdoc />
        public FxByteOrderConstants ByteOrder => byteOrder.Value;

        /// <inheritdoc />
        public FxVariableDataType BaseDataType => baseDataType.Value;

        /// <inheritdoc />
        public string Unit => unit.Value;
        #endregion

        /// <summary>
        /// Runs at most once, through the scaling Lazy. It hands this signal and the variable's
        /// scaling description to a new converter.
        /// </summary>
        private IFxScaling GetScaling()
        {
            ScalingConverter scalingConverter = new ScalingConverter();
            return scalingConverter.Create(this, variable.Scaling);
        }

    }
}
