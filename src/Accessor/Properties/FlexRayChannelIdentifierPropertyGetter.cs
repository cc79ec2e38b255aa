/*
 * Reports which FlexRay channel an element belongs to, as "A" or "B". A channel answers for
 * itself. A frame, physical signal or message is first resolved to its enclosing IFlexRayChannel
 * through GetParent.
 */
using System;
using torneTec.BusNavigator.Data.Model.Bus.Interfaces;
using torneTec.BusNavigator.Data.Model.Bus.Interfaces.BusManager;
using torneTec.BusNavigator.Data.Model.Bus.Interfaces.FlexRay;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Accessor.Properties;

internal class FlexRayChannelIdentifierPropertyGetter : PropertyGetterBase<IComparable>, IBnVisitor<IComparable>
{
    #region IBnVisitor Members

    /// <summary>
    /// Only these two values are produced: any channel whose IsChannelA is false is reported as
    /// "B".
    /// </summary>
    private const string A = "A";
    private const string B = "B";

    public IComparable Visit(IFlexRayFrame m)
    {
        // The result of GetParent is used without a null check, so these overloads expect the
        // element to sit under a channel.
        var parentChannel = GetParent<IFlexRayChannel>(m);
        return parentChannel.IsChannelA ? A : B;
    }

    public IComparable Visit(IFlexRayPhysicalSignal m)
    {
        var parentChannel = GetParent<IFlexRayChannel>(m);
        return parentChannel.IsChannelA ? A : B;
    }

    public IComparable Visit(IFlexRayChannel m) => m.IsChannelA ? A : B;

    public IComparable Visit(IFlexRayMessage m)
    {
        var parentChannel = GetParent<IFlexRayChannel>(m);
        return parentChannel.IsChannelA ? A : B;
    }

    #endregion
}
