// Stand-in for the host application's library torneTec.BusNavigator.MonitoringControl: the monitor's decoders.
namespace torneTec.BusNavigator.MonitoringControl.Control.DecodingControl.Decoder.SignalDecoder
{
    using torneTec.Common.VariableFramework.VariableDescriptionModel;
    using torneTec.ControlDesk.BusDecoder.Formatter.FrameIdentifierBased.SomeIP.VariableFramework;

    public partial interface IVariableFrameworkAccessDescriptionPart : IVariableFrameworkAccess
    {
        IVariableDescriptionContainerPart DescriptionContainerPart { get; }
    }
}
