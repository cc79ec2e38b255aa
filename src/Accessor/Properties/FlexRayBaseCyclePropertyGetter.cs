/*
 * Returns the FlexRay base cycle as an IComparable, reading it from a frame's Timing and from a
 * message's FlexRayTiming.
 */
using System;
using torneTec.BusNavigator.Data.Model.Bus.Interfaces.FlexRay;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Accessor.Properties;

internal class FlexRayBaseCyclePropertyGetter : PropertyGetterBase<IComparable>, IBnVisitor<IComparable>
{
    public IComparable Visit(IFlexRayFrame m) => (IComparable)m.Timing.BaseCycle;

    public IComparable Visit(IFlexRayMessage m) => (IComparable)m.FlexRayTiming.BaseCycle;
}
