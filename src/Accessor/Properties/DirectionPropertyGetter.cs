/*
 * Returns the Direction of a bus-manager, FlexRay or plain message or frame, cast to IComparable.
 * Six overloads cover these element kinds, so one visitor supplies a sortable direction value for
 * each of them. Every overload reads the same-named Direction property of the element it receives.
 */
using System;
using torneTec.BusNavigator.Data.Model.Bus.Interfaces;
using torneTec.BusNavigator.Data.Model.Bus.Interfaces.BusManager;
using torneTec.BusNavigator.Data.Model.Bus.Interfaces.FlexRay;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Accessor.Properties;

internal class DirectionPropertyGetter : PropertyGetterBase<IComparable>, IBnVisitor<IComparable>
{
    #region IBnVisitor Members

    public IComparable Visit(IBmMessage o) => (IComparable)o.Direction;
    public IComparable Visit(IMessage o) => (IComparable)o.Direction;
    public IComparable Visit(IFlexRayMessage o) => (IComparable)o.Direction;
    public IComparable Visit(IFlexRayFrame o) => (IComparable)o.Direction;
    public IComparable Visit(IFrame o) => (IComparable)o.Direction;
    public IComparable Visit(IBmFrame o) => (IComparable)o.Direction;

    #endregion
}
