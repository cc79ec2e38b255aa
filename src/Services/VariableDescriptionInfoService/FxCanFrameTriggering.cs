using torneTec.Common.VariableFramework.VariableDescriptionModel;
using System;
using Enums = torneTec.BusNavigator.BusConfigurationManager.Interfaces.FlexRayVariableDescriptionInfoService.Enums;
using FlexRayVariableDescriptionInfoServiceInterfaces = torneTec.BusNavigator.BusConfigurationManager.Interfaces.FlexRayVariableDescriptionInfoService;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.VariableDescriptionInfoService;

/// <summary>
/// The CAN frame triggering contains the Sender or the Receiver PDUs carried in a slot or can frame.
/// </summary>
public class FxCanFrameTriggering : FxTriggering, FlexRayVariableDescriptionInfoServiceInterfaces.IFxCanFrameTriggering
{

    /// <summary>
    /// Initializes a new instance of the <see cref="FxCanFrameTriggering"/> class.
    /// </summary>
    /// <param name="parent">Parent of the CAN frame triggering. In general it is a FX cluster.</param>
    /// <param name="frameTriggering">The Frame Triggering description object</param>
    public FxCanFrameTriggering(FlexRayVariableDescriptionInfoServiceInterfaces.IFxObject parent, IBusCANFrameTriggering frameTriggering) : base(parent, frameTriggering)
    {
        // Each value is read from the description object on first access only and then cached for
        // the life of this instance.
        extendedAddressing = new Lazy<bool>(() => frameTriggering.ExtendedAddressing == true);
        // A missing lower or upper ID becomes 0, so an absent bound cannot be told apart from an
        // explicit ID of 0.
        lowerId = new Lazy<int>(() => frameTriggering.LowerId == null ? default : frameTriggering.LowerId.Value);
        upperId = new Lazy<int>(() => frameTriggering.UpperId == null ? default : frameTriggering.UpperId.Value);
        bitRateSwitch = new Lazy<bool>(() => frameTriggering.TxBitRateSwitch);
        // Only the CAN FD behavior maps to CAN FD; every other value, including unknown ones, is
        // treated as a classic CAN frame.
        canFrameTxBehavior = new Lazy<Enums.FxECanFrameTxBehavior>(() => frameTriggering.CanFrameBehavior == ECanFrameTxBehavior.ECANFRAMETXBEHAVIOR_CAN_FD_FRAME ? Enums.FxECanFrameTxBehavior.ECANFRAMETXBEHAVIOR_CAN_FD_FRAME : Enums.FxECanFrameTxBehavior.ECANFRAMETXBEHAVIOR_CLASSIC_CAN_FRAME);
    }

    /// <summary>
    /// Gets a value indicating whether the CAN frame supports extended addressing or not...
    /// </summary>
    /// <value>
    /// <c>true</c> if extended addressing is used; otherwise, <c>false</c>.
    /// </value>
    public bool ExtendedAddressing => extendedAddressing.Value;

    /// <inheritdoc />
    public int LowerId => lowerId.Value;

    /// <inheritdoc />
    public int UpperId => upperId.Value;

    /// <inheritdoc />
    public bool TxBitRateSwitch => bitRateSwitch.Value;

    /// <inheritdoc />
    public Enums.FxECanFrameTxBehavior CanFrameTxBehavior => canFrameTxBehavior.Value;

    private readonly Lazy<bool> extendedAddressing;

    private readonly Lazy<int> lowerId;

    private readonly Lazy<int> upperId;

    private readonly Lazy<bool> bitRateSwitch;

    private readonly Lazy<Enums.FxECanFrameTxBehavior> canFrameTxBehavior;
}
